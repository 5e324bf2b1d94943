/*
 * On the first request only, fills txt_outDate with the database server's current date as
 * yyyy-mm-dd, read from column rq through T_ALL_DA.GetStrSQL; postbacks keep the posted value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CalbeRo.EntityDA;
namespace CalbeRo.ZenmerioFee
{
    public partial class WmsFeeQuery : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                T_ALL_DA da = new T_ALL_DA();
                this.txt_outDate.Value = da.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
            }
        }
    }
}
