/*
 * Runs the shared setup on every load, then two count queries whose Selected handlers store counts
 * read from the @IDCount output parameter. If either count is below one, the grid and form view
 * are disabled and the label names each empty prerequisite. Form, grid and delete events are
 * forwarded to shared helpers with the same grid and form view pair.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class ProductsEntry : System.Web.UI.Page
    {
        // Δηλωτικές Ιδιωτικές Σταθερές-Μεταβλητές Κλάσης.
        private int priv_i_pricing_units_count;
        private int priv_i_product_categories_count;

        protected void Page_Load(object sender, EventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorPageLoad(this.Page, gvw_products, fvw_product);
            // These Select calls must come before the test below. They raise the Selected handlers
            // that fill the counts, which otherwise stay 0 and would disable the page.
            sqlds_pricing_units_count.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            sqlds_product_categories_count.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            if ((priv_i_pricing_units_count < 1) || (priv_i_product_categories_count < 1))
            {
                gvw_products.Enabled = false;
                fvw_product.Enabled = false;
                string s_message = "Ο πίνακας όψεως και η φόρμα καταχώρησης απενεργοποιήθηκαν μέχρι να εισαχθεί μια εγγραφή";
                // The slash is added only when the categories part follows. For example, with both
                // counts at 0 the label ends "στις μονάδες τιμολόγησης / στις κατηγορίες
                // προϊόντων.", and with only categories at 0 it ends "στις κατηγορίες προϊόντων.".
                if (priv_i_pricing_units_count < 1)
                {
                    s_message += " στις μονάδες τιμολόγησης";
                    if (priv_i_product_categories_count < 1)
                    {
                        s_message += " /";
                    }
                }
                if (priv_i_product_categories_count < 1)
                {
                    s_message += " στις κατηγορίες προϊόντων";
                }

                lbl_message.Text = s_message + ".";
            }
        }

        protected void fvw_product_ItemDeleted(object sender, System.Web.UI.WebControls.FormViewDeletedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemDeleted(gvw_products, fvw_product);
        }

        protected void fvw_product_ItemInserted(object sender, System.Web.UI.WebControls.FormViewInsertedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemInserted(gvw_products, fvw_product);
        }

        protected void fvw_product_ItemUpdated(object sender, System.Web.UI.WebControls.FormViewUpdatedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemUpdated(gvw_products, fvw_product);
        }

        protected void gvw_products_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorGridViewRowDataBound(gvw_products, fvw_product);
        }

        protected void sqlds_product_Deleted(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorSqlDataSourceDeleted(e, lbl_message);
        }

        protected void sqlds_pricing_units_count_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            // The cast needs the output parameter to hold a boxed int; a DBNull or any other type
            // throws InvalidCastException.
            priv_i_pricing_units_count = (int)e.Command.Parameters["@IDCount"].Value;
        }

        protected void sqlds_product_categories_count_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            priv_i_product_categories_count = (int)e.Command.Parameters["@IDCount"].Value;
        }
    }
}
