/*
 * Checks selected shipment records before an EDI export and returns a plain-text report of every
 * required field that is empty or malformed. Page_Load requires USERID in session, reads the id
 * list and option flags from the query string, and runs isExport only when handle is isexport; any
 * other handle gets an empty reply. isExport loads each record by GID and gathers its problems
 * into separate buckets. A failing record becomes one line starting with its master bill number.
 * An empty reply means every record passed, while a vessel or voyage that differs across the
 * selection ends the check with a single message instead.
 */
namespace CalbeRo.FeeCodes
{
    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using System;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;

    public class INTTRAEDIExportAdapter : Page
    {
        public string shandle = "";
        /// <summary>
        /// Holds the response body, and inside isExport it is also reused as the per-record list of
        /// empty required fields. Page_Load replaces it with isExport's return value.
        /// </summary>
        public string strPortName = "";
        public string strUserID = "";
        /// <summary>
        /// Comma-separated GIDs of the records to check.
        /// </summary>
        public string strGIDS = "";
        /// <summary>
        /// When "1", cargo-detail and container rows are checked as well, and the issue place and
        /// its code become required.
        /// </summary>
        public string sRadioGroup1 = "";
        public string sRadioGroup3 = "";
        public string strBSNO = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without USERID in session is transferred to the error page.
            if (this.Session["USERID"] != null)
            {
                this.strUserID = this.Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (this.Request.QueryString["handle"] != null)
            {
                this.shandle = this.Request.QueryString["handle"].ToString();
            }
            if (this.Request.QueryString["ids"] != null)// GID
            {
                this.strGIDS = this.Request.QueryString["ids"].ToString();
            }
            if (this.Request.QueryString["sRadioGroup1"] != null)
            {
                this.sRadioGroup1 = this.Request.QueryString["sRadioGroup1"].ToString();
            }
            if (this.Request.QueryString["sRadioGroup3"] != null)
            {
                this.sRadioGroup3 = this.Request.QueryString["sRadioGroup3"].ToString();
            }
            if (this.Request.QueryString["bsno"] != null)
            {
                this.strBSNO = this.Request.QueryString["bsno"].ToString();
            }

            UnicodeEncoding unicode = new UnicodeEncoding();
            // Only isexport triggers work. Any other or empty handle writes the initial empty
            // strPortName.
            if (shandle.Trim() != "")
            {
                if (shandle.Trim() == "isexport")
                {
                    this.strPortName = this.isExport();
                }
            }
            // The reply is plain text. Report lines are separated by CRLF.
            this.Response.ContentType = "text/plain";
            this.Response.Write(this.strPortName);
        }

