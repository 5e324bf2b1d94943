/*
 * Serves the LCL warehouse-entry grid and its helper calls from one endpoint, dispatching on the
 * read query parameter. Page_Load first copies session identity and every recognised query
 * parameter into fields, then routes to one handler. Delete and recover act on a single wms_in
 * record, goodsrksl prices a quantity from code_goods rates, isout counts outbound details, getadd
 * and getsealno look up shipment fields, and any other value is answered as grid XML by GetCells.
 * Handlers read the fields Page_Load filled, so those fields must be set before dispatch.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services.Protocols;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioInfoLCL
{
    /// <summary>
    /// Derives from Page but renders no markup of its own; each branch of Page_Load writes the
    /// whole reply body with Response.Write.
    /// </summary>
    public class WmsLCLInfoGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Value of the read parameter. An empty value means no action was asked for, and the reply
        /// is -2.
        /// </summary>
        private string strReadXmlType = "";//读类型
        /// <summary>
        /// Reply for a delete or recover request that lacks its gid parameter.
        /// </summary>
        private const int iResult = -99;
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private int iShowCount;
        private string strPriteVikInfoGid;
        private string strHandle; //数据的操作类型：delete 删除 recover 恢复

        //操作信息
        public string strUserID;
        /// <summary>
        /// The id parameter; in GetCells it is the ASSOCIATEDNO whose wms_in rows make up the grid.
        /// </summary>
        public string strParentGID;
        /// <summary>
        /// Shipment number matched against BSNO by getadd, getsealno and the add branch of
        /// GetCells.
        /// </summary>
        public string strassociatedno;
        /// <summary>
        /// List for isout, expected with inner separators only, like A','B, because the query
        /// supplies the outer quotes.
        /// </summary>
        public string strGIDS;
        public string strgoodspack;
        public string strgoodname;
        public string strgoodsrksl;
        public string strcntrno;

        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// Appended verbatim after the ASSOCIATEDNO filter in GetCells, so any non-empty value must
        /// start with its own AND connector.
        /// </summary>
        string strRange = string.Empty;//权限片段

        RangeDA RangeDA = new RangeDA();
        protected void Page_Load(object sender, EventArgs e)
        {
            //初始化相关操作信息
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
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws FormatException on a non-numeric value, so a bad showcount
                // fails the whole request before any reply is written.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            if (Request.QueryString["id"] != null)
            {
                strParentGID = Request.QueryString["id"].ToString();
            }

            if (Request.QueryString["associatedno"] != null)
            {
                strassociatedno = Request.QueryString["associatedno"].ToString();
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
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                strgoodname = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["goodname"].ToString().Trim())));
            }
            if (Request.QueryString["cntrno"] != null)
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                // Same unescaping for cntrno, which may hold several container numbers joined as
                // A','B for the IN list in getsealno.
                strcntrno = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["cntrno"].ToString().Trim())));
            }

            //判断该请求是否非法
            if (!strReadXmlType.Equals(""))
            {
                // strHandle is re-read from read, so here it already equals delete or recover.
                // Only a missing gid can lead to the -99 reply.
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    strPriteVikInfoGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    if (strPriteVikInfoGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        Response.Write(DoExcute(strPriteVikInfoGid, strHandle));
                    }
                }
                else if (strReadXmlType.Equals("goodsrksl"))
                {
                    // Replies with two amounts, like 2.47,0.00, computed from the goodsrksl
                    // quantity and the goods name.
                    Response.Write(DoGoodspack(strgoodsrksl, strgoodname));
                }
                else if (strReadXmlType.Equals("isout"))
                {
                    Response.Write(Doisout(strGIDS));
                }
                else if (strReadXmlType.Equals("getadd"))
                {
                    Response.Write(getadd());
                }
                else if (strReadXmlType.Equals("getsealno"))
                {
                    Response.Write(getsealno());
                }
                else
                {
                    // Any other read value, including exist and add, is answered by GetCells, and
                    // its result is sent as text/xml.
                    string wmsNodesXML = "";
                    wmsNodesXML = GetCells(iShowCount, strReadXmlType);

                    //写数据
                    Response.ContentType = "text/xml";
                    wmsNodesXML.Replace("&", "&amp;");
                    Response.Write(wmsNodesXML);
                }

            }
            else
            {
                // A request without read gets -2, which sets it apart from the replies the
                // handlers produce.
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; O'Neil becomes
        /// O''Neil. Null passes through as null, which string concatenation then treats as empty.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Escapes each item of a list already joined with ',' without touching the separators.
        /// Example: A','O'K splits into A and O'K, which become A and O''K. They rejoin as
        /// A','O''K, so the caller's outer quotes give ('A','O''K').
        /// </summary>
        private static string SqlInList(string value)
        {
            if (value == null)
            {
                return null;
            }
            string[] items = value.Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = SqlEscape(items[i]);
            }
            return string.Join("','", items);
        }

        private string getsealno()
        {
            T_ALL_DA tdamygetsealno = new T_ALL_DA();
            // Selects the SEALNO of the containers listed in cntrno that belong to shipment
            // associatedno. The reply is the string GetStrSQL builds from that column.
            string sqlgetsealno = "select SEALNO from op_ctn where cntrno in ('" + SqlInList(strcntrno.Trim()) + "') and bsno='" + SqlEscape(strassociatedno) + "'";
            sqlgetsealno = tdamygetsealno.GetStrSQL("SEALNO", sqlgetsealno);
            return sqlgetsealno;
        }

        /// <summary>
        /// Returns the shipment's goods name, goods type name and unit of weight, joined with
        /// full-width commas. The result is empty when associatedno is blank or the lookup finds no
        /// shipment.
        /// </summary>
        private string getadd()
        {
            SeaImportInfoDA siiforgetadd = new SeaImportInfoDA();
            TopZenmerioEntity tseforgetadd = new TopZenmerioEntity();
            string strresultforadd = "";
            if (strassociatedno.Trim() != "")
            {
                tseforgetadd = siiforgetadd.GetID(strassociatedno.Trim());
                // A null BSNO marks an unmatched shipment; the three fields are read only after
                // this check.
                if (tseforgetadd.BSNO != null)
                {
                    strresultforadd = tseforgetadd.GOODSNAME.ToString().Trim();
                    strresultforadd = strresultforadd + "，" + tseforgetadd.GOODSTYPENAME.ToString().Trim();
                    strresultforadd = strresultforadd + "，" + tseforgetadd.UNITOFWEIGHT.ToString().Trim();
                }
            }
            return strresultforadd;
        }

        private string Doisout(string sGIDS)
        {
            T_ALL_DA T_ALL_DAmy = new T_ALL_DA();
            // Counts wms_out_detail rows whose INBSNO is in the list. The reply is the num column
            // as text, so any value above 0 means outbound detail rows exist for those entries.
            string sqlmy = "select count(*) num from wms_out_detail where INBSNO in ('" + SqlInList(sGIDS.Trim()) + "')";
            sqlmy = T_ALL_DAmy.GetStrSQL("num", sqlmy);
            return sqlmy;
        }

        /// <summary>
        /// Multiplies the quantity by the goods' ARRATE and APRATE to get the two fees and returns
        /// them as AR,AP with two decimals. Example: quantity 2 and ARRATE 1.2345 give 2.469, which
        /// the 0.## format rounds to 2.47. An empty APRATE keeps 0 and prints 0.00, so the reply is
        /// 2.47,0.00.
        /// </summary>
        private string DoGoodspack(string sGoodsrksl,string strgoodname)
        {
            string strResult = "";
            decimal aw = 0;
            decimal ap = 0;
            decimal knum = 0;
            // An empty quantity leaves knum at 0, which makes both fees 0; a non-numeric one
            // throws in decimal.Parse.
            if (sGoodsrksl.Trim().Length > 0)
            {
                knum = decimal.Parse(sGoodsrksl);
            }
            T_ALL_DA mytada = new T_ALL_DA();
            DataSet anyds = mytada.GetAllSQL("select * from code_goods where goodname='" + SqlEscape(strgoodname.Trim()) + "'");
            if (anyds != null)
            {
                // When no goods row matches, both rates stay 0 and the reply is 0.00,0.00. When
                // several rows share the name, only the first is used.
                if (anyds.Tables[0].Rows.Count > 0)
                {
                    if (anyds.Tables[0].Rows[0]["ARRATE"].ToString().Trim() != "")
                    {
                        aw = decimal.Parse(anyds.Tables[0].Rows[0]["ARRATE"].ToString().Trim());
                    }
                    if (anyds.Tables[0].Rows[0]["APRATE"].ToString().Trim() != "")
                    {
                        ap = decimal.Parse(anyds.Tables[0].Rows[0]["APRATE"].ToString().Trim());
                    }
                    aw = aw * knum;
                    if (aw != 0)
                    {
                        // The round trip through the 0.## format rounds to two decimals; the F2
                        // formatting below then pads to exactly two places.
                        aw =  decimal.Parse(aw.ToString("0.##"));
                    }
                    ap = ap * knum;
                    if (ap != 0)
                    {
                        ap = decimal.Parse(ap.ToString("0.##"));
                    }
                }
            }
            string reaw = "0.00";
            string reap = "0.00";
            if (aw != 0)
            {
                reaw = aw.ToString("F2").Trim();
            } 
            if (ap != 0)
            {
                reap = ap.ToString("F2").Trim();
            }
            strResult = reaw + "," + reap;
            return strResult;
        }

        /// <summary>
        /// Performs delete or recover for one wms_in GID and returns the reply text. Delete answers
        /// 1 when GetWmsInDel returns an empty message, -3 when the record is missing or the delete
        /// returns a message, and 0 when gid is blank. Recover answers
        /// GID,0,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK joined with commas, or -3. Any other handle
        /// yields an empty string.
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string result = "";
            WmsInDA wmsinda = new WmsInDA();
            if (tempHandle == "delete")
            {
                // This local shadows the -99 constant of the same name. It starts at 0, which is
                // what a blank gid returns.
                int iResult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    WmsInEntity wmsinEntity = new WmsInEntity();
                    wmsinEntity = wmsinda.GetID(tempGid);
                    if (wmsinEntity.GID != null)
                    {
                        string wmsdelresult = "";
                        // An empty string from GetWmsInDel is the only success signal; any
                        // returned text counts as failure and gives -3.
                        wmsdelresult = wmsinda.GetWmsInDel(wmsinEntity.GID.ToString().Trim(), strUserID);
                        if (wmsdelresult.Trim() == "")
                        {
                            iResult = 1;
                        }
                        else
                        {
                            iResult = -3;
                        }
                    }
                    else
                    {
                        iResult = -3;
                    }
                }
                result = iResult.ToString();
            }
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    WmsInEntity wmsinEntity = new WmsInEntity();
                    wmsinEntity = wmsinda.GetID(tempGid);
                    if (wmsinEntity != null)
                    {
                        StringBuilder rbs = new StringBuilder();
                        rbs.Append(wmsinEntity.GID + ",");
                        // The second field is always the literal 0, not a stored value.
                        rbs.Append("0,");
                        rbs.Append(wmsinEntity.GOODSPACK + ",");
                        rbs.Append(wmsinEntity.GOODSRKSL + ",");
                        rbs.Append(wmsinEntity.ARFEE + ",");
                        rbs.Append(wmsinEntity.APFEE + ",");
                        rbs.Append(wmsinEntity.REMARK);
                        result = rbs.ToString(); 
                    }
                    else
                    {
                        result = "-3";
                    }
                }
                else
                {
                    result = "-3";
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the grid XML for the read type; it tests the strReadXmlType field, which
        /// Page_Load also passes in. exist answers 1. add answers one blank row with default zero
        /// cells. Any other value lists the wms_in rows of the id parameter, newest MODIFIEDTIME
        /// first.
        /// </summary>
        private string GetCells(int iShowCount, string readXmlType)
        {
            WmsInDA wmsinda = new WmsInDA();
            WmsInDA wmsrateda = new WmsInDA();

            if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else
            {
                if (strReadXmlType.Equals("add"))
                {
                    SeaImportInfoDA siiforadd = new SeaImportInfoDA();
                    TopZenmerioEntity tseforadd = new TopZenmerioEntity();
                    string goodstypename = "";
                    string goodsname = "";
                    string piaoji = "";
                    
                    if (strassociatedno.Trim() != "")
                    {
                        tseforadd = siiforadd.GetID(strassociatedno.Trim());
                        if (tseforadd.BSNO != null)
                        {
                            goodstypename = tseforadd.GOODSTYPENAME.ToString().Trim();
                            goodsname = tseforadd.GOODSNAME.ToString().Trim();
                            piaoji = tseforadd.UNITOFWEIGHT.ToString().Trim();
                        }
                    }
                    StringBuilder addsb = new StringBuilder();
                    addsb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    addsb.Append("<rows>");
                    // The new row has no stored GID yet, so a fresh GUID serves as its id.
                    addsb.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                    addsb.Append("<cell>0</cell>");
                    addsb.Append("<cell>0.0000</cell>");
                    addsb.Append("<cell>0.0000</cell>");
                    addsb.Append("<cell>0.00</cell>");
                    addsb.Append("<cell>0.00</cell>");
                    addsb.Append("<cell></cell>");
                    addsb.Append("</row>");
                    addsb.Append("</rows>");
                    return addsb.ToString();
                }
                else if (!strReadXmlType.Equals("exist"))
                {
                    DataTable dt = new DataTable();
                    string strSQL = "";
                    // With no id, the condition 1<0 returns no rows but keeps the column list, so
                    // the reply is an empty rows element.
                    if (strParentGID.ToString().Trim() == "")
                    {
                        strSQL = " SELECT GID,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK,GOODSPACKSTOCK,GOODSSTOCK,ASSOCIATEDNO,MODIFIEDTIME FROM wms_in WHERE 1<0";
                    }
                    else
                    {
                        // Rows are limited to the given ASSOCIATEDNO plus strRange and ordered
                        // newest first.
                        strSQL = " SELECT GID,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK,GOODSPACKSTOCK,GOODSSTOCK,ASSOCIATEDNO,MODIFIEDTIME FROM wms_in WHERE 1=1 and ASSOCIATEDNO='" + SqlEscape(strParentGID.ToString().Trim()) + "'" + strRange + " ORDER BY MODIFIEDTIME desc";
                    }

                    // The first table of the query result is copied through getStatusNameTable
                    // before the XML is built.
                    dt = getStatusNameTable(wmsinda.GetExcuteSql(strSQL).Tables[0]);

                    StringBuilder sb = new StringBuilder();
                    sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    sb.Append("<rows>");
                    int iXmlRec = dt.Rows.Count;
                    for (int iXml = 0; iXml < iXmlRec; iXml++)
                    {
                        int iXmlCol = dt.Columns.Count;
                        // Column 0, GID, becomes the row id, and a fixed 0 fills the first cell.
                        sb.Append("<row id=\"" + dt.Rows[iXml]["GID"].ToString() + "\">");
                        sb.Append("<cell>0</cell>");
                        for (int iXmlRec2 = 1; iXmlRec2 < iXmlCol; iXmlRec2++)
                        {

                            // Only columns 1 to 7, GOODSPACK through GOODSSTOCK, are written, each
                            // escaped with SecurityElement.Escape. ASSOCIATEDNO and MODIFIEDTIME
                            // at 8 and 9 fall through the switch, so every row has eight cells.
                            switch (iXmlRec2)
                            {
                                case 1:
                                    sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[iXml][iXmlRec2].ToString()) + "</cell>");
                                    break;
                                case 2:
                                    sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[iXml][iXmlRec2].ToString()) + "</cell>");
                                    break;
                                case 3:
                                    sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[iXml][iXmlRec2].ToString()) + "</cell>");
                                    break;
                                case 4:
                                    sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[iXml][iXmlRec2].ToString()) + "</cell>");
                                    break;
                                case 5:
                                    sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[iXml][iXmlRec2].ToString()) + "</cell>");
                                    break;
                                case 6:
                                    sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[iXml][iXmlRec2].ToString()) + "</cell>");
                                    break;
                                case 7:
                                    sb.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[iXml][iXmlRec2].ToString()) + "</cell>");
                                    break;

                            }
                        }
                        sb.Append("</row>");
                    }
                    sb.Append("</rows>");

                    return sb.ToString();
                }
                else
                {
                    return "-3";

                }
            }
        }

        /// <summary>
        /// Copies tempTable into a new table. Column names and types are added when the first row
        /// is met, then each row is copied value by value in column order. An empty input yields a
        /// table with no columns and no rows, which GetCells turns into an empty rows element.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable mydt = tempTable;
            DataTable returndt = new DataTable();
            int n = 0;
            for (int i = 0; i < mydt.Rows.Count; i++)
            {
                // n records that the schema has been copied, so the columns are added only once.
                if (n == 0)
                {
                    for (int j = 0; j < mydt.Columns.Count; j++)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = mydt.Columns[j].ColumnName;
                        dc.DataType = mydt.Columns[j].DataType;
                        returndt.Columns.Add(dc);
                    }
                    n = 1;
                }


                DataRow dr = returndt.NewRow();
                for (int k = 0; k < mydt.Columns.Count; k++)
                {
                    dr[mydt.Columns[k].ColumnName] = mydt.Rows[i][k];
                }
                returndt.Rows.Add(dr);
            }

            return returndt;
        }
    }
}
