<%@ Page Language="C#" MasterPageFile="~/Administrator/NestedMasterPage.master" AutoEventWireup="true" Inherits="FactorySales.Administrator.ProductCategoriesEntry" Title="Κατηγορίες προϊόντων" %>
<asp:Content ID="cnt_child" ContentPlaceHolderID="ChildContent" runat="server">
  <h2>Κατηγορίες προϊόντων</h2>
  <asp:Label ID="lbl_message" runat="server" EnableViewState="False" ForeColor="Red" />
  <asp:GridView ID="gvw_product_categories" runat="server" DataSourceID="sqlds_product_categories" DataKeyNames="ID" AutoGenerateColumns="False"
    AllowPaging="True" SelectedRowStyle-Font-Bold="True" EmptyDataText="Δεν υπάρχουν εγγραφές." OnRowDataBound="gvw_product_categories_RowDataBound">
    <Columns>
      <asp:CommandField ShowSelectButton="True" SelectText="Επιλογή" />
      <asp:BoundField DataField="Name" HeaderText="Όνομα" />
    </Columns>
  </asp:GridView>
  <asp:SqlDataSource ID="sqlds_product_categories" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Name FROM ProductCategories ORDER BY ID" />
  <asp:FormView ID="fvw_product_category" runat="server" DataSourceID="sqlds_product_category" DataKeyNames="ID"
    OnItemInserted="fvw_product_category_ItemInserted" OnItemUpdated="fvw_product_category_ItemUpdated" OnItemDeleted="fvw_product_category_ItemDeleted">
    <ItemTemplate>
      Όνομα: <%# Eval("Name") %><br />
      <asp:Button ID="btn_edit" runat="server" CommandName="Edit" Text="Επεξεργασία" />
      <asp:Button ID="btn_delete" runat="server" CommandName="Delete" Text="Διαγραφή" />
      <asp:Button ID="btn_new" runat="server" CommandName="New" Text="Νέα εγγραφή" />
    </ItemTemplate>
    <EditItemTemplate>
      Όνομα: <asp:TextBox ID="tbx_name" runat="server" Text='<%# Bind("Name") %>' MaxLength="100" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_name" Text="*" /><br />
      <asp:Button ID="btn_update" runat="server" CommandName="Update" Text="Αποθήκευση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </EditItemTemplate>
    <InsertItemTemplate>
      Όνομα: <asp:TextBox ID="tbx_name" runat="server" Text='<%# Bind("Name") %>' MaxLength="100" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="tbx_name" Text="*" /><br />
      <asp:Button ID="btn_insert" runat="server" CommandName="Insert" Text="Καταχώρηση" />
      <asp:Button ID="btn_cancel" runat="server" CommandName="Cancel" Text="Άκυρο" CausesValidation="False" />
    </InsertItemTemplate>
  </asp:FormView>
  <asp:SqlDataSource ID="sqlds_product_category" runat="server" ConnectionString="<%$ ConnectionStrings:FactorySalesConnectionString %>" ProviderName="Npgsql"
    SelectCommand="SELECT ID, Name FROM ProductCategories WHERE ID = @ID"
    InsertCommand="INSERT INTO ProductCategories (Name) VALUES (@Name)"
    UpdateCommand="UPDATE ProductCategories SET Name = @Name WHERE ID = @ID"
    DeleteCommand="DELETE FROM ProductCategories WHERE ID = @ID" OnDeleted="sqlds_product_category_Deleted">
    <SelectParameters><asp:ControlParameter Name="ID" ControlID="gvw_product_categories" PropertyName="SelectedValue" /></SelectParameters>
  </asp:SqlDataSource>
</asp:Content>
