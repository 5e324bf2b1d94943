/*
 * Serves the container business-card screens: page actions return views, and JSON actions read or
 * change card records and their clearing, delivery, repair and repair-image rows through
 * MsOpCtnBsCardDAL. Each JSON action deserializes its input, calls one DAL method
 * (GetRptCtnStatusData builds its own SQL instead) and serializes an anonymous
 * success/message/records object, a JsonResponse or a raw DBResult. Company, user, display name
 * and user code come from the Session keys COMPANYID, USERID, SHOWNAME and USERCODE. Save is the
 * one action with business rules: it merges four JSON fragments, checks the number and the order
 * of dates, may call UpCtnStatus, and only then writes the card and, if asked, its fees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.MvcContainer.Controllers
{
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsOpCtnBsCardController : Controller
    {
        /// <summary>
        /// Each of these page actions returns the view named after it, with no model.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        public ActionResult CtnStatusIndex()
        {
            return View();
        }
        public ActionResult CtnStatusEdit()
        {
            return View();
        }
        public ActionResult RptCtnStatus()
        {
            return View();
        }
        public ActionResult ProfitIndex()
        {
            return View();
        }
        public ActionResult RepairAudit()
        {
            return View();
        }
        public ActionResult ClearingAudit()
        {
            return View();
        }
        public ActionResult CtnStatusDetail()
        {
            return View();
        }
        /// <summary>
        /// Paging is done in memory: the DAL returns every matching card, Skip/Take pick the page,
        /// and totalcount reports the full count. Example: 95 matches with start=90 and limit=10
        /// give 5 records and totalcount 95; start past the end gives an empty records list with
        /// the same totalcount.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition,string pricetype)
        {
            // Only condition goes through SqlCondition.Checked; pricetype, the session company,
            // user and display name, and sort are forwarded as given.
            List<Models.MsOpCtnBsCard.OpCtnBsCard> AllData = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetDataList(SqlCondition.Checked(condition), pricetype, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]),
                 Convert.ToString(Session["SHOWNAME"]), sort);
            var query = AllData.Skip(start).Take(limit);
            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = AllData.Count,
                records = query.ToList()
            });
            return new ContentResult { Content = res };
        }
        /// <summary>
        /// Uses the same filters as GetDataList but has no paging; the DAL returns one string,
        /// which is sent unchanged in records.
        /// </summary>
        public ContentResult GetDataListStr(string sort, string condition, string pricetype)
        {
            string str = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetDataListStr(SqlCondition.Checked(condition), pricetype, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]),
                  Convert.ToString(Session["SHOWNAME"]), sort);
           
            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                records = str
            });
            return new ContentResult { Content = res };
        }
        /// <summary>
        /// Works like GetDataList but goes through GetDataFeeList with datetype and without the
        /// display name; it also pages in memory.
        /// </summary>
        public ContentResult GetDataFeeList(int start, int limit, string sort, string condition, string datetype)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> AllData = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetDataFeeList(SqlCondition.Checked(condition),datetype, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]),
                 sort);
            var query = AllData.Skip(start).Take(limit);
            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = AllData.Count,
                records = query.ToList()
            });
            return new ContentResult { Content = res };
        }

        /// <summary>
        /// Builds a summary per destination port over v_top_opctnbscard and runs it as text through
        /// the sMsExesqlQry procedure. Each SUM(CASE...) counts the rows in one state: YARDCTN rows
        /// have a return time and are split into CANUSEYARDCTN and PLANUSEYARDCTN by whether
        /// CTNSTATUS equals the status literal; ARRIVALCTN rows have an ETA but no return time;
        /// TRANSCTN rows have no ETA.
        /// </summary>
        public ContentResult GetRptCtnStatusData(int start, int limit, string condition, string sort, string printstr = "false")
        {
            var sSQL = new System.Text.StringBuilder();

            sSQL.Append(" SELECT VDESTPORT DESTPORT,SUM(CASE WHEN VDEST_RTCNT_TIME IS NOT NULL THEN 1 ELSE 0 END) AS YARDCTN,");
            sSQL.Append("SUM(CASE WHEN VDEST_RTCNT_TIME IS NOT NULL AND CTNSTATUS='可用' THEN 1 ELSE 0 END) AS CANUSEYARDCTN, ");
            sSQL.Append("SUM(CASE WHEN VDEST_RTCNT_TIME IS NOT NULL AND CTNSTATUS<>'可用' THEN 1 ELSE 0 END) AS PLANUSEYARDCTN,");
            sSQL.Append(" SUM(CASE WHEN VDEST_RTCNT_TIME IS NULL AND VETA IS NOT NULL THEN 1 ELSE 0 END) AS ARRIVALCTN,");
            sSQL.Append("SUM(CASE WHEN VETA IS NULL THEN 1 ELSE 0 END) AS TRANSCTN,");
            // The age buckets cover usable yard containers only and count whole days since
            // VDEST_RTCNT_TIME with DATEDIFF(dd): more than 7 and at most 15, more than 15 and at
            // most 30, more than 30. Example: 10 days goes to CANUSEYARDCTN7, 30 days to
            // CANUSEYARDCTN15, and 5 or 7 days to no bucket. So the three bucket columns need not
            // add up to CANUSEYARDCTN.
            sSQL.Append("SUM(CASE WHEN VDEST_RTCNT_TIME IS NOT NULL AND CTNSTATUS='可用' and DATEDIFF (dd ,VDEST_RTCNT_TIME,GETDATE())>7 and DATEDIFF (dd ,VDEST_RTCNT_TIME,GETDATE())<=15 THEN 1 ELSE 0 END) AS CANUSEYARDCTN7, ");
            sSQL.Append("SUM(CASE WHEN VDEST_RTCNT_TIME IS NOT NULL AND CTNSTATUS='可用' and DATEDIFF (dd ,VDEST_RTCNT_TIME,GETDATE())>15 and DATEDIFF (dd ,VDEST_RTCNT_TIME,GETDATE())<=30 THEN 1 ELSE 0 END) AS CANUSEYARDCTN15, ");
            sSQL.Append("SUM(CASE WHEN VDEST_RTCNT_TIME IS NOT NULL AND CTNSTATUS='可用' and DATEDIFF (dd ,VDEST_RTCNT_TIME,GETDATE())>30  THEN 1 ELSE 0 END) AS CANUSEYARDCTN30 ");
            sSQL.Append(" FROM v_top_opctnbscard b ");

            // A WHERE clause is added only when condition is non-empty. The checked condition is
            // inserted as SQL text, so it must name columns of v_top_opctnbscard (alias b).
            if (!string.IsNullOrEmpty(condition))
            {
                sSQL.Append(" Where " + SqlCondition.Checked(condition));
            }
            sSQL.Append(" GROUP BY VDESTPORT ");
            // Getsortstring turns the client sort into an ORDER BY list, and an empty result falls
            // back to the port column. Because the query is grouped, any sort field must be the
            // grouped port or one of the selected aggregate aliases.
            string strOrderby = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrderby))
            {
                sSQL.Append(" order by " + strOrderby);
            }
            else
            {
                sSQL.Append(" order by b.VDESTPORT  ");
            }

            // When printstr is "true", the action returns the finished SQL text in Data and never
            // queries the database.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                CalbeRo.MvcShipping.Helper.JsonResponse _resp1 = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = true, Message = "完成", Data = sSQL.ToString() };
                return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp1) };
            }
            // The whole statement travels as the single string parameter @sSQL. The result set is
            // named Result_Set, so the same name must be passed to RptHelper below.
            List<HcUtility.Comm.CustomDbParamter> ParaColl = new List<HcUtility.Comm.CustomDbParamter>();
            HcUtility.Comm.CustomDbParamter dbParam = new HcUtility.Comm.CustomDbParamter();
            dbParam.ParameterName = "@sSQL";
            dbParam.DbType = System.Data.DbType.String;
            dbParam.Direction = System.Data.ParameterDirection.Input;
            dbParam.Value = sSQL.ToString();
            ParaColl.Add(dbParam);
            HcUtility.Comm.DBDataSetResult ds = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", ParaColl, "Result_Set");

            // GetRptJsonResult applies start and limit to the returned set, so paging happens
            // after the full grouped query has run.
            var ret = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, ds, "Result_Set", true);
            return new ContentResult { Content = ret };
        }

        /// <summary>
        /// Returns the status list, paged in memory like GetDataList, with no session values passed
        /// to the DAL.
        /// </summary>
        public ContentResult GetRptCtnStatusList(int start, int limit, string sort, string condition)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> AllData = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetRptCtnStatusList(SqlCondition.Checked(condition), sort);
            var query = AllData.Skip(start).Take(limit);
            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = AllData.Count,
                records = query.ToList()
            });
            return new ContentResult { Content = res };

        }

        /// <summary>
        /// With handle "edit", the card matching condition is loaded for the session user. Any
        /// other handle, or an edit lookup that returns null, yields a new blank card with the
        /// session company and the display name in OP and INPUTBYREF. Success is always reported.
        /// </summary>
        public ContentResult GetData(string handle,string condition)
        {
            Models.MsOpCtnBsCard.OpCtnBsCard model = null;
            if (handle == "edit")
            {
                model = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetData(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]));
            }
            if (model == null)
            {    model = new Models.MsOpCtnBsCard.OpCtnBsCard();
                model.COMPANYID= Convert.ToString(Session["COMPANYID"]);
                model.OP= Convert.ToString(Session["SHOWNAME"]);
                model.INPUTBYREF = Convert.ToString(Session["SHOWNAME"]);
            }

            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                records = model
            });
            return new ContentResult { Content = res };

        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL literal by doubling each apostrophe,
        /// and turns null into "". Example: AB'C becomes AB''C, so BSNO='AB''C' matches the stored
        /// text AB'C.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Validates and saves one card in a fixed order. It merges the form pieces, runs every
        /// check, maybe updates the container status, turns blank dates into null, then saves,
        /// optionally creates fees and rereads the record. No check returns early, so a later
        /// failure overwrites strresult and only the last failing message reaches the client.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string data2, string data3, string data4,bool iscreatefee = false,string feetype="2")
        {
            // The four JSON objects are merged into one text: each closing brace becomes a comma
            // and later pieces lose their opening brace, while data4 keeps its closing brace.
            // Example: {"A":1} {"B":2} {"C":3} {"D":4} become {"A":1,"B":2,"C":3,"D":4}. Every
            // brace in a piece is replaced, so the pieces must be flat objects whose values hold
            // no braces.
            Models.MsOpCtnBsCard.OpCtnBsCard opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<Models.MsOpCtnBsCard.OpCtnBsCard>(data.Replace("}", ",") +data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", "").Replace("}", ",") + data4.Replace("{", ""));
            string strresult = "";
            bool issave = true;
            // Counts other cards (a different GID) with the same BSNO; any hit blocks the save.
            int bscount = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetRdCount("GID<>'" + SqlText(opctnbscard.GID)+ "' AND BSNO='" + SqlText(opctnbscard.BSNO) + "'");
            if (bscount > 0)
            {
                issave = false;
                strresult = "业务编号重复！";
            }

            // This runs after the duplicate test, so an empty number reports its own message even
            // if the duplicate test also failed.
            if(opctnbscard.BSNO=="")
            {
                issave = false;
                strresult = "业务编号不能为空！";
            }

            // With "add", company, creator and creation time are stamped from the session and the
            // clock. With "edit", the card is marked as an update with UI status E. Any other
            // opstatus value turns the save into a delete of this card.
            if (opstatus =="add")
            {
                opctnbscard.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                opctnbscard.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                opctnbscard.INPUTBY = Convert.ToString(Session["USERID"]);
                // The time is stored as text in yyyy-MM-dd HH:mm:ss form, in the server's local
                // time.
                opctnbscard.INPUTTIME = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else if (opstatus == "edit")
            {
                opctnbscard.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                opctnbscard.ModelUIStatus = "E";
            }
            else
            {
                opctnbscard.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            // The GID is kept here so the saved record can be reread by it at the end.
            string gid = opctnbscard.GID;

            // Each block below checks one pair of dates in a chain. The later date may be filled
            // only when the earlier one is, and when both are filled the later may not be before
            // the earlier. Blank means "" here. Example: ETD blank with ETA set fails; ETD and ETA
            // on the same day pass, since only a strictly earlier date fails.
            if (opctnbscard.ETD == "")
            {
                if (opctnbscard.ETA != "")
                {
                    strresult = "开船日期不能为空!";
                    issave = false;
                }
            }
            else
            {
                if (opctnbscard.ETA != "")
                {
                    if (Convert.ToDateTime(opctnbscard.ETA) < Convert.ToDateTime(opctnbscard.ETD))
                    {
                        strresult = "到港日期不能小于开船日期";
                        issave = false;
                    }
                }
            }

            // The outbound chain continues from ETA to DEST_CNT_TIME.
            if (opctnbscard.ETA == "")
            {
                if (opctnbscard.DEST_CNT_TIME != "")
                {
                    strresult = "到港日期不能为空!";
                    issave = false;
                }
            }
            else
            {
                if (opctnbscard.DEST_CNT_TIME != "")
                {
                    if (Convert.ToDateTime(opctnbscard.DEST_CNT_TIME) < Convert.ToDateTime(opctnbscard.ETA))
                    {
                        strresult = "提箱日期不能小于到港日期";
                        issave = false;
                    }
                }
            }

            // Pairs DEST_RTCNT_TIME with I_PORTLOAD_CNT_TIME: the latter needs the former and may
            // not come before it.
            if (opctnbscard.DEST_RTCNT_TIME == "")
            {
                if (opctnbscard.I_PORTLOAD_CNT_TIME != "")
                {
                    strresult = "目的港还箱日期不能为空!";
                    issave = false;
                }
            }
            else
            {
                if (opctnbscard.I_PORTLOAD_CNT_TIME != "")
                {
                    if (Convert.ToDateTime(opctnbscard.I_PORTLOAD_CNT_TIME) < Convert.ToDateTime(opctnbscard.DEST_RTCNT_TIME))
                    {
                        strresult = "空返提箱日期不能小于目的港还箱日期";
                        issave = false;
                    }
                }
            }

            // The I_ fields form their own chain, I_ETD to I_ETA to I_DEST_CNT_TIME to
            // I_DEST_RTCNT_TIME, and each link is checked the same way.
            if (opctnbscard.I_ETD == "")
            {
                if (opctnbscard.I_ETA != "")
                {
                    strresult = "空返开船日期不能为空!";
                    issave = false;
                }
            }
            else
            {
                if (opctnbscard.I_ETA != "")
                {
                    if (Convert.ToDateTime(opctnbscard.I_ETA) < Convert.ToDateTime(opctnbscard.I_ETD))
                    {
                        strresult = "空返到港日期不能小于开船日期";
                        issave = false;
                    }
                }
            }
            if (opctnbscard.I_ETA == "")
            {
                if (opctnbscard.I_DEST_CNT_TIME != "")
                {
                    strresult = "空返到港日期不能为空!";
                    issave = false;
                }
            }
            else
            {
                if (opctnbscard.I_DEST_CNT_TIME != "")
                {
                    if (Convert.ToDateTime(opctnbscard.I_DEST_CNT_TIME) < Convert.ToDateTime(opctnbscard.I_ETA))
                    {
                        strresult = "空返提箱日期不能小于到港日期";
                        issave = false;
                    }
                }
            }

            if (opctnbscard.I_DEST_CNT_TIME == "")
            {
                if (opctnbscard.I_DEST_RTCNT_TIME != "")
                {
                    strresult = "空返目的港提箱日期不能为空!";
                    issave = false;
                }
            }
            else
            {
                if (opctnbscard.I_DEST_RTCNT_TIME != "")
                {
                    if (Convert.ToDateTime(opctnbscard.I_DEST_RTCNT_TIME) < Convert.ToDateTime(opctnbscard.I_DEST_CNT_TIME))
                    {
                        strresult = "空返目的港还箱日期不能小于目的港提箱日期";
                        issave = false;
                    }
                }
            }
            // IS_RETURE_EMPTY chooses which return time is tested: I_DEST_RTCNT_TIME when set,
            // DEST_RTCNT_TIME otherwise. This block runs before issave is tested, so it takes
            // effect even when validation has rejected the card.
            if (opctnbscard.IS_RETURE_EMPTY)
            {
                // Today's date parsed from its yyyy-MM-dd text is today at midnight, so only
                // return times up to that instant qualify. A date-only value for today passes, but
                // today at 08:00 does not; a blank time skips the block.
                if (opctnbscard.I_DEST_RTCNT_TIME != "" && Convert.ToDateTime(opctnbscard.I_DEST_RTCNT_TIME) <= Convert.ToDateTime(System.DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    // Counts other cards for the same CTNNO whose PORTLOAD_CNT_TIME is on or after
                    // this return time, or is still unset. UpCtnStatus is called only when that
                    // count is zero.
                    int ctncount = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetRdCount("CTNNO='" + SqlText(opctnbscard.CTNNO) + "' and GID<>'" + SqlText(opctnbscard.GID) + "' AND (PORTLOAD_CNT_TIME>='" + SqlText(opctnbscard.I_DEST_RTCNT_TIME) + "' OR PORTLOAD_CNT_TIME IS NULL)");
                    if (ctncount == 0)
                    {
                        DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.UpCtnStatus(opctnbscard.CTNNO);
                       
                    }
                }
            }
            else
            {
                if (opctnbscard.DEST_RTCNT_TIME != "" && Convert.ToDateTime(opctnbscard.DEST_RTCNT_TIME) <= Convert.ToDateTime(System.DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    int ctncount = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetRdCount("CTNNO='" + SqlText(opctnbscard.CTNNO) + "' and GID<>'" + SqlText(opctnbscard.GID) + "' AND (PORTLOAD_CNT_TIME>='" + SqlText(opctnbscard.DEST_RTCNT_TIME) + "' OR PORTLOAD_CNT_TIME IS NULL)");
                    if (ctncount == 0)
                    {
                        DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.UpCtnStatus(opctnbscard.CTNNO);
                    }
                }
               
            }
            // Blank date strings become null only after validation, because the checks above treat
            // "" as blank. If this ran first, null != "" would count blanks as filled. The record
            // then stores NULL rather than empty text.
            if (opctnbscard.ETD == "") opctnbscard.ETD = null;
            if (opctnbscard.ETA == "") opctnbscard.ETA = null;
            if (opctnbscard.I_ETD == "") opctnbscard.I_ETD = null;
            if (opctnbscard.I_ETA == "") opctnbscard.I_ETA = null;
            if (opctnbscard.I_ARRIVALDATE == "") opctnbscard.I_ARRIVALDATE = null;
            if (opctnbscard.I_DEST_CNT_TIME == "") opctnbscard.I_DEST_CNT_TIME = null;
            if (opctnbscard.I_DEST_RTCNT_TIME == "") opctnbscard.I_DEST_RTCNT_TIME = null;
            if (opctnbscard.I_PORTLOAD_CNT_TIME == "") opctnbscard.I_PORTLOAD_CNT_TIME = null;
            if (opctnbscard.PORTLOAD_CNT_TIME == "") opctnbscard.PORTLOAD_CNT_TIME = null;
            if (opctnbscard.ARRIVALDATE == "") opctnbscard.ARRIVALDATE = null;
            if (opctnbscard.DEST_CNT_TIME == "") opctnbscard.DEST_CNT_TIME = null;
            if (opctnbscard.DEST_RTCNT_TIME == "") opctnbscard.DEST_RTCNT_TIME = null;
            if (opctnbscard.PRE_CNT_TIME == "") opctnbscard.PRE_CNT_TIME = null;
            // When issave is false, nothing is written and only the last validation message is
            // returned, with Success false.
            if (issave)
            {
                // ModelObjectDB.Save receives the DbOperationType set above, so one call covers
                // add, edit and the fall-through delete.
                HcUtility.Core.ModelObjectDB objDB = new HcUtility.Core.ModelObjectDB();
                 HcUtility.Comm.DBResult dbre = objDB.Save(opctnbscard);
                // Fees are created only when requested and the card save succeeded, using feetype
                // (default "2") and the session user.
                if (iscreatefee && dbre.Success)
                {
                    DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.SaveFeeDR(opctnbscard, Convert.ToString(Session["USERID"]),feetype);
                }
               
                // Data is the card reread by GID, not the posted object. Success and Message come
                // from the card save alone, even when fees were also created.
                CalbeRo.MvcShipping.Helper.JsonResponse _resp1 = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message =dbre.Message,Data=DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetData("GID='"+SqlText(gid)+"'",Convert.ToString(Session["USERID"])) };
                return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp1) };
            }
            else
            {
                CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = false, Message = strresult };
                return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
            }
        }

        /// <summary>
        /// Deletes every card in the posted JSON array with one DAL call, and passes the result
        /// flag and message through.
        /// </summary>
        public ContentResult Delete(string data)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnBsCard>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.DeleteOpCtnBsCard(opctnbscard);
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }

       

        /// <summary>
        /// SubmitAudit and Audit serialize the DBResult itself rather than a JsonResponse, so their
        /// reply takes the shape of DBResult. bill and type are forwarded unchanged.
        /// </summary>
        public ContentResult SubmitAudit(string bill,string type)
        {
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.SubmitAudit(bill, type);
           
            string res = MvcShipping.Helper.JsonConvert.Serialize(dbre);
            return new ContentResult { Content = res };
        }

        public ContentResult Audit(string bill, string type)
        {
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.Audit(bill, type);

            string res = MvcShipping.Helper.JsonConvert.Serialize(dbre);
            return new ContentResult { Content = res };
        }
        /// <summary>
        /// PutCtn and CancelPutCtn share one DAL method. Flag "1" is sent with the given PutDate;
        /// flag "0" is sent with an empty date.
        /// </summary>
        public ContentResult PutCtn(string data,string PutDate)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnBsCard>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.PutCtn(opctnbscard, "1", PutDate);
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        public ContentResult CancelPutCtn(string data)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnBsCard>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.PutCtn(opctnbscard, "0", "");
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }

        /// <summary>
        /// LockBs and CancelLockBs pass flag "1" or "0" to the same DAL method for every card in
        /// the array.
        /// </summary>
        public ContentResult LockBs(string data)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnBsCard>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.LockBs(opctnbscard, "1");
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        public ContentResult CancelLockBs(string data)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnBsCard>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.LockBs(opctnbscard, "0");
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        /// <summary>
        /// This list action and the three below return all matching rows without paging, so
        /// totalcount equals the length of records.
        /// </summary>
        public ContentResult GetOpCtnClearingList(string condition, string sort)
        {
            List<Models.MsOpCtnBsCard.OpCtnClearing> AllData = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetOpCtnClearingList(SqlCondition.Checked(condition), sort);

            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = AllData.Count,
                records = AllData.ToList()
            });
            return new ContentResult { Content = res };

        }

        public ContentResult GetOpCtnDeliveryList(string condition, string sort)
        {
            List<Models.MsOpCtnBsCard.OpCtnDelivery> AllData = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetOpCtnDeliveryList(SqlCondition.Checked(condition), sort);

            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = AllData.Count,
                records = AllData.ToList()
            });
            return new ContentResult { Content = res };

        }

        public ContentResult GetOpCtnRepairList(string condition, string sort)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepair> AllData = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetOpCtnRepairList(SqlCondition.Checked(condition), sort);

            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = AllData.Count,
                records = AllData.ToList()
            });
            return new ContentResult { Content = res };

        }
        public ContentResult GetOpCtnRepairListImg(string condition, string sort)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepairImg> ImgData = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetOpCtnRepairListImg(SqlCondition.Checked(condition), sort);

            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = ImgData.Count,
                records = ImgData.ToList()
            });
            return new ContentResult { Content = res };

        }
       
        /// <summary>
        /// The save actions for clearing, repair and repair-image rows each deserialize a JSON
        /// array of their row type, pass it with the parent PID and the session user, and echo the
        /// DAL result.
        /// </summary>
        public ContentResult SaveOpCtnClearing(string body,string PID)
        {
            List<Models.MsOpCtnBsCard.OpCtnClearing> optcltds = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnClearing>>(body);
            HcUtility.Comm.DBResult res = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.SaveOpCtnClearing(optcltds,PID, System.Convert.ToString(Session["USERID"]));
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        public ContentResult SaveOpCtnRepair(string body, string PID)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepair> optcltds = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnRepair>>(body);
            HcUtility.Comm.DBResult res = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.SaveOpCtnRepair(optcltds, PID, System.Convert.ToString(Session["USERID"]));
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }

        public ContentResult SaveOpCtnRepairImg(string body, string PID)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepairImg> optcltds = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnRepairImg>>(body);
            HcUtility.Comm.DBResult res = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.SaveOpCtnRepairImg(optcltds, PID, System.Convert.ToString(Session["USERID"]));
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        /// <summary>
        /// Accepts one file in the form field LoadFile, plus the form values GID, BSNO and type.
        /// The file is stored under UploadFiles/MsOpFiles/BSNO, and the DAL records its relative
        /// path and original name.
        /// </summary>
        [HttpPost]
        public ContentResult UploadFile()
        {
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = false, Message = "" };
            // The count check runs first. A single file posted under another field name passes it
            // but leaves fl null, which the next check catches.
            if (Request.Files.Count != 1)
            {
                _resp.Success = false;
                _resp.Message = @"请选择上传的文件";
                return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
            }
            
            HttpPostedFileBase fl = Request.Files["LoadFile"];
            string opctnbsgid = Request.Form["GID"];
            string opctnbsno = Request.Form["BSNO"];
            var type = Request.Form["type"];
            if (fl == null)
            {
                _resp.Success = false;
                _resp.Message = @"上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
            }


            // The path is resolved two levels up from the current request path. The folder for
            // each BSNO is created on its first upload, and an empty BSNO puts files directly in
            // MsOpFiles.
            var serverPath = Server.MapPath("../../UploadFiles/MsOpFiles/" + opctnbsno);
            if (!System.IO.Directory.Exists(serverPath))
            {
                System.IO.Directory.CreateDirectory(serverPath);
            }
            var contentLength = fl.ContentLength;
            // GetFileName strips any client-side directory part from the posted name.
            string fileName = System.IO.Path.GetFileName(fl.FileName);
            string usercode = Convert.ToString(Session["USERCODE"]);
            // The stored name puts USERCODE and a yyyyMMddHHmmssfff timestamp before the original
            // name. Example: user code u1 and a.pdf give u1, then the 17-digit stamp, then a.pdf.
            // Repeat uploads of one name therefore get distinct files, while the plain name is
            // passed to the DAL separately.
            string nfileName = usercode + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            string fullPath = serverPath + "\\" + nfileName;
            string fileReletivePath = "../../UploadFiles/MsOpFiles/" + opctnbsno + "/" + nfileName;
            // An existing file with the same full name is removed first, so SaveAs writes a fresh
            // copy.
            if (System.IO.File.Exists(fullPath))
            {
                System.IO.File.Delete(fullPath);
            }
            fl.SaveAs(fullPath);
            // Confirms that the file is on disk before the database is touched.
            if (!System.IO.File.Exists(fullPath))
            {
                _resp.Success = false;
                _resp.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
            }

            try
            {
                string rets = string.Empty;
                HcUtility.Comm.DBResult ret = null;
                // Types 1 and 2 update repair file data, and types 3 to 6 update clearing file
                // data. Any other type leaves ret null, so reading ret.Success throws and the
                // catch block returns the generic error.
                if(type== "1" || type == "2") ret  = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.UpdateRepairFileData(fileReletivePath, fileName, opctnbsgid, type);
                else if (type == "3" || type == "4" ||type == "5" ||type == "6") ret = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.UpdateClearingFileData(fileReletivePath, fileName, opctnbsgid, type);

                // The reply's data field carries the absolute server path, while the DAL was given
                // the relative one.
                string rstr = MvcShipping.Helper.JsonConvert.Serialize(new
                {
                    success = ret.Success,
                    message = ret.Message,
                    data = fullPath
                });

                return new ContentResult { Content = rstr };
            }
            catch (Exception)
            {
                // Any exception from the DAL call or serialization becomes this one message, and
                // the saved file stays on disk.
                _resp.Success = false;
                _resp.Message = @"上传文件出错，请确认文件正确性";
                return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
            }

        }
        /// <summary>
        /// Delivery rows are saved the same way as clearing and repair rows: a JSON array, the
        /// parent PID and the session user.
        /// </summary>
        public ContentResult SaveOpCtnDelivery(string body, string PID)
        {
            List<Models.MsOpCtnBsCard.OpCtnDelivery> optcltds = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnDelivery>>(body);
            HcUtility.Comm.DBResult res = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.SaveOpCtnDelivery(optcltds, PID, System.Convert.ToString(Session["USERID"]));
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        /// <summary>
        /// Each delete action for child rows takes a JSON array of its own row type and passes it
        /// whole to the DAL.
        /// </summary>
        public ContentResult DeleteOpCtnClearing(string data)
        {
            List<Models.MsOpCtnBsCard.OpCtnClearing> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnClearing>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.DeleteOpCtnClearing(opctnbscard);
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }

        public ContentResult DeleteOpCtnDelivery(string data)
        {
            List<Models.MsOpCtnBsCard.OpCtnDelivery> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnDelivery>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.DeleteOpCtnDelivery(opctnbscard);
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }

        public ContentResult DeleteOpCtnRepair(string data)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepair> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnRepair>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.DeleteOpCtnRepair(opctnbscard);
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        public ContentResult DeleteOpCtnRepairImg(string data)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepairImg> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnRepairImg>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.DeleteOpCtnRepairImg(opctnbscard);
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        /// <summary>
        /// The audit actions pass type unchanged, with the session display name rather than the
        /// user id.
        /// </summary>
        public ContentResult AuditOpCtnClearing(string data,string type)
        {
            List<Models.MsOpCtnBsCard.OpCtnClearing> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnClearing>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.AuditOpCtnClearing(opctnbscard,type, Convert.ToString(Session["SHOWNAME"]));
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        public ContentResult AuditOpCtnRepair(string data, string type)
        {
            List<Models.MsOpCtnBsCard.OpCtnRepair> opctnbscard = MvcShipping.Helper.JsonConvert.Deserialize<List<Models.MsOpCtnBsCard.OpCtnRepair>>(data);
            HcUtility.Comm.DBResult dbre = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.AuditOpCtnRepair(opctnbscard,type,Convert.ToString(Session["SHOWNAME"]));
            CalbeRo.MvcShipping.Helper.JsonResponse _resp = new CalbeRo.MvcShipping.Helper.JsonResponse { Success = dbre.Success, Message = dbre.Message };
            return new ContentResult { Content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(_resp) };
        }
        /// <summary>
        /// Returns every card the DAL finds for bsno, unpaged and with no session filter.
        /// </summary>
        public ContentResult GetBsList(string bsno)
        {
            List<Models.MsOpCtnBsCard.OpCtnBsCard> AllData = DAL.MsOpCtnBsCard.MsOpCtnBsCardDAL.GetBsList(bsno);
            string res = MvcShipping.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = AllData.Count,
                records = AllData.ToList()
            });
            return new ContentResult { Content = res };

        }

    }
}
