<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="FactorySales.Member.Orders" Title="Οι παραγγελίες μου" %>
<asp:Content ID="cnt_main" ContentPlaceHolderID="MainContent" runat="server">
    <h2>Οι παραγγελίες μου</h2>
    <asp:GridView ID="gvw_orders" runat="server" DataSourceID="sqlds_orders" DataKeyNames="ID" AutoGenerateColumns="false"
        AllowPaging="true" PageSize="20" EmptyDataText="Δεν υπάρχουν παραγγελίες.">
        <Columns>
            <asp:CommandField ShowSelectButton="true" SelectText="Επιλογή" />
            <asp:BoundField DataField="ID" HeaderText="Αριθμός" />
            <asp:BoundField DataField="SubmitDate" HeaderText="Υποβολή" />
            <asp:BoundField DataField="Status" HeaderText="Κατάσταση" />
        </Columns>
    </asp:GridView>
    <asp:ListView ID="lvw_order" runat="server" DataSourceID="sqlds_order" OnDataBound="lvw_order_DataBound">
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
    <asp:SqlDataSource ID="sqlds_orders" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        OnSelecting="sqlds_orders_Selecting"
        SelectCommand="SELECT ID, SubmitDate, CASE WHEN CancelDate >= SubmitDate THEN 'Ακυρώθηκε' WHEN CompleteDate >= SubmitDate THEN 'Ολοκληρώθηκε' ELSE 'Σε εξέλιξη' END AS Status FROM Orders WHERE CustomerUserID = @CustomerUserID ORDER BY ID DESC">
        <SelectParameters>
            <asp:Parameter Name="CustomerUserID" DbType="Guid" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="sqlds_order" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
        SelectCommand="SELECT p.Code, p.Name, op.Price, op.Quantity, op.Price * op.Quantity AS TotalPrice, op.Preorder FROM OrderProducts op JOIN Products p ON p.ID = op.ProductID WHERE op.OrderID = @OrderID ORDER BY op.ID">
        <SelectParameters>
            <asp:ControlParameter Name="OrderID" ControlID="gvw_orders" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
