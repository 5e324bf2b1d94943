/*
 * Serves the item list and edit pages, plus the JSON endpoints behind them, for records that hold
 * an item code, a name and a finance-software code. Every endpoint reads the company and user from
 * Session, so queries are scoped to the signed-in company and audit fields are set on the server,
 * not taken from the client. Reads go through MsCwItemDAL and come back wrapped in PagerModel or
 * ModelModel. Save builds a new object from each posted row and writes it through ModelObjectDB,
 * one row at a time. Save and Delete first require five session values and return a login-timeout
 * message if any is blank.
 */
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsCwItemDAL;
using System.Data;
using CalbeRo.MvcShipping.Models.MsCwItem;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Core;
using HcUtility.Comm;
using System.Collections.Generic;
using System.Linq;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehaviorAttribute]
    public class MsCwItemController : Controller
    {
        /// <summary>
        /// 主页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 编辑页
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取财务科目汇总表表列表
        /// </summary>
        /// <param name="condition">自定义条件</param>
        /// <returns>返回财务科目汇总表列表</returns>
        public ContentResult GetDataList(string condition)
        {
            // Convert.ToString turns a missing session entry into an empty string, so an expired
            // session still reaches the DAL with empty user and company values rather than null.
            var list = MsCwItemDAL.GetDataList(condition, System.Convert.ToString(Session["USERID"]), System.Convert.ToString(Session["SHOWNAME"]), System.Convert.ToString(Session["COMPANYID"]), null);
            // The total given to PagerModel is just the number of rows returned, so paging counts
            // reflect only this one result set.
            string resultJson = JsonConvert.Serialize(new CalbeRo.MvcShipping.Helper.PagerModel<bool, string, int, List<MsCwItem>>(true, "查询成功", list.Count, list.ToList()));
            return new ContentResult { Content = resultJson };
        }

        /// <summary>
        /// 获取单条数据
        /// </summary>
        /// <param name="handle">操作类型</param>
        /// <param name="condition">自定义条件</param>
        /// <returns>返回财务科目汇总表信息</returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsCwItem info = null;
            // Only the handle "edit" loads a stored record, which is then stamped with the current
            // user and time as modifier.
            if (handle == "edit")
            {
                info = MsCwItemDAL.GetData(condition, System.Convert.ToString(Session["COMPANYID"]));
                info.MODIFIEDUSER = System.Convert.ToString(Session["USERID"]);
                info.MODIFIEDTIME = System.DateTime.Now;
            }
            // Any other handle gets a blank record whose company, creator and modifier all come
            // from the session, so the client form starts with its audit fields filled.
            if (info == null)
            {
                info = new MsCwItem();
                info.CORPID = System.Convert.ToString(Session["COMPANYID"]);
                info.CREATEUSER = System.Convert.ToString(Session["USERID"]);
                info.CREATETIME = System.DateTime.Now;
                info.MODIFIEDUSER = System.Convert.ToString(Session["USERID"]);
                info.MODIFIEDTIME = System.DateTime.Now;
            }
            string resultJson = JsonConvert.Serialize(new CalbeRo.MvcShipping.Helper.ModelModel<bool, string, MsCwItem>(true, "查询成功", info));
            return new ContentResult { Content = resultJson };
        }

        /// <summary>
        /// 保存添加操作
        /// </summary>
        /// <param name="body">数据列表</param>
        /// <returns>返回执行结果</returns>
        public ContentResult Save(string body)
        {
            //判断Session的登录信息是否为空，为空则提示重新登录系统
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" || System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" || System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Each check relies on Convert.ToString giving an empty string for a missing key,
                // so Trim never sees null. If any one of the five values is blank, nothing is
                // deserialized or saved.
                JsonResponse responsenull = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(responsenull) };
            }
            string info = "";
            bool mark = true;//用于判断是否检查 true 检查，false不检查，如果已经提示出重复，不再检查其它数据
            // If body deserializes to null, the loop is skipped, result stays null and the
            // response reports success with an empty message.
            List<MsCwItem> submit = JsonConvert.Deserialize<List<MsCwItem>>(body);
            if (mark)
            {
                ModelObjectDB odb = new ModelObjectDB();
                DBResult result = null, failResult = null;
                if (submit != null)
                {
                    foreach (MsCwItem item in submit)
                    {
                        // Only the code, name and finance-software code are copied from the posted
                        // row. Company, delete flags and both audit pairs are always set here, so
                        // client values for them are ignored.
                        MsCwItem info1 = new MsCwItem();                        
                        info1.ITEMCODE = item.ITEMCODE.ToString().Trim();
                        info1.ITEMNAME = item.ITEMNAME.ToString().Trim();
                        //代码
                        info1.FINANCESOFTCODE = item.FINANCESOFTCODE.ToString().Trim();

                        info1.CORPID = System.Convert.ToString(Session["COMPANYID"]);
                        info1.ISDELETE = false;
                        //DeleteUser
                        info1.DELETEUSER = "";
                        //DeleteTime
                        info1.DELETETIME = System.DateTime.Now;
                        info1.CREATEUSER = System.Convert.ToString(Session["USERID"]);
                        info1.CREATETIME = System.DateTime.Now;
                        info1.MODIFIEDUSER = System.Convert.ToString(Session["USERID"]);
                        info1.MODIFIEDTIME = System.DateTime.Now;
                        // A GID of "*" marks a new row, which gets a fresh GUID and an Add
                        // operation. Any other GID is kept and saved as an Edit with ModelUIStatus
                        // "E".
                        if (item.GID.ToString().Trim() == "*")//新增
                        {
                            info1.GID = System.Guid.NewGuid().ToString();
                            info1.DbOperationType = DbOperationType.Add;
                        }
                        else//更新
                        {
                            info1.GID = item.GID.ToString().Trim();
                            info1.DbOperationType = DbOperationType.Edit;
                            info1.ModelUIStatus = "E";
                        }
                        odb = new ModelObjectDB();
                        result = odb.Save(info1, "");
                        // Only the first failure is kept. If rows fail, succeed, then fail, the
                        // answer carries the first row's message.
                        if (!result.Success && failResult == null) failResult = result;
                        if (result.Message.ToString().IndexOf("插入重复键") > -1)
                        {
                            info += "重复数据不再重复插入！";
                        }
                    }
                }

                // Without this swap the response would reflect only the last row, so an earlier
                // failure would be hidden behind a later success.
                if (failResult != null) result = failResult;
                // Data is reloaded with an empty condition for the session company, not filtered
                // to the rows just saved.
                JsonResponse response = new JsonResponse { Success = result == null || result.Success, Message = result == null ? "" : result.Message, Data = MsCwItemDAL.GetData("", System.Convert.ToString(Session["COMPANYID"])) };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            else
            {
                JsonResponse response = new JsonResponse { Success = false, Message = info + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }

        }
        /// <summary>
        /// 删除单条数据
        /// </summary>
        /// <param name="data">模型数据</param>
        /// <returns>返回执行结果</returns>
        public ContentResult Delete(string data)
        {
            //判断Session的登录信息是否为空，为空则提示重新登录系统
            if (System.Convert.ToString(Session["COMPANYID"]).Trim() == "" || System.Convert.ToString(Session["USERID"]).Trim() == "" || System.Convert.ToString(Session["CODENAME"]).Trim() == "" || System.Convert.ToString(Session["SHOWNAME"]).Trim() == "" || System.Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse responsenull = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(responsenull) };
            }
            ModelObjectDB odb = new ModelObjectDB();
            MsCwItem info = JsonConvert.Deserialize<MsCwItem>(data);
            // The session user id goes to the DAL with the deserialized record, and the DAL's
            // Success and Message are passed straight to the client.
            DBResult result = MsCwItemDAL.Delete(info, System.Convert.ToString(Session["USERID"]));
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }    
    }
}
