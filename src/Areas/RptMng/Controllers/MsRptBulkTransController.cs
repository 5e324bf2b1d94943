/*
 * Builds a per-bill truck transport report for a date range and returns it as paged JSON. QryData
 * reads the start and end dates from the request and embeds them in one long SQL statement. It
 * appends the client filter and passes the whole text as the @sSQL parameter to the sMsExesqlQry
 * procedure. RptHelper then turns the Result_Set table into JSON using the paging values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.Areas.RptMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using System.Data;
using System.Data.Common;
namespace CalbeRo.Areas.RptMng.Controllers
{
    [JsonRequestBehavior]
    public class MsRptBulkTransController : Controller
    {

        public ActionResult Index()
        {
            return View();
        }
       

 /// <summary>
 /// Each undeleted TMSWLBIL row whose DASJ date falls in the range yields one row. The bill table
 /// is the preserved side of the right outer join, so bills with no fuel or cost rows still appear.
 /// A bill whose TRUCKNO matches no TMSWLTRUCK GID keeps null truck columns.
 /// </summary>
 public ContentResult QryData(int start, int limit, string condition,string sort)
        {
            // Single quotes are doubled because both dates are pasted directly into quoted SQL
            // literals; a missing value becomes empty.
            string sdate = (Request["ftimestart"] ?? "").Replace("'", "''");
            string edate = (Request["ftimeend"] ?? "").Replace("'", "''");
             
            StringBuilder builder = new StringBuilder();
            // The inner union merges two sources per truck and bill: fuel loads from TMSWLBILSL,
            // with zeroed mileage columns, and summed costs from RPTTRUCKFUNCCost keyed by WLCNO.
            // Each branch gives at most one row per truck and bill, so the outer MAX keeps the
            // larger value; for example, fuel 120 from TMSWLBILSL and 80 from the cost table gives
            // FUELQTY 120. The date tests compare CONVERT style 120 text, so the request dates
            // must be yyyy-mm-dd for string order to match date order. EXPDATE shows two
            // dd/mm/yyyy dates joined by a tilde.
            builder.Append(@"SELECT TRUCKNO,

      CONVERT(CHAR(10),EXPDATE,103)+' ~  '+CONVERT(CHAR(10),PUTEXPDATE,103) as EXPDATE,
                  
                  CASE WHEN EATREALMIL <0 THEN 0 ELSE EATREALMIL END AS REALMIL,
                   CASE WHEN EATOVERLODMIL <0 THEN 0 ELSE EATOVERLODMIL END AS OVERLOADMIL, CASE WHEN EATNOLOADMIL < 0 THEN 0 ELSE EATNOLOADMIL END AS NOLOADMIL,
                  
                 CASE WHEN EATIN < 0 THEN 0 ELSE EATIN END AS LOADCOUNT, CASE WHEN EATOUT < 0 THEN 0 ELSE EATOUT END AS UNLOADCOUNT, 
        
         CASE WHEN EATNETWEIGHT < 0 THEN 0 ELSE EATNETWEIGHT END AS WEIGHT, CASE WHEN EATTMILE < 0 THEN 0 ELSE EATTMILE END AS TONMIL,
          CASE WHEN RATEDFUEL < 0 THEN 0 ELSE RATEDFUEL END AS RATEDFUEL , CASE WHEN FUELQTY < 0 THEN 0 ELSE FUELQTY END AS FUELQTY, 
          CASE WHEN TRANSTOTAL < 0 THEN 0 ELSE TRANSTOTAL END AS TRANSTOTAL, GID
        
        FROM 
                 (
                     SELECT TMSWLTRUCK.GID AS TRUCKGID, TMSWLTRUCK.TRUCKNO AS TRUCKNO, TMSWLBIL.TRUCKNO AS BILTRUCKNO, 
                     TMSWLBIL.GID AS BILGID, TMSWLBIL.DASJ, TMSWLBIL.BILLNO, TMSWLTRUCK.FLAG AS ISUSE,
 TMSWLTRUCK.NSDQDATE AS EXPDATE, TMSWLTRUCK.PUTEXPDATE AS PUTEXPDATE,
                   CAST(COALESCE(EATREALMIL, 0) AS NUMERIC(18, 2)) AS EATREALMIL, CAST(COALESCE(EATOVERLODMIL, 0) AS NUMERIC(18, 2)) 
                  AS EATOVERLODMIL, CAST(COALESCE(EATNOLOADMIL, 0) AS NUMERIC(18, 2)) AS EATNOLOADMIL, 
                  CAST(COALESCE(EATIN, 0) AS NUMERIC(18, 2)) AS EATIN, CAST(COALESCE(EATOUT, 0) AS NUMERIC(18, 2)) AS EATOUT, 
                  CAST(COALESCE(EATNETWEIGHT, 0) AS NUMERIC(18, 2)) AS EATNETWEIGHT, CAST(COALESCE(EATTMILE, 0) AS NUMERIC(18, 2)) 
                  AS EATTMILE, CAST(COALESCE(RATEDFUEL, 0) AS NUMERIC(18, 2)) AS RATEDFUEL, CAST(COALESCE(FUELQTY, 0) AS NUMERIC(18, 2)) 
                  AS FUELQTY, CAST(COALESCE(TRANSTOTAL, 0) AS NUMERIC(18, 2)) AS TRANSTOTAL, TMSWLBIL.GID AS GID 
                  FROM  (SELECT MAX(GID) AS GID, TRUCKNO, BILLNO, MAX(REALMIL) AS REALMIL, 
                                                               MAX(OVERLOADMIL) AS OVERLOADMIL, MAX(NOLOADMIL) AS NOLOADMIL, MAX(LOADCOUNT) AS LOADCOUNT, 
                                                               MAX(UNLOADCOUNT) AS UNLOADCOUNT, MAX(WEIGHT) AS WEIGHT, MAX(TONMIL) AS TONMIL, 
                                                               MAX(FUELQTY) AS FUELQTY
                                                          FROM (select MAX(BID) AS GID,TRUCKNO,BILLNO,0 as REALMIL,0 as OVERLOADMIL,0 as NOLOADMIL,0 as LOADCOUNT,0 as UNLOADCOUNT,
		  0 as WEIGHT,0 as TONMIL,SUM(LOADS) as FUELQTY from TMSWLBILSL WHERE DELFLAG=0 AND BILLDATE>='" + sdate + "' AND BILLDATE<='" + edate + "'  GROUP BY TRUCKNO,BILLNO"
                +@" UNION ALL  SELECT     MAX(GID) AS GID, TRUCKNO, WLCNO AS BILLNO, SUM(REALMIL) AS REALMIL, SUM(OVERLOADMIL) AS OVERLOADMIL, 
                                                                                       SUM(NOLOADMIL) AS NOLOADMIL, SUM(LOADCOUNT) AS LOADCOUNT, SUM(UNLOADCOUNT) AS UNLOADCOUNT, 
                                                                                       SUM(WEIGHT) AS WEIGHT, SUM(TONMIL) AS TONMIL, SUM(FUELQTY) AS FUELQTY
                                                                FROM          RPTTRUCKFUNCCost
                                                                WHERE      CONVERT(CHAR(10),CHTIME,120)>='" + sdate + "' AND CONVERT(CHAR(10),CHTIME,120)<='" + edate + @"' GROUP BY TRUCKNO, WLCNO
                                                                ) AS A
                                                          GROUP BY TRUCKNO, BILLNO 
                         ) AS B RIGHT OUTER JOIN
                  TMSWLBIL ON B.BILLNO = TMSWLBIL.BILLNO LEFT OUTER JOIN
                  TMSWLTRUCK ON TMSWLBIL.TRUCKNO = TMSWLTRUCK.GID
 WHERE CONVERT(CHAR(10),TMSWLBIL.DASJ,120)>='" + sdate + "' AND CONVERT(CHAR(10),TMSWLBIL.DASJ,120)<='" + edate + @"' and TMSWLBIL.DELFLAG=0 
                 ) AS TMS_COST_BILLHEAD
 WHERE 1=1 ");
            // The filter follows WHERE 1=1, so it can always start with AND. It applies to the
            // columns of the TMS_COST_BILLHEAD derived table, such as TRUCKNO, BILLNO or ISUSE,
            // not to the outer aliases.
            if (!string.IsNullOrEmpty(condition))
            {
                builder.Append("  AND " + SqlCondition.Checked(condition));
            }
            

            List<CustomDbParamter> paramterArr = new List<CustomDbParamter>();
            CustomDbParamter paramter = new CustomDbParamter();
            paramter.ParameterName = "@sSQL";
            paramter.DbType = DbType.String;
            paramter.Direction = ParameterDirection.Input;
            paramter.Value = builder.ToString();
            paramterArr.Add(paramter);

            // The SQL text is the procedure's only parameter. The data set table is named
            // Result_Set, and the JSON step below must use the same name.
            DBDataSetResult dbResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramterArr, "Result_Set");

            // start and limit are handed to RptHelper for paging; the query itself has no paging,
            // so every matching row is fetched first.
            string str = RptHelper.GetRptJsonResult(start, limit, dbResult, "Result_Set", true,null,"");

            return new ContentResult
            {
                Content = str
            };
        }
    }
}
