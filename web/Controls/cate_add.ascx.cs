/*
 * Backs the category form for adding, editing and deleting, chosen by the active query value on
 * first load. class_select fills the pcid list with normal categories as an indented tree. For
 * cate_edit the fields are then filled from the row, cate_add preselects a parent, and cate_del
 * deletes and answers with an alert script. Button1_Click gathers the fields into name and value
 * pairs for Class1.sys_add or sys_edit, and Button2_Click stores an uploaded picture and puts its
 * path in img. Every cid taken from the query passes through safe_id before it reaches SQL.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ClassLibrary;
using System.IO;
using System.Text;
public partial class Controls_cate_add : System.Web.UI.UserControl
{
    Class1 cl = new Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on first load, so postbacks keep the posted values instead of reloading them
        // from the database.
        if (!IsPostBack)
        {
            // The list must be filled before edit_station or add_station select an entry in it.
            this.class_select();
            if (Request.QueryString["active"] == "cate_edit")
            {
                this.edit_station();
                this.Button1.Text = " 修 改 ";
            }
            if (Request.QueryString["active"] == "cate_add")
            {
                this.add_station();
                this.Button1.Text = " 添 加 ";
            }
            if (Request.QueryString["active"] == "cate_del")
            {
                this.del_station(Request.QueryString["cid"]);
            }
        }
    }
    public string kind()
    {

        // The client ID of the info box, which the page's editor script is bound to, such as
        // ctl00_info.
        return info.ClientID;
    }
    /// <summary>
    /// Keeps only the comma-separated parts that parse as int and joins them again: "3, x,5" gives
    /// "3,5", while null or no valid part gives "0".
    /// </summary>
    private static string safe_id(string ids)
    {
        StringBuilder sb = new StringBuilder();
        if (ids != null)
        {
            foreach (string part in ids.Split(','))
            {
                int n;
                if (int.TryParse(part.Trim(), out n))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(n);
                }
            }
        }
        return sb.Length > 0 ? sb.ToString() : "0";
    }
    public void class_select()
    {
        this.pcid.Items.Add(new ListItem("顶级分类", "0"));
        //父级
        DataSet ds = cl.sys_view("select cid,pcid,cname,cimg,linkture from category where pcid=0 and linkture=0 and types=0", "category");
        foreach (DataRow dr_one in ds.Tables[0].Rows)
        {
            this.pcid.Items.Add(new ListItem(dr_one["cname"].ToString(), dr_one["cid"].ToString()));
            // HtmlDecode turns &nbsp; into non-breaking space characters, so the indent survives
            // in the list text.
            this.class_select_z(Convert.ToInt32(dr_one["cid"].ToString()), Server.HtmlDecode("&nbsp;&nbsp;|—"));
        }
    }
    public void class_select_z(int cid, string str)
    {
        // cid is an int, so only digits go into the text.
        string sql = "select * from category where pcid=" + cid + " and linkture=0 and types=0";
        DataSet ds = cl.sys_view(sql, "category");
        foreach (DataRow dr_two in ds.Tables[0].Rows)
        {
            this.pcid.Items.Add(new ListItem(str + dr_two["cname"].ToString(), dr_two["cid"].ToString()));
            // Each level adds four non-breaking spaces before the parent's prefix; the recursion
            // stops at categories without children.
            this.class_select_z(Convert.ToInt32(dr_two["cid"].ToString()), Server.HtmlDecode("&nbsp;&nbsp;&nbsp;&nbsp;" + str));
        }
    }
    protected void add_station()
    {
        string cid = Request.QueryString["cid"];
        if (cid == "" || cid == null)
        {
            // A missing cid selects the top-level entry "0".
            cid = "0";
        }
        ListItem item = this.pcid.Items.FindByValue(cid);
        // A cid that is not in the list, such as a single page or a link category, leaves the
        // default selection.
        if (item != null)
        {
            item.Selected = true;
        }

    }
    protected void edit_station()
    {
        string cid = Request.QueryString["cid"];
        if (cid == "" || cid == null)
        {
            cid = "0";
        }
        DataSet ds = cl.sys_view("select * from category where cid=" + safe_id(cid), "category");
        // With no row, jump(0, "", ...) alerts 失败！ and goes back to the list.
        if (ds.Tables["category"].Rows.Count == 0)
        {
            Response.Write(cl.jump(0, "", "right.aspx?active=cate_list"));
            return;
        }
        DataRowView dr = ds.Tables["category"].DefaultView[0];
        this.pcid.Items.FindByValue(dr["pcid"].ToString()).Selected = true;
        this.cname.Text = dr["cname"].ToString();
        this.img.Text = dr["cimg"].ToString();
        this.ctemp.Text = dr["ctemp"].ToString();
        this.ntemp.Text = dr["ntemp"].ToString();
        this.keyword.Text = dr["keyword"].ToString();
        this.info.Text = dr["info"].ToString();
        this.link.Text = dr["link"].ToString();
        this.px.Text = dr["px"].ToString();
        this.types.SelectedValue = dr["types"].ToString();
        // linkture 1 shows Panel1 and hides Panel2; linkture_CheckedChanged applies the same rule
        // when the box changes.
        if (dr["linkture"].ToString() == "1")
        {
            this.linkture.Checked = true;
            this.Panel1.Visible = true;
            this.Panel2.Visible = false;
        }
        else
        {
            this.linkture.Checked = false;
            this.Panel1.Visible = false;
            this.Panel2.Visible = true;
        }
        if (dr["ons"].ToString() == "1")
        {
            this.ons.Checked = true;
        }
        else
        {
            this.ons.Checked = false;
        }
    }
    protected void linkture_CheckedChanged(object sender, EventArgs e)
    {
        if (this.linkture.Checked)
        {
            this.Panel1.Visible = true;
            this.Panel2.Visible = false;
        }
        else
        {
            this.Panel1.Visible = false;
            this.Panel2.Visible = true;
        }
    }
    protected void del_station(string cid)
    {

        // safe_id lets a list such as 3,5 delete several categories at once.
        string sql = "delete from [category] where [cid] in (" + safe_id(cid) + ")";

        int reint = cl.sys_sql(sql, "category");

        // jump reports 删除成功！ when at least one row was removed.
        Response.Write(cl.jump(reint, "删除", "right.aspx?active=cate_list"));
    }
    protected void Button1_Click(object sender, EventArgs e)
    {

        string pcids = this.pcid.Text;
        string cnames = this.cname.Text;
        string imgs = this.img.Text;
        string linktures;
        string links = this.link.Text;
        string keywords = this.keyword.Text;
        string infos = this.info.Text;
        string types = this.types.Text;
        string ons;
        string pxs = this.px.Text;
        string ctemps = ctemp.Text;
        string ntemps = ntemp.Text;
        // Check boxes are stored as the strings 1 and 0.
        if (this.linkture.Checked)
        {
            linktures = "1";
        }
        else
        {
            linktures = "0";
        }
        if (this.ons.Checked)
        {
            ons = "1";
        }
        else
        {
            ons = "0";
        }

        // The left column holds category's field names; their order sets the @p numbers in the
        // generated SQL.
        string[,] zhi = new string[12, 2] {
                            {"pcid",pcids},
                            {"cname",cnames},
                            {"cimg",imgs},
                            {"linkture",linktures},
                            {"link",links},
                            {"keyword",keywords},
                            {"info",infos},
                            {"types",types},
                            {"ons",ons},
                            {"px",pxs},
                            {"ctemp",ctemps},
                            {"ntemp",ntemps}};
        int reint = 0;
        // The active value of the first load is still in the query on postback, so it picks insert
        // or update. Any other value leaves reint at 0, and the alert reports failure.
        if (Request.QueryString["active"] == "cate_add")//添加
        {

            reint = cl.sys_add(zhi, "category");
        }
        if (Request.QueryString["active"] == "cate_edit")
        {

            // The where clause is [cid]= followed by the cleaned cid, for example [cid]=7.
            reint = cl.sys_edit(zhi, "category", "[cid]=" + safe_id(Request.QueryString["cid"]) + "");

        }
        Response.Write(cl.jump(reint, "", "right.aspx?active=cate_list"));
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        string installir = ConfigurationSettings.AppSettings["install"].ToString();
        // Files go under the install prefix plus the upfile setting, mapped to a disk path.
        string dirpath = System.Web.HttpContext.Current.Server.MapPath(installir + ConfigurationSettings.AppSettings["upfile"].ToString() + "/");
        string timestr = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        // A 14-digit yyyyMMddHHmmss stamp goes before the client file name, so two uploads of
        // pic.png in different seconds get different names.
        string filesper = timestr + FileUpload1.FileName;
        if (!Directory.Exists(dirpath))
        {
            Directory.CreateDirectory(dirpath);
        }
        // oktype holds the allowed MIME subtypes, separated by |.
        string okttype = ConfigurationSettings.AppSettings["oktype"].ToString();
        string[] oktypes = okttype.Split('|');
        bool qx = false;
        string contype = FileUpload1.PostedFile.ContentType;
        string[] contypes = contype.Split('/');
        string nktype = contypes[1];
        string[] exttypes = MimeMapping.GetMimeMapping(FileUpload1.FileName).Split('/');
        // The subtype mapped from the file extension must be allowed as well: png for pic.png,
        // plain for a.txt.
        bool extok = exttypes.Length > 1 && Array.IndexOf(oktypes, exttypes[1]) >= 0;
        for (int i = 0; i < oktypes.Length; i++)
        {
            // Both the posted content type's subtype and the extension's subtype must be allowed,
            // so a file sent as image/png with a .txt name is refused.
            if (extok && nktype == oktypes[i])
            {
                qx = true;
                try
                {
                    FileUpload1.SaveAs(dirpath + filesper);
                    this.img.Text = installir + ConfigurationSettings.AppSettings["upfile"].ToString() + "/" + filesper;

                }
                catch (Exception err)
                {
                    Response.Write("<b><font color='#ff0000'>QCMS错误提示：</font></b><br>" + err.Message);

                    // After a save error the loop goes on, and qx stays true, so the refusal
                    // message below is not added.
                    continue;
                }
                break;
            }

        }
        // qx is false only when no allowed type matched.
        if (qx != true)
        {

            Response.Write("<script>alert('不允许上传" + FileUpload1.PostedFile.ContentType + "类型的文件');</script>");
        }

    }

}
