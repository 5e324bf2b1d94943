/*
 * Reads and updates truck dispatch records through the Enterprise Library Database object,
 * building SQL text and mapping each reader row onto model objects. The header queries,
 * GetDataList and its _ZALDEREN twin, first ask GetRangDAStr for a visibility clause based on the
 * caller's authority row. They AND that clause onto the caller's condition and pass the finished
 * SQL to a private mapper that builds one object per row. The single-bill lookups reuse those list
 * queries and fall back to an empty object. Other methods serve truck, driver, container, seal and
 * fee lookups, fuel calculation and bulk flag updates. Each method opens its own Database and
 * command, so calls share no state and need no setup order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelBs
{
    /// <summary>
    /// Holds only static methods and no fields. Values that are spliced straight into SQL text go
    /// through SqlText first, while most key lookups bind their values as command parameters
    /// instead.
    /// </summary>
    public class ValreRelPcDAL
    {
        #region ValreRelPcHetd
        /// <summary>
        /// 返回MsWlPcHetd数据
        /// </summary>
        public static List<ValreRelPcHead> GetDataList(string strCondition, string userid, string usercode, string orgcode)
        {
            // The visibility clause is built first. Passing "index" makes GetRangDAStr filter on
            // the UserCode column for ranges 3 and 2, and tValreRelPcHead carries that column. An
            // empty result means the authority row allows everything or holds a value GetRangDAStr
            // does not handle, and then strCondition is used unchanged.
            string condition = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(condition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The two parts are joined without added parentheses: "BillStatus='1'" and "
                    // UserCode='U01'" become "BillStatus='1' and  UserCode='U01'". A strCondition
                    // that contains OR therefore mixes with the visibility clause by SQL operator
                    // precedence, so such a condition should arrive already wrapped in
                    // parentheses.
                    strCondition = strCondition + " and " + condition;
                }
                else
                {
                    // With no caller condition, the visibility clause alone becomes the filter. A
                    // range-4 user gets "1=2" here and sees no rows.
                    strCondition = condition;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Every column selected here must also be read by name in SetData, and every name
            // SetData reads must appear here, or the reader indexer throws
            // IndexOutOfRangeException. Keep the two lists in step when adding a field.
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(",TruckNo,");
            // Every _Ref column is a scalar subquery. Each must match at most one row, or SQL
            // Server rejects the whole statement. A missing match yields NULL, which SetData turns
            // into an empty string.
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=tValreRelPcHead.TruckNo) as TruckNo_Ref");
            strSql.Append(",DrvCode,");
            strSql.Append("(select DrvName from tValreRelDriver where DrvCode=tValreRelPcHead.DrvCode) as DrvCode_Ref");
            strSql.Append(",DrvName,Mobile,dbo.trimdate(ExpDate) ExpDate,ContainerType,");
            strSql.Append("(select CodeAndName from vMsTruckCtn where CtnCode=tValreRelPcHead.ContainerType) as ContainerType_Ref");
            strSql.Append(",ContainerQty,VoyVeg,");
            strSql.Append("(select CodeAndName from vMsTruckVoyInfo where VoyCode=tValreRelPcHead.VoyVeg) as VoyVeg_Ref");
            strSql.Append(",EtDate,EndPortDate,MblNo,YardCode,");
            // YardCode_Ref and RtnYardCode_Ref are plain copies of the stored yard names, not
            // lookups, so they show whatever name was saved on the row.
            strSql.Append("YardName as YardCode_Ref");
            strSql.Append(",YardName,RtnYardCode,");
            strSql.Append("RtnYardName as RtnYardCode_Ref");
            strSql.Append(",RtnYardName,DstArea,DetiNation,FactoryAddr,LinkTel,LinkMan,RatedMil");
            strSql.Append(",RatedFuel,FuelQty,RealMil,RealFuel,NoLoadMil,OverLoadMil,Ton,ActualWeight");
            strSql.Append(",AroundTon,LoadCount,ArriveDate,DdCode,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tValreRelPcHead.DdCode) as DdCode_Ref");
            strSql.Append(",DdName,ReturnDate,RefBillNo,Remark,IsDouble");
            strSql.Append(",RefBillNoSe,ContainerTypeSe,");
            strSql.Append("(select CodeAndName from vMsTruckCtn where CtnCode=tValreRelPcHead.ContainerTypeSe) as ContainerTypeSe_Ref");
            strSql.Append(",ContainerQtySe,MblNoSe,VoyVegSe,");
            strSql.Append("(select CodeAndName from vMsTruckVoyInfo where VoyCode=tValreRelPcHead.VoyVegSe) as VoyVegSe_Ref");
            strSql.Append(",EtDateSe,EndPortDateSe,YardCodeSe,");
            strSql.Append("YardNameSe as YardCodeSe_Ref");
            strSql.Append(",YardNameSe,DstAreaSe,FactoryAddrSe,DetiNationSe,LinkManSe,LinkTelSe,RtnYardCodeSe,");
            strSql.Append("RtnYardNameSe as RtnYardCodeSe_Ref");
            strSql.Append(",RtnYardNameSe,BillStatus,");
            // Status text is looked up in tSysEnumValue by enum type id with LangId 0. The same
            // pattern repeats for FeeStatus, BsType and FeeOpStatus, each with its own type id,
            // and SetData reads each _Ref alias by name.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=tValreRelPcHead.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=tValreRelPcHead.FeeStatus) as FeeStatus_Ref");
            // TimeMark is converted to bigint in SQL, and SetData then reads it with
            // Convert.ToDecimal. A NULL TimeMark would make that conversion throw.
            strSql.Append(",GId,TotalMil, convert(bigint ,TimeMark) as TimeMark,LoadPlace,LoadFuel,NoLoadFuel,BsType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99025 and EnumValueID=tValreRelPcHead.BsType) as BsType_Ref");
            strSql.Append(",ArriveTime,ReturnTime,CustLikeManCode,CustLikeManName,CustTel");
            strSql.Append(",BillRises1,ChangedMil,ChangedFuel,ChangedReson");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=tValreRelPcHead.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(",RunTimes,ContainerNo,SealNo,ContainerNoSe,SealNoSe");
            strSql.Append(" ,CustomerName,F_CustomerName,dbo.trimdate(CutoffTime) CutoffTime,isEnd");
            // FuelAmount treats a missing RatedFuel or FuelPrice as 0. RatedFuel 40 and FuelPrice
            // 7.5 give 300, while a NULL price gives 0 rather than NULL.
            strSql.Append(" ,FuelPrice,isnull(RatedFuel,0)*isnull(FuelPrice,0) FuelAmount ");
            strSql.Append(" ,RoadFee,ACCDATE");
            strSql.Append(" from tValreRelPcHead  ");
            // No WHERE is appended when both the caller condition and the visibility clause are
            // empty, so every row of tValreRelPcHead is read.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }
        #endregion
        #region ValreRelPcHetd
        /// <summary>
        /// 返回MsWlPcHetd数据
        /// </summary>
        public static List<ValreRelPcHead_ZALDEREN> GetDataList_ZALDEREN(string strCondition, string userid, string usercode, string orgcode)
        {
            // Applies the same visibility merge as GetDataList, so a bill outside the caller's
            // range is filtered out here as well.
            string condition = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(condition))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + condition;
                }
                else
                {
                    strCondition = condition;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Unlike GetDataList, this query passes LrDate and EndPortDate through dbo.trimdate.
            // SetData_ZALDEREN still reads LrDate with Convert.ToDateTime, so whatever that
            // function returns must still convert to a DateTime or the row fails.
            strSql.Append("BillNo,dbo.trimdate(LrDate) LrDate,JzDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(",TruckNo,");
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=tValreRelPcHead.TruckNo) as TruckNo_Ref");
            strSql.Append(",DrvCode,");
            strSql.Append("(select DrvName from tValreRelDriver where DrvCode=tValreRelPcHead.DrvCode) as DrvCode_Ref");
            strSql.Append(",DrvName,Mobile,dbo.trimdate(ExpDate) ExpDate,ContainerType,");
            strSql.Append("(select CodeAndName from vMsTruckCtn where CtnCode=tValreRelPcHead.ContainerType) as ContainerType_Ref");
            strSql.Append(",ContainerQty,VoyVeg,");
            strSql.Append("(select CodeAndName from vMsTruckVoyInfo where VoyCode=tValreRelPcHead.VoyVeg) as VoyVeg_Ref");
            strSql.Append(",EtDate,dbo.trimdate(EndPortDate) EndPortDate,MblNo,YardCode,");
            // Here YardCode_Ref is a shortname lookup in info_client by CODENAME, not a copy of
            // YardName as in GetDataList. A YardCode with no match yields an empty string after
            // mapping.
            strSql.Append(" (select shortname from info_client where CODENAME=YardCode) YardCode_Ref");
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
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=tValreRelPcHead.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=tValreRelPcHead.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",GId,TotalMil, convert(bigint ,TimeMark) as TimeMark,LoadPlace,LoadFuel,NoLoadFuel,BsType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99025 and EnumValueID=tValreRelPcHead.BsType) as BsType_Ref");
            strSql.Append(",ArriveTime,ReturnTime,CustLikeManCode,CustLikeManName,CustTel");
            strSql.Append(",BillRises1,ChangedMil,ChangedFuel,ChangedReson");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=tValreRelPcHead.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(",RunTimes,ContainerNo,SealNo,ContainerNoSe,SealNoSe");
            // CustomerNameFull matches on shortname. The customer name stored on the row must
            // equal an info_client shortname, and that shortname must be unique for the scalar
            // subquery to succeed.
            strSql.Append(" ,CustomerName,(select description from info_client where shortname=tValreRelPcHead.CustomerName) CustomerNameFull ");
            strSql.Append(" ,F_CustomerName,dbo.trimdate(CutoffTime) CutoffTime,isEnd");
            strSql.Append(" ,FuelPrice,isnull(RatedFuel,0)*isnull(FuelPrice,0) FuelAmount ");
            // PCSTATUSREF derives a progress label. An empty TruckNo gives '接单'; otherwise isend 0
            // gives '派车' and any other isend gives '完成'. A NULL TruckNo does not equal '', so it
            // falls through to the isend test, and a NULL isend is not 0, so it gives '完成'.
            strSql.Append(" ,RoadFee,case when TruckNo='' then '接单' else case when isend=0 then '派车' else '完成' end end PCSTATUSREF,ACCDATE ");
            strSql.Append(" from tValreRelPcHead  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData_ZALDEREN(strSql);
        }
        #endregion
        /// <summary>
        /// 设置对象值
        /// </summary>
        private static List<ValreRelPcHead> SetData(StringBuilder strSql)
        {
            // Builds one header object per reader row. The list is empty, never null, when nothing
            // matches.
            List<ValreRelPcHead> list = new List<ValreRelPcHead>();
            // CreateDatabase with no name uses the default database configured for Enterprise
            // Library.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion below throws partway
            // through a row.
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // A conversion failure on any row leaves the loop by exception, so callers never
                // get a partial list.
                while (idr.Read())
                {
                    ValreRelPcHead dataItem = new ValreRelPcHead();
                    dataItem.BillNo = Convert.ToString(idr["BillNo"]);
                    // Only the two DateTime fields are guarded against DBNull. A NULL leaves the
                    // property at its default value.
                    if (idr["LrDate"] != DBNull.Value) dataItem.LrDate = Convert.ToDateTime(idr["LrDate"]);
                    if (idr["JzDate"] != DBNull.Value) dataItem.JzDate = Convert.ToDateTime(idr["JzDate"]);
                    dataItem.UserCode = Convert.ToString(idr["UserCode"]);
                    dataItem.UserName = Convert.ToString(idr["UserName"]);
                    dataItem.OrgCode = Convert.ToString(idr["OrgCode"]);
                    dataItem.OrgName = Convert.ToString(idr["OrgName"]);
                    dataItem.TruckNo = Convert.ToString(idr["TruckNo"]);
                    dataItem.TruckNo_Ref = Convert.ToString(idr["TruckNo_Ref"]);
                    dataItem.DrvCode = Convert.ToString(idr["DrvCode"]);
                    dataItem.DrvName = Convert.ToString(idr["DrvName"]);
                    dataItem.DrvCode_Ref = Convert.ToString(idr["DrvCode_Ref"]);
                    dataItem.Mobile = Convert.ToString(idr["Mobile"]);
                    // Convert.ToString turns DBNull into an empty string, so string properties
                    // never receive null from a NULL column.
                    dataItem.ExpDate = Convert.ToString(idr["ExpDate"]);
                    dataItem.ContainerType = Convert.ToString(idr["ContainerType"]);
                    dataItem.ContainerType_Ref = Convert.ToString(idr["ContainerType_Ref"]);
                    // Decimal fields use Convert.ToDecimal with no DBNull check. A NULL in
                    // ContainerQty or any other numeric column throws InvalidCastException and the
                    // whole list call fails.
                    dataItem.ContainerQty = Convert.ToDecimal(idr["ContainerQty"]);
                    dataItem.VoyVeg = Convert.ToString(idr["VoyVeg"]);
                    dataItem.VoyVeg_Ref = Convert.ToString(idr["VoyVeg_Ref"]);
                    dataItem.EtDate = Convert.ToString(idr["EtDate"]);
                    dataItem.EndPortDate = Convert.ToString(idr["EndPortDate"]);
                    dataItem.MblNo = Convert.ToString(idr["MblNo"]);
                    dataItem.YardCode = Convert.ToString(idr["YardCode"]);
                    dataItem.YardCode_Ref = Convert.ToString(idr["YardCode_Ref"]);
                    dataItem.YardName = Convert.ToString(idr["YardName"]);
                    dataItem.RtnYardCode = Convert.ToString(idr["RtnYardCode"]);
                    dataItem.RtnYardCode_Ref = Convert.ToString(idr["RtnYardCode_Ref"]);
                    dataItem.RtnYardName = Convert.ToString(idr["RtnYardName"]);
                    dataItem.DstArea = Convert.ToString(idr["DstArea"]);
                    dataItem.DetiNation = Convert.ToString(idr["DetiNation"]);
                    dataItem.FactoryAddr = Convert.ToString(idr["FactoryAddr"]);
                    dataItem.LinkTel = Convert.ToString(idr["LinkTel"]);
                    dataItem.LinkMan = Convert.ToString(idr["LinkMan"]);
                    dataItem.RatedMil = Convert.ToDecimal(idr["RatedMil"]);
                    dataItem.RatedFuel = Convert.ToDecimal(idr["RatedFuel"]);
                    dataItem.FuelQty = Convert.ToDecimal(idr["FuelQty"]);
                    dataItem.RealMil = Convert.ToDecimal(idr["RealMil"]);
                    dataItem.RealFuel = Convert.ToDecimal(idr["RealFuel"]);
                    dataItem.NoLoadMil = Convert.ToDecimal(idr["NoLoadMil"]);
                    dataItem.OverLoadMil = Convert.ToDecimal(idr["OverLoadMil"]);
                    dataItem.Ton = Convert.ToDecimal(idr["Ton"]);
                    dataItem.ActualWeight = Convert.ToDecimal(idr["ActualWeight"]);
                    dataItem.AroundTon = Convert.ToDecimal(idr["AroundTon"]);
                    dataItem.LoadCount = Convert.ToDecimal(idr["LoadCount"]);
                    dataItem.ArriveDate = Convert.ToString(idr["ArriveDate"]);
                    dataItem.DdCode = Convert.ToString(idr["DdCode"]);
                    dataItem.DdCode_Ref = Convert.ToString(idr["DdCode_Ref"]);
                    dataItem.DdName = Convert.ToString(idr["DdName"]);
                    dataItem.ReturnDate = Convert.ToString(idr["ReturnDate"]);
                    dataItem.RefBillNo = Convert.ToString(idr["RefBillNo"]);
                    dataItem.Remark = Convert.ToString(idr["Remark"]);
                    dataItem.IsDouble = Convert.ToString(idr["IsDouble"]);
                    dataItem.RefBillNoSe = Convert.ToString(idr["RefBillNoSe"]);
                    dataItem.ContainerTypeSe = Convert.ToString(idr["ContainerTypeSe"]);
                    dataItem.ContainerTypeSe_Ref = Convert.ToString(idr["ContainerTypeSe_Ref"]);
                    dataItem.ContainerQtySe = Convert.ToDecimal(idr["ContainerQtySe"]);
                    dataItem.MblNoSe = Convert.ToString(idr["MblNoSe"]);
                    dataItem.VoyVegSe = Convert.ToString(idr["VoyVegSe"]);
                    dataItem.VoyVegSe_Ref = Convert.ToString(idr["VoyVegSe_Ref"]);
                    dataItem.EtDateSe = Convert.ToString(idr["EtDateSe"]);
                    dataItem.EndPortDateSe = Convert.ToString(idr["EndPortDateSe"]);
                    dataItem.YardCodeSe = Convert.ToString(idr["YardCodeSe"]);
                    dataItem.YardCodeSe_Ref = Convert.ToString(idr["YardCodeSe_Ref"]);
                    dataItem.YardNameSe = Convert.ToString(idr["YardNameSe"]);
                    dataItem.DstAreaSe = Convert.ToString(idr["DstAreaSe"]);
                    dataItem.FactoryAddrSe = Convert.ToString(idr["FactoryAddrSe"]);
                    dataItem.DetiNationSe = Convert.ToString(idr["DetiNationSe"]);
                    dataItem.LinkManSe = Convert.ToString(idr["LinkManSe"]);
                    dataItem.LinkTelSe = Convert.ToString(idr["LinkTelSe"]);
                    dataItem.RtnYardCodeSe = Convert.ToString(idr["RtnYardCodeSe"]);
                    dataItem.RtnYardCodeSe_Ref = Convert.ToString(idr["RtnYardCodeSe_Ref"]);
                    dataItem.RtnYardNameSe = Convert.ToString(idr["RtnYardNameSe"]);
                    dataItem.BillStatus = Convert.ToString(idr["BillStatus"]);
                    dataItem.BillStatus_Ref = Convert.ToString(idr["BillStatus_Ref"]);
                    dataItem.FeeStatus = Convert.ToString(idr["FeeStatus"]);
                    // FEESTATUS receives the same FeeStatus column, so both properties hold equal
                    // values after loading.
                    dataItem.FEESTATUS = Convert.ToString(idr["FeeStatus"]);
                    dataItem.FeeStatus_Ref = Convert.ToString(idr["FeeStatus_Ref"]);
                    dataItem.GId = Convert.ToString(idr["GId"]);
                    dataItem.TotalMil = Convert.ToDecimal(idr["TotalMil"]);
                    dataItem.TimeMark = Convert.ToDecimal(idr["TimeMark"]);
                    dataItem.LoadPlace = Convert.ToString(idr["LoadPlace"]);
                    dataItem.LoadFuel = Convert.ToDecimal(idr["LoadFuel"]);
                    dataItem.NoLoadFuel = Convert.ToDecimal(idr["NoLoadFuel"]);
                    dataItem.BsType = Convert.ToString(idr["BsType"]);
                    dataItem.BsType_Ref = Convert.ToString(idr["BsType_Ref"]);
                    dataItem.ArriveTime = Convert.ToString(idr["ArriveTime"]);
                    dataItem.ReturnTime = Convert.ToString(idr["ReturnTime"]);
                    dataItem.ACCDATE = Convert.ToString(idr["ACCDATE"]);
                    dataItem.CustLikeManCode = Convert.ToString(idr["CustLikeManCode"]);
                    dataItem.CustLikeManName = Convert.ToString(idr["CustLikeManName"]);
                    dataItem.CustTel = Convert.ToString(idr["CustTel"]);
                    dataItem.BillRises1 = Convert.ToString(idr["BillRises1"]);
                    dataItem.ChangedMil = Convert.ToDecimal(idr["ChangedMil"]);
                    dataItem.ChangedFuel = Convert.ToDecimal(idr["ChangedFuel"]);
                    dataItem.ChangedReson = Convert.ToString(idr["ChangedReson"]);
                    dataItem.FeeOpStatus = Convert.ToString(idr["FeeOpStatus"]);
                    dataItem.FeeOpStatus_Ref = Convert.ToString(idr["FeeOpStatus_Ref"]);
                    dataItem.RunTimes = Convert.ToDecimal(idr["RunTimes"]);
                    dataItem.ContainerNo = Convert.ToString(idr["ContainerNo"]);
                    dataItem.SealNo = Convert.ToString(idr["SealNo"]);
                    dataItem.ContainerNoSe = Convert.ToString(idr["ContainerNoSe"]);
                    dataItem.SealNoSe = Convert.ToString(idr["SealNoSe"]);
                    dataItem.CustomerName = Convert.ToString(idr["CustomerName"]);
                    dataItem.F_CustomerName = Convert.ToString(idr["F_CustomerName"]);
                    dataItem.CutoffTime = Convert.ToString(idr["CutoffTime"]);
                    dataItem.isEnd = Convert.ToString(idr["isEnd"]);
                    // FuelPrice, FuelAmount and RoadFee are stored as strings. A NULL becomes ""
                    // rather than 0, so callers doing arithmetic must parse the value and handle
                    // the empty case.
                    dataItem.FuelPrice = Convert.ToString(idr["FuelPrice"]);
                    dataItem.FuelAmount = Convert.ToString(idr["FuelAmount"]);
                    dataItem.RoadFee = Convert.ToString(idr["RoadFee"]);
                    list.Add(dataItem);
                }
                idr.Close();
            }
            return list;
        }
        /// <summary>
        /// 设置对象值
        /// </summary>
        private static List<ValreRelPcHead_ZALDEREN> SetData_ZALDEREN(StringBuilder strSql)
        {
            // Mirrors SetData field by field and adds CustomerNameFull and PCSTATUSREF, which only
            // the _ZALDEREN query selects. Running it on GetDataList's SQL would fail on those
            // missing columns.
            List<ValreRelPcHead_ZALDEREN> list = new List<ValreRelPcHead_ZALDEREN>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    ValreRelPcHead_ZALDEREN dataItem = new ValreRelPcHead_ZALDEREN();
                    dataItem.BillNo = Convert.ToString(idr["BillNo"]);
                    if (idr["LrDate"] != DBNull.Value) dataItem.LrDate = Convert.ToDateTime(idr["LrDate"]);
                    if (idr["JzDate"] != DBNull.Value) dataItem.JzDate = Convert.ToDateTime(idr["JzDate"]);
                    dataItem.UserCode = Convert.ToString(idr["UserCode"]);
                    dataItem.UserName = Convert.ToString(idr["UserName"]);
                    dataItem.OrgCode = Convert.ToString(idr["OrgCode"]);
                    dataItem.OrgName = Convert.ToString(idr["OrgName"]);
                    dataItem.TruckNo = Convert.ToString(idr["TruckNo"]);
                    dataItem.TruckNo_Ref = Convert.ToString(idr["TruckNo_Ref"]);
                    dataItem.DrvCode = Convert.ToString(idr["DrvCode"]);
                    dataItem.DrvName = Convert.ToString(idr["DrvName"]);
                    dataItem.DrvCode_Ref = Convert.ToString(idr["DrvCode_Ref"]);
                    dataItem.Mobile = Convert.ToString(idr["Mobile"]);
                    dataItem.ExpDate = Convert.ToString(idr["ExpDate"]);
                    dataItem.ContainerType = Convert.ToString(idr["ContainerType"]);
                    dataItem.ContainerType_Ref = Convert.ToString(idr["ContainerType_Ref"]);
                    // The DBNull rule from SetData holds here too: numeric columns must not be
                    // NULL or the read throws.
                    dataItem.ContainerQty = Convert.ToDecimal(idr["ContainerQty"]);
                    dataItem.VoyVeg = Convert.ToString(idr["VoyVeg"]);
                    dataItem.VoyVeg_Ref = Convert.ToString(idr["VoyVeg_Ref"]);
                    dataItem.EtDate = Convert.ToString(idr["EtDate"]);
                    dataItem.EndPortDate = Convert.ToString(idr["EndPortDate"]);
                    dataItem.MblNo = Convert.ToString(idr["MblNo"]);
                    dataItem.YardCode = Convert.ToString(idr["YardCode"]);
                    dataItem.YardCode_Ref = Convert.ToString(idr["YardCode_Ref"]);
                    dataItem.YardName = Convert.ToString(idr["YardName"]);
                    dataItem.RtnYardCode = Convert.ToString(idr["RtnYardCode"]);
                    dataItem.RtnYardCode_Ref = Convert.ToString(idr["RtnYardCode_Ref"]);
                    dataItem.RtnYardName = Convert.ToString(idr["RtnYardName"]);
                    dataItem.DstArea = Convert.ToString(idr["DstArea"]);
                    dataItem.DetiNation = Convert.ToString(idr["DetiNation"]);
                    dataItem.FactoryAddr = Convert.ToString(idr["FactoryAddr"]);
                    dataItem.LinkTel = Convert.ToString(idr["LinkTel"]);
                    dataItem.LinkMan = Convert.ToString(idr["LinkMan"]);
                    dataItem.RatedMil = Convert.ToDecimal(idr["RatedMil"]);
                    dataItem.RatedFuel = Convert.ToDecimal(idr["RatedFuel"]);
                    dataItem.FuelQty = Convert.ToDecimal(idr["FuelQty"]);
                    dataItem.RealMil = Convert.ToDecimal(idr["RealMil"]);
                    dataItem.RealFuel = Convert.ToDecimal(idr["RealFuel"]);
                    dataItem.NoLoadMil = Convert.ToDecimal(idr["NoLoadMil"]);
                    dataItem.OverLoadMil = Convert.ToDecimal(idr["OverLoadMil"]);
                    dataItem.Ton = Convert.ToDecimal(idr["Ton"]);
                    dataItem.ActualWeight = Convert.ToDecimal(idr["ActualWeight"]);
                    dataItem.AroundTon = Convert.ToDecimal(idr["AroundTon"]);
                    dataItem.LoadCount = Convert.ToDecimal(idr["LoadCount"]);
                    dataItem.ArriveDate = Convert.ToString(idr["ArriveDate"]);
                    dataItem.DdCode = Convert.ToString(idr["DdCode"]);
                    dataItem.DdCode_Ref = Convert.ToString(idr["DdCode_Ref"]);
                    dataItem.DdName = Convert.ToString(idr["DdName"]);
                    dataItem.ReturnDate = Convert.ToString(idr["ReturnDate"]);
                    dataItem.RefBillNo = Convert.ToString(idr["RefBillNo"]);
                    dataItem.Remark = Convert.ToString(idr["Remark"]);
                    dataItem.IsDouble = Convert.ToString(idr["IsDouble"]);
                    dataItem.RefBillNoSe = Convert.ToString(idr["RefBillNoSe"]);
                    dataItem.ContainerTypeSe = Convert.ToString(idr["ContainerTypeSe"]);
                    dataItem.ContainerTypeSe_Ref = Convert.ToString(idr["ContainerTypeSe_Ref"]);
                    dataItem.ContainerQtySe = Convert.ToDecimal(idr["ContainerQtySe"]);
                    dataItem.MblNoSe = Convert.ToString(idr["MblNoSe"]);
                    dataItem.VoyVegSe = Convert.ToString(idr["VoyVegSe"]);
                    dataItem.VoyVegSe_Ref = Convert.ToString(idr["VoyVegSe_Ref"]);
                    dataItem.EtDateSe = Convert.ToString(idr["EtDateSe"]);
                    dataItem.EndPortDateSe = Convert.ToString(idr["EndPortDateSe"]);
                    dataItem.YardCodeSe = Convert.ToString(idr["YardCodeSe"]);
                    dataItem.YardCodeSe_Ref = Convert.ToString(idr["YardCodeSe_Ref"]);
                    dataItem.YardNameSe = Convert.ToString(idr["YardNameSe"]);
                    dataItem.DstAreaSe = Convert.ToString(idr["DstAreaSe"]);
                    dataItem.FactoryAddrSe = Convert.ToString(idr["FactoryAddrSe"]);
                    dataItem.DetiNationSe = Convert.ToString(idr["DetiNationSe"]);
                    dataItem.LinkManSe = Convert.ToString(idr["LinkManSe"]);
                    dataItem.LinkTelSe = Convert.ToString(idr["LinkTelSe"]);
                    dataItem.RtnYardCodeSe = Convert.ToString(idr["RtnYardCodeSe"]);
                    dataItem.RtnYardCodeSe_Ref = Convert.ToString(idr["RtnYardCodeSe_Ref"]);
                    dataItem.RtnYardNameSe = Convert.ToString(idr["RtnYardNameSe"]);
                    dataItem.BillStatus = Convert.ToString(idr["BillStatus"]);
                    dataItem.BillStatus_Ref = Convert.ToString(idr["BillStatus_Ref"]);
                    dataItem.FeeStatus = Convert.ToString(idr["FeeStatus"]);
                    dataItem.FEESTATUS = Convert.ToString(idr["FeeStatus"]);
                    dataItem.FeeStatus_Ref = Convert.ToString(idr["FeeStatus_Ref"]);
                    dataItem.GId = Convert.ToString(idr["GId"]);
                    dataItem.TotalMil = Convert.ToDecimal(idr["TotalMil"]);
                    dataItem.TimeMark = Convert.ToDecimal(idr["TimeMark"]);
                    dataItem.LoadPlace = Convert.ToString(idr["LoadPlace"]);
                    dataItem.LoadFuel = Convert.ToDecimal(idr["LoadFuel"]);
                    dataItem.NoLoadFuel = Convert.ToDecimal(idr["NoLoadFuel"]);
                    dataItem.BsType = Convert.ToString(idr["BsType"]);
                    dataItem.BsType_Ref = Convert.ToString(idr["BsType_Ref"]);
                    dataItem.ArriveTime = Convert.ToString(idr["ArriveTime"]);
                    dataItem.ReturnTime = Convert.ToString(idr["ReturnTime"]);
                    dataItem.ACCDATE = Convert.ToString(idr["ACCDATE"]);
                    dataItem.CustLikeManCode = Convert.ToString(idr["CustLikeManCode"]);
                    dataItem.CustLikeManName = Convert.ToString(idr["CustLikeManName"]);
                    dataItem.CustTel = Convert.ToString(idr["CustTel"]);
                    dataItem.BillRises1 = Convert.ToString(idr["BillRises1"]);
                    dataItem.ChangedMil = Convert.ToDecimal(idr["ChangedMil"]);
                    dataItem.ChangedFuel = Convert.ToDecimal(idr["ChangedFuel"]);
                    dataItem.ChangedReson = Convert.ToString(idr["ChangedReson"]);
                    dataItem.FeeOpStatus = Convert.ToString(idr["FeeOpStatus"]);
                    dataItem.FeeOpStatus_Ref = Convert.ToString(idr["FeeOpStatus_Ref"]);
                    dataItem.RunTimes = Convert.ToDecimal(idr["RunTimes"]);
                    dataItem.ContainerNo = Convert.ToString(idr["ContainerNo"]);
                    dataItem.SealNo = Convert.ToString(idr["SealNo"]);
                    dataItem.ContainerNoSe = Convert.ToString(idr["ContainerNoSe"]);
                    dataItem.SealNoSe = Convert.ToString(idr["SealNoSe"]);
                    dataItem.CustomerName = Convert.ToString(idr["CustomerName"]);
                    // CustomerNameFull is empty when no info_client shortname matches the row's
                    // CustomerName.
                    dataItem.CustomerNameFull = Convert.ToString(idr["CustomerNameFull"]);
                    dataItem.F_CustomerName = Convert.ToString(idr["F_CustomerName"]);
                    dataItem.CutoffTime = Convert.ToString(idr["CutoffTime"]);
                    dataItem.isEnd = Convert.ToString(idr["isEnd"]);
                    dataItem.FuelPrice = Convert.ToString(idr["FuelPrice"]);
                    dataItem.FuelAmount = Convert.ToString(idr["FuelAmount"]);
                    dataItem.RoadFee = Convert.ToString(idr["RoadFee"]);
                    // PCSTATUSREF carries the label computed by the CASE expression in
                    // GetDataList_ZALDEREN.
                    dataItem.PCSTATUSREF = Convert.ToString(idr["PCSTATUSREF"]);
                    list.Add(dataItem);
                }
                idr.Close();
            }
            return list;
        }

        /// <summary>
        /// 通过提单号获取实体对象
        /// </summary>
        public static ValreRelPcHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            ValreRelPcHead ValreRelPcHeaddataItem = null;
            // The bill number has its quotes doubled by SqlText before it enters the condition,
            // which GetDataList then ANDs with the caller's visibility clause. A bill the user may
            // not see returns no rows, exactly like a bill that does not exist.
            List<ValreRelPcHead> list = GetDataList(" BillNo='" + SqlText(billno) + "'", userid, usercode, orgcode);
            // If several rows share the bill number, only the first one returned is used.
            if (list.Count > 0)
                ValreRelPcHeaddataItem = list[0];

            // A new empty ValreRelPcHead replaces null. Callers always get an object and must
            // detect "not found" from its contents.
            if (ValreRelPcHeaddataItem == null)
            {
                ValreRelPcHeaddataItem = new ValreRelPcHead();
            }
            return ValreRelPcHeaddataItem;
        }
        /// <summary>
        /// 通过提单号获取实体对象
        /// </summary>
        public static ValreRelPcHead_ZALDEREN GetHeadDataByBillNo_ZALDEREN(string billno, string userid, string usercode, string orgcode)
        {
            ValreRelPcHead_ZALDEREN ValreRelPcHeaddataItem = null;
            // Performs the same lookup through the _ZALDEREN query and mapper, with the same
            // empty-object fallback when nothing is visible or found.
            List<ValreRelPcHead_ZALDEREN> list = GetDataList_ZALDEREN(" BillNo='" + SqlText(billno) + "'", userid, usercode, orgcode);
            if (list.Count > 0)
                ValreRelPcHeaddataItem = list[0];

            if (ValreRelPcHeaddataItem == null)
            {
                ValreRelPcHeaddataItem = new ValreRelPcHead_ZALDEREN();
            }
            return ValreRelPcHeaddataItem;
        }

        #region ValreRelPcFixed
        /// <summary>
        /// 返回MsWlPcFixed数据
        /// </summary>
        public static List<ValreRelPcFixed> GetBodyList(string strCondition)
        {
            // Fee lines are read without any visibility clause, so the caller's strCondition is
            // the only filter.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,CreditDebit,");
            // CreditDebit_Ref and FeeStatus_Ref come from tSysEnumValue like the header statuses,
            // and FeeTypeCode_Ref comes from vMsTruckFeeType by FeeCode. Each subquery must match
            // at most one row.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=tValreRelPcFixed.CreditDebit) as CreditDebit_Ref");
            strSql.Append(",FeeTypeCode,");
            strSql.Append("(select Name from vMsTruckFeeType where FeeCode=tValreRelPcFixed.FeeTypeCode) as FeeTypeCode_Ref");
            strSql.Append(",FeeTypeName,DistCount,Price,FsTotal,JsTotal,Remark,GId");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=tValreRelPcFixed.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",SubmitDate,Auditoperator,AuditDate,AuditStatus");
            strSql.Append(" from tValreRelPcFixed  ");
            // strCondition.Trim() needs a non-null string, so a null condition throws
            // NullReferenceException. An empty or all-blank condition reads every row of
            // tValreRelPcFixed.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }

        /// <summary>
        /// 设置对象 body值
        /// </summary>
        private static List<ValreRelPcFixed> SetBodyData(StringBuilder strSql)
        {
            // Maps each fee line. FeeStatus is a decimal here, unlike the string FeeStatus on the
            // header objects.
            List<ValreRelPcFixed> list = new List<ValreRelPcFixed>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    ValreRelPcFixed dataItem = new ValreRelPcFixed();
                    dataItem.BillNo = Convert.ToString(idr["BillNo"]);
                    // SerialNo, DistCount, Price, FsTotal, JsTotal, FeeStatus and AuditStatus are
                    // converted without a DBNull check. A NULL in any of them throws and aborts
                    // the list.
                    dataItem.SerialNo = Convert.ToDecimal(idr["SerialNo"]);
                    dataItem.CreditDebit = Convert.ToString(idr["CreditDebit"]);
                    dataItem.CreditDebit_Ref = Convert.ToString(idr["CreditDebit_Ref"]);
                    dataItem.FeeTypeCode = Convert.ToString(idr["FeeTypeCode"]);
                    dataItem.FeeTypeCode_Ref = Convert.ToString(idr["FeeTypeCode_Ref"]);
                    dataItem.FeeTypeName = Convert.ToString(idr["FeeTypeName"]);
                    dataItem.DistCount = Convert.ToDecimal(idr["DistCount"]);
                    dataItem.Price = Convert.ToDecimal(idr["Price"]);
                    dataItem.FsTotal = Convert.ToDecimal(idr["FsTotal"]);
                    dataItem.JsTotal = Convert.ToDecimal(idr["JsTotal"]);
                    dataItem.Remark = Convert.ToString(idr["Remark"]);
                    dataItem.GId = Convert.ToString(idr["GId"]);
                    dataItem.FeeStatus = Convert.ToDecimal(idr["FeeStatus"]);
                    dataItem.FeeStatus_Ref = Convert.ToString(idr["FeeStatus_Ref"]);
                    // SubmitDate and AuditDate may be NULL and then keep their default value.
                    if (idr["SubmitDate"] != DBNull.Value) dataItem.SubmitDate = Convert.ToDateTime(idr["SubmitDate"]);
                    dataItem.Auditoperator = Convert.ToString(idr["Auditoperator"]);
                    if (idr["AuditDate"] != DBNull.Value) dataItem.AuditDate = Convert.ToDateTime(idr["AuditDate"]);
                    dataItem.AuditStatus = Convert.ToDecimal(idr["AuditStatus"]);
                    list.Add(dataItem);
                }
                idr.Close();
            }
            return list;
        }
        #endregion

        /// <summary>
        /// Writes TRUCKSTATUS to every op_letter_truck row whose LE_ID equals RefBillno, with both
        /// values bound as string parameters. A database error propagates as an exception rather
        /// than a false result.
        /// </summary>
        public static DBResult SaveTRUCKSTATUS(string RefBillno,string TRUCKSTATUS)
       {
           StringBuilder strSql = new StringBuilder();
           strSql.Append(" update op_letter_truck set TRUCKSTATUS =@TRUCKSTATUS  ");
           strSql.Append(" where LE_ID=@RefBillno ");

           int resultNumber = 0;
           Database db = DatabaseFactory.CreateDatabase();
           DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
           db.AddInParameter(cmd, "@TRUCKSTATUS", DbType.String, TRUCKSTATUS);
           db.AddInParameter(cmd, "@RefBillno", DbType.String, RefBillno);
           resultNumber = db.ExecuteNonQuery(cmd);

           DBResult data = new DBResult();
            // ExecuteNonQuery returns the affected row count. Success is true when at least one
            // row changed and false when no LE_ID matched, for example an unknown RefBillno.
            if (resultNumber > 0)
            {
                data.Success = true;
            }
            else
            {
                data.Success = false;
            }
            return data;
        }
        /// <summary>
        /// 设置完成
        /// </summary>
        public static int SetEnd(string GIDList, string isEnd)
        {
            StringBuilder strSql = new StringBuilder();
            int resultNumber = 0;
            Database db = DatabaseFactory.CreateDatabase();
            // The command is created with placeholder text because AddGidListParameters must add
            // the @GID parameters to this same command while the SQL is being built. CommandText
            // is replaced afterwards, before execution.
            DbCommand cmd = db.GetSqlStringCommand(" ");
            // Each GID becomes its own parameter, so GIDList "'g1','g2'" produces "in(
            // @GID0,@GID1)". An empty list produces "in( NULL)", which matches no row.
            strSql.Append(" update tmswlpchead set isend=@isEnd where gid in( " + AddGidListParameters(db, cmd, GIDList) + ")");
            cmd.CommandText = strSql.ToString();
            db.AddInParameter(cmd, "@isEnd", DbType.String, isEnd);
            // Returns the number of rows updated, not a success flag. Duplicate GIDs in the list
            // still update each row only once.
            resultNumber = db.ExecuteNonQuery(cmd);
            return resultNumber;
        }
        #region 其他
        /// <summary>
        /// 设置全局ID
        /// </summary>
        public static int SetPGID(string GIDList, string PGID)
        {
            StringBuilder strSql = new StringBuilder();
            int resultNumber = 0;
            Database db = DatabaseFactory.CreateDatabase();
            // Follows the same build order as SetEnd: create the command, let AddGidListParameters
            // attach one parameter per GID, then set the final text.
            DbCommand cmd = db.GetSqlStringCommand(" ");
            strSql.Append(" update tmswlpchead set PGID=@PGID where gid in( " + AddGidListParameters(db, cmd, GIDList) + ")");
            cmd.CommandText = strSql.ToString();
            db.AddInParameter(cmd, "@PGID", DbType.String, PGID);
            // Returns the affected row count, which is 0 when no GID matched or the list was
            // empty.
            resultNumber = db.ExecuteNonQuery(cmd);
            return resultNumber;
        }

        /// <summary>
        /// 将逗号分隔的GID列表加入命令参数，返回参数名列表
        /// </summary>
        private static string AddGidListParameters(Database db, DbCommand cmd, string gidList)
        {
            // Parameter names are numbered by how many values were kept, so skipped blanks leave
            // no gaps: @GID0, @GID1 and so on.
            List<string> names = new List<string>();
            // A null list is treated as empty. It splits into one empty item, which is then
            // skipped.
            string[] items = (gidList ?? string.Empty).Split(',');
            foreach (string item in items)
            {
                string value = item.Trim();
                // A value wrapped in single quotes is unwrapped and its doubled quotes are
                // restored, so both "a,b" and "'a','b''c'" are accepted; "'b''c'" becomes b'c.
                // Only a fully wrapped value is unwrapped, so a lone quote character passes
                // through as it is.
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                }
                else if (value.Length == 0)
                {
                    continue;
                }
                string name = "@GID" + names.Count;
                db.AddInParameter(cmd, name, DbType.String, value);
                names.Add(name);
            }
            // With no usable values, the literal NULL is returned so the caller's IN clause stays
            // valid SQL. IN (NULL) is never true, so nothing is updated.
            return names.Count > 0 ? string.Join(",", names.ToArray()) : "NULL";
        }
            

        /// <summary>
        /// 获取车牌信息
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            // An empty tb makes ranges 1, 2 and 3 all filter by OrgCode here rather than by
            // UserCode.
            string condition = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Mobile comes from the driver row matched on DrvCode. A truck without a matching
            // driver gets '' through isnull rather than NULL.
            strSql.Append(
                "       A.TruckNo,A.DrvCode,isnull((select Mobile from tValreRelDriver B where B.DrvCode=A.DrvCode),'') as Mobile");
            strSql.Append("  from tValreRelTruck A");
            // A range of 4 produces "1=2", so the user gets an empty list. An unrecognised range
            // adds no WHERE and lists every truck.
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }

            // Uses the same reader pattern as SetData, but fills only TruckNo, DrvCode and Mobile
            // on each object.
            List<ValreRelPcHeadRefValreRelTruck> list = new List<ValreRelPcHeadRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    ValreRelPcHeadRefValreRelTruck dataItem = new ValreRelPcHeadRefValreRelTruck();
                    dataItem.TruckNo = Convert.ToString(idr["TruckNo"]);
                    dataItem.DrvCode = Convert.ToString(idr["DrvCode"]);
                    dataItem.Mobile = Convert.ToString(idr["Mobile"]);
                    list.Add(dataItem);
                }
                idr.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取车牌信息
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode, string condition)
        {
            // condition2 is the visibility clause. condition is the caller's own filter and is
            // placed first in the WHERE.
            string condition2 = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            // The first SELECT adds one row of empty strings to the result as a blank choice. It
            // sits outside the WHERE below, so it is returned even when the visibility clause is
            // "1=2".
            strSql.Append(" SELECT '' TruckNo,'' DrvCode,'' Mobile,'' WORKNOTruckNo,'' DrvName ,'' COMPANYNAME  ,'' TEAMNAME ");
            strSql.Append(" union all  ");
            strSql.Append(
                "  SELECT A.TruckNo,A.DrvCode,isnull((select Mobile from tValreRelDriver B where B.DrvCode=A.DrvCode),'') as Mobile   ");
            // WORKNOTruckNo joins WORKNO and TruckNo with a hyphen, so W07 and T123 give
            // "W07-T123". In SQL Server a NULL WORKNO normally makes the whole value NULL, which
            // maps to ''.
            strSql.Append("  ,A.WORKNO+'-'+A.TruckNo as WORKNOTruckNo    ");
            strSql.Append("  ,(select  drvname from tValreRelDriver where drvcode= A.drvcode) DrvName   ");
            strSql.Append("  ,(select name from company where codename= A.orgcode) COMPANYNAME   ");
            // The team name is matched on both TEAMGID and TruckNo, so a team row with the same
            // GID but another truck is not used.
            strSql.Append("  ,(select teamname from tValrerelTruckTeam where GID=A.TEAMGID and TruckNo= A.TruckNo) TEAMNAME   ");
            strSql.Append("  from tValreRelTruck A ");
            // The branches cover the caller condition and the visibility clause being present or
            // absent. Both present are joined with and, either alone becomes the WHERE, and with
            // neither every truck is listed. As in GetDataList, no parentheses are added around
            // either part.
            if (!string.IsNullOrEmpty(condition))
            {
              
                strSql.Append(" where " + condition);
                if (!string.IsNullOrEmpty(condition2))
                {
                    strSql.Append(" and " + condition2);
                }
            }
            else if (!string.IsNullOrEmpty(condition2))
            {
                strSql.Append(" where " + condition2);
            }

            List<ValreRelPcHeadRefValreRelTruck> list = new List<ValreRelPcHeadRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    ValreRelPcHeadRefValreRelTruck dataItem = new ValreRelPcHeadRefValreRelTruck();
                    dataItem.TruckNo = Convert.ToString(idr["TruckNo"]);
                    dataItem.DrvCode = Convert.ToString(idr["DrvCode"]);
                    // DrvName, COMPANYNAME and TEAMNAME are filled only by this overload. The
                    // three-argument overload leaves them unset.
                    dataItem.DrvName = Convert.ToString(idr["DrvName"]);
                    dataItem.Mobile = Convert.ToString(idr["Mobile"]);
                    dataItem.WORKNOTruckNo = Convert.ToString(idr["WORKNOTruckNo"]);
                    dataItem.COMPANYNAME = Convert.ToString(idr["COMPANYNAME"]);
                    dataItem.TEAMNAME = Convert.ToString(idr["TEAMNAME"]);
                    list.Add(dataItem);
                }
                idr.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取司机名称
        /// </summary>
        internal static List<ValreRelPcHeadRefValreRelDriver> GetDrvNameList(string userid, string usercode, string orgcode)
        {
            // Drivers are filtered by the same OrgCode-based visibility as trucks, because tb is
            // empty.
            string condition = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       DrvCode,DrvName,Mobile");
            strSql.Append("  from tValreRelDriver");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }

            List<ValreRelPcHeadRefValreRelDriver> list = new List<ValreRelPcHeadRefValreRelDriver>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    ValreRelPcHeadRefValreRelDriver dataItem = new ValreRelPcHeadRefValreRelDriver();
                    dataItem.DrvCode = Convert.ToString(idr["DrvCode"]);
                    dataItem.DrvName = Convert.ToString(idr["DrvName"]);
                    // CodeAndName joins code and name with a hyphen, so D01 and Driver1 give
                    // "D01-Driver1". A NULL name still gives "D01-".
                    dataItem.CodeAndName = dataItem.DrvCode + "-" + Convert.ToString(idr["DrvName"]);
                    dataItem.Mobile = Convert.ToString(idr["Mobile"]);
                    list.Add(dataItem);
                }
                idr.Close();
            }
            return list;
        }

        #endregion

        #region 权限
        /// <summary>
        /// Builds the visibility clause for userid from the first VW_User_Authority row named
        /// modTruckBs that is not deleted. A tb of "index" selects UserCode-based rules for ranges
        /// 3 and 2, and any other value uses OrgCode. The returned text is appended after WHERE or
        /// AND by callers and may be empty.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string condition = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckBs' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to "4". A user with no authority row, or only deleted ones, is
            // handled as range 4 and sees nothing.
            string visiblerange = "4";
            string operaterange = "4";
            // @USERID is bound as a parameter. The values placed into the returned clause go
            // through SqlText instead, because that clause is plain text spliced into other
            // queries.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                // Only the first row is read. If several rows match, the winner depends on the
                // order the server returns them.
                while (idr.Read())
                {
                    visiblerange = Convert.ToString(idr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(idr["OPERATERANGE"]);
                    break;
                }
                idr.Close();
            }
            // Range 4 yields "1=2", a condition that is never true, so every query using it
            // returns no rows.
            if (visiblerange == "4")
            {
                condition = "1=2";
            }
            else if (visiblerange == "3")
            {
                // Range 3 with "index" limits rows to the caller's own UserCode. For other tables
                // it falls back to OrgCode.
                if (tb == "index")
                {
                    condition = " UserCode='" + SqlText(usercode) + "'";
                }
                else
                {
                    condition = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (visiblerange == "2")
            {
                if (tb == "index")
                {
                    // RangeDA supplies the company id and department name for userid. The clause
                    // keeps rows whose UserCode belongs to a user who is linked to that company in
                    // user_company and to that department in user_baseinfo.
                    RangeDA rda = new RangeDA();
                    string COMPANYID = rda.GetCORPID(userid);
                    string DEPTNAME = rda.GetDEPTNAME(userid);
                    condition = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlText(COMPANYID) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlText(DEPTNAME) + "'))";
                }
                else
                {
                    condition = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (visiblerange == "1")
            {
                // Range 1 compares UPPER(OrgCode) with orgcode as passed. orgcode itself is not
                // upper-cased here.
                condition = " UPPER(OrgCode)='" + SqlText(orgcode) + "'";
            }
            // Any other range value, including the empty string read from a NULL column, leaves
            // the condition empty, which callers treat as no restriction.
            return condition;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote, so a'b becomes a''b inside a quoted SQL literal. null
            // stays null, and string concatenation then adds nothing, giving an empty literal such
            // as BillNo=''.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 其他
        /// <summary>
		/// 获取车辆燃油费用
		/// </summary>
		internal static decimal GetTruckFuel(string truckNo, string loadType, decimal ton, decimal mil)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select FuelTotal ");
			strSql.Append("  from tValreRelTruckFuel ");
			strSql.Append(" where TruckNo=@TruckNo and LoadType=@LoadType");
            // The ton band is half-open: a row matches when Ton1 <= ton < Ton2. A ton of 10 with
            // bands 0–10 and 10–20 falls in the second band.
            strSql.Append("   and (@Ton>=Ton1 and @Ton<Ton2)");
            string sql = strSql.ToString();
			
			// fuel stays 0 when no band matches, so the method returns 0 rather than failing.
			decimal fuel = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@TruckNo", DbType.String, truckNo);
            db.AddInParameter(cmd, "@LoadType", DbType.String, loadType);
            db.AddInParameter(cmd, "@Ton", DbType.Decimal, ton);
            using (IDataReader idr = db.ExecuteReader(cmd))
			{
                // If bands overlap, only the first row returned is used.
                while (idr.Read())
				{
                    fuel = Convert.ToDecimal(idr["FuelTotal"]);
					break;
				}
                idr.Close();
			}
			// FuelTotal is applied per 100 units of mil: mil 250 with FuelTotal 32 gives
			// 250*32/100 = 80.00. Math.Round on a decimal rounds half to even, so 10.455 becomes
			// 10.46 and 10.445 becomes 10.44.
			decimal total = (decimal)Math.Round(mil*fuel/100, 2);
			return total;
		}
        #endregion

        /// <summary>
        /// Returns the containers of business bill bsBillNo that no other dispatch row referencing
        /// that bill already holds. pcBillNo is left out of the held set, so the current dispatch's
        /// own containers stay in the result.
        /// </summary>
        internal static List<ValreRelBsHeadRefMsContainers> GetContainerNoList(string pcBillNo, string bsBillNo)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // First pass: collects the container numbers held by other rows whose RefBillNo equals
            // bsBillNo.
            string sql = @"select A.ContainerNo,A.ContainerNoSe,A.IsDouble
                            from tValreRelPcHead A
                           where A.RefBillNo=@RefBillNo
                            and A.BillNo<>@BillNo";
            DbCommand cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@RefBillNo", DbType.String, bsBillNo);
            db.AddInParameter(cmd, "@BillNo", DbType.String, pcBillNo);

            // The list is kept unique through Contains checks before each Add.
            List<string> list = new List<string>();
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                while (idr.Read())
                {
                    string isDouble = Convert.ToString(idr["IsDouble"]);
                    string containerNo = Convert.ToString(idr["ContainerNo"]);
                    string containerNoSe = Convert.ToString(idr["ContainerNoSe"]);
                    if (!string.IsNullOrEmpty(containerNo) && !list.Contains(containerNo))
                    {
                        list.Add(containerNo);
                    }
                    // ContainerNoSe counts only when IsDouble is exactly "1". On any other row a
                    // second container number is ignored.
                    if (isDouble == "1" && !string.IsNullOrEmpty(containerNoSe) && !list.Contains(containerNoSe))
                    {
                        list.Add(containerNoSe);
                    }
                }
                idr.Close();
            }
            // Second pass: lists the distinct container numbers of the bill through
            // tValreRelBsCtn, whose BillNo column holds the head's GId, and drops those already
            // held. If the bill has C1, C2 and C3 and another row holds C1 with IsDouble "1" and
            // ContainerNoSe C2, only C3 is returned.
            string sql1 = @"select distinct(C.ContainerNo) as ContainerNo
                          from tValreRelBsHead A, tValreRelBsCtn C
                         where A.GId=C.BillNo
                           and A.BillNo=@BillNo";
            // The same Database instance serves both commands. The first reader is already
            // disposed before this query runs.
            DbCommand cmd1 = db.GetSqlStringCommand(sql1);
            db.AddInParameter(cmd1, "@BillNo", DbType.String, bsBillNo);
            List<ValreRelBsHeadRefMsContainers> list1 = new List<ValreRelBsHeadRefMsContainers>();
            using (IDataReader idr = db.ExecuteReader(cmd1))
            {
                while (idr.Read())
                {
                    string containerNo = Convert.ToString(idr["ContainerNo"]);
                    // Empty container numbers are skipped, so a blank entry is never returned.
                    if (string.IsNullOrEmpty(containerNo))
                    {
                        continue;
                    }
                    if (list.Contains(containerNo))
                    {
                        continue;
                    }
                    ValreRelBsHeadRefMsContainers dataItem = new ValreRelBsHeadRefMsContainers();
                    dataItem.ContainerNo = containerNo;
                    list1.Add(dataItem);
                }
                idr.Close();
            }
            return list1;
        }
        /// <summary>
        /// 获取对应的铅封号
        /// </summary>
        /// <param name="bsBillNo"></param>
        /// <returns></returns>
        public static List<ValreRelBsHeadRefMsSeals> GetSealNoList(string bsBillNo)
        {
            // group by returns each distinct container and seal pair once, so a container with two
            // seals yields two entries. tValreRelBsCtn.BillNo again joins to the head's GId.
            string sql = @"select C.ContainerNo,C.SealNo
                          from tValreRelBsHead A, tValreRelBsCtn C
                         where A.GId=C.BillNo   
                           and A.BillNo=@BillNo
                          group by C.ContainerNo,C.SealNo";
            List<ValreRelBsHeadRefMsSeals> list = new List<ValreRelBsHeadRefMsSeals>();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@BillNo", DbType.String, bsBillNo);
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                while (idr.Read())
                {
                    string containerNo = Convert.ToString(idr["ContainerNo"]);
                    string SealNo = Convert.ToString(idr["SealNo"]);
                    // Rows without a seal are dropped, so containers that have no seal do not
                    // appear at all.
                    if (string.IsNullOrEmpty(SealNo))
                    {
                        continue;
                    }
                    ValreRelBsHeadRefMsSeals dataItem = new ValreRelBsHeadRefMsSeals();
                    dataItem.ContainerNo = containerNo;
                    dataItem.SealNo = SealNo;
                    list.Add(dataItem);
                }
                idr.Close();
            }
            return list;
        }
        /// <summary>
        /// Reports whether ch_fee holds any row with the given BSNO. count(*) always returns
        /// exactly one row, so the loop runs once and a zero count leaves the result false.
        /// </summary>
        public static bool GetFeeCount(string BSNO)
        {
            bool isFee = false;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where BSNO=@BSNO");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@BSNO", DbType.String, BSNO);
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                while (idr.Read())
                {
                    int count = Convert.ToInt32(idr["count"]);
                    if (count > 0)
                    {
                        isFee = true;
                    }
                }
                idr.Close();
            }
            return isFee;
        }
    }
}
