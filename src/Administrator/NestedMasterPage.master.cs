/*
 * A master page whose load handler is empty, so it adds no server-side behaviour.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class NestedMasterPage : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
