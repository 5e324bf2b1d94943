/*
 * Looks up one sea-export record by the hdBSNO query-string value and writes only its CLOSINGDATE
 * to the response as plain text, formatted yyyy-MM-dd HH:mm, or an empty string when the date is
 * unset.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.FeeCodes
{
    public partial class CLOSINGDATEAdapter : System.Web.UI.Page
    {
        private string hdBSNO = "";


        private string strPortName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["hdBSNO"] != null)
            {
                hdBSNO = Request.QueryString["hdBSNO"].ToString();
            }

            if (hdBSNO != "")
            {
                CalbeRo.Models.TopSeaeEntity topEntity = new CalbeRo.Models.TopSeaeEntity();
                CalbeRo.EntityDA.SeaExportInfoDA exportBLL = new CalbeRo.EntityDA.SeaExportInfoDA();
                //2.1 绑定
                topEntity = exportBLL.GetID(hdBSNO.ToString().Trim());
                // A null BSNO on the returned entity is taken as no match, and then nothing at all
                // is written.
                if (topEntity.BSNO != null)
                {
                    // Text containing 0001, which is the year a default DateTime prints, or empty
                    // text counts as no date.
                    if (topEntity.CLOSINGDATE.ToString().Trim().IndexOf("0001") > -1 || topEntity.CLOSINGDATE.ToString().Trim().Equals(""))
                    {
                        strPortName = "";
                    }
                    else
                    {
                        strPortName = Convert.ToDateTime(topEntity.CLOSINGDATE.ToString().Trim()).ToString("yyyy-MM-dd HH:mm").Trim();
                    }
                    Response.Write(strPortName);
                }
            }
        }
    }
}
