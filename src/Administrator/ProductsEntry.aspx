<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.ProductsEntry" Title="Προϊόντα" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
  <h2>Προϊόντα</h2>
  <asp:Label ID="lbl_message" runat="server" EnableViewState="False" ForeColor="Red" />
  <asp:GridView ID="gvw_products" runat="server" DataSourceID="sqlds_products" DataKeyNames="ID" AutoGenerateColumns="False"
    AllowPaging="True" SelectedRowStyle-Font-Bold="True" EmptyDataText="Δεν υπάρχουν εγγραφές." OnRowDataBound="gvw_products_RowDataBound">
    <Columns>
      <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
      <asp:BoundField DataField="Code" HeaderText="Κωδικός" />
      <asp:BoundField DataField="Name" HeaderText="Όνομα" />
      <asp:BoundField DataField="Price" HeaderText="Τιμή" />
      <asp:BoundField DataField="PricingUnitName" HeaderText="Μονάδα" />
      <asp:BoundField DataField="ProductCategoryName" HeaderText="Κατηγορία" />
      <asp:CheckBoxField DataField="StockOnly" HeaderText="Μόνο από απόθεμα" />
    </Columns>
  </asp:GridView>
  <asp:SqlDataSource ID="sqlds_products" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT p.ID, p.Code, p.Name, p.Price, pu.Name AS PricingUnitName, pc.Name AS ProductCategoryName, p.StockOnly FROM Products p JOIN PricingUnits pu ON pu.ID = p.PricingUnitID JOIN ProductCategories pc ON pc.ID = p.ProductCategoryID ORDER BY p.ID" />
  <asp:FormView ID="fvw_product" runat="server" DataSourceID="sqlds_product" DataKeyNames="ID"
    OnItemInserted="fvw_product_ItemInserted" OnItemUpdated="fvw_product_ItemUpdated" OnItemDeleted="fvw_product_ItemDeleted">
    <ItemTemplate>
      Κωδικός: <%# Eval("Code") %><br />
      Όνομα: <%# Eval("Name") %><br />
      Περιγραφή: <%# Eval("Description") %><br />
      Τιμή: <%# Eval("Price") %> ανά <%# Eval("PricingUnitName") %><br />
      Κατηγορία: <%# Eval("ProductCategoryName") %><br />
      Μόνο από απόθεμα: <%# (bool)Eval("StockOnly") ? "Ναι" : "Όχι" %><br />
      <asp:Button ID="btn_edit" runat="server" CommandName="Edit" Text="Επεξεργασία" />
      <asp:Button ID="btn_delete" runat="server" CommandName="Delete" Text="Διαγραφή" />
      <asp:Button ID="btn_new" runat="server" CommandName="New" Text="Νέα εγγραφή" />
    </ItemTemplate>
    <EditItemTemplate>
      Κωδικός: <asp:TextBox ID="tbx_code" runat="server" Text='<%# Bind("Code") %>' /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_code" Text="*" /><asp:CompareValidator runat="server" ControlToValidate="tbx_code" Type="Integer" Operator="DataTypeCheck" Text="*" /><br />
      Όνομα: <asp:TextBox ID="tbx_name" runat="server" Text='<%# Bind("Name") %>' MaxLength="100" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_name" Text="*" /><br />
      Περιγραφή: <asp:TextBox ID="tbx_description" runat="server" Text='<%# Bind("Description") %>' MaxLength="500" /><br />
      Τιμή: <asp:TextBox ID="tbx_price" runat="server" Text='<%# Bind("Price") %>' /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_price" Text="*" /><asp:CompareValidator runat="server" ControlToValidate="tbx_price" EnableClientScript="False" Type="Currency" Operator="GreaterThanEqual" ValueToCompare="0" Text="*" />
      ανά <asp:DropDownList ID="ddl_pricing_unit" runat="server" DataSourceID="sqlds_pricing_units" DataTextField="Name" DataValueField="ID" SelectedValue='<%# Bind("PricingUnitID") %>' /><br />
      Κατηγορία: <asp:DropDownList ID="ddl_product_category" runat="server" DataSourceID="sqlds_product_categories" DataTextField="Name" DataValueField="ID" SelectedValue='<%# Bind("ProductCategoryID") %>' /><br />
      <asp:CheckBox ID="cbx_stock_only" runat="server" Checked='<%# Bind("StockOnly") %>' Text="Μόνο από απόθεμα" /><br />
      <asp:Button ID="btn_update" runat="server" CommandName="Update" Text="Αποθήκευση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </EditItemTemplate>
    <InsertItemTemplate>
      Κωδικός: <asp:TextBox ID="tbx_code" runat="server" Text='<%# Bind("Code") %>' /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_code" Text="*" /><asp:CompareValidator runat="server" ControlToValidate="tbx_code" Type="Integer" Operator="DataTypeCheck" Text="*" /><br />
      Όνομα: <asp:TextBox ID="tbx_name" runat="server" Text='<%# Bind("Name") %>' MaxLength="100" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_name" Text="*" /><br />
      Περιγραφή: <asp:TextBox ID="tbx_description" runat="server" Text='<%# Bind("Description") %>' MaxLength="500" /><br />
      Τιμή: <asp:TextBox ID="tbx_price" runat="server" Text='<%# Bind("Price") %>' /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_price" Text="*" /><asp:CompareValidator runat="server" ControlToValidate="tbx_price" EnableClientScript="False" Type="Currency" Operator="GreaterThanEqual" ValueToCompare="0" Text="*" />
      ανά <asp:DropDownList ID="ddl_pricing_unit" runat="server" DataSourceID="sqlds_pricing_units" DataTextField="Name" DataValueField="ID" SelectedValue='<%# Bind("PricingUnitID") %>' /><br />
      Κατηγορία: <asp:DropDownList ID="ddl_product_category" runat="server" DataSourceID="sqlds_product_categories" DataTextField="Name" DataValueField="ID" SelectedValue='<%# Bind("ProductCategoryID") %>' /><br />
      <asp:CheckBox ID="cbx_stock_only" runat="server" Checked='<%# Bind("StockOnly") %>' Text="Μόνο από απόθεμα" /><br />
      <asp:Button ID="btn_insert" runat="server" CommandName="Insert" Text="Καταχώρηση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </InsertItemTemplate>
  </asp:FormView>
  <asp:SqlDataSource ID="sqlds_product" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT p.*, pu.Name AS PricingUnitName, pc.Name AS ProductCategoryName FROM Products p JOIN PricingUnits pu ON pu.ID = p.PricingUnitID JOIN ProductCategories pc ON pc.ID = p.ProductCategoryID WHERE p.ID = @ID"
    InsertCommand="INSERT INTO Products (Code, Name, Description, Price, PricingUnitID, ProductCategoryID, StockOnly) VALUES (@Code::int, @Name, COALESCE(@Description, ''), @Price, @PricingUnitID::int, @ProductCategoryID::int, @StockOnly)"
    UpdateCommand="UPDATE Products SET Code = @Code::int, Name = @Name, Description = COALESCE(@Description, ''), Price = @Price, PricingUnitID = @PricingUnitID::int, ProductCategoryID = @ProductCategoryID::int, StockOnly = @StockOnly WHERE ID = @ID"
    DeleteCommand="DELETE FROM Products WHERE ID = @ID" OnDeleted="sqlds_product_Deleted">
    <SelectParameters><asp:ControlParameter Name="ID" ControlID="gvw_products" PropertyName="SelectedValue" /></SelectParameters>
    <InsertParameters><asp:Parameter Name="Price" Type="Decimal" /></InsertParameters>
    <UpdateParameters><asp:Parameter Name="Price" Type="Decimal" /></UpdateParameters>
  </asp:SqlDataSource>
  <asp:SqlDataSource ID="sqlds_pricing_units" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Name FROM PricingUnits ORDER BY Name" />
  <asp:SqlDataSource ID="sqlds_product_categories" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Name FROM ProductCategories ORDER BY Name" />
  <asp:SqlDataSource ID="sqlds_pricing_units_count" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT COUNT(ID)::int AS IDCount FROM PricingUnits" OnSelected="sqlds_pricing_units_count_Selected">
    <SelectParameters><asp:Parameter Name="IDCount" Type="Int32" Direction="Output" /></SelectParameters>
  </asp:SqlDataSource>
  <asp:SqlDataSource ID="sqlds_product_categories_count" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT COUNT(ID)::int AS IDCount FROM ProductCategories" OnSelected="sqlds_product_categories_count_Selected">
    <SelectParameters><asp:Parameter Name="IDCount" Type="Int32" Direction="Output" /></SelectParameters>
  </asp:SqlDataSource>
</asp:Content>
