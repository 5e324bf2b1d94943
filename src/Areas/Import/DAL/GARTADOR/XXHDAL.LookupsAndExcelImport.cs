/*
 * Runs the import module's database lookups and loads spreadsheet rows of warehouse movements into
 * stock and fee records. Most lookups come in pairs: a public Get method builds SQL with @p0, @p1…
 * placeholders and passes its arguments to a private Set method. The Set method binds them through
 * CreateCommand in the same order and maps each reader row to a model or a single string.
 * ImportExcelData walks a DataTable and uses GetContractNo, GetDays, GetHTH and GetCust along the
 * way. For each accepted row it inserts an import_kc row in its own transaction, then writes two
 * ch_fee rows through InsertFee, linked to that row by its GID. Every method gets its own Database
 * from DatabaseFactory, so calls share no connection or state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.TruckMng.Comm.Cookie;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Newtonsoft.Json;
using WebSqlHelper;

namespace CalbeRo.Areas.Import.DAL.GARTADOR
{
    /// <summary>
    /// 管理系统统计_出入库情况
    /// </summary>
    public partial class XXHDAL
    {
        /// <summary>
        /// Runs caller-built SQL text as is, with no parameters, and returns one HTmb per result
        /// row carrying only the Count column as a string; an empty result gives an empty list.
        /// </summary>
        private static List<HTmb> SetChfee(StringBuilder strSql)
        {
            List<HTmb> returnlist = new List<HTmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    HTmb artifact = new HTmb();
                    artifact.Count = Convert.ToString(dr["Count"]);
                    returnlist.Add(artifact);
                }
                dr.Close();
            }
            return returnlist;
        }
        /// <summary>
        /// Lists the in/out history of one cargo line for a company, newest first, by czdate. Only
        /// czstate 1 and 6 are kept, which ImportExcelData writes for 入库 and 结转 rows.
        /// </summary>
        public static List<CZmb> GetLastCZ(string strCondition, string id, string corpid,string cargo_id)
        {
            StringBuilder strSql = new StringBuilder();
            // The contractno column is selected, but SetLastCZ reads only CZDate and CZstate into
            // each CZmb.
            strSql.Append(" select ik.czstate,ik.czdate,ik.contractno from import_kc ik ");
            // The company gid is resolved from its codename inside the query, so corpid is a code
            // name, not a gid.
            strSql.Append(" where czstate in(1,6) and corpid=(select gid from company where codename=@p0) and ik.contractno=@p1  ");
               strSql.Append(" and cargo_id=@p2 ");
            // The extra id bound is added only when strCondition is non-empty and id is not "",
            // limiting results to rows older than that id.
            if (!string.IsNullOrEmpty(strCondition))
            {
                if (id != "")
                {
                    strSql.Append(" and ik.id<@p3 ");
                }
                else
                {

                }
            }
            strSql.Append("  order by czdate desc ");
            // Arguments bind by position: @p0 = corpid, @p1 = strCondition (compared with
            // ik.contractno), @p2 = cargo_id, @p3 = id. The @p3 parameter is always bound, even
            // when the text has no @p3, so the argument order here must follow the placeholder
            // numbers above.
            return SetLastCZ(strSql, corpid, strCondition, cargo_id, id);
        }
        /// <summary>
        /// Runs the parameterised query and turns each row into a CZmb holding its date and state
        /// as strings, in the query's order.
        /// </summary>
        private static List<CZmb> SetLastCZ(StringBuilder strSql, params object[] values)
        {
            List<CZmb> returnlist = new List<CZmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CreateCommand(db, strSql, values)))
            {
                while (dr.Read())
                {
                    CZmb artifact = new CZmb();
                    artifact.CZDate = Convert.ToString(dr["CZDate"]);
                    artifact.CZstate = Convert.ToString(dr["CZstate"]);
                    returnlist.Add(artifact);
                }
                dr.Close();
            }
            return returnlist;
        }

        /// <summary>
        /// Returns the inclusive day count from date1 to CZDATE as the database's datediff(day)
        /// plus one. From the 3rd to the 5th of a month datediff gives 2, so the result is 3, and
        /// equal dates give 1.
        /// </summary>
        public static int GetDays(string date1,string CZDATE)
        {
            StringBuilder strSql = new StringBuilder();
            // Both dates are bound as strings, so the database does the conversion. A string it
            // cannot read as a date makes the call throw.
            strSql.Append(" select datediff(day,@p0,@p1) days");
            return SetDays(strSql, date1, CZDATE);
        }
        /// <summary>
        /// Returns 0 when the query yields no row. Otherwise the value of the last row read is
        /// used, with the +1 that makes the count inclusive.
        /// </summary>
        private static int SetDays(StringBuilder strSql, params object[] values)
        {
            int days = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CreateCommand(db, strSql, values)))
            {
                while (dr.Read())
                {
                    CZmb artifact = new CZmb();
                    days = Convert.ToInt32(dr["days"]) + 1;
                }
                dr.Close();
            }
            return days;
        }
        /// <summary>
        /// Finds a contract number by container number. The match is a substring match, so any
        /// import_main row whose ContainerNo contains the value counts.
        /// </summary>
        public static string GetContractNo(string ContainerNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select contractno from import_main where ContainerNo like '%' + @p0 + '%'");
            return SetContractNo(strSql, ContainerNo);
        }
        /// <summary>
        /// Keeps the contractno of the last row read, so several matching containers resolve to
        /// whichever row the reader returns last. With no match the result is "".
        /// </summary>
        private static string SetContractNo(StringBuilder strSql, params object[] values)
        {
            string contractno = "";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CreateCommand(db, strSql, values)))
            {
                while (dr.Read())
                {
                    contractno = Convert.ToString(dr["contractno"]);
                }
                dr.Close();
            }
            return contractno;
        }
        /// <summary>
        /// Returns the Buyer of the contract; ImportExcelData uses it as the customer name on the
        /// type 1 fee.
        /// </summary>
        public static string GetCust(string ContractNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select Buyer from import_main where ContractNo=@p0");
            return SetCust(strSql, ContractNo);
        }
        /// <summary>
        /// The local is named contractno but holds the Buyer value. The last row read wins, and no
        /// row gives "".
        /// </summary>
        private static string SetCust(StringBuilder strSql, params object[] values)
        {
            string contractno = "";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CreateCommand(db, strSql, values)))
            {
                while (dr.Read())
                {
                    contractno = Convert.ToString(dr["Buyer"]);
                }
                dr.Close();
            }
            return contractno;
        }
        /// <summary>
        /// Returns the HTH column of the contract. ImportExcelData puts it in its message about
        /// unknown warehouses.
        /// </summary>
        public static string GetHTH(string ContractNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select HTH from import_main where ContractNo=@p0");
            return SetHTH(strSql, ContractNo);
        }
        /// <summary>
        /// Same single-value pattern as SetCust: the last row's HTH wins, and no match returns "".
        /// </summary>
        private static string SetHTH(StringBuilder strSql, params object[] values)
        {
            string contractno = "";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CreateCommand(db, strSql, values)))
            {
                while (dr.Read())
                {
                    contractno = Convert.ToString(dr["HTH"]);
                }
                dr.Close();
            }
            return contractno;
        }
        /// <summary>
        /// Calls the stored procedure smsgetml with the contract number and reads back its result
        /// set.
        /// </summary>
        public static List<MLmb> GetML(string contractno)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" exec smsgetml @p0");
            return SetML(strSql, contractno);
        }
        /// <summary>
        /// Every column of the procedure's result is read by name and kept as a string. A result
        /// set lacking any of these ten columns makes the read throw.
        /// </summary>
        private static List<MLmb> SetML(StringBuilder strSql, params object[] values)
        {
            List<MLmb> returnlist = new List<MLmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CreateCommand(db, strSql, values)))
            {
                while (dr.Read())
                {
                    MLmb artifact = new MLmb();
                    artifact.RMBYS = Convert.ToString(dr["RMBYS"]);
                    artifact.RMBYF = Convert.ToString(dr["RMBYF"]);
                    artifact.RMBML = Convert.ToString(dr["RMBML"]);
                    artifact.USDYS = Convert.ToString(dr["USDYS"]);
                    artifact.USDYF = Convert.ToString(dr["USDYF"]);
                    artifact.USDML = Convert.ToString(dr["USDML"]);
                    artifact.ML = Convert.ToString(dr["ML"]);
                    artifact.FHPROFIT = Convert.ToString(dr["FHPROFIT"]);
                    artifact.LCPROFIT = Convert.ToString(dr["LCPROFIT"]);
                    artifact.OTPROFIT = Convert.ToString(dr["OTPROFIT"]);
                    returnlist.Add(artifact);
                }
                dr.Close();
            }
            return returnlist;
        }
        /// <summary>
        /// Checks whether an approval and a cargo line point at the same cargoinfo_id and
        /// cargociq_id. The query yields one row with match 1 when both pairs are equal and 0
        /// otherwise.
        /// </summary>
        public static List<AppCargomb> GetAppCargo(string app_id,string cargo_id)
        {
            StringBuilder strSql = new StringBuilder();
            // Under SQL comparison rules a NULL in any of the four ids makes the equality false,
            // so such a pair reports 0, not 1.
            strSql.Append(" select case when((tt.id1=tt.id3) and (tt.id2=tt.id4)) then 1 else 0 end as match from ");
            strSql.Append(" (select a.cargoinfo_id id1,a.cargociq_id id2 , c.cargoinfo_id id3,c.cargociq_id id4 ");
            // The two tables are joined without a condition, each filtered to one id. A missing
            // approval or cargo id therefore gives no row at all, and the returned list is empty.
            strSql.Append(" from import_approval a,import_cargo c where a.id=@p0 and c.id=@p1)tt ");
            return SetAppCargo(strSql, app_id, cargo_id);
        }
        /// <summary>
        /// Returns the match flag as a string: "1" or "0" per row.
        /// </summary>
        private static List<AppCargomb> SetAppCargo(StringBuilder strSql, params object[] values)
        {
            List<AppCargomb> returnlist = new List<AppCargomb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CreateCommand(db, strSql, values)))
            {
                while (dr.Read())
                {
                    AppCargomb artifact = new AppCargomb();
                    artifact.Match = Convert.ToString(dr["Match"]);
                    returnlist.Add(artifact);
                }
                dr.Close();
            }
            return returnlist;
        }
        /// <summary>
        /// Totals the weight recorded in import_appstate for a contract, grouped by approval
        /// number.
        /// </summary>
        public static List<HTStatemb> GetHTState(string contractno)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select ap.appno,sum(st.weight) USEDWEIGHT from import_appstate st  ");
            // A left join is used, so state rows with no matching approval are still summed, under
            // a NULL appno that reads back as "".
            strSql.Append(" left join import_approval ap on ap.id=st.app_id ");
            strSql.Append(" where contractno=@p0 group by ap.appno ");
            return SetHTState(strSql, contractno);
        }
        /// <summary>
        /// Maps each group to an HTStatemb, with the summed weight kept as a string.
        /// </summary>
        private static List<HTStatemb> SetHTState(StringBuilder strSql, params object[] values)
        {
            List<HTStatemb> returnlist = new List<HTStatemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CreateCommand(db, strSql, values)))
            {
                while (dr.Read())
                {
                    HTStatemb artifact = new HTStatemb();
                    artifact.APPNO = Convert.ToString(dr["APPNO"]);
                    artifact.USEDWEIGHT = Convert.ToString(dr["USEDWEIGHT"]);
                    returnlist.Add(artifact);
                }
                dr.Close();
            }
            return returnlist;
        }
        /// <summary>
        /// Imports warehouse movement rows from a spreadsheet table and returns true when the loop
        /// ends without an exception. The out values then report inserted rows and unknown
        /// warehouses. Expected columns by index: 1 start date, 2 movement date, 3 warehouse short
        /// name, 4 container number, 5 cargo id, 6 movement kind, 7 in/out count, 8 quantity, 9
        /// unit price, 10 amount, 11 remark. Column 0 is not read.
        /// </summary>
        public static bool ImportExcelData(System.Web.HttpRequestBase request,DataTable table, out string msg, out int InsertCount, out int UpdateCount, out string UnknownKF)
        {
            bool flag = false;
            msg = "";
            string corpCode = CookieConfig.GetCookie_OrgCode(request);
            string userid = CookieConfig.GetCookie_UserId(request);           
            // Throws before any database work. The cookie values above are still read first.
            if (table == null)
                throw new ArgumentNullException("table");

            List<string> list=new List<string>();
            Database db = DatabaseFactory.CreateDatabase();
            InsertCount = 0;
            UpdateCount = 0;
            UnknownKF = "";
            // One connection serves the warehouse checks and the per-row transactions, while the
            // helper lookups open their own.
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                try
                {
                    string CorpCode = CookieConfig.GetCookie_OrgCode(request);
                    string UserCode = CookieConfig.GetCookie_UserCode(request);
                    string UserName = CookieConfig.GetCookie_UserName(request);
                    string UserId = CookieConfig.GetCookie_UserId(request);

                    int i = 0;
                    // Holds the movement date across rows, so a row with a blank date column
                    // reuses the last non-blank date above it.
                    string czdate = "";
                    foreach (DataRow DR in table.Rows)
                    {
                        i++;
                        if(i<1)
                        {
                            continue;
                        }
                        string czdatenew = Convert.ToString(DR[2]);
                        // Both '/' and '.' become '-', so a date written as 2024/5/3 or 2024.5.3
                        // reaches SQL in the form 2024-5-3.
                        czdatenew = czdatenew.Replace("/", "-");
                        czdatenew = czdatenew.Replace(".", "-");
                        if (czdatenew == "")
                        { 
                        }
                        else
                        {
                            czdate = czdatenew;
                        }
                        string czdate1 = Convert.ToString(DR[1]);
                        czdate1 = czdate1.Replace("/", "-");
                        czdate1 = czdate1.Replace(".", "-");
                        // The day count runs from column 1 to the carried movement date. It is
                        // computed before the blank container and warehouse checks, so skipped
                        // rows still cost a query.
                        int days = GetDays(czdate1,czdate);
                        string containerno = Convert.ToString(DR[4]);
                        containerno = containerno.Trim();
                        // Rows with no container number are skipped without counting or messages.
                        if (containerno.Trim() == "")
                        { continue; };
                        // The contract comes from a substring match on the container; an unmatched
                        // container gives "", and the row goes on with that empty contract number.
                        string contractno = GetContractNo(containerno);
                        string kfstate = Convert.ToString(DR[3]);
                        kfstate = kfstate.Trim();
                        if (kfstate.Trim() == "")
                        { continue; };
                        // Confirms that the short name in column 3 names a warehouse client;
                        // ExecuteScalar returns the first column of the first match, or null when
                        // none exists.
                        DbCommand kfCommand = db.GetSqlStringCommand("select * from info_client where ISWAREHOUSE=1 and shortname=@shortname");
                        db.AddInParameter(kfCommand, "shortname", DbType.String, kfstate);
                        object retext = db.ExecuteScalar(kfCommand);
                        string retext1 = Convert.ToString(retext);
                        // Unknown warehouses do not stop the import. Each is appended as
                        // HTH:shortname to UnknownKF, the message prefix is added once and later
                        // entries are joined with '/'. The row is skipped, and the method can
                        // still return true.
                        if (string.IsNullOrEmpty(retext1))
                        {
                            if (UnknownKF == "")
                            {
                                UnknownKF = "在如下合同中，有如下库房在系统中不存在，请添加后重新导入：" + GetHTH(contractno) + ":" + kfstate;
                            }
                            else
                            {
                                UnknownKF = UnknownKF + "/" + GetHTH(contractno) + ":" + kfstate;
                            }
                            continue;
                        }
                        // Each row gets its own transaction on the shared connection, so rows
                        // committed before a later exception stay in the database.
                        DbTransaction tran = connection.BeginTransaction();
                        string cargo_id = Convert.ToString(DR[5]);
                        string czstate = Convert.ToString(DR[6]);
                        string czstatenum = "";
                        string baileifee = "";
                        string InNum = "0";
                        string OutNum = "0";
                        // The Chinese movement kind picks the state code and fee name. 入库 gives
                        // state 1 with the count in InNum, 出库 gives 3 with it in OutNum, and 结转
                        // gives 6. Any other text leaves the state code "" and uses the 冷藏费 fee
                        // name with both counts at "0".
                        switch (czstate)
                        {
                            case "入库":
                                czstatenum = "1";
                                baileifee = "出入库费";
                                InNum = Convert.ToString(DR[7]);
                                break;
                            case "出库":
                                czstatenum = "3";
                                baileifee = "出入库费";
                                OutNum = Convert.ToString(DR[7]);
                                break;
                            case "结转":
                                czstatenum = "6";
                                baileifee = "冷藏费";
                                break;
                            default:
                                baileifee = "冷藏费";
                                break;
                        }
                        string Quantity = Convert.ToString(DR[8]);
                        string UnitPrice = Convert.ToString(DR[9]);
                        string Amount = Convert.ToString(DR[10]);
                        string text = Convert.ToString(DR[11]);
                        RowState resultType = RowState.Insert;
                        // Looks for an existing stock row with the same contract, date, state and
                        // company; the lookup goes through SqlHelper on the connection string,
                        // outside the row's transaction.
                        string sql = "select top 1 GID from import_kc where ContractNo = @ContractNo and czdate=@CZDate and czstate=@CZstate and corpid=@CORPID";
                        object rescount = SqlHelper.ExecuteScalar(db.ConnectionString, CommandType.Text, sql,
                            new SqlParameter("@ContractNo", contractno),
                            new SqlParameter("@CZDate", czdate),
                            new SqlParameter("@CZstate", czstatenum),
                            new SqlParameter("@CORPID", corpCode ?? ""));
                        if (rescount == null)
                        {
                            resultType = RowState.Insert;
                        }
                        else
                        {
                            resultType = RowState.Update;
                        }
                        resultType = RowState.Insert;
                        if (resultType == RowState.Insert)
                        {
                            // Collects the container numbers of inserted rows in list.
                            list.Add(containerno);
                            // All values, including days and the numbers from the sheet, are bound
                            // as strings, so the database converts them to its column types.
                            DbCommand dbCommand = db.GetSqlStringCommand(@"insert into Import_kc (ContractNo,CZDate,CZstate,kfstate,cargo_id,text,days,UnitPrice,
                                        Quantity,Amount,FeeName,InNum,OutNum,CORPID,ENTEROPERATOR,GID)
                                  values(@ContractNo,@CZDate,@CZstate,@kfstate,@cargo_id,@text,@days,@UnitPrice,
                                        @Quantity,@Amount,@FeeName,@InNum,@OutNum,@CORPID,@ENTEROPERATOR,@GID)");
                            db.AddInParameter(dbCommand, "ContractNo", DbType.String, contractno);
                            db.AddInParameter(dbCommand, "CZDate", DbType.String, czdate);
                            db.AddInParameter(dbCommand, "CZstate", DbType.String, czstatenum);
                            db.AddInParameter(dbCommand, "kfstate", DbType.String, kfstate);
                            db.AddInParameter(dbCommand, "cargo_id", DbType.String, cargo_id);
                            db.AddInParameter(dbCommand, "text", DbType.String, text);
                            db.AddInParameter(dbCommand, "days", DbType.String, days);
                            db.AddInParameter(dbCommand, "UnitPrice", DbType.String, UnitPrice);
                            db.AddInParameter(dbCommand, "Quantity", DbType.String, Quantity);
                            db.AddInParameter(dbCommand, "Amount", DbType.String, Amount);
                            db.AddInParameter(dbCommand, "FeeName", DbType.String, baileifee);
                            db.AddInParameter(dbCommand, "InNum", DbType.String, InNum);
                            db.AddInParameter(dbCommand, "OutNum", DbType.String, OutNum);
                            db.AddInParameter(dbCommand, "CORPID", DbType.String, corpCode);
                            db.AddInParameter(dbCommand, "ENTEROPERATOR", DbType.String, userid);
                            // The new row's GID is a 32-character uppercase hex GUID without
                            // dashes. It later becomes WMSOUTBSNO on both fee rows, which is how
                            // fees point back to this stock row.
                            string gid = Guid.NewGuid().ToString("N").ToUpper();
                            db.AddInParameter(dbCommand, "GID", DbType.String, gid);

                            //收发货登记
                            db.ExecuteNonQuery(dbCommand, tran);

                            // The stock row is committed before any fee is written, so a failed
                            // fee insert leaves the stock row in place and still counted.
                            tran.Commit();

                            InsertCount++;
                            // The first fee is FeeType 1, billed to the contract's buyer, in RMB
                            // at rate 1, with the movement date as its entry date.
                            Feemb Fee = new Feemb();
                            Fee.gid = Guid.NewGuid().ToString("N").ToUpper();
                            Fee.BSNO = contractno;
                            Fee.FeeName = baileifee;
                            Fee.FeeType = "1";
                            Fee.FeeStatus = "1";
                            Fee.EnterOperator = userid;
                            Fee.CustomerName = GetCust(contractno);
                            Fee.UnitPrice = UnitPrice;
                            Fee.Quantity = Quantity;
                            Fee.Amount = Amount;
                            Fee.Currency = "RMB";
                            Fee.ExchangeRate = "1";
                            Fee.remark = text;
                            Fee.EnterDate = czdate;
                            Fee.WMSOUTBSNO = gid;
                         
                            // The FeeType 2 fee is written only when the FeeType 1 write returned
                            // true. It reuses every other field, gets a fresh gid and carries a
                            // fixed customer name.
                            if(InsertFee(Fee))
                            {
                                Fee.FeeType = "2";
                                Fee.CustomerName = kfstate;
                                Fee.gid = Guid.NewGuid().ToString("N").ToUpper();
                                Fee.CustomerName = "示例仓储";
                                InsertFee(Fee);
                            }
                        }
                        else if (resultType == RowState.Update)
                        {
                        }
                        
                    }
                    foreach (string item in list)
                    {
                    }
                    flag = true;
                }
                catch (Exception ex)
                {
                    // Any exception ends the whole loop. msg gets its text, and InsertCount keeps
                    // the rows committed before it.
                    flag = false;
                    msg = ex.Message;
                }

            }
            return flag;
        }

        /// <summary>
        /// Writes a fee keyed by WMSOUTBSNO and FeeType. It inserts when no such fee exists and
        /// updates the existing one otherwise, returning false only when the write throws.
        /// </summary>
        public static bool InsertFee(Feemb Fee)
        {
            Database db = DatabaseFactory.CreateDatabase();
            bool flag = false;
            string msg = "";
            string sql = "select * from ch_fee where WMSOUTBSNO = @WMSOUTBSNO and FeeType = @FeeType ";
            // ExecuteScalar returns null only when no row matches, so one existing fee of the same
            // link and type switches the call to update. That is why the type 1 and type 2 fees of
            // one stock row can both be inserted.
            object rescount = SqlHelper.ExecuteScalar(db.ConnectionString, CommandType.Text, sql,
                new SqlParameter("@WMSOUTBSNO", (object)Fee.WMSOUTBSNO ?? ""),
                new SqlParameter("@FeeType", (object)Fee.FeeType ?? ""));
            RowState resultType = RowState.Update;
            if (rescount == null)
            {
                resultType = RowState.Insert;
            }
            else
            {
                
            }
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();

                try
                {
                    //insert
                    if (resultType == RowState.Insert)
                    {
                        //把费用信息 保存到数据库
                        DbCommand dbCommand = db.GetSqlStringCommand(@"insert into ch_fee (gid,BSNO,FeeName,FeeType,FeeStatus,EnterOperator,CustomerName,UnitPrice,Quantity,Amount
                                    ,Currency,ExchangeRate,remark,EnterDate,WMSOUTBSNO)
                                  values(@gid,@BSNO,@FeeName,@FeeType,@FeeStatus,@EnterOperator,@CustomerName,@UnitPrice,@Quantity,@Amount
                                    ,@Currency,@ExchangeRate,@remark,@EnterDate,@WMSOUTBSNO)");
                        // The transaction is begun on this call's own connection, and the command
                        // is run inside it.
                        DbTransaction tran = connection.BeginTransaction();
                        
                        db.AddInParameter(dbCommand, "gid", DbType.String, Fee.gid);
                        db.AddInParameter(dbCommand, "BSNO", DbType.String, Fee.BSNO);
                        db.AddInParameter(dbCommand, "FeeName", DbType.String, Fee.FeeName);
                        db.AddInParameter(dbCommand, "EnterDate", DbType.String, Fee.EnterDate);
                        db.AddInParameter(dbCommand, "FeeType", DbType.String, Fee.FeeType);
                        db.AddInParameter(dbCommand, "FeeStatus", DbType.String, Fee.FeeStatus);
                        db.AddInParameter(dbCommand, "EnterOperator", DbType.String, Fee.EnterOperator);
                        db.AddInParameter(dbCommand, "CustomerName", DbType.String, Fee.CustomerName);
                        db.AddInParameter(dbCommand, "UnitPrice", DbType.String, Fee.UnitPrice);
                        db.AddInParameter(dbCommand, "Quantity", DbType.String, Fee.Quantity);
                        db.AddInParameter(dbCommand, "Amount", DbType.String, Fee.Amount);
                        db.AddInParameter(dbCommand, "Currency", DbType.String, Fee.Currency);
                        db.AddInParameter(dbCommand, "ExchangeRate", DbType.String, Fee.ExchangeRate);
                        db.AddInParameter(dbCommand, "remark", DbType.String, Fee.remark);
                        db.AddInParameter(dbCommand, "WMSOUTBSNO", DbType.String, Fee.WMSOUTBSNO);
                        db.ExecuteNonQuery(dbCommand, tran);

                        tran.Commit();

                    }
                    //update
                    else if (resultType == RowState.Update)
                    {
                        // The update leaves gid, BSNO, FeeName and EnterDate as they were. It
                        // touches only fees with invoice, settlement, orderinvoice and orderamount
                        // all zero, so invoiced or settled fees stay unchanged, and the call still
                        // returns true when nothing matched.
                        DbCommand dbCommand = db.GetSqlStringCommand(@" Update ch_fee set FeeType=@FeeType,FeeStatus=@FeeStatus,EnterOperator=@EnterOperator,CustomerName=@CustomerName,
                                UnitPrice=@UnitPrice,Quantity=@Quantity,Amount=@Amount,Currency=@Currency,ExchangeRate=@ExchangeRate,remark=@remark
                                where WMSOUTBSNO=@WMSOUTBSNO and FeeType=@FeeType and invoice=0 and settlement=0 and orderinvoice=0 and orderamount=0");
                        DbTransaction tran = connection.BeginTransaction();
                        db.AddInParameter(dbCommand, "FeeType", DbType.String, Fee.FeeType);
                        db.AddInParameter(dbCommand, "FeeStatus", DbType.String, Fee.FeeStatus);
                        db.AddInParameter(dbCommand, "EnterOperator", DbType.String, Fee.EnterOperator);
                        db.AddInParameter(dbCommand, "CustomerName", DbType.String, Fee.CustomerName);
                        db.AddInParameter(dbCommand, "UnitPrice", DbType.String, Fee.UnitPrice);
                        db.AddInParameter(dbCommand, "Quantity", DbType.String, Fee.Quantity);
                        db.AddInParameter(dbCommand, "Amount", DbType.String, Fee.Amount);
                        db.AddInParameter(dbCommand, "Currency", DbType.String, Fee.Currency);
                        db.AddInParameter(dbCommand, "ExchangeRate", DbType.String, Fee.ExchangeRate);
                        db.AddInParameter(dbCommand, "remark", DbType.String, Fee.remark);
                        db.AddInParameter(dbCommand, "WMSOUTBSNO", DbType.String, Fee.WMSOUTBSNO);
                        db.ExecuteNonQuery(dbCommand, tran);

                        tran.Commit();

                    }

                    flag = true;
                }
                catch (Exception ex)
                {
                    flag = false;
                    msg = ex.Message;
                }

            }
            return flag;
        }

        /// <summary>
        /// Lists receipt records with their type and state names looked up from tsysenumvalue.
        /// Condition is appended after "where" as raw SQL text, and a null or empty value returns
        /// every row.
        /// </summary>
        public static List<Receiptmb> GetReceiptList(string Condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [id],[ContractNo],[Receiptid],t1.enumvaluename as receiptname,");
            strSql.Append("[ReceiptNo],[state],t2.enumvaluename as statename, ");
            // The 1900-01-01 placeholder date is shown as an empty string; other dates use style
            // 23, giving yyyy-mm-dd.
            strSql.Append("case [Send_date] when '1900-01-01' then '' else CONVERT(varchar ,[Send_date],23) end as [Send_date], ");
            strSql.Append("case [receive_date] when '1900-01-01' then '' else CONVERT(varchar ,[receive_date],23) end as [receive_date], ");
            strSql.Append("case [repeat_date] when '1900-01-01' then '' else CONVERT(varchar ,[repeat_date],23) end as [repeat_date], ");
            strSql.Append("[trancer],[trancNo],[remark] FROM Import_receipt ");
            strSql.Append("left join tsysenumvalue t1 on t1.enumtypeid=2 and t1.enumvalueid=Receiptid ");//单据类型
            strSql.Append("left join tsysenumvalue t2 on t2.enumtypeid=7 and t2.enumvalueid=state "); //状态
            if (!string.IsNullOrEmpty(Condition))
            {
                strSql.Append(" where " + Condition);
            }
            return SetReceipt(strSql);
        }
        /// <summary>
        /// Runs the finished SQL text with no parameters and maps each row to a Receiptmb.
        /// ReceiptName is read while the query aliases it receiptname, which SqlDataReader's name
        /// lookup accepts regardless of case.
        /// </summary>
        private static List<Receiptmb> SetReceipt(StringBuilder strSql)
        {
            List<Receiptmb> returnlist = new List<Receiptmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Receiptmb artifact = new Receiptmb();
                    artifact.id = Convert.ToString(dr["id"]);
                    artifact.ContractNo = Convert.ToString(dr["ContractNo"]);
                    artifact.Receiptid = Convert.ToString(dr["Receiptid"]);
                    artifact.ReceiptName = Convert.ToString(dr["ReceiptName"]);
                    artifact.ReceiptNo = Convert.ToString(dr["ReceiptNo"]);
                    artifact.state = Convert.ToString(dr["state"]);
                    artifact.statename = Convert.ToString(dr["statename"]);
                    artifact.Send_date = Convert.ToString(dr["Send_date"]);
                    artifact.receive_date = Convert.ToString(dr["receive_date"]);
                    artifact.repeat_date = Convert.ToString(dr["repeat_date"]);
                    artifact.trancer = Convert.ToString(dr["trancer"]);
                    artifact.trancNo = Convert.ToString(dr["trancNo"]);
                    artifact.remark = Convert.ToString(dr["remark"]);
                    returnlist.Add(artifact);
                }
                dr.Close();
            }
            return returnlist;
        }

        private static DbCommand CreateCommand(Database db, StringBuilder strSql, object[] values)
        {
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            for (int index = 0; index < values.Length; index++)
            {
                db.AddInParameter(dbCommand, "p" + index, DbType.String, Convert.ToString(values[index]));
            }
            return dbCommand;
        }

    }
}
