/*
 * Registers a new user from five form boxes. The password is stored as cl.md5 of the typed text
 * and the other four as typed; sys_add inserts them into users, and the text returned by jump is
 * written to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_user_add : System.Web.UI.UserControl
{
    ClassLibrary.Class1 cl = new ClassLibrary.Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string[,] arra;
        int resul;
        arra = new string[,] { { "username", username.Text }, { "userpwd", cl.md5(userpwd.Text) }, { "email", email.Text }, { "question", question.Text }, { "answer", answer.Text } };
        resul = cl.sys_add(arra, "users");
        Response.Write(cl.jump(resul, "添加", "right.aspx?active=user"));
    }
}
