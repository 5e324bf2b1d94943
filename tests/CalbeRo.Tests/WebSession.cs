using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace CalbeRo.Tests
{
    /// <summary>
    /// A browser's side of the tests: one cookie jar, GETs, and WebForms postbacks that send back
    /// the page's hidden fields, against the program started by run.sh (http://127.0.0.1:8080).
    /// </summary>
    public class WebSession
    {
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("TEST_BASE_URL") ?? "http://127.0.0.1:8080/";
        public static readonly string Database = Environment.GetEnvironmentVariable("TEST_DATABASE") ?? "server=(local);database=shippingweb;uid=sa;pwd=;";

        private readonly HttpClient client;

        public WebSession()
        {
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true };
            client = new HttpClient(handler) { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromSeconds(120) };
        }

        public string LastUrl { get; private set; }

        /// <summary>The session's own client, for a request with headers of its own or an answer's headers.</summary>
        public HttpClient Client { get { return client; } }

        public string Get(string path)
        {
            return Read(client.GetAsync(path).Result);
        }

        public string Post(string path, IDictionary<string, string> fields)
        {
            return Read(client.PostAsync(path, new FormUrlEncodedContent(fields)).Result);
        }

        /// <summary>Posts a page back as its form would: hidden fields as rendered, the given fields on top.</summary>
        public string PostBack(string path, string page, string eventTarget, IDictionary<string, string> fields)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Value, "name");
                if (name != null) form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            form["__EVENTTARGET"] = eventTarget;
            form["__EVENTARGUMENT"] = "";
            foreach (var f in fields) form[f.Key] = f.Value;
            return Post(path, form);
        }

        /// <summary>Posts a form with a file as a browser sends it (multipart): a WebForms page's hidden fields as
        /// rendered (page null for none), the given name/value pairs on top, then the file; the answer as it comes.</summary>
        public string Upload(string path, string page, string fileField, string fileName, byte[] content, params string[] fields)
        {
            var form = new MultipartFormDataContent();
            var given = new HashSet<string>();
            for (int i = 0; i + 1 < fields.Length; i += 2) given.Add(fields[i]);
            if (page != null)
                foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
                {
                    string name = Attr(m.Value, "name");
                    if (name != null && !given.Contains(name)) form.Add(new StringContent(WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "")), name);
                }
            for (int i = 0; i + 1 < fields.Length; i += 2) form.Add(new StringContent(fields[i + 1]), fields[i]);
            form.Add(new ByteArrayContent(content), fileField, "\"" + fileName + "\"");
            return client.PostAsync(path, form).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Signs in through Login.aspx with the seeded company, user and password.</summary>
        public string LogIn(string company, string user, string password)
        {
            string page = Get("Login.aspx");
            return PostBack("Login.aspx", page, "btLogin", new Dictionary<string, string> {
                { "list_subcompany", company }, { "list_CODENAME", user }, { "tbpassword", password } });
        }

        /// <summary>What a grid source or data action wrote ahead of its page's own markup.</summary>
        public string Data(string path)
        {
            string body = Get(path);
            int page = body.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase);
            return (page >= 0 ? body.Substring(0, page) : body).Trim();
        }

        private static int unique;

        /// <summary>A value no other test run gives: the prefix, then a counter and a new Guid's digits,
        /// cut to ten characters after the prefix, or to the length given where the column needs it
        /// (whatever the machine's uptime or clock).</summary>
        public static string Unique(string prefix, int length = 0)
        {
            string value = prefix + System.Threading.Interlocked.Increment(ref unique) + Guid.NewGuid().ToString("N");
            return value.Substring(0, length > 0 ? length : prefix.Length + 10);
        }

        /// <summary>Runs a statement on the test database with @p0, @p1... bound to the values given.</summary>
        public static int Execute(string sql, params object[] values)
        {
            using (var conn = new SqlConnection(Database))
            {
                conn.Open();
                var cmd = new SqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>A session signed in as the seeded admin of company DEMO.</summary>
        public static WebSession Admin()
        {
            var web = new WebSession();
            web.LogIn("DEMO", "admin", "123456");
            return web;
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (var conn = new SqlConnection(Database))
            {
                conn.Open();
                var cmd = new SqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                return cmd.ExecuteScalar();
            }
        }

        private string Read(HttpResponseMessage response)
        {
            LastUrl = response.RequestMessage.RequestUri.AbsolutePath;
            string body = response.Content.ReadAsStringAsync().Result;
            if ((int)response.StatusCode >= 500)
                throw new Exception(LastUrl + " answered " + (int)response.StatusCode + ": " + body);
            return body;
        }

        private static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
