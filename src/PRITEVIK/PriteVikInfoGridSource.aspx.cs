/*
 * Answers the grid page's background requests for stock-in rows and picks the work from the "read"
 * query parameter. Page_Load copies session values and query parameters into fields, then sends
 * delete/recover to DoExcute, goodsrksl to DoGoodspack, areaname to DoAreaname, isout to Doisout,
 * and every other non-empty mode to GetCells. GetCells builds the grid XML, using
 * GetCRMClientCells, GetAREANAME and GetGOODSNAME for the editable select cells. Every reply is a
 * bare string: a numeric status code, comma-joined values, an area list written as a script
 * object, or XML. The helpers read the fields that Page_Load fills, so they only give meaningful
 * results after Page_Load has run for the current request.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using System.Data;
using System.Text;
using CalbeRo.Models;

namespace CalbeRo.PRITEVIK
{
    /// <summary>
    /// Page with no visible markup of its own; each request is answered entirely through
    /// Response.Write in Page_Load.
    /// </summary>
    public class PriteVikInfoGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Written back as the whole response when a delete or recover request lacks its "gid" or
        /// "read" parameter; DoExcute declares a local of the same name that hides this constant.
        /// </summary>
        private const int iResult = -99;      //是否成功标志

        /// <summary>
        /// Parsed from the "showcount" parameter and handed to GetCells, whose result does not
        /// depend on it.
        /// </summary>
        private int iShowCount;                 //显示条数
        private string strPriteVikInfoGid;//正库Gid
        /// <summary>
        /// Starts empty, so a request without "read" ends in the "-2" branch of Page_Load.
        /// </summary>
        private string strReadXmlType = "";

        /// <summary>
        /// Copied from "read" again in the delete/recover branch and passed to DoExcute, which
        /// compares it against "delete" and "recover".
        /// </summary>
        private string strHandle;//操作方式
        
        #region 客户、入库站台、货主登录信息

        /// <summary>
        /// Sent to WmsInDA.GetWmsInDel as the user performing a delete; stays null when the session
        /// has no USERID.
        /// </summary>
        public string strUserID;                                    //用户Gid
        /// <summary>
        /// Taken from the "id" query parameter; GetCells matches it against wms_in.ASSOCIATEDNO to
        /// choose the rows to show.
        /// </summary>
        public string strGID;                                    //Gid

        /// <summary>
        /// Raw "gids" parameter, a list of keys separated by ',' that Doisout turns into an SQL IN
        /// list.
        /// </summary>
        public string strGIDS;                                    //GIDS Gid
        public string strgoodspack;                                  //件数
    
        public string strgoodname;                                  //货物名称
        public string strareaname;                                  //库区名称
        /// <summary>
        /// Quantity text from "goodsrksl"; DoGoodspack multiplies it by the goods' rates.
        /// </summary>
        public string strgoodsrksl;                                  //入库数量

        //单位Gid
        public string strCompanyID;
        public string strShowName;                              //操作人
        public string strDeptName;                              //操作人
        #endregion
        /// <summary>
        /// Field named after its own type; the methods below declare locals with the same name, and
        /// those locals hide it.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
      
        //权限
        private string strRange = string.Empty;
        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Copies the session values first and then the query parameters, because the branches
        /// below, and the helpers they call, read both sets from fields.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();//读取模式
            }

            if (Request.QueryString["showcount"] != null)
            {
                // Int32.Parse throws if "showcount" is present but not an integer, and the request
                // then fails before any branch runs.
                iShowCount = Int32.Parse(Request.QueryString["showcount"].ToString());//不能删除
            }

            if (Request.QueryString["id"] != null)
            {
                strGID = Request.QueryString["id"].ToString();
            }

            if (Request.QueryString["gids"] != null)
            {
                strGIDS = Request.QueryString["gids"].ToString();
            }

            if (Request.QueryString["goodspack"] != null)
            {
                strgoodspack = Request.QueryString["goodspack"].ToString();
            }

            if (Request.QueryString["goodsrksl"] != null)
            {
                strgoodsrksl = Request.QueryString["goodsrksl"].ToString();
            }

            if (Request.QueryString["goodname"] != null)
            {
                System.Text.UnicodeEncoding ucod = new System.Text.UnicodeEncoding();
                strgoodname = ucod.GetString(ucod.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["goodname"].ToString().Trim())));
            }

            if (Request.QueryString["areaname"] != null)
            {
                System.Text.UnicodeEncoding ucod = new System.Text.UnicodeEncoding();
                strareaname = ucod.GetString(ucod.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["areaname"].ToString().Trim())));
            }

            // Only an exact, case-sensitive match picks a branch. Any other non-empty mode, "add"
            // and "exist" included, goes to GetCells.
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    // The record key for delete/recover comes from "gid", not from the "id"
                    // parameter held in strGID.
                    strPriteVikInfoGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];

                    if (strPriteVikInfoGid == null || strHandle == null)
                    {
                        // Writes -99 when a key is missing.
                        Response.Write(iResult);
                    }
                    else
                    {
                        //删除、恢复单个入库信息
                        string strResult = DoExcute(strPriteVikInfoGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else if (strReadXmlType.Equals("goodsrksl"))
                {
                    // Replies with "ARFEE,APFEE" worked out from the quantity and the goods'
                    // rates. The goodname parameter must be present, because DoGoodspack trims it.
                    Response.Write(DoGoodspack(strgoodsrksl,strgoodname));
                }
                else if (strReadXmlType.Equals("areaname"))
                {
                    Response.Write(DoAreaname(strareaname));
                }
                //出库是否存在入库货物数据
                else if (strReadXmlType.Equals("isout"))
                {
                    // The reply is the count computed by Doisout; the caller uses it to see
                    // whether stock-out detail rows already refer to the given stock-in keys.
                    Response.Write(Doisout(strGIDS));
                }
                else
                {
                    string strXml = "";

                    //获取入库信息
                    strXml = GetCells(iShowCount, strReadXmlType);
                    // Only the grid branch sets an XML content type; the other branches write text
                    // with the page's default type.
                    Response.ContentType = "text/xml";
                    strXml.Replace("&", "&amp;");
                    Response.Write(strXml);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                // "-2" means no read mode was supplied.
                Response.Write("-2");
            }
        }

        /// <summary>
        /// 出库是否存在入库货物数据
        /// </summary>
        /// <param name="sGIDS"></param>
        /// <returns></returns>
        private string Doisout(string sGIDS)
        {
            T_ALL_DA TALLDA = new T_ALL_DA();
            // Splits on the three-character separator ',' and doubles single quotes inside each
            // piece, then joins again so the pieces sit inside IN ('...'). For example, "A','B"
            // gives IN ('A','B'). sGIDS must not be null, because Trim is called on it.
            string strGidList = string.Join("','", sGIDS.Trim().Split(new string[] { "','" }, StringSplitOptions.None).Select(s => s.Replace("'", "''")));
            string strSQL = "select count(*) num from wms_out_detail where INBSNO in ('" + strGidList + "')";
            // The value that T_ALL_DA.GetStrSQL returns for the "num" column is returned unchanged
            // and becomes the whole response.
            strSQL = TALLDA.GetStrSQL("num", strSQL);
            return strSQL;
        }

        /// <summary>
        /// 依业主件数和入库数量
        /// </summary>
        /// <param name="sGoodsrksl"></param>
        /// <returns></returns>
        private string DoGoodspack(string sGoodsrksl, string strgoodname)
        {
            string strResult = "";

            decimal dARFEE = 0.00M;
            decimal dAPFEE = 0.00M;

            decimal dGoodsrksl = 0.00M;
            if (sGoodsrksl.Trim().Length > 0)
            {
                // decimal.Parse throws on text that is not a number, and the request then fails.
                dGoodsrksl = decimal.Parse(sGoodsrksl);
            }
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string strSQL = "select * from code_goods where goodname='" + strgoodname.Trim().Replace("'", "''") + "'";
            DataSet ds = new DataSet();
            ds = T_ALL_DA.GetAllSQL(strSQL);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ARRATE"].ToString().Trim() != "")
                    {
                        dARFEE = decimal.Parse(ds.Tables[0].Rows[0]["ARRATE"].ToString().Trim());
                    }

                    if (ds.Tables[0].Rows[0]["APRATE"].ToString().Trim() != "")
                    {
                        dAPFEE = decimal.Parse(ds.Tables[0].Rows[0]["APRATE"].ToString().Trim());
                    }

                    //计算一共入货物入库费
                    dARFEE = dARFEE * dGoodsrksl;
                    // The check is needed because "#.##" formats zero as an empty string, which
                    // decimal.Parse would reject. A nonzero value is rounded to two places, for
                    // example 2 × 1.2345 = 2.469 gives "2.47", which becomes 2.47.
                    if (dARFEE != 0)
                    {
                        dARFEE = decimal.Parse(dARFEE.ToString("#.##"));
                    }

                    //计算一共入业主仓储费
                    dAPFEE = dAPFEE * dGoodsrksl;
                    if (dAPFEE != 0)
                    {
                        dARFEE = decimal.Parse(dARFEE.ToString("#.##"));
                    }
                }
            }

            // Zero fees are reported as "0.00", so the reply always holds two values, for example
            // "2.47,0.00".
            string strARFEE = "0.00";
            string strAPFEE = "0.00";
            if (dARFEE != 0)
            {
                // F2 always gives two decimals, so 5 becomes "5.00".
                strARFEE = dARFEE.ToString("F2").Trim();
            }
            if (dAPFEE != 0)
            {
                strAPFEE = dAPFEE.ToString("F2").Trim();
            }

            strResult = strARFEE + "," + strAPFEE;
            return strResult;
        }
        /// <summary>
        /// 恢复/删除逻辑
        /// </summary>
        /// <param name="tempGid"></param>
        /// <param name="tempHandle"></param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            //恢复、删除
            string strResult = "";

            WmsInDA WMSINDA = new WmsInDA();
            if (tempHandle == "delete")
            {
                // 删除
                int iResult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    WmsInEntity WMSE = new WmsInEntity();
                    // GetID is expected to return an entity; a missing record is recognised by its
                    // null GID, not by a null entity.
                    WMSE = WMSINDA.GetID(tempGid);
                    if (WMSE.GID != null)
                    {
                        string strReturn = "";
                        // An empty string from GetWmsInDel is read as success; any other text
                        // counts as failure and becomes "-3".
                        strReturn = WMSINDA.GetWmsInDel(WMSE.GID.ToString().Trim(), strUserID);
                        if (strReturn.Trim() == "")
                        {
                            iResult = 1;               //删除成功
                        }
                        else
                        {
                            iResult = -3;  //删除失败
                        }
                    }
                    else
                    {
                        iResult = -3;
                    }
                }
                strResult = iResult.ToString();
            }
            else if (tempHandle == "recover")
            {
                // 恢复
                if (!tempGid.Trim().Equals(""))
                {
                    WmsInEntity WMSE = new WmsInEntity();
                    WMSE = WMSINDA.GetID(tempGid);
                    // Recover checks the entity itself for null, unlike delete, which checks GID.
                    if (WMSE != null)
                    {
                        // The fields go out in grid column order with "0" in the checkbox slot,
                        // for example "g1,0,store,area,goods,model,unit,5,10,2.47,0.00,remark".
                        // The client splits this text on commas.
                        StringBuilder sb = new StringBuilder();
                        sb.Append(WMSE.GID + ",");
                        sb.Append("0,");
                        sb.Append(WMSE.STORAGENAME + ",");
                        sb.Append(WMSE.AREANAME + ",");
                        sb.Append(WMSE.GOODSNAME + ",");
                        sb.Append(WMSE.GOODSMODEL + ",");
                        sb.Append(WMSE.CHARGEUNIT + ",");
                        sb.Append(WMSE.GOODSPACK + ",");
                        sb.Append(WMSE.GOODSRKSL + ",");
                        sb.Append(WMSE.ARFEE + ",");
                        sb.Append(WMSE.APFEE + ",");
                        sb.Append(WMSE.REMARK);
                        strResult = sb.ToString();
                    }
                    else
                    {
                        strResult = "-3";   //数据不存在
                    }
                }
                else
                {
                    strResult = "-3"; //更新异常
                }
            }
            return strResult;
        }
        /// <summary>
        /// 得到显示字符串
        /// </summary>
        /// <param name="iShowCount">显示数量</param>
        /// <param name="readXmlType">类别</param>
        /// <returns>显示字符串</returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            WmsInDA WMSINDA = new WmsInDA();
            WmsInDA WMSINDATEMP = new WmsInDA();

            if (strReadXmlType.Equals("exist"))
            {
                // "exist" always answers "1" without touching the database.
                return "1";                                   //验证是否存在:存在
            }
            else if (strReadXmlType.Equals("add"))
            {
                //添加	
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");
                // A new row is not stored yet, so a fresh GUID serves as its client-side id.
                sb.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                // The cells follow the column order of the grid: checkbox 0, client select, area
                // select, goods select, two empty text cells, two 0.0000 cells, two 0.00 fee cells
                // and an empty remark.
                sb.Append("<cell>0</cell>");
                // The helpers return an empty string when their lookup gives no dataset; a plain
                // empty cell then keeps the column in place.
                string strResult = GetCRMClientCells("");
                if (strResult.Trim() == "")
                {

                    sb.Append("<cell></cell>");
                }
                else
                {
                    sb.Append(strResult);
                }

                strResult = GetAREANAME("", "");
                if (strResult.Trim() == "")
                {

                    sb.Append("<cell></cell>");
                }
                else
                {
                    sb.Append(strResult);
                }

                strResult = GetGOODSNAME("");
                if (strResult.Trim() == "")
                {

                    sb.Append("<cell></cell>");
                }
                else
                {
                    sb.Append(strResult);
                }
                sb.Append("<cell></cell>");
                sb.Append("<cell></cell>");
                sb.Append("<cell>0.0000</cell>");
                sb.Append("<cell>0.0000</cell>");
                sb.Append("<cell>0.00</cell>");
                sb.Append("<cell>0.00</cell>");
                sb.Append("<cell></cell>");

                sb.Append("</row>");
                sb.Append("</rows>");

                return sb.ToString();
            }
            else if (strReadXmlType.Equals("exist"))
            {
                return "-3";
            }
            else
            {
                DataTable dt = new DataTable();
                string strSql = "";

                // strGID must have been set from the "id" parameter. When it is blank, the "WHERE
                // 1<0" query returns no rows, and the grid is sent as an empty <rows/> document.
                if (strGID.ToString().Trim() == "")
                {
                    strSql = " SELECT GID,STORAGENAME,AREANAME,GOODSNAME,GOODSMODEL,CHARGEUNIT,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK,GOODSPACKSTOCK,ASSOCIATEDNO,MODIFIEDTIME FROM wms_in WHERE 1<0";
                }
                else
                {
                    strSql = " SELECT GID,STORAGENAME,AREANAME,GOODSNAME,GOODSMODEL,CHARGEUNIT,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK,GOODSPACKSTOCK,ASSOCIATEDNO,MODIFIEDTIME FROM wms_in WHERE 1=1 and ASSOCIATEDNO='" + strGID.ToString().Trim().Replace("'", "''") + "'" + strRange + " ORDER BY MODIFIEDTIME desc";
                }
                // The query result is copied through getStatusNameTable before rows are read; an
                // empty result gives a table with no columns.
                dt = getStatusNameTable(WMSINDATEMP.GetExcuteSql(strSql).Tables[0]);
                //构造XML
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");
                int drc = dt.Rows.Count;

                for (int i = 0; i < drc; i++)
                {
                    int dcc = dt.Columns.Count;

                    // The GID column is not shown as a cell. It becomes the row id, and a "0"
                    // checkbox cell takes its place.
                    sb.Append("<row id=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["GID"].ToString()) + "\">");
                    sb.Append("<cell>0</cell>");

                    // Columns 1 to 11 of the select list (STORAGENAME to GOODSPACKSTOCK) become
                    // cells. The switch has no case for columns 12 and 13 (ASSOCIATEDNO,
                    // MODIFIEDTIME), so they produce nothing.
                    for (int j = 1; j < dcc; j++)
                    {
                        // Declared inside the column loop, so it is reset to an empty string for
                        // every column.
                        string strCodeValue = "";
                        switch (j)
                        {
                            case 1:
                                strCodeValue = dt.Rows[i][j].ToString().Trim();
                                // The stored value is HTML-encoded before it goes in as the
                                // visible text of the select cell; the helper adds it without
                                // further encoding.
                                string strResult = GetCRMClientCells(HttpUtility.HtmlEncode(dt.Rows[i][j].ToString().Trim()));
                                if (strResult != "")
                                {
                                    sb.Append(strResult);
                                }
                                else
                                {
                                    sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                }
                                break;
                            case 2:
                                // The second argument is strCodeValue, which is always empty at
                                // this point because it is reset for every column.
                                strResult = GetAREANAME(HttpUtility.HtmlEncode(dt.Rows[i][j].ToString().Trim()), strCodeValue);
                                if (strResult != "")
                                {
                                    sb.Append(strResult);
                                }
                                else
                                {
                                    sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                }
                                break;
                            case 3:
                                strResult = GetGOODSNAME(HttpUtility.HtmlEncode(dt.Rows[i][j].ToString().Trim()));
                                if (strResult != "")
                                {
                                    sb.Append(strResult);
                                }
                                else
                                {
                                    sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                }
                                break;
                            case 4:
                                sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 5:
                                sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 6:
                                sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 7:
                                sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 8:
                                sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 9:
                                sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 10:
                                sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 11:
                                sb.Append("<cell>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</cell>");
                                break;
                        }
                    }
                    sb.Append("</row>");
                }

                sb.Append("</rows>");

                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns an editable select cell whose text is the current value, followed by one option
        /// per active goods (ISSTOP=0) sorted by name and shown as "GOODCODE | GOODNAME". Rows with
        /// an empty code are skipped.
        /// </summary>
        public string GetGOODSNAME(string strGOODNAME)
        {
            T_ALL_DA TAllDa = new T_ALL_DA();
            DataSet ds = new DataSet();
            // The full goods list is queried again for every call, which means once per grid row.
            ds = TAllDa.GetAllSQL("select * from code_goods where ISSTOP=0 order by GOODNAME");
            if (ds != null)
            {
                //用字符串拼接方式生成Xml文件
                StringBuilder sb = new StringBuilder();
                //先生成表头。。
                sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strGOODNAME);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    if (!ds.Tables[0].Rows[i]["GOODCODE"].ToString().Trim().Equals(""))
                    {
                        string strTemp = ds.Tables[0].Rows[i]["GOODCODE"].ToString() + " | " + ds.Tables[0].Rows[i]["GOODNAME"].ToString();
                        sb.Append("<option value=\"" + strTemp + "\">" + strTemp + "</option>");
                    }
                }
                sb.Append("</cell>");
                return sb.ToString();

            }
            else
            {
                // An empty result tells the caller to fall back to a plain text cell.
                return "";
            }
        }
        /// <summary>
        /// Always returns a select cell with the current area as text and one blank option. The
        /// real area choices come from DoAreaname in "areaname" mode.
        /// </summary>
        public string GetAREANAME(string strAREANAME, string strClientValue)
        {
            T_ALL_DA TAllDa = new T_ALL_DA();
            string strSTORAGENAME="";
            if (strClientValue.Trim() != "")
            {
                strSTORAGENAME = " and STORAGENAME='" + strSTORAGENAME + "'";
            }
            //用字符串拼接方式生成Xml文件
            StringBuilder sb = new StringBuilder();
            //先生成表头。。
            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strAREANAME);
            sb.Append("<option value=\"\"></option>");
            sb.Append("</cell>");
            return sb.ToString();
        }

        /// <summary>
        /// Builds a script object literal with unquoted keys, for example
        /// {area:[{name:"A",num:1},{name:"B",num:2}]}, listing the enabled areas sorted by name.
        /// With no rows it gives {area:[]}.
        /// </summary>
        private string DoAreaname(string strClientValue)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbName = new StringBuilder();
            sb.Append("{");
            sb.Append("area:[");
            //下拉框内容
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string strSTORAGENAME = "";
            if (strClientValue.Trim() != "")
            {
                // The storage filter is added only when a storage name was supplied; otherwise the
                // enabled areas of all storages are listed.
                strSTORAGENAME = " and STORAGENAME='" + strClientValue.Replace("'", "''") + "'";
            }
            DataSet ds = new DataSet();
            ds = T_ALL_DA.GetAllSQL("select * from wms_storage_area where 1=1 " + strSTORAGENAME + " and ISENABLE=1 order by AREANAME");

            if (ds != null)
            {
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {

                    sbName.Append("{name:\"" + ds.Tables[0].Rows[j]["AREANAME"].ToString() + "\",");
                    // num is the 1-based position in the sorted list, not a database value.
                    sbName.Append("num:" + (j + 1));
                    sbName.Append("},");
                }
                // Every entry ends with a comma, so the last one is removed to close the array.
                if (sbName.ToString().EndsWith(","))
                {
                    sb.Append(sbName.ToString().Trim().Substring(0, sbName.ToString().Trim().Length - 1));
                }
                else
                {
                    sb.Append(sbName.ToString());
                }
            }
            else
            {
                // These entries are added to sbName after it has already been read, so a null
                // dataset still gives {area:[]}.
                sbName.Append("{name:\"\",");
                sbName.Append("num:0");
                sbName.Append("}");
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// 客户下拉框
        /// </summary>
        /// <param name="strClientValue"></param>
        /// <returns></returns>
        public string GetCRMClientCells(string strClientValue)
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // Reads strCompanyID, so the session must have supplied COMPANYID before this runs for
            // the list to be limited to one company.
            DataSet ds = T_ALL_DA.GetWebCrmClient("ISWAREHOUSE", strCompanyID);
            DataTable tableClientStatus = ds == null ? null : ds.Tables[0];
            if (tableClientStatus != null)
            {
                //用字符串拼接方式生成Xml文件
                StringBuilder sb = new StringBuilder();
                //先生成表头。。
                sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
                for (int i = 0; i < tableClientStatus.Rows.Count; i++)
                {
                    if (!tableClientStatus.Rows[i]["SHORTNAME"].ToString().Trim().Equals(""))
                    {
                        string strTemp = tableClientStatus.Rows[i]["CODENAME"].ToString().ToUpper() + " | " + tableClientStatus.Rows[i]["SHORTNAME"].ToString();
                        sb.Append("<option value=\"" + strTemp + "\">" + strTemp + "</option>");
                    }
                }

                sb.Append("</cell>");
                return sb.ToString();

            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 复制数据表
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable tempDataTable = tempTable;
            DataTable dt = new DataTable();//临时数据表
            int tableCount = 0;
            for (int iLoop = 0; iLoop < tempDataTable.Rows.Count; iLoop++)
            {
                // Because of this rule, an empty input gives a table with neither rows nor
                // columns, and the row loop in GetCells then does nothing.
                if (tableCount == 0)
                {
                    for (int jLoop = 0; jLoop < tempDataTable.Columns.Count; jLoop++)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = tempDataTable.Columns[jLoop].ColumnName;
                        dc.DataType = tempDataTable.Columns[jLoop].DataType;
                        dt.Columns.Add(dc);
                    }
                    tableCount = 1;
                }
                DataRow dr = dt.NewRow();
                for (int iCount = 0; iCount < tempDataTable.Columns.Count; iCount++)
                {
                    // Values are assigned by column name. The new table uses the same names, so
                    // every value lands in the matching column.
                    dr[tempDataTable.Columns[iCount].ColumnName] = tempDataTable.Rows[iLoop][iCount];
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
}
