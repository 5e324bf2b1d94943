/*
 * Declares three persistence models: a settlement-list head mapped to the wms_settlement_list
 * table and two body types keyed on DUINO and BSNO. The head type carries no ModelDB attributes at
 * all, while each body marks its key properties IsPrimary with PrimaryKeyFixup and returns "BsNo"
 * as its bill-number field name. All three use [JsonObject] in its default opt-out mode, so every
 * public property is serialized.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.RptWmsSettlementListEntity
{
    [JsonObject]
    public class RptWmsSettlementListEntity : ModelObjectBillHead
    {
        /// <summary>
        /// The two billing-date fields have no initializer and so start as null, unlike the other
        /// string fields here, which start as empty strings.
        /// </summary>
        private string _startbillingdate;
        private string _endbillingdate;

        private string _gid = "";
        private string _ISLOCK = "";
        private string _duino = "";
        private string _customername = "";

        private string _remark = "";
        private string _corpid = "";
        private string _createuser = "";
        /// <summary>
        /// DateTime.Now is read once per instance at construction, so a new head holds the local
        /// creation and make-out times even if nothing assigns them.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        private bool _ismakeout = false;
        private string _makeoutuser = "";
        private DateTime _makeouttime = DateTime.Now;

        /// <summary>
        /// Only the head sets TableName in its constructor; neither body class below has a
        /// constructor.
        /// </summary>
        public RptWmsSettlementListEntity()
        {
            TableName = "wms_settlement_list";
        }


        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        public string ISLOCK
        {
            get { return _ISLOCK; }
            set { _ISLOCK = value; }
        }

        public string DUINO
        {
            get { return _duino; }
            set { _duino = value; }
        }

        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        public string STARTBILLINGDATE
        {
            get { return _startbillingdate; }
            set { _startbillingdate = value; }
        }

        public string ENDBILLINGDATE
        {
            get { return _endbillingdate; }
            set { _endbillingdate = value; }
        }

        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        public bool ISMAKEOUT
        {
            get { return _ismakeout; }
            set { _ismakeout = value; }
        }

        public string MAKEOUTUSER
        {
            get { return _makeoutuser; }
            set { _makeoutuser = value; }
        }

        public DateTime MAKEOUTTIME
        {
            get { return _makeouttime; }
            set { _makeouttime = value; }
        }
    }

    [JsonObject]
    public class ChDuiBill : ModelObjectBillBody
    {
        /// <summary>
        /// Key fields start as "*" rather than empty, so an unassigned key reads back as that
        /// literal.
        /// </summary>
        private string _DUINO = "*";
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKeyFixup, IsPrimary = true)]
        public string DUINO
        {
            get { return _DUINO; }
            set { _DUINO = value; }
        }

        private string _BSNO = "*";
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKeyFixup, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        /// <summary>
        /// Returns "BsNo" in that casing, the same literal ChDuiDetail returns, for the
        /// ModelObjectBillBody base to treat as the bill-number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }

    [JsonObject]
    public class ChDuiDetail : ModelObjectBillBody
    {
        private string _DUINO = "*";
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKeyFixup, IsPrimary = true)]
        public string DUINO
        {
            get { return _DUINO; }
            set { _DUINO = value; }
        }

        private string _BSNO = "*";
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKeyFixup, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }


        /// <summary>
        /// CH_ID is a third member marked IsPrimary alongside DUINO and BSNO, but it starts as
        /// string.Empty, not "*".
        /// </summary>
        private string _CH_ID = string.Empty;
        [ModelDB(MDBType = ModelDBOprationType.PrimaryKeyFixup, IsPrimary = true)]
        public string CH_ID
        {
            get { return _CH_ID; }
            set { _CH_ID = value; }
        }

        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }

    }
}
