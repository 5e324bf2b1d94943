/*
 * Holds one record of the cw_design_gl table as a flat settings object whose constructor sets only
 * the table name. Apart from GID, every string starts empty and every bool starts false, so a
 * fresh instance has all switches off and all text settings blank, and MODIFIEDTIME starts at
 * construction time. Every property except MODIFIEDUSERNAME carries ModelDBAttribute, with GID
 * marked as primary key, and [JsonObject] serializes all public properties. Several strings have a
 * bool with a matching name, such as APMBSPENDING and ISAPMBSPENDING, but the class never reads
 * one from the other.
 */
using System;
using System.Data.Common;
using System.Security.Cryptography;

using HcUtility.Core;
using Newtonsoft.Json;
using CalbeRo.MvcShipping.Models;

namespace CalbeRo.MvcShipping.Models.MsCwDesignGl
{
    [JsonObject]
    public class MsCwDesignGl : ModelObjectBillHead
    {
        /// <summary>
        /// Starts as the literal "*" rather than an empty string, unlike every other string field
        /// here and unlike GID in the sibling models. Anything that reads a new object's key sees
        /// "*" until it is assigned.
        /// </summary>
        private string _gid = "*";
        private string _tvw = "";
        private string _bpvw = "";
        private string _brtw = "";
        private string _amcode = "";
        /// <summary>
        /// The bool fields from here to _ISRPBILLNO_ACAD all start false, and each is exposed by a
        /// tagged property of the same name.
        /// </summary>
        private bool _ISCTGCIC = false;
        private bool _ismgsc = false;
        private bool _isvbm = false;
        private bool _isfillserialno = false;
        private bool _isclientname = false;
        private bool _iscustno = false;
        private bool _ismblno = false;
        private bool _isvessel = false;
        private bool _isvoyno = false;
        private bool _ISBSSOURCE = false;
        /// <summary>
        /// The ISRP flags form a second set beside the IS flags above, and each set covers
        /// CLIENTNAME, CUSTNO, MBLNO, VESSEL, VOYNO and BSSOURCE. The class keeps them independent,
        /// so setting one never changes its counterpart.
        /// </summary>
        private bool _isrpclientname = false;
        private bool _isrpcustno = false;
        private bool _isrpmblno = false;
        private bool _isrpvessel = false;
        private bool _isrpvoyno = false;
        private bool _ISRPBSSOURCE = false;
        /// <summary>
        /// ISRPBILLNO and ISRPBILLNO_ACAD have no counterpart in the first set of flags.
        /// </summary>
        private bool _ISRPBILLNO = false;
        private bool _ISRPBILLNO_ACAD = false;
        /// <summary>
        /// The string settings from here to _INPUTTAX start empty, and nothing in this class checks
        /// their content or format.
        /// </summary>
        private string _ar = "";
        private string _arfc = "";
        private string _ap = "";
        private string _apfc = "";
        private string _mbincome = "";
        private string _mbspending = "";
        private string _tmfci = "";
        private string _tmsfc = "";
        private string _egol = "";
        private string _CASH = "";
        private string _OUTPUTTAX = "";
        private string _INPUTTAX = "";
        /// <summary>
        /// Each flag and its string are stored separately, so a true flag with an empty string, or
        /// a filled string with a false flag, can be represented.
        /// </summary>
        private bool _isapmbspending = false;
        private string _apmbspending = "";
        private bool _isaptmsfc = false;
        private string _aptmsfc = "";
        /// <summary>
        /// Unlike the ct_explan model, CORPID here uses the plain ModelDBAttribute rather than
        /// InsertOnly.
        /// </summary>
        private string _corpid = "";
        private string _modifieduser = "";
        /// <summary>
        /// Local time when the object is built, not when it is saved, unless a caller assigns
        /// MODIFIEDTIME.
        /// </summary>
        private DateTime _modifiedtime = System.DateTime.Now;
        private string _MODIFIEDUSERNAME = "";
        /// <summary>
        /// These two flag-and-string pairs are for the AR side and mirror the AP pairs above in
        /// shape and defaults.
        /// </summary>
        private bool _isarmbspending = false;
        private string _armbspending = "";
        private bool _isartmsfc = false;
        private string _artmsfc = "";
        /// <summary>
        /// ISMBINCOME pairs by name with MBINCOME, and both start at their defaults of false and
        /// empty.
        /// </summary>
        private bool _ISMBINCOME = false;
        private bool _issettlementsopen = false;

