/*
 * Admin user control for adding, editing and deleting rows of the news table. On first load it
 * fills the cid dropdown with the category tree and then acts on the "active" query value: it
 * preselects a category for adding, loads one news row into the fields for editing, or deletes the
 * listed ids. Button1_Click checks the fields and sends one set of column/value pairs to sys_add
 * or sys_edit. upfile_Click saves an upload only when its posted content type and its extension's
 * MIME subtype are both in the configured list, then puts the saved path into img.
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

public partial class Controls_cont_add : System.Web.UI.UserControl
{
    /// <summary>
    /// Every query in the control goes through this single instance, and its jump and jump_only
    /// strings are written straight to the response.
    /// </summary>
    Class1 cl = new Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
        // class_select has to run before the three branches, because they find and select items in
        // cid by value.
        if (!IsPostBack)
        {
            this.class_select();
            if (Request.QueryString["active"] == "cont_add")
            {
                this.add_station();
            }
            if (Request.QueryString["active"] == "cont_edit")
            {
                this.edit_station();

            }
            if (Request.QueryString["active"] == "cont_del")
            {
                this.cont_del();
            }
        }
    }
    /// <summary>
    /// Returns the id that ncontent renders with on the client, which can differ from its server id
    /// because the control sits inside a user control.
    /// </summary>
    public string kind()
    {

        return ncontent.ClientID;
    }
    /// <summary>
    /// Keeps only the comma-separated parts that parse as int and joins them again with commas. For
    /// example "3, x,12" gives "3,12", and "-5" passes through. Null input, or input with no valid
    /// parts, gives "0".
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
    protected void add_station()
    {
        string cid = Request.QueryString["cid"];
        if (cid == "" || cid == null)
        {
            cid = "0";
        }
        // FindByValue returns null for a cid that is not in the list, so an unknown cid leaves the
        // default item selected.
        ListItem item = this.cid.Items.FindByValue(cid);
        if (item != null)
        {
            item.Selected = true;
        }
    }
    protected void edit_station()
    {
        DataSet ds = cl.sys_view("select * from news where [newsid]=" + safe_id(Request.QueryString["id"]), "news");
        // If no row matches, jump gets 0 and the fields stay empty.
        if (ds.Tables["news"].Rows.Count == 0)
        {
            Response.Write(cl.jump(0, "", "right.aspx?active=cont_list"));
            return;
        }
        DataRowView dr = ds.Tables["news"].DefaultView[0];
        this.cid.Items.FindByValue(dr["cid"].ToString()).Selected = true;
        this.ntitle.Text = dr["ntitle"].ToString();
        this.nkeyword.Text = dr["nkeyword"].ToString();
        this.ninfo.Text = dr["ninfo"].ToString();
        this.ncontent.Text = dr["ncontent"].ToString();
        this.img.Text = dr["img"].ToString();
        // The hidden field carries the key to Button1_Click, which builds the edit condition from
        // it.
        newsid.Value = dr["newsid"].ToString();

    }
    public void class_select()
    {
        // Value "0" marks "top level", and Button1_Click rejects it as "no category chosen".
        this.cid.Items.Add(new ListItem("顶级分类", "0"));
        DataSet ds = cl.sys_view("select cid,pcid,cname,cimg,linkture from category where pcid=0 and linkture=0 and types=0", "category");
        foreach (DataRow dr_one in ds.Tables[0].Rows)
        {
            this.cid.Items.Add(new ListItem(dr_one["cname"].ToString(), dr_one["cid"].ToString()));
            this.class_select_z(Convert.ToInt32(dr_one["cid"].ToString()), Server.HtmlDecode("&nbsp;&nbsp;|—"));
        }
    }
    private void cont_del()
    {
        // The whole cleaned list goes into the IN clause, so "3,12" removes both rows. The count
        // that sys_sql returns is passed to jump.
        int reint = cl.sys_sql("delete from [news] where [newsid] in (" + safe_id(Request.QueryString["id"]) + ")", "news");
        Response.Write(cl.jump(reint, "", "right.aspx?active=cont_list"));
    }
    /// <summary>
    /// Depth-first walk that adds each child straight after its parent. Each level gets four more
    /// leading spaces, so a child shows as "  |—Name" and a grandchild as "      |—Name".
    /// HtmlDecode turns &amp;nbsp; into real non-breaking spaces, and the walk ends at categories
    /// that have no children.
    /// </summary>
    public void class_select_z(int cid, string str)
    {
        string sql = "select * from category where pcid=" + cid + " and linkture=0 and types=0";
        DataSet ds = cl.sys_view(sql, "category");
        foreach (DataRow dr_two in ds.Tables[0].Rows)
        {
            this.cid.Items.Add(new ListItem(str + dr_two["cname"].ToString(), dr_two["cid"].ToString()));
            this.class_select_z(Convert.ToInt32(dr_two["cid"].ToString()), Server.HtmlDecode("&nbsp;&nbsp;&nbsp;&nbsp;" + str));
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {



        string newssid = newsid.Value;
        string pcid = cid.Text;
        string ntitles = ntitle.Text;
        string nkeywords = nkeyword.Text;
        string ninfos = ninfo.Text;
        string ncontents = ncontent.Text;
        string posttime = DateTime.Now.ToString();
        string imgs = img.Text;

        // Add and edit use the same column/value pairs, so an edit also replaces posttime with the
        // current time.
        string[,] zhi = new string[7, 2] {
                            {"cid",pcid},
                            {"ntitle",ntitles},
                            {"nkeyword",nkeywords},
                            {"ninfo",ninfos},
                            {"ncontent",ncontents},
                            {"posttime",posttime},
                            {"img",imgs}};
        int reint = 0;

        if (pcid == "0" || pcid == "")
        {
            Response.Write(cl.jump_only("没有选择分类"));
            return;
        }
        if (ntitles == "")
        {
            Response.Write(cl.jump_only("标题不能为空"));
            return;
        }
        if (ncontents == "")
        {
            Response.Write(cl.jump_only("内容不能为空"));
            return;
        }
        // When active is neither value, reint stays 0 and jump receives 0.
        if (Request.QueryString["active"] == "cont_add")
        {
            reint = cl.sys_add(zhi, "news");
        }
        if (Request.QueryString["active"] == "cont_edit")
        {

            reint = cl.sys_edit(zhi, "news", "newsid=" + safe_id(newssid) + "");
        }
        // Goes back to the add form with the chosen cid, which add_station then preselects.
        Response.Write(cl.jump(reint, "", "right.aspx?active=cont_add&cid=" + pcid + ""));
    }
    protected void upfile_Click(object sender, EventArgs e)
    {

        if (FileUpload1.HasFile)
        {

            string installir = ConfigurationSettings.AppSettings["install"].ToString();
            string dirpath = System.Web.HttpContext.Current.Server.MapPath(installir + ConfigurationSettings.AppSettings["upfile"].ToString() + "/");
            string timestr = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            // Putting the 14-digit timestamp in front of the name keeps uploads of the same name
            // apart unless they fall in the same second.
            string filesper = timestr + FileUpload1.FileName;
            if (!Directory.Exists(dirpath))
            {
                Directory.CreateDirectory(dirpath);
            }
            string okttype = ConfigurationSettings.AppSettings["oktype"].ToString();
            string[] oktypes = okttype.Split('|');
            bool qx = false;
            string contype = FileUpload1.PostedFile.ContentType;
            string[] contypes = contype.Split('/');
            string nktype = contypes[1];
            string[] exttypes = MimeMapping.GetMimeMapping(FileUpload1.FileName).Split('/');
            // For example, "a.jpg" maps to image/jpeg, so "jpeg" must be in the oktype list, and
            // the loop below also requires the posted subtype to be listed.
            bool extok = exttypes.Length > 1 && Array.IndexOf(oktypes, exttypes[1]) >= 0;
            for (int i = 0; i < oktypes.Length; i++)
            {
                if (extok && nktype == oktypes[i])
                {
                    // qx is set before the save, so a failed save shows the error text rather than
                    // the type alert.
                    qx = true;
                    try
                    {
                        FileUpload1.SaveAs(dirpath + filesper);
                        // Only the relative path is kept here, and it is stored with the row when
                        // Button1_Click runs.
                        img.Text = installir + ConfigurationSettings.AppSettings["upfile"].ToString() + "/" + filesper;

                    }
                    catch (Exception err)
                    {
                        Response.Write("<b><font color='#ff0000'>QCMS错误提示：</font></b><br>" + err.Message);

                        continue;
                    }
                    break;
                }

            }
            if (!qx)
            {

                Response.Write("<script>alert('不允许上传" + FileUpload1.PostedFile.ContentType + "类型的文件');</script>");
            }
        }
    }
}
