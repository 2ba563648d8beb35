/// <summary>
/// Checks the admin login form. The seeded admin with code 8888 gets a session that opens
/// admin/default.aspx without a redirect. An empty password, a wrong code or a wrong password each
/// show their own message, and after a wrong password the admin page still returns the login
/// timeout script.
/// </summary>
public class AdminLoginTests
{
    static async Task<Browser> Login(string name, string password, string code)
    {
        var b = new Browser();
        await b.AdminLogin(name, password, code);
        return b;
    }

    [Fact]
    public async Task SeededAdminLogsInAndKeepsSession()
    {
        var b = await Login("admin", "admin", "8888");
        Assert.Contains("登录成功！", b.Html);
        await b.Get("admin/default.aspx");
        Assert.Null(b.Location);
    }

    [Fact]
    public async Task EmptyFieldWrongCodeOrPasswordAreRefused()
    {
        Assert.Contains("请输入所有项目！", (await Login("admin", "", "8888")).Html);
        Assert.Contains("验证码错误", (await Login("admin", "admin", "0000")).Html);
        var b = await Login("admin", "wrong", "8888");
        Assert.Contains("登录失败", b.Html);
        Assert.Equal(AdminAreaTests.LoginTimeout, await b.Get("admin/default.aspx"));
    }
}
