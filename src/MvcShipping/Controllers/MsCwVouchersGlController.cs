/*
 * Serves the general-ledger voucher screens as JSON: lists, single vouchers, their item lines,
 * save, delete, check flags and currency or finance-code lookups. Most actions pass a condition
 * string and the session's user and company values to MsCwVouchersGlDAL, then wrap the result as
 * Success, Message and Data. SaveEdit does the most work. It numbers and saves the header first,
 * then deletes the removed items and saves each item with its auxiliary codes looked up by direct
 * SQL. Last, it writes the summed amounts back to the header and moves fee references to the new
 * voucher number. Write actions read COMPANYID, USERID, CODENAME, SHOWNAME and DEPTNAME from the
 * session and stop when any of them is blank.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.EntityDA;

using CalbeRo.MvcShipping.Models.MsCwVouchersGl;
using CalbeRo.MvcShipping.DAL.MsCwVouchersGlDAL;
using CalbeRo.MvcShipping.Models.MsCwVouitemsGl;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCwVouchersGlController : Controller
    {

        #region View
        public ActionResult Index()
        {


            return View();

        }

        public ActionResult Edit()
        {


            return View();
        }
        #endregion



        #region  MsCwVouchersGl


        /// <summary>
        /// The DAL returns every matching row and paging happens in memory. Total is the full count
        /// and Data holds at most limit rows after skipping start. For example, with start 20,
        /// limit 10 and 57 rows, rows 21 to 30 are sent and Total is 57.
        /// </summary>
        public ContentResult GetDataListHJ(int start, int limit, string sort, string condition)
        {
            List<MsCwVouchersVouitemsGl> allData = MsCwVouchersGlDAL.GetDataListHJ(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var dataList = allData.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = allData.Count, Data = dataList.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// Returns one header matched by condition within the session company. Data is serialized
        /// as the DAL returns it, even if no row matched.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            MsCwVouchersGl data = null;
            data = MsCwVouchersGlDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = data });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// Item lines are not paged, so Total always equals the number of rows in Data.
        /// </summary>
        public ContentResult GetDetailList(string condition)
        {
            List<MsCwVouitemsGl> allData = MsCwVouchersGlDAL.GetDetailList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = allData.Count, Data = allData.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// Uses the same in-memory paging as GetDataListHJ, over the combined voucher-and-item rows
        /// from GetDataCwVVList.
        /// </summary>
        public ContentResult GetDataCwVVList(int start, int limit, string sort, string condition)
        {
            List<MsCwVouchersVouitemsGl> allData = MsCwVouchersGlDAL.GetDataCwVVList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var dataList = allData.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = allData.Count, Data = dataList.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// Returns one combined voucher/item record for the condition, scoped to the session
        /// company.
        /// </summary>
        public ContentResult GetDataVW(string handle, string condition)
        {
            MsCwVouchersVouitemsGl data = null;
            data = MsCwVouchersGlDAL.GetDataVW(condition, Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = data });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// The DAL builds a single string from the condition, and it is sent back unchanged as
        /// Data.
        /// </summary>
        public ContentResult GetDataListStr(string condition)
        {
            string ss = MsCwVouchersGlDAL.GetDataListStr(condition);
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = ss });
            return new ContentResult { Content = json };
        }
        public ContentResult GetDataListStrHJ(string condition)
        {
            string ss = MsCwVouchersGlDAL.GetDataListStrHJ(condition);
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = ss });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存
        /// </summary> 
        public ContentResult SaveEdit(string opstatus, string data, string body, string DelBody)
        {
            // Convert.ToString turns a missing session key into an empty string, so a missing key
            // and a blank value both end here. Nothing is parsed or written before this check.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                 Convert.ToString(Session["USERID"]).Trim() == "" ||
                 Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                 Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                 Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }

            // ACCDATE is used only through its first four characters, as the year when account
            // rows are looked up in cw_accitems_gl.
            string ACCDATE = BasicDataRefDAL.GetACCDATE();

            // OPSTR runs every composed SQL lookup and update in this method. GetStrSQL reads one
            // named column and GetExecuteSqlCommand runs a statement.
            T_ALL_DA OPSTR = new T_ALL_DA();
            MsCwVouchersGl datamodel = JsonConvert.Deserialize<MsCwVouchersGl>(data);

            List<MsCwVouitemsGl> detailmodell = JsonConvert.Deserialize<List<MsCwVouitemsGl>>(body);

            // A null body or DelBody skips its loop below. datamodel is dereferenced with no
            // check.
            List<MsCwVouitemsGl> detailDelmodell = JsonConvert.Deserialize<List<MsCwVouitemsGl>>(DelBody);

            // ordno is the key used to reload the header for the response. oldref holds the stored
            // VOUALLNO on edit. warring collects item messages, and detailok turns false once any
            // item save fails.
            string ordno = "";
            string oldref = "";
            bool j = true;
            string warring = "";
            bool detailok = true;

            ordno = datamodel.ORDNO.ToString().Trim();

            // Both parts come from VOUDATE, and the month is padded to two digits, so month 3
            // becomes "3" and then "03". These run for every opstatus, delete included.
            datamodel.ACCYEAR = DateTime.Parse(datamodel.VOUDATE.ToString()).Year.ToString();
            datamodel.ACCMONTH = DateTime.Parse(datamodel.VOUDATE.ToString()).Month.ToString();
            if (datamodel.ACCMONTH.ToString().Length == 1)
                datamodel.ACCMONTH = "0" + datamodel.ACCMONTH.ToString();

            // PREPARED is overwritten with the current user's show name on every save, not only on
            // add.
            datamodel.PREPARED = Convert.ToString(Session["SHOWNAME"]).Trim();

            if (opstatus == "add")
            {
                // GetCwVOUNO returns a "~"-separated string. Segment 2 becomes VOUNO and segment 3
                // is the padded serial used in VOUALLNO. The reply must have at least four
                // non-empty segments, or the indexing throws.
                string vouref = DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(datamodel.VKNO.ToString(), datamodel.ACCYEAR + "-" + datamodel.ACCMONTH, false);
                string[] vourefnos = vouref.Trim().Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);

                datamodel.VOUNO = vourefnos[2].ToString();
                string voulen = vourefnos[3].ToString();
                // VOUALLNO is VKNO, then ACCYEAR, then the two-digit ACCMONTH, then the padded
                // serial, with no separators.
                datamodel.VOUALLNO = datamodel.VKNO + datamodel.ACCYEAR + datamodel.ACCMONTH + voulen;
                // A new key is "VOU" plus the 32 hex digits of a GUID without hyphens. It replaces
                // any ORDNO the client sent and is used for the items and the final reload.
                ordno = "VOU" + Guid.NewGuid().ToString().Trim().Replace("-", "");
                datamodel.ORDNO = ordno;
                // The header starts at zero amounts. The real totals are written after the items
                // are saved.
                datamodel.AMTDR = 0;
                datamodel.AMTCR = 0;
                datamodel.FCY = "RMB";
                datamodel.QTY = "";
                datamodel.VOUPROP = "";
                datamodel.CHECKED = "";
                datamodel.ENTERED = "";
                datamodel.ERRMSG = "";
                datamodel.ISDELETE = false;
                datamodel.DELETEUSER = "";
                datamodel.ISEXPORT = false;
                datamodel.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                // The stored VOUALLNO is read before the save so fee references can later be moved
                // from it to the new number. If the old number no longer contains the current
                // VKNO, a fresh number is drawn as on add. Otherwise the client's VOUNO is kept
                // and padded.
                oldref = OPSTR.GetStrSQL("VOUALLNO", "select top 1 VOUALLNO from cw_vouchers_gl WITH(NOLOCK) where ORDNO='" + SqlText(datamodel.ORDNO.ToString().Trim()) + "'");
                string voulen = datamodel.VOUNO.ToString();
                if (oldref.IndexOf(datamodel.VKNO.ToString()) < 0)
                {
                    string vouref = DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(datamodel.VKNO.ToString(), datamodel.ACCYEAR + "-" + datamodel.ACCMONTH, false);
                    string[] vourefnos = vouref.Trim().Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);

                    datamodel.VOUNO = vourefnos[2].ToString();
                    voulen = vourefnos[3].ToString();
                }
                else
                {
                    // The bound uses datamodel.VOUNO, which does not change, so 4 minus its length
                    // zeros are added. For example, "7" becomes "0007", and a VOUNO of four or
                    // more characters is left as is.
                    for (int ii = 0; ii < 4 - datamodel.VOUNO.ToString().Length; ii++)
                        voulen = "0" + voulen;
                }
                datamodel.VOUALLNO = datamodel.VKNO + datamodel.ACCYEAR + datamodel.ACCMONTH + voulen;
                datamodel.DbOperationType = DbOperationType.Update;
                datamodel.ModelUIStatus = ModelUIStatus.E.ToString();
            }
            else
            {
                // Any other opstatus deletes the header. If that succeeds, the body and DelBody
                // lists are still processed below.
                datamodel.DbOperationType = DbOperationType.Delete;
            }

            if (j)
            {
                ModelObjectDB arsmodelobjectdb = new ModelObjectDB();
                // The header is saved before any item. Item work and the serial update run only
                // when this save succeeds. On failure, detailok stays true, so the response
                // carries this result's message.
                DBResult arsdbresult = arsmodelobjectdb.Save(datamodel);
                if (arsdbresult.Success)
                {
                    if (detailDelmodell != null)
                    {
                        // Each removed item goes to the DAL's DeleteDetail. The results are not
                        // checked, so a failed delete does not change Success.
                        foreach (MsCwVouitemsGl item1 in detailDelmodell)
                        {
                            MsCwVouitemsGl itemdata = item1;
                            DBResult dbdetail = MsCwVouchersGlDAL.DeleteDetail(itemdata);
                        }
                    }

                    if (detailmodell != null)
                    {
                        // ITEMNO is renumbered from 1 in body order, ignoring any number the
                        // client sent. totalamt sums AMTDR and totalfcyamt sums AMTCR over all
                        // items.
                        int jj = 1;
                        decimal totalamt = 0;
                        decimal totalfcyamt = 0;
                        foreach (MsCwVouitemsGl item1 in detailmodell)
                        {
                            MsCwVouitemsGl itemdata = item1;
                            MsCwVouitemsGl accmodel = new MsCwVouitemsGl();
                            accmodel.ORDNO = datamodel.ORDNO;
                            accmodel.ITEMNO = jj;
                            accmodel.EXPLAN = itemdata.EXPLAN;
                            accmodel.CUSTOMERNAME = "";
                            accmodel.SALE = "";
                            accmodel.BLNO = "";
                            accmodel.ITEMGID = "";
                            accmodel.DEPTGID = "";
                            accmodel.ISDEPTACC = false;
                            accmodel.ISEMPLACC = false;
                            accmodel.ISCORPACC = false;
                            accmodel.ISITEMACC = false;
                            accmodel.DEPTID = "";
                            accmodel.EMPLID = "";
                            accmodel.CORPID = "";
                            accmodel.ITEMID = "";
                            accmodel.ACCID = itemdata.ACCID;
                            string ACCALLs = itemdata.ACCALL.ToString().Trim();

                            // Text up to and including the first "-" is dropped when "-" exists
                            // and either there is no "_" or the "-" comes first. For example,
                            // "1001-Cash▁X" becomes "Cash▁X", while "A_B-C" is kept whole.
                            int tnum1 = ACCALLs.IndexOf("_");
                            int tnum2 = ACCALLs.IndexOf("-");
                            if (tnum1 > tnum2)
                            {
                                if (tnum2 > -1)
                                {
                                    ACCALLs = ACCALLs.Substring(tnum2 + 1);
                                }
                            }
                            else
                            {
                                if (tnum1 == -1)
                                {
                                    if (tnum2 > -1)
                                    {
                                        ACCALLs = ACCALLs.Substring(tnum2 + 1);
                                    }
                                }
                            }
                            accmodel.ACCALL = ACCALLs.Trim();
                            // The first "▁" segment is the account name and later segments are
                            // auxiliary values in order. An ACCALL that is empty after trimming
                            // gives no segment, and splits[0] throws.
                            string[] splits = accmodel.ACCALL.ToString().Trim().Split(new string[] { "▁" }, StringSplitOptions.RemoveEmptyEntries);
                            accmodel.ACCNAME = splits[0].ToString();

                            string linkflag = accmodel.ACCNAME.ToString();
                            // When the account exists for the ACCDATE year, ACCID and ACCNAME take
                            // the stored values. linkflag then gains one token per enabled flag,
                            // always in the order customer, department, employee, item. If the
                            // account is not found, linkflag is only the name and no auxiliary
                            // value is read.
                            string sql3 = "select top 1 * from cw_accitems_gl WITH(NOLOCK) where [year]=SUBSTRING('" + ACCDATE + "',1,4) and ACCID='" + SqlText(accmodel.ACCID.ToString()) + "'";
                            DataSet ds3 = OPSTR.GetAllSQL(sql3);
                            if (ds3 != null)
                            {
                                if (ds3.Tables[0].Rows.Count > 0)
                                {
                                    accmodel.ACCID = ds3.Tables[0].Rows[0]["ACCID"].ToString();
                                    accmodel.ACCNAME = ds3.Tables[0].Rows[0]["ACCNAME"].ToString();
                                    linkflag = accmodel.ACCNAME.ToString();
                                    if (ds3.Tables[0].Rows[0]["ISCORPACC"].ToString() == "True")
                                        linkflag += "▁CustNAME";
                                    if (ds3.Tables[0].Rows[0]["ISDEPTACC"].ToString() == "True")
                                        linkflag += "▁DeptName";
                                    if (ds3.Tables[0].Rows[0]["ISEMPLACC"].ToString() == "True")
                                        linkflag += "▁SALE";
                                    if (ds3.Tables[0].Rows[0]["ISITEMACC"].ToString() == "True")
                                        linkflag += "▁ITEMNAME";
                                }
                            }

                            string[] splitname = linkflag.Trim().Split(new string[] { "▁" }, StringSplitOptions.RemoveEmptyEntries);
                            // Position i of the user's segments is paired with position i of the
                            // account's flag tokens, stopping at the shorter list. For example,
                            // with flags customer and department, "Bank▁ClientX▁Sales" gives
                            // customer ClientX and department Sales. Flags with no matching
                            // segment stay false and their codes stay empty.
                            for (int i = 1; i < splits.Count() && i < splitname.Length; i++)
                            {
                                if (splitname[i].ToString() == "CustNAME")
                                {
                                    accmodel.ISCORPACC = true;
                                    accmodel.CUSTOMERNAME = splits[i].ToString();

                                    // With a zero AMTDR the client's FARCODE is read, otherwise
                                    // FAPCODE. It is aliased to FARCODE so the same column name
                                    // reads both.
                                    if (itemdata.AMTDR == 0)
                                        sql3 = "select top 1 FARCODE from info_client WITH(NOLOCK) where SHORTNAME='" + SqlText(splits[i].ToString()) + "'";
                                    else
                                        sql3 = "select top 1 FAPCODE as FARCODE from info_client WITH(NOLOCK) where SHORTNAME='" + SqlText(splits[i].ToString()) + "'";
                                    accmodel.CORPID = OPSTR.GetStrSQL("FARCODE", sql3);
                                }
                                else if (splitname[i].ToString() == "DeptName")
                                {
                                    accmodel.ISDEPTACC = true;
                                    // The department name is resolved twice, once for its finance
                                    // code into DEPTID and once for its GID into DEPTGID.
                                    sql3 = "select top 1 FINANCESOFTCODE from sys_dept WITH(NOLOCK) where DEPTNAME='" + SqlText(splits[i].ToString()) + "'";
                                    accmodel.DEPTID = OPSTR.GetStrSQL("FINANCESOFTCODE", sql3);
                                    sql3 = "select top 1 GID from sys_dept where DEPTNAME='" + SqlText(splits[i].ToString()) + "'";
                                    accmodel.DEPTGID = OPSTR.GetStrSQL("GID", sql3);
                                }
                                else if (splitname[i].ToString() == "SALE")
                                {
                                    accmodel.ISEMPLACC = true;
                                    accmodel.SALE = splits[i].ToString();
                                    // The employee is found by joining user_baseinfo to user on
                                    // the user GID and matching the show name.
                                    sql3 = "select top 1 FINANCESOFTCODE from user_baseinfo,[user] WITH(NOLOCK) where [user].GID=user_baseinfo.USERID and [user].SHOWNAME='" + SqlText(splits[i].ToString()) + "'";
                                    accmodel.EMPLID = OPSTR.GetStrSQL("FINANCESOFTCODE", sql3);
                                }
                                else if (splitname[i].ToString() == "ITEMNAME")
                                {
                                    accmodel.ISITEMACC = true;
                                    // The item name is resolved to its finance code and its GID,
                                    // the same way as departments.
                                    sql3 = "select top 1 FINANCESOFTCODE from cw_item WITH(NOLOCK) where ITEMNAME='" + SqlText(splits[i].ToString()) + "'";
                                    accmodel.ITEMID = OPSTR.GetStrSQL("FINANCESOFTCODE", sql3);
                                    sql3 = "select top 1 GID from cw_item WITH(NOLOCK) where ITEMNAME='" + SqlText(splits[i].ToString()) + "'";
                                    accmodel.ITEMGID = OPSTR.GetStrSQL("GID", sql3);
                                }
                            }
                            accmodel.AMTDR = itemdata.AMTDR;
                            accmodel.AMTCR = itemdata.AMTCR;
                            accmodel.DC = itemdata.DC;
                            // "借" is stored as "D", "贷" as "C", and an empty value as "D". Any
                            // other value passes through unchanged.
                            if (itemdata.DC == "借")
                                accmodel.DC = "D";
                            else if (itemdata.DC == "贷")
                                accmodel.DC = "C";
                            else if (itemdata.DC == "")
                                accmodel.DC = "D";
                            // Items default to RMB at rate 1. A non-empty, non-RMB FCYNO marks the
                            // item foreign and copies its rate. FCYAMT then goes to FCYDR when
                            // AMTCR is zero, otherwise to FCYCR. The header's FCY takes this
                            // currency, so the last foreign item decides it.
                            accmodel.FCYNO = "RMB";
                            accmodel.ISFCY = false;
                            accmodel.FCYEXRATE = 1;
                            if (itemdata.FCYNO.ToString().Trim() != "RMB" && itemdata.FCYNO.ToString().Trim() != "")
                            {
                                datamodel.FCY = itemdata.FCYNO.ToString().Trim();

                                accmodel.FCYNO = itemdata.FCYNO.ToString().Trim();
                                accmodel.ISFCY = true;
                                accmodel.FCYEXRATE = itemdata.FCYEXRATE;

                                if (itemdata.AMTCR == 0)
                                {
                                    accmodel.FCYDR = itemdata.FCYAMT;
                                    accmodel.FCYCR = 0;
                                    accmodel.AMTDR = itemdata.AMTDR;
                                }
                                else
                                {
                                    accmodel.FCYDR = 0;
                                    accmodel.FCYCR = itemdata.FCYAMT;
                                    accmodel.AMTCR = itemdata.AMTCR;
                                }

                                // Both branches add the same base amounts, so the totals do not
                                // depend on currency.
                                totalamt = totalamt + itemdata.AMTDR;
                                totalfcyamt = totalfcyamt + itemdata.AMTCR;
                            }
                            else
                            {
                                totalamt = totalamt + itemdata.AMTDR;
                                totalfcyamt = totalfcyamt + itemdata.AMTCR;
                            }
                            accmodel.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                            accmodel.MODIFIEDTIME = DateTime.Now;

                            // A GID of "*" marks a new line. It gets a fresh GUID and default
                            // values and is inserted. Any other GID updates the existing row with
                            // that GID.
                            if (itemdata.GID.ToString().Trim() == "*")
                            {
                                string NEWGID1 = Guid.NewGuid().ToString();
                                accmodel.GID = NEWGID1;

                                accmodel.ORDNO = datamodel.ORDNO;
                                accmodel.PACCID = "";
                                accmodel.PROPERTY = 0;
                                accmodel.GRADE = 0;

                                accmodel.QTYUNIT = "";
                                accmodel.QTYDR = 0;
                                accmodel.QTYCR = 0;
                                accmodel.PITEMID = 0;

                                accmodel.FIELD1 = "";
                                accmodel.FIELD2 = "";
                                accmodel.FIELD3 = "";
                                accmodel.FIELD4 = "";
                                accmodel.FIELD5 = "";
                                accmodel.FIELD6 = "";
                                accmodel.FIELD7 = "";
                                accmodel.FIELD8 = "";
                                accmodel.FIELD9 = "";
                                accmodel.FIELD10 = "";

                                accmodel.ISSYS = true;
                                accmodel.FSETTLCODE = "";
                                accmodel.FSETTLENO = "";
                                accmodel.DbOperationType = DbOperationType.Add;
                            }
                            else
                            {
                                accmodel.GID = itemdata.GID.ToString().Trim();
                                accmodel.DbOperationType = DbOperationType.Update;
                                accmodel.ModelUIStatus = ModelUIStatus.E.ToString();
                            }

                            ModelObjectDB objdbModelObjectDB = new ModelObjectDB();
                            // Each item is saved on its own. A message containing "插入重复键" only
                            // adds a warning and leaves detailok true. Any other failure sets
                            // detailok false and appends its message.
                            DBResult objDBResult = objdbModelObjectDB.Save(accmodel);

                            if (objDBResult.Message.ToString().IndexOf("插入重复键") > -1)
                                warring = warring + "重复数据不再重复插入！";
                            else if (!objDBResult.Success)
                            {
                                detailok = false;
                                warring = warring + objDBResult.Message.ToString();
                            }

                            jj = jj + 1;
                        }

                        // The header totals are written only when a body list arrived. FCY is
                        // included only when some item set a non-RMB currency.
                        string sql = "update cw_vouchers_gl set AMTDR=" + totalamt + ",AMTCR=" + totalfcyamt + " where ORDNO='" + SqlText(datamodel.ORDNO.ToString().Trim()) + "'";
                        if (datamodel.FCY.ToString().Trim() != "RMB")
                            sql = "update cw_vouchers_gl set AMTDR=" + totalamt + ",AMTCR=" + totalfcyamt + ",FCY='" + SqlText(datamodel.FCY) + "' where ORDNO='" + SqlText(datamodel.ORDNO.ToString().Trim()) + "'";

                        bool iskk = OPSTR.GetExecuteSqlCommand(sql);

                        // oldref is empty on add, so this runs only on edit and delete. It points
                        // fee rows and settlement rows from the old voucher number to the current
                        // one. The results are not checked.
                        if (oldref.Trim() != "")
                        {
                            sql = "UPDATE ch_fee SET VOUALLNO='" + SqlText(datamodel.VOUALLNO.ToString()) + "' where VOUALLNO in ('" + SqlText(oldref) + "')";
                            iskk = OPSTR.GetExecuteSqlCommand(sql);

                            sql = "UPDATE ch_fee_settlement SET VOUCHERNO='" + SqlText(datamodel.VOUALLNO.ToString()) + "' where VOUCHERNO in ('" + SqlText(oldref) + "')";
                            iskk = OPSTR.GetExecuteSqlCommand(sql);
                        }
                    }

                    // The code_fill_serialno row whose SERIALNO equals this VOUALLNO is flagged
                    // deleted under the current user. This runs on add, edit and delete whenever
                    // the header save succeeded.
                    string sqlString1 = "UPDATE [code_fill_serialno] SET [ISDELETE]=1,[DELETEUSER]='" + SqlText(Convert.ToString(Session["USERID"]).Trim()) + "',[DELETETIME]=GETDATE() where [SERIALNO]='" + SqlText(datamodel.VOUALLNO.ToString()) + "'";
                    bool sqlOK1 = OPSTR.GetExecuteSqlCommand(sqlString1);
                }

                // Success needs the header save and every item save to succeed. When all items
                // succeeded, duplicate warnings are dropped and the header's message is sent. Data
                // reloads the header by ordno, which is the new generated key on add and the
                // client's trimmed ORDNO otherwise.
                JsonResponse result = new JsonResponse { Success = arsdbresult.Success && detailok, Message = detailok ? arsdbresult.Message : warring, Data = MsCwVouchersGlDAL.GetData("ORDNO='" + SqlText(ordno) + "'", Convert.ToString(Session["COMPANYID"])) };
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }
            else
            {
                // Reached only when j is false. The message appends fixed text to any collected
                // warnings.
                JsonResponse result = new JsonResponse { Success = false, Message = warring + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }
        }

        public ContentResult Delete(string gids)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                 Convert.ToString(Session["USERID"]).Trim() == "" ||
                 Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                 Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                 Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }
            // After the session check, the gids string and the trimmed user id go to the DAL. Its
            // result is returned as Success and Message.
            DBResult dtmaster = MsCwVouchersGlDAL.Delete(gids, Convert.ToString(Session["USERID"]).Trim());
            JsonResponse result = new JsonResponse { Success = dtmaster.Success, Message = dtmaster.Message };
            return new ContentResult { Content = JsonConvert.Serialize(result) };
        }

        public ContentResult DeleteDetail(string data)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                 Convert.ToString(Session["USERID"]).Trim() == "" ||
                 Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                 Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                 Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }

            // A single item deserialized from data is deleted straight through ModelObjectDB, not
            // through the DAL's DeleteDetail used by SaveEdit.
            MsCwVouitemsGl arsmodel = JsonConvert.Deserialize<MsCwVouitemsGl>(data);
            ModelObjectDB arsmodelobjectdb = new ModelObjectDB();

            DBResult arsdbresult = arsmodelobjectdb.Delete(arsmodel);
            JsonResponse result = new JsonResponse { Success = arsdbresult.Success, Message = arsdbresult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(result) };
        }

        public ContentResult GetFCYEXRATE(string FCY, string LINKGID)
        {
            string FCYEXRATE = MsCwVouchersGlDAL.GetFCYEXRATE(FCY, LINKGID, Convert.ToString(Session["COMPANYID"]));
            string json;
            // The DAL signals a missing rate with the string "-1". That case returns failure with
            // an empty rate, and any other value is returned unchanged.
            if (FCYEXRATE.Trim() == "-1")
            {
                json = JsonConvert.Serialize(new { Success = false, Message = "请先设置对应的币别信息！", FCYEXRATE = "" });
                return new ContentResult { Content = json };
            }
            else
            {
                json = JsonConvert.Serialize(new { Success = true, Message = "操作成功！", FCYEXRATE = FCYEXRATE });
                return new ContentResult { Content = json };
            }
        }

        public ContentResult GetISFINANCESOFTCODE(string TYPE, string VALUE)
        {
            string FINSOFTCODE = MsCwVouchersGlDAL.GetISFINANCESOFTCODE(TYPE, VALUE, Convert.ToString(Session["COMPANYID"]));
            string json;
            // The same "-1" convention means no finance code is set. The client then gets failure
            // with an empty code.
            if (FINSOFTCODE.Trim() == "-1")
            {
                json = JsonConvert.Serialize(new { Success = false, Message = "请先设置对应的财务代码！", FINSOFTCODE = "" });
                return new ContentResult { Content = json };
            }
            else
            {
                json = JsonConvert.Serialize(new { Success = true, Message = "操作成功！", FINSOFTCODE = FINSOFTCODE });
                return new ContentResult { Content = json };
            }
        }

        public ContentResult setISCHECKED(string gids, string iTYPE, int iOK, int iSkip)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                 Convert.ToString(Session["USERID"]).Trim() == "" ||
                 Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                 Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                 Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse result1 = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(result1) };
            }
            // After the session check, the gids, type and the two integer flags go to the DAL with
            // the session's user id, show name and company.
            DBResult dtmaster = MsCwVouchersGlDAL.setISCHECKED(gids, iTYPE, iOK, iSkip, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            JsonResponse result = new JsonResponse { Success = dtmaster.Success, Message = dtmaster.Message };
            return new ContentResult { Content = JsonConvert.Serialize(result) };
        }

        public ContentResult setPrevious(int iTYPE, string ORDNO, string strCondition)
        {
            // This action does no session check and passes its arguments straight to the DAL.
            DBResult dtmaster = MsCwVouchersGlDAL.setPrevious(iTYPE, ORDNO, strCondition);
            JsonResponse result = new JsonResponse { Success = dtmaster.Success, Message = dtmaster.Message };
            return new ContentResult { Content = JsonConvert.Serialize(result) };
        }

        /// <summary>
        /// Doubles each single quote so a value can be placed inside a quoted SQL literal, so
        /// O'Brien becomes O''Brien. A null value is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
                return value;
            return value.Replace("'", "''");
        }
        #endregion

    }
}
