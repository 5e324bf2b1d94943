namespace CalbeRo.EntityDA
{
    /// <summary>
    /// State of a fee, as FeeDA.GetCurrentStatus reads it from the fee's FEESTATUS number.
    /// </summary>
    public enum FeeStatusType
    {
        AUDITPASS,
        ENTERING,
        POSTAUDIT,
        MODIFYAPPLY,
        DELETEAPPLY,
        CANCELAPPLY,
        REJECTAUDIT,
        REJECTAPPLY,
        SETTLEAPART,
        SETTLEFULL
    }
}
