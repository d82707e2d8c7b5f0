<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.PricingUnitsEntry" Title="Μονάδες τιμολόγησης" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
  <h2>Μονάδες τιμολόγησης</h2>
  <asp:Label ID="lbl_message" runat="server" EnableViewState="False" ForeColor="Red" />
  <asp:GridView ID="gvw_pricing_units" runat="server" DataSourceID="sqlds_pricing_units" DataKeyNames="ID" AutoGenerateColumns="False"
    AllowPaging="True" SelectedRowStyle-Font-Bold="True" EmptyDataText="Δεν υπάρχουν εγγραφές." OnRowDataBound="gvw_pricing_units_RowDataBound">
    <Columns>
      <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
      <asp:BoundField DataField="Name" HeaderText="Όνομα" />
    </Columns>
  </asp:GridView>
  <asp:SqlDataSource ID="sqlds_pricing_units" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Name FROM PricingUnits ORDER BY ID" />
  <asp:FormView ID="fvw_pricing_unit" runat="server" DataSourceID="sqlds_pricing_unit" DataKeyNames="ID"
    OnItemInserted="fvw_pricing_unit_ItemInserted" OnItemUpdated="fvw_pricing_unit_ItemUpdated" OnItemDeleted="fvw_pricing_unit_ItemDeleted">
    <ItemTemplate>
      Όνομα: <%# Eval("Name") %><br />
      <asp:Button ID="btn_edit" runat="server" CommandName="Edit" Text="Επεξεργασία" />
      <asp:Button ID="btn_delete" runat="server" CommandName="Delete" Text="Διαγραφή" />
      <asp:Button ID="btn_new" runat="server" CommandName="New" Text="Νέα εγγραφή" />
    </ItemTemplate>
    <EditItemTemplate>
      Όνομα: <asp:TextBox ID="tbx_name" runat="server" Text='<%# Bind("Name") %>' MaxLength="50" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_name" Text="*" /><br />
      <asp:Button ID="btn_update" runat="server" CommandName="Update" Text="Αποθήκευση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </EditItemTemplate>
    <InsertItemTemplate>
      Όνομα: <asp:TextBox ID="tbx_name" runat="server" Text='<%# Bind("Name") %>' MaxLength="50" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_name" Text="*" /><br />
      <asp:Button ID="btn_insert" runat="server" CommandName="Insert" Text="Καταχώρηση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </InsertItemTemplate>
  </asp:FormView>
  <asp:SqlDataSource ID="sqlds_pricing_unit" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Name FROM PricingUnits WHERE ID = @ID"
    InsertCommand="INSERT INTO PricingUnits (Name) VALUES (@Name)"
    UpdateCommand="UPDATE PricingUnits SET Name = @Name WHERE ID = @ID"
    DeleteCommand="DELETE FROM PricingUnits WHERE ID = @ID" OnDeleted="sqlds_pricing_unit_Deleted">
    <SelectParameters><asp:ControlParameter Name="ID" ControlID="gvw_pricing_units" PropertyName="SelectedValue" /></SelectParameters>
  </asp:SqlDataSource>
</asp:Content>
