/*
 * Lists admin accounts in GridView1, newest id first, and handles the grid's delete, paging,
 * inline edit, cancel and update events. The grid is bound by hand from a fresh DataSet, so every
 * handler that changes its state calls admin_bind again. Cells are read by position: cell 0 holds
 * the id as plain text, and in edit mode cells 1 and 2 hold the name and password TextBoxes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_admin : System.Web.UI.UserControl
{
    ClassLibrary.Class1 cl = new ClassLibrary.Class1(); 
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the posted grid intact, so row events on a
        // postback can still read its cells.
        if (!IsPostBack)
        {
            admin_bind();
        }
    }
    public void admin_bind()
    {
        DataSet ds = cl.sys_view("select * from admin order by id desc", "admin");
        GridView1.DataSource = ds.Tables["admin"].DefaultView;
        GridView1.DataBind();
    }
    protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Convert.ToInt32 throws FormatException if the cell text is not a number, so only an
        // integer is joined into the SQL text.
        int id = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text);
        int resul = cl.sys_sql("delete from admin where id=" + id, "admin");
        Response.Write(cl.jump(resul, "删除", "right.aspx?active=admin"));
        admin_bind();
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex; //使当前页码不变  否则回到最初始状态
        admin_bind();
    }
    protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        GridView1.EditIndex = e.NewEditIndex;
        admin_bind();
    }
    protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
        string admin_name = ((TextBox)GridView1.Rows[e.RowIndex].Cells[1].Controls[0]).Text;
        string admin_password = ((TextBox)GridView1.Rows[e.RowIndex].Cells[2].Controls[0]).Text;
        string old_password = Convert.ToString(e.OldValues["admin_password"]);
        string[,] arra;
        int resul;
        // The password box is loaded with the stored value. If it comes back equal to e.OldValues,
        // it is saved as is; otherwise the new text is replaced by cl.md5 of it. This way an
        // untouched password is not transformed a second time.
        arra = new string[,] { { "admin_name", admin_name }, { "admin_password", admin_password == old_password ? admin_password : cl.md5(admin_password) } };
        resul = cl.sys_edit(arra, "admin", "id=" + Convert.ToInt32(id));
        Response.Write(cl.jump(resul, "修改", "right.aspx?active=admin"));
        admin_bind();
    }
    protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        // EditIndex -1 puts every row back into read-only mode before the rebind.
        GridView1.EditIndex = -1;
        admin_bind();
    }
}
