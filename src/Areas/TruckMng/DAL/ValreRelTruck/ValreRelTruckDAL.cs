/*
 * Reads truck records and their related tables (fees, fuel rows, drivers, teams, monthly figures)
 * into model lists, and sets a truck's team. Each list method appends an optional where clause and
 * sort to a fixed SELECT, then passes the SQL to a private mapper. The mapper runs it through the
 * Enterprise Library Database and copies each row into a new model object. GetRangDAStr reads the
 * user's visible range for modTruckCar and turns it into an extra where fragment. GetDataList,
 * GetDrvCodeList and GetTruckNoList join that fragment onto the caller's condition with "and". The
 * single-item getters call the list methods and take the first row.
 */
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.TruckMng.Models.ValreRelTruck;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Text;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelTruck
{
    /// <summary>
    /// Holds no state: every method opens its own Database through
    /// DatabaseFactory.CreateDatabase(), so calls are independent and can be made in any order.
    /// </summary>
    public class ValreRelTruckDAL
    {
          #region 卡车维护
          /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            //判断数据权限
            string settingrang = GetRangDAStr("", userid, usercode, orgcode);
            // The range fragment is joined after the caller's condition, e.g. condition
            // "TruckNo='A1'" and range " UPPER(OrgCode)='X'" give "TruckNo='A1' and
            // UPPER(OrgCode)='X'". When the range is empty, strCondition passes through unchanged
            // and must then be non-null for the Trim call below.
            if (!string.IsNullOrEmpty(settingrang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + settingrang;   
                }
                else {
                    strCondition = settingrang;   
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // RowNumber is numbered by OrgCode inside the query, independent of any order by added
            // below, so with a TruckNo sort the rows may come back numbered 3, 1, 2.
            strSql.Append("ROW_NUMBER() OVER (ORDER BY OrgCode) AS RowNumber,OrgCode,TruckNo,TruckSpec,TruckType,");
            // Each *_Ref column is a scalar subquery that looks up a display name in tSysEnumValue
            // for LangId 0 and a fixed EnumTypeID per column; no match yields NULL, which the
            // mapper turns into an empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99019 and EnumValueID=tValreRelTruck.TruckType) as TruckType_Ref");
            strSql.Append(",TrunkColor,TrunkBrand,LoadCount,CjNo,FdjNo,GzDate,ZrDate");
            strSql.Append(",DrvCode,");
            // The driver name is looked up in tValreRelDriver by DrvCode; being a scalar subquery,
            // it raises an error if more than one driver row shares the code. The truck's own
            // DrvName column is read separately.
            strSql.Append("(select DrvName from tValreRelDriver where DrvCode=tValreRelTruck.DrvCode) as DrvCode_Ref");
            strSql.Append(",DrvName,NowStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99018 and EnumValueID=tValreRelTruck.NowStatus) as NowStatus_Ref");
            strSql.Append(",TruncClass,NsDqDate,VerifiType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99016 and EnumValueID=tValreRelTruck.VerifiType) as VerifiType_Ref");
            strSql.Append(",InsureType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99021 and EnumValueID=tValreRelTruck.InsureType) as InsureType_Ref");
            strSql.Append(",InsureDate,AcciDate,AcciExplain,DealResult,RepairDate,IsRotine,Remark");
            strSql.Append(",Emissions,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99031 and EnumValueID=tValreRelTruck.Emissions) as Emissions_Ref");
            strSql.Append(",BizProperty,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99032 and EnumValueID=tValreRelTruck.BizProperty) as BizProperty_Ref");
            strSql.Append(",NativeAddr,MngOrg");
            strSql.Append(",Property,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99033 and EnumValueID=tValreRelTruck.Property) as Property_Ref");
            strSql.Append(",FuelType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99034 and EnumValueID=tValreRelTruck.FuelType) as FuelType_Ref");
            strSql.Append(",Level2Date,UnloadFuel,CraneFuel,BasisFuel,TonMilFuel");
            // OWNER_REF is the shortname of the info_client row whose GID equals the truck's
            // OWNER.
            strSql.Append(",OWNER,(select shortname from info_client where GID=tValreRelTruck.OWNER) OWNER_REF,WORKNO,LINKTRUCKNO");
            strSql.Append(" from tValreRelTruck  ");
            // A where clause is added only when the condition is non-blank after trimming, so a
            // condition of spaces means no filter.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            
            // An order by is added only when DatasetSort.Getsortstring returns a non-empty string
            // for the given sort.
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获得一条数据
        /// </summary>
        public static CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck GetData(string condition, string userid, string usercode, string orgcode)
        {
            // No sort is passed, so the first row is whatever order the database returns. When
            // nothing matches, an empty model is returned rather than null, so callers cannot test
            // for null to detect a miss.
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck> list = GetDataList(condition, userid, usercode, orgcode, null);

            if (list.Count > 0)
                return list[0];
            else
                return new CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck();
        }

        /// <summary>
        /// Expects every column named below to be in the result set; a missing column makes the
        /// reader's indexer throw. Convert.ToString maps DBNull to an empty string, but
        /// Convert.ToDecimal throws on DBNull, so LoadCount and the four fuel columns must be
        /// non-null in every row read.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck> SetData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            // The reader sits in a using block, so it is disposed even if mapping a row throws
            // part way through the list.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck item = new CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruck();
                    item.RowNumber = Convert.ToString(dr["RowNumber"]);
                    item.OrgCode = Convert.ToString(dr["OrgCode"]);
                    item.TruckNo = Convert.ToString(dr["TruckNo"]);
                    item.TruckSpec = Convert.ToString(dr["TruckSpec"]);
                    item.TruckType = Convert.ToString(dr["TruckType"]);
                    item.TruckType_Ref = Convert.ToString(dr["TruckType_Ref"]);
                    item.TrunkColor = Convert.ToString(dr["TrunkColor"]);
                    item.TrunkBrand = Convert.ToString(dr["TrunkBrand"]);
                    item.LoadCount = Convert.ToDecimal(dr["LoadCount"]);
                    item.CjNo = Convert.ToString(dr["CjNo"]);
                    item.FdjNo = Convert.ToString(dr["FdjNo"]);
                    item.GzDate = Convert.ToString(dr["GzDate"]);
                    item.ZrDate = Convert.ToString(dr["ZrDate"]);
                    item.DrvCode = Convert.ToString(dr["DrvCode"]);
                    item.DrvCode_Ref = Convert.ToString(dr["DrvCode_Ref"]);
                    item.DrvName = Convert.ToString(dr["DrvName"]);
                    item.NowStatus = Convert.ToString(dr["NowStatus"]);
                    item.NowStatus_Ref = Convert.ToString(dr["NowStatus_Ref"]);
                    item.TruncClass = Convert.ToString(dr["TruncClass"]);
                    item.NsDqDate = Convert.ToString(dr["NsDqDate"]);
                    item.VerifiType = Convert.ToString(dr["VerifiType"]);
                    item.VerifiType_Ref = Convert.ToString(dr["VerifiType_Ref"]);
                    item.InsureType = Convert.ToString(dr["InsureType"]);
                    item.InsureType_Ref = Convert.ToString(dr["InsureType_Ref"]);
                    item.InsureDate = Convert.ToString(dr["InsureDate"]);
                    item.AcciDate = Convert.ToString(dr["AcciDate"]);
                    item.AcciExplain = Convert.ToString(dr["AcciExplain"]);
                    item.DealResult = Convert.ToString(dr["DealResult"]);
                    item.RepairDate = Convert.ToString(dr["RepairDate"]);
                    item.IsRotine = Convert.ToString(dr["IsRotine"]);
                    item.Remark = Convert.ToString(dr["Remark"]);
                    item.Emissions = Convert.ToString(dr["Emissions"]);
                    item.Emissions_Ref = Convert.ToString(dr["Emissions_Ref"]);
                    item.BizProperty = Convert.ToString(dr["BizProperty"]);
                    item.BizProperty_Ref = Convert.ToString(dr["BizProperty_Ref"]);
                    item.NativeAddr = Convert.ToString(dr["NativeAddr"]);
                    item.MngOrg = Convert.ToString(dr["MngOrg"]);
                    item.Property = Convert.ToString(dr["Property"]);
                    item.Property_Ref = Convert.ToString(dr["Property_Ref"]);
                    item.FuelType = Convert.ToString(dr["FuelType"]);
                    item.FuelType_Ref = Convert.ToString(dr["FuelType_Ref"]);
                    item.Level2Date = Convert.ToString(dr["Level2Date"]);
                    item.UnloadFuel = Convert.ToDecimal(dr["UnloadFuel"]);
                    item.CraneFuel = Convert.ToDecimal(dr["CraneFuel"]);
                    item.BasisFuel = Convert.ToDecimal(dr["BasisFuel"]);
                    item.TonMilFuel = Convert.ToDecimal(dr["TonMilFuel"]);
                    item.OWNER = Convert.ToString(dr["OWNER"]);
                    item.OWNER_REF= Convert.ToString(dr["OWNER_REF"]);
                    item.WORKNO = Convert.ToString(dr["WORKNO"]);
                    item.LINKTRUCKNO = Convert.ToString(dr["LINKTRUCKNO"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

          #region 卡车费用维护
          /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee> GetTruckFeeList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // Because of select *, the mapper depends on the table having GID, TruckNo, FeeDate,
            // FeeName, Amount, Remark and Inserted; any other columns are ignored.
            strSql.Append(" select * from tmswlTruckFee ");
            // The query is built from strCondition and sort alone, with no visible-range fragment
            // joined on. A null strCondition throws at Trim.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            return SetTruckFee(strSql);
        }

        /// <summary>
        /// 获得一条数据
        /// </summary>
        public static CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee GetTruckFee(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            // Same pattern as GetData: the first row in database order, or an empty model when
            // there is none.
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee> list = GetTruckFeeList(strCondition, userid, usercode, orgcode, null);

            if (list.Count > 0)
                return list[0];
            else
                return new CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee();
        }

        /// <summary>
        /// Every column is read with Convert.ToString, so NULLs become empty strings and Amount
        /// comes back as text, not a number.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee> SetTruckFee(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee item = new CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckFee();
                    item.GID = Convert.ToString(dr["GID"]);
                    item.TruckNo = Convert.ToString(dr["TruckNo"]);
                    item.FeeDate = Convert.ToString(dr["FeeDate"]);
                    item.FeeName = Convert.ToString(dr["FeeName"]);
                    item.Amount = Convert.ToString(dr["Amount"]);
                    item.Remark = Convert.ToString(dr["Remark"]);
                    item.Inserted = Convert.ToString(dr["Inserted"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

          #region 卡车油耗
          /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruckFuel> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("TruckNo,SerialNo,LoadType,");
            // LoadType_Ref uses the same tSysEnumValue lookup as the truck list, with its own
            // EnumTypeID.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99030 and EnumValueID=tValreRelTruckFuel.LoadType) as LoadType_Ref");
            strSql.Append(",Condition1,Ton1,Condition2,Ton2,FuelTotal,Remark,FuelPrice");
            strSql.Append(" from tValreRelTruckFuel  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Rows are always ordered by SerialNo; this method takes no caller sort.
            strSql.Append(" order by SerialNo ");
            return SetBodyData(strSql);
        }

        /// <summary>
        /// SerialNo, Ton1, Ton2, FuelTotal and FuelPrice go through Convert.ToDecimal and throw on
        /// NULL; the text columns become empty strings when NULL.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruckFuel> SetBodyData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruckFuel> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTruckFuel>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelTruckFuel item = new CalbeRo.Areas.TruckMng.Models.ValreRelTruckFuel();
                    item.TruckNo = Convert.ToString(dr["TruckNo"]);
                    item.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    item.LoadType = Convert.ToString(dr["LoadType"]);
                    item.LoadType_Ref = Convert.ToString(dr["LoadType_Ref"]);
                    item.Condition1 = Convert.ToString(dr["Condition1"]);
                    item.Ton1 = Convert.ToDecimal(dr["Ton1"]);
                    item.Condition2 = Convert.ToString(dr["Condition2"]);
                    item.Ton2 = Convert.ToDecimal(dr["Ton2"]);
                    item.FuelTotal = Convert.ToDecimal(dr["FuelTotal"]);
                    item.Remark = Convert.ToString(dr["Remark"]);
                    item.FuelPrice = Convert.ToDecimal(dr["FuelPrice"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

          /// <summary>
          /// Builds the driver pick list of code, name and "code-name" text, e.g. DrvCode "D01" and
          /// DrvName "Driver" give "D01-Driver". Under SQL Server's default null handling, a NULL
          /// in either part makes the + result NULL, which maps to an empty CodeAndName.
          /// </summary>
          internal static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckRefValreRelDriver> GetDrvCodeList(string userid, string usercode, string orgcode)
        {
            //判断数据权限
            String screw = GetRangDAStr("", userid, usercode, orgcode);

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       DrvCode,DrvName,DrvCode + '-' + DrvName as CodeAndName");
            strSql.Append("  from tValreRelDriver");
            // The range fragment is applied to tValreRelDriver, so its OrgCode refers to that
            // table. A range of 1=2 returns no drivers, and an empty range returns every driver.
            if(!string.IsNullOrEmpty(screw)){
                strSql.Append(" where " + screw); 
            }
            
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckRefValreRelDriver> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckRefValreRelDriver>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckRefValreRelDriver item = new CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckRefValreRelDriver();
                    item.DrvCode = Convert.ToString(dr["DrvCode"]);
                    item.DrvName = Convert.ToString(dr["DrvName"]);
                    item.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// 判断权限
        /// </summary>
        /// <param name="tb">列表:index.其它:base</param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Starts from range "4", so a user with no matching, non-deleted modTruckCar row in
            // VW_User_Authority ends up with "1=2", which matches no rows.
            string strRang = "";
            //查询判断权限
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckCar' and USERID=@USERID and ISDELETE=0");
            string visblerang = "4";//查看权限
            string operaterang = "4";//操作权限
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // USERID is bound as a parameter; a null userid becomes an empty string and then
            // matches only a row whose USERID is empty.
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? string.Empty);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // Only the first row is used because of the break. The query has no order by, so
                // if the view holds several rows for the user, which one comes first is not fixed.
                while (dr.Read())
                {
                    visblerang = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterang = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            // usercode and orgcode are written straight into SQL text, so single quotes are
            // doubled, e.g. A'B becomes A''B, which keeps the string literal closing in the right
            // place.
            string safeUsercode = (usercode ?? string.Empty).Replace("'", "''");
            string safeOrgcode = (orgcode ?? string.Empty).Replace("'", "''");
            //如果是EDIT页面中的顾客读取权限判断
            if (visblerang == "4")
            {
                // Range 4 yields a condition that is never true, so every caller gets an empty
                // list.
                strRang = "1=2";
            }
            else if (visblerang == "3")//个人
            {
                // Only tb "index" filters by UserCode. Every caller in this class passes an empty
                // tb, so they get the OrgCode filter.
                if (tb == "index")
                {
                    strRang = " UserCode='" + safeUsercode + "'";
                }
                else
                {
                    // UPPER is applied to the column only, so orgcode must already be in upper
                    // case to match. For example, a stored "abc" matches an argument of "ABC" but
                    // not "abc".
                    strRang = " UPPER(OrgCode)='" + safeOrgcode + "'";
                }
            }
            else if (visblerang == "2")//所辖部门
            {
                // Ranges 2 and 1 produce the same OrgCode filter as range 3 does outside the index
                // page.
                strRang = " UPPER(OrgCode)='" + safeOrgcode + "'";
            }
            else if (visblerang == "1")//单位
            {
                strRang = " UPPER(OrgCode)='" + safeOrgcode + "'";
            }
            // Any other value, including a NULL VISIBLERANGE (read as an empty string), leaves
            // strRang empty, and the callers then add no range filter at all.
            return strRang;
        }


        #region 车队主页面
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckTeam> GetTruckTeamList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // Uses select * plus COMPANYNAME, taken from company where codename equals the team's
            // orgcode. The mapper needs GID, ORGCODE, TEAMNAME and INSERTED to be among the
            // table's columns.
            strSql.Append(" select *,(select name from company where codename=orgcode) COMPANYNAME from tValreRelTruckTeam ");
            // Because IsNullOrEmpty is tested here rather than Trim, a null condition is accepted
            // and simply means no where clause.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            return SetTruckTeamData(strSql);
        }

        /// <summary>
        /// All five fields are read as strings, so a team without a matching company row gets an
        /// empty COMPANYNAME.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckTeam> SetTruckTeamData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckTeam> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckTeam>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckTeam item = new CalbeRo.Areas.TruckMng.Models.ValreRelTruck.ValreRelTruckTeam();
                    item.GID = Convert.ToString(dr["GID"]);
                    item.ORGCODE = Convert.ToString(dr["ORGCODE"]);
                    item.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    item.TEAMNAME = Convert.ToString(dr["TEAMNAME"]);
                    item.INSERTED = Convert.ToString(dr["INSERTED"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        #endregion


        #region 更新运单车队
        /// <summary>
        /// 更新运单车队
        /// </summary>
        /// <param name="TRUCKNO"></param>
        /// <param name="TEAMGID"></param>
        /// <returns></returns>
        public static int UpdTeamTruck(string TRUCKNO, string TEAMGID)
        {
            StringBuilder strSql = new StringBuilder();
            // Matches by TruckNo, so every row with that number gets the team. The result is the
            // affected row count, which is 0 when no truck matches.
            strSql.Append(" update tValreRelTruck set TEAMGID=@TEAMGID where TruckNo=@TRUCKNO ");
            int result = 0;
            //执行
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // Null arguments are bound as empty strings, so a null TEAMGID stores an empty string
            // rather than NULL.
            db.AddInParameter(cmd, "@TEAMGID", DbType.String, TEAMGID ?? string.Empty);
            db.AddInParameter(cmd, "@TRUCKNO", DbType.String, TRUCKNO ?? string.Empty);
            result = db.ExecuteNonQuery(cmd);
            return result;
        }
        #endregion

        #region 订单工单通知
        /// <summary>
        /// 获得数据列表
        /// </summary>
        internal static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckSimplemb> GetTruckNoList(string userid, string usercode, string orgcode,string condition)
        {
            //判断数据权限
            string settingrang = GetRangDAStr("", userid, usercode, orgcode);

            StringBuilder strSql = new StringBuilder();
            // isnull turns a missing driver or missing mobile into an empty string in SQL, before
            // the mapper sees it.
            strSql.Append("  SELECT A.TruckNo,A.DrvCode,isnull((select Mobile from tValreRelDriver B where B.DrvCode=A.DrvCode),'') as Mobile   ");
            // Joins work number and truck number, e.g. WORKNO "W01" and TruckNo "A123" give
            // "W01-A123"; a NULL WORKNO makes the whole value NULL under the default setting,
            // which maps to empty.
            strSql.Append("  ,A.WORKNO+'-'+A.TruckNo as WORKNOTruckNo    ");
            strSql.Append("  ,(select  drvname from tValreRelDriver where drvcode= A.drvcode) DrvName   ");
            strSql.Append("  ,(select name from company where codename= A.orgcode) COMPANYNAME   ");
            // The team name is found only when the team row matches both the truck's TEAMGID and
            // its TruckNo.
            strSql.Append("  ,(select teamname from tValrerelTruckTeam where GID=A.TEAMGID and TruckNo= A.TruckNo) TEAMNAME   ");
            strSql.Append("  from tValreRelTruck A ");
            // The caller's condition comes first, and the range is joined to it with "and". With
            // no condition, the range alone becomes the where clause; with neither, there is no
            // where clause.
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
                if (!string.IsNullOrEmpty(settingrang))
                {
                    strSql.Append(" and " + settingrang);
                }
            }
            else if (!string.IsNullOrEmpty(settingrang))
            {
                strSql.Append(" where " + settingrang);
            }
            

            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckSimplemb> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckSimplemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckSimplemb item = new CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckSimplemb();
                    item.TruckNo = Convert.ToString(dr["TruckNo"]);
                    item.DrvCode = Convert.ToString(dr["DrvCode"]);
                    item.DrvName = Convert.ToString(dr["DrvName"]);
                    item.Mobile = Convert.ToString(dr["Mobile"]);
                    item.WORKNOTruckNo = Convert.ToString(dr["WORKNOTruckNo"]);
                    item.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    item.TEAMNAME = Convert.ToString(dr["TEAMNAME"]);
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        #endregion
        #region 月底统计
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckMonthmb> GetTruckMonthList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Only these six columns are selected, and there is no order by, so row order is not
            // fixed.
            strSql.Append("select GID,TRUCKNO,ACCDATE,ZJF,BXF,GZCR from tmswltruck_month ");
            // A null strCondition throws at Trim, and a condition of only spaces means no filter.
            if(strCondition.Trim()!=string.Empty)
            {
               strSql.Append(" where " +strCondition);
            }
           
            return SetTruckMonthData(strSql);
        }
        /// <summary>
        /// All six columns are read as strings, so NULL values come back as empty strings and no
        /// conversion can fail.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckMonthmb> SetTruckMonthData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckMonthmb> list = new List<CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckMonthmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckMonthmb item = new CalbeRo.Areas.TruckMng.Models.ValreRelTruck.TruckMonthmb();
                   item.GID= Convert.ToString(dr["GID"]) ;
                   item.TRUCKNO= Convert.ToString(dr["TRUCKNO"]) ;
                   item.ACCDATE= Convert.ToString(dr["ACCDATE"]) ;
                   item.ZJF= Convert.ToString(dr["ZJF"]) ;
                   item.BXF= Convert.ToString(dr["BXF"]) ;
                   item.GZCR= Convert.ToString(dr["GZCR"]) ;
                   list.Add(item);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

    }
}
