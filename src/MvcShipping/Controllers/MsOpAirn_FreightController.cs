/*
 * Backs the air freight plan screen: a plan header (MsOpAirn_FreightPLANmb) with freight detail
 * rows (MsOpAirn_Freight_Detailmb) that are listed, edited, saved together, imported from Excel
 * and deleted. Reads go through MsOpAirn_FreightDAL and are paged in memory. Saves send the header
 * plus added and removed detail rows to ModelObjectRepository in one call. The upload action
 * stores the workbook on disk, reads its first sheet through the Jet OLE DB provider and hands the
 * table to the DAL importer together with a plan GID. GetRangDAStr separately builds a SQL filter
 * fragment from a user's visibility range.
 */
using CalbeRo.MvcShipping.DAL.MsOpAirnDAL;
using CalbeRo.MvcShipping.Models.MsOpAirn;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsOpAirn_FreightController : Controller
    {
        //
        // GET: /MsOpAirn_Freight/
        #region View
        public ActionResult Index()
        {
            return View();
        }
        //编辑页面
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// Builds a WHERE-clause fragment that limits rows aliased A according to VISIBLERANGE from
        /// VW_User_Authority for the 'modTruckBs' entry. A tb of "index" filters by user code, and
        /// anything else filters by organisation code. The caller appends the returned text to its
        /// own query.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string str = "";
            StringBuilder strSql = new StringBuilder();//用户权限 sql
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckBs' and USERID=@USERID and ISDELETE=0");
            // These defaults stay in force when the user has no matching authority row, so such a
            // user falls into the "4" branch.
            string Visible = "4";
            string Operate = "4";
            Database db = DatabaseFactory.CreateDatabase();//数据库查询访问权限
            DataSet ds = new DataSet();
            DbCommand cmdAuthority = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmdAuthority, "@USERID", DbType.String, userid);
            IDataReader dr = db.ExecuteReader(cmdAuthority);
            try
            {
                while (dr.Read())
                {
                    Visible = Convert.ToString(dr["VISIBLERANGE"]);
                    Operate = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first matching authority row is read.
                    break;
                }
                dr.Close();
            }
            finally
            {
                if (dr != null)
                    dr.Dispose();
            }
            if (Visible == "4")//个人
            {
                // "1=2" is never true, so a query using this fragment returns no rows.
                str = "1=2";
            }
            else if (Visible == "3")//小组
            {
                if (tb == "index")
                {
                    str = " A.UserCode='" + EscapeSql(usercode) + "'";
                }
                else
                {
                    str = " UPPER(A.OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (Visible == "2")//部门
            {
                if (tb == "index")
                {
                    RangeDA da = new RangeDA();
                    string CORPID = da.GetCORPID(userid);//公司ID
                    string DEPTNAME = da.GetDEPTNAME(userid);//部门名称
                    StringBuilder sbUserCode = new StringBuilder();//获取能查看的操作人
                    // Collects the code names of users who belong to the user's company and whose
                    // base info has the same department name; both values come from RangeDA.
                    sbUserCode.Append(" select codename from [user] where GID in (select USERID from user_company where COMPANYID=@CORPID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database db2 = DatabaseFactory.CreateDatabase();
                    DbCommand cmdUserCode = db2.GetSqlStringCommand(sbUserCode.ToString());
                    db2.AddInParameter(cmdUserCode, "@CORPID", DbType.String, CORPID);
                    db2.AddInParameter(cmdUserCode, "@DEPTNAME", DbType.String, DEPTNAME);
                    dr = db2.ExecuteReader(cmdUserCode);
                    try
                    {
                        str = "";
                        while (dr.Read())
                        {
                            if (str == "")
                            {
                                // The names are joined into one parenthesised OR list; for
                                // example, users a and b give "(A.usercode='a' or
                                // A.usercode='b')".
                                str = "(A.usercode='" + EscapeSql(Convert.ToString(dr["codename"])) + "'";
                            }
                            else
                            {
                                str = str + " or A.usercode='" + EscapeSql(Convert.ToString(dr["codename"])) + "'";
                            }
                        }
                        str += ")";
                        dr.Close();
                    }
                    finally
                    {
                        if (dr != null)
                            dr.Dispose();
                    }
                }
                else
                {
                    str = " UPPER(A.OrgCode)='" + EscapeSql(orgcode) + "'";
                }

            }
            else if (Visible == "1")//公司
            {
                // Values other than "1" to "4" match no branch and return an empty string.
                str = " UPPER(A.OrgCode)='" + EscapeSql(orgcode) + "'";
            }
            return str;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; null
        /// becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        #endregion

        #region Json
        #region 获取数据列表
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<MsOpAirn_FreightPLANmb> getList = MsOpAirn_FreightDAL.GetDataList(condition, sort);
            // Paging runs after the whole result is loaded. With start=20 and limit=10 it returns
            // items 21 to 30, while totalCount still reports the full count.
            var rows = getList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = getList.Count, list = rows.ToList() });
            return new ContentResult { Content = json };
        }
        #endregion
        #region 获取表头数据
        public ContentResult GetData(string handle, string condition)
        {
            MsOpAirn_FreightPLANmb getData = null;
            // "add" returns a new header with a fresh GID, the session show name as entry operator
            // and the current server time. Any other handle loads the first row matching
            // condition, or an empty header if none match.
            if (handle == "add")
            {
                getData = new MsOpAirn_FreightPLANmb();
                getData.GID = Guid.NewGuid().ToString();
                getData.ENTEROPERATOR = Convert.ToString(Session["SHOWNAME"]);
                getData.ENTERDATE = System.DateTime.Now.ToString();
            }
            else
            {
                string sort = "";
                List<MsOpAirn_FreightPLANmb> gethData = MsOpAirn_FreightDAL.GetDataList(condition, sort);
                if (gethData.Count > 0) getData = gethData[0];
                if (getData == null)
                {
                    getData = new MsOpAirn_FreightPLANmb();
                }
            }

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = getData
            });
            return new ContentResult { Content = json };
        }
        #endregion
        #region 获取表的数据列表
        public ContentResult GetBodyList(int start, int limit, string sort, string condition)
        {
            // Detail rows use the same load-all-then-page pattern as GetDataList, with totalCount
            // unpaged.
            var getList = MsOpAirn_FreightDAL.GetBodyList(condition, sort);
            var rows = getList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = getList.Count, list = rows.ToList() });
            return new ContentResult { Content = json };
        }
        #endregion
        #region 保存
        public ContentResult Save(string opstatus, string data, string CargoBody, string CargoDelBody)
        {
            var obj = JsonConvert.Deserialize<MsOpAirn_FreightPLANmb>(data);
            var objs = JsonConvert.Deserialize<List<MsOpAirn_Freight_Detailmb>>(CargoBody);
            var objdels = JsonConvert.Deserialize<List<MsOpAirn_Freight_Detailmb>>(CargoDelBody);
            // On "add" a new GID replaces whatever the client sent, and the reload below uses
            // obj.GID, so it finds the newly assigned key. Values other than add and edit delete
            // the header.
            if (opstatus == "add")
            {
                obj.DbOperationType = DbOperationType.INSERT;
                obj.ModelUIStatus = "I";
                obj.GID = Guid.NewGuid().ToString();
            }
            else if (opstatus == "edit")
            {
                obj.DbOperationType = DbOperationType.UPDATE;
                obj.ModelUIStatus = "E";
            }
            else
            {
                obj.DbOperationType = DbOperationType.DELETE;
            }
            //保存
            var mySave = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // The header, the changed detail rows and the removed detail rows are converted to
            // model objects and passed together, so the repository applies them in one save.
            var result = mySave.Save(obj, ModelObjectConvert<MsOpAirn_Freight_Detailmb>.ToModelObjectList(objs), ModelObjectConvert<MsOpAirn_Freight_Detailmb>.ToModelObjectList(objdels));
            var resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpAirn_FreightDAL.GetData("GID='" + EscapeSql(obj.GID) + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }
        #endregion
        #region 导入Excel
        [HttpPost]
        public ContentResult File()
        {
            var resp = new JsonResponse() { Success = false, Message = "" };
            // Exactly one posted file is required, under the form key "file". The plan GID and
            // airline come from the form fields GID and AIRLINES.
            if (Request.Files.Count != 1)
            {
                resp.Success = false;
                resp.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(resp) };
            }
            var file = Request.Files["file"];
            string PlanGid = Request.Form["GID"].ToString().Trim();
            string AirLines = Request.Form["AIRLINES"].ToString().Trim();
            #region 保存文件
            if (file == null)
            {
                resp.Success = false;
                resp.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(resp) };
            }
            //文件保存目录
            string uploadPath = Server.MapPath("../../UploadFiles/Bs");
            if (!System.IO.Directory.Exists(uploadPath))
            {
                System.IO.Directory.CreateDirectory(uploadPath);
            }
            //文件大小
            int size = file.ContentLength;
            //文件名称
            string fileName = Path.GetFileName(file.FileName);
            string fileExt = (Path.GetExtension(fileName) ?? "").ToLower();
            if (fileExt != ".xls" && fileExt != ".xlsx")
            {
                resp.Success = false;
                resp.Message = "请选择Excel文件上传";
                return new ContentResult { Content = JsonConvert.Serialize(resp) };
            }
            string usercode = CookieConfig.GetCookie_UserCode(Request);
            // Prefixing the user code and a millisecond timestamp (yyyyMMddHHmmssfff) to the
            // original name keeps uploads from different users or moments apart. A file already at
            // that path is removed first, so SaveAs always writes fresh.
            string saveVirtualPath = uploadPath + "\\" + usercode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            if (System.IO.File.Exists(saveVirtualPath))
            {
                System.IO.File.Delete(saveVirtualPath);
            }
            file.SaveAs(saveVirtualPath);
            #endregion
            #region 检查Excel是否上传成功
            // Checking existence after SaveAs confirms the file is on disk before Jet opens it.
            if (!System.IO.File.Exists(saveVirtualPath))
            {
                resp.Success = false;
                resp.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(resp) };
            }
            //检查表明
            List<string> shtnames = ExcelSheetName(saveVirtualPath);
            // ExcelSheetName returns an empty list on any open or schema error, so an unreadable
            // workbook is reported here as having no data.
            if (shtnames.Count == 0)
            {
                resp.Success = false;
                resp.Message = saveVirtualPath + " 上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(resp) };
            }
            #endregion
            try
            {
                #region 转换Excel表为数据表
                string shtname = shtnames[0];//Excel表名
                string strconn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + saveVirtualPath + ";Extended Properties=Excel 8.0;";
                // Only the first sheet name from the schema is used. Jet worksheet names end in
                // "$", so appending "A2:AA" gives a range such as [Sheet1$A2:AA], which starts at
                // the second row and spans columns A to AA. Jet treats the range's first row as
                // column headers by default.
                OleDbDataAdapter da = new OleDbDataAdapter("select * from [" + shtname + "A2:AA]", strconn);
                DataSet ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables.Count == 0)
                {
                    resp.Success = false;
                    resp.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(resp) };
                }
                DataTable dt = ds.Tables[0];
                // A table with fewer than two rows is rejected.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    resp.Success = false;
                    resp.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(resp) };
                }
                #endregion
                string Message = string.Empty;
                int Insert = 0, Update = 0; string sMsg = "";
                List<MsOpAirn_Freight_Detailmb> objs;
                // The importer reports success, an error message, inserted and updated counts, an
                // extra message appended to the success text, and the detail objects it produced.
                // Those objects are returned so the grid can show them, and their count is the
                // total processed.
                bool RtnResult = MsOpAirn_FreightDAL.ImportExcelData(Request, dt, out Message, out Insert, out Update, PlanGid, AirLines, out sMsg, out objs);
                if (!RtnResult)
                {
                    resp.Success = false;
                    resp.Message = Message;
                    return new ContentResult { Content = JsonConvert.Serialize(resp) };
                }
                else {
                    bool success = true;
                    string json = JsonConvert.Serialize(new
                    {
                        success = success,
                        message = "上传成功，共处理" + Convert.ToString(objs.Count) + "条记录,其中新增" + Convert.ToString(Insert) + "个,更新" + Convert.ToString(Update) + "个。" + sMsg,
                        data = objs.ToList()
                    });
                    return new ContentResult { Content = json };
                }
                
            }
            catch (Exception ex)
            {
                // Any failure while reading the sheet or importing becomes a failed response
                // carrying the exception message.
                resp.Success = false;
                resp.Message = "读取Excel文件出错 " + ex.Message;
                return new ContentResult { Content = JsonConvert.Serialize(resp) };

            }

        }
        #region 查询工作表名称
        /// <summary>
        /// 查询工作表名称
        /// </summary>
        /// <param name="filepath">文件地址</param>
        /// <returns></returns>
        public List<string> ExcelSheetName(string filepath)
        {
            // Opens the workbook, reads the OLE DB table schema restricted to type TABLE, and
            // collects the third column (the table name) of each schema row in order.
            List<string> name = new List<string>();
            try
            {
                string strcon2 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection objConn = new OleDbConnection(strcon2);
                objConn.Open();
                DataTable schemaTable = objConn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables,
             new object[] { null, null, null, "TABLE" });
                objConn.Close();
                foreach (DataRow row in schemaTable.Rows)
                {
                    name.Add(row[2].ToString());
                }
            }
            catch (Exception)
            {
                return new List<string>();
            }
            return name;

        }
        #endregion
        #endregion
        #region 删除
        public ContentResult Delete(string data, string USERID)
        {
            MsOpAirn_FreightPLANmb obj = JsonConvert.Deserialize<MsOpAirn_FreightPLANmb>(data);
            var myDelete = new HcUtility.Core.ModelObjectDB();
            // Detail rows are removed by plan_gid through an extra statement passed with the
            // header, so both deletions go through the same Delete call.
            var delsql = new string[] { "delete from OpAirn_Freight_Detail where plan_gid='" + EscapeSql(obj.GID) + "'" };
            DBResult dbresult = myDelete.Delete(obj, delsql);
            JsonResponse resp = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }
        #endregion
        #endregion

    }
}
