/*
 * Serves the truck dispatch-bill pages: it lists bills limited to the user's visible range,
 * creates, edits and deletes bills, adds or removes fee rows in bulk, and saves or deletes the
 * related summary records. Listing builds SQL text: QryData adds the range clause from
 * GetRangDAStr and runs the text through a stored procedure, while GetDataList and GetData read
 * rows directly and map them in SetData. Each write action deserializes JSON into a model, sets
 * its operation type and UI status, and persists it through the repository or ModelObjectDB. It
 * then answers with a JsonResponse, which usually carries the row read back after saving.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using HcUtility.Core;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// 运单处理
    /// </summary>
    [JsonRequestBehavior]
    public class ValreRel_IxridexController : Controller
    {
        #region 加载页面
        //
        // GET: /TruckMng/ValreRel_Ixridex/

        public ActionResult Index()  {
            // Renders the list view with no model; the grid fetches its rows later through the
            // data actions below.
            return View();
        }
        public ActionResult Edit()
        {
            // Renders the edit view with no model; the form loads and saves through the JSON
            // actions in this controller.
            return View();
        }
        #endregion
        #region 查询数据
        /// <summary>
        /// Returns one page of bills as JSON, from the range-filtered condition, a fixed column
        /// list with lookup subqueries for display names, the sort and start/limit; the caller
        /// passes condition and sort as SQL fragments.
        /// </summary>
        public ContentResult QryData(int start, int limit, string condition, string sort)
        {
            // 增加对查询条件处理
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            // An empty range string means the user's visible range code matched no branch in
            // GetRangDAStr, so the condition stays as given and no extra filter is added.
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // Joining with "and" narrows the caller's filter to the permitted rows, e.g.
                    // "A.TRUCKNO='T1'" plus "1=2" gives "A.TRUCKNO='T1' and 1=2", which returns no
                    // rows.
                    condition = condition + " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("A.BILLNO,A.GID,A.LRDATE,A.JzDate,A.USERCODE,A.USERNAME,A.ORGCODE,A.ORGNAME,A.TRUCKNO,A.MBLNO,");
            // Each *_REF column is a scalar subquery that looks up the display name for a stored
            // code; it must return at most one row per code or the query fails.
            strSql.Append("(SELECT TRUCKNO FROM TMSWLTRUCK WHERE TRUCKNO=A.TRUCKNO) AS TRUCKNO_REF,DRVNAME,");
            strSql.Append("(SELECT DRVNAME FROM TMSWLDRIVER WHERE DRVCODE=A.DRVNAME) AS DRVNAME_REF,A.MOBILE,dbo.trimdate(A.ExpDate) ExpDate,A.CONTAINERTYPE,");
            strSql.Append("(SELECT CtnName FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPE) AS CONTAINERTYPE_REF,A.CONTAINERQTY,A.VOYVEG, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEG) AS VOYVEG_REF,A.ETDATE,A.ENDPORTDATE,A.MBLNO,A.YARDCODE,");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODE) AS YARDCODE_REF,A.YARDNAME,A.RTNYARDCODE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODE) AS RTNYARDCODE_REF,A.RTNYARDNAME,A.BSTYPE,");
            // The enum type IDs in these subqueries select which enum list supplies the display
            // text for BSTYPE, BILLSTATUS and FEESTATUS; LANGID=0 fixes the language row used.
            strSql.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99025 AND ENUMVALUEID=A.BSTYPE) AS BSTYPE_REF,A.DSTAREA,A.DETINATION,A.FactoryAddr,A.LINKTEL,A.LINKMAN,A.RATEDMIL,A.RATEDFUEL ");
            strSql.Append(",A.FUELQTY,A.REALMIL,A.REALFUEL,A.NOLOADMIL,A.OVERLOADMIL,A.TON,A.AROUNDTON,A.LOADCOUNT,A.ArriveDate,A.DDCODE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKUSER WHERE USERCODE=A.DDCODE) AS DDCODE_REF,A.DDNAME,A.RETURNDATE,A.REFBILLNO,A.REMARK,A.ISDOUBLE,A.REFBILLNOSE,A.CONTAINERTYPESE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPESE) AS CONTAINERTYPESE_REF,A.CONTAINERQTYSE,A.MBLNOSE,A.VOYVEGSE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEGSE) AS VOYVEGSE_REF,A.ETDATESE,A.ENDPORTDATESE,A.YARDCODESE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODESE) AS YARDCODESE_REF,A.YARDNAMESE,A.DSTAREASE,A.FACTORYADDRSE,A.DETINATIONSE,A.LINKMANSE,A.LINKTELSE,A.RTNYARDCODESE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODESE) AS RTNYARDCODESE_REF,A.RTNYARDNAMESE,A.BILLSTATUS, ");
            strSql.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99026 AND ENUMVALUEID=A.BILLSTATUS) AS BILLSTATUS_REF,A.FEESTATUS, ");
            strSql.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99027 AND ENUMVALUEID=A.FEESTATUS) AS FEESTATUS_REF,A.GID,A.TOTALMIL,A.LOADPLACE,A.LOADFUEL,A.NOLOADFUEL ");
            strSql.Append(",A.ARRIVETIME,A.RETURNTIME,A.CUSTLIKEMANCODE,A.CUSTLIKEMANNAME,A.CUSTTEL,A.DRVCODE,A.REFBILLNO");
            // IsDoubleREF maps isdouble 1 to '是' and any other value, NULL included, to '否'.
            strSql.Append(",A.CustCode,A.CustName,A.DETINATION,A.CONTAINERNO,A.SEALNO,A.Ton,A.ActualWeight,case A.isdouble when 1 then '是' else '否' end IsDoubleREF  " );
            // TimeMark is returned as a bigint column.
            strSql.Append(" ,convert(bigint ,A.TimeMark) as TimeMark  ");///时间序

            strSql.Append("from tValreRelPcHead A ");
            // Only rows with PcBillType '0' are listed, so other bill types stored in this table
            // never appear here.
            strSql.Append(" where A.PcBillType='0' ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            // DatasetSort turns the grid's sort argument into an ORDER BY list; when it yields
            // nothing, rows are ordered by truck number and then newest entry date first.
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                strSql.Append(" order by A.TRUCKNO,A.LRDATE DESC");
            }
            // The whole statement is passed as the single @sSQL string parameter of sMsExesqlQry,
            // which runs it and returns the rows in the table named "Result_Set".
            List<CustomDbParamter> odbparamlist = new List<CustomDbParamter>();
            CustomDbParamter oDbParam = new CustomDbParamter();
            oDbParam.ParameterName = "@sSQL";
            oDbParam.DbType = DbType.String;
            oDbParam.Direction = ParameterDirection.Input;
            oDbParam.Value = strSql.ToString();
            odbparamlist.Add(oDbParam);
            DBDataSetResult dataresult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", odbparamlist, "Result_Set");

            // RptHelper cuts the "Result_Set" table to the page given by start and limit and
            // serializes it to the JSON the grid reads.
            string result = Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, dataresult, "Result_Set", true, null, "");
            ContentResult returncontent = new ContentResult();
            returncontent.Content = result;
            return returncontent;
        }

        /// <summary>
        /// Builds a WHERE fragment that limits rows by the user's visible range for the
        /// 'modTruckBs' authority entry. It returns "1=2" for no access, a user, department or org
        /// filter otherwise, or "" for an unrecognised range code.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string tempStr = "";
            StringBuilder strSql = new StringBuilder();//查询节点可见范围与可操作范围

            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckBs' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to "4", so a user with no matching authority row falls into the
            // no-access branch and sees nothing.
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader myDataReader = db.ExecuteReader(cmd))
            {
                while (myDataReader.Read())
                {
                    visiblerange = Convert.ToString(myDataReader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(myDataReader["OPERATERANGE"]); ;
                    // Only the first authority row is used; any further rows for the same user are
                    // ignored.
                    break;
                }
                myDataReader.Close();
            }
            if (visiblerange == "4")  //根据范围判断
            {//没有权限
                tempStr = "1=2";
            }
            else if (visiblerange == "3")
            {//个人帐户权限**********************
                // With tb "index" the personal range filters by the user's code; any other tb
                // filters by org code instead, compared against UPPER(A.OrgCode) without
                // upper-casing the input.
                if (tb == "index")
                {//我的收款单
                    tempStr = " A.UserCode='" + SqlText(usercode) + "'";
                }
                else
                {
                    tempStr = " UPPER(A.OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (visiblerange == "2")//部门权限
            {
                if (tb == "index")//我的收款单
                {
                    // The department range reads the user's company and department through
                    // RangeDA, then collects the code names of all users in that company and
                    // department.
                    RangeDA oda = new RangeDA();
                    string CORPID = ""; string DEPTNAME = "";
                    CORPID = oda.GetCORPID(userid);
                    DEPTNAME = oda.GetDEPTNAME(userid);

                    StringBuilder strSqlUser = new StringBuilder();
                    strSqlUser.Append(" select codename from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database db_user = DatabaseFactory.CreateDatabase();
                    DbCommand cmd_user = db_user.GetSqlStringCommand(strSqlUser.ToString());
                    db_user.AddInParameter(cmd_user, "@COMPANYID", DbType.String, CORPID ?? "");
                    db_user.AddInParameter(cmd_user, "@DEPTNAME", DbType.String, DEPTNAME ?? "");
                    using (IDataReader myDataReader_user = db_user.ExecuteReader(cmd_user))
                    {
                        tempStr = "";
                        // Builds one OR group of user codes, e.g. code names U1 and U2 give
                        // "(A.usercode='U1' or A.usercode='U2')".
                        while (myDataReader_user.Read())
                        {
                            if (tempStr == "")
                            {
                                tempStr = "(A.usercode='" + Convert.ToString(myDataReader_user["codename"]) + "'";
                            }
                            else
                            {
                                tempStr = tempStr + " or A.usercode='" + Convert.ToString(myDataReader_user["codename"]) + "'";
                            }
                        }
                        // With no matching users the group would be empty, so "1=2" is used to
                        // return no rows; otherwise the opening parenthesis is closed here.
                        tempStr = tempStr == "" ? "1=2" : tempStr + ")";
                        myDataReader_user.Close();
                    }
                }
                else
                {
                    tempStr = " UPPER(A.OrgCode)='" + SqlText(orgcode) + "'";
                }
            }
            else if (visiblerange == "1")//组织机构权限
            {
                // The org range ignores tb and always filters by the caller's org code.
                tempStr = " UPPER(A.OrgCode)='" + SqlText(orgcode) + "'";
            }
            return tempStr;
        }

        /// <summary>
        /// Prepares a value for a quoted SQL literal by doubling single quotes, e.g. a'b becomes
        /// a''b; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取json数据
        /// </summary>
        /// <param name="start">游标开始</param>
        /// <param name="limit">读取记录数</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Loads every matching row and pages in memory, e.g. start 20 and limit 10 return rows
            // 21 to 30, while the total reports the full count for the grid's pager.
            List<ValreRelPcHead> rslist = GetDataList(condition, sort);
            IEnumerable<ValreRelPcHead> rows = rslist.Skip(start).Take(limit);
            string result = JsonConvert.Serialize<ResultMessage<bool, string, int, List<ValreRelPcHead>>>(new ResultMessage<bool, string, int, List<ValreRelPcHead>>(true, "查询成功", rslist.Count, rows.ToList()));
            return new ContentResult { Content = result };
        }


        /// <summary>
        /// Reads bills from tmswlpchead, not the table QryData uses, with the condition and sort as
        /// raw SQL fragments; every '~' in the condition is removed before use.
        /// </summary>
        public static List<ValreRelPcHead> GetDataList(string condition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT BILLNO,GID,DdCode,DdName,CustCode,CustName,TRUCKNO,MBLNO,DrvCode,ArriveDate ");//base
            strSql.Append(" ,(SELECT DRVNAME FROM TMSWLDRIVER WHERE DRVCODE=A.DrvCode) AS DRVNAME ");
            strSql.Append(" ,FactoryAddr,ChangedFuel,OverLoadMil,NoLoadMil,RealMil,TotalMil,convert(bigint ,A.TimeMark) as TimeMark, ");//项目
            strSql.Append(" (SELECT CODEANDNAME FROM VMSTRUCKUSER WHERE USERCODE=A.DDCODE) AS DDCODE_REF,RealFuel,feestatus ");//项目
            // ZSLQF, KSLQF and LQF sum type-1 fee amounts for the bill by fee name, LQF covering
            // both names. A bill with no such fees gets NULL, which SetData turns into an empty
            // string.
            strSql.Append(" ,(select sum(amount) from ch_fee where bsno=A.BillNo and feename='路桥费(重驶)' and feetype=1 ) ZSLQF");//其他字段
            strSql.Append(" ,(select sum(amount) from ch_fee where bsno=A.BillNo and feename='路桥费(空驶)' and feetype=1 ) KSLQF");//其他字段
            strSql.Append(" ,(select sum(amount) from ch_fee where bsno=A.BillNo and (feename='路桥费(空驶)' or feename='路桥费(重驶)') and feetype=1 ) LQF");//其他字段
            strSql.Append(" from tmswlpchead A ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition.Replace("~", ""));
            }
            string strsort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsort))
            {
                strSql.Append(" order by " + strsort);
            }
            else
            {
                // Without a usable sort, rows come back in bill-number order.
                strSql.Append(" order by billno ");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public static ValreRelPcHead GetData(string condition)
        {
            // Uses no sort and returns the first row, or a new empty model rather than null when
            // nothing matches, so callers can always read fields from the result.
            string sort = "";
            List<ValreRelPcHead> rslist = GetDataList(condition, sort);
            if (rslist.Count > 0)
                return rslist[0];
            else
                return new ValreRelPcHead();
        }

        /// <summary>
        /// Runs the SQL text on the default database and maps each row to a ValreRelPcHead by
        /// column name. Every column read here must appear in the SELECT, or the reader throws.
        /// </summary>
        private static List<ValreRelPcHead> SetData(StringBuilder strSql)
        {
            List<ValreRelPcHead> rslist = new List<ValreRelPcHead>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader myDataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (myDataReader.Read())
                {
                    ValreRelPcHead obj = new ValreRelPcHead();
                    obj.BillNo = Convert.ToString(myDataReader["BILLNO"]);
                    obj.GId = Convert.ToString(myDataReader["GID"]);
                    obj.DdCode = Convert.ToString(myDataReader["DdCode"]);
                    obj.DdCode_Ref = Convert.ToString(myDataReader["DDCODE_REF"]);//部门在列中显示
                    obj.DdName = Convert.ToString(myDataReader["DdName"]);
                    obj.CustCode = Convert.ToString(myDataReader["CustCode"]);
                    obj.CustName = Convert.ToString(myDataReader["CustName"]);
                    obj.TruckNo = Convert.ToString(myDataReader["TRUCKNO"]);
                    obj.MblNo = Convert.ToString(myDataReader["MBLNO"]);
                    obj.DrvCode = Convert.ToString(myDataReader["DrvCode"]);
                    obj.DrvName = Convert.ToString(myDataReader["DrvName"]);
                    obj.ArriveDate = Convert.ToString(myDataReader["ArriveDate"]);
                    obj.FactoryAddr = Convert.ToString(myDataReader["FactoryAddr"]);
                    // Convert.ToDecimal throws on DBNull, so TimeMark and the mileage and fuel
                    // columns must not be NULL for any row returned.
                    obj.TimeMark = Convert.ToDecimal(myDataReader["TimeMark"]);
                    obj.ChangedFuel = Convert.ToDecimal(myDataReader["ChangedFuel"]);
                    obj.OverLoadMil = Convert.ToDecimal(myDataReader["OverLoadMil"]);
                    obj.NoLoadMil = Convert.ToDecimal(myDataReader["NoLoadMil"]);
                    obj.RealMil = Convert.ToDecimal(myDataReader["RealMil"]);
                    obj.TotalMil = Convert.ToDecimal(myDataReader["TotalMil"]);
                    obj.FEESTATUS = Convert.ToString(myDataReader["FeeStatus"]);
                    // The fee sums are kept as strings, so a missing sum becomes "" rather than
                    // failing like the decimal fields.
                    obj.ZSLQF = Convert.ToString(myDataReader["ZSLQF"]);
                    obj.KSLQF = Convert.ToString(myDataReader["KSLQF"]);
                    obj.LQF = Convert.ToString(myDataReader["LQF"]);
                    rslist.Add(obj);
                }
                myDataReader.Close();
            }
            return rslist;
        }
        #endregion
        #region 更新数据
        /// <summary>
        /// 新建派车单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult CreatePC(string data)
        {
            // Creates a new bill: the number comes from PubSysDAL.GetBillNo with code "0111", and
            // RefBillNo is set to the same value.
            ValreRelPcHead rModel = JsonConvert.Deserialize<ValreRelPcHead>(data);
            rModel.DbOperationType = DbOperationType.Add;
            rModel.ModelUIStatus = "I";
            rModel.BillNo = PubSysDAL.GetBillNo("0111");
            rModel.RefBillNo = rModel.BillNo;
            if (!string.IsNullOrEmpty(rModel.ArriveDate))
            {
                // Keeps only the first 10 characters, e.g. "yyyy-MM-dd HH:mm:ss" becomes
                // "yyyy-MM-dd"; any non-empty value shorter than 10 characters makes Substring
                // throw.
                rModel.ArriveDate = rModel.ArriveDate.Substring(0, 10);
            }
            ModelObjectRepository oda = new ModelObjectRepository();
            DBResult oDBResult = oda.Save(rModel);
            // The bill is read back by its number so the client gets the stored row; if the save
            // failed, GetData returns an empty model alongside the failure message.
            ValreRelPcHead responsemodel = GetData(" billno= '" + rModel.BillNo + "'");
            JsonResponse response = new JsonResponse { Success = oDBResult.Success, Message = oDBResult.Message, Data = responsemodel };
            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(response) };
        }
        /// <summary>
        /// 新建维修派车单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult CreateWXPC(string data)
        {
            // Same flow as CreatePC, except the generated number has every "WL" replaced by "WX"
            // before it is also used as RefBillNo.
            ValreRelPcHead rModel = JsonConvert.Deserialize<ValreRelPcHead>(data);
            rModel.DbOperationType = DbOperationType.Add;
            rModel.ModelUIStatus = "I";
            rModel.BillNo = PubSysDAL.GetBillNo("0111");
            rModel.BillNo = rModel.BillNo.Replace("WL", "WX");
            rModel.RefBillNo = rModel.BillNo;
            if (!string.IsNullOrEmpty(rModel.ArriveDate))
            {
                rModel.ArriveDate = rModel.ArriveDate.Substring(0, 10);
            }
            ModelObjectRepository oda = new ModelObjectRepository();
            DBResult oDBResult = oda.Save(rModel);
            ValreRelPcHead responsemodel = GetData(" billno= '" + rModel.BillNo + "'");
            JsonResponse response = new JsonResponse { Success = oDBResult.Success, Message = oDBResult.Message, Data = responsemodel };
            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(response) };
        }
        /// <summary>
        /// 删除派车单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeletePC(string data)
        {
            // Deletes through ModelObjectDB instead of the repository and returns no data, only
            // the success flag and message.
            ValreRelPcHead rModel = JsonConvert.Deserialize<ValreRelPcHead>(data);
            rModel.DbOperationType = DbOperationType.Delete;
            rModel.ModelUIStatus = "D";
            ModelObjectDB oda = new ModelObjectDB();
            DBResult oDBResult = oda.Delete(rModel);
            JsonResponse response = new JsonResponse { Success = oDBResult.Success, Message = oDBResult.Message, Data = null };
            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(response) };
        }

        /// <summary>
        /// 保存派车单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SavePC(string data)
        {
            // Saves an edited bill and reads it back by GID so the response holds the stored
            // values.
            ValreRelPcHead rModel = JsonConvert.Deserialize<ValreRelPcHead>(data);
            rModel.DbOperationType = DbOperationType.Edit;
            rModel.ModelUIStatus = "E";
            if (!string.IsNullOrEmpty(rModel.ArriveDate))
            {
                rModel.ArriveDate = rModel.ArriveDate.Substring(0, 10);
            }
            ModelObjectRepository oda = new ModelObjectRepository();
            DBResult oDBResult = oda.Save(rModel);
            JsonResponse response = new JsonResponse { Success = oDBResult.Success, Message = oDBResult.Message, Data = GetData(" gid= '" + SqlText(rModel.GId) + "'") };
            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(response) };
        }
        /// <summary>
        /// 批量派费用
        /// </summary>
        /// <param name="GIDList"></param>
        /// <param name="FeeName"></param>
        /// <param name="Amount"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public int SetFee(string GIDList, string FeeName, string Amount, string Type)
        {
            StringBuilder strSql = new StringBuilder();
            string OPERATER = Convert.ToString(Session["USERID"]);
            List<string> GIDL = JsonConvert.Deserialize<List<string>>(GIDList);
            int result = 0;
            decimal amountValue;
            // Parsing with the invariant culture and NumberStyles.Number accepts thousands
            // separators, e.g. "1,234.5" gives 1234.5, which is written back into the SQL as
            // "1234.5".
            if (!decimal.TryParse(Amount, NumberStyles.Number, CultureInfo.InvariantCulture, out amountValue))
            {
                return result;
            }
            string AmountSql = amountValue.ToString(CultureInfo.InvariantCulture);
            if (Type == "1")
            {
                //添加
                foreach (string BS in GIDL)
                {
                    string GID = BS;
                    // Type "1" inserts a fee only when no type-1 row with the same name, amount
                    // and bill already exists, so repeating the call does not add duplicates.
                    strSql.Append(" if ((select count(*) _count from ch_fee where FEETYPE=1 ");
                    strSql.Append(" and FEENAME='" + SqlText(FeeName) + "' and amount=" + AmountSql + " and bsno='" + SqlText(GID) + "')=0) ");
                    strSql.Append(" BEGIN ");
                    strSql.Append(" insert into ch_fee (gid,bsno,feetype,feename,unitprice,quantity,AMOUNT,customername,remark,enteroperator) ");
                    // Each inserted row has quantity 1 with unit price and amount both equal to
                    // the given amount, and the remark is the trimmed current date followed by
                    // '批量添加'.
                    strSql.Append(" VALUES(newid(),'" + SqlText(GID) + "',1,'" + SqlText(FeeName) + "'," + AmountSql + ",1," + AmountSql + ",'示例客户',dbo.trimdate(getdate())+'批量添加','" + SqlText(OPERATER) + "') ");
                    strSql.Append(" END ");
                    result += DoSQL(strSql);
                }

            }
            else if (Type == "0")
            {
                //删除
                foreach (string BS in GIDL)
                {
                    string GID = BS;
                    // Type "0" deletes rows matching name, amount and bill, whatever their fee
                    // type.
                    strSql.Append(" delete from ch_fee where FEENAME='" + SqlText(FeeName) + "' and amount=" + AmountSql + " and bsno='" + SqlText(GID) + "' ");
                    result += DoSQL(strSql);
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the SQL text on the default database and returns the affected-row count that
        /// ExecuteNonQuery reports.
        /// </summary>
        private static int DoSQL(StringBuilder strSql)
        {
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            result = db.ExecuteNonQuery(CommandType.Text, strSql.ToString());

            return result;
        }

        /// <summary>
        /// 保存收款单 
        /// </summary>
        /// <param name="ChFeeBody"></param>
        /// <param name="ChFeeDelBody"></param>
        /// <param name="ChFee_YFBody"></param>
        /// <param name="ChFee_YFDelBody"></param>
        /// <returns></returns>
        public ContentResult SaveCHFEE(string ChFeeBody, string ChFeeDelBody, string ChFee_YFBody, string ChFee_YFDelBody)
        {
            // The four JSON arrays are deserialized separately and passed to SaveComm in this
            // fixed order, so swapping arguments changes which list each group of rows goes into.
            List<MsChFee> rModels1 = JsonConvert.Deserialize<List<MsChFee>>(ChFeeBody);
            List<MsChFee> rModels2 = JsonConvert.Deserialize<List<MsChFee>>(ChFeeDelBody);
            List<MsChFee> rModels3 = JsonConvert.Deserialize<List<MsChFee>>(ChFee_YFBody);
            List<MsChFee> rModels4 = JsonConvert.Deserialize<List<MsChFee>>(ChFee_YFDelBody);
            ModelObjectRepository oda = new ModelObjectRepository();
            DBResult oDBResult = oda.SaveComm(ModelObjectConvert<MsChFee>.ToModelObjectList(rModels1), ModelObjectConvert<MsChFee>.ToModelObjectList(rModels2), ModelObjectConvert<MsChFee>.ToModelObjectList(rModels3), ModelObjectConvert<MsChFee>.ToModelObjectList(rModels4));
            JsonResponse response = new JsonResponse { Success = oDBResult.Success, Message = oDBResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(response) };
        }
        #endregion

        #region 移动汇总新建保存
        /// <summary>
        /// 删除移动汇总
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteYDHZ(string data)
        {
            // Deletes a summary record through ModelObjectDB and returns only the success flag and
            // message.
            ValreRelIxridex rModel = JsonConvert.Deserialize<ValreRelIxridex>(data);
            rModel.DbOperationType = DbOperationType.Delete;
            rModel.ModelUIStatus = "D";
            ModelObjectDB oda = new ModelObjectDB();
            DBResult oDBResult = oda.Delete(rModel);
            JsonResponse response = new JsonResponse { Success = oDBResult.Success, Message = oDBResult.Message, Data = null };
            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(response) };
        }

        /// <summary>
        /// 保存移动汇总
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SaveYDHZ(string data)
        {
            // Saves an edited summary record and fills the response Data with
            // ValreRel_IxridexMainController.GetData for the saved GID, using the alias M in the
            // condition.
            ValreRelIxridex rModel = JsonConvert.Deserialize<ValreRelIxridex>(data);
            rModel.DbOperationType = DbOperationType.Edit;
            rModel.ModelUIStatus = "E";
            ModelObjectRepository oda = new ModelObjectRepository();
            DBResult oDBResult = oda.Save(rModel);
            JsonResponse response = new JsonResponse { Success = oDBResult.Success, Message = oDBResult.Message, Data = ValreRel_IxridexMainController.GetData(" M.gid= '" + SqlText(rModel.GID) + "'") };
            return new ContentResult { Content = JsonConvert.Serialize<JsonResponse>(response) };
        }
        #endregion
    }
}
