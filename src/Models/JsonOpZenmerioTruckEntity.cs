/*
 * Carries one truck record under numbered property names, each backed by a descriptively named
 * private field, so a serializer working from public properties sees only the OpZenmerioTruck
 * names.
 */
using System;

namespace CalbeRo.Models
{
    public class JsonOpZenmerioTruckEntity
    {
        private string _GID;
        private string _BSNO;
        private string _TRUCKER;
        private string _TRUCKNO;
        private DateTime _TRUCKDATE;

        /// <summary>
        /// The numbers do not follow field order: 1 is _GID, 2 _TRUCKER, 3 _TRUCKNO, 4 _TRUCKDATE
        /// and 5 _BSNO, so mapping by position goes wrong at 5.
        /// </summary>
        public string OpZenmerioTruck1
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
        public string OpZenmerioTruck5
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
        public string OpZenmerioTruck2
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
        public string OpZenmerioTruck3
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
        /// <summary>
        /// This is a non-nullable DateTime, so an absent value reads as DateTime.MinValue.
        /// </summary>
        public DateTime OpZenmerioTruck4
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
    }
}
