/*
 * Answers grid-data requests for payment settlement applications, settlements and run settlements.
 * Page_Load reads the query string into fields and runs every branch whose handle and required IDs
 * are present; each branch calls one query method and writes its string to the response. Each
 * query method builds a SQL statement with quoted values passed through EscapeSql and runs it
 * through a data-access object. It then serialises the first result table as
 * {rows:[{id:"…",data:["0",…]}]}, where id is column 0 and data holds a constant "0" followed by
 * columns 1 onward, each passed through EncodeText. Only the bill-number fee list passes its table
 * through getStatusNameTable first.
 */
namespace CalbeRo.Settlements
{
    using CalbeRo.EntityDA;
    using System;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI;

    public class PayApplicationGridSource : Page
    {
        private string stroplb;
        private string strBillNO;
        private string strBSNO;
        private string strHandle;
        private string strPaySettleAppID;
        private string strPaySettleID;
        private string strRunSettleID;
        private string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (base.Request.QueryString["handle"] != null)
            {
                // handle is trimmed and lowercased so it matches the lowercase names below
                // regardless of case; runsettleid and paysettleid are trimmed, and the other
                // values are kept exactly as sent.
                this.strHandle = base.Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (base.Request.QueryString["uid"] != null)
            {
                this.strUserID = base.Request.QueryString["uid"].ToString();
            }
            if (base.Request.QueryString["billno"] != null)
            {
                this.strBillNO = base.Request.QueryString["billno"].ToString();
            }
            if (base.Request.QueryString["bsno"] != null)
            {
                this.strBSNO = base.Request.QueryString["bsno"].ToString();
            }
            if (base.Request.QueryString["oplb"] != null)
            {
                this.stroplb = base.Request.QueryString["oplb"].ToString();
            }
            if (base.Request.QueryString["paysettleappid"] != null)
            {
                this.strPaySettleAppID = base.Request.QueryString["paysettleappid"].ToString();
            }
            if (base.Request.QueryString["runsettleid"] != null)
            {
                this.strRunSettleID = base.Request.QueryString["runsettleid"].ToString().Trim();
            }
            if (base.Request.QueryString["paysettleid"] != null)
            {
                this.strPaySettleID = base.Request.QueryString["paysettleid"].ToString().Trim();
            }
            // The branches are separate ifs, so more than one can run: handle=payappfeelist with
            // billno, bsno and paysettleappid all present writes the bill-number fee list and then
            // the application fee list back to back. If no branch matches, nothing is written.
            if (this.strHandle != null)
            {
                if (this.strHandle.Equals("payapporderlist") && (this.strBillNO != null))
                {
                    base.Response.Write(this.GetPayAppSettlementOrderList(this.strBillNO));
                }
                if ((this.strHandle.Equals("payappfeelist") && (this.strBillNO != null)) && (this.strBSNO != null))
                {
                    base.Response.Write(this.GetPayAppSettlementFeeList(this.strBillNO, this.strBSNO));
                }
                // Editing fees needs both paysettleappid and bsno; a blank bsno still passes this
                // check and is handled inside the method.
                if ((this.strHandle.Equals("payappeditfee") && (this.strPaySettleAppID != null)) && (this.strBSNO != null))
                {
                    base.Response.Write(this.GetPaySettleApplicaionEditFeeByGID(this.strPaySettleAppID, this.strBSNO));
                }
                if (this.strHandle.Equals("payappopseaelist") && (this.strPaySettleAppID != null))
                {
                    base.Response.Write(this.GetPaySettleAppOpSeaeList(this.strPaySettleAppID));
                }
                if ((this.strHandle.Equals("payappfeelist") && (this.strPaySettleAppID != null)) && (this.strBSNO != null))
                {
                    base.Response.Write(this.GetPaySettleAppFeeList(this.strPaySettleAppID, this.strBSNO));
                }
                if (this.strHandle.Equals("runsettlelist") && (this.strRunSettleID != null))
                {
                    base.Response.Write(this.GetRunSettleList(this.strRunSettleID));
                }
                // bsno is not required here; when it is absent, EscapeSql returns null, which
                // interpolates as empty text, so the query filters on BSNO = ''.
                if (this.strHandle.Equals("runfeedolist") && (this.strRunSettleID != null))
                {
                    base.Response.Write(this.GetRunFeeDoList(this.strRunSettleID, this.strBSNO));
                }
                if (this.strHandle.Equals("payasettleopseaelist") && (this.strPaySettleID != null))
                {
                    base.Response.Write(this.GetPaySettleOpSeaeList(this.strPaySettleID));
                }
                // As with runfeedolist, a missing bsno turns into an empty BSNO filter.
                if (this.strHandle.Equals("paysettlefeelist") && (this.strPaySettleID != null))
                {
                    base.Response.Write(this.GetPaySettleFeeList(this.strPaySettleID, this.strBSNO));
                }
            }
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside a quoted SQL literal. Null is
        /// returned as null, which string.Format and interpolation both render as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value == null) ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Converts the cell with ToString, so DBNull becomes empty text, then escapes quotes,
        /// backslashes and control characters for a double-quoted JavaScript string. A null
        /// argument would throw, but DataRow cells hold DBNull rather than null.
        /// </summary>
        private static string EncodeText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(value.ToString());
        }

