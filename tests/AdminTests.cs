using System.Text.RegularExpressions;
using Xunit;

// Admin.aspx: login, Web.config, copyright, IP block list, announcements.
[Collection("site")]
public class AdminTests
{
    readonly Site site;
    public AdminTests(Site site) { this.site = site; }

    [Fact]
    public void LoginWrongPasswordAndLogout()
    {
        var browser = new Browser();
        browser.Get("Admin.aspx");
        // The page's view state is base64; decoded as UTF-8 text it must not hold the admin
        // password.
        string viewState = Regex.Match(browser.Html, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value;
        Assert.DoesNotContain("admin888", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(viewState)));
        browser.Post("ctl00$main$username", "admin", "ctl00$main$password", "wrong", "ctl00$main$submit", "登录");
        Assert.Contains("ctl00$main$password", browser.Html);
        Assert.DoesNotContain("ctl00$main$configEdit", browser.Html);
        browser.Post("ctl00$main$username", "admin", "ctl00$main$password", "admin888", "ctl00$main$submit", "登录");
        Assert.Contains("ctl00$main$configEdit", browser.Html);
        Assert.Contains("&lt;add key=&quot;管理员&quot; value=&quot;admin&quot; /&gt;", browser.Html);
        Assert.Contains("ctl00$main$afficheTool", browser.Html);
        // No cookie the browser keeps for the site may contain the password.
        Assert.DoesNotContain("admin888", browser.Cookies.GetCookieHeader(new System.Uri(Site.Url)));
        Assert.Contains("退出管理", browser.Get("Default.aspx"));
        browser.Get("Admin.aspx?operate=quit");
        Assert.DoesNotContain("退出管理", browser.Get("Default.aspx"));
        Assert.DoesNotContain("ctl00$main$configEdit", browser.Get("Admin.aspx"));
    }

    /// <summary>
    /// Takes the Web.config text out of the page's textarea, skipping the line break right after
    /// the tag, HTML-decodes it, changes one appSettings value and posts it back through the
    /// editor, then waits out the restart.
    /// </summary>
    static void SaveSetting(Browser admin, string key, string value)
    {
        admin.Get("Admin.aspx");
        string config = System.Net.WebUtility.HtmlDecode(Regex.Match(admin.Html, "<textarea [^>]*>\r?\n(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value);
        admin.Post("ctl00$main$configEdit", Site.WithSetting(config, key, value), "ctl00$main$updateConfig", "更新配置");
        Assert.Contains("更新成功", admin.Html);
        Site.Restarting();
    }

    [Fact]
    public void SiteSettingsStopAndRestartTheSite()
    {
        var admin = Browser.Admin();
        var visitor = new Browser();
        // The finally block writes the setting straight into Web.config, so the site runs again
        // even if a post through the editor failed.
        try
        {
            // With the site stopped, a visitor gets the maintenance page with the webmaster's mail
            // link, yet Admin.aspx and a logged-in admin still get through.
            SaveSetting(admin, "运行状态", "false");
            Assert.Contains("留言本维护中", visitor.Get("Default.aspx"));
            Assert.Contains("mailto:webmaster@example.com", visitor.Html);
            Assert.DoesNotContain("留言本维护中", visitor.Get("Admin.aspx"));
            Assert.DoesNotContain("留言本维护中", admin.Get("Default.aspx"));
            SaveSetting(admin, "运行状态", "true");
            Assert.DoesNotContain("留言本维护中", visitor.Get("Default.aspx"));
        }
        finally { site.Setting("运行状态", "true"); }
    }

    [Fact]
    public void CopyrightShowsInEveryFooter()
    {
        var admin = Browser.Admin();
        admin.Post("ctl00$main$copyConfig", "版权设置");
        admin.Click("保存", "", admin.Field("版权信息"), "© 新的版权");
        Assert.Contains("© 新的版权", new Browser().Get("readNews.aspx"));
        Assert.Contains("© 新的版权", new Browser().Get("AddNew.aspx"));
    }

    [Fact]
    public void IpBlockListBlocksUntilLifted()
    {
        var admin = Browser.Admin();
        var visitor = new Browser();
        try
        {
            admin.Post("ctl00$main$IPConfig", "IP封锁");
            admin.Click("添加", "", admin.Field("起始IP"), "127.0.0.0", admin.Field("结束IP"), "127.0.0.255", admin.Field("启用"), "on");
            Assert.Contains("你的IP已被被屏蔽", visitor.Get("Default.aspx"));
            Assert.Contains("mailto:webmaster@example.com", visitor.Html);
            Assert.DoesNotContain("你的IP已被被屏蔽", visitor.Get("Admin.aspx"));
            Assert.DoesNotContain("你的IP已被被屏蔽", admin.Get("Default.aspx"));
            admin.Get("Admin.aspx");
            admin.Post("ctl00$main$IPConfig", "IP封锁");
            admin.Click("Edit", "<td>127.0.0.255</td>");
            // Updating with the 启用 field left out of the post, as a browser leaves out an unticked
            // box, lifts the block without deleting the row.
            admin.Click("Update", "", admin.Field("启用"), null);
            Assert.DoesNotContain("你的IP已被被屏蔽", visitor.Get("Default.aspx"));
            admin.Click("Delete", "<td>127.0.0.255</td>");
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM milaRia_IPShield"));
            // A start IP with only three parts blocks no one, so the visitor still gets through.
            admin.Click("添加", "", admin.Field("起始IP"), "127.0.0", admin.Field("结束IP"), "127.0.0.255", admin.Field("启用"), "on");
            Assert.DoesNotContain("你的IP已被被屏蔽", visitor.Get("Default.aspx"));
        }
        finally { site.Sql("DELETE FROM milaRia_IPShield"); }
    }

    [Fact]
    public void AnnouncementsAddEditDelete()
    {
        var admin = Browser.Admin();
        admin.Post("ctl00$main$afficheTool", "公告管理");
        admin.Post("ctl00$main$innew", "添加公告");
        admin.Click("添加", "", admin.Field("标题"), "第一条公告", admin.Field("内容"), "内容一");
        admin.Click("添加", "", admin.Field("标题"), "第二条公告", admin.Field("内容"), "内容二");
        var visitor = new Browser();
        visitor.Get("readNews.aspx");
        Assert.Contains("第一条公告——", visitor.Html);
        // Follows the bar's link whose text starts with the second title; the lookahead keeps only
        // the URL in the match.
        visitor.Get(Regex.Match(visitor.Html, "readNews.aspx\\?newid=\\d+(?='>第二条公告)").Value);
        Assert.Contains("内容二", visitor.Html);
        admin.Post("ctl00$main$list", "公告列表");
        admin.Click("Edit", "<td>第二条公告</td>");
        admin.Click("Update", "", admin.Field("内容"), "改过的内容二");
        Assert.Contains("改过的内容二", visitor.Get(Regex.Match(visitor.Html, "readNews.aspx\\?newid=\\d+(?='>第二条公告)").Value));
        admin.Click("Delete", "<td>第一条公告</td>");
        Assert.DoesNotContain("第一条公告", visitor.Get("readNews.aspx"));
    }
}
