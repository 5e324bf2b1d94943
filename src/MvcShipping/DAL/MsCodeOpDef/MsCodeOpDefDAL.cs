/*
 * Reads CODE_OPDEF rows for one company, deletes them by GID, and lists a table's column names
 * from INFORMATION_SCHEMA. GetDataList builds the SELECT text with the company filter and an
 * ordering, then hands it to SetData, which runs it on the default Enterprise Library database and
 * maps each row. GetData reuses that path and falls back to a blank record. GetFieldList takes the
 * same build-then-map route through SetFieldData. DeleteDetail runs all its deletes in one
 * transaction and reports the result in a DBResult rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsCodeOpDef;
using CalbeRo.MvcShipping.Models.MsCodeDuiTemplate;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsCodeOpDef
{
    public class MsCodeOpDefDAL
    {

        /// <summary>
        /// 查询代码定义列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<CodeOpDef> GetDataList(string strCondition, string companyid,string sort =null)
        {
            // The company filter is always added. Single quotes in the id are doubled so they stay
            // inside the literal. A null id becomes an empty string, so only rows with an empty
            // CORPID match.
            string strAdd = " CORPID='" + (companyid ?? "").Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(strAdd))
            {
                // The caller's condition is wrapped in parentheses so an OR inside it stays under
                // the company filter: "BSTYPE='A' or BSTYPE='B'" becomes "(BSTYPE='A' or
                // BSTYPE='B') and CORPID='x'".
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = "(" + strCondition + ") and " + strAdd;
                }
                else
                {
                    strCondition = strAdd;
                }
            }
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,CORPID,BSTYPE,FIELDNAME,FIELDTYPE,DEFVALUE,REMARKS");
            strSql.Append(" from CODE_OPDEF  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                // When the sort argument yields no sort text, rows are ordered by BSTYPE and then
                // FIELDNAME.
                strSql.Append(" order by BSTYPE,FIELDNAME");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 查询单个代码定义
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static CodeOpDef GetData(string condition, string companyid)
        {
            // Never returns null. The first row of the ordered list wins and any further matches
            // are ignored. When nothing matches, a new CodeOpDef is returned with only CORPID
            // filled in.
            CodeOpDef dataInfo = null;
            List<CodeOpDef> dataList = GetDataList(condition, companyid);
            if (dataList.Count > 0) dataInfo = dataList[0];
            if (dataInfo == null)
            {
                dataInfo = new CodeOpDef();
                dataInfo.CORPID = companyid;
            }
            return dataInfo;
        }


        /// <summary>
        /// 对象赋值
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<CodeOpDef> SetData(StringBuilder strSql)
        {
            List<CodeOpDef> lists = new List<CodeOpDef>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CodeOpDef codeOpDef = new CodeOpDef();
                    // Convert.ToString turns a DBNull column into an empty string, so every mapped
                    // text property is non-null.
                    codeOpDef.GID = Convert.ToString(dr["GID"]);
                    codeOpDef.BSTYPE = Convert.ToString(dr["BSTYPE"]);
                    codeOpDef.FIELDNAME = Convert.ToString(dr["FIELDNAME"]);
                    codeOpDef.FIELDTYPE = Convert.ToString(dr["FIELDTYPE"]);
                    codeOpDef.DEFVALUE = Convert.ToString(dr["DEFVALUE"]);
                    codeOpDef.CORPID = Convert.ToString(dr["CORPID"]);
                    codeOpDef.REMARKS = Convert.ToString(dr["REMARKS"]);
                    // DEFVALUE is copied into one type-specific property only when FIELDTYPE is
                    // exactly "STR", "DATE" or "BOOL". The match is case-sensitive, so "str" or
                    // any other type leaves all three unset and only DEFVALUE holds the value.
                    if (codeOpDef.FIELDTYPE == "STR")
                    {
                        codeOpDef.DEFVALUESTR = codeOpDef.DEFVALUE;
                    }
                    if (codeOpDef.FIELDTYPE == "DATE")
                    {
                        codeOpDef.DEFVALUESTRDATE = codeOpDef.DEFVALUE;
                    }
                    if (codeOpDef.FIELDTYPE == "BOOL")
                    {
                        codeOpDef.DEFVALUESTRBOOL = codeOpDef.DEFVALUE;
                    }
                    lists.Add(codeOpDef);
                }
                dr.Close();
            }
            return lists;
        }


        /// <summary>
        /// 查询对照模板字段名称列表
        /// </summary>
        /// <param name="bstable"></param>
        /// <returns></returns>
        public static List<CodeDuiFeeName> GetFieldList(string bstable)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // The table name is compared as a literal with its quotes doubled. An unknown or null
            // name matches nothing and gives an empty list. There is no schema filter, so a table
            // name found in several schemas returns the columns of each.
            strSql.Append(@"SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.columns WHERE TABLE_NAME='" + (bstable ?? "").Replace("'", "''") + "'");
            return SetFieldData(strSql);
        }

        private static List<CodeDuiFeeName> SetFieldData(StringBuilder strSql)
        {
            List<CodeDuiFeeName> lists = new List<CodeDuiFeeName>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CodeDuiFeeName codeDui = new CodeDuiFeeName();
                    codeDui.FieldName = Convert.ToString(dr["COLUMN_NAME"]);
                    lists.Add(codeDui);
                }
                dr.Close();
            }
            return lists;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeleteDetail(List<CodeOpDef> headData)
        {
            DBResult dbr = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // All deletes share this transaction, so either every listed GID is removed or, on
                // any exception, none are. The exception is caught and reported only through the
                // DBResult message.
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // A null or empty list commits an empty transaction and is reported as
                    // success.
                    if (headData != null)
                    {
                        foreach (CodeOpDef detail in headData)
                        {
                            DbCommand command;
                            // Each GID is bound as a parameter. A GID with no matching row deletes
                            // nothing and is not treated as an error.
                            command = db.GetSqlStringCommand("delete from CODE_OPDEF where GID=@GID");
                            db.AddInParameter(command, "@GID", DbType.String, detail.GID);
                            db.ExecuteNonQuery(command, trans);
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbr.Success = false;
                    dbr.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbr;
                }
            }
            dbr.Success = true;
            dbr.Message = "删除成功";
            return dbr;
        }
    }
}
