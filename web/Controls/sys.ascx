<%@ Control Language="C#" CodeFile="sys.ascx.cs" Inherits="Controls_sys" %>
<table>
    <tr><td>网站名称：</td><td><asp:TextBox ID="webname" runat="server" Width="300" /></td></tr>
    <tr><td>首页文件：</td><td><asp:TextBox ID="index" runat="server" Width="300" /></td></tr>
    <tr><td>首页模板：</td><td><asp:TextBox ID="itemp" runat="server" Width="300" /></td></tr>
    <tr><td>站长邮箱：</td><td><asp:TextBox ID="email" runat="server" Width="300" /></td></tr>
    <tr><td>关键字：</td><td><asp:TextBox ID="keywords" runat="server" Width="300" /></td></tr>
    <tr><td>网站描述：</td><td><asp:TextBox ID="info" runat="server" TextMode="MultiLine" Rows="4" Width="300" /></td></tr>
    <tr><td>版权信息：</td><td><asp:TextBox ID="copyright" runat="server" TextMode="MultiLine" Rows="4" Width="300" /></td></tr>
    <tr><td></td><td><asp:Button ID="Button1" runat="server" Text=" 保 存 " OnClick="Button1_Click" /> <asp:Label ID="Label1" runat="server" ForeColor="Red" /></td></tr>
</table>
