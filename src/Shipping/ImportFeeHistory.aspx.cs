/*
 * Reads the handle, oplb and historytype query values into fields, and copies oplb and historytype
 * into the hidden inputs h_oplb and h_type so the page's client side can read them. A missing
 * parameter leaves its field and input unchanged.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using CalbeRo.Shipping;
using Newtonsoft.Json;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    public partial class ImportFeeHistory : System.Web.UI.Page
    {
        private int iFeeType;
        private string strHandle;
        private string stroplb;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            //获取输入的 oplb 外贸 内贸 仓储
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
                h_oplb.Value = stroplb;
            }

            if (Request.QueryString["historytype"] != null)
            {
                // int.Parse throws if historytype is not a whole number, failing the request;
                // surrounding spaces are accepted, so " 7" is stored in h_type as "7".
                iFeeType = int.Parse(Request.QueryString["historytype"].ToString());
                h_type.Value = iFeeType.ToString();
                //判断所选取的费用类型，可能是应收应付调用，或者是代理调用
            }
        }

    }
}
