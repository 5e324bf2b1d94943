/*
 * Reads import cargo lines and approval records from the default database into lists of models.
 * Each public Get method builds a SELECT text in a StringBuilder and, when Condition is non-empty,
 * appends it verbatim after WHERE. It then passes the builder to a private Set method, which runs
 * the query and copies every row into a model by column name. GetCargoList and GetCargoList_Audit
 * share SetCargo, GetCargoList2 feeds SetCargo2 and GetAppstate feeds SetAppstate, so every query
 * feeding a Set method must produce each column that method reads. Nothing is kept between calls,
 * because each run opens its own Database and reader.
 */
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.Areas.Import.Models.ImportTrade;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
namespace CalbeRo.Areas.Import.DAL.GARTADOR
{
    /// <summary>
    /// 进口合同DAL
    /// </summary>
    public partial class XXHDAL
    {
        #region 货物
        #region 货物列表
        /// <summary>
        /// 获取货物物信息
        /// </summary>
        public static List<Cargomb> GetCargoList(string Condition)
        {
            // c.* supplies every Import_cargo column, and SetCargo depends on it for columns not
            // named here, such as U_weight, m_weight, baolv, PreProportion and SEQUENCE.
            // Import_cargo must carry them, or SetCargo's indexer throws.
            StringBuilder sb = new StringBuilder();
            // tax_amount_RMB is the tax amount times the customs exchange rate, cut to two
            // decimals: 100.456 × 7 = 703.192, stored as 703.19.
            sb.Append(" SELECT c.*,convert(numeric(18,2),c.tax_amount*c.Exchangerate_Customs) tax_amount_RMB, ");
            // Scalar subqueries turn c.unit and c.paypart into display names for LangId 0. Each
            // must match at most one tSysEnumValue row or the query fails at run time. No match
            // gives null, which SetCargo stores as an empty string.
            sb.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=11 and EnumValueID=c.unit) as UnitRef,");
            // UnitRate comes from the verno column of the same enum row that gives UnitRef, not
            // from the cargo row itself.
            sb.Append(" (select verno from tSysEnumValue where LangId=0 and EnumTypeID=11 and EnumValueID=c.unit) as UnitRate,");
            sb.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=12 and EnumValueID=c.paypart) as paypartRef, ");
            sb.Append(" ci.code as cicode,ci.name as ciname,curr.codename,curr.defaultrate, ");
            // With + concatenation, a null code or name makes cicodeandname null under default SQL
            // Server settings. That includes a cargo with no Import_cargoinfo match under the left
            // join, and the same holds for ciqcodeandname.
            sb.Append(" ci.code+'_'+ci.name as cicodeandname, ");
            sb.Append(" ciq.ciqcode as ciqcode,ciq.ciqname as ciqname,");
            sb.Append(" ciq.ciqcode+'_'+ciq.ciqname as ciqcodeandname,");

