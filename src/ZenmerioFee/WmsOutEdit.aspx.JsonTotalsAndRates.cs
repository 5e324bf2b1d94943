/*
 * Server-side logic of the outbound warehouse edit page. Two parsers split grid JSON by hand: one
 * builds the wms_out header entity, the other builds the detail list, and both copy values into
 * hidden fields. Hidden fields such as h_outgid, h_storage and h_Handle carry state between
 * postbacks, and h_Handle equal to "edit" decides whether keys are reused or newly generated.
 * getHJ reloads totals and header values from the database into the controls. setIsDisabled sets
 * which controls can be used from the disabled and lock flags. SaveRateAction parses rate detail
 * rows and adds or updates each one.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalbeRo.Models;
using System.Collections.Generic;
using System.Data.Common;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEdit : System.Web.UI.Page
    {
        #region  第二个grid所需要的函数：整理grid里的记录，拼成的JSON串还原原来的对象json字符串
        /// <summary>
        /// 整理grid里的记录，拼成的JSON串还原原来的对象json字符串｛”jj“：”kk“，”pp“：”ii“；｝
        /// </summary>
        /// <param name="tempJSON"></param>
        /// <returns></returns>
        private WmsOutEntity ResolveWoJSON(string tempJSON, WmsOutEntity tempWoEntity)
        {
            string sGid = "";
            string sBsno = "";
            DateTime dhdJobDate = new DateTime();
            string contentAll = "";
            // The entity is always built fresh, so any field whose key is absent from the JSON
            // keeps its default value.
            WmsOutEntity theWoEntity = new WmsOutEntity();
            //tempJSON特别大，tempJSON=[{"jj":"kk"},{"pp":"ii"}];
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                // Takes the text between the first "[" and the first "]" anywhere in the string.
                // For [{"a":"1"},{"b":"2"}] this gives {"a":"1"},{"b":"2"}. Without both brackets
                // nothing is parsed and a blank entity is returned.
                contentAll = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);  //tempJSON拿到[ ... ]中间的部分，赋值给temp字符串
                // Splitting on "},{" separates the records. The example becomes {"a":"1" and
                // "b":"2"}, and the leftover braces are removed next, including any braces inside
                // values.
                string[] temp = contentAll.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (temp.Length > 0)
                {
                    for (int i = 0; i < temp.Length; i++)
                    {
                        temp[i] = temp[i].ToString().Replace("{", "");   //旧值替换称新值
                        temp[i] = temp[i].ToString().Replace("}", "");   //旧值替换称新值
                        string content = temp[i];     //去掉{}号的结果集
                        // Splits only on commas that are followed by a quoted key and a colon, so
                        // commas inside values survive. "cust":"A,B","outdate":"x" gives two
                        // pairs, not three.
                        string[] tempArr = Regex.Split(content, ",(?=\"[^\"]*\":)");
                        if (tempArr.Length > 0)
                        {
                            for (int j = 0; j < tempArr.Length; j++)   //tempArr：    ["cinvcode":"AGAG"]
                            {
                                string strObjAttr = tempArr[j];
                                // The limit of 2 splits at the first colon only, so a value such
                                // as 10:30 stays whole. A pair without a colon yields one element,
                                // and reading index 1 then throws.
                                string[] tempObjAttr = strObjAttr.Split(new char[] { ':' }, 2);

                                // Quotes are removed from the key before matching. Keys that no
                                // case lists are ignored.
                                switch (tempObjAttr[0].Replace("\"", ""))
                                {
                                    case "cust":
                                        theWoEntity.CUSTOMERNAME = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        h_customer.Value = theWoEntity.CUSTOMERNAME;
                                        break;
                                    case "outcus":
                                        theWoEntity.CLIENTNAMEOLD = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", ""));
                                        h_outcustomer.Value = theWoEntity.CLIENTNAMEOLD;
                                        break;
                                    case "outdate":
                                        // DateTime.Parse throws on an empty or malformed value. An
                                        // outdate key must therefore always carry a real date.
                                        theWoEntity.DODATE =DateTime.Parse( tempObjAttr[1].ToString().Replace("\"", ""));
                                        dhdJobDate = theWoEntity.DODATE;
                                        h_outdate.Value = theWoEntity.DODATE.ToString();
                                        break;

                                    case "goodsname":
                                        theWoEntity.GOODSNAME = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        h_goods.Value = theWoEntity.GOODSNAME;
                                        break;

                                    case "goodsmodel":
                                        theWoEntity.GOODSMODEL = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        h_goodsmodel.Value = theWoEntity.GOODSMODEL;
                                        txt_goodsmodel.Value = h_goodsmodel.Value;
                                        break;

                                    case "outnum":
                                        decimal OP = Decimal.Parse(tempObjAttr[1].ToString().Replace("\"", "").Trim());
                                        // Unlike the detail parser, an empty outnum here throws
                                        // instead of becoming 0. The value goes through Round with
                                        // 4 and is parsed back from its string form.
                                        theWoEntity.GOODSPFSL = decimal.Parse(Round(OP, 4).ToString());
                                        h_goodspfsl.Value = theWoEntity.GOODSPFSL.ToString();
                                        break;

                                    case "outpacknum":
                                        decimal gphH = Decimal.Parse(tempObjAttr[1].ToString().Replace("\"", ""));
                                        // Math.Round uses banker's rounding by default, so 2.5
                                        // becomes 2 and 3.5 becomes 4. Convert.ToInt16 then throws
                                        // for results above 32767.
                                        theWoEntity.GOODSPACKPFSL = Convert.ToInt16(Math.Round(gphH, 0));
                                        h_packnum.Value = theWoEntity.GOODSPACKPFSL.ToString();
                                        break;
                                    case "remark":
                                        theWoEntity.REMARK = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        h_remark.Value = theWoEntity.REMARK.ToString().Trim();
                                        txt_remark.Value = theWoEntity.REMARK.ToString().Trim();
                                        break;

                                    case "inspectionno":
                                        theWoEntity.INSPECTIONNO = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", "").Trim());
                                        txt_inspectionno.Value = theWoEntity.INSPECTIONNO;
                                        break;
                                    case "validdate":
                                        // An empty validdate is stored as 0001-01-01 00:00:00 so
                                        // that parsing does not fail, while the text box keeps the
                                        // raw, possibly empty, text.
                                        theWoEntity.VALIDDATE = tempObjAttr[1].ToString().Replace("\"", "").Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(tempObjAttr[1].ToString().Replace("\"", "").Trim());
                                        txt_validdate.Value = tempObjAttr[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "remark2":
                                        theWoEntity.REMARK2 = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        txt_remark2.Value = theWoEntity.REMARK2;
                                        break;
                                    case "totalno":
                                        theWoEntity.TOTALNO = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        txt_totalno.Value = theWoEntity.TOTALNO;
                                        break;
                                    case "clientbsno":
                                        theWoEntity.CLIENTBSNO = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", "").Trim());
                                        txt_clientbsno.Value = theWoEntity.CLIENTBSNO;
                                        break;
                                    case "customno":
                                        theWoEntity.CUSTOMNO = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", "").Trim());
                                        txt_customno.Value = theWoEntity.CUSTOMNO;
                                        break;
                                    case "truckno":
                                        theWoEntity.TRUCKNO = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        h_truckno.Value = theWoEntity.TRUCKNO.ToString().Trim();
                                        break;
                                    case "storage":
                                        theWoEntity.STORAGENAME = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        h_storage.Value = theWoEntity.STORAGENAME;
                                        break;
                                    case "arclient":
                                        theWoEntity.ARCLIENT = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", ""));
                                        hd_comboARCLIENT.Value = theWoEntity.ARCLIENT;
                                        break;
                                    case "arclientwmsout":
                                        theWoEntity.ARCLIENTWMSOUT = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", ""));
                                        hd_comboARCLIENTWMSOUT.Value = theWoEntity.ARCLIENTWMSOUT;
                                        break;
                                    case "truckname":
                                        theWoEntity.TRUCKNAME = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", ""));
                                        hd_comboTRUCKNAME.Value = theWoEntity.TRUCKNAME;
                                        break;
                                    case "opseaibsno":
                                        theWoEntity.ASSOCIATEDNO = tempObjAttr[1].ToString().Replace("\"", "").Trim();
                                        h_opseaibsno.Value = theWoEntity.ASSOCIATEDNO;
                                        h_associatedno.Value = theWoEntity.ASSOCIATEDNO;
                                        h_bsno.Value = theWoEntity.ASSOCIATEDNO;
                                        break;
                                    case "isJsFee":
                                        // isJsFee only sets the checkbox and is not stored on the
                                        // entity. bool.Parse accepts true or false in any case and
                                        // throws on anything else.
                                        ck_jsfee.Checked = bool.Parse(tempObjAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "oldcustfeedate":
                                        txt_oldcustFeeDate.Value = tempObjAttr[1].ToString().Replace("\"", "");
                                        // The raw text goes to the text box, and the entity gets
                                        // the parsed date. An empty value does not match the
                                        // literal, so DateTime.Parse receives "" and throws.
                                        theWoEntity.OLDCUSTFEEDATE = (txt_oldcustFeeDate.Value.Trim() == "0001-01-01 00:00:00" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(txt_oldcustFeeDate.Value.Trim()));
                                        break;
                                    case "mblnonew":
                                        string strMblNo = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", ""))));
                                        // Middle dots in the bill number are turned back into
                                        // slashes before the value reaches the hidden field and
                                        // the entity.
                                        strMblNo = strMblNo.Replace("·", "/");
                                        h_mblnonew.Value = strMblNo;
                                        theWoEntity.MBLNONEW = h_mblnonew.Value.Trim();
                                        break;
                                    case "chargeunit":
                                        theWoEntity.CHARGEUNIT = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", ""))));
                                        break;
                                    case "bztchno":
                                        theWoEntity.BZTCHNO = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", ""))));
                                        break;
                                    case "iscollecting":
                                        theWoEntity.ISCOLLECTING = bool.Parse(tempObjAttr[1].ToString().Replace("\"", ""));
                                        break;
                                }
                            }
                            // Runs after every record. STORAGENAME is always taken from h_storage,
                            // whether that was set by a storage key above or by an earlier
                            // postback, and a blank value becomes "".
                            theWoEntity.STORAGENAME = h_storage.Value.Equals(null) || h_storage.Value.Trim().Equals("") ? "" : h_storage.Value.Trim();
                            theWoEntity.CREATEUSER = strShowName;
                            // In edit mode the existing GID and BSNO come from the page. Otherwise
                            // a new GID and a new outbound number are fetched and written to the
                            // hidden fields and the text box, so later postbacks reuse them. This
                            // runs once per record, so with several records outside edit mode a
                            // new pair is fetched each time and the last one stays.
                            if (h_Handle.Value.Trim().Equals("edit"))
                            {//编辑放时，需要更新的关键字段
                                sBsno = txt_outbsno.Value.Trim();
                                h_outbsno.Value = sBsno;
                                sGid = h_outgid.Value.Trim();
                            }
                            else
                            {
                                sGid = getBSNO();
                                sBsno = getCodeRuleWmsOut("出库单号", "BSNO");
                                h_outgid.Value = sGid;
                                h_outbsno.Value = sBsno;
                                txt_outbsno.Value = sBsno;
                            }
                            theWoEntity.GID = sGid;
                            theWoEntity.BSNO = sBsno;
                        }//if (tempArr.Length > 0)
                    }//for (int i = 0; i < temp.Length; i++)
                }//if (temp.Length > 0)
            }//if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            // When several records are present, later records overwrite fields already set by
            // earlier ones on this single entity.
            return theWoEntity;
        }
        /// <summary>
        /// 整理grid里的记录，拼成的JSON串还原原来的对象json字符串｛”jj“：”kk“，”pp“：”ii“；｝
        /// </summary>
        /// <param name="tempJSON"></param>
        /// <returns></returns>
        private IList<WmsOutDetailEntity> ResolveWoDetailJSON(string tempJSON, IList<WmsOutDetailEntity> tempWoDetailEntities)
        {
            // Appends one detail entity per record to the caller's list and returns that same
            // list, so a list passed in with items keeps them. Records are split the same way as
            // in ResolveWoJSON.
            string contentAll = "";
            //tempJSON特别大，tempJSON=[{"jj":"kk"},{"pp":"ii"}];
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                contentAll = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);  //tempJSON拿到[ ... ]中间的部分，赋值给temp字符串
                string[] temp = contentAll.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (temp.Length > 0)
                {
                    for (int i = 0; i < temp.Length; i++)
                    {
                        temp[i] = temp[i].ToString().Replace("{", "");   //旧值替换称新值
                        temp[i] = temp[i].ToString().Replace("}", "");   //旧值替换称新值
                        string content = temp[i];     //去掉{}号的结果集
                        string[] tempArr = Regex.Split(content, ",(?=\"[^\"]*\":)");
                        if (tempArr.Length > 0)
                        {
                            // A new entity is made for each record, so values never carry over
                            // between detail rows.
                            WmsOutDetailEntity tempWoDetailEntity = new WmsOutDetailEntity();
                            for (int j = 0; j < tempArr.Length; j++)   //tempArr：    ["cinvcode":"AGAG"]
                            {
                                string strObjAttr = tempArr[j];
                                string[] tempObjAttr = strObjAttr.Split(new char[] { ':' }, 2);
                                switch (tempObjAttr[0].Replace("\"", ""))
                                {
                                    case "cust":
                                        tempWoDetailEntity.CUSTOMERNAME = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "outcus":
                                        tempWoDetailEntity.CLIENTNAMEOLD = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "inbsno":
                                        tempWoDetailEntity.INBSNO = tempObjAttr[1].ToString().Replace("\"", "");
                                        // The inbsno value is a wms gid. Two more lookups in wms
                                        // copy GOODSSTANDARD and BZTCHNO from that in-record onto
                                        // the detail row.
                                        tempWoDetailEntity.GOODSSTANDARD = T_ALL_DA.GetStrSQL("GOODSSTANDARD", "select top 1 GOODSSTANDARD from wms where gid='" + tempWoDetailEntity.INBSNO.ToString().Replace("'", "''") + "'");
                                        tempWoDetailEntity.BZTCHNO = T_ALL_DA.GetStrSQL("BZTCHNO", "select top 1 BZTCHNO from wms where gid='" + tempWoDetailEntity.INBSNO.ToString().Replace("'", "''") + "'");
                                        break;
                                    case "wmsoutdetailgid":
                                        string strWmsOutDetailGid = tempObjAttr[1].ToString().Replace("\"", "");
                                        //明细id为空字符串，说明这是新增的明细，没有先在后台数据库里存储，所以不需要设置Entity的id的值，后台数据库会自动增长
                                        if (strWmsOutDetailGid.Trim().Equals(""))
                                        {
                                        }
                                        else
                                        {//Id不为空字符串，则是已经存在的明细，修改时更新
                                            tempWoDetailEntity.GID = strWmsOutDetailGid;
                                            // For an existing row, BSNO is read again from
                                            // wms_out_detail instead of trusting the grid.
                                            tempWoDetailEntity.BSNO = T_ALL_DA.GetStrSQL("BSNO", "select top 1 BSNO from wms_out_detail where gid='" + strWmsOutDetailGid.Replace("'", "''") + "'");
                                        }
                                        break;
                                    case "indate":
                                        tempWoDetailEntity.DODATE = DateTime.Parse(tempObjAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "goodsname":
                                        tempWoDetailEntity.GOODSNAME = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "goodsmodel":
                                        tempWoDetailEntity.GOODSMODEL = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "outnum":
                                        // An empty outnum becomes 0 here. Otherwise the value goes
                                        // through Round with 4 and is parsed back from its string
                                        // form.
                                        tempWoDetailEntity.GOODSPFSL = decimal.Parse(Round(tempObjAttr[1].ToString().Replace("\"", "").ToString().Trim() == "" ? new decimal(0):decimal.Parse(tempObjAttr[1].ToString().Replace("\"", "").Trim()), 4).ToString());
                                        break;
                                    case "outpacknum":
                                        // Unlike the header parser, the pack count stays a decimal
                                        // and is not rounded.
                                        tempWoDetailEntity.GOODSPACKPFSL = tempObjAttr[1].ToString().Replace("\"", "").ToString().Trim() == "" ? new decimal(0) : decimal.Parse(tempObjAttr[1].ToString().Replace("\"", "").ToString());
                                        break;
                                    case "remark":
                                        tempWoDetailEntity.REMARK = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "truckno":
                                        tempWoDetailEntity.TRUCKNO = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "storage":
                                        tempWoDetailEntity.STORAGENAME = UnicodeToGB(tempObjAttr[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "custparent":
                                        tempWoDetailEntity.CUSTOMERNAMEPARENT =tempObjAttr[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "opseaibsno":
                                        tempWoDetailEntity.ASSOCIATEDNO = tempObjAttr[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "arfee":
                                        tempWoDetailEntity.ARFEE = tempObjAttr[1].ToString().Replace("\"", "").ToString().Trim() == "" ? new decimal(0) : decimal.Parse(tempObjAttr[1].ToString().Replace("\"", "").ToString());
                                        break;
                                    case "apfee":
                                        tempWoDetailEntity.APFEE = tempObjAttr[1].ToString().Replace("\"", "").ToString().Trim() == "" ? new decimal(0) : decimal.Parse(tempObjAttr[1].ToString().Replace("\"", "").ToString());
                                        break;
                                    case "startbillingdate":
                                        // An empty start billing date is stored as 0001-01-01
                                        // 00:00:00.
                                        tempWoDetailEntity.STARTBILLINGDATE = tempObjAttr[1].ToString().Replace("\"", "")==""?DateTime.Parse("0001-01-01 00:00:00"):DateTime.Parse(tempObjAttr[1].ToString().Replace("\"",""));                                     
                                        // When h_isUpdateSTARTBILLINGDATE is "1", the date from
                                        // the grid is replaced by the linked wms record's date.
                                        // This relies on inbsno coming earlier in the same record,
                                        // because otherwise INBSNO still holds its default. Style
                                        // 120 with char(10) keeps only yyyy-mm-dd, so the time
                                        // part is dropped.
                                        if (h_isUpdateSTARTBILLINGDATE.Value.Trim()=="1" && tempWoDetailEntity.INBSNO.ToString().Trim() != "")//到进仓日期，从前置仓系统中获取进仓日
                                        {
                                            tempWoDetailEntity.STARTBILLINGDATE =DateTime.Parse(T_ALL_DA.GetStrSQL("STARTBILLINGDATE", "select top 1 convert(char(10),STARTBILLINGDATE,120) as STARTBILLINGDATE from wms where gid='" + tempWoDetailEntity.INBSNO.ToString().Trim().Replace("'", "''") + "'"));
                                        }
                                        break;
                                    case "startbillingdateap":
                                        tempWoDetailEntity.STARTBILLINGDATEAP =tempObjAttr[1].ToString().Replace("\"", "")==""?DateTime.Parse("0001-01-01 00:00:00"):DateTime.Parse(tempObjAttr[1].ToString().Replace("\"",""));
                                        break;
                                    case "chargeunit":
                                        tempWoDetailEntity.CHARGEUNIT = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", ""))));
                                        break;
                                    case "marketvalue":
                                        tempWoDetailEntity.MARKETVALUE = tempObjAttr[1].ToString().Replace("\"", "").ToString().Trim() == "" ? new decimal(0) : decimal.Parse(tempObjAttr[1].ToString().Replace("\"", "").ToString());
                                        break;
                                    case "areaname":
                                        tempWoDetailEntity.AREANAME = unicode.GetString(unicode.GetBytes(Regex.Unescape(tempObjAttr[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                }//switch (tempObjAttr[0].Replace("\"", ""))
                            }//for (int j = 0; j < tempArr.Length; j++)
                            // After parsing, STORAGENAME is always replaced by h_storage. A blank
                            // value becomes a single space here, whereas the header parser uses
                            // "".
                            tempWoDetailEntity.STORAGENAME = !h_storage.Value.ToString().Equals("") && !h_storage.Value.Equals(null) ? h_storage.Value.ToString() : " ";
                            // Every detail row gets the current strShowName as its creator.
                            tempWoDetailEntity.CREATEUSER = strShowName;
                            tempWoDetailEntities.Add(tempWoDetailEntity);
                        }//if (tempArr.Length > 0)
                    }//for (int i = 0; i < temp.Length; i++)
                }//if (temp.Length > 0)
            }//if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            return tempWoDetailEntities;
        }
        #endregion

        #region 界面显示
        /// <summary>
        /// Reloads the outbound totals and header fields for the gid in h_outgid. Nothing happens
        /// when that gid is blank.
        /// </summary>
        public void getHJ()
        {
            if (h_outgid.Value.Trim() != "")
            {
                // The outbound number is looked up by gid first, because the detail totals are
                // keyed on OUTBSNO, not on gid.
                h_outbsno.Value = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from wms_out where gid='" + h_outgid.Value.Trim().Replace("'", "''") + "'");
                txt_outbsno.Value = h_outbsno.Value;
                h_wmsoutbsno.Value = h_outbsno.Value;

                // A SUM without GROUP BY always returns exactly one row, and isnull turns empty
                // sums into 0. With no detail rows, all totals therefore show 0 and reading
                // Rows[0] is valid.
                System.Data.DataSet dsSUM = T_ALL_DA.GetAllSQL("select GOODSPACKPFSL=isnull(sum(GOODSPACKPFSL),0),GOODSPFSL=isnull(sum(GOODSPFSL),0),ARFEE=isnull(sum(ARFEE),0),APFEE=isnull(sum(APFEE),0),GOODSOUTFEE=isnull(sum(GOODSOUTFEE),0),GOODSOUTFEEAP=isnull(sum(GOODSOUTFEEAP),0) from wms_out_detail where OUTBSNO='" + h_outbsno.Value.Trim().Replace("'", "''") + "'");
                if (dsSUM != null)
                {//货量件及统计
                    dvGOODSPACKVal.InnerText = dsSUM.Tables[0].Rows[0]["GOODSPACKPFSL"].ToString().Trim();
                    h_packnum.Value = dsSUM.Tables[0].Rows[0]["GOODSPACKPFSL"].ToString().Trim();
                    dvProfitTotalVal.InnerText = dsSUM.Tables[0].Rows[0]["GOODSPFSL"].ToString().Trim();
                    h_outnum.Value = dsSUM.Tables[0].Rows[0]["GOODSPFSL"].ToString().Trim();
                    h_goodspfsl.Value = h_outnum.Value.Trim();
                    dvRecvTotalVal.InnerText = dsSUM.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                    dvPaySumVal.InnerText = dsSUM.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                    //汇总仓储费
                    dvRVal.InnerText = dsSUM.Tables[0].Rows[0]["GOODSOUTFEE"].ToString().Trim();
                    h_outfee.Value = dsSUM.Tables[0].Rows[0]["GOODSOUTFEE"].ToString().Trim();
                    dvPVal.InnerText = dsSUM.Tables[0].Rows[0]["GOODSOUTFEEAP"].ToString().Trim();
                }
                // Style 20 with char(10) formats dates as yyyy-mm-dd, and an empty VALIDDATE
                // becomes ''. Rows[0] is read directly, so the gid must exist in wms_out.
                dsSUM = T_ALL_DA.GetAllSQL("select *,convert(char(10),DODATE,20) as DODATE2,convert(char(10),OLDCUSTFEEDATE,20) as OLDCUSTFEEDATE2,(case when isnull(VALIDDATE,'')='' then '' else convert(char(10),VALIDDATE,20) end) as VALIDDATE2 from wms_out where gid='" + h_outgid.Value.Trim().Replace("'", "''") + "'");
                if (dsSUM != null)
                {
                    h_customer.Value = dsSUM.Tables[0].Rows[0]["CUSTOMERNAME"].ToString().Trim();
                    txt_customer.Value = h_customer.Value;
                    h_outdate.Value = dsSUM.Tables[0].Rows[0]["DODATE2"].ToString().Trim();
                    txt_outdate.Value = h_outdate.Value;
                    h_storage.Value = dsSUM.Tables[0].Rows[0]["STORAGENAME"].ToString().Trim();
                    txt_storage.Value = h_storage.Value;
                    h_goods.Value = dsSUM.Tables[0].Rows[0]["GOODSNAME"].ToString().Trim();
                    txt_goods.Value = h_goods.Value;
                    h_goodsmodel.Value = dsSUM.Tables[0].Rows[0]["GOODSMODEL"].ToString().Trim();
                    txt_goodsmodel.Value = h_goodsmodel.Value;
                    h_storage.Value = dsSUM.Tables[0].Rows[0]["STORAGENAME"].ToString().Trim();
                    h_remark.Value = dsSUM.Tables[0].Rows[0]["REMARK"].ToString().Trim();
                    txt_remark.Value = h_remark.Value.Trim();
                    h_associatedno.Value = dsSUM.Tables[0].Rows[0]["ASSOCIATEDNO"].ToString().Trim();
                    h_opseaibsno.Value = h_associatedno.Value;
                    h_bsno.Value = h_associatedno.Value;
                    //提单号
                    if (h_opseaibsno.Value.Trim() == "")
                    {
                        txt_blno.Value = T_ALL_DA.GetStrSQL("BLNO", "select top 1 BLNO from wms where gid in (select inbsno from wms_out_detail where outbsno='"+dsSUM.Tables[0].Rows[0]["bsno"].ToString().Trim().Replace("'", "''")+"')");
                    }
                    else
                    {
                        txt_blno.Value=T_ALL_DA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno='" + h_opseaibsno.Value.Trim().Replace("'", "''") + "'");
                    }
                    h_outcustomer.Value = dsSUM.Tables[0].Rows[0]["CLIENTNAMEOLD"].ToString().Trim();
                    h_newcust.Value = h_outcustomer.Value;
                    sel_outcustomer.Value = h_outcustomer.Value;
                    h_mblnonew.Value = dsSUM.Tables[0].Rows[0]["MBLNONEW"].ToString().Trim();
                    hd_comboARCLIENT.Value = dsSUM.Tables[0].Rows[0]["ARCLIENT"].ToString().Trim();
                    hd_comboARCLIENTWMSOUT.Value = dsSUM.Tables[0].Rows[0]["ARCLIENTWMSOUT"].ToString().Trim();
                    hd_comboTRUCKNAME.Value = dsSUM.Tables[0].Rows[0]["TRUCKNAME"].ToString().Trim();
                    txt_customno.Value = dsSUM.Tables[0].Rows[0]["CUSTOMNO"].ToString().Trim();
                    txt_inspectionno.Value = dsSUM.Tables[0].Rows[0]["INSPECTIONNO"].ToString().Trim();
                    txt_validdate.Value = dsSUM.Tables[0].Rows[0]["VALIDDATE2"].ToString().Trim();
                    txt_remark2.Value = dsSUM.Tables[0].Rows[0]["REMARK2"].ToString().Trim();
                    txt_totalno.Value = dsSUM.Tables[0].Rows[0]["TOTALNO"].ToString().Trim();
                    txt_clientbsno.Value = dsSUM.Tables[0].Rows[0]["CLIENTBSNO"].ToString().Trim();
                    txt_oldcustFeeDate.Value = dsSUM.Tables[0].Rows[0]["OLDCUSTFEEDATE2"].ToString().Trim();
                    txt_outdate.Value = dsSUM.Tables[0].Rows[0]["DODATE2"].ToString().Trim();
                    txt_bztchno.Value = dsSUM.Tables[0].Rows[0]["BZTCHNO"].ToString().Trim();
                    // bool.Parse throws when ISCOLLECTING is empty, so the column must hold a
                    // value for the page to load.
                    cbISCOLLECTING.Checked = bool.Parse(dsSUM.Tables[0].Rows[0]["ISCOLLECTING"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Most inputs follow isdisabled. Customer, storage and goods always switch from their
        /// selectors to read-only text boxes, and the bill number, outbound number and goods model
        /// are always read-only.
        /// </summary>
        public void setIsDisabled(bool isdisabled, bool ishdRangeO, bool islock)
        {
            h_isdisabled.Value = isdisabled.ToString();
            Div7.Disabled = isdisabled;
            Div8.Disabled = isdisabled;
            btn_Out.Disabled = isdisabled;
            ck_jsfee.Disabled = isdisabled;
            mygrid_container_wmsin.Disabled = isdisabled;

            btislock.Disabled = isdisabled;
            btnotislock.Disabled = isdisabled;

            sel_customer.Visible = false;
            txt_customer.Visible = true;
            txt_customer.Disabled = true;
            txt_blno.Disabled = true;
            sel_storage.Visible = false;
            txt_storage.Visible = true;
            txt_storage.Disabled = true;
            txt_outbsno.Disabled = true;
            sel_goods.Visible = false;
            txt_goods.Visible = true;
            txt_goods.Disabled = true;
            txt_goodsmodel.Disabled = true;
            ddlARCLIENTWMSOUT.Disabled = isdisabled;
            ddlARCLIENT.Disabled = isdisabled;
            ddlTRUCKNAME.Disabled = isdisabled;
            txt_outdate.Disabled = isdisabled;
            txt_oldcustFeeDate.Disabled = isdisabled;
            sel_outcustomer.Disabled = isdisabled;
            sel_mblnonew.Disabled = isdisabled;
            txt_customno.Disabled = isdisabled;
            txt_inspectionno.Disabled = isdisabled;
            txt_validdate.Disabled = isdisabled;
            txt_remark2.Disabled = isdisabled;
            txt_totalno.Disabled = isdisabled;
            txt_clientbsno.Disabled = isdisabled;
            txt_remark.Disabled = isdisabled;
            txt_bztchno.Disabled = isdisabled;
            cbISCOLLECTING.Disabled = isdisabled;
            // In edit mode the steps are applied in order, so the last one wins. btOldCustFeeDate
            // starts as the opposite of isdisabled, islock then disables both fee buttons, and
            // ishdRangeO finally resets them to isdisabled. For isdisabled = false, islock = true
            // and ishdRangeO = true, the steps give true, then true, then false, so the button
            // ends enabled. btUpdateGOODSOUTFEE keeps its previous state unless one of the flags
            // is set.
            if (h_Handle.Value.Trim() == "edit")
            {
                divrefresh2.Disabled = isdisabled;
                mygrid_recv_2.Disabled = isdisabled;
                btOldCustFeeDate.Disabled = !isdisabled;
                if (islock)
                {
                    btOldCustFeeDate.Disabled = islock;
                    btUpdateGOODSOUTFEE.Disabled = islock;
                }
                if (ishdRangeO)
                {
                    btOldCustFeeDate.Disabled = isdisabled;
                    btUpdateGOODSOUTFEE.Disabled = isdisabled;
                }
            }
        }

        private void SaveRateAction()
        {
            //应收明细汇算
            IList<WmsRateDetailEntity> wmsRateDetailLst = new List<WmsRateDetailEntity>();
            // Rate rows are parsed only when recvJSON_2 has content. The container is cleared
            // afterwards, so the same rows are not posted again.
            if (!recvJSON_2.Trim().Equals(""))
            {
                wmsRateDetailLst = ResolverecvJSON_2(recvJSON_2.Trim(), wmsRateDetailLst);
                recvContainer_2.Value = "";
            }
            CalbeRo.EntityDA.WmsRateDetailDA wmsRateDetailDA = new CalbeRo.EntityDA.WmsRateDetailDA();

            string strWhere;
            int iExists;
            int iResultCode;

            foreach (WmsRateDetailEntity wmsRateDetailEntity in wmsRateDetailLst)
            {
                // string.Format writes a null GID as an empty string, which gives GID='' in the
                // filter.
                strWhere = string.Format(" GID='{0}' ", wmsRateDetailEntity.GID == null ? null : wmsRateDetailEntity.GID.Replace("'", "''"));
                iExists = wmsRateDetailDA.GetRecordCount(strWhere);
                // Exactly one match is updated and zero matches are added. Any other count, such
                // as duplicate GIDs, leaves the row untouched.
                if (iExists == 1)
                {
                    iResultCode = wmsRateDetailDA.Update(wmsRateDetailEntity, strShowName, txt_outbsno.Value.Trim());
                }
                else if (iExists == 0)
                {
                    iResultCode = wmsRateDetailDA.Add(wmsRateDetailEntity, strShowName, txt_outbsno.Value.Trim());
                }
            }
        }
        #endregion

    }
}
