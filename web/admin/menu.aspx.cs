/// <summary>
/// Feeds the admin menu tree from an XML file whose path is the install setting joined directly to
/// the XMLFile setting, with no separator added.
/// </summary>
public class admin_menu : System.Web.UI.Page {
    protected System.Web.UI.WebControls.TreeView TreeView1;

    protected System.Web.UI.WebControls.XmlDataSource XmlDataSource1;

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, System.EventArgs e) {
        XmlDataSource1.DataFile = System.Configuration.ConfigurationSettings.AppSettings["install"].ToString() + System.Configuration.ConfigurationSettings.AppSettings["XMLFile"].ToString();
    }
}
