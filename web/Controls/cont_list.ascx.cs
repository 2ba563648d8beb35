/*
 * Shows news items ten per page in Repeater1, optionally limited to one category, with first,
 * previous, next and last links. The page number and cid come from the query string and are
 * written back into each link, so paging stays within the same category.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_cont_list : System.Web.UI.UserControl
{
    PagedDataSource pds = new PagedDataSource();
    ClassLibrary.Class1 cl = new ClassLibrary.Class1();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A missing page parameter converts to 0, the first page; non-numeric text throws
            // FormatException.
            int page = Convert.ToInt32(Request.QueryString["page"]);
            cont_list(page);
        }
    }
    public void cont_list(int page)
    {
        //获取cid
        string cid = Request.QueryString["cid"];
        string sql;
        // A missing cid, an empty one or 0 all mean every news item. The paging links then carry
        // "cid=" with nothing after it, which lands back in this branch.
        if (cid == null || cid == "0" || cid == "")
        {
            sql = "select news.*,category.* from news left join category on news.cid=category.cid";
        }
        else
        {
            sql = "select news.*,category.* from news left join category on news.cid=category.cid where news.cid=" + Convert.ToInt32(cid);
        }
        DataSet ds = cl.sys_view(sql, "news");
        pds.DataSource = ds.Tables[0].DefaultView;
        pds.CurrentPageIndex = page;
        pds.AllowPaging = true;
        pds.PageSize = 10;
        Repeater1.DataSource = pds;
        Repeater1.DataBind();
        pages.Text = (page + 1).ToString();

        // Links get a URL only when there is a page in that direction. With 25 rows PageCount is
        // 3: on page 1, next and last point to page 2 while first and previous point to 0; on page
        // 2, next and last stay unset.
        if (page < pds.PageCount - 1)
        {
            next.NavigateUrl = Request.CurrentExecutionFilePath + "?active=cont_list&cid=" + cid + "&page=" + (page + 1);
            end.NavigateUrl = Request.CurrentExecutionFilePath + "?active=cont_list&cid=" + cid + "&page=" + (pds.PageCount - 1);
           
        }
        if (page > 0)
        {
            start.NavigateUrl = Request.CurrentExecutionFilePath + "?active=cont_list&cid=" + cid + "&page=0";
            pre.NavigateUrl = Request.CurrentExecutionFilePath + "?active=cont_list&cid=" + cid + "&page=" + (page - 1);
        }
    }
}
