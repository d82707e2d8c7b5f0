<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.StocksEntry" Title="Αποθέματα" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
  <h2>Αποθέματα</h2>
  <asp:Label ID="lbl_message" runat="server" EnableViewState="False" ForeColor="Red" />
  <asp:GridView ID="gvw_stocks" runat="server" DataSourceID="sqlds_stocks" DataKeyNames="ID" AutoGenerateColumns="False"
    AllowPaging="True" SelectedRowStyle-Font-Bold="True" EmptyDataText="Δεν υπάρχουν εγγραφές." OnRowDataBound="gvw_stocks_RowDataBound">
    <Columns>
      <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
      <asp:BoundField DataField="ProductName" HeaderText="Προϊόν" />
      <asp:BoundField DataField="StorageName" HeaderText="Αποθήκη" />
      <asp:BoundField DataField="Percentage" HeaderText="Έκπτωση %" />
      <asp:BoundField DataField="Quantity" HeaderText="Ποσότητα" />
    </Columns>
  </asp:GridView>
  <asp:SqlDataSource ID="sqlds_stocks" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT s.ID, p.Name AS ProductName, st.Name AS StorageName, d.Percentage, s.Quantity FROM Stocks s JOIN Products p ON p.ID = s.ProductID JOIN Storages st ON st.ID = s.StorageID JOIN Discounts d ON d.ID = s.DiscountID ORDER BY s.ID" />
  <asp:FormView ID="fvw_stock" runat="server" DataSourceID="sqlds_stock" DataKeyNames="ID"
    OnItemInserted="fvw_stock_ItemInserted" OnItemUpdated="fvw_stock_ItemUpdated" OnItemDeleted="fvw_stock_ItemDeleted">
    <ItemTemplate>
      Προϊόν: <%# Eval("ProductName") %><br />
      Αποθήκη: <%# Eval("StorageName") %><br />
      Έκπτωση %: <%# Eval("Percentage") %><br />
      Ποσότητα: <%# Eval("Quantity") %><br />
      <asp:Button ID="btn_edit" runat="server" CommandName="Edit" Text="Επεξεργασία" />
      <asp:Button ID="btn_delete" runat="server" CommandName="Delete" Text="Διαγραφή" />
      <asp:Button ID="btn_new" runat="server" CommandName="New" Text="Νέα εγγραφή" />
    </ItemTemplate>
    <EditItemTemplate>
      Προϊόν: <asp:DropDownList ID="ddl_product" runat="server" DataSourceID="sqlds_products" DataTextField="Name" DataValueField="ID" SelectedValue='<%# Bind("ProductID") %>' /><br />
      Αποθήκη: <asp:DropDownList ID="ddl_storage" runat="server" DataSourceID="sqlds_storages" DataTextField="Name" DataValueField="ID" SelectedValue='<%# Bind("StorageID") %>' /><br />
      Έκπτωση %: <asp:DropDownList ID="ddl_discount" runat="server" DataSourceID="sqlds_discounts" DataTextField="Percentage" DataValueField="ID" SelectedValue='<%# Bind("DiscountID") %>' /><br />
      Ποσότητα: <asp:TextBox ID="tbx_quantity" runat="server" Text='<%# Bind("Quantity") %>' /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_quantity" Text="*" /><asp:CompareValidator runat="server" ControlToValidate="tbx_quantity" Type="Integer" Operator="GreaterThanEqual" ValueToCompare="0" Text="*" /><br />
      <asp:Button ID="btn_update" runat="server" CommandName="Update" Text="Αποθήκευση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </EditItemTemplate>
    <InsertItemTemplate>
      Προϊόν: <asp:DropDownList ID="ddl_product" runat="server" DataSourceID="sqlds_products" DataTextField="Name" DataValueField="ID" SelectedValue='<%# Bind("ProductID") %>' /><br />
      Αποθήκη: <asp:DropDownList ID="ddl_storage" runat="server" DataSourceID="sqlds_storages" DataTextField="Name" DataValueField="ID" SelectedValue='<%# Bind("StorageID") %>' /><br />
      Έκπτωση %: <asp:DropDownList ID="ddl_discount" runat="server" DataSourceID="sqlds_discounts" DataTextField="Percentage" DataValueField="ID" SelectedValue='<%# Bind("DiscountID") %>' /><br />
      Ποσότητα: <asp:TextBox ID="tbx_quantity" runat="server" Text='<%# Bind("Quantity") %>' /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_quantity" Text="*" /><asp:CompareValidator runat="server" ControlToValidate="tbx_quantity" Type="Integer" Operator="GreaterThanEqual" ValueToCompare="0" Text="*" /><br />
      <asp:Button ID="btn_insert" runat="server" CommandName="Insert" Text="Καταχώρηση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </InsertItemTemplate>
  </asp:FormView>
  <asp:SqlDataSource ID="sqlds_stock" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT s.*, p.Name AS ProductName, st.Name AS StorageName, d.Percentage FROM Stocks s JOIN Products p ON p.ID = s.ProductID JOIN Storages st ON st.ID = s.StorageID JOIN Discounts d ON d.ID = s.DiscountID WHERE s.ID = @ID"
    InsertCommand="INSERT INTO Stocks (ProductID, StorageID, DiscountID, Quantity) VALUES (@ProductID::int, @StorageID::int, @DiscountID::int, @Quantity::int)"
    UpdateCommand="UPDATE Stocks SET ProductID = @ProductID::int, StorageID = @StorageID::int, DiscountID = @DiscountID::int, Quantity = @Quantity::int WHERE ID = @ID"
    DeleteCommand="DELETE FROM Stocks WHERE ID = @ID" OnDeleted="sqlds_stock_Deleted">
    <SelectParameters><asp:ControlParameter Name="ID" ControlID="gvw_stocks" PropertyName="SelectedValue" /></SelectParameters>
  </asp:SqlDataSource>
  <asp:SqlDataSource ID="sqlds_products" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Name FROM Products ORDER BY Name" />
  <asp:SqlDataSource ID="sqlds_storages" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Name FROM Storages ORDER BY Name" />
  <asp:SqlDataSource ID="sqlds_discounts" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Percentage FROM Discounts ORDER BY Percentage" />
  <asp:SqlDataSource ID="sqlds_products_count" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT COUNT(ID)::int AS IDCount FROM Products" OnSelected="sqlds_products_count_Selected">
    <SelectParameters><asp:Parameter Name="IDCount" Type="Int32" Direction="Output" /></SelectParameters>
  </asp:SqlDataSource>
  <asp:SqlDataSource ID="sqlds_discounts_count" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT COUNT(ID)::int AS IDCount FROM Discounts" OnSelected="sqlds_discounts_count_Selected">
    <SelectParameters><asp:Parameter Name="IDCount" Type="Int32" Direction="Output" /></SelectParameters>
  </asp:SqlDataSource>
  <asp:SqlDataSource ID="sqlds_storages_count" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT COUNT(ID)::int AS IDCount FROM Storages" OnSelected="sqlds_storages_count_Selected">
    <SelectParameters><asp:Parameter Name="IDCount" Type="Int32" Direction="Output" /></SelectParameters>
  </asp:SqlDataSource>
</asp:Content>
