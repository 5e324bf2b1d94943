/*
 * Reads import contracts from the database in three shapes: per-cargo edit rows, one summary row
 * per contract plus a cargo totals row, and plain row counts. GetEditList_ALL's query is read by
 * SetData_Edit_ALL. GetDataList_ALL_single builds a UNION ALL query and passes it to SetData_ALL.
 * GetDataList_HT, GetChfee and GetSales each count rows in one table and return the number as
 * text. Every public method takes a raw SQL predicate and appends it after WHERE, so callers must
 * write it against the aliases each query defines. Each call opens its own database through
 * DatabaseFactory and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Import.Models.GARTADOR;

namespace CalbeRo.Areas.Import.DAL.GARTADOR
{
    public partial class XXHDAL
    {
        /// <summary>
        /// 对对象实例的生成
        /// </summary>
        /// <param name="strSql">strSql</param>
        /// <returns>返回类对象</returns>
        private static List<GARTADOR_ALLmb> SetData_Edit_ALL(StringBuilder strSql)
        {
            // Empty list when nothing matches; never null.
            List<GARTADOR_ALLmb> data = new List<GARTADOR_ALLmb>();

            // CreateDatabase without a name picks the default configured database, shared with
            // SetData_ALL.
            Database db = DatabaseFactory.CreateDatabase();
            // Runs the SQL text directly through the Database, without the explicit SqlCommand
            // timeout that SetData_ALL sets.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // Rows are copied in the order the reader returns them, one GARTADOR_ALLmb each.
                while (reader.Read())
                {
                    GARTADOR_ALLmb item = new GARTADOR_ALLmb();

                    // Every name read below must appear in GetEditList_ALL's SELECT, or the lookup
                    // throws on the first row; adding a property here means adding its column
                    // there. Database NULLs come back from Convert.ToString as empty strings.
                    item.cgid = Convert.ToString(reader["cgid"]);
                    item.name = Convert.ToString(reader["name"]);
                    item.country = Convert.ToString(reader["country"]);
                    // Only the per-line weight is read; this reader has no weight_t, which the
                    // edit query does not select.
                    item.weight = Convert.ToString(reader["weight"]);
                    // id and TimeMark go through Convert.ToDecimal, which throws on NULL, so each
                    // row needs both.
                    item.id = Convert.ToDecimal(reader["id"]);
                    item.ContractNo = Convert.ToString(reader["ContractNo"]);
                    item.HTH = Convert.ToString(reader["HTH"]);
                    item.seller = Convert.ToString(reader["seller"]);
                    item.companyname = Convert.ToString(reader["companyname"]);
                    item.buyer = Convert.ToString(reader["buyer"]);
                    item.STT = Convert.ToString(reader["STT"]);
                    item.countryid = Convert.ToString(reader["countryid"]);
                    item.creator = Convert.ToString(reader["creator"]);
                    item.Auditor = Convert.ToString(reader["Auditor"]);
                    item.Mainstate = Convert.ToString(reader["Mainstate"]);
                    item.MainstateRef = Convert.ToString(reader["MainstateRef"]);
                    item.Printed = Convert.ToString(reader["Printed"]);
                    item.AutoAPP = Convert.ToString(reader["AutoAPP"]);
                    item.ShipCompany_id = Convert.ToString(reader["ShipCompany_id"]);
                    item.BillNo = Convert.ToString(reader["BillNo"]);
                    item.BillType = Convert.ToString(reader["BillType"]);
                    item.BillTime = Convert.ToString(reader["BillTime"]);
                    item.Vessel = Convert.ToString(reader["Vessel"]);
                    item.Voyage = Convert.ToString(reader["Voyage"]);
                    item.Ex_sailingdate = Convert.ToString(reader["Ex_sailingdate"]);
                    item.Sailingdate = Convert.ToString(reader["Sailingdate"]);
                    item.ArrivalDate = Convert.ToString(reader["ArrivalDate"]);
                    item.ContainerNo = Convert.ToString(reader["ContainerNo"]);
                    item.SealNo = Convert.ToString(reader["SealNo"]);
                    item.TransactionMethod = Convert.ToString(reader["TransactionMethod"]);
                    item.PaymentMethods = Convert.ToString(reader["PaymentMethods"]);
                    item.TransactionMethodRef = Convert.ToString(reader["TransactionMethodRef"]);
                    item.PaymentMethodsRef = Convert.ToString(reader["PaymentMethodsRef"]);
                    item.SecurityDeposit = Convert.ToString(reader["SecurityDeposit"]);
                    item.SamplingDate_Plan = Convert.ToString(reader["SamplingDate_Plan"]);
                    item.SamplingDate_Act = Convert.ToString(reader["SamplingDate_Act"]);
                    item.CustomsReleaseDate = Convert.ToString(reader["CustomsReleaseDate"]);
                    item.inspection_Signup_date = Convert.ToString(reader["inspection_Signup_date"]);
                    item.inspection_no = Convert.ToString(reader["inspection_no"]);
                    item.inspection_date = Convert.ToString(reader["inspection_date"]);
                    item.TimeMark = Convert.ToDecimal(reader["TimeMark"]);
                    item.cicode = Convert.ToString(reader["cicode"]);
                    item.ciname = Convert.ToString(reader["ciname"]);
                    item.company = Convert.ToString(reader["company"]);
                    item.creattime = Convert.ToString(reader["creattime"]);
                    item.Audittime = Convert.ToString(reader["Audittime"]);
                    item.Freetime = Convert.ToString(reader["Freetime"]);
                    item.CIQ_licence = Convert.ToString(reader["CIQ_licence"]);
                    item.CIQ_canbesearch = Convert.ToString(reader["CIQ_canbesearch"]);
                    item.CIQ_canbesearchRef = Convert.ToString(reader["CIQ_canbesearchRef"]);
                    item.tax_date = Convert.ToString(reader["tax_date"]);
                    item.tax_paydate = Convert.ToString(reader["tax_paydate"]);
                    item.port = Convert.ToString(reader["port"]);
                    item.remark = Convert.ToString(reader["remark"]);
                    item.portRef = Convert.ToString(reader["portRef"]);
                    item.AppNo = Convert.ToString(reader["AppNo"]);
                    item.ValidDate = Convert.ToString(reader["ValidDate"]);
                    item.Writeoffs = Convert.ToString(reader["Writeoffs"]);
                    item.WriteoffsRef = Convert.ToString(reader["WriteoffsRef"]);
                    item.AutoAPPRef = Convert.ToString(reader["AutoAPPRef"]);
                    item.printedRef = Convert.ToString(reader["printedRef"]);
                    item.ShipCompanyRef = Convert.ToString(reader["ShipCompanyRef"]);
                    item.Paydate = Convert.ToString(reader["Paydate"]);
                    item.Prepaydate = Convert.ToString(reader["Prepaydate"]);
                    item.E_Billtime = Convert.ToString(reader["E_Billtime"]);
                    item.HDtime = Convert.ToString(reader["HDtime"]);
                    item.FinanceStatus = Convert.ToString(reader["FinanceStatus"]);
                    item.FinanceStatusREF = Convert.ToString(reader["FinanceStatusREF"]);
                    item.remark_2 = Convert.ToString(reader["remark_2"]);
                    item.remark_3 = Convert.ToString(reader["remark_3"]);
                    item.remark_4 = Convert.ToString(reader["remark_4"]);
                    item.Sampling_need = Convert.ToString(reader["Sampling_need"]);
                    item.Sampling_needREF = Convert.ToString(reader["Sampling_needREF"]);
                    item.DeclareNumber = Convert.ToString(reader["DeclareNumber"]);
                    item.Inspection_Storage = Convert.ToString(reader["Inspection_Storage"]);
                    item.Inspection_StorageREF = Convert.ToString(reader["Inspection_StorageREF"]);
                    item.DeliveryDate = Convert.ToString(reader["DeliveryDate"]);
                    item.DeliveryAddress = Convert.ToString(reader["DeliveryAddress"]);
                    item.Contacter = Convert.ToString(reader["Contacter"]);
                    item.Tel = Convert.ToString(reader["Tel"]);
                    item.Overfilled = Convert.ToString(reader["Overfilled"]);
                    item.OwnApp = Convert.ToString(reader["OwnApp"]);
                    item.ReceiptStatus = Convert.ToString(reader["ReceiptStatus"]);
                    item.ReceiptStatusRef = Convert.ToString(reader["ReceiptStatusRef"]);
                    item.Receiptremark = Convert.ToString(reader["Receiptremark"]);
                    item.m_weight = Convert.ToString(reader["m_weight"]);
                    item.price = Convert.ToString(reader["price"]);
                    item.price_agio = Convert.ToString(reader["price_agio"]);
                    item.price_limit = Convert.ToString(reader["price_limit"]);
                    item.amount = Convert.ToString(reader["amount"]);
                    item.tax_amount = Convert.ToString(reader["tax_amount"]);
                    item.tax_amount_RMB = Convert.ToString(reader["tax_amount_RMB"]);
                    item.pay_amount = Convert.ToString(reader["pay_amount"]);
                    item.codename = Convert.ToString(reader["codename"]);
                    item.boxcount = Convert.ToString(reader["boxcount"]);
                    item.boxweight = Convert.ToString(reader["boxweight"]);
                    item.exporter = Convert.ToString(reader["exporter"]);
                    item.FactoryNo = Convert.ToString(reader["FactoryNo"]);
                    item.productiondate = Convert.ToString(reader["productiondate"]);
                    item.prepayments = Convert.ToString(reader["prepayments"]);
                    item.balance = Convert.ToString(reader["balance"]);
                    item.baolv = Convert.ToString(reader["baolv"]);
                    item.tariff = Convert.ToString(reader["tariff"]);
                    item.tax = Convert.ToString(reader["tax"]);
                    item.tax_zz = Convert.ToString(reader["tax_zz"]);
                    item.exchangerate = Convert.ToString(reader["exchangerate"]);
                    item.exchangerate_customs = Convert.ToString(reader["exchangerate_customs"]);
                    item.tax_1 = Convert.ToString(reader["tax_1"]);
                    item.tax_zz_1 = Convert.ToString(reader["tax_zz_1"]);
                    item.tax_2 = Convert.ToString(reader["tax_2"]);
                    item.tax_zz_2 = Convert.ToString(reader["tax_zz_2"]);
                    item.RMBAmount = Convert.ToString(reader["RMBAmount"]);
                    item.BilltypeREF = Convert.ToString(reader["BilltypeREF"]);
                    item.OP = Convert.ToString(reader["OP"]);
                    item.ZMQ = Convert.ToString(reader["ZMQ"]);
                    item.RecDate = Convert.ToString(reader["RecDate"]);
                    item.PortDays = Convert.ToString(reader["PortDays"]);
                    item.RCVModeREF = Convert.ToString(reader["RCVModeREF"]);
                    item.BUZTYPEREF = Convert.ToString(reader["BUZTYPEREF"]);
                    item.DeliveryDate = Convert.ToString(reader["DeliveryDate"]);
                    item.DeliveryAddress = Convert.ToString(reader["DeliveryAddress"]);
                    item.Inspection_Buyer = Convert.ToString(reader["Inspection_Buyer"]);
                    item.TRADINGAGENCY = Convert.ToString(reader["TRADINGAGENCY"]);
                    // IsRongZi receives the 1 or 3 computed by the query's isRongZi expression, as
                    // text.
                    item.IsRongZi = Convert.ToString(reader["IsRongZi"]);
                    item.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    item.CHECKSAMPLE = Convert.ToString(reader["CHECKSAMPLE"]);
                    item.CTN = Convert.ToString(reader["CTN"]);
                    item.BILLTRANCNO = Convert.ToString(reader["BILLTRANCNO"]);
                    item.SBYS = Convert.ToString(reader["SBYS"]);
                    item.BILL_RECEIVE_DATE = Convert.ToString(reader["BILL_RECEIVE_DATE"]);
                    item.BILL_SEND_DATE = Convert.ToString(reader["BILL_SEND_DATE"]);
                    item.LOCK_EXCHANGERATE = Convert.ToString(reader["LOCK_EXCHANGERATE"]);
                    item.EXCHANGERATE = Convert.ToString(reader["M_EXCHANGERATE"]);
                    item.Unsealdate = Convert.ToString(reader["Unsealdate"]);
                    item.ISREFORM = Convert.ToString(reader["ISREFORM"]);

                    data.Add(item);
                }
                reader.Close();
            }
            // The list is returned only after the reader has been closed and disposed.
            return data;

        }


        /// <summary>
        /// 查询列表
        /// </summary>
        /// <returns></returns>
        public static List<GARTADOR_ALLmb> GetDataList_ALL_single(string strCondition)
        {
            // Returns one row per contract with cargo figures rolled up through correlated
            // subqueries, then UNION ALL one more row of totals over all matching cargo lines.
            // Both halves must produce the same number of columns in the same order with
            // compatible types. A column added to either half therefore needs a matching value at
            // the same position in the other.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("  SELECT M.[id],M.[ContractNo],[HTH],[seller],M.[company],comp.name as companyname,[buyer],[STT],  ");
            strSql.Append(" M.[countryid],[creator],[Auditor],[MainState],[printed],[AutoAPP],M.OP,  ");
            strSql.Append(" dbo.F_YN(convert(int,AutoAPP)) AutoAPPRef,  dbo.F_YN(convert(int,printed)) printedRef,  ");
            // cicode and ciname are empty since this half has no cargo-info join. weight_t is the
            // summed cargo weight divided by 1000 and weight the raw sum: lines of 12000 and 8000
            // give 20 and 20000. A contract without cargo gets NULL in both.
            strSql.Append(" [ShipCompany_id], [BillNo] ,[BillType],[Vessel],[Voyage], '' cicode,'' ciname,(select SUM(weight)/1000 from import_cargo where contractno=M.contractno) [weight_t], ");
            strSql.Append(" (select SUM(weight) from import_cargo where contractno=M.contractno) [weight], ");
            strSql.Append(" case [BillTime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [BillTime],23) end as BillTime,   ");
            strSql.Append(" case [Ex_sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Ex_sailingdate],23) end as Ex_sailingdate,");
            strSql.Append(" case [Sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Sailingdate],23) end as Sailingdate  ,  ");
            strSql.Append(" case [ArrivalDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [ArrivalDate],23) end as ArrivalDate     ");
            strSql.Append(" ,[ContainerNo],[SealNo],[TransactionMethod],[PaymentMethods]    ,[SecurityDeposit],M.TRADINGAGENCY,    ");      
            strSql.Append(" case [CustomsReleaseDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[CustomsReleaseDate],23) end as CustomsReleaseDate, ");
            strSql.Append(" case [SamplingDate_Plan] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[SamplingDate_Plan],23) end as SamplingDate_Plan,  ");
            strSql.Append(" case [SamplingDate_Act] when '1900-01-01' then '' else CONVERT(varchar ,[SamplingDate_Act],23) end as SamplingDate_Act,  ");
            strSql.Append(" case [inspection_Signup_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_Signup_date],23) end as inspection_Signup_date ");
            strSql.Append(" ,[inspection_no],   case [inspection_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_date],23) end as inspection_date ");
            // cgid is the constant 0 because the row stands for the whole contract rather than one
            // cargo line; name comes from dbo.f_str over the contract number.
            strSql.Append(" ,0 cgid ,dbo.f_str(m.contractno) name,c.country, convert(bigint ,M.TimeMark) as TimeMark ,   ");
            strSql.Append(" case [creattime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [creattime],23) end as creattime  ,  ");
            strSql.Append(" case [Audittime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [Audittime],23) end as Audittime  ,   ");
            strSql.Append(" Freetime,CIQ_licence,CIQ_canbesearch,dbo.F_YN(convert(int,CIQ_canbesearch)) CIQ_canbesearchRef ,    ");
            strSql.Append(" case [tax_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_date],23) end as tax_date  ,  ");
            strSql.Append(" case [tax_paydate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_paydate],23) end as tax_paydate ,   ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=M.MainState) as MainstateRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef,   ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=5 and EnumValueID=M.ShipCompany_id) as ShipCompanyRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=1 and EnumValueID=M.TransactionMethod) as TransactionMethodRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=4 and EnumValueID=M.PaymentMethods) as PaymentMethodsRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=6 and EnumValueID=M.Billtype) as BilltypeRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=16 and EnumValueID=M.Financestatus) as FinancestatusREF,  ");
            // AppNo and ValidDate are empty strings here, since approvals hang off cargo lines
            // that this half does not join.
            strSql.Append(" M.port, M.remark,'' AppNo,'' ValidDate ,M.Writeoffs,M.ReceiptStatus,M.Receiptremark,dbo.F_YN(convert(int,ReceiptStatus)) ReceiptStatusRef, ");
            strSql.Append(" dbo.F_YN(convert(int,Writeoffs)) WriteoffsRef ,M.OwnApp,  M.FinanceStatus,M.remark_2,M.remark_3,M.remark_4,M.Sampling_need,M.DeclareNumber,");
            strSql.Append(" M.Inspection_Storage,M.DeliveryAddress,M.Contacter,M.Tel,M.Overfilled,  dbo.f_yn( Inspection_Storage) Inspection_StorageREF, ");
            strSql.Append(" case M.Paydate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.Paydate,23) end as Paydate,  ");
            strSql.Append(" case M.Prepaydate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.Prepaydate,23) end as Prepaydate, ");
            strSql.Append(" case M.E_Billtime when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.E_Billtime,23) end as E_Billtime,   ");
            strSql.Append(" case M.HDtime when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.HDtime,23) end as HDtime ,   ");
            strSql.Append(" case M.DeliveryDate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.DeliveryDate,23) end as DeliveryDate  ");
            // Values taken with top 1 and no ORDER BY come from whichever cargo line the server
            // returns first, so when lines differ the shown value depends on that order.
            strSql.Append(" ,(select top 1 m_weight/1000 from import_cargo where contractno=m.contractno) m_weight");
            // price, amount, boxcount, FactoryNo and productiondate come from database functions
            // over the contract number, while price_agio and price_limit are fixed at 0.
            strSql.Append(" ,dbo.f_price(m.contractno) price,0 price_agio,0 price_limit ,dbo.f_amount(M.contractno) amount,");
            // Money totals sum over the contract's cargo lines: amount 1000 at Exchangerate 6.5
            // plus amount 500 at 7 gives RMBAmount 6500 + 3500 = 10000. SUM skips NULL products,
            // and a contract without cargo gets NULL.
            strSql.Append(" (select sum(amount*Exchangerate) from import_cargo where contractno=M.contractno) RMBAmount  ");
            strSql.Append(" ,(select sum(tax_amount) from import_cargo where contractno=M.contractno) tax_amount,");
            strSql.Append(" (select sum(Exchangerate_Customs*tax_amount) from import_cargo where contractno=M.contractno) tax_amount_RMB ");
            strSql.Append(" ,(select sum(pay_amount) from import_cargo where contractno=M.contractno) pay_amount,curr.codename,   ");
            strSql.Append(" dbo.F_count(M.contractno) boxcount,(select top 1 boxweight from import_cargo where contractno=m.contractno) boxweight ");
            strSql.Append(" ,(select top 1 exporter from import_cargo where contractno=m.contractno) exporter,dbo.f_FactoryNo(M.contractno) FactoryNo");
            strSql.Append(" ,dbo.f_productiondate(m.contractno) productiondate ,(select sum(prepayments) from import_cargo where contractno=M.contractno) prepayments");
            strSql.Append(" ,(select sum(balance) from import_cargo where contractno=M.contractno) balance");
            // baolv and tariff, like boxweight and exporter, are taken from a single cargo line
            // rather than summed.
            strSql.Append(" ,(select top 1 baolv from import_cargo where contractno=m.contractno) baolv   ");
            strSql.Append(" ,(select top 1 tariff from import_cargo where contractno=m.contractno) tariff");
            strSql.Append(" ,(select sum(tax) from import_cargo where contractno=M.contractno) tax");
            strSql.Append(" ,(select sum(tax_zz) from import_cargo where contractno=M.contractno) tax_zz  ");
            // The cargo exchange rates are also taken from one line, so with lines at 6.5 and 7
            // the row shows one of them while RMBAmount above mixes both.
            strSql.Append(" ,(select top 1 exchangerate from import_cargo where contractno=m.contractno) exchangerate");
            strSql.Append(" ,(select top 1 exchangerate_customs from import_cargo where contractno=m.contractno) exchangerate_customs  ");
            strSql.Append(" ,(select sum(tax_1) from import_cargo where contractno=M.contractno) tax_1,");
            strSql.Append(" (select sum(tax_zz_1) from import_cargo where contractno=M.contractno) tax_zz_1,  ");
            strSql.Append(" (select sum(tax_2) from import_cargo where contractno=M.contractno) tax_2,");
            strSql.Append(" (select sum(tax_zz_2) from import_cargo where contractno=M.contractno) tax_zz_2,   ");
            strSql.Append(" M.RCVMode,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=M.RCVMode) as RCVModeREF   ");
            // ZMQ is 0 here instead of the approval-remark text the edit query returns.
            strSql.Append(" ,dbo.F_YN(convert(int,Sampling_need)) Sampling_needREF   ,0 ZMQ  ,M.MZBZ");
            strSql.Append(" , (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=M.MZBZ) as MZBZREF  ");
            strSql.Append(" ,dbo.trimdate(RecDate) Recdate,PortDays,M.DeliveryDate,M.DeliveryAddress,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=27 and EnumValueID=M.buztype) buztypeREF ");
            strSql.Append(" ,m.Inspection_Buyer ,M.ACCDATE  ");
            // Same rule as in GetEditList_ALL. The value is 3 when a fee with the FEENAME literal
            // exists for the contract. Otherwise it is 3 only when the contract's FEESTATUS 10 or
            // 11 fees exceed its finance-body fees converted at EXCHANGERATE. For example 800
            // against 2 × 400 at rate 1 leaves 0 and gives 1.
            strSql.Append(" ,case when (select COUNT(*) from ch_fee where FEENAME='融资款' and BSNO=m.contractno)>0 then 3  ");  
            strSql.Append(" when isnull((select sum(isnull(amount,0)) from ch_fee where bsno=m.contractno and FEESTATUS in(10,11)),0)-isnull((select sum(isnull(amount,0)*isnull(EXCHANGERATE,1)) from ch_fee where bsno in (select F_NO from IMPORT_FINANCE_BODY where BSNO=M.ContractNo)),0) >0 then 3 else 1 end isRongZi ");
            // CHECKSAMPLE is 0 when missing; SBYS is empty because it belongs to cargo lines,
            // which this half does not join.
            strSql.Append(" ,isnull(m.CHECKSAMPLE,0) CHECKSAMPLE,M.CTN,M.BILLTRANCNO,'' SBYS ");
            strSql.Append(" ,(select top 1 dbo.trimdate(RECEIVE_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_RECEIVE_DATE ");
            strSql.Append(" ,(select top 1 dbo.trimdate(SEND_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_SEND_DATE ");
            strSql.Append(" ,LOCK_EXCHANGERATE,M.EXCHANGERATE M_EXCHANGERATE");
            // InspectionNo is selected as an empty string so SetData_ALL, which reads that column,
            // finds it.
            strSql.Append(" ,dbo.trimdate(m.Unsealdate) Unsealdate,M.ISREFORM,'' InspectionNo");
            // Without a cargo join, each Import_main record gives one row here as long as the
            // country, company and currency joins match at most one row each.
            strSql.Append(" FROM [dbo].[Import_main] M     ");
            strSql.Append(" left join code_country c on m.countryid=c.countryid    ");
            strSql.Append(" left join company comp on comp.gid=M.company    ");
            // The currency is that of the first cargo line the subquery finds; a contract with no
            // cargo gets a NULL codename.
            strSql.Append(" left join [code_currency] curr on curr.gid=(select top  1 currid from import_cargo where contractno=M.contractno)  ");
           

            // The condition is pasted after WHERE in both halves, so it may name only aliases both
            // define: M, c, comp or curr. cg, ci and ap exist only in the totals half and would
            // fail in the first. Empty or null means no filter.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            // The totals row: text columns are empty strings and numeric ones hold sums over every
            // cargo line of the matching contracts. Being an aggregate without GROUP BY, it is
            // returned even when no contract matches, with NULL sums. UNION ALL gives it no fixed
            // position among the other rows.
            strSql.Append(" union all select  '','','','','','','','','','','','','','','','','','','','','','','','',     ");
            // The leading run of empty strings covers id through ciname, so the two weight sums
            // line up with weight_t and weight above.
            strSql.Append(" convert(varchar(30),sum(cg.[weight])/1000) [weight_t],convert(varchar(30),sum(cg.[weight])) [weight],  '','','','','','','','','','','','','','','','','','','','','','','','','','','','','',''   ");
            strSql.Append(" ,'','','','','','','','','','','','','','','','','','','','','','','','','','','','','','','',''  ");
            // m_weight here sums every line's m_weight divided by 1000, whereas the first half
            // takes one line's value; the following sums line up with amount, RMBAmount,
            // tax_amount and tax_amount_RMB.
            strSql.Append(" ,sum(cg.m_weight/1000) ,'',0,0,sum(cg.amount) ,sum(cg.amount*cg.Exchangerate),  sum(cg.tax_amount)  ");
            // boxcount is summed over cargo lines and converted to text; boxweight, exporter,
            // FactoryNo and productiondate get 0 or empty strings in this row.
            strSql.Append(" ,sum(cg.tax_amount*cg.Exchangerate_Customs), sum(cg.pay_amount) , '',  convert(varchar(10),sum(cg.boxcount)),0,'','' ");
            // prepayments and balance are summed; baolv through exchangerate_customs are 0 or
            // empty strings in this row.
            strSql.Append(" ,'',sum(cg.prepayments),sum(cg.balance),0,  '',0,0,0,0 ");
            // The four tax sums follow, then empty or constant values for the remaining flag, date
            // and reference columns.
            strSql.Append(" ,sum(cg.tax_1),   sum(cg.tax_zz_1),sum(cg.tax_2),sum(cg.tax_zz_2),'','','','','','','','' ,'','','','','','1','0','','','','','',0,'','','',''  ");

            strSql.Append(" FROM [dbo].[Import_main] M    ");
            strSql.Append(" left join code_country c on m.countryid=c.countryid    ");
            // This half joins cargo directly, so each sum runs over cargo lines; a matching
            // contract with no cargo adds a row of NULLs that SUM ignores.
            strSql.Append(" left join import_cargo cg on cg.contractno=M.contractno  ");
            strSql.Append(" left join import_cargoinfo ci on ci.id=cg.cargoinfo_id   ");
            strSql.Append(" left join company comp on comp.gid=M.company    ");
            // OUTER APPLY with top 1 keeps at most one import_appstate row per cargo line, so a
            // line with several approval states is counted once in the sums instead of once per
            // state.
            strSql.Append(" outer apply (select top 1 * from import_appstate where cargo_id=cg.id) ast   ");
            strSql.Append(" left join import_approval ap on ap.id=ast.app_id    ");
            strSql.Append(" left join [code_currency] curr on curr.gid=cg.currid  ");
            // The same predicate filters the totals, so they cover the same contracts as the rows
            // of the first half.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            // SetData_ALL reads this result because it asks for weight_t and InspectionNo, both
            // supplied here, and it runs with the longer command timeout.
            return SetData_ALL(strSql);

        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <returns></returns>
        public static List<HTmb> GetDataList_HT(string strCondition)
        {
            // COUNT(*) without GROUP BY always yields exactly one row, so the list holds a single
            // HTmb whose Count is "0" when nothing matches.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("  select count(*) [Count] from import_main ");

            // No alias is defined, so the condition names Import_main columns directly; empty or
            // null counts the whole table.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData_HT(strSql);

        }

        /// <summary>
        /// 对对象实例的生成
        /// </summary>
        /// <param name="strSql">strSql</param>
        /// <returns>返回类对象</returns>
        private static List<HTmb> SetData_HT(StringBuilder strSql)
        {
            // Reads count queries: each row's Count column is copied as text into one HTmb.
            List<HTmb> data = new List<HTmb>();

            Database db = DatabaseFactory.CreateDatabase();
            // Runs with the provider's default command timeout.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    HTmb item = new HTmb();

                    // The column must be named Count, as every count query here aliases it.
                    item.Count = Convert.ToString(reader["Count"]);


                    data.Add(item);
                }
                reader.Close();
            }
            return data;

        }
        /// <summary>
        /// Counts ch_fee rows matching the raw condition and hands the one-row result to SetChfee.
        /// </summary>
        public static List<HTmb> GetChfee(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            // The condition names ch_fee columns directly; empty or null counts every fee.
            strSql.Append("  select count(*) [Count] from ch_fee ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetChfee(strSql);

        }
        /// <summary>
        /// Counts Import_Saledetail rows the same way and reuses SetChfee, since this query returns
        /// the same single Count column.
        /// </summary>
        public static List<HTmb> GetSales(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            // Import_Saledetail is queried without an alias, so the condition names its columns
            // directly.
            strSql.Append("  select count(*) [Count] from Import_Saledetail ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetChfee(strSql);

        }
    }
}
