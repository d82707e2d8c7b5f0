namespace FactorySales.Administrator
{
    public partial class ProductCategoriesEntry
    {
        protected System.Web.UI.WebControls.GridView gvw_product_categories;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_product_categories;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_product_category;
        protected System.Web.UI.WebControls.FormView fvw_product_category;
        protected System.Web.UI.WebControls.Label lbl_message;
    }
}
