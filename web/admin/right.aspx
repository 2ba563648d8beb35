<%@ Page Language="C#" Src="right.aspx.cs" Inherits="admin_right" %>
<script runat="server">
    // Mono's writer puts its indent tabs into a multi-line TextBox's text; writing no tabs keeps the posted value as it was.
    protected override HtmlTextWriter CreateHtmlTextWriter(System.IO.TextWriter tw) { return new HtmlTextWriter(tw, ""); }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="Label_top" runat="server" /> <asp:HyperLink ID="HyperLink_top" runat="server" /></h3>
        <asp:Panel ID="Panel1" runat="server" />
    </form>
</body>
</html>
