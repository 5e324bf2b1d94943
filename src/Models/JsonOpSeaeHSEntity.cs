/*
 * Carries one cargo record tied to _BSNO. It holds a container number, cargo codes, two parallel
 * sets of PKGS, KINDPKGS, NOPKGS, CARGOGROSSWT and CARGOMEASUREMENT values (suffixes 1 and 2),
 * plus _KGS, _CBM, _CONSIGNMENTNO, _COUNTRYCODE, a remark and audit stamps. The fields are exposed
 * only through the numbered properties OpSeaeHS1 to OpSeaeHS24, each a plain get/set. Anything
 * that reads or writes this object by property name depends on the number-to-field mapping staying
 * fixed.
 */
using System;

namespace CalbeRo.Models
{   
    /// <summary> 
    /// Description:JsonOpSeaeHSEntity
    /// </summary> 
    public class JsonOpSeaeHSEntity
    {
        #region fields
        /// <summary>
        /// With no initializers, strings start null, ints and decimals start at 0, and DateTimes
        /// start at DateTime.MinValue.
        /// </summary>
        private string _GID; 
		/// <summary>
		/// _BSNO is declared second but is exposed as OpSeaeHS20, not OpSeaeHS2; OpSeaeHS2 is
		/// _CNTRNO.
		/// </summary>
		private string _BSNO; 
		private string _CNTRNO; 
		private string _CARGOCODE; 
		private string _CARGOID; 
		/// <summary>
		/// The groups suffixed 1 and 2 are parallel and independent, and nothing here adds one to
		/// the other.
		/// </summary>
		private int _PKGS1; 
		private string _KINDPKGS1; 
		private string _NOPKGS1; 
		private decimal _CARGOGROSSWT1; 
		private decimal _CARGOMEASUREMENT1; 
		private int _PKGS2; 
		private string _KINDPKGS2; 
		private string _NOPKGS2; 
		private decimal _CARGOGROSSWT2; 
		private decimal _CARGOMEASUREMENT2; 
		/// <summary>
		/// _KGS and _CBM are stored values, not derived ones. With CARGOGROSSWT1 at 10 and
		/// CARGOGROSSWT2 at 5, OpSeaeHS15 still reads 0 until it is assigned.
		/// </summary>
		private decimal _KGS; 
		private decimal _CBM; 
		private string _CONSIGNMENTNO; 
		private string _COUNTRYCODE; 
		private string _REMARK; 
		private string _CREATEUSER; 
		private DateTime _CREATETIME; 
		private string _MODIFIEDUSER; 
		private DateTime _MODIFIEDTIME; 
        #endregion

        #region construct functions

        /// <summary>
        /// Empty constructor; all values are set through the numbered properties.
        /// </summary>
        public JsonOpSeaeHSEntity()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Property numbering: 1 is _GID, 2 is _CNTRNO, 3 is _CARGOCODE and 4 is _CARGOID. 5 to 9
        /// are the first package group and 10 to 14 the second. 15 is _KGS, 16 is _CBM, 17 is
        /// _CONSIGNMENTNO, 18 is _COUNTRYCODE, 19 is _REMARK and 20 is _BSNO. 21 to 24 are the
        /// create and modify stamps.
        /// </summary>
        public string OpSeaeHS1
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

        public string OpSeaeHS2
        {
            get
            {
                return this._CNTRNO;
            }
            set
            {
                this._CNTRNO = value;
            }
        }

        public string OpSeaeHS3
        {
            get
            {
                return this._CARGOCODE;
            }
            set
            {
                this._CARGOCODE = value;
            }
        }

        public string OpSeaeHS4
        {
            get
            {
                return this._CARGOID;
            }
            set
            {
                this._CARGOID = value;
            }
        }

        /// <summary>
        /// OpSeaeHS5 and OpSeaeHS10 are ints, so they cannot hold fractional counts, while the
        /// weight and measurement properties beside them are decimal.
        /// </summary>
        public int OpSeaeHS5
        {
            get
            {
                return this._PKGS1;
            }
            set
            {
                this._PKGS1 = value;
            }
        }

        public string OpSeaeHS6
        {
            get
            {
                return this._KINDPKGS1;
            }
            set
            {
                this._KINDPKGS1 = value;
            }
        }

        public string OpSeaeHS7
        {
            get
            {
                return this._NOPKGS1;
            }
            set
            {
                this._NOPKGS1 = value;
            }
        }

        public decimal OpSeaeHS8
        {
            get
            {
                return this._CARGOGROSSWT1;
            }
            set
            {
                this._CARGOGROSSWT1 = value;
            }
        }

        public decimal OpSeaeHS9
        {
            get
            {
                return this._CARGOMEASUREMENT1;
            }
            set
            {
                this._CARGOMEASUREMENT1 = value;
            }
        }

        public int OpSeaeHS10
        {
            get
            {
                return this._PKGS2;
            }
            set
            {
                this._PKGS2 = value;
            }
        }

        public string OpSeaeHS11
        {
            get
            {
                return this._KINDPKGS2;
            }
            set
            {
                this._KINDPKGS2 = value;
            }
        }

        public string OpSeaeHS12
        {
            get
            {
                return this._NOPKGS2;
            }
            set
            {
                this._NOPKGS2 = value;
            }
        }

        public decimal OpSeaeHS13
        {
            get
            {
                return this._CARGOGROSSWT2;
            }
            set
            {
                this._CARGOGROSSWT2 = value;
            }
        }

        public decimal OpSeaeHS14
        {
            get
            {
                return this._CARGOMEASUREMENT2;
            }
            set
            {
                this._CARGOMEASUREMENT2 = value;
            }
        }

        public decimal OpSeaeHS15
        {
            get
            {
                return this._KGS;
            }
            set
            {
                this._KGS = value;
            }
        }

        public decimal OpSeaeHS16
        {
            get
            {
                return this._CBM;
            }
            set
            {
                this._CBM = value;
            }
        }

        public string OpSeaeHS17
        {
            get
            {
                return this._CONSIGNMENTNO;
            }
            set
            {
                this._CONSIGNMENTNO = value;
            }
        }

        /// <summary>
        /// _COUNTRYCODE is a free string with no length or format check.
        /// </summary>
        public string OpSeaeHS18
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

        public string OpSeaeHS19
        {
            get
            {
                return this._REMARK;
            }
            set
            {
                this._REMARK = value;
            }
        }

        /// <summary>
        /// OpSeaeHS20 returns _BSNO. It sits out of field order, so mapping properties to fields by
        /// position in the field list would pair the wrong values.
        /// </summary>
        public string OpSeaeHS20
        {
            get
            {
                return this._BSNO;
            }
            set
            {
                this._BSNO = value;
            }
        }

        public string OpSeaeHS21
        {
            get
            {
                return this._CREATEUSER;
            }
            set
            {
                this._CREATEUSER = value;
            }
        }

        /// <summary>
        /// The creation and modification times are plain DateTime, not nullable, so an unset stamp
        /// reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime OpSeaeHS22
        {
            get
            {
                return this._CREATETIME;
            }
            set
            {
                this._CREATETIME = value;
            }
        }

        public string OpSeaeHS23
        {
            get
            {
                return this._MODIFIEDUSER;
            }
            set
            {
                this._MODIFIEDUSER = value;
            }
        }

        public DateTime OpSeaeHS24
        {
            get
            {
                return this._MODIFIEDTIME;
            }
            set
            {
                this._MODIFIEDTIME = value;
            }
        }

        
        #endregion


    }
}
