/*
 * Fills the invoice application edit form from the id query value on every request, postbacks
 * included. It copies the application's fields into the form inputs and hidden fields. It then
 * collects the settlement records linked to the application through the bill numbers in ch_fee_do
 * and stores them as a JSON-style array in the hidden h_opcache field. Without an id nothing is
 * loaded.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationEdit : System.Web.UI.Page
    {
        private string strInvoiceAppGID = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                strInvoiceAppGID = Request.QueryString["id"].ToString();

                // The id is copied into a hidden field so it is posted back with the form.
                h_invoiceappid.Value = strInvoiceAppGID;
            }


            if (strInvoiceAppGID != null)
            {
                GetInvoiceInfo(strInvoiceAppGID);

                InvoiceApplicationDA _invoiceApplicationDA = new InvoiceApplicationDA();
                string strSql = "";
                // The subquery gathers the distinct BSNO values of ch_fee_do rows whose BILLNO
                // appears in the application's rows. A BSSTATUS of 1 is shown as 锁定 (locked), and
                // any other value as 未锁定 (unlocked).
                strSql = string.Format(" SELECT BSNO,CASE WHEN BSSTATUS = 1 THEN '锁定' ELSE '未锁定' END as BSSTATUS,MBLNO,HBLNO,CUSTNO,INPUTBY,CREATETIME,OPLBNAME " +
                                       "   FROM VW_Settlement WHERE BSNO IN (SELECT DISTINCT B.BSNO FROM ch_fee_invoiceapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE A.GID ='{0}' )", strInvoiceAppGID.Replace("'", "''"));
                DataTable dtCom = new DataTable();
                dtCom = _invoiceApplicationDA.GetExcuteSql(strSql).Tables[0];

                StringBuilder sbCom = new StringBuilder();

                sbCom.Append("{");
                sbCom.Append("opinfo:[");
                for (int i = 0; i < dtCom.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        // The first object has no leading comma and later ones start with one. The
                        // opinfo and bsno keys are unquoted, so the text is a JavaScript literal
                        // rather than strict JSON. CREATETIME is written with the server's default
                        // DateTime formatting.
                        sbCom.Append("{bsno:\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][0].ToString()) + "\",");
                    }
                    else
                    {
                        sbCom.Append(",{bsno:\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][0].ToString()) + "\",");
                    }

                        sbCom.Append("\"bsstatus\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][1].ToString()) + "\",");

                        sbCom.Append("\"mblno\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][2].ToString()) + "\",");

                        sbCom.Append("\"hblno\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][3].ToString()) + "\",");

                        sbCom.Append("\"custno\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][4].ToString()) + "\",");
                        sbCom.Append("\"inputby\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][5].ToString()) + "\",");
                        sbCom.Append("\"ctime\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][6].ToString()) + "\",");
                        sbCom.Append("\"oplb\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][7].ToString()) + "\"}");
                }
                sbCom.Append("]");
                sbCom.Append("}");

                h_opcache.Value = sbCom.ToString();
            }


        }

        private void GetInvoiceInfo(string tempInvoiceAppGID)
        {
            InvoiceApplicationDA _invoiceApplicationDA = new InvoiceApplicationDA();
            InvoiceApplicationEntity _invoiceApplicationEntity = _invoiceApplicationDA.GetInvoiceApplicationByGID(tempInvoiceAppGID);

            // The form fields are filled only when the returned entity has a GID.
            if (_invoiceApplicationEntity.GID != null)
            {
                txt_invoiceno.Value = _invoiceApplicationEntity.InvoiceNO;

                h_customer.Value = _invoiceApplicationEntity.CustomerName;

                txt_vesselvoyage.Value = _invoiceApplicationEntity.VesselVoyage;

                // ApplyTime is shown as year-month-day followed by hours, minutes and seconds in
                // 24-hour time.
                txt_applytime.Value = _invoiceApplicationEntity.ApplyTime.ToString("yyyy-MM-dd HH:mm:ss");

                txt_mblno.Value = _invoiceApplicationEntity.MBLNO;

                txt_pod.Value = _invoiceApplicationEntity.POD;

                txt_pol.Value = _invoiceApplicationEntity.POL;

                h_currency.Value = _invoiceApplicationEntity.Currency;

                txt_remark.Value = _invoiceApplicationEntity.Remark;

               
                //应开金额

                txt_rmb.Value = (_invoiceApplicationEntity.Currency.Trim().ToUpper().Equals("RMB"))?_invoiceApplicationEntity.ApplyAmount.ToString():"";
                // The amount goes only to the box for the application's currency. A Currency of "
                // usd " trims and upper-cases to USD, which fills txt_usd and leaves txt_rmb
                // empty. Any currency other than RMB or USD leaves both boxes empty.
                txt_usd.Value = (_invoiceApplicationEntity.Currency.Trim().ToUpper().Equals("USD")) ? _invoiceApplicationEntity.ApplyAmount.ToString() : "";
            }
        }
    }
}
