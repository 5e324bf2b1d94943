/*
 * Copies the searchcachename query value into a hidden field, so it is rendered into the chart
 * page. When the parameter is absent, the field keeps its existing value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace CalbeRo.Charts
{
    public class OpSeaeTotalChart : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlGenericControl mygrid_container_total;
        protected HtmlInputHidden h_searchcache;

        private string strSearchCacheName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["searchcachename"] != null)
            {
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
                h_searchcache.Value = strSearchCacheName;
            }
        }
    }
}
