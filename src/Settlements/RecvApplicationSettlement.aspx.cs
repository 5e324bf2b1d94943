/*
 * Page for receivable settlement applications. On every load it copies the mod query value into a
 * hidden field. When the posted h_enter field is non-blank, it merges the application IDs from
 * h_merge. That merge builds a one-column table of IDs and stores it in Session under a fresh GUID
 * key. It then writes the key into a hidden field and emits a startup script that calls
 * redirectSettle with the key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;


namespace CalbeRo.Settlements
{
    public class RecvApplicationSettlement : System.Web.UI.Page
    {
        protected HtmlSelect sel_customer;
        protected HtmlInputText txt_billno;
        protected HtmlInputButton Button1;
        protected HtmlInputButton Button2;
        protected HtmlGenericControl mygrid_container_recvsettlement;
        protected HtmlForm form1;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_mod;
        protected HtmlInputHidden h_enter;
        protected HtmlInputHidden h_merge;
        protected HtmlInputHidden h_mergecachename;
        protected HtmlInputHidden hdSearch;

        private string strModuleName;

        protected void Page_Load(object sender, EventArgs e)
        {
            //取模块名
            if (Request.QueryString["mod"] != null)
            {
                strModuleName = Request.QueryString["mod"].ToString();
                this.h_mod.Value = strModuleName;
            }


            // h_enter holds the posted form value, so this branch runs only when the client has
            // filled it.
            if (h_enter.Value.Trim() != "")//输入账单号，直接跳转到结算界面
            {
                MergePayApplication();
            }
        }
        /// <summary>
        /// 合并申请,跳转到结算
        /// </summary>
        private void MergePayApplication()
        {
            string strId = "";
            // When h_merge is blank, nothing is stored and no script is emitted.
            if (h_merge.Value.Trim() != "")
            {
                strId = h_merge.Value.Trim();//申请id

                // Split keeps empty pieces and spaces, so "12,,15" gives three rows, including an
                // empty ID, and "12, 15" keeps " 15".
                string[] strs = strId.Split(',');//多个申请用逗号分隔

                DataTable dtReturn = new DataTable();
                dtReturn.Columns.Add("PAYAPPID");
                for (int i = 0; i < strs.Length; i++)
                {
                    DataRow drNew = dtReturn.NewRow();
                    drNew["PAYAPPID"] = strs[i];//申请id
                    dtReturn.Rows.Add(drNew);
                }
                //将申请表放入Session中
                string cacheSession = System.Guid.NewGuid().ToString();
                Session[cacheSession] = dtReturn;
                h_mergecachename.Value = cacheSession;

                // Registered under key1, the script runs when the page loads in the browser and
                // passes 2 plus the Session key to redirectSettle.
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>redirectSettle(2,'" + cacheSession + "')</script>");
            }
        }
    }
}
