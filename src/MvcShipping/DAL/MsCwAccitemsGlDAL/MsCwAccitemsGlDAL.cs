/*
 * Reads and maintains a year-scoped chart of general-ledger accounts kept in cw_accitems_gl, where
 * each row links to its parent through PACCGID and the codes ZC, FZ, GT, QY, CB and SY act as
 * parents of top-level rows. Every query is limited to the year given by the first four characters
 * of BasicDataRefDAL.GetACCDATE(), so the current accounting date decides which rows are visible.
 * Reads build SQL text and hand it to SetData, which maps each row into the tree-shaped model
 * callers use. GetACCID proposes a new account before SaveDetailed stores it, onCopy carries last
 * year's tree forward, and every write runs in a transaction and reports through a DBResult's
 * Success and Message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.DataAccess;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.Models.MsCwAccitemsGl;
using System.Data.Common;
using System.Data.OleDb;

namespace CalbeRo.MvcShipping.DAL.MsCwAccitemsGlDAL
{
    /// <summary>
    /// Static members only; the database and the accounting date, read afresh on each call, are the
    /// only state the methods share.
    /// </summary>
    public class MsCwAccitemsGlDAL
    {
        /// <summary>
        /// Returns all accounts of the current accounting year, ordered by YEAR then ACCID. Each
        /// row also gets PACCID and PACCNAME from its parent row, id as a copy of gid, NAME as
        /// ACCID plus a space plus ACCNAME, and DR and CR fixed at 0.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl> GetDataList(string strCondition)
        {

            // Only the first four characters of this date are used here, as the year filter.
            string strACCDATE = BasicDataRefDAL.GetACCDATE();

            StringBuilder strSql = new StringBuilder();
            //读取数据的sql:e
            strSql.Append("SELECT *,PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),gid as [id],ACCID+' '+ACCNAME as [NAME],0 as DR,0 as CR");
            // The year is cut from the date inside SQL, so the same text in GetACCDATE drives
            // every query in this class.
            strSql.Append(" from [cw_accitems_gl] where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)");

            // strCondition is appended right after the year filter with no separator. A non-empty
            // value must therefore start with its own connective, such as " and ...". It must also
            // hold no ORDER BY, since the sort is appended after it.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(strCondition);
            }
            strSql.Append(" order by [YEAR],ACCID");
            return SetData(strSql);

        }

        /// <summary>
        /// Returns the first matching account of the current year. When nothing matches it returns
        /// a new empty model, so callers never get null. Unlike GetDataList, the " and " is added
        /// here, so condition must be a bare predicate.
        /// </summary>
        public static CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl GetData(string condition)
        {
            string strACCDATE = BasicDataRefDAL.GetACCDATE();

            StringBuilder strSql = new StringBuilder();
            //读取数据的sql:e
            strSql.Append("SELECT *,PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),gid as [id],ACCID+' '+ACCNAME as [NAME],0 as DR,0 as CR from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) ");
            if (!string.IsNullOrEmpty(condition))
            {
                // Every "root" substring anywhere in the condition is turned into "0" before it is
                // appended.
                condition = condition.Replace("root", "0");
                strSql.Append(" and " + condition);
            }
            List<CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl> _List =  SetData(strSql);
            // Only the first row is kept. This query has no ORDER BY, so when several rows match,
            // the database decides which one comes first.
            if (_List.Count > 0) return _List[0];
            return new CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl();
        }

        /// <summary>
        /// Runs the SQL on the default database from DatabaseFactory and maps each row to the
        /// model. The caller's SELECT must supply every column read below, including the computed
        /// PACCID, NAME, DR and CR, or the reader lookup fails.
        /// </summary>
        private static List<CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl> SetData(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl> _List = new List<MsCwAccitemsGl>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // Rows are read one at a time in query order, so the list keeps the ordering of
                // the SQL.
                while (dr.Read())
                {
                    MsCwAccitemsGl m = new MsCwAccitemsGl();

                    // Text columns are trimmed, so leading and trailing spaces stored in the table
                    // never reach callers or the string comparisons made on these values.
                    m.GID = dr["GID"] == null ? "" : System.Convert.ToString(dr["GID"]).Trim();
                    m.ACCID = dr["ACCID"] == null ? "" : System.Convert.ToString(dr["ACCID"]).Trim();
                    m.ACCNAME = dr["ACCNAME"] == null ? "" : System.Convert.ToString(dr["ACCNAME"]).Trim();
                    m.DETAILED = dr["DETAILED"] == null ? false : System.Convert.ToBoolean(dr["DETAILED"]);
                    m.DC = dr["DC"] == null ? "" : System.Convert.ToString(dr["DC"]).Trim();
                    m.ISFCY = dr["ISFCY"] == null ? false : System.Convert.ToBoolean(dr["ISFCY"]);
                    m.ISDEPTACC = dr["ISDEPTACC"] == null ? false : System.Convert.ToBoolean(dr["ISDEPTACC"]);
                    m.ISEMPLACC = dr["ISEMPLACC"] == null ? false : System.Convert.ToBoolean(dr["ISEMPLACC"]);
                    m.ISCORPACC = dr["ISCORPACC"] == null ? false : System.Convert.ToBoolean(dr["ISCORPACC"]);
                    m.ISITEMACC = dr["ISITEMACC"] == null ? false : System.Convert.ToBoolean(dr["ISITEMACC"]);
                    m.REMARKS = dr["REMARKS"] == null ? "" : System.Convert.ToString(dr["REMARKS"]).Trim();
                    m.YEAR = dr["YEAR"] == null ? "" : System.Convert.ToString(dr["YEAR"]).Trim();
                    m.MONTH = dr["MONTH"] == null ? "" : System.Convert.ToString(dr["MONTH"]).Trim();
                    m.PACCGID = dr["PACCGID"] == null ? "" : System.Convert.ToString(dr["PACCGID"]).Trim();
                    m.PACCID = dr["PACCID"] == null ? "" : System.Convert.ToString(dr["PACCID"]).Trim();
                    m.ACCATTRIBUTE = dr["ACCATTRIBUTE"] == null ? "" : System.Convert.ToString(dr["ACCATTRIBUTE"]).Trim();
                    m.ISENABLE = dr["ISENABLE"] == null ? false : System.Convert.ToBoolean(dr["ISENABLE"]);
                    m.ACCTYPE = dr["ACCTYPE"] == null ? "" : System.Convert.ToString(dr["ACCTYPE"]).Trim();
                    //额外的三列
                    m.id = dr["GID"] == null ? "" : System.Convert.ToString(dr["GID"]).Trim();
                    m.NAME = dr["NAME"] == null ? "" : System.Convert.ToString(dr["NAME"]).Trim();
                    

                    // DETAILED decides the node shape. A detailed account becomes a collapsed
                    // leaf, and any other account becomes an expanded branch. The bool is compared
                    // through its string form, "True" or "False", after lowering.
                    if (m.DETAILED.ToString().Trim().ToLower() == "true")
                    {
                        m.leaf = true;
                        m.expanded = false;
                    }
                    else
                    {
                        m.leaf = false;
                        m.expanded = true;
                    }
                    // Both queries that feed this method select DR and CR as literal 0, so these
                    // are always zero here.
                    m.DR = dr["DR"] == null ? 0 : System.Convert.ToDecimal(dr["DR"]);
                    m.CR = dr["CR"] == null ? 0 : System.Convert.ToDecimal(dr["CR"]);
                    _List.Add(m);
                }
                dr.Close();
            }
            return _List;
        }

        /// <summary>
        /// 删除命令
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeleteDetail(CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl headData)
        {
            // Removes one account, its currency links and its ledger rows in one transaction. It
            // first counts the other rows under the same parent. When the account is the parent's
            // only child, the parent is set back to DETAILED=1 and becomes a leaf again, which
            // reverses what SaveDetailed does when it adds a first child.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            // The connection is owned by this using block. Tran belongs to it, so every statement
            // below must be passed Tran to take part in the rollback.
            using (DbConnection Conn = db.CreateConnection())
            {
                Conn.Open();
                DbTransaction Tran = Conn.BeginTransaction();
                try
                {
                    CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
                    // The sibling count excludes the account itself. It is read through T_ALL_DA
                    // rather than on Tran, and it is parsed with int.Parse, so a non-numeric
                    // result lands in the catch like any other error.
                    int icount = int.Parse(da.GetStrSQL("inum", "select count(*) as inum from cw_accitems_gl where GID<>'" + SqlText(headData.GID) + "' and PACCGID='" + SqlText(headData.PACCGID) + "'"));
                    if (icount == 0)
                    {
                        // Example: parent P has children A and B. Deleting A finds icount=1 and
                        // leaves P alone. Deleting B afterwards finds icount=0, and P is marked
                        // detailed.
                        DbCommand sCommand1 = db.GetSqlStringCommand("update cw_accitems_gl set DETAILED=1 where gid='" + SqlText(headData.PACCGID.ToString()) + "'");
                        db.ExecuteNonQuery(sCommand1, Tran);
                    }

                    // Rows keyed by LINKGID are removed before the account row itself. All three
                    // deletes share Tran, so either all of them take effect or none do.
                    DbCommand sCommand2 = db.GetSqlStringCommand("delete from cw_accitems_currency where LINKGID='" + SqlText(headData.GID) + "'");
                    db.ExecuteNonQuery(sCommand2, Tran);

                    sCommand2 = db.GetSqlStringCommand("delete from cw_genleg_accitems where LINKGID='" + SqlText(headData.GID) + "'");
                    db.ExecuteNonQuery(sCommand2, Tran);

                    sCommand2 = db.GetSqlStringCommand("delete from cw_accitems_gl where GID='" + SqlText(headData.GID) + "'");
                    db.ExecuteNonQuery(sCommand2, Tran);

                    Tran.Commit();
                }
                catch (Exception)
                {
                    // Any failure rolls back every step, including the parent's DETAILED change,
                    // and returns early with Success=false and a generic message.
                    Tran.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Reached only after a successful commit, because the catch returns before this point.
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

        /// <summary>
        /// “复制”将上年科目复制到当年
        /// </summary>
        /// <returns></returns>
        public static DBResult onCopy()
        {
            // Copies last year's accounts into the current year in two separate transactions. The
            // first inserts the rows. The second repoints the copied children's PACCGID from last
            // year's parent GIDs to the new GIDs that carry the same ACCIDs. Because the two
            // commit separately, a failure in the second leaves the inserted rows in place with
            // their old parent links, while still returning Success=false.
            DBResult result = new DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();

            // The year comes from characters 1 to 4 of this date and the month from characters 6
            // and 7.
            string strACCDATE = BasicDataRefDAL.GetACCDATE();

            using (DbConnection Conn = db.CreateConnection())
            {
                Conn.Open();
                DbTransaction Tran = Conn.BeginTransaction();
                try
                {
                    // Each last-year row whose ACCID is not yet in the current year gets a fresh
                    // newid() GID, the current YEAR and MONTH cut from strACCDATE, and ISENABLE 0.
                    // PACCGID is copied unchanged, so after this insert the new children still
                    // point at last year's parent GIDs. Accounts already present in the current
                    // year are skipped, so a second run inserts nothing.
                    string strsql = "insert into cw_accitems_gl (GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,YEAR,MONTH,PACCGID,ACCATTRIBUTE,ISENABLE,ACCTYPE)(select newid() as GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,SUBSTRING('" + strACCDATE + "',1,4) as [YEAR],SUBSTRING('" + strACCDATE + "',6,2) as [MONTH],PACCGID,ACCATTRIBUTE,0 as ISENABLE,ACCTYPE from cw_accitems_gl where [YEAR]=(SUBSTRING('" + strACCDATE + "',1,4)-1) and ACCID not in (select ACCID from cw_accitems_gl where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)))";
                    DbCommand sCommand2 = db.GetSqlStringCommand(strsql);
                    db.ExecuteNonQuery(sCommand2, Tran);

                    Tran.Commit();
                }
                catch (Exception)
                {
                    // A failed insert rolls back and returns before the relinking pass starts.
                    Tran.Rollback();
                    result.Success = false;
                    result.Message = "“复制”出现错误，请重试！";
                    return result;
                }
            }

            // The second transaction opens only after the insert has committed, so the reads below
            // see the new rows.
            using (DbConnection Conn = db.CreateConnection())
            {
                Conn.Open();
                DbTransaction Tran = Conn.BeginTransaction();
                try
                {
                    // The CASE turns the six top-level codes into '0'. Rows that hang directly
                    // under a category therefore never pass the != "0" test below and keep their
                    // code as parent. ds1 holds last year's tree.
                    string strID = "SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,[YEAR],[MONTH],PACCGID=(case when (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY') then '0' else PACCGID end),ACCATTRIBUTE,ISENABLE,ACCTYPE from [cw_accitems_gl] WITH(NOLOCK) where [YEAR]=(SUBSTRING('" + strACCDATE + "',1,4)-1) order by [YEAR],ACCID";
                    DataSet ds1 = da.GetAllSQL(strID);
                    if (ds1 != null)
                    {
                        if (ds1.Tables[0].Rows.Count > 0)
                        {
                            // ds2 holds the current year's tree after the insert. It is read
                            // through T_ALL_DA with NOLOCK rather than on Tran.
                            string strID2 = "SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,[YEAR],[MONTH],PACCGID=(case when (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY') then '0' else PACCGID end),ACCATTRIBUTE,ISENABLE,ACCTYPE from [cw_accitems_gl] WITH(NOLOCK) where [YEAR]=SUBSTRING('" + strACCDATE + "',1,4) order by [YEAR],ACCID";
                            DataSet ds2 = da.GetAllSQL(strID2);
                            if (ds2 != null)
                            {
                                if (ds2.Tables[0].Rows.Count > 0)
                                {
                                    // For each last-year row i, the loop looks for a current-year
                                    // row j whose parent is i's GID. If one exists, it finds the
                                    // current-year row k with i's ACCID and moves every
                                    // current-year row whose parent is i's GID onto k's GID.
                                    // Example: last year, code 1002 has GID g1, and child 100201
                                    // was copied with PACCGID g1. This year 1002 has GID g2, so
                                    // all current-year children of g1 get PACCGID g2.
                                    for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                                    {
                                        for (int j = 0; j < ds2.Tables[0].Rows.Count; j++)
                                        {
                                            // The k scan runs once for every matching j, so the
                                            // same update can be issued several times. Only the
                                            // first one changes rows, because afterwards no
                                            // current-year row still has i's GID as its parent.
                                            if (ds1.Tables[0].Rows[i]["GID"].ToString().Trim() == ds2.Tables[0].Rows[j]["PACCGID"].ToString().Trim() && ds2.Tables[0].Rows[j]["PACCGID"].ToString().Trim() != "0")
                                            {
                                                for (int k=0;k<ds2.Tables[0].Rows.Count;k++)
                                                {
                                                    if (ds1.Tables[0].Rows[i]["ACCID"].ToString().Trim() == ds2.Tables[0].Rows[k]["ACCID"].ToString().Trim())
                                                    {
                                                        // Only rows of the current year are touched. Last
                                                        // year's rows keep their own parent links.
                                                        String sqlstr = "update cw_accitems_gl set PACCGID='" + ds2.Tables[0].Rows[k]["GID"].ToString().Trim() + "' where PACCGID='" + ds1.Tables[0].Rows[i]["GID"].ToString().Trim() + "' and [YEAR]=SUBSTRING('" + strACCDATE + "',1,4)";
                                                        DbCommand sCommand = db.GetSqlStringCommand(sqlstr);
                                                        db.ExecuteNonQuery(sCommand, Tran);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // All relinking updates commit together; an exception in any one of them
                    // undoes every relink of this pass.
                    Tran.Commit();
                }
                catch (Exception)
                {
                    Tran.Rollback();
                    result.Success = false;
                    result.Message = "“复制”出现错误，请重试！";
                    return result;
                }
            }
            // Success is reported only when both transactions have committed.
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

        /// <summary>
        /// 是否显示“复制”
        /// </summary>
        /// <param name="strACCDATE"></param>
        /// <returns></returns>
        public static DBResult isShowCopy(string strACCDATE)
        {
            // Reports through Message how many accounts the year of the given date holds. Success
            // is always true, so callers read Message. The date is passed in here rather than read
            // from GetACCDATE.
            DBResult result = new DBResult();

            Database db = DatabaseFactory.CreateDatabase();
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
            string strSql = "select count(*) as inum from cw_accitems_gl where [YEAR]=SUBSTRING('"+SqlText(strACCDATE)+"',1,4)";
            string inum = da.GetStrSQL("inum", strSql);
            // Only when the current-year count comes back as an empty string is the previous year
            // counted instead. If that is empty too, Message carries the fixed no-previous-year
            // text.
            if (inum == "")
            {
                inum = "0";
                strSql = "select count(*) as inum from cw_accitems_gl where [YEAR]=(SUBSTRING('" + SqlText(strACCDATE) + "',1,4)-1)";
                inum = da.GetStrSQL("inum", strSql);
                if (inum == "")
                {
                    inum = "无上年数据!";
                }
            }

            result.Success = true;
            result.Message = inum;
            return result;
        }

        /// <summary>
        /// 新增命令
        /// </summary>
        /// <param name="PGID">PGID：父ID;PACCID:编号;OpType：具体命令</param>
        /// <returns></returns>
        public static CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl GetACCID(string PGID, string PACCID, string OpType)
        {
            // Proposes a new, unsaved account for the add form. GID and id are "*", DETAILED is
            // true, the name is empty, and ACCID is the next code. With PGID empty, OpType is a
            // category code and the account is top-level under it; otherwise PGID is the parent
            // GID and PACCID is its code. Settings come from the last sibling, else from the
            // parent, else from per-category defaults. fuid collects the code as it is built.
            string fuid = "";

            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();

            CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl mi = new CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl();
            Database dbdb = DatabaseFactory.CreateDatabase();

            string strACCDATE = BasicDataRefDAL.GetACCDATE();

            // strACCDATE plus "-01" must parse as a date, so it has to carry a year and a month. A
            // one-digit month gets a leading zero, e.g. 3 becomes "03", matching the two-character
            // month that onCopy cuts from the same text.
            DateTime dt = DateTime.Parse(strACCDATE.Trim() + "-01");
            string year = dt.Year.ToString().Trim();
            string month = dt.Month.ToString().Trim();
            if (month.Length == 1) {
                month = "0" + month;
            }

            if (PGID == "") {

                // The sibling with the highest ACCID under the category is the base for the next
                // code.
                string strSql = "select top 1 * from cw_accitems_gl where [year]=SUBSTRING('" + strACCDATE + "',1,4) and PACCGID='" + SqlText(OpType) + "' order by ACCID desc";
                DataSet ds = da.GetAllSQL(strSql);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        mi.GID = "*";

                        // The next code keeps the width of the last one. For example, "1009"
                        // becomes 1010 and gives "1010". "0099" becomes 100, which is padded with
                        // one zero to "0100". int.Parse throws on codes that are not all digits,
                        // and nothing here catches it.
                        string stri = ds.Tables[0].Rows[0]["ACCID"].ToString().Trim();
                        int i1 = int.Parse(stri);
                        i1 = i1 + 1;
                        fuid = i1.ToString();
                        int istrilength = stri.Length - fuid.Length;
                        for (int i = 0; i < istrilength; i++)
                        {
                            fuid = "0" + fuid;
                        }
                        mi.ACCID = fuid;
                        mi.ACCNAME = "";
                        mi.DETAILED = true;
                        // The remaining settings are copied from the last sibling, including its
                        // YEAR and MONTH, rather than taken from strACCDATE.
                        mi.DC = ds.Tables[0].Rows[0]["DC"].ToString();
                        mi.ISFCY = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISFCY"].ToString());
                        mi.ISDEPTACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISDEPTACC"].ToString());
                        mi.ISEMPLACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISEMPLACC"].ToString());
                        mi.ISCORPACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISCORPACC"].ToString());
                        mi.ISITEMACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISITEMACC"].ToString());
                        mi.REMARKS = ds.Tables[0].Rows[0]["REMARKS"].ToString();
                        mi.YEAR = ds.Tables[0].Rows[0]["YEAR"].ToString();
                        mi.MONTH = ds.Tables[0].Rows[0]["MONTH"].ToString();
                        mi.PACCGID = OpType;
                        mi.PACCID = "";
                        mi.ACCATTRIBUTE = ds.Tables[0].Rows[0]["ACCATTRIBUTE"].ToString();
                        mi.ACCTYPE = ds.Tables[0].Rows[0]["ACCTYPE"].ToString();
                        mi.ISENABLE = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISENABLE"].ToString());
                        //额外的3列
                        mi.id = "*";
                        mi.NAME = "";
                        if (mi.DETAILED.ToString().Trim().ToLower() == "true")
                        {
                            mi.leaf = true;
                            mi.expanded = false;
                        }
                        else
                        {
                            mi.leaf = false;
                            mi.expanded = true;
                        }
                        mi.DR = 0;
                        mi.CR = 0;
                        return mi;
                    }
                }
                // There is no sibling in this category yet. The code is left empty for the user to
                // fill in, and the row takes the current year and month.
                mi.GID = "*";
                mi.ACCID = "";
                mi.ACCNAME = "";
                mi.DETAILED = true;
                mi.ISFCY = false;
                mi.ISDEPTACC = false;
                mi.ISEMPLACC = false;
                mi.ISCORPACC = false;
                mi.ISITEMACC = false;
                mi.REMARKS = "";
                mi.YEAR = year;
                mi.MONTH = month;
                mi.PACCGID = OpType;
                mi.PACCID = "";
                // These are fixed defaults per category code. Any other OpType leaves DC,
                // ACCATTRIBUTE and ACCTYPE unset.
                if (OpType == "ZC")
                {
                    mi.DC = "借";
                    mi.ACCATTRIBUTE = "资产";
                    mi.ACCTYPE = "流动资产";
                    
                }else if (OpType == "FZ") {
                    mi.DC = "贷";
                    mi.ACCATTRIBUTE = "负债";
                    mi.ACCTYPE = "流动负债";
                }
                else if (OpType == "GT")
                {
                    mi.DC = "借";
                    mi.ACCATTRIBUTE = "共同";
                    mi.ACCTYPE = "共同";
                }
                else if (OpType == "QY")
                {
                    mi.DC = "贷";
                    mi.ACCATTRIBUTE = "权益";
                    mi.ACCTYPE = "所有者权益";
                }
                else if (OpType == "CB")
                {
                    mi.DC = "借";
                    mi.ACCATTRIBUTE = "成本";
                    mi.ACCTYPE = "成本";
                }
                else if (OpType == "SY")
                {
                    mi.DC = "贷";
                    mi.ACCATTRIBUTE = "损益";
                    mi.ACCTYPE = "营业收入";
                }
                // A new top-level account without a sibling always starts disabled.
                mi.ISENABLE = false;

                mi.id = "*";
                mi.NAME = "";
                // DETAILED was set true just above, so this always yields a leaf. The branch
                // mirrors the one in SetData.
                if (mi.DETAILED.ToString().Trim().ToLower() == "true")
                {
                    mi.leaf = true;
                    mi.expanded = false;
                }
                else
                {
                    mi.leaf = false;
                    mi.expanded = true;
                }
                mi.DR = 0;
                mi.CR = 0;
                return mi;
            }
            else
            {
                // Child case: the last existing child of PGID supplies both the base code and the
                // settings.
                string strSql = "select top 1 * from cw_accitems_gl where [year]=SUBSTRING('" + strACCDATE + "',1,4) and PACCGID='" + SqlText(PGID) + "' order by ACCID desc";
                DataSet ds = da.GetAllSQL(strSql);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        mi.GID = "*";

                        // The parent code is removed from the child code, the remainder is
                        // incremented and padded to its old width, and then the parent code is put
                        // back in front. Example: parent "1002" with last child "100203" gives
                        // "03", then 4, then "04", then "100204".
                        string stri = ds.Tables[0].Rows[0]["ACCID"].ToString().Trim().Replace(PACCID, "");
                        int i1 = int.Parse(stri);
                        i1 = i1 + 1;
                        fuid = i1.ToString();
                        int istrilength = stri.Length - fuid.Length;
                        for (int i = 0; i < istrilength; i++)
                        {
                            fuid = "0" + fuid;
                        }
                        fuid = PACCID + fuid;
                        mi.ACCID = fuid;

                        mi.ACCNAME = "";
                        mi.DETAILED = true;
                        mi.DC = ds.Tables[0].Rows[0]["DC"].ToString();
                        mi.ISFCY = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISFCY"].ToString());
                        mi.ISDEPTACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISDEPTACC"].ToString());
                        mi.ISEMPLACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISEMPLACC"].ToString());
                        mi.ISCORPACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISCORPACC"].ToString());
                        mi.ISITEMACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISITEMACC"].ToString());
                        mi.REMARKS = ds.Tables[0].Rows[0]["REMARKS"].ToString();
                        mi.YEAR = ds.Tables[0].Rows[0]["YEAR"].ToString();
                        mi.MONTH = ds.Tables[0].Rows[0]["MONTH"].ToString();
                        // The parent link and code come from the arguments, not from the sibling
                        // row, so the proposal always sits under the requested parent.
                        mi.PACCGID = PGID;
                        mi.PACCID = PACCID;
                        mi.ACCATTRIBUTE = ds.Tables[0].Rows[0]["ACCATTRIBUTE"].ToString();
                        mi.ISENABLE = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISENABLE"].ToString());
                        mi.ACCTYPE = ds.Tables[0].Rows[0]["ACCTYPE"].ToString();

                        //额外的3列
                        mi.id = "*";
                        mi.NAME = "";
                        if (mi.DETAILED.ToString().Trim().ToLower() == "true")
                        {
                            mi.leaf = true;
                            mi.expanded = false;
                        }
                        else
                        {
                            mi.leaf = false;
                            mi.expanded = true;
                        }
                        mi.DR = 0;
                        mi.CR = 0;
                        return mi;
                    }
                }

                // The parent has no children yet, so the parent row itself supplies the settings.
                // The first child code is the parent code plus "01", e.g. "1002" gives "100201".
                strSql = "select top 1 * from cw_accitems_gl where [year]=SUBSTRING('" + strACCDATE + "',1,4) and GID='" + SqlText(PGID) + "' order by ACCID desc";
                ds = da.GetAllSQL(strSql);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        mi.GID = "*";
                        mi.ACCID = PACCID + "01";
                        mi.ACCNAME = "";
                        mi.DETAILED = true;
                        mi.DC = ds.Tables[0].Rows[0]["DC"].ToString();
                        mi.ISFCY = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISFCY"].ToString());
                        mi.ISDEPTACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISDEPTACC"].ToString());
                        mi.ISEMPLACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISEMPLACC"].ToString());
                        mi.ISCORPACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISCORPACC"].ToString());
                        mi.ISITEMACC = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISITEMACC"].ToString());
                        mi.REMARKS = ds.Tables[0].Rows[0]["REMARKS"].ToString();
                        mi.YEAR = ds.Tables[0].Rows[0]["YEAR"].ToString();
                        mi.MONTH = ds.Tables[0].Rows[0]["MONTH"].ToString();
                        mi.PACCGID = PGID;
                        mi.PACCID = PACCID;
                        mi.ACCATTRIBUTE = ds.Tables[0].Rows[0]["ACCATTRIBUTE"].ToString();
                        mi.ACCTYPE = ds.Tables[0].Rows[0]["ACCTYPE"].ToString();
                        mi.ISENABLE = Convert.ToBoolean(ds.Tables[0].Rows[0]["ISENABLE"].ToString());

                        //额外的3列
                        mi.id = "*";
                        mi.NAME = "";
                        if (mi.DETAILED.ToString().Trim().ToLower() == "true")
                        {
                            mi.leaf = true;
                            mi.expanded = false;
                        }
                        else
                        {
                            mi.leaf = false;
                            mi.expanded = true;
                        }
                        mi.DR = 0;
                        mi.CR = 0;
                        return mi;
                    }
                }

                // If PGID matches neither a child nor a parent in the current year, the model
                // comes back with default values only. Nothing in it marks the lookup as failed.
                return mi;
            }
        }

        /// <summary>
        /// 保存命令(修该保存或添加保存)
        /// </summary>
        /// <param name="headData">内容</param>
        /// <param name="PGID">父亲ID</param>
        /// <param name="PACCID">父编号代码</param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult SaveDetailed(CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl headData, string PGID,string PACCID,string PACCNAME, string USERID)
        {
            // Adds headData as a new child under PGID and moves everything that referred to the
            // parent onto the child, all in one SQL transaction. PACCID and PACCNAME are the
            // parent's code and name. The order is fixed: insert the child, retarget voucher
            // lines, ledger rows and design mappings, mark the parent non-detailed, then rebuild
            // the parent's ledger rows from the child's. Any exception rolls back everything and
            // returns Success=false.
            DBResult result = new DBResult();
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
            string strACCDATE = BasicDataRefDAL.GetACCDATE();
            // YEAR and MONTH come from the accounting date, not from headData. The month is padded
            // to two characters, as in GetACCID.
            headData.YEAR = DateTime.Parse(strACCDATE + "-01").Year.ToString();
            headData.MONTH=DateTime.Parse(strACCDATE + "-01").Month.ToString();
            if (headData.MONTH.ToString().Length == 1)
            {
                headData.MONTH = "0" + headData.MONTH.ToString();
            }
            // The parent link is always the trimmed PGID argument, whatever headData carried.
            headData.PACCGID = PGID.Trim();
            // strPACCID holds the parent's own PACCGID, which is the GID or category code one
            // level up. It is read through T_ALL_DA before the transaction starts, and together
            // with PACCNAME it gives the text that is searched for in ACCALL below.
            string strPACCID = da.GetStrSQL("PACCGID", "select top 1 PACCGID from cw_accitems_gl where GID='" + SqlText(PGID.Trim()) + "'");
            string strPACCNAME = BasicDataRefDAL.setCAGA(strPACCID, PACCNAME);
            using (SqlTransaction Tran = SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //修改其他科目时，三个主表和对应的凭证中科目的名称也要修改
                    string sqlstr = "";
                    //复制数据到下级
                    sqlstr = "INSERT INTO [cw_accitems_gl]([GID],[ACCID],[ACCNAME],[DETAILED],[DC],[ISFCY],[ISDEPTACC],[ISEMPLACC],[ISCORPACC],[ISITEMACC],[REMARKS],[YEAR],[MONTH],[PACCGID],[ACCATTRIBUTE],[ISENABLE],[ACCTYPE]) select '" + SqlText(headData.GID.ToString().Trim()) + "','" + SqlText(headData.ACCID.ToString().Trim()) + "','" + SqlText(headData.ACCNAME.ToString().Trim()) + "','True',DC,'" + headData.ISFCY.ToString().Trim() + "','" + headData.ISDEPTACC.ToString().Trim() + "','" + headData.ISEMPLACC.ToString().Trim() + "','" + headData.ISCORPACC.ToString().Trim() + "','" + headData.ISITEMACC.ToString().Trim() + "',REMARKS,'" + headData.YEAR.ToString().Trim() + "','" + headData.MONTH.ToString().Trim() + "','" + SqlText(headData.PACCGID.ToString().Trim()) + "',ACCATTRIBUTE,ISENABLE,ACCTYPE from cw_accitems_gl WITH(NOLOCK) where gid='" + SqlText(PGID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    //修改ACCID和ACCNAME在账套中
                    sqlstr = "UPDATE [Cw_Vouitems_Gl] SET [ACCID] = '" + SqlText(headData.ACCID.ToString().Trim()) + "',[ACCNAME] = '" + SqlText(headData.ACCNAME.ToString().Trim()) + "',[ACCALL] = replace(ACCALL,'" + SqlText(strPACCNAME) + "','" + SqlText(strPACCNAME) + "_" + SqlText(headData.ACCNAME.ToString().Trim()) + "'),[MODIFIEDUSER] = '" + SqlText(USERID) + "',[MODIFIEDTIME] = GETDATE() WHERE ACCID='" + SqlText(PACCID) + "' and ACCNAME='" + SqlText(PACCNAME) + "' and ORDNO in (select ORDNO from cw_vouchers_gl WHERE ACCYEAR=SUBSTRING('" + strACCDATE + "',1,4))";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);

                    //修改会计科目明细账的关联科目id
                    sqlstr = "UPDATE [cw_genleg_accitems] SET [LINKGID] = '" + SqlText(headData.GID.ToString().Trim()) + "',[MODIFIEDUSER] = '" + SqlText(USERID) + "',[MODIFIEDTIME] = GETDATE() WHERE LINKGID='" + SqlText(PGID) + "' and [year]=SUBSTRING('" + strACCDATE + "',1,4)";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);

                    //修改program_design_design表中科目
                    sqlstr = "UPDATE [cw_design_gl] SET [AR] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [AR]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [AP] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [AP]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [APFC] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [APFC]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [MBINCOME] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [MBINCOME]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [MBSPENDING] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [MBSPENDING]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [TMFCI] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [TMFCI]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [TMSFC] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [TMSFC]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [CASH] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [CASH]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [APMBSPENDING] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [APMBSPENDING]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [APTMSFC] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [APTMSFC]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [ARMBSPENDING] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [ARMBSPENDING]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [ARTMSFC] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [ARTMSFC]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [OUTPUTTAX] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [OUTPUTTAX]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [INPUTTAX] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [INPUTTAX]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    sqlstr = "UPDATE [cw_design_gl] SET [EGOL] = '" + SqlText(headData.ACCID.ToString().Trim()) + "' WHERE [EGOL]='" + SqlText(PACCID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);

                    //Program_Design_Design的基础科目添加科目时
                    sqlstr = "update cw_accitems_gl set DETAILED=0 where GID='" + SqlText(PGID) + "'";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                    //给下级科目添加财务数据
                    sqlstr = "INSERT INTO [cw_genleg_accitems]([GID],[YEAR],[MONTH],[LINKGID],[DEPTACC],[EMPLACC],[CORPACC],[ITEMACC],[CURRENCY],[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],[AMTDR],[AMTCR],[AMTBLC],[AMTLASTDR],[AMTLASTCR],[AMTLASTBLC],[FCYYEARDR],[FCYYEARCR],[FCYYEARBLC],[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR],[FCYLASTBLC],[QTYYEARDR],[QTYYEARCR],[QTYYEARBLC],[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],[QTYLASTCR],[QTYLASTBLC],[PFADR],[PFACR],[CORPID],[ISDELETE],[DELETEUSER],[DELETETIME],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[ISENABLE],[ACCDATE],[STARTGID],IsInitialEntry) select newid(),[YEAR],[MONTH],'" + SqlText(PGID) + "','','','','',CURRENCY,isnull(sum(AMTYEARDR),0),isnull(sum(AMTYEARCR),0),isnull(sum(AMTYEARBLC),0),isnull(sum(AMTDR),0),isnull(sum(AMTCR),0),isnull(sum(AMTBLC),0),isnull(sum(AMTLASTDR),0),isnull(sum(AMTLASTCR),0),isnull(sum(AMTLASTBLC),0),isnull(sum(FCYYEARDR),0),isnull(sum(FCYYEARCR),0),isnull(sum(FCYYEARBLC),0),isnull(sum(FCYDR),0),isnull(sum(FCYCR),0),isnull(sum(FCYBLC),0),isnull(sum(FCYLASTDR),0),isnull(sum(FCYLASTCR),0),isnull(sum(FCYLASTBLC),0),isnull(sum(QTYYEARDR),0),isnull(sum(QTYYEARCR),0),isnull(sum(QTYYEARBLC),0),isnull(sum(QTYDR),0),isnull(sum(QTYCR),0),isnull(sum(QTYBLC),0),isnull(sum(QTYLASTDR),0),isnull(sum(QTYLASTCR),0),isnull(sum(QTYLASTBLC),0),isnull(sum(PFADR),0),isnull(sum(PFACR),0),CORPID,'False','" + SqlText(USERID) + "',GETDATE(),'" + SqlText(USERID) + "',GETDATE(),'" + SqlText(USERID) + "',GETDATE(),ISENABLE,([YEAR]+'-'+[MONTH]),STARTGID,IsInitialEntry from [cw_genleg_accitems] WITH(NOLOCK) where [LINKGID]='" + SqlText(headData.GID.ToString().Trim()) + "' and [year]=SUBSTRING('" + strACCDATE + "',1,4) group by [YEAR],[MONTH],CURRENCY,CORPID,ISENABLE,STARTGID,IsInitialEntry";
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);

                    Tran.Commit();
                }
                catch (Exception)
                {
                    Tran.Rollback();
                    result.Success = false;
                    result.Message = "操作出现错误，请重试!";
                    return result;
                }
                finally
                {
                    // SqlHelper closes the connection and the transaction is disposed on both
                    // success and failure. The using block then disposes Tran again.
                    SqlHelper.CloseConnection();
                    Tran.Dispose();
                }
            }

            result.Success = true;
            result.Message = "操作成功";

            return result;
        }

        /// <summary>
        /// 修改化会计科目时，三个主表和对应的凭证中科目的名称也要修改
        /// </summary>
        /// <param name="headData">内容</param>
        /// <param name="USERID"></param>
        /// <returns></returns>
        public static DBResult updateName(string newACCID, string oldACCID, string newACCNAME, string oldACCNAME, CalbeRo.MvcShipping.Models.MsCwAccitemsGl.MsCwAccitemsGl headData, string USERID)
        {
            // Changes an account's code and name wherever they are stored by value: current-year
            // voucher lines and the design mappings. headData only supplies the parent used to
            // build the full names; the cw_accitems_gl row itself is not updated here. Everything
            // runs in one transaction, and any exception rolls back and returns Success=false.
            DBResult result = new DBResult();

            string strACCDATE = BasicDataRefDAL.GetACCDATE();

            string strPACCGID = headData.PACCGID.ToString().Trim();

            string strOldACCNAME = oldACCNAME;
            string strNewACCNAME = newACCNAME;
            // Under a category code, the plain names are used for the ACCALL replace. Under a real
            // parent, both names are passed through BasicDataRefDAL.setCAGA with the parent GID
            // first.
            if (strPACCGID != "ZC" && strPACCGID != "FZ" && strPACCGID != "GT" && strPACCGID != "QY" && strPACCGID != "CB" && strPACCGID != "SY")
            {
                strOldACCNAME = BasicDataRefDAL.setCAGA(strPACCGID, oldACCNAME);
                strNewACCNAME = BasicDataRefDAL.setCAGA(strPACCGID, newACCNAME);
            }
                using (SqlTransaction Tran = SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
                {
                    try
                    {
                        //修改其他科目时，三个主表和对应的凭证中科目的名称也要修改
                        //修改program_Glvoitems表中当年的
                        string sqlstr = "UPDATE [Cw_Vouitems_Gl] SET [ACCID] = '" + SqlText(newACCID) + "',[ACCNAME] = '" + SqlText(newACCNAME) + "',[ACCALL] = replace(ACCALL,'" + SqlText(strOldACCNAME) + "','" + SqlText(strNewACCNAME) + "'),[MODIFIEDUSER] = '" + SqlText(USERID) + "',[MODIFIEDTIME] = GETDATE() WHERE ACCID='" + SqlText(oldACCID) + "' and ACCNAME='" + SqlText(oldACCNAME) + "' and ORDNO in (select ORDNO from cw_vouchers_gl WHERE ACCYEAR=SUBSTRING('" + strACCDATE + "',1,4))";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);


                        //修改project_Design_Design表中科目
                        sqlstr = "UPDATE [cw_design_gl] SET [AR] = '" + SqlText(newACCID) + "' WHERE [AR]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [AP] = '" + SqlText(newACCID) + "' WHERE [AP]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [APFC] = '" + SqlText(newACCID) + "' WHERE [APFC]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [MBINCOME] = '" + SqlText(newACCID) + "' WHERE [MBINCOME]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [MBSPENDING] = '" + SqlText(newACCID) + "' WHERE [MBSPENDING]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [TMFCI] = '" + SqlText(newACCID) + "' WHERE [TMFCI]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [TMSFC] = '" + SqlText(newACCID) + "' WHERE [TMSFC]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [CASH] = '" + SqlText(newACCID) + "' WHERE [CASH]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [APMBSPENDING] = '" + SqlText(newACCID) + "' WHERE [APMBSPENDING]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [APTMSFC] = '" + SqlText(newACCID) + "' WHERE [APTMSFC]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [ARMBSPENDING] = '" + SqlText(newACCID) + "' WHERE [ARMBSPENDING]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [ARTMSFC] = '" + SqlText(newACCID) + "' WHERE [ARTMSFC]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [OUTPUTTAX] = '" + SqlText(newACCID) + "' WHERE [OUTPUTTAX]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [INPUTTAX] = '" + SqlText(newACCID) + "' WHERE [INPUTTAX]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);
                        sqlstr = "UPDATE [cw_design_gl] SET [EGOL] = '" + SqlText(newACCID) + "' WHERE [EGOL]='" + SqlText(oldACCID) + "'";
                        SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sqlstr);

                        Tran.Commit();

                    }
                    catch (Exception)
                    {
                        // A failure in any single statement undoes the voucher update and every
                        // mapping update together.
                        Tran.Rollback();
                        result.Success = false;
                        result.Message = "操作出现错误，请重试!";
                        return result;
                    }
                    finally
                    {
                        // As in SaveDetailed, cleanup runs on both success and failure before the
                        // using block disposes Tran.
                        SqlHelper.CloseConnection();
                        Tran.Dispose();
                    }
                }            
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

        public static string GetIsDisable(string sACCID)
        {
            // Returns "true" when proc_isCwAccitemsBeing returns 1 for the current-year account
            // with code sACCID, and "false" otherwise. An unknown code also gives "false". The
            // result is a string, not a bool.
            string strACCDATE = BasicDataRefDAL.GetACCDATE();
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
            string isdisable = "false";
            // Only the first current-year row with this code is used.
            string strSql = "select top 1 * from cw_accitems_gl where [year]=SUBSTRING('" + strACCDATE + "',1,4) and ACCID='" + SqlText(sACCID) + "'";
            DataSet ds = da.GetAllSQL(strSql);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    SqlParameter[] parameters = new SqlParameter[] {
				        new SqlParameter("@GID", SqlDbType.VarChar, 36),
				        new SqlParameter("@ACCID", SqlDbType.VarChar, 16),
				        new SqlParameter("@ACCNAME",SqlDbType.VarChar,60)
					};

                    // The parameter values come from the stored row rather than from sACCID, so
                    // the procedure sees the trimmed GID, code and name exactly as saved.
                    parameters[0].Value = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                    parameters[1].Value = ds.Tables[0].Rows[0]["ACCID"].ToString().Trim();
                    parameters[2].Value = ds.Tables[0].Rows[0]["ACCNAME"].ToString().Trim();

                    using (SqlConnection Conn = new SqlConnection(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
                    {
                        // The connection is created here and disposed by the using block. Only a
                        // return value of exactly 1 counts as "true".
                        int i = SqlHelper.ExecuteSqlStoredProcedureReturn(Conn, "proc_isCwAccitemsBeing", parameters);
                        if (i == 1)
                        {
                            isdisable = "true";
                        }
                        else
                        {
                            isdisable = "false";
                        }
                    }
                }
            }
            return isdisable.Trim();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
        /// "a'b" becomes "a''b". null is returned unchanged, and when it is concatenated into SQL
        /// text it adds nothing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

    }

}
