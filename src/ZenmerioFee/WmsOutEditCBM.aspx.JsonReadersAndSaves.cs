/*
 * Turns the text posted by the outbound edit page into an outbound header and its detail rows,
 * saves them, and prices the storage days of each detail. SaveWoAction parses WoJSON through
 * ResolveWoJSON and adds or updates the header, depending on whether h_Handle reads "edit". On
 * success it calls SaveWoDetailAction, which parses WoDetailJSON through ResolveWoDetailJSON,
 * charges tiered rates from wms_rate, inserts the details that have no GID yet, and updates the
 * header again with the summed fee. The parsers work by hand: they cut the bracketed text, split
 * objects and pairs, and unescape values through UnicodeToGB or Regex.Unescape. They also write
 * parsed values into page fields that later steps read back (h_outbsno, h_storage, ck_jsfee), so
 * each parse must run before the save that depends on it.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Web.Script.Serialization;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEditCBM : System.Web.UI.Page
    {
        /// <summary>
        /// 鑾峰彇鎻掑叆淇℃伅鐨API
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetInsertParms() {
            // Builds 31 parameters with names, SQL types and declared lengths only. No Value is
            // set here, so whoever uses the array must assign every entry. The VarChar sizes fix
            // the declared length of each field, for example 12 for @SEALNO and 1024 for @REMARK.
            SqlParameter[] parameters = {
				     new SqlParameter("@GID", SqlDbType.VarChar,100),
						new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar,100),
						new SqlParameter("@BLNO", SqlDbType.VarChar,30),
						new SqlParameter("@CONTRACTNO", SqlDbType.VarChar,100),
						new SqlParameter("@CNTRNO", SqlDbType.VarChar,30),
						new SqlParameter("@SEALNO", SqlDbType.VarChar,12),
						new SqlParameter("@BSNO", SqlDbType.VarChar,100),
						new SqlParameter("@CLIENTCODE", SqlDbType.VarChar,20),
						new SqlParameter("@CLIENTNAME", SqlDbType.VarChar,20),
						new SqlParameter("@STORAGECODE", SqlDbType.VarChar,50),
						new SqlParameter("@STORAGENAME", SqlDbType.VarChar,100),
						new SqlParameter("@AREACODE", SqlDbType.VarChar,50),
						new SqlParameter("@AREANAME", SqlDbType.VarChar,100),
						new SqlParameter("@GOODSCODE", SqlDbType.VarChar,50),
						new SqlParameter("@GOODSNAME", SqlDbType.VarChar,100),
						new SqlParameter("@GOODSTYPE", SqlDbType.VarChar,50),
						new SqlParameter("@GOODSMODEL", SqlDbType.VarChar,100),
						new SqlParameter("@GOODSSTANDARD", SqlDbType.VarChar,100),
						new SqlParameter("@GOODSPACK", SqlDbType.Int),
						new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar,10),
						new SqlParameter("@GOODSRKSL", SqlDbType.Decimal),
						new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal),
						new SqlParameter("@ISLOCK", SqlDbType.Bit),
						new SqlParameter("@LOCKUSER", SqlDbType.VarChar,36),
						new SqlParameter("@ISDELETE", SqlDbType.Bit),
						new SqlParameter("@DELETEUSER", SqlDbType.VarChar,36),
						new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
						new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
						new SqlParameter("@REMARK", SqlDbType.VarChar,1024),
						new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int),
						new SqlParameter("@CLIENTNAMEOLD", SqlDbType.VarChar,20)
                  
              };
            return parameters;
        }

  

        #region 涓绉榲WwwwwwwwwwWwawW
        /// <summary>
        /// 19保存出库信息
        /// </summary>
        /// <returns></returns>
        private void SaveWoAction()
        {
            // If WoJSON is blank, this default entity stays in place and is still passed to Add or
            // Update below, with no GID or BSNO assigned.
            WmsOutEntity wmsOutEntity = new WmsOutEntity();
            if (!this.WoJSON.Trim().Equals(""))
            {
                // ResolveWoJSON does not read the entity passed in. It returns its own new entity,
                // already carrying GID, BSNO and CREATEUSER, and fills the page's hidden fields as
                // a side effect.
                wmsOutEntity = ResolveWoJSON(this.WoJSON.Trim(), wmsOutEntity);
                this.WoContainer.Value = "";
            }
            WmsOutDA WmsOutDA = new WmsOutDA();
            bool isSuccess = false;
            if (wmsOutEntity != null)
            {
                // Any h_Handle value other than "edit", including blank, takes the Add path. In
                // add mode the GID and BSNO were already generated during parsing.
                isSuccess = this.h_Handle.Value.Trim().Equals("edit") ? WmsOutDA.Update(wmsOutEntity, "") : WmsOutDA.Add(wmsOutEntity, "");
                if (isSuccess == true)
                {
                    // Copies the saved values back into hidden fields so the page renders them
                    // again after this request.
                    this.h_wmsoutbsno.Value = wmsOutEntity.BSNO.ToString();
                    this.h_goodsmodel.Value = wmsOutEntity.GOODSMODEL.ToString();
                    this.h_goodspfsl.Value = wmsOutEntity.GOODSPFSL.ToString();
                    this.h_totalno.Value = wmsOutEntity.TOTALNO.ToString();
                    this.h_remark.Value = wmsOutEntity.REMARK.ToString();

                    // Details are saved only after the header save succeeds, because the detail
                    // step needs the header's BSNO and out date. It also issues a second header
                    // update that carries the fee total.
                    this.SaveWoDetailAction(wmsOutEntity);
                    // The script shows a success alert, then reloads the page that opened the
                    // parent window by assigning its own href to itself. The keys "key2" and
                    // "key3" differ, so each branch registers its own script.
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key2",
                            "<script>alert('信息保存成功');window.parent.opener.location.href=window.parent.opener.location.href;</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key3",
                             "<script>alert('信息保存失败');</script>");
                }
            }
            // h_post is cleared whether or not the save succeeded.
            this.h_post.Value = "";  
        }

        /// <summary>
        /// 20解析出库信息
        /// </summary>
        /// <param name="tempJSON"></param>
        /// <returns></returns>
        private WmsOutEntity ResolveWoJSON(string tempJSON, WmsOutEntity tempWoEntity)
        {
            string outGId = "";
            string outBSNO = "";
            DateTime outDataTime = new DateTime();
            string tempContainer = "";
            // Every JSON object writes into this one entity. With several objects in the array,
            // later keys overwrite earlier ones and the GID/BSNO step below runs once per object.
            WmsOutEntity WmsEntity = new WmsOutEntity();

            // Only the text between the first "[" and the first "]" is read. Each object is split
            // on "},{", each pair on the "," before the next key, and each key from its value on
            // the first ":".
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                // Example: for [{"cust":"A","outnum":"2.5"}] the slice is
                // {"cust":"A","outnum":"2.5"}, which holds the one object still wrapped in its
                // braces.
                tempContainer = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);

                // RemoveEmptyEntries drops empty pieces, so an empty "[]" gives no objects and the
                // loop body never runs.
                string[] ContainerStr = tempContainer.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (ContainerStr.Length > 0)
                {
                    for (int Index = 0; Index < ContainerStr.Length; Index++)
                    {
                        // All braces are removed, including any that appear inside a value.
                        ContainerStr[Index] = ContainerStr[Index].ToString().Replace("{", "");
                        ContainerStr[Index] = ContainerStr[Index].ToString().Replace("}", "");

                        string tempStr = ContainerStr[Index];

                        // The lookahead splits only at a comma that is followed by a quoted key
                        // and a colon. Example: "remark":"a,b","outnum":"3" gives "remark":"a,b"
                        // and "outnum":"3", so the comma inside the remark stays.
                        string[] temp = System.Text.RegularExpressions.Regex.Split(tempStr, ",(?=\"[^\"]*\":)");

                        if (temp.Length > 0)
                        {
                            for (int i = 0; i < temp.Length; i++)
                            {
                                string temps = temp[i];
                                // The limit of 2 splits only at the first colon, so values that
                                // contain colons, such as times, reach STR[1] intact.
                                string[] STR = temps.Split(new char[] { ':' }, 2);
                                // Quotes are stripped from the key before matching. Keys that
                                // match no case fall to default and are ignored.
                                switch (STR[0].Replace("\"", ""))
                                {
                                    case "cust": //瀹㈡埛
                                        WmsEntity.CUSTOMERNAME = UnicodeToGB(STR[1].ToString().Replace("\"", ""));
                                        h_customer.Value = WmsEntity.CUSTOMERNAME;
                                        break;
                                    case "outcus": //瀹㈡埛
                                        WmsEntity.CLIENTNAMEOLD = UnicodeToGB(STR[1].ToString().Replace("\"", ""));
                                        h_outcustomer.Value = WmsEntity.CLIENTNAMEOLD;
                                        break;
                                    case "outdate": //鏃ユ湡
                                        // DateTime.Parse follows the server's current culture and
                                        // throws FormatException on text it cannot read.
                                        WmsEntity.DODATE = DateTime.Parse(STR[1].ToString().Replace("\"", ""));
                                        outDataTime = WmsEntity.DODATE;
                                        h_outdate.Value = WmsEntity.DODATE.ToString();
                                        break;
                                    case "goodsname": //浣
                                        WmsEntity.GOODSNAME = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        this.h_goods.Value = WmsEntity.GOODSNAME;
                                        break;
                                    case "goodsmodel":   // 鍨嬪彿
                                        WmsEntity.GOODSMODEL = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        this.h_goodsmodel.Value = WmsEntity.GOODSMODEL;
                                        this.txt_goodsmodel.Value = this.h_goodsmodel.Value;
                                        break;
                                    case "outnum":   //灏锋湭纭畾
                                        decimal OutNum = decimal.Parse(STR[1].ToString().Replace("\"", "").Trim());
                                        // The parsed quantity goes through Round with 4, and the
                                        // result is parsed back from its text into GOODSPFSL.
                                        WmsEntity.GOODSPFSL = decimal.Parse(Round(OutNum, 4).ToString());
                                        this.h_goodspfsl.Value = WmsEntity.GOODSPFSL.ToString();
                                        break;
                                    case "outpacknum":  //涔欐湭纭畾
                                        decimal tempPackNum = decimal.Parse(STR[1].ToString().Replace("\"", ""));
                                        // Math.Round with 0 digits rounds halves to even, so 2.5
                                        // becomes 2 and 3.5 becomes 4. Convert.ToInt16 throws
                                        // OverflowException above 32767.
                                        WmsEntity.GOODSPACKPFSL = Convert.ToInt16(Math.Round(tempPackNum, 0));
                                        h_packnum.Value = WmsEntity.GOODSPACKPFSL.ToString();
                                        break;
                                    case "totalno": //涔欐湭纭畾妤
                                        WmsEntity.TOTALNO = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(STR[1].ToString().Replace("\"", "").Trim())));
                                        this.h_totalno.Value = WmsEntity.TOTALNO.ToString().Trim();
                                        this.txt_totalno.Value = WmsEntity.TOTALNO.ToString().Trim().ToString();
                                        break;
                                    case "remark": //涔欐湭纭畾鐩
                                        WmsEntity.REMARK = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(STR[1].ToString().Replace("\"", "").Trim())));
                                        this.h_remark.Value = WmsEntity.REMARK.ToString().Trim();
                                        this.txt_remark.Value = WmsEntity.REMARK.ToString().Trim().ToString();
                                        break;
                                    case "inspectionno":  //鏈
                                        WmsEntity.INSPECTIONNO = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        this.txt_inspectionno.Value = WmsEntity.INSPECTIONNO;
                                        break;
                                    case "customno":  //鏈
                                        WmsEntity.CUSTOMNO = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        this.txt_customno.Value = WmsEntity.CUSTOMNO;
                                        break;
                                    case "truckno":  //鏈
                                        WmsEntity.TRUCKNO = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(STR[1].ToString().Replace("\"", "").Trim())));
                                        h_truckno.Value = WmsEntity.TRUCKNO.ToString().Trim();
                                        break;
                                    case "storage": //瀛樻斁鍦ㄥ簱瀹
                                        WmsEntity.STORAGENAME = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        h_storage.Value = WmsEntity.STORAGENAME;
                                        break;
                                    case "arclient":   //搴旀敹瀹㈡埛
                                        WmsEntity.ARCLIENT = UnicodeToGB(STR[1].ToString().Replace("\"", ""));
                                        hd_comboARCLIENT.Value = WmsEntity.ARCLIENT;
                                        break;
                                    case "truckname":   //杞﹀
                                        WmsEntity.TRUCKNAME = UnicodeToGB(STR[1].ToString().Replace("\"", ""));
                                        hd_comboTRUCKNAME.Value = WmsEntity.TRUCKNAME;
                                        break;
                                    case "opseaibsno":
                                        // ASSOCIATEDNO is stored raw, with no unescaping, and is
                                        // also copied into h_bsno.
                                        WmsEntity.ASSOCIATEDNO = STR[1].ToString().Replace("\"", "").Trim();
                                        h_opseaibsno.Value = WmsEntity.ASSOCIATEDNO;
                                        this.h_bsno.Value = WmsEntity.ASSOCIATEDNO;
                                        break;
                                    case "isJsFee":
                                        // bool.Parse accepts "true" or "false" in any letter case
                                        // and throws on other text. This checkbox later decides
                                        // whether SaveWoDetailAction computes fees and saves
                                        // details at all.
                                        this.ck_jsfee.Checked = bool.Parse(STR[1].ToString().Replace("\"", ""));
                                        break;
                                    case "oldcustfeedate":
                                        this.txt_oldcustFeeDate.Value = STR[1].ToString().Replace("\"", "");
                                        // The literal "0001-01-01 00:00:00" maps to
                                        // DateTime.MinValue. Any other text goes through
                                        // DateTime.Parse.
                                        WmsEntity.OLDCUSTFEEDATE = (this.txt_oldcustFeeDate.Value.Trim() == "0001-01-01 00:00:00") ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(this.txt_oldcustFeeDate.Value.Trim());
                                        break;
                                    default:
                                        break;

                                }
                            }
                            // STORAGENAME is taken from h_storage after the key loop. A storage
                            // value left from an earlier request therefore still applies when this
                            // JSON has no "storage" key, and a blank value becomes an empty
                            // string.
                            if (h_storage.Value.Equals(null) || h_storage.Value.Trim().Equals(""))
                            {
                                WmsEntity.STORAGENAME = "";
                            }
                            else
                            {
                                WmsEntity.STORAGENAME = h_storage.Value.Trim();
                            }
                         
                            WmsEntity.CREATEUSER = this.strShowName;
                            // Edit mode keeps the existing number from txt_outbsno and the GID
                            // from h_outgid. Otherwise a new GID comes from getBSNO and a new
                            // order number from the code rule, and all three page fields are
                            // updated so the detail step can read h_outbsno.
                            if (this.h_Handle.Value.Trim().Equals("edit"))
                            {
                                outBSNO = this.txt_outbsno.Value.Trim();
                                this.h_outbsno.Value = outBSNO;
                                outGId = this.h_outgid.Value.Trim();
                            }
                            else
                            {
                                outGId = getBSNO();
                                outBSNO = getCodeRuleWmsOut("出库单号", "BSNO");
                                this.h_outgid.Value = outGId;
                                this.h_outbsno.Value = outBSNO;
                                this.txt_outbsno.Value = outBSNO;
                            }
                            WmsEntity.GID = outGId;
                            WmsEntity.BSNO = outBSNO;
                        }
                    }

                }
            }

            // When the text has no "[" and "]" pair, a blank entity with no GID or BSNO is
            // returned.
            return WmsEntity;
        }          

        /// <summary>
        /// 22保存出库明细信息
        /// </summary>
        /// <param name="wmsOutEntity"></param>
        /// <returns></returns>
        private bool SaveWoDetailAction(WmsOutEntity wmsOutEntity)
        {
                // WoDetailEntities stays an empty list when WoDetailJSON is blank, so the loop
                // below has nothing to price or insert.
                IList<WmsOutDetailEntity> WoDetailEntities = new List<WmsOutDetailEntity>();
            if (!this.WoDetailJSON.Trim().Equals(""))
            {
                WoDetailEntities = ResolveWoDetailJSON(this.WoDetailJSON.Trim(), WoDetailEntities);
                this.WoDetailContainer.Value = "";
            }
            // tempArFee sums the fees of every detail that got a rate. The tier variables are
            // declared once and reset for each detail before its rate rows are walked.
            decimal tempArFee = 0;
            bool isSuccess = false;
            int tempIndex = 0;
            int tempSuccessNum = 0;
            int tempErrorNum = 0;
            int custDays = 0;
            int ci = 0;
            int gradebit = 0;
            decimal gradeval = 0;
            decimal gradevalall = 0;
            decimal gradevalsum = 0;

            string outbsno = "";
            string bsno = "";
            string query = "";
            WmsOutDetailDA wmsoutdetailDA = new WmsOutDetailDA();
            // Everything that follows runs only when the fee checkbox is ticked: pricing,
            // inserting details, updating stock and the second header update. With it unticked, no
            // detail row is written.
            if (ck_jsfee.Checked)
            {
                 
                if (WoDetailEntities != null)
                {

                    foreach (WmsOutDetailEntity wmsEntity in WoDetailEntities)
                    {
                        decimal GOODSPFSLNUM = wmsEntity.GOODSPFSL;
                        // Counts the days from the detail's in date ("indate") to the header's out
                        // date with GetDaysCount. Only a positive count leads to pricing.
                        int custDaysTemp = wmsoutdetailDA.GetDaysCount("day", wmsEntity.DODATE.ToString(), wmsOutEntity.DODATE.ToString());
                        if (custDaysTemp > 0)
                        {
                            wmsEntity.OUTBSNO = wmsOutEntity.BSNO;
                            // Reads the rate tiers stored under the detail's INBSNO, with quotes
                            // doubled, ordered by FEEGRADE. FEEUNIT is selected but not read
                            // below.
                            query = String.Format(@"SELECT FEEGRADE,FEESCALE,FEEPRICE,FEEUNIT  FROM wms_rate  where BSNO='{0}'  order by BSNO,FEEGRADE ", (wmsEntity.INBSNO ?? "").Replace("'", "''"));
                            DataSet dsRate = wmsoutdetailDA.GetRateListByCondition(query);
                            DataTable dsRateDT = new DataTable();
                            if (dsRate != null)
                            {
                                // Each row is one tier. FEEGRADE is the tier number, FEESCALE is
                                // the cumulative day limit the tier reaches, and FEEPRICE is the
                                // price per unit per day.
                                dsRateDT = dsRate.Tables[0];

                                if (dsRateDT.Rows.Count > 0)
                                {
                                    // ci holds the day limit of the previous tier. It and the
                                    // running sums restart at zero for each detail.
                                    ci = 0;
                                    custDays = 0;
                                    gradebit = 0;
                                    gradeval = 0;
                                    gradevalall = 0;
                                    gradevalsum = 0;
                                    foreach (DataRow dr in dsRateDT.Rows)
                                    {
                                        gradebit = int.Parse(dr["FEEGRADE"].ToString());
                                        custDays = int.Parse(dr["FEESCALE"].ToString());
                                        gradeval = decimal.Parse(dr["FEEPRICE"].ToString());


                                        // Example with quantity 10, 25 days, tiers (1,10,0.5) and
                                        // (2,20,0.3): tier 1 gives 10*0.5*10=50 and sets ci=10,
                                        // then tier 2 gives 10*0.3*(20-10)=30. With 7 days, tier 1
                                        // gives 10*0.5*7=35 and the loop breaks.
                                        if (gradebit.Equals(1))
                                        {
                                            if (custDaysTemp > custDays)
                                            {
                                                // Because ci starts at 0, charging custDays days
                                                // here is the same as charging the full width of the
                                                // first tier.
                                                gradevalall = GOODSPFSLNUM * gradeval * custDays;
                                                gradevalsum += gradevalall;
                                                ci = custDays;
                                            }
                                            else
                                            {
                                                gradevalall = GOODSPFSLNUM * gradeval * (custDaysTemp - ci);
                                                gradevalsum += gradevalall;
                                                ci = custDays;
                                                break;
                                            }
                                        }
                                        else if (gradebit > 1)
                                        {
                                            if (custDaysTemp > custDays)
                                            {
                                                gradevalall = GOODSPFSLNUM * gradeval * (custDays - ci);
                                                gradevalsum += gradevalall;
                                                ci = custDays;
                                            }
                                            else
                                            {
                                                gradevalall = GOODSPFSLNUM * gradeval * (custDaysTemp - ci);
                                                gradevalsum += gradevalall;
                                                ci = custDays;
                                                break;
                                            }
                                        }
                                    }
                                    // Days beyond the last tier are charged at the last tier's
                                    // price. In the 25-day example, 10*0.3*(25-20)=15, for a total
                                    // of 95. After a break custDays is at least custDaysTemp, so
                                    // this adds nothing.
                                    if (custDaysTemp > custDays)
                                    {
                                        gradevalall = GOODSPFSLNUM * gradeval * (custDaysTemp - custDays);
                                        gradevalsum += gradevalall;
                                    }
                                    tempArFee += gradevalsum;
                                    // The detail's DODATE is replaced by the out date only after
                                    // the day count above has used the in date.
                                    wmsEntity.DODATE = wmsOutEntity.DODATE;
                                    wmsEntity.GOODSOUTFEE = gradevalsum;
                                    // Only the receivable fee is computed. The payable fee is set
                                    // to zero.
                                    wmsEntity.GOODSOUTFEEAP = 0;
                                }
                                else
                                {
                                }
                            }
                        }
                        else
                        {
                        }

                        // Details that already carry a GID from "wmsoutdetailgid" were stored on
                        // an earlier save and are not inserted again. New details get a new GID
                        // and detail number.
                        if (!string.IsNullOrEmpty(wmsEntity.GID))
                        {
                            // A detail that already has a GID is not inserted again and does not
                            // update stock, but its fee has already been added to tempArFee, so it
                            // still counts toward the header total.
                            continue;
                        }
                        // The new detail GID is a fresh Guid string, and its BSNO comes from the
                        // detail code rule.
                        bsno = System.Guid.NewGuid().ToString();
                        outbsno = getCodeRuleWmsOutDetail("出库明细单号", "BSNO");
                        wmsEntity.GID = bsno;
                        wmsEntity.BSNO = outbsno;
                        // OUTBSNO is set again from h_outbsno, which ResolveWoJSON filled. This
                        // replaces the header BSNO assigned during pricing.
                        wmsEntity.OUTBSNO = this.h_outbsno.Value;
                        isSuccess = wmsoutdetailDA.Add(wmsEntity, "");
                        tempIndex++;
                        if (isSuccess == true)
                        {
                            tempSuccessNum++;
                            WmsInDA WmsEntity = new WmsInDA();
                            // After each successful insert, the detail's quantity, pack count and
                            // INBSNO go to WmsInDA.Update. Its result is kept only in a local.
                            bool wmsinda = WmsEntity.Update(wmsEntity.GOODSPFSL, wmsEntity.GOODSPACKPFSL, wmsEntity.INBSNO);
                        }
                        else
                        {
                            tempErrorNum++;
                        }
                    }

                    // The summed fee is written to the page and to the header, and the header is
                    // updated a second time. This also works in add mode, because the first save
                    // already stored it under its GID.
                    h_outfee.Value = tempArFee.ToString();
                    wmsOutEntity.GOODSOUTFEE = tempArFee;
                    wmsOutEntity.GOODSOUTFEEAP = 0;
                    WmsOutDA WmsDA = new WmsOutDA();
                    isSuccess = WmsDA.Update(wmsOutEntity, "");

                    
                    // Refreshes the visible fields from the hidden ones that parsing and saving
                    // filled.
                    this.txt_outbsno.Value = this.h_outbsno.Value;
                    this.txt_outdate.Value = this.h_outdate.Value;
                    string customer_out = this.h_customer.Value;
                    string goods_out = this.h_goods.Value;
                    this.txt_goodsmodel.Value = this.h_goodsmodel.Value;
                    this.h_packnum.Value = wmsOutEntity.GOODSPACKPFSL.ToString();
                }
            }
            h_post.Value = "";  
            // Returns true whatever the outcome of the inserts or the header update.
            return true;
        }
       
        /// <summary>
        /// 23解析出库详细信息
        /// </summary>
        /// <param name="tempJSON"></param>
        /// <returns></returns>
        private IList<WmsOutDetailEntity> ResolveWoDetailJSON(string tempJSON, IList<WmsOutDetailEntity> tempWoDetailEntities)
        {
            string tempContainer = "";
            // 淇濊瘉浼犲叆瀛楃涓插瓨鍦ㄦ眹鐜囦俊鎭 灏嗗紑濮嬩綅缃埌缁撴潫浣嶇疆鎴彇鍑烘潵
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                // Example: [{"inbsno":"X1","outnum":"2"},{"inbsno":"X2","outnum":"3"}] splits on
                // "},{" into {"inbsno":"X1","outnum":"2" and "inbsno":"X2","outnum":"3"}. The
                // remaining braces are removed in the loop.
                tempContainer = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                // 鍘诲敖}鍜
                string[] ContainerStr = tempContainer.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (ContainerStr.Length > 0)
                {
                    for (int Index = 0; Index < ContainerStr.Length; Index++)
                    {
                        ContainerStr[Index] = ContainerStr[Index].ToString().Replace("{", "");
                        ContainerStr[Index] = ContainerStr[Index].ToString().Replace("}", "");
                        // 鍘诲敖鍥犱负欙謦妗嗘灦姣忕殑瀛楁
                        string tempStr = ContainerStr[Index];
                        // 鍘诲敖…浜,
                        string[] temp = System.Text.RegularExpressions.Regex.Split(tempStr, ",(?=\"[^\"]*\":)");

                        // 鍒ゆ柇鏁扮粍瀛楁鏁伴噺锛屼笉涓0鍒欐墽琛
                        if (temp.Length > 0)
                        {
                            // Unlike the header parser, each object gets its own entity here, and
                            // the entity is appended to the caller's list.
                            WmsOutDetailEntity WmsDetailEntity = new WmsOutDetailEntity();
                            // 寰幆鍘昏皩瀛楁…琛
                            for (int i = 0; i < temp.Length; i++)
                            {
                                string temps = temp[i];
                                string[] STR = temps.Split(new char[] { ':' }, 2);
                                switch (STR[0].Replace("\"", ""))
                                {
                                    case "cust": //瀹㈡埛
                                        WmsDetailEntity.CUSTOMERNAME = UnicodeToGB(STR[1].ToString().Replace("\"", ""));
                                        break;
                                    case "outcus": //瀹㈡埛
                                        WmsDetailEntity.CLIENTNAMEOLD = UnicodeToGB(STR[1].ToString().Replace("\"", ""));
                                        break;
                                    case "inbsno": //褰撳墠鍏宠仈缂栧彿
                                        WmsDetailEntity.INBSNO = STR[1].ToString().Replace("\"", "");
                                        break;
                                    case "wmsoutdetailgid": //渚涜兘鍔涙胺敱関D
                                        // A non-blank GID marks a detail that is already stored.
                                        // Its BSNO is looked up in wms_out_detail, and
                                        // SaveWoDetailAction skips inserting it.
                                        string tempGid = STR[1].ToString().Replace("\"", "");
                                        if (tempGid.Trim() != "")
                                        {
                                            WmsDetailEntity.GID = tempGid;
                                            WmsDetailEntity.BSNO = T_ALL_DA.GetStrSQL("BSNO", "select top 1 BSNO from wms_out_detail where gid='" + tempGid.Replace("'", "''") + "'");
                                        }
                                        break;
                                    case "indate": //鏃ユ湡
                                        // The "indate" value goes into DODATE and is the start
                                        // date of the day count in SaveWoDetailAction.
                                        WmsDetailEntity.DODATE = DateTime.Parse(STR[1].ToString().Replace("\"", ""));
                                        break;
                                    case "goodsname": //浣
                                        WmsDetailEntity.GOODSNAME = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "goodsmodel": //瀹㈡埛
                                        WmsDetailEntity.GOODSMODEL = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "truckno":  //鏈
                                        WmsDetailEntity.TRUCKNO = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(STR[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "outnum":  //鏈
                                        // A blank quantity becomes 0. Otherwise the quantity goes
                                        // through Round with 4, as in the header.
                                        decimal tempOutNum = STR[1].ToString().Replace("\"", "").ToString().Trim() != "" ? decimal.Parse(STR[1].ToString().Replace("\"", "").Trim()) : 0;
                                        WmsDetailEntity.GOODSPFSL = decimal.Parse(Round(tempOutNum, 4).ToString());
                                        break;

                                    case "outpacknum":  //涔欐湭纭畾
                                        // A blank pack count becomes 0. Unlike the header, the
                                        // pack count is kept as a decimal and not rounded.
                                        WmsDetailEntity.GOODSPACKPFSL = STR[1].ToString().Replace("\"", "").ToString().Trim() != "" ? decimal.Parse(STR[1].ToString().Replace("\"", "").ToString()) : 0;

                                        break;
                                    case "storage": //瀛樻斁鍦ㄥ簱瀹
                                        WmsDetailEntity.STORAGENAME = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "remark":  //鏈
                                        WmsDetailEntity.REMARK = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(STR[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "opseaibsno":
                                        WmsDetailEntity.ASSOCIATEDNO = STR[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "custparent":
                                        WmsDetailEntity.CUSTOMERNAMEPARENT = STR[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "arfee":
                                        WmsDetailEntity.ARFEE = STR[1].ToString().Replace("\"", "").ToString().Trim() != "" ? decimal.Parse(STR[1].ToString().Replace("\"", "").ToString()) : 0;
                                        break;
                                    case "apfee":
                                        WmsDetailEntity.APFEE = STR[1].ToString().Replace("\"", "").ToString().Trim() != "" ? decimal.Parse(STR[1].ToString().Replace("\"", "").ToString()) : 0;
                                        break;
                                    case "startbillingdate":  //鏈
                                        // A blank billing date becomes DateTime.MinValue. Any
                                        // other text goes through DateTime.Parse.
                                        WmsDetailEntity.STARTBILLINGDATE = (STR[1].ToString().Replace("\"", "") != "") ? DateTime.Parse(STR[1].ToString().Replace("\"", "")) : DateTime.Parse("0001-01-01 00:00:00");
                                        break;
                                    case "startbillingdateap":  //鏈
                                        WmsDetailEntity.STARTBILLINGDATEAP = (STR[1].ToString().Replace("\"", "") != "") ? DateTime.Parse(STR[1].ToString().Replace("\"", "")) : DateTime.Parse("0001-01-01 00:00:00");
                                        break;
                                    case "goodsstandard": //瑙勬牸
                                        WmsDetailEntity.GOODSSTANDARD = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(STR[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "goodsgrade": //绛夌骇
                                        WmsDetailEntity.GOODSGRADE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(STR[1].ToString().Replace("\"", "").Trim())));
                                        break;
                                    case "goodsslice": //鍒嗗尯鍙傦丯0鍒嗗尯1
                                        WmsDetailEntity.GOODSSLICE = STR[1].ToString().Replace("\"", "").ToString().Trim() != "" ? decimal.Parse(STR[1].ToString().Replace("\"", "").ToString()) : 0;
                                        break;
                                    default:
                                        break;

                                }
                            }
                            // Both branches overwrite STORAGENAME, so the "storage" key from the
                            // JSON never survives. A non-blank h_storage wins, and otherwise a
                            // single space is stored, not an empty string.
                            if (!this.h_storage.Value.ToString().Equals("") && !h_storage.Value.Equals(null))
                            {
                                WmsDetailEntity.STORAGENAME = this.h_storage.Value.ToString();

                            }
                            else
                            {
                                WmsDetailEntity.STORAGENAME = " ";
                            }
                            // CREATEUSER comes from strShowName, the same value the header uses.
                            WmsDetailEntity.CREATEUSER = this.strShowName;
                            tempWoDetailEntities.Add(WmsDetailEntity);
                        }
                    }
                }
            }
            return tempWoDetailEntities;
        }

        /// <summary>
        /// 17解析费用JSON
        /// </summary>
        /// <param name="tempJSON"></param>
        /// <param name="tempFeeEntities"></param>
        /// <returns></returns>
        private IList<FeeEntity> ResolveFeeJSON(string tempJSON, IList<FeeEntity> tempFeeEntities)
        {
            // Uses the same bracket slicing and splitting as the outbound parsers and produces one
            // FeeEntity per object.
            string tempContainer = "";
            // 淇濊瘉浼犲叆瀛楃涓插瓨鍦ㄦ眹鐜囦俊鎭 灏嗗紑濮嬩綅缃埌缁撴潫浣嶇疆鎴彇鍑烘潵
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                tempContainer = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                // 鍘诲敖}鍜
                string[] ContainerStr = tempContainer.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (ContainerStr.Length > 0)
                {
                    for (int Index = 0; Index < ContainerStr.Length; Index++)
                    {
                        ContainerStr[Index] = ContainerStr[Index].ToString().Replace("{", "");
                        ContainerStr[Index] = ContainerStr[Index].ToString().Replace("}", "");
                        // 鍘诲敖鍥犱负欙謦妗嗘灦姣忕殑瀛楁
                        string tempStr = ContainerStr[Index];
                        // 鍘诲敖…浜,
                        string[] temp = System.Text.RegularExpressions.Regex.Split(tempStr, ",(?=\"[^\"]*\":)");

                        // 鍒ゆ柇鏁扮粍瀛楁鏁伴噺锛屼笉涓0鍒欐墽琛
                        if (temp.Length > 0)
                        {
                            FeeEntity feeEntity = new FeeEntity();
                            // 寰幆鍘昏皩瀛楁…琛
                            for (int i = 0; i < temp.Length; i++)
                            {
                                string temps = temp[i];
                                string[] STR = temps.Split(new char[] { ':' }, 2);
                                switch (STR[0].Replace("\"", ""))
                                {
                                    case "id":  //鏈
                                        feeEntity.GID = STR[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "type":  //鏈
                                        // int.Parse throws FormatException if "type" is blank or
                                        // not a whole number. The decimal keys below behave the
                                        // same way.
                                        feeEntity.FeeType = int.Parse(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "bsno":  //鏈
                                        feeEntity.BSNO = STR[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "outbsno":  //鏈
                                        feeEntity.WMSOUTBSNO = STR[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "status":  //鏈
                                        // The posted "status" is ignored. FeeStatus is set to 1
                                        // for every parsed fee further down.
                                        break;
                                    case "fname":  //鏈
                                        feeEntity.FeeName = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "cust":  //鏈
                                        feeEntity.CustomerName = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "unit":  //鏈
                                        string tempUnit = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        // Both the literal text "null" and a blank value give an
                                        // empty Unit.
                                        if (!tempUnit.Equals("null") && !tempUnit.Equals(""))
                                        {
                                            feeEntity.Unit = tempUnit;
                                        }
                                        else
                                        {
                                            feeEntity.Unit = "";
                                        }
                                        break;
                                    case "price":  //鏈
                                        feeEntity.UnitPrice = decimal.Parse(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "quant":  //鏈
                                        feeEntity.Quantity = decimal.Parse(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "com":  //鏈
                                        feeEntity.CommissionRate = decimal.Parse(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "amount":  //鏈
                                        feeEntity.Amount = decimal.Parse(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "cur":  //鏈
                                        feeEntity.Currency = STR[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "rate":  //鏈
                                        feeEntity.ExchangeRate = decimal.Parse(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "frt":  //鏈
                                        feeEntity.FeeFrt = STR[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "remark":  //鏈
                                        feeEntity.Remark = UnicodeToGB(STR[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "isadv":  //鏈
                                        // Only the text "1" sets IsAdvancePay to true. Any other
                                        // value sets it to false.
                                        feeEntity.IsAdvancePay = (STR[1].ToString().Replace("\"", "").Trim().Equals("1") ? 1 : 0) != 0;
                                        break;
                                    default:
                                        break;

                                }
                            }

                            // strSeaBSNO is a page field shared beyond this method. After the loop
                            // it holds the BSNO of the last fee parsed.
                            strSeaBSNO = feeEntity.BSNO;
                            feeEntity.EnterOperator = this.strUserID;
                            feeEntity.FeeStatus = 1;
                            tempFeeEntities.Add(feeEntity);
                        }
                    }
                }
            }
            return tempFeeEntities;
        }
        #endregion

        /// <summary>
        /// Unicode杞琽b2312
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB(string text)
        {
            System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
            text = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(text.Trim())));

            return text;
        }

        /// <summary>
        /// Unicode杞琽b2312
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB_Old(string text)
        {
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                System.Text.StringBuilder unicodestring = new System.Text.StringBuilder();

                foreach (System.Text.RegularExpressions.Match ma in mc)
                {
                    string v = ma.Value;
                    if (v.IndexOf(@"\") >= 0)
                    {
                        string word = v.Substring(2);
                        byte[] codes = new byte[2];
                        int code = Convert.ToInt32(word.Substring(0, 2), 16);
                        int code2 = Convert.ToInt32(word.Substring(2), 16);
                        codes[0] = (byte)code2;
                        codes[1] = (byte)code;
                        unicodestring.Append(System.Text.Encoding.Unicode.GetString(codes));
                    }
                    else
                    {
                        unicodestring.Append(v);
                    }
                }
                return unicodestring.ToString();
            }
            else
            {
                // When nothing matches, for example "--", the input is returned as it is.
                return text;
            }
        }
    }
}
