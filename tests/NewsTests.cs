using System.Text.RegularExpressions;
using Xunit;

// The master page (announcement bar, footer) and readNews.aspx.
[Collection("site")]
public class NewsTests
{
    readonly Site site;
    public NewsTests(Site site) { this.site = site; }

    [Fact]
    public void AnnouncementIsListedInTheBarAndRead()
    {
        // sqlite3 prints the new row's id from last_insert_rowid(), and the page is then asked for
        // that id.
        string id = site.Sql("INSERT INTO milaRia_Affiche (title, content, time) VALUES ('停电通知', '今晚<b>九点</b>停电', '2026-12-01 09:30:00'); SELECT last_insert_rowid();");
        var browser = new Browser();
        browser.Get("readNews.aspx?newid=" + id);
        // The bar may format the time any way that keeps 9:30:00; the captured text must reappear
        // in the title line.
        Match link = Regex.Match(browser.Html, "<a href='readNews.aspx\\?newid=" + id + "'>停电通知——([^<]*9:30:00[^<]*)</a>");
        Assert.True(link.Success, "no link in the bar");
        Assert.Contains("标题：停电通知——" + link.Groups[1].Value, browser.Html);
        Assert.Contains("今晚<b>九点</b>停电", browser.Html);
        Assert.Contains(site.Sql("SELECT copyRight FROM milaRia_Config"), browser.Html);
    }

    [Fact]
    public void ReadNewsWithoutOrWithUnknownId()
    {
        var browser = new Browser();
        browser.Get("readNews.aspx");
        Assert.Contains("没有指定要阅读公告的ID号", browser.Html);
        Assert.Contains("非法操作！", browser.Html);
        browser.Get("readNews.aspx?newid=99999");
        Assert.Contains("未找到对应的公告！", browser.Html);
    }
}
