/*
 * Holds one detail row of a port-entry bill, stored in tValreRel_Port_GJ. It has three item
 * groups, DX, XZ and PT, each with a value and two prices, followed by two amounts. All values are
 * text defaulting to empty. The row reports LINKID as its bill number, which binds it to a head
 * reporting GID.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_Port
{
    /// <summary>
    /// 进港单明细（国检）
    /// </summary>
    [JsonObject]
    public class PortGJmb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _LINKID = string.Empty;
        private string _DRVCODE = string.Empty;
        private string _DRVNAME = string.Empty;
        private string _mobile = string.Empty;
        private string _TRUCKNO = string.Empty;
        private string _DX = string.Empty;
        private string _DX_Price_1 = string.Empty;
        private string _DX_Price_2 = string.Empty;
        private string _XZ = string.Empty;
        private string _XZ_Price_1 = string.Empty;
        private string _XZ_Price_2 = string.Empty;
        private string _PT = string.Empty;
        private string _PT_Price_1 = string.Empty;
        private string _PT_Price_2 = string.Empty;
        private string _amount_1 = string.Empty;
        private string _amount_2 = string.Empty;

        public PortGJmb()
        {
            // Set in the constructor, so every instance names tValreRel_Port_GJ from the start.
            this.TableName = "tValreRel_Port_GJ";
        }

        /// <summary>
        /// LINKID, not GID, is the bill-number field, so rows of this kind group under their head
        /// through that link.
        /// </summary>
        public override string GetBillNoFieldName() { return "LINKID"; }

        /// <summary>
        /// GID alone is the primary key with MDBType Primary. The remaining stored fields carry a
        /// plain [ModelDB].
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
        /// DRVNAME and Mobile have no [ModelDB] mark, so whatever that mark drives does not include
        /// them.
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
        /// DX, XZ and PT each pair by name with a _Price_1 and _Price_2 field. No code here
        /// computes Amount_1 or Amount_2 from them, so both amounts must be set from outside. All
        /// of them are strings and need parsing before any sum.
        /// </summary>
        [ModelDB]
        public string DX
        {
            get { return _DX; }
            set { _DX = value; }
        }

        [ModelDB]
        public string DX_Price_1
        {
            get { return _DX_Price_1; }
            set { _DX_Price_1 = value; }
        }

        [ModelDB]
        public string DX_Price_2
        {
            get { return _DX_Price_2; }
            set { _DX_Price_2 = value; }
        }

        [ModelDB]
        public string XZ
        {
            get { return _XZ; }
            set { _XZ = value; }
        }

        [ModelDB]
        public string XZ_Price_1
        {
            get { return _XZ_Price_1; }
            set { _XZ_Price_1 = value; }
        }

        [ModelDB]
        public string XZ_Price_2
        {
            get { return _XZ_Price_2; }
            set { _XZ_Price_2 = value; }
        }

        [ModelDB]
        public string PT
        {
            get { return _PT; }
            set { _PT = value; }
        }

        [ModelDB]
        public string PT_Price_1
        {
            get { return _PT_Price_1; }
            set { _PT_Price_1 = value; }
        }

        [ModelDB]
        public string PT_Price_2
        {
            get { return _PT_Price_2; }
            set { _PT_Price_2 = value; }
        }

        /// <summary>
        /// Amount_1 and Amount_2 are independent strings; changing a price here does not update
        /// them.
        /// </summary>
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
    }
}
