<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="FactorySales.Products" Title="Προϊόντα" %>
<asp:Content ID="cnt_main" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="scm_products" runat="server" />
    <asp:Timer ID="tmr_session" runat="server" Interval="600000" OnTick="tmr_session_Tick" />
    <h2>Προϊόντα</h2>
    <asp:TextBox ID="tbx_search" runat="server" />
    <asp:Button ID="btn_search" runat="server" Text="Αναζήτηση" OnClick="btn_search_Click" />
    <asp:GridView ID="gvw_products" runat="server" DataSourceID="sqlds_products" DataKeyNames="ID"
        AutoGenerateColumns="False" AllowPaging="True" AllowSorting="True" PageSize="10"
        EmptyDataText="Δεν βρέθηκαν προϊόντα." OnPageIndexChanged="gvw_products_PageIndexChanged"
        OnSorted="gvw_products_Sorted" OnSelectedIndexChanged="gvw_products_SelectedIndexChanged">
        <SelectedRowStyle BackColor="LightYellow" />
        <Columns>
            <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
            <asp:BoundField DataField="Code" HeaderText="Κωδικός" SortExpression="Code" />
            <asp:BoundField DataField="Name" HeaderText="Όνομα" SortExpression="Name" />
            <asp:BoundField DataField="Description" HeaderText="Περιγραφή" SortExpression="Description" />
            <asp:BoundField DataField="ProductCategoryName" HeaderText="Κατηγορία" SortExpression="ProductCategoryName" />
            <asp:BoundField DataField="PricingUnitName" HeaderText="Μονάδα" SortExpression="PricingUnitName" />
            <asp:BoundField DataField="MinPrice" HeaderText="Από (€)" SortExpression="MinPrice" />
            <asp:BoundField DataField="Price" HeaderText="Τιμή (€)" SortExpression="Price" />
            <asp:BoundField DataField="Availability" HeaderText="Διαθεσιμότητα" SortExpression="Availability" />
        </Columns>
    </asp:GridView>

    <h3><asp:Label ID="lbl_selected_product" runat="server" Text="Επιλεγμένο προϊόν" /></h3>
    <asp:ListView ID="lvw_product_info" runat="server" DataSourceID="sqlds_product" OnItemDataBound="lvw_product_info_ItemDataBound">
        <LayoutTemplate><div id="itemPlaceholder" runat="server" /></LayoutTemplate>
        <ItemTemplate>
            <div>
                <asp:Label ID="IDLabel" runat="server" Text='<%# Eval("ID") %>' />
                <asp:Label ID="CodeLabel" runat="server" Text='<%# Eval("Code") %>' />
                <asp:Label ID="NameLabel" runat="server" Text='<%# Eval("Name") %>' /> |
                <asp:Label ID="ProductCategoryNameLabel" runat="server" Text='<%# Eval("ProductCategoryName") %>' /> |
                <asp:Label ID="PriceLabel" runat="server" Text='<%# Eval("Price") %>' /> €
                <asp:CheckBox ID="StockOnlyCheckBox" runat="server" Checked='<%# Eval("StockOnly") %>' />
            </div>
        </ItemTemplate>
        <EmptyDataTemplate>Επιλέξτε ένα προϊόν από τον κατάλογο.</EmptyDataTemplate>
    </asp:ListView>
    <asp:GridView ID="gvw_stocks" runat="server" DataSourceID="sqlds_stocks" AutoGenerateColumns="False"
        EmptyDataText="Δεν υπάρχει απόθεμα." OnSelectedIndexChanged="gvw_stocks_SelectedIndexChanged">
        <SelectedRowStyle BackColor="LightYellow" />
        <Columns>
            <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
            <asp:TemplateField HeaderText="Αποθήκη">
                <ItemTemplate>
                    <asp:Label ID="IDLabel" runat="server" Text='<%# Eval("ID") %>' Visible="False" />
                    <asp:Label ID="StorageIDLabel" runat="server" Text='<%# Eval("StorageID") %>' Visible="False" />
                    <asp:Label ID="StorageNameLabel" runat="server" Text='<%# Eval("StorageName") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Απόθεμα">
                <ItemTemplate><asp:Label ID="QuantityLabel" runat="server" Text='<%# Eval("Quantity") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Τιμή (€)">
                <ItemTemplate><asp:Label ID="PriceLabel" runat="server" Text='<%# Eval("Price") %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p>
        <asp:Button ID="btn_add_to_cart" runat="server" Text="Προσθήκη στο καλάθι" OnClick="btn_add_to_cart_Click" />
        <asp:Label ID="lbl_message" runat="server" />
    </p>

    <h3><asp:Label ID="lbl_cart" runat="server" Text="Καλάθι" /></h3>
    <asp:GridView ID="gvw_cart" runat="server" OnRowEditing="gvw_cart_RowEditing" OnRowUpdating="gvw_cart_RowUpdating"
        OnRowDataBound="gvw_cart_RowDataBound" OnRowDeleting="gvw_cart_RowDeleting"
        OnRowCancelingEdit="gvw_cart_RowCancelingEdit" OnDataBound="gvw_cart_DataBound">
        <EditRowStyle BackColor="LightYellow" />
        <Columns>
            <asp:CommandField ShowEditButton="True" ShowDeleteButton="True" EditText="Αλλαγή" DeleteText="Αφαίρεση"
                UpdateText="Αποθήκευση" CancelText="Άκυρο" />
        </Columns>
    </asp:GridView>
    <div id="div_cart_choice" runat="server" visible="false">
        <asp:Label ID="lbl_cart_choice" runat="server" Text="Η ποσότητα να δοθεί:" />
        <asp:RadioButtonList ID="rbtnl_cart" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Text="από το απόθεμα" Selected="True" />
            <asp:ListItem Text="ως προπαραγγελία" />
        </asp:RadioButtonList>
    </div>
    <p><asp:Label ID="lbl_total_price" runat="server" /></p>
    <asp:Label ID="lbl_cart_message" runat="server" Text="Το καλάθι σας είναι άδειο." />
    <p>
        <asp:Label ID="lbl_order_comments" runat="server" Text="Σχόλια παραγγελίας:" AssociatedControlID="tbx_order_comments" /><br />
        <asp:TextBox ID="tbx_order_comments" runat="server" TextMode="MultiLine" Rows="3" Columns="50" MaxLength="1000" />
    </p>
    <asp:Button ID="btn_order" runat="server" Text="Υποβολή παραγγελίας" OnClick="btn_order_Click" />

    <%-- uf_v_Search appends its WHERE to this text, so the order is set inside; the search parameter is declared
         because Mono's SqlDataSource cannot restore a parameter added in code when none was declared. --%>
    <asp:SqlDataSource ID="sqlds_products" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT ID, Code, Name, Description, PricingUnitName, MinPrice, Price, ProductCategoryName, Availability FROM (SELECT * FROM vw_Products ORDER BY Code, ID) AS vw_Products">
        <SelectParameters><asp:Parameter Name="search" DefaultValue="" ConvertEmptyStringToNull="False" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlds_product" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT ID, Code, Name, ProductCategoryName, Price, StockOnly FROM vw_Products WHERE ID = @ID">
        <SelectParameters><asp:QueryStringParameter Name="ID" QueryStringField="id" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlds_stocks" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT s.ID, s.StorageID, st.Name AS StorageName, s.Quantity, ROUND(p.Price * (100 - d.Percentage) / 100, 2) AS Price FROM Stocks s JOIN Storages st ON st.ID = s.StorageID JOIN Products p ON p.ID = s.ProductID JOIN Discounts d ON d.ID = s.DiscountID WHERE s.ProductID = @ProductID ORDER BY s.ID">
        <SelectParameters><asp:QueryStringParameter Name="ProductID" QueryStringField="id" Type="Int32" /></SelectParameters>
    </asp:SqlDataSource>
    <%-- Mono passes parameter values without a database type, so the customer's Guid arrives as text. --%>
    <asp:SqlDataSource ID="sqlds_order" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        InsertCommand="INSERT INTO Orders (CustomerUserID, Comments, StorageAddressID) VALUES (CAST(@CustomerUserID AS uuid), @Comments, @StorageAddressID) RETURNING ID"
        OnInserted="sqlds_order_Inserted">
        <InsertParameters>
            <asp:Parameter Name="CustomerUserID" Type="String" />
            <asp:Parameter Name="Comments" Type="String" ConvertEmptyStringToNull="False" />
            <asp:Parameter Name="StorageAddressID" Type="Int32" />
            <asp:Parameter Name="ID" Type="Int32" Direction="Output" />
        </InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlds_order_product" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        InsertCommand="INSERT INTO OrderProducts (OrderID, ProductID, Price, Quantity, Preorder) VALUES (@OrderID, @ProductID, @Price, @Quantity, @Preorder)">
        <InsertParameters>
            <asp:Parameter Name="OrderID" Type="Int32" />
            <asp:Parameter Name="ProductID" Type="Int32" />
            <asp:Parameter Name="Price" Type="Decimal" />
            <asp:Parameter Name="Quantity" Type="Int32" />
            <asp:Parameter Name="Preorder" Type="Boolean" />
        </InsertParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlds_product_quantity" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT COALESCE(MAX(Quantity), 0) AS Quantity FROM Stocks WHERE ID = @ID"
        UpdateCommand="UPDATE Stocks SET Quantity = @Quantity WHERE ID = @ID" OnSelected="sqlds_product_quantity_Selected">
        <SelectParameters>
            <asp:Parameter Name="ID" Type="Int32" />
            <asp:Parameter Name="Quantity" Type="Int32" Direction="Output" />
        </SelectParameters>
        <UpdateParameters>
            <asp:Parameter Name="Quantity" Type="Int32" />
            <asp:Parameter Name="ID" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <%-- 0 when there is no storage address at all: the order is then not placed. --%>
    <asp:SqlDataSource ID="sqlds_top_storage_address" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT COALESCE(MIN(ID), 0) AS StorageAddressID FROM StoragesAddresses" OnSelected="sqlds_top_storage_address_Selected">
        <SelectParameters><asp:Parameter Name="StorageAddressID" Type="Int32" Direction="Output" /></SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
