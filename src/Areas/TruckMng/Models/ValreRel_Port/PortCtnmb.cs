/*
 * Holds one container detail row of a port-entry bill, stored in tValreRel_Port_Ctn. It covers the
 * driver and truck, counts per container size, move and TEU figures, two prices, fuel, factor,
 * plus and two amounts. Every value, numbers included, is text that defaults to empty, so readers
 * must parse it and decide what empty means. The row reports LINKID as its bill number, which ties
 * it to a head that reports GID.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_Port
{
    /// <summary>
    /// 进港单明细（箱）
    /// </summary>
    [JsonObject]
    public class PortCtnmb : ModelObjectBillBody
    {
        /// <summary>
        /// Fields start as string.Empty rather than null, so a fresh row serializes with empty
        /// strings and getters return null only after a caller assigns null.
        /// </summary>
        private string _GID = string.Empty;
        private string _LINKID = string.Empty;
        private string _DRVCODE = string.Empty;
        private string _DRVNAME = string.Empty;
        private string _mobile = string.Empty;
        private string _TRUCKNO = string.Empty;
        private string _ctn20 = string.Empty;
        private string _ctn40 = string.Empty;
        private string _ctn45 = string.Empty;
        private string _mov = string.Empty;
        private string _TEU = string.Empty;
        private string _price_1 = string.Empty;
        private string _price_2 = string.Empty;
        private string _avrOil = string.Empty;
        private string _factor = string.Empty;
        private string _plus = string.Empty;
        private string _amount_1 = string.Empty;
        private string _amount_2 = string.Empty;
        private string _WORKNOTruckNo = string.Empty;

        public PortCtnmb()
        {
            // Every constructor sets the table name, so a new instance names tValreRel_Port_Ctn
            // before any property is touched.
            this.TableName = "tValreRel_Port_Ctn";
        }

        /// <summary>
        /// Answers LINKID, not GID, so a detail row's bill number is read from its link field,
        /// while the head class answers GID for the same purpose.
        /// </summary>
        public override string GetBillNoFieldName() { return "LINKID"; }

        /// <summary>
        /// Only GID carries MDBType Primary with IsPrimary, marking it as the row key. The other
        /// stored fields use a bare [ModelDB].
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
        /// DRVNAME and Mobile lack the [ModelDB] mark that the stored fields carry, so whatever
        /// that mark drives leaves them out.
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
        /// Ctn20, Ctn40, Ctn45 and the later price and amount fields are strings, so arithmetic
        /// needs a parse first. decimal.Parse throws on an empty value, for example, so check
        /// before converting.
        /// </summary>
        [ModelDB]
        public string Ctn20
        {
            get { return _ctn20; }
            set { _ctn20 = value; }
        }

        [ModelDB]
        public string Ctn40
        {
            get { return _ctn40; }
            set { _ctn40 = value; }
        }

        [ModelDB]
        public string Ctn45
        {
            get { return _ctn45; }
            set { _ctn45 = value; }
        }

        [ModelDB]
        public string Mov
        {
            get { return _mov; }
            set { _mov = value; }
        }

        [ModelDB]
        public string TEU
        {
            get { return _TEU; }
            set { _TEU = value; }
        }

        [ModelDB]
        public string Price_1
        {
            get { return _price_1; }
            set { _price_1 = value; }
        }

        [ModelDB]
        public string Price_2
        {
            get { return _price_2; }
            set { _price_2 = value; }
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
        /// WORKNOTruckNo is unmarked as well, and no sibling detail class has this field.
        /// </summary>
        public string WORKNOTruckNo
        {
            get { return _WORKNOTruckNo; }
            set { _WORKNOTruckNo = value; }
        }
    }
}
