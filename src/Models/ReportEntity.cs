/*
 * Declares ReportEntity, an empty model class holding no fields or properties.
 */
namespace CalbeRo.Models
{
    public class ReportEntity
    {
        #region Model

        public ReportEntity()
        { }
        #endregion Model

    }

}
