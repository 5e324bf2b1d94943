/*
 * Serves an MVC page and JSON endpoints for three related record sets: lines, points, and line
 * detail rows that link a line to a point. Each read action builds or fetches the full filtered
 * list, then pages it in memory with Skip/Take, and reports the unpaged count as totalCount. Each
 * save action deserializes two JSON arrays, one of rows to save and one of rows to delete, and
 * passes both to ModelObjectRepository.SaveComm in a single call. Point reads and the add and
 * remove actions for detail rows are handed to ValreRel_LKPCDAL. Line and detail reads run their
 * SQL here through the default Enterprise Library database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.TruckMng.Models.ValreRelPc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.TruckMng.DAL.ValreRel_LKPC;
using CalbeRo.Areas.TruckMng.Models;
using HcUtility.Comm;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    public class ValreRel_LK_LineController : Controller
    {
        /// <summary>
        /// Index and Edit return their views with no model; the views get their data from the JSON
        /// actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        ///  自提线路
        /// </summary>

        //读取自提线路數據
        public ContentResult GetDataList(int start, int limit, String sort, String condition)
        {

            // The condition goes through SqlCondition.Checked before it reaches the WHERE clause.
            // Every matching row is loaded, then paged: with start=20 and limit=10 the rows at
            // positions 20 to 29 are returned.
            List<ValreRel_LK_Linemb> list = GetDataList(SqlCondition.Checked(condition), sort);
            IEnumerable<ValreRel_LK_Linemb> rows = list.Skip(start).Take(limit);

            // totalCount is the size of the whole filtered list, not of the page, so with 57
            // matches and limit=10 it is still 57 and the client can work out the page count.
            string rtn = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = list.Count, root = rows.ToList() });
            return new ContentResult { Content = rtn };
        }

        /// <summary>
        /// strCondition is inserted as given after "where", and a null or empty value means no
        /// filter. The sort argument is turned into an ORDER BY fragment by
        /// DatasetSort.Getsortstring; when that returns empty, rows fall back to SEQUENCE order.
        /// </summary>
        private static List<ValreRel_LK_Linemb> GetDataList(String strCondition, String sort)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select GID,NAME,LINETYPE,NoLoadMil,OverLoadMil,Remark,INSERTED,SEQUENCE,AREA from tValreRel_LK_Line  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by SEQUENCE ");
            }
            return SetData(strSql);
        }
        /// <summary>
        /// Runs the finished SQL text and maps each row to a model with every column as a string.
        /// Convert.ToString turns a DBNull column into an empty string, so null columns come back
        /// as "" rather than null.
        /// </summary>
        private static List<ValreRel_LK_Linemb> SetData(StringBuilder strSql)
        {

            List<ValreRel_LK_Linemb> resultList = new List<ValreRel_LK_Linemb>();
            // CreateDatabase with no name uses the default database set in configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_Linemb Result = new ValreRel_LK_Linemb();

                    Result.GID = Convert.ToString(dr["GID"]);
                    Result.NAME = Convert.ToString(dr["NAME"]);
                    Result.LINETYPE = Convert.ToString(dr["LINETYPE"]);
                    Result.NoLoadMil = Convert.ToString(dr["NoLoadMil"]);
                    Result.OverLoadMil = Convert.ToString(dr["OverLoadMil"]);
                    Result.Remark = Convert.ToString(dr["Remark"]);
                    Result.INSERTED = Convert.ToString(dr["INSERTED"]);
                    Result.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    Result.AREA = Convert.ToString(dr["AREA"]);

                    resultList.Add(Result);
                }
                // The using block disposes the reader even if Close is not reached, for example
                // when a column read throws.
                dr.Close();
            }
            return resultList;
        }

        //保存自提线路
        public ContentResult SaveLine(string Body, String DelBody)
        {
            // Body holds the rows to save and DelBody the rows to remove. Both are converted to
            // model objects so that one SaveComm call can handle them, and its Success and Message
            // are returned unchanged.
            List<ValreRel_LK_Linemb> ObjList = JsonConvert.Deserialize<List<ValreRel_LK_Linemb>>(Body);
            List<ValreRel_LK_Linemb> DelObjList = JsonConvert.Deserialize<List<ValreRel_LK_Linemb>>(DelBody);
            ModelObjectRepository ModelOpetate = new ModelObjectRepository();
            DBResult result = ModelOpetate.SaveComm(ModelObjectConvert<ValreRel_LK_Linemb>.ToModelObjectList(ObjList),
                    ModelObjectConvert<ValreRel_LK_Linemb>.ToModelObjectList(DelObjList));

            JsonResponse response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        /// <summary>
        /// 自提点
        /// </summary>

        //读取自提点數據
        public ContentResult GetPointList(int start, int limit, String sort, String condition)
        {

            // Point rows are loaded by the DAL with the checked condition and sort, then paged in
            // memory the same way as lines.
            List<ValreRel_LK_Pointmb> list = ValreRel_LKPCDAL.GetPointList(SqlCondition.Checked(condition), sort);
            IEnumerable<ValreRel_LK_Pointmb> rows = list.Skip(start).Take(limit);

            string rtn = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = list.Count, root = rows.ToList() });
            return new ContentResult { Content = rtn };
        }

        //保存自提点
        public ContentResult SavePoint(string Body, String DelBody)
        {
            // Follows the same save-and-delete pattern as SaveLine, using the point model.
            List<ValreRel_LK_Pointmb> ObjList = JsonConvert.Deserialize<List<ValreRel_LK_Pointmb>>(Body);
            List<ValreRel_LK_Pointmb> DelObjList = JsonConvert.Deserialize<List<ValreRel_LK_Pointmb>>(DelBody);
            ModelObjectRepository ModelOpetate = new ModelObjectRepository();
            DBResult result = ModelOpetate.SaveComm(ModelObjectConvert<ValreRel_LK_Pointmb>.ToModelObjectList(ObjList),
                    ModelObjectConvert<ValreRel_LK_Pointmb>.ToModelObjectList(DelObjList));

            JsonResponse response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        /// <summary>
        /// 自提线路明细
        /// </summary>

        //读取自提线路明细數據
        public ContentResult GetLineDetailList(int start, int limit, String sort, String LINE_GID)
        {
            // The condition is built here as a quoted literal instead of going through
            // SqlCondition.Checked. Single quotes are doubled, so a'b becomes LINE_GID='a''b'. A
            // null LINE_GID becomes an empty string and only matches rows whose LINE_GID is ''.
            string condition = " LINE_GID='" + (LINE_GID ?? string.Empty).Replace("'", "''") + "' ";
            List<ValreRel_LK_LineDetailmb> list = GetLineDetailList(condition, sort);
            IEnumerable<ValreRel_LK_LineDetailmb> rows = list.Skip(start).Take(limit);

            string rtn = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = list.Count, root = rows.ToList() });
            return new ContentResult { Content = rtn };
        }

        /// <summary>
        /// Same structure as the line query: an optional WHERE clause, the translated sort, and
        /// SEQUENCE as the default order.
        /// </summary>
        private static List<ValreRel_LK_LineDetailmb> GetLineDetailList(String strCondition, String sort)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select LD.GID,LD.LINE_GID,LD.POINT_GID,LD.REMARK,LD.INSERTED,LD.SEQUENCE ");
            strSql.Append(" ,P.NAME,P.ADDRESS,P.CONTACTER,P.TEL  ");
            strSql.Append(" from tValreRel_LK_LineDetail LD  ");
            // The left join keeps detail rows whose POINT_GID has no matching point; their NAME,
            // ADDRESS, CONTACTER and TEL then read as empty strings.
            strSql.Append(" left join tValreRel_LK_Point P on P.gid=LD.POINT_GID  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by SEQUENCE ");
            }
            return SetLineDetailData(strSql);
        }
        /// <summary>
        /// Maps the detail columns and the joined point columns into one model per row, with the
        /// same DBNull-to-empty-string behavior as SetData.
        /// </summary>
        private static List<ValreRel_LK_LineDetailmb> SetLineDetailData(StringBuilder strSql)
        {

            List<ValreRel_LK_LineDetailmb> resultList = new List<ValreRel_LK_LineDetailmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_LK_LineDetailmb Result = new ValreRel_LK_LineDetailmb();

                    Result.GID = Convert.ToString(dr["GID"]);
                    Result.LINE_GID = Convert.ToString(dr["LINE_GID"]);
                    Result.POINT_GID = Convert.ToString(dr["POINT_GID"]);
                    Result.REMARK = Convert.ToString(dr["REMARK"]);
                    Result.INSERTED = Convert.ToString(dr["INSERTED"]);
                    Result.SEQUENCE = Convert.ToString(dr["SEQUENCE"]);
                    //扩充字段
                    Result.NAME = Convert.ToString(dr["NAME"]);
                    Result.ADDRESS = Convert.ToString(dr["ADDRESS"]);
                    Result.CONTACTER = Convert.ToString(dr["CONTACTER"]);
                    Result.TEL = Convert.ToString(dr["TEL"]);

                    resultList.Add(Result);
                }
                dr.Close();
            }
            return resultList;
        }

        //保存自提线路明细
        public ContentResult SaveLineDetail(string Body, String DelBody)
        {
            // Same save-and-delete pattern as SaveLine, using the detail model.
            List<ValreRel_LK_LineDetailmb> ObjList = JsonConvert.Deserialize<List<ValreRel_LK_LineDetailmb>>(Body);
            List<ValreRel_LK_LineDetailmb> DelObjList = JsonConvert.Deserialize<List<ValreRel_LK_LineDetailmb>>(DelBody);
            ModelObjectRepository ModelOpetate = new ModelObjectRepository();
            DBResult result = ModelOpetate.SaveComm(ModelObjectConvert<ValreRel_LK_LineDetailmb>.ToModelObjectList(ObjList),
                    ModelObjectConvert<ValreRel_LK_LineDetailmb>.ToModelObjectList(DelObjList));

            JsonResponse response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        //增加明细
        public ContentResult AddLineDetail(string LINE_GID, String POINTGIDList)
        {

            // The line GID and the POINTGIDList string are passed to the DAL unchanged, and any
            // parsing of the list happens there. The DAL's Resultmb is returned as a JsonResponse.
            Resultmb res = ValreRel_LKPCDAL.AddLineDetail(LINE_GID, POINTGIDList);
            JsonResponse response = new JsonResponse() { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        //删除明细
        public ContentResult DelLineDetail(string LineDetailList)
        {

            // The LineDetailList string goes to the DAL unchanged, and its Success and Message are
            // returned in the same response shape as the save actions.
            Resultmb res = ValreRel_LKPCDAL.DelLineDetail(LineDetailList);
            JsonResponse response = new JsonResponse() { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
    }


}
