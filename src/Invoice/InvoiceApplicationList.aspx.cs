/*
 * Code-behind for the invoice application list page; its load handler does nothing, so the page
 * adds no server-side work on any request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.SqlClient;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace CalbeRo.Invoice
{
    /// <summary>
    /// 发票申请单列表
    /// </summary>
    public partial class InvoiceApplicationList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }

}
