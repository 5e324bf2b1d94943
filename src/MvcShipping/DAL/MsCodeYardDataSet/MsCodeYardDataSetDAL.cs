/*
 * Reads and saves a company's rows in the code_yarddata_set table. GetDataList builds a SELECT
 * that always filters on the @COMPANYID parameter, adds an optional caller predicate and an
 * ordering, and pulls a display name for YARDCODE from tSysEnumValue; SetData binds the company
 * id, runs the query and maps each row into a CodeYardDataSet. GetData reuses GetDataList and
 * keeps only the first row. SaveDetail writes a whole list inside one transaction, inserting or
 * updating each row according to its GID, and reports the outcome through a DBResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.YardDataSet;

namespace CalbeRo.MvcShipping.DAL.MsCodeYardDataSet
{
    public class MsCodeYardDataSetDAL
    {
        /// <summary>
        /// 【自营堆场设置主体表】【数据层方法】根据条件获取实体集 
        /// </summary>
        public static List<CodeYardDataSet> GetDataList(string strCondition, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,YARDCODE,YARD,LOGINNAME,PASSWORD,COMPANYID");
            // Correlated subquery that returns the enum name for this row's YARDCODE under LangId
            // 0 and EnumTypeID 97017. When no enum value matches it yields NULL, which SetData's
            // Convert.ToString turns into an empty YARDCODEREF.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97017 and EnumValueID=code_yarddata_set.YARDCODE) as YARDCODEREF");
            // The @COMPANYID placeholder is bound only in SetData, so both methods must keep the
            // same parameter name.
            strSql.Append(" from code_yarddata_set where COMPANYID=@COMPANYID");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is appended verbatim after "and", so it must be a complete
                // predicate over code_yarddata_set columns. A null or empty condition leaves only
                // the company filter.
                strSql.Append(" and " + strCondition);
            }
            // The sort text comes from DatasetSort.Getsortstring. When it is empty, rows fall back
            // to YARDCODE order.
            string orderstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderstring))
            {
                strSql.Append(" order by " + orderstring);
            }
            else
            {
                strSql.Append(" order by YARDCODE");
            }
            return SetData(strSql, companyid);
        }

        /// <summary>
        /// 【自营堆场设置主体表】【数据层方法】根据条件返回单个实体对象
        /// </summary>
        public static CodeYardDataSet GetData(string condition, string companyid)
        {
            CodeYardDataSet CodeYardDataSet = null;
            // A null sort means the default YARDCODE ordering, so the result is the matching row
            // with the lowest YARDCODE.
            List<CodeYardDataSet> lstCodeYardDataSet = GetDataList(condition, companyid, null);
            if (lstCodeYardDataSet.Count > 0)
                CodeYardDataSet = lstCodeYardDataSet[0];
            // Never returns null. When nothing matches, the caller gets a freshly constructed
            // object instead.
            if (CodeYardDataSet == null)
            {
                CodeYardDataSet = new CodeYardDataSet();
            }
            return CodeYardDataSet;
        }
        private static List<CodeYardDataSet> SetData(StringBuilder strSql, string companyid)
        {
            List<CodeYardDataSet> list = new List<CodeYardDataSet>();
            Database db = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // A null companyid is sent as an empty string, so only rows whose COMPANYID is empty
            // can match.
            db.AddInParameter(dbCommand, "@COMPANYID", System.Data.DbType.String, companyid ?? "");
            // The using block disposes the reader even if a column read or conversion throws
            // partway through.
            using (System.Data.IDataReader reader = db.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    CodeYardDataSet model = new CodeYardDataSet();
                    model.GID = Convert.ToString(reader["GID"]);
                    model.YARDCODE = Convert.ToString(reader["YARDCODE"]);
                    model.YARDCODEREF = Convert.ToString(reader["YARDCODEREF"]);
                    model.YARD = Convert.ToString(reader["YARD"]);
                    model.LOGINNAME = Convert.ToString(reader["LOGINNAME"]);
                    model.PASSWORD = Convert.ToString(reader["PASSWORD"]);
                    model.COMPANYID = Convert.ToString(reader["COMPANYID"]);
                    list.Add(model);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 【自营堆场设置主体表】【数据层方法】保存数据
        /// </summary>
        public static DBResult SaveDetail(List<CodeYardDataSet> bodyList, string companyid)
        {
            DBResult resultJson = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                // One transaction spans every row in the list, so the batch is committed as a
                // whole or not at all.
                System.Data.Common.DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    // Both statements are prepared once and reused for every row. Their parameters
                    // are cleared on each pass so names are never added twice.
                    System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand(@"insert into code_yarddata_set (GID,YARDCODE,YARD,LOGINNAME,PASSWORD,COMPANYID) 
                                   values (@GID,@YARDCODE,@YARD,@LOGINNAME,@PASSWORD,@COMPANYID) ");
                    System.Data.Common.DbCommand dbCommand1 = db.GetSqlStringCommand(@"update code_yarddata_set set YARDCODE=@YARDCODE,YARD=@YARD,LOGINNAME=@LOGINNAME,PASSWORD=@PASSWORD,COMPANYID=@COMPANYID where GID=@GID  ");
                    // 保存表身
                    if (bodyList != null)
                    {
                        foreach (CodeYardDataSet body in bodyList)
                        {
                            // A GID of "*" or "" marks an unsaved row, which is inserted under a
                            // new GUID. A null GID is not caught here and goes to the update
                            // branch.
                            if (body.GID == "*" || body.GID == "")//表身未保存状态
                            {
                                dbCommand.Parameters.Clear();
                                db.AddInParameter(dbCommand, "@GID", System.Data.DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(dbCommand, "@YARDCODE", System.Data.DbType.String, body.YARDCODE);
                                db.AddInParameter(dbCommand, "@YARD", System.Data.DbType.String, body.YARD);
                                db.AddInParameter(dbCommand, "@LOGINNAME", System.Data.DbType.String, body.LOGINNAME);
                                db.AddInParameter(dbCommand, "@PASSWORD", System.Data.DbType.String, body.PASSWORD);
                                // Inserts take the company from the method argument, while updates
                                // write the row's own body.COMPANYID.
                                db.AddInParameter(dbCommand, "@COMPANYID", System.Data.DbType.String, companyid);
                                db.ExecuteNonQuery(dbCommand, dbTransaction);
                            }
                            else
                            {
                                dbCommand1.Parameters.Clear();
                                db.AddInParameter(dbCommand1, "@GID", System.Data.DbType.String, body.GID);
                                db.AddInParameter(dbCommand1, "@YARDCODE", System.Data.DbType.String, body.YARDCODE);
                                db.AddInParameter(dbCommand1, "@YARD", System.Data.DbType.String, body.YARD);
                                db.AddInParameter(dbCommand1, "@LOGINNAME", System.Data.DbType.String, body.LOGINNAME);
                                db.AddInParameter(dbCommand1, "@PASSWORD", System.Data.DbType.String, body.PASSWORD);
                                db.AddInParameter(dbCommand1, "@COMPANYID", System.Data.DbType.String, body.COMPANYID);
                                db.ExecuteNonQuery(dbCommand1, dbTransaction);
                            }
                        }
                    }
                    // A null or empty list still commits an empty transaction and is reported as a
                    // success.
                    dbTransaction.Commit();
                }
                catch (Exception)
                {
                    // Any failing row rolls back all earlier rows in the batch. The exception
                    // itself is discarded and only a fixed message is returned.
                    dbTransaction.Rollback();
                    resultJson.Success = false;
                    resultJson.Message = "保存出现错误，请重试或联系系统管理员";
                    return resultJson;
                }
            }
            resultJson.Success = true;
            // The success text is prefixed to whatever Message the new DBResult already holds.
            resultJson.Message = "保存成功" + resultJson.Message;
            return resultJson;
        }

    }
}
