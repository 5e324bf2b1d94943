/*
 * Serves the pages and JSON endpoints for maintaining bank account configuration rows, which hold
 * column settings such as the start row, date, time, explanation, debit, credit and balance. Reads
 * go through MsCtBankDeployDAL and are scoped by session values, while Save and Delete write
 * through the generic ModelObjectDB layer. Save and Delete first require five session values
 * (COMPANYID, USERID, CODENAME, SHOWNAME, DEPTNAME) to be non-empty. Every endpoint returns a JSON
 * string wrapped in a ContentResult rather than a JsonResult.
 */
using CalbeRo.MvcShipping.DAL.MsCtBankDeployDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsCtBankDeploy;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 银行账号配置
    /// </summary>
    [JsonRequestBehavior]
    public class MsCtBankDeployController : Controller
    {
        //
        // GET: /MsCtBankDeploy/

        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition)
        {
            //调用数据访问层方法
            List<MsCtBankDeploy> list = MsCtBankDeployDAL.GetDataList(condition,
               Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),null);

            // No paging is applied here, so Total always equals the number of rows returned in
            // Data.
            string jsondata = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = list.Count, Data = list.ToList() });
            return new ContentResult { Content = jsondata };

        }
        /// <summary>
        /// 获取编辑数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsCtBankDeploy model = null;

            // Only the "edit" handle loads an existing row, and it stamps the current user and
            // time as the modifier before returning it.
            if (handle == "edit")
            {
                //调用数据访问层方法
                model = MsCtBankDeployDAL.GetData(condition,
                    Convert.ToString(Session["COMPANYID"]));

                model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                model.MODIFIEDTIME = DateTime.Now;
            }
            // Any handle other than "edit" leaves model null, so the caller gets a blank row
            // already stamped with the session company and with the current user as both creator
            // and modifier.
            if (model == null)
            {
                model = new MsCtBankDeploy();

                model.CORPID = Convert.ToString(Session["COMPANYID"]);
                model.CREATEUSER = Convert.ToString(Session["USERID"]);
                model.CREATETIME = DateTime.Now;
                model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                model.MODIFIEDTIME = DateTime.Now;
            }
            string jsondata = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = model });
            return new ContentResult { Content = jsondata };

        }
       
        /// <summary>
        /// 保存编辑数据
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult Save(string body)
        {
            //检查用户的状态信息
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Convert.ToString turns a missing session entry into an empty string, so an
                // expired session fails this check and nothing is written.
                JsonResponse jsonResult1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult1) }; 
            }
            else
            {
                string sMessage = "";
                bool isDo = true;
                // The body is a JSON array of rows. A null result skips the loop, and the response
                // then carries a default DBResult.
                List<MsCtBankDeploy> list = JsonConvert.Deserialize<List<MsCtBankDeploy>>(body);
                T_ALL_DA Bdal = new T_ALL_DA();
                // The accounting period is expected in year-month form, because "-01" is appended
                // to make a parseable full date.
                string Acctdate = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtACCDATE();
                string AcctYear = System.DateTime.Parse(Acctdate + "-01").Year.ToString();
                string AcctMonth = System.DateTime.Parse(Acctdate + "-01").Month.ToString();
                // Pads single-digit months to two characters, so 3 becomes "03".
                if (AcctMonth.Length == 1) { AcctMonth = "0" + AcctMonth; }
                if (isDo)
                {
                    HcUtility.Core.ModelObjectDB dal = new HcUtility.Core.ModelObjectDB();

                    DBResult returnResult = new DBResult();
                    bool allSuccess = true;

                    if (list != null)
                    {
                        foreach (MsCtBankDeploy ct in list)
                        {
                            MsCtBankDeploy model = new MsCtBankDeploy();
                            // Each text column is copied with null turned into an empty string and
                            // surrounding spaces trimmed, so the saved row never holds null for
                            // these fields.
                            model.ACCGID = ct.ACCGID == null ? "" : ct.ACCGID.ToString().Trim();
                            model.FCYNO = ct.FCYNO == null ? "" : ct.FCYNO.ToString().Trim();
                            model.STARTROW = ct.STARTROW == null ? "" : ct.STARTROW.ToString().Trim();
                            model.VOUDATE = ct.VOUDATE == null ? "" : ct.VOUDATE.ToString().Trim();
                            model.VOUTIME = ct.VOUTIME == null ? "" : ct.VOUTIME.ToString().Trim();
                            model.EXPLAN = ct.EXPLAN == null ? "" : ct.EXPLAN.ToString().Trim();
                            model.DR = ct.DR == null ? "" : ct.DR.ToString().Trim();
                            model.CR = ct.CR == null ? "" : ct.CR.ToString().Trim();
                            model.BLC = ct.BLC == null ? "" : ct.BLC.ToString().Trim();
                            // STARTGID is looked up again for every row rather than taken from the
                            // client.
                            model.STARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
                            // The creator and modifier stamps are set to the current user and time
                            // on both inserts and updates.
                            model.CORPID = Convert.ToString(Session["COMPANYID"]);
                            model.CREATEUSER = Convert.ToString(Session["USERID"]);
                            model.CREATETIME = DateTime.Now;
                            model.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                            model.MODIFIEDTIME = DateTime.Now;

                            // A GID of "*" marks a row the client has not saved yet. It gets a new
                            // GUID and an insert, and any other GID is updated in place with UI
                            // status "E".
                            if (ct.GID.ToString().Trim() == "*")
                            {
                                model.GID = Guid.NewGuid().ToString(); model.DbOperationType = HcUtility.Comm.DbOperationType.AddNew;
                            }
                            else
                            {
                                model.GID = ct.GID.ToString().Trim(); model.DbOperationType = HcUtility.Comm.DbOperationType.Update; model.ModelUIStatus = "E";
                            }

                            // Each row gets its own ModelObjectDB instance and its own save call,
                            // so a failing row does not stop the rows after it.
                            dal = new HcUtility.Core.ModelObjectDB();
                            returnResult = dal.Save(model);

                            
                            if (!returnResult.Success)
                                {
                                    allSuccess = false;
                                    // A duplicate-key failure is reported with a fixed notice, and
                                    // any other failure appends the database message as it is.
                                    if (returnResult.Message.ToString().IndexOf("插入重复键") > (-1))
                                    {
                                        sMessage += "重复数据不再重复插入！";
                                    }
                                    else
                                    {
                                        sMessage += returnResult.Message;
                                    }
                                }
                       }
                    }

                    //返回当前选中的数据
                    JsonResponse jsonResult = new JsonResponse { Success = allSuccess, Message = allSuccess ? returnResult.Message : sMessage, Data = MsCtBankDeployDAL.GetData("",
                     Convert.ToString(Session["COMPANYID"])) };
                        
                    // Success is true only if every row saved. The message is the last row's
                    // result on success or the collected failure text otherwise, and Data is
                    // GetData with an empty condition for the session company.
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                }
                else
                {
                    JsonResponse jsonResult = new JsonResponse { Success = false, Message = sMessage + "重复,不允许保存！" };
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                }
            }
        }
       
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            //检查用户的状态信息
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonResult1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult1) }; 
            }
            else
            {
                // Delete takes a single row as JSON and removes it through the generic layer,
                // returning that call's success flag and message.
                HcUtility.Core.ModelObjectDB dal = new HcUtility.Core.ModelObjectDB();
                MsCtBankDeploy model = JsonConvert.Deserialize<MsCtBankDeploy>(data);
                DBResult returnResult = dal.Delete(model);

                JsonResponse jsonResult = new JsonResponse { Success = returnResult.Success, Message = returnResult.Message };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            }
        }
    }
}
