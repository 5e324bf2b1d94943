/*
 * Serves JSON endpoints for maintaining MSDS code records and two child lists, manufacturers and
 * rejections, plus three views that take no model. Master records are read and written within the
 * company held in Session["COMPANYID"], while the child list queries get only the caller's
 * condition and sort. Reads go through MsCodeMsdsDAL and are wrapped in an anonymous object with
 * success, message and either totalCount plus data, a single Data, or a Str value. Single-row
 * saves pick DbOperationType from opstatus, persist through ModelObjectDB, then re-read the row by
 * its GID so the client gets the stored state back. Bulk deletes and the rejection save hand a
 * deserialized list straight to the DAL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcContainer.Models.MsCodeMsds;
using CalbeRo.MvcContainer.DAL.MsCodeMsds;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;

namespace CalbeRo.MvcContainer.Controllers
{
    [JsonRequestBehavior]
    public class MsCodeMsdsController : Controller
    {
        // GET: /MsCodeMsds/

        public ActionResult Index()
        {
            // Index, Edit and MsdsView only render their views; their data arrives later through
            // the JSON actions below.
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        public ActionResult MsdsView()
        {
            return View();

        }

        /// <summary>
        /// 获取明细
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // condition and sort go to the DAL unchanged, with the session company id passed
            // separately to limit rows to that company; totalCount is the size of the whole
            // returned list.
            List<CodeMSDS> list = MsCodeMsdsDAL.GetDataList(condition,
           System.Convert.ToString(Session["COMPANYID"]),sort);
            string rejson = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = (from p in list select p).ToList<CodeMSDS>()
            });
            return new ContentResult { Content = rejson };
        }
        /// <summary>
        /// 获取Str数据
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataListStr(string sort, string condition)
        {
            // Uses the same filters as GetDataList, but the DAL returns a single string, which is
            // passed back as Str without being parsed.
            string list = MsCodeMsdsDAL.GetDataListStr(condition,
           System.Convert.ToString(Session["COMPANYID"]), sort);
            string rejson = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
               Str = list
            });
            return new ContentResult { Content = rejson };
        }
        
        /// <summary>
        /// 获取Master
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            CodeMSDS data = null;
            // Only "edit" looks up an existing row, taking the first match of condition; sort is
            // passed as null, so the DAL decides which of several matches comes first.
            if (handle == "edit")
            {
                var dslist = MsCodeMsdsDAL.GetDataList(condition, 
                    System.Convert.ToString(Session["COMPANYID"]), null);
                if (dslist.Count > 0)
                    data = dslist[0];
            }
            // Any other handle, or an edit whose condition matches nothing, yields a blank record
            // pre-filled with the session company, so a new entry starts inside the caller's
            // company.
            if (data == null)
            {
                data = new CodeMSDS();
                data.COMPANYID = System.Convert.ToString(Session["COMPANYID"]);;
            }
            string rejson = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                Data = data
            });
            return new ContentResult { Content = rejson };
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            var info = JsonConvert.Deserialize<CodeMSDS>(data);
            // "add" and "edit" are matched exactly and case-sensitively; every other opstatus,
            // null included, falls through to a delete.
            if (opstatus == "add")
            {
                info.DbOperationType = DbOperationType.Add;
                // On add, the company, creator and creation time come from the session and the
                // server clock, overriding whatever the client sent, while GID is kept as sent in
                // the JSON.
                info.COMPANYID = System.Convert.ToString(Session["COMPANYID"]);

                info.INPUTBY = System.Convert.ToString(Session["USERID"]);
                // Input time is stored as text in 24-hour, zero-padded form, so a quarter past two
                // in the afternoon gives a time part of 14:15:00.
                info.INPUTTIME = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else if (opstatus == "edit")
            {
                info.DbOperationType = DbOperationType.Modify;
                // Only the edit branch sets ModelUIStatus to "E"; add and delete leave it as
                // deserialized.
                info.ModelUIStatus = "E";
            }
            else
            {
                info.DbOperationType = DbOperationType.Delete;
            }

            // GID is read before the save so that the same row can be fetched again once the write
            // is done.
            string GID = info.GID ;
            HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
            var rs = db.Save(info);
            

            // Data re-reads the row by GID within the session company; single quotes are doubled
            // to fit the quoted literal, so a'b becomes 'a''b' in the condition, and a null GID is
            // replaced by an empty string.
            JsonResponse rejson = new JsonResponse
            {
                Success = rs.Success,
                Message = rs.Message,
                Data = MsCodeMsdsDAL.GetData("GID='" + (GID ?? "").Replace("'", "''") + "'", System.Convert.ToString(Session["COMPANYID"]))
            };

            return new ContentResult { Content = JsonConvert.Serialize(rejson) };
        }
        public ContentResult Delete(string data)
        {
            // Takes a JSON array of master records and lets the DAL remove them in one call;
            // success and message come straight from its DBResult.
            var infoList = JsonConvert.Deserialize<List<CodeMSDS>>(data);
            DBResult rs = MsCodeMsdsDAL.DeleteCodeMSDS(infoList);
            JsonResponse rejson = new JsonResponse
            {
                Success = rs.Success,
                Message = rs.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(rejson) };
        }
        /// <summary>
        /// 获取Factry
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetFactryList(string condition, string sort)
        {
            // Unlike the master list, manufacturer rows are not scoped by company here; only
            // condition and sort reach the DAL.
            List<CodeMSDSFactry> list = MsCodeMsdsDAL.GetFactryList(condition,
           sort);
            string rejson = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = (from p in list select p).ToList<CodeMSDSFactry>()
            });
            return new ContentResult { Content = rejson };
        }
        /// <summary>
        /// 获取Factry信息(编辑界面使用)
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFactryData(string handle, string condition)
        {
            CodeMSDSFactry data = null;
            CodeMSDSFactry data1 = MsCodeMsdsDAL.GetFactryData(condition);
            // Follows GetData: edit returns the first matching manufacturer row, otherwise a blank
            // CodeMSDSFactry with no fields preset.
            if (handle == "edit")
            {
                var dslist = MsCodeMsdsDAL.GetFactryList(condition, null);
                if (dslist.Count > 0)
                    data = dslist[0];
            }
            if (data == null )
            {
                data = new CodeMSDSFactry();
                
            }
            string rejson = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                Data = data
            });
            return new ContentResult { Content = rejson };
        }
     
        /// <summary>
        /// 保存Factry信息
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveFactry(string opstatus, string data, string MSDSID)
        {
            var info = JsonConvert.Deserialize<CodeMSDSFactry>(data);
            // Follows Save's branching, with the same rule that any unmatched opstatus means
            // delete.
            if (opstatus == "add")
            {
                info.DbOperationType = DbOperationType.Add;
                // New manufacturer rows get a server-generated GUID as GID and are tied to their
                // parent through the MSDSID argument; on edit or delete, both keep the client's
                // values.
                info.GID = System.Guid.NewGuid().ToString();
                info.MSDSID = MSDSID;
                info.INPUTBY = System.Convert.ToString(Session["USERID"]);
                info.INPUTTIME = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else if (opstatus == "edit")
            {
                info.DbOperationType = DbOperationType.Modify;
            }
            else
            {
                info.DbOperationType = DbOperationType.Delete;
            }

            string GID = info.GID;
            HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
            var rs = db.Save(info);


            // The saved manufacturer row is re-read by GID with the same quote doubling, but
            // without any company filter.
            JsonResponse rejson = new JsonResponse
            {
                Success = rs.Success,
                Message = rs.Message,
                Data = MsCodeMsdsDAL.GetFactryData("GID='" + (GID ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult { Content = JsonConvert.Serialize(rejson) };
        }
        /// <summary>
        /// 获取拒收信息
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetRejectionList(string condition, string sort)
        {
            // Rejection rows are listed like manufacturers: condition and sort only, with the row
            // count as totalCount.
            List<CodeMSDSRejection> list = MsCodeMsdsDAL.GetRejectionList(condition,
           sort);
            string rejson = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = (from p in list select p).ToList<CodeMSDSRejection>()
            });
            return new ContentResult { Content = rejson };
        }
        /// <summary>
        /// 保存结构体
        /// </summary>
        /// <param name="body"></param>
        /// <param name="MSDSID"></param>
        /// <returns></returns>
        public ContentResult SaveDetail(string body, string MSDSID)
        {

            // body is a JSON array of rejection rows; the DAL receives the whole list, the parent
            // MSDSID and the session user id, and decides there how each row is written.
            var infoList = JsonConvert.Deserialize<List<CodeMSDSRejection>>(body);
            DBResult rs = MsCodeMsdsDAL.SaveDetail(infoList, MSDSID, System.Convert.ToString(Session["USERID"]));

            JsonResponse rejson = new JsonResponse
            {
                Success = rs.Success,
                Message = rs.Message
            };

            return new ContentResult { Content = JsonConvert.Serialize(rejson) };
        }
        /// <summary>
        /// 删除制造商
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Deletefactry(string data)
        {
            // Removes the listed manufacturer rows through DeletefactryDetail and reports its
            // result unchanged.
            var infoList = JsonConvert.Deserialize<List<CodeMSDSFactry>>(data);
            DBResult rs = MsCodeMsdsDAL.DeletefactryDetail(infoList);
            JsonResponse rejson = new JsonResponse
            {
                Success = rs.Success,
                Message = rs.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(rejson) };
        }
        public ContentResult DeleteRejection(string data)
        {
            // Removes the listed rejection rows through DeleteRejectionDetail, returning its
            // success flag and message.
            var infoList = JsonConvert.Deserialize<List<CodeMSDSRejection>>(data);
            DBResult rs = MsCodeMsdsDAL.DeleteRejectionDetail(infoList);
            JsonResponse rejson = new JsonResponse
            {
                Success = rs.Success,
                Message = rs.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(rejson) };
        }

    }
}
