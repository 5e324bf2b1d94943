/*
 * Holds the fee totals of one business for one fee object as a plain Newtonsoft.Json property bag.
 * It has the same header properties as BillChfeeDetail, plus order, operation-date and company
 * fields. Amounts are split three ways, RMB, USD and an OT group, and each group keeps original,
 * balance and DoAmount figures for the Dr and Cr sides as separate decimals. No property has
 * logic, so the caller must compute and set every total, balance and net figure before
 * serialization.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Account.Models.BillChfeeDetail
{
    /// <summary>
    /// 按业务与费用对象汇总的费用：人民币、美元与其他币种的应收（Dr）应付（Cr）金额、余额与本次处理金额
    /// </summary>
    [JsonObject]
    public class BillCustDetail : ModelObjectBillBody
    {
        /// <summary>
        /// These header properties are declared again here rather than shared with BillChfeeDetail.
        /// A change to one class's header, such as a new field or a type change, has to be repeated
        /// in the other to keep the two JSON shapes alike.
        /// </summary>
        private string _BSNO = string.Empty;
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _OPLB = string.Empty;
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }

        private string _OPLBNAME = string.Empty;
        public string OPLBNAME
        {
            get { return _OPLBNAME; }
            set { _OPLBNAME = value; }
        }

        private bool _BSSTATUS = false;
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        private string _ACCDATE = string.Empty;
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        /// <summary>
        /// OPDATE, like ACCDATE, is a string, so no date format is enforced and any sort on it
        /// follows string order.
        /// </summary>
        private string _OPDATE = string.Empty;
        public string OPDATE
        {
            get { return _OPDATE; }
            set { _OPDATE = value; }
        }

        /// <summary>
        /// ORDERNO starts as string.Empty and has no counterpart in BillChfeeDetail.
        /// </summary>
        private string _ORDERNO = string.Empty;
        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; }
        }

        private string _MBLNO = string.Empty;
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }

        private string _HBLNO = string.Empty;
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }

        private string _CUSTNO = string.Empty;
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }

        private string _CUSTOMERNAME = string.Empty;
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private string _CUSTOMNO = string.Empty;
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }

        private string _ENTERP = string.Empty;
        public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }

        private string _VESSEL = string.Empty;
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }

        private string _VOYNO = string.Empty;
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }

        private string _ETD = string.Empty;
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }

        private string _PORTLOAD = string.Empty;
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }

        private string _PORTDISCHARGE = string.Empty;
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        private string _INPUTBY = string.Empty;
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        private string _OP = string.Empty;
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        private string _CUSTSERVICE = string.Empty;
        public string CUSTSERVICE
        {
            get { return _CUSTSERVICE; }
            set { _CUSTSERVICE = value; }
        }

        private string _DOC = string.Empty;
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }

        private string _SALE = string.Empty;
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }

        /// <summary>
        /// Spelled FEEOBJNAME here but FeeObjName in BillChfeeDetail, so the two classes serialize
        /// different JSON keys. Newtonsoft.Json matches names case-insensitively when
        /// deserializing, so either spelling still reads into either class.
        /// </summary>
        private string _FEEOBJNAME = string.Empty;
        public string FEEOBJNAME
        {
            get { return _FEEOBJNAME; }
            set { _FEEOBJNAME = value; }
        }

        /// <summary>
        /// COMPANYID and COMPANYNAME are independent strings, and nothing checks that the name
        /// matches the id.
        /// </summary>
        private string _COMPANYID = string.Empty;
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        private string _COMPANYNAME = string.Empty;
        public string COMPANYNAME
        {
            get { return _COMPANYNAME; }
            set { _COMPANYNAME = value; }
        }

        /// <summary>
        /// Each currency group follows the same pattern: Amount, BalAmount and DoAmount, each with
        /// a Dr and a Cr field. The sides are never netted here, so RMBDrAmount 500 and RMBCrAmount
        /// 200 stay two fields and no property yields 300.
        /// </summary>
        private decimal _RMBDrAmount = 0;
        public decimal RMBDrAmount
        {
            get { return _RMBDrAmount; }
            set { _RMBDrAmount = value; }
        }

        private decimal _RMBCrAmount = 0;
        public decimal RMBCrAmount
        {
            get { return _RMBCrAmount; }
            set { _RMBCrAmount = value; }
        }

        private decimal _RMBDrBalAmount = 0;
        public decimal RMBDrBalAmount
        {
            get { return _RMBDrBalAmount; }
            set { _RMBDrBalAmount = value; }
        }

        private decimal _RMBCrBalAmount = 0;
        public decimal RMBCrBalAmount
        {
            get { return _RMBCrBalAmount; }
            set { _RMBCrBalAmount = value; }
        }

        /// <summary>
        /// RMBDrDoAmount and RMBCrDoAmount carry no limit against the matching balance, so a value
        /// above RMBDrBalAmount is stored unchanged.
        /// </summary>
        private decimal _RMBDrDoAmount = 0;
        public decimal RMBDrDoAmount
        {
            get { return _RMBDrDoAmount; }
            set { _RMBDrDoAmount = value; }
        }

        private decimal _RMBCrDoAmount = 0;
        public decimal RMBCrDoAmount
        {
            get { return _RMBCrDoAmount; }
            set { _RMBCrDoAmount = value; }
        }

        /// <summary>
        /// The USD group mirrors the RMB layout field for field. The two groups are never converted
        /// into each other, since this class has no rate property.
        /// </summary>
        private decimal _USDDrAmount = 0;
        public decimal USDDrAmount
        {
            get { return _USDDrAmount; }
            set { _USDDrAmount = value; }
        }

        private decimal _USDCrAmount = 0;
        public decimal USDCrAmount
        {
            get { return _USDCrAmount; }
            set { _USDCrAmount = value; }
        }

        private decimal _USDDrBalAmount = 0;
        public decimal USDDrBalAmount
        {
            get { return _USDDrBalAmount; }
            set { _USDDrBalAmount = value; }
        }

        private decimal _USDCrBalAmount = 0;
        public decimal USDCrBalAmount
        {
            get { return _USDCrBalAmount; }
            set { _USDCrBalAmount = value; }
        }

        private decimal _USDDrDoAmount = 0;
        public decimal USDDrDoAmount
        {
            get { return _USDDrDoAmount; }
            set { _USDDrDoAmount = value; }
        }

        private decimal _USDCrDoAmount = 0;
        public decimal USDCrDoAmount
        {
            get { return _USDCrDoAmount; }
            set { _USDCrDoAmount = value; }
        }

        /// <summary>
        /// This class has no Currency property, so a reader of the OT figures cannot learn their
        /// currency from this object.
        /// </summary>
        private decimal _OTDrAmount = 0;
        public decimal OTDrAmount
        {
            get { return _OTDrAmount; }
            set { _OTDrAmount = value; }
        }

        private decimal _OTCrAmount = 0;
        public decimal OTCrAmount
        {
            get { return _OTCrAmount; }
            set { _OTCrAmount = value; }
        }

        private decimal _OTDrBalAmount = 0;
        public decimal OTDrBalAmount
        {
            get { return _OTDrBalAmount; }
            set { _OTDrBalAmount = value; }
        }

        private decimal _OTCrBalAmount = 0;
        public decimal OTCrBalAmount
        {
            get { return _OTCrBalAmount; }
            set { _OTCrBalAmount = value; }
        }

        /// <summary>
        /// All eighteen Dr/Cr amount fields default to 0. A new object with only USDDrAmount set to
        /// 100 serializes seventeen zeros, and a zero cannot be told apart from a figure that was
        /// never set.
        /// </summary>
        private decimal _OTDrDoAmount = 0;
        public decimal OTDrDoAmount
        {
            get { return _OTDrDoAmount; }
            set { _OTDrDoAmount = value; }
        }

        private decimal _OTCrDoAmount = 0;
        public decimal OTCrDoAmount
        {
            get { return _OTCrDoAmount; }
            set { _OTCrDoAmount = value; }
        }

        /// <summary>
        /// The four invoice balance fields exist only for RMB and USD; the OT group has no matching
        /// pair.
        /// </summary>
        private decimal _BALRMBINVDR = 0;
        public decimal BALRMBINVDR
        {
            get { return _BALRMBINVDR; }
            set { _BALRMBINVDR = value; }
        }

        private decimal _BALRMBINVCR = 0;
        public decimal BALRMBINVCR
        {
            get { return _BALRMBINVCR; }
            set { _BALRMBINVCR = value; }
        }

        private decimal _BALUSDINVDR = 0;
        public decimal BALUSDINVDR
        {
            get { return _BALUSDINVDR; }
            set { _BALUSDINVDR = value; }
        }

        /// <summary>
        /// BALUSDINVCR, like the other properties, has a plain setter, so a negative or any other
        /// value passes through unchanged.
        /// </summary>
        private decimal _BALUSDINVCR = 0;
        public decimal BALUSDINVCR
        {
            get { return _BALUSDINVCR; }
            set { _BALUSDINVCR = value; }
        }
    }
}
