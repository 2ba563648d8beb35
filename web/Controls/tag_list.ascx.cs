/*
 * Manages the bq table of tags with a list grid and a DetailsView for viewing, editing and adding.
 * The active query value picks the starting layout, and grid edit opens the chosen row in the
 * DetailsView. DetailsView update and insert save through sys_edit and sys_add. Every save or
 * delete answers with a script that shows an alert and reloads right.aspx with active=tag_list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_tag_list : System.Web.UI.UserControl
{
    ClassLibrary.Class1 cl = new ClassLibrary.Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
        //如果不是回发
        if (!IsPostBack)
        {
            // On tag_list only the grid shows; on tag_add the grid hides and the DetailsView
            // starts in insert mode; any other value leaves both visible.
            string str = Request.QueryString["active"];
            tag_bind();
            //如果active=tag_list 就隐藏DetailsView1
            if (str == "tag_list")
            {
                DetailsView1.Visible = false;
            }
            if (str == "tag_add")
            {
                GridView1.Visible = false;  //隐藏列表
                //切换模式
                DetailsView1.ChangeMode(DetailsViewMode.Insert);

            }
        }
    }
    public void tag_bind()
    {
        DataSet ds = cl.sys_view("select * from bq", "bq");
        GridView1.DataSource = ds.Tables["bq"].DefaultView;
        GridView1.DataBind();
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex; //使当前页码不变  否则回到最初始状态
        tag_bind();
    }
    //查看详细
    public void details_bind(string id)
    {
        DetailsView1.Visible = true;
        // The id goes through Convert.ToInt32, so non-numeric text throws before the query is
        // built.
        DataSet ds = cl.sys_view("select * from bq where id= " + Convert.ToInt32(id), "bq");
        DetailsView1.DataSource = ds;
        DetailsView1.DataBind();
    }
    //切换模式
    protected void DetailsView1_ModeChanging(object sender, DetailsViewModeEventArgs e)
    {

        // The DetailsView is bound by hand, so this handler applies the requested mode itself. Any
        // mode other than edit or insert falls back to read-only.
        if (e.NewMode == DetailsViewMode.Edit)
        {
            DetailsView1.ChangeMode(DetailsViewMode.Edit);
        }
        else if (e.NewMode == DetailsViewMode.Insert)
        {
            DetailsView1.ChangeMode(DetailsViewMode.Insert);
            return;
        }
        else
        {
            DetailsView1.ChangeMode(DetailsViewMode.ReadOnly);
        }
    }
    //删除
    protected void DetailsView1_ItemDeleting(object sender, DetailsViewDeleteEventArgs e)
    {
        // No row is removed here; the handler only swaps the view back to the grid.
        DetailsView1.Visible = false;
        GridView1.Visible = true;
    }
    protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        string id = GridView1.Rows[e.NewEditIndex].Cells[0].Text;
        // Edit mode is set before details_bind so the bound fields render as TextBoxes, which the
        // cast on row 2 below relies on.
        DetailsView1.ChangeMode(DetailsViewMode.Edit);
        details_bind(id);
        //设置为多行文本框
        ((TextBox)DetailsView1.Rows[2].Cells[1].Controls[0]).TextMode = TextBoxMode.MultiLine;
        ((TextBox)DetailsView1.Rows[2].Cells[1].Controls[0]).Rows = 6;
        GridView1.Visible = false;
    }
    protected void DetailsView1_ItemUpdating(object sender, DetailsViewUpdateEventArgs e)
    {
        // Row 1's text is saved into column names and row 2's into column bq; inserting uses the
        // same mapping.
        string id = DetailsView1.Rows[0].Cells[1].Text;
        string name = ((TextBox)DetailsView1.Rows[1].Cells[1].Controls[0]).Text;
        string names = ((TextBox)DetailsView1.Rows[2].Cells[1].Controls[0]).Text;
        string[,] arra;
        int resul;
        arra = new string[,] { { "names", name }, { "bq", names } };
        resul = cl.sys_edit(arra, "bq", "id=" + Convert.ToInt32(id));
        if (resul > 0)
        {
            Response.Write("<script>alert('更新成功！');window.location.href='right.aspx?active=tag_list';</script>");
        }
        else
        {
            Response.Write("<script>alert('更新失败！');window.location.href='right.aspx?active=tag_list';</script>");
        }
    }
    protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
        int resul = cl.sys_sql("delete from bq where id=" + Convert.ToInt32(id), "bq");
        if (resul > 0)
        {
            Response.Write("<script>alert('删除成功！');window.location.href='right.aspx?active=tag_list';</script>");
        }
        else
        {
            Response.Write("<script>alert('删除失败！');window.location.href='right.aspx?active=tag_list';</script>");
        }
    }
    protected void DetailsView1_ItemInserting(object sender, DetailsViewInsertEventArgs e)
    {
        string name = ((TextBox)DetailsView1.Rows[1].Cells[1].Controls[0]).Text;
        string names = ((TextBox)DetailsView1.Rows[2].Cells[1].Controls[0]).Text;
        string[,] arra;
        int resul;
        arra = new string[,] { { "names", name }, { "bq", names } };
        // A count above zero from sys_add is treated as success.
        resul = cl.sys_add(arra, "bq");
        if (resul > 0)
        {
            Response.Write("<script>alert('添加成功！');window.location.href='right.aspx?active=tag_list';</script>");
        }
        else
        {
            Response.Write("<script>alert('添加失败！');window.location.href='right.aspx?active=tag_list';</script>");
        }
    }
}
