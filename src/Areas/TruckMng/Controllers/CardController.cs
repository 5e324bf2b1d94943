/*
 * Returns JSON for the card screens: card lists for an owner, a card's usage records, remaining
 * counts, card actions and deletes. Each action passes its arguments to CardDAL or to
 * ModelObjectRepository, serializes the result, and returns it as a ContentResult whose success
 * and message fields the client reads. The list and search actions turn an incoming id into an SQL
 * condition string before calling the data layer. SaveCardUse converts JSON arrays of usage rows
 * into generic model objects so that one repository call saves them and deletes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.Models.Card;
using CalbeRo.Areas.TruckMng.DAL.Card;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper.Repository;
using System.Data.OleDb;
using HcUtility.Core;
using HcUtility.Comm;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class CardController : Controller
    {
        //
        // GET: /TruckMng/Card/

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// Builds a bare condition with no WHERE keyword and doubles any single quote in OWNGID, so
        /// the value stays inside the quoted literal. A null id becomes an empty string, which
        /// gives OWNGID=''. The whole list is returned with totalProperty set to its count; there
        /// is no paging.
        /// </summary>
        public ContentResult GetDataList(string OWNGID)
        {
            List<CardHeadmb> mbs = CardDAL.GetDataList(" OWNGID='" + (OWNGID ?? "").Replace("'", "''") + "'");
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = mbs.Count, root = mbs.ToList<CardHeadmb>() });
            return new ContentResult { Content = result };
        }

		/// <summary>
		/// All six strings go to the data layer as received, and whatever string it returns is sent
		/// back as data. Success is always reported as true here, so a failure can only show up
		/// inside that string or as an exception.
		/// </summary>
		public ContentResult DealCard(string BILLNO,string OWNID,string CARDTYPE,string Operate,string Innum,string Outnum)
        {
		    string ss = CardDAL.DealCard(BILLNO, OWNID, CARDTYPE, Operate, Innum, Outnum);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = ss });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 获取允许领取的数量
        /// </summary>
        /// <param name="OWNID"></param>
        /// <param name="CARDTYPE"></param>
        /// <returns></returns>
        public ContentResult GetCardRemain(string OWNID ,string CARDTYPE)
        {
            // The allowed quantity comes back from the data layer as a string and is passed
            // through as data without parsing.
            string ss = CardDAL.GetCardRemain(OWNID, CARDTYPE);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = ss });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 获取使用记录
        /// </summary>
        /// <param name="CARDGID"></param>
        /// <returns></returns>
        public ContentResult GetUseList(string CARDGID)
        {
            // Uses the same fragment style as GetDataList: a bare CARDGID condition with no WHERE,
            // single quotes doubled, and a null id turned into an empty one.
            List<CardUsemb> mbs = CardDAL.GetUseList(" CARDGID='" + (CARDGID ?? "").Replace("'", "''") +"'");
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = mbs.Count, root = mbs.ToList<CardUsemb>() });
            return new ContentResult { Content = result };
        }


        /// <summary>
        /// 保存卡使用记录
        /// </summary>
        /// <param name="CARDGID"></param>
        /// <param name="CardUsebody"></param>
        /// <param name="CardUseDelbody"></param>
        /// <returns></returns>
        public ContentResult SaveCardUse(string CARDGID , string CardUsebody, string CardUseDelbody)
        {

            // The first body holds usage rows to save and the second holds rows to delete, both as
            // JSON arrays. Each list is converted to generic model objects before the single
            // repository call.
            List<CardUsemb> carduse = JsonConvert.Deserialize<List<CardUsemb>>(CardUsebody);
            List<CardUsemb> UseDel = JsonConvert.Deserialize<List<CardUsemb>>(CardUseDelbody);

            ModelObjectRepository dbi = new ModelObjectRepository();

            // Unlike the audit controller's Save, this overload puts the CARDGID column name and
            // the card's id ahead of the two lists.
            DBResult result = dbi.SaveComm("CARDGID", CARDGID, ModelObjectConvert<CardUsemb>.ToModelObjectList(carduse), ModelObjectConvert<CardUsemb>.ToModelObjectList(UseDel));

            JsonResponse jr = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jr)
            };
        }

        /// <summary>
        /// 查询卡使用记录
        /// </summary>
        /// <param name="GID"></param>
        /// <returns></returns>
        public ContentResult SearchCardUse(string GID)
        {
         
            // This data-layer method takes a whole clause that includes the WHERE keyword, while
            // GetUseList takes only the condition. Swapping the two forms would produce invalid
            // SQL.
            string SearchCardUse = CardDAL.SearchCardUse(" where CARDGID='"+(GID ?? "").Replace("'", "''")+"' ");
            string result = JsonConvert.Serialize(new { success =true, message = "查询成功", data = SearchCardUse });
            return new ContentResult { Content = result };
        }

        public ContentResult DeleteCard(string GID)
        {
            // The integer from the data layer is returned as data, and success is always true. A
            // caller therefore has to read that number to judge the outcome.
            int ss = CardDAL.DeleteCard(GID);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = ss });
            return new ContentResult { Content = result };

 
        }

        public ContentResult DeleteCardUse(string GID) 
        {
            int ss = CardDAL.DeleteCardUse(GID);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = ss });
            return new ContentResult { Content = result };
        }

    }
}
