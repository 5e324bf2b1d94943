/*
 * Imports a fixed-width text manifest for sea exports and keeps the per-user column layout of the
 * page's import grid. Page_Load requires a session user and saves any column JSON posted in the
 * hidden fields. btEDI_Click runs the import in two passes. First it reads the uploaded file line
 * by line, fills the shared TempOpSeaeEdiEntity and TopCtnEntity fields from four-letter tagged
 * lines, and writes staging rows to temp_op_seae_edi and container rows to op_ctn. Then it reads
 * the staged rows back by the file's DOCGID, turns them into TopSeaeEntity objects for
 * SeaExportInfoDA.InsertTopSeaesEDI, and rebuilds each booking's container summary. Grid settings
 * go through GetPostEntity, SaveUserSetting and GetSettingXml as XML whose child order both ends
 * depend on.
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
using CalbeRo.DataAccess;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Xml;
using JsonHelper;
using System.Text;
using System.IO;

namespace CalbeRo.Shipping
{
    public partial class EDIList : System.Web.UI.Page
    {
        #region 参数
        /// <summary>
        /// The field has the same name as its type. In the second import pass it is replaced by a
        /// new instance for every staged row before being added to the insert list.
        /// </summary>
        TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        /// <summary>
        /// Holds the bill being parsed. getNULL resets it at each STBL line, tag lines fill it in,
        /// and ENBL writes it out. In the second pass it is rebound to each row read back from the
        /// staging table, so its meaning depends on which phase is running.
        /// </summary>
        TempOpSeaeEdiEntity TempOpSeaeEdiEntity = new TempOpSeaeEdiEntity();
        TempOpSeaeEdiDA TempOpSeaeEdiDA = new TempOpSeaeEdiDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        TopCtnDA TopCtnDA = new TopCtnDA();
        /// <summary>
        /// One container record reused for every container insert. Each insert path assigns all of
        /// its fields first, so no value carries over from the previous container.
        /// </summary>
        TopCtnEntity TopCtnEntity = new TopCtnEntity();
        public string strHandleType = string.Empty;
        /// <summary>
        /// Scratch holder for the column JSON taken from a hidden field in Page_Load before it is
        /// handed to SaveColumnSetting.
        /// </summary>
        private string strColumnVal;

        #region Grid设置参数
        /// <summary>
        /// Setting type key. Together with the user ID it locates this grid's stored layout in
        /// GetUserSettingByUserIDType.
        /// </summary>
        private string strType = "16";//参数类型16：出口海运EDI 待导入	
        /// <summary>
        /// Filled from the session in Page_Load. Every user lookup query, the container calls and
        /// the owner of the saved grid setting use it, and ASP.NET runs Page_Load before button
        /// handlers, so it is set by the time they run.
        /// </summary>
        public string strUserID;
        private string strShowName;
        private string strCompanyID;
        private string strDeptName;
        public enum SqlName : int
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        } 
        #endregion
        #endregion

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request goes to the error page, and the return keeps the
            // rest of Page_Load from reading a user ID that was never set.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // Company, department and display name are optional here, and a missing entry leaves
            // the field null. strCompanyID is later passed to InsertTopSeaesEDI and trimmed in
            // getCodeRule, so those paths expect the session to carry a company.
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            // The client grid posts column layouts through two hidden fields. Each non-empty value
            // is saved and then cleared, so the rendered page sends back an empty field and the
            // same layout is not stored again on the next postback.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            // Both fields can be filled in one request; the setting field is saved first and the
            // header field second, and the later save works on what the first one stored.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }

        /// <summary>
        /// Builds a business number from "EDI" plus a new Guid with its dashes removed: 3 letters
        /// and 32 hex digits, 35 characters in all. It serves as both GID and BSNO for a bill that
        /// matches no existing booking, and as the replacement when a generated GID is already
        /// staged.
        /// </summary>
        protected string getBSNO()
        {
            string aa;
            aa = Guid.NewGuid().ToString();
            aa = aa.Replace("-", "");
            aa = "EDI" + aa;
            return aa;

        }

        /// <summary>
        /// Puts the shared staging entity into a blank state for a new bill. It gets a fresh
        /// generated GID that also becomes its BSNO, ISOK false, ORDERTYPE "EDI导入" and empty or
        /// zero values everywhere else. DOCGID is not assigned here, so the value from the file's
        /// STMF line stays on every bill of that file.
        /// </summary>
        protected void getNULL()
        {
            TempOpSeaeEdiEntity.GID = getBSNO();
            TempOpSeaeEdiEntity.ISOK = false;
            TempOpSeaeEdiEntity.CAUSE = "";
            TempOpSeaeEdiEntity.BSNO = TempOpSeaeEdiEntity.GID;
            TempOpSeaeEdiEntity.MASTERNO = "";
            TempOpSeaeEdiEntity.BSSTATUS = false;
            TempOpSeaeEdiEntity.FEESTATUS = false;
            TempOpSeaeEdiEntity.ORDERTYPE = "EDI导入";
            TempOpSeaeEdiEntity.ACCDATE = "";
            TempOpSeaeEdiEntity.MBLNO = "";
            TempOpSeaeEdiEntity.HBLNO = "";
            TempOpSeaeEdiEntity.CUSTNO = "";
            TempOpSeaeEdiEntity.TRANSNO = "";
            TempOpSeaeEdiEntity.CUSTOMERNAME = "";
            TempOpSeaeEdiEntity.BLTYPE = "";
            TempOpSeaeEdiEntity.STLNAME = "";
            TempOpSeaeEdiEntity.SHIPPERID = "";
            TempOpSeaeEdiEntity.CONSIGNEEID = "";
            TempOpSeaeEdiEntity.NOTIFYPARTYID = "";
            TempOpSeaeEdiEntity.SHIPPER = "";
            TempOpSeaeEdiEntity.CONSIGNEE = "";
            TempOpSeaeEdiEntity.NOTIFYPARTY = "";
            TempOpSeaeEdiEntity.AGENTID = "";
            TempOpSeaeEdiEntity.AGENT = "";
            TempOpSeaeEdiEntity.YARD = "";
            TempOpSeaeEdiEntity.VESSEL = "";
            TempOpSeaeEdiEntity.VOYNO = "";
            TempOpSeaeEdiEntity.PlACERECEIPT = "";
            TempOpSeaeEdiEntity.PORTLOADID = "";
            TempOpSeaeEdiEntity.PORTLOAD = "";
            TempOpSeaeEdiEntity.PORTDISCHARGEID = "";
            TempOpSeaeEdiEntity.PORTDISCHARGE = "";
            TempOpSeaeEdiEntity.PLACEDELIVERYID = "";
            TempOpSeaeEdiEntity.PLACEDELIVERY = "";
            TempOpSeaeEdiEntity.DESTINATIONID = "";
            TempOpSeaeEdiEntity.DESTINATION = "";
            TempOpSeaeEdiEntity.NOBILL = "";
            TempOpSeaeEdiEntity.ISSUETYPE = "";
            TempOpSeaeEdiEntity.ISSUEPLACE = "";
            TempOpSeaeEdiEntity.BLFRT = "";
            TempOpSeaeEdiEntity.PREPARDAT = "";
            TempOpSeaeEdiEntity.PAYABLEAT = "";
            TempOpSeaeEdiEntity.SERVICE = "";
            TempOpSeaeEdiEntity.MARKS = "";
            TempOpSeaeEdiEntity.CNTRSEALNO = "";
            TempOpSeaeEdiEntity.NOPKGS = "";
            TempOpSeaeEdiEntity.DESCRIPTION = "";
            TempOpSeaeEdiEntity.GOODSNAME = "";
            TempOpSeaeEdiEntity.GROSSWEIGHT = "";
            TempOpSeaeEdiEntity.MEASUREMENT = "";
            TempOpSeaeEdiEntity.PKGS = 0;
            TempOpSeaeEdiEntity.KINDPKGS = "";
            TempOpSeaeEdiEntity.KGS = 0;
            TempOpSeaeEdiEntity.CBM = 0;
            TempOpSeaeEdiEntity.TOTALNO = "";
            TempOpSeaeEdiEntity.CNTRNO = "";
            TempOpSeaeEdiEntity.CNTR1 = 0;
            TempOpSeaeEdiEntity.CNTR2 = 0;
            TempOpSeaeEdiEntity.CNTR3 = 0;
            TempOpSeaeEdiEntity.CNTR4 = 0;
            TempOpSeaeEdiEntity.CNTR5 = 0;
            TempOpSeaeEdiEntity.CNTR6 = 0;
            TempOpSeaeEdiEntity.CNTR7 = 0;
            TempOpSeaeEdiEntity.CNTR8 = 0;
            TempOpSeaeEdiEntity.CNTR9 = 0;
            TempOpSeaeEdiEntity.CNTR10 = 0;
            TempOpSeaeEdiEntity.OTCNTR = 0;
            TempOpSeaeEdiEntity.TEU = 0;
            TempOpSeaeEdiEntity.CNTRTOTAL = "";
            TempOpSeaeEdiEntity.INPUTBY = "";
            // INPUTBY becomes the current user's SHOWNAME. If the query returns null or no row, it
            // keeps the empty string set just above.
            DataSet dschk_seller2 = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + this.strUserID.Trim() + "'");
            if (dschk_seller2 != null)
            {
                if (dschk_seller2.Tables[0].Rows.Count > 0)
                {
                    this.TempOpSeaeEdiEntity.INPUTBY = dschk_seller2.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                }
            }

            // OP and DOC both get the same user display name through two separate GetStrSQL
            // lookups on the same query.
            TempOpSeaeEdiEntity.OP = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.strUserID.Trim() + "'");
            TempOpSeaeEdiEntity.DOC = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.strUserID.Trim() + "'");
            TempOpSeaeEdiEntity.CUSTSERVICE = "";
            TempOpSeaeEdiEntity.LANE = "";
            TempOpSeaeEdiEntity.SALE = "";
            TempOpSeaeEdiEntity.CARRIER = "";
            TempOpSeaeEdiEntity.FORWARDER = "";
            TempOpSeaeEdiEntity.CUSTOMSER = "";
            TempOpSeaeEdiEntity.TRUCKER = "";
            TempOpSeaeEdiEntity.INVNO = "";
            TempOpSeaeEdiEntity.CARGOID = "";
            TempOpSeaeEdiEntity.DCLASS = "";
            TempOpSeaeEdiEntity.DUNNO = "";
            TempOpSeaeEdiEntity.REEFERF = "";
            TempOpSeaeEdiEntity.TEMPID = "";
            TempOpSeaeEdiEntity.TEMPSET = "";
            TempOpSeaeEdiEntity.TEMPMAX = "";
            TempOpSeaeEdiEntity.TEMPMIN = "";
            TempOpSeaeEdiEntity.BSSOURCE = "";
            TempOpSeaeEdiEntity.BSSOURCEDETAIL = "";
            TempOpSeaeEdiEntity.CUSTOMSNUM = 0;
            TempOpSeaeEdiEntity.CONTRACTNO = "";
            TempOpSeaeEdiEntity.ORDTYPE = "";
            TempOpSeaeEdiEntity.ORDERNO = "";
            TempOpSeaeEdiEntity.INSURANCEER = "";
            TempOpSeaeEdiEntity.INSURANCENO = "";
            TempOpSeaeEdiEntity.INAMOUT = 0;
            TempOpSeaeEdiEntity.ISVOU = false;
            TempOpSeaeEdiEntity.VOUNO = "";
            TempOpSeaeEdiEntity.REMARK = "";
            TempOpSeaeEdiEntity.STATUS1 = false;
            TempOpSeaeEdiEntity.STATUS2 = false;
            TempOpSeaeEdiEntity.STATUS3 = false;
            TempOpSeaeEdiEntity.STATUS4 = false;
            TempOpSeaeEdiEntity.STATUS5 = false;
            TempOpSeaeEdiEntity.ISFUMIGATION = false;
            TempOpSeaeEdiEntity.ISSTORAGE = false;
            TempOpSeaeEdiEntity.ISLAND = false;
            TempOpSeaeEdiEntity.ISCUSTOMS = false;
            TempOpSeaeEdiEntity.ISINSPECTION = false;
            TempOpSeaeEdiEntity.ISBOOKING = false;
            TempOpSeaeEdiEntity.ISAGENT = false;
            TempOpSeaeEdiEntity.ISHBLNO = false;
            TempOpSeaeEdiEntity.SERVICE9 = false;
            TempOpSeaeEdiEntity.SERVICE10 = false;
            TempOpSeaeEdiEntity.ISFUMIGATION = false;
            TempOpSeaeEdiEntity.ISSTORAGE = false;
            TempOpSeaeEdiEntity.ISLAND = false;
            TempOpSeaeEdiEntity.ISCUSTOMS = false;
            TempOpSeaeEdiEntity.ISINSPECTION = false;
            TempOpSeaeEdiEntity.ISBOOKING = false;
            TempOpSeaeEdiEntity.ISAGENT = false;
            TempOpSeaeEdiEntity.ISHBLNO = false;
            TempOpSeaeEdiEntity.PACKINGTYPE = "";
            TempOpSeaeEdiEntity.WAREHOUSE = "";
            TempOpSeaeEdiEntity.CORPID = "";
            TempOpSeaeEdiEntity.SALEDEPT = "";
            TempOpSeaeEdiEntity.MBLFRT = "";
            TempOpSeaeEdiEntity.OPERATOR = "";
            TempOpSeaeEdiEntity.OPERATORTEL = "";
            TempOpSeaeEdiEntity.OPERATORFAX = "";
            TempOpSeaeEdiEntity.OPERATOREMAIL = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFF = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFFTEL = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFFFAX = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFFEMAIL = "";
            TempOpSeaeEdiEntity.OPERATORCODE = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFFCODE = "";

        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btEDI_Click(object sender, EventArgs e)
        {
            // With no file posted, the stored DOCGID is cleared and the browser is sent back with
            // an alert, so no stale document ID remains on the page.
            if (FileUpload1.HasFile == false)
            {
                hdDOCGID.Value = "";
                Response.Write("<script>alert('请选择要导入的数据文件！');history.back();</script>");
                return;
            }

            string strV = Server.MapPath(Request.Path.ToString());
            int id = strV.LastIndexOf("CalbeRo", strV.Length);

            if (FileUpload1.HasFile)
            {
                // The extension is everything after the first dot. "manifest.txt" gives "txt",
                // "a.b.txt" gives "b.txt" and "x.TXT" gives "TXT", and the last two fail the
                // case-sensitive check. A name with no dot has IndexOf -1, so Substring(0) returns
                // the whole name and the check is made against that.
                int j = FileUpload1.FileName.IndexOf(".", 0, FileUpload1.FileName.Length);
                string fname = FileUpload1.FileName.Substring(j + 1, FileUpload1.FileName.Length - (j + 1));

                if (fname != "txt")
                {
                    Response.Write("<script>alert('选择的文件类型不正确，只能为*.txt！');history.back();</script>");
                    return;
                }

                // arrCTN holds one "type*count" entry per CQTY line of the current bill.
                // Successful CNTR lines decrement the matching entries, and ENBL turns the counts
                // left over into placeholder containers. strHBL keeps the file's DOCGID so the
                // second pass can read back this file's staged rows.
                ArrayList arrCTN = new ArrayList();
                string strFEI = ""; string strFEI2 = ""; string strHBL = "";
                // The upload is saved under a Guid-based name in ~/Temp, so concurrent imports
                // never share a file. It is read in full and deleted once parsing ends.
                string filePath = Server.MapPath("~/Temp/" + Guid.NewGuid().ToString("N") + ".txt");
                FileUpload1.SaveAs(filePath);
                if (fname == "txt")
                {
                    // The file is decoded as GB2312 and then handled one line at a time. Each line
                    // has its own try block, so a bad line produces an error staging row and
                    // parsing goes on with the next line.
                    string[] aryLine = System.IO.File.ReadAllLines(filePath, Encoding.GetEncoding("GB2312"));
                    for (int i = 0; i < aryLine.Length; i++)
                    {
                        try
                        {
                            // Leading whitespace is stripped and stored back, so every fixed
                            // offset used below counts from the first non-blank character. Literal
                            // backslash-n sequences become real line breaks, and apostrophes
                            // become '’' so the text can sit inside the single-quoted SQL literals
                            // built below. A line shorter than four characters after trimming
                            // makes Substring(0, 4) throw, which sends it to the catch block.
                            aryLine[i] = aryLine[i].ToString().TrimStart().Replace("\\n", "\r\n");
                            aryLine[i] = aryLine[i].ToString().TrimStart().Replace("'", "’");
                            // The STMF header gives DOCGID from the 24 characters at position 14.
                            // It is kept in the hidden field, in strHBL and on the entity. Staging
                            // rows already stored for that DOCGID are deleted first, so importing
                            // the same file again replaces its earlier results instead of adding
                            // to them.
                            if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("STMF"))
                            {
                                TempOpSeaeEdiEntity.DOCGID = aryLine[i].ToString().Substring(14, 24).Trim();
                                hdDOCGID.Value = TempOpSeaeEdiEntity.DOCGID.Trim();
                                strHBL = TempOpSeaeEdiEntity.DOCGID.Trim();
                                bool bool2324 = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "delete from temp_op_seae_edi where DOCGID='" + TempOpSeaeEdiEntity.DOCGID.Trim() + "'");
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("ENMF"))
                            {
                                // ENMF ends the manifest, and any lines after it are never read.
                                break;
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("STBL"))
                            {
                                // STBL opens a bill: the staged record gets a new generated ID and
                                // blank fields, and the container counters from the previous bill
                                // are dropped.
                                getNULL();
                                arrCTN.Clear();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("ENBL"))
                            {
                                // ENBL writes the bill only when no staging row with the same
                                // MBLNO and DOCGID exists yet. For example, after the catch block
                                // has logged an error row for this bill, that row is found here
                                // and the normal insert is skipped.
                                string strExist = this.T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from temp_op_seae_edi where MBLNO='" + this.TempOpSeaeEdiEntity.MBLNO.Trim() + "' and DOCGID='" + this.TempOpSeaeEdiEntity.DOCGID.Trim() + "'");
                                if (strExist.Trim() == "")
                                {
                                    // If the GID in use is already a staged GID, which can happen
                                    // when an earlier bill adopted the same existing booking, a
                                    // new generated ID replaces both GID and BSNO so the staging
                                    // insert does not reuse it.
                                    strExist = this.T_ALL_DA.GetStrSQL("GID", "select GID from temp_op_seae_edi where GID='" + this.TempOpSeaeEdiEntity.GID.Trim() + "'");
                                    if (strExist.Trim() != "")
                                    {
                                        TempOpSeaeEdiEntity.GID = getBSNO();
                                        TempOpSeaeEdiEntity.BSNO = TempOpSeaeEdiEntity.GID;
                                    }
                                    // InserInfo returns an affected-row count; any value above
                                    // zero counts as a successful staging insert.
                                    int nums = TempOpSeaeEdiDA.InserInfo(TempOpSeaeEdiEntity);
                                    if (nums > 0)
                                    {
                                        // For every container type still counted in arrCTN, one
                                        // placeholder op_ctn row per remaining unit is created. A
                                        // locked bill gets none. The entry "40HC*2" gives CTNALL
                                        // "40HC", SIZE "40", CTN "HC" and a count parsed from
                                        // position 5, which assumes a four-character type before
                                        // the '*'. An entry already counted down to "20GP*0"
                                        // creates nothing.
                                        for (int ii = 0; ii < arrCTN.Count && !"业务锁定状态".Equals(TempOpSeaeEdiEntity.CAUSE); ii++)
                                        {
                                            string strCNTR = arrCTN[ii].ToString();
                                            strFEI = strCNTR.Substring(0, 4);
                                            strFEI2 = strCNTR.Substring(0, 2);
                                            string strCTN = strCNTR.Substring(2, 2);
                                            int ctnnum = int.Parse(strCNTR.Substring(5));

                                            for (int iCTN = 0; iCTN < ctnnum; iCTN++)
                                            {
                                                TopCtnEntity.CNTRNO = "";
                                                TopCtnEntity.CTNALL = strFEI;
                                                TopCtnEntity.SIZE = strFEI2;
                                                TopCtnEntity.CTN = strCTN;
                                                TopCtnEntity.SEALNO = "";
                                                TopCtnEntity.CTNCODE = "";
                                                TopCtnEntity.CTNNUM = 1;
                                                TopCtnEntity.KGS = 0;
                                                TopCtnEntity.CBM = 0;
                                                TopCtnEntity.TEU = TopCtnEntity.CTNNUM;
                                                // TEU is 1 unless the two-character size parses to
                                                // 40 or more, in which case it is 2. Three "20GP"
                                                // placeholders add three rows of TEU 1 each. A
                                                // non-numeric size makes int.Parse throw into the
                                                // catch block.
                                                if (int.Parse(strFEI2) >= 40)
                                                {
                                                    TopCtnEntity.TEU = 2;
                                                }
                                                TopCtnEntity.CTN_ID = Guid.NewGuid().ToString();
                                                TopCtnEntity.BSNO = TempOpSeaeEdiEntity.BSNO;
                                                TopCtnEntity.PKGS = 0;
                                                TopCtnEntity.REMARK = "";
                                                nums = TopCtnDA.InserInfo(TopCtnEntity);
                                                // A failed placeholder insert is logged as a
                                                // separate staging row with ISOK False and the
                                                // format-mismatch cause, under the same DOCGID, BSNO
                                                // and MBLNO.
                                                if (nums <= 0)
                                                {
                                                    bool boolIns = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "insert into [temp_op_seae_edi](DOCGID,ISOK,CAUSE,BSNO,MBLNO) values('" + TempOpSeaeEdiEntity.DOCGID.Trim() + "','False','数据格式不匹配，导入失败！','" + TempOpSeaeEdiEntity.BSNO.Trim() + "','" + TempOpSeaeEdiEntity.MBLNO.Trim() + "')");
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When the staging insert itself fails, an error row with
                                        // the bill's keys is written instead. Unless the bill is
                                        // locked, the containers this bill's CNTR lines already
                                        // inserted under its BSNO are deleted again, so op_ctn has
                                        // no rows for a bill with no usable staging row.
                                        bool boolIns = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "insert into [temp_op_seae_edi](DOCGID,ISOK,CAUSE,BSNO,MBLNO) values('" + TempOpSeaeEdiEntity.DOCGID.Trim() + "','False','数据格式不匹配，导入失败！','" + TempOpSeaeEdiEntity.BSNO.Trim() + "','" + TempOpSeaeEdiEntity.MBLNO.Trim() + "')");
                                        if (!"业务锁定状态".Equals(TempOpSeaeEdiEntity.CAUSE))
                                        {
                                            boolIns = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "delete from [op_ctn] where BSNO='" + TempOpSeaeEdiEntity.BSNO.Trim() + "'");
                                        }
                                    }
                                }
                                else
                                {
                                    // A staging row for this MBLNO already exists, usually an
                                    // error row. Unless the bill is locked, its containers under
                                    // BSNO are removed, so a failed bill leaves no partial
                                    // container list behind.
                                    if (!"业务锁定状态".Equals(TempOpSeaeEdiEntity.CAUSE))
                                    {
                                        bool boolDel = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "delete from [op_ctn] where BSNO='" + TempOpSeaeEdiEntity.BSNO.Trim() + "'");
                                    }
                                }

                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("BLNO"))
                            {
                                // BLNO supplies the bill number from the 16 characters after the
                                // tag. It decides whether the bill attaches to an existing op_seae
                                // booking. BLNO must come before the bill's CNTR lines, because
                                // they file containers under whatever BSNO is set at that point.
                                TempOpSeaeEdiEntity.MBLNO = aryLine[i].ToString().Substring(4, 16).Trim();
                                if (aryLine[i].ToString().Substring(4, 16).Trim() == "")
                                {
                                    // A blank bill number stays unmatched: ISOK false with the
                                    // cause "数据库没有匹配的提单号", while the generated GID from getNULL is
                                    // kept.
                                    TempOpSeaeEdiEntity.ISOK = false;
                                    TempOpSeaeEdiEntity.CAUSE = "数据库没有匹配的提单号";
                                }
                                else
                                {
                                    TempOpSeaeEdiEntity.MBLNO = aryLine[i].ToString().Substring(4, 16).Trim();
                                    DataSet dss = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select * from [op_seae] where MBLNO ='" + TempOpSeaeEdiEntity.MBLNO.Trim() + "'");
                                    if (dss != null)
                                    {
                                        if (dss.Tables[0].Rows.Count > 0)
                                        {
                                            // The first op_seae row with this MBLNO decides the
                                            // outcome. If BSSTATUS reads "True", the bill is
                                            // marked with the lock cause "业务锁定状态", which later
                                            // branches test before touching its containers.
                                            // Otherwise ISOK becomes true. In both cases GID and
                                            // BSNO take that booking's BSNO, so everything written
                                            // afterwards goes to the existing booking.
                                            if (dss.Tables[0].Rows[0]["BSSTATUS"].ToString().Trim().Equals("True"))
                                            {
                                                TempOpSeaeEdiEntity.ISOK = false;
                                                TempOpSeaeEdiEntity.CAUSE = "业务锁定状态";
                                            }
                                            else
                                            {
                                                TempOpSeaeEdiEntity.ISOK = true;
                                            }
                                            TempOpSeaeEdiEntity.GID = dss.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                            TempOpSeaeEdiEntity.BSNO = dss.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                            TempOpSeaeEdiEntity.ORDERTYPE = "EDI导入";
                                        }
                                        else
                                        {
                                            // No matching booking, or a null result set, still
                                            // counts as importable: ISOK is true and the generated
                                            // GID and BSNO from getNULL stay, so the second pass
                                            // creates a new booking.
                                            TempOpSeaeEdiEntity.ISOK = true;
                                        }
                                    }
                                    else
                                    {
                                        TempOpSeaeEdiEntity.ISOK = true;
                                    }
                                }

                                // Unless the booking is locked, its existing containers are
                                // deleted before this bill's CNTR lines add new ones, so a
                                // re-import replaces the container list instead of duplicating it.
                                if (!"业务锁定状态".Equals(TempOpSeaeEdiEntity.CAUSE))
                                {
                                    bool xzb = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "delete from op_ctn where BSNO='" + TempOpSeaeEdiEntity.BSNO.Trim() + "'");
                                }
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("BKNO"))
                            {
                                TempOpSeaeEdiEntity.ORDERNO = aryLine[i].ToString().Substring(4).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("SHIP"))
                            {
                                // SHIP, CONS and NOTI take the text from position 14 to the end of
                                // the line. Only one line of each tag is kept: a second SHIP line
                                // in the same bill overwrites the first.
                                TempOpSeaeEdiEntity.SHIPPER = aryLine[i].ToString().Substring(14).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("CONS"))
                            {
                                TempOpSeaeEdiEntity.CONSIGNEE = aryLine[i].ToString().Substring(14).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("NOTI"))
                            {
                                TempOpSeaeEdiEntity.NOTIFYPARTY = aryLine[i].ToString().Substring(14).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("VESL"))
                            {
                                // VESL: the voyage is the 11 characters at position 9 with all
                                // spaces removed, and the vessel is the text from position 20. If
                                // that vessel text contains a run of three spaces after its first
                                // character, it is cut there. "SEA STAR   X1" has its run at index
                                // 8 and becomes "SEA STAR".
                                TempOpSeaeEdiEntity.VOYNO = aryLine[i].ToString().Substring(9, 11).Trim().Replace(" ", "");
                                TempOpSeaeEdiEntity.VESSEL = aryLine[i].ToString().Substring(20).Trim();
                                string sssss = aryLine[i].ToString().Substring(20).Trim();
                                if (sssss.IndexOf("   ") > 0)
                                {
                                    TempOpSeaeEdiEntity.VESSEL = aryLine[i].ToString().Substring(20, sssss.IndexOf("   ")).Trim();
                                }
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("PLRT"))
                            {
                                // PLRT, POLD, PODC and PLDL share one layout: a five-character
                                // location code at position 4 and the place name from position 9.
                                // For example, "POLDCNSHASHANGHAI" gives the ID "CNSHA" and the
                                // name "SHANGHAI".
                                TempOpSeaeEdiEntity.DESTINATIONID = aryLine[i].ToString().Substring(4, 5).Trim();
                                TempOpSeaeEdiEntity.DESTINATION = aryLine[i].ToString().Substring(9).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("POLD"))
                            {
                                TempOpSeaeEdiEntity.PORTLOADID = aryLine[i].ToString().Substring(4, 5).Trim();
                                TempOpSeaeEdiEntity.PORTLOAD = aryLine[i].ToString().Substring(9).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("PODC"))
                            {
                                TempOpSeaeEdiEntity.PORTDISCHARGEID = aryLine[i].ToString().Substring(4, 5).Trim();
                                TempOpSeaeEdiEntity.PORTDISCHARGE = aryLine[i].ToString().Substring(9).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("PLDL"))
                            {
                                TempOpSeaeEdiEntity.PLACEDELIVERYID = aryLine[i].ToString().Substring(4, 5).Trim();
                                TempOpSeaeEdiEntity.PLACEDELIVERY = aryLine[i].ToString().Substring(9).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("CRTM"))
                            {
                                // CRTM and FRTM leave a two-character gap after the tag, so their
                                // values are read from position 6 rather than 4.
                                TempOpSeaeEdiEntity.SERVICE = aryLine[i].ToString().Substring(6).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("FLFG"))
                            {
                                // FLFG reads one flag character: "F" sets BLTYPE to "整箱" and "L"
                                // to "拼箱". Any other character leaves BLTYPE as it was, which is
                                // the empty string from getNULL.
                                if (aryLine[i].ToString().Substring(4, 1).Trim().Equals("F"))
                                {
                                    TempOpSeaeEdiEntity.BLTYPE = "整箱";
                                }
                                if (aryLine[i].ToString().Substring(4, 1).Trim().Equals("L"))
                                {
                                    TempOpSeaeEdiEntity.BLTYPE = "拼箱";
                                }
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("SOCF"))
                            {
                                // SOCF and DGFL store only the single character right after the
                                // tag.
                                TempOpSeaeEdiEntity.CARGOID = aryLine[i].ToString().Substring(4, 1).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("DGFL"))
                            {
                                TempOpSeaeEdiEntity.DCLASS = aryLine[i].ToString().Substring(4, 1).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("MARK"))
                            {
                                TempOpSeaeEdiEntity.MARKS = aryLine[i].ToString().Substring(4).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("DESC"))
                            {
                                TempOpSeaeEdiEntity.DESCRIPTION = aryLine[i].ToString().Substring(4).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("GWGT"))
                            {
                                if (aryLine[i].ToString().Substring(4).Trim() != "")
                                {
                                    // The weight is parsed, formatted with two decimals and parsed
                                    // again, which rounds it to cents: "1234.567" becomes
                                    // "1234.57" and then 1234.57. A blank value keeps the 0 from
                                    // getNULL, and non-numeric text throws into the catch block.
                                    TempOpSeaeEdiEntity.KGS = decimal.Parse(decimal.Parse(aryLine[i].ToString().Substring(4).Trim()).ToString("F2"));
                                }
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("GMSR"))
                            {
                                if (aryLine[i].ToString().Substring(4).Trim() != "")
                                {
                                    TempOpSeaeEdiEntity.CBM = decimal.Parse(decimal.Parse(aryLine[i].ToString().Substring(4).Trim()).ToString("F2"));
                                }
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("SAYD"))
                            {
                                TempOpSeaeEdiEntity.TOTALNO = aryLine[i].ToString().Substring(4).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("FRTM"))
                            {
                                TempOpSeaeEdiEntity.BLFRT = aryLine[i].ToString().Substring(6).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("PKGS"))
                            {
                                // Every PKGS line is appended to NOPKGS as count plus package kind
                                // plus a line break. After trimming, "PKGS   10  CARTONS" gives
                                // "10" from positions 4–8 and "CARTONS" from position 11, and adds
                                // "10CARTONS\r\n". getPKGS and getKINDPKGS later split these lines
                                // again.
                                TempOpSeaeEdiEntity.NOPKGS = TempOpSeaeEdiEntity.NOPKGS + aryLine[i].ToString().Substring(4, 5).Trim() + aryLine[i].ToString().Substring(11).Trim() + "\r\n";
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("REFR"))
                            {
                                // REFR gives the set temperature from the five characters at
                                // position 4 and a one-character TEMPID at position 9.
                                TempOpSeaeEdiEntity.TEMPSET = aryLine[i].ToString().Substring(4, 5).Trim();
                                TempOpSeaeEdiEntity.TEMPID = aryLine[i].ToString().Substring(9, 1).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("FRPP"))
                            {
                                TempOpSeaeEdiEntity.PREPARDAT = aryLine[i].ToString().Substring(4).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("FRPY"))
                            {
                                TempOpSeaeEdiEntity.PAYABLEAT = aryLine[i].ToString().Substring(4).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("POIS"))
                            {
                                TempOpSeaeEdiEntity.ISSUEPLACE = aryLine[i].ToString().Substring(4).Trim();
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("OBLN"))
                            {
                                // OBLN keeps only the text before any parenthesis, so "THREE(3)"
                                // is stored as "THREE". The index is taken on text that is already
                                // trimmed, so it lines up with the Substring.
                                string ps = aryLine[i].ToString().Substring(6).Trim();
                                int ax = ps.IndexOf("(");
                                if (ax > -1)
                                {
                                    TempOpSeaeEdiEntity.NOBILL = ps.Trim().Substring(0, ax).Trim();
                                }
                                else
                                {
                                    TempOpSeaeEdiEntity.NOBILL = ps.Trim();
                                }
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("DOIS"))
                            {
                                if (aryLine[i].ToString().Substring(4).Trim() != "")
                                {
                                    // DOIS carries eight digits in yyyyMMdd order starting at
                                    // position 4. They are rejoined as yyyy-MM-dd before
                                    // DateTime.Parse, and an invalid date throws into the catch
                                    // block.
                                    TempOpSeaeEdiEntity.ISSUEDATE = DateTime.Parse(aryLine[i].ToString().Substring(4, 4).Trim() + "-" + aryLine[i].ToString().Substring(8, 2).Trim() + "-" + aryLine[i].ToString().Substring(10, 2).Trim());
                                }
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("ONBD"))
                            {
                                if (aryLine[i].ToString().Substring(4).Trim() != "")
                                {
                                    // ONBD sets ETD from the same yyyyMMdd layout. ACCDATE keeps
                                    // only "yyyy-MM", which is the form getCodeRule completes with
                                    // "-01" when it builds a date for the accounting period.
                                    TempOpSeaeEdiEntity.ETD = DateTime.Parse(aryLine[i].ToString().Substring(4, 4).Trim() + "-" + aryLine[i].ToString().Substring(8, 2).Trim() + "-" + aryLine[i].ToString().Substring(10, 2).Trim());
                                    TempOpSeaeEdiEntity.ACCDATE = aryLine[i].ToString().Substring(4, 4).Trim() + "-" + aryLine[i].ToString().Substring(8, 2).Trim();
                                }
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("CQTY"))
                            {
                                // CQTY gives the four-character EDI container code at position 4
                                // and the count from position 8. When code_ctn has a row whose
                                // EDICODE matches, the code is replaced by that row's CTN. If
                                // "22G1" maps to "20GP" with count 2, CNTRTOTAL gets "20GP*2 / "
                                // and arrCTN gets "20GP*2".
                                strFEI = aryLine[i].ToString().Substring(4, 4).Trim();
                                string strx4 = this.T_ALL_DA.GetStrSQL("CTN", "select CTN from [code_ctn] where EDICODE='" + strFEI.Trim() + "'");
                                if (strx4.Trim() != "")
                                {
                                    strFEI = strx4.Trim();
                                }
                                this.TempOpSeaeEdiEntity.CNTRTOTAL = this.TempOpSeaeEdiEntity.CNTRTOTAL + strFEI.Trim() + "*" + aryLine[i].ToString().Substring(8).Trim() + " / ";
                                arrCTN.Add(strFEI.Trim() + "*" + aryLine[i].ToString().Substring(8).Trim());
                            }
                            else if (aryLine[i].ToString().Trim().Substring(0, 4).Equals("CNTR") && !"业务锁定状态".Equals(TempOpSeaeEdiEntity.CAUSE))
                            {
                                // CNTR is positional. It has the container number (11 characters
                                // at 7), the EDI type (4 at 18, mapped through code_ctn), the seal
                                // (21 at 22), packages (5 at 45), weight (10 at 52) and volume (10
                                // at 62). A line shorter than 72 characters, or a non-numeric
                                // number field, throws into the catch block.
                                TopCtnEntity.CNTRNO = aryLine[i].ToString().Substring(7, 11).Trim();
                                strFEI = aryLine[i].ToString().Substring(18, 4).Trim();
                                string strx5 = this.T_ALL_DA.GetStrSQL("CTN", "select CTN from [code_ctn] where EDICODE='" + strFEI.Trim() + "'");
                                if (strx5.Trim() != "")
                                {
                                    strFEI = strx5.Trim();
                                }
                                TopCtnEntity.CTNALL = strFEI.Trim();
                                TopCtnEntity.SIZE = strFEI.Trim().Substring(0, 2);
                                // SIZE comes from the mapped type, while CTN is read from
                                // characters 20–21 of the line and is not mapped.
                                TopCtnEntity.CTN = aryLine[i].ToString().Substring(20, 2).Trim();
                                TopCtnEntity.SEALNO = aryLine[i].ToString().Substring(22, 21).Trim();
                                TopCtnEntity.CTNCODE = "";
                                TopCtnEntity.CTNNUM = 1;
                                TopCtnEntity.KGS = decimal.Parse(decimal.Parse(aryLine[i].ToString().Substring(52, 10).Trim()).ToString("F2"));
                                TopCtnEntity.CBM = decimal.Parse(decimal.Parse(aryLine[i].ToString().Substring(62, 10).Trim()).ToString("F2"));
                                TopCtnEntity.TEU = TopCtnEntity.CTNNUM;
                                // TEU is doubled when the raw two-digit size at position 18 is 40
                                // or more: a 40-foot container counts as 2 and a 20-foot one as 1.
                                if (int.Parse(aryLine[i].ToString().Substring(18, 2).Trim()) >= 40)
                                {
                                    TopCtnEntity.TEU = TopCtnEntity.CTNNUM * 2;
                                }
                                TopCtnEntity.CTN_ID = Guid.NewGuid().ToString();
                                TopCtnEntity.BSNO = TempOpSeaeEdiEntity.BSNO;
                                TopCtnEntity.PKGS = int.Parse(aryLine[i].ToString().Substring(45, 5).Trim());
                                TopCtnEntity.REMARK = "";

                                // After a container is stored, every arrCTN entry of the same
                                // mapped type is counted down once and never below zero. With
                                // ["20GP*2","40HC*1"], a 20GP container leaves
                                // ["20GP*1","40HC*1"]. ENBL then creates placeholders only for
                                // units that no CNTR line listed.
                                int nums = TopCtnDA.InserInfo(TopCtnEntity);
                                if (nums > 0)
                                {
                                    for (int iCTN = 0; iCTN < arrCTN.Count; iCTN++)
                                    {
                                        string strCNTR = arrCTN[iCTN].ToString();
                                        int i2 = strCNTR.IndexOf("*");
                                        string strfei = strCNTR.Substring(0, i2);
                                        strFEI = aryLine[i].ToString().Substring(18, 4).Trim();
                                        string strx = this.T_ALL_DA.GetStrSQL("CTN", "select CTN from [code_ctn] where EDICODE='" + strFEI.Trim() + "'");
                                        if (strx.Trim() != "")
                                        {
                                            strFEI = strx.Trim();
                                        }
                                        if (strFEI.Equals(strfei))
                                        {
                                            i2 = int.Parse(strCNTR.Substring(i2 + 1)) - 1;
                                            if (i2 > 0)
                                            {
                                                arrCTN[iCTN] = strfei + "*" + i2;
                                            }
                                            else
                                            {
                                                arrCTN[iCTN] = strfei + "*0";
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A failed container insert adds an error staging row for the
                                    // bill, and parsing continues with the next line.
                                    bool boolIns = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "insert into [temp_op_seae_edi](DOCGID,ISOK,CAUSE,BSNO,MBLNO) values('" + TempOpSeaeEdiEntity.DOCGID.Trim() + "','False','数据格式不匹配，导入失败！','" + TempOpSeaeEdiEntity.BSNO.Trim() + "','" + TempOpSeaeEdiEntity.MBLNO.Trim() + "')");
                                }
                            }
                        }
                        catch (Exception)
                        {

                            // Any exception from a line ends up here: a line that is too short, a
                            // bad number or date, or a failing query. An error row whose cause
                            // starts with the offending line's text is written only if no staging
                            // row for this MBLNO and DOCGID exists, so each bill gets at most one
                            // such row. Unless the bill is locked, its containers are deleted too.
                            // Parsing continues, and the bill's ENBL then finds this row and skips
                            // the normal insert.
                            string strChk = aryLine[i].ToString().Trim();
                            string strChk2 = "";

                            strChk2 = this.T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from temp_op_seae_edi where MBLNO='" + this.TempOpSeaeEdiEntity.MBLNO.Trim() + "' and DOCGID='" + this.TempOpSeaeEdiEntity.DOCGID.Trim() + "'");
                            if (strChk2.Trim() == "")
                            {
                                bool boolIns = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "insert into [temp_op_seae_edi](DOCGID,ISOK,CAUSE,BSNO,MBLNO) values('" + TempOpSeaeEdiEntity.DOCGID.Trim() + "','False','" + strChk + "数据格式不匹配，导入失败！','" + TempOpSeaeEdiEntity.BSNO.Trim() + "','" + TempOpSeaeEdiEntity.MBLNO.Trim() + "')");
                                if (!"业务锁定状态".Equals(TempOpSeaeEdiEntity.CAUSE))
                                {
                                    boolIns = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "delete from [op_ctn] where BSNO='" + TempOpSeaeEdiEntity.BSNO.Trim() + "'");
                                }
                            }

                        }
                    }
                }
                System.IO.File.Delete(filePath);

                int iRet = 0;

                List<TopSeaeEntity> listTopSea = new List<TopSeaeEntity>();
                // Second pass: all staging rows stored for the file's DOCGID are read back. That
                // includes rows from earlier bills and error rows. An empty result means nothing
                // was staged, for example when there was no STMF line, and the import stops with
                // an alert.
                IList<TempOpSeaeEdiEntity> List = TempOpSeaeEdiDA.GetByGroupID(strHBL);
                if (List.Count <= 0)
                {
                    Response.Write("<script>alert('数据格式不匹配，导入失败！');history.back();</script>");
                    return;
                }
                else
                {
                    // Staged rows whose GID comes back null are skipped. Every other row becomes
                    // one TopSeaeEntity for the batch insert.
                    foreach (TempOpSeaeEdiEntity info in List)
                    {
                        TempOpSeaeEdiEntity = info;
                        if (TempOpSeaeEdiEntity.GID != null)
                        {
                            // A new instance is needed for every row because the list stores
                            // references. Reusing the field's previous object would make every
                            // list entry the same, last-filled booking.
                            TopSeaeEntity = new TopSeaeEntity();
                            TopSeaeEntity.BSNO = "";
                            TopSeaeEntity.MASTERNO = "";
                            TopSeaeEntity.BSSTATUS = false;
                            TopSeaeEntity.FEESTATUS = false;
                            TopSeaeEntity.ORDERTYPE = "EDI导入";
                            TopSeaeEntity.PlACERECEIPTID = "";
                            TopSeaeEntity.ACCDATE = "";
                            TopSeaeEntity.MBLNO = "";
                            TopSeaeEntity.TRANSNO = "";
                            TopSeaeEntity.CUSTOMERNAME = "";
                            TopSeaeEntity.BLTYPE = "";
                            TopSeaeEntity.STLNAME = "";
                            TopSeaeEntity.SHIPPERID = "";
                            TopSeaeEntity.CONSIGNEEID = "";
                            TopSeaeEntity.NOTIFYPARTYID = "";
                            TopSeaeEntity.SHIPPER = "";
                            TopSeaeEntity.CONSIGNEE = "";
                            TopSeaeEntity.NOTIFYPARTY = "";
                            TopSeaeEntity.AGENTID = "";
                            TopSeaeEntity.AGENT = "";
                            TopSeaeEntity.YARD = "";
                            TopSeaeEntity.VESSEL = "";
                            TopSeaeEntity.VOYNO = "";
                            TopSeaeEntity.PlACERECEIPT = "";
                            TopSeaeEntity.PORTLOADID = "";
                            TopSeaeEntity.PORTLOAD = "";
                            TopSeaeEntity.PORTDISCHARGEID = "";
                            TopSeaeEntity.PORTDISCHARGE = "";
                            TopSeaeEntity.PLACEDELIVERYID = "";
                            TopSeaeEntity.PLACEDELIVERY = "";
                            TopSeaeEntity.DESTINATIONID = "";
                            TopSeaeEntity.DESTINATION = "";
                            TopSeaeEntity.NOBILL = "";
                            TopSeaeEntity.ISSUETYPE = "";
                            TopSeaeEntity.ISSUEPLACE = "";
                            TopSeaeEntity.BLFRT = "";
                            TopSeaeEntity.PREPARDAT = "";
                            TopSeaeEntity.PAYABLEAT = "";
                            TopSeaeEntity.SERVICE = "";
                            TopSeaeEntity.MARKS = "";
                            TopSeaeEntity.CNTRSEALNO = "";
                            TopSeaeEntity.NOPKGS = "";
                            TopSeaeEntity.DESCRIPTION = "";
                            TopSeaeEntity.GOODSNAME = "";
                            TopSeaeEntity.GROSSWEIGHT = "";
                            TopSeaeEntity.MEASUREMENT = "";
                            TopSeaeEntity.PKGS = 0;
                            TopSeaeEntity.KINDPKGS = "";
                            TopSeaeEntity.KGS = 0;
                            TopSeaeEntity.CBM = 0;
                            TopSeaeEntity.TOTALNO = "";
                            TopSeaeEntity.CNTRNO = "";
                            TopSeaeEntity.CNTR1 = 0;
                            TopSeaeEntity.CNTR2 = 0;
                            TopSeaeEntity.CNTR3 = 0;
                            TopSeaeEntity.CNTR4 = 0;
                            TopSeaeEntity.CNTR5 = 0;
                            TopSeaeEntity.CNTR6 = 0;
                            TopSeaeEntity.CNTR7 = 0;
                            TopSeaeEntity.CNTR8 = 0;
                            TopSeaeEntity.CNTR9 = 0;
                            TopSeaeEntity.CNTR10 = 0;
                            TopSeaeEntity.OTCNTR = 0;
                            TopSeaeEntity.TEU = 0;
                            TopSeaeEntity.INPUTBY = "";
                            // INPUTBY, OP and DOC are filled from the current user again, not
                            // copied from the staged row.
                            DataSet dschk_seller2 = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + this.strUserID.Trim() + "'");
                            if (dschk_seller2 != null)
                            {
                                if (dschk_seller2.Tables[0].Rows.Count > 0)
                                {
                                    this.TopSeaeEntity.INPUTBY = dschk_seller2.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                                }
                            }

                            TopSeaeEntity.OP = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.strUserID.Trim() + "'");
                            TopSeaeEntity.DOC = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.strUserID.Trim() + "'");
                            TopSeaeEntity.CUSTSERVICE = "";
                            TopSeaeEntity.LANE = "";
                            TopSeaeEntity.SALE = "";
                            TopSeaeEntity.CARRIER = "";
                            TopSeaeEntity.FORWARDER = "";
                            TopSeaeEntity.CUSTOMSER = "";
                            TopSeaeEntity.TRUCKER = "";
                            TopSeaeEntity.INVNO = "";
                            TopSeaeEntity.CARGOID = "";
                            TopSeaeEntity.DCLASS = "";
                            TopSeaeEntity.DUNNO = "";
                            TopSeaeEntity.REEFERF = "";
                            TopSeaeEntity.TEMPID = "";
                            TopSeaeEntity.TEMPSET = "";
                            TopSeaeEntity.TEMPMAX = "";
                            TopSeaeEntity.TEMPMIN = "";
                            TopSeaeEntity.BSSOURCE = "";
                            TopSeaeEntity.BSSOURCEDETAIL = "";
                            TopSeaeEntity.CUSTOMSNUM = 0;
                            TopSeaeEntity.CONTRACTNO = "";
                            TopSeaeEntity.ORDTYPE = "";
                            TopSeaeEntity.ORDERNO = "";
                            TopSeaeEntity.INSURANCEER = "";
                            TopSeaeEntity.INSURANCENO = "";
                            TopSeaeEntity.INAMOUT = 0;
                            TopSeaeEntity.ISVOU = false;
                            TopSeaeEntity.VOUNO = "";
                            TopSeaeEntity.REMARK = "";
                            TopSeaeEntity.STATUS1 = false;
                            TopSeaeEntity.STATUS2 = false;
                            TopSeaeEntity.STATUS3 = false;
                            TopSeaeEntity.STATUS4 = false;
                            TopSeaeEntity.STATUS5 = false;
                            TopSeaeEntity.ISFUMIGATION = false;
                            TopSeaeEntity.ISSTORAGE = false;
                            TopSeaeEntity.ISLAND = false;
                            TopSeaeEntity.ISCUSTOMS = false;
                            TopSeaeEntity.ISINSPECTION = false;
                            TopSeaeEntity.ISBOOKING = false;
                            TopSeaeEntity.ISAGENT = false;
                            TopSeaeEntity.ISHBLNO = false;
                            TopSeaeEntity.SERVICE9 = false;
                            TopSeaeEntity.SERVICE10 = false;
                            TopSeaeEntity.ISFUMIGATION = false;
                            TopSeaeEntity.ISSTORAGE = false;
                            TopSeaeEntity.ISLAND = false;
                            TopSeaeEntity.ISCUSTOMS = false;
                            TopSeaeEntity.ISINSPECTION = false;
                            TopSeaeEntity.ISBOOKING = false;
                            TopSeaeEntity.ISAGENT = false;
                            TopSeaeEntity.ISHBLNO = false;
                            TopSeaeEntity.PACKINGTYPE = "";
                            TopSeaeEntity.WAREHOUSE = "";

                            // CORPID and SALEDEPT are looked up in user_company and user_baseinfo
                            // for the current user, not taken from the session values read in
                            // Page_Load.
                            TopSeaeEntity.CORPID = T_ALL_DA.GetStrSQL("COMPANYID", "select COMPANYID from [user_company] where USERID='" + this.strUserID.Trim() + "'");
                            TopSeaeEntity.SALEDEPT = T_ALL_DA.GetStrSQL("DEPTNAME", "select DEPTNAME from user_baseinfo where USERID='" + this.strUserID.Trim() + "'");
                            TopSeaeEntity.MBLFRT = "";
                            TopSeaeEntity.OPERATOR = "";
                            TopSeaeEntity.OPERATORTEL = "";
                            TopSeaeEntity.OPERATORFAX = "";
                            TopSeaeEntity.OPERATOREMAIL = "";
                            TopSeaeEntity.FINANCIALSTAFF = "";
                            TopSeaeEntity.FINANCIALSTAFFTEL = "";
                            TopSeaeEntity.FINANCIALSTAFFFAX = "";
                            TopSeaeEntity.FINANCIALSTAFFEMAIL = "";
                            TopSeaeEntity.OPERATORCODE = "";
                            TopSeaeEntity.FINANCIALSTAFFCODE = "";                            
                            
                            // BSNO and MASTERNO both take the staged BSNO. That is the existing
                            // booking's number when BLNO matched one in op_seae, and a generated
                            // "EDI…" number otherwise.
                            TopSeaeEntity.BSNO = TempOpSeaeEdiEntity.BSNO;
                            TopSeaeEntity.MASTERNO = TempOpSeaeEdiEntity.BSNO;
                            TopSeaeEntity.MBLNO = TempOpSeaeEdiEntity.MBLNO;
                            TopSeaeEntity.ORDERNO = TempOpSeaeEdiEntity.ORDERNO;
                            TopSeaeEntity.SHIPPERID = TempOpSeaeEdiEntity.SHIPPERID;
                            TopSeaeEntity.SHIPPER = TempOpSeaeEdiEntity.SHIPPER;
                            TopSeaeEntity.CONSIGNEEID = TempOpSeaeEdiEntity.CONSIGNEEID;
                            TopSeaeEntity.CONSIGNEE = TempOpSeaeEdiEntity.CONSIGNEE;
                            TopSeaeEntity.NOTIFYPARTYID = TempOpSeaeEdiEntity.NOTIFYPARTYID;
                            TopSeaeEntity.NOTIFYPARTY = TempOpSeaeEdiEntity.NOTIFYPARTY;
                            TopSeaeEntity.VOYNO = TempOpSeaeEdiEntity.VOYNO;
                            TopSeaeEntity.VESSEL = TempOpSeaeEdiEntity.VESSEL;
                            TopSeaeEntity.DESTINATIONID = TempOpSeaeEdiEntity.DESTINATIONID;
                            TopSeaeEntity.DESTINATION = TempOpSeaeEdiEntity.DESTINATION;
                            TopSeaeEntity.PORTLOADID = TempOpSeaeEdiEntity.PORTLOADID;
                            TopSeaeEntity.PORTLOAD = TempOpSeaeEdiEntity.PORTLOAD;
                            TopSeaeEntity.PORTDISCHARGEID = TempOpSeaeEdiEntity.PORTDISCHARGEID;
                            TopSeaeEntity.PORTDISCHARGE = TempOpSeaeEdiEntity.PORTDISCHARGE;
                            TopSeaeEntity.PLACEDELIVERYID = TempOpSeaeEdiEntity.PLACEDELIVERYID;
                            TopSeaeEntity.PLACEDELIVERY = TempOpSeaeEdiEntity.PLACEDELIVERY;
                            TopSeaeEntity.SERVICE = TempOpSeaeEdiEntity.SERVICE;
                            TopSeaeEntity.BLTYPE = TempOpSeaeEdiEntity.BLTYPE;
                            TopSeaeEntity.CARGOID = TempOpSeaeEdiEntity.CARGOID;
                            TopSeaeEntity.DCLASS = TempOpSeaeEdiEntity.DCLASS;
                            TopSeaeEntity.MARKS = TempOpSeaeEdiEntity.MARKS;
                            TopSeaeEntity.DESCRIPTION = TempOpSeaeEdiEntity.DESCRIPTION;
                            TopSeaeEntity.KGS = TempOpSeaeEdiEntity.KGS;
                            // GROSSWEIGHT and MEASUREMENT are the text forms of the numeric KGS
                            // and CBM, so both fields carry the same rounded figures.
                            TopSeaeEntity.GROSSWEIGHT = TempOpSeaeEdiEntity.KGS.ToString().Trim();
                            TopSeaeEntity.CBM = TempOpSeaeEdiEntity.CBM;
                            TopSeaeEntity.MEASUREMENT = TempOpSeaeEdiEntity.CBM.ToString().Trim();
                            TopSeaeEntity.TOTALNO = TempOpSeaeEdiEntity.TOTALNO;
                            TopSeaeEntity.BLFRT = TempOpSeaeEdiEntity.BLFRT;
                            TopSeaeEntity.NOPKGS = TempOpSeaeEdiEntity.NOPKGS;
                            // The package total and the package kind are both derived from the
                            // NOPKGS lines built by the PKGS tags: "10CARTONS\r\n5CARTONS\r\n"
                            // gives PKGS 15 and KINDPKGS "CARTONS".
                            TopSeaeEntity.PKGS = getPKGS(TempOpSeaeEdiEntity.NOPKGS);
                            TopSeaeEntity.KINDPKGS = getKINDPKGS(TempOpSeaeEdiEntity.NOPKGS);
                            TopSeaeEntity.CNTRNO = "";
                            if (TempOpSeaeEdiEntity.CNTRTOTAL.ToString().Trim().Equals(""))
                            {
                                TopSeaeEntity.CNTRTOTAL = "";
                            }
                            else
                            {
                                // Removes the trailing separator: "20GP*2 / 40HC*1 / " is trimmed
                                // to "20GP*2 / 40HC*1 /", and dropping the last two characters
                                // leaves "20GP*2 / 40HC*1".
                                TopSeaeEntity.CNTRTOTAL = TempOpSeaeEdiEntity.CNTRTOTAL.ToString().Trim().Substring(0, TempOpSeaeEdiEntity.CNTRTOTAL.ToString().Trim().Length - 2);

                            }

                            TopSeaeEntity.TEMPSET = TempOpSeaeEdiEntity.TEMPSET;
                            TopSeaeEntity.TEMPID = TempOpSeaeEdiEntity.TEMPID;
                            TopSeaeEntity.PREPARDAT = TempOpSeaeEdiEntity.PREPARDAT;
                            TopSeaeEntity.PAYABLEAT = TempOpSeaeEdiEntity.PAYABLEAT;
                            TopSeaeEntity.ISSUEPLACE = TempOpSeaeEdiEntity.ISSUEPLACE;
                            TopSeaeEntity.NOBILL = TempOpSeaeEdiEntity.NOBILL;
                            TopSeaeEntity.ISSUEDATE = TempOpSeaeEdiEntity.ISSUEDATE;
                            TopSeaeEntity.ETD = TempOpSeaeEdiEntity.ETD;
                            TopSeaeEntity.ACCDATE = TempOpSeaeEdiEntity.ACCDATE;
                            TopSeaeEntity.HBLNO = "";
                            TopSeaeEntity.CUSTNO = "";                            
                            listTopSea.Add(TopSeaeEntity);
                        }
                    }


                    // All bookings go to InsertTopSeaesEDI in one call together with the session
                    // company. Only a positive result starts the container rebuild; anything else
                    // shows the format-mismatch alert.
                    iRet = SeaExportInfoDA.InsertTopSeaesEDI(listTopSea, strCompanyID);

                    if (iRet > 0)
                    {
                        foreach (TempOpSeaeEdiEntity info in List)
                        {
                            TempOpSeaeEdiEntity = info;
                            if (TempOpSeaeEdiEntity.GID != null)
                            {
                                string strCNTRTOTAL = ""; string strCNTR1 = ""; string strCNTRSEALNO = "";
                                // The booking's container counters, TEU, summary and seal list are
                                // zeroed first, so the totals rebuilt below do not add to values
                                // from an earlier import.
                                bool bool2324 = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, "update [op_seae] set CNTR1=0,CNTR2=0,CNTR3=0,CNTR4=0,CNTR5=0,CNTR6=0,CNTR7=0,CNTR8=0,CNTR9=0,CNTR10=0,OTCNTR=0,TEU=0,CNTRTOTAL='',CNTRSEALNO='' where BSNO='" + TempOpSeaeEdiEntity.BSNO.Trim() + "'");

                                // Every op_ctn row now filed under the booking is read back, so
                                // containers from CNTR lines and ENBL placeholders end up in one
                                // summary.
                                IList<TopCtnEntity> List2 = TopCtnDA.GetID(TempOpSeaeEdiEntity.BSNO);
                                if (List2.Count > 0)
                                {
                                    foreach (TopCtnEntity info2 in List2)
                                    {
                                        TopCtnEntity = info2;
                                        if (TopCtnEntity.CTN_ID != null)
                                        {
                                            strCNTR1 = "";
                                            strFEI = TopCtnEntity.CTNALL.ToString().Trim();
                                            // CTNALL may already hold a mapped type. The code_ctn
                                            // lookup replaces it only when some EDICODE matches,
                                            // and otherwise the stored value is used as it is.
                                            string strx = this.T_ALL_DA.GetStrSQL("CTN", "select CTN from [code_ctn] where EDICODE='" + strFEI.Trim() + "'");
                                            if (strx.Trim() != "")
                                            {
                                                strFEI = strx.Trim();
                                            }
                                            // setEDICTN is called once per container with the
                                            // booking, the user, the type, the count, the row ID,
                                            // the remark, the container number and the seal.
                                            strCNTR1 = this.T_ALL_DA.setEDICTN(TopCtnEntity.BSNO, this.strUserID.Trim(), strFEI.Trim(), TopCtnEntity.CTNNUM, TopCtnEntity.CTN_ID, TopCtnEntity.REMARK, TopCtnEntity.CNTRNO, TopCtnEntity.SEALNO);
                                            // One entry is added per container row, not per type:
                                            // two 20GP rows give "20GP*1 / 20GP*1 / ". The seal
                                            // list gets one "number/seal/type" line per container.
                                            strCNTRTOTAL = strCNTRTOTAL + strFEI.Trim() + "*" + TopCtnEntity.CTNNUM.ToString().Trim() + " / ";
                                            strCNTRSEALNO = strCNTRSEALNO + TopCtnEntity.CNTRNO.ToString().Trim() + "/" + TopCtnEntity.SEALNO.ToString().Trim() + "/" + strFEI.Trim() + "\r\n";
                                        }
                                    }

                                    // Trimming removes the final space, and dropping the last
                                    // character removes the slash: "20GP*1 / 40HC*1 / " becomes
                                    // "20GP*1 / 40HC*1 ".
                                    strCNTRTOTAL = strCNTRTOTAL.Trim().Substring(0, strCNTRTOTAL.Trim().Length - 1);
                                    CrmSeaeorderDA crmSeaeorderDA = new CrmSeaeorderDA();
                                    // The update targets the booking by the staged GID. Every path
                                    // that assigns GID (getNULL, the collision branch and the BLNO
                                    // match) also sets BSNO to the same value, so this is the
                                    // booking whose containers were just read.
                                    int b = crmSeaeorderDA.UpdateInfoCNTRTOTAL("update op_seae set CNTRTOTAL='" + strCNTRTOTAL + "',CNTRSEALNO='" + strCNTRSEALNO + "' where BSNO='" + TempOpSeaeEdiEntity.GID.ToString().Trim() + "'", strUserID.Trim());
                                }                               
                            }
                        }
                        // On success the page registers a startup call to the client function
                        // ShowDetailFresh instead of showing an alert.
                        ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>ShowDetailFresh();</script>");
                         
                    }
                    else
                    {
                        Response.Write("<script>alert('数据格式不匹配，导入失败！');history.back();</script>");
                    }
                }                
            }

        }


        /// <summary>
        /// 获取编码规则
        /// </summary>
        /// <param name="strRULENAME"></param>
        /// <param name="strfield"></param>
        /// <param name="strETD"></param>
        /// <param name="strACCDATE"></param>
        /// <returns></returns>
        protected string getCodeRule(string strRULENAME, string strfield, string strETD, string strACCDATE)
        {
            // Builds the next serial code for column strfield of op_seae from the code_rule row
            // named strRULENAME with RULETYPE 1. Only a rule with ISSTARTUSING "True" yields a
            // code. The loop is just a breakable block: every path ends with break on the first
            // pass.
            string strRULE = "";
            string strContent = "";
            string strCompanyName = "";
            string strDeptName = "";
            string strCODE = "";
            int number = 0;
            int number2 = 1;
            string strMax = "";

            DataSet dsRule = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=1");
            while (true)
            {
                if (dsRule != null)
                {
                    if (dsRule.Tables[0].Rows.Count > 0)
                    {
                        if (dsRule.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                        {
                            // The date part of the code depends on RULEDATE. "业务日期" uses strETD,
                            // "会计期间" uses strACCDATE plus "-01", and "自然月份" uses the database
                            // server's getdate(). If strETD or strACCDATE is blank, the method
                            // returns "". Any other RULEDATE value leaves the date part empty.
                            if (dsRule.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                            {
                                if (strETD.Trim() == "")
                                {
                                    strMax = "";
                                    break;
                                }
                                else
                                {
                                    DateTime ss = System.Convert.ToDateTime(strETD.Trim());
                                    // RULEYEAR "4" or "2" sets the number of year digits. When
                                    // ISCLEAREDINEARLY is "True" the month is appended, so the
                                    // number restarts each month instead of each year: yyyy or yy
                                    // becomes yyyyMM or yyMM. Any other RULEYEAR value leaves the
                                    // date part empty.
                                    if (dsRule.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                    {
                                        if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            strRULE = ss.ToString("yyyy") + ss.ToString("MM");
                                        }
                                        else if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            strRULE = ss.ToString("yy") + ss.ToString("MM");
                                        }
                                    }
                                    else
                                    {
                                        if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            strRULE = ss.ToString("yyyy");
                                        }
                                        else if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            strRULE = ss.ToString("yy");
                                        }
                                    }
                                }
                            }
                            else if (dsRule.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                            {
                                if (strACCDATE.Trim() == "")
                                {
                                    strMax = "";
                                    break;
                                }
                                else
                                {
                                    DateTime ss = System.Convert.ToDateTime(strACCDATE.Trim() + "-01");
                                    if (dsRule.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                    {
                                        if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            strRULE = ss.ToString("yyyy") + ss.ToString("MM");
                                        }
                                        else if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            strRULE = ss.ToString("yy") + ss.ToString("MM");
                                        }
                                    }
                                    else
                                    {
                                        if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            strRULE = ss.ToString("yyyy");
                                        }
                                        else if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            strRULE = ss.ToString("yy");
                                        }
                                    }
                                }
                            }
                            else if (dsRule.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                            {
                                DateTime ss = System.Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                                if (dsRule.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                {
                                    if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strRULE = ss.ToString("yyyy") + ss.ToString("MM");
                                    }
                                    else if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strRULE = ss.ToString("yy") + ss.ToString("MM");
                                    }
                                }
                                else
                                {
                                    if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strRULE = ss.ToString("yyyy");
                                    }
                                    else if (dsRule.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strRULE = ss.ToString("yy");
                                    }
                                }
                            }

                            // The 《COMPANY》 and 《DEPT》 placeholders in RULECONTENT are filled only
                            // when ISCOMPANY or ISDEPT is "True". Otherwise they are replaced with
                            // empty strings.
                            if (dsRule.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                            {
                                strCompanyName = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim() + "')");
                            }
                            if (dsRule.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                            {
                                strDeptName = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim() + "')");
                            }
                            strContent = dsRule.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                            strContent = strContent.Replace("《COMPANY》", strCompanyName);
                            strContent = strContent.Replace("《DEPT》", strDeptName);
                            number = int.Parse(dsRule.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                            strMax = strContent + strRULE;
                            // The prefix is the BANKSHEAD of the session company, then the
                            // expanded content, then the date part. The highest existing value
                            // with that prefix is looked up. Sorting DESC compares strings, and
                            // the zero padding below keeps that order the same as numeric order
                            // while all codes have the same length.
                            string strBankSheadNo = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                            strMax = strBankSheadNo + strMax;
                            strCODE = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_seae] where " + strfield + " like '" + strMax.Trim() + "%' order by " + strfield + " DESC");
                            
                            // With no existing code the counter starts at 1. Otherwise the prefix
                            // is removed and the remainder incremented: with prefix P, a stored
                            // "P0041" gives 41 and then 42.
                            if (strCODE == "")
                            {
                                strCODE = "1";
                            }
                            else
                            {
                                strCODE = strCODE.Replace(strMax.Trim(), "");
                                number2 = int.Parse(strCODE.Trim());
                                number2++;
                                strCODE = number2.ToString();
                            }
                            // The counter is left-padded with zeros to RULENOLENGTH. With a length
                            // of 4, 42 becomes "0042" and a first code "0001". A counter already
                            // longer than the length is kept whole.
                            int bL = number - strCODE.Length;
                            for (int j = 1; j <= bL; j++)
                            {
                                strCODE = "0" + strCODE;
                            }
                            strMax = strMax + strCODE;
                            break;
                        }
                        else
                        {
                            strMax = "";
                            break;
                        }
                    }
                }
                // Reached only when the rule query returned null or no rows, since every other
                // path has already broken out with its own result.
                strMax = "";
                break;
            }
            return strMax;
        }

        /// <summary>
        /// Adds up the leading integer of each line in NOPKGS. For each line the prefix grows one
        /// character at a time, and the longest prefix that parses is kept: "10CARTONS\r\n5PALLETS"
        /// gives 10 + 5 = 15. A line with no leading digits adds nothing, and null or empty input
        /// returns 0.
        /// </summary>
        private int getPKGS(string strNOPKGS)
        {
            int main_pkgs = 0;
            if ((strNOPKGS != null) && (strNOPKGS != ""))
            {
                // Splitting drops empty entries, so the trailing line break that every PKGS line
                // adds creates no extra blank line.
                string[] strSrc = strNOPKGS.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string[] sss = new string[strSrc.Length];

                if ((strSrc != null) && (strSrc.Length > 0))
                {
                    for (int loops = 0; loops < strSrc.Length; loops++)
                    {
                        for (int i = 0; i < strSrc[loops].Length; i++)
                        {
                            string strs = strSrc[loops].Trim().Substring(0, i + 1);
                            bool bl = IsNumeric(strs);

                            if (bl)
                            {
                                sss[loops] = strs;
                            }
                            else
                            {
                                break;
                            }
                        }
                        if (sss[loops] != null)
                        {
                            main_pkgs = main_pkgs + int.Parse(sss[loops]);
                        }
                    }
                }
            }
            return main_pkgs;
        }

        /// <summary>
        /// Returns the package kind for NOPKGS. For each line it takes the text after the leading
        /// number in upper case, so "10cartons" gives "CARTONS" and an all-digit line gives "". One
        /// line gives its kind. Several lines give their common kind when all match, and "PACKAGES"
        /// when any kind differs from the last line's.
        /// </summary>
        private string getKINDPKGS(string strNOPKGS)
        {
            string kind_pkgs = "";
            if ((strNOPKGS != null) && (strNOPKGS != ""))
            {
                string[] strSrc = strNOPKGS.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string[] sss = new string[strSrc.Length];
                if ((strSrc != null) && (strSrc.Length > 0))
                {
                    for (int loops = 0; loops < strSrc.Length; loops++)
                    {
                        for (int i = 0; i < strSrc[loops].Length; i++)
                        {
                            string strs = strSrc[loops].Trim().Substring(0, i + 1);
                            bool bl = IsNumeric(strs);
                            if (bl)
                            {
                                sss[loops] = "";
                            }
                            else
                            {
                                sss[loops] = strSrc[loops].Trim().Substring(i).ToUpper();
                                break;
                            }
                        }
                    }
                }
                for (int loopss = 0; loopss < sss.Length; loopss++)
                {
                    if (sss.Length == 1)
                    {
                        kind_pkgs = sss[loopss].ToString().Trim().ToUpper();
                        break;
                    }
                    else
                    {
                        // Each kind is compared with the last line's kind. The first mismatch sets
                        // "PACKAGES" and stops, so "CARTONS","PALLETS" gives "PACKAGES" while
                        // "CARTONS","CARTONS" gives "CARTONS".
                        if (sss[loopss] == sss[sss.Length - 1])
                        {
                            kind_pkgs = sss[loopss].ToString().Trim().ToUpper();
                        }
                        else
                        {
                            kind_pkgs = "PACKAGES";
                            break;
                        }
                    }
                }
            }
            return kind_pkgs;
        }

        /// <summary>
        /// 数字验证
        /// </summary>
        /// <param name="s">校验的值</param>
        /// <returns></returns>
        public bool IsNumeric(string s)
        {
            // Tests the text with int.Parse and treats any exception as "not numeric". So null, an
            // empty string and values outside the int range all return false, while a leading sign
            // or surrounding whitespace, which int.Parse accepts, return true.
            bool bl = true;
            try
            {
                int bo = int.Parse(s);
            }
            catch
            {
                bl = false;
            }
            return bl;
        }

        #region Grid设置部分

        /// <summary>
        /// 保存列设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Applies a posted column layout to the user's stored grid setting for strType, or
            // creates that setting when none exists. Exceptions from the JSON or XML parsing are
            // not caught here, so they surface in Page_Load.
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> cols = new List<JsonColumnEntity>();

            UserSettingDA cmuserSettingDA = new UserSettingDA();
            UserSettingEntity cmUserSettingEntity = cmuserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            // A stored setting with a non-null GID is updated in place. Its XML is loaded, the
            // page size is taken from ShowCount, and each posted column is matched to a stored
            // column by its description (col3).
            if (cmUserSettingEntity.GID != null)
            {
                cmUserSettingEntity.ModifiedUser = strUserID;
                GridEntity cmgridEntity = null;
                IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                cmgridEntity = GetSettingXml(cmUserSettingEntity.Xml);
                cmgridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                foreach (JsonColumnEntity ee in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in cmgridEntity.Columns)
                    {
                        // A matched column takes its width from col5 and its index from col4. Its
                        // visibility changes only when col6 is not -1. Stored columns that were
                        // not posted keep their values, and posted columns with no stored match
                        // are ignored.
                        if (gridColumnEntity.Description.Equals(ee.col3))
                        {
                            gridColumnEntity.Description = ee.col3;
                            gridColumnEntity.Width = ee.col5;
                            gridColumnEntity.Index = ee.col4;
                            if (ee.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = ee.col6;
                            }

                            break;
                        }
                    }
                }
                cmUserSettingEntity.Xml = SaveUserSetting(cmgridEntity).OuterXml;
                int i = cmuserSettingDA.UpdateUserSetting(cmUserSettingEntity);
            }
            else
            {
                // First save for this user: a new setting is built with type 1, the fixed name
                // "EDIListGridSetting" and a default page size of 15.
                if (jsonColumnGroupEntity != null)
                {
                    cmUserSettingEntity = new UserSettingEntity();
                    cmUserSettingEntity.GID = Guid.NewGuid().ToString();
                    cmUserSettingEntity.Name = "EDIListGridSetting";
                    cmUserSettingEntity.Description = "EDI批量导入Grid设置";
                    cmUserSettingEntity.UserID = strUserID;
                    cmUserSettingEntity.Type = 1;
                    // The request URL is split at its last slash. A URL ending in
                    // "/Shipping/EDIList.aspx" stores "EDIList.aspx" as Page and everything before
                    // that slash as Url. Any query string stays in Page.
                    string url = Request.Url.ToString();
                    string strurl = url.Substring(0, url.LastIndexOf("/"));
                    string strpage = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    cmUserSettingEntity.Url = strurl;
                    cmUserSettingEntity.Page = strpage;
                    cmUserSettingEntity.CreateUser = strUserID;
                    GridEntity cmgridEntity = new GridEntity();
                    cmgridEntity.GID = cmUserSettingEntity.GID;
                    cmgridEntity.UserID = strUserID;
                    cmgridEntity.GroupBy = "";
                    cmgridEntity.DefaultPrePageCount = 15;
                    cmgridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;

                    IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity ee in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();
                        // When col6 is not -1, the column keeps its posted name (col2) and
                        // visibility. Otherwise the name is chosen from the Chinese header text,
                        // for example "提单号" gives MBLNO and "重量" gives KGS, and the column is
                        // stored with visibility 0. A header not listed leaves Name unset.
                        if (ee.col6 != -1)
                        {
                            gridColumnEntity.Name = ee.col2;
                            gridColumnEntity.VisibleState = ee.col6;

                        }
                        else
                        {
                            switch (ee.col3.Trim())
                            {
                                case "导入结果":
                                    gridColumnEntity.Name = "sISOK";
                                    break;
                                case "提单号":
                                    gridColumnEntity.Name = "MBLNO";
                                    break;
                                case "船名":
                                    gridColumnEntity.Name = "VESSEL";
                                    break;
                                case "航次":
                                    gridColumnEntity.Name = "VOYNO";
                                    break;
                                case "启运港":
                                    gridColumnEntity.Name = "PORTLOAD";
                                    break;
                                case "目的港":
                                    gridColumnEntity.Name = "PORTDISCHARGE";
                                    break;
                                case "件数":
                                    gridColumnEntity.Name = "PKGS";
                                    break;
                                case "包装":
                                    gridColumnEntity.Name = "CARRIER";
                                    break;
                                case "重量":
                                    gridColumnEntity.Name = "KGS";
                                    break;
                                case "尺码":
                                    gridColumnEntity.Name = "CBM";
                                    break;
                            }
                            gridColumnEntity.VisibleState = 0;
                        }

                        gridColumnEntity.Description = ee.col3;
                        gridColumnEntity.Index = ee.col4;
                        gridColumnEntity.Width = ee.col5;
                        gridColumnEntities.Add(gridColumnEntity);
                    }
                    cmgridEntity.Columns = gridColumnEntities;

                    cmUserSettingEntity.Xml = SaveUserSetting(cmgridEntity).OuterXml;
                    int i = cmuserSettingDA.InsertUserSetting(cmUserSettingEntity);
                    // The insert's affected-row count is written into dvSaveState; the update path
                    // above writes nothing there.
                    this.dvSaveState.InnerHtml = i.ToString();
                }
            }
        }


        #region 后台处理Json列传递过来的值

        /// <summary>
        /// json转化为JsonColumnGroupEntity
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // Turns the posted JSON text into a JsonColumnGroupEntity through
            // JSON.Instance.ToObject. Any parse error, or a result of another type that fails the
            // cast, is passed on to SaveColumnSetting.
            JsonColumnGroupEntity jsonEntity = new JsonColumnGroupEntity();
            try
            {
                jsonEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);

            }
            catch (Exception e)
            {
                throw e;

            }
            return jsonEntity;
        }

        /// <summary>
        /// 返回xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(CalbeRo.Models.GridEntity gridEntity)
        {
            // Serializes a grid setting as user-settings. In order, it holds gid, userid,
            // create-time, the columns (each with name, description, index, width and visible),
            // group-by, and a page element with page-default and page-pre. GetSettingXml reads
            // these nodes by position, so changing the order or adding an element here requires
            // the same change there.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement usersettings = xmlDoc.CreateElement("user-settings");
            XmlElement gid = xmlDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            usersettings.AppendChild(gid);
            XmlElement userid = xmlDoc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            usersettings.AppendChild(userid);
            XmlElement createtime = xmlDoc.CreateElement("create-time");
            createtime.InnerText = gridEntity.CreateTime.ToString();
            usersettings.AppendChild(createtime);
            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (CalbeRo.Models.GridColumnEntity ee in gridEntity.Columns)
            {
                XmlElement column = xmlDoc.CreateElement("column");
                XmlElement name = xmlDoc.CreateElement("name");
                name.InnerText = ee.Name;
                column.AppendChild(name);

                XmlElement description = xmlDoc.CreateElement("description");
                description.InnerText = ee.Description;
                column.AppendChild(description);

                XmlElement indexs = xmlDoc.CreateElement("index");
                indexs.InnerText = ee.Index.ToString();
                column.AppendChild(indexs);

                XmlElement width = xmlDoc.CreateElement("width");
                width.InnerText = ee.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = xmlDoc.CreateElement("visible");
                visible.InnerText = ee.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);

            }

            usersettings.AppendChild(columns);
            XmlElement groupby = xmlDoc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            usersettings.AppendChild(groupby);
            XmlElement page = xmlDoc.CreateElement("page");
            XmlElement defaultprecount = xmlDoc.CreateElement("page-default");
            defaultprecount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defaultprecount);
            XmlElement prepagecount = xmlDoc.CreateElement("page-pre");
            prepagecount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(prepagecount);
            usersettings.AppendChild(page);
            xmlDoc.AppendChild(usersettings);
            return xmlDoc;
        }

        /// <summary>
        /// 得到xml转化成的GridEntity实体
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private CalbeRo.Models.GridEntity GetSettingXml(string strXml)
        {
            // Rebuilds a GridEntity from XML written by SaveUserSetting, reading every node by its
            // child index rather than by name. The document must start directly with the
            // user-settings element: an XML declaration or comment before it would shift
            // ChildNodes[0]. A missing node or a non-integer value throws to the caller.
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, LoadXml does not fetch external resources such as DTDs
            // named in the stored text.
            xmlDoc.XmlResolver = null;
            CalbeRo.Models.GridEntity gridEntity = new CalbeRo.Models.GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // CreateTime is parsed with the current culture, the same culture SaveUserSetting
                // used when it wrote the value with ToString.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<CalbeRo.Models.GridColumnEntity> gridColumnEntity = new List<CalbeRo.Models.GridColumnEntity>();
                int count = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    CalbeRo.Models.GridColumnEntity ee = new CalbeRo.Models.GridColumnEntity();
                    ee.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    ee.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visibility must be integer text, which SaveUserSetting
                    // always writes; a hand-edited value that is not an integer makes int.Parse
                    // throw here.
                    ee.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    ee.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    ee.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntity.Add(ee);
                }
                gridEntity.Columns = gridColumnEntity;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());


            }
            catch (Exception e)
            {

                throw e;
            }
            return gridEntity;
        }
        #endregion

        #endregion
    }

}
