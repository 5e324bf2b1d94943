/*
 * Holds one field's comparison record as string properties, each backed by a private field that
 * starts as an empty string, so reads return an empty string rather than null until a caller
 * assigns null.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    /// <summary>
    /// Json.NET's default opt-in-nothing mode serializes each public property below.
    /// </summary>
    [JsonObject]
    public class Syncmb : ModelObjectBillBody
    {
        private string _FieldName = string.Empty;
        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; }
        }
        private string _Field = string.Empty;
        public string Field
        {
            get { return _Field; }
            set { _Field = value; }
        }
        private string _NewValueRef = string.Empty;
        public string NewValueRef
        {
            get { return _NewValueRef; }
            set { _NewValueRef = value; }
        }
        private string _NewValue = string.Empty;
        public string NewValue
        {
            get { return _NewValue; }
            set { _NewValue = value; }
        }
        private string _OldValue = string.Empty;
        public string OldValue
        {
            get { return _OldValue; }
            set { _OldValue = value; }
        }
        /// <summary>
        /// Kept as a string, not a bool, so an unset flag reads and serializes as an empty string.
        /// </summary>
        private string _isSame = string.Empty;
        public string isSame
        {
            get { return _isSame; }
            set { _isSame = value; }
        }

    }
}
