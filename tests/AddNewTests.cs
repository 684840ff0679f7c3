/*
 * Signs the guestbook through AddNew.aspx's form and checks the reply text and the rows left in
 * milaRia_Text, once plainly and once with the keyword filter on and then off.
 */
using Xunit;

// AddNew.aspx: signing the guestbook.
[Collection("site")]
public class AddNewTests
{
    readonly Site site;
    public AddNewTests(Site site) { this.site = site; }

    /// <summary>
    /// Posts the form of the page last fetched, so a Get of AddNew.aspx must come first; only name
    /// and content vary, while title, head picture and submit button are fixed.
    /// </summary>
    static string Sign(Browser browser, string username, string content)
    {
        return browser.Post("ctl00$main$username", username, "ctl00$main$title", "签名", "ctl00$main$content", content,
            "ctl00$main$piclist", "image5.gif", "ctl00$main$submit", "提交留言");
    }

    [Fact]
    public void SignTwice()
    {
        var browser = new Browser();
        browser.Get("AddNew.aspx");
        Assert.Contains("恭喜，留言成功！", Sign(browser, "签名者", "<p>你好</p>"));
        // The second signing posts from the reply page of the first, which must still hold the
        // form.
        Assert.Contains("恭喜，留言成功！", Sign(browser, "签名者", "再来"));
        Assert.Equal("images/headpic/image5.gif|127.0.0.1|本机|本地回环地址|<p>你好</p>\nimages/headpic/image5.gif|127.0.0.1|本机|本地回环地址|再来",
            site.Sql("SELECT headpic, ip, ipclime, ipinfo, content FROM milaRia_Text WHERE username = '签名者' ORDER BY EXID"));
    }

    [Fact]
    public void KeywordFilterRefusesOnlyWhenOn()
    {
        var browser = new Browser();
        site.Setting("关键词设置", "赌博|");
        // The finally block puts both settings back, since later tests share the same site.
        try
        {
            browser.Get("AddNew.aspx");
            Assert.Contains("您的留言中包含不文明或非法内容，本次留言视为无效！", Sign(browser, "过滤者", "一起去赌博吧"));
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM milaRia_Text WHERE username = '过滤者'"));
            Assert.Contains("恭喜，留言成功！", Sign(browser, "未过滤者", "你好"));
            site.Setting("开启过滤", "false");
            browser.Get("AddNew.aspx");
            Assert.Contains("恭喜，留言成功！", Sign(browser, "过滤者", "一起去赌博吧"));
            Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM milaRia_Text WHERE username = '过滤者'"));
        }
        finally { site.Setting("开启过滤", "true"); site.Setting("关键词设置", "赌博|诈骗|广告"); }
    }
}
