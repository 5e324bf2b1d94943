/*
 * Groups JsonOpZenmerioTruckEntity records into one list property so a batch passes as a single
 * object; the list is null until assigned.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
    public class JsonOpZenmerioTruckGroupEntity
    {
        private List<JsonOpZenmerioTruckEntity> _json_OpZenmerioTruck_entities;

        public List<JsonOpZenmerioTruckEntity> JsonOpZenmerioTruckEntities
        {
            get
            {
                return this._json_OpZenmerioTruck_entities;
            }
            set
            {
                this._json_OpZenmerioTruck_entities = value;
            }
        }
    }
}
