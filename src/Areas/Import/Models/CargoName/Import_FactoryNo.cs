using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CargoName
{
    /// <summary>
    /// 客户的工厂住所
    /// </summary>
    [JsonObject]
    public class Import_FactoryNo : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _CLIENTGID = string.Empty;
        private string _FACTORYNO = string.Empty;
        private string _REMARK = string.Empty;

        public Import_FactoryNo()
        {
            this.TableName = "Import_FactoryNo";
        }

        /// <summary>A new row has no client yet: the save gives it the one it was entered under.</summary>
        public override string GetBillNoFieldName() { return "CLIENTGID"; }

        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// 客户
        /// </summary>
        [ModelDB]
        public string CLIENTGID
        {
            get { return _CLIENTGID; }
            set { _CLIENTGID = value; }
        }

        /// <summary>
        /// 工厂住所
        /// </summary>
        [ModelDB]
        public string FACTORYNO
        {
            get { return _FACTORYNO; }
            set { _FACTORYNO = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
    }
}
