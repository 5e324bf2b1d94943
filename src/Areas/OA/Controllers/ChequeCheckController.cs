/*
 * Serves a cheque-check grid and saves its edits. GetDataList builds a select over the view
 * v_oa_chequecheck, adding an optional where filter and an order by from DatasetSort. It reads
 * every matching row into ChequeCheckmb objects, then pages that full list in memory and returns
 * it as JSON with the total count. Save turns a JSON array of ChequeCheckmb into model objects,
 * passes them to ModelObjectRepository.SaveComm, and returns that call's success flag and message
 * as JSON. Index and Edit only return their views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;

using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.OA.Models.ChequeCheck;
//根据需要添加
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace CalbeRo.Areas.OA.Controllers
{
    public class ChequeCheckController : Controller
    {
        #region 常规操作

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 加载表格数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort,string condition)
        {
            // The caller's condition passes through SqlCondition.Checked before it becomes the
            // where clause. Every matching row is loaded here; paging only happens afterwards.
            List<ChequeCheckmb> listalllinemodel = GetDataList(SqlCondition.Checked(condition),sort);
            // Example: start=20, limit=10 gives list items 20 to 29. A start past the end gives an
            // empty Data, while Totalcount still reports the full row count.
            var tempdate = listalllinemodel.Skip(start).Take(limit);
            string strresult = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Totalcount = listalllinemodel.Count,
                Data = tempdate.ToList()
            });
            return new ContentResult
            {
                Content = strresult
            };
        }

        private static List<ChequeCheckmb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // The date columns are wrapped in dbo.trimdate and aliased back to their own names, so
            // SetData can still read them by column name.
            strSql.Append(" select GID,CHEQUENO,BILLNO,dbo.trimdate(CHEQUEMAKETIME) CHEQUEMAKETIME ");
            strSql.Append(" ,dbo.trimdate(PRINTTIME) PRINTTIME,dbo.trimdate(ENTERDATE) ENTERDATE");
            strSql.Append(" ,PASSWORD,CHEQUECUSTNAME,CHEQUEAMOUNT,CHEQUEAMOUNTUPPER,COMPANYNAME");
            strSql.Append(" ,DEPTNAME,SHOWNAME,BXAMOUNT,BXGID,BXNO,COMPANYID,DEPTID,USERID,JKAMOUNT,JKREMAIN");
            strSql.Append(" from v_oa_chequecheck ");
            // An empty condition adds no where clause, so every row of the view is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // If the sort string yields nothing, no order by is added and rows come back in
            // whatever order the database returns.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            List<ChequeCheckmb> data = SetData(strSql);
            return data;
        }

        //给strsql赋值，返回表格内容
        private static List<ChequeCheckmb> SetData(StringBuilder strSql)
        {
            List<ChequeCheckmb> listalllinemodel = new List<ChequeCheckmb>();
            // With no name given, Enterprise Library opens the default database from
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ChequeCheckmb tempmodel = new ChequeCheckmb();
                    // Every column is read as a string; Convert.ToString turns a DBNull value into
                    // an empty string, so null columns reach the client as "".
                    tempmodel.GID = Convert.ToString(reader["GID"]);
                    tempmodel.CHEQUENO =  Convert.ToString(reader["CHEQUENO"]);
                    tempmodel.BILLNO = Convert.ToString(reader["BILLNO"]);
                    tempmodel.CHEQUEMAKETIME = Convert.ToString(reader["CHEQUEMAKETIME"]);
                    tempmodel.PRINTTIME = Convert.ToString(reader["PRINTTIME"]);
                    tempmodel.ENTERDATE = Convert.ToString(reader["ENTERDATE"]);
                    tempmodel.PASSWORD = Convert.ToString(reader["PASSWORD"]); ;
                    tempmodel.CHEQUECUSTNAME =  Convert.ToString(reader["CHEQUECUSTNAME"]);
                    tempmodel.CHEQUEAMOUNT =  Convert.ToString(reader["CHEQUEAMOUNT"]);
                    tempmodel.CHEQUEAMOUNTUPPER =  Convert.ToString(reader["CHEQUEAMOUNTUPPER"]);
                    tempmodel.COMPANYNAME =  Convert.ToString(reader["COMPANYNAME"]);
                    tempmodel.DEPTNAME =  Convert.ToString(reader["DEPTNAME"]);
                    tempmodel.SHOWNAME =  Convert.ToString(reader["SHOWNAME"]);
                    tempmodel.BXAMOUNT =  Convert.ToString(reader["BXAMOUNT"]);
                    tempmodel.BXGID =  Convert.ToString(reader["BXGID"]);
                    tempmodel.BXNO =  Convert.ToString(reader["BXNO"]);
                    tempmodel.COMPANYID =  Convert.ToString(reader["COMPANYID"]);
                    tempmodel.DEPTID =  Convert.ToString(reader["DEPTID"]);
                    tempmodel.USERID = Convert.ToString(reader["USERID"]);
                    tempmodel.JKAMOUNT = Convert.ToString(reader["JKAMOUNT"]);
                    tempmodel.JKREMAIN = Convert.ToString(reader["JKREMAIN"]);
                    listalllinemodel.Add(tempmodel);
                }
                // The using block also disposes the reader, so this explicit close is redundant
                // but harmless.
                reader.Close();
            }
            return listalllinemodel;
        }

        /// <summary>
        /// 后台保存
        /// </summary>
        /// <param name="ChequeBody"></param>
        public ContentResult Save(string ChequeBody)
        {
            // ChequeBody must be a JSON array of ChequeCheckmb; a single object will not
            // deserialize into the list.
            List<ChequeCheckmb> baseInfo = JsonConvert.Deserialize<List<ChequeCheckmb>>(ChequeBody);
            ModelObjectRepository baseReponsitory = new ModelObjectRepository();

            // The whole list goes to the repository in one call, and the JSON reply reflects
            // whatever result that call reports.
            DBResult dbResult = baseReponsitory.SaveComm(ModelObjectConvert<ChequeCheckmb>.ToModelObjectList(baseInfo));
            JsonResponse response = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion
    }
}
