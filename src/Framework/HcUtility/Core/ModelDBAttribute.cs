using System;

namespace HcUtility.Core
{
    /// <summary>
    /// Marks a model property as a column of the model's table. MDBType says in which statements
    /// the column takes part (every one when it is not given); IsPrimary makes it part of the key
    /// that finds the row for an update or a delete.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class ModelDBAttribute : Attribute
    {
        public ModelDBAttribute()
        {
            MDBType = ModelDBOprationType.All;
        }

        public ModelDBOprationType MDBType { get; set; }

        public bool IsPrimary { get; set; }
    }
}
