/*
 * Edits an outbound order that transfers cargo ownership at a project site, and does all of it
 * inside one SQL transaction. It rewrites the outbound header, then re-prices and rewrites each
 * detail line, returning the old quantity to stock and taking the new one, and finally rolls the
 * line totals and fees up into the header. Header and lines come from JSON held by page
 * properties, while hidden fields and text boxes supply the outbound number, fee date, customer
 * and bill-of-lading values and are filled back for the client afterwards. When the
 * fee-date-entered flag is "1" the method only reads the linked stock record and reports back;
 * otherwise it overwrites that stock record for the new owner and rebuilds its inbound rows, one
 * per detail line, each with a freshly numbered BSNO. Each failing step rolls back and returns its
 * own negative code, while success returns 1 and queues a reloadParent script, and
 * CreateTextParameter turns values into text parameters for most statements.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.DataAccess;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEdit : System.Web.UI.Page
    {
        /// <summary>
        /// 项目现场货权转移-修改
        /// </summary>
        private int CargoRightTransferEdit()
        {
            // flag is the result handed back to the caller. It is 1 on commit and -1 when the
            // header update does not hit exactly one row. It is -12 when a line's date is later
            // than the header date, -6 for a failed stock update, -5 for a failed line update and
            // -7 for either header roll-up. Every step of rebuilding the stock and inbound rows
            // returns -9. An exception rolls back and is rethrown, so the caller then sees the
            // exception instead of a code.
            int flag = 0;             //执行标志
            // iInsertFlag receives the affected-row count of each statement and is checked right
            // after it. iRowCount numbers the rebuilt inbound rows from 1 and becomes their
            // LINENUM.
            int iInsertFlag = 0, iRowCount = 0;
            string sSQL;              //执行T-SQL语句
            // dOutFeeAll sums each line's unrounded fee for the header total. dGoodsOutFee holds a
            // line's outbound quantity (GOODSPFSL), and that quantity is what the rate call is
            // given.
            decimal dOutFeeAll = 0, dGoodsOutFee = 0;
            // outBSNO first receives the raw text returned by getWmsRate for each line, and is
            // then reused for the number built by the outbound detail code rule.
            string outBSNO = "";  //出库单号
            WmsOutDA wmsOutDA = new WmsOutDA();
            WmsOutEntity wmsOutEntity = new WmsOutEntity();
            // Header fields arrive as JSON. After parsing, WoContainer is emptied so the posted
            // JSON does not stay in the page. With empty JSON the header stays a freshly
            // constructed entity.
            if (!WoJSON.Trim().Equals(""))
            {
                wmsOutEntity = ResolveWoJSON(WoJSON.Trim(), wmsOutEntity);
                WoContainer.Value = "";
            }
            WmsOutDetailDA wmsOutDetailDA = new WmsOutDetailDA();
            IList<WmsOutDetailEntity> lstWmsOutDetailEntity = new List<WmsOutDetailEntity>();
            // Line items arrive the same way. With empty JSON the list stays empty, so both the
            // pricing loop and the inbound rebuild loop further down do nothing.
            if (!WoDetailJSON.Trim().Equals(""))
            {
                lstWmsOutDetailEntity = ResolveWoDetailJSON(WoDetailJSON.Trim(), lstWmsOutDetailEntity);
                WoDetailContainer.Value = "";

            }
            // dFeeOut and days receive the two parts of each line's rate result inside the loop
            // and are overwritten on every pass.
            decimal dFeeOut = 0;
            int days = 0;
            // Every database call below except the T_ALL_DA lookups is given tran. Reads inside
            // the loops therefore see rows this method has already changed, and a single rollback
            // undoes all of them.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
            try
            {
                //修改出库单
                string str = wmsOutEntity.TRUCKNO.ToString().Trim();  //车牌号
                // The submitted plate text marks a space with two full-width question marks and a
                // line break with two full-width exclamation marks. Before storing, these become a
                // plain space and a CRLF.
                str = str.Replace("？？", " ");
                str = str.Replace("！！", "\r\n");
                // A VALIDDATE with year 0001, the DateTime default, leaves the column out of the
                // update entirely. Otherwise ",VALIDDATE='…'" is spliced into {0} right after
                // REMARK2. For the default date the statement simply reads
                // REMARK2=@REMARK2,MBLNONEW=@MBLNONEW.
                string strValidDate = wmsOutEntity.VALIDDATE.ToString().Trim().IndexOf("0001") > -1 ? "" : ",VALIDDATE='" + wmsOutEntity.VALIDDATE.ToString() + "'";//审核日期
                // CREATEUSER and CREATETIME are overwritten with the editing user and the server
                // time on every edit. CORPID comes from strCompanyID rather than from the JSON.
                sSQL = "update wms_out set BSNO=@BSNO,CUSTOMERNAME=@CUSTOMERNAME,DODATE=@DODATE,STORAGENAME=@STORAGENAME,GOODSNAME=@GOODSNAME,GOODSMODEL=@GOODSMODEL,GOODSPFSL=@GOODSPFSL,REMARK=@REMARK,CREATEUSER=@CREATEUSER,CREATETIME=getdate(),TRUCKNO=@TRUCKNO,ASSOCIATEDNO=@ASSOCIATEDNO,GOODSPACKPFSL=@GOODSPACKPFSL,INSPECTIONNO=@INSPECTIONNO,CUSTOMNO=@CUSTOMNO,CLIENTNAMEOLD=@CLIENTNAMEOLD,OLDCUSTFEEDATE=@OLDCUSTFEEDATE,TRUCKNAME=@TRUCKNAME,ARCLIENT=@ARCLIENT,CLIENTBSNO=@CLIENTBSNO,TOTALNO=@TOTALNO,REMARK2=@REMARK2{0},MBLNONEW=@MBLNONEW,CORPID=@CORPID,ARCLIENTWMSOUT=@ARCLIENTWMSOUT,BZTCHNO=@BZTCHNO,ISCOLLECTING=@ISCOLLECTING where GID=@GID";

                sSQL = string.Format(sSQL, strValidDate);
                // Every value goes through CreateTextParameter, so each is sent as VarChar text.
                // SQL Server then converts the dates and numbers to the column types.
                SqlParameter[] parameterWmsOut = new SqlParameter[] {
                    CreateTextParameter("@GID", wmsOutEntity.GID),
                    CreateTextParameter("@BSNO", wmsOutEntity.BSNO),
                    CreateTextParameter("@CUSTOMERNAME", wmsOutEntity.CUSTOMERNAME),
                    CreateTextParameter("@DODATE", wmsOutEntity.DODATE),
                    CreateTextParameter("@STORAGENAME", wmsOutEntity.STORAGENAME),
                    CreateTextParameter("@GOODSNAME", wmsOutEntity.GOODSNAME),
                    CreateTextParameter("@GOODSMODEL", wmsOutEntity.GOODSMODEL),
                    CreateTextParameter("@GOODSPFSL", wmsOutEntity.GOODSPFSL),
                    CreateTextParameter("@REMARK", wmsOutEntity.REMARK),
                    CreateTextParameter("@CREATEUSER", strUserID),
                    CreateTextParameter("@TRUCKNO", str),
                    CreateTextParameter("@ASSOCIATEDNO", wmsOutEntity.ASSOCIATEDNO),
                    CreateTextParameter("@GOODSPACKPFSL", wmsOutEntity.GOODSPACKPFSL),
                    CreateTextParameter("@INSPECTIONNO", wmsOutEntity.INSPECTIONNO),
                    CreateTextParameter("@CUSTOMNO", wmsOutEntity.CUSTOMNO),
                    CreateTextParameter("@CLIENTNAMEOLD", wmsOutEntity.CLIENTNAMEOLD),
                    CreateTextParameter("@OLDCUSTFEEDATE", wmsOutEntity.OLDCUSTFEEDATE),
                    CreateTextParameter("@TRUCKNAME", wmsOutEntity.TRUCKNAME),
                    CreateTextParameter("@ARCLIENT", wmsOutEntity.ARCLIENT),
                    CreateTextParameter("@CLIENTBSNO", wmsOutEntity.CLIENTBSNO),
                    CreateTextParameter("@TOTALNO", wmsOutEntity.TOTALNO),
                    CreateTextParameter("@REMARK2", wmsOutEntity.REMARK2),
                    CreateTextParameter("@MBLNONEW", wmsOutEntity.MBLNONEW),
                    CreateTextParameter("@CORPID", strCompanyID),
                    CreateTextParameter("@ARCLIENTWMSOUT", wmsOutEntity.ARCLIENTWMSOUT),
                    CreateTextParameter("@BZTCHNO", wmsOutEntity.BZTCHNO),
                    CreateTextParameter("@ISCOLLECTING", wmsOutEntity.ISCOLLECTING)
                };
                // Exactly one header row must change. A GID that matches nothing gives 0, and the
                // edit stops with -1 before any line is touched.
                iInsertFlag = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sSQL, parameterWmsOut);
                if (iInsertFlag != 1)
                {
                    tran.Rollback();
                    flag = -1;
                    Clearh();
                    return flag;
                }
                // Each line is checked, priced, numbered, applied to stock and rewritten, in that
                // order. A failure on any line rolls back everything done for the earlier lines as
                // well.
                foreach (WmsOutDetailEntity wmsOutDetailEntity in lstWmsOutDetailEntity)
                {
                    // Both dates are cut to yyyy-MM-dd and parsed back, so only the calendar day
                    // is compared. The line's DODATE here is still the value from its JSON,
                    // because it is replaced by the header date further down. A line dated one day
                    // after the header fails with -12 and shows an alert.
                    DateTime docheck1 = DateTime.Parse(wmsOutDetailEntity.DODATE.ToString("yyyy-MM-dd"));
                    DateTime docheck2 = DateTime.Parse(wmsOutEntity.DODATE.ToString("yyyy-MM-dd"));
                    if (docheck1 > docheck2)
                    {
                        tran.Rollback();
                        flag = -12;
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>alert('出库日期不能小于入库日期！');</script>");
                        Clearh();
                        return flag;
                    }
                    // The line is tied to the header BSNO for now. OUTBSNO is assigned again from
                    // h_outbsno before the line is written.
                    wmsOutDetailEntity.OUTBSNO = wmsOutEntity.BSNO;
                    dGoodsOutFee = decimal.Parse(wmsOutDetailEntity.GOODSPFSL.ToString());
                    //计算费用
                    outBSNO = wmsOutDetailDA.getWmsRate(tran, wmsOutDetailEntity.STARTBILLINGDATE.ToString().Trim(), wmsOutEntity.OLDCUSTFEEDATE.ToString().Trim(), wmsOutDetailEntity.INBSNO.ToString().Trim(), wmsOutEntity.CUSTOMERNAME.ToString().Trim(), dGoodsOutFee, wmsOutDetailEntity.GID.ToString(), 1, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked, false);
                    // Split drops empty pieces, so the result must hold at least two non-empty
                    // parts. For "12.5，3" the fee is 12.5 and the day count is 3.
                    string[] strOut = outBSNO.Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries); ;
                    // The fee is parsed with decimal.Parse. Text in the first part that is not a
                    // number throws, and the catch then rolls back the whole edit.
                    dFeeOut = decimal.Parse(strOut[0].ToString());
                    // The header total adds each line's fee before any rounding. Only the sum is
                    // passed through Round later, not the per-line values that were added.
                    dOutFeeAll += dFeeOut;
                    // days holds only this line's own day count. Lines of 3 and 5 days store 3
                    // and then 5.
                    days = int.Parse(strOut[1].ToString());
                    // The line now takes the header's DODATE, after the date check above has
                    // already used its own.
                    wmsOutDetailEntity.DODATE = wmsOutEntity.DODATE;
                    // A zero fee is stored as 0 directly. Any other fee goes through Round with 2
                    // and is parsed back into a decimal.
                    wmsOutDetailEntity.GOODSOUTFEE = dFeeOut == 0 ? 0 : decimal.Parse(Round(dFeeOut, 2, "").ToString());
                    wmsOutDetailEntity.GOODSOUTFEEAP = 0;
                    // A line whose STARTBILLINGDATE has year 0001 also gets the default date as
                    // its end of billing. Otherwise billing ends on the header's OLDCUSTFEEDATE.
                    wmsOutDetailEntity.ENDBILLINGDATE = wmsOutDetailEntity.STARTBILLINGDATE.ToString().Trim().IndexOf("0001") > -1 ? Convert.ToDateTime("0001-01-01 00:00:00") : wmsOutEntity.OLDCUSTFEEDATE;
                    // This takes this line's own day count from above.
                    wmsOutDetailEntity.FEEDAYS = days;
                    // The payable side of the line is cleared: its fee was set to 0 just above and
                    // its day count is set to 0 here.
                    wmsOutDetailEntity.FEEDAYSAP = 0;

                    #region  出库明细单号
                    // The block below builds a number from the code_rule row for outbound detail
                    // numbers with RULETYPE 3. It does nothing unless that row exists and
                    // ISSTARTUSING is True, and in that case outBSNO keeps the rate text.
                    string strCodeRuleCompany = "";
                    string strCodeRuleDept = "";
                    string sCodeRuleTimeTmp = "";
                    string sCodeRuleNo = "";
                    string sCodeRuleHave = "";
                    int CodeRuleIsCode = 0, CodeRuleHave = 0;
                    string sCodeRules = "";
                    // The query returns getdate() as a DODATE column. The business-date rule below
                    // therefore uses the server's current time, not the order's date.
                    DataSet dslw5 = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='出库明细单号' and RULETYPE=3");
                    if (dslw5 != null)
                    {
                        if (dslw5.Tables[0].Rows.Count > 0)
                        {
                            if (dslw5.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                            {
                                // getCodeRuleEnabled is called with the rule name and the column
                                // name before the number is built.
                                getCodeRuleEnabled("出库明细单号", "BSNO");
                                // RULEDATE picks the date source. Business date uses the server
                                // time returned with the rule row, and natural month reads the
                                // server time again through a separate query. Any other RULEDATE
                                // leaves the time part empty.
                                if (dslw5.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                                {
                                    if (dslw5.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                    {
                                        outBSNO = "";
                                    }
                                    DateTime dTimetmp = Convert.ToDateTime(dslw5.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                                    // When ISCLEAREDINEARLY is True, the month is appended after
                                    // the year, so RULEYEAR 2 gives four digits and RULEYEAR 4
                                    // gives six. When it is False the year stands alone. A
                                    // RULEYEAR other than 2 or 4 gives no time part.
                                    if (dslw5.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                    {
                                        if (dslw5.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            sCodeRuleTimeTmp = dTimetmp.ToString("yyyy") + dTimetmp.ToString("MM");
                                        }
                                        else if (dslw5.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            sCodeRuleTimeTmp = dTimetmp.ToString("yy") + dTimetmp.ToString("MM");
                                        }
                                    }
                                    else
                                    {
                                        if (dslw5.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            sCodeRuleTimeTmp = dTimetmp.ToString("yyyy");
                                        }
                                        else if (dslw5.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            sCodeRuleTimeTmp = dTimetmp.ToString("yy");
                                        }
                                    }
                                }
                                else if (dslw5.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                                {
                                    // Here the server time comes from its own query. The year and
                                    // month parts follow the same RULEYEAR and ISCLEAREDINEARLY
                                    // choices as the business-date branch.
                                    DateTime dTimetmp = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                                    if (dslw5.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                    {
                                        if (dslw5.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            sCodeRuleTimeTmp = dTimetmp.ToString("yyyy") + dTimetmp.ToString("MM");
                                        }
                                        else if (dslw5.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            sCodeRuleTimeTmp = dTimetmp.ToString("yy") + dTimetmp.ToString("MM");
                                        }
                                    }
                                    else
                                    {
                                        if (dslw5.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            sCodeRuleTimeTmp = dTimetmp.ToString("yyyy");
                                        }
                                        else if (dslw5.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            sCodeRuleTimeTmp = dTimetmp.ToString("yy");
                                        }
                                    }
                                }
                                // With ISCOMPANY set, the code name of the user's first linked
                                // company fills the 《COMPANY》 placeholder. With ISDEPT set, the
                                // department number linked to that company fills 《DEPT》. Otherwise
                                // the placeholder becomes empty.
                                if (dslw5.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                                {
                                    strCodeRuleCompany = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                }
                                if (dslw5.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                                {
                                    strCodeRuleDept = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                }
                                // RULECONTENT is the fixed prefix text, and its two placeholders
                                // are replaced in order below.
                                sCodeRuleNo = dslw5.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                sCodeRuleNo = sCodeRuleNo.Replace("《COMPANY》", strCodeRuleCompany);
                                sCodeRuleNo = sCodeRuleNo.Replace("《DEPT》", strCodeRuleDept);
                                // RULENOLENGTH is the width of the running number. An empty value
                                // gives 0, which means no zero padding.
                                if (dslw5.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                                {
                                    CodeRuleIsCode = 0;
                                }
                                else
                                {
                                    CodeRuleIsCode = int.Parse(dslw5.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                                }
                                // The full prefix is the current company's BANKSHEAD, then the
                                // rule content, then the time part.
                                sCodeRules = sCodeRuleNo + sCodeRuleTimeTmp;
                                string strSHC = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                                sCodeRules = strSHC + sCodeRules;
                                // The highest existing detail BSNO that starts with the prefix is
                                // found by text order. Padding every number to the same width is
                                // what keeps text order equal to numeric order.
                                sSQL = "select top 1 BSNO from [wms_out_detail] where BSNO like '" + sCodeRules.Trim() + "%' order by BSNO DESC";
                                DataSet dswmstmp1 = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, sSQL, null);
                                if (dswmstmp1 != null)
                                {
                                    if (dswmstmp1.Tables[0].Rows.Count > 0)
                                    {
                                        sCodeRuleHave = dswmstmp1.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                    }
                                }
                                // When no earlier number exists, the sequence starts at 1.
                                // Otherwise the prefix is removed and the rest is parsed and
                                // increased by one. With prefix P, a latest number of P0007 and
                                // RULENOLENGTH 4, the rest 0007 becomes 8.
                                if (sCodeRuleHave == "")
                                {
                                    sCodeRuleHave = "1";
                                }
                                else
                                {
                                    sCodeRuleHave = sCodeRuleHave.Replace(sCodeRules.Trim(), "");
                                    CodeRuleHave = int.Parse(sCodeRuleHave.Trim());
                                    CodeRuleHave = CodeRuleHave + 1;
                                    sCodeRuleHave = CodeRuleHave.ToString();
                                }
                                // Zeros are added on the left up to RULENOLENGTH, so 8 becomes
                                // 0008 and the number becomes P0008. A number already that wide or
                                // wider, or a length of 0, gets no zeros.
                                int Cichu = CodeRuleIsCode - sCodeRuleHave.Length;
                                for (int jiasi = 1; jiasi <= Cichu; jiasi++)
                                {
                                    sCodeRuleHave = "0" + sCodeRuleHave;
                                }
                                sCodeRules = sCodeRules + sCodeRuleHave;
                                outBSNO = sCodeRules;
                            }
                        }
                    }
                    #endregion
                    // OUTBSNO is taken from h_outbsno, replacing the header BSNO assigned before
                    // pricing.
                    wmsOutDetailEntity.OUTBSNO = h_outbsno.Value;   //带出出库单号（开单产生）
                    wmsOutDetailEntity.CORPID = strCompanyID;
                    //修改货品库存
                    str = wmsOutDetailEntity.TRUCKNO.ToString().Trim();  //车牌号
                    str = str.Replace("？？", " ");
                    str = str.Replace("！！", "\r\n");
                    // wb and yf are SET fragments ending in a comma, and they fill {0}{1} before
                    // FEEDAYS. Both are empty when the line's STARTBILLINGDATE has year 0001,
                    // which leaves the stored start and end dates as they were. yf writes the
                    // header's OLDCUSTFEEDATE as the end date.
                    string wb = wmsOutDetailEntity.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "STARTBILLINGDATE='" + wmsOutDetailEntity.STARTBILLINGDATE.ToString() + "',";
                    string yf = wmsOutDetailEntity.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "ENDBILLINGDATE='" + wmsOutEntity.OLDCUSTFEEDATE.ToString() + "',";
                    // Stock is corrected by the difference between the old and new quantities.
                    // Each subquery reads this line's quantity still stored in wms_out_detail, so
                    // this statement must run before the line update below. With stock 20, a
                    // stored 10 and a new 6, stock becomes 24. The stock row must be live
                    // (ISDELETE null or 0) and its gid must equal the line's INBSNO.
                    sSQL = "update wms set GOODSPACKSTOCK=GOODSPACKSTOCK+(select top 1 GOODSPACKPFSL from wms_out_detail where gid=@DETAILGID)-@GOODSPACKPFSL,GOODSSTOCK=GOODSSTOCK+(select top 1 GOODSPFSL from wms_out_detail where gid=@DETAILGID)-@GOODSPFSL where isnull(ISDELETE,0)=0 and gid=@INBSNO ";
                    // The two new quantities use plain SqlParameter so they keep their numeric
                    // type, while the ids are passed as text.
                    SqlParameter[] parameterStock = new SqlParameter[] {
                        CreateTextParameter("@DETAILGID", wmsOutDetailEntity.GID.ToString().Trim()),
                        new SqlParameter("@GOODSPACKPFSL", wmsOutDetailEntity.GOODSPACKPFSL),
                        new SqlParameter("@GOODSPFSL", wmsOutDetailEntity.GOODSPFSL),
                        CreateTextParameter("@INBSNO", wmsOutDetailEntity.INBSNO)
                    };
                    iInsertFlag = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sSQL, parameterStock);
                    // Exactly one stock row must change. A deleted or missing stock record yields
                    // -6.
                    if (iInsertFlag != 1)
                    {
                        tran.Rollback();
                        flag = -6;
                        return flag;
                    }
                    // The update takes DODATE from the header and OLDCUSTFEEDATE from the
                    // txt_oldcustFeeDate box, not from the line's JSON. FEEDAYS is the day count
                    // parsed from this line's rate result.
                    sSQL = "update wms_out_detail set INBSNO=@INBSNO,OUTBSNO=@OUTBSNO,BSNO=@BSNO,CUSTOMERNAME=@CUSTOMERNAME,DODATE=@DODATE,STORAGENAME=@STORAGENAME,GOODSNAME=@GOODSNAME,GOODSMODEL=@GOODSMODEL,GOODSPFSL=@GOODSPFSL,GOODSOUTFEE=@GOODSOUTFEE,CREATEUSER=@CREATEUSER,CREATETIME=getdate(),REMARK=@REMARK,TRUCKNO=@TRUCKNO,ASSOCIATEDNO=@ASSOCIATEDNO,GOODSPACKPFSL=@GOODSPACKPFSL,GOODSOUTFEEAP=@GOODSOUTFEEAP,ARFEE=@ARFEE,APFEE=@APFEE,CLIENTNAMEOLD=@CLIENTNAMEOLD,OLDCUSTFEEDATE=@OLDCUSTFEEDATE,{0}{1}FEEDAYS=@FEEDAYS,FEEDAYSAP=@FEEDAYSAP,CORPID=@CORPID,MARKETVALUE=@MARKETVALUE,AREANAME=@AREANAME,BZTCHNO=@BZTCHNO where GID=@GID";
                    sSQL = string.Format(sSQL, wb, yf);
                    // MARKETVALUE is the only value here not converted to text. Every other value
                    // goes through CreateTextParameter.
                    SqlParameter[] parameterDetail = new SqlParameter[] {
                        CreateTextParameter("@GID", wmsOutDetailEntity.GID),
                        CreateTextParameter("@INBSNO", wmsOutDetailEntity.INBSNO),
                        CreateTextParameter("@OUTBSNO", wmsOutDetailEntity.OUTBSNO),
                        CreateTextParameter("@BSNO", wmsOutDetailEntity.BSNO),
                        CreateTextParameter("@CUSTOMERNAME", wmsOutDetailEntity.CUSTOMERNAME),
                        CreateTextParameter("@DODATE", wmsOutEntity.DODATE),
                        CreateTextParameter("@STORAGENAME", wmsOutDetailEntity.STORAGENAME),
                        CreateTextParameter("@GOODSNAME", wmsOutDetailEntity.GOODSNAME),
                        CreateTextParameter("@GOODSMODEL", wmsOutDetailEntity.GOODSMODEL),
                        CreateTextParameter("@GOODSPFSL", wmsOutDetailEntity.GOODSPFSL),
                        CreateTextParameter("@GOODSOUTFEE", wmsOutDetailEntity.GOODSOUTFEE),
                        CreateTextParameter("@CREATEUSER", strUserID),
                        CreateTextParameter("@REMARK", wmsOutDetailEntity.REMARK),
                        CreateTextParameter("@TRUCKNO", str),
                        CreateTextParameter("@ASSOCIATEDNO", wmsOutDetailEntity.ASSOCIATEDNO),
                        CreateTextParameter("@GOODSPACKPFSL", wmsOutDetailEntity.GOODSPACKPFSL),
                        CreateTextParameter("@GOODSOUTFEEAP", wmsOutDetailEntity.GOODSOUTFEEAP),
                        CreateTextParameter("@ARFEE", wmsOutDetailEntity.ARFEE),
                        CreateTextParameter("@APFEE", wmsOutDetailEntity.APFEE),
                        CreateTextParameter("@CLIENTNAMEOLD", wmsOutDetailEntity.CLIENTNAMEOLD),
                        CreateTextParameter("@OLDCUSTFEEDATE", txt_oldcustFeeDate.Value.Trim()),
                        CreateTextParameter("@FEEDAYS", wmsOutDetailEntity.FEEDAYS),
                        CreateTextParameter("@FEEDAYSAP", wmsOutDetailEntity.FEEDAYSAP),
                        CreateTextParameter("@CORPID", strCompanyID),
                        new SqlParameter("@MARKETVALUE", wmsOutDetailEntity.MARKETVALUE),
                        CreateTextParameter("@AREANAME", wmsOutDetailEntity.AREANAME),
                        CreateTextParameter("@BZTCHNO", wmsOutDetailEntity.BZTCHNO)
                    };
                    iInsertFlag = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sSQL, parameterDetail);
                    // A line GID that matches no row affects nothing and stops the edit with -5.
                    if (iInsertFlag != 1)
                    {
                        tran.Rollback();
                        flag = -5;
                        Clearh();
                        return flag;
                    }
                }

                // After all lines are written, the header's quantities and AR/AP fees are
                // recomputed as sums over every detail row whose OUTBSNO equals the header's BSNO.
                // isnull gives 0 when none match. The sums count all such rows, not only those
                // posted in the JSON.
                sSQL = "update wms_out set GOODSPFSL=(select isnull(sum(GOODSPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),GOODSPACKPFSL=(select isnull(sum(GOODSPACKPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),ARFEE=(select isnull(sum(ARFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),APFEE=(select isnull(sum(APFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO) where GID=@GID";
                iInsertFlag = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sSQL, new SqlParameter[] { CreateTextParameter("@GID", wmsOutEntity.GID.ToString().Trim()) });
                // A header that cannot be found by GID again gives -7.
                if (iInsertFlag != 1)
                {
                    tran.Rollback();
                    flag = -7;
                    Clearh();
                    return flag;
                }
                //修改出库单费用
                h_outfee.Value = dOutFeeAll.ToString();
                wmsOutEntity.GOODSOUTFEE = decimal.Parse(Round(dOutFeeAll, 2, "").ToString());
                wmsOutEntity.GOODSOUTFEEAP = 0;
                // The two fee values are placed into the SQL text by string.Format instead of
                // being sent as parameters. GOODSOUTFEEAP is always 0 at this point.
                sSQL = string.Format("update wms_out set GOODSOUTFEE={0},GOODSOUTFEEAP={1} where GID=@GID", wmsOutEntity.GOODSOUTFEE, wmsOutEntity.GOODSOUTFEEAP);
                iInsertFlag = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sSQL, new SqlParameter[] { CreateTextParameter("@GID", wmsOutEntity.GID) });
                if (iInsertFlag != 1)
                {
                    tran.Rollback();
                    flag = -7;
                    Clearh();
                    return flag;
                }
                //前端页面参数赋值
                h_wmsoutbsno.Value = wmsOutEntity.BSNO.ToString();  //出库单号
                h_goodsmodel.Value = wmsOutEntity.GOODSMODEL.ToString();    //货品规格
                h_goodspfsl.Value = wmsOutEntity.GOODSPFSL.ToString();  //出库数量
                h_remark.Value = wmsOutEntity.REMARK.ToString();   //备注
                txt_outbsno.Value = h_outbsno.Value;
                txt_outdate.Value = h_outdate.Value;

                string toCust = h_customer.Value;  //客户
                string toGoods = h_goods.Value;    //商品
                txt_goodsmodel.Value = h_goodsmodel.Value;     //货品规格 

                // An h_isOldCustFeeDateEnter value of "1" takes the read-only path: the linked
                // stock record is only read and reported to the client. Any other value rewrites
                // that stock record and its inbound rows for the new owner.
                if (h_isOldCustFeeDateEnter.Value == "1")
                {
                    WmsEntity wmsentitynew = new WmsEntity();
                    WmsOutEntity w2 = new WmsOutEntity();
                    StringBuilder sqlbld = new StringBuilder();
                    // The header is read back by GID within tran to obtain INGIDNEW, the GID of
                    // the stock record this transfer points at.
                    sSQL = "select  top 1 GID,AssociatedNO,BSNO,CLIENTGID,CLIENTCODE,CUSTOMERNAME,DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,GOODSPFSL,GOODSOUTFEE,REMARK,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,GOODSPACKPFSL,GOODSOUTFEEAP,TRUCKNAME,ARCLIENT,INGIDNEW,CUSTOMNO,MBLNONEW,CORPID,ARCLIENTWMSOUT,BZTCHNO from wms_out where GID=@GID ";
                    SqlDataReader dr1;
                    dr1 = SqlHelper.ExecuteQueryReader(tran, CommandType.Text, sSQL, new SqlParameter[] { CreateTextParameter("@GID", wmsOutEntity.GID.ToString().Trim()) });
                    // A column is copied only when its text is not empty. DBNull renders as empty
                    // text, so NULL columns leave the entity's defaults in place.
                    while (dr1.Read())
                    {
                        if (dr1["GID"] != null && dr1["GID"].ToString() != "") w2.GID = dr1["GID"].ToString();
                        if (dr1["ASSOCIATEDNO"] != null && dr1["ASSOCIATEDNO"].ToString() != "") w2.ASSOCIATEDNO = dr1["ASSOCIATEDNO"].ToString();
                        if (dr1["BSNO"] != null && dr1["BSNO"].ToString() != "") w2.BSNO = dr1["BSNO"].ToString();
                        if (dr1["CLIENTGID"] != null && dr1["CLIENTGID"].ToString() != "") w2.CLIENTGID = dr1["CLIENTGID"].ToString();
                        if (dr1["CLIENTCODE"] != null && dr1["CLIENTCODE"].ToString() != "") w2.CLIENTCODE = dr1["CLIENTCODE"].ToString();
                        if (dr1["CUSTOMERNAME"] != null && dr1["CUSTOMERNAME"].ToString() != "") w2.CUSTOMERNAME = dr1["CUSTOMERNAME"].ToString();
                        if (dr1["DODATE"] != null && dr1["DODATE"].ToString() != "") w2.DODATE = DateTime.Parse(dr1["DODATE"].ToString());
                        if (dr1["STORAGECODE"] != null && dr1["STORAGECODE"].ToString() != "") w2.STORAGECODE = dr1["STORAGECODE"].ToString();
                        if (dr1["STORAGENAME"] != null && dr1["STORAGENAME"].ToString() != "") w2.STORAGENAME = dr1["STORAGENAME"].ToString();
                        if (dr1["AREACODE"] != null && dr1["AREACODE"].ToString() != "") w2.AREACODE = dr1["AREACODE"].ToString();
                        if (dr1["AREANAME"] != null && dr1["AREANAME"].ToString() != "") w2.AREANAME = dr1["AREANAME"].ToString();
                        if (dr1["GOODSCODE"] != null && dr1["GOODSCODE"].ToString() != "") w2.GOODSCODE = dr1["GOODSCODE"].ToString();
                        if (dr1["GOODSNAME"] != null && dr1["GOODSNAME"].ToString() != "") w2.GOODSNAME = dr1["GOODSNAME"].ToString();
                        if (dr1["GOODSTYPE"] != null && dr1["GOODSTYPE"].ToString() != "") w2.GOODSTYPE = dr1["GOODSTYPE"].ToString();
                        if (dr1["GOODSMODEL"] != null && dr1["GOODSMODEL"].ToString() != "") w2.GOODSMODEL = dr1["GOODSMODEL"].ToString();
                        if (dr1["GOODSSTANDARD"] != null && dr1["GOODSSTANDARD"].ToString() != "") w2.GOODSSTANDARD = dr1["GOODSSTANDARD"].ToString();
                        if (dr1["GOODSPACK"] != null && dr1["GOODSPACK"].ToString() != "") w2.GOODSPACK = dr1["GOODSPACK"].ToString();
                        if (dr1["GOODSPFSL"] != null && dr1["GOODSPFSL"].ToString() != "") w2.GOODSPFSL = decimal.Parse(dr1["GOODSPFSL"].ToString());
                        if (dr1["GOODSOUTFEE"] != null && dr1["GOODSOUTFEE"].ToString() != "") w2.GOODSOUTFEE = decimal.Parse(dr1["GOODSOUTFEE"].ToString());
                        if (dr1["REMARK"] != null && dr1["REMARK"].ToString() != "") w2.REMARK = dr1["REMARK"].ToString();
                        if (dr1["ISDELETE"] != null && dr1["ISDELETE"].ToString() != "")
                        {
                            // ISDELETE becomes true for "1" or any casing of "true", and false for
                            // any other non-empty value.
                            if (dr1["ISDELETE"].ToString() == "1" || dr1["ISDELETE"].ToString().ToLower() == "true") w2.ISDELETE = true; else w2.ISDELETE = false;
                        }
                        if (dr1["DELETETIME"] != null && dr1["DELETETIME"].ToString() != "") w2.DELETETIME = DateTime.Parse(dr1["DELETETIME"].ToString());
                        if (dr1["DELETEUSER"] != null && dr1["DELETEUSER"].ToString() != "") w2.DELETEUSER = dr1["DELETEUSER"].ToString();
                        if (dr1["CREATEUSER"] != null && dr1["CREATEUSER"].ToString() != "") w2.CREATEUSER = dr1["CREATEUSER"].ToString();
                        if (dr1["CREATETIME"] != null && dr1["CREATETIME"].ToString() != "") w2.CREATETIME = DateTime.Parse(dr1["CREATETIME"].ToString());
                        if (dr1["MODIFIEDUSER"] != null && dr1["MODIFIEDUSER"].ToString() != "") w2.MODIFIEDUSER = dr1["MODIFIEDUSER"].ToString();
                        if (dr1["MODIFIEDTIME"] != null && dr1["MODIFIEDTIME"].ToString() != "") w2.MODIFIEDTIME = DateTime.Parse(dr1["MODIFIEDTIME"].ToString());
                        if (dr1["GOODSPACKPFSL"] != null && dr1["GOODSPACKPFSL"].ToString() != "") w2.GOODSPACKPFSL = decimal.Parse(dr1["GOODSPACKPFSL"].ToString());
                        if (dr1["GOODSOUTFEEAP"] != null && dr1["GOODSOUTFEEAP"].ToString() != "") w2.GOODSOUTFEEAP = decimal.Parse(dr1["GOODSOUTFEEAP"].ToString());
                        if (dr1["TRUCKNAME"] != null && dr1["TRUCKNAME"].ToString() != "") w2.TRUCKNAME = dr1["TRUCKNAME"].ToString();
                        if (dr1["ARCLIENT"] != null && dr1["ARCLIENT"].ToString() != "") w2.ARCLIENT = dr1["ARCLIENT"].ToString();
                        if (dr1["INGIDNEW"] != null && dr1["INGIDNEW"].ToString() != "") w2.INGIDNEW = dr1["INGIDNEW"].ToString();
                        if (dr1["CUSTOMNO"] != null && dr1["CUSTOMNO"].ToString() != "") w2.CUSTOMNO = dr1["CUSTOMNO"].ToString();
                        if (dr1["MBLNONEW"] != null && dr1["MBLNONEW"].ToString() != "") w2.MBLNONEW = dr1["MBLNONEW"].ToString();
                        if (dr1["CORPID"] != null && dr1["CORPID"].ToString() != "") w2.CORPID = dr1["CORPID"].ToString();
                        if (dr1["ARCLIENTWMSOUT"] != null && dr1["ARCLIENTWMSOUT"].ToString() != "") w2.ARCLIENTWMSOUT = dr1["ARCLIENTWMSOUT"].ToString();
                        if (dr1["BZTCHNO"] != null && dr1["BZTCHNO"].ToString() != "") w2.BZTCHNO = dr1["BZTCHNO"].ToString();
                    }
                    // The reader is closed before the next command is run on the transaction's
                    // connection.
                    dr1.Close();
                    dr1.Dispose();

                    //读取对应的库存单
                    string inGidNew = w2.INGIDNEW.ToString().Trim();
                    // Only a live stock record (ISDELETE=0) with that GID is read. The GID is put
                    // into the SQL text rather than passed as a parameter.
                    sSQL = "select GID, WMSNO, WMSDATE, CUSTOMERNAME, WMSOP, STOREMAN, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER, DELETETIME,TRUCKNAME, GOODSPACK, GOODSPACKSTOCK, GOODSRKSL, GOODSSTOCK, ARFEE, APFEE, ASSOCIATEDNO, BLNO, FREESTORAGEPERIOD, CONTRACTNO, GOODSNAME, GOODSMODEL, CLIENTCODEOLD, CLIENTNAMEOLD, STORAGENAME, CHARGEUNIT,ARCLIENT,FREESTORAGEPERIODAP,STARTBILLINGDATEAP,CORPID,AREANAME,BANKVALUE,MARKETVALUE,BZTCHNO,CREATEUSER,CREATETIME from wms where GID='" + inGidNew.Trim() + "' and ISDELETE=0";
                    SqlDataReader drWms = SqlHelper.ExecuteQueryReader(tran, CommandType.Text, sSQL, null);
                    // Columns are read by position, so the order of the select list and these
                    // indexes must match. A NULL column keeps the entity default.
                    while (drWms.Read())
                    {
                        if (!drWms.IsDBNull(0)) wmsentitynew.GID = drWms.GetString(0);
                        if (!drWms.IsDBNull(1)) wmsentitynew.WMSNO = drWms.GetString(1);
                        if (!drWms.IsDBNull(2)) wmsentitynew.WMSDATE = drWms.GetDateTime(2);
                        if (!drWms.IsDBNull(3)) wmsentitynew.CUSTOMERNAME = drWms.GetString(3);
                        if (!drWms.IsDBNull(4)) wmsentitynew.WMSOP = drWms.GetString(4);
                        if (!drWms.IsDBNull(5)) wmsentitynew.STOREMAN = drWms.GetString(5);
                        if (!drWms.IsDBNull(6)) wmsentitynew.MODIFIEDUSER = drWms.GetString(6);
                        if (!drWms.IsDBNull(7)) wmsentitynew.MODIFIEDTIME = drWms.GetDateTime(7);
                        if (!drWms.IsDBNull(8)) wmsentitynew.ISDELETE = drWms.GetBoolean(8);
                        if (!drWms.IsDBNull(9)) wmsentitynew.DELETEUSER = drWms.GetString(9);
                        if (!drWms.IsDBNull(10)) wmsentitynew.DELETETIME = drWms.GetDateTime(10);
                        if (!drWms.IsDBNull(11)) wmsentitynew.TRUCKNAME = drWms.GetString(11);
                        if (!drWms.IsDBNull(12)) wmsentitynew.GOODSPACK = drWms.GetDecimal(12);
                        if (!drWms.IsDBNull(13)) wmsentitynew.GOODSPACKSTOCK = drWms.GetDecimal(13);
                        if (!drWms.IsDBNull(14)) wmsentitynew.GOODSRKSL = drWms.GetDecimal(14);
                        if (!drWms.IsDBNull(15)) wmsentitynew.GOODSSTOCK = drWms.GetDecimal(15);
                        if (!drWms.IsDBNull(16)) wmsentitynew.ARFEE = drWms.GetDecimal(16);
                        if (!drWms.IsDBNull(17)) wmsentitynew.APFEE = drWms.GetDecimal(17);
                        if (!drWms.IsDBNull(18)) wmsentitynew.ASSOCIATEDNO = drWms.GetString(18);
                        if (!drWms.IsDBNull(19)) wmsentitynew.BLNO = drWms.GetString(19);
                        if (!drWms.IsDBNull(20)) wmsentitynew.FREESTORAGEPERIOD = drWms.GetInt32(20);
                        if (!drWms.IsDBNull(21)) wmsentitynew.CONTRACTNO = drWms.GetString(21);
                        if (!drWms.IsDBNull(22)) wmsentitynew.GOODSNAME = drWms.GetString(22);
                        if (!drWms.IsDBNull(23)) wmsentitynew.GOODSMODEL = drWms.GetString(23);
                        if (!drWms.IsDBNull(24)) wmsentitynew.CLIENTCODEOLD = drWms.GetString(24);
                        if (!drWms.IsDBNull(25)) wmsentitynew.CLIENTNAMEOLD = drWms.GetString(25);
                        if (!drWms.IsDBNull(26)) wmsentitynew.STORAGENAME = drWms.GetString(26);
                        if (!drWms.IsDBNull(27)) wmsentitynew.CHARGEUNIT = drWms.GetString(27);
                        if (!drWms.IsDBNull(28)) wmsentitynew.ARCLIENT = drWms.GetString(28);
                        if (!drWms.IsDBNull(29)) wmsentitynew.FREESTORAGEPERIODAP = drWms.GetInt32(29);
                        if (!drWms.IsDBNull(30)) wmsentitynew.STARTBILLINGDATEAP = drWms.GetDateTime(30);
                        if (!drWms.IsDBNull(31)) wmsentitynew.CORPID = drWms.GetString(31);
                        if (!drWms.IsDBNull(32)) wmsentitynew.AREANAME = drWms.GetString(32);
                        if (!drWms.IsDBNull(33)) wmsentitynew.BANKVALUE = drWms.GetDecimal(33);
                        if (!drWms.IsDBNull(34)) wmsentitynew.MARKETVALUE = drWms.GetDecimal(34);
                        if (!drWms.IsDBNull(35)) wmsentitynew.BZTCHNO = drWms.GetString(35);
                        if (!drWms.IsDBNull(36)) wmsentitynew.CREATEUSER = drWms.GetString(36);
                        if (!drWms.IsDBNull(37)) wmsentitynew.CREATETIME = drWms.GetDateTime(37);
                    }
                    drWms.Close();
                    drWms.Dispose();

                    // h_newcust reports the stock record's customer, and h_IsSetRate is set to
                    // "1".
                    h_newcust.Value = wmsentitynew.CUSTOMERNAME;
                    h_IsSetRate.Value = "1";
                    flag = 1;//成功
                    // The commit happens before the script is queued. reloadParent receives the
                    // header GID, 'edit', the stock GID, its ASSOCIATEDNO and the flag value, each
                    // passed through JavaScriptStringEncode to go inside a quoted JavaScript
                    // string.
                    tran.Commit(); Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(wmsOutEntity.GID.ToString().Trim()) + "','edit','" + HttpUtility.JavaScriptStringEncode(wmsentitynew.GID.ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(wmsentitynew.ASSOCIATEDNO.ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(h_isOldCustFeeDateEnter.Value.Trim()) + "');</script>");
                }
                else
                {       //修改后台钱不算,这里转移要抓取配仓通/仓储系统的新单子
                    ///////////////////根据INGIDNEW找出源入库单信息/////////////////////////////////
                    WmsInEntity wmsInEntity = new WmsInEntity();
                    WmsInDA wmsInDA = new WmsInDA();
                    WmsEntity wmsentitynew = new WmsEntity();
                    WmsDA wmsDA = new WmsDA();
                    WmsOutEntity w2 = new WmsOutEntity();
                    StringBuilder sqlbld = new StringBuilder();
                    sSQL = "select  top 1 GID,AssociatedNO,BSNO,CLIENTGID,CLIENTCODE,CUSTOMERNAME,DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,GOODSPFSL,GOODSOUTFEE,REMARK,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,GOODSPACKPFSL,GOODSOUTFEEAP,TRUCKNAME,ARCLIENT,INGIDNEW,CUSTOMNO,MBLNONEW,CORPID,ARCLIENTWMSOUT,BZTCHNO from wms_out where GID=@GID ";
                    SqlDataReader dr1;
                    // The header is read back again, here to obtain INGIDNEW together with the
                    // header values carried into the new stock record.
                    dr1 = SqlHelper.ExecuteQueryReader(tran, CommandType.Text, sSQL, new SqlParameter[] { CreateTextParameter("@GID", wmsOutEntity.GID.ToString().Trim()) });
                    while (dr1.Read())
                    {
                        if (dr1["GID"] != null && dr1["GID"].ToString() != "") w2.GID = dr1["GID"].ToString();
                        if (dr1["ASSOCIATEDNO"] != null && dr1["ASSOCIATEDNO"].ToString() != "") w2.ASSOCIATEDNO = dr1["ASSOCIATEDNO"].ToString();
                        if (dr1["BSNO"] != null && dr1["BSNO"].ToString() != "") w2.BSNO = dr1["BSNO"].ToString();
                        if (dr1["CLIENTGID"] != null && dr1["CLIENTGID"].ToString() != "") w2.CLIENTGID = dr1["CLIENTGID"].ToString();
                        if (dr1["CLIENTCODE"] != null && dr1["CLIENTCODE"].ToString() != "") w2.CLIENTCODE = dr1["CLIENTCODE"].ToString();
                        if (dr1["CUSTOMERNAME"] != null && dr1["CUSTOMERNAME"].ToString() != "") w2.CUSTOMERNAME = dr1["CUSTOMERNAME"].ToString();
                        if (dr1["DODATE"] != null && dr1["DODATE"].ToString() != "") w2.DODATE = DateTime.Parse(dr1["DODATE"].ToString());
                        if (dr1["STORAGECODE"] != null && dr1["STORAGECODE"].ToString() != "") w2.STORAGECODE = dr1["STORAGECODE"].ToString();
                        if (dr1["STORAGENAME"] != null && dr1["STORAGENAME"].ToString() != "") w2.STORAGENAME = dr1["STORAGENAME"].ToString();
                        if (dr1["AREACODE"] != null && dr1["AREACODE"].ToString() != "") w2.AREACODE = dr1["AREACODE"].ToString();
                        if (dr1["AREANAME"] != null && dr1["AREANAME"].ToString() != "") w2.AREANAME = dr1["AREANAME"].ToString();
                        if (dr1["GOODSCODE"] != null && dr1["GOODSCODE"].ToString() != "") w2.GOODSCODE = dr1["GOODSCODE"].ToString();
                        if (dr1["GOODSNAME"] != null && dr1["GOODSNAME"].ToString() != "") w2.GOODSNAME = dr1["GOODSNAME"].ToString();
                        if (dr1["GOODSTYPE"] != null && dr1["GOODSTYPE"].ToString() != "") w2.GOODSTYPE = dr1["GOODSTYPE"].ToString();
                        if (dr1["GOODSMODEL"] != null && dr1["GOODSMODEL"].ToString() != "") w2.GOODSMODEL = dr1["GOODSMODEL"].ToString();
                        if (dr1["GOODSSTANDARD"] != null && dr1["GOODSSTANDARD"].ToString() != "") w2.GOODSSTANDARD = dr1["GOODSSTANDARD"].ToString();
                        if (dr1["GOODSPACK"] != null && dr1["GOODSPACK"].ToString() != "") w2.GOODSPACK = dr1["GOODSPACK"].ToString();
                        if (dr1["GOODSPFSL"] != null && dr1["GOODSPFSL"].ToString() != "") w2.GOODSPFSL = decimal.Parse(dr1["GOODSPFSL"].ToString());
                        if (dr1["GOODSOUTFEE"] != null && dr1["GOODSOUTFEE"].ToString() != "") w2.GOODSOUTFEE = decimal.Parse(dr1["GOODSOUTFEE"].ToString());
                        if (dr1["REMARK"] != null && dr1["REMARK"].ToString() != "") w2.REMARK = dr1["REMARK"].ToString();
                        if (dr1["ISDELETE"] != null && dr1["ISDELETE"].ToString() != "")
                        {
                            if (dr1["ISDELETE"].ToString() == "1" || dr1["ISDELETE"].ToString().ToLower() == "true") w2.ISDELETE = true; else w2.ISDELETE = false;
                        }
                        if (dr1["DELETETIME"] != null && dr1["DELETETIME"].ToString() != "") w2.DELETETIME = DateTime.Parse(dr1["DELETETIME"].ToString());
                        if (dr1["DELETEUSER"] != null && dr1["DELETEUSER"].ToString() != "") w2.DELETEUSER = dr1["DELETEUSER"].ToString();
                        if (dr1["CREATEUSER"] != null && dr1["CREATEUSER"].ToString() != "") w2.CREATEUSER = dr1["CREATEUSER"].ToString();
                        if (dr1["CREATETIME"] != null && dr1["CREATETIME"].ToString() != "") w2.CREATETIME = DateTime.Parse(dr1["CREATETIME"].ToString());
                        if (dr1["MODIFIEDUSER"] != null && dr1["MODIFIEDUSER"].ToString() != "") w2.MODIFIEDUSER = dr1["MODIFIEDUSER"].ToString();
                        if (dr1["MODIFIEDTIME"] != null && dr1["MODIFIEDTIME"].ToString() != "") w2.MODIFIEDTIME = DateTime.Parse(dr1["MODIFIEDTIME"].ToString());
                        if (dr1["GOODSPACKPFSL"] != null && dr1["GOODSPACKPFSL"].ToString() != "") w2.GOODSPACKPFSL = decimal.Parse(dr1["GOODSPACKPFSL"].ToString());
                        if (dr1["GOODSOUTFEEAP"] != null && dr1["GOODSOUTFEEAP"].ToString() != "") w2.GOODSOUTFEEAP = decimal.Parse(dr1["GOODSOUTFEEAP"].ToString());
                        if (dr1["TRUCKNAME"] != null && dr1["TRUCKNAME"].ToString() != "") w2.TRUCKNAME = dr1["TRUCKNAME"].ToString();
                        if (dr1["ARCLIENT"] != null && dr1["ARCLIENT"].ToString() != "") w2.ARCLIENT = dr1["ARCLIENT"].ToString();
                        if (dr1["INGIDNEW"] != null && dr1["INGIDNEW"].ToString() != "") w2.INGIDNEW = dr1["INGIDNEW"].ToString();
                        if (dr1["CUSTOMNO"] != null && dr1["CUSTOMNO"].ToString() != "") w2.CUSTOMNO = dr1["CUSTOMNO"].ToString();
                        if (dr1["MBLNONEW"] != null && dr1["MBLNONEW"].ToString() != "") w2.MBLNONEW = dr1["MBLNONEW"].ToString();
                        if (dr1["CORPID"] != null && dr1["CORPID"].ToString() != "") w2.CORPID = dr1["CORPID"].ToString();
                        if (dr1["ARCLIENTWMSOUT"] != null && dr1["ARCLIENTWMSOUT"].ToString() != "") w2.ARCLIENTWMSOUT = dr1["ARCLIENTWMSOUT"].ToString();
                        if (dr1["BZTCHNO"] != null && dr1["BZTCHNO"].ToString() != "") w2.BZTCHNO = dr1["BZTCHNO"].ToString();
                    }
                    dr1.Close();
                    dr1.Dispose();

                    //需要这样写，restful的接口调用不了重写后的方法
                    string inGidNew = w2.INGIDNEW.ToString().Trim();
                    sSQL = "select GID, WMSNO, WMSDATE, CUSTOMERNAME, WMSOP, STOREMAN, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER, DELETETIME,TRUCKNAME, GOODSPACK, GOODSPACKSTOCK, GOODSRKSL, GOODSSTOCK, ARFEE, APFEE, ASSOCIATEDNO, BLNO, FREESTORAGEPERIOD, CONTRACTNO, GOODSNAME, GOODSMODEL, CLIENTCODEOLD, CLIENTNAMEOLD, STORAGENAME, CHARGEUNIT,ARCLIENT,FREESTORAGEPERIODAP,STARTBILLINGDATEAP,CORPID,AREANAME,BANKVALUE,MARKETVALUE,BZTCHNO,CREATEUSER,CREATETIME from wms where GID='" + inGidNew.Trim() + "' and ISDELETE=0";
                    // The existing stock record is loaded first. Fields that are not reset below,
                    // such as goods, storage, area, charge unit, contract and values, then keep
                    // their stored contents when the record is written back.
                    SqlDataReader drWms = SqlHelper.ExecuteQueryReader(tran, CommandType.Text, sSQL, null);
                    while (drWms.Read())
                    {
                        if (!drWms.IsDBNull(0)) wmsentitynew.GID = drWms.GetString(0);
                        if (!drWms.IsDBNull(1)) wmsentitynew.WMSNO = drWms.GetString(1);
                        if (!drWms.IsDBNull(2)) wmsentitynew.WMSDATE = drWms.GetDateTime(2);
                        if (!drWms.IsDBNull(3)) wmsentitynew.CUSTOMERNAME = drWms.GetString(3);
                        if (!drWms.IsDBNull(4)) wmsentitynew.WMSOP = drWms.GetString(4);
                        if (!drWms.IsDBNull(5)) wmsentitynew.STOREMAN = drWms.GetString(5);
                        if (!drWms.IsDBNull(6)) wmsentitynew.MODIFIEDUSER = drWms.GetString(6);
                        if (!drWms.IsDBNull(7)) wmsentitynew.MODIFIEDTIME = drWms.GetDateTime(7);
                        if (!drWms.IsDBNull(8)) wmsentitynew.ISDELETE = drWms.GetBoolean(8);
                        if (!drWms.IsDBNull(9)) wmsentitynew.DELETEUSER = drWms.GetString(9);
                        if (!drWms.IsDBNull(10)) wmsentitynew.DELETETIME = drWms.GetDateTime(10);
                        if (!drWms.IsDBNull(11)) wmsentitynew.TRUCKNAME = drWms.GetString(11);
                        if (!drWms.IsDBNull(12)) wmsentitynew.GOODSPACK = drWms.GetDecimal(12);
                        if (!drWms.IsDBNull(13)) wmsentitynew.GOODSPACKSTOCK = drWms.GetDecimal(13);
                        if (!drWms.IsDBNull(14)) wmsentitynew.GOODSRKSL = drWms.GetDecimal(14);
                        if (!drWms.IsDBNull(15)) wmsentitynew.GOODSSTOCK = drWms.GetDecimal(15);
                        if (!drWms.IsDBNull(16)) wmsentitynew.ARFEE = drWms.GetDecimal(16);
                        if (!drWms.IsDBNull(17)) wmsentitynew.APFEE = drWms.GetDecimal(17);
                        if (!drWms.IsDBNull(18)) wmsentitynew.ASSOCIATEDNO = drWms.GetString(18);
                        if (!drWms.IsDBNull(19)) wmsentitynew.BLNO = drWms.GetString(19);
                        if (!drWms.IsDBNull(20)) wmsentitynew.FREESTORAGEPERIOD = drWms.GetInt32(20);
                        if (!drWms.IsDBNull(21)) wmsentitynew.CONTRACTNO = drWms.GetString(21);
                        if (!drWms.IsDBNull(22)) wmsentitynew.GOODSNAME = drWms.GetString(22);
                        if (!drWms.IsDBNull(23)) wmsentitynew.GOODSMODEL = drWms.GetString(23);
                        if (!drWms.IsDBNull(24)) wmsentitynew.CLIENTCODEOLD = drWms.GetString(24);
                        if (!drWms.IsDBNull(25)) wmsentitynew.CLIENTNAMEOLD = drWms.GetString(25);
                        if (!drWms.IsDBNull(26)) wmsentitynew.STORAGENAME = drWms.GetString(26);
                        if (!drWms.IsDBNull(27)) wmsentitynew.CHARGEUNIT = drWms.GetString(27);
                        if (!drWms.IsDBNull(28)) wmsentitynew.ARCLIENT = drWms.GetString(28);
                        if (!drWms.IsDBNull(29)) wmsentitynew.FREESTORAGEPERIODAP = drWms.GetInt32(29);
                        if (!drWms.IsDBNull(30)) wmsentitynew.STARTBILLINGDATEAP = drWms.GetDateTime(30);
                        if (!drWms.IsDBNull(31)) wmsentitynew.CORPID = drWms.GetString(31);
                        if (!drWms.IsDBNull(32)) wmsentitynew.AREANAME = drWms.GetString(32);
                        if (!drWms.IsDBNull(33)) wmsentitynew.BANKVALUE = drWms.GetDecimal(33);
                        if (!drWms.IsDBNull(34)) wmsentitynew.MARKETVALUE = drWms.GetDecimal(34);
                        if (!drWms.IsDBNull(35)) wmsentitynew.BZTCHNO = drWms.GetString(35);
                        if (!drWms.IsDBNull(36)) wmsentitynew.CREATEUSER = drWms.GetString(36);
                        if (!drWms.IsDBNull(37)) wmsentitynew.CREATETIME = drWms.GetDateTime(37);
                    }
                    drWms.Close();
                    drWms.Dispose();
                    ///////////////////
                    //点击修改日期并回车计算费用后生成的新单子信息
                    wmsentitynew.CUSTOMERNAME = h_outcustomer.Value.ToString().Trim();

                    wmsentitynew.WMSOP = wmsentitynew.STOREMAN = strShowName.Trim();
                    wmsentitynew.MODIFIEDUSER = strUserID;
                    /////转移单则是走货券日期/////
                    wmsentitynew.WMSDATE = w2.DODATE;
                    // WMSDATE takes the transfer's DODATE as read from the database. Billing
                    // starts the day after the date in txt_oldcustFeeDate; that box must hold a
                    // parsable date, or DateTime.Parse throws and the edit rolls back.
                    wmsentitynew.STARTBILLINGDATE = DateTime.Parse(txt_oldcustFeeDate.Value.Trim()).AddDays(1);
                    // days2 is the day count that GetDaysCount returns from the transfer date to
                    // OLDCUSTFEEDATE. A result of 5 becomes the free period, while 0 or a negative
                    // such as -2 leaves the period at 0.
                    int days2 = wmsOutDetailDA.GetDaysCount("day", w2.DODATE.ToString(), wmsOutEntity.OLDCUSTFEEDATE.ToString().Trim());
                    wmsentitynew.FREESTORAGEPERIOD = 0;//回写期限归0
                    if (days2 > 0)
                    {
                        wmsentitynew.FREESTORAGEPERIOD = days2;
                    }
                    /////转移单则是走货券日期/////
                    wmsentitynew.GOODSPACK = w2.GOODSPACKPFSL;
                    wmsentitynew.GOODSPACKSTOCK = w2.GOODSPACKPFSL;
                    wmsentitynew.GOODSRKSL = w2.GOODSPFSL;
                    wmsentitynew.GOODSSTOCK = w2.GOODSPFSL;
                    wmsentitynew.ARFEE = 0;//回写应收0
                    wmsentitynew.APFEE = 0;//回写应付0
                    // CLIENTNAMEOLD takes the header's stored CUSTOMERNAME.
                    wmsentitynew.CLIENTNAMEOLD = w2.CUSTOMERNAME;
                    // ISLOCK and LOCKUSER are not part of the stock update; they are copied into
                    // each rebuilt inbound row instead.
                    wmsentitynew.ISLOCK = false;
                    wmsentitynew.LOCKUSER = strUserID;
                    wmsentitynew.CORPID = strCompanyID;
                    wmsentitynew.CUSTOMNO = w2.CUSTOMNO;
                    wmsentitynew.BZTCHNO = w2.BZTCHNO;
                    //更新到航表中的提单号
                    string mblno = h_mblnonew.Value.Trim() == "" ? w2.MBLNONEW.ToString().Trim() : h_mblnonew.Value.Trim();
                    wmsentitynew.BLNO = mblno;
                    //更新航表主体编号
                    wmsentitynew.ASSOCIATEDNO = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from op_zenmerio where mblno='" + mblno.Replace("'", "''") + "'");
                    wmsentitynew.CUSTNO = T_ALL_DA.GetStrSQL("CUSTNO", "select top 1 CUSTNO from op_zenmerio where mblno='" + mblno.Replace("'", "''") + "'");

                    ///////////////
                    SqlParameter[] parameterwmsnew = new SqlParameter[] {  //建立数组
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@WMSNO", SqlDbType.VarChar,100),
					new SqlParameter("@WMSDATE", SqlDbType.DateTime),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@WMSOP", SqlDbType.VarChar,10),
					new SqlParameter("@STOREMAN", SqlDbType.VarChar,10),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@GOODSPACK", SqlDbType.Decimal),
					new SqlParameter("@GOODSPACKSTOCK", SqlDbType.Decimal),
					new SqlParameter("@GOODSRKSL", SqlDbType.Decimal),
					new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal),
					new SqlParameter("@ARFEE", SqlDbType.Decimal),
					new SqlParameter("@APFEE", SqlDbType.Decimal),
					new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar,100),
					new SqlParameter("@BLNO", SqlDbType.VarChar,100),
					new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int,4),//新
					new SqlParameter("@CONTRACTNO", SqlDbType.VarChar,100),//新
					new SqlParameter("@GOODSNAME", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSMODEL", SqlDbType.VarChar,100),
					new SqlParameter("@CLIENTCODEOLD", SqlDbType.VarChar,20),//新
					new SqlParameter("@CLIENTNAMEOLD", SqlDbType.VarChar,20),//新
					new SqlParameter("@STORAGENAME", SqlDbType.VarChar,20),
					new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar,10),
					new SqlParameter("@STARTBILLINGDATE",SqlDbType.DateTime),
					new SqlParameter("@CUSTOMNO",SqlDbType.VarChar,30),
					new SqlParameter("@CUSTNO",SqlDbType.VarChar,30),
					new SqlParameter("@CORPID",SqlDbType.VarChar,36),
                    new SqlParameter("@AREANAME",SqlDbType.VarChar,100),
                    new SqlParameter("@BANKVALUE",SqlDbType.Decimal),
                    new SqlParameter("@MARKETVALUE",SqlDbType.Decimal),
                    new SqlParameter("@BZTCHNO",SqlDbType.VarChar,100)
					};
                    // Values are assigned by index, so each index must match the parameter's place
                    // in the array above, from 0 for GID through 30 for BZTCHNO.
                    parameterwmsnew[0].Value = wmsentitynew.GID;
                    parameterwmsnew[1].Value = wmsentitynew.WMSNO;
                    parameterwmsnew[2].Value = wmsentitynew.WMSDATE;
                    parameterwmsnew[3].Value = wmsentitynew.CUSTOMERNAME;
                    parameterwmsnew[4].Value = wmsentitynew.WMSOP;
                    parameterwmsnew[5].Value = wmsentitynew.STOREMAN;
                    parameterwmsnew[6].Value = wmsentitynew.MODIFIEDUSER;
                    parameterwmsnew[7].Value = wmsentitynew.GOODSPACK;
                    parameterwmsnew[8].Value = wmsentitynew.GOODSPACKSTOCK;
                    parameterwmsnew[9].Value = wmsentitynew.GOODSRKSL;
                    parameterwmsnew[10].Value = wmsentitynew.GOODSSTOCK;
                    parameterwmsnew[11].Value = wmsentitynew.ARFEE;
                    parameterwmsnew[12].Value = wmsentitynew.APFEE;
                    parameterwmsnew[13].Value = wmsentitynew.ASSOCIATEDNO;
                    parameterwmsnew[14].Value = wmsentitynew.BLNO;
                    parameterwmsnew[15].Value = wmsentitynew.FREESTORAGEPERIOD;//新
                    parameterwmsnew[16].Value = wmsentitynew.CONTRACTNO;//新
                    parameterwmsnew[17].Value = wmsentitynew.GOODSNAME;
                    parameterwmsnew[18].Value = wmsentitynew.GOODSMODEL;
                    parameterwmsnew[19].Value = wmsentitynew.CLIENTCODEOLD;//新
                    parameterwmsnew[20].Value = wmsentitynew.CLIENTNAMEOLD;//新
                    parameterwmsnew[21].Value = wmsentitynew.STORAGENAME;
                    parameterwmsnew[22].Value = wmsentitynew.CHARGEUNIT;
                    parameterwmsnew[23].Value = wmsentitynew.STARTBILLINGDATE;
                    parameterwmsnew[24].Value = wmsentitynew.CUSTOMNO;
                    parameterwmsnew[25].Value = wmsentitynew.CUSTNO;
                    parameterwmsnew[26].Value = wmsentitynew.CORPID;
                    parameterwmsnew[27].Value = wmsentitynew.AREANAME;
                    parameterwmsnew[28].Value = wmsentitynew.BANKVALUE;
                    parameterwmsnew[29].Value = wmsentitynew.MARKETVALUE;
                    parameterwmsnew[30].Value = wmsentitynew.BZTCHNO;
                    // The update also revives the record: ISDELETE is set to 0, DELETEUSER is
                    // emptied, DELETETIME is set to the server time, and MODIFIEDTIME is stamped.
                    string wmsnewsql = ("update wms set WMSNO=@WMSNO,WMSDATE=@WMSDATE,CUSTOMERNAME=@CUSTOMERNAME,WMSOP=@WMSOP,STOREMAN=@STOREMAN,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=getdate(),ISDELETE=0,DELETEUSER='',DELETETIME=getdate(),GOODSPACK=@GOODSPACK,GOODSPACKSTOCK=@GOODSPACKSTOCK,GOODSRKSL=@GOODSRKSL,GOODSSTOCK=@GOODSSTOCK,ARFEE=@ARFEE,APFEE=@APFEE,ASSOCIATEDNO=@ASSOCIATEDNO,BLNO=@BLNO,FREESTORAGEPERIOD=@FREESTORAGEPERIOD,CONTRACTNO=@CONTRACTNO,GOODSNAME=@GOODSNAME,GOODSMODEL=@GOODSMODEL,CLIENTCODEOLD=@CLIENTCODEOLD,CLIENTNAMEOLD=@CLIENTNAMEOLD,STORAGENAME=@STORAGENAME,CHARGEUNIT=@CHARGEUNIT,STARTBILLINGDATE=@STARTBILLINGDATE,CUSTOMNO=@CUSTOMNO,CUSTNO=@CUSTNO,CORPID=@CORPID,AREANAME = @AREANAME,BANKVALUE = @BANKVALUE,MARKETVALUE = @MARKETVALUE,BZTCHNO = @BZTCHNO where GID=@GID ");
                    iInsertFlag = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, wmsnewsql, parameterwmsnew);
                    // Exactly one stock row must match the GID read from INGIDNEW, otherwise the
                    // result is -9.
                    if (iInsertFlag != 1)
                    {
                        tran.Rollback();
                        flag = -9;
                        Clearh();
                        return flag;
                    }

                    //暂时修改wms_in，如果wms_in对应货品多条，则一个入库单下的所有货品，都重新制作一遍 
                    sSQL = "delete from wms_in where ASSOCIATEDNO = '" + wmsentitynew.GID.ToString().Trim() + "' ";
                    iInsertFlag = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sSQL, null);
                    if (iInsertFlag < 1)
                    {
                        tran.Rollback();
                        flag = -9;
                        Clearh();
                        return flag;
                    }
                    iRowCount = 0;
                    // Each pass copies an inbound row from the line's source stock record
                    // (INBSNO). It then overrides ownership, quantities, number and dates before
                    // inserting the row under the new stock record.
                    foreach (WmsOutDetailEntity wmsOutDetailEntity in lstWmsOutDetailEntity)
                    {
                        iRowCount++;
                        wmsInEntity = new WmsInEntity();
                        // This reads the first live inbound row of each line's original stock
                        // record into a fresh wmsInEntity, so no value of the previous line remains.
                        sSQL = "select top 1 GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CORPID,MARKETVALUE,BANKVALUE,LINENUM from wms_in where ASSOCIATEDNO in (select gid from wms where gid=@INBSNO) and ISDELETE=0";
                        SqlDataReader dr;
                        dr = SqlHelper.ExecuteQueryReader(tran, CommandType.Text, sSQL, new SqlParameter[] { CreateTextParameter("@INBSNO", wmsOutDetailEntity.INBSNO.ToString().Trim()) });
                        while (dr.Read())
                        {
                            // Only the GID assignment on the next line depends on this check. The
                            // other assignments on that line are separate statements, each with
                            // its own check.
                            if (!dr.IsDBNull(0))
                                wmsInEntity.GID = dr.GetString(0); if (!dr.IsDBNull(1)) wmsInEntity.ASSOCIATEDNO = dr.GetString(1); if (!dr.IsDBNull(2)) wmsInEntity.BLNO = dr.GetString(2);
                            if (!dr.IsDBNull(3)) wmsInEntity.CONTRACTNO = dr.GetString(3); if (!dr.IsDBNull(4)) wmsInEntity.CNTRNO = dr.GetString(4); if (!dr.IsDBNull(5)) wmsInEntity.SEALNO = dr.GetString(5);
                            if (!dr.IsDBNull(6)) wmsInEntity.BSNO = dr.GetString(6); if (!dr.IsDBNull(7)) wmsInEntity.CLIENTCODE = dr.GetString(7); if (!dr.IsDBNull(8)) wmsInEntity.CLIENTNAME = dr.GetString(8);
                            if (!dr.IsDBNull(9)) wmsInEntity.DODATE = dr.GetDateTime(9); if (!dr.IsDBNull(10)) wmsInEntity.STORAGECODE = dr.GetString(10);
                            if (!dr.IsDBNull(11)) wmsInEntity.STORAGENAME = dr.GetString(11);
                            if (!dr.IsDBNull(12)) wmsInEntity.AREACODE = dr.GetString(12); if (!dr.IsDBNull(13)) wmsInEntity.AREANAME = dr.GetString(13); if (!dr.IsDBNull(14)) wmsInEntity.GOODSCODE = dr.GetString(14);
                            if (!dr.IsDBNull(15)) wmsInEntity.GOODSNAME = dr.GetString(15);
                            if (!dr.IsDBNull(16)) wmsInEntity.GOODSTYPE = dr.GetString(16);
                            if (!dr.IsDBNull(17)) wmsInEntity.GOODSMODEL = dr.GetString(17);
                            if (!dr.IsDBNull(18)) wmsInEntity.GOODSSTANDARD = dr.GetString(18);
                            if (!dr.IsDBNull(19)) wmsInEntity.GOODSPACK = dr.GetDecimal(19);
                            if (!dr.IsDBNull(20)) wmsInEntity.CHARGEUNIT = dr.GetString(20);
                            if (!dr.IsDBNull(21)) wmsInEntity.GOODSRKSL = dr.GetDecimal(21);
                            if (!dr.IsDBNull(22)) wmsInEntity.GOODSSTOCK = dr.GetDecimal(22);
                            if (!dr.IsDBNull(23)) wmsInEntity.ISLOCK = dr.GetBoolean(23);
                            if (!dr.IsDBNull(24)) wmsInEntity.LOCKTIME = dr.GetDateTime(24);
                            if (!dr.IsDBNull(25)) wmsInEntity.LOCKUSER = dr.GetString(25);
                            if (!dr.IsDBNull(26)) wmsInEntity.ISDELETE = dr.GetBoolean(26);
                            if (!dr.IsDBNull(27)) wmsInEntity.DELETETIME = dr.GetDateTime(27);
                            if (!dr.IsDBNull(28)) wmsInEntity.DELETEUSER = dr.GetString(28);
                            if (!dr.IsDBNull(29)) wmsInEntity.CREATEUSER = dr.GetString(29);
                            if (!dr.IsDBNull(30)) wmsInEntity.CREATETIME = dr.GetDateTime(30);
                            if (!dr.IsDBNull(31)) wmsInEntity.MODIFIEDUSER = dr.GetString(31);
                            if (!dr.IsDBNull(32)) wmsInEntity.MODIFIEDTIME = dr.GetDateTime(32);
                            if (!dr.IsDBNull(33)) wmsInEntity.REMARK = dr.GetString(33);
                            if (!dr.IsDBNull(34)) wmsInEntity.FREESTORAGEPERIOD = dr.GetInt32(34);
                            if (!dr.IsDBNull(35)) wmsInEntity.GOODSPACKSTOCK = dr.GetDecimal(35); if (!dr.IsDBNull(36)) wmsInEntity.GOODSKGS = dr.GetDecimal(36);
                            if (!dr.IsDBNull(37)) wmsInEntity.CLIENTCODEOLD = dr.GetString(37);
                            if (!dr.IsDBNull(38)) wmsInEntity.CLIENTNAMEOLD = dr.GetString(38);
                            if (!dr.IsDBNull(39)) wmsInEntity.KINDPKGS = dr.GetString(39);
                            if (!dr.IsDBNull(40)) wmsInEntity.ARFEE = dr.GetDecimal(40);
                            if (!dr.IsDBNull(41)) wmsInEntity.APFEE = dr.GetDecimal(41);
                            if (!dr.IsDBNull(42)) wmsInEntity.CORPID = dr.GetString(42);
                            if (!dr.IsDBNull(43)) wmsInEntity.MARKETVALUE = dr.GetDecimal(43);
                            if (!dr.IsDBNull(44)) wmsInEntity.BANKVALUE = dr.GetDecimal(44);
                            if (!dr.IsDBNull(45)) wmsInEntity.LINENUM = dr.GetInt32(45);
                        }
                        // Closing the reader frees the connection for the numbering queries and
                        // the insert that follow in this pass.
                        dr.Close();
                        dr.Dispose();

                        // A new GID makes the copied row a new inbound row under the new stock
                        // record. BLNO takes the header's MBLNONEW rather than the value chosen
                        // for the stock record.
                        wmsInEntity.GID = System.Guid.NewGuid().ToString();
                        wmsInEntity.ASSOCIATEDNO = wmsentitynew.GID;
                        wmsInEntity.BLNO = w2.MBLNONEW;

                        /*各种值不一样了，需要带回提单号或合同号*/
                        #region  入仓明细单号
                        string strCodeRuleCompanyip = "";
                        string strCodeRuleDeptip = "";
                        string sCodeRuleTimeTmpip = "";
                        string sCodeRuleNoip = "";
                        string sCodeRuleHaveip = "";
                        int CodeRuleIsCodeip = 0, CodeRuleHaveip = 0;
                        string sCodeRulesip = "";
                        string hbsno = "";
                        // Here too the DODATE column is the server's getdate(), not a document
                        // date.
                        DataSet dslw3 = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='入库明细单号' and RULETYPE=3");
                        if (dslw3 != null)
                        {
                            if (dslw3.Tables[0].Rows.Count > 0)
                            {
                                if (dslw3.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                                {
                                    getCodeRuleEnabled("入库明细单号", "BSNO");
                                    if (dslw3.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                                    {
                                        if (dslw3.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                        {
                                            hbsno = "";
                                        }
                                        DateTime dTimetmp = Convert.ToDateTime(dslw3.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                                        if (dslw3.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                        {
                                            if (dslw3.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                            {
                                                sCodeRuleTimeTmpip = dTimetmp.ToString("yyyy") + dTimetmp.ToString("MM");
                                            }
                                            else if (dslw3.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                            {
                                                sCodeRuleTimeTmpip = dTimetmp.ToString("yy") + dTimetmp.ToString("MM");
                                            }

                                        }
                                        else
                                        {
                                            if (dslw3.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                            {
                                                sCodeRuleTimeTmpip = dTimetmp.ToString("yyyy");
                                            }
                                            else if (dslw3.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                            {
                                                sCodeRuleTimeTmpip = dTimetmp.ToString("yy");
                                            }

                                        }
                                    }
                                    else if (dslw3.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                                    {
                                        DateTime dTimetmp = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                                        if (dslw3.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                        {
                                            if (dslw3.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                            {
                                                sCodeRuleTimeTmpip = dTimetmp.ToString("yyyy") + dTimetmp.ToString("MM");
                                            }
                                            else if (dslw3.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                            {
                                                sCodeRuleTimeTmpip = dTimetmp.ToString("yy") + dTimetmp.ToString("MM");
                                            }

                                        }
                                        else
                                        {
                                            if (dslw3.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                            {
                                                sCodeRuleTimeTmpip = dTimetmp.ToString("yyyy");
                                            }
                                            else if (dslw3.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                            {
                                                sCodeRuleTimeTmpip = dTimetmp.ToString("yy");
                                            }

                                        }
                                    }
                                    if (dslw3.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                                    {
                                        strCodeRuleCompanyip = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                    }
                                    if (dslw3.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                                    {
                                        strCodeRuleDeptip = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                    }
                                    sCodeRuleNoip = dslw3.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                    sCodeRuleNoip = sCodeRuleNoip.Replace("《COMPANY》", strCodeRuleCompanyip);
                                    sCodeRuleNoip = sCodeRuleNoip.Replace("《DEPT》", strCodeRuleDeptip);
                                    if (dslw3.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                                    {
                                        CodeRuleIsCodeip = 0;
                                    }
                                    else
                                    {
                                        CodeRuleIsCodeip = int.Parse(dslw3.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                                    }
                                    sCodeRulesip = sCodeRuleNoip + sCodeRuleTimeTmpip;
                                    string strSHCip = "";
                                    string sSQLip = "";
                                    DataSet dscompip = null;
                                    // BANKSHEAD is read inside tran here. An empty result leaves
                                    // the head part of the number empty.
                                    sSQLip = "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'";
                                    dscompip = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, sSQLip, null);
                                    if (dscompip != null)
                                    {
                                        if (dscompip.Tables[0].Rows.Count > 0)
                                        {
                                            strSHCip = dscompip.Tables[0].Rows[0]["BANKSHEAD"].ToString().Trim();
                                        }
                                    }
                                    sCodeRulesip = strSHCip + sCodeRulesip;
                                    // This lookup runs in tran, so it sees inbound rows inserted
                                    // for earlier lines of this loop. If the latest number is
                                    // P0008, the first line gets P0009 and the next line P0010.
                                    sSQLip = "select top 1 BSNO from [wms_in] where BSNO like '" + sCodeRulesip.Trim() + "%' order by BSNO DESC";
                                    DataSet dswmstmp1ip = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, sSQLip, null);
                                    if (dswmstmp1ip != null)
                                    {
                                        if (dswmstmp1ip.Tables[0].Rows.Count > 0)
                                        {
                                            sCodeRuleHaveip = dswmstmp1ip.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                        }
                                    }
                                    if (sCodeRuleHaveip == "")
                                    {
                                        sCodeRuleHaveip = "1";
                                    }
                                    else
                                    {
                                        sCodeRuleHaveip = sCodeRuleHaveip.Replace(sCodeRulesip.Trim(), "");
                                        CodeRuleHaveip = int.Parse(sCodeRuleHaveip.Trim());
                                        CodeRuleHaveip = CodeRuleHaveip + 1;
                                        sCodeRuleHaveip = CodeRuleHaveip.ToString();
                                    }
                                    int Cichuip = CodeRuleIsCodeip - sCodeRuleHaveip.Length;
                                    for (int jiasiip = 1; jiasiip <= Cichuip; jiasiip++)
                                    {
                                        sCodeRuleHaveip = "0" + sCodeRuleHaveip;
                                    }
                                    sCodeRulesip = sCodeRulesip + sCodeRuleHaveip;
                                    hbsno = sCodeRulesip;
                                }
                            }
                        }
                        wmsInEntity.BSNO = hbsno;
                        #endregion

                        // The rebuilt row is dated with the transfer date and belongs to the
                        // customer from h_outcustomer. It records the line's customer as the
                        // previous client, and it holds the line's quantities as both received and
                        // in stock.
                        wmsInEntity.DODATE = w2.DODATE;
                        wmsInEntity.CLIENTNAME = h_outcustomer.Value.ToString().Trim();
                        wmsInEntity.GOODSRKSL = wmsOutDetailEntity.GOODSPFSL;
                        wmsInEntity.GOODSSTOCK = wmsOutDetailEntity.GOODSPFSL;
                        wmsInEntity.GOODSPACK = wmsOutDetailEntity.GOODSPACKPFSL;
                        wmsInEntity.GOODSPACKSTOCK = wmsOutDetailEntity.GOODSPACKPFSL;
                        // REMARK is set to the fixed text 货权转移, and AR/AP are set to 0.
                        wmsInEntity.REMARK = "货权转移";
                        wmsInEntity.CREATEUSER = strUserID;
                        wmsInEntity.MODIFIEDUSER = strUserID;
                        wmsInEntity.CLIENTNAMEOLD = wmsOutDetailEntity.CUSTOMERNAME;
                        wmsInEntity.ARFEE = 0;//回写应收0
                        wmsInEntity.APFEE = 0;
                        wmsInEntity.ISLOCK = wmsentitynew.ISLOCK; wmsInEntity.LOCKUSER = wmsentitynew.LOCKUSER;
                        wmsInEntity.CORPID = strCompanyID;

                        ///////////////解析一些数据///////////////
                        SqlParameter[] parameterItem = new SqlParameter[] {  //建立数组
					new SqlParameter("@GID", SqlDbType.VarChar,100),
					new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar,100),
					new SqlParameter("@BLNO", SqlDbType.VarChar,30),
					new SqlParameter("@CONTRACTNO", SqlDbType.VarChar,100),
					new SqlParameter("@CNTRNO", SqlDbType.VarChar,30),
					new SqlParameter("@SEALNO", SqlDbType.VarChar,12),
					new SqlParameter("@BSNO", SqlDbType.VarChar,100),
					new SqlParameter("@CLIENTCODE", SqlDbType.VarChar,20),
					new SqlParameter("@CLIENTNAME", SqlDbType.VarChar,20),
					new SqlParameter("@STORAGECODE", SqlDbType.VarChar,50),
					new SqlParameter("@STORAGENAME", SqlDbType.VarChar,100),
					new SqlParameter("@AREACODE", SqlDbType.VarChar,50),
					new SqlParameter("@AREANAME", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSCODE", SqlDbType.VarChar,50),
					new SqlParameter("@GOODSNAME", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSTYPE", SqlDbType.VarChar,50),
					new SqlParameter("@GOODSMODEL", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSSTANDARD", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSPACK", SqlDbType.Decimal),
					new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar,10),
					new SqlParameter("@GOODSRKSL", SqlDbType.Decimal),
					new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal),
					new SqlParameter("@ISLOCK", SqlDbType.Bit),
					new SqlParameter("@LOCKUSER", SqlDbType.VarChar,36),
					new SqlParameter("@ISDELETE", SqlDbType.Bit),
					new SqlParameter("@DELETEUSER", SqlDbType.VarChar,36),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@REMARK", SqlDbType.VarChar,1024),
					new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int),
					new SqlParameter("@GOODSPACKSTOCK", SqlDbType.Decimal),
					new SqlParameter("@GOODSKGS", SqlDbType.Decimal),
					new SqlParameter("@CLIENTCODEOLD", SqlDbType.VarChar,20),
					new SqlParameter("@CLIENTNAMEOLD", SqlDbType.VarChar,20),
					new SqlParameter("@KINDPKGS", SqlDbType.VarChar,20),
					new SqlParameter("@ARFEE", SqlDbType.Decimal),
					new SqlParameter("@APFEE", SqlDbType.Decimal),
					new SqlParameter("@CORPID", SqlDbType.VarChar,36),
					new SqlParameter("@MARKETVALUE",SqlDbType.Decimal),
					new SqlParameter("@BANKVALUE",SqlDbType.Decimal),
				    };
                        // Index order must match the 40 parameters above, from 0 for GID through
                        // 39 for BANKVALUE. LINENUM and the time columns are not parameters.
                        parameterItem[0].Value = wmsInEntity.GID;
                        parameterItem[1].Value = wmsInEntity.ASSOCIATEDNO;
                        parameterItem[2].Value = wmsInEntity.BLNO;
                        parameterItem[3].Value = wmsInEntity.CONTRACTNO;
                        parameterItem[4].Value = wmsInEntity.CNTRNO;
                        parameterItem[5].Value = wmsInEntity.SEALNO;
                        parameterItem[6].Value = wmsInEntity.BSNO;
                        parameterItem[7].Value = wmsInEntity.CLIENTCODE;
                        parameterItem[8].Value = wmsInEntity.CLIENTNAME;
                        parameterItem[9].Value = wmsInEntity.STORAGECODE;
                        parameterItem[10].Value = wmsInEntity.STORAGENAME;
                        parameterItem[11].Value = wmsInEntity.AREACODE;
                        parameterItem[12].Value = wmsInEntity.AREANAME;
                        parameterItem[13].Value = wmsInEntity.GOODSCODE;
                        parameterItem[14].Value = wmsInEntity.GOODSNAME;
                        parameterItem[15].Value = wmsInEntity.GOODSTYPE;
                        parameterItem[16].Value = wmsInEntity.GOODSMODEL;
                        parameterItem[17].Value = wmsInEntity.GOODSSTANDARD;
                        parameterItem[18].Value = wmsInEntity.GOODSPACK;
                        parameterItem[19].Value = wmsInEntity.CHARGEUNIT;
                        parameterItem[20].Value = wmsInEntity.GOODSRKSL;
                        parameterItem[21].Value = wmsInEntity.GOODSSTOCK;
                        parameterItem[22].Value = wmsInEntity.ISLOCK;
                        parameterItem[23].Value = wmsInEntity.LOCKUSER;
                        parameterItem[24].Value = wmsInEntity.ISDELETE;
                        parameterItem[25].Value = wmsInEntity.DELETEUSER;
                        parameterItem[26].Value = wmsInEntity.CREATEUSER;
                        parameterItem[27].Value = wmsInEntity.MODIFIEDUSER;
                        parameterItem[28].Value = wmsInEntity.REMARK;
                        parameterItem[29].Value = wmsInEntity.FREESTORAGEPERIOD;
                        parameterItem[30].Value = wmsInEntity.GOODSPACKSTOCK;
                        parameterItem[31].Value = wmsInEntity.GOODSKGS;
                        parameterItem[32].Value = wmsInEntity.CLIENTCODEOLD;
                        parameterItem[33].Value = wmsInEntity.CLIENTNAMEOLD;
                        parameterItem[34].Value = wmsInEntity.KINDPKGS;
                        parameterItem[35].Value = wmsInEntity.ARFEE;
                        parameterItem[36].Value = wmsInEntity.APFEE;
                        parameterItem[37].Value = wmsInEntity.CORPID;
                        parameterItem[38].Value = wmsInEntity.MARKETVALUE;
                        parameterItem[39].Value = wmsInEntity.BANKVALUE;
                        // {0}{1} add the DODATE column and its quoted value only when the date is
                        // set. LINENUM is the running count iRowCount written into the text, so
                        // the first line gets 1 and the second gets 2.
                        sSQL = ("insert into wms_in(GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,{0}STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKUSER,ISDELETE,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,LOCKTIME,CORPID,MARKETVALUE,BANKVALUE,LINENUM) "
                            + " values(@GID,@ASSOCIATEDNO,@BLNO,@CONTRACTNO,@CNTRNO,@SEALNO,@BSNO,@CLIENTCODE,@CLIENTNAME,{1}@STORAGECODE,@STORAGENAME,@AREACODE,@AREANAME,@GOODSCODE,@GOODSNAME,@GOODSTYPE,@GOODSMODEL,@GOODSSTANDARD,@GOODSPACK,@CHARGEUNIT,@GOODSRKSL,@GOODSSTOCK,@ISLOCK,@LOCKUSER,@ISDELETE,@DELETEUSER,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate(),@REMARK,@FREESTORAGEPERIOD,@GOODSPACKSTOCK,@GOODSKGS,@CLIENTCODEOLD,@CLIENTNAMEOLD,@KINDPKGS,@ARFEE,@APFEE,getdate(),@CORPID,@MARKETVALUE,@BANKVALUE," + iRowCount + ")");

                        // A DODATE with year 0001 leaves both placeholders empty, so DODATE is
                        // left out of the insert.
                        string s = w2.DODATE.ToString().IndexOf("0001") > -1 ? "" : "'" + w2.DODATE.ToString() + "',";
                        string s2 = s.Equals("") ? "" : "DODATE,";
                        sSQL = string.Format(sSQL, s2, s);
                        ////////////////////////////////
                        iInsertFlag = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sSQL, parameterItem);
                        // Each insert must add exactly one row, or the whole edit rolls back with
                        // -9.
                        if (iInsertFlag != 1)
                        {
                            tran.Rollback();
                            flag = -9;
                            Clearh();
                            return flag;
                        }
                    }

                    // h_newcust takes the client name of the last inserted row, which is the
                    // h_outcustomer value for every line.
                    h_newcust.Value = wmsInEntity.CLIENTNAME;
                    h_IsSetRate.Value = "1";
                    flag = 1;//成功
                    // The last script argument is the fixed '0'; this branch runs only when the
                    // flag field is not "1".
                    tran.Commit(); Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(wmsOutEntity.GID.ToString().Trim()) + "','edit','" + HttpUtility.JavaScriptStringEncode(wmsentitynew.GID.ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(wmsentitynew.ASSOCIATEDNO.ToString().Trim()) + "','0');</script>");
                }

            }
            catch (Exception ex)
            {
                flag = -1;

                // Any exception rolls back the transaction and clears the page state through
                // Clearh before it is rethrown.
                tran.Rollback(); flag = -2; Clearh();
                throw ex;
            }
            finally
            {
                // CloseConnection runs on every path, including the early returns after a
                // rollback. The using block then disposes the transaction.
                SqlHelper.CloseConnection();
            }
            }

            // This is reached only on success paths, because every failure has either returned
            // earlier or thrown.
            return flag;
        }

        /// <summary>
        /// 生成按原文本传入的SQL参数
        /// </summary>
        private static SqlParameter CreateTextParameter(string name, object value)
        {
            // Every value is sent as VarChar. Convert.ToString turns null into an empty string, so
            // null fields are written as '' and not NULL, and dates and numbers go in their
            // current-culture text form.
            SqlParameter parameter = new SqlParameter(name, SqlDbType.VarChar);
            parameter.Value = Convert.ToString(value);
            return parameter;
        }
    }
}
