/*
 * Drives the admin area through Browser as a logged-in administrator, then checks the database
 * with Browser.Sql. Tests reach sections by the active query value of admin/right.aspx and work
 * grid rows through postbacks. EditFirstRow opens the first row's edit fields and posts new values
 * to the update link. New rows carry Id, so runs do not collide with existing data.
 */
using System.Text.RegularExpressions;

public class AdminAreaTests
{
    /// <summary>
    /// Six hex characters from a fresh GUID, fixed for the class and appended to every name this
    /// class creates.
    /// </summary>
    static readonly string Id = Guid.NewGuid().ToString("N")[..6];
    /// <summary>
    /// The whole response body an admin page sends when there is no admin session.
    /// </summary>
    public const string LoginTimeout = "<script>alert('登录超时或登录已超时！');window.location.href='login.aspx';</script>";

    public static async Task<Browser> Admin()
    {
        var b = new Browser();
        await b.AdminLogin();
        return b;
    }

    // Edits the grid's first row: the edit link, the fields' new values by column, then the update link.
    public static async Task<string> EditFirstRow(Browser b, params (int column, string value)[] values)
    {
        await b.PostBack("ctl00$GridView1", "Edit$0");
        // Collects the text boxes of the row in edit mode, in page order. The column argument is a
        // 1-based index into this list, so (2, "pw2") fills the second box.
        var names = Regex.Matches(b.Html, "<input type=\"text\" value=\"[^\"]*\" name=\"(ctl00\\$GridView1\\$ctl02\\$[^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
        return await b.Post(values.ToDictionary(v => names[v.column - 1], v => v.value), null, b.LinkTarget("ctl00$GridView1$ctl02"));
    }

    [Fact]
    public async Task FrameAndSectionsNeedLoginAndMenuListsEverySection()
    {
        var b = new Browser();
        await b.Get("admin/right.aspx?active=sys");
        // Without a login, the section page redirects to login.aspx instead of returning the
        // script.
        Assert.EndsWith("login.aspx", b.Location);
        Assert.Equal(LoginTimeout, await b.Get("admin/default.aspx"));
        await b.AdminLogin();
        Assert.Contains("src=\"menu.aspx\"", await b.Get("admin/default.aspx"));
        var menu = await b.Get("admin/menu.aspx");
        // Each section key must appear in the menu as a link that loads into the main frame.
        foreach (var s in "sys user user_add admin admin_add cate_list cate_add cont_list cont_add tag_list tag_add guest_list".Split(' '))
            Assert.Contains($"href=\"right.aspx?active={s}\" target=\"main\"", menu);
    }

    [Fact]
    public async Task SettingsShowAndSaveTheSiteName()
    {
        var b = await Admin();
        await b.Get("admin/right.aspx?active=sys");
        // The form must show the stored webname as the value of its text box.
        Assert.Contains($"value=\"{Browser.Sql("select webname from system where id=1")}\" name=\"ctl00$webname\"", b.Html);
        Assert.Contains("修改成功", await b.Click("ctl00$Button1", new() { ["ctl00$webname"] = "新站名" + Id }));
        Assert.Contains("<title>新站名" + Id + "</title>", await b.Get("index.aspx"));
        // Saving the name must leave the info column at its seeded value.
        Assert.Equal("一个内容管理网站", Browser.Sql("select info from system where id=1"));
    }

    [Fact]
    public async Task MembersAreAddedEditedAndDeleted()
    {
        var b = await Admin();
        await b.Get("admin/right.aspx?active=user_add");
        Assert.Contains("添加成功！", await b.Click("ctl00$Button1", new() { ["ctl00$username"] = "成员" + Id, ["ctl00$userpwd"] = "pw1", ["ctl00$email"] = "e@x.y" }));
        Assert.Contains("成员" + Id, await b.Get("admin/right.aspx?active=user"));
        // Columns 1 and 2 are user name and password; the stored password is compared with the md5
        // of the new plain text.
        Assert.Contains("修改成功！", await EditFirstRow(b, (1, "成员改" + Id), (2, "pw2")));
        Assert.Equal(PublicSiteTests.Md5("pw2"), Browser.Sql("select userpwd from users where username=@p0", "成员改" + Id));
        await b.Get("admin/right.aspx?active=user");
        // Editing only the email column must leave the stored hash unchanged, not hashed a second
        // time.
        Assert.Contains("修改成功！", await EditFirstRow(b, (3, "new@x.y")));
        Assert.Equal(PublicSiteTests.Md5("pw2"), Browser.Sql("select userpwd from users where username=@p0", "成员改" + Id));
        await b.Get("admin/right.aspx?active=user");
        // Delete$0 removes the grid's first row, which the test expects to be the member it just
        // renamed.
        Assert.Contains("删除成功！", await b.PostBack("ctl00$GridView1", "Delete$0"));
        Assert.Null(Browser.Sql("select id from users where username=@p0", "成员改" + Id));
    }

    [Fact]
    public async Task AdministratorsAreAddedLogInAreEditedAndDeleted()
    {
        var b = await Admin();
        await b.Get("admin/right.aspx?active=admin_add");
        Assert.Contains("添加成功！", await b.Click("ctl00$Button1", new() { ["ctl00$admin_name"] = "管理" + Id, ["ctl00$admin_password"] = "pw1" }));
        var other = new Browser();
        // A separate Browser checks that the new account can log in, without touching b's session.
        await other.AdminLogin("管理" + Id, "pw1");
        Assert.Contains("登录成功！", other.Html);
        await b.Get("admin/right.aspx?active=admin");
        Assert.Contains("修改成功！", await EditFirstRow(b, (2, "pw2")));
        Assert.Equal(PublicSiteTests.Md5("pw2"), Browser.Sql("select admin_password from admin where admin_name=@p0", "管理" + Id));
        await b.Get("admin/right.aspx?active=admin");
        Assert.Contains("修改成功！", await EditFirstRow(b, (1, "管理改" + Id)));
        // After the rename, login must succeed with the new name and the password set by the
        // earlier edit.
        await other.AdminLogin("管理改" + Id, "pw2");
        Assert.Contains("登录成功！", other.Html);
        await b.Get("admin/right.aspx?active=admin");
        Assert.Contains("删除成功！", await b.PostBack("ctl00$GridView1", "Delete$0"));
        Assert.Null(Browser.Sql("select id from admin where admin_name=@p0", "管理改" + Id));
    }
}
