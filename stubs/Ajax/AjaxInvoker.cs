// Stand-in for the Ajax.NET library (Michael Schwarz), which no package registry serves.
// Creates the class with the request's HttpContext, converts the JSON arguments and invokes the method.
using System;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ajax
{
    internal static class AjaxInvoker
    {
        internal static object Invoke(Type type, MethodInfo method, JArray args, HttpContext context)
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != args.Count)
            {
                throw new ArgumentException("'" + method.Name + "' takes " + parameters.Length
                    + " argument(s), " + args.Count + " given.");
            }
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                values[i] = Convert(args[i], parameters[i]);
            }
            object target = method.IsStatic ? null : CreateInstance(type, context);
            return method.Invoke(target, values);
        }

        // The message of the exception the method (or the class's constructor) threw.
        internal static string Message(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return e.Message;
        }

        // A page or control made outside the page life cycle: hand it the request's context,
        // so that Session, Server, Request and Response work inside the method.
        static object CreateInstance(Type type, HttpContext context)
        {
            object instance = Activator.CreateInstance(type);
            Page page = instance as Page;
            if (page != null)
            {
                SetContext(page, context);
            }
            else
            {
                Control control = instance as Control;
                if (control != null && control.Page == null)
                {
                    Page host = new Page();
                    SetContext(host, context);
                    control.Page = host;
                }
            }
            return instance;
        }

        // What Page.ProcessRequest does first: Mono's Page.SetContext, .NET's Page.SetIntrinsics
        // (both set _context, _request, _response, ...); failing both, the _context field.
        static void SetContext(Page page, HttpContext context)
        {
            foreach (string name in new[] { "SetContext", "SetIntrinsics" })
            {
                MethodInfo method = typeof(Page).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                    null, new[] { typeof(HttpContext) }, null);
                if (method != null)
                {
                    method.Invoke(page, new object[] { context });
                    return;
                }
            }
            FieldInfo field = typeof(Page).GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null && field.FieldType.IsAssignableFrom(typeof(HttpContext)))
            {
                field.SetValue(page, context);
            }
        }

        static object Convert(JToken token, ParameterInfo parameter)
        {
            Type type = parameter.ParameterType;
            try
            {
                if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
                {
                    return type.IsValueType ? Activator.CreateInstance(type) : null;
                }
                if (type.IsArray && token.Type != JTokenType.Array)
                {
                    throw new FormatException("an array is expected");
                }
                if (type.IsArray)
                {
                    Type elementType = type.GetElementType();
                    JArray array = (JArray)token;
                    Array result = Array.CreateInstance(elementType, array.Count);
                    for (int i = 0; i < array.Count; i++)
                    {
                        result.SetValue(Scalar(array[i], elementType), i);
                    }
                    return result;
                }
                return Scalar(token, type);
            }
            catch (Exception e)
            {
                throw new ArgumentException("Argument '" + parameter.Name + "': cannot convert "
                    + (token == null ? "null" : token.ToString(Formatting.None)) + " to " + type.Name + " (" + e.Message + ").");
            }
        }

        static object Scalar(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
            }
            if (type == typeof(bool) && token.Type == JTokenType.String)
            {
                string s = ((string)token).Trim();
                if (s == "1")
                {
                    return true;
                }
                if (s == "0")
                {
                    return false;
                }
                return bool.Parse(s);
            }
            if (type == typeof(char) && token.Type == JTokenType.String)
            {
                string s = (string)token;
                if (s.Length != 1)
                {
                    throw new FormatException("one character is expected");
                }
                return s[0];
            }
            if (token.Type == JTokenType.String && (type.IsPrimitive || type == typeof(decimal)))
            {
                // Numbers typed into text boxes arrive as strings.
                return System.Convert.ChangeType(((string)token).Trim(), type, CultureInfo.InvariantCulture);
            }
            return token.ToObject(type);
        }
    }
}
