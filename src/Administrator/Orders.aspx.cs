/*
 * Tracks an order's progress through four steps. Selecting an order in the grid loads its dates
 * from a SQL data source's output parameters into per-request fields. Those fields drive a
 * four-item checkbox list and the update and cancel buttons. Every handler that reads the fields
 * first calls Select, and the matching Selected handler fills them, since nothing carries them
 * across postbacks. The update button writes the new step dates, plus a completion date once all
 * four steps hold, and the cancel button writes only a cancel date through a second data source.
 */
namespace FactorySales.Administrator
{
    using System;

    public partial class Orders : System.Web.UI.Page
    {
        // Δηλωτικές Ιδιωτικές Σταθερές-Μεταβλητές Κλάσης.
        private bool priv_b_collect;
        /// <summary>
        /// These fields, together with the collect flag above, last for one request and are filled
        /// only by the two Selected handlers; read before a Select, they hold false or
        /// DateTime.MinValue.
        /// </summary>
        private bool priv_b_pricing;
        private bool priv_b_dispatch;
        private bool priv_b_delivery;
        private bool priv_b_cancel;
        private bool priv_b_complete;
        /// <summary>
        /// The submit date is the baseline: every step, cancel and completion flag comes from
        /// comparing its own date with this one.
        /// </summary>
        private DateTime priv_dt_submit_date;
        private DateTime priv_dt_collect_date;
        private DateTime priv_dt_pricing_date;
        private DateTime priv_dt_dispatch_date;
        private DateTime priv_dt_delivery_date;
        private DateTime priv_dt_cancel_date;
        private DateTime priv_dt_complete_date;

        // Συμπεριφορές.
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reloads the newly selected order, locks the controls when it is complete or cancelled,
        /// then lets the helper set the items in the order collect, pricing, dispatch, delivery,
        /// each from its own flag.
        /// </summary>
        protected void gvw_orders_SelectedIndexChanged(object sender, EventArgs e)
        {
            sqlds_order_status.Select(System.Web.UI.DataSourceSelectArguments.Empty); // Κοινή για τα τέσσερα βήματα.
            // The lock follows the newly selected order, not the one shown before it.
            cbxl_order_status.Enabled = btn_order_status.Enabled = btn_cancel.Enabled = !(priv_b_complete || priv_b_cancel);

            // Βήμα 2ον.

            if (cbxl_order_status.Items.Count < 4)
            {
                // The fixed indexes 0 to 3 below would throw with fewer items, so the list is left
                // as it is.
                return;
            }

            Code.CodeClass.uf_v_CheckboxDateTimeControl(cbxl_order_status.Items[0], priv_b_collect);
            Code.CodeClass.uf_v_CheckboxDateTimeControl(cbxl_order_status.Items[1], priv_b_pricing);
            Code.CodeClass.uf_v_CheckboxDateTimeControl(cbxl_order_status.Items[2], priv_b_dispatch);
            Code.CodeClass.uf_v_CheckboxDateTimeControl(cbxl_order_status.Items[3], priv_b_delivery);
        }

        /// <summary>
        /// Raised by sqlds_order_status.Select. It reads all seven dates from the command's output
        /// parameters through their string forms, then derives the six flags. A DBNull value turns
        /// into an empty string before conversion.
        /// </summary>
        protected void sqlds_order_status_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            priv_dt_submit_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@SubmitDate"].Value.ToString());
            priv_dt_collect_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@CollectDate"].Value.ToString());
            priv_dt_pricing_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@PricingDate"].Value.ToString());
            priv_dt_dispatch_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@DispatchDate"].Value.ToString());
            priv_dt_delivery_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@DeliveryDate"].Value.ToString());
            priv_dt_cancel_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@CancelDate"].Value.ToString());
            priv_dt_complete_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@CompleteDate"].Value.ToString());
            priv_b_collect = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(priv_dt_collect_date, priv_dt_submit_date);
            priv_b_pricing = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(priv_dt_pricing_date, priv_dt_submit_date);
            priv_b_dispatch = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(priv_dt_dispatch_date, priv_dt_submit_date);
            priv_b_delivery = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(priv_dt_delivery_date, priv_dt_submit_date);
            priv_b_cancel = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(priv_dt_cancel_date, priv_dt_submit_date);
            priv_b_complete = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(priv_dt_complete_date, priv_dt_submit_date);
        }

