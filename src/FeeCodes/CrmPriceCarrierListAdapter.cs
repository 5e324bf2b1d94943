/*
 * Serves text-only commands for the FCL carrier price list, chosen by the handle parameter.
 * btSubmit sets or clears LOCKFLAG on crm_price_carrier rows, and btIssue publishes rows into
 * eb_pricequery or removes them. Filter parameters are unescaped and joined into hid_sel, an AND
 * clause used by the bulk modes. Comma-separated GID lists become alt, an OR chain used by the
 * per-row modes. Each path writes strPortName as the whole response: empty on success, otherwise a
 * message.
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
using System.Text;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using System.Collections.Generic;
using CalbeRo;
using CalbeRo.Models;
using System.Data.SqlClient;

namespace CalbeRo.FeeCodes
{
    public class CrmPriceCarrierListAdapter : System.Web.UI.Page
    {
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        public string strUserID = "";
        public string shandle = "";

        /// <summary>
        /// isLOCKFLAGGID picks btSubmit mode 0 to 4, and hdLOCKFLAGGID carries the comma-separated
        /// crm_price_carrier GIDs used by modes 0 and 1.
        /// </summary>
        public string isLOCKFLAGGID = "";
        public string hdLOCKFLAGGID = "";

        /// <summary>
        /// isISSUE picks btIssue mode 0 to 4, and hdISSUEGID carries comma-separated
        /// crm_price_carrier GIDs, which eb_pricequery rows reference through LINKGID.
        /// </summary>
        public string isISSUE = "";
        public string hdISSUEGID = "";

        /// <summary>
        /// Written as the whole response; every success path leaves it empty, and failures put a
        /// message in it.
        /// </summary>
        public string strPortName = "";
        /// <summary>
        /// hid_sel is a chain of " and col='value'" terms placed after a TYPE='FCL' condition. alt
        /// is a chain of " or ..." terms placed after "1=0", so an empty id list matches no rows.
        /// </summary>
        public string hid_sel = "";
        public string alt = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                // Issue modes 0, 2 and 3 call Trim on strCompanyID, so they need COMPANYID in the
                // session.
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                shandle = Request.QueryString["handle"].ToString();
            }
            // A blank or absent handle skips everything and writes an empty body.
            if (shandle.Trim() != "")
            {
                UnicodeEncoding nc;
                if (Request.QueryString["isLOCKFLAGGID"] != null)
                {
                    nc = new UnicodeEncoding();
                    isLOCKFLAGGID = Request.QueryString["isLOCKFLAGGID"].ToString();
                }
                if (Request.QueryString["hdLOCKFLAGGID"] != null)
                {
                    nc = new UnicodeEncoding();
                    hdLOCKFLAGGID = Request.QueryString["hdLOCKFLAGGID"].ToString();
                }
                if (Request.QueryString["isISSUE"] != null)
                {
                    nc = new UnicodeEncoding();
                    isISSUE = Request.QueryString["isISSUE"].ToString();
                }
                if (Request.QueryString["hdISSUEGID"] != null)
                {
                    nc = new UnicodeEncoding();
                    hdISSUEGID = Request.QueryString["hdISSUEGID"].ToString();
                }
                // Reset so each request starts without filters; each present, non-blank filter
                // adds one term, so carrier=X and lane=Y give " and carrier='X' and lane='Y'".
                hid_sel = "";
                if (Request.QueryString["carrier"] != null && Request.QueryString["carrier"].ToString().Trim() != "")
                {
                    nc = new UnicodeEncoding();
                    string HTcarrier = nc.GetString(nc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
                    hid_sel = hid_sel + " and carrier='" + HTcarrier.Replace("'", "''") + "'";
                }
                if (Request.QueryString["podload"] != null && Request.QueryString["podload"].ToString().Trim() != "")
                {
                    nc = new UnicodeEncoding();
                    string HTpodload = nc.GetString(nc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));
                    hid_sel = hid_sel + " and podload='" + HTpodload.Replace("'", "''") + "'";
                }
                if (Request.QueryString["portdischarge"] != null && Request.QueryString["portdischarge"].ToString().Trim() != "")
                {
                    nc = new UnicodeEncoding();
                    string HTportdischarge = nc.GetString(nc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["portdischarge"].ToString().Trim())));
                    hid_sel = hid_sel + " and portdischarge='" + HTportdischarge.Replace("'", "''") + "'";
                }
                if (Request.QueryString["destination"] != null && Request.QueryString["destination"].ToString().Trim() != "")
                {
                    nc = new UnicodeEncoding();
                    string HTdestination = nc.GetString(nc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["destination"].ToString().Trim())));
                    hid_sel = hid_sel + " and DESTINATION='" + HTdestination.Replace("'", "''") + "'";
                }
                if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
                {
                    nc = new UnicodeEncoding();
                    string HTlane = nc.GetString(nc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                    hid_sel = hid_sel + " and lane='" + HTlane.Replace("'", "''") + "'";
                }
                if (Request.QueryString["lockflag"] != null && Request.QueryString["lockflag"].ToString().Trim() != "")
                {
                    nc = new UnicodeEncoding();
                    string HTlockflag = nc.GetString(nc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lockflag"].ToString().Trim())));
                    // A lockflag of 9 adds no term, so the bulk modes then ignore lock state.
                    if (!HTlockflag.Trim().Equals("9"))
                    {
                        hid_sel = hid_sel + " and lockflag='" + HTlockflag.Replace("'", "''") + "'";
                    }
                }

                if (shandle.Trim() == "btSubmit")
                {
                    strPortName = "";
                    alt = "";
                    T_ALL_DA tall = new CalbeRo.EntityDA.T_ALL_DA();
                    CrmPriceCarrierDA DA = new CrmPriceCarrierDA();
                    // Empty entries are dropped, so "A,,B," yields two ids and alt becomes " or
                    // GID='A' or GID='B'". With no ids, the WHERE (1=0) matches nothing.
                    string[] ids = hdLOCKFLAGGID.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < ids.Length; ++i)
                    {
                        alt = alt + " or GID='" + ids[i].ToString().Trim().Replace("'", "''") + "'";
                    }
                    int iresult = 0;
                    // Mode 0 unlocks the listed rows, but first refuses if any listed GID already
                    // has a linked FCL row in eb_pricequery; any single hit is enough to refuse.
                    if (isLOCKFLAGGID.Trim().Equals("0"))
                    {
                        int dtlcount = 0;
                        EBPricequeryDA dtlDA = new EBPricequeryDA();
                        IList<EBPricequeryEntity> dtlentitylist = new List<EBPricequeryEntity>();
                        for (int i = 0; i < ids.Length; ++i)
                        {
                            dtlentitylist = dtlDA.GetEBPricequeryByLINKGID(ids[i].ToString().Trim(), "FCL");
                            if (dtlentitylist.Count > 0)
                            {
                                dtlcount = dtlcount + 1;
                            }
                        }
                        if(dtlcount>0)
                        {
                            strPortName = "有已发布的数据，请先取消数据发布！";
                            Response.Write(strPortName);
                            return;
                        }
                        // The return value is only compared with exactly 1 further down; any other
                        // number ends in the error message.
                        iresult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where (1=0 " + alt + ") and TYPE='FCL'", strUserID.Trim());
                    }
                    else if (isLOCKFLAGGID.Trim().Equals("1"))
                    {
                        // Mode 1 locks the listed rows with no check on published data.
                        iresult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='1' where (1=0 " + alt + ") and TYPE='FCL'", strUserID.Trim());
                    }
                    else if (isLOCKFLAGGID.Trim().Equals("2"))
                    {
                        // Mode 2 locks every FCL row matching the filters in hid_sel; with no
                        // filters it locks all FCL rows.
                        iresult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='1' where TYPE='FCL' " + hid_sel, strUserID.Trim());
                    }
                    else if (isLOCKFLAGGID.Trim().Equals("3"))
                    {

                        int dtlcount = 0;
                        // Mode 3 applies the same hid_sel to eb_pricequery, so the filter columns
                        // must exist there too. It refuses if any filtered FCL row is published,
                        // and otherwise unlocks the filtered carrier rows.
                        dtlcount = int.Parse(tall.GetStrSQL("icount", "select count(*) as icount from eb_pricequery where TYPE='FCL'" + hid_sel));
                        if (dtlcount > 0)
                        {
                            strPortName = "有已发布的数据，请先取消数据发布！";
                            Response.Write(strPortName);
                            return;
                        }
                        iresult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where TYPE='FCL'" + hid_sel, strUserID.Trim());
                    }
                    else if (isLOCKFLAGGID.Trim().Equals("4"))
                    {
                        int dtlcount = 0;
                        // Style 20 turns both dates into yyyy-mm-dd text, so the string comparison
                        // is a day comparison. A row valid until yesterday counts as expired, and
                        // one valid until today does not. Mode 4 refuses while any expired row
                        // still has ISISSUE='1'.
                        dtlcount = int.Parse(tall.GetStrSQL("inum", "select count(gid) inum from crm_price_carrier where TYPE='FCL' and convert(char(10),VALIDDATE,20)<convert(char(10),getdate(),20) and ISISSUE='1'"));
                        if (dtlcount > 0)
                        {
                            strPortName = "有已发布的过期数据，请先取消数据发布！";
                            Response.Write(strPortName);
                            return;
                        }
                        iresult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where TYPE='FCL' and convert(char(10),VALIDDATE,20)<convert(char(10),getdate(),20) ", strUserID.Trim());
                        // The update count is overwritten, so mode 4 reports success even when no
                        // row had expired.
                        iresult = 1;
                    }
                    // An unrecognised mode leaves iresult at 0 and falls through to the error
                    // message.
                    if (iresult == 1)
                    {
                        Response.Write(strPortName);
                        return;
                    }
                    strPortName = "操作出错！";
                    Response.Write(strPortName);
                    return;
                }
                else if (shandle.Trim() == "btIssue")
                {
                    strPortName = "";
                    alt = "";
                    T_ALL_DA tall = new CalbeRo.EntityDA.T_ALL_DA();
                    EBPricequeryDA dtlDA = new EBPricequeryDA();
                    EBPricequeryEntity dtlentity = new EBPricequeryEntity();
                    IList<EBPricequeryEntity> dtlentitylist = new List<EBPricequeryEntity>();
                    CrmPriceCarrierEntity CPCFEntity = new CrmPriceCarrierEntity();
                    CrmPriceCarrierDA DA = new CrmPriceCarrierDA();
                    string dtlresult = "";
                    // Same splitting as in btSubmit, but the OR chain matches eb_pricequery rows
                    // by LINKGID rather than GID.
                    string[] ids2 = hdISSUEGID.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < ids2.Length; ++i)
                    {
                        alt = alt + " or LINKGID='" + ids2[i].ToString().Trim().Replace("'", "''") + "'";
                    }
                    int iresult = 0;
                    // Mode 0 hands the LINKGID chain to GetEBPricequeryDel, and only the text it
                    // returns decides the outcome: empty means success.
                    if (isISSUE.Trim().Equals("0"))
                    {
                        dtlresult = dtlDA.GetEBPricequeryDel(alt, strUserID.Trim(), "FCL", strCompanyID.Trim());
                    }
                    else if (isISSUE.Trim().Equals("1"))
                    {
                        // Mode 1 publishes each listed carrier row. Linked eb_pricequery rows are
                        // overwritten with the carrier row's current values; if none exist, a new
                        // row is inserted.
                        for (int i = 0; i < ids2.Length; ++i)
                        {
                            dtlentitylist = dtlDA.GetEBPricequeryByLINKGID(ids2[i].ToString().Trim(), "FCL");
                            CPCFEntity = DA.GetID(ids2[i].ToString().Trim());
                            // The modifier's SHOWNAME is looked up from the user table once per id
                            // and stamped on every written row.
                            string showName = tall.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID ='" + strUserID.Replace("'", "''") + "'");
                            if (dtlentitylist.Count > 0)
                            {
                                // A single dtlentity instance is reused for every write, and
                                // INPUTBY is assigned only on the insert path.
                                foreach (EBPricequeryEntity dtlentity2 in dtlentitylist)
                                {
                                    dtlentity.GID= dtlentity2.GID;
                                    dtlentity.PODLOAD = CPCFEntity.PODLOAD;
                                    dtlentity.PORTDISCHARGE = CPCFEntity.PORTDISCHARGE;
                                    dtlentity.DESTINATION = CPCFEntity.DESTINATION;
                                    dtlentity.VIA = CPCFEntity.VIA;
                                    dtlentity.PIRICEVIAPORT = CPCFEntity.PIRICEVIAPORT;
                                    dtlentity.POC = CPCFEntity.POC;
                                    dtlentity.LANE = CPCFEntity.LANE;
                                    dtlentity.CARRIERLANE = CPCFEntity.CARRIERLANE;
                                    dtlentity.CARRIER = CPCFEntity.CARRIER;
                                    dtlentity.FORWARDER = CPCFEntity.FORWARDER;
                                    dtlentity.ETD = CPCFEntity.ETD;
                                    dtlentity.TT = CPCFEntity.TT;
                                    dtlentity.SVC = CPCFEntity.SVC;
                                    dtlentity.SC = CPCFEntity.SC;
                                    dtlentity.NAMEAC = CPCFEntity.NAMEAC;
                                    dtlentity.SICUT = CPCFEntity.SICUT;
                                    dtlentity.CUSCLSG = CPCFEntity.CUSCLSG;
                                    dtlentity.CYCLSG = CPCFEntity.CYCLSG;
                                    dtlentity.OWS = CPCFEntity.OWS;
                                    dtlentity.COMMODITY = CPCFEntity.COMMODITY;
                                    // Container-size prices come from the carrier entity's
                                    // properties with a 1 suffix, for example D_20GP1 into D_20GP.
                                    dtlentity.D_20GP = CPCFEntity.D_20GP1;
                                    dtlentity.D_40GP = CPCFEntity.D_40GP1;
                                    dtlentity.D_40HQ = CPCFEntity.D_40HQ1;
                                    dtlentity.D_40RH = CPCFEntity.D_40RH1;
                                    dtlentity.D_45HQ = CPCFEntity.D_45HQ1;
                                    // Rows written by mode 1 always get LEVEL "1", on both the
                                    // update and the insert path.
                                    dtlentity.LEVEL = "1";
                                    dtlentity.MODIFIEDUSER = showName;
                                    dtlentity.LINKGID = dtlentity2.LINKGID;
                                    dtlentity.REMARK = CPCFEntity.REMARK;
                                    dtlentity.CARRIERCN = CPCFEntity.CARRIERCN;
                                    dtlentity.BOOKINGFEE = CPCFEntity.BOOKINGFEE;
                                    dtlentity.CTNFEE = CPCFEntity.CTNFEE;
                                    dtlentity.THCFEE = CPCFEntity.THCFEE;
                                    dtlentity.FILEFEE = CPCFEntity.FILEFEE;
                                    dtlentity.LCLPRICE = CPCFEntity.LCLPRICE;
                                    dtlentity.CISF = CPCFEntity.CISF;
                                    dtlentity.REMARK2 = CPCFEntity.REMARK2;
                                    dtlentity.TYPE = CPCFEntity.TYPE;
                                    dtlentity.CORPID = CPCFEntity.CORPID;
                                    dtlentity.EFFECTIVEDATE = CPCFEntity.EFFECTIVEDATE;
                                    dtlentity.VALIDDATE = CPCFEntity.VALIDDATE;
                                    dtlentity.PIRICEVIAPORT = CPCFEntity.PIRICEVIAPORT;
                                    dtlentity.D_20RS  =CPCFEntity.D_20RS1;
                                    dtlentity.D_40NOR  =CPCFEntity.D_40NOR1;

                                    // A write returning less than 1 appends a comma-prefixed note
                                    // naming the GID to dtlresult. Any note turns the final
                                    // response into the error message, while later ids are still
                                    // processed.
                                    iresult = dtlDA.UpdateInfo(dtlentity);
                                    if (iresult < 1)
                                    {
                                        dtlresult = dtlresult + ",更新GID‘" + dtlentity.GID.ToString() + "’";
                                    }
                                }
                            }
                            else
                            {
                                // A new row gets a fresh id from getBSNO and points back to its
                                // carrier row by setting LINKGID to the carrier GID.
                                dtlentity.GID = getBSNO();
                                dtlentity.PODLOAD = CPCFEntity.PODLOAD;
                                dtlentity.PORTDISCHARGE = CPCFEntity.PORTDISCHARGE;
                                dtlentity.DESTINATION = CPCFEntity.DESTINATION;
                                dtlentity.VIA = CPCFEntity.VIA;
                                dtlentity.PIRICEVIAPORT = CPCFEntity.PIRICEVIAPORT;
                                dtlentity.POC = CPCFEntity.POC;
                                dtlentity.LANE = CPCFEntity.LANE;
                                dtlentity.CARRIERLANE = CPCFEntity.CARRIERLANE;
                                dtlentity.CARRIER = CPCFEntity.CARRIER;
                                dtlentity.FORWARDER = CPCFEntity.FORWARDER;
                                dtlentity.ETD = CPCFEntity.ETD;
                                dtlentity.TT = CPCFEntity.TT;
                                dtlentity.SVC = CPCFEntity.SVC;
                                dtlentity.SC = CPCFEntity.SC;
                                dtlentity.NAMEAC = CPCFEntity.NAMEAC;
                                dtlentity.SICUT = CPCFEntity.SICUT;
                                dtlentity.CUSCLSG = CPCFEntity.CUSCLSG;
                                dtlentity.CYCLSG = CPCFEntity.CYCLSG;
                                dtlentity.OWS = CPCFEntity.OWS;
                                dtlentity.COMMODITY = CPCFEntity.COMMODITY;
                                dtlentity.D_20GP = CPCFEntity.D_20GP1;
                                dtlentity.D_40GP = CPCFEntity.D_40GP1;
                                dtlentity.D_40HQ = CPCFEntity.D_40HQ1;
                                dtlentity.D_40RH = CPCFEntity.D_40RH1;
                                dtlentity.D_45HQ = CPCFEntity.D_45HQ1;
                                dtlentity.LEVEL = "1";
                                dtlentity.INPUTBY = showName;
                                dtlentity.MODIFIEDUSER = showName;
                                dtlentity.LINKGID = CPCFEntity.GID;
                                dtlentity.REMARK = CPCFEntity.REMARK;
                                dtlentity.CARRIERCN = CPCFEntity.CARRIERCN;
                                dtlentity.BOOKINGFEE = CPCFEntity.BOOKINGFEE;
                                dtlentity.CTNFEE = CPCFEntity.CTNFEE;
                                dtlentity.THCFEE = CPCFEntity.THCFEE;
                                dtlentity.FILEFEE = CPCFEntity.FILEFEE;
                                dtlentity.LCLPRICE = CPCFEntity.LCLPRICE;
                                dtlentity.CISF = CPCFEntity.CISF;
                                dtlentity.REMARK2 = CPCFEntity.REMARK2;
                                dtlentity.TYPE = CPCFEntity.TYPE;
                                dtlentity.CORPID = CPCFEntity.CORPID;
                                dtlentity.EFFECTIVEDATE = CPCFEntity.EFFECTIVEDATE;
                                dtlentity.VALIDDATE = CPCFEntity.VALIDDATE;
                                dtlentity.PIRICEVIAPORT = CPCFEntity.PIRICEVIAPORT;
                                dtlentity.D_20RS = CPCFEntity.D_20RS1;
                                dtlentity.D_40NOR = CPCFEntity.D_40NOR1;

                                iresult = dtlDA.InserInfo(dtlentity);
                                if (iresult < 1)
                                {
                                    dtlresult = dtlresult + ",插入GID‘" + dtlentity.GID.ToString() + "’";
                                }
                            }
                        }
                    }
                    else if (isISSUE.Trim().Equals("2"))
                    {
                        // Mode 2 publishes in bulk using the filters; its int result is not
                        // examined, and dtlresult stays empty, so it reports success.
                        iresult = dtlDA.GetISSUEALL(strUserID.Trim(), strCompanyID.Trim(), hid_sel);
                    }
                    else if (isISSUE.Trim().Equals("3"))
                    {
                        // Mode 3 unpublishes in bulk using the same filters, and the returned text
                        // decides the outcome as in mode 0.
                        dtlresult = dtlDA.GetEBPricequeryDelALL(strUserID.Trim(), "FCL", strCompanyID.Trim(), hid_sel);
                    }
                    else if (isISSUE.Trim().Equals("4"))
                    {
                        // Mode 4 deletes expired published FCL rows. Only if at least one was
                        // deleted does it clear ISISSUE on expired carrier rows. dtlresult is
                        // forced empty, so it always reports success.
                        iresult = DA.UpdateInfoCNTRTOTAL("delete from eb_pricequery where TYPE='FCL' and convert(char(10),VALIDDATE,20)<convert(char(10),getdate(),20) ", strUserID.Trim());
                        if(iresult>0)
                        {
                            iresult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set ISISSUE='0' where TYPE='FCL' and convert(char(10),VALIDDATE,20)<convert(char(10),getdate(),20) ", strUserID.Trim());
                        }
                        dtlresult = "";
                    }


                    // An unrecognised isISSUE also leaves dtlresult empty and therefore writes the
                    // empty success body.
                    if (dtlresult.Trim().Equals(""))
                    {
                        Response.Write(strPortName);
                        return;
                    }
                    strPortName = "操作出错！";
                    Response.Write(strPortName);
                    return;
                }
            }
            // Reached when handle is blank or names neither command; strPortName is still empty
            // here.
            Response.Write(strPortName);
        }
        /// <summary>
        /// Builds an id from "EBPQ" plus the 32 hex digits of a new GUID with its dashes removed,
        /// 36 characters in all.
        /// </summary>
        protected string getBSNO()
        {
            string gid = Guid.NewGuid().ToString();
            //生成GID方法
            gid = gid.Replace("-", "");
            gid = "EBPQ" + gid;
            return gid;
        }
    }
}
