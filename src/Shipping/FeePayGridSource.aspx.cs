/*
 * Serves an XML grid feed of fee rows from ch_fee, built only when the query string carries a
 * positive type, a non-empty read value and a positive showcount. Page_Load parses those
 * parameters into fields and calls GetCells, which picks one of two FEETYPE filters by type,
 * limits the query with TOP, and turns each row into a row element. Most columns become escaped
 * text cells, while fee name, customer, unit and currency become select cells whose option lists
 * come from the public Get...Cells helpers. The CRM, currency and fee-code helpers query their
 * lookup lists again on every call, so each row repeats those queries. A final regex pass escapes
 * stray ampersands before the XML is written.
 */
namespace CalbeRo.Shipping
{
    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using System;
    using System.Data;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web.UI;

    public class FeePayGridSource : Page
    {
        /// <summary>
        /// 1 selects the first FEETYPE filter in GetCells and any other positive value selects the
        /// second; it stays 0 when the parameter is absent, which suppresses all output.
        /// </summary>
        private int iType;
        /// <summary>
        /// Row limit passed into the SELECT as "top N"; it must be above 0 for Page_Load to produce
        /// output.
        /// </summary>
        private int iShowCount;
        /// <summary>
        /// Page_Load requires this to be non-empty before building the feed.
        /// </summary>
        private string strReadXmlType = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (base.Request.QueryString["type"] != null)
            {
                // int.Parse throws on a non-numeric value, so a malformed type ends the request
                // before anything is written.
                this.iType = int.Parse(base.Request.QueryString["type"].ToString().Trim());
            }
            if (base.Request.QueryString["read"] != null)
            {
                this.strReadXmlType = base.Request.QueryString["read"].ToString().Trim();
            }
            if (base.Request.QueryString["showcount"] != null)
            {
                this.iShowCount = int.Parse(base.Request.QueryString["showcount"].ToString());
            }
            // All three conditions must hold; otherwise the page writes no body of its own.
            if ((this.iType > 0) && (!this.strReadXmlType.Equals("") && (this.iShowCount > 0)))
            {
                string str = "";
                str = this.GetCells(this.iShowCount, this.iType, this.strReadXmlType);
                base.Response.ContentType = "text/xml";
                // The lookahead turns any & not already starting one of the five predefined
                // entities into &amp;, e.g. "A&B" becomes "A&amp;B" while "&lt;" is kept. This
                // matters because the option lists embed database text without
                // SecurityElement.Escape.
                str = Regex.Replace(str, "&(?!(amp|lt|gt|quot|apos);)", "&amp;");
                base.Response.Write(str);
            }
        }

        private string GetCells(int iShowCount, int Type, string readXmlType)
        {
            FeeEntity entity = new FeeEntity();
            FeeDA eda = new FeeDA();
            DataTable table = new DataTable();
            // {0} receives "top N" or nothing and {1} the FEETYPE filter; WHERE 1> 0 is always
            // true, so the filter can start with AND. GetCells switches on column position, so
            // this order is a contract: 0 GID, 2 FEENAME, 3 CUSTOMERNAME, 4 UNIT, 9 CURRENCY, 10
            // EXCHANGERATE.
            string cmdText = " SELECT {0} GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, COMMISSIONRATE, QUANTITY, AMOUNT, CURRENCY,  EXCHANGERATE,REMARK " +
				" FROM ch_fee WHERE 1> 0 {1}";
            string sql = "";
            // Reads the fields rather than the parameters, which carry the same values when called
            // from Page_Load. With showcount=20 the text becomes "SELECT top 20 GID, ...".
            if (this.iType == 1)
            {
                sql = (this.iShowCount > 0) ? string.Format(cmdText, "top " + this.iShowCount, " AND FEETYPE like '%收%' ") : string.Format(cmdText, "", " AND FEETYPE like '%收%' ");
            }
            else
            {
                sql = (this.iShowCount > 0) ? string.Format(cmdText, "top " + this.iShowCount, " AND FEETYPE like '%付%' ") : string.Format(cmdText, "", " AND FEETYPE like '%付%' ");
            }
            table = eda.GetExcuteSql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            builder.Append("<rows>");
            int rows = table.Rows.Count;
            for (int i = 0; i < rows; i++)
            {
                int count = table.Columns.Count;
                // GID becomes the row id and is not emitted as a cell, because the column loop
                // starts at 1.
                builder.Append("<row id=\"" + table.Rows[i]["GID"].ToString() + "\">");
                for (int j = 1; j < count; j++)
                {
                    switch (j)
                    {
                        case 2:
                            builder.Append(this.GetFeeCodeCells(table.Rows[i][j].ToString().Trim()));
                            break;

                        case 3:
                            builder.Append(this.GetCRMClientCells(table.Rows[i][j].ToString().Trim()));
                            break;

                        case 4:
                            builder.Append(this.GetUnitCells(table.Rows[i][j].ToString().Trim()));
                            break;

                        case 9:
                            builder.Append(this.GetCurrencyCells(table.Rows[i][j].ToString().Trim()));
                            break;

                        case 10:
                            // After the exchange-rate text cell an extra FRT select cell with an
                            // empty current value is inserted, so each row holds 11 data cells,
                            // this FRT cell and the trailing ch cell.
                            builder.Append("<cell>" + System.Security.SecurityElement.Escape(table.Rows[i][j].ToString()) + "</cell>");
                            builder.Append(this.GetFRTCells(""));
                            break;

                        default:
                            builder.Append("<cell>" + System.Security.SecurityElement.Escape(table.Rows[i][j].ToString()) + "</cell>");
                            break;
                    }
                }
                // Every row ends with an empty cell of type ch.
                builder.Append("<cell type=\"ch\"></cell>");
                builder.Append("</row>");
            }
            builder.Append("</rows>");
            return builder.ToString();
        }

