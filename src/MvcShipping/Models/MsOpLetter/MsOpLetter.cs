/*
 * Describes one letter record tied to a booking, as a property bag derived from
 * ModelObjectBillHead: the constructor points the base at the op_letter table and
 * GetBillNoFieldName names the bill-number field, while every property carries [ModelDB] with
 * LE_ID as the primary one.
 */
using System.Linq;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpLetter
{
    /*
     BsNo	订舱委托书号
HEAD_TO	
HEAD_ATTN	
HEAD_ATTNTEL	
HEAD_ATTNFAX	
HEAD_FMTEL	
HEAD_FMFAX	
HEAD_FMEMAIL	
    */
    [JsonObject]
    public class MsOpLetter : ModelObjectBillHead
    {
        /// <summary>
        /// LE_ID starts empty and nothing in this class generates it, so a caller must assign the
        /// primary key.
        /// </summary>
        private string _LE_ID = "";
        /// <summary>
        /// BSNO starts as "*" rather than empty, so a letter not yet linked to a booking reads "*"
        /// until BSNO is set.
        /// </summary>
        private string _BSNO = "*";
        private string _HEAD_TO = "";
        private string _HEAD_ATTN = "";
        private string _HEAD_ATTNTEL = "";
        private string _HEAD_ATTNFAX = "";
        private string _HEAD_FMTEL = "";
        private string _HEAD_FMFAX = "";
        private string _HEAD_FMEMAIL = "";
        private string _LETTERNAME = "";
        private string _INPUTBY = "";
        /// <summary>
        /// INPUTTIME and UpdateTime are strings, so these properties enforce no date format.
        /// </summary>
        private string _INPUTTIME = "";
        private string _UpdateTime = "";

        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string LE_ID
        {
            set { _LE_ID = value; }
            get { return _LE_ID; }
        }

        [ModelDB]
        public string BSNO
        {
            set { _BSNO = value; }
            get { return _BSNO; }
        }
        [ModelDB]
        public string HEAD_TO
        {
            set { _HEAD_TO = value; }
            get { return _HEAD_TO; }
        }
        [ModelDB]
        public string HEAD_ATTN
        {
            set { _HEAD_ATTN = value; }
            get { return _HEAD_ATTN; }
        }
        [ModelDB]
        public string HEAD_ATTNTEL
        {
            set { _HEAD_ATTNTEL = value; }
            get { return _HEAD_ATTNTEL; }
        }
        [ModelDB]
        public string HEAD_ATTNFAX
        {
            set { _HEAD_ATTNFAX = value; }
            get { return _HEAD_ATTNFAX; }
        }
        [ModelDB]
        public string HEAD_FMTEL
        {
            set { _HEAD_FMTEL = value; }
            get { return _HEAD_FMTEL; }
        }
        [ModelDB]
        public string HEAD_FMFAX
        {
            set { _HEAD_FMFAX = value; }
            get { return _HEAD_FMFAX; }
        }
        [ModelDB]
        public string HEAD_FMEMAIL
        {
            set { _HEAD_FMEMAIL = value; }
            get { return _HEAD_FMEMAIL; }
        }
        [ModelDB]
        public string LETTERNAME
        {
            set { _LETTERNAME = value; }
            get { return _LETTERNAME; }
        }
        
        [ModelDB]
        public string INPUTBY 
        {
            set { _INPUTBY = value; }
            get { return _INPUTBY; }
        }
        
        [ModelDB]
        public string INPUTTIME
        {
            set { _INPUTTIME = value; }
            get { return _INPUTTIME; }
        }

        /// <summary>
        ///修改时间 
        /// </summary>
        [ModelDB]
        public string UpdateTime
        {
            set { _UpdateTime = value; }
            get { return _UpdateTime; }
        }


        public MsOpLetter()
        {
            // Runs on every construction, including when Json.NET rebuilds a letter through this
            // parameterless constructor, so deserialized objects also carry the op_letter table
            // name.
            this.TableName = "op_letter";
        }

        public override string GetBillNoFieldName()
        {
            // Returns the literal "BsNo" with this casing, not the all-caps BSNO property name, so
            // any case-sensitive match uses this exact form.
            return "BsNo";
        }
    }
}
