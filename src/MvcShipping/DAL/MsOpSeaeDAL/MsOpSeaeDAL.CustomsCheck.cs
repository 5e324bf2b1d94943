/*
 * Checks a batch of sea export bookings before a customs document is made and gathers every
 * missing required field into one HTML message. For each header it checks text fields for null or
 * empty, the piece count for zero, and the lane's EDI code through GetLaneEDICode. It then loads
 * that booking's container rows through GetBodyList by BSNO and checks each row's container and
 * seal numbers. An empty result means every record passed.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;




using System.Web.UI;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// 制单前检查必填内容，有缺失则返回提示信息
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string IsCreateCustom(List<MsOpSeae> headData, string type)
        {
            // Messages build up across all headers instead of stopping at the first gap, so one
            // call reports everything; an empty headData list returns "".
            string msg = "";
            foreach (MsOpSeae model in headData)
            {
                if (model.BLFRT == null || model.BLFRT == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "付费方式不能为空";
                }
                // A lane counts as missing when its looked-up EDI code is empty, not only when
                // LANE itself is blank.
                if (GetLaneEDICode(model.LANE) == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "航线EDI代码不能为空";
                }
                if (model.ETD == null || model.ETD == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "开船日期不能为空";
                }
                if (model.DESCRIPTION == null || model.DESCRIPTION == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "货物描述不能为空";
                }
                if (model.MARKS == null || model.MARKS == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "唛头不能为空";
                }
                // Only exactly zero fails here; any other value, negative included, passes.
                if (model.PKGS == (decimal)0)
                {
                    msg += "<br />提单号：" + model.MBLNO + "件数不能为空";
                }
                if (model.HSCODE == null || model.HSCODE == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "HS编码不能为空";
                }
                if (model.CARGOID == null || model.CARGOID == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "货物标示不能为空";
                }
                if (model.AGENT == null || model.AGENT == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "代理内容不能为空";
                }
                if (model.ISSUEPLACE == null || model.ISSUEPLACE == "")
                {
                    msg += "<br />提单号：" + model.MBLNO + "签单地点不能为空";
                }
                // The filter is built as a SQL string literal: each single quote is doubled, so
                // O'B becomes 'O''B', and a null BSNO becomes ''.
                List<MsOpSeaeDetail> bodyData = GetBodyList("BSNO='" + (model.BSNO ?? "").Replace("'", "''") + "'");
                if (bodyData.Count == 0)
                {
                    msg += "<br />提单号：" + model.HBLNO + "集装箱明细不能为空";
                }
                else
                {
                    // Each container row with a blank field adds its own line, so two blank rows
                    // give two identical messages.
                    foreach (MsOpSeaeDetail b_model in bodyData)
                    {
                        if (b_model.CNTRNO == null || b_model.CNTRNO == "")
                        {
                            msg += "<br />提单号：" + model.MBLNO + "箱号不能为空";
                        }

                        if (b_model.SEALNO == null || b_model.SEALNO == "")
                        {
                            msg += "<br />提单号：" + model.MBLNO + "封号不能为空";
                        }
                    }
                }
            }
            return msg;
        }
    }
}
