/*
 * Loads sea-export business rows into MsOpSeae entities and builds count-and-sum totals over the
 * OP_SEAE table. SetData runs a caller-built SQL string and maps each row column by column,
 * passing the debit and credit fee status strings through getfeestatus to turn them into display
 * text. GetDataListSum adds the string GetRangDAStr returns for "index" and the user to the
 * caller's condition. GetSaleDataListSum instead ties rows to the given sale code. Both emit one
 * aggregate query aliased as B and pass it to SetDataSum, so any condition a caller supplies must
 * refer to the table through the alias B.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpSeae;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region 海运出口
        #region//private static List<MsOpSeae> SetData(StringBuilder strSql)
        /// <summary>
        /// 读取海运出口业务数据
        /// </summary>
        /// <returns></returns>
        private static List<MsOpSeae> SetData(StringBuilder strSql)
        {
            // The list starts empty and is returned as is when the query yields no rows.
            List<MsOpSeae> entitys = new List<MsOpSeae>();
            // With no name given, Enterprise Library's DatabaseFactory builds the default database
            // from configuration, so every query here goes to that one database.
            Database db = DatabaseFactory.CreateDatabase();
            // The SQL is run as plain text exactly as the caller built it. The using block
            // disposes the reader even if a conversion below throws partway through the rows.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    // A new entity is made per row so no values carry over from the previous
                    // record. Columns skipped by the null checks below keep the entity's own
                    // defaults.
                    MsOpSeae entity = new MsOpSeae();
                    entity.BSNO = Convert.ToString(dr["BSNO"]);
                    entity.ORDERTYPE = Convert.ToString(dr["ORDERTYPE"]);
                    entity.MASTERNO = Convert.ToString(dr["MASTERNO"]);
                    entity.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    entity.MBLNO = Convert.ToString(dr["MBLNO"]);
                    entity.HBLNO = Convert.ToString(dr["HBLNO"]);
                    // BSSTATUS and FEESTATUS are converted without a DBNull check.
                    // Convert.ToBoolean throws on DBNull, so these columns must never be NULL in
                    // the result set.
                    entity.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    entity.FEESTATUS = Convert.ToBoolean(dr["FEESTATUS"]);
                    entity.BSSTATUSREF = Convert.ToString(dr["BSSTATUSREF"]);
                    entity.FEESTATUSREF = Convert.ToString(dr["FEESTATUSREF"]);
                    // MANIFESTSTATUS is filled from the MANIFESTSTATUSREF column, so the query
                    // must select that column under that name.
                    entity.MANIFESTSTATUS = Convert.ToString(dr["MANIFESTSTATUSREF"]);
                    // Convert.ToString gives an empty string for DBNull, so both NULL and empty
                    // OPSTATUS leave the entity's default value in place.
                    if (Convert.ToString(dr["OPSTATUS"]) != "")
                        entity.OPSTATUS = Convert.ToString(dr["OPSTATUS"]);
                    // Each side's status string is mapped to text. For example, "0:" becomes 审核通过
                    // and an empty or NULL column becomes 未录入.
                    entity.DRFEESTATUS = getfeestatus(Convert.ToString(dr["DRFEESTATUS"]));
                    entity.CRFEESTATUS = getfeestatus(Convert.ToString(dr["CRFEESTATUS"]));
                    // BSDATE has no DBNull check, so a NULL business date makes Convert.ToDateTime
                    // throw and aborts the whole read.
                    entity.BSDATE = Convert.ToDateTime(dr["BSDATE"]);
                    entity.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    entity.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    entity.BSSOURCE = Convert.ToString(dr["BSSOURCE"]);
                    entity.BSSOURCEDETAIL = Convert.ToString(dr["BSSOURCEDETAIL"]);
                    entity.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    entity.OP = Convert.ToString(dr["OP"]);
                    entity.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    entity.SALE = Convert.ToString(dr["SALE"]);
                    entity.CORPID = Convert.ToString(dr["CORPID"]);
                    entity.SALEDEPT = Convert.ToString(dr["SALEDEPT"]);
                    entity.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    entity.VESSEL = Convert.ToString(dr["VESSEL"]);
                    entity.VOYNO = Convert.ToString(dr["VOYNO"]);
                    // ETD is stored as a date-only string in yyyy-MM-dd form. A NULL leaves the
                    // property untouched instead of setting an empty string.
                    if (dr["ETD"] != DBNull.Value)
                        entity.ETD = Convert.ToDateTime(dr["ETD"]).ToString("yyyy-MM-dd");
                    entity.PORTLOADID = Convert.ToString(dr["PORTLOADID"]);
                    entity.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    entity.PORTDISCHARGEID = Convert.ToString(dr["PORTDISCHARGEID"]);
                    entity.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    entity.CNTRNO = Convert.ToString(dr["CNTRNO"]);
                    // The container counts from CNTR1 through CNTR10, plus OTCNTR and TEU, are
                    // assigned only when present, so NULL counts stay at the entity default rather
                    // than zero from Convert.
                    if (dr["CNTR1"] != DBNull.Value) entity.CNTR1 = Convert.ToInt32(dr["CNTR1"]);
                    if (dr["CNTR2"] != DBNull.Value) entity.CNTR2 = Convert.ToInt32(dr["CNTR2"]);
                    if (dr["CNTR3"] != DBNull.Value) entity.CNTR3 = Convert.ToInt32(dr["CNTR3"]);
                    if (dr["CNTR4"] != DBNull.Value) entity.CNTR4 = Convert.ToInt32(dr["CNTR4"]);
                    if (dr["CNTR5"] != DBNull.Value) entity.CNTR5 = Convert.ToInt32(dr["CNTR5"]);
                    if (dr["CNTR6"] != DBNull.Value) entity.CNTR6 = Convert.ToInt32(dr["CNTR6"]);
                    if (dr["CNTR7"] != DBNull.Value) entity.CNTR7 = Convert.ToInt32(dr["CNTR7"]);
                    if (dr["CNTR8"] != DBNull.Value) entity.CNTR8 = Convert.ToInt32(dr["CNTR8"]);
                    if (dr["CNTR9"] != DBNull.Value) entity.CNTR9 = Convert.ToInt32(dr["CNTR9"]);
                    if (dr["CNTR10"] != DBNull.Value) entity.CNTR10 = Convert.ToInt32(dr["CNTR10"]);
                    if (dr["OTCNTR"] != DBNull.Value) entity.OTCNTR = Convert.ToInt32(dr["OTCNTR"]);
                    if (dr["TEU"] != DBNull.Value) entity.TEU = Convert.ToInt32(dr["TEU"]);
                    entity.CNTRTOTAL = Convert.ToString(dr["CNTRTOTAL"]);
                    entity.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    entity.CONTRACTNO = Convert.ToString(dr["CONTRACTNO"]);
                    if (dr["KGS"] != DBNull.Value) entity.KGS = Convert.ToDecimal(dr["KGS"]);
                    entity.CUSTOMSER = Convert.ToString(dr["CUSTOMSER"]);
                    if (dr["PKGS"] != DBNull.Value) entity.PKGS = Convert.ToInt32(dr["PKGS"]);
                    if (dr["ISVOU"] != DBNull.Value) entity.ISVOU = Convert.ToBoolean(dr["ISVOU"]);
                    entity.VOUNO = Convert.ToString(dr["VOUNO"]);
                    entity.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    // In a C# regular string, "\\\\\\\\" is four backslash characters. A run of
                    // four backslashes is turned back into a newline, and then every ^ becomes an
                    // apostrophe.
                    entity.REMARK = Convert.ToString(dr["REMARK"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    entity.YARD = Convert.ToString(dr["YARD"]);
                    entity.BLTYPE = Convert.ToString(dr["BLTYPE"]);
                    if (dr["CBM"] != DBNull.Value) entity.CBM = Convert.ToDecimal(dr["CBM"]);
                    entity.CNTRSEALNO = Convert.ToString(dr["CNTRSEALNO"]);
                    entity.CARRIER = Convert.ToString(dr["CARRIER"]);
                    entity.TRUCKER = Convert.ToString(dr["TRUCKER"]);
                    if (dr["CUSTOMSNUM"] != DBNull.Value) entity.CUSTOMSNUM = Convert.ToInt32(dr["CUSTOMSNUM"]);
                    entity.NOPKGS = Convert.ToString(dr["NOPKGS"]);
                    // GROSSWEIGHT and MEASUREMENT are kept as strings. A NULL leaves them at the
                    // default instead of the empty string Convert.ToString would give.
                    if (dr["GROSSWEIGHT"] != DBNull.Value) entity.GROSSWEIGHT = Convert.ToString(dr["GROSSWEIGHT"]);
                    if (dr["MEASUREMENT"] != DBNull.Value) entity.MEASUREMENT = Convert.ToString(dr["MEASUREMENT"]);
                    entity.DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]);
                    entity.TOTALNO = Convert.ToString(dr["TOTALNO"]);
                    entity.TRANSNO = Convert.ToString(dr["TRANSNO"]);
                    entity.SHIPPERID = Convert.ToString(dr["SHIPPERID"]);
                    entity.CONSIGNEEID = Convert.ToString(dr["CONSIGNEEID"]);
                    entity.NOTIFYPARTYID = Convert.ToString(dr["NOTIFYPARTYID"]);
                    // The shipper, consignee and notify party texts are restored the same way as
                    // REMARK: four backslashes become a newline and ^ becomes an apostrophe.
                    entity.SHIPPER = Convert.ToString(dr["SHIPPER"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    entity.CONSIGNEE = Convert.ToString(dr["CONSIGNEE"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    entity.NOTIFYPARTY = Convert.ToString(dr["NOTIFYPARTY"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    entity.AGENTID = Convert.ToString(dr["AGENTID"]);
                    entity.AGENT = Convert.ToString(dr["AGENT"]);
                    // CLOSINGDATE keeps the time of day to the second, while ETA, ISSUEDATE and
                    // the other dates keep only the day.
                    if (dr["CLOSINGDATE"] != DBNull.Value) entity.CLOSINGDATE = Convert.ToDateTime(dr["CLOSINGDATE"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (dr["ETA"] != DBNull.Value) entity.ETA = Convert.ToDateTime(dr["ETA"]).ToString("yyyy-MM-dd");
                    entity.PLACERECEIPT = Convert.ToString(dr["PlACERECEIPT"]);
                    entity.PLACERECEIPTID = Convert.ToString(dr["PLACERECEIPTID"]);
                    entity.PLACEDELIVERYID = Convert.ToString(dr["PLACEDELIVERYID"]);
                    entity.PLACEDELIVERY = Convert.ToString(dr["PLACEDELIVERY"]);
                    entity.DESTINATIONID = Convert.ToString(dr["DESTINATIONID"]);
                    entity.DESTINATION = Convert.ToString(dr["DESTINATION"]);
                    entity.NOBILL = Convert.ToString(dr["NOBILL"]);
                    entity.ISSUETYPE = Convert.ToString(dr["ISSUETYPE"]);
                    if (dr["ISSUEDATE"] != DBNull.Value) entity.ISSUEDATE = Convert.ToDateTime(dr["ISSUEDATE"]).ToString("yyyy-MM-dd");
                    entity.ISSUEPLACE = Convert.ToString(dr["ISSUEPLACE"]);
                    entity.BLFRT = Convert.ToString(dr["BLFRT"]);
                    entity.PREPARDAT = Convert.ToString(dr["PREPARDAT"]);
                    entity.PAYABLEAT = Convert.ToString(dr["PAYABLEAT"]);
                    entity.SERVICE = Convert.ToString(dr["SERVICE"]);
                    entity.MARKS = Convert.ToString(dr["MARKS"]);
                    entity.LANE = Convert.ToString(dr["LANE"]);
                    entity.FORWARDER = Convert.ToString(dr["FORWARDER"]);
                    entity.INVNO = Convert.ToString(dr["INVNO"]);
                    entity.CARGOID = Convert.ToString(dr["CARGOID"]);
                    entity.DCLASS = Convert.ToString(dr["DCLASS"]);
                    entity.DUNNO = Convert.ToString(dr["DUNNO"]);
                    entity.REEFERF = Convert.ToString(dr["REEFERF"]);
                    entity.TEMPID = Convert.ToString(dr["TEMPID"]);
                    entity.TEMPSET = Convert.ToString(dr["TEMPSET"]);
                    entity.TEMPMAX = Convert.ToString(dr["TEMPMAX"]);
                    entity.TEMPMIN = Convert.ToString(dr["TEMPMIN"]);
                    entity.ORDTYPE = Convert.ToString(dr["ORDTYPE"]);
                    entity.ORDERNO = Convert.ToString(dr["ORDERNO"]);
                    entity.INSURANCEER = Convert.ToString(dr["INSURANCEER"]);
                    entity.INSURANCENO = Convert.ToString(dr["INSURANCENO"]);
                    if (dr["INAMOUT"] != DBNull.Value) entity.INAMOUT = Convert.ToDecimal(dr["INAMOUT"]);
                    // The status and service flags are each guarded against DBNull, unlike
                    // BSSTATUS and FEESTATUS above, so NULL flags leave the entity defaults.
                    if (dr["STATUS1"] != DBNull.Value) entity.STATUS1 = Convert.ToBoolean(dr["STATUS1"]);
                    if (dr["STATUS2"] != DBNull.Value) entity.STATUS2 = Convert.ToBoolean(dr["STATUS2"]);
                    if (dr["STATUS3"] != DBNull.Value) entity.STATUS3 = Convert.ToBoolean(dr["STATUS3"]);
                    if (dr["STATUS4"] != DBNull.Value) entity.STATUS4 = Convert.ToBoolean(dr["STATUS4"]);
                    if (dr["STATUS5"] != DBNull.Value) entity.STATUS5 = Convert.ToBoolean(dr["STATUS5"]);
                    if (dr["ISFUMIGATION"] != DBNull.Value) entity.ISFUMIGATION = Convert.ToBoolean(dr["ISFUMIGATION"]);
                    if (dr["ISSTORAGE"] != DBNull.Value) entity.ISSTORAGE = Convert.ToBoolean(dr["ISSTORAGE"]);
                    if (dr["ISLAND"] != DBNull.Value) entity.ISLAND = Convert.ToBoolean(dr["ISLAND"]);
                    if (dr["ISCUSTOMS"] != DBNull.Value) entity.ISCUSTOMS = Convert.ToBoolean(dr["ISCUSTOMS"]);
                    if (dr["ISINSPECTION"] != DBNull.Value) entity.ISINSPECTION = Convert.ToBoolean(dr["ISINSPECTION"]);
                    if (dr["ISBOOKING"] != DBNull.Value) entity.ISBOOKING = Convert.ToBoolean(dr["ISBOOKING"]);
                    if (dr["ISAGENT"] != DBNull.Value) entity.ISAGENT = Convert.ToBoolean(dr["ISAGENT"]);
                    if (dr["ISHBLNO"] != DBNull.Value) entity.ISHBLNO = Convert.ToBoolean(dr["ISHBLNO"]);
                    if (dr["SERVICE9"] != DBNull.Value) entity.SERVICE9 = Convert.ToBoolean(dr["SERVICE9"]);
                    if (dr["SERVICE10"] != DBNull.Value) entity.SERVICE10 = Convert.ToBoolean(dr["SERVICE10"]);
                    entity.DOC = Convert.ToString(dr["DOC"]);
                    entity.PACKINGTYPE = Convert.ToString(dr["PACKINGTYPE"]);
                    entity.WAREHOUSE = Convert.ToString(dr["WAREHOUSE"]);
                    if (dr["CLOSEDOCDATE"] != DBNull.Value) entity.CLOSEDOCDATE = Convert.ToDateTime(dr["CLOSEDOCDATE"]).ToString("yyyy-MM-dd HH:mm:ss");
                    entity.INTOPORTDATE = Convert.ToString(dr["INTOPORTDATE"]);
                    entity.MBLFRT = Convert.ToString(dr["MBLFRT"]);
                    entity.STLNAME = Convert.ToString(dr["STLNAME"]);
                    entity.STLDATE = Convert.ToString(dr["STLDATE"]);
                    entity.OPERATORCODE = Convert.ToString(dr["OPERATORCODE"]);
                    entity.OPERATOR = Convert.ToString(dr["OPERATOR"]);
                    entity.OPERATOREMAIL = Convert.ToString(dr["OPERATOREMAIL"]);
                    entity.OPERATORTEL = Convert.ToString(dr["OPERATORTEL"]);
                    entity.OPERATORFAX = Convert.ToString(dr["OPERATORFAX"]);
                    entity.FINANCIALSTAFFCODE = Convert.ToString(dr["FINANCIALSTAFFCODE"]);
                    entity.FINANCIALSTAFF = Convert.ToString(dr["FINANCIALSTAFF"]);
                    entity.FINANCIALSTAFFEMAIL = Convert.ToString(dr["FINANCIALSTAFFEMAIL"]);
                    entity.FINANCIALSTAFFTEL = Convert.ToString(dr["FINANCIALSTAFFTEL"]);
                    entity.FINANCIALSTAFFFAX = Convert.ToString(dr["FINANCIALSTAFFFAX"]);
                    entity.SOURCECODE = Convert.ToString(dr["SOURCECODE"]);
                    if (dr["ISCONTAINERSOC"] != DBNull.Value) entity.ISCONTAINERSOC = Convert.ToBoolean(dr["ISCONTAINERSOC"]);
                    entity.DPAGE = Convert.ToString(dr["DPAGE"]);
                    entity.DLABEL = Convert.ToString(dr["DLABEL"]);
                    entity.LINKMAN = Convert.ToString(dr["LINKMAN"]);
                    entity.VESSELID = Convert.ToString(dr["VESSELID"]);
                    entity.ISSUEPLACEID = Convert.ToString(dr["ISSUEPLACEID"]);
                    entity.HSCODE = Convert.ToString(dr["HSCODE"]);
                    entity.TRANSTATUS = Convert.ToString(dr["TRANSTATUS"]);
                    entity.EDIREMARK = Convert.ToString(dr["EDIREMARK"]);//中转备注
                    entity.SERVICECONTRACTNO = Convert.ToString(dr["SERVICECONTRACTNO"]);//警示资料
                    entity.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);//报关放行
                    if (dr["CUSTOMDATE"] != DBNull.Value) entity.CUSTOMDATE = Convert.ToDateTime(dr["CUSTOMDATE"]).ToString("yyyy-MM-dd");
                    entity.INSPECTIONNO = Convert.ToString(dr["INSPECTIONNO"]);//商检证号
                    if (dr["INSPECTIONDATE"] != DBNull.Value) entity.INSPECTIONDATE = Convert.ToDateTime(dr["INSPECTIONDATE"]).ToString("yyyy-MM-dd");//商检日期
                    entity.ENTERP = Convert.ToString(dr["ENTERP"]);//模式
                    entity.ENTERPID = Convert.ToString(dr["ENTERPID"]);//模式
                    if (dr["CLEARCUSTOMDATE"] != DBNull.Value) entity.CLEARCUSTOMDATE = Convert.ToDateTime(dr["CLEARCUSTOMDATE"]).ToString("yyyy-MM-dd");//报关日期
                    entity.TERMSDELIVERY = Convert.ToString(dr["TERMSDELIVERY"]);//运保条款
                    entity.INSPECTSERVICE = Convert.ToString(dr["INSPECTSERVICE"]);//检验类别
                    entity.TRADETERM = Convert.ToString(dr["TRADETERM"]);//贸易条款
                    entity.SHIPAGENCY = Convert.ToString(dr["SHIPAGENCY"]);
                    if (dr["ISMOREGOOD"]!=DBNull.Value) entity.ISMOREGOOD = Convert.ToBoolean(dr["ISMOREGOOD"]);
                    // FENPIAO is "1" only when BLTYPE equals the 拼箱主票 value exactly. Any other
                    // value, including empty or NULL, gives "0".
                    if (Convert.ToString(dr["BLTYPE"]) == "拼箱主票")//是否分票
                        entity.FENPIAO = "1";
                    else
                        entity.FENPIAO = "0";
                    entity.ISPRINTPR = Convert.ToString(dr["ISPRINTPR"]);
                    entitys.Add(entity);
                }
                // The reader is closed explicitly before the using block disposes it. Nothing
                // reads from it after the loop ends.
                dr.Close();
            }
            return entitys;
        }

        #endregion

        #region 费用状态转换为文本格式
        /// <summary>
        /// 费用状态转换为文本
        /// </summary>
        /// <param name="feestatusint">费用状态</param>
        /// <returns></returns>
        public static string getfeestatus(string feestatusint)
        {
            // This is the fallback result, so a string matching none of the cases below comes back
            // as an empty string.
            string strleixin = "";
            // Exact single-status strings are tested first. For example, "9:" alone gives 结算完毕,
            // and only mixed strings reach the substring checks further down.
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
                // SetData passes Convert.ToString output, which is never null, so an empty string
                // stands for no fees. A null argument passed from elsewhere would fail the
                // equality checks and throw at the first IndexOf call.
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
            // Any mix without 9:, 0: or 2:, such as "1:3:", falls through and returns the empty
            // string.
            return strleixin;
        }
        #endregion

        #region 统计总数
        /// <summary>
        /// 列表查询--统计总数
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public static List<MsOpSeaeSum> GetDataListSum(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {
           // The string returned for the "index" scope and this user is combined with the caller's
           // condition. When it is empty, the caller's condition is used unchanged.
           string strSearch = GetRangDAStr("index", userid, usercode, companyid);
           if (!string.IsNullOrEmpty(strSearch))
           {
               // The two parts are joined with a bare AND and no brackets. A caller condition
               // containing OR must bring its own parentheses, or the scope would apply to only
               // part of it.
               if (!string.IsNullOrEmpty(strCondition))
               {
                   strCondition = strCondition + " and " + strSearch;
               }
               else
               {
                   strCondition = strSearch;
               }
           }
            // The query returns one aggregate row with the record count aliased as NOBILL. By SQL
            // rules, when no rows match, the count is 0 but every SUM is NULL.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(B.BSNO) as NOBILL,");
            strSql.Append("sum(B.PKGS) as PKGS,sum(B.KGS) as KGS,sum(B.CBM) as CBM,sum(B.CNTR1) as CNTR1,sum(B.CNTR2) as CNTR2,sum(B.CNTR3) as CNTR3");
            strSql.Append(",sum(B.CNTR4) as CNTR4,sum(B.CNTR5) as CNTR5,sum(B.CNTR6) as CNTR6,sum(B.CNTR7) as CNTR7");
            strSql.Append(",sum(B.CNTR8) as CNTR8,sum(B.CNTR9) as CNTR9,sum(B.CNTR10) as CNTR10,sum(B.OTCNTR) as OTCNTR, sum(TEU) as TEU");
            strSql.Append(" from OP_SEAE B ");
            // With neither a caller condition nor a scope string there is no WHERE clause, and the
            // totals cover the whole OP_SEAE table.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // SetDataSum executes the aggregate SQL and produces the returned list. The sort
            // argument plays no part in building this query.
            return SetDataSum(strSql);
        }
        #endregion
        #region 统计总数 市场权限
        /// <summary>
        /// 列表查询--统计总数
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public static List<MsOpSeaeSum> GetSaleDataListSum(string strCondition, string usercode, string sort = null)
        {
            // This variant skips GetRangDAStr entirely. Rows are limited only by the B.SALE match
            // built below, together with the caller's condition.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(B.BSNO) as NOBILL,");
            strSql.Append("sum(B.PKGS) as PKGS,sum(B.KGS) as KGS,sum(B.CBM) as CBM,sum(B.CNTR1) as CNTR1,sum(B.CNTR2) as CNTR2,sum(B.CNTR3) as CNTR3");
            strSql.Append(",sum(B.CNTR4) as CNTR4,sum(B.CNTR5) as CNTR5,sum(B.CNTR6) as CNTR6,sum(B.CNTR7) as CNTR7");
            strSql.Append(",sum(B.CNTR8) as CNTR8,sum(B.CNTR9) as CNTR9,sum(B.CNTR10) as CNTR10,sum(B.OTCNTR) as OTCNTR, sum(TEU) as TEU");
            strSql.Append(" from OP_SEAE B ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Single quotes in the sale code are doubled so the literal stays closed, so ab'c
                // becomes 'ab''c'. A null usercode becomes '' and only matches rows whose SALE is
                // an empty string.
                strSql.Append(" where  B.SALE='" + (usercode ?? "").Replace("'", "''") + "' AND " + strCondition);
            }
            else
            {
                // Without a caller condition, the totals cover every OP_SEAE row whose SALE equals
                // the given code.
                strSql.Append(" where  B.SALE='" + (usercode ?? "").Replace("'", "''") + "'");
            }
            // The same aggregate columns as in GetDataListSum go to SetDataSum, so both methods
            // return totals in the same shape.
            return SetDataSum(strSql);
        }
        #endregion
        #endregion
    }
}
