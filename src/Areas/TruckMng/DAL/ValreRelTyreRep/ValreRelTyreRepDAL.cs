/*
 * Reads tyre repair bills (head rows from tValreRelTyreRepHead, line rows from
 * tValreRelTyreRepBody) and the truck list from the default Enterprise Library database into model
 * lists. Head and truck queries first ask GetRangDAStr for a WHERE fragment built from the user's
 * 'modTruckPj' visibility range, and AND it onto any caller condition. Each query is built as SQL
 * text, where correlated subqueries add the *_Ref display columns. SetData or SetBodyData then
 * maps every reader row onto a new model. Body queries get no range filter, so callers narrow them
 * by their own condition.
 */
using System;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using CalbeRo.Areas.TruckMng.Models.ValreRelTyreRep;
using System.Web;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelTyreRep
{
    /// <summary>
    /// Stateless static helpers; every call opens its own reader through DatabaseFactory and builds
    /// its own SQL, so no state is shared between calls.
    /// </summary>
    public class ValreRelTyreRepDAL
    {
        /// <summary>
        /// strCondition is raw SQL without the WHERE keyword and is inserted verbatim; a null or
        /// empty value means no caller filter, leaving only the range filter.
        /// </summary>
        public static List<ValreRelTyreRepHead> GetDataList(string strCondition,string userid, string usercode, string orgcode)
        {
            // Passing "index" makes the range filter use UserCode for ranges 3 and 2, which
            // matters because head rows carry UserCode.
            string strDA = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strDA))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Example: " BillNo='B1'" with range 1 and orgcode ORG gives " BillNo='B1' and
                    // UPPER(OrgCode)='ORG'".
                    strCondition = strCondition + " and " + strDA;
                }
                else
                {
                    strCondition = strDA;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,");
            // Each *_Ref column is a scalar subquery that looks up display text for a code; when
            // no row matches it yields NULL, which the mapping later reads as an empty string.
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tValreRelTyreRepHead.UserCode) as UserCode_Ref");
            strSql.Append(",UserName,TimeMark,OrgCode,");
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tValreRelTyreRepHead.OrgCode) as OrgCode_Ref");
            strSql.Append(",OrgName,TruckNo");
            strSql.Append(",CkCode,");
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tValreRelTyreRepHead.CkCode) as CkCode_Ref");
            // TruckNo_Ref takes TruckSpec from tValreRelTruck, not a CodeAndName value like the
            // other references.
            strSql.Append(",CkName,(select TruckSpec from tValreRelTruck where TruckNo=tValreRelTyreRepHead.TruckNo) as TruckNo_Ref");
            strSql.Append(",RepDate,RepCode,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tValreRelTyreRepHead.RepCode) as RepCode_Ref");
            strSql.Append(",RepName,Remark");
            strSql.Append(" from tValreRelTyreRepHead  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        private static List<ValreRelTyreRepHead> SetData(StringBuilder strSql)
        {
            List<ValreRelTyreRepHead> Models = new List<ValreRelTyreRepHead>();
            // CreateDatabase with no name resolves the default database from Enterprise Library
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ValreRelTyreRepHead _model = new ValreRelTyreRepHead();
                    _model.BillNo = System.Convert.ToString(dataReader["BillNo"]);
                    // Only the two date columns are guarded against DBNull; a null date leaves the
                    // model's default value in place.
                    if (!(dataReader["LrDate"] is DBNull)) _model.LrDate = System.Convert.ToDateTime(dataReader["LrDate"]);
                    if (!(dataReader["JzDate"] is DBNull)) _model.JzDate = System.Convert.ToDateTime(dataReader["JzDate"]);
                    _model.UserCode = System.Convert.ToString(dataReader["UserCode"]);
                    _model.UserCode_Ref = System.Convert.ToString(dataReader["UserCode_Ref"]);
                    _model.UserName = System.Convert.ToString(dataReader["UserName"]);
                    // TimeMark goes through Convert.ToDecimal with no DBNull check, so every
                    // selected head row must have a value there or the read throws.
                    _model.TimeMark = System.Convert.ToDecimal(dataReader["TimeMark"]);
                    _model.OrgCode = System.Convert.ToString(dataReader["OrgCode"]);
                    _model.OrgCode_Ref = System.Convert.ToString(dataReader["OrgCode_Ref"]);
                    _model.OrgName = System.Convert.ToString(dataReader["OrgName"]);                 
                    _model.CkCode = System.Convert.ToString(dataReader["CkCode"]);
                    _model.CkCode_Ref = System.Convert.ToString(dataReader["CkCode_Ref"]);
                    _model.CkName = System.Convert.ToString(dataReader["CkName"]);
                    _model.TruckNo = System.Convert.ToString(dataReader["TruckNo"]);
                    _model.TruckNo_Ref = System.Convert.ToString(dataReader["TruckNo_Ref"]);
                    // RepDate is read as text, not converted to a date like LrDate and JzDate.
                    _model.RepDate = System.Convert.ToString(dataReader["RepDate"]);
                    _model.RepCode = System.Convert.ToString(dataReader["RepCode"]);
                    _model.RepCode_Ref = System.Convert.ToString(dataReader["RepCode_Ref"]);
                    _model.RepName = System.Convert.ToString(dataReader["RepName"]);
                    _model.Remark = System.Convert.ToString(dataReader["Remark"]);
                    Models.Add(_model);
                }
                dataReader.Close();
            }
            return Models;
        }


        /// <summary>
        /// Always returns a model: a fresh empty one when the bill is missing or hidden by the
        /// user's range, so callers cannot tell those two cases apart by a null.
        /// </summary>
        public static ValreRelTyreRepHead GetHeadDataByBillNo(string billno,string userid, string usercode, string orgcode)
        {
            ValreRelTyreRepHead model = null;
            // Quotes in billno are doubled by SqlEscape before the value goes inside the literal;
            // the range filter still applies through GetDataList.
            List<ValreRelTyreRepHead> lst = GetDataList(" BillNo='" + SqlEscape(billno) + "'", userid, usercode, orgcode);
            if (lst.Count > 0)
                model = lst[0];
            if (model == null)
            {
                model = new ValreRelTyreRepHead();
            }
            return model;
        }


        /// <summary>
        /// Unlike GetDataList, no permission filter is added here.
        /// </summary>
        public static List<ValreRelTyreRepBody> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,PluCode,");
            strSql.Append("(select PluName from tMsTruckPlu where PluCode=tValreRelTyreRepBody.PluCode) as PluCode_Ref");
            strSql.Append(",PluName,Spec,PcNo,TyreType,");
            // Enum columns are resolved through tSysEnumValue by their own EnumTypeID with LangId
            // fixed at 0; TyreType and NewTyreType share the same type ID.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tValreRelTyreRepBody.TyreType) as TyreType_Ref");
            strSql.Append(",TyrePos,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99015 and EnumValueID=tValreRelTyreRepBody.TyrePos) as TyrePos_Ref");
            strSql.Append(",NewPluCode,");
            strSql.Append("(select PluName from tMsTruckPlu where PluCode=tValreRelTyreRepBody.NewPluCode) as NewPluCode_Ref");
            strSql.Append(",NewPluName,NewSpec,NewPcNo,TyreStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99022 and EnumValueID=tValreRelTyreRepBody.TyreStatus) as TyreStatus_Ref");
            strSql.Append(",Remark,RealMil,PlanMil,NewTyreType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tValreRelTyreRepBody.NewTyreType) as NewTyreType_Ref");
            strSql.Append(" from tValreRelTyreRepBody  ");
            // Trim is called directly, so strCondition must not be null; an empty or blank string
            // returns every body row.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }

        /// <summary>
        /// Mapping mirrors the column list in GetBodyList; a column renamed or dropped there makes
        /// the reader indexer throw here.
        /// </summary>
        private static List<ValreRelTyreRepBody> SetBodyData(StringBuilder strSql)
        {
            List<ValreRelTyreRepBody> Models = new List<ValreRelTyreRepBody>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ValreRelTyreRepBody _model = new ValreRelTyreRepBody();
                    _model.BillNo = System.Convert.ToString(dataReader["BillNo"]);
                    // SerialNo, RealMil and PlanMil are converted to decimal without DBNull
                    // checks, so these columns must hold values.
                    _model.SerialNo = System.Convert.ToDecimal(dataReader["SerialNo"]);
                    _model.PluCode = System.Convert.ToString(dataReader["PluCode"]);
                    _model.PluCode_Ref = System.Convert.ToString(dataReader["PluCode_Ref"]);
                    _model.PluName = System.Convert.ToString(dataReader["PluName"]);
                    _model.Spec = System.Convert.ToString(dataReader["Spec"]);
                    _model.PcNo = System.Convert.ToString(dataReader["PcNo"]);
                    _model.TyreType = System.Convert.ToString(dataReader["TyreType"]);
                    _model.TyreType_Ref = System.Convert.ToString(dataReader["TyreType_Ref"]);
                    _model.TyrePos = System.Convert.ToString(dataReader["TyrePos"]);
                    _model.TyrePos_Ref = System.Convert.ToString(dataReader["TyrePos_Ref"]);
                    _model.NewPluCode = System.Convert.ToString(dataReader["NewPluCode"]);
                    _model.NewPluCode_Ref = System.Convert.ToString(dataReader["NewPluCode_Ref"]);
                    _model.NewPluName = System.Convert.ToString(dataReader["NewPluName"]);
                    _model.NewSpec = System.Convert.ToString(dataReader["NewSpec"]);
                    _model.NewPcNo = System.Convert.ToString(dataReader["NewPcNo"]);
                    _model.TyreStatus = System.Convert.ToString(dataReader["TyreStatus"]);
                    _model.TyreStatus_Ref = System.Convert.ToString(dataReader["TyreStatus_Ref"]);
                    _model.Remark = System.Convert.ToString(dataReader["Remark"]);
                    _model.RealMil = System.Convert.ToDecimal(dataReader["RealMil"]);
                    _model.NewTyreType = System.Convert.ToString(dataReader["NewTyreType"]);
                    _model.NewTyreType_Ref = System.Convert.ToString(dataReader["NewTyreType_Ref"]);                 
                    _model.PlanMil = System.Convert.ToDecimal(dataReader["PlanMil"]);
                    Models.Add(_model);
                }
                dataReader.Close();
            }
            return Models;
        }

        /// <summary>
        /// Lists every truck visible to the user for use as a choice list, with display text built
        /// from number and spec.
        /// </summary>
        internal static List<ValreRelTyreRepHeadRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        { 
            // An empty tb makes ranges 3 and 2 fall back to an OrgCode filter, so tValreRelTruck
            // must have an OrgCode column.
            string stda = GetRangDAStr("",userid,usercode,orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       TruckNo,TruckSpec");
            strSql.Append("  from tValreRelTruck");
            if (!string.IsNullOrEmpty(stda))
            {
                strSql.Append(" where " + stda);
            }
            List<ValreRelTyreRepHeadRefValreRelTruck> Models = new List<ValreRelTyreRepHeadRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ValreRelTyreRepHeadRefValreRelTruck _model = new ValreRelTyreRepHeadRefValreRelTruck();
                    _model.TruckNo = System.Convert.ToString(dataReader["TruckNo"]);
                    // TruckSpec is replaced by a combined label: TruckNo A1 with spec X becomes
                    // "A1-X".
                    _model.TruckSpec = _model.TruckNo + "-" + System.Convert.ToString(dataReader["TruckSpec"]);                
                    Models.Add(_model);
                }
                dataReader.Close();
            }
            return Models;
        
        }

        /// <summary>
        /// 权限处理 tb:主query modTruckPj
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Turns the user's VISIBLERANGE into SQL text; OPERATERANGE is read but not used in
            // the result.
            string strDA = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");//0是全部,1是本部门,2是部门和下级,3是自己创建.4不可见
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@USERID and ISDELETE=0");
            // Both ranges start at "4" so a user with no matching authority row gets the most
            // restrictive filter.
            string visiblerange = "4"; string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // The user id is bound as a parameter, with null sent as an empty string, which
            // matches no user and so leads to the default range.
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dataReader = db.ExecuteReader(cmd))
            {
                while (dataReader.Read())
                {
                    visiblerange = System.Convert.ToString(dataReader["VISIBLERANGE"]);
                    operaterange = System.Convert.ToString(dataReader["OPERATERANGE"]);
                    // Only the first authority row is used; any further rows for the same user are
                    // ignored.
                    break;
                }
                dataReader.Close();
            }
            //注意：查询功能只取VISIBLERANGE,新增、修改、删除等只取OPERATERANGE
            if (visiblerange == "4")
            {//不可见
                // "1=2" is always false, so the query returns no rows while remaining valid SQL
                // when ANDed with a caller condition.
                strDA = "1=2";
            }
            else if (visiblerange == "3")
            {//自己创建的
                if (tb == "index")
                {
                    // Head rows are limited to those whose UserCode equals the caller's usercode,
                    // with quotes doubled.
                    strDA = " UserCode='" + SqlEscape(usercode) + "'";
                }
                else
                {
                    strDA = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                }
            }
            else if (visiblerange == "2")
            {//部门及下辖部门
                if (tb == "index")
                {
                    // Company id and department name for the user come from RangeDA; the filter
                    // keeps rows whose UserCode belongs to a user who is in that company and also
                    // has that department name.
                    CalbeRo.EntityDA.RangeDA rgda = new CalbeRo.EntityDA.RangeDA();
                    string corpid = rgda.GetCORPID(userid);
                    string deptname = rgda.GetDEPTNAME(userid);
                    strDA = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlEscape(corpid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlEscape(deptname) + "'))";
                }
                else
                {
                    strDA = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                }
            }
            else if (visiblerange == "1")
            {//本部门
                // Range 1 filters on OrgCode for every tb value, unlike ranges 3 and 2.
                strDA = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
            }
            // Range "0" or any unlisted value leaves strDA empty, and callers then add no filter,
            // so every row is visible.
            return strDA;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a SQL string literal; null becomes an
        /// empty string.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