        private string GetPayAppSettlementFeeList(string tempBillNO, string tempBSNO)
        {
            FeePaySettleApplicationDA da = new FeePaySettleApplicationDA();
            // For the same fee, DOAMOUNT sums the DOAMOUNT of non-deleted ch_fee_do rows whose
            // bill number contains DR or CR, and wj is the fee's ch_fee AMOUNT minus that sum. For
            // example, AMOUNT 100 with two such rows of 30 and 20 gives DOAMOUNT 50 and wj 50. A
            // fee with no such rows gets DOAMOUNT 0 and wj equal to its full amount.
            string str = string.Format(" SELECT FEEID as GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,DOAMOUNT=isnull((select sum(DOAMOUNT) from ch_fee_do where (ISDELETED=0 or ISDELETED is null) and (billno like '%DR%' or billno like '%CR%') and feeid in (select feeid from ch_fee_do where billno='{0}') and feeid=a.feeid),0),wj=(select AMOUNT from ch_fee where gid=a.feeid)-isnull((select sum(DOAMOUNT) from ch_fee_do where (ISDELETED=0 or ISDELETED is null) and (billno like '%DR%' or billno like '%CR%') and feeid in (select feeid from ch_fee_do where billno='{0}') and feeid=a.feeid),0),REMARK=(select top 1 REMARK from ch_fee where gid=a.feeid) FROM ch_fee_do as a WHERE BILLNO = '{0}' AND BSNO = '{1}' ", EscapeSql(tempBillNO), EscapeSql(tempBSNO));
            // FEETYPE arrives here as a number, and getStatusNameTable turns it into a text label
            // before serialisation.
            DataTable table = this.getStatusNameTable(da.GetDataSetBySql(str).Tables[0]);
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            // This loop is repeated in every query method below, with the same output shape.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Column 0 becomes the row id and is not repeated inside data.
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                // Every data array starts with this constant cell, so data[k] holds column k for
                // each k of 1 or more.
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    // The last column and the last row omit their trailing comma. Example: a row
                    // (G1, X, 12.5) becomes {id:"G1",data:["0","X","12.5"]}, and an empty table
                    // yields {rows:[]}.
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            // Keys are unquoted, so the result is a JavaScript object literal rather than strict
            // JSON.
            builder.Append("}");
            return builder.ToString();
        }

