<%@ Page Language="C#" Src="default.aspx.cs" Inherits="admin_Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>后台管理</title>
</head>
<body>
    <form id="form1" runat="server">
        <table width="100%" style="height: 96vh">
            <tr>
                <td width="200" valign="top"><iframe src="menu.aspx" name="menu" width="100%" height="100%" frameborder="0"></iframe></td>
                <td valign="top"><iframe src="main.aspx" name="main" width="100%" height="100%" frameborder="0"></iframe></td>
            </tr>
        </table>
    </form>
</body>
</html>
