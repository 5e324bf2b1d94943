/*
 * Reads truck dispatch bills and their related rows from the database and maps each result row
 * into model objects: bill heads, pound rows, fixed-fee rows, and lookup lists of trucks, drivers
 * and DJ bill numbers. Every reader method builds a SQL string, runs it through Enterprise
 * Library's default Database, and copies columns by name into new entities, so each alias in a
 * SELECT must match the name read back. GetRangDAStr turns the user's visibility setting into a
 * WHERE fragment. The head, truck, driver and DJ-list queries append that fragment so a user sees
 * only rows in scope. GetTruckFuel computes a rounded fuel figure from one truck's rate row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using CalbeRo.Areas.TruckMng.Models.ValreRelDjPc;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelDjPc
{
    /// <summary>
    /// Holds no state: every method creates its own Database and disposes its own reader, so
    /// callers may invoke them in any order.
    /// </summary>
    public class ValreRelDjPcDAL
    {
        #region 基本方法

        #region 获得数据列表(派车单) GetDataList
        /// <summary>
        /// strCondition is raw SQL placed after WHERE, so any values in it must already be quoted,
        /// as GetHeadDataByBillNo does with SqlValue. The result is further restricted to the
        /// caller's visibility scope.
        /// </summary>
        public static List<ValreRelPcHead> GetDataList(string strCondition,string userid, string usercode, string orgcode)
        {
            #region 获取数据

            // The "index" mode means a user limited to their own bills matches either as UserCode
            // or as DdCode. If the user has no authority row, the scope is "1=2" and an empty list
            // comes back.
            string rangDaStr = GetRangDAStr("index",userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangDaStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The caller's condition is joined without parentheses, and AND binds tighter
                    // than OR. A condition containing OR therefore needs its own parentheses to
                    // stay inside the scope.
                    strCondition = strCondition + " and " + rangDaStr;
                }
                else
                {
                    strCondition = rangDaStr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(",TruckNo,");
            // Each correlated subquery turns a code into a display value. No match yields NULL,
            // which SetData reads as an empty string. More than one match makes SQL Server raise
            // an error for the whole query.
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=tValreRelPcHead.TruckNo) as TruckNo_Ref");
            strSql.Append(",DrvCode,");
            strSql.Append("(select DrvName from tValreRelDriver where DrvCode=tValreRelPcHead.DrvCode) as DrvCode_Ref");
            strSql.Append(",DrvName,Mobile,dbo.trimdate(ExpDate) ExpDate");
            strSql.Append(",DstArea,DetiNation,FactoryAddr,LinkTel,LinkMan,RatedMil");
            strSql.Append(",RatedFuel,FuelQty,RealMil,RealFuel,NoLoadMil,OverLoadMil,Ton");
            strSql.Append(",AroundTon,LoadCount,ArriveDate,DdCode,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tValreRelPcHead.DdCode) as DdCode_Ref");
            strSql.Append(",DdName,ReturnDate,RefBillNo,Remark");
            strSql.Append(",BillStatus,");
            // The EnumTypeID chooses which enum list labels the status, and LangId=0 fixes the
            // language. The label lands in the matching _Ref property.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=tValreRelPcHead.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=tValreRelPcHead.FeeStatus) as FeeStatus_Ref");
            // TimeMark is converted to bigint in SQL, so the reader hands Convert.ToDecimal an
            // integer.
            strSql.Append(",GId,TotalMil, convert(bigint ,TimeMark) as TimeMark,LoadPlace,LoadFuel,NoLoadFuel,BsType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99025 and EnumValueID=tValreRelPcHead.BsType) as BsType_Ref");
            strSql.Append(",ArriveTime,ReturnTime");
            strSql.Append(",BillRises1,ChangedMil,ChangedFuel,ChangedReson");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=tValreRelPcHead.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(",RunTimes,PcBillType");
            strSql.Append(" from tValreRelPcHead  ");
            // When the caller gives no condition and the scope is empty (a visibility value other
            // than 1 to 4), no WHERE is added and every head row is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
        
            #endregion
            List<ValreRelPcHead> list =SetData(strSql);

            return list;
        }

        /// <summary>
        /// Only LrDate and JzDate are checked for DBNull; they keep their default when NULL. Text
        /// columns read NULL as "", but Convert.ToDecimal throws InvalidCastException on DBNull. So
        /// a NULL in any numeric column aborts the whole list.
        /// </summary>
        private static List<ValreRelPcHead> SetData(StringBuilder strSql)
        {
            List<ValreRelPcHead> list = new List<ValreRelPcHead>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                #region 封装数据
                while (dataReader.Read())
                {
                    ValreRelPcHead entity = new ValreRelPcHead();
                    entity.BillNo = Convert.ToString(dataReader["BillNo"]);
                    if (dataReader["LrDate"] != DBNull.Value)
                        entity.LrDate =Convert.ToDateTime(dataReader["LrDate"]);
                    if (dataReader["JzDate"] != DBNull.Value)
                        entity.JzDate = Convert.ToDateTime(dataReader["JzDate"]);
                    entity.UserCode = Convert.ToString(dataReader["UserCode"]);
                    entity.UserName = Convert.ToString(dataReader["UserName"]);
                    entity.OrgCode = Convert.ToString(dataReader["OrgCode"]);
                    entity.OrgName = Convert.ToString(dataReader["OrgName"]);
                    entity.TruckNo = Convert.ToString(dataReader["TruckNo"]);
                    entity.TruckNo_Ref = Convert.ToString(dataReader["TruckNo_Ref"]);
                    entity.DrvCode = Convert.ToString(dataReader["DrvCode"]);
                    entity.DrvName = Convert.ToString(dataReader["DrvName"]);
                    entity.DrvCode_Ref = Convert.ToString(dataReader["DrvCode_Ref"]);
                    entity.Mobile = Convert.ToString(dataReader["Mobile"]);
                    // ExpDate is kept as text, in whatever form the SQL function in the SELECT
                    // returns it.
                    entity.ExpDate = Convert.ToString(dataReader["ExpDate"]);
                    entity.DstArea = Convert.ToString(dataReader["DstArea"]);
                    entity.DetiNation = Convert.ToString(dataReader["DetiNation"]);
                    entity.FactoryAddr = Convert.ToString(dataReader["FactoryAddr"]);
                    entity.LinkTel = Convert.ToString(dataReader["LinkTel"]);
                    entity.LinkMan = Convert.ToString(dataReader["LinkMan"]);
                    entity.RatedMil = Convert.ToDecimal(dataReader["RatedMil"]);
                    entity.RatedFuel = Convert.ToDecimal(dataReader["RatedFuel"]);
                    entity.FuelQty = Convert.ToDecimal(dataReader["FuelQty"]);
                    entity.RealMil = Convert.ToDecimal(dataReader["RealMil"]);
                    entity.RealFuel = Convert.ToDecimal(dataReader["RealFuel"]);
                    entity.NoLoadMil = Convert.ToDecimal(dataReader["NoLoadMil"]);
                    entity.OverLoadMil = Convert.ToDecimal(dataReader["OverLoadMil"]);
                    entity.Ton = Convert.ToDecimal(dataReader["Ton"]);
                    entity.AroundTon = Convert.ToDecimal(dataReader["AroundTon"]);
                    entity.LoadCount = Convert.ToDecimal(dataReader["LoadCount"]);
                    entity.ArriveDate = Convert.ToString(dataReader["ArriveDate"]);
                    entity.DdCode = Convert.ToString(dataReader["DdCode"]);
                    entity.DdCode_Ref = Convert.ToString(dataReader["DdCode_Ref"]);
                    entity.DdName = Convert.ToString(dataReader["DdName"]);
                    entity.ReturnDate = Convert.ToString(dataReader["ReturnDate"]);
                    entity.RefBillNo = Convert.ToString(dataReader["RefBillNo"]);
                    entity.Remark = Convert.ToString(dataReader["Remark"]);
                    entity.BillStatus = Convert.ToString(dataReader["BillStatus"]);
                    entity.BillStatus_Ref = Convert.ToString(dataReader["BillStatus_Ref"]);
                    entity.FeeStatus = Convert.ToString(dataReader["FeeStatus"]);
                    entity.FeeStatus_Ref = Convert.ToString(dataReader["FeeStatus_Ref"]);
                    entity.GId = Convert.ToString(dataReader["GId"]);
                    entity.TotalMil = Convert.ToDecimal(dataReader["TotalMil"]);
                    entity.TimeMark = Convert.ToDecimal(dataReader["TimeMark"]);
                    entity.LoadPlace = Convert.ToString(dataReader["LoadPlace"]);
                    entity.LoadFuel = Convert.ToDecimal(dataReader["LoadFuel"]);
                    entity.NoLoadFuel = Convert.ToDecimal(dataReader["NoLoadFuel"]);
                    entity.BsType = Convert.ToString(dataReader["BsType"]);
                    entity.BsType_Ref = Convert.ToString(dataReader["BsType_Ref"]);
                    entity.ArriveTime = Convert.ToString(dataReader["ArriveTime"]);
                    entity.ReturnTime = Convert.ToString(dataReader["ReturnTime"]);
                    entity.BillRises1 = Convert.ToString(dataReader["BillRises1"]);
                    entity.ChangedMil = Convert.ToDecimal(dataReader["ChangedMil"]);
                    entity.ChangedFuel = Convert.ToDecimal(dataReader["ChangedFuel"]);
                    entity.ChangedReson = Convert.ToString(dataReader["ChangedReson"]);
                    entity.FeeOpStatus = Convert.ToString(dataReader["FeeOpStatus"]);
                    entity.FeeOpStatus_Ref = Convert.ToString(dataReader["FeeOpStatus_Ref"]);
                    entity.RunTimes = Convert.ToDecimal(dataReader["RunTimes"]);
                    entity.PcBillType = Convert.ToString(dataReader["PcBillType"]);
                    
                    list.Add(entity);
                }
                dataReader.Close();
                #endregion
            }
            return list;
        }
        #endregion

        /// <summary>
        /// Goes through GetDataList, so the visibility scope applies. The result is never null:
        /// when the bill is missing or out of scope, a new empty ValreRelPcHead is returned, and
        /// callers can tell only by its empty BillNo. For example, billno A'1 becomes the condition
        /// BillNo='A''1'.
        /// </summary>
        public static ValreRelPcHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            ValreRelPcHead headEntity = null;

            List<ValreRelPcHead> list = ValreRelDjPcDAL.GetDataList(" BillNo='" + SqlValue(billno) + "'", userid, usercode, orgcode);

            // If several heads share the bill number, the first row read wins. Without ORDER BY,
            // which row that is can vary.
            if (list.Count > 0) headEntity = list[0];

            if (headEntity == null)
            {
                headEntity = new ValreRelPcHead();
            }

            return headEntity;
        }

        #region 获得数据列表(派车单–磅单) GetBodyList
        /// <summary>
        /// No visibility scope is applied here, unlike GetDataList. Trim() on a null condition
        /// throws NullReferenceException. An empty or whitespace-only condition returns every pound
        /// row.
        /// </summary>
        public static List<ValreRelDjPound> GetBodyList(string strCondition)
        {
            #region 获取数据

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,DjBillNo,GId,CustCode,");
            // A code with no match in vMsTruckClient gives NULL, read as ""; more than one match
            // raises a SQL error.
            strSql.Append("(select CodeAndName from vMsTruckClient where CustCode=tValreRelDjPound.CustCode) as CustCode_Ref");
            strSql.Append(",CustName,");
            strSql.Append(
                "ClsName,DepartureDate,LoadPlace,UnLoadPlace");
            strSql.Append(
                ",PlanOverLoadMil,PlanNoLoadMil,PlanLoadCount,OverLoadMil,NoLoadMil,LoadCount,PNum,PKgs,Weight");
            strSql.Append(",RatedFuel,RealFuel,TonMil,WorkTime");
            strSql.Append(" from tValreRelDjPound  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            #endregion

            List<ValreRelDjPound> list = SetBodyData(strSql);

            return list;
        }

        /// <summary>
        /// Every numeric column goes through Convert.ToDecimal unguarded, so a NULL SerialNo,
        /// Weight or TonMil throws and no list is returned.
        /// </summary>
        private static List<ValreRelDjPound> SetBodyData(StringBuilder strSql)
        {
            List<ValreRelDjPound> list = new List<ValreRelDjPound>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                #region 封装数据

                while (dataReader.Read())
                {
                    ValreRelDjPound entity = new ValreRelDjPound();
                    entity.BillNo = Convert.ToString(dataReader["BillNo"]);
                    entity.SerialNo = Convert.ToDecimal(dataReader["SerialNo"]);
                    entity.DjBillNo = Convert.ToString(dataReader["DjBillNo"]);
                    entity.GId = Convert.ToString(dataReader["GId"]);
                    entity.CustCode = Convert.ToString(dataReader["CustCode"]);
                    entity.CustCode_Ref = Convert.ToString(dataReader["CustCode_Ref"]);
                    entity.CustName = Convert.ToString(dataReader["CustName"]);
                    entity.ClsName = Convert.ToString(dataReader["ClsName"]);
                    entity.DepartureDate = Convert.ToString(dataReader["DepartureDate"]);
                    entity.LoadPlace = Convert.ToString(dataReader["LoadPlace"]);
                    entity.UnLoadPlace = Convert.ToString(dataReader["UnLoadPlace"]);
                    entity.PlanOverLoadMil = Convert.ToDecimal(dataReader["PlanOverLoadMil"]);
                    entity.PlanNoLoadMil = Convert.ToDecimal(dataReader["PlanNoLoadMil"]);
                    entity.PlanLoadCount = Convert.ToDecimal(dataReader["PlanLoadCount"]);
                    entity.OverLoadMil = Convert.ToDecimal(dataReader["OverLoadMil"]);
                    entity.NoLoadMil = Convert.ToDecimal(dataReader["NoLoadMil"]);
                    entity.LoadCount = Convert.ToDecimal(dataReader["LoadCount"]);
                    entity.PNum = Convert.ToDecimal(dataReader["PNum"]);
                    entity.PKgs = Convert.ToDecimal(dataReader["PKgs"]);
                    entity.Weight = Convert.ToDecimal(dataReader["Weight"]);
                    entity.RatedFuel = Convert.ToDecimal(dataReader["RatedFuel"]);
                    entity.RealFuel = Convert.ToDecimal(dataReader["RealFuel"]);
                    entity.TonMil = Convert.ToDecimal(dataReader["TonMil"]);
                    entity.WorkTime = Convert.ToString(dataReader["WorkTime"]);

                    list.Add(entity);
                }
                dataReader.Close();

                #endregion
            }
            return list;
        }
        #endregion

        #region 获得数据列表(派车单–杂费) GetFixBodyList
        /// <summary>
        /// The condition follows the same rules as GetBodyList: null throws, blank means all rows,
        /// and no visibility scope is added.
        /// </summary>
        public static List<ValreRelPcFixed> GetFixBodyList(string strCondition)
        {
            #region 获取数据

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,CreditDebit,");
            // The label for CreditDebit comes from enum type 99020 in language 0. If no label
            // exists, CreditDebit_Ref is "".
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=tValreRelPcFixed.CreditDebit) as CreditDebit_Ref");
            strSql.Append(",FeeTypeCode,");
            strSql.Append("(select Name from vMsTruckFeeType where FeeCode=tValreRelPcFixed.FeeTypeCode) as FeeTypeCode_Ref");
            strSql.Append(",FeeTypeName,DistCount,Price,FsTotal,JsTotal,Remark,GId");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=tValreRelPcFixed.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",SubmitDate,Auditoperator,AuditDate,AuditStatus");
            strSql.Append(" from tValreRelPcFixed  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            #endregion

            List<ValreRelPcFixed> list = SetFixBodyData(strSql);

            return list;
        }

        /// <summary>
        /// SubmitDate and AuditDate may be NULL and then keep their default. FeeStatus and
        /// AuditStatus are read as decimals, so NULL or non-numeric values there throw.
        /// </summary>
        private static List<ValreRelPcFixed> SetFixBodyData(StringBuilder strSql)
        {
            List<ValreRelPcFixed> list = new List<ValreRelPcFixed>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                #region 封装数据

                while (dataReader.Read())
                {
                    ValreRelPcFixed entity = new ValreRelPcFixed();
                    entity.BillNo = Convert.ToString(dataReader["BillNo"]);
                    entity.SerialNo = Convert.ToDecimal(dataReader["SerialNo"]);
                    entity.CreditDebit = Convert.ToString(dataReader["CreditDebit"]);
                    entity.CreditDebit_Ref = Convert.ToString(dataReader["CreditDebit_Ref"]);
                    entity.FeeTypeCode = Convert.ToString(dataReader["FeeTypeCode"]);
                    entity.FeeTypeCode_Ref = Convert.ToString(dataReader["FeeTypeCode_Ref"]);
                    entity.FeeTypeName = Convert.ToString(dataReader["FeeTypeName"]);
                    entity.DistCount = Convert.ToDecimal(dataReader["DistCount"]);
                    entity.Price = Convert.ToDecimal(dataReader["Price"]);
                    entity.FsTotal = Convert.ToDecimal(dataReader["FsTotal"]);
                    entity.JsTotal = Convert.ToDecimal(dataReader["JsTotal"]);
                    entity.Remark = Convert.ToString(dataReader["Remark"]);
                    entity.GId = Convert.ToString(dataReader["GId"]);
                    entity.FeeStatus = Convert.ToDecimal(dataReader["FeeStatus"]);
                    entity.FeeStatus_Ref = Convert.ToString(dataReader["FeeStatus_Ref"]);
                    // The DBNull check has to come before Convert.ToDateTime, which throws on
                    // DBNull.
                    if (dataReader["SubmitDate"] != DBNull.Value)entity.SubmitDate = Convert.ToDateTime(dataReader["SubmitDate"]);
                    entity.Auditoperator = Convert.ToString(dataReader["Auditoperator"]);
                    if (dataReader["AuditDate"] != DBNull.Value)
                        entity.AuditDate = Convert.ToDateTime(dataReader["AuditDate"]);
                    entity.AuditStatus = Convert.ToDecimal(dataReader["AuditStatus"]);

                    list.Add(entity);
                }
                dataReader.Close();

                #endregion
            }
            return list;
        }
        #endregion


        /// <summary>
        /// The empty mode string makes visibility levels 3, 2 and 1 all become an OrgCode filter on
        /// tValreRelTruck. Level 4, or a missing authority row, returns no trucks.
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            string rangDaStr = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // isnull turns a truck whose driver has no tValreRelDriver row into an empty Mobile
            // rather than NULL.
            strSql.Append("  A.TruckNo,A.DrvCode,isnull((select Mobile from tValreRelDriver B where B.DrvCode=A.DrvCode),'') as Mobile ");
            strSql.Append("  from tValreRelTruck A");
            if (!string.IsNullOrEmpty(rangDaStr))
            {
                strSql.Append(" where " + rangDaStr);
            }
            List<ValreRelPcHeadRefValreRelTruck> list = new List<ValreRelPcHeadRefValreRelTruck>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ValreRelPcHeadRefValreRelTruck entity = new ValreRelPcHeadRefValreRelTruck();
                    entity.TruckNo = Convert.ToString(dataReader["TruckNo"]);
                    entity.DrvCode = Convert.ToString(dataReader["DrvCode"]);
                    entity.Mobile = Convert.ToString(dataReader["Mobile"]);
                    list.Add(entity);
                }
                dataReader.Close();
            }
            return list;
        }
        /// <summary>
        /// Uses the same scope rules as GetTruckNoList, applied to tValreRelDriver's OrgCode.
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelDriver> GetDrvNameList(string userid, string usercode, string orgcode)
        {
            string rangDaStr = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       DrvCode,DrvName");
            strSql.Append("  from tValreRelDriver ");
            if (!string.IsNullOrEmpty(rangDaStr))
            {
                strSql.Append(" where " + rangDaStr);
            }
            List<ValreRelPcHeadRefValreRelDriver> list = new List<ValreRelPcHeadRefValreRelDriver>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ValreRelPcHeadRefValreRelDriver entity = new ValreRelPcHeadRefValreRelDriver();
                    entity.DrvCode = Convert.ToString(dataReader["DrvCode"]);
                    entity.DrvName = Convert.ToString(dataReader["DrvName"]);
                    // Builds the display text, e.g. DrvCode "D01" and DrvName "Smith" give
                    // "D01-Smith". A NULL name gives "D01-".
                    entity.CodeAndName = entity.DrvCode + "-" + entity.DrvName;
                    list.Add(entity);
                }
                dataReader.Close();
            }
            return list;
        }

        /// <summary>
        /// Returns a WHERE fragment, without the WHERE keyword, built from the user's VISIBLERANGE
        /// for module modTruckDjCard. tb picks the columns: "index" matches UserCode or DdCode,
        /// "index2" matches UserCode only, anything else filters by OrgCode. An empty result means
        /// no restriction, which callers then skip appending.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string rangDaStr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");//权限表
            strSql.Append("  where [NAME]='modTruckDjCard' and USERID=@USERID and ISDELETE=0");//模块名称(modTruckDjCard)为user_business_right表ModeName的值
            // The default is "4", so a user with no matching authority row gets "1=2" and sees
            // nothing.
            string visiblerange="4";
            string operaterange="4";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(strSql.ToString());
            // userid is bound as a parameter. The other values are quoted through SqlValue when
            // they are concatenated below.
            database.AddInParameter(command, "@USERID", DbType.String, userid);
            using (IDataReader dataReader = database.ExecuteReader(command))
            {
                while (dataReader.Read())
                {
                    visiblerange = Convert.ToString(dataReader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dataReader["OPERATERANGE"]);
                    // Only the first authority row is used; if several exist, which one applies
                    // depends on the reader's order.
                    break;

                }
                dataReader.Close();
            }

            if (visiblerange == "4")
            {
                // 1=2 is never true, so any query carrying this fragment returns no rows.
                rangDaStr = "1=2";
            }
            else if (visiblerange == "3")
            {
                // Level 3 compares the same usercode against both columns for head bills, so bills
                // the user dispatched also count as their own.
                if (tb == "index")
                {
                    //本人
                    rangDaStr = " (UserCode='" + SqlValue(usercode) + "' or DdCode='" + SqlValue(usercode) + "')";
                }
                else if (tb == "index2")
                {
                    // The "index2" mode is for tables filtered on UserCode alone, such as
                    // tValreRelDjHead in GetDjBillNoList.
                    rangDaStr = " UserCode='" + SqlValue(usercode) + "'";
                }
                else
                {
                    //本部门
                    rangDaStr = " UPPER(OrgCode)='" + SqlValue(orgcode) + "'";
                }
            }
            else if (visiblerange == "2")
            {
                if (tb == "index")
                {
                    //同岗位级别且公司名称相同的人，即该账号所关联的人员

                    CalbeRo.EntityDA.RangeDA DA = new EntityDA.RangeDA();
                    // Company and department are looked up on every call. Both are quoted with
                    // SqlValue before going into the subqueries.
                    string COMPANYID = DA.GetCORPID(userid);
                    string DEPTNAME = DA.GetDEPTNAME(userid);

                    // Matches when UserCode or DdCode is the codename of any user whose GID
                    // appears both in user_company for COMPANYID and in user_baseinfo for
                    // DEPTNAME. For example, company C1 and department D1 keep bills entered or
                    // dispatched by anyone in C1 and D1.
                    rangDaStr = " (UserCode in (select codename from [user] where GID in " +
                                "(select USERID from user_company where COMPANYID='" + SqlValue(COMPANYID) + "') " +
                                "and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlValue(DEPTNAME) + "'))" +
                                " or DdCode in (select codename from [user] where GID in " +
                                "(select USERID from user_company where COMPANYID='" + SqlValue(COMPANYID) + "') " +
                                "and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlValue(DEPTNAME) + "')))";
                }
                else
                {
                    // For tables other than head bills, level 2 narrows only to the organisation,
                    // the same as level 1.
                    rangDaStr = " UPPER(OrgCode)='" + SqlValue(orgcode) + "'";
                }
            }
            else if (visiblerange == "1")
            {
                // orgcode is not upper-cased here, while the column is. Under a case-sensitive
                // collation the caller must therefore pass it in upper case.
                rangDaStr = " UPPER(OrgCode)='" + SqlValue(orgcode) + "'";
            }
            // Values other than "1" to "4" fall through every branch and return "", which removes
            // all restriction.
            return rangDaStr;
        }

        /// <summary>
        /// Doubles each single quote so a value fits inside a '...' literal; null becomes "". For
        /// example, O'Brien becomes O''Brien. The result is meant only for use inside quotes.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #region 根据车号和货物，取得杂提油费

        /// <summary>
        /// Looks up the truck's rate row for loadType and computes fuel rounded to two decimals. A
        /// loadType other than "1" or "0" returns 0.
        /// </summary>
        internal static decimal GetTruckFuel(string truckNo, string loadType, decimal ton, decimal mil)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select CraneFuel,FuelTotal,FuelPrice ");
            strSql.Append("  from vValreRelTruckFuel ");
            strSql.Append(" where TruckNo=@TruckNo and LoadType=@LoadType");      
            string getStrSql = strSql.ToString();
            // These stay zero when the truck has no rate row, so the result is 0 for loadType "0"
            // and also for "1".
            decimal dFuelPrice = 0;        
            decimal dCraneFuel = 0;
            decimal dFuelTotal=0;
            decimal dfuel = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(getStrSql);
            database.AddInParameter(command, "@TruckNo", DbType.String, truckNo);
            database.AddInParameter(command, "@LoadType", DbType.String, loadType);
            using (IDataReader dataReader = database.ExecuteReader(command))
            {
                while (dataReader.Read())
                {
                    dCraneFuel = Convert.ToDecimal(dataReader["CraneFuel"]);
                    dFuelTotal = Convert.ToDecimal(dataReader["FuelTotal"]);
                    dFuelPrice = Convert.ToDecimal(dataReader["FuelPrice"]);                                     
                    // Only the first rate row is used if the view returns several.
                    break;
                }
                dataReader.Close();
            } 
            
            if (loadType == "1")
            {                
                // For example, mil=200, ton=10, FuelPrice=5 and FuelTotal=30 give 200*10*5/1000 =
                // 10 plus 200*30/100 = 60, so 70.00. decimal.Round uses banker's rounding, so
                // 2.345 becomes 2.34.
                dfuel = decimal.Round((mil*ton*dFuelPrice/1000) + ((mil * dFuelTotal) / 100), 2);
                return dfuel;
            }          
            if (loadType == "0")//空载=杂提标准消耗量*吨位/100+里程*杂提标准油量/100
            {               
                // For example, CraneFuel=50, ton=10, mil=200 and FuelTotal=30 give 5 + 60 = 65.00.
                dfuel = decimal.Round(((dCraneFuel * ton) / 100) + (mil * dFuelTotal) / 100, 2);
            }
            return dfuel;
        }
        #endregion

        /// <summary>
        /// Lists DJ bill numbers in the "index2" scope: own bills by UserCode at level 3, by
        /// OrgCode at levels 2 and 1, none at level 4.
        /// </summary>
        public static List<ValreRelDjPoundRefValreRelDjHead> GetDjBillNoList(string userid, string usercode, string orgcode)
        {
            string rangDaStr = GetRangDAStr("index2", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       BillNo");
            strSql.Append("  from tValreRelDjHead");
            // Bills with status '9' are always excluded. Because this WHERE is always present, the
            // scope is appended with AND rather than WHERE.
            strSql.Append("  where BillStatus<>'9'");
            if (!string.IsNullOrEmpty(rangDaStr))
            {
                strSql.Append(" and " + rangDaStr);
            }
            List<ValreRelDjPoundRefValreRelDjHead> list = new List<ValreRelDjPoundRefValreRelDjHead>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ValreRelDjPoundRefValreRelDjHead entity = new ValreRelDjPoundRefValreRelDjHead();
                    entity.BillNo = Convert.ToString(dataReader["BillNo"]);
                    list.Add(entity);
                }
                dataReader.Close();
            }
            return list;
        }
        #endregion
    }
}
