<%@ Page Title="Customers" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="SearchCustomers.aspx.cs" Inherits="Main.SearchCustomers" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:TextBox ID="txtSearch" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Label ID="lblError" runat="server" />
    <asp:Table ID="tblResult" runat="server" Visible="false">
        <asp:TableRow><asp:TableCell><asp:ListBox ID="listResult" runat="server" Rows="10" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Table ID="tblBtn" runat="server" Visible="false">
        <asp:TableRow><asp:TableCell><asp:Button ID="btnShow" runat="server" Text="Show" OnClick="btnShow_Click" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Table ID="tblInvoice" runat="server" Visible="false">
        <asp:TableRow><asp:TableCell><asp:ListBox ID="listInvoice" runat="server" Rows="10" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Table ID="tblCreateInvoice" runat="server" Visible="false">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblProduct" runat="server" Text="Product:" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="ddlProduct" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblAmount" runat="server" Text="Amount:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtAmonut" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell /><asp:TableCell>
            <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        </asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell ColumnSpan="2"><asp:Label ID="lblInvoiceError" runat="server" /></asp:TableCell></asp:TableRow>
    </asp:Table>
</asp:Content>
