/*
 * Answers grid-data requests from the receivable settlement application screens. Page_Load reads
 * the handle (trimmed and lowercased) and record identifiers from the query string. A series of
 * independent if blocks then each check the handle and their required parameters and write the
 * matching method's output. Each Get method builds a SQL string with quoted values passed through
 * EscapeSql, runs it through FeePaySettleApplicationDA.GetDataSetBySql and serializes the first
 * table as {rows:[{id,data}]}. The id is the first column, and data starts with a constant "0"
 * followed by the remaining columns. With no handle, nothing is written.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;

namespace CalbeRo.Settlements
{
    public class RecvSettleApplicationGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the handle after trimming and lowercasing, so "RecvAppOrderList" and
        /// "recvapporderlist" select the same branch.
        /// </summary>
        string strHandle;
        string strUserID;
        string strBillNO;
        string strBSNO;
        string strPaySettleAppID;
        string strRunSettleID;
        string strPaySettleID;
        string stroplb;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["uid"] != null)
            {
                strUserID = Request.QueryString["uid"].ToString();
            }
            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString();
            }
            if (Request.QueryString["bsno"] != null)//业务单号
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["paysettleappid"] != null)
            {
                strPaySettleAppID = Request.QueryString["paysettleappid"].ToString();
            }
            if (Request.QueryString["runsettleid"] != null)
            {
                strRunSettleID = Request.QueryString["runsettleid"].ToString().Trim();
            }
            if (Request.QueryString["paysettleid"] != null)
            {
                strPaySettleID = Request.QueryString["paysettleid"].ToString().Trim();
            }
            // The blocks are not chained with else, so every block whose conditions hold writes to
            // the same response.
            if (strHandle != null)
            {
                if (strHandle.Equals("recvapporderlist") && strBillNO != null)
                {
                    Response.Write(GetrecvappSettlementOrderList(strBillNO));
                }
                // "recvappfeelist" is tested twice. With billno and bsno it lists fees by bill;
                // with paysettleappid and bsno it lists application fees. When all three are
                // present, both objects are written back to back.
                if (strHandle.Equals("recvappfeelist") && strBillNO != null && strBSNO != null)
                {
                    Response.Write(GetrecvappSettlementFeeList(strBillNO, strBSNO));
                }
                //应收申请指令编辑费用明细

                if (strHandle.Equals("recvappeditfee") && strPaySettleAppID != null && strBSNO != null)
                {
                    // strBSNO must be non-null here but may be empty, in which case the method
                    // drops the BSNO filter.
                    Response.Write(GetPaySettleApplicaionEditFeeByGID(strPaySettleAppID, strBSNO));

                }


                //应收申请操作单号列表
                if (strHandle.Equals("recvappopseaelist") && strPaySettleAppID != null)
                {
                    Response.Write(GetPaySettleAppOpSeaeList(strPaySettleAppID));
                }
                //应收申请费用列表
                if (strHandle.Equals("recvappfeelist") && strPaySettleAppID != null && strBSNO != null)
                {
                    Response.Write(GetPaySettleAppFeeList(strPaySettleAppID, strBSNO));

                }
                //应收结算操作单号列表
                if (strHandle.Equals("payasettleopseaelist") && strPaySettleID != null)//应收付结算中操作单号
                {
                    Response.Write(GetPaySettleOpSeaeList(strPaySettleID));
                }
                //应收付结算费用列表
                if (strHandle.Equals("paysettlefeelist") && strPaySettleID != null)
                {
                    // strBSNO is not checked in this block. When it is absent, string.Format
                    // renders the null as empty text, so the query matches BSNO = ''.
                    Response.Write(GetPaySettleFeeList(strPaySettleID, strBSNO));

                }

            }

        }

        /// <summary>
        /// Doubles single quotes so a value such as O'Neil stays inside its quoted SQL literal.
        /// Null comes back as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        //应收申请一起结算获得截单单号对应的订单列表
        private string GetrecvappSettlementOrderList(string tempBillNO)
        {
            FeePaySettleApplicationDA dalpaysettleD = new FeePaySettleApplicationDA();
            // Finds the BSNO values that ch_fee_do links to the bill number and looks them up in
            // VW_Settlement, sorted by customer and then BSNO.
            string strGetOrderList = string.Format(@"(SELECT BSNO,CUSTOMERNAME,MBLNO,HBLNO FROM VW_Settlement WHERE 1 > 0 AND  BSNO IN (SELECT BSNO FROM ch_fee_do WHERE BILLNO =  '{0}')) order by CUSTOMERNAME,bsno", EscapeSql(tempBillNO));
            DataTable dt = dalpaysettleD.GetDataSetBySql(strGetOrderList).Tables[0];
            StringBuilder result = new StringBuilder();
            result.Append("{");
            result.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // BSNO becomes the id and is not repeated in data. For example, the row (B1, C1,
                // M1, H1) becomes {id:"B1",data:["0","C1","M1","H1"]}.
                result.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                result.Append("data:[");
                result.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        result.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        result.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                // The comma goes only between rows, so zero rows give {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    result.Append("]}");
                }
                else
                {
                    result.Append("]},");
                }
            }
            result.Append("]");
            result.Append("}");
            return result.ToString();
        }
        //应收申请一起结算根据截单单号获取费用列表
        private string GetrecvappSettlementFeeList(string tempBillNO, string tempBSNO)
        {
            FeePaySettleApplicationDA dalpaysettleD = new FeePaySettleApplicationDA();
            // A fully settled fee (AMOUNT-DOAMOUNT=0) shows DOAMOUNT as 0 and wj as the settled
            // amount; otherwise DOAMOUNT is shown as stored and wj is what remains. For example,
            // AMOUNT 500 with DOAMOUNT 500 gives 0 and 500, and AMOUNT 500 with DOAMOUNT 200 gives
            // 200 and 300.
            string strGetOrderList = string.Format(@" SELECT FEEID as GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,(case when AMOUNT-DOAMOUNT=0 then 0 else DOAMOUNT end) as DOAMOUNT,(case when AMOUNT-DOAMOUNT=0 then DOAMOUNT else AMOUNT-DOAMOUNT end) as wj FROM ch_fee_do WHERE BILLNO = '{0}' AND BSNO = '{1}' ", EscapeSql(tempBillNO), EscapeSql(tempBSNO));
            // Converts the numeric FEETYPE into display text before serializing.
            DataTable dt = getStatusNameTable(dalpaysettleD.GetDataSetBySql(strGetOrderList).Tables[0]);
            StringBuilder result = new StringBuilder();
            result.Append("{");
            result.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                result.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                result.Append("data:[");
                result.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        result.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        result.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    result.Append("]}");
                }
                else
                {
                    result.Append("]},");
                }
            }
            result.Append("]");
            result.Append("}");
            return result.ToString();
        }
        /// <summary>
        /// Copies rows into a new table whose FEETYPE column is retyped to string. FEETYPE 1
        /// becomes 收, 2 becomes 付, and any other number becomes an empty string. Columns are
        /// created on the first row, so an empty input yields a table with no columns.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable tempTable1 = tempTable;
            DataTable dt = new DataTable();
            int InitCount = 0;
            for (int i = 0; i < tempTable1.Rows.Count; i++)
            {
                if (InitCount == 0)
                {
                    for (int j = 0; j < tempTable1.Columns.Count; j++)
                    {
                        if (tempTable1.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempTable1.Columns[j].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            dt.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempTable1.Columns[j].ColumnName;
                            dc.DataType = tempTable1.Columns[j].DataType;
                            dt.Columns.Add(dc);
                        }

                    }
                    InitCount = 1;
                }
                DataRow dr = dt.NewRow();
                for (int j = 0; j < tempTable1.Columns.Count; j++)
                {
                    if (tempTable1.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        // A DBNull FEETYPE turns into "" through ToString, and int.Parse then
                        // throws FormatException.
                        int feetype = int.Parse(tempTable1.Rows[i][j].ToString());
                        string strfeetype = "";
                        switch (feetype)
                        {
                            case 1:
                                strfeetype = "收";
                                break;
                            case 2:
                                strfeetype = "付";
                                break;
                        }
                        dr[tempTable1.Columns[j].ColumnName] = strfeetype;
                    }
                    else
                    {
                        dr[tempTable1.Columns[j].ColumnName] = tempTable1.Rows[i][j];
                    }
                }


                dt.Rows.Add(dr);
            }
            return dt;
        }

        //应收申请指令费用编辑获得用费用列表
        private string GetPaySettleApplicaionEditFeeByGID(string tempPaySettlementAppID, string tempBSNO)
        {
            FeePaySettleApplicationDA dalpaysettleD = new FeePaySettleApplicationDA();
            // Trim is safe here because Page_Load only calls this with a non-null BSNO. A blank
            // value leaves the fee list covering every BSNO on the application's bill.
            string strBSNOWhere = tempBSNO.Trim() == "" ? "" : " AND C.BSNO = '" + EscapeSql(tempBSNO) + "'";

            // Goes from the application GID to its bill number, then to the bill's ch_fee_do rows,
            // then to their ch_fee records through FEEID. Any FEETYPE other than 1 shows as 付.
            // UNODERAMOUNT treats a null ORDERAMOUNT as 0, so AMOUNT 800 with no ordered amount
            // gives 800.
            string strGetFeeList = @" SELECT C.GID,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT,  C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.ORDERAMOUNT,0) as ORDERAMOUNT,C.AMOUNT - ISNULL(C.ORDERAMOUNT,0) as UNODERAMOUNT " +
             " FROM ch_fee_do as A INNER JOIN ch_fee_recvapplication as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID " +
             " WHERE B.GID = '" + EscapeSql(tempPaySettlementAppID) + "' " + strBSNOWhere;
            DataTable dt = new DataTable();
            dt = dalpaysettleD.GetDataSetBySql(strGetFeeList).Tables[0];
            StringBuilder strResult = new StringBuilder();
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strResult.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                strResult.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();

        }
        //应收申请获得指令编辑时操作单号列表
        private string GetPaySettleAppOpSeaeList(string tempPaySettleAppGID)
        {
            FeePaySettleApplicationDA dalpaysettleD = new FeePaySettleApplicationDA();
            // Links operation numbers to the application through its bill. There is no DISTINCT,
            // so a BSNO appears once for each matching ch_fee_do row, and grid ids can repeat.
            string strGetOpSea = string.Format(@" SELECT A.BSNO,A.CUSTOMERNAME,A.CUSTNO,A.MBLNO,A.HBLNO,A.CUSTOMNO,A.CUSTOMNO2  FROM VW_Settlement AS A INNER JOIN ch_fee_do as B ON A.BSNO = B.BSNO " +
                " INNER JOIN ch_fee_recvapplication AS C ON B.BILLNO = C.BILLNO " +
                " WHERE C.GID = '{0}' ", EscapeSql(tempPaySettleAppGID));
            DataTable dt = new DataTable();
            dt = dalpaysettleD.GetDataSetBySql(strGetOpSea).Tables[0];

            StringBuilder strResult = new StringBuilder();
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strResult.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                strResult.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();

        }
        private string GetPaySettleOpSeaeList(string tempPaySettleGID)
        {
            FeePaySettleApplicationDA dalpaysettleD = new FeePaySettleApplicationDA();
            // Same shape as the application list, but the bill number comes from
            // ch_fee_settlement, matched by the settlement GID.
            string strGetOpSea = string.Format(@" SELECT A.BSNO,A.CUSTOMERNAME,A.CUSTNO,A.MBLNO,A.HBLNO,A.CUSTOMNO,A.CUSTOMNO2  FROM (select * from VW_Settlement) AS A " 
                + " INNER JOIN ch_fee_do as B ON A.BSNO = B.BSNO " +
                " INNER JOIN ch_fee_settlement AS C ON B.BILLNO = C.BILLNO " +
                " WHERE C.GID = '{0}' ", EscapeSql(tempPaySettleGID));
            DataTable dt = new DataTable();
            dt = dalpaysettleD.GetDataSetBySql(strGetOpSea).Tables[0];

            StringBuilder strResult = new StringBuilder();
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strResult.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                strResult.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();

        }
        //应收申请获得指令编辑时费用列表
        private string GetPaySettleAppFeeList(string tempPaySettleAppGID, string tempBSNO)
        {
            FeePaySettleApplicationDA dalpaysettleD = new FeePaySettleApplicationDA();
            // The LEFT JOIN keeps fee rows that have no ch_fee record; their B columns are null,
            // with UNIT defaulting to 1. The ORDERAMOUNT column actually carries A.ORIGAMOUNT.
            // UNODERAMOUNT is 0 when fully ordered, otherwise AMOUNT minus ORDERAMOUNT: for
            // example, 1000 and 400 give 600, and a null ORDERAMOUNT gives null, written as empty
            // text.
            string strGetFeeList = string.Format(@" SELECT A.FEEID,CASE WHEN A.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,A.FEENAME,A.CUSTOMERNAME,ISNULL(B.UNIT,1) AS UNIT,  B.UNITPRICE,B.QUANTITY,B.AMOUNT,B.CURRENCY,A.EXCHANGERATE,A.ORIGAMOUNT AS ORDERAMOUNT, " +
                " CASE WHEN B.ORDERAMOUNT = B.AMOUNT THEN 0 ELSE B.AMOUNT - B.ORDERAMOUNT END AS UNODERAMOUNT " +
                " FROM ch_fee_do AS A LEFT JOIN ch_fee as B ON A.FEEID = B.GID " +
                " INNER JOIN ch_fee_recvapplication as C ON A.BILLNO = C.BILLNO " +
                " WHERE A.BSNO = '{0}' AND C.GID = '{1}' ", EscapeSql(tempBSNO), EscapeSql(tempPaySettleAppGID));
            DataTable dt = new DataTable();
            dt = dalpaysettleD.GetDataSetBySql(strGetFeeList).Tables[0];
            StringBuilder strResult = new StringBuilder();
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strResult.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                strResult.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();
        }

        private string GetPaySettleFeeList(string tempPaySettleGID, string tempBSNO)
        {
            FeePaySettleApplicationDA dalpaysettleD = new FeePaySettleApplicationDA();
            // SETTLEAMOUNT is the amount ch_fee_do applied. UNODERAMOUNT is AMOUNT minus
            // SETTLEMENT, with null turned into 0: for example, 1000 and 250 give 750, and a fee
            // with no ch_fee row gives 0.
            string strGetFeeList = string.Format(@" SELECT A.FEEID,CASE WHEN A.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,A.FEENAME,A.CUSTOMERNAME,ISNULL(B.UNIT,1) AS UNIT,  B.UNITPRICE,B.QUANTITY,B.AMOUNT,B.CURRENCY,A.EXCHANGERATE,A.DOAMOUNT AS SETTLEAMOUNT, isnull(B.AMOUNT - B.SETTLEMENT,0) AS UNODERAMOUNT " +
              " FROM ch_fee_do AS A LEFT JOIN ch_fee as B ON A.FEEID = B.GID " +
                " INNER JOIN ch_fee_settlement as C ON A.BILLNO = C.BILLNO " +
                " WHERE A.BSNO = '{0}' AND C.GID = '{1}' ", EscapeSql(tempBSNO), EscapeSql(tempPaySettleGID));
            DataTable dt = new DataTable();
            dt = dalpaysettleD.GetDataSetBySql(strGetFeeList).Tables[0];
            StringBuilder strResult = new StringBuilder();
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The id is the FEEID; data starts with the constant "0" and then FEETYPE text
                // through UNODERAMOUNT.
                strResult.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                strResult.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            // When the settlement or BSNO matches nothing, the reply is {rows:[]}.
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();
        }

    }
}