        public MsCwDesignGl()
        {
            // TableName is the only value set here. Every other value comes from the field
            // initializers above, which run before this body.
            this.TableName = "cw_design_gl";
        }
        /// <summary>
        /// 代表主档对象的主键（唯一标志）字段名
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Must name the property tagged IsPrimary. Because of the field default, that key
            // reads "*" on a new instance.
            return "GID";
        }
        /// <summary>
        /// The getter and setter pass values through unchanged, with no trimming or null check, so
        /// assigning null replaces the "*" default with null.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.UpdateAndIsPrimary, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }        
        /// <summary>
        /// TVW, BPVW, BRTW and AMCODE are plain string pass-throughs with no validation.
        /// </summary>
        [ModelDBAttribute]
        public string TVW
        {
            get { return _tvw; }
            set { _tvw = value; }
        }        
        [ModelDBAttribute]
        public string BPVW
        {
            get { return _bpvw; }
            set { _bpvw = value; }
        }        
        [ModelDBAttribute]
        public string BRTW
        {
            get { return _brtw; }
            set { _brtw = value; }
        }        
        [ModelDBAttribute]
        public string AMCODE
        {
            get { return _amcode; }
            set { _amcode = value; }
        }
        /// <summary>
        /// Each bool property below is a plain pass-through, so JSON and the tagged columns see
        /// exactly what was last assigned.
        /// </summary>
        [ModelDBAttribute]
        public bool ISCTGCIC
        {
            get { return _ISCTGCIC; }
            set { _ISCTGCIC = value; }
        }        
        [ModelDBAttribute]
        public bool ISMGSC
        {
            get { return _ismgsc; }
            set { _ismgsc = value; }
        }        
        [ModelDBAttribute]
        public bool ISVBM
        {
            get { return _isvbm; }
            set { _isvbm = value; }
        }        
        [ModelDBAttribute]
        public bool ISFILLSERIALNO
        {
            get { return _isfillserialno; }
            set { _isfillserialno = value; }
        }        
        [ModelDBAttribute]
        public bool ISCLIENTNAME
        {
            get { return _isclientname; }
            set { _isclientname = value; }
        }        
        [ModelDBAttribute]
        public bool ISCUSTNO
        {
            get { return _iscustno; }
            set { _iscustno = value; }
        }        
        [ModelDBAttribute]
        public bool ISMBLNO
        {
            get { return _ismblno; }
            set { _ismblno = value; }
        }        
        [ModelDBAttribute]
        public bool ISVESSEL
        {
            get { return _isvessel; }
            set { _isvessel = value; }
        }        
        [ModelDBAttribute]
        public bool ISVOYNO
        {
            get { return _isvoyno; }
            set { _isvoyno = value; }
        }        
        [ModelDBAttribute]
        public bool ISBSSOURCE
        {
            get { return _ISBSSOURCE; }
            set { _ISBSSOURCE = value; }
        }        
        [ModelDBAttribute]
        public bool ISRPCLIENTNAME
        {
            get { return _isrpclientname; }
            set { _isrpclientname = value; }
        }        
        [ModelDBAttribute]
        public bool ISRPCUSTNO
        {
            get { return _isrpcustno; }
            set { _isrpcustno = value; }
        }        
        [ModelDBAttribute]
        public bool ISRPMBLNO
        {
            get { return _isrpmblno; }
            set { _isrpmblno = value; }
        }        
        [ModelDBAttribute]
        public bool ISRPVESSEL
        {
            get { return _isrpvessel; }
            set { _isrpvessel = value; }
        }        
        [ModelDBAttribute]
        public bool ISRPVOYNO
        {
            get { return _isrpvoyno; }
            set { _isrpvoyno = value; }
        }        
        [ModelDBAttribute]
        public bool ISRPBSSOURCE
        {
            get { return _ISRPBSSOURCE; }
            set { _ISRPBSSOURCE = value; }
        }        
        [ModelDBAttribute]
        public bool ISRPBILLNO
        {
            get { return _ISRPBILLNO; }
            set { _ISRPBILLNO = value; }
        }        
        [ModelDBAttribute]
        public bool ISRPBILLNO_ACAD
        {
            get { return _ISRPBILLNO_ACAD; }
            set { _ISRPBILLNO_ACAD = value; }
        }        
        /// <summary>
        /// AR, ARFC, AP and APFC are four strings that this class stores without relating them to
        /// one another.
        /// </summary>
        [ModelDBAttribute]
        public string AR
        {
            get { return _ar; }
            set { _ar = value; }
        }        
        [ModelDBAttribute]
        public string ARFC
        {
            get { return _arfc; }
            set { _arfc = value; }
        }        
        [ModelDBAttribute]
        public string AP
        {
            get { return _ap; }
            set { _ap = value; }
        }        
        [ModelDBAttribute]
        public string APFC
        {
            get { return _apfc; }
            set { _apfc = value; }
        }        
        [ModelDBAttribute]
        public string MBINCOME
        {
            get { return _mbincome; }
            set { _mbincome = value; }
        }        
        [ModelDBAttribute]
        public string MBSPENDING
        {
            get { return _mbspending; }
            set { _mbspending = value; }
        }        
        [ModelDBAttribute]
        public string TMFCI
        {
            get { return _tmfci; }
            set { _tmfci = value; }
        }        
        [ModelDBAttribute]
        public string TMSFC
        {
            get { return _tmsfc; }
            set { _tmsfc = value; }
        }        
        [ModelDBAttribute]
        public string EGOL
        {
            get { return _egol; }
            set { _egol = value; }
        }        
        /// <summary>
        /// CASH, OUTPUTTAX and INPUTTAX use uppercase backing fields, unlike most fields here, but
        /// they behave the same way.
        /// </summary>
        [ModelDBAttribute]
        public string CASH
        {
            get { return _CASH; }
            set { _CASH = value; }
        }
        [ModelDBAttribute]
        public string OUTPUTTAX
        {
            get { return _OUTPUTTAX; }
            set { _OUTPUTTAX = value; }
        }
        [ModelDBAttribute]
        public string INPUTTAX
        {
            get { return _INPUTTAX; }
            set { _INPUTTAX = value; }
        }
        
