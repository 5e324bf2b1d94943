/*
 * Serves the WFSD dispatch-order pages: three actions return views, the list actions fetch every
 * matching row from MsRptPcHeadEditDAL and page it in memory, and GetData returns one stored
 * record or a fresh one with a new "PC_" id. The save actions read JSON from the client and set
 * DbOperationType and ModelUIStatus on each record. For new records they also draw a bill number
 * from MsSysBillNoSetDAL and fill OrgCode from the cookie. They cut date strings to their first
 * ten characters and persist through ModelObjectDB or ModelObjectRepository. Every data action
 * answers with JSON text inside a ContentResult.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Core;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.TruckMng.DAL.MsRptPcHeadEdit;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class PcHeadEdit_WFSDController : Controller
    {
        //
        // GET: /TruckMng/PcHeadEdit_WFSD/
        //派车单

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        //费用修改
        public ActionResult FeeEdit()
        {
            return View();
        }
        /// <summary>
        /// 加载列表
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            //对Controller中Action方法的参数进行响应
            List<ValreRelPcHead_WFSDEdit> dataList = MsRptPcHeadEditDAL.GetWFSDList(condition, sort);
            // Paging happens after the whole list is loaded, and Total counts the full list: with
            // 45 rows, start=20 and limit=20 return rows 20–39 with Total 45. A start past the end
            // gives an empty Data while Total stays 45.
            IEnumerable<ValreRelPcHead_WFSDEdit> data_page = dataList.Skip(start).Take(limit);

           
            // The client reads Success, Message, Total and Data from this hand-serialized JSON
            // text.
            string dataString =JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Total = dataList.Count,
                Data = data_page.ToList()
            });
            return new ContentResult() { Content = dataString };
        }
        //返回分票列表数据
        public ContentResult GetDataFenList(int start, int limit, string sort, string condition)
        {
            //对Controller中Action方法的参数进行响应
            List<ValreRelPcHead_WFSDEdit> dataList = MsRptPcHeadEditDAL.GetWFSDFenList(condition, sort);
            // Pages the split-ticket rows from GetWFSDFenList exactly as GetDataList pages its
            // rows, with Total again counting the unpaged list.
            IEnumerable<ValreRelPcHead_WFSDEdit> data_page = dataList.Skip(start).Take(limit);


            string dataString = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Total = dataList.Count,
                Data = data_page.ToList()
            });
            return new ContentResult() { Content = dataString };
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelPcHead_WFSDEdit Data = null;
            // Only "edit" and "copyadd" query the database. Any other handle, or a condition that
            // matches nothing, leaves Data null and falls into the new-record branch below.
            if (handle == "edit" || handle == "copyadd")
            {
                Data = MsRptPcHeadEditDAL.GetWFSDData(condition);
            }

            //前台的新增没有判断为copyadd  所以一定会进入
            if (Data == null)
            {
                Data = new ValreRelPcHead_WFSDEdit();
                // Format "N" yields 32 hex digits without hyphens, so gId is "PC_" plus 32
                // upper-case characters. Giving PGid the same value makes the new record its own
                // parent.
                Data.gId = "PC_" + Guid.NewGuid().ToString("N").ToUpper();
                Data.PGid = Data.gId;

                // The user code comes from the request cookie and the display name from session,
                // so both need a logged-in session.
                Data.UserCode = CookieConfig.GetCookie_UserCode(Request);
                Data.UserName = Convert.ToString(Session["SHOWNAME"]);
                Data.BLTYPE = "派车单票";
            }
            string dataString = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = Data
            });
            return new ContentResult() { Content = dataString };
        }
        public ContentResult SaveWFSD(string opstatus, string data)
        {
            // Fields the client omits keep the model's defaults, and the opstatus branches below
            // only add the bill number, OrgCode and operation flags.
            ValreRelPcHead_WFSDEdit tmp = JsonConvert.Deserialize<ValreRelPcHead_WFSDEdit>(data);
            bool status = true;
            string AChangeTo = "", BillNo = "";
            //新增
            if (opstatus == "add")
            {
                #region 单号
                // A bill number is drawn only for "add", from the company's numbering setup; an
                // empty or null ExpDate falls back to today as the business date.
                SysBillNoSet model = MsSysBillNoSetDAL.GetData("OPLBNAME='陆运'", Convert.ToString(Session["COMPANYID"]), "");
                model.BILLTYPE = "0111";    //单据类型=陆运
                model.RULEDATETYPE = "业务日期";    //业务日期
                string expdate = tmp.ExpDate;
                if (expdate == "" || expdate == null) { expdate = System.DateTime.Now.ToString("yyyy-MM-dd"); }
                tmp.BillNo = MsSysBillNoSetDAL.GetBillNo(model, expdate, System.DateTime.Now.ToString("yyyy-MM"), "", "");
                #endregion
                tmp.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                tmp.DbOperationType = DbOperationType.Add;
            }
            //修改
            else if (opstatus == "edit")
            {
                // ModelUIStatus "E" goes with Modify here; the delete branch leaves ModelUIStatus
                // as the client sent it.
                tmp.DbOperationType = DbOperationType.Modify;
                tmp.ModelUIStatus = "E";
            }
            //删除
            else
            {
                // Any opstatus other than "add" or "edit", including null, deletes the record.
                tmp.DbOperationType = DbOperationType.Delete;
            }

            if (!string.IsNullOrEmpty(tmp.LrDate))
            {
                // Keeps the first ten characters, the date part of an ISO-style timestamp. A
                // non-empty value shorter than ten characters makes Substring throw.
                tmp.LrDate = tmp.LrDate.Substring(0, 10);
            }
            else
            {
                // The "d" pattern follows the server's current culture, so the stored text format
                // depends on that setting.
                tmp.LrDate = DateTime.Now.ToString("d");
            }
         
            // The id is captured before saving so that the row can be read back after the save.
            string cmdblno1 = tmp.gId;
            if (status == true) //可以保存
            {
                ModelObjectDB helper = new ModelObjectDB();
                DBResult DBResutl = helper.Save(tmp);
                if (DBResutl.Success == true)
                {//成功
                }
                else
                {
                    MsSysBillNoSetDAL.DeleteBsNo(BillNo, "");
                }
                // The saved row is re-read by GID for the response. Single quotes are doubled so
                // the id fits inside the quoted SQL literal.
                JsonResponse ResJson = new JsonResponse()
                {
                    Success = DBResutl.Success,
                    Message = DBResutl.Message,
                    Data = MsRptPcHeadEditDAL.GetWFSDData("GID='" + (cmdblno1 ?? "").Replace("'", "''") + "'")
                };
                string dataString = JsonConvert.Serialize(ResJson);
                return new ContentResult() { Content = dataString };
            }
            else
            {
                JsonResponse ResJson = new JsonResponse()
                {
                    Success = false,
                    Message = AChangeTo + "重复,不允许保存！"
                };
                string dataString = JsonConvert.Serialize(ResJson);
                return new ContentResult() { Content = dataString };
            }
        }
        public ContentResult SaveWFSDList(string data)
        {
            // Every row in the batch is normalised and classified before a single SaveHead call
            // writes them all.
            List<ValreRelPcHead_WFSDEdit> glist = JsonConvert.Deserialize<List<ValreRelPcHead_WFSDEdit>>(data);
            foreach (ValreRelPcHead_WFSDEdit tmp in glist)
            {
                if (!string.IsNullOrEmpty(tmp.ExpDate))
                {
                    // Turns an ISO "T" separator into a space; the ten-character cut below then
                    // keeps only the date.
                    tmp.ExpDate = tmp.ExpDate.Replace("T", " ");
                }
                if (!string.IsNullOrEmpty(tmp.ExpDate))
                {
                    tmp.ExpDate = tmp.ExpDate.Substring(0, 10);
                }
                if (!string.IsNullOrEmpty(tmp.ArriveDate))
                {
                    tmp.ArriveDate = tmp.ArriveDate.Substring(0, 10);
                }
                if (!string.IsNullOrEmpty(tmp.ReturnDate))
                {
                    tmp.ReturnDate = tmp.ReturnDate.Substring(0, 10);
                }
                if (!string.IsNullOrEmpty(tmp.LrDate))
                {
                    tmp.LrDate = tmp.LrDate.Substring(0, 10);
                }
                else
                {
                    tmp.LrDate = DateTime.Now.ToString("d");
                }

                // An empty or "*" BillNo marks a new row. A null BillNo equals neither, so such a
                // row goes to Modify.
                if (tmp.BillNo == "" || tmp.BillNo == "*")
                {
                    tmp.DbOperationType = DbOperationType.Add;
                    tmp.ModelUIStatus = "I";
                    #region 单号
                    SysBillNoSet model = MsSysBillNoSetDAL.GetData("OPLBNAME='陆运'", Convert.ToString(Session["COMPANYID"]), "");
                    model.BILLTYPE = "0111";    //单据类型=陆运
                    // Unlike SaveWFSD, the business date for numbering is always today, not the
                    // row's ExpDate.
                    tmp.BillNo = MsSysBillNoSetDAL.GetBillNo(model, DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM"), "", "");
                    #endregion
                    tmp.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                    // Each new row gets its own gId and PGid here, replacing any id the client
                    // sent.
                    tmp.gId = "PC_" + Guid.NewGuid().ToString("N").ToUpper();
                    tmp.PGid = tmp.gId;
                }
                else
                {
                    tmp.DbOperationType = DbOperationType.Modify;
                    tmp.ModelUIStatus = "E";
                }
            }
            DBResult DBResutl = new DBResult();
            // SaveHead takes base-typed models, so the typed list is converted before the batch
            // save.
            List<ModelObjectBase> modelist = ModelObjectConvert<ValreRelPcHead_WFSDEdit>.ToModelObjectList(glist);
            ModelObjectRepository rep = new ModelObjectRepository();
            DBResutl = rep.SaveHead(modelist);
            // Both branches build the same response from DBResult, so the client learns success or
            // failure only from Success and Message.
            if (DBResutl.Success == true)
            {

                JsonResponse ResJson = new JsonResponse()
                {
                    Success = DBResutl.Success,
                    Message = DBResutl.Message
                };

                string dataString = JsonConvert.Serialize(ResJson);
                return new ContentResult() { Content = dataString };
            }
            else
            {
                JsonResponse ResJson = new JsonResponse()
                {
                    Success = DBResutl.Success,
                    Message = DBResutl.Message
                };

                string dataString = JsonConvert.Serialize(ResJson);
                return new ContentResult() { Content = dataString };
            }

        }

        //生成PC
        public ContentResult CreatePC(string MblNo, string CustomerName, string ContainerQty, string Ton, string LoadCount)
        {
            DBResult DBResutl = new DBResult();
            // The record is built only from the five query parameters plus the number, org and id
            // set below; PGid is left unset.
            ValreRelPcHead_WFSDEdit tmp = new ValreRelPcHead_WFSDEdit();

            tmp.MblNo = MblNo;
            tmp.CustomerName = CustomerName;
            tmp.ContainerQty = ContainerQty;
            tmp.Ton = Ton;
            tmp.LoadCount = LoadCount;
            tmp.DbOperationType = DbOperationType.Add;
            tmp.ModelUIStatus = "I";
            #region 单号
            // Numbering uses the 拼箱运输 setup rather than the 陆运 one used by the other save actions.
            SysBillNoSet model = MsSysBillNoSetDAL.GetData("OPLBNAME='拼箱运输'", Convert.ToString(Session["COMPANYID"]), "");
            model.BILLTYPE = "0121";    //单据类型=拼箱运输

            tmp.BillNo = MsSysBillNoSetDAL.GetBillNo(model, DateTime.Now.ToString(), DateTime.Now.ToString(), "", "");
            #endregion
            tmp.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            tmp.gId = "PC_" + Guid.NewGuid().ToString("N").ToUpper();

            ModelObjectRepository rep = new ModelObjectRepository();
            // Saves through ModelObjectRepository.Save, and the response carries only the result
            // flag and message, not the new record.
            DBResutl = rep.Save(tmp);
            JsonResponse ResJson = new JsonResponse()
            {
                Success = DBResutl.Success,
                Message = DBResutl.Message
            };

            string dataString = JsonConvert.Serialize(ResJson);
            return new ContentResult() { Content = dataString };
           

        }
       

    }
}
