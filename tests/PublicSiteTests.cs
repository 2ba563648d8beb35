/*
 * Checks the public pages as an anonymous visitor: home, category lists and paging, article pages,
 * guestbook, member login and sign-up, title cutting, picture lists and templates. Category and
 * Article insert rows straight into the database and return their ids. Md5 reproduces the stored
 * password form so rows can be compared. Some tests empty category and news first, because the
 * pages they read show the newest entries or all of them.
 */
using System.Security.Cryptography;
using System.Text;

public class PublicSiteTests
{
    static readonly string Id = Guid.NewGuid().ToString("N")[..6];

    /// <summary>
    /// Inserts a row with fixed info and the list.html and view.html templates, and returns the new
    /// cid; pcid 0 makes a top-level category.
    /// </summary>
    public static long Category(string name, long pcid = 0) =>
        (long)Browser.Sql("insert into category(pcid, cname, info, ctemp, ntemp) values(@p0, @p1, '分类说明', 'list.html', 'view.html'); select last_insert_rowid()", pcid, name);

    /// <summary>
    /// Summary and body are built from the title, so pages can be checked for 摘要 plus the title and
    /// &lt;p&gt;正文 plus the title&lt;/p&gt;. posttime is fixed so the date shown on pages is known
    /// in advance.
    /// </summary>
    public static long Article(long cid, string title, string img = "") =>
        (long)Browser.Sql("insert into news(cid, ntitle, ninfo, ncontent, posttime, img) values(@p0, @p1, '摘要' || @p1, '<p>正文' || @p1 || '</p>', '2026-12-14 10:00:00', @p2); select last_insert_rowid()", cid, title, img);

    // As Class1.md5 writes it: each byte with "x".
    public static string Md5(string s) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x")));

    [Fact]
    public async Task HomeShowsSiteNameMenuArticlesAndTag()
    {
        // Clearing categories and news lets the new category and article appear on the home page,
        // whatever earlier tests left.
        Browser.Sql("delete from category; delete from news");
        long cid = Category("首页分类" + Id);
        Article(cid, "首页文章" + Id);
        var html = await new Browser().Get("index.aspx");
        Assert.Contains("<title>" + Browser.Sql("select webname from system where id=1") + "</title>", html);
        Assert.Contains($"<a href=\"/list.aspx?cid={cid}\">首页分类{Id}</a>", html);
        Assert.Contains($"<a href=\"view.aspx?id=", html);
        Assert.Contains("首页文章" + Id, html);
        Assert.Contains((string)Browser.Sql("select bq from bq where id=1"), html);
    }

    [Fact]
    public async Task CategoryListIsPagedAndNeedsCid()
    {
        long cid = Category("列表" + Id);
        // Twelve articles, titled 列表文章00 to 列表文章11, fill page 0 with ten and page 1 with two.
        for (int i = 0; i < 12; i++) Article(cid, $"列表文章{i:00}");
        var b = new Browser();
        var html = await b.Get($"list.aspx?cid={cid}");
        Assert.Contains("<h2>列表" + Id + "</h2>", html);
        Assert.Equal(10, html.Split("列表文章").Length - 1);
        // Page numbers in links start at 0 while the label shows 第1页. On the last page, 下一页 and 尾页
        // are plain text.
        Assert.Contains($"第1页&nbsp;<a href='list.aspx?cid={cid}&page=1'>下一页</a>", html);
        html = await b.Get($"list.aspx?cid={cid}&page=1");
        Assert.Equal(2, html.Split("列表文章").Length - 1);
        Assert.Contains("第2页&nbsp;下一页&nbsp;尾页", html);
        // Without a cid, the page reports category 0 as not found.
        Assert.Contains("未能找到为0的分类。", await b.Get("list.aspx"));
    }

