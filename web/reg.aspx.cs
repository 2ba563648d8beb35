/*
 * Handles the membership registration wizard: after the wizard creates a user, the same details
 * are also passed to sys_add with the table name "users". The continue button sends the visitor to
 * index.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ClassLibrary;

public partial class reg : System.Web.UI.Page
{

    ClassLibrary.Class1 cl = new Class1();

    protected void Page_Load(object sender, EventArgs e)
    {
             
    }

    protected void CreateUserWizard1_CreatedUser1(object sender, EventArgs e)
    {
        string name = CreateUserWizard1.UserName;
        string pwd = CreateUserWizard1.Password;
        string email = CreateUserWizard1.Email;
        string question = CreateUserWizard1.Question;
        string answer = CreateUserWizard1.Answer;

        // The password goes through md5 before it is put in this array, so the plain text is not
        // passed to sys_add.
        string[,] reg = { { "username", name },{"userpwd",cl.md5(pwd)},{"email",email},{"question",question},{"answer",answer} };

        int reint = cl.sys_add(reg, "users");

        // Any positive result counts as success; zero or a negative value shows the failure
        // message.
        if (reint > 0)
        {
            Response.Write(cl.jump_only("成功"));
        }
        else
        {
            Response.Write(cl.jump_only("失败"));
        }
    }
    protected void ContinueButton_Click(object sender, EventArgs e)
    {
        Response.Redirect("index.aspx");
    }
    
}
