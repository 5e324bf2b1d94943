/*
 * Declares SystemLogEntity, an empty class with no fields, properties or behavior.
 */
namespace CalbeRo.Models
{
    public class SystemLogEntity
    {
        
    }
}
