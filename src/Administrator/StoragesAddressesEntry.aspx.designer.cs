namespace FactorySales.Administrator
{
    public partial class StoragesAddressesEntry
    {
        protected System.Web.UI.WebControls.GridView gvw_storages_addresses;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storages_addresses;
        protected System.Web.UI.WebControls.SqlDataSource sqlds_storage_address;
        protected System.Web.UI.WebControls.FormView fvw_storage_address;
        protected System.Web.UI.WebControls.Label lbl_message;
    }
}
