<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeFile="readNews.aspx.cs" Inherits="readNews" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
    <h3><asp:Label ID="title" runat="server" /></h3>
    <div><asp:Label ID="text" runat="server" /></div>
</asp:Content>
