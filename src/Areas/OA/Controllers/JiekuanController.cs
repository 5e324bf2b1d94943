/*
 * Serves the pages for Jiekuanmb records and their CHEQUEmb rows, and answers every data action
 * with JSON text in a ContentResult. Reads go through JiekuanDAL with a caller-supplied condition
 * string. Writes go through ModelObjectRepository or ModelObjectDB. Save uses opstatus to choose
 * add, update or delete. After saving, it re-reads the record by GID, so the client gets back the
 * stored state together with the success flag and message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.Areas.OA.Models.Jiekuan;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.OA.DAL.Jiekuan;
using CalbeRo.TruckMng.Helper.Repository;
namespace CalbeRo.Areas.OA.Controllers
{
    [JsonRequestBehavior]
    public class JiekuanController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<Jiekuanmb> models = JiekuanDAL.GetDataList(condition);

            // Paging happens in memory after the full list is fetched. For example, start=20 and
            // limit=10 returns items 21–30. totalCount stays the full count so the grid can work
            // out the number of pages.
            IEnumerable<Jiekuanmb> pagedData = models.Skip(start).Take(limit);

            string rStr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = models.Count,
                data = pagedData.ToList()
            });

            return new ContentResult() { Content = rStr };
        }

        public ContentResult GetData(string handle, string condition)
        {
            Jiekuanmb model = null;
            // Only "edit" loads a record, and it takes the first match when the condition hits
            // several. Any other handle, or an edit with no match, falls through to a new empty
            // model, so the form always receives an object.
            if (handle == "edit")
            {
                List<Jiekuanmb> models = JiekuanDAL.GetDataList(condition);

                if (models.Count > 0)
                    model = models[0];
            }
            
            if(model == null)
            {
                model = new Jiekuanmb();
            }
            
            string rStr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                data = model
            });

            return new ContentResult() { Content = rStr };
        }

        public ContentResult GetCHEQUE(string condition)
        {
            List<CHEQUEmb> models = JiekuanDAL.GetCHEQUE(condition);

            string rStr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = models.Count,
                data = models.ToList()
            });

            return new ContentResult() { Content = rStr };
        }

        /// <summary>
        /// 保存
        /// </summary>
        public ContentResult Save( string opstatus, string data, string CHEQUEBody, string CHEQUEDelBody)
        {
            // Three JSON bodies arrive: the record itself, the cheque rows to save and the cheque
            // rows to delete.
            Jiekuanmb model = JsonConvert.Deserialize<Jiekuanmb>(data);
            var CHEQUEmodels = JsonConvert.Deserialize<List<CHEQUEmb>>(CHEQUEBody);
            var CHEQUEDelmodels = JsonConvert.Deserialize<List<CHEQUEmb>>(CHEQUEDelBody);

            // For an add, PubSysDAL.GetBillNo("0402") issues a new number, which becomes both GID
            // and BILLNO. An edit keeps the client's GID and copies it into BILLNO. Any other
            // opstatus marks the record for deletion.
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Add;
                model.ModelUIStatus = "I";
                model.GID = PubSysDAL.GetBillNo("0402");
                model.BILLNO = model.GID;
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";
                model.BILLNO = model.GID;
            }
            else
            {
                model.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectRepository repo = new ModelObjectRepository();

            // The record, the rows to save and the rows to delete go to the repository in one
            // call, and a single DBResult reports the outcome.
            DBResult rs = repo.Save(model, ModelObjectConvert<CHEQUEmb>.ToModelObjectList(CHEQUEmodels), ModelObjectConvert<CHEQUEmb>.ToModelObjectList(CHEQUEDelmodels));

            JsonResponse response = new JsonResponse()
            {
                Success = rs.Success,
                Message = rs.Message,
                Data = JiekuanDAL.GetData("jk.GID='" + EscapeSql(model.GID) + "'")
            };

            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }      
        
        /// <summary>
        /// 删除
        /// </summary>
        public ContentResult Delete(string data, string USERID)
        {
            Jiekuanmb model = JsonConvert.Deserialize<Jiekuanmb>(data);

            ModelObjectDB db = new ModelObjectDB();
            // Unlike Delete2, this passes the caller's USERID and an empty list of extra
            // statements.
            DBResult rs = db.Delete(model, USERID, true, new string[0]);

            JsonResponse response = new JsonResponse()
            {
                Success = rs.Success,
                Message = rs.Message,
            };

            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除2
        /// </summary>
        public ContentResult Delete2(string data, string USERID)
        {
            Jiekuanmb model = JsonConvert.Deserialize<Jiekuanmb>(data);

            ModelObjectDB db = new ModelObjectDB();
            // Besides deleting the record, this passes a statement that removes the ch_Fee rows
            // whose JKGID equals the record's GID.
            DBResult rs = db.Delete(model, new string[] {" delete from ch_Fee where JKGID='" + EscapeSql(model.GID) +"'" });

            JsonResponse response = new JsonResponse()
            {
                Success = rs.Success,
                Message = rs.Message,
            };

            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult Audit(int newStatus, string chfeelist)
        {
            // chfeelist is a JSON array of records. All of them go to JiekuanDAL.Audit with
            // newStatus, and the resulting DBResult is serialized unchanged.
            List<Jiekuanmb> models = JsonConvert.Deserialize<List<Jiekuanmb>>(chfeelist);


            DBResult rs = JiekuanDAL.Audit(newStatus, models);


            string rStr = JsonConvert.Serialize(rs);

            return new ContentResult() { Content = rStr };
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside the quoted literal it is
            // concatenated into; for example, O'B becomes O''B. A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
