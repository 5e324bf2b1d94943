/*
 * Reads and writes client master records in info_client and their child records: contacts,
 * contracts, internal departments, bank accounts, bill-of-lading party texts and attached files.
 * Most readers follow one pattern. A public method builds a SELECT ending in "where 1=1", appends
 * the caller's raw condition with " and ", adds an ORDER BY, and passes the StringBuilder to a
 * private Set* method that turns each row into a model with Convert calls. GetDataList and
 * GetDataListStr first merge in a row filter from GetRangDAStr, which is built from the user's
 * visible range for the client module. Each save method runs all of its inserts and updates in one
 * transaction and rolls back on the first failure, and single-record getters return a new empty
 * model instead of null when nothing matches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.MsInfoClientContact;
using CalbeRo.MvcShipping.Models.MsInfoContract;
using System.Collections.Generic;
using CalbeRo.MvcShipping.Models.MsCompanysDept;
using CalbeRo.MvcShipping.Models.MsInfoClient;
using CalbeRo.Areas.TruckMng.Models;
using System.Data.Common;
using System.Collections;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsInfoShipper;
using SqlHelper = WebSqlHelper.SqlHelper;

namespace CalbeRo.MvcShipping.DAL.MsInfoClient
{
    /// <summary>
    ///DAL:MsInfoClientDAL
    ///Table：info_client
    /// </summary>
    public class MsInfoClientDAL
    {
        #region GetDataList(获取客户资料)
        /// <summary>
        /// 获取客户资料
        /// </summary>
        /// <returns></returns>
        public static List<MsClient> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {

            // The "index" table argument sends GetRangDAStr down its department branch for range
            // 2. The result is either empty or a parenthesised expression, such as " ( 1=2 ) " or
            // an OR chain of name comparisons, that can be joined to the condition with " and ".
            string rang = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(rang))
            {
                // Example: strCondition "ISSTOP=0" with rang " ( 1=1 ) " becomes "ISSTOP=0 and  (
                // 1=1 ) ". With no condition the range alone becomes the condition, so the range
                // applies either way. An empty range leaves the caller's condition unchanged.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition += " and " + rang;
                }
                else
                {
                    strCondition = rang;
                }
            }

            StringBuilder strSql = new StringBuilder();
            // This column list must contain every column that SetData reads by name, including the
            // computed CodeAndName alias. If one is dropped, the reader indexer throws on the
            // first row and the whole call fails.
            strSql.Append("SELECT [GID],[CODENAME],[SHORTNAME],[DESCRIPTION],[EnFullName],[STATUS],[ADDR],[EMAIL],[WEB]");
            strSql.Append(",[TEL],[FAX],[CHIEF],[SALE],[OP],[DOC],[ISCARRIER],[ISBOOKING],[ISYARD],[ISTRUCK],[ISCONTROLLER]");
            strSql.Append(",[ISCUSTOM],[ISAGENT],[ISAGENTCN],[ISEXPRESS],[ISAIRLINES],[ISSHIPPER],[ISCONSIGNEE],[ISNOTIFYPARTY]");
            strSql.Append(",[ISWAREHOUSE],[COUNTRY],[PROVINCE],[CITY],[CORPID],[BLCONTENT],[ISSTOP],[BillRises1],[BillRises2]");
            strSql.Append(",[USDBillRises],[RMBBillRises],[USDMaxAmountCredit],[RMBMaxAmountCredit],[MaxAmountCredit],[STLNAME]");
            strSql.Append(",[OPNAME],[OPTIME],[REMARK],[USDExchangeRate],[STLDATE],[STLFIRSTHALFDATE],[STLMIDDLEDATE],[STLDATEPJ]");
            strSql.Append(",[LEVEL],[LOGINNAME],[LOGINPASSWORD],[QQ],[MSN],[MODIFIEDUSER],[MODIFIEDTIME],[ISWHARF],[ISSHIPPINGAGENT]");
            strSql.Append(",[FARCODE],[FAPCODE],[ISINSURE],[ISLEASING],[ISTRADINGAGENCY],[ISOTHER],[OTHERS],[UNITPRICE],[REGISTRATIONNO]");
            // Under SQL Server's default null-concatenation setting, a NULL CODENAME or SHORTNAME
            // makes CodeAndName NULL, and SetData then stores it as an empty string. For example,
            // "C01" and "ABC" give "C01-ABC".
            strSql.Append(",[ORDERNO],[ISENTERP],[TAXNO],[EDICODE],[EDICODE2],[EDICODE3],[ORGANIZATIONCODE],CODENAME + '-' + SHORTNAME AS CodeAndName");
            strSql.Append(",PCORPNAME,InspectionNo,[ISSHIPAGENCY]");
            // "where 1=1" lets every later filter start with " and ", whether or not the caller
            // supplied a condition.
            strSql.Append(" from info_client  where 1=1 ");
            // The condition is pasted in as SQL text, not bound as a parameter. It must already be
            // a complete boolean expression over info_client columns, including any quoting of its
            // literals.
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" and " + strCondition);
            // A non-empty string from DatasetSort.Getsortstring replaces the default CODENAME
            // ordering completely; the two are never combined.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) { strSql.Append(" order by " + sortstr); }
            else { strSql.Append(" order by CODENAME"); }
            // Execution and row mapping are delegated to SetData, so this method only decides
            // which rows come back and in what order.
            return SetData(strSql);
        }
        /// <summary>
        /// Builds the same range-filtered, ordered query as GetDataList but returns the SQL text
        /// instead of running it, so a caller can execute or embed it itself. The two column lists
        /// are written out separately and must be kept identical for both paths to return the same
        /// shape.
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {

            // Same range merge as GetDataList: the user's range is ANDed onto any caller
            // condition, or becomes the condition when none was given.
            string rang = GetRangDAStr("index", userid, usercode, companyid);
            if (!string.IsNullOrEmpty(rang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition += " and " + rang;
                }
                else
                {
                    strCondition = rang;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[CODENAME],[SHORTNAME],[DESCRIPTION],[EnFullName],[STATUS],[ADDR],[EMAIL],[WEB]");
            strSql.Append(",[TEL],[FAX],[CHIEF],[SALE],[OP],[DOC],[ISCARRIER],[ISBOOKING],[ISYARD],[ISTRUCK],[ISCONTROLLER]");
            strSql.Append(",[ISCUSTOM],[ISAGENT],[ISAGENTCN],[ISEXPRESS],[ISAIRLINES],[ISSHIPPER],[ISCONSIGNEE],[ISNOTIFYPARTY]");
            strSql.Append(",[ISWAREHOUSE],[COUNTRY],[PROVINCE],[CITY],[CORPID],[BLCONTENT],[ISSTOP],[BillRises1],[BillRises2]");
            strSql.Append(",[USDBillRises],[RMBBillRises],[USDMaxAmountCredit],[RMBMaxAmountCredit],[MaxAmountCredit],[STLNAME]");
            strSql.Append(",[OPNAME],[OPTIME],[REMARK],[USDExchangeRate],[STLDATE],[STLFIRSTHALFDATE],[STLMIDDLEDATE],[STLDATEPJ]");
            strSql.Append(",[LEVEL],[LOGINNAME],[LOGINPASSWORD],[QQ],[MSN],[MODIFIEDUSER],[MODIFIEDTIME],[ISWHARF],[ISSHIPPINGAGENT]");
            strSql.Append(",[FARCODE],[FAPCODE],[ISINSURE],[ISLEASING],[ISTRADINGAGENCY],[ISOTHER],[OTHERS],[UNITPRICE],[REGISTRATIONNO]");
            strSql.Append(",[ORDERNO],[ISENTERP],[TAXNO],[EDICODE],[EDICODE2],[EDICODE3],[ORGANIZATIONCODE],CODENAME + '-' + SHORTNAME AS CodeAndName");
            strSql.Append(",PCORPNAME,InspectionNo,ISSHIPAGENCY");
            strSql.Append(" from info_client  where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" and " + strCondition);
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) { strSql.Append(" order by " + sortstr); }
            else { strSql.Append(" order by CODENAME "); }
            return strSql.ToString();
        }

        #endregion
        #region GetDataList(获取客户资料editordata)
        /// <summary>
        /// Looks up one client by a raw condition with no range filter and no ORDER BY. When
        /// several rows match, the first the server returns wins. When none match, a fresh MsClient
        /// with default values is returned, so callers never receive null.
        /// </summary>
        public static MsClient GetData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[CODENAME],[SHORTNAME],[DESCRIPTION],[EnFullName],[STATUS],[ADDR],[EMAIL],[WEB]");
            strSql.Append(",[TEL],[FAX],[CHIEF],[SALE],[OP],[DOC],[ISCARRIER],[ISBOOKING],[ISYARD],[ISTRUCK],[ISCONTROLLER]");
            strSql.Append(",[ISCUSTOM],[ISAGENT],[ISAGENTCN],[ISEXPRESS],[ISAIRLINES],[ISSHIPPER],[ISCONSIGNEE],[ISNOTIFYPARTY]");
            strSql.Append(",[ISWAREHOUSE],[COUNTRY],[PROVINCE],[CITY],[CORPID],[BLCONTENT],[ISSTOP],[BillRises1],[BillRises2]");
            strSql.Append(",[USDBillRises],[RMBBillRises],[USDMaxAmountCredit],[RMBMaxAmountCredit],[MaxAmountCredit],[STLNAME]");
            strSql.Append(",[OPNAME],[OPTIME],[REMARK],[USDExchangeRate],[STLDATE],[STLFIRSTHALFDATE],[STLMIDDLEDATE],[STLDATEPJ]");
            strSql.Append(",[LEVEL],[LOGINNAME],[LOGINPASSWORD],[QQ],[MSN],[MODIFIEDUSER],[MODIFIEDTIME],[ISWHARF],[ISSHIPPINGAGENT]");
            strSql.Append(",[FARCODE],[FAPCODE],[ISINSURE],[ISLEASING],[ISTRADINGAGENCY],[ISOTHER],[OTHERS],[UNITPRICE],[REGISTRATIONNO]");
            strSql.Append(",[ORDERNO],[ISENTERP],[TAXNO],[EDICODE],[EDICODE2],[EDICODE3],[ORGANIZATIONCODE],CODENAME + '-' + SHORTNAME AS CodeAndName");
            strSql.Append(",PCORPNAME,InspectionNo,ISSHIPAGENCY");
            // Unlike GetDataList, no range from GetRangDAStr is merged here; any visibility
            // restriction must already be part of the condition.
            strSql.Append(" from info_client  where 1=1 ");
            if (!string.IsNullOrEmpty(condition))
                strSql.Append(" and " + condition);
            List<MsClient> list = SetData(strSql);
            if (list.Count > 0) { return list[0]; }
            else return new MsClient();
        }
        #endregion
        #region GetDataList(获取客户资料)
        /// <summary>
        /// Runs the given SELECT and maps each row to an MsClient, appending rows in reader order.
        /// The reader sits in a using block so it is disposed even if a conversion throws partway
        /// through a row.
        /// </summary>
        private static List<MsClient> SetData(StringBuilder strSql)
        {
            List<MsClient> list = new List<MsClient>();
            // DatabaseFactory.CreateDatabase() with no name returns the application's default
            // configured database. Every reader in this class except UpdateEmail and the
            // SqlHelper-based file methods uses it.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    MsClient ls = new MsClient();
                    // Convert.ToString turns DBNull into an empty string, so text properties hold
                    // "" rather than null for NULL columns.
                    ls.GID = Convert.ToString(dr["GID"]);
                    ls.PCORPNAME = Convert.ToString(dr["PCORPNAME"]);
                    ls.CODENAME = Convert.ToString(dr["CODENAME"]);
                    ls.SHORTNAME = Convert.ToString(dr["SHORTNAME"]);
                    ls.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    ls.DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]);
                    ls.ENFULLNAME = Convert.ToString(dr["ENFULLNAME"]);
                    // Numeric, decimal and boolean columns are checked for DBNull first, because
                    // Convert.ToInt16, ToDecimal and ToBoolean throw on it. A NULL therefore
                    // leaves the model's default value.
                    if (dr["STATUS"] != DBNull.Value) ls.STATUS = Convert.ToInt16(dr["STATUS"]);
                    ls.ADDR = Convert.ToString(dr["ADDR"]);//结算地址
                    ls.EMAIL = Convert.ToString(dr["EMAIL"]);
                    ls.WEB = Convert.ToString(dr["WEB"]);
                    ls.TEL = Convert.ToString(dr["TEL"]);
                    ls.FAX = Convert.ToString(dr["FAX"]);
                    ls.CHIEF = Convert.ToString(dr["CHIEF"]);
                    ls.OP = Convert.ToString(dr["OP"]);
                    ls.DOC = Convert.ToString(dr["DOC"]);
                    ls.SALE = Convert.ToString(dr["SALE"]);
                    ls.OPNAME = Convert.ToString(dr["OPNAME"]);
                    // OPTIME is copied as text, so its format is whatever ToString produces for
                    // the stored column type.
                    ls.OPTIME = Convert.ToString(dr["OPTIME"]);
                    ls.CORPID = Convert.ToString(dr["CORPID"]);
                    ls.OTHERS = Convert.ToString(dr["OTHERS"]);
                    if (dr["STATUS"] != DBNull.Value) ls.STATUS = Convert.ToInt16(dr["STATUS"]);
                    ls.COUNTRY = Convert.ToString(dr["COUNTRY"]);
                    ls.PROVINCE = Convert.ToString(dr["PROVINCE"]);
                    ls.CITY = Convert.ToString(dr["CITY"]);
                    ls.BLCONTENT = Convert.ToString(dr["BLCONTENT"]);
                    ls.BILLRISES1 = Convert.ToString(dr["BILLRISES1"]);
                    ls.BILLRISES2 = Convert.ToString(dr["BILLRISES2"]);
                    ls.RMBBILLRISES = Convert.ToString(dr["RMBBILLRISES"]);
                    ls.USDBILLRISES = Convert.ToString(dr["USDBILLRISES"]);
                    // The three credit limits and the exchange rate are decimals. Each one is set
                    // independently, so one NULL limit does not affect the others.
                    if (dr["USDMAXAMOUNTCREDIT"] != DBNull.Value) ls.USDMAXAMOUNTCREDIT = Convert.ToDecimal(dr["USDMAXAMOUNTCREDIT"]);
                    if (dr["RMBMAXAMOUNTCREDIT"] != DBNull.Value) ls.RMBMAXAMOUNTCREDIT = Convert.ToDecimal(dr["RMBMAXAMOUNTCREDIT"]);
                    if (dr["MAXAMOUNTCREDIT"] != DBNull.Value) ls.MAXAMOUNTCREDIT = Convert.ToDecimal(dr["MAXAMOUNTCREDIT"]);
                    ls.STLNAME = Convert.ToString(dr["STLNAME"]);
                    ls.REMARK = Convert.ToString(dr["REMARK"]);//备注  用于显示  结算日期内容
                    ls.STLDATE = Convert.ToString(dr["STLDATE"]);
                    if (dr["USDEXCHANGERATE"] != DBNull.Value) ls.USDEXCHANGERATE = Convert.ToDecimal(dr["USDEXCHANGERATE"]);
                    ls.STLFIRSTHALFDATE = Convert.ToString(dr["STLFIRSTHALFDATE"]);
                    ls.STLMIDDLEDATE = Convert.ToString(dr["STLMIDDLEDATE"]);
                    ls.STLDATEPJ = Convert.ToString(dr["STLDATEPJ"]);
                    ls.LEVEL = Convert.ToString(dr["LEVEL"]);
                    ls.LOGINNAME = Convert.ToString(dr["LOGINNAME"]);
                    ls.LOGINPASSWORD = Convert.ToString(dr["LOGINPASSWORD"]);
                    ls.QQ = Convert.ToString(dr["QQ"]);
                    ls.MSN = Convert.ToString(dr["MSN"]);
                    ls.FARCODE = Convert.ToString(dr["FARCODE"]);
                    ls.FAPCODE = Convert.ToString(dr["FAPCODE"]);
                    ls.UNITPRICE = Convert.ToString(dr["UNITPRICE"]);
                    ls.REGISTRATIONNO = Convert.ToString(dr["REGISTRATIONNO"]);
                    ls.TAXNO = Convert.ToString(dr["TAXNO"]);
                    ls.InspectionNo = Convert.ToString(dr["InspectionNo"]);
                    ls.EDICODE = Convert.ToString(dr["EDICODE"]);
                    ls.EDICODE2 = Convert.ToString(dr["EDICODE2"]);
                    ls.EDICODE3 = Convert.ToString(dr["EDICODE3"]);
                    ls.ORGANIZATIONCODE = Convert.ToString(dr["ORGANIZATIONCODE"]);
                    ls.ORDERNO = Convert.ToString(dr["ORDERNO"]);

                    // Each IS* role flag is read on its own, so a client can hold several roles at
                    // once. A NULL flag keeps the model's default.
                    if (dr["ISCARRIER"] != DBNull.Value) ls.ISCARRIER = Convert.ToBoolean(dr["ISCARRIER"]);
                    if (dr["ISBOOKING"] != DBNull.Value) ls.ISBOOKING = Convert.ToBoolean(dr["ISBOOKING"]);
                    if (dr["ISYARD"] != DBNull.Value) ls.ISYARD = Convert.ToBoolean(dr["ISYARD"]);
                    if (dr["ISTRUCK"] != DBNull.Value) ls.ISTRUCK = Convert.ToBoolean(dr["ISTRUCK"]);
                    if (dr["ISCONTROLLER"] != DBNull.Value) ls.ISCONTROLLER = Convert.ToBoolean(dr["ISCONTROLLER"]);
                    if (dr["ISCUSTOM"] != DBNull.Value) ls.ISCUSTOM = Convert.ToBoolean(dr["ISCUSTOM"]);
                    if (dr["ISAGENT"] != DBNull.Value) ls.ISAGENT = Convert.ToBoolean(dr["ISAGENT"]);
                    if (dr["ISAGENTCN"] != DBNull.Value) ls.ISAGENTCN = Convert.ToBoolean(dr["ISAGENTCN"]);
                    if (dr["ISEXPRESS"] != DBNull.Value) ls.ISEXPRESS = Convert.ToBoolean(dr["ISEXPRESS"]);
                    if (dr["ISAIRLINES"] != DBNull.Value) ls.ISAIRLINES = Convert.ToBoolean(dr["ISAIRLINES"]);
                    if (dr["ISSHIPPER"] != DBNull.Value) ls.ISSHIPPER = Convert.ToBoolean(dr["ISSHIPPER"]);
                    if (dr["ISCONSIGNEE"] != DBNull.Value) ls.ISCONSIGNEE = Convert.ToBoolean(dr["ISCONSIGNEE"]);
                    if (dr["ISNOTIFYPARTY"] != DBNull.Value) ls.ISNOTIFYPARTY = Convert.ToBoolean(dr["ISNOTIFYPARTY"]);
                    if (dr["ISWAREHOUSE"] != DBNull.Value) ls.ISWAREHOUSE = Convert.ToBoolean(dr["ISWAREHOUSE"]);
                    if (dr["ISINSURE"] != DBNull.Value) ls.ISINSURE = Convert.ToBoolean(dr["ISINSURE"]);
                    if (dr["ISLEASING"] != DBNull.Value) ls.ISLEASING = Convert.ToBoolean(dr["ISLEASING"]);
                    if (dr["ISTRADINGAGENCY"] != DBNull.Value) ls.ISTRADINGAGENCY = Convert.ToBoolean(dr["ISTRADINGAGENCY"]);
                    if (dr["ISOTHER"] != DBNull.Value) ls.ISOTHER = Convert.ToBoolean(dr["ISOTHER"]);
                    if (dr["ISENTERP"] != DBNull.Value) ls.ISENTERP = Convert.ToBoolean(dr["ISENTERP"]);
                    if (dr["ISSTOP"] != DBNull.Value) ls.ISSTOP = Convert.ToBoolean(dr["ISSTOP"]);
                    if (dr["ISSHIPAGENCY"] != DBNull.Value) ls.ISSHIPAGENCY = Convert.ToBoolean(dr["ISSHIPAGENCY"]);

                    // One model is added per row, so the list count equals the number of rows the
                    // query returned. An empty result gives an empty list, never null.
                    list.Add(ls);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region  客户联络人
        /// <summary>
        /// 获取客户联络人
        /// </summary>
        /// <returns></returns>
        public static List<MsClientContact> GetContactDataList(string strCondition, string sort = null)
        {
            // Selects the contact columns together with PICURL, a file name looked up from
            // info_files. Several selected columns, such as ISOTHER, CREATEUSER, AREMARK1 and
            // AREMARK2, are not mapped by SetContactData.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKID],[CODENAME],[SHOWNAME],[ADDR],[EMAIL],[TEL],QQ,[FAX],[MOBILE]");
            strSql.Append(",[ISFINANCIALSTAFF],[ISOPERATOR],[ISSALEMAN],[ISOTHER],[CREATEUSER],[CREATETIME]");
            strSql.Append(" ,[ISSTOP],[ISDELETED],[REMARK],[ANNIVERSARY2],[AREMARK2],[BIRTHDAY],[ANNIVERSARY1] ");
            strSql.Append(" ,[AREMARK1],[ISBIRTHDAY],[ISANNIVERSARY1],[ISANNIVERSARY2],[BIRTHDAYDAY],[ANNIVERSARYDAY1]");
            strSql.Append(" ,[ANNIVERSARYDAY2],[JOB],[SEX],[AGE],[MARRY],[CHILDREN],[HOBBIES]");
            // This scalar subquery returns NULL when the contact has no info_files row. SQL Server
            // raises an error if more than one row has the contact's GID as PID. UpdateFileData
            // deletes before it inserts, which keeps this at one row for files written through it.
            strSql.Append(",(select filename from info_files where pid=info_client_contact.gid) PICURL");
            strSql.Append(" from info_client_contact where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" and " + strCondition);
            // When the sort string is empty, contacts are ordered by CODENAME.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) { strSql.Append(" order by " + sortstr); }
            else { strSql.Append(" order by CODENAME"); }
            return SetContactData(strSql);
        }

        /// <summary>
        /// Reuses GetContactDataList with default ordering and takes its first element. It returns
        /// a new empty MsClientContact instead of null when nothing matches.
        /// </summary>
        public static MsClientContact GetContactData(string condition)
        {
            MsClientContact msClientContact = null;
            List<MsClientContact> list = GetContactDataList(condition);
            if (list.Count > 0)
                msClientContact = list[0];
            if (msClientContact == null)
            {
                msClientContact = new MsClientContact();
            }
            return msClientContact;
        }

        /// <summary>
        /// Maps each contact row to MsClientContact. It uses the ExecuteReader overload that takes
        /// CommandType and text directly, with no parameters.
        /// </summary>
        private static List<MsClientContact> SetContactData(StringBuilder strSql)
        {
            List<MsClientContact> list = new List<MsClientContact>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsClientContact ls = new MsClientContact();
                    ls.GID = Convert.ToString(dr["GID"]);
                    ls.LINKID = Convert.ToString(dr["LINKID"]);
                    ls.CODENAME = Convert.ToString(dr["CODENAME"]);
                    ls.SHOWNAME = Convert.ToString(dr["SHOWNAME"]);
                    ls.ADDR = Convert.ToString(dr["ADDR"]);
                    ls.EMAIL = Convert.ToString(dr["EMAIL"]);
                    ls.MOBILE = Convert.ToString(dr["MOBILE"]);


                    ls.TEL = Convert.ToString(dr["TEL"]);
                    ls.QQ = Convert.ToString(dr["QQ"]);
                    ls.FAX = Convert.ToString(dr["FAX"]);
                    ls.JOB = Convert.ToString(dr["JOB"]);
                    ls.SEX = Convert.ToString(dr["SEX"]);
                    // AGE, MARRY and CHILDREN are kept as strings, so any text stored in them
                    // passes through without validation.
                    ls.AGE = Convert.ToString(dr["AGE"]);
                    ls.MARRY = Convert.ToString(dr["MARRY"]);
                    ls.CHILDREN = Convert.ToString(dr["CHILDREN"]);
                    ls.HOBBIES = Convert.ToString(dr["HOBBIES"]);
                    if (dr["ISFINANCIALSTAFF"] != DBNull.Value)
                        ls.ISFINANCIALSTAFF = Convert.ToBoolean(dr["ISFINANCIALSTAFF"]);
                    if (dr["ISOPERATOR"] != DBNull.Value)
                        ls.ISOPERATOR = Convert.ToBoolean(dr["ISOPERATOR"]);
                    if (dr["ISSALEMAN"] != DBNull.Value)
                        ls.ISSALEMAN = Convert.ToBoolean(dr["ISSALEMAN"]);

                    if (dr["ISSTOP"] != DBNull.Value)
                        ls.ISSTOP = Convert.ToBoolean(dr["ISSTOP"]);
                    ls.REMARK = Convert.ToString(dr["REMARK"]);
                    ls.BIRTHDAY = Convert.ToString(dr["BIRTHDAY"]);
                    if (dr["ISBIRTHDAY"] != DBNull.Value)
                        ls.ISBIRTHDAY = Convert.ToBoolean(dr["ISBIRTHDAY"]);
                    // The day-count columns are converted with Convert.ToInt16. A stored value
                    // outside -32768..32767 throws OverflowException and aborts the whole read.
                    if (dr["BIRTHDAYDAY"] != DBNull.Value)
                        ls.BIRTHDAYDAY = Convert.ToInt16(dr["BIRTHDAYDAY"]);

                    ls.ANNIVERSARY1 = Convert.ToString(dr["ANNIVERSARY1"]);
                    if (dr["ISANNIVERSARY1"] != DBNull.Value)
                        ls.ISANNIVERSARY1 = Convert.ToBoolean(dr["ISANNIVERSARY1"]);
                    if (dr["ANNIVERSARYDAY1"] != DBNull.Value)
                        ls.ANNIVERSARYDAY1 = Convert.ToInt16(dr["ANNIVERSARYDAY1"]);

                    ls.ANNIVERSARY2 = Convert.ToString(dr["ANNIVERSARY2"]);
                    if (dr["ISANNIVERSARY2"] != DBNull.Value)
                        ls.ISANNIVERSARY2 = Convert.ToBoolean(dr["ISANNIVERSARY2"]);
                    if (dr["ANNIVERSARYDAY2"] != DBNull.Value)
                        ls.ANNIVERSARYDAY2 = Convert.ToInt16(dr["ANNIVERSARYDAY2"]);
                    // PICURL holds the attached file name, or "" when the subquery returned NULL.
                    ls.PICURL = Convert.ToString(dr["PICURL"]);
                    list.Add(ls);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// 客户联络人保存
        /// </summary>
        /// <param name="linkid"></param>
        /// <param name="bodyList"></param>
        /// <param name="userid"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static DBResult SaveContactDetail(string linkid, List<MsClientContact> bodyList, string userid, string companyid)
        {
            // Inserts new contacts and updates existing ones for one client in a single
            // transaction. It returns a DBResult instead of throwing.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            // The connection is disposed at the end of the using block. Every command in the loop
            // runs with the same transaction, so the call commits all rows or none.
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // The insert column list and VALUES list must stay aligned one-for-one with
                    // each other and with the AddInParameter calls below.
                    string insertSql = @"insert into info_client_contact ([GID],[LINKID],[CODENAME],[SHOWNAME],[ADDR],[EMAIL],[TEL],QQ,[FAX],[MOBILE]
                                  ,[ISFINANCIALSTAFF],[ISOPERATOR],[ISSALEMAN],[ISOTHER],[CREATEUSER],[CREATETIME],[ISSTOP],[REMARK],[ANNIVERSARY2],
                                  [AREMARK2],[BIRTHDAY],[ANNIVERSARY1],[AREMARK1],[ISBIRTHDAY],[ISANNIVERSARY1],[ISANNIVERSARY2],[BIRTHDAYDAY],[ANNIVERSARYDAY1]
                                  ,[ANNIVERSARYDAY2],[JOB],[SEX],[AGE],[MARRY],[CHILDREN],[HOBBIES]) 
                                   values (@GID,@LINKID,@CODENAME,@SHOWNAME,@ADDR,@EMAIL,@TEL,@QQ,@FAX,@MOBILE
                                  ,@ISFINANCIALSTAFF,@ISOPERATOR,@ISSALEMAN,@ISOTHER,@CREATEUSER,@CREATETIME,@ISSTOP,@REMARK,@ANNIVERSARY2,
                                  @AREMARK2,@BIRTHDAY,@ANNIVERSARY1,@AREMARK1,@ISBIRTHDAY,@ISANNIVERSARY1,@ISANNIVERSARY2,@BIRTHDAYDAY,@ANNIVERSARYDAY1
                                  ,@ANNIVERSARYDAY2,@JOB,@SEX,@AGE,@MARRY,@CHILDREN,@HOBBIES) ";
                    // The update rewrites every column, including CREATEUSER and CREATETIME. After
                    // an update, those columns record the user and date of the last save, not of
                    // creation.
                    string updateSql = @"update info_client_contact set LINKID=@LINKID,CODENAME=@CODENAME,SHOWNAME=@SHOWNAME,ADDR=@ADDR,EMAIL=@EMAIL,TEL=@TEL,QQ=@QQ,FAX=@FAX,MOBILE=@MOBILE
                                  ,ISFINANCIALSTAFF=@ISFINANCIALSTAFF,ISOPERATOR=@ISOPERATOR,ISSALEMAN=@ISSALEMAN,ISOTHER=@ISOTHER,CREATEUSER=@CREATEUSER,CREATETIME=@CREATETIME
                                  ,ISSTOP=@ISSTOP,REMARK=@REMARK,ANNIVERSARY2=@ANNIVERSARY2,AREMARK2=@AREMARK2,BIRTHDAY=@BIRTHDAY,ANNIVERSARY1=@ANNIVERSARY1
                                  ,AREMARK1=@AREMARK1,ISBIRTHDAY=@ISBIRTHDAY,ISANNIVERSARY1=@ISANNIVERSARY1,ISANNIVERSARY2=@ISANNIVERSARY2,BIRTHDAYDAY=@BIRTHDAYDAY,
                                   ANNIVERSARYDAY1=@ANNIVERSARYDAY1,ANNIVERSARYDAY2=@ANNIVERSARYDAY2,JOB=@JOB,SEX=@SEX,AGE=@AGE,MARRY=@MARRY,CHILDREN=@CHILDREN,HOBBIES=@HOBBIES
                           where GID=@GID  ";
                    // Both commands are created once and reused for every row. The
                    // Parameters.Clear at the start of each branch removes the previous row's
                    // parameters, which would otherwise accumulate and repeat names.
                    DbCommand dmInsert = db.GetSqlStringCommand(insertSql);
                    DbCommand dmUpdate = db.GetSqlStringCommand(updateSql);
                    // A null or empty bodyList writes nothing, yet the empty transaction is still
                    // committed and the call reports success.
                    if (bodyList != null)
                    {
                        foreach (MsClientContact info in bodyList)
                        {
                            // A GID of "*" or "" marks an unsaved row. Any other value, including
                            // null, takes the update branch keyed on that GID.
                            if (info.GID == "*" || info.GID == "")
                            {
                                dmInsert.Parameters.Clear();
                                // A new GUID is generated here and any key the row carried is
                                // ignored. LINKID comes from the linkid argument, which ties the
                                // new contact to its parent client.
                                db.AddInParameter(dmInsert, "@GID", DbType.String, Guid.NewGuid().ToString());
                                db.AddInParameter(dmInsert, "@LINKID", DbType.String, linkid);
                                db.AddInParameter(dmInsert, "@CODENAME", DbType.String, info.CODENAME);
                                db.AddInParameter(dmInsert, "@SHOWNAME", DbType.String, info.SHOWNAME);
                                db.AddInParameter(dmInsert, "@ADDR", DbType.String, info.ADDR);
                                db.AddInParameter(dmInsert, "@EMAIL", DbType.String, info.EMAIL);
                                db.AddInParameter(dmInsert, "@TEL", DbType.String, info.TEL);
                                db.AddInParameter(dmInsert, "@QQ", DbType.String, info.QQ);
                                db.AddInParameter(dmInsert, "@FAX", DbType.String, info.FAX);
                                db.AddInParameter(dmInsert, "@MOBILE", DbType.String, info.MOBILE);
                                db.AddInParameter(dmInsert, "@ISFINANCIALSTAFF", DbType.Boolean, info.ISFINANCIALSTAFF);
                                db.AddInParameter(dmInsert, "@ISOPERATOR", DbType.Boolean, info.ISOPERATOR);
                                db.AddInParameter(dmInsert, "@ISSALEMAN", DbType.Boolean, info.ISSALEMAN);
                                db.AddInParameter(dmInsert, "@ISOTHER", DbType.Boolean, info.ISOTHER);
                                db.AddInParameter(dmInsert, "@CREATEUSER", DbType.String, userid);
                                // CREATETIME is stored as "yyyy-MM-dd" text. For example, a save
                                // at any time of day produces the same date-only value with no
                                // time part.
                                db.AddInParameter(dmInsert, "@CREATETIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));
                                db.AddInParameter(dmInsert, "@ISSTOP", DbType.Boolean, info.ISSTOP);
                                db.AddInParameter(dmInsert, "@REMARK", DbType.String, info.REMARK);
                                db.AddInParameter(dmInsert, "@ANNIVERSARY2", DbType.String, info.ANNIVERSARY2);
                                db.AddInParameter(dmInsert, "@AREMARK2", DbType.String, info.AREMARK2);
                                db.AddInParameter(dmInsert, "@BIRTHDAY", DbType.String, info.BIRTHDAY);
                                db.AddInParameter(dmInsert, "@ANNIVERSARY1", DbType.String, info.ANNIVERSARY1);
                                db.AddInParameter(dmInsert, "@AREMARK1", DbType.String, info.AREMARK1);
                                db.AddInParameter(dmInsert, "@ISBIRTHDAY", DbType.Boolean, info.ISBIRTHDAY);
                                db.AddInParameter(dmInsert, "@ISANNIVERSARY1", DbType.Boolean, info.ISANNIVERSARY1);
                                db.AddInParameter(dmInsert, "@ISANNIVERSARY2", DbType.Boolean, info.ISANNIVERSARY2);
                                db.AddInParameter(dmInsert, "@BIRTHDAYDAY", DbType.Int16, info.BIRTHDAYDAY);
                                db.AddInParameter(dmInsert, "@ANNIVERSARYDAY1", DbType.Int16, info.ANNIVERSARYDAY1);
                                db.AddInParameter(dmInsert, "@ANNIVERSARYDAY2", DbType.Int16, info.ANNIVERSARYDAY2);
                                db.AddInParameter(dmInsert, "@JOB", DbType.String, info.JOB);
                                db.AddInParameter(dmInsert, "@SEX", DbType.String, info.SEX);
                                db.AddInParameter(dmInsert, "@AGE", DbType.String, info.AGE);
                                db.AddInParameter(dmInsert, "@MARRY", DbType.String, info.MARRY);
                                db.AddInParameter(dmInsert, "@CHILDREN", DbType.String, info.CHILDREN);
                                db.AddInParameter(dmInsert, "@HOBBIES", DbType.String, info.HOBBIES);
                                db.ExecuteNonQuery(dmInsert, transaction);
                            }
                            else
                            {
                                dmUpdate.Parameters.Clear();
                                // The update is keyed on info.GID. LINKID is taken from the row
                                // itself, not from the linkid argument, so an existing contact
                                // keeps whatever parent the submitted row carries.
                                db.AddInParameter(dmUpdate, "@GID", DbType.String, info.GID);
                                db.AddInParameter(dmUpdate, "@LINKID", DbType.String, info.LINKID);
                                db.AddInParameter(dmUpdate, "@CODENAME", DbType.String, info.CODENAME);
                                db.AddInParameter(dmUpdate, "@SHOWNAME", DbType.String, info.SHOWNAME);
                                db.AddInParameter(dmUpdate, "@ADDR", DbType.String, info.ADDR);
                                db.AddInParameter(dmUpdate, "@EMAIL", DbType.String, info.EMAIL);
                                db.AddInParameter(dmUpdate, "@TEL", DbType.String, info.TEL);
                                db.AddInParameter(dmUpdate, "@QQ", DbType.String, info.QQ);
                                db.AddInParameter(dmUpdate, "@FAX", DbType.String, info.FAX);
                                db.AddInParameter(dmUpdate, "@MOBILE", DbType.String, info.MOBILE);
                                db.AddInParameter(dmUpdate, "@ISFINANCIALSTAFF", DbType.Boolean, info.ISFINANCIALSTAFF);
                                db.AddInParameter(dmUpdate, "@ISOPERATOR", DbType.Boolean, info.ISOPERATOR);
                                db.AddInParameter(dmUpdate, "@ISSALEMAN", DbType.Boolean, info.ISSALEMAN);
                                db.AddInParameter(dmUpdate, "@ISOTHER", DbType.Boolean, info.ISOTHER);
                                db.AddInParameter(dmUpdate, "@CREATEUSER", DbType.String, userid);
                                db.AddInParameter(dmUpdate, "@CREATETIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd"));
                                db.AddInParameter(dmUpdate, "@ISSTOP", DbType.Boolean, info.ISSTOP);
                                db.AddInParameter(dmUpdate, "@REMARK", DbType.String, info.REMARK);
                                db.AddInParameter(dmUpdate, "@ANNIVERSARY2", DbType.String, info.ANNIVERSARY2);
                                db.AddInParameter(dmUpdate, "@AREMARK2", DbType.String, info.AREMARK2);
                                db.AddInParameter(dmUpdate, "@BIRTHDAY", DbType.String, info.BIRTHDAY);
                                db.AddInParameter(dmUpdate, "@ANNIVERSARY1", DbType.String, info.ANNIVERSARY1);
                                db.AddInParameter(dmUpdate, "@AREMARK1", DbType.String, info.AREMARK1);
                                db.AddInParameter(dmUpdate, "@ISBIRTHDAY", DbType.Boolean, info.ISBIRTHDAY);
                                db.AddInParameter(dmUpdate, "@ISANNIVERSARY1", DbType.Boolean, info.ISANNIVERSARY1);
                                db.AddInParameter(dmUpdate, "@ISANNIVERSARY2", DbType.Boolean, info.ISANNIVERSARY2);
                                db.AddInParameter(dmUpdate, "@BIRTHDAYDAY", DbType.Int16, info.BIRTHDAYDAY);
                                db.AddInParameter(dmUpdate, "@ANNIVERSARYDAY1", DbType.Int16, info.ANNIVERSARYDAY1);
                                db.AddInParameter(dmUpdate, "@ANNIVERSARYDAY2", DbType.Int16, info.ANNIVERSARYDAY2);
                                db.AddInParameter(dmUpdate, "@JOB", DbType.String, info.JOB);
                                db.AddInParameter(dmUpdate, "@SEX", DbType.String, info.SEX);
                                db.AddInParameter(dmUpdate, "@AGE", DbType.String, info.AGE);
                                db.AddInParameter(dmUpdate, "@MARRY", DbType.String, info.MARRY);
                                db.AddInParameter(dmUpdate, "@CHILDREN", DbType.String, info.CHILDREN);
                                db.AddInParameter(dmUpdate, "@HOBBIES", DbType.String, info.HOBBIES);
                                db.ExecuteNonQuery(dmUpdate, transaction);
                            }

                        }

                    }
                    // The commit runs only after every row succeeded. One failing row therefore
                    // leaves the table as it was before the call.
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The rollback undoes rows already written in this call. The exception detail
                    // is discarded and the caller receives only a fixed message.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }

            }
            result.Success = true;
            // result.Message has not been assigned before this line, so the success text is "保存成功"
            // followed by whatever DBResult starts with.
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion
        #region  客户合同
        /// <summary>
        /// Reads contract rows joined to the creating user's display name. When no sort string is
        /// given, contracts come back newest signing date first.
        /// </summary>
        public static List<MsInfoContract> GetContractDataList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],LINKID,[CONTRACTNO],[SIGNINGDATE],[STARTDATE],");
            strSql.Append("[CANCELDATE],[CHIEF],[REMARK],[CORPID],[CREATEUSER],[CREATETIME],[DEPTGID]");
            // CREATEUSERREF is looked up from [user] by the stored CREATEUSER GID. It is NULL, and
            // so mapped to "", when no user has that GID.
            strSql.Append(",(select ShowName from [user] where GID=info_client_contract.CREATEUSER) as CREATEUSERREF");
            strSql.Append(" from info_client_contract where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" and " + strCondition);
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) { strSql.Append(" order by " + sortstr); }
            else { strSql.Append(" order by SIGNINGDATE DESC"); }
            return SetContractData(strSql);
        }

        /// <summary>
        /// Returns the first contract from GetContractDataList, or a new empty MsInfoContract when
        /// the condition matches nothing.
        /// </summary>
        public static MsInfoContract GetContractData(string condition)
        {
            MsInfoContract msClientBillRise = null;
            List<MsInfoContract> list = GetContractDataList(condition);
            if (list.Count > 0)
                msClientBillRise = list[0];
            if (msClientBillRise == null)
            {
                msClientBillRise = new MsInfoContract();
            }
            return msClientBillRise;
        }

        private static List<MsInfoContract> SetContractData(StringBuilder strSql)
        {
            List<MsInfoContract> list = new List<MsInfoContract>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsInfoContract ls = new MsInfoContract();
                    ls.GID = Convert.ToString(dr["GID"]);
                    ls.LINKID = Convert.ToString(dr["LINKID"]);
                    ls.CONTRACTNO = Convert.ToString(dr["CONTRACTNO"]);
                    // Contract dates are turned into "yyyy-MM-dd" text and their time part is
                    // dropped; for example, a stored date with a 15:30 time becomes just that
                    // date. A NULL date leaves the property at its default.
                    if (dr["SIGNINGDATE"] != DBNull.Value) ls.SIGNINGDATE = Convert.ToDateTime(dr["SIGNINGDATE"]).ToString("yyyy-MM-dd");
                    if (dr["STARTDATE"] != DBNull.Value) ls.STARTDATE = Convert.ToDateTime(dr["STARTDATE"]).ToString("yyyy-MM-dd");
                    if (dr["CANCELDATE"] != DBNull.Value) ls.CANCELDATE = Convert.ToDateTime(dr["CANCELDATE"]).ToString("yyyy-MM-dd");
                    ls.CHIEF = Convert.ToString(dr["CHIEF"]);
                    ls.REMARK = Convert.ToString(dr["REMARK"]);
                    ls.CORPID = Convert.ToString(dr["CORPID"]);
                    ls.DEPTGID = Convert.ToString(dr["DEPTGID"]);
                    // CREATETIME is copied with Convert.ToString, not the yyyy-MM-dd format used
                    // for the other dates, so its text depends on the stored type and culture.
                    ls.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    ls.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    ls.CREATEUSERREF = Convert.ToString(dr["CREATEUSERREF"]);

                    list.Add(ls);
                }
                dr.Close();
            }
            return list;
        }
        #endregion
        #region  客户内部呆址
        /// <summary>
        /// Uses SELECT *, so SetDeptData depends on info_client_dept having every column it reads
        /// by name. A missing column throws for each row.
        /// </summary>
        public static List<MsCompanysDept> GetDeptList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from info_client_dept where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" and " + strCondition);
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) { strSql.Append(" order by " + sortstr); }
            else { strSql.Append(" order by DEPTNO,MODIFIEDTIME"); }
            return SetDeptData(strSql);
        }
        /// <summary>
        /// Builds the same query as GetDeptList but without ORDER BY, and returns the first row or
        /// a new empty MsCompanysDept.
        /// </summary>
        public static MsCompanysDept GetDeptData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from info_client_dept where 1=1");
            if (!string.IsNullOrEmpty(condition))
                strSql.Append(" and " + condition);
            List<MsCompanysDept> list = SetDeptData(strSql);
            if (list.Count > 0) { return list[0]; }
            else return new MsCompanysDept();
        }
        private static List<MsCompanysDept> SetDeptData(StringBuilder strSql)
        {
            List<MsCompanysDept> list = new List<MsCompanysDept>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCompanysDept ls = new MsCompanysDept();
                    // A DBNull value becomes "" through Convert.ToString, so the text fields end
                    // up empty strings for NULL columns.
                    ls.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    ls.LINKID = dr["LINKID"] == null ? "" : Convert.ToString(dr["LINKID"]);
                    ls.DEPTNO = dr["DEPTNO"] == null ? "" : Convert.ToString(dr["DEPTNO"]);
                    ls.DEPTNAME = dr["DEPTNAME"] == null ? "" : Convert.ToString(dr["DEPTNAME"]);
                    ls.FINANCESOFTCODE = dr["FINANCESOFTCODE"] == null ? "" : Convert.ToString(dr["FINANCESOFTCODE"]);
                    ls.MANAGE1 = dr["MANAGE1"] == null ? "" : Convert.ToString(dr["MANAGE1"]);
                    ls.MANAGE2 = dr["MANAGE2"] == null ? "" : Convert.ToString(dr["MANAGE2"]);
                    ls.REMARK = dr["REMARK"] == null ? "" : Convert.ToString(dr["REMARK"]);
                    ls.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    // CREATETIME and MODIFIEDTIME are DateTime values, so they are skipped on
                    // DBNull to avoid an InvalidCastException from Convert.ToDateTime.
                    if (dr["CREATETIME"] != DBNull.Value) ls.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    ls.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    if (dr["MODIFIEDTIME"] != DBNull.Value) ls.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);

                    list.Add(ls);
                }
                dr.Close();
            }
            return list;
        }

        #endregion
        #region   客户银行账户
        /// <summary>
        /// isedit defaults to "0", which makes SetBankData append one blank row after the stored
        /// accounts. Pass "1" to get only stored rows.
        /// </summary>
        public static List<MsClientAccount> GetBankList(string strCondition, string isedit = "0", string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // CUSTNAME is the SHORTNAME of the parent client found through LINKID. It is NULL, and
            // so "", when the parent does not exist.
            strSql.Append("SELECT * ,(SELECT SHORTNAME FROM info_client where GID=info_client_bank.LINKID) CUSTNAME");
            // ACCOUNTNAMEREF joins bank and account name with "-", and BANKACCOUNT joins bank and
            // account number with a space; for example, "B1" and "N1" give "B1-N1". A NULL part
            // makes the whole value NULL, which maps to "".
            strSql.Append(",BANKNAME + '-' + ACCOUNTNAME AS ACCOUNTNAMEREF");
            strSql.Append(",BANKNAME + ' ' + ACCOUNT AS BANKACCOUNT");
            strSql.Append(",(select country from code_country where countryid=info_client_bank.countryid) country");
            strSql.Append(" from info_client_bank where 1=1");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" and " + strCondition);
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr)) { strSql.Append(" order by " + sortstr); }
            else { strSql.Append(" order by CODENAME"); }
            return SetBankData(strSql, isedit);
        }

        /// <summary>
        /// Passes "1" to SetBankData so no blank row is added. The first element is then a real
        /// stored account, or a new MsClientAccount when none match.
        /// </summary>
        public static MsClientAccount GetBankData(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * ,(SELECT SHORTNAME FROM info_client where GID=info_client_bank.LINKID) CUSTNAME");
            strSql.Append(",BANKNAME + '-' + ACCOUNTNAME AS ACCOUNTNAMEREF");
            strSql.Append(",BANKNAME + ' ' + ACCOUNT AS BANKACCOUNT");
            strSql.Append(",(select country from code_country where countryid=info_client_bank.countryid) country");
            strSql.Append(" from info_client_bank where 1=1");
            if (!string.IsNullOrEmpty(condition))
                strSql.Append(" and " + condition);
            List<MsClientAccount> list = SetBankData(strSql, "1");
            if (list.Count > 0) { return list[0]; }
            else return new MsClientAccount();
        }
        /// <summary>
        /// 添加一个空行
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="isedit"></param>
        /// <returns></returns>
        private static List<MsClientAccount> SetBankData(StringBuilder strSql, string isedit)
        {
            // Maps bank rows to MsClientAccount and, unless isedit is "1", adds one empty row at
            // the end.
            List<MsClientAccount> list = new List<MsClientAccount>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsClientAccount ls = new MsClientAccount();
                    ls.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    ls.LINKID = dr["LINKID"] == null ? "" : Convert.ToString(dr["LINKID"]);
                    ls.CODENAME = dr["CODENAME"] == null ? "" : Convert.ToString(dr["CODENAME"]);
                    ls.CURRENCY = dr["CURRENCY"] == null ? "" : Convert.ToString(dr["CURRENCY"]);
                    ls.BANKNAME = dr["BANKNAME"] == null ? "" : Convert.ToString(dr["BANKNAME"]);
                    ls.ACCOUNT = dr["ACCOUNT"] == null ? "" : Convert.ToString(dr["ACCOUNT"]);
                    ls.ACCOUNTNAME = dr["ACCOUNTNAME"] == null ? "" : Convert.ToString(dr["ACCOUNTNAME"]);
                    ls.SUBJECTCODE = dr["SUBJECTCODE"] == null ? "" : Convert.ToString(dr["SUBJECTCODE"]);
                    ls.REMARK = dr["REMARK"] == null ? "" : Convert.ToString(dr["REMARK"]);
                    ls.FINANCESOFTCODE = dr["FINANCESOFTCODE"] == null ? "" : Convert.ToString(dr["FINANCESOFTCODE"]);
                    ls.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    // CREATETIME is kept as provider text and left at the model default when NULL.
                    if (dr["CREATETIME"] != DBNull.Value) ls.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    ls.CUSTNAME = Convert.ToString(dr["CUSTNAME"]);
                    ls.ACCOUNTNAMEREF = Convert.ToString(dr["ACCOUNTNAMEREF"]);
                    ls.SWIFT = Convert.ToString(dr["SWIFT"]);
                    ls.BANKAGENTNAME = Convert.ToString(dr["BANKAGENTNAME"]);
                    ls.BANKADDR = Convert.ToString(dr["BANKADDR"]);
                    ls.BANKACNO = Convert.ToString(dr["BANKACNO"]);
                    ls.COUNTRYID = Convert.ToString(dr["COUNTRYID"]);
                    ls.COUNTRY = Convert.ToString(dr["COUNTRY"]);
                    // The BANKACCOUNT alias fills the BANKNAME_ACCOUNT property, so the alias in
                    // the SELECT and this name must match.
                    ls.BANKNAME_ACCOUNT = Convert.ToString(dr["BANKACCOUNT"]);
                    list.Add(ls);
                }
                dr.Close();
            }
            // Example: two stored accounts with isedit "0" give a list of three, with the blank
            // row last; no stored accounts give a single blank row. The blank row's LINKID is "",
            // so if it is sent back unchanged it takes SaveBank's insert branch.
            if (isedit != "1")
            {
                MsClientAccount ls = new MsClientAccount();
                ls.GID = "";
                ls.LINKID = "";
                ls.CODENAME = "";
                ls.CURRENCY = "";
                ls.BANKNAME = "";
                ls.ACCOUNT = "";
                ls.ACCOUNTNAME = "";
                ls.SUBJECTCODE = "";
                ls.REMARK = "";
                ls.FINANCESOFTCODE = "";
                ls.CREATEUSER = "";
                ls.CUSTNAME = "";
                ls.ACCOUNTNAMEREF = "";
                ls.BANKNAME_ACCOUNT = "";
                list.Add(ls);
            }
            return list;
        }


        /// <summary>
        /// Inserts or updates a client's bank accounts in one transaction. GID is the parent
        /// client's key and is written into LINKID for new rows.
        /// </summary>
        public static DBResult SaveBank(string GID, List<MsClientAccount> bodyList, string userid)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Only these eleven columns are written on insert. Fields such as SWIFT,
                    // BANKADDR and COUNTRYID, which SetBankData reads, are not set by this method.
                    string insertSql = @"insert into info_client_bank (GID,LINKID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,[REMARK],FINANCESOFTCODE,CREATEUSER,CREATETIME,ACCOUNTNAME) 
                                   values (@GID,@LINKID,@CODENAME,@CURRENCY,@BANKNAME,@ACCOUNT,@REMARK,@FINANCESOFTCODE,@CREATEUSER,@CREATETIME,@ACCOUNTNAME) ";
                    string updateSql = @"update info_client_bank set CODENAME=@CODENAME,CURRENCY=@CURRENCY,BANKNAME=@BANKNAME,ACCOUNT=@ACCOUNT,REMARK=@REMARK,FINANCESOFTCODE=@FINANCESOFTCODE 
                               ,ACCOUNTNAME=@ACCOUNTNAME where GID=@GID ";
                    DbCommand dmInsert = db.GetSqlStringCommand(insertSql);
                    DbCommand dmUpdate = db.GetSqlStringCommand(updateSql);
                    if (bodyList != null)
                    {

                        foreach (MsClientAccount info in bodyList)
                        {
                            // New rows are detected by LINKID, not GID: a stored account already
                            // carries its client's LINKID, while "*" or "" marks a row not yet
                            // attached. A null LINKID goes to the update branch.
                            if (info.LINKID == "*" || info.LINKID == "")
                            {
                                dmInsert.Parameters.Clear();
                                // The row's own GID is inserted as given, with no new GUID
                                // generated. The caller must supply a unique key, and a blank row
                                // would be inserted with GID "".
                                db.AddInParameter(dmInsert, "@GID", DbType.String, info.GID);
                                //关联母表值
                                db.AddInParameter(dmInsert, "@LINKID", DbType.String, GID);
                                db.AddInParameter(dmInsert, "@CODENAME", DbType.String, info.CODENAME);
                                db.AddInParameter(dmInsert, "@CURRENCY", DbType.String, info.CURRENCY);
                                db.AddInParameter(dmInsert, "@BANKNAME", DbType.String, info.BANKNAME);
                                db.AddInParameter(dmInsert, "@ACCOUNT", DbType.String, info.ACCOUNT);
                                db.AddInParameter(dmInsert, "@REMARK", DbType.String, info.REMARK);
                                {
                                    db.AddInParameter(dmInsert, "@FINANCESOFTCODE", DbType.String, info.FINANCESOFTCODE);
                                }
                                db.AddInParameter(dmInsert, "@CREATEUSER", DbType.String, userid);
                                // CREATETIME uses DateTime.Now.ToString(), so its format follows
                                // the server's current culture. This differs from the yyyy-MM-dd
                                // date-only text used for contacts.
                                db.AddInParameter(dmInsert, "@CREATETIME", DbType.String, DateTime.Now.ToString());
                                db.AddInParameter(dmInsert, "@ACCOUNTNAME", DbType.String, info.ACCOUNTNAME);
                                db.ExecuteNonQuery(dmInsert, transaction);
                            }
                            else
                            {
                                //update 更新时
                                dmUpdate.Parameters.Clear();
                                // The update is keyed on GID and leaves LINKID, CREATEUSER and
                                // CREATETIME unchanged. userid is therefore used only for inserted
                                // rows.
                                db.AddInParameter(dmUpdate, "@GID", DbType.String, info.GID);
                                db.AddInParameter(dmUpdate, "@CODENAME", DbType.String, info.CODENAME);
                                db.AddInParameter(dmUpdate, "@CURRENCY", DbType.String, info.CURRENCY);
                                db.AddInParameter(dmUpdate, "@BANKNAME", DbType.String, info.BANKNAME);
                                db.AddInParameter(dmUpdate, "@ACCOUNT", DbType.String, info.ACCOUNT);
                                db.AddInParameter(dmUpdate, "@REMARK", DbType.String, info.REMARK);
                                db.AddInParameter(dmUpdate, "@FINANCESOFTCODE", DbType.String, info.FINANCESOFTCODE);
                                db.AddInParameter(dmUpdate, "@ACCOUNTNAME", DbType.String, info.ACCOUNTNAME);
                                db.ExecuteNonQuery(dmUpdate, transaction);
                            }

                        }

                    }
                    // The commit runs only after every row is written. A failure on any row rolls
                    // back the earlier rows of the same call.
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The rollback keeps the bank table unchanged on any exception. The caller
                    // gets only the fixed error message, not the exception text.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }

            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion
        #region 提单通知人指示人
        /// <summary>
        /// Reads bill-of-lading party texts. There is no sort parameter, so the result is always
        /// ordered by shipperID.
        /// </summary>
        public static List<Models.MsInfoShipper.MsInfoShipper> GetShipperDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // LOADADDRESS and DELIVERADDRESS are selected but SetShipperData does not map them, so
            // they never reach the model.
            strSql.Append("SELECT " +
"shipperID,[codename],[SHORTNAME],[shipperdetail]" +
",[shippertype],[LOADADDRESS],[DELIVERADDRESS]  ,[ISPUBLIC]" +
" from info_shipper  where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" and " + strCondition);

            strSql.Append(" order by shipperID");
            return SetShipperData(strSql);
        }

        /// <summary>
        /// Returns the first matching MsInfoShipper, or a new empty one when nothing matches.
        /// </summary>
        public static Models.MsInfoShipper.MsInfoShipper GetShipperData(string condition)
        {
            Models.MsInfoShipper.MsInfoShipper msInfoShipper = null;
            List<Models.MsInfoShipper.MsInfoShipper> list = GetShipperDataList(condition);
            if (list.Count > 0)
                msInfoShipper = list[0];
            if (msInfoShipper == null)
            {
                msInfoShipper = new Models.MsInfoShipper.MsInfoShipper();
            }
            return msInfoShipper;
        }

        private static List<Models.MsInfoShipper.MsInfoShipper> SetShipperData(StringBuilder strSql)
        {
            List<Models.MsInfoShipper.MsInfoShipper> list = new List<Models.MsInfoShipper.MsInfoShipper>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Models.MsInfoShipper.MsInfoShipper ls = new Models.MsInfoShipper.MsInfoShipper();
                    ls.SHIPPERID = Convert.ToString(dr["SHIPPERID"]);
                    ls.CODENAME = Convert.ToString(dr["CODENAME"]);
                    ls.SHORTNAME = Convert.ToString(dr["SHORTNAME"]);
                    ls.SHIPPERDETAIL = Convert.ToString(dr["SHIPPERDETAIL"]);
                    // SHIPPERTYPE is read as Int16 and ISPUBLIC as a boolean, each only when the
                    // column is not NULL.
                    if (dr["SHIPPERTYPE"] != DBNull.Value) ls.SHIPPERTYPE = Convert.ToInt16(dr["SHIPPERTYPE"]);
                    if (dr["ISPUBLIC"] != DBNull.Value) ls.ISPUBLIC = Convert.ToBoolean(dr["ISPUBLIC"]);
                    list.Add(ls);
                }
                dr.Close();
            }
            return list;
        }
        #endregion
        #region 实现行业权限
        /// <summary>
        /// 货代公司的权限和用户权限和角色权限都要处理
        /// </summary>
        /// <param name="tb">表名</param>
        /// <param name="userid">操作ID</param>
        /// <param name="username">操作账户</param>
        /// <param name="companyid">操作公司</param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Returns a SQL fragment that limits client rows to what the user may see. It is ""
            // when no limit applies, or a parenthesised expression otherwise. Both GetDataList and
            // GetDataListStr AND this fragment onto their conditions.
            string rang = "";
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("SELECT ");
            strQuery.Append(" VISIBLERANGE,OPERATERANGE ");
            strQuery.Append("  from VW_User_Authority ");
            // Only the authority row for the module named 'modExchangesUnit', this user, and
            // ISDELETE=0 is considered. The user id is bound as a parameter, and a null userid
            // becomes "".
            strQuery.Append("  where [NAME]='modExchangesUnit' and USERID=@USERID and ISDELETE=0");
            // Both ranges start at "4". A user with no matching authority row is therefore treated
            // like an explicit range of "4".
            string vsr = "4";
            string opr = "4";

            Database dba = DatabaseFactory.CreateDatabase();
            DbCommand cmdAuthority = dba.GetSqlStringCommand(strQuery.ToString());
            dba.AddInParameter(cmdAuthority, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = dba.ExecuteReader(cmdAuthority))
            {
                // Only the first returned row is used; the break stops any further rows from
                // overwriting the values.
                while (dr.Read())
                {
                    vsr = Convert.ToString(dr["VISIBLERANGE"]);
                    opr = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            // A range of "4" produces "1=2", which matches no row. For such a user, GetDataList
            // returns an empty list.
            if (vsr == "4")
            {
                rang = "1=2";
            }
            else
            {
                // A range of "3" keeps rows where OPNAME, SALE or OP equals the user's name.
                // Single quotes are doubled, so "a'b" becomes 'a''b' and the literal ends where
                // intended.
                if (vsr == "3")
                {
                    string safeName = (username ?? "").Replace("'", "''");
                    rang = " OPNAME='" + safeName + "' or SALE='" + safeName + "' or OP='" + safeName + "' ";

                }
                else if (vsr == "2")
                {
                    // A range of "2" with table "index" keeps rows belonging to any user who is
                    // both linked to companyid in user_company and in the same department as this
                    // user.
                    if (tb == "index")
                    {
                        RangeDA ra = new RangeDA();
                        // The department name returned by ra.GetDEPTNAME(userid) becomes the
                        // @DEPTNAME parameter. A null value is bound as "".
                        string DEPTNAME = ra.GetDEPTNAME(userid);
                        StringBuilder strQuery_company = new StringBuilder();
                        // Both values are bound as parameters. Only the returned SHOWNAME values
                        // are pasted into the fragment, after their quotes are doubled.
                        strQuery_company.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                        Database dba_company = DatabaseFactory.CreateDatabase();
                        DbCommand cmdCompany = dba_company.GetSqlStringCommand(strQuery_company.ToString());
                        dba_company.AddInParameter(cmdCompany, "@COMPANYID", DbType.String, companyid ?? "");
                        dba_company.AddInParameter(cmdCompany, "@DEPTNAME", DbType.String, DEPTNAME ?? "");

                        using (IDataReader dr_company = dba_company.ExecuteReader(cmdCompany))
                        {
                            rang = "";
                            while (dr_company.Read())
                            {
                                string showName = Convert.ToString(dr_company["SHOWNAME"]).Replace("'", "''");
                                // Each user adds three comparisons. For example, users A and B
                                // give " OPNAME='A' or SALE='A' or OP='A'  or OPNAME='B' or
                                // SALE='B' or OP='B' ".
                                if (rang == "")
                                {
                                    rang = " OPNAME='" + showName + "' or SALE='" + showName + "' or OP='" + showName + "' ";
                                }
                                else
                                {
                                    rang = rang + " or OPNAME='" + showName + "' or SALE='" + showName + "' or OP='" + showName + "' ";
                                }

                            }
                            dr_company.Close();
                        }
                        // If no colleagues are found, the range falls back to "1=2", so the user
                        // sees nothing rather than everything.
                        if (rang == "") rang = "1=2";
                    }
                    else
                    {
                        // For any table other than "index", range 2 compares UPPER(B.Corpid) with
                        // companyid. The query that receives this fragment must therefore expose a
                        // table aliased as B with a Corpid column.
                        rang = " UPPER(B.Corpid)='" + (companyid ?? "").Replace("'", "''") + "'";
                    }
                }
                //所有
                else if (vsr == "1")
                {
                    // A range of "1" gives " 1=1 ", which keeps every row. Any range value other
                    // than 1 to 4 leaves rang empty, so callers add no restriction at all.
                    rang = " 1=1 ";
                }
            }
            // The parentheses are required because callers join the fragment with " and ". Without
            // them, "ISSTOP=0 and OPNAME='A' or SALE='A'" parses as "(ISSTOP=0 and OPNAME='A') or
            // SALE='A'", which ignores ISSTOP for the second comparison.
            if (!string.IsNullOrEmpty(rang)) rang = " (" + rang + ") ";
            return rang;

        }
        #endregion
        #region 统计满足查询条件的记录数
        /// <summary>
        /// 获取客户记录数
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static int GetRdCount(string strCondition)
        {
            // Counts info_client rows for a raw condition. No range from GetRangDAStr is added, so
            // the count matches GetDataList only if the caller puts the range into strCondition.
            StringBuilder strSql = new StringBuilder();
            // The NOLOCK hint reads without shared locks, so the count can include rows from
            // transactions that are not yet committed.
            strSql.Append("SELECT Count(GID) AS CT from info_client (NOLOCK) ");
            // strCondition must not be null because Trim is called on it. An empty or
            // whitespace-only condition omits WHERE and counts every row. Otherwise the condition
            // follows "where" directly, with no leading "and".
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int rdCount = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // COUNT returns exactly one row, so the loop assigns once. rdCount stays 0 only if
                // no row is read.
                while (dr.Read())
                {
                    rdCount = Convert.ToInt32(dr["CT"]);
                }
                dr.Close();
            }
            return rdCount;
        }

        /// <summary>
        /// 获取提单通知人指示人记录数
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static int GetShipperRdCount(string strCondition)
        {
            // Same counting pattern as GetRdCount, applied to info_shipper and keyed on shipperID,
            // with the same non-null requirement on strCondition.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(shipperID) AS CT from info_shipper (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int rdCount = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    rdCount = Convert.ToInt32(dr["CT"]);
                }
                dr.Close();
            }
            return rdCount;
        }

        #endregion
        #region 检索指定客户是否被引用
        /// <summary>
        /// 检索指定客户是否被引用
        /// </summary>
        /// <param name="CUSTNAME">客户简称</param>
        /// <returns>bool True->   False-></returns>
        public static bool ISCUSTUSE(string CUSTNAME)
        {
            // Reports whether a client short name appears in v_all_client. The name is bound as a
            // parameter, and a null name is searched as "".
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(CUSTNAME) AS CT from v_all_client (NOLOCK) where CUSTNAME=@CUSTNAME");
            int rdCount = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(dbCommand, "@CUSTNAME", DbType.String, CUSTNAME ?? "");
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                while (dr.Read())
                {
                    rdCount = Convert.ToInt32(dr["CT"]);
                }
                dr.Close();
            }
            // Any count above zero means the name is in use. For example, a count of 3 returns
            // true and a count of 0 returns false.
            if (rdCount > 0) return true; else return false;
        }
        #endregion
        #region 更新EMail地址
        /// <summary>
        /// Sets the email on UserInfo rows whose mobile equals the userid argument. It runs against
        /// the separately configured "SHIPPINGBOX" database, not the default one.
        /// </summary>
        public static DBResult UpdateEmail(string userid, string email)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase("SHIPPINGBOX");
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // The statement updates every row with that mobile value. When no row matches,
                    // nothing changes and the method still reports success.
                    string insertSql = @" Update UserInfo set email=@Email where mobile=@Mobile ";

                    DbCommand dmInsert = db.GetSqlStringCommand(insertSql);
                    dmInsert.Parameters.Clear();
                    db.AddInParameter(dmInsert, "@Email", DbType.String, email);
                    // The userid argument is bound to @Mobile, so callers must pass the mobile
                    // number that identifies the UserInfo row.
                    db.AddInParameter(dmInsert, "@Mobile", DbType.String, userid);
                    db.ExecuteNonQuery(dmInsert, transaction);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // A failure rolls back and returns the fixed error message. The exception text
                    // is not passed on.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }

            }
            result.Success = true;
            result.Message = "保存成功" + result.Message;
            return result;
        }
        #endregion
        # region GetDataList(获取客户资料)
        /// <summary>
        /// 获取客户资料
        /// </summary>
        /// <returns></returns>
        public static List<MsInfoClentGroup> GetClientGroupList(string strCondition)
        {
            // Returns code, short name, CodeAndName and PCORPNAME for clients matching a raw
            // condition. There is no ORDER BY and no range filter.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [CODENAME],[SHORTNAME],CODENAME + '-' + SHORTNAME AS CodeAndName,PCORPNAME");
            strSql.Append(" from info_client  where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" and " + strCondition);
            return SetClientGroupData(strSql);
        }
        #endregion
        #region GetDataList(获取客户资料editordata)
        /// <summary>
        /// Takes the first row of GetClientGroupList, in whatever order the server returns rows, or
        /// a new empty MsInfoClentGroup when nothing matches.
        /// </summary>
        public static MsInfoClentGroup GetClientGroupData(string condition)
        {
            MsInfoClentGroup msClientBillRise = null;
            List<MsInfoClentGroup> list = GetClientGroupList(condition);
            if (list.Count > 0)
                msClientBillRise = list[0];
            if (msClientBillRise == null)
            {
                msClientBillRise = new MsInfoClentGroup();
            }
            return msClientBillRise;
        }
        #endregion
        #region GetDataList(获取客户资料)
        private static List<MsInfoClentGroup> SetClientGroupData(StringBuilder strSql)
        {
            List<MsInfoClentGroup> list = new List<MsInfoClentGroup>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsInfoClentGroup ls = new MsInfoClentGroup();
                    // Each field is copied with Convert.ToString, so a NULL PCORPNAME or
                    // CodeAndName becomes "".
                    ls.PCORPNAME = Convert.ToString(dr["PCORPNAME"]);
                    ls.CODENAME = Convert.ToString(dr["CODENAME"]);
                    ls.SHORTNAME = Convert.ToString(dr["SHORTNAME"]);
                    ls.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    list.Add(ls);
                }
                dr.Close();
            }
            return list;
        }
        #endregion

        #region 获取文件资料

        /// <summary>
        /// 获取附件资料
        /// </summary>
        /// <returns></returns>
        public static List<MsUpLoadFile> GetUpLoadFileList(string strCondition)
        {
            // Reads attachment metadata from info_files. The condition follows "where" directly,
            // with no "1=1", and null or empty means every row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GID,PID,FILENAME,FILETYPE,IMGFILE,UPLOADEMPLY,UPLOADDATE,FILEPATH");
            strSql.Append(" from info_files  ");
            if (!string.IsNullOrEmpty(strCondition))
                strSql.Append(" where " + strCondition);

            return SetUpLoadFileData(strSql);
        }

        /// <summary>
        /// Maps file rows to MsUpLoadFile. IMGFILE is selected but not copied, so image bytes are
        /// never loaded into the models.
        /// </summary>
        private static List<MsUpLoadFile> SetUpLoadFileData(StringBuilder strSql)
        {
            List<MsUpLoadFile> list = new List<MsUpLoadFile>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsUpLoadFile ls = new MsUpLoadFile();
                    ls.GID = Convert.ToString(dr["GID"]);
                    ls.PID = Convert.ToString(dr["PID"]);
                    ls.UPLOADEMPLY = Convert.ToString(dr["UPLOADEMPLY"]);
                    ls.UPLOADDATE = Convert.ToString(dr["UPLOADDATE"]);
                    ls.FILETYPE = Convert.ToString(dr["FILETYPE"]);
                    ls.FILENAME = Convert.ToString(dr["FILENAME"]);
                    ls.FILEPATH = Convert.ToString(dr["FILEPATH"]);
                    list.Add(ls);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 添加附件资料
        /// </summary>
        /// <param name="filename">文件名称</param>
        /// <param name="Path">储存路径</param>
        /// <returns></returns>
        public static bool UpdateFileData(HttpRequestBase request, string filename, string Path, string GID, out string msg)
        {
            // Stores one file's bytes as the signature image attached to record GID, replacing any
            // files already attached to that GID. It reports the outcome through the return value
            // and msg instead of throwing.
            bool bResult = false;
            msg = "";
            // The whole file is read into memory before the transaction begins. A missing or
            // locked file throws here, outside the try, so that exception reaches the caller
            // instead of being returned in msg.
            Stream stream = new FileStream(filename, FileMode.Open);
            byte[] boarry = new byte[stream.Length];
            stream.Read(boarry, 0, boarry.Length);
            stream.Close();
            using (SqlTransaction myTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Values are assigned below by array index, so the order of these parameters
                    // must not change.
                    SqlParameter[] sqlp ={
                        new SqlParameter("@GID",SqlDbType.VarChar),
new SqlParameter("@PID",SqlDbType.VarChar),
new SqlParameter("@UPLOADEMPLY",SqlDbType.VarChar),
new SqlParameter("@UPLOADDATE",SqlDbType.VarChar),
new SqlParameter("@FILENAME",SqlDbType.VarChar),
new SqlParameter("@FILETYPE",SqlDbType.VarChar),
new SqlParameter("@PID0",SqlDbType.VarChar),
new SqlParameter("@Image",SqlDbType.Image)
                    };
                    sqlp[0].Value = Guid.NewGuid().ToString();
                    sqlp[1].Value = GID;
                    // The uploader's name comes from the request cookie, not from a method
                    // argument.
                    sqlp[2].Value = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(request);
                    sqlp[3].Value = DateTime.Now.ToString();
                    // The Path argument is stored in the FILENAME column; FILEPATH is left unset.
                    // GetContactDataList's PICURL therefore returns this Path value.
                    sqlp[4].Value = Path;
                    sqlp[5].Value = "结算单位联系人签名";
                    // @PID0 repeats GID so the DELETE in the same batch removes every earlier
                    // info_files row for this record before the new one is inserted.
                    sqlp[6].Value = GID;
                    sqlp[7].Value = boarry;
                     // The delete and insert run as one batch inside one transaction. The record
                     // is left with exactly one file row, or with its earlier rows untouched if
                     // the batch fails.
                     SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, " delete from info_files where PID=@PID0 " + " insert info_files " +
                           "(GID,PID,UPLOADEMPLY,UPLOADDATE,FILENAME,FILETYPE,IMGFILE) " +
                           "VALUES(@GID,@PID,@UPLOADEMPLY,@UPLOADDATE,@FILENAME,@FILETYPE,@Image) ", sqlp);
                    myTrans.Commit();
                    bResult = true;
                }
                catch (Exception ex)
                {
                    // Any failure rolls back and returns false, with the exception message placed
                    // in msg for the caller to display.
                    bResult = false;
                    myTrans.Rollback();
                    msg = ex.Message;
                }
                finally
                { SqlHelper.CloseConnection(); }
            }
            return bResult;
        }

        /// <summary>
        /// 添加附件资料
        /// </summary>
        /// <param name="tempFileEntities">附件</param>
        /// <param name="tempBSNO">订舱单号，新增时为BSNO</param>
        /// <returns></returns>
        public static int SaveFileList(IList<MsUpLoadFile> tempFileEntities, string tempBSNO)
        {
            // Inserts new attachment rows and renames existing ones in one transaction. Success
            // returns 1, and any failure is rethrown after rollback, so callers see either 1 or an
            // exception.
            int iReturn = 0;
            using (SqlTransaction myTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // A null list throws inside the try, so it is rolled back and rethrown like
                    // any other failure. An empty list commits nothing and returns 1.
                    foreach (MsUpLoadFile file in tempFileEntities)
                    {
                        #region 插入对象属性
                        // A PID of "*" or "" marks an unsaved attachment. It is inserted under
                        // tempBSNO, with the model's GID used as the key as given.
                        if (file.PID == "*" || file.PID == "")
                        {
                            SqlParameter[] sqlParams =
                        {  
                         new SqlParameter("@GID",SqlDbType.VarChar) ,
                         new SqlParameter("@PID",SqlDbType.VarChar) ,
                        new SqlParameter("@UPLOADEMPLY",SqlDbType.VarChar) ,
                         new SqlParameter("@UPLOADDATE",SqlDbType.VarChar) ,
                        new SqlParameter("@FILENAME",SqlDbType.VarChar) ,
                        new SqlParameter("@FILETYPE",SqlDbType.VarChar) 
                        };

                            sqlParams[0].Value = file.GID;
                            sqlParams[1].Value = tempBSNO;
                            sqlParams[2].Value = file.UPLOADEMPLY;
                            sqlParams[3].Value = file.UPLOADDATE;
                            sqlParams[4].Value = file.FILENAME;
                            sqlParams[5].Value = file.FILETYPE;

                            SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, "insert info_files " +
                            "(GID,PID,UPLOADEMPLY,UPLOADDATE,FILENAME,FILETYPE) " +
                            "VALUES(@GID,@PID,@UPLOADEMPLY,@UPLOADDATE,@FILENAME,@FILETYPE) "
                            , sqlParams);
                        }
                        else
                        {
                            // Attachments that already have a PID are only renamed: FILENAME is
                            // updated by GID, and their PID, uploader and date stay as stored.
                            SqlParameter[] sqlParams =
{  
                         new SqlParameter("@FILENAME",SqlDbType.VarChar) ,
                         new SqlParameter("@GID",SqlDbType.VarChar) 
                        };

                            sqlParams[0].Value = file.FILENAME;
                            sqlParams[1].Value = file.GID;
                            SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, "update info_files SET FILENAME=@FILENAME where GID=@GID"
                            , sqlParams);
                        }
                        #endregion

                    }
                    // The commit runs only after every file row has been written, so a failure
                    // leaves none of this call's changes.
                    myTrans.Commit();
                    iReturn = 1;
                }
                catch (Exception ex)
                {
                    // After the rollback, the exception propagates to the caller and the method
                    // does not reach its return.
                    iReturn = -1;
                    myTrans.Rollback();
                    iReturn = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iReturn;
        }

        /// <summary>
        /// Deletes info_files rows by a comma-separated list of GIDs. Each id is bound as its own
        /// parameter and nothing is pasted into the SQL.
        /// </summary>
        public static int DeleteUploadFile(string tempGId)
        {
            int iReturn = 0;
            using (SqlTransaction myTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Example: "'a','b'" splits into "'a'" and "'b'". A null or empty input gives
                    // one empty id, which deletes only rows whose GId is "".
                    string[] ids = (tempGId ?? "").Split(',');
                    List<SqlParameter> sqlParams = new List<SqlParameter>();
                    StringBuilder inList = new StringBuilder();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        string id = ids[i].Trim();
                        // Ids may arrive as SQL-quoted literals. The outer quotes are stripped and
                        // doubled quotes are reduced, so "'x''y'" becomes x'y before binding.
                        if (id.Length >= 2 && id.StartsWith("'") && id.EndsWith("'"))
                            id = id.Substring(1, id.Length - 2).Replace("''", "'");
                        // Parameter names are numbered by position, so "a,b" produces "GId in
                        // (@GID0,@GID1)", with "a" bound to @GID0 and "b" to @GID1.
                        string name = "@GID" + i;
                        if (inList.Length > 0) inList.Append(",");
                        inList.Append(name);
                        SqlParameter p = new SqlParameter(name, SqlDbType.VarChar);
                        p.Value = id;
                        sqlParams.Add(p);
                    }
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("Delete from info_files where  ");
                    strSql.Append(" GId in (" + inList.ToString() + ")");
                    // All listed rows are removed in one statement inside the transaction. An id
                    // with no matching row is simply skipped and is not an error.
                    SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql.ToString(), sqlParams.ToArray());
                    myTrans.Commit();
                    iReturn = 1;
                }
                catch (Exception ex)
                {
                    iReturn = -1;
                    // A failure rolls back so no row is removed, and the exception is rethrown to
                    // the caller.
                    myTrans.Rollback();
                    iReturn = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iReturn;
        }
        #endregion
    }
}
