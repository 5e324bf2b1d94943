/**********************************************
 * 类作用：   数据访问：已完成进货行维
 ***********************************************/
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
namespace CalbeRo.Areas.TruckMng.DAL.ValreRelTyreWx
{
    using CalbeRo.Areas.TruckMng.Models.ValreRelTyreWx;
    /// <summary>
    /// 已完成进货行维
    /// </summary>
    public class ValreRelTyreWxDAL
    {

        /// <summary>
        ///  检索
        /// </summary>
        /// <param name="strCondition">检索条件</param>
        /// <returns>符合条件实体集</returns>
        public static List<ValreRelTyreWx> GetDataList(string strCondition, string userid, string usercode, string orgcode)
        {
            //考虑该用户的权限
            string rightstr = ValreRelTyreWxDAL.GetRangDAStr("", userid, usercode, orgcode);
            // Both parts are parenthesised. For example, "TruckNo='A' or TruckNo='B'" with range "
            // UPPER(OrgCode)='X'" becomes "(TruckNo='A' or TruckNo='B') and (
            // UPPER(OrgCode)='X')", so an OR in the caller's condition cannot escape the range.
            // GetRangDAStr is called with an empty tb, so visibility ranges 1, 2 and 3 all filter
            // by OrgCode here.
            if (!string.IsNullOrEmpty(rightstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = "(" + strCondition + ") and (" + rightstr + ")";
                }
                else
                {
                    strCondition = rightstr;
                }
            }



            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("SerialNo,OrgCode,");
            // The _Ref columns are scalar subqueries: organisation display text, truck spec, part
            // BarCode, and language-0 enum names for TyreType and TyrePos. Each must yield at most
            // one row per tyre row, and a missing match reads back as an empty string.
            strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tValreRelTyreWx.OrgCode) as OrgCode_Ref");
            strSql.Append(",TruckNo,");
            strSql.Append("(select TruckSpec from tValreRelTruck where TruckNo=tValreRelTyreWx.TruckNo) as TruckNo_Ref");
            strSql.Append(",PcNo,PluCode,");
            strSql.Append("(select BarCode from tMsTruckPlu where PluCode=tValreRelTyreWx.PluCode) as PluCode_Ref");
            strSql.Append(",PluName,Spec,TyreType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tValreRelTyreWx.TyreType) as TyreType_Ref");
            strSql.Append(",TyrePos,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99015 and EnumValueID=tValreRelTyreWx.TyrePos) as TyrePos_Ref");
            strSql.Append(",WxTotal,WxDate,EtpName,Remark");
            strSql.Append(" from tValreRelTyreWx  ");
            // The merged condition is raw SQL after WHERE. With range "1=2", no rows come back
            // whatever the caller asked.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            return SetData(strSql);
        }
        /// <summary>
        ///  根据获得统一参数
        ///  strCondition:查询条件
        ///  与下拉框框一起
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static ValreRelTyreWx GetData(string condition, string userid, string usercode, string orgcode)
        {
            // Returns the first row in the database's unspecified order, since no ORDER BY is
            // added. With no match a new ValreRelTyreWx is returned rather than null.
            List<ValreRelTyreWx> retlist = GetDataList(condition, userid, usercode, orgcode);
            if (retlist.Count > 0)
                return retlist[0];
            else
                return new ValreRelTyreWx();
        }