    [Fact]
    public async Task ArticleShowsItsFieldsAndNeedsId()
    {
        long cid = Category("文章分类" + Id);
        long id = Article(cid, "文章" + Id);
        var b = new Browser();
        var html = await b.Get($"view.aspx?id={id}");
        Assert.Contains($"<a href=\"/list.aspx?cid={cid}\">文章分类{Id}</a> &gt; <a href=\"/view.aspx?id={id}\">文章{Id}</a>", html);
        Assert.Contains("<div class=\"summary\">摘要文章" + Id + "</div>", html);
        Assert.Contains("<p>正文文章" + Id + "</p>", html);
        Assert.Contains("未能找到此ID的相关内容。", await b.Get("view.aspx"));
    }

    [Fact]
    public async Task GuestbookShowsPostedMessageEncoded()
    {
        var b = new Browser();
        await b.Get("guest.aspx");
        // Title and content carry markup, to check that the guestbook shows them encoded.
        await b.Post(new() { ["title"] = "<b>留言" + Id + "</b>", ["name"] = "访客", ["email"] = "a@b.c", ["content"] = "你好<script>" });
        Assert.Contains("<script>alert('成功！');window.location.href='guest.aspx';</script>", b.Html);
        // The poster's address is stored; from the test machine that is 127.0.0.1.
        Assert.Equal("127.0.0.1", Browser.Sql("select ip from guest where title=@p0", "<b>留言" + Id + "</b>"));
        var html = await b.Get("guest.aspx");
        Assert.Contains("&lt;b&gt;留言" + Id, html);
        Assert.Contains("你好&lt;script&gt;", html);
        Assert.Contains("第1页", html);
    }

    [Fact]
    public async Task MemberLogsInAndOut()
    {
        Browser.Sql("insert into users(username, userpwd) values(@p0, @p1)", "会员" + Id, Md5("pass" + Id));
        var b = new Browser();
        async Task<string> Login(string name, string pwd)
        {
            await b.Get("login.aspx");
            // Button1 is an image button, so the post sends click coordinates to trigger it.
            return await b.Post(new() { ["username"] = name, ["userpwd"] = pwd, ["Button1.x"] = "1", ["Button1.y"] = "1" });
        }
        Assert.Contains("用户名密码不能为空！", await Login("会员" + Id, ""));
        Assert.Contains("登录失败", await Login("会员" + Id, "wrong"));
        Assert.Contains("登录成功！", await Login("会员" + Id, "pass" + Id));
        // LinkButton1 posts back with an empty argument to log out.
        Assert.Contains("退出成功！", await b.PostBack("LinkButton1", ""));
    }

    [Fact]
    public async Task SignUpWritesUsersRowAndRefusesExistingName()
    {
        var b = new Browser();
        async Task<string> SignUp(string name)
        {
            await b.Get("reg.aspx");
            var fields = new Dictionary<string, string>();
            // Fields of the sign-up wizard's first step, named under CreateUserWizard1$ctl02$.
            foreach (var (k, v) in new[] { ("UserName", name), ("Password", "secret#" + Id), ("ConfirmPassword", "secret#" + Id), ("Email", "m@x.y"), ("Question", "问题"), ("Answer", "答案") })
                fields["CreateUserWizard1$ctl02$" + k] = v;
            return await b.Click("CreateUserWizard1$CustomNavigationTemplateContainerID0$StepNextButtonButton", fields);
        }
        Assert.Contains("<script>alert('成功');</script>", await SignUp("新会员" + Id));
        Assert.Equal(Md5("secret#" + Id), Browser.Sql("select userpwd from users where username=@p0", "新会员" + Id));
        // Signing up the same name again must not report success, and the count below shows that
        // no second row was written.
        Assert.DoesNotContain("成功", await SignUp("新会员" + Id));
        Assert.Equal(1L, Browser.Sql("select count(*) from users where username=@p0", "新会员" + Id));
    }

    [Fact]
    public async Task TitlesAreCutByWidthAndDatesHaveTheDay()
    {
        Browser.Sql("delete from category; delete from news");
        long cid = Category("截取" + Id);
        // Fifty Latin letters are cut to their first 30.
        string latin = string.Concat(Enumerable.Repeat("abcde", 10));
        Article(cid, latin);
        Article(cid, new string('一', 10) + new string('\u9fff', 10));
        var html = await new Browser().Get("index.aspx");
        Assert.Contains(">" + latin[..30] + "</a>", html);
        Assert.Contains(">" + new string('一', 10) + new string('\u9fff', 5) + "</a>", html);
        // The fixed posttime must be shown with year, month and day in Chinese form.
        Assert.Contains("2026年12月14日", html);
    }

