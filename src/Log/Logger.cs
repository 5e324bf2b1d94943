/*
 * Provides a shared logger that stores log entities through LogDA and supplies format templates
 * for update, insert, delete and cancel log text. GetLogContentTemplate also writes the requested
 * type into the same field that the LogType property exposes, so LogType reports the type of the
 * last template asked for. Instance is one shared object, so callers that use it share that field.
 */
namespace CalbeRo.Log
{
    public class Logger
    {
        /// <summary>
        /// Single shared instance; the public constructor still allows separate loggers, each with
        /// its own _log_type.
        /// </summary>
        public static readonly Logger Instance = new Logger();

        public enum LogTypes
        {
            UPDATE, INSERT, DELETE, CANCEL
        }

        public enum LogMessageTypes
        {
            Info, Warning, Excepiton, Error, Fatal
        }
        /// <summary>
        /// Backing field for LogType, also overwritten by every GetLogContentTemplate call.
        /// </summary>
        private LogTypes _log_type;

        public Logger()
        {
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="tempLogEntity"></param>
        public void WriteLog(CalbeRo.Models.LogEntity tempLogEntity)
        {
            // Hands the entity straight to LogDA.InsertLog; the returned state is not passed back
            // to the caller.
            EntityDA.LogDA logDA = new EntityDA.LogDA();
            CalbeRo.Models.LogEntity logEntity = tempLogEntity;
            int returnState = logDA.InsertLog(tempLogEntity);
        }

        /// <summary>
        /// 获取日志内容模板
        /// </summary>
        /// <param name="logType"></param>
        /// <returns></returns>
        public string GetLogContentTemplate(LogTypes logType)
        {
            // Records the type on the instance, so a later LogType read reflects this call.
            _log_type = logType;
            string tempTemplate = "";
            switch (_log_type)
            {
                case LogTypes.UPDATE:
                    // Placeholders are filled by string.Format: {0} the field or table, {1} the
                    // old value or record, {2} the new value (UPDATE only).
                    tempTemplate = " 将 {0} 值 {1} 更改为 {2} ";
                    break;
                case LogTypes.INSERT:
                    tempTemplate = " 增加 {0} 值 {1} ";
                    break;
                case LogTypes.DELETE:
                    tempTemplate = " 将 {0} 记录 {1} 删除 ";
                    break;
                case LogTypes.CANCEL:
                    tempTemplate = " 将 {0} 记录 {1} 撤销 ";
                    break;
                default:
                    // Any value outside the four enum members yields a single space rather than
                    // null, so formatting the result never fails.
                    tempTemplate = " ";
                    break;
            }
            return tempTemplate;
        }

        public LogTypes LogType
        {
            set { _log_type = value; }
            get { return _log_type; }
        }
    }
}
