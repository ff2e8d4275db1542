<%@ Page Title="New User" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="CreateNewUser.aspx.cs" Inherits="Main.CreateNewUser" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblDomain" runat="server" Text="Domain:" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="ddlDomain" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblName" runat="server" Text="Name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtName" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblSurname" runat="server" Text="Surname:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtSurname" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblPersonalEmail" runat="server" Text="Personal e-mail:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtPersonalEmail" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblIsAdmin" runat="server" Text="Admin:" /></asp:TableCell><asp:TableCell><asp:CheckBox ID="chkIsAdmin" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell /><asp:TableCell>
            <asp:Button ID="btnCreate" runat="server" Text="Create" OnClick="btnCreate_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        </asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Table ID="Table2" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblError" runat="server" /></asp:TableCell></asp:TableRow>
    </asp:Table>
</asp:Content>
