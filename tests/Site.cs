using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

// The site as `make run` starts it, from a scratch copy of src/ with fresh databases, on port 8180.
public class Site : IDisposable
{
    public const string Url = "http://127.0.0.1:8180/";
    static readonly string Repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    public readonly string Root = Path.Combine(Path.GetTempPath(), "milaRia-test");
    readonly Process server;

    public Site()
    {
        Run("make", "-C", Repo);
        Run("rm", "-rf", Root, Root + "-run");
        Run("cp", "-r", Path.Combine(Repo, "src"), Root);
        foreach (string db in new[] { "milaRia", "ip" })
        {
            string file = Path.Combine(Root, "App_Data", db + ".mdb");
            File.Delete(file);
            Run("make", "-C", Repo, file);
        }
        server = Process.Start("bash", new[] { Path.Combine(Repo, "start.sh"), Root, "8180", Root + "-run" });
        for (int i = 0; ; i++)
        {
            try { new Browser().Get("readNews.aspx"); return; }
            catch (Exception) when (i < 120) { System.Threading.Thread.Sleep(500); }
        }
    }

    // runs SQL on the scratch milaRia.mdb and gives what sqlite3 prints
    public string Sql(string sql)
    {
        return Run("sqlite3", Path.Combine(Root, "App_Data", "milaRia.mdb"), sql);
    }

    // adds a message newer than all others, so that it heads the list; gives its EXID
    public string AddMessage(string username, string content, string ip = "127.0.0.1")
    {
        return Sql("INSERT INTO milaRia_Text (username, title, content, headpic, ip, ipclime, ipinfo, time) VALUES ('"
            + username + "', '标题', '" + content + "', 'images/headpic/image1.gif', '" + ip + "', '局域网', '私有地址'"
            + ", (SELECT datetime(COALESCE(MAX(time), datetime('now', 'localtime')), '+1 second') FROM milaRia_Text)); SELECT last_insert_rowid();");
    }

    // sets an appSettings value in the scratch Web.config; the site restarts with it
    public void Setting(string key, string value)
    {
        string file = Path.Combine(Root, "Web.config");
        File.WriteAllText(file, WithSetting(File.ReadAllText(file), key, value));
        Restarting();
    }

    public static string WithSetting(string config, string key, string value)
    {
        return Regex.Replace(config, "(key=\"" + key + "\" value=\")[^\"]*", "${1}" + value);
    }

    // fastcgi-mono-server4 loses a request that comes while the site restarts after a change to Web.config
    public static void Restarting()
    {
        System.Threading.Thread.Sleep(1000);
    }

    static string Run(string program, params string[] args)
    {
        var start = new ProcessStartInfo(program, args) { RedirectStandardOutput = true };
        using (Process process = Process.Start(start))
        {
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.True(process.ExitCode == 0, program + " failed");
            return output.Trim();
        }
    }

    public void Dispose()
    {
        server.Kill(true);
        server.WaitForExit();
    }
}

// A browser: keeps cookies, and posts a page's form back with its fields as they stand.
public class Browser
{
    public readonly CookieContainer Cookies = new CookieContainer();
    readonly HttpClient http;
    public Browser() { http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }); }
    Uri page;
    public string Html;

    public string Get(string url)
    {
        page = new Uri(new Uri(Site.Url), url);
        return Html = Send(http.GetAsync(page));
    }

    // a browser logged in as the admin of Web.config
    public static Browser Admin()
    {
        var browser = new Browser();
        browser.Get("Admin.aspx");
        browser.Post("ctl00$main$username", "admin", "ctl00$main$password", "admin888", "ctl00$main$submit", "登录");
        return browser;
    }

    // name, value pairs change the form's fields; a null value leaves that field out
    public string Post(params string[] fields)
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input [^>]*>"))
        {
            string type = Attr(m.Value, "type"), name = Attr(m.Value, "name");
            if (m.Value.Contains("disabled")) continue;
            if (type == "hidden" || type == "text" || type == "password" || type == "checkbox" && m.Value.Contains("checked"))
                form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(Html, "<textarea [^>]*name=\"([^\"]*)\"[^>]*>\r?\n?(.*?)</textarea>", RegexOptions.Singleline))
            form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value);
        foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\".*?<option selected=\"selected\" value=\"([^\"]*)\"", RegexOptions.Singleline))
            form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value);
        for (int i = 0; i < fields.Length; i += 2)
        {
            if (fields[i + 1] == null) form.Remove(fields[i]);
            else form[fields[i]] = fields[i + 1];
        }
        page = new Uri(page, Attr(Regex.Match(Html, "<form [^>]*>").Value, "action"));
        return Html = Send(http.PostAsync(page, new FormUrlEncodedContent(form)));
    }

    // clicks the postback link with this text, the first one after `after` on the page
    public string Click(string text, string after = "", params string[] fields)
    {
        Match link = new Regex("__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\\)\">" + text + "</a>")
            .Match(Html, Html.IndexOf(after, StringComparison.Ordinal));
        Assert.True(link.Success, "no link " + text);
        var post = new List<string>(fields) { "__EVENTTARGET", link.Groups[1].Value, "__EVENTARGUMENT", link.Groups[2].Value };
        return Post(post.ToArray());
    }

    // the name of the box titled so (data controls title their boxes with the column's header)
    public string Field(string title)
    {
        Match m = Regex.Match(Html, "<input [^>]*name=\"([^\"]*)\" title=\"" + title + "\"|title=\"" + title + "\"><input [^>]*name=\"([^\"]*)\"");
        return m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
    }

    static string Attr(string tag, string name)
    {
        Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    static string Send(System.Threading.Tasks.Task<HttpResponseMessage> request)
    {
        HttpResponseMessage response = request.Result;
        string html = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, html);
        return html;
    }
}
