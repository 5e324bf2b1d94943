/*
 * Holds one inspection-and-quarantine goods record that ties a cargo item, by CargoinfoID and
 * CargoinfoCode, to its inspection code and name, and is marked for Newtonsoft.Json serialization.
 * The constructor sets the base TableName, and GetBillNoFieldName tells the base bill-body type to
 * use CargoinfoID as its bill-number field.
 */
using Newtonsoft.Json;
using HcUtility.Core;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.Import.Models.Cargociq
{
    /// <summary>
    /// 商检信息
    /// </summary>
    [JsonObject]
    public class Import_Cargociq : ModelObjectBillBody
    {
        /// <summary>
        /// Every backing field starts as string.Empty, so a new instance returns empty strings, not
        /// null, until a caller assigns null.
        /// </summary>
        private string _ID = string.Empty;
        /// <summary>
        /// 编号
        /// </summary>   
        [ModelDBAttribute(MDBType=ModelDBOprationType.Identity,IsPrimary=true)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _cargoinfoid = string.Empty;
        /// <summary>
        /// 货物ID
        /// </summary>
        [ModelDBAttribute]
        public string CargoinfoID
        {
            get { return _cargoinfoid; }
            set { _cargoinfoid = value; }
        }

        private string _cargoinfocode = string.Empty;
        /// <summary>
        /// 货名代码
        /// </summary>
        [ModelDBAttribute]
        public string CargoinfoCode
        {
            get { return _cargoinfocode; }
            set { _cargoinfocode = value; }
        }
        
        private string _ciqcode = string.Empty;
        /// <summary>
        /// 检验检疫货物代码
        /// </summary>
        [ModelDBAttribute]
        public string CiqCode
        {
            get { return _ciqcode; }
            set { _ciqcode = value; }
        }

        private string _ciqname = string.Empty;
        /// <summary>
        /// 检验检疫货物名称
        /// </summary>
        [ModelDBAttribute]
        public string CiqName
        {
            get { return _ciqname; }
            set { _ciqname = value; }
        }


        public Import_Cargociq()
        {
            // The table name is set in the constructor, so every instance carries it, including
            // ones Newtonsoft.Json creates through this parameterless constructor when
            // deserializing.
            base.TableName = "Import_Cargociq";
        }

        public override string GetBillNoFieldName()
        {
            // This returns the property name as a literal, so renaming CargoinfoID means changing
            // this string too.
            return "CargoinfoID";
        }
    }
}
