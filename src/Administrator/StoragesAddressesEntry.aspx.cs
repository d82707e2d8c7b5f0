/*
 * Passes every page event to shared helper methods. Page load, each form view insert, update and
 * delete, and each grid row binding hand over the same grid and form view pair. The delete status
 * of the single-record data source is sent with the message label. The page keeps no fields of its
 * own, so the helpers hold all the behaviour.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class StoragesAddressesEntry : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, because nothing here checks IsPostBack.
            Code.CodeClass.uf_v_AdministratorPageLoad(this.Page, gvw_storages_addresses, fvw_storage_address);
        }

        protected void fvw_storage_address_ItemDeleted(object sender, System.Web.UI.WebControls.FormViewDeletedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemDeleted(gvw_storages_addresses, fvw_storage_address);
        }

        protected void fvw_storage_address_ItemInserted(object sender, System.Web.UI.WebControls.FormViewInsertedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemInserted(gvw_storages_addresses, fvw_storage_address);
        }

        protected void fvw_storage_address_ItemUpdated(object sender, System.Web.UI.WebControls.FormViewUpdatedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemUpdated(gvw_storages_addresses, fvw_storage_address);
        }

        protected void gvw_storages_addresses_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Fires once per bound row but hands over the whole grid, not the row in e.
            Code.CodeClass.uf_v_AdministratorGridViewRowDataBound(gvw_storages_addresses, fvw_storage_address);
        }

        protected void sqlds_storage_address_Deleted(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorSqlDataSourceDeleted(e, lbl_message);
        }
    }
}
