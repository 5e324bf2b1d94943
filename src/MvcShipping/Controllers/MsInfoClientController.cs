/*
 * Serves the client master-data screens. Page actions only render views; every data action takes
 * query strings, form fields or JSON text, calls MsInfoClientDAL or a model-object saver, and
 * answers with a JSON string in a ContentResult. Client lists and the client record are filtered
 * by the session's USERID, SHOWNAME and COMPANYID, while contact, contract, shipper, bank,
 * department and group lists go by the caller's condition alone. Each save keeps one order: map
 * opstatus to insert, update or delete, copy the record key, save, then reload that key so the
 * reply holds the stored row. Values built into SQL text pass through SqlText, and upload paths
 * pass through IsInsideFolder before any file is deleted or written.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Data;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.MvcShipping.DAL.MsInfoClient;
using CalbeRo.MvcShipping.Models.MsInfoClient;
using System.Linq;
using CalbeRo.MvcShipping.Models.MsInfoClientContact;
using CalbeRo.MvcShipping.Models.MsInfoContract;
using CalbeRo.MvcShipping.Models.MsCompanysDept;
using CalbeRo.MvcShipping.Models.MsInfoShipper;
using System.IO;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Every data action reports failed checks as Success false inside a normal JSON reply rather
    /// than as an error status, so callers must read the flag in the body.
    /// </summary>
    [JsonRequestBehavior]
    public class MsInfoClientController : Controller
    {
        /// <summary>
        /// The page actions below render their views and pass no model.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult ContactIndex()
        {
            return View();
        }
        public ActionResult ContactEdit()
        {
            return View();
        }
        public ActionResult ContractIndex()
        {
            return View();
        }
        public ActionResult ContractEdit()
        {
            return View();
        }
        public ActionResult ShipperIndex()
        {
            return View();
        }
        public ActionResult ShipperEdit()
        {
            return View();
        }
        public ActionResult ClientView()
        {
            return View();
        }

        /// <summary>
        /// 按查询条件返回数据List,带总条数
        /// </summary>
        /// <param name="start">起始码</param>
        /// <param name="limit">每页行数</param>
        /// <param name="condition">搜索条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string condition, string sort)
        {
            // The DAL returns every matching row for the session's user and company, and paging
            // happens here in memory. With start 20 and limit 10, Skip and Take keep the 21st to
            // 30th rows, while rows still reports the full count.
            var data = MsInfoClientDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var lstdata = data.Skip(start).Take(limit);

            // lstdata is a deferred query over data; ToList runs it only when the reply object is
            // built.
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = data.Count, results = lstdata.ToList() });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 按查询条件返回数据List,带总条数
        /// </summary>
        /// <param name="condition">搜索条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDataListAll(string condition, string sort)
        {
            // Same query as GetDataList but unpaged, so rows always equals the number of entries
            // in results.
            var data = MsInfoClientDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = data.Count, results = data.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 按查询条件返回数据List
        /// </summary>
        /// <param name="condition">搜索条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDataListStr(string sort, string condition)
        {
            // The string form from GetDataListStr is sent under datalist as it comes, with no row
            // count.
            var data = MsInfoClientDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", datalist = data });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 按查询条件返回Data
        /// </summary>
        /// <param name="handle">add-新增 edit-编辑</param>
        /// <param name="condition">搜索条件</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsClient obj = null;
            // Only handle "edit" reads the database. Any other handle, or an edit whose condition
            // matches nothing, falls through to a new empty client. When several rows match, the
            // first in the DAL's order is returned.
            if (handle == "edit")
            {
                var MsClientlist = MsInfoClientDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);
                if (MsClientlist.Count > 0) obj = MsClientlist[0];
            }

            if (obj == null)
            {
                obj = new MsClient();

                // A new client is stamped with the current user's display name as operator before
                // it is sent back.
                obj.OPNAME = Convert.ToString(Session["SHOWNAME"]);
            }

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", datalist = obj });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="opstatus">操作状态刚新增dbadd,保存过dbsave</param>
        /// <param name="data">保存头档数据</param>
        /// <param name="data2">更新分类用</param>
        /// <param name="body">传入的明细数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string data2, string body)
        {
            // The marker character is turned back into "<" in the header JSON before parsing;
            // data2 is parsed without this step.
            data = data.Replace("❥", "<");   //特殊字符反转义  风格切换中用到

            // Splices two JSON objects into one: each closing brace in data becomes a comma and
            // each opening brace in data2 is dropped. For data {"GID":"1"} and data2 {"TYPE":"A"}
            // the text becomes {"GID":"1","TYPE":"A"}, so fields from both land on one MsClient.
            MsClient obj = JsonConvert.Deserialize<MsClient>(data.Replace("}", ",") + data2.Replace("{", ""));
            // body carries the client's bank-account rows, which are saved in the same call as the
            // header.
            var objbody = JsonConvert.Deserialize<List<MsClientAccount>>(body);

            List<MsClientAccount> deletelist = JsonConvert.Deserialize<List<MsClientAccount>>("");//子档删除数据

            //检葸简称是否已有存在
            bool bNoHave = true;
            string HintMsg = "";
            // Duplicate checks exclude the record itself with GID<>, so an edit that keeps its own
            // names passes. Any other row with the same short name blocks the save.
            int iCount = MsInfoClientDAL.GetRdCount(@"GID<>'" + SqlText(obj.GID) + @"' AND SHORTNAME='" + SqlText(obj.SHORTNAME) + @"'");
            if (iCount != 0)
            {
                bNoHave = false;
                HintMsg = "客户简称";
            }

            //检葸全称是否已有存在
            iCount = MsInfoClientDAL.GetRdCount(@"GID<>'" + SqlText(obj.GID) + @"' AND DESCRIPTION='" + SqlText(obj.DESCRIPTION) + @"'");
            // Both checks always run; when both names clash, the message names the full name
            // because it is assigned last.
            if (iCount != 0)
            {
                bNoHave = false;
                HintMsg = "客户全称";
            }

            if (bNoHave)
            {
                // "add" inserts and stamps operator and company from the session; "edit" updates;
                // any other value, null included, deletes the client through the same repository
                // call. ModelUIStatus follows as I, E or D.
                if (opstatus == "add")
                {
                    obj.DbOperationType = DbOperationType.Insert;
                    obj.OPNAME = Convert.ToString(Session["SHOWNAME"]);
                    obj.CORPID = Convert.ToString(Session["COMPANYID"]);
                    obj.ModelUIStatus = "I";
                }

                else if (opstatus == "edit")
                {
                    obj.DbOperationType = DbOperationType.Update;
                    obj.ModelUIStatus = "E";
                }
                else
                {
                    obj.DbOperationType = DbOperationType.Delete;
                    obj.ModelUIStatus = "D";
                }

                TruckMng.Helper.Repository.ModelObjectRepository repository = new TruckMng.Helper.Repository.ModelObjectRepository();
                // The key is copied before saving so the reply can reload the stored row by GID
                // afterwards.
                string loadGID = obj.GID;
                // The header goes to the repository together with two account lists: the posted
                // rows to write and deletelist as the rows to remove.
                DBResult result = repository.Save(obj, ModelObjectConvert<MsClientAccount>.ToModelObjectList(objbody), ModelObjectConvert<MsClientAccount>.ToModelObjectList(deletelist));

                // The row is reloaded whether or not the save succeeded, so Data shows whatever is
                // stored under that GID.
                var json1 = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message,
                    Data = MsInfoClientDAL.GetData("GID='" + SqlText(loadGID) + "'")
                };
                var json = JsonConvert.Serialize(json1);
                return new ContentResult { Content = json };
            }
            else
            {
                // Nothing is written when a duplicate name was found; only the reason comes back.
                var json1 = new JsonResponse
                {
                    Success = false,
                    Message = HintMsg + "重复,不允许保存！"
                };
                var json = JsonConvert.Serialize(json1);
                return new ContentResult { Content = json };
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data">删除数据</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            MsClient obj = JsonConvert.Deserialize<MsClient>(data);
            bool isUse = true;
            // Deletion goes ahead only when ISCUSTUSE reports the short name unused. The test uses
            // SHORTNAME, not GID, so the posted JSON must carry the short name.
            isUse = MsInfoClientDAL.ISCUSTUSE(obj.SHORTNAME);

            if (!isUse)
            {
                // The deserialized object is handed straight to ModelObjectDB; no reload follows
                // because the row is meant to be gone.
                ModelObjectDB md = new ModelObjectDB();
                DBResult result = md.Delete(obj);

                var json1 = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message
                };
                var json = JsonConvert.Serialize(json1);
                return new ContentResult { Content = json };
            }
            else
            {
                var json1 = new JsonResponse
                {
                    Success = false,
                    Message = "此客户已被使用,不允许删除此客户！"
                };
                var json = JsonConvert.Serialize(json1);
                return new ContentResult { Content = json };
            }
        }

        /// <summary>
        /// 判断是否已经使用此客户
        /// </summary>
        /// <param name="cust">客户简称</param>
        /// <returns></returns>
        public ContentResult ISUSE(string cust)
        {
            bool isUse = true;
            // Runs the same usage test as Delete so a caller can ask before renaming; Success true
            // means the short name may still be changed.
            isUse = MsInfoClientDAL.ISCUSTUSE(cust);

            if (!isUse)
            {
                var json1 = new JsonResponse
                {
                    Success = true,
                    Message = ""
                };
                var json = JsonConvert.Serialize(json1);
                return new ContentResult { Content = json };
            }
            else
            {
                var json1 = new JsonResponse
                {
                    Success = false,
                    Message = "此客户已被使用,不允许修改此客户简称！"
                };
                var json = JsonConvert.Serialize(json1);
                return new ContentResult { Content = json };
            }
        }

        /// <summary>
        /// 按查询条件返回联系人数据List
        /// </summary>
        /// <param name="condition">搜索条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetContactDataList(string condition, string sort)
        {
            // Contact lists are not scoped to the session; condition and sort alone pick the rows.
            var data = MsInfoClientDAL.GetContactDataList(condition, sort);

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = data.Count, results = data.ToList() });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 按查询条件返回联系人Data
        /// </summary>
        /// <param name="handle">add-新增 edit-编辑</param>
        /// <param name="condition">搜索条件</param>
        /// <returns></returns>
        public ContentResult GetContactData(string handle, string condition)
        {
            MsClientContact obj = null;
            // Same pattern as GetData: the first match for "edit", otherwise an empty contact with
            // no defaults filled in.
            if (handle == "edit")
            {
                var MsClientlist = MsInfoClientDAL.GetContactDataList(condition, null);
                if (MsClientlist.Count > 0) obj = MsClientlist[0];
            }

            if (obj == null)
            {
                obj = new MsClientContact();
            }

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", datalist = obj });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存联系人
        /// </summary>
        /// <param name="opstatus">操作状态</param>
        /// <param name="data">保存头档数据</param>
        /// <returns></returns>
        public ContentResult SaveContact(string opstatus, string data)
        {
            MsClientContact obj = JsonConvert.Deserialize<MsClientContact>(data);

            // Only "edit" sets ModelUIStatus; insert and delete keep whatever came in the JSON.
            // Any opstatus other than "add" or "edit" deletes.
            if (opstatus == "add")
            {
                obj.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                obj.DbOperationType = DbOperationType.Update;
                obj.ModelUIStatus = "E";
            }
            else
            {
                obj.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectDB md = new ModelObjectDB();
            // GID is read before Save so the contact can be reloaded by key afterwards; the same
            // empty second argument goes to md.Save in every single-record save here.
            string loadGID = obj.GID;
            DBResult result = md.Save(obj, "");

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsInfoClientDAL.GetContactData("GID='" + SqlText(loadGID) + "'")
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 删除联系人
        /// </summary>
        /// <param name="data">删除数据</param>
        /// <returns></returns>
        public ContentResult DeleteContact(string data)
        {
            // Deletes the posted contact with no usage test, unlike Delete for the client itself.
            MsClientContact obj = JsonConvert.Deserialize<MsClientContact>(data);
            ModelObjectDB md = new ModelObjectDB();
            DBResult result = md.Delete(obj);

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 按查询条件返回合同数据List
        /// </summary>
        /// <param name="condition">搜索条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetContractDataList(string condition, string sort)
        {
            // Contract lists, like contact lists, are filtered only by the caller's condition and
            // sort.
            var data = MsInfoClientDAL.GetContractDataList(condition, sort);

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = data.Count, results = data.ToList() });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 按查询条件返回合同Data
        /// </summary>
        /// <param name="handle">add-新增 edit-编辑</param>
        /// <param name="condition">搜索条件</param>
        /// <returns></returns>
        public ContentResult GetContractData(string handle, string condition)
        {
            MsInfoContract obj = null;
            if (handle == "edit")
            {
                var MsClientlist = MsInfoClientDAL.GetContractDataList(condition, null);
                if (MsClientlist.Count > 0) obj = MsClientlist[0];
            }

            // A new contract is pre-filled with the session user's id and display name as its
            // creator.
            if (obj == null)
            {
                obj = new MsInfoContract();
                obj.CREATEUSER = Convert.ToString(Session["USERID"]);
                obj.CREATEUSERREF = Convert.ToString(Session["SHOWNAME"]);
            }

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", datalist = obj });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存合同
        /// </summary>
        /// <param name="opstatus">操作状态</param>
        /// <param name="data">保存头档数据</param>
        /// <returns></returns>
        public ContentResult SaveContract(string opstatus, string data)
        {
            MsInfoContract obj = JsonConvert.Deserialize<MsInfoContract>(data);

            if (opstatus == "add")
            {
                obj.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                obj.DbOperationType = DbOperationType.Update;
                obj.ModelUIStatus = "E";
            }
            else
            {
                obj.DbOperationType = DbOperationType.Delete;
            }

            //2016/7/8 解决日期为空造成出现1900-01-01的问题
            if(obj.SIGNINGDATE == "") obj.SIGNINGDATE = null;
            if (obj.STARTDATE == "") obj.STARTDATE = null;
            if (obj.CANCELDATE == "") obj.CANCELDATE = null;
            

            ModelObjectDB md = new ModelObjectDB();
            // The reload by GID returns the contract as stored, after empty dates were turned into
            // null above.
            string loadGID = obj.GID;
            DBResult result = md.Save(obj, "");

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsInfoClientDAL.GetContractData("GID='" + SqlText(loadGID) + "'")
            };

            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };


        }

        /// <summary>
        /// 删除合同
        /// </summary>
        /// <param name="data">删除数据</param>
        /// <returns></returns>
        public ContentResult DeleteContract(string data)
        {
            MsInfoContract obj = JsonConvert.Deserialize<MsInfoContract>(data);
            ModelObjectDB md = new ModelObjectDB();
            DBResult result = md.Delete(obj);

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };
        }
        #region 客户银行账号
        /// <summary>
        /// 按查询条件返回银行账号数据List
        /// </summary>
        /// <param name="condition">搜索条件</param>
        /// <param name="isedit">是否编辑状态</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetBankList(string condition, string isedit, string sort)
        {
            // isedit is passed through unchanged; how it shapes the query is decided in the DAL.
            var data = MsInfoClientDAL.GetBankList(condition, isedit, sort);

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = data.Count, results = data.ToList() });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 删除银行账号
        /// </summary>
        /// <param name="data">删除数据</param>
        /// <returns></returns>
        public ContentResult DeleteBank(string data)
        {
            // Removes a single account row on its own, apart from the header save in Save.
            MsClientAccount obj = JsonConvert.Deserialize<MsClientAccount>(data);
            ModelObjectDB md = new ModelObjectDB();
            DBResult result = md.Delete(obj);

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };
        }
        #endregion
        #region 客户货主信息
        /// <summary>
        /// 返回货主信息数据List
        /// </summary>
        /// <param name="condition">搜索条件</param>
        /// <returns></returns>
        public ContentResult GetShipperDataList(string condition)
        {
            // Shipper lists take no sort argument, so row order comes from the DAL.
            var data = MsInfoClientDAL.GetShipperDataList(condition);

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = data.Count, results = data.ToList() });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 按查询条件返回货主信息Data
        /// </summary>
        /// <param name="handle">add-新增 edit-编辑</param>
        /// <param name="condition">搜索条件</param>
        /// <returns></returns>
        public ContentResult GetShipperData(string handle, string condition)
        {
            MsInfoShipper obj = null;
            if (handle == "edit")
            {
                // "edit" takes the first shipper the condition matches; otherwise an empty
                // MsInfoShipper is returned.
                var MsClientlist = MsInfoClientDAL.GetShipperDataList(condition);
                if (MsClientlist.Count > 0) obj = MsClientlist[0];
            }

            if (obj == null)
            {
                obj = new MsInfoShipper();
            }

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", datalist = obj });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存货主信息
        /// </summary>
        /// <param name="opstatus">操作状态</param>
        /// <param name="data">保存头档数据</param>
        /// <returns></returns>
        public ContentResult SaveShipper(string opstatus, string data)
        {
            MsInfoShipper obj = JsonConvert.Deserialize<MsInfoShipper>(data);

            if (opstatus == "add")
            {
                obj.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                obj.DbOperationType = DbOperationType.Update;
                obj.ModelUIStatus = "E";
            }
            else
            {
                obj.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectDB md = new ModelObjectDB();
            // Shippers are keyed by SHIPPERID rather than GID, so both the copied key and the
            // reload filter use that column.
            string loadGID = obj.SHIPPERID;
            DBResult result = md.Save(obj, "");

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsInfoClientDAL.GetShipperData("SHIPPERID='" + SqlText(loadGID) + "'")
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 删除货主信息
        /// </summary>
        /// <param name="data">删除数据</param>
        /// <returns></returns>
        public ContentResult DeleteShipper(string data)
        {
            MsInfoShipper obj = JsonConvert.Deserialize<MsInfoShipper>(data);
            ModelObjectDB md = new ModelObjectDB();
            DBResult result = md.Delete(obj);

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };
        }
        #endregion
        #region 客户侍单部门
        /// <summary>
        /// 按查询条件返回部门数据List
        /// </summary>
        /// <param name="condition">搜索条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDeptList(string condition, string sort)
        {
            // Department rows are returned unpaged with their count, like the other detail lists.
            var data = MsInfoClientDAL.GetDeptList(condition,sort);

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = data.Count, results = data.ToList() });

            return new ContentResult { Content = json };
        }

        #endregion
        //删除单证类型明细Start
        public ContentResult DeleteBillType(string data)
        {
            // Bill-type detail rows are MsClientContact records, so deletion goes through the same
            // model as contacts.
            MsClientContact obj = JsonConvert.Deserialize<MsClientContact>(data);
            ModelObjectDB md = new ModelObjectDB();
            DBResult result = md.Delete(obj);

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// Hands all bill-type detail rows for gid to the DAL in one call, together with the
        /// session user and company, and returns the DAL's result as it stands.
        /// </summary>
        public ContentResult SaveBillTypeDetail(string gid, string body)
        {

            List<MsClientContact> objbody = JsonConvert.Deserialize<List<MsClientContact>>(body);

            DBResult result = MsInfoClientDAL.SaveContactDetail(gid, objbody, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };

        }
        //删除单证类型明细End

        //附件上传

        //上传方法
        [HttpPost]
        public ContentResult UploadFile()
        {
            // The reply starts as a failure and each early return only sets its message; the
            // success path builds a new object that also carries the saved path.
            var json = new JsonResponse()
            {
                Success = false,
                Message = "",
            };

            // Exactly one uploaded file is accepted; zero or several are refused before anything
            // on disk changes.
            if (Request.Files.Count != 1)
            {
                json.Success = false;
                json.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            //获取表单数据
            var myFile = Request.Files["LoadImage"];
            // ContactGID ties the upload to one contact: it finds the client name below and is
            // passed to the DAL when the file is recorded.
            var contactGID = Request.Form["ContactGID"];
            var showname = Request.Form["SHOWNAME"];

            //删除对应客户照片
            var oldPath = Request.Form["OLDURL"];
            // A previous photo is removed only when its physical path resolves inside the upload
            // folder and the file exists; a path that resolves elsewhere is left alone.
            if (oldPath.Trim() != "")
            {
                // MapPath turns the site-relative URL posted as OLDURL into a physical path before
                // the folder test.
                var oldFullPath = Server.MapPath(oldPath);
                if (IsInsideFolder(oldFullPath, Server.MapPath("../../UploadFiles/InfoClient")) && System.IO.File.Exists(oldFullPath))
                {
                    System.IO.File.Delete(oldFullPath);
                }
            }

            //组织文件名（文件名格式： 客户简称_上传人员）
            var setModel = MsInfoClientDAL.GetData("GID=(select linkid from info_client_contact where gid='" + SqlText(contactGID) + "')");
            // The client is found through the contact's linkid, and the file name prefix becomes
            // short name, underscore, uploader's display name.
            var FileName = setModel.SHORTNAME + "_" + showname;

            if (myFile == null)
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            // The upload folder is created on first use; MapPath resolves the relative path
            // against the current request.
            string path = Server.MapPath("../../UploadFiles/InfoClient");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            int FileLen;
            //文件大小
            FileLen = myFile.ContentLength;
            //文件名
            string FileNamePart = System.IO.Path.GetFileName(myFile.FileName);
            //用户标识
            var UserID = CalbeRo.MvcShipping.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);
            //服务器上完整路径+文件名
            var ServerPath = path + "\\" + FileName + "_" + FileNamePart;
            // Short name and display name come from stored data and form fields, so the joined
            // path is checked again and refused if it resolves outside the folder. For short name
            // ABC, uploader op1 and upload foo.jpg the target is InfoClient\ABC_op1_foo.jpg.
            if (!IsInsideFolder(ServerPath, path))
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            // A file already at that name is deleted first, so a new upload by the same person for
            // the same client replaces it.
            if (System.IO.File.Exists(ServerPath))
            {
                System.IO.File.Delete(ServerPath);
            }
            //文件保存目录路径
            myFile.SaveAs(ServerPath);

            // The check after SaveAs catches a write that left no file behind.
            if (!System.IO.File.Exists(ServerPath))
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }

            try
            {
                string strResult = string.Empty;

                // The DAL receives the physical path, the site-relative URL built from the same
                // name and the contact GID; when it returns false, its reason comes back in
                // strResult and is sent to the caller.
                bool bSave = MsInfoClientDAL.UpdateFileData(Request, ServerPath, "../../UploadFiles/InfoClient/" + FileName + "_" + FileNamePart, contactGID, out strResult);

                if (!bSave)
                {
                    json.Success = false;
                    json.Message = strResult;
                    return new ContentResult { Content = JsonConvert.Serialize(json) };
                }

                // LoadImage in the reply is the physical server path, not the relative URL handed
                // to the DAL.
                var obj = new
                {
                    Success = true,
                    Message = "上传成功！",
                    LoadImage = ServerPath

                };

                var s = JsonConvert.Serialize(obj);
                return new ContentResult { Content = s };
            }
            catch (Exception)
            {
                // Any exception from the DAL step turns into one generic failure message.
                json.Success = false;
                json.Message = "上传文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }

        }

        //删除对应照片信息
        public ContentResult DeleteUploadFile(string data)
        {
            int iTime = 0;
            string strSql = data;
            DBResult result = new DBResult();
            // Null or empty data skips the DAL call and leaves iTime at 0, which reports the
            // not-deleted message.
            if (strSql != "" && strSql != null)
            {
                iTime = MsInfoClientDAL.DeleteUploadFile(strSql);
            }
            // The DAL's code maps to a message: 1 deleted, 0 nothing deleted, -1 error, -2 error
            // with the transaction rolled back. Any other code leaves result as newly constructed.
            if (iTime == 1)
            {
                result.Success = true;
                result.Message = "删除成功！";
            }
            else if (iTime == 0)
            {
                result.Success = false;
                result.Message = "出现错误,未删除！";
            }
            else if (iTime == -1)
            {
                result.Success = false;
                result.Message = "有异常,删除失败！";
            }
            else if (iTime == -2)
            {
                result.Success = false;
                result.Message = "删除异常,事务已回滚成功！";
            }

            var json1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            var json = JsonConvert.Serialize(json1);
            return new ContentResult { Content = json };
        }

        #region 客户销售组织明细
        /// <summary>
        /// 客户销售组织List
        /// </summary>
        /// <param name="condition">搜索条件</param>
        /// <returns></returns>
        public ContentResult GetClientGroupList(string condition)
        {
            // Sales-organisation rows for a client are returned unpaged, filtered only by
            // condition.
            var data = MsInfoClientDAL.GetClientGroupList(condition);

            var json = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = data.Count, results = data.ToList() });

            return new ContentResult { Content = json };
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal: a'b becomes a''b.
        /// Null stays null, and concatenating null yields an empty string, so a missing key
        /// produces GID=''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Both paths are normalized by GetFullPath, which resolves .. segments, and the folder
        /// gets one trailing separator so a sibling such as InfoClient2 does not pass as a prefix.
        /// Folder C:\site\UploadFiles\InfoClient becomes C:\site\UploadFiles\InfoClient\, and
        /// C:\site\UploadFiles\InfoClient\..\x.jpg normalizes to C:\site\UploadFiles\x.jpg and
        /// fails. Case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string fullPath, string folder)
        {
            var root = System.IO.Path.GetFullPath(folder).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
            return System.IO.Path.GetFullPath(fullPath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
