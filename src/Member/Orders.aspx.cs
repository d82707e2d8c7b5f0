/*
 * Lists the signed-in member's orders and keeps a print link pointing at the selected order.
 */
using System;
using System.Web;
using System.Web.Security;
using FactorySales.Code;

namespace FactorySales.Member
{
    public partial class Orders : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void sqlds_orders_Selecting(object sender, System.Web.UI.WebControls.SqlDataSourceSelectingEventArgs e)
        {
            MembershipUser msu_user = Membership.GetUser(System.Web.HttpContext.Current.User.Identity.Name);
            if (msu_user != null)
            {
                System.Guid guid_user_id = (System.Guid)msu_user.ProviderUserKey;
                // Limits the list to the current user; with no user found the parameter is left as
                // it was.
                e.Command.Parameters["@CustomerUserID"].Value = guid_user_id;
            }
        }

        /// <summary>
        /// Rebuilds the print link from the grid after the order detail binds.
        /// </summary>
        protected void lvw_order_DataBound(object sender, EventArgs e)
        {
            CodeClass.uf_v_CreateOrderPrintHyperLink(gvw_orders, hlnk_print_order);
        }
    }
}
