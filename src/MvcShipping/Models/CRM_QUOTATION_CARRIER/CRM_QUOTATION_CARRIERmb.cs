/*
 * Holds one carrier row of a quotation, stored as a bill-body record under table
 * CRM_QUOTATION_CARRIER. GID is its primary key, while GetBillNoFieldName returns LINKGID, so the
 * bill-number role falls on the link column rather than on the row's own id. All eight values are
 * strings with plain accessors, and every property carries ModelDB.
 */
namespace CalbeRo.MvcShipping.Models.CRM_QUOTATION_CARRIER
{
    /// <summary>
    /// CRM_QUOTATION_CARRIERmb 的摘要说明
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class CRM_QUOTATION_CARRIERmb : HcUtility.Core.ModelObjectBillBody
    {
        #region private parameter
        private string _GID = string.Empty;									// GID
        private string _LINKGID = string.Empty;								// 关联LINKGID
        private string _LINKGID2 = string.Empty;							// 关联LINKGID2
        private string _CARRIER = string.Empty;								// 船公司
        /// <summary>
        /// FREEDAYS is the only field that starts as "0" instead of empty, so a new row reads as
        /// zero free days even if never set; it is still a string, so non-numeric text is accepted
        /// too.
        /// </summary>
        private string _FREEDAYS = "0";										// FREEDAYS
        private string _REMARK = string.Empty;								// 备注
        /// <summary>
        /// VALIDDATE and VALIDDATE_END are unparsed strings, and nothing checks that the end
        /// follows the start.
        /// </summary>
        private string _VALIDDATE = string.Empty;							// VALIDDATE
        private string _VALIDDATE_END = string.Empty;                //结束日期
        #endregion
        #region public parameter
        /// <summary>
        /// GID
        /// </summary>		
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.UpdateAndWhereFlag, IsPrimary = true)]
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }
        /// <summary>
        /// 关联LINKGID
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string LINKGID
        {
            // LINKGID and LINKGID2 are independent; setting one leaves the other unchanged.
            set { _LINKGID = value; }
            get { return _LINKGID; }
        }
        /// <summary>
        /// 关联LINKGID2
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string LINKGID2
        {
            set { _LINKGID2 = value; }
            get { return _LINKGID2; }
        }
        /// <summary>
        /// 船公司
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string CARRIER
        {
            set { _CARRIER = value; }
            get { return _CARRIER; }
        }
        /// <summary>
        /// FREEDAYS
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string FREEDAYS
        {
            set { _FREEDAYS = value; }
            get { return _FREEDAYS; }
        }
        /// <summary>
        /// 备注
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }
        /// <summary>
        /// VALIDDATE
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string VALIDDATE
        {
            set { _VALIDDATE = value; }
            get { return _VALIDDATE; }
        }
        /// <summary>
        /// 结束日期
        /// </summary>		
        [HcUtility.Core.ModelDB]
        public string VALIDDATE_END
        {
            set { _VALIDDATE_END = value; }
            get { return _VALIDDATE_END; }
        }
        #endregion


        #region 构造函数
        public CRM_QUOTATION_CARRIERmb()
        {
            TableName = "CRM_QUOTATION_CARRIER";
        }
        #endregion
        public override string GetBillNoFieldName()
        {
            // Returns "LINKGID" rather than the key column GID, unlike the quotation head class in
            // this document, which returns "GID".
            return "LINKGID";
        }
    }
}
