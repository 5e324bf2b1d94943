/*
 * Reads and writes tank-container records and three kinds of child rows (no-lane items,
 * inspections and insurance) through Enterprise Library's Database object. Query methods build SQL
 * text from a caller-supplied WHERE fragment and an optional sort key. A private mapper for each
 * row type then reads every selected column into model objects, turning dates into formatted
 * strings and leaving properties unset for DBNull. Write methods open a connection, start one
 * transaction, run a parameterized command per list item or imported row, and commit only when
 * every command succeeds; any exception rolls all of them back. Child rows point at their tank
 * through LINKGID, and each call creates its own Database, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using CalbeRo.MvcContainer.Models.MsCodeCtnTk;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcContainer.DAL.MsCodeCtnTk
{
    /// <summary>
    /// Holds only static methods, so callers need no instance. Every method gets its own Database
    /// from DatabaseFactory.CreateDatabase(), which uses the default configured connection.
    /// </summary>
    public class MsCodeCtnTkDAL
    {
        /// <summary>
        ///  查询列表
        /// </summary>
        public static List<CodeCtnTk> GetDataList(string strCondition, string companyid, string sort = null)
        {
            // Each single quote in the id is doubled so it stays inside the literal: an id of O'K
            // becomes c.COMPANYID='O''K'. A null companyid becomes c.COMPANYID='', which matches
            // only rows whose COMPANYID is empty.
            string comStr = " c.COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'";
            if (!String.IsNullOrEmpty(comStr))
            {
                // The company filter is ANDed after the caller's condition. For example,
                // "c.CTNSTATUS='1'" and company X give "c.CTNSTATUS='1' and  c.COMPANYID='X'".
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + comStr;
                }
                else { strCondition = comStr; }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT c.GID,c.CTNNO,c.CTNPROP,c.NAMEPLATE,c.OWNERCTN,c.MADEDATE,c.MADEFACTORY,c.TANKWALLTHICK");
            strSql.Append(",c.HEADTHICK,c.TANKVOLUMN,c.TAREWEIGHT,c.MAXWORKINGGPRESSURE,c.TESTINGGPRESSURE,c.DESIGNTEMPERATUREB,c.DESIGNTEMPERATUREE");
            strSql.Append(",c.TRAILPEDAL,c.AIRVALVE,c.SAFETYVALVE,c.TOPVALVE,c.BOTTOMVALVE,c.EXSITSIPHONPIPE,c.EXSITPRESSUREGAUGE");
            // These four columns carry no c. prefix, so SQL Server resolves them by name across
            // code_ctntk and the three joined views. A column of the same name added to a view
            // would make them ambiguous.
            strSql.Append(",[EXSITTOPOVERFLOWBOX],[EXSITINTOOVERFLOWBOX],[EXSITBOTTONVALVEDUSTCOVER],[STEAMPIPE],c.REMARKS");
            strSql.Append(",c.INPUTBY,c.INPUTTIME,c.COMPANYID,c.INSPECTION_EXPIRE_DATE,c.INSURANCE_EXPIRE_DATE,c.CTNSTATUS,c.ISSTOPUSE");
            // Correlated subquery that gives the ShowName of the user whose GID equals INPUTBY. It
            // yields NULL when no user matches, and the mapper then stores an empty string.
            strSql.Append(",(select ShowName from [user] where GID=c.INPUTBY) as INPUTBYREF");
            // Takes the GOODSNAME of the op_ctnbscard row with the latest PORTLOAD_CNT_TIME for
            // the same container number, so PREGOODNAME is the most recently loaded goods name or
            // NULL.
            strSql.Append(",(select TOP 1 GOODSNAME FROM op_ctnbscard WHERE CTNNO=c.CTNNO ORDER BY PORTLOAD_CNT_TIME DESC) as PREGOODNAME");

            // Columns from the joined views are renamed here (BSNO to INSURANCENO, BEGINDATE to
            // INBEGINDATE and so on) because SetData reads them by these alias names.
            strSql.Append(",N.INSPECTDATE,I.BSNO INSURANCENO,I.BEGINDATE INBEGINDATE,I.ENDDATE INENDDATE");
            strSql.Append(",B.VDESTPORT CURPORT,B.VCURSTATOIN CURSTATOIN,c.CTNRENT");
          
            strSql.Append(" from code_ctntk  c ");
            // Left joins keep every tank even without inspection, insurance or card rows; those
            // columns then come back NULL. If a view returns several rows for one GID or CTNNO,
            // the tank appears once per matching row.
            strSql.Append(" left join v_top_Code_CtnTkInspect N ON (N.LINKGID=c.GID) ");
            strSql.Append(" left join v_top_Code_CtnTkInsurance I ON (I.LINKGID=c.GID) ");
            strSql.Append(" left join v_top_opctnbscard B ON (B.CTNNO=c.CTNNO) ");
            
            // strCondition is never empty at this point because the company filter was just added,
            // so WHERE is always appended.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            // An empty or null result from Getsortstring falls back to the newest INPUTTIME first.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC");
            }
            
            // Runs the assembled text and maps the rows; SetData reads every column listed above
            // by name.
            return SetData(strSql);
            
        }

        /// <summary>
        ///  查询列表
        /// </summary>
        public static string GetDataListStr(string strCondition, string companyid, string sort = null)
        {
            string comStr = " c.COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'";
            if (!String.IsNullOrEmpty(comStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + comStr;
                }
                else { strCondition = comStr; }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT c.GID,c.CTNNO,c.CTNPROP,c.NAMEPLATE,c.OWNERCTN,c.MADEDATE,c.MADEFACTORY,c.TANKWALLTHICK");
            strSql.Append(",c.HEADTHICK,c.TANKVOLUMN,c.TAREWEIGHT,c.MAXWORKINGGPRESSURE,c.TESTINGGPRESSURE,c.DESIGNTEMPERATUREB,c.DESIGNTEMPERATUREE");
            strSql.Append(",c.TRAILPEDAL,c.AIRVALVE,c.SAFETYVALVE,c.TOPVALVE,c.BOTTOMVALVE,c.EXSITSIPHONPIPE,c.EXSITPRESSUREGAUGE");
            strSql.Append(",[EXSITTOPOVERFLOWBOX],[EXSITINTOOVERFLOWBOX],[EXSITBOTTONVALVEDUSTCOVER],[STEAMPIPE],c.REMARKS");
            strSql.Append(",c.INPUTBY,c.INPUTTIME,c.COMPANYID,c.INSPECTION_EXPIRE_DATE,c.INSURANCE_EXPIRE_DATE,c.CTNSTATUS,c.ISSTOPUSE");
            strSql.Append(",(select ShowName from [user] where GID=c.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select TOP 1 GOODSNAME FROM op_ctnbscard WHERE CTNNO=c.CTNNO ORDER BY PORTLOAD_CNT_TIME DESC) as PREGOODNAME");

            strSql.Append(",N.INSPECTDATE,I.BSNO INSURANCENO,I.BEGINDATE INBEGINDATE,I.ENDDATE INENDDATE");
            strSql.Append(",B.VDESTPORT CURPORT,B.VCURSTATOIN CURSTATOIN,c.CTNRENT");

            strSql.Append(" from code_ctntk c ");
            strSql.Append(" left join v_top_Code_CtnTkInspect N ON (N.LINKGID=c.GID) ");
            strSql.Append(" left join v_top_Code_CtnTkInsurance I ON (I.LINKGID=c.GID) ");
            strSql.Append(" left join v_top_opctnbscard B ON (B.CTNNO=c.CTNNO) ");

            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC");
            }
            // The caller gets the full SELECT including the ORDER BY clause.
            return strSql.ToString();

        }

        /// <summary>
        ///  查询列表
        /// </summary>
        public static List<CodeCtnTk> GetDataDateList(string strCondition, string companyid, string sort = null)
        {
            string comStr = " c.COMPANYID='" + (companyid ?? "").Replace("'", "''") + "'";
            if (!String.IsNullOrEmpty(comStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + comStr;
                }
                else { strCondition = comStr; }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT c.GID,c.CTNNO,c.CTNPROP,c.NAMEPLATE,c.OWNERCTN,c.MADEDATE,c.MADEFACTORY,c.TANKWALLTHICK");
            strSql.Append(",c.HEADTHICK,c.TANKVOLUMN,c.TAREWEIGHT,c.MAXWORKINGGPRESSURE,c.TESTINGGPRESSURE,c.DESIGNTEMPERATUREB,c.DESIGNTEMPERATUREE");
            strSql.Append(",c.TRAILPEDAL,c.AIRVALVE,c.SAFETYVALVE,c.TOPVALVE,c.BOTTOMVALVE,c.EXSITSIPHONPIPE,c.EXSITPRESSUREGAUGE");
            strSql.Append(",[EXSITTOPOVERFLOWBOX],[EXSITINTOOVERFLOWBOX],[EXSITBOTTONVALVEDUSTCOVER],[STEAMPIPE],c.REMARKS");
            // Unlike GetDataList, CURPORT and CURSTATOIN come from the tank table itself and
            // op_ctnbscard is not joined. The names still match what SetData reads.
            strSql.Append(",c.INPUTBY,c.INPUTTIME,c.COMPANYID,c.INSPECTION_EXPIRE_DATE,c.INSURANCE_EXPIRE_DATE,c.CURPORT,c.CURSTATOIN,c.CTNSTATUS,c.ISSTOPUSE");
            strSql.Append(",(select ShowName from [user] where GID=c.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select TOP 1 GOODSNAME FROM op_ctnbscard WHERE CTNNO=c.CTNNO ORDER BY PORTLOAD_CNT_TIME DESC) as PREGOODNAME");

            // No current-location columns follow here; the c.CURPORT and c.CURSTATOIN columns
            // above provide them.
            strSql.Append(",N.INSPECTDATE,I.BSNO INSURANCENO,I.BEGINDATE INBEGINDATE,I.ENDDATE INENDDATE,c.CTNRENT");
            strSql.Append(" from code_ctntk  c ");
            
            strSql.Append(" left join v_top_Code_CtnTkInspect N ON (N.LINKGID=c.GID) ");
            strSql.Append(" left join v_top_Code_CtnTkInsurance I ON (I.LINKGID=c.GID) ");

            // The cutoff is 15 days after the current server time. If run on day D, an insurance
            // ending on D+10 qualifies, and so does an inspection dated 360 days ago, since one
            // year after it is about D+5. A tank with no joined inspection or insurance row
            // compares against NULL on both sides and is left out.
            strSql.Append(" where (I.ENDDATE<dateadd(day,15,GETDATE()) OR dateadd(yy,1,N.INSPECTDATE)<dateadd(day,15,GETDATE())) ");
            if (strCondition.Trim() != string.Empty)
            {
                // AND is used here because the WHERE clause already exists. The caller's condition
                // already carries the company filter.
                strSql.Append(" and " + strCondition);
            }

            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC");
            }
            return SetData(strSql);

        }


        /// <summary>
        ///  查询
        /// </summary>
        public static CodeCtnTk GetData(string condition, string companyid)
        {
            CodeCtnTk obj = null;
            // The whole list is fetched and ordered by INPUTTIME DESC, so when several rows match,
            // the most recently entered one is returned.
            List<CodeCtnTk> list = GetDataList(condition, companyid);
            if (list.Count > 0)
                obj = list[0];
            if (obj == null)
            {
                obj = new CodeCtnTk();
                obj.COMPANYID = companyid;
            }
            return obj;
        }

        /// <summary>
        ///  查询
        /// </summary>
        /// <param name="strSql">sql</param>
        private static List<CodeCtnTk> SetData(StringBuilder strSql)
        {
            List<CodeCtnTk> list = new List<CodeCtnTk>();

            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader, and with it the connection that ExecuteReader
            // opened, even if mapping a row throws.
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    CodeCtnTk dataobj = new CodeCtnTk();
                    #region SQLRead
                    // Convert.ToString turns DBNull into an empty string, so text properties are
                    // never null after mapping.
                    dataobj.GID = Convert.ToString(dataReader["GID"]);
                    dataobj.CTNNO = Convert.ToString(dataReader["CTNNO"]);
                    dataobj.CTNPROP = Convert.ToString(dataReader["CTNPROP"]);
                    dataobj.CTNSTATUS = Convert.ToString(dataReader["CTNSTATUS"]);
                    dataobj.NAMEPLATE = Convert.ToString(dataReader["NAMEPLATE"]);
                    dataobj.OWNERCTN = Convert.ToString(dataReader["OWNERCTN"]);
                    // Nullable columns are tested for DBNull first because Convert.ToDateTime and
                    // Convert.ToDecimal throw on it. A skipped property keeps its default value.
                    // Dates are stored as "yyyy-MM-dd" text, while INPUTTIME keeps the time of
                    // day.
                    if (!(dataReader["MADEDATE"] is DBNull)) dataobj.MADEDATE = Convert.ToDateTime(dataReader["MADEDATE"]).ToString("yyyy-MM-dd");
                    dataobj.MADEFACTORY = Convert.ToString(dataReader["MADEFACTORY"]);
                    if (!(dataReader["TANKWALLTHICK"] is DBNull)) dataobj.TANKWALLTHICK = Convert.ToDecimal(dataReader["TANKWALLTHICK"]);
                    if (!(dataReader["HEADTHICK"] is DBNull)) dataobj.HEADTHICK = Convert.ToDecimal(dataReader["HEADTHICK"]);
                    if (!(dataReader["TANKVOLUMN"] is DBNull)) dataobj.TANKVOLUMN = Convert.ToDecimal(dataReader["TANKVOLUMN"]);
                    if (!(dataReader["TAREWEIGHT"] is DBNull)) dataobj.TAREWEIGHT = Convert.ToDecimal(dataReader["TAREWEIGHT"]);
                    if (!(dataReader["MAXWORKINGGPRESSURE"] is DBNull)) dataobj.MAXWORKINGGPRESSURE = Convert.ToDecimal(dataReader["MAXWORKINGGPRESSURE"]);
                    if (!(dataReader["TESTINGGPRESSURE"] is DBNull)) dataobj.TESTINGGPRESSURE = Convert.ToDecimal(dataReader["TESTINGGPRESSURE"]);
                    if (!(dataReader["DESIGNTEMPERATUREB"] is DBNull)) dataobj.DESIGNTEMPERATUREB = Convert.ToDecimal(dataReader["DESIGNTEMPERATUREB"]);
                    if (!(dataReader["DESIGNTEMPERATUREE"] is DBNull)) dataobj.DESIGNTEMPERATUREE = Convert.ToDecimal(dataReader["DESIGNTEMPERATUREE"]);
                    dataobj.TRAILPEDAL = Convert.ToString(dataReader["TRAILPEDAL"]);
                    dataobj.AIRVALVE = Convert.ToString(dataReader["AIRVALVE"]);
                    dataobj.SAFETYVALVE = Convert.ToString(dataReader["SAFETYVALVE"]);
                    dataobj.TOPVALVE = Convert.ToString(dataReader["TOPVALVE"]);
                    dataobj.BOTTOMVALVE = Convert.ToString(dataReader["BOTTOMVALVE"]);
                    // Convert.ToBoolean accepts the bit value from SQL Server, so a stored 1
                    // becomes true.
                    if (!(dataReader["EXSITSIPHONPIPE"] is DBNull)) dataobj.EXSITSIPHONPIPE = Convert.ToBoolean(dataReader["EXSITSIPHONPIPE"]);
                    if (!(dataReader["EXSITPRESSUREGAUGE"] is DBNull)) dataobj.EXSITPRESSUREGAUGE = Convert.ToBoolean(dataReader["EXSITPRESSUREGAUGE"]);
                    if (!(dataReader["EXSITTOPOVERFLOWBOX"] is DBNull)) dataobj.EXSITTOPOVERFLOWBOX = Convert.ToBoolean(dataReader["EXSITTOPOVERFLOWBOX"]);
                    if (!(dataReader["EXSITINTOOVERFLOWBOX"] is DBNull)) dataobj.EXSITINTOOVERFLOWBOX = Convert.ToBoolean(dataReader["EXSITINTOOVERFLOWBOX"]);
                    if (!(dataReader["EXSITBOTTONVALVEDUSTCOVER"] is DBNull)) dataobj.EXSITBOTTONVALVEDUSTCOVER = Convert.ToBoolean(dataReader["EXSITBOTTONVALVEDUSTCOVER"]);
                    dataobj.STEAMPIPE = Convert.ToString(dataReader["STEAMPIPE"]);
                    dataobj.REMARKS = Convert.ToString(dataReader["REMARKS"]);
                    dataobj.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    dataobj.INPUTBYREF = Convert.ToString(dataReader["INPUTBYREF"]);
                    // CTNRENT is read as text even though it is the last column in the select
                    // lists.
                    dataobj.CTNRENT = Convert.ToString(dataReader["CTNRENT"]);
                    if (!(dataReader["INPUTTIME"] is DBNull)) dataobj.INPUTTIME = Convert.ToDateTime(dataReader["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (!(dataReader["INSPECTION_EXPIRE_DATE"] is DBNull)) dataobj.INSPECTION_EXPIRE_DATE = Convert.ToDateTime(dataReader["INSPECTION_EXPIRE_DATE"]).ToString("yyyy-MM-dd");
                    if (!(dataReader["INSURANCE_EXPIRE_DATE"] is DBNull)) dataobj.INSURANCE_EXPIRE_DATE = Convert.ToDateTime(dataReader["INSURANCE_EXPIRE_DATE"]).ToString("yyyy-MM-dd");
                    dataobj.CURPORT = Convert.ToString(dataReader["CURPORT"]);
                    dataobj.CURSTATOIN = Convert.ToString(dataReader["CURSTATOIN"]);
                    dataobj.PREGOODNAME = Convert.ToString(dataReader["PREGOODNAME"]);
                    // INSPECTDATE, INSURANCENO, INBEGINDATE and INENDDATE come from the
                    // left-joined views and are DBNull or empty for tanks without matches.
                    if(!(dataReader["INSPECTDATE"] is DBNull)) dataobj.INSPECTDATE = Convert.ToDateTime(dataReader["INSPECTDATE"]).ToString("yyyy-MM-dd");
                    dataobj.INSURANCENO = Convert.ToString(dataReader["INSURANCENO"]);
                    if (!(dataReader["INBEGINDATE"] is DBNull)) dataobj.INBEGINDATE = Convert.ToDateTime(dataReader["INBEGINDATE"]).ToString("yyyy-MM-dd");
                    if (!(dataReader["INENDDATE"] is DBNull)) dataobj.INENDDATE = Convert.ToDateTime(dataReader["INENDDATE"]).ToString("yyyy-MM-dd");

                    if(!(dataReader["ISSTOPUSE"] is DBNull)) dataobj.ISSTOPUSE = Convert.ToBoolean(dataReader["ISSTOPUSE"]);

               
                    #endregion
                    list.Add(dataobj);

                }
                dataReader.Close();
            }
            return list;
        }

        /// <summary>
        ///  删除
        /// </summary>
        public static DBResult DeleteCodeCtnTk(List<CodeCtnTk> headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                // The transaction belongs to cn, and each ExecuteNonQuery below receives tx so the
                // command runs on that same connection.
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作
                try
                {
                    if (headData != null)
                    {
                        foreach (CodeCtnTk obj in headData)
                        {
                            // A new command is built for each item, so parameters never carry over
                            // between deletes.
                            DbCommand dbCommand = db.GetSqlStringCommand("delete from code_ctntk where GID=@GID");
                            // A null GID is sent as an empty string, which deletes only a row
                            // whose GID is empty.
                            db.AddInParameter(dbCommand, "@GID", DbType.String, obj.GID ?? "");
                            db.ExecuteNonQuery(dbCommand, tx);

                        }
                    }
                    tx.Commit();
                }
                catch (Exception e)
                {
                    // Rolling back undoes the deletes already run for earlier items in the list.
                    tx.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "删除成功";

            return result;
           
        }

        /// <summary>
        ///  查询列表
        /// </summary>
        public static List<CodeCtnTkNoLaneItems> GetCodeCtnTkNoLaneItemsList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],[LANEGID],[INPUTBY],[INPUTTIME]");
            // Yields NULL, mapped to an empty string, when LANEGID matches no code_lanes row.
            strSql.Append(",(select LANE from code_lanes where GID=Code_CtnTkNoLaneItems.LANEGID) LANE");
            strSql.Append(",(select ShowName from [user] where GID=Code_CtnTkNoLaneItems.INPUTBY) as INPUTBYREF");
            strSql.Append(" from Code_CtnTkNoLaneItems  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC");
            }

            return SetCodeCtnTkNoLaneItemsData(strSql);
        }

        /// <summary>
        ///  查询
        /// </summary>
        /// <param name="strSql">sql</param>
        private static List<CodeCtnTkNoLaneItems> SetCodeCtnTkNoLaneItemsData(StringBuilder strSql)
        {
            List<CodeCtnTkNoLaneItems> list = new List<CodeCtnTkNoLaneItems>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    CodeCtnTkNoLaneItems dataobj = new CodeCtnTkNoLaneItems();
                    #region SQLRead
                    dataobj.GID = Convert.ToString(dataReader["GID"]);
                    dataobj.LINKGID = Convert.ToString(dataReader["LINKGID"]);
                    dataobj.LANEGID = Convert.ToString(dataReader["LANEGID"]);
                    dataobj.LANE = Convert.ToString(dataReader["LANE"]);
                    dataobj.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    dataobj.INPUTBYREF = Convert.ToString(dataReader["INPUTBYREF"]);
                    if (!(dataReader["INPUTTIME"] is DBNull)) dataobj.INPUTTIME = Convert.ToDateTime(dataReader["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    #endregion
                    list.Add(dataobj);

                }
                dataReader.Close();
            }
            return list;
        }

        
        /// <summary>
        /// 保存明细
        /// </summary>
        public static DBResult SaveCodeCtnTkNoLaneItems(List<CodeCtnTkNoLaneItems> bodyList, string PID, string userid)
        {
        
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作

                try
                {

                    // Both commands are built once and reused for every item. That is why each
                    // branch clears Parameters first; otherwise AddInParameter would add a second
                    // parameter with the same name on the next pass.
                    DbCommand insertcommand = db.GetSqlStringCommand(@"insert into Code_CtnTkNoLaneItems (GID,LINKGID,LANEGID,INPUTBY,INPUTTIME) 
                                   values (@GID,@LINKGID,@LANEGID,@INPUTBY,@INPUTTIME) ");
                    DbCommand updatecommand = db.GetSqlStringCommand(@"update Code_CtnTkNoLaneItems set LANEGID=@LANEGID where GID=@GID  ");


                    if (bodyList != null)
                    {
                        foreach (CodeCtnTkNoLaneItems obj in bodyList)
                        {

                            if (obj.LINKGID == "*" || obj.LINKGID == "")
                            {
                                insertcommand.Parameters.Clear();
                                // New rows get a fresh GUID string as GID and are linked to PID
                                // rather than to the item's own LINKGID.
                                db.AddInParameter(insertcommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(insertcommand, "@LINKGID", DbType.String, PID);

                                db.AddInParameter(insertcommand, "@LANEGID", DbType.String, obj.LANEGID);

                                db.AddInParameter(insertcommand, "@INPUTBY", DbType.String, userid);
                                // INPUTTIME is sent as local server time formatted as text,
                                // relying on the database to convert it to its column type.
                                db.AddInParameter(insertcommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                                db.ExecuteNonQuery(insertcommand, tx);
                            }
                            else
                            {
                                updatecommand.Parameters.Clear();
                                // The update leaves LINKGID, INPUTBY and INPUTTIME unchanged; an
                                // item whose GID matches no row updates nothing without raising an
                                // error.
                                db.AddInParameter(updatecommand, "@GID", DbType.String, obj.GID);

                                db.AddInParameter(updatecommand, "@LANEGID", DbType.String, obj.LANEGID);

                                db.ExecuteNonQuery(updatecommand, tx);
                            }

                        }

                    }
                    tx.Commit();
                }
                catch (Exception e)
                {
                    // Every insert and update already run for earlier items is undone, and only
                    // the generic failure message is returned.
                    tx.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        ///  删除
        /// </summary>
        public static DBResult DeleteCodeCtnTkNoLaneItems(List<CodeCtnTkNoLaneItems> headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作
                try
                {
                    if (headData != null)
                    {
                        foreach (CodeCtnTkNoLaneItems obj in headData)
                        {
                            DbCommand dbCommand = db.GetSqlStringCommand("delete from Code_CtnTkNoLaneItems where GID=@GID");
                            db.AddInParameter(dbCommand, "@GID", DbType.String, obj.GID ?? "");
                            db.ExecuteNonQuery(dbCommand, tx);

                        }
                    }
                    tx.Commit();
                }
                catch (Exception e)
                {
                    tx.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "删除成功";

            return result;

        }

        
        /// <summary>
        ///  查询列表
        /// </summary>
        public static List<CodeCtnTkInspect> GetCodeCtnTkInspectItemsData(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],[DEPOT],[DEPOTDATE],[INSPECTDATE],[CYCLE],[INSPECTCORP],[DEPOTAMOUNT],[DEPOTCURRENCY],[INSPECTAMOUNT],[INSPECTCURRENCY],[INPUTBY],[INPUTTIME]");
            strSql.Append(",(select ShowName from [user] where GID=Code_CtnTkInspect.INPUTBY) as INPUTBYREF");
            strSql.Append(" from Code_CtnTkInspect  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by INSPECTDATE DESC");
            }

            return SetCodeCtnTkInspectItemsData(strSql);
        }
        /// <summary>
        ///  查询
        /// </summary>
        /// <param name="strSql">sql</param>
        private static List<CodeCtnTkInspect> SetCodeCtnTkInspectItemsData(StringBuilder strSql)
        {
            List<CodeCtnTkInspect> list = new List<CodeCtnTkInspect>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    CodeCtnTkInspect dataobj = new CodeCtnTkInspect();
                    #region SQLRead
                    dataobj.GID = Convert.ToString(dataReader["GID"]);
                    dataobj.LINKGID = Convert.ToString(dataReader["LINKGID"]);
                    dataobj.DEPOT = Convert.ToString(dataReader["DEPOT"]);
                    if (!(dataReader["DEPOTDATE"] is DBNull)) dataobj.DEPOTDATE = Convert.ToDateTime(dataReader["DEPOTDATE"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (!(dataReader["INSPECTDATE"] is DBNull)) dataobj.INSPECTDATE = Convert.ToDateTime(dataReader["INSPECTDATE"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (!(dataReader["CYCLE"] is DBNull)) dataobj.CYCLE = Convert.ToDecimal(dataReader["CYCLE"]);
                    dataobj.INSPECTCORP = Convert.ToString(dataReader["INSPECTCORP"]);
                    if (!(dataReader["DEPOTAMOUNT"] is DBNull)) dataobj.DEPOTAMOUNT = Convert.ToDecimal(dataReader["DEPOTAMOUNT"]);
                    dataobj.DEPOTCURRENCY = Convert.ToString(dataReader["DEPOTCURRENCY"]);
                    if (!(dataReader["INSPECTAMOUNT"] is DBNull)) dataobj.INSPECTAMOUNT = Convert.ToDecimal(dataReader["INSPECTAMOUNT"]);
                    dataobj.INSPECTCURRENCY = Convert.ToString(dataReader["INSPECTCURRENCY"]);
                    dataobj.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    dataobj.INPUTBYREF = Convert.ToString(dataReader["INPUTBYREF"]);
                    if (!(dataReader["INPUTTIME"] is DBNull)) dataobj.INPUTTIME = Convert.ToDateTime(dataReader["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    #endregion
                    list.Add(dataobj);

                }
                dataReader.Close();
            }
            return list;
        }
        /// <summary>
        /// 保存明细
        /// </summary>
        public static DBResult SaveCodeCtnTkINSPECTItems(List<CodeCtnTkInspect> bodyList, string PID, string userid)
        {

            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作

                try
                {

                    DbCommand insertcommand = db.GetSqlStringCommand(@"insert into Code_CtnTkInspect (GID,LINKGID,DEPOT,DEPOTDATE,INSPECTDATE,CYCLE,INSPECTCORP,DEPOTAMOUNT,DEPOTCURRENCY,INSPECTAMOUNT,INSPECTCURRENCY,INPUTBY,INPUTTIME) 
                                   values (@GID,@LINKGID,@DEPOT,@DEPOTDATE,@INSPECTDATE,@CYCLE,@INSPECTCORP,@DEPOTAMOUNT,@DEPOTCURRENCY,@INSPECTAMOUNT,@INSPECTCURRENCY,@INPUTBY,@INPUTTIME) ");
                    DbCommand updatecommand = db.GetSqlStringCommand(@"update Code_CtnTkInspect set DEPOT=@DEPOT,DEPOTDATE=@DEPOTDATE,INSPECTDATE=@INSPECTDATE,CYCLE=@CYCLE,INSPECTCORP=@INSPECTCORP,DEPOTAMOUNT=@DEPOTAMOUNT,DEPOTCURRENCY=@DEPOTCURRENCY,INSPECTAMOUNT=@INSPECTAMOUNT,INSPECTCURRENCY=@INSPECTCURRENCY where GID=@GID  ");


                    if (bodyList != null)
                    {
                        foreach (CodeCtnTkInspect obj in bodyList)
                        {
                            // An empty date becomes null so the parameter sends no date. A null
                            // date skips this test and reaches Replace, which throws; the catch
                            // then rolls the whole save back.
                            if (obj.DEPOTDATE == "") obj.DEPOTDATE = null;
                            else
                            {
                                // Removes the literal suffix "GMT+0800 (中国标准时间)" before parsing,
                                // so a date string with that suffix parses as plain local date
                                // text. The parsed value is then reduced to its date part.
                                obj.DEPOTDATE = Convert.ToDateTime(obj.DEPOTDATE.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            if (obj.INSPECTDATE == "") obj.INSPECTDATE = null;
                            else
                            {
                                obj.INSPECTDATE = Convert.ToDateTime(obj.INSPECTDATE.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            
                            if (obj.LINKGID == "*" || obj.LINKGID == "")
                            {
                                insertcommand.Parameters.Clear();
                                db.AddInParameter(insertcommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(insertcommand, "@LINKGID", DbType.String, PID);
                               
                                db.AddInParameter(insertcommand, "@DEPOT", DbType.String, obj.DEPOT);
                                db.AddInParameter(insertcommand, "@DEPOTDATE", DbType.String, obj.DEPOTDATE);
                                db.AddInParameter(insertcommand, "@INSPECTDATE", DbType.String, obj.INSPECTDATE);
                                // CYCLE is passed with DbType.String, leaving the conversion to
                                // the column type to the database.
                                db.AddInParameter(insertcommand, "@CYCLE", DbType.String, obj.CYCLE);
                                db.AddInParameter(insertcommand, "@INSPECTCORP", DbType.String, obj.INSPECTCORP);
                                // Parameter order does not matter, because values bind to the
                                // named placeholders in the SQL.
                                db.AddInParameter(insertcommand, "@INSPECTAMOUNT", DbType.Decimal, obj.INSPECTAMOUNT);
                                db.AddInParameter(insertcommand, "@INSPECTCURRENCY", DbType.String, obj.INSPECTCURRENCY);
                                db.AddInParameter(insertcommand, "@DEPOTAMOUNT", DbType.Decimal, obj.DEPOTAMOUNT);
                                db.AddInParameter(insertcommand, "@DEPOTCURRENCY", DbType.String, obj.DEPOTCURRENCY);

                                db.AddInParameter(insertcommand, "@INPUTBY", DbType.String, userid);
                                db.AddInParameter(insertcommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                                db.ExecuteNonQuery(insertcommand, tx);
                            }
                            else
                            {
                                updatecommand.Parameters.Clear();
                                // The update rewrites every inspection field except LINKGID,
                                // INPUTBY and INPUTTIME, and it matches the row by obj.GID.
                                db.AddInParameter(updatecommand, "@GID", DbType.String, obj.GID);
                                db.AddInParameter(updatecommand, "@DEPOT", DbType.String, obj.DEPOT);
                                
                                db.AddInParameter(updatecommand, "@DEPOTDATE", DbType.String, obj.DEPOTDATE);
                                db.AddInParameter(updatecommand, "@INSPECTDATE", DbType.String, obj.INSPECTDATE);
                                db.AddInParameter(updatecommand, "@CYCLE", DbType.String, obj.CYCLE);
                                db.AddInParameter(updatecommand, "@INSPECTCORP", DbType.String, obj.INSPECTCORP);
                                db.AddInParameter(updatecommand, "@INSPECTAMOUNT", DbType.String, obj.INSPECTAMOUNT);
                                db.AddInParameter(updatecommand, "@INSPECTCURRENCY", DbType.String, obj.INSPECTCURRENCY);
                                db.AddInParameter(updatecommand, "@DEPOTAMOUNT", DbType.Decimal, obj.DEPOTAMOUNT);
                                db.AddInParameter(updatecommand, "@DEPOTCURRENCY", DbType.String, obj.DEPOTCURRENCY);

                                db.ExecuteNonQuery(updatecommand, tx);
                            }

                        }

                    }
                    tx.Commit();
                }
                catch (Exception e)
                {
                    tx.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        /// <summary>
        ///  删除
        /// </summary>
        public static DBResult DeleteCodeCtnTkINSPECTItems(List<CodeCtnTkInspect> headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作
                try
                {
                    if (headData != null)
                    {
                        foreach (CodeCtnTkInspect obj in headData)
                        {
                            DbCommand dbCommand = db.GetSqlStringCommand("delete from Code_CtnTkInspect where GID=@GID");
                            db.AddInParameter(dbCommand, "@GID", DbType.String, obj.GID ?? "");
                            db.ExecuteNonQuery(dbCommand, tx);

                        }
                    }
                    tx.Commit();
                }
                catch (Exception e)
                {
                    tx.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "删除成功";

            return result;

        }

        /// <summary>
        /// 导入年检费用
        /// </summary>
        public static bool ImportCtnTkInspect(string bsno, HttpRequestBase request, DataTable table, string userid, out string msg, out List<CodeCtnTkInspect> headList)
        {
            bool result = false;
            msg = "";
            headList = new List<CodeCtnTkInspect>();


            if (table == null)
                throw new ArgumentNullException("table");


            List<string> cclist = new List<string>();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作

                try
                {
                    // Each row is read by its Chinese column header; a table missing any of these
                    // nine headers makes the DataRow indexer throw, and the whole import is rolled
                    // back.
                    foreach (DataRow row in table.Rows)
                    {
                        // Convert.ToString turns a DBNull cell into an empty string, so blank
                        // cells compare equal to "" below.
                        string DEPOT = Convert.ToString(row["场站"]);
                        string DEPOTDATE = Convert.ToString(row["入场时间"]);
                        string INSPECTDATE = Convert.ToString(row["年检时间"]);
                        string CYCLE = Convert.ToString(row["周期"]);
                        string INSPECTCORP = Convert.ToString(row["年检企业"]);

                        string DEPOTAMOUNT = Convert.ToString(row["场站费用"]);
                        string DEPOTCURRENCY = Convert.ToString(row["场站币别"]);
                        string INSPECTAMOUNT = Convert.ToString(row["年检费用"]);
                        string INSPECTCURRENCY = Convert.ToString(row["年检币别"]);

                        // Blank amounts are replaced by "0" so Convert.ToDecimal succeeds. Text
                        // that is not a number still throws and aborts the import.
                        if (DEPOTAMOUNT == "") DEPOTAMOUNT = "0";
                        if (INSPECTAMOUNT == "") INSPECTAMOUNT = "0";

                        // Rows with an empty depot cell are skipped without error, which lets
                        // blank trailing spreadsheet lines pass through.
                        if (DEPOT != "")
                        { 

                        DbCommand insertcommand = db.GetSqlStringCommand(@"insert into Code_CtnTkInspect (GID,LINKGID,DEPOT,DEPOTDATE,INSPECTDATE,CYCLE,INSPECTCORP,DEPOTAMOUNT,DEPOTCURRENCY,INSPECTAMOUNT,INSPECTCURRENCY,INPUTBY,INPUTTIME) 
                                   values (@GID,@LINKGID,@DEPOT,@DEPOTDATE,@INSPECTDATE,@CYCLE,@INSPECTCORP,@DEPOTAMOUNT,@DEPOTCURRENCY,@INSPECTAMOUNT,@INSPECTCURRENCY,@INPUTBY,@INPUTTIME) ");

                        insertcommand.Parameters.Clear();
                        db.AddInParameter(insertcommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                        db.AddInParameter(insertcommand, "@LINKGID", DbType.String, bsno);

                        db.AddInParameter(insertcommand, "@DEPOT", DbType.String, DEPOT);
                        // Dates and CYCLE are passed as the raw cell text, unlike the save method,
                        // so their conversion is left to the database; a cell it cannot convert
                        // fails the import.
                        db.AddInParameter(insertcommand, "@DEPOTDATE", DbType.String, DEPOTDATE);
                        db.AddInParameter(insertcommand, "@INSPECTDATE", DbType.String, INSPECTDATE);
                        db.AddInParameter(insertcommand, "@CYCLE", DbType.String, CYCLE);
                        db.AddInParameter(insertcommand, "@INSPECTCORP", DbType.String, INSPECTCORP);
                        db.AddInParameter(insertcommand, "@INSPECTAMOUNT", DbType.Decimal, Convert.ToDecimal(INSPECTAMOUNT));
                        db.AddInParameter(insertcommand, "@INSPECTCURRENCY", DbType.String, INSPECTCURRENCY);
                        db.AddInParameter(insertcommand, "@DEPOTAMOUNT", DbType.Decimal, Convert.ToDecimal(DEPOTAMOUNT));
                        db.AddInParameter(insertcommand, "@DEPOTCURRENCY", DbType.String, DEPOTCURRENCY);

                        db.AddInParameter(insertcommand, "@INPUTBY", DbType.String, userid);
                        db.AddInParameter(insertcommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                        // Every insert shares tx, so one bad row discards all earlier rows of the
                        // same file.
                        db.ExecuteNonQuery(insertcommand, tx);

                        }
                       
                    }
                   
                    tx.Commit();
                    result = true;
                }
                catch (Exception e)
                {
                    tx.Rollback();
                    result = false;
                    // Only the exception message reaches the caller; result stays false.
                    msg = e.Message;
                }

            }


            return result;
        }

        /// <summary>
        ///  查询列表
        /// </summary>
        public static List<CodeCtnTkInsurance> GetCodeCtnTkInsuranceItemdata(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],[BSNO],[BEGINDATE],[ENDDATE],[CORPSNAME],[INPUTBY],[INPUTTIME]");
            strSql.Append(",(select ShowName from [user] where GID=Code_CtnTkInsurance.INPUTBY) as INPUTBYREF");
            strSql.Append(" from Code_CtnTkInsurance  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by BEGINDATE DESC");
            }

            return SetCodeCtnTkInsuranceItemsData(strSql);
        }
        /// <summary>
        ///  查询
        /// </summary>
        /// <param name="strSql">sql</param>
        private static List<CodeCtnTkInsurance> SetCodeCtnTkInsuranceItemsData(StringBuilder strSql)
        {
            List<CodeCtnTkInsurance> list = new List<CodeCtnTkInsurance>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    CodeCtnTkInsurance dataobj = new CodeCtnTkInsurance();
                    #region SQLRead
                    dataobj.GID = Convert.ToString(dataReader["GID"]);
                    dataobj.LINKGID = Convert.ToString(dataReader["LINKGID"]);
                    dataobj.BSNO = Convert.ToString(dataReader["BSNO"]);
                    if (!(dataReader["BEGINDATE"] is DBNull)) dataobj.BEGINDATE = Convert.ToDateTime(dataReader["BEGINDATE"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (!(dataReader["ENDDATE"] is DBNull)) dataobj.ENDDATE = Convert.ToDateTime(dataReader["ENDDATE"]).ToString("yyyy-MM-dd HH:mm:ss");
                    dataobj.CORPSNAME = Convert.ToString(dataReader["CORPSNAME"]);
                    dataobj.INPUTBY = Convert.ToString(dataReader["INPUTBY"]);
                    dataobj.INPUTBYREF = Convert.ToString(dataReader["INPUTBYREF"]);
                    if (!(dataReader["INPUTTIME"] is DBNull)) dataobj.INPUTTIME = Convert.ToDateTime(dataReader["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    #endregion
                    list.Add(dataobj);

                }
                dataReader.Close();
            }
            return list;
        }
        /// <summary>
        /// 保存明细
        /// </summary>
        public static DBResult SaveCodeCtnTkInsuranceItems(List<CodeCtnTkInsurance> bodyList, string PID, string userid)
        {

            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作

                try
                {

                    DbCommand insertcommand = db.GetSqlStringCommand(@"insert into Code_CtnTkInsurance (GID,LINKGID,BSNO,BEGINDATE,ENDDATE,CORPSNAME,INPUTBY,INPUTTIME) 
                                   values (@GID,@LINKGID,@BSNO,@BEGINDATE,@ENDDATE,@CORPSNAME,@INPUTBY,@INPUTTIME) ");
                    DbCommand updatecommand = db.GetSqlStringCommand(@"update Code_CtnTkInsurance set BSNO=@BSNO,BEGINDATE=@BEGINDATE,ENDDATE=@ENDDATE,CORPSNAME=@CORPSNAME where GID=@GID  ");


                    if (bodyList != null)
                    {
                        foreach (CodeCtnTkInsurance obj in bodyList)
                        {
                            if (obj.BEGINDATE == "") obj.BEGINDATE = null;
                            else
                            {
                                obj.BEGINDATE = Convert.ToDateTime(obj.BEGINDATE.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }
                            if (obj.ENDDATE == "") obj.ENDDATE = null;
                            else
                            {
                                obj.ENDDATE = Convert.ToDateTime(obj.ENDDATE.Replace("GMT+0800 (中国标准时间)", "")).ToString("yyyy-MM-dd");
                            }

                            // New rows take PID as LINKGID. Existing rows are matched by GID, and
                            // only BSNO, the two dates and CORPSNAME are updated.
                            if (obj.LINKGID == "*" || obj.LINKGID == "")
                            {
                                insertcommand.Parameters.Clear();
                                db.AddInParameter(insertcommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(insertcommand, "@LINKGID", DbType.String, PID);

                                db.AddInParameter(insertcommand, "@BSNO", DbType.String, obj.BSNO);
                                db.AddInParameter(insertcommand, "@BEGINDATE", DbType.String, obj.BEGINDATE);
                                db.AddInParameter(insertcommand, "@ENDDATE", DbType.String, obj.ENDDATE);
                                db.AddInParameter(insertcommand, "@CORPSNAME", DbType.String, obj.CORPSNAME);

                                db.AddInParameter(insertcommand, "@INPUTBY", DbType.String, userid);
                                db.AddInParameter(insertcommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                                db.ExecuteNonQuery(insertcommand, tx);
                            }
                            else
                            {
                                updatecommand.Parameters.Clear();
                                db.AddInParameter(updatecommand, "@GID", DbType.String, obj.GID);
                                db.AddInParameter(updatecommand, "@BSNO", DbType.String, obj.BSNO);
                                db.AddInParameter(updatecommand, "@BEGINDATE", DbType.String, obj.BEGINDATE);
                                db.AddInParameter(updatecommand, "@ENDDATE", DbType.String, obj.ENDDATE);
                                db.AddInParameter(updatecommand, "@CORPSNAME", DbType.String, obj.CORPSNAME);

                                db.ExecuteNonQuery(updatecommand, tx);
                            }

                        }

                    }
                    tx.Commit();
                }
                catch (Exception e)
                {
                    tx.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        /// <summary>
        ///  删除
        /// </summary>
        public static DBResult DeleteCodeCtnTkInsuranceItems(List<CodeCtnTkInsurance> headData)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作
                try
                {
                    if (headData != null)
                    {
                        foreach (CodeCtnTkInsurance obj in headData)
                        {
                            DbCommand dbCommand = db.GetSqlStringCommand("delete from Code_CtnTkInsurance where GID=@GID");
                            db.AddInParameter(dbCommand, "@GID", DbType.String, obj.GID ?? "");
                            db.ExecuteNonQuery(dbCommand, tx);

                        }
                    }
                    tx.Commit();
                }
                catch (Exception e)
                {
                    tx.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "删除成功";

            return result;

        }

        /// <summary>
        /// 导入保险费用
        /// </summary>
        public static bool ImportCtnTkInsurance(string bsno, HttpRequestBase request, DataTable table, string userid, out string msg, out List<CodeCtnTkInsurance> headList)
        {
            bool result = false;
            msg = "";
            headList = new List<CodeCtnTkInsurance>();


            if (table == null)
                throw new ArgumentNullException("table");


            List<string> cclist = new List<string>();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                DbTransaction tx = cn.BeginTransaction();  // 启用事务操作

                try
                {
                    foreach (DataRow row in table.Rows)
                    {
                        string BSNO = Convert.ToString(row["保险编号"]);
                        string BEGINDATE = Convert.ToString(row["开始时间"]);
                        string ENDDATE = Convert.ToString(row["结束时间"]);
                        string CORPSNAME = Convert.ToString(row["保险企业"]);

                        // Rows without an insurance number are skipped; the dates go to the
                        // database as the raw cell text.
                        if (BSNO != "")
                        {
                            DbCommand insertcommand = db.GetSqlStringCommand(@"insert into Code_CtnTkInsurance (GID,LINKGID,BSNO,BEGINDATE,ENDDATE,CORPSNAME,INPUTBY,INPUTTIME) 
                                   values (@GID,@LINKGID,@BSNO,@BEGINDATE,@ENDDATE,@CORPSNAME,@INPUTBY,@INPUTTIME) ");

                            insertcommand.Parameters.Clear();
                            db.AddInParameter(insertcommand, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(insertcommand, "@LINKGID", DbType.String, bsno);

                            db.AddInParameter(insertcommand, "@BSNO", DbType.String, BSNO);
                            db.AddInParameter(insertcommand, "@BEGINDATE", DbType.String, BEGINDATE);
                            db.AddInParameter(insertcommand, "@ENDDATE", DbType.String, ENDDATE);
                            db.AddInParameter(insertcommand, "@CORPSNAME", DbType.String, CORPSNAME);

                            db.AddInParameter(insertcommand, "@INPUTBY", DbType.String, userid);
                            db.AddInParameter(insertcommand, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                            db.ExecuteNonQuery(insertcommand, tx);
                        }

                    }

                    tx.Commit();
                    result = true;
                }
                catch (Exception e)
                {
                    tx.Rollback();
                    result = false;
                    msg = e.Message;
                }

            }


            return result;
        }

        /// <summary>
        /// Counts tank rows matching strCondition, with the NOLOCK hint so the count does not wait
        /// on locks held by other writers. There is no table alias and no company filter here, so
        /// conditions use bare column names and must add COMPANYID themselves. A null strCondition
        /// throws at Trim.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(GID) AS CT from code_ctntk (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int ic = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // The query returns a single row, so the loop assigns CT exactly once.
                while (dataReader.Read())
                {
                    ic = Convert.ToInt16(dataReader["CT"]);
                }
                dataReader.Close();
            }
            return ic;
        }
    }
}
