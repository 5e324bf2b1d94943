/*
 * Serves receipt records and their status as JSON for an MVC page. Paged lists come from
 * vw_ReceiptStatus under a condition the caller supplies, while GetBuzDataList reads op_receipt
 * rows for one business number. That read is narrowed by a range condition built from the user's
 * row in VW_User_Authority for modOpReceiptManagement. User ID, display name and company ID are
 * read from Session, and each query result is copied field by field into model objects before
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Import.Models.RptReceiptList;
using CalbeRo.TruckMng.Helper;
using CalbeRo.MvcShipping.Models.MsOpReceipt;
using CalbeRo.EntityDA;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.Import.Controllers
{
    public class RptReceiptListController : Controller
    {
        //
        // GET: /RptReceiptList/
        public ActionResult Index()
        {
            return View();
        }

        //操作单单证
        public ContentResult GetBuzDataList(string billno,string optype)
        {
            // The bill number is quoted by SqlQuote before it is put in the BSNO condition.
            // Convert.ToString turns a missing Session key into an empty string rather than null.
            var data = GetDataList("BSNO='" + SqlQuote(billno) + "'", optype, System.Convert.ToString(Session["USERID"]), System.Convert.ToString(Session["SHOWNAME"]), System.Convert.ToString(Session["COMPANYID"]));
            // No paging here, so totalCount is the length of the whole list.
            var json = JsonConvert.Serialize(new { flag = true, msg = "查询成功", totalCount = data.Count, dataList = data.ToList() });
            return new ContentResult { Content = json };
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            var strCORPID = System.Convert.ToString(Session["COMPANYID"]);
            var strUserID = System.Convert.ToString(Session["USERID"]);
            var strUserGID = System.Convert.ToString(Session["DEPTGID"]);
            // Every matching row is loaded and then paged in memory, so totalCount is the full
            // count. For example, start=20 and limit=10 returns rows 21 to 30 out of all matches.
            var plan = GetDataList(SqlCondition.Checked(condition));
            var planList = plan.Skip(start).Take(limit);
            var json = JsonConvert.Serialize(new { flag = true, msg = "查询成功", totalCount = plan.Count, dataList = planList.ToList() });
            return new ContentResult { Content = json };
        }

        private static List<RptReceiptmb> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // The extra needref column turns need=1 into the required label and any other value,
            // including NULL, into the not-required label.
            strSql.Append(" select *,case need when 1 then '必需' else '非必需' end needref from vw_ReceiptStatus ");
            // With a null or empty condition no WHERE is added and the whole view is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            return SetData(strSql);
        }

        /// <summary>
        /// Runs the SQL text on the default Enterprise Library database and maps each row to an
        /// RptReceiptmb. The reader is disposed by the using block even if mapping throws.
        /// </summary>
        private static List<RptReceiptmb> SetData(StringBuilder strSql)
        {
            List<RptReceiptmb> ArrList = new List<RptReceiptmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    var rd = new RptReceiptmb();
                    // Each named column must be in the result set or the reader's indexer throws.
                    // Convert.ToString turns DBNull into an empty string, so NULL columns arrive
                    // as "".
                    rd.BSNO = Convert.ToString(dr["BSNO"]);
                    rd.RECEIPTNAME = Convert.ToString(dr["RECEIPTNAME"]);
                    rd.NEEDTYPE = Convert.ToString(dr["NEEDTYPE"]);
                    rd.NEED = Convert.ToString(dr["NEED"]);
                    rd.NEEDREF = Convert.ToString(dr["NEEDREF"]);
                    rd.TRANCNO = Convert.ToString(dr["TRANCNO"]);
                    rd.R_DATE = Convert.ToString(dr["R_DATE"]);
                    rd.GID = Convert.ToString(dr["GID"]);
                    rd.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    rd.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    rd.CUSTNO = Convert.ToString(dr["CUSTNO"]);

                    //新增一些参数
                    rd.MBLNO = Convert.ToString(dr["MBLNO"]);
                    rd.HBLNO = Convert.ToString(dr["HBLNO"]);
                    rd.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    rd.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    rd.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    rd.COMPANY = Convert.ToString(dr["COMPANY"]);
                    ArrList.Add(rd);
                }
                dr.Close();
            }

            return ArrList;
        }

        /// <summary>
        /// Reads op_receipt rows matching strCondition, ANDed with the user's visibility condition,
        /// newest first. The username argument is passed on to GetRangDAStr.
        /// </summary>
        public static List<MsOpReceiptEntity> GetDataList(string strCondition, string optype, string userid, string username, string companyid)
        {
            // The range condition is empty when the stored visible range is not one of "0" to "4".
            // In that case no visibility filter is added.
            string strRangCond = GetRangDAStr(userid, username, companyid);
            if (!string.IsNullOrEmpty(strRangCond))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // For example, "BSNO='A1'" combined with " MODIFIEDUSER='u1'" gives "BSNO='A1'
                    // and  MODIFIEDUSER='u1'".
                    strCondition = strCondition + " and " + strRangCond;
                }
                else
                {
                    strCondition = strRangCond;
                }
            }

            StringBuilder strSql = new StringBuilder();
            // Style 20 gives yyyy-mm-dd hh:mi:ss. The char(10) casts used for the other dates keep
            // only the yyyy-mm-dd part.
            strSql.Append("select GID, TRANCNO, ISREPEAT, REPEAT_MAN, convert(varchar,REPEAT_DATE,20) as REPEAT_DATE, ");
            strSql.Append("ISRECEIVE, RETURN_MAN, convert(char(10),RETURN_DATE,20) as RETURN_DATE, RETURN_TRANCER, RETURN_TRANCNO, ");
            strSql.Append("REMARK, BSNO, CORPID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, RECEIPTNO, RECEIPTTYPE, ");
            strSql.Append("RECEIVE_MAN, convert(char(10),RECEIVE_DATE,20) as RECEIVE_DATE, SEND_MAN, convert(char(10),SEND_DATE,20) as SEND_DATE, TRANCER ");
            strSql.Append("from op_receipt ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition + "");
            }
            // Newest records come first, so any paging done by callers keeps recent entries on the
            // first page.
            strSql.Append(" order by CREATETIME desc");

            return SetData_single(strSql);
        }

        private static List<MsOpReceiptEntity> SetData_single(StringBuilder strSql)
        {
            List<MsOpReceiptEntity> ArrList = new List<MsOpReceiptEntity>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpReceiptEntity SM = new MsOpReceiptEntity();
                    SM.GID = Convert.ToString(dr["GID"]);
                    SM.BSNO = Convert.ToString(dr["BSNO"]);
                    SM.RECEIPTNO = Convert.ToString(dr["RECEIPTNO"]);
                    SM.RECEIPTTYPE = Convert.ToString(dr["RECEIPTTYPE"]);
                    SM.RECEIVE_MAN = Convert.ToString(dr["RECEIVE_MAN"]);
                    SM.RECEIVE_DATE = Convert.ToString(dr["RECEIVE_DATE"]);
                    SM.SEND_MAN = Convert.ToString(dr["SEND_MAN"]);
                    SM.SEND_DATE = Convert.ToString(dr["SEND_DATE"]);
                    SM.TRANCER = Convert.ToString(dr["TRANCER"]);
                    SM.TRANCNO = Convert.ToString(dr["TRANCNO"]);
                    // Convert.ToBoolean throws on DBNull, so ISREPEAT and ISRECEIVE must be
                    // non-null for every returned row.
                    SM.ISREPEAT = Convert.ToBoolean(dr["ISREPEAT"]);
                    SM.REPEAT_MAN = Convert.ToString(dr["REPEAT_MAN"]);
                    SM.REPEAT_DATE = Convert.ToString(dr["REPEAT_DATE"]);
                    SM.ISRECEIVE = Convert.ToBoolean(dr["ISRECEIVE"]);
                    SM.RETURN_MAN = Convert.ToString(dr["RETURN_MAN"]);
                    SM.RETURN_DATE = Convert.ToString(dr["RETURN_DATE"]);
                    SM.RETURN_TRANCER = Convert.ToString(dr["RETURN_TRANCER"]);
                    SM.RETURN_TRANCNO = Convert.ToString(dr["RETURN_TRANCNO"]);
                    SM.REMARK = Convert.ToString(dr["REMARK"]);
                    SM.CORPID = Convert.ToString(dr["CORPID"]);
                    SM.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    SM.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    SM.MODIFIEDUSER = Convert.ToString(dr["MODIFIEDUSER"]);
                    SM.MODIFIEDTIME = Convert.ToString(dr["MODIFIEDTIME"]);

                    ArrList.Add(SM);
                }
                dr.Close();
            }

            return ArrList;
        }

        /// <summary>
        /// Runs the query from GetRangDASQLStr and returns one OPCODE per user ID in the user's
        /// operating range, with the ID stored in OPID.
        /// </summary>
        public static List<OPCODE> GetReceiptOpRang(string userid)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append(GetRangDASQLStr(userid));

            Database db = DatabaseFactory.CreateDatabase();

            List<OPCODE> ArrList = new List<OPCODE>();


            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    OPCODE SM = new OPCODE();
                    // Every branch of GetRangDASQLStr aliases its ID column as OPCODE, which is
                    // why this one column name works for all of them.
                    SM.OPID = Convert.ToString(dr["OPCODE"]);
                    ArrList.Add(SM);
                }
                dr.Close();
            }
            return ArrList;
        }

        //构造权限对单证信息过滤的查询语句
        public static string GetRangDASQLStr(string userid)
        {
            string strRang = "";
            StringBuilder strSql = new StringBuilder();

            // Only a non-deleted authority row for this user and the receipt management module
            // counts.
            strSql.Append("SELECT VISIBLERANGE,OPERATERANGE from VW_User_Authority where [NAME]='modOpReceiptManagement' and USERID='" + SqlQuote(userid) + "' and ISDELETE=0");

            // Both ranges default to "4" (own records only) when the user has no authority row.
            string visibleRange = "4";
            string operateRange = "4";

            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                // Only the first row is read; the break ignores any further rows.
                while (dr.Read())
                {
                    visibleRange = Convert.ToString(dr["VISIBLERANGE"]);
                    operateRange = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }

            //权限
            if (operateRange == "4")  //本人
            {
                strRang = "select GID AS OPCODE from [user] where GID='" + SqlQuote(userid) + "'";
            }
            else if (operateRange == "3")
            {
                strRang = "select GID AS OPCODE from [user] where GID='" + SqlQuote(userid) + "'";
            }
            else
            {
                //范围
                if (visibleRange == "2")
                {
                    RangeDA rda = new RangeDA();
                    // Company and department are looked up from the user ID through RangeDA.
                    // GetRangDAStr instead takes the company from its caller.
                    string strCORPID = rda.GetCORPID(userid);
                    string strDEPTNAME = rda.GetDEPTNAME(userid);
                    strRang = " select USERID AS OPCODE from user_company where COMPANYID='" + SqlQuote(strCORPID) + "' and USERID in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(strDEPTNAME) + "')";

                }
                else if (visibleRange == "1")
                {
                    RangeDA rda = new RangeDA();
                    string strCORPID = rda.GetCORPID(userid);
                    strRang = " select USERID AS OPCODE from user_company where COMPANYID='" + SqlQuote(strCORPID) + "'";
                }
                else
                {
                    strRang = "select GID AS OPCODE from [user] ";
                }
            }
            return strRang;
        }

        /// <summary>
        /// 权限sql，只返回作用于op_receipt表的权限条件
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string userid, string username, string companyid)
        {
            string strRang = "";
            string visibleRange = "4";
            string operateRange = "4";
            //取得权限
            StringBuilder strSql = new StringBuilder();
            // Same lookup as GetRangDASQLStr, with the same defaults of "4" and the same
            // first-row-only rule.
            strSql.Append("SELECT VISIBLERANGE,OPERATERANGE from VW_User_Authority where [NAME]='modOpReceiptManagement' and USERID='" + SqlQuote(userid) + "' and ISDELETE=0");


            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (dr.Read())
                {
                    visibleRange = Convert.ToString(dr["VISIBLERANGE"]);
                    operateRange = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }

            // Visible ranges "4" and "3" both limit results to records last modified by the user.
            if (visibleRange == "4")
            {
                strRang = " MODIFIEDUSER='" + SqlQuote(userid) + "'";
            }
            else if (visibleRange == "3")
            {
                strRang = " MODIFIEDUSER='" + SqlQuote(userid) + "'";
            }
            else if (visibleRange == "2")
            {
                RangeDA rda = new RangeDA();
                // Here only the department comes from RangeDA, while the company ID comes from the
                // argument, normally the Session value.
                string strDEPTNAME = rda.GetDEPTNAME(userid);
                // Both subqueries must match, so the modifier must belong to the given company and
                // also have the user's department name.
                strRang = " MODIFIEDUSER in (select USERID from user_company where COMPANYID='" + SqlQuote(companyid) + "') and MODIFIEDUSER in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(strDEPTNAME) + "')";
            }
            else if (visibleRange == "1")
            {
                strRang = " MODIFIEDUSER in (select USERID from user_company where COMPANYID='" + SqlQuote(companyid) + "') ";
            }
            else if (visibleRange == "0")
            {
                // The always-true condition keeps every record visible while still giving
                // GetDataList a non-empty string to join with " and ".
                strRang = " 1=1 ";
            }

            // Any visible range outside "0" to "4" falls through to the empty string.
            return strRang;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside one SQL string literal; for example, a'b
        /// becomes a''b. A null value becomes an empty string, so the comparison is against ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }


    }
}
