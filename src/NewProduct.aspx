<%@ Page Title="Products" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="NewProduct.aspx.cs" Inherits="Main.NewProduct" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="tblNewProduct" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblName" runat="server" Text="Name:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtName" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblType" runat="server" Text="Type:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtType" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblPrice" runat="server" Text="Price:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtPrice" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell /><asp:TableCell>
            <asp:Button ID="btnCreate" runat="server" Text="Create" OnClick="btnCreate_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        </asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="lblError" runat="server" />
    <asp:ListBox ID="listProducts" runat="server" Rows="10" />
</asp:Content>
