/*
 * Shows, creates, copies, edits, deletes and locks one crm_price_carrier record, keyed by the GID
 * held in Session and mirrored in the hdGid hidden field. A first request reads the handle, id and
 * isenabled query values. It fills the controls from CrmPriceCarrierDA.GetID or clears them
 * through getaddnull, then narrows editing by the user's operate range. Saving happens on a later
 * postback in which the client has filled hdEnter: Page_Load calls getEnter, which builds the
 * entity in getAdd or getEdit and emits a reloadParent call. The button handlers rewrite the
 * Session mode and GID that the next save reads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.PriceCarrier
{
    public partial class CrmPriceCarrierInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Record object for the current request. The edit and addfull paths replace it with the
        /// result of GetID, while getAdd and getEdit fill this fresh instance from the controls
        /// before passing it to the data layer. A new page object is built on every request, so
        /// nothing here survives between postbacks; anything that must persist travels in Session
        /// and hidden fields instead.
        /// </summary>
        CrmPriceCarrierEntity CrmPriceCarrierEntity = new CrmPriceCarrierEntity();
        /// <summary>
        /// Single data-access object used for loading, inserting, updating, deleting and toggling
        /// the lock; every database write on this form goes through it.
        /// </summary>
        CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        /// <summary>
        /// Current mode, one of add, addfull or edit. It is filled from the query string on the
        /// first request and from Session only inside getEnter. During a plain button postback it
        /// therefore stays empty, and the reloadParent call in btSubmit_Click receives an empty
        /// mode argument unless getEnter ran earlier in the same request.
        /// </summary>
        public string strHandleType = string.Empty;
        /// <summary>
        /// strUserID is loaded from Session at the top of every request, before any click handler
        /// runs, so the handlers can rely on it being set; when USERID is missing the request is
        /// transferred away instead. strCompanyID is only copied into hdCompanyid.
        /// </summary>
        public string strUserID, strCompanyID;
        /// <summary>
        /// Filled from Session when those keys exist and left null otherwise; nothing in this class
        /// reads them afterwards.
        /// </summary>
        public string strShowName, strDeptName;

        /// <summary>
        /// Runs before any button click handler in the ASP.NET page lifecycle. Its decisions about
        /// Session GID, the mode and whether a pending save runs are therefore already made when
        /// ibAdd_Click, ibDel_Click or btSubmit_Click execute. The order is: user check, then hdGid
        /// pushed into Session, then first-load population, then the pending save, then client
        /// combo initialisation.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // Without a USERID in Session the request is handed to the error page and this handler
            // stops, so no later step in it works with a null strUserID.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                // The trimmed user ID also goes into hdUserID, which the permission lookups
                // further down read back instead of strUserID.
                hdUserID.Value = strUserID.Trim();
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
                strCompanyID = Session["COMPANYID"].ToString();
                // hdCompanyid gets a trimmed copy of the company ID; when COMPANYID is absent the
                // field keeps the value it was rendered with.
                hdCompanyid.Value = strCompanyID.Trim();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // On every postback the GID held in the browser's hidden field wins over Session. A
            // form therefore saves, deletes or locks the record it shows, even if Session GID was
            // changed elsewhere in the same session since it was rendered. An empty hdGid leaves
            // Session untouched.
            if (IsPostBack && hdGid.Value.Trim() != "")
            {
                Session["GID"] = hdGid.Value.Trim();
            }
            // First request only: this block builds the initial form from the query string.
            // Postbacks keep their control values through view state and skip it entirely.
            if (!IsPostBack)
            {
                // Without a handle parameter, the mode and the switch are skipped and
                // strHandleType stays empty. Only the permission test below can then change the
                // controls, and only when isenabled is 1.
                if (Request.QueryString["handle"] != null)
                {

                    // The mode goes into Session because each postback rebuilds the page object.
                    // getEnter reads it back from there to choose between insert and update, and
                    // hdHandle exposes it to the page.
                    Session["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = Session["strHandleType"].ToString().Trim();
                    hdHandle.Value = Session["strHandleType"].ToString().Trim();
                    if (Request.QueryString["id"] != null)
                    {
                        // The id parameter becomes the record key. For add it is overwritten at
                        // once by getaddnull; edit and addfull use it to load the existing record.
                        Session["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = Session["GID"].ToString().Trim();
                    }
                    // isEnabled is a hidden field: 0 forces a read-only form, and 1 forces the
                    // permission block below to run even outside edit mode. Its value also posts
                    // back, and getEnabled reads it later to decide whether btSubmit stays usable.
                    if (Request.QueryString["isenabled"] != null)
                    {
                        isEnabled.Value = Request.QueryString["isenabled"].ToString();
                    }
                    // A handle other than add, addfull or edit matches no case. The controls then
                    // keep their markup defaults, and Session GID keeps whatever id supplied.
                    switch (strHandleType)
                    {
                        // New record: getaddnull clears the form and creates a fresh GID. The four
                        // buttons are disabled so nothing can be deleted, copied or locked before
                        // the first save.
                        case "add":
                            getaddnull();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            ibFullAdd.Enabled = false;
                            btSubmit.Enabled = false;
                            break;
                        // Copy mode: the source record named by id is loaded into the form and
                        // then given a brand-new GID, so the next save inserts a second record
                        // instead of updating the source.
                        case "addfull":
                            btSubmit.Text = "锁定";
                            CrmPriceCarrierEntity = CrmPriceCarrierDA.GetID(Session["GID"].ToString().Trim());
                            // GetID signals a missing record with a null GID; that case falls
                            // through to the plain add setup in the else branch.
                            if (CrmPriceCarrierEntity.GID != null)
                            {
                                // Text columns fall back to an empty string when null, so Trim
                                // never runs on a null. hd_combo values go to hidden inputs and tb
                                // values go to text boxes; getAdd and getEdit read each back from
                                // the same control when saving.
                                hd_comboPODLOAD.Value = CrmPriceCarrierEntity.PODLOAD == null ? "" : CrmPriceCarrierEntity.PODLOAD.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = CrmPriceCarrierEntity.PORTDISCHARGE == null ? "" : CrmPriceCarrierEntity.PORTDISCHARGE.ToString().Trim();
                                hd_comboDESTINATION.Value = CrmPriceCarrierEntity.DESTINATION == null ? "" : CrmPriceCarrierEntity.DESTINATION.ToString().Trim();
                                hd_comboVIA.Value = CrmPriceCarrierEntity.VIA == null ? "" : CrmPriceCarrierEntity.VIA.ToString().Trim();
                                hd_comboPIRICEVIAPORT.Value = CrmPriceCarrierEntity.PIRICEVIAPORT == null ? "" : CrmPriceCarrierEntity.PIRICEVIAPORT.ToString().Trim();
                                tbPOC.Text = CrmPriceCarrierEntity.POC == null ? "" : CrmPriceCarrierEntity.POC.ToString().Trim();

                                hd_comboCARRIER.Value = CrmPriceCarrierEntity.CARRIER == null ? "" : CrmPriceCarrierEntity.CARRIER.ToString().Trim();
                                hd_comboFORWARDER.Value = CrmPriceCarrierEntity.FORWARDER == null ? "" : CrmPriceCarrierEntity.FORWARDER.ToString().Trim();
                                hd_comboETD.Value = CrmPriceCarrierEntity.ETD == null ? "" : CrmPriceCarrierEntity.ETD.ToString().Trim();
                                // TT, like POC, SC, NAMEAC, OWS and COMMODITY, lands in a plain
                                // text box, while the combo-backed columns go into hd_combo hidden
                                // fields.
                                tbTT.Text = CrmPriceCarrierEntity.TT == null ? "" : CrmPriceCarrierEntity.TT.ToString().Trim();

                                hd_comboSVC.Value = CrmPriceCarrierEntity.SVC == null ? "" : CrmPriceCarrierEntity.SVC.ToString().Trim();

                                hd_comboLANE.Value = CrmPriceCarrierEntity.LANE == null ? "" : CrmPriceCarrierEntity.LANE.ToString().Trim();
                                tbCARRIERLANE.Text = CrmPriceCarrierEntity.CARRIERLANE == null ? "" : CrmPriceCarrierEntity.CARRIERLANE.ToString().Trim();

                                tbSC.Text = CrmPriceCarrierEntity.SC == null ? "" : CrmPriceCarrierEntity.SC.ToString().Trim();
                                tbNAMEAC.Text = CrmPriceCarrierEntity.NAMEAC == null ? "" : CrmPriceCarrierEntity.NAMEAC.ToString().Trim();
                                hd_comboSICUT.Value = CrmPriceCarrierEntity.SICUT == null ? "" : CrmPriceCarrierEntity.SICUT.ToString().Trim();
                                hd_comboCUSCLSG.Value = CrmPriceCarrierEntity.CUSCLSG == null ? "" : CrmPriceCarrierEntity.CUSCLSG.ToString().Trim();
                                hd_comboCYCLSG.Value = CrmPriceCarrierEntity.CYCLSG == null ? "" : CrmPriceCarrierEntity.CYCLSG.ToString().Trim();
                                tbOWS.Text = CrmPriceCarrierEntity.OWS == null ? "" : CrmPriceCarrierEntity.OWS.ToString().Trim();
                                tbCOMMODITY.Text = CrmPriceCarrierEntity.COMMODITY == null ? "" : CrmPriceCarrierEntity.COMMODITY.ToString().Trim();

                                // The numeric columns are converted with ToString directly and get
                                // no null fallback, unlike the text columns above. getAdd and
                                // getEdit later parse these same boxes with Decimal.Parse, so
                                // whatever text ToString produces here must parse back on save.
                                tb20GP0.Text = CrmPriceCarrierEntity.D_20GP0.ToString().Trim();
                                tb20RS0.Text = CrmPriceCarrierEntity.D_20RS0.ToString().Trim();
                                tb40GP0.Text = CrmPriceCarrierEntity.D_40GP0.ToString().Trim();
                                tb40HQ0.Text = CrmPriceCarrierEntity.D_40HQ0.ToString().Trim();
                                tb40RH0.Text = CrmPriceCarrierEntity.D_40RH0.ToString().Trim();
                                tb45HQ0.Text = CrmPriceCarrierEntity.D_45HQ0.ToString().Trim();

                                // The 1 row of container boxes maps to the D_…1 columns in the
                                // same order as the 0 row above, and getAdd writes both rows back
                                // column for column.
                                tb20GP1.Text = CrmPriceCarrierEntity.D_20GP1.ToString().Trim();
                                tb20RS1.Text = CrmPriceCarrierEntity.D_20RS1.ToString().Trim();
                                tb40GP1.Text = CrmPriceCarrierEntity.D_40GP1.ToString().Trim();
                                tb40HQ1.Text = CrmPriceCarrierEntity.D_40HQ1.ToString().Trim();
                                tb40RH1.Text = CrmPriceCarrierEntity.D_40RH1.ToString().Trim();
                                tb45HQ1.Text = CrmPriceCarrierEntity.D_45HQ1.ToString().Trim();

                                // The PROFIT boxes are fed from the PROFIT…1 columns, and getAdd
                                // and getEdit write them back to those same columns.
                                tbPROFIT20GP.Text = CrmPriceCarrierEntity.PROFIT20GP1.ToString().Trim();
                                tbPROFIT20RS.Text = CrmPriceCarrierEntity.PROFIT20RS1.ToString().Trim();
                                tbPROFIT40GP.Text = CrmPriceCarrierEntity.PROFIT40GP1.ToString().Trim();
                                tbPROFIT40HQ.Text = CrmPriceCarrierEntity.PROFIT40HQ1.ToString().Trim();
                                tbPROFIT40RH.Text = CrmPriceCarrierEntity.PROFIT40RH1.ToString().Trim();
                                tbPROFIT45HQ.Text = CrmPriceCarrierEntity.PROFIT45HQ1.ToString().Trim();

                                // Nine charge boxes per container column follow one pattern (OF,
                                // BAF, CAF, PSS, GRI, INLAND, ISPS, SZ, AG), repeated for 20GP,
                                // 20RS, 40GP, 40HQ, 40RH and 45HQ. Adding a charge means touching
                                // this list, the edit copy below, getEnabled, getEnabledTrue,
                                // getaddnull, getAdd and getEdit together.
                                tbOF20GP.Text = CrmPriceCarrierEntity.OF20GP.ToString().Trim();
                                tbBAF20GP.Text = CrmPriceCarrierEntity.BAF20GP.ToString().Trim();
                                tbCAF20GP.Text = CrmPriceCarrierEntity.CAF20GP.ToString().Trim();
                                tbPSS20GP.Text = CrmPriceCarrierEntity.PSS20GP.ToString().Trim();
                                tbGRI20GP.Text = CrmPriceCarrierEntity.GRI20GP.ToString().Trim();
                                tbINLAND20GP.Text = CrmPriceCarrierEntity.INLAND20GP.ToString().Trim();
                                tbISPS20GP.Text = CrmPriceCarrierEntity.ISPS20GP.ToString().Trim();
                                tbSZ20GP.Text = CrmPriceCarrierEntity.SZ20GP.ToString().Trim();
                                tbAG20GP.Text = CrmPriceCarrierEntity.AG20GP.ToString().Trim();

                                tbOF20RS.Text = CrmPriceCarrierEntity.OF20RS.ToString().Trim();
                                tbBAF20RS.Text = CrmPriceCarrierEntity.BAF20RS.ToString().Trim();
                                tbCAF20RS.Text = CrmPriceCarrierEntity.CAF20RS.ToString().Trim();
                                tbPSS20RS.Text = CrmPriceCarrierEntity.PSS20RS.ToString().Trim();
                                tbGRI20RS.Text = CrmPriceCarrierEntity.GRI20RS.ToString().Trim();
                                tbINLAND20RS.Text = CrmPriceCarrierEntity.INLAND20RS.ToString().Trim();
                                tbISPS20RS.Text = CrmPriceCarrierEntity.ISPS20RS.ToString().Trim();
                                tbSZ20RS.Text = CrmPriceCarrierEntity.SZ20RS.ToString().Trim();
                                tbAG20RS.Text = CrmPriceCarrierEntity.AG20RS.ToString().Trim();

                                tbOF40GP.Text = CrmPriceCarrierEntity.OF40GP.ToString().Trim();
                                tbBAF40GP.Text = CrmPriceCarrierEntity.BAF40GP.ToString().Trim();
                                tbCAF40GP.Text = CrmPriceCarrierEntity.CAF40GP.ToString().Trim();
                                tbPSS40GP.Text = CrmPriceCarrierEntity.PSS40GP.ToString().Trim();
                                tbGRI40GP.Text = CrmPriceCarrierEntity.GRI40GP.ToString().Trim();
                                tbINLAND40GP.Text = CrmPriceCarrierEntity.INLAND40GP.ToString().Trim();
                                tbISPS40GP.Text = CrmPriceCarrierEntity.ISPS40GP.ToString().Trim();
                                tbSZ40GP.Text = CrmPriceCarrierEntity.SZ40GP.ToString().Trim();
                                tbAG40GP.Text = CrmPriceCarrierEntity.AG40GP.ToString().Trim();

                                tbOF40HQ.Text = CrmPriceCarrierEntity.OF40HQ.ToString().Trim();
                                tbBAF40HQ.Text = CrmPriceCarrierEntity.BAF40HQ.ToString().Trim();
                                tbCAF40HQ.Text = CrmPriceCarrierEntity.CAF40HQ.ToString().Trim();
                                tbPSS40HQ.Text = CrmPriceCarrierEntity.PSS40HQ.ToString().Trim();
                                tbGRI40HQ.Text = CrmPriceCarrierEntity.GRI40HQ.ToString().Trim();
                                tbINLAND40HQ.Text = CrmPriceCarrierEntity.INLAND40HQ.ToString().Trim();
                                tbISPS40HQ.Text = CrmPriceCarrierEntity.ISPS40HQ.ToString().Trim();
                                tbSZ40HQ.Text = CrmPriceCarrierEntity.SZ40HQ.ToString().Trim();
                                tbAG40HQ.Text = CrmPriceCarrierEntity.AG40HQ.ToString().Trim();

                                tbOF40RH.Text = CrmPriceCarrierEntity.OF40RH.ToString().Trim();
                                tbBAF40RH.Text = CrmPriceCarrierEntity.BAF40RH.ToString().Trim();
                                tbCAF40RH.Text = CrmPriceCarrierEntity.CAF40RH.ToString().Trim();
                                tbPSS40RH.Text = CrmPriceCarrierEntity.PSS40RH.ToString().Trim();
                                tbGRI40RH.Text = CrmPriceCarrierEntity.GRI40RH.ToString().Trim();
                                tbINLAND40RH.Text = CrmPriceCarrierEntity.INLAND40RH.ToString().Trim();
                                tbISPS40RH.Text = CrmPriceCarrierEntity.ISPS40RH.ToString().Trim();
                                tbSZ40RH.Text = CrmPriceCarrierEntity.SZ40RH.ToString().Trim();
                                tbAG40RH.Text = CrmPriceCarrierEntity.AG40RH.ToString().Trim();

                                tbOF45HQ.Text = CrmPriceCarrierEntity.OF45HQ.ToString().Trim();
                                tbBAF45HQ.Text = CrmPriceCarrierEntity.BAF45HQ.ToString().Trim();
                                tbCAF45HQ.Text = CrmPriceCarrierEntity.CAF45HQ.ToString().Trim();
                                tbPSS45HQ.Text = CrmPriceCarrierEntity.PSS45HQ.ToString().Trim();
                                tbGRI45HQ.Text = CrmPriceCarrierEntity.GRI45HQ.ToString().Trim();
                                tbINLAND45HQ.Text = CrmPriceCarrierEntity.INLAND45HQ.ToString().Trim();
                                tbISPS45HQ.Text = CrmPriceCarrierEntity.ISPS45HQ.ToString().Trim();
                                tbSZ45HQ.Text = CrmPriceCarrierEntity.SZ45HQ.ToString().Trim();
                                tbAG45HQ.Text = CrmPriceCarrierEntity.AG45HQ.ToString().Trim();

                                tbREMARK.Text = CrmPriceCarrierEntity.REMARK == null ? "" : CrmPriceCarrierEntity.REMARK.ToString().Trim();
                                // A date that was never set is default(DateTime), whose formatted
                                // text contains the year 0001, so the box is left blank. Any other
                                // value is written as yyyy-MM-dd. The test is a substring search
                                // on the culture-formatted string, not a comparison with
                                // DateTime.MinValue.
                                if (CrmPriceCarrierEntity.VALIDDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbVALIDDATE.Text = "";
                                }
                                else
                                {
                                    tbVALIDDATE.Text = CrmPriceCarrierEntity.VALIDDATE.ToString("yyyy-MM-dd").Trim();
                                }
                                if (CrmPriceCarrierEntity.EFFECTIVEDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbEFFECTIVEDATE.Text = "";
                                }
                                else
                                {
                                    tbEFFECTIVEDATE.Text = CrmPriceCarrierEntity.EFFECTIVEDATE.ToString("yyyy-MM-dd").Trim();
                                }

                                // Swapping the GID after filling the form is what turns this
                                // screen into a copy. Session and hdGid now hold a key that is not
                                // in the table yet, so the getAdd call made by getEnter inserts
                                // it.
                                Session["GID"] = getBSNO();
                                hdGid.Value = Session["GID"].ToString().Trim();
                                // With a not-yet-saved key, delete, add, copy and lock are all
                                // disabled until a save succeeds and getEnter re-enables the first
                                // three.
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btSubmit.Enabled = false;
                            }
                            else
                            {
                                // Source record missing: the mode is rewritten to add in Session,
                                // in the field and in hdHandle alike. The later save then inserts,
                                // and the form is reset through getaddnull.
                                Session["strHandleType"] = "add";
                                strHandleType = "add";
                                hdHandle.Value = Session["strHandleType"].ToString().Trim();
                                getaddnull();
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btSubmit.Enabled = false;
                            }
                            break;
                        // Edit mode loads the record for the id key. The copy below mirrors the
                        // addfull copy field for field, so a new column has to be added in both
                        // places.
                        case "edit":
                            CrmPriceCarrierEntity = CrmPriceCarrierDA.GetID(Session["GID"].ToString().Trim());
                            if (CrmPriceCarrierEntity.GID != null)
                            {
                                hd_comboPODLOAD.Value = CrmPriceCarrierEntity.PODLOAD == null ? "" : CrmPriceCarrierEntity.PODLOAD.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = CrmPriceCarrierEntity.PORTDISCHARGE == null ? "" : CrmPriceCarrierEntity.PORTDISCHARGE.ToString().Trim();
                                hd_comboDESTINATION.Value = CrmPriceCarrierEntity.DESTINATION == null ? "" : CrmPriceCarrierEntity.DESTINATION.ToString().Trim();
                                hd_comboVIA.Value = CrmPriceCarrierEntity.VIA == null ? "" : CrmPriceCarrierEntity.VIA.ToString().Trim();
                                hd_comboPIRICEVIAPORT.Value = CrmPriceCarrierEntity.PIRICEVIAPORT == null ? "" : CrmPriceCarrierEntity.PIRICEVIAPORT.ToString().Trim();
                                tbPOC.Text = CrmPriceCarrierEntity.POC == null ? "" : CrmPriceCarrierEntity.POC.ToString().Trim();

                                hd_comboLANE.Value = CrmPriceCarrierEntity.LANE == null ? "" : CrmPriceCarrierEntity.LANE.ToString().Trim();
                                tbCARRIERLANE.Text = CrmPriceCarrierEntity.CARRIERLANE == null ? "" : CrmPriceCarrierEntity.CARRIERLANE.ToString().Trim();
                                hd_comboCARRIER.Value = CrmPriceCarrierEntity.CARRIER == null ? "" : CrmPriceCarrierEntity.CARRIER.ToString().Trim();
                                hd_comboFORWARDER.Value = CrmPriceCarrierEntity.FORWARDER == null ? "" : CrmPriceCarrierEntity.FORWARDER.ToString().Trim();
                                hd_comboETD.Value = CrmPriceCarrierEntity.ETD == null ? "" : CrmPriceCarrierEntity.ETD.ToString().Trim();
                                tbTT.Text = CrmPriceCarrierEntity.TT == null ? "" : CrmPriceCarrierEntity.TT.ToString().Trim();

                                hd_comboSVC.Value = CrmPriceCarrierEntity.SVC == null ? "" : CrmPriceCarrierEntity.SVC.ToString().Trim();

                                tbSC.Text = CrmPriceCarrierEntity.SC == null ? "" : CrmPriceCarrierEntity.SC.ToString().Trim();
                                tbNAMEAC.Text = CrmPriceCarrierEntity.NAMEAC == null ? "" : CrmPriceCarrierEntity.NAMEAC.ToString().Trim();
                                hd_comboSICUT.Value = CrmPriceCarrierEntity.SICUT == null ? "" : CrmPriceCarrierEntity.SICUT.ToString().Trim();
                                hd_comboCUSCLSG.Value = CrmPriceCarrierEntity.CUSCLSG == null ? "" : CrmPriceCarrierEntity.CUSCLSG.ToString().Trim();
                                hd_comboCYCLSG.Value = CrmPriceCarrierEntity.CYCLSG == null ? "" : CrmPriceCarrierEntity.CYCLSG.ToString().Trim();
                                tbOWS.Text = CrmPriceCarrierEntity.OWS == null ? "" : CrmPriceCarrierEntity.OWS.ToString().Trim();
                                tbCOMMODITY.Text = CrmPriceCarrierEntity.COMMODITY == null ? "" : CrmPriceCarrierEntity.COMMODITY.ToString().Trim();

                                tb20GP0.Text = CrmPriceCarrierEntity.D_20GP0.ToString().Trim();
                                tb20RS0.Text = CrmPriceCarrierEntity.D_20RS0.ToString().Trim();
                                tb40GP0.Text = CrmPriceCarrierEntity.D_40GP0.ToString().Trim();
                                tb40HQ0.Text = CrmPriceCarrierEntity.D_40HQ0.ToString().Trim();
                                tb40RH0.Text = CrmPriceCarrierEntity.D_40RH0.ToString().Trim();
                                tb45HQ0.Text = CrmPriceCarrierEntity.D_45HQ0.ToString().Trim();

                                tb20GP1.Text = CrmPriceCarrierEntity.D_20GP1.ToString().Trim();
                                tb20RS1.Text = CrmPriceCarrierEntity.D_20RS1.ToString().Trim();
                                tb40GP1.Text = CrmPriceCarrierEntity.D_40GP1.ToString().Trim();
                                tb40HQ1.Text = CrmPriceCarrierEntity.D_40HQ1.ToString().Trim();
                                tb40RH1.Text = CrmPriceCarrierEntity.D_40RH1.ToString().Trim();
                                tb45HQ1.Text = CrmPriceCarrierEntity.D_45HQ1.ToString().Trim();

                                tbPROFIT20GP.Text = CrmPriceCarrierEntity.PROFIT20GP1.ToString().Trim();
                                tbPROFIT20RS.Text = CrmPriceCarrierEntity.PROFIT20RS1.ToString().Trim();
                                tbPROFIT40GP.Text = CrmPriceCarrierEntity.PROFIT40GP1.ToString().Trim();
                                tbPROFIT40HQ.Text = CrmPriceCarrierEntity.PROFIT40HQ1.ToString().Trim();
                                tbPROFIT40RH.Text = CrmPriceCarrierEntity.PROFIT40RH1.ToString().Trim();
                                tbPROFIT45HQ.Text = CrmPriceCarrierEntity.PROFIT45HQ1.ToString().Trim();

                                tbOF20GP.Text = CrmPriceCarrierEntity.OF20GP.ToString().Trim();
                                tbBAF20GP.Text = CrmPriceCarrierEntity.BAF20GP.ToString().Trim();
                                tbCAF20GP.Text = CrmPriceCarrierEntity.CAF20GP.ToString().Trim();
                                tbPSS20GP.Text = CrmPriceCarrierEntity.PSS20GP.ToString().Trim();
                                tbGRI20GP.Text = CrmPriceCarrierEntity.GRI20GP.ToString().Trim();
                                tbINLAND20GP.Text = CrmPriceCarrierEntity.INLAND20GP.ToString().Trim();
                                tbISPS20GP.Text = CrmPriceCarrierEntity.ISPS20GP.ToString().Trim();
                                tbSZ20GP.Text = CrmPriceCarrierEntity.SZ20GP.ToString().Trim();
                                tbAG20GP.Text = CrmPriceCarrierEntity.AG20GP.ToString().Trim();

                                tbOF20RS.Text = CrmPriceCarrierEntity.OF20RS.ToString().Trim();
                                tbBAF20RS.Text = CrmPriceCarrierEntity.BAF20RS.ToString().Trim();
                                tbCAF20RS.Text = CrmPriceCarrierEntity.CAF20RS.ToString().Trim();
                                tbPSS20RS.Text = CrmPriceCarrierEntity.PSS20RS.ToString().Trim();
                                tbGRI20RS.Text = CrmPriceCarrierEntity.GRI20RS.ToString().Trim();
                                tbINLAND20RS.Text = CrmPriceCarrierEntity.INLAND20RS.ToString().Trim();
                                tbISPS20RS.Text = CrmPriceCarrierEntity.ISPS20RS.ToString().Trim();
                                tbSZ20RS.Text = CrmPriceCarrierEntity.SZ20RS.ToString().Trim();
                                tbAG20RS.Text = CrmPriceCarrierEntity.AG20RS.ToString().Trim();

                                tbOF40GP.Text = CrmPriceCarrierEntity.OF40GP.ToString().Trim();
                                tbBAF40GP.Text = CrmPriceCarrierEntity.BAF40GP.ToString().Trim();
                                tbCAF40GP.Text = CrmPriceCarrierEntity.CAF40GP.ToString().Trim();
                                tbPSS40GP.Text = CrmPriceCarrierEntity.PSS40GP.ToString().Trim();
                                tbGRI40GP.Text = CrmPriceCarrierEntity.GRI40GP.ToString().Trim();
                                tbINLAND40GP.Text = CrmPriceCarrierEntity.INLAND40GP.ToString().Trim();
                                tbISPS40GP.Text = CrmPriceCarrierEntity.ISPS40GP.ToString().Trim();
                                tbSZ40GP.Text = CrmPriceCarrierEntity.SZ40GP.ToString().Trim();
                                tbAG40GP.Text = CrmPriceCarrierEntity.AG40GP.ToString().Trim();

                                tbOF40HQ.Text = CrmPriceCarrierEntity.OF40HQ.ToString().Trim();
                                tbBAF40HQ.Text = CrmPriceCarrierEntity.BAF40HQ.ToString().Trim();
                                tbCAF40HQ.Text = CrmPriceCarrierEntity.CAF40HQ.ToString().Trim();
                                tbPSS40HQ.Text = CrmPriceCarrierEntity.PSS40HQ.ToString().Trim();
                                tbGRI40HQ.Text = CrmPriceCarrierEntity.GRI40HQ.ToString().Trim();
                                tbINLAND40HQ.Text = CrmPriceCarrierEntity.INLAND40HQ.ToString().Trim();
                                tbISPS40HQ.Text = CrmPriceCarrierEntity.ISPS40HQ.ToString().Trim();
                                tbSZ40HQ.Text = CrmPriceCarrierEntity.SZ40HQ.ToString().Trim();
                                tbAG40HQ.Text = CrmPriceCarrierEntity.AG40HQ.ToString().Trim();

                                tbOF40RH.Text = CrmPriceCarrierEntity.OF40RH.ToString().Trim();
                                tbBAF40RH.Text = CrmPriceCarrierEntity.BAF40RH.ToString().Trim();
                                tbCAF40RH.Text = CrmPriceCarrierEntity.CAF40RH.ToString().Trim();
                                tbPSS40RH.Text = CrmPriceCarrierEntity.PSS40RH.ToString().Trim();
                                tbGRI40RH.Text = CrmPriceCarrierEntity.GRI40RH.ToString().Trim();
                                tbINLAND40RH.Text = CrmPriceCarrierEntity.INLAND40RH.ToString().Trim();
                                tbISPS40RH.Text = CrmPriceCarrierEntity.ISPS40RH.ToString().Trim();
                                tbSZ40RH.Text = CrmPriceCarrierEntity.SZ40RH.ToString().Trim();
                                tbAG40RH.Text = CrmPriceCarrierEntity.AG40RH.ToString().Trim();

                                tbOF45HQ.Text = CrmPriceCarrierEntity.OF45HQ.ToString().Trim();
                                tbBAF45HQ.Text = CrmPriceCarrierEntity.BAF45HQ.ToString().Trim();
                                tbCAF45HQ.Text = CrmPriceCarrierEntity.CAF45HQ.ToString().Trim();
                                tbPSS45HQ.Text = CrmPriceCarrierEntity.PSS45HQ.ToString().Trim();
                                tbGRI45HQ.Text = CrmPriceCarrierEntity.GRI45HQ.ToString().Trim();
                                tbINLAND45HQ.Text = CrmPriceCarrierEntity.INLAND45HQ.ToString().Trim();
                                tbISPS45HQ.Text = CrmPriceCarrierEntity.ISPS45HQ.ToString().Trim();
                                tbSZ45HQ.Text = CrmPriceCarrierEntity.SZ45HQ.ToString().Trim();
                                tbAG45HQ.Text = CrmPriceCarrierEntity.AG45HQ.ToString().Trim();

                                tbREMARK.Text = CrmPriceCarrierEntity.REMARK == null ? "" : CrmPriceCarrierEntity.REMARK.ToString().Trim();
                                if (CrmPriceCarrierEntity.VALIDDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbVALIDDATE.Text = "";
                                }
                                else
                                {
                                    // Unlike the copy path, the formatted date is not trimmed;
                                    // yyyy-MM-dd output contains no spaces, so the shown text is
                                    // the same.
                                    tbVALIDDATE.Text = CrmPriceCarrierEntity.VALIDDATE.ToString("yyyy-MM-dd");
                                }
                                if (CrmPriceCarrierEntity.EFFECTIVEDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbEFFECTIVEDATE.Text = "";
                                }
                                else
                                {
                                    tbEFFECTIVEDATE.Text = CrmPriceCarrierEntity.EFFECTIVEDATE.ToString("yyyy-MM-dd");
                                }
                                // A locked record (LOCKFLAG true) is shown read-only with the
                                // unlock caption and hdLOCKFLAG 1. An unlocked one is editable
                                // with the lock caption and hdLOCKFLAG 0. btSubmit_Click and
                                // ibDel_Click rely on hdLOCKFLAG rather than rereading the
                                // database.
                                if (CrmPriceCarrierEntity.LOCKFLAG == true)
                                {
                                    // getEnabled leaves btSubmit enabled here unless isEnabled is
                                    // 0, which is what allows a locked record to be unlocked from
                                    // this screen.
                                    getEnabled();
                                    btSubmit.Text = "解锁";
                                    hdLOCKFLAG.Value = "1";
                                }
                                else
                                {
                                    getEnabledTrue();
                                    btSubmit.Text = "锁定";
                                    hdLOCKFLAG.Value = "0";
                                }


                                // isenabled=0 from the caller overrides the lock state. The form
                                // becomes read-only even when the record is unlocked, and
                                // getEnabled then also disables btSubmit.
                                if (isEnabled.Value.Trim() == "0")
                                {
                                    getEnabled();
                                }
                            }
                            else
                            {
                                // Same fallback as in copy mode: a GID that GetID cannot find is
                                // treated as a request for a new record.
                                Session["strHandleType"] = "add";
                                strHandleType = "add";
                                hdHandle.Value = Session["strHandleType"].ToString().Trim();
                                getaddnull();
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btSubmit.Enabled = false;
                            }
                            break;
                    }
                }

                // The permission block runs when the caller passed isenabled=1, or in edit mode
                // unless the caller passed 0. For example, edit without isenabled leaves isEnabled
                // empty, so the second clause holds and the range checks run. Add with isenabled=1
                // skips the range checks and takes the else branch.
                if (isEnabled.Value.Trim() == "1" || (strHandleType.Trim() == "edit" && isEnabled.Value.Trim() != "0"))
                {
                    if (strHandleType.Trim() == "edit")
                    {
                        // The visible and operate ranges are looked up per user for the
                        // modCrmPriceCarrierList module. Only the operate range decides what
                        // happens next, and only when it differs from the visible range.
                        RangeDA RangeDA = new RangeDA();
                        string strVISIBLERANGE, strOPERATERANGE, strCompany;
                        strVISIBLERANGE = RangeDA.GetVISIBLERANGE(hdUserID.Value.Trim(), "modCrmPriceCarrierList");
                        strOPERATERANGE = RangeDA.GetOPERATERANGE(hdUserID.Value.Trim(), "modCrmPriceCarrierList");
                        strCompany = "";
                        // When both ranges are equal nothing is narrowed here, and the controls
                        // keep the state chosen by the lock flag above.
                        if (strVISIBLERANGE.Trim() != strOPERATERANGE.Trim())
                        {
                            // Operate range 0 leaves the form exactly as the lock flag set it.
                            if (strOPERATERANGE.Trim().Equals("0"))
                            {
                            }
                            else if (strOPERATERANGE.Trim().Equals("1"))
                            {
                                //公司及子公司
                                strCompany = RangeDA.GetCrmPriceCarrierListCompany(hdUserID.Value.Trim(), Session["GID"].ToString().Trim());

                                // Ranges 1, 2 and 3 each ask RangeDA, through a different lookup,
                                // whether this user may operate on this GID. An empty answer means
                                // no: isEnabled becomes 0 and getEnabled locks the whole form,
                                // btSubmit included.
                                if (strCompany == "")
                                {
                                    isEnabled.Value = "0";
                                    getEnabled();
                                }
                                // ibAdd and ibFullAdd are turned back on after the check whether
                                // it passed or not, because getEnabled has just disabled them. A
                                // user without rights to this record can still start a new record
                                // or a copy.
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (strOPERATERANGE.Trim().Equals("2"))
                            {
                                // Range 2 uses GetCrmPriceCarrierListDEPT under the same rule: an
                                // empty result makes the form read-only, and the add buttons are
                                // re-enabled afterwards.
                                strCompany = RangeDA.GetCrmPriceCarrierListDEPT(hdUserID.Value.Trim(), Session["GID"].ToString().Trim());

                                if (strCompany == "")
                                {
                                    isEnabled.Value = "0";
                                    getEnabled();
                                }
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (strOPERATERANGE.Trim().Equals("3"))
                            {
                                //个人
                                strCompany = RangeDA.GetCrmPriceCarrierListPerson(hdUserID.Value.Trim(), Session["GID"].ToString().Trim());

                                // Range 3 uses GetCrmPriceCarrierListPerson under the same
                                // empty-means-denied rule, again re-enabling the add buttons
                                // afterwards.
                                if (strCompany == "")
                                {
                                    isEnabled.Value = "0";
                                    getEnabled();
                                }
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (strOPERATERANGE.Trim().Equals("4"))
                            {
                                // Range 4 makes the record read-only with no lookup at all. Unlike
                                // ranges 1 to 3, it leaves the add buttons disabled.
                                isEnabled.Value = "0";
                                getEnabled();
                            }
                        }
                    }
                    else
                    {
                        // Outside edit mode, reaching here means isenabled was 1. getEnabledTrue
                        // then opens every control, including the buttons the add and addfull
                        // cases had just disabled.
                        getEnabledTrue();
                    }
                }
            }
            // From here on the code runs on every request, first load or postback, and only while
            // Session still holds a GID.
            if (Session["GID"] != null)
            {
                // A non-empty hdEnter is the client's request to save. getEnter clears it after
                // handling, so the same posted value does not trigger a second save on the next
                // postback.
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
                // Both branches copy Session GID back into hdGid. The value the browser posts next
                // time therefore matches the record this response shows, including a GID generated
                // by getaddnull during this load.
                if (Session["GID"].ToString().Trim().Equals(""))
                {
                    hdGid.Value = Session["GID"].ToString().Trim();
                }
                else
                {
                    hdGid.Value = Session["GID"].ToString().Trim();
                }
            }
            // RegisterStartupScript emits this block just before the form closes, after the hidden
            // fields exist. The fixed key key0 makes a second registration in the same request a
            // no-op. The init functions run on every response, so the client combos are rebuilt
            // after each postback as well.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>" +
                "initcomboCARRIER();" +
                "initComboFORWARDER();" +
                "initComboPODLOAD();" +
                "initcomboVIA();" +
                "initComboPIRICEVIAPORT();" +
                "initComboPORTDISCHARGE();" +
                "initcomboDESTINATION();" +
                "initComboSVC();" +
                "initComboLANE();" +
                "initcomboETD();" +
                "initcomboSICUT();" +
                "initcomboCUSCLSG();" +
                "initcomboCYCLSG();" +
                "</script>");
        }

        /// <summary>
        /// Puts the form in read-only mode. It disables add, copy and delete, divibEnter and
        /// imgFresh, and every hidden combo and text box. btSubmit is disabled only when isEnabled
        /// is 0, so a user who may operate can still unlock a locked record. Its control list must
        /// stay in step with getEnabledTrue.
        /// </summary>
        protected void getEnabled()
        {
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            divibEnter.Disabled = true;
            imgFresh.Disabled = true;
            ibDel.Enabled = false;
            // Only an explicit 0 disables btSubmit; an empty value or 1 leaves it as it was.
            if (isEnabled.Value == "0")
            {
                btSubmit.Enabled = false;
            }

            // The hd_combo controls are HTML controls switched by Disabled, while the tb controls
            // are web controls switched by Enabled; that is why the two groups use opposite
            // booleans.
            hd_comboPODLOAD.Disabled = true;
            hd_comboPORTDISCHARGE.Disabled = true;
            hd_comboDESTINATION.Disabled = true;
            hd_comboVIA.Disabled = true;
            hd_comboPIRICEVIAPORT.Disabled = true;

            tbPOC.Enabled = false;
            hd_comboLANE.Disabled = true;
            tbCARRIERLANE.Enabled = false;
            hd_comboCARRIER.Disabled = true;
            hd_comboFORWARDER.Disabled = true;
            hd_comboETD.Disabled = true;
            tbTT.Enabled = false;
            tbVALIDDATE.Enabled = false;
            tbEFFECTIVEDATE.Enabled = false;
            hd_comboSVC.Disabled = true;
            tbSC.Enabled = false;
            tbNAMEAC.Enabled = false;
            hd_comboSICUT.Disabled = true;
            hd_comboCUSCLSG.Disabled = true;
            hd_comboCYCLSG.Disabled = true;
            tbOWS.Enabled = false;
            tbCOMMODITY.Enabled = false;

            tb20GP0.Enabled = false;
            tb20RS0.Enabled = false;
            tb40GP0.Enabled = false;
            tb40HQ0.Enabled = false;
            tb40RH0.Enabled = false;
            tb45HQ0.Enabled = false;

            tb20GP1.Enabled = false;
            tb20RS1.Enabled = false;
            tb40GP1.Enabled = false;
            tb40HQ1.Enabled = false;
            tb40RH1.Enabled = false;
            tb45HQ1.Enabled = false;

            tbPROFIT20GP.Enabled = false;
            tbPROFIT20RS.Enabled = false;
            tbPROFIT40GP.Enabled = false;
            tbPROFIT40HQ.Enabled = false;
            tbPROFIT40RH.Enabled = false;
            tbPROFIT45HQ.Enabled = false;

            tbOF20GP.Enabled = false;
            tbOF20RS.Enabled = false;
            tbBAF20GP.Enabled = false;
            tbCAF20GP.Enabled = false;
            tbPSS20GP.Enabled = false;
            tbGRI20GP.Enabled = false;
            tbINLAND20GP.Enabled = false;
            tbISPS20GP.Enabled = false;
            tbSZ20GP.Enabled = false;
            tbAG20GP.Enabled = false;
            tbBAF20RS.Enabled = false;
            tbCAF20RS.Enabled = false;
            tbPSS20RS.Enabled = false;
            tbGRI20RS.Enabled = false;
            tbINLAND20RS.Enabled = false;
            tbISPS20RS.Enabled = false;
            tbSZ20RS.Enabled = false;
            tbAG20RS.Enabled = false;

            tbOF40GP.Enabled = false;
            tbBAF40GP.Enabled = false;
            tbCAF40GP.Enabled = false;
            tbPSS40GP.Enabled = false;
            tbGRI40GP.Enabled = false;
            tbINLAND40GP.Enabled = false;
            tbISPS40GP.Enabled = false;
            tbSZ40GP.Enabled = false;
            tbAG40GP.Enabled = false;

            tbOF40HQ.Enabled = false;
            tbBAF40HQ.Enabled = false;
            tbCAF40HQ.Enabled = false;
            tbPSS40HQ.Enabled = false;
            tbGRI40HQ.Enabled = false;
            tbINLAND40HQ.Enabled = false;
            tbISPS40HQ.Enabled = false;
            tbSZ40HQ.Enabled = false;
            tbAG40HQ.Enabled = false;

            tbOF40RH.Enabled = false;
            tbBAF40RH.Enabled = false;
            tbCAF40RH.Enabled = false;
            tbPSS40RH.Enabled = false;
            tbGRI40RH.Enabled = false;
            tbINLAND40RH.Enabled = false;
            tbISPS40RH.Enabled = false;
            tbSZ40RH.Enabled = false;
            tbAG40RH.Enabled = false;

            tbOF45HQ.Enabled = false;
            tbBAF45HQ.Enabled = false;
            tbCAF45HQ.Enabled = false;
            tbPSS45HQ.Enabled = false;
            tbGRI45HQ.Enabled = false;
            tbINLAND45HQ.Enabled = false;
            tbISPS45HQ.Enabled = false;
            tbSZ45HQ.Enabled = false;
            tbAG45HQ.Enabled = false;

            tbREMARK.Enabled = false;
        }
        /// <summary>
        /// Reverse of getEnabled: every control it disables is enabled here, and btSubmit is
        /// enabled unconditionally. Callers that must keep some buttons off, such as getaddnull and
        /// the click handlers, call this first and disable those buttons afterwards, so that order
        /// matters.
        /// </summary>
        protected void getEnabledTrue()
        {
            ibAdd.Enabled = true;
            ibFullAdd.Enabled = true;
            divibEnter.Disabled = false;
            imgFresh.Disabled = false;
            ibDel.Enabled = true;
            btSubmit.Enabled = true;

            hd_comboPODLOAD.Disabled = false;
            hd_comboPORTDISCHARGE.Disabled = false;
            hd_comboVIA.Disabled = false;
            hd_comboPIRICEVIAPORT.Disabled = false;

            hd_comboCARRIER.Disabled = false;
            hd_comboFORWARDER.Disabled = false;
            hd_comboETD.Disabled = false;
            hd_comboLANE.Disabled = false;
            hd_comboSVC.Disabled = false;
            hd_comboSICUT.Disabled = false;
            hd_comboCUSCLSG.Disabled = false;
            hd_comboCYCLSG.Disabled = false;
            hd_comboDESTINATION.Disabled = false;
            tbPOC.Enabled = true;
            tbCARRIERLANE.Enabled = true;
            tbTT.Enabled = true;
            tbVALIDDATE.Enabled = true;
            tbEFFECTIVEDATE.Enabled = true;
            tbSC.Enabled = true;
            tbNAMEAC.Enabled = true;
            tbOWS.Enabled = true;
            tbCOMMODITY.Enabled = true;

            tb20GP0.Enabled = true;
            tb20RS0.Enabled = true;
            tb40GP0.Enabled = true;
            tb40HQ0.Enabled = true;
            tb45HQ0.Enabled = true;

            tb20GP1.Enabled = true;
            tb20RS1.Enabled = true;
            tb40GP1.Enabled = true;
            tb40HQ1.Enabled = true;
            tb45HQ1.Enabled = true;
            tb40RH0.Enabled = true;
            tb40RH1.Enabled = true;

            tbPROFIT20GP.Enabled = true;
            tbPROFIT20RS.Enabled = true;
            tbPROFIT40GP.Enabled = true;
            tbPROFIT40HQ.Enabled = true;
            tbPROFIT40RH.Enabled = true;
            tbPROFIT45HQ.Enabled = true;
            tbOF20GP.Enabled = true;
            tbBAF20GP.Enabled = true;
            tbCAF20GP.Enabled = true;
            tbPSS20GP.Enabled = true;
            tbGRI20GP.Enabled = true;
            tbINLAND20GP.Enabled = true;
            tbISPS20GP.Enabled = true;
            tbSZ20GP.Enabled = true;
            tbAG20GP.Enabled = true;
            tbOF20RS.Enabled = true;
            tbBAF20RS.Enabled = true;
            tbCAF20RS.Enabled = true;
            tbPSS20RS.Enabled = true;
            tbGRI20RS.Enabled = true;
            tbINLAND20RS.Enabled = true;
            tbISPS20RS.Enabled = true;
            tbSZ20RS.Enabled = true;
            tbAG20RS.Enabled = true;
            tbOF40GP.Enabled = true;
            tbBAF40GP.Enabled = true;
            tbCAF40GP.Enabled = true;
            tbPSS40GP.Enabled = true;
            tbGRI40GP.Enabled = true;
            tbINLAND40GP.Enabled = true;
            tbISPS40GP.Enabled = true;
            tbSZ40GP.Enabled = true;
            tbAG40GP.Enabled = true;
            tbOF40HQ.Enabled = true;
            tbBAF40HQ.Enabled = true;
            tbCAF40HQ.Enabled = true;
            tbPSS40HQ.Enabled = true;
            tbGRI40HQ.Enabled = true;
            tbINLAND40HQ.Enabled = true;
            tbISPS40HQ.Enabled = true;
            tbSZ40HQ.Enabled = true;
            tbAG40HQ.Enabled = true;
            tbOF40RH.Enabled = true;
            tbBAF40RH.Enabled = true;
            tbCAF40RH.Enabled = true;
            tbPSS40RH.Enabled = true;
            tbGRI40RH.Enabled = true;
            tbINLAND40RH.Enabled = true;
            tbISPS40RH.Enabled = true;
            tbSZ40RH.Enabled = true;
            tbAG40RH.Enabled = true;
            tbOF45HQ.Enabled = true;
            tbBAF45HQ.Enabled = true;
            tbCAF45HQ.Enabled = true;
            tbPSS45HQ.Enabled = true;
            tbGRI45HQ.Enabled = true;
            tbINLAND45HQ.Enabled = true;
            tbISPS45HQ.Enabled = true;
            tbSZ45HQ.Enabled = true;
            tbAG45HQ.Enabled = true;
            tbREMARK.Enabled = true;
        }

        /// <summary>
        /// Builds a new record key from a fresh GUID. The 36-character GUID text loses its four
        /// hyphens, leaving 32 hexadecimal digits, and the prefix is added in front, giving 36
        /// characters: CarP followed by those digits. Uniqueness rests on the GUID alone; nothing
        /// here checks the table.
        /// </summary>
        protected string getBSNO()
        {
            string tno = System.Guid.NewGuid().ToString();
            tno = tno.Replace("-", "");
            tno = "CarP" + tno;
            return tno;
        }

        /// <summary>
        /// Resets the form to a blank new record. It opens all fields, sets the lock caption and
        /// issues a new GID into Session and hdGid. It then prefills the loading port from the
        /// user's company settings, blanks the text fields and writes 0 into every numeric box.
        /// Finally it disables delete, add, copy and lock until the record has been saved.
        /// </summary>
        protected void getaddnull()
        {
            getEnabledTrue();
            btSubmit.Text = "锁定";
            Session["GID"] = getBSNO();
            hdGid.Value = Session["GID"].ToString().Trim();
            T_ALL_DA t_all_DA = new T_ALL_DA();
            // The default loading port comes from subcomp_seae_def for the company that
            // user_company links to the current user, limited to a company that is neither deleted
            // nor disabled. The user ID has its single quotes doubled so it stays inside one SQL
            // string literal, and a null user ID becomes an empty string.
            hd_comboPODLOAD.Value = t_all_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID=(select COMPANYID from user_company where USERID='" + (strUserID ?? "").Replace("'", "''") + "') and ISDELETED=0 and ISDISABLE=0)");
            hd_comboPORTDISCHARGE.Value = "";
            hd_comboDESTINATION.Value = "";
            hd_comboVIA.Value = "";
            hd_comboPIRICEVIAPORT.Value = "";
            tbPOC.Text = "";
            hd_comboLANE.Value = "";
            tbCARRIERLANE.Text = "";
            hd_comboCARRIER.Value = "";
            hd_comboFORWARDER.Value = "";
            hd_comboETD.Value = "";
            tbTT.Text = "";
            tbVALIDDATE.Text = "";
            tbEFFECTIVEDATE.Text = "";
            hd_comboSVC.Value = "";
            tbSC.Text = "";
            tbNAMEAC.Text = "";
            hd_comboSICUT.Value = "";
            hd_comboCUSCLSG.Value = "";
            hd_comboCYCLSG.Value = "";
            tbOWS.Text = "";
            tbCOMMODITY.Text = "";

            // Numeric boxes start at 0 rather than empty; getAdd reads an empty box as 0 anyway,
            // so both save the same value.
            tb20GP0.Text = "0";
            tb20RS0.Text = "0";
            tb40GP0.Text = "0";
            tb40HQ0.Text = "0";
            tb45HQ0.Text = "0";
            tb20GP1.Text = "0";
            tb20RS1.Text = "0";
            tb40GP1.Text = "0";
            tb40HQ1.Text = "0";
            tb45HQ1.Text = "0";
            tb40RH0.Text = "0";
            tb40RH1.Text = "0";

            tbPROFIT20GP.Text = "0";
            tbPROFIT20RS.Text = "0";
            tbPROFIT40GP.Text = "0";
            tbPROFIT40HQ.Text = "0";
            tbPROFIT40RH.Text = "0";
            tbPROFIT45HQ.Text = "0";

            tbOF20GP.Text = "0";
            tbBAF20GP.Text = "0";
            tbCAF20GP.Text = "0";
            tbPSS20GP.Text = "0";
            tbGRI20GP.Text = "0";
            tbINLAND20GP.Text = "0";
            tbISPS20GP.Text = "0";
            tbSZ20GP.Text = "0";
            tbAG20GP.Text = "0";
            tbOF20RS.Text = "0";
            tbBAF20RS.Text = "0";
            tbCAF20RS.Text = "0";
            tbPSS20RS.Text = "0";
            tbGRI20RS.Text = "0";
            tbINLAND20RS.Text = "0";
            tbISPS20RS.Text = "0";
            tbSZ20RS.Text = "0";
            tbAG20RS.Text = "0";

            tbOF40GP.Text = "0";
            tbBAF40GP.Text = "0";
            tbCAF40GP.Text = "0";
            tbPSS40GP.Text = "0";
            tbGRI40GP.Text = "0";
            tbINLAND40GP.Text = "0";
            tbISPS40GP.Text = "0";
            tbSZ40GP.Text = "0";
            tbAG40GP.Text = "0";
            tbOF40HQ.Text = "0";
            tbBAF40HQ.Text = "0";
            tbCAF40HQ.Text = "0";
            tbPSS40HQ.Text = "0";
            tbGRI40HQ.Text = "0";
            tbINLAND40HQ.Text = "0";
            tbISPS40HQ.Text = "0";
            tbSZ40HQ.Text = "0";
            tbAG40HQ.Text = "0";
            tbOF40RH.Text = "0";
            tbBAF40RH.Text = "0";
            tbCAF40RH.Text = "0";
            tbPSS40RH.Text = "0";
            tbGRI40RH.Text = "0";
            tbINLAND40RH.Text = "0";
            tbISPS40RH.Text = "0";
            tbSZ40RH.Text = "0";
            tbAG40RH.Text = "0";

            tbOF45HQ.Text = "0";
            tbBAF45HQ.Text = "0";
            tbCAF45HQ.Text = "0";
            tbPSS45HQ.Text = "0";
            tbGRI45HQ.Text = "0";
            tbINLAND45HQ.Text = "0";
            tbISPS45HQ.Text = "0";
            tbSZ45HQ.Text = "0";
            tbAG45HQ.Text = "0";

            tbREMARK.Text = "";

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btSubmit.Enabled = false;
        }
        /// <summary>
        /// Copies every control into the entity and inserts it under Session GID, stamping INPUTBY
        /// with the current user. Columns with no control on this form are forced to fixed values:
        /// the 2 and 3 container rows to 0, the text fields from CARRIERCN to REMARK2 to empty
        /// strings, and TYPE to FCL. Returns true only when InserInfo reports a count above 0.
        /// </summary>
        protected bool getAdd()
        {

            // The insert uses Session GID, which Page_Load has already replaced with the posted
            // hdGid when that was non-empty, so the two normally agree.
            CrmPriceCarrierEntity.GID = Session["GID"].ToString().Trim();
            CrmPriceCarrierEntity.PODLOAD = hd_comboPODLOAD.Value.Trim();
            CrmPriceCarrierEntity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
            CrmPriceCarrierEntity.DESTINATION = hd_comboDESTINATION.Value.Trim();
            CrmPriceCarrierEntity.VIA = hd_comboVIA.Value.Trim();
            CrmPriceCarrierEntity.PIRICEVIAPORT = hd_comboPIRICEVIAPORT.Value.Trim();
            CrmPriceCarrierEntity.POC = tbPOC.Text.Trim();
            CrmPriceCarrierEntity.LANE = hd_comboLANE.Value.Trim();
            CrmPriceCarrierEntity.CARRIERLANE = tbCARRIERLANE.Text.Trim();
            CrmPriceCarrierEntity.CARRIER = hd_comboCARRIER.Value.Trim();
            CrmPriceCarrierEntity.FORWARDER = hd_comboFORWARDER.Value.Trim();
            CrmPriceCarrierEntity.ETD = hd_comboETD.Value.Trim();
            CrmPriceCarrierEntity.TT = tbTT.Text.Trim();
            CrmPriceCarrierEntity.SVC = hd_comboSVC.Value.Trim();
            CrmPriceCarrierEntity.SC = tbSC.Text.Trim();
            CrmPriceCarrierEntity.NAMEAC = tbNAMEAC.Text.Trim();
            CrmPriceCarrierEntity.SICUT = hd_comboSICUT.Value.Trim();
            CrmPriceCarrierEntity.CUSCLSG = hd_comboCUSCLSG.Value.Trim();
            CrmPriceCarrierEntity.CYCLSG = hd_comboCYCLSG.Value.Trim();
            CrmPriceCarrierEntity.OWS = tbOWS.Text.Trim();
            CrmPriceCarrierEntity.INPUTBY = strUserID;
            CrmPriceCarrierEntity.COMMODITY = tbCOMMODITY.Text.Trim();

            // An empty date box leaves the entity's date as it was instead of parsing. Any other
            // text goes through DateTime.Parse, which throws FormatException on unreadable input;
            // that exception leaves getEnter before hdEnter is cleared.
            if (tbVALIDDATE.Text.Trim() != "")
            {
                CrmPriceCarrierEntity.VALIDDATE = DateTime.Parse(tbVALIDDATE.Text.Trim());
            }
            if (tbEFFECTIVEDATE.Text.Trim() != "")
            {
                CrmPriceCarrierEntity.EFFECTIVEDATE = DateTime.Parse(tbEFFECTIVEDATE.Text.Trim());
            }

            // Each numeric box maps empty text to 0 and parses anything else with Decimal.Parse
            // under the current culture. For example, 12.5 gives 12.5, an empty box gives 0, and
            // text such as abc throws FormatException, which nothing here catches.
            CrmPriceCarrierEntity.D_20GP0 = tb20GP0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb20GP0.Text.Trim());
            CrmPriceCarrierEntity.D_20RS0 = tb20RS0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb20RS0.Text.Trim());
            CrmPriceCarrierEntity.D_40GP0 = tb40GP0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40GP0.Text.Trim());
            CrmPriceCarrierEntity.D_40HQ0 = tb40HQ0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40HQ0.Text.Trim());
            CrmPriceCarrierEntity.D_40RH0 = tb40RH0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40RH0.Text.Trim());
            CrmPriceCarrierEntity.D_45HQ0 = tb45HQ0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb45HQ0.Text.Trim());

            CrmPriceCarrierEntity.D_20GP1 = tb20GP1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb20GP1.Text.Trim());
            CrmPriceCarrierEntity.D_20RS1 = tb20RS1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb20RS1.Text.Trim());
            CrmPriceCarrierEntity.D_40GP1 = tb40GP1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40GP1.Text.Trim());
            CrmPriceCarrierEntity.D_40HQ1 = tb40HQ1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40HQ1.Text.Trim());
            CrmPriceCarrierEntity.D_40RH1 = tb40RH1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40RH1.Text.Trim());
            CrmPriceCarrierEntity.D_45HQ1 = tb45HQ1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb45HQ1.Text.Trim());

            // The 2 and 3 container rows have no boxes on this form and are always saved as 0.
            CrmPriceCarrierEntity.D_20GP2 = 0;
            CrmPriceCarrierEntity.D_20RS2 = 0;
            CrmPriceCarrierEntity.D_40GP2 = 0;
            CrmPriceCarrierEntity.D_40HQ2 = 0;
            CrmPriceCarrierEntity.D_40RH2 = 0;
            CrmPriceCarrierEntity.D_45HQ2 = 0;

            CrmPriceCarrierEntity.D_20GP3 = 0;
            CrmPriceCarrierEntity.D_20RS3 = 0;
            CrmPriceCarrierEntity.D_40GP3 = 0;
            CrmPriceCarrierEntity.D_40HQ3 = 0;
            CrmPriceCarrierEntity.D_40RH3 = 0;
            CrmPriceCarrierEntity.D_45HQ3 = 0;

            CrmPriceCarrierEntity.PROFIT20GP1 = tbPROFIT20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT20GP.Text.Trim());
            CrmPriceCarrierEntity.PROFIT20RS1 = tbPROFIT20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT20RS.Text.Trim());
            CrmPriceCarrierEntity.PROFIT40GP1 = tbPROFIT40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT40GP.Text.Trim());
            CrmPriceCarrierEntity.PROFIT40HQ1 = tbPROFIT40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT40HQ.Text.Trim());
            CrmPriceCarrierEntity.PROFIT40RH1 = tbPROFIT40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT40RH.Text.Trim());
            CrmPriceCarrierEntity.PROFIT45HQ1 = tbPROFIT45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT45HQ.Text.Trim());

            CrmPriceCarrierEntity.OF20GP = tbOF20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF20GP.Text.Trim());
            CrmPriceCarrierEntity.BAF20GP = tbBAF20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF20GP.Text.Trim());
            CrmPriceCarrierEntity.CAF20GP = tbCAF20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF20GP.Text.Trim());
            CrmPriceCarrierEntity.PSS20GP = tbPSS20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS20GP.Text.Trim());
            CrmPriceCarrierEntity.GRI20GP = tbGRI20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI20GP.Text.Trim());
            CrmPriceCarrierEntity.INLAND20GP = tbINLAND20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND20GP.Text.Trim());
            CrmPriceCarrierEntity.ISPS20GP = tbISPS20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS20GP.Text.Trim());
            CrmPriceCarrierEntity.SZ20GP = tbSZ20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ20GP.Text.Trim());
            CrmPriceCarrierEntity.AG20GP = tbAG20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG20GP.Text.Trim());

            CrmPriceCarrierEntity.OF20RS = tbOF20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF20RS.Text.Trim());
            CrmPriceCarrierEntity.BAF20RS = tbBAF20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF20RS.Text.Trim());
            CrmPriceCarrierEntity.CAF20RS = tbCAF20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF20RS.Text.Trim());
            CrmPriceCarrierEntity.PSS20RS = tbPSS20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS20RS.Text.Trim());
            CrmPriceCarrierEntity.GRI20RS = tbGRI20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI20RS.Text.Trim());
            CrmPriceCarrierEntity.INLAND20RS = tbINLAND20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND20RS.Text.Trim());
            CrmPriceCarrierEntity.ISPS20RS = tbISPS20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS20RS.Text.Trim());
            CrmPriceCarrierEntity.SZ20RS = tbSZ20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ20RS.Text.Trim());
            CrmPriceCarrierEntity.AG20RS = tbAG20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG20RS.Text.Trim());

            CrmPriceCarrierEntity.OF40GP = tbOF40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF40GP.Text.Trim());
            CrmPriceCarrierEntity.BAF40GP = tbBAF40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF40GP.Text.Trim());
            CrmPriceCarrierEntity.CAF40GP = tbCAF40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF40GP.Text.Trim());
            CrmPriceCarrierEntity.PSS40GP = tbPSS40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS40GP.Text.Trim());
            CrmPriceCarrierEntity.GRI40GP = tbGRI40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI40GP.Text.Trim());
            CrmPriceCarrierEntity.INLAND40GP = tbINLAND40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND40GP.Text.Trim());
            CrmPriceCarrierEntity.ISPS40GP = tbISPS40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS40GP.Text.Trim());
            CrmPriceCarrierEntity.SZ40GP = tbSZ40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ40GP.Text.Trim());
            CrmPriceCarrierEntity.AG40GP = tbAG40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG40GP.Text.Trim());

            CrmPriceCarrierEntity.OF40HQ = tbOF40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF40HQ.Text.Trim());
            CrmPriceCarrierEntity.BAF40HQ = tbBAF40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF40HQ.Text.Trim());
            CrmPriceCarrierEntity.CAF40HQ = tbCAF40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF40HQ.Text.Trim());
            CrmPriceCarrierEntity.PSS40HQ = tbPSS40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS40HQ.Text.Trim());
            CrmPriceCarrierEntity.GRI40HQ = tbGRI40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI40HQ.Text.Trim());
            CrmPriceCarrierEntity.INLAND40HQ = tbINLAND40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND40HQ.Text.Trim());
            CrmPriceCarrierEntity.ISPS40HQ = tbISPS40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS40HQ.Text.Trim());
            CrmPriceCarrierEntity.SZ40HQ = tbSZ40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ40HQ.Text.Trim());
            CrmPriceCarrierEntity.AG40HQ = tbAG40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG40HQ.Text.Trim());

            CrmPriceCarrierEntity.OF40RH = tbOF40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF40RH.Text.Trim());
            CrmPriceCarrierEntity.BAF40RH = tbBAF40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF40RH.Text.Trim());
            CrmPriceCarrierEntity.CAF40RH = tbCAF40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF40RH.Text.Trim());
            CrmPriceCarrierEntity.PSS40RH = tbPSS40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS40RH.Text.Trim());
            CrmPriceCarrierEntity.GRI40RH = tbGRI40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI40RH.Text.Trim());
            CrmPriceCarrierEntity.INLAND40RH = tbINLAND40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND40RH.Text.Trim());
            CrmPriceCarrierEntity.ISPS40RH = tbISPS40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS40RH.Text.Trim());
            CrmPriceCarrierEntity.SZ40RH = tbSZ40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ40RH.Text.Trim());
            CrmPriceCarrierEntity.AG40RH = tbAG40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG40RH.Text.Trim());

            CrmPriceCarrierEntity.OF45HQ = tbOF45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF45HQ.Text.Trim());
            CrmPriceCarrierEntity.BAF45HQ = tbBAF45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF45HQ.Text.Trim());
            CrmPriceCarrierEntity.CAF45HQ = tbCAF45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF45HQ.Text.Trim());
            CrmPriceCarrierEntity.PSS45HQ = tbPSS45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS45HQ.Text.Trim());
            CrmPriceCarrierEntity.GRI45HQ = tbGRI45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI45HQ.Text.Trim());
            CrmPriceCarrierEntity.INLAND45HQ = tbINLAND45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND45HQ.Text.Trim());
            CrmPriceCarrierEntity.ISPS45HQ = tbISPS45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS45HQ.Text.Trim());
            CrmPriceCarrierEntity.SZ45HQ = tbSZ45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ45HQ.Text.Trim());
            CrmPriceCarrierEntity.AG45HQ = tbAG45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG45HQ.Text.Trim());

            CrmPriceCarrierEntity.REMARK = tbREMARK.Text.Trim();

            // Columns outside this form are written as empty strings on every save, and TYPE is
            // always FCL.
            CrmPriceCarrierEntity.CARRIERCN = "";
            CrmPriceCarrierEntity.BOOKINGFEE = "";
            CrmPriceCarrierEntity.CTNFEE = "";
            CrmPriceCarrierEntity.THCFEE = "";
            CrmPriceCarrierEntity.FILEFEE = "";
            CrmPriceCarrierEntity.LCLCOST = "";
            CrmPriceCarrierEntity.LCLPRICE = "";
            CrmPriceCarrierEntity.CISF = "";
            CrmPriceCarrierEntity.REMARK2 = "";

            CrmPriceCarrierEntity.TYPE = "FCL";

            // The data layer's result is read as a count: any positive number is success. Zero or
            // a negative number is failure, which makes getEnter show the error alert.
            int intResult = CrmPriceCarrierDA.InserInfo(CrmPriceCarrierEntity);
            if (intResult > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Same mapping as getAdd but for an update. The key comes from hdGid, the current user
        /// goes to MODIFIEDUSER instead of INPUTBY, and UpdateInfo is called. Because the entity is
        /// rebuilt from the controls, the fixed 0, empty-string and FCL values are written again on
        /// every edit.
        /// </summary>
        protected bool getEdit()
        {

            // The key is read from the posted hidden field rather than Session. Page_Load has
            // already copied the same non-empty value into Session, so the two differ only when
            // hdGid was posted empty.
            CrmPriceCarrierEntity.GID = hdGid.Value.Trim();
            CrmPriceCarrierEntity.PODLOAD = hd_comboPODLOAD.Value.Trim();
            CrmPriceCarrierEntity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
            CrmPriceCarrierEntity.DESTINATION = hd_comboDESTINATION.Value.Trim();
            CrmPriceCarrierEntity.VIA = hd_comboVIA.Value.Trim();
            CrmPriceCarrierEntity.PIRICEVIAPORT = hd_comboPIRICEVIAPORT.Value.Trim();

            CrmPriceCarrierEntity.POC = tbPOC.Text.Trim();
            CrmPriceCarrierEntity.LANE = hd_comboLANE.Value.Trim();
            CrmPriceCarrierEntity.CARRIERLANE = tbCARRIERLANE.Text.Trim();
            CrmPriceCarrierEntity.CARRIER = hd_comboCARRIER.Value.Trim();
            CrmPriceCarrierEntity.FORWARDER = hd_comboFORWARDER.Value.Trim();
            CrmPriceCarrierEntity.ETD = hd_comboETD.Value.Trim();
            CrmPriceCarrierEntity.TT = tbTT.Text.Trim();
            CrmPriceCarrierEntity.SVC = hd_comboSVC.Value.Trim();
            CrmPriceCarrierEntity.SC = tbSC.Text.Trim();
            CrmPriceCarrierEntity.NAMEAC = tbNAMEAC.Text.Trim();
            CrmPriceCarrierEntity.SICUT = hd_comboSICUT.Value.Trim();
            CrmPriceCarrierEntity.CUSCLSG = hd_comboCUSCLSG.Value.Trim();
            CrmPriceCarrierEntity.CYCLSG = hd_comboCYCLSG.Value.Trim();
            CrmPriceCarrierEntity.OWS = tbOWS.Text.Trim();
            // MODIFIEDUSER takes the current user; INPUTBY is left unset on this path.
            CrmPriceCarrierEntity.MODIFIEDUSER = strUserID;
            CrmPriceCarrierEntity.COMMODITY = tbCOMMODITY.Text.Trim();

            // Same rule as getAdd: a blank date box leaves the entity's date as constructed rather
            // than parsing it.
            if (tbVALIDDATE.Text.Trim() != "")
            {
                CrmPriceCarrierEntity.VALIDDATE = DateTime.Parse(tbVALIDDATE.Text.Trim());
            }
            if (tbEFFECTIVEDATE.Text.Trim() != "")
            {
                CrmPriceCarrierEntity.EFFECTIVEDATE = DateTime.Parse(tbEFFECTIVEDATE.Text.Trim());
            }

            // Numeric boxes follow the getAdd rule: empty text becomes 0, and anything else goes
            // through Decimal.Parse and may throw.
            CrmPriceCarrierEntity.D_20GP0 = tb20GP0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb20GP0.Text.Trim());
            CrmPriceCarrierEntity.D_20RS0 = tb20RS0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb20RS0.Text.Trim());
            CrmPriceCarrierEntity.D_40GP0 = tb40GP0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40GP0.Text.Trim());
            CrmPriceCarrierEntity.D_40HQ0 = tb40HQ0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40HQ0.Text.Trim());
            CrmPriceCarrierEntity.D_40RH0 = tb40RH0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40RH0.Text.Trim());
            CrmPriceCarrierEntity.D_45HQ0 = tb45HQ0.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb45HQ0.Text.Trim());

            CrmPriceCarrierEntity.D_20GP1 = tb20GP1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb20GP1.Text.Trim());
            CrmPriceCarrierEntity.D_20RS1 = tb20RS1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb20RS1.Text.Trim());
            CrmPriceCarrierEntity.D_40GP1 = tb40GP1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40GP1.Text.Trim());
            CrmPriceCarrierEntity.D_40HQ1 = tb40HQ1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40HQ1.Text.Trim());
            CrmPriceCarrierEntity.D_40RH1 = tb40RH1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb40RH1.Text.Trim());
            CrmPriceCarrierEntity.D_45HQ1 = tb45HQ1.Text.Trim().Equals("") ? 0 : Decimal.Parse(tb45HQ1.Text.Trim());

            CrmPriceCarrierEntity.D_20GP2 = 0;
            CrmPriceCarrierEntity.D_20RS2 = 0;
            CrmPriceCarrierEntity.D_40GP2 = 0;
            CrmPriceCarrierEntity.D_40HQ2 = 0;
            CrmPriceCarrierEntity.D_40RH2 = 0;
            CrmPriceCarrierEntity.D_45HQ2 = 0;

            CrmPriceCarrierEntity.D_20GP3 = 0;
            CrmPriceCarrierEntity.D_20RS3 = 0;
            CrmPriceCarrierEntity.D_40GP3 = 0;
            CrmPriceCarrierEntity.D_40HQ3 = 0;
            CrmPriceCarrierEntity.D_40RH3 = 0;
            CrmPriceCarrierEntity.D_45HQ3 = 0;

            CrmPriceCarrierEntity.PROFIT20GP1 = tbPROFIT20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT20GP.Text.Trim());
            CrmPriceCarrierEntity.PROFIT20RS1 = tbPROFIT20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT20RS.Text.Trim());
            CrmPriceCarrierEntity.PROFIT40GP1 = tbPROFIT40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT40GP.Text.Trim());
            CrmPriceCarrierEntity.PROFIT40HQ1 = tbPROFIT40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT40HQ.Text.Trim());
            CrmPriceCarrierEntity.PROFIT40RH1 = tbPROFIT40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT40RH.Text.Trim());
            CrmPriceCarrierEntity.PROFIT45HQ1 = tbPROFIT45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPROFIT45HQ.Text.Trim());


            CrmPriceCarrierEntity.OF20GP = tbOF20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF20GP.Text.Trim());
            CrmPriceCarrierEntity.BAF20GP = tbBAF20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF20GP.Text.Trim());
            CrmPriceCarrierEntity.CAF20GP = tbCAF20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF20GP.Text.Trim());
            CrmPriceCarrierEntity.PSS20GP = tbPSS20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS20GP.Text.Trim());
            CrmPriceCarrierEntity.GRI20GP = tbGRI20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI20GP.Text.Trim());
            CrmPriceCarrierEntity.INLAND20GP = tbINLAND20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND20GP.Text.Trim());
            CrmPriceCarrierEntity.ISPS20GP = tbISPS20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS20GP.Text.Trim());
            CrmPriceCarrierEntity.SZ20GP = tbSZ20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ20GP.Text.Trim());
            CrmPriceCarrierEntity.AG20GP = tbAG20GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG20GP.Text.Trim());

            CrmPriceCarrierEntity.OF20RS = tbOF20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF20RS.Text.Trim());
            CrmPriceCarrierEntity.BAF20RS = tbBAF20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF20RS.Text.Trim());
            CrmPriceCarrierEntity.CAF20RS = tbCAF20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF20RS.Text.Trim());
            CrmPriceCarrierEntity.PSS20RS = tbPSS20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS20RS.Text.Trim());
            CrmPriceCarrierEntity.GRI20RS = tbGRI20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI20RS.Text.Trim());
            CrmPriceCarrierEntity.INLAND20RS = tbINLAND20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND20RS.Text.Trim());
            CrmPriceCarrierEntity.ISPS20RS = tbISPS20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS20RS.Text.Trim());
            CrmPriceCarrierEntity.SZ20RS = tbSZ20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ20RS.Text.Trim());
            CrmPriceCarrierEntity.AG20RS = tbAG20RS.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG20RS.Text.Trim());

            CrmPriceCarrierEntity.OF40GP = tbOF40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF40GP.Text.Trim());
            CrmPriceCarrierEntity.BAF40GP = tbBAF40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF40GP.Text.Trim());
            CrmPriceCarrierEntity.CAF40GP = tbCAF40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF40GP.Text.Trim());
            CrmPriceCarrierEntity.PSS40GP = tbPSS40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS40GP.Text.Trim());
            CrmPriceCarrierEntity.GRI40GP = tbGRI40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI40GP.Text.Trim());
            CrmPriceCarrierEntity.INLAND40GP = tbINLAND40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND40GP.Text.Trim());
            CrmPriceCarrierEntity.ISPS40GP = tbISPS40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS40GP.Text.Trim());
            CrmPriceCarrierEntity.SZ40GP = tbSZ40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ40GP.Text.Trim());
            CrmPriceCarrierEntity.AG40GP = tbAG40GP.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG40GP.Text.Trim());

            CrmPriceCarrierEntity.OF40HQ = tbOF40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF40HQ.Text.Trim());
            CrmPriceCarrierEntity.BAF40HQ = tbBAF40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF40HQ.Text.Trim());
            CrmPriceCarrierEntity.CAF40HQ = tbCAF40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF40HQ.Text.Trim());
            CrmPriceCarrierEntity.PSS40HQ = tbPSS40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS40HQ.Text.Trim());
            CrmPriceCarrierEntity.GRI40HQ = tbGRI40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI40HQ.Text.Trim());
            CrmPriceCarrierEntity.INLAND40HQ = tbINLAND40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND40HQ.Text.Trim());
            CrmPriceCarrierEntity.ISPS40HQ = tbISPS40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS40HQ.Text.Trim());
            CrmPriceCarrierEntity.SZ40HQ = tbSZ40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ40HQ.Text.Trim());
            CrmPriceCarrierEntity.AG40HQ = tbAG40HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG40HQ.Text.Trim());

            CrmPriceCarrierEntity.OF40RH = tbOF40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF40RH.Text.Trim());
            CrmPriceCarrierEntity.BAF40RH = tbBAF40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF40RH.Text.Trim());
            CrmPriceCarrierEntity.CAF40RH = tbCAF40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF40RH.Text.Trim());
            CrmPriceCarrierEntity.PSS40RH = tbPSS40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS40RH.Text.Trim());
            CrmPriceCarrierEntity.GRI40RH = tbGRI40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI40RH.Text.Trim());
            CrmPriceCarrierEntity.INLAND40RH = tbINLAND40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND40RH.Text.Trim());
            CrmPriceCarrierEntity.ISPS40RH = tbISPS40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS40RH.Text.Trim());
            CrmPriceCarrierEntity.SZ40RH = tbSZ40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ40RH.Text.Trim());
            CrmPriceCarrierEntity.AG40RH = tbAG40RH.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG40RH.Text.Trim());

            CrmPriceCarrierEntity.OF45HQ = tbOF45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbOF45HQ.Text.Trim());
            CrmPriceCarrierEntity.BAF45HQ = tbBAF45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbBAF45HQ.Text.Trim());
            CrmPriceCarrierEntity.CAF45HQ = tbCAF45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbCAF45HQ.Text.Trim());
            CrmPriceCarrierEntity.PSS45HQ = tbPSS45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbPSS45HQ.Text.Trim());
            CrmPriceCarrierEntity.GRI45HQ = tbGRI45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbGRI45HQ.Text.Trim());
            CrmPriceCarrierEntity.INLAND45HQ = tbINLAND45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbINLAND45HQ.Text.Trim());
            CrmPriceCarrierEntity.ISPS45HQ = tbISPS45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbISPS45HQ.Text.Trim());
            CrmPriceCarrierEntity.SZ45HQ = tbSZ45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbSZ45HQ.Text.Trim());
            CrmPriceCarrierEntity.AG45HQ = tbAG45HQ.Text.Trim().Equals("") ? 0 : Decimal.Parse(tbAG45HQ.Text.Trim());

            CrmPriceCarrierEntity.REMARK = tbREMARK.Text.Trim();

            CrmPriceCarrierEntity.CARRIERCN = "";
            CrmPriceCarrierEntity.BOOKINGFEE = "";
            CrmPriceCarrierEntity.CTNFEE = "";
            CrmPriceCarrierEntity.THCFEE = "";
            CrmPriceCarrierEntity.FILEFEE = "";
            CrmPriceCarrierEntity.LCLCOST = "";
            CrmPriceCarrierEntity.LCLPRICE = "";
            CrmPriceCarrierEntity.CISF = "";
            CrmPriceCarrierEntity.REMARK2 = "";

            CrmPriceCarrierEntity.TYPE = "FCL";

            // Success follows the same positive-count rule as the insert in getAdd.
            int intResult = CrmPriceCarrierDA.UpdateInfo(CrmPriceCarrierEntity);
            if (intResult > 0)
            {
                return true;
            }
            else
            {
                return false;
            }


        }
        /// <summary>
        /// Performs the save the client requested through hdEnter. The mode is reread from Session
        /// because strHandleType is empty on a postback. add and addfull both insert, edit updates,
        /// and any other mode leaves bResult false. On success the delete and add buttons come back
        /// and reloadParent receives the GID and mode; on failure an alert is written and the
        /// browser goes back.
        /// </summary>
        protected void getEnter()
        {
            bool bResult = false;
            // Session strHandleType must exist here. It is set on the first load, by the click
            // handlers and by the fallbacks to add.
            strHandleType = Session["strHandleType"].ToString();
            hdHandle.Value = Session["strHandleType"].ToString().Trim();

            // add and addfull both end in getAdd; they differ only in how the form and GID were
            // prepared before the save.
            if (strHandleType.Equals("add"))
            {
                bResult = getAdd();
            }
            else if (strHandleType.Equals("addfull"))
            {
                bResult = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                bResult = getEdit();
            }

            //清空操作状态
            hdEnter.Value = "";

            //赋值操作状态
            if (bResult)
            {
                // On success delete, add and copy are enabled again. btSubmit keeps the state it
                // already had, so after a first insert the lock button stays disabled until the
                // page is loaded again.
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                // reloadParent is called in the browser with the GID and the mode as quoted string
                // arguments; the key1 key limits it to one registration per request.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + Session["GID"].ToString().Trim() + "','" + strHandleType.Trim() + "');</script>");
            }
            else
            {
                // The alert script is written straight into the response, and history.back then
                // returns the browser to the previous page.
                Response.Write("<script>alert('出错，请重新填写！');history.back();</script>");
            }
        }

        /// <summary>
        /// Starts a copy of what is on screen. The controls keep their current values, and only a
        /// new GID and the addfull mode are stored, so the next save inserts those values as a new
        /// record. Delete, add, copy and lock are disabled again after getEnabledTrue turned them
        /// on.
        /// </summary>
        protected void ibFullAdd_Click(object sender, System.EventArgs e)
        {
            getEnabledTrue();
            Session["strHandleType"] = "addfull";
            hdHandle.Value = Session["strHandleType"].ToString().Trim();
            Session["GID"] = getBSNO();
            hdGid.Value = Session["GID"].ToString().Trim();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btSubmit.Enabled = false;
        }

        /// <summary>
        /// Switches to a blank new record. getaddnull itself calls getEnabledTrue and disables the
        /// same buttons, so the surrounding lines only restate its end state.
        /// </summary>
        protected void ibAdd_Click(object sender, System.EventArgs e)
        {
            getEnabledTrue();
            Session["strHandleType"] = "add";
            hdHandle.Value = Session["strHandleType"].ToString().Trim();
            getaddnull();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btSubmit.Enabled = false;
        }

        /// <summary>
        /// Deletion is refused while hdLOCKFLAG is 1; the flag is taken from the page, not
        /// rechecked in the database. Otherwise the current Session GID is passed to
        /// GetCrmPriceCarrierDel with the user ID. A non-empty returned string is shown as an
        /// alert, and an empty one means success and resets the form to a blank new record.
        /// </summary>
        protected void ibDel_Click(object sender, System.EventArgs e)
        {
            if (hdLOCKFLAG.Value.Trim().Equals("1"))
            {
                Response.Write("<script>alert('业务已锁定，不允许删除！');history.back();</script>");
            }
            else
            {
                string strResult;
                // The condition text starts with or; doubling single quotes keeps the GID inside
                // one SQL string literal.
                string tiaojian = " or GID='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'";
                strResult = CrmPriceCarrierDA.GetCrmPriceCarrierDel(tiaojian, strUserID.Trim());
                if (strResult != "")
                {
                    Response.Write("<script>alert('" + strResult + "');history.back();</script>");
                }
                else
                {
                    // After a successful delete the old GID is dropped: getaddnull issues a new
                    // key and the mode becomes add.
                    getEnabledTrue();
                    Session["strHandleType"] = "add";
                    hdHandle.Value = Session["strHandleType"].ToString().Trim();
                    getaddnull();
                    ibDel.Enabled = false;
                    ibAdd.Enabled = false;
                    ibFullAdd.Enabled = false;
                    btSubmit.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Returns true only when int.Parse accepts the whole string. 42 and -7 give true; 1.5, an
        /// empty string, null and values beyond the int range give false, because every exception
        /// from int.Parse is caught. It accepts integers only, unlike the decimal parsing used when
        /// saving.
        /// </summary>
        public bool IsNumeric(string s)
        {
            bool ret = true;
            try
            {
                int result = int.Parse(s);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Toggles the record's lock flag directly in crm_price_carrier for Session GID. hdLOCKFLAG
        /// 0 takes the lock branch; any other value, including an empty one, takes the unlock
        /// branch, so a blank hdLOCKFLAG runs an unlock. On success the caption, hdLOCKFLAG and
        /// control state are switched and reloadParent is called; otherwise an alert is written.
        /// </summary>
        protected void btSubmit_Click(object sender, System.EventArgs e)
        {
            int intUpdate = 0;
            if (hdLOCKFLAG.Value.Trim().Equals("0"))
            {
                intUpdate = CrmPriceCarrierDA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='1' where GID='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'", strUserID.Trim());
                // Exactly one row must change. Zero rows, as for a GID not yet inserted, or
                // several rows both count as failure and leave the caption and hdLOCKFLAG as they
                // were.
                if (intUpdate == 1)
                {
                    btSubmit.Text = "解锁";
                    hdLOCKFLAG.Value = "1";
                    // Locking also makes the form read-only. btSubmit stays enabled unless
                    // isEnabled is 0, so the same button can unlock the record again.
                    getEnabled();
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>reloadParent('" + Session["GID"].ToString().Trim() + "','" + strHandleType.Trim() + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('锁定出错！');</script>");
                }
            }
            else
            {
                intUpdate = CrmPriceCarrierDA.UpdateInfoCNTRTOTAL("update crm_price_carrier set LOCKFLAG='0' where GID='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'", strUserID.Trim());
                if (intUpdate == 1)
                {
                    btSubmit.Text = "锁定";
                    hdLOCKFLAG.Value = "0";
                    // Unlocking reopens every field and button through getEnabledTrue, btSubmit
                    // included.
                    getEnabledTrue();
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>reloadParent('" + Session["GID"].ToString().Trim() + "','" + strHandleType.Trim() + "');</script>");

                }
                else
                {
                    // On failure only the alert is written; the caption, hdLOCKFLAG and the
                    // control state stay as they were.
                    Response.Write("<script>alert('解锁出错！');</script>");
                }
            }
        }

    }
}
