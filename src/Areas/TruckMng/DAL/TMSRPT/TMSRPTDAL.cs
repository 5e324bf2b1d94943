/*
 * Reads monthly truck report data through Enterprise Library's default database and maps the rows
 * into model objects. Each public query method builds a T-SQL string and appends the caller's raw
 * WHERE fragment, plus an ordering or grouping where one applies. It then passes the StringBuilder
 * to a private reader method, which turns every row into a TMSRPT_MONTH header, a
 * TMSRPT_MONTH_TRUCKDETAIL line or a per-company TMSRPT_MONTH_COMPANYDETAIL summary. Detail lines
 * point at their header through LINKGID, which the detail queries use to pull the header's
 * ACCDATE. Two helpers return the year-month one month after a company's latest ACCDATE, or one
 * month before a given header's ACCDATE. No state is kept between calls, and each query opens its
 * own reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.TruckMng.Models.TMSRPT;

namespace CalbeRo.Areas.TruckMng.DAL.TMSRPT
{
    /// <summary>
    /// 单据数据查询类
    /// </summary>
    public class TMSRPTDAL
    {
        /// <summary>
        /// 返回数据列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="userid">用户id</param>
        /// <param name="usercode">用户编码</param>
        /// <param name="orgcode">机构编码</param>        
        /// <returns></returns>
        public static List<TMSRPT_MONTH> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            // The header's date columns pass through dbo.trimdate or dbo.trimtime in SQL. SetData
            // stores whatever those functions return as a string, so any change to their output
            // format reaches callers unchanged.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[COMPANYID],[ACCDATE],dbo.trimdate(EXPDATEBGN) EXPDATEBGN,dbo.trimdate(EXPDATEEND) EXPDATEEND,[FUELPRICE],[REMARK],[OP],dbo.trimdate(OPDATE) OPDATE");
            // The company name comes from a correlated scalar subquery on COMPANYID. No match
            // yields NULL, which SetData turns into an empty string, and the subquery needs at
            // most one company row per GID.
            strSql.Append(",(select name from company where GID=COMPANYID) COMPANYNAME");
            strSql.Append(",[AUDITOR],dbo.trimtime(AUDITTIME) AUDITTIME,[BLSTATUS],[ISDELETE],[DELETEUSER],dbo.trimtime(DELETETIME) DELETETIME");
            // Adds the display name for the BLSTATUS code from tSysEnumValue, filtered by LangId 0
            // and enum type 99035, as BLSTATUS_REF. The raw code is still returned in BLSTATUS.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=BLSTATUS) as BLSTATUS_REF");
            // TimeMark is cast to bigint here so that SetData can read it with Convert.ToDecimal.
            // Changing this cast means changing that read as well.
            strSql.Append(",convert(bigint ,TimeMark) as TimeMark");
            strSql.Append(" FROM TMSRPT_MONTH  ");
            // strCondition is appended as raw SQL after WHERE, so it must be non-null (Trim is
            // called on it) and must use TMSRPT_MONTH column names. A blank or whitespace-only
            // string means no filter.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            // The ordering text comes from DatasetSort. Only a non-empty result adds ORDER BY;
            // otherwise the row order is left to the database.
            string sortStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }

            return SetData(strSql);
        }

        /// <summary>
        /// 返回单个数据对象实体
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="userid">用户id</param>
        /// <param name="usercode">用户编码</param>
        /// <param name="orgcode">机构编码</param>        
        /// <returns></returns>
        public static TMSRPT_MONTH GetData(string condition, string userid, string usercode, string orgcode)
        {
            // Uses the first row found, or a new empty TMSRPT_MONTH when nothing matches. Callers
            // therefore never receive null and must check the object's fields to tell whether a
            // row was found.
            List<TMSRPT_MONTH> list = GetDataList(condition, userid, usercode, orgcode, null);
            if (list.Count > 0) return list[0];
            else
                return new TMSRPT_MONTH();
        }
        /// <summary>
        /// 查询结果，组合对象
        /// </summary>
        /// <param name="strSql">sql申明</param>
        /// <returns></returns>
        private static List<TMSRPT_MONTH> SetData(StringBuilder strSql)
        {
            List<TMSRPT_MONTH> list = new List<TMSRPT_MONTH>();
            // Each call creates the default configured database and reads forward-only. The using
            // block disposes the reader even if a conversion throws partway through the rows.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    TMSRPT_MONTH head = new TMSRPT_MONTH();
                    // Convert.ToString turns DBNull into an empty string, so NULL columns arrive
                    // as "" rather than null. Numeric columns arrive in their text form.
                    head.GID = Convert.ToString(dr["GID"]);
                    head.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    head.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    head.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    head.EXPDATEBGN = Convert.ToString(dr["EXPDATEBGN"]);
                    head.EXPDATEEND = Convert.ToString(dr["EXPDATEEND"]);
                    head.FUELPRICE = Convert.ToString(dr["FUELPRICE"]);
                    head.REMARK = Convert.ToString(dr["REMARK"]);
                    head.OP = Convert.ToString(dr["OP"]);
                    head.OPDATE = Convert.ToString(dr["OPDATE"]);
                    head.AUDITOR = Convert.ToString(dr["AUDITOR"]);
                    head.AUDITTIME = Convert.ToString(dr["AUDITTIME"]);
                    head.BLSTATUS = Convert.ToString(dr["BLSTATUS"]);
                    head.BLSTATUS_REF = Convert.ToString(dr["BLSTATUS_REF"]);
                    head.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    head.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                    head.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                    // TimeMark is the only field not read as a string. Convert.ToDecimal does not
                    // accept DBNull, so every returned row needs a TimeMark value.
                    head.TimeMark = Convert.ToDecimal(dr["TimeMark"]);

                    list.Add(head);
                }

                dr.Close();
            }

            return list;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// 返回数据列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<TMSRPT_MONTH_TRUCKDETAIL> GetBodyList(string strCondition)
        {
            // Detail lines take LoadCount and TruckSpec from tmswltruck by truck number, and
            // ACCDATE from the header through LINKGID. Each lookup is a scalar subquery: no match
            // gives NULL and then "", and each must find at most one row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,LINKGID,COMPANYID,(select name from company where GID=COMPANYID) COMPANYNAME  ");
            strSql.Append(" ,(select ACCDATE from TMSRPT_MONTH where GID=LINKGID) ACCDATE ");
            strSql.Append(" ,TRUCKNO,(select LoadCount from tmswltruck where truckno=TMSRPT_MONTH_TRUCKDETAIL.TRUCKNO) LoadCount  ");
            strSql.Append(" ,(select trunkbrand from tmswltruck where truckno=TMSRPT_MONTH_TRUCKDETAIL.TRUCKNO) TruckSpec  ");
            strSql.Append(" ,AMOUNT,ZJF,BXF,GZJZ,SBF,GJJ,FUELPRICE,FUELAMOUNT,LQF,REPAIRAMOUNT,TYREAMOUNT,OTHERAMOUNT,TAX,TRUCKCOST,TRUCKPROFIT_M  ");
            strSql.Append(" ,CARDAYS,WORKDAYS,USABLEDAYS,USABLERATE,WORKRATE,REPAIRDAYS,NOGOODDAYS,NODRVDAYS,RATEDMIL,OVERLOADMIL,TEU,TONS  ");
            strSql.Append(" ,MILPERDAY,REALFUEL,RATEDFUEL,REMAINFUEL,FUELAMOUNTRATE,OTHERPAY,OTHERPAYREMARK,REMARK  ");
            strSql.Append(" from TMSRPT_MONTH_TRUCKDETAIL  ");
            // Follows the same raw WHERE rule as GetDataList, but against TMSRPT_MONTH_TRUCKDETAIL
            // columns. The lines always come back sorted by TRUCKNO.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" order by TRUCKNO ");
          
            return SetBodyData(strSql);
        }
        /// <summary>
        /// 查询结果，组合对象
        /// </summary>
        /// <param name="strSql">sql申明</param>
        /// <returns></returns>
        private static List<TMSRPT_MONTH_TRUCKDETAIL> SetBodyData(StringBuilder strSql)
        {
            List<TMSRPT_MONTH_TRUCKDETAIL> list = new List<TMSRPT_MONTH_TRUCKDETAIL>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    TMSRPT_MONTH_TRUCKDETAIL head = new TMSRPT_MONTH_TRUCKDETAIL();
                    // Every field, including money, day counts and rates, is stored as text, and
                    // NULLs become empty strings. The list keeps the TRUCKNO order of the query.
                    head.GID = Convert.ToString(dr["GID"]);
                    head.LINKGID = Convert.ToString(dr["LINKGID"]);
                    head.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    head.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    head.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    head.TRUCKNO = Convert.ToString(dr["TRUCKNO"]);
                    head.LoadCount = Convert.ToString(dr["LoadCount"]);
                    head.TruckSpec = Convert.ToString(dr["TruckSpec"]);
                    head.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    head.ZJF = Convert.ToString(dr["ZJF"]);
                    head.BXF = Convert.ToString(dr["BXF"]);
                    head.GZJZ = Convert.ToString(dr["GZJZ"]);
                    head.SBF = Convert.ToString(dr["SBF"]);
                    head.GJJ = Convert.ToString(dr["GJJ"]);
                    head.FUELPRICE = Convert.ToString(dr["FUELPRICE"]);
                    head.FUELAMOUNT = Convert.ToString(dr["FUELAMOUNT"]);
                    head.LQF = Convert.ToString(dr["LQF"]);
                    head.REPAIRAMOUNT = Convert.ToString(dr["REPAIRAMOUNT"]);
                    head.TYREAMOUNT = Convert.ToString(dr["TYREAMOUNT"]);
                    head.OTHERAMOUNT = Convert.ToString(dr["OTHERAMOUNT"]);
                    head.TAX = Convert.ToString(dr["TAX"]);
                    head.TRUCKCOST = Convert.ToString(dr["TRUCKCOST"]);
                    head.TRUCKPROFIT_M = Convert.ToString(dr["TRUCKPROFIT_M"]);
                    head.CARDAYS = Convert.ToString(dr["CARDAYS"]);
                    head.WORKDAYS = Convert.ToString(dr["WORKDAYS"]);
                    head.USABLEDAYS = Convert.ToString(dr["USABLEDAYS"]);
                    head.USABLERATE = Convert.ToString(dr["USABLERATE"]);
                    head.WORKRATE = Convert.ToString(dr["WORKRATE"]);
                    head.REPAIRDAYS = Convert.ToString(dr["REPAIRDAYS"]);
                    head.NOGOODDAYS = Convert.ToString(dr["NOGOODDAYS"]);
                    head.NODRVDAYS = Convert.ToString(dr["NODRVDAYS"]);
                    head.RATEDMIL = Convert.ToString(dr["RATEDMIL"]);
                    head.OVERLOADMIL = Convert.ToString(dr["OVERLOADMIL"]);
                    head.TEU = Convert.ToString(dr["TEU"]);
                    head.TONS = Convert.ToString(dr["TONS"]);
                    head.MILPERDAY = Convert.ToString(dr["MILPERDAY"]);
                    head.REALFUEL = Convert.ToString(dr["REALFUEL"]);
                    head.RATEDFUEL = Convert.ToString(dr["RATEDFUEL"]);
                    head.REMAINFUEL = Convert.ToString(dr["REMAINFUEL"]);
                    head.FUELAMOUNTRATE = Convert.ToString(dr["FUELAMOUNTRATE"]);
                    head.OTHERPAY = Convert.ToString(dr["OTHERPAY"]);
                    head.OTHERPAYREMARK = Convert.ToString(dr["OTHERPAYREMARK"]);
                    list.Add(head);
                }

                dr.Close();
            }

            return list;
        }


        //------------------------------------------------------------------------
        /// <summary>
        /// 返回数据列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <returns></returns>
        public static List<TMSRPT_MONTH_COMPANYDETAIL> GetCompanyDetailList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Produces one summary row per COMPANYID and LINKGID pair. The plain sums below cover
            // only the lines that pass strCondition.
            strSql.Append("  select (select name from company c where c.gid=md.COMPANYID) companyname ");
            strSql.Append("  ,(select accdate from TMSRPT_MONTH where gid=md.LINKGID) accdate ");
            // TRUCKCOUNT counts the distinct TRUCKNO values across all lines of the same LINKGID,
            // without filtering by company or by strCondition. For example, two companies sharing
            // a header, with 3 and 2 separate trucks, would both show 5.
            strSql.Append("  ,(select count(*) from (select distinct truckno from TMSRPT_MONTH_TRUCKDETAIL where linkgid=md.LINKGID)t) TRUCKCOUNT ");
            strSql.Append("  ,sum(amount)  AMOUNT,sum(TRUCKCOST) TRUCKCOST,sum(md.TRUCKPROFIT_M) TRUCKPROFIT_M ");
            strSql.Append("  ,sum(md.CARDAYS)  CARDAYS,sum(md.RATEDMIL) RATEDMIL,sum(md.OVERLOADMIL) OVERLOADMIL ");
            strSql.Append("  ,sum(md.TEU) TEU,sum(md.TONS) TONS  ");

            // Each isnull pair re-sums TEU or TONS, and AMOUNT, over the lines of one fixed
            // PcBillType for the same company and LINKGID. These subqueries ignore strCondition.
            // isnull turns a type with no lines into 0, so a company whose lines are all of one
            // type shows 0 in every other type column.
            strSql.Append("  ,isnull((select sum(TEU) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='集运' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) CTN_TEU ");
            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='集运' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) CTN_AMOUNT ");

            strSql.Append("  ,isnull((select sum(TONS) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='散货' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) SH_TONS ");
            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='散货' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) SH_AMOUNT ");

            strSql.Append("  ,isnull((select sum(TEU) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='码头倒箱' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) PORTCTN_TEU ");
            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='码头倒箱' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) PORTCTN_AMOUNT ");

            strSql.Append("  ,isnull((select sum(TONS) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='大件' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) DJ_TONS ");
            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='大件' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) DJ_AMOUNT ");
            
            strSql.Append("  ,isnull((select sum(TEU) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='危险品' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) WXP_TEU ");
            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='危险品' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) WXP_AMOUNT  ");
            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='危险品' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) WXP_AMOUNT   ");     

            // The last four bill types carry only an AMOUNT total, with no TEU or TONS column.
            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='物流托管' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) WLTG_AMOUNT   ");

            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='第三方' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) DSF_AMOUNT  ");

            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='第三方代理' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) DSFDL_AMOUNT   ");

            strSql.Append("  ,isnull((select sum(AMOUNT) from  TMSRPT_MONTH_TRUCKDETAIL t1 where t1.PcBillType='其他' and t1.COMPANYID=md.COMPANYID and t1.LINKGID=md.LINKGID ),0) OTHER_AMOUNT   ");
            
            strSql.Append("  from  TMSRPT_MONTH_TRUCKDETAIL md ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Grouping by COMPANYID and LINKGID is what allows the select list and subqueries to
            // use md.COMPANYID and md.LINKGID directly. Any further non-aggregated column must
            // also be added to this grouping.
            strSql.Append("  group by COMPANYID,LINKGID ");
     
            return SetCompanyDetailData(strSql);
        }
        /// <summary>
        /// 查询结果，组合对象
        /// </summary>
        /// <param name="strSql">sql申明</param>
        /// <returns></returns>
        private static List<TMSRPT_MONTH_COMPANYDETAIL> SetCompanyDetailData(StringBuilder strSql)
        {
            List<TMSRPT_MONTH_COMPANYDETAIL> list = new List<TMSRPT_MONTH_COMPANYDETAIL>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    TMSRPT_MONTH_COMPANYDETAIL head = new TMSRPT_MONTH_COMPANYDETAIL();
                    // Every summary field is read as text. A plain sum over only NULL values comes
                    // back NULL and becomes "", while the isnull-wrapped type columns are always
                    // at least 0.
                    head.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    head.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    head.TRUCKCOUNT = Convert.ToString(dr["TRUCKCOUNT"]);
                    head.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    head.TRUCKCOST = Convert.ToString(dr["TRUCKCOST"]);
                    head.TRUCKPROFIT_M = Convert.ToString(dr["TRUCKPROFIT_M"]);
                    head.CARDAYS = Convert.ToString(dr["CARDAYS"]);
                    head.RATEDMIL = Convert.ToString(dr["RATEDMIL"]);
                    head.OVERLOADMIL = Convert.ToString(dr["OVERLOADMIL"]);
                    head.TEU = Convert.ToString(dr["TEU"]);
                    head.TONS = Convert.ToString(dr["TONS"]);
                    head.CTN_TEU = Convert.ToString(dr["CTN_TEU"]);
                    head.CTN_AMOUNT = Convert.ToString(dr["CTN_AMOUNT"]);
                    head.WXP_TEU = Convert.ToString(dr["WXP_TEU"]);
                    head.WXP_AMOUNT = Convert.ToString(dr["WXP_AMOUNT"]);
                    head.PORTCTN_TEU = Convert.ToString(dr["PORTCTN_TEU"]);
                    head.PORTCTN_AMOUNT = Convert.ToString(dr["PORTCTN_AMOUNT"]);
                    head.DJ_TONS = Convert.ToString(dr["DJ_TONS"]);
                    head.DJ_AMOUNT = Convert.ToString(dr["DJ_AMOUNT"]);
                    head.SH_TONS = Convert.ToString(dr["SH_TONS"]);
                    head.SH_AMOUNT = Convert.ToString(dr["SH_AMOUNT"]);
                    head.WLTG_AMOUNT = Convert.ToString(dr["WLTG_AMOUNT"]);
                    head.DSF_AMOUNT = Convert.ToString(dr["DSF_AMOUNT"]);
                    head.DSFDL_AMOUNT = Convert.ToString(dr["DSFDL_AMOUNT"]);
                    head.OTHER_AMOUNT = Convert.ToString(dr["OTHER_AMOUNT"]);
                    list.Add(head);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// 查询最大核算年月，返回） 
        /// </summary>
        /// <param name="COMPANYID">公司id</param>
        /// <returns></returns>
        public static string GetACCDATE(string COMPANYID)
        {
            StringBuilder strSql = new StringBuilder();
            // A null COMPANYID becomes an empty string, and single quotes are doubled so the whole
            // value stays inside the quoted literal.
            strSql.Append(" select max(accdate) ACCDATE from TMSRPT_MONTH where COMPANYID='" + (COMPANYID ?? "").Replace("'", "''") + "'");
            return SetACCDATE(strSql);
        }
        /// <summary>
        /// 查询最大核算年月，返回） 
        /// </summary>
        /// <param name="strSql">sql申明</param>
        /// <returns></returns> 
        private static string SetACCDATE(StringBuilder strSql)
        {
            // i stays empty unless the query returns a non-NULL maximum. ii holds the shifted
            // year-month.
            string i = "";
            string ii = "";
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // max() always yields exactly one row. When the company has no header, or only
                // NULL ACCDATE values, that row holds NULL, which Convert.ToString turns into "".
                while (dr.Read())
                {
                    i = Convert.ToString(dr["ACCDATE"]);
                }
                dr.Close();
            }
            if (i != "")
            {
                // Parses the latest ACCDATE with the current culture and moves it one month
                // forward, formatted as yyyy-MM. For example, month 12 of a year becomes month 01
                // of the next year, so the result is the period after the last one recorded.
                ii = Convert.ToDateTime(i).AddMonths(1).ToString("yyyy-MM");
                return ii;
            }
            else
            {
                // An empty result means the company has no recorded ACCDATE yet.
                return "";
            }
        }

        /// <summary>
        /// 查询最大核算年月前一个年月，返回）     
        /// </summary>
        /// <param name="head">单据对象</param>
        /// <returns></returns> 
        public static string GetBeforeACCDATE(TMSRPT_MONTH head)
        {
            string i = "";

            // Requires ACCDATE to be either empty or parseable by Convert.ToDateTime. An empty
            // value returns "". Otherwise the result is one month earlier in yyyy-MM form, so
            // month 01 becomes month 12 of the previous year.
            if (head.ACCDATE != "")
            {
                i = Convert.ToDateTime(head.ACCDATE).AddMonths(-1).ToString("yyyy-MM");
                return i;
            }
            else
            {
                return "";
            }
        }  


    }
}
