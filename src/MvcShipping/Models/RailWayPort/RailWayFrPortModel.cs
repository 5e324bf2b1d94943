/*
 * Describes one row of the code_railway_frport table as a model object with string, decimal and
 * boolean fields. Each field is exposed through a plain get/set property that adds no checks. The
 * constructor names the table through the inherited TableName, and most properties carry the
 * ModelDB attribute, with GID alone marked as primary. Newtonsoft's JsonObject attribute makes the
 * public properties serialize to JSON. Every field starts with a default, so a fresh instance
 * never holds null: strings are empty, decimals are zero, flags are false, GID is a new GUID and
 * the port-type pair is preset.
 */
namespace CalbeRo.MvcShipping.Models.RailWayPort
{
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System;
    using System.Runtime.CompilerServices;

    [JsonObject]
    public class RailWayFrPortModel : ModelObjectBillHead
    {
        /// <summary>
        /// String fields start as string.Empty rather than null, so a new model's text properties
        /// can be read or concatenated without null checks.
        /// </summary>
        private string _ADDR = string.Empty;
        private string _BORDERPORTID = string.Empty;
        private string _CITYCNAME = string.Empty;
        private string _CITYENAME = string.Empty;
        /// <summary>
        /// This backing field belongs to CODEANDNAME, one of the two properties without ModelDB.
        /// Nothing in this class fills it, so it stays empty until a caller assigns it.
        /// </summary>
        private string _CODEANDNAME = string.Empty;
        private string _COUNTRY = string.Empty;
        private string _COUNTRYCODE = string.Empty;
        private string _COUNTRYECODE = string.Empty;
        private string _COUNTRYENAME = string.Empty;
        private string _COUNTRYRCODE = string.Empty;
        private string _COUNTRYRNAME = string.Empty;
        /// <summary>
        /// The seven DT decimals start at zero, because new decimal(0) equals 0m. A record that
        /// never sets them therefore reports zero rather than an absent value.
        /// </summary>
        private decimal _DTALSHANKOU = new decimal(0);
        private decimal _DTDANDONG = new decimal(0);
        private decimal _DTERLIAN = new decimal(0);
        private decimal _DTHORGOS = new decimal(0);
        private decimal _DTMANZHOULI = new decimal(0);
        private decimal _DTPINGXIANG = new decimal(0);
        private decimal _DTSUIFENHE = new decimal(0);
        /// <summary>
        /// A fresh GUID is generated on every construction in the default hyphenated format, 32 hex
        /// digits in five groups and 36 characters in all. Two new instances therefore never share
        /// a GID until one is overwritten.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// All eleven boolean flags start false, so a new record has every option switched off
        /// until set.
        /// </summary>
        private bool _IS20 = false;
        private bool _IS40 = false;
        private bool _IS48 = false;
        private bool _IS50 = false;
        private bool _ISBORDERPORT = false;
        private bool _ISBULK = false;
        private bool _ISCN = false;
        private bool _ISDSCAR = false;
        private bool _ISFLAT = false;
        private bool _ISOFTEN = false;
        private bool _ISTANK = false;
        private string _PORTCNAME = string.Empty;
        private string _PORTDETAIL = string.Empty;
        private string _PORTENAME = string.Empty;
        private string _PORTID = string.Empty;
        private string _PORTRNAME = string.Empty;
        /// <summary>
        /// The default PORTTYPE is "F", and PORTTYPEREF starts with a matching text value. These
        /// are two separate fields that are only initialised together.
        /// </summary>
        private string _PORTTYPE = "F";
        /// <summary>
        /// Nothing in the class keeps this text in step with PORTTYPE, so changing PORTTYPE later
        /// leaves PORTTYPEREF holding its old value.
        /// </summary>
        private string _PORTTYPEREF = "国外";
        private string _RAILBUREAU = string.Empty;
        private string _REMARKS = string.Empty;
        private string _WORKPOWER = string.Empty;

        /// <summary>
        /// Runs after the field initialisers, so by the time TableName is assigned, GID and every
        /// default are already in place.
        /// </summary>
        public RailWayFrPortModel()
        {
            // Sets the inherited TableName to the fixed table name for this model. Every instance
            // carries the same value unless a caller changes it.
            this.TableName = "code_railway_frport";
        }

        /// <summary>
        /// ADDR is stored exactly as given, with no trimming or length check.
        /// </summary>
        [ModelDB]
        public string ADDR
        {
            get
            {
                return this._ADDR;
            }
            set
            {
                this._ADDR = value;
            }
        }

