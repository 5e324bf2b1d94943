/*
 * Answers a plain-text check for one bsno: with handle=put, it writes the BLNO of the single
 * op_blissue row whose BLSTATUS is one of the two listed values, "0" if that BLNO is blank, and an
 * empty string in every other case.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes {
    public partial class SeaExportInfoBlissueCheckoutAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the reply text; it first receives the row count and is then reused for the BLNO.
        /// </summary>
        private string strPortName = "";

        private string strBSNO = "";

        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                string handle = Request.QueryString["handle"].ToString().Trim();
                if (Request.QueryString["bsno"] != null)
                {
                    strBSNO = Request.QueryString["bsno"].ToString();
                }

                // The comparison is case-sensitive after trimming, so only the exact value put is
                // handled.
                if (handle.Trim() == "put")
                {
                    if (strBSNO != "")
                    {
                        strPortName = "";
                        // The count comes back as text and is compared with "1", so zero or
                        // several matching rows both end in an empty reply.
                        strPortName = T_ALL_DA.GetStrSQL("snum", "select count(*) as snum from op_blissue where (BLSTATUS='放单申请' or BLSTATUS='批准放单') and bsno='" + strBSNO.Trim().Replace("'", "''") + "'");
                        if (strPortName.Trim() == "1")
                        {
                            // Uses the same filter as the count, so top 1 returns the one row just
                            // counted.
                            strPortName = T_ALL_DA.GetStrSQL("BLNO", "select top 1 BLNO from op_blissue where (BLSTATUS='放单申请' or BLSTATUS='批准放单') and bsno='" + strBSNO.Trim().Replace("'", "''") + "'");
                            if (strPortName.Trim() == "")
                            {
                                strPortName = "0";
                            }
                        }
                        else
                        {
                            strPortName = "";
                        }
                    }
                }
            }

            // Runs on every request, so a missing handle or bsno still gets an empty body.
            Response.Write(strPortName);
        }
    }
}
