/*
 * Model for a row of code_ctn_edi that pairs a container type with its EDI code, EDI name and
 * description. The constructor names the table. ModelDBAttribute flags on the properties mark them
 * for the ModelObjectBillHead base, and the flags differ by operation type. EDINAMEREF, CREATEUSER
 * and PORTID carry no flag at all.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
/// <summary>
///CodeCtnEdi 的摘要说明
/// Code_Ctn_Edi 放柜类型并携带国内柜型
/// </summary>
namespace CalbeRo.MvcShipping.Models.CodeCtnEdi
{
    [JsonObject]
    public class CodeCtnEdi : ModelObjectBillHead
    {
       public CodeCtnEdi()
        {
            // Because the table name is set in the constructor, every instance targets
            // code_ctn_edi from the moment it is built.
            this.TableName = "code_ctn_edi";
        }

        #region Model
        
        /// <summary>
        /// Each new instance gets its own GUID string, so a freshly built row already has a
        /// distinct key until GID is assigned.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 主键GUID
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Where | ModelDBOprationType.Delete), IsPrimary = true)]
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }

        //柜型
        private string _CTN = string.Empty;
        /// <summary>
        /// 柜型
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public string CTN
        {
             // CTN alone is tagged with the Insert operation type, while EDICODE, EDINAME and
             // REMARK use the bare attribute.
             set { _CTN = value; }
           get { return _CTN; }
        }

        //EDI代码
        private string _EDICODE = string.Empty;
        /// <summary>
        /// EDI代码
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute]
        public string EDICODE
        {
            set { _EDICODE = value; }
            get { return _EDICODE; }
        }

        //EDI名称
        private string _EDINAME = string.Empty;
        /// <summary>
        /// EDI名称
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute]
        public string EDINAME
        {
            set { _EDINAME = value; }
            get { return _EDINAME; }
        }

        //EDI对比名称
        private string _EDINAMEREF = string.Empty;
        /// <summary>
        /// EDI对比名称
        /// </summary>
        /// <returns></returns>
        public string EDINAMEREF
        {
            // EDINAMEREF has no ModelDBAttribute, unlike EDINAME.
            set { _EDINAMEREF = value; }
            get { return _EDINAMEREF; }
        }

        //柜型描述
        private string _REMARK = string.Empty;
        /// <summary>
        /// 柜型描述
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute]
        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }

        //制单人
        private string _CREATEUSER = string.Empty;
        /// <summary>
        /// 制单人
        /// </summary>
        /// <returns></returns>
        public string CREATEUSER
        {
            // CREATEUSER and PORTID start empty and carry no ModelDBAttribute.
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }

        //PORTID
        private string _PORTID = string.Empty;
        /// <summary>
        /// PORTID
        /// </summary>
        /// <returns></returns>
        public string PORTID
        {
            set { _PORTID = value; }
            get { return _PORTID; }
        }
        #endregion Model
    }
}
