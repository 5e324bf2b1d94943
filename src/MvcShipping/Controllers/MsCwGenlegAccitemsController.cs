/*
 * Serves the JSON endpoints behind the account balance screens. It reads and lists balance rows,
 * saves a single record, an account's opening balance or a set of per-dimension detail lines,
 * deletes details, and toggles account enabling and the start period. Every action takes company
 * and user from Session and hands work to MsCwGenlegAccitemsDAL, T_ALL_DA and HcUtility's
 * ModelObjectDB. Results go back as serialized objects with success and message flags instead of
 * HTTP errors. Write actions first require five Session keys to be non-blank. Saves stamp company,
 * user and time fields from Session, choose Add, Update or Delete through DbOperationType, and
 * then re-read the stored rows so the client sees the persisted state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitems;
using CalbeRo.MvcShipping.Models.MsCwAccitemsGl;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitemsLs;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.EntityDA;
using MsCwGenlegAccitemsDAL = CalbeRo.MvcShipping.DAL.MsCwGenlegAccitemsDAL;

namespace CalbeRo.MvcShipping.Controllers
{
	[JsonRequestBehavior]
	public class MsCwGenlegAccitemsController : Controller
    {
		#region 首页
        /// <summary>
        /// Index and Edit return views only; their data is loaded afterwards through the JSON
        /// actions in this controller.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
		#endregion
		
		#region 操作页面
		public ActionResult Edit()
        {
            return View();
        }
		#endregion
		
		#region 获取数据 分页查询
		/// <summary>
        /// 获取数据列表
        /// </summary>
        /// <returns>返回列表</returns>
        public ContentResult GetDataList(int start, int limit, string sort,string  condition)
        {
			// The DAL receives the caller's condition and sort plus the session user, name and
			// company, and returns a List, so every matching row is in memory before paging.
			List<MsCwGenlegAccitems> Query = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),sort);
			// Paging is done here: start 20 and limit 10 over 35 rows yields rows 21 to 30, while
			// total below still reports 35 so the grid can size its pager.
			var Results = Query.Skip(start).Take(limit);
				
            string json = JsonConvert.Serialize(new {success = true, message = "查询成功", total = Query.Count, rows = Results.ToList() });
            return new ContentResult { Content = json };
        }
		#endregion
		
		#region 获取数据 不分页查询
		public ContentResult GetDataListStr(string sort, string  condition)
        {
			// Here the DAL builds the whole result as one string, which is passed through
			// unchanged in data.
			string Results = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),sort);
            string json = JsonConvert.Serialize(new {success = true, message = "查询成功", data = Results });
            return new ContentResult { Content = json };
        }
		#endregion
		
		#region 获取数据 根据不同状态
		/// <summary>
		/// 获取数据实体根据id
		/// </summary>
		public ContentResult GetData(string handle, string condition)
        {
			// Only handle "edit" attempts a lookup; any other handle, or an edit whose condition
			// matches nothing in the session company, falls through to the blank-record branch
			// below.
			MsCwGenlegAccitems mscwgenlegaccitems = null;
			if (handle == "edit")
			{
				//编辑状态
				mscwgenlegaccitems = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));
				if (mscwgenlegaccitems != null)
				{
					// The loaded record gets the current user and time as modifier, so the form
					// sends them back on Save.
					mscwgenlegaccitems.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
					mscwgenlegaccitems.MODIFIEDTIME = DateTime.Now;
				}
			}
			// Reached for add mode and for a failed edit lookup, so the client always receives a
			// non-null record.
			if (mscwgenlegaccitems == null)
			{
				//添加状态
				mscwgenlegaccitems = new MsCwGenlegAccitems();
		        // A new record is pre-filled with company and creator so the form round-trips them
		        // into Save, which only fills these when they come back blank.
		        mscwgenlegaccitems.CORPID = Convert.ToString(Session["COMPANYID"]);
				mscwgenlegaccitems.CREATEUSER = Convert.ToString(Session["USERID"]);
				mscwgenlegaccitems.CREATETIME = DateTime.Now;
		        mscwgenlegaccitems.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
				mscwgenlegaccitems.MODIFIEDTIME = DateTime.Now;
			}
			string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = mscwgenlegaccitems });
            return new ContentResult { Content = json };
        }
		#endregion
		
		#region 保存数据 根据不同状态
		/// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="opstatus">操作</param>
        /// <param name="data">数据</param>
        /// <returns>返回结果</returns>
        public ContentResult Save(string opstatus, string data)
        {
			//session为空返回查询
			if (Convert.ToString(Session["COMPANYID"]).Trim() == ""
				|| Convert.ToString(Session["USERID"]).Trim() == ""
				|| Convert.ToString(Session["CODENAME"]).Trim() == ""
				|| Convert.ToString(Session["SHOWNAME"]).Trim() == ""
				|| Convert.ToString(Session["DEPTNAME"]).Trim() == "")
			{
				// Convert.ToString turns a missing Session key into an empty string, so any of the
				// five keys being absent or blank ends the request here with a login-timeout
				// message, before anything is read or written.
				JsonResponse jsonResponse_ = new JsonResponse{Success =false,Message="登录超时，请退出系统重新登录！"};
				return new ContentResult{Content =JsonConvert.Serialize(jsonResponse_)};
			}
			//序列化control
			MsCwGenlegAccitems mscwgenlegaccitems_ = JsonConvert.Deserialize<MsCwGenlegAccitems>(data);
			bool isTrue_=true;

            T_ALL_DA T_ALL_DA_ = new T_ALL_DA();
            
            // LINKGID is resolved from the account name: the first cw_genleg_accitems row whose
            // ACCNAME equals the trimmed LINKNAME, with single quotes doubled for the SQL literal.
            // LINKNAME must not be null, as ToString is called on it.
            string accgid_ = T_ALL_DA_.GetStrSQL("GID", "select top 1 GID from cw_genleg_accitems where ACCNAME='" + mscwgenlegaccitems_.LINKNAME.ToString().Trim().Replace("'", "''") + "'");

            mscwgenlegaccitems_.LINKGID = accgid_;

			// STARTGID is overwritten on every save with the current start period from
			// BasicDataRefDAL, whatever the client sent.
			mscwgenlegaccitems_.STARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();//启用年月GID			

				//公共信息
				if (mscwgenlegaccitems_.CORPID == "" || mscwgenlegaccitems_.CORPID == null)
				{
					// A CORPID sent by the client is kept; the session company is used only when
					// it came back empty or null.
					mscwgenlegaccitems_.CORPID = Convert.ToString(Session["COMPANYID"]);
				}

				if (mscwgenlegaccitems_.CREATEUSER == "" || mscwgenlegaccitems_.CREATEUSER == null)
				{
					// Creator and creation time are set only when the record arrives without a
					// creator, so an edited record keeps its original creation stamp.
					mscwgenlegaccitems_.CREATEUSER = Convert.ToString(Session["CREATEUSER"]);
					mscwgenlegaccitems_.CREATETIME = DateTime.Now;
				}

				// Modifier fields are refreshed on every save regardless of mode.
				mscwgenlegaccitems_.MODIFIEDUSER = Convert.ToString(Session["USERID"]);

				mscwgenlegaccitems_.MODIFIEDTIME = DateTime.Now;
			// opstatus picks the write: "add" inserts, "edit" updates, and any other value,
			// including null or empty, marks the record for deletion.
			if (opstatus == "add")
			{
				mscwgenlegaccitems_.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            }
			else if (opstatus == "edit")
			{
			    mscwgenlegaccitems_.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                // ModelUIStatus "E" accompanies Update in every update path of this controller.
                mscwgenlegaccitems_.ModelUIStatus="E";
            }
			else
			{
				mscwgenlegaccitems_.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
			}
			
			if (isTrue_)
			{
				HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
				HcUtility.Comm.DBResult result = db.Save(mscwgenlegaccitems_,"");
				
				//有主键重复错误
				if (result.Message.ToString().IndexOf("重复键") > -1)
				{
					// A duplicate is recognised only by the database message containing the
					// duplicate-key text; that case replaces the message with a friendly one and
					// returns no data.
					JsonResponse jsonResponse2_ = new JsonResponse{Success =false,Message="数据重复,不允许保存！"};
					return new ContentResult{Content =JsonConvert.Serialize(jsonResponse2_)};
				}
				// GID has its quotes doubled because it is spliced into the condition string
				// passed to GetData.
				string id=Convert.ToString(mscwgenlegaccitems_.GID).Replace("'", "''");
				
				// The stored row is re-read by GID and session company so the client sees what was
				// persisted; Success and Message come straight from the save result.
				JsonResponse jsonResponse_ = new JsonResponse{Success =result.Success,Message=result.Message,Data=MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetData("GID='"+ id +"'",Convert.ToString(Session["COMPANYID"]))};
				return new ContentResult{Content =JsonConvert.Serialize(jsonResponse_)};	
			}
			else
			{
				JsonResponse jsonResponse_ = new JsonResponse{Success =false,Message="数据重复,不允许保存！"};
				return new ContentResult{Content =JsonConvert.Serialize(jsonResponse_)};	
			}
        }
		#endregion

        public ContentResult GetDataListCA(string PACCGID, string condition)
        {
            // A PACCGID containing "root" is replaced by a fixed set of parent codes joined with
            // ',' but without outer quotes, which the IN clause below supplies, so all listed
            // codes are matched. PACCGID must be non-null because Trim is called on it.
            if (PACCGID.Trim().IndexOf("root") > -1)
            {
                PACCGID = "ZC','FZ','GT','QY','CB','SY";
            }
            else
            {
                // Any other value is treated as one parent code with quotes doubled; for example
                // abc becomes the clause and PACCGID in ('abc').
                PACCGID = PACCGID.Replace("'", "''");
            }
            // An empty PACCGID adds no filter, leaving condition as the caller sent it.
            if (!string.IsNullOrEmpty(PACCGID))
                condition = condition + " and PACCGID in ('" + PACCGID + "')";

            // The DAL receives the caller's condition with the parent filter appended; no session
            // company is passed to it.
            List<MsCwAccitemsGl> Query = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetDataListCA(condition);

            // All rows are returned in one response, with total equal to the row count.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = Query.Count, rows = Query.ToList() });
            return new ContentResult { Content = json };
        }

        #region 保存数据 根据不同状态
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>返回结果</returns>
        public ContentResult SaveRow(string data)
        {
            //session为空返回查询
            if (Convert.ToString(Session["COMPANYID"]).Trim() == ""
                || Convert.ToString(Session["USERID"]).Trim() == ""
                || Convert.ToString(Session["CODENAME"]).Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Same five-key session guard as Save.
                JsonResponse jsonResponse_ = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse_) };
            }
            //序列化control
            bool isTrue_ = true;
            string msg = "";
            // The balance row is built from scratch; from the client only the account row in data
            // is read, using its GID, DR, CR, DC, PFADR and PFACR.
            MsCwGenlegAccitems mscwgenlegaccitems_ = new MsCwGenlegAccitems();


            MsCwAccitemsGl mscwgenlegaccitemsLs_ = JsonConvert.Deserialize<MsCwAccitemsGl>(data);
            
            T_ALL_DA T_ALL_DA_ = new T_ALL_DA();

            // GetACCDATE must return year-month text, so that appending "-01" parses as the first
            // day of that month; the same parse supplies YEAR, MONTH and the lookup year.
            string accdate_ = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            
            // Looks for an existing balance row for the same year and account with all four
            // dimension columns blank and currency RMB; an empty result is treated as no such row.
            // The account GID has its quotes doubled for the SQL literal.
            string gid_ = T_ALL_DA_.GetStrSQL("gid", "select top 1 isnull(gid,'') as gid from cw_genleg_accitems where YEAR='" + DateTime.Parse(accdate_ + "-01").Year + "' and LINKGID='" + mscwgenlegaccitemsLs_.GID.ToString().Trim().Replace("'", "''") + "' and DEPTACC='' and EMPLACC='' and CORPACC='' and ITEMACC='' and CURRENCY='RMB'");

            //期初
            mscwgenlegaccitems_.YEAR = DateTime.Parse(accdate_ + "-01").Year.ToString();
            mscwgenlegaccitems_.MONTH = DateTime.Parse(accdate_ + "-01").Month.ToString();
            // MONTH is stored as two digits: a parsed month of 3 gives "3", which this check pads
            // to "03", while 11 is kept as is.
            if (DateTime.Parse(accdate_ + "-01").Month.ToString().Length == 1)
            {
                mscwgenlegaccitems_.MONTH = "0" + DateTime.Parse(accdate_ + "-01").Month;
            }
            // The row carries the account GID, blank dimensions and RMB, matching the lookup
            // above, so a repeat save finds and updates this same row.
            mscwgenlegaccitems_.LINKGID = mscwgenlegaccitemsLs_.GID;
            mscwgenlegaccitems_.DEPTACC = "";
            mscwgenlegaccitems_.EMPLACC = "";
            mscwgenlegaccitems_.CORPACC = "";
            mscwgenlegaccitems_.ITEMACC = "";
            mscwgenlegaccitems_.CURRENCY = "RMB";
            // Yearly and last-period debit and credit take the entered opening amounts, while the
            // current-period amounts and balance start at zero.
            mscwgenlegaccitems_.AMTYEARDR = mscwgenlegaccitemsLs_.DR;
            mscwgenlegaccitems_.AMTYEARCR = mscwgenlegaccitemsLs_.CR;
            mscwgenlegaccitems_.AMTDR = 0;
            mscwgenlegaccitems_.AMTCR = 0;
            mscwgenlegaccitems_.AMTBLC = 0;
            mscwgenlegaccitems_.AMTLASTDR = mscwgenlegaccitemsLs_.DR;
            mscwgenlegaccitems_.AMTLASTCR = mscwgenlegaccitemsLs_.CR;
            // All foreign-currency columns stay zero, because this path always writes an RMB row.
            mscwgenlegaccitems_.FCYYEARDR = 0;
            mscwgenlegaccitems_.FCYYEARCR = 0;
            mscwgenlegaccitems_.FCYYEARBLC = 0;
            mscwgenlegaccitems_.FCYDR = 0;
            mscwgenlegaccitems_.FCYCR = 0;
            mscwgenlegaccitems_.FCYBLC = 0;
            mscwgenlegaccitems_.FCYLASTDR = 0;
            mscwgenlegaccitems_.FCYLASTCR = 0;
            mscwgenlegaccitems_.FCYLASTBLC = 0;
            // The QTY columns take the same DR and CR values as the AMT columns.
            mscwgenlegaccitems_.QTYYEARDR = mscwgenlegaccitemsLs_.DR;
            mscwgenlegaccitems_.QTYYEARCR = mscwgenlegaccitemsLs_.CR;
            mscwgenlegaccitems_.QTYDR = 0;
            mscwgenlegaccitems_.QTYCR = 0;
            mscwgenlegaccitems_.QTYBLC = 0;
            mscwgenlegaccitems_.QTYLASTDR = mscwgenlegaccitemsLs_.DR;
            mscwgenlegaccitems_.QTYLASTCR = mscwgenlegaccitemsLs_.CR;
            mscwgenlegaccitems_.PFADR = mscwgenlegaccitemsLs_.PFADR;
            mscwgenlegaccitems_.PFACR = mscwgenlegaccitemsLs_.PFACR;
            // The balance sign follows the account's side: when DC is "借" it is debit minus
            // credit, otherwise credit minus debit. With DR 500 and CR 200, a "借" account gets 300
            // and any other gets -300. DC must not be null, as ToString is called on it.
            if (mscwgenlegaccitemsLs_.DC.ToString().Trim() == "借")
            {
                mscwgenlegaccitems_.AMTYEARBLC = mscwgenlegaccitems_.AMTYEARDR - mscwgenlegaccitems_.AMTYEARCR;
                mscwgenlegaccitems_.AMTLASTBLC = mscwgenlegaccitems_.AMTLASTDR - mscwgenlegaccitems_.AMTLASTCR;
                mscwgenlegaccitems_.QTYYEARBLC = mscwgenlegaccitems_.QTYYEARDR - mscwgenlegaccitems_.QTYYEARCR;
                mscwgenlegaccitems_.QTYLASTBLC = mscwgenlegaccitems_.QTYLASTDR - mscwgenlegaccitems_.QTYLASTCR;
            }
            else
            {
                mscwgenlegaccitems_.AMTYEARBLC = mscwgenlegaccitems_.AMTYEARCR - mscwgenlegaccitems_.AMTYEARDR;
                mscwgenlegaccitems_.AMTLASTBLC = mscwgenlegaccitems_.AMTLASTCR - mscwgenlegaccitems_.AMTLASTDR;
                mscwgenlegaccitems_.QTYYEARBLC = mscwgenlegaccitems_.QTYYEARCR - mscwgenlegaccitems_.QTYYEARDR;
                mscwgenlegaccitems_.QTYLASTBLC = mscwgenlegaccitems_.QTYLASTCR - mscwgenlegaccitems_.QTYLASTDR;
            }
            mscwgenlegaccitems_.CORPID = Convert.ToString(Session["COMPANYID"]);
            mscwgenlegaccitems_.ISDELETE = false;
            mscwgenlegaccitems_.DELETEUSER = Convert.ToString(Session["USERID"]);
            mscwgenlegaccitems_.DELETETIME = DateTime.Now;
            mscwgenlegaccitems_.CREATEUSER = Convert.ToString(Session["USERID"]);
            mscwgenlegaccitems_.CREATETIME = DateTime.Now;
            mscwgenlegaccitems_.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
            mscwgenlegaccitems_.MODIFIEDTIME = DateTime.Now;
            // STARTGID comes from the current start period, ACCDATE records the period, and
            // IsInitialEntry is set true on every row built in SaveRow and SaveEdit.
            mscwgenlegaccitems_.STARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();//启用年月GID
            mscwgenlegaccitems_.ACCDATE = accdate_;
            mscwgenlegaccitems_.IsInitialEntry = true;


            // An existing match is updated under its GID; otherwise a new GUID is generated and
            // the row inserted, so this path keeps one such row per year and account.
            if (gid_.Trim() == "")
            {
                mscwgenlegaccitems_.GID = Guid.NewGuid().ToString();
                mscwgenlegaccitems_.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            }
            else
            {
                mscwgenlegaccitems_.GID = gid_.Trim();
                mscwgenlegaccitems_.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                mscwgenlegaccitems_.ModelUIStatus = "E";
            }

            if (isTrue_)
            {
                HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
                // The balance row is written first; on a duplicate-key message the method returns
                // before the account row is saved.
                HcUtility.Comm.DBResult result = db.Save(mscwgenlegaccitems_, "");

                //有主键重复错误
                if (result.Message.ToString().IndexOf("重复键") > -1)
                {
                    JsonResponse jsonResponse2_ = new JsonResponse { Success = false, Message = "数据重复,不允许保存！" };
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResponse2_) };
                }

                #region 保存明细
                	// Any other save outcome continues here: the DAL saves the account row itself
                	// with the session user and company, always with currency RMB.
                	MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.SaveRow(mscwgenlegaccitemsLs_,Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]),"RMB");
                #endregion

				string id=mscwgenlegaccitems_.GID;
				
				// GID is either a fresh GUID or a value read from the database; the reply re-reads
				// that row for the session company.
				JsonResponse jsonResponse_ = new JsonResponse{Success =result.Success,Message=result.Message,Data=MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetData("GID='"+ id +"'",Convert.ToString(Session["COMPANYID"]))};
				return new ContentResult{Content =JsonConvert.Serialize(jsonResponse_)};	
			}
			else
			{
				JsonResponse jsonResponse_ = new JsonResponse{Success =false,Message=msg +"重复,不允许保存！"};
				return new ContentResult{Content =JsonConvert.Serialize(jsonResponse_)};	
			}
        }
		#endregion


        public ContentResult GetDataListHJ(string condition)
        {
            // The DAL call takes no arguments, and its whole list is returned with total equal to
            // the row count.
            List<MsCwAccitemsGl> Query = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetDataListHJ();

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = Query.Count, rows = Query.ToList() });
            return new ContentResult { Content = json };
        }

        #region 获取详细数据
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <returns>返回列表</returns>
        public ContentResult GetDataEdit(string condition)
        {
            // Filters by the caller's condition and the session company; no paging is applied.
            List<MsCwGenlegAccitems> Query = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetDataEdit(condition, Convert.ToString(Session["COMPANYID"]));

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = Query.Count, rows = Query.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>返回结果</returns>
        public ContentResult SaveEdit(string data, string body)
        {
            //session为空返回查询
            if (Convert.ToString(Session["COMPANYID"]).Trim() == ""
                || Convert.ToString(Session["USERID"]).Trim() == ""
                || Convert.ToString(Session["CODENAME"]).Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Same five-key session guard as the other write actions.
                JsonResponse jsonResponse_ = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse_) };
            }
            //序列化control
            bool isTrue_ = true;
            string msg = "";
            // data holds the account row and body a JSON array of detail lines; each line becomes
            // its own balance row.
            MsCwAccitemsGl mscwaccitemsgl_ = JsonConvert.Deserialize<MsCwAccitemsGl>(data);

            List<MsCwGenlegAccitemsLs> mscwgenlegaccitemsLs_ = JsonConvert.Deserialize<List<MsCwGenlegAccitemsLs>>(body);
            T_ALL_DA T_ALL_DA_ = new T_ALL_DA();
            //期初
            #region 期初

            string curracc_ = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            if (isTrue_)
            {

                // curracc_ is read once from GetACCDATE and used for every line's YEAR, MONTH and
                // ACCDATE and for the rate lookup.
                HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
                // result starts as a success and is replaced by each save. The reply therefore
                // reports the last line written, or this default when body held no lines or every
                // line was skipped.
                HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult { Success = true, Message = "操作完成" };

                // If body deserializes to null, no line is written and only the re-read below
                // runs.
                if (mscwgenlegaccitemsLs_ != null)
                {
                    foreach (MsCwGenlegAccitemsLs item in mscwgenlegaccitemsLs_)
                    {
                        // A blank CURRENCY defaults to RMB. CURRENCY and the four dimension fields
                        // must be non-null, since ToString is called on them.
                        string currency_ = item.CURRENCY.ToString().Trim() == "" ? "RMB" : item.CURRENCY.ToString().Trim();

                        MsCwGenlegAccitems mscwgenlegaccitems_ = new MsCwGenlegAccitems();
                        mscwgenlegaccitems_.YEAR = DateTime.Parse(curracc_ + "-01").Year.ToString();
                        // MONTH gets the same two-digit padding as in SaveRow.
                        mscwgenlegaccitems_.MONTH = DateTime.Parse(curracc_ + "-01").Month.ToString();
                        if (DateTime.Parse(curracc_ + "-01").Month.ToString().Length == 1)
                        {
                            mscwgenlegaccitems_.MONTH = "0" + DateTime.Parse(curracc_ + "-01").Month;
                        }
                        // Each line links to the account from data but keeps its own dimension
                        // values and currency, so one account can have several balance rows that
                        // differ by department, employee, company, item or currency.
                        mscwgenlegaccitems_.LINKGID = mscwaccitemsgl_.GID;
                        mscwgenlegaccitems_.DEPTACC = item.DEPTACC.ToString().Trim();
                        mscwgenlegaccitems_.EMPLACC = item.EMPLACC.ToString().Trim();
                        mscwgenlegaccitems_.CORPACC = item.CORPACC.ToString().Trim();
                        mscwgenlegaccitems_.ITEMACC = item.ITEMACC.ToString().Trim();
                        mscwgenlegaccitems_.CURRENCY = currency_.Trim();
                        // DR and CR arrive as strings and go through decimal.Parse, so an empty or
                        // non-numeric value throws and stops the remaining lines; lines saved
                        // before it stay saved.
                        mscwgenlegaccitems_.AMTYEARDR = decimal.Parse(item.DR);
                        mscwgenlegaccitems_.AMTYEARCR = decimal.Parse(item.CR);
                        mscwgenlegaccitems_.AMTDR = 0;
                        mscwgenlegaccitems_.AMTCR = 0;
                        mscwgenlegaccitems_.AMTBLC = 0;
                        mscwgenlegaccitems_.AMTLASTDR = decimal.Parse(item.DR);
                        mscwgenlegaccitems_.AMTLASTCR = decimal.Parse(item.CR);
                        // Same debit/credit sign rule as SaveRow, using the DC of the account in
                        // data.
                        if (mscwaccitemsgl_.DC.ToString().Trim() == "借")
                        {
                            mscwgenlegaccitems_.AMTYEARBLC = mscwgenlegaccitems_.AMTYEARDR - mscwgenlegaccitems_.AMTYEARCR;
                            mscwgenlegaccitems_.AMTLASTBLC = mscwgenlegaccitems_.AMTLASTDR - mscwgenlegaccitems_.AMTLASTCR;
                        }
                        else
                        {
                            mscwgenlegaccitems_.AMTYEARBLC = mscwgenlegaccitems_.AMTYEARCR - mscwgenlegaccitems_.AMTYEARDR;
                            mscwgenlegaccitems_.AMTLASTBLC = mscwgenlegaccitems_.AMTLASTCR - mscwgenlegaccitems_.AMTLASTDR;
                        }
                        mscwgenlegaccitems_.FCYYEARDR = 0;
                        mscwgenlegaccitems_.FCYYEARCR = 0;
                        mscwgenlegaccitems_.FCYYEARBLC = 0;
                        mscwgenlegaccitems_.FCYDR = 0;
                        mscwgenlegaccitems_.FCYCR = 0;
                        mscwgenlegaccitems_.FCYBLC = 0;
                        mscwgenlegaccitems_.FCYLASTDR = 0;
                        mscwgenlegaccitems_.FCYLASTCR = 0;
                        mscwgenlegaccitems_.FCYLASTBLC = 0;
                        // _RATE stays 1 for RMB lines, which makes the QTY columns equal to the
                        // entered amounts.
                        decimal _RATE = 1;
                        if (currency_.Trim() != "RMB")
                        {
                            // For a foreign-currency line the AMT columns are cleared and the
                            // entered amounts move to the FCY columns, whose balances follow the
                            // same sign rule.
                            mscwgenlegaccitems_.AMTYEARDR = 0;
                            mscwgenlegaccitems_.AMTYEARCR = 0;
                            mscwgenlegaccitems_.AMTYEARBLC = 0;
                            mscwgenlegaccitems_.AMTDR = 0;
                            mscwgenlegaccitems_.AMTCR = 0;
                            mscwgenlegaccitems_.AMTBLC = 0;
                            mscwgenlegaccitems_.AMTLASTDR = 0;
                            mscwgenlegaccitems_.AMTLASTCR = 0;
                            mscwgenlegaccitems_.AMTLASTBLC = 0;

                            mscwgenlegaccitems_.FCYYEARDR = decimal.Parse(item.DR);
                            mscwgenlegaccitems_.FCYYEARCR = decimal.Parse(item.CR);
                            mscwgenlegaccitems_.FCYDR = 0;
                            mscwgenlegaccitems_.FCYCR = 0;
                            mscwgenlegaccitems_.FCYBLC = 0;
                            mscwgenlegaccitems_.FCYLASTDR = decimal.Parse(item.DR);
                            mscwgenlegaccitems_.FCYLASTCR = decimal.Parse(item.CR);
                            if (mscwaccitemsgl_.DC.ToString().Trim() == "借")
                            {
                                mscwgenlegaccitems_.FCYYEARBLC = mscwgenlegaccitems_.FCYYEARDR - mscwgenlegaccitems_.FCYYEARCR;
                                mscwgenlegaccitems_.FCYLASTBLC = mscwgenlegaccitems_.FCYLASTDR - mscwgenlegaccitems_.FCYLASTCR;
                            }
                            else
                            {
                                mscwgenlegaccitems_.FCYYEARBLC = mscwgenlegaccitems_.FCYYEARCR - mscwgenlegaccitems_.FCYYEARDR;
                                mscwgenlegaccitems_.FCYLASTBLC = mscwgenlegaccitems_.FCYLASTCR - mscwgenlegaccitems_.FCYLASTDR;
                            }

                            // The rate is the opening rate from cw_currency_rate for this
                            // currency, session company and period when a non-deleted one exists,
                            // else the currency's DEFAULTRATE from code_currency. The query must
                            // return a number, or decimal.Parse throws.
                            _RATE = decimal.Parse(T_ALL_DA_.GetStrSQL("DEFAULTRATE", "SELECT top 1 DEFAULTRATE=isnull((select top 1 BEGRATE from cw_currency_rate where LINKGID=code_currency.GID and CORPID='" + Convert.ToString(Session["COMPANYID"]) + "' and ISDELETE=0 and ACCDATE= '" + curracc_ + "'),DEFAULTRATE) from code_currency WITH(NOLOCK) where CODENAME='" + currency_.Trim().Replace("'", "''") + "'"));
                        }
                        // QTY columns hold the entered amounts multiplied by _RATE: a foreign line
                        // with DR 100 at rate 6.5 stores 650 in QTYYEARDR and QTYLASTDR, while
                        // FCYYEARDR keeps 100.
                        mscwgenlegaccitems_.QTYYEARDR = decimal.Parse(item.DR) * _RATE;
                        mscwgenlegaccitems_.QTYYEARCR = decimal.Parse(item.CR) * _RATE;
                        mscwgenlegaccitems_.QTYDR = 0;
                        mscwgenlegaccitems_.QTYCR = 0;
                        mscwgenlegaccitems_.QTYBLC = 0;
                        mscwgenlegaccitems_.QTYLASTDR = decimal.Parse(item.DR) * _RATE;
                        mscwgenlegaccitems_.QTYLASTCR = decimal.Parse(item.CR) * _RATE;
                        // QTY balances use the same sign rule, applied to the converted figures.
                        if (mscwaccitemsgl_.DC.ToString().Trim() == "借")
                        {
                            mscwgenlegaccitems_.QTYYEARBLC = mscwgenlegaccitems_.QTYYEARDR - mscwgenlegaccitems_.QTYYEARCR;
                            mscwgenlegaccitems_.QTYLASTBLC = mscwgenlegaccitems_.QTYLASTDR - mscwgenlegaccitems_.QTYLASTCR;
                        }
                        else
                        {
                            mscwgenlegaccitems_.QTYYEARBLC = mscwgenlegaccitems_.QTYYEARCR - mscwgenlegaccitems_.QTYYEARDR;
                            mscwgenlegaccitems_.QTYLASTBLC = mscwgenlegaccitems_.QTYLASTCR - mscwgenlegaccitems_.QTYLASTDR;
                        }
                        mscwgenlegaccitems_.PFADR = item.PFADR;
                        mscwgenlegaccitems_.PFACR = item.PFACR;
                        mscwgenlegaccitems_.CORPID = Convert.ToString(Session["COMPANYID"]);
                        mscwgenlegaccitems_.ISDELETE = false;
                        mscwgenlegaccitems_.DELETEUSER = Convert.ToString(Session["USERID"]);
                        mscwgenlegaccitems_.DELETETIME = DateTime.Now;
                        mscwgenlegaccitems_.CREATEUSER = Convert.ToString(Session["USERID"]);
                        mscwgenlegaccitems_.CREATETIME = DateTime.Now;
                        mscwgenlegaccitems_.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                        mscwgenlegaccitems_.MODIFIEDTIME = DateTime.Now;
                        mscwgenlegaccitems_.STARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();//启用年月GID
                        mscwgenlegaccitems_.ACCDATE = curracc_;
                        mscwgenlegaccitems_.IsInitialEntry = true;
                        // A GID of "*" marks a line the client added: it gets a new GUID and is
                        // inserted. Any other GID updates that row, except when the line's
                        // ISENABLE is true. In that case the line is skipped entirely, saving
                        // neither the balance row nor the account row.
                        if (item.GID.ToString().Trim() == "*")
                        {
                            mscwgenlegaccitems_.GID = Guid.NewGuid().ToString();
                            mscwgenlegaccitems_.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                        }
                        else
                        {
                            mscwgenlegaccitems_.GID = item.GID.ToString().Trim();
                            mscwgenlegaccitems_.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                            mscwgenlegaccitems_.ModelUIStatus = "E";
                            if(item.ISENABLE)
                                continue;
                        }

                        // Each line is saved through its own ModelObjectDB instance.
                        db = new HcUtility.Core.ModelObjectDB();
                        result = db.Save(mscwgenlegaccitems_, "");

                        #region 主表 科目表
                        // The shared account object is given this line's DR and CR before the DAL
                        // saves it with the line's currency. Each line thus triggers its own
                        // account save, and the object ends up holding the last line's amounts.
                        mscwaccitemsgl_.DR = decimal.Parse(item.DR);
                        mscwaccitemsgl_.CR = decimal.Parse(item.CR);
                        MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.SaveRow(mscwaccitemsgl_, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), currency_);
                        #endregion
                    }
                }

                // The account GID has its quotes doubled because it goes into the LINKGID
                // condition for the re-read.
                string id = mscwaccitemsgl_.GID.ToString().Trim().Replace("'", "''");
                // Only the final result is checked for the duplicate-key text; the message is then
                // swapped for the friendly one while Success keeps the save's value.
                if (result.Message.ToString().IndexOf("重复键") > -1)
                {
                    result.Message = "数据重复,不允许保存！";
                }
                // The reply returns what GetData finds for the account's LINKGID and the session
                // company.
                JsonResponse jsonResponse_ = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetData("LINKGID='" + id + "'", Convert.ToString(Session["COMPANYID"]))};
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse_) };
            }
            else
            {
                JsonResponse jsonResponse_ = new JsonResponse { Success = false, Message = msg + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse_) };
            }
            #endregion
        }
        #endregion
        #region 删除
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>返回结果</returns>
        public ContentResult DeleteDetail(string dataER, string data)
        {
            //session为空返回查询
            if (Convert.ToString(Session["COMPANYID"]).Trim() == ""
                || Convert.ToString(Session["USERID"]).Trim() == ""
                || Convert.ToString(Session["CODENAME"]).Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Same five-key session guard as the other write actions.
                JsonResponse jsonResponse_ = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse_) };
            }
            HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();

            // dataER carries the account row and data the balance row. Both go to the DAL with the
            // session user and company, and its result is passed back unchanged.
            MsCwAccitemsGl mscwaccitemsgl_ = JsonConvert.Deserialize<MsCwAccitemsGl>(dataER);
            MsCwGenlegAccitems mscwgenlegaccitems_ = JsonConvert.Deserialize<MsCwGenlegAccitems>(data);

            HcUtility.Comm.DBResult result = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.DeleteDetail(mscwaccitemsgl_, mscwgenlegaccitems_, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

            JsonResponse jsonResponse2_ = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse2_) };
        }
        #endregion

        #region 判断科目是否启用
        public ContentResult GetISENABLE(string ISENABLE)
        {
            // The DAL's count decides the reply: 0 is reported as failure, with a message that the
            // data is already entered in the accounts, and any other value as success. This action
            // has no session check.
            int result = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetISENABLE();
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            if (result == 0)
            {
                dbResult.Success = false;
                dbResult.Message = "数据已入账，不予以操作！";
            }
            else
            {
                dbResult.Success = true;
                dbResult.Message = "操作完成";
            }
            JsonResponse jsonResponse_ = new JsonResponse { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse_) };
        }
        #endregion

        #region 启用科目
        public ContentResult setISENABLE(string ISENABLE)
        {
            //session为空返回查询
            if (Convert.ToString(Session["COMPANYID"]).Trim() == ""
                || Convert.ToString(Session["USERID"]).Trim() == ""
                || Convert.ToString(Session["CODENAME"]).Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonResponse_ = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse_) };
            }

            // ISENABLE is forwarded as received, with the session user and company, and the DAL's
            // result is returned unchanged.
            HcUtility.Comm.DBResult result = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.setISENABLE(ISENABLE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

            JsonResponse jsonResponse2_ = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse2_) };
        }
        #endregion
        #region 启用期间
        public ContentResult setSTARTMONTH(string isSTART, string STARTMONTH)
        {
            //session为空返回查询
            if (Convert.ToString(Session["COMPANYID"]).Trim() == ""
                || Convert.ToString(Session["USERID"]).Trim() == ""
                || Convert.ToString(Session["CODENAME"]).Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonResponse_ = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse_) };
            }
            // isSTART and STARTMONTH are forwarded as received, with the session user and company;
            // the DAL's result is returned unchanged.
            HcUtility.Comm.DBResult result = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.setSTARTMONTH(isSTART, STARTMONTH, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

            JsonResponse jsonResponse2_ = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse2_) };
        }
        #endregion

        #region 获取启用期间
        public ContentResult GetSTARTMONTH(string STARTGID)
        {
            // The DAL signals that there is no start period with the string "-1"; any other value
            // is returned as data. The result must be non-null, since Trim is called on it.
            string result = MsCwGenlegAccitemsDAL.MsCwGenlegAccitemsDAL.GetSTARTMONTH(STARTGID, Convert.ToString(Session["COMPANYID"]));

            if (result.Trim() != "-1")
            {
                string json = JsonConvert.Serialize(new { success = true, message = "操作成功！", data = result });
                return new ContentResult { Content = json };
            }
            else
            {
                // The failure reply carries an empty message and empty data, so the client gets no
                // text to show.
                string json = JsonConvert.Serialize(new { success = false, message = "", data = "" });
                return new ContentResult { Content = json };
            }
        }
        #endregion
    }
}
