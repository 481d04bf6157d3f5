// Stand-in for the Ajax.NET library (Michael Schwarz), which no package registry serves.
// URLs of the scripts, lookup of registered classes and of their [AjaxMethod] methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;

namespace Ajax
{
    internal static class AjaxTypes
    {
        internal const string CommonName = "common";

        internal static string CommonUrl()
        {
            return VirtualPathUtility.ToAbsolute("~/ajax/" + CommonName + ".ashx");
        }

        // ~/ajax/{FullName},{AssemblyName}.ashx
        internal static string ClassUrl(Type type)
        {
            return VirtualPathUtility.ToAbsolute("~/ajax/" + UrlName(type) + ".ashx");
        }

        static string UrlName(Type type)
        {
            string name = type.FullName + "," + type.Assembly.GetName().Name;
            StringBuilder sb = new StringBuilder();
            foreach (char c in name)
            {
                if (char.IsLetterOrDigit(c) && c < 128 || c == '.' || c == '_' || c == ',' || c == '-' || c == '+')
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append(Uri.EscapeDataString(c.ToString()));
                }
            }
            return sb.ToString();
        }

        // Name of the JS object: the class's full name, nested classes joined with '.'.
        internal static string ClientName(Type type)
        {
            return type.FullName.Replace('+', '.');
        }

        // The last segment of the request path without ".ashx": "common" or "{FullName},{AssemblyName}".
        internal static string RequestName(HttpRequest request)
        {
            string path = request.FilePath ?? "";
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (name.EndsWith(".ashx", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - 5);
            }
            return Uri.UnescapeDataString(name);
        }

        // The class named by a request name, or null.
        internal static Type Resolve(string requestName)
        {
            int comma = requestName.LastIndexOf(',');
            if (comma <= 0)
            {
                return null;
            }
            string typeName = requestName.Substring(0, comma).Trim();
            string assemblyName = requestName.Substring(comma + 1).Trim();
            Type type = null;
            try
            {
                type = Type.GetType(typeName + ", " + assemblyName, false);
            }
            catch (Exception)
            {
                type = null;
            }
            if (type == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.GetName().Name == assemblyName)
                    {
                        type = assembly.GetType(typeName, false);
                        if (type != null)
                        {
                            break;
                        }
                    }
                }
            }
            if (type == null)
            {
                // Classes compiled by the site (App_Code, pages) carry generated assembly names.
                try
                {
                    type = BuildManager.GetType(typeName, false);
                }
                catch (Exception)
                {
                    type = null;
                }
            }
            return type;
        }

        // Public instance and static methods marked [AjaxMethod], in declaration order.
        internal static List<MethodInfo> AjaxMethods(Type type)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(m => !m.IsSpecialName && !m.ContainsGenericParameters && Attribute(m) != null)
                .OrderBy(m => m.MetadataToken)
                .ToList();
        }

        internal static AjaxMethodAttribute Attribute(MethodInfo method)
        {
            return (AjaxMethodAttribute)System.Attribute.GetCustomAttribute(method, typeof(AjaxMethodAttribute), true);
        }

        // The [AjaxMethod] named so that takes that many arguments, or null.
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            List<MethodInfo> named = AjaxMethods(type).Where(m => m.Name == name).ToList();
            MethodInfo method = named.FirstOrDefault(m => m.GetParameters().Length == argCount);
            if (method == null && named.Count == 1)
            {
                // Reported by the invoker as an argument count mismatch.
                method = named[0];
            }
            return method;
        }
    }
}