        /// <summary>
        /// ISAPMBSPENDING does not gate APMBSPENDING inside this class, so either can be set alone.
        /// </summary>
        [ModelDBAttribute]
        public bool ISAPMBSPENDING
        {
            get { return _isapmbspending; }
            set { _isapmbspending = value; }
        }        
        [ModelDBAttribute]
        public string APMBSPENDING
        {
            get { return _apmbspending; }
            set { _apmbspending = value; }
        }        
        /// <summary>
        /// ISAPTMSFC and APTMSFC are another independent flag-and-string pair, with defaults of
        /// false and empty.
        /// </summary>
        [ModelDBAttribute]
        public bool ISAPTMSFC
        {
            get { return _isaptmsfc; }
            set { _isaptmsfc = value; }
        }        
        [ModelDBAttribute]
        public string APTMSFC
        {
            get { return _aptmsfc; }
            set { _aptmsfc = value; }
        }

       
        [ModelDBAttribute]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }        
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }        
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }        
        /// <summary>
        /// This property has no ModelDBAttribute, unlike every other property in this class, but it
        /// is still serialized to JSON.
        /// </summary>
        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }
        
        /// <summary>
        /// The AR flag-and-string pairs work like the AP pairs. Setting ISARMBSPENDING neither
        /// clears nor requires ARMBSPENDING.
        /// </summary>
        [ModelDBAttribute]
        public bool ISARMBSPENDING
        {
            get { return _isarmbspending; }
            set { _isarmbspending = value; }
        }        
        [ModelDBAttribute]
        public string ARMBSPENDING
        {
            get { return _armbspending; }
            set { _armbspending = value; }
        }        
        [ModelDBAttribute]
        public bool ISARTMSFC
        {
            get { return _isartmsfc; }
            set { _isartmsfc = value; }
        }        
        [ModelDBAttribute]
        public string ARTMSFC
        {
            get { return _artmsfc; }
            set { _artmsfc = value; }
        }
        /// <summary>
        /// ISMBINCOME is tagged like the other flags, and its string partner MBINCOME is declared
        /// above among the other string settings.
        /// </summary>
        [ModelDBAttribute]
        public bool ISMBINCOME
        {
            get { return _ISMBINCOME; }
            set { _ISMBINCOME = value; }
        }        
        /// <summary>
        /// ISSETTLEMENTSOPEN has no string partner and starts false.
        /// </summary>
        [ModelDBAttribute]
        public bool ISSETTLEMENTSOPEN
        {
            get { return _issettlementsopen; }
            set { _issettlementsopen = value; }
        }
    }
}
