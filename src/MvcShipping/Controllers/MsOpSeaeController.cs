/*
 * Serves the pages of a set of shipping-job screens and the JSON endpoints behind them. The
 * endpoints cover list queries, single-record loads, and saves of a main record with its detail,
 * container-detail, manifest and Ams rows. Query endpoints pass the client's WHERE-clause text
 * through SqlCondition.Checked, add session values (USERID, SHOWNAME, COMPANYID) where the DAL
 * method takes them, and serialize a success/message/results object into a ContentResult. The
 * paged lists load the full result from the DAL and cut one page in memory. Saves set a
 * DbOperationType on each model, hand it to ModelObjectDB.Save, and then re-read the saved record
 * so the client gets its stored state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.MvcShipping.DAL.ChMonthCloseDAL;
using CalbeRo.Areas.Account.Models.ChMonthClose;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public partial class MsOpSeaeController : Controller
    {
        // GET: /MsOpSeae/

        public ActionResult Index()
        {
            // Each of these actions only renders the view matching its action name; the data those
            // pages show comes from the ContentResult endpoints further down.
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult SaleEdit()
        {
            return View();
        }

        public ActionResult SaleIndex()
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

        public ActionResult BillLSEdit()
        {
            return View();
        }

        public ActionResult FenEdit()
        {
            return View();
        }

        public ActionResult RptCtnList()
        {
            return View();
        }

        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }

        public ActionResult PiLiangFeeLREdit()
        {
            return View();
        }

        public ActionResult PiLiangOpBillEdit()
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

        public ActionResult HistryFenIndex()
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

        public ActionResult FenAdd()
        {
            return View();
        }

        public ActionResult EditView()
        {
            return View();
        }

        public ActionResult OpCtnDetailEdit()
        {
            return View();
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a single-quoted SQL literal; null
        /// becomes an empty string. For example, A'B becomes A''B. It is used for the conditions
        /// this class builds itself, while client-sent conditions go through SqlCondition.Checked
        /// instead.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取海运出口列表
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition,string load)
        {
            List<MsOpSeae> lst = MsOpSeaeDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, load);
            // The DAL returns every matching row and paging happens here. start is a zero-based
            // offset and limit is the page size, so start 40 and limit 20 return rows 41–60 while
            // totalCount still reports the whole list.
            IEnumerable<MsOpSeae> iEnumerable = lst.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = lst.Count,
                results = iEnumerable.ToList<MsOpSeae>()
            });
            return new ContentResult
            {
                Content = result
            };
        }

        /// <summary>
        /// 销售海运出口列表
        /// </summary>
        public ContentResult GetSaleDataList(int start, int limit, string sort, string condition, string load)
        {
            // This variant is scoped only by the current user's display name; no user id or
            // company id reaches the DAL.
            List<MsOpSeae> lst = MsOpSeaeDAL.GetSaleDataList(SqlCondition.Checked(condition), Convert.ToString(Session["SHOWNAME"]), sort, load);
            IEnumerable<MsOpSeae> iEnumerable = lst.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = lst.Count,
                results = iEnumerable.ToList()
            });
            return new ContentResult
            {
                Content = result
            };
        }
        /// <summary>
        /// 获取海运出口列表
        /// </summary>
        public ContentResult GetDataListStr( string sort, string condition)
        {
            // No paging: the DAL's message and data pass through unchanged, and success is fixed
            // at true.
            DBResult dr = MsOpSeaeDAL.GetDataListStr(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = dr.Message,
                results = dr.Data
            });
            return new ContentResult
            {
                Content = result
            };
        }

        /// <summary>
        /// 获取海运出口列表
        /// </summary>
        public ContentResult GetDataListSum(int start, int limit, string sort, string condition)
        {
            // Returns summary rows, paged in memory the same way as GetDataList.
            List<MsOpSeaeSum> lst = MsOpSeaeDAL.GetDataListSum(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<MsOpSeaeSum> iEnumerable = lst.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = lst.Count,
                results = iEnumerable.ToList<MsOpSeaeSum>()
            });
            return new ContentResult
            {
                Content = result
            };
        }
        /// <summary>
        /// 销售查询获取海运出口列表
        /// </summary>
        public ContentResult GetSaleDataListSum(int start, int limit, string sort, string condition)
        {
            // The summary counterpart of GetSaleDataList, again filtered only by display name.
            List<MsOpSeaeSum> lst = MsOpSeaeDAL.GetSaleDataListSum(SqlCondition.Checked(condition), Convert.ToString(Session["SHOWNAME"]), sort);
            IEnumerable<MsOpSeaeSum> iEnumerable = lst.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = lst.Count,
                results = iEnumerable.ToList<MsOpSeaeSum>()
            });
            return new ContentResult
            {
                Content = result
            };
        }
        /// <summary>
        /// 查询海运出口主体信息
        /// </summary>
        /// <param name="condition">查询条件 SQL语句中WHERE之后的语句</param>
        public ContentResult GetData(string handle, string condition)
        {
            // Only "edit" and "copyadd" read an existing row. Any other handle, or a condition
            // that finds nothing, falls through to a fresh default record.
            MsOpSeae obj = null; if (handle == "edit" || handle == "copyadd") { obj = MsOpSeaeDAL.GetData(SqlCondition.Checked(condition)); }
            if (obj == null)
            {
                obj = new MsOpSeae();
                // A new record starts with the current user's display name in all four person
                // fields.
                obj.OP = Convert.ToString(Session["SHOWNAME"]);
                obj.DOC = Convert.ToString(Session["SHOWNAME"]);
                obj.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                obj.CUSTSERVICE = Convert.ToString(Session["SHOWNAME"]);
                // Looks up the company's accounting period. When that period's first day (FDAY) is
                // still in the future, ACCDATE is preset to the period value; otherwise ACCDATE
                // stays as the new model has it.
                Period pr = ChMonthCloseDAL.GetData("", Convert.ToString(Session["COMPANYID"]));
                if (Convert.ToDateTime(pr.FDAY) > DateTime.Now)
                {
                    obj.ACCDATE = pr.PERIOD;
                }
            }
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                dates = obj
            });
            return new ContentResult
            {
                Content = result
            };
        }
        /// <summary>
        /// 查询海运出口费用详情信息
        /// </summary>
        /// <param name="condition">查询条件 SQL语句中WHERE之后的语句</param>
        public ContentResult GetBodyList(string condition)
        {
            // Detail rows are not paged, so totalCount is simply the number of rows returned. The
            // container-detail and manifest lists below follow the same shape.
            List<MsOpSeaeDetail> lst = MsOpSeaeDAL.GetBodyList(SqlCondition.Checked(condition));
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = lst.Count,
                results = lst.ToList()
            });
            return new ContentResult
            {
                Content = result
            };
        }
        /// <summary>
        /// 查询海运出口箱明细
        /// </summary>
        /// <param name="condition">查询条件 SQL语句中WHERE之后的语句</param>
        public ContentResult GetOpCtnDetailList(string condition) {
            List<MsOpCtnDetail> lst = MsOpSeaeDAL.GetOpCtnDetailList(SqlCondition.Checked(condition));
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = lst.Count,
                results = lst.ToList()
            });
            return new ContentResult
            {
                Content = result
            };
        }

        /// <summary>
        /// 7栏舱单List
        /// </summary>
        public ContentResult GetManifestList(string condition)
        {
            List<MsOpSeaeManifest> lst = MsOpSeaeDAL.GetManifestList(SqlCondition.Checked(condition));
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = lst.Count,
                results = lst.ToList()
            });
            return new ContentResult
            {
                Content = result
            };
        }


        /// <summary>
        /// 保存海运出口
        /// </summary>
        public ContentResult Save(string opstatus, string data, string data2, string data3, string body)
        {
            string sErr = "";
            data2 = data2.Replace("❥","<");
            // Merges three JSON object fragments into one object text. data's closing brace
            // becomes a comma, data2 loses both braces and ends in a comma, and data3 loses its
            // opening brace. For example, {"a":1}, {"b":2} and {"c":3} become {"a":1,"b":2,"c":3}.
            // Every brace is replaced, not only the outer ones, so values inside these fragments
            // must not contain braces.
            MsOpSeae obj = JsonConvert.Deserialize<MsOpSeae>(data.Replace("}",",") + data2.Replace("{","").Replace("}",",") + data3.Replace("{", ""));
            List<MsOpSeaeDetail> detail = JsonConvert.Deserialize<List<MsOpSeaeDetail>>(body);
            // bOk turns false on any duplicate found below. cFeild holds the field named in the
            // error message; later checks overwrite it, so only the last failing check is
            // reported.
            Boolean bOk = true; string cFeild = "";
            // sReturnNo keeps a newly issued number so it can be released through DeleteBsNo if
            // the record is not saved. bRule says whether automatic numbering applies, and bRule1
            // says whether a number was actually issued here.
            string sReturnNo = ""; bool bRule = false;bool bRule1 = false;

            //订舱单号
            //获取单据规则一
            SysBillNoSet sysBillNo = MsSysBillNoSetDAL.GetData("OPLBNAME='海运出口'", Convert.ToString(Session["COMPANYID"]), "");
            // A company bill-number rule with a non-empty BILLTYPE takes precedence. Without one,
            // the base-info rule flag decides whether numbering is used.
            if (sysBillNo.BILLTYPE != "") { bRule = true; } else { bRule = MsBaseInfoDAL.GetRuleUse("委托编号", "1"); }
            // A number is generated only when CUSTNO is blank. A CUSTNO supplied by the client is
            // checked instead for uniqueness within the company.
            if (obj.CUSTNO == "")
            {
                if (bRule)
                {
                    #region 获取编号
                    SysParamSet sys = MsSysParamSetDAL.GetData("PARAMNAME='FENCUSTNOE'");
                    // When FENCUSTNOE is "1" and the record points at a different master record,
                    // CUSTNO is derived from the master's BSNO. bRule1 stays false on this path,
                    // so no number is released later.
                    if (sys.PARAMVALUE == "1" && obj.MASTERNO!="" && obj.BSNO != obj.MASTERNO)
                    {
                        obj.CUSTNO = MsSysBillNoSetDAL.GetFenCustNo(obj.MASTERNO, "op_seae");
                    }
                    else
                    {
                        // The bill-number rule is fed ETD and ACCDATE, while the fallback code
                        // rule is fed BSDATE, ACCDATE, the user and the company.
                        if (sysBillNo.BILLTYPE != "")
                            sReturnNo = MsSysBillNoSetDAL.GetBillNo(sysBillNo, obj.ETD.ToString().Trim(), obj.ACCDATE.ToString().Trim(), "", obj.OP);
                        else
                            sReturnNo = MsOpSeaeDAL.getCodeRule("委托编号", "CUSTNO", obj.BSDATE.ToString().Trim(), obj.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                        bRule1 = true;
                        obj.CUSTNO = @sReturnNo;
                    }
                    #endregion
                }
            }
            else
            {
                // Excluding this record's own BSNO lets an edit keep its CUSTNO without counting
                // itself as a duplicate.
                if (MsOpSeaeDAL.GetRdCount("BSNO<>'" + SqlText(obj.BSNO) + "' AND CUSTNO='" + SqlText(obj.CUSTNO) + "' and CORPID='" + SqlText(Convert.ToString(Session["COMPANYID"])) + "'") != 0)
                {
                    bOk = false; cFeild = "委托编号";
                }
            }

            // An empty or null CORPID is filled from the session company.
            if (obj.CORPID == "" || obj.CORPID == null)
            {
                obj.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            //判断参数中是否需要走重复控制

            SysParamSet sysMbl = MsSysParamSetDAL.GetData("PARAMNAME='SeaeMblrepeat'");
            // When SeaeMblrepeat is "1", the MBLNO duplicate check is skipped. Otherwise a
            // non-empty MBLNO may appear only on records whose MASTERNO equals this BSNO, so rows
            // of the same master group may share it. The first BLTYPE checked here is exempt.
            if (sysMbl.PARAMVALUE != "1")
            {
                if (obj.MBLNO != "" && obj.MBLNO != null && obj.BLTYPE != "拼箱分票")
                {
                    if (MsOpSeaeDAL.GetRdCount("MASTERNO<>'" + SqlText(obj.BSNO) + "' AND MBLNO='" + SqlText(obj.MBLNO) + "' and CORPID='" + SqlText(Convert.ToString(Session["COMPANYID"])) + "'") != 0)
                    {
                        bOk = false; cFeild = "主提单号";
                    }
                }
            }

            SysParamSet sysHbl = MsSysParamSetDAL.GetData("PARAMNAME='SeaeHblrepeat'");
            // SeaeHblrepeat works the same way for HBLNO, but here only this record itself is
            // excluded from the count.
            if (sysHbl.PARAMVALUE != "1")
            {
                if (obj.HBLNO != "" && obj.HBLNO != null)
                {
                    if (MsOpSeaeDAL.GetRdCount("BSNO<>'" + SqlText(obj.BSNO) + "' AND HBLNO='" + SqlText(obj.HBLNO) + "' and CORPID='" + SqlText(Convert.ToString(Session["COMPANYID"])) + "'") != 0)
                    {
                        bOk = false; cFeild = "分提单号";
                    }
                }
            }

            //添加时
            if (opstatus == "add")
            {
                obj.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                obj.BSDATE = System.DateTime.Now;
                obj.BSSTATUS = false;
                obj.FEESTATUS = false;
                obj.DbOperationType = DbOperationType.INSERT;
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

            // A record with no master becomes its own master. The MBLNO check and the FENCUSTNOE
            // branch compare against this value.
            if (obj.MASTERNO == null || obj.MASTERNO == "")
            {
                obj.MASTERNO = obj.BSNO;
            }
            // Empty date strings become null so that no date is stored. ISSUEDATE is also cleared
            // when it falls before 2010-01-01; a null ISSUEDATE converts to DateTime.MinValue and
            // so ends up null as well.
            if (obj.ETA == "") obj.ETA = null;
            if (obj.ETD == "") obj.ETD = null;
            if (obj.STLDATE == "") obj.STLDATE = null;
            if (obj.ISSUEDATE == "" || Convert.ToDateTime(obj.ISSUEDATE) < Convert.ToDateTime("2010-01-01")) obj.ISSUEDATE = null;
            if (obj.CLOSINGDATE == "") obj.CLOSINGDATE = null;
            if (obj.CLOSEDOCDATE == "") obj.CLOSEDOCDATE = null;
            if (obj.INSPECTIONDATE == "") obj.INSPECTIONDATE = null;
            if (obj.CUSTOMDATE == "") obj.CUSTOMDATE = null;
            if (obj.CLEARCUSTOMDATE == "") obj.CLEARCUSTOMDATE = null;
            if (obj.BLTYPE == "拼箱分票" || obj.BLTYPE == "拼箱单票")
            {
                // For the two BLTYPE values checked here, CNTRTOTAL is built from the cargo
                // figures. For example, PKGS 10, KINDPKGS "CTNS", KGS 500 and CBM 2.5 give
                // "10CTNS/500KGS/2.5CBM".
                obj.CNTRTOTAL = obj.PKGS + obj.KINDPKGS + "/" + obj.KGS + "KGS/" + obj.CBM + "CBM";
            }
            // The key is captured here so the details can be saved and the record re-read under
            // it.
            string curkey = obj.BSNO;
            if (bOk)
            {
                //先保存主体验证信息
                ModelObjectDB db = new ModelObjectDB();
                // Detail rows are written only after the main record saves successfully.
                DBResult dr = db.Save(obj);
                if (dr.Success)
                {
                    //拼箱分票和单票不需要执行箱量等统计值更新触发器
                    if (obj.BLTYPE == "拼箱分票" || obj.BLTYPE == "拼箱单票")
                        dr = MsOpSeaeDAL.SaveDetail(curkey, detail, Convert.ToString(Session["USERID"]), false);
                    else
                        dr = MsOpSeaeDAL.SaveDetail(curkey, detail, Convert.ToString(Session["USERID"]), true);
                }
                else
                {
                    // The main save failed, so the number reserved above is released. sReturnNo is
                    // empty when no number was issued in this call.
                    MsSysBillNoSetDAL.DeleteBsNo(sReturnNo, "");
                }


                // The record is re-read by its key whether or not the save succeeded, so the
                // client gets whatever the database now holds.
                JsonResponse jsondata = new JsonResponse()
                {
                    Success = dr.Success,
                    Message = dr.Message,
                    Data = MsOpSeaeDAL.GetData("BSNO='" + SqlText(curkey) + "'")
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsondata)
                };
            }
            else
            {
                // Only a number issued in this call is released; CUSTNOs supplied by the client or
                // derived from a master are left alone.
                if (bRule1) MsSysBillNoSetDAL.DeleteBsNo(sReturnNo, "");
                JsonResponse jsondata = new JsonResponse()
                {
                    Success = false,
                    Message = cFeild + "重复,不允许保存！"
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsondata)
                };
            }
        }
        /// <summary>
        /// 保存海运出口箱明细
        /// </summary>
        public ContentResult SaveOpCtnDetail(string body)
        {
            string sErr = "";
            DBResult drr = null, failResult = null;
            // Each row is copied into a fresh model, with text fields trimmed and nulls turned
            // into empty strings. A GID of "*" marks a new row, which gets a new GUID and is
            // inserted; any other GID updates that row.
            List<MsOpCtnDetail> detail = JsonConvert.Deserialize<List<MsOpCtnDetail>>(body);
            if (detail != null)
            {
                foreach (MsOpCtnDetail det in detail)
                {
                    MsOpCtnDetail cx = new MsOpCtnDetail();
                    cx.CTN_ID = det.CTN_ID==null?"":det.CTN_ID.ToString().Trim();
                    cx.PKGS = det.PKGS;
                    cx.KINDPKGS = det.KINDPKGS==null?"":det.KINDPKGS.ToString().Trim();
                    cx.KGS = det.KGS;
                    cx.CBM = det.CBM;
                    cx.HSCODE = det.HSCODE==null?"":det.HSCODE.ToString().Trim();
                    cx.DESCRIPTION = det.DESCRIPTION==null?"":det.DESCRIPTION.ToString().Trim();
                    cx.MARKS = det.MARKS==null?"":det.MARKS.ToString().Trim();
                    cx.REMARK = det.REMARK==null?"":det.REMARK.ToString().Trim();
                    if (det.GID.ToString().Trim() == "*")
                    {
                        cx.GID = Guid.NewGuid().ToString().Trim();
                        cx.DbOperationType = DbOperationType.INSERT;
                    }
                    else
                    {
                        cx.GID = det.GID.ToString().Trim();
                        cx.DbOperationType = DbOperationType.UPDATE;
                    }
                    ModelObjectDB db = new ModelObjectDB();
                    drr = db.Save(cx);
                    // Saving continues past a failed row and the first failure is remembered. The
                    // response reports that failure, or else the last row's result. A null or
                    // empty body reports success with an empty message.
                    if (!drr.Success && failResult == null) failResult = drr;
                    if (drr.Message.ToString().IndexOf("插入重复键") > -1)
                    {
                        sErr+="重复数据不再重复插入！";
                    }
                }

            }


            if (failResult != null) drr = failResult;
            JsonResponse jsondata = new JsonResponse()
            {
                Success = drr == null || drr.Success,
                Message = drr == null ? "" : drr.Message,
                Data = ""
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsondata)
            };
        }
        /// <summary>
        /// 保存海运出口7栏舱单数据
        /// </summary>
        public ContentResult SaveOpManifest(string body, string bsno)
        {
            string sErr = "";
            DBResult drr = null, failResult = null;
            // Unlike container details, the "*" marker sits on BSNO here. New rows take the bsno
            // argument and keep the client's GID, while existing rows keep their own BSNO.
            List<MsOpSeaeManifest> detail = JsonConvert.Deserialize<List<MsOpSeaeManifest>>(body);
            if (detail != null)
            {
                foreach (MsOpSeaeManifest det in detail)
                {
                    MsOpSeaeManifest cx = new MsOpSeaeManifest();
                    cx.PKGS = det.PKGS;
                    cx.KINDPKGS = det.KINDPKGS == null ? "" : det.KINDPKGS.ToString().Trim();
                    cx.KGS = det.KGS;
                    cx.CBM = det.CBM;
                    cx.REMARK = det.REMARK == null ? "" : det.REMARK.ToString().Trim();
                    cx.MBLNO = det.MBLNO;
                    cx.SEALNO = det.SEALNO;
                    cx.CNTRNO = det.CNTRNO;
                    cx.DESCRIPTION = det.DESCRIPTION;
                    if (det.BSNO.ToString().Trim() == "*")
                    {
                        cx.GID = det.GID.ToString().Trim();
                        cx.BSNO = bsno;
                        cx.DbOperationType = DbOperationType.INSERT;
                    }
                    else
                    {
                        cx.GID = det.GID.ToString().Trim();
                        cx.BSNO = det.BSNO;
                        cx.DbOperationType = DbOperationType.UPDATE;
                    }
                    ModelObjectDB db = new ModelObjectDB();
                    drr = db.Save(cx);
                    if (!drr.Success && failResult == null) failResult = drr;
                    if (drr.Message.ToString().IndexOf("插入重复键") > -1)
                    {
                        sErr += "重复数据不再重复插入！";
                    }
                }

            }
            // Result handling matches SaveOpCtnDetail: the first failure wins, and with no rows
            // the response is success.
            if (failResult != null) drr = failResult;
            JsonResponse jsondata = new JsonResponse()
            {
                Success = drr == null || drr.Success,
                Message = drr == null ? "" : drr.Message,
                Data = ""
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsondata)
            };
        }

        /// <summary>
        /// 美加运保 查询
        /// </summary>
        public ContentResult GetAmsData(string condition)
        {
            MsOpSeaeAms obj = null;
            // The condition is only passed through SqlCondition.Checked; no session values narrow
            // it.
            obj = MsOpSeaeDAL.GetAmsData(SqlCondition.Checked(condition));
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", dates = obj });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 保存美加运保
        /// </summary>
        public ContentResult SaveAms(string data, string bsno)
        {
            MsOpSeaeAms obj = JsonConvert.Deserialize<MsOpSeaeAms>(data);
            // BSNO always comes from the bsno argument, whatever the posted data holds.
            obj.BSNO = bsno;
            // "*" marks a new record, which is inserted under a fresh GUID key. Any other AMSNO
            // updates the existing record.
            if (obj.AMSNO == "*")
            {
                obj.DbOperationType = DbOperationType.INSERT;
                obj.AMSNO = Guid.NewGuid().ToString();
            }
            else
            {
                obj.DbOperationType = DbOperationType.UPDATE;
                obj.ModelUIStatus = "E";
            }
            // The key is kept so the record can be re-read after saving, including the GUID just
            // generated for an insert.
            string currno = obj.AMSNO;
            ModelObjectDB db = new ModelObjectDB();
            DBResult dr = db.Save(obj);
            JsonResponse jsondata = new JsonResponse()
            {
                Success = dr.Success,
                Message = dr.Message,
                Data = MsOpSeaeDAL.GetAmsData("AMSNO='" + SqlText(currno) + "'")
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsondata)
            };
        }

    }
}
