/*
 * Serves a truck cost ledger. It lists rows of tmswl_ixridexMain with driver names, adds or
 * removes fees in ch_fee in bulk, and imports an uploaded Excel workbook. Both GetDataList
 * overloads and GetData build one SELECT and send it through SetData, which turns every column
 * into a string. File saves the upload to disk, asks ExcelSheetName for the sheet names, reads the
 * first sheet through the Jet OLE DB provider and hands the table to
 * ValreRel_IxridexDAL.ImportExcelData. GetRangDAStr stands apart: it turns the current user's
 * visible-range setting into a WHERE fragment written against table alias A.
 */
using CalbeRo.Areas.TruckMng.DAL.ValreRel_Ixridex;
using CalbeRo.Areas.TruckMng.Models.ValreRelPc;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRel_IxridexMainController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Only VISIBLERANGE decides the result. "4" gives 1=2, which matches nothing. "3" gives
        /// the user's own UserCode when tb is "index", otherwise OrgCode. "2" gives an OR list of
        /// the usercodes of everyone in the same company and department when tb is "index",
        /// otherwise OrgCode. "1" gives OrgCode. Any other value returns an empty string.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string strCondition = "";
            StringBuilder sqlsRange = new StringBuilder();
            sqlsRange.Append("SELECT ");
            sqlsRange.Append(" VISIBLERANGE,OPERATERANGE ");
            sqlsRange.Append("  from VW_User_Authority ");//刷权限视图

            sqlsRange.Append("  where [NAME]='modTruckBs' and USERID=@USERID and ISDELETE=0");
            // Both start at "4", so a user with no matching authority row falls into the
            // match-nothing branch.
            string SXFW = "4", CZFW = "4";
            Database dbRange = DatabaseFactory.CreateDatabase();
            DataSet dsRange = new DataSet();
            DbCommand cmdRange = dbRange.GetSqlStringCommand(sqlsRange.ToString());
            dbRange.AddInParameter(cmdRange, "@USERID", DbType.String, userid);
            using (IDataReader dr = dbRange.ExecuteReader(cmdRange))
            {
                while (dr.Read())
                {
                    SXFW = Convert.ToString(dr["VISIBLERANGE"]);
                    CZFW = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first matching row is used, even if the view returns several.
                    break;
                }
                dr.Close();
            }
            if (SXFW == "4")
            {
                strCondition = "1=2";
            }
            else if (SXFW == "3")
            {//当前为个人时
                if (tb == "index")
                {
                    // Single quotes are doubled so the value stays inside the string literal. A
                    // null code becomes an empty literal.
                    strCondition = " A.UserCode='" + (usercode ?? "").Replace("'", "''") + "'";//操作员CODE和个人派车单录入的操作员一直
                }
                else
                {
                    // The column is uppercased in SQL but orgcode is compared as given, so only an
                    // uppercase orgcode can match.
                    strCondition = " UPPER(A.OrgCode)='" + (orgcode ?? "").Replace("'", "''") + "'";//操作员CODE和个人派车单录入的操作员一直
                }
            }
            else if (SXFW == "2")
            {
                if (tb == "index")
                {
                    CalbeRo.EntityDA.RangeDA bd = new CalbeRo.EntityDA.RangeDA();
                    string CORPID = bd.GetCORPID(userid);
                    string DEPTNAME = bd.GetDEPTNAME(userid);
                    StringBuilder sqls = new StringBuilder();
                    // Finds the codename of every user who is linked to company CORPID in
                    // user_company and who has DEPTNAME in user_baseinfo.
                    sqls.Append(" select codename from [user] where GID in (select USERID from user_company where COMPANYID=@CORPID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database db = DatabaseFactory.CreateDatabase();
                    DbCommand cmd = db.GetSqlStringCommand(sqls.ToString());
                    db.AddInParameter(cmd, "@CORPID", DbType.String, CORPID);
                    db.AddInParameter(cmd, "@DEPTNAME", DbType.String, DEPTNAME);
                    using (IDataReader drs = db.ExecuteReader(cmd))
                    {
                        strCondition = "";
                        while (drs.Read())
                        {
                            // The first code opens the parenthesis and later ones are joined with
                            // "or". Codes X1 and X2 give "(A.usercode='X1' or A.usercode='X2')"
                            // once the closing parenthesis is added below.
                            if (strCondition == "")
                            {
                                strCondition = "(A.usercode='" + Convert.ToString(drs["codename"]).Replace("'", "''") + "'";
                            }
                            else
                            {
                                strCondition = strCondition + " or A.usercode='" + Convert.ToString(drs["codename"]).Replace("'", "''") + "'";//操作员CODE和个人派车单录入的操作员一致;
                            }
                        }
                        strCondition += ")";
                        drs.Close();
                    }
                }
                else
                {
                    strCondition = " UPPER(A.OrgCode)='" + (orgcode ?? "").Replace("'", "''") + "'";//操作员CODE和个人派车单录入的操作员一致;//5-8按照产线去看，这里关系到KPI和个人产量，不可以去掉。
                }
            }
            else if (SXFW == "1")
            {
                strCondition = " UPPER(A.OrgCode)='" + (orgcode ?? "").Replace("'", "''") + "'";//5-8按照产线去看，产线应可看到全厂的运输单
            }
            return strCondition;
        }

        /// <summary>
        /// Paging is done in memory. The full filtered list is loaded, then Skip/Take picks the
        /// page, while totalCount reports the full size. For example, start=20 and limit=10 over 45
        /// rows returns rows 21–30 with totalCount 45.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<ValreRel_IxridexMain> aa = GetDataList(condition, sort);
            IEnumerable<ValreRel_IxridexMain> q = aa.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalCount = aa.Count, data = q.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// The condition is pasted as raw SQL after WHERE. The sort string goes through
        /// DatasetSort.Getsortstring, and an empty result falls back to ACCDATE then TruckNo.
        /// </summary>
        public static List<ValreRel_IxridexMain> GetDataList(string condition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT m.GID,ACCDATE,TruckNo,m.DrvCode,d.DrvName,TotalMil,FuelPrice,FuelAmount,XXF,EBF,DZXF,LTSH,LQF,LTKF,RGF,YLS ");
            strSql.Append(" ,LCJL,Amount_1,Tax,ZFJL,ZCGL,YXCB,YSSR,CLBX,CLZJ,Amount_2,CLJL,CLSJ,AQKH,Amount_3 ");
            strSql.Append(" from tmswl_ixridexMain m");
            strSql.Append(" left join tmswldriver d on d.drvcode=m.drvcode");

            if (!string.IsNullOrEmpty(condition))
            {
                // Every "~" is removed from the condition before it is appended.
                strSql.Append(" where " + condition.Replace("~", ""));
            }
            string sortstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by ACCDATE,TruckNo ");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Returns the first row in the default order. When nothing matches it returns a new empty
        /// object rather than null.
        /// </summary>
        public static ValreRel_IxridexMain GetData(string condition)
        {
            string sort = "";
            List<ValreRel_IxridexMain> t = GetDataList(condition, sort);
            if (t.Count > 0) return t[0];
            else return new ValreRel_IxridexMain();
        }

        /// <summary>
        /// Runs the text as-is with no parameters and maps each row by column name. ToString on
        /// DBNull gives an empty string, so NULLs, including DrvName when the left join finds no
        /// driver, come back as "".
        /// </summary>
        private static List<ValreRel_IxridexMain> SetData(StringBuilder strSql)
        {
            List<ValreRel_IxridexMain> lst = new List<ValreRel_IxridexMain>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRel_IxridexMain t = new ValreRel_IxridexMain();
                    t.GID = dr["GID"].ToString();
                    t.ACCDATE = dr["ACCDATE"].ToString();
                    t.TruckNo = dr["TruckNo"].ToString();
                    t.DrvCode = dr["DrvCode"].ToString();
                    t.DrvName = dr["DrvName"].ToString();
                    t.TotalMil = dr["TotalMil"].ToString();
                    t.FuelPrice = dr["FuelPrice"].ToString();
                    t.FuelAmount = dr["FuelAmount"].ToString();
                    t.XXF = dr["XXF"].ToString();
                    t.EBF = dr["EBF"].ToString();
                    t.DZXF = dr["DZXF"].ToString();
                    t.LTSH = dr["LTSH"].ToString();
                    t.LQF = dr["LQF"].ToString();
                    t.LTKF = dr["LTKF"].ToString();
                    t.RGF = dr["RGF"].ToString();
                    t.YLS = dr["YLS"].ToString();
                    t.LCJL = dr["LCJL"].ToString();
                    t.Amount_1 = dr["Amount_1"].ToString();
                    t.Tax = dr["Tax"].ToString();
                    t.ZFJL = dr["ZFJL"].ToString();
                    t.ZCGL = dr["ZCGL"].ToString();
                    t.YXCB = dr["YXCB"].ToString();
                    t.YSSR = dr["YSSR"].ToString();
                    t.CLBX = dr["CLBX"].ToString();
                    t.CLZJ = dr["CLZJ"].ToString();
                    t.Amount_2 = dr["Amount_2"].ToString();
                    t.CLJL = dr["CLJL"].ToString();
                    t.CLSJ = dr["CLSJ"].ToString();
                    t.AQKH = dr["AQKH"].ToString();
                    t.Amount_3 = dr["Amount_3"].ToString();
                    lst.Add(t);
                }
                dr.Close();
            }
            return lst;
        }

        /// <summary>
        /// GIDList is a JSON array of strings, each used as a bsno. With Type "1", each bsno gets a
        /// FEETYPE=1 fee row unless one with the same name, amount and bsno already exists. With
        /// Type "0", matching rows are deleted. Any other Type changes nothing and returns 0. The
        /// return value is the sum of what ExecuteNonQuery reports per bsno.
        /// </summary>
        public int SetFee(string GIDList, string FeeName, string Amount, string Type)
        {
            StringBuilder strSql = new StringBuilder();
            string userId = Convert.ToString(Session["USERID"]);
            List<string> t = JsonConvert.Deserialize<List<string>>(GIDList);
            int z = 0;
            if (Type == "1")
            {
                foreach (var bs in t)
                {
                    string bsno = bs;
                    // One builder is reused for every bsno, so it is cleared before each statement
                    // is built.
                    strSql.Clear();
                    // The existence check and the insert run as one batch, so a bsno listed twice,
                    // or run again with the same fee, gets only one row.
                    strSql.Append(" if ((select count(*) _count from ch_fee where FEETYPE=1 ");
                    strSql.Append(" and FEENAME=@FeeName and amount=@Amount and bsno=@BsNo)=0) ");
                    strSql.Append(" BEGIN ");
                    strSql.Append(" insert into ch_fee (gid,bsno,feetype,feename,unitprice,quantity,AMOUNT,customername,remark,enteroperator) ");
                    // Quantity is fixed at 1, so unitprice and AMOUNT both take the given Amount.
                    // The remark is the trimmed current date plus a batch-add note, and
                    // enteroperator is the session USERID.
                    strSql.Append(" VALUES(newid(),@BsNo,1,@FeeName,@Amount,1,@Amount,'normetix'"
                    + ",dbo.trimdate(getdate())+'批量添加',@UserId) ");
                    strSql.Append(" END ");
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters["@FeeName"] = FeeName;
                    parameters["@Amount"] = Amount;
                    parameters["@BsNo"] = bsno;
                    parameters["@UserId"] = userId;
                    z += DoSQL(strSql, parameters);
                }
            }
            else if (Type == "0")
            {
                foreach (var bs in t)
                {
                    string bsno = bs;
                    strSql.Clear();
                    // The delete does not filter on FEETYPE, so it removes matching rows of any
                    // fee type.
                    strSql.Append(" delete from ch_fee where FEENAME=@FeeName and amount=@Amount and bsno=@BsNo ");
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters["@FeeName"] = FeeName;
                    parameters["@Amount"] = Amount;
                    parameters["@BsNo"] = bsno;
                    z += DoSQL(strSql, parameters);
                }
            }
            return z;
        }

        /// <summary>
        /// Each call opens its own Database and command. Every parameter is bound as DbType.String,
        /// so the amount comparisons rely on SQL Server's implicit conversion.
        /// </summary>
        private static int DoSQL(StringBuilder strSql, IDictionary<string, string> parameters)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            foreach (KeyValuePair<string, string> p in parameters)
            {
                db.AddInParameter(cmd, p.Key, DbType.String, p.Value);
            }
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// The upload needs exactly one file under the form key "file" plus an ACCDATE form field.
        /// Each failure returns a JSON object with Success false and a message.
        /// </summary>
        [HttpPost]
        public ContentResult File()
        {
            JsonResponse jsonEntity = new JsonResponse()
            {
                Success = false, Message = "",
            };

            if (Request.Files.Count != 1)
            {
                jsonEntity.Success = false;
                jsonEntity.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(jsonEntity) };
            }
            #region 获取相关文件信息

            var file = Request.Files["file"];

            string ACCDATE = Request.Form["ACCDATE"].ToString().Trim();

            if (file == null)
            {
                //文件空
                jsonEntity.Success = false;
                jsonEntity.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(jsonEntity) };
            }

            //判断是否有合适的文件夹
            string folderPath = Server.MapPath("../../UploadFiles/Bs");
            if (!System.IO.Directory.Exists(folderPath))
            {
                System.IO.Directory.CreateDirectory(folderPath);
            }

            //获取文件相关信息
            int fileSize = file.ContentLength;//文件大小
            var fileName = System.IO.Path.GetFileName(file.FileName);//获取文件全名

            //生成完整的保存文件路径'
            string drivercode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);
            // The saved name is the user code from the cookie, then a 17-digit timestamp down to
            // milliseconds, then the original file name. This keeps repeated uploads of the same
            // file apart.
            string strpathName = folderPath + "\\" + drivercode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;//文件路径
            // Any file already at this exact path is removed before the new one is saved.
            if (System.IO.File.Exists(strpathName))
            {
                System.IO.File.Delete(strpathName);
            }

            file.SaveAs(strpathName);

            // If the save left no file behind, the request stops here before any Excel reading.
            if (!System.IO.File.Exists(strpathName))
            {
                jsonEntity.Success = false;
                jsonEntity.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(jsonEntity) };
            }

            // An empty list means the workbook could not be opened or has no sheets.
            // ExcelSheetName swallows its own errors.
            List<string> sheetNames = ExcelSheetName(strpathName);

            if (sheetNames.Count == 0)
            {
                jsonEntity.Success = false;
                jsonEntity.Message = strpathName + " 上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(jsonEntity) };
            }
            else
            {
                try
                {
                    // Only the first sheet in schema order is read. Jet sheet names end in "$", so
                    // the query becomes "[name$A3:AA]", which reads columns A through AA from row
                    // 3 on. With Jet's default header handling, row 3 supplies the column names.
                    string sheetName = sheetNames[0];

                    // The Jet provider with "Excel 8.0" opens the legacy .xls workbook format.
                    string strConnetion = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strpathName + ";Extended Properties=Excel 8.0;";

                    string strCmd = "select * from [" + sheetName + "A3:AA]";

                    OleDbDataAdapter adapter = new OleDbDataAdapter(strCmd, strConnetion);
                    DataSet ds = new DataSet();//用来存储从excel表格中读取到的数据
                    adapter.Fill(ds);

                    if (ds.Tables.Count == 0)
                    {
                        //ds空
                        jsonEntity.Success = false;
                        jsonEntity.Message = "上传的Excel不包含数据03";
                        return new ContentResult { Content = JsonConvert.Serialize(jsonEntity) };
                    }
                    DataTable dt = ds.Tables[0];
                    // A table with zero or one row is rejected, so at least two data rows are
                    // needed.
                    if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                    {
                        //没有数据
                        jsonEntity.Success = false;
                        jsonEntity.Message = "上传的Excel不包含数据04";
                        return new ContentResult { Content = JsonConvert.Serialize(jsonEntity) };
                    }

                    string ACCDATE1 = string.Empty;
                    int DataCount = 0, DataCountU = 0;
                    int DataCountUT = 0;
                    string physicNo = "";
                    List<ValreRel_IxridexMain> c_fee;
                    // ACCDATE is the form value. On failure the import returns false and puts its
                    // error text in ACCDATE1. On success it reports inserts in DataCount, updates
                    // in DataCountU, an extra note in physicNo and the processed records in c_fee.
                    bool tResult = ValreRel_IxridexDAL.ImportExcelData(Request, dt, out ACCDATE1, out DataCount, out DataCountU, ACCDATE, out physicNo, out c_fee);

                    if (tResult == false)
                    {
                        jsonEntity.Success = false;
                        jsonEntity.Message = ACCDATE1;
                        return new ContentResult { Content = JsonConvert.Serialize(jsonEntity) };
                    }
                    else
                    {
                        bool add = true;
                        // The success message counts all processed records, new ones and updated
                        // ones, then appends physicNo. The records themselves go back in "total".
                        string msg = JsonConvert.Serialize(new { success = add, msg = "上传成功，共处理" + Convert.ToString(c_fee.Count) + "条记录,其中新增" + Convert.ToString(DataCount) + "个,更新" + Convert.ToString(DataCountU) + "个。" + physicNo, total = c_fee.ToList() });
                        return new ContentResult { Content = msg };
                    }
                }
                catch (Exception ex)
                {
                    jsonEntity.Success = false;
                    jsonEntity.Message = "读取Excel文件出错 " + ex.Message;
                    return new ContentResult { Content = JsonConvert.Serialize(jsonEntity) };
                }
            }

            #endregion
        }

        /// <summary>
        /// 获取一个Excel文件中的Sheet名称列表
        /// </summary>
        /// <param name="filepath">文件路径</param>
        /// <returns>sheet名称列表</returns>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> sheetNames = new List<string>();

            try
            {
                string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection conn = new OleDbConnection(strConn);

                conn.Open();
                // The restriction array filters the schema on TABLE_TYPE "TABLE", which for an
                // Excel source lists worksheets and named ranges.
                DataTable schemaTable = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                conn.Close();

                foreach (DataRow dr in schemaTable.Rows)
                {
                    // Column index 2 of the Tables schema is TABLE_NAME.
                    sheetNames.Add(dr[2].ToString());
                }
            }
            catch (Exception)
            {
                // Any failure, such as a file that is not a readable .xls, gives an empty list
                // instead of throwing.
                sheetNames = new List<string>();
            }
            return sheetNames;
        }
    }
}
