/*
 * Serves requests that change the publication state of LCL carrier price rows in crm_price_carrier
 * and copy them into or out of eb_pricequery. The reply is plain text, and an empty body means
 * success. The session must hold USERID. The handle query value picks btSubmit, which switches
 * LOCKFLAG, or btIssue, which publishes or withdraws eb_pricequery copies. Each sub-operation
 * works either on a comma-separated GID list of selected rows or on every LCL row matching the
 * hid_sel filter built from the carrier, port, lane and lockflag query values. Unlocking is
 * refused while any matching row still has eb_pricequery entries, so those must be withdrawn
 * first.
 */
namespace CalbeRo.FeeCodes
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Text;
    using System.Data;
    using System.Collections.Generic;
    using System.Web.UI;

    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using System.Text.RegularExpressions;

    public class CrmPriceCarrierLCLListAdapter : Page
    {
        public string strUserID = "";
        public string strCompanyID;
        public string shandle = "";
        public string isLOCKFLAGGID = "";
        public string hdLOCKFLAGGID = "";
        public string isISSUE = "";
        public string hdISSUEGID = "";
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Reply text. It stays empty on success and otherwise holds the error message written back
        /// to the client.
        /// </summary>
        public string strPortName = "";
        /// <summary>
        /// SQL fragment made of " and column='value'" clauses, appended after TYPE='LCL' by the
        /// bulk operations. An empty string adds no filter.
        /// </summary>
        public string hid_sel = "";
        /// <summary>
        /// OR chain of GID or LINKGID matches built from the selected ids. It is placed after 1=0,
        /// so an empty id list matches no rows at all.
        /// </summary>
        public string alt = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without USERID in session is transferred to the error page and changes
            // nothing.
            if (this.Session["USERID"] != null)
            {
                this.strUserID = this.Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // These session values are optional. strCompanyID stays null when COMPANYID is absent,
            // and the btIssue path calls Trim on it, so that path needs COMPANYID in session.
            if (this.Session["SHOWNAME"] != null)
            {
                this.strShowName = this.Session["SHOWNAME"].ToString();
            }
            if (this.Session["COMPANYID"] != null)
            {
                this.strCompanyID = this.Session["COMPANYID"].ToString();
            }
            if (this.Session["DEPTNAME"] != null)
            {
                this.strDeptName = this.Session["DEPTNAME"].ToString();
            }

            // Without handle nothing is parsed or changed, and the final write sends the empty
            // strPortName.
            if (this.Request.QueryString["handle"] != null)//判断是那按钮类型
            {
                if (this.Request.QueryString["handle"] != null)
                {
                    this.shandle = this.Request.QueryString["handle"].ToString();
                }
                // isLOCKFLAGGID and isISSUE choose sub-operation 0 to 3 inside btSubmit and
                // btIssue. hdLOCKFLAGGID and hdISSUEGID carry the comma-separated GIDs of the rows
                // the client selected.
                if (this.Request.QueryString["isLOCKFLAGGID"] != null)
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    this.isLOCKFLAGGID = this.Request.QueryString["isLOCKFLAGGID"].ToString();
                }
                if (this.Request.QueryString["hdLOCKFLAGGID"] != null)
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    this.hdLOCKFLAGGID = this.Request.QueryString["hdLOCKFLAGGID"].ToString();
                }
                //发布
                if (this.Request.QueryString["isISSUE"] != null)
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    this.isISSUE = this.Request.QueryString["isISSUE"].ToString();
                }
                if (this.Request.QueryString["hdISSUEGID"] != null)
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    this.hdISSUEGID = this.Request.QueryString["hdISSUEGID"].ToString();
                }

                // hid_sel is rebuilt for every request. Each non-blank filter below adds exactly
                // one clause, and blank or absent values add none.
                hid_sel = "";

                //船公司
                if (this.Request.QueryString["carrier"] != null && this.Request.QueryString["carrier"].ToString().Trim() != "")
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    string csCARRIER = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(this.Request.QueryString["carrier"].ToString().Trim())));
                    hid_sel = hid_sel + " and carrier='" + csCARRIER.Replace("'", "''") + "'";
                }
                //起始港
                if (this.Request.QueryString["podload"] != null && this.Request.QueryString["podload"].ToString().Trim() != "")
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    string csPODLOAD = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(this.Request.QueryString["podload"].ToString().Trim())));
                    hid_sel = hid_sel + " and podload='" + csPODLOAD.Replace("'", "''") + "'";
                }
                //目的港
                if (this.Request.QueryString["destination"] != null && this.Request.QueryString["destination"].ToString().Trim() != "")
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    string csDESTINATION = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(this.Request.QueryString["destination"].ToString().Trim())));
                    hid_sel = hid_sel + " and destination='" + csDESTINATION.Replace("'", "''") + "'";
                }
                //航线
                if (this.Request.QueryString["lane"] != null && this.Request.QueryString["lane"].ToString().Trim() != "")
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    string csLANE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(this.Request.QueryString["lane"].ToString().Trim())));
                    hid_sel = hid_sel + " and lane='" + csLANE.Replace("'", "''") + "'";
                }

                //数据发布
                if (this.Request.QueryString["lockflag"] != null && this.Request.QueryString["lockflag"].ToString().Trim() != "")
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    string csLOCKFLAG = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(this.Request.QueryString["lockflag"].ToString().Trim())));
                    // A lockflag of 9 adds no condition, so rows in every lock state match.
                    if (csLOCKFLAG.Trim() != "9")
                    {
                        hid_sel = hid_sel + " and lockflag='" + csLOCKFLAG.Replace("'", "''") + "'";
                    }
                }

                if (shandle.Trim() == "btSubmit")//提交
                {
                    strPortName = "";
                    alt = "";
                    T_ALL_DA t_all = new T_ALL_DA();
                    CrmPriceCarrierDA DA = new CrmPriceCarrierDA();
                    // Empty entries are dropped. Example: hdLOCKFLAGGID "g1,,g2" yields g1 and g2,
                    // so alt is " or GID='g1' or GID='g2'" and the WHERE reads (1=0 or GID='g1' or
                    // GID='g2').
                    string[] ary_GID = hdLOCKFLAGGID.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < ary_GID.Length; i++)
                    {
                        alt = alt + " or GID='" + ary_GID[i].ToString().Trim().Replace("'", "''") + "'";
                    }
                    // Stays 0 when isLOCKFLAGGID is none of 0 to 3, which leads to the error reply
                    // below.
                    int strResult = 0;
                    // Unlocking selected rows first looks up each GID's LCL entries in
                    // eb_pricequery by LINKGID. A single row with entries refuses the whole
                    // request before any update runs.
                    if (this.isLOCKFLAGGID.Trim().Equals("0"))//取消数据发布
                    {
                        int icount = 0;
                        EBPricequeryDA EBPricequeryDA = new EBPricequeryDA();
                        IList<EBPricequeryEntity> listEBPricequery = new List<EBPricequeryEntity>();
                        for (int i = 0; i < ary_GID.Length; i++)
                        {
                            listEBPricequery = EBPricequeryDA.GetEBPricequeryByLINKGID(ary_GID[i].ToString().Trim(), "LCL");
                            if (listEBPricequery.Count > 0)
                            {
                                icount++;
                            }
                        }
                        if (icount > 0)
                        {
                            strPortName = "有已发布的数据，请先取消数据发布！";
                            this.Response.Write(strPortName);
                            return;
                        }
                        // The current user id is passed along with the statement. Only rows that
                        // are both in the GID chain and of TYPE LCL change.
                        strResult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where (1=0 " + alt + ") and TYPE='LCL' ", strUserID.Trim());
                    }
                    else if (this.isLOCKFLAGGID.Trim().Equals("1"))//数据发布
                    {
                        strResult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='1' where (1=0 " + alt + ") and TYPE='LCL' ", strUserID.Trim());
                    }
                    else if (this.isLOCKFLAGGID.Trim().Equals("2")) //全部数据发布
                    {
                        // The bulk variants use hid_sel instead of the GID list, so they touch
                        // every LCL row matching the filters. With no filters, that is every LCL
                        // row.
                        strResult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='1' where TYPE='LCL' " + hid_sel.Trim(), strUserID.Trim());
                    }
                    else if (this.isLOCKFLAGGID.Trim().Equals("3")) //取消全部数据发布
                    {
                        int icount = 0;
                        // Counts eb_pricequery LCL rows under the same hid_sel clauses, so
                        // eb_pricequery must carry the filtered column names. int.Parse needs
                        // GetStrSQL to hand back the count as digits.
                        icount = int.Parse(t_all.GetStrSQL("icount", "select count(*) as icount from eb_pricequery where TYPE='LCL' " + hid_sel.Trim()));
                        if (icount > 0)
                        {
                            strPortName = "有已发布的数据，请先取消数据发布！";
                            this.Response.Write(strPortName);
                            return;
                        }
                        strResult = DA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where TYPE='LCL' " + hid_sel.Trim(), strUserID.Trim());
                    }
                    // Only a result of exactly 1 is answered with the empty success body. Any
                    // other value, including the untouched 0, writes the error text.
                    if (strResult == 1)
                    {
                        this.Response.Write(strPortName);
                        return;
                    }
                    else
                    {
                        strPortName = "操作出错！";
                        this.Response.Write(strPortName);
                        return;
                    }
                }
                else if (shandle.Trim() == "btIssue")//发布
                {
                    strPortName = "";
                    alt = "";

                    T_ALL_DA t_all = new T_ALL_DA();
                    EBPricequeryDA DAEBPricequery = new EBPricequeryDA();
                    EBPricequeryEntity EntityEBPricequery = new EBPricequeryEntity();
                    IList<EBPricequeryEntity> listEBPricequery = new List<EBPricequeryEntity>();
                    CrmPriceCarrierEntity EntityCrmPriceCarrier = new CrmPriceCarrierEntity();
                    CrmPriceCarrierDA DACrmPriceCarrier = new CrmPriceCarrierDA();
                    string csResult = "";
                    // Ids are handled as in btSubmit, but the chain matches LINKGID, the
                    // eb_pricequery column that points back at a crm_price_carrier GID.
                    string[] ary_GID = hdISSUEGID.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < ary_GID.Length; i++)
                    {
                        alt = alt + " or LINKGID='" + ary_GID[i].ToString().Trim().Replace("'", "''") + "'";
                    }
                    int strResult = 0;
                    if (this.isISSUE.Trim().Equals("0")) //询价业务取消发布
                    {
                        // Withdrawing selected rows hands the LINKGID chain to GetEBPricequeryDel.
                        // Its string result becomes csResult, and only an empty result counts as
                        // success.
                        csResult = DAEBPricequery.GetEBPricequeryDel(alt, strUserID.Trim(), "LCL", strCompanyID.Trim());
                    }
                    else if (this.isISSUE.Trim().Equals("1"))
                    {
                        // Publishing selected rows reads each GID's carrier row. Its eb_pricequery
                        // copies are updated when some exist; otherwise one new copy is inserted.
                        for (int i = 0; i < ary_GID.Length; i++)
                        {
                            listEBPricequery = DAEBPricequery.GetEBPricequeryByLINKGID(ary_GID[i].ToString().Trim(), "LCL");
                            EntityCrmPriceCarrier = DACrmPriceCarrier.GetID(ary_GID[i].ToString().Trim());
                            // Display name of the current user, looked up once per GID. It fills
                            // MODIFIEDUSER, and INPUTBY as well on insert.
                            string sMODIFIEDUSER = t_all.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID ='" + strUserID.Replace("'", "''") + "'");
                            if (listEBPricequery.Count > 0)
                            {
                                // Each existing copy keeps its own GID and LINKGID and takes the
                                // carrier row's route, schedule, rate and fee values. The
                                // 1-suffixed container rates feed the unsuffixed columns.
                                foreach (EBPricequeryEntity ListEBPricequeryEntity in listEBPricequery)
                                {
                                    // EntityEBPricequery is one object reused for every row and
                                    // GID, so every field assigned here overwrites the previous
                                    // value before the call. Only the insert path assigns INPUTBY.
                                    EntityEBPricequery.GID = ListEBPricequeryEntity.GID;
                                    EntityEBPricequery.PODLOAD = EntityCrmPriceCarrier.PODLOAD;
                                    EntityEBPricequery.PORTDISCHARGE = EntityCrmPriceCarrier.PORTDISCHARGE;
                                    EntityEBPricequery.DESTINATION = EntityCrmPriceCarrier.DESTINATION;
                                    EntityEBPricequery.VIA = EntityCrmPriceCarrier.VIA;
                                    EntityEBPricequery.POC = EntityCrmPriceCarrier.POC;
                                    EntityEBPricequery.LANE = EntityCrmPriceCarrier.LANE;
                                    EntityEBPricequery.CARRIERLANE = EntityCrmPriceCarrier.CARRIERLANE;
                                    EntityEBPricequery.CARRIER = EntityCrmPriceCarrier.CARRIER;
                                    EntityEBPricequery.FORWARDER = EntityCrmPriceCarrier.FORWARDER;
                                    EntityEBPricequery.ETD = EntityCrmPriceCarrier.ETD;
                                    EntityEBPricequery.TT = EntityCrmPriceCarrier.TT;
                                    EntityEBPricequery.SVC = EntityCrmPriceCarrier.SVC;
                                    EntityEBPricequery.SC = EntityCrmPriceCarrier.SC;
                                    EntityEBPricequery.NAMEAC = EntityCrmPriceCarrier.NAMEAC;
                                    EntityEBPricequery.SICUT = EntityCrmPriceCarrier.SICUT;
                                    EntityEBPricequery.CUSCLSG = EntityCrmPriceCarrier.CUSCLSG;
                                    EntityEBPricequery.CYCLSG = EntityCrmPriceCarrier.CYCLSG;
                                    EntityEBPricequery.OWS = EntityCrmPriceCarrier.OWS;
                                    EntityEBPricequery.COMMODITY = EntityCrmPriceCarrier.COMMODITY;
                                    EntityEBPricequery.D_20GP = EntityCrmPriceCarrier.D_20GP1;
                                    EntityEBPricequery.D_40GP = EntityCrmPriceCarrier.D_40GP1;
                                    EntityEBPricequery.D_40HQ = EntityCrmPriceCarrier.D_40HQ1;
                                    EntityEBPricequery.D_40RH = EntityCrmPriceCarrier.D_40RH1;
                                    EntityEBPricequery.D_45HQ = EntityCrmPriceCarrier.D_45HQ1;
                                    EntityEBPricequery.LEVEL = "1";
                                    EntityEBPricequery.MODIFIEDUSER = sMODIFIEDUSER;
                                    EntityEBPricequery.LINKGID = ListEBPricequeryEntity.LINKGID;

                                    EntityEBPricequery.REMARK = EntityCrmPriceCarrier.REMARK;
                                    EntityEBPricequery.CARRIERCN = EntityCrmPriceCarrier.CARRIERCN;
                                    EntityEBPricequery.BOOKINGFEE = EntityCrmPriceCarrier.BOOKINGFEE;
                                    EntityEBPricequery.CTNFEE = EntityCrmPriceCarrier.CTNFEE;
                                    EntityEBPricequery.THCFEE = EntityCrmPriceCarrier.THCFEE;
                                    EntityEBPricequery.FILEFEE = EntityCrmPriceCarrier.FILEFEE;
                                    EntityEBPricequery.LCLPRICE = EntityCrmPriceCarrier.LCLPRICE;
                                    EntityEBPricequery.CISF = EntityCrmPriceCarrier.CISF;
                                    EntityEBPricequery.REMARK2 = EntityCrmPriceCarrier.REMARK2;
                                    EntityEBPricequery.TYPE = EntityCrmPriceCarrier.TYPE;
                                    EntityEBPricequery.CORPID = EntityCrmPriceCarrier.CORPID;
                                    EntityEBPricequery.EFFECTIVEDATE = EntityCrmPriceCarrier.EFFECTIVEDATE;
                                    EntityEBPricequery.VALIDDATE = EntityCrmPriceCarrier.VALIDDATE;
                                    EntityEBPricequery.PIRICEVIAPORT = EntityCrmPriceCarrier.PIRICEVIAPORT;
                                    EntityEBPricequery.D_20RS = EntityCrmPriceCarrier.D_20RS1;
                                    EntityEBPricequery.D_40NOR = EntityCrmPriceCarrier.D_40NOR1;

                                    strResult = DAEBPricequery.UpdateInfo(EntityEBPricequery);
                                    // A return below 1 counts as a failed update. The GID is
                                    // appended to csResult, which turns the whole reply into the
                                    // error message while the remaining rows are still processed.
                                    if (strResult < 1)
                                    {
                                        csResult = csResult + ",更新GID‘" + ListEBPricequeryEntity.GID.ToString() + "’";
                                    }
                                }

                            }
                            else
                            {
                                // New copies get a fresh getBSNO key. LINKGID is set to the
                                // carrier row's GID, so a later publish of the same row finds this
                                // copy and updates it instead of inserting another.
                                EntityEBPricequery.GID = getBSNO();
                                EntityEBPricequery.PODLOAD = EntityCrmPriceCarrier.PODLOAD;
                                EntityEBPricequery.PORTDISCHARGE = EntityCrmPriceCarrier.PORTDISCHARGE;
                                EntityEBPricequery.DESTINATION = EntityCrmPriceCarrier.DESTINATION;
                                EntityEBPricequery.VIA = EntityCrmPriceCarrier.VIA;
                                EntityEBPricequery.POC = EntityCrmPriceCarrier.POC;
                                EntityEBPricequery.LANE = EntityCrmPriceCarrier.LANE;
                                EntityEBPricequery.CARRIERLANE = EntityCrmPriceCarrier.CARRIERLANE;
                                EntityEBPricequery.CARRIER = EntityCrmPriceCarrier.CARRIER;
                                EntityEBPricequery.FORWARDER = EntityCrmPriceCarrier.FORWARDER;
                                EntityEBPricequery.ETD = EntityCrmPriceCarrier.ETD;
                                EntityEBPricequery.TT = EntityCrmPriceCarrier.TT;
                                EntityEBPricequery.SVC = EntityCrmPriceCarrier.SVC;
                                EntityEBPricequery.SC = EntityCrmPriceCarrier.SC;
                                EntityEBPricequery.NAMEAC = EntityCrmPriceCarrier.NAMEAC;
                                EntityEBPricequery.SICUT = EntityCrmPriceCarrier.SICUT;
                                EntityEBPricequery.CUSCLSG = EntityCrmPriceCarrier.CUSCLSG;
                                EntityEBPricequery.CYCLSG = EntityCrmPriceCarrier.CYCLSG;
                                EntityEBPricequery.OWS = EntityCrmPriceCarrier.OWS;
                                EntityEBPricequery.COMMODITY = EntityCrmPriceCarrier.COMMODITY;
                                EntityEBPricequery.D_20GP = EntityCrmPriceCarrier.D_20GP1;
                                EntityEBPricequery.D_40GP = EntityCrmPriceCarrier.D_40GP1;
                                EntityEBPricequery.D_40HQ = EntityCrmPriceCarrier.D_40HQ1;
                                EntityEBPricequery.D_40RH = EntityCrmPriceCarrier.D_40RH1;
                                EntityEBPricequery.D_45HQ = EntityCrmPriceCarrier.D_45HQ1;
                                EntityEBPricequery.LEVEL = "1";
                                EntityEBPricequery.INPUTBY = sMODIFIEDUSER;
                                EntityEBPricequery.MODIFIEDUSER = sMODIFIEDUSER;
                                EntityEBPricequery.LINKGID = EntityCrmPriceCarrier.GID;

                                EntityEBPricequery.REMARK = EntityCrmPriceCarrier.REMARK;
                                EntityEBPricequery.CARRIERCN = EntityCrmPriceCarrier.CARRIERCN;
                                EntityEBPricequery.BOOKINGFEE = EntityCrmPriceCarrier.BOOKINGFEE;
                                EntityEBPricequery.CTNFEE = EntityCrmPriceCarrier.CTNFEE;
                                EntityEBPricequery.THCFEE = EntityCrmPriceCarrier.THCFEE;
                                EntityEBPricequery.FILEFEE = EntityCrmPriceCarrier.FILEFEE;
                                EntityEBPricequery.LCLPRICE = EntityCrmPriceCarrier.LCLPRICE;
                                EntityEBPricequery.CISF = EntityCrmPriceCarrier.CISF;
                                EntityEBPricequery.REMARK2 = EntityCrmPriceCarrier.REMARK2;
                                EntityEBPricequery.TYPE = EntityCrmPriceCarrier.TYPE;
                                EntityEBPricequery.CORPID = EntityCrmPriceCarrier.CORPID;
                                EntityEBPricequery.EFFECTIVEDATE = EntityCrmPriceCarrier.EFFECTIVEDATE;
                                EntityEBPricequery.VALIDDATE = EntityCrmPriceCarrier.VALIDDATE;
                                EntityEBPricequery.PIRICEVIAPORT = EntityCrmPriceCarrier.PIRICEVIAPORT;
                                EntityEBPricequery.D_20RS = EntityCrmPriceCarrier.D_20RS1;
                                EntityEBPricequery.D_40NOR = EntityCrmPriceCarrier.D_40NOR1;
                                
                                strResult = DAEBPricequery.InserInfo(EntityEBPricequery);
                                // As with updates, any insert returning below 1 makes csResult
                                // non-empty and the reply an error.
                                if (strResult < 1)
                                {
                                    csResult = csResult + ",插入GID‘" + EntityEBPricequery.GID.ToString() + "’";
                                }
                            }
                        }
                    }
                    else if (this.isISSUE.Trim().Equals("2")) //全部数据发布
                    {
                        // Publishing everything filtered calls GetISSUEALLLCL, which returns a
                        // count. A positive value clears csResult. Zero or a negative value is
                        // stored as its text, for example "0", which is non-empty and produces the
                        // error reply.
                        int sResult = DAEBPricequery.GetISSUEALLLCL(strUserID.Trim(), strCompanyID.Trim(), hid_sel);
                        if (sResult > 0)
                        {
                            csResult = "";
                        }
                        else
                        {
                            csResult = sResult.ToString();
                        }
                    }
                    else if (this.isISSUE.Trim().Equals("3")) //取消数据发布
                    {
                        // Withdrawing everything filtered sends the same hid_sel clauses. The
                        // returned string is the error text, and empty means success.
                        csResult = DAEBPricequery.GetEBPricequeryDelALL(strUserID.Trim(), "LCL", strCompanyID.Trim(), hid_sel);
                    }
                    // An empty csResult means success. It also stays empty when isISSUE is none of
                    // 0 to 3, so such a request gets the success reply without doing anything.
                    if (csResult.Trim().Equals(""))
                    {
                        this.Response.Write(strPortName);
                        return;
                    }
                    else
                    {
                        strPortName = "操作出错！";
                        this.Response.Write(strPortName);
                        return;
                    }
                }
            }
            // Reached only when handle was missing or was neither btSubmit nor btIssue.
            // strPortName is still empty here.
            this.Response.Write(strPortName);
        }

        /// <summary>
        /// Builds a 36-character key: "EBPQ" followed by the 32 hex digits of a new GUID with its
        /// four hyphens removed.
        /// </summary>
        protected string getBSNO()
        {
            //GUID
            string csBSNO = System.Guid.NewGuid().ToString();
            csBSNO = csBSNO.Replace("-", "");
            csBSNO = "EBPQ" + csBSNO;
            return csBSNO;
        }
    }
}
