/*
 * Handles deleting sea-export bills and their detail, container and manifest rows, bulk
 * shipping-order cancellation, split (house) bills, a COSCO Excel export, bulk modification, and
 * shipper and bill lookups. Whole-bill deletes first ask MsOpSeaeDAL.GetFeeCount and refuse bills
 * that have fees; after a successful delete they remove the bill's details and release its CUSTNO
 * through MsSysBillNoSetDAL.DeleteBsNo. The split-bill save gives each row a CUSTNO when it has
 * none, rebuilds CNTRTOTAL, and rejects the whole batch if any HBLNO is already used by another
 * bill, before handing it to SaveFenList. The list endpoints fetch the full result from the DAL
 * and page it in memory, and the Excel export fills the COSCO.xls template through Office Interop
 * and returns a relative link to the saved file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using HcUtility.Comm;
using HcUtility.Core;
using Microsoft.Office.Interop.Excel;
using System.Web.Script.Serialization;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsOpSeaeController : Controller
    {
        #region Index
        //
        // GET: /MsOpSeae/


        /// <summary>
        /// 表体删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteDetail(string data)
        {
            MsOpSeaeDetail modelObj = JsonConvert.Deserialize<MsOpSeaeDetail>(data);
            // The whole detail object goes to DeleteDetail2, and its DBResult is returned as it
            // is.
            DBResult dbResult = MsOpSeaeDAL.DeleteDetail2(modelObj);
            JsonResponse response = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        public ContentResult Delete(string data)
        {
            MsOpSeae modelObj = JsonConvert.Deserialize<MsOpSeae>(data);
            bool isorder=false;
            // A bill that has fees is refused outright and nothing is deleted.
            isorder = MsOpSeaeDAL.GetFeeCount(modelObj.BSNO);
            if(isorder)
            {
                JsonResponse responseorder = new JsonResponse() { Success = false, Message = "此票业务存在费用，请先删除费用才能删除此票业务！" };
                return new ContentResult() { Content = JsonConvert.Serialize(responseorder) };
            }
            else
            {
                string bsno = modelObj.BSNO;
                ModelObjectDB db = new ModelObjectDB();
                DBResult dbResult = db.Delete(modelObj);
                if (dbResult.Success == true)
                {
                    // Details are removed and the CUSTNO released only after the main record was
                    // deleted. Their results are not checked, and the empty database name is
                    // passed as it stands.
                    MsOpSeaeDAL.DeleteDetail(bsno);
                    MsSysBillNoSetDAL.DeleteBsNo(modelObj.CUSTNO, "");
                }
                JsonResponse response = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
                return new ContentResult() { Content = JsonConvert.Serialize(response) };
            }
        }

        public ContentResult DeleteList(string data)
        {
            List<MsOpSeae> modelObj_list = JsonConvert.Deserialize<List<MsOpSeae>>(data);
            string rd = "";
            string networksea = "";
            bool isorder = false;
            if (modelObj_list != null)
            {
                // Each bill is handled on its own. Bills with fees only have their CUSTNO added to
                // rd, "网上订舱" bills are skipped, and the rest are deleted together with their
                // details and bill number.
                foreach (MsOpSeae modelObj in modelObj_list)
                {
                    isorder = MsOpSeaeDAL.GetFeeCount(modelObj.BSNO);
                    if (isorder)
                    {
                        if (rd == "")
                            rd = modelObj.CUSTNO;
                        else
                            rd = rd + "," + modelObj.CUSTNO;
                    }
                    else
                    {
                        // networksea is reset for every fee-free bill, so only the last such bill
                        // in the list decides whether the "网上订舱" message is shown.
                        networksea = "";
                        if (modelObj.ORDERTYPE != "网上订舱")
                        {
                            string bsno = modelObj.BSNO;
                            ModelObjectDB db = new ModelObjectDB();
                            DBResult dbResult = db.Delete(modelObj);
                            if (dbResult.Success == true)
                            {
                                MsOpSeaeDAL.DeleteDetail(bsno);
                                MsSysBillNoSetDAL.DeleteBsNo(modelObj.CUSTNO, "");
                            }
                        }
                        else
                        {
                            networksea = "网上订舱不能删除";
                        }
                    }
                }
            }
            // rd collects the CUSTNOs of bills that have fees, for example "S1,S2", and the fee
            // text is appended to it; with no such bills, the success text is used.
            if (rd == "")
                rd = "删除成功！";
            else
                rd += "存在费用，请先删除费用才能删除此票业务！";

            // The "网上订舱" message replaces the whole text, including any list of bills with fees.
            if (networksea == "网上订舱不能删除")
            {
                rd = "网上订舱不能删除";
            }
            // Success is true on every path; only the message carries the outcome.
            JsonResponse _response = new JsonResponse() { Success = true, Message = rd };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }

        /// <summary>
        /// 删除货柜
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteOpCtnDetail(string data)
        {
            MsOpCtnDetail modelObj = JsonConvert.Deserialize<MsOpCtnDetail>(data);
            ModelObjectDB db = new ModelObjectDB();
            // The container row is deleted directly, with no fee check and no related cleanup.
            DBResult dbResult = db.Delete(modelObj);
            JsonResponse response = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除舱单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DeleteOpManifestDetail(string data)
        {
            List<MsOpSeaeManifest> modelObj_list = JsonConvert.Deserialize<List<MsOpSeaeManifest>>(data);
            if (modelObj_list != null)
            {
                foreach (MsOpSeaeManifest modelObj in modelObj_list)
                {
                    ModelObjectDB db = new ModelObjectDB();
                    // The result of each row's delete is not read; the response is the fixed
                    // success message in every case.
                    DBResult dbResult = db.Delete(modelObj);
                }
            }
            JsonResponse _response = new JsonResponse() { Success = true, Message = "删除成功！" };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }

        /// <summary>
        /// 批量退仓
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult CancelShippingOrderList(string data)
        {
            List<MsOpSeae> modelObj_list = JsonConvert.Deserialize<List<MsOpSeae>>(data);
            string rd = "";
            if (modelObj_list != null)
            {
                foreach (MsOpSeae modelObj in modelObj_list)
                {
                    string bsno = modelObj.BSNO;
                    // Each bill is passed to CancelShippingOrder by BSNO and the results are not
                    // read. rd is never filled, so the reply is always the fixed "退舱成功！" text.
                    MsOpSeaeDAL.CancelShippingOrder(bsno);
                }
            }
            if (rd == "")
                rd = "退舱成功！";
            JsonResponse _response = new JsonResponse() { Success = true, Message = rd };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }
        #endregion

        #region 分提单
        public ContentResult GetFenList(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching split bill and paging is done in memory. With start
            // 20 and limit 10, rows 21 to 30 are sent, while totalCount is the full count.
            List<MsOpSeae> list = MsOpSeaeDAL.GetFenList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var items = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = items.ToList<MsOpSeae>() });
            return new ContentResult()
            {
                Content = json
            };

        }

        public ContentResult SaveFen(string bsno, string fenbody)
        {
            List<MsOpSeae> list = JsonConvert.Deserialize<List<MsOpSeae>>(fenbody);
            List<MsOpSeae> savelist = new List<MsOpSeae>();
            bool isok = true;
            string rd = "";
            if (list != null)
            {
                foreach (var item in list)
                {
                    // Empty date strings become null, and ISSUEDATE before 2010-01-01 is cleared,
                    // as in SubCompSave.
                    if (item.ETA == "")
                        item.ETA = null;
                    if (item.ETD == "")
                        item.ETD = null;
                    if (item.STLDATE == "")
                        item.STLDATE = null;
                    if (item.ISSUEDATE == "" || Convert.ToDateTime(item.ISSUEDATE) < Convert.ToDateTime("2010-01-01"))
                        item.ISSUEDATE = null;
                    if (item.CLOSINGDATE == "")
                        item.CLOSINGDATE = null;
                    // Only rows whose CUSTNO is exactly the empty string get a new number; a null
                    // CUSTNO is left as it is.
                    if (item.CUSTNO == "")
                    {
                        //获取委托号
                        bool isbillno = false;
                        string custno = "";
                        Models.MsSysBillNoSet.SysBillNoSet billnomodel = MsSysBillNoSetDAL.GetData("OPLBNAME='海运出口'", Convert.ToString(Session["COMPANYID"]), "");
                        // A non-empty BILLTYPE in the "海运出口" numbering setting turns numbering on;
                        // otherwise the "委托编号" rule with "1" decides.
                        if (billnomodel.BILLTYPE != "")
                            isbillno = true;
                        else
                            isbillno = MsBaseInfoDAL.GetRuleUse("委托编号", "1");
                        if (isbillno == true)
                        {
                            Models.MsSysParamSet.SysParamSet custnomodel = MsSysParamSetDAL.GetData("PARAMNAME='FENCUSTNOE'");
                            // When parameter FENCUSTNOE is "1" and the row is a child bill
                            // (MASTERNO non-empty and different from BSNO), its number is derived
                            // from the master through GetFenCustNo. Otherwise a fresh number comes
                            // from the numbering setting or, without one, from the code rule.
                            if (custnomodel.PARAMVALUE == "1" && item.MASTERNO != "" && item.BSNO != item.MASTERNO)
                            {
                                item.CUSTNO = MsSysBillNoSetDAL.GetFenCustNo(item.MASTERNO, "op_seae");
                            }
                            else
                            {
                                if (billnomodel.BILLTYPE != "")
                                    custno = MsSysBillNoSetDAL.GetBillNo(billnomodel, (item.ETD ?? "").Trim(), item.ACCDATE.ToString().Trim(), "", "");
                                else
                                    custno = MsOpSeaeDAL.getCodeRule("委托编号", "CUSTNO", item.BSDATE.ToString().Trim(), item.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                                item.CUSTNO = custno;
                            }
                        }
                    }
                    //合并 件量+件量代码+文本栏标识+重量+重量单位+文本栏标识+尺码+尺码单位+文本栏标识 至包装栏CNTRTOTAL
                    item.CNTRTOTAL = item.PKGS.ToString() + item.KINDPKGS + "/" + item.KGS.ToString() + "KGS/" + item.CBM.ToString() + "CBM";
                    if (item.HBLNO != "" && item.HBLNO != null)
                    {
                        // An HBLNO already held by any other BSNO counts as a duplicate; quotes
                        // are doubled in both values before they go into the condition.
                        int rcount = MsOpSeaeDAL.GetRdCount("BSNO<>'" + (item.BSNO ?? "").Replace("'", "''") + "' AND HBLNO='" + item.HBLNO.Replace("'", "''") + "'");
                        if (rcount == 0)
                        {
                            savelist.Add(item);
                        }
                        else
                        {
                            isok = false;
                            // Duplicates are prepended, so H1 followed by H2 gives "H2,H1,".
                            rd = item.HBLNO + "," + rd;
                        }
                    }
                    else
                    {
                        savelist.Add(item);
                    }
                }
            }
            DBResult result = null;
            // A single duplicate rejects the whole batch and nothing is saved; only when all rows
            // pass does SaveFenList receive them.
            if (isok == false)
            {
                JsonResponse _response_session = new JsonResponse() { Success = false, Message = "分提单号:" + rd + "分提单号重复,请修改后重新保存！" };
                return new ContentResult() { Content = JsonConvert.Serialize(_response_session) };
            }
            // The filtered rows are saved under the master bsno with the session company.
            result = MsOpSeaeDAL.SaveFenList(bsno, savelist, Convert.ToString(Session["COMPANYID"]));
            JsonResponse _response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };

        }

        public ContentResult DeleteFen(string fenbody)
        {
            List<MsOpSeae> list = JsonConvert.Deserialize<List<MsOpSeae>>(fenbody);
            DBResult result = null;
            bool isfee = true;
            string rd = "";
            if (list != null)
            {
                foreach (var item in list)
                {
                    // Split bills that have fees are skipped and their HBLNOs collected; the
                    // others are deleted one by one, and result keeps the last delete's DBResult.
                    isfee = MsOpSeaeDAL.GetFeeCount(item.BSNO);
                    if (isfee)
                    {
                        rd = item.HBLNO + "," + rd;
                    }
                    else
                    {
                        result = MsOpSeaeDAL.DeleteFen(item.BSNO);
                    }
                }
            }
            // When any bill was skipped, the reply becomes Success true with the list of skipped
            // HBLNOs, replacing the last delete's message.
            if (rd != "")
            {
                if (result == null)
                    result = new DBResult();
                result.Success = true;
                result.Message = "分提单号:" + rd + "存在费用信息，无法直接删除！";
            }
            JsonResponse _response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }

        public ContentResult CancelFenAdd(string data)
        {
            List<MsOpSeae> list = JsonConvert.Deserialize<List<MsOpSeae>>(data);
            DBResult result = null;
            if (list != null)
            {
                foreach (var item in list)
                {
                    // Each row is cancelled by BSNO, and only the last row's result is returned.
                    result = MsOpSeaeDAL.CancelFenAdd(item.BSNO);
                }
            }
            JsonResponse _response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }
        public ContentResult AddFenAdd(string bsno, string data, string ctnid)
        {
            List<MsOpSeae> list = JsonConvert.Deserialize<List<MsOpSeae>>(data);
            // The new split rows are attached to master bsno for the container ctnid in one DAL
            // call.
            DBResult result = MsOpSeaeDAL.AddFenAdd(bsno, list, ctnid);
            JsonResponse _response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }

        public ContentResult GetFenCtnList(string condition)
        {
            // Unlike GetFenList, every matching container row is returned without paging.
            List<MsOpSeaeDetail> list = MsOpSeaeDAL.GetFenCtnList(SqlCondition.Checked(condition));
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = list.ToList<MsOpSeaeDetail>() });
            return new ContentResult()
            {
                Content = json
            };
        }
        public ContentResult SaveFenCtn(string bsno, string fenbody)
        {
            List<MsOpSeaeDetail> list = JsonConvert.Deserialize<List<MsOpSeaeDetail>>(fenbody);
            // All container rows of the split body are saved for bsno in one DAL call.
            DBResult result = MsOpSeaeDAL.SaveFenCtn(bsno, list);
            JsonResponse _response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }

        public ContentResult DeleteFenCtn(string data)
        {
            MsOpSeaeDetail modelObj = JsonConvert.Deserialize<MsOpSeaeDetail>(data);
            // Only the GID of the posted row is used to delete it.
            DBResult result = MsOpSeaeDAL.DeleteFenCtn(modelObj.GID);
            JsonResponse _response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }
        #endregion

        public ContentResult SaveCoscoExcel(string mbill, string fenbody)
        {
            // mbill is the master BSNO. Quotes are doubled once, and the value is used for both
            // the bill lookup and the split-container lookup by f.MASTERNO.
            string safembill = (mbill ?? "").Replace("'", "''");
            MsOpSeae seaemodel = MsOpSeaeDAL.GetData("BSNO='" + safembill + "'");
            List<MsOpSeaeFenCtn> ctnlist = MsOpSeaeDAL.GetSeaeFenCtnList(" f.MASTERNO='" + safembill + "'");
            // The workbook is produced by automating an Excel application on the server through
            // Office Interop.
            Application excel = new Application();
            DBResult res = new DBResult();
            if (null == excel)
            {
                res.Success = true;
                res.Message = "无法创建Excel对象,可能您的服务器计算机未安装Excel!！";
            }
            else
            {
                Workbook ws = null;
                try
                {
                // The output goes to the ExcelExp folder, created if it is missing; the COSCO.xls
                // template is read from the folder two levels above the request path.
                string excelpath = Server.MapPath("../../ExcelExp");
                string exceltemplatepath = Server.MapPath("../../");
                if (!System.IO.Directory.Exists(excelpath))
                {
                    System.IO.Directory.CreateDirectory(excelpath);
                }
                // The file name is the bill's MBLNO followed by a yyyyMMddHHmmssfff timestamp and
                // .xls, so exports of the same bill get distinct names.
                string fileName = excelpath + "\\" + seaemodel.MBLNO + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xls";
                string oldexcel = exceltemplatepath + "COSCO.xls";
                ws = excel.Workbooks.Open(oldexcel);
                Worksheet n_ws = ws.Sheets[1] as Worksheet;

                string shipper = seaemodel.SHIPPER;
                // Line feeds become backslashes and carriage returns become spaces before
                // splitting, so "A\r\nB" becomes ["A ", "B"]. A backslash already in the text also
                // starts a new part.
                shipper = shipper.Replace("\n", "\\");
                shipper = shipper.Replace("\r", " ");
                string[] shipperstr = shipper.Split('\\');
                string consignee = seaemodel.CONSIGNEE;
                consignee = consignee.Replace("\n", "\\");
                consignee = consignee.Replace("\r", " ");
                string[] consigneestr = consignee.Split('\\');
                string notifyparty = seaemodel.NOTIFYPARTY;
                notifyparty = notifyparty.Replace("\n", "\\");
                notifyparty = notifyparty.Replace("\r", " ");
                string[] notifypartystr = notifyparty.Split('\\');

                // Row 4 holds the header. Column 1 is MBLNO, and the pairs 2-3, 4-5 and 6-7 hold
                // the first line and the next two lines (joined by a space) of shipper, consignee
                // and notify party; any lines after the third are dropped.
                n_ws.Cells[4, 1] = seaemodel.MBLNO;
                if (shipperstr.Length >= 1)
                {
                    n_ws.Cells[4, 2] = shipperstr[0];
                    if (shipperstr.Length >= 3)
                        n_ws.Cells[4, 3] = shipperstr[1] + " " + shipperstr[2];
                    else if (shipperstr.Length >= 2)
                        n_ws.Cells[4, 3] = shipperstr[1];
                }
                if (consigneestr.Length >= 1)
                {
                    n_ws.Cells[4, 4] = consigneestr[0];
                    if (consigneestr.Length >= 3)
                        n_ws.Cells[4, 5] = consigneestr[1] + " " + consigneestr[2];
                    else if (consigneestr.Length >= 2)
                        n_ws.Cells[4, 5] = consigneestr[1];
                }
                if (notifypartystr.Length >= 1)
                {
                    n_ws.Cells[4, 6] = notifypartystr[0];
                    if (notifypartystr.Length >= 3)
                        n_ws.Cells[4, 7] = notifypartystr[1] + " " + notifypartystr[2];
                    else if (notifypartystr.Length >= 2)
                        n_ws.Cells[4, 7] = notifypartystr[1];
                }
                if (ctnlist != null)
                {
                    // Container rows start at row 6, one row per split container.
                    int i = 6;
                    foreach (MsOpSeaeFenCtn ctn in ctnlist)
                    {
                        n_ws.Cells[i, 1] = ctn.MBLNO;
                        n_ws.Cells[i, 2] = ctn.HBLNO;
                        n_ws.Cells[i, 3] = ctn.CNTRNO;
                        n_ws.Cells[i, 4] = ctn.SEALNO;
                        // The container type is written as the EDI code mapped by GetCtnEDICode
                        // for "COSCOEXCEL".
                        n_ws.Cells[i, 5] = MsOpSeaeDAL.GetCtnEDICode(ctn.CTN, "COSCOEXCEL");
                        n_ws.Cells[i, 6] = ctn.PKGS;
                        n_ws.Cells[i, 7] = ctn.KGS;
                        n_ws.Cells[i, 8] = ctn.CBM;
                        n_ws.Cells[i, 9] = ctn.GOODSNAME;
                        n_ws.Cells[i, 10] = ctn.DESCRIPTION;
                        // CARGOID R and D map to the reefer and dangerous labels; any other value,
                        // including empty, is written as general cargo.
                        if (ctn.CARGOID == "R")
                            n_ws.Cells[i, 11] = "RF-Reefer";
                        else if (ctn.CARGOID == "D")
                            n_ws.Cells[i, 11] = "DG-Dangerous";
                        else
                            n_ws.Cells[i, 11] = "GC-General";
                        n_ws.Cells[i, 12] = ctn.KINDPKGS;
                        i++;
                    }
                }
                // The workbook is saved and closed, and Excel is quit. Setting ws and excel to
                // null afterwards keeps the finally block from closing or quitting them a second
                // time.
                n_ws.SaveAs(fileName);
                ws.Close(true);
                ws = null;
                excel.Quit();
                excel = null;
                string strresult = Path.GetFileName(fileName);
                // Data carries the relative download link and Message the bare file name.
                res.Data = "../../ExcelExp/" + strresult;
                res.Success = true;
                res.Message = strresult;
                }
                finally
                {
                    if (ws != null)
                        ws.Close(false);
                    if (excel != null)
                        excel.Quit();
                }
            }
            JsonResponse _response = new JsonResponse() { Data = res.Data, Success = res.Success, Message = res.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };

        }

        public ContentResult modify(string data, string modifydata)
        {
            List<MsOpSeae> list = JsonConvert.Deserialize<List<MsOpSeae>>(data);
            MsOpSeae modelobj = JsonConvert.Deserialize<MsOpSeae>(modifydata);
            DBResult result = new DBResult();
            if (list != null)
            {
                // The selected bills and the posted values are passed to Modify together; when
                // data deserializes to null, the default DBResult is returned without calling the
                // DAL.
                result = MsOpSeaeDAL.Modify(list, modelobj);
            }
            JsonResponse _response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(_response) };
        }

        /// <summary>
        /// 收货人、客户、发货人
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetShipperList(string condition)
        {
            // The checked condition goes to the DAL, and the whole list is returned without
            // paging.
            List<OpSeaeShipper> list = MsOpSeaeDAL.GetShipperList(SqlCondition.Checked(condition));
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = list.ToList<OpSeaeShipper>() });
            return new ContentResult()
            {
                Content = json
            };
        }

        public ContentResult GetBillList(int start, int limit, string sort, string condition)
        {
            // The bill list is fetched in full and then paged in memory with Skip/Take, while
            // totalCount keeps the full count.
            List<Models.MsOpSeaeBill.MsOpSeaeBill> list = MsOpSeaeDAL.GetBillList(SqlCondition.Checked(condition), sort);
            var items = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = items.ToList<Models.MsOpSeaeBill.MsOpSeaeBill>() });
            return new ContentResult()
            {
                Content = json
            };
        }
    }
}
