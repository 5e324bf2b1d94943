/*
 * Models one row of op_letter_change, which records a single changed item as a name with its old
 * and new values, next to the bill, port, voyage and container fields it concerns. The constructor
 * fixes the table name, and GetBillNoFieldName supplies the bill number field to the
 * ModelObjectBillHead base. Every property is a plain string holder, mapped through
 * ModelDBAttribute and defaulting to empty.
 */
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;


namespace CalbeRo.MvcShipping.Models.MsOpLetter
{
    [JsonObject]
    public class MsOpLetterChange : ModelObjectBillHead
    {
        public MsOpLetterChange()
        {
            this.TableName = "op_letter_change";
        }

        /// <summary>
        /// Returns "BsNo" as a literal string. It is matched by text, not checked against this
        /// class's properties, so any rename has to be kept in step by hand.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }

        /// <summary>
        /// Unlike the air bill's key, LE_ID starts empty rather than with a generated GUID. A new
        /// instance therefore carries no key until a caller, or whatever handles PrimaryAuto,
        /// supplies one.
        /// </summary>
        private string _LE_ID = "";
        /// <summary> 属性:LE_ID
        /// </summary>
        [ModelDBAttribute( MDBType = ModelDBOprationType.PrimaryAuto |  ModelDBOprationType.PrimaryWhere, IsPrimary = true )]
        public string LE_ID
        {
            get { return _LE_ID; }
            set { _LE_ID = value; }
        }
        private string _MBLNO = "";
        /// <summary> 属性:MBLNO(MASTER B/L NO)
        /// </summary>
       [ModelDBAttribute]
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        private string _PORTDISCHARGE = "";
        /// <summary> 属性:PORTDISCHARGE(卸货港)
        /// </summary>
       [ModelDBAttribute]
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }
        private string _VESSELVOYNO = "";
        /// <summary> 属性:VESSELVOYNO(航次)
        /// </summary>
       [ModelDBAttribute]
        public string VESSELVOYNO
        {
            get { return _VESSELVOYNO; }
            set { _VESSELVOYNO = value; }
        }
        private string _ETD = "";
        /// <summary> 属性:ETD
        /// </summary>
       [ModelDBAttribute]
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }
        private string _PKC = "";
        /// <summary> 属性:PKC
        /// </summary>
       [ModelDBAttribute]
        public string PKC
        {
            get { return _PKC; }
            set { _PKC = value; }
        }
        private string _CNTR = "";
        /// <summary> 属性:CNTR
        /// </summary>
       [ModelDBAttribute]
        public string CNTR
        {
            get { return _CNTR; }
            set { _CNTR = value; }
        }
        private string _ProName = "";
        /// <summary> 属性:ProName(变更项目名称)
        /// </summary>
       [ModelDBAttribute]
        public string ProName
        {
            get { return _ProName; }
            set { _ProName = value; }
        }
        /// <summary>
        /// ProOld and ProNew are free text, and nothing here compares them, so a row can hold
        /// identical old and new values.
        /// </summary>
        private string _ProOld = "";
        /// <summary> 属性:ProOld(变更项目原始值)
        /// </summary>
       [ModelDBAttribute]
        public string ProOld
        {
            get { return _ProOld; }
            set { _ProOld = value; }
        }
        private string _ProNew = "";
        /// <summary> 属性:ProNew(变更项目最新值)
        /// </summary>
       [ModelDBAttribute]
        public string ProNew
        {
            get { return _ProNew; }
            set { _ProNew = value; }
        }
        private string _REMARK = "";
        /// <summary> 属性:REMARK(备注)
        /// </summary>
       [ModelDBAttribute]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
    }
}
