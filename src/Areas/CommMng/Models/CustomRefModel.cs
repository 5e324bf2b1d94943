/*
 * Describes one row of the vMsTruckClient view for ModelObjectBase. The properties tagged ModelDB
 * are the ones described to that base, and CustCode is the only one marked IsPrimary, with the
 * AntiSQLOpretation operation type. The ISCARRIER to ISWAREHOUSE role flags are strings that start
 * at "0", so a new instance carries none of those roles until they are set. UNITPRICE,
 * DESCRIPTION, KFCodename and SALE have no ModelDB attribute. The constructor sets the view name
 * after the base constructor has run.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    public class CustomRefModel : ModelObjectBase
    {
        private string _gid = string.Empty;
        [ModelDB()]
        public string GId
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _custCode = string.Empty;
        /// <summary>
        /// CustomYardRefModel tags its CustCode the same way, so both models share a key over the
        /// same view.
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType =  ModelDBOprationType.AntiSQLOpretation)]
        public string CustCode
        {
            get { return _custCode; }
            set { _custCode = value; }
        }

        private string _custName = string.Empty;
        [ModelDB()]
        public string CustName
        {
            get { return _custName; }
            set { _custName = value; }
        }

        /// <summary>
        /// The flags are strings, not bools. "0" is the default for every IS* property, so code
        /// that compares them must use string values.
        /// </summary>
        private string _iSCARRIER = "0";
        [ModelDB()]
        public string ISCARRIER
        {
            get { return _iSCARRIER; }
            set { _iSCARRIER = value; }
        }

        private string _iSBOOKING = "0";
        [ModelDB()]
        public string ISBOOKING
        {
            get { return _iSBOOKING; }
            set { _iSBOOKING = value; }
        }

        private string _iSYARD = "0";
        [ModelDB()]
        public string ISYARD
        {
            get { return _iSYARD; }
            set { _iSYARD = value; }
        }

        private string _iSTRUCK = "0";
        [ModelDB()]
        public string ISTRUCK
        {
            get { return _iSTRUCK; }
            set { _iSTRUCK = value; }
        }

        private string _iSCONTROLLER = "0";
        [ModelDB()]
        public string ISCONTROLLER
        {
            get { return _iSCONTROLLER; }
            set { _iSCONTROLLER = value; }
        }

        private string _iSCUSTOM = "0";
        [ModelDB()]
        public string ISCUSTOM
        {
            get { return _iSCUSTOM; }
            set { _iSCUSTOM = value; }
        }

        private string _iSAGENT = "0";
        [ModelDB()]
        public string ISAGENT
        {
            get { return _iSAGENT; }
            set { _iSAGENT = value; }
        }

        private string _iSAGENTCN = "0";
        [ModelDB()]
        public string ISAGENTCN
        {
            get { return _iSAGENTCN; }
            set { _iSAGENTCN = value; }
        }

        private string _iSEXPRESS = "0";
        [ModelDB()]
        public string ISEXPRESS
        {
            get { return _iSEXPRESS; }
            set { _iSEXPRESS = value; }
        }

        private string _iSAIRLINES = "0";
        [ModelDB()]
        public string ISAIRLINES
        {
            get { return _iSAIRLINES; }
            set { _iSAIRLINES = value; }
        }

        private string _iSSHIPPER = "0";
        [ModelDB()]
        public string ISSHIPPER
        {
            get { return _iSSHIPPER; }
            set { _iSSHIPPER = value; }
        }

        private string _iSCONSIGNEE = "0";
        [ModelDB()]
        public string ISCONSIGNEE
        {
            get { return _iSCONSIGNEE; }
            set { _iSCONSIGNEE = value; }
        }

        private string _iSNOTIFYPARTY = "0";
        [ModelDB()]
        public string ISNOTIFYPARTY
        {
            get { return _iSNOTIFYPARTY; }
            set { _iSNOTIFYPARTY = value; }
        }

        private string _iSWAREHOUSE = "0";
        [ModelDB()]
        public string ISWAREHOUSE
        {
            get { return _iSWAREHOUSE; }
            set { _iSWAREHOUSE = value; }
        }
        /// <summary>
        /// Stored as given; nothing here composes it from CustCode and CustName.
        /// </summary>
        private string _codeAndName = string.Empty;
        [ModelDB()]
        public string CodeAndName {
            get { return _codeAndName; }
            set { _codeAndName = value; }
        }
        private string _billRises1 = string.Empty;
        [ModelDB()]
        public string BillRises1
        {
            get { return _billRises1; }
            set { _billRises1 = value; }
        }

        /// <summary>
        /// A string even though it holds a fee, so any numeric parsing is left to its users.
        /// Without a ModelDB tag, it sits outside the set of tagged properties.
        /// </summary>
        private string _UNITPRICE = string.Empty;
        /// <summary>
        /// 第三方追索手续费，记账单使用
        /// </summary>
        public string UNITPRICE
        {
            get { return _UNITPRICE; }
            set { _UNITPRICE = value; }
        }

        private string _DESCRIPTION = string.Empty;
        /// <summary>
        /// 第三方追索手续费-备注，记账单使用
        /// </summary>
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }

        private string _KFCodename = string.Empty;
        /// <summary>
        /// 客服人员名称
        /// </summary>
        public string KFCodename
        {
            get { return _KFCodename; }
            set { _KFCodename = value; }
        }

        /// <summary>
        /// 业务员，文件确认转档使用
        /// </summary>
        private string _sale = string.Empty;
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }
        public CustomRefModel()
            : base()
        {
            // Runs after base(), so this view name replaces any TableName the base constructor
            // leaves. CustomYardRefModel uses the same view.
            this.TableName = "vMsTruckClient";
        }
    }
}
