/*
 * Reads advance-payment records and their settlement detail rows from SQL Server through the
 * Enterprise Library Database factory, and also reads import contract rows for an audit list. Each
 * public query method builds a SELECT in a StringBuilder, may narrow it with text from the caller,
 * and passes the finished SQL to a private mapper. The mapper opens a reader on the default
 * configured database and copies each row into a new model object, with every column stored as a
 * string through Convert.ToString except a few numeric keys. The single-record helpers call the
 * list methods and take the first row, or a blank model when nothing matches. No state is kept
 * between calls: each query creates its own Database object and reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;


namespace CalbeRo.Areas.Import.DAL.CW
{
    /// <summary>
    /// All members are static and keep no fields, so callers use the class directly without
    /// creating an instance.
    /// </summary>
    public class CWAdvancePaymentDAL
    {
        /// <summary>
        /// Returns every non-deleted advance payment ordered by bill number, with some columns
        /// derived in SQL. REMAIN is amount minus doamount at two decimals, so amount 1000 and
        /// doamount 400 give 600.00. RKAmount totals DoAmount from the SalesAdvancePay_state rows
        /// that share the bill number.
        /// </summary>
        public static List<CWAdvancePayment> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ap.gid,ap.linkgid,ap.billno,ap.CUSTOMERNAME,ap.currency,convert(numeric(18,2),ap.amount) amount,convert(numeric(18,2),ap.doamount) doamount ");
            strSql.Append(" ,convert(numeric(18,2),(ap.amount-ap.doamount)) REMAIN,ap.CREATEUSER, ");
            strSql.Append(" dbo.trimdate(ap.CREATETIME) CREATETIME,ap.VOUCHERNO,ap.REMARK, ");
            strSql.Append(" (select showname from [user] where gid=ap.createuser) CREATEUSERREF,ap.COMPANYID, ");
            strSql.Append(" (select NAME from [company] where gid=ap.companyid) COMPANYREF, ");
            // The fee type label comes from tSysEnumValue with LangId 0 and enum type 99020.
            // GetDataList_Import uses a different enum type for the same column, so the two lists
            // can show different labels for one fee type code.
            strSql.Append(" ap.feetype,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ap.Feetype) FEETYPEREF, ");
            // ISFINISH 0 becomes the Chinese "no" label, and any other value, including NULL,
            // becomes "yes". ISVOU is "yes" only when it equals 1. ISVOU is returned under its own
            // column name, so the model receives the label text and not the stored flag.
            strSql.Append(" case ISFINISH when 0 then '否' else '是' end ISFINISHREF,case ap.ISVOU when 1 then '是' else '否' end as ISVOU,BANKACCID,  ");
            strSql.Append(" (select ACCNAME from [cw_accitems] where ACCID=ap.BANKACCID) BANKACCIDNAME,EXCHANGERATE,REASON ");
            // isnull turns a bill with no state rows into 0 instead of NULL, and SetData_Import
            // depends on that when it subtracts this value.
            strSql.Append(" ,isnull((select sum(DoAmount) from SalesAdvancePay_state where AD_BILLNO=ap.BILLNO),0) RKAmount");
            strSql.Append(" FROM ch_fee_advance_payment ap ");
            strSql.Append(" where ap.isdelete=0 ");
            // strCondition is appended as raw SQL after an AND, so it must be a complete boolean
            // expression over the ap alias or unqualified columns. A null or empty value returns
            // all non-deleted rows.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The caller's text sits before this ORDER BY, so it cannot supply an ordering of its
            // own.
            strSql.Append(" order by billno ");
            return SetData(strSql);
        }

        /// <summary>
        /// Runs the full list query and keeps only the first row, which has the lowest bill number
        /// because of the ORDER BY. When nothing matches it returns a new empty model and never
        /// null, so callers should test a field such as GID rather than the reference.
        /// </summary>
        public static CWAdvancePayment GetData(string condition)
        {
            List<CWAdvancePayment> list = new List<CWAdvancePayment>();
            list = GetDataList(condition);
            if (list.Count > 0)
                return list[0];
            else
                return new CWAdvancePayment();
        }

        /// <summary>
        /// Executes the SQL text unchanged on the default configured database and copies each row
        /// into a CWAdvancePayment. The column names read here must match the aliases in
        /// GetDataList. NULL columns become empty strings, because Convert.ToString turns DBNull
        /// into an empty string.
        /// </summary>
        private static List<CWAdvancePayment> SetData(StringBuilder strSql)
        {
            List<CWAdvancePayment> evaluateList = new List<CWAdvancePayment>();
            Database db = DatabaseFactory.CreateDatabase();
            // Each call gets its own connection through a new Database instance. The using block
            // disposes the reader even if a mapping line throws partway through the loop.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
               
                while (dr.Read())
                {
                    CWAdvancePayment data = new CWAdvancePayment();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.LINKGID = Convert.ToString(dr["LINKGID"]);
                    data.BILLNO = Convert.ToString(dr["BILLNO"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    data.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    // Numeric values such as AMOUNT are kept in their decimal string form, so the
                    // two-decimal scale set by the SQL convert survives: 1000 is stored as
                    // 1000.00.
                    data.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    data.DOAMOUNT = Convert.ToString(dr["DOAMOUNT"]);
                    data.REMAIN = Convert.ToString(dr["REMAIN"]);
                    data.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    data.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    data.REMARK = Convert.ToString(dr["REMARK"]);
                    data.EXCHANGERATE = Convert.ToString(dr["EXCHANGERATE"]);
                    data.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    data.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    data.ISVOU = Convert.ToString(dr["ISVOU"]);
                    data.BANKACCID = Convert.ToString(dr["BANKACCID"]);
                    data.BANKACCIDNAME = Convert.ToString(dr["BANKACCIDNAME"]);
                    data.CREATEUSERREF = Convert.ToString(dr["CREATEUSERREF"]);
                    data.COMPANYREF = Convert.ToString(dr["COMPANYREF"]);
                    data.FEETYPE = Convert.ToString(dr["FEETYPE"]);
                    data.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    data.ISFINISHREF = Convert.ToString(dr["ISFINISHREF"]);
                    data.REASON = Convert.ToString(dr["REASON"]);
                    data.RKAMOUNT = Convert.ToString(dr["RKAMOUNT"]);
                    evaluateList.Add(data);
                }
                dr.Close();
            }
            return evaluateList;
        }


        /// <summary>
        /// Runs the same query as GetDataList except for the enum type used to label the fee type.
        /// Rows are mapped through SetData_Import, which also fills UnRKAMOUNT.
        /// </summary>
        public static List<CWAdvancePayment> GetDataList_Import(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ap.gid,ap.linkgid,ap.billno,ap.CUSTOMERNAME,ap.currency,convert(numeric(18,2),ap.amount) amount,convert(numeric(18,2),ap.doamount) doamount ");
            strSql.Append(" ,convert(numeric(18,2),(ap.amount-ap.doamount)) REMAIN,ap.CREATEUSER, ");
            strSql.Append(" dbo.trimdate(ap.CREATETIME) CREATETIME,ap.VOUCHERNO,ap.REMARK, ");
            strSql.Append(" (select showname from [user] where gid=ap.createuser) CREATEUSERREF,ap.COMPANYID, ");
            strSql.Append(" (select NAME from [company] where gid=ap.companyid) COMPANYREF, ");
            strSql.Append(" ap.feetype,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=21 and EnumValueID=ap.Feetype) FEETYPEREF, ");
            strSql.Append(" case ISFINISH when 0 then '否' else '是' end ISFINISHREF,case ap.ISVOU when 1 then '是' else '否' end as ISVOU,BANKACCID,  ");
            strSql.Append(" (select ACCNAME from [cw_accitems] where ACCID=ap.BANKACCID) BANKACCIDNAME,EXCHANGERATE,REASON ");
            strSql.Append(" ,isnull((select sum(DoAmount) from SalesAdvancePay_state where AD_BILLNO=ap.BILLNO),0) RKAmount");
            strSql.Append(" FROM ch_fee_advance_payment ap ");
            strSql.Append(" where ap.isdelete=0 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" order by billno ");
            return SetData_Import(strSql);
        }


        /// <summary>
        /// Works like SetData, with one extra field computed in .NET from two columns of the same
        /// row, so the column list in GetDataList_Import must keep both AMOUNT and RKAmount.
        /// </summary>
        private static List<CWAdvancePayment> SetData_Import(StringBuilder strSql)
        {
            List<CWAdvancePayment> evaluateList = new List<CWAdvancePayment>();
            Database db = DatabaseFactory.CreateDatabase();
            // As in SetData, each call opens its own reader on a new Database instance, and the
            // reader is released when the using block ends.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (dr.Read())
                {
                    CWAdvancePayment data = new CWAdvancePayment();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.LINKGID = Convert.ToString(dr["LINKGID"]);
                    data.BILLNO = Convert.ToString(dr["BILLNO"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    data.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    data.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    data.DOAMOUNT = Convert.ToString(dr["DOAMOUNT"]);
                    data.REMAIN = Convert.ToString(dr["REMAIN"]);
                    data.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    data.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    data.REMARK = Convert.ToString(dr["REMARK"]);
                    data.EXCHANGERATE = Convert.ToString(dr["EXCHANGERATE"]);
                    data.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    data.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    data.ISVOU = Convert.ToString(dr["ISVOU"]);
                    data.BANKACCID = Convert.ToString(dr["BANKACCID"]);
                    data.BANKACCIDNAME = Convert.ToString(dr["BANKACCIDNAME"]);
                    data.CREATEUSERREF = Convert.ToString(dr["CREATEUSERREF"]);
                    data.COMPANYREF = Convert.ToString(dr["COMPANYREF"]);
                    data.FEETYPE = Convert.ToString(dr["FEETYPE"]);
                    data.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    data.ISFINISHREF = Convert.ToString(dr["ISFINISHREF"]);
                    data.REASON = Convert.ToString(dr["REASON"]);
                    data.RKAMOUNT = Convert.ToString(dr["RKAMOUNT"]);
                    // UnRKAMOUNT is AMOUNT minus RKAMOUNT in decimal arithmetic: an amount of
                    // 1000.00 with 250.00 summed in SalesAdvancePay_state gives 750.00. RKAMOUNT
                    // is never NULL because of the isnull in the query. AMOUNT must be non-NULL,
                    // because Convert.ToDecimal cannot convert DBNull and throws for that row.
                    data.UnRKAMOUNT = Convert.ToString(Convert.ToDecimal(dr["AMOUNT"])-Convert.ToDecimal(dr["RKAMOUNT"]));
                    evaluateList.Add(data);
                }
                dr.Close();
            }
            return evaluateList;
        }



        //****************body*****************

        public static List<CWAdvancePaymentBody> GetBodyList(string strCondition)
        {
            // GetBodyList treats strCondition as a bill number and not as SQL. A non-empty value
            // adds WHERE BILLNO=@BILLNO, and SetBodyData binds the value as a parameter. A null or
            // empty value returns every row of ch_fee_advance_payment_detail in no set order.
            StringBuilder strSql = new StringBuilder();
            // Because the query selects apd.*, SetBodyData depends on the detail table having
            // every column it reads, such as SETTLELINKGID and DELETETIME. A missing column makes
            // the reader's name lookup throw.
            strSql.Append(" SELECT apd.*, ");
            strSql.Append(" (select showname from [user] where gid=apd.SETTLEUSER) SETTLEUSERREF, ");
            strSql.Append(" (select NAME from [company] where gid=apd.companyid) COMPANYREF  ");
            strSql.Append(" FROM ch_fee_advance_payment_detail apd ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where BILLNO=@BILLNO");
            }
            // The same string is passed on so that the parameter is added exactly when the WHERE
            // clause was appended. Both places test IsNullOrEmpty, which keeps the SQL and its
            // parameters in step.
            return SetBodyData(strSql, strCondition);
        }

        /// <summary>
        /// Returns the first detail row for the bill number, in whatever order the database yields
        /// it since the body query has no ORDER BY, or a new empty body when none exist.
        /// </summary>
        public static CWAdvancePaymentBody GetBodyData(string condition)
        {
            List<CWAdvancePaymentBody> list = new List<CWAdvancePaymentBody>();
            list = GetBodyList(condition);
            if (list.Count > 0)
                return list[0];
            else
                return new CWAdvancePaymentBody();
        }

        /// <summary>
        /// Unlike SetData, this builds a DbCommand so the bill number is sent as a typed string
        /// parameter instead of being spliced into the SQL text.
        /// </summary>
        private static List<CWAdvancePaymentBody> SetBodyData(StringBuilder strSql, string billNo)
        {
            List<CWAdvancePaymentBody> evaluateList = new List<CWAdvancePaymentBody>();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // Adding @BILLNO when the SQL has no placeholder, or leaving it out when the SQL has
            // one, would make execution fail. The shared IsNullOrEmpty test guards against both.
            if (!string.IsNullOrEmpty(billNo))
            {
                db.AddInParameter(cmd, "@BILLNO", DbType.String, billNo);
            }
            // The reader is opened from the prepared command, so the parameter added above goes
            // with the query.
            using (IDataReader dr = db.ExecuteReader(cmd))
            {

                while (dr.Read())
                {
                    CWAdvancePaymentBody data = new CWAdvancePaymentBody();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.LINKGID = Convert.ToString(dr["LINKGID"]);
                    data.BILLNO = Convert.ToString(dr["BILLNO"]);
                    data.SETTLELINKGID = Convert.ToString(dr["SETTLELINKGID"]);
                    data.SETTLEBILLNO = Convert.ToString(dr["SETTLEBILLNO"]);
                    data.FEETYPE = Convert.ToString(dr["FEETYPE"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    data.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    data.DOAMOUNT = Convert.ToString(dr["DOAMOUNT"]);
                    data.SETTLEUSER = Convert.ToString(dr["SETTLEUSER"]);
                    data.SETTLETIME = Convert.ToString(dr["SETTLETIME"]);
                    data.REMARK = Convert.ToString(dr["REMARK"]);
                    // ISDELETE is copied as text and not used as a filter, so deleted detail rows
                    // come back together with live ones. Callers that want only live rows must
                    // check this field.
                    data.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    data.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                    data.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                    data.COMPANYID = Convert.ToString(dr["COMPANYID"]); ;
                    data.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    data.SETTLEUSERREF = Convert.ToString(dr["SETTLEUSERREF"]);
                    data.COMPANYREF = Convert.ToString(dr["COMPANYREF"]);
                    evaluateList.Add(data);
                }
                dr.Close();
            }
            return evaluateList;
        }



        /// <summary>
        /// 获取预录入审批数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Import.Models.GARTADOR.XXHmb> GetAuditDataList(string strCondition, string sort, string USERID)
        {
            // Builds the audit list from Import_main, left-joined to country, company and the
            // vxxhprofitsum view. A contract with no match in those tables still appears, with the
            // joined fields empty. Many other columns come from scalar functions keyed on the
            // contract number.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT M.[id],M.[ContractNo],[HTH],[seller],M.[company],comp.name as companyname,[buyer],[STT], ");
            strSql.Append(" M.[countryid],[creator],[Auditor],[MainState],[printed],[AutoAPP],dbo.F_YN(convert(int,AutoAPP)) AutoAPPRef, ");
            strSql.Append(" dbo.F_YN(convert(int,printed)) printedRef, [ShipCompany_id], [BillNo] ,[BillType],[Vessel],[Voyage], ");
            // CONVERT style 23 produces yyyy-mm-dd text, so the model receives these dates as
            // strings with no time part.
            strSql.Append(" convert(varchar,dbo.trimdate(BillTime),23) BillTime,			convert(varchar,dbo.trimdate(Ex_sailingdate),23) Ex_sailingdate, ");
            strSql.Append(" convert(varchar,dbo.trimdate(m.Sailingdate),23) Sailingdate,	convert(varchar,dbo.trimdate(ArrivalDate),23) ArrivalDate, ");
            strSql.Append(" [ContainerNo],[SealNo],[TransactionMethod],[PaymentMethods],[SecurityDeposit],dbo.F_str(M.contractno) name, ");
            strSql.Append(" convert(varchar,dbo.trimdate(CustomsReleaseDate),23) CustomsReleaseDate,convert(varchar,dbo.trimdate(SamplingDate_Plan),23) SamplingDate_Plan, ");
            strSql.Append(" convert(varchar,dbo.trimdate(SamplingDate_Act),23) SamplingDate_Act,convert(varchar,dbo.trimdate(inspection_Signup_date),23) inspection_Signup_date,[inspection_no], ");
            strSql.Append(" convert(varchar,dbo.trimdate(inspection_date),23) inspection_date,c.country,convert(bigint ,M.TimeMark) as TimeMark , ");
            strSql.Append(" convert(varchar,dbo.trimdate(creattime),23) creattime ,		convert(varchar,dbo.trimdate(Audittime),23) Audittime , ");
            strSql.Append(" Freetime,CIQ_licence,CIQ_canbesearch,dbo.F_YN(convert(int,CIQ_canbesearch)) CIQ_canbesearchRef , ");
            strSql.Append(" convert(varchar,dbo.trimdate(tax_date),23) tax_date ,			convert(varchar,dbo.trimdate(tax_paydate),23) tax_paydate , ");
            // The status, port and shipping-company labels come from tSysEnumValue with LangId 0,
            // each under its own enum type. A code with no label gives NULL, which becomes an
            // empty string in the model.
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=M.MainState) as MainStateRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=5 and EnumValueID=M.ShipCompany_id) as ShipCompanyRef, ");
            strSql.Append(" M.port, M.remark,M.Writeoffs,M.ReceiptStatus,M.Receiptremark,dbo.F_YN(convert(int,ReceiptStatus)) ReceiptStatusRef, ");
            strSql.Append(" dbo.F_YN(convert(int,Writeoffs)) WriteoffsRef ,M.OwnApp,M.FinanceStatus,M.remark_2,M.remark_3,M.remark_4, ");
            strSql.Append(" M.Sampling_need,M.DeclareNumber,M.Inspection_Storage,M.DeliveryAddress,M.Contacter,M.Tel,M.Overfilled, ");
            strSql.Append(" convert(varchar,dbo.trimdate(Paydate),23) Paydate, convert(varchar,dbo.trimdate(M.E_Billtime),23) E_Billtime , ");
            strSql.Append(" convert(varchar,dbo.trimdate(HDtime),23) HDtime ,convert(varchar,dbo.trimdate(DeliveryDate),23) DeliveryDate , ");
            strSql.Append(" dbo.f_FactoryNo(M.contractno) FactoryNo,dbo.f_count(M.contractno) boxcount, ");
            strSql.Append(" dbo.f_pay_Amount_single(m.contractno) amount,dbo.f_weight(M.contractno) [weight], ");
            strSql.Append(" dbo.f_price(M.contractno) price,dbo.f_validdate(M.contractno) validdate, ");
            // cicode, ciname and AppNo are selected as constant literals so that SetAuditData
            // finds these columns in every row.
            strSql.Append(" '' cicode,'' ciname,'' AppNo ,M.TRADINGAGENCY");
            strSql.Append(" ,vx.FHPROFIT,vx.LCPROFIT,vx.OTPROFIT,vx.HK_profit,vx.RZ_profit ");
            // Maoli is the sum of amount times exchangerate over fees of type 1, minus the same
            // sum over fees of type 2, counting only the listed fee statuses. isnull makes a side
            // with no fees count as 0. For example, type 1 fees of 100 at rate 7 and 50 at rate 1
            // against one type 2 fee of 200 at rate 1 give 750 minus 200, which is 550.
            strSql.Append(" ,isnull((select sum(f1.amount*f1.exchangerate) from ch_fee f1 where f1.feetype=1 and f1.bsno=m.contractno and feestatus in (0,1,2,8,9,11)),0) -isnull((select sum(f1.amount*f1.exchangerate) from ch_fee f1 where f1.feetype=2 and f1.bsno=m.contractno and feestatus in (0,1,2,8,9,11)  ");
            strSql.Append("     ),0)  as Maoli  ");
            strSql.Append(" FROM [dbo].[Import_main] M left join code_country c on m.countryid=c.countryid ");
            strSql.Append(" left join company comp on comp.gid=M.company ");
            strSql.Append(" left join vxxhprofitsum vx on vx.bsno=M.contractno ");
            // Unlike the advance-payment queries there is no base WHERE here, so strCondition
            // becomes the whole filter and must not begin with AND. An empty value returns every
            // contract.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // DatasetSort.Getsortstring turns the sort argument into the ORDER BY list. When it
            // returns nothing, no ORDER BY is added and the rows come back in no set order.
            string orderStr = CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderStr))
            {
                strSql.Append(" order by " + orderStr);

            }
            return SetAuditData(strSql);
        }


        /// <summary>
        /// Maps each audit row into an XXHmb, mostly as strings. id and TimeMark are read with
        /// Convert.ToDecimal, so those two columns must be non-NULL in every row or the conversion
        /// throws.
        /// </summary>
        private static List<CalbeRo.Areas.Import.Models.GARTADOR.XXHmb> SetAuditData(StringBuilder strSql)
        {

            List<CalbeRo.Areas.Import.Models.GARTADOR.XXHmb> evaluateList = new List<CalbeRo.Areas.Import.Models.GARTADOR.XXHmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.Import.Models.GARTADOR.XXHmb data = new CalbeRo.Areas.Import.Models.GARTADOR.XXHmb();
                    data.name = Convert.ToString(dr["name"]);
                    data.country = Convert.ToString(dr["country"]);
                    data.weight = Convert.ToString(dr["weight"]);
                    data.id = Convert.ToDecimal(dr["id"]);
                    data.ContractNo = Convert.ToString(dr["ContractNo"]);
                    data.HTH = Convert.ToString(dr["HTH"]);
                    data.seller = Convert.ToString(dr["seller"]);
                    data.companyname = Convert.ToString(dr["companyname"]);
                    data.buyer = Convert.ToString(dr["buyer"]);
                    data.STT = Convert.ToString(dr["STT"]);
                    data.countryid = Convert.ToString(dr["countryid"]);
                    data.creator = Convert.ToString(dr["creator"]);
                    data.Auditor = Convert.ToString(dr["Auditor"]);
                    // Mainstate, MainstateRef, Printed and ValidDate differ in letter case from
                    // the aliases in the SELECT. These lookups rely on the reader matching column
                    // names without regard to case.
                    data.Mainstate = Convert.ToString(dr["Mainstate"]);
                    data.MainstateRef = Convert.ToString(dr["MainstateRef"]);
                    data.Printed = Convert.ToString(dr["Printed"]);
                    data.AutoAPP = Convert.ToString(dr["AutoAPP"]);
                    data.ShipCompany_id = Convert.ToString(dr["ShipCompany_id"]);
                    data.BillNo = Convert.ToString(dr["BillNo"]);
                    data.BillType = Convert.ToString(dr["BillType"]);
                    data.BillTime = Convert.ToString(dr["BillTime"]);
                    data.Vessel = Convert.ToString(dr["Vessel"]);
                    data.Voyage = Convert.ToString(dr["Voyage"]);
                    data.Ex_sailingdate = Convert.ToString(dr["Ex_sailingdate"]);
                    data.Sailingdate = Convert.ToString(dr["Sailingdate"]);
                    data.ArrivalDate = Convert.ToString(dr["ArrivalDate"]);
                    data.ContainerNo = Convert.ToString(dr["ContainerNo"]);
                    data.SealNo = Convert.ToString(dr["SealNo"]);
                    data.TransactionMethod = Convert.ToString(dr["TransactionMethod"]);
                    data.PaymentMethods = Convert.ToString(dr["PaymentMethods"]);
                    data.SecurityDeposit = Convert.ToString(dr["SecurityDeposit"]);
                    data.SamplingDate_Plan = Convert.ToString(dr["SamplingDate_Plan"]);
                    data.SamplingDate_Act = Convert.ToString(dr["SamplingDate_Act"]);
                    data.CustomsReleaseDate = Convert.ToString(dr["CustomsReleaseDate"]);
                    data.inspection_Signup_date = Convert.ToString(dr["inspection_Signup_date"]);
                    data.inspection_no = Convert.ToString(dr["inspection_no"]);
                    data.inspection_date = Convert.ToString(dr["inspection_date"]);
                    // TimeMark is cast to bigint in the query, so this decimal always holds a
                    // whole number.
                    data.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    data.cicode = Convert.ToString(dr["cicode"]);
                    data.ciname = Convert.ToString(dr["ciname"]);
                    // company holds the raw company key from Import_main, while companyname
                    // carries the name found through the company join.
                    data.company = Convert.ToString(dr["company"]);
                    data.creattime = Convert.ToString(dr["creattime"]);
                    data.Audittime = Convert.ToString(dr["Audittime"]);
                    data.Freetime = Convert.ToString(dr["Freetime"]);
                    data.CIQ_licence = Convert.ToString(dr["CIQ_licence"]);
                    data.CIQ_canbesearch = Convert.ToString(dr["CIQ_canbesearch"]);
                    data.CIQ_canbesearchRef = Convert.ToString(dr["CIQ_canbesearchRef"]);
                    data.tax_date = Convert.ToString(dr["tax_date"]);
                    data.tax_paydate = Convert.ToString(dr["tax_paydate"]);
                    data.port = Convert.ToString(dr["port"]);
                    data.remark = Convert.ToString(dr["remark"]);
                    data.portRef = Convert.ToString(dr["portRef"]);
                    data.AppNo = Convert.ToString(dr["AppNo"]);
                    data.ValidDate = Convert.ToString(dr["ValidDate"]);
                    data.Writeoffs = Convert.ToString(dr["Writeoffs"]);
                    data.WriteoffsRef = Convert.ToString(dr["WriteoffsRef"]);
                    data.AutoAPPRef = Convert.ToString(dr["AutoAPPRef"]);
                    data.printedRef = Convert.ToString(dr["printedRef"]);
                    data.ShipCompanyRef = Convert.ToString(dr["ShipCompanyRef"]);
                    data.Paydate = Convert.ToString(dr["Paydate"]);
                    data.E_Billtime = Convert.ToString(dr["E_Billtime"]);
                    data.HDtime = Convert.ToString(dr["HDtime"]);
                    data.FinanceStatus = Convert.ToString(dr["FinanceStatus"]);
                    data.remark_2 = Convert.ToString(dr["remark_2"]);
                    data.remark_3 = Convert.ToString(dr["remark_3"]);
                    data.remark_4 = Convert.ToString(dr["remark_4"]);
                    data.Sampling_need = Convert.ToString(dr["Sampling_need"]);
                    data.DeclareNumber = Convert.ToString(dr["DeclareNumber"]);
                    data.Inspection_Storage = Convert.ToString(dr["Inspection_Storage"]);
                    data.DeliveryDate = Convert.ToString(dr["DeliveryDate"]);
                    data.DeliveryAddress = Convert.ToString(dr["DeliveryAddress"]);
                    data.Contacter = Convert.ToString(dr["Contacter"]);
                    data.Tel = Convert.ToString(dr["Tel"]);
                    data.Overfilled = Convert.ToString(dr["Overfilled"]);
                    data.OwnApp = Convert.ToString(dr["OwnApp"]);
                    data.ReceiptStatus = Convert.ToString(dr["ReceiptStatus"]);
                    data.ReceiptStatusRef = Convert.ToString(dr["ReceiptStatusRef"]);
                    data.Receiptremark = Convert.ToString(dr["Receiptremark"]);
                    data.FactoryNo = Convert.ToString(dr["FactoryNo"]);
                    data.weight = Convert.ToString(dr["weight"]);
                    data.FHPROFIT = Convert.ToString(dr["FHPROFIT"]);
                    data.LCPROFIT = Convert.ToString(dr["LCPROFIT"]);
                    data.OTPROFIT = Convert.ToString(dr["OTPROFIT"]);
                    data.RZ_profit = Convert.ToString(dr["RZ_profit"]);
                    data.HK_profit = Convert.ToString(dr["HK_profit"]);
                    // Maoli arrives as the difference computed in the query and is kept in its
                    // string form, empty only if the query returned NULL.
                    data.Maoli = Convert.ToString(dr["Maoli"]);
                    evaluateList.Add(data);
                }
                dr.Close();
            }
            return evaluateList;
        }

    }
}
