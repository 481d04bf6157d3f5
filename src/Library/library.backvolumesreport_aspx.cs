/*
 * Creates the back-volumes page object for each request. It derives from Library_backvolumesreport
 * and builds the ddlMonth and ddlYear drop-downs into the master page's CapPlaceHolder content. It
 * renders the markup around them from a stored UTF-8 string resource, writing each control's
 * client ID between resource slices. The constructor fills the static resource and file-dependency
 * fields while they are still uninitialised, and FrameworkInitialize builds the control tree for
 * every instance. The base class's Page_Load fills ddlYear afterwards, since the list is created
 * empty here.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    /// <summary>
    /// Serves ~/Library/backvolumesreport.aspx as an IHttpHandler; ProcessRequest goes straight to
    /// the base Page pipeline.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class library_backvolumesreport_aspx : global::Library_backvolumesreport, System.Web.IHttpHandler {
        
        /// <summary>
        /// Auto generated member.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Shared by all instances. It is read once through ReadStringResource and handed to each
        /// page in FrameworkInitialize so the render method can write from it.
        /// </summary>
        private static object @__stringResource;

        /// <summary>
        /// The wrapped list of the four files this page depends on, added to every instance in
        /// FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;

        /// <summary>
        /// Auto generated constructor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public library_backvolumesreport_aspx() {
            this.AppRelativeVirtualPath = "~/Library/backvolumesreport.aspx";
            // The static fields are filled only while __initialized is false; later instances skip
            // straight to the timeout setting and reuse them.
            if ((global::ASP.library_backvolumesreport_aspx.@__initialized == false)) {
                global::ASP.library_backvolumesreport_aspx.@__stringResource = this.ReadStringResource();
                // The dependencies are the page markup, the master page and its code file, and
                // this page's own code file.
                string[] dependencies = new string[4];
                dependencies[0] = "~/Library/backvolumesreport.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Library/backvolumesreport.aspx.cs";
                global::ASP.library_backvolumesreport_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.library_backvolumesreport_aspx.@__initialized = true;
            }
            // The script timeout is measured in seconds and is set on every new instance, not only
            // the first.
            this.Server.ScriptTimeout = 30000000;
        }

        /// <summary>
        /// Each of the twelve item builders creates one month item whose value and text are the
        /// same three-letter abbreviation, so the selected value that client script reads is that
        /// abbreviation.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control3() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Jan";
            @__ctrl.Text = "Jan";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control4() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Feb";
            @__ctrl.Text = "Feb";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control5() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Mar";
            @__ctrl.Text = "Mar";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control6() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Apr";
            @__ctrl.Text = "Apr";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control7() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "May";
            @__ctrl.Text = "May";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control8() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Jun";
            @__ctrl.Text = "Jun";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control9() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Jul";
            @__ctrl.Text = "Jul";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control10() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Aug";
            @__ctrl.Text = "Aug";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control11() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Sep";
            @__ctrl.Text = "Sep";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control12() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Oct";
            @__ctrl.Text = "Oct";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control13() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Nov";
            @__ctrl.Text = "Nov";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem @__BuildControl__control14() {
            System.Web.UI.WebControls.ListItem @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ListItem();
            @__ctrl.Value = "Dec";
            @__ctrl.Text = "Dec";
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the month items in calendar order, from Jan at index 0 to Dec at index 11.
        /// ListItemCollection keeps insertion order, so the list displays them that way.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control2(System.Web.UI.WebControls.ListItemCollection @__ctrl) {
            System.Web.UI.WebControls.ListItem @__ctrl1 = this.@__BuildControl__control3();
            @__ctrl.Add(@__ctrl1);
            System.Web.UI.WebControls.ListItem @__ctrl4 = this.@__BuildControl__control4();
            @__ctrl.Add(@__ctrl4);
            System.Web.UI.WebControls.ListItem @__ctrl5 = this.@__BuildControl__control5();
            @__ctrl.Add(@__ctrl5);
            System.Web.UI.WebControls.ListItem @__ctrl6 = this.@__BuildControl__control6();
            @__ctrl.Add(@__ctrl6);
            System.Web.UI.WebControls.ListItem @__ctrl7 = this.@__BuildControl__control7();
            @__ctrl.Add(@__ctrl7);
            System.Web.UI.WebControls.ListItem @__ctrl8 = this.@__BuildControl__control8();
            @__ctrl.Add(@__ctrl8);
            System.Web.UI.WebControls.ListItem @__ctrl9 = this.@__BuildControl__control9();
            @__ctrl.Add(@__ctrl9);
            System.Web.UI.WebControls.ListItem @__ctrl10 = this.@__BuildControl__control10();
            @__ctrl.Add(@__ctrl10);
            System.Web.UI.WebControls.ListItem @__ctrl11 = this.@__BuildControl__control11();
            @__ctrl.Add(@__ctrl11);
            System.Web.UI.WebControls.ListItem @__ctrl12 = this.@__BuildControl__control12();
            @__ctrl.Add(@__ctrl12);
            System.Web.UI.WebControls.ListItem @__ctrl13 = this.@__BuildControl__control13();
            @__ctrl.Add(@__ctrl13);
            System.Web.UI.WebControls.ListItem @__ctrl14 = this.@__BuildControl__control14();
            @__ctrl.Add(@__ctrl14);
        }
        
        /// <summary>
        /// The field is assigned before the ID and items are set, so ddlMonth on the base class
        /// refers to the same control that ends up in the tree.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlddlMonth() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            this.ddlMonth = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ddlMonth";
            this.@__BuildControl__control2(@__ctrl.Items);
            return @__ctrl;
        }
        
        /// <summary>
        /// No items are added here; the year items come from Page_Load, which adds ten years on
        /// first load.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlddlYear() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            this.ddlYear = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ddlYear";
            return @__ctrl;
        }
        
        /// <summary>
        /// Child order matters: ddlMonth becomes child 0 and ddlYear child 1, and __RenderContent1
        /// renders them by those indexes. Swapping the two adds would swap the lists on screen.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.WebControls.DropDownList @__ctrl1 = this.@__BuildControlddlMonth();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.DropDownList @__ctrl2 = this.@__BuildControlddlYear();
            @__parser.AddParsedSubObject(@__ctrl2);
            // Once a render delegate is set, the content control is drawn by __RenderContent1
            // instead of rendering its children one by one.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__RenderContent1));
        }
        
        /// <summary>
        /// Interleaves resource markup with live values. The client IDs are written at run time
        /// because the master page's naming container prefixes them, so a fixed id in the markup
        /// would not match the rendered select elements.
        /// </summary>
        private void @__RenderContent1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            // Writes one slice of the string resource, given by offset and length, as UTF-8.
            this.WriteUTF8ResourceString(@__w, 145099, 555, true);
            @__w.Write(this.ddlMonth.ClientID);
            // This literal sits between the two client IDs, inside a script that reads the month
            // value with jQuery's val() and then starts building the year selector.
            @__w.Write("\').val();\r\n    var _year=$(\"#\" + \'");
            @__w.Write(this.ddlYear.ClientID);
            this.WriteUTF8ResourceString(@__w, 145654, 956, true);
            ((global::System.Web.UI.Control)(parameterContainer.Controls[0])).RenderControl(@__w);
            // Non-breaking spaces separate the month list, the year list and the search button on
            // one line.
            @__w.Write("&nbsp;\r\n                    ");
            ((global::System.Web.UI.Control)(parameterContainer.Controls[1])).RenderControl(@__w);
            // The search button calls the client function _onShowClick. The empty divReport is the
            // container that the report's utility-button script later empties.
            @__w.Write("&nbsp;\r\n                    <input type=\"button\" id=\"btnSearch\" value=\"Search\" class=\"buttonS" +
                    "tyle\" onclick=\"_onShowClick()\"/>\r\n                </td>\r\n            </tr>\r\n" +
                    "        </table>\r\n        <div id=\"divReport\"></div>\r\n    </center>\r\n");
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.library_backvolumesreport_aspx @__ctrl) {
            // The content template below is keyed by CapPlaceHolder, which must match a
            // ContentPlaceHolder ID in ~/CAPMaster.master for the content to appear.
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            // Culture is initialised before the content template is added and before any control
            // is built.
            this.InitializeCulture();
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Only a line break is added directly to the page; everything visible comes through
            // the content template.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The resource pointer is set before the tree is built, so the later render calls to
            // WriteUTF8ResourceString have the resource to read.
            this.SetStringResourcePointer(global::ASP.library_backvolumesreport_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.library_backvolumesreport_aspx.@__fileDependencies);
            // Turns on request validation for this request, so form, query string and cookie
            // values are checked when they are first read.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            return -1404681881;
        }
        
        /// <summary>
        /// Adds nothing to the base handling; the request runs through the normal Page life cycle,
        /// including Page_Load in the base class.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}

#pragma warning restore 1591
