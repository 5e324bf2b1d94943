/*
 * Serves the area's shared JSON and download endpoints: enum lookups, a stored-procedure report,
 * bill settlement, grid and SQL exports to Excel, and user permission checks. Most actions read
 * the current user from cookies or Session["USERID"], call a static data-access method, and wrap
 * the result in an anonymous object with a success flag. Report data goes through the private
 * GetRptJsonResult overloads, which turn a named DataTable into one dictionary per row and can
 * page it. The two Excel actions write straight to Response and end the request there, so nothing
 * after Response.End runs.
 */
using System; 
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using Newtonsoft.Json.Linq;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.DAL.MsKfJh;
using CalbeRo.Areas.TruckMng.DAL.MsKfLy;
using CalbeRo.Areas.TruckMng.DAL.MsKfWx;
using CalbeRo.Areas.TruckMng.DAL.ValreRelTyreRep;
using CalbeRo.Areas.TruckMng.DAL.ValreRelBulkPc;
using CalbeRo.Areas.TruckMng.DAL.ValreRelInsure;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.Areas.CommMng.Controllers
{
    [JsonRequestBehavior]
    public class PubSysController : Controller
    {
        /// <summary>
        /// 获取系统枚举值列表
        /// </summary>
        /// <param name="enumTypeId"></param>
        /// <returns></returns>
        public JsonResult GetEnumValueList(decimal enumTypeId)
        {
            // Passes an empty condition, so every value of the enum type is returned.
            return GetEnumValueListByCondition(enumTypeId, string.Empty);
        }


        /// <summary>
        /// 获取系统枚举值列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetEnumValueListByCondition(decimal enumTypeId,string sCondition)
        {
            List<SysEnumValue> allEnumValueList = PubSysDAL.GetEnumValueList(enumTypeId, sCondition);

            // An empty list gives success=false with no data property, so clients must check
            // success before reading data.
            if (allEnumValueList.Count == 0)
            {
                return Json(new
                {
                    success = false
                });
            }
            else
            {
                return Json(new
                {
                    success = true,
                    data = allEnumValueList.ToList()
                });
            }
        }

        /// <summary>
        /// 统一结算查询
        /// </summary>
        /// <returns></returns>
        public JsonResult RptPluInfoQryData(int start, int limit, string sql)
        {
            List<CustomDbParamter> lisDbParamter = new List<CustomDbParamter>();

            // sp_Test gets a single input, @PS_ORGCODE, set to a fixed value; the action's sql
            // argument is not part of this call.
            CustomDbParamter pOrgcode = new CustomDbParamter() { ParameterName = "@PS_ORGCODE", DbType = DbType.String, Direction = ParameterDirection.Input, Value = "001" };
            lisDbParamter.Add(pOrgcode);

            //执行存储过程
            DBDataSetResult dbResult = PubSysDAL.GetMsSqlPrcDataSet("sp_Test", lisDbParamter, "Result_Set");

            // The table name must match the one given to GetMsSqlPrcDataSet, because
            // GetRptJsonResult looks the table up by that name.
            return GetRptJsonResult(start, limit, dbResult, "Result_Set");
        }

        public ContentResult Account(string billno, string ywtype)
        {
            // A missing user id becomes "0" before settlement. The user code and name are passed
            // on exactly as read from the cookies.
            string iUserId = Convert.ToString(CookieConfig.GetCookie_UserId(Request));
            if (string.IsNullOrEmpty(iUserId)) iUserId = "0";
            string sUserCode = CookieConfig.GetCookie_UserCode(Request);
            string sRealName = CookieConfig.GetCookie_UserName(Request);
            //执行存储过程
            DBResult dbResult = PubSysDAL.Account(billno, ywtype, iUserId, sUserCode, sRealName);

            //打单
            if (ywtype == "0")
            {
                // After settlement, Data is replaced with the bill's head record, and ywtype picks
                // which DAL reads it: "0" and "2" both use MsKfJhDAL, and "1" and "3" both use
                // MsKfLyDAL. These lookups take the user from Session["USERID"], not the cookie id
                // passed to Account.
                dbResult.Data = MsKfJhDAL.GetHeadDataByBillNo(billno, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }
            else if (ywtype == "1")
            {
                dbResult.Data = MsKfLyDAL.GetHeadDataByBillNo(billno, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }
            else if (ywtype == "2")
            {
                dbResult.Data = MsKfJhDAL.GetHeadDataByBillNo(billno, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }
            else if (ywtype == "3")
            {
                dbResult.Data = MsKfLyDAL.GetHeadDataByBillNo(billno, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }
            else if (ywtype == "4")
            {
                dbResult.Data = ValreRelTyreRepDAL.GetHeadDataByBillNo(billno, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }
            else if (ywtype == "5")
            {
                dbResult.Data = MsKfWxDAL.GetHeadDataByBillNo(billno, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }
            else if (ywtype == "0115")
            {
                dbResult.Data = ValreRelBulkPcDAL.GetHeadDataByBillNo(billno, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }
            else if (ywtype == "0116")
            {
                dbResult.Data = ValreRelInsureDAL.GetHeadDataByBillNo(billno, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }
            else if (ywtype == "0117")
            {
                // This branch passes a BillNo condition string instead of the bill number. A null
                // bill number becomes empty and single quotes are doubled, so O'K becomes
                // BillNo='O''K'.
                dbResult.Data = ValreRelDjDAL.GetData("BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            }

            // Any ywtype not listed keeps the Data that PubSysDAL.Account returned. The result is
            // serialized with the project's JsonConvert and sent as raw content rather than
            // through Json().
            string result = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(dbResult);
            return new ContentResult { Content = result };
        }
        public ActionResult ExportGrid()
        {
            ValidateRequest = false;
            if (Request["ExportContent"] != "")
            {
                string vAction = "export.xls";
                string vExportContent = Request["ExportContent"];
                string vContent = "";
                // ExportContent is read as Base64 of UTF-8 text. The decoded bytes pass through a
                // MemoryStream and come back as the string that becomes the file body.
                byte[] bytes = Convert.FromBase64String(vExportContent);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                ms.Write(bytes, 0, bytes.Length);
                ms.Flush();
                vContent = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                // The file name defaults to export.xls. A supplied ExportFile is URL-encoded from
                // its bytes in the request's content encoding, so non-ASCII names survive the
                // Content-Disposition header.
                if (Request["ExportFile"] != "")
                {
                    vAction = Request["ExportFile"];
                    vAction = System.Web.HttpUtility.UrlEncode(Request.ContentEncoding.GetBytes(vAction));
                }
                Response.Write("&amp;lt;script&amp;gt;document.close();&amp;lt;/script&amp;gt;");
                Response.Clear();
                // Buffer=true holds the whole body until Response.End sends it.
                Response.Buffer = true;
                // The decoded text is written unchanged under an Excel MIME type, so Excel opens
                // whatever markup or text the client sent as a sheet.
                Response.ContentType = "application/vnd.ms-excel";
                Response.AddHeader("Content-Disposition", "attachment;filename=\"" + vAction + "\"");
                Response.Charset = "";
                System.IO.StringWriter StringWriter = new System.IO.StringWriter();
                System.Web.UI.HtmlTextWriter HtmlTextWriter = new System.Web.UI.HtmlTextWriter(StringWriter);
                HtmlTextWriter.WriteLine(vContent);
                Response.Write(StringWriter.ToString());
                // Response.End stops the request here, so the view below is returned only when
                // ExportContent is posted as an empty string.
                Response.End();
            }
            return View();
        }

        /// <summary>
        /// 检查用户权限集，rangeValues为多个权限使用“;”连接，返回值为权限与权限标识，当权限标志=true则用户有权限。
        /// </summary>
        /// <returns></returns>
        public JsonResult GetUserRightRange(string rangeValues)
        {
            // Null is treated as empty, which Split turns into one empty right name rather than no
            // entries.
            if (rangeValues == null) rangeValues = string.Empty;
            string[] rights = rangeValues.Split(';');

            string userCode = Convert.ToString(Session["USERID"]);
            List<UserRightRange> lis = new List<UserRightRange>();

            RangeDA rDA = new RangeDA();
            foreach (var right in rights)
            {
                UserRightRange useRightRange = new UserRightRange();
                useRightRange.RightName = right;
                // Each right is looked up for the session user. An empty range denies the right,
                // any other range except "4" grants it, and "4" sets neither branch, so HasRight
                // keeps the value UserRightRange starts with.
                string range = rDA.GetOPERATERANGE(userCode, right);
                if (string.IsNullOrEmpty(range))
                {
                    useRightRange.HasRight = false;
                }
                else if (range != "4")
                {
                    useRightRange.HasRight = true;
                }

                lis.Add(useRightRange);
            }

            if (lis.Count == 0)
            {
                return Json(new
                {
                    success = false
                });
            }
            else
            {
                return Json(new
                {
                    success = true,
                    data = lis.ToList()
                });
            }
        }

        public void setExcelReport(string Name, string strSql)
        {
            // An empty SQL string writes nothing and returns normally.
            if (strSql != "")
            {
                T_ALL_DA DA = new T_ALL_DA();
                DataSet DS = DA.GetAllSQL(strSql);
                if (DS != null)
                {
                    ExcelDA EX = new ExcelDA();
                    // Only the first table of the result is exported. Name is passed to the
                    // renderer and also used for the download file name.
                    MemoryStream Result = ExcelDA.RenderToExcel(DS.Tables[0],Name);
                    Response.Clear();
                    Response.ContentType = "application/vnd.ms-excel";
                    // The name is URL-encoded and given an .xls extension, so "Report A" becomes
                    // Report+A.xls.
                    Response.AddHeader("Content-Disposition", "attachment;filename=\"" + HttpUtility.UrlEncode(Name) + ".xls\"");
                    Response.BinaryWrite(Result.ToArray());
                    Response.End();
                    
                }
            }
        }
        #region Private Method
        //获取报表Json结果
        private JsonResult GetRptJsonResult(int start, int limit, DBDataSetResult dbRptResult, string tableName)
        {
            // This overload pages with start and limit. The two-argument overload below returns
            // every row instead.
            return GetRptJsonResult(start, limit, dbRptResult, tableName, true);
        }

        private JsonResult GetRptJsonResult(DBDataSetResult dbRptResult, string tableName)
        {
            return GetRptJsonResult(0, 0, dbRptResult, tableName, false);
        }

        //是否需要分页，true(分页)
        private JsonResult GetRptJsonResult(int start, int limit, DBDataSetResult dbRptResult, string tableName, bool page)
        {
            List<Dictionary<string, object>> listRtnData = null;

            // On success, total is always the full row count, while records holds only the
            // requested page. For example, 35 rows with start=20 and limit=10 give rows 20 to 29
            // and total 35.
            if (dbRptResult.Success)
            {
                DataTable history = dbRptResult.DataSet.Tables[tableName];
                listRtnData = CalbeRo.TruckMng.Helper.JsonHelper.ToJson(history);

                IEnumerable<Dictionary<string, object>> enumData;
                // For pagination
                if (page)
                {
                    // Skip and Take stop at the end of the list, so a start past the last row
                    // gives an empty page rather than an error.
                    enumData = listRtnData.Skip(start).Take(limit);
                } else
                {
                    enumData = listRtnData.AsEnumerable<Dictionary<string, object>>();
                }

                return Json(new
                {
                    success = dbRptResult.Success,
                    message = dbRptResult.Message,
                    total = listRtnData.Count,
                    records = enumData.ToArray()
                });
            }
            else
            {
                // A failure returns the same shape with total 0 and an empty records array, so
                // clients can bind the result without a null check. Message carries the DAL's
                // text.
                listRtnData = new List<Dictionary<string, object>>();
                return Json(new
                {
                    success = dbRptResult.Success,
                    message = dbRptResult.Message,
                    total = listRtnData.Count,
                    records = listRtnData.ToArray()
                });
            }
        
        }
        #endregion
    }
}
