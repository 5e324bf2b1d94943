/*
 * Builds and runs the SQL reads for settlement bills in ch_fee_settlement, their fee-detail lines
 * in ch_fee_do, and the open fees in ch_fee that can be settled, turning each result row into a
 * model object. Each public method assembles a SELECT in a StringBuilder and ANDs in the caller's
 * raw SQL condition. For billtype 1 or 2 it also adds a per-user range clause chosen by a module
 * key, then appends an ORDER BY and hands the text to a private mapper that opens a reader on the
 * default Enterprise Library database. GetData reuses the settlement query to fetch a single row,
 * and GetDataListStr returns that query's SQL text instead of running it. No state is kept between
 * calls; every call builds its own command and reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.CommMng.Models;
namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {
        /// <summary>
        /// Returns settlement headers matching strCondition, a raw SQL boolean expression over
        /// ch_fee_settlement columns under alias cm. billtype 2 picks the pay list module key and
        /// billtype 1 the receive list key; any other value, such as the default 0, adds no range
        /// filter. isload "1" caps the result at 100 rows, and any other string returns every
        /// match.
        /// </summary>
        public static List<ChSettlement> GetDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null, int billtype=0,string isload="0")
        {
            string rangstr = "";
            // The range clause is ANDed after the caller's condition, so it can only narrow the
            // match. An empty range string leaves strCondition unchanged.
            if (billtype == 2) rangstr = GetRangDAListStr("modPaySettlementList", userid, usercode, orgcode);
            else if (billtype == 1) rangstr = GetRangDAListStr("modRecvSettleList", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangstr;
                }
                else
                {
                    strCondition = rangstr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // TOP 100 is applied after the ORDER BY built below, so with isload "1" the rows kept
            // are the first 100 in that sort, by default the 100 latest SETTLETIME values.
            if (isload == "1")
                strSql.Append(" SELECT top 100 GID,BILLNO,BILLDATE,SETTLEMODE,CUSTOMERNAME,SETTLETYPE ,AMOUNTRMB,ACCOUNTRMB,RATE ");
            else
                strSql.Append(" SELECT GID,BILLNO,BILLDATE,SETTLEMODE,CUSTOMERNAME,SETTLETYPE ,AMOUNTRMB,ACCOUNTRMB,RATE ");
            strSql.Append(" ,AMOUNTUSD,ACCOUNTUSD,BILLTYPE,VOUCHERNO,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME,CREATEUSER,CREATETIME");
            strSql.Append(" ,ISEXPORT,FINANCIALVOUCHER,BILLSTATUS,REMARK,STLCATEGROY,COMPANYID,CUSTBANK,CUSTACCOUNT,VOUNO,ACCOUNTS_CURRENCY ");
            strSql.Append(" ,ACCOUNTS_RATE,ACCOUNTS_MONEY,PREPAY_CURRENCY,PREPAY_RATE,PREPAY_MONEY,AHSR_CURRENCY ");
            strSql.Append(" ,AHSR_RATE,AHSR_MONEY,FINANCIAL_CURRENCY,FINANCIAL_RATE,FINANCIAL_MONEY,ADVANCE_CURRENCY,ADVANCE_RATE,ADVANCE_MONEY,CURR ");
            // Each ...REF column is a scalar subquery that turns a stored code or GID into a
            // display name, with every enum lookup fixed to LangId 0. No match yields NULL, which
            // the mapper reads as an empty string, and SQL Server raises an error if a subquery
            // returns more than one row.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97006 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.SETTLEUSER) as SETTLEUSERREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select STLNAME from [code_stlmode] where STLCODE=cm.SETTLETYPE) as SETTLETYPEREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTRMB) as ACCOUNTRMBREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTUSD) as ACCOUNTUSDREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97007 and EnumValueID=cm.SETTLEMODE) as SETTLEMODEREF");
            // NOINVOICE comes from the database function GetFeeNoInvByStlNo applied to the bill
            // number and is read back as a string.
            strSql.Append(",dbo.GetFeeNoInvByStlNo(cm.BILLNO) as NOINVOICE");
            strSql.Append(" ,cm.BS_CUSTOMERNAME,FEEAMOUNT,PAYBILLNO ");
            // where 1=1 lets the optional condition below always be appended with a leading " and
            // ", whether or not one is present.
            strSql.Append(" FROM ch_fee_settlement cm where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(sortstr))
            {
                // A requested sort that already names SETTLETIME is used as given. Otherwise
                // SETTLETIME DESC is added as a tiebreaker, so a sort string "BILLNO ASC" becomes
                // "order by BILLNO ASC,SETTLETIME DESC".
                if (sortstr.IndexOf("SETTLETIME") >= 0) strSql.Append(" order by " + sortstr);
                else strSql.Append(" order by " + sortstr + ",SETTLETIME DESC");
            }
            else
            {
                // With no sort, the newest settlements come first, and BILLNO DESC orders bills
                // that share a settle time.
                strSql.Append(" order by SETTLETIME DESC,BILLNO DESC");
            }
            // SetData reads columns by name, so every column it reads must appear in the SELECT
            // above or the reader's indexer throws. Extra selected columns are ignored.
            return SetData(strSql);
        }

        /// <summary>
        /// Builds the same settlement query as GetDataList but returns the SQL text without running
        /// it. It differs in three ways: rows are limited to BILLSTATUS 1, 2 or 3, there is no
        /// isload row cap, and a requested sort is used as given without the SETTLETIME tiebreaker.
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null, int billtype = 0)
        {
            string rangstr = "";
            if (billtype == 2) rangstr = GetRangDAListStr("modPaySettlementList", userid, usercode, orgcode);
            else if (billtype == 1) rangstr = GetRangDAListStr("modRecvSettleList", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangstr;
                }
                else
                {
                    strCondition = rangstr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLDATE,SETTLEMODE,CUSTOMERNAME,SETTLETYPE ,AMOUNTRMB,ACCOUNTRMB,RATE ");
            strSql.Append(" ,AMOUNTUSD,ACCOUNTUSD,BILLTYPE,VOUCHERNO,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME,CREATEUSER,CREATETIME");
            strSql.Append(" ,ISEXPORT,FINANCIALVOUCHER,BILLSTATUS,REMARK,STLCATEGROY,COMPANYID,CUSTBANK,CUSTACCOUNT,VOUNO,ACCOUNTS_CURRENCY ");
            strSql.Append(" ,ACCOUNTS_RATE,ACCOUNTS_MONEY,PREPAY_CURRENCY,PREPAY_RATE,PREPAY_MONEY,AHSR_CURRENCY ");
            strSql.Append(" ,AHSR_RATE,AHSR_MONEY,FINANCIAL_CURRENCY,FINANCIAL_RATE,FINANCIAL_MONEY,ADVANCE_CURRENCY,ADVANCE_RATE,ADVANCE_MONEY,CURR ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97006 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.SETTLEUSER) as SETTLEUSERREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.CREATEUSER) as CREATEUSERREF");
            strSql.Append(",(select STLNAME from [code_stlmode] where STLCODE=cm.SETTLETYPE) as SETTLETYPEREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTRMB) as ACCOUNTRMBREF");
            strSql.Append(",(select BANKNAME from [sys_bank] where GID=cm.ACCOUNTUSD) as ACCOUNTUSDREF");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97007 and EnumValueID=cm.SETTLEMODE) as SETTLEMODEREF");
            strSql.Append(",dbo.GetFeeNoInvByStlNo(cm.BILLNO) as NOINVOICE");
            strSql.Append(" ,cm.BS_CUSTOMERNAME,FEEAMOUNT,PAYBILLNO ");
            // The WHERE starts with the status filter, so the caller's condition and the range
            // clause are ANDed to it.
            strSql.Append(" FROM ch_fee_settlement cm where BILLSTATUS in (1,2,3) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // Only SETTLETIME DESC is applied here, so bills with equal settle times come back
                // in no defined order, unlike in GetDataList.
                strSql.Append(" order by SETTLETIME DESC");
            }
            return strSql.ToString();
        }

        /// <summary>
        /// Returns the first settlement matching condition, or a new empty ChSettlement when none
        /// match, so callers never receive null. It passes billtype 0, so no range clause is added
        /// and userid, usercode and orgcode do not affect the query. Because sort is null, "first"
        /// means the latest SETTLETIME, then the highest BILLNO.
        /// </summary>
        public static ChSettlement GetData(string condition, string userid = "", string usercode = "", string orgcode = "")
        {
            List<ChSettlement> ChBillList = GetDataList(condition, userid, usercode, orgcode, null, 0, "0");
            if (ChBillList.Count > 0)
                return ChBillList[0];
            return new ChSettlement();
        }

        /// <summary>
        /// Maps each row to a ChSettlement. Columns read behind a DBNull check keep the model's
        /// default when NULL, and Convert.ToString turns NULL into an empty string. Columns
        /// converted to numbers without a check, such as SETTLEMODE, BILLTYPE, BILLSTATUS and the
        /// *_RATE and *_MONEY columns, must be non-NULL, or the conversion throws and the whole
        /// call fails.
        /// </summary>
        private static List<ChSettlement> SetData(StringBuilder strSql)
        {
            List<ChSettlement> ChSettlementList = new List<ChSettlement>();
            // CreateDatabase with no name uses the default database from configuration, and the
            // using block disposes the reader even if a conversion throws partway through a row.
            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = dbWeb.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChSettlement ChSettlement = new ChSettlement();
                    ChSettlement.GID = Convert.ToString(dr["GID"]);
                    ChSettlement.BILLNO = Convert.ToString(dr["BILLNO"]);
                    if (dr["BILLDATE"] != DBNull.Value) ChSettlement.BILLDATE = Convert.ToDateTime(dr["BILLDATE"]);
                    ChSettlement.SETTLEMODE = Convert.ToInt32(dr["SETTLEMODE"]);
                    ChSettlement.SETTLEMODEREF = Convert.ToString(dr["SETTLEMODEREF"]);
                    ChSettlement.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    if (dr["SETTLETYPE"] != DBNull.Value) ChSettlement.SETTLETYPE = Convert.ToInt32(dr["SETTLETYPE"]);
                    ChSettlement.SETTLETYPEREF = Convert.ToString(dr["SETTLETYPEREF"]);
                    if (dr["CURR"] != DBNull.Value) ChSettlement.CURR = Convert.ToString(dr["CURR"]);
                    if (dr["AMOUNTRMB"] != DBNull.Value) ChSettlement.AMOUNTRMB = Convert.ToDecimal(dr["AMOUNTRMB"]);
                    ChSettlement.ACCOUNTRMB = Convert.ToString(dr["ACCOUNTRMB"]);
                    if (dr["RATE"] != DBNull.Value) ChSettlement.RATE = Convert.ToDecimal(dr["RATE"]);
                    //不是人民币的就显示外币
                    if ((dr["AMOUNTUSD"] != DBNull.Value) && ((ChSettlement.CURR == "USD") || (ChSettlement.CURR == "")))
                        ChSettlement.AMOUNTUSD = Convert.ToDecimal(dr["AMOUNTUSD"]);
                    ChSettlement.ACCOUNTUSD = Convert.ToString(dr["ACCOUNTUSD"]);
                    // The AMOUNTUSD column holds the amount in whatever non-RMB currency CURR
                    // names. For CURR "RMB", AMOUNT and ACCOUNT take the RMB pair; any other value
                    // takes the USD-column pair. Example: CURR "EUR" with AMOUNTUSD 150 gives
                    // AMOUNT 150, ACCOUNT from ACCOUNTUSD and ACCOUNTREF from ACCOUNTUSDREF.
                    // AMOUNTUSD itself stays unset, because the check above fills it only for
                    // "USD" or "".
                    if (ChSettlement.CURR == "RMB")
                    {
                        ChSettlement.AMOUNT = ChSettlement.AMOUNTRMB;
                        ChSettlement.ACCOUNT = ChSettlement.ACCOUNTRMB;
                        ChSettlement.ACCOUNTREF = Convert.ToString(dr["ACCOUNTRMBREF"]);
                    }
                    else 
                    {
                        if (dr["AMOUNTUSD"] != DBNull.Value) ChSettlement.AMOUNT = Convert.ToDecimal(dr["AMOUNTUSD"]);
                        ChSettlement.ACCOUNT = ChSettlement.ACCOUNTUSD;
                        ChSettlement.ACCOUNTREF = Convert.ToString(dr["ACCOUNTUSDREF"]);
                    }
                    //计算折合美金
                    if ((dr["AMOUNTUSD"] != DBNull.Value) && ChSettlement.CURR != "RMB" && ChSettlement.CURR != "USD" && ChSettlement.CURR != "")
                    {
                        // AMOUNTOT is filled only when CURR is anything other than RMB, USD and
                        // the empty string, so in the EUR example it becomes 150. USD and RMB rows
                        // keep its default.
                        if (dr["AMOUNTUSD"] != DBNull.Value) ChSettlement.AMOUNTOT = Convert.ToDecimal(dr["AMOUNTUSD"]);
                    }
                    ChSettlement.BILLTYPE = Convert.ToInt32(dr["BILLTYPE"]);
                    ChSettlement.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    ChSettlement.SETTLEUSER = Convert.ToString(dr["SETTLEUSER"]);
                    ChSettlement.SETTLEUSERREF = Convert.ToString(dr["SETTLEUSERREF"]);
                    // SETTLETIME is stored as a string formatted to the second and CREATETIME as a
                    // string formatted to the day, while AUDITTIME and BILLDATE stay DateTime
                    // values.
                    if (dr["SETTLETIME"] != DBNull.Value)
                        ChSettlement.SETTLETIME = Convert.ToDateTime(dr["SETTLETIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    ChSettlement.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    ChSettlement.CREATEUSERREF = Convert.ToString(dr["CREATEUSERREF"]);
                    if (dr["CREATETIME"] != DBNull.Value) ChSettlement.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]).ToString("yyyy-MM-dd");
                    if (dr["AUDITTIME"] != DBNull.Value) ChSettlement.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]);
                    ChSettlement.AUDITUSER = Convert.ToString(dr["AUDITUSER"]);
                    if (dr["ISEXPORT"] != DBNull.Value) ChSettlement.ISEXPORT = Convert.ToBoolean(dr["ISEXPORT"]);
                    ChSettlement.FINANCIALVOUCHER = Convert.ToString(dr["FINANCIALVOUCHER"]);
                    ChSettlement.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    ChSettlement.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    ChSettlement.REMARK = Convert.ToString(dr["REMARK"]);
                    ChSettlement.STLCATEGROY = Convert.ToString(dr["STLCATEGROY"]);
                    ChSettlement.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    ChSettlement.VOUNO = Convert.ToString(dr["VOUNO"]);
                    ChSettlement.CUSTBANK = Convert.ToString(dr["CUSTBANK"]);
                    ChSettlement.CUSTACCOUNT = Convert.ToString(dr["CUSTACCOUNT"]);
                    ChSettlement.ACCOUNTS_CURRENCY = Convert.ToString(dr["ACCOUNTS_CURRENCY"]);
                    ChSettlement.ACCOUNTS_RATE = Convert.ToDecimal(dr["ACCOUNTS_RATE"]);
                    ChSettlement.ACCOUNTS_MONEY = Convert.ToDecimal(dr["ACCOUNTS_MONEY"]);
                    ChSettlement.PREPAY_CURRENCY = Convert.ToString(dr["PREPAY_CURRENCY"]);
                    ChSettlement.PREPAY_RATE = Convert.ToDecimal(dr["PREPAY_RATE"]);
                    ChSettlement.PREPAY_MONEY = Convert.ToDecimal(dr["PREPAY_MONEY"]);
                    ChSettlement.AHSR_CURRENCY = Convert.ToString(dr["AHSR_CURRENCY"]);
                    ChSettlement.AHSR_RATE = Convert.ToDecimal(dr["AHSR_RATE"]);
                    ChSettlement.AHSR_MONEY = Convert.ToDecimal(dr["AHSR_MONEY"]);
                    ChSettlement.FINANCIAL_CURRENCY = Convert.ToString(dr["FINANCIAL_CURRENCY"]);
                    ChSettlement.FINANCIAL_RATE = Convert.ToDecimal(dr["FINANCIAL_RATE"]);
                    ChSettlement.FINANCIAL_MONEY = Convert.ToDecimal(dr["FINANCIAL_MONEY"]);
                    ChSettlement.ADVANCE_CURRENCY = Convert.ToString(dr["ADVANCE_CURRENCY"]);
                    ChSettlement.ADVANCE_RATE = Convert.ToDecimal(dr["ADVANCE_RATE"]);
                    ChSettlement.ADVANCE_MONEY = Convert.ToDecimal(dr["ADVANCE_MONEY"]);
                    ChSettlement.NOINVOICE = Convert.ToString(dr["NOINVOICE"]);
                    ChSettlement.BS_CUSTOMERNAME = Convert.ToString(dr["BS_CUSTOMERNAME"]);
                    ChSettlement.FEEAMOUNT = Convert.ToString(dr["FEEAMOUNT"]);
                    ChSettlement.PAYBILLNO = Convert.ToString(dr["PAYBILLNO"]);
                    ChSettlementList.Add(ChSettlement);
                }
                dr.Close();
            }
            return ChSettlementList;
        }

        /// <summary>
        /// Returns the fee-detail lines in ch_fee_do matching strCondition, a raw SQL expression
        /// over alias c (ch_fee_do) and alias b (v_op_bill), each line joined to its business
        /// record by BSNO.
        /// </summary>
        public static List<Chfee_do_detail> GetBodyList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.CUSTOMERNAME FEEOBJNAME,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,c.EXCHANGERATE ");
            // FEETYPE 1 maps to one label, and every other value, NULL included, maps to the
            // other.
            strSql.Append(",c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME,b.CUSTOMNO");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            // INVOICENO takes one invoice number from ch_fee_invoice among bills that have a
            // CATEGORY 7 row in CH_FEE_DO for the same fee. TOP 1 without ORDER BY leaves which
            // invoice is chosen unspecified when there are several, and a NULL result becomes an
            // empty string.
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,(select TOP 1 INVOICENO from ch_fee_invoice where BILLNO IN (SELECT BILLNO FROM CH_FEE_DO WHERE FEEID=c.FEEID AND CATEGORY=7)) INVOICENO ");
            strSql.Append(" ,(select remark from ch_Fee where gid=c.feeid) Remark");//船务账务给费用的备注
            strSql.Append(" ,(select name from company where gid=b.corpid) COMPANYNAME");
            strSql.Append(" FROM ch_fee_do c");
            // The left join keeps fee lines whose BSNO has no row in v_op_bill. Their b columns
            // come back NULL and map to empty strings, and BSSTATUS keeps its default.
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            // The deleted-row filter sits inside this branch, so it applies only when a condition
            // is given. With an empty strCondition, every ch_fee_do row is returned, deleted ones
            // included.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // The default order is by the fee line's creation time, ascending.
                strSql.Append(" order by c.CREATETIME ");
            }
            return BodySetData(strSql);
        }

        /// <summary>
        /// Maps each row to a Chfee_do_detail, storing the ch_fee_do GID as FEEDOID while FEEID
        /// points to the fee in ch_fee. FEETYPE, AMOUNT, DOAMOUNT and EXCHANGERATE are converted
        /// without a NULL check and must be present.
        /// </summary>
        private static List<Chfee_do_detail> BodySetData(StringBuilder strSql)
        {
            List<Chfee_do_detail> ChfeedoList = new List<Chfee_do_detail>();
            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = dbWeb.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_detail Chfee_doDetail = new Chfee_do_detail();
                    Chfee_doDetail.BSNO = Convert.ToString(dr["BSNO"]);
                    Chfee_doDetail.FEEDOID = Convert.ToString(dr["GID"]);
                    Chfee_doDetail.FEEOBJNAME = Convert.ToString(dr["FEEOBJNAME"]);
                    Chfee_doDetail.FEEID = Convert.ToString(dr["FEEID"]);
                    Chfee_doDetail.FEENAME = Convert.ToString(dr["FEENAME"]);
                    Chfee_doDetail.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    Chfee_doDetail.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    Chfee_doDetail.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    Chfee_doDetail.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    Chfee_doDetail.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    Chfee_doDetail.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    if(dr["ORIGAMOUNT"]!=DBNull.Value)Chfee_doDetail.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    Chfee_doDetail.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    if(dr["ETD"]!=DBNull.Value)Chfee_doDetail.ETD = Convert.ToString(dr["ETD"]);
                    Chfee_doDetail.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    Chfee_doDetail.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    Chfee_doDetail.MBLNO = Convert.ToString(dr["MBLNO"]);
                    Chfee_doDetail.HBLNO = Convert.ToString(dr["HBLNO"]);
                    Chfee_doDetail.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    Chfee_doDetail.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    Chfee_doDetail.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    Chfee_doDetail.VESSEL = Convert.ToString(dr["VESSEL"]);
                    Chfee_doDetail.VOYNO = Convert.ToString(dr["VOYNO"]);                            
                    Chfee_doDetail.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    Chfee_doDetail.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    Chfee_doDetail.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    Chfee_doDetail.OP = Convert.ToString(dr["OP"]);
                    Chfee_doDetail.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    Chfee_doDetail.DOC = Convert.ToString(dr["DOC"]);
                    Chfee_doDetail.SALE = Convert.ToString(dr["SALE"]);
                    Chfee_doDetail.ENTERP = Convert.ToString(dr["ENTERP"]);
                    Chfee_doDetail.INVOICENO = Convert.ToString(dr["INVOICENO"]);
                    if (dr["BSSTATUS"] != DBNull.Value) Chfee_doDetail.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    Chfee_doDetail.Remark = Convert.ToString(dr["Remark"]);
                    Chfee_doDetail.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    ChfeedoList.Add(Chfee_doDetail);
                }
                dr.Close();
            }
            return ChfeedoList;
        }

        /// <summary>
        /// Totals ORIGAMOUNT over ch_fee_do lines for each fee type and original currency. Example:
        /// type 1 lines in USD for 100 and 50 plus a type 2 line in USD for 30 give two rows, (1,
        /// USD, 150) and (2, USD, 30). The deleted filter applies only when strCondition is
        /// non-empty, and with no join the condition can reference only alias c.
        /// </summary>
        public static List<Chfee_do_Sum> GetBodySumList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,c.ORIGCURRENCY CURRENCY,Sum(c.ORIGAMOUNT) AMOUNT ");
            strSql.Append(" FROM ch_fee_do c");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            strSql.Append(" Group by c.FEETYPE,c.ORIGCURRENCY");
            return BodySumSetData(strSql);
        }

        private static List<Chfee_do_Sum> BodySumSetData(StringBuilder strSql)
        {
            List<Chfee_do_Sum> ChfeedoList = new List<Chfee_do_Sum>();
            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = dbWeb.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_Sum Chfee_doDetail = new Chfee_do_Sum();
                    Chfee_doDetail.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    Chfee_doDetail.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    Chfee_doDetail.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    // SUM over only NULL amounts returns NULL, which leaves AMOUNT at its default
                    // instead of throwing.
                    if (dr["AMOUNT"] != DBNull.Value) Chfee_doDetail.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    ChfeedoList.Add(Chfee_doDetail);
                }
                dr.Close();
            }
            return ChfeedoList;
        }
        //按用户配置的范围进行过滤 范围分OP和客服
        public static List<BillChfeeDetail> GetFeeDataList(string strCondition,string userid,string usercode,string orgcode,string sort,int billtype)
        {
            // The range clause here comes from GetRangDAStr with the Search module keys rather
            // than from GetRangDAListStr. A billtype other than 1 or 2 adds none, and the combined
            // condition is written over alias f (ch_fee) and alias b (v_op_bill).
            string rangstr = "";
            if (billtype == 2) rangstr = GetRangDAStr("modPaySettlementSearch", userid, usercode, orgcode);
            else if (billtype == 1) rangstr = GetRangDAStr("modRecvSettleSearch", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangstr;
                }
                else
                {
                    strCondition = rangstr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME,b.CUSTOMNO");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP");
            strSql.Append(",f.GID AS CH_ID,f.FeeType");
            // FeeType_Ref resolves f.FeeType through the enum table for type 99020, using LangId
            // 0.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // balamount is amount minus SETTLEMENT minus ORDERAMOUNT plus ORDERSETTLEMENT, with
            // each NULL counted as 0. Example: amount 1000, SETTLEMENT 300, ORDERAMOUNT 200 and
            // ORDERSETTLEMENT 50 give 1000-300-200+50 = 550. A NULL invoice likewise becomes 0.
            strSql.Append(",f.feeName,f.customerName as FeeObjName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,f.currency,f.exChangerate,isnull(f.invoice,0) as invoice");
            strSql.Append(" from ch_fee f  ");
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // There is no base WHERE here, so an empty condition returns every ch_fee row, and
                // the left join keeps fees that have no matching business record.
                strSql.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // By default, rows are ordered by business number, and SetFeeData maps them into
                // the returned list.
                strSql.Append(" order by b.BsNo");
            }
            return SetFeeData(strSql);
        }
    }
}
