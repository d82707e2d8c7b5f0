<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.StoragesEntry" Title="Αποθήκες" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
  <h2>Αποθήκες</h2>
  <asp:Label ID="lbl_message" runat="server" EnableViewState="False" ForeColor="Red" />
  <asp:GridView ID="gvw_storages" runat="server" DataSourceID="sqlds_storages" DataKeyNames="ID" AutoGenerateColumns="False"
    AllowPaging="True" SelectedRowStyle-Font-Bold="True" EmptyDataText="Δεν υπάρχουν εγγραφές." OnRowDataBound="gvw_storages_RowDataBound">
    <Columns>
      <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
      <asp:BoundField DataField="Name" HeaderText="Όνομα" />
      <asp:BoundField DataField="FullAddress" HeaderText="Διεύθυνση" />
    </Columns>
  </asp:GridView>
  <asp:SqlDataSource ID="sqlds_storages" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT s.ID, s.Name, a.Address || ', ' || a.City AS FullAddress FROM Storages s JOIN StoragesAddresses a ON a.ID = s.StorageAddressID ORDER BY s.ID" />
  <asp:FormView ID="fvw_storage" runat="server" DataSourceID="sqlds_storage" DataKeyNames="ID"
    OnItemInserted="fvw_storage_ItemInserted" OnItemUpdated="fvw_storage_ItemUpdated" OnItemDeleted="fvw_storage_ItemDeleted">
    <ItemTemplate>
      Όνομα: <%# Eval("Name") %><br />
      Διεύθυνση: <%# Eval("FullAddress") %><br />
      <asp:Button ID="btn_edit" runat="server" CommandName="Edit" Text="Επεξεργασία" />
      <asp:Button ID="btn_delete" runat="server" CommandName="Delete" Text="Διαγραφή" />
      <asp:Button ID="btn_new" runat="server" CommandName="New" Text="Νέα εγγραφή" />
    </ItemTemplate>
    <EditItemTemplate>
      Όνομα: <asp:TextBox ID="tbx_name" runat="server" Text='<%# Bind("Name") %>' MaxLength="100" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_name" Text="*" /><br />
      Διεύθυνση: <asp:DropDownList ID="ddl_storage_address" runat="server" DataSourceID="sqlds_storage_address" DataTextField="FullAddress" DataValueField="ID" SelectedValue='<%# Bind("StorageAddressID") %>' /><br />
      <asp:Button ID="btn_update" runat="server" CommandName="Update" Text="Αποθήκευση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </EditItemTemplate>
    <InsertItemTemplate>
      Όνομα: <asp:TextBox ID="tbx_name" runat="server" Text='<%# Bind("Name") %>' MaxLength="100" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_name" Text="*" /><br />
      Διεύθυνση: <asp:DropDownList ID="ddl_storage_address" runat="server" DataSourceID="sqlds_storage_address" DataTextField="FullAddress" DataValueField="ID" SelectedValue='<%# Bind("StorageAddressID") %>' /><br />
      <asp:Button ID="btn_insert" runat="server" CommandName="Insert" Text="Καταχώρηση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </InsertItemTemplate>
  </asp:FormView>
  <asp:SqlDataSource ID="sqlds_storage" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT s.ID, s.Name, s.StorageAddressID, a.Address || ', ' || a.City AS FullAddress FROM Storages s JOIN StoragesAddresses a ON a.ID = s.StorageAddressID WHERE s.ID = @ID"
    InsertCommand="INSERT INTO Storages (Name, StorageAddressID) VALUES (@Name, @StorageAddressID::int)"
    UpdateCommand="UPDATE Storages SET Name = @Name, StorageAddressID = @StorageAddressID::int WHERE ID = @ID"
    DeleteCommand="DELETE FROM Storages WHERE ID = @ID" OnDeleted="sqlds_storage_Deleted">
    <SelectParameters><asp:ControlParameter Name="ID" ControlID="gvw_storages" PropertyName="SelectedValue" /></SelectParameters>
  </asp:SqlDataSource>
  <asp:SqlDataSource ID="sqlds_storage_address" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Address || ', ' || City AS FullAddress FROM StoragesAddresses ORDER BY Address" />
  <asp:SqlDataSource ID="sqlds_storage_address_count" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT COUNT(ID)::int AS IDCount FROM StoragesAddresses" OnSelected="sqlds_storage_address_count_Selected">
    <SelectParameters><asp:Parameter Name="IDCount" Type="Int32" Direction="Output" /></SelectParameters>
  </asp:SqlDataSource>
</asp:Content>
