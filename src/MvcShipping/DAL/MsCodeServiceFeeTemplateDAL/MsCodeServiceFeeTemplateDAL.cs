/*
 * Reads and writes service-fee templates: header rows from code_servcie_fee_template and their
 * detail rows from code_service_fee_templatedetail, each mapped field by field into model objects.
 * Read methods build SELECT text, append a caller-supplied WHERE fragment as-is, and pass the text
 * to a private mapper that opens a reader on the configured default database. SaveDetail and
 * DeleteDetail each open their own connection and run all their statements in one transaction,
 * reporting the outcome in a DBResult instead of throwing. GetBodyListtran reads detail rows
 * inside a transaction the caller already holds. GetRangDAStr builds a visibility predicate from
 * the user's authority row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using System.Data.Common;

namespace CalbeRo.MvcShipping.DAL.MsCodeServiceFeeTemplateDAL
{
    public class MsCodeServiceFeeTemplateDAL
    {
        /// <summary>
        /// Returns every header row matching strCondition, a raw SQL predicate given without the
        /// WHERE keyword; a null or empty condition returns all rows. The result is ordered either
        /// by the sort helper's output or by a fixed default.
        /// </summary>
        public static List<MsCodeServiceFeeTemplate> GetDataList(string strCondition,string userid, string usercode, string orgcode,string sort=null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,OPTYPE,CORPID,CUSTOMERNAME,[NAME],[DESCRIPTION],CREATEUSER");
            // EnumValueID is matched to the row's own OpType, giving one display name per header
            // row, and only names with LangId 0 are considered; when no enum row matches, the
            // column is null and ends up as an empty string after mapping.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96005 and EnumValueID=code_servcie_fee_template.OpType) as OpTyperef");
            strSql.Append(" from code_servcie_fee_template  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is appended verbatim, so it must be valid SQL over this table's
                // columns; for example "OPTYPE='1'" produces "... where OPTYPE='1' order by ...".
                strSql.Append(" where " + strCondition);
            }
            // When the sort helper yields nothing, rows fall back to OPTYPE order and then
            // CUSTOMERNAME order.
            string strSortStr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortStr))
            {
                strSql.Append(" order by "+ strSortStr);
            }
            else
            {
                strSql.Append(" order by OPTYPE,CUSTOMERNAME");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Runs the same header query without ordering and returns the first row read. When several
        /// rows match, which one comes first is up to the database. When nothing matches, a new
        /// model is returned rather than null, so a null check never detects a miss.
        /// </summary>
        public static MsCodeServiceFeeTemplate GetData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,OPTYPE,CORPID,CUSTOMERNAME,[NAME],[DESCRIPTION],CREATEUSER");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96005 and EnumValueID=code_servcie_fee_template.OpType) as OpTyperef");
            strSql.Append(" from code_servcie_fee_template  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }
            List<MsCodeServiceFeeTemplate> li = SetData(strSql);
            if (li.Count > 0)
                return li[0];
            else
                return new MsCodeServiceFeeTemplate();
        }

        /// <summary>
        /// Executes the text against the default database and builds one model per row.
        /// Convert.ToString turns DBNull into an empty string, so null columns arrive as "" rather
        /// than null. Every column name read here must exist in the SELECT list, including the
        /// OpTyperef alias.
        /// </summary>
        private static List<MsCodeServiceFeeTemplate> SetData(StringBuilder strSql)
        {
            List<MsCodeServiceFeeTemplate> li = new List<MsCodeServiceFeeTemplate>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCodeServiceFeeTemplate entities = new MsCodeServiceFeeTemplate();
                    entities.GID = Convert.ToString(reader["GID"]);
                    entities.OPTYPE = Convert.ToString(reader["OPTYPE"]);
                    entities.OPTYPEREF = Convert.ToString(reader["OpTyperef"]);
                    entities.CORPID = Convert.ToString(reader["CORPID"]);
                    entities.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    entities.NAME = Convert.ToString(reader["NAME"]);
                    entities.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    entities.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    li.Add(entities);
                }
                reader.Close();
            }
            return li;
        }
        /// <summary>
        /// strCondition must not be null because Trim is called on it; an empty or whitespace-only
        /// string returns every detail row. The SERVICENAME subquery matches code_op_service on the
        /// row's OPField and on the OPTYPE of its owning header, found through TEMPLATEID. The top
        /// 1 picks a single header when several share a GID.
        /// </summary>
        public static List<MsCodeServiceFeeTemplateDetail> GetBodyList(string strCondition)
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,TEMPLATEID,OPField");
            strSql.Append(",FEENAME,CUSTOMERNAME,CLIENT,UNIT,CURRENCY,UNITPRICE,TAXRATE");
            strSql.Append(",CustomerType");
            strSql.Append(",(select SERVICENAME from code_op_service where  OPField=code_service_fee_templatedetail.OPField and OPTYPE=(select top 1 OPTYPE from code_servcie_fee_template where GID=code_service_fee_templatedetail.TEMPLATEID)) as SERVICENAME");
            strSql.Append(",REMARK,SORT,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FEETYPE,EXCHANGERATE");
            strSql.Append(" from code_service_fee_templatedetail  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where "+strCondition);
            }
            return SetBodyData(strSql);
        }

        /// <summary>
        /// Numeric columns are assigned only when they are not DBNull, so a null leaves the model
        /// property at its default. Convert.ToInt16 throws OverflowException for CLIENT, SORT or
        /// FEETYPE values outside -32768..32767, and that exception ends the whole read.
        /// </summary>
        private static List<MsCodeServiceFeeTemplateDetail> SetBodyData(StringBuilder strSql)
        {
            List<MsCodeServiceFeeTemplateDetail> li = new List<MsCodeServiceFeeTemplateDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCodeServiceFeeTemplateDetail entities = new MsCodeServiceFeeTemplateDetail();
                    entities.GID = Convert.ToString(reader["GID"]);
                    entities.TemplateID = Convert.ToString(reader["TEMPLATEID"]);
                    entities.FeeName = Convert.ToString(reader["FEENAME"]);
                    entities.CustomerName = Convert.ToString(reader["CUSTOMERNAME"]);
                    entities.SERVICENAME = Convert.ToString(reader["SERVICENAME"]);
                    entities.OPField = Convert.ToString(reader["OPField"]);
                    if (reader["CLIENT"] != DBNull.Value)
                        entities.Client = Convert.ToInt16(reader["CLIENT"]);
                    entities.CustomerType = Convert.ToString(reader["CustomerType"]);

                    entities.Unit = Convert.ToString(reader["UNIT"]);
                    if (reader["UNITPRICE"] != DBNull.Value)
                        entities.UnitPrice = Convert.ToDecimal(reader["UNITPRICE"]);
                    if (reader["TAXRATE"] != DBNull.Value)
                        entities.TAXRATE = Convert.ToDecimal(reader["TAXRATE"]);
                    if (reader["SORT"] != DBNull.Value)
                        entities.Sort = Convert.ToInt16(reader["SORT"]);
                    if (reader["FeeType"] != DBNull.Value)
                        entities.FeeType = Convert.ToInt16(reader["FeeType"]);
                    entities.Currency = Convert.ToString(reader["CURRENCY"]);
                    if (reader["EXCHANGERATE"] != DBNull.Value)
                        entities.ExchangeRate = Convert.ToDecimal(reader["EXCHANGERATE"]);
                    entities.CreateUser = Convert.ToString(reader["CreateUser"]);
                    entities.ModifiedUser = Convert.ToString(reader["ModifiedUser"]);
                    entities.Remark = Convert.ToString(reader["Remark"]);
                    li.Add(entities);
                }
                reader.Close();
            }
            return li;
        }
        /// <summary>
        /// Runs the same query as GetBodyList but on the caller's db and transaction, so it sees
        /// rows that transaction has written and not yet committed. The caller owns both objects
        /// and must commit or roll back; nothing here closes the connection.
        /// </summary>
        public static List<MsCodeServiceFeeTemplateDetail> GetBodyListtran(string strCondition,Database db,DbTransaction tran)
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,TEMPLATEID,OPField");
            strSql.Append(",FEENAME,CUSTOMERNAME,CLIENT,UNIT,CURRENCY,UNITPRICE,TAXRATE");
            strSql.Append(",CustomerType");
            strSql.Append(",(select SERVICENAME from code_op_service where  OPField=code_service_fee_templatedetail.OPField and OPTYPE=(select top 1 OPTYPE from code_servcie_fee_template where GID=code_service_fee_templatedetail.TEMPLATEID)) as SERVICENAME");
            strSql.Append(",REMARK,SORT,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FEETYPE,EXCHANGERATE");
            strSql.Append(" from code_service_fee_templatedetail  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where "+strCondition);
            }
            return SetBodyDataTran(strSql,db,tran);
        }

        /// <summary>
        /// The mapping mirrors SetBodyData field for field; a change to one mapper must be copied
        /// to the other, or the two read paths will return different models.
        /// </summary>
        private static List<MsCodeServiceFeeTemplateDetail> SetBodyDataTran(StringBuilder strSql, Database db, DbTransaction tran)
        {
            List<MsCodeServiceFeeTemplateDetail> li = new List<MsCodeServiceFeeTemplateDetail>();
            using (IDataReader reader = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCodeServiceFeeTemplateDetail entities = new MsCodeServiceFeeTemplateDetail();
                    entities.GID = Convert.ToString(reader["GID"]);
                    entities.TemplateID = Convert.ToString(reader["TEMPLATEID"]);
                    entities.FeeName = Convert.ToString(reader["FEENAME"]);
                    entities.CustomerName = Convert.ToString(reader["CUSTOMERNAME"]);
                    entities.SERVICENAME = Convert.ToString(reader["SERVICENAME"]);
                    entities.OPField = Convert.ToString(reader["OPField"]);
                    if (reader["CLIENT"] != DBNull.Value)
                        entities.Client = Convert.ToInt16(reader["CLIENT"]);
                    entities.CustomerType = Convert.ToString(reader["CustomerType"]); 
                    entities.Unit = Convert.ToString(reader["UNIT"]);
                    if (reader["UNITPRICE"] != DBNull.Value)
                        entities.UnitPrice = Convert.ToDecimal(reader["UNITPRICE"]);
                    if (reader["TAXRATE"] != DBNull.Value)
                        entities.TAXRATE = Convert.ToDecimal(reader["TAXRATE"]);
                    if (reader["SORT"] != DBNull.Value)
                        entities.Sort = Convert.ToInt16(reader["SORT"]);
                    if (reader["FeeType"] != DBNull.Value)
                        entities.FeeType = Convert.ToInt16(reader["FeeType"]);
                    entities.Currency = Convert.ToString(reader["CURRENCY"]);
                    if (reader["EXCHANGERATE"] != DBNull.Value)
                        entities.ExchangeRate = Convert.ToDecimal(reader["EXCHANGERATE"]);
                    entities.CreateUser = Convert.ToString(reader["CreateUser"]);
                    entities.ModifiedUser = Convert.ToString(reader["ModifiedUser"]);
                    entities.Remark = Convert.ToString(reader["Remark"]);
                    li.Add(entities);
                }
                reader.Close();
            }
            return li;
        }
        /// <summary>
        /// Saves detail rows for headData in one transaction. A row whose TemplateID is empty or
        /// "*" is inserted under headData.GID; any other row updates the existing row with the same
        /// GID. For example, a row with GID g1 and TemplateID "*" is inserted with TEMPLATEID set
        /// to the header's GID, while a row with TemplateID t7 rewrites row g1's fields. A null
        /// bodyList commits an empty transaction and reports success.
        /// </summary>
        public static DBResult SaveDetail(MsCodeServiceFeeTemplate headData, List<MsCodeServiceFeeTemplateDetail> bodyList)
        {
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction trans = cn.BeginTransaction();
                try
                {
                    // Both commands are built once and reused for every row. Their parameters are
                    // cleared before each row, so values from the previous row never carry over.
                    DbCommand cmdbody = db.GetSqlStringCommand("insert into code_service_fee_templatedetail (GID, TEMPLATEID,FEENAME,CUSTOMERNAME,OPField,CustomerType,UNIT,CURRENCY,UNITPRICE,\r\n                               REMARK,SORT,CREATEUSER,MODIFIEDUSER,FEETYPE,EXCHANGERATE,TAXRATE) \r\n                                   values (@GID, @TEMPLATEID,@FEENAME,@CUSTOMERNAME,@OPField,@CustomerType,@UNIT,@CURRENCY,@UNITPRICE,\r\n                               @REMARK,@SORT,@CREATEUSER,@MODIFIEDUSER,@FEETYPE,@EXCHANGERATE,@TAXRATE) ");
                    DbCommand cmdbodyedit = db.GetSqlStringCommand("update code_service_fee_templatedetail set FEENAME=@FEENAME,CUSTOMERNAME=@CUSTOMERNAME,OPField=@OPField,CustomerType=@CustomerType\r\n                              ,UNIT=@UNIT,CURRENCY=@CURRENCY,UNITPRICE=@UNITPRICE,REMARK=@REMARK,SORT=@SORT,MODIFIEDUSER=@MODIFIEDUSER,FEETYPE=@FEETYPE\r\n                               ,EXCHANGERATE=@EXCHANGERATE,TAXRATE=@TAXRATE where GID=@GID ");
                    if (bodyList != null)
                    {
                        foreach (MsCodeServiceFeeTemplateDetail o in bodyList)
                        {
                            // A null TemplateID fails both comparisons, so such a row takes the
                            // update path.
                            if (o.TemplateID == string.Empty || o.TemplateID == "*")
                            {
                                cmdbody.Parameters.Clear();
                                db.AddInParameter(cmdbody, "@GID", DbType.String, o.GID);
                                db.AddInParameter(cmdbody, "@TEMPLATEID", DbType.String, headData.GID);
                                db.AddInParameter(cmdbody, "@FEENAME", DbType.String, o.FeeName);
                                db.AddInParameter(cmdbody, "@CUSTOMERNAME", DbType.String, o.CustomerName);
                                db.AddInParameter(cmdbody, "@OPField", DbType.String, o.OPField);
                                db.AddInParameter(cmdbody, "@CustomerType", DbType.String, o.CustomerType);
                                db.AddInParameter(cmdbody, "@UNIT", DbType.String, o.Unit);
                                db.AddInParameter(cmdbody, "@CURRENCY", DbType.String, o.Currency);
                                db.AddInParameter(cmdbody, "@UNITPRICE", DbType.Decimal, o.UnitPrice);
                                db.AddInParameter(cmdbody, "@REMARK", DbType.String, o.Remark);
                                db.AddInParameter(cmdbody, "@SORT", DbType.Int32, o.Sort);
                                db.AddInParameter(cmdbody, "@CREATEUSER", DbType.String, o.CreateUser);
                                db.AddInParameter(cmdbody, "@MODIFIEDUSER", DbType.String, o.ModifiedUser);
                                db.AddInParameter(cmdbody, "@FEETYPE", DbType.Int32, o.FeeType);
                                db.AddInParameter(cmdbody, "@EXCHANGERATE", DbType.Decimal, o.ExchangeRate);
                                //写入税率
                                db.AddInParameter(cmdbody, "@TAXRATE", DbType.Decimal, o.TAXRATE);
                                db.ExecuteNonQuery(cmdbody, trans);
                            }
                            else
                            {
                                // The update leaves TEMPLATEID and CREATEUSER untouched, so a row
                                // keeps its owning header and creator. An update whose GID matches
                                // no row changes nothing and raises no error.
                                cmdbodyedit.Parameters.Clear();
                                db.AddInParameter(cmdbodyedit, "@GID", DbType.String, o.GID);
                                db.AddInParameter(cmdbodyedit, "@FEENAME", DbType.String, o.FeeName);
                                db.AddInParameter(cmdbodyedit, "@CUSTOMERNAME", DbType.String, o.CustomerName);
                                db.AddInParameter(cmdbodyedit, "@OPField", DbType.String, o.OPField);
                                db.AddInParameter(cmdbodyedit, "@CustomerType", DbType.String, o.CustomerType);
                                db.AddInParameter(cmdbodyedit, "@UNIT", DbType.String, o.Unit);
                                db.AddInParameter(cmdbodyedit, "@CURRENCY", DbType.String, o.Currency);
                                db.AddInParameter(cmdbodyedit, "@UNITPRICE", DbType.Decimal, o.UnitPrice);
                                db.AddInParameter(cmdbodyedit, "@REMARK", DbType.String, o.Remark);
                                db.AddInParameter(cmdbodyedit, "@SORT", DbType.Int32, o.Sort);
                                db.AddInParameter(cmdbodyedit, "@MODIFIEDUSER", DbType.String, o.ModifiedUser);
                                db.AddInParameter(cmdbodyedit, "@FEETYPE", DbType.Int32, o.FeeType);
                                db.AddInParameter(cmdbodyedit, "@EXCHANGERATE", DbType.Decimal, o.ExchangeRate);
                                //更新税率
                                db.AddInParameter(cmdbodyedit, "@TAXRATE", DbType.Decimal, o.TAXRATE);
                                db.ExecuteNonQuery(cmdbodyedit, trans);
                            }
                        }
                    }
                    // The commit runs only after every row has succeeded. An exception from any
                    // row jumps to the catch and rolls back all rows, so a save is all or nothing.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // The exception is swallowed, and the caller sees only Success set to false
                    // and a fixed message.
                    trans.Rollback();
                    Result.Success = false;
                    Result.Message = "保存出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            // This point is reached only after a commit, because the catch returns early.
            Result.Success = true;
            Result.Message = "保存成功";
            return Result;
        }
        /// <summary>
        /// Removes, in one transaction, every detail row whose TEMPLATEID equals headData.GID; the
        /// header row itself is not touched. When no rows match, the delete still commits and
        /// reports success.
        /// </summary>
        public static DBResult DeleteDetail(MsCodeServiceFeeTemplate headData)
        {
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction trans = cn.BeginTransaction();
                try
                {
                    DbCommand cmdbody = db.GetSqlStringCommand("delete from code_service_fee_templatedetail where TEMPLATEID=@TEMPLATEID");
                    db.AddInParameter(cmdbody, "@TEMPLATEID", DbType.String, headData.GID);
                    db.ExecuteNonQuery(cmdbody, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    Result.Success = false;
                    Result.Message = "删除出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "保存成功";
            return Result;
        }
        /// <summary>
        /// Returns a SQL predicate over a table aliased S, for the caller to splice into its own
        /// query. Only the VISIBLERANGE value from the user's first authority row for
        /// 'modOpApplyService' decides its shape.
        /// </summary>
        public static string GetRangDAStr(string tb,string userid,string username, string companyid)
        {
            string visiblerangStr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modOpApplyService' and USERID=@USERID and ISDELETE=0");
            // These defaults apply when the user has no matching authority row, so such a user
            // gets the same filter as VISIBLERANGE "4".
            string visiblerang="4";
            string operaterang="4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdrange = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmdrange, "@USERID", DbType.String, userid);
            using (IDataReader reader = db.ExecuteReader(cmdrange))
            {
                while (reader.Read())
                {
                    visiblerang= Convert.ToString(reader["VISIBLERANGE"]);
                    operaterang = Convert.ToString(reader["OPERATERANGE"]);
                    // Only the first row is read; any further rows are ignored.
                    break;
                }
                reader.Close();
            }
            // Single quotes are doubled because these values are placed into the SQL text as
            // quoted literals; for example, O'Neil becomes 'O''Neil'. A null value is concatenated
            // as an empty string.
            string safeUserName = username == null ? null : username.Replace("'", "''");
            string safeCompanyId = companyid == null ? null : companyid.Replace("'", "''");
            // The branches compare string values exactly, so a value such as " 4" or an unlisted
            // code matches no branch, and an empty string is returned.
            if (visiblerang == "4")// Person
            {
                visiblerangStr = "S.OP='" + safeUserName + "'";
            }
            else if (visiblerang == "3")// Company的所有个人
            {
                // This range yields the same predicate as the branch above.
                visiblerangStr = "S.OP='" + safeUserName + "'";
            }
            else if (visiblerang == "2")// Dep
            {
                RangeDA Range = new RangeDA();
                // The department name comes from RangeDA for this user. The filter keeps rows
                // whose OP equals the show name of a user who is linked to companyid and also
                // belongs to that department.
                string DepName = Range.GetDEPTNAME(userid);
                string safeDepName = DepName == null ? null : DepName.Replace("'", "''");
                visiblerangStr = " S.OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + safeCompanyId + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + safeDepName + "'))";
            }
            else if (visiblerang == "1")// CompanyAll
            {
                visiblerangStr = " S.OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + safeCompanyId + "')) ";//CompanyAll：users in same factory
            }
            else if (visiblerang == "0")// All
            {
                // The always-true predicate lets the caller splice the result in unchanged while
                // filtering nothing.
                visiblerangStr = " 1=1 ";
            }
            return visiblerangStr;
        }
    }
}
