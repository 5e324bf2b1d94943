/*
 * Imports spreadsheet rows into transport records and maintains freight prices, settlement amounts
 * and status on tmswl_HH_ZY rows. Both ImportExcelData overloads use one open connection and walk
 * the DataTable row by row. A row is dropped when its truck (and, in the second overload, its
 * driver) is not found; otherwise a lookup decides insert or update, and the row is written and
 * committed in its own transaction. Each overload then loads a ValreRel_IxridexMain header through
 * ValreRel_IxridexMainController.GetData for every key it touched. SetSettlement spreads one
 * amount across records in expdate order by calling DoSettlement once per record, and BuildInList
 * turns comma-separated lists into numbered SqlParameters for SetSettlement and Submit.
 */
using HcUtility.Comm;
using WebSqlHelper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using CalbeRo.Areas.TruckMng.Models.ValreRelPc;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.TruckMng.Controllers;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRel_Ixridex
{
    public class ValreRel_IxridexDAL
    {
        /// <summary>
        /// Marks whether an imported row is written with an INSERT or an UPDATE; each import
        /// decides this from a lookup query before writing, and CheckRow decides it from a count.
        /// </summary>
        public enum RowState : uint
        {
            Insert = 0,
            Update = 1,
            None = 2
        }

        /// <summary>
        /// Imports shipment rows into tValreRel_HH_ZY, keyed by contract number. Each data row is
        /// checked against tValreRelTruck, classified by an existence lookup on ContractNo, then
        /// inserted or updated and committed on its own. The result is true when the loop and the
        /// header fetch finish, and false with msg set when any exception is caught. Rows committed
        /// before a failure stay in the database, and InsertCount and UpdateCount count only those
        /// rows.
        /// </summary>
        public static bool ImportExcelData(HttpRequestBase request, System.Data.DataTable table, out string msg,string ACCDATE,out int InsertCount,out int UpdateCount,out string UnKnowenTruckNo, out List<ValreRel_IxridexMain> headList)
        {
            bool result = false;
            msg = "";
            headList = new List<ValreRel_IxridexMain>();

            #region *** 检查参数 ***
            // A null table throws instead of returning false, so callers get an exception rather
            // than a message for this case.
            if (table == null)
                throw new ArgumentNullException("table");
            #endregion

            List<string> strList = new List<string>();

            // CreateDatabase with no name uses the default configured database; its
            // ConnectionString is reused below for the SqlHelper existence lookup.
            Database dbOleDb = DatabaseFactory.CreateDatabase();
            InsertCount = 0;
            UpdateCount = 0;
            UnKnowenTruckNo = "";
            // This connection is opened once and shared by every per-row transaction in the loop;
            // the using block closes it on both success and failure.
            using (DbConnection dbConnection = dbOleDb.CreateConnection())
            {
                dbConnection.Open();
                try
                {
                    // OrgCode is written into each inserted row, so the request must carry the
                    // organisation cookie.
                    string OrgCode = CookieConfig.GetCookie_OrgCode(request);
                    string UserCode = CookieConfig.GetCookie_UserCode(request);
                    string UserName = CookieConfig.GetCookie_UserName(request);

                    // i starts at -1 so that the first row gets index 0 after the increment; rows
                    // 0 and 1 of the table are skipped.
                    int i = -1;
                    string BilldDate = "";
                    foreach (DataRow row in table.Rows)
                    {
                        i++;
                        if (i < 2)
                            continue;
                        // An empty 指令开票日期 cell keeps the date from an earlier row. If rows 2 and 3
                        // have a date and an empty cell, row 3 reuses row 2's date, so a row's
                        // date depends on the rows above it.
                        string Day = Convert.ToString(row["指令开票日期"]);
                        if (Day != "")
                            BilldDate = Day;
                        // Hyphens and surrounding spaces are removed before the truck lookup, so
                        // "AB-12 " is searched as "AB12". A blank result skips the row without
                        // recording it as unknown.
                        string TruckNo = Convert.ToString(row["承运车辆"]);
                        TruckNo = TruckNo.Replace("-", "");
                        TruckNo = TruckNo.Trim();
                        if (TruckNo.Trim() == "")
                            continue;

                        #region 判断车号是否存在
                        {
                            // When ExecuteScalar finds no row it returns null, and
                            // Convert.ToString turns that into an empty string. An empty or null
                            // result marks the truck as unknown.
                            DbCommand truckCmd = dbOleDb.GetSqlStringCommand("select TruckNo from tValreRelTruck where TruckNo=@TruckNo");
                            dbOleDb.AddInParameter(truckCmd, "TruckNo", DbType.String, TruckNo);
                            string Value = Convert.ToString(dbOleDb.ExecuteScalar(truckCmd));
                            if (string.IsNullOrEmpty(Value))
                            {
                                // Unknown trucks build up into one message: the fixed prefix, then
                                // the plates joined by "/". For two missing plates X1 and X2 the
                                // result is the prefix followed by "X1/X2". The row is skipped and
                                // no transaction is started for it.
                                if (UnKnowenTruckNo == "")
                                    UnKnowenTruckNo = "有如下车号在系统中不存在，请添加后重新导入：" + TruckNo;
                                else
                                    UnKnowenTruckNo = UnKnowenTruckNo + "/" + TruckNo;
                                continue;
                            }
                        }
                        #endregion

                        // The transaction starts only after the truck check passes, so a skipped
                        // row never opens one.
                        DbTransaction dbTransaction = dbConnection.BeginTransaction();

                        string Destination = Convert.ToString(row["客户名称"]);
                        string ContractNo = Convert.ToString(row["合同号"]);

                        string XY = Convert.ToString(row["合同数量(万支)"]);

                        double dTons = Convert.ToDouble(XY) / 50;//吨
                        string Tons = Convert.ToString(dTons);
                        ValreRel_IxridexDAL.RowState TempState = ValreRel_IxridexDAL.RowState.Insert;

                        // This lookup uses SqlHelper with the connection string, outside
                        // dbTransaction. ExecuteScalar returns the first column of the first
                        // matching row, or null when no row matches, and null means Insert.
                        string TempSql = "select * from tValreRel_HH_ZY where ContractNo = @ContractNo";

                        object obj = SqlHelper.ExecuteScalar(dbOleDb.ConnectionString, CommandType.Text, TempSql, new SqlParameter[] { new SqlParameter("@ContractNo", ContractNo) });

                        if (obj == null)
                        {
                            TempState = ValreRel_IxridexDAL.RowState.Insert;
                        }
                        else
                        {
                            TempState = ValreRel_IxridexDAL.RowState.Update;
                        }

                        if (TempState == ValreRel_IxridexDAL.RowState.Insert)
                        {
                            // Every written contract number is recorded for the header fetch after
                            // the loop. A contract that appears twice in the sheet is recorded
                            // twice and yields two header entries.
                            strList.Add(ContractNo);
                            // The key is the "JYHH_ZY" prefix followed by 32 uppercase hex digits,
                            // because the "N" GUID format has no hyphens.
                            string GID = "JYHH_ZY" + Guid.NewGuid().ToString("N").ToUpper();
                            // Distance and Pay_Distance come from City_Distance by destination
                            // name. When no City_Distance row matches, the subquery yields NULL.
                            // The -1 from isnull appears only when a matching row holds a NULL
                            // value.
                            DbCommand dbCmd = dbOleDb.GetSqlStringCommand(@"insert into tValreRel_HH_ZY (GID,OrgCode,Destination,ExpDate,TruckNo,ContractNo,MBLNO,CargoQty
                                   ,Tons,Distance,Pay_Distance,Price_1,Price_2,Amount_1,Amount_2,In_Province,Remark)
                                  values(@GID,@OrgCode,@Destination,@ExpDate,@TruckNo,@ContractNo,@MBLNO,@CargoQty
                                   ,@Tons,(select isnull(Distance,-1) from City_Distance where name=@Destination),
                                    (select isnull(Pay_Distance,-1) from City_Distance where name=@Destination),
                                    @Price_1,@Price_2,@Amount_1,@Amount_2,@In_Province,@Remark)");
                            dbOleDb.AddInParameter(dbCmd, "GID", DbType.String, GID);
                            dbOleDb.AddInParameter(dbCmd, "OrgCode", DbType.String, OrgCode);
                            dbOleDb.AddInParameter(dbCmd, "Destination", DbType.String, Destination);

                            // The carried date is rewritten as yyyy-MM-dd. That form parses again
                            // on later rows that reuse it. A cell that cannot be parsed as a date
                            // throws FormatException and ends the import.
                            if (!string.IsNullOrEmpty(BilldDate))
                            {
                                BilldDate = Convert.ToDateTime(BilldDate).ToString("yyyy-MM-dd").Trim();
                            }

                            dbOleDb.AddInParameter(dbCmd, "ExpDate", DbType.String, BilldDate);
                            dbOleDb.AddInParameter(dbCmd, "TruckNo", DbType.String, TruckNo);
                            dbOleDb.AddInParameter(dbCmd, "ContractNo", DbType.String, ContractNo);
                            dbOleDb.AddInParameter(dbCmd, "MBLNO", DbType.String, "");
                            dbOleDb.AddInParameter(dbCmd, "CargoQty", DbType.String, XY);
                            dbOleDb.AddInParameter(dbCmd, "Tons", DbType.String, Convert.ToString(Tons));
                            dbOleDb.AddInParameter(dbCmd, "Price_1", DbType.String, "0");
                            dbOleDb.AddInParameter(dbCmd, "Price_2", DbType.String, "0");
                            dbOleDb.AddInParameter(dbCmd, "Amount_1", DbType.String, "0");
                            dbOleDb.AddInParameter(dbCmd, "Amount_2", DbType.String, "0");
                            dbOleDb.AddInParameter(dbCmd, "In_Province", DbType.String, "0");
                            dbOleDb.AddInParameter(dbCmd, "Remark", DbType.String, "");

                            // The command joins dbTransaction on the shared connection and is
                            // committed at once, so each row is durable on its own.
                            dbOleDb.ExecuteNonQuery(dbCmd, dbTransaction);
                            dbTransaction.Commit();
                            InsertCount = InsertCount + 1;
                        }
                        else if (TempState == ValreRel_IxridexDAL.RowState.Update)
                        {
                            strList.Add(ContractNo);
                            // The update recomputes Distance and Pay_Distance, and it multiplies
                            // the new Tons by the Price_1 and Price_2 already on the row. A
                            // missing City_Distance match gives NULL amounts. Only rows whose
                            // HZSTATUS is 1 or 6 are changed.
                            DbCommand dbCmd = dbOleDb.GetSqlStringCommand(@" Update tValreRel_HH_ZY set Destination=@Destination,ExpDate=@ExpDate,
                                CargoQty=@CargoQty,Tons=@Tons,Distance=(select isnull(Distance,0) from City_Distance where name=@Destination)
                                ,Pay_Distance=(select isnull(Pay_Distance,0) from City_Distance where name=@Destination)
                                ,Amount_1=@Tons*Price_1*(select isnull(Distance,0) from City_Distance where name=@Destination)  
                                ,Amount_2=@Tons*Price_2*(select isnull(Pay_Distance,0) from City_Distance where name=@Destination)  
                                where contractno=@ContractNo and HZSTATUS in (1,6)");

                            if (!string.IsNullOrEmpty(BilldDate))
                            {
                                BilldDate = Convert.ToDateTime(BilldDate).ToString("yyyy-MM-dd").Trim();
                            }

                            dbOleDb.AddInParameter(dbCmd, "ExpDate", DbType.String, BilldDate);
                            dbOleDb.AddInParameter(dbCmd, "TruckNo", DbType.String, TruckNo);
                            dbOleDb.AddInParameter(dbCmd, "ContractNo", DbType.String, ContractNo);
                            dbOleDb.AddInParameter(dbCmd, "Destination", DbType.String, Destination);
                            dbOleDb.AddInParameter(dbCmd, "CargoQty", DbType.String, XY);
                            dbOleDb.AddInParameter(dbCmd, "Tons", DbType.String, Tons);

                            // The affected-row count is ignored, so UpdateCount also counts
                            // contracts whose HZSTATUS excluded them from the update.
                            dbOleDb.ExecuteNonQuery(dbCmd, dbTransaction);
                            dbTransaction.Commit();
                            UpdateCount = UpdateCount + 1;
                        }
                    }

                    ValreRel_IxridexMain HeadData;
                    // A header is fetched for each recorded contract in sheet order. The value is
                    // wrapped in quotes with embedded single quotes doubled, so O'K becomes
                    // 'O''K'.
                    foreach (string tempStr in strList)
                    {
                        HeadData = ValreRel_IxridexMainController.GetData(" ContractNo='" + (tempStr ?? "").Replace("'", "''") + "'");
                        headList.Add(HeadData);
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    msg = ex.Message;
                }
            }
            return result;
        }

        /// <summary>
        /// 驾驶日薪导入
        /// </summary>
        /// <param name="request"></param>
        /// <param name="table"></param>
        /// <param name="msg"></param>
        /// <param name="InsertCount"></param>
        /// <param name="UpdateCount"></param>
        /// <param name="ACCDATE"></param>
        /// <param name="UnKnowenTruckNo"></param>
        /// <param name="headList"></param>
        /// <returns></returns>
        public static bool ImportExcelData(HttpRequestBase request, System.Data.DataTable table, out string msg, out int InsertCount, out int UpdateCount, string ACCDATE, out string UnKnowenTruckNo, out List<ValreRel_IxridexMain> headList)
        {
            // Same flow as the first overload, keyed on ACCDATE, truck and driver code. Rows are
            // checked against tValreRelTruck and then tValreRelDriver. Existence is looked up in
            // tValreRel_IxridexMain, and the row's cost columns are then inserted or updated.
            // Unknown trucks and unknown drivers are reported together through UnKnowenTruckNo.
            bool result = false;
            msg = "";
            headList = new List<ValreRel_IxridexMain>();

            #region *** 检查参数 ***
            if (table == null)
                throw new ArgumentNullException("table");
            #endregion

            List<string> strList = new List<string>();

            Database dbOleDb = DatabaseFactory.CreateDatabase();
            InsertCount = 0;
            UpdateCount = 0;
            UnKnowenTruckNo = "";
            // Unknown driver names are collected here and appended to UnKnowenTruckNo only after
            // the connection block ends.
            string UnKnowenDrvname = "";
            using (DbConnection dbConnection = dbOleDb.CreateConnection())
            {
                dbConnection.Open();
                try
                {
                    string OrgCode = CookieConfig.GetCookie_OrgCode(request);
                    string UserCode = CookieConfig.GetCookie_UserCode(request);
                    string UserName = CookieConfig.GetCookie_UserName(request);

                    int i = -1;

                    foreach (DataRow row in table.Rows)
                    {
                        i++;
                        // The truck is read by position (column 1), while the driver below is read
                        // by header name. The table must keep that column order.
                        string TruckNo = Convert.ToString(row[1]);
                        TruckNo = TruckNo.Replace("-", "");
                        TruckNo = TruckNo.Trim();
                        if (TruckNo.Trim() == "")
                            continue;

                        #region 判断车牌号是否存在
                        {
                            DbCommand truckCmd = dbOleDb.GetSqlStringCommand("select TruckNo from tValreRelTruck where TruckNo=@TruckNo");
                            dbOleDb.AddInParameter(truckCmd, "TruckNo", DbType.String, TruckNo);
                            string Value = Convert.ToString(dbOleDb.ExecuteScalar(truckCmd));
                            if (string.IsNullOrEmpty(Value))
                            {
                                if (UnKnowenTruckNo == "")
                                    UnKnowenTruckNo = "有如下车号在系统中不存在，请添加后重新导入：" + TruckNo;
                                else
                                    UnKnowenTruckNo = UnKnowenTruckNo + "/" + TruckNo;
                                continue;
                            }
                        }
                        #endregion

                        #region 判断驾驶员是否存在
                        // The driver is matched by exact name, and ExecuteScalar returns the
                        // DrvCode of the first matching row. No match gives an empty code, so the
                        // name is added to the unknown list and the row is skipped.
                        string DrvName = Convert.ToString(row["驾驶员"]);
                        DbCommand drvCmd = dbOleDb.GetSqlStringCommand("select DrvCode from tValreRelDriver where DrvName=@DrvName");
                        dbOleDb.AddInParameter(drvCmd, "DrvName", DbType.String, DrvName);
                        object objDrv = dbOleDb.ExecuteScalar(drvCmd);
                        string DrvCode = Convert.ToString(objDrv);
                        if (string.IsNullOrEmpty(DrvCode))
                        {
                            if (UnKnowenDrvname == "")
                                UnKnowenDrvname = "有如下驾驶员在系统中不存在，请添加后重新导入：" + DrvName;
                            else
                                UnKnowenDrvname = UnKnowenDrvname + "/" + DrvName;
                            continue;
                        }
                        #endregion

                        DbTransaction dbTransaction = dbConnection.BeginTransaction();

                        // The cost fields are read by position. TotalMil is column 3, and each
                        // later field is colCount plus an offset, so FuelAmount is column 4 and
                        // Amount_3 is column 26. A table with fewer than 27 columns throws, and
                        // the catch reports the error.
                        string TotalMil = Convert.ToString(row[3]);
                        int colCount = 3;
                        // FuelPrice is always written as "0" and is not read from the sheet.
                        string FuelPrice = "0";
                        string FuelAmount = Convert.ToString(row[colCount + 1]);
                        string XXF = Convert.ToString(row[colCount + 2]);
                        string EBF = Convert.ToString(row[colCount + 3]);
                        string DZXF = Convert.ToString(row[colCount + 4]);
                        string LTSH = Convert.ToString(row[colCount + 5]);
                        string LTKF = Convert.ToString(row[colCount + 6]);
                        string LQF = Convert.ToString(row[colCount + 7]);
                        string RGF = Convert.ToString(row[colCount + 8]);
                        string YLS = Convert.ToString(row[colCount + 9]);
                        string LCJL = Convert.ToString(row[colCount + 10]);
                        string Amount_1 = Convert.ToString(row[colCount + 11]);
                        string Tax = Convert.ToString(row[colCount + 12]);
                        string ZFJL = Convert.ToString(row[colCount + 13]);
                        string ZCGL = Convert.ToString(row[colCount + 14]);
                        string YXCB = Convert.ToString(row[colCount + 15]);
                        string YSSR = Convert.ToString(row[colCount + 16]);
                        string CLBX = Convert.ToString(row[colCount + 17]);
                        string CLZJ = Convert.ToString(row[colCount + 18]);
                        string Amount_2 = Convert.ToString(row[colCount + 19]);
                        string CLJL = Convert.ToString(row[colCount + 20]);
                        string CLSJ = Convert.ToString(row[colCount + 21]);
                        string AQKH = Convert.ToString(row[colCount + 22]);
                        string Amount_3 = Convert.ToString(row[colCount + 23]);//车辆租赁价格
                        ValreRel_IxridexDAL.RowState TempState = ValreRel_IxridexDAL.RowState.Insert;

                        // A record is identified by ACCDATE, truck and driver code together. A
                        // null ACCDATE is sent as an empty string in this lookup.
                        string TempSql = "select gid from tValreRel_IxridexMain where accdate = @ACCDATE and truckno=@TruckNo and drvcode=@DrvCode";

                        object obj = SqlHelper.ExecuteScalar(dbOleDb.ConnectionString, CommandType.Text, TempSql, new SqlParameter[] {
                            new SqlParameter("@ACCDATE", (object)ACCDATE ?? ""),
                            new SqlParameter("@TruckNo", TruckNo),
                            new SqlParameter("@DrvCode", DrvCode) });

                        if (obj == null)
                        {
                            TempState = ValreRel_IxridexDAL.RowState.Insert;
                        }
                        else
                        {
                            TempState = ValreRel_IxridexDAL.RowState.Update;

                            // For an existing record, its trimmed gid is kept so that the header
                            // fetch below can find it.
                            string tempGID = obj.ToString().Trim();
                            strList.Add(tempGID);
                        }

                        if (TempState == ValreRel_IxridexDAL.RowState.Insert)
                        {
                            DbCommand dbCmd;
                            // New keys are the "JY_Ixridex_" prefix followed by 32 uppercase hex
                            // digits. The key is recorded before the insert, so a failed insert
                            // still leaves it in strList, but headList is not built in that case.
                            string GID = "JY_Ixridex_" + Guid.NewGuid().ToString("N").ToUpper();
                            strList.Add(GID);

                             // All cost values are passed as strings typed DbType.Double, so each
                             // cell's text must convert to a number when the command runs.
                             dbCmd = dbOleDb.GetSqlStringCommand(@"insert into tmswl_IxridexMain (GID,TruckNo,ACCDATE,DrvCode,TotalMil,FuelPrice,FuelAmount,XXF,EBF,DZXF
                                                      ,LTSH,LTKF,LQF,RGF,YLS,LCJL,Amount_1,Tax,ZFJL,ZCGL,YXCB,YSSR,CLBX,CLZJ,Amount_2,CLJL,CLSJ,AQKH,Amount_3)
                                  values(@GID,@TruckNo,@ACCDATE,@DrvCode,@TotalMil,@FuelPrice,@FuelAmount,@XXF,@EBF,@DZXF
                                                      ,@LTSH,@LTKF,@LQF,@RGF,@YLS,@LCJL,@Amount_1,@Tax,@ZFJL,@ZCGL,@YXCB,@YSSR,@CLBX,@CLZJ,@Amount_2,@CLJL,@CLSJ,@AQKH,@Amount_3)");
                            dbOleDb.AddInParameter(dbCmd, "GID", DbType.String, GID);
                            dbOleDb.AddInParameter(dbCmd, "TruckNo", DbType.String, TruckNo);
                            dbOleDb.AddInParameter(dbCmd, "ACCDATE", DbType.String, ACCDATE);
                            dbOleDb.AddInParameter(dbCmd, "DrvCode", DbType.String, DrvCode);
                            dbOleDb.AddInParameter(dbCmd, "TotalMil", DbType.Double, TotalMil);
                            dbOleDb.AddInParameter(dbCmd, "FuelPrice", DbType.Double, FuelPrice);
                            dbOleDb.AddInParameter(dbCmd, "FuelAmount", DbType.Double, FuelAmount);
                            dbOleDb.AddInParameter(dbCmd, "XXF", DbType.Double, XXF);
                            dbOleDb.AddInParameter(dbCmd, "EBF", DbType.Double, EBF);
                            dbOleDb.AddInParameter(dbCmd, "DZXF", DbType.Double, DZXF);
                            dbOleDb.AddInParameter(dbCmd, "LTSH", DbType.Double, LTSH);
                            dbOleDb.AddInParameter(dbCmd, "LTKF", DbType.Double, LTKF);
                            dbOleDb.AddInParameter(dbCmd, "LQF", DbType.Double, LQF);
                            dbOleDb.AddInParameter(dbCmd, "RGF", DbType.Double, RGF);
                            dbOleDb.AddInParameter(dbCmd, "YLS", DbType.Double, YLS);
                            dbOleDb.AddInParameter(dbCmd, "LCJL", DbType.Double, LCJL);
                            dbOleDb.AddInParameter(dbCmd, "Amount_1", DbType.Double, Amount_1);
                            dbOleDb.AddInParameter(dbCmd, "Tax", DbType.Double, Tax);
                            dbOleDb.AddInParameter(dbCmd, "ZFJL", DbType.Double, ZFJL);
                            dbOleDb.AddInParameter(dbCmd, "ZCGL", DbType.Double, ZCGL);
                            dbOleDb.AddInParameter(dbCmd, "YXCB", DbType.Double, YXCB);
                            dbOleDb.AddInParameter(dbCmd, "YSSR", DbType.Double, YSSR);
                            dbOleDb.AddInParameter(dbCmd, "CLBX", DbType.Double, CLBX);
                            dbOleDb.AddInParameter(dbCmd, "CLZJ", DbType.Double, CLZJ);
                            dbOleDb.AddInParameter(dbCmd, "Amount_2", DbType.Double, Amount_2);
                            dbOleDb.AddInParameter(dbCmd, "CLJL", DbType.Double, CLJL);
                            dbOleDb.AddInParameter(dbCmd, "CLSJ", DbType.Double, CLSJ);
                            dbOleDb.AddInParameter(dbCmd, "AQKH", DbType.Double, AQKH);
                            dbOleDb.AddInParameter(dbCmd, "Amount_3", DbType.Double, Amount_3);

                            dbOleDb.ExecuteNonQuery(dbCmd, dbTransaction);
                            dbTransaction.Commit();
                            InsertCount = InsertCount + 1;
                        }
                        else if (TempState == ValreRel_IxridexDAL.RowState.Update)
                        {
                            // The update matches on the same three key fields as the lookup and
                            // overwrites every cost column. FuelPrice is reset to 0.
                            DbCommand dbCmd = dbOleDb.GetSqlStringCommand(@" Update tValreRel_IxridexMain set TotalMil=@TotalMil,FuelPrice=@FuelPrice, FuelAmount=@FuelAmount,XXF=@XXF,EBF=@EBF,DZXF=@DZXF
                                ,LTSH=@LTSH,LQF=@LQF,LTKF=@LTKF,RGF=@RGF,YLS=@YLS,LCJL=@LCJL,Amount_1=@Amount_1,Tax=@Tax,ZFJL=@ZFJL,ZCGL=@ZCGL,YXCB=@YXCB,YSSR=@YSSR
                                ,CLBX=@CLBX,CLZJ=@CLZJ,Amount_2=@Amount_2,CLJL=@CLJL,CLSJ=@CLSJ,AQKH=@AQKH,Amount_3=@Amount_3 
                                where TruckNo=@TruckNo and ACCDATE=@ACCDATE and drvcode=@DrvCode");
                            dbOleDb.AddInParameter(dbCmd, "TruckNo", DbType.String, TruckNo);
                            dbOleDb.AddInParameter(dbCmd, "ACCDATE", DbType.String, ACCDATE);
                            dbOleDb.AddInParameter(dbCmd, "DrvCode", DbType.String, DrvCode);
                            dbOleDb.AddInParameter(dbCmd, "TotalMil", DbType.Double, TotalMil);
                            dbOleDb.AddInParameter(dbCmd, "FuelPrice", DbType.Double, FuelPrice);
                            dbOleDb.AddInParameter(dbCmd, "FuelAmount", DbType.Double, FuelAmount);
                            dbOleDb.AddInParameter(dbCmd, "XXF", DbType.Double, XXF);
                            dbOleDb.AddInParameter(dbCmd, "EBF", DbType.Double, EBF);
                            dbOleDb.AddInParameter(dbCmd, "DZXF", DbType.Double, DZXF);
                            dbOleDb.AddInParameter(dbCmd, "LTSH", DbType.Double, LTSH);
                            dbOleDb.AddInParameter(dbCmd, "LQF", DbType.Double, LQF);
                            dbOleDb.AddInParameter(dbCmd, "LTKF", DbType.Double, LTKF);
                            dbOleDb.AddInParameter(dbCmd, "RGF", DbType.Double, RGF);
                            dbOleDb.AddInParameter(dbCmd, "YLS", DbType.Double, YLS);
                            dbOleDb.AddInParameter(dbCmd, "LCJL", DbType.Double, LCJL);
                            dbOleDb.AddInParameter(dbCmd, "Amount_1", DbType.Double, Amount_1);
                            dbOleDb.AddInParameter(dbCmd, "Tax", DbType.Double, Tax);
                            dbOleDb.AddInParameter(dbCmd, "ZFJL", DbType.Double, ZFJL);
                            dbOleDb.AddInParameter(dbCmd, "ZCGL", DbType.Double, ZCGL);
                            dbOleDb.AddInParameter(dbCmd, "YXCB", DbType.Double, YXCB);
                            dbOleDb.AddInParameter(dbCmd, "YSSR", DbType.Double, YSSR);
                            dbOleDb.AddInParameter(dbCmd, "CLBX", DbType.Double, CLBX);
                            dbOleDb.AddInParameter(dbCmd, "CLZJ", DbType.Double, CLZJ);
                            dbOleDb.AddInParameter(dbCmd, "Amount_2", DbType.Double, Amount_2);
                            dbOleDb.AddInParameter(dbCmd, "CLJL", DbType.Double, CLJL);
                            dbOleDb.AddInParameter(dbCmd, "CLSJ", DbType.Double, CLSJ);
                            dbOleDb.AddInParameter(dbCmd, "AQKH", DbType.Double, AQKH);
                            dbOleDb.AddInParameter(dbCmd, "Amount_3", DbType.Double, Amount_3);

                            dbOleDb.ExecuteNonQuery(dbCmd, dbTransaction);
                            dbTransaction.Commit();
                            UpdateCount = UpdateCount + 1;
                        }
                    }

                    ValreRel_IxridexMain HeadData;
                    foreach (string tempStr in strList)
                    {
                        // Headers are fetched by gid, with the m. alias in the condition and
                        // single quotes doubled.
                        HeadData = ValreRel_IxridexMainController.GetData(" m.gid='" + (tempStr ?? "").Replace("'", "''") + "'");
                        headList.Add(HeadData);
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    result = false;
                    msg = ex.Message;
                }
            }
            // The driver list is joined to the truck list with two spaces, even when one or both
            // lists are empty. When neither has entries the output is just the two spaces.
            UnKnowenTruckNo = UnKnowenTruckNo + "  " + UnKnowenDrvname;
            return result;
        }

        private static string BuildInList(string list, string prefix, List<SqlParameter> parameters)
        {
            List<string> names = new List<string>();
            foreach (string item in (list ?? "").Split(','))
            {
                // Quotes and spaces are trimmed in both orders, so both 'A' and ' A ' become A.
                // Entries that end up empty are dropped and take no number.
                string value = item.Trim().Trim('\'').Trim();
                if (value == "")
                    continue;
                string name = "@" + prefix + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, value));
            }
            // An empty list gives "NULL". IN(NULL) matches no rows, so the statement runs and
            // changes nothing.
            return names.Count == 0 ? "NULL" : string.Join(",", names.ToArray());
        }

        /// <summary>
        /// Decides Insert or Update by counting tValreRel_HH_ZY rows that match all four fields.
        /// Null arguments are compared as empty strings, and it never returns None.
        /// </summary>
        private static ValreRel_IxridexDAL.RowState CheckRow(string TruckNo, string ExpDate, string Destination, string ContractNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" select count(*) Count from tValreRel_HH_ZY where TruckNo=@TruckNo and ExpDate=@ExpDate and Destination=@Destination"
                + " and ContractNo = @ContractNo ");
            int count = 0;
            Database dbOleDb = DatabaseFactory.CreateDatabase();
            DbCommand cmd = dbOleDb.GetSqlStringCommand(sb.ToString());
            dbOleDb.AddInParameter(cmd, "TruckNo", DbType.String, TruckNo ?? "");
            dbOleDb.AddInParameter(cmd, "ExpDate", DbType.String, ExpDate ?? "");
            dbOleDb.AddInParameter(cmd, "Destination", DbType.String, Destination ?? "");
            dbOleDb.AddInParameter(cmd, "ContractNo", DbType.String, ContractNo ?? "");
            // The loop keeps the last Count read; count(*) returns one row, so that is the single
            // count. The finally block disposes the reader even when the read throws.
            IDataReader dr = dbOleDb.ExecuteReader(cmd);
            try
            {
                while (dr.Read())
                {
                    count = Convert.ToInt32(dr["Count"]);
                }
                dr.Close();
            }
            finally
            {
                if (dr != null) dr.Dispose();
            }

            if (count == 0)
            {
                return RowState.Insert;
            }
            else
            {
                return RowState.Update;
            }
        }

        /// <summary>
        /// 设置运费
        /// </summary>
        /// <param name="Price_1"></param>
        /// <param name="Price_2"></param>
        /// <param name="GIdSql"></param>
        /// <returns></returns>
        public static DBResult SetPrice(string Price_1, string Price_2, string GIdSql)
        {
            DBResult result = new DBResult();
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string Sql = "";
                    if (Price_1 != "")
                    {
                        if (Convert.ToDouble(Price_1) >= 0)//  0运到地 1运到省
                        {
                            Sql = "update tmswl_HH_ZY set Price_1=" + Price_1 + ",Amount_1=(case BillingType when 0 then Tons*distance*"
                                + Price_1 + " when 1 then distance*" + Price_1 + " end )";
                        }
                    }
                    if (Price_2 != "")
                    {
                        if (Convert.ToDouble(Price_2) >= 0)
                        {
                            // When Price_1 already started the statement, Price_2 is appended with
                            // a comma. Otherwise it starts its own UPDATE. With Price_1=2,
                            // Price_2=3 the result is one UPDATE setting both prices and both
                            // amounts.
                            if (Sql == "")
                            {
                                Sql = @"update tmswl_HH_ZY set Price_2=" + Price_2 + ",Amount_2=(case BillingType when 0 then Tons*distance*"
                                + Price_2 + " when 1 then distance*" + Price_2 + " end )";
                            }
                            else
                            {
                                Sql = Sql + ", Price_2=" + Price_2 + ",Amount_2=(case BillingType when 0 then Tons*distance*"
                                + Price_2 + " when 1 then distance*" + Price_2 + " end )";
                            }
                        }
                    }
                    Sql = Sql + GIdSql;
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, Sql,null);
                    trans.Commit();
                    result.Success = true;
                    result.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
        /// <summary>
        /// Applies Amount_Settlement across the listed records, oldest expdate first. Types 1 and 2
        /// pay off what is still owed on Amount_1 or Amount_2. Types 3 and 4 reverse amounts
        /// already paid on column 1 or 2. Any other Type does nothing and returns an empty
        /// DBResult.
        /// </summary>
        public static DBResult SetSettlement(string GIDList, string Amount_Settlement, string Type)
        {
            List<string> SettlementGIDList = new List<string>();
            string Sql = "";
            double Amount_Settlement_Destination = Convert.ToDouble(Amount_Settlement);
            DBResult Result = new DBResult();
            if (Type == "1" || Type == "2")
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                // needPay is the amount minus what has been paid, with NULL read as 0. Only GID
                // and needPay are read by name.
                Sql = " select GID,isnull(Amount_" + Type + ",0),isnull(Paid_Amount_" + Type + ",0),isnull(Amount_" + Type + ",0)-isnull(Paid_Amount_" + Type + ",0) as needPay";
                Sql = Sql + " from tmswl_hh_zy where GID in(" + BuildInList(GIDList, "GID", parameters) + ") order by expdate";
                Database dbOleDb = DatabaseFactory.CreateDatabase();
                DbCommand cmd = dbOleDb.GetSqlStringCommand(Sql);
                cmd.Parameters.AddRange(parameters.ToArray());
                IDataReader dr = dbOleDb.ExecuteReader(cmd);
                try
                {
                    while (dr.Read())
                    {
                        string tempGID = Convert.ToString(dr["GID"]);
                        double NeedPay = Convert.ToDouble(dr["needPay"]);

                        // When the owed amount fits, it is settled in full and the remainder
                        // carries on to the next record. With 150 to spread over owed amounts 100
                        // and 80, the first record gets 100 and 50 remains. The second record gets
                        // the 50, and the loop then stops.
                        if (NeedPay <= Amount_Settlement_Destination)  //当期结算 这条结算完后 若钱还 有剩余 进行下一轮结算
                        {
                            Result = DoSettlement(tempGID, NeedPay, Type);
                            if (Result.Success)
                            {
                                Amount_Settlement_Destination = Amount_Settlement_Destination - NeedPay;
                                continue;
                            }
                        }
                        else if (NeedPay > Amount_Settlement_Destination) //当期结算 这条结算完后 若钱正好没有剩，结束结算
                        {
                            Result = DoSettlement(tempGID, Amount_Settlement_Destination, Type);
                            if (Result.Success)
                            {
                                break;
                            }
                        }
                    }
                    dr.Close();
                }
                finally
                {
                    if (dr != null) dr.Dispose();
                }
            }
            else if (Type == "3" || Type == "4")
            {
                string TempType = "";
                if (Type == "3")
                { TempType = "1"; }
                if (Type == "4")
                { TempType = "2"; }
                List<SqlParameter> parameters = new List<SqlParameter>();
                Sql = " select GID,isnull(Amount_" + TempType + ",0),isnull(Paid_Amount_" + TempType + ",0) Paid_Amount";
                Sql = Sql + " from tmswl_hh_zy where GID in(" + BuildInList(GIDList, "GID", parameters) + ") order by expdate";
                Database dbOleDb = DatabaseFactory.CreateDatabase();
                DbCommand cmd = dbOleDb.GetSqlStringCommand(Sql);
                cmd.Parameters.AddRange(parameters.ToArray());
                IDataReader dr = dbOleDb.ExecuteReader(cmd);
                try
                {
                    while (dr.Read())
                    {
                        string tempGID = Convert.ToString(dr["GID"]);
                        double Paid_Amount = Convert.ToDouble(dr["Paid_Amount"]);

                        // Reversal uses the same greedy order. With 150 to reverse over paid
                        // amounts 100 and 80, the first record loses 100 and the second loses the
                        // remaining 50.
                        if (Paid_Amount <= Amount_Settlement_Destination)  //当前退库金额  大于 这条结算完后 若钱还 有剩余 进行下一轮结算
                        {
                            Result = DoSettlement(tempGID, Paid_Amount, Type);
                            if (Result.Success)
                            {
                                Amount_Settlement_Destination = Amount_Settlement_Destination - Paid_Amount;
                                continue;
                            }
                        }
                        else if (Paid_Amount > Amount_Settlement_Destination) //当期结算 这条结算完后 若钱正好没有剩，结束结算
                        {
                            Result = DoSettlement(tempGID, Amount_Settlement_Destination, Type);
                            if (Result.Success)
                            {
                                break;
                            }
                        }
                    }
                    dr.Close();
                }
                finally
                {
                    if (dr != null) dr.Dispose();
                }
            }
            // Only the last DoSettlement result is returned. Each call commits its own
            // transaction, so records settled before an exception stay settled.
            return Result;
        }
        //处理中转运费结算，处理正数是结算，1付款，2收款  负数是退回，3付款退回，4收款退回
        public static DBResult DoSettlement(string GID, double SettlementAmount, string type)
        {
            DBResult result = new DBResult();
            string Symbols = "";

            if (type == "1" || type == "2")         //付款、收款时加
            {
                Symbols = "+";
            }
            if (type == "3")           //付款退回
            {
                type = "1";
                Symbols = "-";
            }
            if (type == "4")
            {
                type = "2";       //收款退回
                Symbols = "-";
            }

            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    StringBuilder TempSql = new StringBuilder();
                    // For type "3" and amount 50 the statement is "update tmswl_hh_ZY set
                    // Paid_Amount_1=Paid_Amount_1-50 where GID=@GID". A null GID is sent as an
                    // empty string, which updates no row.
                    TempSql.Append(" update tmswl_hh_ZY set Paid_Amount_"
                        + type + "=Paid_Amount_"
                        + type + Symbols + Convert.ToString(SettlementAmount)
                        + " where GID=@GID");

                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, TempSql.ToString(), new SqlParameter[] { new SqlParameter("@GID", GID ?? "") });

                    trans.Commit();
                    result.Success = true;
                    result.Message = "保存成功";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
        // 提交装运单给财务部操作
        public static DBResult Submit(string GIDList, string OldStatus, string NewStatus)
        {
            DBResult result = new DBResult();
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string Sql = "";
                    List<SqlParameter> parameters = new List<SqlParameter>();
                    // @NewStatus is added before the two lists, so their @GID0… and @OldStatus0…
                    // names follow it in one parameter array. A non-numeric NewStatus throws from
                    // int.Parse before any SQL runs.
                    parameters.Add(new SqlParameter("@NewStatus", int.Parse(NewStatus)));
                    // GIDList "A,B" with OldStatus "1,6" gives "where GID in( @GID0,@GID1) and
                    // HZSTATUS in(@OldStatus0,@OldStatus1)". An empty list on either side becomes
                    // NULL and matches nothing.
                    Sql = "update tmswl_HH_ZY set HZSTATUS=@NewStatus"
                        + " where GID in( " + BuildInList(GIDList, "GID", parameters) + ") and HZSTATUS in(" + BuildInList(OldStatus, "OldStatus", parameters) + ")";
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, Sql, parameters.ToArray());
                    trans.Commit();
                    result.Success = true;
                    result.Message = "设置成功";
                }
                catch (Exception ex)
                {
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }
    }
}
