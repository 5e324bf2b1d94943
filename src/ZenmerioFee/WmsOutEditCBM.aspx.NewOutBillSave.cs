/*
 * Saves a new outbound warehouse bill charged by volume, with CHARGEUNIT 'CBM', together with its
 * lines in one SQL transaction. SaveWoOutAction parses the posted header and line JSON and inserts
 * the wms_out header. For each line it checks the date, gets the standard and agreement storage
 * fees from getWmsRate, and builds a line number from the code_rule table. It then inserts the
 * wms_out_detail row and subtracts the shipped quantities from wms_in and wms. Next it re-sums
 * quantities and fees onto the header, writes the rounded fee totals, refreshes page fields and
 * commits; a failed step rolls back, calls Clearh and returns a negative code.
 */
#region Usings

using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using CalbeRo.DataAccess;
using Newtonsoft.Json.Linq;
using System.Linq;
using CalbeRo.Models;
using CalbeRo.EntityDA;
#endregion
//修改仓库出库单（按体积）

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEditCBM : System.Web.UI.Page
    {
        //保存编辑操作
        private int SaveWoOutAction()
        {
            // Result codes set below: 1 on success, -1 if the header insert fails, -12 on the line
            // date check, -5 if a line insert fails, -6 if a stock update fails and -7 if a header
            // total update fails. Exceptions are rethrown rather than returned.
            string strtmp;
            int intResult = 0;
            int intFunResult = 0;
            string strSql = "";

            // Running totals of the unrounded per-line standard and agreement fees. They are
            // rounded only once, when written to the header, so the header fee is the rounded sum
            // rather than the sum of rounded line fees.
            decimal GOODSOUTFEE = 0;
            decimal GOODSOUTFEEAP = 0;
            int intFeedays = 0;
            int intFeedaysAP = 0;
            decimal decFee = 0;//
            decimal decFeeAP = 0;//

            string strGid = "";

            WmsOutDA mWmsOutDA = new WmsOutDA();
            WmsOutEntity mWmsOutModel = new WmsOutEntity();
            // With an empty WoJSON the header stays a freshly constructed entity. The control's
            // Value is emptied once the JSON has been parsed.
            if(!WoJSON.Trim().Equals(""))
            {
                mWmsOutModel = ResolveWoJSON(WoJSON.Trim(), mWmsOutModel);
                WoContainer.Value = "";
            }
            
            WmsOutDetailDA mWmsOutDetailDA = new WmsOutDetailDA();
            IList<WmsOutDetailEntity> mWmsOutDetailModel = new List<WmsOutDetailEntity>();
            // With an empty WoDetailJSON the line list stays empty, so the loop below does
            // nothing. Only the header is inserted and then re-summed to zero quantities and fees.
            if (!WoDetailJSON.Trim().Equals(""))
            {
                mWmsOutDetailModel = ResolveWoDetailJSON(WoDetailJSON.Trim(), mWmsOutDetailModel);
                WoDetailContainer.Value = "";
            }
            
            // Statements that receive trans are committed or rolled back together. The code_rule,
            // company and dept lookups through T_ALL_DA are not given trans and run outside it.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    
                    //记录主表
                    strSql = @"insert into wms_out(GID,BSNO,CUSTOMERNAME,DODATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSPFSL,REMARK,CREATEUSER,CREATETIME,
	TRUCKNO,ASSOCIATEDNO,GOODSPACKPFSL,INSPECTIONNO,CUSTOMNO,CLIENTNAMEOLD,OLDCUSTFEEDATE,TRUCKNAME,ARCLIENT,INGIDNEW,CHARGEUNIT,TOTALNO,CORPID) 
values(@GID,@BSNO,@CUSTOMERNAME,@DODATE,@STORAGENAME,@GOODSNAME,@GOODSMODEL,@GOODSPFSL,@REMARK,@CREATEUSER,getdate(),@TRUCKNO,@ASSOCIATEDNO,@GOODSPACKPFSL,@INSPECTIONNO,@CUSTOMNO,@CLIENTNAMEOLD,@OLDCUSTFEEDATE,@TRUCKNAME,@ARCLIENT,'','CBM',@TOTALNO,@CORPID)";
                    // Inside the truck text, each "？？" becomes a space and each "！！" becomes a
                    // CRLF line break before the text is stored. The same replacement is applied
                    // to each line's TRUCKNO further down.
                    string TruckNo = mWmsOutModel.TRUCKNO.ToString().Trim();
                    TruckNo = TruckNo.Replace("？？", " ");
                    TruckNo = TruckNo.Replace("！！", "\r\n");

                    SqlParameter[] mainParms = new SqlParameter[] {
                        CreateTextParameter("@GID", mWmsOutModel.GID),
                        CreateTextParameter("@BSNO", mWmsOutModel.BSNO),
                        CreateTextParameter("@CUSTOMERNAME", mWmsOutModel.CUSTOMERNAME),
                        CreateTextParameter("@DODATE", mWmsOutModel.DODATE),
                        CreateTextParameter("@STORAGENAME", mWmsOutModel.STORAGENAME),
                        CreateTextParameter("@GOODSNAME", mWmsOutModel.GOODSNAME),
                        CreateTextParameter("@GOODSMODEL", mWmsOutModel.GOODSMODEL),
                        CreateTextParameter("@GOODSPFSL", mWmsOutModel.GOODSPFSL),
                        CreateTextParameter("@REMARK", mWmsOutModel.REMARK),
                        CreateTextParameter("@CREATEUSER", strUserID),
                        CreateTextParameter("@TRUCKNO", TruckNo),
                        CreateTextParameter("@ASSOCIATEDNO", mWmsOutModel.ASSOCIATEDNO),
                        CreateTextParameter("@GOODSPACKPFSL", mWmsOutModel.GOODSPACKPFSL),
                        CreateTextParameter("@INSPECTIONNO", mWmsOutModel.INSPECTIONNO),
                        CreateTextParameter("@CUSTOMNO", mWmsOutModel.CUSTOMNO),
                        CreateTextParameter("@CLIENTNAMEOLD", mWmsOutModel.CLIENTNAMEOLD),
                        CreateTextParameter("@OLDCUSTFEEDATE", mWmsOutModel.OLDCUSTFEEDATE),
                        CreateTextParameter("@TRUCKNAME", mWmsOutModel.TRUCKNAME),
                        CreateTextParameter("@ARCLIENT", mWmsOutModel.ARCLIENT),
                        CreateTextParameter("@TOTALNO", mWmsOutModel.TOTALNO),
                        CreateTextParameter("@CORPID", strCompanyID)
                    };

                    // Exactly one inserted row is required. Any other count rolls back and returns
                    // -1. CREATETIME comes from the database clock, and INGIDNEW and CHARGEUNIT
                    // are fixed literals in the SQL.
                    intResult = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, mainParms);

                    if (intResult == 1)
                    {
                        
                        //循环，验证出库日期，计算仓租并生成出库明细
                        foreach (var model in mWmsOutDetailModel)
                        {
                            // Both dates are cut to their date part by the yyyy-MM-dd round trip,
                            // so the time of day is ignored. A line dated later than the header
                            // aborts the whole save, header insert included, with -12 and an
                            // alert.
                            if (DateTime.Parse(model.DODATE.ToString("yyyy-MM-dd")) > DateTime.Parse(mWmsOutModel.DODATE.ToString("yyyy-MM-dd")))
                            {
                                trans.Rollback();
                                intFunResult = -12;
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>alert('出库日期不能小于入库日期！');</script>");
                                Clearh();
                                return intFunResult;
                            }

                            // Each line gets a fresh GID. This GID becomes the row key and is also
                            // passed to both getWmsRate calls.
                            strGid = System.Guid.NewGuid().ToString();
                            model.GID = strGid;
                            model.OUTBSNO = mWmsOutModel.BSNO;

                            // The line's GOODSPFSL is read as the volume passed to the rate
                            // calculation. A value that does not parse as decimal throws, and the
                            // catch block rolls everything back.
                            decimal CBM = decimal.Parse((model.GOODSPFSL).ToString());

                            //计算标准仓租
                            strtmp = mWmsOutDetailDA.getWmsRate(trans, model.STARTBILLINGDATE.ToString().Trim(), mWmsOutModel.OLDCUSTFEEDATE.ToString().Trim(), model.INBSNO.ToString().Trim(), mWmsOutModel.CUSTOMERNAME.ToString().Trim(), CBM, model.GID.ToString(),1, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked,false);
                            // The rate result is split on the full-width comma "，" into fee and
                            // day count. For example, "12.5，3" gives a fee of 12.5 and 3 days.
                            // With fewer than two non-empty parts the index below throws, and the
                            // transaction rolls back.
                            string[] str1 = strtmp.Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);

                            decFee = decimal.Parse((str1[0]).ToString());
                            GOODSOUTFEE += decFee;

                            // intFeedays and intFeedaysAP are declared outside the loop but are
                            // set afresh for each line. The value written to each line is that
                            // line's own day count.
                            intFeedays = int.Parse((str1[1]).ToString());

                            //计算协议仓租
                            strtmp = mWmsOutDetailDA.getWmsRate(trans, model.STARTBILLINGDATEAP.ToString().Trim(), mWmsOutModel.OLDCUSTFEEDATE.ToString().Trim(), model.INBSNO.ToString().Trim(), mWmsOutModel.CUSTOMERNAME.ToString().Trim(), CBM, model.GID.ToString(), 2, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked, false);
                            string[] str2 = strtmp.Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                            decFeeAP = decimal.Parse((str2[0]).ToString());
                            GOODSOUTFEEAP += decFeeAP;
                            intFeedaysAP = int.Parse((str2[1]).ToString());
                             
                            //数值修饰
                            decimal outfeeRound1 = Round(decFee, 2, "");
                            // Each line fee is passed through Round with 2 places before it is
                            // stored on the line.
                            decFee = decimal.Parse(outfeeRound1.ToString());
                             
                            decimal outfeeRoundAP1 = Round(decFeeAP, 2, "");
                            decFeeAP = decimal.Parse(outfeeRoundAP1.ToString());
                            model.DODATE = mWmsOutModel.DODATE;
                            // A zero fee is stored as a plain 0 rather than the decimal parsed
                            // back from Round's string form.
                            model.GOODSOUTFEE = decFee == 0 ? 0 : decimal.Parse(decFee.ToString());
                            model.GOODSOUTFEEAP = decFeeAP == 0 ? 0 : decimal.Parse(decFeeAP.ToString());
                            // A start date whose text contains "0001", as the default DateTime
                            // value in year 1 does, counts as no billing period, so the end date
                            // also becomes year 1. Otherwise the end date is the header's
                            // OLDCUSTFEEDATE.
                            model.ENDBILLINGDATE = model.STARTBILLINGDATE.ToString().Trim().IndexOf("0001") > -1 ? DateTime.Parse("0001-01-01 00:00:00") : mWmsOutModel.OLDCUSTFEEDATE;
                            model.ENDBILLINGDATEAP = model.STARTBILLINGDATEAP.ToString().Trim().IndexOf("0001") > -1 ? DateTime.Parse("0001-01-01 00:00:00") : mWmsOutModel.OLDCUSTFEEDATE;
                            model.FEEDAYS = intFeedays;
                            model.FEEDAYSAP = intFeedaysAP;

                            //生成出库明细单号
                            string rule1 = "";
                            string rule2 = "";
                            string rule3 = "";
                            string rule4 = "";
                            string rule5 = "";
                            int rule7 = 0;
                            string ruleSerial = "";

                            string strDetailBsno = "";
                            //读取单号规则
                            DataSet dstemp = new DataSet();
                            // The numbering rule is read again for every line. Only the first
                            // matching row is used, and when no row matches or the rule is not
                            // switched on, the line's BSNO stays empty.
                            dstemp = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='出库明细单号' and RULETYPE=3");
                            if (dstemp != null)
                            {
                                if (dstemp.Tables[0].Rows.Count > 0)
                                {
                                    if (dstemp.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                                    {
                                        getCodeRuleEnabled("出库明细单号", "BSNO");
                                        // Both branches take the date from the database server's
                                        // current time. In the first branch it is the getdate()
                                        // column of the rule query; in the second it comes from a
                                        // separate query. Neither branch uses the bill's own date.
                                        if (dstemp.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                                        {
                                            if (dstemp.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                            {
                                                strDetailBsno = "";
                                            }
                                            DateTime dodate = Convert.ToDateTime(dstemp.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                                            if (dstemp.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                            {
                                                // RULEYEAR "4" gives a four-digit year and "2" a
                                                // two-digit year. With ISCLEAREDINEARLY the
                                                // two-digit month is appended, so the date part is
                                                // six or four characters. Any other RULEYEAR leaves
                                                // the date part empty.
                                                if (dstemp.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") { rule1 = dodate.ToString("yyyy") + dodate.ToString("MM"); }
                                                else if (dstemp.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") { rule1 = dodate.ToString("yy") + dodate.ToString("MM"); }

                                            }
                                            else
                                            {
                                                if (dstemp.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") { rule1 = dodate.ToString("yyyy"); }
                                                else if (dstemp.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") { rule1 = dodate.ToString("yy"); }

                                            }

                                        }
                                        else if (dstemp.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                                        {

                                            DateTime fwqdate = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                                            if (dstemp.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                            {
                                                if (dstemp.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") { rule1 = fwqdate.ToString("yyyy") + fwqdate.ToString("MM"); }
                                                else if (dstemp.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") { rule1 = fwqdate.ToString("yy") + fwqdate.ToString("MM"); }

                                            }
                                            else
                                            {
                                                if (dstemp.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") { rule1 = fwqdate.ToString("yyyy"); }
                                                else if (dstemp.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") { rule1 = fwqdate.ToString("yy"); }

                                            }
                                        }

                                        //获取公司
                                        if (dstemp.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                                        {
                                            // The company code and dept number come from the
                                            // user's first user_company row. When their flags are
                                            // off, rule2 and rule3 stay empty, so the placeholders
                                            // are simply removed from RULECONTENT.
                                            rule2 = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                        }

                                        //获取部门
                                        if (dstemp.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                                        {
                                            rule3 = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                        }



                                        //初步组装单号                                                
                                        rule4 = dstemp.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                        rule4 = rule4.Replace("《COMPANY》", rule2);
                                        rule4 = rule4.Replace("《DEPT》", rule3);



                                        //添加流水号长度
                                        if (dstemp.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim().Equals("")) { rule7 = 0; }
                                        else { rule7 = int.Parse(dstemp.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim()); }

                                        // The prefix is assembled as company BANKSHEAD +
                                        // RULECONTENT (with placeholders replaced) + date part.
                                        // For example, "X" + "OD" + "2405" gives "XOD2405".
                                        rule5 = rule4 + rule1;
                                        string strdata = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                                        rule5 = strdata + rule5;

                                        // This query runs inside trans, so it sees lines already
                                        // inserted earlier in this same save, and each further
                                        // line gets the next number. "Latest" means the highest
                                        // BSNO in text order among those starting with the prefix.
                                        string strsql1 = @"select top 1 BSNO from [wms_out_detail] where BSNO like '" + rule5.Trim() + "%' order by BSNO DESC";
                                        DataSet ds1 = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, strsql1, null);
                                        if (ds1 != null)
                                        {
                                            if (ds1.Tables[0].Rows.Count > 0)
                                            {
                                                ruleSerial = ds1.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                            }
                                        }

                                        // Worked example with prefix "XOD2405" and RULENOLENGTH 3:
                                        // the latest "XOD2405007" is stripped to "007", parsed to
                                        // 7, incremented to 8 and padded to "008", giving
                                        // "XOD2405008". With no match the serial starts at "1",
                                        // which becomes "001". A non-numeric remainder makes
                                        // int.Parse throw.
                                        if (ruleSerial == "") { ruleSerial = "1"; }
                                        else
                                        {
                                            ruleSerial = ruleSerial.Replace(rule5.Trim(), "");
                                            int tmp = int.Parse(ruleSerial.Trim());
                                            tmp = tmp + 1;
                                            ruleSerial = tmp.ToString();
                                        }
                                        // When the serial is already as long as RULENOLENGTH or
                                        // longer, leng is zero or negative, so no padding is added
                                        // and nothing is cut off.
                                        int leng = rule7 - ruleSerial.Length;
                                        for (int i = 1; i <= leng; i++)
                                        {
                                            ruleSerial = "0" + ruleSerial;
                                        }

                                        rule5 = rule5 + ruleSerial;
                                        strDetailBsno = rule5;

                                    }//end if启动

                                }//end if 记录检测
                            }//end if 记录检测

                            model.BSNO = strDetailBsno;
                            // The stored OUTBSNO is h_outbsno's value, replacing the header BSNO
                            // assigned earlier. The header totals below only count detail rows
                            // whose OUTBSNO equals the header's BSNO.
                            model.OUTBSNO = h_outbsno.Value;

                            //记录子表
                            string TruckNo1 = model.TRUCKNO.ToString().Trim();
                            TruckNo1 = TruckNo1.Replace("？？", " ");
                            TruckNo1 = TruckNo1.Replace("！！", "\r\n");

                            // The start and end billing columns are written only when the start
                            // date is set. For example, a real start date gives start2
                            // "STARTBILLINGDATE," and start1 "'<date>',". Format places {0}{2} in
                            // the column list and {1}{3} in the values, so with a year-1 start
                            // both columns are left out. The inserted end date is the line's
                            // DODATE.
                            string start1 = model.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + model.STARTBILLINGDATE.ToString() + "',";
                            string start2 = start1.Equals("") ? "" : "STARTBILLINGDATE,";
                            string end1 = model.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + model.DODATE.ToString() + "',";
                            string end2 = end1.Equals("") ? "" : "ENDBILLINGDATE,";
                            strSql = @"insert into wms_out_detail (GID,INBSNO,OUTBSNO,BSNO,CUSTOMERNAME,DODATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSPFSL,
                                        GOODSOUTFEE,CREATEUSER,CREATETIME,REMARK,TRUCKNO,ASSOCIATEDNO,GOODSPACKPFSL,GOODSOUTFEEAP,
                                        ARFEE,APFEE,CLIENTNAMEOLD,OLDCUSTFEEDATE,{0}{2}FEEDAYS,
                                        GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT,CORPID) 
                                        values(@GID,@INBSNO,@OUTBSNO,@BSNO,@CUSTOMERNAME,@DODATE,@STORAGENAME,@GOODSNAME,@GOODSMODEL,@GOODSPFSL,
                                        @GOODSOUTFEE,@CREATEUSER,getdate(),@REMARK,@TRUCKNO,@ASSOCIATEDNO,@GOODSPACKPFSL,@GOODSOUTFEEAP,@ARFEE,@APFEE,
                                        @CLIENTNAMEOLD,@OLDCUSTFEEDATE,{1}{3}@FEEDAYS,@GOODSSTANDARD,@GOODSGRADE,@GOODSSLICE,'CBM',@CORPID)";

                            strSql = string.Format(strSql, start2, start1, end2, end1);

                            SqlParameter[] detailParms = new SqlParameter[] {
                                CreateTextParameter("@GID", model.GID),
                                CreateTextParameter("@INBSNO", model.INBSNO),
                                CreateTextParameter("@OUTBSNO", model.OUTBSNO),
                                CreateTextParameter("@BSNO", model.BSNO),
                                CreateTextParameter("@CUSTOMERNAME", model.CUSTOMERNAME),
                                CreateTextParameter("@DODATE", mWmsOutModel.DODATE),
                                CreateTextParameter("@STORAGENAME", model.STORAGENAME),
                                CreateTextParameter("@GOODSNAME", model.GOODSNAME),
                                CreateTextParameter("@GOODSMODEL", model.GOODSMODEL),
                                CreateTextParameter("@GOODSPFSL", model.GOODSPFSL),
                                CreateTextParameter("@GOODSOUTFEE", model.GOODSOUTFEE),
                                CreateTextParameter("@CREATEUSER", strUserID),
                                CreateTextParameter("@REMARK", model.REMARK),
                                CreateTextParameter("@TRUCKNO", TruckNo1),
                                CreateTextParameter("@ASSOCIATEDNO", model.ASSOCIATEDNO),
                                CreateTextParameter("@GOODSPACKPFSL", model.GOODSPACKPFSL),
                                CreateTextParameter("@GOODSOUTFEEAP", model.GOODSOUTFEEAP),
                                CreateTextParameter("@ARFEE", model.ARFEE),
                                CreateTextParameter("@APFEE", model.APFEE),
                                CreateTextParameter("@CLIENTNAMEOLD", model.CLIENTNAMEOLD),
                                CreateTextParameter("@OLDCUSTFEEDATE", txt_oldcustFeeDate.Value.Trim()),
                                CreateTextParameter("@FEEDAYS", model.FEEDAYS),
                                CreateTextParameter("@GOODSSTANDARD", model.GOODSSTANDARD),
                                CreateTextParameter("@GOODSGRADE", model.GOODSGRADE),
                                CreateTextParameter("@GOODSSLICE", model.GOODSSLICE),
                                CreateTextParameter("@CORPID", strCompanyID)
                            };

                            // The line insert must affect exactly one row, otherwise the save
                            // rolls back with -5.
                            intResult = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, detailParms);

                            if (intResult != 1)
                            {
                                trans.Rollback();
                                intFunResult = -5;
                                Clearh();
                                return intFunResult;
                            }

                            //修改入库记录
                            strSql = @"update wms_in set GOODSSTOCK=GOODSSTOCK-@GOODSPFSL,GOODSPACKSTOCK=GOODSPACKSTOCK-@GOODSPACKPFSL where ISDELETE=0 and GID=@INBSNO ";
                            SqlParameter[] inParms = new SqlParameter[] {
                                new SqlParameter("@GOODSPFSL", decimal.Parse(model.GOODSPFSL.ToString())),
                                new SqlParameter("@GOODSPACKPFSL", decimal.Parse(model.GOODSPACKPFSL.ToString())),
                                CreateTextParameter("@INBSNO", model.INBSNO)
                            };
                            intResult = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, inParms);
                            if (intResult != 1)
                            {
                                trans.Rollback();
                                intFunResult = -6;
                                Clearh();
                                return intFunResult;
                            }
                            else
                            {
                                // The wms row is found through the inbound record's ASSOCIATEDNO
                                // and is reduced by the same amounts. This update also requires
                                // exactly one affected row.
                                strSql = @"update wms set GOODSSTOCK=GOODSSTOCK-@GOODSPFSL,GOODSPACKSTOCK=GOODSPACKSTOCK-@GOODSPACKPFSL where ISDELETE=0 and gid=(select top 1 ASSOCIATEDNO from wms_in where gid=@INBSNO) ";
                                SqlParameter[] wmsParms = new SqlParameter[] {
                                    new SqlParameter("@GOODSPFSL", decimal.Parse(model.GOODSPFSL.ToString())),
                                    new SqlParameter("@GOODSPACKPFSL", decimal.Parse(model.GOODSPACKPFSL.ToString())),
                                    CreateTextParameter("@INBSNO", model.INBSNO)
                                };
                                intResult = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, wmsParms);
                                if (intResult != 1)
                                {
                                    trans.Rollback();
                                    intFunResult = -6;
                                    Clearh();
                                    return intFunResult;
                                }
                            }

                            
                        }

                        //修改出库单数量及费用合计信息
                       
                        strSql = @"update wms_out set GOODSPFSL=(select isnull(sum(GOODSPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),GOODSPACKPFSL=(select isnull(sum(GOODSPACKPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),
                                ARFEE=(select isnull(sum(ARFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),APFEE=(select isnull(sum(APFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO) where ISLOCK=0 and GID=@GID";
                        SqlParameter[] sumParms = new SqlParameter[] {
                            CreateTextParameter("@GID", mWmsOutModel.GID.ToString().Trim())
                        };
                        intResult = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, sumParms);
                        if (intResult != 1)
                        {
                            trans.Rollback();
                            intFunResult = -7;
                            Clearh();
                            return intFunResult;
                        }

                        //修改仓租
                        h_outfee.Value = GOODSOUTFEE.ToString();
                        mWmsOutModel.GOODSOUTFEE = decimal.Parse(Round(GOODSOUTFEE, 2, "").ToString());
                        mWmsOutModel.GOODSOUTFEEAP = decimal.Parse(Round(GOODSOUTFEEAP, 2, "").ToString());

                        // The rounded totals are placed into the SQL text as literals; only the
                        // GID is sent as a parameter.
                        strSql = string.Format(@"update wms_out set GOODSOUTFEE={0},GOODSOUTFEEAP={1} where GID=@GID",
                                                mWmsOutModel.GOODSOUTFEE, mWmsOutModel.GOODSOUTFEEAP);
                        SqlParameter[] feeParms = new SqlParameter[] {
                            CreateTextParameter("@GID", mWmsOutModel.GID)
                        };
                                                 
                        intResult = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql, feeParms);
                        if (intResult != 1)
                        {
                            trans.Rollback();
                            intFunResult = -7;
                            Clearh();
                            return intFunResult;
                        }

                        h_wmsoutbsno.Value = mWmsOutModel.BSNO.ToString();
                        h_goodsmodel.Value = mWmsOutModel.GOODSMODEL.ToString();
                        // h_goodspfsl takes the quantity from the posted header JSON, not the
                        // value re-summed from the lines in the database.
                        h_goodspfsl.Value = mWmsOutModel.GOODSPFSL.ToString();
                        h_totalno.Value = mWmsOutModel.TOTALNO.ToString();
                        h_remark.Value = mWmsOutModel.REMARK.ToString();

                        txt_outbsno.Value = h_outbsno.Value;
                        txt_outdate.Value = h_outdate.Value;
                        string strcustomer = h_customer.Value;
                        string strgoods = h_goods.Value;

                        txt_goodsmodel.Value = h_goodsmodel.Value;
                        h_newcust.Value = "";
                        h_IsSetRate.Value = "0";
                        intFunResult = 1;
                        // The commit happens only after every insert and update above has
                        // succeeded. The script that reloads the parent is registered after it.
                        trans.Commit();

                        // JavaScriptStringEncode escapes the GID and ASSOCIATEDNO so they can sit
                        // inside the single-quoted script arguments.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1",
                                 "<script>reloadParentEdit('" + HttpUtility.JavaScriptStringEncode(mWmsOutModel.GID.ToString().Trim()) +
                                 "','addwmsout',0,'" + HttpUtility.JavaScriptStringEncode(mWmsOutModel.ASSOCIATEDNO.ToString().Trim()) + "');</script>");
                    }//end if main
                    else
                    {
                        trans.Rollback();
                        intFunResult = -1;
                        Clearh();
                        return intFunResult;
                    }
                }
                catch (Exception ex)
                {
                    // The catch rolls back, resets the page through Clearh and rethrows, so the
                    // caller never receives a result code for an exception.
                    intFunResult = -10;
                    trans.Rollback();
                    intFunResult = -11;
                    Clearh();
                    throw ex;
                }
                finally
                {
                    // The finally block runs on every exit, including the early returns inside the
                    // loop, before the using block disposes the transaction.
                    SqlHelper.CloseConnection();
                }   
            }//end using
            // This return is reached only on the success path with 1, since every failure either
            // returns early or throws.
            return intFunResult;
        }//end function SaveAction

        //以文本形式传入参数值
        private static SqlParameter CreateTextParameter(string name, object value)
        {
            // Every parameter is sent as a string produced by Convert.ToString, so decimals and
            // dates travel in their text form and SQL Server converts them to the column types. A
            // null value becomes an empty string rather than DBNull.
            return new SqlParameter(name, Convert.ToString(value));
        }
    }//end publicl clas
}//end eamespaece
