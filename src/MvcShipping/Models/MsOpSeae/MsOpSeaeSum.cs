/*
 * Holds totals for a group of bills: bill count, packages, weight, volume, ten numbered container
 * counts, other containers and TEU. It is a plain holder: nothing here computes or checks the
 * totals, and every field starts at zero. Unlike MsOpSeaeAms, no property carries a ModelDB
 * attribute and no TableName is set. JsonObject lets Json.NET serialize all public properties.
 */
using Newtonsoft.Json;
using HcUtility.Core;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;

namespace CalbeRo.MvcShipping.Models.MsOpSeae
{
    [JsonObjectAttribute]
    public class MsOpSeaeSum : ModelObjectBillHead
    {
        /// <summary>
        /// Counts are int while weight and volume are decimal, so fractional weights and volumes
        /// keep their precision.
        /// </summary>
        private int _nobill = 0;
        private int _pkgs = 0;
        private decimal _kgs = 0;
        private decimal _cbm = 0;
        private int _cntr1 = 0;
        private int _cntr2 = 0;
        private int _cntr3 = 0;
        private int _cntr4 = 0;
        private int _cntr5 = 0;
        private int _cntr6 = 0;
        private int _cntr7 = 0;
        private int _cntr8 = 0;
        private int _cntr9 = 0;
        private int _cntr10 = 0;
        private int _otcntr = 0;
        private int _teu = 0;

        //提单数量
        public int NOBILL
        {
            get { return _nobill; }
            set { _nobill = value; }
        }

        //总件数
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }

        //总重量
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        //总体积
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }

        /// <summary>
        /// CNTR1 to CNTR10 are numbered slots, and this class ties no container type to any number.
        /// What each slot means lies with the code that fills it.
        /// </summary>
        public int CNTR1
        {
            get { return _cntr1; }
            set { _cntr1 = value; }
        }
        public int CNTR2
        {
            get { return _cntr2; }
            set { _cntr2 = value; }
        }
        public int CNTR3
        {
            get { return _cntr3; }
            set { _cntr3 = value; }
        }
        public int CNTR4
        {
            get { return _cntr4; }
            set { _cntr4 = value; }
        }
        public int CNTR5
        {
            get { return _cntr5; }
            set { _cntr5 = value; }
        }
        public int CNTR6
        {
            get { return _cntr6; }
            set { _cntr6 = value; }
        }
        public int CNTR7
        {
            get { return _cntr7; }
            set { _cntr7 = value; }
        }
        public int CNTR8
        {
            get { return _cntr8; }
            set { _cntr8 = value; }
        }
        public int CNTR9
        {
            get { return _cntr9; }
            set { _cntr9 = value; }
        }
        public int CNTR10
        {
            get { return _cntr10; }
            set { _cntr10 = value; }
        }
        //柜量
        public int OTCNTR
        {
            get { return _otcntr; }
            set { _otcntr = value; }
        }

        //总标准箱
        public int TEU
        {
            // TEU is an int held apart from the container slots, and it is not summed from them
            // here.
            get { return _teu; }
            set { _teu = value; }
        }
    }
}
