/*
 * Seeds messages straight into milaRia_Text with Site.AddMessage, then reads Default.aspx as a
 * visitor and as a logged-in admin to check paging, how a message is shown, replying, auditing and
 * deleting.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

// Default.aspx: the message list, the message view and the admin's tools.
[Collection("site")]
public class HomeTests
{
    readonly Site site;
    public HomeTests(Site site) { this.site = site; }

    [Fact]
    public void BrowsePagesThroughTheList()
    {
        for (int i = 0; i < 11; i++) site.AddMessage("翻页" + i, "x");
        // Other tests leave rows behind, so the page count comes from the table as rows over ten
        // rounded up: 11 rows give (11+9)/10 = 2 pages.
        int pages = (int.Parse(site.Sql("SELECT COUNT(*) FROM milaRia_Text")) + 9) / 10;
        var browser = new Browser();
        browser.Get("Default.aspx");
        Assert.Contains("Page 1 of " + pages, browser.Html);
        // AddMessage dates each row a second after the newest, so 翻页10 heads page 1 and 翻页0, the
        // eleventh newest, opens page 2.
        Assert.Contains("<td>翻页10</td>", browser.Html);
        Assert.Contains("第" + site.Sql("SELECT COUNT(*) FROM milaRia_Text") + "条", browser.Html);
        Assert.Contains("留言人：翻页10", browser.Html);
        string pager = Regex.Match(browser.Html, "name=\"([^\"]*PageDropDownList)\"").Groups[1].Value;
        // Picks page 2 in the pager's drop-down and posts with __EVENTTARGET naming that control,
        // so the page handles the change.
        browser.Post(pager, "2", "__EVENTTARGET", pager);
        Assert.Contains("Page 2 of " + pages, browser.Html);
        Assert.Contains("<td>11</td>", browser.Html);
        Assert.Contains("<td>翻页0</td>", browser.Html);
        Assert.DoesNotContain("<td>翻页10</td>", browser.Html);
    }

    [Fact]
    public void ReadAMessageAsVisitorAndAsAdmin()
    {
        // The username and content carry raw HTML and bracket tags, and the IP is one a visitor
        // must see masked.
        site.AddMessage("<u>阅读者</u>", "[b]粗[/b] [url]http://example.com/[/url] [/微笑] <i>斜</i>", "10.1.2.3");
        var visitor = new Browser();
        visitor.Get("Default.aspx");
        visitor.Click("查看", "阅读者");
        Assert.Contains("留言人：&lt;u&gt;阅读者&lt;/u&gt;", visitor.Html);
        // Bracket tags become markup and [/微笑] becomes a face picture, while raw HTML in both name
        // and content comes out HTML-encoded.
        Assert.Contains("<b>粗</b> <a href=\"http://example.com/\" target=\"_blank\">http://example.com/</a> <img src='images/facepic/face1.gif' border='0'> &lt;i&gt;斜&lt;/i&gt;", visitor.Html);
        Assert.Contains("IP：10.1.*.*", visitor.Html);
        Assert.Contains("详细信息不可见", visitor.Html);
        var admin = Browser.Admin();
        admin.Get("Default.aspx");
        admin.Click("查看", "阅读者");
        Assert.Contains("IP：10.1.2.3", admin.Html);
        Assert.Contains("地区：局域网<br>详细：私有地址", admin.Html);
    }

    [Fact]
    public void AdminReplies()
    {
        site.AddMessage("求回复", "在吗");
        var admin = Browser.Admin();
        admin.Get("Default.aspx");
        admin.Click("查看", "求回复");
        Assert.Contains("等待回复中……", admin.Html);
        // Fills the reply box and clicks the first 保存; the reply then shows with the admin's name
        // and a time.
        admin.Click("保存", "", "ctl00$main$EditView$recontent", "在的");
        Assert.Matches("admin于[^<]*\\d+:\\d+:\\d+[^<]*回复：<br>在的", admin.Html);
    }

    [Fact]
    public void UnauditedMessageIsHiddenUntilAudited()
    {
        site.Setting("开启审核", "true");
        try
        {
            site.AddMessage("待审核", "审核内容");
            var visitor = new Browser();
            visitor.Get("Default.aspx");
            visitor.Click("查看", "待审核");
            Assert.Contains("等待管理员审核", visitor.Html);
            Assert.DoesNotContain("审核内容", visitor.Html);
            var admin = Browser.Admin();
            admin.Get("Default.aspx");
            admin.Click("查看", "待审核");
            // Ticking ctl01, the audit box of the edit view, and saving makes the content visible
            // to visitors.
            admin.Click("保存", "", "ctl00$main$EditView$ctl01", "on");
            visitor.Get("Default.aspx");
            visitor.Click("查看", "待审核");
            Assert.Contains("审核内容", visitor.Html);
        }
        finally { site.Setting("开启审核", "false"); }
    }

    [Fact]
    public void AdminDeletes()
    {
        string id = site.AddMessage("将删除", "x");
        var admin = Browser.Admin();
        admin.Get("Default.aspx");
        admin.Click("查看", "将删除");
        admin.Click("删除");
        Assert.DoesNotContain("将删除", admin.Html);
        Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM milaRia_Text WHERE EXID = " + id));
    }
}
