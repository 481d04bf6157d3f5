/*
 * Page class for ~/Library/libdaytransactions.aspx, built on the code-behind
 * Library_libdaytransactions. The first instance reads the page's string resource and the list of
 * files the page depends on into static fields, and every later instance reuses them.
 * FrameworkInitialize then points the page at that resource, builds the control tree under the
 * CAPMaster master page, registers the dependencies and turns on request validation.
 * ProcessRequest passes the request to the base page. Warning 1591, about members without XML
 * comments, is silenced for the file.
 */
#pragma warning disable 1591

namespace ASP {
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class library_libdaytransactions_aspx : global::Library_libdaytransactions, System.Web.IHttpHandler {
        
        /// <summary>
        /// Auto generated member.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// The first constructor fills both static fields, guarded by __initialized, and all later
        /// instances share them.
        /// </summary>
        private static object @__stringResource;

        private static object @__fileDependencies;

        /// <summary>
        /// Auto generated constructor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public library_libdaytransactions_aspx() {
            this.AppRelativeVirtualPath = "~/Library/libdaytransactions.aspx";
            if ((global::ASP.library_libdaytransactions_aspx.@__initialized == false)) {
                global::ASP.library_libdaytransactions_aspx.@__stringResource = this.ReadStringResource();
                string[] dependencies = new string[4];
                dependencies[0] = "~/Library/libdaytransactions.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Library/libdaytransactions.aspx.cs";
                global::ASP.library_libdaytransactions_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.library_libdaytransactions_aspx.@__initialized = true;
            }
            // This runs on every instance, not only the first; Server.ScriptTimeout is measured in
            // seconds.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The whole content of CapPlaceHolder is one literal, read from the string resource at
            // the given offset and length.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(59387, 1201, true));
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.library_libdaytransactions_aspx @__ctrl) {
            // The master page is set while the tree is built, before AddContentTemplate fills its
            // CapPlaceHolder.
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.library_libdaytransactions_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.library_libdaytransactions_aspx.@__fileDependencies);
            // Validation applies when form, query string and cookie values are read later in the
            // page's life.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            return -1005266328;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}

#pragma warning restore 1591
