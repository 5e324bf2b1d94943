/*
 * Serves import payment records: Index and Edit render views, GetDataList returns one page of
 * payments as JSON, and Save writes edited and deleted rows. GetDataList builds a SQL query over
 * import_payment joined to fee, contract and company data, and the private SetData maps each row
 * into an Import_Paymentmb. Paging happens in memory after every matching row is loaded. Save
 * takes two JSON arrays and passes both to ModelObjectRepository.SaveComm in one call, returning
 * its success flag and message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.Import.Models.Comm;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.Import.Controllers
{
    public class PaymentController : Controller
    {
        //
        // GET: /CalbeRo/Import/Payment/

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        //
        // GET: /CalbeRo/Import/Payment/GetDataList
        /// <summary>
        /// 进口收费到账记录
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The condition goes through SqlCondition.Checked before it becomes the where clause.
            // All matching rows are loaded, then paged with Skip/Take, so start=20 and limit=10
            // return rows 21 to 30.
            List<Import_Paymentmb> allRecords = GetDataList(SqlCondition.Checked(condition), sort);
            var rows = allRecords.Skip(start).Take(limit);

            // TotalCount is the full match count, not the page size, so the grid can show the
            // total number of pages.
            string resContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                TotalCount = allRecords.Count,
                Rows = rows.ToList()
            });

            return new ContentResult { Content = resContent };
        }
        /// <summary>
        /// 取得列表数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        private static List<Import_Paymentmb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // The select is wrapped in derived table t so the caller's condition and sort can use
            // the aliases, such as companyname, CR_DR, ReceiveAmount and paytime.
            strSql.Append(" select * from (select ip.id,ip.gid ,c.NAME [companyname],M.HTH,ip.AMOUNT,ip.currency,m.op,M.buyer buyer,m.seller,m.port,m.company ");
            strSql.Append(" ,dbo.trimdate(ip.createtime) createtime,ip.remark,dbo.f_danhao(ip.gid,1) CR_DR  ");
            strSql.Append(" ,cf.currency CF_currency,cf.settlement,isnull(ip.EXCHANGERATE,0) EXCHANGERATE ");
            strSql.Append(" ,isnull(ip.DHF,0)DHF,isnull(ip.SXF,0) SXF,isnull(ip.ReceiveAgio,0) ReceiveAgio,isnull(ip.TotalAmount,0) TotalAmount  ");
            // ReceiveAmount sums ch_fee amounts with feetype 1 for the payment's contract, where
            // the fee name equals the payment's feename or appears in the fee remark. isnull turns
            // "no match" into 0.
            strSql.Append(" ,isnull((select sum(amount) amount from ch_fee where bsno=M.ContractNo    ");
            strSql.Append(" and feetype=1 and (feename=ip.feename or REMARK like '%'+ip.feename+'%' )),0) ReceiveAmount  ");
            // paytime takes the contract's prepaydate when the payment's feename is '预付款', and
            // paydate for any other fee name.
            strSql.Append(" ,case ip.feename when '预付款' then dbo.trimdate(m.prepaydate) else dbo.trimdate(m.paydate) end paytime  ");
            strSql.Append(" ,dbo.trimdate(CZDATE) CZDATE ");
            strSql.Append(" ,dbo.f_fee((select bsno from ch_fee where gid=ip.gid),ip.buyer,'RMB','购货差额') Amount_Did ");
            strSql.Append(" from import_payment ip   ");
            // Left joins keep payments that have no matching fee, contract or company, and those
            // columns come back as DBNull.
            strSql.Append(" left join ch_fee cf on cf.gid=ip.gid   ");
            strSql.Append(" left join import_main m on m.contractno=cf.BSNO   ");
            strSql.Append(" left join [company] c on c.gid=m.company )t ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // If DatasetSort.Getsortstring yields nothing, no order by is added and the database's
            // row order is used.
            string tablestr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(tablestr))
            {
                strSql.Append(" order by " + tablestr);
            }

            return SetData(strSql);
        }

        /// <summary>
        /// 设置值
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Import_Paymentmb> SetData(StringBuilder strSql)
        {
            var LCountRecords = new List<Import_Paymentmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader webReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (webReader.Read())
                {
                    // Convert.ToString turns DBNull into an empty string, so the string fields
                    // never fail on missing join data.
                    Import_Paymentmb lCountmb = new Import_Paymentmb();
                    lCountmb.GID = Convert.ToString(webReader["GID"]);
                    lCountmb.HTH = Convert.ToString(webReader["HTH"]);
                    lCountmb.CURRENCY = Convert.ToString(webReader["CURRENCY"]);
                    lCountmb.AMOUNT = Convert.ToString(webReader["AMOUNT"]);
                    lCountmb.OP = Convert.ToString(webReader["OP"]);
                    lCountmb.BUYER = Convert.ToString(webReader["BUYER"]);
                    lCountmb.SELLER = Convert.ToString(webReader["SELLER"]);
                    lCountmb.REMARK = Convert.ToString(webReader["REMARK"]);
                    lCountmb.CREATETIME = Convert.ToString(webReader["CREATETIME"]);
                    lCountmb.PAYTIME = Convert.ToString(webReader["PAYTIME"]);
                    lCountmb.CR_DR = Convert.ToString(webReader["CR_DR"]);
                    lCountmb.CF_CURRENCY = Convert.ToString(webReader["CF_CURRENCY"]);
                    lCountmb.SETTLEMENT = Convert.ToString(webReader["SETTLEMENT"]);
                    // The decimal columns are wrapped in isnull in the query because
                    // Convert.ToDecimal throws on DBNull. id comes straight from import_payment.
                    lCountmb.EXCHANGERATE = Convert.ToDecimal(webReader["EXCHANGERATE"]);
                    lCountmb.DHF = Convert.ToDecimal(webReader["DHF"]);
                    lCountmb.SXF = Convert.ToDecimal(webReader["SXF"]);
                    lCountmb.ReceiveAmount = Convert.ToDecimal(webReader["ReceiveAmount"]);
                    lCountmb.ReceiveAgio = Convert.ToDecimal(webReader["ReceiveAgio"]);
                    lCountmb.TotalAmount = Convert.ToDecimal(webReader["TotalAmount"]);
                    lCountmb.id = Convert.ToDecimal(webReader["id"]);
                    lCountmb.COMPANYNAME = Convert.ToString(webReader["COMPANYNAME"]);
                    lCountmb.CZDATE = Convert.ToString(webReader["CZDATE"]);
                    lCountmb.AMOUNT_DID = Convert.ToString(webReader["AMOUNT_DID"]);
                    LCountRecords.Add(lCountmb);
                }
                webReader.Close();
            }
            return LCountRecords;
        }


        //
        // POST: /CalbeRo/Import/Payment/Save
        /// <summary>
        /// 收费查询-付款修改保存（差价处理）
        /// </summary>
        /// <param name="PaymentBody"></param>
        /// <param name="PaymentDelBody"></param>
        /// <returns></returns>
        public ContentResult Save(string PaymentBody, string PaymentDelBody)
        {
            // PaymentBody holds the rows to insert or update and PaymentDelBody the rows to
            // delete. Both are converted to model objects and handed to SaveComm together.
            List<Import_Paymentmb> objectlist = JsonConvert.Deserialize<List<Import_Paymentmb>>(PaymentBody);
            List<Import_Paymentmb> delobjectlist = JsonConvert.Deserialize<List<Import_Paymentmb>>(PaymentDelBody);

            ModelObjectRepository repository = new ModelObjectRepository();
            DBResult result = repository.SaveComm(ModelObjectConvert<Import_Paymentmb>.ToModelObjectList(objectlist), ModelObjectConvert<Import_Paymentmb>.ToModelObjectList(delobjectlist));

            JsonResponse res = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }

    }
}
