// Test helper: a browser-like session against the started site (FS_URL) that keeps cookies and
// posts Web Forms back (hidden fields, event target, form values); and SQL on the test database (FS_DB).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FactorySales.Tests
{
    /// <summary>
    /// One session per user: a cookie-keeping HttpClient plus Body and Address from the last
    /// response, which Post, Name, Attribute, Text and Fields all read, so a page must be loaded
    /// before any of them is used.
    /// </summary>
    public class WebSession
    {
        /// <summary>
        /// Used when FS_URL is unset.
        /// </summary>
        public static readonly string Site = Environment.GetEnvironmentVariable("FS_URL") ?? "http://127.0.0.1:8091/";
        /// <summary>
        /// The cookie container carries sign-in and session cookies between requests; redirects are
        /// followed, so Address ends up at the final page.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        public string Body = "";
        public Uri Address;

        public string Get(string path)
        {
            // Paths are resolved against Site; "" is the site root.
            return Send(client.GetAsync(new Uri(new Uri(Site), path)).Result);
        }

        /// <summary>Posts the page's form as a browser would: every field as it stands, then the given values.</summary>
        public string Post(IDictionary<string, string> values, string eventTarget = "", string eventArgument = "")
        {
            // Starts from the form as it stands, view state included, so the page sees the
            // controls' current values.
            var fields = Fields();
            fields["__EVENTTARGET"] = eventTarget;
            fields["__EVENTARGUMENT"] = eventArgument;
            foreach (var pair in values)
            {
                // A null value drops that field from the post.
                if (pair.Value == null) { fields.Remove(pair.Key); } else { fields[pair.Key] = pair.Value; }
            }
            // The action is HTML-decoded because its query string shows & as &amp;, and it is
            // resolved against the current address because it may be relative.
            string action = WebUtility.HtmlDecode(Regex.Match(Body, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            return Send(client.PostAsync(new Uri(Address, action), new FormUrlEncodedContent(fields)).Result);
        }

        /// <summary>Clicks a button whose name ends with the given ID.</summary>
        public string Click(string buttonId, IDictionary<string, string> values = null)
        {
            // Fields leaves submit buttons out, so only the clicked one is added, with its value
            // or "". The caller's values are copied rather than changed.
            string name = Name(buttonId);
            var all = new Dictionary<string, string>(values ?? new Dictionary<string, string>());
            all[name] = Attribute("name", name, "value") ?? "";
            return Post(all);
        }

        /// <summary>Follows a __doPostBack link or control, e.g. a grid's Select link.</summary>
        public string PostBack(string target, string argument, IDictionary<string, string> values = null)
        {
            return Post(values ?? new Dictionary<string, string>(), target, argument);
        }

        /// <summary>The full name of the form field whose name ends with "$" + id.</summary>
        public string Name(string id)
        {
            // The "$" before the ID means "search" cannot match "tbx_search"; the first match
            // wins, so tbx_search gives ctl00$MainContent$tbx_search, and no match fails the test.
            var match = Regex.Match(Body, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
            Assert.True(match.Success, "no field " + id);
            return WebUtility.HtmlDecode(match.Groups[1].Value);
        }

        public string Attribute(string key, string value, string wanted)
        {
            // Takes the first tag whose key equals value; if none matches, tag.Value is empty and
            // the result is null, the same as when wanted is absent. key and wanted are used as
            // regex text, while value is escaped.
            var tag = Regex.Match(Body, "<[^>]*" + key + "=\"" + Regex.Escape(value) + "\"[^>]*>");
            var attr = Regex.Match(tag.Value, wanted + "=\"([^\"]*)\"");
            return attr.Success ? WebUtility.HtmlDecode(attr.Groups[1].Value) : null;
        }

        /// <summary>The page's visible text, tags removed.</summary>
        public string Text
        {
            get
            {
                // Scripts and hidden inputs go first, so view state never reaches the text; tags
                // then become spaces and whitespace runs collapse, so "<td>S</td><td>4</td>" gives
                // " S 4 ". Entities are decoded last so an encoded < is not read as a tag.
                string body = Regex.Replace(Body, "<script.*?</script>|<input type=\"hidden\"[^>]*>", "", RegexOptions.Singleline);
                return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(body, "<[^>]+>", " "), "\\s+", " "));
            }
        }

        public Dictionary<string, string> Fields()
        {
            var fields = new Dictionary<string, string>();
            // Keeps the inputs a browser would send: buttons, unchecked checkboxes and radios, and
            // disabled fields are skipped; a checked checkbox with no value sends "on"; a later
            // field with the same name overwrites an earlier one.
            foreach (Match input in Regex.Matches(Body, "<input[^>]*>"))
            {
                string tag = input.Value;
                string name = Regex.Match(tag, "name=\"([^\"]*)\"").Groups[1].Value;
                string type = Regex.Match(tag, "type=\"([^\"]*)\"").Groups[1].Value;
                if (name == "" || type == "submit" || type == "button" || type == "image") { continue; }
                if ((type == "checkbox" || type == "radio") && !tag.Contains("checked")) { continue; }
                if (tag.Contains("disabled=\"disabled\"")) { continue; }
                var value = Regex.Match(tag, "value=\"([^\"]*)\"");
                fields[WebUtility.HtmlDecode(name)] = value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : (type == "checkbox" ? "on" : "");
            }
            foreach (Match select in Regex.Matches(Body, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // A select sends its selected option, or else its first; the pattern sees selected
                // only when it comes before value in the tag.
                var option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected=\"selected\"[^>]*value=\"([^\"]*)\"");
                if (!option.Success) { option = Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\""); }
                if (option.Success) { fields[WebUtility.HtmlDecode(select.Groups[1].Value)] = WebUtility.HtmlDecode(option.Groups[1].Value); }
            }
            foreach (Match area in Regex.Matches(Body, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            {
                // A newline right after <textarea> is not part of its value, so it is trimmed.
                fields[WebUtility.HtmlDecode(area.Groups[1].Value)] = WebUtility.HtmlDecode(area.Groups[2].Value).TrimStart('\r', '\n');
            }
            return fields;
        }

        private string Send(HttpResponseMessage response)
        {
            // Body and Address are set before the status check so the failure message shows the
            // page that failed.
            Address = response.RequestMessage.RequestUri;
            Body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, (int)response.StatusCode + " " + Address + "\n" + Body);
            return Body;
        }

        public static WebSession SignIn(string user, string password, string page = "Products.aspx")
        {
            var web = new WebSession();
            // ReturnUrl sends the session to the given page after signing in; the login button's
            // name is posted so the login control handles the post.
            web.Get("Login.aspx?ReturnUrl=" + Uri.EscapeDataString("/" + page));
            web.Post(new Dictionary<string, string>
            {
                { web.Name("UserName"), user }, { web.Name("Password"), password }, { web.Name("LoginButton"), "Σύνδεση" },
            });
            return web;
        }

        public static object Sql(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(Environment.GetEnvironmentVariable("FS_DB")))
            using (var cmd = new NpgsqlCommand(sql, conn))
            {
                // Values are bound by position as @p0, @p1 and so on; each call opens its own
                // connection and returns the first column of the first row.
                for (int i = 0; i < values.Length; i++) { cmd.Parameters.AddWithValue("p" + i, values[i]); }
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
