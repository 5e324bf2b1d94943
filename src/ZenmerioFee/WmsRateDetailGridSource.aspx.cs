/*
 * Serves the XML grid data for warehouse rate detail rows and handles delete and recover actions
 * on them, with the read query value choosing the path. Page_Load copies the session user fields
 * and the query values into fields. For delete or recover it calls DoExcute and writes that
 * plain-text result. For any other read value it calls GetCells and writes the XML with ampersands
 * escaped. GetCells either builds a blank template row for add, or queries wms_rate_detail, copies
 * the result through getStatusNameTable and writes each row's cells in select-list order.
 * GetFEETYPE and GetFEEUNIT supply the editable dropdown cells of the template row.
 */
using System;
using System.Data;
using System.Text;

using CalbeRo.EntityDA;
using CalbeRo.Models;
namespace CalbeRo.ZenmerioFee
{
    public class WmsRateDetailGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Shared data-access helper; DoExcute uses its GetStrSQL to look up the outbound number
        /// before a delete.
        /// </summary>
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.
            EntityDA.T_ALL_DA();
        /// <summary>
        /// Written as the whole response when a delete or recover request lacks either the gid or
        /// the read query value.
        /// </summary>
        private const int iResult = -99;
        private int iShowCount;//表格显示记录数-分页用 ,读取EXIST
        /// <summary>
        /// Set only on the delete/recover path, from the gid and read query values, and handed to
        /// DoExcute.
        /// </summary>
        private string strWmsRateGid;
        private string strHandle;
        private string strReadXmlType = "";
        /// <summary>
        /// Trimmed session USERID, passed to DeleteList as the acting user together with
        /// strShowName.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Parent gid from the id query value; GetCells calls Trim on it, so it has to be present
        /// for every listing request.
        /// </summary>
        public string strParentGID;
        /// <summary>
        /// When non-empty, GetCells lists only the rate rows with this ASSOCIATEDNO instead of
        /// every row under the parent; GetCells dereferences it whenever id is non-empty.
        /// </summary>
        public string strassociatedno;
        public string strGIDS;
        public string strgoodspack; //---货物件数
        public string strgoodname; //---货物名称
        public string strgoodsrksl; //---货物入库量
        public string strcntrno; //---箱号
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Appended verbatim to both listing WHERE clauses, after the parent or associated-number
        /// condition and before ORDER BY.
        /// </summary>
        private string strRange = string.Empty;
        private CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Every session value is optional; a missing key leaves the field null instead of
            // failing here.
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
            // int.Parse throws on a non-numeric showcount, so the request fails before any
            // response is written.
            if (Request.QueryString["showcount"] != null)
            {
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
                System.Text.UnicodeEncoding conv1 = new System.Text.UnicodeEncoding();
                strgoodname = conv1.GetString(conv1.GetBytes(System.Text.RegularExpressions.
                    Regex.Unescape(Request.QueryString["goodname"].ToString().Trim())));
            }
            if (Request.QueryString["cntrno"] != null)
            {
                System.Text.UnicodeEncoding conv1 = new System.Text.UnicodeEncoding();
                strcntrno = conv1.GetString(conv1.GetBytes(System.Text.RegularExpressions.
                    Regex.Unescape(Request.QueryString["cntrno"].ToString().Trim())));
            }

