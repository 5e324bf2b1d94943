/*
 * Web Forms page where a logged-in user picks grid sort columns and saves them as one
 * comma-separated string per user and company in user_setting_gridsort. On the first load it fills
 * ListBox2 with every sortable column and fills ListBox3 with the saved choices, parsed back into
 * labelled entries. Saving inserts or updates that row from the hd_listbox3 hidden field, then
 * reloads ListBox3 from the database.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.UserSettings
{
    public partial class GridSortSetting : System.Web.UI.Page
    {
        public string sSQL = string.Empty;

        #region 类实体定义
        TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        #endregion

        #region 字段
        /// <summary>
        /// Display headers, paired by index with strSortField. Both arrays must keep the same
        /// length and order, because Page_Load and LoadDataHave look up one array using the other's
        /// index.
        /// </summary>
        string[] strHeader = new string[]{
        "主提单号","业务状态", "费用状态", "委托方式", "录入人", "录入日期", "船名", "航次", "开船日期", "发货人", "委托单位", "集装箱", "订舱代理", "揽货人", "操作", "单证", "客服", "航线","装货港", "卸货港", "交货地","目的地", "会计期间", "分提单号", "委托编号", "运单号", "装运方式", "场站", "截港日期","预抵日期", "运输条款", "品名", "货物毛重", "货物尺码", "件数", "包装", "箱TEU", "船公司", "报关行", "承运车队", "发票号","业务来源","来源明细","订舱类型","订舱编号","装箱类型","仓库","截单日期","集港日期","其他箱型"};
        string[] strSortField = new string[]{
        "mblno","bsstatus", "feestatus", "ordertype", "inputby", "bsdate", "vessel", "voyno", "etd", "shipperid", "customername", "cntrtotal", "forwarder", "sale", "op", "doc", "custservice", "lane","portload", "portdischarge", "placedelivery","destination", "accdate", "hblno", "custno", "transno", "bltype", "yard", "closingdate","eta", "service", "goodsname", "kgs", "cbm", "pkgs", "kindpkgs", "teu", "carrier", "customser", "trucker", "invno","bssource","bssourcedetail","ordtype","orderno","packingtype","warehouse","closedocdate","intoportdate","otcntr"};
        #endregion

        public string strUserID;
        /// <summary>
        /// Set from the tablename query value; it is written only when a new row is inserted.
        /// </summary>
        string strtableName;
        public string strCompanyID;
        


        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {

         
            // Without a session user id the request is moved to the error page and the rest of the
            // load does not run.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();

            }
            else
            {

                Server.Transfer("~/Error/FriendError.aspx");
                return;

            }

            if (Session["COMPANYID"] != null)
            {

                strCompanyID = Session["COMPANYID"].ToString();

            }
         
            if (!string.IsNullOrEmpty(Request.QueryString["tablename"]))
            {
                strtableName = Request.QueryString["tablename"].ToString();
               
            }
            if (!Page.IsPostBack)
            {
                // Each ListBox2 item shows the header text and carries the matching field name as
                // its value.
                for (int i = 0; i < strHeader.Length; i++)
                {
                    string text = strHeader[i].ToString();
                    string value = strSortField[i].ToString();
                    ListBox2.Items.Add(new ListItem(text, value));
                }

                LoadDataHave();
          }
        }

        /// <summary>
        /// Reads the user's saved CONTENT and lists each entry in ListBox3. Each comma-separated
        /// entry must be a field name, a space, then asc or desc. For example, etd desc matches
        /// strSortField index 8 and is shown as that header plus the descending label, with the raw
        /// entry etd desc kept as the item value. An entry whose field is not in strSortField is
        /// left out.
        /// </summary>
        protected void LoadDataHave()
        {
            string strSql = "SELECT CONTENT FROM [user_setting_gridsort] WHERE USERID='" + SqlText(strUserID.Trim()) + "' AND CORPID='" + SqlText(strCompanyID.Trim()) + "'";
            string Contents = T_ALL_DA.GetStrSQL("CONTENT", strSql);
            ListBox3.Items.Clear();
            if (Contents != "")
            {
                string strContent = Contents.Trim();
                string[] strSortarray = strContent.Split(',');
            string strSortValue="";
            for (int i = 0; i < strSortarray.Length; i++)
            {
                // Lowercasing both sides lets a saved ETD match etd.
                string strtempStr = strSortarray[i].ToString().ToLower();
                string strTempValue = strtempStr.Split(' ')[0];
                string strtempSortflag = strSortarray[i].ToString().ToLower();
                string strTempsortflag = strtempSortflag.Split(' ')[1];
                if (strTempsortflag.Trim() == "desc")
                {
                    strSortValue = "倒序";
                }
                else if(strTempsortflag.Trim()=="asc")
                {
                    strSortValue = "顺序";
                }
                for (int j = 0; j < strSortField.Length; j++)
                {
                  
                    if (strTempValue == strSortField[j].ToLower().ToString())
                    {
                        ListBox3.Items.Add(new ListItem(strHeader[j].ToString() + " " + strSortValue, strSortarray[i].ToString()));
                    }

                }
            }
            }
        }

        /// <summary>
        /// Stores hd_listbox3's value as CONTENT. LoadDataHave parses it back later, so the value
        /// has to be comma-separated pairs of field and direction.
        /// </summary>
        protected void btnSaveSort_Click(object sender, EventArgs e)
        {
            string strSortValue = hd_listbox3.Value;
            string strSql = "SELECT * FROM [user_setting_gridsort] WHERE USERID='" + SqlText(strUserID.Trim()) + "' AND CORPID='" + SqlText(strCompanyID.Trim()) + "'";
            string strSaveSQL = "INSERT [user_setting_gridsort](USERID,CORPID,TABLENAME,[CONTENT]) VALUES('" + SqlText(strUserID.Trim()) + "','" + SqlText(strCompanyID.Trim()) + "','"+SqlText((strtableName ?? "").Trim())+"','" + SqlText(strSortValue) + "') ";
            string strUpdateSQL = "UPDATE [user_setting_gridsort] SET [CONTENT]='" + SqlText(strSortValue.Trim()) + "' WHERE USERID='" + SqlText(strUserID.Trim()) + "' AND CORPID='" + SqlText(strCompanyID.Trim()) + "' ";
            // A null DataSet from the lookup takes the insert path; any other result updates the
            // row matched by user and company.
            DataSet dataset = T_ALL_DA.GetAllSQL(strSql);
            if (dataset == null)
            {

                bool ism = T_ALL_DA.GetExecuteSqlCommand(strSaveSQL);
                if (ism)
                {
                    // On success the page runs the client reloadParent function; on failure it
                    // shows a retry alert.
                    Page.ClientScript.RegisterStartupScript(
                    this.GetType(), "", "<script>reloadParent();</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(Page.GetType(), "no", "<script>alert('保存失败，请重试！')</script>");
                }
            }
            else
            {
                bool ism = T_ALL_DA.GetExecuteSqlCommand(strUpdateSQL);
                if (ism)
                {
                    Page.ClientScript.RegisterStartupScript(
                    this.GetType(), "", "<script>reloadParent();</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(Page.GetType(), "no", "<script>alert('保存失败，请重试！')</script>");
                }
            }
            // Reloads ListBox3 from the database so it shows what was actually stored.
            LoadDataHave();
      }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value stays one SQL string literal when placed between
        /// quotes; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }


    }
}
