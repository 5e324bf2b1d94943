/*
 * Builds SQL text for truck dispatch bills and reads the results into model lists. Those bills are
 * a head table plus pound detail rows. The main queries first call a permission helper, which
 * reads the user's visible range for 'modTruckBulk' from VW_User_Authority and turns it into a
 * WHERE fragment. That fragment is ANDed onto any caller condition, and the finished SQL goes to a
 * private mapper that runs it through the Enterprise Library default database. Dropdown sources
 * for trucks, drivers and linked bulk bills use the same permission helper. A fuel estimator reads
 * a truck's fuel rates and applies a fixed formula. Every value placed in SQL is embedded as a
 * literal, escaped by SqlEscape.
 */
using System;
using System.Text;
using System.Data;
using CalbeRo.Areas.TruckMng.Models.ValreRelBulkPc;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelBulkPc
{
    /// <summary>
    /// All members are static and hold no state; every call opens its own database through
    /// DatabaseFactory and disposes its own reader.
    /// </summary>
    public class ValreRelBulkPcDAL
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Returns "" for null and doubles each single quote, so input a'b becomes a''b and
            // stays inside a quoted SQL literal; callers still add the surrounding quotes
            // themselves.
            return value == null ? "" : value.Replace("'", "''");
        }

        #region GetDataList
        /// <summary>
        /// 获取整车派车单列表
        /// 如果要查询出明细，设置strCondition="head.BillNo=@BillNo"
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        public static List<ValreRelPcHead> GetDataList(string strCondition, string userid, string usercode, string orgcode)
        {
            // The "index" branch builds a range on the head alias p, using UserCode or DdCode. It
            // returns "1=2" when the user may not view anything, and "" when the stored range
            // matches none of the handled values.
            string rang = ValreRelBulkPcDAL.GetRangDAStr("index",userid,usercode,orgcode);
            if (!string.IsNullOrEmpty(rang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The range is appended after the caller text without wrapping it in
                    // parentheses. A caller condition that contains OR should therefore be
                    // parenthesised by the caller, because AND binds tighter than OR. Example:
                    // "a=1 or b=2 and range" would filter only the b branch.
                    strCondition = strCondition + " and " + rang;
                }
                else 
                {
                    // With no caller condition, the range alone becomes the WHERE text. For
                    // example, "1=2" makes the query return an empty list.
                    strCondition = rang;
                }
                
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("p.BillNo,p.LrDate,p.JzDate,p.UserCode,p.UserName,p.OrgCode,p.OrgName");
            strSql.Append(",p.TruckNo,");
            // Each scalar subquery yields NULL when no row matches, and the mapper turns that into
            // an empty string. If more than one row matches, SQL Server raises an error for the
            // whole query.
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=p.TruckNo) as TruckNo_Ref");//车牌号
            strSql.Append(",DrvCode,oilticketno");
            strSql.Append(",(select DrvName from tValreRelDriver where DrvCode=p.Drvcode) as DrvName");//司机姓名
            // The same driver-name subquery is selected twice under two aliases, so the model's
            // DrvName and DrvName_Ref always receive the same value.
            strSql.Append(",(select DrvName from tValreRelDriver where DrvCode=p.Drvcode) as DrvName_Ref");//司机姓名
            strSql.Append(",p.Mobile,dbo.trimdate(p.ExpDate) ExpDate,p.DstArea,p.DetiNation,p.FactoryAddr,p.LinkTel,p.LinkMan");
            strSql.Append(",p.RatedMil,p.RatedFuel,p.FuelQty,p.RealMil,p.RealFuel,p.NoLoadMil,p.OverLoadMil");
            strSql.Append(",p.Ton,p.AroundTon,p.LoadCount,p.ArriveDate,p.DdCode,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=p.DdCode) as DdCode_Ref");
            strSql.Append(",p.DdName,p.ReturnDate,p.Remark,p.BillStatus,");
            // Status display names come from tSysEnumValue for language 0, with type 99026 for
            // BillStatus and type 99027 for FeeStatus in the next select. An unmatched status maps
            // to an empty _Ref string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=p.BillStatus) as BillStatus_Ref");
            strSql.Append(",p.FeeStatus");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=p.FeeStatus) as FeeStatus_Ref");
            // TimeMark is converted to bigint in SQL, so the reader returns an integer, which
            // Convert.ToDecimal then accepts.
            strSql.Append(",p.GId,p.TotalMil,convert(bigint ,p.TimeMark) as TimeMark,p.PcBillType");
            strSql.Append(" from tValreRelPcHead  p");
            // Unqualified column names in strCondition, such as BillNo from GetHeadDataByBillNo,
            // resolve against the single FROM table, tValreRelPcHead.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // SetData expects the column names selected above. Adding or renaming a column here
            // needs a matching change in the mapper.
            return SetData(strSql);
        }

        /// <summary>
        /// 获取数据并填充到实体类中
        /// </summary>
        /// <param name="strSql">组合好的sql</param>
        private static List<ValreRelPcHead> SetData(StringBuilder strSql)
        {
            // Rows are mapped in reader order with no ORDER BY, so the list order is whatever SQL
            // Server returns.
            List<ValreRelPcHead> modelList = new List<ValreRelPcHead>();
            // CreateDatabase with no name uses the default database from Enterprise Library
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion throws partway through, and
            // the return inside the block still disposes it.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelPcHead model = new ValreRelPcHead();
                    model.BillNo = System.Convert.ToString(reader["BillNo"]);
                    // Only LrDate and JzDate are checked for DBNull, so their model properties
                    // keep their default when the column is NULL. String columns turn NULL into ""
                    // through Convert.ToString.
                    if (reader["LrDate"] != DBNull.Value) model.LrDate = Convert.ToDateTime(reader["LrDate"]);
                    if (reader["JzDate"] != DBNull.Value) model.JzDate = Convert.ToDateTime(reader["JzDate"]);
                    model.UserCode = System.Convert.ToString(reader["UserCode"]);
                    model.UserName = System.Convert.ToString(reader["UserName"]);
                    model.OrgCode = System.Convert.ToString(reader["OrgCode"]);
                    model.OrgName = System.Convert.ToString(reader["OrgName"]);
                    model.TruckNo = System.Convert.ToString(reader["TruckNo"]);
                    model.TruckNo_Ref = System.Convert.ToString(reader["TruckNo_Ref"]);
                    model.DrvCode = System.Convert.ToString(reader["DrvCode"]);
                    model.DrvName = System.Convert.ToString(reader["DrvName"]);
                    model.DrvName_Ref = System.Convert.ToString(reader["DrvName_Ref"]);
                    model.Mobile = System.Convert.ToString(reader["Mobile"]);
                    model.ExpDate = System.Convert.ToString(reader["ExpDate"]);
                    model.DstArea = System.Convert.ToString(reader["DstArea"]);
                    model.DetiNation = System.Convert.ToString(reader["DetiNation"]);
                    model.FactoryAddr = System.Convert.ToString(reader["FactoryAddr"]);
                    model.LinkTel = System.Convert.ToString(reader["LinkTel"]);
                    model.LinkMan = System.Convert.ToString(reader["LinkMan"]);
                    // Decimal columns are converted without a DBNull check. A NULL in any of them
                    // throws InvalidCastException and aborts the entire list, not just that row.
                    model.RatedMil = System.Convert.ToDecimal(reader["RatedMil"]);
                    model.RatedFuel = System.Convert.ToDecimal(reader["RatedFuel"]);
                    model.FuelQty = System.Convert.ToDecimal(reader["FuelQty"]);
                    model.RealMil = System.Convert.ToDecimal(reader["RealMil"]);
                    model.RealFuel = System.Convert.ToDecimal(reader["RealFuel"]);
                    model.NoLoadMil = System.Convert.ToDecimal(reader["NoLoadMil"]);
                    model.OverLoadMil = System.Convert.ToDecimal(reader["OverLoadMil"]);
                    model.Ton = System.Convert.ToDecimal(reader["Ton"]);
                    model.AroundTon = System.Convert.ToDecimal(reader["AroundTon"]);
                    model.LoadCount = System.Convert.ToDecimal(reader["LoadCount"]);
                    model.ArriveDate = System.Convert.ToString(reader["ArriveDate"]);
                    model.DdCode = System.Convert.ToString(reader["DdCode"]);
                    model.DdCode_Ref = System.Convert.ToString(reader["DdCode_Ref"]);
                    model.DdName = System.Convert.ToString(reader["DdName"]);
                    model.ReturnDate = System.Convert.ToString(reader["ReturnDate"]);
                    model.Remark = System.Convert.ToString(reader["Remark"]);
                    model.BillStatus = System.Convert.ToString(reader["BillStatus"]);
                    model.BillStatus_Ref = System.Convert.ToString(reader["BillStatus_Ref"]);
                    model.FeeStatus = System.Convert.ToString(reader["FeeStatus"]);
                    model.FeeStatus_Ref = System.Convert.ToString(reader["FeeStatus_Ref"]);
                    model.GId = System.Convert.ToString(reader["GId"]);
                    model.TotalMil = System.Convert.ToDecimal(reader["TotalMil"]);
                    // TimeMark arrives as the bigint produced by the query and is stored as a
                    // decimal.
                    model.TimeMark = System.Convert.ToDecimal(reader["TimeMark"]);
                    model.PcBillType = System.Convert.ToString(reader["PcBillType"]);
                    // The query selects oilticketno in lower case, and this lookup uses
                    // OilticketNO. The reader's name lookup must match the column regardless of
                    // case for this line to succeed.
                    model.OilticketNO = System.Convert.ToString(reader["OilticketNO"]);
                    modelList.Add(model);
                }
                // Closing here and disposing at the end of the using block both release the
                // reader; Close must come after the loop, because nothing can be read once it has
                // run.
                reader.Close();
                return modelList;
            }
        }


        /// <summary>
        /// 根据单据编号获取派车单头表信息
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static ValreRelPcHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            // Returns the first head matching the bill number within the user's visible range, or
            // a new empty model when none matches. The result is never null.
            ValreRelPcHead ret = null;
            // The bill number is escaped and quoted here, and GetDataList then ANDs the permission
            // range onto it. A bill outside the user's range therefore yields the empty model,
            // exactly like a missing bill.
            List<ValreRelPcHead> details = GetDataList(" BillNo='" + SqlEscape(billno) + "'", userid, usercode, orgcode);
            // BillNo is not checked for uniqueness here; if several rows match, only the first one
            // the reader returns is used.
            if (details.Count > 0) ret = details[0];
            if (ret == null)
            {
                ret = new ValreRelPcHead();
            }
            return ret;
        }
        #endregion

        #region 派车单身表方法
        /// <summary>
        /// 获取整车派车单身表列表
        /// </summary>
        /// <param name="strCondition">过滤数据用的参数 where条件以后的部分</param>
        /// <returns></returns>
        public static List<ValreRelBulkPound> GetBodyList(string strCondition)
        {
            // Reads pound detail rows with no permission range applied. Callers see every row that
            // matches strCondition.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,BulkBillNo,GId,CustCode,");
            strSql.Append("(select CodeAndName from vMsTruckClient where CustCode=tValreRelBulkPound.CustCode) as CustCode_Ref");//客户编码
            strSql.Append(",CustName,PayCustCode,");
            strSql.Append("(select CodeAndName from vMsTruckClient where CustCode=tValreRelBulkPound.PayCustCode) as PayCustCode_Ref");//付款厂区
            strSql.Append(",PayCustName,TransPrice,ClsName,PackSpec,DepartureDate,DepartureTime,LoadPlace,UnLoadPlace");
            strSql.Append(",PlanOverLoadMil,PlanNoLoadMil,PlanLoadCount,OverLoadMil,NoLoadMil,LoadCount,Weight");
            strSql.Append(",TransTotal,TruckNo,DrvName,WorkTime,UnLoadCount,RatedFuel,TonMil,HeapWeight,OneMil");
            strSql.Append(" from tValreRelBulkPound  ");
            // strCondition must not be null, because Trim is called on it directly.
            // Whitespace-only text is treated as no condition.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Column names in the condition are unqualified and resolve against
            // tValreRelBulkPound. The CustCode_Ref and PayCustCode_Ref subqueries give "" when the
            // client view has no match.
            return SetBodyData(strSql);
        }

        /// <summary>
        /// 获取数据并填充到实体类中
        /// </summary>
        /// <param name="strSql">组合好的sql</param>
        private static List<ValreRelBulkPound> SetBodyData(StringBuilder strSql)
        {
            List<ValreRelBulkPound> modelList = new List<ValreRelBulkPound>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelBulkPound model = new ValreRelBulkPound();
                    model.BillNo = System.Convert.ToString(reader["BillNo"]);
                    // As in the head mapper, numeric columns have no DBNull guard, so a NULL
                    // SerialNo or amount makes the whole read throw.
                    model.SerialNo = Convert.ToDecimal(reader["SerialNo"]);
                    model.BulkBillNo = System.Convert.ToString(reader["BulkBillNo"]);
                    model.GId = System.Convert.ToString(reader["GId"]);
                    model.CustCode = System.Convert.ToString(reader["CustCode"]);
                    model.CustCode_Ref = System.Convert.ToString(reader["CustCode_Ref"]);
                    model.CustName = System.Convert.ToString(reader["CustName"]);
                    model.PayCustCode = System.Convert.ToString(reader["PayCustCode"]);
                    model.PayCustCode_Ref = System.Convert.ToString(reader["PayCustCode_Ref"]);
                    model.PayCustName = System.Convert.ToString(reader["PayCustName"]);
                    model.TransPrice = Convert.ToDecimal(reader["TransPrice"]);
                    model.ClsName = System.Convert.ToString(reader["ClsName"]);
                    model.PackSpec = System.Convert.ToString(reader["PackSpec"]);
                    model.DepartureDate = System.Convert.ToString(reader["DepartureDate"]);
                    model.DepartureTime = System.Convert.ToString(reader["DepartureTime"]);
                    model.LoadPlace = System.Convert.ToString(reader["LoadPlace"]);
                    model.UnLoadPlace = System.Convert.ToString(reader["UnLoadPlace"]);
                    model.PlanOverLoadMil = Convert.ToDecimal(reader["PlanOverLoadMil"]);
                    model.PlanNoLoadMil = Convert.ToDecimal(reader["PlanNoLoadMil"]);
                    model.PlanLoadCount = Convert.ToDecimal(reader["PlanLoadCount"]);
                    model.OverLoadMil = Convert.ToDecimal(reader["OverLoadMil"]);
                    model.NoLoadMil = Convert.ToDecimal(reader["NoLoadMil"]);
                    model.LoadCount = Convert.ToDecimal(reader["LoadCount"]);
                    model.Weight = Convert.ToDecimal(reader["Weight"]);
                    model.TransTotal = Convert.ToDecimal(reader["TransTotal"]);
                    model.TruckNo = System.Convert.ToString(reader["TruckNo"]);
                    model.DrvName = System.Convert.ToString(reader["DrvName"]);
                    model.WorkTime = System.Convert.ToString(reader["WorkTime"]);
                    model.UnLoadCount = Convert.ToDecimal(reader["UnLoadCount"]);
                    model.RatedFuel = Convert.ToDecimal(reader["RatedFuel"]);
                    model.TonMil = Convert.ToDecimal(reader["TonMil"]);
                    model.HeapWeight = Convert.ToDecimal(reader["HeapWeight"]);
                    model.OneMil = Convert.ToDecimal(reader["OneMil"]);
                    modelList.Add(model);
                }
                reader.Close();
                return modelList;
            }
        }

        /// <summary>
        /// 获取整车派车单身表列表
        /// </summary>
        /// <param name="strCondition">过滤数据用的参数 where条件以后的部分</param>
        /// <returns></returns>
        public static List<ValreRelBulkQueryPound> GetDataQueryList(string strCondition, string userid, string usercode,string orgcode)
        {
            // Uses the same "index" range as the head list. Its conditions name alias p, which is
            // why this query joins the head table under that alias.
            string rang = ValreRelBulkPcDAL.GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Joins the caller condition and the range with AND and no added parentheses,
                    // so an OR in the caller text should come already bracketed.
                    strCondition = strCondition + " and " + rang;
                }
                else
                {
                    strCondition = rang;
                }
            }
            // The select combines pound columns (b), head columns (p), and the Vessel column from
            // the linked bulk head (h). TruckNo and DrvName come from the dispatch head, not from
            // the pound row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("b.BillNo,b.SerialNo,b.BulkBillNo,b.GId,b.CustCode,");
            strSql.Append("b.CustName,");
            strSql.Append("b.TransPrice,b.ClsName,b.DepartureDate,b.DepartureTime,b.LoadPlace,b.UnLoadPlace");
            strSql.Append(",b.PlanOverLoadMil,b.PlanNoLoadMil,b.PlanLoadCount,b.OverLoadMil,b.NoLoadMil,b.LoadCount,b.Weight");
            strSql.Append(",b.TransTotal,p.TruckNo,p.DrvName,b.WorkTime,b.UnLoadCount,b.RatedFuel,b.TonMil,b.HeapWeight,b.OneMil");
            strSql.Append(",p.UserCode,p.UserName,p.OrgCode,p.OrgName,dbo.trimdate(p.ExpDate) ExpDate,h.Vessel");
            // This is a LEFT JOIN, so pound rows with no head get NULL p columns. Any non-empty
            // range other than "1=2" then compares NULL and drops those rows. They appear only
            // when the range is empty.
            strSql.Append(" from tValreRelBulkPound b left join tValreRelPcHead p on (p.BillNo=b.BillNo)");
            // A pound row whose BulkBillNo matches no bulk head gets a NULL Vessel, which is
            // mapped to "".
            strSql.Append(" left join tValreRelBulkHead h on (h.BillNo=b.BulkBillNo)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // SetQueryData reads ExpDate as text after dbo.trimdate and does not read SerialNo,
            // BulkBillNo or GId, although they are selected.
            return SetQueryData(strSql);
        }

        /// <summary>
        /// 获取数据并填充到实体类中
        /// </summary>
        /// <param name="strSql">组合好的sql</param>
        private static List<ValreRelBulkQueryPound> SetQueryData(StringBuilder strSql)
        {
            List<ValreRelBulkQueryPound> modelList = new List<ValreRelBulkQueryPound>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelBulkQueryPound model = new ValreRelBulkQueryPound();
                    model.BillNo = System.Convert.ToString(reader["BillNo"]);
                    model.UserCode = System.Convert.ToString(reader["UserCode"]);
                    model.UserName = System.Convert.ToString(reader["UserName"]);
                    model.OrgCode = System.Convert.ToString(reader["OrgCode"]);
                    model.OrgName = System.Convert.ToString(reader["OrgName"]);
                    // TruckNo and DrvName are assigned again further down from the same columns,
                    // so the final values are unchanged.
                    model.TruckNo = System.Convert.ToString(reader["TruckNo"]);
                    model.DrvName = System.Convert.ToString(reader["DrvName"]);
                    model.ExpDate = System.Convert.ToString(reader["ExpDate"]);
                    model.CustCode = System.Convert.ToString(reader["CustCode"]);
                    model.CustName = System.Convert.ToString(reader["CustName"]);
                    model.TransPrice = Convert.ToDecimal(reader["TransPrice"]);
                    model.ClsName = System.Convert.ToString(reader["ClsName"]);
                    model.DepartureDate = System.Convert.ToString(reader["DepartureDate"]);
                    model.DepartureTime = System.Convert.ToString(reader["DepartureTime"]);
                    model.LoadPlace = System.Convert.ToString(reader["LoadPlace"]);
                    model.UnLoadPlace = System.Convert.ToString(reader["UnLoadPlace"]);
                    model.PlanOverLoadMil = Convert.ToDecimal(reader["PlanOverLoadMil"]);
                    model.PlanNoLoadMil = Convert.ToDecimal(reader["PlanNoLoadMil"]);
                    model.PlanLoadCount = Convert.ToDecimal(reader["PlanLoadCount"]);
                    model.OverLoadMil = Convert.ToDecimal(reader["OverLoadMil"]);
                    model.NoLoadMil = Convert.ToDecimal(reader["NoLoadMil"]);
                    model.LoadCount = Convert.ToDecimal(reader["LoadCount"]);
                    model.Weight = Convert.ToDecimal(reader["Weight"]);
                    model.TransTotal = Convert.ToDecimal(reader["TransTotal"]);
                    model.TruckNo = System.Convert.ToString(reader["TruckNo"]);
                    model.DrvName = System.Convert.ToString(reader["DrvName"]);
                    model.WorkTime = System.Convert.ToString(reader["WorkTime"]);
                    model.UnLoadCount = Convert.ToDecimal(reader["UnLoadCount"]);
                    model.RatedFuel = Convert.ToDecimal(reader["RatedFuel"]);
                    model.TonMil = Convert.ToDecimal(reader["TonMil"]);
                    model.HeapWeight = Convert.ToDecimal(reader["HeapWeight"]);
                    model.Vessel = Convert.ToString(reader["Vessel"]);
                    model.OneMil = Convert.ToDecimal(reader["OneMil"]);
                    modelList.Add(model);
                }
                reader.Close();
                return modelList;
            }
        }

        #endregion

        #region 绑定下拉框

        #region 卡车
        /// <summary>
        /// 获取数据列表
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            // An empty page key reaches the fallback branch of GetRangDAStr2. View ranges 1, 2 and
            // 3 therefore all filter by OrgCode here, 4 gives "1=2", and any other value gives no
            // filter.
            string rang = ValreRelBulkPcDAL.GetRangDAStr2("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // isnull turns a missing driver match into '', so Mobile is never NULL. The subquery
            // must still return at most one row per DrvCode.
            strSql.Append("  A.TruckNo,A.DrvCode,isnull((select Mobile from tValreRelDriver B where B.DrvCode=A.DrvCode),'') as Mobile ");
            strSql.Append("  from tValreRelTruck A");
            // The range is unprefixed, so OrgCode resolves against tValreRelTruck A; the Mobile
            // subquery in the select list is unaffected by this WHERE.
            if (!string.IsNullOrEmpty(rang))
            {
                strSql.Append(" where " + rang);
            }
            List<ValreRelPcHeadRefValreRelTruck> modelList = new List<ValreRelPcHeadRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelPcHeadRefValreRelTruck model = new ValreRelPcHeadRefValreRelTruck();
                    model.TruckNo = System.Convert.ToString(reader["TruckNo"]);
                    model.DrvCode = System.Convert.ToString(reader["DrvCode"]);
                    model.Mobile = System.Convert.ToString(reader["Mobile"]);
                    modelList.Add(model);
                }
                reader.Close();
                return modelList;
            }
        }

        #endregion
        #region 司机
        /// <summary>
        /// 获取数据列表
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelDriver> GetDrvNameList(string userid, string usercode, string orgcode)
        {
            // Same range rule as the truck list: with an empty page key, OrgCode from
            // tValreRelDriver is the only kind of filter besides "1=2".
            string rang = ValreRelBulkPcDAL.GetRangDAStr2("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       DrvCode,DrvName");
            strSql.Append("  from tValreRelDriver");
            if (!string.IsNullOrEmpty(rang))
            {
                strSql.Append(" where " + rang);
            }
            List<ValreRelPcHeadRefValreRelDriver> modelList = new List<ValreRelPcHeadRefValreRelDriver>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelPcHeadRefValreRelDriver model = new ValreRelPcHeadRefValreRelDriver();
                    model.DrvCode = System.Convert.ToString(reader["DrvCode"]);
                    model.DrvName = System.Convert.ToString(reader["DrvName"]);
                    // CodeAndName joins code and name with a hyphen, so code D01 and name N become
                    // "D01-N". A NULL name leaves it as "D01-".
                    model.CodeAndName = model.DrvCode + "-" + model.DrvName;
                    modelList.Add(model);
                }
                reader.Close();
                return modelList;
            }
        }
        #endregion

        #region 关联单号
        /// <summary>
        /// Lists bulk head bill numbers for the linked-bill dropdown, skipping status '9' and
        /// applying the "index2" range.
        /// </summary>
        public static List<ValreRelBulkPoundRefValreRelBulkHead> GetBulkBillNoList(string userid, string usercode, string orgcode)
        {
            // The "index2" range filters on UserCode only, without DdCode, in its personal and
            // department cases. Its column names are unprefixed to match tValreRelBulkHead.
            string rang = ValreRelBulkPcDAL.GetRangDAStr2("index2", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       BillNo");
            strSql.Append("  from tValreRelBulkHead");
            // The WHERE clause is always present because of this status test, so the range is
            // added with "and" rather than "where".
            strSql.Append("  where BillStatus<>'9'");
            if (!string.IsNullOrEmpty(rang))
            {
                // With view range 4, "and 1=2" yields an empty list. With an unrecognised range,
                // only the status filter applies.
                strSql.Append(" and " + rang);
            }
            List<ValreRelBulkPoundRefValreRelBulkHead> modelList = new List<ValreRelBulkPoundRefValreRelBulkHead>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelBulkPoundRefValreRelBulkHead model = new ValreRelBulkPoundRefValreRelBulkHead();
                    model.BillNo = System.Convert.ToString(reader["BillNo"]);
                    modelList.Add(model);
                }
                reader.Close();
                return modelList;
            }
        }

        #endregion

        #endregion

        #region 获取车辆的油量计算
        /// <summary>
        /// 获取车辆的油量计算
        /// </summary>
        /// <param name="truckNo">车牌号</param>
        /// <param name="overmil">重车公里数</param>
        /// <param name="mil">空车公里数</param>
        /// <param name="ton">吨位</param>
        /// <param name="unloadcount">装卸车次数</param>
        /// <returns></returns>
        internal static decimal GetTruckFuel(string truckNo, decimal overmil, decimal ton, decimal mil, decimal unloadcount)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select UnloadFuel,BasisFuel,TonMilFuel ");
            strSql.Append("  from tValreRelTruck ");
            // The {0} placeholder is filled by string.Format below. The value is escaped first so
            // that a quote in the plate number cannot end the literal.
            strSql.Append(" where TruckNo='{0}' ");
            string sql=strSql.ToString();
            sql = string.Format(sql, SqlEscape(truckNo));

            // All three rates start at 0, so a plate with no truck row gives a fuel of 0.
            decimal basisFuel = 0; //基础油量
            decimal unloadFuel = 0; //装卸车油量
            decimal tonmilFuel = 0;//吨油量
            decimal fuel = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, sql))
            {
                // Only the first matching truck row is used; the break stops at it even if the
                // plate appears more than once.
                while (reader.Read())
                {
                    unloadFuel = Convert.ToDecimal(reader["UnloadFuel"]);
                    basisFuel = Convert.ToDecimal(reader["BasisFuel"]);
                    tonmilFuel = Convert.ToDecimal(reader["TonMilFuel"]);
                    break;
                }
                reader.Close();
            }
            // Fuel is (laden km + empty km) × BasisFuel / 100, plus UnloadFuel × unloadcount, plus
            // ton × TonMilFuel, rounded to 2 places with the default banker's rounding. Example:
            // 120 + 80 km at BasisFuel 30 gives 60, plus 5 × 2 = 10, plus 10 × 1.5 = 15, for
            // 85.00. A midpoint such as 12.345 rounds to 12.34.
            fuel = decimal.Round((overmil + mil) * basisFuel / 100 + unloadFuel * unloadcount + ton * tonmilFuel, 2);
            return fuel;
        }

        #endregion

        #region 从权限表里取出查询权限的范围

        /// <summary>
        /// 从权限表里取出查询权限的范围
        /// </summary>
        /// <param name="tb">当前页面</param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <returns></returns>
        public static string GetRangDAStr2(string tb, string userid, string usercode, string orgcode)
        {
            // Returns "" when no restriction applies, so callers must treat an empty result as "no
            // filter" and not as "deny".
            string rang = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // Only the 'modTruckBulk' authority rows that are not deleted count, and userid is
            // embedded as an escaped literal.
            strSql.Append("  where [NAME]='modTruckBulk' and USERID='" + SqlEscape(userid) + "' and ISDELETE=0");
            // Both ranges default to "4", so a user with no authority row gets "1=2" and sees
            // nothing.
            string VISIBLERANGElist = "4"; ; //查询权限
            string OPERATERANGElist = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    VISIBLERANGElist = Convert.ToString(reader["VISIBLERANGE"]);
                    OPERATERANGElist = Convert.ToString(reader["OPERATERANGE"]);
                    // The break keeps the first authority row the reader returns. If a user has
                    // several rows, which one wins depends on the unordered result.
                    break;
                }
                reader.Close();
            }

            // The visible range is compared as a string, so values such as " 3" or "03" match none
            // of the branches and give an empty, unrestricted range.
            if (VISIBLERANGElist == "4") //不允许查询
            {
                // "1=2" is always false, which leaves a syntactically valid WHERE clause that
                // returns no rows.
                rang = "1=2";
            }
            else
            {
                // Range "3" limits rows to the user's own code. The page key decides which columns
                // apply, and any key other than "index" or "index2" falls back to an organisation
                // filter.
                if (VISIBLERANGElist == "3") //个人
                {
                    if (tb == "index")
                    {
                        // Example: usercode U01 gives " (UserCode='U01' or DdCode='U01')". The
                        // parentheses keep the OR together when the fragment is ANDed with other
                        // conditions.
                        rang = " (UserCode='" + SqlEscape(usercode) + "' or DdCode='" + SqlEscape(usercode) + "')";
                    }
                    else if (tb == "index2")
                    {
                        // The "index2" variant checks only UserCode, since the bulk head query it
                        // serves is not filtered on DdCode.
                        rang = " UserCode='" + SqlEscape(usercode) + "'";
                    }
                    else //deti
                    {
                        // UPPER is applied to the column but not to orgcode, so the comparison
                        // matches only when orgcode is passed in upper case or the collation
                        // ignores case.
                        rang = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                    }
                }
                else if (VISIBLERANGElist == "2")//部门
                {
                    // Range "2" limits rows to users who belong both to the caller's company and
                    // to the caller's department name. Those two values come from RangeDA and are
                    // escaped before being embedded.
                    if (tb == "index")
                    {
                        // RangeDA is created only in the department branches, so the other ranges
                        // avoid its extra lookups.
                        var rdd = new CalbeRo.EntityDA.RangeDA();
                        string CorpId = SqlEscape(rdd.GetCORPID(userid));
                        string DeptName = SqlEscape(rdd.GetDEPTNAME(userid));


                        // Both subqueries pick [user].codename values whose GID is in user_company
                        // for CorpId and in user_baseinfo for DeptName. A row qualifies when its
                        // UserCode or DdCode is one of them.
                        rang = " (UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CorpId + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DeptName + "')) or DdCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CorpId + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DeptName + "')))";
                    }
                    else if (tb == "index2")
                    {
                        var rdd = new CalbeRo.EntityDA.RangeDA();
                        string CorpId = SqlEscape(rdd.GetCORPID(userid));
                        string DeptName = SqlEscape(rdd.GetDEPTNAME(userid));


                        // This is the same department user set as above but tested against
                        // UserCode alone, for the bulk head list.
                        rang = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CorpId + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DeptName + "'))";
                    }
                    else //deti
                    {
                        // The department range on any other page key falls back to the same
                        // organisation filter as the personal range.
                        rang = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                    }


                }
                else if (VISIBLERANGElist == "1") //只能查询自己组织
                {
                    // Range "1" ignores the page key and always filters on the organisation code.
                    rang = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                }
            }
            // Column names here are unqualified, so this version suits single-table queries.
            // GetRangDAStr produces the same logic with the p alias for queries on the dispatch
            // head.
            return rang;
        }
        #region 从权限表里取出查询权限的范围

        /// <summary>
        /// 从权限表里取出查询权限的范围
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Follows the same decision table as GetRangDAStr2, but every column is prefixed with
            // p. Callers must therefore name tValreRelPcHead as p in their FROM clause.
            string rang = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckBulk' and USERID='" + SqlEscape(userid) + "' and ISDELETE=0");
            // As in the other version, a missing authority row leaves both ranges at "4", and the
            // result is then "1=2".
            string VISIBLERANGElist = "4"; ; //查询权限
            string OPERATERANGElist = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    VISIBLERANGElist = Convert.ToString(reader["VISIBLERANGE"]);
                    OPERATERANGElist = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }

            // Range "4" denies everything, and any value outside 1–4 falls through to an empty,
            // unrestricted result.
            if (VISIBLERANGElist == "4") //不允许查询
            {
                rang = "1=2";
            }
            else
            {
                if (VISIBLERANGElist == "3") //个人
                {
                    if (tb == "index")
                    {
                        // Example: usercode U01 gives " (p.UserCode='U01' or p.DdCode='U01')".
                        // This is the form used by GetDataList and GetDataQueryList.
                        rang = " (p.UserCode='" + SqlEscape(usercode) + "' or p.DdCode='" + SqlEscape(usercode) + "')";
                    }
                    else if (tb == "index2")
                    {
                        // With the "index2" key, only p.UserCode is tested.
                        rang = " p.UserCode='" + SqlEscape(usercode) + "'";
                    }
                    else //deti
                    {
                        // Any other page key with the personal range limits rows to the caller's
                        // organisation through p.OrgCode.
                        rang = " UPPER(p.OrgCode)='" + SqlEscape(orgcode) + "'";
                    }
                }
                else if (VISIBLERANGElist == "2")//部门
                {
                    if (tb == "index")
                    {
                        var rdd = new CalbeRo.EntityDA.RangeDA();
                        string CorpId = SqlEscape(rdd.GetCORPID(userid));
                        string DeptName = SqlEscape(rdd.GetDEPTNAME(userid));


                        // This is the department filter with the p prefix: the row's creator or
                        // its DdCode must be a codename that sits in both the caller's company and
                        // the caller's department.
                        rang = " (p.UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CorpId + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DeptName + "')) or p.DdCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CorpId + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DeptName + "')))";
                    }
                    else if (tb == "index2")
                    {
                        var rdd = new CalbeRo.EntityDA.RangeDA();
                        string CorpId = SqlEscape(rdd.GetCORPID(userid));
                        string DeptName = SqlEscape(rdd.GetDEPTNAME(userid));


                        rang = " p.UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CorpId + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DeptName + "'))";
                    }
                    else //deti
                    {
                        // The department range with a page key other than "index" or "index2"
                        // falls back to the organisation filter.
                        rang = " UPPER(p.OrgCode)='" + SqlEscape(orgcode) + "'";
                    }
                }
                else if (VISIBLERANGElist == "1") //只能查询自己组织
                {
                    // Range "1" uses the organisation filter whatever the page key.
                    rang = " UPPER(p.OrgCode)='" + SqlEscape(orgcode) + "'";
                }
            }
            // The returned fragment starts with a space or is "1=2", so callers can join it
            // directly after " where " or " and ".
            return rang;
        }
        #endregion


        #endregion
    }
}
