namespace CalbeRo.Shipping
{


    public partial class ExchangesUnitContact
    {

        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.ImageButton ibAdd;

        protected global::System.Web.UI.UpdatePanel UpdatePanel3;

        protected global::System.Web.UI.WebControls.ImageButton ibEnter;

        protected global::System.Web.UI.WebControls.ImageButton ibDel;

        protected global::System.Web.UI.WebControls.CheckBox cbISSTOP;

        protected global::System.Web.UI.WebControls.CheckBox cbISFINANCIALSTAFF;

        protected global::System.Web.UI.WebControls.CheckBox cbISOPERATOR;

        protected global::System.Web.UI.WebControls.CheckBox cbISSALEMAN;

        protected global::System.Web.UI.WebControls.CheckBox cbISOTHER;

        protected global::System.Web.UI.WebControls.TextBox tbSHOWNAME;

        protected global::System.Web.UI.WebControls.TextBox tbCODENAME;

        protected global::System.Web.UI.WebControls.TextBox tbADDR;

        protected global::System.Web.UI.WebControls.TextBox tbEMAIL;

        protected global::System.Web.UI.WebControls.TextBox tbTEL1;

        protected global::System.Web.UI.WebControls.TextBox tbTEL2;

        protected global::System.Web.UI.WebControls.TextBox tbTEL;

        protected global::System.Web.UI.WebControls.TextBox tbFAX1;

        protected global::System.Web.UI.WebControls.TextBox tbFAX2;

        protected global::System.Web.UI.WebControls.TextBox tbFAX;

        protected global::System.Web.UI.WebControls.TextBox tbMOBILE1;

        protected global::System.Web.UI.WebControls.TextBox tbMOBILE;

        protected global::System.Web.UI.WebControls.TextBox tbREMARK;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
    }
}
