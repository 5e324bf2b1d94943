/*
 * Fills an order list page's hidden inputs from the session and the query string so that the
 * rendered page carries them. When USERID is in the session, it is copied to h_uid. It is also
 * used to fetch the visible and operate ranges for modOrderManagement, plus the operate range for
 * modUnblockBSSTATUS. The oplb and searchcachename query values are echoed into h_oplb and
 * h_searchcache. Without a session user no redirect happens, and the range fields stay unset.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public class OrderList : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox txt_no;
        protected TextBox txt_beginetd;
        protected TextBox txt_endetd;
        protected HtmlSelect sel_op;
        protected HtmlSelect sel_customer;
        protected HtmlSelect sel_vessel;
        protected HtmlSelect sel_voyno;
        protected HtmlSelect sel_bstype;
        protected HtmlGenericControl divadd;
        protected HtmlGenericControl divcopyadd;
        protected HtmlGenericControl divdel;
        protected HtmlGenericControl divfresh;
        protected HtmlGenericControl mygrid_container_seae;
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        protected HtmlGenericControl dvSaveState;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_vessel;
        protected HtmlInputHidden h_voyno;
        protected HtmlInputHidden h_operator;
        protected HtmlInputHidden h_uid;
        protected HtmlInputHidden h_searchcache;
        protected HtmlInputHidden h_op;
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;
        protected HtmlInputHidden hdRange;
        protected HtmlInputHidden h_oplb;
        protected HtmlInputHidden h_openlock;

        public string strUserID;//用户ID
        private string stroplb = "";
        private string strSearchCacheName;//搜索结果缓存区

        protected void Page_Load(object sender, EventArgs e)
        {
            // Every step here also runs on postbacks, so the hidden inputs are refreshed from the
            // session and the query string on each request.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
                this.h_uid.Value = strUserID;
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
                this.h_oplb.Value = stroplb;
            }
            // strUserID is non-null only when the session held USERID, so requests without one
            // skip all three range lookups.
            if (strUserID != null)
            {
                RangeDA rangeda = new RangeDA();
                //可见范围
                this.hdRangeV.Value = rangeda.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
                //操作范围
                this.hdRangeO.Value = rangeda.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");
                //订舱号解锁
                this.h_openlock.Value = rangeda.GetOPERATERANGE(strUserID.Trim(), "modUnblockBSSTATUS");
            }

            // Set only when the page was opened with a searchcachename query value; otherwise
            // h_searchcache keeps its posted-back or markup value.
            if (Request.QueryString["searchcachename"] != null)
            {
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
                this.h_searchcache.Value = strSearchCacheName;
            }

        }

    }
}
