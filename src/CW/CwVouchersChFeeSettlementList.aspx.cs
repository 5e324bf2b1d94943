/*
 * Code-behind for a fee settlement list page. Page_Load sends requests without a session user ID
 * to the error page, otherwise stores the ID, and does no further work on first load or postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using System.Web.Services;

using System.Web.UI.WebControls;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using CalbeRo.EntityDA;
using CalbeRo.Models;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;



namespace CalbeRo.CW
{
    ///<summary>
    ///费用结算
    ///</summary>
    public class CwVouchersChFeeSettlementList : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlSelect sel_customer;
        protected HtmlInputButton Button1;
        protected HtmlInputText txt_billno;
        protected HtmlInputText txt_vouno;
        protected CheckBox cbISVOUCHERNO;
        protected HtmlInputButton Button2;
        protected HtmlInputButton imgAdd;
        protected HtmlGenericControl mygrid_container_settlement;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_searchJson;

        /// <summary>
        /// Starts as an empty string and holds the trimmed session user ID once the session check
        /// passes.
        /// </summary>
        public string strUserID = "";
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();         
            }
            else
            {
                // The return stops Page_Load after the transfer to the error page.
                this.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            string url = Request.Url.ToString();//带参数的url地址

            if (this.IsPostBack)
            {
                return;
            }
        }


    }
}