        /// <summary>
        /// Reloads the stored status and reapplies the lock, then makes the ticks cumulative, so a
        /// later step pulls in every earlier one.
        /// </summary>
        protected void cbxl_order_status_SelectedIndexChanged(object sender, EventArgs e)
        {
            sqlds_order_status.Select(System.Web.UI.DataSourceSelectArguments.Empty); // Κοινή για τα τέσσερα βήματα.

            // Βήμα 2ον.

            if ((priv_b_complete) || (priv_b_cancel))
            {
                cbxl_order_status.Enabled = false;
                btn_order_status.Enabled = false;
                btn_cancel.Enabled = false;
            }
            else
            {
                cbxl_order_status.Enabled = true;
                // Reached only when neither flag is set, so both buttons are enabled along with
                // the list.
                if ((!priv_b_complete) && (!priv_b_cancel))
                {
                    btn_order_status.Enabled = true;
                    btn_cancel.Enabled = true;
                }
            }

            // Βήμα 3ον.

            if (cbxl_order_status.Items.Count < 4)
            {
                return;
            }

            // The checks run from the last step down and stop at the first ticked one, so the
            // highest ticked step decides. For example, ticking dispatch (item 2) with delivery
            // clear also ticks collect and pricing. Unticking collect while pricing stays ticked
            // ticks collect again.
            if (cbxl_order_status.Items[3].Selected)
            {
                cbxl_order_status.Items[0].Selected = true;
                cbxl_order_status.Items[1].Selected = true;
                cbxl_order_status.Items[2].Selected = true;

                return;
            }
            if (cbxl_order_status.Items[2].Selected)
            {
                cbxl_order_status.Items[0].Selected = true;
                cbxl_order_status.Items[1].Selected = true;

                return;
            }
            if (cbxl_order_status.Items[1].Selected)
            {
                cbxl_order_status.Items[0].Selected = true;

                return;
            }
        }

        /// <summary>
        /// Saves the ticks. It reloads the stored dates, builds each step's new date from its tick,
        /// stored date and the current time, and recomputes the flags. It stamps completion when
        /// all four flags hold, writes everything as strings through the update command, and
        /// rebinds the grid.
        /// </summary>
        protected void btn_order_status_Click(object sender, EventArgs e)
        {
            DateTime dt_presetvalue, dt_now;
            DateTime dt_collectnew, dt_pricingnew, dt_dispatchnew, dt_deliverynew, dt_completenew;
            string s_collect, s_pricing, s_dispatch, s_delivery, s_complete;

            // With no storage address to choose, nothing is saved; this check comes before the
            // Select, so no query runs either.
            if (ddl_storage_address.Items.Count < 1)
            {
                return;
            }

            sqlds_order_status.Select(System.Web.UI.DataSourceSelectArguments.Empty); // Κοινή για τα τέσσερα βήματα.
                                                                                      // Βήμα 2ον.

            if ((priv_b_complete) || (priv_b_cancel) || (cbxl_order_status.Items.Count < 4))
            {
                // A completed or cancelled order is never rewritten, and the four step items must
                // exist for the indexing below.
                return;
            }

            // Αρχικοποίηση Τοπικών Δυναμικών Σταθερών-Μεταβλητών.
            dt_presetvalue = new DateTime(2001, 01, 01, 00, 00, 00); // Χειρόγραφη-Σταθερή Τιμή σε περίπτωση ανεκτίμητης Ημερομηνίας-Ώρας.
            // One timestamp goes to every step and to the completion date, so all values taken
            // from it in one click are equal.
            dt_now = System.DateTime.Now;
            dt_collectnew = Code.CodeClass.uf_dt_SetDateTimeByListItemSelection(cbxl_order_status.Items[0].Selected, priv_dt_collect_date, dt_now);
            dt_pricingnew = Code.CodeClass.uf_dt_SetDateTimeByListItemSelection(cbxl_order_status.Items[1].Selected, priv_dt_pricing_date, dt_now);
            dt_dispatchnew = Code.CodeClass.uf_dt_SetDateTimeByListItemSelection(cbxl_order_status.Items[2].Selected, priv_dt_dispatch_date, dt_now);
            dt_deliverynew = Code.CodeClass.uf_dt_SetDateTimeByListItemSelection(cbxl_order_status.Items[3].Selected, priv_dt_delivery_date, dt_now);
            // The flags are rebuilt from the new dates rather than the stored ones, so the
            // completion test below sees this click's ticks.
            priv_b_collect = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(dt_collectnew, priv_dt_submit_date);
            priv_b_pricing = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(dt_pricingnew, priv_dt_submit_date);
            priv_b_dispatch = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(dt_dispatchnew, priv_dt_submit_date);
            priv_b_delivery = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(dt_deliverynew, priv_dt_submit_date);
            // Stays DateTime.MinValue unless all four flags hold, and it reaches the string helper
            // with the preset as the second argument.
            dt_completenew = new DateTime(); // Μεταβλητή που τίθεται
                                             // μόνο την ημερομηνία ενταυτώ με το πέρας όλων των βημάτων (εάν (priv_b_complete)).
            if (priv_b_collect && priv_b_pricing && priv_b_dispatch && priv_b_delivery)
            {
                dt_completenew = dt_now;
                // A completed order locks, as when it is selected again.
                cbxl_order_status.Enabled = btn_order_status.Enabled = btn_cancel.Enabled = false;
                // SelectedIndex is -1 when nothing is chosen. The parameter is set again below on
                // every save, so in the end it holds the dropdown's selected value.
                if (ddl_storage_address.SelectedIndex > -1)
                {
                    sqlds_order_status.UpdateParameters["StorageAddressID"].DefaultValue = ddl_storage_address.SelectedValue;
                }
            }
            s_collect = Code.CodeClass.uf_s_DateTimeToString(dt_collectnew, dt_presetvalue);
            s_pricing = Code.CodeClass.uf_s_DateTimeToString(dt_pricingnew, dt_presetvalue);
            s_dispatch = Code.CodeClass.uf_s_DateTimeToString(dt_dispatchnew, dt_presetvalue);
            s_delivery = Code.CodeClass.uf_s_DateTimeToString(dt_deliverynew, dt_presetvalue);
            s_complete = Code.CodeClass.uf_s_DateTimeToString(dt_completenew, dt_presetvalue);

            // Ενημέρωση Βάσης και εξαγωγή νέων τιμών.

            sqlds_order_status.UpdateParameters["CollectDate"].DefaultValue = s_collect;
            sqlds_order_status.UpdateParameters["PricingDate"].DefaultValue = s_pricing;
            sqlds_order_status.UpdateParameters["DispatchDate"].DefaultValue = s_dispatch;
            sqlds_order_status.UpdateParameters["DeliveryDate"].DefaultValue = s_delivery;
            // DateTime.ToString uses the server's current culture, so the format of this string
            // depends on that culture.
            sqlds_order_status.UpdateParameters["CancelDate"].DefaultValue = dt_presetvalue.ToString(); // Μπορεί να ενημερωθεί μόνο στην ακύρωση.
            sqlds_order_status.UpdateParameters["CompleteDate"].DefaultValue = s_complete;
            sqlds_order_status.UpdateParameters["StorageAddressID"].DefaultValue = ddl_storage_address.SelectedValue; // Μπορεί να ενημερωθεί μόνο στην ολοκλήρωση).
            // Runs the update command with the parameter values set above, then rebinds the order
            // grid.
            sqlds_order_status.Update();
            gvw_orders.DataBind();
        }

