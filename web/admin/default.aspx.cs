public class admin_Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        if ((Session["admin_name"] == null)) {
            Response.Write("<script>alert('登录超时或登录已超时！');window.location.href='login.aspx';</script>");
            Response.End();
        }
    }
}
