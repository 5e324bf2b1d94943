/*
 * Reads the stock ledger tMsLsPluAcc for display, adding readable names for the organisation, item
 * and warehouse codes, and supplies the organisation lists used for those codes. GetDataList
 * narrows the caller's condition with the user's data range from MsLsKcDAL.GetRangDAStr. It then
 * builds the query with the requested or default sort and hands it to SetData, which maps each row
 * to a MsLsPluAcc model. GetData is a single-record wrapper over the same path. GetOrgCodeList and
 * GetCkCodeList share one query over vMsTruckOrg.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.MsLsPluAcc;  //MsLsPluAcc

namespace CalbeRo.Areas.TruckMng.DAL.MsLsPluAcc
{
    /// <summary>
    /// 查、判断。。。dbo.tMsLsPluAcc数据层 (库存台账; saving goes through ModelObjectDB)
    /// </summary>
    public class MsLsPluAccDAL
    {
        /// <summary>
        /// 获取 实体列表
        /// </summary>
        /// <param name="strCondition">附加查询条件</param>
        /// <param name="userid">用户id，权限使用</param>
        /// <returns></returns>
        public static List<CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            // The range is computed under the "index" key for this user and organisation. When it
            // is non-empty it is ANDed on without parentheses, so a caller condition "a or b"
            // becomes "a or b and range", which SQL reads as "a or (b and range)"; such conditions
            // need their own brackets.
            string strRang = CalbeRo.Areas.TruckMng.DAL.MsLsKc.MsLsKcDAL.GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("SerialNo,JzDate,UserCode,UserName,TzType,BillNo,OrgCode,");
            // Each _Ref column is a correlated lookup that must find at most one row per code, or
            // SQL Server raises an error; an unmatched code yields NULL, which SetData turns into
            // "".
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsLsPluAcc.OrgCode) as OrgCode_Ref");
            strSql.Append(",PluCode,");
            strSql.Append("(select PluName from tMsTruckPlu where PluCode=tMsLsPluAcc.PluCode) as PluCode_Ref");
            strSql.Append(",CkCode,");
            // The warehouse code is looked up in the same organisation view as OrgCode, so
            // warehouses are rows of vMsTruckOrg.
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsLsPluAcc.CkCode) as CkCode_Ref");
            strSql.Append(",JxFsCount,JxJcCount,Remark");
            strSql.Append(" from tMsLsPluAcc  ");
            // Unlike the range check above, this test also ignores a condition made only of
            // spaces.
            if (strCondition != null && strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // The page sort is translated by DatasetSort.Getsortstring; when that yields nothing,
            // rows come in SerialNo order.
            string pagesort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(pagesort))
            {
                strSql.Append(" order by " + pagesort);
            }
            else
            {
                strSql.Append(" order by SerialNo");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取 实体
        /// </summary>
        public static CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc GetData(string condition, string userid, string usercode, string orgcode)
        {
            // A null sort gives SerialNo order, so the result is the lowest SerialNo within the
            // user's range; when nothing matches, a new empty model is returned, never null.
            List<CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc> list = GetDataList(condition, userid, usercode, orgcode, null);
            if (list.Count > 0)
                return list[0];
            else
                return new CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc();
        }

        private static List<CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc> SetData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc> list = new List<CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc model = new CalbeRo.Areas.TruckMng.Models.MsLsPluAcc.MsLsPluAcc();
                    // SerialNo has no NULL guard, so Convert.ToDecimal throws on a NULL serial
                    // number.
                    model.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    // A date value is formatted as yyyy-MM-dd and its time of day is dropped; a
                    // non-date value is passed through as its plain string, and NULL becomes "".
                    model.JzDate = dr["JzDate"] is DateTime ? ((DateTime)dr["JzDate"]).ToString("yyyy-MM-dd") : Convert.ToString(dr["JzDate"]);
                    model.UserCode = Convert.ToString(dr["UserCode"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.TzType = Convert.ToString(dr["TzType"]);
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgCode_Ref = Convert.ToString(dr["OrgCode_Ref"]);
                    model.PluCode = Convert.ToString(dr["PluCode"]);
                    model.PluCode_Ref = Convert.ToString(dr["PluCode_Ref"]);
                    model.CkCode = Convert.ToString(dr["CkCode"]);
                    model.CkCode_Ref = Convert.ToString(dr["CkCode_Ref"]);
                    // NULL quantities become 0, so the two counts are always numbers.
                    model.JxFsCount = dr["JxFsCount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["JxFsCount"]);
                    model.JxJcCount = dr["JxJcCount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["JxJcCount"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 组织机构
        /// </summary>
        internal static List<MsLsPluAccRefMsTruckOrg> GetOrgCodeList()
        {
            // Organisations and warehouses come from the same unfiltered list, so GetCkCodeList
            // returns identical rows.
            return GetTruckOrgList();
        }

        /// <summary>
        /// 仓库
        /// </summary>
        internal static List<MsLsPluAccRefMsTruckOrg> GetCkCodeList()
        {
            return GetTruckOrgList();
        }

        private static List<MsLsPluAccRefMsTruckOrg> GetTruckOrgList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // The display text is rebuilt with the code in front, e.g. OrgCode 'A' with
            // CodeAndName 'X' gives 'A-X'. The _Ref columns in GetDataList use the view's
            // CodeAndName without this prefix. In SQL Server's default setting a NULL part makes
            // the result NULL, which Convert.ToString then reads as "".
            strSql.Append("       OrgCode,OrgName,OrgCode + '-' + CodeAndName as CodeAndName");
            strSql.Append("  from vMsTruckOrg");
            List<MsLsPluAccRefMsTruckOrg> list = new List<MsLsPluAccRefMsTruckOrg>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsLsPluAccRefMsTruckOrg model = new MsLsPluAccRefMsTruckOrg();
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
    }
}
