/*
 * Holds one monthly vehicle accounting head for table TMSRPT_MONTH, derived from
 * ModelObjectBillHead and serializable to JSON. Its key is GID rather than a BillNo, so it
 * overrides GetBillNoFieldName to name that column to the base class. Every value, dates and fuel
 * price included, is kept as a string preset to empty; only TimeMark is decimal.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.TMSRPT
{
    /// <summary>
    /// 车辆月度核算表头
    /// </summary>
    [JsonObject]
    public class TMSRPT_MONTH : ModelObjectBillHead
    {
        private string _GID = string.Empty;
        private string _COMPANYID = string.Empty;
        private string _COMPANYNAME = string.Empty;
        private string _ACCDATE = string.Empty;
        private string _EXPDATEBGN = string.Empty;
        private string _EXPDATEEND = string.Empty;
        private string _FUELPRICE = string.Empty;
        private string _REMARK = string.Empty;
        private string _OP = string.Empty;
        private string _OPDATE = string.Empty;
        private string _AUDITOR = string.Empty;
        private string _AUDITTIME = string.Empty;
        private string _BLSTATUS = string.Empty;
        private string _BLSTATUS_REF = string.Empty;
        private string _ISDELETE = string.Empty;
        private string _DELETEUSER = string.Empty;
        private string _DELETETIME = string.Empty;
        private decimal _timeMark = 0;

        public TMSRPT_MONTH()
        {
            this.TableName = "TMSRPT_MONTH";
        }

        /// <summary>
        /// The base class asks for the bill-number field by name. This class has no BillNo
        /// property, so it answers GID, its only IsPrimary property.
        /// </summary>
        public override string GetBillNoFieldName() { return "GID"; }

        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        /// <summary>
        /// COMPANYNAME has no ModelDB attribute, unlike COMPANYID beside it, and nothing here
        /// derives it from COMPANYID.
        /// </summary>
        public string COMPANYNAME
        {
            get { return _COMPANYNAME; }
            set { _COMPANYNAME = value; }
        }

        [ModelDB]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        /// <summary>
        /// EXPDATEBGN and EXPDATEEND are strings, so nothing here checks their format or that the
        /// start comes before the end.
        /// </summary>
        [ModelDB]
        public string EXPDATEBGN
        {
            get { return _EXPDATEBGN; }
            set { _EXPDATEBGN = value; }
        }

        [ModelDB]
        public string EXPDATEEND
        {
            get { return _EXPDATEEND; }
            set { _EXPDATEEND = value; }
        }

        /// <summary>
        /// FUELPRICE is text, so any calculation with it needs a parse first, and an unset price is
        /// empty, not 0.
        /// </summary>
        [ModelDB]
        public string FUELPRICE
        {
            get { return _FUELPRICE; }
            set { _FUELPRICE = value; }
        }

        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        [ModelDB]
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        [ModelDB]
        public string OPDATE
        {
            get { return _OPDATE; }
            set { _OPDATE = value; }
        }

        [ModelDB]
        public string AUDITOR
        {
            get { return _AUDITOR; }
            set { _AUDITOR = value; }
        }

        [ModelDB]
        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }

        [ModelDB]
        public string BLSTATUS
        {
            get { return _BLSTATUS; }
            set { _BLSTATUS = value; }
        }

        /// <summary>
        /// Display text for BLSTATUS, with no ModelDB attribute and set separately from the status
        /// code.
        /// </summary>
        public string BLSTATUS_REF
        {
            get { return _BLSTATUS_REF; }
            set { _BLSTATUS_REF = value; }
        }

        /// <summary>
        /// ISDELETE, DELETEUSER and DELETETIME are ordinary string columns; nothing in this class
        /// reacts to them.
        /// </summary>
        [ModelDB]
        public string ISDELETE
        {
            get { return _ISDELETE; }
            set { _ISDELETE = value; }
        }

        [ModelDB]
        public string DELETEUSER
        {
            get { return _DELETEUSER; }
            set { _DELETEUSER = value; }
        }

        [ModelDB]
        public string DELETETIME
        {
            get { return _DELETETIME; }
            set { _DELETETIME = value; }
        }

        /// <summary>
        /// TimeMark is the only decimal here and has no ModelDB attribute.
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }
    }
}
