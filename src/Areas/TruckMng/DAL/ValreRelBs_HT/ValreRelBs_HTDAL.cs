/*
 * Reads and writes truck consignment bills through Enterprise Library's Database using SQL text:
 * head rows in tValreRelBsHead, container rows in tValreRelBsCtn and fee rows in tValreRelBsFixed.
 * GetDataList builds the head query, joins the caller's condition to a visibility filter from
 * GetRangDAStr, and SetData maps each reader row to a model; GetHeadDataByBillNo narrows that to
 * one bill. ImportExcelData turns each spreadsheet row into a new head plus one container row per
 * container/seal pair inside a single transaction, then reloads the new heads.
 * ImportExcelUpdateData updates existing heads matched by waybill number. Condition strings from
 * callers go into the SQL as given, while values built here pass through SqlQuote or command
 * parameters.
 */
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.TruckMng.Comm.Cookie;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelBs_HT
{
    /// <summary>
    /// Every member is static and each call gets its own Database from DatabaseFactory's default
    /// configuration, so the methods share no in-memory state and can be called in any order.
    /// </summary>
    public class ValreRelBs_HTDAL
    {
        /// <summary>
        /// 获取集装箱列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ValreRelBsCtn> GetCtnBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,ContainerType,");
            // The correlated subquery gives the container type's display text; when no vMsTruckCtn
            // row matches it yields NULL, which SetCtnBodyData turns into an empty string.
            strSql.Append("(select CodeAndName from vMsTruckCtn where CtnCode=tValreRelBsCtn.ContainerType) as ContainerType_Ref");
            strSql.Append(",ContainerQty,ContainerNo,SealNo");
            strSql.Append(" from tValreRelBsCtn  ");
            // The condition is appended after WHERE exactly as passed, so it must be a complete
            // SQL predicate with any literals already quoted; null or empty returns every
            // container row.
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetCtnBodyData(strSql);
        }

        /// <summary>
        /// Runs the built SQL and maps each row to a ValreRelBsCtn in reader order, so the list is
        /// empty when nothing matches.
        /// </summary>
        private static List<ValreRelBsCtn> SetCtnBodyData(StringBuilder strSql)
        {
            List<ValreRelBsCtn> TbList = new List<ValreRelBsCtn>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelBsCtn model = new ValreRelBsCtn();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    // Convert.ToDecimal throws on DBNull, so SerialNo and ContainerQty must be
                    // non-null in every row, while the string columns turn NULL into an empty
                    // string.
                    model.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    model.ContainerType = Convert.ToString(dr["ContainerType"]);
                    model.ContainerType_Ref = Convert.ToString(dr["ContainerType_Ref"]);
                    model.ContainerQty = Convert.ToDecimal(dr["ContainerQty"]);
                    model.ContainerNo = Convert.ToString(dr["ContainerNo"]);
                    model.SealNo = Convert.ToString(dr["SealNo"]);
                    TbList.Add(model);
                }
                dr.Close();
            }
            return TbList;
        }

        /// <summary>
        /// Maps a type name from the spreadsheet to its EnumValueID under enum type 99025 with a
        /// parameterised query; "top 1" means at most one row is read, and no match leaves the
        /// result as an empty string.
        /// </summary>
        private static string GetBsType(string BsTypeName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select top 1 EnumValueID,EnumValueName ");
            strSql.Append(" from tSysEnumValue ");
            strSql.Append(" where EnumTypeID=99025 and EnumValueName=@EnumValueName");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "EnumValueName", DbType.String, BsTypeName);
            var BsType = "";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    BsType = Convert.ToString(dr["EnumValueID"]);
                }
                dr.Close();
            }

            return BsType;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal, e.g. a'b becomes
        /// a''b; null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #region 委托单导入
        /// <summary>
        /// Creates one bill head per spreadsheet row with a non-empty client name. Returns true and
        /// fills headList only after the commit; on any exception, including a missing column or an
        /// unparseable date, every insert is rolled back, the result is false and msg holds the
        /// exception message. A null table throws before any connection is opened.
        /// </summary>
        public static bool ImportExcelData(HttpRequestBase request,DataTable table, out string msg,out List<ValreRelBsHead> headList)
        {
            bool blnOk = false;
            msg = "";
            headList = new List<ValreRelBsHead>();
            if (table == null)
                throw new ArgumentNullException("table");
            // Bill numbers are collected here so the committed heads can be read back once the
            // transaction has closed.
            List<string> billList = new List<string>();//存储已生成的委托单编号

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Only commands run with tran belong to this transaction; the client lookup and
                // GetBsType run through other calls that do not pass tran.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // Cookie values are read once and stamped on every head created by this
                    // import.
                    string OrgCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(request);    
                    string usercode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(request);
                    string user_name = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(request);  
                 
                    foreach (DataRow dr in table.Rows)
                    {
                        // A DBNull cell converts to an empty string, so a blank client name and a
                        // missing value are treated alike.
                        var CustName = Convert.ToString(dr["委托单位"]);//客户载体名称
                        // Rows whose client name is empty are skipped entirely: no bill number,
                        // head or containers are created for them.
                        if (CustName != "")
                        {
                            #region 生成单号
                            string billno = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetBillNo("0112");
                            billList.Add(billno);
                            // GId is "TMSBS" followed by 32 uppercase hex digits; the container
                            // rows below store this GId, not billno, in their BillNo column, which
                            // is how they link to the head.
                            var gid ="TMSBS"+ Guid.NewGuid().ToString("N").ToUpper();

                            DbCommand custCmd = db.GetSqlStringCommand("select CustCode from vMsTruckClient where CustName=@CustName");
                            db.AddInParameter(custCmd, "CustName", DbType.String, CustName);
                            // ExecuteScalar returns the first column of the first row, so when
                            // several clients share the name the first returned code is used.
                            var objCust=db.ExecuteScalar(custCmd);
                            var custCode = Convert.ToString(objCust);
                            if (string.IsNullOrEmpty(custCode)) 
                            {
                                // An unknown client name does not fail the import; the head is
                                // stored with client code "*" and the spreadsheet name.
                                custCode = "*";//未查询到对应客户则默认设置为 *
                            }
                            
                            DbCommand headCmd = db.GetSqlStringCommand(@"insert into tValreRelBsHead (BillNo,GId,OrgCode,UserCode,UserName,LrDate,CustDate,CustCode,CustName,VoyVeg,MblNo,
                                                                            DetiNation,DstArea,DetiLinkMan,DetiLinkTel,Remark,GoodsName,BsType)
                                                                     values(@BillNo,@Gid,@OrgCode,@UserCode,@UserName,@LrDate,@CustDate,@CustCode,@CustName,@VoyVeg,@MblNo,
                                                                            @DetiNation,@DstArea,@DetiLinkMan,@DetiLinkTel,@Remark,@GoodsName,@BsType)");

                            db.AddInParameter(headCmd, "BillNo", DbType.String, billno);
                            db.AddInParameter(headCmd, "GId", DbType.String, gid);
                            db.AddInParameter(headCmd, "OrgCode", DbType.String, OrgCode);
                            db.AddInParameter(headCmd, "UserCode", DbType.String, usercode);
                            db.AddInParameter(headCmd, "UserName", DbType.String, user_name);
                            db.AddInParameter(headCmd, "LrDate", DbType.Date, DateTime.Now);     
                            // Dates are parsed with the current culture and stored as yyyy-MM-dd
                            // text; a blank cell stays empty, and a value that does not parse
                            // throws FormatException and rolls back the whole import.
                            var CustDate = Convert.ToString(dr["委托日期"]).Trim();
                            if (!string.IsNullOrEmpty(CustDate)) 
                            {
                                CustDate = Convert.ToDateTime(CustDate).ToString("yyyy-MM-dd").Trim();
                            }
                            db.AddInParameter(headCmd, "CustDate", DbType.String, CustDate);
                            db.AddInParameter(headCmd, "CustCode", DbType.String, custCode);
                            db.AddInParameter(headCmd, "CustName", DbType.String, CustName);
                            db.AddInParameter(headCmd, "VoyVeg", DbType.String, Convert.ToString(dr["船名/航次"]));
                            db.AddInParameter(headCmd, "MblNo", DbType.String, Convert.ToString(dr["运单号"]));
                            db.AddInParameter(headCmd, "DetiNation", DbType.String, Convert.ToString(dr["送货地"]));
                            db.AddInParameter(headCmd, "DstArea", DbType.String, Convert.ToString(dr["目的地"]));
                            db.AddInParameter(headCmd, "DetiLinkMan", DbType.String, Convert.ToString(dr["联系人"]));
                            db.AddInParameter(headCmd, "DetiLinkTel", DbType.String, Convert.ToString(dr["电话"]));
                            db.AddInParameter(headCmd, "Remark", DbType.String, Convert.ToString(dr["备注"])); 
                            db.AddInParameter(headCmd, "GoodsName", DbType.String, Convert.ToString(dr["货名"])); 
                            // An unknown type name gives an empty BsType rather than an error.
                            db.AddInParameter(headCmd, "BsType", DbType.String, GetBsType(Convert.ToString(dr["类型"])));                                                     
                            db.ExecuteNonQuery(headCmd, tran);
                            #endregion

                            #region 明细处理
                            //箱号/封号
                            var NoStr = Convert.ToString(dr["箱号/封号"]).Trim();
                            // Cells hold space-separated entries of the form container/seal, e.g.
                            // "AAAA1/S1 BBBB2" gives two container rows, the first with seal S1
                            // and the second with an empty seal. A blank cell still yields one
                            // entry, so one container row with an empty number is written, and
                            // doubled spaces add empty entries the same way.
                            var ContNos = NoStr.Split(' ');
                            // SerialNo restarts at 1 for each bill and rises by one per container,
                            // so a bill's containers are numbered 1, 2, 3 and so on.
                            var KML = 1;
                            var cntCode = Convert.ToString(dr["箱型"]);//箱型
                            foreach (var acontNo in ContNos)
                            {
                                // Only the first two slash-separated parts are used; any further
                                // parts are ignored.
                                var cno = acontNo.Split('/');//0 箱号   1 封号
                                DbCommand ctnCmd = db.GetSqlStringCommand(@"insert into tValreRelBsCtn (BillNo,SerialNo,ContainerType,ContainerQty,ContainerNo,SealNo)
                                                                     values(@BillNo,@SerialNo,@ContainerType,@ContainerQty,@ContainerNo,@SealNo)");
                                db.AddInParameter(ctnCmd, "BillNo", DbType.String, gid);
                                db.AddInParameter(ctnCmd, "SerialNo", DbType.Decimal, KML);
                                db.AddInParameter(ctnCmd, "ContainerType", DbType.String, cntCode);
                                // Each container row represents one container, so quantity is
                                // always 1.
                                db.AddInParameter(ctnCmd, "ContainerQty", DbType.Decimal, 1);
                                db.AddInParameter(ctnCmd, "ContainerNo", DbType.String, cno[0]);
                                db.AddInParameter(ctnCmd, "SealNo", DbType.String, cno.Length > 1 ? cno[1] : "");            
                                db.ExecuteNonQuery(ctnCmd, tran);
                                KML = KML + 1;
                            }
                            #endregion
                        }
                    }
                    // The commit happens only after every row and container has been inserted;
                    // nothing is visible to other connections before this point.
                    tran.Commit();
                    foreach (var aBillNo in billList)
                    {
                        var billno = aBillNo;
                        // The userid argument is empty, so GetRangDAStr adds no visibility filter
                        // and every committed bill is found; a bill that cannot be read back
                        // appears as an empty model.
                        var headInfo = GetHeadDataByBillNo(billno, "", CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(request), CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(request));
                        headList.Add(headInfo);
                    }
                    blnOk = true;
                }
                catch (Exception ex)
                {
                    // Rollback undoes all head and container inserts of this call; the exception
                    // is not rethrown, so callers learn of it only through the return value and
                    // msg.
                    tran.Rollback();
                    blnOk = false;
                    msg = ex.Message;
                }
            }
            return blnOk;
        }
        #endregion

        #region 委托单更新导入
        /// <summary>
        /// Updates the second voyage, arrival date and closing date of every head whose MblNo
        /// equals the row's waybill number, all in one transaction. A waybill that matches no head
        /// is not an error, and one that matches several heads updates them all. Blank date cells
        /// write empty strings, and any failure rolls back every row and returns false with the
        /// message in msg.
        /// </summary>
        public static bool ImportExcelUpdateData(HttpRequestBase request, DataTable table, out string msg, out List<ValreRelBsHead> headList)
        {
            bool blnOk = false;
            msg = "";
            headList = new List<ValreRelBsHead>();
            if (table == null)
                throw new ArgumentNullException("table");
            List<string> billList = new List<string>();//存储已生成的委托单编号

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    string OrgCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(request);
                    string usercode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(request);
                    string user_name = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(request);

                    foreach (DataRow dr in table.Rows)
                    {
                        // A new command is built for each row, so parameters from one row never
                        // carry over to the next.
                        DbCommand headCmd = db.GetSqlStringCommand(@"update tValreRelBsHead set VoyVegSe=@VoyVegSe,EtDate=@EtDate,EndPortDate=@EndPortDate where MblNo=@MblNo");
                        db.AddInParameter(headCmd, "VoyVegSe", DbType.String, Convert.ToString(dr["二程船名航次"]));
                        var EtDate = Convert.ToString(dr["到港日期"]).Trim();
                        if (!string.IsNullOrEmpty(EtDate))
                        {
                            EtDate = Convert.ToDateTime(EtDate).ToString("yyyy-MM-dd").Trim();
                        }
                        db.AddInParameter(headCmd, "EtDate", DbType.String, EtDate);
                        var EndPortDate = Convert.ToString(dr["截港日期"]).Trim();
                        if (!string.IsNullOrEmpty(EndPortDate))
                        {
                            EndPortDate = Convert.ToDateTime(EndPortDate).ToString("yyyy-MM-dd").Trim();
                        }
                        db.AddInParameter(headCmd, "EndPortDate", DbType.String, EndPortDate);
                        db.AddInParameter(headCmd, "MblNo", DbType.String, Convert.ToString(dr["运单号"]));   
                        db.ExecuteNonQuery(headCmd, tran);
                    }
                    tran.Commit();
                    blnOk = true;
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    blnOk = false;
                    msg = ex.Message;
                }
            }
            return blnOk;
        }
        #endregion


        /// <summary>
        /// 取委托单列表list
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static List<ValreRelBsHead> GetDataList(string condition, string userid, string usercode, string orgcode, string sort = null)
        {
            // Builds the visibility filter for the list page; an empty result means no
            // restriction.
            string condition1 = GetRangDAStr("index", userid, usercode, orgcode);
            if (!String.IsNullOrEmpty(condition1))
            {
                if (!String.IsNullOrEmpty(condition))
                {
                    // The two parts are joined with AND, e.g. "CustCode='C1'" and "
                    // UPPER(OrgCode)='A'" become "CustCode='C1' and  UPPER(OrgCode)='A'"; a caller
                    // condition with a top-level OR needs its own parentheses, since AND binds
                    // tighter.
                    condition = condition + " and " + condition1;
                }
                else
                {
                    condition = condition1;
                }
            }
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,JzDate,UserCode,UserName,OrgCode,OrgName");
            strSql.Append(",LogisticsNo,CustCode,CustName,CustName as CustName_Ref");
            strSql.Append(",CustDate,VoyVeg,");
            strSql.Append("(select VoyName from vMsTruckVoyInfo where VoyCode=tValreRelBsHead.VoyVeg) as VoyVeg_Ref");
            strSql.Append(",EtDate,EndPortDate,MblNo,SalesCode,");
            strSql.Append("(select UserName from vMsTruckUser where UserCode=tValreRelBsHead.SalesCode) as SalesCode_Ref");
            strSql.Append(",SalesName,DispatchCode,");
            strSql.Append("(select UserName from vMsTruckUser where UserCode=tValreRelBsHead.DispatchCode) as DispatchCode_Ref");
            strSql.Append(",DispatchName,SendYardCode,");
            strSql.Append("(select CustName from vMsTruckClient where CustCode=tValreRelBsHead.SendYardCode) as SendYardCode_Ref");
            strSql.Append(",SendYardName,RtnYardCode,RtnYard,DstArea,DetiNation,DetiLinkTel,DetiLinkMan");
            strSql.Append(",Remark,BsType,");
            // These subqueries turn stored codes into display names for language 0; a code with no
            // enum row yields NULL and ends up as an empty string in the model.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99025 and EnumValueID=tValreRelBsHead.BsType) as BsType_Ref");
            strSql.Append(",BillStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=tValreRelBsHead.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=tValreRelBsHead.FeeStatus) as FeeStatus_Ref");
            // TimeMark is cast to bigint so the reader returns a number that SetData can convert
            // to decimal.
            strSql.Append(",GId, convert(bigint ,TimeMark) as TimeMark");
            strSql.Append(",CustLikeManCode,CustLikeManName,CustTel");
            strSql.Append(",NeadLoadDate,NeedArriveDate,BillRises1");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=tValreRelBsHead.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(",VoyVegSe,GoodsName");
            strSql.Append(" from tValreRelBsHead  ");
            if (!String.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }
            // When DatasetSort gives no sort text the list defaults to newest entry date first.
            string strsort = DatasetSort.Getsortstring(sort);
            if (!String.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by LrDate desc ");
            }
            return SetData(strSql);
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ValreRelBsHead> SetData(StringBuilder strSql)
        {
            List<ValreRelBsHead> TbList = new List<ValreRelBsHead>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelBsHead model = new ValreRelBsHead();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    if (dr["LrDate"] != DBNull.Value)
                        model.LrDate = Convert.ToDateTime(dr["LrDate"]);
                    if (dr["JzDate"] != DBNull.Value)
                        model.JzDate = Convert.ToDateTime(dr["JzDate"]);
                    model.UserCode = Convert.ToString(dr["UserCode"]);
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.OrgName = Convert.ToString(dr["OrgName"]);
                    model.LogisticsNo = Convert.ToString(dr["LogisticsNo"]);
                    model.CustCode = Convert.ToString(dr["CustCode"]);
                    model.CustName = Convert.ToString(dr["CustName"]);
                    model.CustName_Ref = Convert.ToString(dr["CustName_Ref"]);
                    model.CustDate = Convert.ToString(dr["CustDate"]);
                    model.VoyVeg = Convert.ToString(dr["VoyVeg"]);
                    model.VoyVeg_Ref = Convert.ToString(dr["VoyVeg_Ref"]);
                    model.EtDate = Convert.ToString(dr["EtDate"]);
                    model.EndPortDate = Convert.ToString(dr["EndPortDate"]);
                    model.MblNo = Convert.ToString(dr["MblNo"]);
                    model.SalesCode = Convert.ToString(dr["SalesCode"]);
                    model.SalesCode_Ref = Convert.ToString(dr["SalesCode_Ref"]);
                    model.SalesName = Convert.ToString(dr["SalesName"]);
                    model.DispatchCode = Convert.ToString(dr["DispatchCode"]);
                    model.DispatchCode_Ref = Convert.ToString(dr["DispatchCode_Ref"]);
                    model.DispatchName = Convert.ToString(dr["DispatchName"]);
                    model.SendYardCode = Convert.ToString(dr["SendYardCode"]);
                    model.SendYardCode_Ref = Convert.ToString(dr["SendYardCode_Ref"]);
                    model.SendYardName = Convert.ToString(dr["SendYardName"]);
                    model.RtnYardCode = Convert.ToString(dr["RtnYardCode"]);
                    model.RtnYard = Convert.ToString(dr["RtnYard"]);
                    model.DstArea = Convert.ToString(dr["DstArea"]);
                    model.DetiNation = Convert.ToString(dr["DetiNation"]);
                    model.DetiLinkTel = Convert.ToString(dr["DetiLinkTel"]);
                    model.DetiLinkMan = Convert.ToString(dr["DetiLinkMan"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    model.BsType = Convert.ToString(dr["BsType"]);
                    model.BsType_Ref = Convert.ToString(dr["BsType_Ref"]);
                    model.BillStatus = Convert.ToString(dr["BillStatus"]);
                    model.BillStatus_Ref = Convert.ToString(dr["BillStatus_Ref"]);
                    model.FeeStatus = Convert.ToString(dr["FeeStatus"]);
                    model.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    model.GId = Convert.ToString(dr["GId"]);
                    model.TimeMark = Convert.ToDecimal(dr["TimeMark"]);
                    model.CustLikeManCode = Convert.ToString(dr["CustLikeManCode"]);
                    model.CustLikeManName = Convert.ToString(dr["CustLikeManName"]);
                    model.CustTel = Convert.ToString(dr["CustTel"]);
                    model.NeadLoadDate = Convert.ToString(dr["NeadLoadDate"]);
                    model.NeedArriveDate = Convert.ToString(dr["NeedArriveDate"]);
                    model.BillRises1 = Convert.ToString(dr["BillRises1"]);
                    model.FeeOpStatus = Convert.ToString(dr["FeeOpStatus"]);
                    model.FeeOpStatus_Ref = Convert.ToString(dr["FeeOpStatus_Ref"]);
                    model.VoyVegSe = Convert.ToString(dr["VoyVegSe"]);
                    model.GoodsName = Convert.ToString(dr["GoodsName"]);
                    TbList.Add(model);
                }
                dr.Close();
            }
            return TbList;
        }
        /// <summary>
        /// 根据订单号，获取主表对象
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static ValreRelBsHead GetHeadDataByBillNo(string billno,string userid,string usercode,string orgcode)
        {
            ValreRelBsHead mModel = null;
            // The bill number is quoted before it is embedded, and the caller's visibility filter
            // still applies, so a bill outside the user's range is not returned.
            List<ValreRelBsHead> hList = GetDataList(" BillNo='" + SqlQuote(billno) + "'",userid, usercode, orgcode);
            if (hList.Count > 0)
                mModel = hList[0];
            // Never returns null: a missing or hidden bill gives a new, empty ValreRelBsHead, so
            // callers must check its fields to know whether a bill was found.
            if (mModel == null)
            {
                mModel = new ValreRelBsHead();
            }
            return mModel;
        }
        /// <summary>
        /// 取明细列表list
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ValreRelBsFixed> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,CreditDebit,");
            // Credit/debit and fee status codes are turned into display names from enum types
            // 99020 and 99024 for language 0.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=tValreRelBsFixed.CreditDebit) as CreditDebit_Ref");
            strSql.Append(",FeeTypeCode,");
            strSql.Append("(select Name from vMsTruckFeeType where FeeCode=tValreRelBsFixed.FeeTypeCode) as FeeTypeCode_Ref");
            strSql.Append(",FeeTypeName,DistCount,Price,FsTotal,JsTotal,Remark,GId");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=tValreRelBsFixed.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",SubmitDate,Auditoperator,AuditDate,AuditStatus");
            strSql.Append(" from tValreRelBsFixed  ");
            // Unlike GetCtnBodyList, a null condition throws NullReferenceException here; an empty
            // or whitespace-only condition returns all fee rows.
            if (strCondition.Trim() != String.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetBodyData(strSql);
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ValreRelBsFixed> SetBodyData(StringBuilder strSql)
        {
            List<ValreRelBsFixed> TbList = new List<ValreRelBsFixed>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelBsFixed model = new ValreRelBsFixed();
                    model.BillNo = Convert.ToString(dr["BillNo"]);
                    model.SerialNo = Convert.ToDecimal(dr["SerialNo"]);
                    model.CreditDebit = Convert.ToString(dr["CreditDebit"]);
                    model.CreditDebit_Ref = Convert.ToString(dr["CreditDebit_Ref"]);
                    model.FeeTypeCode = Convert.ToString(dr["FeeTypeCode"]);
                    model.FeeTypeCode_Ref = Convert.ToString(dr["FeeTypeCode_Ref"]);
                    model.FeeTypeName = Convert.ToString(dr["FeeTypeName"]);
                    model.DistCount = Convert.ToDecimal(dr["DistCount"]);
                    model.Price = Convert.ToDecimal(dr["Price"]);
                    model.FsTotal = Convert.ToDecimal(dr["FsTotal"]);
                    model.JsTotal = Convert.ToDecimal(dr["JsTotal"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    model.GId = Convert.ToString(dr["GId"]);
                    model.FeeStatus = Convert.ToDecimal(dr["FeeStatus"]);
                    model.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    if (dr["SubmitDate"] != DBNull.Value)
                        model.SubmitDate = Convert.ToDateTime(dr["SubmitDate"]);
                    model.Auditoperator = Convert.ToString(dr["Auditoperator"]);
                    if (dr["AuditDate"] != DBNull.Value)
                        model.AuditDate = Convert.ToDateTime(dr["AuditDate"]);
                    model.AuditStatus = Convert.ToDecimal(dr["AuditStatus"]);
                    TbList.Add(model);
                }
                dr.Close();
            }
            return TbList;
        }

        /// <summary>
        /// 通过用户编号得到权限范围的SQL
        /// </summary>
        /// <param name="tb">操作对象</param>
        /// <param name="userid">用户ID</param>
        /// <returns>string</returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Returns a WHERE fragment that limits heads to what the user may see, from the first
            // modTruckBs authority row for the user. An empty userid returns "" and so no
            // restriction. With no authority row the range stays "4", which gives "1=2" and
            // matches nothing. Any range value other than 1 to 4 also returns "".
            string rstr = "";
            #region 授权
            if (userid == "") return rstr;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckBs' and USERID=@UserId and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "UserId", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first matching authority row is used.
                    break;
                }
                dr.Close();
            }
            if (VISIBLERANGE == "4")
            {
                rstr= "1=2";
            }
            else if (VISIBLERANGE == "3")
            {
                if (tb == "index")
                {
                    // On the list page, range 3 shows bills the user entered or is set to
                    // dispatch.
                    rstr = " (UserCode='" + SqlQuote(usercode) + "' or DispatchCode='" + SqlQuote(usercode) + "')";
                }
                else
                {
                    // Elsewhere, range 3 limits bills to the organisation; only the column is
                    // upper-cased, so orgcode is compared exactly as passed.
                    rstr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "2")
            {
                if (tb == "index")
                {
                    // Range 2 on the list page shows bills entered or dispatched by any user in
                    // the same company and department, as returned by RangeDA for this userid.
                    var sb = new CalbeRo.EntityDA.RangeDA();
                    var cor = SqlQuote(sb.GetCORPID(userid));
                    var dep = SqlQuote(sb.GetDEPTNAME(userid));

                    rstr = " (UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + cor +
                      "') and GID in (select userid from user_baseinfo where DEPTNAME='" + dep + "')) "
                    + "or DispatchCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + cor +
                      "') and GID in (select userid from user_baseinfo where DEPTNAME='" + dep + "')))";
                }
                else
                {
                    rstr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "1")
            {
                // Range 1 limits bills to the caller's organisation on every page.
                rstr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }
            return rstr;
            #endregion
        }

        /// <summary>
        /// 该委托单是否存在配车单号
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        internal static bool GetBsIsPrint(string billno, string Gid)
        {
            // Counts ch_fee rows with FeeStatus 1, 2 or 6 that belong to this bill, either
            // directly through bsno equal to Gid or through a vValreRelPcHeadPrint row whose
            // RefBillNo is billno. Returns true only when that count is zero. Null arguments are
            // sent as empty strings.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT count(B.Gid) as RecCount ");
            strSql.Append("  from ch_fee B left join vValreRelPcHeadPrint A  on A.Gid=B.BsNo where ");
            // The join condition is repeated in WHERE beside the direct Gid match, so a fee row
            // counts if either link holds.
            strSql.Append(" B.FeeStatus in (1,2,6) and ((A.Gid=B.BsNo and A.RefBillNo=@RefBillNo) or B.bsno=@BsNo)");

            var cnt = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "RefBillNo", DbType.String, billno ?? "");
            db.AddInParameter(cmd, "BsNo", DbType.String, Gid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    // The count is read as Int16, so a count above 32767 throws OverflowException.
                    cnt = Convert.ToInt16(dr["RecCount"]);
                  
                }
                dr.Close();
            }
            if (cnt == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
