/*
 * Reads the data for the profit-and-loss carry-over screen. GetDataList builds one SQL query that
 * lists each foreign currency used on voucher lines of the open period, with its description, a
 * beginning rate and an ending rate, and SetData maps the reader rows. GetData builds two queries:
 * one reads the saved carry-over account settings, the other derives facts about the period.
 * SetData2 runs both queries through T_ALL_DA and fills a single object, starting from defaults so
 * that a missing row still gives a usable result. In both paths the open period is the month after
 * the latest cw_carry_over ACCDATE, or the latest active STARTMONTH when no carry-over exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCwCarryOver;


using CalbeRo.EntityDA;

using Newtonsoft.Json;
using CalbeRo.Areas.Account.Models;
using CalbeRo.Areas.Account.Controllers;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.DAL.MsCwCarryOverDAL
{
    /// <summary>
    /// 结转损益 财务
    /// </summary>
    public partial class MsCwCarryOverDAL
    {
        #region 列表
        /// <summary>
        /// GetDataList
        /// </summary>

        public static List<MsCwVouitemsGl2> GetDataList(string strCondition, string companyid)
        {
            // The returned accounting date is embedded as the ACCDATE filter of both rate lookups
            // below.
            string myaccdate = BasicDataRefDAL.GetACCDATE();//根据参数设置取会计区间结束日期
            // Doubling single quotes keeps the company id inside its SQL literal, and null becomes
            // an empty string.
            string safeCompanyId = (companyid ?? "").Replace("'", "''");
            StringBuilder strSql = new StringBuilder();
            // FCYEXRATE takes BEGRATE from the company's non-deleted rate row for that date, or
            // falls back to the currency's DEFAULTRATE when there is no such row. FCYEXRATE2 uses
            // ENDRATE instead, but takes BEGRATE when ENDRATE is 1 or null. For example, BEGRATE
            // 6.5 with ENDRATE 1 gives 6.5, and ENDRATE 6.8 gives 6.8.
            strSql.Append("select FCYNO as GID,FCYNO,FCYNAME=(select top 1 DESCRIPTION from code_currency where CODENAME=Cw_Vouitems_Gl.FCYNO),FCYEXRATE=(SELECT top 1 DEFAULTRATE=isnull((select top 1 BEGRATE from cw_currency_rate where LINKGID=code_currency.GID and CORPID='" + safeCompanyId + "' and ISDELETE=0 and ACCDATE= '" + myaccdate + "'),DEFAULTRATE) from code_currency WITH(NOLOCK) where CODENAME=Cw_Vouitems_Gl.FCYNO),FCYEXRATE2=(SELECT top 1 DEFAULTRATE=isnull((select top 1 ENDRATE=ISNULL((CASE WHEN ENDRATE=1 THEN BEGRATE else ENDRATE END),BEGRATE) from cw_currency_rate where LINKGID=code_currency.GID and CORPID='" + safeCompanyId + "' and ISDELETE=0 and ACCDATE= '" + myaccdate + "'),DEFAULTRATE) from code_currency WITH(NOLOCK) where CODENAME=Cw_Vouitems_Gl.FCYNO) from Cw_Vouitems_Gl where 1=1");
            // Keeps only vouchers whose yyyy-MM voucher date equals the open period. A last
            // carry-over of month M is read as the first of M, one month is added, and the result
            // is cut back to yyyy-MM, so December rolls into January of the next year.
            strSql.Append(" and ORDNO in(select ORDNO FROM Cw_Vouchers_Gl where SUBSTRING(convert(varchar,VOUDATE,23),1,7)=isnull((SELECT top 1 SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) as ACCDATE from cw_carry_over ORDER by ACCDATE DESC),(select top 1 STARTMONTH from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc)))");
            // Drops RMB lines so that only the other currencies are listed.
            strSql.Append(" and FCYNO<>'RMB'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The caller's condition is appended as it stands, before GROUP BY, so it filters
                // voucher lines rather than groups.
                strSql.Append(" and " + strCondition);
            }
            // Grouping gives one row per currency code, and GID reuses that code as the row key.
            strSql.Append(" group by FCYNO order by FCYNO");

            return SetData(strSql);
        }

        /// <summary>
        /// GetDataList
        /// </summary>
        private static List<MsCwVouitemsGl2> SetData(StringBuilder strSql)
        {
            // An empty result gives an empty list.
            List<MsCwVouitemsGl2> datalist = new List<MsCwVouitemsGl2>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwVouitemsGl2 obj = new MsCwVouitemsGl2();
                    // A SQL NULL arrives as DBNull, which Convert.ToString turns into an empty
                    // string.
                    obj.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    obj.FCYNO = dataReader["FCYNO"] == null ? "" : Convert.ToString(dataReader["FCYNO"]);
                    obj.FCYNAME = dataReader["FCYNAME"] == null ? "" : Convert.ToString(dataReader["FCYNAME"]);
                    // A rate that resolves to NULL is returned as 0.
                    obj.FCYEXRATE = dataReader["FCYEXRATE"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYEXRATE"]);
                    obj.FCYEXRATE2 = dataReader["FCYEXRATE2"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYEXRATE2"]);
                    datalist.Add(obj);
                }
                dataReader.Close();
            }
            return datalist;
        }
        #endregion

        #region 获取单个实体
        /// <summary>
        /// GetData
        /// </summary>

        public static MsCwVouchersGl2 GetData(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // The display name of the modifying user is looked up by the MODIFIEDUSER gid.
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_carry_accitems.MODIFIEDUSER) from cw_carry_accitems");
            if (!string.IsNullOrEmpty(condition)) { strSql.Append(" where " + condition); }

            StringBuilder strSql4 = new StringBuilder();
            strSql4.Append("select ACCDATE");//顶账日期（yyyy-MM）
            // The voucher date is the last day of the period: the first of the month plus one
            // month, minus the day number (1), lands on the month's final day. Style 23 then
            // formats it as yyyy-MM-dd.
            strSql4.Append(",convert(varchar,dateadd(day,-day(ACCDATE+'-01'),dateadd(month,1,(ACCDATE+'-01'))),23) as VOUDATE");//凭证日期
            strSql4.Append(",year(ACCDATE+'-01') as [YEAR]");////结转年
            strSql4.Append(",month(ACCDATE+'-01') as [MONTH2]");//结转期
            // MONTH is the two-digit month text at positions 6–7 of yyyy-MM-dd, while MONTH2 is
            // the plain number, for example 03 and 3.
            strSql4.Append(",SUBSTRING(convert(varchar,(ACCDATE+'-01'),23),6,2) as [MONTH]");//结转月份
            // The next numbers follow the highest numeric VOUNO among ordinary vouchers of kind 记
            // in the period. VOUNO adds one and VOUNO2 adds two, so with a highest of 1015 they
            // become 1016 and 1017. With no such vouchers they default to 1001 and 1002.
            strSql4.Append(",VOUNO=isnull((select top 1 (VOUNO+1) from Cw_Vouchers_Gl WHERE VKNO='记' and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=a.ACCDATE AND (CarryOverType='' or CarryOverType is NULL) ORDER by convert(int,VOUNO) desc),'1001')");//凭证号
            strSql4.Append(",VOUNO2=isnull((select top 1 (VOUNO+2) as VOUNO from Cw_Vouchers_Gl WHERE VKNO='记' and SUBSTRING(convert(varchar,VOUDATE,23),1,7)=a.ACCDATE AND (CarryOverType='' or CarryOverType is NULL) ORDER by convert(int,VOUNO) desc),'1002')");//凭证号
            // Counts only ordinary vouchers, meaning those with no carry-over type.
            strSql4.Append(",VOUNUM=(select COUNT(*) as VOUNUM from Cw_Vouchers_Gl WHERE SUBSTRING(convert(varchar,VOUDATE,23),1,7)=a.ACCDATE AND (CarryOverType='' or CarryOverType is NULL))");//共录入凭证 X张（2015年第X期）
            // Counts unchecked vouchers of any type in the period.
            strSql4.Append(",VOUNUM_ISCHECKED=(select COUNT(*) as VOUNUM from Cw_Vouchers_Gl WHERE SUBSTRING(convert(varchar,VOUDATE,23),1,7)=a.ACCDATE and (ISCHECKED=0 or ISCHECKED is null))");//注意：没录入凭证或有未审核凭证，则不能使用此模块！
            // Becomes 'true' once any voucher with a carry-over type exists in the period.
            strSql4.Append(",isCarryOverType=(select (case VOUNUM when 0 then 'false' else 'true' end) as isCarryOverType from (select COUNT(*) as VOUNUM from Cw_Vouchers_Gl WHERE SUBSTRING(convert(varchar,VOUDATE,23),1,7)=a.ACCDATE AND (CarryOverType<>'' and CarryOverType is not NULL)) as a)");
            // The derived table a holds a single row with the open period, found by the same rule
            // GetDataList uses.
            strSql4.Append(" from (SELECT isnull((SELECT top 1 SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) as ACCDATE from cw_carry_over ORDER by ACCDATE DESC),(select top 1 STARTMONTH from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc)) as ACCDATE) as a");
            // Here the same condition can only refer to ACCDATE, the sole column of a.
            if (!string.IsNullOrEmpty(condition)) { strSql4.Append(" where " + condition); }


            List<MsCwVouchersGl2> datalist = SetData2(strSql, strSql4);


            // Returns the first row, or a new empty object when the list is empty.
            if (datalist.Count > 0) { return datalist[0]; } else { return new MsCwVouchersGl2(); }
        }

        /// <summary>
        /// GetData
        /// </summary> 
        private static List<MsCwVouchersGl2> SetData2(StringBuilder strSql, StringBuilder strSql4)
        {
            List<MsCwVouchersGl2> datalist = new List<MsCwVouchersGl2>();
            // This one object collects fields from both queries.
            MsCwVouchersGl2 obj = new MsCwVouchersGl2();

            T_ALL_DA dbda = new T_ALL_DA();
            // Blank defaults remain whenever the settings query returns no row.
            obj.ExchangeGains = "";
            obj.ExchangeLoss = "";
            obj.CurrentYearProfits = "";
            obj.UndistributedProfit = "";
            obj.CORPID = "";
            obj.MODIFIEDUSER = "";
            obj.MODIFIEDTIME = DateTime.Now;
            obj.MODIFIEDUSERNAME = "";

            DataSet ds;
            // Only the first row of the settings result is read.
            ds = dbda.GetAllSQL(strSql.ToString());
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    obj.ExchangeGains = ds.Tables[0].Rows[0]["ExchangeGains"].ToString();
                    obj.ExchangeLoss = ds.Tables[0].Rows[0]["ExchangeLoss"].ToString();
                    obj.CurrentYearProfits = ds.Tables[0].Rows[0]["CurrentYearProfits"].ToString();
                    obj.UndistributedProfit = ds.Tables[0].Rows[0]["UndistributedProfit"].ToString();
                    obj.CORPID = ds.Tables[0].Rows[0]["CORPID"].ToString();
                    obj.MODIFIEDUSER = ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
                    obj.MODIFIEDTIME = DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
                    obj.MODIFIEDUSERNAME = ds.Tables[0].Rows[0]["MODIFIEDUSERNAME"].ToString();
                }

            }

            // The values from here on fall back to the current clock and hold only when the period
            // query gives no row.
            obj.VKNO = "记";
            obj.VKNO2 = "记";
            obj.YEAR = DateTime.Now.Year.ToString();
            obj.MONTH = DateTime.Now.Month.ToString();
            // Pads the month to two digits, so 3 becomes "03".
            if (DateTime.Now.Month.ToString().Length < 2) { obj.MONTH = "0" + DateTime.Now.Month.ToString(); }
            // The fallback ACCDATE is yyyyMM with no hyphen, unlike the yyyy-MM text the query
            // returns.
            obj.ACCDATE = obj.YEAR + obj.MONTH;
            obj.VOUDATE = obj.YEAR + obj.MONTH + "31";//先赋值，今后会更改
            obj.VOUDATE2 = obj.YEAR + obj.MONTH + "31";//先赋值，今后会更改
            obj.MONTH2 = DateTime.Now.Month.ToString();
            obj.VOUNUM = "0";
            obj.VOUNUM_ISCHECKED = "0";
            // The title shows the year, the period, the number of vouchers entered and the number
            // still unchecked.
            obj.lbTitle = obj.YEAR + " 年第 " + obj.MONTH2 + " 期       共录入凭证 " + obj.VOUNUM + " 张       其中未审核凭证 " + obj.VOUNUM_ISCHECKED + " 张  （注意：没录入凭证或有未审核凭证，则不能使用此模块！）";
            // The default is "False", while the query returns lowercase 'true' or 'false'.
            obj.isCarryOverType = "False";


            DataSet ds2;
            ds2 = dbda.GetAllSQL(strSql4.ToString());
            if (ds2 != null)
            {
                if (ds2.Tables[0].Rows.Count > 0)
                {
                    obj.YEAR = ds2.Tables[0].Rows[0]["YEAR"].ToString();
                    obj.MONTH = ds2.Tables[0].Rows[0]["MONTH"].ToString();
                    obj.MONTH2 = ds2.Tables[0].Rows[0]["MONTH2"].ToString();
                    obj.ACCDATE = ds2.Tables[0].Rows[0]["ACCDATE"].ToString();
                    obj.VOUNO = ds2.Tables[0].Rows[0]["VOUNO"].ToString();
                    obj.VOUNO2 = ds2.Tables[0].Rows[0]["VOUNO2"].ToString();
                    obj.VOUDATE = ds2.Tables[0].Rows[0]["VOUDATE"].ToString();
                    // Both voucher dates take the same period-end date.
                    obj.VOUDATE2 = ds2.Tables[0].Rows[0]["VOUDATE"].ToString();
                    obj.VOUNUM = ds2.Tables[0].Rows[0]["VOUNUM"].ToString();
                    obj.VOUNUM_ISCHECKED = ds2.Tables[0].Rows[0]["VOUNUM_ISCHECKED"].ToString();
                    obj.lbTitle = obj.YEAR + " 年第 " + obj.MONTH2 + " 期       共录入凭证 " + obj.VOUNUM + " 张       其中未审核凭证 " + obj.VOUNUM_ISCHECKED + " 张  （注意：没录入凭证或有未审核凭证，则不能使用此模块！）";
                    obj.isCarryOverType = ds2.Tables[0].Rows[0]["isCarryOverType"].ToString();
                }

            }


            // The list always holds exactly one object.
            datalist.Add(obj);
            return datalist;
        }
        #endregion
    }

}
