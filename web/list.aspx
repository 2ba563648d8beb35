<%@ Page Language="C#" CodeFile="list.aspx.cs" Inherits="list" %>
