/*
 * Serves the customer-quotation screens as JSON endpoints over the CRM_QUOTATION tables. Headers,
 * detail rows and carrier rows are read and saved through CRM_QUOTATIONDAL and the model
 * repository. Shared route and container fields are then pushed to the quotations linked through
 * CRM_QUOTATION_LINK (CUSTCQGID to CARRIERCQGID). Other actions create linked child quotations,
 * copy carrier rows, turn a quotation into a sea-freight job with fees, email inquiry and quote
 * summaries, build Excel files and move BLSTATUS through workflow calls. Every action reads the
 * caller from Session (USERID, SHOWNAME, COMPANYID, COMPANYNAME) and answers with serialized JSON
 * inside a ContentResult. Text spliced into SQL always goes through SqlText.
 */
#region 命名空间
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Excel=Microsoft.Office.Interop.Excel;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION_DETAIL;
using CalbeRo.MvcShipping.Models.CRM_QUOTATION_CARRIER;
using CalbeRo.MvcShipping.DAL.CRM_QUOTATIONDAL;
using CalbeRo.MvcShipping.DAL.MsCompanysDAL;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.Models.MsCompanys;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsChFee;
using HcUtility.Comm;
using HcUtility.Core;

#endregion

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Every action answers with JSON text wrapped in a ContentResult rather than a JsonResult, so
    /// clients parse the Content string themselves.
    /// </summary>
    [JsonRequestBehaviorAttribute]
    public class CRM_QUOTATION_CUSTController : Controller
    {
        #region 视图模型
        /// <summary>
        /// Both views are returned without a model; their pages fetch data afterwards through the
        /// JSON actions in this controller.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        #endregion

        /// <summary>
        /// 查询供应商报价数据列表-分页 CRM_QUOTATION
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string load)
        {
            // The DAL returns every matching row for the condition, filtered with the session
            // user, display name and company and ordered by sort; paging happens afterwards in
            // memory.
            List<CRM_QUOTATIONmb> listModel = CRM_QUOTATIONDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, load);
            // Paging is plain Skip/Take over the full list: start 20 with limit 10 returns items
            // 21 to 30. recordscount stays the full count so the grid can compute its page total.
            var rt = listModel.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new
            {
                result = true,
                message = "查询成功",
                recordscount = listModel.Count,
                dataList = rt.ToList()
            });
            //输出
            return new ContentResult() { Content = strResult };
        }

        /// <summary>
        ///  查询供应商报价数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition,string BLTYPE)
        {
            CRM_QUOTATIONmb model = null;
            // Only handle "edit" reads an existing row; any other handle falls straight through to
            // a fresh default record.
            if (handle == "edit")
            {
                model = CRM_QUOTATIONDAL.GetData(condition);
            }

            // Reached also when "edit" finds nothing for the condition, so the client always
            // receives a usable object.
            if (model == null)
            {
                model = new CRM_QUOTATIONmb();
                // New records start with BLSTATUS "0" and load port "CNTAO". The two dates are
                // filled with the current server time in the server's culture format.
                model.BLSTATUS = "0";
                model.PORTLOAD = "CNTAO";
                model.VALIDDATE = DateTime.Now.ToString();
                model.ASKDATE = DateTime.Now.ToString();
            }

            //结果
            string strResult = JsonConvert.Serialize(new
            {
                result = true,
                message = "查询成功",
                data = model
            });
            //输出
            return new ContentResult() { Content = strResult };
        }

        /// <summary>
        ///  查询输入报价船公司
        /// </summary>
        /// <returns></returns>
        public ContentResult GetCARRIERList(string condition)
        {
            // The carrier list is returned whole, without paging. recordscount equals the length
            // of dataList.
            List<CRM_QUOTATION_CARRIERmb> listModel = CRM_QUOTATIONDAL.GetCARRIERList(condition);
            var rt2 = listModel;


            string strResult = JsonConvert.Serialize(new
            {
                result = true,
                message = "查询成功",
                recordscount = listModel.Count,
                dataList = rt2.ToList()
            });
            //输出
            return new ContentResult() { Content = strResult };
        }


        /// <summary>
        /// 保存供应商报价数据 CRM_QUOTATION
        /// </summary>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string DetailBody, string DetailDelBody, string CARRIERBody)
        {
            string strError = "";
            // The header, the detail rows to save, the detail rows to delete and the carrier rows
            // each arrive as separate JSON strings. SaveChild passes null for the carrier rows.
            CRM_QUOTATIONmb model = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            List<CRM_QUOTATION_DETAILmb> detailListModel = JsonConvert.Deserialize<List<CRM_QUOTATION_DETAILmb>>(DetailBody);
            List<CRM_QUOTATION_DETAILmb> detailDelListModel = JsonConvert.Deserialize<List<CRM_QUOTATION_DETAILmb>>(DetailDelBody);
            List<CRM_QUOTATION_CARRIERmb> CARRIERListModel = JsonConvert.Deserialize<List<CRM_QUOTATION_CARRIERmb>>(CARRIERBody);
            // A GID is generated only for "add" when the client sent none. A GID already present
            // is kept, which lets SaveChild link the record before this save runs.
            if(opstatus == "add" && string.IsNullOrEmpty(model.GID))
            {
              model.GID = PubSysDAL.GetBillNo("0403");
            }


            bool isRepeat = true;

            string msg = "";

            bool boolUpdateMBLNO = false;
            bool boolUpdateHBLNO = false;

            // Records without a company default to the caller's session company.
            if(model.CORPID == "" || model.CORPID == null)
            {
                model.CORPID = Convert.ToString(Session["COMPANYID"]);
            }

            // opstatus picks the repository operation: "add" inserts with UI status "I" and a
            // creation time, and "edit" updates with "E". Any other value, null included, marks
            // the header for deletion and leaves ModelUIStatus as sent.
            if (opstatus == "add")
            {
                model.CREATETIME = DateTime.Now.ToString();
                model.DbOperationType = DbOperationType.Add;
                model.ModelUIStatus = "I";
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";
            }

            else
            {
                model.DbOperationType = DbOperationType.Delete;
            }

            // Empty date strings are turned into null so that an unset ETA or ETD reaches the
            // repository as null rather than as empty text.
            if (model.ETA == "") model.ETA = null;
            if (model.ETD == "") model.ETD = null;

            if (isRepeat)
            {
                // Modifier and time are stamped on every save path, whatever the operation.
                model.MODIFIEDUSER = Convert.ToString(Session["SHOWNAME"]);
                model.MODIFIEDTIME = DateTime.Now.ToString();

                // The statement is built now but runs only after the repository save succeeds. It
                // copies ports, dates, transit time, goods, the four fixed container counts, the
                // two custom container types and counts, and the remark onto every quotation
                // linked from this one as CUSTCQGID. Numeric counts are spliced in unquoted. A
                // null text value becomes empty text here, because concatenating null yields "".
                string sql = "update CRM_QUOTATION set PORTLOAD='" + SqlText(model.PORTLOAD) + "',PORTDISCHARGE='" + SqlText(model.PORTDISCHARGE) 
                    + "' ,ETD='" + SqlText(model.ETD) + "',ETA='" + SqlText(model.ETA)  + "' ,TT='" + SqlText(model.TT)
                    + "',GOODSNAME='" + SqlText(model.GOODSNAME) + "' ,_20GP=" + model._20GP + ",_40GP=" + model._40GP 
                    + " ,_40HC=" + model._40HC + ",_45=" + model._45 + " ,CTN='" + SqlText(model.CTN) + "',CTN2='" + SqlText(model.CTN2) 
                    + "' ,CTNNUM=" + model.CTNNUM + ",CTNNUM2=" + model.CTNNUM2 + " ,REMARK='" + SqlText(model.REMARK) + "' where GID in(select CARRIERCQGID from CRM_QUOTATION_LINK where CUSTCQGID='"+SqlText(model.GID)+"')";
             
                 CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository repository = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
               // Header, saved details, deleted details and carrier rows go to the repository in
               // one Save call, converted to the generic model-object lists it accepts.
               DBResult RT = repository.Save(
                 model, 
                 ModelObjectConvert<CRM_QUOTATION_DETAILmb>.ToModelObjectList(detailListModel), 
                 ModelObjectConvert<CRM_QUOTATION_DETAILmb>.ToModelObjectList(detailDelListModel),
                 ModelObjectConvert<CRM_QUOTATION_CARRIERmb>.ToModelObjectList(CARRIERListModel)
                 );
                 
                // Linked quotations are updated only after the header save reports success. The
                // row count from this update is not checked and does not affect the response.
                if (RT.Success)
                {
                    CRM_QUOTATIONDAL.ExecSql(sql);
                }

                //输出
                JsonResponse response = new JsonResponse()
                {
                    Success = RT.Success,
                    Message = RT.Message,
                    Data = CRM_QUOTATIONDAL.GetData("CQ.GID='" + SqlText(model.GID) + "'")
                    
                };
                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
            else
            {
                //输出
                JsonResponse response = new JsonResponse()
                {
                    Success = false,
                    Message = msg + "重复,不允许保存！",
                };
                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
        }

        /// <summary>
        /// 保存供应商报价数据 CRM_QUOTATION
        /// </summary>
        /// <returns></returns>
        public ContentResult SaveChild(string opstatus, string data, string parentgid, string DetailBody, string DetailDelBody)
        {
            CRM_QUOTATIONmb model = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            // Only an empty-string GID triggers generation here, so the link rows below are
            // written with the same GID that Save will use.
            if (opstatus == "add" && model.GID =="") 
            {
                model.GID = PubSysDAL.GetBillNo("0403");
            }
            
            // Delete-then-insert keeps exactly one link row per parent/child pair even when
            // SaveChild is called repeatedly for the same child.
            CRM_QUOTATIONDAL.ExecSql(" delete from CRM_QUOTATION_LINK where CUSTCQGID='" + SqlText(parentgid) + "' and CARRIERCQGID='" + SqlText(model.GID) + "'");
            CRM_QUOTATIONDAL.ExecSql(" insert into CRM_QUOTATION_LINK (GID,CUSTCQGID,CARRIERCQGID) values(newid(), '" + SqlText(parentgid) + "','" + SqlText(model.GID) + "') ");

            // The model is serialized again so that Save receives the GID set above. Carrier rows
            // are passed as null, so children are saved without carrier rows.
            return Save(opstatus,JsonConvert.Serialize(model),DetailBody,DetailDelBody,null);
        }

        

        public ContentResult SetUse(string DetailBody)
        {
            // Only the GID of each posted detail row is used; all other fields in the JSON are
            // ignored.
            List<CRM_QUOTATION_DETAILmb> detailListModel = JsonConvert.Deserialize<List<CRM_QUOTATION_DETAILmb>>(DetailBody);
            string grid="";
            // Builds a quoted, comma-separated GID list for an IN clause. Rows a and b give
            // 'a','b'.
            foreach (CRM_QUOTATION_DETAILmb m in detailListModel) 
            {
                if(grid == "")
                {
                     grid = "'" + SqlText(m.GID) + "'";
                }

                else
                {
                     grid = grid + ",'" + SqlText(m.GID) + "'";
                }
 
            }
            // The update flips ISUSE for each listed row: null or 0 becomes 1, and 1 becomes 0.
            // Calling twice restores the original values.
            String strSql = "Update crm_quotation_detail set ISUSE=1-isnull(ISUSE,0) where GID in("+grid+")";
            int rt = CRM_QUOTATIONDAL.ExecSql(strSql);
            JsonResponse response = new JsonResponse();
            // Success depends only on at least one row changing; no matching rows gives the "0
            // rows set" message.
            if(rt>0)
            {
                response = new JsonResponse()
                {
                    Success = true,
                    Message = "设置完成",
                    Data = null
                };
            }
            else
                response = new JsonResponse()
                {
                    Success = false,
                    Message = "设置0条数据",
                    Data = null
                };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }


        /// <summary>
        /// 保存供应商报价数据 CRM_QUOTATION
        /// </summary>
        /// <returns></returns>
        public ContentResult AddChild(string opstatus, string data)
        {
            string strError = "";
            CRM_QUOTATIONmb model = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            
            if (opstatus == "add")
            {
                // Unlike Save, "add" here always replaces the GID with a new bill number, even
                // when the client sent one.
                model.GID = PubSysDAL.GetBillNo("0403");
            }

            bool isRepeat = true;

            string msg = "";

            bool boolUpdateMBLNO = false;
            bool boolUpdateHBLNO = false;

            if(model.CORPID == "" || model.CORPID == null)
            {
                model.CORPID = Convert.ToString(Session["COMPANYID"]);
            }

            if (opstatus == "add")
            {
                model.CREATETIME = DateTime.Now.ToString();
                model.DbOperationType = DbOperationType.Add;
                model.ModelUIStatus = "I";
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";
            }

            else
            {
                model.DbOperationType = DbOperationType.Delete;
            }

            if (model.ETA == "") model.ETA = null;
            if (model.ETD == "") model.ETD = null;

            if (isRepeat)
            {
                model.MODIFIEDUSER = Convert.ToString(Session["SHOWNAME"]);
                model.MODIFIEDTIME = DateTime.Now.ToString();
                // A header still at status "0" is moved to "1" when a child is added. Other
                // statuses are left as they are.
                if (model.BLSTATUS == "0")
                {
                    model.BLSTATUS = "1";
                }
                
            
                 CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository repository = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
               // The header is saved alone, without detail or carrier rows.
               DBResult RT = repository.Save(
                 model
                 );

                 if (RT.Success)
                 {
                     // The clone is a new supplier-quotation record (BLTYPE "供应商报价"). It copies
                     // the header's route, dates, carrier, transit time, goods and container
                     // fields, gets its own bill number and is stamped with the session user and
                     // the current time.
                     CRM_QUOTATIONmb modelClone = new CRM_QUOTATIONmb();
                     modelClone.GID = PubSysDAL.GetBillNo("0403");
                     modelClone.CREATETIME = DateTime.Now.ToString();
                     modelClone.CREATEUSER = Convert.ToString(Session["SHOWNAME"]);
                     modelClone.DbOperationType = DbOperationType.Add;
                     modelClone.ModelUIStatus = "I";
                     modelClone.BLTYPE = "供应商报价";
                     modelClone.PORTLOAD = model.PORTLOAD;
                     modelClone.PORTDISCHARGE = model.PORTDISCHARGE;
                     modelClone.ETD = model.ETD;
                     modelClone.ETA = model.ETA;
                     modelClone.QUOTATIONDATE = model.QUOTATIONDATE;
                     modelClone.CARRIER = model.CARRIER;
                     modelClone.ENTREPORT = model.ENTREPORT;
                     modelClone.TT = model.TT;
                     modelClone.GOODSNAME = model.GOODSNAME;
                     modelClone._20GP = model._20GP;
                     modelClone._40GP = model._40GP;
                     modelClone._40HC = model._40HC;
                     modelClone._45 = model._45;
                     modelClone.CTN = model.CTN;
                     modelClone.CTN2 = model.CTN2;
                     modelClone.CTNNUM = model.CTNNUM;
                     modelClone.CTNNUM2 = model.CTNNUM2;
                     modelClone.CREATEUSER = Convert.ToString(Session["SHOWNAME"]);
                     modelClone.MODIFIEDUSER = Convert.ToString(Session["SHOWNAME"]);
                     modelClone.CREATETIME = DateTime.Now.ToString();
                     modelClone.MODIFIEDTIME = DateTime.Now.ToString();
                     modelClone.ASKDATE = DateTime.Now.ToString();
                     CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository repositoryModelClone = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
                     // RT now holds the clone's result, so the response below reports the clone
                     // save once the header save has succeeded.
                     RT = repositoryModelClone.Save(modelClone);
                     if (RT.Success)
                     {
                         // The header is linked to the clone as parent/child, with
                         // delete-then-insert so the pair appears once. The header's carrier rows
                         // are then copied onto the clone with FREEDAYS reset to 0. Other carrier
                         // fields are not copied.
                         CRM_QUOTATIONDAL.ExecSql(" delete from CRM_QUOTATION_LINK where CUSTCQGID='" + SqlText(model.GID) + "' and CARRIERCQGID='" + modelClone.GID + "'");
                         CRM_QUOTATIONDAL.ExecSql(" insert into CRM_QUOTATION_LINK (GID,CUSTCQGID,CARRIERCQGID) values(newid(), '" + SqlText(model.GID) + "','" + modelClone.GID + "') ");
                         CRM_QUOTATIONDAL.ExecSql(" insert into CRM_QUOTATION_CARRIER (GID,LINKGID,CARRIER,FREEDAYS) select newid(),'" + modelClone.GID + "',CARRIER,0 from CRM_QUOTATION_CARRIER where LINKGID='" + SqlText(model.GID) + "' ");
                     }
                 }

                //输出
                JsonResponse response = new JsonResponse()
                {
                    Success = RT.Success,
                    Message = RT.Message,
                    Data = CRM_QUOTATIONDAL.GetData("CQ.GID='" + SqlText(model.GID) + "'")

                };
                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
            else
            {
                //输出
                JsonResponse response = new JsonResponse()
                {
                    Success = false,
                    Message = msg + "重复,不允许保存！",
                };
                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
        }

        /// <summary>
        /// 保存报价 CRM_QUOTATION
        /// </summary>
        /// <returns></returns>
        public ContentResult SaveChild2(string ChildBody)
        {
            // Each posted quotation keeps the DbOperationType it carries in the JSON. Only
            // modifier and time are overwritten before the whole list goes to the repository in
            // one call.
            List<CRM_QUOTATIONmb> listModel = JsonConvert.Deserialize<List<CRM_QUOTATIONmb>>(ChildBody);
            if (listModel != null)
             {
                 foreach (CRM_QUOTATIONmb m in listModel)
                 {
                     m.MODIFIEDTIME = DateTime.Now.ToString();
                     m.MODIFIEDUSER = Session["SHOWNAME"].ToString();
                 }
            }
            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository repository = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            DBResult edit = repository.Save(
                ModelObjectConvert<CRM_QUOTATIONmb>.ToModelObjectList(listModel)
                );

            //输出
            JsonResponse response = new JsonResponse()
            {
                Success = edit.Success,
                Message = edit.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除报价单记录
        /// </summary>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            CRM_QUOTATIONmb fee = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            // GetFeeCount answers true when the quotation still has rows that block deletion. The
            // caller must remove those first, as the message asks.
            bool fees = CRM_QUOTATIONDAL.GetFeeCount(fee.GID);
            if (fees)
            {
                JsonResponse res = new JsonResponse()
                {
                    Success = false,
                    Message = "此报价单内存在报价，请先删除她的所有报价才能删除此报价单！"
                };
                return new ContentResult() { Content = JsonConvert.Serialize(res) };
            }
            else
            {

                string gid = fee.GID;
                ModelObjectDB db = new ModelObjectDB();
                DBResult result = new DBResult();
                // Only the posted object is handed to ModelObjectDB.Delete; no detail, carrier or
                // link rows are removed here.
                result = db.Delete(fee);
                //返回消息
                JsonResponse response = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message
                };
                //输出
                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
        }



        /// <summary>
        /// 添加输入报价船公司
        /// </summary>
        /// <returns></returns>
        public ContentResult AddDetail(string BJ_GID, string XJ_GID, string CARRIER)
        {
            JsonResponse rtobj = new JsonResponse()
            {
                Success = false,
                Message = "",
                Data = null
            };
            // Looks for a carrier row already tied to both BJ_GID (LINKGID) and XJ_GID (LINKGID2)
            // for this carrier. A duplicate request returns success with an "already present"
            // message and inserts nothing.
            List<GeneralModel> data = BasicDataRefDAL.GeneralSelect("select CARRIER GVALUE, GID from CRM_QUOTATION_CARRIER where LINKGID='" + SqlText(BJ_GID) + "' and LINKGID2='" + SqlText(XJ_GID) + "' and CARRIER='" + SqlText(CARRIER) + "'");
            if (data.Count() > 0) 
            {
                rtobj.Success = true;
                rtobj.Message = "已有船公司信息";
                return new ContentResult() { Content = JsonConvert.Serialize(rtobj) };
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();

                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Copies the first carrier row of XJ_GID with the same carrier, keeping free
                    // days, remark and validity, and stamps it with both link GIDs and a new
                    // newid(). When no source row exists, nothing is inserted; the affected count
                    // is not checked, so the response still says added.
                    DbCommand dbCommand = db.GetSqlStringCommand("insert into CRM_QUOTATION_CARRIER (GID,LINKGID,LINKGID2,CARRIER,FREEDAYS,REMARK,VALIDDATE,VALIDDATE_END)  select top 1 newid(),'" + SqlText(BJ_GID) + "','" + SqlText(XJ_GID) + "',CARRIER,FREEDAYS,REMARK,VALIDDATE,VALIDDATE_END from CRM_QUOTATION_CARRIER where LINKGID='" + SqlText(XJ_GID) + "' and CARRIER='" + SqlText(CARRIER) + "'");
                    dbCommand.Parameters.Clear();
                    int count = db.ExecuteNonQuery(dbCommand, transaction);
                    
                    rtobj.Success = true;
                    rtobj.Message = "添加成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // On any database error the insert is rolled back and the exception message
                    // goes back to the client as the failure text.
                    transaction.Rollback();
                    rtobj.Success = false;
                    rtobj.Message = ex.Message;
                    return new ContentResult() { Content = JsonConvert.Serialize(rtobj) };
                }
                return new ContentResult() { Content = JsonConvert.Serialize(rtobj) };
            }
        }

        public ContentResult DelDetail(string bill)
        {
            DBResult result = new DBResult();
            // bill is a comma-separated list of detail GIDs: "a,b" runs two deletes. An empty
            // string splits into one empty GID, which matches nothing.
            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();

                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (string grid in billList)
                    {
                        // Each GID is bound as a parameter. All deletes share one transaction, so
                        // one failure rolls back the whole list.
                        DbCommand dbCommand = db.GetSqlStringCommand("delete from  CRM_QUOTATION_DETAIL where GID=@GID ");
                        dbCommand.Parameters.Clear();
                        db.AddInParameter(dbCommand, "@GID", DbType.String, grid);
                        int count = db.ExecuteNonQuery(dbCommand, transaction);
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "删除成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The client gets a fixed retry message; the exception text is dropped.
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "删除错误，请重试或联系系统管理员";
                }
            }

            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = null
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult DelCARRIER(string bill)
        {
            DBResult result = new DBResult();
            string[] billList = bill.Split(',');
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();

                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (string grid in billList)
                    {
                        StringBuilder strSQL = new StringBuilder();
                        // For each carrier-row GID the batch first deletes the detail rows with
                        // the same LINKGID and CARRIER, but only when at most one carrier row for
                        // that carrier exists on that quotation. Then it deletes the carrier row
                        // itself. The order is required: the subqueries find LINKGID and CARRIER
                        // through the carrier row, which must still exist. With two rows for
                        // carrier X on a quotation the count is 2, so details stay and only the
                        // row goes; with one row the details for X go too.
                        strSQL.Append(" delete from  CRM_QUOTATION_DETAIL where LINKGID=(select LINKGID from CRM_QUOTATION_CARRIER where GID=@GID1) ");
                        strSQL.Append(" and CARRIER=(select CARRIER  from CRM_QUOTATION_CARRIER where GID=@GID4) ");
                        strSQL.Append(" and (select count(*) from CRM_QUOTATION_CARRIER where carrier= (select CARRIER from CRM_QUOTATION_CARRIER where GID=@GID2) and LINKGID=(select LINKGID from CRM_QUOTATION_CARRIER where GID=@GID5) )<=1   ");
                        strSQL.Append(" delete from  CRM_QUOTATION_CARRIER where GID=@GID3 ");
                        DbCommand dbCommand = db.GetSqlStringCommand(strSQL.ToString());
                        dbCommand.Parameters.Clear();

                        // All five parameters carry the same carrier-row GID, one for each
                        // placeholder in the batch.
                        db.AddInParameter(dbCommand, "@GID1", DbType.String, grid);
                        db.AddInParameter(dbCommand, "@GID2", DbType.String, grid);
                        db.AddInParameter(dbCommand, "@GID3", DbType.String, grid);
                        db.AddInParameter(dbCommand, "@GID4", DbType.String, grid);
                        db.AddInParameter(dbCommand, "@GID5", DbType.String, grid);

                       
                        int count = db.ExecuteNonQuery(dbCommand, transaction);
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "删除成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "删除错误，请重试或联系系统管理员";
                }
            }

            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = null
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 生成OPSEA
        /// </summary>
        /// <returns></returns>
        public ContentResult MakeOpseae(string data)
        {
            string strError = "";
            CRM_QUOTATIONmb model = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);

            MsOpSeae opsea = new MsOpSeae();
            if(model.CORPID == "" || model.CORPID == null)
            {
                model.CORPID = Convert.ToString(Session["COMPANYID"]);
            }

            // The quotation is always saved as an update here, so it must already exist.
            model.DbOperationType = DbOperationType.Update;
            model.ModelUIStatus = "E";

            if (model.ETA == "") model.ETA = null;
            if (model.ETD == "") model.ETD = null;
            // Appends the short date and "生成海运进口业务;" to the remark, so the saved remark keeps a
            // trace of each job generated from it.
            model.REMARK = model.REMARK + " " + DateTime.Now.ToShortDateString() + "生成海运进口业务;";

            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository repository = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            DBResult RT = repository.Save(
              model
              );
            if (RT.Success)
            {
                opsea.CREATETIME = DateTime.Now.ToString();
                opsea.OP = Session["SHOWNAME"].ToString();
            

                // The job's BSNO is "topseae" plus a new GUID, and MASTERNO reuses the same value.
                opsea.BSNO = "topseae" + System.Guid.NewGuid().ToString();
                           
                             opsea.MASTERNO = opsea.BSNO;
                            
                                 // The company row for the session gives the database name used to
                                 // look up the numbering rule whose OPLBNAME is "海运出口". The job
                                 // number is then built from that rule, the quotation's ETD and
                                 // the current year-month.
                                 MsCompanysEntity models = MsCompanysDAL.GetNoPicData("GID='" + Convert.ToString(Session["COMPANYID"]) + "'");
                                 SysBillNoSet billNoSysData2 = MsSysBillNoSetDAL.GetData("OPLBNAME='海运出口'", Convert.ToString(Session["COMPANYID"]), models.DBNAME);
                                 string billno = MsSysBillNoSetDAL.GetBillNo(billNoSysData2, model.ETD.ToString().Trim(), DateTime.Now.ToString("yyyy-MM"), models.DBNAME, "");
                                 opsea.CUSTNO = billno;
                                 // When the numbering rule yields an empty number, the quotation
                                 // GID becomes the customer number instead.
                                 if (opsea.CUSTNO == ""){
                                     opsea.CUSTNO = model.GID;
                                 }


                                 // The load and discharge ports are looked up by their EDI codes.
                                 // The first match's code-and-name text is cleaned by DelPortCn,
                                 // while the raw code goes into the *ID field. Each lookup must
                                 // return at least one row, since the first element is read
                                 // directly.
                                 List<CodeLoadportModel> ports = BasicDataRefDAL.GetLoadportbyEDI(model.PORTLOAD);
                                 opsea.PORTLOAD = MsBaseInfoDAL.DelPortCn(ports[0].CodeAndName);
                                 opsea.PORTLOADID = model.PORTLOAD;
                                opsea.CUSTOMERNAME = model.SHORTNAME;

                                List<CodeDisportModel> ports2 = BasicDataRefDAL.GetCodeDisportbyEDICODE(model.PORTDISCHARGE);
                                 opsea.PORTDISCHARGE = MsBaseInfoDAL.DelPortCn(ports2[0].CodeAndName);
                                 opsea.PORTDISCHARGEID = model.PORTDISCHARGE;
                                 opsea.CARRIER = model.CARRIER;
                                 opsea.ETD = model.ETD;
                                 // The job remark records the source quotation GID so the job can
                                 // be traced back to it.
                                 opsea.REMARK ="通过报价单自动生成(" +model.GID +")";


                                 opsea.DbOperationType = DbOperationType.Add;
                                 opsea.ModelUIStatus = "I";
                                 // Detail rows of the quotation become fee records on the job.
                                 List<CRM_QUOTATION_DETAILmb> feeList = CRM_QUOTATIONDAL.GetDetailList(" LINKGID='" + SqlText(model.GID) + "'");

                                 List<MsChFee> fees = new List<MsChFee>();

                                 // First pass: one fee of FeeType 1 per detail row, carrying the
                                 // detail's customer short name. Both unit price fields take
                                 // UNITPRICE, quantity is 0 and status is 1.
                                 foreach(CRM_QUOTATION_DETAILmb m in feeList)
                                 {
                                     CRM_QUOTATION_DETAILmb m2 = m;
                                     MsChFee fee = new MsChFee();
                                     fee.GId = Guid.NewGuid().ToString();
                                     fee.BsNo = "";
                                     fee.TaxUnitPrice = Convert.ToDecimal(m2.UNITPRICE);
                                     fee.UnitPrice = Convert.ToDecimal(m2.UNITPRICE);
                                     fee.Unit = m2.UNIT;
                                     fee.Quantity = 0;
                                     fee.CustomerName = m2.SHORTNAME;
                                     fee.FeeType = 1;
                                     fee.FeeStatus = 1;
                                     fee.FeeName = m2.FEENAME;
                                     fees.Add(fee);
                                 }


                                 // Second pass over the same rows: one fee of FeeType 2 each, with
                                 // the same price and unit but no customer name. Three detail rows
                                 // therefore yield six fees.
                                 foreach(CRM_QUOTATION_DETAILmb m2 in feeList)
                                 {
                                     CRM_QUOTATION_DETAILmb m = m2;
                                     MsChFee fee = new MsChFee();
                                     fee.GId = Guid.NewGuid().ToString();
                                     fee.BsNo = "";
                                     fee.TaxUnitPrice = Convert.ToDecimal(m.UNITPRICE);
                                     fee.UnitPrice = Convert.ToDecimal(m.UNITPRICE);
                                     fee.Unit = m.UNIT;
                                     fee.Quantity = 0;
                                     fee.FeeType = 2;
                                     fee.FeeStatus = 1;
                                     fee.FeeName = m.FEENAME;
                                     fees.Add(fee);
                                 }

                    
                     CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository repository2 = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
                    // The job and all its fees are saved in one repository call; the fees carry an
                    // empty BsNo as built above.
                    RT = repository2.Save(
                        opsea, 
                        ModelObjectConvert<MsChFee>.ToModelObjectList(fees)
                    );

                    //输出
                    JsonResponse response = new JsonResponse()
                    {
                        Success = RT.Success,
                        Message = RT.Message,
                        Data = CRM_QUOTATIONDAL.GetData("CQ.GID='" + SqlText(model.GID) + "'")
                    };
                    return new ContentResult() { Content = JsonConvert.Serialize(response) };
                }
                else
                {
                    // When the quotation update fails, no job is built and the failure result is
                    // returned with the current header.
                    JsonResponse response = new JsonResponse()
                    {
                        Success = RT.Success,
                        Message = RT.Message,
                        Data = CRM_QUOTATIONDAL.GetData("CQ.GID='" + SqlText(model.GID) + "'")
                    };
                    return new ContentResult() { Content = JsonConvert.Serialize(response) };
                }
        }


        /// <summary>
        /// 输入报价单船公司加入到报价
        /// </summary>
        /// <returns></returns>
        public ContentResult AddDetailCarrier(string DetailGID, string LINKGID, string NEWLINKGID, string CARRIER) 
        {
            // Removes any carrier row already on NEWLINKGID for this carrier, then copies the
            // first matching row from LINKGID (free days and remark only). The target ends with at
            // most one row for the carrier. When the source has no such row, the target's row is
            // still removed.
            CRM_QUOTATIONDAL.ExecSql(" delete from CRM_QUOTATION_CARRIER where linkgid='" + SqlText(NEWLINKGID) + "' and carrier='"+SqlText(CARRIER)+"' ");
            StringBuilder strb = new StringBuilder();
            strb.Append(" insert into CRM_QUOTATION_CARRIER (GID,linkgid,carrier,freedays,remark) ");

            strb.Append(" select top 1 newid(), '" + SqlText(NEWLINKGID) + "','" + SqlText(CARRIER) + "',freedays,remark from CRM_QUOTATION_CARRIER where linkgid ='" + SqlText(LINKGID) + "' and CARRIER='" + SqlText(CARRIER) + "' ");
            CRM_QUOTATIONDAL.ExecSql(strb.ToString());
            JsonResponse response = new JsonResponse();
            // The response always reports success; the row counts of the two statements are not
            // examined.
            response = new JsonResponse()
            {
                Success = true,
                Message = "",
                Data = null
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 查询报价明细
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDetailList(string condition)
        {

            // The condition is passed to the DAL as it stands, and all matching detail rows are
            // returned without paging.
            List<CRM_QUOTATION_DETAILmb> listModel = CRM_QUOTATIONDAL.GetDetailList(condition);

            string strResult = JsonConvert.Serialize(new
            {
                result = true,
                message = "查询成功",
                recordscount = listModel.Count,
                dataList = listModel.ToList()
            });
            //输出
            return new ContentResult() { Content = strResult };
        }


        /// <summary>
        ///  发送询价单EMAIL
        /// </summary>
        /// <returns></returns>
        public ContentResult SendMailXJ(string data, string data2, string URLID)
        {

            #region 发送EMAIL

            MailMessage mail = new MailMessage();
            // Two copies of the quotation arrive: head decides which parts are present, while
            // head2 supplies the date, port names and remark actually printed.
            CRM_QUOTATIONmb head = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            CRM_QUOTATIONmb head2 = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data2);

            // Only an empty contact name is rejected; the contact name is needed below to find the
            // receiver's address.
            if (head.CONTACTNAME == "")
            {
                string strResults2 = JsonConvert.Serialize(new { Success = false, Message = "发送失败 没有设定联系人" });
                return new ContentResult() { Content = strResults2 };
            }

            string strLogin = Session["SHOWNAME"].ToString();
            string strSender = "";
            string COMPANYNAME = Session["COMPANYNAME"].ToString();
            string CONTACTNAME = head.CONTACTNAME;
            string strReceiver = "";
            string CLNTCNAME = head.SHORTNAME;
            StringBuilder strSQL = new StringBuilder();
            // One select returns two scalar subqueries: the sender's EMAIL1 for the session user
            // and the email of the named contact of the client. If the reader has rows, the last
            // row read wins.
            strSQL.Append(" select (select EMAIL1 from user_baseinfo where USERID='" + Session["USERID"].ToString() + "') SenderEmail, ");
            strSQL.Append(" (select email from info_client_contact where linkid='" + SqlText(head.CLIENTGID) + "' and SHOWNAME='" + SqlText(head.CONTACTNAME) + "' ) ReceiverEmail");
            DataSet ds = new DataSet();
            Database db = DatabaseFactory.CreateDatabase();
            try
            {
                using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSQL.ToString()))
                {
                    while (dr.Read())
                    {
                        strSender = System.Convert.ToString(dr["SenderEmail"]);
                        strReceiver = System.Convert.ToString(dr["ReceiverEmail"]);
                    }
                    dr.Close();
                }
            }
            catch (Exception)
            {

            }

            // Both addresses are required; either one missing stops the send before any mail
            // object is filled.
            if (strReceiver == "" || strSender == "")
            {
                string strResults2 = JsonConvert.Serialize(new { Success = false, Message = "发送失败 没有设定自己(个人设置-修改个人信息)或对方联系人(往来单位-联系人信息)的邮箱地址" });
                return new ContentResult() { Content = strResults2 };
            }

            mail.To.Add(strReceiver);
            mail.From = new MailAddress(strSender, Session["SHOWNAME"].ToString(), System.Text.Encoding.UTF8);
            string subject = "";
            StringBuilder sb = new StringBuilder();
            subject = " 询价:From " + COMPANYNAME;
            // The subject grows with each filled field: the date is the first ten characters of
            // head2.ETD, so that text must have at least ten characters.
            if (head.ETD != "") subject = subject + " 船期" + head2.ETD.Substring(0, 10);
            if (head.PORTLOAD != "") subject = subject + " 装货港" + head2.PORTLOAD_REF;
            if (head.PORTDISCHARGE != "") subject = subject + " 卸货港" + head2.PORTDISCHARGE_REF;

            //拼凑链接
            string strURL = "http://203.0.113.10:8729/index.aspx?" + URLID;
            // The HTML body lists the inquiring company, the sender's name and address, the ports,
            // the date and the remark. It ends with a link to the quote entry page, with URLID
            // appended as the query string.
            sb.Append("<html> <Body>询价公司：" + COMPANYNAME);
            sb.Append("<br />联系人：" + strLogin);
            sb.Append("<br />邮箱：" + strSender);
            if (head.PORTLOAD != "") sb.Append("<br />装货港：" + head.PORTLOAD_REF);
            if (head.PORTDISCHARGE != "") sb.Append("<br />卸货港：" + head.PORTDISCHARGE_REF);
            if (head.ETD != "") sb.Append("<br />船期：" + head2.ETD.Substring(0, 10));
            if (head.REMARK != "") sb.Append("<br />其他说明：" + head2.REMARK);
            sb.Append("<br />");
            sb.Append("<br />");
            sb.Append("<a href=" + strURL + ">打开报价页面，填写报价并提交</a>");

            mail.Subject = subject;
            mail.SubjectEncoding = System.Text.Encoding.UTF8;
            mail.Body = sb.ToString();
            mail.BodyEncoding = System.Text.Encoding.UTF8;
            mail.IsBodyHtml = true;
            mail.Priority = MailPriority.High;
            AlternateView plainview = AlternateView.CreateAlternateViewFromString("", null, "text/html");
            SmtpClient client = new SmtpClient();
            client.Credentials = new System.Net.NetworkCredential("smtp-user@mail.example", "<SMTP_PASSWORD>");
            client.Host = "smtpcom.263xmail.com";
            CalbeRo.MvcShipping.DAL.DsSendmail.SendEmail.Relay(client);
            object userState = mail;
            string sBody = "";
            try
            {
                // Only after a successful send is the quotation stamped with the current time as
                // ASKDATE and set to BLSTATUS 1.
                client.Send(mail);
                StringBuilder strSQLX = new StringBuilder();
                strSQLX.Append("update CRM_QUOTATION set ASKDATE='" + System.DateTime.Now.ToString() + "' , BLSTATUS=1 where GID='" + SqlText(head.GID) + "'");
                CRM_QUOTATIONDAL.ExecSql(strSQLX.ToString());

                string strResults = JsonConvert.Serialize(new { Success = true, Message = "发送成功" });
                return new ContentResult() { Content = strResults };
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                sBody = ex.Message;
                string strResults = JsonConvert.Serialize(new { Success = false, Message = "发送失败 " + sBody });
                return new ContentResult() { Content = strResults };
            }

            #endregion

        }

        /// <summary>
        ///  获取询价单的EXCEL，返回路径和写表
        /// </summary>
        /// <returns></returns>
        public string getXJ(CRM_QUOTATIONmb head,CRM_QUOTATIONmb head2)
        {
            // Detail rows are read by head2's GID, while the header columns written to the sheet
            // come from head.
            List<CRM_QUOTATION_DETAILmb> detailData = CRM_QUOTATIONDAL.GetDetailList(" LINKGID ='" + SqlText(head2.GID) + "' ");
            Excel.Application excelApp;
            excelApp = new Excel.Application();
            // Output and template folders are resolved relative to the request path. The output
            // folder is created when it does not exist, and the template XJ.xls must already be in
            // the model folder.
            string strDirectoryName = Server.MapPath("../../CRM_QUOTATION_EXCEL/output");
            string strFilePath = Server.MapPath("../../CRM_QUOTATION_EXCEL/model/");

            DBResult result = new DBResult();

            if (excelApp == null)
            {
                return "";
            }
            else
            {
                if (!Directory.Exists(strDirectoryName))
                {
                    Directory.CreateDirectory(strDirectoryName);
                }

                // The output file is named after head.GID, so each quotation overwrites its own
                // earlier file.
                string strFileName = strDirectoryName + "\\" + head.GID + ".xls";
                string strTemplateFile = strFilePath + "XJ.xls";

                Excel.Workbook wBook = excelApp.Workbooks.Open(strTemplateFile, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                Excel.Worksheet wSheet = wBook.Sheets[1] as Excel.Worksheet;
                // Writing starts at row 2, below the template's first row.
                int iList = 2;
                // With no detail rows, a single row of agent, carrier, date and transit time is
                // written. Otherwise each detail row repeats those columns and adds its container
                // type in column 5 and its remark in column 10.
                if (detailData.Count == 0)
                {
                    wSheet.Cells[iList, 1] = head.SHORTNAME;
                    wSheet.Cells[iList, 2] = head.CARRIER;
                    wSheet.Cells[iList, 3] = head.ETD.Substring(0, 10);
                    wSheet.Cells[iList, 4] = head.TT;
                    iList++;
                }
                else 
                { 
                    foreach (CRM_QUOTATION_DETAILmb m in detailData)
                    {
                       
                        wSheet.Cells[iList, 1] = head.SHORTNAME;
                        wSheet.Cells[iList, 2] = head.CARRIER;
                        wSheet.Cells[iList, 3] = head.ETD.Substring(0, 10);
                        wSheet.Cells[iList, 4] = head.TT;
                        wSheet.Cells[iList, 5] = m.CTN;
                        wSheet.Cells[iList, 10] = m.REMARK;
                        iList++;
                    
                    }
                }

                // Any earlier file of the same name is deleted before SaveAs writes the new one.
                if (System.IO.File.Exists(System.IO.Path.GetFullPath(strFileName)))
                {
                    System.IO.File.Delete(System.IO.Path.GetFullPath(strFileName));
                }

                wSheet.SaveAs(strFileName, Type.Missing,Type.Missing,Type.Missing,
                                                                        Type.Missing,Type.Missing,Type.Missing,
                                                                        Type.Missing,Type.Missing,Type.Missing);

                // The workbook is closed and Excel is quit before returning; the path comes back
                // with forward slashes.
                wBook.Close(true, Type.Missing, Type.Missing);
                wBook = null;
                excelApp.Quit();
                excelApp = null;
                string strFileName2222 = Path.GetFileName(strFileName);
                return strFileName.Replace("\\", "/");
            }
        }

        /// <summary>
        ///  获取报价单,发送EMAIL
        /// </summary>
        /// <returns></returns>
        public ContentResult SendMailBJ(string data)
        {

            #region 发送EMAIL

            MailMessage mail = new MailMessage();
            CRM_QUOTATIONmb modelx = JsonConvert.Deserialize<CRM_QUOTATIONmb>(data);
            // Only the GID is taken from the posted data. Header, detail rows and carrier rows are
            // all reread from the database, so the mail reflects saved values.
            CRM_QUOTATIONmb head = CRM_QUOTATIONDAL.GetData("cq.GID='" + SqlText(modelx.GID) + "'");
            List<CRM_QUOTATION_DETAILmb> detailData = CRM_QUOTATIONDAL.GetDetailList("LINKGID='" + SqlText(modelx.GID) + "'");
            List<CRM_QUOTATION_CARRIERmb> detailData2 = CRM_QUOTATIONDAL.GetCARRIERList(" linkGID='" + SqlText(modelx.GID) + "'");
            
            if (head.CONTACTNAME == "")
            {
                string strResults2 = JsonConvert.Serialize(new { Success = false, Message = "发送失败 没有设定联系人" });
                return new ContentResult() { Content = strResults2 };
            }

            string strLogin = Session["SHOWNAME"].ToString();
            string strSender = "";
            string COMPANYNAME = Session["COMPANYNAME"].ToString();
            string CONTACTNAME = head.CONTACTNAME;
            string strReceiver = "";
            string CLNTCNAME = head.SHORTNAME;
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append(" select (select EMAIL1 from user_baseinfo where USERID='" + Session["USERID"].ToString() + "') SenderEmail, ");
            strSQL.Append(" (select email from info_client_contact where linkid='" + SqlText(head.CLIENTGID) + "' and SHOWNAME='" + SqlText(head.CONTACTNAME) + "' ) ReceiverEmail");
            DataSet ds = new DataSet();
            Database db = DatabaseFactory.CreateDatabase();
            try
            {
                using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSQL.ToString()))
                {
                    while (dr.Read())
                    {
                        strSender = System.Convert.ToString(dr["SenderEmail"]);
                        strReceiver = System.Convert.ToString(dr["ReceiverEmail"]);
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {

            }

            if (strReceiver == "" || strSender == "")
            {
                string strResults2 = JsonConvert.Serialize(new { Success = false, Message = "发送失败 没有设定自己(个人设置-修改个人信息)或对方联系人(往来单位-联系人信息)的邮箱地址" });
                return new ContentResult() { Content = strResults2 };
            }

            mail.To.Add(strReceiver);
            mail.From = new MailAddress(strSender, Session["SHOWNAME"].ToString(), System.Text.Encoding.UTF8);
            string subject = "";
            StringBuilder sb = new StringBuilder();
            // The quote subject uses the raw port codes, unlike the inquiry mail, which uses the
            // port reference names.
            subject = " 报价:From " + COMPANYNAME;
            if (head.ETD != "") subject = subject + " 船期" + head.ETD.Substring(0, 10);
            if (head.PORTLOAD != "") subject = subject + " 装货港" + head.PORTLOAD;
            if (head.PORTDISCHARGE != "") subject = subject + " 卸货港" + head.PORTDISCHARGE;

            // Builds the cargo summary from every nonzero container count. Each count goes through
            // decimal.Parse, so empty text throws. Convert.ToInt32 rounds to the nearest integer,
            // with halves going to the even neighbour. With _20GP "2.00" and _40HC "1" the result
            // is "20GP*2 ,   40HC*1".
            string strOut = "";

            if (decimal.Parse(head._20GP) != new decimal(0))
            {
                strOut = strOut + "20GP*" + Convert.ToInt32(decimal.Parse(head._20GP)).ToString();
            }
            
            if (decimal.Parse(head._40GP) != new decimal(0))
            {
                if (strOut != "")
                {
                    strOut = strOut + " , ";
                }
                strOut = strOut + "  40GP*" + Convert.ToInt32(decimal.Parse(head._40GP)).ToString();
            }
            
            if (decimal.Parse(head._40HC) != new decimal(0))
            {
                if (strOut != "")
                {
                    strOut = strOut + " , ";
                }
                strOut = strOut + "  40HC*" + Convert.ToInt32(decimal.Parse(head._40HC)).ToString();
            }
            
            if (decimal.Parse(head._45) != new decimal(0))
            {
                if(strOut != "")
                {
                    strOut = strOut + " , ";
                }
                strOut = strOut + "  45GP*" + Convert.ToInt32(decimal.Parse(head._45)).ToString();
            }
            
            if (decimal.Parse(head.CTNNUM) != new decimal(0))
            {
                if (strOut != "")
                {
                    strOut = strOut + " , ";
                }
                strOut = strOut +  "  " + head.CTN + "*" + Convert.ToInt32(decimal.Parse(head.CTNNUM)).ToString();
            }
            if (decimal.Parse(head.CTNNUM2) != new decimal(0))
            {
                if (strOut != "")
                {
                    strOut = strOut + " , ";
                }
                strOut = strOut + "  " + head.CTN2 + "*" + Convert.ToInt32(decimal.Parse(head.CTNNUM2)).ToString();
            }
            

            sb.Append("<html> <Body>报价公司：" + COMPANYNAME);

            // One HTML table per carrier row, each listing only the detail rows whose CARRIER
            // matches.
            foreach (CRM_QUOTATION_CARRIERmb fdm in detailData2)
            {
                // The array is sized for all detail rows, which is enough for any single carrier;
                // iiipos counts the lines actually filled for this carrier.
                string[] feeout_string = new string[detailData.Count()];
                decimal allrmb = 0;
                decimal allusd = 0;
                int iiipos = 0;
                foreach (CRM_QUOTATION_DETAILmb m in detailData)
                {
                    // 多 个船公司 每个船公司的 费用明细
                    if (m.CARRIER != fdm.CARRIER) continue;
                    string feeout = m.FEENAME + ":";
                    string feeout0 = m.FEENAME + ":";
                    decimal OP = 0;
                    // A nonzero UNITPRICE is treated as a flat charge: "price*1". Otherwise the
                    // line sums each container price times the header count for every nonzero
                    // count. feeout differs from its "NAME:" start only after the first term, and
                    // that is how the "+&nbsp;" separator is placed.
                    if (decimal.Parse(m.UNITPRICE) != new decimal(0))
                    {
                        if (feeout != feeout0)
                        {
                            feeout = feeout + "+&nbsp;";
                        }
                        feeout = feeout + m.UNITPRICE.TrimEnd('0').TrimEnd('.') + "*1";
                        OP = OP + decimal.Parse(m.UNITPRICE);
                    }
                    else
                    {
                        if (decimal.Parse(head._20GP) != new decimal(0))
                        {
                            if (feeout != feeout0)
                            {
                                feeout = feeout + "+&nbsp;";
                            }
                            // Example: THC with _20GP "800.00" and two 20GP, plus _40GP "1200.00"
                            // and one 40GP, gives "THC:800*2+&nbsp;1200*1" and OP 2800.00.
                            // Trailing zeros and then the dot are trimmed only for display.
                            feeout = feeout + m._20GP.TrimEnd('0').TrimEnd('.') + "*" + Convert.ToInt32(decimal.Parse(head._20GP)).ToString();
                            OP = OP + decimal.Parse(m._20GP) * decimal.Parse(head._20GP);
                        }
                        if (decimal.Parse(head._40GP) != new decimal(0))
                        {
                            if (feeout != feeout0)
                            {
                                feeout = feeout + "+&nbsp;";
                            }
                            feeout = feeout + m._40GP.TrimEnd('0').TrimEnd('.') + "*" + Convert.ToInt32(decimal.Parse(head._40GP)).ToString();
                            OP = OP + decimal.Parse(m._40GP) * decimal.Parse(head._40GP);
                        }
                        if (decimal.Parse(head._40HC) != new decimal(0))
                        {
                            if (feeout != feeout0)
                            {
                                feeout = feeout + "+&nbsp;";
                            }
                            feeout = feeout + m._40HC.TrimEnd('0').TrimEnd('.') + "*" + Convert.ToInt32(decimal.Parse(head._40HC)).ToString();
                            OP = OP + decimal.Parse(m._40HC) * decimal.Parse(head._40HC);
                        }
                        if (decimal.Parse(head._45) != new decimal(0))
                        {
                            if (feeout != feeout0)
                            {
                                feeout = feeout + "+&nbsp;";
                            }
                            feeout = feeout + m._45.TrimEnd('0').TrimEnd('.') + "*" + Convert.ToInt32(decimal.Parse(head._45)).ToString();
                            OP = OP + decimal.Parse(m._45) * decimal.Parse(head._45);
                        }
                        if (decimal.Parse(head.CTNNUM) != new decimal(0))
                        {
                            if (feeout != feeout0)
                            {
                                feeout = feeout + "+&nbsp;";
                            }
                            feeout = feeout + m.CTNPRICE.TrimEnd('0').TrimEnd('.') + "*" + Convert.ToInt32(decimal.Parse(head.CTNNUM)).ToString();
                            OP = OP + decimal.Parse(m.CTNPRICE) * decimal.Parse(head.CTNNUM);
                        }
                        if (decimal.Parse(head.CTNNUM2) != new decimal(0))
                        {
                            if (feeout != feeout0)
                            {
                                feeout = feeout + "+&nbsp;";
                            }
                            feeout = feeout + m.CTNPRICE2.TrimEnd('0').TrimEnd('.') + "*" + Convert.ToInt32(decimal.Parse(head.CTNNUM2)).ToString();
                            OP = OP + decimal.Parse(m.CTNPRICE2) * decimal.Parse(head.CTNNUM2);
                        }
                    }
                    // Lines in RMB add to the yuan total and are shown with ￥. Every other
                    // currency adds to the dollar total and is shown with ＄.
                    string CURRENCY = "￥";
                    if (m.CURRENCY == "RMB")
                    {
                        allrmb = allrmb + OP;
                    }
                    else
                    {
                        CURRENCY = "＄";
                        allusd = allusd + OP;
                    }
                    feeout_string[iiipos++] = feeout + "&nbsp;=&nbsp;" + CURRENCY + Math.Round(OP, 2).ToString().TrimEnd('0').TrimEnd('.');
                }
                StringBuilder strb = new StringBuilder();
                // Free days, the validity range (the first ten characters of each end, only when
                // both are set) and the remark form the "other info" cell.
                if (fdm.FREEDAYS != "")
                {
                    strb.Append(" 目的港免箱期:" + fdm.FREEDAYS + "&nbsp;&nbsp;");
                }
                if (fdm.VALIDDATE != "" && fdm.VALIDDATE_END != "")
                {
                    strb.Append(" 有效期:从" + fdm.VALIDDATE.Substring(0,10) + "到" + fdm.VALIDDATE_END.Substring(0,10) + "&nbsp;&nbsp;");
                }
                if (fdm.REMARK != "")
                {
                    strb.Append(" 备注:" + fdm.REMARK);
                }

                sb.Append("<br/>");
                sb.Append("<br/>");
                sb.Append("<table border=\"1\"> ");
                sb.Append("<tr>船公司:" + fdm.CARRIER);
                sb.Append("<td align=\"center\" valign=\"middle\" width=\"140\">起止地点</td>");
                sb.Append("<td align=\"left\" valign=\"middle\" width=\"500\">" + head.PORTLOAD_REF + "-" + head.PORTDISCHARGE_REF + "/" + head.PORTLOAD + "-" + head.PORTDISCHARGE + "</td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td align=\"center\" valign=\"middle\" width=\"140\">出运货量</td>");
                sb.Append("<td align=\"left\" valign=\"middle\" width=\"500\">" + strOut + "</td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td align=\"center\" valign=\"middle\" width=\"140\">其他信息</td>");
                sb.Append("<td align=\"left\" valign=\"middle\" width=\"500\">" + strb + "</td>");
                sb.Append("</tr>");
                sb.Append("<tr>");
                sb.Append("<td align=\"center\" valign=\"middle\" width=\"140\">订舱说明</td>");
                sb.Append("<td align=\"left\" valign=\"middle\" width=\"500\">" + head.REMARK + "</td>");
                sb.Append("</tr>");

                sb.Append("<tr>");
                // The fee label spans as many rows as this carrier has fee lines; the first line
                // shares its row with the label and the rest follow one row each.
                sb.Append("<td rowspan=\"" + iiipos + "\" align=\"center\" valign=\"middle\">费用明细</td>");
                sb.Append("<td align=\"left\" valign=\"middle\">" + feeout_string[0] + "</td>");
                sb.Append("</tr>");
                if (iiipos > 1)
                {
                    for (int i = 1; i < iiipos; ++i)
                    {
                        sb.Append("<tr>");
                        sb.Append("<td align=\"left\" valign=\"middle\">" + feeout_string[i] + "</td>");
                        sb.Append("</tr>");
                    }
                }
                string strc = "";
                // Per-carrier totals are shown as dollars then yuan, each rounded to two places.
                strc = "＄" + Math.Round(allusd, 2).ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;";
                strc = strc + "￥" + Math.Round(allrmb, 2).ToString();
                sb.Append("<tr>");
                sb.Append("<td align=\"center\" valign=\"middle\" width=\"140\">分类合计</td>");
                sb.Append("<td align=\"center\" valign=\"middle\" width=\"500\">" + strc + "</td>");
                sb.Append("</tr>");
                sb.Append("</table>");
                sb.Append("<tr></tr>");
                sb.Append("<tr></tr>");
                sb.Append("<tr></tr>");
            }
            sb.Append("<br />联系人：" + strLogin);
            sb.Append("<br />邮箱：" + strSender);


            mail.Subject = subject;
            mail.SubjectEncoding = System.Text.Encoding.UTF8;
            mail.Body = sb.ToString();
            mail.BodyEncoding = System.Text.Encoding.UTF8;
            mail.IsBodyHtml = true;
            mail.Priority = MailPriority.High;
            AlternateView plainview = AlternateView.CreateAlternateViewFromString("", null, "text/html");
            SmtpClient client = new SmtpClient();
            client.Credentials = new System.Net.NetworkCredential("smtp-user@mail.example", "<SMTP_PASSWORD>");
            client.Host = "smtpcom.263xmail.com";
            CalbeRo.MvcShipping.DAL.DsSendmail.SendEmail.Relay(client);
            object userState = mail;
            string sBody = "";
            try
            {
                // After a successful send only ASKDATE is updated; the status is not changed,
                // unlike the inquiry mail.
                client.Send(mail);
                StringBuilder strSQLX = new StringBuilder();
                strSQLX.Append("update CRM_QUOTATION set ASKDATE='" + System.DateTime.Now.ToString() + "' where GID='" + SqlText(head.GID) + "'");
                CRM_QUOTATIONDAL.ExecSql(strSQLX.ToString());

                string strResults = JsonConvert.Serialize(new { Success = true, Message = "发送成功" });
                return new ContentResult() { Content = strResults };
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                sBody = ex.Message;
                string strResults = JsonConvert.Serialize(new { Success = false, Message = "发送失败 " + sBody });
                return new ContentResult() { Content = strResults };
            }

            #endregion

        }


        /// <summary>
        ///  获取询价单的EXCEL，返回路径
        /// </summary>
        /// <returns></returns>
        protected string getXJ2(CRM_QUOTATIONmb head,CRM_QUOTATIONmb head2)
        {
            // The tab-separated header names the ten columns in the same order as the DataTable
            // columns below, and RenderToExcel receives both together.
            string COLUMNHEADER = "代理\t船东\t船期\t航程\t箱型量\tALLIN海运费\t人民币杂费\t有效期\t目的港免箱使\t备注";
            DataSet ds = new DataSet();
            DataTable dt = new DataTable("TAB_1");
            DataColumn dc = null;
            dc = dt.Columns.Add("代理", Type.GetType("System.String"));
            dc = dt.Columns.Add("船东", Type.GetType("System.String"));
            dc = dt.Columns.Add("船期", Type.GetType("System.String"));
            dc = dt.Columns.Add("航程", Type.GetType("System.String"));
            dc = dt.Columns.Add("箱型量", Type.GetType("System.String"));
            dc = dt.Columns.Add("ALLIN海运费", Type.GetType("System.String"));
            dc = dt.Columns.Add("人民币杂费", Type.GetType("System.String"));
            dc = dt.Columns.Add("有效期", Type.GetType("System.String"));
            dc = dt.Columns.Add("目的港免箱使", Type.GetType("System.String"));
            dc = dt.Columns.Add("备注", Type.GetType("System.String"));
            ds.Tables.Add(dt);


            // As in getXJ, details come from head2 and the header columns from head. With no
            // details a single row is added with only the first four columns filled.
            List<CRM_QUOTATION_DETAILmb> detailData = CRM_QUOTATIONDAL.GetDetailList(" LINKGID ='" + SqlText(head2.GID) + "' ");
            int iList = 2;
            if (detailData.Count == 0)
            {
                DataRow dr = ds.Tables[0].NewRow();
                dr[0] = head.SHORTNAME;
                dr[1] = head.CARRIER;
                dr[2] = head.ETD.Substring(0, 10);
                dr[3] = head.TT;
                iList++;
                ds.Tables[0].Rows.Add(dr);
            }
            else
            {
                foreach (CRM_QUOTATION_DETAILmb m in detailData)
                {
                    DataRow dr = ds.Tables[0].NewRow();
                    dr[0] = head.SHORTNAME;
                    dr[1] = head.CARRIER;
                    dr[2] = head.ETD.Substring(0, 10);
                    dr[3] = head.TT;
                    // Column 5 combines container type and count, for example "40HC*2".
                    dr[4] = m.CTN + "*" + m.CTNNUM;

                    iList++;
                    ds.Tables[0].Rows.Add(dr);
                }
            }

            //获取文件路径
            if (ds != null)
            {
                EntityDA.ExcelDA E = new EntityDA.ExcelDA();
                MemoryStream mStream = EntityDA.ExcelDA.RenderToExcel(ds.Tables[0], COLUMNHEADER.Trim());
                String outputDir = Server.MapPath("../../CRM_QUOTATION_EXCEL/output/");
                // The file name adds the time down to milliseconds, so repeated exports of one
                // quotation produce separate files: GID "Q1" at 14:05:09.123 gives
                // "Q1_140509123.xls".
                String filePath = outputDir + "\\" + head.GID + "_" + DateTime.Now.ToString("HHmmssfff") + ".xls";
                // The rendered workbook bytes are written out and the full server path is
                // returned, still with backslashes.
                FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate);
                BinaryWriter w = new BinaryWriter(fs);
                w.Write(mStream.ToArray());
                fs.Close();
                mStream.Close();
                return filePath;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 开始审核受理
        /// </summary>
        /// <returns></returns>
        public ContentResult StartAudit(string USERID, string bill)
        {
            DBResult result = new DBResult();

            // Every audit action passes this fixed workflow table name to WorkFlowDAL together
            // with the quotation GID and user.
            string TableName = "CRMInfoFaqInfo";
           
            // bill is a comma-separated list of quotation GIDs, each handled in turn.
            string[] billList = bill.Split(',');

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();

                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (string mbl in billList)
                    {
                        // The workflow call does not receive this transaction, so a rollback here
                        // undoes only the status updates.
                        Resultmb msResult = WorkFlowDAL.WorkFlowStart(TableName, mbl, USERID);

                        if (msResult.Success == true)
                        {
                            // A successful workflow start sets BLSTATUS to 2 inside the
                            // transaction.
                            DbCommand dbCommand = db.GetSqlStringCommand("update CRM_QUOTATION set BLSTATUS=2 where GID=@GID ");
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", DbType.String, mbl);
                            int count = db.ExecuteNonQuery(dbCommand, transaction);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "审核错误!";
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                }
            }

            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = null
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 重置审核
        /// </summary>
        /// <returns></returns>
        public ContentResult ResetAudit(string USERID, string bill)
        {
            DBResult result = new DBResult();

            string TableName = "CRMInfoFaqInfo";
           
            string[] billList = bill.Split(',');

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();

                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (string mbl in billList)
                    {
                        // A successful reset returns BLSTATUS to 1.
                        Resultmb msResult = WorkFlowDAL.WorkFlowReset(TableName, mbl, USERID);

                        if (msResult.Success == true)
                        {
                            DbCommand dbCommand = db.GetSqlStringCommand("update CRM_QUOTATION set BLSTATUS=1 where GID=@GID ");
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", DbType.String, mbl);
                            int count = db.ExecuteNonQuery(dbCommand, transaction);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "审核错误!";
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                }
            }

            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = null
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 审核通过
        /// </summary>
        /// <returns></returns>
        public ContentResult Audit(string USERID, string bill)
        {
            DBResult result = new DBResult();

            string TableName = "CRMInfoFaqInfo";
            string[] billList = bill.Split(',');

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();

                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (string mbl in billList)
                    {
                        // Each approval is recorded with InsertWorkFlowDo, and on success BLSTATUS
                        // becomes 3.
                        Resultmb msResult = WorkFlowDAL.InsertWorkFlowDo(TableName, mbl, USERID);

                        if (msResult.Success == true)
                        {
                            DbCommand dbCommand = db.GetSqlStringCommand("update CRM_QUOTATION set BLSTATUS=3 where GID=@GID ");
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", DbType.String, mbl);
                            int count = db.ExecuteNonQuery(dbCommand, transaction);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "审核错误!";
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                }
            }

            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = null
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }


        /// <summary>
        /// 撤回审核
        /// </summary>
        /// <returns></returns>
        public ContentResult AuditBack(string USERID, string bill)
        {
            DBResult result = new DBResult();

            string TableName = "CRMInfoFaqInfo";

            string[] billList = bill.Split(',');

            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();

                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    foreach (string mbl in billList)
                    {
                        // The withdrawal calls DeleteWorkFlowDo with an empty fourth argument, and
                        // on success BLSTATUS goes back to 1.
                        Resultmb msResult = WorkFlowDAL.DeleteWorkFlowDo(TableName, mbl, USERID, "");

                        if (msResult.Success == true)
                        {
                            DbCommand dbCommand = db.GetSqlStringCommand("update CRM_QUOTATION set BLSTATUS=1 where GID=@GID ");
                            dbCommand.Parameters.Clear();
                            db.AddInParameter(dbCommand, "@GID", DbType.String, mbl);
                            int count = db.ExecuteNonQuery(dbCommand, transaction);
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = "审核错误!";
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "审核成功";
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    result.Success = false;
                    result.Message = "审核错误，请重试或联系系统管理员";
                }
            }

            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = null
            };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// SQL字符串值转义
        /// </summary>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles each single quote so a value stays inside its quoted SQL literal: O'Neil
            // becomes O''Neil. Null stays null, which turns into empty text when concatenated into
            // the statements above.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
