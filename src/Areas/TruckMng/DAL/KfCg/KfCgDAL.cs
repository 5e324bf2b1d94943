/*
 * Reads head and detail rows from tKfCgHead and tKfCgBody into KfCgHead and KfCgBody lists using
 * SQL assembled as text. GetDataList first asks GetRangDAStr for a row filter built from the
 * user's VISIBLERANGE entry, ANDs it onto the caller's condition, adds an optional ORDER BY and
 * hands the text to SetData, which maps every reader row to a model. GetHeadDataByBillNo follows
 * the same path for a single bill, while GetBodyList and SetBodyData read detail rows with no
 * range filter. Every value spliced into a quoted literal passes through SqlText, and each call
 * opens its own Database from DatabaseFactory.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using CalbeRo.Areas.TruckMng.Models.KfCg;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.TruckMng.DAL.KfCg
{
    /// <summary>
    /// 数据访问类:KfCgDAL
    /// </summary>
    public class KfCgDAL
    {

        /// <summary>
        /// 获得列表
        /// </summary>
        public static List<KfCgHead> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            // The range filter is combined with the caller's condition, and an empty filter leaves
            // the condition untouched. Example: "BillNo='A1'" plus " UserCode='u1'" becomes
            // "BillNo='A1' and  UserCode='u1'".
            string s = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(s)) {
                if (!string.IsNullOrEmpty(strCondition)) {
                    strCondition = strCondition + " and " + s;
                }
                else {
                    strCondition = s;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,LrTime,RzDate,RzTime,JzDate,UserCode");
            strSql.Append(",UserName,TimeMark,OrgCode,OrgName,CkCode,CkName,PluType,");
            // Scalar subqueries add display text for coded columns; when nothing matches, the
            // value is NULL and SetData turns it into an empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99003 and EnumValueID=tKfCgHead.PluType) as PluType_Ref");
            strSql.Append(",CgDate,CgyCode,");
            strSql.Append("(select UserName from vMsTruckUser where UserCode=tKfCgHead.CgyCode) as CgyCode_Ref");
            strSql.Append(",CgyName,CgCount,CgTotal,SdCount,ZxFlag,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99012 and EnumValueID=tKfCgHead.ZxFlag) as ZxFlag_Ref");
            strSql.Append(",Remark");
            strSql.Append(" from tKfCgHead  ");
            // When no condition remains, no WHERE clause is written and every row of tKfCgHead is
            // returned.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where "+strCondition );
            }
            // If Getsortstring yields nothing, no ORDER BY is written and rows come back in
            // whatever order the database returns them.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            return SetData(strSql);
        }

        private static List<KfCgHead> SetData(StringBuilder strSql)
        {
            List<KfCgHead> list = new List<KfCgHead>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even when a conversion throws partway; the
            // explicit Close below runs only on the normal path.
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                   while (dataReader.Read())
                   {
                        KfCgHead model = new KfCgHead();
                        model.BillNo = Convert.ToString(dataReader["BillNo"]);
                        model.LrDate = Convert.ToString(dataReader["LrDate"]);
                        model.LrTime = Convert.ToString(dataReader["LrTime"]);
                        model.RzDate = Convert.ToString(dataReader["RzDate"]);
                        model.RzTime = Convert.ToString(dataReader["RzTime"]);
                        model.JzDate = Convert.ToString(dataReader["JzDate"]);
                        model.UserCode = Convert.ToString(dataReader["UserCode"]);
                        model.UserName = Convert.ToString(dataReader["UserName"]);
                        // Convert.ToString maps DBNull to an empty string, but Convert.ToDecimal
                        // throws on DBNull, so TimeMark, CgCount, CgTotal and SdCount must be
                        // non-null or the whole read fails.
                        model.TimeMark = Convert.ToDecimal(dataReader["TimeMark"]);
                        model.OrgCode = Convert.ToString(dataReader["OrgCode"]);
                        model.OrgName = Convert.ToString(dataReader["OrgName"]);
                        model.CkCode = Convert.ToString(dataReader["CkCode"]);
                        model.CkName = Convert.ToString(dataReader["CkName"]);
                        model.PluType = Convert.ToString(dataReader["PluType"]);
                        model.PluType_Ref = Convert.ToString(dataReader["PluType_Ref"]);
                        model.CgDate = Convert.ToString(dataReader["CgDate"]);
                        model.CgyCode = Convert.ToString(dataReader["CgyCode"]);
                        model.CgyCode_Ref = Convert.ToString(dataReader["CgyCode_Ref"]);
                        model.CgyName = Convert.ToString(dataReader["CgyName"]);
                        model.CgCount = Convert.ToDecimal(dataReader["CgCount"]);
                        model.CgTotal = Convert.ToDecimal(dataReader["CgTotal"]);
                        model.SdCount = Convert.ToDecimal(dataReader["SdCount"]);
                        model.ZxFlag = Convert.ToString(dataReader["ZxFlag"]);
                        model.ZxFlag_Ref = Convert.ToString(dataReader["ZxFlag_Ref"]);
                        model.Remark = Convert.ToString(dataReader["Remark"]);
                        list.Add(model);
                    }
                dataReader.Close();
            }
            return list;
        }

        /// <summary>
        /// 获取表头数据
        /// </summary>
        public static KfCgHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            KfCgHead head = null;
            // The bill number is quoted through SqlText, and the user's range filter still
            // applies, so a bill outside that range looks the same as one that does not exist.
            List<KfCgHead> list = GetDataList(" BillNo='" + SqlText(billno) + "'",  userid,  usercode,  orgcode);
            if (list.Count>0) head = list[0];
            // Callers never receive null: with no match they get a freshly constructed KfCgHead.
            if (head == null)
            {
                head = new KfCgHead();
            }
            return head;
        }


        /// <summary>
        /// 获得明细列表
        /// </summary>
        public static List<KfCgBody> GetBodyList(string strCondition)
        {
            // Unlike GetDataList, no range filter is added here, so the caller's condition alone
            // limits the rows. It must be non-null, and an empty string returns every detail row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,PluCode,");
            strSql.Append("(select PluName from tMsTruckPlu where PluCode=tKfCgBody.PluCode) as PluCode_Ref");
            strSql.Append(",PluName,Spec,Unit,Price,CgCount,CgTotal,SdCount");
            strSql.Append(",Remark");
            strSql.Append(" from tKfCgBody  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }

        private static List<KfCgBody> SetBodyData(StringBuilder strSql)
        {
            List<KfCgBody> list = new List<KfCgBody>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    KfCgBody model = new KfCgBody();
                    model.BillNo = Convert.ToString(dataReader["BillNo"]);
                    // SerialNo, Price and the count and total columns go through
                    // Convert.ToDecimal, which throws on NULL, so these columns must be filled in
                    // every row.
                    model.SerialNo = Convert.ToDecimal(dataReader["SerialNo"]);
                    model.PluCode = Convert.ToString(dataReader["PluCode"]);
                    model.PluCode_Ref = Convert.ToString(dataReader["PluCode_Ref"]);
                    model.PluName = Convert.ToString(dataReader["PluName"]);
                    model.Spec = Convert.ToString(dataReader["Spec"]);
                    model.Unit = Convert.ToString(dataReader["Unit"]);
                    model.Price = Convert.ToDecimal(dataReader["Price"]);
                    model.CgCount = Convert.ToDecimal(dataReader["CgCount"]);
                    model.CgTotal = Convert.ToDecimal(dataReader["CgTotal"]);
                    model.SdCount = Convert.ToDecimal(dataReader["SdCount"]);
                    model.Remark = Convert.ToString(dataReader["Remark"]);
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }

        /// <summary>
        /// Builds a WHERE fragment from the first VW_User_Authority row for this user under the
        /// name modTruckPj. When tb is "index", the narrower ranges filter by the bill's maker; any
        /// other tb filters by organisation code.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string str = "";

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@userid and ISDELETE=0");
            //str001='4' 未定义，不能访问
            //str001='3' 只能访问自己制单的
            //str001='2' 本部可以访问所有的，分部只能访问自己制单的
            //str001='1' 全部可以访问的

            string str001 = "4";//访问权限
            string str002 = "4";//操作权限
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // userid is bound as a parameter, and null is sent as an empty string, so this query
            // does not depend on SqlText.
            db.AddInParameter(cmd, "@userid", DbType.String, userid ?? string.Empty);
            using (IDataReader dataReader = db.ExecuteReader(cmd))
            {
                // Only the first matching row is read; if there is none, both ranges stay "4".
                while (dataReader.Read())
                {
                    str001 = Convert.ToString(dataReader["VISIBLERANGE"]);
                    str002 = Convert.ToString(dataReader["OPERATERANGE"]);
                    break;
                }
                dataReader.Close();
            }
            // A VISIBLERANGE outside 1 to 4 matches no branch and returns an empty string, which
            // GetDataList treats as adding no filter.
            if (str001 == "4")
            //str001='4' 未定义，不能访问
            {
                // 1=2 is never true, so the combined query returns no rows.
                str = "1=2";
            }
            else if (str001 == "3")
            {
                //str001='3' 只能访问自己制单的
                if (tb == "index")
                {
                    // Example: usercode o'k yields " UserCode='o''k'", limiting rows to bills this
                    // user made.
                    str = " UserCode='" + SqlText(usercode) + "'";
                }
                else
                {
                    // Outside the index case, the same range limits rows by organisation code
                    // instead of by maker.
                    str = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (str001 == "2")
            {
                //str001='2' 本部可以访问所有的，分部只能访问自己制单的
                if (tb == "index")
                {
                    // RangeDA supplies the user's company id and department name, and the filter
                    // keeps bills whose UserCode belongs to a user in both that company and that
                    // department.
                    RangeDA rda = new RangeDA();
                    string cordid = rda.GetCORPID(userid);
                    string deptname = rda.GetDEPTNAME(userid);
                    str = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlText(cordid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlText(deptname) + "'))";
                }
                else {
                    str = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (str001 == "1")
            {
                //str001='1' 全部可以访问的
                str = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";

            }
           
            //对于操作查询不作制单人检查
            return str;
        }

        private static string SqlText(string value)
        {
            // Doubling each single quote keeps the value inside its quoted SQL literal; null is
            // returned as null and concatenates as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
