<%@ Page Language="C#" Src="login.aspx.cs" Inherits="admin_login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>后台登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>后台登录</h3>
        <p>用户名：<asp:TextBox ID="admin_name" runat="server" /></p>
        <p>密　码：<asp:TextBox ID="admin_password" runat="server" TextMode="Password" /></p>
        <p>验证码：<asp:TextBox ID="admin_code" runat="server" /></p>
        <p><asp:Button ID="login" runat="server" Text="登录" OnClick="login_Click" />
           <asp:Button ID="reset" runat="server" Text="重置" OnClick="reset_Click" /></p>
    </form>
</body>
</html>
