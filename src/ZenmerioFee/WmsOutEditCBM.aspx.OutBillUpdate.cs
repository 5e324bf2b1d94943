/*
 * Saves an edited outbound warehouse record and its detail lines in one database transaction, and
 * reprices tiered storage fees when an outbound date changes. SaveWoOutActionEdit reads the header
 * and details from the page's JSON fields and updates the header. For each detail it then gets two
 * fee figures from WmsOutDetailDA.getWmsRate, builds a sequence code from the code_rule table,
 * moves stock on wms_in and wms by the quantity difference, and rewrites the detail row. It ends
 * by rolling totals and fees up onto the header; any failed step rolls back, returns a negative
 * code and usually calls Clearh to blank the page fields. SetOutPWmsFee reprices details after a
 * date from wms_rate tiers and calls itself for rows whose client names differ.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.DataAccess;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEditCBM : System.Web.UI.Page
    {
        /// <summary>
        /// Builds every parameter used in this file so that the callers need no type checks. A null
        /// value becomes an empty string, so the statement still carries the parameter. A boxed
        /// DateTime is sent as its ToString() text and converted by the server. Every other value
        /// is passed through unchanged.
        /// </summary>
        private static SqlParameter SqlParam(string name, object value)
        {
            if (value == null)
            {
                return new SqlParameter(name, "");
            }
            // This check only matches a boxed DateTime, so a date that the caller already
            // formatted as a string falls through to the plain branch below.
            if (value is DateTime)
            {
                return new SqlParameter(name, value.ToString());
            }
            return new SqlParameter(name, value);
        }

        /// <summary>
        /// Runs a query inside the caller's transaction and returns the named column of the first
        /// row as text. It returns an empty string when there is no dataset, no table or no row, so
        /// callers can concatenate the result without null checks.
        /// </summary>
        private static string QueryFirstValue(SqlTransaction sqlTran, string field, string sql, params SqlParameter[] parms)
        {
            DataSet ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, sql, parms);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // A DBNull cell also comes back as an empty string through ToString.
                return ds.Tables[0].Rows[0][field].ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns 1 on success. It returns -1 when the header update misses, -12 when a detail
        /// date is later than the header date, -6 when a stock row is not matched, -5 when a detail
        /// row is not updated, and -7 when the header totals or fees are not written. On an
        /// exception it rolls back, clears the fields and rethrows.
        /// </summary>
        private int SaveWoOutActionEdit()
        {
            int countresult = 0;
            int result = 0;
            String strWhere = "";
            String strSql = "";
            // The two sums gather the unrounded per-detail fees across the loop. They are rounded
            // only once, when they are written to the header at the end.
            decimal sumGOODSOUTFEEAP = 0;
            decimal sumGOODSOUTFEE = 0;
            decimal GOODSOUTFEEAP = 0;
            decimal GOODSOUTFEE = 0;
            string tempResult = "";
            WmsOutDA dal = new WmsOutDA();
            WmsOutEntity Wo = new WmsOutEntity();
            // When WoJSON is blank, Wo stays a freshly constructed entity. The hidden container is
            // cleared after parsing so a later postback does not parse the same data again.
            if (!WoJSON.Trim().Equals(""))
            {
                Wo = ResolveWoJSON(WoJSON.Trim(), Wo);
                WoContainer.Value = "";
            }
            WmsOutDetailDA dalDetail = new WmsOutDetailDA();
            IList<WmsOutDetailEntity> listDetails = new List<WmsOutDetailEntity>();
            // The detail list stays empty when no detail JSON was posted, so the loop below does
            // nothing and only the header and its roll-up are written.
            if (!WoDetailJSON.Trim().Equals(""))
            {
                listDetails = ResolveWoDetailJSON(WoDetailJSON.Trim(), listDetails);
                WoDetailContainer.Value = "";
            }

            // All writes below share this transaction, so any early return after a Rollback leaves
            // the database as it was before the save. The finally block closes the connection even
            // on those early returns.
            using (SqlTransaction sqlTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //修改出库
                    String strTruckNo = Wo.TRUCKNO.ToString().Trim();
                    // Full-width double question marks in the posted truck text turn back into a
                    // space, and full-width double exclamation marks turn into a line break,
                    // before the value is stored.
                    strTruckNo = strTruckNo.Replace("？？", " ");
                    strTruckNo = strTruckNo.Replace("！！", "\r\n");
                    strSql = "update wms_out set BSNO=@BSNO,CUSTOMERNAME=@CUSTOMERNAME,DODATE=@DODATE,STORAGENAME=@STORAGENAME,GOODSNAME=@GOODSNAME,GOODSMODEL=@GOODSMODEL,GOODSPFSL=@GOODSPFSL,REMARK=@REMARK,CREATEUSER=@CREATEUSER,CREATETIME=getdate(),TRUCKNO=@TRUCKNO,ASSOCIATEDNO=@ASSOCIATEDNO,GOODSPACKPFSL=@GOODSPACKPFSL,INSPECTIONNO=@INSPECTIONNO,CUSTOMNO=@CUSTOMNO,CLIENTNAMEOLD=@CLIENTNAMEOLD,OLDCUSTFEEDATE=@OLDCUSTFEEDATE,TRUCKNAME=@TRUCKNAME,ARCLIENT=@ARCLIENT,TOTALNO=@TOTALNO,CORPID=@CORPID where GID=@GID";
                    SqlParameter[] woParms = new SqlParameter[] {
                        SqlParam("@GID", Wo.GID),
                        SqlParam("@BSNO", Wo.BSNO),
                        SqlParam("@CUSTOMERNAME", Wo.CUSTOMERNAME),
                        SqlParam("@DODATE", Wo.DODATE),
                        SqlParam("@STORAGENAME", Wo.STORAGENAME),
                        SqlParam("@GOODSNAME", Wo.GOODSNAME),
                        SqlParam("@GOODSMODEL", Wo.GOODSMODEL),
                        SqlParam("@GOODSPFSL", Wo.GOODSPFSL),
                        SqlParam("@REMARK", Wo.REMARK),
                        SqlParam("@CREATEUSER", strUserID),
                        SqlParam("@TRUCKNO", strTruckNo),
                        SqlParam("@ASSOCIATEDNO", Wo.ASSOCIATEDNO),
                        SqlParam("@GOODSPACKPFSL", Wo.GOODSPACKPFSL),
                        SqlParam("@INSPECTIONNO", Wo.INSPECTIONNO),
                        SqlParam("@CUSTOMNO", Wo.CUSTOMNO),
                        SqlParam("@CLIENTNAMEOLD", Wo.CLIENTNAMEOLD),
                        SqlParam("@OLDCUSTFEEDATE", Wo.OLDCUSTFEEDATE),
                        SqlParam("@TRUCKNAME", Wo.TRUCKNAME),
                        SqlParam("@ARCLIENT", Wo.ARCLIENT),
                        SqlParam("@TOTALNO", Wo.TOTALNO),
                        SqlParam("@CORPID", strCompanyID)
                    };
                    // Exactly one row must change, because GID identifies the header. Zero rows
                    // means the record no longer exists, and the whole save is abandoned.
                    countresult = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, woParms);
                    if (countresult != 1)
                    {
                        sqlTran.Rollback();
                        result = -1;
                        Clearh();
                        return result;
                    }

                    //修改出库明细
                    foreach (WmsOutDetailEntity wmsDetail in listDetails)
                    {
                        // Both dates are formatted to a day and parsed again, so only the calendar
                        // days are compared. A detail dated later than the header's date stops the
                        // save with -12 and shows an alert on the page.
                        if (System.DateTime.Parse(wmsDetail.DODATE.ToString("yyyy-MM-dd")) > System.DateTime.Parse(Wo.DODATE.ToString("yyyy-MM-dd")))
                        {
                            sqlTran.Rollback();
                            result = -12;
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>alert('出库日期不能小于入库日期！');</script>");
                            Clearh();
                            return result;
                        }

                        // This value is replaced by h_outbsno before the detail row is written
                        // further down.
                        wmsDetail.OUTBSNO = Wo.BSNO;
                        // The quantity is parsed from its text form and passed to both fee lookups
                        // below.
                        decimal goodsNo = decimal.Parse(wmsDetail.GOODSPFSL.ToString());
                        int feedays = 0;
                        int fpfeedays = 0;

                        // Mode 1 uses STARTBILLINGDATE and feeds GOODSOUTFEE. The returned text is
                        // split on a full-width comma, with empty pieces dropped, so fees[0] is
                        // the amount and fees[1] is the day count. Fewer than two pieces would
                        // throw, and the catch block then rolls back.
                        string[] fees = dalDetail.getWmsRate(sqlTran, wmsDetail.STARTBILLINGDATE.ToString().Trim(), Wo.OLDCUSTFEEDATE.ToString().Trim(), wmsDetail.INBSNO.ToString().Trim(), Wo.CUSTOMERNAME.ToString().Trim(), goodsNo, wmsDetail.GID.ToString(), 1, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked, false).Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                        GOODSOUTFEE = decimal.Parse(fees[0].ToString());
                        sumGOODSOUTFEE += GOODSOUTFEE;
                        feedays += int.Parse(fees[1].ToString());

                        // Mode 2 repeats the lookup from STARTBILLINGDATEAP and feeds the AP
                        // amount and AP day count. It otherwise uses the same inputs as the first
                        // call.
                        fees = dalDetail.getWmsRate(sqlTran, wmsDetail.STARTBILLINGDATEAP.ToString().Trim(), Wo.OLDCUSTFEEDATE.ToString().Trim(), wmsDetail.INBSNO.ToString().Trim(), Wo.CUSTOMERNAME.ToString().Trim(), goodsNo, wmsDetail.GID.ToString(), 2, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked, false).Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                        GOODSOUTFEEAP = decimal.Parse(fees[0].ToString());
                        sumGOODSOUTFEEAP += GOODSOUTFEEAP;
                        fpfeedays += int.Parse(fees[1].ToString());

                        wmsDetail.DODATE = Wo.DODATE;
                        // A zero fee is stored as exactly 0. Any other fee goes through Round with
                        // two places and is parsed back to a decimal.
                        wmsDetail.GOODSOUTFEE = GOODSOUTFEE == 0 ? 0 : decimal.Parse(Round(GOODSOUTFEE, 2, "").ToString());
                        wmsDetail.GOODSOUTFEEAP = GOODSOUTFEEAP == 0 ? 0 : decimal.Parse(Round(GOODSOUTFEEAP, 2, "").ToString());
                        // A start date whose text contains the year 0001 marks a detail with no
                        // billing start, so its end date is also reset to DateTime's minimum.
                        // Otherwise the end date becomes the header's OLDCUSTFEEDATE.
                        wmsDetail.ENDBILLINGDATE = wmsDetail.STARTBILLINGDATE.ToString().Trim().IndexOf("0001") > -1 ? DateTime.Parse("0001-01-01 00:00:00") : Wo.OLDCUSTFEEDATE;
                        wmsDetail.ENDBILLINGDATEAP = wmsDetail.STARTBILLINGDATEAP.ToString().Trim().IndexOf("0001") > -1 ? DateTime.Parse("0001-01-01 00:00:00") : Wo.OLDCUSTFEEDATE;

                        wmsDetail.FEEDAYS = feedays;
                        wmsDetail.FEEDAYSAP = fpfeedays;


                        // These locals hold the pieces of the generated code. str_codeS is the
                        // date part, str_codeSC the company code and str_codeSD the department
                        // number. str_codeSY is the assembled prefix and str_codeSCO the sequence
                        // part.
                        string str_codeS = "";
                        string str_codeSC = "";
                        string str_codeSCO = "";
                        string str_codeSD = "";
                        string str_codeSY = "";
                        int i_code = 0;
                        int i_codeaddA = 0;
                        string str_codecontent = "";
                        //获取编号
                        DataSet ds_codeRule = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='出库明细单号' and RULETYPE=3");
                        if (ds_codeRule != null)
                        {
                            if (ds_codeRule.Tables[0].Rows.Count > 0)
                            {
                                // A bit column prints as "True", so numbering only runs when the
                                // rule is switched on. When it is off, the detail is updated
                                // without building a code.
                                if (ds_codeRule.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                                {
                                    getCodeRuleEnabled("出库明细单号", "BSNO");
                                    // Both date modes take the server's current time. This mode
                                    // uses the DODATE returned with the rule row, and the next
                                    // mode asks the server separately.
                                    if (ds_codeRule.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                                    {
                                        if (ds_codeRule.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                        {
                                            tempResult = "";
                                        }
                                        DateTime dt1 = Convert.ToDateTime(ds_codeRule.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                                        // When ISCLEAREDINEARLY is set, the date part carries year
                                        // and month, so the sequence starts again each month.
                                        // Otherwise it carries the year alone. RULEYEAR picks a
                                        // four- or two-digit year, and any other value leaves the
                                        // date part empty.
                                        if (ds_codeRule.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                        {
                                            if (ds_codeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                            {
                                                str_codeS = dt1.ToString("yyyy") + dt1.ToString("MM");
                                            }
                                            else if (ds_codeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                            {
                                                str_codeS = dt1.ToString("yy") + dt1.ToString("MM");
                                            }
                                        }
                                        else
                                        {
                                            if (ds_codeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                            {
                                                str_codeS = dt1.ToString("yyyy");
                                            }
                                            else if (ds_codeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                            {
                                                str_codeS = dt1.ToString("yy");
                                            }
                                        }
                                    }
                                    else if (ds_codeRule.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                                    {
                                        // Same year and month logic as the branch above, but the
                                        // time comes from a separate server query.
                                        DateTime dt1 = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                                        if (ds_codeRule.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                        {
                                            if (ds_codeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                            {
                                                str_codeS = dt1.ToString("yyyy") + dt1.ToString("MM");
                                            }
                                            else if (ds_codeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                            {
                                                str_codeS = dt1.ToString("yy") + dt1.ToString("MM");
                                            }
                                        }
                                        else
                                        {
                                            if (ds_codeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                            {
                                                str_codeS = dt1.ToString("yyyy");
                                            }
                                            else if (ds_codeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                            {
                                                str_codeS = dt1.ToString("yy");
                                            }
                                        }
                                    }
                                    // The company code is the CODENAME of the user's first
                                    // user_company link. The lookup returns an empty string when
                                    // the user has no link.
                                    if (ds_codeRule.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                                    {
                                        str_codeSC = QueryFirstValue(sqlTran, "CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID=@USERID)", SqlParam("@USERID", strUserID));
                                    }
                                    if (ds_codeRule.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                                    {
                                        str_codeSD = QueryFirstValue(sqlTran, "DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID=@USERID)", SqlParam("@USERID", strUserID));
                                    }
                                    // The rule text is a template. The 《COMPANY》 and 《DEPT》
                                    // placeholders are swapped for the looked-up codes, and either
                                    // becomes empty when its flag is off.
                                    str_codecontent = ds_codeRule.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                    str_codecontent = str_codecontent.Replace("《COMPANY》", str_codeSC);
                                    str_codecontent = str_codecontent.Replace("《DEPT》", str_codeSD);
                                    // An empty RULENOLENGTH means no zero padding. Any other value
                                    // must parse as an integer.
                                    if (ds_codeRule.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                                    {
                                        i_code = 0;
                                    }
                                    else
                                    {
                                        i_code = int.Parse(ds_codeRule.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                                    }

                                    // The prefix is built as the company's BANKSHEAD, then the
                                    // filled template, then the date part, and the sequence number
                                    // is appended after it.
                                    str_codeSY = str_codecontent + str_codeS;

                                    //仓库简称
                                    string strStockName = QueryFirstValue(sqlTran, "BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID=@GID", SqlParam("@GID", strCompanyID.Trim()));

                                    str_codeSY = strStockName + str_codeSY;

                                    // Finds the highest existing detail code that starts with the
                                    // prefix. The ORDER BY sorts text, which is why the numbers
                                    // are zero-padded to a fixed width.
                                    strWhere = "select top 1 BSNO from [wms_out_detail] where BSNO like @BSNO + '%' order by BSNO DESC";
                                    DataSet ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strWhere, new SqlParameter[] { SqlParam("@BSNO", str_codeSY.Trim()) });
                                    if (ds != null)
                                    {
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            str_codeSCO = ds.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                        }
                                    }
                                    // With no earlier code the sequence starts at 1. Otherwise the
                                    // prefix is stripped and the rest is parsed and incremented.
                                    // For example, prefix "P" with last code "P0041" gives 41,
                                    // then 42. A remainder that is not an integer throws, and the
                                    // catch block rolls back.
                                    if (str_codeSCO == "")
                                    {
                                        str_codeSCO = "1";
                                    }
                                    else
                                    {
                                        str_codeSCO = str_codeSCO.Replace(str_codeSY.Trim(), "");
                                        i_codeaddA = int.Parse(str_codeSCO.Trim());
                                        i_codeaddA++;
                                        str_codeSCO = i_codeaddA.ToString();
                                    }
                                    // Pads on the left with zeros up to RULENOLENGTH. With length
                                    // 4, "42" becomes "0042". A number already that long, or a
                                    // length of 0, gets no padding.
                                    int len = i_code - str_codeSCO.Length;
                                    for (int i = 1; i <= len; i++)
                                    {
                                        str_codeSCO = "0" + str_codeSCO;
                                    }
                                    str_codeSY += str_codeSCO;

                                    tempResult = str_codeSY;
                                }
                            }
                        }

                        //修改出库明细
                        wmsDetail.OUTBSNO = h_outbsno.Value;
                        // The detail's truck text is restored with the same marker replacement
                        // used for the header.
                        String strTruckNo2 = wmsDetail.TRUCKNO.ToString().Trim();
                        strTruckNo2 = strTruckNo2.Replace("？？", " ");
                        strTruckNo2 = strTruckNo2.Replace("！！", "\r\n");

                        // The two billing-date assignments are left out of the SET list when the
                        // start date is the minimum date, so existing billing dates survive. Their
                        // parameters are still supplied either way.
                        string ys = wmsDetail.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "STARTBILLINGDATE=@STARTBILLINGDATE,";
                        string zf = wmsDetail.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "ENDBILLINGDATE=@ENDBILLINGDATE,";

                        //返回库存包装数量及满足数量
                        strSql = "update wms_in set GOODSPACKSTOCK=GOODSPACKSTOCK+(select top 1 GOODSPACKPFSL from wms_out_detail where gid=@DETAILGID)-@GOODSPACKPFSL,GOODSSTOCK=GOODSSTOCK+(select top 1 GOODSPFSL from wms_out_detail where gid=@DETAILGID)-@GOODSPFSL where isnull(ISDELETE,0)=0 and gid=@INBSNO ";
                        countresult = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, new SqlParameter[] {
                            SqlParam("@DETAILGID", wmsDetail.GID.ToString().Trim()),
                            SqlParam("@GOODSPACKPFSL", wmsDetail.GOODSPACKPFSL),
                            SqlParam("@INBSNO", wmsDetail.INBSNO),
                            SqlParam("@GOODSPFSL", wmsDetail.GOODSPFSL)
                        });
                        if (countresult != 1)
                        {
                            sqlTran.Rollback();
                            result = -6;
                            return result;
                        }
                        //返回库存包装数量及满足数量
                        strSql = "update wms set GOODSPACKSTOCK=GOODSPACKSTOCK+(select top 1 GOODSPACKPFSL from wms_out_detail where gid=@DETAILGID)-@GOODSPACKPFSL,GOODSSTOCK=GOODSSTOCK+(select top 1 GOODSPFSL from wms_out_detail where gid=@DETAILGID)-@GOODSPFSL where isnull(ISDELETE,0)=0 and gid=(select top 1 ASSOCIATEDNO from wms_in where gid=@INBSNO) ";
                        countresult = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, new SqlParameter[] {
                            SqlParam("@DETAILGID", wmsDetail.GID.ToString().Trim()),
                            SqlParam("@GOODSPACKPFSL", wmsDetail.GOODSPACKPFSL),
                            SqlParam("@INBSNO", wmsDetail.INBSNO),
                            SqlParam("@GOODSPFSL", wmsDetail.GOODSPFSL)
                        });
                        if (countresult != 1)
                        {
                            sqlTran.Rollback();
                            result = -6;
                            return result;
                        }
                        // Writes the recomputed fees, days and dates into the detail row. Its
                        // DODATE always comes from the header, and ENDBILLINGDATE takes the
                        // detail's DODATE, which was set to the header's date earlier in the loop.
                        strSql = "update wms_out_detail set INBSNO=@INBSNO,OUTBSNO=@OUTBSNO,BSNO=@BSNO,CUSTOMERNAME=@CUSTOMERNAME,DODATE=@DODATE,STORAGENAME=@STORAGENAME,GOODSNAME=@GOODSNAME,GOODSMODEL=@GOODSMODEL,GOODSPFSL=@GOODSPFSL,GOODSOUTFEE=@GOODSOUTFEE,CREATEUSER=@CREATEUSER,CREATETIME=getdate(),REMARK=@REMARK,TRUCKNO=@TRUCKNO,ASSOCIATEDNO=@ASSOCIATEDNO,GOODSPACKPFSL=@GOODSPACKPFSL,GOODSOUTFEEAP=@GOODSOUTFEEAP,ARFEE=@ARFEE,APFEE=@APFEE,CLIENTNAMEOLD=@CLIENTNAMEOLD,OLDCUSTFEEDATE=@OLDCUSTFEEDATE," + ys + zf + "FEEDAYS=@FEEDAYS,GOODSSTANDARD=@GOODSSTANDARD,GOODSGRADE=@GOODSGRADE,GOODSSLICE=@GOODSSLICE,CORPID=@CORPID where GID=@GID";
                        SqlParameter[] detailParms = new SqlParameter[] {
                            SqlParam("@GID", wmsDetail.GID),
                            SqlParam("@INBSNO", wmsDetail.INBSNO),
                            SqlParam("@OUTBSNO", wmsDetail.OUTBSNO),
                            SqlParam("@BSNO", wmsDetail.BSNO),
                            SqlParam("@CUSTOMERNAME", wmsDetail.CUSTOMERNAME),
                            SqlParam("@DODATE", Wo.DODATE),
                            SqlParam("@STORAGENAME", wmsDetail.STORAGENAME),
                            SqlParam("@GOODSNAME", wmsDetail.GOODSNAME),
                            SqlParam("@GOODSMODEL", wmsDetail.GOODSMODEL),
                            SqlParam("@GOODSPFSL", wmsDetail.GOODSPFSL),
                            SqlParam("@GOODSOUTFEE", wmsDetail.GOODSOUTFEE),
                            SqlParam("@CREATEUSER", strUserID),
                            SqlParam("@REMARK", wmsDetail.REMARK),
                            SqlParam("@TRUCKNO", strTruckNo2),
                            SqlParam("@ASSOCIATEDNO", wmsDetail.ASSOCIATEDNO),
                            SqlParam("@GOODSPACKPFSL", wmsDetail.GOODSPACKPFSL),
                            SqlParam("@GOODSOUTFEEAP", wmsDetail.GOODSOUTFEEAP),
                            SqlParam("@ARFEE", wmsDetail.ARFEE),
                            SqlParam("@APFEE", wmsDetail.APFEE),
                            SqlParam("@CLIENTNAMEOLD", wmsDetail.CLIENTNAMEOLD),
                            SqlParam("@OLDCUSTFEEDATE", txt_oldcustFeeDate.Value.Trim()),
                            SqlParam("@STARTBILLINGDATE", wmsDetail.STARTBILLINGDATE.ToString()),
                            SqlParam("@ENDBILLINGDATE", wmsDetail.DODATE.ToString()),
                            SqlParam("@FEEDAYS", wmsDetail.FEEDAYS),
                            SqlParam("@GOODSSTANDARD", wmsDetail.GOODSSTANDARD),
                            SqlParam("@GOODSGRADE", wmsDetail.GOODSGRADE),
                            SqlParam("@GOODSSLICE", wmsDetail.GOODSSLICE),
                            SqlParam("@CORPID", strCompanyID)
                        };
                        countresult = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, detailParms);
                        if (countresult != 1)
                        {
                            sqlTran.Rollback();
                            result = -5;
                            Clearh();
                            return result;
                        }
                    }

                    // Rebuilds the header's quantity, package and AR/AP totals from all details
                    // linked through OUTBSNO, so details not posted in this save are counted too.
                    // A header with ISLOCK set matches no row, and the save ends with -7.
                    strSql = "update wms_out set GOODSPFSL=(select isnull(sum(GOODSPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),GOODSPACKPFSL=(select isnull(sum(GOODSPACKPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),ARFEE=(select isnull(sum(ARFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),APFEE=(select isnull(sum(APFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO) where ISLOCK=0 and GID=@GID";
                    countresult = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, new SqlParameter[] { SqlParam("@GID", Wo.GID.ToString().Trim()) });
                    if (countresult != 1)
                    {
                        sqlTran.Rollback();
                        result = -7;
                        Clearh();
                        return result;
                    }

                    // The hidden field gets the unrounded sum, while the header below stores the
                    // rounded value.
                    h_outfee.Value = sumGOODSOUTFEE.ToString();

                    // The header fees are the per-detail fees summed first and then rounded to two
                    // places. This can differ by a cent from the sum of the rounded detail fees.
                    Wo.GOODSOUTFEE = decimal.Parse(Round(sumGOODSOUTFEE, 2, "").ToString());
                    Wo.GOODSOUTFEEAP = decimal.Parse(Round(sumGOODSOUTFEEAP, 2, "").ToString());
                    strSql = "update wms_out set GOODSOUTFEE=@GOODSOUTFEE,GOODSOUTFEEAP=@GOODSOUTFEEAP where GID=@GID";
                    countresult = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strSql, new SqlParameter[] {
                        SqlParam("@GOODSOUTFEE", Wo.GOODSOUTFEE),
                        SqlParam("@GID", Wo.GID),
                        SqlParam("@GOODSOUTFEEAP", Wo.GOODSOUTFEEAP)
                    });
                    if (countresult != 1)
                    {
                        sqlTran.Rollback();
                        result = -7;
                        Clearh();
                        return result;
                    }
                    // After the writes succeed, the page fields are refreshed from the saved
                    // header so the next postback starts from current values. The hidden
                    // new-customer and rate flags are also reset.
                    h_wmsoutbsno.Value = Wo.BSNO.ToString();
                    h_goodsmodel.Value = Wo.GOODSMODEL.ToString();
                    h_goodspfsl.Value = Wo.GOODSPFSL.ToString();
                    h_totalno.Value = Wo.TOTALNO.ToString();
                    h_remark.Value = Wo.REMARK.ToString();
                    txt_outbsno.Value = h_outbsno.Value;
                    txt_outdate.Value = h_outdate.Value;
                    string customer_code = h_customer.Value;
                    string goods_code = h_goods.Value;
                    txt_goodsmodel.Value = h_goodsmodel.Value;
                    h_newcust.Value = "";
                    h_IsSetRate.Value = "0";

                    result = 1;
                    // The commit happens before the reload script is registered, so the parent
                    // page refresh passes the GID and ASSOCIATEDNO of data that has already been
                    // saved.
                    sqlTran.Commit();
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParentEdit('" + Wo.GID.ToString().Trim() + "','edit',0,'" + Wo.ASSOCIATEDNO.ToString().Trim() + "');</script>");
                }
                catch (Exception ex)
                {
                    result = -10;
                    // After the rollback and field clearing, the exception goes back to the
                    // caller, so the negative codes set here are never returned.
                    sqlTran.Rollback();
                    result = -11;
                    Clearh();
                    throw ex;
                }
                finally
                {
                    // Runs on every exit path, including the early returns inside the try block.
                    SqlHelper.CloseConnection();
                }
            }

            return result;
        }

        /// <summary>
        /// 出库日期变更重置费用
        /// </summary>
        /// <param name="OutDate">出库日期</param>
        /// <param name="CustName">客户名称</param>
        /// <param name="Associatedno">入库GID</param>
        private void SetOutPWmsFee(String OutDate, String CustName, String Associatedno, SqlTransaction sqlTran)
        {
            int countresult = 0;
            string strWhere = "";
            decimal sumGOODSOUTFEEColonial = 0;

            int startday = 0;//起租日期
            int endday = 0;//止租日期
            int rangeday = 0;//租期
            int feegrade = 0;

            decimal FEEPRICE = 0;//单价
            decimal YFEE = 0;//计费
            // YFEE is the amount for one tier, and XFEE collects the total for the current detail
            // row.
            decimal XFEE = 0;

            WmsOutDetailDA dalDetail = new WmsOutDetailDA();
            //重新加载费用
            strWhere = "select a.GID,a.DODATE,a.GOODSPACKPFSL,a.GOODSPFSL,a.OUTBSNO,c.CLIENTNAMEOLD,c.CLIENTNAME,a.ASSOCIATEDNO,a.INBSNO "
                + "from wms_out_detail a inner join wms_out b on a.OUTBSNO=b.BSNO inner join wms_in c on c.GID=a.INBSNO and c.CLIENTNAMEOLD=b.CUSTOMERNAME and c.GOODSSTOCK=b.GOODSPFSL "
                + " where c.CUSTOMERNAME=@CUSTOMERNAME and c.GID=@GID and a.DODATE>@OUTDATE ";
            // The join keeps only details whose wms_in row has CLIENTNAMEOLD equal to the header
            // customer and stock equal to the header quantity. Rows outside these conditions are
            // not repriced.
            DataSet ds = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strWhere.ToString(), new SqlParameter[] {
                SqlParam("@CUSTOMERNAME", CustName),
                SqlParam("@GID", Associatedno),
                SqlParam("@OUTDATE", OutDate)
            });
            DataTable DT = ds.Tables[0];
            String OutOldGid = "";
            foreach (DataRow row in DT.Rows)
            {
                // Overwritten on each row, so the final header update uses the OUTBSNO of the last
                // row read.
                OutOldGid = row["OUTBSNO"].ToString();
                decimal goodsNo = decimal.Parse(row["GOODSPFSL"].ToString());
                // Only a positive day count is repriced. A negative count is passed to the
                // recursive branch when the client names differ, and a zero count is left alone.
                rangeday = dalDetail.GetDaysCount("day", row["DODATE"].ToString(), OutDate);
                if (rangeday > 0)
                {
                    // The rate tiers belong to the wms_in row's ASSOCIATEDNO and any customer name
                    // that contains CustName. They are ordered by FEEGRADE so each tier's FEESCALE
                    // acts as the upper day bound of the tier that follows the previous one.
                    strWhere = "SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT FROM wms_rate where BSNO=(select top 1 ASSOCIATEDNO from wms_in where gid=@INBSNO) and CUSTOMERNAME like '%' + @CUSTOMERNAME + '%' order by BSNO,FEEGRADE ";
                    DataSet ds1 = SqlHelper.ExecuteQueryDataset(sqlTran, CommandType.Text, strWhere.ToString(), new SqlParameter[] {
                        SqlParam("@CUSTOMERNAME", CustName),
                        SqlParam("@INBSNO", row["INBSNO"].ToString())
                    });
                    DataTable dt = ds1.Tables[0];
                    // Reset for each detail so that tier positions and totals from the previous
                    // row do not carry over.
                    startday = 0;//起租日期
                    endday = 0;//止租日期
                    feegrade = 0;
                    FEEPRICE = 0;
                    YFEE = 0;
                    XFEE = 0;
                    foreach (DataRow rows in dt.Rows)
                    {
                        feegrade = int.Parse(rows["FEEGRADE"].ToString());
                        endday = int.Parse(rows["FEESCALE"].ToString());
                        FEEPRICE = decimal.Parse(rows["FEEPRICE"].ToString());
                        // Each tier charges quantity × price × the days it covers, and the walk
                        // stops at the tier that contains the end of the range. Example with tiers
                        // (1, 30 days, 0.5) and (2, 60 days, 0.3), quantity 10 and 45 days: tier 1
                        // charges 10 × 0.5 × 30 = 150, then tier 2 charges 10 × 0.3 × 15 = 45, for
                        // 195 in total.
                        if (feegrade.Equals(1))//如果是第一阶梯
                        {
                            if (rangeday > endday)
                            {
                                YFEE = goodsNo * FEEPRICE * endday;
                                XFEE = XFEE + YFEE;
                                startday = endday;
                            }
                            else
                            {
                                YFEE = goodsNo * FEEPRICE * (rangeday - startday);

                                XFEE = XFEE + YFEE;
                                startday = endday;
                                break;
                            }
                        }
                        else if (feegrade > 1)
                        {
                            if (rangeday > endday)
                            {
                                YFEE = goodsNo * FEEPRICE * (endday - startday);
                                XFEE = XFEE + YFEE;
                                startday = endday;
                            }
                            else
                            {
                                YFEE = goodsNo * FEEPRICE * (rangeday - startday);
                                XFEE = XFEE + YFEE;
                                startday = endday;
                                break;
                            }
                        }
                    }
                    // Days beyond the last tier's bound are charged at the last tier's price. With
                    // 70 days and the tiers above, this adds 10 × 0.3 × 10 = 30, for a total of
                    // 150 + 90 + 30 = 270.
                    if (rangeday > endday)
                    {
                        YFEE = goodsNo * FEEPRICE * (rangeday - endday);
                        XFEE = XFEE + YFEE;
                    }
                    // Only details repriced here add to the header sum. Amounts from recursive
                    // calls are written by those calls themselves.
                    sumGOODSOUTFEEColonial += XFEE;
                    // The detail takes the new outbound date and its rounded tier fee, and its AP
                    // fee is set to zero.
                    strWhere = "update wms_out_detail set DODATE=@DODATE,GOODSOUTFEE=@GOODSOUTFEE,GOODSOUTFEEAP=0 where GID=@GID ";
                    countresult = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strWhere.ToString(), new SqlParameter[] {
                        SqlParam("@DODATE", OutDate),
                        SqlParam("@GOODSOUTFEE", decimal.Parse(Round(XFEE, 2, "").ToString())),
                        SqlParam("@GID", row["GID"])
                    });
                }
                else if (rangeday < 0 && row["CLIENTNAME"].ToString().Trim() != row["CLIENTNAMEOLD"].ToString().Trim())//出库日期小于入库日期
                {
                    // The nested call runs in the same transaction, using the row's CLIENTNAMEOLD
                    // and INBSNO. It reprices that client's details and writes its own header
                    // total.
                    SetOutPWmsFee(OutDate, row["CLIENTNAMEOLD"].ToString(), row["INBSNO"].ToString(), sqlTran);
                }
            }
            // The header total is the rounded sum of the details repriced in this call.
            strWhere = "update wms_out set DODATE=@DODATE,GOODSOUTFEE=@GOODSOUTFEE,GOODSOUTFEEAP=0 where BSNO=@BSNO ";
            countresult = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strWhere.ToString(), new SqlParameter[] {
                SqlParam("@DODATE", OutDate),
                SqlParam("@GOODSOUTFEE", decimal.Parse(Round(sumGOODSOUTFEEColonial, 2, "").ToString())),
                SqlParam("@BSNO", OutOldGid)
            });
        }

        /// <summary>
        /// Blanks the hidden identifier and quantity fields and the visible outbound number. It is
        /// called on rollback paths so the next postback does not reuse values from the failed
        /// save.
        /// </summary>
        private void Clearh()
        {
            h_post.Value = "";            
            h_bsno.Value = "";
            h_opseaibsno.Value = "";
            h_wmsoutbsno.Value = "";
            h_outgid.Value = "";
            h_outbsno.Value = "";
            txt_outbsno.Value = "";
            h_packnum.Value = "";
            h_goodspfsl.Value = "";
        }
    }
}
