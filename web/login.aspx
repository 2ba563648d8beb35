<%@ Page Language="C#" CodeFile="login.aspx.cs" Inherits="login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>会员登录</h3>
        <p>用户名：<asp:TextBox ID="username" runat="server" /></p>
        <p>密　码：<asp:TextBox ID="userpwd" runat="server" TextMode="Password" /></p>
        <p><asp:ImageButton ID="Button1" runat="server" ImageUrl="~/images/login.png" AlternateText="登录" OnClick="Button1_Click1" />
           <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1_Click1">退出登录</asp:LinkButton>
           <a href="reg.aspx">注册</a> <a href="index.aspx">首页</a></p>
    </form>
</body>
</html>
