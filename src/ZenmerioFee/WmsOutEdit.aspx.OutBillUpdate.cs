/*
 * Saves an edited warehouse outbound notice and its detail rows in one SQL transaction, and
 * recalculates storage charges as it goes. The head and detail entities are parsed from posted
 * JSON, and the head row in wms_out is updated first. For each detail row the code checks dates,
 * asks WmsOutDetailDA.getWmsRate for receivable (type 1) and payable (type 2) fees and day counts,
 * may build a numbered code from code_rule, corrects stock in wms by the quantity difference, and
 * updates wms_out_detail. Head quantity and fee totals are then recomputed from the details, the
 * transaction is committed, and hidden fields plus a client script refresh the parent page; any
 * failure rolls back and returns a negative flag.
 */
using CalbeRo.DataAccess;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace CalbeRo.ZenmerioFee {

    public partial class WmsOutEdit : System.Web.UI.Page {

        /// <summary>
        /// 生成字符串形式的SQL参数
        /// </summary>
        /// <returns></returns>
        private static SqlParameter SqlParam(string name, object value) {
            // A null value becomes the empty string and any other value is sent as its ToString()
            // text, so dates, decimals and ints all travel as strings and SQL Server converts
            // them; for example 12.5m is sent as "12.5".
            return new SqlParameter(name, value == null ? "" : value.ToString());
        }

        /// <summary>
        /// 出库通知单修改
        /// </summary>
        /// <returns></returns>
        private int SaveWoOutActionEdit() {
            // result holds the row count of the latest statement; flag is the return code: 1
            // success, -1 head update, -12 detail date after head date, -6 stock update, -5 detail
            // update, -7 totals or fee update, -11 after an exception, which is then rethrown.
            int result = 0, flag = 0;
            string strSql = "";
            decimal GOODS_TOTAL = 0;
            // Both totals add each detail's unrounded fee, and they are rounded only when written
            // to the head at the end.
            decimal GOODSAP_TOTAL = 0;//出库总费用and出库总应付

            decimal fee = 0;
            decimal feeap = 0;
            // Receives the code assembled from the code_rule row in a loop pass when that rule is
            // enabled.
            string strBsno = "";

            // 建立等待反馈的单号管理对象
            WmsOutDA wooda = new WmsOutDA();
            WmsOutEntity woItem = new WmsOutEntity();
            // With blank WoJSON, woItem stays a freshly constructed entity; after parsing, the
            // hidden container is emptied so it no longer carries the JSON.
            if (!WoJSON.Trim().Equals("")) {
                woItem = ResolveWoJSON(WoJSON.Trim(), woItem);
                WoContainer.Value = "";
            }

            // 建立等待反馈的单号管理对象
            WmsOutDetailDA wooda2 = new WmsOutDetailDA();
            IList<WmsOutDetailEntity> _wdItems = new List<WmsOutDetailEntity>();
            // With blank detail JSON the list stays empty, the loop below is skipped, and only the
            // head and its totals are written.
            if (!WoDetailJSON.Trim().Equals("")) {
                _wdItems = ResolveWoDetailJSON(WoDetailJSON.Trim(), _wdItems);
                WoDetailContainer.Value = "";
            }
            // 开始操作数据库
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction)) {
                try {
                    // In TRUCKNO, each "？？" is replaced by a space and each "！！" by CR LF before
                    // the value is stored.
                    string str3 = woItem.TRUCKNO.ToString().Trim();
                    str3 = str3.Replace("？？", " ");
                    str3 = str3.Replace("！！", "\r\n");

                    // An unset DateTime prints with year 0001, so when VALIDDATE's text contains
                    // "0001" the column is left out of the SET list; otherwise the fragment
                    // ",VALIDDATE='value'" is inserted, with its leading comma.
                    string strvaliddate = woItem.VALIDDATE.ToString().Trim().IndexOf("0001") > -1 ? "" : ",VALIDDATE='" + woItem.VALIDDATE.ToString() + "'";
                    // 写出库通知单信息
                    strSql = "update wms_out set BSNO=@BSNO,CUSTOMERNAME=@CUSTOMERNAME,DODATE=@DODATE,STORAGENAME=@STORAGENAME,GOODSNAME=@GOODSNAME,GOODSMODEL=@GOODSMODEL,GOODSPFSL=@GOODSPFSL,REMARK=@REMARK,CREATEUSER=@CREATEUSER,CREATETIME=getdate(),TRUCKNO=@TRUCKNO,ASSOCIATEDNO=@ASSOCIATEDNO,GOODSPACKPFSL=@GOODSPACKPFSL,INSPECTIONNO=@INSPECTIONNO,CUSTOMNO=@CUSTOMNO,CLIENTNAMEOLD=@CLIENTNAMEOLD,OLDCUSTFEEDATE=@OLDCUSTFEEDATE,TRUCKNAME=@TRUCKNAME,ARCLIENT=@ARCLIENT,CLIENTBSNO=@CLIENTBSNO,TOTALNO=@TOTALNO,REMARK2=@REMARK2{0},MBLNONEW=@MBLNONEW,CORPID=@CORPID,ARCLIENTWMSOUT=@ARCLIENTWMSOUT,BZTCHNO=@BZTCHNO,ISCOLLECTING=@ISCOLLECTING where GID=@GID";
                    // {0} sits between REMARK2 and MBLNONEW, so the empty fragment leaves valid
                    // SQL and the non-empty one adds one assignment.
                    strSql = string.Format(strSql, strvaliddate);
                    // CREATEUSER and CORPID come from the page fields strUserID and strCompanyID
                    // rather than from the parsed entity; CREATETIME is reset to getdate() in the
                    // statement.
                    SqlParameter[] woParams = new SqlParameter[] {
                        SqlParam("@GID", woItem.GID),
                        SqlParam("@BSNO", woItem.BSNO),
                        SqlParam("@CUSTOMERNAME", woItem.CUSTOMERNAME),
                        SqlParam("@DODATE", woItem.DODATE),
                        SqlParam("@STORAGENAME", woItem.STORAGENAME),
                        SqlParam("@GOODSNAME", woItem.GOODSNAME),
                        SqlParam("@GOODSMODEL", woItem.GOODSMODEL),
                        SqlParam("@GOODSPFSL", woItem.GOODSPFSL),
                        SqlParam("@REMARK", woItem.REMARK),
                        SqlParam("@CREATEUSER", strUserID),
                        SqlParam("@TRUCKNO", str3),
                        SqlParam("@ASSOCIATEDNO", woItem.ASSOCIATEDNO),
                        SqlParam("@GOODSPACKPFSL", woItem.GOODSPACKPFSL),
                        SqlParam("@INSPECTIONNO", woItem.INSPECTIONNO),
                        SqlParam("@CUSTOMNO", woItem.CUSTOMNO),
                        SqlParam("@CLIENTNAMEOLD", woItem.CLIENTNAMEOLD),
                        SqlParam("@OLDCUSTFEEDATE", woItem.OLDCUSTFEEDATE),
                        SqlParam("@TRUCKNAME", woItem.TRUCKNAME),
                        SqlParam("@ARCLIENT", woItem.ARCLIENT),
                        SqlParam("@CLIENTBSNO", woItem.CLIENTBSNO),
                        SqlParam("@TOTALNO", woItem.TOTALNO),
                        SqlParam("@REMARK2", woItem.REMARK2),
                        SqlParam("@MBLNONEW", woItem.MBLNONEW),
                        SqlParam("@CORPID", strCompanyID),
                        SqlParam("@ARCLIENTWMSOUT", woItem.ARCLIENTWMSOUT),
                        SqlParam("@BZTCHNO", woItem.BZTCHNO),
                        SqlParam("@ISCOLLECTING", woItem.ISCOLLECTING)
                    };
                    result = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, woParams);
                    // Exactly one row must match GID; zero rows (unknown GID) or more abort with
                    // -1 before any detail is touched.
                    if (result != 1) {
                        trans.Rollback();
                        flag = -1;
                        Clearh();
                        return flag;
                    }
                    // 写出库明细信息
                    foreach (WmsOutDetailEntity woItem2 in _wdItems) {

                        // Both dates are formatted as yyyy-MM-dd and reparsed, so only the
                        // calendar day is compared; a detail dated later than the head aborts the
                        // whole save with -12 and a browser alert.
                        if (System.DateTime.Parse(woItem2.DODATE.ToString("yyyy-MM-dd")) > System.DateTime.Parse(woItem.DODATE.ToString("yyyy-MM-dd"))) {
                            trans.Rollback();
                            flag = -12;
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>alert('出库日期不能小于入库日期！');</script>");
                            Clearh();
                            return flag;
                        }
                        // Links the detail to the head's BSNO for now; OUTBSNO is assigned again
                        // from h_outbsno further down.
                        woItem2.OUTBSNO = woItem.BSNO;

                        //计算仓储费用
                        decimal strGoodsPFSL = decimal.Parse(woItem2.GOODSPFSL.ToString());
                        // Day counters start at zero for each detail, so FEEDAYS and FEEDAYSAP
                        // hold only this row's days.
                        int strSKfee = 0;
                        int strSKfeeap = 0;
                        string strresult;

                        // Type 1 call: start billing date STARTBILLINGDATE, end date the head's
                        // OLDCUSTFEEDATE, inbound GID INBSNO, customer, quantity, this detail's
                        // GID, user, display name, outbound number and the ck_jsfee checkbox, run
                        // inside trans.
                        strresult = wooda2.getWmsRate(trans, woItem2.STARTBILLINGDATE.ToString().Trim(), woItem.OLDCUSTFEEDATE.ToString().Trim(), woItem2.INBSNO.ToString().Trim(), woItem.CUSTOMERNAME.ToString().Trim(), strGoodsPFSL, woItem2.GID.ToString(), 1, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked, false);
                        // The result is split on the full-width comma with empty parts dropped;
                        // part 0 is the fee as decimal and part 1 the day count as int, e.g.
                        // "123.456，30" gives fee 123.456 and 30 days. Fewer than two parts throws
                        // and reaches the catch block.
                        string[] strLine = strresult.Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                        fee = decimal.Parse(strLine[0].ToString());
                        GOODS_TOTAL = GOODS_TOTAL + fee;
                        strSKfee = strSKfee + int.Parse(strLine[1].ToString());

                        // Same call with type 2 and STARTBILLINGDATEAP, giving the payable fee and
                        // days.
                        strresult = wooda2.getWmsRate(trans, woItem2.STARTBILLINGDATEAP.ToString().Trim(), woItem.OLDCUSTFEEDATE.ToString().Trim(), woItem2.INBSNO.ToString().Trim(), woItem.CUSTOMERNAME.ToString().Trim(), strGoodsPFSL, woItem2.GID.ToString(), 2, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked, false);
                        strLine = strresult.Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                        feeap = decimal.Parse(strLine[0].ToString());
                        GOODSAP_TOTAL = GOODSAP_TOTAL + feeap;
                        strSKfeeap = strSKfeeap + int.Parse(strLine[1].ToString());

                        // The detail takes the head's DODATE, which the detail update and the AP
                        // end-date fragment below both use.
                        woItem2.DODATE = woItem.DODATE;
                        // A zero fee is stored as 0; any other fee goes through this.Round with 2
                        // digits and is parsed back to decimal.
                        woItem2.GOODSOUTFEE = (fee == 0 ? 0 : decimal.Parse(this.Round(fee, 2, "").ToString()));
                        woItem2.GOODSOUTFEEAP = (feeap == 0 ? 0 : decimal.Parse(this.Round(feeap, 2, "").ToString()));
                        // If the start billing date is unset (year 0001) the end date is set to
                        // DateTime.MinValue as well; otherwise it ends at the head's
                        // OLDCUSTFEEDATE. The next line applies the same rule to the AP dates.
                        woItem2.ENDBILLINGDATE = woItem2.STARTBILLINGDATE.ToString().Trim().IndexOf("0001") > -1 ? System.DateTime.Parse("0001-01-01 00:00:00") : woItem.OLDCUSTFEEDATE;
                        woItem2.ENDBILLINGDATEAP = woItem2.STARTBILLINGDATEAP.ToString().Trim().IndexOf("0001") > -1 ? System.DateTime.Parse("0001-01-01 00:00:00") : woItem.OLDCUSTFEEDATE;
                        woItem2.FEEDAYS = strSKfee;
                        woItem2.FEEDAYSAP = strSKfeeap;
                        
                        string ix = "";//自然月份
                        string iy = "";//公司
                        string iz = "";//部门
                        string B5 = "";//单据号流水号
                        string B6 = "";//新单据号
                        int B7 = 0;//单据号流水号长度
                        int B8 = 0;//单据号最大数
                        string strNewID = "";
                        //拿到编码表
                        DataSet dsCodeInfo = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='出库明细单号' and RULETYPE=3");
                        if (dsCodeInfo != null) {
                            //如果不为空，再判断是否启用
                            if (dsCodeInfo.Tables[0].Rows.Count > 0) {
                                // A code is built only when the data set exists, has a row, and
                                // ISSTARTUSING reads "True"; otherwise strBsno keeps its earlier
                                // value.
                                if (dsCodeInfo.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True")) {
                                    //判断有没有重复的
                                    getCodeRuleEnabled("出库明细单号", "BSNO");
                                    //判断编码依据的日期
                                    if (dsCodeInfo.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期")) {
                                        //判断单据的业务日期是否为空
                                        if (dsCodeInfo.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "") {
                                            strBsno = "";
                                        }
                                        // DODATE here is the getdate() column from the rule query,
                                        // so this branch also uses the server's current time.
                                        DateTime dtime = System.Convert.ToDateTime(dsCodeInfo.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                                        //判断是否清0
                                        if (dsCodeInfo.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True")) {
                                            //判断年份的位数(清0之后的)
                                            if (dsCodeInfo.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") {
                                                // With yearly reset on, ix is year plus month:
                                                // RULEYEAR 4 gives "yyyyMM" (six digits), 2 gives
                                                // "yyMM". Any other RULEYEAR leaves ix empty.
                                                ix = dtime.ToString("yyyy") + dtime.ToString("MM");
                                            }
                                            else if (dsCodeInfo.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") {
                                                ix = dtime.ToString("yy") + dtime.ToString("MM");
                                            }
                                        }
                                        else {
                                            //判断年份的位数(不清0的)
                                            if (dsCodeInfo.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") {
                                                // Without reset, ix is the year alone, four or two
                                                // digits.
                                                ix = dtime.ToString("yyyy");
                                            }
                                            else if (dsCodeInfo.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") {
                                                ix = dtime.ToString("yy");
                                            }
                                        }
                                    }
                                    else if (dsCodeInfo.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份")) {
                                        // This branch reads the server time through its own query.
                                        DateTime dtime = System.Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                                        //判断是否清0
                                        if (dsCodeInfo.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True")) {
                                            //判断年份的位数(清0之后的)
                                            if (dsCodeInfo.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") {
                                                ix = dtime.ToString("yyyy") + dtime.ToString("MM");
                                            }
                                            else if (dsCodeInfo.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") {
                                                ix = dtime.ToString("yy") + dtime.ToString("MM");
                                            }
                                        }
                                        else {
                                            //判断年份的位数(不清0的)
                                            if (dsCodeInfo.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") {
                                                ix = dtime.ToString("yyyy");
                                            }
                                            else if (dsCodeInfo.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") {
                                                ix = dtime.ToString("yy");
                                            }
                                        }
                                    }

                                    if (dsCodeInfo.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True")) {
                                        // CODENAME of the first company linked to the current
                                        // user, used for the 《COMPANY》 placeholder.
                                        iy = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                    }

                                    if (dsCodeInfo.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True")) {
                                        // DEPTNO of the department linked to that same company,
                                        // used for the 《DEPT》 placeholder.
                                        iz = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                    }

                                    // RULECONTENT is a template; its 《COMPANY》 and 《DEPT》 markers
                                    // are replaced by the values looked up above, or by empty
                                    // strings when those flags are off.
                                    B6 = dsCodeInfo.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                    B6 = B6.Replace("《COMPANY》", iy);
                                    B6 = B6.Replace("《DEPT》", iz);
                                    // A blank RULENOLENGTH gives length 0, which turns off the
                                    // zero padding below.
                                    if (dsCodeInfo.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "") {
                                        B7 = 0;
                                    }
                                    else {
                                        B7 = int.Parse(dsCodeInfo.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                                    }

                                    // Prefix is the filled template followed by the date part.
                                    strNewID = B6 + ix;

                                    string strbsnohead = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                                    // The company's BANKSHEAD goes in front, so the full prefix is
                                    // BANKSHEAD + template + ix.
                                    strNewID = strbsnohead + strNewID;

                                    // Finds the highest existing BSNO that starts with the prefix;
                                    // the ordering is by string, so it agrees with numeric order
                                    // only when suffixes have equal length.
                                    string iA = "select top 1 BSNO from [wms_out_detail] where BSNO like @BSNOHEAD + '%' order by BSNO DESC";
                                    DataSet rs2 = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, iA, new SqlParameter[] { SqlParam("@BSNOHEAD", strNewID.Trim()) });
                                    if (rs2 != null) {
                                        if (rs2.Tables[0].Rows.Count > 0) {
                                            B5 = rs2.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                        }
                                    }
                                    // No match starts the sequence at 1; otherwise every
                                    // occurrence of the prefix is stripped and the rest is parsed
                                    // and incremented, e.g. prefix "P" and last code "P0007" give
                                    // "0007", then 7, then 8.
                                    if (B5 == "") {
                                        B5 = "1";
                                    }
                                    else {
                                        B5 = B5.Replace(strNewID.Trim(), "");
                                        B8 = int.Parse(B5.Trim());
                                        B8 += 1;
                                        B5 = B8.ToString();
                                    }

                                    //自动补0
                                    int strlen = B7 - B5.Length;
                                    for (int i = 1; i <= strlen; i++) {
                                        B5 = "0" + B5;
                                    }

                                    // Final code = prefix + padded sequence, e.g. "P" + "0008" =
                                    // "P0008".
                                    strNewID += B5;
                                    strBsno = strNewID;
                                }
                            }
                        }
                        // OUTBSNO is finally taken from the hidden field h_outbsno; company and
                        // batch number come from the page and the head.
                        woItem2.OUTBSNO = h_outbsno.Value;
                        woItem2.CORPID = strCompanyID;
                        woItem2.BZTCHNO = woItem.BZTCHNO;
                        // 更新库存
                        string str = woItem2.TRUCKNO.ToString().Trim();
                        str = str.Replace("？？", " ");
                        str = str.Replace("！！", "\r\n");
                        // Adds back the quantity still stored on the detail row and subtracts the
                        // new one, e.g. old 10, new 7 gives stock +3. This must run before the
                        // detail update below, or the subquery would read the new quantity. Only a
                        // non-deleted wms row whose gid equals INBSNO is changed.
                        strSql = "update wms set GOODSPACKSTOCK=GOODSPACKSTOCK+(select top 1 GOODSPACKPFSL from wms_out_detail where gid=@DETAILGID)-@GOODSPACKPFSL,GOODSSTOCK=GOODSSTOCK+(select top 1 GOODSPFSL from wms_out_detail where gid=@DETAILGID)-@GOODSPFSL where isnull(ISDELETE,0)=0 and gid=@INBSNO ";
                        // The two quantities are passed as typed values, not through SqlParam, so
                        // the arithmetic in the statement gets numbers.
                        SqlParameter[] stockParams = new SqlParameter[] {
                            SqlParam("@DETAILGID", woItem2.GID.ToString().Trim()),
                            new SqlParameter("@GOODSPACKPFSL", woItem2.GOODSPACKPFSL),
                            new SqlParameter("@GOODSPFSL", woItem2.GOODSPFSL),
                            SqlParam("@INBSNO", woItem2.INBSNO)
                        };
                        result = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, stockParams);
                        // Exactly one stock row must change; a missing or deleted inbound row
                        // aborts with -6.
                        if (result != 1) {
                            trans.Rollback();
                            flag = -6;
                            return flag;
                        }

                        // Billing date assignments are left out when the start date is unset. Each
                        // fragment ends with a comma because its placeholder sits just before
                        // FEEDAYS or FEEDAYSAP.
                        string strSTARTBILLINGDATE = woItem2.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "STARTBILLINGDATE='" + woItem2.STARTBILLINGDATE.ToString() + "',";
                        // The AR end date written here is the head's OLDCUSTFEEDATE.
                        string strENDBILLINGDATE = woItem2.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "ENDBILLINGDATE='" + woItem.OLDCUSTFEEDATE.ToString() + "',";
                        string strSTARTBILLINGDATEAP = woItem2.STARTBILLINGDATEAP.ToString().IndexOf("0001") > -1 ? "" : "STARTBILLINGDATEAP='" + woItem2.STARTBILLINGDATEAP.ToString() + "',";
                        // The AP end date written here is the detail's DODATE, copied from the
                        // head earlier in this pass.
                        string strENDBILLINGDATEAP = woItem2.STARTBILLINGDATEAP.ToString().IndexOf("0001") > -1 ? "" : "ENDBILLINGDATEAP='" + woItem2.DODATE.ToString() + "',";
                        // 写出库明细信息
                        strSql = "update wms_out_detail set INBSNO=@INBSNO,OUTBSNO=@OUTBSNO,BSNO=@BSNO,CUSTOMERNAME=@CUSTOMERNAME,DODATE=@DODATE,STORAGENAME=@STORAGENAME,GOODSNAME=@GOODSNAME,GOODSMODEL=@GOODSMODEL,GOODSPFSL=@GOODSPFSL,GOODSOUTFEE=@GOODSOUTFEE,CREATEUSER=@CREATEUSER,CREATETIME=getdate(),REMARK=@REMARK,TRUCKNO=@TRUCKNO,ASSOCIATEDNO=@ASSOCIATEDNO,GOODSPACKPFSL=@GOODSPACKPFSL,GOODSOUTFEEAP=@GOODSOUTFEEAP,ARFEE=@ARFEE,APFEE=@APFEE,CLIENTNAMEOLD=@CLIENTNAMEOLD,OLDCUSTFEEDATE=@OLDCUSTFEEDATE,{0}{1}FEEDAYS=@FEEDAYS,{2}{3}FEEDAYSAP=@FEEDAYSAP,CORPID=@CORPID,MARKETVALUE=@MARKETVALUE,AREANAME=@AREANAME,BZTCHNO=@BZTCHNO where GID=@GID";
                        strSql = string.Format(strSql, strSTARTBILLINGDATE, strENDBILLINGDATE, strSTARTBILLINGDATEAP, strENDBILLINGDATEAP);
                        // OLDCUSTFEEDATE is taken from the txt_oldcustFeeDate text box, and BSNO
                        // is the value parsed from the detail JSON.
                        SqlParameter[] detailParams = new SqlParameter[] {
                            SqlParam("@GID", woItem2.GID),
                            SqlParam("@INBSNO", woItem2.INBSNO),
                            SqlParam("@OUTBSNO", woItem2.OUTBSNO),
                            SqlParam("@BSNO", woItem2.BSNO),
                            SqlParam("@CUSTOMERNAME", woItem2.CUSTOMERNAME),
                            SqlParam("@DODATE", woItem.DODATE),
                            SqlParam("@STORAGENAME", woItem2.STORAGENAME),
                            SqlParam("@GOODSNAME", woItem2.GOODSNAME),
                            SqlParam("@GOODSMODEL", woItem2.GOODSMODEL),
                            SqlParam("@GOODSPFSL", woItem2.GOODSPFSL),
                            SqlParam("@GOODSOUTFEE", woItem2.GOODSOUTFEE),
                            SqlParam("@CREATEUSER", strUserID),
                            SqlParam("@REMARK", woItem2.REMARK),
                            SqlParam("@TRUCKNO", str),
                            SqlParam("@ASSOCIATEDNO", woItem2.ASSOCIATEDNO),
                            SqlParam("@GOODSPACKPFSL", woItem2.GOODSPACKPFSL),
                            SqlParam("@GOODSOUTFEEAP", woItem2.GOODSOUTFEEAP),
                            SqlParam("@ARFEE", woItem2.ARFEE),
                            SqlParam("@APFEE", woItem2.APFEE),
                            SqlParam("@CLIENTNAMEOLD", woItem2.CLIENTNAMEOLD),
                            SqlParam("@OLDCUSTFEEDATE", txt_oldcustFeeDate.Value.Trim()),
                            SqlParam("@FEEDAYS", woItem2.FEEDAYS),
                            SqlParam("@FEEDAYSAP", woItem2.FEEDAYSAP),
                            SqlParam("@CORPID", strCompanyID),
                            SqlParam("@MARKETVALUE", woItem2.MARKETVALUE),
                            SqlParam("@AREANAME", woItem2.AREANAME),
                            SqlParam("@BZTCHNO", woItem2.BZTCHNO)
                        };
                        result = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, detailParams);
                        // Exactly one detail row must match its GID; otherwise the save aborts
                        // with -5.
                        if (result != 1) {
                            trans.Rollback();
                            flag = -5;
                            Clearh();
                            return flag;
                        }
                    }
                    // 更新出库通知单总计
                    string qq = "update wms_out set GOODSPFSL=(select isnull(sum(GOODSPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),GOODSPACKPFSL=(select isnull(sum(GOODSPACKPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),ARFEE=(select isnull(sum(ARFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),APFEE=(select isnull(sum(APFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO) where ISLOCK=0 and GID=@GID";
                    // Recomputes head quantity, package quantity and AR/AP sums over every detail
                    // whose OUTBSNO equals the head's BSNO, with ISNULL giving 0 when there are
                    // none. A head with ISLOCK not 0 matches no row and ends with -7.
                    result = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, qq, new SqlParameter[] { SqlParam("@GID", woItem.GID.ToString().Trim()) });
                    if (result != 1) {
                        trans.Rollback();
                        flag = -7;
                        Clearh();
                        return flag;
                    }

                    // h_outfee receives the unrounded receivable total; the head columns get
                    // values rounded to 2 digits.
                    h_outfee.Value = GOODS_TOTAL.ToString();
                    woItem.GOODSOUTFEE = decimal.Parse(this.Round(GOODS_TOTAL, 2, "").ToString());
                    woItem.GOODSOUTFEEAP = decimal.Parse(this.Round(GOODSAP_TOTAL, 2, "").ToString());
                    strSql = "update wms_out set GOODSOUTFEE=@GOODSOUTFEE,GOODSOUTFEEAP=@GOODSOUTFEEAP where GID=@GID";
                    SqlParameter[] feeParams = new SqlParameter[] {
                        new SqlParameter("@GOODSOUTFEE", woItem.GOODSOUTFEE),
                        new SqlParameter("@GOODSOUTFEEAP", woItem.GOODSOUTFEEAP),
                        SqlParam("@GID", woItem.GID)
                    };
                    result = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, feeParams);
                    // The fee write also needs exactly one row, and a failure returns -7 like the
                    // totals step.
                    if (result != 1) {
                        trans.Rollback();
                        flag = -7;
                        Clearh();
                        return flag;
                    }


                    //加载出库通知单
                    h_wmsoutbsno.Value = woItem.BSNO.ToString();
                    // Copies saved head values into hidden fields for the reloaded page.
                    h_goodsmodel.Value = woItem.GOODSMODEL.ToString();
                    h_goodspfsl.Value = woItem.GOODSPFSL.ToString();
                    h_remark.Value = woItem.REMARK.ToString();

                    //保存成功,注意隐藏域

                    txt_outbsno.Value = h_outbsno.Value;
                    txt_outdate.Value = h_outdate.Value;
                    string h_newcust1 = h_customer.Value;
                    string h_newgoods1 = h_goods.Value;
                    txt_goodsmodel.Value = h_goodsmodel.Value;

                    // Clears the new-customer marker and resets h_IsSetRate to "0" after a
                    // successful save.
                    h_newcust.Value = "";
                    h_IsSetRate.Value = "0";
                    flag = 1;
                    // Commit happens only after every statement above matched its expected row
                    // count.
                    trans.Commit();
                    // Tells the parent page to reload the edited record, passing GID and
                    // ASSOCIATEDNO encoded for a JavaScript string.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParentEdit('" + HttpUtility.JavaScriptStringEncode(woItem.GID.ToString().Trim()) + "','edit',0,'" + HttpUtility.JavaScriptStringEncode(woItem.ASSOCIATEDNO.ToString().Trim()) + "');</script>");
                }
                catch (Exception exception1) {
                    flag = -10;
                    trans.Rollback();
                    // The caller gets the exception, since it is rethrown after rollback, not this
                    // flag.
                    flag = -11;
                    Clearh();
                    throw exception1;
                }
                finally {
                    // Runs after commit, rollback and every early return inside try, including the
                    // error returns in the loop.
                    SqlHelper.CloseConnection();
                }
            }
            // Reached only after the using block disposes the transaction; flag is 1 after a
            // commit.
            return flag;
        }
    }
}
