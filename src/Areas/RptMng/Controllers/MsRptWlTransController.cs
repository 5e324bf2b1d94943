/*
 * Serves a transport report grid: the GetDataList action takes a filter condition, runs it through
 * SqlCondition.Checked, and builds a SELECT over the vValreRelTrans view. SetData reads every
 * matching row into MsRptWlTrans objects. Paging then happens in memory on that full list, and the
 * action returns one JSON page together with the total row count.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.Models.ValreRelTruck;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.Areas.TruckMng.DAL.ValreRelTruck;
using System.Web.Security;
using NPOI.HSSF.UserModel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.RptMng.Models;

namespace CalbeRo.Areas.RptMng.Controllers
{
    /// <summary>
    /// 运输报表
    /// </summary>
    public class MsRptWlTransController : Controller
    {
        //
        // GET: /RptMng/MsRptWlTrans/

        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// start is the zero-based row offset and limit is the page size, both applied after the
        /// query.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {

            // Every matching row is loaded first, so totalCount is the size of the whole result
            // and not of the page.
            List<MsRptWlTrans> dtList = GetDataList(SqlCondition.Checked(condition));

            // With start=20 and limit=10 this yields rows 21 to 30; if start is past the end, data
            // is empty while totalCount still holds the full count.
            IEnumerable<MsRptWlTrans> limitdtList = dtList.Skip(start).Take(limit);
            var jsonResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dtList.Count, data = limitdtList.ToList() });
            return new ContentResult { Content = jsonResult };
        }


        /// <summary>
        /// 获取统计查询表(运输)
        /// </summary>
        /// <returns></returns>
        private static List<MsRptWlTrans> GetDataList(string strCondition)
        {
            #region 取单头数据

            StringBuilder StrSql = new StringBuilder();
            StrSql.Append("SELECT ");
            // ExpDate comes through dbo.trimdate in SQL, so SetData reads it as a string rather
            // than a date.
            StrSql.Append("BillNo,RefBillNo,GId,TruckNo,DrvName,CustomerName,dbo.trimdate(ExpDate) ExpDate,YardName,RtnYardName,DstArea,");
            // RealMil is summed in the query from loaded and empty mileage, for example 120 + 30
            // gives 150.
            StrSql.Append("(OverLoadMil+NoLoadMil) as RealMil,OverLoadMil,NoLoadMil,RatedFuel,FuelQty,ContainerType,FixFsTotal,Freight,ExtrasFee,Charge");
            StrSql.Append(" from vValreRelTrans  ");

            // A null or empty condition adds no WHERE clause, so the whole view is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                StrSql.Append(" where " + strCondition);
            }


            return SetData(StrSql);
            #endregion
        }
       
        /// <summary>
        /// 检索数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsRptWlTrans> SetData(StringBuilder strSql)
        {
            List<MsRptWlTrans> mbList = new List<MsRptWlTrans>();
            // CreateDatabase with no name uses the default connection configured for the
            // application.
            Database dbCommm = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even when a column conversion throws partway
            // through.
            using (IDataReader dr = dbCommm.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsRptWlTrans rptWlTrans = new MsRptWlTrans();

                    // Convert.ToString turns a database NULL into an empty string, so the text
                    // columns never fail on NULL.
                    rptWlTrans.BillNo = Convert.ToString(dr["BillNo"]);
                    rptWlTrans.RefBillNo = Convert.ToString(dr["RefBillNo"]);
                    rptWlTrans.GId = Convert.ToString(dr["GId"]);
                    rptWlTrans.TruckNo = Convert.ToString(dr["TruckNo"]);
                    rptWlTrans.DrvName = Convert.ToString(dr["DrvName"]);
                    rptWlTrans.CustomerName = Convert.ToString(dr["CustomerName"]);
                    rptWlTrans.ExpDate = Convert.ToString(dr["ExpDate"]);
                    rptWlTrans.YardName = Convert.ToString(dr["YardName"]);
                    rptWlTrans.RtnYardName = Convert.ToString(dr["RtnYardName"]);
                    rptWlTrans.DstArea = Convert.ToString(dr["DstArea"]);
                    // Convert.ToDecimal throws on a database NULL, so each numeric column must
                    // hold a value in every row.
                    rptWlTrans.RealMil = Convert.ToDecimal(dr["RealMil"]);
                    rptWlTrans.OverLoadMil = Convert.ToDecimal(dr["OverLoadMil"]);
                    rptWlTrans.NoLoadMil = Convert.ToDecimal(dr["NoLoadMil"]);
                    rptWlTrans.RatedFuel = Convert.ToDecimal(dr["RatedFuel"]);
                    rptWlTrans.FuelQty = Convert.ToDecimal(dr["FuelQty"]);
                    rptWlTrans.ContainerType = Convert.ToString(dr["ContainerType"]);
                    rptWlTrans.FixFsTotal =  Convert.ToDecimal(dr["FixFsTotal"]);
                    rptWlTrans.Freight = Convert.ToDecimal(dr["Freight"]);
                    rptWlTrans.ExtrasFee = Convert.ToDecimal(dr["ExtrasFee"]);
                    rptWlTrans.Charge = Convert.ToDecimal(dr["Charge"]);
                    mbList.Add(rptWlTrans);
                }
                dr.Close();
            }

            // An empty list is returned when no rows match.
            return mbList;
        }
    }
}
