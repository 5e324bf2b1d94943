/*
 * Reads bill headers and their detail lines from tValreRelRkHead and tValreRelRkBody into model
 * lists. Each public method builds a SELECT text and appends the caller's condition as a raw where
 * clause. It then passes the text to a private mapper, which runs it against the default
 * configured database and copies each row into a model. GetHeadDataByBillNo builds on GetDataList
 * to look up a single bill. No state is kept between calls, and each query opens its own reader.
 */
using CalbeRo.Areas.TruckMng.Models.ValreRelRk;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelRk
{
    public class ValreRelRkDAL
    {
        #region 获取入库记录服务管理单列表

        /// <summary>
        /// strCondition is inserted verbatim after "where", so it must be valid SQL over
        /// tValreRelRkHead columns; a null or empty condition returns every header row.
        /// </summary>
        public static List<ValreRelRkHead> GetDataList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,TimeMark,YwBillNo");
            strSql.Append(",YwType,");
            // Correlated lookup of the display name for YwType from the enum table; when no enum
            // row matches, the column comes back null and the mapper turns it into an empty
            // string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99008 and EnumValueID=tValreRelRkHead.YwType) as YwType_Ref");
            strSql.Append(",EtpCode,EtpName,OrgCode,OrgName,RkCount,Remark");
            strSql.Append(" from tValreRelRkHead  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        private static List<ValreRelRkHead> SetData(StringBuilder strSql)
        {
            List<ValreRelRkHead> list = new List<ValreRelRkHead>();
            // CreateDatabase with no argument uses the default database named in the application
            // configuration.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelRkHead model = new ValreRelRkHead();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    // Dates stay at their model defaults when the column is null, since
                    // Convert.ToDateTime does not accept DBNull.
                    if (dr["LrDate"] != DBNull.Value)
                        model.LrDate = Convert.ToDateTime(dr["LrDate"]);
                    if (dr["JzDate"] != DBNull.Value)
                        model.JzDate = Convert.ToDateTime(dr["JzDate"]);
                    model.UserCode = Convert.ToString(dr["UserCode"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    // TimeMark and RkCount are converted without a null check, so
                    // Convert.ToDecimal expects a value in every row; string columns need no check
                    // because Convert.ToString turns DBNull into an empty string.
                    model.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    model.YwBillNo = Convert.ToString(dr["YwBillNo"]);
                    model.YwType = Convert.ToString(dr["YwType"]);
                    model.YwType_Ref = Convert.ToString(dr["YwType_Ref"]);
                    model.EtpCode = Convert.ToString(dr["EtpCode"]);
                    model.EtpName = Convert.ToString(dr["EtpName"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.RkCount = Convert.ToDecimal(dr["RkCount"]);
                    model.Remark = Convert.ToString(dr["Remark"]);

                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region 获取入库记录服务管理单

        public static ValreRelRkHead GetHeadDataByBillNo(string billno)
        {
            ValreRelRkHead model = null;
            // Doubles single quotes so the bill number stays a literal, e.g. A'1 becomes
            // BillNo='A''1'; null is treated as an empty string. Only the first matching row is
            // used.
            List<ValreRelRkHead> list = GetDataList(" BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "'");
            if (list.Count > 0) model = list[0];
            // A missing bill yields an empty model rather than null, so callers test a field such
            // as BillNo instead of checking for null.
            if (model == null)
            {
                model = new ValreRelRkHead();
            }
            return model;
        }

        #endregion

        #region 获取入库记录服务管理单明细列表

        public static List<ValreRelRkBody> GetBodyList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,WlCode,CwCode,PluCode,");
            // Fetches the bar code for the line's PluCode from tMsTruckPlu; lines with no matching
            // entry get an empty PluCode_Ref.
            strSql.Append("(select BarCode from tMsTruckPlu where PluCode=tValreRelRkBody.PluCode) as PluCode_Ref");
            strSql.Append(",PluName,Spec,Weight,Volume,Unit,PcNo,RkCount");
            strSql.Append(",Remark");
            strSql.Append(" from tValreRelRkBody  ");
            // Unlike GetDataList, the condition is trimmed before the test, so it must not be
            // null; a whitespace-only condition returns every detail line.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }

        private static List<ValreRelRkBody> SetBodyData(StringBuilder strSql)
        {
            List<ValreRelRkBody> list = new List<ValreRelRkBody>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelRkBody model = new ValreRelRkBody();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    // SerialNo, Weight and RkCount go through Convert.ToDecimal with no null
                    // check, so each row must hold values there, while Volume is read as text.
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
                    model.RkCount = Convert.ToDecimal(dr["RkCount"]);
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
