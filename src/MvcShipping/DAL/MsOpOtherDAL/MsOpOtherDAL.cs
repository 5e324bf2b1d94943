/*
 * Reads and writes op_other business records and their related fee, service and log rows through
 * SQL assembled as strings. The list, single-record and summary queries first get a visibility
 * clause from GetRangDAStr, built from the user's authority row, and AND it onto the caller's
 * condition. They then pass the finished SQL to SetData or SetDataSum, which map reader columns
 * onto entity objects. getCodeRule builds a new document number from a code_rule row, a date part
 * and the highest number already stored in op_other. DeleteDetail, PiliangServiceFee, the lock
 * methods and setLog each open their own transaction and either commit every statement or roll
 * back and report failure.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.Data.Common;
using System.Collections.Generic;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsOpOther;
using CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate;
using CalbeRo.MvcShipping.DAL.MsCodeServiceFeeTemplateDAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.DataAccess;
using HcUtility.Comm;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsOpOtherDAL
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state beyond the database. Every
    /// method gets its own Database or SqlHelper transaction. Condition strings supplied by callers
    /// are pasted into WHERE clauses as raw SQL text.
    /// </summary>
    public class MsOpOtherDAL
    {
        /// <summary>
        /// 返回列表记录集
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>业务列表记录集</returns>
        public static List<MsOpOtherEntity> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            //获取数据权限
            string strDataRangStr = GetRangDAStr("index", userid, usercode, companyid);
            // The visibility clause is ANDed after the caller's condition. For example, a
            // condition OPLB='X' plus the own-records clause gives OPLB='X' and (OP='...' OR
            // CREATEUSER='...' ...). An empty clause, returned for range codes outside 0 to 4,
            // leaves the caller's condition unchanged. An empty condition takes the clause on its
            // own.
            if (!string.IsNullOrEmpty(strDataRangStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strDataRangStr;
                }
                else
                {
                    strCondition = strDataRangStr;
                }
            }
            // BSSTATUS and FEESTATUS are also returned as text: 1 becomes 锁定 and any other value,
            // NULL included, becomes 未锁定. The REF columns therefore never come back NULL.
            string strSql = "SELECT BSNO, OPLB, OPLBNAME, BSSTATUS, FEESTATUS, (CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF, (CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF,";
            // CONVERT with style 20 into char(10) keeps only the yyyy-mm-dd part. BSDATE and ETD
            // therefore reach the entity as date text with no time.
            strSql += " CUSTNO, MBLNO, HBLNO, CONTRACTNO, CUSTOMERNAME, CONVERT(char(10), BSDATE, 20) as BSDATE, ACCDATE, BSSOURCE, BSSOURCEDETAIL, OP, CUSTSERVICE, SALE, CORPID, TRANSTYPE, VESSEL, VOYNO,";
            strSql += " CONVERT(char(10), ETD, 20) as ETD, PORTLOAD, PORTDISCHARGE, TRADETYPE, GOODSNAME, KGS, NETWEIGHT, PKGS, KINDPKGS, CBM,CTNALL,CTNNUM,ISVOU, VOUNO, REMARK,";
            // The subqueries replace the creator and modifier GIDs with the user's showname in the
            // result. The WHERE clause still filters on the stored GID column, because SELECT
            // aliases are not visible in WHERE.
            strSql += " (select top 1 showname from [user] where GID=op_other.CREATEUSER) as CREATEUSER, CREATETIME, (select top 1 showname from [user] where GID=op_other.MODIFIEDUSER) as MODIFIEDUSER, ";
            // F_GetBillDrFeeStatus and F_GetBillCrFeeStatus run once per row. SetData passes their
            // text through getfeestatus to turn status codes into labels.
            strSql += " MODIFIEDTIME, ORDERNO,STLNAME,STLDATE,ENTERP,BOOKNO,dbo.F_GetBillDrFeeStatus(op_other.BSNO) DRFEESTATUS,dbo.F_GetBillCrFeeStatus(op_other.BSNO) CRFEESTATUS,ISPRINTPR ";
            strSql += ",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10,IsService11,IsService12,IsService13,IsService14,IsService15,IsService16 FROM op_other";
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition goes in after WHERE as raw SQL. Only the visibility clause has had
                // its values quote-escaped by SqlEscape. With neither a condition nor a clause,
                // every op_other row is returned.
                strSql = strSql + " where " + strCondition;
            }
            // A non-empty string from DatasetSort.Getsortstring replaces the default order
            // entirely. Otherwise rows come newest business date first.
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql = strSql + " order by " + strsort;
            }
            else
            {
                strSql += " order by BSDATE desc";
            }
            // SetData runs the text and maps each row, so every column it reads by name must
            // appear in the SELECT list above.
            return SetData(strSql);
        }
        /// <summary>
        /// 返回列表记录集
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>业务列表记录集</returns>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            //获取数据权限
            string strDataRangStr = GetRangDAStr("index", userid, usercode, companyid);
            // Builds the same filtered and sorted query as GetDataList but returns the SQL text
            // instead of running it. The visibility clause is merged in the same way.
            if (!string.IsNullOrEmpty(strDataRangStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strDataRangStr;
                }
                else
                {
                    strCondition = strDataRangStr;
                }
            }
            // Selects the same columns as GetDataList, in a different order, so the text can be
            // read by the same column names.
            string strSql = "SELECT BSNO, OPLB, OPLBNAME, BSSTATUS, FEESTATUS, (CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF, (CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF, CUSTNO, MBLNO, HBLNO, CONTRACTNO, CUSTOMERNAME, CONVERT(char(10), BSDATE, 20) as BSDATE, ACCDATE, BSSOURCE, BSSOURCEDETAIL, OP, CUSTSERVICE, SALE, CORPID, TRANSTYPE, VESSEL, VOYNO, CONVERT(char(10), ETD, 20) as ETD, PORTLOAD, PORTDISCHARGE, TRADETYPE, GOODSNAME, KGS, NETWEIGHT, PKGS, KINDPKGS, CBM,CTNALL,CTNNUM,ISVOU, VOUNO, REMARK, (select top 1 showname from [user] where GID=op_other.CREATEUSER) as CREATEUSER, CREATETIME, (select top 1 showname from [user] where GID=op_other.MODIFIEDUSER) as MODIFIEDUSER, MODIFIEDTIME, ORDERNO,STLNAME,STLDATE,ENTERP,BOOKNO ";
            strSql += ",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10,IsService11,IsService12,IsService13,IsService14,IsService15,IsService16,dbo.F_GetBillDrFeeStatus(op_other.BSNO) DRFEESTATUS,dbo.F_GetBillCrFeeStatus(op_other.BSNO) CRFEESTATUS,ISPRINTPR FROM op_other";
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql = strSql + " where " + strCondition;
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql = strSql + " order by " + strsort;
            }
            else
            {
                strSql += " order by BSDATE desc";
            }


            // Callers receive the SQL with WHERE and ORDER BY already appended; nothing has been
            // executed.
            return strSql.ToString();
        }
        /// <summary>
        /// 返回指定单证号的数据
        /// </summary>
        /// <param name="condition">查询的单证号条件</param>
        /// <returns>当前单证号的业务记录</returns>
        public static MsOpOtherEntity GetData(string condition)
        {
            // Loads a record by a caller-supplied condition with no visibility clause, so the
            // user's data range is not applied here.
            string strSql = "SELECT BSNO, OPLB, OPLBNAME, BSSTATUS, FEESTATUS, (CASE BSSTATUS WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF, (CASE FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF, CUSTNO, MBLNO, HBLNO, CONTRACTNO, CUSTOMERNAME, CONVERT(char(10), BSDATE, 20) as BSDATE, ACCDATE, BSSOURCE, BSSOURCEDETAIL, OP, CUSTSERVICE, SALE, CORPID, TRANSTYPE, VESSEL, VOYNO, CONVERT(char(10), ETD, 20) as ETD, PORTLOAD, PORTDISCHARGE, TRADETYPE, GOODSNAME, KGS, NETWEIGHT, PKGS, KINDPKGS, CBM,CTNALL,CTNNUM, ISVOU, VOUNO, REMARK, (select top 1 showname from [user] where GID=op_other.CREATEUSER) as CREATEUSER, CREATETIME, (select top 1 showname from [user] where GID=op_other.MODIFIEDUSER) as MODIFIEDUSER, MODIFIEDTIME, ORDERNO,STLNAME,STLDATE,ENTERP,BOOKNO ";
            // DRFEESTATUS and CRFEESTATUS are empty literals here instead of the fee-status
            // functions. getfeestatus therefore maps both to 未录入 for every record loaded this way.
            strSql += ",IsService1,IsService2,IsService3,IsService4,IsService5,IsService6,IsService7,IsService8,IsService9,IsService10,IsService11,IsService12,IsService13,IsService14,IsService15,IsService16,'' DRFEESTATUS,'' CRFEESTATUS,ISPRINTPR FROM op_other";
            // An empty condition selects the whole table; only the first row read is kept.
            if (!string.IsNullOrEmpty(condition))
            {
                strSql = strSql + " where " + condition;
            }
            List<MsOpOtherEntity> _MsOpOtherDataList = SetData(strSql);//返回SQL记录集

            // Never returns null. When nothing matches, a new empty MsOpOtherEntity comes back, so
            // a miss cannot be detected with a null check.
            if (_MsOpOtherDataList.Count > 0)
            {
                return _MsOpOtherDataList[0];
            }
            else
                return new MsOpOtherEntity();
        }

        /// <summary>
        /// 通用方法，查询数据，返回业务列表记录集
        /// </summary>
        /// <param name="strSql">查询SQL语句</param>
        /// <returns>业务列表记录集</returns>
        private static List<MsOpOtherEntity> SetData(string strSql)
        {
            // Runs the SQL and reads every row forward-only, building one entity per row in result
            // order. The using block disposes the reader even when a conversion throws part-way
            // through.
            List<MsOpOtherEntity> _MsOpOtherDataList = new List<MsOpOtherEntity>();
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _dbCommand = _db.GetSqlStringCommand(strSql);
            using (IDataReader _reader = _db.ExecuteReader(_dbCommand))
            {
                while (_reader.Read())
                {
                    MsOpOtherEntity _MsOpOtherData = new MsOpOtherEntity();
                    // Convert.ToString turns DBNull into an empty string, so text fields mapped
                    // this way never come back null.
                    _MsOpOtherData.BSNO = Convert.ToString(_reader["BSNO"]);
                    _MsOpOtherData.OPLB = Convert.ToString(_reader["OPLB"]);
                    _MsOpOtherData.OPLBNAME = Convert.ToString(_reader["OPLBNAME"]);
                    // BSSTATUS, FEESTATUS and, below, ISVOU have no DBNull guard. These columns
                    // must be non-null in every row, or Convert.ToBoolean throws and the whole
                    // read fails.
                    _MsOpOtherData.BSSTATUS = Convert.ToBoolean(_reader["BSSTATUS"]);
                    _MsOpOtherData.FEESTATUS = Convert.ToBoolean(_reader["FEESTATUS"]);
                    _MsOpOtherData.BSSTATUSREF = Convert.ToString(_reader["BSSTATUSREF"]);
                    _MsOpOtherData.FEESTATUSREF = Convert.ToString(_reader["FEESTATUSREF"]);
                    // A NULL function result first becomes an empty string and is then labelled
                    // 未录入 by getfeestatus.
                    _MsOpOtherData.DRFEESTATUS = getfeestatus(Convert.ToString(_reader["DRFEESTATUS"]));
                    _MsOpOtherData.CRFEESTATUS = getfeestatus(Convert.ToString(_reader["CRFEESTATUS"]));
                    _MsOpOtherData.CUSTNO = Convert.ToString(_reader["CUSTNO"]);
                    _MsOpOtherData.MBLNO = Convert.ToString(_reader["MBLNO"]);
                    _MsOpOtherData.HBLNO = Convert.ToString(_reader["HBLNO"]);
                    _MsOpOtherData.CONTRACTNO = Convert.ToString(_reader["CONTRACTNO"]);
                    _MsOpOtherData.CUSTOMERNAME = Convert.ToString(_reader["CUSTOMERNAME"]);
                    _MsOpOtherData.BSDATE = Convert.ToString(_reader["BSDATE"]);
                    _MsOpOtherData.ACCDATE = Convert.ToString(_reader["ACCDATE"]);
                    _MsOpOtherData.BSSOURCE = Convert.ToString(_reader["BSSOURCE"]);
                    _MsOpOtherData.BSSOURCEDETAIL = Convert.ToString(_reader["BSSOURCEDETAIL"]);
                    _MsOpOtherData.OP = Convert.ToString(_reader["OP"]);
                    _MsOpOtherData.CUSTSERVICE = Convert.ToString(_reader["CUSTSERVICE"]);
                    _MsOpOtherData.SALE = Convert.ToString(_reader["SALE"]);
                    _MsOpOtherData.CORPID = Convert.ToString(_reader["CORPID"]);
                    _MsOpOtherData.TRANSTYPE = Convert.ToString(_reader["TRANSTYPE"]);
                    _MsOpOtherData.VESSEL = Convert.ToString(_reader["VESSEL"]);
                    _MsOpOtherData.VOYNO = Convert.ToString(_reader["VOYNO"]);
                    // Nullable numeric, date and ETD columns are assigned only when present. For
                    // NULL, the entity's default value remains.
                    if (_reader["ETD"] != System.DBNull.Value) _MsOpOtherData.ETD = Convert.ToString(_reader["ETD"]);
                    _MsOpOtherData.PORTLOAD = Convert.ToString(_reader["PORTLOAD"]);
                    _MsOpOtherData.PORTDISCHARGE = Convert.ToString(_reader["PORTDISCHARGE"]);
                    _MsOpOtherData.TRADETYPE = Convert.ToString(_reader["TRADETYPE"]);
                    _MsOpOtherData.GOODSNAME = Convert.ToString(_reader["GOODSNAME"]);
                    if (_reader["KGS"] != System.DBNull.Value) _MsOpOtherData.KGS = Convert.ToDecimal(_reader["KGS"]);
                    if (_reader["NETWEIGHT"] != System.DBNull.Value) _MsOpOtherData.NETWEIGHT = Convert.ToDecimal(_reader["NETWEIGHT"]);
                    if (_reader["PKGS"] != System.DBNull.Value) _MsOpOtherData.PKGS = Convert.ToInt32(_reader["PKGS"]);
                    _MsOpOtherData.KINDPKGS = Convert.ToString(_reader["KINDPKGS"]);
                    if (_reader["CBM"] != System.DBNull.Value) _MsOpOtherData.CBM = Convert.ToDecimal(_reader["CBM"]);
                    _MsOpOtherData.CTNALL = Convert.ToString(_reader["CTNALL"]);
                    if (_reader["CTNNUM"] != System.DBNull.Value) _MsOpOtherData.CTNNUM = Convert.ToInt32(_reader["CTNNUM"]);
                    _MsOpOtherData.ISVOU = Convert.ToBoolean(_reader["ISVOU"]);
                    _MsOpOtherData.VOUNO = Convert.ToString(_reader["VOUNO"]);
                    _MsOpOtherData.REMARK = Convert.ToString(_reader["REMARK"]);
                    _MsOpOtherData.CREATEUSER = Convert.ToString(_reader["CREATEUSER"]);
                    if (_reader["CREATETIME"] != System.DBNull.Value) _MsOpOtherData.CREATETIME = Convert.ToDateTime(_reader["CREATETIME"]);
                    _MsOpOtherData.MODIFIEDUSER = Convert.ToString(_reader["MODIFIEDUSER"]);
                    if (_reader["MODIFIEDTIME"] != System.DBNull.Value) _MsOpOtherData.MODIFIEDTIME = Convert.ToDateTime(_reader["MODIFIEDTIME"]);
                    _MsOpOtherData.ENTERP = Convert.ToString(_reader["ENTERP"]);
                    _MsOpOtherData.ORDERNO = Convert.ToString(_reader["ORDERNO"]);
                    _MsOpOtherData.STLNAME = Convert.ToString(_reader["STLNAME"]);
                    _MsOpOtherData.STLDATE = Convert.ToString(_reader["STLDATE"]);
                    _MsOpOtherData.BOOKNO = Convert.ToString(_reader["BOOKNO"]);
                    // The IsService flags are kept as text. GetDataListSum and PiliangServiceFee
                    // treat the value '1' as set and anything else as not set.
                    _MsOpOtherData.IsSERVICE1 = Convert.ToString(_reader["IsService1"]);
                    _MsOpOtherData.IsSERVICE2 = Convert.ToString(_reader["IsService2"]);
                    _MsOpOtherData.IsSERVICE3 = Convert.ToString(_reader["IsService3"]);
                    _MsOpOtherData.IsSERVICE4 = Convert.ToString(_reader["IsService4"]);
                    _MsOpOtherData.IsSERVICE5 = Convert.ToString(_reader["IsService5"]);
                    _MsOpOtherData.IsSERVICE6 = Convert.ToString(_reader["IsService6"]);
                    _MsOpOtherData.IsSERVICE7 = Convert.ToString(_reader["IsService7"]);
                    _MsOpOtherData.IsSERVICE8 = Convert.ToString(_reader["IsService8"]);
                    _MsOpOtherData.IsSERVICE9 = Convert.ToString(_reader["IsService9"]);
                    _MsOpOtherData.IsSERVICE10 = Convert.ToString(_reader["IsService10"]);
                    _MsOpOtherData.IsSERVICE11 = Convert.ToString(_reader["IsService11"]);
                    _MsOpOtherData.IsSERVICE12 = Convert.ToString(_reader["IsService12"]);
                    _MsOpOtherData.IsSERVICE13 = Convert.ToString(_reader["IsService13"]);
                    _MsOpOtherData.IsSERVICE14 = Convert.ToString(_reader["IsService14"]);
                    _MsOpOtherData.IsSERVICE15 = Convert.ToString(_reader["IsService15"]);
                    _MsOpOtherData.IsSERVICE16 = Convert.ToString(_reader["IsService16"]);
                    _MsOpOtherData.ISPRINTPR = Convert.ToString(_reader["ISPRINTPR"]);
                    _MsOpOtherDataList.Add(_MsOpOtherData);
                }
                _reader.Close();
            }
            return _MsOpOtherDataList;
        }
        /// <summary>
        /// 格式化主表中带冒号分割的内容
        /// </summary>
        public static string getfeestatus(string feestatusint)
        {
            // Exact codes are tested first, then substring checks in the order 9:, 0:, 2:. For
            // example, 0:2: matches no exact code and has no 9:, but contains 0:, so it yields
            // 部分审核. 0:9: yields 部分结算 because 9: is checked first. Anything unmatched, such as 5:,
            // returns the empty string held in feestatus. Input must not be null, since IndexOf
            // would be called on it; SetData always passes Convert.ToString results.
            string feestatus = "";
            if (feestatusint == "0:")
            {
                return "审核通过";
            }
            else if (feestatusint == "1:")
            {
                return "录入状态";
            }
            else if (feestatusint == "2:")
            {
                return "提交审核";
            }
            else if (feestatusint == "8:")
            {
                return "部分结算";
            }
            else if (feestatusint == "9:")
            {
                return "结算完毕";
            }
            else if (feestatusint == "")
            {
                // An empty input means no fee has been entered. This includes a NULL function
                // result converted by SetData and the empty literals selected by GetData.
                return "未录入";
            }
            else if (feestatusint == "3:")
            {
                return "申请修改";
            }
            else if (feestatusint == "4:")
            {
                return "申请删除";
            }
            else if (feestatusint == "6:")
            {
                return "驳回提交";
            }
            else if (feestatusint == "7:")
            {
                return "驳回申请";
            }
            else if (feestatusint.IndexOf("9:") > -1)
            {
                // In a mixed list, 9: takes priority over 0: and 2:, so one settled item labels
                // the whole record 部分结算.
                return "部分结算";
            }
            else if (feestatusint.IndexOf("0:") > -1)
            {
                return "部分审核";
            }
            else if (feestatusint.IndexOf("2:") > -1)
            {
                return "部分提交";
            }
            return feestatus;
        }
        /// <summary>
        /// 返回列表记录集
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns>业务列表记录集</returns>
        public static List<MsOpApplySum> GetDataListSum(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
            //获取数据权限
            string strDataRangStr = GetRangDAStr("index", userid, usercode, companyid);
            // Uses the same visibility merge as GetDataList, so the counts cover only records the
            // user may see.
            if (!string.IsNullOrEmpty(strDataRangStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strDataRangStr;
                }
                else
                {
                    strCondition = strDataRangStr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Returns one aggregate row. NOBILL counts BSNO values, and each SERVICEn counts rows
            // whose IsServicen equals '1'. For example, three rows with IsService2 values 1, 0 and
            // NULL give SERVICE2 = 1.
            strSql.Append("SELECT Count(BSNO) as NOBILL");
            strSql.Append(",sum(CASE IsService1 WHEN '1' THEN 1 ELSE 0 END) as SERVICE1,sum(CASE IsService2 WHEN '1' THEN 1 ELSE 0 END) as SERVICE2");
            strSql.Append(",sum(CASE IsService3 WHEN '1' THEN 1 ELSE 0 END) as SERVICE3,sum(CASE IsService4 WHEN '1' THEN 1 ELSE 0 END) as SERVICE4");
            strSql.Append(",sum(CASE IsService5 WHEN '1' THEN 1 ELSE 0 END) as SERVICE5,sum(CASE IsService6 WHEN '1' THEN 1 ELSE 0 END) as SERVICE6");
            strSql.Append(",sum(CASE IsService7 WHEN '1' THEN 1 ELSE 0 END) as SERVICE7,sum(CASE IsService8 WHEN '1' THEN 1 ELSE 0 END) as SERVICE8");
            strSql.Append(",sum(CASE IsService9 WHEN '1' THEN 1 ELSE 0 END) as SERVICE9,sum(CASE IsService10 WHEN '1' THEN 1 ELSE 0 END) as SERVICE10");
            strSql.Append(",sum(CASE IsService11 WHEN '1' THEN 1 ELSE 0 END) as SERVICE11,sum(CASE IsService12 WHEN '1' THEN 1 ELSE 0 END) as SERVICE12");
            strSql.Append(",sum(CASE IsService13 WHEN '1' THEN 1 ELSE 0 END) as SERVICE13,sum(CASE IsService14 WHEN '1' THEN 1 ELSE 0 END) as SERVICE14");
            strSql.Append(",sum(CASE IsService15 WHEN '1' THEN 1 ELSE 0 END) as SERVICE15,sum(CASE IsService16 WHEN '1' THEN 1 ELSE 0 END) as SERVICE16");
            // There is no GROUP BY, so exactly one row comes back even when no record matches.
            strSql.Append(" from op_other ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetDataSum(strSql);
        }
        /// <summary>
        /// 通用方法，查询数据，返回业务列表记录集
        /// </summary>
        /// <param name="strSql">查询SQL语句</param>
        /// <returns>业务列表记录集</returns>
        private static List<MsOpApplySum> SetDataSum(StringBuilder strSql)
        {
            // Maps the aggregate row. Over zero matching rows COUNT gives 0 but SUM gives NULL,
            // which is why each SERVICE column is guarded and otherwise left at its default.
            List<MsOpApplySum> _MsOpApplySumList = new List<MsOpApplySum>();
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _dbCommand = _db.GetSqlStringCommand(strSql.ToString());
            using (IDataReader _reader = _db.ExecuteReader(_dbCommand))
            {
                while (_reader.Read())
                {
                    MsOpApplySum _MsOpApplySum = new MsOpApplySum();
                    _MsOpApplySum.NOBILL = Convert.ToInt32(_reader["NOBILL"]);
                    if (_reader["SERVICE1"] != System.DBNull.Value) _MsOpApplySum.SERVICE1 = Convert.ToInt32(_reader["SERVICE1"]);
                    if (_reader["SERVICE2"] != System.DBNull.Value) _MsOpApplySum.SERVICE2 = Convert.ToInt32(_reader["SERVICE2"]);
                    if (_reader["SERVICE3"] != System.DBNull.Value) _MsOpApplySum.SERVICE3 = Convert.ToInt32(_reader["SERVICE3"]);
                    if (_reader["SERVICE4"] != System.DBNull.Value) _MsOpApplySum.SERVICE4 = Convert.ToInt32(_reader["SERVICE4"]);
                    if (_reader["SERVICE5"] != System.DBNull.Value) _MsOpApplySum.SERVICE5 = Convert.ToInt32(_reader["SERVICE5"]);
                    if (_reader["SERVICE6"] != System.DBNull.Value) _MsOpApplySum.SERVICE6 = Convert.ToInt32(_reader["SERVICE6"]);
                    if (_reader["SERVICE7"] != System.DBNull.Value) _MsOpApplySum.SERVICE7 = Convert.ToInt32(_reader["SERVICE7"]);
                    if (_reader["SERVICE8"] != System.DBNull.Value) _MsOpApplySum.SERVICE8 = Convert.ToInt32(_reader["SERVICE8"]);
                    if (_reader["SERVICE9"] != System.DBNull.Value) _MsOpApplySum.SERVICE9 = Convert.ToInt32(_reader["SERVICE9"]);
                    if (_reader["SERVICE10"] != System.DBNull.Value) _MsOpApplySum.SERVICE10 = Convert.ToInt32(_reader["SERVICE10"]);
                    if (_reader["SERVICE11"] != System.DBNull.Value) _MsOpApplySum.SERVICE11 = Convert.ToInt32(_reader["SERVICE11"]);
                    if (_reader["SERVICE12"] != System.DBNull.Value) _MsOpApplySum.SERVICE12 = Convert.ToInt32(_reader["SERVICE12"]);
                    if (_reader["SERVICE13"] != System.DBNull.Value) _MsOpApplySum.SERVICE13 = Convert.ToInt32(_reader["SERVICE13"]);
                    if (_reader["SERVICE14"] != System.DBNull.Value) _MsOpApplySum.SERVICE14 = Convert.ToInt32(_reader["SERVICE14"]);
                    if (_reader["SERVICE15"] != System.DBNull.Value) _MsOpApplySum.SERVICE15 = Convert.ToInt32(_reader["SERVICE15"]);
                    if (_reader["SERVICE16"] != System.DBNull.Value) _MsOpApplySum.SERVICE16 = Convert.ToInt32(_reader["SERVICE16"]);
                    _MsOpApplySumList.Add(_MsOpApplySum);
                }
                _reader.Close();
            }
            return _MsOpApplySumList;
        }
        /// <summary>
        /// Removes the detail, service and service-detail rows of one BSNO. The op_other head row
        /// itself is left in place.
        /// </summary>
        public static DBResult DeleteDetail(MsOpOtherEntity headData)
        {
            DBResult r = new DBResult();
            Database _db = DatabaseFactory.CreateDatabase();
            using (DbConnection _conn = _db.CreateConnection())
            {
                _conn.Open();
                // All three deletes run on the same transaction. Either every child table loses
                // this BSNO's rows or, after a failure, none does.
                DbTransaction _tran = _conn.BeginTransaction();
                try
                {
                    DbCommand _cmd = _db.GetSqlStringCommand("delete from op_other_detail where BSNO=@BSNO");
                    _db.AddInParameter(_cmd, "@BSNO", DbType.String, headData.BSNO);
                    _db.ExecuteNonQuery(_cmd, _tran);
                    _cmd = _db.GetSqlStringCommand("delete from op_other_service where BSNO=@BSNO");
                    _db.AddInParameter(_cmd, "@BSNO", DbType.String, headData.BSNO);
                    _db.ExecuteNonQuery(_cmd, _tran);
                    _cmd = _db.GetSqlStringCommand("delete from op_other_service_detail where BSNO=@BSNO");
                    _db.AddInParameter(_cmd, "@BSNO", DbType.String, headData.BSNO);
                    _db.ExecuteNonQuery(_cmd, _tran);
                    // Commit happens only after the last delete. The success result is filled in
                    // after the using block has closed the connection.
                    _tran.Commit();
                }
                catch (Exception)
                {
                    // Any failure rolls back, returns Success false with a fixed message and drops
                    // the exception details.
                    _tran.Rollback();
                    r.Success = false;
                    r.Message = "删除出现错误，请重试或联系系统管理员";
                    return r;
                }
            }
            r.Success = true;
            r.Message = "保存成功";
            return r;
        }
        #region 获取单证号

        /// <summary>
        /// 获取单证号
        /// </summary>
        /// <param name="strRULENAME">单号类型</param>
        /// <param name="strRULETYPE">默认传0</param>
        /// <param name="strfield">默认传NO</param>
        /// <param name="strETD">InfBill.IMPBILL.ETD</param>
        /// <param name="strACCDATE">InfBill.IMPBILL.ACCDATE</param>
        /// <param name="strUserID">用户ID</param>  
        /// <param name="strCompanyID">公司ID</param>
        public static string getCodeRule(string strRULENAME, int strRULETYPE, string strfield, string strETD, string strACCDATE, string strUserID, string strCompanyID)
        {
            // Text containing 0001, such as a default DateTime rendered as a string, is treated as
            // no ETD. A rule keyed on business date then returns empty instead of numbering for
            // year 0001.
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                strETD = "";
            }
            //结果
            string strResult = "";
            //数据库连接
            T_ALL_DA _PPublicDA = new T_ALL_DA();
            #region 年月部分
            //年月部分
            string strYem = "";

            // Only the first code_rule row for this name and type is used. No row, a null DataSet,
            // or ISSTARTUSING other than True all fall through to the empty-string return.
            DataSet ds = _PPublicDA.GetAllSQL("select * from code_rule where RULENAME='" + SqlEscape(strRULENAME.Trim()) + "' and RULETYPE=" + strRULETYPE + "");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    //状态
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        //开启
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // The business-date rule needs an ETD; without one, no number is
                            // produced.
                            if (strETD.Trim() == "")
                            {
                                return "";
                            }
                            // Convert.ToDateTime throws on text that is not a date, and the
                            // exception propagates out of this method.
                            DateTime UseTime = Convert.ToDateTime(strETD.Trim());

                            // ISCLEAREDINEARLY True adds the month, giving yyyyMM or yyMM;
                            // otherwise only yyyy or yy is used. A RULEYEAR other than 4 or 2
                            // leaves the date part empty. The same choice is repeated in the other
                            // two date branches.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYem = UseTime.ToString("yyyy") + UseTime.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYem = UseTime.ToString("yy") + UseTime.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYem = UseTime.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYem = UseTime.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            // The accounting-period rule needs ACCDATE; without it, no number is
                            // produced.
                            if (strACCDATE.Trim() == "")
                            {
                                return "";
                            }
                            // ACCDATE is expected as year-month text. Appending -01 makes a
                            // parseable first-of-month date, so a value in the form yyyy-MM
                            // becomes yyyy-MM-01.
                            DateTime UseTime = Convert.ToDateTime(strACCDATE.Trim() + "-01");

                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYem = UseTime.ToString("yyyy") + UseTime.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYem = UseTime.ToString("yy") + UseTime.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYem = UseTime.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYem = UseTime.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The calendar-month rule reads the database server's getdate()
                            // instead of the local clock, so every client uses the same date
                            // source.
                            DateTime UseTime = Convert.ToDateTime(_PPublicDA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));

                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYem = UseTime.ToString("yyyy") + UseTime.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYem = UseTime.ToString("yy") + UseTime.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strYem = UseTime.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strYem = UseTime.ToString("yy");
                                }
                            }
                        }
                        // The company and department codes come from the first company linked to
                        // the user in user_company. Each stays empty when its rule flag is not
                        // True.
                        string unitcode = "";//公司代码
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            unitcode = _PPublicDA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + SqlEscape(strUserID.Trim()) + "')");
                        }
                        string unitdeptcode = "";//部门代码
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            unitdeptcode = _PPublicDA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + SqlEscape(strUserID.Trim()) + "')");
                        }

                        string strContent = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();

                        //替换公司、部门
                        strContent = strContent.Replace("《COMPANY》", unitcode);
                        // Replace with an empty code removes the placeholder. Placeholders not
                        // present in RULECONTENT change nothing.
                        strContent = strContent.Replace("《DEPT》", unitdeptcode);

                        // RULENOLENGTH is the minimum width of the sequence part; int.Parse throws
                        // if it is not an integer.
                        int length = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());

                        strResult = strContent + strYem;//订舱代码加时间一起

                        // The number is assembled as BANKSHEAD + rule content + date part +
                        // sequence. Everything before the sequence is the prefix that the next
                        // lookup searches for.
                        string strBanksHead = _PPublicDA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + SqlEscape(strCompanyID.Trim()) + "'");
                        strResult = strBanksHead + strResult;

                        string strbillno = "";//当前最大号
                        int MaxNo = 0;
                        //最大号
                        strbillno = _PPublicDA.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_other] where " + strfield + " like '" + strResult.Trim() + "%' order by " + strfield + " DESC");
                        if (strbillno == "")
                        {
                            // With no existing number for this prefix, the sequence starts at 1.
                            strbillno = "1";
                        }
                        else
                        {
                            // Stripping the prefix leaves the sequence text. Example: prefix P,
                            // length 4, highest stored P0041. Removing P gives 0041, int.Parse
                            // gives 41, adding one gives 42, padding gives 0042, and the result is
                            // P0042. Text after the prefix that is not an integer makes int.Parse
                            // throw.
                            strbillno = strbillno.Replace(strResult.Trim(), "");
                            MaxNo = int.Parse(strbillno.Trim());
                            MaxNo++;
                            strbillno = MaxNo.ToString();
                        }
                        // Left-pads with zeros up to length. A sequence already longer than
                        // length, such as 10000 with length 4, is kept whole and not truncated.
                        for (int i = length - strbillno.Length; i > 0; i--)
                        {
                            strbillno = "0" + strbillno;
                        }
                        strResult = strResult + strbillno;

                        return strResult;
                    }
                }
            }
            #endregion

            // Reached when the rule is missing, disabled or the DataSet is null; callers get an
            // empty string rather than an exception.
            return "";
        }
        #endregion

        #region 返回影响的条数
        /// <summary>
        /// Counts op_other rows matching a raw condition, with no visibility filter. strCondition
        /// must not be null because Trim is called on it; pass an empty string to count all rows.
        /// </summary>
        public static int GetRdCount(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" Count(BSNO) AS CT ");
            strSql.Append(" from op_other  ");
            if (strCondition.Trim() != String.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int Count = 0;
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _dbCommand = _db.GetSqlStringCommand(strSql.ToString());
            using (IDataReader _reader = _db.ExecuteReader(_dbCommand))
            {
                // The count query yields a single row, so the loop only picks up its CT value.
                while (_reader.Read())
                {
                    Count = Convert.ToInt32(_reader["CT"]);
                }
                _reader.Close();
            }
            return Count;
        }
        #endregion
        #region 是否生成过费用
        /// <summary>
        /// Reports whether any ch_fee row exists for the BSNO. The value is bound as a parameter,
        /// so quotes in BSNO need no escaping.
        /// </summary>
        public static Boolean GetFeeCount(string BSNO)
        {
            Boolean hasfee = false;
            string strsql = "Select count(*) as count from ch_fee where BSNO=@BSNO";
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _dbCommand = _db.GetSqlStringCommand(strsql.ToString());
            _db.AddInParameter(_dbCommand, "@BSNO", DbType.String, BSNO);
            using (IDataReader _reader = _db.ExecuteReader(_dbCommand))
            {
                while (_reader.Read())
                {
                    // A single count row comes back; any value above zero marks the bill as
                    // already having fees.
                    int count = Convert.ToInt32(_reader["count"]);
                    if (count > 0)
                    {
                        hasfee = true;
                    }
                }
                _reader.Close();
            }
            return hasfee;
        }
        #endregion
        #region 提单锁定
        /// <summary>
        /// 锁定结算状态
        /// </summary>
        /// <returns></returns>
        public static int LockFeeStatus(string tempBSNO)
        {
            // Sets FEESTATUS to 1 for one BSNO in its own transaction; the list queries then show
            // it as 锁定. Returns 1 after commit. On any failure it rolls back and rethrows, so the
            // caller sees the exception rather than a negative return value.
            int iRes = 0;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parameters = { 
                    new SqlParameter("@BSNO", SqlDbType.VarChar, 100)
                };
                    parameters[0].Value = tempBSNO;

                    string strBillSql = "UPDATE op_other SET FEESTATUS = 1 WHERE BSNO = @BSNO";
                    // 更新业务表的结算状态
                    object obj = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strBillSql, parameters);

                    tran.Commit();
                    iRes = 1;
                }
                catch (Exception e)
                {
                    iRes = -1;
                    tran.Rollback();
                    iRes = -2;
                    throw e;
                }
                finally
                {
                    // SqlHelper.CloseConnection runs in finally on both the success and exception
                    // paths.
                    SqlHelper.CloseConnection();
                }
            }
            return iRes;
        }
        /// <summary>
        /// 解锁结算状态
        /// </summary>
        /// <returns></returns>
        public static int UnLockFeeStatus(string tempBSNO)
        {
            // Mirror of LockFeeStatus that sets FEESTATUS back to 0, which the list queries show
            // as 未锁定. It has the same commit, rollback and rethrow behaviour.
            int iRes = 0;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parameters = { 
                    new SqlParameter("@BSNO", SqlDbType.VarChar, 100)
                };
                    parameters[0].Value = tempBSNO;

                    string strBillSql = "UPDATE op_other SET FEESTATUS =0 WHERE BSNO = @BSNO";
                    // 更新业务表的结算状态
                    object obj = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strBillSql, parameters);

                    tran.Commit();
                    iRes = 1;
                }
                catch (Exception e)
                {
                    iRes = -1;
                    tran.Rollback();
                    iRes = -2;
                    throw e;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iRes;
        }
        #endregion
        #region 批量服务费
        public static MsOpFeeService GetFeeService(string strCondition)
        {
            // Reads both the IsServiceFee and the IsSERVICE flag sets of op_other rows matching a
            // raw condition. The condition must not be null, because Trim is called on it.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("IsServiceFee1,IsServiceFee2,IsServiceFee3,IsServiceFee4,IsServiceFee5,IsServiceFee6,IsServiceFee7,IsServiceFee8");
            strSql.Append(",IsServiceFee9,IsServiceFee10,IsServiceFee11,IsServiceFee12,IsServiceFee13,IsServiceFee14,IsServiceFee15,IsServiceFee16");
            strSql.Append(",IsSERVICE1,IsSERVICE2,IsSERVICE3,IsSERVICE4,IsSERVICE5,IsSERVICE6,IsSERVICE7,IsSERVICE8");
            strSql.Append(",IsSERVICE9,IsSERVICE10,IsSERVICE11,IsSERVICE12,IsSERVICE13,IsSERVICE14,IsSERVICE15,IsSERVICE16");
            strSql.Append(" from OP_OTHER  ");
            if (strCondition.Trim() != String.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            List<MsOpFeeService> _tms_ch_BillList = new List<MsOpFeeService>();
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _dbCommand = _db.GetSqlStringCommand(strSql.ToString());
            using (IDataReader _reader = _db.ExecuteReader(_dbCommand))
            {

                while (_reader.Read())//读取靽U录，并赋至业务实体类中
                {
                    MsOpFeeService _t = new MsOpFeeService();
                    // NULL flags are skipped and keep the entity's default instead of becoming
                    // empty strings.
                    if (_reader["IsSERVICEFEE1"] != System.DBNull.Value) _t.IsSERVICEFEE1 = Convert.ToString(_reader["IsServiceFee1"]);
                    if (_reader["IsSERVICEFEE2"] != System.DBNull.Value) _t.IsSERVICEFEE2 = Convert.ToString(_reader["IsServiceFee2"]);
                    if (_reader["IsSERVICEFEE3"] != System.DBNull.Value) _t.IsSERVICEFEE3 = Convert.ToString(_reader["IsServiceFee3"]);
                    if (_reader["IsSERVICEFEE4"] != System.DBNull.Value) _t.IsSERVICEFEE4 = Convert.ToString(_reader["IsServiceFee4"]);
                    if (_reader["IsSERVICEFEE5"] != System.DBNull.Value) _t.IsSERVICEFEE5 = Convert.ToString(_reader["IsServiceFee5"]);
                    if (_reader["IsSERVICEFEE6"] != System.DBNull.Value) _t.IsSERVICEFEE6 = Convert.ToString(_reader["IsServiceFee6"]);
                    if (_reader["IsSERVICEFEE7"] != System.DBNull.Value) _t.IsSERVICEFEE7 = Convert.ToString(_reader["IsServiceFee7"]);
                    if (_reader["IsSERVICEFEE8"] != System.DBNull.Value) _t.IsSERVICEFEE8 = Convert.ToString(_reader["IsServiceFee8"]);
                    if (_reader["IsSERVICEFEE9"] != System.DBNull.Value) _t.IsSERVICEFEE9 = Convert.ToString(_reader["IsServiceFee9"]);
                    if (_reader["IsSERVICEFEE10"] != System.DBNull.Value) _t.IsSERVICEFEE10 = Convert.ToString(_reader["IsServiceFee10"]);
                    if (_reader["IsSERVICEFEE11"] != System.DBNull.Value) _t.IsSERVICEFEE11 = Convert.ToString(_reader["IsServiceFee11"]);
                    if (_reader["IsSERVICEFEE12"] != System.DBNull.Value) _t.IsSERVICEFEE12 = Convert.ToString(_reader["IsServiceFee12"]);
                    if (_reader["IsSERVICEFEE13"] != System.DBNull.Value) _t.IsSERVICEFEE13 = Convert.ToString(_reader["IsServiceFee13"]);
                    if (_reader["IsSERVICEFEE14"] != System.DBNull.Value) _t.IsSERVICEFEE14 = Convert.ToString(_reader["IsServiceFee14"]);
                    if (_reader["IsSERVICEFEE15"] != System.DBNull.Value) _t.IsSERVICEFEE15 = Convert.ToString(_reader["IsServiceFee15"]);
                    if (_reader["IsSERVICEFEE16"] != System.DBNull.Value) _t.IsSERVICEFEE16 = Convert.ToString(_reader["IsServiceFee16"]);
                    if (_reader["IsSERVICE1"] != System.DBNull.Value) _t.IsSERVICE1 = Convert.ToString(_reader["IsSERVICE1"]);
                    if (_reader["IsSERVICE2"] != System.DBNull.Value) _t.IsSERVICE2 = Convert.ToString(_reader["IsSERVICE2"]);
                    if (_reader["IsSERVICE3"] != System.DBNull.Value) _t.IsSERVICE3 = Convert.ToString(_reader["IsSERVICE3"]);
                    if (_reader["IsSERVICE4"] != System.DBNull.Value) _t.IsSERVICE4 = Convert.ToString(_reader["IsSERVICE4"]);
                    if (_reader["IsSERVICE5"] != System.DBNull.Value) _t.IsSERVICE5 = Convert.ToString(_reader["IsSERVICE5"]);
                    if (_reader["IsSERVICE6"] != System.DBNull.Value) _t.IsSERVICE6 = Convert.ToString(_reader["IsSERVICE6"]);
                    if (_reader["IsSERVICE7"] != System.DBNull.Value) _t.IsSERVICE7 = Convert.ToString(_reader["IsSERVICE7"]);
                    if (_reader["IsSERVICE8"] != System.DBNull.Value) _t.IsSERVICE8 = Convert.ToString(_reader["IsSERVICE8"]);
                    if (_reader["IsSERVICE9"] != System.DBNull.Value) _t.IsSERVICE9 = Convert.ToString(_reader["IsSERVICE9"]);
                    if (_reader["IsSERVICE10"] != System.DBNull.Value) _t.IsSERVICE10 = Convert.ToString(_reader["IsSERVICE10"]);
                    if (_reader["IsSERVICE11"] != System.DBNull.Value) _t.IsSERVICE11 = Convert.ToString(_reader["IsSERVICE11"]);
                    if (_reader["IsSERVICE12"] != System.DBNull.Value) _t.IsSERVICE12 = Convert.ToString(_reader["IsSERVICE12"]);
                    if (_reader["IsSERVICE13"] != System.DBNull.Value) _t.IsSERVICE13 = Convert.ToString(_reader["IsSERVICE13"]);
                    if (_reader["IsSERVICE14"] != System.DBNull.Value) _t.IsSERVICE14 = Convert.ToString(_reader["IsSERVICE14"]);
                    if (_reader["IsSERVICE15"] != System.DBNull.Value) _t.IsSERVICE15 = Convert.ToString(_reader["IsSERVICE15"]);
                    if (_reader["IsSERVICE16"] != System.DBNull.Value) _t.IsSERVICE16 = Convert.ToString(_reader["IsSERVICE16"]);
                    _tms_ch_BillList.Add(_t);
                }
                _reader.Close();
            }
            // Only the first row is returned even if the condition matches several records. With
            // no match, a new empty MsOpFeeService comes back instead of null.
            if (_tms_ch_BillList.Count > 0)
                return _tms_ch_BillList[0];
            else
                return new MsOpFeeService();

        }
        #endregion
        #region onchange时格式化代理供应商的ID
        public static List<ENTERP> GetENTERPLIST()
        {
            StringBuilder strSql = new StringBuilder();
            // Lists each distinct non-empty ENTERP value in ascending order. ENTERPID is selected
            // as an empty literal, so every item has an empty ID and carries the name in CUSTOMER.
            strSql.Append("SELECT distinct ENTERP,'' ENTERPID from op_other WHERE ENTERP<>'' ORDER BY ENTERP");
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _dbCommand = _db.GetSqlStringCommand(strSql.ToString());
            List<ENTERP> _tms_ch_BillList = new List<ENTERP>();
            using (IDataReader _reader = _db.ExecuteReader(_dbCommand))
            {

                while (_reader.Read())//读取靽U录，并赋至业务实体类中
                {
                    ENTERP _t = new ENTERP();
                    _t.ENTERPID = Convert.ToString(_reader["ENTERPID"]);
                    _t.CUSTOMER = Convert.ToString(_reader["ENTERP"]);
                    _tms_ch_BillList.Add(_t);
                }
                _reader.Close();
            }
            return _tms_ch_BillList;

        }
        #endregion
        #region 批量服务费
        /// <summary>
        /// For every bill, inserts ch_fee rows from the chosen service-fee template for each
        /// service flagged on that bill, and records each generated fee in ch_fee_do_service.
        /// Template lines already recorded for the bill are excluded, so repeating the call does
        /// not duplicate them. All inserts share one transaction: a failure on any bill rolls back
        /// every bill.
        /// </summary>
        public static DBResult PiliangServiceFee(List<MsOpOtherEntity> billList, List<MsCodeServiceFeeTemplateDetail> feeList, string userid)
        {
            DBResult r = new DBResult();
            Database _db = DatabaseFactory.CreateDatabase();
            using (DbConnection _conn = _db.CreateConnection())
            {
                _conn.Open();
                DbTransaction _tran = _conn.BeginTransaction();
                try
                {
                    // Both insert commands are prepared once and reused for every fee. Their
                    // parameter lists are cleared before each use so values from the previous fee
                    // do not remain.
                    DbCommand _cmd = _db.GetSqlStringCommand(@"INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                                   EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,
                                   TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE,MODIFIEDUSER,MODIFIEDTIME,WMSOUTBSNO)VALUES
                                   (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency,
                                   @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt,
                                   @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price,@MODIFIEDUSER,@MODIFIEDTIME,@WMSOUTBSNO)");
                    DbCommand _cmd2 = _db.GetSqlStringCommand(@"insert into ch_fee_do_service (GID, TEMPLATEID,TEMPLATEFEEID,BSNO,FEEID) 
                                   values (@GID,@TEMPLATEID,@TEMPLATEFEEID,@BSNO,@FEEID) ");
                    // The loop leaves strTEMPLATEID holding the TemplateID of the last feeList
                    // entry; with a null or empty feeList it stays empty. feeList supplies only
                    // this ID, and the fee lines are read again from the template below.
                    string strTEMPLATEID = "";
                    if (feeList != null)
                    {
                        foreach (MsCodeServiceFeeTemplateDetail tms_ch_DetailT in feeList)
                        {
                            MsCodeServiceFeeTemplateDetail _tms_ch_Detail = tms_ch_DetailT;
                            strTEMPLATEID = _tms_ch_Detail.TemplateID;
                        }
                    }
                    if (billList != null)
                    {
                        foreach (MsOpOtherEntity tms_ch_DetailT in billList)
                        {
                            MsOpOtherEntity _MsOpOtherEntity = tms_ch_DetailT;
                            // GetFeeService runs on its own command outside _tran. Its condition
                            // is built with SqlEscape because it is raw SQL.
                            MsOpFeeService _tms_ch_Detail_Sers = GetFeeService("BSNO='" + SqlEscape(_MsOpOtherEntity.BSNO) + "'");
                            string strOpFieldsql = "";
                            // Builds an OR list of the flagged services. Example: IsSERVICE2 and
                            // IsSERVICE5 equal to '1' give OPField='SERVICE2' or
                            // OPField='SERVICE5'. Any value other than '1', empty or null
                            // included, adds nothing.
                            if (_tms_ch_Detail_Sers.IsSERVICE1 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE1' "; } else { strOpFieldsql += " or OPField='SERVICE1' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE2 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE2' "; } else { strOpFieldsql += " or OPField='SERVICE2' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE3 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE3' "; } else { strOpFieldsql += " or OPField='SERVICE3' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE4 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE4' "; } else { strOpFieldsql += " or OPField='SERVICE4' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE5 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE5' "; } else { strOpFieldsql += " or OPField='SERVICE5' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE6 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE6' "; } else { strOpFieldsql += " or OPField='SERVICE6' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE7 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE7' "; } else { strOpFieldsql += " or OPField='SERVICE7' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE8 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE8' "; } else { strOpFieldsql += " or OPField='SERVICE8' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE9 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE9' "; } else { strOpFieldsql += " or OPField='SERVICE9' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE10 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE10' "; } else { strOpFieldsql += " or OPField='SERVICE10' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE11 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE11' "; } else { strOpFieldsql += " or OPField='SERVICE11' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE12 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE12' "; } else { strOpFieldsql += " or OPField='SERVICE12' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE13 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE13' "; } else { strOpFieldsql += " or OPField='SERVICE13' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE14 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE14' "; } else { strOpFieldsql += " or OPField='SERVICE14' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE15 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE15' "; } else { strOpFieldsql += " or OPField='SERVICE15' "; } }
                            if (_tms_ch_Detail_Sers.IsSERVICE16 == "1") { if (strOpFieldsql == "") { strOpFieldsql = " OPField='SERVICE16' "; } else { strOpFieldsql += " or OPField='SERVICE16' "; } }
                            // Parentheses keep the OR list separate from the AND conditions
                            // appended next. A bill with no flagged service produces no fees.
                            if (strOpFieldsql != "") strOpFieldsql = "(" + strOpFieldsql + ")";
                            if (strOpFieldsql != "")
                            {
                                // Limits the lines to the chosen template and drops lines whose
                                // GID is already a TEMPLATEFEEID recorded for this BSNO.
                                strOpFieldsql = strOpFieldsql + @" and TEMPLATEID='" + SqlEscape(strTEMPLATEID) + "'  and GID not in (select TEMPLATEFEEID from ch_fee_do_service where BSNO='" + SqlEscape(_MsOpOtherEntity.BSNO) + @"')";
                                // GetBodyListtran receives _db and _tran, so the template read
                                // takes part in the same transaction as the inserts.
                                List<MsCodeServiceFeeTemplateDetail> _tms_ch_DetailList = MsCodeServiceFeeTemplateDAL.MsCodeServiceFeeTemplateDAL.GetBodyListtran(strOpFieldsql, _db, _tran);
                                if (_tms_ch_DetailList != null)
                                {
                                    foreach (MsCodeServiceFeeTemplateDetail tms_ch_DetailT2 in _tms_ch_DetailList)
                                    {
                                        MsCodeServiceFeeTemplateDetail _tms_ch_Detail = tms_ch_DetailT2;
                                        // Amount is the tax-inclusive unit price rounded to 2
                                        // places. UnitPrice 100 with TAXRATE 6 gives 106.00; 33.33
                                        // with 13 gives 37.6629, rounded to 37.66. Math.Round
                                        // without a mode uses banker's rounding, so an exact half
                                        // cent goes to the even cent.
                                        decimal amount = Math.Round(_tms_ch_Detail.UnitPrice * (1 + _tms_ch_Detail.TAXRATE / 100), 2);
                                        // The new fee GID is kept so the link row below can point
                                        // at this ch_fee row.
                                        string strFEEID = System.Guid.NewGuid().ToString();
                                        _cmd.Parameters.Clear();
                                        _db.AddInParameter(_cmd, "@gid", DbType.String, strFEEID);
                                        _db.AddInParameter(_cmd, "@bsno", DbType.String, _MsOpOtherEntity.BSNO);
                                        _db.AddInParameter(_cmd, "@fee_type", DbType.String, _tms_ch_Detail.FeeType);
                                        _db.AddInParameter(_cmd, "@fee_name", DbType.String, _tms_ch_Detail.FeeName);
                                        _db.AddInParameter(_cmd, "@fee_description", DbType.String, "");
                                        _db.AddInParameter(_cmd, "@customer_type", DbType.String, _tms_ch_Detail.CustomerType);
                                        // The customer name comes from the template line when it
                                        // is non-empty. Otherwise a 委托单位 line takes the bill's
                                        // CUSTOMERNAME, and any other line gets an empty name.
                                        if (_tms_ch_Detail.CustomerName != "") _db.AddInParameter(_cmd, "@customer_name", DbType.String, _tms_ch_Detail.CustomerName);
                                        else if (_tms_ch_Detail.CustomerType == "委托单位")
                                        {
                                            _db.AddInParameter(_cmd, "@customer_name", DbType.String, _MsOpOtherEntity.CUSTOMERNAME);
                                        }
                                        else _db.AddInParameter(_cmd, "@customer_name", DbType.String, "");

                                        _db.AddInParameter(_cmd, "@unit", DbType.String, _tms_ch_Detail.Unit);
                                        _db.AddInParameter(_cmd, "@unit_price", DbType.Decimal, _tms_ch_Detail.UnitPrice);
                                        // Each generated fee has quantity 1, so AMOUNT and
                                        // TAXUNITPRICE equal the tax-inclusive price and
                                        // NOTAXAMOUNT equals the template's unit price.
                                        _db.AddInParameter(_cmd, "@quantity", DbType.Decimal, 1);
                                        _db.AddInParameter(_cmd, "@amount", DbType.Decimal, amount);
                                        _db.AddInParameter(_cmd, "@currency", DbType.String, _tms_ch_Detail.Currency);
                                        _db.AddInParameter(_cmd, "@exchange_rate", DbType.Decimal, _tms_ch_Detail.ExchangeRate);
                                        _db.AddInParameter(_cmd, "@reason", DbType.String, "");
                                        _db.AddInParameter(_cmd, "@remark", DbType.String, "");
                                        _db.AddInParameter(_cmd, "@comm_rate", DbType.Decimal, 0);
                                        _db.AddInParameter(_cmd, "@enter_operator", DbType.String, userid);
                                        _db.AddInParameter(_cmd, "@enter_date", DbType.DateTime, DateTime.Now);
                                        _db.AddInParameter(_cmd, "@is_open", DbType.String, "0");
                                        _db.AddInParameter(_cmd, "@is_advance_pay", DbType.String, "0");
                                        _db.AddInParameter(_cmd, "@sort", DbType.Int16, 2);
                                        _db.AddInParameter(_cmd, "@fee_status", DbType.Int16, 1);
                                        _db.AddInParameter(_cmd, "@fee_frt", DbType.String, "");
                                        _db.AddInParameter(_cmd, "@taxrate", DbType.Decimal, _tms_ch_Detail.TAXRATE);
                                        _db.AddInParameter(_cmd, "@notaxamount", DbType.Decimal, _tms_ch_Detail.UnitPrice);
                                        _db.AddInParameter(_cmd, "@acctaxrate", DbType.Decimal, 0);
                                        _db.AddInParameter(_cmd, "@LINENUM", DbType.Int16, 2);
                                        _db.AddInParameter(_cmd, "@taxunit_price", DbType.Decimal, amount);
                                        _db.AddInParameter(_cmd, "@MODIFIEDUSER", DbType.String, "");
                                        _db.AddInParameter(_cmd, "@MODIFIEDTIME", DbType.DateTime, null);
                                        _db.AddInParameter(_cmd, "@WMSOUTBSNO", DbType.String, "");
                                        _db.ExecuteNonQuery(_cmd, _tran);
                                        _cmd2.Parameters.Clear();
                                        // The link row ties the template line GID and the new fee
                                        // GID to the bill. These rows are what the NOT IN filter
                                        // checks on the next run.
                                        _db.AddInParameter(_cmd2, "@GID", DbType.String, Guid.NewGuid().ToString());
                                        _db.AddInParameter(_cmd2, "@TEMPLATEID", DbType.String, strTEMPLATEID);
                                        _db.AddInParameter(_cmd2, "@TEMPLATEFEEID", DbType.String, _tms_ch_Detail.GID);
                                        _db.AddInParameter(_cmd2, "@BSNO", DbType.String, _MsOpOtherEntity.BSNO);
                                        _db.AddInParameter(_cmd2, "@FEEID", DbType.String, strFEEID);
                                        _db.ExecuteNonQuery(_cmd2, _tran);
                                    }
                                }
                            }
                        }
                    }
                    // Commit happens once after all bills. r.Message is still empty at this point,
                    // so the message reads just 保存成功.
                    _tran.Commit();
                    r.Success = true;
                    r.Message = "保存成功" + r.Message;
                    return r;
                }
                catch (Exception)
                {
                    // Any exception, including one from GetFeeService or the template read, rolls
                    // back every insert and returns a fixed message without the exception text.
                    _tran.Rollback();
                    r.Success = false;
                    r.Message = "保存出现错误，请重试或联系系统管理员";
                    return r;
                }
            }
        }
        #endregion
        #region 数据权限
        /// <summary>
        /// Returns a WHERE fragment that limits op_other rows by the user's VISIBLERANGE for the
        /// modOpOtherList module. Without a matching authority row, VISIBLERANGE keeps its default
        /// of 4, which gives the own-records clause.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string str = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT");
            strSql.Append(" VISIBLERANGE,OPERATERANGE");
            strSql.Append(" from VW_User_Authority");
            strSql.Append(" where [NAME]='modOpOtherList' and USERID=@USERID and ISDELETE=0");
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _dbCommand = _db.GetSqlStringCommand(strSql.ToString());
            // A null userid is bound as an empty string, which matches no authority row and so
            // keeps the default range.
            _db.AddInParameter(_dbCommand, "@USERID", DbType.String, userid ?? "");
            using (IDataReader _reader = _db.ExecuteReader(_dbCommand))
            {
                while (_reader.Read())
                {
                    // Only the first authority row is used; the break stops the loop after it.
                    VISIBLERANGE = Convert.ToString(_reader["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(_reader["OPERATERANGE"]);
                    break;
                }
                _reader.Close();
            }
            // Values are quote-escaped before being pasted into the clause. A null value
            // concatenates as empty text at that spot.
            string safeUserid = SqlEscape(userid);
            string safeUsername = SqlEscape(username);
            string safeCompanyid = SqlEscape(companyid);
            ///  可见范围 仅限自己,公司全部，部门全部，子部门下级，不限
            if (VISIBLERANGE == "4")//仅限自己
            {
                // Own records: a row matches when the user's name is OP, SALE or CUSTSERVICE, or
                // when the user's ID is CREATEUSER.
                str = " (OP='" + safeUsername + "' OR CREATEUSER='" + safeUserid + "' OR SALE='" + safeUsername + "' OR CUSTSERVICE='" + safeUsername + "')";
            }
            else if (VISIBLERANGE == "3")//公司全部
            {
                str = " (OP='" + safeUsername + "' OR CREATEUSER='" + safeUserid + "' OR SALE='" + safeUsername + "' OR CUSTSERVICE='" + safeUsername + "')";
            }
            else if (VISIBLERANGE == "2")//部门全部
            {
                RangeDA _DA = new RangeDA();
                string deptname = SqlEscape(_DA.GetDEPTNAME(userid));
                // Department scope: OP must be the showname, or CREATEUSER the GID, of a user who
                // belongs to companyid and whose DEPTNAME equals the name returned by
                // _DA.GetDEPTNAME for this user.
                str = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + safeCompanyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')) OR CREATEUSER in (select GID from [user] where GID in (select USERID from user_company where COMPANYID='" + safeCompanyid + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + deptname + "')))";
            }
            else if (VISIBLERANGE == "1")//公司全部
            {
                // Company scope: OP is the showname, or CREATEUSER the ID, of any user linked to
                // companyid.
                str = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + safeCompanyid + @"')) OR CREATEUSER in (select USERID from user_company where COMPANYID='" + safeCompanyid + @"'))";
            }
            else if (VISIBLERANGE == "0")//不限
            {
                // 1=1 keeps the clause non-empty, so callers still append it, but it filters
                // nothing.
                str = " 1=1 ";
            }
            // Any other VISIBLERANGE value returns an empty string, which the callers above treat
            // as no extra filter.
            return str;
        }

        private static string SqlEscape(string value)
        {
            // Doubles single quotes, so ab'c becomes ab''c and stays one quoted SQL literal. Null
            // is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
        #region 日志
        /// <summary>
        /// Writes one deletion entry to sys_log for the given record in its own SqlHelper
        /// transaction. A null record returns failure before any database work.
        /// </summary>
        public static DBResult setLog(MsOpOtherEntity modeldata, string strUserID)
        {
            DBResult miyc_Result = new DBResult();

            if (modeldata == null)
            {
                miyc_Result.Success = false;
                miyc_Result.Message = "没有输入任何需要修改的数据";
                return miyc_Result;
            }
            // The log text is OPLBNAME, held in the variable named BSNO, followed by the 主提单号
            // label and MBLNO.
            string BSNO = modeldata.OPLBNAME.ToString();
            string MBLNO = modeldata.MBLNO.ToString();

            Database db = DatabaseFactory.CreateDatabase();
            SqlTransaction strSqlTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                string strSql = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('删除信息','删除操作',@LOGCONTENT,@CREATEUSER)";
                // Both values are bound as parameters, and a null strUserID is stored as an empty
                // string.
                SqlParameter[] parameters = {
                    new SqlParameter("@LOGCONTENT", BSNO + "主提单号：" + MBLNO),
                    new SqlParameter("@CREATEUSER", strUserID ?? "")
                };
                int ctIID = SqlHelper.ExecuteNonQuery(strSqlTransaction, CommandType.Text, strSql.ToString(), parameters);
                strSqlTransaction.Commit();
            }
            catch (Exception)
            {
                // A failed insert rolls back and returns a fixed message without the exception
                // text.
                strSqlTransaction.Rollback();
                miyc_Result.Success = false;
                miyc_Result.Message = "操作出现错误，请重试或联系系统管理员";
                return miyc_Result;
            }
            finally
            {
                // The transaction is disposed in finally on both the success and failure paths;
                // the success result is set only after that.
                if (strSqlTransaction != null) strSqlTransaction.Dispose();
            }
            miyc_Result.Success = true;
            miyc_Result.Message = "操作数据成功";
            return miyc_Result;
        }
        #endregion
    }
}
