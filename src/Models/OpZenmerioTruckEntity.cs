/*
 * Holds one truck entry: its _BSNO link, _TRUCKER, _TRUCKNO and _TRUCKDATE, each behind a plain
 * property with no checks.
 */
using System;

namespace CalbeRo.Models
{   
    /// <summary> 
    /// Description:OpZenmerioTruckEntity
    /// </summary> 
    public class OpZenmerioTruckEntity
    {
        #region fields
        /// <summary>
        /// String fields start null, and GID is not generated here, so whoever creates the object
        /// must supply it.
        /// </summary>
        private string _GID; 
		private string _BSNO; 
		private string _TRUCKER; 
		private string _TRUCKNO; 
		/// <summary>
		/// _TRUCKDATE is a non-nullable DateTime, so an entry with no date set reads
		/// DateTime.MinValue, and that cannot be told apart from a stored minimum.
		/// </summary>
		private DateTime _TRUCKDATE;  
        #endregion

        #region construct functions

        public OpZenmerioTruckEntity()
        {
        }

        #endregion

        #region Properties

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

        public string BSNO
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

        public string TRUCKER
        {
            get
            {
                return this._TRUCKER;
            }
            set
            {
                this._TRUCKER = value;
            }
        }

        public string TRUCKNO
        {
            get
            {
                return this._TRUCKNO;
            }
            set
            {
                this._TRUCKNO = value;
            }
        }

        public DateTime TRUCKDATE
        {
            get
            {
                return this._TRUCKDATE;
            }
            set
            {
                this._TRUCKDATE = value;
            }
        }

        
        #endregion


    }
}
