/*
 * Lists guestbook entries in GridView1 and edits them one at a time in DetailsView1 rather than
 * inline. The grid's edit event loads the chosen id into the DetailsView in edit mode and hides
 * the grid. The DetailsView's update event then writes the five editable fields back by row
 * position.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_guest : System.Web.UI.UserControl
{
    ClassLibrary.Class1 cl = new ClassLibrary.Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            guest_bind();
        }
    }
    public void guest_bind()
    {
        DataSet ds = cl.sys_view("select * from guest order by id desc", "guest");
        GridView1.DataSource = ds.Tables[0].DefaultView;
        GridView1.DataBind();
    }
    //DetailsView提供详细信息  这个实现了编辑功能
    protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // The grid's EditIndex is never set; cell 0 of the clicked row only supplies the id to
        // load.
        string id = GridView1.Rows[e.NewEditIndex].Cells[0].Text;
        DataSet ds = cl.sys_view("select * from guest where id=" + Convert.ToInt32(id), "guest");
        GridView1.Visible = false;
        DetailsView1.Visible = true;
        DetailsView1.ChangeMode(DetailsViewMode.Edit);
        DetailsView1.DataSource = ds;
        // DataBind must run before the style changes below, because the DetailsView rows exist
        // only after it. Those changes assume row 4 is content and row 5 is hf, the same order
        // ItemUpdating reads.
        DetailsView1.DataBind();
        //获取内容  且设置为多行 设置行数
        ((TextBox)DetailsView1.Rows[4].Cells[1].Controls[0]).TextMode = TextBoxMode.MultiLine;
        ((TextBox)DetailsView1.Rows[4].Cells[1].Controls[0]).Rows = 6;
        ((TextBox)DetailsView1.Rows[5].Cells[1].Controls[0]).TextMode = TextBoxMode.MultiLine;
        ((TextBox)DetailsView1.Rows[5].Cells[1].Controls[0]).Rows = 6;

    }
    protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
        int resul = cl.sys_sql("delete from guest where id=" + Convert.ToInt32(id), "guest");
        // Nothing is rebound after the delete; only the text jump returns is written.
        Response.Write(cl.jump(resul, "删除", "right.aspx?active=guest_list"));
    }
    protected void DetailsView1_ItemUpdating(object sender, DetailsViewUpdateEventArgs e)
    {
        // Row 0 holds the id as read-only text. Rows 1 to 5 must be title, name, email, content
        // and hf in that order, each edited through a TextBox.
        string id = DetailsView1.Rows[0].Cells[1].Text;
        string title = ((TextBox)DetailsView1.Rows[1].Cells[1].Controls[0]).Text;
        string name = ((TextBox)DetailsView1.Rows[2].Cells[1].Controls[0]).Text;
        string email = ((TextBox)DetailsView1.Rows[3].Cells[1].Controls[0]).Text;
        string content = ((TextBox)DetailsView1.Rows[4].Cells[1].Controls[0]).Text;
        string hf = ((TextBox)DetailsView1.Rows[5].Cells[1].Controls[0]).Text;
        string[,] arra;
        int resul;
        arra = new string[,] { { "title", title }, { "name", name }, { "email", email }, { "content", content }, { "hf", hf } };
        resul = cl.sys_edit(arra, "guest", "id=" + Convert.ToInt32(id));
        Response.Write(cl.jump(resul, "修改", "right.aspx?active=guest_list"));
    }
}