        /// <summary>
        /// Loads only the submit and cancel dates, through a separate data source, and locks the
        /// controls. It writes the current time as the cancel date unless the order is already
        /// cancelled.
        /// </summary>
        protected void btn_cancel_Click(object sender, EventArgs e)
        {
            // Only priv_b_cancel is refreshed here; the other flags keep their per-request default
            // of false.
            sqlds_order_status_cancel.Select(System.Web.UI.DataSourceSelectArguments.Empty);
            // A cancelled order locks, as when it is selected again.
            cbxl_order_status.Enabled = btn_order_status.Enabled = btn_cancel.Enabled = false;

            // The lock above still applies when the order is already cancelled, but no second
            // cancel date is written.
            if (priv_b_cancel)
            {
                return;
            }

            DateTime dt_cancelnew = DateTime.Now;

            sqlds_order_status_cancel.UpdateParameters["CancelDate"].DefaultValue = dt_cancelnew.ToString();
            sqlds_order_status_cancel.Update();
            gvw_orders.DataBind();
        }

        /// <summary>
        /// Raised by the cancel data source's Select; it fills just the two dates needed for the
        /// cancel flag.
        /// </summary>
        protected void sqlds_order_status_cancel_Selected(object sender, System.Web.UI.WebControls.SqlDataSourceStatusEventArgs e)
        {
            priv_dt_submit_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@SubmitDate"].Value.ToString());
            priv_dt_cancel_date = Code.CodeClass.uf_dt_StringToDateTime(e.Command.Parameters["@CancelDate"].Value.ToString());
            priv_b_cancel = Code.CodeClass.uf_b_DateTimeGreaterEqualCompare(priv_dt_cancel_date, priv_dt_submit_date);
        }

        protected void lvw_order_products_DataBound(object sender, EventArgs e)
        {
            // Rebuilds the print link every time the product list binds, from the order grid's
            // state at that moment.
            Code.CodeClass.uf_v_CreateOrderPrintHyperLink(gvw_orders, hlnk_print_order);
        }
    }
}
