/*
 * Returns small plain-text answers for one business number (BSNO) taken from the query string, for
 * a caller that reads the raw response body. Page_Load first requires a USERID in session. On a
 * first request, handle=feestatus writes four comma-separated integer flags. handle=put writes an
 * empty string when the user may go on, or a refusal message. With no handle, the page writes the
 * issue type from getBSNO. The helpers communicate through the page fields strBSNO, strUserID and
 * strPortName, so Page_Load must fill those fields before calling them.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public partial class OpBlissueAdapter : System.Web.UI.Page
    {

        private string strMark;
        private string strPos;
        private int iPos = 0;
        public string strPortName = "";
        public string strBSNO = "";
        public string strUserID;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without a session user the request moves to the error page, and return skips all
            // output, so every helper below can rely on strUserID being set.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // The answer is written only on the first request; a postback writes nothing from this
            // method.
            if (!IsPostBack)
            {
                string strURL = this.Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws FormatException when pos is present but not an integer,
                    // which ends the request before anything is written.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["BSNO"] != null)
                {
                    strBSNO = Request.QueryString["BSNO"].ToString();
                }

                if (Request.QueryString["handle"] != null)
                {
                    strPortName = "";
                    string strHandle = Request.QueryString["handle"].ToString();
                    // Any other handle value leaves strPortName as the empty string set above, so
                    // the response body is empty.
                    if (strHandle.Trim().Equals("feestatus"))
                    {
                        strPortName = GetByTYPE().ToString();
                        // The field strPortName is read before GetByPUT runs, because C# evaluates
                        // the left operand of + first, so the count GetByPUT stores in the field
                        // is discarded. For example, flags 1, 2, 0 and 1 give "1,2,0,1".
                        strPortName = strPortName + "," + GetByPUT().ToString();
                        strPortName = strPortName + "," + GetFeeByBSNODF().ToString();
                        strPortName = strPortName + "," + GetFeeByBSNOFEESTATUS().ToString();
                    }
                    if (strHandle.Trim().Equals("put"))
                    {
                        strPortName = "";
                        strPortName = GetPut();
                    }
                    Response.Write(strPortName);
                }
                else
                {
                    // Without a handle the body is the issue type from getBSNO, or empty when no
                    // matching record has an ID.
                    strPortName = getBSNO();
                    Response.Write(strPortName);
                }
            }
        }
        /// <summary>
        /// Returns an empty string when the request is allowed. Otherwise it returns the first
        /// refusal found: first the sales-person check, then the check for an existing release row.
        /// </summary>
        private string GetPut()
        {
            string strPortName = "";
            T_ALL_DA bll = new T_ALL_DA();
            string strSHOWNAME = bll.GetSHOWNAME(strUserID);
            string strSALE = "";
            TopSeaeEntity Model = new TopSeaeEntity();
            SeaExportInfoDA TopSeBLL = new SeaExportInfoDA();

            Model = TopSeBLL.GetID(strBSNO.Trim());
            if (Model.BSNO != null)
            {
                strSALE = Model.SALE.ToString().Trim();
            }

            // Only the record's sales person, or a user whose show name is the administrator
            // literal, may go on. A record without BSNO leaves strSALE empty, so that case passes
            // only for an empty show name or the administrator.
            if (strSALE.Trim() != strSHOWNAME.Trim() && strSHOWNAME.Trim() != "系统管理员")
            {
                strPortName = "如果不是本业务的销售，则不允许操作！";
                return strPortName;
            }
            else
            {
                // Single quotes are doubled so the BSNO stays inside the SQL string literal.
                DataSet pDS = bll.GetAllSQL("select * from op_blissue where bsno='" + strBSNO.Replace("'", "''") + "' order by BLSTATUS");
                if (pDS != null)
                {
                    if (pDS.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < pDS.Tables[0].Rows.Count; i++)
                        {
                            string strBLSTATUS = pDS.Tables[0].Rows[i]["BLSTATUS"].ToString().Trim();
                            // One row in any of these four statuses is enough to refuse, whatever
                            // its position in the ordered result.
                            if (strBLSTATUS.Equals("放单申请") || strBLSTATUS.Equals("批准放单") || strBLSTATUS.Equals("批准电放") || strBLSTATUS.Equals("提单签出"))
                            {
                                strPortName = "本业务已有放单操作，不允许重复操作！";
                                return strPortName;
                            }
                        }
                    }
                }
                return strPortName;
            }
        }
        /// <summary>
        /// Counts the BSNO's rows in either of two statuses, then maps the text count "2" to 2 and
        /// "1" to 1; every other result, such as "0", "3" or an empty string, becomes 0. It
        /// overwrites the shared strPortName field as a side effect.
        /// </summary>
        private int GetByPUT()
        {
            int iFlag = 0;
            strPortName = "";
            T_ALL_DA bll = new T_ALL_DA();
            strPortName = bll.GetStrSQL("snum", "select count(*) as snum from op_blissue where (BLSTATUS='放单申请' or BLSTATUS='批准放单') and bsno='" + strBSNO.Trim().Replace("'", "''") + "'");
            if (strPortName.Trim() == "2")
            {
                iFlag = 2;
            }
            else if (strPortName.Trim() == "1")
            {
                iFlag = 1;
            }
            else
            {
                iFlag = 0;
            }
            return iFlag;
        }
        /// <summary>
        /// Gives 1 only when the record's ISSUETYPE, trimmed, equals the literal below, and 0
        /// otherwise, including when GetID returns null. Unlike GetPut, it passes strBSNO
        /// untrimmed.
        /// </summary>
        private int GetByTYPE()
        {
            int iFlag = 0;
            SeaExportInfoDA TopBLL = new SeaExportInfoDA();

            TopSeaeEntity Model = TopBLL.GetID(strBSNO);
            iFlag = 0;
            if (Model != null)
            {
                if (Model.ISSUETYPE.ToString().Trim().Equals("电放"))
                {
                    iFlag = 1;
                }
            }
            return iFlag;
        }
        /// <summary>
        /// The DF1 lookup wins: a hit there gives 1 even if DF2 would also match. DF2 is tried only
        /// after a miss and gives 2, and no hit in either gives 0.
        /// </summary>
        private int GetFeeByBSNODF()
        {
            int iFlag = 0;
            OpBlissueDA bll = new OpBlissueDA();
            OpBlissueEntity Model = bll.GetOpBlissueBSNODF1(strBSNO);
            if (Model != null)
            {
                iFlag = 1;
            }
            else
            {
                Model = bll.GetOpBlissueBSNODF2(strBSNO);
                if (Model != null)
                {
                    iFlag = 2;
                }
            }
            return iFlag;
        }
        /// <summary>
        /// A DF3 hit gives 0 at once. Otherwise a non-empty first fee list gives 1, and failing
        /// that, a non-empty second list gives 0 and an empty one gives 1. Both lists must be
        /// non-null, because Count is read directly.
        /// </summary>
        private int GetFeeByBSNOFEESTATUS()
        {
            int iFlag = 0;
            OpBlissueDA OpBlissueBll = new OpBlissueDA();
            OpBlissueEntity Model = OpBlissueBll.GetOpBlissueBSNODF3(strBSNO);
            if (Model != null)
            {
                iFlag = 0;
            }
            else
            {
                FeeDA FeeBll = new FeeDA();
                IList<FeeEntity> feelist = FeeBll.GetFeeByBSNOFEESTATUS(strBSNO);
                if (feelist.Count > 0)
                {
                    iFlag = 1;
                }
                else
                {
                    feelist = FeeBll.GetFeeByBSNOFEESTATUS1(strBSNO);
                    if (feelist.Count > 0)
                    {
                        iFlag = 0;

                    }
                    else
                    {
                        iFlag = 1;
                    }

                }
            }
            return iFlag;
        }
        /// <summary>
        /// Returns the trimmed ISSUETYPE of the record from GetOpBlissueBSNOSH, or an empty string
        /// when there is no record or its ID is null; it also stores that result in strPortName.
        /// </summary>
        public string getBSNO()
        {
            OpBlissueDA OpBlissueBLL = new OpBlissueDA();
            OpBlissueEntity OpBlissueModel = new OpBlissueEntity();
            OpBlissueModel = OpBlissueBLL.GetOpBlissueBSNOSH(strBSNO);
            strPortName = "";
            if (OpBlissueModel != null)
            {
                if (OpBlissueModel.ID != null)
                {
                    strPortName = OpBlissueModel.ISSUETYPE.ToString().Trim();
                }
            }

            return strPortName;
        }
    }
}
