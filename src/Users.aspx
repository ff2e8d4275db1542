<%@ Page Title="Users" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Users.aspx.cs" Inherits="Main.Users" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="tblButtons" runat="server">
        <asp:TableRow><asp:TableCell>
            <asp:Button ID="btnShowUsers" runat="server" Text="Show Users" OnClick="ShowUser_Click" />
            <asp:Button ID="btnNewUser" runat="server" Text="New User" OnClick="NewUser_Click" />
        </asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Table ID="tblUsers" runat="server">
        <asp:TableRow><asp:TableCell><asp:ListBox ID="listUsers" runat="server" Rows="10" /></asp:TableCell></asp:TableRow>
    </asp:Table>
</asp:Content>
