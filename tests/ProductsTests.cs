// Products.aspx over HTTP: one test per job, then the buying and ordering rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FactorySales.Tests
{
    public class ProductsTests
    {
        /// <summary>
        /// Prefix of the content page's controls in form field names and postback targets, so M +
        /// "gvw_products" is the product grid's full name.
        /// </summary>
        private const string M = "ctl00$MainContent$";
        /// <summary>
        /// Random marker, "x" plus eight hex digits, new for each test because xUnit builds a fresh
        /// instance per test; product names, searches and order comments carry it, so a test sees
        /// only its own rows in the shared database.
        /// </summary>
        private readonly string tag = "x" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Anonymous session that is not signed in; signed-in buyer sessions come from Customer
        /// instead.
        /// </summary>
        private readonly WebSession web = new WebSession();

        [Fact]
        public void StartPageListsPagesAndSortsTheCatalogue()
        {
            // Creates products 01 to 12 priced 101 to 112; the grid shows ten rows a page, so 11
            // and 12 start on page two.
            Twelve();
            // The site root already serves the product grid.
            Assert.Contains("gvw_products", web.Get(""));
            web.Get("Products.aspx?search=" + tag);
            Lists("10", "11");
            On("Page$2");
            Lists("12", "01");
            // Clicking the price header twice sorts descending and returns to the first page: 12
            // down to 03 are shown, and 02 and 01 fall off the list.
            On("Sort$Price", "Sort$Price");
            Lists("03 ", "02 ");
            Assert.Matches(tag + " 12 .*" + tag + " 03 ", Listed());
        }

        [Fact]
        public void SearchesByNameByDecimalCommaPriceAndByTheQueryString()
        {
            Twelve();
            Product(tag + " B", 4321.57m);
            // The space in the search is escaped for the query string; only product B matches, so
            // 01 is absent.
            web.Get("Products.aspx?search=" + Uri.EscapeDataString(tag + " B"));
            Lists("B", "01");
            // A lowercase search still finds B, so name matching ignores case.
            Type(web, "btn_search", "tbx_search", tag + " b");
            Lists("B", "01");
            // tag + " 0" matches 01 to 09 but not B.
            Type(web, "btn_search", "tbx_search", tag + " 0");
            Lists("09", "B");
            // A price typed with a decimal comma finds B's 4321.57 and no other product.
            Type(web, "btn_search", "tbx_search", "4321,57");
            Lists("B", "09");
            Type(web, "btn_search", "tbx_search", "");
            // An empty search lists everything, one page at a time: the count of encoded Select
            // postback calls equals the view's row count, capped at ten.
            Assert.Equal(Id("SELECT LEAST(COUNT(*), 10) FROM vw_Products"), Regex.Matches(web.Body, "gvw_products&#39;,&#39;Select").Count);
        }

        [Fact]
        public void SelectingShowsDetailsAndStocksAndKeepsSearchSortAndPage()
        {
            // Index 1 of Twelve is product 02.
            int second = Twelve()[1];
            // Six in stock with a discount of 10, shown below as 91,80, which is 102 less ten
            // percent.
            Stock(second, tag + " S", 6, 10m);
            web.Get("Products.aspx?search=" + tag);
            // Sorting by name twice gives descending order, so page two holds 02 then 01 and row 0
            // selects 02; the page in the query is zero-based.
            On("Sort$Name", "Sort$Name", "Page$2", "Select$0");
            Assert.EndsWith("?id=" + second + "&sort=Name&direction=Descending&page=1&index=0&search=" + tag, web.Address.Query);
            // Details show the category and the price in decimal-comma format, 102,00 €.
            Assert.Contains(tag + " 02 | tiles | 102,00 €", web.Text);
            Assert.Contains(tag + " S 6 91,80", web.Text);
            // After selecting, the list keeps its sort and page: 01 is still shown and 03 is not.
            Lists("01", "03");
            Assert.Equal(tag, web.Attribute("name", web.Name("tbx_search"), "value"));
        }

        [Fact]
        public void BuyingNeedsSignInAndFollowsStockOnlyAndTheChosenStock()
        {
            // only refuses to sell without stock; any may also be preordered.
            int only = Product(tag, 5m, true), any = Product(tag, 5m);
            // The anonymous session is asked to sign in and gets no add button.
            Expect(web, any, -1, "συνδεδείτε", false);
            var buyer = Customer();
            // The buyer lands on Products.aspx with no product chosen, so no add button is
            // rendered.
            Assert.DoesNotContain("btn_add_to_cart", buyer.Body);
            Expect(buyer, any, -1, "Μη διαθέσιμο απόθεμα", true);
            // Each product gets an empty storage as stock row 0 and a storage holding three as row
            // 1.
            foreach (int product in new[] { only, any }) { Stock(product, "S0", 0); Stock(product, "S3", 3); }
            // A stock-only product needs a stock row chosen first; row 0 is empty, while row 1 can
            // be bought.
            Expect(buyer, only, -1, "Επιλέξτε πρώτα", false);
            Expect(buyer, only, 0, "εξαντλήθηκε", false);
            Expect(buyer, only, 1, "μέχρι εξάντλησης", true);
            // A fresh stock-only product with no stock at all is reported as sold out even without
            // a chosen row.
            Expect(buyer, Product(tag, 5m, true), -1, "εξαντλήθηκε", false);
            // The other product stays buyable with or without a row, the empty row 0 included.
            Expect(buyer, any, -1, "προπαραγγείλετε", true);
            Expect(buyer, any, 1, "Αγορά από", true);
            Expect(buyer, any, 0, "Μη διαθέσιμο απόθεμα", true);
            // Row 0 of any is still selected from the last Expect, so the cart line takes storage
            // S0 as a preorder at 5,00.
            buyer.Click("btn_add_to_cart");
            Assert.Contains("S0 1 5,00 5,00 Προπαραγγελία", buyer.Text);
        }

        [Fact]
        public void AddsFromStockAndAsPreorderOnceEachWithTheTotal()
        {
            int tile = Product(tag + " T", 20m), glue = Product(tag + " G", 7.5m);
            Stock(tile, tag + " S", 5, 10m);
            // Adds the tile from row 0, then the next line clicks add again on the same page.
            var buyer = Add(Customer(), tile, 0);
            buyer.Click("btn_add_to_cart");
            string cart = Add(buyer, glue).Text;
            // The second click leaves one tile line, still of quantity 1.
            Assert.Single(Regex.Matches(cart, " T \\(tiles\\)"));
            // 20 less the 10 discount gives 18,00; the glue has no stock and so is a factory
            // preorder; 18,00 + 7,50 = 25,50.
            Assert.Contains(tag + " T (tiles) " + tag + " S 1 18,00 18,00 Διαθέσιμο", cart);
            Assert.Contains(tag + " G (tiles) Εργοστάσιο 1 7,50 7,50 Προπαραγγελία", cart);
            Assert.Contains("τιμή: 25,50 €", cart);
        }

        [Fact]
        public void ChangesQuantityWithinTheStockCancelsAndRemovesLines()
        {
            int tile = Product(tag, 20m);
            Stock(tile, "S", 4);
            // Asking for 9 from a stock of 4 keeps the line at 4: 4 × 20,00 = 80,00.
            var buyer = Edit(Add(Customer(), tile, 0), 0, "9");
            Assert.Contains("S 4 20,00 80,00 Διαθέσιμο", buyer.Text);
            // Switching to preorder lifts the cap and moves the line to the factory: 9 × 20,00 =
            // 180,00.
            Edit(buyer, 0, "9", true);
            string line = "Εργοστάσιο 9 20,00 180,00 Προπαραγγελία";
            Assert.Contains(line, buyer.Text);
            // Editing and then cancelling leaves the line as it was.
            buyer.PostBack(M + "gvw_cart", "Edit$0");
            buyer.PostBack(M + "gvw_cart", "Cancel$0");
            Assert.Contains(line, buyer.Text);
            buyer.PostBack(M + "gvw_cart", "Delete$0");
            // Deleting the only line empties the cart and removes the order button.
            Assert.Contains("άδειο", buyer.Text);
            Assert.DoesNotContain("btn_order", buyer.Body);
        }

        [Fact]
        public void OrderIsStoredWithItsProductsLowersTheStockAndEmptiesTheCart()
        {
            int tile = Product(tag, 20m), glue = Product(tag, 7.5m), stock = Stock(tile, "S", 5, 10m);
            // Tile from stock with quantity 2 is cart row 0; glue as a preorder with quantity 3 is
            // row 1.
            var buyer = Edit(Add(Edit(Add(Customer(), tile, 0), 0, "2"), glue), 1, "3");
            Order(buyer);
            Assert.Contains("άδειο", buyer.Text);
            // Stock drops from 5 to 3.
            Assert.Equal(3, Left(stock));
            // Quantity, price paid and PostgreSQL's t/f preorder flag per line, in insertion
            // order: the tile at 18.00 after its discount, the glue at 7.50.
            Assert.Equal("2 18.00 f|3 7.50 t", Lines());
            // Exactly one order with this test's comments, stored against the lowest storage
            // address and the fixed user ID in the query.
            Assert.Equal(1, Id("SELECT COUNT(*) FROM Orders WHERE Comments = @p0 AND StorageAddressID = (SELECT MIN(ID) FROM "
                + "StoragesAddresses) AND CustomerUserID = '00000000-0000-0000-0000-000000000002'", tag));
        }

        [Fact]
        public void OrderNeedsAStorageAddressAndLeavesOutLinesBeyondTheStock()
        {
            int tile = Product(tag, 20m), glue = Product(tag, 7.5m), stock = Stock(tile, "S", 5);
            // Tile quantity 4 from a stock of 5, plus glue as a preorder.
            var buyer = Add(Edit(Add(Customer(), tile, 0), 0, "4"), glue);
            // The site's role owns the table: forced row security without a policy hides every address from it.
            WebSession.Sql("ALTER TABLE StoragesAddresses ENABLE ROW LEVEL SECURITY, FORCE ROW LEVEL SECURITY");
            // The finally restores the table even when the order fails the test inside Send; tests
            // run one at a time, so no other test sees the hidden addresses.
            try { Order(buyer); }
            finally { WebSession.Sql("ALTER TABLE StoragesAddresses NO FORCE ROW LEVEL SECURITY, DISABLE ROW LEVEL SECURITY"); }
            // With no address visible, nothing is stored and both cart lines remain.
            Assert.Equal(0, Id("SELECT COUNT(*) FROM Orders WHERE Comments = @p0", tag));
            Assert.Equal(2, Regex.Matches(buyer.Text, "\\(tiles\\)").Count);
            // Stock now falls below the tile's 4, so the next order drops that line, stores only
            // the glue preorder and leaves the stock at 3.
            WebSession.Sql("UPDATE Stocks SET Quantity = 3 WHERE ID = @p0", stock);
            Order(buyer);
            Assert.Equal("1 7.50 t", Lines());
            Assert.Equal(3, Left(stock));
        }

        [Fact]
        public void SessionTimerTickKeepsTheCart()
        {
            var buyer = Add(Customer(), Product(tag, 7.5m));
            // An empty argument posts the session timer's tick.
            buyer.PostBack(M + "tmr_session", "");
            buyer.Get("Products.aspx");
            Assert.Contains(tag + " (tiles) Εργοστάσιο 1 7,50", buyer.Text);
        }

        /// <summary>
        /// Runs a scalar query and converts its result, such as a COUNT's bigint, to int.
        /// </summary>
        private static int Id(string sql, params object[] v) => Convert.ToInt32(WebSession.Sql(sql, v));

        private static int Left(int stock) => Id("SELECT Quantity FROM Stocks WHERE ID = @p0", stock);

        /// <summary>
        /// Created once, when the class is first used, and shared by all its products and storages;
        /// the category 'tiles' is why cart and detail texts show (tiles).
        /// </summary>
        private static readonly int unit = Id("INSERT INTO PricingUnits VALUES (DEFAULT, 'pcs') RETURNING ID"),
            category = Id("INSERT INTO ProductCategories VALUES (DEFAULT, 'tiles') RETURNING ID"),
            address = Id("INSERT INTO StoragesAddresses VALUES (DEFAULT, 'a', 'b', 'c', 'd') RETURNING ID");

        /// <summary>
        /// Parameters p0 to p4 are name, price, unit, category and the stock-only flag; returns the
        /// new product's ID.
        /// </summary>
        private static int Product(string name, decimal price, bool stockOnly = false)
            => Id("INSERT INTO Products VALUES (DEFAULT, 7, @p0, '', @p1, @p2, @p3, @p4) RETURNING ID", name, price, unit, category, stockOnly);

        /// <summary>
        /// Each call inserts its own storage with the given name at the shared address and its own
        /// discount row, then the stock row linking them with the quantity; returns the stock ID.
        /// </summary>
        private static int Stock(int product, string storage, int quantity, decimal discount = 0)
            => Id("WITH s AS (INSERT INTO Storages VALUES (DEFAULT, @p1, @p4) RETURNING ID), d AS (INSERT INTO Discounts VALUES (DEFAULT, @p3) "
                + "RETURNING ID) INSERT INTO Stocks VALUES (DEFAULT, @p0, (SELECT ID FROM s), (SELECT ID FROM d), @p2) RETURNING ID",
                product, storage, quantity, discount, address);

        /// <summary>
        /// Names tag 01 to tag 12 priced 101 to 112, returning their IDs in that order.
        /// </summary>
        private int[] Twelve() => Enumerable.Range(1, 12).Select(i => Product(tag + " " + i.ToString("00"), 100 + i)).ToArray();

        /// <summary>
        /// Each of this test's order lines as quantity, price and preorder flag, joined with | in
        /// line ID order.
        /// </summary>
        private object Lines()
            => WebSession.Sql("SELECT string_agg(concat_ws(' ', Quantity, Price, Preorder), '|' ORDER BY p.ID) FROM OrderProducts p "
                + "JOIN Orders o ON o.ID = p.OrderID WHERE o.Comments = @p0", tag);

        private static WebSession Customer() => WebSession.SignIn("customer1", "customer1#2026");

        // The product list: the page's text up to the product details.
        private string Listed() => web.Text.Substring(0, web.Text.IndexOf("Επιλεγμένο προϊόν"));

        /// <summary>
        /// Each step is a grid postback made from the page that the previous step returned.
        /// </summary>
        private void On(params string[] steps)
        {
            foreach (string step in steps) { web.PostBack(M + "gvw_products", step); }
        }

        /// <summary>
        /// Checks that one product name is on the current list and another is not.
        /// </summary>
        private void Lists(string shown, string hidden)
        {
            Assert.Contains(tag + " " + shown, Listed());
            Assert.DoesNotContain(tag + " " + hidden, Listed());
        }

        /// <summary>
        /// Clicks the button with the box set to text and every other field as the page holds it.
        /// </summary>
        private static void Type(WebSession on, string button, string box, string text)
            => on.Click(button, new Dictionary<string, string> { { on.Name(box), text } });

        /// <summary>
        /// The comments carry the tag so that Lines and the order counts find this test's order.
        /// </summary>
        private void Order(WebSession buyer) => Type(buyer, "btn_order", "tbx_order_comments", tag);

        /// <summary>
        /// stockRow -1 opens the product with no stock row chosen.
        /// </summary>
        private static WebSession Open(WebSession on, int product, int stockRow)
        {
            on.Get("Products.aspx?id=" + product);
            if (stockRow > -1) { on.PostBack(M + "gvw_stocks", "Select$" + stockRow); }
            return on;
        }

        private static void Expect(WebSession on, int product, int stockRow, string message, bool enabled)
        {
            Assert.Contains(message, Open(on, product, stockRow).Text);
            // enabled means the add button is rendered at all.
            Assert.Equal(enabled, on.Body.Contains("btn_add_to_cart"));
        }

        private static WebSession Add(WebSession on, int product, int stockRow = -1)
        {
            Open(on, product, stockRow).Click("btn_add_to_cart");
            return on;
        }

        /// <summary>
        /// Puts the cart row into edit mode, sets its quantity box (found by its title) and, if
        /// asked, the preorder choice, then posts the target of the row's Αποθήκευση link.
        /// </summary>
        private static WebSession Edit(WebSession on, int row, string quantity, bool preorder = false)
        {
            on.PostBack(M + "gvw_cart", "Edit$" + row);
            var values = new Dictionary<string, string> { { on.Attribute("title", "ProductQuantity", "name"), quantity } };
            if (preorder) { values[on.Name("rbtnl_cart")] = "ως προπαραγγελία"; }
            on.PostBack(Regex.Match(on.Body, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">Αποθήκευση").Groups[1].Value, "", values);
            return on;
        }
    }
}
