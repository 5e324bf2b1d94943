/*
 * Reads and writes the header, container and fee rows of the tValreRelBs tables through the
 * Enterprise Library default database. Each reader builds a SELECT, appends any caller-supplied
 * WHERE text, and passes it to a private mapper that turns each row into a model. Header queries
 * are narrowed by GetRangDAStr, which turns the user's 'modTruckBs' visibility level into an extra
 * SQL predicate; SqlStr doubles quotes in the values embedded there. Two Excel import paths each
 * write inside one transaction per call. One inserts headers and containers and then re-reads them
 * through GetHeadDataByBillNo; the other updates a few header fields keyed by waybill number.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.TruckMng.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using System.Web;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;
using System.Data.OleDb;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelBs
{
    /// <summary>
    /// Every member is static and creates its database object per call through DatabaseFactory, so
    /// the class keeps no state between calls.
    /// </summary>
    public class ValreRelBsDAL
    {
        #region 订舱委托明细
        /// <summary>
        /// Returns container rows with the container type's display text joined in from
        /// vMsTruckCtn. strCondition is raw SQL placed after WHERE, and null or empty returns every
        /// row; for example "BillNo='X'" yields "... from tValreRelBsCtn   where BillNo='X'".
        /// </summary>
        public static List<ValreRelBsCtn> GetCtnBodyList(string strCondition)
        {
            StringBuilder ssb = new StringBuilder();
            ssb.Append("SELECT ");
            ssb.Append("BillNo,SerialNo,ContainerType,");
            // The correlated subquery must return at most one row per CtnCode, or SQL Server fails
            // the whole query. No match gives NULL, which the mapper turns into "".
            ssb.Append("(select CodeAndName from vMsTruckCtn where CtnCode=tValreRelBsCtn.ContainerType) as ContainerType_Ref");
            ssb.Append(",ContainerQty,ContainerNo,SealNo");
            ssb.Append(" from tValreRelBsCtn  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                ssb.Append(" where " + strCondition);
            }
            return SetCtnBodyData(ssb);
        }

        /// <summary>
        /// Runs the text as given and maps each row; every column name read here must match an
        /// alias produced by GetCtnBodyList.
        /// </summary>
        private static List<ValreRelBsCtn> SetCtnBodyData(StringBuilder strSql)
        {
            List<ValreRelBsCtn> list = new List<ValreRelBsCtn>();
            Database ddatabase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = ddatabase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelBsCtn model = new ValreRelBsCtn();
                    model.BillNo = Convert.ToString(reader["BillNo"]);
                    // SerialNo and ContainerQty are converted without a DBNull check, so a NULL in
                    // either throws InvalidCastException and aborts the read. The string columns
                    // turn NULL into "".
                    model.SerialNo = Convert.ToDecimal(reader["SerialNo"]);
                    model.ContainerType = Convert.ToString(reader["ContainerType"]);
                    model.ContainerType_Ref = Convert.ToString(reader["ContainerType_Ref"]);
                    model.ContainerQty = Convert.ToDecimal(reader["ContainerQty"]);
                    model.ContainerNo = Convert.ToString(reader["ContainerNo"]);
                    model.SealNo = Convert.ToString(reader["SealNo"]);
                    list.Add(model);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// Maps a type name from the import sheet to its EnumValueID under enum type 99025, the
        /// same enum GetDataList uses for BsType_Ref. It runs on its own connection, outside any
        /// import transaction.
        /// </summary>
        private static string GetBsType(string BsTypeName)
        {
            StringBuilder ssb = new StringBuilder();
            ssb.Append("Select top 1 EnumValueID,EnumValueName ");
            ssb.Append(" from tSysEnumValue ");
            ssb.Append(" where EnumTypeID=99025 and EnumValueName=@EnumValueName");
            Database ddatabase = DatabaseFactory.CreateDatabase();
            DbCommand cmd = ddatabase.GetSqlStringCommand(ssb.ToString());
            ddatabase.AddInParameter(cmd, "EnumValueName", DbType.String, BsTypeName);
            string BsType = "";
            using (IDataReader reader = ddatabase.ExecuteReader(cmd))
            {
                // With TOP 1 the loop runs at most once, and BsType stays "" when no enum value
                // has that name.
                while (reader.Read())
                {
                    BsType = Convert.ToString(reader["EnumValueID"]);
                }
                reader.Close();
            }
            return BsType;
        }
        /// <summary>
        /// Inserts one header for each sheet row with a non-empty 委托单位 cell, plus one container row
        /// per entry in its 箱号/封号 cell, all in one transaction. On success it returns true and
        /// fills headList with the saved headers; on failure it rolls back, returns false and sets
        /// msg to the exception text. The table must carry every column read below, or the DataRow
        /// indexer throws and the whole import is rolled back.
        /// </summary>
        public static bool ImportExcelData(HttpRequestBase request, System.Data.DataTable table, out string msg, out List<ValreRelBsHead> headList)
        {
            Boolean imported = false;
            msg = "";
            headList = new List<ValreRelBsHead>();
            // A null table throws before any connection opens; it is the only failure that escapes
            // instead of being reported through msg.
            if (table == null) throw new ArgumentNullException("table");
            // Holds the generated bill numbers in sheet order, so headList comes back in the same
            // order as the inserted rows.
            List<string> bzList = new List<string>();
            Database ddatabase = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection conn = ddatabase.CreateConnection())
            {
                conn.Open();
                System.Data.Common.DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // The organisation and user values are read once from the request cookies and
                    // stamped on every inserted header.
                    string OrgCode = CookieConfig.GetCookie_OrgCode(request);
                    string UserCode = CookieConfig.GetCookie_UserCode(request);
                    string UserName = CookieConfig.GetCookie_UserName(request);
                    foreach (DataRow row in table.Rows)
                    {
                        string CustName = Convert.ToString(row["委托单位"]);
                        // Rows with an empty customer cell are skipped entirely, so they produce
                        // no bill number, no header and no containers.
                        if (CustName != "")
                        {
                            string BillNo = PubSysDAL.GetBillNo("0112");
                            bzList.Add(BillNo);
                            // Gid is "TMSBS" followed by the GUID in "N" format (32 hex digits, no
                            // hyphens) in upper case, 37 characters in all.
                            string Gid = "TMSBS" + System.Guid.NewGuid().ToString("N").ToUpper();
                            //取客户代码
                            System.Data.Common.DbCommand custCmd = ddatabase.GetSqlStringCommand("select CustCode from vMsTruckClient where CustName=@CustName");
                            ddatabase.AddInParameter(custCmd, "CustName", DbType.String, CustName);
                            // This lookup runs on its own connection, not on trans. When no client
                            // has this exact name, ExecuteScalar gives null or DBNull,
                            // Convert.ToString turns either into "", and the header is saved with
                            // CustCode "*" instead of failing.
                            object CustCodes = ddatabase.ExecuteScalar(custCmd);
                            string CustCode = Convert.ToString(CustCodes);
                            if (string.IsNullOrEmpty(CustCode))
                                CustCode = "*";
                            System.Data.Common.DbCommand dcmd = ddatabase.GetSqlStringCommand(@"insert into tValreRelBsHead (BillNo,GId,OrgCode,UserCode,UserName,LrDate,CustDate,CustCode,CustName,VoyVeg,MblNo,
                                                                            DetiNation,DstArea,DetiLinkMan,DetiLinkTel,Remark,GoodsName,BsType)
                                                                     values(@BillNo,@Gid,@OrgCode,@UserCode,@UserName,@LrDate,@CustDate,@CustCode,@CustName,@VoyVeg,@MblNo,
                                                                            @DetiNation,@DstArea,@DetiLinkMan,@DetiLinkTel,@Remark,@GoodsName,@BsType)");
                            ddatabase.AddInParameter(dcmd, "BillNo", DbType.String, BillNo);
                            ddatabase.AddInParameter(dcmd, "GId", DbType.String, Gid);
                            ddatabase.AddInParameter(dcmd, "OrgCode", DbType.String, OrgCode);
                            ddatabase.AddInParameter(dcmd, "UserCode", DbType.String, UserCode);
                            ddatabase.AddInParameter(dcmd, "UserName", DbType.String, UserName);
                            // LrDate is the server's current time, passed as DbType.Date.
                            ddatabase.AddInParameter(dcmd, "LrDate", DbType.Date, DateTime.Now);
                            //委托日期
                            string CustDateStr = Convert.ToString(row["委托日期"]).Trim();
                            if (!string.IsNullOrEmpty(CustDateStr))
                            {
                                // Any date text that Convert.ToDateTime can parse is stored as
                                // yyyy-MM-dd text. Unparseable text throws FormatException and
                                // rolls back the whole import, and an empty cell is stored as an
                                // empty string.
                                CustDateStr = Convert.ToDateTime(CustDateStr).ToString("yyyy-MM-dd").Trim();
                            }
                            ddatabase.AddInParameter(dcmd, "CustDate", DbType.String, CustDateStr);
                            ddatabase.AddInParameter(dcmd, "CustCode", DbType.String, CustCode);
                            ddatabase.AddInParameter(dcmd, "CustName", DbType.String, CustName);
                            ddatabase.AddInParameter(dcmd, "VoyVeg", DbType.String, Convert.ToString(row["船名/航次"]));
                            ddatabase.AddInParameter(dcmd, "MblNo", DbType.String, Convert.ToString(row["运单号"]));
                            ddatabase.AddInParameter(dcmd, "DetiNation", DbType.String, Convert.ToString(row["送货地"]));
                            ddatabase.AddInParameter(dcmd, "DstArea", DbType.String, Convert.ToString(row["目的地"]));
                            ddatabase.AddInParameter(dcmd, "DetiLinkMan", DbType.String, Convert.ToString(row["联系人"]));
                            ddatabase.AddInParameter(dcmd, "DetiLinkTel", DbType.String, Convert.ToString(row["电话"]));
                            ddatabase.AddInParameter(dcmd, "Remark", DbType.String, Convert.ToString(row["备注"]));
                            ddatabase.AddInParameter(dcmd, "GoodsName", DbType.String, Convert.ToString(row["货名"]));
                            // BsType is "" when the 类型 text matches no enum name, because
                            // GetBsType returns "" in that case.
                            ddatabase.AddInParameter(dcmd, "BsType", DbType.String, GetBsType(Convert.ToString(row["类型"])));

                            // Passing trans ties this insert to the transaction on conn; only
                            // statements run with trans are undone by Rollback.
                            ddatabase.ExecuteNonQuery(dcmd, trans);
                            //箱号/封号
                            string ctnHXList = Convert.ToString(row["箱号/封号"]).Trim();

                            // Entries are separated by spaces, and RemoveEmptyEntries collapses
                            // repeated spaces; each entry is "containerNo/sealNo". For example,
                            // "AAAU1/S9  BBBU2" gives SerialNo 1 with ContainerNo AAAU1 and SealNo
                            // S9, then SerialNo 2 with ContainerNo BBBU2 and SealNo "". An empty
                            // cell inserts no container rows.
                            string[] values = ctnHXList.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // SerialNo restarts at 1 for each header, so it is unique only within
                            // one bill.
                            decimal SerialNo = 1;
                            // Every container from a row shares the row's single 箱型 value and gets
                            // quantity 1.
                            string ContainerType = Convert.ToString(row["箱型"]);
                            foreach (string s in values)
                            {
                                // Text after a second slash is ignored, so "A/B/C" stores
                                // container A with seal B.
                                string[] ctnHXs = s.Split('/');
                                dcmd = ddatabase.GetSqlStringCommand(@"insert into tValreRelBsCtn (BillNo,SerialNo,ContainerType,ContainerQty,ContainerNo,SealNo)
                                                                     values(@BillNo,@SerialNo,@ContainerType,@ContainerQty,@ContainerNo,@SealNo)");
                                ddatabase.AddInParameter(dcmd, "BillNo", DbType.String, Gid);
                                ddatabase.AddInParameter(dcmd, "SerialNo", DbType.Decimal, SerialNo);
                                ddatabase.AddInParameter(dcmd, "ContainerType", DbType.String, ContainerType);
                                ddatabase.AddInParameter(dcmd, "ContainerQty", DbType.Decimal, 1);
                                ddatabase.AddInParameter(dcmd, "ContainerNo", DbType.String, ctnHXs[0]);
                                ddatabase.AddInParameter(dcmd, "SealNo", DbType.String, ctnHXs.Length > 1 ? ctnHXs[1] : "");
                                ddatabase.ExecuteNonQuery(dcmd, trans);
                                SerialNo++;
                            }

                        }
                    }
                    // Commit runs only after every sheet row is inserted, so the sheet is saved
                    // all-or-nothing.
                    trans.Commit();
                    //读取保存后的数据，写入列表
                    foreach (string s in bzList)
                    {
                        string BillNo = s;
                        // Re-reads each saved header with an empty userid, which makes
                        // GetRangDAStr return no restriction, so the user's visibility level never
                        // hides a bill just imported. A bill that is not found comes back as an
                        // empty model, not null.
                        ValreRelBsHead model = GetHeadDataByBillNo(BillNo, "", CookieConfig.GetCookie_UserCode(request), CookieConfig.GetCookie_OrgCode(request));
                        headList.Add(model);
                    }
                    imported = true;
                }
                catch (Exception err)
                {
                    // The exception is not rethrown, so callers must check the return value and
                    // msg.
                    trans.Rollback();
                    imported = false;
                    msg = err.Message;
                }
            }
            return imported;
        }

        /// <summary>
        /// 只修改Excel中存在的数据项
        /// </summary>
        /// <param name="request"></param>
        /// <param name="table"></param>
        /// <param name="msg"></param>
        /// <param name="headList"></param>
        /// <returns></returns>
        public static bool ImportExcelUpdateData(HttpRequestBase request, System.Data.DataTable table, out string msg, out List<ValreRelBsHead> headList)
        {
            // Sets VoyVegSe, EtDate and EndPortDate on every header whose MblNo equals the row's
            // 运单号 cell, in one transaction for the whole sheet. A waybill number with no matching
            // header changes nothing and raises no error, and several headers sharing a number are
            // all changed. headList is always returned empty.
            Boolean imported = false;
            msg = "";
            headList = new List<ValreRelBsHead>();
            if (table == null) throw new ArgumentNullException("table");
            List<string> bzList = new List<string>();
            Database ddatabase = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection conn = ddatabase.CreateConnection())
            {
                conn.Open();
                System.Data.Common.DbTransaction trans = conn.BeginTransaction();
                try
                {
                    string OrgCode = CookieConfig.GetCookie_OrgCode(request);
                    string UserCode = CookieConfig.GetCookie_UserCode(request);
                    string UserName = CookieConfig.GetCookie_UserName(request);
                    foreach (DataRow row in table.Rows)
                    {
                        // Only these three columns are written, so all other header fields keep
                        // their stored values whatever the sheet contains.
                        System.Data.Common.DbCommand dcmd = ddatabase.GetSqlStringCommand(@"update tValreRelBsHead set VoyVegSe=@VoyVegSe,EtDate=@EtDate,EndPortDate=@EndPortDate where MblNo=@MblNo");
                        ddatabase.AddInParameter(dcmd, "VoyVegSe", DbType.String, Convert.ToString(row["二程船名航次"]));
                        string EtDateStr = Convert.ToString(row["到港日期"]).Trim();
                        if (!string.IsNullOrEmpty(EtDateStr))
                        {
                            // Same date rule as the insert import: parseable text becomes
                            // yyyy-MM-dd and unparseable text rolls back everything. An empty cell
                            // overwrites the stored value with an empty string.
                            EtDateStr = Convert.ToDateTime(EtDateStr).ToString("yyyy-MM-dd").Trim();
                        }
                        ddatabase.AddInParameter(dcmd, "EtDate", DbType.String, EtDateStr);
                        string EndPortDateStr = Convert.ToString(row["截港日期"]).Trim();
                        if (!string.IsNullOrEmpty(EndPortDateStr))
                        {
                            EndPortDateStr = Convert.ToDateTime(EndPortDateStr).ToString("yyyy-MM-dd").Trim();
                        }
                        ddatabase.AddInParameter(dcmd, "EndPortDate", DbType.String, EndPortDateStr);
                        ddatabase.AddInParameter(dcmd, "MblNo", DbType.String, Convert.ToString(row["运单号"]));
                        ddatabase.ExecuteNonQuery(dcmd, trans);
                    }
                    // A failure on any row discards the updates already made for earlier rows,
                    // because nothing is committed before this point.
                    trans.Commit();
                    imported = true;
                }
                catch (Exception err)
                {
                    trans.Rollback();
                    imported = false;
                    msg = err.Message;
                }
            }
            return imported;
        }
        #endregion
        #region 订舱委托表头
        /// <summary>
        /// 查询 摘单 信息
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <returns></returns>
        public static List<ValreRelBsHead> GetDataList(string condition, string userid, string usercode, string orgcode, string sort = null)
        {
            // Adds the visibility predicate for the "index" listing to the caller's raw WHERE
            // text. For example, condition "BillNo='A'" and a level-1 user in org ORG1 give
            // "BillNo='A' and  UPPER(OrgCode)='ORG1'". An empty range leaves condition unchanged,
            // and if both are empty the query has no WHERE clause.
            string sqlrang = GetRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(sqlrang))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + sqlrang;
                }
                else
                {
                    condition = sqlrang;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(",LogisticsNo,CustCode,CustName,CustName as CustName_Ref");
            strSql.Append(",CustDate,VoyVeg,");
            // Each _Ref column is a correlated lookup of display text; a missing match gives NULL,
            // which SetData reads back as "".
            strSql.Append("(select VoyName from vMsTruckVoyInfo where VoyCode=tValreRelBsHead.VoyVeg) as VoyVeg_Ref");
            strSql.Append(",EtDate,EndPortDate,MblNo,SalesCode,");
            strSql.Append("(select UserName from vMsTruckUser where UserCode=tValreRelBsHead.SalesCode) as SalesCode_Ref");
            strSql.Append(",SalesName,DispatchCode,");
            strSql.Append("(select UserName from vMsTruckUser where UserCode=tValreRelBsHead.DispatchCode) as DispatchCode_Ref");
            strSql.Append(",DispatchName,SendYardCode,");
            strSql.Append("(select CustName from vMsTruckClient where CustCode=tValreRelBsHead.SendYardCode) as SendYardCode_Ref");
            strSql.Append(",SendYardName,RtnYardCode,RtnYard,DstArea,DetiNation,DetiLinkTel,DetiLinkMan");
            strSql.Append(",Remark,BsType,");
            // The BsType, BillStatus, FeeStatus and FeeOpStatus names come from tSysEnumValue with
            // LangId 0, under enum types 99025, 99026, 99027 and 99035 respectively.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99025 and EnumValueID=tValreRelBsHead.BsType) as BsType_Ref");
            strSql.Append(",BillStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=tValreRelBsHead.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=tValreRelBsHead.FeeStatus) as FeeStatus_Ref");
            // TimeMark is converted to bigint in SQL and read back by SetData as a decimal.
            strSql.Append(",GId, convert(bigint ,TimeMark) as TimeMark");
            strSql.Append(",CustLikeManCode,CustLikeManName,CustTel");
            strSql.Append(",NeadLoadDate,NeedArriveDate,BillRises1");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=tValreRelBsHead.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(",VoyVegSe,GoodsName");
            // pctype is 0 when at least one tValreRelPcHead row (by RefBillNo) or BS_PC_Status row
            // refers to the bill, and 1 when neither does. For example, one match in each table
            // gives 1+1=2, so pctype is 0.
            strSql.Append(",(case when ((select count(*) from tValreRelPcHead where RefBillNo=tValreRelBsHead.BillNo)+(select count(*) from BS_PC_Status where BS_BILLNO=tValreRelBsHead.BillNo))>0 then 0 else 1 end) pctype");//配舱信息
            // TruckNo is computed per bill by the scalar function dbo.f_bs_truckNo.
            strSql.Append(",dbo.f_bs_truckNo(billno) TruckNo"); //车号
            strSql.Append(" from tValreRelBsHead  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }
            // The ORDER BY text comes from DatasetSort.Getsortstring; when it returns nothing,
            // rows are sorted by LrDate with the newest first.
            string str = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(str))
            {
                strSql.Append(" order by " + str);
            }
            else
            {
                strSql.Append(" order by LrDate desc ");
            }
            return SetData(strSql);
        }
        /// <summary>
        /// Maps the header SELECT built by GetDataList; every column read here must be in that
        /// select list.
        /// </summary>
        private static List<ValreRelBsHead> SetData(StringBuilder strSql)
        {
            List<ValreRelBsHead> list = new List<ValreRelBsHead>();
            Database ddatabase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = ddatabase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelBsHead model = new ValreRelBsHead();
                    model.BillNo = Convert.ToString(reader["BillNo"]);
                    // Only LrDate and JzDate are checked for DBNull and keep the model's defaults
                    // when NULL. TimeMark is converted without a check, so the query must return a
                    // non-NULL TimeMark.
                    if (!DBNull.Value.Equals(reader["LrDate"]))
                        model.LrDate = Convert.ToDateTime(reader["LrDate"]);
                    if (!DBNull.Value.Equals(reader["JzDate"]))
                        model.JzDate = Convert.ToDateTime(reader["JzDate"]);
                    model.UserCode = Convert.ToString(reader["UserCode"]);
                    model.UserName = Convert.ToString(reader["UserName"]);
                    model.OrgCode = Convert.ToString(reader["OrgCode"]);
                    model.OrgName = Convert.ToString(reader["OrgName"]);
                    model.LogisticsNo = Convert.ToString(reader["LogisticsNo"]);
                    model.CustCode = Convert.ToString(reader["CustCode"]);
                    model.CustName = Convert.ToString(reader["CustName"]);
                    model.CustName_Ref = Convert.ToString(reader["CustName_Ref"]);
                    model.CustDate = Convert.ToString(reader["CustDate"]);
                    model.VoyVeg = Convert.ToString(reader["VoyVeg"]);
                    model.VoyVeg_Ref = Convert.ToString(reader["VoyVeg_Ref"]);
                    model.EtDate = Convert.ToString(reader["EtDate"]);
                    model.EndPortDate = Convert.ToString(reader["EndPortDate"]);
                    model.MblNo = Convert.ToString(reader["MblNo"]);
                    model.SalesCode = Convert.ToString(reader["SalesCode"]);
                    model.SalesCode_Ref = Convert.ToString(reader["SalesCode_Ref"]);
                    model.SalesName = Convert.ToString(reader["SalesName"]);
                    model.DispatchCode = Convert.ToString(reader["DispatchCode"]);
                    model.DispatchCode_Ref = Convert.ToString(reader["DispatchCode_Ref"]);
                    model.DispatchName = Convert.ToString(reader["DispatchName"]);
                    model.SendYardCode = Convert.ToString(reader["SendYardCode"]);
                    model.SendYardCode_Ref = Convert.ToString(reader["SendYardCode_Ref"]);
                    model.SendYardName = Convert.ToString(reader["SendYardName"]);
                    model.RtnYardCode = Convert.ToString(reader["RtnYardCode"]);
                    model.RtnYard = Convert.ToString(reader["RtnYard"]);
                    model.DstArea = Convert.ToString(reader["DstArea"]);
                    model.DetiNation = Convert.ToString(reader["DetiNation"]);
                    model.DetiLinkTel = Convert.ToString(reader["DetiLinkTel"]);
                    model.DetiLinkMan = Convert.ToString(reader["DetiLinkMan"]);
                    model.Remark = Convert.ToString(reader["Remark"]);
                    model.BsType = Convert.ToString(reader["BsType"]);
                    model.BsType_Ref = Convert.ToString(reader["BsType_Ref"]);
                    model.BillStatus = Convert.ToString(reader["BillStatus"]);
                    model.BillStatus_Ref = Convert.ToString(reader["BillStatus_Ref"]);
                    model.FeeStatus = Convert.ToString(reader["FeeStatus"]);
                    model.FeeStatus_Ref = Convert.ToString(reader["FeeStatus_Ref"]);
                    model.GId = Convert.ToString(reader["GId"]);
                    model.TimeMark = Convert.ToDecimal(reader["TimeMark"]);
                    model.CustLikeManCode = Convert.ToString(reader["CustLikeManCode"]);
                    model.CustLikeManName = Convert.ToString(reader["CustLikeManName"]);
                    model.CustTel = Convert.ToString(reader["CustTel"]);
                    model.NeadLoadDate = Convert.ToString(reader["NeadLoadDate"]);
                    model.NeedArriveDate = Convert.ToString(reader["NeedArriveDate"]);
                    model.BillRises1 = Convert.ToString(reader["BillRises1"]);
                    model.FeeOpStatus = Convert.ToString(reader["FeeOpStatus"]);
                    model.FeeOpStatus_Ref = Convert.ToString(reader["FeeOpStatus_Ref"]);
                    model.VoyVegSe = Convert.ToString(reader["VoyVegSe"]);
                    model.GoodsName = Convert.ToString(reader["GoodsName"]);
                    // Reads the column that the query aliases as pctype.
                    model.PcType = Convert.ToString(reader["PcType"]);
                    model.TruckNo = Convert.ToString(reader["TruckNo"]);
                    list.Add(model);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 按单号查询委托表头
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static ValreRelBsHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            ValreRelBsHead model = null;
            // The bill number is quote-escaped before it goes into the WHERE text, and the
            // caller's visibility range still applies, so a bill outside the user's range counts
            // as not found.
            List<ValreRelBsHead> list = GetDataList(" BillNo='" + SqlStr(billno) + "'", userid, usercode, orgcode, null);
            if (list.Count > 0)
                model = list[0];
            // Callers always get a model; when nothing is found it is a new ValreRelBsHead with
            // default properties, so test BillNo rather than null.
            if (model == null)
            {
                model = new ValreRelBsHead();
            }
            return model;
        }
        #endregion
        #region 箱费明细
        /// <summary>
        /// Returns fee rows with display names joined in for CreditDebit (enum 99020), FeeTypeCode
        /// (vMsTruckFeeType) and FeeStatus (enum 99024). strCondition must not be null because it
        /// is trimmed before the emptiness test; a blank or whitespace-only string returns every
        /// row.
        /// </summary>
        public static List<ValreRelBsFixed> GetBodyList(string strCondition)
        {
            StringBuilder ssb = new StringBuilder();
            ssb.Append("SELECT ");
            ssb.Append("BillNo,SerialNo,CreditDebit,");
            ssb.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=tValreRelBsFixed.CreditDebit) as CreditDebit_Ref");
            ssb.Append(",FeeTypeCode,");
            ssb.Append("(select Name from vMsTruckFeeType where FeeCode=tValreRelBsFixed.FeeTypeCode) as FeeTypeCode_Ref");
            ssb.Append(",FeeTypeName,DistCount,Price,FsTotal,JsTotal,Remark,GId");
            ssb.Append(",FeeStatus,");
            ssb.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=tValreRelBsFixed.FeeStatus) as FeeStatus_Ref");
            ssb.Append(",SubmitDate,Auditoperator,AuditDate,AuditStatus");
            ssb.Append(" from tValreRelBsFixed  ");
            if (strCondition.Trim() != string.Empty)
            {
                ssb.Append(" where " + strCondition);
            }
            return SetBodyData(ssb);
        }

        /// <summary>
        /// Maps the fee SELECT built by GetBodyList; the column names read here must match that
        /// select list.
        /// </summary>
        private static List<ValreRelBsFixed> SetBodyData(StringBuilder strSql)
        {
            List<ValreRelBsFixed> list = new List<ValreRelBsFixed>();
            Database ddatabase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = ddatabase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelBsFixed model = new ValreRelBsFixed();
                    model.BillNo = Convert.ToString(reader["BillNo"]);
                    model.SerialNo = Convert.ToDecimal(reader["SerialNo"]);
                    model.CreditDebit = Convert.ToString(reader["CreditDebit"]);
                    model.CreditDebit_Ref = Convert.ToString(reader["CreditDebit_Ref"]);
                    model.FeeTypeCode = Convert.ToString(reader["FeeTypeCode"]);
                    model.FeeTypeCode_Ref = Convert.ToString(reader["FeeTypeCode_Ref"]);
                    model.FeeTypeName = Convert.ToString(reader["FeeTypeName"]);
                    // DistCount, Price, FsTotal, JsTotal, FeeStatus and AuditStatus are converted
                    // without a DBNull check, so a NULL in any of them throws and aborts the read.
                    model.DistCount = Convert.ToDecimal(reader["DistCount"]);
                    model.Price = Convert.ToDecimal(reader["Price"]);
                    model.FsTotal = Convert.ToDecimal(reader["FsTotal"]);
                    model.JsTotal = Convert.ToDecimal(reader["JsTotal"]);
                    model.Remark = Convert.ToString(reader["Remark"]);
                    model.GId = Convert.ToString(reader["GId"]);
                    model.FeeStatus = Convert.ToDecimal(reader["FeeStatus"]);
                    model.FeeStatus_Ref = Convert.ToString(reader["FeeStatus_Ref"]);
                    // SubmitDate and AuditDate are set only when the column is not NULL, so the
                    // model keeps its default otherwise.
                    if (!DBNull.Value.Equals(reader["SubmitDate"]))
                        model.SubmitDate = Convert.ToDateTime(reader["SubmitDate"]);
                    model.Auditoperator = Convert.ToString(reader["Auditoperator"]);
                    if (!DBNull.Value.Equals(reader["AuditDate"]))
                        model.AuditDate = Convert.ToDateTime(reader["AuditDate"]);
                    model.AuditStatus = Convert.ToDecimal(reader["AuditStatus"]);
                    list.Add(model);
                }
                reader.Close();
            }
            return list;
        }
        #endregion
        #region 扩展功能
        /// <summary>
        /// 通过用户权限设置构造SQL权限条件
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Builds a WHERE fragment from the user's 'modTruckBs' authority row. Level 4 gives
            // "1=2", which matches nothing. For the "index" listing, level 3 allows bills entered
            // or dispatched by usercode, and level 2 allows bills entered or dispatched by users
            // of the same company and department. Level 1, and levels 2 and 3 for any other tb,
            // filter on the organisation code. An empty result means no restriction.
            string SqlRange = "";
            // An empty userid skips the lookup and returns "", so the caller's query is
            // unrestricted; a null userid is not equal to "" and goes on to the lookup.
            if (userid == "")
            {
                return SqlRange;
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckBs' and USERID=@UserId and ISDELETE=0");

            // Both levels default to "4", so a user with no undeleted authority row for
            // 'modTruckBs' sees nothing.
            string visibleRange = "4";
            string operateRange = "4";
            Database ddatabase = DatabaseFactory.CreateDatabase();
            DbCommand cmd = ddatabase.GetSqlStringCommand(strSql.ToString());
            ddatabase.AddInParameter(cmd, "UserId", DbType.String, userid);
            using (IDataReader dr = ddatabase.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    visibleRange = Convert.ToString(dr["VISIBLERANGE"]);
                    operateRange = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first returned row is used; the query has no ORDER BY, so with
                    // several rows the database decides which comes first.
                    break;
                }
                dr.Close();
            }
            // A level text other than "1" to "4", including a NULL read as "", matches no branch
            // and returns "", which means no restriction.
            if (visibleRange == "4")
            { //全都不能看(级别4)
                SqlRange = "1=2";
            }
            else if (visibleRange == "3")
            {
                //录入人，跟单员能查
                if (tb == "index")
                {
                    // For example, usercode "ab'c" yields " (UserCode='ab''c' or
                    // DispatchCode='ab''c')".
                    SqlRange = " (UserCode='" + SqlStr(usercode) + "' or DispatchCode='" + SqlStr(usercode) + "')";
                }
                else
                {
                    SqlRange = " UPPER(OrgCode)='" + SqlStr(orgcode) + "'";
                }
            }
            else if (visibleRange == "2")
            {
                //同部门能看
                if (tb == "index")
                {
                    // The company id and department name come from RangeDA and are quote-escaped
                    // before they are embedded in the subqueries below.
                    RangeDA da = new RangeDA();
                    string CORPID = SqlStr(da.GetCORPID(userid));
                    string DEPTNAME = SqlStr(da.GetDEPTNAME(userid));

                    // Matches bills whose UserCode or DispatchCode is the codename of a user who
                    // is linked to company CORPID and whose department is DEPTNAME; both
                    // conditions must hold for the same user.
                    SqlRange = " (UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CORPID + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DEPTNAME + "')) " +
                        "or DispatchCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + CORPID + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + DEPTNAME + "')))";
                }
                else
                {
                    SqlRange = " UPPER(OrgCode)='" + SqlStr(orgcode) + "'";
                }
            }
            else if (visibleRange == "1")
            {
                //自己单位能看
                SqlRange = " UPPER(OrgCode)='" + SqlStr(orgcode) + "'";
            }
            return SqlRange;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into "". For example, "O'K" becomes "O''K".
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 没有状态为1、2、6的相关费用时返回true
        /// </summary>
        /// <returns></returns>
        internal static bool GetBsIsPrint(string billno, string Gid)
        {
            // Returns true when no ch_fee row with FeeStatus 1, 2 or 6 is linked to the bill. A
            // fee is linked either through a vValreRelPcHeadPrint row whose Gid equals the fee's
            // BsNo and whose RefBillNo is billno, or directly when the fee's BsNo equals Gid.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT count(B.Gid) as RecCount ");
            // AND binds tighter than OR in the condition, and the LEFT JOIN keeps fees with no
            // print-view match, so the direct "B.bsno=@Gid" branch still counts them.
            strSql.Append("  from ch_fee B left join vValreRelPcHeadPrint A  on A.Gid=B.BsNo where ");
            strSql.Append(" B.FeeStatus in (1,2,6) and (A.Gid=B.BsNo and A.RefBillNo=@BillNo or B.bsno=@Gid)");
            int reccount = 0;
            Database ddatabase = DatabaseFactory.CreateDatabase();
            DbCommand cmd = ddatabase.GetSqlStringCommand(strSql.ToString());
            ddatabase.AddInParameter(cmd, "BillNo", DbType.String, billno);
            ddatabase.AddInParameter(cmd, "Gid", DbType.String, Gid);
            using (IDataReader dr = ddatabase.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    // COUNT always returns exactly one row; Convert.ToInt16 throws
                    // OverflowException if the count is above 32767.
                    reccount = Convert.ToInt16(dr["RecCount"]);
                }
                dr.Close();
            }
            if (reccount == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