    [Fact]
    public async Task PictureListKeepsOnlyArticlesWithAnImage()
    {
        long cid = Category("图片" + Id);
        long plain = Article(cid, "无图" + Id);
        Article(cid, "有图" + Id, "/upfile/p.png");
        // The article page lists pictures: only the article with an img appears, with its title as
        // alt text.
        var html = await new Browser().Get($"view.aspx?id={plain}");
        Assert.Contains("<img src=\"/upfile/p.png\" alt=\"有图" + Id + "\"", html);
        Assert.DoesNotContain("alt=\"无图" + Id + "\"", html);
    }

    [Fact]
    public async Task TemplatesHoldSixBlocksOfEachKindAndAreClosedAfterReading()
    {
        long cid = Category("六块" + Id);
        Article(cid, "六块文章" + Id);
        // One copy of each block type: an include, a menu loop, a category loop, an article loop
        // for this cid and tag 1. The file repeats the set six times, and the doubled braces are
        // literal braces in the interpolated string.
        string blocks = $"{{include:foot.html}}{{memu row=1}}<i>菜单</i>{{memuend}}{{class row=1}}<i>分类</i>{{classend}}{{arclist cid={cid} row=1}}<i>文章</i>{{arcend}}{{qbq:1}}";
        File.WriteAllText(Path.Combine(Browser.AppData, "..", "templets", "default", "six.html"), string.Concat(Enumerable.Repeat(blocks, 6)));
        Browser.Sql("update category set ctemp='six.html' where cid=@p0", cid);
        var html = await new Browser().Get($"list.aspx?cid={cid}");
        foreach (var block in new[] { "<div class=\"foot\">", "<i>菜单</i>", "<i>分类</i>", "<i>文章</i>", (string)Browser.Sql("select bq from bq where id=1") })
            Assert.Equal(6, html.Split(block).Length - 1);
        // No template file may stay open after the page is built. The -1 returned when the server
        // process is not found also fails this check.
        Assert.Equal(0, OpenTemplates());
    }

    // Files under templets/ that the site's fastcgi-mono-server4 process holds open, or -1 when it is not found.
    static int OpenTemplates()
    {
        // The site root, one level above Browser.AppData.
        string web = Path.GetFullPath(Path.Combine(Browser.AppData, ".."));
        foreach (var proc in Directory.GetDirectories("/proc"))
        {
            try
            {
                // Matches the process whose command line maps the site root to /, then counts its
                // descriptors whose link target lies under templets/.
                if (File.ReadAllText(proc + "/cmdline").Contains("/applications=/:" + web + "/"))
                    return Directory.GetFiles(proc + "/fd").Count(fd => new FileInfo(fd).LinkTarget?.StartsWith(web + "/templets/") == true);
            }
            catch (IOException) { }
        }
        return -1;
    }

    [Fact]
    public async Task LastPageIsTheOneHoldingTheLastItem()
    {
        long cid = Category("十篇" + Id);
        for (int i = 0; i < 10; i++) Article(cid, $"十篇文章{i}");
        var b = new Browser();
        var html = await b.Get($"list.aspx?cid={cid}&page=1");
        Assert.Equal(10, html.Split("十篇文章").Length - 1);
        // With ten items and ten per page the last page is 0, so page=1 still lists all ten and 尾页
        // links to page 0.
        Assert.Contains($"<a href='list.aspx?cid={cid}&page=0'>尾页</a>", html);
        Browser.Sql("delete from guest");
        for (int i = 0; i < 10; i++) Browser.Sql("insert into guest(title, content, times, hf) values(@p0, '', '', '')", "十条留言" + i);
        html = await b.Get("guest.aspx?page=1");
        Assert.Equal(10, html.Split("十条留言").Length - 1);
        // The guestbook pages the same way.
        Assert.Contains("<a href='guest.aspx?page=0'>尾页</a>", html);
    }
}
