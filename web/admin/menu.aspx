<%@ Page Language="C#" Src="menu.aspx.cs" Inherits="admin_menu" %>
<script runat="server">
    // On Linux, Mono opens a rooted DataFile such as /admin/menu.xml as a file path; map it under the site as IIS does.
    protected override void OnLoad(EventArgs e) { base.OnLoad(e); XmlDataSource1.DataFile = MapPath(XmlDataSource1.DataFile); }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>菜单</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TreeView ID="TreeView1" runat="server" DataSourceID="XmlDataSource1" ExpandDepth="2">
            <DataBindings>
                <asp:TreeNodeBinding DataMember="menu" TextField="text" />
                <asp:TreeNodeBinding DataMember="group" TextField="text" SelectAction="Expand" />
                <asp:TreeNodeBinding DataMember="item" TextField="text" NavigateUrlField="url" Target="main" />
            </DataBindings>
        </asp:TreeView>
        <asp:XmlDataSource ID="XmlDataSource1" runat="server" />
        <p><a href="../index.aspx" target="_blank">网站首页</a></p>
    </form>
</body>
</html>
