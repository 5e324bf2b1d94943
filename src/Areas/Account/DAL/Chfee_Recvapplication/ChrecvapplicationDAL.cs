/*
 * Reads and writes settlement application data: header rows in ch_fee_recvapplication, the fee
 * lines chosen for them in ch_fee_do, and the open balances of ch_fee fees joined to the v_op_bill
 * view. Each query method builds SQL text from a caller condition plus a per-user visibility
 * clause from GetRangDAListStr or GetRangDAStr. It then passes that text to a private reader
 * method that maps each row to a model. Write methods open one connection and one transaction,
 * insert or update row by row, and then commit or roll back the whole batch. Adding lines raises
 * CH_FEE.ORDERAMOUNT and deleting lines rebuilds it, which keeps the open balance amount -
 * SETTLEMENT - ORDERAMOUNT + ORDERSETTLEMENT in step with ch_fee_do. Bill status is changed by
 * direct updates and by the p_update_recvapplycation procedure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using HcUtility.Comm;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.Chfee_Recvapplication;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.EntityDA;




namespace CalbeRo.Areas.Account.DAL.Chfee_Recvapplication
{
    /// <summary>
    /// 财务管理模块收支核销
    /// </summary>
    public class ChrecvapplicationDAL
    {
        #region 主表

        #region this.GetDataList(object)
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<ChRecvapplication> GetDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            //单据权限（不存在时不添加条件）
            string cd = GetRangDAListStr("", userid, usercode, orgcode);
            // The visibility clause is ANDed after the caller's condition. When GetRangDAListStr
            // returns an empty string (a range value outside 0 to 4), the caller's condition is
            // used unchanged and no row restriction is added.
            if (!String.IsNullOrEmpty(cd))
            {
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + cd;
                }
                else
                {
                    strCondition = cd;
                }
            }
            // The select list must contain every column SetData reads. SetData indexes the reader
            // by name, so a column missing here makes that lookup throw.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,CURR,INVOICETITLE,SETTLETYPE ");
            strSql.Append(" ,RECVTIME,AMOUNTRMB,RATE,AMOUNTUSD,SETTLERMB,SETTLEUSD,SETTLERATE");
            strSql.Append(" ,APPLICANT,APPLYTIME,ENTERTIME,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME ");
            strSql.Append(" ,REMARK,COMPANYID,INVOICENUMREMARK,PREAMOUNTRMB,PREAMOUNTUSD, ");
            // Status text is looked up in tSysEnumValue for LangId 0 and the fixed enum type id. A
            // status with no enum entry yields NULL, which SetData turns into an empty string
            // through Convert.ToString.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            // APPLICANT holds a user GID, so the display name is fetched from [user]. The clause
            // from GetRangDAListStr also compares APPLICANT with the user id.
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            // The constant where 1=1 lets the condition appended below always start with and.
            strSql.Append(" FROM ch_fee_recvapplication cm where 1=1 ");
            if (!String.IsNullOrEmpty(strCondition))
            {
                // strCondition is spliced in as SQL text. It must name columns of
                // ch_fee_recvapplication (alias cm) and carry its own quoting of literal values.
                strSql.Append(" and " + strCondition);
            }
            // Getsortstring turns the sort argument into an ORDER BY list. The newest APPLYTIME
            // comes first only when that list is empty.
            string orderby = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderby))
            {
                strSql.Append(" order by " + orderby);
            }
            else
            {
                strSql.Append(" order by APPLYTIME DESC");
            }
            return SetData(strSql);
        }
        #endregion

        #region this.GetData(object)
        /// <summary>
        /// 
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public static ChRecvapplication GetData(string condition, string userid = "", string usercode = "", string orgcode = "")
        {
            // GetData reuses the list query, so the same visibility clause and default APPLYTIME
            // DESC order decide which row comes first when several match.
            List<ChRecvapplication> list = GetDataList(condition, userid, usercode, orgcode);
            // No match returns a fresh empty model, never null. Callers therefore test a field
            // such as GID or BILLNO for emptiness.
            if (list.Count > 0)
                return list[0];
            else
                return new ChRecvapplication();
        }
        #endregion

        #region 设置列表查询数据 SetData(object)
        /// <summary>
        /// 设置列表查询数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChRecvapplication> SetData(StringBuilder strSql)
        {
            List<ChRecvapplication> list = new List<ChRecvapplication>();
            // CreateDatabase with no name uses the default database configured for the Enterprise
            // Library data block. Every method in this class uses that same default.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChRecvapplication model = new ChRecvapplication();
                    model.GID = Convert.ToString(dataReader["GID"]);
                    model.BILLNO = Convert.ToString(dataReader["BILLNO"]);
                    // BILLSTATUS and SETTLETYPE are converted without a DBNull check. A NULL in
                    // either column makes Convert.ToInt32 throw InvalidCastException, and the
                    // whole list call fails.
                    model.BILLSTATUS = Convert.ToInt32(dataReader["BILLSTATUS"]);
                    model.BILLSTATUSREF = Convert.ToString(dataReader["BILLSTATUSREF"]);
                    model.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    // Nullable columns are assigned only when not DBNull, so the model keeps its
                    // own default otherwise. String columns read through Convert.ToString become
                    // empty strings instead of null.
                    if (dataReader["CURR"] != DBNull.Value) model.CURR = Convert.ToString(dataReader["CURR"]);
                    model.INVOICETITLE = Convert.ToString(dataReader["INVOICETITLE"]);
                    model.SETTLETYPE = Convert.ToInt32(dataReader["SETTLETYPE"]);
                    // RECVTIME is kept on the model as yyyy-MM-dd text with the time part dropped.
                    // The other time columns keep their full DateTime.
                    if (dataReader["RECVTIME"] != DBNull.Value) model.RECVTIME = Convert.ToDateTime(dataReader["RECVTIME"]).ToString("yyyy-MM-dd");
                    if (dataReader["AMOUNTRMB"] != DBNull.Value) model.AMOUNTRMB = Convert.ToDecimal(dataReader["AMOUNTRMB"]);
                    if (dataReader["AMOUNTUSD"] != DBNull.Value) model.AMOUNTUSD = Convert.ToDecimal(dataReader["AMOUNTUSD"]);
                    if (dataReader["RATE"] != DBNull.Value) model.RATE = Convert.ToDecimal(dataReader["RATE"]);
                    if (dataReader["SETTLERMB"] != DBNull.Value) model.SETTLERMB = Convert.ToDecimal(dataReader["SETTLERMB"]);
                    if (dataReader["SETTLEUSD"] != DBNull.Value) model.SETTLEUSD = Convert.ToDecimal(dataReader["SETTLEUSD"]);
                    if (dataReader["SETTLERATE"] != DBNull.Value) model.SETTLERATE = Convert.ToDecimal(dataReader["SETTLERATE"]);
                    model.APPLICANT = Convert.ToString(dataReader["APPLICANT"]);
                    model.APPLICANTNAME = Convert.ToString(dataReader["APPLICANTNAME"]);
                    if (dataReader["APPLYTIME"] != DBNull.Value) model.APPLYTIME = Convert.ToDateTime(dataReader["APPLYTIME"]);
                    if (dataReader["ENTERTIME"] != DBNull.Value) model.ENTERTIME = Convert.ToDateTime(dataReader["ENTERTIME"]);
                    if (dataReader["SETTLETIME"] != DBNull.Value) model.SETTLETIME = Convert.ToDateTime(dataReader["SETTLETIME"]);
                    if (dataReader["AUDITTIME"] != DBNull.Value) model.AUDITTIME = Convert.ToDateTime(dataReader["AUDITTIME"]);
                    model.SETTLEUSER = Convert.ToString(dataReader["SETTLEUSER"]);
                    model.AUDITUSER = Convert.ToString(dataReader["AUDITUSER"]);
                    model.REMARK = Convert.ToString(dataReader["REMARK"]);
                    model.COMPANYID = Convert.ToString(dataReader["COMPANYID"]);
                    model.INVOICENUMREMARK = Convert.ToString(dataReader["INVOICENUMREMARK"]);
                    if (dataReader["PREAMOUNTRMB"] != DBNull.Value) model.PREAMOUNTRMB = Convert.ToDecimal(dataReader["PREAMOUNTRMB"]);
                    if (dataReader["PREAMOUNTUSD"] != DBNull.Value) model.PREAMOUNTUSD = Convert.ToDecimal(dataReader["PREAMOUNTUSD"]);

                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }
        #endregion

        #endregion

        #region 费用列表

        #region this.GetBodyList(object)
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<Chfee_do_detail> GetBodyList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // ORIGSTLAMOUNT is wrapped in ISNULL so that BodySetData can convert it
            // unconditionally. AMOUNT, DOAMOUNT, ORIGAMOUNT and EXCHANGERATE get no such wrap and
            // are converted directly.
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            // FEETYPE 1 is labelled 收 (receive), and every other value, including NULL, is
            // labelled 付 (pay). The line's own CUSTOMERNAME is renamed FEEOBJNAME so it does not
            // clash with the bill's CUSTOMERNAME selected below.
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,(select name from company where GID=b.CORPID) COMPANYNAME");
            strSql.Append(" FROM ch_fee_do c");
            // The left join keeps fee lines whose BSNO has no v_op_bill row. Their bill columns
            // come back NULL.
            strSql.Append(" left join v_op_bill b on (b.bsno=c.bsno)");
            if (!String.IsNullOrEmpty(strCondition))
            {
                // The not-deleted test and the caller's condition share one WHERE, which is
                // written only when a condition is given. The condition may use alias c for line
                // columns and b for bill columns.
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            string orderby = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderby))
            {
                strSql.Append(" order by " + orderby);
            }
            else
            {
                // The default order is the lines' creation time, then the bill's ETD and MBLNO, so
                // lines appear in the order they were added.
                strSql.Append(" order by c.CREATETIME,b.ETD,b.MBLNO ");
            }
            return BodySetData(strSql);
        }
        #endregion

        #region 设置列表查询数据 SetData(object)
        /// <summary>
        /// 设置列表查询数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Chfee_do_detail> BodySetData(StringBuilder strSql)
        {
            List<Chfee_do_detail> list = new List<Chfee_do_detail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    Chfee_do_detail model = new Chfee_do_detail();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    // The ch_fee_do row's own GID becomes FEEDOID, while FEEID is the GID of the
                    // CH_FEE row the line was taken from. DelFeeDo needs both: one to delete the
                    // line, the other to rebuild that fee's ORDERAMOUNT.
                    model.FEEDOID = Convert.ToString(dataReader["GID"]);
                    model.FEEID = Convert.ToString(dataReader["FEEID"]);
                    model.FEENAME = Convert.ToString(dataReader["FEENAME"]);
                    model.FEEOBJNAME = Convert.ToString(dataReader["FEEOBJNAME"]);
                    model.FEETYPE = Convert.ToInt16(dataReader["FEETYPE"]);
                    model.FEETYPEREF = Convert.ToString(dataReader["FEETYPEREF"]);
                    model.CURRENCY = Convert.ToString(dataReader["CURRENCY"]);
                    // AMOUNT and DOAMOUNT, like ORIGAMOUNT and EXCHANGERATE below, are converted
                    // without DBNull checks. A NULL in any of them makes Convert.ToDecimal throw.
                    model.AMOUNT = Convert.ToDecimal(dataReader["AMOUNT"]);
                    model.DOAMOUNT = Convert.ToDecimal(dataReader["DOAMOUNT"]);
                    model.ORIGCURRENCY = Convert.ToString(dataReader["ORIGCURRENCY"]);
                    model.ORIGAMOUNT = Convert.ToDecimal(dataReader["ORIGAMOUNT"]);
                    // ORIGSTLAMOUNT arrives as 0 rather than NULL because the query wraps it in
                    // ISNULL.
                    model.ORIGSTLAMOUNT = Convert.ToDecimal(dataReader["ORIGSTLAMOUNT"]);
                    model.EXCHANGERATE = Convert.ToDecimal(dataReader["EXCHANGERATE"]);
                    if (dataReader["ETD"] != DBNull.Value) model.ETD = Convert.ToString(dataReader["ETD"]);
                    model.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    model.OPLBNAME = Convert.ToString(dataReader["OPLBNAME"]);
                    model.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    model.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    model.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    model.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    model.VESSEL = Convert.ToString(dataReader["VESSEL"]);
                    model.VOYNO = Convert.ToString(dataReader["VOYNO"]);
                    model.PORTLOAD = Convert.ToString(dataReader["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(dataReader["PORTDISCHARGE"]);
                    model.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    model.OP = Convert.ToString(dataReader["OP"]);
                    model.CUSTSERVICE = Convert.ToString(dataReader["CUSTSERVICE"]);
                    model.DOC = Convert.ToString(dataReader["DOC"]);
                    model.SALE = Convert.ToString(dataReader["SALE"]);
                    // BSSTATUS comes from the left-joined bill view and is converted to a boolean
                    // directly. A NULL there makes Convert.ToBoolean throw.
                    model.BSSTATUS = Convert.ToBoolean(dataReader["BSSTATUS"]);
                    model.COMPANYNAME = Convert.ToString(dataReader["COMPANYNAME"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }
        #endregion

        #region this.GetBodySumList(string)
        /// <summary>
        /// 
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<Chfee_do_Sum> GetBodySumList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Totals are grouped by fee type and original currency, summing ORIGAMOUNT rather than
            // the bill-currency AMOUNT. Example: USD lines of type 1 for 100 and 50 plus an RMB
            // line of type 2 for 300 give the rows (1, 收, USD, 150) and (2, 付, RMB, 300).
            strSql.Append(" SELECT c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,c.ORIGCURRENCY CURRENCY,Sum(c.ORIGAMOUNT) AMOUNT ");
            strSql.Append(" FROM ch_fee_do c");
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            strSql.Append(" Group by c.FEETYPE,c.ORIGCURRENCY");
            // BodySumSetData is shared with GetAddSum, so both queries must keep the output names
            // FEETYPE, FEETYPEREF, CURRENCY and AMOUNT.
            return BodySumSetData(strSql);
        }
        #endregion

        #region 设置列表查询数据 SetData(object)
        /// <summary>
        /// 设置列表查询数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Chfee_do_Sum> BodySumSetData(StringBuilder strSql)
        {
            List<Chfee_do_Sum> list = new List<Chfee_do_Sum>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    Chfee_do_Sum model = new Chfee_do_Sum();
                    model.FEETYPE = Convert.ToInt16(dataReader["FEETYPE"]);
                    model.FEETYPEREF = Convert.ToString(dataReader["FEETYPEREF"]);
                    model.CURRENCY = Convert.ToString(dataReader["CURRENCY"]);
                    model.AMOUNT = Convert.ToDecimal(dataReader["AMOUNT"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }
        #endregion
        #endregion

        #region 生成核销时选择的费用列表

        /// <summary>
        /// 生成核销时选择的费用列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<BillChfeeDetail> GetFeeDataList(string strCondition  ,string userid, string usercode, string orgcode, string sort)
        {
            //单据权限（不存在时不添加条件）
            string cd = GetRangDAStr("index", userid, usercode, orgcode);
            // GetRangDAStr filters on OP, INPUTBY, SALE and CUSTSERVICE without an alias. In this
            // join those names must resolve to the v_op_bill columns.
            if (!String.IsNullOrEmpty(cd))
            {
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + cd;
                }
                else
                {
                    strCondition = cd;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            // The fee's GID is returned as CH_ID. AddDetail writes it into ch_fee_do.FEEID and
            // uses it to raise that fee's ORDERAMOUNT.
            strSql.Append(",f.GID AS CH_ID,f.FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // balamount is the amount still open on the fee: amount minus SETTLEMENT minus
            // ORDERAMOUNT plus ORDERSETTLEMENT, with each NULL counted as 0. Example: amount 1000,
            // SETTLEMENT 200, ORDERAMOUNT 300 and ORDERSETTLEMENT 100 give 1000 - 200 - 300 + 100
            // = 600.
            strSql.Append(",f.feeName,f.customerName as FeeObjName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,f.currency,f.exChangerate,isnull(f.invoice,0) as invoice");
            strSql.Append(" from ch_fee f  ");
            // With the left join, fees without a bill row still appear, with NULL bill columns.
            // Zero-balance fees are kept here unless the caller's condition removes them.
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");

            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string orderby = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderby))
            {
                strSql.Append(" order by " + orderby);
            }
            else
            {
                // The default order keeps all fees of one bill together by BSNO.
                strSql.Append(" order by b.BsNo");
            }
            return SetFeeData(strSql);
        }

        /// <summary>
        /// 设置列表查询数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillChfeeDetail> SetFeeData(StringBuilder strSql)
        {
            List<BillChfeeDetail> list = new List<BillChfeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    BillChfeeDetail model = new BillChfeeDetail();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    if (dataReader["ETD"] != DBNull.Value) model.ETD = Convert.ToString(dataReader["ETD"]);
                    model.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    model.OPLB = Convert.ToString(dataReader["OPLB"]);
                    model.OPLBNAME = Convert.ToString(dataReader["OPLBNAME"]);
                    model.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    model.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    model.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    model.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    model.VESSEL = Convert.ToString(dataReader["VESSEL"]);
                    model.VOYNO = Convert.ToString(dataReader["VOYNO"]);
                    model.PORTLOAD = Convert.ToString(dataReader["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(dataReader["PORTDISCHARGE"]);
                    model.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    model.OP = Convert.ToString(dataReader["OP"]);
                    model.CUSTSERVICE = Convert.ToString(dataReader["CUSTSERVICE"]);
                    model.DOC = Convert.ToString(dataReader["DOC"]);
                    model.SALE = Convert.ToString(dataReader["SALE"]);
                    model.BSSTATUS = Convert.ToBoolean(dataReader["BSSTATUS"]);
                    model.CH_ID = Convert.ToString(dataReader["CH_ID"]);
                    model.FeeType = Convert.ToInt16(dataReader["FeeType"]);
                    model.FeeType_Ref = Convert.ToString(dataReader["FeeType_Ref"]);
                    model.FeeName = Convert.ToString(dataReader["feeName"]);
                    model.FeeObjName = Convert.ToString(dataReader["FeeObjName"]);
                    model.Amount = Convert.ToDecimal(dataReader["Amount"]);
                    // The open balance is copied into both BalAmount and StlAmount, so the amount
                    // to settle starts at the full balance. AddDetail later writes StlAmount as
                    // ORIGAMOUNT and as the ORDERAMOUNT increase.
                    if (dataReader["BalAmount"] != DBNull.Value) model.BalAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    if (dataReader["BalAmount"] != DBNull.Value) model.StlAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    model.Currency = Convert.ToString(dataReader["Currency"]);
                    model.ExChangerate = Convert.ToDecimal(dataReader["exChangerate"]);
                    // invoice is never NULL here because the query wraps it in isnull(…,0).
                    model.Invoice = Convert.ToDecimal(dataReader["invoice"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }

        #endregion

        #region 生成核销时选择列表录入相关客户核销金额的列表

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<BillCustDetail> GetAddBillList(string strCondition, string userid, string usercode, string orgcode, string sort)
        {
            //单据权限（不存在时不添加条件）
            string cd = GetRangDAStr("index", userid, usercode, orgcode);
            if (!String.IsNullOrEmpty(cd))
            {
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + cd;
                }
                else
                {
                    strCondition = cd;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO");
            // Rows are grouped per bill and per fee customer. One bill with fees for two customers
            // therefore yields two rows, each with its own totals.
            strSql.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            // The twelve sums split fees by FEETYPE (1 feeds the DR columns, 2 the CR columns) and
            // by currency: RMB, USD, and every other currency folded into OT. Each pair has a
            // total of AMOUNT and a total of open balance (the BAL columns). Example: two RMB
            // type-1 fees with amounts 500 and 300 and balances 200 and 300 give RMBDR 800 and
            // BALRMBDR 500.
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            // The nested CASE sends USD and RMB to 0. Every other currency, including a NULL
            // CURRENCY, goes to the OT sums. A FEETYPE other than 1 or 2 adds to none of the
            // twelve.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR");
            strSql.Append(",(select name from company where gid=b.CORPID) COMPANYNAME ");
            strSql.Append(" FROM CH_FEE f ");
            // The inner join drops fees whose BSNO has no v_op_bill row.
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // Only fees with a non-zero open balance are grouped. A balance of exactly 0 is left
            // out, while a negative balance is kept and lowers the totals.
            strSql.Append(" where (f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0))<>0  ");

            if (!String.IsNullOrEmpty(strCondition))
            {
                // The caller's condition and the visibility clause come after the balance test and
                // before GROUP BY. They may therefore refer to columns of either f or b.
                strSql.Append(" and " + strCondition);
            }
            // The PayAppFeeStatus system parameter, read on every call, decides the FEESTATUS set.
            // A value of "2" adds status 2 to 0, 8 and 9; any other value keeps only 0, 8 and 9.
            SysParamSet pm = MsSysParamSetDAL.GetData("PARAMNAME='PayAppFeeStatus'");
            if (pm.PARAMVALUE != "2")
                strSql.Append(" and f.FEESTATUS IN (0,8,9) ");
            else
                strSql.Append(" and f.FEESTATUS IN (2,0,8,9) "); 
           
            // GROUP BY must list every non-aggregated select column, including b.CORPID used by
            // the COMPANYNAME subquery. A bill column added to the select list must be added here
            // too.
            strSql.Append("GROUP BY b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,f.CUSTOMERNAME,b.CORPID"); 
            string orderby = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderby))
            {
                // FEEOBJNAME is not a column of this grouped query, so a sort on it is rewritten
                // to F.CUSTOMERNAME. The replacement is plain text and changes every occurrence of
                // that substring in the sort string.
                orderby = orderby.Replace("FEEOBJNAME", "F.CUSTOMERNAME");
                strSql.Append(" order by " + orderby);
            }
            else
            {
                strSql.Append(" order by b.ETD,b.MBLNO,b.BsNo");
            }
            return SetAddBillData(strSql);
        }

        /// <summary>
        /// 设置列表查询数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<BillCustDetail> SetAddBillData(StringBuilder strSql)
        {
            List<BillCustDetail> list = new List<BillCustDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    BillCustDetail model = new BillCustDetail();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    if (dataReader["ETD"] != DBNull.Value) model.ETD = Convert.ToString(dataReader["ETD"]);
                    model.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    model.OPLB = Convert.ToString(dataReader["OPLB"]);
                    model.OPLBNAME = Convert.ToString(dataReader["OPLBNAME"]);
                    model.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    model.HBLNO = Convert.ToString(dataReader["HBLNO"]);
                    model.CUSTNO = Convert.ToString(dataReader["CUSTNO"]);
                    model.CUSTOMERNAME = Convert.ToString(dataReader["CUSTOMERNAME"]);
                    model.VESSEL = Convert.ToString(dataReader["VESSEL"]);
                    model.VOYNO = Convert.ToString(dataReader["VOYNO"]);
                    model.PORTLOAD = Convert.ToString(dataReader["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(dataReader["PORTDISCHARGE"]);
                    model.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    model.OP = Convert.ToString(dataReader["OP"]);
                    model.CUSTSERVICE = Convert.ToString(dataReader["CUSTSERVICE"]);
                    model.DOC = Convert.ToString(dataReader["DOC"]);
                    model.SALE = Convert.ToString(dataReader["SALE"]);
                    // The amount sums below can never be NULL because each SUM is wrapped in
                    // isnull(…,0), so their guards always assign.
                    if (dataReader["BSSTATUS"] != DBNull.Value) model.BSSTATUS = Convert.ToBoolean(dataReader["BSSTATUS"]);
                    // The fee customer, selected as CUSTNAME, becomes FEEOBJNAME on the model.
                    model.FEEOBJNAME = Convert.ToString(dataReader["CUSTNAME"]);
                    if (dataReader["RMBDR"] != DBNull.Value) model.RMBDrAmount = Convert.ToDecimal(dataReader["RMBDR"]);
                    if (dataReader["BALRMBDR"] != DBNull.Value) model.RMBDrBalAmount = Convert.ToDecimal(dataReader["BALRMBDR"]);
                    // Each Do amount starts equal to the open balance of its group, so the amount
                    // to settle defaults to everything still open. The same pattern repeats for
                    // RMB, USD and OT in both directions.
                    if (dataReader["BALRMBDR"] != DBNull.Value) model.RMBDrDoAmount = Convert.ToDecimal(dataReader["BALRMBDR"]);
                    if (dataReader["RMBCR"] != DBNull.Value) model.RMBCrAmount = Convert.ToDecimal(dataReader["RMBCR"]);
                    if (dataReader["BALRMBCR"] != DBNull.Value) model.RMBCrBalAmount = Convert.ToDecimal(dataReader["BALRMBCR"]);
                    if (dataReader["BALRMBCR"] != DBNull.Value) model.RMBCrDoAmount = Convert.ToDecimal(dataReader["BALRMBCR"]);
                    if (dataReader["USDDR"] != DBNull.Value) model.USDDrAmount = Convert.ToDecimal(dataReader["USDDR"]);
                    if (dataReader["BALUSDDR"] != DBNull.Value) model.USDDrBalAmount = Convert.ToDecimal(dataReader["BALUSDDR"]);
                    if (dataReader["BALUSDDR"] != DBNull.Value) model.USDDrDoAmount = Convert.ToDecimal(dataReader["BALUSDDR"]);
                    if (dataReader["USDCR"] != DBNull.Value) model.USDCrAmount = Convert.ToDecimal(dataReader["USDCR"]);
                    if (dataReader["BALUSDCR"] != DBNull.Value) model.USDCrBalAmount = Convert.ToDecimal(dataReader["BALUSDCR"]);
                    if (dataReader["BALUSDCR"] != DBNull.Value) model.USDCrDoAmount = Convert.ToDecimal(dataReader["BALUSDCR"]);
                    if (dataReader["OTDR"] != DBNull.Value) model.OTDrAmount = Convert.ToDecimal(dataReader["OTDR"]);
                    if (dataReader["BALOTDR"] != DBNull.Value) model.OTDrBalAmount = Convert.ToDecimal(dataReader["BALOTDR"]);
                    if (dataReader["BALOTDR"] != DBNull.Value) model.OTDrDoAmount = Convert.ToDecimal(dataReader["BALOTDR"]);
                    if (dataReader["OTCR"] != DBNull.Value) model.OTCrAmount = Convert.ToDecimal(dataReader["OTCR"]);
                    if (dataReader["BALOTCR"] != DBNull.Value) model.OTCrBalAmount = Convert.ToDecimal(dataReader["BALOTCR"]);
                    if (dataReader["BALOTCR"] != DBNull.Value) model.OTCrDoAmount = Convert.ToDecimal(dataReader["BALOTCR"]);
                    model.COMPANYNAME = Convert.ToString(dataReader["COMPANYNAME"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strCondition">费用列表查询条件</param>
        /// <returns></returns>
        public static List<ChFeeDetail> GetFeeDetailList(string strCondition)
        {
            // This reads ch_fee alone, with no bill join and no visibility clause. AddBill builds
            // its whole set of lines from this result.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.BSNO,f.GID AS CH_ID,FeeType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0) as balamount,f.currency,f.exChangerate");
            // Fees with a zero open balance are excluded, so AddBill never writes a line for a fee
            // with nothing left open.
            strSql.Append(" from ch_fee f  where (f.AMOUNT-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0))<>0 ");
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The PayAppFeeStatus rule matches GetAddBillList, so both use the same FEESTATUS set.
            SysParamSet pm = MsSysParamSetDAL.GetData("PARAMNAME='PayAppFeeStatus'");
            if (pm.PARAMVALUE != "2")
                strSql.Append(" and f.FEESTATUS IN (0,8,9) ");
            else
                strSql.Append(" and f.FEESTATUS IN (2,0,8,9) ");
           
            return SetFeeDetailData(strSql);
        }

        /// <summary>
        /// 设置列表查询数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            List<ChFeeDetail> list = new List<ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChFeeDetail model = new ChFeeDetail();
                    model.BSNO = Convert.ToString(dataReader["BSNO"]);
                    model.CH_ID = Convert.ToString(dataReader["CH_ID"]);
                    model.FeeType = Convert.ToInt16(dataReader["FeeType"]);
                    model.FeeType_Ref = Convert.ToString(dataReader["FeeType_Ref"]);
                    model.FeeName = Convert.ToString(dataReader["feeName"]);
                    model.CustomerName = Convert.ToString(dataReader["customerName"]);
                    model.Amount = Convert.ToDecimal(dataReader["Amount"]);
                    if (dataReader["BalAmount"] != DBNull.Value) model.BalAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    // As in SetFeeData, the full open balance becomes StlAmount. AddBill takes no
                    // per-fee input, so each line it writes settles the whole balance.
                    if (dataReader["BalAmount"] != DBNull.Value) model.StlAmount = Convert.ToDecimal(dataReader["BalAmount"]);
                    model.Currency = Convert.ToString(dataReader["Currency"]);
                    model.ExChangerate = Convert.ToDecimal(dataReader["exChangerate"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }

        #region 生成核销时获取核销金额合计

        /// <summary>
        /// 生成核销时获取核销金额合计
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<Chfee_do_Sum> GetAddSum(string strCondition, string userid, string usercode, string orgcode)
        {
            //单据权限（不存在时不添加条件）
            string cd = GetRangDAStr("index", userid, usercode, orgcode);
            if (!String.IsNullOrEmpty(cd))
            {
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + cd;
                }
                else
                {
                    strCondition = cd;
                }
            }

            StringBuilder strSql = new StringBuilder();
            // This sums the open balance, not the original amount, per fee type and currency.
            // Example: type-1 RMB fees with balances 600 and 400 give one row (1, 收, RMB, 1000).
            strSql.Append(" SELECT f.FEETYPE,(CASE f.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,f.CURRENCY,Sum(f.amount-isnull(f.SETTLEMENT,0)-isnull(f.ORDERAMOUNT,0)+isnull(f.ORDERSETTLEMENT,0)) AMOUNT ");
            strSql.Append(" from ch_fee f  ");
            // The bill view is joined so that the visibility clause, which names OP, INPUTBY, SALE
            // and CUSTSERVICE without an alias, can be evaluated.
            strSql.Append(" left join v_op_bill b on (b.bsno=f.bsno)");
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" Group by f.FEETYPE,f.CURRENCY");
            // The aliases match what BodySumSetData reads, which is why this query can share it
            // with GetBodySumList.
            return BodySumSetData(strSql);
        }
        #endregion

        #region 费用列表中非账单货币和排除客户列表

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static List<ChFeeExrate> GetCurrExrateData(string billcust, string billcurr, string feesql, bool custgroup = false)
        {
            StringBuilder strSql = new StringBuilder();
            // DISTINCT covers currency and rate together, so a currency stored with two different
            // rates appears twice. GetExrate later takes the last entry whose CURR matches.
            strSql.Append(" SELECT DISTINCT CURRENCY,EXCHANGERATE ");
            // Only fees in a currency other than the bill currency are listed, limited to the bill
            // customer unless custgroup is set. Both names pass through SqlStr so that an
            // apostrophe in them cannot end the literal.
            if (!custgroup)
                strSql.Append(" FROM ch_fee f where CURRENCY<>'" + SqlStr(billcurr) + "' AND CUSTOMERNAME='" + SqlStr(billcust) + "'");
            else
                strSql.Append(" FROM ch_fee f where CURRENCY<>'" + SqlStr(billcurr) + "'");

            if (!String.IsNullOrEmpty(feesql))
            {
                // feesql is appended as raw SQL. AddBill adds the same customer test to its feesql
                // when custgroup is false, so passing the same feesql and custgroup to both keeps
                // their customer scope aligned.
                strSql.Append(" and " + feesql);
            }
            return SetCurrExrateData(strSql);
        }

        /// <summary>
        /// 设置列表查询数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChFeeExrate> SetCurrExrateData(StringBuilder strSql)
        {
            List<ChFeeExrate> list = new List<ChFeeExrate>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ChFeeExrate model = new ChFeeExrate();
                    model.CURR = Convert.ToString(dataReader["CURRENCY"]);
                    // EXRATE starts at 0, and DFEXRATE carries the fee's stored rate as a default.
                    // AddBill converts through GetExrate, which reads only EXRATE, so an entry
                    // left at 0 gives that currency's fees an AMOUNT of 0.
                    model.EXRATE = 0;
                    if (dataReader["EXCHANGERATE"] != DBNull.Value) model.DFEXRATE = Convert.ToDecimal(dataReader["EXCHANGERATE"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }
        #endregion

        #region 录入核销收款金额

        /// <summary>
        /// 录入核销收款金额
        /// </summary>
        /// <param name="bodyList">体列表</param>
        /// <returns></returns>
        public static DBResult AddDetail(string billno, List<BillChfeeDetail> bodyList, string curr, string companyid)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    string feetype;//自然缩略词前七位
                    // One parameterised insert and one update are prepared and refilled for each
                    // fee. Parameters.Clear() removes the previous fee's values before the new
                    // ones are added.
                    DbCommand dbCommand = db.GetSqlStringCommand("insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY\r\n                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME\r\n                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) \r\n                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY\r\n                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME\r\n                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    // ORDERAMOUNT rises by the settled amount in the fee's own currency, which
                    // lowers the balance seen by the fee queries by the same amount. ISNULL treats
                    // a NULL starting value as 0.
                    DbCommand upddbCommand = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");
                    // A null list commits an empty transaction and still reports success.
                    if (bodyList != null)
                    {
                        foreach (BillChfeeDetail item in bodyList)
                        {
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", System.Data.DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(dbCommand, "@BILLNO", System.Data.DbType.String, billno);
                            db.AddInParameter(dbCommand, "@BSNO", System.Data.DbType.String, item.BSNO);
                            db.AddInParameter(dbCommand, "@MBLNO", System.Data.DbType.String, item.MBLNO);
                            db.AddInParameter(dbCommand, "@HBLNO", System.Data.DbType.String, item.HBLNO);
                            db.AddInParameter(dbCommand, "@CUSTOMERNAME", System.Data.DbType.String, item.FeeObjName);
                            // BSTYPE is true only when the first seven characters of BSNO equal
                            // the literal. A null BSNO, or one shorter than seven characters,
                            // makes Substring throw, and the catch then rolls back every line
                            // written so far.
                            feetype = item.BSNO.Substring(0, 7);
                            if (feetype == "topseae")
                                db.AddInParameter(dbCommand, "@BSTYPE", System.Data.DbType.Boolean, true);
                            else
                                db.AddInParameter(dbCommand, "@BSTYPE", System.Data.DbType.Boolean, false);
                            db.AddInParameter(dbCommand, "@FEEID", System.Data.DbType.String, item.CH_ID);
                            db.AddInParameter(dbCommand, "@FEENAME", System.Data.DbType.String, item.FeeName);
                            // An empty curr keeps each fee's own currency; any other value,
                            // including null, is written as the line currency. In both cases
                            // AMOUNT is the entered DoAmount with no conversion.
                            if (curr == "")
                            {
                                db.AddInParameter(dbCommand, "@CURRENCY", System.Data.DbType.String, item.Currency);
                                db.AddInParameter(dbCommand, "@AMOUNT", System.Data.DbType.Decimal, item.DoAmount);
                            }
                            else
                            {
                                db.AddInParameter(dbCommand, "@CURRENCY", System.Data.DbType.String, curr);
                                db.AddInParameter(dbCommand, "@AMOUNT", System.Data.DbType.Decimal, item.DoAmount);
                            }
                            // DOAMOUNT starts at 0, CATEGORY is fixed at 5 and BILLSTATUS at 1.
                            // DelFeeDo counts CATEGORY 2 and 5 lines when it rebuilds ORDERAMOUNT,
                            // so these lines are included in that rebuild.
                            db.AddInParameter(dbCommand, "@DOAMOUNT", System.Data.DbType.Decimal, 0);
                            db.AddInParameter(dbCommand, "@FEETYPE", System.Data.DbType.Int16, item.FeeType);
                            db.AddInParameter(dbCommand, "@CATEGORY", System.Data.DbType.Int16, 5);
                            db.AddInParameter(dbCommand, "@BILLSTATUS", System.Data.DbType.Int16, 1);
                            db.AddInParameter(dbCommand, "@ISDELETED", System.Data.DbType.Boolean, false);
                            db.AddInParameter(dbCommand, "@CREATETIME", System.Data.DbType.DateTime, DateTime.Now);
                            db.AddInParameter(dbCommand, "@EXCHANGERATE", System.Data.DbType.Decimal, item.ExChangerate);//换算汇率也从费用中读出保存
                            db.AddInParameter(dbCommand, "@ORIGCURRENCY", System.Data.DbType.String, item.Currency); //原始费用币别
                            db.AddInParameter(dbCommand, "@ORIGAMOUNT", System.Data.DbType.Decimal, item.StlAmount); //原始核销金额
                            db.AddInParameter(dbCommand, "@INVOICESETTLENO", System.Data.DbType.String, "");
                            db.AddInParameter(dbCommand, "@COMPANYID", System.Data.DbType.String, companyid); 
                            // Passing the transaction runs the insert on the transaction's
                            // connection. Without it the call would open a separate connection
                            // outside this batch.
                            db.ExecuteNonQuery(dbCommand, transaction);

                            upddbCommand.Parameters.Clear();
                            db.AddInParameter(upddbCommand, "@GID", System.Data.DbType.String, item.CH_ID);
                            // The same StlAmount goes into ORIGAMOUNT and into the ORDERAMOUNT
                            // increase, so a fee's ORDERAMOUNT grows by exactly the ORIGAMOUNT of
                            // the lines added for it.
                            db.AddInParameter(upddbCommand, "@ORDERAMOUNT", System.Data.DbType.Decimal, item.StlAmount);
                            db.ExecuteNonQuery(upddbCommand, transaction);
                        }
                    }

                    // Commit runs only after every fee has been processed; any exception before it
                    // leads to the rollback.
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // On failure the transaction is rolled back and a fixed message is returned.
                    // The exception text is not placed in the result.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            // On success, whatever Message the new DBResult already held is appended to the fixed
            // text.
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion

        #region 生成核销账单

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static DBResult AddBill(string billno, string billcust, string billcurr, string feesql, List<ChFeeExrate> exratelist, string companyid,bool custgroup=false)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Without custgroup, the fee selection is narrowed to the bill customer,
                    // quote-doubled by SqlStr. With custgroup, every customer matched by feesql is
                    // included.
                    if(!custgroup)
                        feesql = feesql + " AND CUSTOMERNAME='" + SqlStr(billcust) + "'";
                    // GetFeeDetailList reads through its own connection before any insert on this
                    // transaction, so it sees the balances as they stood before this bill.
                    List<ChFeeDetail> list = GetFeeDetailList(feesql);

                    DbCommand dbCommand = db.GetSqlStringCommand("insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY\r\n                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME\r\n                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) \r\n                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY\r\n                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME\r\n                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    DbCommand upddbCommand = db.GetSqlStringCommand("UPDATE CH_FEE SET ORDERAMOUNT=ISNULL(ORDERAMOUNT,0)+@ORDERAMOUNT WHERE GID=@GID ");
                    if (list != null)
                    {
                        foreach (ChFeeDetail item in list)
                        {
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(dbCommand, "@BILLNO", DbType.String, billno);
                            db.AddInParameter(dbCommand, "@BSNO", DbType.String, item.BSNO);
                            // MBLNO and HBLNO are written as empty strings because
                            // GetFeeDetailList does not select them.
                            db.AddInParameter(dbCommand, "@MBLNO", DbType.String, "");
                            db.AddInParameter(dbCommand, "@HBLNO", DbType.String, "");
                            db.AddInParameter(dbCommand, "@CUSTOMERNAME", DbType.String, item.CustomerName);
                            string feetype = item.BSNO.Substring(0,7);//自然缩略词前七位
                            if (feetype == "topseae")
                                db.AddInParameter(dbCommand, "@BSTYPE", DbType.Boolean, true);
                            else
                                db.AddInParameter(dbCommand, "@BSTYPE", DbType.Boolean, false);
                            db.AddInParameter(dbCommand, "@FEEID", DbType.String, item.CH_ID);
                            db.AddInParameter(dbCommand, "@FEENAME", DbType.String, item.FeeName);
                            // An empty or null billcurr keeps each fee's own currency; otherwise
                            // every line is written in the bill currency.
                            if (billcurr == null || billcurr == "")
                                db.AddInParameter(dbCommand, "@CURRENCY", DbType.String, item.Currency);
                            else
                                db.AddInParameter(dbCommand, "@CURRENCY", DbType.String, billcurr);
                            // Three cases set AMOUNT and EXCHANGERATE. A fee already in billcurr,
                            // or no billcurr at all, gives StlAmount at rate 1; otherwise
                            // StlAmount is converted with GetExrate. Example: a 100 USD fee on an
                            // RMB bill whose list gives USD an EXRATE of 7.1 yields AMOUNT 710 and
                            // EXCHANGERATE 7.1.
                            if (billcurr == item.Currency)
                            {
                                db.AddInParameter(dbCommand, "@AMOUNT", DbType.Decimal, item.StlAmount);
                                db.AddInParameter(dbCommand, "@DOAMOUNT", DbType.Decimal, 0);
                                db.AddInParameter(dbCommand, "@EXCHANGERATE", DbType.Decimal, 1);
                            }
                            else
                            {
                                if (billcurr == null || billcurr == "")
                                {
                                    db.AddInParameter(dbCommand, "@AMOUNT", DbType.Decimal, item.StlAmount);
                                    db.AddInParameter(dbCommand, "@DOAMOUNT", DbType.Decimal, 0);
                                    db.AddInParameter(dbCommand, "@EXCHANGERATE", DbType.Decimal, 1);
                                }
                                else
                                {
                                    // The rate comes from the caller's exratelist, not from the
                                    // fee's own EXCHANGERATE. A currency missing from that list
                                    // gives rate 0, and therefore an AMOUNT and EXCHANGERATE of 0.
                                    decimal rate = GetExrate(item.Currency, exratelist);
                                    db.AddInParameter(dbCommand, "@AMOUNT", DbType.Decimal, item.StlAmount * rate);
                                    db.AddInParameter(dbCommand, "@DOAMOUNT", DbType.Decimal, 0);
                                    db.AddInParameter(dbCommand, "@EXCHANGERATE", DbType.Decimal, rate);
                                }
                            }
                            db.AddInParameter(dbCommand, "@FEETYPE", DbType.Int16, item.FeeType);
                            db.AddInParameter(dbCommand, "@ORIGCURRENCY", DbType.String, item.Currency);
                            // ORIGAMOUNT and the ORDERAMOUNT increase below both use the
                            // unconverted StlAmount. Fee balances therefore stay in the fee's own
                            // currency whatever the bill currency is.
                            db.AddInParameter(dbCommand, "@ORIGAMOUNT", DbType.Decimal, item.StlAmount);
                            db.AddInParameter(dbCommand, "@CATEGORY", DbType.Int16, 5);
                            db.AddInParameter(dbCommand, "@BILLSTATUS", DbType.Int16, 1);
                            db.AddInParameter(dbCommand, "@ISDELETED", DbType.Boolean, false);
                            db.AddInParameter(dbCommand, "@CREATETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(dbCommand, "@INVOICESETTLENO", DbType.String, "");
                            db.AddInParameter(dbCommand, "@COMPANYID", DbType.String, companyid);
                            db.ExecuteNonQuery(dbCommand, transaction);

                            upddbCommand.Parameters.Clear();
                            db.AddInParameter(upddbCommand, "@GID", DbType.String, item.CH_ID);
                            db.AddInParameter(upddbCommand, "@ORDERAMOUNT", DbType.Decimal, item.StlAmount);
                            db.ExecuteNonQuery(upddbCommand, transaction);
                        }
                    }
                    // The result is replaced before Commit. If Commit itself throws, the catch
                    // still turns the result into a failure.
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // After a successful commit the message is overwritten with 保存成功, so the 成功 set inside
            // the try is never returned.
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }

        /// <summary>
        /// Returns EXRATE of the last entry whose CURR equals curr, or 0 when the list is null or
        /// nothing matches. The comparison is ordinal and case-sensitive, so usd does not match
        /// USD.
        /// </summary>
        public static decimal GetExrate(string curr, List<ChFeeExrate> exratelist)
        {
            decimal result = 0;
            if (exratelist != null)
            {
                foreach(ChFeeExrate item in exratelist)
                {
                    if(item.CURR==curr)
                    {
                        result= item.EXRATE;
                    }
                }
            }
            return result;
        }
        #endregion

        #region 删除费用列表

        /// <summary>
        /// 删除费用列表
        /// </summary>
        /// <param name="boday">体列表</param>
        /// <returns></returns>
        public static DBResult DelFeeDo(List<Chfee_do_detail> boday)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // A null list commits nothing and still reports success.
                    if (boday != null)
                    {
                        // ORDERAMOUNT is rebuilt rather than decreased: it becomes the sum of
                        // ORIGAMOUNT over the fee's other ch_fee_do lines with CATEGORY 2 or 5,
                        // leaving out the line being removed. Example: a fee with lines of 100 and
                        // 40 has ORDERAMOUNT set to 100 when the 40 line is deleted.
                        DbCommand dbCommand = db.GetSqlStringCommand("update ch_fee set ORDERAMOUNT=isnull((select sum(ORIGAMOUNT) from ch_fee_do where GID<>@FEEDOID and feeid=ch_fee.gid and CATEGORY in(2,5) ),0) where GID=@GID");
                        DbCommand dbdelCommand = db.GetSqlStringCommand("delete from ch_fee_do where GID=@FEEDOID");
                        foreach (Chfee_do_detail item in boday)
                        {
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@FEEDOID", DbType.String, item.FEEDOID);
                            db.AddInParameter(dbCommand, "@GID", DbType.String, item.FEEID);
                            // @GID must be the CH_FEE GID taken from FEEID, not the line id. A
                            // value matching no fee updates nothing, while the line is still
                            // deleted below.
                            db.ExecuteNonQuery(dbCommand, transaction);

                            dbdelCommand.Parameters.Clear();
                            db.AddInParameter(dbdelCommand, "@FEEDOID", DbType.String, item.FEEDOID);
                            // The rebuild already excludes @FEEDOID, so running it before or after
                            // this delete gives the same value. Earlier deletes in the same
                            // transaction are visible to later rebuilds, so several lines of one
                            // fee end with the sum of the lines that remain.
                            db.ExecuteNonQuery(dbdelCommand, transaction);
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }
        #endregion

        #region 执行存储过程更新账单状态

        /// <summary>
        /// 执行存储过程更新账单状态
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static int p_update_Amount(string billno)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Runs p_update_recvapplycation for the bill number on its own connection and outside
            // any transaction. A database error propagates to the caller, and the return value is
            // always 0.
            DbCommand dbCommandSave = db.GetStoredProcCommand("p_update_recvapplycation");
            db.AddInParameter(dbCommandSave, "@con_no", System.Data.DbType.String, billno);
            db.ExecuteNonQuery(dbCommandSave);
            return 0;
        }
        #endregion

        #region 提交单据

        /// <summary>
        /// 提交单据
        /// </summary>
        /// <param name="bill">单据号</param>
        /// <returns></returns>
        public static DBResult SubmitAudit(string WorkFlowName, string USERID, string bill)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Submitting sets BILLSTATUS to 2 for every row with that BILLNO, whatever its
                    // current status. Zero affected rows still counts as success.
                    DbCommand dbCommand = db.GetSqlStringCommand("update ch_fee_recvapplication set BILLSTATUS=2 where BILLNO=@BILLNO");
                    dbCommand.Parameters.Clear();
                    db.AddInParameter(dbCommand, "@BILLNO", DbType.String, bill);
                    db.ExecuteNonQuery(dbCommand, transaction);
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "提交审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // The result built inside the try is returned as it is, with no later overwrite of the
            // message.
            return result;
        }
        /// <summary>
        /// Submits a comma-separated list of bill numbers in one transaction, so one failed update
        /// rolls back the others. Items are not trimmed, so "A, B" updates the BILLNO " B" with its
        /// leading space. A null bills throws in Split before any connection exists.
        /// </summary>
        public static DBResult SubmitAuditList(string bills)
        {
            DBResult result = new DBResult();
            string[] strArray = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            DbConnection connection = db.CreateConnection();
            try
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // String.Split always returns at least one element, so an empty bills string
                    // still runs one update, for BILLNO ''.
                    foreach (string bill in strArray)
                    {
                        DbCommand dbCommand = db.GetSqlStringCommand("update ch_fee_recvapplication set BILLSTATUS=2 where BILLNO=@BILLNO");
                        dbCommand.Parameters.Clear();
                        db.AddInParameter(dbCommand, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(dbCommand, transaction);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "提交审核成功";
                    }
                    transaction.Commit();
                }
                catch (System.Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "提交审核错误，请重试或联系系统管理员";
                    return result;
                }
            }
            finally
            {
                // The finally disposes the connection even when Open or BeginTransaction throws
                // outside the inner catch. Those exceptions still propagate to the caller.
                if (connection != null)
                    connection.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 提交单据撤销
        /// </summary>
        /// <param name="bill">单据号</param>
        /// <returns></returns>
        public static DBResult SubmitAuditBack(string bill)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Revoking a submission sets BILLSTATUS back to 1, reversing SubmitAudit. The
                    // current status is not checked first.
                    DbCommand dbCommand = db.GetSqlStringCommand("update ch_fee_recvapplication set BILLSTATUS=1 where BILLNO=@BILLNO");
                    dbCommand.Parameters.Clear();
                    db.AddInParameter(dbCommand, "@BILLNO", DbType.String, bill);
                    db.ExecuteNonQuery(dbCommand, transaction);
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "撤销提交成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Batch form of SubmitAuditBack, with the same comma splitting, single transaction and
        /// finally-disposed connection as SubmitAuditList.
        /// </summary>
        public static DBResult SubmitAuditBackList(string bills)
        {
            DBResult result = new DBResult();
            string[] strArray = bills.Split(',');
            Database db = DatabaseFactory.CreateDatabase();
            DbConnection connection = db.CreateConnection();
            try
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (string bill in strArray)
                    {
                        DbCommand dbCommand = db.GetSqlStringCommand("update ch_fee_recvapplication set BILLSTATUS=1 where BILLNO=@BILLNO");
                        dbCommand.Parameters.Clear();
                        db.AddInParameter(dbCommand, "@BILLNO", DbType.String, bill);
                        db.ExecuteNonQuery(dbCommand, transaction);
                        result = new DBResult();
                        result.Success = true;
                        result.Message = "撤销提交成功";
                    }
                    transaction.Commit();
                }
                catch (System.Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "撤销提交错误，请重试或联系系统管理员";
                    return result;
                }
            }
            finally
            {
                if (connection != null)
                    connection.Dispose();
            }
            return result;
        }
        #endregion

        #region 驳回单据

        /// <summary>
        /// 驳回单据
        /// </summary>
        /// <param name="boday">列表</param>
        /// <returns></returns>
        public static DBResult AuditBackList(List<ChRecvapplication> boday)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // A null list commits nothing and still reports the rejection as done.
                    if (boday != null)
                    {
                        // Rejection sets BILLSTATUS to 6 for each listed bill. Only BILLNO is read
                        // from each model, and all updates commit together.
                        DbCommand dbCommand = db.GetSqlStringCommand("update ch_fee_recvapplication set BILLSTATUS=6 where BILLNO=@BILLNO");
                        foreach (ChRecvapplication item in boday)
                        {
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@BILLNO", DbType.String, item.BILLNO);
                            db.ExecuteNonQuery(dbCommand, transaction);
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "完成驳回";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "驳回出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            result.Message = "完成驳回";
            return result;
        }
        #endregion

        #region 获取单据列表权限(dynamic)(RangDA.cs)

        /// <summary>
        /// 获得单据列表页权限数据
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        public static string GetRangDAListStr(string tb, string userid, string username, string companyid)
        {
            string str = "";
            // companyid is quote-doubled once here because the department and company clauses
            // below embed it in literals.
            companyid = SqlStr(companyid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // The permission row is found by a fixed module name and the user id. GetRangDAStr
            // uses a different module name, so the two filters are set by separate permission
            // rows.
            strSql.Append("  where [NAME]='modRecvSettleAppList' and USERID='" + SqlStr(userid) + "' and ISDELETE=0");
            // With no matching non-deleted permission row the range stays 4, which limits results
            // to the user's own applications.
            string visiblerange = "4";
            string operaterange = "4";

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    visiblerange = Convert.ToString(dataReader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dataReader["OPERATERANGE"]);
                    // Only the first row is used. With several rows, which one comes first is up
                    // to the database, since the query has no ORDER BY.
                    break;
                }
                dataReader.Close();
            }
            //visiblerange员工可见权限范围　0:ALL 1:公司 2:部门 3:小组 4:个人
            if (visiblerange == "4")
            {//4:个人
                // Range 4 and range 3 build the same clause: only applications whose APPLICANT
                // equals the user id.
                str = " (APPLICANT='" + SqlStr(userid) + "')";
            }
            else if (visiblerange == "3")
            {//3:小组
                str = " (APPLICANT='" + SqlStr(userid) + "')";
            }
            else if (visiblerange == "2")
            {//2:部门
                RangeDA user = new RangeDA();
                // GetDEPTNAME's result is quote-doubled before use. The applicant must be linked
                // to companyid in user_company and have a user_baseinfo row with that DEPTNAME.
                string deptname = SqlStr(user.GetDEPTNAME(userid));
                str = " APPLICANT in (select USERID from user_company where COMPANYID='" + companyid + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')";
            }
            else if (visiblerange == "1")
            {//1:公司
                // Company range keeps applications whose applicant is linked to companyid in
                // user_company.
                str = " APPLICANT in (select USERID from user_company where COMPANYID='" + companyid + "')";
            }
            else if (visiblerange == "0")
            {//0:ALL
                // Range 0 returns an always-true clause rather than an empty string, so callers
                // still AND it in but it removes nothing.
                str = " 1=1 ";
            }
            // Any range value outside 0 to 4 leaves str empty, and the callers then add no
            // visibility condition.
            return str;
        }
        /// <summary>
        /// 获得单据列表页权限数据
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string str = "";
            // username is quote-doubled because this variant matches staff name columns of the
            // bill, not an applicant id.
            username = SqlStr(username);
            companyid = SqlStr(companyid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modRecvSettleAppSearch' and USERID='" + SqlStr(userid) + "' and ISDELETE=0");
            string visiblerange = "4";
            string operaterange = "4";

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    visiblerange = Convert.ToString(dataReader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dataReader["OPERATERANGE"]);
                    break;
                }
                dataReader.Close();
            }
            //visiblerange员工可见权限范围　0:ALL 1:公司 2:部门 3:小组 4:个人
            if (visiblerange == "4")
            {//4:个人
                // Range 4 and range 3 keep rows where the username appears as OP, INPUTBY, SALE or
                // CUSTSERVICE. These columns hold names, so userid is not used here.
                str = " (OP='" + username + "' OR INPUTBY='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" + username + "')";
            }
            else if (visiblerange == "3")
            {//3:小组
                str = " (OP='" + username + "' OR INPUTBY='" + username + "' OR SALE='" + username + "' OR CUSTSERVICE='" + username + "')";
            }
            else if (visiblerange == "2")
            {//2:部门
                RangeDA user = new RangeDA();
                string deptname = SqlStr(user.GetDEPTNAME(userid));
                // For department range, each of the four staff columns is tested against the
                // ShowName of users who are both linked to companyid and in the user's department.
                // The same subquery is repeated once per column.
                str = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')))";
            }
            else if (visiblerange == "1")
            {//1:公司
                // Company range drops the department test and keeps rows where any staff column
                // names a user linked to companyid.
                str = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + companyid + "')))";
            }
            else if (visiblerange == "0")
            {//0:ALL
                str = " 1=1 ";
            }
            // As in GetRangDAListStr, a range value outside 0 to 4 returns an empty string, and no
            // filter is applied.
            return str;
        }

        /// <summary>
        /// SQL字符串常量转义
        /// </summary>
        private static string SqlStr(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; for
            // example a'b becomes a''b. Null is returned as null, which concatenates as an empty
            // string.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
