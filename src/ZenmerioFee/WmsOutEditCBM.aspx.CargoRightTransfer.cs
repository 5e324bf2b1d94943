/*
 * Turns an outbound order into a transfer of goods ownership inside one database transaction. It
 * first writes an outbound header and its detail rows from the posted JSON, prices each detail and
 * lowers stock on the source inbound detail and header. It then writes a new inbound header, new
 * inbound details and copied rate rows for the receiving customer. Outbound detail, inbound header
 * and inbound detail numbers come from three copies of the same code_rule routine, and each copy
 * reads the current highest number through the transaction. ToStringParameters turns positional
 * values into @p0, @p1, ... text parameters for the shorter statements. Page fields are read as
 * inputs and refilled with results.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.DataAccess;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.SqlClient;
namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEditCBM : System.Web.UI.Page
    {
        #region 货权转移
        /// <summary>
        /// Returns 1 after commit. Each failure has its own code: -1 for the outbound header
        /// insert, -12 for the detail date check and -5 for a detail insert. -6 is a stock update,
        /// -7 is the outbound totals or fee update, and -9 is the new inbound header, an inbound
        /// detail or the rate copy. Every negative path rolls back, calls Clearh and returns at
        /// once, so none of the run's writes stay in the database. An exception also rolls back and
        /// calls Clearh, but it is thrown again, so the caller gets the exception instead of a
        /// code.
        /// </summary>
        private int CargoRightTransfer()
        {
            // Result code returned to the caller; it only becomes 1 just before the commit, so
            // every early exit carries a negative value.
            int i = 0;
            int iresult = 0;
            string strSQL = "";

            // Running total of the unrounded detail fees. The header fee is rounded once from this
            // total rather than summed from rounded detail fees. For example, two details of 1.004
            // each store 1.00 apiece, while the header gets Round(2.008) = 2.01.
            decimal counttotalfee = 0;
            decimal countfee = 0;
            // Raw text returned by getWmsRate for one detail, holding the fee and the day count
            // separated by a full-width comma.
            string strBSNOJSSF = "";

            WmsOutDA woda = new WmsOutDA();
            // Despite its name, this entity holds the outbound header that is inserted into
            // wms_out. Its GID, BSNO, DODATE and OLDCUSTFEEDATE drive the rest of the method.
            WmsOutEntity wmsin = new WmsOutEntity();
            if (!WoJSON.Trim().Equals(""))
            {
                // The container's value is emptied once its JSON has been parsed into the entity.
                wmsin = ResolveWoJSON(WoJSON.Trim(), wmsin);
                WoContainer.Value = "";
            }

            WmsOutDetailDA wda = new WmsOutDetailDA();
            IList<WmsOutDetailEntity> list_details = new List<WmsOutDetailEntity>();

            // With blank detail JSON the list stays empty: both detail loops do nothing, the
            // outbound totals sum to 0, and wmsingid later stays empty, so the source header and
            // rate lookups match on an empty GID.
            if (!WoDetailJSON.Trim().Equals(""))
            {
                list_details = ResolveWoDetailJSON(WoDetailJSON.Trim(), list_details);
                WoDetailContainer.Value = "";
            }

            // Holds the GUID given to the current outbound detail; it is overwritten on every pass
            // of the first loop.
            string strGIDDETAIL = "";//出库明细GUID
            // Holds the outbound detail number. It stays empty for every detail when the code rule
            // is missing or not enabled, because it is only set inside the enabled branch.
            string strBSNODETAIL = "";//出库明细BSNO
            // Fee day count parsed from the second part of the getWmsRate result and stored as
            // FEEDAYS.
            int serialno = 0;//计费天数

            // Quantity leaving stock for the current detail, handed to getWmsRate as the amount to
            // price.
            decimal goodsamount = new Decimal(0);

            // Every statement that receives tran runs inside this transaction and sees rows
            // written earlier in the same run. The code_rule, company and department lookups
            // through T_ALL_DA do not receive tran.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    // Truck text arrives with placeholder marks: each "？？" becomes a space and
                    // each "！！" becomes a CR-LF line break. For example, "A？？B！！C" becomes "A B",
                    // a line break, then "C". Detail truck text gets the same treatment further
                    // down.
                    string strTruckNO = wmsin.TRUCKNO.ToString().Trim();
                    strTruckNO = strTruckNO.Replace("？？", " ");
                    strTruckNO = strTruckNO.Replace("！！", "\r\n");
                    // tl is used three times: as INGIDNEW on the outbound header, as the GID of
                    // the new wms header, and as the BSNO of the copied wms_rate rows. This links
                    // the outbound order, the new inbound header and its rates.
                    string tl = getWMSNO();//入库单号

                    wmsin.ISCHANGE = true;
                    // The remark is prefixed with the 货权转移 marker. An existing remark "abc"
                    // becomes "货权转移；abc", and an empty one becomes just "货权转移". ISCHANGE is set
                    // true on the entity so the value passed as @p20 is true.
                    wmsin.REMARK = "货权转移" + (wmsin.REMARK.ToString().Trim() == "" ? "" : "；" + wmsin.REMARK.ToString().Trim());
                    // Parameters are positional. getdate() and 'CBM' sit in the value list as
                    // literals, so the numbering skips them: @p9 is CREATEUSER, @p10 is TRUCKNO,
                    // @p19 is INGIDNEW (tl) and @p22 is CORPID. Adding, removing or reordering an
                    // argument below shifts every later column.
                    strSQL = @"insert into wms_out(GID,BSNO,CUSTOMERNAME,DODATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSPFSL,REMARK,CREATEUSER,CREATETIME,TRUCKNO,ASSOCIATEDNO,GOODSPACKPFSL,INSPECTIONNO,CUSTOMNO,CLIENTNAMEOLD,OLDCUSTFEEDATE,TRUCKNAME,ARCLIENT,INGIDNEW,CHARGEUNIT,ISCHANGE,TOTALNO,CORPID) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,getdate(),@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,'CBM',@p20,@p21,@p22 )";
                    SqlParameter[] outParms = ToStringParameters(
                                            wmsin.GID,
                                            wmsin.BSNO,
                                            wmsin.CUSTOMERNAME,
                                            wmsin.DODATE,
                                            wmsin.STORAGENAME,
                                            wmsin.GOODSNAME,
                                            wmsin.GOODSMODEL,
                                            wmsin.GOODSPFSL,
                                            wmsin.REMARK.ToString().Trim(),
                                            strUserID,
                                             strTruckNO,
                                            wmsin.ASSOCIATEDNO,
                                            wmsin.GOODSPACKPFSL,
                                            wmsin.INSPECTIONNO,
                                            wmsin.CUSTOMNO,
                                            wmsin.CLIENTNAMEOLD,//客户名称
                                            wmsin.OLDCUSTFEEDATE,//老客户计费截止日期
                                            wmsin.TRUCKNAME,//车号
                                            wmsin.ARCLIENT,//应收客户
                                            tl,//物流交易号
                                            wmsin.ISCHANGE,
                                            wmsin.TOTALNO,
                                            strCompanyID);

                    // The header insert must report exactly one row; anything else rolls back with
                    // -1 before any detail is written.
                    iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, outParms);
                    if (iresult != 1)
                    {
                        tran.Rollback();
                        i = -1;
                        Clearh();
                        return i;

                    }
                    //插入明细
                    foreach (WmsOutDetailEntity item in list_details)
                    {
                        WmsOutDetailEntity wde = item;
                        // Only calendar days are compared: each date is formatted as yyyy-MM-dd
                        // and parsed back, which drops the time. A detail dated one day after the
                        // header fails with -12, while the same day with a later time passes.
                        if (DateTime.Parse(wde.DODATE.ToString("yyyy-MM-dd")) > DateTime.Parse(wmsin.DODATE.ToString("yyyy-MM-dd")))
                        {
                            tran.Rollback();
                            i = -12;
                            // The alert is registered on the page before the early return, so it
                            // still shows even though the method ends with a rollback.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(),
                                                                "key10",
                                                                "<script>alert('出库日期不能小于入库日期！');</script>");
                            Clearh();
                            return i;
                        }
                        // The quantity is read back from its text form; a value that cannot be
                        // parsed as decimal throws and ends in the catch block with a rollback.
                        goodsamount = Decimal.Parse(wde.GOODSPFSL.ToString());
                        // The new GUID is stored on the entity before pricing, so the GID passed
                        // to getWmsRate is the same one later inserted into wms_out_detail.
                        strGIDDETAIL = Guid.NewGuid().ToString();
                        wde.GID = strGIDDETAIL;

                        //计费
                        strBSNOJSSF = wda.getWmsRate(tran, wde.STARTBILLINGDATE.ToString().Trim(), wmsin.OLDCUSTFEEDATE.ToString().Trim(), wde.INBSNO.ToString().Trim(), wmsin.CUSTOMERNAME.ToString().Trim(), goodsamount, wde.GID.ToString(), 1, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked, false);
                        // The result is split on the full-width comma with empty parts removed.
                        // For example, "12.345，30" gives 12.345 as the fee and 30 as the day
                        // count. A result with fewer than two parts makes the indexing below
                        // throw.
                        string[] strFEE = strBSNOJSSF.Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                        countfee = Decimal.Parse(strFEE[0].ToString());//计费值
                        counttotalfee += countfee;
                        serialno = int.Parse(strFEE[1].ToString());//计费天数 

                        // A zero fee is stored as exactly 0. Otherwise the fee goes through Round
                        // with two places, and Round's text form is parsed back to decimal.
                        // Accounts-payable fee and days are fixed at zero for this transfer.
                        wde.GOODSOUTFEE = (countfee == 0 ? new Decimal(0) : Decimal.Parse(Round(countfee, 2, "").ToString()));//本次计费按照四舍五入保留两位小数
                        wde.GOODSOUTFEEAP = new Decimal(0);
                        wde.DODATE = wmsin.DODATE;//出库日期
                        // A start date whose text contains 0001, as DateTime.MinValue does, means
                        // no billing start was set. The end date then also becomes MinValue;
                        // otherwise billing ends on the old customer's fee date from the header.
                        wde.ENDBILLINGDATE = (wde.STARTBILLINGDATE.ToString().Trim().IndexOf("0001") > -1 ? DateTime.Parse("0001-01-01 00:00:00") : wmsin.OLDCUSTFEEDATE);//计费截止日期 
                        wde.FEEDAYS = serialno;//计费天数 
                        wde.FEEDAYSAP = 0;

                        #region 4.7 明细出库单号
                        #region 变量
                        string yearno = "";
                        string comno = "";
                        string deptno = "";
                        string tableno = "";
                        string wmsbsno = "";
                        string lastno = "";//已有的最大单号
                        int autono = 0;//自动编号长度
                        int countbl = 0;//编号
                        #endregion

                        // The code rule row is read together with the server's current time as an
                        // extra DODATE column, which the 业务日期 branch uses as its date.
                        DataSet dscodeRule = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='出库明细单号' and RULETYPE=3");

                        if (dscodeRule != null)
                        {
                            if (dscodeRule.Tables[0].Rows.Count > 0)
                            {
                                // Numbering only runs when ISSTARTUSING reads "True". A missing or
                                // disabled rule leaves the detail number empty, and an empty BSNO
                                // is then inserted.
                                if (dscodeRule.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                                {
                                    getCodeRuleEnabled("出库明细单号", "BSNO");
                                    //根据年份提取
                                    if (dscodeRule.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                                    {
                                        if (dscodeRule.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                        {
                                            strBSNODETAIL = "";
                                        }
                                        DateTime dt = (DateTime)Convert.ToDateTime(dscodeRule.Tables[0].Rows[0]["DODATE"].ToString().Trim());

                                        // With monthly reset the date part is year plus month,
                                        // otherwise year only. For a four-digit year that gives
                                        // six characters such as "yyyyMM" or four characters
                                        // "yyyy"; with two digits it gives "yyMM" or "yy".
                                        if (dscodeRule.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))//是否按月清零
                                        {
                                            #region
                                            // RULEYEAR values other than "4" or "2" leave the date
                                            // part empty while the rest of the number is still
                                            // built.
                                            if (dscodeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                            {
                                                yearno = dt.ToString("yyyy") + dt.ToString("MM");
                                            }
                                            else if (dscodeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                            {
                                                yearno = dt.ToString("yy") + dt.ToString("MM");
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            #region
                                            if (dscodeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                            {
                                                yearno = dt.ToString("yyyy");
                                            }
                                            else if (dscodeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                            {
                                                yearno = dt.ToString("yy");
                                            }
                                            #endregion
                                        }

                                    }
                                    else if (dscodeRule.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                                    {
                                        DateTime dt = (DateTime)Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));

                                        if (dscodeRule.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))//是否按月清零
                                        {
                                            #region
                                            if (dscodeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                            {
                                                yearno = dt.ToString("yyyy") + dt.ToString("MM");
                                            }
                                            else if (dscodeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                            {
                                                yearno = dt.ToString("yy") + dt.ToString("MM");
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            #region
                                            if (dscodeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                            {
                                                yearno = dt.ToString("yyyy");
                                            }
                                            else if (dscodeRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                            {
                                                yearno = dt.ToString("yy");
                                            }
                                            #endregion
                                        }
                                    }

                                    //根据公司提取
                                    if (dscodeRule.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                                    {
                                        comno = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                    }

                                    //根据部门提取
                                    if (dscodeRule.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                                    {
                                        deptno = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                    }
                                    // Example: rule text "X《COMPANY》-" with company code "AB"
                                    // becomes "XAB-". A marker whose flag is off is removed rather
                                    // than left in the number.
                                    tableno = dscodeRule.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                    tableno = tableno.Replace("《COMPANY》", comno);
                                    tableno = tableno.Replace("《DEPT》", deptno);

                                    // RULENOLENGTH is the zero-padded width of the running number;
                                    // blank means 0, which turns the padding off entirely.
                                    if (dscodeRule.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                                    {
                                        autono = 0;
                                    }
                                    else
                                    {
                                        autono = int.Parse(dscodeRule.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                                    }

                                    // The full prefix is BANKSHEAD, then the rule text, then the
                                    // date part, and the running number is appended after it.
                                    wmsbsno = tableno + yearno;
                                    string banksead = "";
                                    //格式化出库单号
                                    //取编码id头部字符串
                                    banksead = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                                    wmsbsno = banksead + wmsbsno;
                                    // The highest existing number with this prefix is found by
                                    // descending text order through tran, so details inserted
                                    // earlier in this same loop are already visible and each pass
                                    // gets the next number.
                                    strSQL = "select top 1 BSNO from [wms_out_detail] where BSNO like '" + wmsbsno.Trim() + "%' order by BSNO DESC";
                                    DataSet ds = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, strSQL, null);
                                    if (ds != null)
                                    {
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            lastno = ds.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                        }
                                    }
                                    // With no existing number the sequence starts at "1".
                                    if (lastno == "")
                                    {
                                        lastno = "1";
                                    }
                                    else
                                    {
                                        // The prefix is removed and the rest is parsed as an
                                        // integer and incremented. With prefix "P", "P0041" leaves
                                        // "0041", which becomes 41 and then 42. A remainder that
                                        // is not a plain integer throws into the catch block.
                                        lastno = lastno.Replace(wmsbsno.Trim(), "");
                                        countbl = int.Parse(lastno.Trim());
                                        countbl++;
                                        lastno = countbl.ToString();
                                    }
                                    // Zeros are added on the left up to the configured width.
                                    // Width 4 turns "42" into "0042", giving "P0042". A number
                                    // already at or above the width gets no padding, since the
                                    // loop does not run when difflen is zero or negative.
                                    int difflen = autono - lastno.Length;
                                    for (int i1 = 1; i1 <= difflen; i1++)
                                    {
                                        lastno = "0" + lastno;
                                    }
                                    wmsbsno = wmsbsno + lastno;
                                    strBSNODETAIL = wmsbsno;
                                }
                            }
                        }

                        wde.BSNO = strBSNODETAIL;//明细所吃单号
                        #endregion


                        // The detail is tied to its header through h_outbsno. The totals update
                        // below matches details on OUTBSNO = wms_out.BSNO, so the sums only
                        // include these rows when h_outbsno equals the header BSNO inserted above.
                        wde.OUTBSNO = h_outbsno.Value;
                        wde.ISCHANGE = true;
                        string strTruckNO2 = wde.TRUCKNO.ToString().Trim();
                        strTruckNO2 = strTruckNO2.Replace("？？", " ");
                        strTruckNO2 = strTruckNO2.Replace("！！", "\r\n");
                        // Billing dates are optional columns. When the start date is MinValue,
                        // both the start and end columns are left out of the insert; otherwise
                        // each is written as a quoted text literal followed by a comma.
                        string v_1 = (wde.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + wde.STARTBILLINGDATE.ToString() + "',");
                        string v_1_1 = v_1.Equals("") ? "" : "STARTBILLINGDATE,";

                        string v_2 = (wde.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "'" + wmsin.OLDCUSTFEEDATE.ToString() + "',");
                        string v_2_1 = v_2.Equals("") ? "" : "ENDBILLINGDATE,";

                        // Placeholders {0} and {2} take the optional column names, and {1} and {3}
                        // take the matching value literals. getdate() and 'CBM' are literals here
                        // too, so @p12 is REMARK and @p21 is FEEDAYS.
                        strSQL = @"insert into wms_out_detail (GID,INBSNO,OUTBSNO,BSNO,CUSTOMERNAME,DODATE,STORAGENAME,GOODSNAME,GOODSMODEL,GOODSPFSL,GOODSOUTFEE,CREATEUSER,CREATETIME,REMARK,TRUCKNO,ASSOCIATEDNO,GOODSPACKPFSL,GOODSOUTFEEAP,ARFEE,APFEE,CLIENTNAMEOLD,OLDCUSTFEEDATE,{0}{2}FEEDAYS,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT,ISCHANGE,CORPID) 
                         values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,getdate(),@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20,{1}{3}@p21,@p22,@p23,@p24,'CBM',@p25,@p26)";

                        // With a real start date the statement gains
                        // "STARTBILLINGDATE,ENDBILLINGDATE," in the column list and the two quoted
                        // dates in the values. With MinValue all four placeholders become empty
                        // and the columns keep their table defaults.
                        string strKglv = string.Format(strSQL,
                                    v_1_1,
                                    v_1,
                                    v_2_1,
                                    v_2);
                        // DODATE is taken from the header, the same value already copied onto the
                        // detail. REMARK is always the fixed 货权转移 text rather than the detail's
                        // own remark, and CORPID is the current company.
                        SqlParameter[] detailParms = ToStringParameters(
                                    wde.GID,
                                    wde.INBSNO,
                                    wde.OUTBSNO,
                                    wde.BSNO,
                                    wde.CUSTOMERNAME,
                                    wmsin.DODATE,
                                    wde.STORAGENAME,
                                    wde.GOODSNAME,
                                    wde.GOODSMODEL,
                                    wde.GOODSPFSL,
                                    wde.GOODSOUTFEE,
                                    strUserID,
                                    "货权转移",
                                    strTruckNO2,
                                    wde.ASSOCIATEDNO,
                                    wde.GOODSPACKPFSL,
                                    wde.GOODSOUTFEEAP,
                                    wde.ARFEE,
                                    wde.APFEE,
                                    wde.CLIENTNAMEOLD,
                                    wmsin.OLDCUSTFEEDATE,
                                    wde.FEEDAYS,
                                    wde.GOODSSTANDARD,
                                    wde.GOODSGRADE,
                                    wde.GOODSSLICE,
                                    wde.ISCHANGE,
                                    strCompanyID);

                        // Each detail insert must report one row; otherwise everything so far,
                        // including earlier details and the header, is rolled back with -5.
                        iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strKglv, detailParms);
                        if (iresult != 1)
                        {
                            tran.Rollback();
                            i = -5;
                            Clearh();
                            return i;
                        }

                        //修改库存，老库
                        strSQL = string.Format("update wms_in set GOODSSTOCK=GOODSSTOCK-{0},GOODSPACKSTOCK=GOODSPACKSTOCK-{1} where ISDELETE=0 and GID=@p0 ",
                                                                                                    wde.GOODSPFSL,
                                                                                                    wde.GOODSPACKPFSL);

                        // Exactly one non-deleted source detail must match; a deleted or missing
                        // source row gives -6.
                        iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, ToStringParameters(wde.INBSNO));
                        if (iresult != 1)
                        {
                            tran.Rollback();
                            i = -6;
                            Clearh();
                            return i;
                        }

                        // The source inbound header is found through the detail's ASSOCIATEDNO and
                        // loses the same quantities. It must match exactly one non-deleted wms
                        // row, otherwise -6 is returned.
                        strSQL = string.Format("update wms set GOODSSTOCK=GOODSSTOCK-{0},GOODSPACKSTOCK=GOODSPACKSTOCK-{1} where ISDELETE=0 and gid=(select top 1 ASSOCIATEDNO from wms_in where gid=@p0) ",
                                                                                                    wde.GOODSPFSL,
                                                                                                    wde.GOODSPACKPFSL);

                        iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, ToStringParameters(wde.INBSNO));
                        if (iresult != 1)
                        {
                            tran.Rollback();
                            i = -6;
                            Clearh();
                            return i;
                        }
                    }

                    //汇总出库单的出库量、件数、应收和应付
                    strSQL = @"update wms_out set 
 GOODSPFSL=(select isnull(sum(GOODSPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),
 GOODSPACKPFSL=(select isnull(sum(GOODSPACKPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),
 ARFEE=(select isnull(sum(ARFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),
 APFEE=(select isnull(sum(APFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO) where ISLOCK=0 and GID=@p0";

                    iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, ToStringParameters(wmsin.GID.ToString().Trim()));
                    if (iresult != 1)
                    {
                        tran.Rollback();
                        i = -7;
                        Clearh();
                        return i;
                    }

                    // The page receives the unrounded total, while the header stores it rounded to
                    // two places. For example, a total of 2.008 shows as 2.008 on the page and is
                    // saved as 2.01.
                    h_outfee.Value = counttotalfee.ToString();
                    wmsin.GOODSOUTFEE = Decimal.Parse(Round(counttotalfee, 2, "").ToString());//本次计费按照四舍五入保留两位小数
                    wmsin.GOODSOUTFEEAP = new Decimal(0);
                    // The fee values go into the SQL text through string.Format and the row is
                    // found by header GID; the update must hit one row, otherwise -7.
                    strSQL = string.Format("update wms_out set GOODSOUTFEE={0},GOODSOUTFEEAP={1} where GID=@p0",
                                           wmsin.GOODSOUTFEE,
                                            wmsin.GOODSOUTFEEAP);

                    iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, ToStringParameters(wmsin.GID));
                    if (iresult != 1)
                    {
                        tran.Rollback();
                        i = -7;
                        Clearh();
                        return i;
                    }

                    // Header values are copied into hidden fields and text inputs so the page
                    // shows the saved order after the postback.
                    h_wmsoutbsno.Value = wmsin.BSNO.ToString();
                    h_goodsmodel.Value = wmsin.GOODSMODEL.ToString();
                    h_goodspfsl.Value = wmsin.GOODSPFSL.ToString();
                    h_totalno.Value = wmsin.TOTALNO.ToString();
                    h_remark.Value = wmsin.REMARK.ToString();
                    txt_outbsno.Value = h_outbsno.Value;
                    txt_outdate.Value = h_outdate.Value;
                    // strOUTCUSTOMER and strGOODS are only read from the hidden fields here.
                    string strOUTCUSTOMER = h_customer.Value;
                    string strGOODS = h_goods.Value;
                    txt_goodsmodel.Value = h_goodsmodel.Value;


                    //入库
                    WmsInEntity wmsinde = new WmsInEntity();
                    WmsInDA da = new WmsInDA();
                    WmsEntity wmse = new WmsEntity();
                    WmsDA dawms = new WmsDA();


                    //取第一条明细的入库GID
                    string wmsingid = "";
                    // Only the first detail's source inbound id is used. Its header supplies every
                    // copied header field and its rates are the ones copied, so details drawn from
                    // other headers still get this header's data.
                    foreach (WmsOutDetailEntity item in list_details)
                    {
                        WmsOutDetailEntity wde = item;
                        wmsingid = wde.INBSNO;
                        break;
                    }

                    // This reads the source inbound header that owns the first detail, through
                    // tran, so it reflects the stock decreases made above.
                    strSQL = "select GID, WMSNO, WMSDATE, CUSTOMERNAME, WMSOP, STOREMAN, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER, DELETETIME,"
                     + "TRUCKNAME, GOODSPACK, GOODSPACKSTOCK, GOODSRKSL, GOODSSTOCK, ARFEE, APFEE, ASSOCIATEDNO, BLNO, FREESTORAGEPERIOD, CONTRACTNO,"
                     + " GOODSNAME, GOODSMODEL, CLIENTCODEOLD, CLIENTNAMEOLD, STORAGENAME, CHARGEUNIT, STARTBILLINGDATE,CUSTOMNO,CUSTNO,GOODSSTANDARD,ARCLIENT,FREESTORAGEPERIODAP,STARTBILLINGDATEAP,CORPID,BZTCHNO,CREATEUSER,CREATETIME"
                     + " from wms where GID=(select top 1 ASSOCIATEDNO from wms_in where gid=@p0) and ISDELETE=0";
                    SqlDataReader sdrwms = SqlHelper.ExecuteQueryReader(tran, CommandType.Text, strSQL, ToStringParameters(wmsingid.Trim()));
                    // Columns are read by position and must follow the select list order. A NULL
                    // column leaves the entity's default, and at most one row is expected because
                    // the match is on GID.
                    while (sdrwms.Read())
                    {
                        if (!sdrwms.IsDBNull(0)) { wmse.GID = sdrwms.GetString(0); }
                        if (!sdrwms.IsDBNull(1)) { wmse.WMSNO = sdrwms.GetString(1); }
                        if (!sdrwms.IsDBNull(2)) { wmse.WMSDATE = sdrwms.GetDateTime(2); }
                        if (!sdrwms.IsDBNull(3)) { wmse.CUSTOMERNAME = sdrwms.GetString(3); }
                        if (!sdrwms.IsDBNull(4)) { wmse.WMSOP = sdrwms.GetString(4); }
                        if (!sdrwms.IsDBNull(5)) { wmse.STOREMAN = sdrwms.GetString(5); }
                        if (!sdrwms.IsDBNull(6)) { wmse.MODIFIEDUSER = sdrwms.GetString(6); }
                        if (!sdrwms.IsDBNull(7)) { wmse.MODIFIEDTIME = sdrwms.GetDateTime(7); }
                        if (!sdrwms.IsDBNull(8)) { wmse.ISDELETE = sdrwms.GetBoolean(8); }
                        if (!sdrwms.IsDBNull(9)) { wmse.DELETEUSER = sdrwms.GetString(9); }
                        if (!sdrwms.IsDBNull(10)) { wmse.DELETETIME = sdrwms.GetDateTime(10); }
                        if (!sdrwms.IsDBNull(11)) { wmse.TRUCKNAME = sdrwms.GetString(11); }
                        if (!sdrwms.IsDBNull(12)) { wmse.GOODSPACK = sdrwms.GetDecimal(12); }
                        if (!sdrwms.IsDBNull(13)) { wmse.GOODSPACKSTOCK = sdrwms.GetDecimal(13); }
                        if (!sdrwms.IsDBNull(14)) { wmse.GOODSRKSL = sdrwms.GetDecimal(14); }
                        if (!sdrwms.IsDBNull(15)) { wmse.GOODSSTOCK = sdrwms.GetDecimal(15); }
                        if (!sdrwms.IsDBNull(16)) { wmse.ARFEE = sdrwms.GetDecimal(16); }
                        if (!sdrwms.IsDBNull(17)) { wmse.APFEE = sdrwms.GetDecimal(17); }
                        if (!sdrwms.IsDBNull(18)) { wmse.ASSOCIATEDNO = sdrwms.GetString(18); }
                        if (!sdrwms.IsDBNull(19)) { wmse.BLNO = sdrwms.GetString(19); }
                        if (!sdrwms.IsDBNull(20)) { wmse.FREESTORAGEPERIOD = sdrwms.GetInt32(20); }
                        if (!sdrwms.IsDBNull(21)) { wmse.CONTRACTNO = sdrwms.GetString(21); }
                        if (!sdrwms.IsDBNull(22)) { wmse.GOODSNAME = sdrwms.GetString(22); }
                        if (!sdrwms.IsDBNull(23)) { wmse.GOODSMODEL = sdrwms.GetString(23); }
                        if (!sdrwms.IsDBNull(24)) { wmse.CLIENTCODEOLD = sdrwms.GetString(24); }
                        if (!sdrwms.IsDBNull(25)) { wmse.CLIENTNAMEOLD = sdrwms.GetString(25); }
                        if (!sdrwms.IsDBNull(26)) { wmse.STORAGENAME = sdrwms.GetString(26); }
                        if (!sdrwms.IsDBNull(27)) { wmse.CHARGEUNIT = sdrwms.GetString(27); }
                        if (!sdrwms.IsDBNull(28)) { wmse.STARTBILLINGDATE = sdrwms.GetDateTime(28); }
                        if (!sdrwms.IsDBNull(29)) { wmse.CUSTOMNO = sdrwms.GetString(29); }
                        if (!sdrwms.IsDBNull(30)) { wmse.CUSTNO = sdrwms.GetString(30); }
                        if (!sdrwms.IsDBNull(31)) { wmse.GOODSSTANDARD = sdrwms.GetString(31); }
                        if (!sdrwms.IsDBNull(32)) { wmse.ARCLIENT = sdrwms.GetString(32); }
                        if (!sdrwms.IsDBNull(33)) { wmse.FREESTORAGEPERIODAP = sdrwms.GetInt32(33); }
                        if (!sdrwms.IsDBNull(34)) { wmse.STARTBILLINGDATEAP = sdrwms.GetDateTime(34); }
                        if (!sdrwms.IsDBNull(35)) { wmse.CORPID = sdrwms.GetString(35); }
                        if (!sdrwms.IsDBNull(36)) { wmse.BZTCHNO = sdrwms.GetString(36); }
                        if (!sdrwms.IsDBNull(37)) { wmse.CREATEUSER = sdrwms.GetString(37); }
                        if (!sdrwms.IsDBNull(38)) { wmse.CREATETIME = sdrwms.GetDateTime(38); }
                    }
                    // The reader is closed before the next command because the connection carries
                    // only one open data reader at a time unless multiple active result sets are
                    // enabled.
                    sdrwms.Close();
                    sdrwms.Dispose();

                    //取出库单信息
                    WmsOutEntity woin = new WmsOutEntity();

                    StringBuilder sql = new StringBuilder();
                    // The outbound header is read back through tran so that woin holds the
                    // quantities just summed from the details; these become the new inbound
                    // header's quantities.
                    strSQL = @"select top 1 GID, AREACODE, AREANAME, GOODSCODE, GOODSNAME, GOODSTYPE, GOODSMODEL, GOODSSTANDARD, GOODSPACK, GOODSPFSL,
                     GOODSOUTFEE, ASSOCIATEDNO, TRUCKNO, REMARK, ISDELETE, DELETETIME, DELETEUSER, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, 
                     GOODSPACKPFSL, BSNO, TRUCKNAME, WMSOP, STOREMAN, ISLOCK, LOCKUSER, LOCKTIME, GOODSOUTFEEAP, ARFEE, APFEE, INSPECTIONNO, CLIENTGID,
                     CUSTOMNO, CORPID, CLIENTNAMEOLD, OLDCUSTFEEDATE, CLIENTBSNO, ARCLIENT, INGIDNEW, TOTALNO, REMARK2, VALIDDATE, CLIENTCODE, CHARGEUNIT,
                     CUSTOMERNAME, DODATE, STORAGECODE, STORAGENAME,TOTALNO,CORPID from wms_out where GID=@p0 ";
                    SqlDataReader sdrwoin = SqlHelper.ExecuteQueryReader(tran, CommandType.Text, strSQL, ToStringParameters(wmsin.GID.ToString().Trim()));
                    while (sdrwoin.Read())
                    {
                        if (sdrwoin["GID"] != null && sdrwoin["GID"].ToString() != "") { woin.GID = sdrwoin["GID"].ToString(); }
                        woin.GID = sdrwoin["GID"].ToString();
                        woin.AREACODE = sdrwoin["AREACODE"].ToString();
                        woin.AREANAME = sdrwoin["AREANAME"].ToString();
                        woin.GOODSCODE = sdrwoin["GOODSCODE"].ToString();
                        woin.GOODSNAME = sdrwoin["GOODSNAME"].ToString();
                        woin.GOODSTYPE = sdrwoin["GOODSTYPE"].ToString();
                        woin.GOODSMODEL = sdrwoin["GOODSMODEL"].ToString();
                        woin.GOODSSTANDARD = sdrwoin["GOODSSTANDARD"].ToString();
                        woin.GOODSPACK = sdrwoin["GOODSPACK"].ToString();
                        if (sdrwoin["GOODSPFSL"].ToString() != "")
                        { woin.GOODSPFSL = decimal.Parse(sdrwoin["GOODSPFSL"].ToString()); }
                        if (sdrwoin["GOODSOUTFEE"].ToString() != "")
                        { woin.GOODSOUTFEE = decimal.Parse(sdrwoin["GOODSOUTFEE"].ToString()); }
                        woin.ASSOCIATEDNO = sdrwoin["ASSOCIATEDNO"].ToString();
                        woin.TRUCKNO = sdrwoin["TRUCKNO"].ToString();
                        woin.TOTALNO = sdrwoin["TOTALNO"].ToString();
                        woin.REMARK = sdrwoin["REMARK"].ToString();
                        // Bit columns arrive as text and are accepted as "1" or "true" in any
                        // case; any other non-empty text means false, and an empty value leaves
                        // the default.
                        if (sdrwoin["ISDELETE"].ToString() != "")
                        {
                            if (sdrwoin["ISDELETE"].ToString() == "1" || sdrwoin["ISDELETE"].ToString().ToLower() == "true")
                            {
                                woin.ISDELETE = true;
                            }
                            else { woin.ISDELETE = false; }
                        }

                        if (sdrwoin["DELETETIME"].ToString() != "")
                        { woin.DELETETIME = DateTime.Parse(sdrwoin["DELETETIME"].ToString()); }
                        woin.DELETEUSER = sdrwoin["DELETEUSER"].ToString();
                        woin.CREATEUSER = sdrwoin["CREATEUSER"].ToString();
                        if (sdrwoin["CREATETIME"].ToString() != "")
                        { woin.CREATETIME = DateTime.Parse(sdrwoin["CREATETIME"].ToString()); }
                        woin.MODIFIEDUSER = sdrwoin["MODIFIEDUSER"].ToString();
                        if (sdrwoin["MODIFIEDTIME"].ToString() != "")
                        { woin.MODIFIEDTIME = DateTime.Parse(sdrwoin["MODIFIEDTIME"].ToString()); }
                        if (sdrwoin["GOODSPACKPFSL"].ToString() != "")
                        { woin.GOODSPACKPFSL = decimal.Parse(sdrwoin["GOODSPACKPFSL"].ToString()); }
                        woin.BSNO = sdrwoin["BSNO"].ToString();
                        woin.TRUCKNAME = sdrwoin["TRUCKNAME"].ToString();
                        woin.WMSOP = sdrwoin["WMSOP"].ToString();
                        woin.STOREMAN = sdrwoin["STOREMAN"].ToString();
                        if (sdrwoin["ISLOCK"].ToString() != "")
                        {
                            if (sdrwoin["ISLOCK"].ToString() == "1" || sdrwoin["ISLOCK"].ToString().ToLower() == "true")
                            {
                                woin.ISLOCK = true;
                            }
                            else { woin.ISLOCK = false; }
                        }
                        woin.LOCKUSER = sdrwoin["LOCKUSER"].ToString();
                        if (sdrwoin["LOCKTIME"].ToString() != "")
                        { woin.LOCKTIME = DateTime.Parse(sdrwoin["LOCKTIME"].ToString()); }
                        if (sdrwoin["GOODSOUTFEEAP"].ToString() != "")
                        { woin.GOODSOUTFEEAP = decimal.Parse(sdrwoin["GOODSOUTFEEAP"].ToString()); }
                        if (sdrwoin["ARFEE"].ToString() != "")
                        { woin.ARFEE = decimal.Parse(sdrwoin["ARFEE"].ToString()); }
                        if (sdrwoin["APFEE"].ToString() != "")
                        { woin.APFEE = decimal.Parse(sdrwoin["APFEE"].ToString()); }
                        woin.INSPECTIONNO = sdrwoin["INSPECTIONNO"].ToString();
                        woin.CLIENTGID = sdrwoin["CLIENTGID"].ToString();
                        woin.CUSTOMNO = sdrwoin["CUSTOMNO"].ToString();
                        woin.CORPID = sdrwoin["CORPID"].ToString();
                        woin.CLIENTNAMEOLD = sdrwoin["CLIENTNAMEOLD"].ToString();
                        if (sdrwoin["OLDCUSTFEEDATE"].ToString() != "")
                        { woin.OLDCUSTFEEDATE = DateTime.Parse(sdrwoin["OLDCUSTFEEDATE"].ToString()); }
                        woin.CLIENTBSNO = sdrwoin["CLIENTBSNO"].ToString();
                        woin.ARCLIENT = sdrwoin["ARCLIENT"].ToString();
                        woin.INGIDNEW = sdrwoin["INGIDNEW"].ToString();
                        woin.TOTALNO = sdrwoin["TOTALNO"].ToString();
                        woin.REMARK2 = sdrwoin["REMARK2"].ToString();
                        if (sdrwoin["VALIDDATE"].ToString() != "")
                        { woin.VALIDDATE = DateTime.Parse(sdrwoin["VALIDDATE"].ToString()); }
                        woin.CLIENTCODE = sdrwoin["CLIENTCODE"].ToString();
                        woin.CHARGEUNIT = sdrwoin["CHARGEUNIT"].ToString();
                        woin.CUSTOMERNAME = sdrwoin["CUSTOMERNAME"].ToString();
                        if (sdrwoin["DODATE"].ToString() != "")
                        { woin.DODATE = DateTime.Parse(sdrwoin["DODATE"].ToString()); }
                        woin.STORAGECODE = sdrwoin["STORAGECODE"].ToString();
                        woin.STORAGENAME = sdrwoin["STORAGENAME"].ToString();
                        woin.CORPID = sdrwoin["CORPID"].ToString();
                    }
                    sdrwoin.Close();
                    sdrwoin.Dispose();

                    //入库单GID
                    wmse.GID = tl;
                    #region 4.8 入库单号
                    #region 变量
                    string strWMSNO = "";//入库单号
                    string yearno1 = "";
                    string comno1 = "";
                    string deptno1 = "";
                    string tableno1 = "";
                    string wmsbsno1 = "";
                    string lastno1 = "";//已有的最大单号
                    int autono1 = 0;//自动编号长度
                    int countbl1 = 0;//编号
                    #endregion

                    // This is the same numbering routine for the inbound header number, with two
                    // differences: the BANKSHEAD lookup runs through tran, and the highest
                    // existing number is read from wms.WMSNO.
                    DataSet dscodeRule1 = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='入库单号' and RULETYPE=3");

                    if (dscodeRule1 != null)
                    {
                        if (dscodeRule1.Tables[0].Rows.Count > 0)
                        {
                            if (dscodeRule1.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                            {
                                getCodeRuleEnabled("入库单号", "WMSNO");
                                //根据年份提取
                                if (dscodeRule1.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                                {
                                    if (dscodeRule1.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                    {
                                        strWMSNO = "";
                                    }
                                    DateTime dt = (DateTime)Convert.ToDateTime(dscodeRule1.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                                    if (dscodeRule1.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))//是否按月清零
                                    {
                                        #region
                                        if (dscodeRule1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                        {
                                            yearno1 = dt.ToString("yyyy") + dt.ToString("MM");
                                        }
                                        else if (dscodeRule1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                        {
                                            yearno1 = dt.ToString("yy") + dt.ToString("MM");
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        #region
                                        if (dscodeRule1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                        {
                                            yearno1 = dt.ToString("yyyy");
                                        }
                                        else if (dscodeRule1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                        {
                                            yearno1 = dt.ToString("yy");
                                        }
                                        #endregion
                                    }

                                }
                                else if (dscodeRule1.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                                {
                                    DateTime dt = (DateTime)Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));

                                    if (dscodeRule1.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))//是否按月清零
                                    {
                                        #region
                                        if (dscodeRule1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                        {
                                            yearno1 = dt.ToString("yyyy") + dt.ToString("MM");
                                        }
                                        else if (dscodeRule1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                        {
                                            yearno1 = dt.ToString("yy") + dt.ToString("MM");
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        #region
                                        if (dscodeRule1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                        {
                                            yearno1 = dt.ToString("yyyy");
                                        }
                                        else if (dscodeRule1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                        {
                                            yearno1 = dt.ToString("yy");
                                        }
                                        #endregion
                                    }
                                }

                                //根据公司提取
                                if (dscodeRule1.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                                {
                                    comno1 = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                }

                                //根据部门提取
                                if (dscodeRule1.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                                {
                                    deptno1 = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                }
                                tableno1 = dscodeRule1.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                tableno1 = tableno1.Replace("《COMPANY》", comno1);
                                tableno1 = tableno1.Replace("《DEPT》", deptno1);

                                if (dscodeRule1.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                                {
                                    autono1 = 0;
                                }
                                else
                                {
                                    autono1 = int.Parse(dscodeRule1.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                                }

                                wmsbsno1 = tableno1 + yearno1;
                                string banksead = "";
                                //格式化入库单号
                                //取编码id头部字符串
                                strSQL = "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'";
                                DataSet ds = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, strSQL, null);
                                if (ds != null)
                                {
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        banksead = ds.Tables[0].Rows[0]["BANKSHEAD"].ToString().Trim();
                                    }
                                }
                                wmsbsno1 = banksead + wmsbsno1;
                                // The maximum is read through tran with descending text order on
                                // WMSNO, using the same strip, increment and pad steps as the
                                // detail numbers.
                                strSQL = "select top 1 WMSNO from [wms] where WMSNO like '" + wmsbsno1.Trim() + "%' order by WMSNO DESC";
                                ds = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, strSQL, null);
                                if (ds != null)
                                {
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        lastno1 = ds.Tables[0].Rows[0]["WMSNO"].ToString().Trim();
                                    }
                                }
                                if (lastno1 == "")
                                {
                                    lastno1 = "1";
                                }
                                else
                                {
                                    lastno1 = lastno1.Replace(wmsbsno1.Trim(), "");
                                    countbl1 = int.Parse(lastno1.Trim());
                                    countbl1++;
                                    lastno1 = countbl1.ToString();
                                }
                                int difflen = autono1 - lastno1.Length;
                                for (int i1 = 1; i1 <= difflen; i1++)
                                {
                                    lastno1 = "0" + lastno1;
                                }
                                wmsbsno1 = wmsbsno1 + lastno1;
                                strWMSNO = wmsbsno1;
                            }
                        }
                    }

                    // The new header number stays empty when the 入库单号 rule is missing or disabled.
                    wmse.WMSNO = strWMSNO;//入库单号
                    #endregion

                    // The receiving customer comes from h_outcustomer and the old owner is the
                    // outbound header's customer, so CUSTOMERNAME and CLIENTNAMEOLD describe the
                    // two sides of the transfer.
                    wmse.CUSTOMERNAME = h_outcustomer.Value.ToString().Trim();
                    wmse.WMSOP = strShowName.Trim();
                    wmse.STOREMAN = strShowName.Trim();
                    wmse.MODIFIEDUSER = strUserID;
                    wmse.WMSDATE = woin.DODATE;
                    // The new owner's billing starts the day after the old customer's fee end date
                    // typed on the page. An end of day N gives a start of day N+1. A blank or
                    // unparsable value throws and rolls back.
                    wmse.STARTBILLINGDATE = DateTime.Parse(txt_oldcustFeeDate.Value.Trim()).AddDays(1);
                    // The free storage period is the count returned by GetDaysCount between the
                    // outbound date and the old customer's fee date. Zero or a negative count
                    // leaves it at 0.
                    int cf = wda.GetDaysCount("day", woin.DODATE.ToString(), wmsin.OLDCUSTFEEDATE.ToString().Trim());
                    wmse.FREESTORAGEPERIOD = 0;
                    if (cf > 0)
                    {
                        wmse.FREESTORAGEPERIOD = cf;
                    }
                    // Received, stock and actual quantities all equal the summed outbound
                    // quantities, so the new header starts with exactly the stock that left the
                    // source.
                    wmse.GOODSPACK = woin.GOODSPACKPFSL;
                    wmse.GOODSPACKSTOCK = woin.GOODSPACKPFSL;
                    wmse.GOODSPACKACTUAL = woin.GOODSPACKPFSL;
                    wmse.GOODSRKSL = woin.GOODSPFSL;
                    wmse.GOODSSTOCK = woin.GOODSPFSL;
                    wmse.GOODSRKSLACTUAL = woin.GOODSPFSL;
                    // Receivable and payable start at zero. The header is unlocked but records the
                    // current user as LOCKUSER, and ARCLIENT and TRUCKNAME are cleared instead of
                    // being copied from the source.
                    wmse.ARFEE = new Decimal(0);
                    wmse.APFEE = new Decimal(0);
                    wmse.CLIENTNAMEOLD = woin.CUSTOMERNAME;
                    wmse.ISLOCK = false;
                    wmse.LOCKUSER = strUserID;
                    wmse.CUSTOMNO = woin.CUSTOMNO;
                    wmse.ARCLIENT = "";
                    wmse.TRUCKNAME = "";
                    wmse.ISCHANGE = true;
                    wmse.CORPID = strCompanyID;

                    //插入入库单
                    SqlParameter[] sym = new SqlParameter[] { 
                                                    new SqlParameter("@GID",SqlDbType.VarChar,36),//GID
                                                    new SqlParameter("@WMSNO", SqlDbType.VarChar,100),//入库单号         
                                                    new SqlParameter("@WMSDATE", SqlDbType.DateTime),//入库日期
                                                    new SqlParameter("@CUSTOMERNAME",SqlDbType.VarChar,20),//客户名称
                                                    new SqlParameter("@WMSOP",SqlDbType.VarChar,10),
                                                    new SqlParameter("@STOREMAN",SqlDbType.VarChar,10),
                                                    new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
                                                    new SqlParameter("@TRUCKNAME", SqlDbType.VarChar, 20),//车号
                                                    new SqlParameter("@GOODSPACK",SqlDbType.Decimal,9),//入库件数
                                                    new SqlParameter("@GOODSPACKSTOCK",SqlDbType.Decimal,9),//总库存件数
                                                    new SqlParameter("@GOODSRKSL",SqlDbType.Decimal,9),//总入数量
                                                    new SqlParameter("@GOODSSTOCK",SqlDbType.Decimal,9),//总库存量
                                                    new SqlParameter("@ARFEE",SqlDbType.Decimal,9),//应收发生额             
                                                    new SqlParameter("@APFEE",SqlDbType.Decimal,9),//应付发生额
                                                    new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar, 100),//关联号                    
                                                    new SqlParameter("@BLNO",SqlDbType.VarChar, 100),//提单号                      
                                                    new SqlParameter("@FREESTORAGEPERIOD",SqlDbType.Int, 4),//免仓期           
                                                    new SqlParameter("@CONTRACTNO", SqlDbType.VarChar,100),//合同号                
                                                    new SqlParameter("@GOODSNAME", SqlDbType.VarChar,100),//商品名称            
                                                    new SqlParameter("@GOODSMODEL", SqlDbType.VarChar,100),//规格型号              
                                                    new SqlParameter("@CLIENTCODEOLD",SqlDbType.VarChar,20),//老客户代码                    
                                                    new SqlParameter("@CLIENTNAMEOLD",SqlDbType.VarChar,20),//老客户名称         
                                                    new SqlParameter("@STORAGENAME",SqlDbType.VarChar,20),//存储地点(名称)        
                                                    new SqlParameter("@CHARGEUNIT",SqlDbType.VarChar,10), //计费单位          
                                                    new SqlParameter("@ISLOCK",SqlDbType.Bit),//锁定      
                                                    new SqlParameter("@LOCKUSER", SqlDbType.VarChar,36),//锁定人             
                                                    new SqlParameter("@STARTBILLINGDATE",SqlDbType.DateTime),//起始计费日期 
                                                    new SqlParameter("@CUSTOMNO", SqlDbType.VarChar,30),//报关单号
                                                    new SqlParameter("@CUSTNO", SqlDbType.VarChar,30),//资料编号
                                                    new SqlParameter("@GOODSSTANDARD", SqlDbType.VarChar,100),//商品尺寸
                                                    new SqlParameter("@ARCLIENT", SqlDbType.VarChar,20),//应收客户名称
                                                    new SqlParameter("@ISCHANGE", SqlDbType.Bit),//是否货权转移
                                                    new SqlParameter("@FREESTORAGEPERIODAP",SqlDbType.Int, 4),//免仓期           
                                                    new SqlParameter("@STARTBILLINGDATEAP",SqlDbType.DateTime),//起始计费日期
                                                    new SqlParameter("@CORPID",SqlDbType.VarChar, 36),//公司ID
                                                    new SqlParameter("@BZTCHNO",SqlDbType.VarChar, 100),
                                                    new SqlParameter("@CREATEUSER",SqlDbType.VarChar, 36),//创建者
                                                    };
                    // Values are assigned by array index, so each index must stay aligned with the
                    // parameter built at that position; the SQL refers to them by name, so the
                    // column order there does not need to match.
                    sym[0].Value = wmse.GID;
                    sym[1].Value = wmse.WMSNO;
                    sym[2].Value = wmse.WMSDATE;
                    sym[3].Value = wmse.CUSTOMERNAME;
                    sym[4].Value = wmse.WMSOP;
                    sym[5].Value = wmse.STOREMAN;
                    sym[6].Value = wmse.MODIFIEDUSER;
                    sym[7].Value = wmse.TRUCKNAME;
                    sym[8].Value = wmse.GOODSPACK;
                    sym[9].Value = wmse.GOODSPACKSTOCK;
                    sym[10].Value = wmse.GOODSRKSL;
                    sym[11].Value = wmse.GOODSSTOCK;
                    sym[12].Value = wmse.ARFEE;
                    sym[13].Value = wmse.APFEE;
                    sym[14].Value = wmse.ASSOCIATEDNO;
                    sym[15].Value = wmse.BLNO;
                    sym[16].Value = wmse.FREESTORAGEPERIOD;
                    sym[17].Value = wmse.CONTRACTNO;
                    sym[18].Value = wmse.GOODSNAME;
                    sym[19].Value = wmse.GOODSMODEL;
                    sym[20].Value = wmse.CLIENTCODEOLD;
                    sym[21].Value = wmse.CLIENTNAMEOLD;
                    sym[22].Value = wmse.STORAGENAME;
                    sym[23].Value = wmse.CHARGEUNIT;
                    sym[24].Value = wmse.ISLOCK;
                    sym[25].Value = wmse.LOCKUSER;
                    sym[26].Value = wmse.STARTBILLINGDATE;
                    sym[27].Value = wmse.CUSTOMNO;
                    sym[28].Value = wmse.CUSTNO;
                    sym[29].Value = wmse.GOODSSTANDARD;
                    sym[30].Value = wmse.ARCLIENT;
                    sym[31].Value = wmse.ISCHANGE;
                    sym[32].Value = wmse.FREESTORAGEPERIODAP;
                    sym[33].Value = wmse.STARTBILLINGDATEAP;
                    sym[34].Value = wmse.CORPID;
                    sym[35].Value = wmse.BZTCHNO;
                    sym[36].Value = wmse.CREATEUSER;

                    // Delete, modify and lock times are filled with getdate(), ISDELETE is 0 and
                    // DELETEUSER is empty; the rest comes from the named parameters.
                    strSQL = "insert into wms(GID,WMSNO,WMSDATE,CUSTOMERNAME,WMSOP,STOREMAN,MODIFIEDUSER,"
                    + "MODIFIEDTIME,ISDELETE,DELETEUSER,DELETETIME,TRUCKNAME,GOODSPACK,GOODSPACKSTOCK,GOODSRKSL,GOODSSTOCK,ARFEE,APFEE,ASSOCIATEDNO,"
                    + "BLNO,FREESTORAGEPERIOD,CONTRACTNO,GOODSNAME,GOODSMODEL,CLIENTCODEOLD,CLIENTNAMEOLD,STORAGENAME,CHARGEUNIT,ISLOCK,LOCKUSER,LOCKTIME,"
                    + "STARTBILLINGDATE,CUSTOMNO,CUSTNO,GOODSSTANDARD,ARCLIENT,ISCHANGE,FREESTORAGEPERIODAP,STARTBILLINGDATEAP,CORPID,BZTCHNO,"
                    + "CREATEUSER,CREATETIME) values (@GID,@WMSNO,@WMSDATE,@CUSTOMERNAME,@WMSOP,@STOREMAN,@MODIFIEDUSER,getdate(),0,'',getdate(),@TRUCKNAME,@GOODSPACK,@GOODSPACKSTOCK,@GOODSRKSL,@GOODSSTOCK,@ARFEE,@APFEE,@ASSOCIATEDNO,"
                    + "@BLNO,@FREESTORAGEPERIOD,@CONTRACTNO,@GOODSNAME,@GOODSMODEL,@CLIENTCODEOLD,@CLIENTNAMEOLD,@STORAGENAME,@CHARGEUNIT,@ISLOCK,@LOCKUSER,getdate()"
                    + ",@STARTBILLINGDATE,@CUSTOMNO,@CUSTNO,@GOODSSTANDARD,@ARCLIENT,@ISCHANGE,@FREESTORAGEPERIODAP,@STARTBILLINGDATEAP,@CORPID,@BZTCHNO,"
                    + "@CREATEUSER,getdate())";

                    // The new inbound header must insert exactly one row; otherwise the whole
                    // transfer, including the outbound side, is rolled back with -9.
                    iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, sym);
                    if (iresult != 1)
                    {
                        tran.Rollback();
                        i = -9;
                        Clearh();
                        return i;
                    }


                    // intno numbers the new inbound details from 1 in list order and is written as
                    // LINENUM.
                    int intno = 0;
                    //循环处理
                    foreach (WmsOutDetailEntity item in list_details)
                    {
                        WmsOutDetailEntity wde = item;
                        intno++;
                        // A fresh entity per detail keeps fields read for one source row from
                        // leaking into the next when a column is NULL.
                        wmsinde = new WmsInEntity();

                        #region new
                        //1.查询入库明细----新数据
                        strSQL = @"select top 1 GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,DODATE,
STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,
GOODSSTOCK,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,
FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,
GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,CORPID,LINENUM from wms_in where gid=@p0 and ISDELETE=0";

                        // The source inbound detail is read through tran by the same INBSNO whose
                        // stock was lowered, so it is not found if it was deleted meanwhile; the
                        // entity then keeps its defaults.
                        SqlDataReader sdr = SqlHelper.ExecuteQueryReader(tran, CommandType.Text, strSQL, ToStringParameters(wde.INBSNO.ToString().Trim()));
                        while (sdr.Read())
                        {
                            if (!sdr.IsDBNull(0)) { wmsinde.GID = sdr.GetString(0); }
                            if (!sdr.IsDBNull(1)) { wmsinde.ASSOCIATEDNO = sdr.GetString(1); }
                            if (!sdr.IsDBNull(2)) { wmsinde.BLNO = sdr.GetString(2); }
                            if (!sdr.IsDBNull(3)) { wmsinde.CONTRACTNO = sdr.GetString(3); }
                            if (!sdr.IsDBNull(4)) { wmsinde.CNTRNO = sdr.GetString(4); }
                            if (!sdr.IsDBNull(5)) { wmsinde.SEALNO = sdr.GetString(5); }
                            if (!sdr.IsDBNull(6)) { wmsinde.BSNO = sdr.GetString(6); }
                            if (!sdr.IsDBNull(7)) { wmsinde.CLIENTCODE = sdr.GetString(7); }
                            if (!sdr.IsDBNull(8)) { wmsinde.CLIENTNAME = sdr.GetString(8); }
                            if (!sdr.IsDBNull(9)) { wmsinde.DODATE = sdr.GetDateTime(9); }
                            if (!sdr.IsDBNull(10)) { wmsinde.STORAGECODE = sdr.GetString(10); }
                            if (!sdr.IsDBNull(11)) { wmsinde.STORAGENAME = sdr.GetString(11); }
                            if (!sdr.IsDBNull(12)) { wmsinde.AREACODE = sdr.GetString(12); }
                            if (!sdr.IsDBNull(13)) { wmsinde.AREANAME = sdr.GetString(13); }
                            if (!sdr.IsDBNull(14)) { wmsinde.GOODSCODE = sdr.GetString(14); }
                            if (!sdr.IsDBNull(15)) { wmsinde.GOODSNAME = sdr.GetString(15); }
                            if (!sdr.IsDBNull(16)) { wmsinde.GOODSTYPE = sdr.GetString(16); }
                            if (!sdr.IsDBNull(17)) { wmsinde.GOODSMODEL = sdr.GetString(17); }
                            if (!sdr.IsDBNull(18)) { wmsinde.GOODSSTANDARD = sdr.GetString(18); }
                            if (!sdr.IsDBNull(19)) { wmsinde.GOODSPACK = sdr.GetDecimal(19); }
                            if (!sdr.IsDBNull(20)) { wmsinde.CHARGEUNIT = sdr.GetString(20); }
                            if (!sdr.IsDBNull(21)) { wmsinde.GOODSRKSL = sdr.GetDecimal(21); }
                            if (!sdr.IsDBNull(22)) { wmsinde.GOODSSTOCK = sdr.GetDecimal(22); }
                            if (!sdr.IsDBNull(23)) { wmsinde.ISLOCK = sdr.GetBoolean(23); }
                            if (!sdr.IsDBNull(24)) { wmsinde.LOCKTIME = sdr.GetDateTime(24); }
                            if (!sdr.IsDBNull(25)) { wmsinde.LOCKUSER = sdr.GetString(25); }
                            if (!sdr.IsDBNull(26)) { wmsinde.ISDELETE = sdr.GetBoolean(26); }
                            if (!sdr.IsDBNull(27)) { wmsinde.DELETETIME = sdr.GetDateTime(27); }
                            if (!sdr.IsDBNull(28)) { wmsinde.DELETEUSER = sdr.GetString(28); }
                            if (!sdr.IsDBNull(29)) { wmsinde.CREATEUSER = sdr.GetString(29); }
                            if (!sdr.IsDBNull(30)) { wmsinde.CREATETIME = sdr.GetDateTime(30); }
                            if (!sdr.IsDBNull(31)) { wmsinde.MODIFIEDUSER = sdr.GetString(31); }
                            if (!sdr.IsDBNull(32)) { wmsinde.MODIFIEDTIME = sdr.GetDateTime(32); }
                            if (!sdr.IsDBNull(33)) { wmsinde.REMARK = sdr.GetString(33); }
                            if (!sdr.IsDBNull(34)) { wmsinde.FREESTORAGEPERIOD = sdr.GetInt32(34); }
                            if (!sdr.IsDBNull(35)) { wmsinde.GOODSPACKSTOCK = sdr.GetDecimal(35); }
                            if (!sdr.IsDBNull(36)) { wmsinde.GOODSKGS = sdr.GetDecimal(36); }
                            if (!sdr.IsDBNull(37)) { wmsinde.CLIENTCODEOLD = sdr.GetString(37); }
                            if (!sdr.IsDBNull(38)) { wmsinde.CLIENTNAMEOLD = sdr.GetString(38); }
                            if (!sdr.IsDBNull(39)) { wmsinde.KINDPKGS = sdr.GetString(39); }
                            if (!sdr.IsDBNull(40)) { wmsinde.ARFEE = sdr.GetDecimal(40); }
                            if (!sdr.IsDBNull(41)) { wmsinde.APFEE = sdr.GetDecimal(41); }
                            if (!sdr.IsDBNull(42)) { wmsinde.CTNALL = sdr.GetString(42); }
                            if (!sdr.IsDBNull(43)) { wmsinde.GOODSTHICKNESS = sdr.GetDecimal(43); }
                            if (!sdr.IsDBNull(44)) { wmsinde.GOODSWIDTH = sdr.GetDecimal(44); }
                            if (!sdr.IsDBNull(45)) { wmsinde.GOODSLENGTH = sdr.GetDecimal(45); }
                            if (!sdr.IsDBNull(46)) { wmsinde.GOODSSLICE = sdr.GetDecimal(46); }
                            if (!sdr.IsDBNull(47)) { wmsinde.GOODSGRADE = sdr.GetString(47); }
                            if (!sdr.IsDBNull(48)) { wmsinde.STACKLOCATION = sdr.GetString(48); }
                            if (!sdr.IsDBNull(49)) { wmsinde.CORPID = sdr.GetString(49); }
                            if (!sdr.IsDBNull(50)) { wmsinde.LINENUM = sdr.GetInt32(50); }
                        }
                        sdr.Close();
                        sdr.Dispose();

                        #endregion

                        // The copy gets its own GID and is attached to the new header through
                        // ASSOCIATEDNO. Physical attributes read from the source row, such as
                        // container, seal, dimensions, grade and stack location, are kept.
                        wmsinde.GID = System.Guid.NewGuid().ToString();
                        wmsinde.ASSOCIATEDNO = wmse.GID;
                        //生成明细入库单号
                        #region 4.6 明细入库单号
                        #region 变量
                        string strINBSNO = "";//入库明细单号
                        string yearno2 = "";
                        string comno2 = "";
                        string deptno2 = "";
                        string tableno2 = "";
                        string wmsbsno2 = "";
                        string lastno2 = "";//已有的最大单号
                        int autono2 = 0;//自动编号长度
                        int countbl2 = 0;//编号
                        #endregion

                        // The inbound detail numbers use the same routine with the 入库明细单号 rule
                        // against wms_in.BSNO. The maximum is read through tran, so details
                        // inserted on earlier passes count and numbers rise by one per detail.
                        DataSet dscodeRule2 = T_ALL_DA.GetAllSQL("select *,getdate() DODATE  from code_rule where RULENAME='入库明细单号' and RULETYPE=3");

                        if (dscodeRule2 != null)
                        {
                            if (dscodeRule2.Tables[0].Rows.Count > 0)
                            {
                                if (dscodeRule2.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                                {
                                    getCodeRuleEnabled("入库明细单号", "BSNO");
                                    //根据年份提取
                                    if (dscodeRule2.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                                    {
                                        if (dscodeRule2.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                        {
                                            strINBSNO = "";
                                        }
                                        DateTime dt = (DateTime)Convert.ToDateTime(dscodeRule2.Tables[0].Rows[0]["DODATE"].ToString().Trim());

                                        if (dscodeRule2.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))//是否按月清零
                                        {
                                            #region
                                            if (dscodeRule2.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                            {
                                                yearno2 = dt.ToString("yyyy") + dt.ToString("MM");
                                            }
                                            else if (dscodeRule2.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                            {
                                                yearno2 = dt.ToString("yy") + dt.ToString("MM");
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            #region
                                            if (dscodeRule2.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                            {
                                                yearno2 = dt.ToString("yyyy");
                                            }
                                            else if (dscodeRule2.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                            {
                                                yearno2 = dt.ToString("yy");
                                            }
                                            #endregion
                                        }

                                    }
                                    else if (dscodeRule2.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                                    {
                                        DateTime dt = (DateTime)Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));

                                        if (dscodeRule2.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))//是否按月清零
                                        {
                                            #region
                                            if (dscodeRule2.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                            {
                                                yearno2 = dt.ToString("yyyy") + dt.ToString("MM");
                                            }
                                            else if (dscodeRule2.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                            {
                                                yearno2 = dt.ToString("yy") + dt.ToString("MM");
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            #region
                                            if (dscodeRule2.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")//4位年份
                                            {
                                                yearno2 = dt.ToString("yyyy");
                                            }
                                            else if (dscodeRule2.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") //2位年份
                                            {
                                                yearno2 = dt.ToString("yy");
                                            }
                                            #endregion
                                        }
                                    }

                                    //根据公司提取
                                    if (dscodeRule2.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                                    {
                                        comno2 = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                    }

                                    //根据部门提取
                                    if (dscodeRule2.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                                    {
                                        deptno2 = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID + "')");
                                    }
                                    tableno2 = dscodeRule2.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                    tableno2 = tableno2.Replace("《COMPANY》", comno2);
                                    tableno2 = tableno2.Replace("《DEPT》", deptno2);

                                    if (dscodeRule2.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                                    {
                                        autono2 = 0;
                                    }
                                    else
                                    {
                                        autono2 = int.Parse(dscodeRule2.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                                    }

                                    wmsbsno2 = tableno2 + yearno2;
                                    string banksead = "";
                                    //格式化入库明细单号
                                    //取编码id头部字符串
                                    strSQL = "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'";
                                    DataSet ds = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, strSQL, null);
                                    if (ds != null)
                                    {
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            banksead = ds.Tables[0].Rows[0]["BANKSHEAD"].ToString().Trim();
                                        }
                                    }
                                    wmsbsno2 = banksead + wmsbsno2;
                                    strSQL = "select top 1 BSNO from [wms_in] where BSNO like '" + wmsbsno2.Trim() + "%' order by BSNO DESC";
                                    ds = SqlHelper.ExecuteQueryDataset(tran, CommandType.Text, strSQL, null);
                                    if (ds != null)
                                    {
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            lastno2 = ds.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                        }
                                    }
                                    if (lastno2 == "")
                                    {
                                        lastno2 = "1";
                                    }
                                    else
                                    {
                                        lastno2 = lastno2.Replace(wmsbsno2.Trim(), "");
                                        countbl2 = int.Parse(lastno2.Trim());
                                        countbl2++;
                                        lastno2 = countbl2.ToString();
                                    }
                                    int difflen = autono2 - lastno2.Length;
                                    for (int i1 = 1; i1 <= difflen; i1++)
                                    {
                                        lastno2 = "0" + lastno2;
                                    }
                                    wmsbsno2 = wmsbsno2 + lastno2;
                                    strINBSNO = wmsbsno2;
                                }
                            }
                        }
                        #endregion
                        // Quantities come from the outbound detail, so each new inbound detail
                        // holds exactly what left its source. The date is the outbound date, and
                        // CLIENTNAMEOLD is the outbound detail's customer.
                        wmsinde.BSNO = strINBSNO;
                        wmsinde.DODATE = woin.DODATE;
                        wmsinde.CLIENTNAME = h_outcustomer.Value.ToString().Trim();
                        wmsinde.GOODSRKSL = wde.GOODSPFSL;
                        wmsinde.GOODSSTOCK = wde.GOODSPFSL;
                        wmsinde.GOODSPACK = wde.GOODSPACKPFSL;
                        wmsinde.GOODSPACKSTOCK = wde.GOODSPACKPFSL;
                        // Remark, creator, lock user and the ISCHANGE flag are fixed for every
                        // transferred detail. ARFEE and APFEE start at zero and the row is
                        // unlocked.
                        wmsinde.REMARK = "货权转移";
                        wmsinde.CREATEUSER = strUserID;
                        wmsinde.MODIFIEDUSER = strUserID;
                        wmsinde.CLIENTNAMEOLD = wde.CUSTOMERNAME;
                        wmsinde.ARFEE = new Decimal(0);
                        wmsinde.APFEE = new Decimal(0);
                        wmsinde.ISLOCK = false;
                        wmsinde.LOCKUSER = strUserID;
                        wmsinde.ISCHANGE = true;
                        wmsinde.CORPID = strCompanyID;

                        //插入入库明细
                        SqlParameter[] sym2 = new SqlParameter[] { 
                                                    new SqlParameter("@GID",SqlDbType.VarChar,100),//GID
                                                    new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar,100),//入库GID          
                                                    new SqlParameter("@BLNO",SqlDbType.VarChar,30),//提单号
                                                    new SqlParameter("@CONTRACTNO",SqlDbType.VarChar,100),//合同号     
                                                    new SqlParameter("@CNTRNO",SqlDbType.VarChar,30),//整柜号
                                                    new SqlParameter("@SEALNO",SqlDbType.VarChar,12),//硅条牌号     
                                                    new SqlParameter("@BSNO",SqlDbType.VarChar,100),//业务单号     
                                                    new SqlParameter("@CLIENTCODE",SqlDbType.VarChar,20),//客户代码     
                                                    new SqlParameter("@CLIENTNAME", SqlDbType.VarChar,20),//客户名称     
                                                    new SqlParameter("@STORAGECODE",SqlDbType.VarChar,50),//存储地点代码     
                                                    new SqlParameter("@STORAGENAME",SqlDbType.VarChar,100),//存储地点(名称)     
                                                    new SqlParameter("@AREACODE",SqlDbType.VarChar,50),//库区代码       
                                                    new SqlParameter("@AREANAME",SqlDbType.VarChar,100),//库区名称       
                                                    new SqlParameter("@GOODSCODE",SqlDbType.VarChar,50),//商品代码       
                                                    new SqlParameter("@GOODSNAME",SqlDbType.VarChar,100),//商品名称       
                                                    new SqlParameter("@GOODSTYPE",SqlDbType.VarChar,50),//类型(大类别)       
                                                    new SqlParameter("@GOODSMODEL",SqlDbType.VarChar,100),//规格型号(单件尺寸)        
                                                    new SqlParameter("@GOODSSTANDARD",SqlDbType.VarChar,100),//商品规格(单件重量)      
                                                    new SqlParameter("@GOODSPACK",SqlDbType.Decimal),//包装      
                                                    new SqlParameter("@CHARGEUNIT",SqlDbType.VarChar,10),//计费单位      
                                                    new SqlParameter("@GOODSRKSL",SqlDbType.Decimal),//入库总数量      
                                                    new SqlParameter("@GOODSSTOCK",SqlDbType.Decimal),//货物总库存      
                                                    new SqlParameter("@ISLOCK",SqlDbType.Bit),//锁定标记        
                                                    new SqlParameter("@LOCKUSER",SqlDbType.VarChar,36),//锁定人      
                                                    new SqlParameter("@ISDELETE",SqlDbType.Bit),//删除标记        
                                                    new SqlParameter("@DELETEUSER",SqlDbType.VarChar,36),//删除人        
                                                    new SqlParameter("@CREATEUSER",SqlDbType.VarChar,36),//创建人         
                                                    new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),//修改人      
                                                    new SqlParameter("@REMARK",SqlDbType.VarChar,1024),//备注        
                                                    new SqlParameter("@FREESTORAGEPERIOD",SqlDbType.Int),//免仓期      
                                                    new SqlParameter("@GOODSPACKSTOCK",SqlDbType.Decimal),//件数库存       
                                                    new SqlParameter("@GOODSKGS",SqlDbType.Decimal),//总重量       
                                                    new SqlParameter("@CLIENTCODEOLD",SqlDbType.VarChar,20),//原客户代码        
                                                    new SqlParameter("@CLIENTNAMEOLD",SqlDbType.VarChar,20),//原客户明        
                                                    new SqlParameter("@KINDPKGS",SqlDbType.VarChar,20),//包装方式 
                                                    new SqlParameter("@ARFEE",SqlDbType.Decimal),//应收发生额        
                                                    new SqlParameter("@APFEE",SqlDbType.Decimal), //应付发生额
                                                    new SqlParameter("@CTNALL",SqlDbType.VarChar,10),//柜量
                                                    new SqlParameter("@GOODSTHICKNESS",SqlDbType.Decimal,9),//长
                                                    new SqlParameter("@GOODSWIDTH",SqlDbType.Decimal,9),//宽
                                                    new SqlParameter("@GOODSLENGTH",SqlDbType.Decimal,9),//高
                                                    new SqlParameter("@GOODSSLICE",SqlDbType.Decimal,9), //片数
                                                    new SqlParameter("@GOODSGRADE",SqlDbType.VarChar,50),//牌号品名
                                                    new SqlParameter("@STACKLOCATION",SqlDbType.VarChar,50),//堆场储位
                                                    new SqlParameter("@ISCHANGE",SqlDbType.Bit),//是否货权转移
                                                    new SqlParameter("@CORPID",SqlDbType.VarChar,36),//公司ID
                                                    };
                        sym2[0].Value = wmsinde.GID;
                        sym2[1].Value = wmsinde.ASSOCIATEDNO;
                        sym2[2].Value = wmsinde.BLNO;
                        sym2[3].Value = wmsinde.CONTRACTNO;
                        sym2[4].Value = wmsinde.CNTRNO;
                        sym2[5].Value = wmsinde.SEALNO;
                        sym2[6].Value = wmsinde.BSNO;
                        sym2[7].Value = wmsinde.CLIENTCODE;
                        sym2[8].Value = wmsinde.CLIENTNAME;
                        sym2[9].Value = wmsinde.STORAGECODE;
                        sym2[10].Value = wmsinde.STORAGENAME;
                        sym2[11].Value = wmsinde.AREACODE;
                        sym2[12].Value = wmsinde.AREANAME;
                        sym2[13].Value = wmsinde.GOODSCODE;
                        sym2[14].Value = wmsinde.GOODSNAME;
                        sym2[15].Value = wmsinde.GOODSTYPE;
                        sym2[16].Value = wmsinde.GOODSMODEL;
                        sym2[17].Value = wmsinde.GOODSSTANDARD;
                        sym2[18].Value = wmsinde.GOODSPACK;
                        sym2[19].Value = wmsinde.CHARGEUNIT;
                        sym2[20].Value = wmsinde.GOODSRKSL;
                        sym2[21].Value = wmsinde.GOODSSTOCK;
                        sym2[22].Value = wmsinde.ISLOCK;
                        sym2[23].Value = wmsinde.LOCKUSER;
                        sym2[24].Value = wmsinde.ISDELETE;
                        sym2[25].Value = wmsinde.DELETEUSER;
                        sym2[26].Value = wmsinde.CREATEUSER;
                        sym2[27].Value = wmsinde.MODIFIEDUSER;
                        sym2[28].Value = wmsinde.REMARK;
                        // FREESTORAGEPERIOD is the source detail's own value, unlike the header,
                        // which uses the day count computed from the fee dates.
                        sym2[29].Value = wmsinde.FREESTORAGEPERIOD;
                        sym2[30].Value = wmsinde.GOODSPACKSTOCK;
                        sym2[31].Value = wmsinde.GOODSKGS;
                        sym2[32].Value = wmsinde.CLIENTCODEOLD;
                        sym2[33].Value = wmsinde.CLIENTNAMEOLD;
                        sym2[34].Value = wmsinde.KINDPKGS;
                        sym2[35].Value = wmsinde.ARFEE;
                        sym2[36].Value = wmsinde.APFEE;
                        sym2[37].Value = wmsinde.CTNALL;
                        sym2[38].Value = wmsinde.GOODSTHICKNESS;
                        sym2[39].Value = wmsinde.GOODSWIDTH;
                        sym2[40].Value = wmsinde.GOODSLENGTH;
                        sym2[41].Value = wmsinde.GOODSSLICE;
                        sym2[42].Value = wmsinde.GOODSGRADE;
                        sym2[43].Value = wmsinde.STACKLOCATION;
                        sym2[44].Value = wmsinde.ISCHANGE;
                        sym2[45].Value = wmsinde.CORPID;

                        // LINENUM is appended as the literal value of intno. Placeholders {0} and
                        // {1} take the optional DODATE column and its quoted value.
                        strSQL = "insert into wms_in(GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,"
                        + "{0}STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKUSER,ISDELETE,DELETEUSER,CREATEUSER,CREATETIME,"
                        + "MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,"
                        + "GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,ISCHANGE,CORPID,LINENUM) " +
                                                    " values(@GID,@ASSOCIATEDNO,@BLNO,@CONTRACTNO,@CNTRNO,@SEALNO,@BSNO,@CLIENTCODE,@CLIENTNAME,{1}@STORAGECODE,@STORAGENAME,@AREACODE,@AREANAME,@GOODSCODE,@GOODSNAME,@GOODSTYPE,@GOODSMODEL,@GOODSSTANDARD,@GOODSPACK,@CHARGEUNIT,@GOODSRKSL,@GOODSSTOCK,@ISLOCK,@LOCKUSER,@ISDELETE,@DELETEUSER,@CREATEUSER,getdate(),"
                        + "@MODIFIEDUSER,getdate(),@REMARK,@FREESTORAGEPERIOD,@GOODSPACKSTOCK,@GOODSKGS,@CLIENTCODEOLD,@CLIENTNAMEOLD,@KINDPKGS,@ARFEE,@APFEE,@CTNALL,"
                        + "@GOODSTHICKNESS,@GOODSWIDTH,@GOODSLENGTH,@GOODSSLICE,@GOODSGRADE,@STACKLOCATION,@ISCHANGE,@CORPID," + intno + ")";


                        // DODATE is only written when the outbound date is not MinValue. In that
                        // case it goes in as a quoted text literal; otherwise the column keeps its
                        // table default.
                        string strDOdate = (woin.DODATE.ToString().IndexOf("0001") > -1 ? "" : "'" + woin.DODATE.ToString() + "',");
                        string strDOdate2 = strDOdate.Equals("") ? "" : "DODATE,";
                        strSQL = string.Format(strSQL, strDOdate2, strDOdate);

                        // Each inbound detail insert must add one row, otherwise -9 with a full
                        // rollback.
                        iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, sym2);
                        if (iresult != 1)
                        {
                            tran.Rollback();
                            i = -9;
                            Clearh();
                            return i;
                        }
                    }


                    //插入费率
                    strSQL = "insert into wms_rate(" + "[GID],[FEEGRADE],[FEESCALE],[FEEPRICE],[FEEUNIT]," + "[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[REMARK]," + "[BSNO],[CUSTOMERNAME],[FEETYPE],[ENDBILLINGDATE],[ADDPRICE],[RATETYPE],[FEENAME],[ISCHANGE]" +
",[CAPPRICE])" + " select newid(),1,[FEESCALE],[FEEPRICE],[FEEUNIT]," + "[CREATEUSER],getdate(),[MODIFIEDUSER],getdate(),[REMARK]," + "@p0,@p1,[FEETYPE],[ENDBILLINGDATE]" + ",[ADDPRICE],[RATETYPE],[FEENAME],'True',CAPPRICE from wms_rate where FEETYPE=2 and BSNO=(select top 1 ASSOCIATEDNO from wms_in where gid=@p2)";

                    // Copies every FEETYPE 2 rate of the source header into new rows under BSNO tl
                    // for the receiving customer. Each copy gets a new id, FEEGRADE 1, fresh times
                    // and ISCHANGE 'True'. @p0 is tl, @p1 the new customer and @p2 the first
                    // detail's source id.
                    iresult = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, ToStringParameters(tl.Trim(), wmse.CUSTOMERNAME.ToString().Trim(), wmsingid.Trim()));
                    // Zero copied rows is accepted, since the source header may have no rates of
                    // that type; only a negative count counts as failure.
                    if (iresult < 0)
                    {
                        tran.Rollback();
                        i = -9;
                        Clearh();
                        return i;
                    }

                    // h_newcust takes the client name from the last inbound detail built, which is
                    // the receiving customer; h_IsSetRate is set to "1" for the page.
                    h_newcust.Value = wmsinde.CLIENTNAME;
                    h_IsSetRate.Value = "1";
                    i = 1;
                    // The commit happens before the reload script is registered, so that script is
                    // only emitted after the data is saved.
                    tran.Commit();

                    // The parent reload receives the outbound header GID, the 'addwmsout' tag, the
                    // new inbound header GID and the source header's ASSOCIATEDNO. Each value is
                    // JavaScript-string encoded before it goes into the script.
                    ClientScript.RegisterStartupScript(this.GetType(),
                                                       "key1",
                                                       "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(wmsin.GID.ToString().Trim()) + "','addwmsout','" + HttpUtility.JavaScriptStringEncode(wmse.GID.ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(wmse.ASSOCIATEDNO.ToString().Trim()) + "');</script>");//生成页面脚本   


                }
                catch (Exception ex)
                {
                    // Any exception, including parse errors and failures inside the helpers, rolls
                    // back and clears the page through Clearh, then is thrown again.
                    i = -1;
                    tran.Rollback();
                    i = -2;
                    Clearh();
                    throw ex;
                }
                finally
                {
                    // The finally block also runs after every early return inside the try, so
                    // CloseConnection is called on every exit path.
                    SqlHelper.CloseConnection();
                }
            }
            return i;

        }

        private static SqlParameter[] ToStringParameters(params object[] values)
        {
            SqlParameter[] parms = new SqlParameter[values.Length];
            for (int k = 0; k < values.Length; k++)
            {
                parms[k] = new SqlParameter("@p" + k, SqlDbType.VarChar);
                // A null becomes an empty string rather than DBNull. Every other value is sent as
                // its current-culture ToString text, leaving the database to convert dates,
                // decimals and booleans to the column types.
                parms[k].Value = values[k] == null ? "" : values[k].ToString();
            }
            return parms;
        }
        #endregion
    }
}
