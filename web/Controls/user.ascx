<%@ Control Language="C#" CodeFile="user.ascx.cs" Inherits="Controls_user" %>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="10" Width="100%"
    OnRowDeleting="GridView1_RowDeleting" OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit"
    OnRowUpdating="GridView1_RowUpdating" OnPageIndexChanging="GridView1_PageIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="True" />
        <asp:BoundField DataField="username" HeaderText="用户名" />
        <asp:BoundField DataField="userpwd" HeaderText="密码" />
        <asp:BoundField DataField="email" HeaderText="邮箱" />
        <asp:BoundField DataField="question" HeaderText="密码问题" />
        <asp:BoundField DataField="answer" HeaderText="密码答案" />
        <asp:CommandField ShowEditButton="True" EditText="编辑" UpdateText="更新" CancelText="取消" />
        <asp:CommandField ShowDeleteButton="True" DeleteText="删除" />
    </Columns>
</asp:GridView>
