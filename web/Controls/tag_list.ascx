<%@ Control Language="C#" CodeFile="tag_list.ascx.cs" Inherits="Controls_tag_list" %>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="10" Width="100%"
    OnRowEditing="GridView1_RowEditing" OnRowDeleting="GridView1_RowDeleting" OnPageIndexChanging="GridView1_PageIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="True" />
        <asp:BoundField DataField="names" HeaderText="标签名称" />
        <asp:BoundField DataField="bq" HeaderText="标签内容" />
        <asp:CommandField ShowEditButton="True" EditText="编辑" />
        <asp:CommandField ShowDeleteButton="True" DeleteText="删除" />
    </Columns>
</asp:GridView>
<asp:DetailsView ID="DetailsView1" runat="server" AutoGenerateRows="False" Width="100%"
    OnItemUpdating="DetailsView1_ItemUpdating" OnItemInserting="DetailsView1_ItemInserting"
    OnItemDeleting="DetailsView1_ItemDeleting" OnModeChanging="DetailsView1_ModeChanging">
    <Fields>
        <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="True" />
        <asp:BoundField DataField="names" HeaderText="标签名称" />
        <asp:BoundField DataField="bq" HeaderText="标签内容" />
        <asp:CommandField ShowEditButton="True" ShowInsertButton="True" EditText="编辑" UpdateText="更新" InsertText="添加" CancelText="取消" NewText="新建" />
    </Fields>
</asp:DetailsView>
