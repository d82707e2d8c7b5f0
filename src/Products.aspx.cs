/*
 * Serves a product catalogue page where a signed-in customer searches and pages through products,
 * picks a product and one of its stock rows, collects lines in a session-held shopping cart, edits
 * or deletes those lines, and then places an order. The cart lives in Session["Cart"] as an array
 * of CodeClass.order, and Session["CartID"] holds the last line id handed out. Every cart change
 * writes the array back and rebinds the cart grid through uf_v_CartProducts. Selecting a product
 * redirects back to the page with the search, sort, page and row in the query string, and
 * Page_Load replays them on the next first load. Placing an order relies on SqlDataSource event
 * handlers that fill three private fields from output parameters during the same request, so each
 * Select or Insert must run before its field is read.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using FactorySales.Code;

namespace FactorySales
{
      // an order is delivered to one address assigned to the customer,
        // assumption: customers have addresses assigned to them
      public class Products : System.Web.UI.Page
      {
        /// <summary>
        /// Order id returned by the order insert. sqlds_order_Inserted sets it and btn_order_Click
        /// reads it straight after sqlds_order.Insert. As an instance field it lives only for the
        /// current request.
        /// </summary>
        private int priv_i_order_id;
        /// <summary>
        /// Stock quantity read back by sqlds_product_quantity_Selected. btn_order_Click checks it
        /// right after each Select for a stock line.
        /// </summary>
        private int priv_i_stock_quantity;
        /// <summary>
        /// Delivery address id filled by sqlds_top_storage_address_Selected. btn_order_Click stops
        /// when it is below 1, so an order is created only when the select yielded a positive id.
        /// </summary>
        private int priv_i_storage_address_id;

        protected Label lbl_cart;
        protected GridView gvw_cart;
        protected Label lbl_total_price;
        protected Button btn_order;
        protected Label lbl_cart_message;
        protected Label lbl_order_comments;
        protected TextBox tbx_order_comments;
        protected HtmlGenericControl div_cart_choice;
        protected Label lbl_cart_choice;
        protected RadioButtonList rbtnl_cart;
        protected Label lbl_selected_product;
        protected ListView lvw_product_info;
        protected GridView gvw_stocks;
        protected Label lbl_message;
        protected Button btn_add_to_cart;
        protected GridView gvw_products;
        protected TextBox tbx_search;
        protected Button btn_search;
        /// <summary>
        /// Data sources whose commands are declared in the markup. The code here only sets their
        /// parameters, appends a search clause and reads output values back.
        /// </summary>
        protected SqlDataSource sqlds_products;
        protected SqlDataSource sqlds_product;
        protected SqlDataSource sqlds_stocks;
        protected SqlDataSource sqlds_order;
        protected SqlDataSource sqlds_product_quantity;
        protected SqlDataSource sqlds_order_product;
        protected SqlDataSource sqlds_top_storage_address;
        /// <summary>
        /// Timer whose tick posts back to tmr_session_Tick, which gives the session regular
        /// requests.
        /// </summary>
        protected System.Web.UI.Timer tmr_session;

        /// <summary>
        /// On the first request only, binds the cart and then replays the state from the query
        /// string in this order: search, sort, page, selected row, followed by one explicit bind of
        /// the product grid. On every request, postbacks included, it then refreshes the
        /// add-to-cart button and its message.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
          // The query string values come from the redirect in gvw_products_SelectedIndexChanged,
          // e.g. ?id=7&sort=Name&direction=Descending&page=2&index=3&search=abc.
          if (!IsPostBack)
          {
            // it needs to added first, AFTER that querystring processed !!!
            uf_v_CartProducts();

            // process querystring, after this nothing else afterwards

            string sLocString = Request.QueryString["search"];
            // A blank or whitespace-only search is ignored, and the grid stays unfiltered.
            if (sLocString != null && sLocString.Trim()!="")
            {
              tbx_search.Text = sLocString;
              uf_v_Search();
            }
            sLocString = Request.QueryString["sort"];
            if (sLocString != null && sLocString.Trim() != "")
            {

              // The direction text is a SortDirection written by name. "Descending" in any letter
              // case sorts descending. Anything else, including a missing value, sorts ascending.
              string sortDirection = Request.QueryString["direction"];

              SortDirection eSortDirection;
              if (sortDirection != null && sortDirection.ToLower() == "descending")
              {
                eSortDirection = SortDirection.Descending;
              }
              else
              {
                eSortDirection = SortDirection.Ascending;
              }
              gvw_products.Sort(sLocString, eSortDirection);
            }
            int page = CodeClass.uf_i_QueryStringToInteger(Request, "page");
            // A missing index gives -1, so no product row is selected.
            int sel = (Request.QueryString["index"] == null) ? -1 : CodeClass.uf_i_QueryStringToInteger(Request, "index");
            gvw_products.PageIndex = page;
            gvw_products.SelectedIndex = sel;
            // Binding after PageIndex and SelectedIndex are set shows the requested page with the
            // requested row highlighted.
            gvw_products.DataBind();                        
          }
          // This runs before any control event handler. gvw_stocks_SelectedIndexChanged and
          // gvw_products_SelectedIndexChanged call it again once the new selection is known.
          uf_v_CartAddButton();
        }

        /// <summary>
        /// Builds one cart line with quantity 1 for the product shown in lvw_product_info and
        /// appends it. The line uses the selected stock row when there is one, and the product's
        /// own price otherwise. Nothing is added in three cases: no product is shown; a stock-only
        /// product has no selected row or no quantity in it; or the same product and stock pair is
        /// already in the cart.
        /// </summary>
        private void uf_v_AddToCart()
        {
          if (lvw_product_info.Items.Count>0)
          {
            ListViewItem productInfo = lvw_product_info.Items[0];
            int productID = CodeClass.uf_i_ConvertChildControlValueToInteger("IDLabel", productInfo);
            int iStockQuantity = 0;
            int iLocStockID = 0;
            int iLocStorageID = 0;
            // -1 when no stock row is selected. The storage id, quantity and stock id then stay 0,
            // so the line refers to no stock.
            int iStockItemIndex = gvw_stocks.SelectedIndex;
            if (iStockItemIndex>-1)
            {
              iLocStorageID = CodeClass.uf_i_ConvertChildControlValueToInteger("StorageIDLabel", gvw_stocks.SelectedRow);
              iStockQuantity = CodeClass.uf_i_ConvertChildControlValueToInteger("QuantityLabel", gvw_stocks.SelectedRow);
              iLocStockID = CodeClass.uf_i_ConvertChildControlValueToInteger("IDLabel", gvw_stocks.SelectedRow);
            }
            bool bLocStockOnly = uf_b_ProductStockOnly();
            CodeClass.availability enLocAvailability=CodeClass.availability.available;
            // Example: a selected row holding quantity 0, or no selected row at all, gives a
            // preorder line for a normal product and nothing for a stock-only one.
            if (iStockQuantity<1)
            {
              if (!bLocStockOnly)
              {
                enLocAvailability = CodeClass.availability.preorder;
              }
              else
              {
                return;
              }
            }
            CodeClass.order[] cdta_Cart = uf_cdta_ShoppingCart();
            // Duplicates are judged by product id and stock id together. The same product from two
            // different stock rows can therefore be two lines, while a second line for the same
            // product without a selected row (stock id 0) is refused.
            for (int i = 0; i < cdta_Cart.Length; i++)
            {
              CodeClass.order locOrder = cdta_Cart[i];
              if (locOrder.i_product_id == productID && locOrder.i_stock_id == iLocStockID) 
              {
                return;    // product in cart
              }
            }
            int products_code = CodeClass.uf_i_ConvertChildControlValueToInteger("CodeLabel", productInfo);
            string sLocLabel=CodeClass.uf_s_ConvertChildControlValueToString("NameLabel", productInfo, "Άγνωστο");
            // Used as the storage name when no stock row is selected, and passed as the default to
            // the converter when reading the row's name label.
            string sLocStorageName = "Εργοστάσιο";
            int iQuantity = 1;
            string productCategory = CodeClass.uf_s_ConvertChildControlValueToString("ProductCategoryNameLabel", productInfo, "Άγνωστη");
            // The shown name combines name and category, so a name X with category Y becomes "X
            // (Y)".
            string sLocProductName = sLocLabel + " (" + productCategory + ")";
            decimal dLocPrice = 0;
            if (iStockItemIndex>-1)
            {
              GridViewRow rowLocStorage = gvw_stocks.SelectedRow;
              dLocPrice = CodeClass.uf_d_ConvertChildControlValueToDecimal("PriceLabel", rowLocStorage);
              sLocStorageName = CodeClass.uf_s_ConvertChildControlValueToString("StorageNameLabel", rowLocStorage, "Εργοστάσιο");
            }
            else
            {
              dLocPrice = CodeClass.uf_d_ConvertChildControlValueToDecimal("PriceLabel", productInfo);
            }

            // cart id
            int iCartID = 1;
            if (Session["CartID"]!= null && Session["CartID"] is Int32)
            {
              iCartID = (int)Session["CartID"];
              iCartID++;
            }
            Session["CartID"] = iCartID;

            // create

            CodeClass.order order_Cart = new CodeClass.order(
              iCartID, products_code, productID, sLocProductName,iLocStorageID,
              sLocStorageName, iQuantity, dLocPrice, iLocStockID, dLocPrice,
              enLocAvailability);
            // The unit price is passed as both price and total because the quantity is 1.
            // uf_v_CartAddProduct stores the line and rebinds the cart.
            uf_v_CartAddProduct(order_Cart);
          }
        }

        /// <summary>
        /// Copies every cart line into a DataTable whose eleven columns follow the order's fields
        /// in the constructor's order, then binds it to gvw_cart. gvw_cart_RowDataBound,
        /// RowUpdating and RowDeleting rely on this column order when they address cells and values
        /// by index.
        /// </summary>
        private void uf_v_CartProducts()
        {
          // A GridView keeps no data source between requests, so every handler that rebinds the
          // cart calls this first.
          CodeClass.order[] cdta_order = uf_cdta_ShoppingCart();           
          if (cdta_order.Length>0)
          {
            // bind to grid
            DataTable loc_dt = new DataTable();
            loc_dt.Columns.AddRange(new DataColumn[] {
              new DataColumn("ID", typeof(int)),            
              new DataColumn("Code", typeof(int)),
              new DataColumn("ProductID", typeof(int)),
              new DataColumn("ProductName", typeof(string)),
              new DataColumn("StorageID", typeof(int)),
              new DataColumn("StorageName", typeof(string)),
              new DataColumn("ProductQuantity", typeof(int)),
              new DataColumn("ProductPrice", typeof(decimal)),
              new DataColumn("StockID", typeof(int)),
              new DataColumn("ProductTotalPrice", typeof(decimal)),
              new DataColumn("ProductAvailability", typeof(string))
            });

            for (int i = 0; i < cdta_order.Length; i++)
            {
              CodeClass.order order = cdta_order[i];
              // Availability is stored as text so the grid can show it, and so RowUpdating and
              // RowDeleting can turn it back into the enum with uf_cen_AvailabilityStringToEnum.
              string strAvailability 
              = CodeClass.uf_s_AvailabilityEnumToString(order.cen_availability);
              loc_dt.Rows.Add(order.i_id, order.i_product_code, order.i_product_id,
              order.s_product_name, order.i_storage_id, order.s_storage_name,
              order.i_product_quantity, order.d_product_price, order.i_stock_id,
              order.d_product_total_price, strAvailability);
            }            
            gvw_cart.DataSource = loc_dt;
          }
          // With an empty cart no data source is assigned here. The grid is still bound, so
          // gvw_cart_DataBound runs and resets the total and the order controls.
          gvw_cart.DataBind(); 
        }

        /// <summary>
        /// Appends a line to the session cart and rebinds; a line with an id below 1 is ignored.
        /// Array.Resize yields a new array, so the result is written back to Session["Cart"].
        /// </summary>
        private void uf_v_CartAddProduct(CodeClass.order cdt_order)
        {
          if (cdt_order.i_id<1) {return;}
          CodeClass.order[] cdta_Cart = uf_cdta_ShoppingCart();
          if (cdta_Cart.Length > 0)
          {
            int iLen = cdta_Cart.Length;
            Array.Resize(ref cdta_Cart, iLen + 1);
            cdta_Cart[iLen] = cdt_order;
          }
          else
          {
            cdta_Cart = new CodeClass.order[]{cdt_order};
          }
          Session["Cart"] = cdta_Cart;
          uf_v_CartProducts();
        }

        /// <summary>
        /// Replaces the cart line that has the same id with the given line, keeping its position,
        /// then stores and rebinds. Inserting after index i and then removing index i puts the new
        /// line where the old one was: [A, B, C] with B at index 1 becomes [A, B, B', C], then [A,
        /// B', C]. When no id matches, nothing changes.
        /// </summary>
        private void uf_v_CartUpdateProduct(CodeClass.order cdt_order)
        {
          if (cdt_order.i_id < 1) { return; }
          CodeClass.order[] cdta_Cart = uf_cdta_ShoppingCart();          
          for (int i =0 ; i< cdta_Cart.Length;i++)
          {
            CodeClass.order order = cdta_Cart[i];
            if (cdt_order.i_id == order.i_id)
            {              
              ArrayList cdta_List = new ArrayList(cdta_Cart);              
              cdta_List.Insert(i + 1, cdt_order);
              cdta_List.RemoveAt(i);
              cdta_Cart = (CodeClass.order[])cdta_List.ToArray(typeof(CodeClass.order));              
              Session["Cart"] = cdta_Cart;
              uf_v_CartProducts();
              return;
            }
          }          
        }

        /// <summary>
        /// Once a line with the same id is found, ArrayList.Remove deletes the first element that
        /// the order type's Equals matches against the given order. The result is then stored and
        /// the cart rebound.
        /// </summary>
        private void uf_v_CartRemoveProduct(CodeClass.order cdt_order)
        {
          if (cdt_order.i_id < 1) { return; }
          CodeClass.order[] cdta_Cart = uf_cdta_ShoppingCart();
          for (int i = 0; i < cdta_Cart.Length; i++)
          {
            CodeClass.order order = cdta_Cart[i];
            if (cdt_order.i_id == order.i_id)
            {              
              ArrayList cdta_List = new ArrayList(cdta_Cart);
              cdta_List.Remove(cdt_order);              
              cdta_Cart = (CodeClass.order[])cdta_List.ToArray(typeof(CodeClass.order));              
              Session["Cart"] = cdta_Cart;
              uf_v_CartProducts();
              return;
            }
          }
        }
        /// <summary>
        /// Search, paging and sorting all go through uf_v_Search. The filter parameter and WHERE
        /// clause are therefore applied before each rebind, and the selected row is cleared.
        /// </summary>
        protected void btn_search_Click(object sender, EventArgs e)
        {
          uf_v_Search();
        }
        protected void gvw_products_PageIndexChanged(object sender, EventArgs e)
        {
          uf_v_Search();
        }
        protected void gvw_products_Sorted(object sender, EventArgs e)
        {
          uf_v_Search();
        }

        /// <summary>
        /// Turns a product selection into a redirect back to this page. The URL carries the product
        /// id and the grid's sort, page, selected row and search text, and Page_Load replays them
        /// on the non-postback request that follows.
        /// </summary>
        protected void gvw_products_SelectedIndexChanged(object sender, EventArgs e)
        {
          int iSelIndex = gvw_products.SelectedIndex;
          if (iSelIndex>-1 && gvw_products.DataKeys[iSelIndex].Values.Count > 0)
          {
            string sLocId = gvw_products.DataKeys[iSelIndex].Values[0].ToString();            
            // The target is the current page's file name, so the redirect is relative to the
            // current folder.
            string name = Path.GetFileName(Request.PhysicalPath);
            if (sLocId !=null && sLocId.Trim()!="" && name!=null && name.Trim()!="")
            {
              name = name + "?id=" + sLocId;

              string sLocSortExpression = gvw_products.SortExpression;
              System.Web.UI.WebControls.SortDirection locSortDirection = gvw_products.SortDirection;
              if (sLocSortExpression != null && sLocSortExpression.Trim() != "")
              {
                // SortDirection is written by its enum name, which matches the "descending" check
                // in Page_Load.
                name = name + "&sort=" + sLocSortExpression + "&direction=" + locSortDirection;
              }

              int page = gvw_products.PageIndex;              
              if (page > -1) 
              {
                name = name + "&page=" + page;
              }

              // query selected index, this variable added above in Page_Load if not postback
              if (iSelIndex > -1) 
              {
                name = name + "&index=" + iSelIndex;
              }

              string sSearchCriteria = tbx_search.Text;
              if (sSearchCriteria.Trim() != "")
              {
                // Only the search text is URL-encoded. The other parts are numbers or the grid's
                // own sort expression.
                name = name + "&search=" + Server.UrlEncode(sSearchCriteria);
              }
              // Passing true ends the response. The following uf_v_CartAddButton call therefore
              // runs only when no redirect was made, for example when the data key is blank.
              Response.Redirect(name, true);
            }
          }
          uf_v_CartAddButton();
        }

        /// <summary>
        /// Rebinds the product details and the stock grid, then decides whether the add-to-cart
        /// button is enabled and which message to show. An anonymous visitor gets a disabled button
        /// and a sign-in message. A signed-in user with no product chosen gets neither button nor
        /// message. Otherwise the product's stock-only flag and the selected stock row decide.
        /// </summary>
        private void uf_v_CartAddButton()
        {
          // Binding first is needed because uf_b_ProductStockOnly and the stock row checks read
          // the current items of these controls.
          lvw_product_info.DataBind();
          gvw_stocks.DataBind();
          bool bLocEnabled = false;
          bool bLocMessage = false;
          string sLocMessage = "Αγορά";
          MembershipUser loc_muser = Membership.GetUser(HttpContext.Current.User.Identity.Name);
          if (loc_muser != null)
          {
            // A product counts as chosen through either a selected grid row or a positive id in
            // the query string; the redirect after a selection supplies that id.
            int iProductID = CodeClass.uf_i_QueryStringToInteger(Request, "id");
            if (gvw_products.SelectedIndex > -1 || iProductID>0)
            {
              bool bLocProductStockOnly = uf_b_ProductStockOnly();

              int iLocStockIndex = gvw_stocks.SelectedIndex;
              int iLocStockQuantity = 0;
              if (iLocStockIndex > -1)
              {
                iLocStockQuantity = CodeClass.uf_i_ConvertChildControlValueToInteger("QuantityLabel", gvw_stocks.SelectedRow);
              }
              bLocMessage = true;
              // A stock-only product can be bought only from a selected stock row with a quantity
              // above 0. Every other case leaves the button disabled with a message explaining
              // why.
              if (bLocProductStockOnly)
              {
                if (gvw_stocks.Rows.Count > 0)
                {
                  if (iLocStockIndex > -1)
                  {
                    if (iLocStockQuantity > 0)
                    {
                      bLocEnabled = true;
                      sLocMessage = "Διαθέσιμο μέχρι εξάντλησης αποθέματος.";
                    }
                    else
                    {
                      sLocMessage = "Το απόθεμα εξαντλήθηκε.";
                    }
                  }
                  else
                  {
                    sLocMessage = "Επιλέξτε πρώτα απόθεμα.";
                  }
                }
                else
                {
                  sLocMessage = "Το απόθεμα εξαντλήθηκε.";
                }
              }
              else
              {
                // without stock condition - preorder
                if (gvw_stocks.Rows.Count > 0)
                {
                  if (iLocStockIndex > -1)
                  {
                    if (iLocStockQuantity > 0)
                    {
                      sLocMessage = "Αγορά από διαθέσιμο απόθεμα.";
                    }
                    else
                    {
                      sLocMessage = "Μη διαθέσιμο απόθεμα, αλλά με δυνατότητα προπαραγγελίας.";
                    }
                  }
                  else
                  { 
                      sLocMessage = "Επιλέξτε απόθεμα ή προπαραγγείλετε.";
                  }
                  // A product that is not stock-only can always be added, either from stock or as
                  // a preorder. This matches the preorder branch in uf_v_AddToCart.
                  bLocEnabled = true;
                }
                else
                {                 
                  bLocEnabled = true;
                  sLocMessage = "Μη διαθέσιμο απόθεμα, αλλά με δυνατότητα προπαραγγελίας.";
                }                
              }
            }
          }
          else
          {
            bLocMessage = true;
            sLocMessage = "Για παραγγελίες, παρακαλούμε συνδεδείτε με τον λογαριασμό σας.";
          }

          // The message text is set in every case; bLocMessage decides what the helper does with
          // the label.
          CodeClass.uf_v_EnableWebControl(btn_add_to_cart, bLocEnabled);
          CodeClass.uf_v_EnableWebControl(lbl_message, bLocMessage);
          lbl_message.Text = sLocMessage;
        }

        /// <summary>
        /// Applies the search box as a filter on sqlds_products, rebinds the product grid and
        /// clears any selection. A blank box skips the filter setup and only rebinds.
        /// </summary>
        private void uf_v_Search()
        {
          if (tbx_search.Text.Trim() != "")
          {
            string sSearchCriteria = tbx_search.Text;

            // process decimal point problem
            if (sSearchCriteria.Contains(","))
            {
              decimal dLocSearchTerm = CodeClass.uf_d_ConvertValueToDecimal(sSearchCriteria);
              if (dLocSearchTerm!=0)
              {
                sSearchCriteria = dLocSearchTerm.ToString(CultureInfo.InvariantCulture);
              }
            }

            // The parameter is created on first use; later only its default value is replaced, so
            // there is never a second "search" parameter.
            Parameter locSearchParameter = sqlds_products.SelectParameters["search"];
            if (locSearchParameter == null)
            {
              sqlds_products.SelectParameters.Add("search", sSearchCriteria);
            }
            else
            {
              locSearchParameter.DefaultValue = sSearchCriteria;
            }

            string sLocSelect = sqlds_products.SelectCommand;
            // The clause is appended only when the command has no WHERE yet, so repeated searches
            // do not chain clauses. The term goes in as the @search parameter and is matched as a
            // substring of each listed column; numeric columns are cast to text first.
            if (!sLocSelect.Contains("WHERE"))
            {
              string sLocWhere =    " WHERE Name LIKE '%' + @search + " + 
                                    "'%' OR Description LIKE '%' + @search + " + 
                                    "'%' OR CAST(Code AS VARCHAR) LIKE '%' + @search + " + 
                                    "'%' OR PricingUnitName LIKE '%' + @search + " + 
                                    "'%' OR CAST(MinPrice AS VARCHAR) LIKE '%' + @search + " + 
                                    "'%' OR CAST(Price AS VARCHAR) LIKE '%' + @search + " + 
                                    "'%' OR ProductCategoryName LIKE '%' + @search + " + 
                                    "'%'  OR Availability LIKE '%' + @search + " + 
                                    "'%'";
              sLocSelect = sLocSelect + sLocWhere;
              sqlds_products.SelectCommand = sLocSelect;
            }
          }
          gvw_products.DataBind();
          // Clearing the selection after binding drops the highlight, because a new search, page
          // or sort can put a different product at that index.
          gvw_products.SelectedIndex = -1;
        }

        /// <summary>
        /// Opens a cart row for editing. If the product has stock rows and is not stock-only, the
        /// choice panel is shown with its first option preselected. gvw_cart_RowUpdating reads that
        /// option to decide whether the quantity is capped at the stock.
        /// </summary>
        protected void gvw_cart_RowEditing(object sender, GridViewEditEventArgs e)
        {        

          // add display product availibility option    
          if (gvw_stocks.Rows.Count>0 && !uf_b_ProductStockOnly())
          {
            rbtnl_cart.Items[0].Selected = true;
            rbtnl_cart.Items[1].Selected = false;
            div_cart_choice.Visible = true;
          }

          // The cart is first rebound from the session, because the grid has no data source on a
          // postback. Then the edit index is applied and the grid bound again, so the row renders
          // in edit mode.
          uf_v_CartProducts();
          gvw_cart.EditIndex = e.NewEditIndex;
          // Cell 1 holds the hidden line id; here it gets the edit row background.
          gvw_cart.Rows[e.NewEditIndex].Cells[1].BackColor = gvw_cart.EditRowStyle.BackColor;
          gvw_cart.DataBind(); 
        }

        /// <summary>
        /// Returns true only when the first item of lvw_product_info contains a CheckBox named
        /// StockOnlyCheckBox that is checked. No item, no such control, or an unchecked box all
        /// give false.
        /// </summary>
        private bool uf_b_ProductStockOnly()
        {
          bool bLocReturn = false;
          if (lvw_product_info.Items.Count > 0 
              && (lvw_product_info.Items[0].FindControl("StockOnlyCheckBox") 
              is CheckBox)
            )
          {
            CheckBox cbx_stock_only 
            = (CheckBox)lvw_product_info.Items[0].FindControl("StockOnlyCheckBox");
            if (cbx_stock_only.Checked)
            {
              bLocReturn = true;
            }
          }
          return bLocReturn;
        }

        /// <summary>
        /// Rebuilds the edited cart line from the new quantity and availability, takes product,
        /// storage and price from the session copy of the line, and replaces the line in the cart.
        /// Nothing happens unless all eleven values and both choice options are present.
        /// </summary>
        protected void gvw_cart_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
          int iNewValuesCount = e.NewValues.Count;
          int iNormalColsCount = 11;
          if (iNewValuesCount < iNormalColsCount || rbtnl_cart.Items.Count < 2) {return;}

          // Index 6 is ProductQuantity and index 10 is ProductAvailability, following the column
          // order built in uf_v_CartProducts; index 0, read below, is the line id.
          int locQuantity = 
            CodeClass.uf_i_ConvertValueToInteger(e.NewValues[6]);

          string store_name = "Εργοστάσιο";

          // get availability
          CodeClass.availability enLocAvailability =
            CodeClass.uf_cen_AvailabilityStringToEnum(e.NewValues[10].ToString());

          // A quantity of 0 or less is raised to 1.
          if (locQuantity < 1) {locQuantity = 1;}
          
          // check if it is changed back to store
          if (gvw_stocks.SelectedIndex > -1)
          {
            // stock selected means user selected from stock view
            // or product has options and user choice was to order from store
            int iLocInStockQuantity = 
            CodeClass.uf_i_ConvertChildControlValueToInteger("QuantityLabel", 
            gvw_stocks.SelectedRow);
            // With a stock row selected there are three cases. If the first choice option is
            // selected, a quantity above the stock is capped: 10 requested against 4 in stock
            // gives 4. Otherwise, when stock is positive and the stock-only box is disabled, a
            // quantity above the stock turns the line into a preorder. In any other case the
            // update is abandoned.
            if (lvw_product_info.Items.Count > 0 
              && (lvw_product_info.Items[0].FindControl("StockOnlyCheckBox") 
              is CheckBox)
              )
            {
              CheckBox loc_cbx_product_stock_only 
                = (CheckBox)lvw_product_info.Items[0].FindControl("StockOnlyCheckBox");            
              if (locQuantity > iLocInStockQuantity 
                  && rbtnl_cart.Items[0].Selected)
              {
                // user selected to order from stock
                locQuantity = iLocInStockQuantity;
              }
              else if (iLocInStockQuantity > 0 
                && loc_cbx_product_stock_only.Enabled == false )
              {
                // more than the stock holds becomes a preorder
                if (locQuantity > iLocInStockQuantity)
                {
                  enLocAvailability = CodeClass.availability.preorder; 
                }
              }
              else
              {                
                return;                        
              }            
            }
          }                  

          // Past the stock checks the update goes ahead, so the choice panel is hidden.
          div_cart_choice.Visible = false;

          int id = CodeClass.uf_i_ConvertValueToInteger(e.NewValues[0]);          

          // product, storage and price come from the cart line kept in session
          CodeClass.order[] cdta_Cart = uf_cdta_ShoppingCart();
          int iCartIndex = -1;
          for (int i = 0; i < cdta_Cart.Length; i++)
          {
            if (cdta_Cart[i].i_id == id)
            {
              iCartIndex = i;
              break;
            }
          }
          // An id that is not in the cart abandons the update.
          if (iCartIndex < 0) { return; }
          CodeClass.order cartOrder = cdta_Cart[iCartIndex];

          int code = cartOrder.i_product_code;          
          int product_id = cartOrder.i_product_id;
          string product_name = cartOrder.s_product_name;
          int storage_id_from_table = cartOrder.i_storage_id;
          decimal product_price = cartOrder.d_product_price;                    
          int stock_id = cartOrder.i_stock_id;

          // The total is recomputed from the stored unit price, e.g. 12.50 × 3 = 37.50.
          decimal product_total_price = product_price * locQuantity;

          // A preorder line gets the default storage name set above; any other line keeps the
          // storage name it already had.
          if (enLocAvailability != CodeClass.availability.preorder)
          {
            store_name = cartOrder.s_storage_name;
          }

          CodeClass.order locOrder 
            = new CodeClass.order(id, code, product_id, product_name, 
            storage_id_from_table, store_name, locQuantity, product_price, 
            stock_id, product_total_price, enLocAvailability);
          // uf_v_CartUpdateProduct stores the line and rebinds. Resetting the edit index and
          // binding again then leaves edit mode.
          uf_v_CartUpdateProduct(locOrder);

          gvw_cart.EditIndex = -1;
          gvw_cart.DataBind(); 
        }

        /// <summary>
        /// Adjusts each cart row once it is bound: sets the header texts, styles the text boxes of
        /// the edit row, and hides the id columns. Rows with fewer than eleven cells are left
        /// alone.
        /// </summary>
        protected void gvw_cart_RowDataBound(object sender, GridViewRowEventArgs e)
        {          
          GridViewRow row = e.Row;
          int iCellsCount = row.Cells.Count;
          int iNormalCellsCount = 11;
          if (iCellsCount < iNormalCellsCount) {return;}
          // to set column headers work
          if (row.RowType == DataControlRowType.Header)
          {            
            // Cells 1 to 11 follow the DataTable columns. Cell 2 is Code, 4 ProductName, 6
            // StorageName, 7 ProductQuantity, 8 ProductPrice, 10 ProductTotalPrice and 11
            // ProductAvailability.
            row.Cells[2].Text = "Κωδικός";
            row.Cells[4].Text = "Προϊόν";
            row.Cells[6].Text = "Διανομή";
            row.Cells[7].Text = "Ποσότητα";
            row.Cells[8].Text = "Τιμή";                    
            row.Cells[10].Text = "Τελική τιμή";
            row.Cells[11].Text = "Διαθεσιμότητα";
          }
          // style the edit row
          if (row.RowState == 
                (DataControlRowState.Alternate | DataControlRowState.Edit) 
              || row.RowState 
                  == DataControlRowState.Edit)
          {

            // Row states are compared exactly, so an edit row that is also an alternate row is
            // caught by the combined value.
            Color locBackColor = gvw_cart.EditRowStyle.BackColor;
            
            uf_v_SetTextBoxStyle(row.Cells[2].Controls, 
              false, 70, true, locBackColor, false);
            uf_v_SetTextBoxStyle(row.Cells[4].Controls, 
              true, 200, true, locBackColor, false);            
            uf_v_SetTextBoxStyle(row.Cells[6].Controls, 
              false, 100, true, locBackColor, false);
            // Only the quantity box in cell 7 stays enabled with its border. The others are
            // disabled, borderless and take the edit row colour, so they read as plain text.
            uf_v_SetTextBoxStyle(row.Cells[7].Controls, 
              false, 50, false, Color.Empty, true);
            uf_v_SetTextBoxStyle(row.Cells[8].Controls, 
              false, 30, true, locBackColor, false);
            uf_v_SetTextBoxStyle(row.Cells[10].Controls, 
              false, 50, true, locBackColor, false);
            uf_v_SetTextBoxStyle(row.Cells[11].Controls, 
              false, 110, true, locBackColor, false);    
          }
          // Cells 1, 3, 5 and 9 hold the line, product, storage and stock ids. Updates and deletes
          // need them, but they are not shown.
          row.Cells[1].Visible = false;            
          row.Cells[3].Visible = false;            
          row.Cells[5].Visible = false;            
          row.Cells[9].Visible = false;            
    
        }

        /// <summary>
        /// Styles the first control of a cell when it is a TextBox; any other control is ignored. A
        /// width of 0 or less leaves the width unchanged, and Color.Empty leaves the colour
        /// unchanged. Enabled is always set.
        /// </summary>
        private void uf_v_SetTextBoxStyle(ControlCollection ctrlc_control_collection, 
          bool b_multiline, int i_width, bool b_hide_border, Color clr_back_color, 
          bool b_enable)
        {

          if (ctrlc_control_collection.Count > 0 
            && ctrlc_control_collection[0] is TextBox)
          {
            TextBox tbx 
              = (TextBox)ctrlc_control_collection[0];
            if (b_multiline)
            {
              tbx.TextMode = TextBoxMode.MultiLine;
            }
            tbx.Enabled = b_enable;
            if (i_width > 0)
            {
              tbx.Width = i_width;
            }
            if (b_hide_border)
            {
              tbx.BorderWidth = 0;
            }
            if (clr_back_color != Color.Empty)
            {
              tbx.BackColor = clr_back_color;
            }
          }          
        }
      
        /// <summary>
        /// Rebuilds the clicked cart line from its row's cell texts, reading cells 1 to 11 in the
        /// DataTable column order. It then passes the line to uf_v_CartRemoveProduct, which looks
        /// for a line with the same id. Rows with fewer than twelve cells are ignored.
        /// </summary>
        protected void gvw_cart_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
          GridViewRow grow = gvw_cart.Rows[e.RowIndex];
          int iCellsCount = grow.Cells.Count;
          int iNormalCellsCount = 12;
          if (iCellsCount < iNormalCellsCount) {return;}

          int id =
            CodeClass.uf_i_ConvertValueToInteger(grow.Cells[1].Text);
          int code = 
            CodeClass.uf_i_ConvertValueToInteger(grow.Cells[2].Text);
          int product_id =
            CodeClass.uf_i_ConvertValueToInteger(grow.Cells[3].Text);
          string product_name = 
            CodeClass.uf_s_ConvertValueToString(grow.Cells[4].Text);
          int store_id =
            CodeClass.uf_i_ConvertValueToInteger(grow.Cells[5].Text);
          string store_name =
            CodeClass.uf_s_ConvertValueToString(grow.Cells[6].Text);
          int quantity =
            CodeClass.uf_i_ConvertValueToInteger(grow.Cells[7].Text);
          decimal product_price =
            CodeClass.uf_d_ConvertValueToDecimal(grow.Cells[8].Text);
          int stock_id =
            CodeClass.uf_i_ConvertValueToInteger(grow.Cells[9].Text);
          decimal product_total_price =
            CodeClass.uf_d_ConvertValueToDecimal(grow.Cells[10].Text);

          // get availability
          CodeClass.availability enLocAvailability =
            CodeClass.uf_cen_AvailabilityStringToEnum(grow.Cells[11].Text);


          CodeClass.order locOrder =
            new CodeClass.order(id, code, product_id, product_name,
            store_id, store_name, quantity, product_price, stock_id,
            product_total_price, enLocAvailability);
          uf_v_CartRemoveProduct(locOrder);
             
        }
        
        /// <summary>
        /// Leaves edit mode, hides the choice panel and rebinds the cart from the session.
        /// </summary>
        protected void gvw_cart_RowCancelingEdit(object sender, 
          GridViewCancelEditEventArgs e)
        {
          div_cart_choice.Visible = false;
          gvw_cart.EditIndex = -1;
          uf_v_CartProducts();
        }

        protected void btn_add_to_cart_Click(object sender, EventArgs e)
        {
          uf_v_AddToCart();
        }
        /// <summary>
        /// Runs for each bound product detail item and passes its id label and stock-only checkbox
        /// to uf_v_EnableWebControl with false. gvw_cart_RowUpdating tests that checkbox's Enabled
        /// flag.
        /// </summary>
        protected void lvw_product_info_ItemDataBound(object sender, 
          ListViewItemEventArgs e)
        {
          ListViewItem lvi = e.Item;
          if (lvi.FindControl("IDLabel") is Label)
          {
            Label lbl_id 
              = (Label)lvi.FindControl("IDLabel");
            CodeClass.uf_v_EnableWebControl(lbl_id, false);
          }
          if (lvi.FindControl("StockOnlyCheckBox") is CheckBox)
          {
            CheckBox cbx_stock_only 
              = (CheckBox)lvi.FindControl("StockOnlyCheckBox");
            CodeClass.uf_v_EnableWebControl(cbx_stock_only, false);
          }
        }
        /// <summary>
        /// A new stock row changes the quantity that the button decision depends on, so the
        /// decision is made again once the selection is known.
        /// </summary>
        protected void gvw_stocks_SelectedIndexChanged(object sender, EventArgs e)
        {
          uf_v_CartAddButton();
        }
        /// <summary>
        /// Runs after every bind of the cart grid and sums the line totals from the session cart,
        /// not from the grid. When the grid has rows it turns the order button and the comments
        /// label and box on and the empty-cart message off; when the grid is empty it does the
        /// reverse.
        /// </summary>
        protected void gvw_cart_DataBound(object sender, EventArgs e)
        {
          int i_row_count = gvw_cart.Rows.Count;
          if (i_row_count > 0)
          {
            CodeClass.order[] cdta_order = uf_cdta_ShoppingCart();
            decimal d_total = 0;
            for (int i = 0; i < cdta_order.Length; i++)
            {
              CodeClass.order order = cdta_order[i];
              // Lines with a quantity of 0 or less are left out of the sum; line totals of 37.50
              // and 10 give 47.50.
              if (order.i_product_quantity > 0)
              {
                d_total = d_total + order.d_product_total_price;
              }
            }
            // The decimal is written in the current culture's default format.
            lbl_total_price.Text = "Συνολική τιμή: " + d_total + " €";
          }
          else
          {
            lbl_total_price.Text = "";
          }
          // eof - sum total price

          bool b_btn_order_enabled = false;
          bool b_lbl_cart_message_enabled = true;
          bool b_comments_enabled = false;
          if (i_row_count > 0)
          {
            b_btn_order_enabled = true;
            b_lbl_cart_message_enabled = false;
            b_comments_enabled = true;
          }
          CodeClass.uf_v_EnableWebControl(btn_order, b_btn_order_enabled);
          CodeClass.uf_v_EnableWebControl(lbl_cart_message, 
                                            b_lbl_cart_message_enabled);
          CodeClass.uf_v_EnableWebControl(lbl_order_comments, b_comments_enabled);
          CodeClass.uf_v_EnableWebControl(tbx_order_comments, b_comments_enabled);

        }
        /// <summary>
        /// Returns the cart array stored in the session. If there is none, or the stored value has
        /// another type, it returns a new empty array, so callers never get null.
        /// </summary>
        private CodeClass.order[] uf_cdta_ShoppingCart()
        {
          CodeClass.order[] locReturn = new CodeClass.order[0];
          if (Session["Cart"] != null && Session["Cart"] is CodeClass.order[])
          {
            locReturn = (CodeClass.order[])Session["Cart"];
          }
          return locReturn;
        }

        /// <summary>
        /// Each tick is a request, which keeps the session in use. The cart and the id counter are
        /// read and written back unchanged.
        /// </summary>
        protected void tmr_session_Tick(object sender, EventArgs e)
        {
          if (Session["Cart"] != null && Session["Cart"] is CodeClass.order[])
          {
            {
              CodeClass.order[] locOrder 
                = (CodeClass.order[])Session["Cart"];
              Session["Cart"] = locOrder;
            }
          }        
          if (Session["CartID"] != null && Session["CartID"] is Int32)
          {
            int iLocCartID = (int)Session["CartID"];
            Session["CartID"] = iLocCartID;
          }
        }

        /// <summary>
        /// Places the order for the signed-in user in four steps. It selects the delivery address
        /// and inserts the order row. For each cart line with a quantity above 0 it inserts an
        /// order product, reducing stock first for available lines. Finally it clears the cart. It
        /// stops before inserting anything when there is no user, the cart is empty, or no address
        /// id above 0 comes back.
        /// </summary>
        protected void btn_order_Click(object sender, EventArgs e)
        {
          MembershipUser loc_muser = Membership.GetUser(HttpContext.Current.User.Identity.Name);
          if (loc_muser == null) { return; }
          CodeClass.order[] cdta_cart = uf_cdta_ShoppingCart();
          int iCartLength = cdta_cart.Length;
          if (iCartLength < 1) { return; }
          // The Membership user key is cast to Guid and sent as text in the CustomerUserID
          // parameter.
          Guid guidLocCustomerID = (Guid)loc_muser.ProviderUserKey;
          // This Select runs for its Selected event, which stores the output StorageAddressID in
          // priv_i_storage_address_id; the next line checks that field.
          sqlds_top_storage_address.Select(DataSourceSelectArguments.Empty);
          if(priv_i_storage_address_id<1) {return;}
          
          string sLocComments = tbx_order_comments.Text;
          // Only whitespace-only comments are trimmed, which leaves them empty. Other comments are
          // kept as typed, surrounding spaces included.
          if (sLocComments.Trim() == "")
          {
            sLocComments = sLocComments.Trim();
          }
          
          // create an order record
          sqlds_order.InsertParameters["CustomerUserID"].DefaultValue = guidLocCustomerID.ToString();
          sqlds_order.InsertParameters["Comments"].DefaultValue = sLocComments;
          sqlds_order.InsertParameters["StorageAddressID"].DefaultValue = 
          priv_i_storage_address_id.ToString();                 
          // sqlds_order_Inserted sets priv_i_order_id from the output @ID during this call. If no
          // row is affected or the id is not above 0, the method stops here, before any product
          // line is written.
          int iAffectedRows = sqlds_order.Insert();
          if (iAffectedRows<1 || priv_i_order_id < 1) {return;}
          
          // fix record with order products
          string sLocOrderID= priv_i_order_id.ToString();
          for (int i = 0; i < iCartLength; i++)
          {
            CodeClass.order locOrder = cdta_cart[i];
            int iLocStockID = locOrder.i_stock_id;
            int iProductQuantity = locOrder.i_product_quantity;
            if (iProductQuantity < 1) { continue; }
            CodeClass.availability enLocAvailability = locOrder.cen_availability;
            bool bPreorder = false;            
            string sLocStockID = iLocStockID.ToString();
            // An available line re-reads its stock row and is skipped unless the row still holds
            // the requested quantity; otherwise the stock is reduced. With 5 in stock, ordering 3
            // stores 2, while ordering 6 skips the line. A preorder line is written with Preorder
            // true and leaves stock unchanged. stock_out and any other value are skipped.
            switch (enLocAvailability)
            {
              case CodeClass.availability.available:
                sqlds_product_quantity.SelectParameters["ID"].DefaultValue 
                = sLocStockID;
                // The Selected handler stores the output @Quantity in priv_i_stock_quantity, so
                // the check below sees the value for this stock id.
                sqlds_product_quantity.Select(DataSourceSelectArguments.Empty);
                if (priv_i_stock_quantity < iProductQuantity || priv_i_stock_quantity < 1) { continue; }
                int iQuantity = priv_i_stock_quantity - iProductQuantity;
                sqlds_product_quantity.UpdateParameters["ID"].DefaultValue 
                = sLocStockID;
                sqlds_product_quantity.UpdateParameters["Quantity"].DefaultValue 
                = iQuantity.ToString();                
                sqlds_product_quantity.Update();
                  break;
              case CodeClass.availability.preorder:               
                bPreorder = true;
                break;
              case CodeClass.availability.stock_out:              
              default: continue;              
            }
            // Only lines that reach this point become order products. A skipped line does not stop
            // the loop, and the order row has already been inserted.
            sqlds_order_product.InsertParameters["OrderID"].DefaultValue = sLocOrderID;
            sqlds_order_product.InsertParameters["ProductID"].DefaultValue = 
            locOrder.i_product_id.ToString();
            sqlds_order_product.InsertParameters["Price"].DefaultValue = 
            locOrder.d_product_price.ToString();
            sqlds_order_product.InsertParameters["Quantity"].DefaultValue = 
            iProductQuantity.ToString();            
            // bool.ToString gives "True" or "False".
            sqlds_order_product.InsertParameters["Preorder"].DefaultValue = 
            bPreorder.ToString();
            sqlds_order_product.Insert();            
          }

          // clean up
          Session.Remove("Cart");
          // Removing the counter restarts line ids at 1. The cart grid is rebound to show it
          // empty, and the product and stock grids are rebound so they query again after the stock
          // updates.
          Session.Remove("CartID");
          this.gvw_cart.DataSource = null;
          this.gvw_cart.DataBind();
          this.gvw_products.DataBind();
          this.gvw_stocks.DataBind();
        }

        protected void sqlds_order_Inserted(object sender, SqlDataSourceStatusEventArgs e)
        {
          priv_i_order_id 
            = (int)e.Command.Parameters["@ID"].Value;          
        }

        protected void sqlds_product_quantity_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
          priv_i_stock_quantity 
            = (int)e.Command.Parameters["@Quantity"].Value;          
        }

        protected void sqlds_top_storage_address_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
          priv_i_storage_address_id 
            = (int)e.Command.Parameters["@StorageAddressID"].Value;      
        }
        
      }
}
