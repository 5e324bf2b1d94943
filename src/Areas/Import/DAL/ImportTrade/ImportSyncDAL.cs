/*
 * Reads import-clearance records from two sets of tables, the public copies (Import_main_public,
 * CH_FEE_Public, Import_Cargo_Public) and the local ones (Import_main, CH_FEE, Import_Cargo), and
 * returns them as model lists so callers can compare the two sides and write changes back. Each
 * public method builds its SQL in a StringBuilder and passes it to a private Set* mapper. The
 * mapper opens a database from DatabaseFactory's default configuration, runs the text (through
 * GetCommand when it carries named parameters) and turns every row into a model, reading each
 * column by alias with Convert.ToString. GetSync is the comparison path: it chains one single-row
 * SELECT per business field, produced by getsql or getdatesql, into a UNION ALL that lists the
 * public value, the local value and whether they match. SaveSync runs a statement the caller has
 * already composed. All members are static and keep no state between calls, so they can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using System.Data.OleDb;

namespace CalbeRo.Areas.Import.DAL.ImportTrade
{
    /// <summary>
    /// 进口通关业务数据库层
    /// </summary>
    public class ImportSyncDAL
    {
        #region 同步

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Import.Models.ImportTrade.ImportSyncmb> GetSyncList(string strCondition, string sort)
        {
            // Lists public header rows with their sync flag. A non-empty strCondition becomes the
            // whole WHERE clause, so it has to be a complete predicate over import_main_public
            // columns, which are also reachable under the alias p. With a null or empty condition
            // every row of the table is returned.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("  select Local_ContractNo,ContractNo ");
            // HTHRef looks up the local contract's HTH by matching Import_main.contractno to this
            // row's Local_ContractNo. No match yields NULL, which the mapper turns into an empty
            // string. More than one match makes SQL Server fail the whole query, because a scalar
            // subquery may return only one value.
            strSql.Append(" ,(select HTH from Import_main where contractno=p.Local_ContractNo)HTHRef ");
            strSql.Append(" ,HTH,Billno,ContainerNo,SealNo,ShipCompany_id,Vessel,Voyage,Ex_sailingdate ");
            // Date columns are passed through dbo.trimdate and re-aliased to their own names, so
            // the mapper reads them under the same name as the raw column; Ex_sailingdate on the
            // line above is selected without that wrapping.
            strSql.Append(" ,dbo.trimdate(Sailingdate) Sailingdate,dbo.trimdate(ArrivalDate) ArrivalDate  ");
            strSql.Append(" ,dbo.trimdate(RecDate) RecDate,dbo.trimdate(tax_date) tax_date,dbo.trimdate(tax_paydate) tax_paydate,Sampling_need ");
            strSql.Append(" ,dbo.trimdate(SamplingDate_Act) SamplingDate_Act,dbo.trimdate(CustomsReleaseDate) CustomsReleaseDate,PortDays,dbo.trimdate(inspection_date) inspection_date ");
            // ReceivedRef first maps Received through isnull(...,0), so NULL and 0 both give
            // '未同步', and any other value, for example 1, gives '已同步'.
            strSql.Append(" ,dbo.trimdate(ReceiveDate) ReceiveDate,Received,(case isnull(Received,0) when 0 then '未同步' else '已同步' end) ReceivedRef ");
            strSql.Append(" from import_main_public p ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }            
            // No ORDER BY is appended, so rows come back in whatever order the server chooses.
            return SetSyncList(strSql);
        }

        /// <summary>
        /// 同步列表
        /// </summary>
        /// <param name="strSql">sql拼接语句字符串</param>
        /// <returns></returns>
        private static List<CalbeRo.Areas.Import.Models.ImportTrade.ImportSyncmb> SetSyncList(StringBuilder strSql)
        {
            // Maps the rows of GetSyncList's query into ImportSyncmb objects. Every column name
            // read below must exist as an alias in that query, otherwise the reader's indexer
            // throws when the first row is read.
            List<CalbeRo.Areas.Import.Models.ImportTrade.ImportSyncmb> m_List = new List<CalbeRo.Areas.Import.Models.ImportTrade.ImportSyncmb>();
            // A fresh Database object is created from the default configuration on every call;
            // nothing is cached in this class.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();   //设置数据库
            // This overload runs the text with no parameters, which is why GetSyncList's filter
            // has to arrive already embedded in the SQL string.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    var i = new CalbeRo.Areas.Import.Models.ImportTrade.ImportSyncmb();
                    // Convert.ToString returns an empty string for DBNull, so SQL NULLs, including
                    // unmatched subqueries such as HTHRef, reach the model as "" rather than null.
                    i.Local_ContractNo = Convert.ToString(dr["Local_ContractNo"]);
                    i.ContractNo = Convert.ToString(dr["ContractNo"]);
                    // HTHRef holds the HTH found through Local_ContractNo in the local table,
                    // while HTH below is the public row's own value, so both are available side by
                    // side.
                    i.HTHRef = Convert.ToString(dr["HTHRef"]);
                    i.HTH = Convert.ToString(dr["HTH"]);
                    i.BillNo = Convert.ToString(dr["Billno"]);
                    i.ContainerNo = Convert.ToString(dr["ContainerNo"]);
                    i.SealNo = Convert.ToString(dr["SealNo"]);
                    i.ShipCompany_id = Convert.ToString(dr["ShipCompany_id"]);
                    i.Vessel = Convert.ToString(dr["Vessel"]);
                    i.Voyage = Convert.ToString(dr["Voyage"]);
                    i.Ex_sailingdate = Convert.ToString(dr["Ex_sailingdate"]);
                    i.Sailingdate = Convert.ToString(dr["Sailingdate"]);
                    i.ArrivalDate = Convert.ToString(dr["ArrivalDate"]);
                    i.RecDate = Convert.ToString(dr["RecDate"]);
                    i.tax_date = Convert.ToString(dr["tax_date"]);
                    i.tax_paydate = Convert.ToString(dr["tax_paydate"]);
                    i.Sampling_need = Convert.ToString(dr["Sampling_need"]);
                    i.SamplingDate_Act = Convert.ToString(dr["SamplingDate_Act"]);
                    i.CustomsReleaseDate = Convert.ToString(dr["CustomsReleaseDate"]);
                    i.PortDays = Convert.ToString(dr["PortDays"]);
                    i.inspection_date = Convert.ToString(dr["inspection_date"]);
                    i.ReceiveDate = Convert.ToString(dr["ReceiveDate"]);
                    // Received is copied as its raw text next to ReceivedRef, so callers can test
                    // the stored value while showing the label.
                    i.Received = Convert.ToString(dr["Received"]);
                    i.ReceivedRef = Convert.ToString(dr["ReceivedRef"]);
                    m_List.Add(i);
                }
                // Close ends the read before the using block disposes the reader; if the loop
                // throws first, Dispose at the end of the block still releases it.
                dr.Close();
            }
            // A query that matches nothing returns an empty list, not null.
            return m_List;
        }

        /// <summary>
        /// 生成带参数的查询命令
        /// </summary>
        private static DbCommand GetCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, StringBuilder strSql, Dictionary<string, string> parms)
        {
            // Turns the SQL text into a command and attaches each dictionary entry as an input
            // parameter of type DbType.String, so every value, even one compared with a date or
            // number column, is sent as text and left to the server to convert.
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null dictionary yields a command with no parameters; every caller in this class
            // passes one.
            if (parms != null)
            {
                foreach (KeyValuePair<string, string> p in parms)
                {
                    // A null value is sent as an empty string, not as DBNull, so a filter such as
                    // BSNO=@BSNO built from a null argument matches rows whose key is '' rather
                    // than none. Keys go in as given, leading @ included, and have to match the
                    // placeholders in strSql.
                    db.AddInParameter(cmd, p.Key, DbType.String, p.Value ?? "");
                }
            }
            return cmd;
        }

        /// <summary>
        /// 获取同步信息
        /// </summary>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Import.Models.ImportTrade.Syncmb> GetSync(string ContractNo,string Local_ContractNo)
        {
            // Builds one comparison row per business field by chaining single-row SELECTs with
            // UNION ALL. The placeholders @ContractNo (public side) and @Local_ContractNo (local
            // side) are bound once at the end, so every fragment can reuse them. All fragments
            // must yield the same six columns in the same order, as getsql and getdatesql both do,
            // or the UNION fails.
            StringBuilder strSql = new StringBuilder();
            // The first string is the display label stored in the fieldname column and the second
            // is the real column name. The column name is spliced into the SQL as text, so it must
            // exist in both Import_main_public and Import_main, or the whole statement fails.
            strSql.Append(getsql(ContractNo,Local_ContractNo,"提单号","billno"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "箱号", "ContainerNo"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "铅封号", "SealNo"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "船公司", "ShipCompany_id"));
            strSql.Append(" union all ");
            // The five-argument form supplies a lookup expression as fieldRef; here the company
            // gid is replaced by the company name. The expression refers to p.company, so it only
            // works inside subqueries that alias the table as p, which getsql does for both the
            // fieldRef and oldValue columns.
            strSql.Append(getsql(ContractNo, Local_ContractNo, "用证公司", "company","(select name from company where gid=p.company)"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "船名", "Vessel"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "航次", "Voyage"));
            strSql.Append(" union all ");
            // Date fields go through getdatesql instead, which compares the dbo.trimdate forms of
            // both sides rather than varchar(200) conversions.
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "预计开船日", "Ex_sailingdate"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "开船日", "Sailingdate"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "到港日", "ArrivalDate"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "回空日期", "RecDate"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "出税日期", "tax_date"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "付税日期", "tax_paydate"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "海关验货日", "SamplingDate_Act"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "海关放行日", "CustomsReleaseDate"));
            strSql.Append(" union all ");
            // PortDays goes through getsql, not getdatesql, so it is compared as text: a value of
            // 5 on both sides converts to the same varchar and gives isSame 1.
            strSql.Append(getsql(ContractNo, Local_ContractNo, "港口天数", "PortDays"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "商检验货日", "inspection_date"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "合同号", "HTH"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "贸易商(国外销售者)", "seller"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "购货方", "buyer"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "双抬头", "STT"));
            strSql.Append(" union all ");
            // The country lookup gives the country name for the display columns, while isSame
            // still compares the raw countryid values.
            strSql.Append(getsql(ContractNo, Local_ContractNo, "国家代码", "countryid","(select country from code_country where COUNTRYID=p.COUNTRYID)"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "接单时间", "creattime"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "审单时间", "Audittime"));
            strSql.Append(" union all ");
            // Enum-backed fields are translated through tSysEnumValue with LangId 0 and a
            // per-field EnumTypeID. The inner EnumValueID=MainState is unqualified, so it resolves
            // to the outer row's column only as long as tSysEnumValue has no column of that name.
            strSql.Append(getsql(ContractNo, Local_ContractNo, "业务流程状态", "MainState","(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=MainState)"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "是否打印发票", "printed"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "是否有自动证", "AutoAPP"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "提单时间", "BillTime"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "免箱期", "Freetime"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "成交方式", "TransactionMethod", "(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=1 and EnumValueID=TransactionMethod)"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "付款方式", "PaymentMethods", "(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=4 and EnumValueID=PaymentMethods)"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "是否已交保证金", "SecurityDeposit", "(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=0 and EnumValueID=SecurityDeposit)"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "海关确定抽检日期", "SamplingDate_Plan"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "报检日期", "inspection_Signup_date"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "报检号", "inspection_no"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "卫生许可证(ciq)", "CIQ_licence"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "卫生证是否可查", "CIQ_canbesearch","(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=0 and EnumValueID=CIQ_canbesearch)"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "目的港", "port","(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=port)"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "付货款时间(尾款)", "Paydate"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "电放时间", "E_Billtime"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "换单时间", "HDtime"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "海关是否验货", "Sampling_need", "(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=0 and EnumValueID=Sampling_need)"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "报关单号", "DeclareNumber"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "是否商检慢检", "Inspection_Storage", "(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=0 and EnumValueID=Inspection_Storage)"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "送货日", "DeliveryDate"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "送货地址", "DeliveryAddress"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "单据是否完备", "ReceiptStatus"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "付货款时间(预付)", "Prepaydate"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "库存清空", "KCClear"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "收单据模式", "RCVMode", "(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=23 and EnumValueID=RCVMode)"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "木质包装", "MZBZ"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "提单提交方式", "BillType", "(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=6 and EnumValueID=BillType)"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "靠泊码头", "Dock"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "已有合同", "HaveContract"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "有商品标签", "HaveCargoMark"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "是否已做样本清单", "HAVESAMPLE"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "样本清单确认", "CHECKSAMPLE"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "箱型", "CTN"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "国外寄单快递号", "BILLTRANCNO"));
            strSql.Append(" union all ");
            strSql.Append(getdatesql(ContractNo, Local_ContractNo, "启封/整改放行日", "Unsealdate"));
            strSql.Append(" union all ");
            strSql.Append(getsql(ContractNo, Local_ContractNo, "是否整改", "ISREFORM"));
            // Only two parameters serve the whole statement. A null argument is sent as an empty
            // string, which normally matches no row; the list then still has one row per field,
            // carrying the labels, empty values and isSame 0.
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("@ContractNo", ContractNo);
            parms.Add("@Local_ContractNo", Local_ContractNo);
            // SetSync runs the assembled UNION with these parameters and maps each row to a
            // Syncmb.
            return SetSync(strSql, parms);
        }

        /// <summary>
        /// Shorthand for fields that need no lookup: the column doubles as its own display
        /// expression, so fieldRef and newValue carry the same value and oldValue is the plain
        /// local column.
        /// </summary>
        private static string getsql(string ContractNo, string Local_ContractNo, string fieldname,string field)
        {
            return getsql(ContractNo,Local_ContractNo,fieldname,field,field);
        }
        /// <summary>
        /// Produces one SELECT with six columns: the label, the column name, fieldRef evaluated on
        /// the public row, the raw public column as newValue, fieldRef evaluated on the local row
        /// as oldValue, and isSame. Each value is a scalar subquery keyed on a contract number, so
        /// each table must hold at most one row per key or SQL Server rejects the statement; a
        /// missing row gives NULL.
        /// </summary>
        private static string getsql(string ContractNo, string Local_ContractNo,string fieldname,string field,string fieldRef)
        {
            StringBuilder sb = new StringBuilder();
            // fieldname and field are placed inside single quotes as literals, so a label must not
            // contain a single quote, which would end the literal early; every label GetSync
            // passes is a fixed string.
            sb.Append(" select '" + fieldname + "' fieldname,'" + field +"' field ");
            // Converting to varchar(200) gives every fragment of the UNION the same column type;
            // longer text values are cut to 200 characters before display and comparison.
            sb.Append(" ,convert(varchar(200),(select "+ fieldRef + " from Import_main_public p where ContractNo=@ContractNo)) fieldRef ");
            sb.Append(" ,(select convert(varchar(200)," + field + ") from Import_main_public where ContractNo=@ContractNo) newValue ");
            // For lookup fields oldValue holds translated text from the local row, for example a
            // company name, while newValue holds the raw public column. The two are therefore not
            // in the same form, and isSame does not compare them; it compares the raw columns of
            // both sides.
            sb.Append(" ,(select convert(varchar(200)," + fieldRef + ") from Import_main p where ContractNo=@Local_ContractNo) oldValue ");
            // isSame compares the raw columns as varchar(200), and with the default ANSI NULL
            // behaviour a NULL on either side makes the test unknown. Example: public Vessel 'ABC'
            // against local 'ABC' gives 1, and NULL against NULL gives 0, not 1.
            sb.Append(" ,case when Convert(varchar(200),(select "+ field + " from Import_main_public where ContractNo=@ContractNo)) " +
                " =Convert(varchar(200),(select " + field + " from Import_main where ContractNo=@Local_ContractNo))  ");
            sb.Append(" then 1 else 0 end isSame ");
            return sb.ToString();
        }

        /// <summary>
        /// Date variant of getsql with the same six columns. fieldRef and newValue are both the
        /// dbo.trimdate form of the public column, oldValue is the same form of the local column,
        /// and isSame compares those two forms, so a NULL on either side again yields 0. There is
        /// no varchar(200) wrapper, so the UNION combines dbo.trimdate's result type with the
        /// varchar columns of the getsql fragments.
        /// </summary>
        private static string getdatesql(string ContractNo, string Local_ContractNo, string fieldname, string field)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" select '" + fieldname + "' fieldname,'" + field + "' field" +
                ",(select dbo.trimdate(" + field + ") from Import_main_public where ContractNo=@ContractNo) fieldRef ");
            sb.Append(" ,(select dbo.trimdate(" + field + ") from Import_main_public where ContractNo=@ContractNo) newValue ");
            sb.Append(" ,(select dbo.trimdate(" + field + ") from Import_main where ContractNo=@Local_ContractNo) oldValue ");
            // The outcome depends only on what dbo.trimdate returns for each side, not on the raw
            // stored values.
            sb.Append(" ,case when (select dbo.trimdate(" + field + ") from Import_main_public where ContractNo=@ContractNo)" +
                "=(select dbo.trimdate(" + field + ") from Import_main where ContractNo=@Local_ContractNo)  ");
            sb.Append(" then 1 else 0 end isSame ");
            return sb.ToString();
        }

        /// <summary>
        /// 获取同步信息
        /// </summary>
        /// <param name="strSql">sql拼接语句字符串</param>
        /// <param name="parms">查询参数</param>
        /// <returns></returns>
        private static List<CalbeRo.Areas.Import.Models.ImportTrade.Syncmb> SetSync(StringBuilder strSql, Dictionary<string, string> parms)
        {
            // Maps the comparison rows into Syncmb objects. The FieldRef column lands in
            // NewValueRef, which makes it the display text for the public value.
            List<CalbeRo.Areas.Import.Models.ImportTrade.Syncmb> m_List = new List<CalbeRo.Areas.Import.Models.ImportTrade.Syncmb>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();   //设置数据库
            // Unlike SetSyncList, this path goes through GetCommand, so the contract numbers
            // travel as parameters rather than as part of the SQL text.
            using (IDataReader dr = db.ExecuteReader(GetCommand(db, strSql, parms)))
            {
                while (dr.Read())
                {
                    var i = new CalbeRo.Areas.Import.Models.ImportTrade.Syncmb();
                    // The aliases in the SQL are lower-case (fieldname, fieldRef, newValue,
                    // oldValue) while the lookups here use other casing. This relies on the reader
                    // matching column names without regard to case, as SqlDataReader does when no
                    // exact match exists.
                    i.FieldName = Convert.ToString(dr["FieldName"]);
                    i.Field = Convert.ToString(dr["Field"]);
                    i.NewValueRef = Convert.ToString(dr["FieldRef"]);
                    // NewValue is the raw public value and OldValue the local one; for lookup
                    // fields OldValue is already translated text.
                    i.NewValue = Convert.ToString(dr["NewValue"]);
                    i.OldValue = Convert.ToString(dr["OldValue"]);
                    // isSame arrives as the text "1" or "0", because the CASE always yields one of
                    // those two integers.
                    i.isSame = Convert.ToString(dr["isSame"]);
                    m_List.Add(i);
                }
                dr.Close();
            }
            return m_List;
        }

        /// <summary>
        /// 保存提单信息表
        /// </summary>
        /// <returns></returns>
        public static int SaveSync(string SQL)
        {
            // Runs the caller's complete SQL text as one non-query batch and returns the count
            // ExecuteNonQuery reports: rows affected summed over the batch, or -1 when row counts
            // are switched off. No transaction is opened here, so any atomicity has to come from
            // the statement itself.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(SQL);            
            int iRet = 0;
            // Like the readers, this opens a new Database from the default configuration on each
            // call.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();            
            iRet = db.ExecuteNonQuery(CommandType.Text, strSql.ToString());

            return iRet;
        }

        /// <summary>
        /// 获取Local提单信息
        /// </summary>
        /// <param name="Local_ContractNo"></param>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb> GetSync_Local(string Local_ContractNo)
        {
            // Reads the full public record for one local contract, joined to its cargo, approval
            // and lookup tables, in the shape the ImportUploadmb model expects. The cargo and
            // approval joins are one-to-many, so a contract with two cargo lines or two approval
            // records comes back as several rows repeating the header columns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT M.[id],M.[ContractNo],M.[Local_ContractNo],[HTH],[seller],M.[company],comp.name as companyname,[buyer],[STT], ");
            strSql.Append(" M.[countryid],[creator],[Auditor],[MainState],[printed],[AutoAPP],M.OP, ");
            // The auditor's display name comes from [user].showname matched on codename; no match
            // gives NULL, which becomes "" in the mapper.
            strSql.Append(" (select showname from [user] where codename=M.auditor) AuditorREF, ");
            // Flag columns are converted to int, passed through dbo.F_YN, and exposed with a Ref
            // suffix next to the raw value.
            strSql.Append(" dbo.F_YN(convert(int,AutoAPP)) AutoAPPRef, ");
            strSql.Append(" dbo.F_YN(convert(int,printed)) printedRef, ");
            // weight is cg.weight divided by 1000, so a cargo weight stored as 25000 is returned
            // as 25.
            strSql.Append(" [ShipCompany_id], [BillNo] ,[BillType],[Vessel],[Voyage], ci.code as cicode,ci.name as ciname,cg.[weight]/1000 [weight], ");
            // Each CASE turns the stored value 1900-01-01 00:00:00.000 into an empty string and
            // formats every other date with style 23 (yyyy-mm-dd). A NULL matches no WHEN, and
            // converting NULL gives NULL, which the mapper also turns into "".
            strSql.Append(" case [BillTime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [BillTime],23) end as BillTime,  ");
            strSql.Append(" case [Ex_sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Ex_sailingdate],23) end as Ex_sailingdate,  ");
            strSql.Append(" case [Sailingdate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar, [Sailingdate],23) end as Sailingdate  ,  ");
            strSql.Append(" case [ArrivalDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [ArrivalDate],23) end as ArrivalDate   ");
            strSql.Append("  ,[ContainerNo],[SealNo],[TransactionMethod],[PaymentMethods]  ");
            strSql.Append("  ,[SecurityDeposit], M.TRADINGAGENCY,  ");
            strSql.Append(" case [CustomsReleaseDate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[CustomsReleaseDate],23) end as CustomsReleaseDate,  ");
            strSql.Append(" case [SamplingDate_Plan] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[SamplingDate_Plan],23) end as SamplingDate_Plan, ");
            // This CASE uses '1900-01-01' without a time part; compared with a datetime column the
            // literal converts to midnight of that day, so it matches the same stored value as the
            // longer literals.
            strSql.Append(" case [SamplingDate_Act] when '1900-01-01' then '' else CONVERT(varchar ,[SamplingDate_Act],23) end as SamplingDate_Act, ");
            strSql.Append(" case [inspection_Signup_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_Signup_date],23) end as inspection_Signup_date ");
            strSql.Append("  ,[inspection_no],cg.FactoryNo,  ");
            strSql.Append(" case [inspection_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar ,[inspection_date],23) end as inspection_date  ");
            strSql.Append("  ,cg.id as cgid ,cg.name,c.country, convert(bigint ,M.TimeMark) as TimeMark ,  ");
            strSql.Append(" case [creattime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [creattime],23) end as creattime  ,  ");
            strSql.Append(" case [Audittime] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar , [Audittime],23) end as Audittime  ,  ");
            strSql.Append(" Freetime,CIQ_licence,CIQ_canbesearch,dbo.F_YN(convert(int,CIQ_canbesearch)) CIQ_canbesearchRef ,   ");
            // tax_date and tax_paydate are converted to varchar(12), which is enough for the ten
            // characters of style 23.
            strSql.Append(" case [tax_date] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_date],23) end as tax_date  ,  ");
            strSql.Append(" case [tax_paydate] when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(12) , [tax_paydate],23) end as tax_paydate ,  ");
            // The enum lookups follow the same pattern as in GetSync: LangId 0, one EnumTypeID per
            // field, and the raw value matched on EnumValueID. The caption comes back as the Ref
            // column next to the raw one.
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
            // ZMQ repeats the approval remark only when it contains 自贸, and is an empty string
            // otherwise; a row without an approval has a NULL remark, which fails the LIKE and
            // also gives ''.
            strSql.Append(" ,case when ap.remark like '%自贸%' then ap.remark else '' end ZMQ ");
            strSql.Append(" ,M.MZBZ, (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=0 and EnumValueID=M.MZBZ) as MZBZREF ");
            // The alias Recdate differs only in case from the RecDate the mapper reads, which
            // again depends on case-insensitive column lookup.
            strSql.Append(" ,dbo.trimdate(RecDate) Recdate,PortDays,ap.remark appremark ");
            strSql.Append(" ,m.buztype,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=27 and EnumValueID=M.buztype) buztypeREF");
            // APPWEIGHT and appusedweight below are the same sum of import_appstate.weight for
            // this row's cargo; a cargo without approval states gives NULL, which becomes "".
            strSql.Append(" ,(select sum(weight) from Import_appstate where cargo_id=cg.id) APPWEIGHT");
            // info_client must hold at most one row per short name; otherwise this scalar subquery
            // fails the whole query.
            strSql.Append(" ,(select description from info_client where shortname=seller ) sellerfullname");
            strSql.Append(" ,cg.Exporter,M.Inspection_Buyer");
            // The inspection contact columns come from info_client, joined on Inspection_Buyer;
            // with no matching client they are NULL.
            strSql.Append(" ,IC.tel Inspection_tel,IC.EMAIL Inspection_Email,IC.ADDR Inspection_DeliveryAddress ");
            strSql.Append(" ,CHIEF Inspection_Contacter,EDICODE Inspection_Code,HaveContract,HaveCargoMark,cg.Productiondate,cg.BZTCHNO ");
            strSql.Append(" ,(select sum(weight) from import_appstate where cargo_id=cg.id) appusedweight ");
            strSql.Append(" ,isnull(m.HAVESAMPLE,0) HAVESAMPLE,isnull(m.CHECKSAMPLE,0) CHECKSAMPLE,cg.price,cg.price_agio,M.CTN,M.BILLTRANCNO,cg.SBYS ");
            // The receipt dates are read from op_receipt only when the contract's BillType is 0;
            // for any other BillType the subquery finds nothing and the column is NULL. TOP 1 has
            // no ORDER BY, so when there are several receipts the row picked is not fixed.
            strSql.Append(" ,(select top 1 dbo.trimdate(RECEIVE_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_RECEIVE_DATE ");
            strSql.Append(" ,(select top 1 dbo.trimdate(SEND_DATE) from op_receipt where bsno=M.contractno and m.BillType=0) BILL_SEND_DATE ");
            strSql.Append(" ,LOCK_EXCHANGERATE,M.EXCHANGERATE M_EXCHANGERATE ");
            strSql.Append(" ,dbo.trimdate(m.Unsealdate) Unsealdate,M.ISREFORM");
            // isRongZi is 3 when the contract has any ch_fee row named 融资款. Otherwise two sums are
            // taken: the amounts of this contract's fees in status 10 or 11, and amount times
            // exchange rate (rate defaulting to 1) over the fees of the finance records listed in
            // IMPORT_FINANCE_BODY. The result is 3 when the first sum minus the second is
            // positive, else 1.
            strSql.Append(" ,case when (select COUNT(*) from ch_fee where FEENAME='融资款' and BSNO=m.contractno)>0 then 3  ");
            // Example: status fees totalling 1000 and one finance fee of 100 at rate 6.5 give 1000
            // − 650 = 350, which is positive, so the result is 3. With no matching fees both
            // isnull-wrapped sums are 0, the difference is 0, and the result is 1.
            strSql.Append(" when isnull((select sum(isnull(amount,0)) from ch_fee where bsno=m.contractno and FEESTATUS in(10,11)),0)-isnull((select sum(isnull(amount,0)*isnull(EXCHANGERATE,1)) from ch_fee where bsno in (select F_NO from IMPORT_FINANCE_BODY where BSNO=M.ContractNo)),0) >0 then 3 else 1 end isRongZi ");
            strSql.Append(" ,M.AGENT");
            strSql.Append(" ,dbo.trimtime(m.CreateTime_2) CreateTime_2,dbo.trimtime(m.ResendTime) ResendTime,M.Dock,M.Customs_broker,M.inspection_broker ");
            strSql.Append("  FROM [dbo].[Import_main_public] M ");
            strSql.Append("  left join code_country c on m.countryid=c.countryid  ");
            strSql.Append("  left join import_cargo cg on cg.contractno=M.contractno  ");
            strSql.Append("  left join import_cargoinfo ci on ci.id=cg.cargoinfo_id  ");
            strSql.Append("  left join company comp on comp.gid=M.company  ");
            strSql.Append("  left join import_appstate ast on ast.cargo_id=cg.id  ");
            strSql.Append("  left join import_approval ap on ap.id=ast.app_id ");
            strSql.Append("  left join vmsappused vau on vau.app_id=ap.id ");
            strSql.Append("  left join info_client IC on IC.shortname=M.Inspection_Buyer ");
            // Without a contract number the WHERE is left off and every public record is returned.
            // The parameter is still bound below, but no placeholder refers to it.
            if (!string.IsNullOrEmpty(Local_ContractNo))
            {
                strSql.Append(" where Local_ContractNo=@Local_ContractNo");
            }
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("@Local_ContractNo", Local_ContractNo);
            return SetData_Local(strSql, parms);
        }

        /// <summary>
        /// 拼接Local提单信息表
        /// </summary>
        /// <returns></returns>
        private static List<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb> SetData_Local(StringBuilder strSql, Dictionary<string, string> parms)
        {
            // Maps the joined rows into ImportUploadmb objects, one per row, so a multi-cargo
            // contract yields several models that carry the same header fields.
            List<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb> m_List = new List<CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();   //设置数据库
            using (IDataReader dr = db.ExecuteReader(GetCommand(db, strSql, parms)))
            {
                while (dr.Read())
                {
                    var i = new CalbeRo.Areas.Import.Models.ImportTrade.ImportUploadmb();
                    // Columns are read by alias, so every name used below has to be produced by
                    // GetSync_Local's SELECT; a missing alias makes the indexer throw on the first
                    // row.
                    i.cgid = Convert.ToString(dr["cgid"]);
                    i.name = Convert.ToString(dr["name"]);
                    i.country = Convert.ToString(dr["country"]);
                    // weight has already been divided by 1000 in the query, so the model holds the
                    // scaled value as text.
                    i.weight = Convert.ToString(dr["weight"]);
                    i.ContractNo = Convert.ToString(dr["ContractNo"]);
                    i.Local_ContractNo = Convert.ToString(dr["Local_ContractNo"]);
                    i.HTH = Convert.ToString(dr["HTH"]);
                    i.seller = Convert.ToString(dr["seller"]);
                    i.buyer = Convert.ToString(dr["buyer"]);
                    i.STT = Convert.ToString(dr["STT"]);
                    i.countryid = Convert.ToString(dr["countryid"]);
                    i.creator = Convert.ToString(dr["creator"]);
                    i.Auditor = Convert.ToString(dr["Auditor"]);
                    i.AuditorREF = Convert.ToString(dr["AuditorREF"]);
                    // Mainstate, Printed and several later names differ only in case from the SQL
                    // aliases (MainState, printed), so they rely on the reader's case-insensitive
                    // fallback.
                    i.Mainstate = Convert.ToString(dr["Mainstate"]);
                    i.MainstateRef = Convert.ToString(dr["MainstateRef"]);
                    i.Printed = Convert.ToString(dr["Printed"]);
                    i.AutoAPP = Convert.ToString(dr["AutoAPP"]);
                    i.ShipCompany_id = Convert.ToString(dr["ShipCompany_id"]);
                    i.BillNo = Convert.ToString(dr["BillNo"]);
                    i.BillType = Convert.ToString(dr["BillType"]);
                    i.BillTime = Convert.ToString(dr["BillTime"]);
                    i.Vessel = Convert.ToString(dr["Vessel"]);
                    i.Voyage = Convert.ToString(dr["Voyage"]);
                    i.Ex_sailingdate = Convert.ToString(dr["Ex_sailingdate"]);
                    i.Sailingdate = Convert.ToString(dr["Sailingdate"]);
                    i.ArrivalDate = Convert.ToString(dr["ArrivalDate"]);
                    i.ContainerNo = Convert.ToString(dr["ContainerNo"]);
                    i.SealNo = Convert.ToString(dr["SealNo"]);
                    i.TransactionMethod = Convert.ToString(dr["TransactionMethod"]);
                    i.PaymentMethods = Convert.ToString(dr["PaymentMethods"]);
                    i.SecurityDeposit = Convert.ToString(dr["SecurityDeposit"]);
                    i.SamplingDate_Plan = Convert.ToString(dr["SamplingDate_Plan"]);
                    i.SamplingDate_Act = Convert.ToString(dr["SamplingDate_Act"]);
                    i.CustomsReleaseDate = Convert.ToString(dr["CustomsReleaseDate"]);
                    i.inspection_Signup_date = Convert.ToString(dr["inspection_Signup_date"]);
                    i.inspection_no = Convert.ToString(dr["inspection_no"]);
                    i.inspection_date = Convert.ToString(dr["inspection_date"]);
                    // TimeMark is the one numeric field. It is read with Convert.ToDecimal from
                    // the bigint conversion in the query, and unlike Convert.ToString that call
                    // throws on DBNull, so a row with a NULL TimeMark stops the whole read.
                    i.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    i.cicode = Convert.ToString(dr["cicode"]);
                    i.ciname = Convert.ToString(dr["ciname"]);
                    i.company = Convert.ToString(dr["company"]);
                    i.companyname = Convert.ToString(dr["companyname"]);
                    i.creattime = Convert.ToString(dr["creattime"]);
                    i.Audittime = Convert.ToString(dr["Audittime"]);
                    i.Freetime = Convert.ToString(dr["Freetime"]);
                    i.CIQ_licence = Convert.ToString(dr["CIQ_licence"]);
                    i.CIQ_canbesearch = Convert.ToString(dr["CIQ_canbesearch"]);
                    i.CIQ_canbesearchRef = Convert.ToString(dr["CIQ_canbesearchRef"]);
                    i.tax_date = Convert.ToString(dr["tax_date"]);
                    i.tax_paydate = Convert.ToString(dr["tax_paydate"]);
                    i.port = Convert.ToString(dr["port"]);
                    i.remark = Convert.ToString(dr["remark"]);
                    i.portRef = Convert.ToString(dr["portRef"]);
                    i.AppNo = Convert.ToString(dr["AppNo"]);
                    i.ValidDate = Convert.ToString(dr["ValidDate"]);
                    i.Writeoffs = Convert.ToString(dr["Writeoffs"]);
                    i.WriteoffsRef = Convert.ToString(dr["WriteoffsRef"]);
                    i.AutoAPPRef = Convert.ToString(dr["AutoAPPRef"]);
                    i.printedRef = Convert.ToString(dr["printedRef"]);
                    i.ShipCompanyRef = Convert.ToString(dr["ShipCompanyRef"]);
                    i.Paydate = Convert.ToString(dr["Paydate"]);
                    i.Prepaydate = Convert.ToString(dr["Prepaydate"]);
                    i.E_Billtime = Convert.ToString(dr["E_Billtime"]);
                    i.HDtime = Convert.ToString(dr["HDtime"]);
                    i.FinanceStatus = Convert.ToString(dr["FinanceStatus"]);
                    i.remark_2 = Convert.ToString(dr["remark_2"]);
                    i.remark_3 = Convert.ToString(dr["remark_3"]);
                    i.remark_4 = Convert.ToString(dr["remark_4"]);
                    i.Sampling_need = Convert.ToString(dr["Sampling_need"]);
                    i.Sampling_needREF = Convert.ToString(dr["Sampling_needREF"]);
                    i.DeclareNumber = Convert.ToString(dr["DeclareNumber"]);
                    i.Inspection_Storage = Convert.ToString(dr["Inspection_Storage"]);
                    i.DeliveryDate = Convert.ToString(dr["DeliveryDate"]);
                    i.DeliveryAddress = Convert.ToString(dr["DeliveryAddress"]);
                    i.Contacter = Convert.ToString(dr["Contacter"]);
                    i.Tel = Convert.ToString(dr["Tel"]);
                    i.Overfilled = Convert.ToString(dr["Overfilled"]);
                    i.OwnApp = Convert.ToString(dr["OwnApp"]);
                    i.ReceiptStatus = Convert.ToString(dr["ReceiptStatus"]);
                    i.ReceiptStatusRef = Convert.ToString(dr["ReceiptStatusRef"]);
                    i.Receiptremark = Convert.ToString(dr["Receiptremark"]);
                    i.TRADINGAGENCY = Convert.ToString(dr["TRADINGAGENCY"]);
                    i.FactoryNo = Convert.ToString(dr["FactoryNo"]);
                    i.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    i.ContractStatus = Convert.ToString(dr["ContractStatus"]);
                    i.KCClear = Convert.ToString(dr["KCClear"]);
                    i.AppName = Convert.ToString(dr["AppName"]);
                    i.OP = Convert.ToString(dr["OP"]);
                    i.RCVMode = Convert.ToString(dr["RCVMode"]);
                    i.RCVModeREF = Convert.ToString(dr["RCVModeREF"]);
                    i.ZMQ = Convert.ToString(dr["ZMQ"]);
                    i.MZBZ = Convert.ToString(dr["MZBZ"]);
                    i.MZBZREF = Convert.ToString(dr["MZBZREF"]);
                    i.RecDate = Convert.ToString(dr["RecDate"]);
                    i.PortDays = Convert.ToString(dr["PortDays"]);
                    i.APPREMARK = Convert.ToString(dr["APPREMARK"]);
                    i.BUZTYPE = Convert.ToString(dr["BUZTYPE"]);
                    i.BUZTYPEREF = Convert.ToString(dr["BUZTYPEREF"]);
                    i.APPWEIGHT = Convert.ToString(dr["APPWEIGHT"]);
                    i.SELLERFULLNAME = Convert.ToString(dr["SELLERFULLNAME"]);
                    i.Exporter = Convert.ToString(dr["Exporter"]);
                    i.Inspection_Contacter = Convert.ToString(dr["Inspection_Contacter"]);
                    i.Inspection_Tel = Convert.ToString(dr["Inspection_Tel"]);
                    i.Inspection_DeliveryAddress = Convert.ToString(dr["Inspection_DeliveryAddress"]);
                    i.Inspection_Buyer = Convert.ToString(dr["Inspection_Buyer"]);
                    i.Inspection_Code = Convert.ToString(dr["Inspection_Code"]);
                    i.Inspection_Email = Convert.ToString(dr["Inspection_Email"]);
                    i.HaveContract = Convert.ToString(dr["HaveContract"]);
                    i.HaveCargoMark = Convert.ToString(dr["HaveCargoMark"]);
                    i.Productiondate = Convert.ToString(dr["Productiondate"]);
                    i.BZTCHNO = Convert.ToString(dr["BZTCHNO"]);
                    i.appusedweight = Convert.ToString(dr["appusedweight"]);
                    i.HAVESAMPLE = Convert.ToString(dr["HAVESAMPLE"]);
                    i.CHECKSAMPLE = Convert.ToString(dr["CHECKSAMPLE"]);
                    i.price = Convert.ToString(dr["price"]);
                    i.price_agio = Convert.ToString(dr["price_agio"]);
                    i.CTN = Convert.ToString(dr["CTN"]);
                    i.BILLTRANCNO = Convert.ToString(dr["BILLTRANCNO"]);
                    i.SBYS = Convert.ToString(dr["SBYS"]);
                    i.BILL_RECEIVE_DATE = Convert.ToString(dr["BILL_RECEIVE_DATE"]);
                    i.BILL_SEND_DATE = Convert.ToString(dr["BILL_SEND_DATE"]);
                    i.LOCK_EXCHANGERATE = Convert.ToString(dr["LOCK_EXCHANGERATE"]);
                    // EXCHANGERATE is filled from M_EXCHANGERATE, the alias the query gives to
                    // M.EXCHANGERATE.
                    i.EXCHANGERATE = Convert.ToString(dr["M_EXCHANGERATE"]);
                    i.Unsealdate = Convert.ToString(dr["Unsealdate"]);
                    i.ISREFORM = Convert.ToString(dr["ISREFORM"]);
                    // LOADFINISH is not read from the database; every model built here gets the
                    // constant "1".
                    i.LOADFINISH = "1";
                    i.Agent = Convert.ToString(dr["AGENT"]);
                    i.CreateTime_2 = Convert.ToString(dr["CreateTime_2"]);
                    i.ResendTime = Convert.ToString(dr["ResendTime"]);
                    i.Dock = Convert.ToString(dr["Dock"]);
                    i.Customs_broker = Convert.ToString(dr["Customs_broker"]);
                    i.inspection_broker = Convert.ToString(dr["inspection_broker"]);
                    m_List.Add(i);
                }
                dr.Close();
            }
            return m_List;
        }
        #endregion

        #region 费用

        /// <summary>
        /// 获取所有Pub费用数据
        /// </summary>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb> GetChFee_Pub(string BSNO)
        {
            // Lists the fees of one public record. The query supplies fixed columns (FEESTATUS 0
            // and an empty FeeStatus_Ref) so that its column list matches GetChFee_Local and both
            // can share the SetChFee_Pub mapper.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,BSNO,(SELECT HTH FROM IMPORT_MAIN_PUBLIC WHERE ContractNo=BSNO) HTH,CUSTOMERNAME,FEENAME ");
            // FEETYPE 1 is labelled 应收 and every other value, NULL included, 应付, because the CASE
            // falls through to ELSE when no WHEN matches.
            strSql.Append(" ,FEETYPE,case FEETYPE when 1 then '应收' else '应付' end FEETYPERef,UNITPRICE,QUANTITY,AMOUNT,CURRENCY ");
            strSql.Append(" ,EXCHANGERATE,settlement,dbo.trimdate(SETTLEDATE) SETTLEDATE,0 FEESTATUS ");
            strSql.Append(" ,'' FeeStatus_Ref,REMARK ");
            strSql.Append(" from CH_FEE_Public  ");
            // A null or empty BSNO drops the filter and returns every public fee; the @BSNO
            // parameter is still bound, to an empty string, but nothing refers to it.
            if (!string.IsNullOrEmpty(BSNO))
            {
                strSql.Append(" where BSNO=@BSNO");
            }
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("@BSNO", BSNO);
            return SetChFee_Pub(strSql, parms);
        }

        /// <summary>
        /// 获取所有Local费用数据
        /// </summary>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb> GetChFee_Local(string BSNO)
        {
            StringBuilder strSql = new StringBuilder();
            // Same shape for the local CH_FEE table: SETTLEDATE is always '', FEESTATUS is the
            // stored status, and FeeStatus_Ref is its caption from tSysEnumValue under EnumTypeID
            // 99024. HTH is taken from IMPORT_MAIN instead of IMPORT_MAIN_PUBLIC.
            strSql.Append(" select GID,BSNO,(SELECT HTH FROM IMPORT_MAIN WHERE ContractNo=BSNO) HTH,CUSTOMERNAME,FEENAME ");
            strSql.Append(" ,FEETYPE,case FEETYPE when 1 then '应收' else '应付' end FEETYPERef,UNITPRICE,QUANTITY,AMOUNT,CURRENCY ");
            strSql.Append(" ,EXCHANGERATE,settlement,'' SETTLEDATE,FEESTATUS ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=FeeStatus) as FeeStatus_Ref,REMARK ");
            strSql.Append(" from CH_FEE  ");
            if (!string.IsNullOrEmpty(BSNO))
            {
                strSql.Append(" where BSNO=@BSNO");
            }
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("@BSNO", BSNO);
            // Both fee queries end in SetChFee_Pub, so a column added to one must be added to the
            // other under the same alias.
            return SetChFee_Pub(strSql, parms);
        }

        /// <summary>
        /// 拼接所有Pub费用数据
        /// </summary>
        /// <returns></returns>
        private static List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb> SetChFee_Pub(StringBuilder strSql, Dictionary<string, string> parms)
        {
            // Maps fee rows for both the public and the local query. Aliases such as settlement
            // and FeeStatus_Ref are read as SETTLEMENT and FEESTATUS_REF, again through
            // case-insensitive lookup.
            List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb> m_List = new List<CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();   //设置数据库
            using (IDataReader dr = db.ExecuteReader(GetCommand(db, strSql, parms)))
            {
                while (dr.Read())
                {
                    // Each row becomes one FeeSyncmb. Numeric columns such as AMOUNT and
                    // EXCHANGERATE are stored as the text Convert.ToString produces, which formats
                    // numbers with the current culture.
                    var i = new CalbeRo.Areas.Import.Models.ImportTrade.FeeSyncmb();
                    i.GID = Convert.ToString(dr["GID"]);
                    i.BSNO = Convert.ToString(dr["BSNO"]);
                    i.HTH = Convert.ToString(dr["HTH"]);
                    i.FEETYPE = Convert.ToString(dr["FEETYPE"]);
                    i.FEETYPERef = Convert.ToString(dr["FEETYPERef"]);
                    i.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    i.FEENAME = Convert.ToString(dr["FEENAME"]);
                    i.UNITPRICE = Convert.ToString(dr["UNITPRICE"]);
                    i.QUANTITY = Convert.ToString(dr["QUANTITY"]);
                    i.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    i.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    i.EXCHANGERATE = Convert.ToString(dr["EXCHANGERATE"]);
                    i.SETTLEMENT = Convert.ToString(dr["SETTLEMENT"]);
                    i.SETTLEDATE = Convert.ToString(dr["SETTLEDATE"]);
                    i.FEESTATUS = Convert.ToString(dr["FEESTATUS"]);
                    i.FEESTATUS_REF = Convert.ToString(dr["FEESTATUS_REF"]);
                    i.REMARK = Convert.ToString(dr["REMARK"]);
                    m_List.Add(i);
                }
                dr.Close();
            }
            return m_List;
        }
        #endregion

        #region 商品

        /// <summary>
        /// 获取所有Pub商品数据
        /// </summary>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Import.Models.ImportTrade.CargoSyncmb> GetCargoList_Pub(string ContractNo)
        {
            // Reads the public cargo lines of a contract with all their columns (c.*) plus two
            // joined labels; with an empty ContractNo the filter is dropped and every public cargo
            // line is returned.
            StringBuilder strSql = new StringBuilder();
            // Each label joins a code and a name with '_', so code A1 and name X give 'A1_X'. If
            // the join finds no row or either part is NULL, the + concatenation yields NULL under
            // the default null-concatenation setting, and the mapper turns that into "".
            strSql.Append(" select c.*,ci.code+'_'+ci.name as cicodeandname,ciq.ciqcode+'_'+ciq.ciqname as ciqcodeandname from Import_Cargo_Public c");
            strSql.Append(" left join [Import_cargoinfo] ci on c.[cargoinfo_id] = ci.id  ");
            strSql.Append(" left join [Import_cargociq] ciq on c.[cargociq_id] = ciq.id  ");
            if (!string.IsNullOrEmpty(ContractNo))
            {
                strSql.Append(" where ContractNo=@ContractNo");
            }
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("@ContractNo", ContractNo);
            return SetCargoPub(strSql, parms);
        }

        /// <summary>
        /// 获取所有Local商品数据
        /// </summary>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Import.Models.ImportTrade.CargoSyncmb> GetCargoList_Local(string ContractNo)
        {
            // Local counterpart of GetCargoList_Pub. It always keeps the ContractNo filter, so a
            // null or empty argument is sent as '' and returns only rows whose ContractNo is
            // empty.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select c.*,ci.code+'_'+ci.name as cicodeandname,ciq.ciqcode+'_'+ciq.ciqname as ciqcodeandname from Import_Cargo c ");
            strSql.Append(" left join [Import_cargoinfo] ci on c.[cargoinfo_id] = ci.id  ");
            strSql.Append(" left join [Import_cargociq] ciq on c.[cargociq_id] = ciq.id  ");
            strSql.Append(" where ContractNo=@ContractNo");
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("@ContractNo", ContractNo);
            // Both cargo queries share SetCargoPub, so Import_Cargo and Import_Cargo_Public both
            // need every column that mapper reads by name.
            return SetCargoPub(strSql, parms);
        }

        /// <summary>
        /// 拼接所有Pub商品类表数据
        /// </summary>
        /// <returns></returns>
        private static List<CalbeRo.Areas.Import.Models.ImportTrade.CargoSyncmb> SetCargoPub(StringBuilder strSql, Dictionary<string, string> parms)
        {
            // The query uses c.*, so the columns read here come straight from the cargo table
            // definitions; a column missing from either table makes the indexer throw on the first
            // row.
            List<CalbeRo.Areas.Import.Models.ImportTrade.CargoSyncmb> m_List = new List<CalbeRo.Areas.Import.Models.ImportTrade.CargoSyncmb>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();   //设置数据库
            using (IDataReader dr = db.ExecuteReader(GetCommand(db, strSql, parms)))
            {
                while (dr.Read())
                {
                    var i = new CalbeRo.Areas.Import.Models.ImportTrade.CargoSyncmb();
                    // Numeric columns such as weight and BoxCount are turned into text by
                    // Convert.ToString, using the current culture's number formatting.
                    i.GID = Convert.ToString(dr["GID"]);
                    i.ContractNo = Convert.ToString(dr["ContractNo"]);
                    i.cargoinfo_id = Convert.ToString(dr["cargoinfo_id"]);
                    i.cargociq_id = Convert.ToString(dr["cargociq_id"]);
                    i.Name = Convert.ToString(dr["Name"]);
                    i.Ename = Convert.ToString(dr["Ename"]);
                    i.UNIT = Convert.ToString(dr["UNIT"]);
                    i.U_weight = Convert.ToString(dr["U_weight"]);
                    i.weight = Convert.ToString(dr["weight"]);
                    i.m_weight = Convert.ToString(dr["m_weight"]);
                    i.BoxCount = Convert.ToString(dr["BoxCount"]);
                    i.BoxWeight = Convert.ToString(dr["BoxWeight"]);
                    i.Exporter = Convert.ToString(dr["Exporter"]);
                    i.FactoryNo = Convert.ToString(dr["FactoryNo"]);
                    i.Productiondate = Convert.ToString(dr["Productiondate"]);
                    i.currid = Convert.ToString(dr["currid"]);
                    i.sequence = Convert.ToString(dr["sequence"]);
                    i.BZTCHNO = Convert.ToString(dr["BZTCHNO"]);
                    i.CargoType = Convert.ToString(dr["CargoType"]);
                    i.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    i.Remark = Convert.ToString(dr["Remark"]);
                    i.cicodeandname = Convert.ToString(dr["cicodeandname"]);
                    i.ciqcodeandname = Convert.ToString(dr["ciqcodeandname"]);

                    m_List.Add(i);
                }
                dr.Close();
            }
            return m_List;
        }
        #endregion
    }
}
