<%@ Control Language="C#" CodeFile="user_add.ascx.cs" Inherits="Controls_user_add" %>
<table>
    <tr><td>用户名：</td><td><asp:TextBox ID="username" runat="server" /></td></tr>
    <tr><td>密码：</td><td><asp:TextBox ID="userpwd" runat="server" TextMode="Password" /></td></tr>
    <tr><td>邮箱：</td><td><asp:TextBox ID="email" runat="server" /></td></tr>
    <tr><td>密码问题：</td><td><asp:TextBox ID="question" runat="server" /></td></tr>
    <tr><td>密码答案：</td><td><asp:TextBox ID="answer" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="Button1" runat="server" Text=" 添 加 " OnClick="Button1_Click" /></td></tr>
</table>
