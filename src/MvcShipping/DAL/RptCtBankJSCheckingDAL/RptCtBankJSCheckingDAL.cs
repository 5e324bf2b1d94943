/*
 * Reads unchecked rows from two tables, the bank journal (ct_bank_journal) and the bank statement
 * (ct_bank_statement), for the current start record, and also builds export SQL over the same
 * tables. GetDataList and GetDataList2 build a SELECT that adds looked-up display columns (user
 * show names, account name, settlement mode name, a checking marker) and keep only rows whose
 * CHECKINGGID is empty. They then pass the text to SetData or SetData2, which run it through the
 * Enterprise Library Database and map each row onto a model object. GetDataListStr and
 * GetDataListStr2 run nothing: they wrap the same inner query in an outer SELECT that renames
 * columns with Chinese headers and return the SQL text for the caller to execute. Every query is
 * filtered by the value from GetCtSTARTGID, read fresh on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Entities = CalbeRo.MvcShipping.Models.MsCtBankJournal;

namespace CalbeRo.MvcShipping.DAL.RptCtBankJSCheckingDAL
{
    /// <summary>
    /// All members are static and hold no state, so each call builds its own SQL and, for the list
    /// methods, opens its own reader.
    /// </summary>
    public class RptCtBankJSCheckingDAL
    {
        #region 取得业务资料

        /// <summary>
        /// 取得银行日记账未勾对资料
        /// </summary>
        public static List<Entities.MsCtBankJournal> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // The start id is spliced into the WHERE clause, so only rows belonging to this start
            // record are ever returned or exported.
            string strSTARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            StringBuilder strSql = new StringBuilder();
            // ISCHECKING maps an empty CHECKINGGID to '', one starting with 'auto' to '*', and any
            // other to '**'; since this query also requires CHECKINGGID='', every row here gets
            // ''. QTYBLC is BLC times FCYEXRATE rounded to two places, e.g. 100 × 6.5 gives
            // 650.00.
            strSql.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID),SETTLETYPENAME=isnull((select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE),''),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),QTYBLC=CAST((BLC*FCYEXRATE) as decimal(18,2)) from ct_bank_journal WITH(NOLOCK) where STARTGID='" + strSTARTGID + "' and CHECKINGGID=''");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The caller's condition is appended as raw SQL after the fixed filters, so it
                // must be a complete predicate that uses this table's column names or the aliases
                // added above.
                strSql.Append(" and " + strCondition);
            }
            // A non-empty string from Getsortstring replaces the default ordering entirely rather
            // than adding to it.
            string sortStr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            else
            {
                // ITEMNO is converted to decimal(10) so rows on the same VOUDATE sort by number,
                // putting 9 before 10.
                strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            }
            // The order of rows in the returned list is exactly the ORDER BY chosen above.
            return SetData(strSql);
        }

        /// <summary>
        /// Executes the journal query and builds one MsCtBankJournal per row; it reads columns by
        /// name, so it relies on the computed columns (SETTLETYPENAME, CREATEUSERNAME,
        /// MODIFIEDUSERNAME, ACCNAME, ISCHECKING, QTYBLC) being present in the SQL from
        /// GetDataList.
        /// </summary>
        private static List<Entities.MsCtBankJournal> SetData(StringBuilder strSql)
        {
            List<Entities.MsCtBankJournal> entitys = new List<Entities.MsCtBankJournal>();
            // CreateDatabase with no name uses the default database configured for Enterprise
            // Library.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion inside the loop throws, so
            // a bad row ends the whole call with an exception.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Entities.MsCtBankJournal entity = new Entities.MsCtBankJournal();
                    // Convert.ToString turns a database NULL into an empty string, so text fields
                    // come back as "" rather than null.
                    entity.GID = reader["GID"] == null ? "" : Convert.ToString(reader["GID"]);
                    entity.ACCGID = reader["ACCGID"] == null ? "" : Convert.ToString(reader["ACCGID"]);
                    entity.FCYNO = reader["FCYNO"] == null ? "" : Convert.ToString(reader["FCYNO"]);
                    // A date is set only when its text is not blank and contains neither "0001"
                    // nor "1900"; otherwise the property keeps its default. For example, a stored
                    // value of 1900-01-01 leaves VOUDATE unset.
                    if (reader["VOUDATE"] != null && reader["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && reader["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && reader["VOUDATE"].ToString().Trim() != "")
                    {
                        entity.VOUDATE = Convert.ToDateTime(reader["VOUDATE"]);
                    }
                    // Numeric fields go through Convert.ToInt32 or Convert.ToDecimal, which need a
                    // value convertible to a number.
                    entity.ITEMNO = reader["ITEMNO"] == null ? 0 : Convert.ToInt32(reader["ITEMNO"]);
                    entity.VGID = reader["VGID"] == null ? "" : Convert.ToString(reader["VGID"]);
                    entity.VKNO = reader["VKNO"] == null ? "" : Convert.ToString(reader["VKNO"]);
                    entity.VOUNO = reader["VOUNO"] == null ? "" : Convert.ToString(reader["VOUNO"]);
                    entity.FENTRYID = reader["FENTRYID"] == null ? 0 : Convert.ToInt32(reader["FENTRYID"]);
                    entity.ACCDATE = reader["ACCDATE"] == null ? "" : Convert.ToString(reader["ACCDATE"]);
                    entity.SETTLETYPE = reader["SETTLETYPE"] == null ? 0 : Convert.ToInt32(reader["SETTLETYPE"]);
                    entity.BILLNO = reader["BILLNO"] == null ? "" : Convert.ToString(reader["BILLNO"]);
                    if (reader["SVOUDATE"] != null && reader["SVOUDATE"].ToString().Trim().IndexOf("0001") < 0 && reader["SVOUDATE"].ToString().Trim().IndexOf("1900") < 0 && reader["SVOUDATE"].ToString().Trim() != "")
                    {
                        entity.SVOUDATE = Convert.ToDateTime(reader["SVOUDATE"]);
                    }
                    entity.DC = reader["DC"] == null ? "" : Convert.ToString(reader["DC"]);
                    entity.DR = reader["DR"] == null ? 0 : Convert.ToDecimal(reader["DR"]);
                    entity.CR = reader["CR"] == null ? 0 : Convert.ToDecimal(reader["CR"]);
                    entity.FCYEXRATE = reader["FCYEXRATE"] == null ? 0 : Convert.ToDecimal(reader["FCYEXRATE"]);
                    entity.QTYDR = reader["QTYDR"] == null ? 0 : Convert.ToDecimal(reader["QTYDR"]);
                    entity.QTYCR = reader["QTYCR"] == null ? 0 : Convert.ToDecimal(reader["QTYCR"]);
                    entity.BLC = reader["BLC"] == null ? 0 : Convert.ToDecimal(reader["BLC"]);
                    entity.EXPLAN = reader["EXPLAN"] == null ? "" : Convert.ToString(reader["EXPLAN"]);
                    entity.ENTERED = reader["ENTERED"] == null ? "" : Convert.ToString(reader["ENTERED"]);
                    // ISINITIAL is true only when the column converts to true.
                    entity.ISINITIAL = reader["ISINITIAL"] != null && Convert.ToBoolean(reader["ISINITIAL"]);
                    entity.CHECKINGGID = reader["CHECKINGGID"] == null ? "" : Convert.ToString(reader["CHECKINGGID"]);
                    entity.STARTGID = reader["STARTGID"] == null ? "" : Convert.ToString(reader["STARTGID"]);
                    entity.CORPID = reader["CORPID"] == null ? "" : Convert.ToString(reader["CORPID"]);
                    entity.CREATEUSER = reader["CREATEUSER"] == null ? "" : Convert.ToString(reader["CREATEUSER"]);
                    if (reader["CREATETIME"] != null && reader["CREATETIME"].ToString().Trim().IndexOf("0001") < 0 && reader["CREATETIME"].ToString().Trim().IndexOf("1900") < 0 && reader["CREATETIME"].ToString().Trim() != "")
                    {
                        entity.CREATETIME = Convert.ToDateTime(reader["CREATETIME"]);
                    }
                    entity.MODIFIEDUSER = reader["MODIFIEDUSER"] == null ? "" : Convert.ToString(reader["MODIFIEDUSER"]);
                    if (reader["MODIFIEDTIME"] != null && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && reader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        entity.MODIFIEDTIME = Convert.ToDateTime(reader["MODIFIEDTIME"]);
                    }
                    entity.SETTLETYPENAME = reader["SETTLETYPENAME"] == null ? "" : Convert.ToString(reader["SETTLETYPENAME"]);
                    entity.CREATEUSERNAME = reader["CREATEUSERNAME"] == null ? "" : Convert.ToString(reader["CREATEUSERNAME"]);
                    entity.MODIFIEDUSERNAME = reader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(reader["MODIFIEDUSERNAME"]);
                    entity.ACCNAME = reader["ACCNAME"] == null ? "" : Convert.ToString(reader["ACCNAME"]);
                    // ISCHECKING carries the '', '*' or '**' marker computed in SQL and is not
                    // derived again here.
                    entity.ISCHECKING = reader["ISCHECKING"] == null ? "" : Convert.ToString(reader["ISCHECKING"]);
                    // QTYBLC is taken as already rounded by the query; the model does no further
                    // arithmetic.
                    entity.QTYBLC = reader["QTYBLC"] == null ? 0 : Convert.ToDecimal(reader["QTYBLC"]);
                    entitys.Add(entity);
                }
                // Close is explicit, and disposal at the end of the using block closes the reader
                // as well.
                reader.Close();
            }
            return entitys;
        }

        /// <summary>
        /// 取得银行对账单未勾对资料
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.MsCtBankStatement.MsCtBankStatement> GetDataList2(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            // Same start-record filter as the journal query, applied to the statement table.
            string strSTARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            StringBuilder strSql = new StringBuilder();
            // Unlike the journal query, SETTLETYPENAME is not wrapped in isnull, so a settlement
            // code with no match yields NULL. ISIMPORTNAME is '是' only when ISIMPORT compares
            // equal to 'True', and '' otherwise. No QTYBLC column is produced for statements.
            strSql.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID),SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end) from ct_bank_statement WITH(NOLOCK) where STARTGID='" + strSTARTGID + "' and CHECKINGGID=''");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            string sortStr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            else
            {
                // Same default ordering as the journal list: by voucher date, then by item number
                // compared as a number.
                strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            }
            return SetData2(strSql);
        }

        /// <summary>
        /// Maps statement rows; it reads ISIMPORT and ISIMPORTNAME and has no VGID, VKNO, VOUNO,
        /// FENTRYID, SVOUDATE, QTYDR, QTYCR or QTYBLC fields, so it only fits SQL shaped like the
        /// query built by GetDataList2.
        /// </summary>
        private static List<CalbeRo.MvcShipping.Models.MsCtBankStatement.MsCtBankStatement> SetData2(StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.MsCtBankStatement.MsCtBankStatement> entitys = new List<CalbeRo.MvcShipping.Models.MsCtBankStatement.MsCtBankStatement>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    CalbeRo.MvcShipping.Models.MsCtBankStatement.MsCtBankStatement entity = new CalbeRo.MvcShipping.Models.MsCtBankStatement.MsCtBankStatement();
                    entity.GID = reader["GID"] == null ? "" : Convert.ToString(reader["GID"]);
                    entity.ACCGID = reader["ACCGID"] == null ? "" : Convert.ToString(reader["ACCGID"]);
                    entity.FCYNO = reader["FCYNO"] == null ? "" : Convert.ToString(reader["FCYNO"]);
                    if (reader["VOUDATE"] != null && reader["VOUDATE"].ToString().Trim().IndexOf("0001") < 0 && reader["VOUDATE"].ToString().Trim().IndexOf("1900") < 0 && reader["VOUDATE"].ToString().Trim() != "")
                    {
                        entity.VOUDATE = Convert.ToDateTime(reader["VOUDATE"]);
                    }
                    entity.ITEMNO = reader["ITEMNO"] == null ? 0 : Convert.ToInt32(reader["ITEMNO"]);
                    entity.ACCDATE = reader["ACCDATE"] == null ? "" : Convert.ToString(reader["ACCDATE"]);
                    entity.SETTLETYPE = reader["SETTLETYPE"] == null ? 0 : Convert.ToInt32(reader["SETTLETYPE"]);
                    entity.BILLNO = reader["BILLNO"] == null ? "" : Convert.ToString(reader["BILLNO"]);
                    entity.DC = reader["DC"] == null ? "" : Convert.ToString(reader["DC"]);
                    entity.DR = reader["DR"] == null ? 0 : Convert.ToDecimal(reader["DR"]);
                    entity.CR = reader["CR"] == null ? 0 : Convert.ToDecimal(reader["CR"]);
                    entity.FCYEXRATE = reader["FCYEXRATE"] == null ? 0 : Convert.ToDecimal(reader["FCYEXRATE"]);
                    entity.BLC = reader["BLC"] == null ? 0 : Convert.ToDecimal(reader["BLC"]);
                    entity.EXPLAN = reader["EXPLAN"] == null ? "" : Convert.ToString(reader["EXPLAN"]);
                    entity.ENTERED = reader["ENTERED"] == null ? "" : Convert.ToString(reader["ENTERED"]);
                    entity.ISINITIAL = reader["ISINITIAL"] != null && Convert.ToBoolean(reader["ISINITIAL"]);
                    // ISIMPORT follows the same rule as ISINITIAL: true only when the column
                    // converts to true.
                    entity.ISIMPORT = reader["ISIMPORT"] != null && Convert.ToBoolean(reader["ISIMPORT"]);
                    entity.CHECKINGGID = reader["CHECKINGGID"] == null ? "" : Convert.ToString(reader["CHECKINGGID"]);
                    entity.STARTGID = reader["STARTGID"] == null ? "" : Convert.ToString(reader["STARTGID"]);
                    entity.CORPID = reader["CORPID"] == null ? "" : Convert.ToString(reader["CORPID"]);
                    entity.CREATEUSER = reader["CREATEUSER"] == null ? "" : Convert.ToString(reader["CREATEUSER"]);
                    if (reader["CREATETIME"] != null && reader["CREATETIME"].ToString().Trim().IndexOf("0001") < 0 && reader["CREATETIME"].ToString().Trim().IndexOf("1900") < 0 && reader["CREATETIME"].ToString().Trim() != "")
                    {
                        entity.CREATETIME = Convert.ToDateTime(reader["CREATETIME"]);
                    }
                    entity.MODIFIEDUSER = reader["MODIFIEDUSER"] == null ? "" : Convert.ToString(reader["MODIFIEDUSER"]);
                    if (reader["MODIFIEDTIME"] != null && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && reader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && reader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        entity.MODIFIEDTIME = Convert.ToDateTime(reader["MODIFIEDTIME"]);
                    }
                    entity.SETTLETYPENAME = reader["SETTLETYPENAME"] == null ? "" : Convert.ToString(reader["SETTLETYPENAME"]);
                    entity.CREATEUSERNAME = reader["CREATEUSERNAME"] == null ? "" : Convert.ToString(reader["CREATEUSERNAME"]);
                    entity.MODIFIEDUSERNAME = reader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(reader["MODIFIEDUSERNAME"]);
                    entity.ACCNAME = reader["ACCNAME"] == null ? "" : Convert.ToString(reader["ACCNAME"]);
                    entity.ISCHECKING = reader["ISCHECKING"] == null ? "" : Convert.ToString(reader["ISCHECKING"]);
                    // Holds the display text computed in SQL, so the model needs no mapping from
                    // the boolean.
                    entity.ISIMPORTNAME = reader["ISIMPORTNAME"] == null ? "" : Convert.ToString(reader["ISIMPORTNAME"]);
                    entitys.Add(entity);
                }
                reader.Close();
            }
            return entitys;
        }
        #endregion

        #region 银行日记账导出Excel
        /// <summary>
        /// 银行日记账导出Excel
        /// </summary>
        public static string GetDataListStr(string strCondition, string sTYPE, string userid, string usercode, string companyid)
        {
            // Builds SQL only; the caller runs it, so the start id is read when the string is
            // built, not when it is executed.
            string strSTARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            StringBuilder strSql = new StringBuilder();
            // strCondition must not be null here, because IndexOf is called on it before the empty
            // check below. If the condition text contains "RMB", the single-currency column set is
            // used; otherwise the foreign-currency set adds the QTYDR, QTYCR and QTYBLC amounts.
            if (strCondition.IndexOf("RMB") > -1)
            {
                strSql.Append("select GID as 唯一编码,VOUDATE as 凭证日期,ITEMNO as 当日序号,ACCDATE as 会计期间,EXPLAN as 摘要,VKNO as 凭证字,VOUNO as 凭证号,FENTRYID as 分录号,SETTLETYPENAME as 结算方式,BILLNO as 结算号,DR as 借方,CR as 贷方,DC as 方向,BLC as 余额,ENTERED as 经手人,CREATEUSERNAME as 制单人 from (");
            }
            else
            {
                // Each alias becomes an export column header, and the order of this list is the
                // column order of the result.
                strSql.Append("select GID as 唯一编码,VOUDATE as 凭证日期,ITEMNO as 当日序号,ACCDATE as 会计期间,EXPLAN as 摘要,VKNO as 凭证字,VOUNO as 凭证号,FENTRYID as 分录号,SETTLETYPENAME as 结算方式,BILLNO as 结算号,DR as 借方原币,QTYDR as 借方本位币,CR as 贷方原币,QTYCR as 贷方本位币,DC as 方向,BLC as 余额原币,QTYBLC as 余额本位币,ENTERED as 经手人,CREATEUSERNAME as 制单人 from (");
            }
            // This inner query has no CHECKINGGID filter, so the export covers checked and
            // unchecked rows alike, and ISCHECKING can be '', '*' or '**'.
            strSql.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_journal.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_journal.ACCGID),SETTLETYPENAME=isnull((select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_journal.SETTLETYPE),''),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),QTYBLC=CAST((BLC*FCYEXRATE) as decimal(18,2)) from ct_bank_journal WITH(NOLOCK) where STARTGID='" + strSTARTGID + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The inner query must be closed as a derived table named ls before any ORDER BY,
            // since the outer SELECT reads its aliased columns.
            strSql.Append(") as ls");
            // When sTYPE is "export", no ORDER BY is added and row order is left to the database;
            // any other value, null included, gets the voucher date and item number ordering.
            if (sTYPE != "export")
            {
                strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            }
            // Returns the SQL text, which the caller must execute itself.
            return strSql.ToString();
        }

        /// <summary>
        /// 银行对账单导出Excel
        /// </summary>
        public static string GetDataListStr2(string strCondition, string sTYPE, string userid, string usercode, string companyid)
        {
            // Statement export uses the same start-record filter as the statement list.
            string strSTARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            StringBuilder strSql = new StringBuilder();
            // Statements have a single fixed column set with no currency branch, and the debit and
            // credit headers name the bank side.
            strSql.Append("select GID as 唯一编码,VOUDATE as 凭证日期,ITEMNO as 当日序号,ACCDATE as 会计期间,EXPLAN as 摘要,SETTLETYPENAME as 结算方式,BILLNO as 结算号,DR as 银行借方,CR as 银行贷方,DC as 方向,BLC as 余额,ENTERED as 经手人,CREATEUSERNAME as 制单人 from (");
            // As with the journal export, checked rows are included because CHECKINGGID is not
            // filtered.
            strSql.Append("SELECT *,CREATEUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.CREATEUSER),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=ct_bank_statement.MODIFIEDUSER),ACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=ct_bank_statement.ACCGID),SETTLETYPENAME=(select top 1 STLNAME from [code_stlmode] where STLCODE=ct_bank_statement.SETTLETYPE),ISCHECKING=(case when CHECKINGGID='' then '' else (case when CHECKINGGID like 'auto%' then '*' else '**' end) end),ISIMPORTNAME=(case when ISIMPORT='True' then '是' else '' end) from ct_bank_statement WITH(NOLOCK) where STARTGID='" + strSTARTGID + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(") as ls");
            // Same rule as the journal export: only "export" skips the ordering.
            if (sTYPE != "export")
            {
                strSql.Append(" order by VOUDATE,convert(decimal(10),ITEMNO)");
            }
            // Like GetDataListStr, this returns SQL text only and executes nothing.
            return strSql.ToString();
        }
        #endregion
    }

}
