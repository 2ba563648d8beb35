<%@ Control Language="C#" CodeFile="cont_list.ascx.cs" Inherits="Controls_cont_list" %>
<table width="100%" cellspacing="1" cellpadding="3">
    <tr bgcolor="#DDE4EC"><th>ID</th><th>标题</th><th>分类</th><th>时间</th><th>操作</th></tr>
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate>
            <tr><td><%# Eval("newsid") %></td><td><a href="../view.aspx?id=<%# Eval("newsid") %>" target="_blank"><%# Eval("ntitle") %></a></td><td><%# Eval("cname") %></td><td><%# Eval("posttime") %></td>
                <td><a href="right.aspx?active=cont_edit&id=<%# Eval("newsid") %>">修改</a> | <a href="right.aspx?active=cont_del&id=<%# Eval("newsid") %>">删除</a></td></tr>
        </ItemTemplate>
    </asp:Repeater>
</table>
<p><asp:HyperLink ID="start" runat="server" Text="首页" /> <asp:HyperLink ID="pre" runat="server" Text="上一页" />
    第<asp:Label ID="pages" runat="server" />页 <asp:HyperLink ID="next" runat="server" Text="下一页" /> <asp:HyperLink ID="end" runat="server" Text="尾页" /></p>
