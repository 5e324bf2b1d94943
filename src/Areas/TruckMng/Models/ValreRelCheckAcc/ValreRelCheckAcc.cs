/*
 * A bill-head model whose public properties hold check-account data: bill and pc bill numbers,
 * dates, container, truck and fee fields. The constructor points the inherited TableName at the
 * view vValreRelCheckAcc. The class has no logic of its own; each property reads and writes one
 * backing field. The defaults differ between fields and matter to consumers: some strings start as
 * empty, some as null, and FeeType_Ref starts as "0".
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelCheckAcc
{
    /// <summary>
    /// With [JsonObject] in its default opt-out mode, Newtonsoft.Json serializes every public
    /// property, including those inherited from ModelObjectBillHead.
    /// </summary>
    [JsonObject]
    public class ValreRelCheckAcc : ModelObjectBillHead
    {
        /// <summary>
        /// String fields that start as string.Empty serialize as "" rather than null when they are
        /// never set.
        /// </summary>
        private string _pcbillNo = string.Empty;
        public string PcBillNo
        {
            get
            {
                return _pcbillNo;
            }
            set
            {
                _pcbillNo = value;
            }
        }

        private string _billNo = string.Empty;
        public string BillNo
        {
            get
            {
                return _billNo;
            }
            set
            {
                _billNo = value;
            }
        }

        private string _custDate = string.Empty;
        public string CustDate
        {
            get
            {
                return _custDate;
            }
            set
            {
                _custDate = value;
            }
        }

        private string _expDate = string.Empty;
        public string ExpDate
        {
            get
            {
                return _expDate;
            }
            set
            {
                _expDate = value;
            }
        }

        private string _mblNo = string.Empty;
        public string MblNo
        {
            get
            {
                return _mblNo;
            }
            set
            {
                _mblNo = value;
            }
        }

        private string _ContainerNo = string.Empty;
        public string ContainerNo
        {
            get
            {
                return _ContainerNo;
            }
            set
            {
                _ContainerNo = value;
            }
        }

        private string _TruckNo = string.Empty;
        public string TruckNo
        {
            get
            {
                return _TruckNo;
            }
            set
            {
                _TruckNo = value;
            }
        }

        /// <summary>
        /// FeeType is numeric and starts at 0, while its display counterpart FeeType_Ref is a
        /// string.
        /// </summary>
        private decimal _feeType = 0;
        public decimal FeeType
        {
            get
            {
                return _feeType;
            }
            set
            {
                _feeType = value;
            }
        }

        /// <summary>
        /// FeeType_Ref starts as the text "0", not empty, so an unset object carries "0" in both
        /// FeeType and FeeType_Ref.
        /// </summary>
        private string _feeType_Ref = "0";
        public string FeeType_Ref
        {
            get
            {
                return _feeType_Ref;
            }
            set
            {
                _feeType_Ref = value;
            }
        }

        private string _customerName = string.Empty;
        public string CustomerName
        {
            get
            {
                return _customerName;
            }
            set
            {
                _customerName = value;
            }
        }

        private string _contactName = string.Empty;
        public string ContactName
        {
            get
            {
                return _contactName;
            }
            set
            {
                _contactName = value;
            }
        }

        private string _voyVeg = string.Empty;
        public string VoyVeg
        {
            get
            {
                return _voyVeg;
            }
            set
            {
                _voyVeg = value;
            }
        }

        /// <summary>
        /// This field and the others declared without an initializer start as null, so JSON output
        /// shows null for them until they are assigned.
        /// </summary>
        private string _voyVegSe;
        public string VoyVegSe
        {
            get
            {
                return _voyVegSe;
            }
            set
            {
                _voyVegSe = value;
            }
        }

        private string _factoryAddr;
        public string FactoryAddr
        {
            get
            {
                return _factoryAddr;
            }
            set
            {
                _factoryAddr = value;
            }
        }

        /// <summary>
        /// Freight, Settlement, ExtrasFee and ExSettleMent are decimals with no initializer, so
        /// they default to 0.
        /// </summary>
        private decimal _freight;
        public decimal Freight
        {
            get
            {
                return _freight;
            }
            set
            {
                _freight = value;
            }
        }

        private decimal _settlement;
        public decimal Settlement
        {
            get
            {
                return _settlement;
            }
            set
            {
                _settlement = value;
            }
        }

        private decimal _extrasFee;
        public decimal ExtrasFee
        {
            get
            {
                return _extrasFee;
            }
            set
            {
                _extrasFee = value;
            }
        }

        private decimal _exSettleMent;
        public decimal ExSettleMent
        {
            get
            {
                return _exSettleMent;
            }
            set
            {
                _exSettleMent = value;
            }
        }

        private string _sendYardName;
        public string SendYardName
        {
            get
            {
                return _sendYardName;
            }
            set
            {
                _sendYardName = value;
            }
        }

        private string _dstArea;
        public string DstArea
        {
            get
            {
                return _dstArea;
            }
            set
            {
                _dstArea = value;
            }
        }

        private string _detiNation;
        public string DetiNation
        {
            get
            {
                return _detiNation;
            }
            set
            {
                _detiNation = value;
            }
        }

        /// <summary>
        /// Con40Qty and Con20Qty default to 0 and are stored separately from ContainerQty; nothing
        /// in the class keeps them in sync.
        /// </summary>
        private decimal _con40Qty;
        public decimal Con40Qty
        {
            get
            {
                return _con40Qty;
            }
            set
            {
                _con40Qty = value;
            }
        }

        private decimal _con20Qty;
        public decimal Con20Qty
        {
            get
            {
                return _con20Qty;
            }
            set
            {
                _con20Qty = value;
            }
        }

        private string _userCode;
        public string UserCode
        {
            get
            {
                return _userCode;
            }
            set
            {
                _userCode = value;
            }
        }

        private string _containerType = string.Empty;
        public string ContainerType
        {
            get
            {
                return _containerType;
            }
            set
            {
                _containerType = value;
            }
        }

        private string _containerType_Ref = string.Empty;
        public string ContainerType_Ref
        {
            get
            {
                return _containerType_Ref;
            }
            set
            {
                _containerType_Ref = value;
            }
        }

        /// <summary>
        /// ContainerQty starts at 0.
        /// </summary>
        private decimal _containerQty = 0;
        public decimal ContainerQty
        {
            get
            {
                return _containerQty;
            }
            set
            {
                _containerQty = value;
            }
        }

        /// <summary>
        /// WTDW starts as an empty string.
        /// </summary>
        private string _WTDW = string.Empty;
        public string WTDW
        {
            get
            {
                return _WTDW;
            }
            set
            {
                _WTDW = value;
            }
        }

        /// <summary>
        /// GId has no initializer and stays null until it is set.
        /// </summary>
        private string _gId;
        public string GId
        {
            get
            {
                return _gId;
            }
            set
            {
                _gId = value;
            }
        }


        /// <summary>
        /// Sets the inherited TableName to the view name. What the base class does with it is
        /// defined there.
        /// </summary>
        public ValreRelCheckAcc()
        {
            TableName = "vValreRelCheckAcc";
        }
    }
}
