<%@ Page Language="C#" CodeFile="guest.aspx.cs" Inherits="guest" %>
