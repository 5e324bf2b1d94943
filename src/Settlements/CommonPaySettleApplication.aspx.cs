/*
 * Sets up a payment settlement application page. Page_Load requires a USERID in Session and sends
 * the request to an error page when it is missing. When the ID is present, it copies the ID into a
 * hidden field and reads SHOWNAME, COMPANYID and DEPTNAME from Session into public fields. It also
 * copies the mod query value into a hidden field and resets the refresh flag each request. The
 * many hidden fields and selects are bound controls that this handler does not otherwise touch.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA; 

namespace CalbeRo.Settlements
{
    public class CommonPaySettleApplication : System.Web.UI.Page
    {
        protected HtmlGenericControl dvCustomer;
        protected HtmlSelect sel_customer;
        protected HtmlGenericControl dvBillNO;
        protected HtmlGenericControl dvSettleTime;
        protected HtmlInputButton input1;
        protected HtmlInputButton Button1;
        protected HtmlGenericControl dvVessel;
        protected HtmlSelect sel_vessel;
        protected HtmlGenericControl dvVoyno;
        protected HtmlSelect sel_voyno;
        protected HtmlGenericControl dvFeeName;
        protected HtmlSelect sel_feename;
        protected HtmlGenericControl dvBSType;
        protected HtmlSelect sel_bstype;
        protected HtmlGenericControl dvFeeType;
        protected HtmlSelect sel_feetype;
        protected HtmlSelect sel_currency;
        protected HtmlGenericControl dvACCDATE;
        protected HtmlGenericControl Div2;
        protected HtmlSelect ddlOP;
        protected HtmlGenericControl mygrid_container_order;
        protected HtmlGenericControl mygrid_container_fee;
        protected HtmlForm form1;
        protected HtmlInputCheckBox ck_rmb;
        protected HtmlInputCheckBox ck_usd;
        protected HtmlInputHidden h_bsno;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_vessel;
        protected HtmlInputHidden h_voyno;
        protected HtmlInputHidden h_feename;
        protected HtmlInputHidden h_feecache;
        protected HtmlInputHidden h_sessionid;
        protected HtmlInputHidden h_exrmbtousd;
        protected HtmlInputHidden h_exusdtormb;
        protected HtmlInputHidden h_mod;
        protected HtmlInputHidden h_ordercache;
        protected HtmlInputHidden h_cachename;
        protected HtmlInputHidden h_postsession;
        protected HtmlInputHidden h_refreshstate;
        protected HtmlInputHidden h_totalcache;
        protected HtmlInputHidden h_bsnocache;
        protected HtmlInputHidden hd_comboOP;
        protected HtmlInputHidden hdUserID;

        private string strModuleName;

        /// <summary>
        /// These public fields stay null when their Session key is absent, because each is assigned
        /// only inside its null check.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                // Copying the user ID into a hidden input renders it into the page along with the
                // form.
                this.hdUserID.Value = strUserID;
            }
            else
            {
                // Server.Transfer ends the current response, so the return normally is not
                // reached; the remaining Session reads are skipped either way.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //取ShowName User部门信息 CompanyID
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            //取模块名
            if (Request.QueryString["mod"] != null)
            {
                // When mod is absent, h_mod keeps whatever value it already had, including one
                // posted back from the form.
                strModuleName = Request.QueryString["mod"].ToString();
                this.h_mod.Value = strModuleName;
            }

            // The flag is cleared on every load, postbacks included, so a posted-back "1" never
            // carries over. refresh=" 1 " gives "1", while refresh=2 or no refresh gives "".
            h_refreshstate.Value = "";
            if (Request.QueryString["refresh"] != null)//刷新//h_refreshstate 刷新状态
            {
                if (Request.QueryString["refresh"].ToString().Trim().Equals("1"))
                {
                    h_refreshstate.Value = "1";
                }
            }
        }
    }
}
