<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.ControlPanel" Title="Πίνακας ελέγχου" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
  <h2>Πίνακας ελέγχου</h2>
  <ul>
    <li><asp:HyperLink ID="hlnk_pricing_units" runat="server" NavigateUrl="PricingUnitsEntry.aspx" Text="Μονάδες τιμολόγησης" /></li>
    <li><asp:HyperLink ID="hlnk_product_categories" runat="server" NavigateUrl="ProductCategoriesEntry.aspx" Text="Κατηγορίες προϊόντων" /></li>
    <li><asp:HyperLink ID="hlnk_discounts" runat="server" NavigateUrl="DiscountsEntry.aspx" Text="Εκπτώσεις" /></li>
    <li><asp:HyperLink ID="hlnk_storages_addresses" runat="server" NavigateUrl="StoragesAddressesEntry.aspx" Text="Διευθύνσεις αποθηκών" /></li>
    <li><asp:HyperLink ID="hlnk_storages" runat="server" NavigateUrl="StoragesEntry.aspx" Text="Αποθήκες" /></li>
    <li><asp:HyperLink ID="hlnk_products" runat="server" NavigateUrl="ProductsEntry.aspx" Text="Προϊόντα" /></li>
    <li><asp:HyperLink ID="hlnk_stocks" runat="server" NavigateUrl="StocksEntry.aspx" Text="Αποθέματα" /></li>
    <li><asp:HyperLink ID="hlnk_orders" runat="server" NavigateUrl="Orders.aspx" Text="Παραγγελίες" /></li>
  </ul>
</asp:Content>
