/*
 * Shows one category's listing page, taking the page number from the query string and rejecting a
 * missing or zero category id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ClassLibrary;

public partial class list : System.Web.UI.Page
{
    private templist temp_class = new templist();
  	
    protected void Page_Load(object sender, EventArgs e)
    {
        string cid = Request.QueryString["cid"];
        string page = Request.QueryString["page"];

        int page_int;

        if (page == "" || page == null)
        {
            page_int = 0;
        }
        else
        {
            int.TryParse(page, out page_int);
        }

        // Returning here keeps category_temp from being called with an empty or zero id; any other
        // text, numeric or not, is passed on unchecked.
        if (cid == "" || cid == "0"||cid ==null)
        {
            Response.Write(temp_class.err_view("未能找到为0的分类。"));
            return;
        }
        Response.Write(temp_class.category_temp(cid, page_int));
    }
    
}
