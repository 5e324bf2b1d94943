/*
 * Lets a signed-in user pick a bill-of-lading template and store four settings for it. Page_Load
 * sends requests without USERID in session to an error page. On first load it fills ListBox1 with
 * templates and ListBox2 with the fields of op_seae. Choosing a template loads its saved settings
 * into the four text boxes, and the enter button writes the boxes back through T_ALL_DA, inserting
 * or updating depending on whether a settings row exists. strUserID is set in Page_Load and passed
 * as the user on that write.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public class TSysTemplateSet : System.Web.UI.Page
    {
        public string strUserID;

        protected System.Web.UI.HtmlControls.HtmlForm formTSysTemplateSet;
        protected System.Web.UI.WebControls.ImageButton ibEnter;
        protected System.Web.UI.WebControls.ListBox ListBox1;
        protected System.Web.UI.WebControls.ListBox ListBox2;
        protected System.Web.UI.WebControls.TextBox TextBox3;
        protected System.Web.UI.WebControls.TextBox TextBox4;
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.TextBox TextBox2;

        public string sSQL = string.Empty;

        TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();

        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();

        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                // Server.Transfer hands the request to the error page; the return keeps the
                // list-filling code from running when there is no user.
                return;
            }

            // The lists are filled only on the first request; on postbacks their items come back
            // from view state, and refilling would add every item again.
            if (IsPostBack == false)
            {
                //得到模板
                DataSet dsTempSet = new DataSet();
                dsTempSet = T_ALL_DA.GetTCodeTemplate();
                foreach (DataTable dt in dsTempSet.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ListBox1.Items.Add(new ListItem(dr["TEMPLATE"].ToString().Trim(), dr["TEMPLATEID"].ToString().Trim()));
                    }
                }

                //得到字段
                dsTempSet = T_ALL_DA.GetTableField("op_seae");
                foreach (DataTable dt in dsTempSet.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string sValue = dr["Explain"].ToString().Trim();
                        // Only the first space-separated word of the description is shown after
                        // the field name: Field NAME with Explain "Ship name text" becomes "NAME |
                        // Ship", while the item value stays the bare field name.
                        int i = sValue.IndexOf(" ");
                        if (i != -1)
                        {
                            sValue = sValue.Substring(0, i);
                        }
                        sValue = dr["Field"].ToString().Trim() + " | " + sValue;
                        ListBox2.Items.Add(new ListItem(sValue, dr["Field"].ToString().Trim()));
                    }
                }
            }
        }
        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {
            //判断用户是否选择
            if (ListBox1.SelectedValue.ToString().Trim().Equals(""))
            {
                Response.Write("<script>alert('请先选择要设置的提单模板！');</script>");
                return;
            }
            // A null set is taken to mean the template has no settings row yet, so one is
            // inserted; any non-null set leads to an update.
            DataSet dsTempSet = T_ALL_DA.GetTSysTemplateSet(ListBox1.SelectedValue.ToString().Trim());
            string str = "";
            if (dsTempSet == null)
            {
                // Arguments go as marks, description, weight digits, volume digits, that is
                // TextBox3, TextBox4, TextBox1, TextBox2, matching the columns
                // ListBox1_SelectedIndexChanged reads them from.
                str = T_ALL_DA.GetTSysTemplateSetInsert(ListBox1.SelectedValue.ToString().Trim(), TextBox3.Text.Trim(), TextBox4.Text.Trim(), TextBox1.Text.Trim(), TextBox2.Text.Trim(), strUserID.Trim());
            }
            else
            {
                str = T_ALL_DA.GetTSysTemplateSetUpdate(ListBox1.SelectedValue.ToString().Trim(), TextBox3.Text.Trim(), TextBox4.Text.Trim(), TextBox1.Text.Trim(), TextBox2.Text.Trim(), strUserID.Trim());
            }

            // An empty string from the write is treated as success; any other text is reported as
            // an error and the browser goes back one page.
            if (str != "")
            {
                Response.Write("<script>alert('出错，请重新操作！');history.back();</script>");
            }
            else
            {
                Response.Write("<script>alert('成功提交！');</script>");
            }
        }
        protected void ListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataSet dsTempSet = T_ALL_DA.GetTSysTemplateSet(ListBox1.SelectedValue.ToString().Trim());
            if (dsTempSet != null)
            {
                // Only the first row of the first table is read into the four boxes.
                TextBox1.Text = dsTempSet.Tables[0].Rows[0]["KGS_DIGITAL"].ToString().Trim();
                TextBox2.Text = dsTempSet.Tables[0].Rows[0]["CBM_DIGITAL"].ToString().Trim();
                TextBox3.Text = dsTempSet.Tables[0].Rows[0]["MARKS_SET"].ToString().Trim();
                TextBox4.Text = dsTempSet.Tables[0].Rows[0]["DESCRIPTION_SETS"].ToString().Trim();
            }
        }
    }
}
