namespace FactorySales.Administrator
{
    public partial class Orders
    {
        protected System.Web.UI.WebControls.GridView gvw_orders;
        protected System.Web.UI.WebControls.ListView lvw_order_products;
        protected System.Web.UI.WebControls.HyperLink hlnk_print_order;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_orders;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_order;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_order_status;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_order_status_cancel;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storage_address;
        protected System.Web.UI.WebControls.Label lbl_storage_address;
        protected System.Web.UI.WebControls.DropDownList ddl_storage_address;
        protected System.Web.UI.WebControls.CheckBoxList cbxl_order_status;
        protected System.Web.UI.WebControls.Button btn_order_status;
        protected System.Web.UI.WebControls.Button btn_cancel;
    }
}
