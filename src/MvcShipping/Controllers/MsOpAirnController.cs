/*
 * Serves the JSON endpoints behind the air shipment pages: list queries, single-record loads, and
 * saves and deletes for shipment, bill and apply records. Every data action reads the user and
 * company from Session, calls the DAL classes or a model repository, and returns a serialized
 * success/message/data object as raw content. Save links shipment records to each other and to
 * receipt rows. A record whose BLTYPE is "国内主单" pushes its MBLNO to matching "国内分单" rows and moves
 * the receipt named by MASTERNO between the '入库' and '取用' states. SqlStr is applied to every value
 * spliced into hand-built SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using Microsoft.Practices.EnterpriseLibrary.Data;

using HcUtility.Core;
using HcUtility.Comm;



using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.MsOpAirnDAL;
using CalbeRo.MvcShipping.Models.MsOpAirn;
using CalbeRo.MvcShipping.Models.MsOpAireBill;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.MvcShipping.DAL.MsOpApplyDAL;
using CalbeRo.MvcShipping.Models.MsOpApply;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;


namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsOpAirnController : System.Web.Mvc.Controller
    {
        /// <summary>
        /// None of the view actions passes a model to its view.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult FeeEdit()
        {
            return View();
        }

        public ActionResult FenList()
        {
            return View();
        }

        public ActionResult SeaeFeeView()
        {
            return View();
        }

        public ActionResult FeeAmendEdit()
        {
            return View();
        }

        public ActionResult ReceiptEdit()
        {
            return View();
        }

        public ActionResult BillEdit()
        {
            return View();
        }

        public ActionResult FenEdit()
        {
            return View();
        }

        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }

        public ActionResult HistryFeeIndex()
        {
            return View();
        }

        public ActionResult HistryBillIndex()
        {
            return View();
        }

        public ActionResult FenBillList()
        {
            return View();
        }

        public ActionResult PiLiangFenFee()
        {
            return View();
        }

        public ActionResult PiLiangOpBill()
        {
            return View();
        }

        public ActionResult EditView()
        {
            return View();
        }

        /// <summary>
        /// Loads the full filtered list for the session user and company, then pages it in memory.
        /// Total is the full count, while data holds only the slice: with 45 rows, start=20 and
        /// limit=10 return rows 21 to 30, with total 45.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string load)
        {
            List<MsOpAirn> list = MsOpAirnDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, load);
            var entities = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = entities.ToList() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// Returns the DAL's string result for the same filter inputs as GetDataList, without the
        /// load flag and without paging.
        /// </summary>
        public ContentResult GetDataListStr(string sort, string condition)
        {
            string str = MsOpAirnDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", str = str });
            return new ContentResult { Content = result };
        }


        /// <summary>
        /// Uses the same in-memory paging as GetDataList, over the DAL's GetFenList query.
        /// </summary>
        public ContentResult GetFenList(int start, int limit, string sort, string condition)
        {
            List<MsOpAirn> list = MsOpAirnDAL.GetFenList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var entities = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = entities.ToList() });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 取对应的附件表
        /// </summary>
        /// <param name="sort">排序字段</param>
        /// <param name="condition">查询条件</param>
        public ContentResult GetFreightList(int start, int limit, string sort, string condition)
        {
            // Unlike the other shipment list actions, no session values are passed here; the only
            // filters are condition and sort.
            List<MsOpAirn_Freight_Detailmb> list = MsOpAirn_FreightDAL.GetBodyList(condition, sort);
            var entities = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = entities.ToList() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// For "edit" the record is looked up by condition. Any other handle, or an edit whose
        /// lookup finds nothing, yields a fresh default record instead, so the client always
        /// receives data.
        /// </summary>
        public ContentResult GetData(string handle, string condition,string BLTYPE)
        {
            MsOpAirn entity = null;
            if (handle == "edit")
            {
                entity = MsOpAirnDAL.GetData(condition);
            }
            //如果为空，增加时
            if (entity == null)
            {
                // Defaults for a new record: the current user's display name fills the operator,
                // input and service fields, and every P- and C-prefixed freight amount string
                // starts at "0".
                entity = new MsOpAirn();
                entity.OP = Convert.ToString(Session["SHOWNAME"]);
                entity.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                entity.CUSTSERVICE = Convert.ToString(Session["SHOWNAME"]);
                entity.PFREIGHT = "0";
                entity.PVALUEFEE = "0";
                entity.PCARRIEROT = "0";
                entity.POTFREIGHT = "0";
                entity.PTOTAL = "0";

                entity.CFREIGHT = "0";
                entity.CVALUEFEE = "0";
                entity.CCARRIEROT = "0";
                entity.COTFREIGHT = "0";
                entity.CTOTAL = "0";
            }
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = entity });
            return new ContentResult { Content = result };
        }

        public ContentResult Save(string opstatus, string data, string data2, string data3, string CargoBody, string CargoDelBody)
        {
            string result = "";
            // Merges three JSON objects into one by text: each closing brace of data becomes a
            // comma, data2 loses both braces, and data3 loses its opening brace. For {"a":1},
            // {"b":2} and {"c":3} the result is {"a":1,"b":2,"c":3}. Every brace is replaced, so
            // each part must be a flat object with no nested objects and no braces inside string
            // values.
            string data1 = data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", "");
            MsOpAirn entity = JsonConvert.Deserialize<MsOpAirn>(data1);
            List<MsOpAirn_Cargomb> entiycargo = JsonConvert.Deserialize<List<MsOpAirn_Cargomb>>(CargoBody);
            List<MsOpAirn_Cargomb> entityCargoDel = JsonConvert.Deserialize<List<MsOpAirn_Cargomb>>(CargoDelBody);

            // A new "国内分单" record receives its HBLNO from bill number setting "0201"; other types
            // keep the HBLNO sent by the client.
            if (entity.BLTYPE == "国内分单" && opstatus == "add")
            {
                entity.HBLNO = PubSysDAL.GetBillNo("0201");
            }
            
            bool boolflag = true;
            string pstr = "";
            bool billnoflag = false;
            bool bsnoflag = false;
            // An empty or missing CORPID falls back to the session company.
            if (entity.CORPID == "" || entity.CORPID == null)
            {
                entity.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            // For "国内主单" records, any existing row of that type in the session company with the
            // same MBLNO blocks the save. boolflag and pstr carry that outcome to the response
            // built below.
            if (entity.MBLNO != "" && entity.MBLNO != null && entity.BLTYPE == "国内主单")
            {
                int count = MsOpAirnDAL.GetRdCount(" MBLNO='" + SqlStr(entity.MBLNO) + "' and CORPID='" + SqlStr(Convert.ToString(Session["COMPANYID"])) + "' and BLTYPE='国内主单'");
                if (count != 0)
                {
                    boolflag = false;
                    pstr = "主单号";
                }
            }
            //取得是修改是需要操作的类型
            if (opstatus == "add")
            {
                // New records stamp the input user and business date and start with BSSTATUS and
                // FEESTATUS false. ModelUIStatus is "I" for add and "E" for edit.
                entity.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                entity.BSDATE = DateTime.Now;
                entity.BSSTATUS = false;
                entity.FEESTATUS = false;
                entity.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                entity.ModelUIStatus = "I";
            }
            else if (opstatus == "edit")
            {
                entity.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                entity.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit" marks the record for deletion.
                entity.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            // Date fields arrive as strings; empty ones become null so they are stored as no value
            // rather than as empty text.
            if (entity.ETA == "") entity.ETA = null;
            if (entity.ETD == "") entity.ETD = null;
            if (entity.STLDATE == "") entity.STLDATE = null;
            if (entity.INSPECTIONDATE == "") entity.INSPECTIONDATE = null;
            if (entity.CUSTOMDATE == "") entity.CUSTOMDATE = null;
            entity.PORTLOAD = MsBaseInfoDAL.DelPortCn(entity.PORTLOAD);
            entity.PORTDISCHARGE = MsBaseInfoDAL.DelPortCn(entity.PORTDISCHARGE);
            // BSNO is captured before the save so the stored record can be read back by it for the
            // response.
            string opbsno = entity.BSNO;
            // On edits of a "国内主单" with a MASTERNO, the receipt still linked in the database,
            // found through the stored Masterno for this BSNO, is set back to '入库'. This must run
            // before the save: once the save completes, the stored Masterno is the new one, and
            // the previous receipt could no longer be found.
            if (entity.BLTYPE == "国内主单" && entity.MASTERNO != "" && opstatus != "add")
            {
                string sql = " update op_airn_RECEIPT set RSTATUS='入库',OP='" + SqlStr(Convert.ToString(Session["SHOWNAME"])) + "',OPDATE=getdate() where GID=(select Masterno from OP_AIRN where BSNO='" + SqlStr(entity.BSNO) + "') ";
                MsOpAirnDAL.ExecSql(sql);
            }
            if (boolflag)
            {
                ModelObjectRepository myDB = new ModelObjectRepository();
                // Saves the header, the cargo rows from CargoBody to add or update, and the cargo
                // rows from CargoDelBody to remove, all in one repository call.
                DBResult dbResult = myDB.Save(entity, ModelObjectConvert<MsOpAirn_Cargomb>.ToModelObjectList(entiycargo), ModelObjectConvert<MsOpAirn_Cargomb>.ToModelObjectList(entityCargoDel));
                if (dbResult.Success)
                {
                    if (entity.BLTYPE == "国内主单")
                    {
                        // After a successful "国内主单" save, the master bill number is copied to
                        // every "国内分单" row sharing its HBLNO. The receipt named by MASTERNO is
                        // then marked '取用' under the current user.
                        string sql = " update Op_Airn set MBLNO='" + SqlStr(entity.MBLNO) + "' where HBLNO='" + SqlStr(entity.HBLNO) + "' and BLTYPE='国内分单' ";
                        MsOpAirnDAL.ExecSql(sql);
                        if (entity.MASTERNO != "")
                        {
                            sql = " update op_airn_RECEIPT set RSTATUS='取用',OP='" + SqlStr(Convert.ToString(Session["SHOWNAME"])) + "',OPDATE=getdate() where GID='" + SqlStr(entity.MASTERNO) + "' ";
                            MsOpAirnDAL.ExecSql(sql);
                        }
                    }
                }
                else
                {
                    // When the save fails, MsSysBillNoSetDAL.DeleteBsNo is called with the
                    // record's CUSTNO.
                    MsSysBillNoSetDAL.DeleteBsNo(entity.CUSTNO, "");
                }
                //返回结果交给前台处理
                JsonResponse info = new JsonResponse
                {
                    Success = dbResult.Success,
                    Message = dbResult.Message,
                    Data = MsOpAirnDAL.GetData("BSNO='" + SqlStr(opbsno) + "'")
                };
                return new ContentResult { Content = JsonConvert.Serialize(info) };
            }
            else
            {
                // In the duplicate case the response is a failure whose message starts with the
                // field label held in pstr, and it carries no data.
                if (bsnoflag) MsSysBillNoSetDAL.DeleteBsNo(entity.CUSTNO, "");
                //返回结果交给前台处理
                JsonResponse info = new JsonResponse
                {
                    Success = false,
                    Message = pstr + "重复,不允许保存！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(info) };
            }
        }

        public ContentResult Delete(string data)
        {
            MsOpAirn entity = JsonConvert.Deserialize<MsOpAirn>(data);
            // A shipment with any fee rows cannot be deleted; the client gets a failure message
            // and nothing is changed.
            bool isfee = MsOpAirnDAL.GetFeeCount(entity.BSNO);
            if (isfee)
            {
                JsonResponse info = new JsonResponse
                {
                    Success = false,
                    Message = "此票业务存在费用，请先删除费用才能删除此票业务！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(info) };
            }
            else
            {
                string opbsno = entity.BSNO;
                ModelObjectDB myDB = new ModelObjectDB();
                DBResult dbResult = new DBResult();

                // Deleting a "国内主单" also runs two statements through the same Delete call. Its
                // receipt returns to '入库', and every "国内分单" row carrying its MBLNO gets an empty
                // MBLNO, which lets those house records be deleted afterwards.
                if (entity.BLTYPE == "国内主单")
                {
                    dbResult = myDB.Delete(entity, new string[] { "update op_airn_RECEIPT set RSTATUS='入库',OP='" + SqlStr(Convert.ToString(Session["SHOWNAME"])) + "',OPDATE=getdate() where GID=(select Masterno from OP_AIRN where BSNO='" + SqlStr(entity.BSNO) + "')", "update OP_AIRN set MBLNO='' where BLTYPE='国内分单' and MBLNO='" + SqlStr(entity.MBLNO) + "'" });
                }
                // A "国内分单" that still holds a master number (non-empty MBLNO) is refused until its
                // master is deleted, since that deletion clears the link.
                if (entity.BLTYPE == "国内分单")
                {
                    if (entity.MBLNO != "")
                    {
                        dbResult.Success = false;
                        dbResult.Message = "已经生成主单，请先删除其主单";
                    }
                    else
                    {
                        dbResult = myDB.Delete(entity);
                    }

                }
                // DeleteBsNo with the record's CUSTNO is called only after a successful delete.
                if (dbResult.Success)
                {
                    MsSysBillNoSetDAL.DeleteBsNo(entity.CUSTNO, "");
                }

                //返回结果交给前台处理
                JsonResponse info = new JsonResponse
                {
                    Success = dbResult.Success,
                    Message = dbResult.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(info) };
            }
        }

        /// <summary>
        /// Pages in memory like GetDataList, but the bill query takes no session filter.
        /// </summary>
        public ContentResult GetBillList(int start, int limit, string sort, string condition)
        {
            List<MsOpAireBill> list = MsOpAirnDAL.GetBillList(condition, sort);
            var entities = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = entities.ToList() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// Follows the same pattern as GetData: "edit" loads by condition, and any other handle or
        /// an empty lookup returns a new bill with the current user as INPUTBY.
        /// </summary>
        public ContentResult GetBillData(string handle, string condition)
        {
            MsOpAireBill entity = null;
            if (handle == "edit")
            {
                entity = MsOpAirnDAL.GetBillData(condition);
            }
            //如果为空，增加时
            if (entity == null)
            {
                entity = new MsOpAireBill();
                entity.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            }
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = entity });
            return new ContentResult { Content = result };
        }

        public ContentResult BillSave(string opstatus, string data, string body)
        {
            MsOpAireBill entity = JsonConvert.Deserialize<MsOpAireBill>(data);
            //取得是修改是需要操作的类型
            if (opstatus == "add")
            {
                entity.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                // New bills get a fresh GUID as AS_ID, which is the key used below to read the
                // saved bill back for the response.
                entity.AS_ID = Guid.NewGuid().ToString();
                entity.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                entity.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                entity.ModelUIStatus = "E";
            }
            else
            {
                entity.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            
            // Empty date strings become null, as in Save.
            if (entity.ETA == "") entity.ETA = null;
            if (entity.ETD == "") entity.ETD = null;
            if (entity.ISSUEDATE == "") entity.ISSUEDATE = null;
            ModelObjectDB myDB = new ModelObjectDB();
            string opguid = entity.AS_ID;
            DBResult dbResult = myDB.Save(entity, "");
            JsonResponse info = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = MsOpAirnDAL.GetBillData("AS_ID='" + SqlStr(opguid) + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(info) };
        }

        public ContentResult BillDelete(string data)
        {
            MsOpAireBill entity = JsonConvert.Deserialize<MsOpAireBill>(data);
            ModelObjectDB myDB = new ModelObjectDB();
            string opguid = entity.AS_ID;
            DBResult dbResult = myDB.Delete(entity);
            JsonResponse info = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(info) };
        }

        public ContentResult SaveBG(string data, string data2)
        {
            string result = "";
            // Joins two flat JSON objects the same way Save joins three: {"a":1} and {"b":2}
            // become {"a":1,"b":2}.
            string data1 = data.Replace("}", ",") + data2.Replace("{", "");
            MsOpAirn bldata = JsonConvert.Deserialize<MsOpAirn>(data1);

            // Builds a new apply record from the posted shipment. MASTERNO holds the shipment's
            // BSNO as the link back, BSTYPE is fixed at "3", and the customer, cargo, route,
            // customs and inspection fields are copied across.
            MsOpApply entity = new MsOpApply();
            //custNo;
            bool bGetCodeRule = MsBaseInfoDAL.GetRuleUse("委托编号", "4");

            // When the "委托编号" rule is enabled for "4", CUSTNO is generated by
            // MsOpApplyDAL.getCodeRule from the entity's date values and the session user and
            // company.
            if (bGetCodeRule)
            {
                entity.CUSTNO = MsOpApplyDAL.getCodeRule("委托编号", "CUSTNO",
                    entity.BSDATE.ToString().Trim(),
                    entity.ACCDATE.ToString().Trim(),
                   Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }
            if (entity.CORPID == "" || entity.CORPID == null)
            {
                entity.CORPID = Convert.ToString(Session["COMPANYID"]);
            }

            entity.MASTERNO = bldata.BSNO;
            entity.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            entity.BSDATE = DateTime.Now;
            entity.DbOperationType = HcUtility.Comm.DbOperationType.Add;

            entity.CUSTOMERNAME = bldata.CUSTOMERNAME;
            entity.MBLNO = bldata.MBLNO;
            entity.VESSEL = bldata.VESSEL;
            entity.BSSOURCE = bldata.BSSOURCE;
            entity.BSSOURCEDETAIL = bldata.BSSOURCEDETAIL;
            entity.ETD = bldata.ETD;
            entity.ETA = bldata.ETA;
            entity.PKGS = bldata.PKGS;
            entity.KGS = bldata.KGS;
            entity.CBM = bldata.CBM;
            entity.PORTLOAD = bldata.PORTLOAD;
            entity.PORTDISCHARGE = bldata.PORTDISCHARGE;
            entity.SALE = bldata.SALE;
            entity.SALEDEPT = bldata.SALEDEPT;
            entity.BSTYPE = "3";
            entity.CUSTOMNO = bldata.CUSTOMNO;
            entity.CUSTOMDATE = bldata.CUSTOMDATE;
            entity.INSPECTIONNO = bldata.INSPECTIONNO;
            entity.INSPECTIONDATE = bldata.INSPECTIONDATE;
            entity.ENTERP = bldata.ENTERP;
            entity.ENTERPID = bldata.ENTERPID;

            ModelObjectDB myDB = new ModelObjectDB();
            //DBResult 返回操作结果
            DBResult dbResult = myDB.Save(entity, "");
            
            // The save result is kept, but its message is replaced with a fixed success or failure
            // text.
            if (dbResult.Success)
            {
                dbResult.Success = true;
                dbResult.Message = "生成成功";
            }
            else
            {
                dbResult.Success = false;
                dbResult.Message = "生成过程发生错误";
            }

            //返回结果交给前台处理
            JsonResponse info = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };

            return new ContentResult { Content = JsonConvert.Serialize(info) };
        }
        /// <summary>
        /// 取对应的附件表
        /// </summary>
        /// <param name="condition">查询条件</param>
        public ContentResult GetCargoList(string condition)
        {
            // Returns the whole cargo list without paging, so total equals the number of rows
            // returned.
            List<MsOpAirn_Cargomb> list = MsOpAirnDAL.GetCargoList(condition);

            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal; "a'b"
        /// becomes "a''b", and null stays null.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
