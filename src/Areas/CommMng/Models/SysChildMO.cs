/*
 * Describes one area row whose table name is set in the constructor, with every string field
 * starting empty rather than null. It reports BSNO to the ModelObjectBillBody base as its
 * bill-number field. OPLBModel is a separate code-and-name pair with no base class or attributes.
 */
using HcUtility;
using HcUtility.Core;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 片区信息维护
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class SysChildmb:ModelObjectBillBody
    {
        public SysChildmb() : base()
        {
            base.TableName = "tSys_child";
        }

        public override string GetBillNoFieldName()
        {
            // The returned text must match the BSNO property's name exactly; renaming either one
            // without the other breaks the link between them.
            return "BSNO"; ;
        }

        #region 数据库属性 MAP DB

        private string _GID = string.Empty;
        /// <summary>
        /// ID[AUTOGUID:GET WHEN INSERT.UPDATE FORBIDDEN]
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.GetNew, IsPrimary = true)]
        public string GID { get { return _GID; } set { _GID = value; } }

        /// <summary>
        /// Starts empty; nothing in this class generates or checks the six-letter upper-case form
        /// the description calls for.
        /// </summary>
        private string _BSNO = string.Empty;
        /// <summary>
        /// 一条6字母大写唯一编码
        /// </summary>
        [ModelDB()]
        public string BSNO { get { return _BSNO; } set { _BSNO = value; } }
        
        private string _CHILDNAME = string.Empty;
        /// <summary>
        /// 片区名称
        /// </summary>
        [ModelDB()]
        public string CHILDNAME { get { return _CHILDNAME; } set { _CHILDNAME = value; } }

        private string _CHILDNO = string.Empty;
        /// <summary>
        /// 片区属地公司
        /// </summary>
        [ModelDB()]
        public string CHILDNO { get { return _CHILDNO; } set { _CHILDNO = value; } }
                
        private string _REMARK = string.Empty;
        /// <summary>
        /// [可空]备注
        /// </summary>
        [ModelDB()]
        public string REMARK { get { return _REMARK; } set { _REMARK = value; } }
        #endregion
    }

    [Newtonsoft.Json.JsonObjectAttribute]
    public class OPLBModel
    {

        private string _OPLB = "";
        public string OPLB { get { return _OPLB; } set { _OPLB = value; } }

        private string _OPLBNAME = "";
        public string OPLBNAME { get { return _OPLBNAME; } set { _OPLBNAME = value; } }
    }
}
