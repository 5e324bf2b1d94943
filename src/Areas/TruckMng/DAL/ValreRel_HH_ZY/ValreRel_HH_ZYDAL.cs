/*
 * Reads, imports and updates freight settlement rows keyed by contract number and GID. GetDataList
 * and GetDataList_2 build SQL text from a caller-supplied where clause and sort key, run it
 * through the Enterprise Library Database, and map each reader row to ValreRel_HH_ZYmb in SetData
 * or SetData_2; GetData keeps only the first row. ImportExcelData walks an uploaded DataTable,
 * checks each truck and destination against lookup tables, then inserts or updates by contract
 * number. After all rows it calls SetProvince and GetData for every contract it touched. SetPrice,
 * SetSettlement with DoSettlement, Submit and SetProvince each build update statements and run
 * them in their own SqlTransaction from WebSqlHelper.SqlHelper, closing the helper connection in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using WebSqlHelper;
using System.Web;
using System.Web.UI.WebControls;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.ValreRel_HH_ZY;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Comm;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRel_HH_ZY
{
    /// <summary>
    /// Static data-access class with no instance state; every method obtains its own database
    /// objects, either from DatabaseFactory.CreateDatabase or from the WebSqlHelper transaction
    /// helper.
    /// </summary>
    public class ValreRel_HH_ZYDAL
    {
        /// <summary>
        /// 根据查询条件，获取符合条件的数据列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ValreRel_HH_ZYmb> GetDataList(string strCondition, string sort = null)
        {
            // Each Append fragment starts with a space so that the pieces join without fusing SQL
            // tokens.
            StringBuilder strSql = new StringBuilder();
            // ExpDate passes through dbo.trimdate but keeps the alias ExpDate, so SetData reads
            // the converted value under the column's own name.
            strSql.Append(" SELECT [GID],[OrgCode],[Destination],dbo.trimdate(ExpDate) ExpDate,[TruckNo],[ContractNo],[MBLNO],[CargoQty] ");
            strSql.Append(" ,[Tons],[Distance],[Pay_Distance],[Price_1],[Price_2],[Amount_1],[Amount_2],[In_Province],[Remark],[Paid_Amount_1], ");
            // Remaining amounts are computed in the query. For example, Amount_1 500 and
            // Paid_Amount_1 200 give Remain_Amount_1 300. If either operand is NULL the difference
            // is NULL, and SetData turns that into an empty string.
            strSql.Append(" [Paid_Amount_2],[Amount_1]-[Paid_Amount_1] Remain_Amount_1,[Amount_2]-[Paid_Amount_2] Remain_Amount_2 ");
            // In_Province 0 maps to the first label; every other value, NULL included, falls to
            // the else label.
            strSql.Append(" ,case in_Province when 0 then '省外' else '省内' end in_Province_ref  ,HZSTATUS ");
            // The status label comes from tSysEnumValue with LangId 0 and enum type 99024; when no
            // enum row matches, the label is NULL.
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=HZSTATUS) as HZSTATUS_REF ");
            // Both truck-based subqueries go through tValreRelTruck by truck number; as scalar
            // subqueries they require at most one row per truck number, otherwise the whole query
            // fails.
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99033 and EnumValueID=( ");
            strSql.Append(" 	select BizProperty from tValreRelTruck where truckno=hz.truckno)) as BizPropertyREF ");
            strSql.Append(" ,(select shortname from info_client where gid=( ");
            strSql.Append(" 	select owner from tValreRelTruck where truckno=hz.truckno)) as BizPropertyREF ");
            // BillingType 0 and 1 get fixed labels; any other value, NULL included, gets the third
            // label.
            strSql.Append(" ,BillingType,case BillingType when 0 then '吨.公里' when 1 then '车.公里' else '其他' end as BillingTypeREF");
            strSql.Append(" ,Tax,Pay_Amount_2,(select Property from tmswlTruck where truckno=hz.truckno) Property");
            strSql.Append(" ,TaxAmount_1,TaxAmount_2,agio_Amount_1,agio_Amount_2,AmountPaid_1,AmountPaid_2");
            // Only a flag value of exactly 1 yields the first label; 0, NULL or anything else
            // yields the second.
            strSql.Append(" ,(case AmountPaid_1 when 1 then '是' else '否' end) AmountPaid_1_Ref,(case AmountPaid_2 when 1 then '是' else '否' end) AmountPaid_2_Ref");
            strSql.Append(" , Price_3,Amount_3,agio_Amount_3");
            strSql.Append(" FROM [tValreRel_HH_ZY] hz ");
            // strCondition is appended verbatim after "where", so it must be a complete SQL
            // predicate. Empty or whitespace means no filter, and a null value throws at Trim.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            // DatasetSort.Getsortstring turns the sort argument into an order-by list; when it
            // returns nothing, rows are ordered by date, truck and contract.
            string strSort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else strSql.Append(" order by expdate,truckno,contractno");

            return SetData(strSql);
        }
        /// <summary>
        /// Returns one row per group of destination, date, truck, prices, org, province flag,
        /// distances and status, with quantities and money columns summed across the rows of each
        /// group.
        /// </summary>
        public static List<ValreRel_HH_ZYmb> GetDataList_2(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // Contract and MBLNO differ between rows of a group, so they are not grouped; instead
            // dbo.ZY_GetContractNo and dbo.ZY_GetMBLNO are called with the group's truck, date and
            // destination.
            strSql.Append(" select Destination,orgcode,dbo.trimdate(expdate) expdate,TruckNo,dbo.[ZY_GetContractNo](TruckNo,expdate,Destination) contractno ");
            strSql.Append(" ,dbo.[ZY_GetMBLNO](TruckNo,expdate,Destination) MBLNO,Price_1,sum(Amount_1) Amount_1,Price_2,sum(Amount_2) Amount_2 ");
            strSql.Append(" ,case in_Province when 0 then '省外' else '省内' end in_Province_ref ");
            // Sums run per group. For example, two rows with tons 10 and 15 that share every
            // grouping key come back as one row with tons 25.
            strSql.Append(" ,sum(CargoQty) CargoQty,sum(tons) tons,Distance,Pay_Distance,sum(Paid_Amount_1) [Paid_Amount_1] ");
            // The remaining amounts are summed row by row, and SUM skips NULL, so a row with a
            // NULL amount or paid value adds nothing to the group total.
            strSql.Append(" ,sum(Paid_Amount_2) [Paid_Amount_2],sum([Amount_1]-[Paid_Amount_1]) Remain_Amount_1,sum([Amount_2]-[Paid_Amount_2]) Remain_Amount_2 ,HZSTATUS ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=HZSTATUS) as HZSTATUS_REF ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99033 and EnumValueID=( ");
            strSql.Append(" 	select BizProperty from tValreRelTruck where truckno=hz.truckno)) as BizProperty_REF ");
            strSql.Append(" ,(select shortname from info_client where gid=( ");
            strSql.Append(" 	select owner from tValreRelTruck where truckno=hz.truckno)) as OWNER_REF ");
            // The correlated subqueries refer to hz.truckno and HZSTATUS, both of which are
            // grouping columns, which is what lets them appear beside the aggregates.
            strSql.Append(" ,sum(Tax) tax,sum(Pay_Amount_2) Pay_Amount_2,(select Property from tmswlTruck where truckno=hz.truckno) Property ");
            strSql.Append(" ,sum(TaxAmount_1) TaxAmount_1,sum(TaxAmount_2) TaxAmount_2,sum(agio_Amount_1) agio_Amount_1,sum(agio_Amount_2) agio_Amount_2 ");
            strSql.Append(" ,sum(AmountPaid_1) AmountPaid_1,sum(AmountPaid_2) AmountPaid_2");
            // Here the flags are summed before labelling. Flags 0 and 1 in one group sum to 1 and
            // give the yes label, and a group whose flags are all NULL sums to NULL, which also
            // falls to the else branch. This differs from GetDataList, where only exactly 1 gives
            // that label.
            strSql.Append(" ,(case sum(AmountPaid_1) when 0 then '否' else '是' end) AmountPaid_1_Ref ");
            strSql.Append(" ,(case sum(AmountPaid_2) when 0 then '否' else '是' end) AmountPaid_2_Ref ");
            strSql.Append(" FROM [tValreRel_HH_ZY] hz ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // The group by must sit between the where clause and the order by. Every selected
            // column that is not aggregated has to appear in this list or only inside a subquery
            // or function call.
            strSql.Append(" group by Destination,expdate,TruckNo,Price_1,Price_2,orgcode,in_Province,Distance,pay_Distance,HZSTATUS ");
            string strSort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else strSql.Append(" order by expdate,truckno,contractno");

            // SetData_2 maps only the grouped columns; GID, Remark and the other unselected fields
            // keep the model's defaults.
            return SetData_2(strSql);
        }
        /// <summary>
        /// Runs GetDataList with no sort key, so the default order by date, truck and contract
        /// decides which row counts as first.
        /// </summary>
        public static ValreRel_HH_ZYmb GetData(string condition)
        {
            List<ValreRel_HH_ZYmb> list = GetDataList(condition, null);
            // An empty result returns a fresh model instead of null, so callers see blank fields
            // rather than a null reference.
            if (list.Count > 0) return list[0];
            else return new ValreRel_HH_ZYmb();
        }
        /// <summary>
        /// Converts every column with Convert.ToString, so DBNull becomes an empty string and
        /// numbers and dates become their text form. A column name that the select list lacks
        /// throws when it is read.
        /// </summary>
        private static List<ValreRel_HH_ZYmb> SetData(StringBuilder strSql)
        {
            List<ValreRel_HH_ZYmb> list = new List<ValreRel_HH_ZYmb>();
            // CreateDatabase with no name uses the default database configured for the
            // application.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion throws partway through; in
            // that case the partly filled list is discarded.
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ValreRel_HH_ZYmb item = new ValreRel_HH_ZYmb();
                    item.GID = Convert.ToString(dataReader["GID"]);
                    item.OrgCode = Convert.ToString(dataReader["OrgCode"]);
                    item.Destination = Convert.ToString(dataReader["Destination"]);
                    item.ExpDate = Convert.ToString(dataReader["ExpDate"]);
                    item.TruckNo = Convert.ToString(dataReader["TruckNo"]);
                    item.ContractNo = Convert.ToString(dataReader["ContractNo"]);
                    item.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    item.CargoQty = Convert.ToString(dataReader["CargoQty"]);
                    item.Tons = Convert.ToString(dataReader["Tons"]);
                    item.Distance = Convert.ToString(dataReader["Distance"]);
                    item.Pay_Distance = Convert.ToString(dataReader["Pay_Distance"]);
                    item.Price_1 = Convert.ToString(dataReader["Price_1"]);
                    item.Price_2 = Convert.ToString(dataReader["Price_2"]);
                    item.Amount_1 = Convert.ToString(dataReader["Amount_1"]);
                    item.Amount_2 = Convert.ToString(dataReader["Amount_2"]);
                    item.In_Province = Convert.ToString(dataReader["In_Province"]);
                    item.In_Province_REF = Convert.ToString(dataReader["In_Province_REF"]);
                    item.Remark = Convert.ToString(dataReader["Remark"]);
                    item.Paid_Amount_1 = Convert.ToString(dataReader["Paid_Amount_1"]);
                    item.Paid_Amount_2 = Convert.ToString(dataReader["Paid_Amount_2"]);
                    item.Remain_Amount_1 = Convert.ToString(dataReader["Remain_Amount_1"]);
                    item.Remain_Amount_2 = Convert.ToString(dataReader["Remain_Amount_2"]);
                    item.HZSTATUS = Convert.ToString(dataReader["HZSTATUS"]);
                    item.HZSTATUS_REF = Convert.ToString(dataReader["HZSTATUS_REF"]);

                    item.BillingType = Convert.ToString(dataReader["BillingType"]);
                    item.BillingTypeREF = Convert.ToString(dataReader["BillingTypeREF"]);
                    item.Tax = Convert.ToString(dataReader["Tax"]);
                    item.Pay_Amount_2 = Convert.ToString(dataReader["Pay_Amount_2"]);
                    item.Property = Convert.ToString(dataReader["Property"]);
                    item.TaxAmount_1 = Convert.ToString(dataReader["TaxAmount_1"]);
                    item.TaxAmount_2 = Convert.ToString(dataReader["TaxAmount_2"]);
                    item.agio_Amount_1 = Convert.ToString(dataReader["agio_Amount_1"]);
                    item.agio_Amount_2 = Convert.ToString(dataReader["agio_Amount_2"]);
                    item.AmountPaid_1 = Convert.ToString(dataReader["AmountPaid_1"]);
                    item.AmountPaid_2 = Convert.ToString(dataReader["AmountPaid_2"]);
                    item.AmountPaid_1_Ref = Convert.ToString(dataReader["AmountPaid_1_Ref"]);
                    item.AmountPaid_2_Ref = Convert.ToString(dataReader["AmountPaid_2_Ref"]);
                    item.Price_3 = Convert.ToString(dataReader["Price_3"]);
                    item.Amount_3 = Convert.ToString(dataReader["Amount_3"]);
                    item.agio_Amount_3 = Convert.ToString(dataReader["agio_Amount_3"]);
                    list.Add(item);
                }
                dataReader.Close();
            }
            return list;
        }
        /// <summary>
        /// Reads BizProperty_REF and OWNER_REF, which only GetDataList_2 selects, so this mapper
        /// fits the grouped query and not the detail query.
        /// </summary>
        private static List<ValreRel_HH_ZYmb> SetData_2(StringBuilder strSql)
        {
            List<ValreRel_HH_ZYmb> list = new List<ValreRel_HH_ZYmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ValreRel_HH_ZYmb item = new ValreRel_HH_ZYmb();
                    item.OrgCode = Convert.ToString(dataReader["OrgCode"]);
                    item.Destination = Convert.ToString(dataReader["Destination"]);
                    item.ExpDate = Convert.ToString(dataReader["ExpDate"]);
                    item.TruckNo = Convert.ToString(dataReader["TruckNo"]);
                    item.ContractNo = Convert.ToString(dataReader["ContractNo"]);
                    item.MBLNO = Convert.ToString(dataReader["MBLNO"]);
                    item.CargoQty = Convert.ToString(dataReader["CargoQty"]);
                    item.Tons = Convert.ToString(dataReader["Tons"]);
                    item.Distance = Convert.ToString(dataReader["Distance"]);
                    item.Pay_Distance = Convert.ToString(dataReader["Pay_Distance"]);
                    item.Price_1 = Convert.ToString(dataReader["Price_1"]);
                    item.Price_2 = Convert.ToString(dataReader["Price_2"]);
                    item.Amount_1 = Convert.ToString(dataReader["Amount_1"]);
                    item.Amount_2 = Convert.ToString(dataReader["Amount_2"]);
                    item.In_Province_REF = Convert.ToString(dataReader["In_Province_REF"]);
                    item.BizProperty_REF = Convert.ToString(dataReader["BizProperty_REF"]);
                    item.OWNER_REF = Convert.ToString(dataReader["OWNER_REF"]);
                    item.Tax = Convert.ToString(dataReader["Tax"]);
                    item.Pay_Amount_2 = Convert.ToString(dataReader["Pay_Amount_2"]);
                    item.Property = Convert.ToString(dataReader["Property"]);
                    item.TaxAmount_1 = Convert.ToString(dataReader["TaxAmount_1"]);
                    item.TaxAmount_2 = Convert.ToString(dataReader["TaxAmount_2"]);
                    item.agio_Amount_1 = Convert.ToString(dataReader["agio_Amount_1"]);
                    item.agio_Amount_2 = Convert.ToString(dataReader["agio_Amount_2"]);
                    item.AmountPaid_1 = Convert.ToString(dataReader["AmountPaid_1"]);
                    item.AmountPaid_2 = Convert.ToString(dataReader["AmountPaid_2"]);
                    item.AmountPaid_1_Ref = Convert.ToString(dataReader["AmountPaid_1_Ref"]);
                    item.AmountPaid_2_Ref = Convert.ToString(dataReader["AmountPaid_2_Ref"]);
                    list.Add(item);
                }
                dataReader.Close();
            }
            return list;
        }
        /// <summary>
        /// 导入Excel文件数据
        /// </summary>
        /// <param name="request"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        public static bool ImportExcelData(HttpRequestBase request, DataTable table, string Price_1, string Price_2, string Price_3, out string msg, out int InsertCount, out int UpdateCount, out string UnKnowenTruckNo, out List<ValreRel_HH_ZYmb> headList)
        {
            // Returns false with msg set when anything inside the connection block throws. The
            // null-table check and the fill-down pass run before that block, so their exceptions
            // propagate to the caller instead.
            bool result = false;
            msg = "";
            headList = new List<ValreRel_HH_ZYmb>();
            if (table == null)
                throw new ArgumentNullException("table");
            // Collects every contract that was inserted or updated, in row order and with
            // duplicates kept, for the follow-up pass after the import loop.
            List<string> listContractNo = new List<string>();
            Database db = DatabaseFactory.CreateDatabase();

            InsertCount = 0; UpdateCount = 0;
            UnKnowenTruckNo = "";
            string preNbr = "";
            // Fill-down pass, which edits the caller's DataTable in place. A blank carrier-number
            // cell takes the last non-blank value above it, so cells A, blank, blank, B become A,
            // A, A, B. If row 0 is blank, later blanks stay blank until a value appears.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow dr = table.Rows[i];
                if (i == 0)
                {
                    preNbr = Convert.ToString(dr["承运单号"]);
                }
                else
                {
                    if (Convert.ToString(dr["承运单号"]) == "")
                    {
                        if (preNbr != "")
                        {
                            // BeginEdit and EndEdit wrap the single-cell change so that the row
                            // raises its change events once.
                            dr.BeginEdit();
                            dr["承运单号"] = preNbr;
                            dr.EndEdit();
                        }
                    }
                    else
                    {
                        preNbr = Convert.ToString(dr["承运单号"]);
                    }
                }

            }
            // This connection carries the per-row insert and update transactions; the contract
            // lookup and the follow-up pass use separate connections.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                try
                {

                    // These values come from the request cookies; OrgCode is written into every
                    // inserted row.
                    string OrgCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(request);
                    string UserCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(request);
                    string UserName = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(request);

                    // num starts at -1 so that table row 0 is counted as 0 and skipped below.
                    // fydate carries the last non-empty date forward to later rows whose date cell
                    // is blank.
                    int num = -1; string fydate = "";

                    foreach (DataRow dr in table.Rows)
                    {
                        num = num + 1;
                        // Table row 0 is never imported here, although the fill-down pass above
                        // still uses it as the seed value.
                        if (num < 1)
                        {
                            continue;
                        }
                        string ExpDate = Convert.ToString(dr["发运日期"]);
                        // Slash and dot separators become dashes before Convert.ToDateTime parses
                        // the text further down.
                        ExpDate = ExpDate.Replace("/", "-");
                        ExpDate = ExpDate.Replace(".", "-");
                        if (ExpDate != "")
                        {
                            fydate = ExpDate;
                        }
                        string TruckNo = Convert.ToString(dr["承运车辆"]);
                        // Hyphens and outer spaces are removed so the text matches the stored
                        // truck number. Rows left blank are skipped without being counted or
                        // reported.
                        TruckNo = TruckNo.Replace("-", "");
                        TruckNo = TruckNo.Trim();

                        if (TruckNo.Trim() == "")
                        {
                            continue;
                        }
                        // The truck must exist in tValreRelTruck. Unknown trucks are appended to
                        // UnKnowenTruckNo, which gets its prefix once and separates entries with
                        // '/', so unknown X then Y gives the prefix followed by "X/Y". That row is
                        // then skipped.
                        DbCommand cmdTruck = db.GetSqlStringCommand("select TruckNo from tValreRelTruck where TruckNo=@TruckNo");
                        db.AddInParameter(cmdTruck, "TruckNo", DbType.String, TruckNo);
                        string myNo = Convert.ToString(db.ExecuteScalar(cmdTruck));
                        if (string.IsNullOrEmpty(myNo))
                        {
                            if (UnKnowenTruckNo == "")
                            {
                                UnKnowenTruckNo = "有如下车号/地名在系统中不存在，请添加后重新导入：" + TruckNo;
                            }
                            else
                                UnKnowenTruckNo = UnKnowenTruckNo + "/" + TruckNo;
                            continue;
                        }
                        string Destination = Convert.ToString(dr["客户名称"]);
                        // The destination is checked against City_Distance names in the same way
                        // and reported in the same message. Because the truck is checked first, a
                        // row with both values unknown reports only the truck.
                        DbCommand cmdCity = db.GetSqlStringCommand("select Name from City_Distance where Name=@Name");
                        db.AddInParameter(cmdCity, "Name", DbType.String, Destination);
                        string myCity = Convert.ToString(db.ExecuteScalar(cmdCity));
                        if (string.IsNullOrEmpty(myCity))
                        {
                            if (UnKnowenTruckNo == "")
                            {
                                UnKnowenTruckNo = "有如下车号/地名在系统中不存在，请添加后重新导入：" + Destination;
                            }
                            else
                                UnKnowenTruckNo = UnKnowenTruckNo + "/" + Destination;
                            continue;
                        }

                        // The transaction opens only after both lookups pass, and each branch
                        // below commits it for this one row.
                        DbTransaction tran = conn.BeginTransaction();
                        string ContractNo = Convert.ToString(dr["合同号"]);

                        string CargoQty = Convert.ToString(dr["合同数量"]);

                        string Nbr = Convert.ToString(dr["承运单号"]);

                        // Tons is the quantity divided by 50, so 1000 gives 20 and 75 gives 1.5. A
                        // blank or non-numeric quantity throws FormatException, which ends the
                        // import through the catch; rows committed before it stay committed.
                        double tons = Convert.ToDouble(CargoQty) / 50;
                        string Tons = Convert.ToString(tons);
                        RowState state = RowState.Insert;

                        string strContract = "select * from tValreRel_HH_ZY where ContractNo = @ContractNo";
                        // The existence check matches on ContractNo alone and runs through
                        // SqlHelper on its own connection. ExecuteScalar returns null when no row
                        // matches, which selects the insert path.
                        object existingContract = SqlHelper.ExecuteScalar(db.ConnectionString, CommandType.Text, strContract, new SqlParameter("@ContractNo", ContractNo));
                        if (existingContract == null)
                        {
                            state = RowState.Insert;
                        }
                        else
                        {
                            state = RowState.Update;
                        }
                        if (state == RowState.Insert)
                        {
                            listContractNo.Add(ContractNo);
                            // The GID is the fixed prefix followed by the 32 uppercase hex digits
                            // of a new GUID in "N" format, which has no hyphens.
                            string GID = "JYHH_ZY" + System.Guid.NewGuid().ToString("N").ToUpper();
                            // Distance and Pay_Distance are filled by City_Distance subqueries on
                            // the destination. isnull turns a NULL distance into -1, but a
                            // destination with no row still yields NULL. Amounts, tax fields and
                            // In_Province start at "0", and all three caller prices go into every
                            // inserted row.
                            DbCommand cmdins = db.GetSqlStringCommand(@"insert into tValreRel_HH_ZY (GID,OrgCode,Destination,ExpDate,TruckNo,ContractNo,MBLNO,CargoQty
                                   ,Tons,Distance,Pay_Distance,Price_1,Price_2,Price_3,Amount_1,Amount_2,Amount_3,In_Province,Remark,Tax,Pay_Amount_2
                                    ,agio_Amount_1,agio_Amount_2,TaxAmount_1,TaxAmount_2)
                                  values(@GID,@OrgCode,@Destination,@ExpDate,@TruckNo,@ContractNo,@MBLNO,@CargoQty
                                   ,@Tons,(select isnull(Distance,-1) from City_Distance where name=@Destination),
                                    (select isnull(Pay_Distance,-1) from City_Distance where name=@Destination),
                                    @Price_1,@Price_2,@Price_3,@Amount_1,@Amount_2,@Amount_3,@In_Province,@Remark,@Tax,@Pay_Amount_2
                                    ,@agio_Amount_1,@agio_Amount_2,@TaxAmount_1,@TaxAmount_2)");
                            db.AddInParameter(cmdins, "GID", DbType.String, GID);
                            db.AddInParameter(cmdins, "OrgCode", DbType.String, OrgCode);
                            db.AddInParameter(cmdins, "Destination", DbType.String, Destination);
                            // fydate is overwritten with its yyyy-MM-dd form, so later rows reuse
                            // the normalised text. An unparseable date throws FormatException into
                            // the catch.
                            if (!string.IsNullOrEmpty(fydate))
                            {
                                fydate = Convert.ToDateTime(fydate).ToString("yyyy-MM-dd").Trim();
                            }
                            // Until some row has supplied a date, an empty string is stored.
                            db.AddInParameter(cmdins, "ExpDate", DbType.String, fydate);
                            db.AddInParameter(cmdins, "TruckNo", DbType.String, TruckNo);
                            db.AddInParameter(cmdins, "ContractNo", DbType.String, ContractNo);
                            // The carrier number, after fill-down, is stored as MBLNO.
                            db.AddInParameter(cmdins, "MBLNO", DbType.String, Nbr);
                            db.AddInParameter(cmdins, "CargoQty", DbType.String, CargoQty);
                            db.AddInParameter(cmdins, "Tons", DbType.String, Convert.ToString(Tons));
                            db.AddInParameter(cmdins, "Price_1", DbType.String, Price_1);
                            db.AddInParameter(cmdins, "Price_2", DbType.String, Price_2);
                            db.AddInParameter(cmdins, "Price_3", DbType.String, Price_3);
                            db.AddInParameter(cmdins, "Amount_1", DbType.String, "0");
                            db.AddInParameter(cmdins, "Amount_2", DbType.String, "0");
                            db.AddInParameter(cmdins, "Amount_3", DbType.String, "0");
                            db.AddInParameter(cmdins, "In_Province", DbType.String, "0");
                            db.AddInParameter(cmdins, "Remark", DbType.String, "");
                            db.AddInParameter(cmdins, "Tax", DbType.String, "0");
                            db.AddInParameter(cmdins, "Pay_Amount_2", DbType.String, "0");
                            db.AddInParameter(cmdins, "agio_Amount_1", DbType.String, "0");
                            db.AddInParameter(cmdins, "agio_Amount_2", DbType.String, "0");
                            db.AddInParameter(cmdins, "TaxAmount_1", DbType.String, "0");
                            db.AddInParameter(cmdins, "TaxAmount_2", DbType.String, "0");

                            // Passing tran runs the insert on conn inside this row's transaction;
                            // committing per row means a later failure does not undo earlier rows.
                            db.ExecuteNonQuery(cmdins, tran);
                            tran.Commit();
                            InsertCount = InsertCount + 1;
                        }
                        else if (state == RowState.Update)
                        {
                            // Only rows whose HZSTATUS is 1 or 6 are changed. UpdateCount still
                            // rises by one whatever the statement affects.
                            listContractNo.Add(ContractNo);
                            // Amounts are recomputed from the new @Tons, the stored prices and the
                            // city distances; the caller's price arguments are not applied on this
                            // path. For example, Tons 20, Price_1 0.5 and Distance 300 give
                            // Amount_1 3000. A NULL distance counts as 0, and a destination
                            // missing from City_Distance makes the product NULL.
                            DbCommand cmdupdate = db.GetSqlStringCommand(@" Update tValreRel_HH_ZY set Destination=@Destination,ExpDate=@ExpDate,
                                CargoQty=@CargoQty,Tons=@Tons,Distance=(select isnull(Distance,0) from City_Distance where name=@Destination)
                                ,Pay_Distance=(select isnull(Pay_Distance,0) from City_Distance where name=@Destination)
                                ,Amount_1=@Tons*Price_1*(select isnull(Distance,0) from City_Distance where name=@Destination)  
                                ,Amount_2=@Tons*Price_2*(select isnull(Pay_Distance,0) from City_Distance where name=@Destination)  

                                where contractno=@ContractNo and HZSTATUS in (1,6)");
                            if (!string.IsNullOrEmpty(fydate))
                            {
                                fydate = Convert.ToDateTime(fydate).ToString("yyyy-MM-dd").Trim();
                            }

                            db.AddInParameter(cmdupdate, "ExpDate", DbType.String, fydate);
                            db.AddInParameter(cmdupdate, "TruckNo", DbType.String, TruckNo);
                            db.AddInParameter(cmdupdate, "ContractNo", DbType.String, ContractNo);
                            db.AddInParameter(cmdupdate, "Destination", DbType.String, Destination);
                            db.AddInParameter(cmdupdate, "CargoQty", DbType.String, CargoQty);
                            db.AddInParameter(cmdupdate, "Tons", DbType.String, Tons);
                            db.ExecuteNonQuery(cmdupdate, tran);
                            tran.Commit();
                            UpdateCount = UpdateCount + 1;
                        }

                    }


                    // Runs after every row has been processed. SetProvince sets the province flag
                    // for the contract, then GetData reloads the first matching row for headList,
                    // so a contract listed twice appears twice in headList.
                    foreach (string conract in listContractNo)
                    {
                        SetProvince(conract);//计算跨界

                        // Single quotes are doubled because the contract text is placed inside a
                        // SQL string literal.
                        ValreRel_HH_ZYmb head = GetData(" ContractNo='" + conract.Replace("'", "''") + "'");
                        headList.Add(head);
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    msg = ex.Message;
                }
                // Returning inside the using disposes the connection on every path that reaches
                // this point.
                return result;

            }
        }
        /// <summary>
        /// 检查数据行状态
        /// </summary>
        /// <param name="TruckNo"></param>
        /// <param name="ExpDate"></param>
        /// <param name="Destination"></param>
        /// <param name="ContractNo"></param>
        /// <returns></returns>
        private static RowState CheckRow(string TruckNo, string ExpDate, string Destination, string ContractNo)
        {

            // Counts rows that match truck, date, destination and contract together. Zero means
            // Insert and anything else means Update; None is never returned.
            StringBuilder strsql = new StringBuilder();
            strsql.Append(" select count(*) Count from tValreRel_HH_ZY where TruckNo=@TruckNo and ExpDate=@ExpDate and Destination=@Destination and ContractNo = @ContractNo ");

            int cout = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strsql.ToString());
            // Null arguments are compared as empty strings rather than as SQL NULL.
            db.AddInParameter(cmd, "TruckNo", DbType.String, TruckNo ?? "");
            db.AddInParameter(cmd, "ExpDate", DbType.String, ExpDate ?? "");
            db.AddInParameter(cmd, "Destination", DbType.String, Destination ?? "");
            db.AddInParameter(cmd, "ContractNo", DbType.String, ContractNo ?? "");
            // The reader is not in a using block, so the finally below is what disposes it if
            // reading throws.
            IDataReader dataReader = db.ExecuteReader(cmd);
            try
            {
                while (dataReader.Read())
                {
                    // A count query returns exactly one row, so the loop runs once and keeps that
                    // value.
                    cout = Convert.ToInt32(dataReader["Count"]);
                }
                dataReader.Close();                
            }
            finally
            {
                if (dataReader != null) dataReader.Dispose();
            }
            if (cout == 0)
            {
                return RowState.Insert;
            }
            else
            {
                return RowState.Update;
            }
            
        }
        /// <summary>
        /// 设置
        /// </summary>
        /// <returns></returns>
        public static DBResult SetPrice(string Price_1,string Price_2,string Price_3, string Pay_Amount_2, string GIdSql)
        {
            // Runs two transactions in turn. The first sets prices and derived amounts, and the
            // second splits Pay_Amount_2 into tax and Amount_2. GIdSql is appended verbatim after
            // "where" in both, so it must be a complete predicate.
            DBResult result = new DBResult();
            // The transaction comes from WebSqlHelper on its local-transaction connection string,
            // and the using block disposes it.
            SqlTransaction sqlTran = (SqlTransaction)WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction);
            using (sqlTran)
            {
                try
                {
                    string sql = "";
                    // An empty or negative price leaves its column unchanged. Text that is not a
                    // number throws FormatException, which the catch rethrows.
                    if (Price_1 != "")
                    {
                        if (Convert.ToDouble(Price_1) >= 0)
                        {
                            sql = "update tmswl_HH_ZY set Price_1=" + Price_1;
                            // Amount_1 depends on BillingType. With 0 it is Tons*distance*price,
                            // so 20*300*0.5 gives 3000; with 1 it is distance*price, giving 150.
                            // Any other BillingType, or NULL, makes the CASE yield NULL.
                            sql = sql + ",Amount_1=(case BillingType when 0 then Tons*distance*"+ Price_1 + " when 1 then distance*" + Price_1 + " end )";
                        }
                    }
                    if (Price_2 != "")
                    {
                        if (Convert.ToDouble(Price_2) >= 0)
                        {
                            // Price_2 sets Pay_Amount_2 with the same formula. When Price_1 was
                            // applied and an explicit Pay_Amount_2 is supplied, only Price_2 is
                            // set here, and Pay_Amount_2 then takes the supplied value below.
                            if (sql == "")
                            {
                                sql = "update tmswl_HH_ZY set Price_2=" + Price_2+ ",Pay_Amount_2=(case BillingType when 0 then Tons*distance*" + Price_2 + " when 1 then distance*" + Price_2 + " end )";
                            }
                            else if (Pay_Amount_2 == "")
                            {
                                sql = sql + @", Price_2=" + Price_2 + ",Pay_Amount_2=(case BillingType when 0 then Tons*distance*" + Price_2 + " when 1 then distance*" + Price_2 + " end )";
                            }
                            else
                            {
                                sql = sql + ", Price_2=" + Price_2;
                            }
                        }
                    }
                    if (Pay_Amount_2 != "")
                    {
                        if (Convert.ToDouble(Pay_Amount_2) >= 0)
                        {
                            if (sql == "")
                            {
                                sql = "update tmswl_HH_ZY set Pay_Amount_2=" + Pay_Amount_2;
                            }
                            else
                            {
                                sql = sql + ", Pay_Amount_2=" + Pay_Amount_2;
                            }
                        }
                    }               
                    
                    // The same caller predicate limits both updates.
                    sql = sql + " where " + GIdSql;             

                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql);

                    sqlTran.Commit();

                    result.Success = true;
                    result.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    // The exception propagates after Message is set, so the caller receives the
                    // exception and not this failure result.
                    throw ex;
                }
                finally
                {
                    // CloseConnection runs whether the commit succeeded or not.
                    SqlHelper.CloseConnection();
                }
            }

            // The second transaction starts only after the first has committed, so it reads the
            // Pay_Amount_2 values just written.
            sqlTran = (SqlTransaction)WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction);
            using (sqlTran)
            {
                try
                {
                    string sql = "";

                    // For trucks whose tmswltruck property is 2, tax becomes Pay_Amount_2*0.045
                    // and Amount_2 the remainder; Pay_Amount_2 1000 gives tax 45 and Amount_2 955.
                    sql = " update tmswl_HH_ZY set tax=Pay_Amount_2*0.045,Amount_2=Pay_Amount_2-Pay_Amount_2*0.045 ";
                    sql = sql + " where TruckNo in(select truckno from tmswltruck where property=2) and " + GIdSql;

                    // This second statement runs in the same batch. Trucks with property 0 or 1
                    // get tax 0 and Amount_2 equal to Pay_Amount_2, and trucks with any other
                    // property, or none, are left as they are.
                    sql = sql + " update tmswl_HH_ZY set tax=0,Amount_2=Pay_Amount_2 ";
                    sql = sql + " where TruckNo in(select truckno from tmswltruck where property in(0,1)) and " + GIdSql;


                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql);

                    sqlTran.Commit();

                    result.Success = true;
                    result.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            // The returned result is the one set by the second block.
            return result;
        }
        /// <summary>
        /// Spreads Amount_Settlement over the listed GIDs in date order. Types 1 and 2 add to
        /// Paid_Amount_1 or Paid_Amount_2, and types 3 and 4 subtract from them. Each row gets its
        /// full figure while enough remains; the first row needing more than what is left gets the
        /// remainder, and the loop stops.
        /// </summary>
        public static DBResult SetSettlement(string GIDList,string Amount_Settlement,string Type)
        {
            List<string> list = new List<string>();
            StringBuilder strsql = new StringBuilder();
            // Amount_Settlement must parse as a double, otherwise FormatException is thrown before
            // any row is read.
            double leftAmount = Convert.ToDouble(Amount_Settlement);
            DBResult result = new DBResult();

            //费用
            if ( Type == "1" || Type == "2")
            {
                // Only GID and needPay are read by name. GIDList goes verbatim inside IN (...), so
                // it must already be a comma-separated list of SQL literals.
                strsql.Append(" select GID,isnull(Amount_"+Type+",0),isnull(Paid_Amount_" + Type + ",0),isnull(Amount_" + Type + ",0)-isnull(Paid_Amount_" + Type + ",0) as needPay");
                strsql.Append(" from tmswl_hh_zy where GID in(" + GIDList + ") order by expdate");
                Database db = DatabaseFactory.CreateDatabase();
                IDataReader dataReader = db.ExecuteReader(CommandType.Text, strsql.ToString());
                try
                {
                    while (dataReader.Read())
                    {
                        string GID = Convert.ToString(dataReader["GID"]);
                        double needPay= Convert.ToDouble(dataReader["needPay"]);
                        // Zero or negative needPay also passes this test. A zero row is settled
                        // with 0, and an overpaid row with needPay -50 raises leftAmount from 100
                        // to 150. For example, settling 500 over rows needing 200 and 400 gives
                        // the first 200, leaves 300, then gives the second 300 and stops.
                        if (needPay <= leftAmount)
                        {
                            result = DoSettlement(GID, needPay, Type);
                            if (result.Success)
                            {
                                leftAmount = leftAmount - needPay;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (needPay > leftAmount)
                        {
                            // When leftAmount has already reached 0, the next row still receives a
                            // zero settlement before the loop breaks.
                            result = DoSettlement(GID, leftAmount, Type);
                            if (result.Success)
                            {
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    dataReader.Close();
                }
                finally
                {
                    // DoSettlement rethrows its failures, so an exception leaves SetSettlement
                    // after this finally disposes the reader.
                    if (dataReader != null) dataReader.Dispose();
                }
            }
            //付款
            if (Type == "3" || Type == "4")
            {
                // Maps 3 to column suffix 1 and 4 to suffix 2. Type itself stays 3 or 4 when it is
                // passed on, and DoSettlement applies the same mapping.
                string type = "";
                if (Type == "3")
                {
                    type = "1";
                }
                if (Type == "4")
                {
                    type = "2";
                }
                strsql.Append(" select GID,isnull(Amount_" + type + ",0),isnull(Paid_Amount_" + type + ",0) Paid_Amount");
                strsql.Append(" from tmswl_hh_zy where GID in(" + GIDList + ") order by expdate");
                Database db = DatabaseFactory.CreateDatabase();
                IDataReader dataReader = db.ExecuteReader(CommandType.Text, strsql.ToString());
                try
                {
                    while (dataReader.Read())
                    {
                        string GID = Convert.ToString(dataReader["GID"]);
                        double Paid_Amount = Convert.ToDouble(dataReader["Paid_Amount"]);
                        // The current paid amount is reversed in full while enough remains.
                        // Reversing 300 over rows paid 100 and 250 takes the first to 0, leaves
                        // 200, then takes the second down to 50.
                        if (Paid_Amount <= leftAmount)
                        {
                            result = DoSettlement(GID, Paid_Amount, Type);
                            if (result.Success)
                            {
                                leftAmount = leftAmount - Paid_Amount;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (Paid_Amount > leftAmount)
                        {
                            result = DoSettlement(GID, leftAmount, Type);
                            if (result.Success)
                            {
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    dataReader.Close();
                }
                finally
                {
                    if (dataReader != null) dataReader.Dispose();
                }
            }
            

            // Holds the last DoSettlement result. With no matching rows, or a Type outside 1 to 4,
            // it is the fresh DBResult created above.
            return result;
        }
        /// <summary>
        /// Changes Paid_Amount_1 or Paid_Amount_2 of one GID in its own transaction; types 1 and 2
        /// add the amount, and types 3 and 4 subtract it after mapping to suffix 1 or 2.
        /// </summary>
        public static DBResult DoSettlement(string GID, double SettlementAmount,string type)
        {
            DBResult result = new DBResult();
            string cal = "";
            if (type == "1" || type == "2")
            {
                cal = "+";
            }
            if (type == "3")
            {
                type = "1";
                cal = "-";

            }
            if (type == "4")
            {
                type = "2";
                cal = "-";
            }

            using (SqlTransaction sqlTran = (SqlTransaction)WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    StringBuilder strsql = new StringBuilder();
                    // The amount is embedded as the text produced by Convert.ToString. For
                    // example, type 3 with 50 produces "Paid_Amount_1=Paid_Amount_1-50".
                    strsql.Append(" update tmswl_hh_ZY set Paid_Amount_" + type + "=Paid_Amount_" + type + cal + Convert.ToString(SettlementAmount) + " where GID=@GID");

                    // The GID is passed as a parameter; null becomes an empty string, which
                    // matches no row.
                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, strsql.ToString(), new SqlParameter("@GID", GID ?? ""));

                    sqlTran.Commit();

                    result.Success = true;
                    result.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        /// <summary>
        /// Moves the listed GIDs to NewStatus only when their current HZSTATUS is among OldStatus;
        /// rows in other statuses are untouched.
        /// </summary>
        public static DBResult Submit(string GIDList, string OldStatus, string NewStatus)
        {
            DBResult result = new DBResult();

            using (SqlTransaction sqlTran = (SqlTransaction)WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string sql = "";

                    // GIDList, OldStatus and NewStatus are embedded verbatim, so OldStatus must be
                    // a SQL value list such as "1,6" and GIDList a list of quoted literals.
                    sql = "update tmswl_HH_ZY set HZSTATUS=" + NewStatus + " where GID in( " + GIDList + ") and HZSTATUS in(" + OldStatus + ")";
                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql);

                    sqlTran.Commit();

                    result.Success = true;
                    result.Message = "设置成功";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    
                }
                // Returning inside the using disposes the transaction after the finally has closed
                // the helper connection.
                return result;
            }
            
        }
        /// <summary>
        /// Sets In_province on every row of the contract from the first City_Distance row whose
        /// name equals the row's destination.
        /// </summary>
        public static DBResult SetProvince(string ContractNo)
        {
            DBResult result = new DBResult();

            using (SqlTransaction sqlTran = (SqlTransaction)WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string sql = "";

                    // top 1 keeps the subquery scalar when a name occurs more than once. isnull
                    // turns a NULL flag into 0, but a destination with no City_Distance row still
                    // gives NULL.
                    sql = " update tmswl_HH_ZY set In_province=(select top 1 isnull(In_province,0) In_province from City_Distance where name=tmswl_HH_ZY.Destination) where ContractNo=@ContractNo";
                    // ContractNo is passed as a parameter; null becomes an empty string and so
                    // matches no contract.
                    SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sql, new SqlParameter("@ContractNo", ContractNo ?? ""));

                    sqlTran.Commit();

                    result.Success = true;
                    result.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();

                }
                return result;
            }

        }

        /// <summary>
        /// The backing type is uint, and Insert is 0, so a RowState that is never assigned reads as
        /// Insert.
        /// </summary>
        public enum RowState : uint
        {
            Insert = 0,
            Update = 1,
            None = 2
        }
    }
}
