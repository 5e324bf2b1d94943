/*
 * Reads and writes price quotation heads in op_price and their fee lines in op_price_items through
 * Enterprise Library's Database. SELECT text is built by string concatenation, while inserts,
 * updates and deletes use parameterized commands. Head queries first call GetRangDAStr, which
 * turns the caller's row in VW_User_Authority into an extra predicate on the b alias; SetData then
 * maps each row to an OpPrice. Fee line queries map rows through SetPriceItemsData. Every write
 * method processes its whole list inside one transaction and reports the outcome through a
 * DBResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.MvcContainer.Models.MsOpPrice;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcContainer.DAL.MsOpPrice
{
    /// <summary>
    /// Stateless static data access: each method creates its own Database from the default
    /// configuration, so no connection, command or transaction is shared between calls.
    /// </summary>
    public class MsOpPriceDAL
    {
        /// <summary>
        /// Builds the head query, adds the visibility filter and sort, and runs it through SetData;
        /// the column list here must stay identical to GetDataListStr and the second GetData
        /// overload.
        /// </summary>
        public static List<OpPrice> GetDataList(string strCondition, string pricetype, string companyid, string userid, string sort=null)
        {
            // GetRangDAStr reads only its userid argument, so passing userid for both the id and
            // name slots changes nothing; an empty result means no visibility filter is added.
            string RangDaStr = GetRangDAStr(pricetype, userid, userid, companyid);
            if (!string.IsNullOrEmpty(RangDaStr))
            {
                // The caller's condition and the range filter are joined with a plain " and ",
                // with no parentheses added. For example, "PRICETYPE='1'" plus " b.OP='u1'" gives
                // "PRICETYPE='1' and  b.OP='u1'".
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + RangDaStr;
                }
                else
                {
                    strCondition = RangDaStr;
                }
            }
            //根据当前用户角色判断是否可以查看代理联系人和地址
            bool bln = CalbeRo.MvcShipping.DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetUserModuleEnable("modAgentdetailView", userid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[PRICETYPE],[LINE],[COUNTRY],[PORTLOAD],[PORTDISCHARGE],[TRANSPORT],[CARRIER],[WEEKETD]");
            strSql.Append(",[VOYAGE],[VALIDETD],[SERVICE],[GOODTYPE],[CTNSTATUS],[AGENTNAME],[DEBITCORPNAME]");
            strSql.Append(",[PRICEDATE],[REMARKS],[INPUTBY],[INPUTTIME],[OP],[COMPANYID],YARD,FEETYPE,CHANGERATE");
            // When the modAgentdetailView check fails, the two agent columns are still selected,
            // but as empty literals under the same names, so SetData can read them by name in both
            // cases.
            if (bln)
                strSql.Append(",AGENTATTN,AGENTADDR ");
            else
                strSql.Append(",'' AGENTATTN,'' AGENTADDR ");
            // Correlated subqueries resolve the ShowName of the input user and the operator from
            // [user]; a GID with no match yields NULL, which SetData turns into an empty string.
            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.OP) as OPREF");
            // The alias b is required because the predicates from GetRangDAStr are written as b.OP
            // and b.COMPANYID.
            strSql.Append(" from op_price b ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is inserted as raw SQL text, so it must be a complete predicate
                // with any quotes already escaped, for example by SqlText.
                strSql.Append(" where " + strCondition);
            }
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                // Without a usable sort string from DatasetSort, the newest rows by INPUTTIME come
                // first.
                strSql.Append(" order by INPUTTIME DESC ");
            }
            //取得列表数据
            return SetData(strSql);
        }

        /// <summary>
        /// Returns the exact SQL that GetDataList would run, including the range filter and ORDER
        /// BY, without executing it.
        /// </summary>
        public static string GetDataListStr(string strCondition, string pricetype, string companyid, string userid, string sort = null)
        {
            string RangDaStr = GetRangDAStr(pricetype, userid, userid, companyid);
            if (!string.IsNullOrEmpty(RangDaStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + RangDaStr;
                }
                else
                {
                    strCondition = RangDaStr;
                }
            }
            //根据当前用户角色判断是否可以查看代理联系人和地址
            bool bln = CalbeRo.MvcShipping.DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetUserModuleEnable("modAgentdetailView", userid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[PRICETYPE],[LINE],[COUNTRY],[PORTLOAD],[PORTDISCHARGE],[TRANSPORT],[CARRIER],[WEEKETD]");
            strSql.Append(",[VOYAGE],[VALIDETD],[SERVICE],[GOODTYPE],[CTNSTATUS],[AGENTNAME],[DEBITCORPNAME]");
            strSql.Append(",[PRICEDATE],[REMARKS],[INPUTBY],[INPUTTIME],[OP],[COMPANYID],YARD,FEETYPE,CHANGERATE");
            if (bln)
                strSql.Append(",AGENTATTN,AGENTADDR ");
            else
                strSql.Append(",'' AGENTATTN,'' AGENTADDR ");
            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.OP) as OPREF");
            strSql.Append(" from op_price b ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC ");
            }
            return strSql.ToString();
        }

        /// <summary>
        /// 根据条件取得对象
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>类成员</returns>
        public static OpPrice GetData(string condition, string pricetype, string companyid, string userid)
        {
            OpPrice Model = null;
            // Uses the range-filtered list and keeps only its first row, so a condition matching
            // several heads returns the first one in the list's sort order.
            List<OpPrice> List = GetDataList(condition, pricetype, companyid, userid);
            if (List.Count > 0) Model = List[0];
            if (Model == null)
            {
                // When nothing matches, a blank OpPrice stamped with the caller's company is
                // returned; this overload never returns null.
                Model = new OpPrice();
                Model.COMPANYID = companyid;
            }
            return Model;
        }

        /// <summary>
        /// Unlike the overload above, this query applies no visibility range and has no ORDER BY,
        /// so with several matches the row that comes first is whatever order the database returns.
        /// </summary>
        public static OpPrice GetData(string condition, string userid)
        {
            //根据当前用户角色判断是否可以查看代理联系人和地址
            bool bln = CalbeRo.MvcShipping.DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetUserModuleEnable("modAgentdetailView", userid);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[PRICETYPE],[LINE],[COUNTRY],[PORTLOAD],[PORTDISCHARGE],[TRANSPORT],[CARRIER],[WEEKETD]");
            strSql.Append(",[VOYAGE],[VALIDETD],[SERVICE],[GOODTYPE],[CTNSTATUS],[AGENTNAME],[DEBITCORPNAME]");
            strSql.Append(",[PRICEDATE],[REMARKS],[INPUTBY],[INPUTTIME],[OP],[COMPANYID],YARD,FEETYPE,CHANGERATE");
            if (bln)
                strSql.Append(",AGENTATTN,AGENTADDR ");
            else
                strSql.Append(",'' AGENTATTN,'' AGENTADDR ");
            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.OP) as OPREF");
            strSql.Append(" from op_price b ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition); 
            }
            //取得列表数据
            List<OpPrice> List = SetData(strSql);
            // The fallback object here has no COMPANYID set, unlike the other overload.
            if (List.Count > 0) return List[0]; else return new OpPrice();
        }

        /// <summary>
        /// Executes the given text and maps every row to an OpPrice; the SELECT must provide every
        /// column name read below, including the INPUTBYREF and OPREF aliases, or the reader
        /// indexer fails.
        /// </summary>
        private static List<OpPrice> SetData(StringBuilder strSql)
        {
            List<OpPrice> List = new List<OpPrice>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader, and with it the connection that ExecuteReader
            // opened, even if a conversion below throws.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    OpPrice Model = new OpPrice();
                    // Convert.ToString turns DBNull into an empty string, so text properties come
                    // back as "" rather than null for NULL columns.
                    Model.GID = Convert.ToString(dr["GID"]);
                    Model.PRICETYPE = Convert.ToString(dr["PRICETYPE"]);
                    Model.LINE = Convert.ToString(dr["LINE"]);
                    Model.COUNTRY = Convert.ToString(dr["COUNTRY"]);
                    Model.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    Model.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    Model.TRANSPORT = Convert.ToString(dr["TRANSPORT"]);
                    Model.CARRIER = Convert.ToString(dr["CARRIER"]);
                    Model.WEEKETD = Convert.ToString(dr["WEEKETD"]);
                    Model.VOYAGE = Convert.ToString(dr["VOYAGE"]);
                    // Date columns are checked for DBNull first, because Convert.ToDateTime cannot
                    // convert it; NULL leaves the property at its default, and other values become
                    // date-only text such as yyyy-MM-dd.
                    if (!dr["VALIDETD"].Equals(DBNull.Value)) Model.VALIDETD = Convert.ToDateTime(dr["VALIDETD"]).ToString("yyyy-MM-dd");
                    Model.SERVICE = Convert.ToString(dr["SERVICE"]);
                    Model.GOODTYPE = Convert.ToString(dr["GOODTYPE"]);
                    Model.CTNSTATUS = Convert.ToString(dr["CTNSTATUS"]);
                    Model.AGENTNAME = Convert.ToString(dr["AGENTNAME"]);
                    Model.AGENTATTN = Convert.ToString(dr["AGENTATTN"]);
                    Model.AGENTADDR = Convert.ToString(dr["AGENTADDR"]);
                    Model.DEBITCORPNAME = Convert.ToString(dr["DEBITCORPNAME"]);
                    if (!dr["PRICEDATE"].Equals(DBNull.Value)) Model.PRICEDATE = Convert.ToDateTime(dr["PRICEDATE"]).ToString("yyyy-MM-dd");
                    Model.REMARKS = Convert.ToString(dr["REMARKS"]);
                    Model.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    Model.INPUTBYREF = Convert.ToString(dr["INPUTBYREF"]);
                    Model.YARD = Convert.ToString(dr["YARD"]);
                    Model.FEETYPE = Convert.ToString(dr["FEETYPE"]);
                    Model.OP = Convert.ToString(dr["OP"]);
                    Model.OPREF = Convert.ToString(dr["OPREF"]);
                    // INPUTTIME keeps the time of day as well, in yyyy-MM-dd HH:mm:ss form.
                    if (!dr["INPUTTIME"].Equals(DBNull.Value)) Model.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    Model.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    // CHANGERATE is read as decimal and left at its default when the column is
                    // NULL.
                    if (!dr["CHANGERATE"].Equals(DBNull.Value)) Model.CHANGERATE = Convert.ToDecimal(dr["CHANGERATE"]);
                    List.Add(Model);
                }
                dr.Close();
            }
            return List;
        }

        /// <summary>
        /// 删除代理费用主表
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeleteOpPrice(List<OpPrice> headData)
        {
            // Deletes the listed heads by GID in a single transaction; only op_price rows are
            // removed here, and lines in op_price_items are left as they are.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection Connection = db.CreateConnection())
            {
                Connection.Open();
                // All deletes share this transaction, so either every listed head is removed or,
                // on any error, none are.
                DbTransaction Transaction = Connection.BeginTransaction();
                try
                {
                    // A null list still commits an empty transaction and reports success.
                    if(headData != null)
                    {
                        foreach (OpPrice Model in headData)
                        {
                            // A new command is built for each row; GID is bound as a parameter, so
                            // no quoting is needed.
                            DbCommand cmdDelItems = db.GetSqlStringCommand("delete from op_price where GID=@GID");
                            db.AddInParameter(cmdDelItems, "@GID", DbType.String, Model.GID);
                            db.ExecuteNonQuery(cmdDelItems, Transaction);
                        }
                    }
                    Transaction.Commit();
                }
                catch (Exception Ex)
                {
                    // Any exception rolls back the whole batch; its details are discarded and only
                    // the fixed message reaches the caller.
                    Transaction.Rollback();
                    Result.Success = false;
                    Result.Message = "删除出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "删除成功";
            return Result;
        }

        /// <summary>
        /// 根据查询条件取得报价项目列表数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>报价项目列表</returns>
        public static List<OpPriceItems> GetPriceItemsList(string strCondition, string sort = null)
        {
            // Lists fee lines with the same raw-condition and sort convention as GetDataList, but
            // without any visibility filter.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],[ITEMSNO],[FEENAME],[UNIT],[UNITPRICE],[CURRENCY],[CHANGERATE],[GOODSNAME]");
            strSql.Append(",[REMARKS],[INPUTBY],[INPUTTIME],[FEESTATUS],CTNSTATUS,[FREEDAY],[VALIDETD],[AUDITOPERATOR],[AUDITDATE],[CUSTOMERNAME]");
            strSql.Append(",(select ShowName from [user] where GID=op_price_items.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=op_price_items.AUDITOPERATOR) as AUDITNAME");
            // FEESTATUS_REF is the display name of FeeStatus looked up in tSysEnumValue with the
            // fixed language and enum type ids shown.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=op_price_items.FeeStatus) as FEESTATUS_REF");
            strSql.Append(" from op_price_items  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                // The default order is ITEMSNO ascending, which keeps the lines of one head in
                // their entry sequence.
                strSql.Append(" order by ITEMSNO");
            }
            //取得列表数据
            return SetPriceItemsData(strSql);
        }

        /// <summary>
        /// 将数据读入并赋值给列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<OpPriceItems> SetPriceItemsData(StringBuilder strSql)
        {
            // Maps fee line rows the same way SetData maps heads; every column read here must
            // appear in the SELECT built by GetPriceItemsList.
            List<OpPriceItems> List = new List<OpPriceItems>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    OpPriceItems Model = new OpPriceItems();
                    Model.GID = Convert.ToString(dr["GID"]);
                    Model.LINKGID = Convert.ToString(dr["LINKGID"]);
                    // ITEMSNO, FEESTATUS and FREEDAY are read as Int16, so a stored value above
                    // 32767 throws OverflowException, which nothing in this method catches.
                    if (!dr["ITEMSNO"].Equals(DBNull.Value)) Model.ITEMSNO = Convert.ToInt16(dr["ITEMSNO"]);
                    Model.FEENAME = Convert.ToString(dr["FEENAME"]);
                    Model.UNIT = Convert.ToString(dr["UNIT"]);
                    if (!dr["UNITPRICE"].Equals(DBNull.Value)) Model.UNITPRICE = Convert.ToDecimal(dr["UNITPRICE"]);
                    Model.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    if (!dr["CHANGERATE"].Equals(DBNull.Value)) Model.CHANGERATE = Convert.ToDecimal(dr["CHANGERATE"]);
                    Model.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    Model.REMARKS = Convert.ToString(dr["REMARKS"]);
                    Model.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    Model.INPUTBYREF = Convert.ToString(dr["INPUTBYREF"]);
                    if (!dr["INPUTTIME"].Equals(DBNull.Value)) Model.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    // AUDITDATE stays unset when NULL, as it is after AuditBack clears it.
                    if (!dr["AUDITDATE"].Equals(DBNull.Value)) Model.AUDITDATE = Convert.ToDateTime(dr["AUDITDATE"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (!dr["VALIDETD"].Equals(DBNull.Value)) Model.VALIDETD = Convert.ToDateTime(dr["VALIDETD"]).ToString("yyyy-MM-dd");
                    if (!dr["FEESTATUS"].Equals(DBNull.Value)) Model.FEESTATUS = Convert.ToInt16(dr["FEESTATUS"]);
                    // When no enum row matches, the subquery returns NULL and FEESTATUS_REF
                    // becomes an empty string.
                    Model.FEESTATUS_REF = Convert.ToString(dr["FEESTATUS_REF"]);
                    Model.CTNSTATUS = Convert.ToString(dr["CTNSTATUS"]);
                    if (!dr["FREEDAY"].Equals(DBNull.Value)) Model.FREEDAY = Convert.ToInt16(dr["FREEDAY"]);
                    Model.AUDITOPERATOR = Convert.ToString(dr["AUDITOPERATOR"]);
                    Model.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    List.Add(Model);
                }
                dr.Close();
            }
            return List;
        }



        /// <summary>
        /// 保存订舱报价表体
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult SavePriceItems(List<OpPriceItems> bodyList, string PID, string userid)
        {
            // Inserts new lines under head PID and updates existing ones by GID, all in one
            // transaction. Lines missing from bodyList are not deleted here; that is done by
            // DeletePriceItems.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection Connection = db.CreateConnection())
            {
                Connection.Open();
                DbTransaction Transaction = Connection.BeginTransaction();
                try
                {

                    // Both commands are prepared once and reused for every line, so their
                    // parameters are cleared before each execution.
                    DbCommand cmdinsert = db.GetSqlStringCommand(@"insert into op_price_items (GID,LINKGID,ITEMSNO,FEENAME,UNIT,UNITPRICE,CURRENCY,CHANGERATE,GOODSNAME,INPUTBY,INPUTTIME,REMARKS,
                                  FEESTATUS,CTNSTATUS,FREEDAY,VALIDETD,CUSTOMERNAME) 
                                   values (@GID,@LINKGID,@ITEMSNO,@FEENAME,@UNIT,@UNITPRICE,@CURRENCY,@CHANGERATE,@GOODSNAME,@INPUTBY,@INPUTTIME,@REMARKS,@FEESTATUS,
                                  @CTNSTATUS,@FREEDAY,@VALIDETD,@CUSTOMERNAME) ");
                    // The update leaves LINKGID, ITEMSNO, INPUTBY, INPUTTIME and the audit columns
                    // unchanged; only the editable fee fields are rewritten.
                    DbCommand cmdupdate = db.GetSqlStringCommand(@"update op_price_items set FEENAME=@FEENAME,UNIT=@UNIT,UNITPRICE=@UNITPRICE,CURRENCY=@CURRENCY,CHANGERATE=@CHANGERATE,GOODSNAME=@GOODSNAME,
                                    REMARKS=@REMARKS,FEESTATUS=@FEESTATUS,CTNSTATUS=@CTNSTATUS,FREEDAY=@FREEDAY,VALIDETD=@VALIDETD,CUSTOMERNAME=@CUSTOMERNAME where GID=@GID  ");
                    if (bodyList != null)
                    {
                        foreach (OpPriceItems iData in bodyList)
                        {
                            // A LINKGID of "*" or "" marks a line that is not yet stored. Any
                            // other value, including null, takes the update path keyed on the
                            // line's own GID.
                            if (iData.LINKGID == "*" || iData.LINKGID == "")   //如果是新添加的
                            {
                                // Without this Clear, AddInParameter would add a second @GID and
                                // the other parameters again to the same command on the next
                                // iteration.
                                cmdinsert.Parameters.Clear();
                                // New lines always get a fresh GUID, so any GID sent with the line
                                // is ignored, and the line is attached to PID whatever LINKGID it
                                // carried.
                                db.AddInParameter(cmdinsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(cmdinsert, "@LINKGID", DbType.String, PID);
                                db.AddInParameter(cmdinsert, "@ITEMSNO", DbType.Int16, iData.ITEMSNO);
                                db.AddInParameter(cmdinsert, "@FEENAME", DbType.String, iData.FEENAME);
                                db.AddInParameter(cmdinsert, "@UNIT", DbType.String, iData.UNIT);
                                db.AddInParameter(cmdinsert, "@UNITPRICE", DbType.Decimal, iData.UNITPRICE);
                                db.AddInParameter(cmdinsert, "@CURRENCY", DbType.String, iData.CURRENCY);
                                db.AddInParameter(cmdinsert, "@CHANGERATE", DbType.Decimal, iData.CHANGERATE);
                                db.AddInParameter(cmdinsert, "@GOODSNAME", DbType.String, iData.GOODSNAME);
                                db.AddInParameter(cmdinsert, "@INPUTBY", DbType.String, userid);
                                // INPUTTIME is written as server local time in text form rather
                                // than as a DateTime parameter.
                                db.AddInParameter(cmdinsert, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                db.AddInParameter(cmdinsert, "@REMARKS", DbType.String, iData.REMARKS);
                                db.AddInParameter(cmdinsert, "@FEESTATUS", DbType.Int16, iData.FEESTATUS);
                                db.AddInParameter(cmdinsert, "@FREEDAY", DbType.Int16, iData.FREEDAY);
                                db.AddInParameter(cmdinsert, "@CTNSTATUS", DbType.String, iData.CTNSTATUS);
                                // An empty VALIDETD is stored as NULL. Otherwise only the first
                                // ten characters, the yyyy-MM-dd part, are kept; a shorter value
                                // throws, and the whole batch is rolled back.
                                if (string.IsNullOrEmpty(iData.VALIDETD))
                                    db.AddInParameter(cmdinsert, "@VALIDETD", DbType.String, null);
                                else
                                    db.AddInParameter(cmdinsert, "@VALIDETD", DbType.String, iData.VALIDETD.Substring(0,10));

                                db.AddInParameter(cmdinsert, "@CUSTOMERNAME", DbType.String, iData.CUSTOMERNAME);
                                db.ExecuteNonQuery(cmdinsert, Transaction);
                            }
                            else  //是已存在的
                            {
                                // The update needs the same Clear as the insert, because the
                                // command object is reused for every existing line.
                                cmdupdate.Parameters.Clear();
                                db.AddInParameter(cmdupdate, "@GID", DbType.String, iData.GID);
                                db.AddInParameter(cmdupdate, "@FEENAME", DbType.String, iData.FEENAME);
                                db.AddInParameter(cmdupdate, "@UNIT", DbType.String, iData.UNIT);
                                db.AddInParameter(cmdupdate, "@UNITPRICE", DbType.Decimal, iData.UNITPRICE);
                                db.AddInParameter(cmdupdate, "@CURRENCY", DbType.String, iData.CURRENCY);
                                db.AddInParameter(cmdupdate, "@CHANGERATE", DbType.Decimal, iData.CHANGERATE);
                                db.AddInParameter(cmdupdate, "@GOODSNAME", DbType.String, iData.GOODSNAME);
                                db.AddInParameter(cmdupdate, "@REMARKS", DbType.String, iData.REMARKS);
                                db.AddInParameter(cmdupdate, "@FEESTATUS", DbType.Int16, iData.FEESTATUS);
                                db.AddInParameter(cmdupdate, "@FREEDAY", DbType.Int16, iData.FREEDAY);
                                db.AddInParameter(cmdupdate, "@CTNSTATUS", DbType.String, iData.CTNSTATUS);
                                if (string.IsNullOrEmpty(iData.VALIDETD))
                                    db.AddInParameter(cmdupdate, "@VALIDETD", DbType.String, null);
                                else
                                    db.AddInParameter(cmdupdate, "@VALIDETD", DbType.String, iData.VALIDETD.Substring(0, 10));
                                db.AddInParameter(cmdupdate, "@CUSTOMERNAME", DbType.String, iData.CUSTOMERNAME);
                                db.ExecuteNonQuery(cmdupdate, Transaction);
                            }
                        }
                    }

                    // The commit happens only after every line succeeds; one failing insert or
                    // update undoes the inserts and updates already done in this call.
                    Transaction.Commit();
                }
                catch (Exception Ex)
                {
                    Transaction.Rollback();
                    Result.Success = false;
                    Result.Message = "保存出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "保存成功" + Result.Message;
            return Result;
        }


        /// <summary>
        /// 删除代理费用明细
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeletePriceItems(List<OpPriceItems> headData)
        {
            // Deletes fee lines by their own GID in one transaction, with the same null-list and
            // rollback behaviour as DeleteOpPrice.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection Connection = db.CreateConnection())
            {
                Connection.Open();
                DbTransaction Transaction = Connection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (OpPriceItems Model in headData)
                        {
                            //删除代理报价Items
                            DbCommand cmdDelItems = db.GetSqlStringCommand("delete from op_price_items where GID=@GID");
                            db.AddInParameter(cmdDelItems, "@GID", DbType.String, Model.GID);
                            db.ExecuteNonQuery(cmdDelItems, Transaction);
                        }
                    }
                    Transaction.Commit();
                }
                catch (Exception Ex)
                {
                    Transaction.Rollback();
                    Result.Success = false;
                    Result.Message = "删除出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "删除成功";
            return Result;
        }


        /// <summary>
        /// 保存订舱报价批量修改费用
        /// </summary>
        /// <param name="billList"></param>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult SavePiliangUpdateFee(List<OpPrice> billList, List<OpPriceItems> bodyList)
        {
            // Applies each given unit price to every selected head. The matching is by head GID,
            // FEENAME and UNIT, not by line GID, so item GIDs in bodyList play no part.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection Connection = db.CreateConnection())
            {
                Connection.Open();
                DbTransaction Transaction = Connection.BeginTransaction();
                try
                {

                    // The WHERE clause matches on name and unit, so every line of a head with that
                    // FEENAME and UNIT gets the new price, and a head lacking such a line is
                    // skipped without an insert.
                    DbCommand cmdUpdateFee = db.GetSqlStringCommand(@"update op_price_items set UNITPRICE=@UNITPRICE where LINKGID=@LINKGID and FEENAME=@FEENAME and UNIT=@UNIT ");

                    if (billList != null)
                    {
                        foreach (OpPrice pData in billList)
                        {
                            if (bodyList != null)
                            {
                                // One update runs per head and item pair; for example, 3 heads and
                                // 2 fees execute 6 statements inside the one transaction.
                                foreach (OpPriceItems iData in bodyList)
                                {
                                    cmdUpdateFee.Parameters.Clear();
                                    db.AddInParameter(cmdUpdateFee, "@UNITPRICE", DbType.Decimal, iData.UNITPRICE);
                                    db.AddInParameter(cmdUpdateFee, "@LINKGID", DbType.String, pData.GID);
                                    db.AddInParameter(cmdUpdateFee, "@FEENAME", DbType.String, iData.FEENAME);
                                    db.AddInParameter(cmdUpdateFee, "@UNIT", DbType.String, iData.UNIT);
                                    db.ExecuteNonQuery(cmdUpdateFee, Transaction);
                                }
                            }
                        }
                    }

                    Transaction.Commit();
                }
                catch (Exception Ex)
                {
                    Transaction.Rollback();
                    Result.Success = false;
                    Result.Message = "更新出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "更新成功" + Result.Message;
            return Result;
        }

        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult SubmitAudit(List<OpPriceItems> headData)
        {
            // Sets FEESTATUS to 2 on each listed line by GID; nothing here checks the line's
            // current status first.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection Connection = db.CreateConnection())
            {
                Connection.Open();
                DbTransaction Transaction = Connection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (OpPriceItems Model in headData)
                        {
                            // Only FEESTATUS changes here; the audit operator and date are left as
                            // they are.
                            DbCommand cmdupdatefee = db.GetSqlStringCommand("update op_price_items set FEESTATUS=2 where GID=@GID");
                            db.AddInParameter(cmdupdatefee, "@GID", DbType.String, Model.GID);
                            db.ExecuteNonQuery(cmdupdatefee, Transaction);
                        }
                    }
                    Transaction.Commit();
                }
                catch (Exception Ex)
                {
                    Transaction.Rollback();
                    Result.Success = false;
                    Result.Message = "删除出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "删除成功";
            return Result;
        }

        /// <summary>
        /// 审核费用
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult AuditFee(List<OpPriceItems> headData, string userid)
        {
            // Sets FEESTATUS to 0 on each listed line and records who audited it and when, all in
            // one transaction.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection Connection = db.CreateConnection())
            {
                Connection.Open();
                DbTransaction Transaction = Connection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (OpPriceItems Model in headData)
                        {
                            DbCommand cmdupdatefee = db.GetSqlStringCommand("update op_price_items set FEESTATUS=0,AUDITOPERATOR=@AUDITOPERATOR,AUDITDATE=@AUDITDATE where GID=@GID");
                            // A null userid is stored as an empty string rather than NULL.
                            db.AddInParameter(cmdupdatefee, "@AUDITOPERATOR", DbType.String, userid ?? "");
                            // The audit time is the server's local time, formatted as yyyy-MM-dd
                            // HH:mm:ss text.
                            db.AddInParameter(cmdupdatefee, "@AUDITDATE", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            db.AddInParameter(cmdupdatefee, "@GID", DbType.String, Model.GID);
                            db.ExecuteNonQuery(cmdupdatefee, Transaction);
                        }
                    }
                    Transaction.Commit();
                }
                catch (Exception Ex)
                {
                    Transaction.Rollback();
                    Result.Success = false;
                    Result.Message = "删除出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "删除成功";
            return Result;
        }

        /// <summary>
        /// 审核回退
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult AuditBack(List<OpPriceItems> headData)
        {
            // Sets FEESTATUS to 6 and clears both audit columns on each listed line. AUDITOPERATOR
            // becomes '' rather than NULL, while AUDITDATE becomes NULL.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection Connection = db.CreateConnection())
            {
                Connection.Open();
                DbTransaction Transaction = Connection.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        foreach (OpPriceItems Model in headData)
                        {
                            // Clearing AUDITDATE to NULL is what makes SetPriceItemsData leave
                            // AUDITDATE unset when this line is read back.
                            DbCommand cmdupdatefee = db.GetSqlStringCommand("update op_price_items set FEESTATUS=6,AUDITOPERATOR='',AUDITDATE=null where GID=@GID");
                            db.AddInParameter(cmdupdatefee, "@GID", DbType.String, Model.GID);
                            db.ExecuteNonQuery(cmdupdatefee, Transaction);
                        }
                    }
                    Transaction.Commit();
                }
                catch (Exception Ex)
                {
                    Transaction.Rollback();
                    Result.Success = false;
                    Result.Message = "删除出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "删除成功";
            return Result;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. Null passes through as null, which concatenates as an empty
        /// string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

//获取当前用户可读取的数据，0:所有可见，1：不可见，2:同公司可见,3:本人和下属可见 4:本人可见
        //查询数据sql脚本，不含where
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Returns a WHERE fragment without the keyword, limiting op_price rows through the b
            // alias according to the user's VISIBLERANGE for the module selected by tb.
            string sql = "";
            string strtb = "";       
            // tb values "1" to "4" select one of the four module names used as NAME in
            // VW_User_Authority; any other value leaves strtb empty for the lookup.
            if (tb == "1")
            {
                strtb = "modPriceSeae";
            }
            else if (tb == "2")
            {
                strtb = "modPriceZenmerio";
            }
            else if (tb == "3")
            {
                strtb = "modPriceAgent";
            }
            else if (tb == "4")
            {
                strtb = "modPriceYard";
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]=@NAME and USERID=@USERID and ISDELETE=0");
            // Both ranges start at "4", so a user with no matching, non-deleted authority row is
            // limited to rows where they are OP.
            string visiblerange = "4";     //可见范围
            string operaterange = "4"; //操作权限

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmdRange, "@NAME", DbType.String, strtb);
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmdRange))
            {
                // Only the first row is used, because of the break; OPERATERANGE is read but plays
                // no part in the returned filter.
                while (dr.Read())
                {
                    visiblerange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            // Range 4 and range 3 produce the same filter, matching b.OP against the user id only.
            if (visiblerange == "4")//可见范围,本人可见
            {
                sql = " b.OP='" + SqlText(userid) + "'";
            }
            else if (visiblerange == "3")//本人和下属可见                   
            {
                sql = " b.OP='" + SqlText(userid) + "'";
            }
            else if (visiblerange == "2")//同公司可见
            {
                // Only a tb of "index" takes this branch. It lists every userid sharing the
                // caller's DEPTNAME and ORs them as b.OP matches; for example, users u1 and u2
                // give " b.OP='u1'   or b.OP='u2' ".
                if (tb == "index")//查范围中同公司的所有人
                {
                    CalbeRo.EntityDA.RangeDA rangeda = new CalbeRo.EntityDA.RangeDA();
                    string deptname = rangeda.GetDEPTNAME(userid);
                    StringBuilder strSql1 = new StringBuilder();
                    strSql1.Append(" select userid from user_baseinfo where DEPTNAME=@DEPTNAME");
                    Database db1 = DatabaseFactory.CreateDatabase();
                    DbCommand cmdDept = db1.GetSqlStringCommand(strSql1.ToString());
                    db1.AddInParameter(cmdDept, "@DEPTNAME", DbType.String, deptname ?? "");
                    using (IDataReader dr1 = db1.ExecuteReader(cmdDept))
                    {
                        sql = "";
                        while (dr1.Read())
                        {
                            if (sql == "")
                            {
                                sql = " b.OP='" + SqlText(Convert.ToString(dr1["userid"])) + "'  ";
                            }
                            else
                            {
                                sql = sql + " or b.OP='" + SqlText(Convert.ToString(dr1["userid"])) + "' ";
                            }
                        }
                        sql += ")";
                        dr1.Close();
                    }
                }
                else //普通 只查本人相关公司
                {
                    // For any other tb, range 2 limits rows to the caller's COMPANYID.
                    sql = " b.COMPANYID='" + SqlText(companyid) + "'";
                }

            }
            else if (visiblerange == "1")//不可见                   
            {
                // Range 1 produces the same company filter as the ordinary range 2 case.
                sql = " b.COMPANYID='" + SqlText(companyid) + "'";
            }
            // Range 0, or any value not handled above, leaves sql empty, so callers add no
            // visibility filter and all rows are returned.
            return sql;
        }


    }
}
