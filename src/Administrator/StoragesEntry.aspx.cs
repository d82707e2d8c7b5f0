/*
 * Blocks storage entry until a storage address exists. On every load it runs the shared setup,
 * then a count query whose Selected handler stores the @IDCount output parameter. A count below
 * one disables the grid and form view and sets a fixed message on the label. Form, grid and delete
 * events are forwarded to shared helpers with the same grid and form view pair.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class StoragesEntry : System.Web.UI.Page
    {
        // Δηλωτικές Ιδιωτικές Σταθερές-Μεταβλητές Κλάσης.
        private int priv_i_storage_address_count;

        protected void Page_Load(object sender, EventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorPageLoad(this.Page, gvw_storages, fvw_storage);
            // Must run before the test below: it raises the Selected handler that sets the count,
            // which otherwise stays 0 and would always disable the page.
            sqlds_storage_address_count.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            if (priv_i_storage_address_count < 1)
            {
                // Disabling happens on every load while the count is zero, so it holds across
                // postbacks until an address is added.
                gvw_storages.Enabled = false;
                fvw_storage.Enabled = false;
                lbl_message.Text = "Ο πίνακας όψεως και η φόρμα καταχώρησης απενεργοποιήθηκαν μέχρι να εισαχθεί μια εγγραφή στις διευθύνσεις αποθηκών.";
            }
        }

        protected void fvw_storage_ItemDeleted(object sender, System.Web.UI.WebControls.FormViewDeletedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemDeleted(gvw_storages, fvw_storage);
        }

        protected void fvw_storage_ItemInserted(object sender, System.Web.UI.WebControls.FormViewInsertedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemInserted(gvw_storages, fvw_storage);
        }

        protected void fvw_storage_ItemUpdated(object sender, System.Web.UI.WebControls.FormViewUpdatedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemUpdated(gvw_storages, fvw_storage);
        }

        protected void gvw_storages_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorGridViewRowDataBound(gvw_storages, fvw_storage);
        }

        protected void sqlds_storage_Deleted(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorSqlDataSourceDeleted(e, lbl_message);
        }

        protected void sqlds_storage_address_count_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            // The cast needs a boxed int in @IDCount; DBNull or any other type throws
            // InvalidCastException.
            priv_i_storage_address_count = (int)e.Command.Parameters["@IDCount"].Value;
        }
    }
}