        private string GetPayAppSettlementOrderList(string tempBillNO)
        {
            FeePaySettleApplicationDA da = new FeePaySettleApplicationDA();
            // Lists orders from VW_Settlement whose BSNO occurs in ch_fee_do under the bill
            // number. Because the filter uses an IN subquery, each view row appears once however
            // many fee records share its BSNO. The condition 1 > 0 is always true.
            string sql = $"(SELECT BSNO,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO FROM VW_Settlement WHERE 1 > 0 AND  BSNO IN (SELECT BSNO FROM ch_fee_do WHERE BILLNO =  '{EscapeSql(tempBillNO)}'))";
            DataTable table = da.GetDataSetBySql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        private string GetPaySettleApplicaionEditFeeByGID(string tempPaySettlementAppID, string tempBSNO)
        {
            FeePaySettleApplicationDA da = new FeePaySettleApplicationDA();
            // A blank or whitespace bsno drops the BSNO filter, so fees of every order on the
            // application are listed. Page_Load has already ensured bsno is not null before this
            // call.
            string str = (tempBSNO.Trim() == "") ? "" : (" AND C.BSNO = '" + EscapeSql(tempBSNO) + "'");
            // Joins the application to fee records by bill number, then to ch_fee by FEEID. In
            // SQL, FEETYPE 1 maps to one label and every other value to the other. A null
            // ORDERAMOUNT counts as 0, so AMOUNT 500 with no ordered amount gives UNODERAMOUNT
            // 500.
            string sql = " SELECT C.GID,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT,  C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.ORDERAMOUNT,0) as ORDERAMOUNT,C.AMOUNT - ISNULL(C.ORDERAMOUNT,0) as UNODERAMOUNT,C.REMARK  FROM ch_fee_do as A INNER JOIN ch_fee_payapplication as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + EscapeSql(tempPaySettlementAppID) + "' " + str;
            DataTable table = new DataTable();
            table = da.GetDataSetBySql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        private string GetPaySettleAppFeeList(string tempPaySettleAppGID, string tempBSNO)
        {
            FeePaySettleApplicationDA da = new FeePaySettleApplicationDA();
            // The LEFT JOIN to ch_fee keeps fee records that have no ch_fee row, leaving B columns
            // null except UNIT, which defaults to 1. ORDERAMOUNT shown is the fee record's
            // ORIGAMOUNT. UNODERAMOUNT is 0 when B.ORDERAMOUNT equals B.AMOUNT and otherwise their
            // difference, e.g. 800 and 300 give 500; if either is null, the comparison fails and
            // the subtraction yields null.
            string sql = $" SELECT A.FEEID,CASE WHEN A.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,A.FEENAME,A.CUSTOMERNAME,ISNULL(B.UNIT,1) AS UNIT,  B.UNITPRICE,B.QUANTITY,B.AMOUNT,B.CURRENCY,A.EXCHANGERATE,A.ORIGAMOUNT AS ORDERAMOUNT, CASE WHEN B.ORDERAMOUNT = B.AMOUNT THEN 0 ELSE B.AMOUNT - B.ORDERAMOUNT END AS UNODERAMOUNT,B.REMARK  FROM ch_fee_do AS A LEFT JOIN ch_fee as B ON A.FEEID = B.GID  INNER JOIN ch_fee_payapplication as C ON A.BILLNO = C.BILLNO  WHERE A.BSNO = '{EscapeSql(tempBSNO)}' AND C.GID = '{EscapeSql(tempPaySettleAppGID)}' ";
            DataTable table = new DataTable();
            table = da.GetDataSetBySql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        private string GetPaySettleAppOpSeaeList(string tempPaySettleAppGID)
        {
            FeePaySettleApplicationDA da = new FeePaySettleApplicationDA();
            // Rows come from joining orders to fee records without DISTINCT, so an order with
            // three fee records on the application appears three times with the same id.
            string sql = $" SELECT A.BSNO,A.CUSTOMERNAME,A.CUSTNO,A.MBLNO,A.HBLNO,A.CUSTOMNO,A.CUSTOMNO2  FROM VW_Settlement AS A INNER JOIN ch_fee_do as B ON A.BSNO = B.BSNO  INNER JOIN ch_fee_payapplication AS C ON B.BILLNO = C.BILLNO  WHERE C.GID = '{EscapeSql(tempPaySettleAppGID)}' ";
            DataTable table = new DataTable();
            table = da.GetDataSetBySql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        private string GetPaySettleFeeList(string tempPaySettleGID, string tempBSNO)
        {
            FeePaySettleApplicationDA da = new FeePaySettleApplicationDA();
            // Same shape as GetPaySettleAppFeeList but linked through ch_fee_settlement by bill
            // number. SETTLEAMOUNT is the fee record's DOAMOUNT. UNODERAMOUNT is AMOUNT minus
            // SETTLEMENT with null turned into 0: 800 and 800 give 0, and a fee record without a
            // ch_fee row also gives 0.
            string sql = $" SELECT A.FEEID,CASE WHEN A.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,A.FEENAME,A.CUSTOMERNAME,ISNULL(B.UNIT,1) AS UNIT,  B.UNITPRICE,B.QUANTITY,B.AMOUNT,B.CURRENCY,A.EXCHANGERATE,A.DOAMOUNT AS SETTLEAMOUNT, isnull(B.AMOUNT - B.SETTLEMENT,0) AS UNODERAMOUNT,B.REMARK  FROM ch_fee_do AS A LEFT JOIN ch_fee as B ON A.FEEID = B.GID  INNER JOIN ch_fee_settlement as C ON A.BILLNO = C.BILLNO  WHERE A.BSNO = '{EscapeSql(tempBSNO)}' AND C.GID = '{EscapeSql(tempPaySettleGID)}' ";
            DataTable table = new DataTable();
            table = da.GetDataSetBySql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        private string GetPaySettleOpSeaeList(string tempPaySettleGID)
        {
            FeePaySettleApplicationDA da = new FeePaySettleApplicationDA();
            // Same columns and row repetition as GetPaySettleAppOpSeaeList, but reached through
            // ch_fee_settlement instead of ch_fee_payapplication; the derived table only wraps the
            // whole view.
            string sql = $" SELECT A.BSNO,A.CUSTOMERNAME,A.CUSTNO,A.MBLNO,A.HBLNO,A.CUSTOMNO,A.CUSTOMNO2  FROM (select * from VW_Settlement) AS A  INNER JOIN ch_fee_do as B ON A.BSNO = B.BSNO  INNER JOIN ch_fee_settlement AS C ON B.BILLNO = C.BILLNO  WHERE C.GID = '{EscapeSql(tempPaySettleGID)}' ";
            DataTable table = new DataTable();
            table = da.GetDataSetBySql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        private string GetRunFeeDoList(string tempRunSettleID, string tempBSNO)
        {
            RunFeeSettlementDA da = new RunFeeSettlementDA();
            // Run-settlement version of the fee list: run_fee_do rows link to run_fee_settlement
            // by RUNSETTLEID rather than by bill number. It applies the same UNIT default and
            // UNODERAMOUNT rule as GetPaySettleAppFeeList.
            string sql = $" SELECT A.FEEID,CASE WHEN A.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,A.FEENAME,A.CUSTOMERNAME,ISNULL(B.UNIT,1) AS UNIT,  B.UNITPRICE,B.QUANTITY,B.AMOUNT,B.CURRENCY,A.EXCHANGERATE,A.ORIGAMOUNT AS ORDERAMOUNT, CASE WHEN B.ORDERAMOUNT = B.AMOUNT THEN 0 ELSE B.AMOUNT - B.ORDERAMOUNT END AS UNODERAMOUNT,B.REMARK  FROM run_fee_do AS A LEFT JOIN ch_fee as B ON A.FEEID = B.GID  INNER JOIN run_fee_settlement as C ON A.RUNSETTLEID = C.GID  WHERE A.BSNO = '{EscapeSql(tempBSNO)}' AND C.GID = '{EscapeSql(tempRunSettleID)}' ";
            DataTable table = new DataTable();
            table = da.GetDataSetBySql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        private string GetRunSettleList(string tempRunSettleID)
        {
            RunFeeSettlementDA da = new RunFeeSettlementDA();
            // Orders of one run settlement, reached through run_fee_do; like the other order
            // lists, an order repeats once per linking fee record.
            string str = $" SELECT A.BSNO,A.CUSTOMERNAME,A.CUSTNO,A.MBLNO,A.HBLNO,A.CUSTOMNO,A.CUSTOMNO2  FROM (select * from VW_Settlement) AS A INNER JOIN run_fee_do as B ON A.BSNO = B.BSNO  INNER JOIN run_fee_settlement AS C ON B.RUNSETTLEID = C.GID  WHERE C.GID = '{EscapeSql(tempRunSettleID)}' ";
            DataTable table = new DataTable();
            table = da.GetDataSetBySql(str).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + EncodeText(table.Rows[i][0]) + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + EncodeText(table.Rows[i][j]) + "\",");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Returns a copy of the table in which FEETYPE holds text instead of a number; every other
        /// column is copied value for value.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable table = tempTable;
            DataTable newTable = new DataTable();
            // Columns are created on the first row only, so an empty input returns a table with no
            // columns at all; the serialiser still writes {rows:[]} for it.
            int columnsCopied = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (columnsCopied == 0)
                {
                    for (int m = 0; m < table.Columns.Count; m++)
                    {
                        DataColumn column;
                        if (table.Columns[m].ColumnName.Equals("FEETYPE"))
                        {
                            column = new DataColumn();
                            column.ColumnName = table.Columns[m].ColumnName;
                            // FEETYPE is retyped to string so the new column can hold the label;
                            // the source's numeric type would not accept the text.
                            column.DataType = Type.GetType("System.String");
                            newTable.Columns.Add(column);
                        }
                        else
                        {
                            column = new DataColumn();
                            column.ColumnName = table.Columns[m].ColumnName;
                            column.DataType = table.Columns[m].DataType;
                            newTable.Columns.Add(column);
                        }
                    }
                    columnsCopied = 1;
                }
                DataRow row = newTable.NewRow();
                for (int n = 0; n < table.Columns.Count; n++)
                {
                    if (table.Columns[n].ColumnName.Equals("FEETYPE"))
                    {
                        // int.Parse runs on the cell text, so a null FEETYPE (DBNull gives empty
                        // text) or a non-integer value throws and fails the whole request.
                        int feeType = int.Parse(table.Rows[i][n].ToString());
                        string str = "";
                        // 1 and 2 map to the two labels; any other integer, e.g. 3, leaves an
                        // empty string in the cell.
                        switch (feeType)
                        {
                            case 1:
                                str = "收";
                                break;

                            case 2:
                                str = "付";
                                break;
                        }
                        row[table.Columns[n].ColumnName] = str;
                    }
                    else
                    {
                        row[table.Columns[n].ColumnName] = table.Rows[i][n];
                    }
                }
                newTable.Rows.Add(row);
            }
            return newTable;
        }
    }
}
