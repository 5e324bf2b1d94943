/*
 * Reads and writes air-freight rate plans, rate detail rows and air bill records through the
 * Enterprise Library DatabaseFactory. Most reads build SQL text by appending fragments. Each list
 * method takes a caller-built WHERE fragment and an optional sort key, adds a default ORDER BY
 * when the sort resolves to nothing, and passes the text to a private reader method. That method
 * maps each row onto a model with Convert.ToString, so NULL columns usually arrive as empty
 * strings. Other members generate a running number from a code_rule row, count records, build a
 * visibility filter written against table alias B, and import rate rows from a DataTable by
 * inserting or updating OpAirn_Freight_Detail one row per transaction. The class holds no fields,
 * so calls share nothing except the database itself.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Models.MsOpAirn;
using CalbeRo.MvcShipping.Models.MsOpAireBill;
using HcUtility.Comm;
using System.Web;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.TruckMng.Comm.Cookie;

namespace CalbeRo.MvcShipping.DAL.MsOpAirnDAL
{
    /// <summary>
    /// Only static members, with no instance or static state, so methods can be called in any
    /// order. Queries use the default database returned by DatabaseFactory.CreateDatabase, except
    /// getCodeRule, which goes through the T_ALL_DA helper.
    /// </summary>
    public class MsOpAirn_FreightDAL
    {
        /// <summary>
        /// 获取运价列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<MsOpAirn_FreightPLANmb> GetDataList(string strCondition, string sort = null)
        {
            // Builds the plan-level query over OpAirn_FreightPLAN. strCondition is pasted after
            // WHERE unchanged, so it must be a complete SQL predicate written against the plan
            // table's own column names. A null or empty condition returns every plan.
            StringBuilder strSql = new StringBuilder();
            // TimeMark is converted to bigint in SQL and selected as TimeMarkref, which is the
            // name SetData reads back with Convert.ToDecimal; renaming either side breaks the
            // mapping.
            strSql.Append("select GID,convert(bigint ,TimeMark) as TimeMarkref");
            strSql.Append(",DESCRIPTION,CUSTCODE,CUSTOMERNAME,AREA,BLTYPE");
            // The three date columns go through dbo.trimtime but keep their original names, so
            // SetData receives whatever that function returns, turned into text by
            // Convert.ToString.
            strSql.Append(",dbo.trimtime(STARTDATE) STARTDATE,dbo.trimtime(ENDDATE) ENDDATE");
            strSql.Append(",dbo.trimtime(ENTERDATE) ENTERDATE,ENTEROPERATOR,INUSE");
            strSql.Append(" from OpAirn_FreightPLAN");
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            else
            {
            }

            // DatasetSort.Getsortstring turns the caller's sort key into an ORDER BY body. When it
            // yields null or empty, the fixed default below is used instead, so the query always
            // has an ORDER BY clause.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!String.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // DESC binds only to the column directly before it, so this orders by STARTDATE
                // ascending and then CUSTCODE descending.
                strSql.Append(" order by STARTDATE,CUSTCODE desc");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static MsOpAirn_FreightPLANmb GetData(string condition)
        {
            // Passes an empty sort, so the order depends on what Getsortstring returns for an
            // empty key, with the STARTDATE/CUSTCODE default used when that is empty. Only the
            // first row of the resulting list is kept, so a condition matching several plans
            // silently returns the first in that order.
            string sort = "";
            List<MsOpAirn_FreightPLANmb> data = GetDataList(condition, sort);
            // No match yields a new, unpopulated model rather than null. Callers detect "not
            // found" by an empty field such as GID, not by a null check.
            if (data.Count > 0) { return data[0]; }
            else return new MsOpAirn_FreightPLANmb();
        }

        private static List<MsOpAirn_FreightPLANmb> SetData(StringBuilder strSql)
        {
            // Runs the prepared text once and maps every row in reader order. An empty result set
            // gives an empty list, never null.
            var list = new List<MsOpAirn_FreightPLANmb>();
            //创建Database对象
            Database dbase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    // Convert.ToString returns an empty string for DBNull, so nullable text
                    // columns never produce null properties. TimeMarkref goes through
                    // Convert.ToDecimal instead, which throws InvalidCastException if the value
                    // comes back as DBNull.
                    var arr = new MsOpAirn_FreightPLANmb
                    {
                        GID = Convert.ToString(reader["GID"]),
                        DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]),
                        CUSTCODE = Convert.ToString(reader["CUSTCODE"]),
                        CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]),
                        AREA = Convert.ToString(reader["AREA"]),
                        BLTYPE = Convert.ToString(reader["BLTYPE"]),
                        STARTDATE = Convert.ToString(reader["STARTDATE"]),
                        ENDDATE = Convert.ToString(reader["ENDDATE"]),
                        ENTERDATE = Convert.ToString(reader["ENTERDATE"]),
                        ENTEROPERATOR = Convert.ToString(reader["ENTEROPERATOR"]),
                        INUSE = Convert.ToString(reader["INUSE"]),
                    
                        TimeMark = Convert.ToDecimal(reader["TimeMarkref"])
                    };
                    list.Add(arr);
                }
                // The explicit Close runs before the using block disposes the reader; either one
                // alone releases it.
                reader.Close();
            }
            return list;
        }
        public static List<MsOpAirn_Freight_Detailmb> GetBodyList(string strCondition, string sort = null)
        {
            // Selects detail rows joined to the load port, the discharge port, the owning plan and
            // the cargo name. Every join is LEFT, so a detail row is returned even when a port,
            // plan or cargo reference matches nothing; the joined columns then come back as NULL.
            StringBuilder strSql = new StringBuilder();
            // CARGO_CODE and the two _REF columns are concatenated in SQL. For example, port id
            // AAA with Chinese name X becomes 'AAA-X', and cargo CODENAME 01 with CNNAME Rice
            // becomes '01_Rice'. Under SQL Server's default null handling, a missing joined row
            // makes the whole concatenation NULL, which SetBody turns into an empty string.
            strSql.Append("select D.*,CN.CODENAME+'_'+CN.CNNAME CARGO_CODE,CN.CNNAME CARGO_NAME,P.CUSTCODE,P1.PORTID+'-'+P1.PORTCNAME PORTLOADID_REF,P2.PORTID+'-'+P2.PORTCNAME PORTDISCHARGEID_REF");
            strSql.Append(",P1.PORTCNAME PORTCNAME1,P2.PORTCNAME PORTCNAME2");
            strSql.Append(" from OpAirn_Freight_Detail D  ");
            strSql.Append(" left join code_air_port P1 on P1.PORTID=D.PORTLOADID ");
            strSql.Append(" left join code_air_port P2 on P2.PORTID=D.PORTDISCHARGEID ");
            strSql.Append(" left join OpAirn_FreightPLAN P on P.GID=D.PLAN_GID ");
            strSql.Append(" left join Import_Cargoname cn on cn.GID=D.CARGOGID ");
            // The condition may refer to any alias in the FROM clause (D, P1, P2, P, cn). As in
            // GetDataList, it is appended without change.
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            else
            {
            }

            string sortstr = DatasetSort.Getsortstring(sort);
            if (!String.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // The default order uses the same columns as the plan list, with CUSTCODE taken
                // from the joined plan alias P.
                strSql.Append(" order by STARTDATE,CUSTCODE desc");
            }

            return SetBody(strSql);
        }
        private static List<MsOpAirn_Freight_Detailmb> SetBody(StringBuilder strSql)
        {
            // Maps each joined detail row into MsOpAirn_Freight_Detailmb. The reader indexer
            // throws if any column named below is missing from the result set, so the select in
            // GetBodyList, including the D.* columns, must supply all of them.
            var list = new List<MsOpAirn_Freight_Detailmb>();
            //创建Database对象
            Database dbase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    // D_INFO is assembled as load port name, discharge port name, cargo name, then
                    // CUSTCODE and VESSEL with no separator between them, then CARGO_CODE in
                    // parentheses. For example, PORTCNAME1 A, PORTCNAME2 B, CARGO_NAME Rice,
                    // CUSTCODE K1, VESSEL V9 and CARGO_CODE 01_Rice give
                    // 'A-B-Rice-K1V9-(01_Rice)'. Empty parts keep their hyphens, so a row with no
                    // joins gives '---()'.
                    var arr = new MsOpAirn_Freight_Detailmb
                    {
                        GID = Convert.ToString(reader["GID"]),
                        DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]),
                        PLAN_GID = Convert.ToString(reader["PLAN_GID"]),
                        CARGOGID = Convert.ToString(reader["CARGOGID"]),
                        CARGO_CODE = Convert.ToString(reader["CARGO_CODE"]),
                        CARGO_NAME = Convert.ToString(reader["CARGO_NAME"]),
                        MINFEE = Convert.ToString(reader["MINFEE"]),
                        MINWEIGHT = Convert.ToString(reader["MINWEIGHT"]),
                        W_5 = Convert.ToString(reader["W_5"]),
                        W_10 = Convert.ToString(reader["W_10"]),
                        W_N = Convert.ToString(reader["W_N"]),
                        W_45 = Convert.ToString(reader["W_45"]),
                        W_100 = Convert.ToString(reader["W_100"]),
                        W_300 = Convert.ToString(reader["W_300"]),
                        W_500 = Convert.ToString(reader["W_500"]),
                        W_1000 = Convert.ToString(reader["W_1000"]),
                        REMARK = Convert.ToString(reader["REMARK"]),
                        REMARK_2 = Convert.ToString(reader["REMARK_2"]),
                        REMARK_3 = Convert.ToString(reader["REMARK_3"]),
                        PORTLOADID = Convert.ToString(reader["PORTLOADID"]),
                        PORTDISCHARGEID = Convert.ToString(reader["PORTDISCHARGEID"]),
                        VESSEL = Convert.ToString(reader["VESSEL"]),
                        PORTLOADID_REF = Convert.ToString(reader["PORTLOADID_REF"]),
                        PORTDISCHARGEID_REF = Convert.ToString(reader["PORTDISCHARGEID_REF"]),
                        D_INFO = Convert.ToString(reader["PORTCNAME1"]) + "-" + Convert.ToString(reader["PORTCNAME2"]) + "-" + Convert.ToString(reader["CARGO_NAME"]) + "-" + Convert.ToString(reader["CUSTCODE"]) + Convert.ToString(reader["VESSEL"]) + "-(" + Convert.ToString(reader["CARGO_CODE"]) + ")"
                    };
                    list.Add(arr);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 删除提单数据
        /// </summary>
        public static DBResult DeleteDetail(string bsno)
        {
            // Removes every op_aire_bill row whose BSNO equals bsno, inside a transaction on a
            // dedicated connection. Zero matching rows still counts as success, because only an
            // exception produces a failure result.
            var result = new DBResult();
            //创建Database对象
            Database dbase = DatabaseFactory.CreateDatabase();
            using (DbConnection dbconn = dbase.CreateConnection())
            {
                dbconn.Open();
                DbTransaction dbTrans = dbconn.BeginTransaction();
                var strCmd = "";
                try
                {
                    strCmd = "delete from op_aire_bill where BSNO=@BSNO";
                    DbCommand insertCommand = dbase.GetSqlStringCommand(strCmd);
                    dbase.AddInParameter(insertCommand, "BSNO", DbType.String, bsno);
                    // Passing dbTrans runs the delete on the transaction's connection, so the
                    // Commit and Rollback below govern it.
                    dbase.ExecuteNonQuery(insertCommand, dbTrans);

                    dbTrans.Commit();
                }
                catch (Exception)
                {
                    // Any exception rolls back and returns a failure result with a fixed message.
                    // The exception detail is discarded, so callers only see Success false and
                    // that message.
                    dbTrans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // The success fields are set only after the using block has disposed the connection,
            // and this point is reached only when Commit returned normally.
            result.Success = true;
            result.Message = "操作成功";
            return result;

        }
        public static string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE, string strUserID, string strCompanyID)
        {
            // Produces the next running number for column strfield of op_airn from the code_rule
            // row named strRULENAME with RULETYPE 1. Any ETD text containing 0001 anywhere is
            // cleared first, which makes the 业务日期 branch return an empty string. A missing rule, a
            // disabled rule or a missing required date also returns an empty string, so an empty
            // result means no number was generated.
            if (strETD.Trim().IndexOf("0001") > -1)
            {
                strETD = "";
            }
            string strDataFormart1 = "";
            string strDataFormart2 = "";
            string strCompany = "";
            string strcompanyBook = "";
            string strDept = "";
            string strMaxNO = "";
            int RuleNoLength = 0;
            int RuleValue = 0;
            string strNO = "";
            CalbeRo.EntityDA.T_ALL_DA t_all = new CalbeRo.EntityDA.T_ALL_DA();
            // The rule name has its single quotes doubled before it is placed inside the literal.
            // Only the first returned row is used below; further rows with the same name are
            // ignored.
            DataSet ds = t_all.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=1");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Flags are compared with the text "True", which is the form a bit value takes
                    // through ToString. Any other value, including NULL, counts as off.
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // RULEDATE chooses the date behind the period part: 业务日期 uses strETD, 会计期间
                        // uses strACCDATE, and 自然月份 uses the database server's getdate(). Any
                        // other RULEDATE value leaves the period part empty but still produces a
                        // number.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (strETD.Trim() == "") { return ""; }
                            // Convert.ToDateTime throws FormatException for text it cannot parse,
                            // and nothing in this method catches it.
                            DateTime dt = Convert.ToDateTime(strETD.Trim());
                            // With ISCLEAREDINEARLY True, the period includes the month, so the
                            // prefix and therefore the numbering change every month; otherwise
                            // only the year appears. RULEYEAR 4 gives yyyy and 2 gives yy, and any
                            // other RULEYEAR leaves the period empty. yyyy plus month is six
                            // characters, while yy alone is two.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDataFormart1= dt.ToString("yyyy")+dt.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDataFormart1 = dt.ToString("yy") + dt.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDataFormart1 = dt.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDataFormart1 = dt.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (strACCDATE.Trim() == "") { return ""; }
                            // strACCDATE is expected to carry only a year and a month. Appending
                            // -01 turns it into the first day of that month, which the year/month
                            // formatting below then reads.
                            DateTime dt = Convert.ToDateTime(strACCDATE.Trim()+"-01");
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDataFormart1 = dt.ToString("yyyy") + dt.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDataFormart1 = dt.ToString("yy") + dt.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDataFormart1 = dt.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDataFormart1 = dt.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The period date comes from the database server's clock, fetched
                            // through GetStrSQL, not from the web server's clock.
                            DateTime dt = Convert.ToDateTime(t_all.GetStrSQL("fwqdate","select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDataFormart1 = dt.ToString("yyyy") + dt.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDataFormart1 = dt.ToString("yy") + dt.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDataFormart1 = dt.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDataFormart1 = dt.ToString("yy");
                                }
                            }
                        }

                        // Both the company code and the department code are found through the
                        // first user_company row for strUserID. The department lookup matches
                        // sys_dept.LINKID against that company id.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            strCompany = t_all.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");
                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDept = t_all.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");
                        }
                        // RULECONTENT is the template. Its 《COMPANY》 and 《DEPT》 markers are
                        // replaced by the codes found above, or by empty strings when the matching
                        // flag is off.
                        strDataFormart2 = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strDataFormart2 = strDataFormart2.Replace("《COMPANY》",strCompany);
                        strDataFormart2 = strDataFormart2.Replace("《DEPT》", strDept);
                        // RULENOLENGTH must hold a plain integer, otherwise int.Parse throws. It
                        // sets the minimum width of the sequence digits appended at the end.
                        RuleNoLength = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        // The final prefix is the BANKSHEAD of strCompanyID, then the substituted
                        // template, then the period. For example, BANKSHEAD S, template AE and a
                        // four-character period pppp give 'SAEpppp'.
                        strNO = strDataFormart2 + strDataFormart1;
                        strcompanyBook = t_all.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        strNO = strcompanyBook + strNO;
                        // The highest existing value with this prefix is found with LIKE prefix%
                        // and descending text order. Text order agrees with numeric order only
                        // while every stored number with the prefix has the same padded width.
                        strMaxNO = t_all.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_airn] where " + strfield + " like '" + strNO.Trim() + "%' order by " + strfield + " DESC");
                        if (strMaxNO == "")
                        {
                            // No existing number with this prefix starts the sequence at 1, which
                            // is then padded below.
                            strMaxNO ="1";
                        }
                        else
                        {
                            // Every occurrence of the prefix is removed and the remainder parsed.
                            // For example, stored 'SAEpppp0012' with prefix 'SAEpppp' leaves
                            // '0012', which parses to 12 and becomes 13. A remainder that is not a
                            // plain integer makes int.Parse throw.
                            strMaxNO = strMaxNO.Replace(strNO.Trim(), "");
                            RuleValue = int.Parse(strMaxNO.Trim());
                            RuleValue = RuleValue + 1;
                            strMaxNO = RuleValue.ToString();
                        }
                        // Left-pads with zeros up to RuleNoLength: with a length of 4, '13'
                        // becomes '0013'. A number already at or beyond that width is left
                        // unchanged, so 9999 is followed by 10000 without truncation.
                        for (int i = RuleNoLength - strMaxNO.Length; i >= 1; i--)
                        {
                            strMaxNO = "0" + strMaxNO;
                        }
                        strNO = strNO + strMaxNO;
                        return strNO;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 搜索得到记录条数
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static int GetRdCount(string strCondition)
        {
            // Counts op_airn rows matching strCondition, reading with the NOLOCK hint. Unlike the
            // list builders, a null condition throws at Trim. An empty or blank condition counts
            // every row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(BSNO) AS CT from op_airn (NOLOCK) ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            int iCount = 0;
            //创建Database对象
            Database dbase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    // COUNT returns exactly one row, so this runs once; no matches give 0.
                    iCount = Convert.ToInt32(reader["CT"]);
                }
                reader.Close();
            }
            return iCount;
        }

        public static Boolean GetFeeCount(string BSNO)
        {
            // Reports whether ch_fee holds at least one row for BSNO. The key is bound as a
            // parameter, and a count of 0 leaves the result false.
            Boolean bShow = false;

            StringBuilder strSql = new StringBuilder();
            strSql.Append("Select count(*) as count ");
            strSql.Append(" from ch_fee ");
            strSql.Append(" where BSNO=@BSNO");

            //创建Database对象
            Database dbase = DatabaseFactory.CreateDatabase();
            DbCommand cmd = dbase.GetSqlStringCommand(strSql.ToString());
            dbase.AddInParameter(cmd, "BSNO", DbType.String, BSNO);
            using (IDataReader reader = dbase.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    int rowcount = Convert.ToInt32(reader["count"]);
                    if (rowcount > 0)
                    {
                        bShow = true;
                    }

                }
                reader.Close();
            }

            return bShow;

        }
        public static List<MsOpAireBill> GetBillList(string strCondition, string sort = null)
        {
            // Reads air bill rows from op_aire_bill using a caller-supplied predicate on that
            // table's columns. Every column SetBillData reads by name has to appear in this select
            // list, or the reader indexer throws.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT AS_ID,BSNO,MBLNO,HBLNO,TEMPLATE,BILLTYPE,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,");
            strSql.Append("ISSUEBY,ISSUEDATE,ISSUEPLACE,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,KGS,CBM,INPUTBY,UNIT");
            strSql.Append(",AIRLINES,IATANO,ACCOUNTCODE,ACCOUNTINFO,HANDINGINFO,CURR,BLFRT,");
            strSql.Append("OTFRT,TRANSTATEMENT,CUSTOMSTATEMENT,INAMOUNT,CLASS,FEEKGS,PRICE,");
            strSql.Append("TTLFREIGHT,TOTALAMOUNT,OTFEE,PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,");
            strSql.Append("PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL,GOODSNAME,ISSUEBY,ISSUEDATE,ISSUEPLACE");
            strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
            strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
            strSql.Append(" from op_aire_bill ");
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string sortstr = DatasetSort.Getsortstring(sort);
            if (!String.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // Default order is MBLNO ascending, then HBLNO descending.
                strSql.Append(" order by MBLNO,HBLNO desc");
            }

            return SetBillData(strSql);
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static MsOpAireBill GetBillData(string condition)
        {
            // Keeps its own copy of the bill column list and adds no ORDER BY. When several rows
            // match, which one becomes data[0] depends on the database. An unmatched condition
            // returns a new empty MsOpAireBill, never null. This column list has to stay in step
            // with the one in GetBillList because both feed SetBillData.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT AS_ID,BSNO,MBLNO,HBLNO,TEMPLATE,BILLTYPE,SHIPPERID,");
            strSql.Append("CONSIGNEEID,NOTIFYPARTYID,SHIPPER,CONSIGNEE,NOTIFYPARTY,AGENTID,AGENT,VESSEL,ETD,ETA,");
            strSql.Append("PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,");
            strSql.Append("ISSUEBY,ISSUEDATE,ISSUEPLACE,MARKS,[DESCRIPTION],GOODSNAME,PKGS,KINDPKGS,KGS,CBM,INPUTBY,UNIT");
            strSql.Append(",AIRLINES,IATANO,ACCOUNTCODE,ACCOUNTINFO,HANDINGINFO,CURR,BLFRT,");
            strSql.Append("OTFRT,TRANSTATEMENT,CUSTOMSTATEMENT,INAMOUNT,CLASS,FEEKGS,PRICE,");
            strSql.Append("TTLFREIGHT,TOTALAMOUNT,OTFEE,PFREIGHT,CFREIGHT,PSTATEMENT,CSTATEMENT,");
            strSql.Append("PTAX,CTAX,POTFREIGHT,COTFREIGHT,PCARRIEROT,CCARRIEROT,PTOTAL,CTOTAL,ISSUEBY,ISSUEDATE,ISSUEPLACE");
            strSql.Append(",OTFEE1,OTFEE1AMOUNT,OTFEE2,OTFEE2AMOUNT,OTFEE3,OTFEE3AMOUNT,OTFEE4,OTFEE4AMOUNT,OTFEE5,OTFEE5AMOUNT");
            strSql.Append(",OTFEE6,OTFEE6AMOUNT,OTFEE7,OTFEE7AMOUNT,OTFEE8,OTFEE8AMOUNT");
            strSql.Append(" from op_aire_bill ");
            if (!String.IsNullOrEmpty(condition))
            {
                strSql.Append(" where  " + condition);
            }
            List<MsOpAireBill> data = SetBillData(strSql);
            if (data.Count > 0) { return data[0]; }
            else return new MsOpAireBill();
        }
        private static List<MsOpAireBill> SetBillData(StringBuilder strSql)
        {
            // Maps each bill row into MsOpAireBill and returns them in reader order; an empty
            // result gives an empty list.
            var list = new List<MsOpAireBill>();
            //创建Database对象
            Database dbase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    // Columns read with plain Convert.ToString become empty strings when NULL.
                    // ETD, ETA, KGS, PKGS, CBM, FEEKGS, PRICE, TTLFREIGHT, TOTALAMOUNT and the
                    // OTFEEnAMOUNT columns become null instead, so callers can tell a missing
                    // number or date from an empty text. ETD and ETA are reformatted as
                    // yyyy-MM-dd, which drops any time of day. ISSUEDATE keeps whatever text
                    // Convert.ToString gives the stored value.
                    var arr = new MsOpAireBill
                    {
                        AS_ID = Convert.ToString(reader["AS_ID"]),
                        BSNO = Convert.ToString(reader["BSNO"]),
                        MBLNO = Convert.ToString(reader["MBLNO"]),
                        HBLNO = Convert.ToString(reader["HBLNO"]),
                        TEMPLATE = Convert.ToString(reader["TEMPLATE"]),
                        BILLTYPE = Convert.ToString(reader["BILLTYPE"]),
                        INPUTBY = Convert.ToString(reader["INPUTBY"]),
                        VESSEL = Convert.ToString(reader["VESSEL"])
                       ,
                        ETD = (reader["ETD"] == DBNull.Value) ? null : (Convert.ToDateTime(reader["ETD"]).ToString("yyyy-MM-dd")),
                        PORTLOADID = Convert.ToString(reader["PORTLOADID"]),
                        PORTLOAD = Convert.ToString(reader["PORTLOAD"]),
                        PORTDISCHARGEID = Convert.ToString(reader["PORTDISCHARGEID"]),
                        PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]),
                        GOODSNAME = Convert.ToString(reader["GOODSNAME"]),
                        KGS = (reader["KGS"] == DBNull.Value) ? null : Convert.ToString(reader["KGS"]),
                        PKGS = (reader["PKGS"] == DBNull.Value) ? null : Convert.ToString(reader["PKGS"]),
                        CBM = (reader["CBM"] == DBNull.Value) ? null : Convert.ToString(reader["CBM"]),
                        KINDPKGS = Convert.ToString(reader["KINDPKGS"]),
                        UNIT = Convert.ToString(reader["UNIT"]),
                        DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]),
                        SHIPPERID = Convert.ToString(reader["SHIPPERID"]),
                        CONSIGNEEID = Convert.ToString(reader["CONSIGNEEID"]),
                        NOTIFYPARTYID = Convert.ToString(reader["NOTIFYPARTYID"]),
                        SHIPPER = Convert.ToString(reader["SHIPPER"]),
                        CONSIGNEE = Convert.ToString(reader["CONSIGNEE"]),

                        NOTIFYPARTY = Convert.ToString(reader["NOTIFYPARTY"]),
                        AGENTID = Convert.ToString(reader["AGENTID"]),
                        AGENT = Convert.ToString(reader["AGENT"]),
                        ETA = (reader["ETA"] == DBNull.Value) ? null : (Convert.ToDateTime(reader["ETA"]).ToString("yyyy-MM-dd")),                       
                        BLFRT = Convert.ToString(reader["BLFRT"]),
                        MARKS = Convert.ToString(reader["MARKS"]),
                        #region

                        AIRLINES=Convert.ToString(reader["AIRLINES"]),
                        IATANO=Convert.ToString(reader["IATANO"]),
                        ACCOUNTCODE=Convert.ToString(reader["ACCOUNTCODE"]),
                        ACCOUNTINFO = Convert.ToString(reader["ACCOUNTINFO"]),
                        HANDINGINFO = Convert.ToString(reader["HANDINGINFO"]),
                        CURR = Convert.ToString(reader["CURR"]),
                        OTFRT = Convert.ToString(reader["OTFRT"]),
                        TRANSTATEMENT = Convert.ToString(reader["TRANSTATEMENT"]),
                        CUSTOMSTATEMENT = Convert.ToString(reader["CUSTOMSTATEMENT"]),
                        INAMOUNT = Convert.ToString(reader["INAMOUNT"]),
                        CLASS = Convert.ToString(reader["CLASS"]),
                        FEEKGS = (reader["FEEKGS"] == DBNull.Value) ? null : Convert.ToString(reader["FEEKGS"]),
                        PRICE = (reader["PRICE"] == DBNull.Value) ? null : Convert.ToString(reader["PRICE"]),
                        TTLFREIGHT = (reader["TTLFREIGHT"] == DBNull.Value) ? null : Convert.ToString(reader["TTLFREIGHT"]),
                        TOTALAMOUNT = (reader["TOTALAMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["TOTALAMOUNT"]),
                        OTFEE = Convert.ToString(reader["OTFEE"]),
                        PFREIGHT = Convert.ToString(reader["PFREIGHT"]),
                        CFREIGHT = Convert.ToString(reader["CFREIGHT"]),
                        PSTATEMENT = Convert.ToString(reader["PSTATEMENT"]),
                        CSTATEMENT = Convert.ToString(reader["CSTATEMENT"]),
                        PTAX = Convert.ToString(reader["PTAX"]),
                        CTAX = Convert.ToString(reader["CTAX"]),
                        POTFREIGHT = Convert.ToString(reader["POTFREIGHT"]),
                        COTFREIGHT = Convert.ToString(reader["COTFREIGHT"]),
                        PCARRIEROT = Convert.ToString(reader["PCARRIEROT"]),
                        CCARRIEROT = Convert.ToString(reader["CCARRIEROT"]),
                        PTOTAL = Convert.ToString(reader["PTOTAL"]),
                        CTOTAL = Convert.ToString(reader["CTOTAL"]),
                        

                        OTFEE1 = Convert.ToString(reader["OTFEE1"]),
                        OTFEE1AMOUNT = (reader["OTFEE1AMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["OTFEE1AMOUNT"]),
                        OTFEE2 = Convert.ToString(reader["OTFEE2"]),
                        OTFEE2AMOUNT = (reader["OTFEE2AMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["OTFEE2AMOUNT"]) ,
                        OTFEE3 = Convert.ToString(reader["OTFEE3"]),
                        OTFEE3AMOUNT = (reader["OTFEE3AMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["OTFEE3AMOUNT"]),
                        OTFEE4 = Convert.ToString(reader["OTFEE4"]),
                        OTFEE4AMOUNT = (reader["OTFEE4AMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["OTFEE4AMOUNT"]),
                        OTFEE5 = Convert.ToString(reader["OTFEE5"]),
                        OTFEE5AMOUNT = (reader["OTFEE5AMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["OTFEE5AMOUNT"]),
                        OTFEE6 = Convert.ToString(reader["OTFEE6"]),
                        OTFEE6AMOUNT = (reader["OTFEE6AMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["OTFEE6AMOUNT"]),
                        OTFEE7 = Convert.ToString(reader["OTFEE7"]),
                        OTFEE7AMOUNT = (reader["OTFEE7AMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["OTFEE7AMOUNT"]),
                        OTFEE8 = Convert.ToString(reader["OTFEE8"]),
                        OTFEE8AMOUNT = (reader["OTFEE8AMOUNT"] == DBNull.Value) ? null : Convert.ToString(reader["OTFEE8AMOUNT"]), 
                        ISSUEBY = Convert.ToString(reader["ISSUEBY"]),
                        ISSUEDATE = Convert.ToString(reader["ISSUEDATE"]),
                        ISSUEPLACE = Convert.ToString(reader["ISSUEPLACE"])
                        

                        #endregion
                    };
                    list.Add(arr);
                }
                reader.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取权限数据表达式
        /// </summary>
        /// <param name="tb">页面类型</param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Builds a WHERE fragment that limits business rows to what userid may see on the
            // modOpAirnList page. The fragment refers to table alias B, so the caller's query must
            // alias its table B. The ranges start at "4", so a user with no authority row sees
            // nothing.
            string rstr = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modOpAirnList' and USERID=@USERID and ISDELETE=0");
            string visiblerange = "4";
            string operaterange = "4";
            Database dbase = DatabaseFactory.CreateDatabase();
            DbCommand cmd = dbase.GetSqlStringCommand(strSql.ToString());
            dbase.AddInParameter(cmd, "USERID", DbType.String, userid);
            using (IDataReader reader = dbase.ExecuteReader(cmd))
            {
                // Only the first authority row is used; break leaves the loop after it.
                while (reader.Read())
                {
                    visiblerange = Convert.ToString(reader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            if (visiblerange == "4")
            {
                // Range "4" yields 1=2, a predicate that is never true, so the filtered list is
                // empty.
                rstr = "1=2";
            }
            else if (visiblerange == "3")
            {
                // Range "3" limits rows to those where the user's name is OP or SALE. Quotes in
                // username are doubled, and a null username is treated as empty.
                rstr = " (B.OP='" + (username ?? "").Replace("'", "''") + "' OR B.SALE='" + (username ?? "").Replace("'", "''") + "' )";
            }
            else if (visiblerange == "2")
            {

                // Range "2" on the index page widens to every user in the given company who shares
                // this user's department name. On any other page it uses the same company filter
                // as range "1".
                if (tb == "index")
                {
                    CalbeRo.EntityDA.RangeDA ra = new CalbeRo.EntityDA.RangeDA();
                    string str_DeptName = ra.GetDEPTNAME(userid);
                    StringBuilder strSqlSH = new StringBuilder();
                    strSqlSH.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");

                    Database dbaseDS = DatabaseFactory.CreateDatabase();
                    DbCommand cmdDS = dbaseDS.GetSqlStringCommand(strSqlSH.ToString());
                    dbaseDS.AddInParameter(cmdDS, "COMPANYID", DbType.String, companyid);
                    dbaseDS.AddInParameter(cmdDS, "DEPTNAME", DbType.String, str_DeptName);
                    using (IDataReader readerDS = dbaseDS.ExecuteReader(cmdDS))
                    {
                        rstr = "";
                        while (readerDS.Read())
                        {
                            if (rstr == "")
                            {
                                // The first SHOWNAME opens the parenthesis, and each later one
                                // adds another OP/SALE pair joined with or.
                                rstr = " (B.OP='" + Convert.ToString(readerDS["SHOWNAME"]).Replace("'", "''") + "' OR B.SALE='" + Convert.ToString(readerDS["SHOWNAME"]).Replace("'", "''") + "' ";
                            }
                            else
                            {
                                rstr = rstr + " or B.OP='" + Convert.ToString(readerDS["SHOWNAME"]).Replace("'", "''") + "' OR B.SALE='" + Convert.ToString(readerDS["SHOWNAME"]).Replace("'", "''") + "' ";
                            }
                        }
                        // The group is closed with one parenthesis. For users A and B the result
                        // is " (B.OP='A' OR B.SALE='A'  or B.OP='B' OR B.SALE='B' )". No matching
                        // users gives 1=2.
                        rstr = rstr == "" ? "1=2" : rstr + ")";
                        readerDS.Close();
                    }
                }
                else
                {
                    rstr = " UPPER(B.Corpid)='" + (companyid ?? "").Replace("'", "''") + "'";
                }
            }
            else if (visiblerange == "1")
            {
                // Range "1" uses the company filter. Any VISIBLERANGE value other than 1 to 4
                // falls through all branches and returns an empty string.
                rstr = " UPPER(B.Corpid)='" + (companyid ?? "").Replace("'", "''") + "'";
            }
            return rstr;
        }
        #region 导入

        /// <summary>
        /// Records whether an imported row creates a new detail record or updates the one matched
        /// by plan, vessel and cargo. ImportExcelData decides this separately for each row.
        /// </summary>
        public enum RowState : uint
        {
            Insert,

            Update,

            None
        }

        public static bool ImportExcelData(HttpRequestBase request, DataTable table,out string msg, out int InsertCount,out int UpdateCount,string PLAN_GID,string AIRLINES,out string UnKnowenTruckNo, out List<MsOpAirn_Freight_Detailmb> headList)
        {
            // Imports rate rows from table into OpAirn_Freight_Detail under plan PLAN_GID. Returns
            // true when the loop completes, even if rows were skipped; skipped codes are reported
            // through UnKnowenTruckNo. A thrown exception puts its message in msg and returns
            // false. InsertCount and UpdateCount count only committed rows.
            bool imported = false;
            msg = "";
            headList = new List<MsOpAirn_Freight_Detailmb>();
            // A null table throws ArgumentNullException before any connection is opened.
            if (table == null)
                throw new ArgumentNullException("table");
            List<string> list = new List<string>();
            Database dbase = DatabaseFactory.CreateDatabase();

            InsertCount = 0;
            UpdateCount = 0;
            UnKnowenTruckNo = "";
            string UnKnowenPortNo = "";
            using (DbConnection dbconn = dbase.CreateConnection())
            {
                dbconn.Open();                
                try
                {

                    #region 根据页面传递过来的数据更新数据库 

                    #region   01 当前操作人
                    int n = -1;
                    string orgcode = CookieConfig.GetCookie_OrgCode(request);//操作单位，
                    string usrcode = CookieConfig.GetCookie_UserCode(request);//操作人登陆名
                    string usrname = CookieConfig.GetCookie_UserName(request);
                    #endregion
                     
                    // Cells are read by position, so the sheet layout is fixed: 1 load port, 2
                    // discharge port, 5 VESSEL, 6 cargo code, 9 and 10 REMARK_2 and REMARK_3, 11
                    // MINFEE, 12 through 19 the rates W_5 to W_1000, and 23 MINWEIGHT. The index i
                    // is always 0, so i + k is simply column k.
                    foreach (DataRow row in table.Rows)
                    {
                        ++n;
                        int i = 0;

                        #region                         
                        string VESSEL = Convert.ToString(row[5]).Trim();
                        string CARGO_CODE = Convert.ToString(row[6]).Trim();
                        #endregion
                        // Rows missing either the vessel or the cargo code are skipped silently,
                        // with no message and no count.
                        if (VESSEL == "" || CARGO_CODE == "")
                        {
                            continue;

                        }

                        bool allYesNo = true;
                        // The cargo code is looked up only among cargo names whose CLIENTGID is
                        // the info_client with codename AIRLINES. ExecuteScalar gives null when
                        // there is no row, and Convert.ToString turns that into an empty string,
                        // which marks the code as unknown.
                        DbCommand cargoCmd = dbase.GetSqlStringCommand("select GID from Import_Cargoname where CODENAME=@CODENAME and CLIENTGID=(select GID from info_client where codename=@AIRLINES)");
                        dbase.AddInParameter(cargoCmd, "CODENAME", DbType.String, CARGO_CODE);
                        dbase.AddInParameter(cargoCmd, "AIRLINES", DbType.String, AIRLINES ?? "");
                        string cargoID = Convert.ToString(dbase.ExecuteScalar(cargoCmd));
                        if (string.IsNullOrEmpty(cargoID))
                        {
                            if (UnKnowenTruckNo == "")
                            {
                                UnKnowenTruckNo = "有如下编码的商品在此公司内不存在，请添加后重新导入：" + CARGO_CODE;
                            }
                            else
                                UnKnowenTruckNo += "/" + CARGO_CODE ;
                            allYesNo = false;
                        }
                        string PORTLOADID = Convert.ToString(row[i + 1]);
                        DbCommand portCmd = dbase.GetSqlStringCommand("select PORTID from code_air_port where PORTID=@PORTID ");
                        dbase.AddInParameter(portCmd, "PORTID", DbType.String, PORTLOADID);
                        string portLoadID = Convert.ToString(dbase.ExecuteScalar(portCmd));
                        string PORTDISCHARGEID = Convert.ToString(row[i + 2]);
                        DbCommand portCmd1 = dbase.GetSqlStringCommand("select PORTID from code_air_port where PORTID=@PORTID ");
                        dbase.AddInParameter(portCmd1, "PORTID", DbType.String, PORTDISCHARGEID);
                        // cargoID1 holds the discharge port id returned by this second lookup. It
                        // is the value stored as PORTDISCHARGEID below.
                        string cargoID1 = Convert.ToString(dbase.ExecuteScalar(portCmd1));
                        // All problems in a row are collected before the row is skipped, so one
                        // row can add its cargo code and both port codes to the messages. A code
                        // that fails on several rows is listed again each time.
                        if (string.IsNullOrEmpty(portLoadID))
                        {
                            if (UnKnowenPortNo == "")
                            {
                                UnKnowenPortNo = "有如下空港在系统中还不存在，请添加后重新导入：" + PORTLOADID ;
                            }
                            else
                                UnKnowenPortNo += "/" + PORTLOADID;
                            allYesNo = false;
                        }
                        if (string.IsNullOrEmpty(cargoID1))
                        {
                            if (UnKnowenPortNo == "")
                            {
                                UnKnowenPortNo = "有如下空港在系统中还不存在，请添加后重新导入：" + PORTDISCHARGEID;
                            }
                            else
                                UnKnowenPortNo += "/" + PORTDISCHARGEID;
                            allYesNo = false;
                        }
                        if (!allYesNo)
                        {
                            continue;
                        }
                        // Each surviving row gets its own transaction on the shared connection and
                        // commits right after its single write. Rows written before a later
                        // failure therefore stay committed.
                        DbTransaction trans = dbconn.BeginTransaction();

                        string MINFEE = Convert.ToString(row[i + 11]);
                        string MINWEIGHT = Convert.ToString(row[i + 23]);
                        string W_5 = Convert.ToString(row[i + 12]);
                        string W_10 = Convert.ToString(row[i + 13]);
                        string W_N = Convert.ToString(row[i + 14]);
                        string W_45 = Convert.ToString(row[i + 15]);
                        string W_100 = Convert.ToString(row[i + 16]);
                        string W_300 = Convert.ToString(row[i + 17]);
                        string W_500 = Convert.ToString(row[i + 18]);
                        string W_1000 = Convert.ToString(row[i + 19]);
                        string REMARK_2 = Convert.ToString(row[i + 9]);
                        string REMARK_3 = Convert.ToString(row[i + 10]);
                        RowState mode = MsOpAirn_FreightDAL.RowState.Insert;
                        string strCmd = "select gid from OpAirn_Freight_Detail where PLAN_GID = @PLAN_GID and VESSEL=@VESSEL and CARGOGID=@CARGOGID";
                        // An existing detail is matched by PLAN_GID, VESSEL and the resolved cargo
                        // GID. A null PLAN_GID is sent as an empty string. Ports are not part of
                        // the match, so an updated row takes the sheet's ports.
                        object obj = SqlHelper.ExecuteScalar(dbase.ConnectionString, CommandType.Text, strCmd, new SqlParameter[] { new SqlParameter("@PLAN_GID", PLAN_GID ?? ""), new SqlParameter("@VESSEL", VESSEL), new SqlParameter("@CARGOGID", cargoID) });

                        // New rows get a 32-character upper-case hex GUID, because format N has no
                        // hyphens. In update mode this value is replaced by the gid that was
                        // found.
                        string cid = Guid.NewGuid().ToString("N").ToUpper();
                        if (obj == null)
                        {
                            mode = MsOpAirn_FreightDAL.RowState.Insert;
                        }
                        else
                        {
                            mode = MsOpAirn_FreightDAL.RowState.Update;
                            cid = obj.ToString().Trim();
                            list.Add(cid);
                        }
                        //根据结果保存数据到数据库
                        if (mode == MsOpAirn_FreightDAL.RowState.Insert)
                        {
                            list.Add(cid);
                            // All rate and remark values are stored as the text read from the
                            // sheet and bound as DbType.String.
                            DbCommand insertCommand = dbase.GetSqlStringCommand(@"insert into OpAirn_Freight_Detail (GID,PLAN_GID,CARGOGID,MINFEE,MINWEIGHT,W_5,W_10,W_N,W_45,W_100,W_300,W_500,W_1000,REMARK_2,REMARK_3,PORTLOADID,PORTDISCHARGEID,VESSEL)
                                  values(@GID,@PLAN_GID,@CARGOGID,@MINFEE,@MINWEIGHT,@W_5,@W_10,@W_N,@W_45,@W_100,@W_300,@W_500,@W_1000,@REMARK_2,@REMARK_3,@PORTLOADID,@PORTDISCHARGEID,@VESSEL)");
                            dbase.AddInParameter(insertCommand, "GID", DbType.String, cid);
                            dbase.AddInParameter(insertCommand, "PLAN_GID", DbType.String, PLAN_GID);
                            dbase.AddInParameter(insertCommand, "CARGOGID", DbType.String, cargoID);
                            dbase.AddInParameter(insertCommand, "MINFEE", DbType.String, MINFEE);
                            dbase.AddInParameter(insertCommand, "MINWEIGHT", DbType.String, MINWEIGHT);
                            dbase.AddInParameter(insertCommand, "W_5", DbType.String, W_5);
                            dbase.AddInParameter(insertCommand, "W_10", DbType.String, W_10);
                            dbase.AddInParameter(insertCommand, "W_N", DbType.String, W_N);
                            dbase.AddInParameter(insertCommand, "W_45", DbType.String, W_45);
                            dbase.AddInParameter(insertCommand, "W_100", DbType.String, W_100);
                            dbase.AddInParameter(insertCommand, "W_300", DbType.String, W_300);
                            dbase.AddInParameter(insertCommand, "W_500", DbType.String, W_500);
                            dbase.AddInParameter(insertCommand, "W_1000", DbType.String, W_1000);
                            dbase.AddInParameter(insertCommand, "REMARK_2", DbType.String, REMARK_2);
                            dbase.AddInParameter(insertCommand, "REMARK_3", DbType.String, REMARK_3);
                            dbase.AddInParameter(insertCommand, "PORTLOADID", DbType.String, portLoadID);
                            dbase.AddInParameter(insertCommand, "PORTDISCHARGEID", DbType.String, cargoID1);
                            dbase.AddInParameter(insertCommand, "VESSEL", DbType.String, VESSEL);
                            dbase.ExecuteNonQuery(insertCommand, trans);
                            trans.Commit();
                            
                            InsertCount++;
                        }
                        else if (mode == MsOpAirn_FreightDAL.RowState.Update)
                        {
                            // The update rewrites every imported column but not PLAN_GID, so the
                            // row stays under the plan it was matched with.
                            DbCommand insertCommand = dbase.GetSqlStringCommand(@"Update OpAirn_Freight_Detail set CARGOGID=@CARGOGID,MINFEE=@MINFEE,MINWEIGHT=@MINWEIGHT
                                ,W_5=@W_5,W_10=@W_10,W_N=@W_N,W_45=@W_45,W_100=@W_100,W_300=@W_300,W_500=@W_500,W_1000=@W_1000
                                ,REMARK_2=@REMARK_2,REMARK_3=@REMARK_3,PORTLOADID=@PORTLOADID,PORTDISCHARGEID=@PORTDISCHARGEID,VESSEL=@VESSEL
                                  where GID=@GID");
                            dbase.AddInParameter(insertCommand, "GID", DbType.String, cid);
                            dbase.AddInParameter(insertCommand, "PLAN_GID", DbType.String, PLAN_GID);
                            dbase.AddInParameter(insertCommand, "CARGOGID", DbType.String, cargoID);
                            dbase.AddInParameter(insertCommand, "MINFEE", DbType.String, MINFEE);
                            dbase.AddInParameter(insertCommand, "MINWEIGHT", DbType.String, MINWEIGHT);
                            dbase.AddInParameter(insertCommand, "W_5", DbType.String, W_5);
                            dbase.AddInParameter(insertCommand, "W_10", DbType.String, W_10);
                            dbase.AddInParameter(insertCommand, "W_N", DbType.String, W_N);
                            dbase.AddInParameter(insertCommand, "W_45", DbType.String, W_45);
                            dbase.AddInParameter(insertCommand, "W_100", DbType.String, W_100);
                            dbase.AddInParameter(insertCommand, "W_300", DbType.String, W_300);
                            dbase.AddInParameter(insertCommand, "W_500", DbType.String, W_500);
                            dbase.AddInParameter(insertCommand, "W_1000", DbType.String, W_1000);
                            dbase.AddInParameter(insertCommand, "REMARK_2", DbType.String, REMARK_2);
                            dbase.AddInParameter(insertCommand, "REMARK_3", DbType.String, REMARK_3);
                            dbase.AddInParameter(insertCommand, "PORTLOADID", DbType.String, portLoadID);
                            dbase.AddInParameter(insertCommand, "PORTDISCHARGEID", DbType.String, cargoID1);
                            dbase.AddInParameter(insertCommand, "VESSEL", DbType.String, VESSEL);
                            dbase.ExecuteNonQuery(insertCommand, trans);
                            trans.Commit();
                            UpdateCount++;
                        }
                    }
                    #endregion
                    //如果程序执行到此，代表数据导入成功
                    imported = true;
                }
                catch (Exception e)
                {
                    imported = false;
                    // Only the exception message is kept. InsertCount and UpdateCount still
                    // reflect the rows committed before the failure.
                    msg = e.Message;
                }
            }
            // Cargo messages come first, then two spaces, then port messages. The two spaces are
            // appended even when both parts are empty, so an import with no unknown codes still
            // returns a non-empty string here.
            UnKnowenTruckNo += "  " + UnKnowenPortNo;
            return imported;
        }
        #endregion
    }
}
