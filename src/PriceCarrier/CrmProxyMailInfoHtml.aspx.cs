/*
 * Shows one mail record read-only. On the first request it stores the current URL in session under
 * ReUrl, reads the id query value and loads the record through CrmProxyMailDA.GetID. It then
 * copies the title, begin time and contents into the page controls. A record whose GID is null
 * leaves the controls empty.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;


namespace CalbeRo.PriceCarrier
{
public partial class CrmProxyMailInfoHtml : System.Web.UI.Page
{
    CalbeRo.Models.CrmProxyMailEntity CrmProxyMailEntity = new CalbeRo.Models.CrmProxyMailEntity();
    CalbeRo.EntityDA.CrmProxyMailDA CrmProxyMailDA = new CalbeRo.EntityDA.CrmProxyMailDA();
    CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
    public string sSQL = string.Empty;
    public string PageMeta = "";
    public string Filesid = "";
    public string strGID = "";


    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request fills the controls; a postback keeps what the controls already
        // hold and does not reload the record.
        if (!this.IsPostBack)
        {
            Session["ReUrl"] = Request.Url.ToString().Trim();

            if (Request.QueryString["id"] != null)
            {
                strGID = Request.QueryString["id"].ToString();
            }
            if (strGID != "")
            {
                CrmProxyMailEntity = CrmProxyMailDA.GetID(strGID);

                if (CrmProxyMailEntity.GID != null)
                {
                    lbTITLE.Text = CrmProxyMailEntity.TITLE.ToString().Trim();
                    lbBEGINTIME.Text = CrmProxyMailEntity.BEGINTIME.ToString().Trim();
                    tbCONTENTS.Text = CrmProxyMailEntity.CONTENTS.ToString().Trim();
                }


            }


        }

    }
    /// <summary>
    /// Returns true only when int.Parse accepts s. Null, empty text, decimals and values beyond the
    /// Int32 range all throw and so give false: "12" gives true, while "1.5" gives false.
    /// </summary>
    public bool IsNumeric(string s)

    {

        bool blTemp = true;

        try
        {
            int i = int.Parse(s);
        }
        catch
        {
            blTemp = false;
        }

        return blTemp;

    }
}
}
