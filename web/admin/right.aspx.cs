/// <summary>
/// Builds the admin work area. It first checks the session against the admin table. It then reads
/// the active query value, fills Panel1 with the matching user control, and sets the heading label
/// and optional link. Each if is independent, but the tested values differ, so at most one block
/// runs. An absent or unknown value leaves the panel empty.
/// </summary>
public class admin_right : System.Web.UI.Page {
    private ClassLibrary.Class1 cl = new ClassLibrary.Class1();

    protected System.Web.UI.WebControls.Label Label_top;

    protected System.Web.UI.WebControls.HyperLink HyperLink_top;

    protected System.Web.UI.WebControls.Panel Panel1;

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
        if (Session["admin_name"] == null) {
            // Response.Redirect ends the response by default, so nothing below runs without a
            // session.
            Response.Redirect("login.aspx");
        }
        else {
            // Rechecks on every request that the session pair still matches a row, so a removed
            // admin or changed password returns the user to login.
            login(Session["admin_name"],Session["admin_password"]);
        }
        string active = Request.QueryString["active"];
        if (active == "sys") {
            Label_top.Text = "系统设置";
            HyperLink_top.Text = "";
            Panel1.Controls.Add(LoadControl("~/Controls/sys.ascx"));
        }
        if (active == "user") {
            Label_top.Text = "用户管理";
            HyperLink_top.Text = "添加用户";
            HyperLink_top.NavigateUrl = "~/admin/right.aspx?active=user_add";
            Panel1.Controls.Add(LoadControl("~/Controls/user.ascx"));
        }
        if (active == "user_add") {
            Label_top.Text = "用户管理";
            HyperLink_top.Text = "";
            Panel1.Controls.Add(LoadControl("~/Controls/user_add.ascx"));
        }
        if (active == "admin") {
            Label_top.Text = "管理员管理";
            HyperLink_top.Text = "添加管理员";
            HyperLink_top.NavigateUrl = "~/admin/right.aspx?active=admin_add";
            Panel1.Controls.Add(LoadControl("~/Controls/admin.ascx"));
        }
        if (active == "admin_add") {
            Label_top.Text = "管理员管理";
            HyperLink_top.Text = "";
            Panel1.Controls.Add(LoadControl("~/Controls/admin_add.ascx"));
        }
        if (active == "cate_list") {
            Label_top.Text = "分类管理";
            HyperLink_top.Text = "添加分类";
            HyperLink_top.NavigateUrl = "~/admin/right.aspx?active=cate_add";
            Panel1.Controls.Add(LoadControl("~/Controls/cate_list.ascx"));
        }
        // Add, edit and delete all load cate_add.ascx under the same heading and back link.
        if (active == "cate_add" || active == "cate_edit" || active == "cate_del") {
            Label_top.Text = "添加分类";
            HyperLink_top.Text = "分类管理";
            HyperLink_top.NavigateUrl = "~/admin/right.aspx?active=cate_list";
            Panel1.Controls.Add(LoadControl("~/Controls/cate_add.ascx"));
        }
        if (active == "cont_list") {
            Label_top.Text = "内容管理";
            HyperLink_top.Text = "添加内容";
            HyperLink_top.NavigateUrl = "~/admin/right.aspx?active=cont_add";
            Panel1.Controls.Add(LoadControl("~/Controls/cont_list.ascx"));
        }
        if (active == "cont_add" || active == "cont_edit" || active == "cont_del") {
            Label_top.Text = "添加内容";
            HyperLink_top.Text = "内容管理";
            HyperLink_top.NavigateUrl = "~/admin/right.aspx?active=cont_list";
            Panel1.Controls.Add(LoadControl("~/Controls/cont_add.ascx"));
        }
        // tag_add loads the same tag_list.ascx as tag_list, with identical heading and link.
        if (active == "tag_list" || active == "tag_add") {
            Label_top.Text = "标签列表";
            HyperLink_top.Text = "添加标签";
            HyperLink_top.NavigateUrl = "~/admin/right.aspx?active=tag_add";
            Panel1.Controls.Add(LoadControl("~/Controls/tag_list.ascx"));
        }
        if (active == "guest_list") {
            Label_top.Text = "留言列表";
            HyperLink_top.Text = "";
            Panel1.Controls.Add(LoadControl("~/Controls/guest.ascx"));
        }
    }

    /// <summary>
    /// Compares the session name and password with the admin table and redirects to login.aspx when
    /// no row matches. The password is compared as stored, without running cl.md5 again, because
    /// login.aspx already saved the cl.md5 output.
    /// </summary>
    public void login(object admin_name,object admin_password) {
        string sql;
        System.Data.DataSet ds;
        sql = "select * from [admin] where admin_name='" + admin_name.ToString().Replace("'", "''") + "' and admin_password='" + admin_password.ToString().Replace("'", "''") + "'";
        ds = cl.sys_view(sql, "admin");
        if (ds.Tables[0].Rows.Count < 1) {
            Response.Redirect("login.aspx");
        }
    }
}
