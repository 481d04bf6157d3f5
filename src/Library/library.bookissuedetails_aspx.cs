/*
 * Builds the control tree for BookIssueDetails.aspx on top of Library_BookIssueDetails.
 * FrameworkInitialize calls __BuildControlTree, which attaches the master page and registers
 * __BuildControlContent1 as the content for CapPlaceHolder. That content method lays out literal
 * markup around the lblAccNo label and the divIssue div. Each control comes from its own builder,
 * which also stores it in the inherited field that Page_Load later fills. Static fields hold the
 * string resource and file dependency list, set up once and shared by every instance.
 */
namespace ASP
{
    using System.Net.Mail;
    using System.Security.Cryptography.X509Certificates;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Compilation;
    using System.Web.DynamicData;
    using System.Web.Mail;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.WebControls.Expressions;

    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class library_bookissuedetails_aspx : global::Library_BookIssueDetails, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set by the first constructed instance, so the resource read and dependency list are
        /// built once and later instances reuse the static values.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;

        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public library_bookissuedetails_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Library/BookIssueDetails.aspx";
            if ((global::ASP.library_bookissuedetails_aspx.@__initialized == false)) {
                global::ASP.library_bookissuedetails_aspx.@__stringResource = this.ReadStringResource();
                // The page itself, the master page with its code file, and this page's code file
                // are recorded as the page's file dependencies.
                dependencies = new string[4];
                dependencies[0] = "~/Library/BookIssueDetails.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Library/BookIssueDetails.aspx.cs";
                global::ASP.library_bookissuedetails_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.library_bookissuedetails_aspx.@__initialized = true;
            }
            // Applied on every instance, unlike the one-time static setup above.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Label @__BuildControllblAccNo() {

            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            // Storing the control in the inherited lblAccNo field is what lets
            // Library_BookIssueDetails.Page_Load set its text.
            this.lblAccNo = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "lblAccNo";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControldivIssue() {
            System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            @__ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.divIssue = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "divIssue";
            IParserAccessor parser = @__ctrl;
            // The div starts with only whitespace; Page_Load replaces it through InnerHtml when an
            // issue row is found.
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            IParserAccessor parser = @__ctrl;

            // Children are added in render order: opening markup, the heading label, markup for
            // the next row, the divIssue div, then closing markup.
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n<div>\r\n<table width =\"100%\">\r\n<tr><td align =\"center\" class=\"MainHead\" >  "));


            global::System.Web.UI.WebControls.Label @__ctrl1;
            @__ctrl1 = this.@__BuildControllblAccNo();
            parser.AddParsedSubObject(@__ctrl1);

            parser.AddParsedSubObject(new System.Web.UI.LiteralControl(" </td> </tr>\r\n\r\n<tr>\r\n<td>\r\n"));


            global::System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl2;
            @__ctrl2 = this.@__BuildControldivIssue();
            parser.AddParsedSubObject(@__ctrl2);

            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n</td>\r\n</tr>\r\n</table>\r\n</div>\r\n"));
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(library_bookissuedetails_aspx @__ctrl) {


            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            // The content builder is only registered here; ASP.NET runs it when the master page
            // creates CapPlaceHolder.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(@__BuildControlContent1));
            IParserAccessor parser = @__ctrl;
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.library_bookissuedetails_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.library_bookissuedetails_aspx.@__fileDependencies);
            // Marks the request collections for ASP.NET request validation, so the AccNo query
            // string read in Page_Load is checked when accessed.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -1269092924;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Adds nothing; processing is left to the Page base class.
            base.ProcessRequest(context);
        }
    }
}
#pragma warning restore 1591
