using System.Data;

namespace HcUtility.Comm
{
    /// <summary>
    /// A parameter for a stored procedure or statement, independent of the provider: its name
    /// (with '@'), type, direction and value; an output parameter gets its value back here.
    /// </summary>
    public class CustomDbParamter
    {
        public CustomDbParamter()
        {
            Direction = ParameterDirection.Input;
            DbType = DbType.String;
        }

        public string ParameterName { get; set; }

        public DbType DbType { get; set; }

        public ParameterDirection Direction { get; set; }

        public object Value { get; set; }

        public int Size { get; set; }
    }
}
