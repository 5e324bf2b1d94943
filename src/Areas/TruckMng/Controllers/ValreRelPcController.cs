/*
 * Serves the truck dispatch (派车) screens as JSON endpoints that list, load, save and delete
 * dispatch bills and their fixed-cost and fee rows, and link a dispatch bill to a second bill for
 * a double-back trip. Every query passes Session["USERID"] plus the user and org codes from the
 * request cookies to the DAL, which receives a SQL WHERE fragment. Bill numbers are wrapped in
 * quotes by SqlQuote, and free-form conditions from the client must pass CheckCondition. Saves
 * deserialize the head and body lists, normalize quantities and flags, set the operation type from
 * opstatus, and hand everything to ModelObjectRepository in one call. They then re-read the head
 * by BillNo for the response. Double-back links live in BS_PC_Status as pairs of BS_BILLNO (the
 * bill) and PC_BILLNO (the dispatch bill).
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.DAL.ValreRelBs;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;


namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// Controller for the main (ValreRelPcHead) and 联单 (ValreRelPcHead_ZALDEREN) dispatch bills.
    /// Actions return ContentResult with hand-serialized JSON, so the client always gets text
    /// content rather than a JsonResult.
    /// </summary>
    [JsonRequestBehavior]
    public class ValreRelPcController : Controller
    {
        #region 视图
        /// <summary>
        /// Edit and Edit_ZALDEREN only render their views; all data reaches those pages through the
        /// ContentResult actions below.
        /// </summary>
        public ActionResult Edit()
        {
            return View();
        }
        public ActionResult Edit_ZALDEREN()
        {
            return View();
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null stays null, and concatenating null in C# yields an empty string,
        /// so a null bill number produces =''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the condition unchanged or throws ArgumentException. Null or empty input is
        /// returned as is, and callers then either skip it or concatenate nothing.
        /// </summary>
        private static string CheckCondition(string condition)
        {
            if (String.IsNullOrEmpty(condition)) return condition;
            // Quoted literals, including doubled quotes inside them, are replaced with 0 so that
            // their contents are not checked. Example: Name='it''s' becomes Name=0.
            string rest = Regex.Replace(condition, "'(?:[^']|'')*'", "0");
            // After literals are removed, any leftover quote, statement separator, comment marker,
            // @@ or listed keyword as a whole word rejects the condition. So a=1 passes, but
            // a=1;drop x and x union y both throw. Column names that merely contain a keyword,
            // such as updated_at, pass because of the word boundaries.
            if (rest.Contains("'") || rest.Contains(";") || rest.Contains("--") || rest.Contains("/*") || rest.Contains("@@")
                || Regex.IsMatch(rest, @"\b(insert|update|delete|drop|alter|create|truncate|exec|execute|merge|grant|revoke|deny|declare|union|into|waitfor|shutdown|openrowset|opendatasource|openquery|xp_\w*|sp_\w*)\b", RegexOptions.IgnoreCase))
                throw new ArgumentException("condition");
            return condition;
        }

        /// <summary>
        /// 取得主票派车
        /// </summary>
        /// <param name="refbillno">关联提单编号</param>
        /// <returns></returns>
        public ContentResult GetDataList(string refbillno)
        {
            // Selects dispatch bills that reference the bill directly through RefBillNo, or are
            // linked to it as a second leg through BS_PC_Status. This way a bill's grid shows both
            // its own and its double-back dispatches.
            string condition = " RefBillNo='" + SqlQuote(refbillno) + "' or BILLNO in(select PC_BILLNO from BS_PC_Status where BS_BILLNO='" + SqlQuote(refbillno) + "')";

            // The list is assumed non-null, because Count is read right after.
            List<ValreRelPcHead> GetDataList = ValreRelPcDAL.GetDataList(condition,
                Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));

            // totalCount is the full list length; no paging is applied here.
            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = GetDataList.Count,
                rows = GetDataList.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }

        /// <summary>
        /// 取得联单派车
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        public ContentResult GetDataList_ZALDEREN(string condition)
        {
            // The client's condition is the whole WHERE fragment here, so CheckCondition throws
            // before any query runs if it fails.
            List<ValreRelPcHead_ZALDEREN> GetDataList = ValreRelPcDAL.GetDataList_ZALDEREN(CheckCondition(condition),
                Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = GetDataList.Count,
                rows = GetDataList.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }


        /// <summary>
        /// 取可双背路单派车列表
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        public ContentResult GetSBPC(string condition, string refbillno)
        {
            // Candidates for a double-back trip: dispatch bills not tied to refbillno either way,
            // whose expdate equals that bill's NeedArriveDate in tmswlbshead. If the bill has no
            // such row, the subquery yields NULL and the equality matches nothing.
            string c = " RefBillNo<>'" + SqlQuote(refbillno) + "' and BILLNO not in(select PC_BILLNO from BS_PC_Status where BS_BILLNO='" + SqlQuote(refbillno) + "') and expdate=(select NeedArriveDate from tmswlbshead where billno='" + SqlQuote(refbillno) + "')";
            // An optional client filter is ANDed onto the fixed conditions, only after it passes
            // CheckCondition.
            if (!String.IsNullOrEmpty(condition))
            {
                c += " and " + CheckCondition(condition);
            }
            List<ValreRelPcHead> GetDataList = ValreRelPcDAL.GetDataList(c,
                Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = GetDataList.Count,
                rows = GetDataList.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }

        /// <summary>
        /// 取得派车头档及表体数据
        /// </summary>
        /// <param name="handle">编辑/新增</param>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition, string refbillno)
        {
            // head stays null for "add", and for "edit" when the condition matches nothing. Both
            // cases fall through to building a new head below.
            ValreRelPcHead head = null;

            // Only the first matching row is used when the condition matches several dispatch
            // bills.
            if (handle == "edit")
            {
                List<ValreRelPcHead> headList = ValreRelPcDAL.GetDataList(CheckCondition(condition),
                    Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                if (headList.Count > 0)
                    head = headList[0];
            }

            //提单
            ValreRelBsHead head_Bl = ValreRelBsDAL.GetHeadDataByBillNo(refbillno,
                Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));

            // A new head is prefilled from the bill (voyage, dates, yard, destination and
            // contacts). The dispatcher code and name come from the current user's cookies, so a
            // new dispatch defaults to the logged-in user.
            if (head == null)
            {
                head = new ValreRelPcHead();
                // With no refbillno, the new head stays blank apart from RefCustomerName below.
                if (!String.IsNullOrEmpty(refbillno))
                {
                    head.MblNo = head_Bl.MblNo;
                    head.VoyVeg = head_Bl.VoyVeg;
                    head.EtDate = head_Bl.EtDate;
                    head.EndPortDate = head_Bl.EndPortDate;

                    head.YardCode = head_Bl.SendYardCode;
                    head.YardName = head_Bl.SendYardName;
                    head.DstArea = head_Bl.DstArea;
                    head.DetiNation = head_Bl.DetiNation;
                    head.LinkTel = head_Bl.DetiLinkTel;
                    head.LinkMan = head_Bl.DetiLinkMan;

                    head.DdCode = CookieConfig.GetCookie_UserCode(Request);
                    head.DdCode_Ref = CookieConfig.GetCookie_UserName(Request);
                    head.DdName = CookieConfig.GetCookie_UserName(Request);

                    head.BsType = head_Bl.BsType;
                    head.BsType_Ref = head_Bl.BsType_Ref;

                    head.CustLikeManCode = head_Bl.CustLikeManCode;
                    head.CustLikeManName = head_Bl.CustLikeManName;
                    head.CustTel = head_Bl.CustTel;
                }
            }


            // The customer name is taken from the bill on both paths, so an edited head also shows
            // its bill's current customer.
            head.RefCustomerName = head_Bl.CustName;

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                data = head
            });

            return new ContentResult { Content = jsonstr };
        }

        /// <summary>
        /// 保存派车单
        /// </summary>
        /// <param name="opstatus">状态(edit/add)</param>
        /// <param name="data">表头对象及表身集</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string ctnbody, string ctndelbody, string fixbody, string fixdelbody, string chfeebody, string chfeedelbody)
        {

            // data holds the head; fixbody and chfeebody hold rows to insert or update; the
            // *delbody lists hold rows to remove. ctnbody and ctndelbody are accepted but not read
            // here.
            ValreRelPcHead head = JsonConvert.Deserialize<ValreRelPcHead>(data);

            List<ValreRelPcFixed> fixedList = JsonConvert.Deserialize<List<ValreRelPcFixed>>(fixbody);
            List<ValreRelPcFixed> fixdelList = JsonConvert.Deserialize<List<ValreRelPcFixed>>(fixdelbody);
            List<MsChFee> chfeeList = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            List<MsChFee> chfeedelList = JsonConvert.Deserialize<List<MsChFee>>(chfeedelbody);

            // Total mileage is recomputed on the server from its two parts, so any total sent by
            // the client is overwritten. Example: 30 empty + 70 loaded gives 100.
            head.TotalMil = head.NoLoadMil + head.OverLoadMil;

            // Quantity follows the container type: no type forces 0, and a type with quantity 0
            // becomes 1. Example: type 20GP with qty 0 saves qty 1, while a blank type with qty 3
            // saves qty 0.
            if (String.IsNullOrEmpty(head.ContainerType))
            {
                head.ContainerQty = 0;
            }
            else
            {
                if (head.ContainerQty == 0)
                {
                    head.ContainerQty = 1;
                }
            }

            // The same rule is applied to the second leg's container type and quantity.
            if (String.IsNullOrEmpty(head.ContainerTypeSe))
            {
                head.ContainerQtySe = 0;
            }
            else
            {
                if (head.ContainerQtySe == 0)
                {
                    head.ContainerQtySe = 1;
                }
            }

            // An HTML checkbox posts "on" when ticked, and it is stored as "1". Any other value is
            // saved unchanged.
            if (head.IsDouble == "on")
            {
                head.IsDouble = "1";
            }

            // opstatus chooses the operation: "add" inserts with a new bill number and the
            // creator's user/org stamps, "edit" updates, and any other value deletes.
            if (opstatus == "add")
            {
                // A new bill number is drawn only on add; edits keep the BillNo sent in data.
                head.BillNo = PubSysDAL.GetBillNo("0111");
                head.DbOperationType = HcUtility.Comm.DbOperationType.Insert;
                head.ModelUIStatus = "I";

                head.UserCode = CookieConfig.GetCookie_UserCode(Request);
                head.UserName = CookieConfig.GetCookie_UserName(Request);
                head.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                head.OrgName = CookieConfig.GetCookie_OrgName(Request);

                head.LrDate = DateTime.Now;

            }
            else if (opstatus == "edit")
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                head.ModelUIStatus = "E";
            }
            else
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            // The head, the fixed-cost rows and the fee rows, with their delete lists, go to one
            // Save call. The head's DbOperationType tells the repository what to do with the head.
            ModelObjectRepository objRepository = new ModelObjectRepository();
            HcUtility.Comm.DBResult result_JD2 = objRepository.Save(head,
                ModelObjectConvert<ValreRelPcFixed>.ToModelObjectList(fixedList),
                ModelObjectConvert<ValreRelPcFixed>.ToModelObjectList(fixdelList),
                ModelObjectConvert<MsChFee>.ToModelObjectList(chfeeList),
                ModelObjectConvert<MsChFee>.ToModelObjectList(chfeedelList));

            //查询新增资料
            JsonResponse response = new JsonResponse
            {
                Success = result_JD2.Success,
                Message = result_JD2.Message,
                Data = ValreRelPcDAL.GetHeadDataByBillNo(head.BillNo,
                    Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };
            // The response re-reads the head by BillNo, so the client gets the stored values,
            // including the generated bill number on add. Success and Message come from the save
            // result.
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 保存联单派车单
        /// </summary>
        /// <param name="opstatus">状态(edit/add)</param>
        /// <param name="data">表头对象及表身集</param>
        /// <returns></returns>
        public ContentResult Save_ZALDEREN(string opstatus, string data, string ctnbody, string ctndelbody,
            string fixbody, string fixdelbody, string chfeebody, string chfeedelbody)
        {

            // Same flow as Save, but for the 联单 head type, with a configurable bill-number rule
            // and a truck-status update after saving.
            ValreRelPcHead_ZALDEREN head = JsonConvert.Deserialize<ValreRelPcHead_ZALDEREN>(data);
            List<ValreRelPcFixed> fixedList = JsonConvert.Deserialize<List<ValreRelPcFixed>>(fixbody);
            List<ValreRelPcFixed> fixdelList = JsonConvert.Deserialize<List<ValreRelPcFixed>>(fixdelbody);
            List<MsChFee> chfeeList = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            List<MsChFee> chfeedelList = JsonConvert.Deserialize<List<MsChFee>>(chfeedelbody);

            // Mileage, container quantities and the double flag are normalized exactly as in Save.
            head.TotalMil = head.NoLoadMil + head.OverLoadMil;
            if (String.IsNullOrEmpty(head.ContainerType))
            {
                head.ContainerQty = 0;
            }
            else
            {
                if (head.ContainerQty == 0)
                {
                    head.ContainerQty = 1;
                }
            }

            if (String.IsNullOrEmpty(head.ContainerTypeSe))
            {
                head.ContainerQtySe = 0;
            }
            else
            {
                if (head.ContainerQtySe == 0)
                {
                    head.ContainerQtySe = 1;
                }
            }

            if (head.IsDouble == "on")
            {
                head.IsDouble = "1";
            }

            if (opstatus == "add")
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Insert;
                head.ModelUIStatus = "I";

                head.UserCode = CookieConfig.GetCookie_UserCode(Request);
                head.UserName = CookieConfig.GetCookie_UserName(Request);
                head.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                head.OrgName = CookieConfig.GetCookie_OrgName(Request);

                head.LrDate = DateTime.Now;


                // The bill-number settings for '陆运派车' are read for the session's company.
                CalbeRo.MvcShipping.Models.MsSysBillNoSet.SysBillNoSet set = CalbeRo.MvcShipping.DAL.MsSysBillNoSet.MsSysBillNoSetDAL.GetData("OPLBNAME='陆运派车'", Convert.ToString(Session["COMPANYID"]), "");
                // Blank settings fall back to type "0111" and the 业务日期 date rule before a number
                // is generated.
                if (set.BILLTYPE == "") set.BILLTYPE = "0111";
                if (set.RULEDATETYPE == "") set.RULEDATETYPE = "业务日期";
                // ExpDate is the date the number is based on; when it is empty or null, today in
                // yyyy-MM-dd is used instead.
                var ed = head.ExpDate;
                if (ed == "" || ed == null) ed = DateTime.Now.ToString("yyyy-MM-dd");
                // The current month is also passed as yyyy-MM, alongside the date chosen above.
                head.BillNo = CalbeRo.MvcShipping.DAL.MsSysBillNoSet.MsSysBillNoSetDAL.GetBillNo(set, ed, DateTime.Now.ToString("yyyy-MM"), "", "");

            }
            else if (opstatus == "edit")
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                head.ModelUIStatus = "E";
            }
            else
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            ModelObjectRepository objRepository = new ModelObjectRepository();
            // Saved in one repository call, as in Save; the response then re-reads the record
            // through the 联单 query.
            HcUtility.Comm.DBResult result_JD2 = objRepository.Save(head,
                ModelObjectConvert<ValreRelPcFixed>.ToModelObjectList(fixedList),
                ModelObjectConvert<ValreRelPcFixed>.ToModelObjectList(fixdelList),
                ModelObjectConvert<MsChFee>.ToModelObjectList(chfeeList),
                ModelObjectConvert<MsChFee>.ToModelObjectList(chfeedelList));

            //查询新增资料
            JsonResponse response = new JsonResponse
            {
                Success = result_JD2.Success,
                Message = result_JD2.Message,
                Data = ValreRelPcDAL.GetHeadDataByBillNo_ZALDEREN(head.BillNo,
                    Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };

            // Only after a successful save, the referenced bill's truck status is set. A truck
            // number marks it 已派车, and an empty one marks it 待派车.
            if (result_JD2.Success)
            {
                if (head.TruckNo != "") ValreRelPcDAL.SaveTRUCKSTATUS(head.RefBillNo, "已派车");
                if (String.IsNullOrEmpty(head.TruckNo)) ValreRelPcDAL.SaveTRUCKSTATUS(head.RefBillNo, "待派车");
            }
            

            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除派车单
        /// </summary>
        /// <param name="data">表头对象及表身集</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // Only GId and BillNo are read from the posted head.
            ValreRelPcHead head = JsonConvert.Deserialize<ValreRelPcHead>(data);

            // Deletion is refused when fees exist for this dispatch GId. Nothing is removed in
            // that case, and the user is asked to delete the fees first.
            bool isHasFee = ValreRelPcDAL.GetFeeCount(head.GId);

            if (isHasFee)
            {
                var resultFail = new JsonResponse
                {
                    Success = false,
                    Message = "此票业务存在费用，请先删除费用才能删除此票业务！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(resultFail) };
            }

            // Deleting the head also runs the extra statements: fixed-cost rows by BillNo, fees by
            // BsNo = GId, and card-use rows by BillNo. BillNo and GId are quoted with SqlQuote.
            HcUtility.Core.ModelObjectDB objdb = new HcUtility.Core.ModelObjectDBBill();
            HcUtility.Comm.DBResult result = objdb.Delete(head, new String[] { "delete from tValreRelBsFixed where BillNo='" + SqlQuote(head.BillNo) + "'", "delete from ch_fee where BsNo='" + SqlQuote(head.GId) + "'", "delete from tcard_use where BillNo='" + SqlQuote(head.BillNo) + "'" });
            //删除流水号对应单据号记录
            CalbeRo.MvcShipping.DAL.MsSysBillNoSet.MsSysBillNoSetDAL.DeleteBsNo(head.BillNo, "");
            // The response reports the head deletion result. The bill-number record above is
            // removed regardless of that result.
            var result1 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };


            return new ContentResult { Content = JsonConvert.Serialize(result1) };
        }

        #region 双背路单
        /// <summary>
        /// 派车双背路单
        /// </summary>
        /// <param name="BS_BILLNO">主提单编号</param>
        /// <param name="PC_BILLNO">派车单编号</param>
        /// <returns></returns>
        public ContentResult AddSB(string BS_BILLNO, string PC_BILLNO)
        {
            // One parameterized batch links the dispatch bill to a second bill and copies that
            // bill's details into the dispatch's *Se (second-leg) columns.
            StringBuilder str = new StringBuilder();
            // Any earlier link for this dispatch bill is removed first, so a dispatch is linked to
            // at most one second bill.
            str.Append(" delete from BS_PC_Status where PC_BILLNO=@PC_BILLNO");
            // The positional insert relies on BS_PC_Status having exactly three columns: id,
            // BS_BILLNO, PC_BILLNO.
            str.Append(" insert into BS_PC_Status values(newid(), @BS_BILLNO ,@PC_BILLNO)");

            // The dispatch is flagged as double, and RefBillNoSe records the second bill.
            str.Append(" update tmswlpchead set isdouble=1 ");

            str.Append(" ,RefBillNoSe=@BS_BILLNO ");
            // The container type code comes from the first container row of the second bill,
            // mapped through code_ctn from its name to its ctnid. A quantity is taken from a first
            // row by the same lookup.
            str.Append(" ,ContainerTypeSe=(select ctnid from code_ctn where ctn=( select top 1 containertype from tValreRelBsCtn where Billno=(select gid from tValreRelBsHead where BillNo=@BS_BILLNO))) ");
            str.Append(" ,ContainerQtySe=( select top 1 ContainerQty from tValreRelBsCtn where Billno=(select gid from tValreRelBsHead where BillNo=@BS_BILLNO)) ");

            str.Append(" ,MblNoSe=(select mblno from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,VoyVegSe=(select VoyVeg from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,EtDateSe=(select EtDate from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,EndPortDateSe=(select EndPortDate from tValreRelBsHead where BillNo=@BS_BILLNO) ");

            str.Append(" ,YardCodeSe=(select YardCode from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,YardNameSe=(select YardName from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,RtnYardCodeSe=(select RtnYardCode from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,RtnYardNameSe=(select RtnYard from tValreRelBsHead where BillNo=@BS_BILLNO) ");

            str.Append(" ,DstAreaSe=(select DstArea from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,FactoryAddrSe=(select FactoryAddr from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,DetiNationSe=(select DetiNation from tValreRelBsHead where BillNo=@BS_BILLNO) ");

            str.Append(" ,LinkManSe=(select LinkMan from tValreRelBsHead where BillNo=@BS_BILLNO) ");
            str.Append(" ,LinkTelSe=(select LinkTel from tValreRelBsHead where BillNo=@BS_BILLNO) ");

            str.Append(" where billno=@PC_BILLNO");

            int effectRows = 0;
            // The default database from Enterprise Library configuration is used. Null bill
            // numbers are sent as empty strings.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(str.ToString());
            db.AddInParameter(cmd, "@BS_BILLNO", DbType.String, BS_BILLNO ?? "");
            db.AddInParameter(cmd, "@PC_BILLNO", DbType.String, PC_BILLNO ?? "");
            effectRows = db.ExecuteNonQuery(cmd);



            // Success is always reported once ExecuteNonQuery returns.
            JsonResponse response = new JsonResponse
            {
                Success = true,
                Message = "添加双背路单成功"
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="BS_BILLNO">提单编号</param>
        /// <param name="data">派车单对象</param>
        /// <returns></returns>
        public ContentResult DeletePC(string BS_BILLNO, string data)
        {
            // Parsed only to compare RefBillNo and read BillNo; Delete parses data again if it is
            // called.
            ValreRelPcHead head = JsonConvert.Deserialize<ValreRelPcHead>(data);
            // When the dispatch belongs to this bill directly, the whole dispatch is deleted
            // through Delete, including the fee check. Otherwise only the double-back link is
            // undone.
            if (BS_BILLNO == head.RefBillNo)
            {
                //删除主派车
                return Delete(data);
            }
            else
            {
                // Removing the link row and clearing isdouble run as one batch. The copied *Se
                // columns are left as they are.
                StringBuilder str = new StringBuilder();
                str.Append("delete from BS_PC_Status where PC_BillNo=@PC_BILLNO and BS_BILLNO=@BS_BILLNO");
                str.Append(" update tmswlpchead set isdouble=0 where billno=@PC_BILLNO");

                int effectRows = 0;
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetSqlStringCommand(str.ToString());
                db.AddInParameter(cmd, "@PC_BILLNO", DbType.String, head.BillNo ?? "");
                db.AddInParameter(cmd, "@BS_BILLNO", DbType.String, BS_BILLNO ?? "");
                effectRows = db.ExecuteNonQuery(cmd);

                JsonResponse response = new JsonResponse
                {
                    Success = true,
                    Message = "删除双背路单成功"
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
        }
        #endregion

        /// <summary>
        /// 批量设置派车单pgid字段
        /// </summary>
        /// <param name="GIDList">派车单GID集合</param>
        /// <param name="PGID">派车单pgid</param>
        /// <returns>成功修改派车单数量</returns>
        public ContentResult SetPGID(string GIDList, string PGID)
        {
            // GIDList and PGID go to the DAL unchanged. The count of updated bills is returned as
            // a string in rows, and totalCount is fixed at 1.
            int count = ValreRelPcDAL.SetPGID(GIDList, PGID);

            // This response uses the same success/msg/totalCount/rows shape as the list endpoints,
            // so the client can read it the same way.
            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = 1,
                rows = count.ToString()
            });
            return new ContentResult { Content = jsonstr };
        }

        /// <summary>
        /// 批量设置派车单完成状态
        /// </summary>
        /// <param name="GIDList">派车单GID集合</param>
        /// <param name="isEnd">派车单完成状态</param>
        /// <returns>成功修改派车单数量</returns>
        public ContentResult SetEnd(string GIDList, string isEnd)
        {
            // Like SetPGID: the DAL sets the completion flag and the updated count is returned in
            // rows.
            int count = ValreRelPcDAL.SetEnd(GIDList, isEnd);

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = 1,
                rows = count.ToString()
            });
            return new ContentResult { Content = jsonstr };
        }
        #region 费用
        public ContentResult GetFeeFixBodyList(string billno)
        {

            // Lists the fixed-cost rows for one dispatch bill, matched by BillNo after quoting.
            string condition = " BillNo='" + SqlQuote(billno) + "'";

            List<ValreRelPcFixed> List = ValreRelPcDAL.GetBodyList(condition);

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = List.Count,
                rows = List.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }
        #endregion

        #region 车头车箱司机
        public ContentResult GetTruckNoList(string condition, string query)
        {
            // The client condition is passed through to the DAL as is; query is not used.
            List<ValreRelPcHeadRefValreRelTruck> List = ValreRelPcDAL.GetTruckNoList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), condition);

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = List.Count,
                rows = List.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }
        public ContentResult GetTruckNoCanUse(string condition, string query)
        {
            // Trucks are offered only if no unfinished dispatch uses them, where isend is NULL or
            // 0. The checked client condition is appended directly after that filter.
            List<ValreRelPcHeadRefValreRelTruck> List = ValreRelPcDAL.GetTruckNoList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), @" A.truckno not in (select DISTINCT truckno from tValreRelPcHead where isnull(isend,0)=0 ) "+CheckCondition(condition));

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = List.Count,
                rows = List.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }

        public ContentResult GetDrvNameList(string condition)
        {
            // The driver list depends only on user and org; the condition parameter is not used.
            List<ValreRelPcHeadRefValreRelDriver> List = ValreRelPcDAL.GetDrvNameList(Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = List.Count,
                rows = List.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }

        public ContentResult GetTruckFuel(string truckNo, string loadType, decimal ton, decimal mil)
        {
            // Fuel is computed by the DAL from truck, load type, tonnage and mileage, and returned
            // as a single value in data.
            decimal fuel = ValreRelPcDAL.GetTruckFuel(truckNo, loadType, ton, mil);

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                data = fuel
            });

            return new ContentResult { Content = jsonstr };
        }

        #endregion

        #region 箱子信息
        public ContentResult GetContainerNoList(string pcbillNo, string bsBillNo)
        {
            // Containers are looked up by both the dispatch bill number and the bill number, and
            // passed as given.
            List<ValreRelBsHeadRefMsContainers> List = ValreRelPcDAL.GetContainerNoList(pcbillNo,bsBillNo);

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = List.Count,
                rows = List.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }
        #endregion

        #region 封号信息
        public ContentResult GetSealNoList(string bsBillNo)
        {
            // Seal numbers are listed for one bill and returned in the same list shape as the
            // other lookups.
            List<ValreRelBsHeadRefMsSeals> List = ValreRelPcDAL.GetSealNoList(bsBillNo);

            string jsonstr = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = List.Count,
                rows = List.ToList()
            });

            return new ContentResult { Content = jsonstr };
        }
        #endregion

    }
}
