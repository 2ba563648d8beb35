/*
 * Signs users in and out against the users table and keeps the outcome in two session keys, which
 * other pages can read.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ClassLibrary;

public partial class login : System.Web.UI.Page
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    ClassLibrary.Class1 cl = new Class1();

    protected void Button1_Click1(object sender, ImageClickEventArgs e)
    {
        string name = username.Text;
        string pwd = userpwd.Text;

        // Blank fields stop here before any database query is made.
        if (name == "" || pwd == "")
        {
            Response.Write("<script>alert('用户名密码不能为空！');</script>");
            return;
        }
        else
        {
            string owhere;
            // Doubling single quotes keeps the name inside its string literal; the userpwd column
            // must hold the same form that cl.md5 returns.
            owhere = "select * from users where username='" + name.Replace("'", "''") + "' and userpwd='" + cl.md5(pwd) + "'";
           
            DataSet ds;
            ds = cl.sys_view(owhere, "users");

            // Any matching row counts as a successful login.
            if (ds.Tables[0].Rows.Count > 0)
            {
                Session["username"] = name;
                Session["userpwd"] = pwd;

                Response.Write(cl.jump(1, "登录", "login.aspx"));
                return;
            }
            else
            {
                // Clearing both keys on failure ends any earlier login in this session.
                Session["username"] = null;
                Session["userpwd"] = null;

                Response.Write("<script>alert('登录失败');</script>");
            }
        }

    }
    protected void LinkButton1_Click1(object sender, EventArgs e)
    {
        Session["username"] = null;
        Session["userpwd"] = null;

        Response.Write(cl.jump(1, "退出", "login.aspx"));
    }
}
