// Stand-in for the Ajax.NET library (Michael Schwarz), which no package registry serves.
// Server side, registered in web.config for path "ajax/*.ashx", verb "*":
//   GET  ~/ajax/common.ashx                       the common client script
//   GET  ~/ajax/{FullName},{AssemblyName}.ashx    the proxy script of that class
//   POST ~/ajax/{FullName},{AssemblyName}.ashx    body {"method":"Name","args":[...]} (JSON, UTF-8)
//        answers {"value":...,"error":null}, or {"value":null,"error":"message"}, with HTTP 200.
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ajax
{
    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            string name = AjaxTypes.RequestName(context.Request);
            if (!string.Equals(requestType, "POST", StringComparison.OrdinalIgnoreCase))
            {
                return new AjaxScriptHandler(name);
            }
            AjaxCall call = AjaxCall.Read(context.Request, name);
            HttpSessionStateRequirement session = call.Method == null
                ? HttpSessionStateRequirement.None
                : AjaxTypes.Attribute(call.Method).RequireSessionState;
            switch (session)
            {
                case HttpSessionStateRequirement.ReadWrite:
                    return new AjaxSessionCallHandler(call);
                case HttpSessionStateRequirement.Read:
                    return new AjaxReadOnlySessionCallHandler(call);
                default:
                    return new AjaxCallHandler(call);
            }
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }
    }

    // GET: the scripts.
    internal class AjaxScriptHandler : IHttpHandler
    {
        readonly string name;

        internal AjaxScriptHandler(string name)
        {
            this.name = name;
        }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;
            response.ContentType = "text/javascript";
            response.ContentEncoding = Encoding.UTF8;
            response.Charset = "utf-8";
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            if (string.Equals(name, AjaxTypes.CommonName, StringComparison.OrdinalIgnoreCase))
            {
                response.Write(ClientScripts.Common);
                return;
            }
            Type type = AjaxTypes.Resolve(name);
            if (type == null)
            {
                response.StatusCode = 404;
                response.Write("// Ajax.NET stand-in: no class named " + name.Replace("\n", " ") + "\n");
                return;
            }
            response.Write(ClientScripts.ForClass(type, AjaxTypes.ClassUrl(type)));
        }
    }

    // POST: a call, read before the handler is chosen (its session requirement decides the handler).
    internal class AjaxCall
    {
        internal Type Type;
        internal System.Reflection.MethodInfo Method;
        internal JArray Args;
        internal string Error;

        internal static AjaxCall Read(HttpRequest request, string name)
        {
            AjaxCall call = new AjaxCall();
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                JObject json = JsonConvert.DeserializeObject(body, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) as JObject;
                if (json == null)
                {
                    call.Error = "The request body must be a JSON object {\"method\":...,\"args\":[...]}.";
                    return call;
                }
                string methodName = (string)json["method"];
                JToken args = json["args"];
                call.Args = args == null || args.Type == JTokenType.Null ? new JArray() : args as JArray;
                if (string.IsNullOrEmpty(methodName) || call.Args == null)
                {
                    call.Error = "The request body must be a JSON object {\"method\":...,\"args\":[...]}.";
                    return call;
                }
                call.Type = AjaxTypes.Resolve(name);
                if (call.Type == null)
                {
                    call.Error = "Unknown Ajax class '" + name + "'.";
                    return call;
                }
                call.Method = AjaxTypes.Find(call.Type, methodName, call.Args.Count);
                if (call.Method == null)
                {
                    call.Error = "'" + call.Type.FullName + "' has no Ajax method '" + methodName + "' taking "
                        + call.Args.Count + " argument(s).";
                }
            }
            catch (Exception e)
            {
                call.Error = "Invalid request: " + e.Message;
            }
            return call;
        }
    }

    internal class AjaxCallHandler : IHttpHandler
    {
        readonly AjaxCall call;

        internal AjaxCallHandler(AjaxCall call)
        {
            this.call = call;
        }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            object value = null;
            string error = call.Error;
            if (error == null)
            {
                try
                {
                    value = AjaxInvoker.Invoke(call.Type, call.Method, call.Args, context);
                }
                catch (Exception e)
                {
                    error = AjaxInvoker.Message(e);
                    value = null;
                }
            }
            string json;
            try
            {
                json = JsonConvert.SerializeObject(new { value = value, error = error });
            }
            catch (Exception e)
            {
                json = JsonConvert.SerializeObject(new { value = (object)null, error = "The result could not be serialised: " + e.Message });
            }
            HttpResponse response = context.Response;
            response.Clear();
            response.StatusCode = 200;
            response.ContentType = "application/json";
            response.ContentEncoding = Encoding.UTF8;
            response.Charset = "utf-8";
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Write(json);
        }
    }

    internal class AjaxSessionCallHandler : AjaxCallHandler, IRequiresSessionState
    {
        internal AjaxSessionCallHandler(AjaxCall call) : base(call)
        {
        }
    }

    internal class AjaxReadOnlySessionCallHandler : AjaxCallHandler, IReadOnlySessionState
    {
        internal AjaxReadOnlySessionCallHandler(AjaxCall call) : base(call)
        {
        }
    }
}
