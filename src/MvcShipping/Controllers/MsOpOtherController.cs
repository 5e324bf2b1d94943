/*
 * An ASP.NET MVC controller for bulk and general cargo jobs. Its page actions only render views,
 * and its JSON actions list, load, save, bulk-charge and delete job records through MsOpOtherDAL
 * and ModelObjectDB. Every action reads the caller's identity from Session: USERID, SHOWNAME and
 * COMPANYID scope queries and stamp records, and the write actions refuse to run unless CODENAME
 * and DEPTNAME are also non-blank. Save runs in a fixed order: fill in keys, work out whether
 * numbers are generated, generate or duplicate-check each number, stamp audit fields, then
 * persist. A number reserved through the company bill-number setting is released again whenever
 * the save does not go through. Results are serialized by hand into ContentResult strings rather
 * than returned as JsonResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.DAL.MsOpOtherDAL;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpOther;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Attributes;
using CalbeRo.Models;
using CalbeRo.MvcShipping.Models.MsCodeServiceFeeTemplate;
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 散杂操作控制器
    /// </summary>
    [JsonRequestBehavior]
    public class MsOpOtherController : Controller
    {
        #region 页面

        /// <summary>
        /// 散杂列表
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            // Each page action only renders its view; the grids and forms on those views get their
            // data later from the JSON actions below.
            return View();
        }    
        /// <summary>
        /// 退运索赔
        /// </summary>
        /// <returns></returns>
        public ActionResult HistryFeeIndex()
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
        /// 费用打开
        /// </summary>
        /// <returns></returns>
        public ActionResult FeeEdit()
        {
            return View();
        }
        /// <summary>
        /// 提前开票
        /// </summary>
        /// <returns></returns>
        public ActionResult OtherFeeView()
        {
            return View();
        }
        /// <summary>
        /// 补充费用
        /// </summary>
        /// <returns></returns>
        public ActionResult FeeAmendEdit()
        {
            return View();
        }
        /// <summary>
        /// 收据录入
        /// </summary>
        /// <returns></returns>
        public ActionResult ReceiptEdit()
        {
            return View();
        }
        /// <summary>
        /// 批量费用
        /// </summary>
        /// <returns></returns>
        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }
        /// <summary>
        /// 批量服务费
        /// </summary>
        /// <returns></returns>
        public ActionResult PiLiangServiceFeeEdit()
        {
            return View();
        }

        #endregion

        #region 获取数据列表

        /// <summary>
        /// 返回散杂列表
        /// </summary>
        /// <param name="start">页数</param>
        /// <param name="limit">页容量</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching row for this user and company, and paging happens in
            // memory. With start=20 and limit=10 the client gets rows 21 to 30, while totalCount
            // still reports the full list length so the grid can draw its pager.
            var list = MsOpOtherDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var items = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, items = items.ToList() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 返回散杂列表
        /// </summary>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataListStr(string sort, string condition)
        {
            // Unlike GetDataList, the DAL result is already a string and is passed through whole
            // as allList, with no paging and no count.
            string list = MsOpOtherDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", allList = list});
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 返回散杂列表
        /// </summary>
        /// <param name="start">页数</param>
        /// <param name="limit">页容量</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataListSum(int start, int limit, string sort, string condition)
        {
            // Follows the same pattern as GetDataList: the whole summed list is fetched, Skip/Take
            // picks the page, and totalCount is the unpaged size.
            var list = MsOpOtherDAL.GetDataListSum(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var items = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, items = items.ToList()});
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsOpOtherEntity obj = null;
            if (handle == "edit")
            {
                // Only a condition of the exact form BSNO='value' is accepted, with any whitespace
                // and any letter case. For example, " bsno = 'A1' " captures A1. The value is then
                // re-quoted through EscapeSql, so any other condition text never reaches the DAL.
                var m = Regex.Match(condition ?? "", @"^\s*BSNO\s*=\s*'([^']*)'\s*$", RegexOptions.IgnoreCase);
                if (m.Success)
                    obj = MsOpOtherDAL.GetData("BSNO='" + EscapeSql(m.Groups[1].Value) + "'");
            }
            // A handle other than "edit", a condition that does not match, or a lookup that
            // returns null all produce a blank entity whose OP is the current user's display name.
            if (obj == null)
            {
                obj = new MsOpOtherEntity();
                obj.OP = Convert.ToString(Session["SHOWNAME"]);
            }
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = obj });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data,string data2)
        {
            // Convert.ToString turns a missing session key into an empty string, so an expired
            // session fails this check and gets the re-login message before anything is parsed or
            // written.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jr1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jr1) };
            }
            T_ALL_DA tall = new T_ALL_DA();
            Attributes.AttributeManage attrMng = new Attributes.AttributeManage();
            // The two JSON objects are merged by text splicing: every "}" in data becomes "," and
            // every "{" is dropped from data2. For example, {"A":1} and {"B":2} become
            // {"A":1,"B":2}. This only yields valid JSON when both are flat objects without braces
            // inside values.
            data = data.Replace("}", ",") + data2.Replace("{", "");
            var entity = JsonConvert.Deserialize<MsOpOtherEntity>(data.ToString());
             
            bool success = true;
            string status = "";
            bool isbill = false;
            //害怕没有赋值导致后续的业务无法使用
            if (entity.CORPID == "" || entity.CORPID == null)
            {
                entity.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            if (entity.BSNO == "" || entity.BSNO == null)
            {
                // A new record gets the key "topother" followed by the 32 hex digits of a GUID.
                // The key is set before the duplicate checks, which exclude the record's own BSNO.
                entity.BSNO = "topother" + Guid.NewGuid().ToString().Replace("-", "");
            }
            bool istrue = false;
            /*
             * 由于当前的保存 只有可能是新增 或者是修改
             * 所以简化操作
             */

            var sysbill = MsSysBillNoSetDAL.GetData("OPLBNAME='综合业务'", Convert.ToString(Session["COMPANYID"]), "");

            // Automatic job numbering is on when the company's bill-number setting for 综合业务 has a
            // BILLTYPE. Otherwise the global rule for 委托编号 of type 6 decides.
            if(sysbill.BILLTYPE!="") istrue = true;
            else istrue = MsBaseInfoDAL.GetRuleUse("委托编号", "6");

            #region 委托编号
            // Only an empty string triggers generation. A null CUSTNO is not equal to "" here, so
            // it falls into the duplicate-check branch instead.
            if (entity.CUSTNO == "")
            {
                if (istrue)
                {
                    //整理了多公司使用的编号规则
                    if (sysbill.BILLTYPE != "")
                    {
                        // The company-setting path builds the number from ETD and ACCDATE. isbill
                        // records that a number was reserved, so every later failure path can give
                        // it back through DeleteBsNo.
                        entity.CUSTNO = MsSysBillNoSetDAL.GetBillNo(sysbill, entity.ETD.ToString().Trim(), entity.ACCDATE.ToString().Trim(), "", entity.OP);
                        isbill = true;
                    }
                    else entity.CUSTNO = MsOpOtherDAL.getCodeRule("委托编号", 6, "CUSTNO", entity.BSDATE.ToString().Trim(), entity.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

                }
            }
            else
            {
                // A hand-typed job number is checked only when automatic numbering is off. It is
                // rejected if another record (a different BSNO) in the same company already uses
                // it.
                if (!istrue)
                {
                    int dx = MsOpOtherDAL.GetRdCount("BSNO<>'" + EscapeSql(entity.BSNO) + "' AND CUSTNO='" + EscapeSql(entity.CUSTNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'");
                    if (dx != 0)
                    {
                        success = false;
                        status = "委托编号";
                    }
                }
            }

            #endregion

            #region 主提单号
            if (entity.MBLNO != "" && entity.MBLNO != null)
            {
                // The company attribute controls the master B/L check. If it is missing, the save
                // is always refused. If it has a GID and the value "false", duplicates are
                // refused. If its GID is null, duplicates are refused with the rule-not-set
                // message. Any other value skips the check.
                var dxf1 = (AttributeCompanyEntity)attrMng.FindAttributeByName("refSubCompanyOtherMBLNO", AttributeType.COMPANYATTRIBUTE, Convert.ToString(Session["COMPANYID"]));
                //如果设置了自定义编码规则
                if (dxf1 != null)
                {
                    if (dxf1.GID != null)
                    {
                        if (dxf1.AttributeValue.ToString().Trim() == "false")
                        {
                            int dx1 = MsOpOtherDAL.GetRdCount("BSNO<>'" + EscapeSql(entity.BSNO) + "' AND MBLNO='" + EscapeSql(entity.MBLNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'");
                            if (dx1 != 0)
                            {
                                success = false;
                                status = "主提单号重复,不允许保存！";
                            }
                        }
                    }
                    else
                    {
                        int dx = MsOpOtherDAL.GetRdCount("BSNO<>'" + EscapeSql(entity.BSNO) + "' AND MBLNO='" + EscapeSql(entity.MBLNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'");
                        if (dx != 0)
                        {
                            success = false;
                            status = "主提单号编码规则未设置，请联系管理员！";
                        }
                    }
                }
                else
                {
                    success = false;
                    status = "主提单号编码规则未设置，请联系管理员！";
                }
            }
            #endregion
            #region 分提单号
            // Failures do not return early: success stays false, and each later failing check
            // overwrites status, so the client sees only the last message. The house B/L branch
            // mirrors the master one, except that a missing attribute only runs the duplicate
            // check instead of refusing outright.
            if (entity.HBLNO != "" && entity.HBLNO != null)
            {
                var dxf2 = (AttributeCompanyEntity)attrMng.FindAttributeByName("refSubCompanyOtherHBLNO", AttributeType.COMPANYATTRIBUTE, Convert.ToString(Session["COMPANYID"]));
                if (dxf2 != null)
                {
                    if (dxf2.GID != null)
                    {
                        if (dxf2.AttributeValue.ToString().Trim() == "false")
                        {
                            int dx1 = MsOpOtherDAL.GetRdCount("BSNO<>'" + EscapeSql(entity.BSNO) + "' AND HBLNO='" + EscapeSql(entity.HBLNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'");
                            if (dx1 != 0)
                            {
                                success = false;
                                status = "分提单号重复,不允许保存！";
                            }
                        }
                    }
                    else
                    {
                        int dx = MsOpOtherDAL.GetRdCount("BSNO<>'" + EscapeSql(entity.BSNO) + "' AND HBLNO='" + EscapeSql(entity.HBLNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'");
                        if (dx != 0)
                        {
                            success = false;
                            status = "分提单号编码规则未设置，请联系管理员！";
                        }
                    }
                }
                else
                {

                    int dx = MsOpOtherDAL.GetRdCount("BSNO<>'" + EscapeSql(entity.BSNO) + "' AND HBLNO='" + EscapeSql(entity.HBLNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'");
                    if (dx != 0)
                    {
                        success = false;
                        status = "分提单号编码规则未设置，请联系管理员！";
                    }

                }

            }
            else                
            {
                //判断下是否需要自动生成编码
                istrue = MsBaseInfoDAL.GetRuleUse("分提单号", "6");
                // An empty house B/L number is generated only when the 分提单号 rule of type 6 is
                // enabled. Otherwise it is saved empty.
                if (istrue)
                    entity.HBLNO = MsOpOtherDAL.getCodeRule("分提单号", 6, "HBLNO",entity.BSDATE.ToString().Trim(), entity.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }
            #endregion

            // Create and modify times come from the database server's getdate(), not the web
            // server clock, and are parsed back with DateTime.Parse.
            string createtime = tall.GetStrSQL("rq", "select getdate() as rq");
            // On add, the record is typed as op_other and its bill, fee and voucher flags are
            // cleared. The creator and modifier are both the current user, with the same
            // timestamp.
            if (opstatus == "add")
            {
                entity.DbOperationType = DbOperationType.Add;
                entity.OPLB = "op_other";
                entity.OPLBNAME = "散杂运输";
                entity.BSSTATUS = false;
                entity.FEESTATUS = false;
                entity.ISVOU = false;
                entity.VOUNO = "";
                entity.CREATEUSER = Convert.ToString(Session["USERID"]);
                entity.CREATETIME = DateTime.Parse(createtime);
                entity.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                entity.MODIFIEDTIME = DateTime.Parse(createtime);
            }
            else if (opstatus == "edit")
            {
                // On edit, only the modifier fields change, so the CREATEUSER and CREATETIME sent
                // by the client are kept.
                entity.DbOperationType = DbOperationType.Update;
                entity.ModelUIStatus = "E";
                entity.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                entity.MODIFIEDTIME = DateTime.Parse(createtime);

            }
            else
            {
                entity.DbOperationType = DbOperationType.None;
            }

            // The record is written only when every number check passed. A failed check never
            // reaches the database.
            if (success)
            {
                var db = new ModelObjectDB();
                var rlt = db.Save(entity, "");
                string bsno = entity.BSNO;
                if (!rlt.Success)
                {
                    // When the database save fails, the job number reserved from the company
                    // setting is released so it is not consumed.
                    if (isbill)
                        MsSysBillNoSetDAL.DeleteBsNo(entity.CUSTNO, "");
                }
                // The record is re-read by BSNO, so the client receives the stored state with any
                // database-filled values. This happens even when the save failed, in which case
                // the data is whatever already existed.
                var rlt1 = new JsonResponse { Success = rlt.Success, Message = rlt.Message, Data = MsOpOtherDAL.GetData("BSNO='" + EscapeSql(bsno) + "'") };

                return new ContentResult { Content = JsonConvert.Serialize(rlt1) };
            }
            else
            {
                // A validation failure also releases the reserved job number before reporting
                // status.
                if (isbill) MsSysBillNoSetDAL.DeleteBsNo(entity.CUSTNO,"");
                var rlt = new JsonResponse { Success = false, Message = status };
                return new ContentResult { Content = JsonConvert.Serialize(rlt) };

            }
        }
        
        /// <summary>
        /// 批量服务费
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult PiliangServiceFee(string bill, string fee)
        {
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jr1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jr1) };
            }

            // bill is a JSON array of job records and fee is a JSON array of fee-template lines.
            // The DAL applies the lines to every job under the current user, and only its success
            // flag and message are returned.
            var entity = JsonConvert.Deserialize<List<MsOpOtherEntity>>(bill.ToString());
            var entity3 = JsonConvert.Deserialize<List<MsCodeServiceFeeTemplateDetail>>(fee.ToString());
            var rlt =MsOpOtherDAL.PiliangServiceFee(entity, entity3, Convert.ToString(Session["USERID"]));
            JsonResponse jr = new JsonResponse { Success = rlt.Success, Message = rlt.Message  };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 获取快递物流数据
        /// </summary>
        public ContentResult GetENTERPLIST()
        {
            // The list is not paged, so totalCount always equals the number of items sent.
            List<ENTERP> list = MsOpOtherDAL.GetENTERPLIST();

            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, items = list.ToList() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse jr1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jr1) };
            }

            // Only the posted entity is used: its BSNO drives the fee check, and its CUSTNO is
            // passed to DeleteBsNo.
            var entity = JsonConvert.Deserialize<MsOpOtherEntity>(data);

            var dfcount = MsOpOtherDAL.GetFeeCount(entity.BSNO);
            // A job with any fee rows cannot be deleted. Its fees must be removed first.
            if (dfcount)
            {
                var jr = new JsonResponse { Success = false, Message = "此票业务存在费用，请先删除费用才能删除此票业务！" };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
            else
            {
                HcUtility.Comm.DBResult rlt;
                string bsnl = entity.BSNO;


                var db = new ModelObjectDB();
                // An empty column array is passed to Delete. After a successful delete, the job
                // number goes to DeleteBsNo, the same call Save uses to release a reserved number.
                rlt = db.Delete(entity, new string[0]); 
                if (rlt.Success)
                {
                    MsSysBillNoSetDAL.DeleteBsNo(entity.CUSTNO, "");
                }
                if (rlt.Success)
                {
                    // A log entry is written with the deleted entity and the current user only
                    // after the delete succeeds.
                    var jr1 = MsOpOtherDAL.setLog(entity, Convert.ToString(Session["USERID"]));
                }
                var jr = new JsonResponse { Success = rlt.Success, Message = rlt.Message };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };

            }



        }


        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; for
            // example, O'Neil becomes O''Neil. Null is returned unchanged, and concatenating it
            // yields an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
