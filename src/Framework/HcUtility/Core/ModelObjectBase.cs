using System;
using System.Reflection;
using HcUtility.Comm;

namespace HcUtility.Core
{
    /// <summary>
    /// The base of every model that ModelObjectDB saves: the table it belongs to, what the save
    /// does with it (DbOperationType) and the status the screen gave it (ModelUIStatus: "I" added,
    /// "E" edited, "D" deleted, "0" only viewed).
    /// </summary>
    public class ModelObjectBase
    {
        public ModelObjectBase()
        {
            TableName = string.Empty;
            ModelUIStatus = string.Empty;
        }

        public string TableName { get; set; }

        public DbOperationType DbOperationType { get; set; }

        public string ModelUIStatus { get; set; }

        /// <summary>The property that holds the bill number: BillNo, unless the model names another.</summary>
        public virtual string GetBillNoFieldName()
        {
            return "BillNo";
        }

        /// <summary>The property that holds the time stamp of the last change; empty when none.</summary>
        public virtual string GetTimeMarkFieldName()
        {
            return string.Empty;
        }

        /// <summary>The value of the bill number property, null when there is no such property.</summary>
        public object GetBillNoValue()
        {
            return GetPropertyValue(GetBillNoFieldName());
        }

        internal object GetPropertyValue(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            PropertyInfo property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return property == null ? null : property.GetValue(this, null);
        }

        internal void SetPropertyValue(string name, object value)
        {
            if (string.IsNullOrEmpty(name))
                return;
            PropertyInfo property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite)
                return;
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (value != null && !type.IsInstanceOfType(value))
                value = Convert.ChangeType(value, type);
            property.SetValue(this, value, null);
        }
    }
}
