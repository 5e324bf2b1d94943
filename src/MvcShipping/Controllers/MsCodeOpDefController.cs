/*
 * Backs the screens that maintain default-value definitions for operation fields, mostly scoped to
 * the company id held in session. The list and single-record queries read through MsCodeOpDefDAL
 * with the same condition filter, and the field list is loaded per operation table. Save turns one
 * JSON record into an insert, update or delete and copies the typed default value into DEFVALUE.
 * It then writes the record through ModelObjectDB and reads the row back by GID, so the client
 * gets the stored state. Delete removes a batch through the DAL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.MsCodeOpDef;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.MsCodeOpDef;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsCodeDuiTemplate;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCodeOpDefController : Controller
    {
        public ActionResult Index()
        {
            
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort,string condition)
        {
            // Session values are read with Convert.ToString, which turns a missing key into an
            // empty string instead of throwing. All matching rows are returned in one response.
            List<CodeOpDef> list = MsCodeOpDefDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), null);
            string respose = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = list.ToList() });
            return new ContentResult { Content = respose };
        }

        public ContentResult GetData(string handle, string condition)
        {
            CodeOpDef codeOpDef=null;
            // Only the edit handle reads from the database. Any other handle, or an edit whose
            // condition matches nothing, falls through to a blank CodeOpDef, so the form always
            // receives an object. When several rows match, the first one is used.
            if (handle == "edit")
            {
                List<CodeOpDef> list = MsCodeOpDefDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), null);
                if (list.Count > 0)
                    codeOpDef = list[0];
            }
            if (codeOpDef==null)
            {
                codeOpDef = new CodeOpDef();
            }
            string respose = JsonConvert.Serialize(new { success = true, message = "查询成功", data = codeOpDef });
            return new ContentResult { Content = respose };
        }
        public ContentResult GetFieldList(string optable)
        {
            
            // The field list depends only on optable, not on the session company.
            List<CodeDuiFeeName> list = MsCodeOpDefDAL.GetFieldList(optable);
            string respose = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = list.ToList() });
            return new ContentResult { Content = respose };
        }


        public ContentResult Save(string opstatus, string data)
        {
            CodeOpDef codeOpDef = JsonConvert.Deserialize<CodeOpDef>(data);
           
            // opstatus decides the operation. add also stamps CORPID from session, and edit marks
            // the model with UI status E. Any other value, including null, becomes a delete.
            if (opstatus == "add")
            {
                codeOpDef.DbOperationType = DbOperationType.Insert;
                codeOpDef.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            else if (opstatus == "edit")
            {
                codeOpDef.DbOperationType = DbOperationType.Update;
                codeOpDef.ModelUIStatus = "E";
            }
            else
            {
                codeOpDef.DbOperationType = DbOperationType.Delete;
            }
            
                    // The GID is captured before saving and used afterwards to reload the row that
                    // was written.
                    string fieldName = codeOpDef.GID;
                    // The form posts the default in a separate property for each type. DEFVALUE is
                    // overwritten for STR, DATE and BOOL, while other field types keep whatever
                    // DEFVALUE arrived in the JSON.
                    if (codeOpDef.FIELDTYPE == "STR")
                        codeOpDef.DEFVALUE = codeOpDef.DEFVALUESTR;
                    if (codeOpDef.FIELDTYPE == "DATE")
                        codeOpDef.DEFVALUE = codeOpDef.DEFVALUESTRDATE;

                    if (codeOpDef.FIELDTYPE == "BOOL")
                        codeOpDef.DEFVALUE = codeOpDef.DEFVALUESTRBOOL;
                
                HcUtility.Core.ModelObjectDB dbContext = new HcUtility.Core.ModelObjectDB();
                DBResult result = dbContext.Save(codeOpDef, "");
                // The reload condition doubles single quotes so the GID stays one SQL string
                // literal; for example, a'b becomes GID='a''b'. A null GID is treated as empty.
                JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsCodeOpDefDAL.GetData("GID='" + (fieldName ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"])) };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            
        }

       
        public ContentResult Delete(string data)
        {
            // data must be a JSON array. The whole list goes to DeleteDetail in one call, and only
            // its status and message are returned.
            List<CodeOpDef> list = JsonConvert.Deserialize<List<CodeOpDef>>(data);
            DBResult result = MsCodeOpDefDAL.DeleteDetail(list);

            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
    }
}
