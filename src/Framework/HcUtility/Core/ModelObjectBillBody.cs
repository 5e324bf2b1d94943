namespace HcUtility.Core
{
    /// <summary>
    /// A body row of a bill; it carries the bill number of its head in the property that
    /// GetBillNoFieldName names.
    /// </summary>
    public class ModelObjectBillBody : ModelObjectBase
    {
    }
}
