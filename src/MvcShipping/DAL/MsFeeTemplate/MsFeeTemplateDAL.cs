/*
 * Reads fee templates and their detail lines from code_fee_template and code_fee_templatedetail,
 * and refreshes a template's modified time. GetDataList first asks GetRangDAStr for a visibility
 * filter built from the user's row in VW_User_Authority. It merges that filter with the caller's
 * condition and hands the finished SQL to SetData, which maps each reader row to a FeeTemplate.
 * Detail queries follow the same build-then-map path through SetDetailData, but with no visibility
 * filter. Each call gets its own Database from DatabaseFactory, so the methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.MsFeeTemplate;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.Areas.CommMng.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using HcUtility.Comm;
using System.Data.Common;

namespace CalbeRo.MvcShipping.DAL.MsFeeTemplate
{
    /// <summary>
    /// FeeTemplateDAL
    /// </summary>	
    public class MsFeeTemplateDAL
    {
        /// <summary>
        /// 根据条件查询列表
        /// </summary>
        public static List<FeeTemplate> GetDataList(string strCondition, string userid, string companyid, string deptname, string sort = null)
        {
            // An empty result adds no visibility restriction at all, and the caller's condition is
            // used unchanged.
            string tanc = GetRangDAStr("", userid, companyid, deptname);
            if (!string.IsNullOrEmpty(tanc))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Public templates stay visible whatever the range. Example: condition
                    // OpType=1 with range 1 and company C gives OpType=1 and (( CreateUser in
                    // (select USERID from user_company where COMPANYID='C') ) or ISPUBLIC='是').
                    strCondition = strCondition + " and ((" + tanc + ") or ISPUBLIC='是')";
                }
                else
                {
                    strCondition = " ((" + tanc + ") or ISPUBLIC='是')";
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,Name");
            strSql.Append(",Description");
            strSql.Append(",OpType,FeeType");
            // These subqueries look up display names for OpType and FeeType in tSysEnumValue with
            // LangId 0; a code with no match gives NULL, which SetData turns into an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96002 and EnumValueID=code_fee_template.OpType) as OpTyperef");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96003 and EnumValueID=code_fee_template.FeeType) as FeeTyperef");
            strSql.Append(",CreateUser,CreateTime,ModifiedUser,ModifiedTime,Remark");
            strSql.Append(" from code_fee_template  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // When the sort string yields nothing, the most recently modified templates come
            // first, and ties are ordered by name.
            string sortSql = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSql))
            {
                strSql.Append(" order by " + sortSql);
            }
            else {
                strSql.Append(" order by ModifiedTime Desc,Name");
            }
            return SetData(strSql);
        }


        /// <summary>
        /// 根据条件查询数据
        /// </summary>
        public static FeeTemplate GetData(string condition, string userid, string companyid, string deptname)
        {
            FeeTemplate retInfo = null;
            List<FeeTemplate> lstInfo = GetDataList(condition, userid, companyid, deptname);
            // An empty FeeTemplate is returned instead of null when nothing matches, so callers
            // get an object back even when no row is found.
            if (lstInfo.Count > 0) retInfo = lstInfo[0];
            if (retInfo == null)
            {
                retInfo = new FeeTemplate();
            }
            return retInfo;
        }

        /// <summary>
        ///  根据SQL串填充信息
        /// </summary>
        private static List<FeeTemplate> SetData(StringBuilder strSql)
        {
            List<FeeTemplate> lstData = new List<FeeTemplate>();

            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    FeeTemplate modelData = new FeeTemplate();
                    // Convert.ToString turns a NULL column into an empty string, so the string
                    // fields need no DBNull check.
                    modelData.GID = Convert.ToString(dr["GID"]);
                    modelData.Name = Convert.ToString(dr["Name"]);
                    modelData.Description = Convert.ToString(dr["Description"]);
                    // OpType, FeeType and CreateTime are converted without a DBNull check, so a
                    // NULL in any of them throws and stops the whole read.
                    modelData.OpType = Convert.ToInt16(dr["OpType"]);
                    modelData.FeeType = Convert.ToInt16(dr["FeeType"]);
                    modelData.OpTyperef = Convert.ToString(dr["OpTyperef"]);
                    modelData.FeeTyperef = Convert.ToString(dr["FeeTyperef"]);
                    modelData.CreateUser = Convert.ToString(dr["CreateUser"]);
                    modelData.CreateTime = Convert.ToDateTime(dr["CreateTime"]);
                    modelData.ModifiedUser = Convert.ToString(dr["ModifiedUser"]);
                    // A NULL ModifiedTime leaves the model's default value in place.
                    if (dr["ModifiedTime"] != DBNull.Value) modelData.ModifiedTime = Convert.ToDateTime(dr["ModifiedTime"]);
                    modelData.Remark = Convert.ToString(dr["Remark"]);
                    lstData.Add(modelData);
                }
                dr.Close();
            }
            return lstData;
        }

        /// <summary>
        /// 根据条件查询列表 code_fee_templatedetail
        /// </summary>
        public static List<FeeTemplateDetail> GetDetailDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,TEMPLATEID");
            strSql.Append(",FEECODE,FEENAME,CUSTOMERNAME,CLIENT,UNIT,CURRENCY,UNITPRICE");
            // CustomerType is looked up from CLIENT the same way the template's type names are,
            // with NULL becoming an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96001 and EnumValueID=code_fee_templatedetail.CLIENT) as CustomerType");
            strSql.Append(",REMARK,SORT,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FEETYPE,EXCHANGERATE,ISCTN");
            // ISCTN is also turned into yes/no text here: 1 gives '是', and anything else,
            // including NULL, gives '否'.
            strSql.Append(",(case ISCTN when 1 then '是' else '否' end) as ISCTNREF,ISINVOICE,ISADVANCEDPAY");
            strSql.Append(" from code_fee_templatedetail  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Detail lines always come back in SORT order; the caller cannot change this ordering.
            strSql.Append(" order by SORT  ");
            return SetDetailData(strSql);
        }


        /// <summary>
        /// 根据条件查询数据 code_fee_templatedetail
        /// </summary>
        public static FeeTemplateDetail GetDetailData(string condition)
        {
            FeeTemplateDetail retInfo = null;

            List<FeeTemplateDetail> lstInfo = GetDetailDataList(condition);
            if (lstInfo.Count > 0) retInfo = lstInfo[0];
            if (retInfo == null)
            {
                // As in GetData, callers get an empty FeeTemplateDetail, never null.
                retInfo = new FeeTemplateDetail();
            }

            return retInfo;
        }

        /// <summary>
        ///  根据SQL串填充信息  code_fee_templatedetail
        /// </summary>
        private static List<FeeTemplateDetail> SetDetailData(StringBuilder strSql)
        {
            List<FeeTemplateDetail> lstData = new List<FeeTemplateDetail>();

            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    FeeTemplateDetail modelData = new FeeTemplateDetail();
                    modelData.GID = Convert.ToString(dr["GID"]);
                    modelData.TemplateID = Convert.ToString(dr["TEMPLATEID"]);
                    modelData.FeeCode = Convert.ToString(dr["FEECODE"]);
                    modelData.FeeName = Convert.ToString(dr["FEENAME"]);
                    modelData.CustomerName = Convert.ToString(dr["CUSTOMERNAME"]);
                    // The numeric, decimal and flag columns are checked for DBNull one by one, so
                    // NULLs keep the model defaults instead of throwing.
                    if (dr["CLIENT"] != DBNull.Value) modelData.Client = Convert.ToInt16(dr["CLIENT"]);
                    modelData.CustomerType = Convert.ToString(dr["CustomerType"]);
                    modelData.Unit = Convert.ToString(dr["UNIT"]);
                    if (dr["UNITPRICE"] != DBNull.Value) modelData.UnitPrice = Convert.ToDecimal(dr["UNITPRICE"]);
                    if (dr["SORT"] != DBNull.Value) modelData.Sort = Convert.ToInt16(dr["SORT"]);
                    if (dr["FeeType"] != DBNull.Value) modelData.FeeType = Convert.ToInt16(dr["FeeType"]);
                    modelData.Currency = Convert.ToString(dr["CURRENCY"]);
                    if (dr["EXCHANGERATE"] != DBNull.Value) modelData.ExchangeRate = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    modelData.CreateUser = Convert.ToString(dr["CreateUser"]);
                    // CreateTime has no DBNull check, so a detail row with a NULL creation time
                    // throws.
                    modelData.CreateTime = Convert.ToDateTime(dr["CreateTime"]);
                    modelData.ModifiedUser = Convert.ToString(dr["ModifiedUser"]);
                    if (dr["ModifiedTime"] != DBNull.Value) modelData.ModifiedTime = Convert.ToDateTime(dr["ModifiedTime"]);
                    modelData.Remark = Convert.ToString(dr["Remark"]);
                    if (dr["ISCTN"] != DBNull.Value) modelData.ISCTN = Convert.ToBoolean(dr["ISCTN"]);
                    modelData.ISCTNREF = Convert.ToString(dr["ISCTNREF"]);
                    if (dr["ISINVOICE"] != DBNull.Value) modelData.ISINVOICE = Convert.ToBoolean(dr["ISINVOICE"]);
                    if (dr["ISADVANCEDPAY"] != DBNull.Value) modelData.ISADVANCEDPAY = Convert.ToBoolean(dr["ISADVANCEDPAY"]);
                    lstData.Add(modelData);
                }
                dr.Close();
            }
            return lstData;
        }

        /// <summary>
        /// 更新code_fee_template表的时间
        /// </summary>
        public static DBResult UpdateTemplate(string templateid)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // The transaction holds the single update, so a failure rolls it back before the
                // error result is returned.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand dbCmd = db.GetSqlStringCommand("update code_fee_template set MODIFIEDTIME=GETDATE() where GID=@GID");
                    // A null template id is sent as an empty string, so the parameter is never a
                    // database NULL.
                    db.AddInParameter(dbCmd, "@GID", DbType.String, templateid ?? "");
                    // The affected-row count is not checked, so success is reported even when no
                    // template has this GID.
                    db.ExecuteNonQuery(dbCmd, tran);

                    tran.Commit();
                }
                catch (Exception)
                {
                    // Any exception becomes a failure result with a generic message, and the
                    // exception detail is not passed on.
                    tran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "更新出现错误，请重试或联系系统管理员";
                    return dbResult;
                }

            }
            dbResult.Success = true;
            dbResult.Message = "操作成功";
            return dbResult;
        }




        /// <summary>
        /// 得到权限SQL语句
        /// </summary>
        /// <param name="userid">userid</param>
        public static string GetRangDAStr(string tb, string userid, string companyid, string deptname)
        {
            string strSql = "";
            StringBuilder rsql = new StringBuilder();
            rsql.Append("SELECT ");
            rsql.Append(" VISIBLERANGE,OPERATERANGE ");
            rsql.Append("  from VW_User_Authority ");
            rsql.Append("  where [NAME]='modCodeFeeTemplateSet' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to 4, which is used when the user has no matching authority row.
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(rsql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first authority row is read; any further rows for the same user are
                    // ignored.
                    break;
                }
                dr.Close();
            }
            //查看范围
            if (VISIBLERANGE == "4")
            {
                // 1=2 matches no row, so through GetDataList such a user sees only public
                // templates.
                strSql = "1=2";
            }
            else if (VISIBLERANGE == "3")
            {
                if (tb == "index")
                {
                    strSql = " CreateUser='" + SqlText(userid) + "'";
                }
                else
                {
                    strSql = " CreateUser='" + SqlText(userid) + "'";
                }

            }
            else if (VISIBLERANGE == "2")
            {
                // Range 2 needs the creator to be both in the given department and in the given
                // company.
                strSql = " CreateUser in (select userid from user_baseinfo where DEPTNAME='" + SqlText(deptname) + "') and CreateUser in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') ";
            }
            else if (VISIBLERANGE == "1")
            {
                strSql = " CreateUser in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') ";
            }
            else if (VISIBLERANGE == "0")
            {
                // 1=1 matches every row, so range 0 sees all templates.
                strSql = " 1=1 ";
            }

            // A range value other than 0 to 4 leaves this empty, which GetDataList treats as no
            // restriction.
            return strSql;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubling single quotes keeps the value inside its SQL literal, so O'Neil becomes
            // O''Neil; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

    }
}
