<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.ControlPanel" Title="Πίνακας ελέγχου" %>
<asp:Content ID="cnt_main" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Πίνακας ελέγχου</h2>
</asp:Content>
