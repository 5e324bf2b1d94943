 /*
  * Defines a service-code header record and its detail rows as data models that derive from the
  * HcUtility bill head and bill body base types. The header maps to the code_op_service table and
  * uses OS_ID as its primary key. Each detail row is keyed by OS_ID together with SerialNo. Both
  * classes return OS_ID from GetBillNoFieldName. Every field starts with a non-null default, so
  * unset values serialize as empty strings or zero rather than null.
  */
 using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsCodeOpService
{
    [JsonObject]
    public class MsCodeOpService : ModelObjectBillHead
    {
        #region 实体数据项
        /// <summary>
        /// OS_ID starts as "*" rather than empty, and it is the header's only primary-key column
        /// for all ModelDB operation types.
        /// </summary>
        private string _OS_ID = "*";
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public System.String OS_ID
        {
            set { _OS_ID = value; }		//自定义字段;
            get { return _OS_ID; }
        }
        private string _OPField = "";
        [ModelDB]
        public System.String OPField
        {
            set { _OPField = value; }		//自定义字段;
            get { return _OPField; }
        }
        string _CORPID = string.Empty;
        [ModelDB]
        public System.String CORPID
        {
            set
            {
                _CORPID = value;
            }
            get { return _CORPID; }
        }
        private string _SERVICENAME = "";
        [ModelDB]
        public System.String SERVICENAME
        {
            set { _SERVICENAME = value; }		//自定义字段;
            get { return _SERVICENAME; }
        }
        private string _OPTYPE = "";
        [ModelDB]
        public System.String OPTYPE
        {
            set { _OPTYPE = value; }		//自定义字段;
            get { return _OPTYPE; }
        }
        /// <summary>
        /// OPTYPESTR is the one header property without a ModelDB attribute, so it is not part of
        /// the column set that the ModelDB-marked properties describe.
        /// </summary>
        private string _OPTYPESTR = "";
        public System.String OPTYPESTR
        {
            set { _OPTYPESTR = value; }		//自定义字段;
            get { return _OPTYPESTR; }
        }
        private string _REMARK = "";
        [ModelDB]
        public System.String REMARK
        {
            set { _REMARK = value; }		//自定义字段;
            get { return _REMARK; }
        }
        private int _SORT = 0;
        [ModelDB]
        public System.Int32 SORT
        {
            set { _SORT = value; }		//自定义字段;
            get { return _SORT; }
        }
        #endregion
        #region 实体类

        /// <summary>
        /// The table name is fixed here, so every new header instance is bound to code_op_service
        /// without further setup.
        /// </summary>
        public MsCodeOpService()
        {
            this.TableName = "code_op_service";
        }
        /// <summary>
        /// This returns the column name as text, so it has to stay in step with the OS_ID property
        /// name if that property is ever renamed.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "OS_ID";
        }
        #endregion
    }
    [JsonObject]
    public class MsCodeOpServiceDetail : ModelObjectBillBody
    {
        #region 实体数据项
        private string _OS_ID = "*";
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public System.String OS_ID
        {
            set { _OS_ID = value; }		//自定义字段;
            get { return _OS_ID; }
        }
        /// <summary>
        /// SerialNo is the second primary-key column. With OS_ID it identifies a row, so two rows
        /// may share an OS_ID as long as their SerialNo values differ.
        /// </summary>
        private decimal _serialNo = 0;
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public System.Decimal SerialNo
        {
            set { _serialNo = value; }		//自定义字段;
            get { return _serialNo; }
        }
        private string _NAME = "";
        [ModelDB]
        public System.String NAME
        {
            set { _NAME = value; }		//自定义字段;
            get { return _NAME; }
        }
        private decimal _workload = 0;
        [ModelDB]
        public System.Decimal WORKLOAD
        {
            set { _workload = value; }		//自定义字段;
            get { return _workload; }
        }
        string _REMARK = "";
        [ModelDB]
        public System.String REMARK
        {
            set { _REMARK = value; }		//自定义字段;
            get { return _REMARK; }
        }

        string  _FEENAME = "";

        [ModelDB]
        public string FEENAME
        {
            set { _FEENAME = value;}
            get { return _FEENAME; }
        }
        #endregion
        /// <summary>
        /// The detail row reports the same bill-number field as the header, OS_ID.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "OS_ID";
        }
    }
}
