/*
 * Drives the site in tests through one HttpClient whose cookie container keeps the session between
 * requests, and reads or changes its SQLite database directly. Get and Post both go through Send,
 * which stores the response body in Html and any redirect target in Location. Post builds its form
 * from that stored Html, so a Get or an earlier Post must come first. Url holds the last requested
 * address and is the base for the form's action. The assembly attribute turns off test
 * parallelization, so tests run one at a time against the shared site and database.
 */
using System.Net;
using System.Net.Http.Headers;
using AngleSharp.Html.Parser;
using Microsoft.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Uses the site over HTTP as a browser does: GET a page, post its form back with every field it
// holds (__VIEWSTATE, __EVENTVALIDATION and the rest), keeping cookies.
public class Browser
{
    public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8081/";
    /// <summary>
    /// An empty value makes Sql open site.db relative to the working directory.
    /// </summary>
    public static readonly string AppData = Environment.GetEnvironmentVariable("SITE_DATA") ?? "";
    /// <summary>
    /// Redirects are not followed, so a test sees the 302 itself and reads its target from
    /// Location.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
    public string Url, Html, Location;

    public async Task<string> Get(string path)
    {
        Url = new Uri(new Uri(Site), path).ToString();
        return await Send(new HttpRequestMessage(HttpMethod.Get, Url));
    }

    // Posts the last page's form with the given fields changed, as a click on `button` (a button's
    // name) or, through __doPostBack, on `target` with `argument`.
    public async Task<string> Post(Dictionary<string, string> fields, string button = null, string target = null, string argument = "", (string name, string file, byte[] data, string type)? upload = null)
    {
        var form = Fields(out string action);
        foreach (var f in fields) form[f.Key] = f.Value;
        // Fields leaves out submit buttons, so only the named button is sent, with a placeholder
        // value.
        if (button != null) form[button] = "x";
        if (target != null) { form["__EVENTTARGET"] = target; form["__EVENTARGUMENT"] = argument; }
        HttpContent content = new FormUrlEncodedContent(form);
        // With an upload, the same fields go as multipart parts, followed by the file part under
        // the given field name.
        if (upload is { } u)
        {
            var multipart = new MultipartFormDataContent();
            foreach (var f in form) multipart.Add(new StringContent(f.Value), f.Key);
            var file = new ByteArrayContent(u.data);
            file.Headers.ContentType = new MediaTypeHeaderValue(u.type);
            multipart.Add(file, u.name, u.file);
            content = multipart;
        }
        // The action is resolved against the current Url, so a relative action stays in the page's
        // folder.
        Url = new Uri(new Uri(Url), action).ToString();
        return await Send(new HttpRequestMessage(HttpMethod.Post, Url) { Content = content });
    }

    public async Task<string> Click(string button, Dictionary<string, string> fields = null) => await Post(fields ?? new(), button);

    public async Task<string> PostBack(string target, string argument, Dictionary<string, string> fields = null) => await Post(fields ?? new(), null, target, argument);

    // The control inside `control` whose link posts back with no argument (an update or insert link).
    public string LinkTarget(string control) =>
        System.Text.RegularExpressions.Regex.Match(Html, "__doPostBack\\(&#39;(" + System.Text.RegularExpressions.Regex.Escape(control) + "\\$[^&]+)&#39;,&#39;&#39;\\)").Groups[1].Value;

    Dictionary<string, string> Fields(out string action)
    {
        var form = new Dictionary<string, string>();
        var doc = new HtmlParser().ParseDocument(Html);
        action = doc.QuerySelector("form")?.GetAttribute("action") ?? "";
        foreach (var e in doc.QuerySelectorAll("input[name], textarea[name], select[name]"))
        {
            string type = e.GetAttribute("type") ?? "";
            // Submit, image and file inputs, and unchecked checkboxes or radios, are left out, as
            // a browser leaves them out.
            if (type is "submit" or "image" or "file" || (type is "checkbox" or "radio" && !e.HasAttribute("checked"))) continue;
            string value = e.LocalName switch
            {
                "textarea" => e.TextContent,
                "select" => (e.QuerySelector("option[selected]") ?? e.QuerySelector("option"))?.GetAttribute("value") ?? "",
                _ => e.GetAttribute("value") ?? (type == "checkbox" ? "on" : ""),
            };
            // When two elements share a name, the later one's value wins.
            form[e.GetAttribute("name")] = value;
        }
        return form;
    }

    async Task<string> Send(HttpRequestMessage request)
    {
        var response = await client.SendAsync(request);
        // Location is null when the response has no Location header.
        Location = response.Headers.Location?.ToString();
        Html = await response.Content.ReadAsStringAsync();
        return Html;
    }

    public async Task AdminLogin(string name = "admin", string password = "admin", string code = "8888")
    {
        await Get("admin/login.aspx");
        await Click("login", new() { ["admin_name"] = name, ["admin_password"] = password, ["admin_code"] = code });
    }

    // Runs SQL on the site's database, with parameters @p0, @p1, ...; returns the first column of the first row.
    public static object Sql(string sql, params object[] values)
    {
        using var con = new SqliteConnection("Data Source=" + Path.Combine(AppData, "site.db"));
        con.Open();
        var cmd = con.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
        return cmd.ExecuteScalar();
    }
}
