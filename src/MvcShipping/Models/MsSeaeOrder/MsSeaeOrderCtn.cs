/*
 * Defines three data models on ModelObjectBillBody, each a set of get/set pass-through properties
 * over private fields with no logic. MsSeaeOrderCtn maps to crm_seaeorderctn, with CTN_ID and
 * ORDNO both marked IsPrimary, plus a count, a text field CTNALL and a remark. MsOpSeaeWebOrderCtn
 * sets TableName to BookingCargoContainer and holds code, size, count, TEU, container and seal
 * numbers, package, weight, volume and tare figures, but leaves CTN_ID, BSNO and CTNEXHIBIT
 * without a ModelDB attribute. MsSeaeOrderStatus carries only two plain strings and sets no table
 * name.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcShipping.Models.MsSeaeOrder
{
    [JsonObject]
    public class MsSeaeOrderCtn:ModelObjectBillBody
    {
        /// <summary>
        /// CTN_ID and ORDNO are both marked IsPrimary, so a row is identified by the pair. Both
        /// start as empty strings and no value is generated for either, unlike the GUID MFNO in
        /// MsOpSeaeEdi.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.String, IsPrimary = true)]
        public string CTN_ID
        {
            get
            {
                return _ctn_id;
            }
            set
            {
                _ctn_id = value;
            }
        }
        [ModelDB(MDBType = ModelDBOprationType.String, IsPrimary = true)]
        public string ORDNO
        {
            get
            {
                return _ORDNO;
            }
            set
            {
                _ORDNO = value;
            }
        }
        /// <summary>
        /// An int defaulting to 0 that is not computed from CTNALL; the two are set independently.
        /// </summary>
        [ModelDB]
        public int CTNNUM
        {
            get
            {
                return _ctnnum;
            }
            set
            {
                _ctnnum = value;
            }
        }
        [ModelDB]
        public string CTNALL
        {
            get
            {
                return _ctnall;
            }
            set
            {
                _ctnall = value;
            }
        }
        [ModelDB]
        public string REMARK
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }

        private string _ctn_id = "";
        private string _ORDNO = "";
        private int _ctnnum = 0;
        private string _ctnall = "";
        private string _remark="";
        /// <summary>
        /// Sets the inherited TableName. The field initializers have already run, so both key parts
        /// are empty strings until assigned.
        /// </summary>
        public MsSeaeOrderCtn()
        {
            this.TableName = "crm_seaeorderctn";
        }
    }
    
    [JsonObject]
    public class MsOpSeaeWebOrderCtn:ModelObjectBillBody
    {
        /// <summary>
        /// GID carries a bare ModelDB attribute without IsPrimary, and no property of this class is
        /// marked as a primary key.
        /// </summary>
        [ModelDB]
        public string GID
        {
            get
            {
                return _GID;
            }
            set
            {
                _GID = value;
            }
        }
        /// <summary>
        /// CTN_ID, BSNO and CTNEXHIBIT have no ModelDB attribute, unlike the rest of the class.
        /// Opt-out serialization under [JsonObject] still includes them in JSON.
        /// </summary>
        public string CTN_ID
        {
            get
            {
                return _ctn_id;
            }
            set
            {
                _ctn_id = value;
            }
        }
        public string BSNO
        {
            get
            {
                return _BSNO;
            }
            set
            {
                _BSNO = value;
            }
        }
        [ModelDB]
        public string CTNCODE
        {
            get
            {
                return _ctncode;
            }
            set
            {
                _ctncode = value;
            }
        }
        [ModelDB]
        public string SIZE
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
        [ModelDB]
        public string CTN
        {
            get
            {
                return _ctn;
            }
            set
            {
                _ctn = value;
            }
        }
        public string CTNEXHIBIT
        {
            get
            {
                return _ctnexhibit;
            }
            set
            {
                _ctnexhibit = value;
            }
        }
        [ModelDB]
        public int CTNNUM
        {
            get
            {
                return _ctnnum;
            }
            set
            {
                _ctnnum = value;
            }
        }
        /// <summary>
        /// An int stored as given and starting at 0; nothing here derives it from SIZE or CTNNUM.
        /// </summary>
        [ModelDB]
        public int TEU
        {
            get
            {
                return _teu;
            }
            set
            {
                _teu = value;
            }
        }
        [ModelDB]
        public string CTNALL
        {
            get
            {
                return _ctnall;
            }
            set
            {
                _ctnall = value;
            }
        }
        [ModelDB]
        public string CNTRNO
        {
            get
            {
                return _cntrno;
            }
            set
            {
                _cntrno = value;
            }
        }
        [ModelDB]
        public string SEALNO
        {
            get
            {
                return _sealno;
            }
            set
            {
                _sealno = value;
            }
        }
        [ModelDB]
        public int PKGS
        {
            get
            {
                return _pkgs;
            }
            set
            {
                _pkgs = value;
            }
        }
        /// <summary>
        /// KGS, CBM and TAREWEIGHT are decimals starting at 0. Nothing checks that TAREWEIGHT stays
        /// below KGS or that any value is non-negative.
        /// </summary>
        [ModelDB]
        public decimal KGS
        {
            get
            {
                return _kgs;
            }
            set
            {
                _kgs = value;
            }
        }
        [ModelDB]
        public decimal CBM
        {
            get
            {
                return _cbm;
            }
            set
            {
                _cbm = value;
            }
        }
        [ModelDB]
        public string REMARK
        {
            get
            {
                return _remark;
            }

            set
            {
                _remark = value;
            }
        }
        [ModelDB]
        public string KINDPKGS
        {
            get
            {
                return _kindpkgs;
            }
            set
            {
                _kindpkgs = value;
            }
        }
        [ModelDB]
        public decimal TAREWEIGHT
        {
            get
            {
                return _tareweight;
            }

            set
            {
                _tareweight = value;
            }
        }

        private string _GID = "";
        private string _ctn_id = "";
        private string _BSNO = "";
        private string _ctncode = "";
        private string _size = "";
        private string _ctn = "";
        private string _ctnexhibit = "";
        private int _ctnnum = 0;
        private int _teu = 0;
        private string _ctnall = "";
        private string _cntrno = "";
        private string _sealno = "";
        private int _pkgs = 0;
        private decimal _kgs = 0;
        private decimal _cbm = 0;
        private string _remark="";
        private string _kindpkgs = "";
        private decimal _tareweight = 0;
        public MsOpSeaeWebOrderCtn()
        {
            this.TableName = "BookingCargoContainer";
        }
    }

    /// <summary>
    /// The constructor is empty and sets no TableName, and no property has a ModelDB attribute,
    /// unlike the other two classes. STATUS_ID and STATUSSTR start as empty strings and accept any
    /// value, including null.
    /// </summary>
    [JsonObject]
    public class MsSeaeOrderStatus:ModelObjectBillBody
    {
        public string STATUS_ID
        {
            get
            {
                return this._statusid;
            }
            set
            {
                this._statusid = value;
            }
        }
        public string STATUSSTR
        {
            get
            {
                return this._statusstr;
            }
            set
            {
                this._statusstr = value;
            }
        }



        private string _statusid = "";
        private string _statusstr = "";
        public MsSeaeOrderStatus()
        {
        }
    }
}
