<%@ Control Language="C#" CodeFile="admin.ascx.cs" Inherits="Controls_admin" %>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="10" Width="100%"
    OnRowDeleting="GridView1_RowDeleting" OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit"
    OnRowUpdating="GridView1_RowUpdating" OnPageIndexChanging="GridView1_PageIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="True" />
        <asp:BoundField DataField="admin_name" HeaderText="管理员" />
        <asp:BoundField DataField="admin_password" HeaderText="密码" />
        <asp:CommandField ShowEditButton="True" EditText="编辑" UpdateText="更新" CancelText="取消" />
        <asp:CommandField ShowDeleteButton="True" DeleteText="删除" />
    </Columns>
</asp:GridView>