            // The tariff is reached through the contract's country: cargo joins import_main by
            // contractno, then code_country. A cargo whose contract or country is missing gets a
            // null tariff.
            sb.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=9000 and EnumValueID=cc.tariff) as tariff,");
            // tax takes ci.tax_zhg when the country's tariff is 0 and ci.tax_pt when it is 1. Any
            // other value, or null, leaves tax null, which is read as an empty string.
            sb.Append(" case cc.tariff when 0 then ci.tax_zhg when 1 then ci.tax_pt end tax,");
            sb.Append(" ci.tax_zz,c.tax_1,c.tax_2,c.tax_zz_1,c.tax_zz_2");

            // name_ref labels a cargo line as name, sequence and weight divided by 1000: name A,
            // sequence 3 and weight 25000 give "A_3 重量:25".
            sb.Append(" ,c.name+'_'+convert(varchar,c.sequence)+' 重量:'+convert(varchar(12),convert(float,c.[weight]/1000)) name_ref");
            sb.Append(" ,Ename,SBYS,BZTCHNO,CargoType,SPECIFICATIONS");

            sb.Append(" FROM [Import_cargo] c");
            sb.Append(" left join [Import_cargoinfo] ci on c.[cargoinfo_id] = ci.id ");
            sb.Append(" left join [Import_cargociq] ciq on c.[cargociq_id] = ciq.id ");
            sb.Append(" left join [code_currency] curr on curr.gid=c.currid");
            // If several import_main rows share a contractno, each cargo row comes back once per
            // match, because this left join has no further restriction.
            sb.Append(" left join [import_main] m on M.contractno=c.contractno");
            sb.Append(" left join [code_country] cc on cc.countryid=m.countryid");
            // Condition goes in verbatim and may use the aliases c, ci, ciq, curr, m and cc. A
            // null or empty Condition returns every cargo row.
            if (!string.IsNullOrEmpty(Condition))
            {
                sb.Append(" where " + Condition);
            }
            // Sorting by c.sequence fixes the order in which SetCargo adds the models.
            sb.Append(" order by c.sequence ");
            return SetCargo(sb);
        }
        /// <summary>
        /// 获取货物物信息
        /// </summary>
        public static List<Cargomb> GetCargoList_Audit(string Condition)
        {
            // Import_cargo columns are listed one by one here instead of c.*, so every column
            // SetCargo reads must appear in this list or come from the joins. A field added to
            // SetCargo has to be added here as well.
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT c.[id],c.[GID],c.[ContractNo],c.[cargoinfo_id],c.[cargociq_id],c.[name],c.[Ename],c.[UNIT],c.[U_PRICE]");
            // U_weight is computed here as weight divided by 1000, so 25000 becomes 25.
            sb.Append(" ,c.[weight],c.[weight]/1000 as [U_weight],c.[m_weight],c.[price],c.[price_agio],c.[price_limit],c.[Amount],c.[tax_Amount]");
            sb.Append(" ,c.[pay_Amount],c.[BoxCount],c.[BoxWeight],c.[Exporter],c.[FactoryNo],c.[Productiondate],c.[currid]");
            sb.Append(" ,c.[prepayments],c.[balance],c.[pay_prepayments],c.[pay_balance],c.[paypart],c.[baolv],c.[tariff],c.[tax],c.[tax_zz],c.[Declarenumber]");
            sb.Append(" ,c.[Exchangerate],c.[FinanceStatus],c.[Exchangerate_Customs],c.[tax_1],c.[tax_zz_1],c.[tax_2],c.[tax_zz_2],convert(numeric(18,2),c.tax_amount*c.Exchangerate_Customs) tax_amount_RMB, ");
            // UnitRef and UnitRate are constants here, '吨' and 1000, instead of the enum lookup
            // GetCargoList uses. Every row therefore reports the same unit whatever c.UNIT holds.
            sb.Append(" c.PreProportion,c.AMOUNT_WRITEOFFS,'吨' as UnitRef,");
            sb.Append(" 1000 as UnitRate,");
            sb.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=12 and EnumValueID=c.paypart) as paypartRef, ");
            sb.Append(" ci.code as cicode,ci.name as ciname,curr.codename,curr.defaultrate, ");
            sb.Append(" ci.code+'_'+ci.name as cicodeandname, ");
            sb.Append(" ciq.ciqcode as ciqcode,ciq.ciqname as ciqname,");
            sb.Append(" ciq.ciqcode+'_'+ciq.ciqname as ciqcodeandname,");
            sb.Append(" (select EnumValueName from tSysEnumValue where LangId=0 ");
            sb.Append(" and EnumTypeID=9000 and EnumValueID=cc.tariff) as tariff,");
            sb.Append(" case cc.tariff when 0 then ci.tax_zhg when 1 then ci.tax_pt end tax,");
            sb.Append(" ci.tax_zz,c.tax_1,c.tax_2,c.tax_zz_1,c.tax_zz_2");

            // c.sequence is selected explicitly because, without c.*, SetCargo's read of SEQUENCE
            // would find no column.
            sb.Append(" ,c.name+'_'+convert(varchar,c.sequence)+' 重量:'+convert(varchar(12),convert(float,c.[weight]/1000)) name_ref,c.sequence");
            // Ename, SBYS, BZTCHNO, CargoType and SPECIFICATIONS are unqualified, so each must
            // exist in exactly one joined table, or SQL Server rejects it as ambiguous.
            sb.Append(" ,Ename,SBYS,BZTCHNO,CargoType,SPECIFICATIONS");

            sb.Append(" FROM [Import_cargo] c");
            sb.Append(" left join [Import_cargoinfo] ci on c.[cargoinfo_id] = ci.id ");
            sb.Append(" left join [Import_cargociq] ciq on c.[cargociq_id] = ciq.id ");
            sb.Append(" left join [code_currency] curr on curr.gid=c.currid");
            sb.Append(" left join [import_main] m on M.contractno=c.contractno");
            sb.Append(" left join [code_country] cc on cc.countryid=m.countryid");
            if (!string.IsNullOrEmpty(Condition))
            {
                // Condition follows the same rule as in GetCargoList, with the same aliases
                // available.
                sb.Append(" where " + Condition);
            }
            sb.Append(" order by c.sequence ");

            return SetCargo(sb);
        }

        /// <summary>
        /// 查询执行
        /// </summary>
        private static List<Cargomb> SetCargo(StringBuilder strSql)
        {
            List<Cargomb> Info = new List<Cargomb>();
            // CreateDatabase with no name returns the default database from the Enterprise Library
            // configuration, and a new one is made on every call.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a mapping line throws; the Close below
            // only ends it earlier on the normal path.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Cargomb cargoinfo = new Cargomb();
                    // Each value is copied by column name, and Convert.ToString turns DBNull into
                    // an empty string, so the model holds "" rather than null for missing data. A
                    // name absent from the result set makes the indexer throw instead.
                    cargoinfo.id = Convert.ToString(dr["id"]);
                    cargoinfo.GID = Convert.ToString(dr["GID"]);
                    cargoinfo.ContractNo = Convert.ToString(dr["ContractNo"]);
                    cargoinfo.cargoinfo_id = Convert.ToString(dr["cargoinfo_id"]);
                    cargoinfo.cargociq_id = Convert.ToString(dr["cargociq_id"]);
                    cargoinfo.name = Convert.ToString(dr["name"]);
                    cargoinfo.Unit = Convert.ToString(dr["Unit"]);
                    // UnitRate holds the verno text when called from GetCargoList and the constant
                    // 1000 when called from GetCargoList_Audit.
                    cargoinfo.UnitRate = Convert.ToString(dr["UnitRate"]);
                    cargoinfo.U_PRICE = Convert.ToString(dr["U_PRICE"]);
                    cargoinfo.U_weight = Convert.ToString(dr["U_weight"]);
                    cargoinfo.weight = Convert.ToString(dr["weight"]);
                    cargoinfo.m_weight = Convert.ToString(dr["m_weight"]);
                    cargoinfo.price = Convert.ToString(dr["price"]);
                    cargoinfo.price_agio = Convert.ToString(dr["price_agio"]);
                    cargoinfo.price_limit = Convert.ToString(dr["price_limit"]);
                    cargoinfo.Amount = Convert.ToString(dr["Amount"]);
                    cargoinfo.tax_Amount = Convert.ToString(dr["tax_Amount"]);
                    cargoinfo.tax_Amount_RMB = Convert.ToString(dr["tax_Amount_RMB"]);
                    cargoinfo.pay_Amount = Convert.ToString(dr["pay_Amount"]);
                    cargoinfo.BoxCount = Convert.ToString(dr["BoxCount"]);
                    cargoinfo.BoxWeight = Convert.ToString(dr["BoxWeight"]);
                    cargoinfo.Exporter = Convert.ToString(dr["Exporter"]);
                    cargoinfo.FactoryNo = Convert.ToString(dr["FactoryNo"]);
                    cargoinfo.Productiondate = Convert.ToString(dr["Productiondate"]);
                    cargoinfo.currid = Convert.ToString(dr["currid"]);
                    cargoinfo.prepayments = Convert.ToString(dr["prepayments"]);
                    cargoinfo.balance = Convert.ToString(dr["balance"]);
                    cargoinfo.pay_prepayments = Convert.ToString(dr["pay_prepayments"]);
                    cargoinfo.pay_balance = Convert.ToString(dr["pay_balance"]);
                    cargoinfo.Paypart = Convert.ToString(dr["Paypart"]);
       
                    cargoinfo.cicode = Convert.ToString(dr["cicode"]);
                    cargoinfo.ciname = Convert.ToString(dr["ciname"]);
                    cargoinfo.cicodeandname = Convert.ToString(dr["cicodeandname"]);
                    cargoinfo.ciqcode = Convert.ToString(dr["ciqcode"]);
                    cargoinfo.ciqname = Convert.ToString(dr["ciqname"]);
                    cargoinfo.ciqcodeandname = Convert.ToString(dr["ciqcodeandname"]);
                    cargoinfo.UnitRef = Convert.ToString(dr["UnitRef"]);
                    cargoinfo.paypartRef = Convert.ToString(dr["paypartRef"]);
                    cargoinfo.codename = Convert.ToString(dr["codename"]);
                    cargoinfo.defaultrate = Convert.ToString(dr["defaultrate"]);
                    cargoinfo.baolv = Convert.ToString(dr["baolv"]);
                    cargoinfo.tariff = Convert.ToString(dr["tariff"]);
                    cargoinfo.tax = Convert.ToString(dr["tax"]);
                    cargoinfo.tax_zz = Convert.ToString(dr["tax_zz"]);
                    cargoinfo.Declarenumber = Convert.ToString(dr["Declarenumber"]);
                    cargoinfo.Exchangerate = Convert.ToString(dr["Exchangerate"]);
                    cargoinfo.Exchangerate_Customs = Convert.ToString(dr["Exchangerate_Customs"]);
                    cargoinfo.tax_1 = Convert.ToString(dr["tax_1"]);
                    cargoinfo.tax_zz_1 = Convert.ToString(dr["tax_zz_1"]);
                    cargoinfo.tax_2 = Convert.ToString(dr["tax_2"]);
                    cargoinfo.tax_zz_2 = Convert.ToString(dr["tax_zz_2"]);
                   
                    cargoinfo.PreProportion = Convert.ToString(dr["PreProportion"]);
                    cargoinfo.AMOUNT_WRITEOFFS = Convert.ToString(dr["AMOUNT_WRITEOFFS"]);
                    // NAME_REF and SEQUENCE are read in upper case while the queries produce
                    // name_ref and sequence, so the match relies on the reader finding columns
                    // without regard to case.
                    cargoinfo.NAME_REF = Convert.ToString(dr["NAME_REF"]);
                    cargoinfo.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);

                    cargoinfo.Ename = Convert.ToString(dr["Ename"]);
                    cargoinfo.SBYS = Convert.ToString(dr["SBYS"]);
                    cargoinfo.BZTCHNO = Convert.ToString(dr["BZTCHNO"]);
                    cargoinfo.CargoType = Convert.ToString(dr["CargoType"]);
                    cargoinfo.SPECIFICATIONS = Convert.ToString(dr["SPECIFICATIONS"]);
                    // One model is added per row, in the order set by the query's ORDER BY.
                    Info.Add(cargoinfo);
                }
                dr.Close();
            }
            return Info;
        }

        /// <summary>
        /// 货物列表提单使用
        /// </summary>
        public static List<Cargomb2> GetCargoList2(string Condition)
        {
            // The base query matches GetCargoList, extended with remaining quantities, lock and
            // expiry fields. SetCargo2 also reads columns that come only through c.*, such as
            // Productiondate_min, Productiondate_max, WEIGHT_ACT, BOXCOUNT_ACT, AGENCRATE and
            // MOREORLESS.
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT c.*,convert(numeric(18,2),c.tax_amount*c.Exchangerate_Customs) tax_amount_RMB, ");
            sb.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=11 and EnumValueID=c.unit) as UnitRef,");
            sb.Append(" (select verno from tSysEnumValue where LangId=0 and EnumTypeID=11 and EnumValueID=c.unit) as UnitRate,");
            sb.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=12 and EnumValueID=c.paypart) as paypartRef, ");
            sb.Append(" ci.code as cicode,ci.name as ciname,curr.codename,curr.defaultrate, ");
            sb.Append(" ci.code+'_'+ci.name as cicodeandname, ");
            sb.Append(" ciq.ciqcode as ciqcode,ciq.ciqname as ciqname,");
            sb.Append(" ciq.ciqcode+'_'+ciq.ciqname as ciqcodeandname,");
            sb.Append(" (select EnumValueName from tSysEnumValue where LangId=0 ");
            sb.Append(" and EnumTypeID=9000 and EnumValueID=cc.tariff) as tariff,");
            sb.Append(" case cc.tariff when 0 then ci.tax_zhg when 1 then ci.tax_pt end tax,");
            sb.Append(" ci.tax_zz,c.tax_1,c.tax_2,c.tax_zz_1,c.tax_zz_2");

            sb.Append(" ,c.name+'_'+convert(varchar,c.sequence)+' 重量:'+convert(varchar(12),convert(float,c.[weight]/1000)) name_ref");
            sb.Append(" ,Ename,SBYS,BZTCHNO,c.GID,c.CargoType,c.KINDPKGS");
            // WEIGHT_REMAIN is weight_act minus the summed weight of this cargo's
            // import_saledetail rows, with nulls counted as 0. weight_act 50 and details of 20 and
            // 15 give 15. With no detail rows the sum is null, becomes 0, and the remainder equals
            // weight_act.
            sb.Append(" ,isnull(weight_act,0)-isnull((select sum(isnull(weight,0)) from import_saledetail where CARGO_GID=c.gid),0) WEIGHT_REMAIN ");
            // BOXCOUNT_REMAIN follows the same rule, using boxcount_act and the BOXCOUNT column of
            // the sale details.
            sb.Append(" ,isnull(boxcount_act,0)-isnull((select sum(isnull(BOXCOUNT,0)) from import_saledetail where CARGO_GID=c.gid),0) BOXCOUNT_REMAIN ");
            // ExpirationDate is returned through dbo.trimdate, so its text is whatever that
            // function yields, not the raw column.
            sb.Append(" ,ISLOCKED,dbo.trimdate(c.ExpirationDate) ExpirationDate");
            sb.Append(" FROM [Import_cargo] c");
            sb.Append(" left join [Import_cargoinfo] ci on c.[cargoinfo_id] = ci.id ");
            sb.Append(" left join [Import_cargociq] ciq on c.[cargociq_id] = ciq.id ");
            sb.Append(" left join [code_currency] curr on curr.gid=c.currid");
            sb.Append(" left join [import_main] m on M.contractno=c.contractno");
            sb.Append(" left join [code_country] cc on cc.countryid=m.countryid");
            if (!string.IsNullOrEmpty(Condition))
            {
                // Condition may use the aliases c, ci, ciq, curr, m and cc. A null or empty
                // Condition returns every cargo row.
                sb.Append(" where " + Condition);
            }
            sb.Append(" order by c.sequence ");

            return SetCargo2(sb);
        }

        /// <summary>
        /// 提单执行专用
        /// </summary>
        private static List<Cargomb2> SetCargo2(StringBuilder strSql)
        {
            List<Cargomb2> Info = new List<Cargomb2>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Cargomb2 cargoinfo = new Cargomb2();
                    // Mapping mirrors SetCargo, with DBNull read as an empty string, and adds the
                    // remaining-quantity, lock and expiry fields that only GetCargoList2 selects.
                    cargoinfo.id = Convert.ToString(dr["id"]);
                    cargoinfo.ContractNo = Convert.ToString(dr["ContractNo"]);
                    cargoinfo.cargoinfo_id = Convert.ToString(dr["cargoinfo_id"]);
                    cargoinfo.cargociq_id = Convert.ToString(dr["cargociq_id"]);
                    cargoinfo.name = Convert.ToString(dr["name"]);
                    cargoinfo.Unit = Convert.ToString(dr["Unit"]);
                    cargoinfo.UnitRate = Convert.ToString(dr["UnitRate"]);
                    cargoinfo.U_PRICE = Convert.ToString(dr["U_PRICE"]);
                    cargoinfo.U_weight = Convert.ToString(dr["U_weight"]);
                    cargoinfo.weight = Convert.ToString(dr["weight"]);
                    cargoinfo.m_weight = Convert.ToString(dr["m_weight"]);
                    cargoinfo.price = Convert.ToString(dr["price"]);
                    cargoinfo.price_agio = Convert.ToString(dr["price_agio"]);
                    cargoinfo.price_limit = Convert.ToString(dr["price_limit"]);
                    cargoinfo.Amount = Convert.ToString(dr["Amount"]);
                    cargoinfo.tax_Amount = Convert.ToString(dr["tax_Amount"]);
                    cargoinfo.tax_Amount_RMB = Convert.ToString(dr["tax_Amount_RMB"]);
                    cargoinfo.pay_Amount = Convert.ToString(dr["pay_Amount"]);
                    cargoinfo.BoxCount = Convert.ToString(dr["BoxCount"]);
                    cargoinfo.BoxWeight = Convert.ToString(dr["BoxWeight"]);
                    cargoinfo.Exporter = Convert.ToString(dr["Exporter"]);
                    cargoinfo.FactoryNo = Convert.ToString(dr["FactoryNo"]);
                    cargoinfo.Productiondate = Convert.ToString(dr["Productiondate"]);
                    // Productiondate_min and Productiondate_max reach the reader only through c.*,
                    // so Import_cargo must contain them.
                    cargoinfo.Productiondate_min = Convert.ToString(dr["Productiondate_min"]);
                    cargoinfo.Productiondate_max = Convert.ToString(dr["Productiondate_max"]);
                    cargoinfo.currid = Convert.ToString(dr["currid"]);
                    cargoinfo.prepayments = Convert.ToString(dr["prepayments"]);
                    cargoinfo.balance = Convert.ToString(dr["balance"]);
                    cargoinfo.pay_prepayments = Convert.ToString(dr["pay_prepayments"]);
                    cargoinfo.pay_balance = Convert.ToString(dr["pay_balance"]);
                    cargoinfo.Paypart = Convert.ToString(dr["Paypart"]);
             
                    cargoinfo.cicode = Convert.ToString(dr["cicode"]);
                    cargoinfo.ciname = Convert.ToString(dr["ciname"]);
                    cargoinfo.cicodeandname = Convert.ToString(dr["cicodeandname"]);
                    cargoinfo.ciqcode = Convert.ToString(dr["ciqcode"]);
                    cargoinfo.ciqname = Convert.ToString(dr["ciqname"]);
                    cargoinfo.ciqcodeandname = Convert.ToString(dr["ciqcodeandname"]);
                    cargoinfo.UnitRef = Convert.ToString(dr["UnitRef"]);
                    cargoinfo.paypartRef = Convert.ToString(dr["paypartRef"]);
                    cargoinfo.codename = Convert.ToString(dr["codename"]);
                    cargoinfo.defaultrate = Convert.ToString(dr["defaultrate"]);
                    cargoinfo.baolv = Convert.ToString(dr["baolv"]);
                    cargoinfo.tariff = Convert.ToString(dr["tariff"]);
                    cargoinfo.tax = Convert.ToString(dr["tax"]);
                    cargoinfo.tax_zz = Convert.ToString(dr["tax_zz"]);
                    cargoinfo.Declarenumber = Convert.ToString(dr["Declarenumber"]);
                    cargoinfo.Exchangerate = Convert.ToString(dr["Exchangerate"]);
                    cargoinfo.Exchangerate_Customs = Convert.ToString(dr["Exchangerate_Customs"]);
                    cargoinfo.tax_1 = Convert.ToString(dr["tax_1"]);
                    cargoinfo.tax_zz_1 = Convert.ToString(dr["tax_zz_1"]);
                    cargoinfo.tax_2 = Convert.ToString(dr["tax_2"]);
                    cargoinfo.tax_zz_2 = Convert.ToString(dr["tax_zz_2"]);

                    cargoinfo.PreProportion = Convert.ToString(dr["PreProportion"]);
                    cargoinfo.AMOUNT_WRITEOFFS = Convert.ToString(dr["AMOUNT_WRITEOFFS"]);
                    cargoinfo.NAME_REF = Convert.ToString(dr["NAME_REF"]);
                    cargoinfo.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    cargoinfo.Ename = Convert.ToString(dr["Ename"]);
                    cargoinfo.SBYS = Convert.ToString(dr["SBYS"]);
                    cargoinfo.BZTCHNO = Convert.ToString(dr["BZTCHNO"]);
                    cargoinfo.GID = Convert.ToString(dr["GID"]);
                    cargoinfo.CargoType = Convert.ToString(dr["CargoType"]);
                    cargoinfo.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    cargoinfo.WEIGHT_ACT = Convert.ToString(dr["WEIGHT_ACT"]);
                    // WEIGHT_REMAIN and BOXCOUNT_REMAIN are the computed remainders, stored beside
                    // the raw WEIGHT_ACT and BOXCOUNT_ACT values from c.*.
                    cargoinfo.WEIGHT_REMAIN = Convert.ToString(dr["WEIGHT_REMAIN"]);
                    cargoinfo.BOXCOUNT_ACT = Convert.ToString(dr["BOXCOUNT_ACT"]);
                    cargoinfo.BOXCOUNT_REMAIN = Convert.ToString(dr["BOXCOUNT_REMAIN"]);
                    cargoinfo.ISLOCKED = Convert.ToString(dr["ISLOCKED"]);
                    cargoinfo.ExpirationDate = Convert.ToString(dr["ExpirationDate"]);
                    cargoinfo.AGENCRATE = Convert.ToString(dr["AGENCRATE"]);
                    cargoinfo.MOREORLESS = Convert.ToString(dr["MOREORLESS"]);
                    cargoinfo.pay_prepayments = Convert.ToString(dr["pay_prepayments"]);
                    cargoinfo.pay_balance = Convert.ToString(dr["pay_balance"]);
                    Info.Add(cargoinfo);
                }
                dr.Close();
            }
            return Info;
        }
        #endregion
        #endregion

        #region 批文状态
        /// <summary>
        /// 批文状态
        /// </summary>
        public static List<Appstatemb> GetAppstate(string Condition)
        {
            // Each import_appstate row links a cargo line (cargo_id) to an approval (app_id). The
            // query adds the approval number, weight, valid date and country, the remain and
            // canbeused amounts from vmsappused, and the cargo's display label.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select at.id,at.ContractNo,ap.appno,at.app_id,ci.name,at.cargo_id,");
            sb.Append(" ap.[weight] appweight,au.remain appremain,au.canbeused canbeused,ap.validdate,");
            sb.Append(" ct.country,at.[weight],at.[cancellation],");
            // cancellationRef is the enum display name for at.cancellation at LangId 0. It is null
            // when no row matches and fails if more than one does.
            sb.Append(" (select EnumValueName from tSysEnumValue ");
            sb.Append(" where LangId=0 and EnumTypeID=13 and EnumValueID=at.cancellation) as cancellationRef,");
            // The sentinel datetime compared here becomes an empty string, and any other date is
            // written in style 23 as year-month-day. A null date falls to ELSE, stays null and is
            // read as "".
            sb.Append("  case [cancellation_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [cancellation_date],23) end as cancellation_date");
            // cargoname uses the same name_sequence 重量:weight/1000 label as the cargo queries, and
            // is null when the appstate row has no matching cargo.
            sb.Append(" ,ca.name+'_'+convert(varchar,ca.SEQUENCE)+' 重量:'+convert(varchar(12),convert(float,ca.[weight]/1000)) cargoname");
            sb.Append(" ,ca.sequence ,at.Remark");
            sb.Append(" from import_appstate at ");
            sb.Append(" left join import_approval ap on ap.id=at.app_id");
            sb.Append(" left join code_country ct on ct.countryid=ap.countryid");
            sb.Append(" left join import_cargoinfo ci on ap.cargoinfo_id=ci.id");
            // vmsappused is joined per approval, so several rows for one app_id would repeat the
            // appstate row once per match.
            sb.Append(" left join vmsappused au on au.app_id=ap.id");
            sb.Append(" left join import_cargo ca on ca.id=at.cargo_id");
            // Condition may use the aliases at, ap, ct, ci, au and ca. A null or empty Condition
            // returns every appstate row.
            if (!string.IsNullOrEmpty(Condition))
            {
                sb.Append(" where " + Condition);
            }
            // Appstate rows with no matching cargo have a null sequence, and SQL Server sorts
            // nulls first in ascending order.
            sb.Append(" order by ca.sequence ");
            return SetAppstate(sb);
        }

        /// <summary>
        /// Copies each row into an Appstatemb by column name, with DBNull becoming an empty string.
        /// SEQUENCE and REMARK are read in a different case from the sequence and Remark that
        /// GetAppstate produces.
        /// </summary>
        private static List<Appstatemb> SetAppstate(StringBuilder strSql)
        {
            List<Appstatemb> Info = new List<Appstatemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Appstatemb appstateinfo = new Appstatemb();
                    appstateinfo.id = Convert.ToString(dr["id"]);
                    appstateinfo.ContractNo = Convert.ToString(dr["ContractNo"]);
                    appstateinfo.appno = Convert.ToString(dr["appno"]);
                    appstateinfo.app_id = Convert.ToString(dr["app_id"]);
                    appstateinfo.name = Convert.ToString(dr["name"]);
                    appstateinfo.cargo_id = Convert.ToString(dr["cargo_id"]);
                    appstateinfo.cargoname = Convert.ToString(dr["cargoname"]);
                    appstateinfo.appweight = Convert.ToString(dr["appweight"]);
                    appstateinfo.appremain = Convert.ToString(dr["appremain"]);
                    appstateinfo.canbeused = Convert.ToString(dr["canbeused"]);
                    appstateinfo.validdate = Convert.ToString(dr["validdate"]);
                    appstateinfo.country = Convert.ToString(dr["country"]);
                    appstateinfo.weight = Convert.ToString(dr["weight"]);
                    appstateinfo.cancellation = Convert.ToString(dr["cancellation"]);
                    appstateinfo.cancellationRef = Convert.ToString(dr["cancellationRef"]);
                    appstateinfo.cancellation_date = Convert.ToString(dr["cancellation_date"]);
                    appstateinfo.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    appstateinfo.REMARK = Convert.ToString(dr["REMARK"]);
                    Info.Add(appstateinfo);
                }
                dr.Close();
            }
            return Info;
        }

        /// <summary>
        /// 批文信息
        /// </summary>
        public static List<Appstatemb> GetApp(string Condition)
        {
            // One row is built per approval, plus an info label joining the approval number,
            // specifications, name, company name, the enum name for ap.sljg, country, cargo name,
            // usable amount in tons, valid date and remark.
            StringBuilder sb = new StringBuilder();
            sb.Append(" select ap.appno,ap.id app_id,ci.name,ap.[weight] appweight,ap.company,");
            sb.Append(" au.remain appremain,au.canbeused canbeused,ap.validdate ,ct.country,ci.name,");
            // Only SPECIFICATIONS and remark are wrapped in isnull. A null in any other part,
            // including a company or enum name missed by its lookup, makes the whole info null
            // under default settings.
            sb.Append(" ap.appno+'/'+isnull(ap.SPECIFICATIONS,'')+' '+ap.AppName+'/用证:'+c.name+'/'+(select EnumValueName from tSysEnumValue ");
            sb.Append(" where LangId=0 and EnumTypeID=10 and EnumValueID=ap.sljg) ");
            // The usable amount from vmsappused is converted to text of at most 12 characters and
            // followed by 吨.
            sb.Append(" +'/'+ct.country+'/'+ci.name+'/剩余:'+convert(varchar(12),au.canbeused)+'吨/'+ap.validdate ");
            sb.Append(" +'/'+isnull(ap.remark,'') info");
            sb.Append(" from import_approval ap");
            sb.Append(" left join import_cargoinfo ci on ap.cargoinfo_id=ci.id");
            sb.Append(" left join vmsappused au on au.app_id=ap.id ");
            sb.Append(" left join code_country ct on ct.countryid=ap.countryid ");
            sb.Append(" left join company c on c.GID=ap.company");
            // Condition may use the aliases ap, ci, au, ct and c. No ORDER BY is appended, so rows
            // come back in whatever order the server returns them.
            if (!string.IsNullOrEmpty(Condition))
            {
                sb.Append(" where " + Condition);
            }
            // Whatever columns SetApp reads by name must be among those selected above.
            return SetApp(sb);
        }
        #endregion
    }
}
