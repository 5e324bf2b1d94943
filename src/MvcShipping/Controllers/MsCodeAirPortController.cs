/*
 * Serves the airport-code pages and their JSON endpoints: two actions return views, and the others
 * read or write airport-code records and reply with JSON text in a ContentResult. Every
 * MsCodeAirPortDAL call is scoped by the company id held in Session["COMPANYID"]. Single-record
 * writes turn the posted JSON into a CodeAirPort and pass it to ModelObjectDB, while batch saves
 * go through the DAL together with the company id. After saving, Save re-reads the record by its
 * GID so the client receives the stored row.
 */
using CalbeRo.MvcShipping.DAL.MsCodeAirPort;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.CodeAirPort;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System ;
using System . Collections . Generic ;
using System . Linq ;
using System . Text ;
using System . Web ;
using System . Web . Mvc ;
using CalbeRo .MvcShipping .Models .CodeAirPort ;
using CalbeRo .MvcShipping .DAL .MsCodeAirPort ;
using CalbeRo .MvcShipping .Helper ;
using HcUtility .Core ;
using HcUtility .Comm ;
using CalbeRo .MvcShipping .Models ;


namespace CalbeRo.MvcShipping.Controllers
{
    //机场代码
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsCodeAirPortController : Controller
    {
        //
        // GET: /MsCodeAirPort/
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition, string sort)
        {
            // The client's filter passes through SqlCondition.Checked before reaching the query,
            // but sort is forwarded unchanged; count in the reply is the number of rows returned.
            var dslist = MsCodeAirPortDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]), sort);
            string strJson = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                count = dslist.Count,
                data = dslist.ToList()
            });

            return new ContentResult { Content = strJson };
        }

        /// <summary>
        /// 根据搜索参数查询一条记录
        /// </summary>
        /// <param name="handle">执行方式add新增，或者edit编辑时</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            CodeAirPort dsitem = null;
            // Only "edit" queries the store, and it keeps just the first match when the condition
            // matches several rows.
            if (handle == "edit")
            {
                var dslist = MsCodeAirPortDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]), null);
                if (dslist.Count > 0) dsitem = dslist[0];
            }

            // Any other handle, or an edit whose condition matches nothing, falls back to a blank
            // CodeAirPort, so the form opens empty instead of receiving null data.
            if (dsitem == null)//新增数据
            {
                dsitem = new CodeAirPort();
            }

            string strJson = JsonConvert.Serialize(new { success = true, message = "查询成功", data = dsitem });

            return new ContentResult { Content = strJson };
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="opstatus">执行方式add新增，或者edit编辑时</param>
        /// <param name="data">要保存的数据实体Json格式</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            CodeAirPort dsitem = JsonConvert.Deserialize<CodeAirPort>(data);

            // Any opstatus other than "add" or "edit", including null or a misspelled value, is
            // treated as a delete.
            if (opstatus == "add")
            {
                dsitem.DbOperationType = HcUtility.Comm.DbOperationType.Create;
            }
            else if (opstatus == "edit")
            {
                dsitem.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                // ModelUIStatus "E" is set only on the edit path.
                dsitem.ModelUIStatus = "E";
            }
            else//删除
            {
                dsitem.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            ModelObjectDB objDB = new ModelObjectDB();
            // The key is captured before Save runs and is then used to look the record up again
            // for the response.
            var gkey = dsitem.GID;
            DBResult dbResult = objDB.Save(dsitem);
            // Single quotes in the key are doubled so it stays inside the SQL literal, e.g. a'b
            // becomes GID='a''b'; a null key is replaced by an empty string so Replace is never
            // called on null.
            JsonResponse msg = new JsonResponse()
            {
                Success = dbResult.Success, //操作结果状态
                Message = dbResult.Message, //操作结果消息
                Data = MsCodeAirPortDAL.GetData("GID='" + (gkey ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]))//返回操作对象
            };

            return new ContentResult { Content = JsonConvert.Serialize(msg) };
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="data">要删除的实体转成的Json格式</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            CodeAirPort dsitem = JsonConvert.Deserialize<CodeAirPort>(data);
            ModelObjectDB objDB = new ModelObjectDB();
            // Unlike Save, this reply carries only status and message and no Data object.
            DBResult dbResult = objDB.Delete(dsitem);

            JsonResponse msg = new JsonResponse()
            {
                Success = dbResult.Success, //操作结果状态
                Message = dbResult.Message //操作结果消息
            };

            return new ContentResult { Content = JsonConvert.Serialize(msg) };
        }

        /// <summary>
        /// 保存机场代码数据。删除，新增，修改
        /// </summary>
        /// <param name="body">记录body</param>
        /// <returns></returns>
        public ContentResult SaveDetail(string body)
        {
            var dslist = JsonConvert.Deserialize<List<CodeAirPort>>(body);
            // The whole list is handed to the DAL in a single call with the company id, and its
            // result status and message are relayed unchanged.
            DBResult dbResult = MsCodeAirPortDAL.SaveDetail(dslist, Convert.ToString(Session["COMPANYID"]));
            JsonResponse msg = new JsonResponse()
            {
                Success = dbResult.Success, //操作结果状态
                Message = dbResult.Message, //操作结果消息
            };

            return new ContentResult { Content = JsonConvert.Serialize(msg) };
        }

    }
}
