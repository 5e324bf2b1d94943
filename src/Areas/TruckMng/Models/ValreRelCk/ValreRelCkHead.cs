/*
 * Holds the header of an outbound bill as a data object tied to table tValreRelCkHead. The
 * constructor sets that table name, and Newtonsoft serialises every public property because of the
 * JsonObject attribute. BillNo is the only property marked AllAble and IsPrimary, so it is the
 * key. The creation date and the creator's user and organisation fields all carry the Insert
 * operation type.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelCk
{
    /// <summary>
    /// 出库单表头
    /// </summary>
    [JsonObject]
    public class ValreRelCkHead : ModelObjectBillHead
    {
        /// <summary>
        /// Every string field starts as an empty string rather than null, so a fresh header carries
        /// empty text in these columns until callers assign them.
        /// </summary>
        private string _billNo = string.Empty;
        /// <summary>
        /// _lrDate alone starts as null, which is how a header with no creation date yet shows up.
        /// </summary>
        private DateTime? _lrDate = null;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;

        public ValreRelCkHead()
        {
            // TableName is not declared in this class, so it comes from ModelObjectBillHead.
            // Setting it on every construction means no instance exists without its table name.
            this.TableName = "tValreRelCkHead";
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 制单日期
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public DateTime? LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        /// <summary>
        /// 制单人编码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }

        /// <summary>
        /// 制单人姓名
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// 制单人机构编码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        /// <summary>
        /// 制单人机构名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }
    }
}
