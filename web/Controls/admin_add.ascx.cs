/*
 * Adds one admin account from the name and password boxes. The password is stored as cl.md5 of the
 * typed text, both column/value pairs go to sys_add for table admin, and the text returned by jump
 * is written to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_admin_add : System.Web.UI.UserControl
{
    ClassLibrary.Class1 cl = new ClassLibrary.Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string admin_name = this.admin_name.Text;
        string admin_password = this.admin_password.Text;
        string[,] arra;
        int resul;
        arra = new string[,] { { "admin_name", admin_name }, { "admin_password", cl.md5(admin_password) } };
        resul = cl.sys_add(arra, "admin");
        Response.Write(cl.jump(resul, "添加", "right.aspx?active=admin"));
    }
}
