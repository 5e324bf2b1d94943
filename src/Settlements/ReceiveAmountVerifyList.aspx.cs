/*
 * Page class whose load handler is empty, so the page renders only its markup.
 */
namespace CalbeRo.Settlements
{
    using System;
    using System.Web.UI;

    public partial class ReceiveAmountVerifyList : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
