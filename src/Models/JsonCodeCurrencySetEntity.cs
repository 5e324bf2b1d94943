using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One currency row posted by the currency grid as JSON; CodeCurrencySet1 is the GID.
    /// </summary>
    [Serializable]
    public class JsonCodeCurrencySetEntity
    {
        public JsonCodeCurrencySetEntity()
        {
        }

        public string CodeCurrencySet1 { get; set; }
        public string CodeCurrencySet6 { get; set; }
    }
}
