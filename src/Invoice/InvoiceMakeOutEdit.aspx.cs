/*
 * Loads one invoice, chosen by the id query-string value, into the edit form and builds a list of
 * the business records it covers. GetInvoiceInfo copies the stored invoice fields into text boxes,
 * check boxes and hidden inputs. Page_Load then queries the settlement view for each business
 * number linked to the invoice through its bill number and writes the rows into a JSON-like
 * string. It adds one direct-invoicing entry when the fee-item XML, parsed by GetFeeDoXml, holds
 * an item whose Orig is 2. The finished string goes into the h_opcache hidden field, and without
 * an id nothing is loaded.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text;
using System.Collections.Generic;
using System.Xml;

namespace CalbeRo.Invoice
{
    public partial class InvoiceMakeOutEdit : System.Web.UI.Page
    {
        #region 变量
        /// <summary>
        /// Null unless the current request carries an id, in which case Page_Load skips all
        /// loading. A new page object is created per request, so on postbacks the value again comes
        /// only from the query string.
        /// </summary>
        private string strInvoiceGID;//发票ID
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                strInvoiceGID = Request.QueryString["id"].ToString();
                // Echoed into the h_invoiceid hidden input so the id reaches the rendered page.
                h_invoiceid.Value = strInvoiceGID;
            }

            if (strInvoiceGID != null)
            {
                //获取账单信息
                GetInvoiceInfo(strInvoiceGID);

                InvoiceDA tempInvoiceDA = new InvoiceDA();
                // Selects settlement rows whose BSNO appears in ch_fee_do under the invoice's
                // BILLNO, with BSSTATUS 1 shown as locked text. The GID is inlined with single
                // quotes doubled, so a'b becomes 'a''b'. Columns are read by position below, so
                // the select-list order must stay BSNO, BSSTATUS, MBLNO, HBLNO, CUSTNO, INPUTBY,
                // CREATETIME.
                string strSql = " (SELECT BSNO,CASE WHEN BSSTATUS = 1 THEN '锁定' ELSE '未锁定' END as BSSTATUS,MBLNO,HBLNO,CUSTNO,INPUTBY,CREATETIME" +
                                "  FROM VW_Settlement WHERE BSNO IN " +
                                "(SELECT DISTINCT B.BSNO FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE A.GID = '" + strInvoiceGID.Replace("'", "''") + "'))";
                DataTable tempTable = new DataTable();
                tempTable = tempInvoiceDA.GetExcuteSql(strSql).Tables[0];
                StringBuilder tempSbInfo = new StringBuilder();
                // Opens the text as {opinfo:[ and each entry is appended with a trailing comma;
                // the final comma is removed after the loop.
                tempSbInfo.Append("{");
                tempSbInfo.Append("opinfo:[");
                string invoiceInfo = "";

                for (int i = 0; i < tempTable.Rows.Count; i++)
                {
                    // One entry per row, taken from columns 0 to 6; the bsno key is written
                    // without quotes while the other keys are quoted.
                    tempSbInfo.Append("{bsno:\"" + tempTable.Rows[i][0].ToString() + "\",");
                    tempSbInfo.Append("\"bsstatus\":\"" + tempTable.Rows[i][1].ToString() + "\",");
                    tempSbInfo.Append("\"mblno\":\"" + tempTable.Rows[i][2].ToString() + "\",");
                    tempSbInfo.Append("\"hblno\":\"" + tempTable.Rows[i][3].ToString() + "\",");
                    tempSbInfo.Append("\"custno\":\"" + tempTable.Rows[i][4].ToString() + "\",");
                    tempSbInfo.Append("\"inputby\":\"" + tempTable.Rows[i][5].ToString() + "\",");
                    tempSbInfo.Append("\"ctime\":\"" + tempTable.Rows[i][6].ToString() + "\"},");
                }



                InvoiceEntity invoiceinfo = new InvoiceEntity();
                // The invoice is fetched again here, apart from GetInvoiceInfo, to reach Operator
                // and FeeItem.
                invoiceinfo = tempInvoiceDA.GetInvoiceByGID(strInvoiceGID);
                IList<FeeDoEntity> apeFeeItem = new List<FeeDoEntity>();
                if (invoiceinfo != null)
                {
                    if (invoiceinfo.GID != null)
                    {
                        UserDA tempUserDA = new UserDA();
                        UserEntity tempUserEntity = new UserEntity();
                        // The operator's ShowName becomes the inputby value of the
                        // direct-invoicing entry.
                        tempUserEntity = tempUserDA.GetUserAllByID(invoiceinfo.Operator);
                        apeFeeItem = GetFeeDoXml(invoiceinfo.FeeItem);

                        // The items are scanned only when the fee-item text is non-blank.
                        if (invoiceinfo.FeeItem.Trim() != "")
                        {
                            foreach (FeeDoEntity tempFeeItem in apeFeeItem)
                            {
                                // The first item with Orig equal to 2 adds one handmakeout entry,
                                // stamped with the operator name and the invoice make time. The
                                // break stops the scan, so at most one such entry is added however
                                // many items match.
                                if (tempFeeItem.Orig == 2)
                                {
                                    tempSbInfo.Append("{bsno:\"handmakeout\",");
                                    tempSbInfo.Append("\"bsstatus\":\"直开票\",");
                                    tempSbInfo.Append("\"mblno\":\"\",");
                                    tempSbInfo.Append("\"hblno\":\"\",");
                                    tempSbInfo.Append("\"custno\":\"\",");
                                    tempSbInfo.Append("\"inputby\":\"" + tempUserEntity.ShowName + "\",");
                                    tempSbInfo.Append("\"ctime\":\"" + invoiceinfo.InvoiceMakeTime + "\"}");
                                    tempSbInfo.Append(",");
                                    break;
                                }
                            }
                        }
                    }
                }



                // Strips the trailing comma. For example, rows A and B give {opinfo:[{A},{B},
                // which becomes {opinfo:[{A},{B} and closes as {opinfo:[{A},{B}]}. With no rows
                // and no entry the text {opinfo:[ is kept and closes as {opinfo:[]}.
                if (tempSbInfo.ToString().Trim().EndsWith(","))
                {
                    invoiceInfo = tempSbInfo.ToString().Trim().Substring(0, tempSbInfo.ToString().Trim().Length - 1);
                }
                else
                {
                    invoiceInfo = tempSbInfo.ToString().Trim();
                }

                StringBuilder opcaches = new StringBuilder();
                opcaches.Append(invoiceInfo);
                opcaches.Append("]");
                opcaches.Append("}");
                h_opcache.Value = opcaches.ToString(); 
            }
        }

        /// <summary>
        /// Fills the form from the stored invoice; the controls keep their rendered defaults when
        /// the lookup yields no GID.
        /// </summary>
        private void GetInvoiceInfo(string tempInvoiceGID)
        {
            InvoiceEntity tempInvoiceEntity = new InvoiceEntity();
            InvoiceDA tempInvoiceDA = new InvoiceDA();

            tempInvoiceEntity = tempInvoiceDA.GetInvoiceByGID(tempInvoiceGID);
            if (tempInvoiceEntity.GID != null)
            {
                txt_invoiceno.Value = tempInvoiceEntity.InvoiceNO;

                txt_custno.Value = tempInvoiceEntity.CustomerName;  

                txt_vesselvoyage.Value = tempInvoiceEntity.VesselVoyage;

                txt_makeouttime.Value = tempInvoiceEntity.InvoiceMakeTime.ToString("yyyy-MM-dd hh:mm:ss");

                txt_custno.Value = tempInvoiceEntity.BSNO;

                txt_pod.Value = tempInvoiceEntity.POD;

                txt_pol.Value = tempInvoiceEntity.POL;

                // Bank, account, currency and invoice customer go into hidden inputs, and the
                // matching select lists are not set here.
                h_account.Value = tempInvoiceEntity.Account;

                h_bank.Value = tempInvoiceEntity.Bank;

                h_currency.Value = tempInvoiceEntity.Currency;

                h_invoicecus.Value = tempInvoiceEntity.InvoiceCustName;

                ck_deleted.Checked = tempInvoiceEntity.IsDelete;

                ck_isfee.Checked = tempInvoiceEntity.IsNeedFee;

                ck_isprint.Checked = tempInvoiceEntity.IsNeedPrint;

                h_billno.Value = tempInvoiceEntity.BillNO;
            }
        }

        /// <summary>
        /// 解析账单反馈内容
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private IList<FeeDoEntity> GetFeeDoXml(string strXml)
        {
            // Expects the item elements as children of the first child of the document's first
            // node. Each item has at least six child nodes read by position: FeeID, FeeName,
            // amount, Category, FeeType and Orig.
            XmlDocument xmlDoc = new XmlDocument();
            IList<FeeDoEntity> tempFeedoList = new List<FeeDoEntity>();
            try
            {
                xmlDoc.LoadXml(strXml);
                for (int i = 0; i < xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes.Count; i++)
                {
                    FeeDoEntity UnitInfo = new FeeDoEntity();
                    UnitInfo.FeeID = xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    UnitInfo.FeeName = xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // decimal.Parse and int.Parse use the current culture and throw on empty or
                    // non-numeric text. A missing child node throws as well, so one bad item fails
                    // the whole list.
                    UnitInfo.DoAmount = decimal.Parse(xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[2].InnerText.Trim());//金额
                    UnitInfo.Category = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[3].InnerText.Trim());//类型
                    UnitInfo.FeeType = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    UnitInfo.Orig = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[0].ChildNodes[i].ChildNodes[5].InnerText.Trim());
                    tempFeedoList.Add(UnitInfo);
                }
            }
            catch (Exception ecp)
            {
                // Any load or parse error reaches the caller, and no partial list is returned.
                throw ecp;
            }
            return tempFeedoList;
        }
    }
}
