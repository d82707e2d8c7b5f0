/*
 * Hands every event on this page to shared helper methods. Page load, each form view insert,
 * update and delete, and each grid row binding all pass the same grid and form view pair. The
 * delete status of the single-record data source goes to a helper together with the message label.
 * The page keeps no state of its own.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class DiscountsEntry : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, because nothing here checks IsPostBack.
            Code.CodeClass.uf_v_AdministratorPageLoad(this.Page, gvw_discounts, fvw_discount);
        }

        protected void fvw_discount_ItemDeleted(object sender, System.Web.UI.WebControls.FormViewDeletedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemDeleted(gvw_discounts, fvw_discount);
        }

        protected void fvw_discount_ItemInserted(object sender, System.Web.UI.WebControls.FormViewInsertedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemInserted(gvw_discounts, fvw_discount);
        }

        protected void fvw_discount_ItemUpdated(object sender, System.Web.UI.WebControls.FormViewUpdatedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemUpdated(gvw_discounts, fvw_discount);
        }

        protected void gvw_discounts_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Fires once per bound row, yet passes the whole grid rather than the row carried in
            // e.
            Code.CodeClass.uf_v_AdministratorGridViewRowDataBound(gvw_discounts, fvw_discount);
        }

        protected void sqlds_discount_Deleted(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorSqlDataSourceDeleted(e, lbl_message);
        }
    }
}
