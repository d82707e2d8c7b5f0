namespace FactorySales.Administrator
{
    public partial class NestedMasterPage
    {
        protected System.Web.UI.WebControls.ContentPlaceHolder ChildContent;
    }
}