        /// <summary>
        /// Opens the default configured database and maps each row into a new ValreRelTyreWx. The
        /// reader closes when the using block ends. NULL text columns become empty strings through
        /// Convert.ToString.
        /// </summary>
        private static List<ValreRelTyreWx> SetData(StringBuilder strSql)
        {
            List<ValreRelTyreWx> retlist = new List<ValreRelTyreWx>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelTyreWx ret = new ValreRelTyreWx();

                    // SerialNo and WxTotal are read with Convert.ToDecimal and no DBNull check, so
                    // a NULL in either throws InvalidCastException and the whole list is lost.
                    ret.SerialNo = Convert.ToDecimal(reader["SerialNo"]);
                    ret.OrgCode = Convert.ToString(reader["OrgCode"]);
                    ret.OrgCode_Ref = Convert.ToString(reader["OrgCode_Ref"]);
                    ret.TruckNo = Convert.ToString(reader["TruckNo"]);
                    ret.TruckNo_Ref = Convert.ToString(reader["TruckNo_Ref"]);
                    ret.PcNo = Convert.ToString(reader["PcNo"]);
                    ret.PluCode = Convert.ToString(reader["PluCode"]);
                    ret.PluCode_Ref = Convert.ToString(reader["PluCode_Ref"]);
                    ret.PluName = Convert.ToString(reader["PluName"]);
                    ret.Spec = Convert.ToString(reader["Spec"]);
                    ret.TyreType = Convert.ToString(reader["TyreType"]);
                    ret.TyreType_Ref = Convert.ToString(reader["TyreType_Ref"]);
                    ret.TyrePos = Convert.ToString(reader["TyrePos"]);
                    ret.TyrePos_Ref = Convert.ToString(reader["TyrePos_Ref"]);
                    ret.WxTotal = Convert.ToDecimal(reader["WxTotal"]);
                    ret.WxDate = Convert.ToString(reader["WxDate"]);
                    ret.EtpName = Convert.ToString(reader["EtpName"]);
                    ret.Remark = Convert.ToString(reader["Remark"]);
                    retlist.Add(ret);
                }
                reader.Close();
            }
            return retlist;

        }


        /// <summary>
        ///  所属机构下拉框
        /// </summary>
        /// <returns></returns>
        internal static List<ValreRelTyreWxRefMsTruckOrg> GetOrgCodeList()
        {
            // The organisation list is not filtered by the user's range; every row of vMsTruckOrg
            // is returned.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // CodeAndName is rebuilt as OrgCode + '-' + the view's CodeAndName. Under SQL Server's
            // default NULL handling, a NULL in either part makes the whole value NULL, which reads
            // back as an empty string.
            strSql.Append("       OrgCode,OrgName,OrgCode + '-' + CodeAndName as CodeAndName");
            strSql.Append("  from vMsTruckOrg");

            List<ValreRelTyreWxRefMsTruckOrg> retlist = new List<ValreRelTyreWxRefMsTruckOrg>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    var temp = new ValreRelTyreWxRefMsTruckOrg();
                    temp.OrgCode = Convert.ToString(reader["OrgCode"]);
                    temp.OrgName = Convert.ToString(reader["OrgName"]);
                    temp.CodeAndName = Convert.ToString(reader["CodeAndName"]);

                    retlist.Add(temp);
                }
                reader.Close();
            }
            return retlist;
        }

        /// <summary>
        ///  车头下拉框
        /// </summary>
        /// <returns></returns>
        internal static List<ValreRelTyreWxRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            #region 考虑该用户的权限

            // Uses the same range as the listing with an empty tb. The truck list is therefore
            // limited by tValreRelTruck.OrgCode for ranges 1 to 3 and is empty for range 4.
            string rightstr = ValreRelTyreWxDAL.GetRangDAStr("", userid, usercode, orgcode);

            #endregion

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Display text joins number and spec, e.g. TruckNo T1 with TruckSpec 6x4 gives
            // "T1-6x4".
            strSql.Append("       TruckNo,TruckSpec,TruckNo + '-' + TruckSpec as CodeAndName");
            strSql.Append("  from tValreRelTruck");
            // Only the range fragment forms the WHERE; an empty fragment lists every truck.
            if (!string.IsNullOrEmpty(rightstr))
            {
                strSql.Append(" where " + rightstr);
            }

            List<ValreRelTyreWxRefValreRelTruck> retlist = new List<ValreRelTyreWxRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    var temp = new ValreRelTyreWxRefValreRelTruck();
                    temp.TruckNo = Convert.ToString(reader["TruckNo"]);
                    temp.TruckSpec = Convert.ToString(reader["TruckSpec"]);
                    temp.CodeAndName = Convert.ToString(reader["CodeAndName"]);

                    retlist.Add(temp);
                }
                reader.Close();
            }
            return retlist;
        }


        #region  权限方法
        /// <summary>
        /// 用户权限
        /// 机构范围
        /// OrgCode
        ///UserCode
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Same rules as ValreRelBsAuditDAL.GetRangDAStr, but the visibility comes from the
            // 'modTruckPj' entry of VW_User_Authority. Only the first non-deleted row for the user
            // is read.
            string returnvalue = "";

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@USERID and ISDELETE=0");


            // No authority row leaves VISIBLERANGE at "4", which blocks everything just like an
            // explicit "4".
            string VISIBLERANGE = "4", OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? string.Empty);
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                if (reader.Read())
                {
                    VISIBLERANGE = Convert.ToString(reader["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(reader["OPERATERANGE"]);
                }
                reader.Close();
            }

            if (VISIBLERANGE == "4")
            {
                // 1=2 never holds, so every query using this fragment returns no rows.
                returnvalue = "1=2";
            }
            else if (VISIBLERANGE == "3")
            {//本人

                // The calls in this class pass an empty tb, so they take the OrgCode branch.
                // UserCode filtering only applies when a caller passes "index".
                if (tb == "index")
                {
                    returnvalue = " UserCode='" + SqlQuote(usercode) + "'";
                }
                else
                {
                    returnvalue = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "2")
            {
                if (tb == "index")
                {
                    var rangeDA = new CalbeRo.EntityDA.RangeDA();
                    //根据 IID 获取公司id(rangeDA.GetCORPID)
                    //根据 IID 获取部门名称(rangeDA.GetDEPTNAME)
                    string CORPID = rangeDA.GetCORPID(userid);
                    string DEPTNAME = rangeDA.GetDEPTNAME(userid);

                    // Matches users in company CORPID and department DEPTNAME; the two values are
                    // placed as quoted literals after SqlQuote.
                    returnvalue = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlQuote(CORPID) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(DEPTNAME) + "'))";
                }
                else
                {
                    returnvalue = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "1")
            {
                //所有人
                returnvalue = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }

            // An unrecognised VISIBLERANGE returns "", which the callers in this class treat as no
            // filter.
            return returnvalue;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlQuote(string value)
        {
            // Doubles single quotes for use inside a '...' literal, e.g. a'b becomes a''b. Null
            // becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        #endregion
    }
}
