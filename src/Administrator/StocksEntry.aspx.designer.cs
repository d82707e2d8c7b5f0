namespace FactorySales.Administrator
{
    public partial class StocksEntry
    {
        protected System.Web.UI.WebControls.GridView gvw_stocks;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_stocks;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_stock;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_products;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_discounts;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storages;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_products_count;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_discounts_count;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storages_count;
        protected System.Web.UI.WebControls.FormView fvw_stock;
        protected System.Web.UI.WebControls.Label lbl_message;
    }
}
