// Stand-in for the Ajax.NET library (Michael Schwarz), which no package registry serves.
// The client code: the common script (AjaxNet.invoke) and the proxy of one class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace Ajax
{
    internal static class ClientScripts
    {
        // Cls.Method(arg1, ..., argN[, callback[, context]]): POSTs {"method":..,"args":[..]} as JSON.
        // With a callback the call is asynchronous and calls callback(res); without one it is
        // synchronous and returns res. res = { value, error, context, request }.
        internal const string Common = @"// Ajax.NET stand-in: common client code
var AjaxNet = AjaxNet || {};
AjaxNet.invoke = function (url, method, paramCount, argList) {
    // Data arguments come first; the first function argument is the callback, the one after it the context.
    // With a known parameter count the data arguments are cut or padded (null) to it.
    var args = [], callback = null, context = null, i, given = argList.length, n;
    for (i = 0; i < argList.length; i++) {
        if (typeof argList[i] == 'function') {
            given = i;
            callback = argList[i];
            context = argList.length > i + 1 ? argList[i + 1] : null;
            break;
        }
    }
    n = paramCount >= 0 ? paramCount : given;
    for (i = 0; i < n; i++) {
        args.push(i < given && argList[i] !== undefined ? argList[i] : null);
    }
    var xhr = new XMLHttpRequest();
    var async = callback != null;
    var done = function () {
        var res = { value: null, error: null, context: context, request: xhr };
        if (xhr.status == 200) {
            try {
                var r = JSON.parse(xhr.responseText);
                res.value = r.value === undefined ? null : r.value;
                res.error = r.error === undefined ? null : r.error;
            } catch (e) {
                res.error = 'Invalid response: ' + e.message;
            }
        } else {
            res.error = 'HTTP ' + xhr.status + ' ' + xhr.statusText;
        }
        return res;
    };
    xhr.open('POST', url, async);
    xhr.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    if (async) {
        xhr.onreadystatechange = function () {
            if (xhr.readyState == 4) {
                callback(done());
            }
        };
    }
    xhr.send(JSON.stringify({ method: method, args: args }));
    return async ? null : done();
};
";

        internal static string ForClass(Type type, string url)
        {
            string name = AjaxTypes.ClientName(type);
            StringBuilder sb = new StringBuilder();
            sb.Append("// Ajax.NET stand-in: proxy of ").Append(type.FullName).Append('\n');

            // Namespaces (and outer classes) become plain objects.
            string[] parts = name.Split('.');
            string path = "";
            for (int i = 0; i < parts.Length - 1; i++)
            {
                path = i == 0 ? parts[0] : path + "." + parts[i];
                if (i == 0)
                {
                    sb.Append("var ").Append(path).Append(" = window.").Append(path).Append(" || {};\n");
                }
                else
                {
                    sb.Append(path).Append(" = ").Append(path).Append(" || {};\n");
                }
            }
            sb.Append(parts.Length == 1 ? "var " : "").Append(name).Append(" = {\n");
            sb.Append("    url: ").Append(JsonConvert.ToString(url));
            foreach (IGrouping<string, MethodInfo> group in AjaxTypes.AjaxMethods(type).GroupBy(m => m.Name))
            {
                List<int> counts = group.Select(m => m.GetParameters().Length).Distinct().ToList();
                int paramCount = counts.Count == 1 ? counts[0] : -1;
                sb.Append(",\n    ").Append(group.Key).Append(": function () { return AjaxNet.invoke(")
                    .Append(JsonConvert.ToString(url)).Append(", ")
                    .Append(JsonConvert.ToString(group.Key)).Append(", ").Append(paramCount).Append(", arguments); }");
            }
            sb.Append("\n};\n");
            return sb.ToString();
        }
    }
}
