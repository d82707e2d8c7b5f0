/*
 * Checks sign-in and role-based access through the running site, and calls CodeClass's helpers
 * directly under the el-GR culture. The sign-in tests need the site's membership and role
 * providers and the seeded users; the rule tests need no site.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.UI.WebControls;
using FactorySales.Code;
using Xunit;

namespace FactorySales.Tests
{
    public class SignInTests
    {
        [Fact]
        public void WrongPasswordIsRefusedAndRightOneLetsTheAdministratorIn()
        {
            // A wrong password keeps the session on the login page, where the error text is shown.
            var refused = WebSession.SignIn("admin", "wrong", "Administrator/ControlPanel.aspx");
            Assert.Contains("Login.aspx", refused.Address.ToString());
            Assert.Contains("Λάθος όνομα χρήστη ή κωδικός.", refused.Text);

            var admin = WebSession.SignIn("admin", "admin#2026", "Administrator/ControlPanel.aspx");
            Assert.EndsWith("/Administrator/ControlPanel.aspx", admin.Address.AbsolutePath);
            Assert.Contains("Χρήστης: admin", admin.Text);
        }

        [Fact]
        public void CustomerAndVisitorAreKeptOutOfTheAdministratorArea()
        {
            // The customer is signed in, as the user line shows, but lacks the role, so the
            // protected page sends them back to the login page.
            var customer = WebSession.SignIn("customer1", "customer1#2026", "Administrator/ControlPanel.aspx");
            Assert.Contains("Χρήστης: customer1", customer.Text);
            Assert.Contains("Login.aspx", customer.Address.ToString());
            Assert.DoesNotContain("Πίνακας ελέγχου", customer.Text);

            var visitor = new WebSession();
            visitor.Get("Member/Orders.aspx");
            Assert.Contains("Login.aspx", visitor.Address.ToString());
        }
    }

    public class CodeClassRulesTests
    {
        public CodeClassRulesTests()
        {
            // xUnit creates a new instance for each test, so every test here runs with the decimal
            // comma and the date format of el-GR.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("el-GR");
        }

        [Fact]
        public void AvailabilityTextsRoundTripAndAnUnknownTextIsNeverOrdered()
        {
            // Every enum value must survive text and back, including stock_out through the default
            // branches.
            foreach (CodeClass.availability en in Enum.GetValues(typeof(CodeClass.availability)))
            {
                Assert.Equal(en, CodeClass.uf_cen_AvailabilityStringToEnum(CodeClass.uf_s_AvailabilityEnumToString(en)));
            }
            Assert.Equal("Προπαραγγελία", CodeClass.uf_s_AvailabilityEnumToString(CodeClass.availability.preorder));
            Assert.Equal(CodeClass.availability.stock_out, CodeClass.uf_cen_AvailabilityStringToEnum("κάτι άλλο"));
        }

        [Fact]
        public void ValuesAreReadInTheSiteCultureAndGridCellsDecoded()
        {
            Assert.Equal(12.5m, CodeClass.uf_d_ConvertValueToDecimal("12,5"));
            // "&nbsp;" becomes "", which does not parse, so the result is 0.
            Assert.Equal(0m, CodeClass.uf_d_ConvertValueToDecimal("&nbsp;"));
            // Surrounding spaces are trimmed before parsing.
            Assert.Equal(7, CodeClass.uf_i_ConvertValueToInteger(" 7 "));
            Assert.Equal(0, CodeClass.uf_i_ConvertValueToInteger("επτά"));
            Assert.Equal("", CodeClass.uf_s_ConvertValueToString("&nbsp;"));
            Assert.Equal("Α & Β", CodeClass.uf_s_ConvertValueToString("Α &amp; Β"));
        }

        [Fact]
        public void QueryStringFallsBackToZero()
        {
            // "x" is not a number and "id" is absent; both give 0.
            var request = new HttpRequest("Products.aspx", "http://localhost/Products.aspx", "page=3&index=x");
            Assert.Equal(3, CodeClass.uf_i_QueryStringToInteger(request, "page"));
            Assert.Equal(0, CodeClass.uf_i_QueryStringToInteger(request, "index"));
            Assert.Equal(0, CodeClass.uf_i_QueryStringToInteger(request, "id"));
        }

        [Fact]
        public void StepDatesKeepRealStampsAndWritePlaceholders()
        {
            var preset = new DateTime(2001, 1, 1);
            var stored = new DateTime(2026, 3, 12, 10, 0, 0);
            var now = new DateTime(2026, 3, 14, 9, 30, 0);
            Assert.Equal(stored, CodeClass.uf_dt_SetDateTimeByListItemSelection(true, stored, now));
            // The placeholder date is not later than itself, so a ticked step gets the current
            // time.
            Assert.Equal(now, CodeClass.uf_dt_SetDateTimeByListItemSelection(true, preset, now));
            Assert.Equal(new DateTime(), CodeClass.uf_dt_SetDateTimeByListItemSelection(false, stored, now));
            Assert.Equal(preset.ToString(), CodeClass.uf_s_DateTimeToString(new DateTime(), preset));
            // The stored time has no fractional seconds, so its el-GR text parses back to the same
            // value.
            Assert.Equal(stored, CodeClass.uf_dt_StringToDateTime(CodeClass.uf_s_DateTimeToString(stored, preset)));

            var submit = new DateTime(2026, 3, 10);
            // An empty text gives DateTime.MinValue, which is before the submit date, so the step
            // counts as not done.
            Assert.False(CodeClass.uf_b_DateTimeGreaterEqualCompare(CodeClass.uf_dt_StringToDateTime(""), submit));
            // The placeholder is also earlier than the submit date, so a step that only holds the
            // placeholder counts as not done.
            Assert.False(CodeClass.uf_b_DateTimeGreaterEqualCompare(preset, submit));
            Assert.True(CodeClass.uf_b_DateTimeGreaterEqualCompare(stored, submit));

            var step = new ListItem("Συλλογή");
            CodeClass.uf_v_CheckboxDateTimeControl(step, true);
            Assert.True(step.Selected);
        }
    }
}
