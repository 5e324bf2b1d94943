/*
 * Builds the contract-plus-cargo query for the import edit list and turns query rows into
 * GARTADOR_ALLmb objects. GetEditList_ALL writes one SELECT over Import_main joined to cargo,
 * cargo info, company, approval and currency tables. It appends the caller's filter as a WHERE
 * clause and passes the text to SetData_Edit_ALL, which reads the result. SetData_ALL is the other
 * reader, used by GetDataList_ALL_single. It runs any StringBuilder query under a long timeout and
 * copies a wider column set that includes weight_t and InspectionNo, so every query passed to it
 * must expose each column it reads. Both readers are static and open the database anew on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.Areas.Import.Models.GARTADOR;
namespace CalbeRo.Areas.Import.DAL.GARTADOR
{
    public partial class XXHDAL
    {
        /// <summary>
        /// 将数据信息转化成List&lt;GARTADOR_ALLmb&gt;格式并填充数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<GARTADOR_ALLmb> SetData_ALL(StringBuilder strSql)
        {
            // Starts empty, so a query returning no rows yields an empty list rather than null.
            List<GARTADOR_ALLmb> arrEditmb = new List<GARTADOR_ALLmb>();
            Database db;
            // With no name, CreateDatabase opens the default database from the Enterprise Library
            // configuration, the same one SetData_Edit_ALL uses.
            db = DatabaseFactory.CreateDatabase();
            // A bare SqlCommand is built here so its timeout can be set before running;
            // db.ExecuteReader supplies the connection.
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = strSql.ToString();
            // CommandTimeout counts seconds, so 120000 allows about 33 hours (120000 / 3600 ≈
            // 33.3) before the command is abandoned; SetData_Edit_ALL keeps the provider's default
            // instead.
            cmd.CommandTimeout = 120000;
            // The using block disposes the reader even when a conversion below throws partway
            // through the rows.
            using (IDataReader dr = (db.ExecuteReader(cmd)))
            {
                // One object per result row, added in whatever order the query yields;
                // GetDataList_ALL_single adds no ORDER BY, so its totals row has no guaranteed
                // position.
                while (dr.Read())
                {
                    GARTADOR_ALLmb editmb = new GARTADOR_ALLmb();
                    // Columns are looked up by name, so each name read here must exist in the
                    // caller's SELECT or the lookup throws; Convert.ToString turns a database NULL
                    // into an empty string, so string fields are never null even for outer-join
                    // misses.
                    editmb.cgid = Convert.ToString(dr["cgid"]);
                    editmb.name = Convert.ToString(dr["name"]);
                    editmb.country = Convert.ToString(dr["country"]);
                    // weight_t must be supplied by the query; GetDataList_ALL_single provides it
                    // as summed cargo weight divided by 1000, next to the raw sum in weight.
                    editmb.weight_t = Convert.ToString(dr["weight_t"]);
                    editmb.weight = Convert.ToString(dr["weight"]);


                    // Convert.ToDecimal throws on NULL, so every row must carry a non-null id.
                    editmb.id = Convert.ToDecimal(dr["id"]);
                    editmb.ContractNo = Convert.ToString(dr["ContractNo"]);
                    editmb.HTH = Convert.ToString(dr["HTH"]);
                    editmb.seller = Convert.ToString(dr["seller"]);
                    editmb.companyname = Convert.ToString(dr["companyname"]);
                    editmb.buyer = Convert.ToString(dr["buyer"]);
                    editmb.STT = Convert.ToString(dr["STT"]);
                    editmb.countryid = Convert.ToString(dr["countryid"]);
                    editmb.creator = Convert.ToString(dr["creator"]);
                    editmb.Auditor = Convert.ToString(dr["Auditor"]);
                    editmb.Mainstate = Convert.ToString(dr["Mainstate"]);
                    editmb.MainstateRef = Convert.ToString(dr["MainstateRef"]);
                    editmb.Printed = Convert.ToString(dr["Printed"]);
                    editmb.AutoAPP = Convert.ToString(dr["AutoAPP"]);
                    editmb.ShipCompany_id = Convert.ToString(dr["ShipCompany_id"]);
                    editmb.BillNo = Convert.ToString(dr["BillNo"]);
                    editmb.BillType = Convert.ToString(dr["BillType"]);
                    editmb.BillTime = Convert.ToString(dr["BillTime"]);
                    editmb.Vessel = Convert.ToString(dr["Vessel"]);
                    editmb.Voyage = Convert.ToString(dr["Voyage"]);
                    editmb.Ex_sailingdate = Convert.ToString(dr["Ex_sailingdate"]);
                    editmb.Sailingdate = Convert.ToString(dr["Sailingdate"]);
                    editmb.ArrivalDate = Convert.ToString(dr["ArrivalDate"]);
                    editmb.ContainerNo = Convert.ToString(dr["ContainerNo"]);
                    editmb.SealNo = Convert.ToString(dr["SealNo"]);
                    editmb.TransactionMethod = Convert.ToString(dr["TransactionMethod"]);
                    editmb.PaymentMethods = Convert.ToString(dr["PaymentMethods"]);
                    editmb.TransactionMethodRef = Convert.ToString(dr["TransactionMethodRef"]);
                    editmb.PaymentMethodsRef = Convert.ToString(dr["PaymentMethodsRef"]);
                    editmb.SecurityDeposit = Convert.ToString(dr["SecurityDeposit"]);
                    editmb.SamplingDate_Plan = Convert.ToString(dr["SamplingDate_Plan"]);
                    editmb.SamplingDate_Act = Convert.ToString(dr["SamplingDate_Act"]);
                    editmb.CustomsReleaseDate = Convert.ToString(dr["CustomsReleaseDate"]);
                    editmb.inspection_Signup_date = Convert.ToString(dr["inspection_Signup_date"]);
                    editmb.inspection_no = Convert.ToString(dr["inspection_no"]);
                    editmb.inspection_date = Convert.ToString(dr["inspection_date"]);
                    // The queries convert TimeMark to bigint before it reaches this line, which
                    // Convert.ToDecimal can read; a NULL would throw here as well.
                    editmb.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    editmb.cicode = Convert.ToString(dr["cicode"]);
                    editmb.ciname = Convert.ToString(dr["ciname"]);
                    editmb.company = Convert.ToString(dr["company"]);
                    editmb.creattime = Convert.ToString(dr["creattime"]);
                    editmb.Audittime = Convert.ToString(dr["Audittime"]);
                    editmb.Freetime = Convert.ToString(dr["Freetime"]);
                    editmb.CIQ_licence = Convert.ToString(dr["CIQ_licence"]);
                    editmb.CIQ_canbesearch = Convert.ToString(dr["CIQ_canbesearch"]);
                    editmb.CIQ_canbesearchRef = Convert.ToString(dr["CIQ_canbesearchRef"]);
                    editmb.tax_date = Convert.ToString(dr["tax_date"]);
                    editmb.tax_paydate = Convert.ToString(dr["tax_paydate"]);
                    editmb.port = Convert.ToString(dr["port"]);
                    editmb.remark = Convert.ToString(dr["remark"]);
                    editmb.portRef = Convert.ToString(dr["portRef"]);
                    editmb.AppNo = Convert.ToString(dr["AppNo"]);
                    editmb.ValidDate = Convert.ToString(dr["ValidDate"]);
                    editmb.Writeoffs = Convert.ToString(dr["Writeoffs"]);
                    editmb.WriteoffsRef = Convert.ToString(dr["WriteoffsRef"]);
                    editmb.AutoAPPRef = Convert.ToString(dr["AutoAPPRef"]);
                    editmb.printedRef = Convert.ToString(dr["printedRef"]);
                    editmb.ShipCompanyRef = Convert.ToString(dr["ShipCompanyRef"]);
                    editmb.Paydate = Convert.ToString(dr["Paydate"]);
                    editmb.Prepaydate = Convert.ToString(dr["Prepaydate"]);
                    editmb.E_Billtime = Convert.ToString(dr["E_Billtime"]);
                    editmb.HDtime = Convert.ToString(dr["HDtime"]);
                    editmb.FinanceStatus = Convert.ToString(dr["FinanceStatus"]);
                    editmb.FinanceStatusREF = Convert.ToString(dr["FinanceStatusREF"]);
                    editmb.remark_2 = Convert.ToString(dr["remark_2"]);
                    editmb.remark_3 = Convert.ToString(dr["remark_3"]);
                    editmb.remark_4 = Convert.ToString(dr["remark_4"]);
                    editmb.Sampling_need = Convert.ToString(dr["Sampling_need"]);
                    editmb.Sampling_needREF = Convert.ToString(dr["Sampling_needREF"]);
                    editmb.DeclareNumber = Convert.ToString(dr["DeclareNumber"]);
                    editmb.Inspection_Storage = Convert.ToString(dr["Inspection_Storage"]);
                    editmb.Inspection_StorageREF = Convert.ToString(dr["Inspection_StorageREF"]);
                    editmb.DeliveryDate = Convert.ToString(dr["DeliveryDate"]);
                    editmb.DeliveryAddress = Convert.ToString(dr["DeliveryAddress"]);
                    editmb.Contacter = Convert.ToString(dr["Contacter"]);
                    editmb.Tel = Convert.ToString(dr["Tel"]);
                    editmb.Overfilled = Convert.ToString(dr["Overfilled"]);
                    editmb.OwnApp = Convert.ToString(dr["OwnApp"]);
                    editmb.ReceiptStatus = Convert.ToString(dr["ReceiptStatus"]);
                    editmb.ReceiptStatusRef = Convert.ToString(dr["ReceiptStatusRef"]);
                    editmb.Receiptremark = Convert.ToString(dr["Receiptremark"]);
                    editmb.m_weight = Convert.ToString(dr["m_weight"]);
                    editmb.price = Convert.ToString(dr["price"]);

                    editmb.price_agio = Convert.ToString(dr["price_agio"]);
                    editmb.price_limit = Convert.ToString(dr["price_limit"]);
                    editmb.amount = Convert.ToString(dr["amount"]);
                    editmb.tax_amount = Convert.ToString(dr["tax_amount"]);
                    editmb.tax_amount_RMB = Convert.ToString(dr["tax_amount_RMB"]);
                    editmb.pay_amount = Convert.ToString(dr["pay_amount"]);
                    editmb.codename = Convert.ToString(dr["codename"]);
                    editmb.boxcount = Convert.ToString(dr["boxcount"]);
                    editmb.boxweight = Convert.ToString(dr["boxweight"]);
                    editmb.exporter = Convert.ToString(dr["exporter"]);
                    editmb.FactoryNo = Convert.ToString(dr["FactoryNo"]);
                    editmb.productiondate = Convert.ToString(dr["productiondate"]);
                    editmb.prepayments = Convert.ToString(dr["prepayments"]);
                    editmb.balance = Convert.ToString(dr["balance"]);
                    editmb.baolv = Convert.ToString(dr["baolv"]);
                    editmb.tariff = Convert.ToString(dr["tariff"]);
                    editmb.tax = Convert.ToString(dr["tax"]);
                    editmb.tax_zz = Convert.ToString(dr["tax_zz"]);
                    editmb.exchangerate = Convert.ToString(dr["exchangerate"]);
                    editmb.exchangerate_customs = Convert.ToString(dr["exchangerate_customs"]);
                    editmb.tax_1 = Convert.ToString(dr["tax_1"]);
                    editmb.tax_zz_1 = Convert.ToString(dr["tax_zz_1"]);
                    editmb.tax_2 = Convert.ToString(dr["tax_2"]);
                    editmb.tax_zz_2 = Convert.ToString(dr["tax_zz_2"]);
                    editmb.RMBAmount = Convert.ToString(dr["RMBAmount"]);
                    editmb.BilltypeREF = Convert.ToString(dr["BilltypeREF"]);
                    editmb.OP = Convert.ToString(dr["OP"]);
                    editmb.ZMQ = Convert.ToString(dr["ZMQ"]);
                    editmb.RecDate = Convert.ToString(dr["RecDate"]);
                    editmb.PortDays = Convert.ToString(dr["PortDays"]);
                    editmb.RCVModeREF = Convert.ToString(dr["RCVModeREF"]);
                    editmb.BUZTYPEREF = Convert.ToString(dr["BUZTYPEREF"]);
                    editmb.DeliveryDate = Convert.ToString(dr["DeliveryDate"]);
                    editmb.DeliveryAddress = Convert.ToString(dr["DeliveryAddress"]);
                    editmb.Inspection_Buyer = Convert.ToString(dr["Inspection_Buyer"]);
                    editmb.TRADINGAGENCY = Convert.ToString(dr["TRADINGAGENCY"]);
                    editmb.IsRongZi = Convert.ToString(dr["IsRongZi"]);
                    editmb.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    editmb.CHECKSAMPLE = Convert.ToString(dr["CHECKSAMPLE"]);
                    editmb.CTN = Convert.ToString(dr["CTN"]);
                    editmb.BILLTRANCNO = Convert.ToString(dr["BILLTRANCNO"]);
                    editmb.SBYS = Convert.ToString(dr["SBYS"]);
                    editmb.BILL_RECEIVE_DATE = Convert.ToString(dr["BILL_RECEIVE_DATE"]);
                    editmb.BILL_SEND_DATE = Convert.ToString(dr["BILL_SEND_DATE"]);
                    editmb.LOCK_EXCHANGERATE = Convert.ToString(dr["LOCK_EXCHANGERATE"]);
                    // The uppercase property takes the contract's own rate from the M_EXCHANGERATE
                    // alias, while the lowercase exchangerate above holds the cargo-level rate.
                    editmb.EXCHANGERATE = Convert.ToString(dr["M_EXCHANGERATE"]);
                    editmb.Unsealdate = Convert.ToString(dr["Unsealdate"]);
                    editmb.ISREFORM = Convert.ToString(dr["ISREFORM"]);
                    // InspectionNo is read by this reader and not by SetData_Edit_ALL;
                    // GetDataList_ALL_single selects it as an empty string.
                    editmb.InspectionNo = Convert.ToString(dr["InspectionNo"]);
                    arrEditmb.Add(editmb);
                }
                dr.Close();
            }
            // The caller receives the list only after every row has been read; nothing is
            // streamed.
            return arrEditmb;
        }
        /// <summary>
        /// 获取编辑对象XXH_ALLmb
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns>List&lt;GARTADOR_ALLmb&gt;</returns>
        public static List<GARTADOR_ALLmb> GetEditList_ALL(string strCondition, string sort)
        {
            // Yields one row per contract, cargo line and approval state. A contract with two
            // cargo lines, one of them with two import_appstate rows, comes back as three rows. A
            // contract with no cargo still gives one row whose cargo columns are NULL and read
            // back as empty strings.
            StringBuilder strSql = new StringBuilder();
            // Unqualified names such as HTH or buyer resolve only while no joined table has a
            // column of the same name; adding a join that shares one makes the query fail as
            // ambiguous.
            strSql.Append(" SELECT M.[id],M.[ContractNo],[HTH],[seller],M.[company],comp.name as companyname,[buyer],[STT], ");
            strSql.Append(" M.[countryid],[creator],[Auditor],[MainState],[printed],[AutoAPP],M.OP, ");
            // Each *Ref column pairs a stored code with display text worked out in the database,
            // through dbo.F_YN for the flags here and tSysEnumValue lookups further down; the raw
            // code is selected alongside it.
            strSql.Append(" dbo.F_YN(convert(int,AutoAPP)) AutoAPPRef, ");
            strSql.Append(" dbo.F_YN(convert(int,printed)) printedRef, ");
            // Weight is divided by 1000 per cargo line, so 25000 comes back as 25; cicode and
            // ciname come from the cargo-info join and are empty when a line has none.
            strSql.Append(" [ShipCompany_id], [BillNo] ,[BillType],[Vessel],[Voyage], ci.code as cicode,ci.name as ciname,cg.[weight]/1000 [weight], ");
            // Each date is compared with the literal base date and shown as an empty string when
            // equal; otherwise CONVERT style 23 gives year-month-day text without a time. A NULL
            // date fails the comparison, CONVERT returns NULL, and the reader sees an empty string
            // as well.
            strSql.Append(" case [BillTime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [BillTime],23) end as BillTime,  ");
            strSql.Append(" case [Ex_sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Ex_sailingdate],23) end as Ex_sailingdate,  ");
            strSql.Append(" case [Sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Sailingdate],23) end as Sailingdate  ,  ");
            strSql.Append(" case [ArrivalDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [ArrivalDate],23) end as ArrivalDate   ");
            strSql.Append("  ,[ContainerNo],[SealNo],[TransactionMethod],[PaymentMethods]  ");

            strSql.Append("  ,[SecurityDeposit],M.TRADINGAGENCY,   ");


            strSql.Append(" case [CustomsReleaseDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[CustomsReleaseDate],23) end as CustomsReleaseDate,  ");
            strSql.Append(" case [SamplingDate_Plan] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[SamplingDate_Plan],23) end as SamplingDate_Plan, ");
            // This literal has no time part, but for a datetime column it converts to the same
            // midnight value, so the comparison behaves like the others.
            strSql.Append(" case [SamplingDate_Act] when '1900-01-01' then '' else CONVERT(varchar ,[SamplingDate_Act],23) end as SamplingDate_Act, ");
            strSql.Append(" case [inspection_Signup_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_Signup_date],23) end as inspection_Signup_date ");
            strSql.Append("  ,[inspection_no],  ");
            strSql.Append(" case [inspection_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_date],23) end as inspection_date  ");

            // cgid is the cargo line behind the row and is empty for a contract without cargo;
            // TimeMark is cast to bigint so the reader can use Convert.ToDecimal.
            strSql.Append("  ,cg.id as cgid ,cg.name,c.country, convert(bigint ,M.TimeMark) as TimeMark ,  ");
            strSql.Append(" case [creattime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [creattime],23) end as creattime  ,  ");
            strSql.Append(" case [Audittime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [Audittime],23) end as Audittime  ,  ");
            strSql.Append(" Freetime,CIQ_licence,CIQ_canbesearch,dbo.F_YN(convert(int,CIQ_canbesearch)) CIQ_canbesearchRef ,   ");
            // varchar(12) is wide enough for the ten characters style 23 produces.
            strSql.Append(" case [tax_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_date],23) end as tax_date  ,  ");
            strSql.Append(" case [tax_paydate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_paydate],23) end as tax_paydate ,  ");

            // Each lookup takes the name from tSysEnumValue for LangId 0 and a fixed EnumTypeID.
            // No match yields NULL, which is read as an empty string. More than one match makes
            // the whole query fail, so each LangId, EnumTypeID and EnumValueID combination must be
            // unique.
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=M.MainState) as MainstateRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=5 and EnumValueID=M.ShipCompany_id) as ShipCompanyRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=1 and EnumValueID=M.TransactionMethod) as TransactionMethodRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=4 and EnumValueID=M.PaymentMethods) as PaymentMethodsRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=6 and EnumValueID=M.Billtype) as BilltypeRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=16 and EnumValueID=M.Financestatus) as FinancestatusREF, ");
            // AppNo and ValidDate come from the approval reached through this cargo line's
            // import_appstate row, so every approval state gives its own row.
            strSql.Append(" M.port, M.remark,ap.AppNo,ap.ValidDate ,M.Writeoffs,M.ReceiptStatus,M.Receiptremark,dbo.F_YN(convert(int,ReceiptStatus)) ReceiptStatusRef, ");
            strSql.Append(" dbo.F_YN(convert(int,Writeoffs)) WriteoffsRef ,M.OwnApp, ");
            strSql.Append(" M.FinanceStatus,M.remark_2,M.remark_3,M.remark_4,M.Sampling_need,M.DeclareNumber,M.Inspection_Storage,M.DeliveryAddress,M.Contacter,M.Tel,M.Overfilled, ");
            strSql.Append(" dbo.f_yn( Inspection_Storage) Inspection_StorageREF, ");
            strSql.Append(" case M.Paydate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.Paydate,23) end as Paydate, ");
            strSql.Append(" case M.Prepaydate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.Prepaydate,23) end as Prepaydate, ");
            strSql.Append(" case M.E_Billtime when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.E_Billtime,23) end as E_Billtime,  ");
            strSql.Append(" case M.HDtime when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.HDtime,23) end as HDtime ,  ");
            strSql.Append(" case M.DeliveryDate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.DeliveryDate,23) end as DeliveryDate, ");
            // RMBAmount and tax_amount_RMB are products per cargo line: amount 1000 at
            // Exchangerate 6.5 gives 6500, and tax_amount is scaled by Exchangerate_Customs the
            // same way. A NULL factor makes the product NULL, which the reader turns into an empty
            // string.
            strSql.Append(" cg.m_weight/1000 m_weight,cg.price,cg.price_agio,cg.price_limit,cg.amount,cg.amount*cg.Exchangerate RMBAmount ,cg.tax_amount,cg.Exchangerate_Customs*cg.tax_amount tax_amount_RMB,cg.pay_amount,curr.codename,  ");
            strSql.Append(" cg.boxcount,cg.boxweight,cg.exporter,cg.FactoryNo,cg.productiondate,cg.prepayments,cg.balance,cg.baolv,  ");
            strSql.Append(" cg.tariff,cg.tax,cg.tax_zz,cg.exchangerate,cg.exchangerate_customs,cg.tax_1,cg.tax_zz_1,cg.tax_2,cg.tax_zz_2,  ");
            strSql.Append(" M.RCVMode,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=M.RCVMode) as RCVModeREF  ");
            strSql.Append(" ,dbo.F_YN(convert(int,Sampling_need)) Sampling_needREF  ");
            // ZMQ repeats the approval remark only when it contains the literal in the LIKE
            // pattern; otherwise it is an empty string.
            strSql.Append(" ,case when ap.remark like '%自贸%' then ap.remark else '' end ZMQ ");
            strSql.Append(" ,M.MZBZ, (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=M.MZBZ) as MZBZREF ");
            // Aliases such as Recdate and buztypeREF differ in case from the names the readers ask
            // for; the data reader's case-insensitive fallback in name lookup still matches them.
            strSql.Append(" ,dbo.trimdate(RecDate) Recdate,PortDays,M.DeliveryDate,M.DeliveryAddress,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=27 and EnumValueID=M.buztype) buztypeREF ");
            strSql.Append(" ,m.Inspection_Buyer,M.ACCDATE   ");
            // isRongZi is 3 when the contract has any ch_fee row with the FEENAME literal here.
            // Otherwise the query takes the sum of the contract's own fees in FEESTATUS 10 or 11.
            // From it, it subtracts amount times EXCHANGERATE (1 when NULL) over fees filed under
            // the contract's IMPORT_FINANCE_BODY F_NO values. A positive result gives 3, anything
            // else 1. With 500 in qualifying fees and 300 at rate 1 in finance fees, 200 > 0 gives
            // 3; 500 against 500 gives 1.
            strSql.Append(" ,case when (select COUNT(*) from ch_fee where FEENAME='融资款' and BSNO=m.contractno)>0 then 3  ");
            strSql.Append(" when isnull((select sum(isnull(amount,0)) from ch_fee where bsno=m.contractno and FEESTATUS in(10,11)),0)-isnull((select sum(isnull(amount,0)*isnull(EXCHANGERATE,1)) from ch_fee where bsno in (select F_NO from IMPORT_FINANCE_BODY where BSNO=M.ContractNo)),0) >0 then 3 else 1 end isRongZi ");

            // isnull makes CHECKSAMPLE 0 rather than NULL, so the reader gets "0" instead of an
            // empty string.
            strSql.Append(" ,isnull(m.CHECKSAMPLE,0) CHECKSAMPLE,M.CTN,M.BILLTRANCNO,cg.SBYS ");
            // Receive and send dates come from the first op_receipt row for the contract and only
            // when its BillType is 0; for any other BillType the filter is false and the column is
            // NULL.
            strSql.Append(" ,(select top 1 dbo.trimdate(RECEIVE_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_RECEIVE_DATE ");
            strSql.Append(" ,(select top 1 dbo.trimdate(SEND_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_SEND_DATE ");
            strSql.Append(" ,LOCK_EXCHANGERATE,M.EXCHANGERATE M_EXCHANGERATE");
            strSql.Append(" ,dbo.trimdate(m.Unsealdate) Unsealdate,M.ISREFORM");
            // Import_main drives the query and every join is a LEFT JOIN, so a contract is listed
            // even when its cargo, approval, company or currency rows are missing.
            strSql.Append("  FROM [dbo].[Import_main] M   ");
            strSql.Append("  left join code_country c on m.countryid=c.countryid  ");
            strSql.Append("  left join import_cargo cg on cg.contractno=M.contractno  ");
            strSql.Append("  left join import_cargoinfo ci on ci.id=cg.cargoinfo_id  ");
            strSql.Append("  left join company comp on comp.gid=M.company  ");
            // This join is not limited to one state per cargo line, which is what multiplies rows
            // when a line has several approval states.
            strSql.Append("  left join import_appstate ast on ast.cargo_id=cg.id  ");
            strSql.Append("  left join import_approval ap on ap.id=ast.app_id  ");
            // The currency comes from each cargo line's currid, so lines of one contract can show
            // different codenames.
            strSql.Append("  left join [code_currency] curr on curr.gid=cg.currid ");

            // An empty or null condition returns every contract. Otherwise the text is copied into
            // the SQL as it stands and must be a complete predicate over the aliases above: M, c,
            // cg, ci, comp, ast, ap or curr.
            if (strCondition != "" && strCondition != null)
            {
                strSql.Append(" where " + strCondition);
            }
            // SetData_Edit_ALL reads this result because it does not ask for weight_t or
            // InspectionNo, which this SELECT lacks; no ORDER BY is added, so row order is the
            // server's.
            return SetData_Edit_ALL(strSql);
        }
    }
}
