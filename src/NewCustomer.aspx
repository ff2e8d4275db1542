<%@ Page Title="New Customer" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="NewCustomer.aspx.cs" Inherits="Main.NewCustomer" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="NewCusomer" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblName" runat="server" Text="Name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtName" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblSurname" runat="server" Text="Surname:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtSurname" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblEmail" runat="server" Text="E-mail:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEmail" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblPhone" runat="server" Text="Phone:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtPhone" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblAddress" runat="server" Text="Address:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtAddress" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblCompany" runat="server" Text="Company:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtCompany" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell /><asp:TableCell>
            <asp:Button ID="btnCreate" runat="server" Text="Create" OnClick="btnCreate_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        </asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="lblError" runat="server" />
</asp:Content>
