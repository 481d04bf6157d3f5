/*
 * Holds one signed-in HTTP session against the running site, plus direct SQL access to its test
 * database. Page posts first fetch the page and replay its hidden fields, so server-side postbacks
 * are accepted. Call posts JSON to the Ajax handler. The static Sql and Scalar methods open a
 * fresh connection for each statement. One cookie container ties every request of a Site instance
 * to the session created at sign-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CAP.Tests
{
    // A signed-in browser session on the running site, and the test database behind it.
    public class Site
    {
        /// <summary>
        /// Environment variables override the default site address and database name.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("CAP_URL") ?? "http://127.0.0.1:8090/";
        static readonly string Database = Environment.GetEnvironmentVariable("CAP_DB") ?? "cap_test";

        readonly HttpClient http;

        public Site(bool signIn = true)
        {
            // The cookie container keeps the session cookie from the login post, so every later
            // request of this instance is signed in. A new Site is a new session.
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true })
            {
                BaseAddress = new Uri(Url),
                Timeout = TimeSpan.FromMinutes(3)
            };
            if (signIn)
            {
                // Signs in through the real login form. A rejected login returns the error text
                // and fails the test here.
                string page = Post("Login.aspx", new Dictionary<string, string>
                {
                    ["txtUserName"] = "tester", ["txtPassword"] = "tester", ["btnLogin"] = "Sign in"
                });
                Assert.DoesNotContain("Invalid user name", page);
            }
        }

        public string Get(string path)
        {
            var response = http.GetAsync(path).GetAwaiter().GetResult();
            string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            // A non-success status fails the test with the path, the status code and the body.
            Assert.True(response.IsSuccessStatusCode, path + ": " + (int)response.StatusCode + "\n" + body);
            return body;
        }

        // Posts a page back as its form would: the page's hidden fields, then the given fields (names without the AutoID prefix).
        public string Post(string path, Dictionary<string, string> fields)
        {
            return Encoding.UTF8.GetString(PostBytes(path, fields));
        }

        // As Post, the answer as it came (a PDF).
        public byte[] PostBytes(string path, Dictionary<string, string> fields)
        {
            // The page is fetched first to collect the hidden state fields that a postback must
            // send back.
            string page = Get(path);
            var form = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                string name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                // Attribute values are HTML-encoded in the markup and must be decoded before they
                // are posted.
                string value = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                // A hidden field whose name ends with one of the given keys is left out, so the
                // given value is sent once instead of twice.
                if (!fields.Keys.Any(k => name.EndsWith(k)))
                {
                    form.Add(new KeyValuePair<string, string>(name, value));
                }
            }
            foreach (var field in fields)
            {
                // Each given field is sent under its full control name from the page.
                form.Add(new KeyValuePair<string, string>(FullName(page, field.Key), field.Value));
            }
            var response = http.PostAsync(path, new FormUrlEncodedContent(form)).GetAwaiter().GetResult();
            byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            Assert.True(response.IsSuccessStatusCode, path + ": " + (int)response.StatusCode + "\n" + Encoding.UTF8.GetString(body));
            return body;
        }

        // Posts a page back with a file in its upload control, as a browser sends a form with a file (multipart).
        public string PostFile(string path, Dictionary<string, string> fields, string fileField, string fileName, byte[] content)
        {
            string page = Get(path);
            var form = new MultipartFormDataContent();
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                string name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                form.Add(new StringContent(WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value)), name);
            }
            foreach (var field in fields)
            {
                form.Add(new StringContent(field.Value), FullName(page, field.Key));
            }
            // The file part is sent under the upload control's full name along with the file name.
            form.Add(new ByteArrayContent(content), FullName(page, fileField), fileName);
            var response = http.PostAsync(path, form).GetAwaiter().GetResult();
            string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            Assert.True(response.IsSuccessStatusCode, path + ": " + (int)response.StatusCode + "\n" + body);
            return body;
        }

        static string FullName(string page, string name)
        {
            // Control names carry container prefixes joined by $. This takes the first name
            // attribute ending in "$" plus the short name, so txtFromNo matches "a$txtFromNo".
            // When no such name exists, the short name is used as is.
            Match m = Regex.Match(page, "name=\"([^\"]*\\$" + Regex.Escape(name) + ")\"");
            return m.Success ? m.Groups[1].Value : name;
        }

        // Calls an [AjaxMethod] the way the page's script does; returns res.value, fails on res.error.
        public JToken Call(string type, string method, params object[] args)
        {
            JObject res = CallRaw(type, method, args);
            // A missing error member and a JSON null both count as success.
            Assert.True(res["error"] == null || res["error"].Type == JTokenType.Null, method + ": " + res["error"]);
            return res["value"];
        }

        public JObject CallRaw(string type, string method, params object[] args)
        {
            // The request body is {"method":..., "args":[...]}, with the arguments in call order.
            string body = JsonConvert.SerializeObject(new { method = method, args = args });
            // The status code is not checked; the body must parse as a JSON object.
            var response = http.PostAsync("ajax/" + type + ",CAP.ashx", new StringContent(body)).GetAwaiter().GetResult();
            return JObject.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }

        public static void Sql(string sql)
        {
            using (var conn = Open())
            using (var cmd = new NpgsqlCommand(sql, conn))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql)
        {
            using (var conn = Open())
            using (var cmd = new NpgsqlCommand(sql, conn))
            {
                return cmd.ExecuteScalar();
            }
        }

        static NpgsqlConnection Open()
        {
            // Only the database name comes from configuration, while host and credentials are
            // fixed.
            var conn = new NpgsqlConnection("Host=127.0.0.1;Username=cap;Password=cap;Database=" + Database);
            conn.Open();
            return conn;
        }
    }
}
