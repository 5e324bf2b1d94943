namespace CalbeRo.Shipping
{
    public partial class FeeManagement
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gv_receive;
        protected global::System.Web.UI.WebControls.GridView gv_pay;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRMBText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRMBValue;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRecvRMBText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRecvRMBVale;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPayRMBText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPayRMBVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRMBProfitText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRMBProfitVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSRecvText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSRecvVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSPayText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSPayVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSProfitText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSProfitVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOtherCurrencyText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOtherCurrencyVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOtherCurrencyRecvText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOtherCurrencyRecvVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOtherCurrencyPayText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOtherCurrencyPayVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOtherCurrencyProfitText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOtherCurrencyProfitVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRMBTotalText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRMBTotalVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRecTotalvText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRecvTotalVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPayTotalText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPaySumVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvProfitTotalText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvProfitTotalVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvProfitRateText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvProfitRateVal;
    }
}
