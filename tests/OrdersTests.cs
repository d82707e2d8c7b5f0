/*
 * Tests the customer and administrator order pages by seeding orders straight into the database
 * with SQL, then driving the ASP.NET pages over HTTP through WebSession and checking the rendered
 * text and the stored date columns. OrdersPages holds the shared helpers. NewOrder builds a fresh
 * order, and Select and Administrator open it in the grid by its ID. Steps and Tick read and
 * change the four status checkboxes and the two buttons. Each test tags its products with a random
 * Tag so that rows left by other tests never match its assertions.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace FactorySales.Tests
{
    /// <summary>Orders made with SQL; the order pages driven over HTTP.</summary>
    public abstract class OrdersPages
    {
        /// <summary>
        /// Value that an unset order date column reads back as, so the tests compare against it to
        /// tell whether a step was stamped.
        /// </summary>
        public static readonly DateTime Placeholder = new DateTime(2001, 1, 1);

        /// <summary>A new order: 3 x 2,50 of a product, from a storage address, both named by the tag.</summary>
        public static int NewOrder(string user, string tag)
        {
            // One statement chains CTEs to insert a unit, a category, a storage address and a
            // product named by the tag (@p1), plus an order for the user named by @p0. It adds one
            // line of 3 at 2.5, so pages show 2,50 × 3 = 7,50. It returns the new order's ID, and
            // no order is created if the user name matches no row.
            return (int)WebSession.Sql(@"WITH u AS (INSERT INTO PricingUnits (Name) VALUES ('τεμ') RETURNING ID),
 c AS (INSERT INTO ProductCategories (Name) VALUES ('κατ') RETURNING ID),
 a AS (INSERT INTO StoragesAddresses (Address, City, PostalCode, Phone) VALUES (@p1, 'Σίνδος', '57022', '2310') RETURNING ID),
 p AS (INSERT INTO Products (Code, Name, Price, PricingUnitID, ProductCategoryID) SELECT 7, @p1, 2.5, u.ID, c.ID FROM u, c RETURNING ID),
 o AS (INSERT INTO Orders (CustomerUserID, StorageAddressID) SELECT UserID, a.ID FROM a, Users WHERE UserName = @p0 RETURNING ID)
INSERT INTO OrderProducts (OrderID, ProductID, Price, Quantity) SELECT o.ID, p.ID, 2.5, 3 FROM o, p RETURNING OrderID", user, tag);
        }

        /// <summary>
        /// Eight hex characters of a new GUID, enough to keep each test's rows apart.
        /// </summary>
        public static string Tag() => "T-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// The column name is spliced into the SQL text, and the result is cast straight to
        /// DateTime.
        /// </summary>
        public static DateTime Date(string column, int order) => (DateTime)WebSession.Sql("SELECT " + column + " FROM Orders WHERE ID = @p0", order);

        public static void Select(WebSession web, int order)
        {
            // Finds the grid row whose ID cell equals the order and captures the postback target
            // (group 1) and the Select$n argument (group 2) of that row's link. The cell match is
            // exact, so ID 12 does not pick row 123.
            var link = Regex.Match(web.Body, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;(Select\\$\\d+)&#39;\\)\">[^<]*</a></td><td>" + order + "</td>");
            Assert.True(link.Success, "no order " + order);
            web.PostBack(link.Groups[1].Value, link.Groups[2].Value);
        }

        public static WebSession Administrator(int order)
        {
            var web = WebSession.SignIn("admin", "admin#2026", "Administrator/Orders.aspx");
            Select(web, order);
            return web;
        }

        /// <summary>Boxes ticked / boxes, save and cancel locked, e.g. "1100/000000".</summary>
        public static string Steps(WebSession web)
        {
            // Builds two digit strings. Only the four checkboxes add to ticked, but all six
            // controls add to locked, giving the form 4 digits, "/", 6 digits.
            string ticked = "", locked = "";
            foreach (string id in "cbxl_order_status_0 cbxl_order_status_1 cbxl_order_status_2 cbxl_order_status_3 btn_order_status btn_cancel".Split(' '))
            {
                string tag = Regex.Match(web.Body, "<input[^>]*" + id + "\"[^>]*>").Value;
                // An input missing from the page yields an empty match, so it counts as unticked
                // and unlocked.
                ticked += id.StartsWith("btn") ? "" : tag.Contains("checked") ? "1" : "0";
                locked += tag.Contains("disabled") ? "1" : "0";
            }
            return ticked + "/" + locked;
        }

        public static void Tick(WebSession web, int step)
        {
            // Posts the checkbox back with its own value attribute as the form field, which makes
            // the server treat that box as ticked.
            string name = web.Name("cbxl_order_status$" + step);
            web.PostBack(name, "", new Dictionary<string, string> { { name, web.Attribute("name", name, "value") } });
        }
    }

    public class OrdersMemberTests : OrdersPages
    {
        [Fact]
        public void CustomerSeesOnlyOwnOrdersAndTheSelectedOnesProductsAndPrintLink()
        {
            string tag = Tag();
            // Two orders for two customers, so the grid can be checked for leaking the other
            // customer's order.
            int own = NewOrder("customer1", tag), other = NewOrder("customer2", tag);
            var web = WebSession.SignIn("customer1", "customer1#2026", "Member/Orders.aspx");
            Assert.DoesNotContain("<td>" + other + "</td>", web.Body);
            Select(web, own);
            // Product name, unit price, quantity and line total, in the page's comma-decimal
            // format.
            Assert.Contains(tag + " 2,50 3 7,50", web.Text);
            Assert.EndsWith("OrderPrint.aspx?id=" + own, web.Attribute("id", "ctl00_MainContent_hlnk_print_order", "href"));
        }

        [Fact]
        public void PrintoutShowsRecipientDispatcherProductsTotalAndAsksToPrint()
        {
            string tag = Tag();
            int order = NewOrder("customer1", tag);
            // The same printout must render for the owning customer and for the administrator.
            foreach (var web in new[] { WebSession.SignIn("customer1", "customer1#2026"), WebSession.SignIn("admin", "admin#2026") })
            {
                web.Get("Member/OrderPrint.aspx?id=" + order);
                Assert.Contains("Παραλήπτης: Γεώργιος Παπαδόπουλος Εγνατίας 10", web.Text);
                Assert.Contains("Αποστολέας: FactorySales " + tag, web.Text);
                Assert.Contains("Ημερομηνία αποστολής: Σε αναμονή.", web.Text);
                Assert.Contains(tag + " 2,50 3 7,50 Συνολική αξία 7,50", web.Text);
                Assert.Contains("window.print()", web.Body);
            }
        }

        [Fact]
        public void PrintoutIsRefusedToAnotherCustomerAndEmptyForAMissingOrBadId()
        {
            string tag = Tag();
            int order = NewOrder("customer1", tag);
            var web = WebSession.SignIn("customer2", "customer2#2026");
            // Another customer's order, no id, a non-numeric id and a large id expected to match
            // nothing must all leave out the products, both recipients and the print call.
            foreach (string query in new[] { "?id=" + order, "", "?id=abc", "?id=999999" })
            {
                web.Get("Member/OrderPrint.aspx" + query);
                Assert.DoesNotContain(tag + " 2,50", web.Text);
                Assert.DoesNotContain("Παπαδόπουλος", web.Text);
                Assert.DoesNotContain("Νικολάου", web.Text);
                Assert.DoesNotContain("window.print()", web.Body);
            }
        }

        [Fact]
        public void DispatchLineShowsTheDispatchDateAndCancellationWins()
        {
            int order = NewOrder("customer1", Tag());
            var web = WebSession.SignIn("admin", "admin#2026");
            // Sets a dispatch stamp directly. The next page then shows it day-first without
            // leading zeros, until a cancel stamp replaces that line.
            WebSession.Sql("UPDATE Orders SET DispatchDate = '2030-05-06 07:08:09' WHERE ID = @p0", order);
            web.Get("Member/OrderPrint.aspx?id=" + order);
            Assert.Contains("αποστολής: 6/5/2030 7:08:09", web.Text);
            WebSession.Sql("UPDATE Orders SET CancelDate = now() WHERE ID = @p0", order);
            web.Get("Member/OrderPrint.aspx?id=" + order);
            Assert.Contains("αποστολής: Η παραγγελία ακυρώθηκε.", web.Text);
        }
    }

    public class OrdersAdministratorTests : OrdersPages
    {
        [Fact]
        public void AdministratorTicksALaterStepAndSavingStampsTheDoneSteps()
        {
            int order = NewOrder("customer1", Tag());
            var web = Administrator(order);
            // A new order starts with nothing ticked and nothing locked.
            Assert.Equal("0000/000000", Steps(web));
            Tick(web, 1);
            // Ticking step 1 alone also ticks step 0, so earlier steps follow a later one.
            Assert.Equal("1100/000000", Steps(web));
            web.Click("btn_order_status");
            Assert.NotEqual(Placeholder, Date("CollectDate", order));
            Assert.NotEqual(Placeholder, Date("PricingDate", order));
            Assert.Equal(Placeholder, Date("DispatchDate", order));
            // A new session re-reads the order, proving the ticks were saved and not only echoed
            // back by the postback.
            Assert.Equal("1100/000000", Steps(Administrator(order)));
        }

        [Fact]
        public void CompletingKeepsEarlierStampsTakesTheChosenAddressAndIsNeverRewritten()
        {
            string tag = Tag();
            int order = NewOrder("customer1", tag), chosen = NewOrder("customer2", tag + "β");
            int address = (int)WebSession.Sql("SELECT StorageAddressID FROM Orders WHERE ID = @p0", chosen);
            // Pre-stamps the submit and collect steps, with the collect time cut to whole seconds,
            // so the test can show that completing keeps the earlier stamp.
            WebSession.Sql("UPDATE Orders SET SubmitDate = now() - interval '2 days', CollectDate = date_trunc('second', now() - interval '1 day') WHERE ID = @p0", order);
            DateTime collect = Date("CollectDate", order);
            var web = Administrator(order);
            Tick(web, 3);
            Assert.Equal("1111/000000", Steps(web));
            // Saves with the address dropdown set to the other order's storage address, which the
            // order must then take.
            web.Click("btn_order_status", new Dictionary<string, string> { { web.Name("ddl_storage_address"), address.ToString() } });
            Assert.Equal(collect, Date("CollectDate", order));
            DateTime complete = Date("CompleteDate", order);
            Assert.NotEqual(Placeholder, complete);
            Assert.Equal(address, (int)WebSession.Sql("SELECT StorageAddressID FROM Orders WHERE ID = @p0", order));
            // Once complete, all boxes are ticked and every control is locked.
            Assert.Equal("1111/111111", Steps(web));

            // Waits past one second, so a rewrite of CompleteDate on the second save would give a
            // different stamp.
            System.Threading.Thread.Sleep(1100);
            web.Click("btn_order_status");
            Assert.Equal(complete, Date("CompleteDate", order));
            Assert.Equal("1111/111111", Steps(Administrator(order)));
        }

        [Fact]
        public void CancelStampsOnceAndACancelledOrderLocksUntilAnotherIsSelected()
        {
            int order = NewOrder("customer1", Tag()), other = NewOrder("customer2", Tag());
            var web = Administrator(order);
            web.Click("btn_cancel");
            // Cancelling locks all six controls without ticking any step.
            Assert.Equal("0000/111111", Steps(web));
            DateTime cancel = Date("CancelDate", order);
            Assert.NotEqual(Placeholder, cancel);
            // Same wait as before, so a second stamp from the repeated click would differ from the
            // first.
            System.Threading.Thread.Sleep(1100);
            web.Click("btn_cancel");
            Assert.Equal(cancel, Date("CancelDate", order));
            // The lock comes back when a new session selects the cancelled order, and clears once
            // an uncancelled order is selected in the same session.
            var admin = Administrator(order);
            Assert.Equal("0000/111111", Steps(admin));
            Select(admin, other);
            Assert.Equal("0000/000000", Steps(admin));
        }

        [Fact]
        public void SavingOrChangingAStepOfAnOrderCancelledMeanwhileKeepsTheCancellationAndLocksIt()
        {
            int order = NewOrder("customer1", Tag());
            var web = Administrator(order);
            // The order is cancelled in the database after the page loaded, so the page still
            // shows it as open.
            WebSession.Sql("UPDATE Orders SET CancelDate = now() WHERE ID = @p0", order);
            DateTime cancel = Date("CancelDate", order);
            web.Click("btn_order_status");
            Assert.Equal(cancel, Date("CancelDate", order));
            // Ticking still shows the box as ticked, but the page locks everything and the cancel
            // stamp stays unchanged.
            Tick(web, 0);
            Assert.Equal("1000/111111", Steps(web));
            Assert.Equal(cancel, Date("CancelDate", order));
        }

        [Fact]
        public void PrintLinkOpensThePrintoutOfTheSelectedOrder()
        {
            string tag = Tag();
            var web = Administrator(NewOrder("customer2", tag));
            // The administrator page gives the print link a different client ID. Its href is
            // resolved against the current page address before it is fetched.
            web.Get(new Uri(web.Address, web.Attribute("id", "ctl00_ctl00_MainContent_ChildContent_hlnk_print_order", "href")).ToString());
            Assert.Contains("Παραλήπτης: Μαρία Νικολάου", web.Text);
            Assert.Contains(tag + " 2,50 3 7,50", web.Text);
        }
    }
}
