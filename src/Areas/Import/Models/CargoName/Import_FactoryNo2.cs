/*
 * Maps a factory-address row of Import_FactoryNo as a bill head, with a country. Import_CargoName2
 * bodies point at a factory address through FACTORYNOGID. The head names its own GID as its
 * bill-no field. COUNTRY has no [ModelDB] mark and sits beside the stored COUNTRYID.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CargoName
{
    /// <summary>
    /// 工厂住所（按国家，带货物中文名明细）
    /// </summary>
    [JsonObject]
    public class Import_FactoryNo2 : ModelObjectBillHead
    {
        private string _GID = string.Empty;
        private string _FACTORYNO = string.Empty;
        private string _REMARK = string.Empty;
        private string _COUNTRYID = string.Empty;
        private string _COUNTRY = string.Empty;

        public Import_FactoryNo2()
        {
            this.TableName = "Import_FactoryNo";
        }

        /// <summary>
        /// Because the primary key itself is the bill-no field, a head has no separate bill number.
        /// </summary>
        public override string GetBillNoFieldName() { return "GID"; }

        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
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

        /// <summary>
        /// 国家
        /// </summary>
        [ModelDB]
        public string COUNTRYID
        {
            get { return _COUNTRYID; }
            set { _COUNTRYID = value; }
        }

        /// <summary>
        /// Not a mapped column; only COUNTRYID is stored, so COUNTRY stays empty unless a caller
        /// fills it.
        /// </summary>
        public string COUNTRY
        {
            get { return _COUNTRY; }
            set { _COUNTRY = value; }
        }
    }
}
