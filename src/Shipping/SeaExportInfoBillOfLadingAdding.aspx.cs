/*
 * On first load in edit mode with an asid, this loads a bill record through TopSeaeBillmanageDA
 * and presets the form from it: the bill-type radio list and the hidden template value. On every
 * request, postbacks included, it registers a startup script that calls initComboAdd, which runs
 * in the browser once the form controls exist.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using System.Web.Security;
using CalbeRo.Models;


namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBillOfLadingAdding : System.Web.UI.Page
    {
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;

        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        MoneyConvert MoneyConvert = new MoneyConvert();
        TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] == "edit")
                {
                    
                    if (Request.QueryString["asid"] !=null)
                    {
                        TopSeaeBillmanageEntity = TopSeaeBillmanageDA.GetID(Request.QueryString["asid"]);
                        // Only the BILLTYPE values "主单" and "分单" map to radio values "0" and "1".
                        // Any other value leaves the list's default selection.
                        if (TopSeaeBillmanageEntity.BILLTYPE.Trim().Equals("主单"))
                        {
                            RadioButtonList1.SelectedValue = "0";
                        }
                        else if (TopSeaeBillmanageEntity.BILLTYPE.Trim().Equals("分单"))
                        {
                            RadioButtonList1.SelectedValue = "1";
                        }

                        // An empty TEMPLATE leaves hd_comboAdd at its markup value.
                        if(!TopSeaeBillmanageEntity.TEMPLATE.Trim().Equals(""))
                        {
                            hd_comboAdd.Value = TopSeaeBillmanageEntity.TEMPLATE;
                        }
                    }
                }
            }

            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboAdd();</script>");
        }   
    }
}
