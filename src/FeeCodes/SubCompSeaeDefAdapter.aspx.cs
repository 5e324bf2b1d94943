/*
 * Returns one company's default sea export settings as a single &&-separated line: the CORPID
 * query value is a company codename, a subquery resolves it to the company Gid, and the first
 * matching subcomp_seae_def row is read.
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
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes {
    public partial class SubCompSeaeDefAdapter : System.Web.UI.Page
    {
        private string strPortName = "";
        public string CORPID = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if(Request.QueryString["CORPID"]!=null)
            {
                CORPID = Request.QueryString["CORPID"].ToString();
            }
            // An absent parameter and the literal text null both skip the query, which leaves an
            // empty reply.
            if(CORPID!=""&&CORPID!="null"){
                T_ALL_DA tAllDa = new T_ALL_DA();
                // Quotes in the codename are doubled so it stays inside the SQL literal.
                string sql = "select * from subcomp_seae_def where CORPID=(select Gid from Company where codename='" + CORPID.Replace("'", "''") + "')";
                DataSet ds = tAllDa.GetAllSQL(sql);

                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // The fields run PORTLOAD, BLFRT, SERVICE, KGS, ISCGOL, ISADVANCE, and
                        // only the first three are trimmed; a row holding A, B, C, 10, 1, 0 gives
                        // A&&B&&C&&10&&1&&0, while no row gives an empty string.
                        strPortName = ds.Tables[0].Rows[0]["PORTLOAD"].ToString().Trim() + "&&"
                            + ds.Tables[0].Rows[0]["BLFRT"].ToString().Trim() + "&&"
                            + ds.Tables[0].Rows[0]["SERVICE"].ToString().Trim() + "&&"
                            + ds.Tables[0].Rows[0]["KGS"].ToString() + "&&"
                            + ds.Tables[0].Rows[0]["ISCGOL"].ToString() + "&&"
                            + ds.Tables[0].Rows[0]["ISADVANCE"].ToString();
                    }
                }
            }
            Response.Write(strPortName);
        }
    }
}
