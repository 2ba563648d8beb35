<%@ Control Language="C#" CodeFile="cate_add.ascx.cs" Inherits="Controls_cate_add" %>
<table>
    <tr><td>上级分类：</td><td><asp:DropDownList ID="pcid" runat="server" /></td></tr>
    <tr><td>分类名称：</td><td><asp:TextBox ID="cname" runat="server" Width="300" /></td></tr>
    <tr><td>外部链接：</td><td><asp:CheckBox ID="linkture" runat="server" Text="外链" AutoPostBack="True" OnCheckedChanged="linkture_CheckedChanged" /></td></tr>
</table>
<asp:Panel ID="Panel1" runat="server" Visible="False">
<table>
    <tr><td>链接地址：</td><td><asp:TextBox ID="link" runat="server" Width="300" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="Panel2" runat="server">
<table>
    <tr><td>分类类型：</td><td><asp:RadioButtonList ID="types" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="0" Selected="True">列表</asp:ListItem>
        <asp:ListItem Value="1">单网页</asp:ListItem>
    </asp:RadioButtonList></td></tr>
    <tr><td>分类图片：</td><td><asp:TextBox ID="img" runat="server" Width="300" /> <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="Button2" runat="server" Text="上传" OnClick="Button2_Click" /></td></tr>
    <tr><td>列表模板：</td><td><asp:TextBox ID="ctemp" runat="server" Text="list.html" /></td></tr>
    <tr><td>内容模板：</td><td><asp:TextBox ID="ntemp" runat="server" Text="view.html" /></td></tr>
    <tr><td>关键字：</td><td><asp:TextBox ID="keyword" runat="server" Width="300" /></td></tr>
    <tr><td>分类描述：</td><td><asp:TextBox ID="info" runat="server" TextMode="MultiLine" Rows="10" Width="600" /></td></tr>
</table>
</asp:Panel>
<table>
    <tr><td>排序：</td><td><asp:TextBox ID="px" runat="server" Text="0" Width="60" /> <asp:CheckBox ID="ons" runat="server" Text="显示" /></td></tr>
    <tr><td></td><td><asp:Button ID="Button1" runat="server" Text=" 保 存 " OnClick="Button1_Click" /></td></tr>
</table>
<script src="/kindeditor/kindeditor-all-min.js"></script>
<script>KindEditor.ready(function (K) { K.create('#<%= kind() %>', { afterBlur: function () { this.sync(); } }); });</script>
