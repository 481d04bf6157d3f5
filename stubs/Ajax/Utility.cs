// Stand-in for the Ajax.NET library (Michael Schwarz), which no package registry serves.
// Utility.RegisterTypeForAjax adds to the current page the common client script and the
// proxy script of one class (see AjaxHandlerFactory for the server side).
using System;
using System.Web;
using System.Web.UI;

namespace Ajax
{
    public static class Utility
    {
        // Called from a Page's or a UserControl's Page_Load; safe to call on every request.
        public static void RegisterTypeForAjax(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            HttpContext context = HttpContext.Current;
            Page page = context == null ? null : context.Handler as Page;
            if (page == null)
            {
                return;
            }
            Register(page, "Ajax.NET:" + AjaxTypes.CommonName, AjaxTypes.CommonUrl());
            Register(page, "Ajax.NET:" + type.AssemblyQualifiedName, AjaxTypes.ClassUrl(type));
        }

        static void Register(Page page, string key, string url)
        {
            if (page.Form != null)
            {
                // Rendered at the top of the server form, once per key.
                page.ClientScript.RegisterClientScriptInclude(typeof(Utility), key, url);
                return;
            }
            // A page without <form runat="server">: put the tag in the head, else at the top.
            HttpContext context = HttpContext.Current;
            if (context.Items[key] != null)
            {
                return;
            }
            context.Items[key] = true;
            LiteralControl tag = new LiteralControl("<script type=\"text/javascript\" src=\""
                + HttpUtility.HtmlAttributeEncode(url) + "\"></script>\n");
            if (page.Header != null)
            {
                page.Header.Controls.Add(tag);
            }
            else
            {
                page.Controls.AddAt(0, tag);
            }
        }
    }
}
