<%@ Page Title="Domains" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="CreateDomain.aspx.cs" Inherits="Main.CreateDomain" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblExistingDomain" runat="server" Text="Existing domains:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtExistingDomain" runat="server" ReadOnly="true" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblDomainName" runat="server" Text="Domain name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtDomainName" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell /><asp:TableCell>
            <asp:Button ID="btnCreate" runat="server" Text="Create" OnClick="btnCreate_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        </asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="lblVerify" runat="server" />
    <div id="verifyDiv" runat="server"></div>
    <asp:Button ID="btnVerify" runat="server" Text="Verify" OnClick="btnVerify_Click" />
    <asp:Label ID="lblError" runat="server" />
</asp:Content>
