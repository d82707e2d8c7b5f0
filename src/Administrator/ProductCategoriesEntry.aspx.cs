/*
 * Forwards every page event to shared helper methods. Page load, each form view insert, update and
 * delete, and each grid row binding pass the same grid and form view pair. The delete status of
 * the single-record data source is passed to a helper with the message label. The page holds no
 * fields of its own, so the helpers do all the work.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class ProductCategoriesEntry : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, since there is no IsPostBack check here.
            Code.CodeClass.uf_v_AdministratorPageLoad(this.Page, gvw_product_categories, fvw_product_category);
        }

        protected void fvw_product_category_ItemDeleted(object sender, System.Web.UI.WebControls.FormViewDeletedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemDeleted(gvw_product_categories, fvw_product_category);
        }

        protected void fvw_product_category_ItemInserted(object sender, System.Web.UI.WebControls.FormViewInsertedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemInserted(gvw_product_categories, fvw_product_category);
        }

        protected void fvw_product_category_ItemUpdated(object sender, System.Web.UI.WebControls.FormViewUpdatedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemUpdated(gvw_product_categories, fvw_product_category);
        }

        protected void gvw_product_categories_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Called once for each bound row, yet it passes the whole grid rather than the row in
            // e.
            Code.CodeClass.uf_v_AdministratorGridViewRowDataBound(gvw_product_categories, fvw_product_category);
        }

        protected void sqlds_product_category_Deleted(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorSqlDataSourceDeleted(e, lbl_message);
        }
    }
}
