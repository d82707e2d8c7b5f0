<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.ControlPanel" Title="Πίνακας ελέγχου" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
    <h2>Πίνακας ελέγχου</h2>
</asp:Content>
