/*
 * Serves the Ajax endpoints for a report built from templates (models), their items and per-period
 * balance rows, and returns every reply as JSON text inside a ContentResult. Most actions first
 * check five session keys and answer with a login-timeout failure if any is blank; the others read
 * the company id straight from the session. Reads go to RptCwCfsDAL with the model id, the
 * accounting date and the session's user and company. Writes go through ModelObjectDB.Save/Delete
 * and are usually followed by a DAL call on the same model or date (SaveRow, SaveRowDetail,
 * GetSort), so the save must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.RptCwCfsEntity;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Core;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.DAL.RptCwCfsDAL;


namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Every action here builds an anonymous object or a JsonResponse with Success and Message, and
    /// for queries also Data and sometimes TotalCount, then serializes it by hand into
    /// ContentResult.Content.
    /// </summary>
    [JsonRequestBehavior]
    public class RptCwCfsController : Controller
    {
        // GET: /RptCwCfs/

        public ActionResult Index()
        {
            
            return View();
        }
        public ActionResult Edit()
        {

            return View();
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string sMODELGID, string sACCDATE)
        {
            // Convert.ToString turns a missing session entry into an empty string, so a missing
            // key and a blank value both fail this check. COMPANYID, USERID, CODENAME, SHOWNAME
            // and DEPTNAME must all be non-blank before any query runs.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
              Convert.ToString(Session["USERID"]).Trim() == "" ||
              Convert.ToString(Session["CODENAME"]).Trim() == "" ||
              Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
              Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // The timeout reply carries Success false and no Data, which lets the client tell
                // it apart from an empty query result. No DAL call is made on this path.
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                // The DAL returns the whole result for the model, date, user and company, already
                // ordered by the sort argument. Paging is then done in memory below.
                List<RptVWCwCfsTemplateModelItemEntity> q = RptCwCfsDAL.GetDataList(sMODELGID,sACCDATE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
                // Example: start 20 and limit 10 return items 21 to 30. A start past the end gives
                // an empty page, while TotalCount below still counts the full list so the grid can
                // size its pager.
                var ps = q.Skip(start).Take(limit);

                //readerToResponse 表示Ajax.Request的json响应 
                string result = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    TotalCount =q.Count(),
                    Data = ps.ToList<RptVWCwCfsTemplateModelItemEntity>()
                });


                return new ContentResult() { Content = result };
            }

        }

        /// <summary>
        /// Returns whatever string the DAL builds for the model and date, scoped to the session
        /// company, as Data. Unlike the list actions there is no paging and no TotalCount, and the
        /// user id is not passed.
        /// </summary>
        public ContentResult GetDataListStr(string sMODELGID,string sACCDATE)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
             Convert.ToString(Session["USERID"]).Trim() == "" ||
             Convert.ToString(Session["CODENAME"]).Trim() == "" ||
             Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
             Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                string q = RptCwCfsDAL.GetDataListStr(sMODELGID, sACCDATE, Convert.ToString(Session["COMPANYID"]));
                //readerToResponse 表示Ajax.Request的json响应 
                string result = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    Data = q
                });


                return new ContentResult() { Content = result };
            }

        }

        /// <summary>
        /// Same flow as GetDataListStr, but the string comes from the DAL's GetDataListSQL and
        /// reaches the client unchanged in Data.
        /// </summary>
        public ContentResult GetDataListSQL(string sMODELGID,string sACCDATE)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
             Convert.ToString(Session["USERID"]).Trim() == "" ||
             Convert.ToString(Session["CODENAME"]).Trim() == "" ||
             Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
             Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                string q = RptCwCfsDAL.GetDataListSQL(sMODELGID,sACCDATE, Convert.ToString(Session["COMPANYID"]));
                //readerToResponse 表示Ajax.Request的json响应 
                string result = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    Data = q
                });


                return new ContentResult() { Content = result };
            }

        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataListTZ(int start, int limit, string sort, string sMODELGID, string sACCDATE)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
              Convert.ToString(Session["USERID"]).Trim() == "" ||
              Convert.ToString(Session["CODENAME"]).Trim() == "" ||
              Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
              Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                // Same in-memory paging and TotalCount as GetDataList, but the rows come from
                // GetDataListTZ, which is the list whose rows SaveRowTZ accepts back.
                List<RptVWCwCfsTemplateModelItemEntity> q = RptCwCfsDAL.GetDataListTZ(sMODELGID, sACCDATE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
                var ps = q.Skip(start).Take(limit);

                //readerToResponse 表示Ajax.Request的json响应 
                string result = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    TotalCount = q.Count(),
                    Data = ps.ToList<RptVWCwCfsTemplateModelItemEntity>()
                });


                return new ContentResult() { Content = result };
            }

        }
        /// <summary>
        /// Takes one edited grid row as JSON, updates the stored balance row, then calls the DAL's
        /// SaveRow for that model and date.
        /// </summary>
        public ContentResult SaveRowTZ(string data)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                  Convert.ToString(Session["USERID"]).Trim() == "" ||
                  Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                  Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                  Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                bool bAdd = true;
                string message = "";
                T_ALL_DA da = new T_ALL_DA();

                //保存数据
                RptCwCfsEntity CwCfsEntity = new RptCwCfsEntity();

                // The posted row is read as the grid's view type. Its keys are copied with null
                // turned into empty text and surrounding spaces trimmed, so " A1 " becomes "A1".
                var viewModel = JsonConvert.Deserialize<RptVWCwCfsTemplateModelItemEntity>(data);
                CwCfsEntity.GID = (viewModel.GID) == null ? "" : viewModel.GID.ToString().Trim();
                CwCfsEntity.MODELGID = (viewModel.MODELGID) == null ? "" : viewModel.MODELGID.ToString().Trim();
                CwCfsEntity.ITEMGID = (viewModel.ITEMGID) == null ? "" : viewModel.ITEMGID.ToString().Trim();
                CwCfsEntity.ACCDATE = (viewModel.ACCDATE) == null ? "" : viewModel.ACCDATE.ToString().Trim();

                // The six balance fields pass through unchanged: last and current balance, each
                // also in its _S and _H variant.
                CwCfsEntity.QTYLASTBLC = viewModel.QTYLASTBLC;
                CwCfsEntity.QTYBLC = viewModel.QTYBLC;
                CwCfsEntity.QTYLASTBLC_S = viewModel.QTYLASTBLC_S;
                CwCfsEntity.QTYBLC_S = viewModel.QTYBLC_S;
                CwCfsEntity.QTYLASTBLC_H = viewModel.QTYLASTBLC_H;
                CwCfsEntity.QTYBLC_H = viewModel.QTYBLC_H;

                // STARTGID is looked up on every save. The company, user and modification time
                // come from the session and the clock, never from the posted data.
                CwCfsEntity.STARTGID = BasicDataRefDAL.GetCwSTARTGID();
                CwCfsEntity.CORPID = Convert.ToString(Session["COMPANYID"]);
                CwCfsEntity.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                CwCfsEntity.MODIFIEDTIME = System.DateTime.Now;
                // Edit, together with ModelUIStatus "E", marks the entity as an update of an
                // existing row rather than an insert.
                CwCfsEntity.DbOperationType = DbOperationType.Edit;
                CwCfsEntity.ModelUIStatus = "E";


                if (bAdd == true)
                {
                    ModelObjectDB db = new ModelObjectDB();
                    DBResult rest = db.Save(CwCfsEntity);

                    // A database message containing the duplicate-key text becomes a fixed failure
                    // reply, and SaveRow is skipped on that path.
                    if (rest.Message.ToString().IndexOf("重复键") > -1)
                    {
                        JsonResponse jsonObj = new JsonResponse { Success = false, Message = "数据重复,不允许保存！" };
                        string jsonStr = JsonConvert.Serialize(jsonObj);

                        return new ContentResult() { Content = jsonStr };
                    }
                    else
                    {
                        // Runs after the save for every result without the duplicate-key text, so
                        // the DAL sees the balances just written for this model and date in the
                        // session company.
                        RptCwCfsDAL.SaveRow(viewModel.MODELGID.ToString(), viewModel.ACCDATE.ToString(), Convert.ToString(Session["COMPANYID"]));

                        //readerToResponse 表示Ajax.Request的json响应 
                        string new_pk = CwCfsEntity.GID;
                        // The reply reports the save's own Success and Message, not the outcome of
                        // SaveRow.
                        JsonResponse jsonObj = new JsonResponse { Success = rest.Success, Message = rest.Message };
                        string jsonStr = JsonConvert.Serialize(jsonObj);


                        return new ContentResult() { Content = jsonStr };
                    }
                }
                else
                {
                    JsonResponse jsonObj = new JsonResponse { Success = false, Message = message + "重复,不允许保存！" };
                    string jsonStr = JsonConvert.Serialize(jsonObj);
                    return new ContentResult() { Content = jsonStr };
                }


            }
        }

        /// <summary>
        /// Returns every detail row matching the date and condition for the session company,
        /// unpaged, with TotalCount equal to the row count.
        /// </summary>
        public ContentResult GetDetailList(string sACCDATE,string condition)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
              Convert.ToString(Session["USERID"]).Trim() == "" ||
              Convert.ToString(Session["CODENAME"]).Trim() == "" ||
              Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
              Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                List<RptCwCfsDetailEntity> q = RptCwCfsDAL.GetDetailList(sACCDATE, condition, Convert.ToString(Session["COMPANYID"]));

                //readerToResponse 表示Ajax.Request的json响应 
                string result = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    TotalCount = q.Count(),
                    Data = q.ToList<RptCwCfsDetailEntity>()
                });


                return new ContentResult() { Content = result };
            }

        }



        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveEdit(string data,string LINKGID,string sACCDATE)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                  Convert.ToString(Session["USERID"]).Trim() == "" ||
                  Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                  Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                  Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                // The posted JSON is one detail row. It is always stored as a new row linked to
                // LINKGID, followed by a DAL update for the date and a refreshed detail list.
                var viewModel = JsonConvert.Deserialize<RptCwCfsDetailEntity>(data);

                // The filter doubles single quotes, so a LINKGID of O'K becomes LINKGID='O''K',
                // and a null LINKGID gives LINKGID=''. The same filter text feeds SaveRowDetail
                // and the refresh query below.
                string strArr = "LINKGID='" + (LINKGID ?? "").Replace("'", "''") + "'";
                bool bAdd = true;
                // Every call inserts: a fresh GUID replaces any posted GID and the operation is
                // Add, so posting the same row twice stores two rows unless the database rejects
                // it.
                viewModel.GID = System.Guid.NewGuid().ToString();
                viewModel.LINKGID = LINKGID;
                // ACCGID takes the text of ACCNAME, so ACCNAME must be present or ToString throws.
                // Both balances start at zero rather than taking the posted values.
                viewModel.ACCGID = viewModel.ACCNAME.ToString();
                viewModel.QTYLASTBLC = 0;
                viewModel.QTYBLC = 0;
                viewModel.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                viewModel.DbOperationType = DbOperationType.Add;

                if (bAdd == true)
                {
                    ModelObjectDB db = new ModelObjectDB();
                    DBResult rest = db.Save(viewModel);

                    // Any message containing the duplicate text ends the call here. This match is
                    // wider than the duplicate-key text checked in SaveRowTZ.
                    if (rest.Message.ToString().IndexOf("重复") > -1)
                    {
                        JsonResponse jsonObj = new JsonResponse { Success = false, Message = "抱歉，不允许保存重复数据！请重新录入" };
                        string jsonStr = JsonConvert.Serialize(jsonObj);

                        return new ContentResult() { Content = jsonStr };
                    }
                    else
                    {

                        // SaveRowDetail runs only after a successful insert, using the date and
                        // the LINKGID filter.
                        if (rest.Success)
                        {
                            RptCwCfsDAL.SaveRowDetail(sACCDATE,strArr);
                        }

                        // Data is re-read with the LINKGID filter whatever the save returned, so
                        // the client always receives the current detail rows for that link.
                        JsonResponse jsonObj = new JsonResponse { Success = rest.Success, Message = rest.Message, Data = RptCwCfsDAL.GetDetailList(sACCDATE,strArr, Convert.ToString(Session["COMPANYID"])) };
                        string jsonStr = JsonConvert.Serialize(jsonObj);

                        return new ContentResult() { Content = jsonStr };
                    }
                }
                else
                {
                    JsonResponse jsonObj = new JsonResponse { Success = false, Message = "重复,不允许保存！" };
                    string jsonStr = JsonConvert.Serialize(jsonObj);
                    return new ContentResult() { Content = jsonStr };
                }


            }
        }



        public ContentResult DeleteDetail(string data)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                  Convert.ToString(Session["USERID"]).Trim() == "" ||
                  Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                  Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                  Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                // The whole posted row goes to the DAL's DeleteDetail, and its DBResult is passed
                // back unchanged.
                var viewModel = JsonConvert.Deserialize<RptCwCfsDetailEntity>(data);

                DBResult rest = RptCwCfsDAL.DeleteDetail(viewModel);
                JsonResponse jsonObj = new JsonResponse { Success = rest.Success, Message = rest.Message };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
        }


        public ContentResult GetRecount(string sMODELGID,string sACCDATE)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
              Convert.ToString(Session["USERID"]).Trim() == "" ||
              Convert.ToString(Session["CODENAME"]).Trim() == "" ||
              Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
              Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {
                // The DAL call returns nothing here, so the reply always reports success unless
                // the call throws.
                RptCwCfsDAL.GetRecount(sMODELGID, sACCDATE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

                //readerToResponse 表示Ajax.Request的json响应 
                string result = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "操作成功！",
                    Data = ""
               });


                return new ContentResult() { Content = result };
            }

        }

        /// <summary>
        /// There is no session check in this action. The company id is read as is, so an expired
        /// session sends an empty company string to the DAL.
        /// </summary>
        public ContentResult GetCwCfsModelList(string condition)
        {
            List<RptCwCfsModelEntity> currentList;
            currentList = RptCwCfsDAL.GetCwCfsModelList(condition,Convert.ToString(Session["COMPANYID"]));


            string jsonStr = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    TotalCount = currentList.Count,
                    Data = currentList.ToList<RptCwCfsModelEntity>()
                });

            ContentResult cr = new ContentResult();
            cr.Content = jsonStr;

            return cr;
        }

        public ContentResult GetCwCfsModelItemList(string sMODELGID)
        {
            // Items of one model for the session company, sent without TotalCount and without a
            // session check.
            List<RptCwCfsModelItemEntity> list = RptCwCfsDAL.GetCwCfsModelItemList(sMODELGID,Convert.ToString(Session["COMPANYID"]));
            //readerToResponse 表示Ajax.Request的json响应 
            string jsonStr = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list
            });
            ContentResult cr = new ContentResult();
            cr.Content = jsonStr;

            return cr;
        }

        public ContentResult GetCwCfsModelItemList2(string sITEMGID)
        {
            // Same as GetCwCfsModelItemList, but the items are looked up by sITEMGID instead of by
            // model.
            List<RptCwCfsModelItemEntity> list = RptCwCfsDAL.GetCwCfsModelItemList2(sITEMGID, Convert.ToString(Session["COMPANYID"]));
            //readerToResponse 表示Ajax.Request的json响应 
            string jsonStr = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list
            });
            ContentResult cr = new ContentResult();
            cr.Content = jsonStr;

            return cr;
        }
         /// <summary>
        /// 删除一级科目
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteItem(string data)
        {

            // The posted JSON is one item. ModelObjectDB deletes it, and then GetSort runs for the
            // item's model.
            var viewModel = JsonConvert.Deserialize<RptCwCfsModelItemEntity>(data);

            ModelObjectDB mdb = new ModelObjectDB();
            DBResult dbRsult = mdb.Delete(viewModel);

            // GetSort runs whatever the delete returned. The reply reports only the delete result.
            RptCwCfsDAL.GetSort(viewModel.MODELGID.ToString());

            JsonResponse jsonObj = new JsonResponse { Success = dbRsult.Success, Message = dbRsult.Message };
            string jsonStr = JsonConvert.Serialize(jsonObj);

            return new ContentResult() { Content = jsonStr };
        }

        /// <summary>
        /// 保存一级科目
        /// </summary>
        /// <returns></returns>
        public ContentResult SaveItem(string body, string sMODELGID, string sITEMGID, string sLINENUM)
        {
            string message = "";


            bool bAdd = true;
            // body is a JSON array of items. A null result skips the loop entirely, and GetSort
            // still runs.
            List<RptCwCfsModelItemEntity> list = JsonConvert.Deserialize<List<RptCwCfsModelItemEntity>>(body);
       
            //保存数据
            int iLINENUM = int.Parse(sLINENUM) + 1;

            if (bAdd == true)
            {
                ModelObjectDB db = new ModelObjectDB();
                DBResult rest = null, failResult = null;

                // Line numbers continue after sLINENUM in list order: with sLINENUM 4 and three
                // items, the rows get 5, 6 and 7. int.Parse throws if sLINENUM is not an integer.
                if (list != null)
                {
                    foreach (RptCwCfsModelItemEntity lst in list)
                    {
                        // A fresh entity is built for each item, so only ITEMNAME, ITEMTYPE and
                        // GID come from the post. The model, the parent item (sITEMGID), the line
                        // number and the two true flags are set here.
                        RptCwCfsModelItemEntity purPOMod = new RptCwCfsModelItemEntity();
                        purPOMod.MODELGID = sMODELGID;
                        purPOMod.ITEMNAME = (lst.ITEMNAME) == null ? "" : lst.ITEMNAME.ToString().Trim();
                        purPOMod.LINENUM = iLINENUM;
                        purPOMod.DETAILED = true;
                        purPOMod.ISALTER = true;
                        purPOMod.PACCGID = sITEMGID;
                        purPOMod.ITEMTYPE = (lst.ITEMTYPE) == null ? "" : lst.ITEMTYPE.ToString().Trim();
                        //细表数据保存
                        if (lst.GID.ToString().Trim() == "*")
                        {
                            //细表
                            purPOMod.GID = System.Guid.NewGuid().ToString();
                            // A GID of "*" marks a row created on the client: it gets a new GUID
                            // and is inserted. Any other GID updates the row with that id.
                            purPOMod.DbOperationType = DbOperationType.Add;
                        }
                        else
                        {

                            purPOMod.GID = lst.GID.ToString().Trim();
                            purPOMod.DbOperationType = DbOperationType.Edit;
                            purPOMod.ModelUIStatus = "E";
                        }
                        purPOMod.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                        purPOMod.MODIFIEDTIME = System.DateTime.Now;

                        // Each item is saved with its own ModelObjectDB, and the loop keeps saving
                        // after a failure, so a batch can be partly stored.
                        db = new ModelObjectDB();
                        rest = db.Save(purPOMod);
                        // Only the first failure is kept, so a later successful save cannot hide
                        // it from the reply.
                        if (!rest.Success && failResult == null) failResult = rest;
                        if (rest.Message.ToString().IndexOf("插入重复键") > -1)
                        {
                            message += "重复数据不再重复插入！";
                        }
                        iLINENUM = iLINENUM + 1;
                    }
                }




                // GetSort runs once for the model after all items, even if some of them failed.
                RptCwCfsDAL.GetSort(sMODELGID);

                  // Reply rule: the first failure if there was one, otherwise the last save's
                  // result. An empty or null list gives Success true with an empty message.
                  if (failResult != null) rest = failResult;
                  JsonResponse jsonObj = new JsonResponse { Success = rest == null || rest.Success, Message = rest == null ? "" : rest.Message };
                  string jsonStr = JsonConvert.Serialize(jsonObj);

                  return new ContentResult() { Content = jsonStr };

            }
            else
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = message + "重复,不允许保存！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);
                return new ContentResult() { Content = jsonStr };
            }

        }


        /// <summary>
        /// 复制模板
        /// </summary>
        /// <returns></returns>
        public ContentResult onAddModel(string dataDiv)
        {

           
            System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
            // Regex.Unescape turns escape sequences such as \" into plain characters, the text is
            // passed through UTF-16 bytes, and then every double quote is removed. For example, a
            // posted value "\"abc\"" reaches the DAL as abc.
            dataDiv = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(dataDiv))); //反转义  
            dataDiv = dataDiv.Replace("\"", ""); 

            // The DAL receives the cleaned text plus the session user and company. Its DBResult
            // decides Success and Message, and no session check runs first.
            HcUtility.Comm.DBResult result = RptCwCfsDAL.onAddModel(dataDiv, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

             string strJsonObj = JsonConvert.Serialize(new
             {
                 Success = result.Success,
                 Message = result.Message
             });

             return new ContentResult() { Content = strJsonObj };

        }


        public ContentResult onIsCwSofp(string sACCDATE)
        {


            // There is no session check. Data repeats Message, so the client gets the DAL's
            // message text in both fields.
            HcUtility.Comm.DBResult result = RptCwCfsDAL.onIsCwSofp(sACCDATE, Convert.ToString(Session["COMPANYID"]));

            string strJsonObj = JsonConvert.Serialize(new
            {
                Success = result.Success,
                Message = result.Message,
                Data=result.Message
            });

            return new ContentResult() { Content = strJsonObj };

        }

        /// <summary>
        /// 明细账余额表余额调整
        /// </summary>
        /// <returns></returns>
        public ContentResult onAutoLevel(string sMODELGID,string sACCDATE)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
             Convert.ToString(Session["USERID"]).Trim() == "" ||
             Convert.ToString(Session["CODENAME"]).Trim() == "" ||
             Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
             Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonObj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                string jsonStr = JsonConvert.Serialize(jsonObj);

                return new ContentResult() { Content = jsonStr };
            }
            else
            {

                // The DAL call returns nothing, so the reply reports success whenever the call
                // completes without throwing.
                RptCwCfsDAL.onAutoLevel(sMODELGID, sACCDATE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

                //readerToResponse 表示Ajax.Request的json响应 
                string result = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "操作成功！",
                    Data = ""
                });


                return new ContentResult() { Content = result };
            }

        }

    }
}
