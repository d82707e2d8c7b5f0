/*
 * Checks three prerequisites on every load. After the shared setup it runs three count queries,
 * and their Selected handlers store counts from the @IDCount output parameter. If any count is
 * below one, the grid and form view are disabled and the label lists each empty prerequisite,
 * joined by slashes. Form, grid and delete events are forwarded to shared helpers with the same
 * grid and form view pair.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class StocksEntry : System.Web.UI.Page
    {
        // Δηλωτικές Ιδιωτικές Σταθερές-Μεταβλητές Κλάσης.
        private int priv_i_products_count;
        private int priv_i_discounts_count;
        private int priv_i_storages_count;

        protected void Page_Load(object sender, EventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorPageLoad(this.Page, gvw_stocks, fvw_stock);
            // All three Select calls must finish before the test below, since their Selected
            // handlers are what set the counts; unset counts stay 0.
            sqlds_products_count.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            sqlds_discounts_count.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            sqlds_storages_count.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            if ((priv_i_products_count < 1) || (priv_i_discounts_count < 1) || (priv_i_storages_count < 1))
            {
                gvw_stocks.Enabled = false;
                fvw_stock.Enabled = false;
                string s_message = "Ο πίνακας όψεως και η φόρμα καταχώρησης απενεργοποιήθηκαν μέχρι να εισαχθεί μια εγγραφή";
                // A slash follows each part only when a later part will be added. For example,
                // products 0, discounts 5 and storages 0 give "στα προϊόντα / στις αποθήκες.",
                // because the discounts block is skipped and the storages block adds the last
                // part.
                if (priv_i_products_count < 1)
                {
                    s_message += " στα προϊόντα";
                    if ((priv_i_discounts_count < 1) || (priv_i_storages_count < 1))
                    {
                        s_message += " /";
                    }
                }
                if (priv_i_discounts_count < 1)
                {
                    s_message += " στις εκπτώσεις";
                    if (priv_i_storages_count < 1)
                    {
                        s_message += " /";
                    }
                }
                if (priv_i_storages_count < 1)
                {
                    s_message += " στις αποθήκες";
                }

                lbl_message.Text = s_message + ".";
            }
        }

        protected void fvw_stock_ItemDeleted(object sender, System.Web.UI.WebControls.FormViewDeletedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemDeleted(gvw_stocks, fvw_stock);
        }

        protected void fvw_stock_ItemInserted(object sender, System.Web.UI.WebControls.FormViewInsertedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemInserted(gvw_stocks, fvw_stock);
        }

        protected void fvw_stock_ItemUpdated(object sender, System.Web.UI.WebControls.FormViewUpdatedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemUpdated(gvw_stocks, fvw_stock);
        }

        protected void gvw_stocks_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorGridViewRowDataBound(gvw_stocks, fvw_stock);
        }

        protected void sqlds_stock_Deleted(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorSqlDataSourceDeleted(e, lbl_message);
        }

        protected void sqlds_products_count_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            // The cast needs a boxed int in @IDCount; DBNull or any other type throws
            // InvalidCastException.
            priv_i_products_count = (int)e.Command.Parameters["@IDCount"].Value;
        }

        protected void sqlds_discounts_count_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            priv_i_discounts_count = (int)e.Command.Parameters["@IDCount"].Value;
        }
       
        protected void sqlds_storages_count_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            priv_i_storages_count = (int)e.Command.Parameters["@IDCount"].Value;
        }
    }
}
