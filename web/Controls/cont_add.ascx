<%@ Control Language="C#" CodeFile="cont_add.ascx.cs" Inherits="Controls_cont_add" %>
<asp:HiddenField ID="newsid" runat="server" />
<table>
    <tr><td>所属分类：</td><td><asp:DropDownList ID="cid" runat="server" /></td></tr>
    <tr><td>标题：</td><td><asp:TextBox ID="ntitle" runat="server" Width="400" /></td></tr>
    <tr><td>关键字：</td><td><asp:TextBox ID="nkeyword" runat="server" Width="400" /></td></tr>
    <tr><td>摘要：</td><td><asp:TextBox ID="ninfo" runat="server" TextMode="MultiLine" Rows="3" Width="400" /></td></tr>
    <tr><td>图片：</td><td><asp:TextBox ID="img" runat="server" Width="300" /> <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="upfile" runat="server" Text="上传" OnClick="upfile_Click" /></td></tr>
    <tr><td>内容：</td><td><asp:TextBox ID="ncontent" runat="server" TextMode="MultiLine" Rows="15" Width="600" /></td></tr>
    <tr><td></td><td><asp:Button ID="Button1" runat="server" Text=" 保 存 " OnClick="Button1_Click" /></td></tr>
</table>
<script src="/kindeditor/kindeditor-all-min.js"></script>
<script>KindEditor.ready(function (K) { K.create('#<%= kind() %>', { afterBlur: function () { this.sync(); } }); });</script>
