namespace FactorySales.Administrator
{
    public partial class StoragesEntry
    {
        protected System.Web.UI.WebControls.GridView gvw_storages;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storages;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storage;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storage_address;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storage_address_count;
        protected System.Web.UI.WebControls.FormView fvw_storage;
        protected System.Web.UI.WebControls.Label lbl_message;
    }
}
