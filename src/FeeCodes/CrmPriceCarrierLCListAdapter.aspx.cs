/*
 * Answers requests that carry a handle query value with a plain-text body, which is empty on
 * success and an error message otherwise; the rows involved are the LC-type rows of
 * crm_price_carrier. btSubmit locks or unlocks either a comma-separated GID list or every row
 * matching the carrier, lane and lockflag filters. Unlocking first refuses if a matching record is
 * already published in eb_pricequery. btIssue publishes selected rows into eb_pricequery, by
 * updating linked records or inserting new ones, or removes publications through the
 * EBPricequeryDA calls. A user ID in session is required before anything runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public partial class CrmPriceCarrierLCListAdapter : System.Web.UI.Page
    {
        public string strUserID = "";
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        public string shandle = "";
        /// <summary>
        /// Mode selector for btSubmit: 0 unlocks and 1 locks the listed GIDs, while 2 locks and 3
        /// unlocks every LC row matching hid_sel.
        /// </summary>
        public string isLOCKFLAGGID = "";
        /// <summary>
        /// Comma-separated crm_price_carrier GIDs used by modes 0 and 1; empty entries are dropped
        /// when the list is split.
        /// </summary>
        public string hdLOCKFLAGGID = "";
        /// <summary>
        /// Mode selector for btIssue: 0 removes and 1 publishes the listed GIDs, while 2 publishes
        /// and 3 removes every row matching hid_sel.
        /// </summary>
        public string isISSUE = "";
        public string hdISSUEGID = "";
        /// <summary>
        /// The response text, which stays empty on success.
        /// </summary>
        public string strPortName = "";
        /// <summary>
        /// SQL fragment of extra conditions, each starting with " and", appended after TYPE='LC'.
        /// An empty value means no extra filter.
        /// </summary>
        public string hid_sel = "";

        /// <summary>
        /// OR-chain of GID or LINKGID equalities built from the selected IDs.
        /// </summary>
        public string alt = "";        

        protected void Page_Load(object sender, EventArgs e)
        {
            //检查用户是否已经注册
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a USERID in session, the request is handed to the error page and nothing
                // below runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //检查用户是否已经注册END*
            //登录人所属公司,部门
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                // strCompanyID stays null when the session lacks COMPANYID. btIssue modes 0, 2 and
                // 3 call Trim on it, and that throws.
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            //END

            if (Request.QueryString["handle"] != null)
            {


                if (Request.QueryString["handle"] != null)
                {
                    shandle = Request.QueryString["handle"].ToString();
                }
                if (Request.QueryString["isLOCKFLAGGID"] != null)
                {
                    System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                    isLOCKFLAGGID = Request.QueryString["isLOCKFLAGGID"].ToString();
                }
                if (Request.QueryString["hdLOCKFLAGGID"] != null)
                {
                    System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                    hdLOCKFLAGGID = Request.QueryString["hdLOCKFLAGGID"].ToString();
                }
                if (Request.QueryString["isISSUE"] != null)
                {
                    System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                    isISSUE = Request.QueryString["isISSUE"].ToString();
                }
                if (Request.QueryString["hdISSUEGID"] != null)
                {
                    System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                    hdISSUEGID = Request.QueryString["hdISSUEGID"].ToString();
                }

                hid_sel = "";
                if (Request.QueryString["carrier"] != null && Request.QueryString["carrier"].ToString().Trim() != "")
                {
                    System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                    string strparams = encode.GetString(encode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
                    hid_sel = hid_sel + " and carrier='" + SqlText(strparams) + "'";
                }
                if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
                {
                    System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                    string strparams = encode.GetString(encode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                    hid_sel = hid_sel + " and lane='" + SqlText(strparams) + "'";
                }
                if (Request.QueryString["lockflag"] != null && Request.QueryString["lockflag"].ToString().Trim() != "")
                {
                    System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                    string strparams = encode.GetString(encode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lockflag"].ToString().Trim())));
                    // A lockflag of 9 adds no condition, so rows in every lock state match.
                    if (!strparams.Trim().Equals("9"))
                    {
                        hid_sel = hid_sel + " and lockflag='" + SqlText(strparams) + "'";
                    }
                }

                if (shandle.Trim() == "btSubmit")
                {

                    strPortName = "";
                    alt = "";
                    CalbeRo.EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
                    CalbeRo.EntityDA.CrmPriceCarrierDA crmda = new CalbeRo.EntityDA.CrmPriceCarrierDA();

                    string[] arrayS = hdLOCKFLAGGID.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < arrayS.Length; j++)
                    {
                        // Example: "a,b," splits into a and b, giving " or GID='a' or GID='b'".
                        // The UPDATEs wrap this as (1=0 or ...), so an empty list matches no row.
                        alt = alt + " or GID='" + SqlText(arrayS[j].ToString().Trim()) + "'";
                    }
                    int ri = 0;
                    if (isLOCKFLAGGID.Trim().Equals("0"))
                    {
                        /*取消前验证*/
                        int ri1 = 0;
                        CalbeRo.EntityDA.EBPricequeryDA ebpda = new EntityDA.EBPricequeryDA();
                        IList<EBPricequeryEntity> list=new List<EBPricequeryEntity>();
                        // Counts the selected GIDs that already have an LC record in
                        // eb_pricequery. A single one blocks the whole unlock, and the error text
                        // is written without changing any row.
                        for (int j = 0; j < arrayS.Length; j++)
                        {
                            list = ebpda.GetEBPricequeryByLINKGID(arrayS[j].ToString().Trim(), "LC");
                            if (list.Count > 0)
                            {
                                ri1++;
                            }
                        }
                        if (ri1 > 0)
                        {
                            strPortName = "有已发布的数据，请先取消数据发布！";
                            Response.Write(strPortName);
                            return;
                        }
                        /*取消前验证END*/

                        ri = crmda.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where (1=0 " + alt + ") and TYPE='LC' ", strUserID.Trim());
                    }
                    else if (isLOCKFLAGGID.Trim().Equals("1"))
                    {
                        // Locks only the listed GIDs, and among them only those of TYPE LC.
                        ri = crmda.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='1' where (1=0 " + alt + ") and TYPE='LC' ", strUserID.Trim());
                    }
                    else if (isLOCKFLAGGID.Trim().Equals("2"))
                    {
                        // Locks every LC row matching the query filters; with no filters, that is
                        // every LC row.
                        ri = crmda.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='1' where TYPE='LC' " + hid_sel.Trim(), strUserID.Trim());
                    }
                    else if (isLOCKFLAGGID.Trim().Equals("3"))
                    {
                        /*取消前验证*/
                        int ri1 = 0;
                        ri1 = 0;
                        // Mode 3 checks the whole filtered set at once: any LC row in
                        // eb_pricequery that matches hid_sel blocks the unlock. int.Parse throws
                        // if GetStrSQL returns non-numeric text.
                        ri1 = int.Parse(da.GetStrSQL("icount", "select count(*) as icount from eb_pricequery where TYPE='LC' " + hid_sel.Trim()));
                        if (ri1 > 0)
                        {
                            strPortName = "有已发布的数据，请先取消数据发布！";
                            Response.Write(strPortName);
                            return;
                        }
                        /*取消前验证END*/
                        ri = crmda.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where TYPE='LC' " + hid_sel.Trim(), strUserID.Trim());
                    }

                    // Success means UpdateInfoCNTRTOTAL returned exactly 1. Any other value,
                    // including the 0 left by an unrecognized mode, writes the error text.
                    if (ri == 1)
                    {
                        Response.Write(strPortName);
                        return;
                    }
                    else
                    {
                        strPortName = "操作出错！";
                        Response.Write(strPortName);
                        return;
                    }
                }
                else if (shandle.Trim() == "btIssue")
                {
                    strPortName = "";
                    alt = "";
                    CalbeRo.EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
                    CalbeRo.EntityDA.EBPricequeryDA ebpda = new EntityDA.EBPricequeryDA();
                    EBPricequeryEntity ebpentity = new EBPricequeryEntity();
                    IList<EBPricequeryEntity> list = new List<EBPricequeryEntity>();
                    CrmPriceCarrierEntity entity = new CrmPriceCarrierEntity();
                    CalbeRo.EntityDA.CrmPriceCarrierDA crmda = new CalbeRo.EntityDA.CrmPriceCarrierDA();

                    string strDelGIDs = "";


                    string[] arrayS = hdISSUEGID.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < arrayS.Length; j++)
                    {
                        // Builds the same OR-chain as btSubmit, but on LINKGID, the eb_pricequery
                        // column set to the carrier row's GID on insert. Only mode 0 uses it.
                        alt = alt + " or LINKGID='" + SqlText(arrayS[j].ToString().Trim()) + "'";
                    }
                    int ri = 0;
                    if (isISSUE.Trim().Equals("0"))
                    {
                        // An empty return is treated as success below; any other text makes the
                        // request report the error.
                        strDelGIDs = ebpda.GetEBPricequeryDel(alt, strUserID.Trim(), "LC", strCompanyID.Trim());
                    }
                    else if (isISSUE.Trim().Equals("1"))
                    {
                        // Publishes each selected carrier row. Existing linked LC records are
                        // overwritten with its current values, and a row with no linked record
                        // gets a new one.
                        for (int j = 0; j < arrayS.Length; j++)
                        {
                            list = ebpda.GetEBPricequeryByLINKGID(arrayS[j].ToString().Trim(), "LC");

                            entity = crmda.GetID(arrayS[j].ToString().Trim());
                            string showName = "";
                            // The display name is read again for each GID. It is stored as the
                            // modifier, and also as the creator when a record is inserted.
                            showName = da.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID ='" + SqlText(strUserID) + "'");

                            if (list.Count > 0)
                            {
                                foreach (EBPricequeryEntity ent in list)
                                {
                                    // One ebpentity instance is filled and passed on every update
                                    // and insert. GID and LINKGID come from the existing record,
                                    // so that record is rewritten in place. Effective date, valid
                                    // date and INPUTBY are not assigned on this path.
                                    ebpentity.GID = ent.GID;
                                    ebpentity.PODLOAD = entity.PODLOAD;
                                    ebpentity.PORTDISCHARGE = entity.PORTDISCHARGE;
                                    ebpentity.DESTINATION = entity.DESTINATION;
                                    ebpentity.VIA = entity.VIA;
                                    ebpentity.POC = entity.POC;
                                    ebpentity.LANE = entity.LANE;
                                    ebpentity.CARRIERLANE = entity.CARRIERLANE;
                                    ebpentity.CARRIER = entity.CARRIER;
                                    ebpentity.FORWARDER = entity.FORWARDER;
                                    ebpentity.ETD = entity.ETD;
                                    ebpentity.TT = entity.TT;
                                    ebpentity.SVC = entity.SVC;
                                    ebpentity.SC = entity.SC;
                                    ebpentity.NAMEAC = entity.NAMEAC;
                                    ebpentity.SICUT = entity.SICUT;
                                    ebpentity.CUSCLSG = entity.CUSCLSG;
                                    ebpentity.CYCLSG = entity.CYCLSG;
                                    ebpentity.OWS = entity.OWS;
                                    ebpentity.COMMODITY = entity.COMMODITY;
                                    // The carrier row's container prices, whose names end in 1,
                                    // feed the D_ columns without that suffix in the published
                                    // record.
                                    ebpentity.D_20GP = entity.D_20GP1;
                                    ebpentity.D_40GP = entity.D_40GP1;
                                    ebpentity.D_40HQ = entity.D_40HQ1;
                                    ebpentity.D_40RH = entity.D_40RH1;
                                    ebpentity.D_45HQ = entity.D_45HQ1;
                                    ebpentity.LEVEL = "1";
                                    ebpentity.MODIFIEDUSER = showName;

                                    ebpentity.D_40NOR = entity.D_40NOR1;
                                    ebpentity.D_20RS = entity.D_20RS1;

                                    ebpentity.LINKGID = ent.LINKGID;
                                    ebpentity.REMARK = entity.REMARK;
                                    ebpentity.CARRIERCN = entity.CARRIERCN;
                                    ebpentity.BOOKINGFEE = entity.BOOKINGFEE;
                                    ebpentity.CTNFEE = entity.CTNFEE;
                                    ebpentity.THCFEE = entity.THCFEE;
                                    ebpentity.FILEFEE = entity.FILEFEE;
                                    ebpentity.LCLPRICE = entity.LCLPRICE;
                                    ebpentity.CISF = entity.CISF;
                                    ebpentity.REMARK2 = entity.REMARK2;
                                    ebpentity.TYPE = entity.TYPE;
                                    ebpentity.CORPID = entity.CORPID;
                                    ebpentity.PIRICEVIAPORT = entity.PIRICEVIAPORT;
                                    ri = ebpda.UpdateInfo(ebpentity);
                                    // A return below 1 appends a note naming the GID to
                                    // strDelGIDs, which turns the response into the error text.
                                    // Later GIDs are still processed.
                                    if (ri < 1)
                                    {
                                        strDelGIDs = strDelGIDs + ",更新GID‘" + ent.GID.ToString() + "’";
                                    }
                                }
                            }
                            else
                            {
                                // New record IDs come from getBSNO. LINKGID is set to the carrier
                                // row's GID, so a later publish finds this record and updates it.
                                ebpentity.GID = getBSNO();
                                ebpentity.PODLOAD = entity.PODLOAD;
                                ebpentity.PORTDISCHARGE = entity.PORTDISCHARGE;
                                ebpentity.DESTINATION = entity.DESTINATION;
                                ebpentity.VIA = entity.VIA;
                                ebpentity.POC = entity.POC;
                                ebpentity.LANE = entity.LANE;
                                ebpentity.CARRIERLANE = entity.CARRIERLANE;
                                ebpentity.CARRIER = entity.CARRIER;
                                ebpentity.FORWARDER = entity.FORWARDER;
                                ebpentity.ETD = entity.ETD;
                                ebpentity.TT = entity.TT;
                                ebpentity.SVC = entity.SVC;
                                ebpentity.SC = entity.SC;
                                ebpentity.NAMEAC = entity.NAMEAC;
                                ebpentity.SICUT = entity.SICUT;
                                ebpentity.CUSCLSG = entity.CUSCLSG;
                                ebpentity.CYCLSG = entity.CYCLSG;
                                ebpentity.OWS = entity.OWS;
                                ebpentity.COMMODITY = entity.COMMODITY;
                                ebpentity.D_20GP = entity.D_20GP1;
                                ebpentity.D_40GP = entity.D_40GP1;
                                ebpentity.D_40HQ = entity.D_40HQ1;
                                ebpentity.D_40RH = entity.D_40RH1;
                                ebpentity.D_45HQ = entity.D_45HQ1;
                                ebpentity.LEVEL = "1";
                                ebpentity.INPUTBY = showName;
                                ebpentity.MODIFIEDUSER = showName;
                                ebpentity.LINKGID = entity.GID;
                                ebpentity.REMARK = entity.REMARK;
                                ebpentity.EFFECTIVEDATE = entity.EFFECTIVEDATE;
                                ebpentity.VALIDDATE = entity.VALIDDATE;
                                ebpentity.CARRIERCN = entity.CARRIERCN;
                                ebpentity.BOOKINGFEE = entity.BOOKINGFEE;
                                ebpentity.CTNFEE = entity.CTNFEE;
                                ebpentity.THCFEE = entity.THCFEE;
                                ebpentity.FILEFEE = entity.FILEFEE;
                                ebpentity.LCLPRICE = entity.LCLPRICE;
                                ebpentity.CISF = entity.CISF;
                                ebpentity.REMARK2 = entity.REMARK2;
                                ebpentity.TYPE = entity.TYPE;
                                ebpentity.CORPID = entity.CORPID;
                                ebpentity.EFFECTIVEDATE = entity.EFFECTIVEDATE;
                                ebpentity.VALIDDATE = entity.VALIDDATE;

                                ebpentity.PIRICEVIAPORT = entity.PIRICEVIAPORT;
                                ebpentity.D_20RS = entity.D_20RS1;
                                ebpentity.D_40NOR = entity.D_40NOR1;
                                ri = ebpda.InserInfo(ebpentity);
                                if (ri < 1)
                                {
                                    strDelGIDs = strDelGIDs + ",插入GID‘" + ebpentity.GID.ToString() + "’";
                                }
                            }
                        }
                    }
                    else if (isISSUE.Trim().Equals("2"))
                    {
                        /*临时处理*/
                        int icou = ebpda.GetISSUEALLLC(strUserID.Trim(), strCompanyID.Trim(), hid_sel);
                        // Success here is a positive count from GetISSUEALLLC. A count of 0 or
                        // less is stored as its digits, for example "0", so the check below
                        // reports an error.
                        if (icou > 0) { strDelGIDs = ""; } else { strDelGIDs = icou.ToString(); }
                        /*临时处理*/
                    }else if (isISSUE.Trim().Equals("3"))
                    {
                        // Removes publications for all LC rows matching hid_sel; an empty return
                        // means success.
                        strDelGIDs = ebpda.GetEBPricequeryDelALL(strUserID.Trim(), "LC", strCompanyID.Trim(), hid_sel);
                    }                    
                    // Every issue mode ends at this check. An unrecognized isISSUE leaves
                    // strDelGIDs empty and so writes the empty success body.
                    if (strDelGIDs.Trim().Equals(""))
                    {
                        Response.Write(strPortName);
                        return;
                    }
                    else
                    {
                        strPortName = "操作出错！";
                        Response.Write(strPortName);
                        return;
                    }
                }
            }
            // Reached only when no handle is given, or when it is neither btSubmit nor btIssue; in
            // both cases the body written is empty.
            Response.Write(strPortName);

        }

        /// <summary>
        /// 获取GID
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            // Example: the 36-character Guid text loses its four hyphens, leaving 32 hex digits,
            // and the EBPQ prefix makes a 36-character ID.
            string gid = Guid.NewGuid().ToString();
            gid = gid.Replace("-", "");
            gid = "EBPQ" + gid;
            return gid;
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes for embedding inside '...' literals, so O'Neil becomes
            // O''Neil. A null value becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
