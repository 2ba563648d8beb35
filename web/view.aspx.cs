/*
 * Shows the item named by the id query-string value, either as templist's view markup or as its
 * error page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ClassLibrary;

public partial class view : System.Web.UI.Page
{

    templist temp_class = new templist();
  
    protected void Page_Load(object sender, EventArgs e)
    {
        string id = Request.QueryString["id"];

        // A missing, empty or "0" id stops here; any other text goes unchanged to view_temp.
        if (id == "" || id == "0"|| id ==null)
        {
            Response.Write(temp_class.err_view("未能找到此ID的相关内容。"));
            return;
        }

        Response.Write(temp_class.view_temp(id));
    }
    
}
