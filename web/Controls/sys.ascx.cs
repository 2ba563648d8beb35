/*
 * Edits the single site settings row, id 1. The first request copies its seven columns into text
 * boxes; the button writes all seven back and reports success in Label1 when the returned count is
 * above zero.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_sys : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Loading only on the first request stops the stored values from overwriting what the user
        // typed before Button1_Click reads the boxes.
        if (!IsPostBack)
        {
            ClassLibrary.Class1 cl = new ClassLibrary.Class1();
            DataSet ds = cl.sys_view("select * from system where id=1", "system");
            // DefaultView[0] throws if no row with id 1 exists.
            DataRowView drv = ds.Tables["system"].DefaultView[0];
            webname.Text = drv.Row["webname"].ToString();
            index.Text = drv.Row["index"].ToString();
            itemp.Text = drv.Row["itemp"].ToString();
            email.Text = drv.Row["email"].ToString();
            keywords.Text = drv.Row["keywords"].ToString();
            info.Text = drv.Row["info"].ToString();
            copyright.Text = drv.Row["copyright"].ToString();
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        //接收数据
        string[,] arra;
        arra = new string[,] { { "webname", webname.Text }, { "index", index.Text }, { "itemp", itemp.Text }, { "email", email.Text }, { "keywords", keywords.Text }, { "info", info.Text }, { "copyright", copyright.Text } };
        ClassLibrary.Class1 cl = new ClassLibrary.Class1();
        int resul = cl.sys_edit(arra, "system", "[id]=1");  //只有一条数据  是主键修改
        if (resul > 0)
        {
            Label1.Text = "修改成功";
        }
        else { Label1.Text = "修改失败"; }
    }
}
