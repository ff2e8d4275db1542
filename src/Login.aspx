<%@ Page Title="Login" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Main.Login" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="tblLogin" runat="server">
        <asp:TableRow><asp:TableCell>E-mail:</asp:TableCell><asp:TableCell><asp:TextBox ID="txtUsername" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell>Password:</asp:TableCell><asp:TableCell><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell /><asp:TableCell>
            <asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
            <asp:Button ID="btnSignUp" runat="server" Text="Sign Up" OnClick="btnSignUp_Click" />
        </asp:TableCell></asp:TableRow>
    </asp:Table>
</asp:Content>