        /// <summary>
        /// Builds the report record by record. The buckets are reset at the top of each pass so one
        /// record's findings never leak into the next. strVessel and strVoyno survive across passes
        /// so every record is compared with the first.
        /// </summary>
        protected string isExport()
        {
            SeaExportInfoDA s_seaexport = new SeaExportInfoDA();
            T_ALL_DA t_all_da = new T_ALL_DA();
            EDIExportDA mydata = new EDIExportDA();
            TopSeaeEntity Entity = new TopSeaeEntity();
            
            string strReturnInfo = ""; // 返回的验证信息
            string strMbl = ""; // 含中文字符的字段
            // sError collects complete sentences that are appended as they are. The other buckets
            // hold field names, each ending in the 、 separator that is trimmed before output.
            string sError = "";
            string strLineError = ""; // 每行超长的字段
            string strHsError = ""; // 货物明细的验证信息
            // Holds an EDI code looked up first for the freight term and later for the package
            // kind. Empty means no mapping was found.
            string strExpC = "";
            string strVessel = "";
            string strVoyno = "";

            // Empty entries are dropped, so an ids value of only commas checks nothing and returns
            // an empty string.
            string[] GIDArray = this.strGIDS.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < GIDArray.Length; i++)
            {
                this.strPortName = "";// 不能为空的字段
                sError = "";
                strMbl = "";
                strLineError = "";
                strHsError = "";
                strExpC = "";

                Entity = s_seaexport.GetID(GIDArray[i].ToString().Trim());
                if (Entity.MBLNO.ToString().Trim() == "")
                {
                    strPortName += "主提单号、";
                }
                if (Entity.VESSEL.ToString().Trim() == "")
                {
                    strPortName += "船名、";
                }
                else
                {
                    // The first record's vessel becomes the reference. A later record with a
                    // different vessel returns just the mismatch message and discards the report
                    // built so far. If the first record has no vessel, the reference stays empty,
                    // so any later non-empty vessel triggers the mismatch.
                    if (i == 0)
                    {
                        strVessel = Entity.VESSEL.ToString().Trim();
                    }
                    else
                    {
                        if (strVessel.Trim() != Entity.VESSEL.ToString().Trim())
                        {
                            strPortName = "请注意：只能导出同一船名、航次的业务！";
                            return strPortName;
                        }
                    }
                }
                if (Entity.VOYNO.ToString().Trim() == "")
                {
                    strPortName += "航次、";
                }
                else
                {
                    // Voyage follows the same rule as vessel, using strVoyno as the reference.
                    if (i == 0)
                    {
                        strVoyno = Entity.VOYNO.ToString().Trim();
                    }
                    else
                    {
                        if (strVoyno.Trim() != Entity.VOYNO.ToString().Trim())
                        {
                            strPortName = "请注意：只能导出同一船名、航次的业务！";
                            return strPortName;
                        }
                    }
                }
                if (Entity.VESSELID.ToString().Trim() == "")
                {
                    strPortName += "船舶呼号、";
                }
                if (Entity.PORTLOADID.ToString().Trim() == "")
                {
                    strPortName += "装货港代码、";
                }
                if (Entity.PORTDISCHARGEID.ToString().Trim() == "")
                {
                    strPortName += "卸货港代码、";
                }
                if (Entity.PLACEDELIVERYID.ToString().Trim() == "")
                {
                    strPortName += "交货地代码、";
                }
                if (Entity.DESTINATIONID.ToString().Trim() == "")
                {
                    strPortName += "目的地代码、";
                }
                if (Entity.PORTLOAD.ToString().Trim() == "")
                {
                    strPortName += "装货港、";
                }
                if (Entity.PORTDISCHARGE.ToString().Trim() == "")
                {
                    strPortName += "卸货港、";
                }
                if (Entity.PLACEDELIVERY.ToString().Trim() == "")
                {
                    strPortName += "交货地、";
                }
                if (Entity.SERVICE.ToString().Trim() == "")
                {
                    strPortName += "交货条款、";
                }
                // The record's BLFRT must map to a non-empty EDICODE in code_frt. Otherwise the
                // payment code is listed as missing.
                strExpC = t_all_da.GetStrSQL("EDICODE", "select EDICODE from code_frt where FRT='" + Entity.BLFRT.ToString().Trim().Replace("'", "''") + "'").Trim();
                if (strExpC.Trim() == "")
                {
                    strPortName += "付款方式代码、";
                }

                if (Entity.SHIPPER.ToString().Trim() == "")
                {
                    strPortName += "发货人内容、";
                }
                else
                {
                    // When getISCN reports true for the text, the field name goes to strMbl. That
                    // bucket is later reported with the no-Chinese-characters sentence.
                    if (mydata.getISCN(Entity.SHIPPER.ToString().Trim()) == true)
                    {
                        strMbl += "发货人内容、";
                    }
                    // Each CRLF-separated line may hold at most 36 characters. The first longer
                    // line flags the field once and stops the scan. Example: one 37-character line
                    // adds 发货人内容、 to strLineError.
                    string[] shipper_ArrayStr = Entity.SHIPPER.ToString().Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string shipperAr in shipper_ArrayStr)
                    {
                        if (shipperAr.Length > 36)
                        {
                            strLineError += "发货人内容、";
                            break;
                        }
                    }
                }

                // Consignee and notify party follow the shipper's pattern: empty means a missing
                // required field; otherwise the character check and the 36-character line check
                // apply.
                if (Entity.CONSIGNEE.ToString().Trim() == "")
                {
                    strPortName += "收货人内容、";
                }
                else
                {
                    if (mydata.getISCN(Entity.CONSIGNEE.ToString().Trim()) == true)
                    {
                        strMbl += "收货人内容、";
                    }
                    string[] con_ArrayStr = Entity.CONSIGNEE.ToString().Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string conArray in con_ArrayStr)
                    {
                        if (conArray.Length > 36)
                        {
                            strLineError += "收货人内容、";
                            break;
                        }
                    }
                }

