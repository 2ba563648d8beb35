<%@ Control Language="C#" CodeFile="guest.ascx.cs" Inherits="Controls_guest" %>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" Width="100%"
    OnRowEditing="GridView1_RowEditing" OnRowDeleting="GridView1_RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="True" />
        <asp:BoundField DataField="title" HeaderText="标题" />
        <asp:BoundField DataField="name" HeaderText="姓名" />
        <asp:BoundField DataField="email" HeaderText="邮箱" />
        <asp:BoundField DataField="times" HeaderText="时间" />
        <asp:BoundField DataField="hf" HeaderText="回复" />
        <asp:CommandField ShowEditButton="True" EditText="回复" />
        <asp:CommandField ShowDeleteButton="True" DeleteText="删除" />
    </Columns>
</asp:GridView>
<asp:DetailsView ID="DetailsView1" runat="server" AutoGenerateRows="False" Visible="False" Width="100%" OnItemUpdating="DetailsView1_ItemUpdating">
    <Fields>
        <asp:BoundField DataField="id" HeaderText="ID" ReadOnly="True" />
        <asp:BoundField DataField="title" HeaderText="标题" />
        <asp:BoundField DataField="name" HeaderText="姓名" />
        <asp:BoundField DataField="email" HeaderText="邮箱" />
        <asp:BoundField DataField="content" HeaderText="内容" />
        <asp:BoundField DataField="hf" HeaderText="回复" />
        <asp:CommandField ShowEditButton="True" ShowCancelButton="False" UpdateText="保存" />
    </Fields>
</asp:DetailsView>
