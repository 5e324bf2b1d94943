/*
 * Reads and writes service-expense settings stored in a header table, code_op_service, and two
 * child tables, code_op_service_detail and code_op_service_work, which are linked by OS_ID. Each
 * public Get method builds SQL text, appends the caller's condition after WHERE exactly as given,
 * and passes the text to a private mapper. The mapper opens the default database, reads every row
 * into a model and returns the list. GetDataCtnList also appends up to ten container-label rows
 * from code_ctn_disp as pseudo services. SaveDetail replaces both child tables for one OS_ID in a
 * single transaction by deleting their rows and re-inserting the given lists; it never writes the
 * header row.
 */
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsCodeOpService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.DAL.MsCodeOpServiceDAL
{
    public class MsCodeOpServiceDAL
    {
        /// <summary>
        /// 查询服务开支设定
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<MsCodeOpService> GetDataList(string strCondition) 
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("OS_ID,OPField,CORPID,SERVICENAME,OPTYPE,REMARK,SORT");
            // The subquery turns the OPTYPE code into its display name, looking only at enum type
            // 96005 and language 0. When no enum row matches, OPTYPESTR comes back NULL, and
            // SetData maps that to an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96005 and EnumValueID=code_op_service.OPTYPE) as OPTYPESTR");
            strSql.Append(" from code_op_service  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is pasted in as raw SQL, so it must be a complete predicate over
                // code_op_service columns, such as OS_ID='5'. A null or empty condition returns
                // every row.
                strSql.Append(" where "+strCondition);
            }
            // Rows are ordered by OPTYPE, then SORT, then OPField. GetData depends on this order
            // when it takes the first match.
            strSql.Append(" order by OPTYPE,SORT,OPField");

            return SetData(strSql);
        }

        public static MsCodeOpService GetData(string condition)
        {

            // Returns the first row in OPTYPE/SORT/OPField order. When nothing matches, it returns
            // a new blank model rather than null, so callers can only tell "not found" apart by
            // checking its fields, for example an empty OS_ID.
            List<MsCodeOpService> list = GetDataList(condition);
            if (list.Count > 0) return list[0];
            else
                return new MsCodeOpService();

        }

        private static List<MsCodeOpService> SetData(StringBuilder strSql) 
        {
            List<MsCodeOpService> dataList = new List<MsCodeOpService>();
            // Uses the default database from the Enterprise Library configuration. The using block
            // disposes the reader even if mapping a row throws.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text,strSql.ToString())) 
            {
                while (idr.Read())
                {
                    MsCodeOpService m = new MsCodeOpService();
                    // Convert.ToString turns a NULL column into an empty string, so none of the
                    // string properties set here is ever null.
                    m.OS_ID = Convert.ToString(idr["OS_ID"]);
                    m.OPField = Convert.ToString(idr["OPField"]);
                    m.CORPID = Convert.ToString(idr["CORPID"]);
                    m.SERVICENAME = Convert.ToString(idr["SERVICENAME"]);
                    m.OPTYPE = Convert.ToString(idr["OPTYPE"]);
                    m.OPTYPESTR = Convert.ToString(idr["OPTYPESTR"]);
                    m.REMARK = Convert.ToString(idr["Remark"]);
                    // SORT may be NULL. In that case the model keeps its default value instead of
                    // reaching Convert.ToInt32, which would throw on DBNull.
                    if(idr["SORT"]!=DBNull.Value) m.SORT = Convert.ToInt32(idr["SORT"]);
                    dataList.Add(m);
                }
                idr.Close();
            }
            return dataList;
        }

        public static List<MsCodeOpService> GetDataCtnList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // This branch returns the same seven columns as every UNION branch below. It has no
            // SORT column and uses a constant empty OPTYPESTR, so these rows carry no type name.
            strSql.Append("OS_ID,OPField,CORPID,SERVICENAME,OPTYPE,REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_op_service  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Each UNION branch reads one code_ctn_disp row and emits a pseudo service whose OS_ID
            // and OPField are the tag CNTRn and whose SERVICENAME is column CNTn. If code_ctn_disp
            // is empty, the branches add nothing. UNION also removes identical rows, and without
            // an ORDER BY the database decides the final row order.
            strSql.Append(" UNION SELECT TOP 1");
            strSql.Append("'CNTR1' OS_ID,'CNTR1' OPField,'' CORPID,CNT1 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR2' OS_ID,'CNTR2' OPField,'' CORPID,CNT2 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR3' OS_ID,'CNTR3' OPField,'' CORPID,CNT3 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR4' OS_ID,'CNTR4' OPField,'' CORPID,CNT4 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR5' OS_ID,'CNTR5' OPField,'' CORPID,CNT5 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR6' OS_ID,'CNTR6' OPField,'' CORPID,CNT6 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR7' OS_ID,'CNTR7' OPField,'' CORPID,CNT7 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");


            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR9' OS_ID,'CNTR9' OPField,'' CORPID,CNT9 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR8' OS_ID,'CNTR8' OPField,'' CORPID,CNT8 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            strSql.Append("UNION SELECT TOP 1");
            strSql.Append("'CNTR10' OS_ID,'CNTR10' OPField,'' CORPID,CNT10 SERVICENAME,'' OPTYPE,'' REMARK,'' as OPTYPESTR");
            strSql.Append(" from code_ctn_disp  ");

            return SetCtnData(strSql);      

        }

        private static List<MsCodeOpService> SetCtnData(StringBuilder strSql)
        {
            List<MsCodeOpService> dataList = new List<MsCodeOpService>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    // Rows with an empty SERVICENAME are skipped, so a blank or NULL CNTn column
                    // produces no entry. For example, if only CNT1 and CNT2 are filled, the result
                    // holds the real services plus CNTR1 and CNTR2. A real service with an empty
                    // name is dropped too.
                    if (Convert.ToString(idr["SERVICENAME"]) != "")
                    {
                        MsCodeOpService m = new MsCodeOpService();
                        m.OS_ID = Convert.ToString(idr["OS_ID"]);
                        m.OPField = Convert.ToString(idr["OPField"]);
                        m.CORPID = Convert.ToString(idr["CORPID"]);
                        m.SERVICENAME = Convert.ToString(idr["SERVICENAME"]);
                        m.OPTYPE = Convert.ToString(idr["OPTYPE"]);
                        m.OPTYPESTR = Convert.ToString(idr["OPTYPESTR"]);
                        m.REMARK = Convert.ToString(idr["Remark"]);

                        dataList.Add(m);
                    }
                }
                idr.Close();
            }
            return dataList;
        }

        /// <summary>
        /// 查询服务开支设定
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<MsCodeOpServiceDetail> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("OS_ID,SerialNo,NAME,WORKLOAD,Remark");
            strSql.Append(" from code_op_service_detail  ");
            // Here the condition is trimmed before the check, so it must not be null. A condition
            // made only of spaces returns every detail row. No ORDER BY is added.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            
            return SetBodyData(strSql);
        }

        private static List<MsCodeOpServiceDetail> SetBodyData(StringBuilder strSql)
        {
            List<MsCodeOpServiceDetail> dataList = new List<MsCodeOpServiceDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsCodeOpServiceDetail m = new MsCodeOpServiceDetail();
                    m.OS_ID = Convert.ToString(idr["OS_ID"]);
                    // SerialNo must be non-NULL, because Convert.ToDecimal throws on DBNull.
                    // WORKLOAD below is the only column guarded against NULL.
                    m.SerialNo = Convert.ToDecimal(idr["SerialNo"]);
                    m.NAME = Convert.ToString(idr["NAME"]);
                    if (idr["WORKLOAD"] != DBNull.Value) m.WORKLOAD = Convert.ToDecimal(idr["WORKLOAD"]);
                    m.REMARK = Convert.ToString(idr["Remark"]);
                 
                    dataList.Add(m);
                }
                idr.Close();
            }
            return dataList;
        }

          /// <summary>
          /// Reads workload rows from code_op_service_work into the same detail model, adding
          /// FEENAME. The condition follows the same rules as GetBodyList: raw SQL, not null, and
          /// blank means all rows.
          /// </summary>
          public static List<MsCodeOpServiceDetail> GetWorkList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("OS_ID,SerialNo,NAME,WORKLOAD,FEENAME,Remark");
            strSql.Append(" from code_op_service_work  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            
            return SetworkData(strSql);
        }

        private static List<MsCodeOpServiceDetail> SetworkData(StringBuilder strSql)
        {
            List<MsCodeOpServiceDetail> dataList = new List<MsCodeOpServiceDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    MsCodeOpServiceDetail m = new MsCodeOpServiceDetail();
                    m.OS_ID = Convert.ToString(idr["OS_ID"]);
                    m.SerialNo = Convert.ToDecimal(idr["SerialNo"]);
                    m.NAME = Convert.ToString(idr["NAME"]);
                    if (idr["WORKLOAD"] != DBNull.Value) m.WORKLOAD = Convert.ToDecimal(idr["WORKLOAD"]);
                    m.REMARK = Convert.ToString(idr["Remark"]);
                    m.FEENAME = Convert.ToString(idr["FEENAME"]);
                    dataList.Add(m);
                }
                idr.Close();
            }
            return dataList;
        }
        
        
        /// <summary>
        /// 新增修改保存服务开支
        /// </summary>
        /// <param name="headData">表头信息</param>
        /// <param name="bodyList">表体信息List</param>
        /// <param name="workList">工作量信息List</param>
        /// <returns>DBResult</returns>
        public static DBResult SaveDetail(MsCodeOpService headData, List<MsCodeOpServiceDetail> bodyList,List<MsCodeOpServiceDetail> workList)
        {
            DBResult r = new DBResult();
      
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                // Every delete and insert below runs on this transaction, so they take effect
                // together or not at all.
                DbTransaction dt = dbConnection.BeginTransaction();
                try
                {
                    // Deleting first makes the save a full replacement: after commit, any detail
                    // or work row for this OS_ID that is not in the new lists is gone. A null
                    // OS_ID is sent as an empty string here.
                    DbCommand dc = db.GetSqlStringCommand("delete from code_op_service_detail where OS_ID=@OS_ID");
                    db.AddInParameter(dc, "@OS_ID", DbType.String, headData.OS_ID ?? string.Empty);
                    db.ExecuteNonQuery(dc, dt);

                    DbCommand dc1 = db.GetSqlStringCommand("delete from code_op_service_work where OS_ID=@OS_ID");
                    db.AddInParameter(dc1, "@OS_ID", DbType.String, headData.OS_ID ?? string.Empty);
                    db.ExecuteNonQuery(dc1, dt);

                   
                    // One command is reused for every body row. Its parameters are cleared and
                    // added again on each pass, because adding the same names again without
                    // clearing would leave duplicate parameters on the command.
                    DbCommand cmdNewDetail = db.GetSqlStringCommand(
                           @"insert into code_op_service_detail (OS_ID, SerialNo, NAME,WORKLOAD,REMARK) 
                                   values (@OS_ID, @SerialNo, @NAME,@WORKLOAD,@REMARK) ");
                    

                    // A null bodyList leaves no detail rows for this OS_ID, because the delete
                    // above has already run.
                    if (bodyList != null)
                    {
                        foreach (MsCodeOpServiceDetail v in bodyList)
                        {
                            cmdNewDetail.Parameters.Clear();
                            db.AddInParameter(cmdNewDetail, "@OS_ID", DbType.String, headData.OS_ID);
                            db.AddInParameter(cmdNewDetail, "@SerialNo", DbType.Int32, v.SerialNo);
                            db.AddInParameter(cmdNewDetail, "@NAME", DbType.String, v.NAME);
                            db.AddInParameter(cmdNewDetail, "@WORKLOAD", DbType.Decimal, v.WORKLOAD);
                            db.AddInParameter(cmdNewDetail, "@REMARK", DbType.String, v.REMARK);
                            db.ExecuteNonQuery(cmdNewDetail, dt);

                        }

                    }

                    // Work rows use the same clear-and-refill pattern. The insert command is built
                    // only when a list is given, and a null list leaves no work rows.
                    if (workList != null)
                    {
                        DbCommand cmdNewwork = db.GetSqlStringCommand(
                           @"insert into code_op_service_work (OS_ID, SerialNo, NAME,WORKLOAD,REMARK,FEENAME) 
                                   values (@OS_ID, @SerialNo, @NAME,@WORKLOAD, @REMARK,@FEENAME) ");

                        foreach (MsCodeOpServiceDetail v in workList)
                        {
                            cmdNewwork.Parameters.Clear();
                            db.AddInParameter(cmdNewwork, "@OS_ID", DbType.String, headData.OS_ID);
                            db.AddInParameter(cmdNewwork, "@SerialNo", DbType.Int32, v.SerialNo);
                            db.AddInParameter(cmdNewwork, "@NAME", DbType.String, v.NAME);
                            db.AddInParameter(cmdNewwork, "@WORKLOAD", DbType.Decimal, v.WORKLOAD);
                            db.AddInParameter(cmdNewwork, "@REMARK", DbType.String, v.REMARK);
                            db.AddInParameter(cmdNewwork, "@FEENAME", DbType.String, v.FEENAME);

                            db.ExecuteNonQuery(cmdNewwork, dt);
                        }
                    }
                    dt.Commit();

                }
                catch (Exception)
                {
                    // Any failure rolls back both deletes and all inserts, so the stored rows stay
                    // as they were. The caller receives only Success false and a generic message;
                    // the exception is not rethrown.
                    dt.Rollback();
                    r.Success = false;
                    r.Message = "保存出现错误，请重试或联系系统管理员";
                    return r;
                }
            }

            // This point is reached only on the commit path, after the connection has been
            // disposed.
            r.Success = true;
            r.Message = "保存成功";
            return r;
        }


    }
}
