/*
 * Builds the control tree for equipment.aspx on top of Library_equipment. It attaches the master
 * page and fills CapPlaceHolder with a single block of static markup taken from the page's string
 * resource. Because that block holds no server controls, the shown Library_equipment code reaches
 * the page only through its Ajax methods and the body onload hook set in Page_Load.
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
    public class library_equipment_aspx : global::Library_equipment, System.Web.IHttpHandler {
        
        /// <summary>
        /// Guards the one-time read of the string resource and dependency list shared by all
        /// instances.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;

        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public library_equipment_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Library/equipment.aspx";
            if ((global::ASP.library_equipment_aspx.@__initialized == false)) {
                global::ASP.library_equipment_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[4];
                dependencies[0] = "~/Library/equipment.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Library/equipment.aspx.cs";
                global::ASP.library_equipment_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.library_equipment_aspx.@__initialized = true;
            }
            // Set on each instance, outside the one-time static block.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            IParserAccessor parser = @__ctrl;

            // All of the content is read from the string resource at a fixed offset and length.
            // This relies on the pointer FrameworkInitialize sets before the tree is built.
            parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(200694, 8345, true));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(library_equipment_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            // The content builder is registered for CapPlaceHolder and runs when the master page
            // creates that placeholder.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(@__BuildControlContent1));
            IParserAccessor parser = @__ctrl;
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Sets the resource that __BuildControlContent1 reads its literal from; it is set
            // before the tree is built.
            this.SetStringResourcePointer(global::ASP.library_equipment_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.library_equipment_aspx.@__fileDependencies);
            // Turns on ASP.NET request validation for the request collections the page reads
            // later.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -1005266328;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
