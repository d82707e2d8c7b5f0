<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.DiscountsEntry" Title="Εκπτώσεις" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
  <h2>Εκπτώσεις</h2>
  <asp:Label ID="lbl_message" runat="server" EnableViewState="False" ForeColor="Red" />
  <asp:GridView ID="gvw_discounts" runat="server" DataSourceID="sqlds_discounts" DataKeyNames="ID" AutoGenerateColumns="False"
    AllowPaging="True" SelectedRowStyle-Font-Bold="True" EmptyDataText="Δεν υπάρχουν εγγραφές." OnRowDataBound="gvw_discounts_RowDataBound">
    <Columns>
      <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
      <asp:BoundField DataField="Percentage" HeaderText="Ποσοστό %" />
    </Columns>
  </asp:GridView>
  <asp:SqlDataSource ID="sqlds_discounts" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Percentage FROM Discounts ORDER BY ID" />
  <asp:FormView ID="fvw_discount" runat="server" DataSourceID="sqlds_discount" DataKeyNames="ID"
    OnItemInserted="fvw_discount_ItemInserted" OnItemUpdated="fvw_discount_ItemUpdated" OnItemDeleted="fvw_discount_ItemDeleted">
    <ItemTemplate>
      Ποσοστό %: <%# Eval("Percentage") %><br />
      <asp:Button ID="btn_edit" runat="server" CommandName="Edit" Text="Επεξεργασία" />
      <asp:Button ID="btn_delete" runat="server" CommandName="Delete" Text="Διαγραφή" />
      <asp:Button ID="btn_new" runat="server" CommandName="New" Text="Νέα εγγραφή" />
    </ItemTemplate>
    <EditItemTemplate>
      Ποσοστό %: <asp:TextBox ID="tbx_percentage" runat="server" Text='<%# Bind("Percentage") %>' /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_percentage" Text="*" /><asp:RangeValidator runat="server" ControlToValidate="tbx_percentage" EnableClientScript="False" Type="Double" MinimumValue="0" MaximumValue="100" Text="*" /><br />
      <asp:Button ID="btn_update" runat="server" CommandName="Update" Text="Αποθήκευση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </EditItemTemplate>
    <InsertItemTemplate>
      Ποσοστό %: <asp:TextBox ID="tbx_percentage" runat="server" Text='<%# Bind("Percentage") %>' /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_percentage" Text="*" /><asp:RangeValidator runat="server" ControlToValidate="tbx_percentage" EnableClientScript="False" Type="Double" MinimumValue="0" MaximumValue="100" Text="*" /><br />
      <asp:Button ID="btn_insert" runat="server" CommandName="Insert" Text="Καταχώρηση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </InsertItemTemplate>
  </asp:FormView>
  <asp:SqlDataSource ID="sqlds_discount" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Percentage FROM Discounts WHERE ID = @ID"
    InsertCommand="INSERT INTO Discounts (Percentage) VALUES (@Percentage)"
    UpdateCommand="UPDATE Discounts SET Percentage = @Percentage WHERE ID = @ID"
    DeleteCommand="DELETE FROM Discounts WHERE ID = @ID" OnDeleted="sqlds_discount_Deleted">
    <SelectParameters><asp:ControlParameter Name="ID" ControlID="gvw_discounts" PropertyName="SelectedValue" /></SelectParameters>
    <InsertParameters><asp:Parameter Name="Percentage" Type="Decimal" /></InsertParameters>
    <UpdateParameters><asp:Parameter Name="Percentage" Type="Decimal" /></UpdateParameters>
  </asp:SqlDataSource>
</asp:Content>
