using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 业务状态(op_status):一票业务的一条状态记录
    /// </summary>
    public class OpStatusEntity
    {
        public OpStatusEntity()
        {
        }

        /// <summary>
        /// 状态记录编号(ST_ID)
        /// </summary>
        public string GID { get; set; }
        /// <summary>
        /// 业务编号
        /// </summary>
        public string BSNO { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 完成时间(COMPTIME)
        /// </summary>
        public DateTime CompleteTime { get; set; }
        /// <summary>
        /// 完成人(COMPOP)
        /// </summary>
        public string CompleteOperator { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
