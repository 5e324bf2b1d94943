namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Which work flow field WorkFlowDA.IsExistSameValueWorkFlow checks for a repeat.
    /// </summary>
    public enum WorkFlowCheckValueType
    {
        NAME,
        DESCRIPTION
    }
}
