/*
 * Reads dispatch bills (tValreRelPcHead headers and tValreRelPcFixed fee rows) and the lookup data
 * their edit screens need, using the default Enterprise Library database. Each row is mapped into
 * a model object. Header queries are narrowed by a row filter that GetRangDAStr builds from the
 * user's 'modTruckBs' authority record and appends to the caller's condition. Truck and driver
 * lists use the same filter, but in its non-"index" form. The remaining methods compute trip fuel
 * from a tonnage band table, and list the container and seal numbers of the transport bill that a
 * dispatch bill references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelBs_HT
{
    /// <summary>
    /// 运输配车单
    /// </summary>
    public class ValreRelPcDAL
    {

        #region 获得数据列表、配车单表头表体
        /// <summary>
        /// 获取角色数据结合
        /// </summary>
        /// <returns></returns>
        public static List<ValreRelPcHead> GetDataList(string strCondition, string userid, string usercode, string orgcode)
        {
            //其它过来，需要根据角色带出数据             
            string da_str = GetRangDAStr("index", userid, usercode, orgcode);
            // The caller's condition and the range filter are joined with "and", so both must
            // hold. For example, "BillNo='P1'" plus " UserCode='U1'" gives "BillNo='P1' and
            // UserCode='U1'". An empty filter (an unmatched VISIBLERANGE value) leaves the
            // caller's condition unchanged. The "1=2" filter makes the query return no rows.
            if (!string.IsNullOrEmpty(da_str))
            {
                if (!string.IsNullOrEmpty(strCondition))
                    strCondition = strCondition + " and " + da_str;
                else
                    strCondition = da_str;
            }

            // Every alias in this select list must match a key read in SetData, or the reader
            // lookup throws. The *_Ref columns are correlated subqueries that fetch display text,
            // except the yard ones, which only re-alias the stored name columns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(",TruckNo,");
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=tValreRelPcHead.TruckNo) as TruckNo_Ref");
           
            strSql.Append(",DrvCode,");
            strSql.Append("(select DrvName from tValreRelDriver where DrvCode=tValreRelPcHead.DrvCode) as DrvCode_Ref");
            strSql.Append(",DrvName,Mobile,dbo.trimdate(ExpDate) ExpDate,ContainerType,");
            strSql.Append("(select CodeAndName from vMsTruckCtn where CtnCode=tValreRelPcHead.ContainerType) as ContainerType_Ref");
            strSql.Append(",ContainerQty,VoyVeg,");
            strSql.Append("(select CodeAndName from vMsTruckVoyInfo where VoyCode=tValreRelPcHead.VoyVeg) as VoyVeg_Ref");
            strSql.Append(",EtDate,EndPortDate,MblNo,YardCode,");
            strSql.Append("YardName as YardCode_Ref");
            strSql.Append(",YardName,RtnYardCode,");
            strSql.Append("RtnYardName as RtnYardCode_Ref");
            strSql.Append(",RtnYardName,DstArea,DetiNation,FactoryAddr,LinkTel,LinkMan,RatedMil");
            strSql.Append(",RatedFuel,FuelQty,RealMil,RealFuel,NoLoadMil,OverLoadMil,Ton,ActualWeight");
            strSql.Append(",AroundTon,LoadCount,ArriveDate,DdCode,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tValreRelPcHead.DdCode) as DdCode_Ref");
            strSql.Append(",DdName,ReturnDate,RefBillNo,Remark,IsDouble,RefBillNoSe,ContainerTypeSe,");
            strSql.Append("(select CodeAndName from vMsTruckCtn where CtnCode=tValreRelPcHead.ContainerTypeSe) as ContainerTypeSe_Ref");
            strSql.Append(",ContainerQtySe,MblNoSe,VoyVegSe,");
            strSql.Append("(select CodeAndName from vMsTruckVoyInfo where VoyCode=tValreRelPcHead.VoyVegSe) as VoyVegSe_Ref");
            strSql.Append(",EtDateSe,EndPortDateSe,YardCodeSe,");
            strSql.Append("YardNameSe as YardCodeSe_Ref");
            strSql.Append(",YardNameSe,DstAreaSe,FactoryAddrSe,DetiNationSe,LinkManSe,LinkTelSe,RtnYardCodeSe,");
            strSql.Append("RtnYardNameSe as RtnYardCodeSe_Ref");
            strSql.Append(",RtnYardNameSe,BillStatus,");
            // Each status column is resolved against tSysEnumValue with LangId=0 and a fixed
            // EnumTypeID for that column. A missing match yields NULL, which SetData turns into an
            // empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=tValreRelPcHead.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=tValreRelPcHead.FeeStatus) as FeeStatus_Ref");
            // TimeMark is converted to bigint in SQL so that SetData can read it with
            // Convert.ToDecimal.
            strSql.Append(",GId,TotalMil, convert(bigint ,TimeMark) as TimeMark,LoadPlace,LoadFuel,NoLoadFuel,BsType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99025 and EnumValueID=tValreRelPcHead.BsType) as BsType_Ref");
            strSql.Append(",ArriveTime,ReturnTime,CustLikeManCode,CustLikeManName,CustTel");
            strSql.Append(",BillRises1,ChangedMil,ChangedFuel,ChangedReson");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=tValreRelPcHead.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(",RunTimes,ContainerNo,SealNo,ContainerNoSe,SealNoSe");
            strSql.Append(" from tValreRelPcHead  ");
            // The condition is inserted as raw SQL text. Callers must pass a valid predicate with
            // any literals already quoted; only GetHeadDataByBillNo and GetRangDAStr escape their
            // values.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            List<ValreRelPcHead> lstReturn = SetData(strSql);
            return lstReturn;
        }

        /// <summary>
        /// 数据转换
        /// </summary>
        /// <returns></returns>
        private static List<ValreRelPcHead> SetData(StringBuilder strSql)
        {
            List<ValreRelPcHead> lstReturn = new List<ValreRelPcHead>();

            // CreateDatabase with no name uses the configured default database. Disposing the
            // reader in the using block releases the connection even if a conversion below throws.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rd = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rd.Read())
                {
                    ValreRelPcHead tmp = new ValreRelPcHead();
                    tmp.BillNo = Convert.ToString(rd["BillNo"]);
                    // Only LrDate and JzDate are checked for DBNull; a null date stays at the
                    // model's default. Convert.ToString turns NULL into "". Every
                    // Convert.ToDecimal column, however, throws InvalidCastException on NULL, so
                    // those columns must hold values.
                    if (!rd["LrDate"].Equals(DBNull.Value))
                        tmp.LrDate = Convert.ToDateTime(rd["LrDate"]);
                    if (!rd["JzDate"].Equals(DBNull.Value))
                        tmp.JzDate = Convert.ToDateTime(rd["JzDate"]);
                    tmp.UserCode = Convert.ToString(rd["UserCode"]);
                    tmp.UserName = Convert.ToString(rd["UserName"]);
                    tmp.OrgCode = Convert.ToString(rd["OrgCode"]);
                    tmp.OrgName = Convert.ToString(rd["OrgName"]);
                    tmp.TruckNo = Convert.ToString(rd["TruckNo"]);
                    tmp.TruckNo_Ref = Convert.ToString(rd["TruckNo_Ref"]);
                    tmp.DrvCode = Convert.ToString(rd["DrvCode"]);
                    tmp.DrvName = Convert.ToString(rd["DrvName"]);
                    tmp.DrvCode_Ref = Convert.ToString(rd["DrvCode_Ref"]);
                    tmp.Mobile = Convert.ToString(rd["Mobile"]);
                    tmp.ExpDate = Convert.ToString(rd["ExpDate"]);
                    tmp.ContainerType = Convert.ToString(rd["ContainerType"]);
                    tmp.ContainerType_Ref = Convert.ToString(rd["ContainerType_Ref"]);
                    tmp.ContainerQty = Convert.ToDecimal(rd["ContainerQty"]);
                    tmp.VoyVeg = Convert.ToString(rd["VoyVeg"]);
                    tmp.VoyVeg_Ref = Convert.ToString(rd["VoyVeg_Ref"]);
                    tmp.EtDate = Convert.ToString(rd["EtDate"]);
                    tmp.EndPortDate = Convert.ToString(rd["EndPortDate"]);
                    tmp.MblNo = Convert.ToString(rd["MblNo"]);
                    tmp.YardCode = Convert.ToString(rd["YardCode"]);
                    tmp.YardCode_Ref = Convert.ToString(rd["YardCode_Ref"]);
                    tmp.YardName = Convert.ToString(rd["YardName"]);
                    tmp.RtnYardCode = Convert.ToString(rd["RtnYardCode"]);
                    tmp.RtnYardCode_Ref = Convert.ToString(rd["RtnYardCode_Ref"]);
                    tmp.RtnYardName = Convert.ToString(rd["RtnYardName"]);
                    tmp.DstArea = Convert.ToString(rd["DstArea"]);
                    tmp.DetiNation = Convert.ToString(rd["DetiNation"]);
                    tmp.FactoryAddr = Convert.ToString(rd["FactoryAddr"]);
                    tmp.LinkTel = Convert.ToString(rd["LinkTel"]);
                    tmp.LinkMan = Convert.ToString(rd["LinkMan"]);
                    tmp.RatedMil = Convert.ToDecimal(rd["RatedMil"]);
                    tmp.RatedFuel = Convert.ToDecimal(rd["RatedFuel"]);
                    tmp.FuelQty = Convert.ToDecimal(rd["FuelQty"]);
                    tmp.RealMil = Convert.ToDecimal(rd["RealMil"]);
                    tmp.RealFuel = Convert.ToDecimal(rd["RealFuel"]);
                    tmp.NoLoadMil = Convert.ToDecimal(rd["NoLoadMil"]);
                    tmp.OverLoadMil = Convert.ToDecimal(rd["OverLoadMil"]);
                    tmp.Ton = Convert.ToDecimal(rd["Ton"]);
                    tmp.ActualWeight = Convert.ToDecimal(rd["ActualWeight"]);
                    tmp.AroundTon = Convert.ToDecimal(rd["AroundTon"]);
                    tmp.LoadCount = Convert.ToDecimal(rd["LoadCount"]);
                    tmp.ArriveDate = Convert.ToString(rd["ArriveDate"]);
                    tmp.DdCode = Convert.ToString(rd["DdCode"]);
                    tmp.DdCode_Ref = Convert.ToString(rd["DdCode_Ref"]);
                    tmp.DdName = Convert.ToString(rd["DdName"]);
                    tmp.ReturnDate = Convert.ToString(rd["ReturnDate"]);
                    tmp.RefBillNo = Convert.ToString(rd["RefBillNo"]);
                    tmp.Remark = Convert.ToString(rd["Remark"]);
                    tmp.IsDouble = Convert.ToString(rd["IsDouble"]);
                    tmp.RefBillNoSe = Convert.ToString(rd["RefBillNoSe"]);
                    tmp.ContainerTypeSe = Convert.ToString(rd["ContainerTypeSe"]);
                    tmp.ContainerTypeSe_Ref = Convert.ToString(rd["ContainerTypeSe_Ref"]);
                    tmp.ContainerQtySe = Convert.ToDecimal(rd["ContainerQtySe"]);
                    tmp.MblNoSe = Convert.ToString(rd["MblNoSe"]);
                    tmp.VoyVegSe = Convert.ToString(rd["VoyVegSe"]);
                    tmp.VoyVegSe_Ref = Convert.ToString(rd["VoyVegSe_Ref"]);
                    tmp.EtDateSe = Convert.ToString(rd["EtDateSe"]);
                    tmp.EndPortDateSe = Convert.ToString(rd["EndPortDateSe"]);
                    tmp.YardCodeSe = Convert.ToString(rd["YardCodeSe"]);
                    tmp.YardCodeSe_Ref = Convert.ToString(rd["YardCodeSe_Ref"]);
                    tmp.YardNameSe = Convert.ToString(rd["YardNameSe"]);
                    tmp.DstAreaSe = Convert.ToString(rd["DstAreaSe"]);
                    tmp.FactoryAddrSe = Convert.ToString(rd["FactoryAddrSe"]);
                    tmp.DetiNationSe = Convert.ToString(rd["DetiNationSe"]);
                    tmp.LinkManSe = Convert.ToString(rd["LinkManSe"]);
                    tmp.LinkTelSe = Convert.ToString(rd["LinkTelSe"]);
                    tmp.RtnYardCodeSe = Convert.ToString(rd["RtnYardCodeSe"]);
                    tmp.RtnYardCodeSe_Ref = Convert.ToString(rd["RtnYardCodeSe_Ref"]);
                    tmp.RtnYardNameSe = Convert.ToString(rd["RtnYardNameSe"]);
                    tmp.BillStatus = Convert.ToString(rd["BillStatus"]);
                    tmp.BillStatus_Ref = Convert.ToString(rd["BillStatus_Ref"]);
                    // The FeeStatus column is stored in the model property spelled FEESTATUS.
                    tmp.FEESTATUS = Convert.ToString(rd["FeeStatus"]);
                    tmp.FeeStatus_Ref = Convert.ToString(rd["FeeStatus_Ref"]);
                    tmp.GId = Convert.ToString(rd["GId"]);
                    tmp.TotalMil = Convert.ToDecimal(rd["TotalMil"]);
                    tmp.TimeMark = Convert.ToDecimal(rd["TimeMark"]);
                    tmp.LoadPlace = Convert.ToString(rd["LoadPlace"]);
                    tmp.LoadFuel = Convert.ToDecimal(rd["LoadFuel"]);
                    tmp.NoLoadFuel = Convert.ToDecimal(rd["NoLoadFuel"]);
                    tmp.BsType = Convert.ToString(rd["BsType"]);
                    tmp.BsType_Ref = Convert.ToString(rd["BsType_Ref"]);
                    tmp.ArriveTime = Convert.ToString(rd["ArriveTime"]);
                    tmp.ReturnTime = Convert.ToString(rd["ReturnTime"]);
                    tmp.CustLikeManCode = Convert.ToString(rd["CustLikeManCode"]);
                    tmp.CustLikeManName = Convert.ToString(rd["CustLikeManName"]);
                    tmp.CustTel = Convert.ToString(rd["CustTel"]);
                    tmp.BillRises1 = Convert.ToString(rd["BillRises1"]);
                    tmp.ChangedMil = Convert.ToDecimal(rd["ChangedMil"]);
                    tmp.ChangedFuel = Convert.ToDecimal(rd["ChangedFuel"]);
                    tmp.ChangedReson = Convert.ToString(rd["ChangedReson"]);
                    tmp.FeeOpStatus = Convert.ToString(rd["FeeOpStatus"]);
                    tmp.FeeOpStatus_Ref = Convert.ToString(rd["FeeOpStatus_Ref"]);
                    tmp.RunTimes = Convert.ToDecimal(rd["RunTimes"]);
                    tmp.ContainerNo = Convert.ToString(rd["ContainerNo"]);
                    tmp.SealNo = Convert.ToString(rd["SealNo"]);
                    tmp.ContainerNoSe = Convert.ToString(rd["ContainerNoSe"]);
                    tmp.SealNoSe = Convert.ToString(rd["SealNoSe"]);
                  
                    lstReturn.Add(tmp);
                }
                rd.Close();
            }
            return lstReturn;
        }

        /// <summary>
        /// The bill number has its quotes doubled, e.g. A'1 becomes BillNo='A''1', and then goes
        /// through GetDataList, so the user's range filter also applies. If the bill is missing or
        /// outside the user's range, a new empty ValreRelPcHead is returned instead of null.
        /// Callers therefore cannot tell the two cases apart by a null check.
        /// </summary>
        public static ValreRelPcHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            ValreRelPcHead tmp = null;
            List<ValreRelPcHead> lst = GetDataList(" BillNo='" + EscapeSql(billno) + "'", userid, usercode, orgcode);
            if (lst.Count > 0)
                tmp = lst[0];
            if (tmp == null)
            {
                tmp = new ValreRelPcHead();
            }
            return tmp;
        }

        /// <summary>
        /// Fee rows get no range filter. strCondition must not be null, because Trim is called on
        /// it. An empty or whitespace-only condition returns every row of tValreRelPcFixed. Any
        /// other condition is appended verbatim after "where".
        /// </summary>
        public static List<ValreRelPcFixed> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,CreditDebit,");
            // CreditDebit and FeeStatus names come from tSysEnumValue, using the same LangId=0
            // pattern as the header query but with their own EnumTypeID values.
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
            return SetBodyData(strSql);
        }

        /// <summary>
        /// 数据转换
        /// </summary>
        /// <returns></returns>
        private static List<ValreRelPcFixed> SetBodyData(StringBuilder strSql)
        {
            List<ValreRelPcFixed> lstReturn = new List<ValreRelPcFixed>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rd = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rd.Read())
                {
                    ValreRelPcFixed tmp = new ValreRelPcFixed();
                    tmp.BillNo = Convert.ToString(rd["BillNo"]);
                    // SerialNo, DistCount, Price, FsTotal, JsTotal, FeeStatus and AuditStatus are
                    // read as decimals and must be non-null. SubmitDate and AuditDate may be NULL
                    // and are then left unset.
                    tmp.SerialNo = Convert.ToDecimal(rd["SerialNo"]);
                    tmp.CreditDebit = Convert.ToString(rd["CreditDebit"]);
                    tmp.CreditDebit_Ref = Convert.ToString(rd["CreditDebit_Ref"]);
                    tmp.FeeTypeCode = Convert.ToString(rd["FeeTypeCode"]);
                    tmp.FeeTypeCode_Ref = Convert.ToString(rd["FeeTypeCode_Ref"]);
                    tmp.FeeTypeName = Convert.ToString(rd["FeeTypeName"]);
                    tmp.DistCount = Convert.ToDecimal(rd["DistCount"]);
                    tmp.Price = Convert.ToDecimal(rd["Price"]);
                    tmp.FsTotal = Convert.ToDecimal(rd["FsTotal"]);
                    tmp.JsTotal = Convert.ToDecimal(rd["JsTotal"]);
                    tmp.Remark = Convert.ToString(rd["Remark"]);
                    tmp.GId = Convert.ToString(rd["GId"]);
                    tmp.FeeStatus = Convert.ToDecimal(rd["FeeStatus"]);
                    tmp.FeeStatus_Ref = Convert.ToString(rd["FeeStatus_Ref"]);
                    if (!rd["SubmitDate"].Equals(DBNull.Value))
                        tmp.SubmitDate = Convert.ToDateTime(rd["SubmitDate"]);
                    tmp.Auditoperator = Convert.ToString(rd["Auditoperator"]);
                    if (!rd["AuditDate"].Equals(DBNull.Value))
                        tmp.AuditDate = Convert.ToDateTime(rd["AuditDate"]);
                    tmp.AuditStatus = Convert.ToDecimal(rd["AuditStatus"]);
                    lstReturn.Add(tmp);
                }
                rd.Close();
            }
            return lstReturn;
        }
        #endregion

        #region 配车单表头引用的基础资料
        /// <summary>
        /// Passing "" instead of "index" means visibility levels 3, 2 and 1 all become the
        /// UPPER(OrgCode) filter on tValreRelTruck. Level 4, the default when no authority row
        /// exists, returns an empty list.
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            string da_str = GetRangDAStr("", userid, usercode, orgcode);

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // The driver's mobile is taken from tValreRelDriver through the truck's DrvCode.
            // isnull yields '' when no driver matches or the mobile is NULL.
            strSql.Append("       A.TruckNo,A.DrvCode,isnull((select Mobile from tValreRelDriver B where B.DrvCode=A.DrvCode),'') as Mobile");
            strSql.Append("  from tValreRelTruck A");
            if (!string.IsNullOrEmpty(da_str))
            {
                strSql.Append(" where " + da_str);
            }
            List<ValreRelPcHeadRefValreRelTruck> lstReturn = new List<ValreRelPcHeadRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rd = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rd.Read())
                {
                    ValreRelPcHeadRefValreRelTruck tmp = new ValreRelPcHeadRefValreRelTruck();
                    tmp.TruckNo = Convert.ToString(rd["TruckNo"]);
                    tmp.DrvCode = Convert.ToString(rd["DrvCode"]);
                    tmp.Mobile = Convert.ToString(rd["Mobile"]);
                    lstReturn.Add(tmp);
                }
                rd.Close();
            }
            return lstReturn;
        }

        /// <summary>
        /// Drivers are filtered like trucks: by organisation, or by "1=2" when the user has no
        /// visibility.
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelDriver> GetDrvNameList(string userid, string usercode, string orgcode)
        {
            string da_str = GetRangDAStr("", userid, usercode, orgcode);

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       DrvCode,DrvName,Mobile");
            strSql.Append("  from tValreRelDriver");
            if (!string.IsNullOrEmpty(da_str))
            {
                strSql.Append(" where " + da_str);
            }
            List<ValreRelPcHeadRefValreRelDriver> lstReturn = new List<ValreRelPcHeadRefValreRelDriver>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rd = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rd.Read())
                {
                    ValreRelPcHeadRefValreRelDriver tmp = new ValreRelPcHeadRefValreRelDriver();
                    tmp.DrvCode = Convert.ToString(rd["DrvCode"]);
                    tmp.DrvName = Convert.ToString(rd["DrvName"]);
                    // CodeAndName is the code and name joined by a hyphen, e.g. DrvCode "D01" and
                    // DrvName "Driver" give "D01-Driver".
                    tmp.CodeAndName = tmp.DrvCode + "-" + Convert.ToString(rd["DrvName"]);
                    tmp.Mobile = Convert.ToString(rd["Mobile"]);
                    lstReturn.Add(tmp);
                }
                rd.Close();
            }
            return lstReturn;
        }
        #endregion

        #region 配车单权限处理相关方法
        /// <summary>
        /// 获取表的查询条件
        /// </summary>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // The user id is passed as a parameter, but usercode, orgcode and the
            // company/department values are put into the returned SQL text through EscapeSql. The
            // result is a bare predicate with no "where", or "" for no restriction, ready for
            // callers to append.
            string da_str = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckBs' and USERID=@UserId and ISDELETE=0");
            // "4" is the fallback when the user has no active 'modTruckBs' authority row. The loop
            // reads only the first row, so if several rows match, which one is used depends on the
            // view's row order.
            string visibleRange = "4";
            string operateRange = "4";
            //根据VISIBLERANGE找信息
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@UserId", DbType.String, userid ?? "");
            using (IDataReader rd = db.ExecuteReader(cmd))
            {
                while (rd.Read())
                {
                    visibleRange = Convert.ToString(rd["VISIBLERANGE"]);
                    operateRange = Convert.ToString(rd["OPERATERANGE"]);
                    break;
                }
                rd.Close();
            }
            // "1=2" is never true, so every query using this filter returns no rows.
            if (visibleRange == "4")
            {
                da_str = "1=2";
            }
            else if (visibleRange == "3")
            {
                //个人
                if (tb == "index")
                {
                    // For the header list ("index"), level 3 shows only bills whose UserCode
                    // equals the current user's code. Lookup lists fall back to the organisation
                    // filter.
                    da_str = " UserCode='" + EscapeSql(usercode) + "'";
                }
                else
                {
                    // Only the column side is upper-cased. The comparison matches as intended only
                    // when orgcode is passed in upper case or the database collation ignores case.
                    da_str = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (visibleRange == "2")
            {
                //查找业务员归队的业务员
                if (tb == "index")
                {
                    // Level 2 on the header list allows bills entered by any user whose GID
                    // appears in both user_company for the given COMPANYID and user_baseinfo for
                    // the given DEPTNAME. Both values come from RangeDA for the current user.
                    CalbeRo.EntityDA.RangeDA range = new EntityDA.RangeDA();

                    string corpid = range.GetCORPID(userid);
                    string deptname = range.GetDEPTNAME(userid);
                    da_str = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(corpid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(deptname) + "'))";
                }
                else
                {
                    da_str = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (visibleRange == "1")
            {
                // Level 1 always filters by organisation. Any VISIBLERANGE value other than 1 to 4
                // falls through with da_str still "", which adds no restriction at all.
                da_str = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
            }
            return da_str;
        }

        /// <summary>
        /// Null becomes "" and each single quote is doubled, e.g. A'B becomes A''B. The result is
        /// only valid inside a single-quoted SQL literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        #endregion

        #region 方法
        /// <summary>
        /// The first FuelTotal row is found for the truck, the load type and the tonnage band. If
        /// no band matches, fuelTotal stays 0 and the result is 0.
        /// </summary>
        internal static decimal GetTruckFuel(string truckNo, string loadType, decimal ton, decimal mil)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("select FuelTotal ");
            sbSql.Append("  from tValreRelTruckFuel ");
            sbSql.Append(" where TruckNo=@TruckNo and LoadType=@LoadType");
            // Bands are half-open, [Ton1, Ton2). A ton exactly equal to a band's Ton2 falls into
            // the next band, or into none if no band starts there.
            sbSql.Append("   and (@Ton>=Ton1 and @Ton<Ton2)");
            string strsql = sbSql.ToString();
            decimal fuelTotal = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strsql);
            db.AddInParameter(cmd, "@TruckNo", DbType.String, truckNo ?? "");
            db.AddInParameter(cmd, "@LoadType", DbType.String, loadType ?? "");
            db.AddInParameter(cmd, "@Ton", DbType.Decimal, ton);
            using (IDataReader rd = db.ExecuteReader(cmd))
            {
                while (rd.Read())
                {
                    fuelTotal = Convert.ToDecimal(rd["FuelTotal"]);
                    break;
                }
                rd.Close();
            }
            // FuelTotal is treated as a per-100 rate of mil. For example, mil 250 and FuelTotal
            // 32.5 give 8125 / 100 = 81.25. Mil 123 and FuelTotal 30.05 give 36.9615, which rounds
            // to 36.96; decimal.Round uses banker's rounding at exact midpoints.
            decimal truckFuel = decimal.Round((mil * fuelTotal) / 100, 2);
            return truckFuel;
        }
        #endregion

        #region 方法-集装箱号和封条号改为重新关联
        /// <summary>
        /// 配车明细的集装箱号，剩余没有用到的集装箱号
        /// </summary>
        /// <param name="pcBillNo"></param>
        /// <param name="bsBillNo"></param>
        /// <returns></returns>
        internal static List<ValreRelBsHeadRefMsContainers> GetContainerNoList(string pcBillNo, string bsBillNo)
        {
            // The method runs in two passes. First it collects the container numbers already taken
            // by other dispatch bills that reference the same transport bill, excluding the
            // current bill so its own containers stay selectable. Then it lists the transport
            // bill's distinct container numbers minus those. Example: the transport bill has C1,
            // C2 and C3, and another dispatch bill uses C1, so C2 and C3 are returned.
            Database db = DatabaseFactory.CreateDatabase();
            List<string> otherCon = new List<string>();

            //其他配车单的关联的运输单
            string selOtherPc = @"select A.ContainerNo,A.ContainerNoSe,A.IsDouble
                            from tValreRelPcHead A
                           where A.RefBillNo=@BsBillNo
                            and A.BillNo<>@PcBillNo";
            DbCommand otherCmd = db.GetSqlStringCommand(selOtherPc);
            db.AddInParameter(otherCmd, "@BsBillNo", DbType.String, bsBillNo ?? "");
            db.AddInParameter(otherCmd, "@PcBillNo", DbType.String, pcBillNo ?? "");
            using (IDataReader rd = db.ExecuteReader(otherCmd))
            {
                while (rd.Read())
                {
                    string isDouble = Convert.ToString(rd["IsDouble"]);
                    string containNo1 = Convert.ToString(rd["ContainerNo"]);
                    string containNo2 = Convert.ToString(rd["ContainerNoSe"]);
                    // Empty numbers are skipped, and the Contains check keeps the list free of
                    // duplicates.
                    if (!string.IsNullOrEmpty(containNo1) && !otherCon.Contains(containNo1))
                    {
                        otherCon.Add(containNo1);
                    }
                    // The second container number counts as used only when that bill's IsDouble is
                    // "1". Otherwise ContainerNoSe is ignored even if it holds a value.
                    if (isDouble == "1" && !string.IsNullOrEmpty(containNo2) && !otherCon.Contains(containNo2))
                    {
                        otherCon.Add(containNo2);
                    }
                }
                rd.Close();
            }

            // Container rows link to the transport bill header through its GId, not its BillNo.
            // The bill is selected by A.BillNo.
            string sel = @"select distinct(C.ContainerNo) as ContainerNo
                          from tValreRelBsHead A, tValreRelBsCtn C
                         where A.GId=C.BillNo
                           and A.BillNo=@BsBillNo";
            DbCommand selCmd = db.GetSqlStringCommand(sel);
            db.AddInParameter(selCmd, "@BsBillNo", DbType.String, bsBillNo ?? "");
            List<ValreRelBsHeadRefMsContainers> lstReturn = new List<ValreRelBsHeadRefMsContainers>();

            using (IDataReader rd = db.ExecuteReader(selCmd))
            {
                while (rd.Read())
                {
                    //集装箱号填写如果为空时不显示
                    string containNo = Convert.ToString(rd["ContainerNo"]);
                    if (string.IsNullOrEmpty(containNo))
                        continue;

                    // Matching is an exact, case-sensitive string comparison against the used
                    // numbers.
                    if (otherCon.Contains(containNo))
                        continue;
                    else
                    {
                        ValreRelBsHeadRefMsContainers tmpCon = new ValreRelBsHeadRefMsContainers();
                        tmpCon.ContainerNo = containNo;
                        lstReturn.Add(tmpCon);
                    }
                }
                rd.Close();
            }
            return lstReturn;
        }

        /// <summary>
        /// 运输单维护的封条号
        /// </summary>
        /// <param name="bsBillNo"></param>
        /// <returns></returns>
        public static List<ValreRelBsHeadRefMsSeals> GetSealNoList(string  bsBillNo)
        {
            // Grouping returns each distinct container/seal pair once, so a container with several
            // seals yields several entries. Only the BillNo is used here; other dispatch bills are
            // not checked.
            string sel = @"select C.ContainerNo,C.SealNo
                          from tValreRelBsHead A, tValreRelBsCtn C
                         where A.GId=C.BillNo   
                           and A.BillNo=@BsBillNo
                          group by C.ContainerNo,C.SealNo";
            List<ValreRelBsHeadRefMsSeals> lstReturn = new List<ValreRelBsHeadRefMsSeals>();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sel);
            db.AddInParameter(cmd, "@BsBillNo", DbType.String, bsBillNo ?? "");
            using (IDataReader rd = db.ExecuteReader(cmd))
            {
                while (rd.Read())
                {
                    string containNo = Convert.ToString(rd["ContainerNo"]);
                    string sealNo = Convert.ToString(rd["SealNo"]);
                    // Rows without a seal are skipped. A seal whose container number is empty is
                    // still returned, with an empty ContainerNo.
                    if (string.IsNullOrEmpty(sealNo))
                    {
                        continue;
                    }
                    else
                    {
                        ValreRelBsHeadRefMsSeals tmp = new ValreRelBsHeadRefMsSeals();
                        tmp.ContainerNo = containNo;
                        tmp.SealNo = sealNo;
                        lstReturn.Add(tmp);
                    }
                }
                rd.Close();
            }
            return lstReturn;
        }

        #endregion
    }
}
