/*
 * Routes all of this page's events to shared helper methods. Page load, each form view insert,
 * update and delete, and each grid row binding hand over the same grid and form view pair. The
 * delete status of the single-record data source goes to a helper along with the message label.
 * The page holds no fields, so all behaviour lives in those helpers.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class PricingUnitsEntry : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, because nothing here checks IsPostBack.
            Code.CodeClass.uf_v_AdministratorPageLoad(this.Page, gvw_pricing_units, fvw_pricing_unit);
        }

        protected void fvw_pricing_unit_ItemDeleted(object sender, System.Web.UI.WebControls.FormViewDeletedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemDeleted(gvw_pricing_units, fvw_pricing_unit);
        }

        protected void fvw_pricing_unit_ItemInserted(object sender, System.Web.UI.WebControls.FormViewInsertedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemInserted(gvw_pricing_units, fvw_pricing_unit);
        }

        protected void fvw_pricing_unit_ItemUpdated(object sender, System.Web.UI.WebControls.FormViewUpdatedEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorFormViewItemUpdated(gvw_pricing_units, fvw_pricing_unit);
        }

        protected void gvw_pricing_units_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Fires once per bound row but passes the whole grid, not the row in e.
            Code.CodeClass.uf_v_AdministratorGridViewRowDataBound(gvw_pricing_units, fvw_pricing_unit);
        }

        protected void sqlds_pricing_unit_Deleted(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            Code.CodeClass.uf_v_AdministratorSqlDataSourceDeleted(e, lbl_message);
        }
    }
}
