/*
 * Holds one roll-on/roll-off detail row of a port-entry bill, stored in tValreRel_Port_RO. It has
 * Trans, Dock and Mov quantities, each with a matching _Price field, plus fuel, factor, plus and
 * two amounts. Every value is text defaulting to empty. LINKID serves as the bill number, linking
 * the row to a head that reports GID.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_Port
{
    /// <summary>
    /// 进港单明细（滚装业务）
    /// </summary>
    [JsonObject]
    public class PortROmb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _LINKID = string.Empty;
        private string _DRVCODE = string.Empty;
        private string _DRVNAME = string.Empty;
        private string _mobile = string.Empty;
        private string _TRUCKNO = string.Empty;
        private string _trans = string.Empty;
        private string _dock = string.Empty;
        private string _mov = string.Empty;
        private string _avrOil = string.Empty;
        private string _factor = string.Empty;
        private string _plus = string.Empty;
        private string _amount_1 = string.Empty;
        private string _amount_2 = string.Empty;
        private string _trans_Price = string.Empty;
        private string _dock_Price = string.Empty;
        private string _mov_Price = string.Empty;

        public PortROmb()
        {
            // The constructor sets tValreRel_Port_RO as the table for every instance.
            this.TableName = "tValreRel_Port_RO";
        }

        /// <summary>
        /// Returns LINKID, so the bill number of this row comes from its link to the head, not from
        /// GID.
        /// </summary>
        public override string GetBillNoFieldName() { return "LINKID"; }

        /// <summary>
        /// Only GID is marked Primary with IsPrimary; the other stored fields carry a bare
        /// [ModelDB].
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string LINKID
        {
            get { return _LINKID; }
            set { _LINKID = value; }
        }

        [ModelDB]
        public string DRVCODE
        {
            get { return _DRVCODE; }
            set { _DRVCODE = value; }
        }

        /// <summary>
        /// DRVNAME and Mobile are unmarked, so whatever [ModelDB] drives does not cover them.
        /// </summary>
        public string DRVNAME
        {
            get { return _DRVNAME; }
            set { _DRVNAME = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        [ModelDB]
        public string TRUCKNO
        {
            get { return _TRUCKNO; }
            set { _TRUCKNO = value; }
        }

        /// <summary>
        /// Trans, Dock and Mov pair by name with Trans_Price, Dock_Price and Mov_Price further
        /// down. Nothing here multiplies them, so Amount_1 and Amount_2 stay whatever the caller
        /// sets.
        /// </summary>
        [ModelDB]
        public string Trans
        {
            get { return _trans; }
            set { _trans = value; }
        }

        [ModelDB]
        public string Dock
        {
            get { return _dock; }
            set { _dock = value; }
        }

        [ModelDB]
        public string Mov
        {
            get { return _mov; }
            set { _mov = value; }
        }

        [ModelDB]
        public string AvrOil
        {
            get { return _avrOil; }
            set { _avrOil = value; }
        }

        [ModelDB]
        public string Factor
        {
            get { return _factor; }
            set { _factor = value; }
        }

        [ModelDB]
        public string Plus
        {
            get { return _plus; }
            set { _plus = value; }
        }

        [ModelDB]
        public string Amount_1
        {
            get { return _amount_1; }
            set { _amount_1 = value; }
        }

        [ModelDB]
        public string Amount_2
        {
            get { return _amount_2; }
            set { _amount_2 = value; }
        }

        /// <summary>
        /// These price fields are declared after the amounts, but each is still a stored [ModelDB]
        /// string and needs parsing before use.
        /// </summary>
        [ModelDB]
        public string Trans_Price
        {
            get { return _trans_Price; }
            set { _trans_Price = value; }
        }

        [ModelDB]
        public string Dock_Price
        {
            get { return _dock_Price; }
            set { _dock_Price = value; }
        }

        [ModelDB]
        public string Mov_Price
        {
            get { return _mov_Price; }
            set { _mov_Price = value; }
        }
    }
}
