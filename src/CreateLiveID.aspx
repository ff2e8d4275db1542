<%@ Page Title="Live ID" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="CreateLiveID.aspx.cs" Inherits="Main.CreateLiveID" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="lblExistingLiveID" runat="server" Text="Existing Live ID:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtExistingLiveID" runat="server" ReadOnly="true" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblLiveID" runat="server" Text="Live ID:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtLiveID" runat="server" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="lblLivePW" runat="server" Text="Password:" /></asp:TableCell><asp:TableCell><asp:TextBox ID="txtLivePW" runat="server" TextMode="Password" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell /><asp:TableCell>
            <asp:Button ID="btnCreate" runat="server" Text="Create" OnClick="btnCreate_Click" />
            <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
            <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
        </asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="lblError" runat="server" />
</asp:Content>
