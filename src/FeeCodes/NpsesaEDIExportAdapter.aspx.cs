/*
 * Checks a set of sea-export records before EDI export and returns, as plain text, the required
 * fields each record lacks; an empty response means every record passed. Page_Load needs USERID in
 * the session and copies the query values into the public fields. On handle isexport it calls
 * isExport when ishbl is "0" and isExportHBL otherwise. Both checks take their ids from the
 * comma-separated ids value and require every record to share the first record's vessel and
 * voyage. They build one CRLF-ended line per failing record. isExportHBL checks house bills
 * against the single booking named by bsno, while isExport checks each booking on its own.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data;
using JsonHelper;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public partial class NpsesaEDIExportAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Request values copied in Page_Load; both check methods read them, so Page_Load must fill
        /// them before either check runs.
        /// </summary>
        public string shandle = "";
        public string strPortName = "";
        public string strUserID = "";
        public string strGIDS = "";
        /// <summary>
        /// A value of "3" makes the booking number required and, in isExportHBL, skips the
        /// container checks; any other value requires the master bill number.
        /// </summary>
        public string rblFILEFUNCTION = "";
        public string strHBL = "";
        public string strBSNO = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user the request is transferred to the error page, and the
            // return keeps the rest of Page_Load from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["handle"] != null) { shandle = Request.QueryString["handle"].ToString(); }
            if (Request.QueryString["ids"] != null) { strGIDS = Request.QueryString["ids"].ToString(); }
            if (Request.QueryString["rblFILEFUNCTION"] != null) { rblFILEFUNCTION = Request.QueryString["rblFILEFUNCTION"].ToString(); }
            if (Request.QueryString["ishbl"] != null) { strHBL = Request.QueryString["ishbl"].ToString(); }
            if (Request.QueryString["bsno"] != null) { strBSNO = Request.QueryString["bsno"].ToString(); }


            UnicodeEncoding encoding = new UnicodeEncoding();
            if (shandle.Trim() != "")
            {
                //格式1--NPSESA
                if (shandle.Trim() == "isexport")
                {
                    // Only an exact "0" selects the booking check; an absent ishbl leaves strHBL
                    // empty and so runs the house-bill check.
                    if (strHBL == "0")
                    {
                        strPortName = this.isExport();
                    }
                    else
                    {
                        strPortName = this.isExportHBL();
                    }
                }
            }

            // The output is text/plain; an empty string means no known handle was given or every
            // record passed.
            Response.ContentType = "text/plain";
            Response.Write(strPortName);
        }


        /// <summary>
        /// Validates house bills. Each id loads its own bill from TopSeaeBillmanageDA, while call
        /// sign, booking number, payment code, cargo type, bill type and issue place come from the
        /// one booking loaded by bsno.
        /// </summary>
        protected string isExportHBL()
        {
            TopSeaeBillmanageDA tbillda = new TopSeaeBillmanageDA();
            TopSeaeBillmanageEntity tbillmanage = new TopSeaeBillmanageEntity();
            SeaExportInfoDA topseaeda = new SeaExportInfoDA();
            TopSeaeEntity topse = new TopSeaeEntity();
            // topse is loaded once before the loop, so every bill is checked against this same
            // booking.
            topse = topseaeda.GetID(strBSNO.Trim());
            T_ALL_DA tcodeFrtDa = new T_ALL_DA();//付款方式代码检查
            string strUNCheck = "";
            string strBackS1 = "";
            string strTempS = "";
            string strvassel = "";
            string strvoy = "";
            // Empty entries are dropped, so "a,,b," checks two ids and an empty ids value returns
            // an empty string.
            string[] strFerArray1 = strGIDS.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strFerArray1.Length; i++)
            {
                // strmsg gathers the labels of the current bill's missing fields, each followed by
                // the 、 separator, in the order the checks run.
                string strmsg = "";

                tbillmanage = tbillda.GetID(strFerArray1[i].ToString().Trim());//只导出提单
                if (tbillmanage.MBLNO.ToString().Trim() == "")
                {
                    strmsg += "主提单号、";
                }
                if (tbillmanage.HBLNO.ToString().Trim() == "")
                {
                    strmsg += "分提单号、";
                }
                if (tbillmanage.VESSEL.ToString().Trim() == "")
                {
                    strmsg += "船名、";
                }
                else//只能导出同一船名、航次的业务
                {
                    // The first bill sets the vessel that every later bill must match. On a
                    // mismatch the method returns only the mismatch message, dropping the lines
                    // gathered for earlier bills. If the first vessel is blank the reference stays
                    // empty, so any later non-blank vessel counts as a mismatch.
                    if (i == 0) { strvassel = tbillmanage.VESSEL.ToString().Trim(); }
                    else
                    {
                        if (strvassel.Trim() != tbillmanage.VESSEL.ToString().Trim())
                        {
                            strmsg = "请注意：只能导出同一船名、航次的业务！";
                            return strmsg;
                        }
                    }
                }
                if (tbillmanage.VOYNO.ToString().Trim() == "")
                {
                    strmsg += "航次、";
                }
                else//只能导出同一船名、航次的业务
                {
                    // The voyage follows the same first-bill rule as the vessel.
                    if (i == 0) { strvoy = tbillmanage.VOYNO.ToString().Trim(); }
                    else
                    {
                        if (strvoy.Trim() != tbillmanage.VOYNO.ToString().Trim())
                        {
                            strmsg = "请注意：只能导出同一船名、航次的业务！";
                            return strmsg;
                        }
                    }
                }
                if (topse.VESSELID.ToString().Trim() == "")
                {
                    strmsg += "船舶呼号、";
                }
                if (tbillmanage.PORTLOADID.ToString().Trim() == "")
                {
                    strmsg += "装货港代码、";
                }
                if (tbillmanage.PORTDISCHARGEID.ToString().Trim() == "")
                {
                    strmsg += "卸货港代码、";
                }
                if (tbillmanage.PLACEDELIVERYID.ToString().Trim() == "")
                {
                    strmsg += "交货地代码、";
                }
                if (tbillmanage.DESTINATIONID.ToString().Trim() == "")
                {
                    strmsg += "目的地代码、";
                }
                if (tbillmanage.PORTLOAD.ToString().Trim() == "")
                {
                    strmsg += "装货港、";
                }
                if (tbillmanage.PORTDISCHARGE.ToString().Trim() == "")
                {
                    strmsg += "卸货港、";
                }
                if (tbillmanage.PLACEDELIVERY.ToString().Trim() == "")
                {
                    strmsg += "交货地、";
                }
                // The file function decides whether the booking number or the master bill number
                // is the required reference.
                if (rblFILEFUNCTION.Trim() == "3")
                {
                    if (topse.ORDERNO.ToString().Trim() == "")
                    {
                        strmsg += "订舱号、";
                    }
                }
                else
                {
                    if (tbillmanage.MBLNO.ToString().Trim() == "")
                    {
                        strmsg += "主提单号、";
                    }
                }

                if (tbillmanage.SERVICE.ToString().Trim() == "")
                {
                    strmsg += "交货条款、";
                }
                // The booking's freight term must map to an EDICODE in code_frt; an empty lookup
                // result adds the payment-code label.
                strTempS = tcodeFrtDa.GetStrSQL("EDICODE", "select EDICODE from code_frt where FRT='" + topse.BLFRT.ToString().Trim().Replace("'", "''") + "'").Trim();
                if (strTempS.Trim() == "")
                {
                    strmsg += "付款方式代码、";
                }
                if (tbillmanage.SHIPPER.ToString().Trim() == "")
                {
                    strmsg += "发货人内容、";
                }
                else
                {
                    strTempS = tbillmanage.SHIPPER.ToString().Trim();
                    // A party must have at least two non-empty CRLF-separated lines, name then
                    // address. Example: "Name\r\nAddress" passes, but "Name" alone replaces,
                    // rather than appends to, everything collected so far for this bill with the
                    // format message. Later labels are still appended after it.
                    string[] strFerArray = strTempS.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strFerArray.Length < 2) { strmsg = "请注意发货人、收货人、通知人的内容格式为，第一行填写名称(必填)，第二行填写地址(必填)。"; }
                }
                if (tbillmanage.CONSIGNEE.ToString().Trim() == "")
                {
                    strmsg += "收货人内容、";
                }
                else
                {
                    strTempS = tbillmanage.CONSIGNEE.ToString().Trim();
                    string[] strFerArray = strTempS.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strFerArray.Length < 2) { strmsg = "请注意发货人、收货人、通知人的内容格式为，第一行填写名称(必填)，第二行填写地址(必填)。"; }
                }
                if (tbillmanage.NOTIFYPARTY.ToString().Trim() == "")
                {
                    strmsg += "通知人内容、";
                }
                else
                {
                    strTempS = tbillmanage.NOTIFYPARTY.ToString().Trim();
                    string[] strFerArray = strTempS.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strFerArray.Length < 2) { strmsg = "请注意发货人、收货人、通知人的内容格式为，第一行填写名称(必填)，第二行填写地址(必填)。"; }
                }
                // CARGOID "D" requires the dangerous-goods class and UN number, and "R" requires
                // the four temperature fields; other cargo types add nothing here.
                if (topse.CARGOID.ToString().Trim() == "D")
                {
                    if (topse.DCLASS.ToString().Trim() == "")
                    {
                        strmsg += "危险品分类、";
                    }
                    if (topse.DUNNO.ToString().Trim() == "")
                    {
                        strmsg += "联合国危险品编号、";
                    }
                }
                else
                if (topse.CARGOID.ToString().Trim() == "R")
                {
                    if (topse.TEMPID.ToString().Trim() == "")
                    {
                        strmsg += "温度计量单位、";
                    }
                    if (topse.TEMPSET.ToString().Trim() == "")
                    {
                        strmsg += "设置温度、";
                    }
                    if (topse.TEMPMIN.ToString().Trim() == "")
                    {
                        strmsg += "冷藏最低温度、";
                    }
                    if (topse.TEMPMAX.ToString().Trim() == "")
                    {
                        strmsg += "冷藏最高温度、";
                    }
                }
                if (tbillmanage.MARKS.ToString().Trim() == "")
                {
                    strmsg += "唛头、";
                }
                if (tbillmanage.DESCRIPTION.ToString().Trim() == "")
                {
                    strmsg += "唛头、";
                }
                if (rblFILEFUNCTION.Trim() == "3")
                {
                    if (topse.ORDERNO.ToString().Trim() == "")
                    {
                        strmsg += "订舱号、";
                    }
                }
                else
                {
                    if (tbillmanage.MBLNO.ToString().Trim() == "")
                    {
                        strmsg += "主提单号、";
                    }
                }
                // Booking-only exports ("3") skip the container checks entirely.
                if (rblFILEFUNCTION.Trim() == "3")
                {

                }
                else
                {
                    //////////订舶数据不导出集装箱数据
                    string strtemps = "";
                    DataSet ctnDS = new DataSet();
                    // Container rows for the bill's BSNO. EDICODE falls back to the raw CTNALL
                    // value when code_ctn has no match. A package with no code_package match gives
                    // a null pkEDICODE, which reads as empty and is reported.
                    ctnDS = tcodeFrtDa.GetAllSQL("select *,EDICODE=isnull((select EDICODE from code_ctn where ctn=op_ctn.CTNALL),CTNALL),pkEDICODE=(select EDICODE from code_package where pkgs=op_ctn.KINDPKGS) from op_ctn where BSNO='" + tbillmanage.BSNO.ToString().Trim().Replace("'", "''") + "' order by CTNALL");
                    if (ctnDS != null)
                    {
                        DataTable tableDS;
                        foreach (DataTable tableDS_loopVariable in ctnDS.Tables)
                        {
                            tableDS = tableDS_loopVariable;
                            DataRow rowDS;
                            foreach (DataRow rowDS_loopVariable in tableDS.Rows)
                            {
                                rowDS = rowDS_loopVariable;
                                // Each row's labels wait in strtemps until the next row starts,
                                // when they are appended and cleared; the last row's labels are
                                // appended after the loop. Example: if rows A and B both lack KGS,
                                // the label is added twice.
                                strmsg += strtemps;
                                strtemps = "";
                                if (rowDS["CNTRNO"].ToString().Trim() == "")
                                {
                                    strtemps += "集装箱箱号、";
                                }
                                if (rowDS["EDICODE"].ToString().Trim() == "")
                                {
                                    strtemps += "集装箱尺寸类型、";
                                }
                                if (rowDS["PKGS"].ToString().Trim() == "")
                                {
                                    strtemps += "集装箱货物件数、";
                                }
                                if (rowDS["pkEDICODE"].ToString().Trim() == "")
                                {
                                    strtemps += "集装箱包装类型代码、";
                                }
                                if (rowDS["KGS"].ToString().Trim() == "")
                                {
                                    strtemps += "集装箱箱内货重、";
                                }
                                if (rowDS["TAREWEIGHT"].ToString().Trim() == "")
                                {
                                    strtemps += "集装箱箱皮重、";
                                }
                                strTempS = "";
                            }
                        }
                    }

                    strmsg += strtemps;
                }
                // The freight term checked here comes from the bill, while the payment-code lookup
                // above used the booking's BLFRT.
                if (tbillmanage.BLFRT.ToString().Trim() == "")
                {
                    strmsg += "运费条款、";
                }
                if (topse.BLTYPE.ToString().Trim() == "")
                {
                    strmsg += "提单类型、";
                }
                // The issue place code comes from the booking, while the issue date and number of
                // originals come from the bill.
                if (topse.ISSUEPLACEID.ToString().Trim() == "")
                {
                    strmsg += "提单签发地代码、";
                }
                if (tbillmanage.ISSUEDATE.ToString().Trim() == "")
                {
                    strmsg += "签发日期、";
                }
                if (tbillmanage.NOBILL.ToString().Trim() == "")
                {
                    strmsg += "正本提单份数、";
                }
                if (strmsg.Trim() != "")
                {
                    // Drops the last character, the separator after the final label, then wraps
                    // the list with both bill numbers and a CRLF so each failing bill is one line.
                    // Example: "船名、航次、" becomes "船名、航次".
                    strmsg = strmsg.Trim().Substring(0, strmsg.Trim().Length - 1);
                    strmsg = "主提单号：" + tbillmanage.MBLNO.ToString().Trim() + "，分提单号：" + tbillmanage.HBLNO.ToString().Trim() + "，其中" + strmsg + "不能为空！" + strBackS1 + "\r\n";
                }
                // A passing bill adds an empty string, so only failing bills appear in the result.
                strUNCheck += strmsg;
            }
            // One CRLF-ended line per failing bill, or an empty string when all pass.
            return strUNCheck;
        }

        /// <summary>
        /// Validates bookings. Each id loads its own TopSeaeEntity, so every field comes from that
        /// record, and the container checks run whatever rblFILEFUNCTION is.
        /// </summary>
        protected string isExport()
        {
            SeaExportInfoDA topseaeda = new SeaExportInfoDA();
            T_ALL_DA tcodeFrtDa = new T_ALL_DA();//付款方式代码检查
            string strUNCheck = "";
            string strBackS1 = "";
            string strTempS = "";
            string strvassel = "";
            string strvoy = "";
            string[] strFerArray1 = strGIDS.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strFerArray1.Length; i++)
            {
                string strmsg = "";
                TopSeaeEntity topse = new TopSeaeEntity();
                topse = topseaeda.GetID(strFerArray1[i].ToString().Trim());
                if (topse.MBLNO.ToString().Trim() == "")
                {
                    strmsg += "主提单号、";
                }
                if (topse.VESSEL.ToString().Trim() == "")
                {
                    strmsg += "船名、";
                }
                else//只能导出同一船名、航次的业务
                {
                    // Same first-record vessel and voyage rule as isExportHBL: a mismatch returns
                    // just that message.
                    if (i == 0) { strvassel = topse.VESSEL.ToString().Trim(); }
                    else
                    {
                        if (strvassel.Trim() != topse.VESSEL.ToString().Trim())
                        {
                            strmsg = "请注意：只能导出同一船名、航次的业务！";
                            return strmsg;
                        }
                    }
                }
                if (topse.VOYNO.ToString().Trim() == "")
                {
                    strmsg += "航次、";
                }
                else//只能导出同一船名、航次的业务
                {
                    if (i == 0) { strvoy = topse.VOYNO.ToString().Trim(); }
                    else
                    {
                        if (strvoy.Trim() != topse.VOYNO.ToString().Trim())
                        {
                            strmsg = "请注意：只能导出同一船名、航次的业务！";
                            return strmsg;
                        }
                    }
                }
                if (topse.VESSELID.ToString().Trim() == "")
                {
                    strmsg += "船舶呼号、";
                }
                if (topse.PORTLOADID.ToString().Trim() == "")
                {
                    strmsg += "装货港代码、";
                }
                if (topse.PORTDISCHARGEID.ToString().Trim() == "")
                {
                    strmsg += "卸货港代码、";
                }
                if (topse.PLACEDELIVERYID.ToString().Trim() == "")
                {
                    strmsg += "交货地代码、";
                }
                if (topse.DESTINATIONID.ToString().Trim() == "")
                {
                    strmsg += "目的地代码、";
                }
                if (topse.PORTLOAD.ToString().Trim() == "")
                {
                    strmsg += "装货港、";
                }
                if (topse.PORTDISCHARGE.ToString().Trim() == "")
                {
                    strmsg += "卸货港、";
                }
                if (topse.PLACEDELIVERY.ToString().Trim() == "")
                {
                    strmsg += "交货地、";
                }
                // File function "3" again swaps the master-bill requirement for the booking
                // number.
                if (rblFILEFUNCTION.Trim() == "3")
                {
                    if (topse.ORDERNO.ToString().Trim() == "")
                    {
                        strmsg += "订舱号、";
                    }
                }
                else
                {
                    if (topse.MBLNO.ToString().Trim() == "")
                    {
                        strmsg += "主提单号、";
                    }
                }

                if (topse.SERVICE.ToString().Trim() == "")
                {
                    strmsg += "交货条款、";
                }
                strTempS = tcodeFrtDa.GetStrSQL("EDICODE", "select EDICODE from code_frt where FRT='" + topse.BLFRT.ToString().Trim().Replace("'", "''") + "'").Trim();
                if (strTempS.Trim() == "")
                {
                    strmsg += "付款方式代码、";
                }
                // The shipper, consignee and notify party follow the same two-line rule as in
                // isExportHBL, replacing earlier labels with the format message.
                if (topse.SHIPPER.ToString().Trim() == "")
                {
                    strmsg += "发货人内容、";
                }
                else
                {
                    strTempS = topse.SHIPPER.ToString().Trim();
                    string[] strFerArray = strTempS.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strFerArray.Length < 2) { strmsg = "请注意发货人、收货人、通知人的内容格式为，第一行填写名称(必填)，第二行填写地址(必填)。"; }
                }
                if (topse.CONSIGNEE.ToString().Trim() == "")
                {
                    strmsg += "收货人内容、";
                }
                else
                {
                    strTempS = topse.CONSIGNEE.ToString().Trim();
                    string[] strFerArray = strTempS.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strFerArray.Length < 2) { strmsg = "请注意发货人、收货人、通知人的内容格式为，第一行填写名称(必填)，第二行填写地址(必填)。"; }
                }
                if (topse.NOTIFYPARTY.ToString().Trim() == "")
                {
                    strmsg += "通知人内容、";
                }
                else
                {
                    strTempS = topse.NOTIFYPARTY.ToString().Trim();
                    string[] strFerArray = strTempS.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strFerArray.Length < 2) { strmsg = "请注意发货人、收货人、通知人的内容格式为，第一行填写名称(必填)，第二行填写地址(必填)。"; }
                }
                // Dangerous cargo here also needs a page, label and contact person beyond the
                // class and UN number.
                if (topse.CARGOID.ToString().Trim() == "D")
                {
                    if (topse.DCLASS.ToString().Trim() == "")
                    {
                        strmsg += "危险品分类、";
                    }
                    if (topse.DUNNO.ToString().Trim() == "")
                    {
                        strmsg += "联合国危险品编号、";
                    }
                    if (topse.DPAGE.ToString().Trim() == "")
                    {
                        strmsg += "危险品页号、";
                    }
                    if (topse.DLABEL.ToString().Trim() == "")
                    {
                        strmsg += "危险品标签、";
                    }
                    if (topse.LINKMAN.ToString().Trim() == "")
                    {
                        strmsg += "危险品联系人、";
                    }
                }
                else
                if (topse.CARGOID.ToString().Trim() == "R")
                {
                    if (topse.TEMPID.ToString().Trim() == "")
                    {
                        strmsg += "温度计量单位、";
                    }
                    if (topse.TEMPSET.ToString().Trim() == "")
                    {
                        strmsg += "设置温度、";
                    }
                    if (topse.TEMPMIN.ToString().Trim() == "")
                    {
                        strmsg += "冷藏最低温度、";
                    }
                    if (topse.TEMPMAX.ToString().Trim() == "")
                    {
                        strmsg += "冷藏最高温度、";
                    }
                }
                if (topse.MARKS.ToString().Trim() == "")
                {
                    strmsg += "唛头、";
                }
                if (topse.DESCRIPTION.ToString().Trim() == "")
                {
                    strmsg += "唛头、";
                }
                string strtemps = "";
                DataSet ctnDS = new DataSet();
                // Same container query as in isExportHBL, keyed by this booking's BSNO.
                ctnDS = tcodeFrtDa.GetAllSQL("select *,EDICODE=isnull((select EDICODE from code_ctn where ctn=op_ctn.CTNALL),CTNALL),pkEDICODE=(select EDICODE from code_package where pkgs=op_ctn.KINDPKGS) from op_ctn where BSNO='" + topse.BSNO.ToString().Trim().Replace("'", "''") + "' order by CTNALL");
                if (ctnDS != null)
                {
                    DataTable tableDS;
                    foreach (DataTable tableDS_loopVariable in ctnDS.Tables)
                    {
                        tableDS = tableDS_loopVariable;
                        DataRow rowDS;
                        foreach (DataRow rowDS_loopVariable in tableDS.Rows)
                        {
                            rowDS = rowDS_loopVariable;
                            // Row labels are carried over one row as in isExportHBL. The
                            // SOURCECODE check reads the booking, not the row, so it adds its
                            // label once for every container row.
                            strmsg += strtemps;
                            strtemps = "";
                            if (rowDS["CNTRNO"].ToString().Trim() == "")
                            {
                                strtemps += "集装箱箱号、";
                            }
                            if (rowDS["EDICODE"].ToString().Trim() == "")
                            {
                                strtemps += "集装箱尺寸类型、";
                            }
                            if (rowDS["PKGS"].ToString().Trim() == "")
                            {
                                strtemps += "集装箱货物件数、";
                            }
                            if (rowDS["pkEDICODE"].ToString().Trim() == "")
                            {
                                strtemps += "集装箱包装类型代码、";
                            }
                            if (rowDS["KGS"].ToString().Trim() == "")
                            {
                                strtemps += "集装箱箱内货重、";
                            }
                            if (rowDS["TAREWEIGHT"].ToString().Trim() == "")
                            {
                                strtemps += "集装箱箱皮重、";
                            }
                            if (topse.SOURCECODE.ToString().Trim() == "")
                            {
                                strtemps += "集装箱箱皮重、";
                            }
                        }
                    }
                }

                // Appends the labels of the last container row.
                strmsg += strtemps;
                if (topse.BLFRT.ToString().Trim() == "")
                {
                    strmsg += "运费条款、";
                }
                if (topse.BLTYPE.ToString().Trim() == "")
                {
                    strmsg += "提单类型、";
                }
                if (topse.ISSUEPLACEID.ToString().Trim() == "")
                {
                    strmsg += "提单签发地代码、";
                }

                if (topse.ISSUEDATE.ToString().Trim() == "")
                {
                    strmsg += "签发日期、";
                }
                if (topse.NOBILL.ToString().Trim() == "")
                {
                    strmsg += "正本提单份数、";
                }
                if (strmsg.Trim() != "")
                {
                    // Same trimming and one-line format as in isExportHBL, naming only the master
                    // bill number.
                    strmsg = strmsg.Trim().Substring(0, strmsg.Trim().Length - 1);
                    strmsg = "主提单号：" + topse.MBLNO.ToString().Trim() + "，其中" + strmsg + "不能为空！" + strBackS1 + "\r\n";
                }
                strUNCheck += strmsg;
            }
            // The result has the same shape as isExportHBL's: empty when every booking passes.
            return strUNCheck;
        }
    }
}
