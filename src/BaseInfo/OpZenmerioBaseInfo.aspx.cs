/*
 * Shows a read-only summary of one business, identified by bsno in the query string, along with
 * its bill-issue history and operation-status history. It also works out the viewer's receivable
 * and payable fee rights. Nothing is loaded unless the query string carries handle. With a bsno,
 * GetOpZenmerioInfo fills the summary cells, and GetSeaImportInfoBlissueSur and GetOpStatus each
 * write a div-based table into their own container. The two rights checks run whenever handle is
 * present and store their results in hidden inputs, so the values are rendered into the page.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Authority;
using System.Collections.Generic;
using System.Text;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.BaseInfo
{
    public class OpZenmerioBaseInfo : System.Web.UI.Page
    {
        #region 参数
        //用户ID号
        private string strUserID;
        /// <summary>
        /// Session company id, passed to both range checks. It stays null if the session lacks
        /// COMPANYID.
        /// </summary>
        private string strCompanyID;
        private string strShowName;
        /// <summary>
        /// Session department name, also passed to both range checks.
        /// </summary>
        private string strDeptName;

        /// <summary>
        /// Lowercased and trimmed, but in this page only whether it is null matters. It gates both
        /// the data loading and the rights checks.
        /// </summary>
        private string strHandle;//操作类型

        /// <summary>
        /// Business number from the query string. It is also copied into h_bsno so it is rendered
        /// into the page and posted back with the form.
        /// </summary>
        private string strBSNO;//业务编号

        #endregion

        #region 控件
        protected HtmlHead Head1;
        protected HtmlGenericControl dvCustnoVal;
        protected HtmlGenericControl dvCustomerVal;
        protected HtmlGenericControl dvCtntotalVal;
        protected HtmlGenericControl dvChannelSaleVal;
        protected HtmlGenericControl dvDischargePortVal;
        protected HtmlGenericControl dvBssourceVal;
        protected HtmlGenericControl dvVesselVal;
        protected HtmlGenericControl dvVoynoVal;
        protected HtmlGenericControl dvKGSVal;
        protected HtmlGenericControl dvNETWEIGHTVal;
        protected HtmlGenericControl dvBlissue;
        protected HtmlGenericControl dvOpStatus;
        protected HtmlGenericControl mygrid_container_recvfee;
        protected HtmlGenericControl mygrid_container_payfee;
        protected HtmlGenericControl dvRMBText;
        protected HtmlGenericControl dvRMBValue;
        protected HtmlGenericControl dvRecvRMBText;
        protected HtmlGenericControl dvRecvRMBVal;
        protected HtmlGenericControl dvPayRMBText;
        protected HtmlGenericControl dvPayRMBVal;
        protected HtmlGenericControl dvRMBProfitText;
        protected HtmlGenericControl dvRMBProfitVal;
        protected HtmlGenericControl dvUSText;
        protected HtmlGenericControl dvUSVal;
        protected HtmlGenericControl dvUSRecvText;
        protected HtmlGenericControl dvUSRecvVal;
        protected HtmlGenericControl dvUSPayText;
        protected HtmlGenericControl dvUSPayVal;
        protected HtmlGenericControl dvUSProfitText;
        protected HtmlGenericControl dvUSProfitVal;
        protected HtmlGenericControl dvOtherCurrencyText;
        protected HtmlGenericControl dvOtherCurrencyVal;
        protected HtmlGenericControl dvOtherCurrencyRecvText;
        protected HtmlGenericControl dvOtherCurrencyRecvVal;
        protected HtmlGenericControl dvOtherCurrencyPayText;
        protected HtmlGenericControl dvOtherCurrencyPayVal;
        protected HtmlGenericControl dvOtherCurrencyProfitText;
        protected HtmlGenericControl dvOtherCurrencyProfitVal;
        protected HtmlGenericControl dvRMBTotalText;
        protected HtmlGenericControl dvRMBTotalVal;
        protected HtmlGenericControl dvRecTotalvText;
        protected HtmlGenericControl dvRecvTotalVal;
        protected HtmlGenericControl dvPayTotalText;
        protected HtmlGenericControl dvPaySumVal;
        protected HtmlGenericControl dvProfitTotalText;
        protected HtmlGenericControl dvProfitTotalVal;
        protected HtmlGenericControl dvProfitRateText;
        protected HtmlGenericControl dvProfitRateVal;
        protected HtmlForm form1;
        protected HtmlInputHidden h_bsno;
        /// <summary>
        /// h_recvauthority and h_payauthority hold, as text, the results of the receivable and
        /// payable range checks. When the user has no operate type for a module, the value is set
        /// to 1 without any check.
        /// </summary>
        protected HtmlInputHidden h_recvauthority;
        protected HtmlInputHidden h_payauthority;
        #endregion

        /// <summary>
        /// Each session value may be missing, and the matching field then stays null and is passed
        /// on as null.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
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

            // ToLower runs before Trim, so for example ' VIEW ' becomes 'view'.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().ToLower().Trim();
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
                this.h_bsno.Value = strBSNO;
            }
            
            // Without handle the page renders with an empty summary and empty tables. With handle
            // but no bsno, only the rights checks run, and they receive a null business number.
            if (strHandle != null)
            {
                if (strBSNO != null)
                {
                    // Each of the three calls fills its own container and none reads another's
                    // output, so their order does not change the result.
                    GetOpZenmerioInfo();

                    GetSeaImportInfoBlissueSur(strBSNO);
                    GetOpStatus(strBSNO);
                }

                #region 权限

                //应收权限
                int recvauthority = 0;
                //创建用户权限管理
                UserAuthorityManage userAuthorityRecvFee = new UserAuthorityManage(strUserID, "modRecvFeeManagement");
                // The module name passed to UserAuthorityManage selects which rights are read. A
                // NULL operate type skips CheckOperateRange entirely and writes 1.
                if (userAuthorityRecvFee.OperateType != AuthorityType.NULL)
                {
                    //检查用户能查看的应收业务委托权限
                    recvauthority = userAuthorityRecvFee.CheckOperateRange(CalbeRo.Authority.ModuleType.SEAIRECVFEE, userAuthorityRecvFee.OperateType, 
                        strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID);
                    h_recvauthority.Value = recvauthority.ToString();
                }
                else { h_recvauthority.Value = "1"; }

                //创建用户权限管理
                UserAuthorityManage userAuthorityPayFee = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                //应付权限
                int payauthority = 0;
                if (userAuthorityPayFee.OperateType != AuthorityType.NULL)
                {
                    // This is the same range check as the receivable one, but it uses the
                    // SEAIPAYFEE module type and the modZenmerioPayFeeManagement rights instead of
                    // SEAIRECVFEE.
                    payauthority = userAuthorityPayFee.CheckOperateRange(CalbeRo.Authority.ModuleType.SEAIPAYFEE, userAuthorityPayFee.OperateType,
                        strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID);

                    h_payauthority.Value = payauthority.ToString();
                }
                else { h_payauthority.Value = "1"; }
                #endregion
            }
        }
        /// <summary>
        /// 获取业务状态信息
        /// </summary>
        /// <param name="tempBSNO"></param>
        private void GetOpStatus(string tempBSNO)
        {
            // Builds the operation-status table as nested divs. It writes one head row with begin
            // and end cells, then one row per record in the order the data layer returns them.
            StringBuilder strHtml = new StringBuilder();

            strHtml.Append("<div class=\"head\">");
            strHtml.Append("<div class=\"head_begin\"></div>");
            strHtml.Append("<div>业务状态</div>");
            strHtml.Append("<div>完成时间</div>");
            strHtml.Append("<div>完成人</div>");
            strHtml.Append("<div class=\"head_end\">备注</div></div>");


            OpStatusDA _paramsDA = new OpStatusDA();
            IList<OpStatusEntity> _paramsEntitys = new List<OpStatusEntity>();

            _paramsEntitys = _paramsDA.GetOpStatusByBSNO(tempBSNO);

            // With no records, a single blank row marked lastrow is emitted, so the table still
            // ends with a closing row.
            if (_paramsEntitys.Count > 0)
            {
                for (int i = 0; i < _paramsEntitys.Count; i++)
                {
                    // Only the final record gets the extra lastrow class. With three records, i =
                    // 0 and 1 get 'row' and i = 2 gets 'row lastrow', and the cell content is the
                    // same in both branches.
                    if (i == (_paramsEntitys.Count - 1))
                    {
                        strHtml.Append("<div class=\"row lastrow\">");
                        strHtml.Append("<div class=\"row_begin\"></div>");
                        // Every value, including GID in the row_id cell, is HTML-encoded because
                        // the whole string is inserted as markup through InnerHtml.
                        strHtml.Append("<div class=\"row_id\">" + HttpUtility.HtmlEncode(_paramsEntitys[i].GID) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].Status) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].CompleteTime) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].CompleteOperator) + "</div>");
                        strHtml.Append("<div class=\"row_end\">" + HttpUtility.HtmlEncode(_paramsEntitys[i].Remark) + "</div>");
                        strHtml.Append("</div>");
                    }
                    else
                    {
                        strHtml.Append("<div class=\"row\">");
                        strHtml.Append("<div class=\"row_begin\"></div>");
                        strHtml.Append("<div class=\"row_id\">" + HttpUtility.HtmlEncode(_paramsEntitys[i].GID) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].Status) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].CompleteTime) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].CompleteOperator) + "</div>");
                        strHtml.Append("<div class=\"row_end\">" + HttpUtility.HtmlEncode(_paramsEntitys[i].Remark) + "</div>");
                        strHtml.Append("</div>");
                    }

                }
            }
            else
            {
                strHtml.Append("<div class=\"row lastrow\">");
                strHtml.Append("<div class=\"row_begin\"></div>");
                strHtml.Append("<div class=\"row_id\"></div>");
                strHtml.Append("<div></div>");
                strHtml.Append("<div></div>");
                strHtml.Append("<div></div>");
                strHtml.Append("<div class=\"row_end\"></div>");
                strHtml.Append("</div>");
            }
            dvOpStatus.InnerHtml = strHtml.ToString();
        }

        /// <summary>
        /// Builds the bill-issue history table for the given business number from the records
        /// OpBlissueDA returns. It uses the same head, row and lastrow layout as GetOpStatus, with
        /// status, operator, time and remark columns after the row_id cell.
        /// </summary>
        private void GetSeaImportInfoBlissueSur(string tempBSNO)
        {
            StringBuilder strHtml = new StringBuilder();

            strHtml.Append("<div class=\"head\">");
            strHtml.Append("<div class=\"head_begin\"></div>");
            strHtml.Append("<div>处理状态</div>");
            strHtml.Append("<div>处理人</div>");
            strHtml.Append("<div>处理时间</div>");
            strHtml.Append("<div class=\"head_end\">备注</div></div>");


            OpBlissueDA _paramsDA = new OpBlissueDA();
            IList<OpBlissueEntity> _paramsEntitys = new List<OpBlissueEntity>();

            _paramsEntitys = _paramsDA.GetOpBlissueByBSNO(tempBSNO);


            // The header always renders, and an empty result adds one blank lastrow.
            if (_paramsEntitys.Count > 0)
            {
                for (int i = 0; i < _paramsEntitys.Count; i++)
                {
                    // The last-row check works as in GetOpStatus. For example, a single record is
                    // both the first and the last row, so it gets 'row lastrow'.
                    if (i == (_paramsEntitys.Count - 1))
                    {
                        strHtml.Append("<div class=\"row lastrow\">");
                        strHtml.Append("<div class=\"row_begin\"></div>");
                        strHtml.Append("<div class=\"row_id\">" + HttpUtility.HtmlEncode(_paramsEntitys[i].ID) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].BLSTATUS) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].OPNAME) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].OPTIME) + "</div>");
                        strHtml.Append("<div class=\"row_end\">" + HttpUtility.HtmlEncode(_paramsEntitys[i].REMARK) + "</div>");
                        strHtml.Append("</div>");
                    }
                    else
                    {
                        strHtml.Append("<div class=\"row\">");
                        strHtml.Append("<div class=\"row_begin\"></div>");
                        strHtml.Append("<div class=\"row_id\">" + HttpUtility.HtmlEncode(_paramsEntitys[i].ID) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].BLSTATUS) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].OPNAME) + "</div>");
                        strHtml.Append("<div>" + HttpUtility.HtmlEncode(_paramsEntitys[i].OPTIME) + "</div>");
                        strHtml.Append("<div class=\"row_end\">" + HttpUtility.HtmlEncode(_paramsEntitys[i].REMARK) + "</div>");
                        strHtml.Append("</div>");
                    }

                }
            }
            else
            {
                strHtml.Append("<div class=\"row lastrow\">");
                strHtml.Append("<div class=\"row_begin\"></div>");
                strHtml.Append("<div class=\"row_id\"></div>");
                strHtml.Append("<div></div>");
                strHtml.Append("<div></div>");
                strHtml.Append("<div></div>");
                strHtml.Append("<div class=\"row_end\"></div>");
                strHtml.Append("</div>");
            }
            // This replaces the container's whole content, so calling the method twice does not
            // append a second table.
            dvBlissue.InnerHtml = strHtml.ToString();
        }

        /// <summary>
        /// 获取带出业务信息
        /// </summary>
        private void GetOpZenmerioInfo()
        {
            // Reads the business through SeaImportInfoDA using the page-level strBSNO, not a
            // parameter, so strBSNO must be set before this is called.
            SeaImportInfoDA _OpZenmerioInfoDA = new SeaImportInfoDA();

            TopZenmerioEntity _OpZenmerioInfoEntity = _OpZenmerioInfoDA.GetID(strBSNO);

            // A result whose BSNO is null counts as not found, and every summary cell keeps its
            // markup content.
            if (_OpZenmerioInfoEntity.BSNO != null)
            {
                dvCustnoVal.InnerHtml = HttpUtility.HtmlEncode(_OpZenmerioInfoEntity.CUSTNO);
                dvCtntotalVal.InnerHtml = HttpUtility.HtmlEncode(_OpZenmerioInfoEntity.CNTRTOTAL);
                dvChannelSaleVal.InnerHtml = HttpUtility.HtmlEncode(_OpZenmerioInfoEntity.SALE);
                dvCustomerVal.InnerHtml = HttpUtility.HtmlEncode(_OpZenmerioInfoEntity.CUSTOMERNAME);
                dvDischargePortVal.InnerHtml = HttpUtility.HtmlEncode(_OpZenmerioInfoEntity.PORTDISCHARGE);
                dvBssourceVal.InnerHtml = HttpUtility.HtmlEncode(_OpZenmerioInfoEntity.BSSOURCE);

                dvVesselVal.InnerHtml = HttpUtility.HtmlEncode(_OpZenmerioInfoEntity.VESSEL);
                dvVoynoVal.InnerHtml = HttpUtility.HtmlEncode(_OpZenmerioInfoEntity.VOYNO);

                dvKGSVal.InnerHtml = _OpZenmerioInfoEntity.KGS.ToString().Trim();
                dvNETWEIGHTVal.InnerHtml = _OpZenmerioInfoEntity.NETWEIGHT.ToString().Trim();
            }
        }
        
       
    }
}
