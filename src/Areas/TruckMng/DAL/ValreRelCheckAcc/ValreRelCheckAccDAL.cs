/*
 * Builds and runs SQL SELECTs against two database views and maps each returned row onto the same
 * ValreRelCheckAcc model. The main list path starts in the three-argument GetDataList, which asks
 * BasicDataRefDAL for the user's visible range and turns it into an orgcode filter. It then passes
 * the merged condition to the one-argument GetDataList, which builds the query text and hands it
 * to SetData for reading. GetData reuses that list query and keeps only the first row.
 * GetDataPcList and SetPcData form a separate, wider query over vValreRelCheckAccPc that fills
 * more fields of the same model.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.ValreRelCheckAcc;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelCheckAcc
{
    /// <summary>
    /// All members are static and keep no state, and each query call creates its own Database and
    /// reader.
    /// </summary>
    [JsonRequestBehavior]
    public class ValreRelCheckAccDAL
    {
        #region 获取数据功能
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>泛型集合</returns>
        public static List<Models.ValreRelCheckAcc.ValreRelCheckAcc> GetDataList(string strCondition, string USERID,string ORGCODE)
        {
            // Only the first entry of the returned list is read, so an empty list makes the
            // arlist[0] indexer throw ArgumentOutOfRangeException before any query runs.
            List<AuthorityRangemb> arlist = BasicDataRefDAL.GetAR("modTruck_dui", USERID);
            string strOrgecode = "";
            // An unmatched VISIBLERANGE value leaves strOrgecode empty, so the query gets no
            // orgcode restriction at all, just as for "0".
            if (arlist[0].VISIBLERANGE == "0")
            {
                strOrgecode = "";
            }
            if (arlist[0].VISIBLERANGE == "1" || arlist[0].VISIBLERANGE == "2")
            {
                // Single quotes are doubled and a null ORGCODE becomes an empty string, so ORGCODE
                // O'K produces the filter orgcode='O''K'.
                strOrgecode = " orgcode='" + (ORGCODE ?? "").Replace("'", "''") + "'";
            }
            if (arlist[0].VISIBLERANGE == "3")
            {
                strOrgecode = " orgcode='" + (ORGCODE ?? "").Replace("'", "''") + "'";
            }
            if (arlist[0].VISIBLERANGE == "4")
            {
                // The always-false predicate makes the query return no rows instead of skipping
                // the filter.
                strOrgecode = " 1=2 ";
            }
            // With strCondition "BillNo='A'" and ORGCODE "X", the result is "BillNo='A' and
            // orgcode='X'". With an empty strCondition the org filter becomes the whole condition,
            // and that can itself be empty.
            if (!string.IsNullOrEmpty(strCondition))
            {
                if (strOrgecode != "")
                {
                    strCondition = strCondition + " and " + strOrgecode;
                }
            }
            else
                strCondition = strOrgecode;
            return GetDataList(strCondition);
        }
        
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>泛型集合</returns>
        public static List<Models.ValreRelCheckAcc.ValreRelCheckAcc> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,CustomerName,ContactName,CustDate,MblNo,VoyVeg,Freight,SettleMent,ExtrasFee,ExSettleMent");
            strSql.Append(",FeeType,");
            // This correlated subquery looks up a display name for each row's FeeType in
            // tSysEnumValue with LangId 0, giving FeeType_Ref.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=vValreRelCheckAcc.FeeType) as FeeType_Ref");
            strSql.Append(",SendYardName,DstArea,DetiNation,Con40Qty,Con20Qty,GId");
            strSql.Append(" from vValreRelCheckAcc  ");
            // strCondition is appended as raw SQL after " where ", so callers must pass complete,
            // already quoted predicate text. When it is null or empty, every row of the view is
            // returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获得数据
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>数据实体</returns>
        public static Models.ValreRelCheckAcc.ValreRelCheckAcc GetData(string condition)
        {
            // Never returns null: when no row matches, it returns a new, default-filled entity,
            // and when several rows match only the first is kept.
            List<Models.ValreRelCheckAcc.ValreRelCheckAcc> list = GetDataList(condition);
            if (list.Count > 0)
                return list[0];
            else
                return new Models.ValreRelCheckAcc.ValreRelCheckAcc();
        }

        private static List<Models.ValreRelCheckAcc.ValreRelCheckAcc> SetData(StringBuilder strSql)
        {
            List<Models.ValreRelCheckAcc.ValreRelCheckAcc> vList = new List<Models.ValreRelCheckAcc.ValreRelCheckAcc>();
            // CreateDatabase with no name uses the default database configured for Enterprise
            // Library.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a field conversion throws partway
            // through the rows.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Models.ValreRelCheckAcc.ValreRelCheckAcc v = new Models.ValreRelCheckAcc.ValreRelCheckAcc();
                    // Convert.ToString turns a DBNull column into an empty string, while the
                    // Convert.ToDecimal calls throw InvalidCastException on DBNull. Those numeric
                    // columns therefore have to be non-null in the view.
                    v.BillNo = Convert.ToString(reader["BillNo"]);
                    v.CustomerName = Convert.ToString(reader["CustomerName"]);
                    v.ContactName = Convert.ToString(reader["ContactName"]);
                    v.FeeType = Convert.ToDecimal(reader["FeeType"]);
                    v.FeeType_Ref = Convert.ToString(reader["FeeType_Ref"]);
                    v.CustDate = Convert.ToString(reader["CustDate"]);
                    v.MblNo = Convert.ToString(reader["MblNo"]);
                    v.VoyVeg = Convert.ToString(reader["VoyVeg"]);
                    v.Freight = Convert.ToDecimal(reader["Freight"]);
                    v.Settlement = Convert.ToDecimal(reader["Settlement"]);
                    v.ExtrasFee = Convert.ToDecimal(reader["ExtrasFee"]);
                    v.ExSettleMent = Convert.ToDecimal(reader["ExSettleMent"]);
                    v.SendYardName = Convert.ToString(reader["SendYardName"]);
                    v.DstArea = Convert.ToString(reader["DstArea"]);
                    v.DetiNation = Convert.ToString(reader["DetiNation"]);
                    v.Con40Qty = Convert.ToDecimal(reader["Con40Qty"]);
                    v.Con20Qty = Convert.ToDecimal(reader["Con20Qty"]);
                    v.GId = Convert.ToString(reader["GId"]);
                    vList.Add(v);
                }
                reader.Close();
            }
            return vList;
        }
        #endregion

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>泛型集合</returns>
        public static List<Models.ValreRelCheckAcc.ValreRelCheckAcc> GetDataPcList(string strCondition)
        {
            // Follows the same pattern as GetDataList but queries vValreRelCheckAccPc and adds
            // container, truck and expiry columns. No visible-range filter is applied here, so any
            // restriction must already be in strCondition.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // ExpDate is passed through dbo.trimdate and aliased back to ExpDate, so the reader
            // sees the function's output under the original name.
            strSql.Append("WTDW,PcBillNo,BillNo,ContainerNo,TruckNo,VoyVegSe,FactoryAddr,CustomerName,ContactName,CustDate,dbo.trimdate(ExpDate) ExpDate,MblNo,VoyVeg,Freight,SettleMent,ExtrasFee,ExSettleMent");
            strSql.Append(",FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=vValreRelCheckAccPc.FeeType) as FeeType_Ref");
            strSql.Append(",SendYardName,DstArea,DetiNation,GId,ContainerType,");
            // ContainerType_Ref is the CodeAndName from vMsTruckCtn whose CtnCode equals the row's
            // ContainerType.
            strSql.Append("(select CodeAndName from vMsTruckCtn where CtnCode=vValreRelCheckAccPc.ContainerType) as ContainerType_Ref");
            strSql.Append(",ContainerQty,UserCode");
            strSql.Append(" from vValreRelCheckAccPc  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetPcData(strSql);
        }

        /// <summary>
        /// Fills the wider set of fields from the Pc query, so it must only be given SQL that
        /// selects every column named below. A missing column makes the reader indexer throw.
        /// </summary>
        private static List<Models.ValreRelCheckAcc.ValreRelCheckAcc> SetPcData(StringBuilder strSql)
        {
            List<Models.ValreRelCheckAcc.ValreRelCheckAcc> vList = new List<Models.ValreRelCheckAcc.ValreRelCheckAcc>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Models.ValreRelCheckAcc.ValreRelCheckAcc v = new Models.ValreRelCheckAcc.ValreRelCheckAcc();
                    v.PcBillNo = Convert.ToString(reader["PcBillNo"]);
                    v.BillNo = Convert.ToString(reader["BillNo"]);
                    v.ContainerNo = Convert.ToString(reader["ContainerNo"]);
                    v.TruckNo = Convert.ToString(reader["TruckNo"]);
                    v.VoyVegSe = Convert.ToString(reader["VoyVegSe"]);
                    v.FactoryAddr = Convert.ToString(reader["FactoryAddr"]);
                    v.CustomerName = Convert.ToString(reader["CustomerName"]);
                    v.ContactName = Convert.ToString(reader["ContactName"]);
                    v.FeeType = Convert.ToDecimal(reader["FeeType"]);
                    v.FeeType_Ref = Convert.ToString(reader["FeeType_Ref"]);
                    v.ExpDate = Convert.ToString(reader["ExpDate"]);
                    v.CustDate = Convert.ToString(reader["CustDate"]);
                    v.MblNo = Convert.ToString(reader["MblNo"]);
                    v.VoyVeg = Convert.ToString(reader["VoyVeg"]);
                    v.Freight = Convert.ToDecimal(reader["Freight"]);
                    v.Settlement = Convert.ToDecimal(reader["Settlement"]);
                    v.ExtrasFee = Convert.ToDecimal(reader["ExtrasFee"]);
                    v.ExSettleMent = Convert.ToDecimal(reader["ExSettleMent"]);
                    v.SendYardName = Convert.ToString(reader["SendYardName"]);
                    v.DstArea = Convert.ToString(reader["DstArea"]);
                    v.DetiNation = Convert.ToString(reader["DetiNation"]);
                    v.ContainerType = Convert.ToString(reader["ContainerType"]);
                    v.ContainerType_Ref = Convert.ToString(reader["ContainerType_Ref"]);
                    // Like the other decimal fields, ContainerQty cannot be DBNull without the
                    // conversion throwing.
                    v.ContainerQty = Convert.ToDecimal(reader["ContainerQty"]);
                    v.UserCode = Convert.ToString(reader["UserCode"]);
                    v.GId = Convert.ToString(reader["GId"]);
                    v.WTDW = Convert.ToString(reader["WTDW"]);
                    vList.Add(v);
                }
                reader.Close();
            }
            return vList;
        }
    }
}
