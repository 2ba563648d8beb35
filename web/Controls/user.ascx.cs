/*
 * Lists site users in GridView1, newest id first, with paging, inline editing and deletion. Cells
 * are read by position: cell 0 is the id as text, and in edit mode cells 1 to 5 are the username,
 * password, email, question and answer TextBoxes. Delete and update write the text from jump to
 * the response without rebinding.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_user : System.Web.UI.UserControl
{
    ClassLibrary.Class1 cl = new ClassLibrary.Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            user_bind();
        }
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex; //使当前页码不变  否则回到最初始状态
        user_bind();
    }
    public void user_bind()
    {
        DataSet ds = cl.sys_view("select * from users order by id desc", "users");
        GridView1.DataSource = ds.Tables["users"].DefaultView;
        GridView1.DataBind();
    }
    protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The id is converted before it is placed in the SQL text, so a non-numeric cell throws
        // FormatException.
        int id = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text);
        int resul = cl.sys_sql("delete from users where id=" + id, "users");
        Response.Write(cl.jump(resul, "删除", "right.aspx?active=user"));
    }
    protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        GridView1.EditIndex = e.NewEditIndex;
        user_bind();
    }
    protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        GridView1.EditIndex = -1;
        user_bind();
    }
    protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
        string username = ((TextBox)GridView1.Rows[e.RowIndex].Cells[1].Controls[0]).Text;
        string userpwd = ((TextBox)GridView1.Rows[e.RowIndex].Cells[2].Controls[0]).Text;
        string email = ((TextBox)GridView1.Rows[e.RowIndex].Cells[3].Controls[0]).Text;
        string question = ((TextBox)GridView1.Rows[e.RowIndex].Cells[4].Controls[0]).Text;
        string answer = ((TextBox)GridView1.Rows[e.RowIndex].Cells[5].Controls[0]).Text;
        string oldpwd = Convert.ToString(e.OldValues["userpwd"]);
        string[,] arra;
        int resul;
        // A password equal to e.OldValues is saved unchanged; any other text is stored as cl.md5
        // of it. For example, editing only the email leaves the password box as loaded, so the
        // stored value is written back as it was.
        arra = new string[,] { { "username", username }, { "userpwd", userpwd == oldpwd ? userpwd : cl.md5(userpwd) }, { "email", email }, { "question", question }, { "answer", answer } };
        resul = cl.sys_edit(arra, "users", "id=" + Convert.ToInt32(id));
        Response.Write(cl.jump(resul, "修改", "right.aspx?active=user"));
    }
}
