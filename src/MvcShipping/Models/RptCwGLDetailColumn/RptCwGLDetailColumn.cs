/*
 * Holds three data models with no database mapping. RptCwGLDetailColumn is a row with VKNO, VOUNO,
 * VOUDATE, decimal DR, CR and BLC, EXPLAN, DC, CORPID and ORDNO. SubjectAccountModel pairs a DC
 * string with a NAME, and CwAccitemsGl2Model pairs DC with ACCID and ACCNAME. None of their
 * properties carries ModelDBAttribute and no constructor sets TableName, so the classes carry
 * values as JSON through Newtonsoft's [JsonObject] rather than describing table columns.
 */
using HcUtility.Core; 
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcShipping.Models.RptCwGLDetailColumn
{
    /// <summary>
    /// RptCwGLDetailColumn
    /// </summary>
    [JsonObject]
    public class RptCwGLDetailColumn : ModelObjectBillHead
    {
        /// <summary>
        /// GID gets a fresh GUID per instance and GetBillNoFieldName names it as the bill-number
        /// field, so every row built here has a distinct bill number even though GID is not tagged
        /// as a key.
        /// </summary>
        private string _gid = System.Guid.NewGuid().ToString();
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _VKNO = "";
        public string VKNO
        {
            get { return _VKNO; }
            set { _VKNO = value; }
        }

        private string _VOUNO = "";
        public string VOUNO
        {
            get { return _VOUNO; }
            set { _VOUNO = value; }
        }

        private string _VOUDATE = "";
        public string VOUDATE
        {
            get { return _VOUDATE; }
            set { _VOUDATE = value; }
        }

        /// <summary>
        /// DR, CR and BLC are decimals defaulting to 0, unlike the string DR, CR and BLC of the
        /// bank-deploy model. BLC is stored as given and is not computed from DR and CR.
        /// </summary>
        private Decimal _DR = 0;
        public Decimal DR
        {
            get { return _DR; }
            set { _DR = value; }
        }

        private Decimal _CR = 0;
        public Decimal CR
        {
            get { return _CR; }
            set { _CR = value; }
        }

        private Decimal _BLC = 0;
        public Decimal BLC
        {
            get { return _BLC; }
            set { _BLC = value; }
        }

        private string _EXPLAN = "";
        public string EXPLAN
        {
            get { return _EXPLAN; }
            set { _EXPLAN = value; }
        }
        private string _DC = "";
        public string DC
        {
            get { return _DC; }
            set { _DC = value; }
        }
        private string _corpid = "";
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        private string _ORDNO = "";
        public string ORDNO
        {
            get { return _ORDNO; }
            set { _ORDNO = value; }
        }

        /// <summary>
        /// The constructor is empty, so TableName keeps whatever value the base class gives it.
        /// </summary>
        public RptCwGLDetailColumn()
        {
        }

        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
    /// <summary>
    /// 科目
    /// </summary>
    [JsonObject]
    public class SubjectAccountModel : ModelObjectBillHead
    {
        private string _DC = "";
        public string DC
        {
            get { return _DC; }
            set { _DC = value; }
        }

        private string _NAME = "";
        public string NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }

        public SubjectAccountModel()
        {
        }

        /// <summary>
        /// The bill-number field is NAME, so an entry's bill number is its NAME string.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "NAME";
        }
    }
    /// <summary>
    /// 科目代码
    /// </summary>
    [JsonObject]
    public class CwAccitemsGl2Model : ModelObjectBillHead
    {
        private string _DC = "";
        public string DC
        {
            get { return _DC; }
            set { _DC = value; }
        }

        private string _ACCID = "";
        public string ACCID
        {
            get { return _ACCID; }
            set { _ACCID = value; }
        }

        private string _ACCNAME = "";
        public string ACCNAME
        {
            get { return _ACCNAME; }
            set { _ACCNAME = value; }
        }

        public CwAccitemsGl2Model()
        {
        }

        public override string GetBillNoFieldName()
        {
            return "NAME";
        }
    }

}
