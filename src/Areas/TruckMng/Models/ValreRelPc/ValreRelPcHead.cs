/*
 * BillNo is the only primary-key property and starts as "*". LrDate, JzDate and the user and
 * organisation fields are marked NoChange, and the fuel fields carry plain or Update marking.
 * Every truck, driver, container, voyage and yard property, like FeeStatus, has no
 * ModelDBAttribute. Each _Ref property is a separate string beside its code, and no getter or
 * setter here keeps the pair in step. Dates appear both as nullable DateTime values and as
 * strings.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    /// <summary>
    /// Head of a truck dispatch sheet, stored in tValreRelPcHead.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class ValreRelPcHead : ModelObjectBillHead
    {
        public ValreRelPcHead()
        {
            // Set in the constructor so every instance, including a deserialized one, targets
            // tValreRelPcHead.
            this.TableName = "tValreRelPcHead";
        }
        #region 字段




        /// <summary>
        /// Defaults to "*" rather than empty, so an unassigned head still has a non-empty key
        /// value.
        /// </summary>
        private string _billNo = "*";

        [ModelDBAttribute(MDBType = ModelDBOprationType.Primarykey, IsPrimary = true)]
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



        /// <summary>
        /// Nullable and null by default, unlike the string dates below (ExpDate, EtDate,
        /// EndPortDate, OilLrDate), which default to empty text. Code reading LrDate must handle
        /// null.
        /// </summary>
        private DateTime? _lrDate = null;

        /// <summary>
        /// LrDate, JzDate, UserCode, UserName, OrgCode and OrgName share the NoChange marking; no
        /// other property here uses it.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public DateTime? LrDate
        {
            get
            {
                return _lrDate;
            }
            set
            {
                _lrDate = value;
            }
        }



        /// <summary>
        /// JzDate follows LrDate: nullable, null by default and marked NoChange.
        /// </summary>
        private DateTime? _jzDate = null;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public DateTime? JzDate
        {
            get
            {
                return _jzDate;
            }
            set
            {
                _jzDate = value;
            }
        }



        /// <summary>
        /// User and organisation each keep a code and a name as two independent strings; setting
        /// the code does not fill the name.
        /// </summary>
        private string _userCode = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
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



        private string _userName = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }



        private string _orgCode = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string OrgCode
        {
            get
            {
                return _orgCode;
            }
            set
            {
                _orgCode = value;
            }
        }



        private string _orgName = string.Empty;

        [ModelDBAttribute(MDBType = ModelDBOprationType.NoChange)]
        public string OrgName
        {
            get
            {
                return _orgName;
            }
            set
            {
                _orgName = value;
            }
        }



        /// <summary>
        /// No property from TruckNo through RtnYardName carries ModelDBAttribute, so none is among
        /// the columns marked for tValreRelPcHead.
        /// </summary>
        private string _truckNo = string.Empty;

        public string TruckNo
        {
            get
            {
                return _truckNo;
            }
            set
            {
                _truckNo = value;
            }
        }


        /// <summary>
        /// TruckNo_Ref is a separate string from TruckNo. The same pattern holds for DrvName_Ref,
        /// ContainerType_Ref, VoyVeg_Ref, YardCode_Ref, RtnYardCode_Ref and OilUser_Ref.
        /// </summary>
        private string _truckNo_Ref = string.Empty;

        public string TruckNo_Ref
        {
            get
            {
                return _truckNo_Ref;
            }
            set
            {
                _truckNo_Ref = value;
            }
        }


        /// <summary>
        /// DrvCode and DrvName sit side by side with DrvName_Ref as a third value; none is derived
        /// from another.
        /// </summary>
        private string _drvCode = string.Empty;

        public string DrvCode
        {
            get
            {
                return _drvCode;
            }
            set
            {
                _drvCode = value;
            }
        }



        private string _drvName = string.Empty;

        public string DrvName
        {
            get
            {
                return _drvName;
            }
            set
            {
                _drvName = value;
            }
        }


        private string _drvName_Ref = string.Empty;

        public string DrvName_Ref
        {
            get
            {
                return _drvName_Ref;
            }
            set
            {
                _drvName_Ref = value;
            }
        }




        /// <summary>
        /// Mobile is kept on the head as unmarked text with no format check.
        /// </summary>
        private string _mobile = string.Empty;

        public string Mobile
        {
            get
            {
                return _mobile;
            }
            set
            {
                _mobile = value;
            }
        }


        /// <summary>
        /// ExpDate is text defaulting to empty, not a DateTime.
        /// </summary>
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



        /// <summary>
        /// ContainerType is a code string and ContainerQty a decimal, so the head stores one type
        /// and quantity pair, not a list.
        /// </summary>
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
        /// Decimal defaulting to 0, so an unset quantity reads as zero.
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




        private string _voyVeg_Ref = string.Empty;

        public string VoyVeg_Ref
        {
            get
            {
                return _voyVeg_Ref;
            }
            set
            {
                _voyVeg_Ref = value;
            }
        }



        /// <summary>
        /// EtDate and EndPortDate are plain text with no parsing, so any format a caller assigns is
        /// kept as is.
        /// </summary>
        private string _etDate = string.Empty;

        public string EtDate
        {
            get
            {
                return _etDate;
            }
            set
            {
                _etDate = value;
            }
        }



        private string _endPortDate = string.Empty;

        public string EndPortDate
        {
            get
            {
                return _endPortDate;
            }
            set
            {
                _endPortDate = value;
            }
        }
        /// <summary>
        /// MblNo has no _Ref companion and no ModelDBAttribute.
        /// </summary>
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


        private string _yardCode = string.Empty;

        public string YardCode
        {
            get
            {
                return _yardCode;
            }
            set
            {
                _yardCode = value;
            }
        }

        private string _yardCode_Ref = string.Empty;

        public string YardCode_Ref
        {
            get
            {
                return _yardCode_Ref;
            }
            set
            {
                _yardCode_Ref = value;
            }
        }


        /// <summary>
        /// YardName is kept apart from YardCode_Ref, and nothing here keeps the two in step;
        /// RtnYardName relates to RtnYardCode_Ref the same way.
        /// </summary>
        private string _yardName = string.Empty;

        public string YardName
        {
            get
            {
                return _yardName;
            }
            set
            {
                _yardName = value;
            }
        }


        /// <summary>
        /// RtnYardCode, RtnYardCode_Ref and RtnYardName mirror the three yard properties above, all
        /// unmarked.
        /// </summary>
        private string _rtnYardCode = string.Empty;

        public string RtnYardCode
        {
            get
            {
                return _rtnYardCode;
            }
            set
            {
                _rtnYardCode = value;
            }
        }



        private string _rtnYardCode_Ref = string.Empty;

        public string RtnYardCode_Ref
        {
            get
            {
                return _rtnYardCode_Ref;
            }
            set
            {
                _rtnYardCode_Ref = value;
            }
        }


        private string _rtnYardName = string.Empty;

        public string RtnYardName
        {
            get
            {
                return _rtnYardName;
            }
            set
            {
                _rtnYardName = value;
            }
        }

        /// <summary>
        /// FuelQty is the only property marked ModelDBOprationType.Update; it defaults to 0.
        /// </summary>
        private decimal _fuelQty = 0;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Update)]
        public decimal FuelQty
        {
            get
            {
                return _fuelQty;
            }
            set
            {
                _fuelQty = value;
            }
        }
        /// <summary>
        /// OilLrDate is a string with plain ModelDBAttribute, while LrDate is a nullable DateTime
        /// marked NoChange, so the two dates differ in both type and marking.
        /// </summary>
        private string _oilLrDate = string.Empty;
        [ModelDBAttribute]
        public string OilLrDate
        {
            get { return _oilLrDate; }
            set { _oilLrDate = value; }
        }

        /// <summary>
        /// OilUser is mapped; OilUser_Ref below, like the other _Ref properties, is not.
        /// </summary>
        private string _oilUser = string.Empty;
        [ModelDBAttribute]
        public string OilUser
        {
            get
            {
                return _oilUser;
            }
            set
            {
                _oilUser = value;
            }
        }
        /// 加油员名称
        private string _oilUser_Ref = string.Empty;
        public string OilUser_Ref
        {
            get
            {
                return _oilUser_Ref;
            }
            set
            {
                _oilUser_Ref = value;
            }
        }




        /// <summary>
        /// FeeStatus has no ModelDBAttribute, so this class does not write it to tValreRelPcHead.
        /// </summary>
        private string _FeeStatus = string.Empty;

        public string FeeStatus
        {
            get
            {
                return _FeeStatus;
            }
            set
            {
                _FeeStatus = value;
            }
        }




        #endregion


    }
}
