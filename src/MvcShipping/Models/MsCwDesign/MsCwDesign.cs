/*
 * Maps the cw_design table as one flat object with no behaviour beyond defaults. Strings hold
 * codes or text, bools act as on/off switches and a few ints hold numbers. Every property carries
 * the plain ModelDB attribute except GID, which is the primary key matched by equality. The
 * constructor sets the inherited TableName, and GetBillNoFieldName names GID as the bill-number
 * field, so anything asking this model for that field gets the key column.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcShipping.Models.MsCwDesign
{
    /// <summary>
    /// 会计科目控制model
    /// </summary>
    [JsonObject]
    public class MsCwDesign : ModelObjectBillHead
    {
        /// <summary>
        /// GID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.EqualsAnd, IsPrimary = true)]
        public string GID
        {
            // GID starts as an empty string, not a new Guid as in the profit-share models, so a
            // new record has no generated key until one is assigned.
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// FSOFTCODE
        /// </summary>
        [ModelDB]
        public int FSOFTCODE
        {
            // FSOFTCODE is an int defaulting to 0, so an unset value is stored as 0, never null.
            get { return _fsoftcode; }
            set { _fsoftcode = value; }
        }
        /// <summary>
        /// TVW
        /// </summary>
        [ModelDB]
        public string TVW
        {
            // TVW, CPVW, CRTW, BPVW and BRTW are plain strings with empty defaults, read and
            // written exactly as given.
            get { return _tvw; }
            set { _tvw = value; }
        }
        /// <summary>
        /// CPVW
        /// </summary>
        [ModelDB]
        public string CPVW
        {
            get { return _cpvw; }
            set { _cpvw = value; }
        }
        /// <summary>
        /// CRTW
        /// </summary>
        [ModelDB]
        public string CRTW
        {
            get { return _crtw; }
            set { _crtw = value; }
        }
        /// <summary>
        /// BPVW
        /// </summary>
        [ModelDB]
        public string BPVW
        {
            get { return _bpvw; }
            set { _bpvw = value; }
        }
        /// <summary>
        /// BRTW
        /// </summary>
        [ModelDB]
        public string BRTW
        {
            get { return _brtw; }
            set { _brtw = value; }
        }
        /// <summary>
        /// ISTCOIIED
        /// </summary>
        [ModelDB]
        public bool ISTCOIIED
        {
            // ISTCOIIED and the next flag are independent bool switches, both false by default, so
            // a new record has them off.
            get { return _istcoiied; }
            set { _istcoiied = value; }
        }
        /// <summary>
        /// 自动生成
        /// ISUAPGE
        /// </summary>
        [ModelDB]
        public bool ISUAPGE
        {
            // The setter changes only this field; no other property is touched or generated when
            // it is set.
            get { return _isuapge; }
            set { _isuapge = value; }
        }
        /// <summary>
        /// AMCODE
        /// </summary>
        [ModelDB]
        public int AMCODE
        {
            // AMCODE, and AFFIXNO further down, are ints with 0 defaults, and nothing here limits
            // their range.
            get { return _amcode; }
            set { _amcode = value; }
        }
        /// <summary>
        /// CANAME
        /// </summary>
        [ModelDB]
        public string CANAME
        {
            // CANAME, SANAME, DANAME and PANAEM are separate string columns. Newtonsoft.Json uses
            // property names as member names, so JSON must spell the last one PANAEM.
            get { return _caname; }
            set { _caname = value; }
        }
        /// <summary>
        /// SANAME
        /// </summary>
        [ModelDB]
        public string SANAME
        {
            get { return _saname; }
            set { _saname = value; }
        }
        /// <summary>
        /// DANAME
        /// </summary>
        [ModelDB]
        public string DANAME
        {
            get { return _daname; }
            set { _daname = value; }
        }
        /// <summary>
        /// PANAEM
        /// </summary>
        [ModelDB]
        public string PANAEM
        {
            get { return _panaem; }
            set { _panaem = value; }
        }
        /// <summary>
        /// AFFIXNO
        /// </summary>
        [ModelDB]
        public int AFFIXNO
        {
            // Because AFFIXNO is an int, a JSON string value that Newtonsoft.Json cannot convert
            // to a number makes deserialization throw.
            get { return _affixno; }
            set { _affixno = value; }
        }
        /// <summary>
        /// ISATTNOTCVVGV
        /// </summary>
        [ModelDB]
        public bool ISATTNOTCVVGV
        {
            // ISATTNOTCVVGV through ISVBM are four more bool switches, each false until set.
            get { return _isattnotcvvgv; }
            set { _isattnotcvvgv = value; }
        }
        /// <summary>
        /// ISATBGV
        /// </summary>
        [ModelDB]
        public bool ISATBGV
        {
            get { return _isatbgv; }
            set { _isatbgv = value; }
        }
        /// <summary>
        /// ISMGSC
        /// </summary>
        [ModelDB]
        public bool ISMGSC
        {
            get { return _ismgsc; }
            set { _ismgsc = value; }
        }
        /// <summary>
        /// ISVBM
        /// </summary>
        [ModelDB]
        public bool ISVBM
        {
            get { return _isvbm; }
            set { _isvbm = value; }
        }
        /// <summary>
        /// ISCLIENTNAME
        /// </summary>
        [ModelDB]
        public bool ISCLIENTNAME
        {
            // ISCLIENTNAME through ISETD form a group of seven flags, and the ISRP-prefixed group
            // below repeats the same seven suffixes. Each flag in both groups is stored on its
            // own, so turning one on changes no other.
            get { return _isclientname; }
            set { _isclientname = value; }
        }
        /// <summary>
        /// ISCOTCODE
        /// </summary>
        [ModelDB]
        public bool ISCOTCODE
        {
            get { return _iscotcode; }
            set { _iscotcode = value; }
        }
        /// <summary>
        /// ISCUSTNO
        /// </summary>
        [ModelDB]
        public bool ISCUSTNO
        {
            get { return _iscustno; }
            set { _iscustno = value; }
        }
        /// <summary>
        /// ISMBLNO
        /// </summary>
        [ModelDB]
        public bool ISMBLNO
        {
            get { return _ismblno; }
            set { _ismblno = value; }
        }
        /// <summary>
        /// ISVESSEL
        /// </summary>
        [ModelDB]
        public bool ISVESSEL
        {
            get { return _isvessel; }
            set { _isvessel = value; }
        }
        /// <summary>
        /// ISVOYNO
        /// </summary>
        [ModelDB]
        public bool ISVOYNO
        {
            get { return _isvoyno; }
            set { _isvoyno = value; }
        }
        /// <summary>
        /// ISETD
        /// </summary>
        [ModelDB]
        public bool ISETD
        {
            get { return _isetd; }
            set { _isetd = value; }
        }
        /// <summary>
        /// ISRPCLIENTNAME
        /// </summary>
        [ModelDB]
        public bool ISRPCLIENTNAME
        {
            // The ISRP flags mirror the IS flags name for name, but in a different order: here
            // MBLNO comes before CUSTNO, which also changes the member order in serialized JSON.
            get { return _isrpclientname; }
            set { _isrpclientname = value; }
        }
        /// <summary>
        /// ISRPCOTCODE
        /// </summary>
        [ModelDB]
        public bool ISRPCOTCODE
        {
            get { return _isrpcotcode; }
            set { _isrpcotcode = value; }
        }
        /// <summary>
        /// ISRPMBLNO
        /// </summary>
        [ModelDB]
        public bool ISRPMBLNO
        {
            get { return _isrpmblno; }
            set { _isrpmblno = value; }
        }
        /// <summary>
        /// ISRPCUSTNO
        /// </summary>
        [ModelDB]
        public bool ISRPCUSTNO
        {
            get { return _isrpcustno; }
            set { _isrpcustno = value; }
        }
        /// <summary>
        /// ISRPVESSEL
        /// </summary>
        [ModelDB]
        public bool ISRPVESSEL
        {
            get { return _isrpvessel; }
            set { _isrpvessel = value; }
        }
        /// <summary>
        /// ISRPVOYNO
        /// </summary>
        [ModelDB]
        public bool ISRPVOYNO
        {
            get { return _isrpvoyno; }
            set { _isrpvoyno = value; }
        }
        /// <summary>
        /// ISRPETD
        /// </summary>
        [ModelDB]
        public bool ISRPETD
        {
            get { return _isrpetd; }
            set { _isrpetd = value; }
        }
        /// <summary>
        /// AR
        /// </summary>
        [ModelDB]
        public string AR
        {
            // AR, ARFC, AP and APFC are independent strings with empty defaults. The FC-suffixed
            // values are stored separately and are not derived from their partners.
            get { return _ar; }
            set { _ar = value; }
        }
        /// <summary>
        /// ARFC
        /// </summary>
        [ModelDB]
        public string ARFC
        {
            get { return _arfc; }
            set { _arfc = value; }
        }
        /// <summary>
        /// AP
        /// </summary>
        [ModelDB]
        public string AP
        {
            get { return _ap; }
            set { _ap = value; }
        }
        /// <summary>
        /// APFC
        /// </summary>
        [ModelDB]
        public string APFC
        {
            get { return _apfc; }
            set { _apfc = value; }
        }
        /// <summary>
        /// MBINCOME
        /// </summary>
        [ModelDB]
        public string MBINCOME
        {
            // MBINCOME through EGOL are further string columns with empty defaults, set and read
            // without checks or derivation.
            get { return _mbincome; }
            set { _mbincome = value; }
        }
        /// <summary>
        /// MBSPENDING
        /// </summary>
        [ModelDB]
        public string MBSPENDING
        {
            get { return _mbspending; }
            set { _mbspending = value; }
        }
        /// <summary>
        /// TMFCI
        /// </summary>
        [ModelDB]
        public string TMFCI
        {
            get { return _tmfci; }
            set { _tmfci = value; }
        }
        /// <summary>
        /// TMSFC
        /// </summary>
        [ModelDB]
        public string TMSFC
        {
            get { return _tmsfc; }
            set { _tmsfc = value; }
        }
        /// <summary>
        /// AABWI
        /// </summary>
        [ModelDB]
        public string AABWI
        {
            get { return _aabwi; }
            set { _aabwi = value; }
        }
        /// <summary>
        /// AMBS
        /// </summary>
        [ModelDB]
        public string AMBS
        {
            get { return _ambs; }
            set { _ambs = value; }
        }
        /// <summary>
        /// AMFCI
        /// </summary>
        [ModelDB]
        public string AMFCI
        {
            get { return _amfci; }
            set { _amfci = value; }
        }
        /// <summary>
        /// AMSFC
        /// </summary>
        [ModelDB]
        public string AMSFC
        {
            get { return _amsfc; }
            set { _amsfc = value; }
        }
        /// <summary>
        /// OTHERR
        /// </summary>
        [ModelDB]
        public string OTHERR
        {
            get { return _otherr; }
            set { _otherr = value; }
        }
        /// <summary>
        /// OTHERP
        /// </summary>
        [ModelDB]
        public string OTHERP
        {
            get { return _otherp; }
            set { _otherp = value; }
        }
        /// <summary>
        /// EGOL
        /// </summary>
        [ModelDB]
        public string EGOL
        {
            get { return _egol; }
            set { _egol = value; }
        }
        /// <summary>
        /// MODIFIEDUSER
        /// </summary>
        [ModelDB]
        public string MODIFIEDUSER
        {
            // MODIFIEDUSER and MODIFIEDTIME use the plain attribute, and nothing in this class
            // updates them on change. The time simply starts at construction.
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }
        /// <summary>
        /// MODIFIEDTIME
        /// </summary>
        [ModelDB]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
        /// <summary>
        /// APMBSPENDING
        /// </summary>
        [ModelDB]
        public string APMBSPENDING
        {
            // APMBSPENDING and APTMSFC each sit next to a bool, ISAPMBSPENDING and ISAPTMSFC.
            // String and flag are stored independently, so turning a flag off does not clear its
            // string.
            get { return _apmbspending; }
            set { _apmbspending = value; }
        }
        /// <summary>
        /// ISAPMBSPENDING
        /// </summary>
        [ModelDB]
        public bool ISAPMBSPENDING
        {
            get { return _isapmbspending; }
            set { _isapmbspending = value; }
        }
        /// <summary>
        /// APTMSFC
        /// </summary>
        [ModelDB]
        public string APTMSFC
        {
            get { return _aptmsfc; }
            set { _aptmsfc = value; }
        }
        /// <summary>
        /// ISAPTMSFC
        /// </summary>
        [ModelDB]
        public bool ISAPTMSFC
        {
            get { return _isaptmsfc; }
            set { _isaptmsfc = value; }
        }
        /// <summary>
        /// ISSETTLEMENTS
        /// </summary>
        [ModelDB]
        public bool ISSETTLEMENTS
        {
            // ISSETTLEMENTS and ISSETTLEMENTSOPEN are two separate flags; setting one does not
            // change the other.
            get { return _issettlements; }
            set { _issettlements = value; }
        }
        /// <summary>
        /// DR
        /// </summary>
        [ModelDB]
        public string DR
        {
            // DR, DRFC, CR and CRFC follow the same shape as AR to APFC: four independent strings
            // with empty defaults.
            get { return _dr; }
            set { _dr = value; }
        }
        /// <summary>
        /// DRFC
        /// </summary>
        [ModelDB]
        public string DRFC
        {
            get { return _drfc; }
            set { _drfc = value; }
        }
        /// <summary>
        /// CR
        /// </summary>
        [ModelDB]
        public string CR
        {
            get { return _cr; }
            set { _cr = value; }
        }
        /// <summary>
        /// CRFC
        /// </summary>
        [ModelDB]
        public string CRFC
        {
            get { return _crfc; }
            set { _crfc = value; }
        }
        /// <summary>
        /// ISBILLNO
        /// </summary>
        [ModelDB]
        public bool ISBILLNO
        {
            // ISBILLNO and ISRPBILLNO extend the IS and ISRP flag groups with one more pair.
            get { return _isbillno; }
            set { _isbillno = value; }
        }
        /// <summary>
        /// ISRPBILLNO
        /// </summary>
        [ModelDB]
        public bool ISRPBILLNO
        {
            get { return _isrpbillno; }
            set { _isrpbillno = value; }
        }
        /// <summary>
        /// 应收流水号
        /// ISFILLSERIALNO
        /// </summary>
        [ModelDB]
        public bool ISFILLSERIALNO
        {
            // ISFILLSERIALNO is a bool like its neighbours, and no serial number value is held in
            // this class.
            get { return _isfillserialno; }
            set { _isfillserialno = value; }
        }
        /// <summary>
        /// ISSETTLEMENTSOPEN
        /// </summary>
        [ModelDB]
        public bool ISSETTLEMENTSOPEN
        {
            get { return _issettlementsopen; }
            set { _issettlementsopen = value; }
        }
        /// <summary>
        /// ISCUSTOMERNAME
        /// </summary>
        [ModelDB]
        public bool ISCUSTOMERNAME
        {
            // ISCUSTOMERNAME, ISRPCUSTOMERNAME, ISEXPLANMODEL and ISRPEXPLANMODEL continue the
            // paired IS and ISRP flags, each false by default.
            get { return _iscustomername; }
            set { _iscustomername = value; }
        }
        /// <summary>
        /// ISRPCUSTOMERNAME
        /// </summary>
        [ModelDB]
        public bool ISRPCUSTOMERNAME
        {
            get { return _isrpcustomername; }
            set { _isrpcustomername = value; }
        }
        /// <summary>
        /// ISEXPLANMODEL
        /// </summary>
        [ModelDB]
        public bool ISEXPLANMODEL
        {
            get { return _isexplanmodel; }
            set { _isexplanmodel = value; }
        }
        /// <summary>
        /// ISRPEXPLANMODEL
        /// </summary>
        [ModelDB]
        public bool ISRPEXPLANMODEL
        {
            get { return _isrpexplanmodel; }
            set { _isrpexplanmodel = value; }
        }
        /// <summary>
        /// EXPLANAR
        /// </summary>
        [ModelDB]
        public string EXPLANAR
        {
            // EXPLANAR through RPEXPLANAP are plain strings. They keep their values whether or not
            // ISEXPLANMODEL or ISRPEXPLANMODEL is on.
            get { return _explanar; }
            set { _explanar = value; }
        }
        /// <summary>
        /// EXPLANAP
        /// </summary>
        [ModelDB]
        public string EXPLANAP
        {
            get { return _explanap; }
            set { _explanap = value; }
        }
        /// <summary>
        /// EXPLANMBINCOME
        /// </summary>
        [ModelDB]
        public string EXPLANMBINCOME
        {
            get { return _explanmbincome; }
            set { _explanmbincome = value; }
        }
        /// <summary>
        /// EXPLANMBSPENDING
        /// </summary>
        [ModelDB]
        public string EXPLANMBSPENDING
        {
            get { return _explanmbspending; }
            set { _explanmbspending = value; }
        }
        /// <summary>
        /// RPEXPLANAR
        /// </summary>
        [ModelDB]
        public string RPEXPLANAR
        {
            get { return _rpexplanar; }
            set { _rpexplanar = value; }
        }
        /// <summary>
        /// RPEXPLANAP
        /// </summary>
        [ModelDB]
        public string RPEXPLANAP
        {
            get { return _rpexplanap; }
            set { _rpexplanap = value; }
        }
        /// <summary>
        /// AMAR
        /// </summary>
        [ModelDB]
        public string AMAR
        {
            // AMAR, AMARFC, AMAP and AMAPFC are the last four string columns, independent of AR to
            // APFC and of each other.
            get { return _amar; }
            set { _amar = value; }
        }
        /// <summary>
        /// AMARFC
        /// </summary>
        [ModelDB]
        public string AMARFC
        {
            get { return _amarfc; }
            set { _amarfc = value; }
        }
        /// <summary>
        /// AMAP
        /// </summary>
        [ModelDB]
        public string AMAP
        {
            get { return _amap; }
            set { _amap = value; }
        }
        /// <summary>
        /// AMAPFC
        /// </summary>
        [ModelDB]
        public string AMAPFC
        {
            get { return _amapfc; }
            set { _amapfc = value; }
        }

        /// <summary>
        /// Every string starts empty, every bool false and every int 0, so a freshly built instance
        /// serializes with no nulls. Because GID is empty too, two new instances share the same
        /// empty key until one is assigned.
        /// </summary>
        private string _gid = "";
        private int _fsoftcode = 0;
        private string _tvw = "";
        private string _cpvw = "";
        private string _crtw = "";
        private string _bpvw = "";
        private string _brtw = "";
        private bool _istcoiied = false;
        private bool _isuapge = false;
        private int _amcode = 0;
        private string _caname = "";
        private string _saname = "";
        private string _daname = "";
        private string _panaem = "";
        /// <summary>
        /// The int fields _fsoftcode, _amcode and _affixno default to 0. Once saved, that default
        /// cannot be told apart from an explicit 0.
        /// </summary>
        private int _affixno = 0;
        private bool _isattnotcvvgv = false;
        private bool _isatbgv = false;
        private bool _ismgsc = false;
        private bool _isvbm = false;
        private bool _isclientname = false;
        private bool _iscotcode = false;
        private bool _iscustno = false;
        private bool _ismblno = false;
        private bool _isvessel = false;
        private bool _isvoyno = false;
        private bool _isetd = false;
        private bool _isrpclientname = false;
        private bool _isrpcotcode = false;
        private bool _isrpmblno = false;
        private bool _isrpcustno = false;
        private bool _isrpvessel = false;
        private bool _isrpvoyno = false;
        /// <summary>
        /// The IS and ISRP flag fields are declared in the same order as their properties, all
        /// false.
        /// </summary>
        private bool _isrpetd = false;
        private string _ar = "";
        private string _arfc = "";
        private string _ap = "";
        private string _apfc = "";
        private string _mbincome = "";
        private string _mbspending = "";
        private string _tmfci = "";
        private string _tmsfc = "";
        private string _aabwi = "";
        private string _ambs = "";
        private string _amfci = "";
        private string _amsfc = "";
        private string _otherr = "";
        private string _otherp = "";
        private string _egol = "";
        private string _modifieduser = "";
        /// <summary>
        /// _modifiedtime takes the local time when the object is built. A record deserialized from
        /// JSON that omits MODIFIEDTIME keeps that construction time instead of a stored one.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        private string _apmbspending = "";
        private bool _isapmbspending = false;
        private string _aptmsfc = "";
        private bool _isaptmsfc = false;
        private bool _issettlements = false;
        private string _dr = "";
        private string _drfc = "";
        private string _cr = "";
        private string _crfc = "";
        private bool _isbillno = false;
        private bool _isrpbillno = false;
        private bool _isfillserialno = false;
        private bool _issettlementsopen = false;
        private bool _iscustomername = false;
        private bool _isrpcustomername = false;
        private bool _isexplanmodel = false;
        private bool _isrpexplanmodel = false;
        private string _explanar = "";
        private string _explanap = "";
        private string _explanmbincome = "";
        private string _explanmbspending = "";
        private string _rpexplanar = "";
        private string _rpexplanap = "";
        private string _amar = "";
        private string _amarfc = "";
        private string _amap = "";
        /// <summary>
        /// The AM-prefixed strings close the field list. A new column here needs both a field and a
        /// property carrying the ModelDB attribute, like the pairs above.
        /// </summary>
        private string _amapfc = "";

        /// <summary>
        /// The constructor body runs after all the field initializers above, so TableName is
        /// assigned on an object whose defaults are already in place.
        /// </summary>
        public MsCwDesign()
        {
            this.TableName = "cw_design";
        }

        /// <summary>
        /// Names GID as the bill-number field. Any caller asking this model for its bill-number
        /// field name therefore gets the primary key column rather than a separate number column.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
