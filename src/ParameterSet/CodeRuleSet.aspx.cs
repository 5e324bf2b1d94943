/*
 * Maintains numbering rules in code_rule through three cascading drop-downs filled from
 * code_rule_no: rule type (RULENAME as text, RULETYPE as value), RULEBLNO values in ddlRULENAME,
 * and date types in ddlRULEDATE. Each list is filtered by the selections above it, so the lists
 * must be refilled from the top down. getSHOW then fills the form with defaults or with the saved
 * code_rule row. btnEnter_Click sends the form to the data-access insert or update method and
 * shows any returned text as an error.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Data.SqlClient;

namespace CalbeRo.ParameterSet
{
    public partial class CodeRuleSet : System.Web.UI.Page
    {
        public string strUserID;
        public string sSQL = string.Empty;

        private CalbeRo.Models.TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new CalbeRo.Models.TopSeaeBillmanageEntity();
        private CalbeRo.EntityDA.TopSeaeBillmanageDA TopSeaeBillmanageDA = new CalbeRo.EntityDA.TopSeaeBillmanageDA();
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                // Kept for btnEnter_Click, which passes it to the insert and update calls.
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // First load only; afterwards the lists keep their items across postbacks and are
            // refilled only by the change handlers.
            if (!IsPostBack)
            {
                ddlRULETYPE.Items.Clear();

                // Grouping on both columns yields one item per RULETYPE/RULENAME pair; the item
                // text is the name and the value the numeric type.
                DataSet ds = T_ALL_DA.GetAllSQL("select RULETYPE,RULENAME from code_rule_no group by RULETYPE,RULENAME order by RULETYPE");

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    ddlRULETYPE.Items.Add(new ListItem(ds.Tables[0].Rows[i]["RULENAME"].ToString().Trim(), ds.Tables[0].Rows[i]["RULETYPE"].ToString().Trim()));
                }

                // Order matters: each call reads the selection left by the call before it.
                getRULENAME();
                getRULEDATE();
                getSHOW();
            }
        }

        private string getSqlText(string str)
        {
            return str.Replace("'", "''");
        }

        //获取编号分类
        protected void getRULENAME()
        {
            // Lists the RULEBLNO values for the selected type, matched through its display text
            // against RULENAME.
            ddlRULENAME.Items.Clear();
            DataSet ds = T_ALL_DA.GetAllSQL("select RULEBLNO from code_rule_no where RULENAME='"+getSqlText(ddlRULETYPE.SelectedItem.Text.Trim())+"' group by RULEBLNO order by RULEBLNO");

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                ddlRULENAME.Items.Add(ds.Tables[0].Rows[i]["RULEBLNO"].ToString().Trim());
            }
        }

        protected void getRULEDATE()
        {
            ddlRULEDATE.Items.Clear();
            // Date types are narrowed by both the type name and the chosen RULEBLNO.
            DataSet ds = T_ALL_DA.GetAllSQL("select RULEDATETYPE from code_rule_no where RULENAME='" + getSqlText(ddlRULETYPE.SelectedItem.Text.Trim()) + "' and RULEBLNO='" + getSqlText(ddlRULENAME.SelectedValue.Trim()) + "' group by RULEDATETYPE order by RULEDATETYPE");

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                ddlRULEDATE.Items.Add(ds.Tables[0].Rows[i]["RULEDATETYPE"].ToString().Trim());
            }
        }

        protected void getSHOW()
        {
            // Defaults are set first, with hdGID emptied, so a rule without a saved code_rule row
            // shows these values and carries no key.
            hdGID.Value = "";
            ddlRULEYEAR.Text = "4";
            tbRULENOLENGTH.Text = "4";
            tbRULENOSTART.Text = "0001";
            // The content box starts from the RULECODE that code_rule_no holds for the current
            // type and number.
            tbRULECONTENT.Text = T_ALL_DA.GetStrSQL("RULECODE", "select RULECODE from code_rule_no where RULENAME='" + getSqlText(ddlRULETYPE.SelectedItem.Text.Trim()) + "' and RULEBLNO='" + getSqlText(ddlRULENAME.SelectedValue.Trim()) + "' group by RULECODE order by RULECODE");
            cbISSTARTUSING.Checked = false;
            cbISALLOWEDITS.Checked = false;
            cbISCLEAREDINEARLY.Checked = false;
            cbISCOMPANY.Checked = false;
            cbISDEPT.Checked = false;

            // code_rule stores the chosen RULEBLNO in its RULENAME column and the numeric type in
            // RULETYPE; int.Parse throws if the list value is not an integer.
            DataSet ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + getSqlText(ddlRULENAME.SelectedValue.Trim()) + "' and RULETYPE=" + int.Parse(ddlRULETYPE.SelectedValue.ToString().Trim()) + "");

            if (ds!=null)
            {
                if (ds.Tables[0].Rows.Count>0)
                {
                    hdGID.Value = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                    ddlRULENAME.SelectedValue = ds.Tables[0].Rows[0]["RULENAME"].ToString().Trim();
                    tbRULECONTENT.Text = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                    ddlRULEDATE.SelectedValue = ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim();
                    ddlRULEYEAR.Text = ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim();
                    tbRULENOLENGTH.Text = ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim();
                    tbRULENOSTART.Text = ds.Tables[0].Rows[0]["RULENOSTART"].ToString().Trim();

                    // Bit columns come back as booleans whose text is True or False, hence the
                    // string comparison.
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        cbISSTARTUSING.Checked = true;
                    }
                    if (ds.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                    {
                        cbISALLOWEDITS.Checked = true;
                    }
                    if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                    {
                        cbISCLEAREDINEARLY.Checked = true;
                    }
                    if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                    {
                        cbISCOMPANY.Checked = true;
                    }
                    if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                    {
                        cbISDEPT.Checked = true;
                    }
                }
            }

            // The start-number label and box are shown for one particular rule-type name only and
            // hidden for all others.
            if (ddlRULETYPE.SelectedItem.Text.Trim() == "凭证号")
            {
                Label2.Visible = true;
                tbRULENOSTART.Visible = true;
            }
            else
            {
                Label2.Visible = false;
                tbRULENOSTART.Visible = false;
            }
        }

        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {
            string strReturn = "";

            // Same lookup as in getSHOW; a null result leads to the insert, otherwise the update
            // targets the GID that getSHOW put in hdGID.
            DataSet ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + getSqlText(ddlRULENAME.SelectedValue.Trim()) + "' and RULETYPE=" + int.Parse(ddlRULETYPE.SelectedValue.ToString().Trim()) + "");

            if (ds == null)
            {

                strReturn = T_ALL_DA.GetCodeRuleInsert(ddlRULENAME.SelectedValue.Trim(), tbRULECONTENT.Text, ddlRULEDATE.SelectedValue.Trim(), ddlRULEYEAR.Text, tbRULENOLENGTH.Text, cbISSTARTUSING.Checked, cbISALLOWEDITS.Checked, cbISCLEAREDINEARLY.Checked, cbISCOMPANY.Checked, cbISDEPT.Checked, strUserID.Trim(), int.Parse(ddlRULETYPE.SelectedValue.ToString().Trim()), tbRULENOSTART.Text);

            }
            else
            {
                strReturn = T_ALL_DA.GetCodeRuleUpdate(hdGID.Value, ddlRULENAME.SelectedValue.Trim(), tbRULECONTENT.Text, ddlRULEDATE.SelectedValue.Trim(), ddlRULEYEAR.Text, tbRULENOLENGTH.Text, cbISSTARTUSING.Checked, cbISALLOWEDITS.Checked, cbISCLEAREDINEARLY.Checked, cbISCOMPANY.Checked, cbISDEPT.Checked, strUserID.Trim(), int.Parse(ddlRULETYPE.SelectedValue.ToString().Trim()), tbRULENOSTART.Text);

            }

            // A non-empty return is an error message, shown and followed by history.back(); an
            // empty string means success.
            if (strReturn != "")
            {
                Response.Write("<script>alert('" + strReturn + "');history.back();</script>");
            }
            else
            {
                Response.Write("<script>alert('成功提交！');</script>");
            }

        }
        protected void ddlRULENAME_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new RULEBLNO changes only the date list and the rule shown below it.
            getRULEDATE();
            getSHOW();
        }
        protected void ddlRULETYPE_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new type invalidates everything below it, so all three steps run again in cascade
            // order.
            getRULENAME();
            getRULEDATE();
            getSHOW();
        }
    }
}