            //若不含参数则返回-2
            if (strReadXmlType.Equals("") == false)
            {
                // Delete and recover answer with plain text; every other non-empty read value is
                // handled as a grid request and answered with XML.
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    // Both values are read raw from the query string here, so DoExcute compares
                    // the untrimmed read value against delete and recover.
                    strWmsRateGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];
                    if (strWmsRateGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string flat = DoExcute(strWmsRateGid, strHandle);
                        Response.Write(flat);
                    }
                }
                else
                {
                    // GetCells emits no entities itself, so every & escaped here comes from cell
                    // text; a remark A&B, for example, is sent as A&amp;B.
                    string strCells = "";
                    strCells = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";
                    strCells = strCells.Replace("&", "&amp;");
                    Response.Write(strCells);
                }
            }
            else
            {

                // Without a read value the only output is -2.
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }

        /// <summary>
        /// Returns the text sent to the client. For delete: 1 on success, -3 when DeleteList fails,
        /// and 0 when the gid is blank. For recover: a comma-joined row, or -3. Any other handle
        /// gives an empty string.
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string strResult = "";
            CalbeRo.EntityDA.WmsRateDetailDA fDA = new CalbeRo.EntityDA.WmsRateDetailDA();


            if (tempHandle == "delete")
            {
                int result = 0;

                if (tempGid.Trim().Equals("") == false)
                {
                    // Turns a comma-separated gid list into a quoted SQL IN list, doubling quotes
                    // first; a,b'c becomes 'a','b''c'.
                    tempGid = "'" + tempGid.Replace("'", "''").Replace(",", "','") + "'";
                    // Takes the outbsno of an outbound detail line that the selected rates are
                    // associated with; because of top 1, a single number is passed on even when
                    // the rates point at several detail lines.
                    string outbsno = T_ALL_DA.GetStrSQL("outbsno", "select top 1 outbsno from wms_out_detail where gid in (select ASSOCIATEDNO from wms_rate_detail where gid in(" + tempGid + "))");
                    // DeleteList receives the quoted list, the acting user id and display name,
                    // and that outbsno; its boolean decides between 1 and -3.
                    bool flag = fDA.DeleteList(tempGid.Trim(), strUserID, strShowName, outbsno);
                    if (flag == true)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = -3;
                    }
                }
                strResult = result.ToString();
            }
            else if (tempHandle == "recover")
            {
                if (tempGid.Trim().Equals("") == false)
                {
                    // The new entity is replaced at once by GetModel's result; a null result means
                    // no row matched and yields -3.
                    CalbeRo.Models.WmsRateDetailEntity fModel = new CalbeRo.Models.WmsRateDetailEntity();
                    fModel = fDA.GetModel(tempGid);
                    if (fModel != null)
                    {
                        // Field order follows the grid row built by GetCells: gid, the leading 0
                        // cell, grade, 收/付, the two dates, scale, unit, price, GOODSPFSL, OUTFEE
                        // and remark. Creator and creation time come where the grid shows modifier
                        // and modification time, and ASSOCIATEDNO is last. Values are joined with
                        // bare commas and are not quoted.
                        StringBuilder sb = new StringBuilder();
                        sb.Append(fModel.GID + ",");
                        sb.Append("0,");
                        sb.Append(fModel.FEEGRADE + ",");
                        // Only FEETYPE 1 maps to 收; any other value, 2 included, is shown as 付,
                        // the same mapping GetCells uses.
                        if (fModel.FEETYPE == 1)
                        {
                            sb.Append("收,");
                        }
                        else
                        {
                            sb.Append("付,");
                        }
                        sb.Append(fModel.STARTBILLINGDATE + ",");
                        sb.Append(fModel.ENDBILLINGDATE + ",");
                        sb.Append(fModel.FEESCALE + ",");
                        sb.Append(fModel.FEEUNIT + ",");
                        sb.Append(fModel.FEEPRICE + ",");
                        sb.Append(fModel.GOODSPFSL + ",");
                        sb.Append(fModel.OUTFEE + ",");
                        sb.Append(fModel.REMARK + ",");
                        sb.Append(fModel.CREATEUSER + ",");
                        sb.Append(fModel.CREATETIME + ",");
                        sb.Append(fModel.ASSOCIATEDNO);

                        strResult = sb.ToString();
                    }
                    else
                    {
                        strResult = "-3";
                    }
                }
                else
                {
                    strResult = "-3";
                }
            }

            return strResult;
        }

        /// <summary>
        /// Branches on the strReadXmlType field, not on the readXmlType parameter; Page_Load passes
        /// the same value for both.
        /// </summary>
        private string GetCells(int iShowCount, string readXmlType)
        {
            CalbeRo.EntityDA.WmsRateDetailDA fDA = new CalbeRo.EntityDA.WmsRateDetailDA();
            CalbeRo.EntityDA.WmsRateDetailDA fpda = new CalbeRo.EntityDA.WmsRateDetailDA();
            // exist answers 1 at once, without querying.
            if (strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            if (strReadXmlType.Equals("add") == true)
            {

                // Template for a new row, with a fresh Guid as id: 0, grade 1, a 收/付 dropdown
                // defaulting to 收, three blanks for dates and scale, and a 吨天 unit dropdown. Zero
                // placeholders follow for price, GOODSPFSL and OUTFEE, then four blanks. That
                // makes fourteen cells, as many as a listed row, in the same positions.
                StringBuilder sbXmlHead = new StringBuilder();
                sbXmlHead.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sbXmlHead.Append("<rows>");
                sbXmlHead.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                sbXmlHead.Append("<cell>0</cell>");
                sbXmlHead.Append("<cell>1</cell>");
                string strFEETYPE = GetFEETYPE("收");
                if (strFEETYPE.Trim() == "")
                {
                    sbXmlHead.Append("<cell>收</cell>");
                }
                else
                {
                    sbXmlHead.Append(strFEETYPE);
                }

                sbXmlHead.Append("<cell></cell>");
                sbXmlHead.Append("<cell></cell>");
                sbXmlHead.Append("<cell></cell>");

                strFEETYPE = GetFEEUNIT("吨天");
                if (strFEETYPE.Trim() == "")
                {
                    sbXmlHead.Append("<cell>吨天</cell>");
                }
                else
                {
                    sbXmlHead.Append(strFEETYPE);
                }

                sbXmlHead.Append("<cell>0.00</cell>");
                sbXmlHead.Append("<cell>0.0000</cell>");
                sbXmlHead.Append("<cell>0.00</cell>");
                sbXmlHead.Append("<cell></cell>");
                sbXmlHead.Append("<cell></cell>");
                sbXmlHead.Append("<cell></cell>");
                sbXmlHead.Append("<cell></cell>");
                sbXmlHead.Append("</row>");
                sbXmlHead.Append("</rows>");
                return sbXmlHead.ToString();
            }
            else
            {
                if (strReadXmlType.Equals("exist") == false)
                {
                    DataTable dtValue = new DataTable();

                    string strSQL = "";
                    // With no parent gid the query uses WHERE 1<0, so it returns no rows and the
                    // response is just an empty rows element.
                    if (strParentGID.ToString().Trim() == "")
                    {
                        // Select-list order fixes the column indexes used below. 0 GID, 1
                        // FEEGRADE, 2 FEETYPE, 3–4 dates as yyyy-mm-dd (style 20 cut to 10
                        // characters), 5 FEESCALE, 6 FEEUNIT, 7 FEEPRICE, 8 GOODSPFSL, 9 OUTFEE,
                        // 10 REMARK, 11 modifier SHOWNAME from [user], 12 MODIFIEDTIME, 13
                        // ASSOCIATEDNO.
                        strSQL = " SELECT GID,FEEGRADE,FEETYPE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,FEESCALE,FEEUNIT,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=wms_rate_detail.MODIFIEDUSER),MODIFIEDTIME,ASSOCIATEDNO FROM wms_rate_detail WHERE 1<0";
                    }
                    else
                    {

                        if (strassociatedno.ToString().Trim() == "")
                        {
                            // Lists the rates of every outbound detail line whose OUTBSNO is the
                            // bsno of the wms_out row with this gid. Rows are sorted by detail
                            // line, fee type, grade and creation time, and quotes in the gid are
                            // doubled.
                            strSQL = " SELECT GID,FEEGRADE,FEETYPE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,FEESCALE,FEEUNIT,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=wms_rate_detail.MODIFIEDUSER),MODIFIEDTIME,ASSOCIATEDNO FROM wms_rate_detail WHERE 1=1 and ASSOCIATEDNO in (select GID from wms_out_detail where OUTBSNO in (select bsno from wms_out where gid='" + strParentGID.ToString().Trim().Replace("'", "''") + "'))" + strRange + " ORDER BY ASSOCIATEDNO,FEETYPE,FEEGRADE,CREATETIME";
                        }
                        else
                        {
                            // Lists only the rates of the one detail line named by associatedno.
                            strSQL = " SELECT GID,FEEGRADE,FEETYPE,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,FEESCALE,FEEUNIT,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=wms_rate_detail.MODIFIEDUSER),MODIFIEDTIME,ASSOCIATEDNO FROM wms_rate_detail WHERE 1=1 and ASSOCIATEDNO='" + strassociatedno.ToString().Trim().Replace("'", "''") + "'" + strRange + " ORDER BY ASSOCIATEDNO,FEETYPE,FEEGRADE,CREATETIME";
                        }
                    }


                    // The first table of the query result is copied column by column before the
                    // rows are written.
                    dtValue = getStatusNameTable(fpda.GetExcuteSql(strSQL).Tables[0]);

                    StringBuilder sbXmlHead = new StringBuilder();
                    sbXmlHead.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    sbXmlHead.Append("<rows>");

                    var row = dtValue.Rows.Count; //行数-用于返回grid行信息
                    // Each row becomes a row element with GID as its id and a constant 0 first
                    // cell; j starts at 1 because column 0 is already used as the id.
                    for (int i = 0; i < row; i++)
                    {
                        var cel = dtValue.Columns.Count; //列数-用于返回grid列信息
                        //加入行属性
                        sbXmlHead.Append("<row id=\"" + dtValue.Rows[i]["GID"].ToString() + "\">");
                        sbXmlHead.Append("<cell>0</cell>");
                        // Cases 1 to 13 match the select list; all except FEETYPE are written as
                        // raw text, and a column added after index 13 would produce no cell.
                        for (int j = 1; j < cel; j++)
                        {
                            switch (j)
                            {
                                case 1:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 2:
                                    string strFEETYPE = dtValue.Rows[i][j].ToString();
                                    // FEETYPE 1 becomes 收, anything else 付, the same mapping
                                    // DoExcute uses for recover.
                                    if (strFEETYPE == "1")
                                    {
                                        sbXmlHead.Append("<cell>收</cell>");
                                    }
                                    else
                                    {
                                        sbXmlHead.Append("<cell>付</cell>");

                                    }

                                    break;
                                case 3:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 4:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 5:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 6:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 7:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 8:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 9:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 10:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 11:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 12:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;
                                case 13:
                                    sbXmlHead.Append("<cell>" + dtValue.Rows[i][j].ToString() + "</cell>");
                                    break;


                            }
                        }
                        sbXmlHead.Append("</row>");

                    }
                    sbXmlHead.Append("</rows>");
                    return sbXmlHead.ToString();
                }

                else
                {
                    return "-3";
                }
            }
        }

        /// <summary>
        /// Editable dropdown cell showing the passed text as its value, followed by options 1 (收)
        /// and 2 (付); the text goes in unescaped.
        /// </summary>
        public string GetFEETYPE(string strFEETYPE)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strFEETYPE);
            sb.Append("<option value=\"1\">收</option>");
            sb.Append("<option value=\"2\">付</option>");
            sb.Append("</cell>");
            return sb.ToString();
        }

        /// <summary>
        /// Same dropdown shape for the fee unit; each option value equals its label, so the chosen
        /// unit is kept as that label text.
        /// </summary>
        public string GetFEEUNIT(string strFEEUNIT)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strFEEUNIT);
            sb.Append("<option value=\"吨天\">吨天</option>");
            sb.Append("<option value=\"吨月\">吨月</option>");
            sb.Append("<option value=\"方天\">方天</option>");
            sb.Append("<option value=\"方月\">方月</option>");
            sb.Append("</cell>");
            return sb.ToString();
        }

        /// <summary>
        /// Copies tempTable into a new table with the same column names, types and values. The
        /// columns are defined when the first row is seen, so an input with no rows gives a table
        /// with no columns.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable tmpTable = tempTable;
            DataTable nTable = new DataTable();
            int num = 0;
            for (int i = 0; i < tmpTable.Rows.Count; i++)
            {
                if (num == 0)
                {
                    for (int j = 0; j < tmpTable.Columns.Count; j++)
                    {
                        DataColumn newDc = new DataColumn();
                        newDc.ColumnName = tmpTable.Columns[j].ColumnName;
                        newDc.DataType = tmpTable.Columns[j].DataType;
                        nTable.Columns.Add(newDc);

                    }
                    num = 1;
                }
                DataRow newDr = nTable.NewRow();
                for (int k = 0; k < tmpTable.Columns.Count; k++)
                {
                    newDr[tmpTable.Columns[k].ColumnName] = tmpTable.Rows[i][k];
                }
                nTable.Rows.Add(newDr);
            }
            return nTable;

        }

    }
}