        /// <summary>
        /// Returns an xmlcontent cell whose text is the current value followed by one option per
        /// client with a non-blank NAME, valued by CODENAME and labelled by NAME.
        /// </summary>
        public string GetCRMClientCells(string strClientValue)
        {
            CRMClientDA eda = new CRMClientDA();
            DataTable table = eda.GetCRMClientList().Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("<cell xmlcontent=\"1\">" + strClientValue);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (!table.Rows[i]["NAME"].ToString().Trim().Equals(""))
                {
                    builder.Append("<option value=\"" + table.Rows[i]["CODENAME"].ToString() + "\">" + table.Rows[i]["NAME"].ToString() + "</option>");
                }
            }
            builder.Append("</cell>");
            return builder.ToString();
        }

        /// <summary>
        /// Same shape as the client cell, with options valued by CODENAME and labelled by
        /// DESCRIPTION, and rows with a blank DESCRIPTION skipped.
        /// </summary>
        public string GetCurrencyCells(string strCurrencyValue)
        {
            CurrencyDA eda = new CurrencyDA();
            DataTable table = eda.GetCurrencyList().Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("<cell xmlcontent=\"1\">" + strCurrencyValue);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (!table.Rows[i]["DESCRIPTION"].ToString().Trim().Equals(""))
                {
                    builder.Append("<option value=\"" + table.Rows[i]["CODENAME"].ToString() + "\">" + table.Rows[i]["DESCRIPTION"].ToString() + "</option>");
                }
            }
            builder.Append("</cell>");
            return builder.ToString();
        }

        /// <summary>
        /// Options are valued by NAME and labelled by FULLNAME; rows with a blank NAME are skipped.
        /// </summary>
        public string GetFeeCodeCells(string strFeeCodeValue)
        {
            FeeCodeDA eda = new FeeCodeDA();
            DataTable table = eda.GetFeeCodeList().Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("<cell xmlcontent=\"1\">" + strFeeCodeValue);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (!table.Rows[i]["NAME"].ToString().Trim().Equals(""))
                {
                    builder.Append("<option value=\"" + table.Rows[i]["NAME"].ToString() + "\">" + table.Rows[i]["FULLNAME"].ToString() + "</option>");
                }
            }
            builder.Append("</cell>");
            return builder.ToString();
        }

        /// <summary>
        /// Fixed list of seven unit options, preceded by the row's current value; no database
        /// lookup.
        /// </summary>
        public string GetUnitCells(string strUnitValue)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<cell xmlcontent=\"1\">" + strUnitValue);
            builder.Append("<option value=\"单票\">单票</option>");
            builder.Append("<option value=\"重量\">重量</option>");
            builder.Append("<option value=\"尺码\">尺码</option>");
            builder.Append("<option value=\"TEU\">TEU</option>");
            builder.Append("<option value=\"箱型\">箱型</option>");
            builder.Append("<option value=\"CBM\">CBM</option>");
            builder.Append("<option value=\"BILL\">BILL</option>");
            builder.Append("</cell>");
            return builder.ToString();
        }

        /// <summary>
        /// Three options: a single-space value labelled null, then pp and cc.
        /// </summary>
        public string GetFRTCells(string strFRTValue)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<cell xmlcontent=\"1\">" + strFRTValue);
            builder.Append("<option value=\" \">null</option>");
            builder.Append("<option value=\"pp\">PP</option>");
            builder.Append("<option value=\"cc\">CC</option>");
            builder.Append("</cell>");
            return builder.ToString();
        }
    }
}
