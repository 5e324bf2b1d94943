/*
 * Reads import contract records from Import_main, joined with cargo, country, company, approval
 * and client tables, and turns each result row into an XXHmb object. GetDataList builds one long
 * SELECT, appends a WHERE fragment from the caller and an ORDER BY, and passes the text to
 * SetData. SetData runs the text on the default Enterprise Library database and copies every
 * selected column into a new object. GetData calls GetDataList with no sort and keeps only the
 * first row. Nothing is cached between calls, and each call opens its own reader.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Text;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.Areas.Import.DAL.GARTADOR
{
    public partial class XXHDAL
    {
        private static string fa;
        /// <summary>
        /// strCondition is raw SQL placed after WHERE, so it must be written against the aliases
        /// declared in the FROM part (M, c, cg, ci, comp, ast, ap, vau, IC). sort is passed to
        /// DatasetSort.Getsortstring. Cargo and approval rows are left-joined, so a contract with
        /// several cargo lines or several approval links comes back as several list entries, not
        /// one.
        /// </summary>
        public static List<XXHmb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();

            // Columns written without a table prefix, such as HTH, seller or STT, resolve only
            // while no other joined table has a column of the same name. If a later join adds one,
            // SQL Server rejects the statement as ambiguous.
            strSql.Append(" SELECT M.[id],M.[ContractNo],[HTH],[seller],M.[company],comp.name as companyname,[buyer],[STT], ");
            strSql.Append(" M.[countryid],[creator],[Auditor],[MainState],[printed],[AutoAPP],M.OP, ");
            // Every scalar subquery in this SELECT must return at most one row, or SQL Server
            // fails the whole statement. A subquery that matches no row yields NULL, which SetData
            // turns into an empty string.
            strSql.Append(" (select showname from [user] where codename=M.auditor) AuditorREF, ");
            // Each flag is cast to int before it is passed to dbo.F_YN, and its F_YN output goes
            // into a column with the Ref suffix. The raw flag is still selected separately, so
            // both values reach the object.
            strSql.Append(" dbo.F_YN(convert(int,AutoAPP)) AutoAPPRef, ");
            strSql.Append(" dbo.F_YN(convert(int,printed)) printedRef, ");
            // The cargo weight is divided by 1000 before it leaves the database, so a stored 25000
            // arrives as 25. The ci and cg columns are NULL for a contract that has no cargo row.
            strSql.Append(" [ShipCompany_id], [BillNo] ,[BillType],[Vessel],[Voyage], ci.code as cicode,ci.name as ciname,cg.[weight]/1000 [weight], ");
            // The sentinel literal is converted to datetime for the comparison, so a column
            // holding that value comes back as an empty string. Any other date is formatted with
            // style 23, the yyyy-mm-dd form, and a NULL matches no branch and stays NULL.
            strSql.Append(" case [BillTime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [BillTime],23) end as BillTime,  ");
            strSql.Append(" case [Ex_sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Ex_sailingdate],23) end as Ex_sailingdate,  ");
            strSql.Append(" case [Sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Sailingdate],23) end as Sailingdate  ,  ");
            strSql.Append(" case [ArrivalDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [ArrivalDate],23) end as ArrivalDate   ");
            strSql.Append("  ,[ContainerNo],[SealNo],[TransactionMethod],[PaymentMethods]  ");
            strSql.Append("  ,[SecurityDeposit], M.TRADINGAGENCY,  ");
            strSql.Append(" case [CustomsReleaseDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[CustomsReleaseDate],23) end as CustomsReleaseDate,  ");

            strSql.Append(" case [SamplingDate_Plan] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[SamplingDate_Plan],23) end as SamplingDate_Plan, ");
            // This comparison omits the time part, but the literal converts to the same midnight
            // datetime, so the sentinel is blanked exactly as in the neighbouring columns.
            strSql.Append(" case [SamplingDate_Act] when '1900-01-01' then '' else CONVERT(varchar ,[SamplingDate_Act],23) end as SamplingDate_Act, ");
            strSql.Append(" case [inspection_Signup_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_Signup_date],23) end as inspection_Signup_date ");
            strSql.Append("  ,[inspection_no],cg.FactoryNo,  ");
            strSql.Append(" case [inspection_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_date],23) end as inspection_date  ");
            // TimeMark is cast to bigint so the reader yields a number that Convert.ToDecimal in
            // SetData can take.
            strSql.Append("  ,cg.id as cgid ,cg.name,c.country, convert(bigint ,M.TimeMark) as TimeMark ,  ");
            strSql.Append(" case [creattime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [creattime],23) end as creattime  ,  ");
            strSql.Append(" case [Audittime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [Audittime],23) end as Audittime  ,  ");
            strSql.Append(" Freetime,CIQ_licence,CIQ_canbesearch,dbo.F_YN(convert(int,CIQ_canbesearch)) CIQ_canbesearchRef ,   ");
            // varchar(12) is enough for the ten characters that style 23 produces.
            strSql.Append(" case [tax_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_date],23) end as tax_date  ,  ");
            strSql.Append(" case [tax_paydate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_paydate],23) end as tax_paydate ,  ");

            // All tSysEnumValue lookups use LangId 0, with a fixed EnumTypeID per column, and
            // match EnumValueID against the raw code from M. The code column and its REF name are
            // both selected.
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=M.MainState) as MainstateRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=5 and EnumValueID=M.ShipCompany_id) as ShipCompanyRef,  ");
            strSql.Append(" M.port, M.remark,ap.AppNo,ap.ValidDate ,M.Writeoffs,M.ReceiptStatus,M.Receiptremark,dbo.F_YN(convert(int,ReceiptStatus)) ReceiptStatusRef, ");
            strSql.Append(" dbo.F_YN(convert(int,Writeoffs)) WriteoffsRef ,M.OwnApp, ");
            strSql.Append(" M.FinanceStatus,M.remark_2,M.remark_3,M.remark_4,M.Sampling_need,dbo.F_YN(convert(int,Sampling_need)) Sampling_needREF ,M.DeclareNumber,M.Inspection_Storage,M.DeliveryAddress,M.Contacter,M.Tel,M.Overfilled, ");

            strSql.Append(" case M.Paydate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.Paydate,23) end as Paydate  ,  ");
            strSql.Append(" case M.Prepaydate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.Prepaydate,23) end as Prepaydate  ,  ");
            strSql.Append(" case M.E_Billtime when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.E_Billtime,23) end as E_Billtime  ,  ");
            strSql.Append(" case M.HDtime when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.HDtime,23) end as HDtime  ,  ");
            strSql.Append(" case M.DeliveryDate when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , M.DeliveryDate,23) end as DeliveryDate  ");
            strSql.Append("  ,M.ACCDATE,M.ContractStatus,ap.AppName,M.KCClear,M.RCVMode, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=M.RCVMode) as RCVModeREF  ");
            // ZMQ carries the approval remark only when it contains the given literal fragment.
            // Otherwise it carries an empty string, not NULL, so it is never missing on the
            // object.
            strSql.Append(" ,case when ap.remark like '%自贸%' then ap.remark else '' end ZMQ ");
            strSql.Append(" ,M.MZBZ, (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=0 and EnumValueID=M.MZBZ) as MZBZREF ");
            strSql.Append(" ,dbo.trimdate(RecDate) Recdate,PortDays,ap.remark appremark ");
            strSql.Append(" ,m.buztype,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=27 and EnumValueID=M.buztype) buztypeREF");
            // APPWEIGHT and appusedweight further down use the same subquery, a sum of
            // import_appstate weights for the cargo row. With no approval rows the sum is NULL and
            // both fields become empty strings.
            strSql.Append(" ,(select sum(weight) from Import_appstate where cargo_id=cg.id) APPWEIGHT");
            // seller here refers to the M column, so a seller without a matching info_client short
            // name gives an empty full name.
            strSql.Append(" ,(select description from info_client where shortname=seller ) sellerfullname");
            strSql.Append(" ,cg.Exporter,M.Inspection_Buyer");
            // These inspection contact columns come from the info_client row joined on
            // M.Inspection_Buyer. They are NULL when no client row has that short name.
            strSql.Append(" ,IC.tel Inspection_tel,IC.EMAIL Inspection_Email,IC.ADDR Inspection_DeliveryAddress ");
            strSql.Append(" ,CHIEF Inspection_Contacter,EDICODE Inspection_Code,HaveContract,HaveCargoMark,cg.Productiondate,cg.BZTCHNO ");
            strSql.Append(" ,(select sum(weight) from import_appstate where cargo_id=cg.id) appusedweight ");
            // isnull turns a missing sample flag into 0, so HAVESAMPLE and CHECKSAMPLE read as "0"
            // rather than as an empty string.
            strSql.Append(" ,isnull(m.HAVESAMPLE,0) HAVESAMPLE,isnull(m.CHECKSAMPLE,0) CHECKSAMPLE,cg.price,cg.price_agio,M.CTN,M.BILLTRANCNO,cg.SBYS ");
            // Both bill dates are looked up only when BillType is 0. For any other type the
            // subquery finds nothing, and the field is empty.
            strSql.Append(" ,(select top 1 dbo.trimdate(RECEIVE_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_RECEIVE_DATE ");
            strSql.Append(" ,(select top 1 dbo.trimdate(SEND_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_SEND_DATE ");
            // The main table's exchange rate is aliased M_EXCHANGERATE, and SetData reads it under
            // that alias into EXCHANGERATE.
            strSql.Append(" ,LOCK_EXCHANGERATE,M.EXCHANGERATE M_EXCHANGERATE ");
            strSql.Append(" ,dbo.trimdate(m.Unsealdate) Unsealdate,M.ISREFORM");
            // isRongZi is 3 when the contract has any ch_fee row with the given fee name.
            // Otherwise the code sums the contract's fees in status 10 or 11, then subtracts
            // amount times rate over fees whose bsno is an F_NO listed in IMPORT_FINANCE_BODY for
            // the contract, with a missing rate counted as 1. It returns 3 if the result is
            // positive and 1 if not. Example: 1000 minus 400 at rate 2 leaves 200, which gives 3.
            strSql.Append(" ,case when (select COUNT(*) from ch_fee where FEENAME='融资款' and BSNO=m.contractno)>0 then 3  ");
            strSql.Append(" when isnull((select sum(isnull(amount,0)) from ch_fee where bsno=m.contractno and FEESTATUS in(10,11)),0)-isnull((select sum(isnull(amount,0)*isnull(EXCHANGERATE,1)) from ch_fee where bsno in (select F_NO from IMPORT_FINANCE_BODY where BSNO=M.ContractNo)),0) >0 then 3 else 1 end isRongZi ");
            strSql.Append(" ,M.MBLNOREPEAT,M.AGENT,M.AGENT2,M.AGENT3");
            strSql.Append(" ,dbo.trimtime(m.CreateTime_2) CreateTime_2,dbo.trimtime(m.ResendTime) ResendTime,M.Dock,M.Customs_broker,M.inspection_broker ");

            // Import_main is the only inner source. Every other table is left-joined, so a
            // contract with no cargo, approval or client still yields a row, with those columns
            // NULL.
            strSql.Append("  FROM [dbo].[Import_main] M ");
            strSql.Append("  left join code_country c on m.countryid=c.countryid  ");
            // cargo joins on contract number, and appstate and approval hang off each cargo row.
            // Each match therefore multiplies the rows returned for one contract.
            strSql.Append("  left join import_cargo cg on cg.contractno=M.contractno  ");
            strSql.Append("  left join import_cargoinfo ci on ci.id=cg.cargoinfo_id  ");
            strSql.Append("  left join company comp on comp.gid=M.company  ");
            strSql.Append("  left join import_appstate ast on ast.cargo_id=cg.id  ");
            strSql.Append("  left join import_approval ap on ap.id=ast.app_id ");
            strSql.Append("  left join vmsappused vau on vau.app_id=ap.id ");
            strSql.Append("  left join info_client IC on IC.shortname=M.Inspection_Buyer ");

            // An empty or null condition adds no WHERE clause, so every contract is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Every tilde is removed from the condition text before it is appended, and
                // nothing else in the text is changed.
                strSql.Append(" where " + strCondition.Replace("~", ""));
            }
            // The sort argument goes through DatasetSort.Getsortstring. Only its result is placed
            // after ORDER BY.
            string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                // When no sort string results, rows are ordered by contract number. The order of
                // several rows for one contract is then left to the server.
                strSql.Append(" order by M.contractno ");
            }
            // SetData runs the finished text, and its list is returned unchanged.
            return SetData(strSql);
        }

        /// <summary>
        /// condition uses the same raw WHERE syntax as in GetDataList, and an empty sort selects
        /// the contract-number order. The method never returns null: with no match it gives a
        /// freshly constructed XXHmb, and with several rows it keeps the first one in that order.
        /// </summary>
        public static XXHmb GetData(string condition)
        {
            string sort = "";

            List< XXHmb> listData = GetDataList(condition, sort);
            if (listData.Count > 0)
                return listData[0];
            else
                return new XXHmb();
        }


        /// <summary>
        /// 自定义函数，实体对象赋值
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        private static List<XXHmb> SetData(StringBuilder strSql)
        {
            // The list starts empty, so a query with no rows returns an empty list, not null.
            List<XXHmb> listData = new List<XXHmb>();
            // CreateDatabase with no name uses the default database set in the Enterprise Library
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            // The SQL text is executed as-is. The using block disposes the reader even if a
            // conversion below throws part way through.
            using (IDataReader iDataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (iDataReader.Read())
                {
                    XXHmb info = new XXHmb();

                    // Each field is looked up by its column name, and Convert.ToString turns
                    // DBNull into an empty string. A name that does not match an alias in the
                    // SELECT makes the lookup throw, so the SELECT list and these lines must
                    // change together.
                    info.cgid = Convert.ToString(iDataReader["cgid"]);
                    info.name = Convert.ToString(iDataReader["name"]);
                    info.country = Convert.ToString(iDataReader["country"]);
                    info.weight = Convert.ToString(iDataReader["weight"]);
                    // id comes from Import_main, the base table, so it is present on every row.
                    // Convert.ToDecimal would throw on DBNull, unlike the string conversions.
                    info.id = Convert.ToDecimal(iDataReader["id"]);
                    info.ContractNo = Convert.ToString(iDataReader["ContractNo"]);
                    info.HTH = Convert.ToString(iDataReader["HTH"]);
                    info.seller = Convert.ToString(iDataReader["seller"]);
                    info.buyer = Convert.ToString(iDataReader["buyer"]);
                    info.STT = Convert.ToString(iDataReader["STT"]);
                    info.countryid = Convert.ToString(iDataReader["countryid"]);
                    info.creator = Convert.ToString(iDataReader["creator"]);
                    info.Auditor = Convert.ToString(iDataReader["Auditor"]);
                    info.AuditorREF = Convert.ToString(iDataReader["AuditorREF"]);
                    // Mainstate, MainstateRef and Printed differ in case from the aliases in the
                    // SELECT. These reads work only because the reader matches names without
                    // regard to case.
                    info.Mainstate = Convert.ToString(iDataReader["Mainstate"]);
                    info.MainstateRef = Convert.ToString(iDataReader["MainstateRef"]);
                    info.Printed = Convert.ToString(iDataReader["Printed"]);
                    info.AutoAPP = Convert.ToString(iDataReader["AutoAPP"]);
                    info.ShipCompany_id = Convert.ToString(iDataReader["ShipCompany_id"]);
                    info.BillNo = Convert.ToString(iDataReader["BillNo"]);

                    info.BillType = Convert.ToString(iDataReader["BillType"]);
                    info.BillTime = Convert.ToString(iDataReader["BillTime"]);
                    info.Vessel = Convert.ToString(iDataReader["Vessel"]);
                    info.Voyage = Convert.ToString(iDataReader["Voyage"]);
                    info.Ex_sailingdate = Convert.ToString(iDataReader["Ex_sailingdate"]);
                    info.Sailingdate = Convert.ToString(iDataReader["Sailingdate"]);
                    info.ArrivalDate = Convert.ToString(iDataReader["ArrivalDate"]);
                    info.ContainerNo = Convert.ToString(iDataReader["ContainerNo"]);
                    info.SealNo = Convert.ToString(iDataReader["SealNo"]);
                    info.TransactionMethod = Convert.ToString(iDataReader["TransactionMethod"]);


                    info.PaymentMethods = Convert.ToString(iDataReader["PaymentMethods"]);
                    info.SecurityDeposit = Convert.ToString(iDataReader["SecurityDeposit"]);
                    info.SamplingDate_Plan = Convert.ToString(iDataReader["SamplingDate_Plan"]);
                    info.SamplingDate_Act = Convert.ToString(iDataReader["SamplingDate_Act"]);

                    info.CustomsReleaseDate = Convert.ToString(iDataReader["CustomsReleaseDate"]);
                    info.inspection_Signup_date = Convert.ToString(iDataReader["inspection_Signup_date"]);
                    info.inspection_no = Convert.ToString(iDataReader["inspection_no"]);
                    info.inspection_date = Convert.ToString(iDataReader["inspection_date"]);
                    // TimeMark is read from the bigint cast in the SELECT. A NULL there would make
                    // Convert.ToDecimal throw.
                    info.TimeMark = Convert.ToDecimal(iDataReader["TimeMark"]);
                    info.cicode = Convert.ToString(iDataReader["cicode"]);
                    info.ciname = Convert.ToString(iDataReader["ciname"]);
                    info.company = Convert.ToString(iDataReader["company"]);
                    info.companyname = Convert.ToString(iDataReader["companyname"]);
                    info.creattime = Convert.ToString(iDataReader["creattime"]);
                    info.Audittime = Convert.ToString(iDataReader["Audittime"]);
                    info.Freetime = Convert.ToString(iDataReader["Freetime"]);
                    info.CIQ_licence = Convert.ToString(iDataReader["CIQ_licence"]);
                    info.CIQ_canbesearch = Convert.ToString(iDataReader["CIQ_canbesearch"]);
                    info.CIQ_canbesearchRef = Convert.ToString(iDataReader["CIQ_canbesearchRef"]);
                    info.tax_date = Convert.ToString(iDataReader["tax_date"]);
                    info.tax_paydate = Convert.ToString(iDataReader["tax_paydate"]);
                    info.port = Convert.ToString(iDataReader["port"]);                    
                    info.remark = Convert.ToString(iDataReader["remark"]);                    
                    info.portRef = Convert.ToString(iDataReader["portRef"]);                    
                    info.AppNo = Convert.ToString(iDataReader["AppNo"]);                    
                    info.ValidDate = Convert.ToString(iDataReader["ValidDate"]);                    
                    info.Writeoffs = Convert.ToString(iDataReader["Writeoffs"]); 

                    info.WriteoffsRef = Convert.ToString(iDataReader["WriteoffsRef"]);                    
                    info.AutoAPPRef = Convert.ToString(iDataReader["AutoAPPRef"]);                    
                    info.printedRef = Convert.ToString(iDataReader["printedRef"]);
                    info.ShipCompanyRef = Convert.ToString(iDataReader["ShipCompanyRef"]);
                    info.Paydate = Convert.ToString(iDataReader["Paydate"]);
                    info.Prepaydate = Convert.ToString(iDataReader["Prepaydate"]);
                    info.E_Billtime = Convert.ToString(iDataReader["E_Billtime"]);
                    info.HDtime = Convert.ToString(iDataReader["HDtime"]);

                    info.FinanceStatus = Convert.ToString(iDataReader["FinanceStatus"]);
                    info.remark_2 = Convert.ToString(iDataReader["remark_2"]);
                    info.remark_3 = Convert.ToString(iDataReader["remark_3"]);
                    info.remark_4 = Convert.ToString(iDataReader["remark_4"]);
                    info.Sampling_need = Convert.ToString(iDataReader["Sampling_need"]);
                    info.Sampling_needREF = Convert.ToString(iDataReader["Sampling_needREF"]);
                    info.DeclareNumber = Convert.ToString(iDataReader["DeclareNumber"]);
                    info.Inspection_Storage = Convert.ToString(iDataReader["Inspection_Storage"]);


                    info.DeliveryDate = Convert.ToString(iDataReader["DeliveryDate"]);
                    info.DeliveryAddress = Convert.ToString(iDataReader["DeliveryAddress"]);
                    info.Contacter = Convert.ToString(iDataReader["Contacter"]);
                    info.Tel = Convert.ToString(iDataReader["Tel"]);
                    info.Overfilled = Convert.ToString(iDataReader["Overfilled"]);
                    info.OwnApp = Convert.ToString(iDataReader["OwnApp"]);

                    info.ReceiptStatus = Convert.ToString(iDataReader["ReceiptStatus"]);
                    info.ReceiptStatusRef = Convert.ToString(iDataReader["ReceiptStatusRef"]);
                    info.Receiptremark = Convert.ToString(iDataReader["Receiptremark"]);
                    info.TRADINGAGENCY = Convert.ToString(iDataReader["TRADINGAGENCY"]);
                    info.FactoryNo = Convert.ToString(iDataReader["FactoryNo"]);
                    info.ACCDATE = Convert.ToString(iDataReader["ACCDATE"]);
                    info.ContractStatus = Convert.ToString(iDataReader["ContractStatus"]);
                    info.KCClear = Convert.ToString(iDataReader["KCClear"]);
                    info.AppName = Convert.ToString(iDataReader["AppName"]);
                    info.OP = Convert.ToString(iDataReader["OP"]);


                    info.RCVMode = Convert.ToString(iDataReader["RCVMode"]);
                    info.RCVModeREF = Convert.ToString(iDataReader["RCVModeREF"]);
                    info.ZMQ = Convert.ToString(iDataReader["ZMQ"]);
                    info.MZBZ = Convert.ToString(iDataReader["MZBZ"]);
                    info.MZBZREF = Convert.ToString(iDataReader["MZBZREF"]);
                    info.RecDate = Convert.ToString(iDataReader["RecDate"]);
                    info.PortDays = Convert.ToString(iDataReader["PortDays"]);
                    // APPREMARK is read against the lower-case alias appremark, and the same
                    // case-insensitive lookup applies to BUZTYPE, SELLERFULLNAME and the
                    // inspection columns below.
                    info.APPREMARK = Convert.ToString(iDataReader["APPREMARK"]);
                    info.BUZTYPE = Convert.ToString(iDataReader["BUZTYPE"]);
                    info.BUZTYPEREF = Convert.ToString(iDataReader["BUZTYPEREF"]);


                    info.APPWEIGHT = Convert.ToString(iDataReader["APPWEIGHT"]);
                    info.SELLERFULLNAME = Convert.ToString(iDataReader["SELLERFULLNAME"]);
                    info.Exporter =Convert.ToString(iDataReader["Exporter"]);
                    info.Inspection_Contacter = Convert.ToString(iDataReader["Inspection_Contacter"]);
                    // Inspection_Tel is aliased as Inspection_tel in the SELECT, and the lookup
                    // still resolves because case is ignored.
                    info.Inspection_Tel = Convert.ToString(iDataReader["Inspection_Tel"]);
                    info.Inspection_DeliveryAddress = Convert.ToString(iDataReader["Inspection_DeliveryAddress"]);
                    info.Inspection_Buyer = Convert.ToString(iDataReader["Inspection_Buyer"]);
                    info.Inspection_Code = Convert.ToString(iDataReader["Inspection_Code"]);
                    info.Inspection_Email = Convert.ToString(iDataReader["Inspection_Email"]);
                    info.HaveContract = Convert.ToString(iDataReader["HaveContract"]);
                    info.HaveCargoMark = Convert.ToString(iDataReader["HaveCargoMark"]);
                    info.Productiondate = Convert.ToString(iDataReader["Productiondate"]);
                    info.BZTCHNO = Convert.ToString(iDataReader["BZTCHNO"]);
                    info.appusedweight = Convert.ToString(iDataReader["appusedweight"]);

                    info.HAVESAMPLE = Convert.ToString(iDataReader["HAVESAMPLE"]);
                    info.CHECKSAMPLE = Convert.ToString(iDataReader["CHECKSAMPLE"]);

                    info.price = Convert.ToString(iDataReader["price"]);
                    info.price_agio = Convert.ToString(iDataReader["price_agio"]);
                    info.CTN = Convert.ToString(iDataReader["CTN"]);
                    info.BILLTRANCNO = Convert.ToString(iDataReader["BILLTRANCNO"]);
                    info.SBYS = Convert.ToString(iDataReader["SBYS"]);
                    info.BILL_RECEIVE_DATE = Convert.ToString(iDataReader["BILL_RECEIVE_DATE"]);
                    info.BILL_SEND_DATE = Convert.ToString(iDataReader["BILL_SEND_DATE"]);
                    info.LOCK_EXCHANGERATE = Convert.ToString(iDataReader["LOCK_EXCHANGERATE"]);
                    // EXCHANGERATE is filled from M_EXCHANGERATE, the main table's rate, and not
                    // from any fee table.
                    info.EXCHANGERATE = Convert.ToString(iDataReader["M_EXCHANGERATE"]);
                    info.Unsealdate = Convert.ToString(iDataReader["Unsealdate"]);
                    info.ISREFORM = Convert.ToString(iDataReader["ISREFORM"]);


                    info.MBLNOREPEAT = Convert.ToString(iDataReader["MBLNOREPEAT"]);

                    // LOADFINISH is not read from the database. Every object built here gets "1",
                    // whereas an XXHmb created elsewhere, such as the empty one from GetData,
                    // keeps the class default.
                    info.LOADFINISH = "1";
                    info.Agent = Convert.ToString(iDataReader["AGENT"]);
                    info.Agent2 = Convert.ToString(iDataReader["AGENT2"]);
                    info.Agent3 = Convert.ToString(iDataReader["AGENT3"]);
                    info.CreateTime_2 = Convert.ToString(iDataReader["CreateTime_2"]);
                    info.ResendTime = Convert.ToString(iDataReader["ResendTime"]);
                    info.Dock = Convert.ToString(iDataReader["Dock"]);
                    info.Customs_broker = Convert.ToString(iDataReader["Customs_broker"]);
                    info.inspection_broker = Convert.ToString(iDataReader["inspection_broker"]);

                    // Rows are added in reader order, so the list keeps the ORDER BY from
                    // GetDataList.
                    listData.Add(info);
                }
                iDataReader.Close();
            }
            // The list holds one object per result row, including repeated contracts produced by
            // the joins.
            return listData;
        }
    }
}
