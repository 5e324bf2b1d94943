/*
 * Holds one record of flags, codes and text values as a plain serializable object with no
 * behaviour of its own. Each member is a private field behind a get/set pair, and no setter
 * validates, converts or links one value to another. Strings start as null, bools as false and
 * ints as zero, except GID and MODIFIEDTIME, which get values when the instance is created.
 * Newtonsoft.Json builds instances through the parameterless constructor and then assigns whatever
 * properties the JSON carries, so any property the JSON leaves out keeps these starting values.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CwDesign
{
    /// <summary>
    /// With no arguments, JsonObject includes every public property unless it is told otherwise, so
    /// all of them are written under their exact C# names; when reading, Newtonsoft.Json also
    /// accepts names that differ only in letter case.
    /// </summary>
    [JsonObject]
    public class CwDesign
    {
        /// <summary>
        /// This empty constructor lets Newtonsoft.Json create an instance before filling it; the
        /// field initializers below have already run by the time it returns.
        /// </summary>
        public CwDesign()
        {
        }
        /// <summary>
        /// A fresh instance carries the literal text newid rather than null, so a test for a
        /// missing GID by null or emptiness treats it as set; reading JSON that has no GID also
        /// leaves newid in place.
        /// </summary>
        private string _gid = "newid";
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// FSOFTCODE, AMCODE and AFFIXNO default to 0, and JSON that omits them leaves 0, so an
        /// absent value and an explicit zero look the same afterwards.
        /// </summary>
        private int _fsoftcode;
        public int FSOFTCODE
        {
            get { return _fsoftcode; }
            set { _fsoftcode = value; }
        }

        /// <summary>
        /// TVW through BRTW, like every other string member here, start as null, and
        /// Newtonsoft.Json writes them as JSON null until something assigns them, because its
        /// default settings include null values.
        /// </summary>
        private string _tvw;
        public string TVW
        {
            get { return _tvw; }
            set { _tvw = value; }
        }

        private string _cpvw;
        public string CPVW
        {
            get { return _cpvw; }
            set { _cpvw = value; }
        }
        private string _crtw;
        public string CRTW
        {
            get { return _crtw; }
            set { _crtw = value; }
        }
        private string _bpvw;
        public string BPVW
        {
            get { return _bpvw; }
            set { _bpvw = value; }
        }
        private string _brtw;
        public string BRTW
        {
            get { return _brtw; }
            set { _brtw = value; }
        }
        /// <summary>
        /// Bool flags default to false, so a payload that leaves a flag out reads as false and
        /// cannot be told apart from one that sent false.
        /// </summary>
        private bool _istcoiied;
        public bool ISTCOIIED
        {
            get { return _istcoiied; }
            set { _istcoiied = value; }
        }
        private bool _isuapge;
        public bool ISUAPGE
        {
            get { return _isuapge; }
            set { _isuapge = value; }
        }
        private int _amcode;
        public int AMCODE
        {
            get { return _amcode; }
            set { _amcode = value; }
        }
        private string _caname;
        public string CANAME
        {
            get { return _caname; }
            set { _caname = value; }
        }
        private string _saname;
        public string SANAME
        {
            get { return _saname; }
            set { _saname = value; }
        }
        private string _daname;
        public string DANAME
        {
            get { return _daname; }
            set { _daname = value; }
        }
        private string _panaem;
        public string PANAEM
        {
            get { return _panaem; }
            set { _panaem = value; }
        }
        private int _affixno;
        public int AFFIXNO
        {
            get { return _affixno; }
            set { _affixno = value; }
        }
        private bool _isattnotcvvgv;
        public bool ISATTNOTCVVGV
        {
            get { return _isattnotcvvgv; }
            set { _isattnotcvvgv = value; }
        }
        private bool _isatbgv;
        public bool ISATBGV
        {
            get { return _isatbgv; }
            set { _isatbgv = value; }
        }
        private bool _ismgsc;
        public bool ISMGSC
        {
            get { return _ismgsc; }
            set { _ismgsc = value; }
        }
        private bool _isvbm;
        public bool ISVBM
        {
            get { return _isvbm; }
            set { _isvbm = value; }
        }
        /// <summary>
        /// ISCLIENTNAME through ISETD form seven flags, and each has an ISRP-prefixed twin further
        /// down; the twins are separate fields, and setting one never changes the other.
        /// </summary>
        private bool _isclientname;
        public bool ISCLIENTNAME
        {
            get { return _isclientname; }
            set { _isclientname = value; }
        }

        private bool _iscotcode;
        public bool ISCOTCODE
        {
            get { return _iscotcode; }
            set { _iscotcode = value; }
        }

        private bool _iscustno;
        public bool ISCUSTNO
        {
            get { return _iscustno; }
            set { _iscustno = value; }
        }

        private bool _ismblno;
        public bool ISMBLNO
        {
            get { return _ismblno; }
            set { _ismblno = value; }
        }

        private bool _isvessel;
        public bool ISVESSEL
        {
            get { return _isvessel; }
            set { _isvessel = value; }
        }

        private bool _isvoyno;
        public bool ISVOYNO
        {
            get { return _isvoyno; }
            set { _isvoyno = value; }
        }

        private bool _isetd;
        public bool ISETD
        {
            get { return _isetd; }
            set { _isetd = value; }
        }
        /// <summary>
        /// The ISRP set declares MBLNO before CUSTNO, the reverse of the first set, so code that
        /// pairs twins by position would match ISRPMBLNO with ISCUSTNO; pair them by name.
        /// </summary>
        private bool _isrpclientname;
        public bool ISRPCLIENTNAME
        {
            get { return _isrpclientname; }
            set { _isrpclientname = value; }
        }

        private bool _isrpcotcode;
        public bool ISRPCOTCODE
        {
            get { return _isrpcotcode; }
            set { _isrpcotcode = value; }
        }

        private bool _isrpmblno;
        public bool ISRPMBLNO
        {
            get { return _isrpmblno; }
            set { _isrpmblno = value; }
        }
        private bool _isrpcustno;
        public bool ISRPCUSTNO
        {
            get { return _isrpcustno; }
            set { _isrpcustno = value; }
        }
        private bool _isrpvessel;
        public bool ISRPVESSEL
        {
            get { return _isrpvessel; }
            set { _isrpvessel = value; }
        }
        private bool _isrpvoyno;
        public bool ISRPVOYNO
        {
            get { return _isrpvoyno; }
            set { _isrpvoyno = value; }
        }
        private bool _isrpetd;
        public bool ISRPETD
        {
            get { return _isrpetd; }
            set { _isrpetd = value; }
        }
        /// <summary>
        /// ISSETTLEMENTS and ISSETTLEMENTSOPEN are independent flags, and nothing here prevents
        /// ISSETTLEMENTSOPEN from being true while ISSETTLEMENTS is false.
        /// </summary>
        private bool _ISSETTLEMENTS;
        public bool ISSETTLEMENTS
        {
            get { return _ISSETTLEMENTS; }
            set { _ISSETTLEMENTS = value; }
        }
        private bool _ISSETTLEMENTSOPEN;
        public bool ISSETTLEMENTSOPEN
        {
            get { return _ISSETTLEMENTSOPEN; }
            set { _ISSETTLEMENTSOPEN = value; }
        }
        /// <summary>
        /// AR, AP, DR and CR each have an FC-suffixed partner, and all eight are free text: any
        /// digits they hold are neither parsed nor checked here, and an ordinal string comparison
        /// puts 10 before 9.
        /// </summary>
        private string _ar;
        public string AR
        {
            get { return _ar; }
            set { _ar = value; }
        }
        private string _arfc;
        public string ARFC
        {
            get { return _arfc; }
            set { _arfc = value; }
        }
        private string _ap;
        public string AP
        {
            get { return _ap; }
            set { _ap = value; }
        }
        private string _apfc;
        public string APFC
        {
            get { return _apfc; }
            set { _apfc = value; }
        }
        private string _dr;
        public string DR
        {
            get { return _dr; }
            set { _dr = value; }
        }
        private string _drfc;
        public string DRFC
        {
            get { return _drfc; }
            set { _drfc = value; }
        }
        private string _cr;
        public string CR
        {
            get { return _cr; }
            set { _cr = value; }
        }
        private string _crfc;
        public string CRFC
        {
            get { return _crfc; }
            set { _crfc = value; }
        }
        /// <summary>
        /// MBINCOME through EGOL are likewise unchecked strings that start as null.
        /// </summary>
        private string _mbincome;
        public string MBINCOME
        {
            get { return _mbincome; }
            set { _mbincome = value; }
        }
        private string _mbspending;
        public string MBSPENDING
        {
            get { return _mbspending; }
            set { _mbspending = value; }
        }
        private string _tmfci;
        public string TMFCI
        {
            get { return _tmfci; }
            set { _tmfci = value; }
        }
        private string _tmsfc;
        public string TMSFC
        {
            get { return _tmsfc; }
            set { _tmsfc = value; }
        }
        private string _aabwi;
        public string AABWI
        {
            get { return _aabwi; }
            set { _aabwi = value; }
        }
        private string _ambs;
        public string AMBS
        {
            get { return _ambs; }
            set { _ambs = value; }
        }
        private string _amfci;
        public string AMFCI
        {
            get { return _amfci; }
            set { _amfci = value; }
        }
        private string _amsfc;
        public string AMSFC
        {
            get { return _amsfc; }
            set { _amsfc = value; }
        }
        private string _otherr;
        public string OTHERR
        {
            get { return _otherr; }
            set { _otherr = value; }
        }
        private string _otherp;
        public string OTHERP
        {
            get { return _otherp; }
            set { _otherp = value; }
        }
        private string _egol;
        public string EGOL
        {
            get { return _egol; }
            set { _egol = value; }
        }
        /// <summary>
        /// Nothing in this class fills MODIFIEDUSER, so it stays null until a caller sets it.
        /// </summary>
        private string _modifieduser;
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }
        /// <summary>
        /// Taken from DateTime.Now when the instance is built, so it holds local time with
        /// DateTimeKind.Local. A record built and saved five minutes later still shows the build
        /// time unless MODIFIEDTIME is set again, and JSON without this property keeps that
        /// creation time.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
        /// <summary>
        /// ISAPMBSPENDING pairs by name with the APMBSPENDING string below, but neither setter
        /// touches the other, so the flag can be true while the value is still null.
        /// </summary>
        private bool _ISAPMBSPENDING;
        public bool ISAPMBSPENDING
        {
            get { return _ISAPMBSPENDING; }
            set { _ISAPMBSPENDING = value; }
        }
        private string _APMBSPENDING;
        public string APMBSPENDING
        {
            get { return _APMBSPENDING; }
            set { _APMBSPENDING = value; }
        }
        /// <summary>
        /// ISAPTMSFC and APTMSFC repeat the same flag-and-value layout, again with no link enforced
        /// between them.
        /// </summary>
        private bool _ISAPTMSFC;
        public bool ISAPTMSFC
        {
            get { return _ISAPTMSFC; }
            set { _ISAPTMSFC = value; }
        }
        private string _APTMSFC;
        public string APTMSFC
        {
            get { return _APTMSFC; }
            set { _APTMSFC = value; }
        }
    }
}
