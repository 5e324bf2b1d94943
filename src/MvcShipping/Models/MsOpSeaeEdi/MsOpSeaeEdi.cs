/*
 * Defines one record of the op_seae_edi table as a flat set of public properties, each a get/set
 * pass-through to a private field with no logic between reads and writes. It extends
 * ModelObjectBillHead. It sets the inherited TableName in the constructor and overrides
 * GetBillNoFieldName to return "MFNO", so together they give the table name and the key property
 * name. Every property but SENDTIME carries a ModelDB attribute: MFNO is marked IsPrimary with
 * ModelDBOprationType.String, and CORPID, BSNO and MASTERNO use ModelDBOprationType.Insert. Fields
 * start as empty strings, zero or false, with these exceptions: MFNO gets a fresh GUID string, the
 * four fields declared beside their properties start null, and two fields start with fixed text.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcShipping.Models.MsOpSeaeEdi
{
    /// <summary>
    /// [JsonObject] with no arguments leaves Json.NET on its default opt-out member serialization,
    /// so every public property is written and read by name. Deserializing runs the parameterless
    /// constructor and field initializers first. A JSON object that omits MFNO therefore keeps the
    /// freshly generated GUID, and one that omits ETD keeps null.
    /// </summary>
    [JsonObject]
    public class MsOpSeaeEdi:ModelObjectBillHead
    {
        /// <summary>
        /// Primary key of the record: the only property marked IsPrimary and the one
        /// GetBillNoFieldName names. Its backing field is initialized per instance, so two objects
        /// created back to back hold different GUID strings. Assigning MFNO replaces that value
        /// with no check for null, empty or duplicate keys.
        /// </summary>
        [ModelDB(MDBType=ModelDBOprationType.String, IsPrimary = true)]
        public string MFNO
        {
            get
            {
                return this._mfno;
            }
            set
            {
                this._mfno = value;
            }
        }
        /// <summary>
        /// One of three properties tagged ModelDBOprationType.Insert instead of a bare ModelDB
        /// attribute, alongside BSNO and MASTERNO. The getter and setter are the same pass-through
        /// as everywhere else, so any difference in how these three are treated comes only from the
        /// attribute value.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string CORPID
        {
            get
            {
                return _corpid;
            }
            set
            {
                _corpid = value;
            }
        }
        /// <summary>
        /// Nothing in these model classes links this BSNO to the BSNO held by
        /// MsOpZenmerioDetailRefMsOpZenmerio or MsOpSeaeWebOrderCtn; each is a separate field set
        /// on its own.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string BSNO
        {
            get
            {
                return this._bsno;
            }
            set
            {
                this._bsno = value;
            }
        }
        /// <summary>
        /// Starts as an empty string, so an instance built without it reads "" rather than null.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string MASTERNO
        {
            get
            {
                return _masterno;
            }
            set
            {
                _masterno = value;
            }
        }
        /// <summary>
        /// EDITYPE and EDISTATUS are free-form strings. The setters accept any text, including
        /// null, and this class enforces no list of allowed values.
        /// </summary>
        [ModelDB]
        public string EDITYPE
        {
            get
            {
                return this._editype;
            }
            set
            {
                this._editype = value;
            }
        }

        [ModelDB]
        public string EDISTATUS
        {
            get
            {
                return this._edistatus;
            }
            set
            {
                this._edistatus = value;
            }
        }
        [ModelDB]
        public string INPUTBY
        {
            get
            {
                return this._inputby;
            }
            set
            {
                this._inputby = value;
            }
        }
        /// <summary>
        /// Kept as a string rather than a DateTime, so whatever text is assigned is stored
        /// unparsed. Parsing, ordering or comparing dates is left to the code that reads it.
        /// </summary>
        [ModelDB]
        public string INPUTDATE
        {
            get
            {
                return this._inputdate;
            }
            set
            {
                this._inputdate = value;
            }
        }
        
        /// <summary>
        /// From here on the properties use ModelDB with no arguments, unlike the four at the top of
        /// the class.
        /// </summary>
        [ModelDB]
        public string CUSTNO
        {
            get
            {
                return _custno;
            }
            set
            {
                _custno = value;
            }
        }
        /// <summary>
        /// MBLNO and HBLNO are independent strings that both start empty; setting one never updates
        /// the other.
        /// </summary>
        [ModelDB]
        public string MBLNO
        {
            get
            {
                return _mblno;
            }
            set
            {
                _mblno = value;
            }
        }
        [ModelDB]
        public string HBLNO
        {
            get
            {
                return _hblno;
            }
            set
            {
                _hblno = value;
            }
        }
        /// <summary>
        /// Begins the shipper block of ten fields: name, three address lines, city, province,
        /// postcode, country, attention and telephone. The same ten-field layout repeats for the
        /// consignee, the first notify party and the second notify party. Each property has its own
        /// field with an empty-string default.
        /// </summary>
        [ModelDB]
        public string SHIPPERNAME
        {
            get
            {
                return _shippername;
            }
            set
            {
                _shippername = value;
            }
        }
        /// <summary>
        /// Address text is split over ADDR1, ADDR2 and ADDR3 with no length limit or joining logic
        /// here, so a caller wanting the full address must concatenate the three itself.
        /// </summary>
        [ModelDB]
        public string SHIPPERADDR1
        {
            get
            {
                return _shipperaddr1;
            }
            set
            {
                _shipperaddr1 = value;
            }
        }
        [ModelDB]
        public string SHIPPERADDR2
        {
            get
            {
                return _shipperaddr2;
            }
            set
            {
                _shipperaddr2 = value;
            }
        }
        [ModelDB]
        public string SHIPPERADDR3
        {
            get
            {
                return _shipperaddr3;
            }
            set
            {
                _shipperaddr3 = value;
            }
        }
        [ModelDB]
        public string SHIPPERCITY
        {
            get
            {
                return _shippercity;
            }
            set
            {
                _shippercity = value;
            }
        }
        /// <summary>
        /// The property name and its backing field _shipperprovice are spelled differently, so a
        /// search for the field under the property's spelling will not find it.
        /// </summary>
        [ModelDB]
        public string SHIPPERPROVINCE
        {
            get
            {
                return _shipperprovice;
            }
            set
            {
                _shipperprovice = value;
            }
        }
        [ModelDB]
        public string SHIPPERPOSTCODE
        {
            get
            {
                return _shipperpostcode;
            }
            set
            {
                _shipperpostcode = value;
            }
        }
        [ModelDB]
        public string SHIPPERCOUNTRY
        {
            get
            {
                return _shippercountry;
            }
            set
            {
                _shippercountry = value;
            }
        }
        [ModelDB]
        public string SHIPPERATTN
        {
            get
            {
                return _shipperattn;
            }
            set
            {
                _shipperattn = value;
            }
        }
        [ModelDB]
        public string SHIPPERTEL
        {
            get
            {
                return _shippertel;
            }
            set
            {
                _shippertel = value;
            }
        }
        /// <summary>
        /// Consignee block, with the same ten fields as the shipper block; this class copies no
        /// value between the two blocks.
        /// </summary>
        [ModelDB]
        public string CONSIGNEENAME
        {
            get
            {
                return _consigneename;
            }
            set
            {
                _consigneename = value;
            }
        }
        [ModelDB]
        public string CONSIGNEEADDR1
        {
            get
            {
                return _consigneeaddr1;
            }
            set
            {
                _consigneeaddr1 = value;
            }
        }
        [ModelDB]
        public string CONSIGNEEADDR2
        {
            get
            {
                return _consigneeaddr2;
            }
            set
            {
                _consigneeaddr2 = value;
            }
        }
        [ModelDB]
        public string CONSIGNEEADDR3
        {
            get
            {
                return _consigneeaddr3;
            }
            set
            {
                _consigneeaddr3 = value;
            }
        }
        [ModelDB]
        public string CONSIGNEECITY
        {
            get
            {
                return _consigneecity;
            }
            set
            {
                _consigneecity = value;
            }
        }
        [ModelDB]
        public string CONSIGNEEPROVINCE
        {
            get
            {
                return _consigneeprovice;
            }
            set
            {
                _consigneeprovice = value;
            }
        }
        [ModelDB]
        public string CONSIGNEEPOSTCODE
        {
            get
            {
                return _consigneepostcode;
            }
            set
            {
                _consigneepostcode = value;
            }
        }
        [ModelDB]
        public string CONSIGNEECOUNTRY
        {
            get
            {
                return _consigneecountry;
            }
            set
            {
                _consigneecountry = value;
            }
        }
        [ModelDB]
        public string CONSIGNEEATTN
        {
            get
            {
                return _consigneeattn;
            }
            set
            {
                _consigneeattn = value;
            }
        }
        [ModelDB]
        public string CONSIGNEETEL
        {
            get
            {
                return _consigneetel;
            }
            set
            {
                _consigneetel = value;
            }
        }
        /// <summary>
        /// A bool that starts false. Setting it true changes no other field, so the consignee
        /// fields keep whatever they held, and any use of the flag happens outside this class.
        /// </summary>
        [ModelDB]
        public bool ISSAMECONSIGNEE
        {
            get
            {
                return _issameconsignee;
            }
            set
            {
                _issameconsignee = value;
            }
        }
        /// <summary>
        /// First notify-party block; its PROVINCE property reads _notifypartyprovice, following the
        /// same field spelling as the shipper and consignee blocks.
        /// </summary>
        [ModelDB]
        public string NOTIFYPARTYNAME
        {
            get
            {
                return _notifypartyname;
            }
            set
            {
                _notifypartyname = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYADDR1
        {
            get
            {
                return _notifypartyaddr1;
            }
            set
            {
                _notifypartyaddr1 = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYADDR2
        {
            get
            {
                return _notifypartyaddr2;
            }
            set
            {
                _notifypartyaddr2 = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYADDR3
        {
            get
            {
                return _notifypartyaddr3;
            }
            set
            {
                _notifypartyaddr3 = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYCITY
        {
            get
            {
                return _notifypartycity;
            }
            set
            {
                _notifypartycity = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYPROVINCE
        {
            get
            {
                return _notifypartyprovice;
            }
            set
            {
                _notifypartyprovice = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYPOSTCODE
        {
            get
            {
                return _notifypartypostcode;
            }
            set
            {
                _notifypartypostcode = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYCOUNTRY
        {
            get
            {
                return _notifypartycountry;
            }
            set
            {
                _notifypartycountry = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYATTN
        {
            get
            {
                return _notifypartyattn;
            }
            set
            {
                _notifypartyattn = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTYTEL
        {
            get
            {
                return _notifypartytel;
            }
            set
            {
                _notifypartytel = value;
            }
        }
        /// <summary>
        /// Second notify party: a separate set of ten fields with the 2 placed after NOTIFYPARTY in
        /// every property and field name. Nothing here requires any party field to be filled, so
        /// leaving the whole block empty is accepted.
        /// </summary>
        [ModelDB]
        public string NOTIFYPARTY2NAME
        {
            get
            {
                return _notifyparty2name;
            }
            set
            {
                _notifyparty2name = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2ADDR1
        {
            get
            {
                return _notifyparty2addr1;
            }
            set
            {
                _notifyparty2addr1 = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2ADDR2
        {
            get
            {
                return _notifyparty2addr2;
            }
            set
            {
                _notifyparty2addr2 = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2ADDR3
        {
            get
            {
                return _notifyparty2addr3;
            }
            set
            {
                _notifyparty2addr3 = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2CITY
        {
            get
            {
                return _notifyparty2city;
            }
            set
            {
                _notifyparty2city = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2PROVINCE
        {
            get
            {
                return _notifyparty2provice;
            }
            set
            {
                _notifyparty2provice = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2POSTCODE
        {
            get
            {
                return _notifyparty2postcode;
            }
            set
            {
                _notifyparty2postcode = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2COUNTRY
        {
            get
            {
                return _notifyparty2country;
            }
            set
            {
                _notifyparty2country = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2ATTN
        {
            get
            {
                return _notifyparty2attn;
            }
            set
            {
                _notifyparty2attn = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY2TEL
        {
            get
            {
                return _notifyparty2tel;
            }
            set
            {
                _notifyparty2tel = value;
            }
        }
        /// <summary>
        /// SHIPPER, CONSIGNEE and NOTIFYPARTY are single strings kept apart from the itemized name
        /// and address fields above. Writing SHIPPER does not split it into SHIPPERNAME or the
        /// address lines, and filling those does not update SHIPPER.
        /// </summary>
        [ModelDB]
        public string SHIPPER
        {
            get
            {
                return _shipper;
            }
            set
            {
                _shipper = value;
            }
        }
        [ModelDB]
        public string CONSIGNEE
        {
            get
            {
                return _consignee;
            }
            set
            {
                _consignee = value;
            }
        }
        [ModelDB]
        public string NOTIFYPARTY
        {
            get
            {
                return _notifyparty;
            }
            set
            {
                _notifyparty = value;
            }
        }
        [ModelDB]
        public string VESSEL
        {
            get
            {
                return _vessel;
            }
            set
            {
                _vessel = value;
            }
        }
        [ModelDB]
        public string VOYNO
        {
            get
            {
                return _voyno;
            }
            set
            {
                _voyno = value;
            }
        }

        /// <summary>
        /// Declared here without an initializer, unlike the fields in the block at the end. ETD
        /// therefore returns null on a new instance, while neighbours such as VESSEL return an
        /// empty string, and a caller comparing with "" must allow for null.
        /// </summary>
        private string _etd;
        /// <summary>
        /// ETD is a string, so assignment does no date parsing or validation; ETDTIME further down
        /// is a separate string field.
        /// </summary>
        [ModelDB]
        public string ETD
        {
            get
            {
                return _etd;
            }
            set
            {
                _etd = value;
            }
        }
        /// <summary>
        /// Like _etd, this has no initializer, so ETA is null until assigned.
        /// </summary>
        private string _eta;
        [ModelDB]
        public string ETA
        {
            get
            {
                return _eta;
            }
            set
            {
                _eta = value;
            }
        }
        /// <summary>
        /// Ports and places come in ID and name pairs: PORTLOADID and PORTLOAD, PORTDISCHARGEID and
        /// PORTDISCHARGE, PLACEDELIVERYID and PLACEDELIVERY, and DESTINATIONID and DESTINATION.
        /// Each half has its own field, so setting an ID leaves the matching name as it was.
        /// </summary>
        [ModelDB]
        public string PORTLOADID
        {
            get
            {
                return _portloadid;
            }
            set
            {
                _portloadid = value;
            }
        }
        [ModelDB]
        public string PORTLOAD
        {
            get
            {
                return _portload;
            }
            set
            {
                _portload = value;
            }
        }
        [ModelDB]
        public string PORTDISCHARGEID
        {
            get
            {
                return _portdischargeid;
            }
            set
            {
                _portdischargeid = value;
            }
        }
        [ModelDB]
        public string PORTDISCHARGE
        {
            get
            {
                return _portdischarge;
            }
            set
            {
                _portdischarge = value;
            }
        }
        [ModelDB]
        public string PLACEDELIVERYID
        {
            get
            {
                return _placedeliveryid;
            }
            set
            {
                _placedeliveryid = value;
            }
        }
        [ModelDB]
        public string PLACEDELIVERY
        {
            get
            {
                return _placedelivery;
            }
            set
            {
                _placedelivery = value;
            }
        }
        [ModelDB]
        public string DESTINATIONID
        {
            get
            {
                return _destinationid;
            }
            set
            {
                _destinationid = value;
            }
        }
        [ModelDB]
        public string DESTINATION
        {
            get
            {
                return _destination;
            }
            set
            {
                _destination = value;
            }
        }
        /// <summary>
        /// Starts as the literal text "CY-CY" from _service rather than an empty string, so an
        /// instance that never assigns SERVICE still reads back "CY-CY". Assigning "" or null
        /// replaces it.
        /// </summary>
        [ModelDB]
        public string SERVICE
        {
            get
            {
                return this._service;
            }
            set
            {
                this._service = value;
            }
        }
        [ModelDB]
        public string MARKS
        {
            get
            {
                return this._marks;
            }
            set
            {
                this._marks = value;
            }
        }
        [ModelDB]
        public string DESCRIPTION
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }
        /// <summary>
        /// An int starting at 0. Because it is not nullable, 0 is what an unset count reads as, and
        /// the setter also accepts negative values.
        /// </summary>
        [ModelDB]
        public int PKGS
        {
            get
            {
                return this._pkgs;
            }
            set
            {
                this._pkgs = value;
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
        /// <summary>
        /// KGS and CBM are decimals starting at 0 and stored exactly as assigned, with no rounding,
        /// so 1234.567 reads back as 1234.567. Decimal also keeps values like 0.1 exact where a
        /// double would not.
        /// </summary>
        [ModelDB]
        public decimal KGS
        {
            get
            {
                return this._kgs;
            }
            set
            {
                this._kgs = value;
            }
        }
        [ModelDB]
        public decimal CBM
        {
            get
            {
                return this._cbm;
            }
            set
            {
                this._cbm = value;
            }
        }
        [ModelDB]
        public string CARGOID
        {
            get
            {
                return _cargoid;
            }
            set
            {
                _cargoid = value;
            }
        }
        [ModelDB]
        public string DCLASS
        {
            get
            {
                return _dclass;
            }
            set
            {
                _dclass = value;
            }
        }
        [ModelDB]
        public string DUNNO
        {
            get
            {
                return _dunno;
            }
            set
            {
                _dunno = value;
            }
        }
        [ModelDB]
        public string DPAGE
        {
            get
            {
                return _dpage;
            }
            set
            {
                _dpage = value;
            }
        }
        [ModelDB]
        public string DLABEL
        {
            get
            {
                return _dlabel;
            }
            set
            {
                _dlabel = value;
            }
        }
        [ModelDB]
        public string LINKMAN
        {
            get
            {
                return _linkman;
            }
            set
            {
                _linkman = value;
            }
        }
        [ModelDB]
        public string REEFERF
        {
            get
            {
                return _reeferf;
            }
            set
            {
                _reeferf = value;
            }
        }
        /// <summary>
        /// TEMPID, TEMPSET, TEMPMAX, TEMPMIN and HUMIDITY are strings, not numbers. Values keep
        /// whatever format the caller writes, and no range check is made between TEMPMIN and
        /// TEMPMAX.
        /// </summary>
        [ModelDB]
        public string TEMPID
        {
            get
            {
                return this._tempid;
            }
            set
            {
                this._tempid = value;
            }
        }
        [ModelDB]
        public string TEMPSET
        {
            get
            {
                return this._tempset;
            }
            set
            {
                this._tempset = value;
            }
        }
        [ModelDB]
        public string TEMPMAX
        {
            get
            {
                return this._tempmax;
            }
            set
            {
                this._tempmax = value;
            }
        }
        [ModelDB]
        public string TEMPMIN
        {
            get
            {
                return this._tempmin;
            }
            set
            {
                this._tempmin = value;
            }
        }
        [ModelDB]
        public string HUMIDITY
        {
            get
            {
                return this._humidity;
            }
            set
            {
                this._humidity = value;
            }
        }
        [ModelDB]
        public string FREIGHTAGMNO
        {
            get
            {
                return this._freightagmno;
            }
            set
            {
                this._freightagmno = value;
            }
        }
        [ModelDB]
        public string SHIPIMO
        {
            get
            {
                return this._shipimo;
            }
            set
            {
                this._shipimo = value;
            }
        }
        [ModelDB]
        public string CARRIERID
        {
            get
            {
                return _carrierid;
            }
            set
            {
                _carrierid = value;
            }
        }
        [ModelDB]
        public string ORDERNO
        {
            get
            {
                return _orderno;
            }
            set
            {
                _orderno = value;
            }
        }
        [ModelDB]
        public string FILEROLE
        {
            get
            {
                return _filerole;
            }
            set
            {
                _filerole = value;
            }
        }
        [ModelDB]
        public string PACKINGTYPE
        {
            get
            {
                return _packingtype;
            }
            set
            {
                _packingtype = value;
            }
        }
        [ModelDB]
        public string SHIPSERVICENO
        {
            get
            {
                return this._shipserviceno;
            }
            set
            {
                this._shipserviceno = value;
            }
        }
        [ModelDB]
        public string TRANSTYPE
        {
            get
            {
                return this._transtype;
            }
            set
            {
                this._transtype = value;
            }
        }
        /// <summary>
        /// Like _etd and _eta, this is declared beside its property with no initializer, so
        /// FILETYPE starts null rather than empty.
        /// </summary>
        private string _filetype;
        [ModelDB]
        public string FILETYPE
        {
            get
            {
                return _filetype;
            }
            set
            {
                _filetype = value;
            }
        }
        /// <summary>
        /// A bool defaulting to false through _islasthbl; nothing in this class sets it from HBLNO
        /// or any other field.
        /// </summary>
        [ModelDB]
        public bool ISLASTHBL
        {
            get
            {
                return this._islasthbl;
            }
            set
            {
                this._islasthbl = value;
            }
        }
        /// <summary>
        /// Defaults to the literal "FREIGHT PREPAID" from _blfrt; besides _service, this is the
        /// only field that starts with non-empty fixed text.
        /// </summary>
        [ModelDB]
        public string BLFRT
        {
            get
            {
                return this._blfrt;
            }
            set
            {
                this._blfrt = value;
            }
        }
        [ModelDB]
        public string ISSUEPLACE
        {
            get
            {
                return this._issueplace;
            }
            set
            {
                this._issueplace = value;
            }
        }
        /// <summary>
        /// A string of its own, separate from ETD; setting one does not alter the other. ETDTIME
        /// starts empty, while ETD starts null.
        /// </summary>
        [ModelDB]
        public string ETDTIME
        {
            get
            {
                return this._etdtime;
            }
            set
            {
                this._etdtime = value;
            }
        }
        [ModelDB]
        public string AGENTID
        {
            get
            {
                return this._agentid;
            }
            set
            {
                this._agentid = value;
            }
        }
        [ModelDB]
        public string CNTRSEALNO
        {
            get
            {
                return this._cntrsealno;
            }
            set
            {
                this._cntrsealno = value;
            }
        }

        /// <summary>
        /// No initializer here either, so SENDTIME starts null.
        /// </summary>
        private string _sendtime;
        /// <summary>
        /// SENDTIME is the only property in this class without a ModelDB attribute, so it is not
        /// tagged the way every other property is. Json.NET still serializes it because it is
        /// public.
        /// </summary>
        public string SENDTIME
        {
            get
            {
                return _sendtime;
            }
            set
            {
                _sendtime = value;
            }
        }
        /// <summary>
        /// STATUS is a separate string from EDISTATUS; the two live in different fields and neither
        /// is derived from the other here.
        /// </summary>
        [ModelDB]
        public string STATUS
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }
        [ModelDB]
        public string YARD
        {
            get
            {
                return this._yard;
            }
            set
            {
                this._yard = value;
            }
        }
        [ModelDB]
        public string CHANGERESON
        {
            get
            {
                return this._changereson;
            }
            set
            {
                this._changereson = value;
            }
        }
        /// <summary>
        /// CARRIER, DCARRIER and FORWARDER are text fields distinct from CARRIERID above; assigning
        /// CARRIER leaves CARRIERID untouched.
        /// </summary>
        [ModelDB]
        public string CARRIER
        {
            get
            {
                return this._carrier;
            }
            set
            {
                this._carrier = value;
            }
        }
        [ModelDB]
        public string DCARRIER
        {
            get
            {
                return this._dcarrier;
            }
            set
            {
                this._dcarrier = value;
            }
        }
        [ModelDB]
        public string FORWARDER
        {
            get
            {
                return this._forwarder;
            }
            set
            {
                this._forwarder = value;
            }
        }
        /// <summary>
        /// CNTRNO reads the field _CNTRNO, the only backing field here written in upper case.
        /// CTNNUM is an int starting at 0 and is not computed from the text in CNTRNO or
        /// CNTRSEALNO.
        /// </summary>
        [ModelDB]
        public string CNTRNO
        {
            get
            {
                return _CNTRNO;
            }
            set
            {
                _CNTRNO = value;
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
        [ModelDB]
        public string REMARKS
        {
            get
            {
                return _remarks;
            }
            set
            {
                _remarks = value;
            }
        }
        /// <summary>
        /// ARVESSEL, ARVOYNO, ARSHIPSERVICENO and ARSHIPIMO match VESSEL, VOYNO, SHIPSERVICENO and
        /// SHIPIMO in shape but have their own fields. Values must be copied explicitly if both
        /// sets are meant to agree.
        /// </summary>
        [ModelDB]
        public string ARVESSEL
        {
            get
            {
                return _arvessel;
            }
            set
            {
                _arvessel = value;
            }
        }
        [ModelDB]
        public string ARVOYNO
        {
            get
            {
                return _arvoyno;
            }
            set
            {
                _arvoyno = value;
            }
        }
        [ModelDB]
        public string ARSHIPSERVICENO
        {
            get
            {
                return _arshipserviceno;
            }
            set
            {
                _arshipserviceno = value;
            }
        }
        [ModelDB]
        public string ARSHIPIMO
        {
            get
            {
                return _arshipimo;
            }
            set
            {
                _arshipimo = value;
            }
        }



        /// <summary>
        /// Guid.NewGuid().ToString() uses the default "D" format: 32 hex digits in groups of
        /// 8-4-4-4-12 joined by hyphens, 36 characters in all. It runs in the field initializer,
        /// before the constructor body sets TableName.
        /// </summary>
        private string _mfno=Guid.NewGuid().ToString();
        /// <summary>
        /// Every initializer from here gives an empty string, false or 0, apart from _service and
        /// _blfrt. Every string property on a new instance therefore reads non-null except ETD,
        /// ETA, FILETYPE and SENDTIME.
        /// </summary>
        private string _corpid = "";
        private string _bsno = "";
        private string _masterno = "";
        private string _editype = "";
        private string _edistatus = "";
        private string _inputby = "";
        private string _inputdate = "";
        private string _custno = "";
        private string _mblno = "";
        private string _hblno = "";
        private string _shippername = "";
        private string _shipperaddr1 = "";
        private string _shipperaddr2 = "";
        private string _shipperaddr3 = "";
        private string _shippercity = "";       
        private string _shipperprovice = "";
        private string _shipperpostcode = "";
        private string _shippercountry = "";
        private string _shipperattn = "";
        private string _shippertel = "";
        private string _consigneename = "";
        private string _consigneeaddr1 = "";
        private string _consigneeaddr2 = "";
        private string _consigneeaddr3 = "";
        private string _consigneecity = "";
        private string _consigneeprovice = "";
        private string _consigneepostcode = "";
        private string _consigneecountry = "";
        private string _consigneeattn = "";
        private string _consigneetel = "";
        private bool _issameconsignee = false;
        private string _notifypartyname = "";
        private string _notifypartyaddr1 = "";
        private string _notifypartyaddr2 = "";
        private string _notifypartyaddr3 = "";
        private string _notifypartycity = "";
        private string _notifypartyprovice = "";
        private string _notifypartypostcode = "";
        private string _notifypartycountry = "";
        private string _notifypartyattn = "";
        private string _notifypartytel = "";
        private string _notifyparty2name = "";
        private string _notifyparty2addr1 = "";
        private string _notifyparty2addr2 = "";
        private string _notifyparty2addr3 = "";
        private string _notifyparty2city = "";
        private string _notifyparty2provice = "";
        private string _notifyparty2postcode = "";
        private string _notifyparty2country = "";
        private string _notifyparty2attn = "";
        private string _notifyparty2tel = "";
        private string _shipper = "";
        private string _consignee = "";
        private string _notifyparty = "";
        private string _vessel = "";
        private string _voyno = "";
        private string _portloadid = "";
        private string _portload = "";
        private string _portdischargeid = "";
        private string _portdischarge = "";
        private string _placedeliveryid = "";
        private string _placedelivery = "";
        private string _destinationid = "";
        private string _destination = "";
        private string _service = "CY-CY";
        private string _marks = "";
        private string _description = "";
        private int _pkgs = 0;
        private string _kindpkgs = "";
        private decimal _kgs = 0;
        private decimal _cbm = 0;
        private string _cargoid = "";
        private string _dclass = "";
        private string _dunno = "";
        private string _dpage = "";
        private string _dlabel = "";
        private string _linkman = "";
        private string _reeferf = "";
        private string _tempid = "";
        private string _tempset = "";
        private string _tempmax = "";
        private string _tempmin = "";
        private string _humidity = "";
        private string _freightagmno = "";
        private string _shipimo = "";
        private string _carrierid = "";
        private string _orderno = "";
        private string _filerole = "";
        private string _packingtype = "";
        private string _shipserviceno = "";
        private string _transtype = "";
        private bool _islasthbl = false;
        private string _blfrt = "FREIGHT PREPAID";
        private string _issueplace = "";
        private string _etdtime = "";
        private string _agentid = "";
        private string _cntrsealno = "";
        private string _status = "";
        private string _yard = "";
        private string _changereson = "";
        private string _carrier = "";
        private string _dcarrier = "";
        private string _forwarder = "";
        private string _CNTRNO = "";
        private int _ctnnum = 0;
        private string _remarks = "";
        private string _arvessel = "";
        private string _arvoyno = "";
        private string _arshipserviceno = "";
        private string _arshipimo = "";
        /// <summary>
        /// Returns the key property's name as a literal string that matches the MFNO property
        /// carrying IsPrimary. Renaming that property does not update this text.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "MFNO";
        }
        /// <summary>
        /// The only constructor takes no arguments, which is what both new() calls and Json.NET
        /// use. It sets the inherited TableName to "op_seae_edi"; all field defaults, including the
        /// MFNO GUID, are already in place from the initializers.
        /// </summary>
        public MsOpSeaeEdi()
        {
            this.TableName = "op_seae_edi";
        }
    }
}
