<%@ Page Language="C#" Src="main.aspx.cs" Inherits="admin_main" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>欢迎</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>欢迎使用网站后台管理</h3>
        <p>请从左侧菜单选择要管理的项目。</p>
    </form>
</body>
</html>
