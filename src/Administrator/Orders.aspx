<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.Orders" Title="Παραγγελίες" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
    <h2>Παραγγελίες</h2>
    <asp:GridView ID="gvw_orders" runat="server" DataSourceID="sqlds_orders" DataKeyNames="ID" AutoGenerateColumns="false"
        AllowPaging="true" PageSize="20" OnSelectedIndexChanged="gvw_orders_SelectedIndexChanged"
        EmptyDataText="Δεν υπάρχουν παραγγελίες.">
        <Columns>
            <asp:CommandField ShowSelectButton="true" SelectText="Επιλογή" />
            <asp:BoundField DataField="ID" HeaderText="Αριθμός" />
            <asp:BoundField DataField="FullName" HeaderText="Πελάτης" />
            <asp:BoundField DataField="SubmitDate" HeaderText="Υποβολή" />
            <asp:BoundField DataField="Status" HeaderText="Κατάσταση" />
            <asp:BoundField DataField="Comments" HeaderText="Σχόλια" />
        </Columns>
    </asp:GridView>
    <asp:ListView ID="lvw_order_products" runat="server" DataSourceID="sqlds_order" OnDataBound="lvw_order_products_DataBound">
        <LayoutTemplate>
            <table><tr><th>Κωδικός</th><th>Προϊόν</th><th>Τιμή</th><th>Ποσότητα</th><th>Σύνολο</th></tr>
                <tr id="itemPlaceholder" runat="server" /></table>
        </LayoutTemplate>
        <ItemTemplate>
            <tr><td><%# Eval("Code") %></td><td><%# Eval("Name") %><%# (bool)Eval("Preorder") ? " (προπαραγγελία)" : "" %></td>
                <td><%# Eval("Price", "{0:0.00}") %></td><td><%# Eval("Quantity") %></td><td><%# Eval("TotalPrice", "{0:0.00}") %></td></tr>
        </ItemTemplate>
    </asp:ListView>
    <asp:HyperLink ID="hlnk_print_order" runat="server" Text="Εκτύπωση παραγγελίας" Target="_blank" Visible="false" />
    <p><asp:Label ID="lbl_storage_address" runat="server" Text="Διεύθυνση αποθήκης αποστολής:" AssociatedControlID="ddl_storage_address" />
        <asp:DropDownList ID="ddl_storage_address" runat="server" DataSourceID="sqlds_storage_address" DataTextField="Address" DataValueField="ID" /></p>
    <asp:CheckBoxList ID="cbxl_order_status" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="cbxl_order_status_SelectedIndexChanged">
        <asp:ListItem Text="Συλλογή" Value="collect" />
        <asp:ListItem Text="Τιμολόγηση" Value="pricing" />
        <asp:ListItem Text="Αποστολή" Value="dispatch" />
        <asp:ListItem Text="Παράδοση" Value="delivery" />
    </asp:CheckBoxList>
    <asp:Button ID="btn_order_status" runat="server" Text="Αποθήκευση κατάστασης" OnClick="btn_order_status_Click" />
    <asp:Button ID="btn_cancel" runat="server" Text="Ακύρωση παραγγελίας" OnClick="btn_cancel_Click" OnClientClick="return confirm('Ακύρωση της παραγγελίας;');" />
    <asp:SqlDataSource ID="sqlds_orders" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT o.ID, ca.FullName, o.SubmitDate, o.Comments, CASE WHEN o.CancelDate >= o.SubmitDate THEN 'Ακυρώθηκε' WHEN o.CompleteDate >= o.SubmitDate THEN 'Ολοκληρώθηκε' ELSE 'Σε εξέλιξη' END AS Status FROM Orders o LEFT JOIN CustomersAddresses ca ON ca.CustomerUserID = o.CustomerUserID ORDER BY o.ID DESC" />
    <asp:SqlDataSource ID="sqlds_order" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT p.Code, p.Name, op.Price, op.Quantity, op.Price * op.Quantity AS TotalPrice, op.Preorder FROM OrderProducts op JOIN Products p ON p.ID = op.ProductID WHERE op.OrderID = @ID ORDER BY op.ID">
        <SelectParameters>
            <asp:ControlParameter Name="ID" ControlID="gvw_orders" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlds_order_status" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        OnSelected="sqlds_order_status_Selected"
        SelectCommand="SELECT SubmitDate, CollectDate, PricingDate, DispatchDate, DeliveryDate, CancelDate, CompleteDate FROM Orders WHERE ID = @ID"
        UpdateCommand="UPDATE Orders SET CollectDate = @CollectDate, PricingDate = @PricingDate, DispatchDate = @DispatchDate, DeliveryDate = @DeliveryDate, CancelDate = @CancelDate, CompleteDate = @CompleteDate, StorageAddressID = @StorageAddressID WHERE ID = @ID">
        <SelectParameters>
            <asp:ControlParameter Name="ID" ControlID="gvw_orders" PropertyName="SelectedValue" Type="Int32" />
            <asp:Parameter Name="SubmitDate" Type="DateTime" Direction="Output" />
            <asp:Parameter Name="CollectDate" Type="DateTime" Direction="Output" />
            <asp:Parameter Name="PricingDate" Type="DateTime" Direction="Output" />
            <asp:Parameter Name="DispatchDate" Type="DateTime" Direction="Output" />
            <asp:Parameter Name="DeliveryDate" Type="DateTime" Direction="Output" />
            <asp:Parameter Name="CancelDate" Type="DateTime" Direction="Output" />
            <asp:Parameter Name="CompleteDate" Type="DateTime" Direction="Output" />
        </SelectParameters>
        <UpdateParameters>
            <asp:Parameter Name="CollectDate" Type="DateTime" />
            <asp:Parameter Name="PricingDate" Type="DateTime" />
            <asp:Parameter Name="DispatchDate" Type="DateTime" />
            <asp:Parameter Name="DeliveryDate" Type="DateTime" />
            <asp:Parameter Name="CancelDate" Type="DateTime" />
            <asp:Parameter Name="CompleteDate" Type="DateTime" />
            <asp:Parameter Name="StorageAddressID" Type="Int32" />
            <asp:ControlParameter Name="ID" ControlID="gvw_orders" PropertyName="SelectedValue" Type="Int32" DefaultValue="0" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlds_order_status_cancel" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        OnSelected="sqlds_order_status_cancel_Selected"
        SelectCommand="SELECT SubmitDate, CancelDate FROM Orders WHERE ID = @ID"
        UpdateCommand="UPDATE Orders SET CancelDate = @CancelDate WHERE ID = @ID">
        <SelectParameters>
            <asp:ControlParameter Name="ID" ControlID="gvw_orders" PropertyName="SelectedValue" Type="Int32" />
            <asp:Parameter Name="SubmitDate" Type="DateTime" Direction="Output" />
            <asp:Parameter Name="CancelDate" Type="DateTime" Direction="Output" />
        </SelectParameters>
        <UpdateParameters>
            <asp:Parameter Name="CancelDate" Type="DateTime" />
            <asp:ControlParameter Name="ID" ControlID="gvw_orders" PropertyName="SelectedValue" Type="Int32" DefaultValue="0" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlds_storage_address" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT ID, Address || ', ' || City AS Address FROM StoragesAddresses ORDER BY ID <> (SELECT StorageAddressID FROM Orders WHERE ID = @ID), ID">
        <SelectParameters>
            <asp:ControlParameter Name="ID" ControlID="gvw_orders" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
