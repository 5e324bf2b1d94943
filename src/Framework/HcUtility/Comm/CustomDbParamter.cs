using System.Data;

namespace HcUtility.Comm
{
    /// <summary>
    /// One parameter of a stored-procedure call, handed to PubSysDAL.GetMsSqlPrcDataSet.
    /// </summary>
    public class CustomDbParamter
    {
        public CustomDbParamter()
        {
            Direction = ParameterDirection.Input;
        }

        public string ParameterName { get; set; }

        public DbType DbType { get; set; }

        public ParameterDirection Direction { get; set; }

        public object Value { get; set; }
    }
}
