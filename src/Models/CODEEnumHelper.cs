namespace CalbeRo.Models
{
    /// <summary>
    /// 编码规则的枚举值
    /// </summary>
    public class CODEEnumHelper
    {
        /// <summary>
        /// 编码规则中年份的位数（code_rule.RULEYEAR）
        /// </summary>
        public enum RuleYear
        {
            Year_Two = 2,
            Year_Four = 4
        }
    }
}
