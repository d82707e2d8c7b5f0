using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FactorySales.Code
{
    /// <summary>
    /// Shared helpers of the pages: the cart line, availability texts, value converters, date
    /// rules and the administrator grid-and-form behaviour.
    /// </summary>
    public static class CodeClass
    {
        public enum availability { available, preorder, stock_out }

        /// <summary>
        /// A cart line. A struct, so two lines with equal values are equal, as
        /// ArrayList.Remove needs when the line is rebuilt from the cart grid.
        /// </summary>
        [Serializable]
        public struct order
        {
            public int i_id;
            public int i_product_code;
            public int i_product_id;
            public string s_product_name;
            public int i_storage_id;
            public string s_storage_name;
            public int i_product_quantity;
            public decimal d_product_price;
            public int i_stock_id;
            public decimal d_product_total_price;
            public availability cen_availability;

            public order(int id, int product_code, int product_id, string product_name,
                int storage_id, string storage_name, int product_quantity, decimal product_price,
                int stock_id, decimal product_total_price, availability en_availability)
            {
                i_id = id;
                i_product_code = product_code;
                i_product_id = product_id;
                s_product_name = product_name;
                i_storage_id = storage_id;
                s_storage_name = storage_name;
                i_product_quantity = product_quantity;
                d_product_price = product_price;
                i_stock_id = stock_id;
                d_product_total_price = product_total_price;
                cen_availability = en_availability;
            }
        }

        // Χειρόγραφη-Σταθερή Τιμή για ανεκτίμητη Ημερομηνία-Ώρα.
        private static readonly DateTime priv_dt_preset = new DateTime(2001, 01, 01, 00, 00, 00);

        public static string uf_s_AvailabilityEnumToString(availability en_availability)
        {
            switch (en_availability)
            {
                case availability.available: return "Διαθέσιμο";
                case availability.preorder: return "Προπαραγγελία";
                default: return "Εξαντλημένο";
            }
        }

        /// <summary>
        /// The inverse of uf_s_AvailabilityEnumToString; an unknown text gives stock_out, which is
        /// never ordered.
        /// </summary>
        public static availability uf_cen_AvailabilityStringToEnum(string s_availability)
        {
            switch (uf_s_ConvertValueToString(s_availability).Trim())
            {
                case "Διαθέσιμο": return availability.available;
                case "Προπαραγγελία": return availability.preorder;
                default: return availability.stock_out;
            }
        }

        /// <summary>
        /// Numbers are read in the site's culture (el-GR: decimal comma); anything else gives 0.
        /// </summary>
        public static int uf_i_ConvertValueToInteger(object o_value)
        {
            int i_return;
            int.TryParse(uf_s_ConvertValueToString(Convert.ToString(o_value)).Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out i_return);
            return i_return;
        }

        public static decimal uf_d_ConvertValueToDecimal(object o_value)
        {
            decimal d_return;
            decimal.TryParse(uf_s_ConvertValueToString(Convert.ToString(o_value)).Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out d_return);
            return d_return;
        }

        /// <summary>
        /// Grid cell text is HTML-encoded, and an empty cell holds &amp;nbsp;.
        /// </summary>
        public static string uf_s_ConvertValueToString(string s_value)
        {
            if (s_value == null || s_value == "&nbsp;") { return ""; }
            return HttpUtility.HtmlDecode(s_value);
        }

        public static int uf_i_ConvertChildControlValueToInteger(string s_id, Control ctrl_parent)
        {
            return uf_i_ConvertValueToInteger(uf_s_ConvertChildControlValueToString(s_id, ctrl_parent, ""));
        }

        public static decimal uf_d_ConvertChildControlValueToDecimal(string s_id, Control ctrl_parent)
        {
            return uf_d_ConvertValueToDecimal(uf_s_ConvertChildControlValueToString(s_id, ctrl_parent, ""));
        }

        /// <summary>
        /// The text of the control with this ID inside a ListViewItem or GridViewRow, or the
        /// default when there is none.
        /// </summary>
        public static string uf_s_ConvertChildControlValueToString(string s_id, Control ctrl_parent, string s_default)
        {
            ITextControl ctrl_text = (ctrl_parent == null) ? null : ctrl_parent.FindControl(s_id) as ITextControl;
            if (ctrl_text == null) { return s_default; }
            return ctrl_text.Text;
        }

        /// <summary>
        /// 0 when the value is missing or not a number.
        /// </summary>
        public static int uf_i_QueryStringToInteger(HttpRequest req_request, string s_key)
        {
            int i_return;
            int.TryParse(req_request.QueryString[s_key], out i_return);
            return i_return;
        }

        /// <summary>
        /// The control is shown and usable, or neither.
        /// </summary>
        public static void uf_v_EnableWebControl(WebControl ctrl_control, bool b_enable)
        {
            ctrl_control.Visible = b_enable;
            ctrl_control.Enabled = b_enable;
        }

        /// <summary>
        /// An empty or bad text gives DateTime.MinValue, which is before any submit date and so
        /// counts as not done.
        /// </summary>
        public static DateTime uf_dt_StringToDateTime(string s_date)
        {
            DateTime dt_return;
            if (!DateTime.TryParse(s_date, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt_return))
            {
                dt_return = DateTime.MinValue;
            }
            return dt_return;
        }

        public static bool uf_b_DateTimeGreaterEqualCompare(DateTime dt_first, DateTime dt_second)
        {
            return dt_first >= dt_second;
        }

        /// <summary>
        /// Ticked: the stored date when it is a real one (later than the placeholder), else now.
        /// Not ticked: the default DateTime.
        /// </summary>
        public static DateTime uf_dt_SetDateTimeByListItemSelection(bool b_selected, DateTime dt_stored, DateTime dt_now)
        {
            if (!b_selected) { return new DateTime(); }
            return (dt_stored > priv_dt_preset) ? dt_stored : dt_now;
        }

        /// <summary>
        /// The default DateTime is written as the placeholder.
        /// </summary>
        public static string uf_s_DateTimeToString(DateTime dt_date, DateTime dt_preset)
        {
            return ((dt_date == new DateTime()) ? dt_preset : dt_date).ToString();
        }

        public static void uf_v_CheckboxDateTimeControl(ListItem li_step, bool b_done)
        {
            li_step.Selected = b_done;
        }

        /// <summary>
        /// A link to the printable form of the selected order; hidden while none is selected.
        /// </summary>
        public static void uf_v_CreateOrderPrintHyperLink(GridView gvw_orders, HyperLink hlnk_print)
        {
            bool b_selected = gvw_orders.SelectedIndex > -1 && gvw_orders.SelectedValue != null;
            hlnk_print.Visible = b_selected;
            if (b_selected)
            {
                hlnk_print.NavigateUrl = "~/Member/OrderPrint.aspx?id=" + gvw_orders.SelectedValue;
            }
        }

        /// <summary>
        /// Shared setup of an administrator entry page: with no record selected the form offers
        /// a new record straight away, and selecting a row shows that record in the form.
        /// </summary>
        public static void uf_v_AdministratorPageLoad(Page page, GridView gvw_records, FormView fvw_record)
        {
            FormViewMode fvm_default = (gvw_records.SelectedIndex < 0) ? FormViewMode.Insert : FormViewMode.ReadOnly;
            // Setting the mode binds the form again, which would drop values that failed validation.
            if (fvw_record.DefaultMode != fvm_default)
            {
                fvw_record.DefaultMode = fvm_default;
            }
            if (!page.IsPostBack)
            {
                fvw_record.ChangeMode(fvw_record.DefaultMode);
            }
            gvw_records.SelectedIndexChanged += delegate
            {
                fvw_record.DefaultMode = FormViewMode.ReadOnly;
                fvw_record.ChangeMode(FormViewMode.ReadOnly);
            };
            // The row at the same index of another page is another record: a page change leaves
            // none selected.
            gvw_records.PageIndexChanged += delegate { gvw_records.SelectedIndex = -1; };
        }

        /// <summary>
        /// While no record is selected the form stays in insert mode, e.g. when the grid is bound
        /// again after a page change, even if it was showing or editing a record.
        /// </summary>
        public static void uf_v_AdministratorGridViewRowDataBound(GridView gvw_records, FormView fvw_record)
        {
            if (gvw_records.SelectedIndex < 0 && fvw_record.CurrentMode != FormViewMode.Insert)
            {
                fvw_record.DefaultMode = FormViewMode.Insert;
                fvw_record.ChangeMode(FormViewMode.Insert);
            }
        }

        public static void uf_v_AdministratorFormViewItemInserted(GridView gvw_records, FormView fvw_record)
        {
            gvw_records.DataBind();
        }

        public static void uf_v_AdministratorFormViewItemUpdated(GridView gvw_records, FormView fvw_record)
        {
            gvw_records.DataBind();
        }

        /// <summary>
        /// The deleted record is no longer selected, and the form offers a new record.
        /// </summary>
        public static void uf_v_AdministratorFormViewItemDeleted(GridView gvw_records, FormView fvw_record)
        {
            gvw_records.SelectedIndex = -1;
            gvw_records.DataBind();
            fvw_record.DefaultMode = FormViewMode.Insert;
            fvw_record.ChangeMode(FormViewMode.Insert);
        }

        /// <summary>
        /// A delete that the database refuses (the record is still in use) is handled here and
        /// told in the label, as is a delete that went through.
        /// </summary>
        public static void uf_v_AdministratorSqlDataSourceDeleted(SqlDataSourceStatusEventArgs e, Label lbl_message)
        {
            if (e.Exception != null)
            {
                e.ExceptionHandled = true;
                lbl_message.Text = "Η εγγραφή δεν διαγράφηκε, επειδή χρησιμοποιείται από άλλες εγγραφές.";
            }
            else
            {
                lbl_message.Text = "Η εγγραφή διαγράφηκε.";
            }
        }
    }
}
