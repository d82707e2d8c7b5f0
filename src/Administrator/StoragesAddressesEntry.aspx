<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.StoragesAddressesEntry" Title="Διευθύνσεις αποθηκών" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
  <h2>Διευθύνσεις αποθηκών</h2>
  <asp:Label ID="lbl_message" runat="server" EnableViewState="False" ForeColor="Red" />
  <asp:GridView ID="gvw_storages_addresses" runat="server" DataSourceID="sqlds_storages_addresses" DataKeyNames="ID" AutoGenerateColumns="False"
    AllowPaging="True" SelectedRowStyle-Font-Bold="True" EmptyDataText="Δεν υπάρχουν εγγραφές." OnRowDataBound="gvw_storages_addresses_RowDataBound">
    <Columns>
      <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
      <asp:BoundField DataField="Address" HeaderText="Διεύθυνση" />
      <asp:BoundField DataField="City" HeaderText="Πόλη" />
      <asp:BoundField DataField="PostalCode" HeaderText="Τ.Κ." />
      <asp:BoundField DataField="Phone" HeaderText="Τηλέφωνο" />
    </Columns>
  </asp:GridView>
  <asp:SqlDataSource ID="sqlds_storages_addresses" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Address, City, PostalCode, Phone FROM StoragesAddresses ORDER BY ID" />
  <asp:FormView ID="fvw_storage_address" runat="server" DataSourceID="sqlds_storage_address" DataKeyNames="ID"
    OnItemInserted="fvw_storage_address_ItemInserted" OnItemUpdated="fvw_storage_address_ItemUpdated" OnItemDeleted="fvw_storage_address_ItemDeleted">
    <ItemTemplate>
      <%# Eval("Address") %>, <%# Eval("City") %> <%# Eval("PostalCode") %>, τηλ. <%# Eval("Phone") %><br />
      <asp:Button ID="btn_edit" runat="server" CommandName="Edit" Text="Επεξεργασία" />
      <asp:Button ID="btn_delete" runat="server" CommandName="Delete" Text="Διαγραφή" />
      <asp:Button ID="btn_new" runat="server" CommandName="New" Text="Νέα εγγραφή" />
    </ItemTemplate>
    <EditItemTemplate>
      Διεύθυνση: <asp:TextBox ID="tbx_address" runat="server" Text='<%# Bind("Address") %>' MaxLength="200" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_address" Text="*" />
      Πόλη: <asp:TextBox ID="tbx_city" runat="server" Text='<%# Bind("City") %>' MaxLength="100" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_city" Text="*" />
      Τ.Κ.: <asp:TextBox ID="tbx_postal_code" runat="server" Text='<%# Bind("PostalCode") %>' MaxLength="10" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_postal_code" Text="*" />
      Τηλέφωνο: <asp:TextBox ID="tbx_phone" runat="server" Text='<%# Bind("Phone") %>' MaxLength="20" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_phone" Text="*" /><br />
      <asp:Button ID="btn_update" runat="server" CommandName="Update" Text="Αποθήκευση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </EditItemTemplate>
    <InsertItemTemplate>
      Διεύθυνση: <asp:TextBox ID="tbx_address" runat="server" Text='<%# Bind("Address") %>' MaxLength="200" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_address" Text="*" />
      Πόλη: <asp:TextBox ID="tbx_city" runat="server" Text='<%# Bind("City") %>' MaxLength="100" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_city" Text="*" />
      Τ.Κ.: <asp:TextBox ID="tbx_postal_code" runat="server" Text='<%# Bind("PostalCode") %>' MaxLength="10" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_postal_code" Text="*" />
      Τηλέφωνο: <asp:TextBox ID="tbx_phone" runat="server" Text='<%# Bind("Phone") %>' MaxLength="20" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_phone" Text="*" /><br />
      <asp:Button ID="btn_insert" runat="server" CommandName="Insert" Text="Καταχώρηση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </InsertItemTemplate>
  </asp:FormView>
  <asp:SqlDataSource ID="sqlds_storage_address" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Address, City, PostalCode, Phone FROM StoragesAddresses WHERE ID = @ID"
    InsertCommand="INSERT INTO StoragesAddresses (Address, City, PostalCode, Phone) VALUES (@Address, @City, @PostalCode, @Phone)"
    UpdateCommand="UPDATE StoragesAddresses SET Address = @Address, City = @City, PostalCode = @PostalCode, Phone = @Phone WHERE ID = @ID"
    DeleteCommand="DELETE FROM StoragesAddresses WHERE ID = @ID" OnDeleted="sqlds_storage_address_Deleted">
    <SelectParameters><asp:ControlParameter Name="ID" ControlID="gvw_storages_addresses" PropertyName="SelectedValue" /></SelectParameters>
  </asp:SqlDataSource>
</asp:Content>
