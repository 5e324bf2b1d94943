/*
 * Serves the price-maintenance screens. The parameterless actions return their views; the rest
 * take JSON strings or filter text from the client, pass them to MsOpPriceDAL or to the shared
 * SQL-running procedure, and send JSON back as plain content. Price headers (OpPrice) and their
 * fee lines (OpPriceItems, linked by LINKGID to the header GID) travel together: Save writes the
 * header first, writes the lines only when that succeeds, then returns the reloaded header. The
 * list queries combine the client's filter with a data-range condition fetched for the current
 * user, and the session supplies user id, company id and show name throughout.
 */
namespace CalbeRo.MvcContainer.Controllers
{
    using CalbeRo.Areas.CommMng.DAL;
    using CalbeRo.Areas.CommMng.Models;
    using CalbeRo.Areas.RptMng.Comm;
    using CalbeRo.MvcContainer.DAL.MsOpPrice;
    using CalbeRo.MvcContainer.Models.MsOpPrice;
    using CalbeRo.MvcShipping.DAL;
    using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
    using CalbeRo.MvcShipping.Helper;
    using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
    using HcUtility.Comm;
    using HcUtility.Core;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using System.Web.Mvc;

    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsOpPriceController : Controller
    {
        public ActionResult AddIndex()
        {
            return View();
        }

        public ActionResult AgentEdit()
        {
            return View();
        }

        public ActionResult AgentIndex()
        {
            return View();
        }

        public ActionResult AuditYardIndex()
        {
            return View();
        }

        public ActionResult Index()
        {
            return base.View();
        }

        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }

