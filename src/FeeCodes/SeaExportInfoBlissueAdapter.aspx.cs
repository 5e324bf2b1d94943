/*
 * Answers a request with plain text. The OPNAME, BSINKNO and BSNO query values are read, and each
 * stays empty when absent. They are passed to T_ALL_DA.GetOpBlissueInsert, and the string it
 * returns is written straight into the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public partial class SeaExportInfoBlissueAdapter : System.Web.UI.Page
    {
        string strOPNAME = "";
        string strBSINKNO = "";
        string strBSNO = "";

        string strPortName = "";

        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["OPNAME"] != null)
            {
                strOPNAME = Request.QueryString["OPNAME"].ToString();
            }

            if (Request.QueryString["BSINKNO"] != null)
            {
                strBSINKNO = Request.QueryString["BSINKNO"].ToString();
            }

            if (Request.QueryString["BSNO"] != null)
            {
                strBSNO = Request.QueryString["BSNO"].ToString();
            }

            // Missing parameters reach the call as empty strings rather than null, so
            // GetOpBlissueInsert always receives three strings.
            strPortName = T_ALL_DA.GetOpBlissueInsert(strOPNAME, strBSINKNO, strBSNO);

            Response.Write(strPortName);

        }
    }
}
