/*
 * Serves the service-fee template pages: listing, loading one template, listing its detail rows,
 * saving, and deleting. Saves and deletes handle the head through ModelObjectDB first and touch
 * the detail rows through MsCodeServiceFeeTemplateDAL only when that head step succeeds. List and
 * single-record reads pass the session user id, display name and company id to the DAL with the
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;

using HcUtility.Core;
using HcUtility.Comm;

using CalbeRo.MvcShipping.DAL.MsCodeServiceFeeTemplateDAL;
using CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate;


namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCodeServiceFeeTemplateController : Controller
    {
        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 数据编辑器
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition)
        {
            // Convert.ToString turns a missing session value into an empty string, so the query
            // runs rather than throwing.
            string userId = Convert.ToString(Session["USERID"]);
            string showName = Convert.ToString(Session["SHOWNAME"]);
            string companyId = Convert.ToString(Session["COMPANYID"]);


            List<MsCodeServiceFeeTemplate> list = MsCodeServiceFeeTemplateDAL.GetDataList(condition, userId, showName, companyId);
            var data = new { success = true, Message = "查询成功", Total = list.Count, Data = list.ToList() };
            return new ContentResult { Content = JsonConvert.Serialize(data) };
        }

        /// <summary>
        /// 获取当前数据记录
        /// </summary>
        /// <param name="handle">编辑类型(新增add,编辑edit,修改modify)</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsCodeServiceFeeTemplate model = null;

            // Only "edit" queries the database. add, modify or any other handle returns a new
            // empty template for the form. When several rows match, the first is used.
            if (handle == "edit")
            {
                string userId = Convert.ToString(Session["USERID"]);
                string showName = Convert.ToString(Session["SHOWNAME"]);
                string companyId = Convert.ToString(Session["COMPANYID"]);

                List<MsCodeServiceFeeTemplate> list = MsCodeServiceFeeTemplateDAL.GetDataList(condition, userId, showName, companyId);
                if (list.Count > 0) model = list[0];
            }

             //没有查询到数据或新建 创建一个空实体
            if (model == null)
            {
                model = new MsCodeServiceFeeTemplate();
            }

            var data = new { success = true, Message = "查询成功", Data = model };
            return new ContentResult { Content = JsonConvert.Serialize(data) };
        }

        /// <summary>
        /// 获取单证表体数据列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetBodyList(string condition)
        {
            // Detail rows are read by condition alone, without the session values used for the
            // head list.
            List<MsCodeServiceFeeTemplateDetail> list = MsCodeServiceFeeTemplateDAL.GetBodyList(condition);
            var data = new { success = true, Message = "查询成功", Total = list.Count, Data = list.ToList() };
            return new ContentResult { Content = JsonConvert.Serialize(data) };
        }

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="opstatus">执行类型(增加add,编辑edit,修改modify,删除remove)</param>
        /// <param name="data">表头数据</param>
        /// <param name="body">表体数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string body, string bodywork)
        {
            //获取数据
            MsCodeServiceFeeTemplate model = JsonConvert.Deserialize<MsCodeServiceFeeTemplate>(data);

            //获取表体数据
            List<MsCodeServiceFeeTemplateDetail> items_Body = JsonConvert.Deserialize<List<MsCodeServiceFeeTemplateDetail>>(body);

            //设置数据状态
            if (opstatus == "add")
            {
                // Add sets only the insert type. Edit also marks ModelUIStatus "E".
                model.DbOperationType = DbOperationType.Insert; //增加
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update; //编辑
                model.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than add or edit deletes the head.
                model.DbOperationType = DbOperationType.Delete; //删除
            }


            //保存数据
            ModelObjectDB mdb = new ModelObjectDB();
            DBResult rs = mdb.Save(model,"");
            // GID is read after the head save and used for the reload below. Details are saved
            // only if the head save succeeded, and the detail result then replaces rs.
            string gid = model.GID;

            //保存明细
            if (rs.Success) rs = MsCodeServiceFeeTemplateDAL.SaveDetail(model, items_Body);

            //返回结果
            JsonResponse result = new JsonResponse { Success = rs.Success, Message = rs.Message, Data = MsCodeServiceFeeTemplateDAL.GetData("GID='" + (gid ?? "").Replace("'", "''") + "'") };
            // The head is reloaded by GID, with quotes doubled and null treated as empty, so the
            // client gets the stored record.
            ContentResult cr = new ContentResult { Content = JsonConvert.Serialize(result) };
            return cr;
        }


        /// <summary>
        /// 删除表头记录
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            //获取数据
            MsCodeServiceFeeTemplate model = JsonConvert.Deserialize<MsCodeServiceFeeTemplate>(data);
            ModelObjectDB mdb = new ModelObjectDB();

            //删除数据
            DBResult rs = mdb.Delete(model);
            // Detail rows are deleted only after the head delete succeeds. That call's result is
            // not checked, so the response reflects the head delete alone.
            if (rs.Success)
            {
                //删除明细数据
                MsCodeServiceFeeTemplateDAL.DeleteDetail(model);
            }

            //返回结果
            JsonResponse result = new JsonResponse { Success = rs.Success, Message = rs.Message };
            ContentResult cr = new ContentResult { Content = JsonConvert.Serialize(result) };
            return cr;
        }



    }

}
