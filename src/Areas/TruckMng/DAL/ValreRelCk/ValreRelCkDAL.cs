/*
 * Reads outbound bill heads from tValreRelCkHead and their lines from tValreRelCkBody. Each list
 * method appends an optional raw WHERE fragment to a fixed SELECT. It passes the text to a private
 * mapper that runs it on the default Enterprise Library database and copies every row into a
 * model. GetHeadDataByBillNo builds the condition for one bill number itself and goes through
 * GetDataList.
 */
using CalbeRo.Areas.TruckMng.Models.ValreRelCk;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelCk
{
    public class ValreRelCkDAL
    {
        #region 获取出库单列表

        /// <summary>
        /// Only a null or empty condition skips the WHERE clause. No ORDER BY is added, so row
        /// order is whatever the database returns.
        /// </summary>
        public static List<ValreRelCkHead> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(" from tValreRelCkHead  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        private static List<ValreRelCkHead> SetData(StringBuilder strSql)
        {
            List<ValreRelCkHead> list = new List<ValreRelCkHead>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelCkHead model = new ValreRelCkHead();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    // LrDate is the only guarded column; a NULL leaves the model's own value in
                    // place.
                    if (dr["LrDate"] != DBNull.Value)
                        model.LrDate = Convert.ToDateTime(dr["LrDate"]);
                    model.UserCode = Convert.ToString(dr["UserCode"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region 获取出库单

        public static ValreRelCkHead GetHeadDataByBillNo(string billno)
        {
            ValreRelCkHead model = null;
            // Doubling every single quote keeps the bill number inside the quoted literal: A'1
            // becomes BillNo='A''1'. A null bill number becomes BillNo=''.
            List<ValreRelCkHead> list = GetDataList(" BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "'");
            if (list.Count > 0) model = list[0];
            // No match yields a new empty head instead of null, so callers can always read its
            // properties.
            if (model == null)
            {
                model = new ValreRelCkHead();
            }
            return model;
        }

        #endregion

        #region 获取出库单明细列表

        public static List<ValreRelCkBody> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,WlCode,CwCode,PluCode,");
            // Takes BarCode from tMsTruckPlu for the line's PluCode. When no cargo row matches,
            // the result is NULL and reads back as an empty string.
            strSql.Append("(select BarCode from tMsTruckPlu where PluCode=tValreRelCkBody.PluCode) as PluCode_Ref");
            strSql.Append(",PluName,Spec,Weight,Volume,Unit,PcNo,CkCount");
            strSql.Append(",Remark");
            strSql.Append(" from tValreRelCkBody  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }

        private static List<ValreRelCkBody> SetBodyData(StringBuilder strSql)
        {
            List<ValreRelCkBody> list = new List<ValreRelCkBody>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelCkBody model = new ValreRelCkBody();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    // SerialNo, Weight and CkCount are converted without a DBNull check. A NULL in
                    // any of them makes Convert.ToDecimal throw, and the whole list fails.
                    model.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    model.WlCode = Convert.ToString(dr["WlCode"]);
                    model.CwCode = Convert.ToString(dr["CwCode"]);
                    model.PluCode = Convert.ToString(dr["PluCode"]);
                    model.PluCode_Ref = Convert.ToString(dr["PluCode_Ref"]);
                    model.PluName = Convert.ToString(dr["PluName"]);
                    model.Spec = Convert.ToString(dr["Spec"]);
                    model.Weight = Convert.ToDecimal(dr["Weight"]);
                    model.Volume = Convert.ToString(dr["Volume"]);
                    model.Unit = Convert.ToString(dr["Unit"]);
                    model.PcNo = Convert.ToString(dr["PcNo"]);
                    model.CkCount = Convert.ToDecimal(dr["CkCount"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        #endregion
    }
}
