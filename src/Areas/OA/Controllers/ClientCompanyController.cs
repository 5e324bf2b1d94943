/*
 * Lists client-to-company relation rows for a grid and saves edited rows. The public GetDataList
 * builds a query through the private GetDataList, which unions the relation rows with one extra
 * row per client. SetData then runs that query and maps each row to a ClientCompanymb, and the
 * caller pages the list in memory. Save reads two JSON lists from the request and hands both to
 * ModelObjectRepository.SaveComm in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.OA.Models.ClientCompany;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.Areas.OA.Controllers
{
    /// <summary>
    /// 客户单位   对应  管理单位
    /// </summary>
    public class ClientCompanyController : Controller
    {
        // GET: /OA/ClientCompany/

        public ActionResult Index()
        {
            return View();
        }


        //编辑
        public ActionResult Edit()
        {
            return View();
        }

        //分页查询
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The whole filtered result is loaded first, so total is the full row count and not
            // the page size.
            List<ClientCompanymb> list = GetDataList(SqlCondition.Checked(condition), sort);
            // Example: start=20 and limit=10 return rows 21 to 30; a start past the end gives an
            // empty page while total stays the same.
            var paged = list.Skip(start).Take(limit);
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, listbody = paged.ToList() });
            return new ContentResult { Content = jsonStr };
        }
        /// <summary>
        /// 客户单位 ， 只需要    对应单位
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        private static List<ClientCompanymb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // Both branches are wrapped in the derived table tt, so the caller's WHERE and ORDER
            // BY filter and sort relation rows and client rows together. Column names come from
            // this first branch.
            strSql.Append(" select * from (select icc.customergid,ic.shortname customername,icc.companyid,c.name companyname ");
            strSql.Append(" ,icc.relationshipname ,icc.fieldname,icc.value,icc.value1,icc.value2,icc.numvalue,icc.inserted,ic.CODENAME  ");
            strSql.Append(" from info_client_company icc ");
            // Left joins keep a relation row even when its client or company is missing; the names
            // then come back null, and SetData turns them into empty strings.
            strSql.Append(" left join info_client ic on ic.gid=icc.customerGID ");
            strSql.Append(" left join [company] c on c.gid=icc.companyid ");

            strSql.Append(" union ALL ");

            // One row per info_client, with empty company fields, the constant field name CWDM,
            // numvalue 0 and a null inserted. Its twelve columns must line up by position with the
            // first branch.
            strSql.Append(" select gid,shortname,'','','财务代码','CWDM','','','',0,null,codename from info_client)tt ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // An empty result from Getsortstring leaves the rows in whatever order the database
            // returns.
            string strSort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            return SetData(strSql);
        }

        private static List<ClientCompanymb> SetData(StringBuilder strSql)
        {
            List<ClientCompanymb> list = new List<ClientCompanymb>();
            // With no name given, CreateDatabase opens the default configured database.
            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader dataReader = database.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    ClientCompanymb model = new ClientCompanymb();
                    // Columns are read by name, and Convert.ToString turns DBNull into an empty
                    // string. CODENAME is selected but not mapped.
                    model.CustomerGID = Convert.ToString(dataReader["CustomerGID"]);          //客户单位
                    model.CompanyID = Convert.ToString(dataReader["CompanyID"]);              //管理单位
                    model.RelationShipName = Convert.ToString(dataReader["RelationShipName"]);  //关系对象
                    model.FieldName = Convert.ToString(dataReader["FieldName"]);              //字段名
                    model.Value = Convert.ToString(dataReader["Value"]);                        //值
                    model.Value1 = Convert.ToString(dataReader["Value1"]);                       //值
                    model.Value2 = Convert.ToString(dataReader["Value2"]);                       //值
                    model.NumValue = Convert.ToString(dataReader["NumValue"]);                       //值
                    model.INSERTED = Convert.ToString(dataReader["INSERTED"]);                       //输入人
                    model.CustomerName = Convert.ToString(dataReader["CustomerName"]);          //客户单位
                    model.CompanyName = Convert.ToString(dataReader["CompanyName"]);              //管理单位
                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }



        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="CCBody"></param>
        /// <param name="CCDelBody"></param>
        /// <returns></returns>
        public ContentResult Save(string CCBody,string CCDelBody)
        {
            // The two bodies are deserialized separately, and SaveComm gets CCBody's rows as its
            // first argument and CCDelBody's as its second.
            List<ClientCompanymb> lstcc = JsonConvert.Deserialize<List<ClientCompanymb>>(CCBody);
            List<ClientCompanymb> lstdelcc = JsonConvert.Deserialize<List<ClientCompanymb>>(CCDelBody);

            ModelObjectRepository repository = new ModelObjectRepository();

            HcUtility.Comm.DBResult result = repository.SaveComm(ModelObjectConvert<ClientCompanymb>.ToModelObjectList(lstcc), ModelObjectConvert<ClientCompanymb>.ToModelObjectList(lstdelcc));

            // The DBResult's success flag and message are passed back as JSON.
            JsonResponse jsonResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

    }
}
