/*
 * Serves one ValreRel_Portmb master record and five kinds of detail rows (PortCtnmb, PortOthermb,
 * PortROmb, PortMovCtnmb, PortGJmb) to a client as JSON strings inside ContentResult objects. Read
 * actions fetch complete lists from ValreRel_PortDAL and page them in memory, while the
 * single-record actions return either the first match or an empty model. Each Save action
 * deserializes the master, the changed detail rows and the deleted detail rows, and sets the
 * master's operation type from opstatus. It then hands all three to ModelObjectRepository and
 * reads the master back by GID for the response. Lock flips the Locked column directly through
 * Enterprise Library, and File stores an uploaded Excel sheet on disk, reads it through OLE DB and
 * passes the rows to the DAL importer.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.Models.ValreRel_Port;
using CalbeRo.Areas.TruckMng.DAL.ValreRel_Port;
using CalbeRo.Areas.CommMng.DAL;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Data.OleDb;
using CalbeRo.TruckMng.Comm.Cookie;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;


namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// Every JSON action builds its reply as a serialized string with success and message fields
    /// and returns it as a ContentResult; none of them sets a ContentType on the result.
    /// </summary>
    public class ValreRel_PortController : Controller
    {
        // 默认
        public ActionResult Index()
        {
            // Index and Edit return the view named after the action and pass it no model.
            return View();
        }

        // 编辑
        public ActionResult Edit()
        {
            return View();
        }


        /// <summary>
        /// Ctn, Other, RO, MovCtn and GJ work the same way: each returns its same-named view with
        /// no model, and its rows come from the matching Get* action below.
        /// </summary>
        public ActionResult Ctn()
        {
            return View();
        }


        public ActionResult Other()
        {
            return View();
        }

        public ActionResult RO()
        {
            return View();
        }

        public ActionResult MovCtn()
        {
            return View();
        }

        public ActionResult GJ()
        {
            return View();
        }

        // 表单数据
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The client's condition text goes through SqlCondition.Checked before it reaches the
            // DAL, and the sort string is passed unchanged. The DAL returns every matching row, so
            // paging happens below, in memory.
            List<ValreRel_Portmb> dataAll = ValreRel_PortDAL.GetDataList(SqlCondition.Checked(condition), sort);
            // Paging uses the grid's zero-based offset. For example, with start=20, limit=10 and
            // 25 rows in total, Skip/Take return rows 21 to 25. If start is past the end, the page
            // is empty.
            IEnumerable<ValreRel_Portmb> dataPage = dataAll.Skip(start).Take(limit);
            // total is the count before paging, so the grid can compute its page count; root holds
            // only the current page.
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataAll.Count, root = dataPage.ToList() });
            return new ContentResult() { Content = result };
        }
        public ContentResult GetData(string handle, string condition)
        {
            // Only handle "edit" queries the database. Any other handle value, null included,
            // falls through to a blank ValreRel_Portmb that can serve as the form for a new
            // record.
            ValreRel_Portmb data = null;
            if (handle == "edit")
            {
                // With an empty sort, the DAL's own ordering decides which row comes first when
                // the condition matches more than one record.
                string sort = "";
                List<ValreRel_Portmb> dataAll = ValreRel_PortDAL.GetDataList(SqlCondition.Checked(condition), sort);
                if (dataAll.Count > 0)
                    data = dataAll[0];
            }
            // success is true even when nothing matched; the client cannot tell a blank model from
            // a found record by this flag.
            if (data == null)
            {
                data = new ValreRel_Portmb();
            }
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult() { Content = result };
        }

        #region 集装箱信息
        public ContentResult GetCtn(int start, int limit, string sort, string GID)
        {
            // GID is the master key. Every detail row for that master is loaded, then paged in the
            // same way as GetDataList.
            List<PortCtnmb> dataAll = ValreRel_PortDAL.GetCtn(GID, sort);
            IEnumerable<PortCtnmb> dataPage = dataAll.Skip(start).Take(limit);
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataAll.Count, root = dataPage.ToList() });
            return new ContentResult() { Content = result };
        }
        public ContentResult GetCtnData(string handle, string condition)
        {
            PortCtnmb data = null;
            if (handle == "edit")
            {
                // The condition argument is passed as GetCtn's GID parameter, so "edit" returns
                // the first container row of that master in default order, not a row chosen by its
                // own key.
                List<PortCtnmb> dataAll = ValreRel_PortDAL.GetCtn(condition, "");
                if (dataAll.Count > 0)
                    data = dataAll[0];
            }
            if (data == null)
            {
                data = new PortCtnmb();
            }
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult() { Content = result };
        }
        #endregion
        #region 其它费用信息
        public ContentResult GetOther(int start, int limit, string sort, string GID)
        {
            // Loads the other-fee rows for master GID and pages them in memory, as GetCtn does.
            List<PortOthermb> dataAll = ValreRel_PortDAL.GetOther(GID, sort);
            IEnumerable<PortOthermb> dataPage = dataAll.Skip(start).Take(limit);
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataAll.Count, root = dataPage.ToList() });
            return new ContentResult() { Content = result };
        }
        public ContentResult GetOtherData(string handle, string condition)
        {
            PortOthermb data = null;
            if (handle == "edit")
            {
                // As in GetCtnData, condition is used as the master GID, and the first row
                // returned is the one edited.
                List<PortOthermb> dataAll = ValreRel_PortDAL.GetOther(condition, "");
                if (dataAll.Count > 0)
                    data = dataAll[0];
            }
            if (data == null)
            {
                data = new PortOthermb();
            }
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult() { Content = result };
        }
        #endregion
        #region 收/退运时间段信息
        public ContentResult GetRO(int start, int limit, string sort, string GID)
        {
            // Loads all RO rows for master GID and returns one page.
            List<PortROmb> dataAll = ValreRel_PortDAL.GetRO(GID, sort);
            IEnumerable<PortROmb> dataPage = dataAll.Skip(start).Take(limit);
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataAll.Count, root = dataPage.ToList() });
            return new ContentResult() { Content = result };
        }
        public ContentResult GetROData(string handle, string condition)
        {
            PortROmb data = null;
            if (handle == "edit")
            {
                // condition is used as the master GID here as well, so only the first RO row of
                // that master can be loaded this way.
                List<PortROmb> dataAll = ValreRel_PortDAL.GetRO(condition, "");
                if (dataAll.Count > 0)
                    data = dataAll[0];
            }
            if (data == null)
            {
                data = new PortROmb();
            }
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult() { Content = result };
        }
        #endregion
        #region 箱管时间段信息
        public ContentResult GetMovCtn(int start, int limit, string sort, string GID)
        {
            // Loads all MovCtn rows for master GID and returns one page, with total set to the
            // full count.
            List<PortMovCtnmb> dataAll = ValreRel_PortDAL.GetMovCtn(GID, sort);
            IEnumerable<PortMovCtnmb> dataPage = dataAll.Skip(start).Take(limit);
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataAll.Count, root = dataPage.ToList() });
            return new ContentResult() { Content = result };
        }
        public ContentResult GetMovCtnData(string handle, string condition)
        {
            PortMovCtnmb data = null;
            if (handle == "edit")
            {
                // condition is used as the master GID, and the first row under the DAL's default
                // ordering is returned.
                List<PortMovCtnmb> dataAll = ValreRel_PortDAL.GetMovCtn(condition, "");
                if (dataAll.Count > 0)
                    data = dataAll[0];
            }
            if (data == null)
            {
                data = new PortMovCtnmb();
            }
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult() { Content = result };
        }
        #endregion
        #region 港建费信息
        public ContentResult GetGJ(int start, int limit, string sort, string GID)
        {
            // Loads all GJ rows for master GID and pages them in memory.
            List<PortGJmb> dataAll = ValreRel_PortDAL.GetGJ(GID, sort);
            IEnumerable<PortGJmb> dataPage = dataAll.Skip(start).Take(limit);
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = dataAll.Count, root = dataPage.ToList() });
            return new ContentResult() { Content = result };
        }
        public ContentResult GetGJData(string handle, string condition)
        {
            PortGJmb data = null;
            if (handle == "edit")
            {
                // condition is used as the master GID, and an empty result falls back to a blank
                // PortGJmb below.
                List<PortGJmb> dataAll = ValreRel_PortDAL.GetGJ(condition, "");
                if (dataAll.Count > 0)
                    data = dataAll[0];
            }
            if (data == null)
            {
                data = new PortGJmb();
            }

            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult() { Content = result };
        }
        #endregion
        // 保存方法
        // 集装箱信息保存
        public ContentResult SaveCtn(string opstatus, string data, string Ctn, string CtnDel)
        {
            // data carries the master record's fields as JSON. Only the master receives an
            // operation type here; the detail lists are passed as they arrive.
            ValreRel_Portmb modelMaster = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<ValreRel_Portmb>(data);
            List<PortCtnmb> modelDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortCtnmb>>(Ctn);//修改：更新或新增的内容明细
            List<PortCtnmb> modelDeleteDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortCtnmb>>(CtnDel);//修改：删除的内容明细      
            // opstatus "add" marks an insert with UI status "I", and "edit" marks an update with
            // "E". Any other value, null included, marks the master for deletion and keeps
            // whatever ModelUIStatus the client sent.
            switch (opstatus)
            {
                case "add":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                    modelMaster.ModelUIStatus = "I";
                    // A new GID comes from PubSysDAL.GetBillNo with a fixed code before saving;
                    // the reload after Save looks the record up by this same GID.
                    modelMaster.GID = PubSysDAL.GetBillNo("0120");
                    break;
                case "edit":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                    modelMaster.ModelUIStatus = "E";
                    break;
                default:
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
                    break;
            }
            var rep = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // The typed detail lists become repository model objects. The first list holds rows to
            // insert or update and the second holds rows to delete, and result reports Success and
            // Message for the whole save.
            var result = rep.Save(modelMaster, CalbeRo.TruckMng.Helper.ModelObjectConvert<PortCtnmb>.ToModelObjectList(modelDetail), CalbeRo.TruckMng.Helper.ModelObjectConvert<PortCtnmb>.ToModelObjectList(modelDeleteDetail));

            // Data is read back whether or not the save succeeded. Single quotes in GID are
            // doubled so the value stays inside the SQL literal, and a null GID becomes an empty
            // literal.
            var obj = new CalbeRo.TruckMng.Helper.JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRel_PortDAL.GetData("P.GID='" + (modelMaster.GID ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(obj) };
        }
        // 其它费用保存 20200828
        public ContentResult SaveOther(string opstatus, string data, string Other, string OtherDel)
        {
            // Same flow as SaveCtn, but the detail rows are PortOthermb, taken from the Other and
            // OtherDel JSON fields.
            ValreRel_Portmb modelMaster = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<ValreRel_Portmb>(data);
            List<PortOthermb> modelDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortOthermb>>(Other);//修改：更新或新增的内容明细
            List<PortOthermb> modelDeleteDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortOthermb>>(OtherDel);//修改：删除的内容明细      
            switch (opstatus)
            {
                case "add":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                    modelMaster.ModelUIStatus = "I";
                    // New masters draw their GID from the same bill-number code used by every Save
                    // action here.
                    modelMaster.GID = PubSysDAL.GetBillNo("0120");
                    break;
                case "edit":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                    modelMaster.ModelUIStatus = "E";
                    break;
                default:
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
                    break;
            }
            var rep = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // Saves the master together with the changed and deleted other-fee rows in one
            // repository call.
            var result = rep.Save(modelMaster, CalbeRo.TruckMng.Helper.ModelObjectConvert<PortOthermb>.ToModelObjectList(modelDetail), CalbeRo.TruckMng.Helper.ModelObjectConvert<PortOthermb>.ToModelObjectList(modelDeleteDetail));

            var obj = new CalbeRo.TruckMng.Helper.JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRel_PortDAL.GetData("P.GID='" + (modelMaster.GID ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(obj) };
        }
        // 收/退运时间段信息保存 20200828
        public ContentResult SaveRO(string opstatus, string data, string RO, string RODel)
        {
            // Same flow as SaveCtn, with PortROmb rows taken from RO and RODel.
            ValreRel_Portmb modelMaster = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<ValreRel_Portmb>(data);
            List<PortROmb> modelDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortROmb>>(RO);//修改：更新或新增的内容明细
            List<PortROmb> modelDeleteDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortROmb>>(RODel);//修改：删除的内容明细      
            switch (opstatus)
            {
                case "add":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                    modelMaster.ModelUIStatus = "I";
                    modelMaster.GID = PubSysDAL.GetBillNo("0120");
                    break;
                case "edit":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                    modelMaster.ModelUIStatus = "E";
                    break;
                default:
                    // Any opstatus other than "add" or "edit" deletes the master, even when RO
                    // detail rows were sent with it.
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
                    break;
            }
            var rep = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // Master and RO changes go to the repository together; the outcome is reported through
            // result.Success and result.Message.
            var result = rep.Save(modelMaster, CalbeRo.TruckMng.Helper.ModelObjectConvert<PortROmb>.ToModelObjectList(modelDetail), CalbeRo.TruckMng.Helper.ModelObjectConvert<PortROmb>.ToModelObjectList(modelDeleteDetail));

            var obj = new CalbeRo.TruckMng.Helper.JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRel_PortDAL.GetData("P.GID='" + (modelMaster.GID ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(obj) };
        }
        // 箱管时间段信息保存
        public ContentResult SaveMovCtn(string opstatus, string data, string MovCtn, string MovCtnDel)
        {
            // Same flow as SaveCtn, with PortMovCtnmb rows taken from MovCtn and MovCtnDel.
            ValreRel_Portmb modelMaster = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<ValreRel_Portmb>(data);
            List<PortMovCtnmb> modelDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortMovCtnmb>>(MovCtn);//修改：更新或新增的内容明细
            List<PortMovCtnmb> modelDeleteDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortMovCtnmb>>(MovCtnDel);//修改：删除的内容明细      
            switch (opstatus)
            {
                case "add":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                    modelMaster.ModelUIStatus = "I";
                    modelMaster.GID = PubSysDAL.GetBillNo("0120");
                    break;
                case "edit":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                    modelMaster.ModelUIStatus = "E";
                    break;
                default:
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
                    break;
            }
            var rep = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            var result = rep.Save(modelMaster, CalbeRo.TruckMng.Helper.ModelObjectConvert<PortMovCtnmb>.ToModelObjectList(modelDetail), CalbeRo.TruckMng.Helper.ModelObjectConvert<PortMovCtnmb>.ToModelObjectList(modelDeleteDetail));

            // The response reloads the master by its GID, so for "add" it carries the newly
            // assigned GID back to the client.
            var obj = new CalbeRo.TruckMng.Helper.JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRel_PortDAL.GetData("P.GID='" + (modelMaster.GID ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(obj) };
        }
        // 港建费信息保存
        public ContentResult SaveGJ(string opstatus, string data, string GJ, string GJDel)
        {
            // Same flow as SaveCtn, with PortGJmb rows taken from GJ and GJDel.
            ValreRel_Portmb modelMaster = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<ValreRel_Portmb>(data);
            List<PortGJmb> modelDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortGJmb>>(GJ);//修改：更新或新增的内容明细
            List<PortGJmb> modelDeleteDetail = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<PortGJmb>>(GJDel);//修改：删除的内容明细      
            switch (opstatus)
            {
                case "add":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                    modelMaster.ModelUIStatus = "I";
                    modelMaster.GID = PubSysDAL.GetBillNo("0120");
                    break;
                case "edit":
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                    modelMaster.ModelUIStatus = "E";
                    break;
                default:
                    modelMaster.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
                    break;
            }
            var rep = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // Master and GJ changes are saved in one repository call.
            var result = rep.Save(modelMaster, CalbeRo.TruckMng.Helper.ModelObjectConvert<PortGJmb>.ToModelObjectList(modelDetail), CalbeRo.TruckMng.Helper.ModelObjectConvert<PortGJmb>.ToModelObjectList(modelDeleteDetail));

            var obj = new CalbeRo.TruckMng.Helper.JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ValreRel_PortDAL.GetData("P.GID='" + (modelMaster.GID ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(obj) };
        }

        #region 公共方法
        /// <summary>
        /// GIDList is a JSON array of master GIDs. Type "1" sets Locked to 1 and "0" sets it to 0;
        /// any other Type runs no update and returns 0.
        /// </summary>
        public int Lock(string GIDList, string Type)
        {
            string userId = Convert.ToString(Session["USERID"]);
            List<string> entryList = CalbeRo.TruckMng.Helper.JsonConvert.Deserialize<List<string>>(GIDList);
            // k adds up the rows affected by each update. For example, with three GIDs of which
            // two exist, the result is 2. MVC writes the int return value to the response as text.
            var k = 0;
            if (Type == "1")
            {
                foreach (string s in entryList)
                {
                    string strGid = s;
                    k += ExecLock(" update tValreRel_Port set Locked=1 where GID =@GID ", strGid);
                }
            }
            else if (Type == "0")
            {
                foreach (string s in entryList)
                {
                    string strGid = s;
                    k += ExecLock(" update tValreRel_Port set Locked=0 where GID =@GID ", strGid);
                }
            }
            return k;
        }
        /// <summary>
        /// Runs one parameterized statement against the default database from the Enterprise
        /// Library configuration and returns ExecuteNonQuery's affected-row count. Each GID gets
        /// its own command.
        /// </summary>
        private static int ExecLock(string strSql, string strGid)
        {
            int result = 0;

            var DB = DatabaseFactory.CreateDatabase();
            DbCommand cmd = DB.GetSqlStringCommand(strSql);
            // Binds GID as a string parameter under the @GID name that both Lock statements use.
            DB.AddInParameter(cmd, "@GID", DbType.String, strGid);
            result = DB.ExecuteNonQuery(cmd);
            return result;
        }
        /// <summary>
        /// Looks up fuel-price rows for the given date text and truck number and returns the first
        /// one. When nothing matches, a blank FuelPricemb is returned with success still true.
        /// </summary>
        public ContentResult GetFuelPrice(string DATE, string TruckNo)
        {
            FuelPricemb data = null;
            List<FuelPricemb> dataAll = ValreRel_PortDAL.GetFuelPrice_Truck(DATE, TruckNo);
            if (dataAll.Count > 0)
                data = dataAll[0];
            if (data == null)
            {
                data = new FuelPricemb();
            }

            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult() { Content = result };
        }
        [HttpPost]
        public ContentResult File()
        {
            // res starts as a failure, and each early exit below fills in its own message.
            CalbeRo.TruckMng.Helper.JsonResponse res = new CalbeRo.TruckMng.Helper.JsonResponse() { Success = false, Message = "" };
            // Exactly one uploaded file is required, whatever its form field name.
            if (Request.Files.Count != 1)
            {
                res.Success = false;
                res.Message = "请选择上传的文件";
                return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(res) };
            }
            // The file is looked up by the field name "file". A single upload under any other name
            // passes the count check, yields null here and gets the message below.
            HttpPostedFileBase file = Request.Files["file"];//获取上传的文件
            ExcelCtnmb data = new ExcelCtnmb();
            // The link key and price settings are trimmed form values copied into an ExcelCtnmb,
            // which is passed to the importer together with the sheet rows.
            data.LINKID = Request.Form["BSNO"].ToString().Trim();
            data.priceAdd = Request.Form["priceAdd"].ToString().Trim();
            data.priceCut = Request.Form["priceCut"].ToString().Trim();
            data.priceMul = Request.Form["priceMul"].ToString().Trim();
            data._20GPMul = Request.Form["_20GPMul"].ToString().Trim();
            data._40GPMul = Request.Form["_40GPMul"].ToString().Trim();
            if (file == null)
            {
                res.Success = false;
                res.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(res) };
            }
            // MapPath resolves this relative path against the current request's path, and the
            // folder is created on first use.
            string excelPath = Server.MapPath("../../UploadFiles/Bs");
            if (!Directory.Exists(excelPath))
            {
                Directory.CreateDirectory(excelPath);
            }
            int bitlength = file.ContentLength;//获取上传文件的大小单位为字节byte
            string fileName = Path.GetFileName(file.FileName);//从上传的文件中读取文件的文件名
            string userno = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);
            // The stored name is the user code from the cookie, then a timestamp to the
            // millisecond, then the original file name, so repeated uploads of one file by one
            // user get separate paths.
            string savepath = excelPath + "\\" + userno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;//获取合成后的文件路径
            if (System.IO.File.Exists(savepath))
            {
                System.IO.File.Delete(savepath);
            }
            // The upload stays on disk after import on every path through this method.
            file.SaveAs(savepath);//文件保存的路径
            //判断是否存在文件，不存在表示存储过程中发生错误
            if (!System.IO.File.Exists(savepath))
            {
                res.Success = false;
                res.Message = "上传的Excel不包含数据01";
                return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(res) };
            }
            //读取Excel，获取sheet对象
            List<string> list = ExcelSheetName(savepath);
            if (list.Count == 0)
            {
                res.Success = false;
                res.Message = savepath + " 上传的Excel不包含数据02";
                return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(res) };
            }  //防止多个Excel表格为上传时，获取的sheet不是要获取得对象，把获取的对象sheet固定在第一个上
            try
            {
                // Only the first entry in the provider's schema list is imported; other sheets are
                // ignored.
                string SheetName = list[0];
                // The Jet 4.0 provider with Excel 8.0 properties reads the binary .xls workbook
                // format.
                string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + savepath + ";Extended Properties=Excel 8.0;";
                // The range takes columns B to K from row 4 downward, with no end row, so the
                // block's layout has to match what ImportExcelData expects.
                OleDbDataAdapter odda = new OleDbDataAdapter("select * from [" + SheetName + "B4:K]", connectionString);
                DataSet ds = new DataSet();
                odda.Fill(ds);
                if (ds.Tables.Count == 0)
                {
                    res.Success = false;
                    res.Message = "上传的Excel不包含数据03";
                    return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(res) };
                }
                DataTable dt = ds.Tables[0];
                // Tables with fewer than two rows are rejected.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    res.Success = false;
                    res.Message = "上传的Excel不包含数据04";
                    return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(res) };
                }
                string msg = string.Empty;
                int i = 0;
                int j = 0;
                string outUser = "";
                List<PortCtnmb> importList;
                // ImportExcelData gets the request, the sheet rows and the form settings. On
                // failure it returns false with msg. On success, i counts new rows, j counts
                // updated rows, outUser is extra text for the message, and importList holds the
                // processed rows.
                bool istrue = ValreRel_PortDAL.ImportExcelData(Request, dt, out msg, out i, out j, data, out outUser, out importList);
                if (!istrue)
                {
                    res.Success = false;
                    res.Message = msg;
                    return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(res) };
                }
                bool status = true;
                // For example, with importList.Count 5, i=3 and j=2, the message reports 5
                // processed, 3 added and 2 updated, followed by outUser.
                var result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = status, message = "上传成功，共处理" + Convert.ToString(importList.Count) + "条记录,其中新增" + Convert.ToString(i) + "个,更新" + Convert.ToString(j) + "个。" + outUser, data = importList.ToList() });
                return new ContentResult() { Content = result };
            }
            catch (Exception e)
            {
                res.Success = false;
                res.Message = "读取Excel文件出错 " + e.Message;
                return new ContentResult() { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(res) };
            }
        }
        /// <summary>
        /// Returns the table names that the OLE DB Excel schema lists for the workbook at filepath.
        /// </summary>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> list = new List<string>();
            try
            {
                string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection conn = new OleDbConnection(strConn);
                conn.Open();
                // The restriction array filters on the fourth column, TABLE_TYPE, so only entries
                // of type "TABLE" are listed.
                DataTable dtSheetName = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                conn.Close();
                foreach (DataRow drSheetName in dtSheetName.Rows)
                {
                    list.Add(drSheetName["TABLE_NAME"].ToString());
                }
            }
            catch (Exception)
            {
                return new List<string>();
            }
            return list;
        }
        #endregion
    }
}
