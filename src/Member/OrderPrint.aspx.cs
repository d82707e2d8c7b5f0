/*
 * Renders one order, chosen by the id query value, as a printable page and opens the browser's
 * print dialog. Page_Load runs the order query first, and its Selected handler stores the owner id
 * and the dispatch and cancel dates in fields. The access check compares the signed-in user with
 * that owner unless the user is an administrator. Only after the check passes are the total,
 * dispatch text and print script set.
 */
using System;
using System.Web.Security;
using FactorySales.Code;

namespace FactorySales.Member
{
    public partial class OrderPrint : System.Web.UI.Page
    {
        /// <summary>
        /// Order owner, taken from an output parameter by sqlds_order_Selected; Guid.Empty until
        /// that query runs.
        /// </summary>
        private System.Guid priv_guid_customer_user_id;
        private decimal priv_d_total_price;
        private DateTime priv_dt_dispatch_date;
        private DateTime priv_dt_cancel_date;

        protected void Page_Load(object sender, EventArgs e)
        {
            MembershipUser msu_user = Membership.GetUser(System.Web.HttpContext.Current.User.Identity.Name);
            int i_order_id = CodeClass.uf_i_QueryStringToInteger(Request, "id");
            // Ids below 1 stop here, so no query runs and no print script is added.
            if (i_order_id < 1) { return; }
            // Must precede the check, because its Selected handler sets the owner id the check
            // compares against.
            sqlds_order.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            bool b_allow = uf_b_AllowOrderPrint(msu_user);
            if (!b_allow)
            {
                lvw_order.Visible = false;
                fvw_customer_address.Visible = false;
                return;
            }
            sqlds_order_total.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            // The label lives in the ListView template and is skipped when absent; a total of 12.5
            // shows as 12.50.
            if (lvw_order.FindControl("lbl_total_price") != null)
            {
                System.Web.UI.WebControls.Label lbl_total_price = (System.Web.UI.WebControls.Label)lvw_order.FindControl("lbl_total_price");
                lbl_total_price.Text = priv_d_total_price.ToString("0.00");
            }
            // Dates not later than 1 January 2001 count as unset; a cancel date wins over a
            // dispatch date, and with neither the waiting text stays.
            DateTime dt_min_date = new System.DateTime(2001, 1, 1, 0, 0, 0);
            String str_dispatch = "Σε αναμονή.";
            if (priv_dt_cancel_date > dt_min_date)
            {
                str_dispatch = "Η παραγγελία ακυρώθηκε.";
            }
            else
            {
                if (priv_dt_dispatch_date > dt_min_date) { str_dispatch = priv_dt_dispatch_date.ToString(); }
            }
            lbl_dispatch_date.Text = "Ημερομηνία αποστολής: " + str_dispatch;
            // Registered only for allowed users, so the print dialog opens once the page loads.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "key", "window.print()", true);
        }

        protected void sqlds_order_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            priv_guid_customer_user_id = (System.Guid)e.Command.Parameters["@CustomerUserID"].Value;
            priv_dt_dispatch_date = (DateTime)e.Command.Parameters["@DispatchDate"].Value;
            priv_dt_cancel_date = (DateTime)e.Command.Parameters["@CancelDate"].Value;
        }

        protected void sqlds_order_total_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            priv_d_total_price = System.Convert.ToDecimal(e.Command.Parameters["@TotalPrice"].Value);
        }

        protected void sqlds_customer_address_Selecting(object sender, System.Web.UI.WebControls.SqlDataSourceSelectingEventArgs e)
        {
            MembershipUser msu_user = Membership.GetUser(System.Web.HttpContext.Current.User.Identity.Name);
            if (msu_user != null)
            {
                System.Guid guid_user_id = (System.Guid)msu_user.ProviderUserKey;
                bool b_allow = uf_b_AllowOrderPrint(msu_user);
                if (b_allow)
                {
                    // Administrators get the order owner's address, others their own; a failed
                    // check leaves the parameter unset.
                    if (System.Web.HttpContext.Current.User.IsInRole("administrator"))
                    {
                        e.Command.Parameters["@CustomerUserID"].Value = priv_guid_customer_user_id;
                    }
                    else
                    {
                        e.Command.Parameters["@CustomerUserID"].Value = guid_user_id;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for administrators or when the user's key equals the stored owner id, and
        /// false for a null user.
        /// </summary>
        private Boolean uf_b_AllowOrderPrint(MembershipUser msu_user)
        {
            Boolean b_return = false;
            if (msu_user == null) { return b_return; }
            System.Guid guid_user_id = (System.Guid)msu_user.ProviderUserKey;
            if (!System.Web.HttpContext.Current.User.IsInRole("administrator"))
            {
                if (guid_user_id != priv_guid_customer_user_id) { return b_return; }
            }
            b_return = true;
            return b_return;
        }
    }
}
