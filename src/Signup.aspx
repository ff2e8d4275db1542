<%@ Page Title="Sign Up" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Signup.aspx.cs" Inherits="Main.Signup" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblName" runat="server" Text="Name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtName" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblSurname" runat="server" Text="Surname:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtSurname" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblCompany" runat="server" Text="Company:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtCompany" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblEmail" runat="server" Text="E-mail:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtEmail" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblPassword" runat="server" Text="Password:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell /><asp:TableCell>
            <asp:Button ID="btnRegister" runat="server" Text="Register" OnClick="btnRegister_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        </asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Table ID="Table2" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblError" runat="server" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Table ID="Table3" runat="server" Visible="false">
        <asp:TableRow><asp:TableCell><asp:Button ID="btnBack" runat="server" Text="Back" OnClick="btnBack_Click" /></asp:TableCell></asp:TableRow>
    </asp:Table>
</asp:Content>
