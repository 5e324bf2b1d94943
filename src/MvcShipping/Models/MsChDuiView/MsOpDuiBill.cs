/*
 * Row bound to table "op_bill" by its constructor. It carries order-level text such as bill
 * numbers, customer, vessel, ports, staff and company id, plus ISDEBIT and DUINO. Unlike the other
 * rows in this namespace, it sets a table name and overrides GetBillNoFieldName, yet no property
 * carries a ModelDB mark. It holds no amounts, unlike ChDuiBillView, which repeats most of these
 * text fields with amounts added. Every accessor is plain, so values are stored exactly as
 * assigned.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChDuiView
{
    /// <summary>
    /// 对账功能的订单库类
    /// </summary>
    [JsonObject]
    public class MsOpDuiBill : ModelObjectBillBody
    {
        /// <summary>
        /// 订单号或提单号
        /// </summary>
        private string _BSNO = "";
        /// <summary>
        /// Defaults to an empty string rather than the "*" used by the ChDui keys, so an unfilled
        /// row here has an empty BSNO.
        /// </summary>
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private bool _BSSTATUS;
        /// <summary>
        /// A bool with no initializer, so it starts false; it is the only non-text member.
        /// </summary>
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        /// <summary>
        /// 对账日期
        /// </summary>
        private string _ACCDATE = "";
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        private string _ISDEBIT = "";
        public string ISDEBIT
        {
            get { return _ISDEBIT; }
            set { _ISDEBIT = value; }
        }
        /// <summary>
        /// Empty by default, so an unset row carries "" here rather than "*".
        /// </summary>
        private string _DUINO = "";
        public string DUINO
        {
            get { return _DUINO; }
            set { _DUINO = value; }
        }

        /// <summary>
        /// 冲减帐代码
        /// </summary>
        private string _OPLB = "";
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }
        /// <summary>
        /// 客户名称【客户】（对财务：冲减帐代码)=》（对港口代码：操作类别）3种方式
        /// </summary>
        private string _OPLBNAME = "";
        public string OPLBNAME
        {
            get { return _OPLBNAME; }
            set { _OPLBNAME = value; }
        }

        private string _MBLNO = "";
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }

        private string _HBLNO = "";
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }
        /// <summary>
        /// 客户代码
        /// </summary>
        private string _CUSTNO = "";
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        /// <summary>
        /// 客户名称【客户名称】
        /// </summary>
        private string _CUSTOMERNAME = "";
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private string _VESSEL = "";
        /// <summary>
        /// 船名
        /// </summary>
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }

        private string _VOYNO = "";
        /// <summary>
        /// 该代码为对账的时候，放航班日期
        /// </summary>
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }

        /// <summary>
        /// Has no initializer, so it stays null when unset, unlike the empty-string fields around
        /// it.
        /// </summary>
        private string _ETD;
        /// <summary>
        /// 船开时间
        /// </summary>
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }

        private string _PORTLOAD = "";
        /// <summary>
        /// 装运港代码
        /// </summary>
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }
        private string _PORTDISCHARGE = "";
        /// <summary>
        /// 目的港代码
        /// </summary>
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        private string _INPUTBY = "";
        

        /// <summary>
        /// 操作人
        /// </summary>
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        private string _OP = "";
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        private string _CUSTSERVICE = "";
        public string CUSTSERVICE
        {
            get { return _CUSTSERVICE; }
            set { _CUSTSERVICE = value; }
        }

        private string _DOC = "";
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }
        private string _SALE = "";
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }
        private string _BSSOURCE = "";
        public string BSSOURCE
        {
            get { return _BSSOURCE; }
            set { _BSSOURCE = value; }
        }
        private string _BSSOURCEDETAIL = "";
        public string BSSOURCEDETAIL
        {
            get { return _BSSOURCEDETAIL; }
            set { _BSSOURCEDETAIL = value; }
        }
        private string _CORPID = "";
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        /// <summary>
        /// Sets the table name on every new instance, so even a deserialized row starts bound to
        /// "op_bill".
        /// </summary>
        public MsOpDuiBill()
        {
            TableName = "op_bill";
        }

        /// <summary>
        /// Returns the fixed text "BsNo", whose letter case differs from the BSNO property name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }
}
