<%@ Control Language="C#" CodeFile="admin_add.ascx.cs" Inherits="Controls_admin_add" %>
<table>
    <tr><td>管理员：</td><td><asp:TextBox ID="admin_name" runat="server" /></td></tr>
    <tr><td>密码：</td><td><asp:TextBox ID="admin_password" runat="server" TextMode="Password" /></td></tr>
    <tr><td></td><td><asp:Button ID="Button1" runat="server" Text=" 添 加 " OnClick="Button1_Click" /></td></tr>
</table>
