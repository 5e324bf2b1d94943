/*
 * Builds report queries by placing caller-supplied condition text into fixed SQL templates and
 * returns the first result table. GetDataTableSourceByCondtion picks the template by report type
 * and formats it, then hands the text to GetDataSetBySql, which runs it as-is over the local
 * connection string.
 */
using System.Data.SqlClient;
using System.Data;
using WebSqlHelper;

using System.Web;
namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 报表数据源
    /// </summary>
    public class ReportDA
    {

        #region 查询SQL

        /// <summary>
        /// 查询结果SQL
        /// </summary>
        private const string SQL_SELECT_OP_SEAE_TOTAL = " SELECT * FROM  (SELECT TOP 100 PERCENT newid() as GID,YEARINT,MONTHINT,SUM(TEU) AS TOTALTEU,COUNT(BSNO) AS TOTALOFFER,SUM(TTLPROFIT) AS TOTALPROFIT FROM  (  SELECT A.BSNO,DATEPART(year,BSDATE) AS YEARINT,DATEPART(month,BSDATE) AS MONTHINT,TEU,TTLPROFIT FROM op_seae AS A INNER JOIN   fee_gain as B ON A.BSNO = B.BSNO LEFT JOIN company AS C ON A.CORPID = C.GID   WHERE 1 > 0 {0}  ) AS D GROUP BY YEARINT,MONTHINT ORDER BY YEARINT,MONTHINT ASC) AS E {1}";
        /// <summary>
        /// 多种业务统计报表
        /// </summary>
        private const string SQL_SELECT_MULTIPLE_BUSINESS_TOTAL = " SELECT newid(),'海运出口'AS TYPENAME,COUNT(A.BSNO) AS COUNTTOTAL, SUM(ISNULL(B.USDDR,0)) AS SUSDDR,SUM(ISNULL(B.STLDRUSD,0)) AS SSTLDRUSD,SUM(ISNULL(B.USDDR,0) - ISNULL(B.STLDRUSD,0)) AS SUNSTLDRUSD, SUM(ISNULL(B.RMBDR,0)) AS SRMBDR,SUM(ISNULL(B.STLDRRMB,0)) AS SSTLDRRMB,SUM(ISNULL(B.RMBDR,0) - ISNULL(B.STLDRRMB,0)) AS SUNSTLDRRMB, SUM(ISNULL(B.DRTTL,0)) AS SDRTTL,SUM(ISNULL(B.STLDRTTL,0)) AS SSTLDRTTL,SUM(ISNULL(B.DRTTL,0) - ISNULL(B.STLDRTTL,0)) AS SUNSTLDRTTL, SUM(ISNULL(B.USDCR,0)) AS SUSDCR,SUM(ISNULL(B.STLCRUSD,0)) AS SSTLCRUSD,SUM(ISNULL(B.USDCR,0) - ISNULL(B.STLCRUSD,0)) AS SUNSTLCRUSD, SUM(ISNULL(B.RMBCR,0)) AS SRMBCR,SUM(ISNULL(B.STLCRRMB,0)) AS SSTLCRRMB,SUM(ISNULL(B.RMBCR,0) - ISNULL(B.STLCRRMB,0)) AS SUNSTLCRRMB, SUM(ISNULL(B.CRTTL,0)) AS SCRTTL,SUM(ISNULL(B.STLCRTTL,0)) AS SSTLCRTTL,SUM(ISNULL(B.CRTTL,0) - ISNULL(B.STLCRTTL,0)) AS SUNSTLCRTTL, SUM(ISNULL(B.USDPROFIT,0)) AS SUSDPROFIT,SUM(ISNULL(B.RMBPROFIT,0)) AS SRMBPROFIT,SUM(ISNULL(B.TTLPROFIT,0)) AS STTLPROFIT  FROM op_seae AS A LEFT JOIN fee_gain AS B ON A.BSNO = B.BSNO  WHERE 1 > 0 {0} ";
        #endregion

        #region GetDataSetBySql 根据SQl语句查询DataSet
        /// <summary>
        /// 根据SQl语句查询
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataSet GetDataSetBySql(string strSql)
        {
            // Executes the text directly as a command; the empty DataSet created first is replaced
            // by the helper's result.
            DataSet dsData = new DataSet();
            dsData = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return dsData;
        }
        #endregion GetDataSetBySql 根据SQl语句查询DataSet结束

        #region GetDataTableSourceByCondtion 根据条件查询DataTable数据源
        /// <summary>
        /// 多种业务统计报表查询
        /// </summary>
        /// <param name="tempReportType"></param>
        /// <param name="tempCondition"></param>
        /// <param name="tempSortCondition"></param>
        /// <returns></returns>
        public DataTable GetDataTableSourceByCondtion(ReportType tempReportType, string tempCondition,
            string tempSortCondition)
        {
            string strSql = "";
            // Only OPSEAETOTAL and MULTIPLEBUSINESSTOTAL have templates here.
            switch (tempReportType)
            {
                // {0} is placed after WHERE 1 > 0, so a condition must begin with AND, for example
                // AND A.CORPID = '...'. {1} follows the outer alias E and can add a WHERE or ORDER
                // BY on YEARINT, MONTHINT or the totals. The result has one row per year and
                // month, and the inner join to fee_gain drops records that have no fee row.
                case ReportType.OPSEAETOTAL:
                    strSql = string.Format(SQL_SELECT_OP_SEAE_TOTAL, tempCondition,  tempSortCondition);
                    break;
                // Only {0} is used, so the sort text is ignored here. The template yields one
                // summary row; the left join keeps records that have no fee row, and ISNULL counts
                // their amounts as 0.
                case ReportType.MULTIPLEBUSINESSTOTAL:
                    strSql = string.Format(SQL_SELECT_MULTIPLE_BUSINESS_TOTAL, tempCondition);
                    break;
            }
            // Tables[0] is the first result set, which holds the report rows for either template.
            return GetDataSetBySql(strSql).Tables[0];
        }
        #endregion GetDataTableSourceByCondtion 根据条件查询DataTable数据源 END
    }
}
