/*
 * Holds two independent boolean flags, both false by default, as a plain serializable object with
 * no base class.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    [Serializable]
    public class CanChangemb
    {
        /// <summary>
        /// A new object reports false for both flags until they are set.
        /// </summary>
        private bool _changeusing = false;
        private bool _changeStep = false;

        /// <summary>
        /// 修改数据状态
        /// </summary>
        public bool ChangeUsing
        {
            get
            {
                return _changeusing;
            }                          
            set
            {                          
                _changeusing = value;
            }
        }

        /// <summary>
        /// 修改步骤
        /// </summary>
        public bool ChangeStep
        {
            get
            {
                return _changeStep;
            }                          
            set
            {                          
                _changeStep = value;
            }
        }
    }

}
