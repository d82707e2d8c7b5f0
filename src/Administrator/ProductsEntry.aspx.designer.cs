namespace FactorySales.Administrator
{
    public partial class ProductsEntry
    {
        protected System.Web.UI.WebControls.GridView gvw_products;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_products;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_product;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_pricing_units;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_product_categories;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_pricing_units_count;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_product_categories_count;
        protected System.Web.UI.WebControls.FormView fvw_product;
        protected System.Web.UI.WebControls.Label lbl_message;
    }
}
