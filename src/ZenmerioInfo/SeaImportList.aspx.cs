/*
 * Prepares the sea-import list page for a signed-in user. Without a USERID in session it sends the
 * browser to the forms login page. Otherwise it copies into hidden inputs, so they reach the
 * rendered page: the user id, the user's visible and operate ranges for the list module, the
 * operate ranges for the block and unblock modules, and any search cache name from the query
 * string. Page_Load runs on every request, including postbacks, so these hidden values are
 * refilled each time.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CalbeRo.EntityDA;
using CalbeRo.Models;


namespace CalbeRo.ZenmerioInfo
{
    /// <summary>
    /// 列表
    /// </summary>
    public class SeaImportList : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_no;
        protected global::System.Web.UI.WebControls.TextBox txt_beginetd;
        protected global::System.Web.UI.WebControls.TextBox txt_endetd;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_op;
        protected global::System.Web.UI.WebControls.TextBox tbNUMBERPLATE;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton input1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.WebControls.TextBox txt_accdate;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_voyno;
        protected global::System.Web.UI.WebControls.CheckBox cbISMASTERNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button3;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divadd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divcopyadd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divaddhblno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divdel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divfresh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_zenmerio;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_operator;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_uid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_searchcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_op;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_openlock;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_openunlock;

        /// <summary>
        /// Trimmed USERID from session. It is set only when the session holds one, and every
        /// RangeDA call below depends on it.
        /// </summary>
        public string strUserID;
        private string strSearchCacheName;
        protected void Page_Load(object sender, EventArgs e)
        {
           
            // Session is the only source of identity here; a missing USERID sends the user to the
            // login page.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                h_uid.Value = strUserID;
            }
            else
            {
                // The return keeps the range lookups below, which call Trim on strUserID, from
                // running while it is still null.
                FormsAuthentication.RedirectToLoginPage();
                return;
            }

            RangeDA rangeda = new RangeDA();

            // The module key modSeaImportList ties both lookups to this list. The visible range
            // and the operate range are fetched separately and may differ.
            hdRangeV.Value = rangeda.GetVISIBLERANGE(strUserID.Trim(), "modSeaImportList");
            hdRangeO.Value = rangeda.GetOPERATERANGE(strUserID.Trim(), "modSeaImportList");

            // Block and unblock rights are looked up under their own module keys, so a user can
            // hold one without the other.
            h_openlock.Value = rangeda.GetOPERATERANGE(strUserID.Trim(), "modBlockBSSTATUS");
            h_openunlock.Value = rangeda.GetOPERATERANGE(strUserID.Trim(), "modUnblockBSSTATUS");

            // The cache name is only echoed into h_searchcache; when the parameter is absent, the
            // hidden field is left untouched.
            if (Request.QueryString["searchcachename"] != null)
            {
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
                h_searchcache.Value = strSearchCacheName;
            }
        }

    }
}
