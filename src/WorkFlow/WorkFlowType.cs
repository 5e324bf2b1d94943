namespace CalbeRo.WorkFlow
{
    /// <summary>
    /// Kind of audit work flow; WorkFlowHelper.FindWorkFlow maps each to the work flow's type number.
    /// </summary>
    public enum WorkFlowType
    {
        FEEAUDIT,
        PAYSETTLEAUDIT,
        FEEMODIFYAUDIT,
        ZenmerioFEEAUDIT,
        ZenmerioPAYSETTLEAUDIT,
        ZenmerioFEEMODIFYAUDIT,
        WmsOutFEEAUDIT,
        WmsOutPAYSETTLEAUDIT,
        WmsOutFEEMODIFYAUDIT,
        PritevikPAYSETTLEAUDIT,
        tValreRelPAYSETTLEAUDIT,
        FeeOpBrinolorRecvPayAudit,
        FeeOpBrinolorSettleAudit,
        SEANFEEMODIFYAUDIT,
        FeeSeaAllPaySettleAudit,
        APPLYFEEAUDIT,
        APPLYPAYSETTLEAUDIT,
        APPLYFEEMODIFYAUDIT,
        BULKFEEAUDIT,
        BULKPAYSETTLEAUDIT,
        BULKFEEMODIFYAUDIT,
        FeeOpOtherRecvPayAudit
    }
}
