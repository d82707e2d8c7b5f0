<%@ Page Language="C#" AutoEventWireup="true" Inherits="FactorySales.Member.OrderPrint" %>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta charset="utf-8" />
    <title>Παραγγελία</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Παραγγελία <%= Server.HtmlEncode(Request.QueryString["id"] ?? "") %></h2>
        <asp:Label ID="lbl_recipient" runat="server" Text="Παραλήπτης:" Font-Bold="true" />
        <asp:FormView ID="fvw_customer_address" runat="server" DataSourceID="sqlds_customer_address">
            <ItemTemplate><%# Eval("FullName") %><br /><%# Eval("Address") %>, <%# Eval("PostalCode") %> <%# Eval("City") %><br />Τηλ.: <%# Eval("Phone") %></ItemTemplate>
        </asp:FormView>
        <asp:Label ID="lbl_dispatcher" runat="server" Text="Αποστολέας:" Font-Bold="true" />
        <asp:FormView ID="fvw_storage_address" runat="server" DataSourceID="sqlds_company_address">
            <ItemTemplate>FactorySales<br /><%# Eval("Address") %>, <%# Eval("PostalCode") %> <%# Eval("City") %><br />Τηλ.: <%# Eval("Phone") %></ItemTemplate>
        </asp:FormView>
        <p><asp:Label ID="lbl_payment" runat="server" Text="Πληρωμή: αντικαταβολή." /><br />
            <asp:Label ID="lbl_dispatch_date" runat="server" /></p>
        <asp:ListView ID="lvw_order" runat="server" DataSourceID="sqlds_order_products">
            <LayoutTemplate>
                <table border="1" cellpadding="3"><tr><th>Κωδικός</th><th>Προϊόν</th><th>Τιμή</th><th>Ποσότητα</th><th>Σύνολο</th></tr>
                    <tr id="itemPlaceholder" runat="server" />
                    <tr><td colspan="4">Συνολική αξία</td><td><asp:Label ID="lbl_total_price" runat="server" /></td></tr></table>
            </LayoutTemplate>
            <ItemTemplate>
                <tr><td><%# Eval("Code") %></td><td><%# Eval("Name") %></td><td><%# Eval("Price", "{0:0.00}") %></td>
                    <td><%# Eval("Quantity") %></td><td><%# Eval("TotalPrice", "{0:0.00}") %></td></tr>
            </ItemTemplate>
        </asp:ListView>
        <asp:SqlDataSource ID="sqlds_order" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
            OnSelected="sqlds_order_Selected" SelectCommand="SELECT COALESCE(o.CustomerUserID, '00000000-0000-0000-0000-000000000000') AS CustomerUserID, COALESCE(o.DispatchDate, '2001-01-01') AS DispatchDate, COALESCE(o.CancelDate, '2001-01-01') AS CancelDate FROM (SELECT 1) AS x LEFT JOIN Orders o ON o.ID::text = @ID">
            <SelectParameters>
                <asp:QueryStringParameter Name="ID" QueryStringField="id" />
                <asp:Parameter Name="CustomerUserID" Type="Object" Direction="Output" />
                <asp:Parameter Name="DispatchDate" Type="DateTime" Direction="Output" />
                <asp:Parameter Name="CancelDate" Type="DateTime" Direction="Output" />
            </SelectParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="sqlds_order_products" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
            SelectCommand="SELECT p.Code, p.Name, op.Price, op.Quantity, op.Price * op.Quantity AS TotalPrice FROM OrderProducts op JOIN Products p ON p.ID = op.ProductID WHERE op.OrderID::text = @ID ORDER BY op.ID">
            <SelectParameters>
                <asp:QueryStringParameter Name="ID" QueryStringField="id" />
            </SelectParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="sqlds_order_total" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
            OnSelected="sqlds_order_total_Selected" SelectCommand="SELECT COALESCE(SUM(Price * Quantity), 0) AS TotalPrice FROM OrderProducts WHERE OrderID::text = @ID">
            <SelectParameters>
                <asp:QueryStringParameter Name="ID" QueryStringField="id" />
                <asp:Parameter Name="TotalPrice" Type="Decimal" Direction="Output" />
            </SelectParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="sqlds_customer_address" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
            OnSelecting="sqlds_customer_address_Selecting" SelectCommand="SELECT FullName, Address, City, PostalCode, Phone FROM CustomersAddresses WHERE CustomerUserID = @CustomerUserID">
            <SelectParameters>
                <asp:Parameter Name="CustomerUserID" DbType="Guid" />
            </SelectParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="sqlds_company_address" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
            SelectCommand="SELECT sa.Address, sa.City, sa.PostalCode, sa.Phone FROM StoragesAddresses sa JOIN Orders o ON o.StorageAddressID = sa.ID WHERE o.ID::text = @ID">
            <SelectParameters>
                <asp:QueryStringParameter Name="ID" QueryStringField="id" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
