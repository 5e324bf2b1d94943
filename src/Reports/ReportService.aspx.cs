/*
 * Serves report print requests. Page_Load reads the caller's identity from the session and the
 * report parameters from the query string into fields. It then picks one print method by the
 * "handle" value and writes that method's returned string to the response. Each print method shown
 * resolves the user's company, finds the user's stored report data source row for one report type,
 * fills its numbered SQL slots with queries for the requested record, and then updates that row or
 * inserts a new one. strUserID and strCompanyID are shared state: the print methods read them, and
 * they overwrite strCompanyID.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Xml.Serialization;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text.RegularExpressions;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// Chooses which print method runs. It is compared by exact, case-sensitive equality
        /// against the literals in Page_Load.
        /// </summary>
        private string strHandle;
        private string strBSNO;
        private string strGIDS;
        private string strFeeGids;
        private string strGainType;
        private string strInvoiceID;
        /// <summary>
        /// Becomes "" when the session has no USERID, so after Page_Load it is never null and the
        /// queries embed an empty id instead.
        /// </summary>
        private string strUserID;
        /// <summary>
        /// Starts from the session's COMPANYID and is replaced by the company lookup in a print
        /// method whenever that lookup returns a GID.
        /// </summary>
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Stays 0 when the request carries no feetype parameter.
        /// </summary>
        private int iFeeType;
        /// <summary>
        /// Holds the search text after escape sequences have been turned into characters, as done
        /// in Page_Load.
        /// </summary>
        private string strSearch;
        private string strBillNO;
        private string strOldModifiedID;
        private string strNewModifiedID;
        /// <summary>
        /// ASP.NET builds a new page instance for each request, so every field starts unset here
        /// and holds only this request's values.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only USERID gets a fallback value. SHOWNAME, COMPANYID and DEPTNAME stay null when
            // they are missing from the session.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                strUserID = "";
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

            // Each query value is copied only when present. An absent parameter leaves its field
            // null, and any handler that requires that field is then skipped.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            if (Request.QueryString["gids"] != null)
            {
                strGIDS = Request.QueryString["gids"].ToString();
            }
            if (Request.QueryString["feegids"] != null)
            {
                strFeeGids = Request.QueryString["feegids"].ToString();
            }
            if (Request.QueryString["feetype"] != null)
            {
                // int.Parse throws FormatException for text such as "abc" and OverflowException
                // past the int range, so a bad feetype fails the whole request. The value "2"
                // yields 2.
                iFeeType = int.Parse(Request.QueryString["feetype"].ToString());
            }
            if (Request.QueryString["gaintype"] != null)
            {
                strGainType = Request.QueryString["gaintype"].ToString();
            }
            if (Request.QueryString["search"] != null)
            {
                System.Text.UnicodeEncoding ue = new UnicodeEncoding();
                strSearch = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            if (Request.QueryString["invoiceid"] != null)
            {
                strInvoiceID = Request.QueryString["invoiceid"].ToString();
            }

            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString();
            }

            if (Request.QueryString["oldfeeid"] != null)
            {
                strOldModifiedID = Request.QueryString["oldfeeid"].ToString();
            }

            if (Request.QueryString["newfeeid"] != null)
            {
                strNewModifiedID = Request.QueryString["newfeeid"].ToString();
            }
            if (Request.QueryString["associatedno"] != null)
            {
                strassociatedno = Request.QueryString["associatedno"].ToString();
            }

            // With no handle, nothing is written and the response body stays empty.
            if (strHandle != null)
            {
                // These are separate ifs rather than else-if, but every literal is distinct, so at
                // most one branch writes per request. A handle that matches no literal, or whose
                // required parameter is null, produces no output.
                if (strHandle == "printseaop" && strBSNO != null)
                {
                    Response.Write(PrintSeaOpReport(strUserID, strBSNO));
                }

                if (strHandle == "printseaopfee" && strBSNO != null)
                {
                    // Passes iFeeType, which is 0 if absent, and strFeeGids, which may still be
                    // null because only strBSNO is checked.
                    Response.Write(PrintSeaOpFeeReport(strUserID, strBSNO, iFeeType, strFeeGids));
                }
                if (strHandle == "printseaebilloflading" && strBSNO != null)
                {
                    Response.Write(PrintSeaeBillOfLadingReport(strUserID, strBSNO));
                }
                if (strHandle == "printseaebusinesschange" && strBSNO != null)
                {
                    Response.Write(PrintSeaeBusinessChangeReport(strUserID, strBSNO));
                }
                if (strHandle == "printseaebusinessintogoods" && strBSNO != null)
                {
                    Response.Write(PrintSeaeBusinessIntoGoodsReport(strUserID, strBSNO));
                }
                if (strHandle == "printseaebusinesssur" && strBSNO != null)
                {
                    Response.Write(PrintSeaeBusinessSurReport(strUserID, strBSNO));
                }
                if (strHandle == "printseaebusinesstruck" && strBSNO != null)
                {
                    Response.Write(PrintSeaeBusinessTruckReport(strUserID, strBSNO));
                }
                if (strHandle == "printseaibusinesstruck" && strBSNO != null)
                {
                    Response.Write(PrintZenmerioBusinessTruckReport(strUserID, strBSNO));
                }
                if (strHandle == "printseaeblissue" && strBSNO != null)
                {
                    Response.Write(PrintSeaeblissueReport(strUserID, strBSNO));
                }
                if (strHandle == "printseaopgain" && strBSNO != null)
                {
                    Response.Write(PrintSeaOpFeeGainReport(strUserID, strBSNO));
                }
                
                // Invoice handles require invoiceid instead of bsno.
                if (strHandle == "printinvoice" && strInvoiceID != null)
                {
                    Response.Write(PrintInvoiceReport(strUserID, strInvoiceID));
                }
                if (strHandle == "printinvoiceapplication" && strInvoiceID != null)
                {
                    Response.Write(PrintInvoiceApplicationReport(strUserID, strInvoiceID));
                }
                

                // Settlement handles are gated on billno.
                if (strHandle == "printrecvappsettle" && strBillNO != null)
                {
                    Response.Write(PrintRecvApplicationSettleReport(strUserID, strBillNO));
                }
                if (strHandle == "printrecvsettle" && strBillNO != null)
                {
                    Response.Write(PrintRecvSettleReport(strUserID, strBillNO));
                }
                if (strHandle == "printrecvsettlelist" && strBillNO != null)
                {
                    // strSearch may be null here, because only strBillNO is required for this
                    // handle.
                    Response.Write(PrintRecvSettleListReport(strUserID, strBillNO,strSearch));
                }
                if (strHandle == "printpaysettlelist" && strBillNO != null)
                {
                    Response.Write(PrintPaySettleListReport(strUserID, strBillNO,strSearch));
                }
                if (strHandle == "printpaysettle" && strBillNO != null)
                {
                    Response.Write(PrintPaySettleReport(strUserID, strBillNO));
                }
                if (strHandle == "printpayappsettle" && strBillNO != null)
                {
                    Response.Write(PrintPayApplicationSettleReport(strUserID, strBillNO));
                }
                // Runs only when both the old and the new fee id are supplied.
                if (strHandle == "printmodify" && strOldModifiedID != null && strNewModifiedID !=null)
                {
                    Response.Write(PrintFeeModifiedReport(strUserID, strOldModifiedID,strNewModifiedID));
                }
                if (strHandle == "printinvoicedetail" && strBillNO != null)
                {
                    Response.Write(PrintInvoiceDetailReport(strUserID, strBillNO));
                }

                if (strHandle == "printseai" && strBSNO != null)
                {
                    Response.Write(PrintZenmerioReport(strUserID, strBSNO));
                }

                if (strHandle == "printwmsin" && strBSNO != null)
                {
                    Response.Write(PrintWmsInReport(strUserID, strBSNO));
                }

                if (strHandle == "printwmszxin" && strBSNO != null)
                {
                    Response.Write(PrintPriteVikInReport(strUserID, strBSNO));
                }
                
                if (strHandle == "printwmsout" && strBSNO != null)
                {
                    Response.Write(PrintWmsOut(strUserID, strBSNO));
                }

                // List and stock handles are gated on the search text rather than on a record
                // number.
                if (strHandle == "printwmsoutlist" && strSearch != null)
                {
                    Response.Write(PrintWmsOutList(strUserID, strSearch));
                }
                if (strHandle == "printwmsoutlist2" && strSearch != null)
                {
                    Response.Write(PrintWmsOutList2(strUserID, strSearch));
                }

                if (strHandle == "printwmsstock" && strSearch != null)
                {
                    Response.Write(PrintWmsStock(strUserID, strSearch));
                }

                // These handles need no query parameter, and the called methods take no arguments.
                if (strHandle == "printrecvfeeauditlist")
                {
                    Response.Write(PrintRecvFeeAuditList());
                }
                //供应商费用(付)审核
                if (strHandle == "printpayfeeauditlist")
                {
                    Response.Write(PrintPayFeeAuditList());
                }
                if (strHandle == "printpayfeeauditreport2")
                {
                    Response.Write(PrintPayFeeAuditReport2());
                }
                //   供应商费用审核打印报告
                if (strHandle == "printpayfeeauditreport")
                {
                    Response.Write(PrintPayFeeAuditReport());
                }
                if (strHandle == "printwmszxininfo")
                {
                    Response.Write(PrintWmszxinInfoReport());
                }
                if (strHandle == "printwmszxoutinfo")
                {
                    Response.Write(PrintWmszxoutInfoReport());
                }

                if (strHandle == "printquotation")
                {
                    Response.Write(PrintQuotationReport());
                }

                if (strHandle == "printwmsinfo")
                {
                    Response.Write(PrintWmsInfoReport());
                }
                //仓储费用查询
                if (strHandle == "printwmsfeequery" && strSearch != null)
                {
                    Response.Write(PrintWmsFeeQuery(strUserID, strSearch));
                }
                //入库、出库明细 打印
                if (strHandle == "printwmsdetail" && strSearch != null)
                {
                    Response.Write(PrintWmsDetail(strUserID, strSearch));
                }

                // The literal has a capital D, so "printwmsdetailstock" in lower case matches
                // nothing.
                if (strHandle == "printwmsDetailstock" && strSearch != null)
                {
                    Response.Write(PrintWmsDetailStock(strUserID, strSearch));
                }

                //入库指令单 打印
                if (strHandle == "printwmsinputinfo")
                {
                    Response.Write(PrintWMSInputInfo());
                }
                // 费用利润单
                if (strHandle == "printfeereport" && strSearch != null)
                {
                    Response.Write(PrintFeeReport(strUserID, strSearch));
                }
            }
        }

        /// <summary>
        /// Stores the invoice-detail queries for one bill number as the user's INVOICEDETAIL data
        /// source. It returns GetJosonResult's output either for the saved row or for empty ids.
        /// </summary>
        private string PrintInvoiceDetailReport(string tempUserID, string tempBillNO)
        {
            string strReturn = "";
            // A null bill number becomes "", and every single quote is doubled. For example, A'1
            // becomes A''1, which the SQL reads as the text A'1 inside its quotes.
            tempBillNO = (tempBillNO ?? "").Replace("'", "''");

            CompanyEntity entity = new CompanyEntity();
            CompanyDA da = new CompanyDA();
            // The lookup uses the tempUserID parameter, while the queries below use the strUserID
            // field. Page_Load passes strUserID, so both hold the same value.
            entity = da.GetCompanyByUserID(tempUserID);
            // When no company GID comes back, strCompanyID keeps the session value, which may be
            // null.
            if (entity.GID != null)
            {
                strCompanyID = entity.GID;
            }

            ReportDBSourceDA dsda = new ReportDBSourceDA();
            ReportDBSourceEntity dsentity = new ReportDBSourceEntity();
            // The user id and type "INVOICEDETAIL" identify the stored row. A GID on the result
            // means a row already exists.
            dsentity = dsda.GetReportDBSourceByUserIDAndType(strUserID, "INVOICEDETAIL");
            int iResult;
            // For an existing row, only the SQL slots are rewritten. Its GID, name and other
            // columns are kept.
            if (dsentity.GID != null)
            {
                // The CASE columns reuse the names AMOUNTCAPITAL and AMOUNT, so each name appears
                // twice. The second copy holds the print override when it is set: PRINTAMOUNT NULL
                // with AMOUNT 500 gives 500, and PRINTAMOUNT 480 gives 480. A null PRINTTITLE
                // becomes ''.
                dsentity.SqlString_1 = " SELECT A.GID, A.INVOICENO, A.BILLNO, A.CUSTOMERNAME, A.INVOICECUSTNAME, A.INVOICEMAKETIME,A.BANK, A.ACCOUNT, A.BSNO, A.VESSELVOYAGE, A.ETD,  A.POL, A.POD, A.FEEITEM, A.AMOUNTLIST, A.AMOUNT, A.AMOUNTCAPITAL, A.CURRENCY, A.REMARK, C.SHOWNAME AS APPLICANT, A.APPLYTIME, B.SHOWNAME AS OPERATOR, A.LICENSECODE, A.TAXCODE, A.INVOICETYPE, A.ISDELETE, A.DELETEOPERATOR, A.DELETETIME,A.ISNEEDPRINT, A.ISNEEDFEE, A.OPERATETIME, A.MBLNO,  CASE WHEN A.PRINTCAPITAL IS NULL THEN A.AMOUNTCAPITAL ELSE A.PRINTCAPITAL END AS AMOUNTCAPITAL,  CASE WHEN A.PRINTAMOUNT IS NULL THEN A.AMOUNT ELSE A.PRINTAMOUNT END AS AMOUNT,ISNULL(A.PRINTTITLE,'') AS PRINTTITLE  FROM ch_fee_invoice AS A LEFT JOIN [user] AS B ON A.OPERATOR = B.GID LEFT JOIN [user] AS C ON A.APPLICANT = C.GID WHERE A.BILLNO = '" + tempBillNO + "' ";
                // Fee-operation rows for the same bill, filtered to CATEGORY 7.
                dsentity.SqlString_2 = " SELECT * FROM ch_fee_do WHERE BILLNO = '" + tempBillNO + "' AND CATEGORY = 7 ";
                // Slots 3 to 6 are cleared so that queries from an earlier save of this row do not
                // stay attached to it.
                dsentity.SqlString_3 = "";
                dsentity.SqlString_4 = "";
                dsentity.SqlString_5 = "";
                dsentity.SqlString_6 = "";
                // Slot 7 loads the current user's profile joined with base info, and slot 8 loads
                // the company row. Both use the shared fields rather than parameters.
                dsentity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                dsentity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Only a result of exactly 1 counts as saved. Any other value returns the
                // empty-argument result.
                iResult = dsda.UpdateReportSql(dsentity);
                if (iResult == 1)
                {
                    strReturn = this.GetJosonResult(strCompanyID, dsentity.GID, strUserID);
                }
                else
                {
                    // On failure, the client gets the result built from three empty strings
                    // instead of the row id.
                    strReturn = this.GetJosonResult("", "", "");
                }
            }
            else
            {
                // The new GUID becomes the row key and is the id returned to the client on
                // success.
                dsentity.GID = Guid.NewGuid().ToString();
                dsentity.ReportID = "";
                dsentity.Name = "";
                dsentity.Description = "";
                // Type must equal the string used in the lookup above. Otherwise the next print
                // will not find this row and will insert another one.
                dsentity.Type = "INVOICEDETAIL";
                dsentity.CreateUser = strUserID;
                dsentity.UserID = strUserID;
                // The query text matches the update branch word for word, so any change has to be
                // made in both branches.
                dsentity.SqlString_1 = " SELECT A.GID, A.INVOICENO, A.BILLNO, A.CUSTOMERNAME, A.INVOICECUSTNAME, A.INVOICEMAKETIME,A.BANK, A.ACCOUNT, A.BSNO, A.VESSELVOYAGE, A.ETD,  A.POL, A.POD, A.FEEITEM, A.AMOUNTLIST, A.AMOUNT, A.AMOUNTCAPITAL, A.CURRENCY, A.REMARK, C.SHOWNAME AS APPLICANT, A.APPLYTIME, B.SHOWNAME AS OPERATOR, A.LICENSECODE, A.TAXCODE, A.INVOICETYPE, A.ISDELETE, A.DELETEOPERATOR, A.DELETETIME,A.ISNEEDPRINT, A.ISNEEDFEE, A.OPERATETIME, A.MBLNO,  CASE WHEN A.PRINTCAPITAL IS NULL THEN A.AMOUNTCAPITAL ELSE A.PRINTCAPITAL END AS AMOUNTCAPITAL,  CASE WHEN A.PRINTAMOUNT IS NULL THEN A.AMOUNT ELSE A.PRINTAMOUNT END AS AMOUNT,ISNULL(A.PRINTTITLE,'') AS PRINTTITLE  FROM ch_fee_invoice AS A LEFT JOIN [user] AS B ON A.OPERATOR = B.GID LEFT JOIN [user] AS C ON A.APPLICANT = C.GID WHERE A.BILLNO = '" + tempBillNO + "' ";
                dsentity.SqlString_2 = " SELECT * FROM ch_fee_do WHERE BILLNO = '" + tempBillNO + "' AND CATEGORY = 7 ";
                dsentity.SqlString_3 = "";
                dsentity.SqlString_4 = "";
                dsentity.SqlString_5 = "";
                dsentity.SqlString_6 = "";
                dsentity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                dsentity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Insert and update share the same success test, so a caller cannot tell from the
                // result which branch ran.
                iResult = dsda.InsertReportDBSource(dsentity);
                if (iResult == 1)
                {
                    strReturn = this.GetJosonResult(strCompanyID, dsentity.GID, strUserID);

                }
                else
                {
                    strReturn = this.GetJosonResult("", "", "");
                }
            }
            return strReturn;
        }

        /// <summary>
        /// Stores two fee-modification queries, one for the old record and one for the new, under
        /// the user's FEEMODIFIED data source. It returns GetJosonResult output just as the invoice
        /// method does.
        /// </summary>
        private string PrintFeeModifiedReport(string tempUserID, string tempOldModifiedID ,string tempNewModifiedID)
        {
            string strReturn = "";
            // Both ids are null-defaulted and quote-doubled the same way as the bill number
            // elsewhere, since both are embedded in quoted SQL literals.
            tempOldModifiedID = (tempOldModifiedID ?? "").Replace("'", "''");
            tempNewModifiedID = (tempNewModifiedID ?? "").Replace("'", "''");

            CompanyEntity entity = new CompanyEntity();
            CompanyDA da = new CompanyDA();
            entity = da.GetCompanyByUserID(tempUserID);
            // As in the other print methods, strCompanyID is replaced only when the lookup yields
            // a GID.
            if (entity.GID != null)
            {
                strCompanyID = entity.GID;
            }

            ReportDBSourceDA dsda = new ReportDBSourceDA();
            ReportDBSourceEntity dsentity = new ReportDBSourceEntity();
            // The type string here must match the Type assigned in the insert branch below, or a
            // second row would be created.
            dsentity = dsda.GetReportDBSourceByUserIDAndType(strUserID, "FEEMODIFIED");
            int iResult;
            if (dsentity.GID != null)
            {
                // TYPE 1 is labelled as a receivable fee, and every other value, NULL included, as
                // a payable fee. APPLYTYPE 1 is labelled as the original value, and anything else
                // as the new value. For example, TYPE 2 with APPLYTYPE 1 gives 应付费用 and 原始值.
                dsentity.SqlString_1 = " SELECT A.GID, CASE WHEN A.TYPE = 1 THEN '应收费用' ELSE '应付费用' END AS FEETYPE,A.TYPE,CASE WHEN A.APPLYTYPE = 1 THEN '原始值' ELSE '新值' END AS APPLYTYPENAME, A.APPLYTYPE,A.REASON, A.FEEID, A.BSNO, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.AMOUNT, A.CURRENCY, A.FRT, A.COMMISSIONRATE, A.EXCHANGERATE,  A.ISADVANCEDPAY, B.SHOWNAME AS AUDITUSER,A.AUDITTIME, C.SHOWNAME AS APPLYUSER, A.APPLYTIME, A.APPLYSTATUS, A.REMARK, A.GROUPID  FROM ch_fee_modify as A LEFT JOIN [user] as B ON A.AUDITUSER = B.GID LEFT JOIN [user] as C ON A.APPLYUSER = C.GID WHERE A.GID = '" + tempOldModifiedID + "'";
                // The same query as slot 1 but keyed by the new id, so the report can set the two
                // records side by side. The left joins keep the row even when the audit or apply
                // user is missing, leaving those names null.
                dsentity.SqlString_2 = " SELECT A.GID, CASE WHEN A.TYPE = 1 THEN '应收费用' ELSE '应付费用' END AS FEETYPE,A.TYPE,CASE WHEN A.APPLYTYPE = 1 THEN '原始值' ELSE '新值' END AS APPLYTYPENAME, A.APPLYTYPE,A.REASON, A.FEEID, A.BSNO, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.AMOUNT, A.CURRENCY, A.FRT, A.COMMISSIONRATE, A.EXCHANGERATE,  A.ISADVANCEDPAY, B.SHOWNAME AS AUDITUSER,A.AUDITTIME, C.SHOWNAME AS APPLYUSER, A.APPLYTIME, A.APPLYSTATUS, A.REMARK, A.GROUPID  FROM ch_fee_modify as A LEFT JOIN [user] as B ON A.AUDITUSER = B.GID LEFT JOIN [user] as C ON A.APPLYUSER = C.GID WHERE A.GID = '" + tempNewModifiedID + "'";
                // The unused slots are blanked so that earlier queries on this row are
                // overwritten.
                dsentity.SqlString_3 = "";
                dsentity.SqlString_4 = "";
                dsentity.SqlString_5 = "";
                dsentity.SqlString_6 = "";
                dsentity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                dsentity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // An existing row is updated in place, so repeated prints of this report type for
                // one user keep reusing the same GID.
                iResult = dsda.UpdateReportSql(dsentity);
                if (iResult == 1)
                {
                    strReturn = this.GetJosonResult(strCompanyID, dsentity.GID, strUserID);
                }
                else
                {
                    strReturn = this.GetJosonResult("", "", "");
                }
            }
            else
            {
                // A new row is created only when the lookup found none for this user and type.
                dsentity.GID = Guid.NewGuid().ToString();
                dsentity.ReportID = "";
                dsentity.Name = "";
                dsentity.Description = "";
                dsentity.Type = "FEEMODIFIED";
                dsentity.CreateUser = strUserID;
                dsentity.UserID = strUserID;
                // Slots 1 and 2 repeat the update branch's queries and must be kept identical to
                // them.
                dsentity.SqlString_1 = " SELECT A.GID, CASE WHEN A.TYPE = 1 THEN '应收费用' ELSE '应付费用' END AS FEETYPE,A.TYPE,CASE WHEN A.APPLYTYPE = 1 THEN '原始值' ELSE '新值' END AS APPLYTYPENAME, A.APPLYTYPE,A.REASON, A.FEEID, A.BSNO, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.AMOUNT, A.CURRENCY, A.FRT, A.COMMISSIONRATE, A.EXCHANGERATE,  A.ISADVANCEDPAY, B.SHOWNAME AS AUDITUSER,A.AUDITTIME, C.SHOWNAME AS APPLYUSER, A.APPLYTIME, A.APPLYSTATUS, A.REMARK, A.GROUPID  FROM ch_fee_modify as A LEFT JOIN [user] as B ON A.AUDITUSER = B.GID LEFT JOIN [user] as C ON A.APPLYUSER = C.GID WHERE A.GID = '" + tempOldModifiedID + "'";
                dsentity.SqlString_2 = " SELECT A.GID, CASE WHEN A.TYPE = 1 THEN '应收费用' ELSE '应付费用' END AS FEETYPE,A.TYPE,CASE WHEN A.APPLYTYPE = 1 THEN '原始值' ELSE '新值' END AS APPLYTYPENAME, A.APPLYTYPE,A.REASON, A.FEEID, A.BSNO, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.AMOUNT, A.CURRENCY, A.FRT, A.COMMISSIONRATE, A.EXCHANGERATE,  A.ISADVANCEDPAY, B.SHOWNAME AS AUDITUSER,A.AUDITTIME, C.SHOWNAME AS APPLYUSER, A.APPLYTIME, A.APPLYSTATUS, A.REMARK, A.GROUPID  FROM ch_fee_modify as A LEFT JOIN [user] as B ON A.AUDITUSER = B.GID LEFT JOIN [user] as C ON A.APPLYUSER = C.GID WHERE A.GID = '" + tempNewModifiedID + "'";
                dsentity.SqlString_3 = "";
                dsentity.SqlString_4 = "";
                dsentity.SqlString_5 = "";
                dsentity.SqlString_6 = "";
                dsentity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                dsentity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // The insert result is judged by the same rule as the update: only 1 means
                // success.
                iResult = dsda.InsertReportDBSource(dsentity);
                if (iResult == 1)
                {
                    strReturn = this.GetJosonResult(strCompanyID, dsentity.GID, strUserID);

                }
                else
                {
                    strReturn = this.GetJosonResult("", "", "");
                }
            }
            return strReturn;
        
        }

        /// <summary>
        /// Stores the pay-application settlement queries for one bill number under PAYAPPSETTLE,
        /// using the same find, then update-or-insert, flow as the other print methods.
        /// </summary>
        private string PrintPayApplicationSettleReport(string tempUserID, string tempBillNO)
        {
            string strReturn = "";
            // The bill number is embedded three times below, always after this null default and
            // quote doubling.
            tempBillNO = (tempBillNO ?? "").Replace("'", "''");

            CompanyEntity entity = new CompanyEntity();
            CompanyDA da = new CompanyDA();
            entity = da.GetCompanyByUserID(tempUserID);
            if (entity.GID != null)
            {
                strCompanyID = entity.GID;
            }

            ReportDBSourceDA dsda = new ReportDBSourceDA();
            ReportDBSourceEntity dsentity = new ReportDBSourceEntity();
            // The lookup keys on strUserID and the type literal. A found GID selects the update
            // branch.
            dsentity = dsda.GetReportDBSourceByUserIDAndType(strUserID, "PAYAPPSETTLE");
            int iResult;
            if (dsentity.GID != null)
            {
                // string.Format puts the already quote-doubled bill number into {0}. The inner
                // joins drop an application that has no fee-operation rows or no matching
                // VW_Settlement row. applicantname takes the first non-deleted user with that GID,
                // or null if there is none.
                dsentity.SqlString_1 = string.Format("SELECT *,applicantname=(select top 1 SHOWNAME from [user] where GID=a.applicant and ISDELETED=0) FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN VW_Settlement as C ON B.BSNO = C.BSNO WHERE A.BILLNO = '{0}' ", tempBillNO);
                // Lists each fee line with its contract, joining import_main on contractno equal
                // to the fee-operation BSNO, sorted by HTH and then fee name. feetype 1 shows 收,
                // and any other value shows 付. Rows without a company still appear because of the
                // left join.
                dsentity.SqlString_2 = "select M.HTH,M.billno,dbo.trimdate(M.arrivaldate) arrivaldate,cd.feename,cd.amount,cd.doamount,c.currency, (case when cd.feetype=1 then '收' else '付' end) as feetype,cc.fullname  from ch_fee_payapplication cp inner join ch_fee_do cd on cd.billno=cp.billno  inner join import_main m on M.contractno=cd.bsno inner join ch_fee c on c.gid=cd.feeid  left join [company] cc on cc.gid=m.company  where cp.billno='" + tempBillNO + "' order by m.hth,cd.feename";
                // ZJ totals doamount over every fee-operation row of the bill, whatever its
                // feetype. Rows of 100 and 250 give 350, and a bill with no rows gives NULL.
                dsentity.SqlString_3 = "select sum(cd.doamount) ZJ from ch_fee_do cd where billno='" + tempBillNO + "'";
                // Slots 4 to 6 are cleared so that no earlier query survives on a reused row.
                dsentity.SqlString_4 = "";
                dsentity.SqlString_5 = "";
                dsentity.SqlString_6 = "";
                dsentity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                dsentity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // An update result other than 1 returns the empty-argument result.
                iResult = dsda.UpdateReportSql(dsentity);
                if (iResult == 1)
                {
                    strReturn = this.GetJosonResult(strCompanyID, dsentity.GID, strUserID);
                }
                else
                {
                    strReturn = this.GetJosonResult("", "", "");
                }
            }
            else
            {
                // A fresh GUID keys the new row and is returned on success.
                dsentity.GID = Guid.NewGuid().ToString();
                dsentity.ReportID = "";
                dsentity.Name = "";
                dsentity.Description = "";
                // The Type must equal the lookup string, "PAYAPPSETTLE", so that later prints find
                // and update this row.
                dsentity.Type = "PAYAPPSETTLE";
                dsentity.CreateUser = strUserID;
                dsentity.UserID = strUserID;
                // Slots 1 to 3 duplicate the update branch and must change together with it.
                dsentity.SqlString_1 = string.Format("SELECT *,applicantname=(select top 1 SHOWNAME from [user] where GID=a.applicant and ISDELETED=0) FROM ch_fee_payapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN VW_Settlement as C ON B.BSNO = C.BSNO WHERE A.BILLNO = '{0}' ", tempBillNO);
                dsentity.SqlString_2 = "select M.HTH,M.billno,dbo.trimdate(M.arrivaldate) arrivaldate,cd.feename,cd.amount,cd.doamount,c.currency, (case when cd.feetype=1 then '收' else '付' end) as feetype,cc.fullname  from ch_fee_payapplication cp inner join ch_fee_do cd on cd.billno=cp.billno  inner join import_main m on M.contractno=cd.bsno inner join ch_fee c on c.gid=cd.feeid  left join [company] cc on cc.gid=m.company  where cp.billno='" + tempBillNO + "' order by m.hth,cd.feename";
                dsentity.SqlString_3 = "select sum(cd.doamount) ZJ from ch_fee_do cd where billno='" + tempBillNO + "'";
                dsentity.SqlString_4 = "";
                dsentity.SqlString_5 = "";
                dsentity.SqlString_6 = "";
                dsentity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                dsentity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Success again means exactly 1 from the data access call. Otherwise the three
                // empty arguments are used.
                iResult = dsda.InsertReportDBSource(dsentity);
                if (iResult == 1)
                {
                    strReturn = this.GetJosonResult(strCompanyID, dsentity.GID, strUserID);

                }
                else
                {
                    strReturn = this.GetJosonResult("", "", "");
                }
            }
            return strReturn;
        
        }
    }
}
