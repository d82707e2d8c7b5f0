/*
 * Drives the administrator pages end to end as a signed-in administrator, and seeds and checks the
 * shared database through WebSession.Sql. The tests cover control-panel navigation, a product's
 * full insert, select, edit and delete cycle, refused input, a delete the database blocks, pages
 * locked while the tables they need are empty, selection after a page change, and access by
 * non-administrators. Rows are named with Unique so that data left by earlier runs cannot match
 * the tests' text and query checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace FactorySales.Tests
{
    public class AdministratorTests
    {
        /// <summary>
        /// Listed in the order the control panel shows its links, because
        /// ControlPanelReachesEveryAdministratorPage compares the two sequences exactly.
        /// </summary>
        static readonly string[] Pages = { "PricingUnitsEntry", "ProductCategoriesEntry", "DiscountsEntry",
            "StoragesAddressesEntry", "StoragesEntry", "ProductsEntry", "StocksEntry", "Orders" };
        /// <summary>
        /// The name prefix the grids carry inside the page's nested content areas; a grid's
        /// postback target is this prefix followed by the grid's ID.
        /// </summary>
        const string Grid = "ctl00$ctl00$MainContent$ChildContent$";
        /// <summary>
        /// The shared start of the lock message; the tests expect the page to append the texts for
        /// the missing tables, joined with " / ", and end with a period.
        /// </summary>
        const string Locked = "Ο πίνακας όψεως και η φόρμα καταχώρησης απενεργοποιήθηκαν μέχρι να εισαχθεί μια εγγραφή";

        /// <summary>
        /// Eight hex digits of a new GUID keep each name distinct across runs, so checks by name
        /// only match this run's row.
        /// </summary>
        static string Unique(string prefix) { return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8); }
        /// <summary>
        /// Turns a scalar such as the value of a RETURNING ID clause into an int.
        /// </summary>
        static int Id(string sql, params object[] v) { return Convert.ToInt32(WebSession.Sql(sql, v)); }

        /// <summary>
        /// Asserts that the session landed on the requested page, so a failed sign-in fails here
        /// instead of in a later step.
        /// </summary>
        static WebSession Admin(string page)
        {
            var web = WebSession.SignIn("admin", "admin#2026", "Administrator/" + page + ".aspx");
            Assert.EndsWith("/Administrator/" + page + ".aspx", web.Address.AbsolutePath);
            return web;
        }

        static string Message(WebSession web)
        {
            // A failed match leaves group 1 empty, so a page without the label, or with an empty
            // label, gives "".
            return WebUtility.HtmlDecode(Regex.Match(web.Body, "_lbl_message\"[^>]*>([^<]*)<").Groups[1].Value);
        }

        /// <summary>Pages the grid forward until it shows the text, then selects that row.</summary>
        static void SelectRow(WebSession web, string grid, string text)
        {
            // The first page is already shown, so paging starts at 2; asserting each page link
            // exists makes a missing text fail the test instead of looping forever.
            for (int page = 2; !web.Body.Contains(text); page++)
            {
                Assert.Contains("Page$" + page, web.Body);
                web.PostBack(Grid + grid, "Page$" + page);
            }
            // First throws if the text appears only outside a table row.
            var row = Regex.Matches(web.Body, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text));
            // The row's Select$n argument, where n is the row's index on the current grid page.
            web.PostBack(Grid + grid, Regex.Match(row.Value, "Select\\$\\d+").Value);
        }

        [Fact]
        public void ControlPanelReachesEveryAdministratorPage()
        {
            var web = Admin("ControlPanel");
            // The href of each control whose id contains ChildContent_hlnk_, in page order.
            var links = Regex.Matches(web.Body, "id=\"[^\"]*ChildContent_hlnk_[^\"]*\" href=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(Pages.Select(p => p + ".aspx"), links);
            foreach (string link in links)
            {
                web.Get("Administrator/" + link);
                Assert.EndsWith("/Administrator/" + link, web.Address.AbsolutePath);
            }
        }

        [Fact]
        public void ProductGoesThroughInsertSelectEditAndDelete()
        {
            string unit = Unique("Μονάδα"), category = Unique("Κατηγορία"), name = Unique("Προϊόν");
            // The unit and category are inserted directly so the product form's drop-down lists
            // have values to choose.
            int unitId = Id("INSERT INTO PricingUnits (Name) VALUES (@p0) RETURNING ID", unit);
            int categoryId = Id("INSERT INTO ProductCategories (Name) VALUES (@p0) RETURNING ID", category);
            var web = Admin("ProductsEntry");
            // The price uses a decimal comma, "on" ticks the stock-only box, and the description
            // is left empty.
            var form = new Dictionary<string, string>
            {
                { web.Name("tbx_code"), "4711" }, { web.Name("tbx_name"), name }, { web.Name("tbx_description"), "" },
                { web.Name("tbx_price"), "12,5" }, { web.Name("cbx_stock_only"), "on" },
                { web.Name("ddl_pricing_unit"), unitId.ToString() }, { web.Name("ddl_product_category"), categoryId.ToString() },
            };
            web.Click("btn_insert", form);
            // The query also requires StockOnly to be true and the empty description to be stored
            // as '' rather than NULL.
            Assert.Equal(12.5m, WebSession.Sql("SELECT Price FROM Products WHERE Name = @p0 AND StockOnly AND Description = ''", name));

            SelectRow(web, "gvw_products", name);
            Assert.Contains("Όνομα: " + name, web.Text);
            // The price is shown with two decimals and a comma, so 12,5 appears as 12,50.
            Assert.Contains("Τιμή: 12,50 ανά " + unit, web.Text);

            web.Click("btn_edit");
            // The test later expects StockOnly to be false, so the null value submits the box
            // unticked.
            web.Click("btn_update", new Dictionary<string, string> { { web.Name("tbx_price"), "13,75" }, { web.Name("cbx_stock_only"), null } });
            Assert.Contains(name + " 13,75 " + unit, web.Text);
            Assert.Equal(false, WebSession.Sql("SELECT StockOnly FROM Products WHERE Name = @p0", name));

            web.Click("btn_delete");
            Assert.Equal("Η εγγραφή διαγράφηκε.", Message(web));
            Assert.DoesNotContain(name, web.Text);
            // The returned name is unused; the lookup targets the insert button, which the form
            // shows once it offers a new record again.
            web.Name("btn_insert");
            Assert.Equal(0L, WebSession.Sql("SELECT COUNT(*) FROM Products WHERE Name = @p0", name));
        }

        [Fact]
        public void InvalidValuesAreRefusedAndKeptInTheForm()
        {
            var web = Admin("DiscountsEntry");
            long before = (long)WebSession.Sql("SELECT COUNT(*) FROM Discounts");
            // An empty value, a number out of range and text that is not a number.
            foreach (string value in new[] { "", "150", "δέκα" })
            {
                web.Click("btn_insert", new Dictionary<string, string> { { web.Name("tbx_percentage"), value } });
                // The star is a validator's error mark.
                Assert.Contains(">*</span>", web.Body);
                // The refused value must still be in the text box, so the form was not bound
                // again.
                Assert.Equal(value, web.Fields()[web.Name("tbx_percentage")]);
            }
            // An unchanged count shows that none of the three values was inserted.
            Assert.Equal(before, WebSession.Sql("SELECT COUNT(*) FROM Discounts"));
        }

        [Fact]
        public void RecordInUseIsNotDeletedAndThePageKeepsWorking()
        {
            string address = Unique("Οδός");
            int id = Id("INSERT INTO StoragesAddresses (Address, City, PostalCode, Phone) VALUES (@p0, 'Πάτρα', '26221', '2610000000') RETURNING ID", address);
            // A storage that points to the address puts the address in use, so the database
            // refuses its delete.
            WebSession.Sql("INSERT INTO Storages (Name, StorageAddressID) VALUES ('Αποθήκη', @p0)", id);
            var web = Admin("StoragesAddressesEntry");
            SelectRow(web, "gvw_storages_addresses", address);
            web.Click("btn_delete");
            Assert.Equal("Η εγγραφή δεν διαγράφηκε, επειδή χρησιμοποιείται από άλλες εγγραφές.", Message(web));
            Assert.Equal(1L, WebSession.Sql("SELECT COUNT(*) FROM StoragesAddresses WHERE ID = @p0", id));

            // Selecting and editing again shows the page still works after the refused delete.
            SelectRow(web, "gvw_storages_addresses", address);
            web.Click("btn_edit");
            web.Click("btn_update", new Dictionary<string, string> { { web.Name("tbx_city"), "Λάρισα" } });
            Assert.Contains(address + ", Λάρισα", web.Text);
        }

        /// <summary>The page's message while the given tables show no rows to the site.</summary>
        static string MessageWithout(string page, params string[] tables)
        {
            // Forcing row level security subjects the table owner to it as well; the test relies
            // on the site then seeing no rows in these tables.
            foreach (string table in tables) { WebSession.Sql("ALTER TABLE " + table + " ENABLE ROW LEVEL SECURITY, FORCE ROW LEVEL SECURITY"); }
            try
            {
                var web = Admin(page);
                // The insert button must be disabled exactly when at least one table is hidden.
                Assert.Equal(tables.Length > 0, Regex.IsMatch(web.Body, "<input[^>]*btn_insert[^>]*disabled="));
                return Message(web);
            }
            finally
            {
                // Runs even when an assertion fails, so other tests see the rows again.
                foreach (string table in tables) { WebSession.Sql("ALTER TABLE " + table + " NO FORCE ROW LEVEL SECURITY, DISABLE ROW LEVEL SECURITY"); }
            }
        }

        [Fact]
        public void EntryPagesStayLockedUntilTheRecordsTheyNeedExist()
        {
            // One row in each table, so only the tables hidden by MessageWithout count as empty.
            WebSession.Sql("INSERT INTO StoragesAddresses (Address, City, PostalCode, Phone) VALUES ('Οδός 1', 'Βόλος', '38221', '2421000000');"
                + "INSERT INTO Storages (Name, StorageAddressID) SELECT 'Αποθήκη', MAX(ID) FROM StoragesAddresses;"
                + "INSERT INTO PricingUnits (Name) VALUES ('Μονάδα'); INSERT INTO ProductCategories (Name) VALUES ('Κατηγορία'); INSERT INTO Discounts (Percentage) VALUES (5);"
                + "INSERT INTO Products (Code, Name, Price, PricingUnitID, ProductCategoryID) SELECT 1, 'Προϊόν', 1, MAX(ID), (SELECT MAX(ID) FROM ProductCategories) FROM PricingUnits");
            Assert.Equal(Locked + " στις διευθύνσεις αποθηκών.", MessageWithout("StoragesEntry", "StoragesAddresses"));
            Assert.Equal(Locked + " στις μονάδες τιμολόγησης.", MessageWithout("ProductsEntry", "PricingUnits"));
            // With two tables hidden, both texts appear, in this order.
            Assert.Equal(Locked + " στις μονάδες τιμολόγησης / στις κατηγορίες προϊόντων.", MessageWithout("ProductsEntry", "PricingUnits", "ProductCategories"));
            Assert.Equal(Locked + " στα προϊόντα / στις αποθήκες.", MessageWithout("StocksEntry", "Products", "Storages"));
            Assert.Equal(Locked + " στις εκπτώσεις.", MessageWithout("StocksEntry", "Discounts"));
            foreach (string page in new[] { "StoragesEntry", "ProductsEntry", "StocksEntry" })
            {
                // With no table hidden, the message is empty and the insert button is enabled.
                Assert.Equal("", MessageWithout(page));
            }
        }

        [Fact]
        public void PageChangeLeavesNoRecordSelected()
        {
            // Eleven extra categories give the grid a second page, so Page$2 has somewhere to go.
            WebSession.Sql("INSERT INTO ProductCategories (Name) SELECT 'Κατηγορία ' || g FROM generate_series(1, 11) g");
            var web = Admin("ProductCategoriesEntry");
            web.PostBack(Grid + "gvw_product_categories", "Select$0");
            web.Click("btn_edit");
            // The row at index 0 of page 2 is another record, so after the page change the form
            // must leave edit mode and offer a new record.
            web.PostBack(Grid + "gvw_product_categories", "Page$2");
            web.Name("btn_insert");
            Assert.DoesNotContain("btn_update", web.Body);
        }

        [Fact]
        public void CustomerAndVisitorAreKeptOutOfEveryAdministratorPage()
        {
            // Without a target page, this only signs the customer in; both sessions then request
            // every administrator page.
            var customer = WebSession.SignIn("customer1", "customer1#2026");
            var visitor = new WebSession();
            foreach (string page in Pages.Concat(new[] { "ControlPanel" }))
            {
                foreach (var web in new[] { customer, visitor })
                {
                    web.Get("Administrator/" + page + ".aspx");
                    Assert.Contains("/Login.aspx", web.Address.AbsolutePath);
                }
            }
        }
    }
}