                if (Entity.NOTIFYPARTY.ToString().Trim() == "")
                {
                    strPortName += "通知人内容、";
                }
                else
                {
                    if (mydata.getISCN(Entity.NOTIFYPARTY.ToString().Trim()) == true)
                    {
                        strMbl += "通知人内容、";
                    }
                    string[] notify_ArrayStr = Entity.NOTIFYPARTY.ToString().Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string notifyArray in notify_ArrayStr)
                    {
                        if (notifyArray.Length > 36)
                        {
                            strLineError += "通知人内容、";
                            break;
                        }
                    }
                }
                // With option "1", every op_seae_hs row for the record's BSNO is checked, and its
                // package kinds are translated through code_package. When GetAllSQL returns null,
                // the record's own cargo fields are checked instead.
                if (this.sRadioGroup1.Trim() == "1")
                {
                    DataSet ds = t_all_da.GetAllSQL("select *,pkEDICODE1=(select EDICODE from code_package where PKGS=op_seae_hs.KINDPKGS1),pkEDICODE2=(select EDICODE from code_package where PKGS=op_seae_hs.KINDPKGS2) from op_seae_hs where bsno='" + Entity.BSNO.ToString().Trim().Replace("'", "''") + "'");
                    if (ds != null)
                    {
                        foreach (DataTable dt in ds.Tables)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Findings are appended per row, so a field name repeats once for
                                // each failing row. They are reported in their own sentence
                                // through strHsError.
                                if (dr["CARGOID"].ToString().Trim() == "")
                                {
                                    strHsError += "货物标识、";
                                }
                                if (dr["PKGS1"].ToString().Trim() == "")
                                {
                                    strHsError += "第一层包装件数、";
                                }
                                if (dr["pkEDICODE1"].ToString().Trim() == "")
                                {
                                    strHsError += "第一层包装类型、";
                                }
                                if (dr["NOPKGS1"].ToString().Trim() == "")
                                {
                                    strHsError += "第一层包装说明、";
                                }
                                if (dr["CARGOGROSSWT1"].ToString().Trim() == "")
                                {
                                    strHsError += "第一层包装皮重、";
                                }
                                if (dr["CARGOMEASUREMENT1"].ToString().Trim() == "")
                                {
                                    strHsError += "第一层包装尺码、";
                                }
                                if (dr["KGS"].ToString().Trim() == "")
                                {
                                    strHsError += "货净重、";
                                }
                                if (dr["CBM"].ToString().Trim() == "")
                                {
                                    strHsError += "货物体积、";
                                }
                            }
                        }
                    }
                    else
                    {
                        // Findings from the fallback check join the required-field list, not
                        // strHsError.
                        if (Entity.CARGOID.ToString().Trim() == "")
                        {
                            strPortName += "货物标识、";
                        }
                        if (Entity.PKGS.ToString().Trim() == "")
                        {
                            strPortName += "包装件数、";
                        }
                        if (Entity.KINDPKGS.ToString().Trim() == "")
                        {
                            strPortName += "包装类型、";
                        }
                        if (Entity.NOPKGS.ToString().Trim() == "")
                        {
                            strPortName += "包装说明、";
                        }
                        if (Entity.CBM.ToString().Trim() == "")
                        {
                            strPortName += "包装尺码、";
                        }
                        if (Entity.KGS.ToString().Trim() == "")
                        {
                            strPortName += "货净重、";
                        }
                        if (Entity.CBM.ToString().Trim() == "")
                        {
                            strPortName += "货物体积、";
                        }
                    }
                }

                // Cargo id D requires the hazard fields and R the temperature fields. Any other id
                // adds no extra checks.
                if (Entity.CARGOID.ToString().Trim() == "D")
                {
                    if (Entity.DCLASS.ToString().Trim() == "")
                    {
                        strPortName += "危险品分类、";
                    }
                    if (Entity.DUNNO.ToString().Trim() == "")
                    {
                        strPortName += "联合国危险品编号、";
                    }
                    else
                    {
                        // Only the length is tested, so any 4-character value passes. The finding
                        // is a full sentence placed in sError.
                        if (Entity.DUNNO.ToString().Trim().Length != 4)
                        {
                            sError += "联合国危险品编号必须是4位数字、";
                        }
                    }
                    if (Entity.DPAGE.ToString().Trim() == "")
                    {
                        strPortName += "危险品页号、";
                    }
                    if (Entity.DLABEL.ToString().Trim() == "")
                    {
                        strPortName += "危险品标签、";
                    }
                    if (Entity.LINKMAN.ToString().Trim() == "")
                    {
                        strPortName += "危险品联系人、";
                    }
                }
                else if (Entity.CARGOID.ToString().Trim() == "R")
                {
                    if (Entity.TEMPID.ToString().Trim() == "")
                    {
                        strPortName += "温度计量单位、";
                    }
                    if (Entity.TEMPSET.ToString().Trim() == "")
                    {
                        strPortName += "设置温度、";
                    }
                }
                // Marks use the same three checks as shipper: empty, character check, and the
                // 36-character line limit.
                if (Entity.MARKS.ToString().Trim() == "")
                {
                    strPortName += "唛头、";
                }
                else
                {
                    if (mydata.getISCN(Entity.MARKS.ToString().Trim()) == true)
                    {
                        strMbl += "唛头、";
                    }
                    string[] markAr = Entity.MARKS.ToString().Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string marksArray in markAr)
                    {
                        if (marksArray.Length > 36)
                        {
                            strLineError += "唛头、";
                            break;
                        }
                    }
                }
                // The description gets only the emptiness and character checks, with no
                // line-length limit.
                if (Entity.DESCRIPTION.ToString().Trim() == "")
                {
                    strPortName += "货物描述、";
                }
                else
                {
                    if (mydata.getISCN(Entity.DESCRIPTION.ToString().Trim()) == true)
                    {
                        strMbl += "货物描述、";
                    }
                }

                string strCtnError = ""; // 箱的验证信息
                if (this.sRadioGroup1.Trim() == "1")
                {
                    // Rows are ordered by CTNALL. isnull falls back to CTNALL when code_ctn has no
                    // EDICODE for it, so the size-type check fails only when both the mapping and
                    // CTNALL are empty.
                    DataSet ds = t_all_da.GetAllSQL("select *,EDICODE=isnull((select EDICODE from code_ctn where ctn=op_ctn.CTNALL),CTNALL),pkEDICODE=(select EDICODE from code_package where pkgs=op_ctn.KINDPKGS) from op_ctn where BSNO='" + Entity.BSNO.ToString().Trim().Replace("'", "''") + "' order by CTNALL");
                    if (ds != null)
                    {
                        foreach (DataTable dt in ds.Tables)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr["CNTRNO"].ToString().Trim() == "")
                                {
                                    strCtnError += "集装箱箱号、";
                                }
                                if (dr["EDICODE"].ToString().Trim() == "")
                                {
                                    strCtnError += "集装箱尺寸类型、";
                                }
                                if (dr["PKGS"].ToString().Trim() == "")
                                {
                                    strCtnError += "集装箱货物件数、";
                                }
                                if (dr["pkEDICODE"].ToString().Trim() == "")
                                {
                                    strCtnError += "集装箱包装类型代码、";
                                }
                                if (dr["KGS"].ToString().Trim() == "")
                                {
                                    strCtnError += "集装箱箱内货重、";
                                }
                                if (dr["TAREWEIGHT"].ToString().Trim() == "")
                                {
                                    strCtnError += "集装箱箱皮重、";
                                }
                                if (Entity.SOURCECODE.ToString().Trim() == "")
                                {
                                    strCtnError += "集装箱箱皮重、";
                                }
                            }
                        }
                    }
                }

                // Container findings join the required-field list rather than getting a sentence
                // of their own.
                strPortName += strCtnError; // 货柜的验证

                if (Entity.BLFRT.ToString().Trim() == "")
                {
                    strPortName += "运费条款、";
                }
                if (Entity.BLTYPE.ToString().Trim() == "")
                {
                    strPortName += "提单类型、";
                }
                // A date whose text contains 0001 counts as unset, since DateTime.MinValue falls
                // in year 0001.
                if ((Entity.ISSUEDATE.ToString().Trim() == "") || (Entity.ISSUEDATE.ToString().Trim().IndexOf("0001") > -1))
                {
                    strPortName += "签发日期、";
                }
                if (Entity.NOBILL.ToString().Trim() == "")
                {
                    strPortName += "正本提单份数、";
                }
                if (Entity.ISSUETYPE.ToString().Trim() == "")
                {
                    strPortName += "签单方式、";
                }
                if ((Entity.ETD.ToString().Trim() == "") || (Entity.ETD.ToString().Trim().IndexOf("0001") > -1))
                {
                    strPortName += "开船日期、";
                }
                else
                {
                    // The cutoff is the database server's date minus 120 days, read back as
                    // yyyy-mm-dd, and ETD's time part is dropped first. An ETD 121 days back is
                    // earlier than the cutoff and fails. One 120 days back equals the cutoff and
                    // passes.
                    DateTime DT_etd = DateTime.Parse(Entity.ETD.ToString("yyyy-MM-dd").Trim());
                    DateTime DT_sysdate = DateTime.Parse(t_all_da.GetStrSQL("sdate", "select convert(char(10),getdate()-120,20) as sdate ").Trim());
                    if (DT_etd < DT_sysdate)
                    {
                        sError += "开船日期必须在今日的120天内！";
                    }
                }
                if (Entity.KINDPKGS.ToString().Trim() == "")
                {
                    strPortName += "包装、";
                }
                // The package kind must map to a non-empty EDICODE in code_package, in addition to
                // being filled in above.
                strExpC = t_all_da.GetStrSQL("EDICODE", "select EDICODE from code_package where PKGS='" + Entity.KINDPKGS.ToString().Trim().Replace("'", "''") + "'").Trim();
                if (strExpC.Trim() == "")
                {
                    strPortName += "包装类型编码 、";
                }
                if (Entity.PKGS.ToString().Trim() == "")
                {
                    strPortName += "件数、";
                }
                if (Entity.KGS.ToString().Trim() == "")
                {
                    strPortName += "毛重、";
                }
                if (Entity.CBM.ToString().Trim() == "")
                {
                    strPortName += "尺码、";
                }
                // Payment place is missing only when PREPARDAT and PAYABLEAT are both blank.
                if ((Entity.PREPARDAT.ToString().Trim() == "") && (Entity.PAYABLEAT.ToString().Trim() == ""))
                {
                    strPortName += "付款地点、";
                }
                if (Entity.SERVICE.ToString().Trim() == "")
                {
                    strPortName += "运输条款、";
                }
                if (Entity.CONTRACTNO.ToString().Trim() == "")
                {
                    strPortName += "运费协议号、";
                }
                // Issue place and its code are required only when option "1" is chosen.
                if (this.sRadioGroup1 == "1")
                {
                    if (Entity.ISSUEPLACE.ToString().Trim() == "")
                    {
                        strPortName += "签单地点、";
                    }
                    if (Entity.ISSUEPLACEID.ToString().Trim() == "")
                    {
                        strPortName += "签单地代码、";
                    }
                }

                if (mydata.getISCN(Entity.REMARK.ToString().Trim()) == true)
                {
                    strMbl += "备注、";
                }

                // A record whose five buckets are all empty adds nothing. Container findings are
                // already merged into strPortName at this point.
                if ((strPortName.Trim() == "") && (sError.Trim() == "") && (strMbl.Trim() == "") && (strLineError.Trim() == "") && (strHsError.Trim() == ""))
                {
                    strReturnInfo += "";
                }
                else
                {
                    // A failing record's line starts with its master bill number, followed by each
                    // non-empty bucket in a fixed order. The trailing 、 of a list is cut before
                    // its closing phrase. Example: strPortName "船名、航次、" becomes "船名、航次" followed
                    // by 不能为空！.
                    strReturnInfo += "主提单号：" + Entity.MBLNO.ToString().Trim() + "，其中";
                    if (strPortName.Trim() != "")
                    {
                        strPortName = strPortName.Trim().Substring(0, strPortName.Trim().Length - 1);
                        strReturnInfo += strPortName + "不能为空！";
                    }
                    if (sError.Trim() != "")
                    {
                        strReturnInfo += sError;
                    }
                    if (strMbl.Trim() != "")
                    {
                        strMbl = strMbl.Trim().Substring(0, strMbl.Trim().Length - 1);
                        strReturnInfo += strMbl + "中不能有中文字符！";
                    }
                    if (strLineError.Trim() != "")
                    {
                        strLineError = strLineError.Trim().Substring(0, strLineError.Trim().Length - 1);
                        strReturnInfo += strLineError + "中每行字符不能超过35个字符！";
                    }
                    if (strHsError.Trim() != "")
                    {
                        strHsError = strHsError.Trim().Substring(0, strHsError.Trim().Length - 1);
                        strReturnInfo += "集装箱列表中的" + strHsError + "都不允许空！";
                    }
                    // Each failing record ends with CRLF, giving one report line per failing
                    // record.
                    strReturnInfo += "\r\n";
                }
            }
            // An empty string means every selected record passed all checks.
            return strReturnInfo;
        }
    }
}
