/*
 * Reads vehicle repair records from the database through Enterprise Library's Database object and
 * returns typed lists: repair headers, repair body lines, repaired parts, and the options for the
 * truck and repair-type pickers. Each public method builds a plain text SELECT, runs it with
 * ExecuteReader, and copies each row into a model object, either inline or through a private Set*
 * helper. Header queries and the truck list are first narrowed by GetRangDAStr, which reads the
 * user's visible range for 'modTruckWx' and turns it into a WHERE fragment. Callers pass
 * strCondition as ready-made SQL text, while values that this class quotes itself go through
 * SqlEscape.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.TruckMng.Models.MsKfWx;

namespace CalbeRo.Areas.TruckMng.DAL.MsKfWx
{
	/// <summary>
	/// 数据访问类:MsKfWxDAL
	/// </summary>
	public class MsKfWxDAL
	{
        #region 维修列表

        /// <summary>
        /// 根据权限获取数据列表
        /// </summary>
        /// <param name="strCondition">权限以外的查询条件</param>
        /// <param name="userid">用户userid</param>
        /// <param name="usercode">用户usercode</param>
        /// <param name="orgcode">用户所属机构orgcode</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public static List<MsKfWxHead> GetDataList(string strCondition,
            string userid, string usercode, string orgcode, string sort = null)
        {
            //取得数据权限
            string rg = GetRangDAStr("index", userid, usercode, orgcode);

            //查询权限
            if (!string.IsNullOrEmpty(rg))
            {
                // The permission fragment is ANDed after the caller's condition, so both must
                // hold. For example, "BillNo='A1'" with rg " UserCode='u1'" becomes "BillNo='A1'
                // and  UserCode='u1'".
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rg;
                }
                else
                {
                    // With no caller condition, the permission fragment alone becomes the WHERE
                    // clause. When rg is empty as well, every header row is returned.
                    strCondition = rg;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" BillNo,LrDate,JzDate,UserCode");
            // Each _Ref column comes from a correlated scalar subquery. A key with no match yields
            // NULL, which SetData turns into an empty string, and a subquery that returns more
            // than one row makes the whole statement fail.
            strSql.Append(" ,(select CodeAndName from vMsTruckUser where UserCode=tMsKfWxHead.UserCode) as UserCode_Ref");
            strSql.Append(" ,UserName,TimeMark,TruckNo");
            strSql.Append(" ,(select TruckSpec from tValreRelTruck where TruckNo=tMsKfWxHead.TruckNo) as TruckNo_Ref");
            strSql.Append(" ,PgDate,GzBgnDate,GzEndDate,OrgCode");
            strSql.Append(" ,(select CodeAndName from vMsTruckOrg where OrgCode=tMsKfWxHead.OrgCode) as OrgCode_Ref");
            strSql.Append(" ,OrgName,PlanEndDate,RealMil,Remark");
            strSql.Append(" ,REPAIRDAYS,REPAIRAMOUNT,MATERIALAMOUNT,WORKAMOUNT,TYREAMOUNT,ACCDATE");
            // Every column aliased here is read by name in SetData, so removing or renaming one
            // makes the reader lookup there throw.
            strSql.Append(" from tMsKfWxHead  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            //获取排序字符串
            string sortstring = DatasetSort.Getsortstring(sort);
            // ORDER BY is appended only when DatasetSort produces text. Otherwise rows come back
            // in whatever order the database returns them.
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            return SetData(strSql);
        }
      
        /// <summary>
        /// 设置结果数据
        /// </summary>
        /// <param name="strSql">SQL查询语句</param>
        /// <returns></returns>
        private static List<MsKfWxHead> SetData(StringBuilder strSql)
        {
            List<MsKfWxHead> lstMsKfWxHead = new List<MsKfWxHead>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion below throws halfway
            // through the rows.
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsKfWxHead result = new MsKfWxHead();
                    result.BillNo = Convert.ToString(dataReader["BillNo"]);
                    // Only the two DateTime fields are checked for DBNull, because
                    // Convert.ToDateTime throws on DBNull. When the column is NULL, the property
                    // keeps its default value.
                    if (dataReader["LrDate"] != System.DBNull.Value)
                    {
                        result.LrDate = (Convert.ToDateTime(dataReader["LrDate"]));
                    }
                    if (dataReader["JzDate"] != System.DBNull.Value)
                    {
                        result.JzDate = (Convert.ToDateTime(dataReader["JzDate"]));
                    }
                    result.UserCode = Convert.ToString(dataReader["UserCode"]);
                    result.UserCode_Ref = Convert.ToString(dataReader["UserCode_Ref"]);
                    result.UserName = Convert.ToString(dataReader["UserName"]);
                    // Convert.ToDecimal throws on DBNull, so TimeMark and, further down, RealMil
                    // must never be NULL in tMsKfWxHead, or the whole list fails.
                    result.TimeMark = Convert.ToDecimal(dataReader["TimeMark"]);
                    result.TruckNo = Convert.ToString(dataReader["TruckNo"]);
                    result.TruckNo_Ref = Convert.ToString(dataReader["TruckNo_Ref"]);
                    // These fields are read as strings, so a NULL column becomes an empty string
                    // rather than an error.
                    result.PgDate = Convert.ToString(dataReader["PgDate"]);
                    result.GzBgnDate = Convert.ToString(dataReader["GzBgnDate"]);
                    result.GzEndDate = Convert.ToString(dataReader["GzEndDate"]);
                    result.OrgCode = Convert.ToString(dataReader["OrgCode"]);
                    result.OrgCode_Ref = Convert.ToString(dataReader["OrgCode_Ref"]);
                    result.OrgName = Convert.ToString(dataReader["OrgName"]);
                    result.PlanEndDate = Convert.ToString(dataReader["PlanEndDate"]);
                    result.RealMil = Convert.ToDecimal(dataReader["RealMil"]);
                    result.Remark = Convert.ToString(dataReader["Remark"]);
                    // The amount and day columns are carried as strings, so any numeric formatting
                    // comes from the database value's own ToString.
                    result.REPAIRDAYS = Convert.ToString(dataReader["REPAIRDAYS"]);
                    result.REPAIRAMOUNT = Convert.ToString(dataReader["REPAIRAMOUNT"]);
                    result.MATERIALAMOUNT = Convert.ToString(dataReader["MATERIALAMOUNT"]);
                    result.WORKAMOUNT = Convert.ToString(dataReader["WORKAMOUNT"]);
                    result.TYREAMOUNT = Convert.ToString(dataReader["TYREAMOUNT"]);
                    result.ACCDATE = Convert.ToString(dataReader["ACCDATE"]);
                    lstMsKfWxHead.Add(result);
                }
                dataReader.Close();
            }
            return lstMsKfWxHead;
        }

        /// <summary>
        /// 根据单据号查询详情
        /// </summary>
        /// <param name="billno">单据号</param>
        /// <returns></returns>
        public static MsKfWxHead GetHeadDataByBillNo(string billno,
            string userid, string usercode, string orgcode)
        {
            MsKfWxHead o = null;
            // The lookup goes through GetDataList, so the same permission filter applies. A bill
            // the user may not see behaves exactly like one that does not exist. A quote in billno
            // is doubled, so "O'B" becomes 'O''B'.
            List<MsKfWxHead> lst = GetDataList(" BillNo='" + SqlEscape(billno) + "'",
                userid, usercode, orgcode);
            if (lst.Count > 0)
            {
                // Only the first matching row is used, and any further rows with the same BillNo
                // are ignored.
                o = lst[0];
            }
            if (o == null)
            {
                // Callers never receive null. A missing or hidden bill yields a new MsKfWxHead
                // with default fields.
                o = new MsKfWxHead();
            }

            return o;
        }

        #endregion

        #region 维修从表数据

        /// <summary>
        /// 获取从表数据列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<MsKfWxBody> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,WxLxCode,");
            // Repair-type names come from tMsKfBzWx, and the two user columns use the same
            // vMsTruckUser lookup as the header query.
            strSql.Append("(select WxLxName from tMsKfBzWx where WxLxCode=tMsKfWxBody.WxLxCode) as WxLxCode_Ref");
            strSql.Append(",WxItem,QuotaHours,RealHours,SkillUser,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tMsKfWxBody.SkillUser) as SkillUser_Ref");
            strSql.Append(",KfWxUser,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tMsKfWxBody.KfWxUser) as KfWxUser_Ref");
            strSql.Append(",Remark,MATERIALAMOUNT,WORKAMOUNT,TYREAMOUNT");
            strSql.Append(" from tMsKfWxBody  ");
            // Unlike GetDataList, there is no permission filter here, and a null strCondition
            // throws on Trim. Pass an empty or blank string to read all rows.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            return SetBodyData(strSql);
        }

        /// <summary>
        /// 设置从表结果数据
        /// </summary>
        /// <param name="strSql">SQL查询语句</param>
        /// <returns></returns>
        private static List<MsKfWxBody> SetBodyData(StringBuilder strSql)
        {
            List<MsKfWxBody> lst = new List<MsKfWxBody>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsKfWxBody o = new MsKfWxBody();
                    o.BillNo = Convert.ToString(dataReader["BillNo"]);
                    // SerialNo, QuotaHours and RealHours go through Convert.ToDecimal, so a NULL
                    // in any of them throws and aborts the list.
                    o.SerialNo = Convert.ToDecimal(dataReader["SerialNo"]);
                    o.WxLxCode = Convert.ToString(dataReader["WxLxCode"]);
                    o.WxLxCode_Ref = Convert.ToString(dataReader["WxLxCode_Ref"]);
                    o.WxItem = Convert.ToString(dataReader["WxItem"]);
                    o.QuotaHours = Convert.ToDecimal(dataReader["QuotaHours"]);
                    o.RealHours = Convert.ToDecimal(dataReader["RealHours"]);
                    o.SkillUser = Convert.ToString(dataReader["SkillUser"]);
                    o.SkillUser_Ref = Convert.ToString(dataReader["SkillUser_Ref"]);
                    o.KfWxUser = Convert.ToString(dataReader["KfWxUser"]);
                    o.KfWxUser_Ref = Convert.ToString(dataReader["KfWxUser_Ref"]);
                    o.Remark = Convert.ToString(dataReader["Remark"]);
                    // The three amounts are mapped as strings, so NULL becomes an empty string.
                    // Their order here differs from the SELECT list, which is harmless because
                    // lookup is by name.
                    o.WORKAMOUNT = Convert.ToString(dataReader["WORKAMOUNT"]);
                    o.MATERIALAMOUNT = Convert.ToString(dataReader["MATERIALAMOUNT"]);
                    o.TYREAMOUNT = Convert.ToString(dataReader["TYREAMOUNT"]);
                   
                    lst.Add(o);
                }
                dataReader.Close();
            }

            return lst;
        }
        #endregion

        #region 维修零件

        /// <summary>
        /// 获取维修零件数据列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<MsKfWxPlu> GetWxPluList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,PluCode,");
            strSql.Append("(select PluName from tMsTruckPlu where PluCode=tMsKfWxPlu.PluCode) as PluCode_Ref");
            strSql.Append(",PluName,Spec,Unit,Price,LyCount,Remark,PcNo");
            strSql.Append(",TyreType,");
            // The tyre-type and tyre-position labels both come from tSysEnumValue, filtered by
            // LangId 0 and a fixed EnumTypeID each. Changing either number changes which list
            // supplies the label.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tMsKfWxPlu.TyreType) as TyreType_Ref");
            strSql.Append(",TyrePos,PlanMil,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99015 and EnumValueID=tMsKfWxPlu.TyrePos) as TyrePos_Ref");
            strSql.Append(" from tMsKfWxPlu  ");
            // As in GetBodyList, null strCondition throws here, blank means no WHERE clause, and
            // no permission filter is applied.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetWxPluData(strSql);
        }

        /// <summary>
        /// 设置从表结果数据
        /// </summary>
        /// <param name="strSql">SQL查询语句</param>
        /// <returns></returns>
        private static List<MsKfWxPlu> SetWxPluData(StringBuilder strSql)
        {
            List<MsKfWxPlu> lst = new List<MsKfWxPlu>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsKfWxPlu o = new MsKfWxPlu();
                    o.BillNo = Convert.ToString(dataReader["BillNo"]);
                    // SerialNo, Price, LyCount and PlanMil are converted with Convert.ToDecimal,
                    // so a NULL in any of them throws.
                    o.SerialNo = Convert.ToDecimal(dataReader["SerialNo"]);
                    o.PluCode = Convert.ToString(dataReader["PluCode"]);
                    o.PluCode_Ref = Convert.ToString(dataReader["PluCode_Ref"]);
                    o.PluName = Convert.ToString(dataReader["PluName"]);
                    o.Spec = Convert.ToString(dataReader["Spec"]);
                    o.Unit = Convert.ToString(dataReader["Unit"]);
                    o.Price = Convert.ToDecimal(dataReader["Price"]);
                    o.LyCount = Convert.ToDecimal(dataReader["LyCount"]);
                    o.Remark = Convert.ToString(dataReader["Remark"]);
                    o.PcNo = Convert.ToString(dataReader["PcNo"]);
                    o.PlanMil = Convert.ToDecimal(dataReader["PlanMil"]);
                    o.TyreType = Convert.ToString(dataReader["TyreType"]);
                    o.TyreType_Ref = Convert.ToString(dataReader["TyreType_Ref"]);
                    o.TyrePos = Convert.ToString(dataReader["TyrePos"]);
                    o.TyrePos_Ref = Convert.ToString(dataReader["TyrePos_Ref"]);
                    lst.Add(o);
                }
                dataReader.Close();
            }

            return lst;
        }
        #endregion

        #region 事件参照获得数据列表
        /// <summary>
        /// 事件获得数据列表-->车牌号码列表
        /// </summary>
        /// <param name="userid">用户userid</param>
        /// <param name="usercode">用户usercode</param>
        /// <param name="orgcode">用户所属机构orgcode</param>
        /// <returns></returns>
        internal static List<MsKfWxHeadRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            //取得数据权限
            string rg = GetRangDAStr("", userid, usercode, orgcode);
            // GetRangDAStr is called with an empty tb, so visible ranges 3 and 2 fall to the
            // OrgCode branch. This query therefore needs an OrgCode column in tValreRelTruck.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       TruckNo,TruckSpec");
            strSql.Append("  from tValreRelTruck");

            //查询权限
            if (!string.IsNullOrEmpty(rg))
            {
                // With range "4", rg is "1=2", so the truck list comes back empty.
                strSql.Append(" where " + rg);
            }
            List<MsKfWxHeadRefValreRelTruck> lst = new List<MsKfWxHeadRefValreRelTruck>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsKfWxHeadRefValreRelTruck o = new MsKfWxHeadRefValreRelTruck();
                    o.TruckNo = Convert.ToString(dataReader["TruckNo"]);
                    // TruckSpec is replaced by a display string combining code and spec. For
                    // example, TruckNo "A123" with spec "X5" gives "A123-X5", and a NULL spec
                    // gives "A123-".
                    o.TruckSpec = o.TruckNo + "-" + Convert.ToString(dataReader["TruckSpec"]);
                    lst.Add(o);
                }
                dataReader.Close();
            }
            return lst;
        }

        /// <summary>
        /// 事件获得数据列表-->维修类型选择
        /// </summary>
        /// <returns></returns>
        internal static List<MsKfWxBodyRefMsKfBzWx> GetWxLxCodeList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       WxLxCode,WxLxName");
            // Every repair type is returned, with no filter or ordering.
            strSql.Append("  from tMsKfBzWx");
            List<MsKfWxBodyRefMsKfBzWx> lst = new List<MsKfWxBodyRefMsKfBzWx>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsKfWxBodyRefMsKfBzWx o = new MsKfWxBodyRefMsKfBzWx();
                    o.WxLxCode = Convert.ToString(dataReader["WxLxCode"]);
                    o.WxLxName = Convert.ToString(dataReader["WxLxName"]);
                    // CodeAndName joins code and name with a dash, so code "01" and name "N" give
                    // "01-N". A NULL name leaves a trailing dash.
                    o.CodeAndName = Convert.ToString(dataReader["WxLxCode"]) + "-" + Convert.ToString(dataReader["WxLxName"]);
                    lst.Add(o);
                }
                dataReader.Close();
            }
            return lst;
        }
        #endregion

        #region 权限

        /// <summary>
        /// Turns the user's VISIBLERANGE for 'modTruckWx' into a SQL fragment that callers splice
        /// into a WHERE clause. tb "index" marks callers that filter by UserCode; any other value
        /// filters by OrgCode in ranges 3 and 2.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string rg = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // userid is quoted after escaping. A null userid becomes USERID='', which matches no
            // row and so falls back to range "4".
            strSql.Append("  where [NAME]='modTruckWx' and USERID='"
                + SqlEscape(userid) + "' and ISDELETE=0");
            //取得查询权限
            string visiblerange = "4";
            //取得操作权限
            string operaterange = "4";
            // Both ranges start at "4" before the query runs, so a user with no authority row gets
            // the "1=2" filter and sees nothing.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    visiblerange = Convert.ToString(dataReader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dataReader["OPERATERANGE"]);
                    // Only the first authority row is read. Any further rows for the same user are
                    // ignored because row order is not specified.
                    break;
                }
                dataReader.Close();
            }
            // Any value other than "1" through "4", including an empty string read from a NULL
            // column, leaves rg empty, and callers then add no restriction.
            if (visiblerange == "4")
            {
                // "1=2" is always false, so the caller's SQL stays valid but returns no rows.
                rg = "1=2";
            }
            else if (visiblerange == "3")
            {
                if (tb == "index")
                {
                    // For header queries, range "3" keeps only the rows whose UserCode equals the
                    // user's own code.
                    rg = " UserCode='" + SqlEscape(usercode) + "'";
                }
                else
                {
                    // The column is uppercased but orgcode is used as given. Under a
                    // case-sensitive collation, it therefore matches only if it arrives in upper
                    // case.
                    rg = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                }
            }
            else if (visiblerange == "2")
            {
                if (tb == "index")
                {
                    // corpid and deptname come from EntityDA.RangeDA for this userid, and both
                    // values are escaped before being quoted below.
                    EntityDA.RangeDA r = new EntityDA.RangeDA();
                    string corpid = r.GetCORPID(userid);
                    string deptname = r.GetDEPTNAME(userid);
                    // Keeps header rows whose UserCode belongs to a user whose GID appears both in
                    // user_company under corpid and in user_baseinfo under deptname. This is the
                    // intersection of the two sets.
                    rg = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='"
                        + SqlEscape(corpid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='"
                        + SqlEscape(deptname) + "'))";
                }
                else
                {
                    rg = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                }
            }
            else if (visiblerange == "1")
            {
                // Range "1" always filters by OrgCode, whatever tb is.
                rg = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
            }
            return rg;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal. For example,
        /// "O'Neil" becomes "O''Neil".
        /// </summary>
        private static string SqlEscape(string value)
        {
            // A null input is passed through as null, and string concatenation then renders it as
            // empty text between the quotes.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
	}
}
