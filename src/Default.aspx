<%@ Page Title="Home" Language="C#" MasterPageFile="~/Site.Master" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Welcome!</h2>
    <p>Manage your company's users, Office 365 domains, customers, products and invoices from the menu above.</p>
</asp:Content>
