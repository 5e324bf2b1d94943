/*
 * Serves the barge business pages. It reads drop-down lists from the code and client tables and
 * works on four tables: business rows in op_brinolor, their containers in op_ctn, each container's
 * truck rows in op_ctn_truck, and the dispatch lists in op_letter_truck, which group truck rows by
 * LE_ID. Reads go through Query, which returns a DataSet. The multi-step writes open a
 * transaction, handle child rows before parents, and turn any failure into -1 or false after
 * rollback. InList and Parms are used as a pair so the numbered placeholders of an IN list match
 * its parameters. TeamTypeFilter turns the load/deliver choice into an SQL fragment shared by the
 * container and dispatch-list searches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the barge businesses: the part that the BrinolorInfo pages use (the business
    /// form and list, its containers (op_ctn), the trucks of the containers (op_ctn_truck) and the
    /// truck dispatch lists (op_letter_truck, key LE_ID)).
    /// </summary>
    public partial class Opsean
    {
        /// <summary>
        /// The inner join drops containers whose business row is missing. The left join keeps
        /// containers with no truck row, with their T columns null, and repeats a container once
        /// per truck row, for example once for its load and once for its delivery. The trailing
        /// space lets callers append WHERE, or an AND that extends the join condition.
        /// </summary>
        private const string SQL_SELECT_CTN_TRUCK = "SELECT C.CTN_ID, C.BSNO, C.CTN, C.CTNNUM, C.CNTRNO, C.SEALNO, C.PKGS, C.KINDPKGS, C.KGS, C.TAREWEIGHT, C.CBM, C.REMARK, B.CUSTNO, B.MBLNO, B.CUSTOMERNAME, B.VESSEL, B.VOYNO, T.GID, T.LE_ID, T.TEAMTYPE, T.ISTEAMSTATUS,"
            + " T.TRUCKNO, T.DRIVER, T.IDENTITYCARD, T.MOBILE FROM op_ctn as C INNER JOIN op_brinolor as B ON C.BSNO = B.BSNO LEFT JOIN op_ctn_truck as T ON T.CTN_ID = C.CTN_ID ";

        #region 通用
        /// <summary>
        /// 调用者给出的查询语句的结果
        /// </summary>
        public DataSet GetAllSQL(string strSQL)
        {
            // Both common methods run the caller's SQL as given through T_ALL_DA.
            return new T_ALL_DA().GetAllSQL(strSQL);
        }

        /// <summary>
        /// 调用者给出的查询语句第一行的一个字段，没有时为空串
        /// </summary>
        public string GetStrSQL(string strfield, string strSQL)
        {
            return new T_ALL_DA().GetStrSQL(strfield, strSQL);
        }
        #endregion

        #region 下拉列表
        /// <summary>
        /// 委托单位：列 SHORTNAME、NEWNAME（代码-简称）
        /// </summary>
        public DataSet GetCustomName(string strCompanyID)
        {
            // Only clients flagged as controllers appear. ISNULL(ISSTOP,0) = 0 keeps clients whose
            // stop flag is unset as well as those set to 0.
            return Query("SELECT SHORTNAME, CODENAME + '-' + SHORTNAME as NEWNAME FROM info_client WHERE ISCONTROLLER = 1 AND ISNULL(ISSTOP,0) = 0 ORDER BY CODENAME");
        }

        /// <summary>
        /// 船公司：列 SHORTNAME、NEWNAME（代码-简称）
        /// </summary>
        public DataSet GetCarrierName(string strCompanyID)
        {
            return Query("SELECT SHORTNAME, CODENAME + '-' + SHORTNAME as NEWNAME FROM info_client WHERE ISCARRIER = 1 AND ISNULL(ISSTOP,0) = 0 ORDER BY CODENAME");
        }

        /// <summary>
        /// 船名：列 CNAME、NEWVESSL（船名-中文名）
        /// </summary>
        public DataSet GetTCodeVessel()
        {
            // ISNULL keeps vessels without a Chinese name in the list, shown as the vessel code
            // followed by a dash.
            return Query("SELECT VESSEL as CNAME, VESSEL + '-' + ISNULL(CNAME,'') as NEWVESSL FROM code_vessel ORDER BY VESSEL");
        }

        /// <summary>
        /// 装货码头：列 CNAME、NEWPORT（港口-中文名）
        /// </summary>
        public DataSet GetTCodeLoadport()
        {
            return Query("SELECT PORT as CNAME, PORT + '-' + ISNULL(CNAME,'') as NEWPORT FROM code_loadport ORDER BY PORT");
        }

        /// <summary>
        /// 卸货码头：列 CNAME、NEWPORT（港口-中文名）
        /// </summary>
        public DataSet GetTCodeDisport()
        {
            return Query("SELECT PORT as CNAME, PORT + '-' + ISNULL(CNAME,'') as NEWPORT FROM code_disport ORDER BY PORT");
        }

        /// <summary>
        /// 揽货员、操作员的候选：与当前用户同公司的用户，列 SHOWNAME（角色 strType 在用户表里没有对应的列，不作筛选）
        /// </summary>
        public DataSet GetSaleManInfo(string strUserID, string strType)
        {
            // The subquery collects every company the user belongs to, and DISTINCT shows a user
            // who shares several of those companies only once. A null user id is sent as an empty
            // string.
            return Query("SELECT DISTINCT U.SHOWNAME FROM [user] as U INNER JOIN user_company as C ON U.GID = C.USERID"
                + " WHERE C.COMPANYID IN (SELECT COMPANYID FROM user_company WHERE USERID = @user_id) ORDER BY U.SHOWNAME", new SqlParameter("@user_id", strUserID ?? ""));
        }

        /// <summary>
        /// 箱型：列 CTN
        /// </summary>
        public DataSet GetAllCtn()
        {
            return Query("SELECT CTN FROM code_ctn ORDER BY CTN");
        }

        /// <summary>
        /// 包装：列 PKGS
        /// </summary>
        public DataSet GetALLPkgs()
        {
            return Query("SELECT PKGS FROM code_package ORDER BY PKGS");
        }

        /// <summary>
        /// 货名：列 GOODNAME、CODEANDNAME（代码-货名）
        /// </summary>
        public DataSet GetGoodsInfo()
        {
            return Query("SELECT GOODNAME, GOODCODE + '-' + GOODNAME as CODEANDNAME FROM code_goods WHERE ISNULL(ISSTOP,0) = 0 ORDER BY GOODCODE");
        }

        /// <summary>
        /// 车队：列 SHORTNAME、NewColumns（代码-简称）
        /// </summary>
        public DataTable GetTeamInfo(string strCompanyID)
        {
            // Unlike the other lists, this one returns the first table itself.
            return Query("SELECT SHORTNAME, CODENAME + '-' + SHORTNAME as NewColumns FROM info_client WHERE ISTRUCK = 1 AND ISNULL(ISSTOP,0) = 0 ORDER BY CODENAME").Tables[0];
        }
        #endregion

        #region 业务
        /// <summary>
        /// 取业务; 不存在时返回各字段为空的实体
        /// </summary>
        public OpseanEntity GetInfoByBusnoID(string strBSNO)
        {
            return GetAllBrinolorInfo(strBSNO);
        }

        /// <summary>
        /// 运单号(MBLNO)已有的业务数
        /// </summary>
        public int ConfirMblnoIfExist(string strMBLNO)
        {
            object obj = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "SELECT COUNT(*) FROM op_brinolor WHERE MBLNO = @mbl_no", new SqlParameter("@mbl_no", strMBLNO ?? ""));
            // A null or DBNull result counts as zero existing businesses.
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 新增业务; 成功返回1
        /// </summary>
        public int AddInfo(OpseanEntity entity)
        {
            // EntityRowMapper's row count becomes 1 for any positive count and -1 otherwise;
            // UpteInfo and UpdateOpCtn fold it the same way.
            return EntityRowMapper.InsertColumns("op_brinolor", entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 修改业务（按BSNO）; 成功返回1
        /// </summary>
        public int UpteInfo(OpseanEntity entity)
        {
            return EntityRowMapper.UpdateColumns("op_brinolor", "BSNO", entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 删除业务和它的集装箱; 成功返回1
        /// </summary>
        public int DeleteOpseanInfo(string strBSNO)
        {
            return DeleteBrinolorInfo(new string[] { strBSNO });
        }

        /// <summary>
        /// 删除多个业务和它们的集装箱、派车记录; 成功返回1
        /// </summary>
        public int DeleteBrinolorInfo(string[] bsnos)
        {
            // Null and blank numbers are dropped and the rest are trimmed, so {" A1 ", null, ""}
            // leaves just A1.
            List<string> list = new List<string>();
            foreach (string bsno in bsnos)
            {
                if (bsno != null && bsno.Trim() != "")
                    list.Add(bsno.Trim());
            }
            // With nothing usable to delete, -1 is returned without opening a transaction.
            if (list.Count == 0)
                return -1;
            string inClause;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Truck rows go first, then containers, then businesses, so no child row
                    // outlives its parent. InList both returns the placeholder list for this
                    // statement and stores it in inClause for the next two. Parms builds new
                    // parameter objects for each command, because an ADO.NET parameter can belong
                    // to only one command's collection.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM op_ctn_truck WHERE CTN_ID IN (SELECT CTN_ID FROM op_ctn WHERE BSNO IN (" + InList("@bsno", list, out inClause) + "))", Parms("@bsno", list));
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM op_ctn WHERE BSNO IN (" + inClause + ")", Parms("@bsno", list));
                    int rows = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM op_brinolor WHERE BSNO IN (" + inClause + ")", Parms("@bsno", list));
                    tran.Commit();
                    // Success depends only on the business delete: if no business matched, the
                    // transaction still commits whatever child rows were removed, and -1 comes
                    // back.
                    return rows > 0 ? 1 : -1;
                }
                catch (Exception)
                {
                    // Any exception is swallowed after the rollback and reported only as -1.
                    tran.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 公司的业务列表
        /// </summary>
        public DataSet GetOPSEAN(string strCompanyID)
        {
            // An empty or null company id disables the company filter and lists every business.
            return Query("SELECT * FROM op_brinolor WHERE (@company_id = '' OR CORPID = @company_id) ORDER BY INPUTTIME DESC", new SqlParameter("@company_id", strCompanyID ?? ""));
        }

        /// <summary>
        /// 按开船日期区间(strETDBegin 至 strETDEnd)、会计期间、关键字（委托编号、运单号、委托单位、船名）查业务
        /// </summary>
        public DataSet GetDataByConditon(string strETDBegin, string strETDEnd, string strAccDate, string strSearch)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            string strSql = "SELECT * FROM op_brinolor WHERE 1 = 1";
            DateTime date;
            // Dates that do not parse are skipped rather than rejected, leaving that side of the
            // range open.
            if (DateTime.TryParse(strETDBegin, out date))
            {
                strSql += " AND ETD >= @etd_begin";
                parms.Add(new SqlParameter("@etd_begin", date.Date));
            }
            if (DateTime.TryParse(strETDEnd, out date))
            {
                strSql += " AND ETD < @etd_end";
                // The end bound is midnight of the following day, used exclusively, so a business
                // dated at any time on the end day is included.
                parms.Add(new SqlParameter("@etd_end", date.Date.AddDays(1)));
            }
            // The emptiness check is made on the untrimmed value, so an all-space period filters
            // on an empty ACCDATE.
            if (!string.IsNullOrEmpty(strAccDate))
            {
                strSql += " AND ACCDATE = @acc_date";
                parms.Add(new SqlParameter("@acc_date", strAccDate.Trim()));
            }
            if (!string.IsNullOrEmpty(strSearch))
            {
                strSql += " AND (CUSTNO LIKE @search OR MBLNO LIKE @search OR CUSTOMERNAME LIKE @search OR VESSEL LIKE @search)";
                // One @search parameter, wrapped in % for a contains match, serves all four LIKE
                // tests.
                parms.Add(new SqlParameter("@search", "%" + strSearch.Trim() + "%"));
            }
            return Query(strSql + " ORDER BY INPUTTIME DESC", parms.ToArray());
        }

        /// <summary>
        /// 导出Excel的业务：条件同 GetDataByConditon; 列依 sea_base_info 导出的29个标题之序
        /// </summary>
        public DataSet SetOpseanEcxel(string strETDBegin, string strETDEnd, string strAccDate, string strSearch)
        {
            DataSet ds = GetDataByConditon(strETDBegin, strETDEnd, strAccDate, strSearch);
            // ToTable with distinct set to false keeps every row and copies only these columns, in
            // this order, into a new table that belongs to no DataSet yet.
            DataTable dt = ds.Tables[0].DefaultView.ToTable(false, "CUSTNO", "CUSTOMERNAME", "ORDERTYPE", "BSSTATUS", "FEESTATUS", "ACCDATE", "MBLNO", "SHIPPER", "CONSIGNEE", "CARRIER", "VESSEL", "VOYNO", "ETD",
                "ETA", "PORTLOAD", "PORTDISCHARGE", "GOODSNAME", "GROSSWEIGHT", "GROSSWEIGHTUNIT", "MEASUREMENT", "MEASUREMENTUNIT", "OP", "SALE", "INPUTBY", "INPUTTIME", "UPDATEPPER", "UPDATETIME", "LOADADDRESS", "DELIVERADDRESS");
            // Clearing first leaves the returned DataSet holding only the projected table.
            ds.Tables.Clear();
            ds.Tables.Add(dt);
            return ds;
        }
        #endregion

        #region 集装箱
        /// <summary>
        /// 业务的集装箱
        /// </summary>
        public DataSet GetBoxInfo(string strBSNO)
        {
            return Query("SELECT * FROM op_ctn WHERE BSNO = @bsno ORDER BY CTN_ID", new SqlParameter("@bsno", strBSNO ?? ""));
        }

        /// <summary>
        /// 业务的集装箱（新加一行后重新显示）
        /// </summary>
        public DataSet GetNewContainer(string strBSNO)
        {
            return GetBoxInfo(strBSNO);
        }

        /// <summary>
        /// 给业务新加一个空的集装箱行
        /// </summary>
        public int CreatNewContainer(string strCtnID, string strBSNO)
        {
            // A missing id is replaced by a new GUID. The row starts with one container and zero
            // TEU, packages, weight and volume.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "INSERT INTO op_ctn(CTN_ID, BSNO, CTNNUM, TEU, PKGS, KGS, CBM) VALUES(@ctn_id, @bsno, 1, 0, 0, 0, 0)",
                new SqlParameter("@ctn_id", string.IsNullOrEmpty(strCtnID) ? Guid.NewGuid().ToString() : strCtnID), new SqlParameter("@bsno", strBSNO ?? "")) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 修改集装箱（按CTN_ID）; 成功返回1
        /// </summary>
        public int UpdateOpCtn(OpctnEntity entity)
        {
            return EntityRowMapper.UpdateColumns("op_ctn", "CTN_ID", entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 删除一个集装箱; 成功返回1
        /// </summary>
        public int DelteCTNBYID(string strCtnID)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "DELETE FROM op_ctn WHERE CTN_ID = @ctn_id", new SqlParameter("@ctn_id", strCtnID ?? "")) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 执行调用者给出的删除集装箱语句; 成功返回1
        /// </summary>
        public int DelteCtnID(string strSql)
        {
            // Runs the caller's statement as given and returns 1 when at least one row is
            // affected.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql) > 0 ? 1 : -1;
        }
        #endregion

        #region 集装箱派车
        /// <summary>
        /// 全部业务的集装箱及其派车信息
        /// </summary>
        public DataTable GetCtnEmptyInfo(string strCompanyID)
        {
            // Rows are ordered by business number, so each business's containers sit together.
            return Query(SQL_SELECT_CTN_TRUCK + " WHERE (@company_id = '' OR B.CORPID = @company_id) ORDER BY B.BSNO", new SqlParameter("@company_id", strCompanyID ?? "")).Tables[0];
        }

        /// <summary>
        /// 选中的集装箱及其派车信息
        /// </summary>
        public DataTable GetCtnEditInfo(string[] ctnIDs, string strCompanyID)
        {
            // The ids are used untrimmed, and at least one is needed, since the IN list is built
            // from them.
            List<string> list = new List<string>(ctnIDs);
            string inClause;
            // Only the inClause output is used here; the parameters are built with the same
            // numbering below.
            InList("@ctn_id", list, out inClause);
            List<SqlParameter> parms = new List<SqlParameter>(Parms("@ctn_id", list));
            parms.Add(new SqlParameter("@company_id", strCompanyID ?? ""));
            return Query(SQL_SELECT_CTN_TRUCK + " WHERE C.CTN_ID IN (" + inClause + ") AND (@company_id = '' OR B.CORPID = @company_id)", parms.ToArray()).Tables[0];
        }

        /// <summary>
        /// 一张派车单(LE_ID)的集装箱及其派车信息
        /// </summary>
        public DataTable GetOneEditIfno(string strLeID, string strCompanyID)
        {
            // Selects by dispatch list alone, so only containers with a truck row on that list
            // come back.
            return Query(SQL_SELECT_CTN_TRUCK + " WHERE T.LE_ID = @le_id", new SqlParameter("@le_id", strLeID ?? "")).Tables[0];
        }

        /// <summary>
        /// 按关键字（委托编号、运单号、箱号）和装货(0)/送货(1)查集装箱及其派车信息
        /// </summary>
        public DataTable GetSearchCtnTruckInfo(string strSearch, string strLoad, string strSend, string strCompanyID)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@company_id", strCompanyID ?? ""));
            // 派车记录按装/送货在连接里筛选：只有另一种派车记录的集装箱也列出（这种还没派车）
            string strSql = SQL_SELECT_CTN_TRUCK + TeamTypeFilter(strLoad, strSend, "T.TEAMTYPE") + " WHERE (@company_id = '' OR B.CORPID = @company_id)";
            if (!string.IsNullOrEmpty(strSearch))
            {
                strSql += " AND (B.CUSTNO LIKE @search OR B.MBLNO LIKE @search OR C.CNTRNO LIKE @search)";
                parms.Add(new SqlParameter("@search", "%" + strSearch.Trim() + "%"));
            }
            return Query(strSql + " ORDER BY B.BSNO", parms.ToArray()).Tables[0];
        }

        /// <summary>
        /// 集装箱在这种装/送货下已有的派车记录
        /// </summary>
        public DataTable CountNumCtn(int iTeamType, string strCtnID)
        {
            // Returns the matching rows themselves rather than a count.
            return Query("SELECT * FROM op_ctn_truck WHERE TEAMTYPE = @team_type AND CTN_ID = @ctn_id",
                new SqlParameter("@team_type", iTeamType), new SqlParameter("@ctn_id", strCtnID ?? "")).Tables[0];
        }

        /// <summary>
        /// 新增集装箱的派车记录
        /// </summary>
        public bool InertNewCtnTruck(OpCtnTruckEntity entity, string strGID)
        {
            // The row's gid comes from strGID, not from the entity; the result is true when a row
            // was inserted.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "INSERT INTO op_ctn_truck(gid, CTN_ID, LE_ID, TEAMTYPE, ISTEAMSTATUS, TRUCKNO, DRIVER, IDENTITYCARD, MOBILE) VALUES(@gid, @ctn_id, @le_id, @team_type, @is_team_status, @truck_no, @driver, @identity_card, @mobile)",
                CtnTruckParms(entity, strGID)) > 0;
        }

        /// <summary>
        /// 修改集装箱的派车记录（按GID）
        /// </summary>
        public bool UpdateCtnTruck(OpCtnTruckEntity entity)
        {
            // LE_ID, TEAMTYPE and ISTEAMSTATUS are not changed by this statement, although the
            // shared parameter builder supplies them.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "UPDATE op_ctn_truck SET CTN_ID = @ctn_id, TRUCKNO = @truck_no, DRIVER = @driver, IDENTITYCARD = @identity_card, MOBILE = @mobile WHERE gid = @gid",
                CtnTruckParms(entity, entity.GID)) > 0;
        }

        /// <summary>
        /// 制作派车单：派车单(op_letter_truck，带选中集装箱的业务编号和箱号)，选中集装箱这种装/送货的派车记录（或还没归入派车单的新记录）归入这张派车单
        /// </summary>
        public bool GenerateMenuTruck(string strLeID, string strTruck, DateTime dtTruckDate, int iTeamType, bool bTeamStatus, string strInputBy, string[] ctnIDs)
        {
            List<string> ids = new List<string>();
            // Every id must be non-null, since each one is trimmed before the transaction starts.
            foreach (string ctnID in ctnIDs)
                ids.Add(ctnID.Trim());
            string inClause;
            List<string> bsnos = new List<string>(), ctns = new List<string>();
            // This lookup runs before and outside the transaction. Business numbers are kept once
            // each in first-seen order, and container numbers once per row. For example, three
            // containers from businesses B1, B1 and B2 give BSNO "B1,B2" and three entries in
            // CTNS.
            foreach (DataRow row in Query("SELECT BSNO, CNTRNO FROM op_ctn WHERE CTN_ID IN (" + InList("@ctn_id", ids, out inClause) + ")", Parms("@ctn_id", ids)).Tables[0].Rows)
            {
                if (!bsnos.Contains(row["BSNO"].ToString()))
                    bsnos.Add(row["BSNO"].ToString());
                ctns.Add(row["CNTRNO"].ToString());
            }
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The dispatch list header is written first, and INPUTTIME comes from the
                    // server clock.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "INSERT INTO op_letter_truck(LE_ID, BSNO, CTNS, TRUCK, TRUCKDATE, TEAMTYPE, ISTEAMSTATUS, INPUTBY, INPUTTIME) VALUES(@le_id, @bsno, @ctns, @truck, @truck_date, @team_type, @is_team_status, @input_by, GETDATE())",
                        new SqlParameter("@le_id", strLeID), new SqlParameter("@bsno", string.Join(",", bsnos)), new SqlParameter("@ctns", string.Join(",", ctns)), new SqlParameter("@truck", strTruck ?? ""), new SqlParameter("@truck_date", dtTruckDate),
                        new SqlParameter("@team_type", iTeamType), new SqlParameter("@is_team_status", bTeamStatus), new SqlParameter("@input_by", strInputBy ?? ""));
                    foreach (string ctnID in ctnIDs)
                    {
                        // A truck row joins the list when it already has this load/deliver type or
                        // belongs to no list yet; a row of the second kind also takes this type. A
                        // container with no truck row gains nothing here but is still named in the
                        // header.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE op_ctn_truck SET LE_ID = @le_id, TEAMTYPE = @team_type WHERE CTN_ID = @ctn_id AND (TEAMTYPE = @team_type OR ISNULL(LE_ID, '') = '')",
                            new SqlParameter("@le_id", strLeID), new SqlParameter("@ctn_id", ctnID.Trim()), new SqlParameter("@team_type", iTeamType));
                    }
                    tran.Commit();
                    return true;
                }
                catch (Exception)
                {
                    // The rollback also removes the header, so a failed list leaves nothing
                    // behind; the exception is swallowed into false.
                    tran.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// 派车单的车队
        /// </summary>
        public string GetMenuTruckByLeid(string strLeID)
        {
            object obj = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "SELECT TRUCK FROM op_letter_truck WHERE LE_ID = @le_id", new SqlParameter("@le_id", strLeID ?? ""));
            // An unknown list or a null TRUCK gives an empty string.
            return obj == null || obj == DBNull.Value ? "" : obj.ToString();
        }

        /// <summary>
        /// 集装箱（或派车记录）所在派车单的车队和装/送货：列 TRUCK、TEAMTYPE
        /// </summary>
        public DataTable GetExistsTeam(string strID)
        {
            // strID may be either a container id or a truck row gid. Truck rows that are not on
            // any dispatch list are excluded by the inner join.
            return Query("SELECT L.TRUCK, T.TEAMTYPE FROM op_ctn_truck as T INNER JOIN op_letter_truck as L ON T.LE_ID = L.LE_ID WHERE T.CTN_ID = @id OR T.gid = @id",
                new SqlParameter("@id", strID ?? "")).Tables[0];
        }

        /// <summary>
        /// 派车单的派车记录：列 gid
        /// </summary>
        public DataTable GetGIDTruck(string strLeID)
        {
            return Query("SELECT gid FROM op_ctn_truck WHERE LE_ID = @le_id", new SqlParameter("@le_id", strLeID ?? "")).Tables[0];
        }
        #endregion

        #region 派车单
        /// <summary>
        /// 全部派车单，新的在前
        /// </summary>
        public DataSet GetNewCtnInfo()
        {
            // Only dispatch lists that still have at least one truck row are shown.
            return Query("SELECT * FROM op_letter_truck WHERE LE_ID IN (SELECT LE_ID FROM op_ctn_truck) ORDER BY INPUTTIME DESC");
        }

        /// <summary>
        /// 按派车日期区间、装货(0)/送货(1)、关键字（车队、业务编号）查派车单
        /// </summary>
        public DataTable SearchTrucBy(string strStartTime, string strEndTime, string strLoad, string strSend, string strSearch)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            string strSql = "SELECT * FROM op_letter_truck WHERE LE_ID IN (SELECT LE_ID FROM op_ctn_truck)";
            DateTime date;
            if (DateTime.TryParse(strStartTime, out date))
            {
                strSql += " AND TRUCKDATE >= @start_time";
                parms.Add(new SqlParameter("@start_time", date.Date));
            }
            if (DateTime.TryParse(strEndTime, out date))
            {
                strSql += " AND TRUCKDATE < @end_time";
                // As with the ETD range, dates that do not parse are ignored, and the end day is
                // included in full.
                parms.Add(new SqlParameter("@end_time", date.Date.AddDays(1)));
            }
            // Here the type filter applies to the list's own TEAMTYPE, so a list without a type
            // passes both the load and the delivery filter.
            strSql += TeamTypeFilter(strLoad, strSend, "TEAMTYPE");
            if (!string.IsNullOrEmpty(strSearch))
            {
                // BSNO holds the comma-joined numbers written by GenerateMenuTruck, so the
                // contains match finds a business anywhere in that list.
                strSql += " AND (TRUCK LIKE @search OR BSNO LIKE @search OR LE_ID LIKE @search)";
                parms.Add(new SqlParameter("@search", "%" + strSearch.Trim() + "%"));
            }
            return Query(strSql + " ORDER BY INPUTTIME DESC", parms.ToArray()).Tables[0];
        }

        /// <summary>
        /// 派车单记为已送达
        /// </summary>
        public bool ChangeLetterStatus(string strLeID)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Only the header's row count decides the result; both updates commit together
                    // or neither does.
                    int rows = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE op_letter_truck SET ISTEAMSTATUS = 1 WHERE LE_ID = @le_id", new SqlParameter("@le_id", strLeID ?? ""));
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE op_ctn_truck SET ISTEAMSTATUS = 1 WHERE LE_ID = @le_id", new SqlParameter("@le_id", strLeID ?? ""));
                    tran.Commit();
                    return rows > 0;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// 删除派车单和它的派车记录; 成功返回1
        /// </summary>
        public int DeleteLetterTruckbyID(string[] leIDs)
        {
            List<string> list = new List<string>();
            foreach (string id in leIDs)
            {
                if (id != null && id.Trim() != "")
                    list.Add(id.Trim());
            }
            if (list.Count == 0)
                return -1;
            string inClause;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Truck rows are removed before their headers; 1 is returned after the commit
                    // even if no id matched.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM op_ctn_truck WHERE LE_ID IN (" + InList("@le_id", list, out inClause) + ")", Parms("@le_id", list));
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM op_letter_truck WHERE LE_ID IN (" + inClause + ")", Parms("@le_id", list));
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return -1;
                }
            }
        }
        #endregion

        /// <summary>
        /// Every read in this part shares this helper, and parms may be empty.
        /// </summary>
        private static DataSet Query(string strSql, params SqlParameter[] parms)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, parms);
        }

        /// <summary>
        /// 装货(strLoad 为 "0")、送货(strSend 为 "1")的筛选（还没派车的集装箱两种都列; 查集装箱时加在派车记录的连接条件上）；都没选时不筛选
        /// </summary>
        private static string TeamTypeFilter(string strLoad, string strSend, string column)
        {
            // Only the exact strings "0" and "1" select load and delivery, and selecting both or
            // neither adds no filter. Each branch's ISNULL default lets a null type pass the
            // chosen filter. For example, strLoad "0" with strSend empty gives " AND
            // ISNULL(T.TEAMTYPE, 0) = 0".
            bool load = strLoad == "0";
            bool send = strSend == "1";
            if (load && !send)
                return " AND ISNULL(" + column + ", 0) = 0";
            if (send && !load)
                return " AND ISNULL(" + column + ", 1) = 1";
            return "";
        }

        private static string InList(string name, List<string> values, out string inClause)
        {
            string[] names = new string[values.Count];
            for (int i = 0; i < values.Count; i++)
                names[i] = name + i;
            inClause = string.Join(",", names);
            return inClause;
        }

        /// <summary>
        /// Uses the same name-plus-index numbering as InList, so the two must be called with the
        /// same name and list. Each call returns fresh parameter objects.
        /// </summary>
        private static SqlParameter[] Parms(string name, List<string> values)
        {
            SqlParameter[] parms = new SqlParameter[values.Count];
            for (int i = 0; i < values.Count; i++)
                parms[i] = new SqlParameter(name + i, values[i]);
            return parms;
        }

        /// <summary>
        /// Text fields go as DBNull when null, and the gid as an empty string. TEAMTYPE and
        /// ISTEAMSTATUS are passed as they are.
        /// </summary>
        private static SqlParameter[] CtnTruckParms(OpCtnTruckEntity entity, string strGID)
        {
            return new SqlParameter[] {
                new SqlParameter("@gid", strGID ?? ""),
                new SqlParameter("@ctn_id", (object)entity.CTN_ID ?? DBNull.Value),
                new SqlParameter("@le_id", (object)entity.LE_ID ?? DBNull.Value),
                new SqlParameter("@team_type", entity.TEAMTYPE),
                new SqlParameter("@is_team_status", entity.ISTEAMSTATUS),
                new SqlParameter("@truck_no", (object)entity.TRUCKNO ?? DBNull.Value),
                new SqlParameter("@driver", (object)entity.DRIVER ?? DBNull.Value),
                new SqlParameter("@identity_card", (object)entity.IDENTITYCARD ?? DBNull.Value),
                new SqlParameter("@mobile", (object)entity.MOBILE ?? DBNull.Value)
            };
        }
    }
}
