/*
 * Renders the guestbook listing for the requested page and, when the query string has active=do,
 * saves a posted entry. The listing is always written first, so the result of a submission follows
 * the page markup in the same output.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ClassLibrary;

public partial class guest : System.Web.UI.Page
{

    templist temp_class = new templist();
    ClassLibrary.Class1 cl = new Class1();

    protected void Page_Load(object sender, EventArgs e)
    {
        string page = Request.QueryString["page"];

        int page_int;

        if (page == "" || page == null)
        {
            page_int = 0;
        }
        else
        {
            // A non-numeric value such as "abc" makes TryParse leave page_int at 0, the same as a
            // missing page.
            int.TryParse(page, out page_int);
        }

        Response.Write(temp_class.guest_temp(page_int));

        if (Request.QueryString["active"] == "do")
        {
            string title = Request.Form["title"];
            string uname = Request.Form["name"];
            string email = Request.Form["email"];
            // The forwarded-for header is used when present; the direct client address is used
            // only when that header is absent.
            string ip = System.Web.HttpContext.Current.Request.ServerVariables["http_x_forwarded_for"] ?? Request.UserHostAddress;
            string content = Request.Form["content"];

            string[,] reg = { { "title", title }, { "name", uname }, { "email", email }, { "ip", ip }, { "content", content }, { "times", DateTime.Now.ToString() } };

            int reint = cl.sys_add(reg, "guest");

            // The count returned by sys_add is passed straight to jump, which writes the follow-up
            // markup pointing back to guest.aspx.
            string locurl = cl.jump(reint, "", "guest.aspx");
            Response.Write(locurl);
        }
    }
}
