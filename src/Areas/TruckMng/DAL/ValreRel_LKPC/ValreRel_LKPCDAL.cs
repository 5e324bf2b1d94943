/*
 * Reads and writes the transport-bill tables for this module through the Enterprise Library
 * Database object, building each statement as SQL text. Public Get* methods assemble a SELECT from
 * a caller-supplied WHERE fragment plus fixed joins and lookups. They then hand the text to a
 * private Set* method, which opens a reader and copies each row into a model, turning NULL text
 * into empty strings. GetRangDAStr turns the current user's authority row into an extra WHERE
 * fragment, which GetDataList, GetTruckNoList and GetDrvNameList append. The write methods run
 * insert, update or delete batches and report a row count or the exception message in a Resultmb;
 * those taking lists of ids bind them as parameters through SplitIdList and BuildInParameters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.ValreRelPc;
using CalbeRo.Areas.CommMng.Models;
namespace CalbeRo.Areas.TruckMng.DAL.ValreRel_LKPC
{
	/// <summary>
	/// 数据访问类:ValreRelPcHead运输单头表
	/// </summary>
    public class ValreRel_LKPCDAL
	{
        // 转义SQL字符串中的单引号
        private static string SqlEscape(string value)
        {
            // Doubling each single quote lets a value sit inside a '...' literal, e.g. a'b becomes
            // a''b. Null passes through unchanged, and concatenating null adds nothing, so a null
            // argument ends up as an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        // 拆分逗号分隔的编号列表（允许带单引号）
        private static List<string> SplitIdList(string list)
        {
            // Always returns a list, never null; null or empty input gives zero ids, so callers
            // get an empty parameter list.
            List<string> ids = new List<string>();
            if (string.IsNullOrEmpty(list))
                return ids;
            // Entries are split on every comma with no regard for quotes, so a comma inside a
            // quoted id splits it. Empty entries between commas survive as empty ids, e.g. "a,,b"
            // yields a, an empty id, and b.
            foreach (string part in list.Split(','))
            {
                string id = part.Trim();
                // Only entries that start and end with a quote and are at least two characters
                // long are unwrapped, with doubled quotes inside collapsed, undoing SqlEscape. For
                // example, 'x''y' becomes x'y, while a lone ' is kept as it is.
                if (id.Length >= 2 && id.StartsWith("'") && id.EndsWith("'"))
                {
                    id = id.Substring(1, id.Length - 2).Replace("''", "'");
                }
                ids.Add(id);
            }
            return ids;
        }

        // 为编号列表添加命令参数，返回IN子句中的参数名列表
        private static string BuildInParameters(Database db, DbCommand cmd, string prefix, string list)
        {
            // Each id becomes its own string parameter named from the prefix and its position, and
            // the names come back joined for an IN (...) list. Example: prefix id with "'A','B'"
            // adds @id0 = A and @id1 = B and returns "@id0,@id1". The parameters live on cmd, so
            // that same command must be the one executed.
            List<string> ids = SplitIdList(list);
            StringBuilder names = new StringBuilder();
            for (int i = 0; i < ids.Count; i++)
            {
                string name = "@" + prefix + i;
                // The comma goes before every name but the first, so one id gives just "@prefix0"
                // and an empty list gives an empty string.
                if (i > 0)
                    names.Append(",");
                names.Append(name);
                db.AddInParameter(cmd, name, DbType.String, ids[i]);
            }
            return names.ToString();
        }

        #region 获取数据列表
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LKPCHead> GetDataList(string strCondition,string userid,string usercode,string orgcode)
        {
            // Passing "index" makes levels 3 and 2 filter by UserCode instead of OrgCode. The
            // returned fragment is ANDed onto the caller's condition, or used alone when there is
            // none.
            string strDA_c = GetRangDAStr("index",userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strDA_c))
            {

                // Example: condition "BillStatus=1" at level 1 for organisation A becomes
                // "BillStatus=1 and  UPPER(OrgCode)='A'". An empty range fragment leaves the
                // condition untouched, so no visibility limit is added.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strDA_c;
                }
                else
                {
                    strCondition = strDA_c;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(",TruckNo,");
            // The *_Ref columns are correlated subqueries that turn codes into display text; each
            // yields NULL when no lookup row matches, which the mapper stores as an empty string.
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=tValreRelPcHead.TruckNo) as TruckNo_Ref");
            strSql.Append(",DrvCode,");
            strSql.Append("(select DrvName from tValreRelDriver where DrvCode=tValreRelPcHead.DrvCode) as DrvCode_Ref");
            strSql.Append(",DrvName,Mobile,dbo.trimdate(ExpDate) ExpDate");
            strSql.Append(",DetiNation,FactoryAddr,LinkTel,LinkMan,RatedMil");
            strSql.Append(",RatedFuel,FuelQty,RealMil,RealFuel,NoLoadMil,OverLoadMil,Ton");
            strSql.Append(",AroundTon,LoadCount,ArriveDate,DdCode,");
            strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tValreRelPcHead.DdCode) as DdCode_Ref");
            strSql.Append(",DdName,ReturnDate,RefBillNo,Remark");
            strSql.Append(",BillStatus");
            strSql.Append(",RefBillNoSe,(select Name from tValreRel_LK_LINE where gid=RefBillNoSe) DstArea");
            // Each status-like column resolves through tSysEnumValue with LangId 0 and its own
            // fixed EnumTypeID; changing an id here changes which enum list supplies the text.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=tValreRelPcHead.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=tValreRelPcHead.FeeStatus) as FeeStatus_Ref");
            // TimeMark is converted to bigint in the query so the mapper can read it as a number
            // with Convert.ToDecimal.
            strSql.Append(",GId,TotalMil, convert(bigint ,TimeMark) as TimeMark,LoadPlace,LoadFuel,NoLoadFuel,BsType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99025 and EnumValueID=tValreRelPcHead.BsType) as BsType_Ref");
            strSql.Append(",ArriveTime,ReturnTime");
            strSql.Append(",BillRises1,ChangedMil,ChangedFuel,ChangedReson");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=tValreRelPcHead.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(",RunTimes,PcBillType");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99046 and EnumValueID=tValreRelPcHead.PcBillType) as PcBillType_Ref");
            strSql.Append(",ISPC,ISBACK,ACCDATE");
            // The head table has no alias, so the subqueries above reference it by its full name,
            // and a caller's condition must use its bare column names.
            strSql.Append(" from tValreRelPcHead  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        //数据设置
        private static List<ValreRel_LKPCHead> SetData(StringBuilder strSql)
        {
            // Every mapper opens a Database from the default configuration on each call, so no
            // connection or state is shared between calls.
            List<ValreRel_LKPCHead> myList = new List<ValreRel_LKPCHead>();
            Database db = DatabaseFactory.CreateDatabase();
            // The built string is sent as plain command text; the using block disposes the reader
            // even when a conversion throws part-way through a row.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LKPCHead myObj = new ValreRel_LKPCHead();
                    // Convert.ToString turns DBNull into an empty string, so text properties never
                    // come back null. LrDate is the only column checked for DBNull; when it is
                    // NULL the property keeps the model's default.
                    myObj.GID = Convert.ToString(dr["GID"]);
                    myObj.BillNo = Convert.ToString(dr["BillNo"]);
                    if (dr["LrDate"] != DBNull.Value)
                        myObj.LrDate = Convert.ToDateTime(dr["LrDate"]);
                    myObj.UserCode = Convert.ToString(dr["UserCode"]);
                    myObj.UserName = Convert.ToString(dr["UserName"]);
                    myObj.OrgCode = Convert.ToString(dr["OrgCode"]);
                    myObj.OrgName = Convert.ToString(dr["OrgName"]);
                    myObj.TruckNo = Convert.ToString(dr["TruckNo"]);
                    myObj.DrvCode = Convert.ToString(dr["DrvCode"]);
                    myObj.DrvName = Convert.ToString(dr["DrvName"]);
                    myObj.Mobile = Convert.ToString(dr["Mobile"]);
                    myObj.ExpDate = Convert.ToString(dr["ExpDate"]);
                    // The decimal columns are converted without a DBNull check, so a NULL in any
                    // of them makes Convert.ToDecimal throw InvalidCastException and the whole
                    // call fails.
                    myObj.NoLoadMil = Convert.ToDecimal(dr["NoLoadMil"]);
                    myObj.OverLoadMil = Convert.ToDecimal(dr["OverLoadMil"]);
                    myObj.TotalMil = Convert.ToDecimal(dr["TotalMil"]);
                    myObj.Ton = Convert.ToDecimal(dr["Ton"]);
                    myObj.DdCode = Convert.ToString(dr["DdCode"]);
                    myObj.DdCode_Ref = Convert.ToString(dr["DdCode_Ref"]);
                    myObj.DdName = Convert.ToString(dr["DdName"]);
                    myObj.RefBillNo = Convert.ToString(dr["RefBillNo"]);
                    myObj.Remark = Convert.ToString(dr["Remark"]);
                    myObj.BillStatus = Convert.ToString(dr["BillStatus"]);
                    myObj.BillStatus_Ref = Convert.ToString(dr["BillStatus_Ref"]);
                    myObj.FeeStatus = Convert.ToString(dr["FeeStatus"]);
                    myObj.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    myObj.PcBillType = Convert.ToString(dr["PcBillType"]);
                    myObj.PcBillType_Ref = Convert.ToString(dr["PcBillType_Ref"]);
                    myObj.RefBillNoSe = Convert.ToString(dr["RefBillNoSe"]);
                    myObj.DstArea = Convert.ToString(dr["DstArea"]);
                    myObj.LoadCount = Convert.ToDecimal(dr["LoadCount"]);
                    myObj.AroundTon = Convert.ToDecimal(dr["AroundTon"]);
                    myObj.ISPC = Convert.ToDecimal(dr["ISPC"]); 
                    myObj.ISBACK = Convert.ToDecimal(dr["ISBACK"]);
                    myObj.RatedFuel = Convert.ToDecimal(dr["RatedFuel"]);
                    myObj.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }
        #endregion

        #region 单据获取
        /// <summary>
        /// 根据单号 获取数据
        /// </summary>
        public static ValreRel_LKPCHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            ValreRel_LKPCHead _Head = null;
            // The bill number is escaped and wrapped as a literal, and the list's visibility rules
            // still apply. A bill outside the user's range therefore looks the same as a missing
            // one.
            List<ValreRel_LKPCHead> myList = GetDataList(" BillNo='" + SqlEscape(billno) + "'",userid, usercode, orgcode);
            if (myList.Count > 0)
                _Head = myList[0];

            // Callers always get an object: when nothing matches, a fresh ValreRel_LKPCHead with
            // default values is returned instead of null, so a key such as BillNo must be checked
            // to tell the two cases apart.
            if (_Head == null)
            {
                _Head = new ValreRel_LKPCHead();
            }

            return _Head;
        }
        #endregion


        #region 货物
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_Cargomb> GetCargoList(string strCondition)
        {
            // Left joins keep cargo rows whose cargo info or point is missing; the joined columns
            // then come back NULL and are read as empty strings.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select c.GID,c.SEQUENCE,c.PC_BILLNO,c.CARGOINFO_GID,I.CARGONAME CARGO_NAME,I.CARGOTYPE CargoType ");
            strSql.Append(" ,c.PalletCount,c.CargoCount,c.[WEIGHT],c.POINT_GID,P.NAME,P.[ADDRESS],P.CONTACTER,P.TEL,C.Remark ");
            // BOXWEIGHT is computed here as BOXCOUNT times the item WEIGHT divided by 1000, e.g.
            // 12 and 500 give 6. The report query reads the stored I.BOXWEIGHT instead.
            strSql.Append(" ,I.BOXCOUNT,(I.BOXCOUNT*I.WEIGHT)/1000 BOXWEIGHT,P.AREA ");
            strSql.Append(" from tValreRel_LK_Cargo C ");
            strSql.Append(" left join tValreRel_LK_CargoInfo I on I.gid=c.CARGOINFO_GID ");
            strSql.Append(" left join tValreRel_LK_Point P on P.gid=c.POINT_GID ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Rows are ordered by stop sequence, then point name, then item name, which fixes the
            // display order of a bill's cargo.
            strSql.Append(" Order by C.SEQUENCE,P.NAME,I.CARGONAME ");
            return SetCargoData(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_Cargomb> SetCargoData(StringBuilder strSql)
        {
            // Every column, counts and weights included, is stored as text and NULLs become empty
            // strings, so this mapper does not throw on missing values.
            List<ValreRel_LK_Cargomb> myList = new List<ValreRel_LK_Cargomb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_Cargomb myObj = new ValreRel_LK_Cargomb();
                    myObj.GID = Convert.ToString(dr["GID"]);
                    myObj.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    myObj.PC_BILLNO = Convert.ToString(dr["PC_BILLNO"]);
                    myObj.CARGOINFO_GID = Convert.ToString(dr["CARGOINFO_GID"]);
                    myObj.CARGO_NAME = Convert.ToString(dr["CARGO_NAME"]);
                    myObj.CargoType = Convert.ToString(dr["CargoType"]);
                    myObj.PalletCount = Convert.ToString(dr["PalletCount"]);
                    myObj.CargoCount = Convert.ToString(dr["CargoCount"]);
                    myObj.WEIGHT = Convert.ToString(dr["WEIGHT"]);
                    myObj.POINT_GID = Convert.ToString(dr["POINT_GID"]);
                    myObj.NAME = Convert.ToString(dr["NAME"]);
                    myObj.ADDRESS = Convert.ToString(dr["ADDRESS"]);
                    myObj.CONTACTER = Convert.ToString(dr["CONTACTER"]);
                    myObj.TEL = Convert.ToString(dr["TEL"]);
                    myObj.Remark = Convert.ToString(dr["Remark"]); 
                    myObj.BOXCOUNT = Convert.ToString(dr["BOXCOUNT"]);
                    myObj.BOXWEIGHT = Convert.ToString(dr["BOXWEIGHT"]);
                    myObj.AREA = Convert.ToString(dr["AREA"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }

        #endregion

        #region 货物报表

        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_CargoRPTmb> GetCargoRPTList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Detail rows and a single totals row are wrapped in a derived table t so that one
            // ORDER BY covers both.
            strSql.Append(" select * from ( ");
            strSql.Append(" select c.GID,c.SEQUENCE,c.PC_BILLNO,c.CARGOINFO_GID,I.CARGONAME CARGO_NAME,I.CARGOTYPE CargoType ");
            strSql.Append(" ,c.PalletCount,c.CargoCount,c.[WEIGHT],c.POINT_GID,P.NAME,P.[ADDRESS],P.CONTACTER,P.TEL,C.Remark ");
            strSql.Append(" ,I.BOXCOUNT,I.BOXWEIGHT,P.AREA");
            strSql.Append(" ,h.DdName,h.DrvName,dbo.trimdate(h.ExpDate) ExpDate,h.TruckNo ");
            // PcBillType 4 and 5 get fixed labels; any other value, or a cargo row with no
            // matching head, gets an empty label.
            strSql.Append(" ,case h.PcBillType when 4 then '示例_干线运输' when 5 then '示例_分拨运输' else '' end PcBillType_Ref ");
            strSql.Append(" from tValreRel_LK_Cargo C ");
            strSql.Append(" left join tValreRel_LK_CargoInfo I on I.gid=c.CARGOINFO_GID ");
            strSql.Append(" left join tValreRel_LK_Point P on P.gid=c.POINT_GID ");
            // Joining the head by bill number brings in dispatcher, driver, date and truck, so the
            // caller's condition may also filter on H columns.
            strSql.Append(" left join tValreRelPcHead H on H.billno=c.PC_BILLNO ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            // UNION ALL matches columns by position, so the second branch must list the same 23
            // columns in the same order. It puts '合计' in the PC_BILLNO slot, sums the three
            // quantity columns with NULL counted as 0, and blanks or zeroes the rest.
            strSql.Append(" union all ");
            strSql.Append(" select '','','合计','','','' ");
            strSql.Append(" ,sum(isnull(c.PalletCount,0)) ,sum(isnull(c.CargoCount,0)) ");
            strSql.Append(" ,sum(isnull(c.[WEIGHT],0)),'','','','','','' ");
            strSql.Append(" ,0,0,'' ,'','','','' ");
            strSql.Append(" ,'' PcBillType_Ref ");
            strSql.Append(" from tValreRel_LK_Cargo C ");
            strSql.Append(" left join tValreRel_LK_CargoInfo I on I.gid=c.CARGOINFO_GID ");
            strSql.Append(" left join tValreRel_LK_Point P on P.gid=c.POINT_GID ");
            strSql.Append(" left join tValreRelPcHead H on H.billno=c.PC_BILLNO ");
            // The same condition is repeated so the totals cover exactly the filtered rows.
            // Without a GROUP BY this branch always yields one row, even when nothing matches; its
            // sums are then NULL and the mapper reads them as empty text.
            if (!string.IsNullOrEmpty(strCondition)) 
            {
                strSql.Append(" where " + strCondition);
            }
            
            // Ordering is on the outer alias t, so the totals row is placed by its '合计' value
            // among the bill numbers like any other row.
            strSql.Append(" )t Order by t.PC_BILLNO,t.ExpDate,t.NAME  ");
            return SetCargoRPTData(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_CargoRPTmb> SetCargoRPTData(StringBuilder strSql)
        {
            // Same text mapping as SetCargoData plus the head fields. The totals row comes out
            // with empty identifiers and the sums in PalletCount, CargoCount and WEIGHT.
            List<ValreRel_LK_CargoRPTmb> myList = new List<ValreRel_LK_CargoRPTmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_CargoRPTmb myObj = new ValreRel_LK_CargoRPTmb();
                    myObj.GID = Convert.ToString(dr["GID"]);
                    myObj.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    myObj.PC_BILLNO = Convert.ToString(dr["PC_BILLNO"]);
                    myObj.CARGOINFO_GID = Convert.ToString(dr["CARGOINFO_GID"]);
                    myObj.CARGO_NAME = Convert.ToString(dr["CARGO_NAME"]);
                    myObj.CargoType = Convert.ToString(dr["CargoType"]);
                    myObj.PalletCount = Convert.ToString(dr["PalletCount"]);
                    myObj.CargoCount = Convert.ToString(dr["CargoCount"]);
                    myObj.WEIGHT = Convert.ToString(dr["WEIGHT"]);
                    myObj.POINT_GID = Convert.ToString(dr["POINT_GID"]);
                    myObj.NAME = Convert.ToString(dr["NAME"]);
                    myObj.ADDRESS = Convert.ToString(dr["ADDRESS"]);
                    myObj.CONTACTER = Convert.ToString(dr["CONTACTER"]);
                    myObj.TEL = Convert.ToString(dr["TEL"]);
                    myObj.Remark = Convert.ToString(dr["Remark"]);
                    myObj.BOXCOUNT = Convert.ToString(dr["BOXCOUNT"]);
                    myObj.BOXWEIGHT = Convert.ToString(dr["BOXWEIGHT"]);
                    myObj.AREA = Convert.ToString(dr["AREA"]);
                    myObj.DdName = Convert.ToString(dr["DdName"]);
                    myObj.ExpDate = Convert.ToString(dr["ExpDate"]);
                    myObj.TruckNo = Convert.ToString(dr["TruckNo"]);
                    myObj.DrvName = Convert.ToString(dr["DrvName"]);
                    myObj.PcBillType_Ref = Convert.ToString(dr["PcBillType_Ref"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }

        #endregion

        #region 货物明细
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_CargoDomb> GetCargoDoList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Each movement row carries an INNUM and an OUTNUM. Item name and type come from cargo
            // info, and the point name is aliased POINT_NAME, which is the alias the mapper reads.
            strSql.Append(" select D.GID,D.PC_BILLNO,D.CARGO_GID,I.CargoName CARGO_NAME,D.CARGOINFO_GID,D.INNUM,D.OUTNUM,dbo.trimdate(D.DODATE) DODATE,D.Remark,D.SEQUENCE,I.CargoType ");
            strSql.Append(" ,D.POINT_GID,P.NAME POINT_NAME ");
            strSql.Append(" from tValreRel_LK_CargoDo D ");
            strSql.Append(" left join tValreRel_LK_CargoInfo I on I.gid=D.CARGOINFO_GID ");
            strSql.Append(" left join tValreRel_LK_Point P on P.gid=D.POINT_GID ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Ordering by stop sequence and then item name keeps movements in route order.
            strSql.Append(" Order by D.SEQUENCE,I.CARGONAME ");
            return SetCargoDoData(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_CargoDomb> SetCargoDoData(StringBuilder strSql)
        {
            List<ValreRel_LK_CargoDomb> myList = new List<ValreRel_LK_CargoDomb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_CargoDomb myObj = new ValreRel_LK_CargoDomb();
                    myObj.GID = Convert.ToString(dr["GID"]);
                    myObj.PC_BILLNO = Convert.ToString(dr["PC_BILLNO"]);
                    myObj.CARGO_GID = Convert.ToString(dr["CARGO_GID"]);
                    myObj.CARGO_NAME = Convert.ToString(dr["CARGO_NAME"]);
                    myObj.CARGOINFO_GID = Convert.ToString(dr["CARGOINFO_GID"]);
                    myObj.CargoType = Convert.ToString(dr["CargoType"]);
                    myObj.INNUM = Convert.ToString(dr["INNUM"]);
                    myObj.OUTNUM = Convert.ToString(dr["OUTNUM"]);
                    myObj.DODATE = Convert.ToString(dr["DODATE"]);
                    myObj.Remark = Convert.ToString(dr["Remark"]);
                    myObj.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    myObj.POINT_GID = Convert.ToString(dr["POINT_GID"]);
                    myObj.POINT_NAME = Convert.ToString(dr["POINT_NAME"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_CargoDoRPTmb> GetCargoDoRPTList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from ( ");
            // Same movement columns as GetCargoDoList plus head fields from H. There is no totals
            // branch here, so the derived table only serves the outer ORDER BY.
            strSql.Append(" select D.GID,D.PC_BILLNO,D.CARGO_GID,I.CargoName CARGO_NAME,D.CARGOINFO_GID,D.INNUM,D.OUTNUM,dbo.trimdate(D.DODATE) DODATE,D.Remark,D.SEQUENCE,I.CargoType ");
            strSql.Append(" ,D.POINT_GID,P.NAME POINT_NAME");
            strSql.Append(" ,h.DdName,h.DrvName,dbo.trimdate(h.ExpDate) ExpDate,h.TruckNo ");
            // The same fixed labels for PcBillType 4 and 5 as in the cargo report; other values
            // give an empty label.
            strSql.Append(" ,case h.PcBillType when 4 then '示例_干线运输' when 5 then '示例_分拨运输' else '' end PcBillType_Ref ");
            strSql.Append(" from tValreRel_LK_CargoDo D ");
            strSql.Append(" left join tValreRel_LK_CargoInfo I on I.gid=D.CARGOINFO_GID ");
            strSql.Append(" left join tValreRel_LK_Point P on P.gid=D.POINT_GID ");
            strSql.Append(" left join tValreRelPcHead H on H.billno=D.PC_BILLNO ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" )t Order by PC_BILLNO,POINT_NAME ");
            return SetCargoDoRPTData(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_CargoDoRPTmb> SetCargoDoRPTData(StringBuilder strSql)
        {
            List<ValreRel_LK_CargoDoRPTmb> myList = new List<ValreRel_LK_CargoDoRPTmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_CargoDoRPTmb myObj = new ValreRel_LK_CargoDoRPTmb();
                    myObj.GID = Convert.ToString(dr["GID"]);
                    myObj.PC_BILLNO = Convert.ToString(dr["PC_BILLNO"]);
                    myObj.CARGO_GID = Convert.ToString(dr["CARGO_GID"]);
                    myObj.CARGO_NAME = Convert.ToString(dr["CARGO_NAME"]);
                    myObj.CARGOINFO_GID = Convert.ToString(dr["CARGOINFO_GID"]);
                    myObj.CargoType = Convert.ToString(dr["CargoType"]);
                    myObj.INNUM = Convert.ToString(dr["INNUM"]);                    
                    myObj.OUTNUM = Convert.ToString(dr["OUTNUM"]);
                    myObj.DODATE = Convert.ToString(dr["DODATE"]);
                    myObj.Remark = Convert.ToString(dr["Remark"]);
                    myObj.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    myObj.POINT_GID = Convert.ToString(dr["POINT_GID"]);
                    myObj.POINT_NAME = Convert.ToString(dr["POINT_NAME"]);
                    myObj.DdName = Convert.ToString(dr["DdName"]);
                    myObj.ExpDate = Convert.ToString(dr["ExpDate"]);
                    myObj.TruckNo = Convert.ToString(dr["TruckNo"]);
                    myObj.DrvName = Convert.ToString(dr["DrvName"]);
                    myObj.PcBillType_Ref = Convert.ToString(dr["PcBillType_Ref"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }
        #endregion

        #region 货物明细
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_CargoDoRPT2mb> GetCargoDoRPT_EXPDATE(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // The four GetCargoDoRPT_* queries differ only in their grouping column. The other
            // three key columns are selected as '', so SetCargoDoRPT2Data can read one fixed
            // column set from any of them. 车次 counts distinct bill numbers per group, so several
            // movement rows of one bill count once.
            strSql.Append(" select ExpDate,'' NAME,'' TRUCKNO,'' DRVNAME,count(distinct billno ) 车次 ");
            strSql.Append(" ,sum(崂矿大_市内_入) 崂矿大_市内_入 ,sum(崂矿大_市内_出) 崂矿大_市内_出 ,sum(山泉大_市内_入) 山泉大_市内_入 ,sum(山泉大_市内_出) 山泉大_市内_出  ");
            strSql.Append(" ,sum(旧版矿泉_市内_入) 旧版矿泉_市内_入 ,sum(旧版矿泉_市内_出) 旧版矿泉_市内_出 ,sum(旧版山泉_市内_入) 旧版山泉_市内_入 ,sum(旧版山泉_市内_出) 旧版山泉_市内_出  ");
            strSql.Append(" ,sum(VIP矿泉_市内_入) VIP矿泉_市内_入 ,sum(VIP矿泉_市内_出) VIP矿泉_市内_出 ,sum(VIP山泉_市内_入) VIP山泉_市内_入 ,sum(VIP山泉_市内_出) VIP山泉_市内_出  ");
            strSql.Append(" ,sum(崂矿大_周边_入) 崂矿大_周边_入 ,sum(崂矿大_周边_出) 崂矿大_周边_出 ,sum(山泉大_周边_入) 山泉大_周边_入 ,sum(山泉大_周边_出) 山泉大_周边_出  ");
            strSql.Append(" ,sum(旧版矿泉_周边_入) 旧版矿泉_周边_入 ,sum(旧版矿泉_周边_出) 旧版矿泉_周边_出 ,sum(旧版山泉_周边_入) 旧版山泉_周边_入 ,sum(旧版山泉_周边_出) 旧版山泉_周边_出  ");
            strSql.Append(" ,sum(VIP矿泉_周边_入) VIP矿泉_周边_入 ,sum(VIP矿泉_周边_出) VIP矿泉_周边_出 ,sum(VIP山泉_周边_入) VIP山泉_周边_入 ,sum(VIP山泉_周边_出) VIP山泉_周边_出  ");
            strSql.Append(" ,sum(山泉桶_市内_入) 山泉桶_市内_入 ,sum(山泉桶_市内_出) 山泉桶_市内_出 ,sum(矿泉桶_周边_入) 矿泉桶_周边_入 ,sum(矿泉桶_周边_出) 矿泉桶_周边_出  ");
            strSql.Append(" ,sum(矿泉桶_市内_入) 矿泉桶_市内_入 ,sum(矿泉桶_市内_出) 矿泉桶_市内_出 ,sum(山泉桶_周边_入) 山泉桶_周边_入 ,sum(山泉桶_周边_出) 山泉桶_周边_出  ");
            strSql.Append(" ,sum(交运托盘_入) 交运托盘_入 ,sum(交运托盘_出) 交运托盘_出 ,sum(交运围架_入) 交运围架_入 ,sum(交运围架_出) 交运围架_出  ");
            // VW_JYLK_RPT must expose every summed column named above; a missing or renamed one
            // fails the whole query.
            strSql.Append(" from VW_JYLK_RPT ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Each distinct ExpDate yields one row in date order, carrying the totals of all
            // matching view rows for that date.
            strSql.Append(" group by expdate ");
            strSql.Append("  Order by expdate ");

            return SetCargoDoRPT2Data(strSql);
        }
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_CargoDoRPT2mb> GetCargoDoRPT_POINT(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Grouping is by point NAME, so points that share a name are merged into one row.
            strSql.Append(" select '' ExpDate, NAME,'' TRUCKNO,'' DRVNAME,count(distinct billno ) 车次 ");
            strSql.Append(" ,sum(崂矿大_市内_入) 崂矿大_市内_入 ,sum(崂矿大_市内_出) 崂矿大_市内_出 ,sum(山泉大_市内_入) 山泉大_市内_入 ,sum(山泉大_市内_出) 山泉大_市内_出  ");
            strSql.Append(" ,sum(旧版矿泉_市内_入) 旧版矿泉_市内_入 ,sum(旧版矿泉_市内_出) 旧版矿泉_市内_出 ,sum(旧版山泉_市内_入) 旧版山泉_市内_入 ,sum(旧版山泉_市内_出) 旧版山泉_市内_出  ");
            strSql.Append(" ,sum(VIP矿泉_市内_入) VIP矿泉_市内_入 ,sum(VIP矿泉_市内_出) VIP矿泉_市内_出 ,sum(VIP山泉_市内_入) VIP山泉_市内_入 ,sum(VIP山泉_市内_出) VIP山泉_市内_出  ");
            strSql.Append(" ,sum(崂矿大_周边_入) 崂矿大_周边_入 ,sum(崂矿大_周边_出) 崂矿大_周边_出 ,sum(山泉大_周边_入) 山泉大_周边_入 ,sum(山泉大_周边_出) 山泉大_周边_出  ");
            strSql.Append(" ,sum(旧版矿泉_周边_入) 旧版矿泉_周边_入 ,sum(旧版矿泉_周边_出) 旧版矿泉_周边_出 ,sum(旧版山泉_周边_入) 旧版山泉_周边_入 ,sum(旧版山泉_周边_出) 旧版山泉_周边_出  ");
            strSql.Append(" ,sum(VIP矿泉_周边_入) VIP矿泉_周边_入 ,sum(VIP矿泉_周边_出) VIP矿泉_周边_出 ,sum(VIP山泉_周边_入) VIP山泉_周边_入 ,sum(VIP山泉_周边_出) VIP山泉_周边_出  ");
            strSql.Append(" ,sum(山泉桶_市内_入) 山泉桶_市内_入 ,sum(山泉桶_市内_出) 山泉桶_市内_出 ,sum(矿泉桶_周边_入) 矿泉桶_周边_入 ,sum(矿泉桶_周边_出) 矿泉桶_周边_出  ");
            strSql.Append(" ,sum(矿泉桶_市内_入) 矿泉桶_市内_入 ,sum(矿泉桶_市内_出) 矿泉桶_市内_出 ,sum(山泉桶_周边_入) 山泉桶_周边_入 ,sum(山泉桶_周边_出) 山泉桶_周边_出  ");
            strSql.Append(" ,sum(交运托盘_入) 交运托盘_入 ,sum(交运托盘_出) 交运托盘_出 ,sum(交运围架_入) 交运围架_入 ,sum(交运围架_出) 交运围架_出  ");
            strSql.Append(" from VW_JYLK_RPT ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" group by NAME ");
            strSql.Append("  Order by NAME ");

            return SetCargoDoRPT2Data(strSql);
        }
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_CargoDoRPT2mb> GetCargoDoRPT_TRUCKNO(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // One row per truck, with 车次 as the number of distinct bills for that truck among the
            // filtered rows.
            strSql.Append(" select '' ExpDate,'' NAME, TRUCKNO,'' DRVNAME,count(distinct billno ) 车次 ");
            strSql.Append(" ,sum(崂矿大_市内_入) 崂矿大_市内_入 ,sum(崂矿大_市内_出) 崂矿大_市内_出 ,sum(山泉大_市内_入) 山泉大_市内_入 ,sum(山泉大_市内_出) 山泉大_市内_出  ");
            strSql.Append(" ,sum(旧版矿泉_市内_入) 旧版矿泉_市内_入 ,sum(旧版矿泉_市内_出) 旧版矿泉_市内_出 ,sum(旧版山泉_市内_入) 旧版山泉_市内_入 ,sum(旧版山泉_市内_出) 旧版山泉_市内_出  ");
            strSql.Append(" ,sum(VIP矿泉_市内_入) VIP矿泉_市内_入 ,sum(VIP矿泉_市内_出) VIP矿泉_市内_出 ,sum(VIP山泉_市内_入) VIP山泉_市内_入 ,sum(VIP山泉_市内_出) VIP山泉_市内_出  ");
            strSql.Append(" ,sum(崂矿大_周边_入) 崂矿大_周边_入 ,sum(崂矿大_周边_出) 崂矿大_周边_出 ,sum(山泉大_周边_入) 山泉大_周边_入 ,sum(山泉大_周边_出) 山泉大_周边_出  ");
            strSql.Append(" ,sum(旧版矿泉_周边_入) 旧版矿泉_周边_入 ,sum(旧版矿泉_周边_出) 旧版矿泉_周边_出 ,sum(旧版山泉_周边_入) 旧版山泉_周边_入 ,sum(旧版山泉_周边_出) 旧版山泉_周边_出  ");
            strSql.Append(" ,sum(VIP矿泉_周边_入) VIP矿泉_周边_入 ,sum(VIP矿泉_周边_出) VIP矿泉_周边_出 ,sum(VIP山泉_周边_入) VIP山泉_周边_入 ,sum(VIP山泉_周边_出) VIP山泉_周边_出  ");
            strSql.Append(" ,sum(山泉桶_市内_入) 山泉桶_市内_入 ,sum(山泉桶_市内_出) 山泉桶_市内_出 ,sum(矿泉桶_周边_入) 矿泉桶_周边_入 ,sum(矿泉桶_周边_出) 矿泉桶_周边_出  ");
            strSql.Append(" ,sum(矿泉桶_市内_入) 矿泉桶_市内_入 ,sum(矿泉桶_市内_出) 矿泉桶_市内_出 ,sum(山泉桶_周边_入) 山泉桶_周边_入 ,sum(山泉桶_周边_出) 山泉桶_周边_出  ");
            strSql.Append(" ,sum(交运托盘_入) 交运托盘_入 ,sum(交运托盘_出) 交运托盘_出 ,sum(交运围架_入) 交运围架_入 ,sum(交运围架_出) 交运围架_出  ");
            strSql.Append(" from VW_JYLK_RPT ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" group by TRUCKNO ");
            strSql.Append("  Order by TRUCKNO ");

            return SetCargoDoRPT2Data(strSql);
        }
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_CargoDoRPT2mb> GetCargoDoRPT_DRVNAME(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // One row per driver name; drivers with the same name are merged.
            strSql.Append(" select '' ExpDate,'' NAME,'' TRUCKNO, DRVNAME,count(distinct billno ) 车次 ");
            strSql.Append(" ,sum(崂矿大_市内_入) 崂矿大_市内_入 ,sum(崂矿大_市内_出) 崂矿大_市内_出 ,sum(山泉大_市内_入) 山泉大_市内_入 ,sum(山泉大_市内_出) 山泉大_市内_出  ");
            strSql.Append(" ,sum(旧版矿泉_市内_入) 旧版矿泉_市内_入 ,sum(旧版矿泉_市内_出) 旧版矿泉_市内_出 ,sum(旧版山泉_市内_入) 旧版山泉_市内_入 ,sum(旧版山泉_市内_出) 旧版山泉_市内_出  ");
            strSql.Append(" ,sum(VIP矿泉_市内_入) VIP矿泉_市内_入 ,sum(VIP矿泉_市内_出) VIP矿泉_市内_出 ,sum(VIP山泉_市内_入) VIP山泉_市内_入 ,sum(VIP山泉_市内_出) VIP山泉_市内_出  ");
            strSql.Append(" ,sum(崂矿大_周边_入) 崂矿大_周边_入 ,sum(崂矿大_周边_出) 崂矿大_周边_出 ,sum(山泉大_周边_入) 山泉大_周边_入 ,sum(山泉大_周边_出) 山泉大_周边_出  ");
            strSql.Append(" ,sum(旧版矿泉_周边_入) 旧版矿泉_周边_入 ,sum(旧版矿泉_周边_出) 旧版矿泉_周边_出 ,sum(旧版山泉_周边_入) 旧版山泉_周边_入 ,sum(旧版山泉_周边_出) 旧版山泉_周边_出  ");
            strSql.Append(" ,sum(VIP矿泉_周边_入) VIP矿泉_周边_入 ,sum(VIP矿泉_周边_出) VIP矿泉_周边_出 ,sum(VIP山泉_周边_入) VIP山泉_周边_入 ,sum(VIP山泉_周边_出) VIP山泉_周边_出  ");
            strSql.Append(" ,sum(山泉桶_市内_入) 山泉桶_市内_入 ,sum(山泉桶_市内_出) 山泉桶_市内_出 ,sum(矿泉桶_周边_入) 矿泉桶_周边_入 ,sum(矿泉桶_周边_出) 矿泉桶_周边_出  ");
            strSql.Append(" ,sum(矿泉桶_市内_入) 矿泉桶_市内_入 ,sum(矿泉桶_市内_出) 矿泉桶_市内_出 ,sum(山泉桶_周边_入) 山泉桶_周边_入 ,sum(山泉桶_周边_出) 山泉桶_周边_出  ");
            strSql.Append(" ,sum(交运托盘_入) 交运托盘_入 ,sum(交运托盘_出) 交运托盘_出 ,sum(交运围架_入) 交运围架_入 ,sum(交运围架_出) 交运围架_出  ");
            strSql.Append(" from VW_JYLK_RPT ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" group by DRVNAME ");
            strSql.Append("  Order by DRVNAME ");

            return SetCargoDoRPT2Data(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_CargoDoRPT2mb> SetCargoDoRPT2Data(StringBuilder strSql)
        {
            // Columns are read by name, so every caller's SELECT must supply all these aliases,
            // blank ones included. A sum with no non-NULL input comes back NULL and is stored as
            // an empty string.
            List<ValreRel_LK_CargoDoRPT2mb> myList = new List<ValreRel_LK_CargoDoRPT2mb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_CargoDoRPT2mb myObj = new ValreRel_LK_CargoDoRPT2mb();
                    // TruckNo and DrvName are read with different casing from the TRUCKNO and
                    // DRVNAME aliases in the queries. The lookup relies on the reader's
                    // case-insensitive fallback when it matches column names.
                    myObj.ExpDate = Convert.ToString(dr["ExpDate"]);
                    myObj.TruckNo = Convert.ToString(dr["TruckNo"]);
                    myObj.DrvName = Convert.ToString(dr["DrvName"]);
                    myObj.NAME = Convert.ToString(dr["NAME"]);
                    myObj.崂矿大_市内_入 = Convert.ToString(dr["崂矿大_市内_入"]);
                    myObj.崂矿大_市内_出 = Convert.ToString(dr["崂矿大_市内_出"]);
                    myObj.山泉大_市内_入 = Convert.ToString(dr["山泉大_市内_入"]);
                    myObj.山泉大_市内_出 = Convert.ToString(dr["山泉大_市内_出"]);
                    myObj.旧版矿泉_市内_入 = Convert.ToString(dr["旧版矿泉_市内_入"]);
                    myObj.旧版矿泉_市内_出 = Convert.ToString(dr["旧版矿泉_市内_出"]);
                    myObj.旧版山泉_市内_入 = Convert.ToString(dr["旧版山泉_市内_入"]);
                    myObj.旧版山泉_市内_出 = Convert.ToString(dr["旧版山泉_市内_出"]);
                    myObj.VIP矿泉_市内_入 = Convert.ToString(dr["VIP矿泉_市内_入"]);
                    myObj.VIP矿泉_市内_出 = Convert.ToString(dr["VIP矿泉_市内_出"]);
                    myObj.VIP山泉_市内_入 = Convert.ToString(dr["VIP山泉_市内_入"]);
                    myObj.VIP山泉_市内_出 = Convert.ToString(dr["VIP山泉_市内_出"]);
                    myObj.崂矿大_周边_入 = Convert.ToString(dr["崂矿大_周边_入"]);
                    myObj.崂矿大_周边_出 = Convert.ToString(dr["崂矿大_周边_出"]);
                    myObj.山泉大_周边_入 = Convert.ToString(dr["山泉大_周边_入"]);
                    myObj.山泉大_周边_出 = Convert.ToString(dr["山泉大_周边_出"]);
                    myObj.旧版矿泉_周边_入 = Convert.ToString(dr["旧版矿泉_周边_入"]);
                    myObj.旧版矿泉_周边_出 = Convert.ToString(dr["旧版矿泉_周边_出"]);
                    myObj.旧版山泉_周边_入 = Convert.ToString(dr["旧版山泉_周边_入"]);
                    myObj.旧版山泉_周边_出 = Convert.ToString(dr["旧版山泉_周边_出"]);
                    myObj.VIP矿泉_周边_入 = Convert.ToString(dr["VIP矿泉_周边_入"]);
                    myObj.VIP矿泉_周边_出 = Convert.ToString(dr["VIP矿泉_周边_出"]);
                    myObj.VIP山泉_周边_入 = Convert.ToString(dr["VIP山泉_周边_入"]);
                    myObj.VIP山泉_周边_出 = Convert.ToString(dr["VIP山泉_周边_出"]);
                    myObj.山泉桶_市内_入 = Convert.ToString(dr["山泉桶_市内_入"]);
                    myObj.山泉桶_市内_出 = Convert.ToString(dr["山泉桶_市内_出"]);
                    myObj.矿泉桶_市内_入 = Convert.ToString(dr["矿泉桶_市内_入"]);
                    myObj.矿泉桶_市内_出 = Convert.ToString(dr["矿泉桶_市内_出"]);
                    myObj.矿泉桶_周边_入 = Convert.ToString(dr["矿泉桶_周边_入"]);
                    myObj.矿泉桶_周边_出 = Convert.ToString(dr["矿泉桶_周边_出"]);
                    myObj.山泉桶_周边_入 = Convert.ToString(dr["山泉桶_周边_入"]);
                    myObj.山泉桶_周边_出 = Convert.ToString(dr["山泉桶_周边_出"]);
                    myObj.交运托盘_入 = Convert.ToString(dr["交运托盘_入"]);
                    myObj.交运托盘_出 = Convert.ToString(dr["交运托盘_出"]);
                    myObj.交运围架_入 = Convert.ToString(dr["交运围架_入"]);
                    myObj.交运围架_出 = Convert.ToString(dr["交运围架_出"]);
                    myObj.车次 = Convert.ToString(dr["车次"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }
        #endregion

        #region 站点
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_Pointmb> GetPointList(string condition,string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select P.GID,P.NAME,P.POINTTYPE,P.DESCRIPTION,P.ADDRESS,P.CONTACTER,P.TEL,P.Remark,P.INSERTED,P.SEQUENCE,P.AREA  ");
            // 托盘 and 围架 are each the net balance at the point: total OUTNUM minus total INNUM over
            // movements whose cargo info has that type, with NULL quantities counted as 0. For
            // example, 10 out and 4 in give 6, and the outer isnull gives 0 for a point with no
            // movements.
            strSql.Append(" ,isnull((select sum(isnull(outnum,0)-isnull(innum,0)) from tmswl_lk_cargodo where Point_GID=P.gid and CARGOINFO_GID in (select gid from tmswl_lk_cargoinfo where cargotype='托盘')),0) as 托盘");
            strSql.Append(" ,isnull((select sum(isnull(outnum,0)-isnull(innum,0)) from tmswl_lk_cargodo where Point_GID=P.gid and CARGOINFO_GID in (select gid from tmswl_lk_cargoinfo where cargotype='围架')),0) as 围架");
            strSql.Append(" from tValreRel_LK_Point P");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }

            // Getsortstring turns the requested sort into an ORDER BY list. When it yields
            // nothing, the fixed SEQUENCE,NAME order applies, so the result always has a defined
            // order.
            string sortstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                 strSql.Append(" order by SEQUENCE,NAME ");
            }
            return SetPointData(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_Pointmb> SetPointData(StringBuilder strSql)
        {
            List<ValreRel_LK_Pointmb> myList = new List<ValreRel_LK_Pointmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_Pointmb myObj = new ValreRel_LK_Pointmb();
                    myObj.GID = Convert.ToString(dr["GID"]);
                    myObj.NAME = Convert.ToString(dr["NAME"]);
                    myObj.POINTTYPE = Convert.ToString(dr["POINTTYPE"]);
                    myObj.DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]);
                    myObj.ADDRESS = Convert.ToString(dr["ADDRESS"]);
                    myObj.CONTACTER = Convert.ToString(dr["CONTACTER"]);
                    myObj.TEL = Convert.ToString(dr["TEL"]);
                    // The query selects Remark but the read uses REMARK; the name lookup tolerates
                    // the case difference.
                    myObj.Remark = Convert.ToString(dr["REMARK"]);
                    myObj.INSERTED = Convert.ToString(dr["INSERTED"]);
                    myObj.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    myObj.AREA = Convert.ToString(dr["AREA"]);
                    // The computed balances are stored as text, so a caller doing arithmetic must
                    // parse them.
                    myObj.托盘 = Convert.ToString(dr["托盘"]);
                    myObj.围架 = Convert.ToString(dr["围架"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }
        #endregion

        #region 运输货物明细
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_CargoInfomb> GetCargoInfoList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // Rows come from the view V_LK_CargoInfo, which supplies both parent links with their
            // names, the box data and Remain. Unlike GetPointList there is no default order, so
            // without a sort the rows come in whatever order the server returns them.
            strSql.Append(" select GID,PARENT_GID,PARENT_NAME,PARENT_GID2,PARENT_NAME2,CARGOTYPE,CARGONAME,SPECIFICATION,[WEIGHT] ");
            strSql.Append(" ,BOXCOUNT,BOXWEIGHT,STARTDATE,STARTNUM,Remark,INSERTED,Remain,AREA from V_LK_CargoInfo  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }           
            return SetCargoInfoData(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_CargoInfomb> SetCargoInfoData(StringBuilder strSql)
        {
            List<ValreRel_LK_CargoInfomb> myList = new List<ValreRel_LK_CargoInfomb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_CargoInfomb myObj = new ValreRel_LK_CargoInfomb();
                    myObj.GID = Convert.ToString(dr["GID"]);
                    myObj.PARENT_GID = Convert.ToString(dr["PARENT_GID"]);
                    myObj.PARENT_NAME = Convert.ToString(dr["PARENT_NAME"]);
                    myObj.PARENT_GID2 = Convert.ToString(dr["PARENT_GID2"]);
                    myObj.PARENT_NAME2 = Convert.ToString(dr["PARENT_NAME2"]);
                    myObj.CARGOTYPE = Convert.ToString(dr["CARGOTYPE"]);
                    myObj.CARGONAME = Convert.ToString(dr["CARGONAME"]);
                    myObj.SPECIFICATION = Convert.ToString(dr["SPECIFICATION"]);
                    myObj.WEIGHT = Convert.ToString(dr["WEIGHT"]);
                    myObj.BOXCOUNT = Convert.ToString(dr["BOXCOUNT"]);
                    myObj.BOXWEIGHT = Convert.ToString(dr["BOXWEIGHT"]);
                    myObj.STARTDATE = Convert.ToString(dr["STARTDATE"]);
                    myObj.STARTNUM = Convert.ToString(dr["STARTNUM"]);
                    myObj.Remark = Convert.ToString(dr["Remark"]);
                    myObj.INSERTED = Convert.ToString(dr["INSERTED"]);
                    myObj.Remain = Convert.ToString(dr["Remain"]);
                    myObj.AREA = Convert.ToString(dr["AREA"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }
        // 根据货物信息 累计箱数
        public static string GetBOXCOUNT(string GID)
        {

            // Looks up one cargo info by GID with an empty sort, so no ORDER BY is added. It
            // returns the first match's BOXCOUNT as stored text, which is empty when that column
            // is NULL, or "1" when nothing matches.
            List<ValreRel_LK_CargoInfomb> modelList = GetCargoInfoList(" GID='" + SqlEscape(GID) + "' ","");
            if (modelList.Count > 0)
            {
                return modelList[0].BOXCOUNT;
            }
            else
                return "1";
        }
        // 根据货箱信息计算托盘数量
        public static string GetPALLETCOUNT(CW_CARGO _C)
        {

            // _C.Product is used as the cargo info GID, and _C.DeliveryQuantity is then divided by
            // that item's BOXCOUNT.
            List<ValreRel_LK_CargoInfomb> modelList = GetCargoInfoList(" GID='" + SqlEscape(Convert.ToString(_C.Product)) + "' ", "");
            if (modelList.Count > 0)
            {
                // Both values go through Convert.ToDecimal. An empty or non-numeric BOXCOUNT
                // throws FormatException, a zero one throws DivideByZeroException, and neither is
                // caught here.
                decimal _PALLETCOUNT = Convert.ToDecimal(_C.DeliveryQuantity) / Convert.ToDecimal(modelList[0].BOXCOUNT);
                // Adding 0.999 before Floor rounds up any fraction of 0.001 or more. For example,
                // 25/12 = 2.083 gives floor(3.082) = 3, and 24/12 = 2 gives floor(2.999) = 2. A
                // fraction below 0.001, e.g. 2.0005, drops to 2.
                _PALLETCOUNT = Math.Floor(_PALLETCOUNT + 0.999M);
                return _PALLETCOUNT.ToString();
            }
            else
                return "1";
        }
        #endregion

        #region 运行费用
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelDjPc.ValreRelPcFixed> GetFixBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // CreditDebit and FeeStatus are resolved through tSysEnumValue with their own
            // EnumTypeIDs, and the fee type name comes from vMsTruckFeeType by FeeCode.
            strSql.Append("BillNo,SerialNo,CreditDebit,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=tValreRelPcFixed.CreditDebit) as CreditDebit_Ref");
            strSql.Append(",FeeTypeCode,");
            strSql.Append("(select Name from vMsTruckFeeType where FeeCode=tValreRelPcFixed.FeeTypeCode) as FeeTypeCode_Ref");
            strSql.Append(",FeeTypeName,DistCount,Price,FsTotal,JsTotal,Remark,GId");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=tValreRelPcFixed.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",SubmitDate,Auditoperator,AuditDate,AuditStatus");
            strSql.Append(" from tValreRelPcFixed  ");
            // Because of Trim(), a null condition throws NullReferenceException, while a blank one
            // is treated as no filter.
            if (strCondition.Trim() != "")
            {
                strSql.Append(" where " + strCondition);
            }
            return SetFixBodyData(strSql);
        }

        //数据设置
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelDjPc.ValreRelPcFixed> SetFixBodyData(StringBuilder strSql)
        {
            // SubmitDate and AuditDate are the only null-checked reads. SerialNo, DistCount,
            // Price, FsTotal, JsTotal, FeeStatus and AuditStatus must be non-NULL, or
            // Convert.ToDecimal throws.
            List<CalbeRo.Areas.TruckMng.Models.ValreRelDjPc.ValreRelPcFixed> myList = new List<CalbeRo.Areas.TruckMng.Models.ValreRelDjPc.ValreRelPcFixed>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelDjPc.ValreRelPcFixed myObj = new CalbeRo.Areas.TruckMng.Models.ValreRelDjPc.ValreRelPcFixed();
                    myObj.BillNo = Convert.ToString(dr["BillNo"]);
                    myObj.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    myObj.CreditDebit = Convert.ToString(dr["CreditDebit"]);
                    myObj.CreditDebit_Ref = Convert.ToString(dr["CreditDebit_Ref"]);
                    myObj.FeeTypeCode = Convert.ToString(dr["FeeTypeCode"]);
                    myObj.FeeTypeCode_Ref = Convert.ToString(dr["FeeTypeCode_Ref"]);
                    myObj.FeeTypeName = Convert.ToString(dr["FeeTypeName"]);
                    myObj.DistCount = Convert.ToDecimal(dr["DistCount"]);
                    myObj.Price = Convert.ToDecimal(dr["Price"]);
                    myObj.FsTotal = Convert.ToDecimal(dr["FsTotal"]);
                    myObj.JsTotal = Convert.ToDecimal(dr["JsTotal"]);
                    myObj.Remark = Convert.ToString(dr["Remark"]);
                    myObj.GId = Convert.ToString(dr["GId"]);
                    myObj.FeeStatus = Convert.ToDecimal(dr["FeeStatus"]);
                    myObj.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    if (dr["SubmitDate"] != DBNull.Value)
                        myObj.SubmitDate = Convert.ToDateTime(dr["SubmitDate"]);
                    myObj.Auditoperator = Convert.ToString(dr["Auditoperator"]);
                    if (dr["AuditDate"] != DBNull.Value)
                        myObj.AuditDate = Convert.ToDateTime(dr["AuditDate"]);
                    myObj.AuditStatus = Convert.ToDecimal(dr["AuditStatus"]);

                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }

        #endregion

        /// <summary>
        /// 获取可用的车辆信息
        /// </summary>
        /// <returns></returns>
        internal static List<ValreRelTruckRef> GetTruckNoList(string userid, string usercode, string orgcode)
        {
            // An empty tb picks the OrgCode form of the rules at levels 3 and 2, so trucks are
            // scoped by organisation even where bills are scoped by user. Level 4 still yields 1=2
            // and thus an empty list.
            string strDA_c = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // Mobile comes from the driver whose code is set on the truck, or '' when no driver
            // row matches.
            strSql.Append("       A.TruckNo,A.DrvCode,isnull((select Mobile from tValreRelDriver B where B.DrvCode=A.DrvCode),'') as Mobile");
            strSql.Append("  from tValreRelTruck A");

            // With no range fragment the whole truck table is returned, unordered.
            if (!string.IsNullOrEmpty(strDA_c))
            {
                strSql.Append(" where " + strDA_c );
            }

            List<ValreRelTruckRef> myList = new List<ValreRelTruckRef>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelTruckRef myObj = new ValreRelTruckRef();
                    myObj.TruckNo = Convert.ToString(dr["TruckNo"]);
                    myObj.DrvCode = Convert.ToString(dr["DrvCode"]);
                    myObj.Mobile = Convert.ToString(dr["Mobile"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }
        /// <summary>
        /// 获取可用的司机信息
        /// </summary>
        /// <returns></returns>
        internal static List<ValreRelDriverRef> GetDrvNameList(string userid, string usercode, string orgcode)
        {

            // Uses the same OrgCode-based scoping as GetTruckNoList, because tb is empty.
            string strDA_c = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       DrvCode,DrvName,Mobile");
            strSql.Append("  from tValreRelDriver");

            if (!string.IsNullOrEmpty(strDA_c))
            {
                strSql.Append(" where " + strDA_c);
            }

            List<ValreRelDriverRef> myList = new List<ValreRelDriverRef>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelDriverRef myObj = new ValreRelDriverRef();
                    myObj.DrvCode = Convert.ToString(dr["DrvCode"]);
                    myObj.DrvName = Convert.ToString(dr["DrvName"]);
                    myObj.Mobile = Convert.ToString(dr["Mobile"]);
                    // CodeAndName joins code and name with a hyphen, e.g. code D01 and name X give
                    // "D01-X"; a NULL name leaves "D01-".
                    myObj.CodeAndName = myObj.DrvCode + "-" + Convert.ToString(dr["DrvName"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb,string userid, string usercode, string orgcode)
        {
            string strDA_c = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // Only the authority row for the fixed module name modValreRel_LKPC and this user that
            // is not flagged deleted is consulted; the user id is escaped and quoted.
            strSql.Append("  where [NAME]='modValreRel_LKPC' and USERID='" + SqlEscape(userid) + "' and ISDELETE=0");
            // Both ranges start at "4", so a user with no authority row is treated as level 4 and
            // sees nothing.
            string rang_V = "4";
            string rang_O = "4";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    rang_V = Convert.ToString(dr["VISIBLERANGE"]);
                    rang_O = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first row is used; if several rows match, the order in which the
                    // server returns them decides which one counts.
                    break;
                }
                dr.Close();
            }

            // Level 4 yields "1=2", a condition no row satisfies, so any query it is appended to
            // returns no rows instead of every row.
            if (rang_V == "4")
            {
                strDA_c = "1=2";
            }
            else if (rang_V == "3")
            {
                // Level 3 limits bill lists (tb "index") to the caller's own UserCode, and other
                // lists to the caller's organisation.
                if (tb == "index")
                {
                    strDA_c = " UserCode='" + SqlEscape(usercode) + "'";
                }
                else
                {
                    strDA_c = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                }
            }
            else if (rang_V == "2")
            {
                if (tb == "index")
                {
                    // Level 2 for bill lists admits bills whose UserCode belongs to a user who is
                    // linked to the company returned by GetCORPID and whose base info has the
                    // department name returned by GetDEPTNAME; a user must satisfy both.
                    CalbeRo.EntityDA.RangeDA ra = new CalbeRo.EntityDA.RangeDA();
                    string bumen = ra.GetCORPID(userid);
                    string bumen2 = ra.GetDEPTNAME(userid);
                    strDA_c = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlEscape(bumen) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlEscape(bumen2) + "'))";
                }
                else
                {
                    strDA_c = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
                }
            }
            else if (rang_V == "1")
            {
                // Level 1 always scopes by organisation, whatever tb is.
                strDA_c = " UPPER(OrgCode)='" + SqlEscape(orgcode) + "'";
            }
            // Any other level, including an empty VISIBLERANGE, falls through with an empty
            // string, which callers treat as no restriction at all.
            return strDA_c;
        }
        /// <summary>
        /// 生成区间点明细
        /// </summary>
        /// <returns></returns>
        public static Resultmb AddLineDetail(string LINE_GID,string POINTGIDList)
        {
            StringBuilder strSql1 = new StringBuilder();
            int result = 0;
            Resultmb RESULT = new Resultmb();
            Database _db = DatabaseFactory.CreateDatabase();
            // The command starts with placeholder text so that parameters can be added before the
            // statement is known; the text is replaced once the IN list is built.
            DbCommand cmd = _db.GetSqlStringCommand(" ");
            // Point ids are bound as parameters, while the line GID alone is inlined as an escaped
            // literal.
            string inList = BuildInParameters(_db, cmd, "pointgid", POINTGIDList);
            // Inserts one linedetail row per point found, each with its own newid(). Ids with no
            // point row are skipped without error, and an id listed twice still selects its point
            // once.
            strSql1.Append(" insert into tmswl_lk_linedetail select newid(),'" + SqlEscape(LINE_GID) + "',gid,'', 1,1 from tmswl_lk_point ");
            strSql1.Append(" where gid in(" + inList + ")");
            cmd.CommandText = strSql1.ToString();
            // An empty list produces "in()", which the server rejects. That exception, like any
            // other, comes back in Message with Success set to false instead of being thrown.
            try
            {
                result = _db.ExecuteNonQuery(cmd);
                // totalCount is the number of detail rows actually inserted.
                RESULT.totalCount = result;
            }
            catch (Exception ex)
            {
                RESULT.Success = false;
                RESULT.Message = ex.Message;
            }
            return RESULT;
        }
        /// <summary>
        /// 删除区间点明细
        /// </summary>
        /// <returns></returns>
        public static Resultmb DelLineDetail(string LineDetailList)
        {
            StringBuilder strSql1 = new StringBuilder();
            int result = 0;
            Resultmb RESULT = new Resultmb();
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = _db.GetSqlStringCommand(" ");
            string inList = BuildInParameters(_db, cmd, "detailgid", LineDetailList);
            // Only the listed detail GIDs are deleted; unknown ids remove nothing, so totalCount
            // tells how many rows were actually removed.
            strSql1.Append(" delete from tValreRel_LK_LineDetail where GID in(" + inList + ")");
            cmd.CommandText = strSql1.ToString();
            try
            {
                result = _db.ExecuteNonQuery(cmd);
                RESULT.totalCount = result;
            }
            catch (Exception ex)
            {
                RESULT.Success = false;
                RESULT.Message = ex.Message;
            }
            return RESULT;
        }

        /// <summary>
        /// 根据数量的车辆，生成出入库明细
        /// </summary>
        /// <returns></returns>
        public static Resultmb MakeCargoDo(string CARGO_GID, string MAKETYPE, string IOType,string AREA)
        {
            StringBuilder strSql = new StringBuilder();
            int result = 0;
            Resultmb RESULT = new Resultmb();
            Database _db = DatabaseFactory.CreateDatabase();
            // The cargo GID is escaped once and reused in every branch below.
            string cargoGid = SqlEscape(CARGO_GID);
            // IOType "1" writes the cargo row's CARGOCOUNT into INNUM with OUTNUM 0, and "2" does
            // the reverse. MAKETYPE chooses which cargo info the movement is booked against.
            if (MAKETYPE == "" && IOType == "1" )
            {
                strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                // The movement date is the ExpDate of the head whose bill number matches the
                // cargo's PC_BILLNO. With MAKETYPE "" the cargo's own CARGOINFO_GID and GID are
                // kept.
                strSql.Append(" select newid(),PC_BILLNO,GID,CARGOINFO_GID,CARGOCOUNT,0,(select expdate from tmswlpchead where billno=PC_BILLNO) DODATE,'自动生成',sequence,POINT_GID from tmswl_lk_cargo ");
                strSql.Append(" where gid='" + cargoGid + "' ");
            }
            if (MAKETYPE == "" && IOType == "2")
            {
                strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                strSql.Append(" select newid(),PC_BILLNO,GID,CARGOINFO_GID,0,CARGOCOUNT,(select expdate from tmswlpchead where billno=PC_BILLNO) DODATE,'自动生成',sequence,POINT_GID from tmswl_lk_cargo ");
                strSql.Append(" where gid='" + cargoGid + "' ");
            }
            if (MAKETYPE == "Parent" && IOType == "1")
            {
                strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                // "Parent" books against the item's parent_gid and stores an empty CARGO_GID.
                // These rows are therefore not tied to the cargo row, and DelCargoDo, which
                // matches on CARGO_GID, does not reach them.
                strSql.Append(" select newid(),PC_BILLNO,'',(select top 1 parent_gid from tValreRel_LK_CargoInfo where gid= CARGOINFO_GID),CARGOCOUNT,0,(select expdate from tmswlpchead where billno=PC_BILLNO) DODATE,'自动生成',sequence,POINT_GID from tmswl_lk_cargo ");
                strSql.Append(" where gid='" + cargoGid + "' ");
            }
            if (MAKETYPE == "Parent" && IOType == "2")
            {
                strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                strSql.Append(" select newid(),PC_BILLNO,'',(select top 1 parent_gid from tValreRel_LK_CargoInfo where gid= CARGOINFO_GID),0,CARGOCOUNT,(select expdate from tmswlpchead where billno=PC_BILLNO) DODATE,'自动生成',sequence,POINT_GID from tmswl_lk_cargo ");
                strSql.Append(" where gid='" + cargoGid + "' ");
            }
            if (MAKETYPE == "Child" && IOType == "1")
            {
                // "Child" keeps CARGO_GID but picks the parent by area: parent_GID for 市内 and
                // parent_GID2 for 周边. Any other AREA adds no insert.
                if (AREA == "市内")
                {

                    strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                    strSql.Append(" select newid(),PC_BILLNO,GID,(select top 1 parent_GID from tValreRel_LK_CargoInfo C2 where C2.GID= CARGOINFO_GID),CARGOCOUNT,0,(select expdate from tmswlpchead where billno=PC_BILLNO) DODATE,'自动生成',sequence,POINT_GID from tmswl_lk_cargo ");
                    strSql.Append(" where gid='" + cargoGid + "' ");
                }
                if (AREA == "周边")
                {
                    strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                    strSql.Append(" select newid(),PC_BILLNO,GID,(select top 1 parent_GID2 from tValreRel_LK_CargoInfo C2 where C2.GID= CARGOINFO_GID),CARGOCOUNT,0,(select expdate from tmswlpchead where billno=PC_BILLNO) DODATE,'自动生成',sequence,POINT_GID from tmswl_lk_cargo ");
                    strSql.Append(" where gid='" + cargoGid + "' ");
                }
            }
            if (MAKETYPE == "Child" && IOType == "2")
            {
                if (AREA == "市内")
                {
                    strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                    strSql.Append(" select newid(),PC_BILLNO,GID,(select top 1 parent_GID from tValreRel_LK_CargoInfo C2 where C2.GID= CARGOINFO_GID),0,CARGOCOUNT,(select expdate from tmswlpchead where billno=PC_BILLNO) DODATE,'自动生成',sequence,POINT_GID from tmswl_lk_cargo ");
                    strSql.Append(" where gid='" + cargoGid + "' ");
                }
                if (AREA == "周边")
                {
                    strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                    strSql.Append(" select newid(),PC_BILLNO,GID,(select top 1 parent_GID2 from tValreRel_LK_CargoInfo C2 where C2.GID= CARGOINFO_GID),0,CARGOCOUNT,(select expdate from tmswlpchead where billno=PC_BILLNO) DODATE,'自动生成',sequence,POINT_GID from tmswl_lk_cargo ");
                    strSql.Append(" where gid='" + cargoGid + "' ");
                }
            }
            // The trailing delete runs on every call and removes every movement row in the table
            // whose CARGOINFO_GID is empty, not only rows this call made. A MAKETYPE/IOType pair
            // that matches no branch runs only this delete.
            strSql.Append(" delete from tmswl_lk_cargoDo where CARGOINFO_GID='' ");
            try
            {
                // All statements go to the server as one batch, so the reported count covers the
                // whole batch and can include rows removed by the trailing delete.
                result = _db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
                RESULT.totalCount = result;
            }
            catch (Exception ex)
            {
                RESULT.Success = false;
                RESULT.Message = ex.Message;
            }
            return RESULT;
        }
        /// <summary>
        /// Removes the generated movements of one cargo row in one direction. IOType "1" deletes
        /// its rows with INNUM above 0, and any other value deletes those with OUTNUM above 0, so
        /// rows where both quantities are 0 are never removed here.
        /// </summary>
        public static Resultmb DelCargoDo(string CARGO_GID, string IOType)
        {
            StringBuilder strSql = new StringBuilder();
            int result = 0;
            Resultmb RESULT = new Resultmb();
            Database _db = DatabaseFactory.CreateDatabase();
            if (IOType == "1")
            {
                strSql.Append(" delete from tmswl_lk_cargoDo where CARGO_GID ='" + SqlEscape(CARGO_GID) + "' and INNUM>0");
            }
            else
            {
                strSql.Append(" delete from tmswl_lk_cargoDo where CARGO_GID ='" + SqlEscape(CARGO_GID) + "' and OUTNUM>0");
            }
            try
            {
                result = _db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
                RESULT.totalCount = result;
            }
            catch (Exception ex)
            {
                RESULT.Success = false;
                RESULT.Message = ex.Message;
            }
            return RESULT;
        }
        /// <summary>
        /// Sets ISPC on the head with the given bill number to LOCKType, sent as a quoted literal
        /// that the server must convert to the column type. A value that cannot be converted fails
        /// and comes back in Message, and totalCount is 0 when no bill matches.
        /// </summary>
        public static Resultmb LOCKPC(string PC_BILLNO, string LOCKType)
        {
            StringBuilder strSql = new StringBuilder();
            int result = 0;
            Resultmb RESULT = new Resultmb();
            Database _db = DatabaseFactory.CreateDatabase();
            strSql.Append(" update tmswlpchead set ISPC='" + SqlEscape(LOCKType) + "' where Billno ='" + SqlEscape(PC_BILLNO) + "'");
            try
            {
                result = _db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
                RESULT.totalCount = result;
            }
            catch (Exception ex)
            {
                RESULT.Success = false;
                RESULT.Message = ex.Message;
            }
            return RESULT;
        }
        /// <summary>
        /// Works like LOCKPC, but writes LOCKType into ISBACK.
        /// </summary>
        public static Resultmb LOCKBACK(string PC_BILLNO, string LOCKType)
        {
            StringBuilder strSql = new StringBuilder();
            int result = 0;
            Resultmb RESULT = new Resultmb();
            Database _db = DatabaseFactory.CreateDatabase();
            strSql.Append(" update tmswlpchead set ISBACK='" + SqlEscape(LOCKType) + "' where Billno ='" + SqlEscape(PC_BILLNO) + "'");
            try
            {
                result = _db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
                RESULT.totalCount = result;
            }
            catch (Exception ex)
            {
                RESULT.Success = false;
                RESULT.Message = ex.Message;
            }
            return RESULT;
        }
        /// <summary>
        /// 根据数量的车辆，生成出入库明细
        /// </summary>
        /// <returns></returns>
        public static Resultmb MakeBoxDo(string PC_BILLNO, string IOType)
        {
            // Books pallet movements for every cargo row of a bill. Each row's PalletCount becomes
            // INNUM (IOType "1") or OUTNUM ("2") against the first cargo info of type 托盘, dated
            // with the server's current time and with sequence 0.
            StringBuilder strSql = new StringBuilder();
            int result = 0;
            Resultmb RESULT = new Resultmb();
            Database _db = DatabaseFactory.CreateDatabase();
            if (IOType == "1")
            {
                strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                strSql.Append(" select newid(),PC_BILLNO,GID,(select top 1 gid from tmswl_lk_cargoInfo where CargoType='托盘'),PalletCount,0,getdate(),'自动生成',0,POINT_GID from tmswl_lk_cargo ");
                // The GROUP BY includes GID, so each cargo row still produces its own movement;
                // rows at the same point are not merged.
                strSql.Append(" where PC_BILLNO='" + SqlEscape(PC_BILLNO) + "' group by PC_BILLNO,POINT_GID,GID,PalletCount");
            }
            if (IOType == "2")
            {
                strSql.Append(" insert into tmswl_lk_cargoDo (GID,PC_BILLNO,CARGO_GID,CARGOINFO_GID,INNUM,OUTNUM,DODATE,Remark,SEQUENCE,POINT_GID) ");
                strSql.Append(" select newid(),PC_BILLNO,GID,(select top 1 gid from tmswl_lk_cargoInfo where CargoType='托盘'),0,PalletCount,getdate(),'自动生成',0,POINT_GID from tmswl_lk_cargo ");
                strSql.Append(" where PC_BILLNO='" + SqlEscape(PC_BILLNO) + "' group by PC_BILLNO,POINT_GID,GID,PalletCount");
            }
            // An IOType other than "1" or "2" leaves the command text empty; the exception this
            // causes is returned in Message with Success false.
            try
            {
                result = _db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
                RESULT.totalCount = result;
            }
            catch (Exception ex)
            {
                RESULT.Success = false;
                RESULT.Message = ex.Message;
            }
            return RESULT;
        }

        #region       进货预约
        // 进货预约
        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_MCHead> GetMCHeadList(string condition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // PcBillType_Ref uses the same EnumTypeID as the bill head query, so both show the
            // same label for a type; the dates are formatted by dbo.trimdate.
            strSql.Append(" SELECT ID,PcBillType,SheetCode,SupplierWareHouse,SupplierWareHouseName,State,StateName ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99046 and EnumValueID=PcBillType) PcBillType_Ref ");
            strSql.Append(" ,dbo.trimdate(PreArrivalDate) PreArrivalDate,dbo.trimdate(PreDepartDate) PreDepartDate,Remark ");
            strSql.Append(" from tValreRel_LK_MCHead  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }

            string sortstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // Without a usable sort, rows are ordered by planned arrival, then planned
                // departure, then sheet code.
                strSql.Append(" order by PreArrivalDate,PreDepartDate,SheetCode ");
            }
            return SetMCHeadData(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_MCHead> SetMCHeadData(StringBuilder strSql)
        {
            List<ValreRel_LK_MCHead> myList = new List<ValreRel_LK_MCHead>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_MCHead myObj = new ValreRel_LK_MCHead();
                    myObj.ID = Convert.ToString(dr["ID"]);
                    myObj.PcBillType = Convert.ToString(dr["PcBillType"]);
                    myObj.PcBillType_Ref = Convert.ToString(dr["PcBillType_Ref"]);
                    myObj.SheetCode = Convert.ToString(dr["SheetCode"]);
                    myObj.SupplierWareHouse = Convert.ToString(dr["SupplierWareHouse"]);
                    myObj.SupplierWareHouseName = Convert.ToString(dr["SupplierWareHouseName"]);
                    myObj.State = Convert.ToString(dr["State"]);
                    myObj.StateName = Convert.ToString(dr["StateName"]);
                    myObj.PreArrivalDate = Convert.ToString(dr["PreArrivalDate"]);
                    myObj.PreDepartDate = Convert.ToString(dr["PreDepartDate"]);
                    myObj.Remark = Convert.ToString(dr["Remark"]);

                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }

        /// <summary>
        /// 根据传入的条件，获取数据列表
        /// </summary>
        public static List<ValreRel_LK_MCCargo> GetMCCargoList(string Condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select ID,SheetCode,SheetCode_Parent,SEQUENCE,PC_BILLNO ");
            strSql.Append(" ,POINT_GID,(select name from tValreRel_LK_POINT where gid=POINT_GID) POINT_NAME ");
            strSql.Append(" ,CARGOINFO_GID,(select cargoname from tValreRel_LK_CargoInfo where gid=CARGOINFO_GID) CARGO_NAME ");
            // CargoCount_Do sums the CargoCount of cargo rows already created from this line (same
            // ID), or 0. AddMCCargoToCargo subtracts this same sum to get the quantity still open.
            strSql.Append(" ,PalletCount,CargoCount,isnull( (select sum(CargoCount) from tValreRel_LK_Cargo where ID=C.ID),0) CargoCount_Do,WEIGHT,Remark,StateName,SignInQuantity ");
            // JDTP is the point's net pallet balance: total OUTNUM minus total INNUM of 托盘
            // movements, each side defaulting to 0. For example, 12 out and 5 in give 7.
            strSql.Append(" ,isnull((select sum(outnum) from tmswl_lk_cargodo where Point_GID=C.Point_GID and CARGOINFO_GID in (select gid from tmswl_lk_cargoinfo where cargotype='托盘')),0)");
            strSql.Append(" -isnull((select sum(innum) from tmswl_lk_cargodo where Point_GID=C.Point_GID and CARGOINFO_GID in (select gid from tmswl_lk_cargoinfo where cargotype='托盘')),0) as JDTP");
            strSql.Append(" from tValreRel_LK_MCCargo C ");
            if (!string.IsNullOrEmpty(Condition))
            {
                strSql.Append(" where " + Condition);
            }
            strSql.Append(" Order by SheetCode_Parent,SheetCode,POINT_GID,CARGOINFO_GID ");
            return SetMCCargoData(strSql);
        }
        //数据设置
        private static List<ValreRel_LK_MCCargo> SetMCCargoData(StringBuilder strSql)
        {
            List<ValreRel_LK_MCCargo> myList = new List<ValreRel_LK_MCCargo>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_MCCargo myObj = new ValreRel_LK_MCCargo();
                    myObj.ID = Convert.ToString(dr["ID"]);
                    myObj.SheetCode = Convert.ToString(dr["SheetCode"]);
                    myObj.SheetCode_Parent = Convert.ToString(dr["SheetCode_Parent"]);
                    myObj.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    myObj.PC_BILLNO = Convert.ToString(dr["PC_BILLNO"]);
                    myObj.POINT_GID = Convert.ToString(dr["POINT_GID"]);
                    myObj.POINT_NAME = Convert.ToString(dr["POINT_NAME"]);
                    myObj.CARGOINFO_GID = Convert.ToString(dr["CARGOINFO_GID"]);
                    myObj.CARGO_NAME = Convert.ToString(dr["CARGO_NAME"]);
                    myObj.PalletCount = Convert.ToString(dr["PalletCount"]);
                    myObj.CargoCount = Convert.ToString(dr["CargoCount"]);
                    myObj.CargoCount_Do = Convert.ToString(dr["CargoCount_Do"]);
                    // The model's WEIGHT carries JDTP, and the WEIGHT column selected by the query
                    // is not read into the model.
                    myObj.WEIGHT = Convert.ToString(dr["JDTP"]);// 计调托盘
                    myObj.Remark = Convert.ToString(dr["Remark"]);
                    myObj.StateName = Convert.ToString(dr["StateName"]);
                    myObj.SignInQuantity = Convert.ToString(dr["SignInQuantity"]);
                    myList.Add(myObj);
                }
                dr.Close();
            }
            return myList;
        }
        // 明细添加到PC单明细
        public static int AddMCCargoToCargo(string BillNo, string IDList, string PcBillType)
        {
            // Copies the chosen booking lines into the bill's cargo rows with fresh GIDs, keeping
            // ID as the link back to the line that CargoCount_Do later sums over.
            StringBuilder strSql = new StringBuilder();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(" ");
            // Ids are bound as parameters on cmd before its text is set, and the same cmd is
            // executed at the end.
            string inList = BuildInParameters(db, cmd, "id", IDList);
            if (PcBillType == "4")
            {
                strSql.Append(" insert into tmswl_lk_cargo (ID,GID,SEQUENCE,PC_BILLNO,CARGOINFO_GID,PalletCount,CargoCount,WEIGHT,POINT_GID,sheetcode) ");
                strSql.Append(" select ID,newid(),sequence,'" + SqlEscape(BillNo) + "',CARGOINFO_GID,PalletCount ");
                // CargoCount becomes what remains: the line's CargoCount minus what has already
                // been drawn from it, e.g. 100 booked and 30 taken give 70. The weight expression
                // multiplies the cargo info's unit weight by the line's CargoCount column.
                strSql.Append(" ,CargoCount-isnull( (select sum(CargoCount) from tValreRel_LK_Cargo where ID=tmswl_lk_mccargo.ID),0) CargoCount");
                strSql.Append(" ,(select weight from tmswl_lk_cargoinfo where gid=CARGOINFO_GID)*CargoCount weight,POINT_GID,sheetcode ");
                strSql.Append("  from tmswl_lk_mccargo where id in( " + inList + ") ");
            }
            if (PcBillType == "5")
            {
                strSql.Append(" insert into tmswl_lk_cargo (ID,GID,SEQUENCE,PC_BILLNO,CARGOINFO_GID,PalletCount,CargoCount,WEIGHT,POINT_GID,sheetcode,AREA) ");
                strSql.Append(" select  ID,newid(),sequence,'" + SqlEscape(BillNo) + "' ");
                // For type 5, the listed CARGOINFO_GID values at a point whose area is 周边 are
                // switched to the same id with _zb appended; other ids or other areas keep the
                // line's id. AREA is copied from the point.
                strSql.Append(" ,case when CARGOINFO_GID in('1','258','259','260','261','3') then case (select area from tValreRel_LK_Point where gid=tmswl_lk_mccargo.POINT_GID) when '周边' then CARGOINFO_GID+'_zb' else CARGOINFO_GID end else CARGOINFO_GID end  CARGOINFO_GID ");
                strSql.Append(" ,PalletCount ,CargoCount-isnull( (select sum(CargoCount) from tValreRel_LK_Cargo where ID=tmswl_lk_mccargo.ID),0) CargoCount");
                strSql.Append(" ,(select weight from tmswl_lk_cargoinfo where gid=CARGOINFO_GID)*CargoCount weight,POINT_GID,sheetcode,(select area from tValreRel_LK_Point where gid=tmswl_lk_mccargo.POINT_GID) AREA ");
                strSql.Append("  from tmswl_lk_mccargo where id in( " + inList + ") ");
            }

            // A PcBillType other than "4" or "5" leaves the text empty. There is no try/catch
            // here, so that exception and any SQL error reach the caller; on success the return
            // value is the number of cargo rows inserted.
            int result = 0;
            cmd.CommandText = strSql.ToString();
            result = db.ExecuteNonQuery(cmd);
            return result;
        }
        #endregion
	}
}
