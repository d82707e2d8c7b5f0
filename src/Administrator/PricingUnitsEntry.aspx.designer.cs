namespace FactorySales.Administrator
{
    public partial class PricingUnitsEntry
    {
        protected System.Web.UI.WebControls.GridView gvw_pricing_units;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_pricing_units;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_pricing_unit;
        protected System.Web.UI.WebControls.FormView fvw_pricing_unit;
        protected System.Web.UI.WebControls.Label lbl_message;
    }
}