        /// <summary>
        /// BORDERPORTID is stored separately from ISBORDERPORT, and the class does not enforce any
        /// consistency between them.
        /// </summary>
        [ModelDB]
        public string BORDERPORTID
        {
            get
            {
                return this._BORDERPORTID;
            }
            set
            {
                this._BORDERPORTID = value;
            }
        }

        [ModelDB]
        public string CITYCNAME
        {
            get
            {
                return this._CITYCNAME;
            }
            set
            {
                this._CITYCNAME = value;
            }
        }

        [ModelDB]
        public string CITYENAME
        {
            get
            {
                return this._CITYENAME;
            }
            set
            {
                this._CITYENAME = value;
            }
        }

        /// <summary>
        /// CODEANDNAME has no ModelDB attribute, unlike its neighbours, and is not built from the
        /// code or name fields in this class.
        /// </summary>
        public string CODEANDNAME
        {
            get
            {
                return this._CODEANDNAME;
            }
            set
            {
                this._CODEANDNAME = value;
            }
        }

        /// <summary>
        /// The country information is held in six independent strings. Setting one never derives or
        /// clears the others.
        /// </summary>
        [ModelDB]
        public string COUNTRY
        {
            get
            {
                return this._COUNTRY;
            }
            set
            {
                this._COUNTRY = value;
            }
        }

        [ModelDB]
        public string COUNTRYCODE
        {
            get
            {
                return this._COUNTRYCODE;
            }
            set
            {
                this._COUNTRYCODE = value;
            }
        }

        [ModelDB]
        public string COUNTRYECODE
        {
            get
            {
                return this._COUNTRYECODE;
            }
            set
            {
                this._COUNTRYECODE = value;
            }
        }

        [ModelDB]
        public string COUNTRYENAME
        {
            get
            {
                return this._COUNTRYENAME;
            }
            set
            {
                this._COUNTRYENAME = value;
            }
        }

        [ModelDB]
        public string COUNTRYRCODE
        {
            get
            {
                return this._COUNTRYRCODE;
            }
            set
            {
                this._COUNTRYRCODE = value;
            }
        }

        [ModelDB]
        public string COUNTRYRNAME
        {
            get
            {
                return this._COUNTRYRNAME;
            }
            set
            {
                this._COUNTRYRNAME = value;
            }
        }

        /// <summary>
        /// The seven DT properties all follow one pattern. Each stores the decimal exactly as
        /// assigned, with no range check, so negative values and any precision are kept.
        /// </summary>
        [ModelDB]
        public decimal DTALSHANKOU
        {
            get
            {
                return this._DTALSHANKOU;
            }
            set
            {
                this._DTALSHANKOU = value;
            }
        }

        [ModelDB]
        public decimal DTDANDONG
        {
            get
            {
                return this._DTDANDONG;
            }
            set
            {
                this._DTDANDONG = value;
            }
        }

        [ModelDB]
        public decimal DTERLIAN
        {
            get
            {
                return this._DTERLIAN;
            }
            set
            {
                this._DTERLIAN = value;
            }
        }

        [ModelDB]
        public decimal DTHORGOS
        {
            get
            {
                return this._DTHORGOS;
            }
            set
            {
                this._DTHORGOS = value;
            }
        }

        [ModelDB]
        public decimal DTMANZHOULI
        {
            get
            {
                return this._DTMANZHOULI;
            }
            set
            {
                this._DTMANZHOULI = value;
            }
        }

        [ModelDB]
        public decimal DTPINGXIANG
        {
            get
            {
                return this._DTPINGXIANG;
            }
            set
            {
                this._DTPINGXIANG = value;
            }
        }

        [ModelDB]
        public decimal DTSUIFENHE
        {
            get
            {
                return this._DTSUIFENHE;
            }
            set
            {
                this._DTSUIFENHE = value;
            }
        }

        /// <summary>
        /// GID is the only property whose ModelDB attribute has arguments: MDBType is All and
        /// IsPrimary is true. Its setter replaces the generated GUID without any format check.
        /// </summary>
        [ModelDB(MDBType=ModelDBOprationType.All, IsPrimary=true)]
        public string GID
        {
            get
            {
                return this._GID;
            }
            set
            {
                this._GID = value;
            }
        }

        /// <summary>
        /// The container flags IS20, IS40, IS48 and IS50 are independent, so several can be true at
        /// once and setting one never clears another.
        /// </summary>
        [ModelDB]
        public bool IS20
        {
            get
            {
                return this._IS20;
            }
            set
            {
                this._IS20 = value;
            }
        }

