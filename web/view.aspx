<%@ Page Language="C#" CodeFile="view.aspx.cs" Inherits="view" %>
