/*
 * Carries the six text parameters of a container-count Excel import. Unlike the bill classes
 * beside it, it has no table or bill-number mapping and no [ModelDB] marks. It only holds values,
 * which Json.NET serializes through the public properties.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_Port
{
    /// <summary>
    /// 进港单箱量Excel导入的计价参数
    /// </summary>
    [JsonObject]
    public class ExcelCtnmb
    {
        private string _LINKID = string.Empty;
        private string _priceAdd = string.Empty;
        private string _priceCut = string.Empty;
        private string _priceMul = string.Empty;
        /// <summary>
        /// The public names start with an underscore because a C# identifier cannot begin with a
        /// digit, so these backing fields get a double underscore.
        /// </summary>
        private string __20GPMul = string.Empty;
        private string __40GPMul = string.Empty;

        public string LINKID
        {
            get { return _LINKID; }
            set { _LINKID = value; }
        }

        public string priceAdd
        {
            get { return _priceAdd; }
            set { _priceAdd = value; }
        }

        public string priceCut
        {
            get { return _priceCut; }
            set { _priceCut = value; }
        }

        public string priceMul
        {
            get { return _priceMul; }
            set { _priceMul = value; }
        }

        public string _20GPMul
        {
            get { return __20GPMul; }
            set { __20GPMul = value; }
        }

        public string _40GPMul
        {
            get { return __40GPMul; }
            set { __40GPMul = value; }
        }
    }
}