        [ModelDB]
        public bool IS40
        {
            get
            {
                return this._IS40;
            }
            set
            {
                this._IS40 = value;
            }
        }

        [ModelDB]
        public bool IS48
        {
            get
            {
                return this._IS48;
            }
            set
            {
                this._IS48 = value;
            }
        }

        [ModelDB]
        public bool IS50
        {
            get
            {
                return this._IS50;
            }
            set
            {
                this._IS50 = value;
            }
        }

        /// <summary>
        /// ISBORDERPORT does not influence BORDERPORTID or any DT value. All of them are plain
        /// stored values.
        /// </summary>
        [ModelDB]
        public bool ISBORDERPORT
        {
            get
            {
                return this._ISBORDERPORT;
            }
            set
            {
                this._ISBORDERPORT = value;
            }
        }

        [ModelDB]
        public bool ISBULK
        {
            get
            {
                return this._ISBULK;
            }
            set
            {
                this._ISBULK = value;
            }
        }

        [ModelDB]
        public bool ISCN
        {
            get
            {
                return this._ISCN;
            }
            set
            {
                this._ISCN = value;
            }
        }

        [ModelDB]
        public bool ISDSCAR
        {
            get
            {
                return this._ISDSCAR;
            }
            set
            {
                this._ISDSCAR = value;
            }
        }

        /// <summary>
        /// ISFLAT, ISOFTEN and ISTANK follow the same plain pattern as the other flags and default
        /// to false.
        /// </summary>
        [ModelDB]
        public bool ISFLAT
        {
            get
            {
                return this._ISFLAT;
            }
            set
            {
                this._ISFLAT = value;
            }
        }

        [ModelDB]
        public bool ISOFTEN
        {
            get
            {
                return this._ISOFTEN;
            }
            set
            {
                this._ISOFTEN = value;
            }
        }

        [ModelDB]
        public bool ISTANK
        {
            get
            {
                return this._ISTANK;
            }
            set
            {
                this._ISTANK = value;
            }
        }

        /// <summary>
        /// The port name variants PORTCNAME, PORTENAME and PORTRNAME are separate strings, and none
        /// of them is filled from another.
        /// </summary>
        [ModelDB]
        public string PORTCNAME
        {
            get
            {
                return this._PORTCNAME;
            }
            set
            {
                this._PORTCNAME = value;
            }
        }

        [ModelDB]
        public string PORTDETAIL
        {
            get
            {
                return this._PORTDETAIL;
            }
            set
            {
                this._PORTDETAIL = value;
            }
        }

        [ModelDB]
        public string PORTENAME
        {
            get
            {
                return this._PORTENAME;
            }
            set
            {
                this._PORTENAME = value;
            }
        }

        /// <summary>
        /// PORTID is a plain stored string, distinct from the GID key.
        /// </summary>
        [ModelDB]
        public string PORTID
        {
            get
            {
                return this._PORTID;
            }
            set
            {
                this._PORTID = value;
            }
        }

        [ModelDB]
        public string PORTRNAME
        {
            get
            {
                return this._PORTRNAME;
            }
            set
            {
                this._PORTRNAME = value;
            }
        }

        /// <summary>
        /// PORTTYPE keeps whatever is assigned, overriding the "F" default. Assigning it does not
        /// touch PORTTYPEREF.
        /// </summary>
        [ModelDB]
        public string PORTTYPE
        {
            get
            {
                return this._PORTTYPE;
            }
            set
            {
                this._PORTTYPE = value;
            }
        }

        /// <summary>
        /// PORTTYPEREF lacks ModelDB, like CODEANDNAME. It keeps its initial text until it is set
        /// directly.
        /// </summary>
        public string PORTTYPEREF
        {
            get
            {
                return this._PORTTYPEREF;
            }
            set
            {
                this._PORTTYPEREF = value;
            }
        }

        /// <summary>
        /// RAILBUREAU is a plain stored string with no validation.
        /// </summary>
        [ModelDB]
        public string RAILBUREAU
        {
            get
            {
                return this._RAILBUREAU;
            }
            set
            {
                this._RAILBUREAU = value;
            }
        }

        /// <summary>
        /// REMARKS accepts any text and starts empty.
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get
            {
                return this._REMARKS;
            }
            set
            {
                this._REMARKS = value;
            }
        }

        /// <summary>
        /// WORKPOWER is the last ModelDB property and, like the other strings, is stored unchanged.
        /// </summary>
        [ModelDB]
        public string WORKPOWER
        {
            get
            {
                return this._WORKPOWER;
            }
            set
            {
                this._WORKPOWER = value;
            }
        }
    }
}
