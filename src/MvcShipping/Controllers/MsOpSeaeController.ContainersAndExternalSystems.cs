/*
 * Serves the JSON endpoints of the sea-export operation controller for container totals and lists,
 * yard and external-system lookups, logistics status, and creating orders from shipping-company
 * data. The statistics and list endpoints build SQL text and, in most cases, append the caller's
 * data-range filter from MsOpSeaeDAL.GetRangDAStr, which is built from the session USERID,
 * SHOWNAME and COMPANYID. That SQL goes as the single @sSQL parameter to the stored procedure
 * sMsExesqlQry through PubSysDAL, and RptHelper turns the "Result_Set" table into JSON. The lookup
 * endpoints forward to MsOpSeaeDAL and wrap its DBResult in a success/msg/sort/blData object.
 * SaveBG and SubCompSave merge three JSON fragments into one MsOpSeae and save a new record
 * through ModelObjectDB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.DAL;
using System.Data.OleDb;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.DAL.MsOpApplyDAL;
using CalbeRo.MvcShipping.Models.MsOpApply;
using CalbeRo.MvcShipping.Models.MsCompanys;
using CalbeRo.MvcShipping.DAL.MsCompanysDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using ICSharpCode.SharpZipLib.Zip;
using CalbeRo.MvcShipping.Models.MsChFee;
using CalbeRo.MvcShipping.DAL.MsChFeeDAL;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public partial class MsOpSeaeController : Controller
    {
        /*箱量统计*/
        public ContentResult GetCtnSum(string condition)
        {
            // The client condition is passed through SqlCondition.Checked before the range filter
            // is appended, so the range text from GetRangDAStr does not go through that check.
            condition = SqlCondition.Checked(condition);
            string rdatastr = MsOpSeaeDAL.GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            // The range filter is joined to the client condition with AND; when the client sent no
            // condition, the range filter alone becomes the WHERE text, and when both are empty
            // the query is unfiltered.
            if (!string.IsNullOrEmpty(rdatastr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rdatastr;
                }
                else
                {
                    condition = rdatastr;
                }
            }
            if (!string.IsNullOrEmpty(condition))
            {
                // The whole query below is built as the T-SQL string @sql and run by exec, so
                // every single quote in the filter is doubled. For example, B.OP='A' becomes
                // B.OP=''A'' inside the literal and reads as B.OP='A' again when exec runs. The
                // doubling comes after the range filter is merged, so the range text is escaped
                // too.
                condition = condition.Replace("'", "''");
            }
            StringBuilder str = new StringBuilder();
            // This builds a dynamic pivot with one column per row of code_ctn, named C plus the
            // code, that sums CTNNUM where CTNALL equals that code. Codes 20GP and 40HQ give
            // columns C20GP and C40HQ, and a type with no matching containers sums to 0.
            str.Append(" declare @sql NVARCHAR(max) ");
            str.Append(" set @sql='select S.NOBILL,S.PKGS,S.KGS,S.CBM' ");
            str.Append(" select @sql=@sql+',sum(case C.CTNALL when '''+t.CTN+''' then C.CTNNUM else 0 end) as C'+t.CTN ");
            str.Append(" from (select CTN from code_ctn ) as t");
            str.Append("  set @sql=@sql+',sum(C.TEU) TEU from op_ctn C left join op_seae B on (B.bsno=C.bsno) ");
            // Subquery S computes the bill count and the KGS, PKGS and CBM totals over op_seae
            // once, under the same filter. It is joined ON (1=1), so every container row carries
            // the same totals, and the GROUP BY on those totals collapses the result to one row. A
            // bill with three containers adds its KGS once, not three times.
            str.Append("  left join (SELECT COUNT(BSNO) AS NOBILL,SUM(KGS) KGS,SUM(PKGS) PKGS,SUM(CBM) CBM from op_seae B ");
            if (!string.IsNullOrEmpty(condition))
            {
                // The same condition text is used inside S and in the outer query; both scopes
                // alias op_seae as B, so B.-qualified columns resolve in each, while C.-qualified
                // columns exist only in the outer query.
                str.Append(" Where " + condition);
            }
            str.Append("  ) S ON (1=1) ");
            if (!string.IsNullOrEmpty(condition))
            {
                str.Append(" Where " + condition);
            }
            str.Append(" GROUP BY S.NOBILL,S.KGS,S.PKGS,S.CBM ' ");
            str.Append(" exec(@sql) ");
            List<CustomDbParamter> paramters = new List<CustomDbParamter>();
            CustomDbParamter paramter = new CustomDbParamter();
            paramter.ParameterName = "@sSQL";
            paramter.DbType = DbType.String;
            paramter.Direction = ParameterDirection.Input;
            paramter.Value = str.ToString();
            paramters.Add(paramter);
            DBDataSetResult dataset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramters, "Result_Set");
            // Start 0 and limit 1 match the single summary row the pivot query yields.
            string listJsonResult = RptHelper.GetRptJsonResult(0, 1, dataset, "Result_Set", true, null);
            return new ContentResult { Content = listJsonResult };
        }
        /*箱量统计*/

        /*销售箱量统计*/
        public ContentResult GetSaleCtnSum(string condition)
        {
            // This runs the same pivot query as GetCtnSum, but without the session data-range
            // filter; only the client condition narrows it.
            condition = SqlCondition.Checked(condition);
            if (!string.IsNullOrEmpty(condition))
            {
                condition = condition.Replace("'", "''");
            }
            StringBuilder str = new StringBuilder();
            str.Append(" declare @sql NVARCHAR(max) ");
            str.Append(" set @sql='select S.NOBILL,S.PKGS,S.KGS,S.CBM' ");
            str.Append(" select @sql=@sql+',sum(case C.CTNALL when '''+t.CTN+''' then C.CTNNUM else 0 end) as C'+t.CTN ");
            str.Append(" from (select CTN from code_ctn ) as t");
            str.Append("  set @sql=@sql+',sum(C.TEU) TEU from op_ctn C left join op_seae B on (B.bsno=C.bsno) ");
            str.Append("  left join (SELECT COUNT(BSNO) AS NOBILL,SUM(KGS) KGS,SUM(PKGS) PKGS,SUM(CBM) CBM from op_seae B ");
            if (!string.IsNullOrEmpty(condition))
            {
                str.Append(" Where " + condition);
            }
            str.Append("  ) S ON (1=1) ");
            if (!string.IsNullOrEmpty(condition))
            {
                str.Append(" Where " + condition);
            }
            str.Append(" GROUP BY S.NOBILL,S.KGS,S.PKGS,S.CBM ' ");
            str.Append(" exec(@sql) ");
            List<CustomDbParamter> paramters = new List<CustomDbParamter>();
            CustomDbParamter paramter = new CustomDbParamter();
            paramter.ParameterName = "@sSQL";
            paramter.DbType = DbType.String;
            paramter.Direction = ParameterDirection.Input;
            paramter.Value = str.ToString();
            paramters.Add(paramter);
            DBDataSetResult dataset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramters, "Result_Set");
            string listJsonResult = RptHelper.GetRptJsonResult(0, 1, dataset, "Result_Set", true, null);
            return new ContentResult { Content = listJsonResult };
        }
        /*销售箱量统计*/

        /*获取柜子信息*/
        public ContentResult GetCtnList(string condition)
        {
            condition = SqlCondition.Checked(condition);
            string rdatastr = MsOpSeaeDAL.GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rdatastr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rdatastr;
                }
                else
                {
                    condition = rdatastr;
                }
            }
            // This returns the distinct container type codes (CTNALL) among containers matching
            // the filter. The SQL is run directly rather than through exec, so the condition is
            // not quote-doubled here.
            StringBuilder str = new StringBuilder();
            str.Append(" SELECT DISTINCT C.CTNALL from op_ctn C left join op_seae B on (B.bsno=C.bsno) ");
            if (!string.IsNullOrEmpty(condition))
            {
                str.Append(" Where " + condition);
            }
            List<CustomDbParamter> paramters = new List<CustomDbParamter>();
            CustomDbParamter paramter = new CustomDbParamter();
            paramter.ParameterName = "@sSQL";
            paramter.DbType = DbType.String;
            paramter.Direction = ParameterDirection.Input;
            paramter.Value = str.ToString();
            paramters.Add(paramter);
            DBDataSetResult dataset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramters, "Result_Set");
            // Start 0 and limit 20 fill the argument slots that GetOpCtnList fills with the grid's
            // paging values.
            string listJsonResult = RptHelper.GetRptJsonResult(0, 20, dataset, "Result_Set", true, null);
            return new ContentResult { Content = listJsonResult };
        }
        /*获取柜子信息*/


        /*opCtn信息*/
        public ContentResult GetOpCtnList(int start, int limit, string condition, string sort)
        {
            condition = SqlCondition.Checked(condition);
            string rdatastr = MsOpSeaeDAL.GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rdatastr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rdatastr;
                }
                else
                {
                    condition = rdatastr;
                }
            }

            StringBuilder str = new StringBuilder();
            // STATUS is the constant 'F' on every row; all other columns come from the container
            // (C) and its bill (B).
            str.Append(" SELECT C.CTN_ID,C.BSNO,C.CTNCODE,C.CTNALL,C.CNTRNO,C.SEALNO,C.PKGS,C.KGS,C.CBM,'F' AS STATUS,B.BSDATE,B.MBLNO,B.VESSEL,B.VOYNO,B.ETD,B.ETA,B.PORTLOADID,");
            str.Append(" B.PORTLOAD,B.PORTDISCHARGEID,B.PORTDISCHARGE,B.PLACERECEIPT,B.PLACEDELIVERYID,B.PLACEDELIVERY,B.DESTINATIONID,B.DESTINATION,B.SERVICE,B.CARGOID");
            // The filter on B.MBLNO also drops containers with no matching op_seae row, because a
            // NULL MBLNO from the LEFT JOIN does not satisfy <> ''. Only containers of bills with
            // a non-empty MBLNO are listed.
            str.Append(" from OP_CTN C LEFT JOIN OP_SEAE B ON (B.BSNO=C.BSNO) Where B.MBLNO<>'' ");
            if (!string.IsNullOrEmpty(condition))
            {
                // WHERE is already present, so the merged condition is appended with AND.
                str.Append("  AND " + condition);
            }
            // The grid's sort is turned into ORDER BY text by DatasetSort; when it gives nothing,
            // the newest business date comes first.
            string strsortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strsortstring))
            {
                str.Append(" order by " + strsortstring);
            }
            else
            {
                str.Append(" order by B.BSDATE desc");
            }

            List<CustomDbParamter> paramters = new List<CustomDbParamter>();
            CustomDbParamter paramter = new CustomDbParamter();
            paramter.ParameterName = "@sSQL";
            paramter.DbType = DbType.String;
            paramter.Direction = ParameterDirection.Input;
            paramter.Value = str.ToString();
            paramters.Add(paramter);
            DBDataSetResult dataset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramters, "Result_Set");
            string listJsonResult = RptHelper.GetRptJsonResult(start, limit, dataset, "Result_Set", true, null);
            return new ContentResult { Content = listJsonResult };
        }
        /*opCtn信息*/
        #region  集箱地交接
        /*GetyardctnList*/
        public ContentResult GetyardctnList(string bsno, string mblno, string yard, bool isweb = false)
        {
            DBResult rlist = new DBResult();

            // The yard container list is scoped by the session company; isweb is forwarded
            // unchanged to the DAL.
            rlist = MsOpSeaeDAL.GetYARDCTNList(bsno, mblno, yard, Convert.ToString(Session["COMPANYID"]), isweb);

            // Every lookup in this region answers with the same shape: success, msg, a fixed sort
            // of 10, and the DAL data under blData.
            string result = JsonConvert.Serialize(new { success = rlist.Success, msg = rlist.Message, sort = 10, blData = rlist.Data });
            return new ContentResult { Content = result };
        }
        /*GetyardctnList*/
        /*GetyardidctnList*/
        public ContentResult GetyardidctnList(string bsno, string mblno, string yardid)
        {
            DBResult rlist = new DBResult();
            // Unlike GetyardctnList, this passes no company, and its final flag is always false.
            rlist = MsOpSeaeDAL.GetYARDDataList(bsno, mblno, yardid, false);
            string result = JsonConvert.Serialize(new { success = rlist.Success, msg = rlist.Message, sort = 10, blData = rlist.Data });
            return new ContentResult { Content = result };
        }
        /*GetyardidctnList*/
        /*GetQQCTBILL*/
        public ContentResult GetQQCTBILL(string mblno, string bsno)
        {
            DBResult rlist = new DBResult();
            rlist = MsOpSeaeDAL.GetQQCTBILL(mblno, bsno);
            string result = JsonConvert.Serialize(new { success = rlist.Success, msg = rlist.Message, sort = 10, blData = rlist.Data });
            return new ContentResult { Content = result };
        }
        /*GetQQCTBILL*/
        /*GetQQCTUBILL*/
        public ContentResult GetQQCTUBILL(string mblno, string bsno)
        {
            DBResult rlist = new DBResult();
            rlist = MsOpSeaeDAL.GetQQCTUBILL(mblno, bsno);
            string result = JsonConvert.Serialize(new { success = rlist.Success, msg = rlist.Message, sort = 10, blData = rlist.Data });
            return new ContentResult { Content = result };
        }
        /*GetQQCTUBILL*/
        /*GetQQCTQQCTUBILL*/
        public ContentResult GetQQCTQQCTUBILL(string mblno, string bsno)
        {
            DBResult rlist = new DBResult();
            rlist = MsOpSeaeDAL.GetQQCTQQCTUBILL(mblno, bsno);
            string result = JsonConvert.Serialize(new { success = rlist.Success, msg = rlist.Message, sort = 10, blData = rlist.Data });
            return new ContentResult { Content = result };
        }
        /*GetQQCTQQCTUBILL*/
        /*GetQDVESSEL*/
        public ContentResult GetQDVESSEL(string vessel, string voyno)
        {
            DBResult rlist = new DBResult();
            rlist = MsOpSeaeDAL.GetQDVESSEL(vessel, voyno);
            string result = JsonConvert.Serialize(new { success = rlist.Success, msg = rlist.Message, sort = 10, blData = rlist.Data });
            return new ContentResult { Content = result };
        }
        /*GetQDVESSEL*/
        #endregion
        #region 56物流状态接口
        /*物流状态列表*/
        public ContentResult Get56CDCSTATUSList(string mblno, string bsno)
        {
            DBResult rlist = new DBResult();
            // MapPath resolves this relative path against the current request URL and gives the
            // DAL a physical folder for the status images.
            string imgpath = Server.MapPath("../../EDIFiles/tmpimg");
            rlist = MsOpSeaeDAL.Get56CDCSTATUSList(mblno, bsno, imgpath);
            string result = JsonConvert.Serialize(new { success = rlist.Success, msg = rlist.Message, sort = 10, blData = rlist.Data });
            return new ContentResult { Content = result };
        }
        /*物流状态列表*/
        /*刷新物流状态*/
        public ContentResult Refresh56CDCSTATUSList(string data)
        {
            List<MsOpSeae> list = JsonConvert.Deserialize<List<MsOpSeae>>(data);
            DBResult result = new DBResult();
            if (list != null)
            {
                // When data deserializes to null, the default DBResult is returned without calling
                // the DAL.
                result = MsOpSeaeDAL.RefreshManifestStatus(list);
            }
            JsonResponse res = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /*刷新物流状态*/
        #endregion
        #region EF物流状态
        /*物流状态列表*/
        public ContentResult GetEFSTATUS(string mblnohead, string mblother)
        {
            DBResult rlist = new DBResult();
            // The master bill number arrives as two separate parts, mblnohead and mblother, and
            // both are forwarded.
            rlist = MsOpSeaeDAL.GetEFSTATUS(mblnohead, mblother);
            string result = JsonConvert.Serialize(new { success = rlist.Success, msg = rlist.Message, sort = 10, blData = rlist.Data });
            return new ContentResult { Content = result };
        }
        /*物流状态列表*/
        #endregion
        #region 广州船公司接口
        public ContentResult SaveBG(string data, string data2, string data3)
        {
            string rptInfo = "";
            // The three JSON objects are merged by string editing. The first object's closing
            // brace and the second object's braces become commas, and the third object's opening
            // brace is dropped, so {"A":1} + {"B":2} + {"C":3} becomes {"A":1,"B":2,"C":3}. Braces
            // inside nested objects or string values are replaced as well, so each fragment has to
            // be a flat object with no braces in its values.
            MsOpSeae opSeae = JsonConvert.Deserialize<MsOpSeae>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            MsOpApply entity = new MsOpApply();
            // When the "委托编号" rule with "4" is enabled, CUSTNO comes from the code rule. The rule
            // is given this new entity's BSDATE and ACCDATE as they stand at this point, because
            // BSDATE is only set to DateTime.Now further down.
            bool isauto = MsBaseInfoDAL.GetRuleUse("委托编号", "4");
            if (isauto)
            {
                entity.CUSTNO = MsOpApplyDAL.getCodeRule("委托编号", "CUSTNO", entity.BSDATE.ToString().Trim(), entity.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            }
            // An empty or null CORPID falls back to the session company.
            if (entity.CORPID == "" || entity.CORPID == null)
            {
                entity.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            // MASTERNO ties the new apply record to the incoming sea-export record's BSNO; the
            // remaining fields are copied one by one from the merged object.
            entity.MASTERNO = opSeae.BSNO;
            entity.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            entity.BSDATE = DateTime.Now;
            entity.DbOperationType = DbOperationType.Add;
            entity.CUSTOMERNAME = opSeae.CUSTOMERNAME;
            entity.MBLNO = opSeae.MBLNO;
            entity.VESSEL = opSeae.VESSEL;
            entity.VOYNO = opSeae.VOYNO;
            entity.BSSOURCE = opSeae.BSSOURCE;
            entity.BSSOURCEDETAIL = opSeae.BSSOURCEDETAIL;
            entity.ETD = opSeae.ETD;
            entity.ETA = opSeae.ETA;
            entity.PKGS = opSeae.PKGS;
            entity.KGS = opSeae.KGS;
            entity.CBM = opSeae.CBM;
            entity.PORTLOAD = opSeae.PORTLOAD;
            entity.PORTDISCHARGE = opSeae.PORTDISCHARGE;
            entity.SALE = opSeae.SALE;
            entity.SALEDEPT = opSeae.SALEDEPT;
            entity.BSTYPE = "1";
            entity.CUSTOMNO = opSeae.CUSTOMNO;
            entity.CUSTOMDATE = opSeae.CUSTOMDATE;
            entity.INSPECTIONNO = opSeae.INSPECTIONNO;
            entity.INSPECTIONDATE = opSeae.INSPECTIONDATE;
            entity.ENTERP = opSeae.ENTERP;
            entity.ENTERPID = opSeae.ENTERPID;
            ModelObjectDB DB = new ModelObjectDB();
            DBResult ret = DB.Save(entity);
            // The DAL's own message is replaced with a fixed success or error text, so the caller
            // does not see the underlying failure message.
            if (ret.Success)
            {
                ret.Success = true;
                ret.Message = "生成成功";

            }
            else
            {
                ret.Success = false;
                ret.Message = "生成过程发生错误";
            }

            JsonResponse res = new JsonResponse { Success = ret.Success, Message = ret.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        #endregion

        #region  天津船公司接口
        /*船公司委托保存*/
        public ContentResult SubCompSave(string opstatus, string data, string data2, string data3, string body, string comp, string op,
            string custservice)
        {
            string rptInfo = "";
            DBResult result = new DBResult();
            // The shipping-company record is read by GID, with quotes in comp doubled. Its DBNAME
            // picks the database used for the bill number, the save, the details and the fee save
            // below.
            MsCompanysEntity entity = MsCompanysDAL.GetNoPicData("GID='" + (comp ?? "").Replace("'", "''") + "'");
            MsOpSeae opSeae = JsonConvert.Deserialize<MsOpSeae>(data.Replace("}", ",") + data2.Replace("{", "").Replace("}", ",") + data3.Replace("{", ""));
            List<MsOpSeaeDetail> list = JsonConvert.Deserialize<List<MsOpSeaeDetail>>(body);
            // The incoming BSNO is kept so the source bill's fees can be read after BSNO is
            // replaced.
            string bsno = opSeae.BSNO;
            bool result_t = true;
            string str_no = "";
            string str_b = "";

            // The new record gets a fresh key of "topseae" plus a GUID. The same value is copied
            // into MASTERNO further down, so the record is its own master, and the value is used
            // for the detail and fee saves.
            string orderNo = "topseae" + Guid.NewGuid().ToString();
            opSeae.BSNO = orderNo;

            SysBillNoSet noset;
            // The bill number is taken from the "海运出口" numbering setting of the target database
            // before saving. If the save fails, DeleteBsNo releases it again.
            noset = MsSysBillNoSetDAL.GetData("OPLBNAME='海运出口'", Convert.ToString(Session["COMPANYID"]), entity.DBNAME);
            str_b = MsSysBillNoSetDAL.GetBillNo(noset, opSeae.ETD.ToString().Trim(), opSeae.ACCDATE.ToString().Trim(), entity.DBNAME);

            opSeae.CUSTNO = str_b;
            if (opSeae.CORPID == "" || opSeae.CORPID == null)
            {
                opSeae.CORPID = entity.GID;
            }
            opSeae.INPUTBY = op;
            opSeae.BSDATE = DateTime.Now;
            opSeae.BSSTATUS = false;
            opSeae.FEESTATUS = false;
            opSeae.DbOperationType = DbOperationType.Add;
            opSeae.OP = op;
            opSeae.CUSTSERVICE = custservice;
            opSeae.MASTERNO = opSeae.BSNO;
            // Empty date strings are turned into null so that they are stored as no date rather
            // than as empty text.
            if (opSeae.ETA == "")
                opSeae.ETA = null;
            if (opSeae.ETD == "")
                opSeae.ETD = null;
            if (opSeae.STLDATE == "")
                opSeae.STLDATE = null;
            // ISSUEDATE is also cleared when it is before 2010-01-01. Convert.ToDateTime on null
            // returns DateTime.MinValue, so a null value stays null, while non-date text throws.
            if (opSeae.ISSUEDATE == "" || Convert.ToDateTime(opSeae.ISSUEDATE) < Convert.ToDateTime("2010-01-01"))
                opSeae.ISSUEDATE = null;
            if (opSeae.CLOSINGDATE == "")
                opSeae.CLOSINGDATE = null;
            if (opSeae.CLOSEDOCDATE == "")
                opSeae.CLOSEDOCDATE = null;
            if (opSeae.INSPECTIONDATE == "")
                opSeae.INSPECTIONDATE = null;
            if (opSeae.CUSTOMDATE == "")
                opSeae.CUSTOMDATE = null;
            if (opSeae.CLEARCUSTOMDATE == "")
                opSeae.CLEARCUSTOMDATE = null;
            // The port and place fields are passed through DelPortCn before saving.
            opSeae.PORTLOAD = MsBaseInfoDAL.DelPortCn(opSeae.PORTLOAD);
            opSeae.PORTDISCHARGE = MsBaseInfoDAL.DelPortCn(opSeae.PORTDISCHARGE);
            opSeae.PLACERECEIPT = MsBaseInfoDAL.DelPortCn(opSeae.PLACERECEIPT);
            opSeae.PORTDISCHARGE = MsBaseInfoDAL.DelPortCn(opSeae.PORTDISCHARGE);
            opSeae.DESTINATION = MsBaseInfoDAL.DelPortCn(opSeae.DESTINATION);
            // For the two LCL bill types, CNTRTOTAL is built as packages+kind/weight/volume. For
            // example, PKGS 10, KINDPKGS CTNS, KGS 500 and CBM 2.5 give "10CTNS/500KGS/2.5CBM".
            if (opSeae.BLTYPE == "拼箱分票" || opSeae.BLTYPE == "拼箱单票")
                opSeae.CNTRTOTAL = opSeae.PKGS.ToString() + opSeae.KINDPKGS + "/" + opSeae.KGS.ToString() + "KGS/" + opSeae.CBM.ToString() + "CBM";

            if (result_t)
            {
                ModelObjectDB DB = new ModelObjectDB();
                result = DB.Save(opSeae, entity.DBNAME);
                if (result.Success)
                {
                    // The fourth argument of SaveDetail is false for the two LCL bill types and
                    // true for every other type.
                    if (opSeae.BLTYPE == "拼箱分票" || opSeae.BLTYPE == "拼箱单票")
                        result = MsOpSeaeDAL.SaveDetail(orderNo, list, Convert.ToString(Session["USERID"]), false, entity.DBNAME);
                    else
                        result = MsOpSeaeDAL.SaveDetail(orderNo, list, Convert.ToString(Session["USERID"]), true, entity.DBNAME);

                    // Fees are read by the source BSNO without a database name. Each fee's BsNo is
                    // set to "*", and the list is then saved under the new orderNo in the
                    // company's database.
                    List<MsChFee> fee = MsChFeeDAL.GetAllDataList("BSNO='" + (bsno ?? "").Replace("'", "''") + "'");
                    if (fee != null)
                    {
                        for (int i = 0; i < fee.Count; i++)
                        {
                            fee[i].BsNo = "*";
                        }
                        MsChFeeDAL.SaveFee(fee, orderNo, Convert.ToString(Session["USERID"]), entity.DBNAME);
                    }
                }
                else
                {
                    MsSysBillNoSetDAL.DeleteBsNo(str_b, entity.DBNAME);
                }
                // The response reflects the main save or, when that succeeded, the SaveDetail
                // result; the fee save's outcome is not part of it.
                JsonResponse res = new JsonResponse { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(res) };
            }
            else
            {
                JsonResponse res = new JsonResponse { Success = false, Message = str_no + "重复,不允许保存！" };
                return new ContentResult { Content = JsonConvert.Serialize(res) };
            }
        }
        /*船公司委托保存*/
        #endregion
    }
}
