/*
 * Lets a signed-in user void a cheque record with a reason. The first load stores the GID from the
 * query string in ViewState so that it survives the postback. Button1 then looks up the record,
 * reads its cheque number and calls ChFeeChequeDA.RepealInfo, while Button2 only closes the
 * window.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace CalbeRo.Shipping
{
    public partial class ChCheckInfoRepeal : System.Web.UI.Page
    {
        private CalbeRo.EntityDA.ChFeeChequeDA ChFeeChequeDA = new CalbeRo.EntityDA.ChFeeChequeDA();
        private CalbeRo.Models.ChFeeChequeEntity ChFeeChequeEntity = new CalbeRo.Models.ChFeeChequeEntity();
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        public string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without USERID in session is handed to the error page and goes no further.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (!IsPostBack)
            {
                if (Request.QueryString["GID"] != null)
                {
                    ViewState["GID"] = Request.QueryString["GID"].ToString();
                }
            }
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            Response.Write("<script>window.close();</script>");
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (ViewState["GID"] != null)
            {

                // A record with a null GID counts as not found, and the click then does nothing.
                ChFeeChequeEntity = ChFeeChequeDA.GetID(ViewState["GID"].ToString().Trim());
                
                if(ChFeeChequeEntity.GID!=null)
                {
                    CalbeRo.EntityDA.T_ALL_DA tda = new CalbeRo.EntityDA.T_ALL_DA();
                    // The cheque number is read separately by GID, with single quotes doubled. It
                    // is passed to RepealInfo together with the trimmed reason and user id.
                    string cheqno = tda.GetStrSQL("CHEQUENO", "select CHEQUENO from ch_fee_cheque where GID='"+ViewState["GID"].ToString().Trim().Replace("'", "''")+"'");

                    int i = ChFeeChequeDA.RepealInfo(ViewState["GID"].ToString().Trim(), tbDELETECAUSE.Text.Trim(), strUserID.Trim(),cheqno);

                    // Only a return value of 1 counts as success, which reloads the opener page
                    // and closes the window. Any other value shows an alert and steps back in
                    // history.
                    if (i == 1)
                    {
                        Response.Write("<script>window.opener.location.reload();window.close();</script>");
                    }
                    else
                    {
                        Response.Write("<script>alert('出错，请重新操作！');history.back();</script>");
                
                    }
                }
               
                
            }
        }
    }
}
