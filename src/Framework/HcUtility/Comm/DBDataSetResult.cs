using System.Data;

namespace HcUtility.Comm
{
    /// <summary>
    /// A DBResult that carries the rows a query returned.
    /// </summary>
    public class DBDataSetResult : DBResult
    {
        public DataSet DataSet { get; set; }
    }
}
