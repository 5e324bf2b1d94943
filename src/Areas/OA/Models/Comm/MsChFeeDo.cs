/*
 * Reuses the TruckMng fee-detail entity for the OA area, keeping its columns and table but
 * changing the bill-number field.
 */
using System.Web;
using Newtonsoft.Json;
using CalbeRo.Areas.TruckMng.Models.Comm;

namespace CalbeRo.Areas.OA.Models.Comm
{
    /// <summary>
    /// 用于封装业务实体（数据体）（页面要录入的数据主体）的数据
    /// </summary>
    [JsonObject]
    public class MsChFeeDo : CalbeRo.Areas.TruckMng.Models.Comm.MsChFeeDo
    {
        #region === 构造函数 ==========
        /// <summary>
        /// 无参构造
        /// </summary>
        public MsChFeeDo()
        {
            // Repeats the table name the base constructor has already set, so both classes use
            // ch_fee_do.
            base.TableName = "ch_fee_do";
        }
        #endregion

        #region ===实体类对应的单号区别字段 ====

        /// <summary>
        /// 单号区别字段
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Replaces the base class's "BsNo", so OA records name BXGID as their bill-number
            // field.
            return "BXGID";
        }

        #endregion
    }
}
