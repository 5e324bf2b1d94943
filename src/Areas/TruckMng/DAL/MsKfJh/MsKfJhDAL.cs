/*
 * Reads service plan headers and lines from the database into model lists, and limits headers to
 * what the calling user may see. GetDataList asks GetRangDAStr for a permission predicate built
 * from the user's VW_User_Authority row. It ANDs that predicate with the caller's condition and
 * hands the finished SELECT to SetData, which maps each row to a MsKfJhHead. GetHeadDataByBillNo
 * reuses that path for a single bill, and GetBodyList with SetBodyData does the same for lines
 * without any permission filter. SqlQuote doubles single quotes in every value spliced into SQL
 * text.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Text;
using CalbeRo.Areas.TruckMng.Models.MsKfJh;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.Models;
namespace CalbeRo.Areas.TruckMng.DAL.MsKfJh
{
    /// <summary> 
    /// MsKfJhDAL客服计划 
    /// </summary>
    public class MsKfJhDAL
    {
        /// <summary>
        /// 读取MsKfJhHead客服计划抬头
        /// </summary>
        public static List<MsKfJhHead> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            // The permission predicate is always ANDed onto whatever the caller asks for; e.g.
            // strCondition "JhCount>0" and a range of " UserCode='U1'" give "JhCount>0 and
            // UserCode='U1'".
            string rangDAS = GetRangDAStr("index", userid, usercode, orgcode); // 不同权限级别的数据
            // An empty range means the user's level matched none of the branches in GetRangDAStr,
            // so the caller's condition is used unchanged and may itself be empty.
            if (!string.IsNullOrEmpty(rangDAS))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangDAS;
                }
                else
                {
                    strCondition = rangDAS;  // 根据权限级别的过滤条件
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,");
            // Each *_Ref column is a scalar subquery that turns a stored code into display text;
            // when no row matches it yields NULL, which SetData turns into an empty string.
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tMsKfJhHead.UserCode) as UserCode_Ref");
            strSql.Append(",UserName,TimeMark,OrgCode,");
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsKfJhHead.OrgCode) as OrgCode_Ref");
            strSql.Append(",OrgName,BillType,");
            // Enum captions come from tSysEnumValue with LangId 0 and a fixed EnumTypeID per
            // column, so each column resolves only against its own enum type.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99010 and EnumValueID=tMsKfJhHead.BillType) as BillType_Ref");
            strSql.Append(",CkCode,");
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsKfJhHead.CkCode) as CkCode_Ref");
            strSql.Append(",CkName,JhDate,JhrCode,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tMsKfJhHead.JhrCode) as JhrCode_Ref");
            strSql.Append(",JhrName,JhCount,JhTotal,Remark,PluType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99003 and EnumValueID=tMsKfJhHead.PluType) as PluType_Ref");
            strSql.Append(",Supplier,");
            strSql.Append("(select CustName from vMsTruckClient where CustCode=tMsKfJhHead.Supplier) as Supplier_Ref");
            strSql.Append(" from tMsKfJhHead  ");
            // strCondition is inserted as raw SQL text, so any literal inside it must already be
            // quoted by the caller, as GetHeadDataByBillNo does with SqlQuote.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // ORDER BY is added only when DatasetSort.Getsortstring returns text for the given
            // sort; otherwise row order is left to the database.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsKfJhHead> SetData(StringBuilder strSql)
        {
            List<MsKfJhHead> modelList = new List<MsKfJhHead>();
            // CreateDatabase with no name uses the default Enterprise Library connection, and the
            // using block disposes the reader even if a conversion below throws.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsKfJhHead model = new MsKfJhHead();
                    // Convert.ToString maps DBNull to an empty string, so the string fields of the
                    // model are never null after mapping.
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    // Dates are assigned only when the column is not NULL, so a NULL date leaves
                    // the model's default value in place.
                    if (dr["LrDate"] != DBNull.Value) model.LrDate = Convert.ToDateTime(dr["LrDate"]);
                    if (dr["JzDate"] != DBNull.Value) model.JzDate = Convert.ToDateTime(dr["JzDate"]);
                    model.UserCode = Convert.ToString(dr["UserCode"]);
                    model.UserCode_Ref = Convert.ToString(dr["UserCode_Ref"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgCode_Ref = Convert.ToString(dr["OrgCode_Ref"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.BillType = Convert.ToString(dr["BillType"]);
                    model.BillType_Ref = Convert.ToString(dr["BillType_Ref"]);
                    model.CkCode = Convert.ToString(dr["CkCode"]);
                    model.CkCode_Ref = Convert.ToString(dr["CkCode_Ref"]);
                    model.CkName = Convert.ToString(dr["CkName"]);
                    // JhDate is kept as a string rather than a DateTime, so it needs no NULL check
                    // and is passed on as text.
                    model.JhDate = Convert.ToString(dr["JhDate"]);
                    model.JhrCode = Convert.ToString(dr["JhrCode"]);
                    model.JhrCode_Ref = Convert.ToString(dr["JhrCode_Ref"]);
                    model.JhrName = Convert.ToString(dr["JhrName"]);
                    model.JhCount = Convert.ToDecimal(dr["JhCount"]);
                    model.JhTotal = Convert.ToDecimal(dr["JhTotal"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    model.PluType = Convert.ToString(dr["PluType"]);
                    model.PluType_Ref = Convert.ToString(dr["PluType_Ref"]);
                    model.Supplier = Convert.ToString(dr["Supplier"]);
                    model.Supplier_Ref = Convert.ToString(dr["Supplier_Ref"]);
                    modelList.Add(model);
                }
                dr.Close();
            }
            return modelList;
        }
        /// <summary>
        ///  1个MsKfJhHead客服计划抬头
        /// </summary>
        public static MsKfJhHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            MsKfJhHead model = null;
            // The bill number is escaped before it is spliced in, e.g. A'7 becomes BillNo='A''7'.
            // The permission filter from GetDataList still applies, so a bill outside the user's
            // range is handled like a missing one.
            List<MsKfJhHead> modelList = GetDataList(" BillNo='" + SqlQuote(billno) + "'", userid, usercode, orgcode);
            // If several rows share the bill number, only the first one returned is used.
            if (modelList.Count > 0) model = modelList[0];
            // Callers always get an object back: no match yields a new, empty MsKfJhHead rather
            // than null.
            if (model == null)
            {
                model = new MsKfJhHead();
            }
            return model;
        }
        /// <summary>
        /// 读取MsKfJhBody客服计划
        /// </summary>
        public static List<MsKfJhBody> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,PluCode,");
            strSql.Append("(select PluName from tMsTruckPlu where PluCode=tMsKfJhBody.PluCode) as PluCode_Ref");
            strSql.Append(",PluName,Spec,Unit,Price,JhCount,JhTotal,Remark");
            strSql.Append(",PcNo,TyreType,RealMil,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tMsKfJhBody.TyreType) as TyreType_Ref");
            strSql.Append(" from tMsKfJhBody  ");
            // No permission predicate is added to line queries; an empty or whitespace-only
            // condition reads every row of tMsKfJhBody.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsKfJhBody> SetBodyData(StringBuilder strSql)
        {
            List<MsKfJhBody> modelList = new List<MsKfJhBody>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsKfJhBody model = new MsKfJhBody();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    model.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    model.PluCode = Convert.ToString(dr["PluCode"]);
                    model.PluCode_Ref = Convert.ToString(dr["PluCode_Ref"]);
                    model.PluName = Convert.ToString(dr["PluName"]);
                    model.Spec = Convert.ToString(dr["Spec"]);
                    model.Unit = Convert.ToString(dr["Unit"]);
                    model.Price = Convert.ToDecimal(dr["Price"]);
                    model.JhCount = Convert.ToDecimal(dr["JhCount"]);
                    model.JhTotal = Convert.ToDecimal(dr["JhTotal"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    model.PcNo = Convert.ToString(dr["PcNo"]);
                    model.TyreType = Convert.ToString(dr["TyreType"]);
                    model.TyreType_Ref = Convert.ToString(dr["TyreType_Ref"]);
                    model.RealMil = Convert.ToDecimal(dr["RealMil"]);
                    modelList.Add(model);
                }
                dr.Close();
            }
            return modelList;
        }

        #region 关联表字段

        /// <summary>
        /// 读取关联info_client
        /// </summary>
        internal static List<MsKfJhHeadRefMsTruckOrg> GetTruckNoList()
        {
            StringBuilder strSql = new StringBuilder();
            // Only info_client rows with isother=1 are read, and only their description, which
            // goes into CodeAndName, so the result carries display text and no separate code.
            strSql.Append("select description from info_client where isother=1");
            List<MsKfJhHeadRefMsTruckOrg> modelList = new List<MsKfJhHeadRefMsTruckOrg>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsKfJhHeadRefMsTruckOrg model = new MsKfJhHeadRefMsTruckOrg();
                    model.CodeAndName = Convert.ToString(dr["description"]);
                    modelList.Add(model);
                }
                dr.Close();
            }
            return modelList;
        }




        #endregion  
        #region 权限
        /// <summary>
        /// 取得权限级别过滤
        /// </summary>
        /// <param name="tb">物理表名</param>
        /// <param name="userid">传进来的userid</param>
        /// <returns>过滤条件</returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // An empty result means no filter; only the branches below for levels "1" to "4" set
            // one.
            string rangestr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@USERID and ISDELETE=0");
            // Both levels default to "4", so a user with no non-deleted modTruckPj authority row
            // falls into the first branch and sees only rows whose UserCode equals usercode.
            string visible = "4";
            string operates = "4";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
            // userid is the only value passed as a real parameter; null is replaced by an empty
            // string so the command always has a value.
            database.AddInParameter(cmd, "@USERID", DbType.String, userid ?? string.Empty);
            using (IDataReader dr = database.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    visible = Convert.ToString(dr["VISIBLERANGE"]);
                    operates = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first row is used; any further rows the view returns for this user
                    // are ignored.
                    break;
                }
                dr.Close();
            }
            // visible是所有的权限均可见，operate是其他权限修改范围
            if (visible == "4")
            {
                // With a null usercode SqlQuote returns null, and concatenation then yields
                // UserCode='', which matches only rows with an empty code.
                rangestr = " UserCode='" + SqlQuote(usercode) + "'";
            }
            else if (visible == "3")
            {
                // For level "3" the tb argument picks the filter: "index", which is what
                // GetDataList passes, filters by user code, and any other tb filters by
                // organisation code.
                if (tb == "index")
                {
                    rangestr = " UserCode='" + SqlQuote(usercode) + "'"; // 本人开单
                }
                else
                {
                    // UPPER is applied to the column only, so orgcode has to be passed in upper
                    // case for rows to match.
                    rangestr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'"; // 本部门开单
                }
            }
            else if (visible == "2")
            {
                if (tb == "index")
                {
                    // For level "2" with tb "index", RangeDA supplies the user's company id and
                    // department name. The subquery then keeps rows whose UserCode belongs to a
                    // user linked to both that company and that department.
                    RangeDA rangeda = new RangeDA();
                    string strCompanyId = rangeda.GetCORPID(userid);
                    string deptname = rangeda.GetDEPTNAME(userid);
                    rangestr = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlQuote(strCompanyId) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(deptname) + "'))";
                }
                else
                {
                    rangestr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (visible == "1")
            {
                // Level "1" always filters by organisation, whatever tb is.
                rangestr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'"; // 本部门开单
            }
            return rangestr;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlQuote(string value)
        {
            // Doubling single quotes keeps a value inside its SQL string literal, e.g. ab'c
            // becomes ab''c; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
