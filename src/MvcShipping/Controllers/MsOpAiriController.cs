/*
 * Serves the MsOpAiri business screens. Parameterless actions return views, while the data actions
 * read the user, display name and company from Session, call MsOpAiriDAL and the bill-number
 * helpers, and reply with JSON inside a ContentResult. List actions get the whole result from the
 * DAL and page it in memory. Saving first settles CUSTNO by reusing a master's number or reserving
 * a new one, then runs duplicate checks built as SQL condition text with EscapeSql, and only then
 * saves through ModelObjectDB. A reserved number is released through DeleteBsNo when the checks or
 * the save fail, and deletion is refused while fees exist.
 */
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.DAL.MsOpAiriDAL;
using CalbeRo.MvcShipping.DAL.MsOpApplyDAL;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpAiri;
using CalbeRo.MvcShipping.Models.MsOpApply;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsOpAiriController : Controller
    {
        /// <summary>
        /// 主页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            // Each parameterless action here only renders the view of the same name; the views
            // load their data through the ContentResult actions further down.
            return View();
        }

        /// <summary>
        /// 编辑页，配合添加
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 我的界面发起订单编辑页，配合添加
        /// </summary>
        /// <returns></returns>
        public ActionResult SaleEdit()
        {
            return View();
        }

        /// <summary>
        /// 销售订单主页面
        /// </summary>
        /// <returns></returns>
        public ActionResult SaleIndex()
        {
            return View();
        }

        /// <summary>
        /// 费用登记主列表
        /// </summary>
        /// <returns></returns>
        public ActionResult FeeEdit()
        {
            return View();
        }

        /// <summary>
        /// 分提单号一览
        /// </summary>
        /// <returns></returns>
        public ActionResult FenList()
        {
            return View();
        }

        /// <summary>
        /// 空运5联单
        /// </summary>
        /// <returns></returns>
        public ActionResult AiriFeeView()
        {
            return View();
        }

        /// <summary>
        /// 空运费用登记
        /// </summary>
        /// <returns></returns>
        public ActionResult FeeAmendEdit()
        {
            return View();
        }

        /// <summary>
        /// 空运收提单登记
        /// </summary>
        /// <returns></returns>
        public ActionResult ReceiptEdit()
        {
            return View();
        }

        /// <summary>
        /// 空运出提单登记
        /// </summary>
        /// <returns></returns>
        public ActionResult BillEdit()
        {
            return View();
        }
        /// <summary>
        /// 分提单号登记
        /// </summary>
        /// <returns></returns>
        public ActionResult FenEdit()
        {
            return View();
        }
        /// <summary>
        /// 批量费用登记
        /// </summary>
        /// <returns></returns>
        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }

        /// <summary>
        /// 退关、历史业务
        /// </summary>
        /// <returns></returns>
        public ActionResult HistryFeeIndex()
        {
            return View();
        }
        /// <summary>
        /// 退关、历史业务2
        /// </summary>
        /// <returns></returns>
        public ActionResult HistryBillIndex()
        {
            return View();
        }
        /// <summary>
        /// 分提单号一览
        /// </summary>
        /// <returns></returns>
        public ActionResult FenBillList()
        {
            return View();
        }

        /// <summary>
        /// 批量分提单号
        /// </summary>
        /// <returns></returns>
        public ActionResult PiLiangFenFee() {
            return View();
        }

        /// <summary>
        /// 业务修改
        /// </summary>
        /// <returns></returns>
        public ActionResult EditView()
        {
            return View();
        }

        /// <summary>
        /// 获取主列表数据
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string load)
        {
            // The DAL returns every matching row, scoped by the session's user, display name and
            // company, and paging happens here afterwards. Convert.ToString turns a missing
            // session value into an empty string.
            List<MsOpAiri> list = DAL.MsOpAiriDAL.MsOpAiriDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, load);
            // Example: with 35 rows, start=20 and limit=10 give rows 21 to 30. A start past the
            // end gives an empty page, while totalCount still reports all 35.
            IEnumerable<MsOpAiri> list2 = list.Skip(start).Take(limit);
            string data = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list2.ToList()
            });
            return new ContentResult { Content = data };
        }

        public ContentResult GetSaleDataList(int start, int limit, string sort, string condition, string load)
        {
            // Only the display name scopes this list, unlike GetDataList, which also passes user
            // and company; paging works the same way.
            List<MsOpAiri> list = DAL.MsOpAiriDAL.MsOpAiriDAL.GetSaleDataList(condition, Convert.ToString(Session["SHOWNAME"]), sort, load);
            IEnumerable<MsOpAiri> list2 = list.Skip(start).Take(limit);
            string data = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list2.ToList()
            });
            return new ContentResult { Content = data };
        }

        public ContentResult GetDataListStr(string sort, string condition)
        {
            // The DAL builds a single string here rather than a list, and it is returned unpaged
            // as the datast field.
            string datast = DAL.MsOpAiriDAL.MsOpAiriDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string data = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                   datast = datast
            });
            return new ContentResult { Content = data };
        }


        /// <summary>
        /// Feeds the edit form with either a stored record or a new pre-filled one.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            MsOpAiri msopairi = null;
            // Only handle "edit" loads a stored record; any other handle, or an edit whose
            // condition matches nothing, falls through to a blank record.
            if (handle == "edit")
            {
                msopairi = DAL.MsOpAiriDAL.MsOpAiriDAL.GetData(condition);
            }
            if (msopairi == null)
            {
                // A new record starts with operator, input person and customer service all set to
                // the current display name, so the form opens pre-filled.
                msopairi = new MsOpAiri();
                msopairi.OP = Convert.ToString(Session["SHOWNAME"]);
                msopairi.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                msopairi.CUSTSERVICE = Convert.ToString(Session["SHOWNAME"]);
            }
            string data = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = msopairi
            });
            return new ContentResult { Content = data };
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string data2)
        {
            // Merges two JSON objects into one by turning the first's closing brace into a comma
            // and dropping the second's opening brace: {"A":1} and {"B":2} become {"A":1,"B":2}.
            // This holds only for flat objects, since every brace in both strings is replaced.
            string str = data.Replace("}", ",") + data2.Replace("{", "");
            MsOpAiri msopairi = JsonConvert.Deserialize<MsOpAiri>(str);
            // check turns false on any duplicate. checkstr keeps the label of the last duplicate
            // found, so with several duplicates only the latest check's label reaches the message.
            bool check = true; string checkstr = "";
            // istag means a bill-number rule exists for this business type, shown by a non-empty
            // BILLTYPE.
            bool istag = false;
            // isFenCustNo records that a new number was reserved in this request, so it can be
            // released if validation fails.
            bool isFenCustNo = false;
            SysBillNoSet sysbillnoset = MsSysBillNoSetDAL.GetData("OPLBNAME='空运进口'", Convert.ToString(Session["COMPANYID"]), "");
            if (sysbillnoset.BILLTYPE != "") istag = true;
            // An empty CUSTNO is filled in, and only when a numbering rule exists. A supplied
            // CUSTNO is instead checked for uniqueness within the company, excluding this record's
            // own BSNO.
            if (msopairi.CUSTNO == "")
            {
                if (istag)
                {
                    SysParamSet CustnoE = MsSysParamSetDAL.GetData("PARAMNAME='FENCUSTNOE'");
                    // A split record, one whose MASTERNO is set and differs from BSNO, reuses its
                    // master's number only when the FENCUSTNOE parameter is "1". Otherwise a new
                    // number is generated from the rule using ETA and ACCDATE.
                    if (CustnoE.PARAMVALUE == "1" && msopairi.MASTERNO != "" && msopairi.BSNO != msopairi.MASTERNO)
                    {
                        //是分票则获取主单的单号 以防止单号累计SO多个分票
                        msopairi.CUSTNO = MsSysBillNoSetDAL.GetFenCustNo(msopairi.MASTERNO, "op_airi");
                    }
                    else {
                        msopairi.CUSTNO = MsSysBillNoSetDAL.GetBillNo(sysbillnoset, msopairi.ETA.ToString().Trim(), msopairi.ACCDATE.ToString().Trim(), "", "");
                        isFenCustNo = true;
                    }
                }
            }
            else
            {
                // The condition is assembled as SQL text; EscapeSql doubles the quotes inside each
                // value before it is inserted.
                string cuswhr = "BSNO<>'" + EscapeSql(msopairi.BSNO) + "' AND CUSTNO='" + EscapeSql(msopairi.CUSTNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"]))+"'";
                int custcount = DAL.MsOpAiriDAL.MsOpAiriDAL.GetRdCount(cuswhr);
                if (custcount != 0)
                {
                    check = false;
                    checkstr = "委托编号";
                }
            }
            // A record arriving without a company takes the session's company.
            if (msopairi.CORPID == "" || msopairi.CORPID == null)
            {
                msopairi.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            // The master bill number must not appear under another master group in the company.
            // Rows whose MASTERNO equals this BSNO are excluded, so split records of the same
            // master may share it. Records of the BLTYPE named here skip the check entirely.
            if (msopairi.MBLNO != "" && msopairi.MBLNO != null && msopairi.BLTYPE != "空运分票")
            {
                string custwhr = "MASTERNO<>'" + EscapeSql(msopairi.BSNO) + "' AND MBLNO='" + EscapeSql(msopairi.MBLNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'";
                int billcount = DAL.MsOpAiriDAL.MsOpAiriDAL.GetRdCount(custwhr);
                if (billcount != 0)
                {
                    check = false;
                    checkstr = "主提单号";
                }
            }
            if (msopairi.HBLNO != "" && msopairi.HBLNO != null)
            {
                // The house bill number must be unique within the company across all other
                // records.
                string custwhr = "BSNO<>'" + EscapeSql(msopairi.BSNO) + "' AND HBLNO='" + EscapeSql(msopairi.HBLNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'";
                int billcount = DAL.MsOpAiriDAL.MsOpAiriDAL.GetRdCount(custwhr);
                if (billcount != 0)
                {
                    check = false;
                    checkstr = "分提单号";
                }
            }
            if (msopairi.ORDERNO != "" && msopairi.ORDERNO != null)
            {
                // The order number must likewise be unique within the company, excluding this
                // record.
                string custwhr = "BSNO<>'" + EscapeSql(msopairi.BSNO) + "' AND ORDERNO='" + EscapeSql(msopairi.ORDERNO) + "' and CORPID='" + EscapeSql(Convert.ToString(Session["COMPANYID"])) + "'";
                int billcount = DAL.MsOpAiriDAL.MsOpAiriDAL.GetRdCount(custwhr);
                if (billcount != 0)
                {
                    check = false;
                    checkstr = "订舱编号";
                }
            }
            // A new record gets input person and creation time, and both status flags are reset to
            // false. "edit" marks the model for update, and any other opstatus value marks it for
            // deletion.
            if (opstatus == "add")
            {
                msopairi.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                msopairi.BSDATE = Convert.ToDateTime(System.DateTime.Now);
                msopairi.BSSTATUS = false;
                msopairi.FEESTATUS = false;
                msopairi.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                msopairi.DbOperationType = DbOperationType.Edit;
                msopairi.ModelUIStatus = "E";
            }
            else
            {
                msopairi.DbOperationType = DbOperationType.Delete;
            }
            // A record without a master becomes its own master by taking its BSNO.
            if (msopairi.MASTERNO == null || msopairi.MASTERNO == "")
            {
                msopairi.MASTERNO = msopairi.BSNO;
            }
            // Empty date strings become null, so they are stored as null rather than as empty
            // text.
            if (msopairi.ETA == "") msopairi.ETA = null;
            if (msopairi.ETD == "") msopairi.ETD = null;
            if (msopairi.STLDATE == "") msopairi.STLDATE = null;
            if (msopairi.INSPECTIONDATE == "") msopairi.INSPECTIONDATE = null;
            if (msopairi.CUSTOMDATE == "") msopairi.CUSTOMDATE = null;
            if (msopairi.CHANGEDOCDATE == "") msopairi.CHANGEDOCDATE = null;
            msopairi.PORTLOAD = DAL.MsBaseInfoDAL.MsBaseInfoDAL.DelPortCn(msopairi.PORTLOAD);   
            msopairi.PORTDISCHARGE = DAL.MsBaseInfoDAL.MsBaseInfoDAL.DelPortCn(msopairi.PORTDISCHARGE);
            // BSNO is captured before the save so the stored record can be reloaded and returned
            // to the client, whether or not the save succeeded.
            string ttt = msopairi.BSNO;
            if (check)
            {
                ModelObjectDB objectDb = new ModelObjectDB();
                DBResult result = objectDb.Save(msopairi);
                // The number released here is whatever CUSTNO holds, whether it was reserved in
                // this request or supplied by the client.
                if (result.Success == false)
                {
                    //如果保存失败，则清除刚才预留的订单信息
                    MsSysBillNoSetDAL.DeleteBsNo(msopairi.CUSTNO, "");
                }
                JsonResponse json = new JsonResponse { Success = result.Success, Message = result.Message, Data = DAL.MsOpAiriDAL.MsOpAiriDAL.GetData("BSNO='" + EscapeSql(ttt) + "'") };
                string back = JsonConvert.Serialize(json);
                return new ContentResult { Content = back };
            }
            else
            {
                // Only a number newly reserved in this request is released; a reused master number
                // or a client-supplied one is kept.
                if (isFenCustNo) //如果已经 取得单号且 保存失败，则清除刚才预留的单号信息
                    MsSysBillNoSetDAL.DeleteBsNo(msopairi.CUSTNO, "");
                JsonResponse json = new JsonResponse { Success = false, Message = checkstr + "重复,不允许保存！" };
                string back = JsonConvert.Serialize(json);
                return new ContentResult { Content = back };
            }
        }

        /// <summary>
        /// 获取分列表数据
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFenList(int start, int limit, string sort, string condition)
        {
            // Uses the same in-memory paging as GetDataList, over the split-record list.
            List<MsOpAiri> list = DAL.MsOpAiriDAL.MsOpAiriDAL.GetFenList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<MsOpAiri> list2 = list.Skip(start).Take(limit);
            string data = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list2.ToList()
            });
            return new ContentResult { Content = data };
        }

        /// <summary>
        /// 用于空运5联单
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataListSum(int start, int limit, string sort, string condition)
        {
            // The summary list is returned whole, so totalCount equals the number of rows sent.
            List<MsOpAiriSum> list = DAL.MsOpAiriDAL.MsOpAiriDAL.GetDataListSum(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string data = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list.ToList()
            });
            return new ContentResult { Content = data };
        }

        /// <summary>
        /// Saves a batch of split records under master bsno after giving each one a CUSTNO and
        /// checking its house bill number.
        /// </summary>
        public ContentResult SaveFen(string bsno, string fenbody)
        {
            // Each element of fenbody is one split record. A null deserialization result skips the
            // loop, and an empty batch then goes to SaveFenList.
            List<MsOpAiri> body = JsonConvert.Deserialize<List<MsOpAiri>>(fenbody);
            List<MsOpAiri> body2 = new List<MsOpAiri>();
            bool check = true;
            string checkstr = "";
            if (body != null)
            {
                foreach (MsOpAiri msopairi in body)
                {
                    if (msopairi.CUSTNO == "")
                    {
                        // The numbering rule and the parameter are looked up again for each record
                        // that has no CUSTNO.
                        SysBillNoSet sysbillnoset = MsSysBillNoSetDAL.GetData("OPLBNAME='空运进口'", Convert.ToString(Session["COMPANYID"]), "");
                        SysParamSet CustnoE = MsSysParamSetDAL.GetData("PARAMNAME='FENCUSTNOE'");
                        // In this batch path the master's number is reused when FENCUSTNOE is
                        // anything other than "1" and the record is a split. Otherwise a fresh
                        // number is generated from ETA and ACCDATE.
                        if (CustnoE.PARAMVALUE != "1" && msopairi.MASTERNO != "" && msopairi.BSNO != msopairi.MASTERNO)
                        {
                            //是分票则获取主单的单号，分提单号SO
                            msopairi.CUSTNO = MsSysBillNoSetDAL.GetFenCustNo(msopairi.MASTERNO, "op_airi");
                        }
                        else {
                            msopairi.CUSTNO = MsSysBillNoSetDAL.GetBillNo(sysbillnoset, msopairi.ETA.ToString().Trim(), msopairi.ACCDATE.ToString().Trim(), "", "");
                        }
                    }
                    if (msopairi.ETA == "") msopairi.ETA = null;
                    if (msopairi.ETD == "") msopairi.ETD = null;
                    if (msopairi.STLDATE == "") msopairi.STLDATE = null;
                    if (msopairi.HBLNO != "" && msopairi.HBLNO != null)
                    {
                        int count = DAL.MsOpAiriDAL.MsOpAiriDAL.GetRdCount("BSNO<>'" + EscapeSql(msopairi.BSNO) + "' AND HBLNO='" + EscapeSql(msopairi.HBLNO) + "'");
                        if (count != 0)
                        {
                            check = false;
                            // Duplicates are prepended, so duplicates A and then B give checkstr
                            // "B,A,".
                            checkstr = msopairi.HBLNO + "," + checkstr;
                        }
                        else
                        {
                            body2.Add(msopairi);
                        }
                    }
                    else
                    {
                        body2.Add(msopairi);
                    }
                }
            }
            HcUtility.Comm.DBResult dr = null;
            // One duplicate rejects the whole batch and nothing is saved. Otherwise body2 holds
            // every record and is saved with the master bsno and the session company.
            if (!check)
            {
                JsonResponse json = new JsonResponse { Success = false, Message = "分提单号:" + checkstr + "分提单号重复,请修改后重新保存！" };
                string back = JsonConvert.Serialize(json);
                return new ContentResult { Content = back };
            }
            else
            {
                dr = DAL.MsOpAiriDAL.MsOpAiriDAL.SaveFenList(bsno, body2, Convert.ToString(Session["COMPANYID"]));
                JsonResponse json = new JsonResponse { Success = dr.Success, Message = dr.Message };
                string back = JsonConvert.Serialize(json);
                return new ContentResult { Content = back };
            }
        }

        /// <summary>
        /// 删除分单
        /// </summary>
        /// <param name="fenbody"></param>
        /// <returns></returns>
        public ContentResult DeleteFen(string fenbody)
        {
            List<MsOpAiri> body = JsonConvert.Deserialize<List<MsOpAiri>>(fenbody);
            HcUtility.Comm.DBResult dr = null;
            bool check = true;
            string checkstr = "";
            if (body != null)
            {
                foreach (MsOpAiri msopairi in body)
                {
                    // GetFeeCount returning true means fees exist for that record. Such records
                    // are skipped and listed, while the others are deleted at once, so a batch can
                    // end partly deleted.
                    bool chk = DAL.MsOpAiriDAL.MsOpAiriDAL.GetFeeCount(msopairi.BSNO);
                    if (chk)
                    {
                        check = false;
                        checkstr = msopairi.HBLNO + "," + checkstr;
                    }
                    else
                    {
                        dr = DAL.MsOpAiriDAL.MsOpAiriDAL.DeleteFen(msopairi.BSNO);
                    }
                }
            }
            JsonResponse json;
            if (!check)
            {
                json = new JsonResponse { Success = true, Message = "分提单号:" + checkstr + "存在费用信息，无法直接删除！" };
            }
            else
            {
                // dr holds the result of the last deletion made in the loop.
                json = new JsonResponse { Success = dr.Success, Message = dr.Message };
            }
            string data = JsonConvert.Serialize(json);
            return new ContentResult { Content = data };
        }

        /// <summary>
        /// 批量添加主单配合分单取消添加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult CancelFenAdd(string data)
        {
            List<MsOpAiri> body = JsonConvert.Deserialize<List<MsOpAiri>>(data);
            HcUtility.Comm.DBResult dr = null;
            if (body != null)
            {
                foreach (MsOpAiri msopairi in body)
                {
                    // Each record is cancelled in turn, and the reply reports only the last call's
                    // result.
                    dr = DAL.MsOpAiriDAL.MsOpAiriDAL.CancelFenAdd(msopairi.BSNO);
                }
            }
            JsonResponse json = new JsonResponse { Success = dr.Success, Message = dr.Message };
            string data2 = JsonConvert.Serialize(json);
            return new ContentResult { Content = data2 };
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // The record must carry its BSNO and CUSTNO. BSNO drives the fee check and the delete,
            // and CUSTNO drives the number release.
            MsOpAiri msopairi = JsonConvert.Deserialize<MsOpAiri>(data);
            bool check = DAL.MsOpAiriDAL.MsOpAiriDAL.GetFeeCount(msopairi.BSNO);
            if (check)
            {
                JsonResponse json = new JsonResponse { Success = false, Message = "此票业务存在费用，请先删除费用才能删除此票业务！" };
                string back = JsonConvert.Serialize(json);
                return new ContentResult { Content = back };
            }
            else
            {
                ModelObjectDB objectDb = new ModelObjectDB();
                DBResult result = objectDb.Delete(msopairi);
                if (result.Success == true)
                {
                    // After a successful delete the record's CUSTNO goes to DeleteBsNo, the same
                    // call Save uses to release a reserved number.
                    MsSysBillNoSetDAL.DeleteBsNo(msopairi.CUSTNO, "");
                }
                JsonResponse json = new JsonResponse { Success = result.Success, Message = result.Message };
                string back = JsonConvert.Serialize(json);
                return new ContentResult { Content = back };
            }
        }

        /// <summary>
        /// 保存报关委托
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveBG(string data, string data2)
        {
            // Uses the same brace merge as Save; the merged record supplies the fields copied into
            // a new MsOpApply.
            string str = data.Replace("}", ",") + data2.Replace("{", "");
            MsOpAiri msopairi = JsonConvert.Deserialize<MsOpAiri>(str);
            MsOpApply msopapply = new MsOpApply();
            // When the rule for type "4" is active, the apply record gets a CUSTNO from the code
            // rule; otherwise CUSTNO keeps the value the new MsOpApply starts with.
            bool BS_CASBILLRULE = DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetRuleUse("委托编号", "4");
            if (BS_CASBILLRULE)
            {
                msopapply.CUSTNO = DAL.MsOpApplyDAL.MsOpApplyDAL.getCodeRule("委托编号", "CUSTNO", msopapply.BSDATE.ToString().Trim(), msopapply.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }
            if (msopapply.CORPID == "" || msopapply.CORPID == null)
            {
                msopapply.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            // MASTERNO links the new apply record to the source record's BSNO.
            msopapply.MASTERNO = msopairi.BSNO;
            msopapply.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            msopapply.BSDATE = Convert.ToDateTime(System.DateTime.Now);
            msopapply.DbOperationType = DbOperationType.Add;
            msopapply.CUSTOMERNAME = msopairi.CUSTOMERNAME;
            msopapply.MBLNO = msopairi.MBLNO;
            msopapply.VESSEL = msopairi.VESSEL;
            msopapply.BSSOURCE = msopairi.BSSOURCE;
            msopapply.BSSOURCEDETAIL = msopairi.BSSOURCEDETAIL;
            msopapply.ETD = msopairi.ETD;
            msopapply.ETA = msopairi.ETA;
            msopapply.PKGS = msopairi.PKGS;
            msopapply.KGS = msopairi.KGS;
            msopapply.CBM = msopairi.CBM;
            msopapply.PORTLOAD = msopairi.PORTLOAD;
            msopapply.PORTDISCHARGE = msopairi.PORTDISCHARGE;
            msopapply.SALE = msopairi.SALE;
            msopapply.SALEDEPT = msopairi.SALEDEPT;
            // BSTYPE "4" matches the type passed to GetRuleUse above.
            msopapply.BSTYPE = "4";
            msopapply.CUSTOMNO = msopairi.CUSTOMNO;
            msopapply.CUSTOMDATE = msopairi.CUSTOMDATE;
            msopapply.INSPECTIONNO = msopairi.INSPECTIONNO;
            msopapply.INSPECTIONDATE = msopairi.INSPECTIONDATE;
            msopapply.ENTERP = msopairi.ENTERP;
            msopapply.ENTERPID = msopairi.ENTERPID;
            ModelObjectDB objectDb = new ModelObjectDB();
            // The DBResult message is replaced by a fixed success or failure text, so the
            // underlying error text is not returned to the client.
            DBResult result = objectDb.Save(msopapply);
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
            JsonResponse json = new JsonResponse { Success = result.Success, Message = result.Message };
            string back = JsonConvert.Serialize(json);
            return new ContentResult { Content = back };
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: it's becomes
        /// it''s. A null value is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }
    }
}
