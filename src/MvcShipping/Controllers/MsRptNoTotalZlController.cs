/*
 * Produces an aging report of unsettled fee balances, split into up to eight day-range bands that
 * each company configures. SaleListData, CustListData, SaleCustListData and SumListData each
 * follow the same steps. They read the company's bands through GetZlSet and merge the caller's
 * filter with a visibility fragment from GetRangDAStr. They then build one SELECT over CH_FEE
 * joined to V_OP_BILL and either return the SQL text or run it through the sMsExesqlQry procedure
 * as paged JSON. GetPopSaleDetailInfo, GetPopCustDetailInfo and GetPopSaleCustDetailInfo list the
 * individual fees within the first band. SaveZlSet replaces the single band row that all of these
 * read, and every company scope comes from Session["COMPANYID"].
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.SysZlSet;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
  [JsonRequestBehavior]
  public class MsRptNoTotalZlController : Controller
  {
    /// <summary>
    /// Returns the default view without loading any report data; nothing here touches the database
    /// or the session.
    /// </summary>
    public ActionResult Index()
    {
      return this.View();
    }

    /// <summary>
    /// Returns the default view for the band settings without loading them; GetZlSet and SaveZlSet
    /// are the actions in this class that read and write sys_zlset.
    /// </summary>
    public ActionResult ZlSet()
    {
      return this.View();
    }

    /// <summary>
    /// Builds aging totals grouped by salesperson (B.SALE). strdate names the V_OP_BILL column that
    /// ages are measured from. Each emitted band yields three columns: the open USD balance, the
    /// open RMB balance, and a total converted with EXCHANGERATE and rounded to two decimals.
    /// Totals over all ages follow. It returns an error JSON when band 1 is unset or strdate is not
    /// a bare identifier. When printstr is "true" it returns the finished SQL text instead of
    /// running it.
    /// </summary>
    public ContentResult SaleListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string strdate)
    {
      // The caller's filter goes through SqlCondition.Checked before anything else happens to it.
      // Only that result is later spliced after WHERE, so any change to how condition is used must
      // keep this call first.
      condition = SqlCondition.Checked(condition);
      // With tb "index", GetRangDAStr returns the visibility fragment for the session user.
      // SHOWNAME is the value compared against B.OP and B.SALE when the user may only see their
      // own bills. An empty string means the user's range adds no restriction, and the caller's
      // filter is then used alone.
      string showname = MsRptNoTotalZlController.GetRangDAStr("index", Convert.ToString(this.Session["USERID"]), Convert.ToString(this.Session["SHOWNAME"]), Convert.ToString(this.Session["COMPANYID"]));
      if (!string.IsNullOrEmpty(showname))
      {
        // The caller's filter is wrapped in parentheses before the visibility fragment is and-ed
        // on, so an OR inside it cannot widen the result past the range. Example: "X=1 or Y=2"
        // with user u becomes "(X=1 or Y=2) and  (B.OP='u' OR B.SALE='u')". Without the
        // parentheses the Y=2 rows of every user would appear.
        if (!string.IsNullOrEmpty(condition))
          condition = "(" + condition + ") and " + showname;
        else
          condition = showname;
      }
      // Bands are stored per company. GetZlSet returns the first sys_zlset row for the session
      // company, or a fresh SyszlSet when none exists. The next check rejects that object when its
      // first band has no name or a zero day limit.
      SyszlSet syszlSet = MsRptNoTotalZlController.GetZlSet(Convert.ToString(this.Session["COMPANYID"]));
      // Band 1 is required because every later band and the ZL8 band build on its limit. An empty
      // name or a zero ZL1DAY ends the request with Success false and an explanatory message in
      // Data-less form, before any SQL is built.
      if (syszlSet.ZL1NAME == "" || syszlSet.ZL1NAME == string.Empty || syszlSet.ZL1DAY == 0)
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse() { Success = false, Message = "账龄参数未正确设置,不能统计数据", Data = "" }) };
      // lastBandDays always holds the upper limit of the last band actually emitted. The
      // open-ended ZL8 band starts right after it. It only advances inside the nested ifs below,
      // so it stays at ZL1DAY when band 2 is not configured.
      int lastBandDays = syszlSet.ZL1DAY;
      // strdate is spliced directly after "B." as a column name, so it must be one identifier: a
      // letter or underscore, then letters, digits or underscores. "ETD" passes. "B.ETD", "ETD
      // desc", an empty string and null all fail with an error response before any SQL is built.
      if (string.IsNullOrEmpty(strdate) || !Regex.IsMatch(strdate, "^[A-Za-z_][A-Za-z0-9_]*$"))
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse() { Success = false, Message = "日期参数不正确,不能统计数据", Data = "" }) };
      StringBuilder strSql = new StringBuilder();
      // The select list begins with the grouping key, and every band column appended after it
      // starts with a comma. SumListData, which has no key, instead starts its first band without
      // one.
      strSql.Append("SELECT B.SALE");
      // Band 1 covers every bill whose age, datediff(day, B.<strdate>, getdate()), is at most
      // ZL1DAY. Zero and negative ages, from dates today or later, are included. A NULL date gives
      // a NULL age and fails every band test. The amount is the open balance AMOUNT-SETTLEMENT,
      // counted only when CURRENCY is exactly 'USD'. string.Concat over object[] formats ZL1DAY
      // with its ToString.
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL1USD " }));
      // Same band test, summing open balances whose CURRENCY is 'RMB'. Fees in any other currency
      // never reach the USD or RMB columns and only show up in the TTL columns.
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL1RMB " }));
      // TTL converts each open balance with EXCHANGERATE whatever its currency, treats a NULL
      // product as 0 and rounds to two decimals. This CASE has no ELSE, so rows outside the band
      // give NULL, which SUM skips. A group with no row in the band therefore gets NULL here,
      // while the USD and RMB columns give 0.
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) end) as ZL1TTL " }));
      // Band 2 is added only when it has a name and a nonzero day limit. Bands nest: band k is
      // emitted only if bands 2 through k-1 were. A blank band 3 therefore drops bands 4 to 7 even
      // when they are filled in, and ZL8 then starts after band 2.
      if (syszlSet.ZL2NAME != "" && syszlSet.ZL2NAME != string.Empty && (syszlSet.ZL2DAY != 0 && syszlSet.ZL2DAY != 0))
      {
        // Middle bands are half-open ranges: older than the previous limit and at most their own
        // limit. With ZL1DAY 30 and ZL2DAY 60, a bill aged 30 days falls in band 1 and one aged 31
        // through 60 in band 2. The limits must increase; if ZL2DAY were not above ZL1DAY, no age
        // could satisfy both tests and the band would stay empty.
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL2USD " }));
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL2RMB " }));
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL2TTL " }));
        // Recording band 2's limit here means ZL8, if configured, covers everything older than
        // ZL2DAY when band 3 is absent.
        lastBandDays = syszlSet.ZL2DAY;
        // Band 3 needs band 2 to exist because its lower bound is ZL2DAY. The same
        // name-and-nonzero-days test gates every deeper level.
        if (syszlSet.ZL3NAME != "" && syszlSet.ZL3NAME != string.Empty && (syszlSet.ZL3DAY != 0 && syszlSet.ZL3DAY != 0))
        {
          // Band 3 covers ages above ZL2DAY up to ZL3DAY. With limits 30, 60 and 90 that is 61 to
          // 90 days. Its USD, RMB and TTL columns reuse the band 1 expressions with both bounds.
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL3USD " }));
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL3RMB " }));
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE ,0),2) as numeric(20,2)) END) as ZL3TTL " }));
          // Advancing lastBandDays at each level keeps the ZL8 lower bound equal to the deepest
          // band emitted, whichever level the chain stops at.
          lastBandDays = syszlSet.ZL3DAY;
          if (syszlSet.ZL4NAME != "" && syszlSet.ZL4NAME != string.Empty && (syszlSet.ZL4DAY != 0 && syszlSet.ZL4DAY != 0))
          {
            // Band 4 spans ZL3DAY+1 through ZL4DAY. Column names follow the pattern ZL<n>USD,
            // ZL<n>RMB and ZL<n>TTL, and the result's columns vary with how many bands the company
            // configured.
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL4USD " }));
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL4RMB " }));
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL4TTL " }));
            lastBandDays = syszlSet.ZL4DAY;
            if (syszlSet.ZL5NAME != "" && syszlSet.ZL5NAME != string.Empty && (syszlSet.ZL5DAY != 0 && syszlSet.ZL5DAY != 0))
            {
              // Band 5 spans ZL4DAY+1 through ZL5DAY. It exists only if bands 2 to 4 all passed
              // their checks.
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL5USD " }));
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL5RMB " }));
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL5TTL " }));
              lastBandDays = syszlSet.ZL5DAY;
              if (syszlSet.ZL6NAME != "" && syszlSet.ZL6NAME != string.Empty && (syszlSet.ZL6DAY != 0 && syszlSet.ZL6DAY != 0))
              {
                // Band 6 spans ZL5DAY+1 through ZL6DAY and is built the same way.
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL6USD " }));
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL6RMB " }));
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL6TTL " }));
                lastBandDays = syszlSet.ZL6DAY;
                if (syszlSet.ZL7NAME != "" && syszlSet.ZL7NAME != string.Empty && (syszlSet.ZL7DAY != 0 && syszlSet.ZL7DAY != 0))
                {
                  // Band 7 is the deepest bounded band, spanning ZL6DAY+1 through ZL7DAY. No level
                  // exists beyond it except the open-ended ZL8.
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL7USD " }));
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL7RMB " }));
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL7TTL " }));
                  // When all seven bands are present, ZL8 starts after ZL7DAY.
                  lastBandDays = syszlSet.ZL7DAY;
                }
              }
            }
          }
        }
      }
      // ZL8 is the open-ended oldest band. It needs only a name, and its lower bound is
      // lastBandDays; ZL8DAY is not read here. Example: bands at 30, 60 and 90 with band 4 blank
      // make ZL8 everything older than 90 days. With ZL8NAME empty, ages past the last band appear
      // only in the ZLTTL totals.
      if (syszlSet.ZL8NAME != "" && syszlSet.ZL8NAME != string.Empty)
      {
        // The three ZL8 columns are assembled from string arrays. lastBandDays.ToString() produces
        // the same digits the band limits produced in the object[] concatenations above.
        string[] strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        // The ZL8 test has only a lower bound, so every bill older than the last limit counts here
        // regardless of how old it is.
        strArray[4] = " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL8USD ";
        strSql.Append(string.Concat(strArray));
        strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        // The RMB column for ZL8 uses the same lower bound, so USD, RMB and TTL for this band
        // always cover identical ages.
        strArray[4] = " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL8RMB ";
        strSql.Append(string.Concat(strArray));
        strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        // Like the other TTL columns, ZL8TTL has no ELSE branch and can be NULL for a group with
        // no bill in this range.
        strArray[4] = " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL8TTL ";
        strSql.Append(string.Concat(strArray));
      }
      // The ZLTTL columns sum every open balance in the group with no age condition. They include
      // ages beyond the last band when ZL8 is not configured and bills with a NULL date column.
      // Example: bands at 30 and 60 with no ZL8 — a bill aged 75 days is in ZLTTLUSD but in no
      // band column.
      strSql.Append(",sum(case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLUSD ");
      strSql.Append(",sum(case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLRMB ");
      // The overall TTL rounds each fee's converted balance before summing, matching how the band
      // TTL columns round per row. This makes band totals and ZLTTLTTL add up on the same basis.
      strSql.Append(",sum(cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2))) as ZLTTLTTL ");
      // The INNER JOIN drops fees whose BSNO has no row in V_OP_BILL. B supplies both the age
      // column named by strdate and the SALE grouping key.
      strSql.Append(" FROM CH_FEE F ");
      strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
      // The WHERE clause is the merged caller filter and visibility fragment. When both are empty,
      // the query covers every fee joined to a bill.
      if (!string.IsNullOrEmpty(condition))
        strSql.Append(" Where " + condition);
      // One output row per distinct B.SALE value, including one for bills with a NULL salesperson.
      // Every non-aggregate column in the select list must match this key.
      strSql.Append(" Group by B.SALE ");
      // Print mode is chosen only by the exact string "true". The SQL is finished with an ORDER BY
      // and returned in Data with Message "完成" without being executed here.
      if (!string.IsNullOrEmpty(printstr) && printstr == "true")
      {
        // In print mode sortstr is appended exactly as given. Without it, rows are ordered by
        // salesperson.
        if (!string.IsNullOrEmpty(sortstr))
          strSql.Append(" order by " + sortstr);
        else
          strSql.Append(" order by B.SALE");
        return new ContentResult()
        {
          Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse()
          {
            Success = true,
            Message = "完成",
            Data = strSql.ToString()
          })
        };
      }
      // Grid requests pass their sort parameter through DatasetSort.Getsortstring. An empty result
      // falls back to ordering by B.SALE, so the order is always defined.
      string sString = DatasetSort.Getsortstring(sort);
      if (!string.IsNullOrEmpty(sString))
        strSql.Append(" order by " + sString);
      else
        strSql.Append(" order by B.SALE");
      // The entire statement travels as one string parameter named @sSQL. The parameter name must
      // match what the sMsExesqlQry procedure declares.
      List<CustomDbParamter> paramterList = new List<CustomDbParamter>();
      CustomDbParamter customDbParamter = new CustomDbParamter();
      customDbParamter.ParameterName = "@sSQL";
      customDbParamter.DbType = DbType.String;
      customDbParamter.Direction = ParameterDirection.Input;
      customDbParamter.Value = strSql.ToString();
      paramterList.Add(customDbParamter);
      // The result table is named Result_Set here and the same name is passed to GetRptJsonResult,
      // which locates the table by it; the two strings must stay equal.
      DBDataSetResult msSqlPrcDataSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramterList, "Result_Set");
      // start and limit are passed on with the dataset, and RptHelper's JSON is returned unchanged
      // as the response body.
      string jsonResult = RptHelper.GetRptJsonResult(start, limit, msSqlPrcDataSet, "Result_Set", true, null, "");
      return new ContentResult() { Content = jsonResult };
    }

    /// <summary>
    /// Same aging report as SaleListData, grouped by the fee's customer (F.CUSTOMERNAME, output as
    /// CUSTNAME) instead of the salesperson. Validation, band construction, print mode and
    /// execution follow the same steps. Only the key column, GROUP BY and default ORDER BY differ,
    /// so the band columns have the same names as in SaleListData.
    /// </summary>
    public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string strdate)
    {
      // The caller's filter is checked before it is combined, exactly as in SaleListData.
      condition = SqlCondition.Checked(condition);
      // tb is again "index", so a user whose range is 2 sees the bills of every colleague in the
      // same department and company.
      string showname = MsRptNoTotalZlController.GetRangDAStr("index", Convert.ToString(this.Session["USERID"]), Convert.ToString(this.Session["SHOWNAME"]), Convert.ToString(this.Session["COMPANYID"]));
      if (!string.IsNullOrEmpty(showname))
      {
        // Parenthesising keeps an OR in the caller's filter from escaping the visibility fragment
        // that follows.
        if (!string.IsNullOrEmpty(condition))
          condition = "(" + condition + ") and " + showname;
        else
          condition = showname;
      }
      // Settings are read fresh on every call, so a SaveZlSet takes effect on the next request
      // without any cache to clear.
      SyszlSet syszlSet = MsRptNoTotalZlController.GetZlSet(Convert.ToString(this.Session["COMPANYID"]));
      // Without a named band 1 with nonzero days there is no first column and no base for later
      // bands, so the request fails early.
      if (syszlSet.ZL1NAME == "" || syszlSet.ZL1NAME == string.Empty || syszlSet.ZL1DAY == 0)
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse() { Success = false, Message = "账龄参数未正确设置,不能统计数据", Data = "" }) };
      // Starts at band 1's limit and advances as each nested band is emitted, fixing where ZL8
      // begins.
      int lastBandDays = syszlSet.ZL1DAY;
      // strdate becomes part of "B.<strdate>", so only a bare identifier is accepted. Anything
      // else returns the date-parameter error.
      if (string.IsNullOrEmpty(strdate) || !Regex.IsMatch(strdate, "^[A-Za-z_][A-Za-z0-9_]*$"))
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse() { Success = false, Message = "日期参数不正确,不能统计数据", Data = "" }) };
      StringBuilder strSql = new StringBuilder();
      // The customer comes from the fee row, not the bill. Fees of one bill charged to different
      // customers land in different groups, and a customer's row sums fees across many bills.
      strSql.Append("SELECT F.CUSTOMERNAME AS CUSTNAME ");
      // The band 1 expressions are identical to SaleListData's. Ages are still measured from the
      // bill's date column, while grouping is by the fee's customer.
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL1USD " }));
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL1RMB " }));
      // The TTL conversion is the same: open balance times EXCHANGERATE, NULL taken as 0, rounded
      // to two decimals, with NULL for groups lacking any band 1 bill.
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE ,0),2) as numeric(20,2)) end) as ZL1TTL " }));
      // Bands 2 to 7 are gated the same way: each needs a name and a nonzero limit, and all
      // shallower bands must have been emitted.
      if (syszlSet.ZL2NAME != "" && syszlSet.ZL2NAME != string.Empty && (syszlSet.ZL2DAY != 0 && syszlSet.ZL2DAY != 0))
      {
        // Band 2 counts ages from ZL1DAY+1 through ZL2DAY. With limits 30 and 60 that is 31 to 60
        // days.
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL2USD " }));
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL2RMB " }));
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL2TTL " }));
        // After band 2, ZL8 would start past ZL2DAY.
        lastBandDays = syszlSet.ZL2DAY;
        if (syszlSet.ZL3NAME != "" && syszlSet.ZL3NAME != string.Empty && (syszlSet.ZL3DAY != 0 && syszlSet.ZL3DAY != 0))
        {
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL3USD " }));
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL3RMB " }));
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE ,0),2) as numeric(20,2)) END) as ZL3TTL " }));
          // Each level overwrites lastBandDays, so its final value is the limit of the deepest
          // band emitted.
          lastBandDays = syszlSet.ZL3DAY;
          if (syszlSet.ZL4NAME != "" && syszlSet.ZL4NAME != string.Empty && (syszlSet.ZL4DAY != 0 && syszlSet.ZL4DAY != 0))
          {
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL4USD " }));
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL4RMB " }));
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL4TTL " }));
            lastBandDays = syszlSet.ZL4DAY;
            if (syszlSet.ZL5NAME != "" && syszlSet.ZL5NAME != string.Empty && (syszlSet.ZL5DAY != 0 && syszlSet.ZL5DAY != 0))
            {
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL5USD " }));
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL5RMB " }));
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL5TTL " }));
              lastBandDays = syszlSet.ZL5DAY;
              if (syszlSet.ZL6NAME != "" && syszlSet.ZL6NAME != string.Empty && (syszlSet.ZL6DAY != 0 && syszlSet.ZL6DAY != 0))
              {
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL6USD " }));
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL6RMB " }));
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL6TTL " }));
                lastBandDays = syszlSet.ZL6DAY;
                if (syszlSet.ZL7NAME != "" && syszlSet.ZL7NAME != string.Empty && (syszlSet.ZL7DAY != 0 && syszlSet.ZL7DAY != 0))
                {
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL7USD " }));
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL7RMB " }));
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL7TTL " }));
                  lastBandDays = syszlSet.ZL7DAY;
                }
              }
            }
          }
        }
      }
      // ZL8 needs only a name; its lower bound is the deepest emitted limit, not ZL8DAY.
      if (syszlSet.ZL8NAME != "" && syszlSet.ZL8NAME != string.Empty)
      {
        string[] strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        // All three ZL8 columns use the same lastBandDays, so USD, RMB and TTL for the oldest band
        // cover exactly the same ages.
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL8USD ";
        strSql.Append(string.Concat(strArray));
        strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL8RMB ";
        strSql.Append(string.Concat(strArray));
        strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE ,0),2) as numeric(20,2)) END) as ZL8TTL ";
        strSql.Append(string.Concat(strArray));
      }
      // The ZLTTL totals ignore age, so they can exceed the sum of the band columns when ZL8 is
      // absent or a bill's date column is NULL.
      strSql.Append(",sum(case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLUSD ");
      strSql.Append(",sum(case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLRMB ");
      strSql.Append(",sum(cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2))) as ZLTTLTTL ");
      strSql.Append(" FROM CH_FEE F ");
      // The inner join removes fees without a matching bill before grouping, so such fees never
      // reach any customer total.
      strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
      if (!string.IsNullOrEmpty(condition))
        strSql.Append(" Where " + condition);
      // One output row per distinct F.CUSTOMERNAME, including one for a NULL customer name.
      strSql.Append(" Group by F.CUSTOMERNAME ");
      // Print mode returns the SQL text rather than data. Only the exact string "true" triggers
      // it.
      if (!string.IsNullOrEmpty(printstr) && printstr == "true")
      {
        // A supplied sortstr is appended as given; otherwise the text is ordered by customer name.
        if (!string.IsNullOrEmpty(sortstr))
          strSql.Append(" order by " + sortstr);
        else
          strSql.Append(" order by F.CUSTOMERNAME");
        return new ContentResult()
        {
          Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse()
          {
            Success = true,
            Message = "完成",
            Data = strSql.ToString()
          })
        };
      }
      // Grid sorting comes from DatasetSort.Getsortstring. When it yields nothing, ordering falls
      // back to the customer name.
      string sString = DatasetSort.Getsortstring(sort);
      if (!string.IsNullOrEmpty(sString))
        strSql.Append(" order by " + sString);
      else
        strSql.Append(" order by F.CUSTOMERNAME");
      // The finished SQL is the only parameter sent. Paging is applied afterward from start and
      // limit by GetRptJsonResult.
      List<CustomDbParamter> paramterList = new List<CustomDbParamter>();
      CustomDbParamter customDbParamter = new CustomDbParamter();
      customDbParamter.ParameterName = "@sSQL";
      customDbParamter.DbType = DbType.String;
      customDbParamter.Direction = ParameterDirection.Input;
      customDbParamter.Value = strSql.ToString();
      paramterList.Add(customDbParamter);
      DBDataSetResult msSqlPrcDataSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramterList, "Result_Set");
      string jsonResult = RptHelper.GetRptJsonResult(start, limit, msSqlPrcDataSet, "Result_Set", true, null, "");
      return new ContentResult() { Content = jsonResult };
    }

    /// <summary>
    /// Aging report grouped by salesperson and customer together, one row per distinct pair. A
    /// customer served by two salespeople appears on two rows, and each row's bands cover only that
    /// pair's fees. Everything else follows SaleListData.
    /// </summary>
    public ContentResult SaleCustListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string strdate)
    {
      // Filter preparation is identical across the list actions: check first, then append the
      // visibility fragment.
      condition = SqlCondition.Checked(condition);
      // The session supplies user id, show name and company. Changing which session key is passed
      // as usercode changes whose bills range 3 shows.
      string showname = MsRptNoTotalZlController.GetRangDAStr("index", Convert.ToString(this.Session["USERID"]), Convert.ToString(this.Session["SHOWNAME"]), Convert.ToString(this.Session["COMPANYID"]));
      if (!string.IsNullOrEmpty(showname))
      {
        // Wrapping the caller's filter keeps its OR terms confined, so the visibility fragment
        // applies to all of them.
        if (!string.IsNullOrEmpty(condition))
          condition = "(" + condition + ") and " + showname;
        else
          condition = showname;
      }
      // Band settings come from the session company's sys_zlset row, and only the first row is
      // used.
      SyszlSet syszlSet = MsRptNoTotalZlController.GetZlSet(Convert.ToString(this.Session["COMPANYID"]));
      // The band-1 check runs before strdate is validated, so a company without settings gets the
      // settings error whatever strdate holds.
      if (syszlSet.ZL1NAME == "" || syszlSet.ZL1NAME == string.Empty || syszlSet.ZL1DAY == 0)
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse() { Success = false, Message = "账龄参数未正确设置,不能统计数据", Data = "" }) };
      // lastBandDays starts at band 1 and marks where ZL8 begins if no deeper band is added.
      int lastBandDays = syszlSet.ZL1DAY;
      // Identifier-only strdate, because it is placed after "B." as a column reference.
      if (string.IsNullOrEmpty(strdate) || !Regex.IsMatch(strdate, "^[A-Za-z_][A-Za-z0-9_]*$"))
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse() { Success = false, Message = "日期参数不正确,不能统计数据", Data = "" }) };
      StringBuilder strSql = new StringBuilder();
      // Two key columns lead the select list. Both must reappear in the GROUP BY below, or the
      // statement fails.
      strSql.Append("SELECT B.SALE,F.CUSTOMERNAME AS CUSTNAME ");
      // Band 1 includes every bill aged at most ZL1DAY days, which covers future-dated bills with
      // negative ages.
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL1USD " }));
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL1RMB " }));
      // The TTL column's missing ELSE makes it NULL rather than 0 for a pair with no bill in band
      // 1.
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) end) as ZL1TTL " }));
      // A band level is emitted only when its name is non-empty, its day limit is nonzero and
      // every shallower level was emitted.
      if (syszlSet.ZL2NAME != "" && syszlSet.ZL2NAME != string.Empty && (syszlSet.ZL2DAY != 0 && syszlSet.ZL2DAY != 0))
      {
        // Band 2's lower bound is exclusive and its upper bound inclusive, so an age equal to
        // ZL1DAY stays in band 1.
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL2USD " }));
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL2RMB " }));
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL2TTL " }));
        // lastBandDays follows the deepest band; here it becomes ZL2DAY.
        lastBandDays = syszlSet.ZL2DAY;
        // The chain stops at the first band whose name is empty or whose limit is zero.
        if (syszlSet.ZL3NAME != "" && syszlSet.ZL3NAME != string.Empty && (syszlSet.ZL3DAY != 0 && syszlSet.ZL3DAY != 0))
        {
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL3USD " }));
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL3RMB " }));
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL3TTL " }));
          // After band 3, ZL8 starts past ZL3DAY.
          lastBandDays = syszlSet.ZL3DAY;
          // Band 4 uses ZL3DAY as its exclusive lower bound.
          if (syszlSet.ZL4NAME != "" && syszlSet.ZL4NAME != string.Empty && (syszlSet.ZL4DAY != 0 && syszlSet.ZL4DAY != 0))
          {
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL4USD " }));
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL4RMB " }));
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL4TTL " }));
            // After band 4, ZL8 starts past ZL4DAY.
            lastBandDays = syszlSet.ZL4DAY;
            // Band 5 is reached only if bands 2 to 4 were all configured.
            if (syszlSet.ZL5NAME != "" && syszlSet.ZL5NAME != string.Empty && (syszlSet.ZL5DAY != 0 && syszlSet.ZL5DAY != 0))
            {
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL5USD " }));
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL5RMB " }));
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL5TTL " }));
              // After band 5, ZL8 starts past ZL5DAY.
              lastBandDays = syszlSet.ZL5DAY;
              // Band 6 uses ZL5DAY as its exclusive lower bound.
              if (syszlSet.ZL6NAME != "" && syszlSet.ZL6NAME != string.Empty && (syszlSet.ZL6DAY != 0 && syszlSet.ZL6DAY != 0))
              {
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL6USD " }));
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL6RMB " }));
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE ,0),2) as numeric(20,2)) END) as ZL6TTL " }));
                // After band 6, ZL8 starts past ZL6DAY.
                lastBandDays = syszlSet.ZL6DAY;
                // Band 7 is the deepest bounded band and uses ZL6DAY as its lower bound.
                if (syszlSet.ZL7NAME != "" && syszlSet.ZL7NAME != string.Empty && (syszlSet.ZL7DAY != 0 && syszlSet.ZL7DAY != 0))
                {
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL7USD " }));
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL7RMB " }));
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL7TTL " }));
                  // With all seven bands present, ZL8 starts past ZL7DAY.
                  lastBandDays = syszlSet.ZL7DAY;
                }
              }
            }
          }
        }
      }
      // The oldest band is open-ended and controlled only by whether ZL8NAME is filled in.
      if (syszlSet.ZL8NAME != "" && syszlSet.ZL8NAME != string.Empty)
      {
        string[] strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        // lastBandDays gives ZL8 its lower bound. Example: limits 30, 60, 90 with band 4 blank
        // make ZL8 cover ages 91 and above.
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL8USD ";
        strSql.Append(string.Concat(strArray));
        strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL8RMB ";
        strSql.Append(string.Concat(strArray));
        strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL8TTL ";
        strSql.Append(string.Concat(strArray));
      }
      // Age-independent totals per pair, which include bills beyond the last band or with a NULL
      // date column.
      strSql.Append(",sum(case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLUSD ");
      strSql.Append(",sum(case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLRMB ");
      strSql.Append(",sum(cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2))) as ZLTTLTTL ");
      strSql.Append(" FROM CH_FEE F ");
      // Same inner join as the other list actions; fees without a matching bill are excluded.
      strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
      if (!string.IsNullOrEmpty(condition))
        strSql.Append(" Where " + condition);
      // Grouping on both keys yields one row per salesperson-customer combination.
      strSql.Append(" Group by B.SALE,F.CUSTOMERNAME ");
      // Print mode returns the SQL instead of executing it, ordered by sortstr or by salesperson
      // then customer.
      if (!string.IsNullOrEmpty(printstr) && printstr == "true")
      {
        if (!string.IsNullOrEmpty(sortstr))
          strSql.Append(" order by " + sortstr);
        else
          strSql.Append(" order by B.SALE,F.CUSTOMERNAME");
        return new ContentResult()
        {
          Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse()
          {
            Success = true,
            Message = "完成",
            Data = strSql.ToString()
          })
        };
      }
      // The sort parameter is mapped through DatasetSort.Getsortstring, falling back to
      // salesperson then customer.
      string sString = DatasetSort.Getsortstring(sort);
      if (!string.IsNullOrEmpty(sString))
        strSql.Append(" order by " + sString);
      else
        strSql.Append(" order by B.SALE,F.CUSTOMERNAME");
      // The whole SQL is wrapped in the single @sSQL input parameter the procedure call expects.
      List<CustomDbParamter> paramterList = new List<CustomDbParamter>();
      CustomDbParamter customDbParamter = new CustomDbParamter();
      customDbParamter.ParameterName = "@sSQL";
      customDbParamter.DbType = DbType.String;
      customDbParamter.Direction = ParameterDirection.Input;
      customDbParamter.Value = strSql.ToString();
      paramterList.Add(customDbParamter);
      // The sMsExesqlQry procedure receives the statement, and its result is requested under the
      // name Result_Set.
      DBDataSetResult msSqlPrcDataSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramterList, "Result_Set");
      // GetRptJsonResult turns the Result_Set table into the response JSON using start and limit.
      string jsonResult = RptHelper.GetRptJsonResult(start, limit, msSqlPrcDataSet, "Result_Set", true, null, "");
      return new ContentResult() { Content = jsonResult };
    }

    /// <summary>
    /// Returns the fees behind one salesperson's row as a JavaScript-style array string. It selects
    /// fees of the requested type whose ENTERDATE age is within the company's band 1, that are
    /// still open (AMOUNT differs from SETTLEMENT) and whose FEESTATUS is 0, 8 or 9, oldest first.
    /// Each row carries the bill's descriptive fields, two day counts and the fee's amounts split
    /// by currency. The list actions' strdate and higher bands play no part here.
    /// </summary>
    public string GetPopSaleDetailInfo(string feeType, string param, string saler)
    {
      StringBuilder stringBuilder = new StringBuilder();
      // OPDATE and CUSTOMDATE are converted with style 23, which renders yyyy-mm-dd, so these rows
      // show dates without a time part or culture-dependent formatting.
      stringBuilder.AppendLine("SELECT CONVERT(varchar(100), B.OPDATE, 23) AS OPDATE,B.CUSTOMERNAME AS CUSTNAME,B.SALE,B.BSSOURCE,B.OPLBNAME,B.BSTYPE,B.PORTDISCHARGE,CONVERT(varchar(100), B.CUSTOMDATE, 23) AS CUSTOMDATE,B.MBLNO,B.HBLNO,B.TEU,B.KGS,B.GOODSNAME,B.OP,   ");
      // ACTUALDAY is a correlated subquery on the same fee (C1.GID=F.GID). While the fee is open
      // it counts days from ENTERDATE to now. Otherwise it counts days to the latest settlement
      // time from V_MAX_SETTLEMENTTIME for that customer and bill. An ENTERDATE equal to the
      // literal default date in the CASE yields 0 instead of an age counted from it.
      stringBuilder.AppendLine("(SELECT case when isnull(C1.AMOUNT,0)<>isnull(C1.SETTLEMENT,0) then (case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],ENTERDATE, GETDATE()) end)     ");
      stringBuilder.AppendLine("else (case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],ENTERDATE, S.SETTLETIME) end) end FROM ch_fee AS C1 LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=C1.CUSTOMERNAME AND S.BSNO=C1.BSNO) WHERE C1.GID=F.GID) AS ACTUALDAY,    ");
      // NODAY counts days from ENTERDATE to a due date derived from the client's terms in
      // info_client, matched on SHORTNAME. For the first STLNAME literal, the due date is day
      // 1+STLDATE of the following month. Entered on day 20 with STLDATE 10: back to day 1, plus
      // 10 days is day 11, plus one month gives day 11 of next month. A missing STLDATE counts as
      // 1, giving day 2.
      stringBuilder.AppendLine("(SELECT case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else case when isnull(C2.AMOUNT,0)<>isnull(C2.SETTLEMENT,0) then DATEDIFF([day],ENTERDATE,(CASE C.STLNAME WHEN '月结' THEN     ");
      stringBuilder.AppendLine("DATEADD(month,1,DATEADD(day,ISNULL(CAST(C.STLDATE AS INT),1),DATEADD(day,-Day(ENTERDATE)+1,ENTERDATE)))    ");
      // For the second STLNAME literal, fees entered on days 1 to 15 fall due on day
      // 1+STLFIRSTHALFDATE of the same month; the default of 16 gives day 17. Later fees fall due
      // on day 1+STLMIDDLEDATE of the next month; the default of 1 gives day 2. The CAST to INT
      // requires these client fields to hold whole numbers.
      stringBuilder.AppendLine("WHEN '半月结' THEN (CASE WHEN  DATEPART(DAY, ENTERDATE)<=15 THEN DATEADD(day,ISNULL(CAST(C.STLFIRSTHALFDATE AS INT),16),DATEADD(Day,-Day(ENTERDATE)+1,ENTERDATE))    ");
      stringBuilder.AppendLine("ELSE DATEADD(MONTH,1,DATEADD(day,ISNULL(CAST(C.STLMIDDLEDATE AS INT),1),DATEADD(Day,-Day(ENTERDATE)+1,ENTERDATE))) END)    ");
      // Any other settlement name, or no matching client row, makes the CASE return GETDATE(), so
      // NODAY then equals the fee's age. Fees whose amount equals their settlement use the latest
      // settlement time, as ACTUALDAY does. The default ENTERDATE again yields 0.
      stringBuilder.AppendLine("ELSE GETDATE() END)) else (DATEDIFF([day],ENTERDATE, S.SETTLETIME)) end end FROM ch_fee AS C2 LEFT JOIN info_client C ON (C.SHORTNAME=C2.CUSTOMERNAME)    ");
      stringBuilder.AppendLine("LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=C2.CUSTOMERNAME AND S.BSNO=C2.BSNO) WHERE C2.GID=F.GID) AS NODAY,    ");
      // Every per-fee money column counts only fee type 1. RMBDR is the amount when CURRENCY is
      // 'RMB' and 0 otherwise. When @FEETYPE selects any other type, every such column is 0 for
      // every row.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END,0) AS RMBDR,    ");
      // Each ...AMOUNT column re-sums the same expression over all qualifying fees of the outer
      // row's bill. The inner CH_FEE is also aliased F, so inside the subquery F means the inner
      // row while B still means the outer bill. The repeated filters make the sum cover exactly
      // the fees that can appear as rows for that bill, and every row of one bill carries the same
      // total.
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR    ");
      // Band 1's limit is read from sys_zlset for the session company. TOP 1 ensures the
      // comparison always sees a single value.
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS RMBDRAMOUNT,    ");
      // STL columns carry SETTLEMENT and BAL columns carry AMOUNT-SETTLEMENT, with the same
      // fee-type-1 and currency split as RMBDR.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END,0) AS STLRMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLRMBDRAMOUNT,    ");
      // BALRMBDR wraps the whole difference in ISNULL, so a NULL amount or settlement makes the
      // balance 0 rather than the other operand.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END,0) AS BALRMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALRMBDRAMOUNT,    ");
      // The USD columns repeat the amount, settlement and balance trio for CURRENCY 'USD', each
      // with a matching per-bill subquery total.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END,0) AS USDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS USDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END,0) AS STLUSDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLUSDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END,0) AS BALUSDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALUSDDRAMOUNT,    ");
      // OT columns take amounts in any currency other than USD or RMB, because the nested CASE
      // zeroes both named currencies. A NULL CURRENCY matches neither WHEN, so its amount also
      // lands here.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END,0) AS OTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS OTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END,0) AS STLOTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLOTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END,0) AS BALOTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALOTDRAMOUNT,    ");
      // TTL columns multiply by EXCHANGERATE across all currencies. A missing rate counts as 0, so
      // such a fee adds nothing to the TTL figures. Unlike the list actions, these values are not
      // rounded.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS TTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS TTLDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS STLTTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLTTLDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS BALTTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO  = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALTTLDRAMOUNT   ");
      // The LEFT JOIN keeps fees whose bill is missing. The B.SALE filter then removes them,
      // because a NULL SALE never equals @SALE.
      stringBuilder.AppendLine("FROM CH_FEE F    ");
      stringBuilder.AppendLine("left join v_op_bill as B on F.BSNO=B.BSNO   ");
      // The outer WHERE repeats the subqueries' conditions. Ages here are measured from ENTERDATE,
      // not from the strdate column used by the list actions, and only band 1 applies, so older
      // fees never appear in this list.
      stringBuilder.AppendLine("where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND B.SALE=@SALE  ");
      // Oldest entries come first; the order is fixed and ignores any sort request.
      stringBuilder.AppendLine("ORDER BY ENTERDATE ASC  ");
      // The default configured database is used. All three values are bound as string parameters,
      // and fee type 1 in the CASE expressions compares against the column, not this parameter.
      Database database = DatabaseFactory.CreateDatabase();
      DbCommand dbCommand = database.GetSqlStringCommand(stringBuilder.ToString());
      database.AddInParameter(dbCommand, "@COMPANYID", DbType.String, Convert.ToString(this.Session["COMPANYID"]));
      // A null feeType or saler is bound as an empty string rather than NULL.
      database.AddInParameter(dbCommand, "@FEETYPE", DbType.String, feeType ?? string.Empty);
      database.AddInParameter(dbCommand, "@SALE", DbType.String, saler ?? string.Empty);
      // The array is built by hand. Keys are bare names, and every value, numeric ones included,
      // is a double-quoted string from Convert.ToString, which turns DBNull into an empty string.
      // Only the fee-level columns are written; the per-bill ...AMOUNT columns are read nowhere
      // here.
      string json = "[";
      using (IDataReader dataReader = database.ExecuteReader(dbCommand))
      {
        while (dataReader.Read())
        {
          // Each object is opened here and closed with "}," at the end of the loop body; the last
          // comma is removed after the loop.
          string jsonRowOpened = json + "{";
          json = jsonRowOpened + "SALE:\"" + Convert.ToString(dataReader["SALE"]) + "\",";
          json = json + "BSSOURCE:\"" + Convert.ToString(dataReader["BSSOURCE"]) + "\",";
          json = json + "OPLBNAME:\"" + Convert.ToString(dataReader["OPLBNAME"]) + "\",";
          json = json + "BSTYPE:\"" + Convert.ToString(dataReader["BSTYPE"]) + "\",";
          json = json + "PORTDISCHARGE:\"" + Convert.ToString(dataReader["PORTDISCHARGE"]) + "\",";
          json = json + "OPDATE:\"" + Convert.ToString(dataReader["OPDATE"]) + "\",";
          json = json + "CUSTOMDATE:\"" + Convert.ToString(dataReader["CUSTOMDATE"]) + "\",";
          json = json + "ACTUALDAY:\"" + Convert.ToString(dataReader["ACTUALDAY"]) + "\",";
          json = json + "NODAY:\"" + Convert.ToString(dataReader["NODAY"]) + "\",";
          json = json + "CUSTNAME:\"" + Convert.ToString(dataReader["CUSTNAME"]) + "\",";
          json = json + "MBLNO:\"" + Convert.ToString(dataReader["MBLNO"]) + "\",";
          json = json + "HBLNO:\"" + Convert.ToString(dataReader["HBLNO"]) + "\",";
          json = json + "TEU:\"" + Convert.ToString(dataReader["TEU"]) + "\",";
          json = json + "KGS:\"" + Convert.ToString(dataReader["KGS"]) + "\",";
          json = json + "GOODSNAME:\"" + Convert.ToString(dataReader["GOODSNAME"]) + "\",";
          json = json + "RMBDR:\"" + Convert.ToString(dataReader["RMBDR"]) + "\",";
          json = json + "STLRMBDR:\"" + Convert.ToString(dataReader["STLRMBDR"]) + "\",";
          json = json + "BALRMBDR:\"" + Convert.ToString(dataReader["BALRMBDR"]) + "\",";
          json = json + "USDDR:\"" + Convert.ToString(dataReader["USDDR"]) + "\",";
          json = json + "STLUSDDR:\"" + Convert.ToString(dataReader["STLUSDDR"]) + "\",";
          json = json + "BALUSDDR:\"" + Convert.ToString(dataReader["BALUSDDR"]) + "\",";
          json = json + "OTDR:\"" + Convert.ToString(dataReader["OTDR"]) + "\",";
          json = json + "STLOTDR:\"" + Convert.ToString(dataReader["STLOTDR"]) + "\",";
          json = json + "BALOTDR:\"" + Convert.ToString(dataReader["BALOTDR"]) + "\",";
          json = json + "TTLDR:\"" + Convert.ToString(dataReader["TTLDR"]) + "\",";
          json = json + "STLTTLDR:\"" + Convert.ToString(dataReader["STLTTLDR"]) + "\",";
          json = json + "BALTTLDR:\"" + Convert.ToString(dataReader["BALTTLDR"]) + "\",";
          // OP is the last key and carries no trailing comma inside the object, keeping the
          // object's own field list well formed.
          json = json + "OP:\"" + Convert.ToString(dataReader["OP"]) + "\"";
          json += "},";
        }
        // Close is called explicitly. The using block still disposes the reader if Read or a
        // column lookup throws.
        dataReader.Close();
      }
      // With no rows, json is just "[", which becomes "[]". With two rows, "[{..},{..}," loses its
      // final comma and becomes "[{..},{..}]".
      string trimmedJson = json.EndsWith(",") ? json.Substring(0, json.Length - 1) : json;
      return trimmedJson + "]";
    }

    public string GetPopCustDetailInfo(string feeType, string param, string customer)
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendLine("SELECT B.OPDATE,B.CUSTOMERNAME AS CUSTNAME,B.SALE,B.BSSOURCE,B.OPLBNAME,B.BSTYPE,B.PORTDISCHARGE,B.CUSTOMDATE,B.MBLNO,B.HBLNO,B.TEU,B.KGS,B.GOODSNAME,B.OP,   ");
      // ACTUALDAY counts days to now while the fee is open and to the latest settlement time once
      // it is settled. The default ENTERDATE yields 0.
      stringBuilder.AppendLine("(SELECT case when isnull(C1.AMOUNT,0)<>isnull(C1.SETTLEMENT,0) then (case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],ENTERDATE, GETDATE()) end)     ");
      stringBuilder.AppendLine("else (case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],ENTERDATE, S.SETTLETIME) end) end FROM ch_fee AS C1 LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=C1.CUSTOMERNAME AND S.BSNO=C1.BSNO) WHERE C1.GID=F.GID) AS ACTUALDAY,    ");
      // NODAY uses the same due-date rules from info_client as the salesperson detail: next month
      // for the first settlement name, a day-15 split for the second, and today for anything else.
      stringBuilder.AppendLine("(SELECT case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else case when isnull(C2.AMOUNT,0)<>isnull(C2.SETTLEMENT,0) then DATEDIFF([day],ENTERDATE,(CASE C.STLNAME WHEN '月结' THEN     ");
      stringBuilder.AppendLine("DATEADD(month,1,DATEADD(day,ISNULL(CAST(C.STLDATE AS INT),1),DATEADD(day,-Day(ENTERDATE)+1,ENTERDATE)))    ");
      stringBuilder.AppendLine("WHEN '半月结' THEN (CASE WHEN  DATEPART(DAY, ENTERDATE)<=15 THEN DATEADD(day,ISNULL(CAST(C.STLFIRSTHALFDATE AS INT),16),DATEADD(Day,-Day(ENTERDATE)+1,ENTERDATE))    ");
      stringBuilder.AppendLine("ELSE DATEADD(MONTH,1,DATEADD(day,ISNULL(CAST(C.STLMIDDLEDATE AS INT),1),DATEADD(Day,-Day(ENTERDATE)+1,ENTERDATE))) END)    ");
      stringBuilder.AppendLine("ELSE GETDATE() END)) else (DATEDIFF([day],ENTERDATE, S.SETTLETIME)) end end FROM ch_fee AS C2 LEFT JOIN info_client C ON (C.SHORTNAME=C2.CUSTOMERNAME)    ");
      stringBuilder.AppendLine("LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=C2.CUSTOMERNAME AND S.BSNO=C2.BSNO) WHERE C2.GID=F.GID) AS NODAY,    ");
      // Money columns again count only fee type 1, split into RMB, USD and other currencies, each
      // as amount, settlement and balance.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END,0) AS RMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR    ");
      // This scalar subquery must return one value. More than one sys_zlset row for the company
      // would make the statement fail at run time.
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      // Inside the subquery F is the inner CH_FEE row, and B is the outer bill, so the sum is per
      // bill.
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS RMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END,0) AS STLRMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLRMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END,0) AS BALRMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALRMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END,0) AS USDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS USDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END,0) AS STLUSDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLUSDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END,0) AS BALUSDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALUSDDRAMOUNT,    ");
      // Other-currency columns collect everything that is neither 'USD' nor 'RMB', including fees
      // with a NULL currency.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END,0) AS OTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS OTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END,0) AS STLOTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLOTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END,0) AS BALOTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALOTDRAMOUNT,    ");
      // Converted totals multiply by EXCHANGERATE without rounding, and a missing rate counts as
      // 0.
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS TTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS TTLDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS STLTTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLTTLDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS BALTTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO  = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALTTLDRAMOUNT   ");
      stringBuilder.AppendLine("FROM CH_FEE F    ");
      // The LEFT JOIN keeps fees without a bill, but the customer filter below removes them
      // because a NULL bill customer never matches.
      stringBuilder.AppendLine("left join v_op_bill as B on F.BSNO=B.BSNO   ");
      stringBuilder.AppendLine("where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      // The filter is on the bill's customer, B.CUSTOMERNAME, while CustListData groups by the
      // fee's F.CUSTOMERNAME. A fee charged to a different customer than its bill's customer is
      // selected by the bill.
      stringBuilder.AppendLine("AND B.CUSTOMERNAME=@CUSTOMER  ");
      stringBuilder.AppendLine("ORDER BY ENTERDATE ASC  ");
      Database database = DatabaseFactory.CreateDatabase();
      DbCommand dbCommand = database.GetSqlStringCommand(stringBuilder.ToString());
      database.AddInParameter(dbCommand, "@COMPANYID", DbType.String, Convert.ToString(this.Session["COMPANYID"]));
      database.AddInParameter(dbCommand, "@FEETYPE", DbType.String, feeType ?? string.Empty);
      // A null customer is bound as an empty string.
      database.AddInParameter(dbCommand, "@CUSTOMER", DbType.String, customer ?? string.Empty);
      // The array is hand-built in the same format. CUSTNAME comes first and SALE is not included
      // in these objects.
      string json = "[";
      using (IDataReader dataReader = database.ExecuteReader(dbCommand))
      {
        while (dataReader.Read())
        {
          string jsonRowOpened = json + "{";
          json = jsonRowOpened + "CUSTNAME:\"" + Convert.ToString(dataReader["CUSTNAME"]) + "\",";
          json = json + "BSSOURCE:\"" + Convert.ToString(dataReader["BSSOURCE"]) + "\",";
          json = json + "OPLBNAME:\"" + Convert.ToString(dataReader["OPLBNAME"]) + "\",";
          json = json + "BSTYPE:\"" + Convert.ToString(dataReader["BSTYPE"]) + "\",";
          json = json + "PORTDISCHARGE:\"" + Convert.ToString(dataReader["PORTDISCHARGE"]) + "\",";
          json = json + "OPDATE:\"" + Convert.ToString(dataReader["OPDATE"]) + "\",";
          json = json + "CUSTOMDATE:\"" + Convert.ToString(dataReader["CUSTOMDATE"]) + "\",";
          json = json + "ACTUALDAY:\"" + Convert.ToString(dataReader["ACTUALDAY"]) + "\",";
          json = json + "NODAY:\"" + Convert.ToString(dataReader["NODAY"]) + "\",";
          json = json + "MBLNO:\"" + Convert.ToString(dataReader["MBLNO"]) + "\",";
          json = json + "HBLNO:\"" + Convert.ToString(dataReader["HBLNO"]) + "\",";
          json = json + "TEU:\"" + Convert.ToString(dataReader["TEU"]) + "\",";
          json = json + "KGS:\"" + Convert.ToString(dataReader["KGS"]) + "\",";
          json = json + "GOODSNAME:\"" + Convert.ToString(dataReader["GOODSNAME"]) + "\",";
          json = json + "RMBDR:\"" + Convert.ToString(dataReader["RMBDR"]) + "\",";
          json = json + "STLRMBDR:\"" + Convert.ToString(dataReader["STLRMBDR"]) + "\",";
          json = json + "BALRMBDR:\"" + Convert.ToString(dataReader["BALRMBDR"]) + "\",";
          json = json + "USDDR:\"" + Convert.ToString(dataReader["USDDR"]) + "\",";
          json = json + "STLUSDDR:\"" + Convert.ToString(dataReader["STLUSDDR"]) + "\",";
          json = json + "BALUSDDR:\"" + Convert.ToString(dataReader["BALUSDDR"]) + "\",";
          json = json + "OTDR:\"" + Convert.ToString(dataReader["OTDR"]) + "\",";
          json = json + "STLOTDR:\"" + Convert.ToString(dataReader["STLOTDR"]) + "\",";
          json = json + "BALOTDR:\"" + Convert.ToString(dataReader["BALOTDR"]) + "\",";
          json = json + "TTLDR:\"" + Convert.ToString(dataReader["TTLDR"]) + "\",";
          json = json + "STLTTLDR:\"" + Convert.ToString(dataReader["STLTTLDR"]) + "\",";
          json = json + "BALTTLDR:\"" + Convert.ToString(dataReader["BALTTLDR"]) + "\",";
          json = json + "OP:\"" + Convert.ToString(dataReader["OP"]) + "\"";
          json += "},";
        }
        // Explicit close inside using; disposal still happens on an exception.
        dataReader.Close();
      }
      // A trailing comma is trimmed only when at least one row was written, so no rows give "[]".
      string trimmedJson = json.EndsWith(",") ? json.Substring(0, json.Length - 1) : json;
      return trimmedJson + "]";
    }

    /// <summary>
    /// Fee detail for one salesperson-customer pair: the customer filter of GetPopCustDetailInfo
    /// and the salesperson filter of GetPopSaleDetailInfo applied together. Dates are unformatted,
    /// as in the customer version.
    /// </summary>
    public string GetPopSaleCustDetailInfo(string feeType, string param, string sale, string customer)
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendLine("SELECT B.OPDATE,B.CUSTOMERNAME AS CUSTNAME,B.SALE,B.BSSOURCE,B.OPLBNAME,B.BSTYPE,B.PORTDISCHARGE,B.CUSTOMDATE,B.MBLNO,B.HBLNO,B.TEU,B.KGS,B.GOODSNAME,B.OP,   ");
      // ACTUALDAY and NODAY are computed per fee by subqueries keyed on GID, exactly as in the
      // other detail methods.
      stringBuilder.AppendLine("(SELECT case when isnull(C1.AMOUNT,0)<>isnull(C1.SETTLEMENT,0) then (case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],ENTERDATE, GETDATE()) end)     ");
      stringBuilder.AppendLine("else (case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],ENTERDATE, S.SETTLETIME) end) end FROM ch_fee AS C1 LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=C1.CUSTOMERNAME AND S.BSNO=C1.BSNO) WHERE C1.GID=F.GID) AS ACTUALDAY,    ");
      stringBuilder.AppendLine("(SELECT case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else case when isnull(C2.AMOUNT,0)<>isnull(C2.SETTLEMENT,0) then DATEDIFF([day],ENTERDATE,(CASE C.STLNAME WHEN '月结' THEN     ");
      stringBuilder.AppendLine("DATEADD(month,1,DATEADD(day,ISNULL(CAST(C.STLDATE AS INT),1),DATEADD(day,-Day(ENTERDATE)+1,ENTERDATE)))    ");
      stringBuilder.AppendLine("WHEN '半月结' THEN (CASE WHEN  DATEPART(DAY, ENTERDATE)<=15 THEN DATEADD(day,ISNULL(CAST(C.STLFIRSTHALFDATE AS INT),16),DATEADD(Day,-Day(ENTERDATE)+1,ENTERDATE))    ");
      stringBuilder.AppendLine("ELSE DATEADD(MONTH,1,DATEADD(day,ISNULL(CAST(C.STLMIDDLEDATE AS INT),1),DATEADD(Day,-Day(ENTERDATE)+1,ENTERDATE))) END)    ");
      stringBuilder.AppendLine("ELSE GETDATE() END)) else (DATEDIFF([day],ENTERDATE, S.SETTLETIME)) end end FROM ch_fee AS C2 LEFT JOIN info_client C ON (C.SHORTNAME=C2.CUSTOMERNAME)    ");
      stringBuilder.AppendLine("LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=C2.CUSTOMERNAME AND S.BSNO=C2.BSNO) WHERE C2.GID=F.GID) AS NODAY,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END,0) AS RMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR    ");
      // The band-1 limit comes from the session company's single sys_zlset row.
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      // Per-bill totals use the inner F alias for the summed fees and the outer B for the bill
      // key.
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS RMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END,0) AS STLRMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLRMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END,0) AS BALRMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALRMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END,0) AS USDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS USDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END,0) AS STLUSDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLUSDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END,0) AS BALUSDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALUSDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END,0) AS OTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS OTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END,0) AS STLOTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLOTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END,0) AS BALOTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALOTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS TTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS TTLDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS STLTTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLTTLDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS BALTTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO  = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALTTLDRAMOUNT   ");
      stringBuilder.AppendLine("FROM CH_FEE F    ");
      // Missing bills are filtered out by both bill conditions below, since NULL matches neither
      // parameter.
      stringBuilder.AppendLine("left join v_op_bill as B on F.BSNO=B.BSNO   ");
      stringBuilder.AppendLine("where datediff(day,ENTERDATE,getdate())<=(SELECT ZL1DAY FROM sys_zlset WHERE COMPANYID=@COMPANYID)   ");
      stringBuilder.AppendLine("AND F.FEETYPE=@FEETYPE  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      // Both conditions must hold, so the rows are the intersection of the customer detail and the
      // salesperson detail lists.
      stringBuilder.AppendLine("AND B.CUSTOMERNAME=@CUSTOMER  ");
      stringBuilder.AppendLine("AND B.SALE=@SALE  ");
      stringBuilder.AppendLine("ORDER BY ENTERDATE ASC  ");
      Database database = DatabaseFactory.CreateDatabase();
      DbCommand dbCommand = database.GetSqlStringCommand(stringBuilder.ToString());
      // Four parameters are bound: company, fee type, customer and salesperson. Null arguments
      // become empty strings.
      database.AddInParameter(dbCommand, "@COMPANYID", DbType.String, Convert.ToString(this.Session["COMPANYID"]));
      database.AddInParameter(dbCommand, "@FEETYPE", DbType.String, feeType ?? string.Empty);
      database.AddInParameter(dbCommand, "@CUSTOMER", DbType.String, customer ?? string.Empty);
      database.AddInParameter(dbCommand, "@SALE", DbType.String, sale ?? string.Empty);
      // Objects are assembled in the same bare-key, quoted-value format as the other detail
      // methods.
      string json = "[";
      using (IDataReader dataReader = database.ExecuteReader(dbCommand))
      {
        while (dataReader.Read())
        {
          string jsonRowOpened = json + "{";
          // SALE leads each object because both keys identify the pair.
          json = jsonRowOpened + "SALE:\"" + Convert.ToString(dataReader["SALE"]) + "\",";
          json = json + "CUSTNAME:\"" + Convert.ToString(dataReader["CUSTNAME"]) + "\",";
          json = json + "BSSOURCE:\"" + Convert.ToString(dataReader["BSSOURCE"]) + "\",";
          json = json + "OPLBNAME:\"" + Convert.ToString(dataReader["OPLBNAME"]) + "\",";
          json = json + "BSTYPE:\"" + Convert.ToString(dataReader["BSTYPE"]) + "\",";
          json = json + "PORTDISCHARGE:\"" + Convert.ToString(dataReader["PORTDISCHARGE"]) + "\",";
          json = json + "OPDATE:\"" + Convert.ToString(dataReader["OPDATE"]) + "\",";
          json = json + "CUSTOMDATE:\"" + Convert.ToString(dataReader["CUSTOMDATE"]) + "\",";
          json = json + "ACTUALDAY:\"" + Convert.ToString(dataReader["ACTUALDAY"]) + "\",";
          json = json + "NODAY:\"" + Convert.ToString(dataReader["NODAY"]) + "\",";
          json = json + "CUSTNAME:\"" + Convert.ToString(dataReader["CUSTNAME"]) + "\",";
          json = json + "MBLNO:\"" + Convert.ToString(dataReader["MBLNO"]) + "\",";
          json = json + "HBLNO:\"" + Convert.ToString(dataReader["HBLNO"]) + "\",";
          json = json + "TEU:\"" + Convert.ToString(dataReader["TEU"]) + "\",";
          json = json + "KGS:\"" + Convert.ToString(dataReader["KGS"]) + "\",";
          json = json + "GOODSNAME:\"" + Convert.ToString(dataReader["GOODSNAME"]) + "\",";
          json = json + "RMBDR:\"" + Convert.ToString(dataReader["RMBDR"]) + "\",";
          json = json + "STLRMBDR:\"" + Convert.ToString(dataReader["STLRMBDR"]) + "\",";
          json = json + "BALRMBDR:\"" + Convert.ToString(dataReader["BALRMBDR"]) + "\",";
          json = json + "USDDR:\"" + Convert.ToString(dataReader["USDDR"]) + "\",";
          json = json + "STLUSDDR:\"" + Convert.ToString(dataReader["STLUSDDR"]) + "\",";
          json = json + "BALUSDDR:\"" + Convert.ToString(dataReader["BALUSDDR"]) + "\",";
          json = json + "OTDR:\"" + Convert.ToString(dataReader["OTDR"]) + "\",";
          json = json + "STLOTDR:\"" + Convert.ToString(dataReader["STLOTDR"]) + "\",";
          json = json + "BALOTDR:\"" + Convert.ToString(dataReader["BALOTDR"]) + "\",";
          json = json + "TTLDR:\"" + Convert.ToString(dataReader["TTLDR"]) + "\",";
          json = json + "STLTTLDR:\"" + Convert.ToString(dataReader["STLTTLDR"]) + "\",";
          json = json + "BALTTLDR:\"" + Convert.ToString(dataReader["BALTTLDR"]) + "\",";
          json = json + "OP:\"" + Convert.ToString(dataReader["OP"]) + "\"";
          json += "},";
        }
        dataReader.Close();
      }
      // The final comma is trimmed before the closing bracket, giving "[]" for an empty result.
      string trimmedJson = json.EndsWith(",") ? json.Substring(0, json.Length - 1) : json;
      return trimmedJson + "]";
    }

    public string GetPopCustDetailInfo33(string feeType, string param, string customer)
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendLine("SELECT CONVERT(varchar(100), B.OPDATE, 23) AS OPDATE,B.CUSTOMERNAME AS CUSTNAME,B.SALE,B.BSSOURCE,B.OPLBNAME,B.BSTYPE,B.PORTDISCHARGE,CONVERT(varchar(100), B.CUSTOMDATE, 23) AS CUSTOMDATE,B.MBLNO,B.HBLNO,B.TEU,B.KGS,B.GOODSNAME,B.OP,   ");
      stringBuilder.AppendLine("(SELECT case when isnull(C1.AMOUNT,0)<>isnull(C1.SETTLEMENT,0) then (case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],ENTERDATE, GETDATE()) end)     ");
      stringBuilder.AppendLine("else (case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],ENTERDATE, S.SETTLETIME) end) end FROM ch_fee AS C1 LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=C1.CUSTOMERNAME AND S.BSNO=C1.BSNO) WHERE C1.GID=F.GID) AS ACTUALDAY,    ");
      stringBuilder.AppendLine("(SELECT case ENTERDATE when '1900-01-01 00:00:00.000' then 0 else case when isnull(C2.AMOUNT,0)<>isnull(C2.SETTLEMENT,0) then DATEDIFF([day],ENTERDATE,(CASE C.STLNAME WHEN '月结' THEN     ");
      stringBuilder.AppendLine("DATEADD(month,1,DATEADD(day,ISNULL(CAST(C.STLDATE AS INT),1),DATEADD(day,-Day(ENTERDATE)+1,ENTERDATE)))    ");
      stringBuilder.AppendLine("WHEN '半月结' THEN (CASE WHEN  DATEPART(DAY, ENTERDATE)<=15 THEN DATEADD(day,ISNULL(CAST(C.STLFIRSTHALFDATE AS INT),16),DATEADD(Day,-Day(ENTERDATE)+1,ENTERDATE))    ");
      stringBuilder.AppendLine("ELSE DATEADD(MONTH,1,DATEADD(day,ISNULL(CAST(C.STLMIDDLEDATE AS INT),1),DATEADD(Day,-Day(ENTERDATE)+1,ENTERDATE))) END)    ");
      stringBuilder.AppendLine("ELSE GETDATE() END)) else (DATEDIFF([day],ENTERDATE, S.SETTLETIME)) end end FROM ch_fee AS C2 LEFT JOIN info_client C ON (C.SHORTNAME=C2.CUSTOMERNAME)    ");
      stringBuilder.AppendLine("LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=C2.CUSTOMERNAME AND S.BSNO=C2.BSNO) WHERE C2.GID=F.GID) AS NODAY,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END,0) AS RMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS RMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END,0) AS STLRMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLRMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END,0) AS BALRMBDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALRMBDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END,0) AS USDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS USDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END,0) AS STLUSDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLUSDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END,0) AS BALUSDDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALUSDDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END,0) AS OTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS OTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END,0) AS STLOTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLOTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END,0) AS BALOTDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALOTDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS TTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS TTLDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS STLTTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO = B.BSNO  ");
      stringBuilder.AppendLine(") AS STLTTLDRAMOUNT,    ");
      stringBuilder.AppendLine("isnull(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END,0) AS BALTTLDR,    ");
      stringBuilder.AppendLine("(SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR    ");
      stringBuilder.AppendLine("FROM CH_FEE F where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND F.BSNO  = B.BSNO  ");
      stringBuilder.AppendLine(") AS BALTTLDRAMOUNT   ");
      stringBuilder.AppendLine("FROM CH_FEE F    ");
      stringBuilder.AppendLine("left join v_op_bill as B on F.BSNO=B.BSNO   ");
      stringBuilder.AppendLine("where datediff(day,ENTERDATE,getdate())<=(SELECT TOP 1 ZL1DAY FROM sys_zlset WHERE COMPANYID='" + Convert.ToString(this.Session["COMPANYID"]) + "')   ");
      stringBuilder.AppendLine("AND F.FEETYPE='" + feeType + "'  and F.AMOUNT<>F.SETTLEMENT and (F.FEESTATUS=0 or F.FEESTATUS=8 or F.FEESTATUS=9)    ");
      stringBuilder.AppendLine("AND B.CUSTOMERNAME='" + customer + "'  ");
      stringBuilder.AppendLine("ORDER BY ENTERDATE ASC  ");
      Database database = DatabaseFactory.CreateDatabase();
      string json = "[";
      return json;
    }

    public string GetPopSaleCustDetailInfo22(string feeType, string param, string sale, string customer)
    {
      string str = string.Empty;
      return str;
    }

    /// <summary>
    /// Grand totals for the same bands with no grouping: one row covering every fee that passes the
    /// filter. It has no print mode, no ORDER BY and no sortstr parameter. The band columns and
    /// ZLTTL columns match the grouped actions, so its figures equal the sum of their rows for the
    /// same filter.
    /// </summary>
    public ContentResult SumListData(int start, int limit, string condition, string sort, string strdate)
    {
      // The caller's filter is checked and combined with the visibility fragment just as in the
      // grouped actions, so totals respect the same range.
      condition = SqlCondition.Checked(condition);
      // An empty fragment leaves the caller's filter alone; "1=2" makes the single row all NULLs
      // or zeros.
      string showname = MsRptNoTotalZlController.GetRangDAStr("index", Convert.ToString(this.Session["USERID"]), Convert.ToString(this.Session["SHOWNAME"]), Convert.ToString(this.Session["COMPANYID"]));
      if (!string.IsNullOrEmpty(showname))
      {
        if (!string.IsNullOrEmpty(condition))
          condition = "(" + condition + ") and " + showname;
        else
          condition = showname;
      }
      // Band settings come from the session company; the same band-1 check follows.
      SyszlSet syszlSet = MsRptNoTotalZlController.GetZlSet(Convert.ToString(this.Session["COMPANYID"]));
      // Without band 1 no columns can be built, so the settings error is returned.
      if (syszlSet.ZL1NAME == "" || syszlSet.ZL1NAME == string.Empty || syszlSet.ZL1DAY == 0)
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse() { Success = false, Message = "账龄参数未正确设置,不能统计数据", Data = "" }) };
      int lastBandDays = syszlSet.ZL1DAY;
      // strdate must be a bare identifier because it becomes "B.<strdate>".
      if (string.IsNullOrEmpty(strdate) || !Regex.IsMatch(strdate, "^[A-Za-z_][A-Za-z0-9_]*$"))
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(new JsonResponse() { Success = false, Message = "日期参数不正确,不能统计数据", Data = "" }) };
      StringBuilder strSql = new StringBuilder();
      // There is no key column, so the select list starts with the first band.
      strSql.Append("SELECT ");
      // The first band column has no leading comma because it directly follows "SELECT ". Every
      // later column starts with a comma.
      strSql.Append(string.Concat(new object[5]{ " sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL1USD " }));
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL1RMB " }));
      // Band 1's TTL is NULL when no filtered bill falls within ZL1DAY, because the CASE has no
      // ELSE.
      strSql.Append(string.Concat(new object[5]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL1DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) end) as ZL1TTL " }));
      // Bands 2 to 7 nest exactly as in the grouped actions: each needs a name, a nonzero limit
      // and all earlier bands.
      if (syszlSet.ZL2NAME != "" && syszlSet.ZL2NAME != string.Empty && (syszlSet.ZL2DAY != 0 && syszlSet.ZL2DAY != 0))
      {
        // Band 2 covers ages from ZL1DAY+1 through ZL2DAY.
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL2USD " }));
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL2RMB " }));
        strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL2DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL1DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL2TTL " }));
        // lastBandDays follows each emitted band so ZL8 starts after the deepest one.
        lastBandDays = syszlSet.ZL2DAY;
        if (syszlSet.ZL3NAME != "" && syszlSet.ZL3NAME != string.Empty && (syszlSet.ZL3DAY != 0 && syszlSet.ZL3DAY != 0))
        {
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL3USD " }));
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL3RMB " }));
          strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL3DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL2DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL3TTL " }));
          lastBandDays = syszlSet.ZL3DAY;
          if (syszlSet.ZL4NAME != "" && syszlSet.ZL4NAME != string.Empty && (syszlSet.ZL4DAY != 0 && syszlSet.ZL4DAY != 0))
          {
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL4USD " }));
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL4RMB " }));
            strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL4DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL3DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL4TTL " }));
            lastBandDays = syszlSet.ZL4DAY;
            if (syszlSet.ZL5NAME != "" && syszlSet.ZL5NAME != string.Empty && (syszlSet.ZL5DAY != 0 && syszlSet.ZL5DAY != 0))
            {
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL5USD " }));
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL5RMB " }));
              strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL5DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL4DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL5TTL " }));
              lastBandDays = syszlSet.ZL5DAY;
              if (syszlSet.ZL6NAME != "" && syszlSet.ZL6NAME != string.Empty && (syszlSet.ZL6DAY != 0 && syszlSet.ZL6DAY != 0))
              {
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL6USD " }));
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL6RMB " }));
                strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL6DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL5DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL6TTL " }));
                lastBandDays = syszlSet.ZL6DAY;
                if (syszlSet.ZL7NAME != "" && syszlSet.ZL7NAME != string.Empty && (syszlSet.ZL7DAY != 0 && syszlSet.ZL7DAY != 0))
                {
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL7USD " }));
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL7RMB " }));
                  strSql.Append(string.Concat(new object[9]{ ",sum(case when datediff(day,B.", strdate, ",getdate())<=", syszlSet.ZL7DAY, " and datediff(day,B.", strdate, ",getdate())>", syszlSet.ZL6DAY, " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL7TTL " }));
                  lastBandDays = syszlSet.ZL7DAY;
                }
              }
            }
          }
        }
      }
      // The open-ended ZL8 band depends only on ZL8NAME.
      if (syszlSet.ZL8NAME != "" && syszlSet.ZL8NAME != string.Empty)
      {
        string[] strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        // Its lower bound is the deepest emitted limit. Example: with only bands 1 and 2 at 30 and
        // 60, ZL8 counts ages 61 and above.
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL8USD ";
        strSql.Append(string.Concat(strArray));
        strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL8RMB ";
        strSql.Append(string.Concat(strArray));
        strArray = new string[5];
        strArray[0] = ",sum(case when datediff(day,B.";
        strArray[1] = strdate;
        strArray[2] = ",getdate())>";
        strArray[3] = lastBandDays.ToString();
        strArray[4] = " then cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) END) as ZL8TTL ";
        strSql.Append(string.Concat(strArray));
      }
      // Age-independent totals over the whole filtered set, including ages past the last band.
      strSql.Append(",sum(case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLUSD ");
      strSql.Append(",sum(case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLRMB ");
      strSql.Append(",sum(cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2))) as ZLTTLTTL ");
      strSql.Append(" FROM CH_FEE F ");
      // Fees without a matching bill are excluded by the inner join before summing.
      strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
      // Without any condition the totals cover every joined fee.
      if (!string.IsNullOrEmpty(condition))
        strSql.Append(" Where " + condition);
      // Without GROUP BY the statement returns exactly one row, which is passed to the procedure
      // as @sSQL.
      List<CustomDbParamter> paramterList = new List<CustomDbParamter>();
      CustomDbParamter customDbParamter = new CustomDbParamter();
      customDbParamter.ParameterName = "@sSQL";
      customDbParamter.DbType = DbType.String;
      customDbParamter.Direction = ParameterDirection.Input;
      customDbParamter.Value = strSql.ToString();
      paramterList.Add(customDbParamter);
      // The same sMsExesqlQry procedure and Result_Set table name as the grouped actions.
      DBDataSetResult msSqlPrcDataSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramterList, "Result_Set");
      // start and limit still go to GetRptJsonResult, though the result has only one row.
      string jsonResult = RptHelper.GetRptJsonResult(start, limit, msSqlPrcDataSet, "Result_Set", true, null, "");
      return new ContentResult() { Content = jsonResult };
    }

    /// <summary>
    /// Returns a WHERE fragment limiting bills to what the user may see, driven by the first
    /// VW_User_Authority row named modNoTotalZlRange for the user. VISIBLERANGE "4", or no row,
    /// gives "1=2", which matches nothing. "3" limits to bills where the user is OP or SALE. "2"
    /// with tb "index" limits to everyone in the user's department and company, otherwise to the
    /// company. "1" limits to the company. Any other value returns an empty string, meaning no
    /// limit.
    /// </summary>
    public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
    {
      string rangeCondition = "";
      StringBuilder authoritySql = new StringBuilder();
      authoritySql.Append("SELECT ");
      authoritySql.Append(" VISIBLERANGE,OPERATERANGE ");
      authoritySql.Append("  from VW_User_Authority ");
      // The authority row is chosen by the fixed name modNoTotalZlRange, the user id parameter and
      // ISDELETE=0.
      authoritySql.Append("  where [NAME]='modNoTotalZlRange' and USERID=@USERID and ISDELETE=0");
      // These defaults apply when the user has no matching authority row, so such a user gets an
      // empty report rather than an unrestricted one.
      string visibleRange = "4";
      string operateRange = "4";
      Database database = DatabaseFactory.CreateDatabase();
      DbCommand authorityCommand = database.GetSqlStringCommand(authoritySql.ToString());
      database.AddInParameter(authorityCommand, "@USERID", DbType.String, userid ?? string.Empty);
      // The reader is not in a using block; the finally below disposes it even if a column read
      // throws.
      IDataReader dataReader = database.ExecuteReader(authorityCommand);
      try
      {
        while (dataReader.Read())
        {
          visibleRange = Convert.ToString(dataReader["VISIBLERANGE"]);
          operateRange = Convert.ToString(dataReader["OPERATERANGE"]);
          // Only the first row counts; the loop exits after one read, so extra authority rows are
          // ignored.
          break;
        }
        dataReader.Close();
      }
      finally
      {
        dataReader?.Dispose();
      }
      if (visibleRange == "4")
      {
        // "1=2" is always false. And-ed with the caller's filter it returns no rows while keeping
        // the SQL valid.
        rangeCondition = "1=2";
      }
      else
      {
        string[] strArray;
        if (visibleRange == "3")
        {
          strArray = new string[5];
          strArray[0] = " (B.OP='";
          // usercode, to which callers pass SHOWNAME, is quoted with single quotes doubled, so a
          // name containing an apostrophe stays inside the literal. A null usercode makes both
          // pieces empty and the fragment compares against ''.
          strArray[1] = usercode?.Replace("'", "''");
          strArray[2] = "' OR B.SALE='";
          strArray[3] = usercode?.Replace("'", "''");
          strArray[4] = "')";
          rangeCondition = string.Concat(strArray);
        }
        else if (visibleRange == "2")
        {
          // Department scope applies only for tb "index", the value every caller in this class
          // passes. Other tb values, like range "1", fall back to comparing upper-cased B.Corpid
          // with companyid as given. Only the column is upper-cased, so that comparison matches
          // only when companyid is already upper case.
          if (tb == "index")
          {
            RangeDA rangeDa = new RangeDA();
            // RangeDA.GetDEPTNAME supplies the department for the user id. The query then lists
            // the SHOWNAME of users who belong both to the given company and to that department.
            string deptname = rangeDa.GetDEPTNAME(userid);
            StringBuilder deptUsersSql = new StringBuilder();
            deptUsersSql.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand deptCommand = db.GetSqlStringCommand(deptUsersSql.ToString());
            db.AddInParameter(deptCommand, "@COMPANYID", DbType.String, companyid ?? string.Empty);
            db.AddInParameter(deptCommand, "@DEPTNAME", DbType.String, deptname ?? string.Empty);
            // A second reader is opened on its own command; its finally block disposes it whatever
            // happens in the loop.
            IDataReader idataReader = db.ExecuteReader(deptCommand);
            try
            {
              rangeCondition = "";
              while (idataReader.Read())
              {
                // The first name opens the parenthesis without closing it, and later names add
                // "or" terms. The closing parenthesis is appended once after the loop. Example
                // with users a and b: " (B.OP='a' OR B.SALE='a' or B.OP='b' OR B.SALE='b')".
                if (rangeCondition == "")
                {
                  strArray = new string[5];
                  strArray[0] = " (B.OP='";
                  // Names from the user table get their single quotes doubled before being placed
                  // inside the literals.
                  strArray[1] = Convert.ToString(idataReader["SHOWNAME"]).Replace("'", "''");
                  strArray[2] = "' OR B.SALE='";
                  strArray[3] = Convert.ToString(idataReader["SHOWNAME"]).Replace("'", "''");
                  strArray[4] = "'";
                  rangeCondition = string.Concat(strArray);
                }
                else
                {
                  strArray = new string[6];
                  strArray[0] = rangeCondition;
                  strArray[1] = " or B.OP='";
                  strArray[2] = Convert.ToString(idataReader["SHOWNAME"]).Replace("'", "''");
                  strArray[3] = "' OR B.SALE='";
                  strArray[4] = Convert.ToString(idataReader["SHOWNAME"]).Replace("'", "''");
                  strArray[5] = "'";
                  rangeCondition = string.Concat(strArray);
                }
              }
              // An empty department gives "1=2", so an open parenthesis is never left behind.
              rangeCondition = rangeCondition == "" ? "1=2" : rangeCondition + ")";
              idataReader.Close();
            }
            finally
            {
              idataReader?.Dispose();
            }
          }
          else
            rangeCondition = " UPPER(B.Corpid)='" + companyid?.Replace("'", "''") + "'";
        }
        else if (visibleRange == "1")
          rangeCondition = " UPPER(B.Corpid)='" + companyid?.Replace("'", "''") + "'";
      }
      // Callers wrap their own filter in parentheses and append this fragment with "and".
      return rangeCondition;
    }

    /// <summary>
    /// Returns the session company's band settings as JSON with Success, Message and a lower-case
    /// data property holding the SyszlSet. When nothing is saved, data is a fresh SyszlSet.
    /// </summary>
    public ContentResult GetZlSet()
    {
      string msg = JsonConvert.Serialize(new { Success = true, Message = "查询成功", data = MsRptNoTotalZlController.GetZlSet(Convert.ToString(this.Session["COMPANYID"])) });
      return new ContentResult() { Content = msg };
    }

    /// <summary>
    /// Reads the band settings for a company and returns the first row found. With no rows it
    /// returns a new SyszlSet, which the list actions reject when its first name is empty or its
    /// first limit is 0.
    /// </summary>
    public static SyszlSet GetZlSet(string companyid)
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append("SELECT GID,ZL1NAME,ZL1DAY,ZL2NAME,ZL2DAY,ZL3NAME,ZL3DAY,ZL4NAME,ZL4DAY,ZL5NAME,ZL5DAY,ZL6NAME,ZL6DAY,ZL7NAME,ZL7DAY,ZL8NAME,ZL8DAY from sys_zlset");
      stringBuilder.Append(" Where COMPANYID=@COMPANYID");
      Database database = DatabaseFactory.CreateDatabase();
      DbCommand dbCommand = database.GetSqlStringCommand(stringBuilder.ToString());
      // A null company id is bound as an empty string.
      database.AddInParameter(dbCommand, "@COMPANYID", DbType.String, companyid ?? string.Empty);
      List<SyszlSet> syszlSetList = new List<SyszlSet>();
      using (IDataReader dataReader = database.ExecuteReader(dbCommand))
      {
        while (dataReader.Read())
        {
          SyszlSet syszlSet = new SyszlSet();
          syszlSet.GID = Convert.ToString(dataReader["GID"]);
          // Convert.ToString turns a NULL name into "", which the band checks treat as not
          // configured.
          syszlSet.ZL1NAME = Convert.ToString(dataReader["ZL1NAME"]);
          // A NULL day column is skipped, so the property keeps whatever a new SyszlSet holds.
          // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767.
          if (dataReader["ZL1DAY"] != DBNull.Value)
            syszlSet.ZL1DAY = Convert.ToInt16(dataReader["ZL1DAY"]);
          syszlSet.ZL2NAME = Convert.ToString(dataReader["ZL2NAME"]);
          if (dataReader["ZL2DAY"] != DBNull.Value)
            syszlSet.ZL2DAY = Convert.ToInt16(dataReader["ZL2DAY"]);
          syszlSet.ZL3NAME = Convert.ToString(dataReader["ZL3NAME"]);
          if (dataReader["ZL3DAY"] != DBNull.Value)
            syszlSet.ZL3DAY = Convert.ToInt16(dataReader["ZL3DAY"]);
          syszlSet.ZL4NAME = Convert.ToString(dataReader["ZL4NAME"]);
          if (dataReader["ZL4DAY"] != DBNull.Value)
            syszlSet.ZL4DAY = Convert.ToInt16(dataReader["ZL4DAY"]);
          syszlSet.ZL5NAME = Convert.ToString(dataReader["ZL5NAME"]);
          if (dataReader["ZL5DAY"] != DBNull.Value)
            syszlSet.ZL5DAY = Convert.ToInt16(dataReader["ZL5DAY"]);
          syszlSet.ZL6NAME = Convert.ToString(dataReader["ZL6NAME"]);
          if (dataReader["ZL6DAY"] != DBNull.Value)
            syszlSet.ZL6DAY = Convert.ToInt16(dataReader["ZL6DAY"]);
          syszlSet.ZL7NAME = Convert.ToString(dataReader["ZL7NAME"]);
          if (dataReader["ZL7DAY"] != DBNull.Value)
            syszlSet.ZL7DAY = Convert.ToInt16(dataReader["ZL7DAY"]);
          // ZL8DAY is read and returned for the settings page, though the list actions derive the
          // ZL8 range from the deepest bounded band instead.
          syszlSet.ZL8NAME = Convert.ToString(dataReader["ZL8NAME"]);
          if (dataReader["ZL8DAY"] != DBNull.Value)
            syszlSet.ZL8DAY = Convert.ToInt16(dataReader["ZL8DAY"]);
          syszlSetList.Add(syszlSet);
        }
        dataReader.Close();
      }
      // Rows beyond the first are ignored. SaveZlSet keeps one row per company, so normally there
      // is only one.
      if (syszlSetList.Count > 0)
        return syszlSetList[0];
      else
        return new SyszlSet();
    }

    /// <summary>
    /// Replaces the company's band settings with the posted JSON. The delete and insert run in one
    /// transaction, so if either fails the previous row is restored and the response reports
    /// failure.
    /// </summary>
    public ContentResult SaveZlSet(string data)
    {
      SyszlSet model = JsonConvert.Deserialize<SyszlSet>(data);
      bool flag = true;
      string str = "";
      // The COMPANYID in the posted data is overwritten with the session value. Both commands then
      // use only the session company, so a request writes only that company's settings.
      model.COMPANYID = Convert.ToString(this.Session["COMPANYID"]);
      DBResult dbResult = new DBResult();
      if (flag)
      {
        Database database = DatabaseFactory.CreateDatabase();
        using (DbConnection connection = database.CreateConnection())
        {
          // The connection is opened explicitly because the transaction is started on it, and both
          // commands run under that transaction.
          connection.Open();
          DbTransaction transaction = connection.BeginTransaction();
          try
          {
            // Deleting every row for the company first keeps sys_zlset at one row per company.
            // GetZlSet and the detail queries' scalar subqueries depend on that.
            DbCommand deleteCommand = database.GetSqlStringCommand("delete from sys_zlset where COMPANYID=@COMPANYID ");
            deleteCommand.Parameters.Clear();
            database.AddInParameter(deleteCommand, "@COMPANYID", DbType.String, Convert.ToString(this.Session["COMPANYID"]));
            database.ExecuteNonQuery(deleteCommand, transaction);
            // GID comes from the posted model as is. The ZL*DAY values are bound as Int16,
            // matching how GetZlSet reads them back.
            DbCommand insertCommand = database.GetSqlStringCommand("insert into sys_zlset (GID,COMPANYID ,ZL1NAME,ZL1DAY,ZL2NAME,ZL2DAY,ZL3NAME,ZL3DAY,ZL4NAME,ZL4DAY,ZL5NAME,ZL5DAY,ZL6NAME,ZL6DAY,ZL7NAME,ZL7DAY,ZL8NAME,ZL8DAY) \r\n                                   values (@GID,@COMPANYID ,@ZL1NAME,@ZL1DAY,@ZL2NAME,@ZL2DAY,@ZL3NAME,@ZL3DAY,@ZL4NAME,@ZL4DAY,@ZL5NAME,@ZL5DAY,@ZL6NAME,@ZL6DAY,@ZL7NAME,@ZL7DAY,@ZL8NAME,@ZL8DAY) ");
            insertCommand.Parameters.Clear();
            database.AddInParameter(insertCommand, "@GID", DbType.String, model.GID);
            database.AddInParameter(insertCommand, "@COMPANYID", DbType.String, model.COMPANYID);
            database.AddInParameter(insertCommand, "@ZL1NAME", DbType.String, model.ZL1NAME);
            database.AddInParameter(insertCommand, "@ZL1DAY", DbType.Int16, model.ZL1DAY);
            database.AddInParameter(insertCommand, "@ZL2NAME", DbType.String, model.ZL2NAME);
            database.AddInParameter(insertCommand, "@ZL2DAY", DbType.Int16, model.ZL2DAY);
            database.AddInParameter(insertCommand, "@ZL3NAME", DbType.String, model.ZL3NAME);
            database.AddInParameter(insertCommand, "@ZL3DAY", DbType.Int16, model.ZL3DAY);
            database.AddInParameter(insertCommand, "@ZL4NAME", DbType.String, model.ZL4NAME);
            database.AddInParameter(insertCommand, "@ZL4DAY", DbType.Int16, model.ZL4DAY);
            database.AddInParameter(insertCommand, "@ZL5NAME", DbType.String, model.ZL5NAME);
            database.AddInParameter(insertCommand, "@ZL5DAY", DbType.Int16, model.ZL5DAY);
            database.AddInParameter(insertCommand, "@ZL6NAME", DbType.String, model.ZL6NAME);
            database.AddInParameter(insertCommand, "@ZL6DAY", DbType.Int16, model.ZL6DAY);
            database.AddInParameter(insertCommand, "@ZL7NAME", DbType.String, model.ZL7NAME);
            database.AddInParameter(insertCommand, "@ZL7DAY", DbType.Int16, model.ZL7DAY);
            database.AddInParameter(insertCommand, "@ZL8NAME", DbType.String, model.ZL8NAME);
            database.AddInParameter(insertCommand, "@ZL8DAY", DbType.Int16, model.ZL8DAY);
            database.ExecuteNonQuery(insertCommand, transaction);
            // Commit happens only after both commands succeed; until then other readers still see
            // the old row or block, depending on the database's isolation.
            transaction.Commit();
            dbResult.Success = true;
            dbResult.Message = "保存成功！";
          }
          catch (Exception)
          {
            // Any exception rolls back the delete as well. Only a generic message is returned, and
            // the exception detail is discarded.
            transaction.Rollback();
            dbResult.Success = false;
            dbResult.Message = "保存出现错误，请重试或联系系统管理员";
          }
        }
        // The outcome is wrapped in a JsonResponse with Success and Message only; no data is
        // echoed back.
        JsonResponse jsonResponse = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(jsonResponse) };
      }
      else
      {
        JsonResponse jsonResponse = new JsonResponse() { Success = false, Message = str + "重复,不允许保存！" };
        return new ContentResult() { Content = JsonConvert.Serialize<JsonResponse>(jsonResponse) };
      }
    }
  }
}