        /// <summary>
        /// Batch edit: bill carries the selected headers and fee carries the fee lines to apply.
        /// Both lists go to SavePiliangUpdateFee in one call, and only its Success and Message
        /// reach the client.
        /// </summary>
        public ContentResult PiliangFee(string bill, string fee)
        {
            List<OpPrice> billList = bill.Deserialize<List<OpPrice>>();
            List<OpPriceItems> bodyList = fee.Deserialize<List<OpPriceItems>>();
            DBResult result = MsOpPriceDAL.SavePiliangUpdateFee(billList, bodyList);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = response.Serialize<JsonResponse>()
            };
        }

        public ActionResult SeaeEdit()
        {
            return base.View();
        }

        public ActionResult ZenmerioEdit()
        {
            return base.View();
        }

        public ActionResult ZenmerioIndex()
        {
            return base.View();
        }

        public ActionResult YardEdit()
        {
            return View();
        }

       public ActionResult YardIndex()
        {
            return View();
        }
        /// <summary>
        /// Sends the chosen fee lines back from audit; unlike AuditFee, no user id is passed. The
        /// DBResult is serialized whole, so the client gets its fields directly rather than the
        /// JsonResponse shape used by Delete and Save.
        /// </summary>
        public ContentResult AuditBackFee(string data)
        {
            List<OpPriceItems> itemiList = data.Deserialize<List<OpPriceItems>>();
            DBResult dbResult = MsOpPriceDAL.AuditBack(itemiList);
            string content = JsonConvert.Serialize(dbResult);
            return new ContentResult { Content = content };
        }

        public ContentResult AuditFee(string data)
        {
            List<OpPriceItems> itemiList = data.Deserialize<List<OpPriceItems>>();
            // The session user id goes to AuditFee with the lines. Convert.ToString yields an
            // empty string if the session holds no USERID.
            DBResult dbResult = MsOpPriceDAL.AuditFee(itemiList, Convert.ToString(Session["USERID"]));
            string content = JsonConvert.Serialize(dbResult);
            return new ContentResult { Content = content };
        }

        /// <summary>
        /// Deletes whole price headers. What happens to their fee lines is left to DeleteOpPrice.
        /// </summary>
        public ContentResult Delete(string data)
        {
            List<OpPrice> list = data.Deserialize<List<OpPrice>>();
            DBResult result = MsOpPriceDAL.DeleteOpPrice(list);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = response.Serialize<JsonResponse>()
            };
        }

        public ContentResult DeletePriceItems(string data)
        {
            List<OpPriceItems> list = data.Deserialize<List<OpPriceItems>>();
            DBResult result = MsOpPriceDAL.DeletePriceItems(list);
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = response.Serialize<JsonResponse>()
            };
        }

        /// <summary>
        /// Only handle "edit" looks up an existing record. Any other value, or an edit lookup that
        /// returns null, falls through to a blank record.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            OpPrice price = null;
            if (handle == "edit")
            {
                price = MsOpPriceDAL.GetData(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]));
            }
            // The blank record is pre-filled for a new entry: company comes from the session, OP
            // is the current user id and OPREF is that user's show name.
            if (price == null)
            {
                price = new OpPrice();
                price.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                price.OP = Convert.ToString(Session["USERID"]);
                price.OPREF = Convert.ToString(Session["SHOWNAME"]);
            }
            string content = JsonConvert.Serialize<object>(new { Success = true, Message = "查询成功", Data = price });
            return new ContentResult
            {
                Content = content
            };
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition, string pricetype)
        {
            List<OpPrice> dataList = MsOpPriceDAL.GetDataList(SqlCondition.Checked(condition), pricetype, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]), sort);
            string content = JsonConvert.Serialize<object>(new { Success = true, Message = "查询成功", RecTotal = dataList.Count, Data = dataList.ToList<OpPrice>() });
            return new ContentResult
            {
                Content = content
            };
        }

        public ContentResult GetDataListStr(string sort, string condition, string pricetype)
        {
            // The string built by GetDataListStr is returned as Data unchanged.
            string ss = MsOpPriceDAL.GetDataListStr(SqlCondition.Checked(condition), pricetype, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]), sort);
            string content = JsonConvert.Serialize<object>(new { Success = true, Message = "查询成功", Data = ss });
            return new ContentResult
            {
                Content = content
            };
        }

        /// <summary>
        /// Fee-line list with one row per op_price_items record, with its header's country, port,
        /// yard, fee type, company and price type joined in through LINKGID.
        /// </summary>
        public ContentResult GetFeeListData(int start, int limit, string pricetype, string condition, string sort, string printstr = "false")
        {
            condition = SqlCondition.Checked(condition);
            // The range condition for this price type and user is ANDed onto the client filter.
            // For example, filter b.YARD='X' and range b.COMPANYID='C1' give b.YARD='X' and
            // b.COMPANYID='C1'. With an empty filter, the range alone is used.
            string dataPartCondition = MsOpPriceDAL.GetRangDAStr(pricetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(dataPartCondition))
            {
                if (string.IsNullOrEmpty(condition))
                    { condition = dataPartCondition; }
                else
                    { condition = condition + " and " + dataPartCondition; }
            }
            StringBuilder builder = new StringBuilder();
            builder.Append(" SELECT f.GID,f.LINKGID,f.ITEMSNO,f.FEENAME,f.UNIT,f.UNITPRICE,f.CURRENCY,f.CHANGERATE ");
            builder.Append(" ,f.GOODSNAME,f.REMARKS,f.INPUTBY,f.INPUTTIME,f.FEESTATUS,f.CTNSTATUS ,f.FREEDAY ");
            builder.Append(",f.VALIDETD,f.AUDITOPERATOR,f.AUDITDATE,f.CUSTOMERNAME,b.COUNTRY,b.PORTDISCHARGE,b.YARD,b.FEETYPE");
            builder.Append(",b.COMPANYID,b.PRICETYPE");
            // AUDITNAME and FEESTATUS_REF come from per-row subqueries, so a missing user or enum
            // entry gives null instead of dropping the row.
            builder.Append(",(select ShowName from [user] where GID=f.AUDITOPERATOR) as AUDITNAME");
            builder.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=f.FeeStatus) as FEESTATUS_REF");
            builder.Append(" FROM op_price_items f left join op_price b on (b.GID=f.LINKGID) ");

            if (!string.IsNullOrEmpty(condition))
            {
                builder.Append(" Where " + condition);
            }
            // Without a usable sort, rows are ordered by header input time, then header GID, so
            // repeated loads keep the same order.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                builder.Append(" order by " + sortstr);
            }
            else
            {
                builder.Append(" order by b.INPUTTIME,b.GID  ");
            }
            // printstr "true" returns the SQL text itself in Data instead of running it.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse result = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = builder.ToString()
                };
                return new ContentResult
                {
                    Content = result.Serialize()
                };
            }
            // The whole statement is passed as the single @sSQL input of the sMsExesqlQry
            // procedure. Its Result_Set table is then turned into JSON, with start and limit
            // handed to GetRptJsonResult.
            List<CustomDbParamter> paramList = new List<CustomDbParamter>();
            CustomDbParamter item = new CustomDbParamter();
            item.ParameterName = "@sSQL";
            item.DbType = DbType.String;
            item.Direction = ParameterDirection.Input;
            item.Value = builder.ToString();
            paramList.Add(item);
            DBDataSetResult dbResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramList, "Result_Set");
            string jsonResult = RptHelper.GetRptJsonResult(start, limit, dbResult, "Result_Set", true, null, "");
            return new ContentResult
            {
                Content = jsonResult
            };
        }

        public ContentResult GetListData(int start, int limit, string pricetype, string condition, string sort, string printstr = "false")
        {
            condition = SqlCondition.Checked(condition);
            string dataPartCondition = MsOpPriceDAL.GetRangDAStr(pricetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(dataPartCondition))
            {
                if (string.IsNullOrEmpty(condition))
                {
                    condition = dataPartCondition;
                }
                else
                {
                    condition = condition + " and " + dataPartCondition;
                }
            }
            // Users without the modAgentdetailView module right get the agent contact and address
            // columns as empty strings instead of the stored values.
            bool hasAgentInfoModuleRight = MsBaseInfoDAL.GetUserModuleEnable("modAgentdetailView", Convert.ToString(Session["USERID"]));
            // The filter is embedded inside the quoted @sql literal, so single quotes are doubled.
            // b.LINE='A' becomes b.LINE=''A'' in the batch and turns back into b.LINE='A' when
            // exec runs it.
            if (!string.IsNullOrEmpty(condition))
                condition = condition.Replace("'", "''");

            StringBuilder builder = new StringBuilder();
            builder.Append(" declare @sql varchar(max) declare @feename varchar(1000) ");
            builder.Append(" set @sql='select b.GID,b.PRICETYPE,b.LINE,b.COUNTRY,b.PORTLOAD,b.PORTDISCHARGE,b.TRANSPORT,b.CARRIER,b.WEEKETD,b.YARD,b.FEETYPE ");
            builder.Append(",b.VOYAGE,b.VALIDETD,b.SERVICE,b.GOODTYPE,b.CTNSTATUS,b.AGENTNAME,b.DEBITCORPNAME,b.PRICEDATE,b.REMARKS,b.INPUTBY,b.INPUTTIME,b.COMPANYID,b.OP");
            // Four quotes inside the literal become two in the executed statement, an empty string
            // constant, so the column names stay present for the client either way.
            if (hasAgentInfoModuleRight)
                builder.Append(", b.AGENTATTN,b.AGENTADDR ");
            else
                builder.Append(", '''' AGENTATTN,'''' AGENTADDR ");
            builder.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF ");
            builder.Append(",(select ShowName from [user] where GID=b.OP) as OPREF' ");

            // Adds one column per distinct unit and currency among lines carrying the fee name
            // literal used here, named HYF plus unit plus currency. Lines with unit 20GP and
            // currency USD sum into HYF20GPUSD, and other lines add 0 to it.
            builder.Append(" select @sql=@sql+',sum(case when c.UNIT='''+g.UNIT+''' and c.CURRENCY='''+g.CURRENCY+''' and c.FEENAME=''海运费'' then c.UNITPRICE else 0 end) as HYF'+g.UNIT+g.CURRENCY from (select DISTINCT FEENAME,UNIT,CURRENCY from op_price_items WHERE FEENAME='海运费') as g ");

            // OT columns sum each line without that fee name per currency, and TOTAL columns sum
            // all lines per currency. Only RMB, USD, JPY and EUR get such columns; lines in any
            // other currency appear in none of them.
            builder.Append(" set @sql=@sql+',sum(case when c.CURRENCY=''RMB''AND c.FEENAME<>''海运费'' then c.UNITPRICE else 0 end) as OTRMB,sum(case when c.CURRENCY=''USD'' AND c.FEENAME<>''海运费'' then c.UNITPRICE else 0 end) as OTUSD' ");
            builder.Append(" set @sql=@sql+',sum(case when c.CURRENCY=''JPY''AND c.FEENAME<>''海运费'' then c.UNITPRICE else 0 end) as OTJPY,sum(case when c.CURRENCY=''EUR'' AND c.FEENAME<>''海运费'' then c.UNITPRICE else 0 end) as OTEUR' ");
            builder.Append(" set @sql=@sql+',sum(case when c.CURRENCY=''RMB'' then c.UNITPRICE else 0 end) as TOTALRMB,sum(case when c.CURRENCY=''USD'' then c.UNITPRICE else 0 end) as TOTALUSD' ");
            builder.Append(" set @sql=@sql+',sum(case when c.CURRENCY=''JPY'' then c.UNITPRICE else 0 end) as TOTALJPY,sum(case when c.CURRENCY=''EUR'' then c.UNITPRICE else 0 end) as TOTALEUR' ");

            // From here, the text sits inside the open @sql literal. The closing quote is added at
            // the end of the group by or order by branch below, so anything appended in between
            // must be valid inside that literal.
            builder.Append(" set @sql=@sql+' from op_price_items c left join op_price b on (b.GID=c.LINKGID) ");

            if (!string.IsNullOrEmpty(condition))
            {
                builder.Append(" Where " + condition);
            }
            // Both branches group by the same header columns. They differ only in the order by and
            // in where the literal's closing quote lands: after the sort text, or after the group
            // by list.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                builder.Append(" group by b.GID,b.PRICETYPE,b.LINE,b.COUNTRY,b.PORTLOAD,b.PORTDISCHARGE,b.TRANSPORT,b.CARRIER,b.WEEKETD,b.YARD,b.FEETYPE,");
                builder.Append("b.VOYAGE,b.VALIDETD,b.SERVICE,b.GOODTYPE,b.CTNSTATUS,b.AGENTNAME,b.AGENTATTN,b.AGENTADDR,b.DEBITCORPNAME,");
                builder.Append("b.PRICEDATE,b.REMARKS,b.INPUTBY,b.INPUTTIME,b.COMPANYID,b.OP  ");
                builder.Append(" order by " + sortstr + " '");
            }
            else
            {
                builder.Append(" group by b.GID,b.PRICETYPE,b.LINE,b.COUNTRY,b.PORTLOAD,b.PORTDISCHARGE,b.TRANSPORT,b.CARRIER,b.WEEKETD,b.YARD,b.FEETYPE,");
                builder.Append("b.VOYAGE,b.VALIDETD,b.SERVICE,b.GOODTYPE,b.CTNSTATUS,b.AGENTNAME,b.AGENTATTN,b.AGENTADDR,b.DEBITCORPNAME,");
                builder.Append("b.PRICEDATE,b.REMARKS,b.INPUTBY,b.INPUTTIME,b.COMPANYID,b.OP'  ");
            }
            // exec runs the assembled statement. The printstr branch below returns this whole
            // batch text instead of its result.
            builder.Append(" exec(@sql) ");

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse result = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = builder.ToString()
                };
                return new ContentResult
                {
                    Content = result.Serialize()
                };
            }

            List<CustomDbParamter> paramList = new List<CustomDbParamter>();
            CustomDbParamter item = new CustomDbParamter();
            item.ParameterName = "@sSQL";
            item.DbType = DbType.String;
            item.Direction = ParameterDirection.Input;
            item.Value = builder.ToString();
            paramList.Add(item);
            DBDataSetResult dbResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramList, "Result_Set");
            string jsonResult = RptHelper.GetRptJsonResult(start, limit, dbResult, "Result_Set", true, null, "");
            return new ContentResult
            {
                Content = jsonResult
            };
        }

        public ContentResult GetPriceItemsList(string condition, string sort)
        {
            List<OpPriceItems> dataList = MsOpPriceDAL.GetPriceItemsList(SqlCondition.Checked(condition), sort);
            string content = JsonConvert.Serialize<object>(new { Success = true, Message = "查询成功", RecTotal = dataList.Count, Data = dataList.ToList<OpPriceItems>() });
            return new ContentResult
            {
                Content = content
            };
        }

        /// <summary>
        /// Lists the distinct unit and currency pairs of lines carrying the same fee name literal
        /// as GetListData, sorted by unit. This is the set that decides the HYF columns there. It
        /// is narrowed by the optional filter over line c and header b and read with start 0 and
        /// limit 100.
        /// </summary>
        public ContentResult GetUNITLIST(string condition)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(" SELECT DISTINCT c.UNIT,c.CURRENCY ");
            builder.Append(" from op_price_items c left join op_price b on (b.GID=c.LINKGID) ");
            if (!string.IsNullOrEmpty(condition))
            {
                builder.Append(" Where c.FEENAME='海运费' and " + SqlCondition.Checked(condition));
            }
            else
            {
                builder.Append(" Where c.FEENAME='海运费'  ");
            }
            builder.Append(" ORDER BY c.UNIT ");
            List<CustomDbParamter> paramList = new List<CustomDbParamter>();
            CustomDbParamter item = new CustomDbParamter();
            item.ParameterName = "@sSQL";
            item.DbType = DbType.String;
            item.Direction = ParameterDirection.Input;
            item.Value = builder.ToString();
            paramList.Add(item);
            DBDataSetResult dbResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramList, "Result_Set");
            string jsonResult = RptHelper.GetRptJsonResult(0, 100, dbResult, "Result_Set", true, null, "");
            return new ContentResult
            {
                Content = jsonResult
            };
        }

        /// <summary>
        /// Lists the distinct fee names found on headers whose FEETYPE equals the literal in the
        /// where clause, sorted by name. It is read with start 0 and limit 100.
        /// </summary>
        public ContentResult GetWXFEELIST(string condition)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(" SELECT DISTINCT c.FEENAME ");
            builder.Append(" from op_price_items c left join op_price b on (b.GID=c.LINKGID) ");
            builder.Append(" Where b.FEETYPE='维修'  ");
            builder.Append(" ORDER BY c.FEENAME ");
            List<CustomDbParamter> paramList = new List<CustomDbParamter>();
            CustomDbParamter item = new CustomDbParamter();
            item.ParameterName = "@sSQL";
            item.DbType = DbType.String;
            item.Direction = ParameterDirection.Input;
            item.Value = builder.ToString();
            paramList.Add(item);
            DBDataSetResult dbResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramList, "Result_Set");
            string jsonResult = RptHelper.GetRptJsonResult(0, 100, dbResult, "Result_Set", true, null, "");
            return new ContentResult
            {
                Content = jsonResult
            };
        }

        public ActionResult HistryFeeIndex()
        {
            return base.View();
        }

        public ActionResult HistryFeeYardIndex()
        {
            return base.View();
        }

        public ActionResult HistryFeeAgentIndex()
        {
            return base.View();
        }

        /// <summary>
        /// opstatus selects the operation: "add" creates, "edit" updates, and any other value
        /// deletes the header.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string body)
        {
            OpPrice price = data.Deserialize<OpPrice>();
            List<OpPriceItems> list = body.Deserialize<List<OpPriceItems>>();
            // The GID is read from the posted record before saving. It is used both to link the
            // fee lines and to reload the record afterwards.
            string gid = price.GID;
            // Empty date strings become null, so the save sends no value for these fields rather
            // than an empty string.
            if (price.PRICEDATE == "") price.PRICEDATE = null;
            if (price.VALIDETD == "") price.VALIDETD = null;
            if (opstatus == "add")
            {
                price.DbOperationType = DbOperationType.Create;
                price.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                price.INPUTBY = Convert.ToString(Session["USERID"]);
                // On create, the input time is stamped from the server clock in the yyyy-MM-dd
                // HH:mm:ss format, alongside the session company and user.
                price.INPUTTIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else if (opstatus == "edit")
            {
                price.DbOperationType = DbOperationType.Update;
                price.ModelUIStatus = "E";
            }
            else
            {
                price.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectDB mdb = new ModelObjectDB();
            DBResult result = mdb.Save(price, "");
            if (result.Success)
            {
                // Fee lines are written only after the header save succeeds, under the same GID,
                // with the session user id.
                MsOpPriceDAL.SavePriceItems(list, gid, Convert.ToString(Session["USERID"]));
            }

            // The header is reloaded by GID with its quotes doubled, so a GID of O'B is queried as
            // GID='O''B'.
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpPriceDAL.GetData("GID='" + (gid ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"]))
            };
            return new ContentResult
            {
                Content = response.Serialize<JsonResponse>()
            };
        }

        /// <summary>
        /// Saves fee lines on their own against the header given in PID, with the session user id.
        /// </summary>
        public ContentResult SavePriceItems(string body, string PID)
        {
            List<OpPriceItems> list = body.Deserialize<List<OpPriceItems>>();
            DBResult result = MsOpPriceDAL.SavePriceItems(list, PID, Convert.ToString(Session["USERID"]));
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = response.Serialize<JsonResponse>()
            };
        }

        /// <summary>
        /// Submits the selected fee lines for audit. Like the other audit actions, it returns the
        /// serialized DBResult as is.
        /// </summary>
        public ContentResult SubmitAudit(string feebody)
        {
            List<OpPriceItems> itemiList = feebody.Deserialize<List<OpPriceItems>>();
            DBResult dbResult = MsOpPriceDAL.SubmitAudit(itemiList);
            string content = JsonConvert.Serialize(dbResult);
            return new ContentResult { Content = content };
        }
    }
}
