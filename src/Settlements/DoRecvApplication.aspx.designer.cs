using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CalbeRo.Settlements
{
    public partial class DoRecvApplication
    {
        protected HtmlForm form1;
        protected HtmlGenericControl dvBillNO;
        protected HtmlInputText txt_billNO;
        protected HtmlGenericControl dvCustomerName;
        protected HtmlInputText txt_customerName;
        protected HtmlGenericControl dvBillStatus;
        protected HtmlInputText txt_billStatus;
        protected HtmlGenericControl dvSettleType;
        protected HtmlSelect sel_settlemode;
        protected HtmlGenericControl dvChequeNo;
        protected HtmlInputText txt_chequeNo;
        protected HtmlGenericControl dvPayableTime;
        protected HtmlInputText txt_payableDate;
        protected HtmlGenericControl dvSettleUser;
        protected HtmlInputText txt_applicant;
        protected HtmlGenericControl dvSettleTime;
        protected HtmlInputText txt_applyTime;
        protected TextBox chequenumermark;
        protected HtmlGenericControl mygrid_container_payappdo;
        protected HtmlTextArea txt_remark;
        protected HtmlInputButton btn_enter;
        protected HtmlInputHidden h_billno;
        protected HtmlInputHidden h_feecache;
        protected HtmlInputHidden h_settlecurrency;
        protected HtmlInputHidden h_settleinfo;
        protected HtmlInputHidden h_enter;
        protected HtmlInputHidden h_currency;
        protected HtmlInputHidden h_amount;
        protected HtmlInputHidden h_account;
        protected HtmlInputHidden h_usdtormb;
        protected HtmlInputHidden h_rmbtousd;
        protected HtmlInputHidden h_bankinfo;
        protected HtmlInputHidden h_total;
    }
}
