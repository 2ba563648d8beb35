/// <summary>
/// Handles admin sign-in: login_Click checks that all fields are filled and that the code matches
/// configuration, looks up a matching admin row, and on success stores the name and cl.md5 password
/// value in session for right.aspx to recheck.
/// </summary>
public class admin_login : System.Web.UI.Page {
    private ClassLibrary.Class1 cl = new ClassLibrary.Class1();

    protected System.Web.UI.WebControls.TextBox admin_name;

    protected System.Web.UI.WebControls.TextBox admin_password;

    protected System.Web.UI.WebControls.TextBox admin_code;

    protected System.Web.UI.WebControls.Button login;

    protected System.Web.UI.WebControls.Button reset;

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
      
       }

    protected void reset_Click(object sender, System.EventArgs e) {
        admin_name.Text = "";
        admin_password.Text = "";
        admin_code.Text = "";
    }

    protected void login_Click(object sender, System.EventArgs e) {
        string admin_name1 = admin_name.Text;
        string admin_password1 = admin_password.Text;
        string admin_code1 = admin_code.Text;
        // Empty fields stop the click here, before configuration or the database is read.
        if (admin_code1 == "" || admin_name1 == "" || admin_password1 == "") {
            Response.Write("<script>alert('请输入所有项目！');</script>");
            return;
        }
        // The code is one fixed value from configuration, the same for every visit; the admin_code
        // key must exist.
        if (admin_code1 != System.Configuration.ConfigurationSettings.AppSettings["admin_code"].ToString()) {
            Response.Write("<script>alert('验证码错误');</script>");
            return;
        }
        string sql;
        System.Data.DataSet ds;
        sql = "select * from [admin] where admin_name='" + admin_name1.Replace("'", "''") + "' and admin_password='" + cl.md5(admin_password1) + "'";
        ds = cl.sys_view(sql, "admin");
        if (ds.Tables[0].Rows.Count > 0) {
            Session["admin_name"] = admin_name1;
            // right.aspx compares this stored value directly with the admin_password column, so it
            // must be the same cl.md5 output the query used.
            Session["admin_password"] = cl.md5(admin_password1);
            Response.Write(cl.jump(1, "登录", "default.aspx"));
        }
        else {
            // Clearing both keys means a failed attempt also ends any earlier signed-in session.
            Session["admin_name"] = null;
            Session["admin_password"] = null;
            Response.Write("<script>alert('登录失败');</script>");
        }
    }
}
