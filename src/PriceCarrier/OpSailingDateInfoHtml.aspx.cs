/*
 * Shows one sailing-date record read-only. On the first request it takes the id from the query
 * string and loads the record through OpSailingDateDA. It then copies the title, begin time and
 * contents into the page controls and binds the record's attached files to DLFile. Postbacks skip
 * all of this, so the controls keep whatever values view state restores.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace CalbeRo.PriceCarrier
{
    public partial class OpSailingDateInfoHtml : System.Web.UI.Page
    {
         
        #region
        protected void Page_Load(object sender, EventArgs e)
        {
             
            
            //只执行一次
            if (!IsPostBack)
            {
                // The current URL is stored in Session["ReUrl"] before the id is checked, so it is
                // recorded even when no record is shown.
                Session["ReUrl"] = Request.Url.ToString().Trim();
                //获取页面传过来的id参数
                if (Request.QueryString["id"] != null)
                {
                    strGID = Request.QueryString["id"].ToString();
                }
                // strGID starts as "", so a request without an id leaves every control at its
                // markup default.
                if (strGID != "")
                { 
                    //根据GID获取船期信息的实体
                    OpSailingDateEntity = OpSailingDateDA.GetID(strGID);

                    //判断返回的ID不为空时加载控件出来
                    if (OpSailingDateEntity.GID != null)
                    { 
                        // Controls are filled only when the returned entity carries a GID;
                        // otherwise nothing below runs.
                        lbTITLE.Text = OpSailingDateEntity.TITLE.ToString().Trim();
                        lbBEGINTIME.Text = OpSailingDateEntity.BEGINTIME.ToString().Trim();
                        tbCONTENTS.Text = OpSailingDateEntity.CONTENTS.ToString().Trim(); 
                        // Attachments are the op_sailingdateurl rows whose LINKGID is this
                        // record's id and whose TABLENAME is op_sailingdate. Single quotes in the
                        // id are doubled before it goes into the SQL text.
                        sSQL = "select * from op_sailingdateurl where LINKGID='" + strGID.Replace("'", "''") + "' and TABLENAME='op_sailingdate'";
                        DataSet docls = T_ALL_DA.GetAllSQL(sSQL);
                        DLFile.DataSource = docls;
                        DLFile.DataBind(); 
                    }
                }
            }
             
        } 
        /// <summary>
        /// 判断是否数字
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsNumeric(string s)
        {
            // The result is true only when int.Parse accepts the text. "12" gives true, "1.5"
            // gives false, and "99999999999" gives false because it overflows Int32. Null also
            // gives false, because int.Parse throws.
            bool f = true;
            try
            {
                int f1 = int.Parse(s);
            }
            catch { f = false; }
            return f;
        }
        #endregion
        #region 
        public string sSQL = string.Empty;
        public string PageMeta = "";
        public string Filesid = "";
        public string strGID = "";
        #endregion

        #region 加载对象
        /// <summary>
        /// The entity is replaced by the result of GetID in Page_Load; the data-access objects live
        /// for one page instance.
        /// </summary>
        CalbeRo.Models.OpSailingDateEntity OpSailingDateEntity = new CalbeRo.Models.OpSailingDateEntity();
        CalbeRo.EntityDA.OpSailingDateDA OpSailingDateDA = new CalbeRo.EntityDA.OpSailingDateDA();
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        #endregion
    }
}
