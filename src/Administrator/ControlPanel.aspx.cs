/*
 * An ASP.NET page whose load handler is empty, so it adds no server-side behaviour.
 */
namespace FactorySales.Administrator
{
    using System;

    public class ControlPanel : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
