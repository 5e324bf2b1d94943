/*
 * Provides shared database helpers: the enum value list for one type, a generic stored-procedure
 * runner, the next document number from sSysGetBillNo_new, a new GUID string, raw statement
 * execution and the posting call through sMsAccount. The procedure runner returns a DataSet and
 * copies output parameters back. It and the posting call catch exceptions and report them in their
 * result objects. The enum list, document number and raw statement calls let exceptions reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.TruckMng.Comm.Cookie;

namespace CalbeRo.Areas.CommMng.DAL
{
    /// <summary>
    /// 系统公共数据访问：枚举、单据编号、GUID、存储过程取数与记账
    /// </summary>
    public class PubSysDAL
    {
        /// <summary>
        /// 系统枚举值列表（中文）
        /// </summary>
        public static List<SysEnumValue> GetEnumValueList(decimal enumTypeId, string sCondition)
        {
            // LangId is fixed at 0, so only that language's rows are returned. The caller's
            // condition is appended with and, and the DispIndex ordering is added after it.
            string strSql = "select LangId,EnumTypeId,EnumValueId,EnumValueName,EnumValueName_2,IsDefault,DispIndex,VerNo from tSysEnumValue where LangId=0 and EnumTypeId=@EnumTypeId";
            if (!string.IsNullOrEmpty(sCondition)) strSql += " and " + sCondition;
            strSql += " order by DispIndex";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql);
            db.AddInParameter(cmd, "@EnumTypeId", DbType.Decimal, enumTypeId);
            List<SysEnumValue> list = new List<SysEnumValue>();
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    SysEnumValue e = new SysEnumValue();
                    e.LangId = Convert.ToDecimal(dr["LangId"]);
                    e.EnumTypeId = Convert.ToDecimal(dr["EnumTypeId"]);
                    e.EnumValueId = Convert.ToString(dr["EnumValueId"]);
                    e.EnumValueName = Convert.ToString(dr["EnumValueName"]);
                    e.EnumValueName_2 = Convert.ToString(dr["EnumValueName_2"]);
                    e.IsDefault = Convert.ToString(dr["IsDefault"]);
                    // A NULL DispIndex is skipped, so the property keeps its default instead of
                    // failing in Convert.ToDecimal. The text columns go through Convert.ToString,
                    // which yields an empty string for DBNull.
                    if (dr["DispIndex"] != DBNull.Value) e.DispIndex = Convert.ToDecimal(dr["DispIndex"]);
                    e.VerNo = Convert.ToString(dr["VerNo"]);
                    // The combined text joins the two values just read with a dash, so value A
                    // with name Air gives A-Air.
                    e.EnumValueAndName = e.EnumValueId + "-" + e.EnumValueName;
                    list.Add(e);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 执行存储过程，结果集放入名为 tableName 的表
        /// </summary>
        public static DBDataSetResult GetMsSqlPrcDataSet(string prcName, List<CustomDbParamter> paramters, string tableName)
        {
            DBDataSetResult result = new DBDataSetResult();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetStoredProcCommand(prcName);
                if (paramters != null)
                {
                    foreach (CustomDbParamter p in paramters)
                    {
                        // Input parameters are bound by value. Every other direction is added with
                        // its declared size, so output and return values have room.
                        if (p.Direction == ParameterDirection.Input)
                            db.AddInParameter(cmd, p.ParameterName, p.DbType, p.Value);
                        else
                            db.AddParameter(cmd, p.ParameterName, p.DbType, p.Size, p.Direction, true, 0, 0, null, DataRowVersion.Default, p.Value);
                    }
                }
                DataSet ds = db.ExecuteDataSet(cmd);
                // Only the first result table is renamed; any further tables keep the names
                // ExecuteDataSet gives them.
                if (ds.Tables.Count > 0) ds.Tables[0].TableName = tableName;
                if (paramters != null)
                {
                    foreach (CustomDbParamter p in paramters)
                    {
                        // Output values are read only after ExecuteDataSet has finished, because
                        // SQL Server sends them after the result sets. They are written back into
                        // the caller's parameter objects.
                        if (p.Direction != ParameterDirection.Input) p.Value = db.GetParameterValue(cmd, p.ParameterName);
                    }
                }
                result.DataSet = ds;
                result.SetSuccess("查询成功");
            }
            catch (Exception ex)
            {
                // Any failure is reported through the result instead of being thrown. In that case
                // no output value is copied back and DataSet stays unset.
                result.SetErrorInfo(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 按单据类型取下一个单据编号（当前用户的公司与员工号，业务日期为今天）
        /// </summary>
        public static string GetBillNo(string billType)
        {
            string orgcode = "", empcode = "";
            // Outside a web request there are no cookies, so the company and employee codes stay
            // empty.
            if (HttpContext.Current != null)
            {
                HttpRequestWrapper request = new HttpRequestWrapper(HttpContext.Current.Request);
                orgcode = CookieConfig.GetCookie(request, CookieConstant.OrgCode);
                empcode = CookieConfig.GetCookie(request, CookieConstant.UserCode);
            }
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("sSysGetBillNo_new");
            db.AddInParameter(cmd, "@ps_BillType", DbType.String, billType);
            db.AddInParameter(cmd, "@ps_OrgCode", DbType.String, orgcode);
            db.AddInParameter(cmd, "@ps_EmpCode", DbType.String, empcode);
            // The business date is the server's local date as yyyy-MM-dd text.
            db.AddInParameter(cmd, "@ps_Date", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));
            db.AddOutParameter(cmd, "@ps_BillNo", DbType.String, 20);
            db.AddInParameter(cmd, "@ps_RefBillNo", DbType.String, null);
            db.ExecuteNonQuery(cmd);
            // The number is read from the 20-character output parameter; a DBNull output becomes
            // an empty string through Convert.ToString.
            return Convert.ToString(db.GetParameterValue(cmd, "@ps_BillNo"));
        }

        public static string getGuid()
        {
            // Guid.ToString() gives the 36-character hyphenated form, which is upper-cased here.
            return Guid.NewGuid().ToString().ToUpper();
        }

        /// <summary>
        /// 执行一条更新语句，返回影响行数
        /// </summary>
        public static int ExecSql(string strSql)
        {
            Database db = DatabaseFactory.CreateDatabase();
            return db.ExecuteNonQuery(CommandType.Text, strSql);
        }

        /// <summary>
        /// 单据记账（打单、回单等按业务类型处理），由存储过程 sMsAccount 完成
        /// </summary>
        public static DBResult Account(string billno, string ywtype, string iUserId, string sUserCode, string sRealName)
        {
            DBResult result = new DBResult();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetStoredProcCommand("sMsAccount");
                db.AddInParameter(cmd, "@PS_BILLNO", DbType.String, billno);
                db.AddInParameter(cmd, "@PS_YWTYPE", DbType.String, ywtype);
                db.AddInParameter(cmd, "@PI_USERID", DbType.String, iUserId);
                db.AddInParameter(cmd, "@PS_USERCODE", DbType.String, sUserCode);
                db.AddInParameter(cmd, "@PS_USERNAME", DbType.String, sRealName);
                db.ExecuteNonQuery(cmd);
                result.SetSuccess("记账成功");
            }
            catch (Exception ex)
            {
                // Errors raised by the procedure come back as the exception message in the result
                // rather than being thrown.
                result.SetErrorInfo(ex.Message);
            }
            return result;
        }
    }
}
