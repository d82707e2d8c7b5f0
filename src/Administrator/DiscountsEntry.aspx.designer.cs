namespace FactorySales.Administrator
{
    public partial class DiscountsEntry
    {
        protected System.Web.UI.WebControls.GridView gvw_discounts;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_discounts;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_discount;
        protected System.Web.UI.WebControls.FormView fvw_discount;
        protected System.Web.UI.WebControls.Label lbl_message;
    }
}
