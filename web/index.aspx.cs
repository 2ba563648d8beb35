/*
 * Renders the home page by writing the markup that templist builds straight into the response on
 * every load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ClassLibrary;

public partial class index : System.Web.UI.Page
{
    templist temp_class = new templist();
  
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.Write(temp_class.index_temp());
    }

}
