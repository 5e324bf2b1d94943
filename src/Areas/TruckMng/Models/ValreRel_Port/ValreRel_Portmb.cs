/*
 * Holds the head record of a port-entry bill, stored in tValreRel_Port. It has truck, driver,
 * dates, two amounts, a remark and a body type. Its bill number is GID, while the detail classes
 * report LINKID, so their rows point back to this GID. Most values are text defaulting to empty;
 * TimeMark and Locked are decimals defaulting to 0.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_Port
{
    /// <summary>
    /// 费用进港单
    /// </summary>
    [JsonObject]
    public class ValreRel_Portmb : ModelObjectBillHead
    {
        private string _GID = string.Empty;
        private string _TRUCKNO = string.Empty;
        private string _DRVCODE = string.Empty;
        private string _EXPDATE = string.Empty;
        private string _ACCDATE = string.Empty;
        private string _amount_1 = string.Empty;
        private string _amount_2 = string.Empty;
        private string _REMARK = string.Empty;
        private string _BODYTYPE = string.Empty;
        private string _BODYTYPE_REF = string.Empty;
        private string _DRVNAME = string.Empty;
        private string _DRVMOBILE = string.Empty;
        /// <summary>
        /// TimeMark and Locked are numeric, unlike every other field. Locked carries [ModelDB],
        /// TimeMark does not.
        /// </summary>
        private decimal _timeMark = 0;
        private decimal _locked = 0;

        public ValreRel_Portmb()
        {
            // Set in the constructor, so every head instance names tValreRel_Port.
            this.TableName = "tValreRel_Port";
        }

        /// <summary>
        /// GID is the bill-number field here, so the head's own key doubles as the number its
        /// detail rows carry in LINKID.
        /// </summary>
        public override string GetBillNoFieldName() { return "GID"; }

        /// <summary>
        /// The key is marked MDBType AllAble, where the detail classes use Primary, so the two
        /// kinds are flagged differently.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string TRUCKNO
        {
            get { return _TRUCKNO; }
            set { _TRUCKNO = value; }
        }

        [ModelDB]
        public string DRVCODE
        {
            get { return _DRVCODE; }
            set { _DRVCODE = value; }
        }

        /// <summary>
        /// EXPDATE and ACCDATE are strings, not DateTime, so date comparison or parsing falls to
        /// the caller.
        /// </summary>
        [ModelDB]
        public string EXPDATE
        {
            get { return _EXPDATE; }
            set { _EXPDATE = value; }
        }

        [ModelDB]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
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

        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        [ModelDB]
        public string BODYTYPE
        {
            get { return _BODYTYPE; }
            set { _BODYTYPE = value; }
        }

        /// <summary>
        /// BODYTYPE_REF, DRVNAME and DRVMOBILE carry no [ModelDB] mark, while BODYTYPE does.
        /// </summary>
        public string BODYTYPE_REF
        {
            get { return _BODYTYPE_REF; }
            set { _BODYTYPE_REF = value; }
        }

        public string DRVNAME
        {
            get { return _DRVNAME; }
            set { _DRVNAME = value; }
        }

        public string DRVMOBILE
        {
            get { return _DRVMOBILE; }
            set { _DRVMOBILE = value; }
        }

        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }

        [ModelDB]
        public decimal Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
    }
}
