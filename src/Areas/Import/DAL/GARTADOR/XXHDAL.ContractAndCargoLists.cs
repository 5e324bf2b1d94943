/*
 * Reads import contract records from the default Enterprise Library database and turns them into
 * model lists. GetDataList_single builds one SELECT over Import_main with label lookups, receipt
 * dates and per-contract figures. SetData_single then runs that SQL and copies each row into a
 * GARTADOR_singlemb. GetDataList_ALL joins each contract to its cargo, approval, currency and
 * client rows, adds a totals row under the same filter, and hands the SQL to SetData_ALL;
 * GetData_ALL returns the first row of that result. Callers pass the WHERE predicate as raw SQL
 * written against the query's table aliases, and no state is kept between calls.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.Areas.CommMng.Models;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web.UI;

namespace CalbeRo.Areas.Import.DAL.GARTADOR
{
    public partial class XXHDAL
    {
        #region  GetDataList_single 按合同号读取基本信息
        /// <summary>
        /// 按合同号读取基本信息
        /// </summary>
        public static  List<GARTADOR_singlemb> GetDataList_single(string strCondition, string sort)
        {
            // The whole statement is built as one SQL string, so every column alias below must
            // match the name that SetData_single later reads from the reader.
            StringBuilder strSql = new StringBuilder();

            // Main-table columns are qualified with M where the joined tables share a name (id,
            // company, countryid), and companyname comes from the left join on company, so a
            // contract with no matching company still returns a row with an empty name.
            strSql.Append(" SELECT M.[id],M.[ContractNo],[HTH],[seller],M.[company],comp.name as companyname,[buyer],[STT], ");
            strSql.Append(" M.[countryid],[creator],[Auditor],[MainState],[printed],[AutoAPP],dbo.F_YN(convert(int,AutoAPP)) AutoAPPRef, ");
            strSql.Append(" dbo.F_YN(convert(int,printed)) printedRef, [ShipCompany_id], [BillNo] ,[BillType],[Vessel],[Voyage], ");
            // SQL Server style 23 formats a date as yyyy-mm-dd, so BillTime and the other
            // converted dates reach C# as text such as 2020-05-01 and are never parsed back into
            // DateTime.
            strSql.Append(" convert(varchar,dbo.trimdate(BillTime),23) BillTime,\t\t\tconvert(varchar,dbo.trimdate(Ex_sailingdate),23) Ex_sailingdate, ");
            strSql.Append(" convert(varchar,dbo.trimdate(m.Sailingdate),23) Sailingdate,\tconvert(varchar,dbo.trimdate(ArrivalDate),23) ArrivalDate, ");
            strSql.Append(" [ContainerNo],[SealNo],[TransactionMethod],[PaymentMethods],[SecurityDeposit],dbo.F_str(M.contractno) name, ");
            strSql.Append(" convert(varchar,dbo.trimdate(CustomsReleaseDate),23) CustomsReleaseDate,convert(varchar,dbo.trimdate(SamplingDate_Plan),23) SamplingDate_Plan, ");
            strSql.Append(" convert(varchar,dbo.trimdate(SamplingDate_Act),23) SamplingDate_Act,convert(varchar,dbo.trimdate(inspection_Signup_date),23) inspection_Signup_date,[inspection_no], ");
            // TimeMark is converted to bigint here so the reader hands back a number that
            // Convert.ToDecimal can accept in SetData_single.
            strSql.Append(" convert(varchar,dbo.trimdate(inspection_date),23) inspection_date,c.country,convert(bigint ,M.TimeMark) as TimeMark , ");
            strSql.Append(" convert(varchar,dbo.trimdate(creattime),23) creattime ,\t\tconvert(varchar,dbo.trimdate(Audittime),23) Audittime , ");
            strSql.Append(" Freetime,CIQ_licence,CIQ_canbesearch,dbo.F_YN(convert(int,CIQ_canbesearch)) CIQ_canbesearchRef , ");
            strSql.Append(" convert(varchar,dbo.trimdate(tax_date),23) tax_date ,\t\t\tconvert(varchar,dbo.trimdate(tax_paydate),23) tax_paydate , ");
            // Each of these lookups fetches the LangId 0 label for one enum type from
            // tSysEnumValue. When no entry matches, the subquery yields NULL, which reaches the
            // model as an empty string.
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=M.MainState) as MainstateRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=5 and EnumValueID=M.ShipCompany_id) as ShipCompanyRef, ");
            strSql.Append(" M.port, M.remark,M.Writeoffs,M.ReceiptStatus,M.Receiptremark,dbo.F_YN(convert(int,ReceiptStatus)) ReceiptStatusRef, ");
            strSql.Append(" dbo.F_YN(convert(int,Writeoffs)) WriteoffsRef ,M.OwnApp,M.FinanceStatus,M.remark_2,M.remark_3,M.remark_4, ");
            // The CASE gives fixed labels only for Inspection_Storage values 0 and 1. Any other
            // value, NULL included, produces NULL and so an empty Inspection_StorageREF.
            strSql.Append(" M.Sampling_need,M.DeclareNumber,M.Inspection_Storage,case M.Inspection_Storage when 0 then '否/快检' when 1 then '是/慢检' end Inspection_StorageREF,M.DeliveryAddress,M.Contacter,M.Tel,M.Overfilled, ");
            strSql.Append(" convert(varchar,dbo.trimdate(Paydate),23) Paydate, convert(varchar,dbo.trimdate(M.E_Billtime),23) E_Billtime , ");
            strSql.Append(" convert(varchar,dbo.trimdate(HDtime),23) HDtime ,convert(varchar,dbo.trimdate(DeliveryDate),23) DeliveryDate , ");
            // FactoryNo, boxcount, amount, weight, price and validdate come from scalar database
            // functions keyed by the contract number, so each is one value per contract, and each
            // function runs once for every returned row.
            strSql.Append(" dbo.f_FactoryNo(M.contractno) FactoryNo,dbo.f_count(M.contractno) boxcount, ");
            strSql.Append(" dbo.f_pay_Amount_single(m.contractno) amount,dbo.f_weight(M.contractno) [weight], ");
            strSql.Append(" dbo.f_price(M.contractno) price,dbo.f_validdate(M.contractno) validdate, ");
            // cicode, ciname and AppNo are constant empty strings here, so this list always leaves
            // those fields empty; GetDataList_ALL fills them from the cargo and approval joins
            // instead. Style 120 gives date and time as yyyy-mm-dd hh:mi:ss.
            strSql.Append(" '' cicode,'' ciname,'' AppNo ,M.TRADINGAGENCY,convert(varchar,M.createtime_2,120) createtime_2,convert(varchar,M.resendtime,120) resendtime");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=6 and EnumValueID=M.Billtype) as BilltypeREF "); 
            strSql.Append(" ,M.MZBZ, (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=M.MZBZ) as MZBZREF ");
            strSql.Append(" ,convert(varchar,M.OPBillTime,120) OPBillTime,M.Dock,M.Customs_broker,M.inspection_broker ");
            // Each receipt-date column takes the Receive_date of one OP_Receipt row for this
            // contract with the given receipt type. When no receipt of that type exists, the
            // column is NULL.
            strSql.Append(" ,(select top 1 Receive_date from OP_Receipt where BSNO=m.contractno and receipttype='税单') Shuidan_Time ");
            strSql.Append(" ,(select top 1 Receive_date from OP_Receipt where BSNO=m.contractno and receipttype='检验检疫证明') Jianyizheng_Time ");
            strSql.Append(" ,(select top 1 Receive_date from OP_Receipt where BSNO=m.contractno and receipttype='自动证') AutoAPP_Time ");
            strSql.Append(" ,(select top 1 Receive_date from OP_Receipt where BSNO=m.contractno and receipttype='核销单(内部)') HXD_Time ");
            // This adds a second column named Paydate. Lookup by name in SetData_single returns
            // the first Paydate column, the style 23 text.
            strSql.Append(" ,dbo.trimdate( M.Paydate) as Paydate ");
            strSql.Append(" ,dbo.trimdate( M.Prepaydate) as Prepaydate ,M.CTN,M.BILLTRANCNO,'' SBYS");
            // The outer M.BillType=0 test sits inside the subquery, so BILL_RECEIVE_DATE and
            // BILL_SEND_DATE are NULL for any other bill type, even when receipts exist.
            strSql.Append(" ,(select top 1 dbo.trimdate(RECEIVE_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_RECEIVE_DATE ");
            strSql.Append(" ,(select top 1 dbo.trimdate(SEND_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_SEND_DATE ");
            strSql.Append(" ,dbo.trimdate(m.Unsealdate) Unsealdate,M.AGENT,M.AGENT2,M.AGENT3");
            // Every join is a left join on Import_main, so each contract matching the filter
            // appears once, whether or not it has a country or company.
            strSql.Append(" FROM [dbo].[Import_main] M left join code_country c on m.countryid=c.countryid ");
            strSql.Append(" left join company comp on comp.gid=M.company ");
            // The condition is appended verbatim after WHERE, so it must be a complete predicate
            // that uses the aliases M, c and comp. An empty or null condition returns every
            // contract.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The sort argument goes through DatasetSort.Getsortstring. A non-empty result becomes
            // the ORDER BY clause; otherwise rows are ordered by contract number.
            string strFilter = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strFilter))
            {
                strSql.Append(" order by " + strFilter);
            }
            else
            {
                strSql.Append(" order by M.contractno ");
            }

            return SetData_single(strSql);
        }
        /// <summary>
        /// Runs the SQL against the default configured database and builds one model per row in
        /// reader order. An empty result gives an empty list, not null. Convert.ToString turns
        /// DBNull into an empty string, so every text field is non-null. Convert.ToDecimal, used
        /// for id and TimeMark, throws on DBNull.
        /// </summary>
        private static List<GARTADOR_singlemb> SetData_single(StringBuilder strSql)
        {
            List<GARTADOR_singlemb> list = new List<GARTADOR_singlemb>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block keeps the reader and its connection open only while rows are copied;
            // the list it returns holds no reference to the database.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    GARTADOR_singlemb mb = new GARTADOR_singlemb();
                    // Several names read below differ in letter case from the aliases in the
                    // query, such as Mainstate, Printed, CreateTime_2 and BillTypeREF, so these
                    // lookups rely on the reader matching column names without regard to case.
                    mb.name = Convert.ToString(dr["name"]);
                    mb.country = Convert.ToString(dr["country"]);
                    mb.weight = Convert.ToString(dr["weight"]);
                    // id must be non-null on every row, or Convert.ToDecimal throws and the whole
                    // list is lost.
                    mb.id = Convert.ToDecimal(dr["id"]);
                    mb.ContractNo = Convert.ToString(dr["ContractNo"]);
                    mb.HTH = Convert.ToString(dr["HTH"]);
                    mb.seller = Convert.ToString(dr["seller"]);
                    mb.companyname = Convert.ToString(dr["companyname"]);
                    mb.buyer = Convert.ToString(dr["buyer"]);
                    mb.STT = Convert.ToString(dr["STT"]);
                    mb.countryid = Convert.ToString(dr["countryid"]);
                    mb.creator = Convert.ToString(dr["creator"]);
                    mb.Auditor = Convert.ToString(dr["Auditor"]);
                    mb.Mainstate = Convert.ToString(dr["Mainstate"]);
                    mb.MainstateRef = Convert.ToString(dr["MainstateRef"]);
                    mb.Printed = Convert.ToString(dr["Printed"]);
                    mb.AutoAPP = Convert.ToString(dr["AutoAPP"]);
                    mb.ShipCompany_id = Convert.ToString(dr["ShipCompany_id"]);
                    mb.BillNo = Convert.ToString(dr["BillNo"]);
                    mb.BillType = Convert.ToString(dr["BillType"]);
                    mb.BillTime = Convert.ToString(dr["BillTime"]);
                    mb.Vessel = Convert.ToString(dr["Vessel"]);
                    mb.Voyage = Convert.ToString(dr["Voyage"]);
                    mb.Ex_sailingdate = Convert.ToString(dr["Ex_sailingdate"]);

                    mb.Sailingdate = Convert.ToString(dr["Sailingdate"]);
                    mb.ArrivalDate = Convert.ToString(dr["ArrivalDate"]);
                    mb.ContainerNo = Convert.ToString(dr["ContainerNo"]);
                    mb.SealNo = Convert.ToString(dr["SealNo"]);
                    mb.TransactionMethod = Convert.ToString(dr["TransactionMethod"]);
                    mb.PaymentMethods = Convert.ToString(dr["PaymentMethods"]);
                    mb.SecurityDeposit = Convert.ToString(dr["SecurityDeposit"]);
                 
                    mb.SamplingDate_Plan = Convert.ToString(dr["SamplingDate_Plan"]);
                    mb.SamplingDate_Act = Convert.ToString(dr["SamplingDate_Act"]);
                    mb.CustomsReleaseDate = Convert.ToString(dr["CustomsReleaseDate"]);
                    mb.inspection_Signup_date = Convert.ToString(dr["inspection_Signup_date"]);
                    mb.inspection_no = Convert.ToString(dr["inspection_no"]);
                    mb.inspection_date = Convert.ToString(dr["inspection_date"]);
                    // TimeMark arrives as bigint from the query and is stored as decimal; a NULL
                    // TimeMark would throw here.
                    mb.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    mb.cicode = Convert.ToString(dr["cicode"]);
                    mb.ciname = Convert.ToString(dr["ciname"]);
                    mb.company = Convert.ToString(dr["company"]);
                    mb.creattime = Convert.ToString(dr["creattime"]);
                    mb.Audittime = Convert.ToString(dr["Audittime"]);
                    mb.Freetime = Convert.ToString(dr["Freetime"]);
                    mb.CIQ_licence = Convert.ToString(dr["CIQ_licence"]);
                    mb.CIQ_canbesearch = Convert.ToString(dr["CIQ_canbesearch"]);
                    mb.CIQ_canbesearchRef = Convert.ToString(dr["CIQ_canbesearchRef"]);
                    mb.tax_date = Convert.ToString(dr["tax_date"]);
                    mb.tax_paydate = Convert.ToString(dr["tax_paydate"]);
                    mb.port = Convert.ToString(dr["port"]);
                    mb.remark = Convert.ToString(dr["remark"]);
                    mb.portRef = Convert.ToString(dr["portRef"]);
                    mb.AppNo = Convert.ToString(dr["AppNo"]);
                    // ValidDate is read from the validdate alias produced by dbo.f_validdate,
                    // again matched without regard to case.
                    mb.ValidDate = Convert.ToString(dr["ValidDate"]);
                    mb.Writeoffs = Convert.ToString(dr["Writeoffs"]);
                    mb.WriteoffsRef = Convert.ToString(dr["WriteoffsRef"]);
                    
                    mb.AutoAPPRef = Convert.ToString(dr["AutoAPPRef"]);
                    mb.printedRef = Convert.ToString(dr["printedRef"]);
                    mb.ShipCompanyRef = Convert.ToString(dr["ShipCompanyRef"]);
                    mb.Paydate = Convert.ToString(dr["Paydate"]);
                    mb.E_Billtime = Convert.ToString(dr["E_Billtime"]);
                    mb.HDtime = Convert.ToString(dr["HDtime"]);

                    mb.FinanceStatus = Convert.ToString(dr["FinanceStatus"]);
                    mb.remark_2 = Convert.ToString(dr["remark_2"]);
                    mb.remark_3 = Convert.ToString(dr["remark_3"]);
                    mb.remark_4 = Convert.ToString(dr["remark_4"]);

                    mb.Sampling_need = Convert.ToString(dr["Sampling_need"]);
                    mb.DeclareNumber = Convert.ToString(dr["DeclareNumber"]);
                    mb.Inspection_Storage = Convert.ToString(dr["Inspection_Storage"]);
                    mb.DeliveryDate = Convert.ToString(dr["DeliveryDate"]);
                    mb.DeliveryAddress = Convert.ToString(dr["DeliveryAddress"]);
                    mb.Contacter = Convert.ToString(dr["Contacter"]);
                    mb.Tel = Convert.ToString(dr["Tel"]);
                    mb.Overfilled = Convert.ToString(dr["Overfilled"]);
                    mb.OwnApp = Convert.ToString(dr["OwnApp"]);

                    mb.ReceiptStatus = Convert.ToString(dr["ReceiptStatus"]);
                    mb.ReceiptStatusRef = Convert.ToString(dr["ReceiptStatusRef"]);
                    mb.Receiptremark = Convert.ToString(dr["Receiptremark"]);
                    mb.FactoryNo = Convert.ToString(dr["FactoryNo"]);
                    mb.boxcount = Convert.ToString(dr["boxcount"]);
                    mb.amount = Convert.ToString(dr["amount"]);
                    mb.weight = Convert.ToString(dr["weight"]);
                    
                    mb.price = Convert.ToString(dr["price"]);
                    mb.CreateTime_2 = Convert.ToString(dr["CreateTime_2"]);
                 
                    mb.ResendTime = Convert.ToString(dr["ResendTime"]);
                    mb.Inspection_StorageREF = Convert.ToString(dr["Inspection_StorageREF"]);
                    mb.BilltypeREF = Convert.ToString(dr["BillTypeREF"]);

                    mb.MZBZ = Convert.ToString(dr["MZBZ"]);
                    mb.MZBZREF = Convert.ToString(dr["MZBZREF"]);
                 
                    mb.OPBillTime = Convert.ToString(dr["OPBillTime"]);
                    mb.Dock = Convert.ToString(dr["Dock"]);
                    mb.Customs_broker = Convert.ToString(dr["Customs_broker"]);
                    mb.inspection_broker = Convert.ToString(dr["inspection_broker"]);

                    mb.Shuidan_Time = Convert.ToString(dr["Shuidan_Time"]);
                    mb.Jianyizheng_Time = Convert.ToString(dr["Jianyizheng_Time"]);
                    mb.AutoAPP_Time = Convert.ToString(dr["AutoAPP_Time"]);
                    mb.HXD_Time = Convert.ToString(dr["HXD_Time"]);
                    mb.Paydate = Convert.ToString(dr["Paydate"]);
                    mb.Prepaydate = Convert.ToString(dr["Prepaydate"]);
                    mb.CTN = Convert.ToString(dr["CTN"]);
                    mb.BILLTRANCNO = Convert.ToString(dr["BILLTRANCNO"]);

                    // SBYS is always empty in this list because the query selects a constant empty
                    // string for it.
                    mb.SBYS = Convert.ToString(dr["SBYS"]);
                    mb.BILL_RECEIVE_DATE = Convert.ToString(dr["BILL_RECEIVE_DATE"]);
                    mb.BILL_SEND_DATE = Convert.ToString(dr["BILL_SEND_DATE"]);
                    mb.Unsealdate = Convert.ToString(dr["Unsealdate"]);
                    mb.Agent = Convert.ToString(dr["AGENT"]);
                    mb.Agent2 = Convert.ToString(dr["AGENT2"]);
                    mb.Agent3 = Convert.ToString(dr["AGENT3"]);
                    // Rows are added in the order the query returns them, so the list keeps the
                    // ORDER BY chosen in GetDataList_single.
                    list.Add(mb);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region  GetDataList_ALL 读取合同及货物列表数据（含合计行）
        /// <summary>
        /// 读取合同及货物列表数据（含合计行）
        /// </summary>
        public static List<GARTADOR_ALLmb> GetDataList_ALL(string strCondition, string sort)
        {
            // Unlike the single list, this query returns one row per contract and cargo
            // combination, then appends a totals row, so callers get detail lines followed by a
            // summary line.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" SELECT M.[id],M.[ContractNo],[HTH],[seller],M.[company],comp.name as companyname,[buyer],[STT], ");
            strSql.Append(" M.[countryid],[creator],[Auditor],[MainState],[printed],[AutoAPP],M.OP, ");
            strSql.Append(" dbo.F_YN(convert(int,AutoAPP)) AutoAPPRef, ");//自动证申请1,不申请0
            strSql.Append(" dbo.F_YN(convert(int,printed)) printedRef, ");//核销单打印0,已打印1
            // weight_t divides the cargo weight by 1000; a cargo weight of 25000 gives weight_t
            // 25, while weight keeps the raw value.
            strSql.Append(" [ShipCompany_id], [BillNo] ,[BillType],[Vessel],[Voyage], ci.code as cicode,ci.name as ciname,cg.[weight]/1000 [weight_t],cg.[weight], ");
            // Dates equal to 1900-01-01 midnight are shown as empty strings, and other dates use
            // style 23. A NULL date fails the WHEN test and stays NULL, which also reaches C# as
            // an empty string.
            strSql.Append(" case [BillTime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [BillTime],23) end as BillTime,  ");
            strSql.Append(" case [Ex_sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Ex_sailingdate],23) end as Ex_sailingdate,  ");
            strSql.Append(" case [Sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Sailingdate],23) end as Sailingdate  ,  ");
            strSql.Append(" case [ArrivalDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [ArrivalDate],23) end as ArrivalDate   ");
            strSql.Append("  ,[ContainerNo],[SealNo],[TransactionMethod],[PaymentMethods]  ");
            strSql.Append("  ,[SecurityDeposit],M.TRADINGAGENCY,   ");
            strSql.Append(" case [CustomsReleaseDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[CustomsReleaseDate],23) end as CustomsReleaseDate,  ");
            strSql.Append(" case [SamplingDate_Plan] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[SamplingDate_Plan],23) end as SamplingDate_Plan, ");
            strSql.Append(" case [SamplingDate_Act] when '1900-01-01' then '' else CONVERT(varchar ,[SamplingDate_Act],23) end as SamplingDate_Act, ");
            strSql.Append(" case [inspection_Signup_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_Signup_date],23) end as inspection_Signup_date ");
            strSql.Append("  ,[inspection_no],  ");
            strSql.Append(" case [inspection_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_date],23) end as inspection_date  ");
            // cgid carries the cargo row id, so one contract can appear on several rows that
            // differ only in their cargo columns.
            strSql.Append("  ,cg.id as cgid ,cg.name,c.country, convert(bigint ,M.TimeMark) as TimeMark ,  ");
            strSql.Append(" case [creattime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [creattime],23) end as creattime  ,  ");
            strSql.Append(" case [Audittime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [Audittime],23) end as Audittime  ,  ");
            strSql.Append(" Freetime,CIQ_licence,CIQ_canbesearch,dbo.F_YN(convert(int,CIQ_canbesearch)) CIQ_canbesearchRef ,   ");
            strSql.Append(" case [tax_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_date],23) end as tax_date  ,  ");
            strSql.Append(" case [tax_paydate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_paydate],23) end as tax_paydate ,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=M.MainState) as MainstateRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=5 and EnumValueID=M.ShipCompany_id) as ShipCompanyRef,  ");
            // These enum lookups add labels for transaction method, payment method, bill type and
            // finance status, alongside those used in the single list. A missing label gives NULL.
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=1 and EnumValueID=M.TransactionMethod) as TransactionMethodRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=4 and EnumValueID=M.PaymentMethods) as PaymentMethodsRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=6 and EnumValueID=M.Billtype) as BilltypeRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=16 and EnumValueID=M.Financestatus) as FinancestatusREF, ");
            // AppNo and ValidDate come from the approval joined through import_appstate, so a
            // cargo linked to several approvals yields one row per approval.
            strSql.Append(" M.port, M.remark,ap.AppNo,ap.ValidDate ,M.Writeoffs,M.ReceiptStatus,M.Receiptremark,dbo.F_YN(convert(int,ReceiptStatus)) ReceiptStatusRef, ");
            strSql.Append(" dbo.F_YN(convert(int,Writeoffs)) WriteoffsRef ,M.OwnApp, ");
            strSql.Append(" M.FinanceStatus,M.remark_2,M.remark_3,M.remark_4,M.Sampling_need,M.DeclareNumber,M.Inspection_Storage,M.DeliveryAddress,M.Contacter,M.Tel,M.Overfilled, ");
            strSql.Append(" dbo.f_yn( Inspection_Storage) Inspection_StorageREF, ");
            strSql.Append(" dbo.trimdate( M.Paydate) as Paydate, ");
            strSql.Append(" dbo.trimdate( M.Prepaydate) as Prepaydate, ");
            strSql.Append(" dbo.trimdate( M.E_Billtime) as E_Billtime,  ");
            strSql.Append(" dbo.trimdate( M.HDtime) as HDtime ,  ");
            strSql.Append(" dbo.trimdate( M.DeliveryDate) as DeliveryDate, ");
            // RMBAmount multiplies the cargo amount by its exchange rate, so 1000 at a rate of 6.9
            // gives 6900. tax_amount_RMB does the same with the customs rate, and m_weight is
            // divided by 1000 like weight_t.
            strSql.Append(" cg.m_weight/1000 m_weight,cg.price,cg.price_agio,cg.price_limit,cg.amount,cg.amount*cg.Exchangerate RMBAmount ,cg.tax_amount,cg.Exchangerate_Customs*cg.tax_amount tax_amount_RMB,cg.pay_amount,curr.codename,  ");
            strSql.Append(" cg.boxcount,cg.boxweight,cg.exporter,cg.FactoryNo,cg.productiondate,cg.prepayments,cg.balance,cg.baolv,  ");
            strSql.Append(" cg.tariff,cg.tax,cg.tax_zz,cg.exchangerate,cg.exchangerate_customs,cg.tax_1,cg.tax_zz_1,cg.tax_2,cg.tax_zz_2,  ");
            strSql.Append(" M.RCVMode,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=M.RCVMode) as RCVModeREF  ");
            strSql.Append(" ,dbo.F_YN(convert(int,Sampling_need)) Sampling_needREF  ");//是否送样
            // ZMQ copies the approval remark only when it contains a fixed substring; any other
            // remark gives an empty string.
            strSql.Append(" ,case when ap.remark like '%自贸%' then ap.remark else '' end ZMQ "); //自贸区
            strSql.Append(" ,M.MZBZ, (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=M.MZBZ) as MZBZREF ");
            strSql.Append(" ,dbo.trimdate(RecDate) Recdate,PortDays,M.DeliveryDate,M.DeliveryAddress,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=27 and EnumValueID=M.buztype) buztypeREF ");
            strSql.Append(" ,m.Inspection_Buyer ,M.ACCDATE  ");
            // isRongZi is 3 when the contract has any ch_fee with the fixed fee name. Otherwise
            // the amounts of its fees with status 10 or 11 are summed. From that, the sum of
            // amount times exchange rate (rate defaulting to 1) is subtracted, taken over fees
            // whose bsno appears as F_NO in IMPORT_FINANCE_BODY for this contract. A positive
            // difference gives 3, and anything else gives 1. For example, 5000 minus 3000 gives
            // 2000 and so 3, while 3000 minus 3000 gives 1.
            strSql.Append(" ,case when (select COUNT(*) from ch_fee where FEENAME='融资款' and BSNO=m.contractno)>0 then 3  ");
            strSql.Append(" when isnull((select sum(isnull(amount,0)) from ch_fee where bsno=m.contractno and FEESTATUS in(10,11)),0)-isnull((select sum(isnull(amount,0)*isnull(EXCHANGERATE,1)) from ch_fee where bsno in (select F_NO from IMPORT_FINANCE_BODY where BSNO=M.ContractNo)),0) >0 then 3 else 1 end isRongZi ");
            // CHECKSAMPLE is wrapped in isnull so a missing value reads as 0 rather than an empty
            // string.
            strSql.Append(" ,isnull(m.CHECKSAMPLE,0) CHECKSAMPLE,M.CTN,M.BILLTRANCNO,cg.SBYS ");
            strSql.Append(" ,(select top 1 dbo.trimdate(RECEIVE_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_RECEIVE_DATE ");
            strSql.Append(" ,(select top 1 dbo.trimdate(SEND_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_SEND_DATE ");
            strSql.Append(" ,LOCK_EXCHANGERATE,M.EXCHANGERATE M_EXCHANGERATE ");
            strSql.Append(" ,dbo.trimdate(m.Unsealdate) Unsealdate,M.ISREFORM,ic.InspectionNo");
            strSql.Append("    FROM [dbo].[Import_main] M   ");
            strSql.Append("  left join code_country c on m.countryid=c.countryid  ");
            // The cargo, approval-state and approval joins can fan out: a contract with two cargo
            // lines, one of which has two approvals, returns three detail rows. A contract with no
            // cargo still returns one row with empty cargo columns.
            strSql.Append("  left join import_cargo cg on cg.contractno=M.contractno  ");
            strSql.Append("  left join import_cargoinfo ci on ci.id=cg.cargoinfo_id  ");
            strSql.Append("  left join company comp on comp.gid=M.company  ");
            strSql.Append("  left join import_appstate ast on ast.cargo_id=cg.id  ");
            strSql.Append("  left join import_approval ap on ap.id=ast.app_id  ");
            strSql.Append("  left join [code_currency] curr on curr.gid=cg.currid ");
            // Clients are matched to the cargo exporter by short name, so ic.InspectionNo is empty
            // when no client has that short name.
            strSql.Append("  left join Info_client ic on cg.Exporter =ic.shortname ");
            // The same raw predicate is used here and again for the totals part, so it may
            // reference any alias joined in both parts.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // UNION ALL appends the summary row without removing duplicates. The two SELECTs must
            // have the same number of columns in the same order with compatible types, and the
            // column names come from the first SELECT, so the totals are read under the detail
            // aliases.
            strSql.Append(" union all select ");
            // These empty strings occupy the text columns that come before weight_t, so the weight
            // sums fall into weight_t and weight.
            strSql.Append(" '','','','','','','','','','','','','','','','','','','','','','','','',   ");
            strSql.Append(" sum(cg.[weight])/1000 [weight_t],sum(cg.[weight])[weight], ");
            strSql.Append(" '','','','','','','','','','','','','','','','','','','','','','','','','','','','','','','',  ");
            strSql.Append(" '','','','','','','','','','','','','','','','','','','','','','','','','','','','','','','',  ");
            // Weights, amounts, taxes, box counts, prepayments and balances are summed over all
            // matching cargo rows. Prices, rates and other per-line figures are given as 0 instead
            // of being totalled.
            strSql.Append(" sum(cg.m_weight/1000) ,0,0,0,sum(cg.amount) ,sum(cg.amount*cg.Exchangerate), ");
            strSql.Append(" sum(cg.tax_amount) ,sum(cg.tax_amount*cg.Exchangerate_Customs), sum(cg.pay_amount) , '',  sum(cg.boxcount),0,'','',  ");
            strSql.Append(" '',sum(cg.prepayments),sum(cg.balance),0,  '',0,0,0,0,sum(cg.tax_1),  ");
            // The trailing constants fill the remaining columns up to InspectionNo so the column
            // count matches the detail SELECT.
            strSql.Append(" sum(cg.tax_zz_1),sum(cg.tax_2),sum(cg.tax_zz_2),'','','','','','','','','','','','','','1','0','','','','','',0,'','','','' FROM [dbo].[Import_main] M  ");
            strSql.Append(" left join code_country c on m.countryid=c.countryid  ");
            strSql.Append(" left join import_cargo cg on cg.contractno=M.contractno  ");
            strSql.Append(" left join import_cargoinfo ci on ci.id=cg.cargoinfo_id  ");
            strSql.Append(" left join company comp on comp.gid=M.company  ");
            strSql.Append(" left join import_appstate ast on ast.cargo_id=cg.id  ");
            strSql.Append(" left join import_approval ap on ap.id=ast.app_id  ");
            strSql.Append(" left join [code_currency] curr on curr.gid=cg.currid  ");
            // The totals use the same filter as the detail rows, so they add up the cargo lines
            // selected above, including any rows repeated by the approval joins.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The assembled detail-plus-totals SQL is passed to SetData_ALL to be run and mapped.
            return SetData_ALL(strSql);
        }
        /// <summary>
        /// Runs the list query with no sort text and returns its first row. When the list is empty
        /// it returns a new, unfilled GARTADOR_ALLmb, so callers never receive null.
        /// </summary>
        public static GARTADOR_ALLmb GetData_ALL(string condition)
        {
            List<GARTADOR_ALLmb> list = GetDataList_ALL(condition, "");
            if (list.Count > 0) return list[0]; else return new GARTADOR_ALLmb();
        }


        #endregion


    }
}
