/*
 * Defines a container row bound to op_ctn and a minimal reference type that carries only BSNO.
 * MsOpZenmerioDetail marks both CTN_ID and BSNO with IsPrimary, so a row's key is the pair of
 * them, and it gives every property a ModelDBAttribute. Its fields mirror those of MsOpSeaeFenCtn,
 * with TAREWEIGHT added and GID, MASTERNO, MBLNO, HBLNO, DESCRIPTION and CARGOID left out.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;
using HcUtility.Core;
using Newtonsoft.Json;
using CalbeRo.DataAccess;
using System.Transactions;

namespace CalbeRo.MvcShipping.Models.MsOpZenmerio
{
    /// <summary>
    /// MsOpZenmerioDetail属性实体类
    /// </summary>
    [JsonObject]
    public class MsOpZenmerioDetail : ModelObjectBillBody
    {
        /// <summary>
        /// Both key fields start as empty strings, so a new row has an empty key pair until both
        /// are set.
        /// </summary>
        private String _ctn_id = "";
        private String _BSNO = "";
        private String _ctncode = "";
        private String _size = "";
        private String _ctn = "";
        private Int32 _ctnnum = 0;
        private Int32 _teu = 0;
        private String _ctnall = "";
        private String _cntrno = "";
        private String _sealno = "";
        private Int32 _pkgs = 0;
        private Decimal _kgs = 0;
        private Decimal _cbm = 0;
        private String _remark = "";
        private String _kindpkgs = "";
        private Decimal _tareweight = 0;
        private String _goodsname = "";

        /// <summary>
        /// 初始化表名
        /// </summary>
        public MsOpZenmerioDetail()
        {
            // op_ctn is a different table from the op_ctn_detail used by MsOpCtnDetail.
            base.TableName = "op_ctn";
        }
        /// <summary>
        /// The first half of the composite key. CTN_ID and BSNO below both carry IsPrimary with
        /// Equal, so the key is the two values together.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Equal, IsPrimary = true)]
        public String CTN_ID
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
        /// <summary>
        /// The second half of the key. Setting CTN_ID without BSNO leaves this half as an empty
        /// string.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Equal, IsPrimary = true)]
        public String BSNO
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
        [ModelDBAttribute]
        public String CTNCODE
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
        [ModelDBAttribute]
        public String SIZE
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
        [ModelDBAttribute]
        public String CTN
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
        /// <summary>
        /// CTNNUM and TEU are Int32, so fractional counts cannot be stored.
        /// </summary>
        [ModelDBAttribute]
        public Int32 CTNNUM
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
        [ModelDBAttribute]
        public Int32 TEU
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
        [ModelDBAttribute]
        public String CTNALL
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
        [ModelDBAttribute]
        public String CNTRNO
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
        [ModelDBAttribute]
        public String SEALNO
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
        [ModelDBAttribute]
        public Int32 PKGS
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
        [ModelDBAttribute]
        public Decimal KGS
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
        [ModelDBAttribute]
        public Decimal CBM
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
        [ModelDBAttribute]
        public String REMARK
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
        [ModelDBAttribute]
        public String KINDPKGS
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
        /// <summary>
        /// TAREWEIGHT is Decimal and starts at 0. It is the only field here with no match in
        /// MsOpSeaeFenCtn.
        /// </summary>
        [ModelDBAttribute]
        public Decimal TAREWEIGHT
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
        [ModelDBAttribute]
        public String GOODSNAME
        {
            get
            {
                return _goodsname;
            }
            set
            {
                _goodsname = value;
            }
        }
    }
    /// <summary>
    /// MsOpZenmerioDetailRefMsOpSeai属性实体类
    /// </summary>
    public class MsOpZenmerioDetailRefMsOpZenmerio
    {
        /// <summary>
        /// An auto-property with no initializer, so BSNO reads null until set. The class has no
        /// base type, table or attributes.
        /// </summary>
        public String BSNO { get; set; }
    }
}
