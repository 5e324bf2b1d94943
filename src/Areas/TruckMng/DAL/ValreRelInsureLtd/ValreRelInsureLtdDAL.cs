/*
 * Reads Code and Name rows from tValreRelInsureLtd, optionally filtered by a caller-supplied WHERE
 * fragment, and maps each row to a model object. GetData narrows GetDataList to its first match,
 * and both go through SetData, which opens the default Enterprise Library database and reads the
 * result set into a list.
 */
using Microsoft.VisualBasic;
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using ValreRelInsureLtdModel = CalbeRo.Areas.TruckMng.Models.ValreRelInsureLtd.ValreRelInsureLtd;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelInsureLtd
{
	public class ValreRelInsureLtdDAL
	{
        #region 公用方法
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<ValreRelInsureLtdModel> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("Code,Name");
            strSql.Append(" from tValreRelInsureLtd  ");

            // A null or empty condition returns every row; otherwise the text is appended verbatim
            // after WHERE, so it must be a complete SQL predicate over this table's columns.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        public static ValreRelInsureLtdModel GetData(string condition)
        {
            var list = GetDataList(condition);
            // A miss yields a new model with default property values rather than null, so callers
            // never receive null from this method.
            if (list.Count > 0)
                return list[0];
            else
                return new ValreRelInsureLtdModel();
        }        
        /// <summary>
        /// 设置对象的值
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private  static System.Collections.Generic.List<ValreRelInsureLtdModel> SetData(StringBuilder strSql)
        {
            var list = new System.Collections.Generic.List<ValreRelInsureLtdModel>();
            var context = DatabaseFactory.CreateDatabase();
            using (var reader = context.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    var item = new ValreRelInsureLtdModel();
                    item.Code = Convert.ToString(reader["Code"]);
                    item.Name = Convert.ToString(reader["Name"]);
                    list.Add(item);
                }
                reader.Close();
            }
            return list;
        }
        #endregion
	}
}
