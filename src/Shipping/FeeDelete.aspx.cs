/*
 * A page for requesting the deletion of a fee. It records the request instead of removing the fee.
 * Page_Load captures the user, the fee id and "oplb" on every request, including postbacks, so the
 * fields are set before the button handlers run.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public partial class FeeDelete : System.Web.UI.Page
    {
        private string strFeeID;                       //费用表主键
        private string strUserID;                      //操作用户
        private string stroplb;                       //文件类别

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                // The id is trimmed before it is used in the GetFeeByID lookup.
                strFeeID = Request.QueryString["id"].ToString().Trim();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
        }
        /// <summary>
        /// 保存删除信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_save_Click(object sender, EventArgs e)
        {
            string Reason = this.txt_reason.Value.Trim();
            FeeDA feeda = new FeeDA();
            // The fee is read again on each save, so the request copies the fee's current values.
            FeeEntity feeEntity = feeda.GetFeeByID(strFeeID);
            IList<FeeModifyEntity> FeeModifyEntitys = new List<FeeModifyEntity>();
            FeeModifyEntity FeeModifyentity = new FeeModifyEntity();
            if (feeEntity != null)
            {
                if (feeEntity.GID != null)
                {
                    // Each request gets a new GUID, and FeeID points it back to the fee being
                    // deleted.
                    FeeModifyentity.GID = System.Guid.NewGuid().ToString();
                    FeeModifyentity.FeeID = feeEntity.GID;
                    FeeModifyentity.FeeName = feeEntity.FeeName;
                    FeeModifyentity.Type = feeEntity.FeeType;
                    // ApplyType is set to 3 and ApplyStatus to 1 for every request created here.
                    FeeModifyentity.ApplyType = 3;
                    FeeModifyentity.Reason = Reason;
                    FeeModifyentity.BSNO = feeEntity.BSNO;
                    FeeModifyentity.CustomerName = feeEntity.CustomerName;
                    FeeModifyentity.Unit = feeEntity.Unit;
                    FeeModifyentity.UnitPrice = feeEntity.UnitPrice;
                    FeeModifyentity.Quantity = feeEntity.Quantity;
                    FeeModifyentity.Amount = feeEntity.Amount;
                    FeeModifyentity.Currency = feeEntity.Currency;
                    FeeModifyentity.FRT = feeEntity.FeeFrt;
                    FeeModifyentity.CommissionRate = feeEntity.CommissionRate;
                    FeeModifyentity.ExchangeRate = feeEntity.ExchangeRate;
                    FeeModifyentity.IsAdvancePay = feeEntity.IsAdvancePay;
                    // ApplyUser stays null when the session has no USERID.
                    FeeModifyentity.ApplyUser = strUserID;
                    FeeModifyentity.ApplyStatus = 1;
                    FeeModifyentity.Remark = feeEntity.Remark;
                    FeeModifyDA FeeModifyda = new FeeModifyDA();
                    int i = FeeModifyda.InsertApplyModifyForDelete(FeeModifyentity);
                    // The parent's opener is refreshed and the window closed only when the insert
                    // returns 1. Any other result writes nothing back.
                    if (i == 1)
                    {
                        Response.Write("<script>javascript:window.parent.opener.location.href = window.parent.opener.location.href;</script>");
                        Response.Write("<script>javascript:window.opener='null';window.close();</script>");
                    }
                }
                else
                {
                     Response.Write("<script>alert('费用不存在');</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('费用不存在');</script>");
            }  
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_cancel_Click(object sender, EventArgs e)
        {
            // Closes the window without saving anything and without refreshing the opener.
            Response.Write("<script>javascript:window.opener='null';window.close();</script>");
        }
    }
}
