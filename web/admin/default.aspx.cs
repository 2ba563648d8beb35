/// <summary>
/// Guards the admin frame page: without admin_name in session, it writes a script that alerts and
/// moves to login.aspx, then ends the response.
/// </summary>
public class admin_Default : System.Web.UI.Page {
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
        if (Session["admin_name"] == null) {
            Response.Write("<script>alert('登录超时或登录已超时！');window.location.href='login.aspx';</script>");
            Response.End();
        }
    }
}
