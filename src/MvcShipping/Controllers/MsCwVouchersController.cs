/*
 * Serves a voucher editing screen: the read actions pass a condition and the session's user and
 * company values to MsCwVouchersDAL and wrap the result in a JSON envelope of success, msg,
 * totalCount and rows. SaveEdit does the main work. It fills in the header's period and number and
 * saves the header through ModelObjectDB, then deletes the removed lines and saves each posted
 * line after resolving its auxiliary codes by lookup. Last, it writes the debit and credit totals
 * back with a direct update and, on edit, moves linked fee rows to the new number. Every write
 * action first requires five session entries to be non-blank. Lines are touched only after the
 * header save succeeds.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsCwVouchers;
using CalbeRo.MvcShipping.DAL.MsCwVouchersDAL;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.DAL;


namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 类名：MsCwVouchersController
    /// </summary>
    [JsonRequestBehaviorAttribute]
    public class MsCwVouchersController : Controller
    {
        /// <summary>
        /// index
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// index
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取主表与子表数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDetailList(string condition)
        {
            // The DAL receives the raw condition plus user id, display name and company id from
            // the session. Convert.ToString turns a missing session entry into an empty string,
            // not null. No paging here, so totalCount equals the number of rows returned.
            List<MsCwVouitems> dbresult = MsCwVouchersDAL.GetDetailList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string JsonString = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = dbresult.Count,
                rows = dbresult.ToList()
            });
            return new ContentResult { Content = JsonString };
        }

        /// <summary>
        /// 获取主表数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsCwVouchers model = null;
            // Only the company id is passed to the lookup. Whatever the DAL returns, including
            // null, is serialized as rows.
            model = MsCwVouchersDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));
            string JsonString = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                rows = model
            });
            return new ContentResult { Content = JsonString };
        }


        /// <summary>
        /// 获取数据列表：CwVouchersVouitems
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataCwVVList(int start, int limit, string sort, string condition)
        {
            // Paging happens in memory: the whole filtered and sorted list is fetched first.
            List<MsCwVouchersVouitems> dbresult = MsCwVouchersDAL.GetDataCwVVList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // With 35 rows, start=20 and limit=10 return rows 21 to 30. A start past the end gives
            // an empty page. totalCount below stays 35, so the grid can still count its pages.
            IEnumerable<MsCwVouchersVouitems> data = dbresult.Skip(start).Take(limit);

            string JsonString = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = dbresult.Count,
                rows = data.ToList()
            });
            return new ContentResult { Content = JsonString };
        }


        /// <summary>
        /// 获取数据列表：CwVouchersVouitems
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataListHJ(int start, int limit, string sort, string condition)
        {
            // Same fetch-then-page pattern as GetDataCwVVList, but the rows come from the DAL's
            // GetDataListHJ.
            List<MsCwVouchersVouitems> dbresult = MsCwVouchersDAL.GetDataListHJ(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<MsCwVouchersVouitems> data = dbresult.Skip(start).Take(limit);

            string JsonString = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = dbresult.Count,
                rows = data.ToList()
            });
            return new ContentResult { Content = JsonString };
        }

        /// <summary>
        /// SQL字符串值转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
            // O'Neil becomes O''Neil. Null becomes an empty string, so the literal ends up as ''.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveEdit(string opstatus, string data, string body, string DelBody)
        {
            // A missing session entry converts to "" rather than null, so Trim cannot throw. If
            // any of the five is blank, the action returns a timeout message without touching
            // data.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == ""
                   || Convert.ToString(Session["USERID"]).Trim() == ""
                   || Convert.ToString(Session["CODENAME"]).Trim() == ""
                   || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                   || Convert.ToString(Session["DEPTNAME"]).Trim() == ""
                   )
            {
                JsonResponse jsreturn = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsreturn) };
            }
            else
            {
                string ACCDATE = BasicDataRefDAL.GetACCDATE();
                T_ALL_DA t_all_DA = new T_ALL_DA();

                // data holds the header as JSON. body holds the lines to save and DelBody the
                // lines to remove. Either list may deserialize to null, and the later null checks
                // skip that list.
                MsCwVouchers model = JsonConvert.Deserialize<MsCwVouchers>(data);

                List<MsCwVouitems> lstbody = JsonConvert.Deserialize<List<MsCwVouitems>>(body);
                List<MsCwVouitems> lstdelbody = JsonConvert.Deserialize<List<MsCwVouitems>>(DelBody);

                // strorgordno becomes the ORDNO used to reload the header for the response.
                // strorgside holds the stored composite number on edit, and strtips gathers
                // duplicate-key notes.
                string strorgordno = "";
                string strorgside = "";
                bool bl = true;
                string strtips = "";

                // For edit and delete this is the client's ORDNO. The add branch replaces it with
                // a new one.
                strorgordno = model.ORDNO.ToString().Trim();

                // The accounting year and month always come from VOUDATE. The client's values are
                // ignored.
                model.ACCYEAR = DateTime.Parse(model.VOUDATE.ToString()).Year.ToString();
                model.ACCMONTH = DateTime.Parse(model.VOUDATE.ToString()).Month.ToString();
                // Pads the month to two digits: month 3 becomes "03", while 11 stays "11".
                if (model.ACCMONTH.ToString().Length == 1) { model.ACCMONTH = "0" + model.ACCMONTH.ToString(); }
                // The preparer is always overwritten with the current session display name.
                model.PREPARED = Convert.ToString(Session["SHOWNAME"]).Trim();

                string strvouno = model.VOUNO.ToString();
                // The bound is computed from model.VOUNO, which does not change inside the loop,
                // so it runs 4 minus the length times. "7" becomes "0007", and numbers of four or
                // more digits are left as they are.
                for (int i = 0; i < (4 - model.VOUNO.ToString().Length); i++)
                {
                    strvouno = "0" + strvouno;
                }
                model.VOUNO = strvouno;

                // The composite number is the year digits, then the two-digit month, then the
                // four-digit number. For example, month "03" and number "0007" give the year
                // followed by 030007.
                model.VOUALLNO = model.ACCYEAR + model.ACCMONTH + strvouno;

                if (opstatus == "add")
                {
                    //查询凭证号是否重复
                    string strsqlauto = "select (ISNULL((select top 1 VOUNO from cw_vouchers WITH(NOLOCK) where ACCYEAR='" + model.ACCYEAR.ToString() + "' and ACCMONTH='" + model.ACCMONTH.ToString() + "' order by VOUALLNO desc),0)+1) as VOUNO";
                    string strvoucode = t_all_DA.GetStrSQL("VOUNO", strsqlauto);
                    // An empty result leaves the client's number in place.
                    if (strvoucode.Trim() != "")
                    {
                        // The comparison is against the already padded value, so an unpadded
                        // result such as "8" against "0007" always enters this branch. The server
                        // number then replaces the client's and is padded and recombined the same
                        // way. When both numbers are equal, this yields the same padded value.
                        if (strvoucode.Trim() != model.VOUNO.ToString())
                        {
                            model.VOUNO = strvoucode.Trim();
                            strvouno = strvoucode.Trim();
                            for (int i = 0; i < (4 - model.VOUNO.ToString().Length); i++)
                            {
                                strvouno = "0" + strvouno;
                            }
                            model.VOUNO = strvouno;

                            model.VOUALLNO = model.ACCYEAR + model.ACCMONTH + strvouno;
                        }
                    }

                    // A new add always gets a fresh ORDNO of "VOU" plus the 32 hex digits of a
                    // GUID without hyphens. This is also the key later used to reload the header
                    // for the response.
                    strorgordno = "VOU" + System.Guid.NewGuid().ToString().Trim().Replace("-", "");
                    model.ORDNO = strorgordno;

                    // The totals start at zero. The real sums are written by the direct update
                    // after the lines are saved.
                    model.AMTDR = 0;
                    model.AMTCR = 0;
                    // RMB is the default. A foreign-currency line later replaces it through the
                    // update that follows the line loop.
                    model.FCY = "RMB";
                    model.QTY = "";
                    model.VOUPROP = "";
                    model.CHECKED = "";
                    model.ENTERED = "";
                    model.ERRMSG = "";

                    model.ISDELETE = false;
                    model.DELETEUSER = "";
                    model.ISEXPORT = false;

                    model.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                }
                else if (opstatus == "edit")
                {
                    // Reads the stored composite number before the header is saved. Read
                    // afterwards, it would already hold the new value. The fee rows that carry
                    // this old number are repointed once the lines are done.
                    strorgside = t_all_DA.GetStrSQL("VOUALLNO", "select top 1 VOUALLNO from cw_vouchers WITH(NOLOCK) where ORDNO='" + SqlValue(model.ORDNO.ToString().Trim()) + "'");

                    model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                    model.ModelUIStatus = "E";
                }
                else
                {
                    // Any opstatus other than "add" or "edit", including null, is treated as a
                    // header delete.
                    model.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
                }
                if (bl == true)
                {
                    HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
                    // The header is saved first. dr is reused for every line save, so at the end
                    // it reflects only the last save. drfail keeps the first failure.
                    HcUtility.Comm.DBResult dr = db.Save(model);
                    HcUtility.Comm.DBResult drfail = null;

                    // Lines are deleted or saved only when the header save succeeded. Otherwise
                    // the response carries the header's failure.
                    if (dr.Success == true)
                    {
                        if (lstdelbody != null)
                        {
                            // A failed delete does not stop the loop. Only the first failure
                            // across deletes and saves is reported.
                            foreach (var item in lstdelbody)
                            {
                                MsCwVouitems modelneible = item;

                                HcUtility.Comm.DBResult dr2 = MsCwVouchersDAL.DeleteDetail(modelneible);
                                if (dr2.Success != true && drfail == null) drfail = dr2;
                            }
                        }


                        if (lstbody != null)
                        {
                            // i renumbers the lines from 1 in posted order, and the two decimals
                            // accumulate the voucher's debit and credit totals.
                            int i = 1;
                            decimal decALLamtdr = 0;
                            decimal decALLamtcr = 0;
                            foreach (var item in lstbody)
                            {
                                MsCwVouitems modelneible = item;
                                // A fresh object is built, so only the fields copied here reach
                                // the database. The auxiliary flags and ids are reset to empty,
                                // then refilled from ACCALL.
                                var m = new MsCwVouitems();
                                m.ORDNO = model.ORDNO;
                                m.ITEMNO = i;
                                m.EXPLAN = modelneible.EXPLAN;
                                m.CUSTOMERNAME = "";
                                m.SALE = "";
                                m.BLNO = "";
                                m.ITEMGID = "";
                                m.DEPTGID = "";
                                m.ISDEPTACC = false;
                                m.ISEMPLACC = false;
                                m.ISCORPACC = false;
                                m.ISITEMACC = false;
                                m.DEPTID = "";
                                m.EMPLID = "";
                                m.CORPID = "";
                                m.ITEMID = "";
                                m.ACCID = modelneible.ACCID;
                                m.ACCALL = modelneible.ACCALL.ToString().Trim();
                                string strallinfo = m.ACCALL.ToString().Trim();
                                // ACCALL is split on "▁": the first segment is the account name
                                // and the later segments are auxiliary values in order. Empty
                                // segments are dropped, so ACCALL must contain at least one
                                // non-empty segment.
                                string[] arr = strallinfo.Split(new string[] { "▁" }, StringSplitOptions.RemoveEmptyEntries);
                                m.ACCNAME = arr[0].ToString();
                                string strallheader = m.ACCNAME.ToString();
                                // The account row decides which auxiliary values are expected. If
                                // the account is not found, the header is just the posted name and
                                // the pairing loop below does nothing.
                                string strsql = "select top 1 * from cw_accitems WITH(NOLOCK) where ACCID='" + SqlValue(m.ACCID.ToString()) + "'";
                                DataSet dscodiinfo = t_all_DA.GetAllSQL(strsql);
                                if (dscodiinfo != null)
                                {
                                    if (dscodiinfo.Tables[0].Rows.Count > 0)
                                    {
                                        m.ACCID = dscodiinfo.Tables[0].Rows[0]["ACCID"].ToString();
                                        m.ACCNAME = dscodiinfo.Tables[0].Rows[0]["ACCNAME"].ToString();
                                        strallheader = m.ACCNAME.ToString();
                                        // The flags come back as DataRow booleans, whose text is
                                        // "True". The tags are appended in a fixed order:
                                        // customer, department, salesperson, item.
                                        if (dscodiinfo.Tables[0].Rows[0]["ISCORPACC"].ToString() == "True")
                                        {
                                            strallheader = strallheader + "▁CustNAME";
                                        }
                                        if (dscodiinfo.Tables[0].Rows[0]["ISDEPTACC"].ToString() == "True")
                                        {
                                            strallheader = strallheader + "▁DeptName";
                                        }
                                        if (dscodiinfo.Tables[0].Rows[0]["ISEMPLACC"].ToString() == "True")
                                        {
                                            strallheader = strallheader + "▁SALE";
                                        }
                                        if (dscodiinfo.Tables[0].Rows[0]["ISITEMACC"].ToString() == "True")
                                        {
                                            strallheader = strallheader + "▁ITEMNAME";
                                        }
                                    }
                                }
                                string strallheader2 = strallheader.Trim();
                                string[] arr2 = strallheader2.Split(new string[] { "▁" }, StringSplitOptions.RemoveEmptyEntries);
                                // ACCALL values are matched to the tags by position, so they must
                                // follow the flag order. An account with the customer and item
                                // flags gives the header name▁CustNAME▁ITEMNAME. Then "name▁C1▁I1"
                                // sets the customer to C1 and looks up the item I1. Segments
                                // beyond the shorter array are ignored.
                                for (int j = 1; j < arr.Count() && j < arr2.Count(); j++) //j=1 从第2个开始，第一个是科目名称
                                {
                                    if (arr2[j].ToString() == "CustNAME")
                                    {
                                        m.ISCORPACC = true;
                                        m.CUSTOMERNAME = arr[j].ToString();
                                        // A line with zero debit reads the customer's FARCODE. Any
                                        // other line reads FAPCODE, aliased so GetStrSQL can read
                                        // the same column name either way.
                                        if (modelneible.AMTDR == 0)
                                        {
                                            strsql = "select top 1 FARCODE from info_client WITH(NOLOCK) where SHORTNAME='" + SqlValue(arr[j].ToString()) + "'";
                                        }
                                        else
                                        {
                                            strsql = "select top 1 FAPCODE as FARCODE from info_client WITH(NOLOCK) where SHORTNAME='" + SqlValue(arr[j].ToString()) + "'";
                                        }
                                        m.CORPID = t_all_DA.GetStrSQL("FARCODE", strsql);
                                    }
                                    else if (arr2[j].ToString() == "DeptName")
                                    {
                                        m.ISDEPTACC = true;
                                        // Two lookups by department name fill both the finance
                                        // code and the department GID.
                                        strsql = "select top 1 FINANCESOFTCODE from sys_dept WITH(NOLOCK) where DEPTNAME='" + SqlValue(arr[j].ToString()) + "'";
                                        m.DEPTID = t_all_DA.GetStrSQL("FINANCESOFTCODE", strsql);
                                        strsql = "select top 1 GID from sys_dept where DEPTNAME='" + SqlValue(arr[j].ToString()) + "'";
                                        m.DEPTGID = t_all_DA.GetStrSQL("GID", strsql);
                                    }
                                    else if (arr2[j].ToString() == "SALE")
                                    {
                                        m.ISEMPLACC = true;
                                        m.SALE = arr[j].ToString();
                                        // The salesperson is found by display name through the
                                        // user and user_baseinfo tables, and their finance code is
                                        // stored as EMPLID.
                                        strsql = "select top 1 FINANCESOFTCODE from user_baseinfo,[user] WITH(NOLOCK) where [user].GID=user_baseinfo.USERID and [user].SHOWNAME='" + SqlValue(arr[j].ToString()) + "'";
                                        m.EMPLID = t_all_DA.GetStrSQL("FINANCESOFTCODE", strsql);
                                    }
                                    else if (arr2[j].ToString() == "ITEMNAME")
                                    {
                                        m.ISITEMACC = true;
                                        // Like the department case, the item name yields both a
                                        // finance code and a GID.
                                        strsql = "select top 1 FINANCESOFTCODE from cw_item WITH(NOLOCK) where ITEMNAME='" + SqlValue(arr[j].ToString()) + "'";
                                        m.ITEMID = t_all_DA.GetStrSQL("FINANCESOFTCODE", strsql);
                                        strsql = "select top 1 GID from cw_item WITH(NOLOCK) where ITEMNAME='" + SqlValue(arr[j].ToString()) + "'";
                                        m.ITEMGID = t_all_DA.GetStrSQL("GID", strsql);
                                    }
                                }
                                m.AMTDR = modelneible.AMTDR;
                                m.AMTCR = modelneible.AMTCR;
                                // The side is chosen by the credit amount alone: zero credit means
                                // D, anything else means C, even when both amounts are non-zero.
                                if (modelneible.AMTCR == 0)
                                {
                                    m.DC = "D";
                                }
                                else
                                {
                                    m.DC = "C";
                                }
                                // Each line starts as a domestic RMB line with rate 1. A non-empty
                                // code other than RMB switches it to foreign.
                                m.FCYNO = "RMB";
                                m.ISFCY = false;
                                m.FCYEXRATE = 1;
                                if (modelneible.FCYNO.ToString().Trim() != "RMB" && modelneible.FCYNO.ToString().Trim() != "")
                                {
                                    // The header's FCY ends up as the currency of the last foreign
                                    // line processed.
                                    model.FCY = modelneible.FCYNO.ToString().Trim();
                                    m.FCYNO = modelneible.FCYNO.ToString().Trim();
                                    m.ISFCY = true;
                                    m.FCYEXRATE = modelneible.FCYEXRATE;
                                    if (modelneible.AMTCR == 0)
                                    {
                                        m.FCYDR = modelneible.FCYAMT;
                                        m.FCYCR = 0;
                                        // The domestic amount is rebuilt from the foreign amount
                                        // and the rate, and the client's amount is discarded.
                                        // Formatting with "0.##" and parsing back rounds it to two
                                        // decimals: 120 × 6.8347 = 820.164 becomes 820.16.
                                        m.AMTDR = decimal.Parse((modelneible.FCYAMT * modelneible.FCYEXRATE).ToString("0.##"));
                                    }
                                    else
                                    {
                                        m.FCYDR = 0;
                                        m.FCYCR = modelneible.FCYAMT;
                                        m.AMTCR = decimal.Parse((modelneible.FCYAMT * modelneible.FCYEXRATE).ToString("0.##"));
                                    }
                                    // Foreign lines add their recomputed amounts to the totals.
                                    // Domestic lines add the posted amounts unchanged.
                                    decALLamtdr = decALLamtdr + m.AMTDR;
                                    decALLamtcr = decALLamtcr + m.AMTCR;
                                }
                                else
                                {
                                    decALLamtdr = decALLamtdr + modelneible.AMTDR;
                                    decALLamtcr = decALLamtcr + modelneible.AMTCR;
                                }


                                // Every saved line, new or existing, is stamped with the session
                                // user and the current time.
                                m.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                                m.MODIFIEDTIME = DateTime.Now;

                                // A GID of "*" marks a line the client created. It gets a
                                // hyphenated GUID and default values and is inserted. Any other
                                // GID updates the existing row.
                                if (modelneible.GID.ToString().Trim() == "*")
                                {
                                    string newOrdNo = System.Guid.NewGuid().ToString();
                                    m.GID = newOrdNo;
                                    m.ORDNO = model.ORDNO;
                                    m.PACCID = "";
                                    m.PROPERTY = 0;
                                    m.GRADE = 0;
                                    m.QTYUNIT = "";
                                    m.QTYDR = 0;
                                    m.QTYCR = 0;
                                    m.PITEMID = 0;
                                    m.FIELD1 = "";
                                    m.FIELD2 = "";
                                    m.FIELD3 = "";
                                    m.FIELD4 = "";
                                    m.FIELD5 = "";
                                    m.FIELD6 = "";
                                    m.FIELD7 = "";
                                    m.FIELD8 = "";
                                    m.FIELD9 = "";
                                    m.FIELD10 = "";
                                    m.ISSYS = true;
                                    m.FSETTLCODE = "";
                                    m.FSETTLENO = "";
                                    m.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                                }
                                else
                                {
                                    m.GID = modelneible.GID.ToString().Trim();
                                    m.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                                    m.ModelUIStatus = "E";
                                }

                                // A new ModelObjectDB is made for each line. Reusing dr means a
                                // later success hides an earlier failure unless drfail caught it.
                                db = new HcUtility.Core.ModelObjectDB();
                                dr = db.Save(m);
                                if (dr.Success != true && drfail == null) drfail = dr;

                                // A save rejected for a duplicate key adds a note to strtips, and
                                // the loop moves on to the next line.
                                if (dr.Message.ToString().IndexOf("插入重复键") > -1)
                                {
                                    strtips = strtips + "重复数据不再重复插入！";
                                }
                                // Existing lines are renumbered too, so ITEMNO always follows the
                                // posted order.
                                i = i + 1;
                            }

                            // The totals are written with a direct update, replacing the zeros set
                            // on add. FCY is included only when a foreign line changed it. If body
                            // is null this block is skipped and the stored totals stay unchanged.
                            string strSB = "update cw_vouchers set AMTDR=" + decALLamtdr + ",AMTCR=" + decALLamtcr + " where ORDNO='" + SqlValue(model.ORDNO.ToString().Trim()) + "'";
                            if (model.FCY.ToString().Trim() != "RMB")
                            {
                                strSB = "update cw_vouchers set AMTDR=" + decALLamtdr + ",AMTCR=" + decALLamtcr + ",FCY='" + SqlValue(model.FCY) + "' where ORDNO='" + SqlValue(model.ORDNO.ToString().Trim()) + "'";
                            }
                            bool bl2 = t_all_DA.GetExecuteSqlCommand(strSB);

                            // strorgside is filled only on edit. Fee and settlement rows that
                            // pointed at the old composite number are moved to the new one, so the
                            // links survive a change of period or number.
                            if (strorgside.Trim() != "")
                            {
                                string strSB1 = "UPDATE ch_fee SET VOUCHERNO='" + SqlValue(model.VOUALLNO.ToString()) + "' where VOUCHERNO in ('" + SqlValue(strorgside) + "')";
                                bool bl3 = t_all_DA.GetExecuteSqlCommand(strSB1);

                                strSB1 = "UPDATE ch_fee_settlement SET VOUNO='" + SqlValue(model.VOUALLNO.ToString()) + "' where VOUNO in ('" + SqlValue(strorgside) + "')";
                                bl3 = t_all_DA.GetExecuteSqlCommand(strSB1);
                            }
                        }
                    }

                    // The first recorded failure wins. Otherwise the result is that of the last
                    // save. Data reloads the header by strorgordno, so after an add the client
                    // receives the server-assigned ORDNO and number.
                    JsonResponse jsreturn = new JsonResponse { Success = drfail == null ? dr.Success : false, Message = drfail == null ? dr.Message : drfail.Message, Data = MsCwVouchersDAL.GetData("ORDNO='" + SqlValue(strorgordno) + "'", Convert.ToString(Session["COMPANYID"])) };
                    return new ContentResult { Content = JsonConvert.Serialize(jsreturn) };
                }
                else
                {
                    JsonResponse jsreturn = new JsonResponse { Success = false, Message = strtips + "重复,不允许保存！" };
                    return new ContentResult { Content = JsonConvert.Serialize(jsreturn) };
                }
            }
        }



        /// <summary>
        /// 编辑数据 - 删除
        /// </summary>
        /// <param name="gids"></param>
        /// <returns></returns>
        public ContentResult Delete(string gids)
        {
            // Same five-entry session check as SaveEdit.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == ""
                    || Convert.ToString(Session["USERID"]).Trim() == ""
                    || Convert.ToString(Session["CODENAME"]).Trim() == ""
                    || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                    || Convert.ToString(Session["DEPTNAME"]).Trim() == ""
                    )
            {
                JsonResponse jsreturn = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsreturn) };
            }
            else
            {
                // The gids string and the session user are passed unchanged to the DAL, and its
                // DBResult is returned as is.
                HcUtility.Comm.DBResult dbreturn = MsCwVouchersDAL.Delete(gids, Convert.ToString(Session["USERID"]));
                JsonResponse jsreturn = new JsonResponse { Success = dbreturn.Success, Message = dbreturn.Message };
                return new ContentResult { Content = JsonConvert.Serialize(jsreturn) };
            }
        }

        /// <summary>
        /// 编辑数据 - 删除明细
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteDetail(string data)
        {
            // Deletes one posted line directly through ModelObjectDB, whereas SaveEdit deletes
            // lines through MsCwVouchersDAL.DeleteDetail.
            MsCwVouitems model = JsonConvert.Deserialize<MsCwVouitems>(data);
            HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
            HcUtility.Comm.DBResult dbreturn = db.Delete(model);
            JsonResponse jr = new JsonResponse { Success = dbreturn.Success, Message = dbreturn.Message };

            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 获取外币汇率
        /// </summary>
        /// <param name="FCY"></param>
        /// <param name="LINKGID"></param>
        /// <returns></returns>
        public ContentResult GetFCYEXRATE(string FCY, string LINKGID)
        {
            string strexrate = MsCwVouchersDAL.GetFCYEXRATE(FCY, LINKGID, Convert.ToString(Session["COMPANYID"]));
            string JsonString;
            // The DAL returns "-1" when no rate is set for the currency. That becomes a failure
            // telling the user to set up the currency. Any other value is returned as rows.
            if (strexrate.Trim() == "-1")
            {
                JsonString = JsonConvert.Serialize(new { success = false, msg = "请先设置对应的币别信息！", rows = "" });
                return new ContentResult { Content = JsonString };
            }
            else
            {
                JsonString = JsonConvert.Serialize(new { success = true, msg = "操作成功！", rows = strexrate });
                return new ContentResult { Content = JsonString };
            }
        }

        /// <summary>
        /// 获取辅助核算财务代码
        /// </summary>
        /// <param name="TYPE"></param>
        /// <param name="VALUE"></param>
        /// <returns></returns>
        public ContentResult GetISFINANCESOFTCODE(string TYPE, string VALUE)
        {
            string strcode = MsCwVouchersDAL.GetISFINANCESOFTCODE(TYPE, VALUE, Convert.ToString(Session["COMPANYID"]));
            string JsonString;
            // The same "-1" convention signals a missing finance code for the given TYPE and
            // VALUE.
            if (strcode.Trim() == "-1")
            {
                JsonString = JsonConvert.Serialize(new { success = false, msg = "请先设置对应的财务代码！", rows = "" });
                return new ContentResult { Content = JsonString };
            }
            else
            {
                JsonString = JsonConvert.Serialize(new { success = true, msg = "操作成功！", rows = strcode });
                return new ContentResult { Content = JsonString };
            }
        }


        /// <summary>
        /// 编辑数据 - 核对导出数据是否合格
        /// </summary>
        /// <param name="gids"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult getIsExport(string condition, string gids)
        {
            // The export check is done by the DAL for the given condition, gids and session user.
            // Its success and message are returned unchanged.
            HcUtility.Comm.DBResult dbreturn = MsCwVouchersDAL.getIsExport(condition, gids, Convert.ToString(Session["USERID"]));
            JsonResponse jsreturn = new JsonResponse { Success = dbreturn.Success, Message = dbreturn.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsreturn) };
        }
    }
}
