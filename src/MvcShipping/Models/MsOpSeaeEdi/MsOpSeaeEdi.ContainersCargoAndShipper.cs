/*
 * Defines three bill-of-lading data records and one small helper type. A container row in
 * op_seae_edi_ctn is keyed by CTN_ID and marked with MFNO as join key. A cargo-detail row in
 * op_seae_edi_ctndetail marks both CTN_ID and MFNO as join keys, so it holds the container's key
 * alongside the MFNO value. The shipper record and the helper set no table name and mark no column
 * attributes. Unlike the air bill model, counts, weights and values here are typed int or decimal,
 * so they default to 0 and cannot hold free text.
 */
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpSeaeEdi
{
    /// <summary>
    /// 提单集装箱
    /// </summary>
    [JsonObject]
    public class MsOpSeaeEdiCtn : ModelObjectBillBody
    {
        /// <summary>
        /// Container rows get their own table; the detail class below names a separate one, so
        /// containers and their cargo lines are stored apart.
        /// </summary>
        public MsOpSeaeEdiCtn()
        {
            this.TableName = "op_seae_edi_ctn";
        }

        /// <summary>
        /// The key starts empty rather than generated, so a new container row has no CTN_ID until
        /// one is assigned. Detail rows that copy it into their own CTN_ID need that assigned
        /// value.
        /// </summary>
        private string _ctn_id = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryAuto | ModelDBOprationType.PrimaryWhere, IsPrimary = true)]
        public string CTN_ID
        {
            get { return _ctn_id; }
            set { _ctn_id = value; }
        }

        /// <summary>
        /// Join key with the same name as MsOpSeaeEdiCtnDetail.MFNO; both start empty.
        /// </summary>
        private string _MFNO = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.JoinKey)]
        public string MFNO
        {
            get { return _MFNO; }
            set { _MFNO = value; }
        }
        private string _ctncode = "";
        [ModelDBAttribute]
        public string CTNCODE
        {
            get { return _ctncode; }
            set { _ctncode = value; }
        }
        private string _size = "";
        [ModelDBAttribute]
        public string SIZE
        {
            get { return _size; }
            set { _size = value; }
        }
        private string _ctn = "";
        [ModelDBAttribute]
        public string CTN
        {
            get { return _ctn; }
            set { _ctn = value; }
        }
        /// <summary>
        /// CTNNUM and TEU are separate stored integers, and nothing here computes TEU from CTNNUM
        /// or SIZE. For example, setting CTNNUM to 2 leaves TEU at 0 until it is set.
        /// </summary>
        private int _ctnnum = 0;
        [ModelDBAttribute]
        public int CTNNUM
        {
            get { return _ctnnum; }
            set { _ctnnum = value; }
        }
        private int _teu = 0;
        [ModelDBAttribute]
        public int TEU
        {
            get { return _teu; }
            set { _teu = value; }
        }
        private string _ctnall = "";
        [ModelDBAttribute]
        public string CTNALL
        {
            get { return _ctnall; }
            set { _ctnall = value; }
        }
        private string _cntrno = "";
        /// <summary> CNTRNO
        /// </summary>
        [ModelDBAttribute]
        public string CNTRNO
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }
        private string _sealno = "";
        /// <summary> SEALNO
        /// </summary>
        [ModelDBAttribute]
        public string SEALNO
        {
            get { return _sealno; }
            set { _sealno = value; }
        }
        /// <summary>
        /// PKGS, KGS and CBM are typed numbers defaulting to 0, so JSON input must supply numeric
        /// values. Newtonsoft raises an error on text it cannot convert, such as "12 bags" for
        /// PKGS.
        /// </summary>
        private int _pkgs = 0;
        [ModelDBAttribute]
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }
        private decimal _kgs = 0;
        [ModelDBAttribute]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }
        private decimal _cbm = 0;
        [ModelDBAttribute]
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }
        private string _remark = "";
        /// <summary> REMARK
        /// </summary>
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        private string _kindpkgs = "";
        [ModelDBAttribute]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }
        private string _DESCRIPTION = "";
        /// <summary> DESCRIPTION
        /// </summary>
        [ModelDBAttribute]
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }
        private string _MARKS = "";
        /// <summary> MARKS
        /// </summary>
        [ModelDBAttribute]
        public string MARKS
        {
            get { return _MARKS; }
            set { _MARKS = value; }
        }
        private string _PO = "";
        /// <summary> PO
        /// </summary>
        [ModelDBAttribute]
        public string PO
        {
            get { return _PO; }
            set { _PO = value; }
        }
        private string _SKU = "";
        /// <summary> SKU
        /// </summary>
        [ModelDBAttribute]
        public string SKU
        {
            get { return _SKU; }
            set { _SKU = value; }
        }
        private string _SKUDESCRIP = "";
        /// <summary> SKUDESCRIP
        /// </summary>
        [ModelDBAttribute]
        public string SKUDESCRIP
        {
            get { return _SKUDESCRIP; }
            set { _SKUDESCRIP = value; }
        }
        private string _DUNNO = "";
        /// <summary> DUNNO
        /// </summary>
        [ModelDBAttribute]
        public string DUNNO
        {
            get { return _DUNNO; }
            set { _DUNNO = value; }
        }
        private string _HTS = "";
        /// <summary> HTS
        /// </summary>
        [ModelDBAttribute]
        public string HTS
        {
            get { return _HTS; }
            set { _HTS = value; }
        }
        private string _CTOFORIGIN = "";
        /// <summary> CTOFORIGIN
        /// </summary>
        [ModelDBAttribute]
        public string CTOFORIGIN
        {
            get { return _CTOFORIGIN; }
            set { _CTOFORIGIN = value; }
        }
        private string _CTNOWNER = "";
        /// <summary> CTNOWNER
        /// </summary>
        [ModelDBAttribute]
        public string CTNOWNER
        {
            get { return _CTNOWNER; }
            set { _CTNOWNER = value; }
        }
        /// <summary>
        /// GOODVALUE is a decimal defaulting to 0 and also appears on the detail class. The two are
        /// independent fields, with no totalling between them here.
        /// </summary>
        private decimal _GOODVALUE = 0;
        /// <summary> GOODVALUE
        /// </summary>
        [ModelDBAttribute]
        public decimal GOODVALUE
        {
            get { return _GOODVALUE; }
            set { _GOODVALUE = value; }
        }
    }

    /// <summary>
    /// 提单柜内货物
    /// </summary>
    [JsonObject]
    public class MsOpSeaeEdiCtnDetail : ModelObjectBillBody
    {
        /// <summary>
        /// Points detail rows at their own table, separate from the container table above.
        /// </summary>
        public MsOpSeaeEdiCtnDetail()
        {
            this.TableName = "op_seae_edi_ctndetail";
        }

        /// <summary>
        /// Like CTN_ID on the container, this key starts empty and is not generated.
        /// </summary>
        private string _GID = "";
        /// <summary> 属性:GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryAuto | ModelDBOprationType.PrimaryWhere, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// Both CTN_ID and MFNO are join keys here, so a detail row holds two link values. Nothing
        /// in this class checks that they match the pair on the container row.
        /// </summary>
        private string _ctn_id = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.JoinKey)]
        public string CTN_ID
        {
            get { return _ctn_id; }
            set { _ctn_id = value; }
        }
        private string _MFNO = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.JoinKey)]
        public string MFNO
        {
            get { return _MFNO; }
            set { _MFNO = value; }
        }
        /// <summary>
        /// CNTRNO carries no ModelDBAttribute, unlike every other property of this class. It is
        /// still public, so Newtonsoft serializes it.
        /// </summary>
        private string _cntrno = "";
        /// <summary> CNTRNO
        /// </summary>
        public string CNTRNO
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }
        /// <summary>
        /// These are the same typed quantities as on the container row, each defaulting to 0. No
        /// code here sums detail rows into their container's PKGS, KGS or CBM.
        /// </summary>
        private int _pkgs = 0;
        [ModelDBAttribute]
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }
        private decimal _kgs = 0;
        [ModelDBAttribute]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }
        private decimal _cbm = 0;
        [ModelDBAttribute]
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }
        private string _kindpkgs = "";
        [ModelDBAttribute]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }
        private string _DUNNO = "";
        /// <summary> DUNNO
        /// </summary>
        [ModelDBAttribute]
        public string DUNNO
        {
            get { return _DUNNO; }
            set { _DUNNO = value; }
        }
        private string _HTS = "";
        /// <summary> HTS
        /// </summary>
        [ModelDBAttribute]
        public string HTS
        {
            get { return _HTS; }
            set { _HTS = value; }
        }
        private decimal _GOODVALUE = 0;
        /// <summary> GOODVALUE
        /// </summary>
        [ModelDBAttribute]
        public decimal GOODVALUE
        {
            get { return _GOODVALUE; }
            set { _GOODVALUE = value; }
        }
    }

    /// <summary>
    /// 提单shipper
    /// </summary>
    [JsonObject]
    public class MsOpSeaeShipper : ModelObjectBillHead
    {
        /// <summary>
        /// The shipper record sets no TableName, overrides nothing from ModelObjectBillHead, and
        /// marks no property with ModelDBAttribute. GID starts empty rather than as a generated
        /// GUID.
        /// </summary>
        private string _GID = "";
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        private string _shippername = "";
        public string SHIPPERNAME
        {
            get { return _shippername; }
            set { _shippername = value; }
        }
        /// <summary>
        /// The address has exactly three fixed lines plus city, province, postcode and country,
        /// each a free string defaulting to empty.
        /// </summary>
        private string _shipperaddr1 = "";
        public string SHIPPERADDR1
        {
            get { return _shipperaddr1; }
            set { _shipperaddr1 = value; }
        }
        private string _shipperaddr2 = "";
        public string SHIPPERADDR2
        {
            get { return _shipperaddr2; }
            set { _shipperaddr2 = value; }
        }
        private string _shipperaddr3 = "";
        public string SHIPPERADDR3
        {
            get { return _shipperaddr3; }
            set { _shipperaddr3 = value; }
        }
        private string _shippercity = "";
        public string SHIPPERCITY
        {
            get { return _shippercity; }
            set { _shippercity = value; }
        }
        /// <summary>
        /// The backing field is spelled _shipperprovice, but serialization uses the property name
        /// SHIPPERPROVINCE.
        /// </summary>
        private string _shipperprovice = "";
        public string SHIPPERPROVINCE
        {
            get { return _shipperprovice; }
            set { _shipperprovice = value; }
        }
        private string _shipperpostcode = "";
        public string SHIPPERPOSTCODE
        {
            get { return _shipperpostcode; }
            set { _shipperpostcode = value; }
        }
        private string _shippercountry = "";
        public string SHIPPERCOUNTRY
        {
            get { return _shippercountry; }
            set { _shippercountry = value; }
        }
        private string _shipperattn = "";
        public string SHIPPERATTN
        {
            get { return _shipperattn; }
            set { _shipperattn = value; }
        }
        private string _shippertel = "";
        public string SHIPPERTEL
        {
            get { return _shippertel; }
            set { _shippertel = value; }
        }
    }

    /// <summary>
    /// 明细拓展
    /// </summary>
    public class MsOpZenmerioDetailRefMsOpZenmerio
    {
        /// <summary>
        /// The only member is this auto-property, and the class has no base class, attributes or
        /// table mapping, so Newtonsoft writes it as an object with a single BSNO value.
        /// </summary>
        public string BSNO { get; set; }
    }
}
