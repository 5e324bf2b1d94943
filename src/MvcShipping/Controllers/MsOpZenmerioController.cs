/*
 * Serves the pages and JSON endpoints for MsOpZenmerio business records and their
 * MsOpZenmerioDetail rows. The list endpoints pass a checked filter and the session user and
 * company to MsOpZenmerioDAL, page the full result in memory and wrap it in a JsonResponse. Save
 * merges three JSON form fragments into one record and assigns or checks the customer, master,
 * house and order numbers. It then normalizes blank dates and null text and writes the header
 * before the detail rows. Delete refuses records that have fees or come from online booking, and
 * it releases the bill number after the row is gone. The remaining endpoints build container
 * summaries with dynamic SQL run through a stored procedure, import uploaded EDI files, or
 * generate EDI files for FTP upload or download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.IO;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpZenmerio;
using HcUtility.Core;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Comm.Cookie;
using HcUtility.Comm;
using System.Data.OleDb;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.DAL.MsCodeFtpSet;
using CalbeRo.MvcShipping.Models.FtpSet;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// The controller keeps no fields of its own. Every action reads identity from Session keys
    /// such as USERID, SHOWNAME and COMPANYID, so any state shared between calls lives in the
    /// session and the database.
    /// </summary>
    [JsonRequestBehavior]
    public class MsOpZenmerioController : Controller
    {

        /// <summary>
        /// Each parameterless view action here renders the view named after the action and passes
        /// no model; no data is loaded at this point.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult HistryFeeIndex()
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
        public ActionResult ZenmerioFeeView()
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
        //////////////WMSIN//////////
        public ActionResult WMSIN()
        {
            return View();
        }

        public ActionResult WMSINEdit()
        {
            return View();
        }
        //////////////WMSOUT////////////
        public ActionResult WMSOUT()
        {
            return View();
        }

        public ActionResult WMSOUTEdit()
        {
            return View();
        }
        ///////////////批量修改/////////////
        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }
        public ActionResult EditView()
        {
            return View();
        }

        public ActionResult SaleIndex()
        {
            return View();
        }

        public ActionResult SaleEdit()
        {
            return View();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, for example
        /// O'Neil becomes O''Neil; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 常规索引显示
        /// <summary>
        /// The DAL returns every matching row, and paging is done here with Skip/Take while
        /// cl.Count reports the full total. For example, 35 rows with start=20 and limit=10 return
        /// rows 21 to 30 with a count of 35. A start past the end gives an empty page, but the
        /// count is still the full total.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<MsOpZenmerio> cl = MsOpZenmerioDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<MsOpZenmerio> cl2 = cl.Skip<MsOpZenmerio>(start).Take<MsOpZenmerio>(limit);

            string result = JsonConvert.Serialize(new JsonResponse<bool, string, int, List<MsOpZenmerio>>(true, "查询成功", cl.Count, cl2.ToList()));

            return new ContentResult { Content = result };
        }
        #endregion 常规索引显示

        #region 销售跟踪索引显示
        /// <summary>
        /// Same in-memory paging as GetDataList, but the DAL receives only the display name and
        /// company and not USERID.
        /// </summary>
        public ContentResult GetSaleDataList(int start, int limit, string sort, string condition)
        {
            List<MsOpZenmerio> cl = MsOpZenmerioDAL.GetSaleDataList(SqlCondition.Checked(condition),  Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<MsOpZenmerio> cl2 = cl.Skip<MsOpZenmerio>(start).Take<MsOpZenmerio>(limit);

            string result = JsonConvert.Serialize(new JsonResponse<bool, string, int, List<MsOpZenmerio>>(true, "查询成功", cl.Count, cl2.ToList()));

            return new ContentResult { Content = result };
        }
        #endregion 销售跟踪索引显示
        /// <summary>
        /// Same paging pattern as GetDataList, over the DAL's GetFenList result.
        /// </summary>
        public ContentResult GetFenList(int start, int limit, string sort, string condition)
        {
            List<MsOpZenmerio> cl = MsOpZenmerioDAL.GetFenList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<MsOpZenmerio> cl2 = cl.Skip<MsOpZenmerio>(start).Take<MsOpZenmerio>(limit);

            string result = JsonConvert.Serialize(new JsonResponse<bool, string, int, List<MsOpZenmerio>>(true, "查询成功", cl.Count, cl2.ToList()));

            return new ContentResult { Content = result };
        }


        /// <summary>
        /// Returns the DAL's string form of the filtered list as is, with no paging.
        /// </summary>
        public ContentResult GetDataListStr(string sort, string condition)
        {
            string strlist = MsOpZenmerioDAL.GetDataListStr(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string result = JsonConvert.Serialize(new JsonResponse<bool, string, string>(true, "查询成功", strlist));

            return new ContentResult { Content = result };
        }

        /// <summary>
        /// Only handle "edit" loads a stored record. Any other handle, or an edit whose lookup
        /// returns null, yields a new record with OP set to the current display name and BSTYPE set
        /// to "2".
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            MsOpZenmerio odb = null;
            if (handle == "edit")
            {
                odb = MsOpZenmerioDAL.GetData(SqlCondition.Checked(condition));
            }
            if (odb == null)
            {
                odb = new MsOpZenmerio();
                odb.OP = Convert.ToString(Session["SHOWNAME"]);
                odb.BSTYPE = "2";//默认2海运进口
            }

            string result = JsonConvert.Serialize(new JsonResponse<bool, string, MsOpZenmerio>(true, "查询成功", odb));
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// Returns every detail row that matches, with no paging, so the count always equals the
        /// number of rows sent.
        /// </summary>
        public ContentResult GetBodyList(string condition)
        {
            List<MsOpZenmerioDetail> cl = MsOpZenmerioDAL.GetBodyList(SqlCondition.Checked(condition));

            string result = JsonConvert.Serialize(new JsonResponse<bool, string, int, List<MsOpZenmerioDetail>>(true, "查询成功", cl.Count, cl.ToList<MsOpZenmerioDetail>()));
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// opstatus selects insert, update or delete. data, data2 and data3 are fragments of one
        /// header object, and body is the JSON list of detail rows. The header is saved before the
        /// details, and a failed header save or a duplicate number releases a drawn customer
        /// number.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string data2, string data3, string body)
        {
            #region 判断是否登陆
            // Convert.ToString turns a missing session entry into "", so the request is refused
            // when any one of the five keys is blank.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }
            #endregion
            // Splices three flat JSON objects into one. For example, {"a":1} + {"b":2} + {"c":3}
            // becomes {"a":1, + "b":2, + "c":3}, which is {"a":1,"b":2,"c":3}. Every brace in the
            // fragments is replaced, so the fragments must not contain nested objects or braces
            // inside their values.
            MsOpZenmerio odb = JsonConvert.Deserialize<MsOpZenmerio>(data.Replace("}",",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            List<MsOpZenmerioDetail> detaila = JsonConvert.Deserialize<List<MsOpZenmerioDetail>>(body);
            // backchecking stays true until a duplicate is found. message keeps the label of the
            // last duplicate found, because later checks overwrite earlier ones.
            bool backchecking = true;
            string message = "";
            // isauto is set only when CUSTNO was drawn from the bill-number sequence, so that
            // number can be handed back if the save is refused.
            bool isauto = false;

            CalbeRo.EntityDA.T_ALL_DA dad = new T_ALL_DA();
            // Takes the time from the database server, so ACCDATE, BSDATE and CREATETIME follow
            // the database clock rather than the web server's clock.
            string rq = dad.GetStrSQL("rq","select getdate() as rq");

            // A blank INPUTBY is filled with the current user's display name.
            if (odb.INPUTBY.ToString().Trim() == "")
            {
                odb.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            }
            if (odb.CORPID == "" || odb.CORPID == null)
            {
                odb.CORPID = Convert.ToString(Session["COMPANYID"]);
            }

            bool isbillno = false;
            // Reads the company's bill-number setting for the label shown. A non-empty BILLTYPE
            // means automatic numbering; otherwise the "委托编号" rule flag decides whether a code
            // rule is used.
            SysBillNoSet getbillnosetodb = MsSysBillNoSetDAL.GetData("OPLBNAME='海运进口'", Convert.ToString(Session["COMPANYID"]), "");//海运进口

            if (getbillnosetodb.BILLTYPE != "")//自动生成
                isbillno = true;
            else
                isbillno = MsBaseInfoDAL.GetRuleUse("委托编号", "2");//判断是否采用编号规则

            // An empty CUSTNO is filled only when a numbering scheme is active; with no scheme it
            // stays empty. A CUSTNO that is filled in is not regenerated and is only checked for
            // duplicates.
            if (odb.CUSTNO == "")
            {
                if (isbillno == true)
                {
                    // With automatic numbering, a split record may take a number derived from its
                    // master. Otherwise the next sequence number is drawn. Without automatic
                    // numbering, getCodeRule builds the number from BSDATE and ACCDATE.
                    if (getbillnosetodb.BILLTYPE != "")//自动生成
                    {
                        SysParamSet getmssysparamsetodb = MsSysParamSetDAL.GetData("PARAMNAME='FENCUSTNOE'");
                        // The derived number is used only when parameter FENCUSTNOE is "1" and the
                        // record points to a different master. MASTERNO equal to BSNO marks a
                        // record that is its own master.
                        if (getmssysparamsetodb.PARAMVALUE == "1" && odb.MASTERNO != "" && odb.BSNO != odb.MASTERNO)
                        {
                            //分提单后的规则保存
                            odb.CUSTNO = MsSysBillNoSetDAL.GetFenCustNo(odb.MASTERNO, "op_zenmerio");
                        }
                        else
                        {
                            // A drawn sequence number is marked with isauto so the failure paths
                            // can release it.
                            odb.CUSTNO = MsSysBillNoSetDAL.GetBillNo(getbillnosetodb, odb.ETD.ToString().Trim(), odb.ACCDATE.ToString().Trim(), "", "");
                            isauto = true;
                        }
                    }
                    else
                        odb.CUSTNO = MsOpZenmerioDAL.getCodeRule("委托编号", "CUSTNO", odb.BSDATE.ToString().Trim(), odb.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                }
            }
            else
            {
                // BSNO<>own excludes the record itself, so saving an edit again does not count its
                // own CUSTNO. The check is limited to the session company.
                int rdcount = MsOpZenmerioDAL.GetRdCount("BSNO<>'" + EscapeSql(odb.BSNO) + "' AND CUSTNO='" + EscapeSql(odb.CUSTNO) +"' and CORPID='"+ Convert.ToString(Session["COMPANYID"]) +"'");
                if (rdcount != 0)
                {
                    backchecking = false;
                    message = "委托编号";
                }
            }

            // Records whose BLTYPE is 拼箱分票 skip the duplicate check and may share an MBLNO. The
            // else branch runs for a blank MBLNO and also for that BLTYPE, so with the rule on,
            // such a record gets a generated MBLNO that replaces any value it had.
            if (odb.MBLNO != "" && odb.MBLNO != null && odb.BLTYPE != "拼箱分票")
            {
                int rdcount = MsOpZenmerioDAL.GetRdCount("BSNO<>'" + EscapeSql(odb.BSNO) + "' AND MBLNO='" + EscapeSql(odb.MBLNO) + "' and CORPID='" + Convert.ToString(Session["COMPANYID"]) + "'");
                if (rdcount != 0)
                {
                    backchecking = false;
                    message = "主提单号";
                }
            }
            else
            {
                // isbillno is reused here and now holds the master bill rule flag; its earlier
                // value is no longer needed.
                isbillno = MsBaseInfoDAL.GetRuleUse("主提单号", "2");//判断是否采用编号规则
                if (isbillno == true)
                    odb.MBLNO = MsOpZenmerioDAL.getCodeRule("主提单号", "MBLNO", odb.BSDATE.ToString().Trim(), odb.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }

            // HBLNO follows the same pattern: a duplicate check within the company when filled,
            // and generation by the "分提单号" rule when blank.
            if (odb.HBLNO != "" && odb.HBLNO != null)
            {
                int rdcount = MsOpZenmerioDAL.GetRdCount("BSNO<>'" + EscapeSql(odb.BSNO) + "' AND HBLNO='" + EscapeSql(odb.HBLNO) + "' and CORPID='" + Convert.ToString(Session["COMPANYID"]) + "'");
                if (rdcount != 0)
                {
                    backchecking = false;
                    message = "分提单号";
                }
            }
            else
            {
                isbillno = MsBaseInfoDAL.GetRuleUse("分提单号", "2");//判断是否采用编号规则
                if (isbillno == true)
                    odb.HBLNO = MsOpZenmerioDAL.getCodeRule("分提单号", "HBLNO", odb.BSDATE.ToString().Trim(), odb.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }

            if (odb.ORDERNO != "" && odb.ORDERNO != null)
            {
                // Unlike the other checks, the ORDERNO check has no CORPID filter, so a matching
                // ORDERNO in any company counts as a duplicate.
                int rdcount = MsOpZenmerioDAL.GetRdCount("BSNO<>'" + EscapeSql(odb.BSNO) + "' AND ORDERNO='" + EscapeSql(odb.ORDERNO) + "'");
                if (rdcount != 0)
                {
                    backchecking = false;
                    message = "订舱编号";
                }
            }
            // A blank ACCDATE becomes the year and month of the database time in yyyy-MM form. A
            // blank BSDATE takes the full database time string.
            if (odb.ACCDATE.ToString().Trim() == "")
            {
                odb.ACCDATE = DateTime.Parse(rq).ToString("yyyy-MM");
            }
            if (odb.BSDATE.ToString().Trim() == "")
            {
                odb.BSDATE = rq;
            }
            // Each optional date that arrives as a blank string is set to null so it is stored as
            // NULL. The outer null test keeps ToString from being called on null.
            if (odb.ETD != null)
            {
                if (odb.ETD.ToString().Trim() == "")
                {
                    odb.ETD = null;
                }
            }
            if (odb.CUSTOMDATE != null)
            {
                if (odb.CUSTOMDATE.ToString().Trim() == "")
                {
                    odb.CUSTOMDATE = null;
                }
            }
            if (odb.INSPECTIONDATE != null)
            {
                if (odb.INSPECTIONDATE.ToString().Trim() == "")
                {
                    odb.INSPECTIONDATE = null;
                }
            }
            if (odb.BMDDATE != null)
            {
                if (odb.BMDDATE.ToString().Trim() == "")
                {
                    odb.BMDDATE = null;
                }
            }
            if (odb.MDTDATE != null)
            {
                if (odb.MDTDATE.ToString().Trim() == "")
                {
                    odb.MDTDATE = null;
                }
            }
            if (odb.UPDATETIME != null)
            {
                if (odb.UPDATETIME.ToString().Trim() == "")
                {
                    odb.UPDATETIME = null;
                }
            }
            if (odb.CLOSINGDATE != null)
            {
                if (odb.CLOSINGDATE.ToString().Trim() == "")
                {
                    odb.CLOSINGDATE = null;
                }
            }
            if (odb.ISSUEDATE != null)
            {
                if (odb.ISSUEDATE.ToString().Trim() == "")
                {
                    odb.ISSUEDATE = null;
                }
            }
            if (odb.CLOSEDOCDATE != null)
            {
                if (odb.CLOSEDOCDATE.ToString().Trim() == "")
                {
                    odb.CLOSEDOCDATE = null;
                }
            }
            if (odb.INTOPORTDATE != null)
            {
                if (odb.INTOPORTDATE.ToString().Trim() == "")
                {
                    odb.INTOPORTDATE = null;
                }
            }
            if (odb.TARRIFSPAIEDTIEM != null)
            {
                if (odb.TARRIFSPAIEDTIEM.ToString().Trim() == "")
                {
                    odb.TARRIFSPAIEDTIEM = null;
                }
            }
            if (odb.NOR != null)
            {
                if (odb.NOR.ToString().Trim() == "")
                {
                    odb.NOR = null;
                }
            }
            if (odb.STLDATE != null)
            {
                if (odb.STLDATE.ToString().Trim() == "")
                {
                    odb.STLDATE = null;
                }
            }
            // Null text fields are replaced with "", so these columns are written as empty strings
            // and never as null.
            if (odb.PORTLOAD == null)
            {
                odb.PORTLOAD = "";
            }
            if (odb.PORTDISCHARGE == null)
            {
                odb.PORTDISCHARGE = "";
            }
            if (odb.GOODSNAME == null)
            {
                odb.GOODSNAME = "";
            }
            if (odb.CUSTOMSER == null)//报关单位
            {
                odb.CUSTOMSER = "";
            }
            if (odb.INSPECTION == null)//商检单位 
            {
                odb.INSPECTION = "";
            }
            if (odb.KINDPKGS == null)
            {
                odb.KINDPKGS = "";
            }
            if (odb.CARRIER == null)
            {
                odb.CARRIER = "";
            }
            if (odb.TRUCKER == null)
            {
                odb.TRUCKER = "";
            }
            if (odb.GOODSTYPENAME == null)
            {
                odb.GOODSTYPENAME = "";
            }
            if (odb.CURRENCY == null)
            {
                odb.CURRENCY = "";
            }
            if (odb.WMSTYPE == null)
            {
                odb.WMSTYPE = "";
            }
            // Only an empty CHANGEDOCDATE is turned into null; a null value is left as it is.
            if (odb.CHANGEDOCDATE == "")
                odb.CHANGEDOCDATE = null;

            // Any opstatus other than "add" or "edit", including null, falls through to DELETE.
            if (opstatus == "add")
            {
                // New records are stamped as entered by an operator and given the database time as
                // CREATETIME. Blank business and container types get their defaults.
                odb.ORDERTYPE = "操作录入";
                odb.CREATETIME = rq;
                if (odb.BSTYPE == null)//业务类型默认为普货
                {
                    odb.BSTYPE = "普通货";
                }
                else
                {
                    if (odb.BSTYPE.ToString().Trim() == "")
                    {
                        odb.BSTYPE = "普通货";
                    }
                }
                if (odb.BLTYPE == null)//箱型默认为整箱
                {
                    odb.BLTYPE = "整箱";
                }
                else
                {
                    if (odb.BLTYPE.ToString().Trim() == "")
                    {
                        odb.BLTYPE = "整箱";
                    }
                }
                // A new record with no MASTERNO becomes its own master. This is the value the
                // FENCUSTNOE test above compares with BSNO.
                if (odb.MASTERNO == null)
                {
                    odb.MASTERNO = odb.BSNO;
                }
                else
                {
                    if (odb.MASTERNO.ToString().Trim() == "")
                    {
                        odb.MASTERNO = odb.BSNO;
                    }
                }
                odb.DbOperationType = DbOperationType.INSERT;
            }
            else if (opstatus == "edit")
            {
                odb.DbOperationType = DbOperationType.UPDATE;
                // ModelUIStatus "E" goes with UPDATE for edits.
                odb.ModelUIStatus = "E";
            }
            else
            {
                odb.DbOperationType = DbOperationType.DELETE;
            }
            // This runs for every opstatus but catches only null; a blank MASTERNO on an edit is
            // kept.
            if (odb.MASTERNO == null)//如果主提单号为空保存成业务单号
            {
                odb.MASTERNO =odb.BSNO;
            }
            // Saving goes ahead only when no duplicate was found.
            if (backchecking == true)
            {
                ModelObjectDB dbo = new ModelObjectDB();
                HcUtility.Comm.DBResult result = dbo.Save(odb);
                // The BSNO is kept so the saved row can be read back from the database and
                // returned to the client as Data.
                string storebsno = odb.BSNO;

                if (result.Success)
                {
                    // Detail rows are written only after the header succeeds; the detail result
                    // then replaces the header result in the response.
                    result = MsOpZenmerioDAL.SaveDetail(odb, detaila, Convert.ToString(Session["USERID"]));
                }
                else
                {
                    // On a failed header save, DeleteBsNo is called for CUSTNO whether or not it
                    // was drawn automatically here.
                    MsSysBillNoSetDAL.DeleteBsNo(odb.CUSTNO, "");
                 }

                JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsOpZenmerioDAL.GetData("BSNO='" + EscapeSql(storebsno) + "'") };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
            else
            {
                // On a refused save, only a number drawn automatically in this call is released.
                if (isauto == true)//单据类型为自动生成则有编号更新 
                    MsSysBillNoSetDAL.DeleteBsNo(odb.CUSTNO, "");

                // The label of the last duplicate found is prefixed to the refusal text, for
                // example "主提单号" followed by the fixed suffix.
                JsonResponse jr = new JsonResponse { Success = false, Message = message + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
        }

        /// <summary>
        /// Deletes one detail row described by the JSON in data and returns the DAL result.
        /// </summary>
        public ContentResult DeleteDetail(string data)
        {
            #region 判断是否登陆
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }
            #endregion
            MsOpZenmerioDetail odbf = JsonConvert.Deserialize<MsOpZenmerioDetail>(data);

            HcUtility.Comm.DBResult result = MsOpZenmerioDAL.DeleteDetail2(odbf);
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        public ContentResult Delete(string data)
        {
            #region 判断是否登陆
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }
            #endregion
            // The fee check runs first, so a record with fees is never deleted and its number is
            // kept.
            MsOpZenmerio odb = JsonConvert.Deserialize<MsOpZenmerio>(data);
            bool feecheck = MsOpZenmerioDAL.GetFeeCount(odb.BSNO);
            if (feecheck)
            {
                JsonResponse result = new JsonResponse { Success = false, Message = "此票业务存在费用，请先删除费用才能删除此票业务！" };
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }
            else
            {
                HcUtility.Comm.DBResult result = null;
                // Records whose ORDERTYPE is "网上订舱" are refused. For all others, the header is
                // deleted first, then its CUSTNO is released, then its detail rows are removed.
                if (odb.ORDERTYPE != "网上订舱")
                {
                    string storebsno = odb.BSNO;
                    ModelObjectDB dbo = new ModelObjectDB();
                    result = dbo.Delete(odb);
                    if (result.Success)
                    {
                        MsSysBillNoSetDAL.DeleteBsNo(odb.CUSTNO, "");
                    }
                    if (result.Success)
                    {
                        // The detail delete's result is not checked; the response reflects only
                        // the header delete.
                        MsOpZenmerioDAL.DeleteDetail(odb);
                    }
                }
                else
                {
                    result = new HcUtility.Comm.DBResult();
                    result.Success = false;
                    result.Message = "网上订舱不能删除";
                }
                JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
        }
        #region 统计箱型
        /// <summary>
        /// Returns one summary row for the filtered records: bill count, package, weight and volume
        /// totals, one SUM column per container code in code_ctn, and total TEU. The filter is
        /// narrowed by the user's data range.
        /// </summary>
        public ContentResult GetCtnSum(string condition)
        {
            condition = SqlCondition.Checked(condition);
            // GetRangDAStr supplies a condition for what this user may see. It is ANDed onto the
            // request filter, or used alone when the filter is empty.
            string rangstr = MsOpZenmerioDAL.GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));//获取查询条件
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }

            // The condition is spliced inside the quoted @sql literal, so its quotes are doubled.
            // For example, B.CORPID='7' becomes B.CORPID=''7'' in the text, and exec reads it back
            // as '7'.
            condition = EscapeSql(condition);

            //循环箱型固定按照一定的箱型顺序排列列数据
            List<CustomDbParamter> customPartList = new List<CustomDbParamter>();
            StringBuilder sb = new StringBuilder();
            sb.Append(" declare @sql NVARCHAR(max) ");
            sb.Append(" set @sql='select S.NOBILL,S.PKGS,S.KGS,S.CBM' ");
            // Selecting into @sql over code_ctn appends one fragment per row. Codes X and Y give
            // columns CX and CY, each summing CTNNUM where CTNALL matches that code.
            sb.Append(" select @sql=@sql+',sum(case C.CTNALL when '''+t.CTN+''' then C.CTNNUM else 0 end) as C'+t.CTN ");
            sb.Append(" from (select CTN from code_ctn ) as t");
            sb.Append("  set @sql=@sql+',sum(C.TEU) TEU from op_ctn C left join op_zenmerio B on (B.bsno=C.bsno) ");
            // The subquery S computes the totals once over the filtered op_zenmerio rows.
            sb.Append("  left join (SELECT COUNT(BSNO) AS NOBILL,SUM(KGS) KGS,SUM(PKGS) PKGS,SUM(CBM) CBM from op_zenmerio B ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }
            // ON (1=1) attaches the single totals row to every container row. Grouping by those
            // totals then collapses the result to one row.
            sb.Append("  ) S ON (1=1) ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }
            // The trailing quote closes the @sql literal opened by set @sql, and exec then runs
            // the assembled statement.
            sb.Append(" GROUP BY S.NOBILL,S.KGS,S.PKGS,S.CBM ' ");
            sb.Append(" exec(@sql) ");

            // The whole batch is passed as the @sSQL input of the stored procedure sMsExesqlQry,
            // and the result set named Result_Set is converted to JSON.
            CustomDbParamter ctmDbParamter = new CustomDbParamter();
            ctmDbParamter.ParameterName = "@sSQL";
            ctmDbParamter.DbType = System.Data.DbType.String;
            ctmDbParamter.Direction = System.Data.ParameterDirection.Input;
            ctmDbParamter.Value = sb.ToString();
            customPartList.Add(ctmDbParamter);
            //sMsExesqlQry公用sql查询方法 解决传统sql分页所带来的性能问题
            DBDataSetResult dbDatasetResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", customPartList, "Result_Set");

            string json = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(0, 1, dbDatasetResult, "Result_Set");

            return new ContentResult { Content = json };
        }
        #region 统计箱型
        /// <summary>
        /// Same summary as GetCtnSum, but with no per-user range condition added, so only the
        /// request filter applies.
        /// </summary>
        public ContentResult GetSaleCtnSum(string condition)
        { 

            // Escaping follows the check because the condition is also placed inside the @sql
            // literal.
            condition = EscapeSql(SqlCondition.Checked(condition));

            //循环箱型固定按照一定的箱型顺序排列列数据
            List<CustomDbParamter> customPartList = new List<CustomDbParamter>();
            StringBuilder sb = new StringBuilder();
            sb.Append(" declare @sql NVARCHAR(max) ");
            sb.Append(" set @sql='select S.NOBILL,S.PKGS,S.KGS,S.CBM' ");
            sb.Append(" select @sql=@sql+',sum(case C.CTNALL when '''+t.CTN+''' then C.CTNNUM else 0 end) as C'+t.CTN ");
            sb.Append(" from (select CTN from code_ctn ) as t");
            sb.Append("  set @sql=@sql+',sum(C.TEU) TEU from op_ctn C left join op_zenmerio B on (B.bsno=C.bsno) ");
            sb.Append("  left join (SELECT COUNT(BSNO) AS NOBILL,SUM(KGS) KGS,SUM(PKGS) PKGS,SUM(CBM) CBM from op_zenmerio B ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }
            sb.Append("  ) S ON (1=1) ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }
            sb.Append(" GROUP BY S.NOBILL,S.KGS,S.PKGS,S.CBM ' ");
            sb.Append(" exec(@sql) ");

            CustomDbParamter ctmDbParamter = new CustomDbParamter();
            ctmDbParamter.ParameterName = "@sSQL";
            ctmDbParamter.DbType = System.Data.DbType.String;
            ctmDbParamter.Direction = System.Data.ParameterDirection.Input;
            ctmDbParamter.Value = sb.ToString();
            customPartList.Add(ctmDbParamter);
            //sMsExesqlQry公用sql查询方法 解决传统sql分页所带来的性能问题
            DBDataSetResult dbDatasetResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", customPartList, "Result_Set");

            string json = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(0, 1, dbDatasetResult, "Result_Set");

            return new ContentResult { Content = json };
        }
        #endregion
        //查询图表
        public ContentResult GetCtnList(string condition)
        {
            // Lists the distinct container types used by the filtered records, with the same range
            // narrowing as GetCtnSum.
            condition = SqlCondition.Checked(condition);
            string rangstr = MsOpZenmerioDAL.GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));//获取查询条件
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            List<CustomDbParamter> customPartList = new List<CustomDbParamter>();
            StringBuilder sb = new StringBuilder();

            // This query is sent as SQL text directly, not nested inside a literal, so the
            // condition is not quote-doubled here.
            sb.Append(" SELECT DISTINCT C.CTNALL from op_ctn C left join op_zenmerio B on (B.bsno=C.bsno) ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }

            CustomDbParamter ctmDbParamter = new CustomDbParamter();
            ctmDbParamter.ParameterName = "@sSQL";
            ctmDbParamter.DbType = System.Data.DbType.String;
            ctmDbParamter.Direction = System.Data.ParameterDirection.Input;
            ctmDbParamter.Value = sb.ToString();
            customPartList.Add(ctmDbParamter);
            //sMsExesqlQry公用sql查询方法 解决传统sql分页所带来的性能问题
            DBDataSetResult dbDatasetResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", customPartList, "Result_Set");

            string json = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(0, 20, dbDatasetResult, "Result_Set");

            return new ContentResult { Content = json };
        }
        #endregion

        #region 导入EDI文件
        /// <summary>
        /// Saves one uploaded EDI file to disk, then has the DAL read it into records. The imported
        /// records, or an error message, are returned.
        /// </summary>
        [HttpPost]
        public ContentResult ImportEdi()
        {
            #region 判断是否登陆
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }
            #endregion
            JsonResponse result = new JsonResponse { Success = false, Message = "" };
            // Exactly one uploaded file is accepted, and it must be posted under the field name
            // "file".
            if (Request.Files.Count != 1)
            {
                result.Success = false;
                result.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

            HttpPostedFileBase httpFile = Request.Files["file"];
            if (httpFile == null)
            {
                result.Success = false;
                result.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }
            // The relative path is resolved against the current request path, and the folder is
            // created on first use.
            string absPath = Server.MapPath("../../UploadFiles/Edi");
            if (!Directory.Exists(absPath))
            {
                Directory.CreateDirectory(absPath);
            }

            var size = httpFile.ContentLength;

            //取得文件名称：
            var filename = Path.GetFileName(httpFile.FileName);

            string usercode = CookieConfig.GetCookie_UserCode(HttpContext.Request);

            // The file name is prefixed with the user code and a millisecond timestamp, so uploads
            // of the same name do not overwrite each other. Any file already at that path is
            // deleted first.
            string fileAbsPath = absPath + "\\" + usercode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + filename;
            if (System.IO.File.Exists(fileAbsPath))
            {
                System.IO.File.Delete(fileAbsPath);
            }

            httpFile.SaveAs(fileAbsPath);
            try
            {
                // An empty list is reported as nothing imported. Any exception while reading
                // becomes one generic message, and the saved file stays on disk in both cases.
                List<MsOpZenmerio> odbdList = MsOpZenmerioDAL.ImportEdiList(fileAbsPath, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
                if (odbdList.Count != 0)
                {
                    string str = JsonConvert.Serialize(new JsonResponse<bool, string, List<MsOpZenmerio>>(true, "导入成功" + odbdList.Count.ToString() + "票", odbdList.ToList<MsOpZenmerio>()));
                    return new ContentResult { Content = str };
                }
                else
                {
                    string str = JsonConvert.Serialize(new JsonResponse<bool, string>(false,"未导入数据,请确认是否已经有此业务！"));
                    return new ContentResult { Content = str };
                }
            }
            catch (Exception)
            {
                result.Success = false;
                result.Message = "读取EDI文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }
        }
        #endregion

        #region 创建EDI并发送
        /// <summary>
        /// Validates the selected records, generates an EDI file of the given type and sends it by
        /// FTP. IsCreateEdi returning "" means the records passed.
        /// </summary>
        public ContentResult CreateEDIList(string headData, string mblno, string type, string filetype, string filerole, int isbill, int isnoctn)
        {
            #region 判断是否登陆
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }
            #endregion
            List<MsOpZenmerio> odbList = JsonConvert.Deserialize<List<MsOpZenmerio>>(headData);
            string absPath = Server.MapPath("../../EDIFiles/ZenmerioEdi");
            if (!Directory.Exists(absPath))
            {
                Directory.CreateDirectory(absPath);
            }
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            string tmessage = MsOpZenmerioDAL.IsCreateEdi(odbList, type, filetype, filerole, "");
            if (tmessage == "")
            {
                // FTP settings are looked up by EDI name for the session company.
                CodeFtpSet codeftp = MsCodeFtpSetDAL.GetData("EDINAME='" + EscapeSql(type) + "'", Convert.ToString(Session["COMPANYID"]));
                // The file is written before the FTP settings are tested, so it exists on disk
                // even when no server is configured.
                string url = MsOpZenmerioDAL.CreateEdi(odbList, Convert.ToString(Session["USERCODE"]), absPath, mblno, filerole, codeftp, type, isbill, isnoctn, "", "");
                if (codeftp.SERVERIP != "" && codeftp.SERVERIP != null)
                    dbResult = MsOpZenmerioDAL.FtpFile(url, codeftp);
                else
                {
                    dbResult.Success = false;
                    dbResult.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
            }
            else
            {
                dbResult.Success = false;
                dbResult.Message = tmessage;
            }

            JsonResponse jr = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };

        }
        #endregion
        /// <summary>
        /// Builds the same EDI file as CreateEDIList for download instead of FTP. No session check
        /// is made here.
        /// </summary>
        public ContentResult SaveEDIList(string headData, string mblno, string type, string filetype, string filerole, int isbill, int isnoctn)
        {
            List<MsOpZenmerio> odbList = JsonConvert.Deserialize<List<MsOpZenmerio>>(headData);
            string absPath = Server.MapPath("../../EDIFiles/ZenmerioEdi");
            if (!Directory.Exists(absPath))
            {
                Directory.CreateDirectory(absPath);
            }

            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            string tmessage = MsOpZenmerioDAL.IsCreateEdi(odbList, type, filetype, filerole,"");
            if (tmessage == "")
            {
                CodeFtpSet codeftp = MsCodeFtpSetDAL.GetData("EDINAME='" + EscapeSql(type) + "'", Convert.ToString(Session["COMPANYID"]));
                string url = MsOpZenmerioDAL.CreateEdi(odbList, Convert.ToString(Session["USERCODE"]), absPath, mblno, filerole, codeftp, type, isbill, isnoctn, "", "");
                // Only the file name is kept. Data holds a relative link, but the response is
                // built without Data, so the client receives the file name in Message.
                url = Path.GetFileName(url);
                dbResult.Success = true;
                dbResult.Data = "../../EDIFiles/ZenmerioEdi/" + url;
                dbResult.Message = url;
            }
            else
            {
                dbResult.Success = false;
                dbResult.Message = tmessage;
            }

            JsonResponse jr = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };

        }
        #region 货运动态
        /// <summary>
        /// Loads the records named in a comma list of BSNOs and sends an IFTMBF file for one
        /// carrier by FTP.
        /// </summary>
        public ContentResult CreateIFTMBFList(string bsnos, string mblno, string filerole, string carrier)
        {
            // Quotes are doubled before commas are expanded. For example, "A,B" becomes BSNO IN
            // ('A','B'), and each value stays inside its own literal.
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<MsOpZenmerio> odbList = MsOpZenmerioDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);
            string absPath = Server.MapPath("../../EDIFiles/ZenmerioEdi");
            if (!Directory.Exists(absPath))
            {
                Directory.CreateDirectory(absPath);
            }
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            string tmessage = MsOpZenmerioDAL.IsCreateEdi(odbList, "IFTMBF", "", filerole, carrier);
            if (tmessage == "")
            {
                // IFTMBF FTP settings are chosen by carrier as well as by company.
                CodeFtpSet codeftp = MsCodeFtpSetDAL.GetData("EDINAME='IFTMBF' AND CARRIERID='" + EscapeSql(carrier) + "'", Convert.ToString(Session["COMPANYID"]));
                string url = "";
                url = MsOpZenmerioDAL.CreateEdi(odbList, Convert.ToString(Session["USERCODE"]), absPath, mblno, filerole, codeftp, "IFTMBF", 0, 0, carrier, "");
                if (codeftp.SERVERIP != "" && codeftp.SERVERIP != null)
                    dbResult = MsOpZenmerioDAL.FtpFile(url, codeftp);
                else
                {
                    dbResult.Success = false;
                    dbResult.Message = "FTP参数没有设置,请先设置FTP参数!";
                }
            }
            else
            {
                dbResult.Success = false;
                dbResult.Message = tmessage;
            }

            JsonResponse jr = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// Builds the IFTMBF file for download and returns its relative link in Data and its file
        /// name in Message.
        /// </summary>
        public ContentResult SaveIFTMBFList(string bsnos, string mblno, string filerole, string carrier)
        {
            bsnos = bsnos.Replace("'", "''").Replace(",", "','");
            List<MsOpZenmerio> odbList = MsOpZenmerioDAL.GetDataList("BSNO IN ('" + bsnos + "')", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), null);
            string absPath = Server.MapPath("../../EDIFiles/ZenmerioEdi");
            if (!Directory.Exists(absPath))
            {
                Directory.CreateDirectory(absPath);
            }

            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            string tmessage = MsOpZenmerioDAL.IsCreateEdi(odbList, "IFTMBF", "", filerole, carrier);
            if (tmessage == "")
            {
                CodeFtpSet codeftp = MsCodeFtpSetDAL.GetData("EDINAME='IFTMBF' AND CARRIERID='" + EscapeSql(carrier) + "'", Convert.ToString(Session["COMPANYID"]));
                // The sender and receiver codes must both be set before a file is built. Only
                // empty strings count as unset here.
                if (codeftp.SENDCODE == "" || codeftp.RECEIVECODE == "")
                {
                    dbResult.Success = false;
                    dbResult.Message = "EDI参数没有设置,请先设置EDI参数!";
                }
                else
                {
                    string url = "";
                    url = MsOpZenmerioDAL.CreateEdi(odbList, Convert.ToString(Session["USERCODE"]), absPath, mblno, filerole, codeftp, "IFTMBF", 0, 0, carrier, "");

                    url = Path.GetFileName(url); 
                    dbResult.Data = "../../EDIFiles/ZenmerioEdi/" + url;
                    dbResult.Success = true;
                    dbResult.Message = url;
                }
            }
            else
            {
                dbResult.Success = false;
                dbResult.Message = tmessage;
            }

            JsonResponse jr = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message, Data = dbResult.Data };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }
        #endregion
        //销售业务
        //生成入库订舱
        public ContentResult SaveBG(string data, string data2, string data3)
        {
            #region 判断是否登陆
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }
            #endregion
            // Creates a new MsOpApply entry from the submitted record (SaveBG). It merges the
            // three fragments exactly as Save does and copies the customer, voyage, cargo, port
            // and sales fields.
            string ls_applyno = "";
            MsOpZenmerio odb = JsonConvert.Deserialize<MsOpZenmerio>(data.Replace("}",",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply odbf = new CalbeRo.MvcShipping.Models.MsOpApply.MsOpApply();
            // The apply entry uses the "委托编号" rule under type "4". When that rule is off, its
            // CUSTNO is left unset.
            bool isbillno = MsBaseInfoDAL.GetRuleUse("委托编号", "4");//判断是否采用编号规则
            if (isbillno == true)
            {
                odbf.CUSTNO = CalbeRo.MvcShipping.DAL.MsOpApplyDAL.MsOpApplyDAL.getCodeRule("委托编号", "CUSTNO", odbf.BSDATE.ToString().Trim(), odbf.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }

            if (odbf.CORPID == "" || odbf.CORPID == null)
            {
                odbf.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            // MASTERNO links the new entry back to the source record's BSNO.
            odbf.MASTERNO = odb.BSNO;
            odbf.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            // BSDATE comes from the web server clock here, unlike Save, which uses database time.
            odbf.BSDATE = DateTime.Now;
            odbf.DbOperationType = DbOperationType.INSERT;
             //获取订舱单列表内容数据
            odbf.CUSTOMERNAME = odb.CUSTOMERNAME;//客户方--委托单位
            odbf.MBLNO = odb.MBLNO;//主提
            odbf.VESSEL = odb.VESSEL;//船名
            odbf.VOYNO = odb.VOYNO;//航次
            odbf.BSSOURCE = odb.BSSOURCE;//来源
            odbf.BSSOURCEDETAIL = odb.BSSOURCEDETAIL;//来源详情
            odbf.ETD = odb.ETD;//预开
            odbf.ETA = odb.ETA;//预到
            odbf.PKGS = odb.PKGS;//件数
            odbf.KGS = odb.KGS;//重量
            odbf.CBM = odb.CBM;//体积
            odbf.PORTLOAD = odb.PORTLOAD;//起运港
            odbf.PORTDISCHARGE = odb.PORTDISCHARGE;//目的港
            odbf.SALE = odb.SALE;//销售
            odbf.SALEDEPT = odb.SALEDEPT;//销售部
            odbf.BSTYPE = "2";//默认2海运进口 往订舱表插数据
            ModelObjectDB dbo = new ModelObjectDB();
            HcUtility.Comm.DBResult result = dbo.Save(odbf);
            // The DAL's own message is replaced by fixed success or failure text, so error details
            // do not reach the client.
            if (result.Success)
            {
                result.Success = true;
                result.Message = "生成成功";
            }
            else
            {
                result.Success = false;
                result.Message = "生成过程发生错误";
            }
            JsonResponse jr = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
            
        }
    }
}
