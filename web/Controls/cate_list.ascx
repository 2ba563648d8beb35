<%@ Control Language="C#" CodeFile="cate_list.ascx.cs" Inherits="Controls_cate_list" %>
<table width="100%" cellspacing="1" cellpadding="3">
    <tr bgcolor="#DDE4EC"><th>ID</th><th>分类名称</th><th>操作</th><th>排序</th><th>选择</th></tr>
    <% fl(); %>
</table>
