namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Report that ReportDA.GetDataTableSourceByCondtion builds.
    /// </summary>
    public enum ReportType
    {
        OPSEAETOTAL,
        MULTIPLEBUSINESSTOTAL
    }
}
