/*
 * Serves the fee lines (charges) of a shipping business record to a browser client as JSON:
 * queries, saves, deletes, amendment records, audit, dropdown lookups and a separate booking (订舱)
 * fee set. Read actions mostly build a filter string from the business number (BsNo) and fee type,
 * pass it with the session's USERID, SHOWNAME and COMPANYID to MsChFeeDAL, and wrap the list in an
 * envelope of Success, Message, TotalCount and Data. Write actions deserialize a posted JSON body,
 * send it to the DAL and map its integer code (1, 0, -1, -2) to a flag and a message. After a
 * successful fee save, and after a fee delete, p_op_gain is called for the same record. Every
 * literal value placed in a filter goes through SqlQuote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using HcUtility.Comm;
using HcUtility.Core;

using CalbeRo.MvcShipping.Models.MsChFee;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.MsChFeeDAL;
using CalbeRo.MvcShipping.Models.MsOpAmend;
using CalbeRo.TruckMng.Comm;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Most actions return a ContentResult holding JSON serialized by hand. GetFeeTypeRefList is
    /// the one that returns the MVC JsonResult.
    /// </summary>
    [JsonRequestBehavior]
    public class MsChFeeController : Controller
    {
        // GET: /MsChFee/
        public ActionResult TemplateAddIndex()
        {
            return View();
        }

        //查询
        public ContentResult GetDataList(string billno, int type, string optype, string condition)
        {
            string whereClause = "";

            // A null condition, an empty one or one of only whitespace all fall through to the
            // billno/type path.
            if (condition != null && condition.Trim() != "")
            {

                // type and optype still reach the DAL on this path, even though the filter text
                // comes only from the client.
                List<MsChFee> list = MsChFeeDAL.GetDataList(SqlCondition.Checked(condition), type, optype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
                string conJson = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    TotalCount = list.Count,
                    Data = list.ToList(),
                });
                ContentResult dataConResult = new ContentResult() { Content = conJson };
                return dataConResult;
            }
            else
            {
                // type is an int, so it is concatenated without quotes, while billno is quoted and
                // escaped.
                List<MsChFee> list = MsChFeeDAL.GetDataList("BsNo='" + SqlQuote(billno) + "' and FeeType=" + type + whereClause, type, optype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
                string json = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    TotalCount = list.Count,
                    Data = list.ToList(),
                });
                ContentResult dataResult = new ContentResult() { Content = json };
                return dataResult;
            }

        }

        //导入的数据查询
        public ContentResult GetImportDataList(string billno, int type, string optype, List<string> Fields, List<string> Values)
        {
            string whereClause = "";
            if (Fields != null)
            {
                // When the counts differ, no query runs and the client gets Success false with an
                // empty Data string.
                if (Fields.Count != Values.Count)
                {
                    string result = JsonConvert.Serialize(new
                    {
                        Success = false,
                        Message = "错误,字段和数值数量不相等",
                        TotalCount = 0,
                        Data = "",
                    });
                    ContentResult rtResult = new ContentResult() { Content = result };
                    return rtResult;
                }
                else
                {
                    for (int i = 0; i < Fields.Count; i++)
                    {
                        // Only the value goes through SqlQuote and is wrapped in quotes; the field
                        // name goes in as given, and the whole fragment then passes through
                        // SqlCondition.Checked. Example: field CUSTNAME with value O'Neil appends
                        // " and CUSTNAME = 'O''Neil' ".
                        whereClause += " and " + SqlCondition.Checked(Fields[i] + " = '" + SqlQuote(Values[i]) + "'") + " ";
                    }
                }
            }
            // When Fields is null, the filter is only BsNo and FeeType.
            List<MsChFeeImport> list = MsChFeeDAL.GetImportDataList("BsNo='" + SqlQuote(billno) + "' and FeeType=" + type + whereClause, type, optype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                TotalCount = list.Count,
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        //获得状态数据
        public ContentResult GetGainData(string bsno)
        {
            // Reads the status (gain) rows for one business number within the session's user and
            // company scope.
            List<MsChFeeGain> dataList = MsChFeeDAL.GetDataGainList("BsNo='" + SqlQuote(bsno) + "'", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            // When no rows are found, one default-constructed MsChFeeGain is sent instead. The
            // client therefore always receives at least one record, with TotalCount 1.
            if (dataList.Count == 0)
            {
                List<MsChFeeGain> resultList = new List<MsChFeeGain>();
                MsChFeeGain item = new MsChFeeGain();
                resultList.Add(item);
                dataList = resultList;
            }
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                TotalCount = dataList.Count,
                Data = dataList.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        //获取生成STD的数据
        public ContentResult GetModifyData(string FeeID, string ApplyType)
        {

            // FeeID and ApplyType go to the DAL unchanged, and no session identity is passed.
            List<MsChFee> list = MsChFeeDAL.GetModifyData(FeeID, ApplyType);
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                TotalCount = list.Count,
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        //获取生成STD的数据ALL
        public ContentResult GetModifyAllData(string FeeID, string ApplyType)
        {
            // Same envelope and arguments as GetModifyData, but it reads through the DAL's All
            // variant.
            List<MsChFee> list = MsChFeeDAL.GetModifyAllData(FeeID, ApplyType);
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                TotalCount = list.Count,
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }


        //获得OP
        public ContentResult GetOPGainList(string bsno)
        {
            // Reads the record's OP gain rows, filtered by BsNo and scoped by the session
            // identity.
            List<MsOpGain> list = MsChFeeDAL.GetOPGainList("BsNo='" + SqlQuote(bsno) + "'", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                TotalCount = list.Count,
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        /// <summary>
        /// 获得修正记录
        /// </summary>
        /// <param name="billno">主提单号</param>
        /// <returns></returns>
        public ContentResult GetAmendList(string billno)
        {
            // This filter matches PARENTID, not BsNo, so billno must be the parent number of the
            // amendment rows.
            List<MsOpAmend> tmpList = MsChFeeDAL.GetAmendList("PARENTID='" + SqlQuote(billno) + "'");
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                TotalCount = tmpList.Count,
                Data = tmpList.ToList(),
            });

            return new ContentResult() { Content = json };
        }




        //保存多条数据
        public ContentResult Save(string bsno, string chfeebody)
        {
            // result starts at 0, so a body that deserializes to null skips the DAL and is
            // reported as success without a status refresh.
            int result = 0;
            List<MsChFee> chfeelist = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            DBResult mResult = new DBResult();
            if (chfeelist != null)
            {

                // The user id comes from the request cookie through CookieConfig, not from Session
                // as in the other write actions.
                result = MsChFeeDAL.SaveUpdateFee(chfeelist, bsno, Convert.ToString(CalbeRo.MvcShipping.Comm.Cookie.CookieConfig.GetCookie_UserId(Request)) );  
            }

            // Only code 1 refreshes status through p_op_gain. Code 0 is also reported to the
            // client as success.
            if (result == 1)
            {
                mResult.Success = true;
                mResult.Message = "更新成功！";
                //更新状态信息
                MsChFeeDAL.p_op_gain(bsno, CalbeRo.MvcShipping.Comm.Cookie.CookieConfig.GetCookie_UserId(Request));
            }
            else if (result == 0)
            {
                mResult.Success = true;
                mResult.Message = "更新成功！";

            }
            else if (result == -1)
            {
                mResult.Success = false;
                mResult.Message = "有异常,插入失败！";
            }
            else if (result == -2)
            {
                mResult.Success = false;
                mResult.Message = "插入异常,事务已回滚成功！";
            }
            // Only Success and Message reach the client; no data is returned.
            JsonResponse result2 = new JsonResponse() { Success = mResult.Success, Message = mResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(result2) };
        }


        //删除数据
        public ContentResult Delete(string bsno, string data)
        {
            // data is passed as the DAL's delete argument exactly as posted.
            int result = 0;

            string node = data;
            DBResult mResult = new DBResult();
            if (node != "" && node != null)
            {
                // p_op_gain runs whenever data is non-empty, whatever DeleteFee returned, and it
                // uses the session user.
                result = MsChFeeDAL.DeleteFee(node);
                MsChFeeDAL.p_op_gain(bsno, Convert.ToString(Session["USERID"]));
            }

            if (result == 1)
            {
                mResult.Success = true;
                mResult.Message = "删除成功！";
            }
            else if (result == 0)
            {
                mResult.Success = false;
                mResult.Message = "出现错误,未删除！";
            }
            else if (result == -1)
            {
                mResult.Success = false;
                mResult.Message = "有异常,删除失败！";
            }
            else if (result == -2)
            {
                mResult.Success = false;
                mResult.Message = "删除异常,事务已回滚成功！";
            }
            JsonResponse result2 = new JsonResponse() { Success = mResult.Success, Message = mResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(result2) };
        }


        //删除修正记录
        public ContentResult DeleteAmend(string data)
        {
            // The posted JSON becomes one MsOpAmend, which the generic ModelObjectDB deletes. Its
            // own Success and Message are passed straight back.
            MsOpAmend amend = JsonConvert.Deserialize<MsOpAmend>(data);

            ModelObjectDB objectDB = new ModelObjectDB();

            DBResult dbResult = objectDB.Delete(amend);

            JsonResponse result = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(result) };

        }


        //修正保存
        public ContentResult SaveAmend(string bsno, string data, string chdrfeebody, string chcrfeebody)
        {

            // result starts at 1 so that a null debit list still lets the credit list save. The
            // credit save runs only when the debit save returned 1. If both lists are null, result
            // stays 1, so status is refreshed and the amendment record is still saved.
            int result = 1;
            MsOpAmend amend = JsonConvert.Deserialize<MsOpAmend>(data);
            List<MsChFee> chdrfeelist = JsonConvert.Deserialize<List<MsChFee>>(chdrfeebody);
            List<MsChFee> chcrfeelist = JsonConvert.Deserialize<List<MsChFee>>(chcrfeebody);
            DBResult mResult = new DBResult();
            // The amendment's own BSNO is kept to reload its amendment list for the response,
            // independent of the bsno parameter.
            string t_BSNO = amend.BSNO;

            //保存借方的费用
            if (chdrfeelist != null)
            {
                result = MsChFeeDAL.SaveUpdateFee(chdrfeelist, bsno, Convert.ToString(Session["USERID"]));  
            }
            // A failed debit save leaves its code in result, and that code selects the message
            // below.
            if (chcrfeelist != null && result == 1)
            {
                //保存贷方的费用
                result = MsChFeeDAL.SaveUpdateFee(chcrfeelist, bsno, Convert.ToString(Session["USERID"])); 
            }

            //更新返回消息
            if (result == 1)
            {
                mResult.Success = true;
                mResult.Message = "更新成功！";
                //更新状态信息
                MsChFeeDAL.p_op_gain(bsno, Convert.ToString(Session["USERID"]));

                //保存修正记录
                ModelObjectDB objectDB = new ModelObjectDB();

                // Keeps the first 7 characters of the accounting date, for example yyyy-MM-dd
                // becomes yyyy-MM. ACCDATE needs at least 7 characters here.
                amend.ACCDATE = amend.ACCDATE.Substring(0, 7);
                // An empty CREATETIME marks a new amendment. It is stamped with the current time
                // and the session's SHOWNAME and added. Otherwise it is edited and keeps its
                // creation fields.
                if (amend.CREATETIME == "")
                {
                    amend.CREATETIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    amend.CREATEUSER = Convert.ToString(Session["SHOWNAME"]);
                    amend.DbOperationType = DbOperationType.Add;
                }
                else
                {
                    amend.DbOperationType = DbOperationType.Edit;
                }
                // The outcome of this save does not change mResult, so the message reflects only
                // the fee saves.
                objectDB.Save(amend);
            }
            else if (result == 0)
            {
                mResult.Success = false;
                mResult.Message = "出现错误,未更新！";
            }
            else if (result == -1)
            {
                 mResult.Success = false;
                 mResult.Message = "有异常,插入失败！";
             }
            else if (result == -2)
            {
                 mResult.Success = false;
                 mResult.Message = "插入异常,事务已回滚成功！";
            }

            //return JSON to js           
            JsonResponse mJsonResponse = new JsonResponse()
            {
                Success = mResult.Success,
                Message = mResult.Message,
                Data = MsChFeeDAL.GetAmendList("BSNO='" + SqlQuote(t_BSNO) + "'")
            };

            // Data carries the amendment list re-read by BSNO. It is sent for every outcome,
            // including failures.
            ContentResult contentResult = new ContentResult() { Content = JsonConvert.Serialize(mJsonResponse) }; 
            return contentResult;           

        }





        #region 费用审核
        /// <summary>
        /// 审核，反审核
        /// </summary>
        /// <param name="newStatus">1=审核,0=反审核</param>
        /// <param name="list"></param>
        /// <returns></returns>
        public ContentResult Audit(int newStatus, string list)
        {
            // 1. Deserialize
            List<MsChFee> FeeHelpList = JsonConvert.Deserialize<List<MsChFee>>(list);

            // 2. Call function
            DBResult result = MsChFeeDAL.Audit(newStatus, FeeHelpList);

            // 3. Serialize and return
            string JsonResult = JsonConvert.Serialize(result);
            // The DAL's DBResult is serialized as-is rather than copied into a JsonResponse, so
            // the client sees all of its fields.
            return new ContentResult() { Content = JsonResult };
        }
        #endregion


        //add for dropdownlist start 

        public ContentResult GetCtnUnitList(string bsno, string bstype)
        {

            // Dropdown responses from here to GetFeeDefaultUnit carry Success, Message and Data
            // but no TotalCount.
            List<MsFeeUnit> list = MsChFeeDAL.GetCtnUnitList(bsno, bstype);
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        /// <summary>
        /// The currency list comes from the DAL call with no filter and no session scope.
        /// </summary>
        public ContentResult GetFeeCurrList(string condition)
        {

            List<MsFeeCurr> list = MsChFeeDAL.GetFeeCurrList();
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        /// <summary>
        /// An empty list gives only Success false and no Data key. A non-empty list gives Success
        /// true with the rows.
        /// </summary>
        public JsonResult GetFeeTypeRefList(string condition)
        {

            // The client's condition passes through SqlCondition.Checked before it reaches the
            // DAL.
            List<FeeTypeRefModel> list = MsChFeeDAL.GetFeeTypeRefList(SqlCondition.Checked(condition));
     
            if (list.Count == 0)
            {
                return Json(new { Success = false });                
            }
            else
            {
                return Json(new { Success = true, Data = list.ToList() });
            }

        }

        public ContentResult GetFeeOpRang(string optype)
        {
            // The operation ranges are selected by optype and the session user id.
            List<OPCODE> list = MsChFeeDAL.GetFeeOpRang(optype, Convert.ToString(Session["USERID"]));
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        /// <summary>
        /// 获得相应的币种有
        /// 从V_FeeOpUserAndBS中选择C_FCURRENCY 进行关联C_currency
        /// </summary>
        /// <param name="optype"></param>
        /// <param name="bsno"></param>
        /// <returns></returns>
        public ContentResult GetFeeDateCurrList(string optype, string bsno)
        {
            // Currencies are narrowed by operation type, business number and the session user,
            // unlike the unscoped currency lookups.
            List<MsFeeCurr> list = MsChFeeDAL.GetFeeDateCurrList(optype, bsno, Convert.ToString(Session["USERID"]));
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        /// <summary>
        /// 获得相应的币种
        /// 将C_FCURRENCY 进行关联C_currency 
        /// </summary>
        /// <returns></returns>
        public ContentResult GetFeeNowCurrList()
        {
            string COMPANYID = Convert.ToString(Session["COMPANYID"]);
            // This call takes no arguments, so the list is the same for every company and user.
            List<MsFeeCurr> list = MsChFeeDAL.GetFeeNowCurrList();
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }


        /// <summary>
        /// 获得相应的币种
        /// 将C_FCURRENCY 进行关联 WebSet.dbo.C_currency
        /// 且刷选出 C_FCURRENCY不为“空间(??)”
        /// and C_FCURRENCY   not in(select C_CODENO from WebSet.dbo.C_code where C_BSCODE = 'INV_FEE'))  
        /// </summary>
        /// <returns></returns>
        public ContentResult GetFeeNowInvCurrList()
        {
            string COMPANYID = Convert.ToString(Session["COMPANYID"]);
            // This is the invoice variant of the currency lookup and is also called without
            // arguments.
            List<MsFeeCurr> list = MsChFeeDAL.GetFeeNowInvCurrList();
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        /// <summary>
        /// 获得所有币种
        /// </summary>
        /// <returns></returns>
        public ContentResult GetCurrList()
        {
            string COMPANYID = Convert.ToString(Session["COMPANYID"]);
            // Unlike the two lookups above, this passes the session company id, so the list is
            // scoped to that company.
            List<MsFeeCurr> list = MsChFeeDAL.GetFeeNowCurrList2(COMPANYID);
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        /// <summary>
        /// Looks up default unit data by business number and fee name.
        /// </summary>
        public ContentResult GetFeeDefaultUnit(string BSNO, string FEENAME)
        {
            FeeDefaultUnitmb Item = null;
            List<FeeDefaultUnitmb> list = MsChFeeDAL.GetFeeDefaultUnitList(BSNO, FEENAME);
            // Only the first row is used when several match.
            if (list.Count > 0) Item = list[0];

            // With no match, a default-constructed object is sent, so Data is never null. Data is
            // a single object here, not a list.
            if (Item == null)
            {
                Item = new FeeDefaultUnitmb();
            }

            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = Item,
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        //add for dropdownlist end 

        #region 审核相关

        /// <summary>
        /// 主调用方法
        /// </summary>
        /// <param name="bsno"></param>
        /// <param name="oplb"></param>
        /// <returns></returns>
        public ContentResult GetGainPrint(string bsno, string oplb)
        {
            // Passes bsno and oplb to the DAL's GetGainPrint and returns only its Success and
            // Message.
            DBResult dbResult = MsChFeeDAL.GetGainPrint(bsno, oplb);
            JsonResponse result = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(result) };
        }
        #endregion

        #region 订舱
        public ContentResult GetOrderDataList(string billno, int type, string optype)
        {

            // This is the booking counterpart of GetDataList. It accepts no client condition and
            // filters only on BsNo and FeeType.
            List<MsChFee> list = MsChFeeDAL.GetOrderDataList("BsNo='" + SqlQuote(billno) + "' and FeeType=" + type, type, optype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                TotalCount = list.Count,
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }

        //保存订舱数据
        public ContentResult OrderSave(string bsno, string type, string chfeebody)
        {
            // This is the booking counterpart of Save. It writes through SaveUpdateOrderFee with
            // the session user, and code 0 is reported as failure, unlike Save.
            int result = 0;
            List<MsChFee> chfeelist = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            DBResult mResult = new DBResult();
            if (chfeelist != null)
            {

                result = MsChFeeDAL.SaveUpdateOrderFee(chfeelist, bsno, Convert.ToString(Session["USERID"]));
            }

            // As in Save, only a code of 1 calls p_op_gain for the record.
            if (result == 1)
            {
                mResult.Success = true;
                mResult.Message = "更新成功！";
                //更新状态信息
                MsChFeeDAL.p_op_gain(bsno, Convert.ToString(Session["USERID"]));
            }
            else if (result == 0)
            {
                mResult.Success = false;
                mResult.Message = "出现错误,未更新！";
            }
            else if (result == -1)
            {
                mResult.Success = false;
                mResult.Message = "有异常,插入失败！";
            }
            else if (result == -2)
            {
                mResult.Success = false;
                mResult.Message = "插入异常,事务已回滚成功！";
            }
            JsonResponse result2 = new JsonResponse() { Success = mResult.Success, Message = mResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(result2) };
        }


        //删除数据
        public ContentResult OrderDelete(string bsno, string data)
        {
            // Unlike Delete, this never calls p_op_gain, so booking fee deletes do not refresh
            // status.
            int result = 0;

            string node = data;
            DBResult mResult = new DBResult();
            if (node != "" && node != null)
            {
                result = MsChFeeDAL.DeleteOrderFee(node);
            }

            if (result == 1)
            {
                mResult.Success = true;
                mResult.Message = "删除成功！";
            }
            else if (result == 0)
            {
                mResult.Success = false;
                mResult.Message = "出现错误,未删除！";
            }
            else if (result == -1)
            {
                mResult.Success = false;
                mResult.Message = "有异常,删除失败！";
            }
            else if (result == -2)
            {
                mResult.Success = false;
                mResult.Message = "删除异常,事务已回滚成功！";
            }
            JsonResponse result2 = new JsonResponse() { Success = mResult.Success, Message = mResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(result2) };
        }

        //订舱获得OP
        public ContentResult GetOrderGainList(string bsno)
        {
            // Booking gain rows are filtered only by BsNo; no session identity is passed.
            List<MsOpGain> list = MsChFeeDAL.GetOrderGainList("BsNo='" + SqlQuote(bsno) + "'");
            string json = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                TotalCount = list.Count,
                Data = list.ToList(),
            });
            ContentResult dataResult = new ContentResult() { Content = json };
            return dataResult;
        }
        #endregion

        //转义SQL字符串中的单引号
        private static string SqlQuote(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, for
            // example A'B becomes A''B. A null value stays null, and concatenation then renders it
            // as an empty literal, so BsNo=''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
