/*
 * Lets a signed-in user set default values. On the first load it reads a flag from the first child
 * of the first /vote/password node in vote.xml to tick a checkbox, and it clears the hidden fields
 * that the client-side combos fill. On submit it writes the flag back, then inserts or updates the
 * subcomp_seae_def row for the company whose codename was posted. Page_Load must run the session
 * check first, because btnEnter_Click passes strUserID to the data layer.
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
using System.Xml;

using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public partial class PreferencesSet : System.Web.UI.Page
    {
        /// <summary>
        /// The field has the same name as its type, so T_ALL_DA inside this class always means this
        /// instance.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Filled from the session on every request before any handler runs, so btnEnter_Click can
        /// call Trim on it.
        /// </summary>
        public string strUserID;


        protected void Page_Load(object sender, EventArgs e)
        {

            //用户设置远程激活
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // A request without a session user goes to the error page before any control is
                // read or set.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }


            if (!IsPostBack)
            {

                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, loading the file does not fetch external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(Server.MapPath("../vote.xml"));

                XmlNodeList xmlnode = xmlDoc.SelectNodes("/vote/password");

                string UserID1 = xmlnode[0].ChildNodes[0].InnerText;

                // Only the exact text "1" ticks the box; any other content, including "1" with
                // surrounding whitespace, leaves it unticked.
                if (xmlnode[0].ChildNodes[0].InnerText == "1")
                {
                    chkIsShowRemember.Checked = true;
                }
                else
                {
                    chkIsShowRemember.Checked = false;
                }


                // The hidden fields start empty so the combos have no preselection, and hd_kgs
                // starts as the gross weight option.
                hd_comboSubCompanyID.Value = "";
                hd_comboSubCompany.Value = "";
                hd_comboPORTLOADID.Value = "";
                hd_comboPORTLOAD.Value = "";
                hd_comboBLFRT.Value = "";
                hd_comboSERVICE.Value = "";

                hd_kgs.Value = "毛重";
                cbISCGOL.Checked = false;
                cbISADVANCE.Checked = false;

            }
            // Registered on every request, postbacks included, so the combos are rebuilt and
            // refill their hidden fields each time the page renders.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboSubCompany();initComboPORTLOAD();initComboBLFRT();initComboSERVICE();setValueComboKGS();</script>");


        }

        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {
            string strMessage = "";

            string strLbs = hd_kgs.Value.Trim();

            //更新vote.xml
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(Server.MapPath("../vote.xml"));
            XmlNodeList xmlnode = xmlDoc.SelectNodes("/vote/password");

            string UserID1 = xmlnode[0].ChildNodes[0].InnerText;

            if (chkIsShowRemember.Checked == true)
            {
                // Stored as "1" or "0", the same values Page_Load compares against.
                xmlnode[0].ChildNodes[0].InnerText = "1";
            }
            else
            {
                xmlnode[0].ChildNodes[0].InnerText = "0";
            }

            // Saved before the database step, so the flag change stays even when the defaults
            // update later fails.
            xmlDoc.Save(Server.MapPath("../vote.xml"));


            //取得默认值设定
            string strCodeName = hd_comboSubCompanyID.Value.Trim().Replace("'", "''");
            System.Data.DataSet tempDataSet = T_ALL_DA.GetAllSQL("select * from subcomp_seae_def where CORPID=(select Gid from Company where codename='" + strCodeName + "')");

            // The insert branch runs only when GetAllSQL returns null. Any other result is read as
            // having a first row, whose GID and CORPID select the row to update.
            if (tempDataSet == null)
            {
                //插入
                string strGid = "";
                // Unlike the lookup above, this query also requires ISDELETED=0.
                strGid = T_ALL_DA.GetStrSQL("Gid", "select Gid from Company where codename='" + strCodeName + "' and ISDELETED=0");
                strMessage = T_ALL_DA.GetSubcompSeaeDefInsert(strGid.Trim(), hd_comboPORTLOADID.Value, hd_comboPORTLOAD.Value, hd_comboBLFRT.Value, hd_comboSERVICE.Value, strUserID.Trim(), strLbs, cbISCGOL.Checked, cbISADVANCE.Checked);
            }
            else
            {
                //更新
                strMessage = T_ALL_DA.GetSubcompSeaeDefUpdate(tempDataSet.Tables[0].Rows[0]["GID"].ToString().Trim(), tempDataSet.Tables[0].Rows[0]["CORPID"].ToString().Trim(), hd_comboPORTLOADID.Value, hd_comboPORTLOAD.Value, hd_comboBLFRT.Value, hd_comboSERVICE.Value, strUserID.Trim(), strLbs, cbISCGOL.Checked, cbISADVANCE.Checked);
            }


            // An empty message means success; otherwise the message is shown and the browser goes
            // back to the form.
            if (strMessage != "")
            {
                Response.Write("<script>alert('" + strMessage + "');history.back();</script>");
            }
            else
            {
                Response.Write("<script>alert('成功提交！');</script>");
            }
        }
    }
}
