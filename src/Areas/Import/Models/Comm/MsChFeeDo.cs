/*
 * Represents one row of the ch_fee_do table as a ModelObjectBillBody, serialized with
 * Newtonsoft.Json. All eight string properties carry a ModelDB marker, and Gid is the one flagged
 * IsPrimary with the Insert operation type. The amount and the creation time are kept as text.
 */
using Newtonsoft.Json;

using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.Comm {
    [Newtonsoft.Json.JsonObjectAttribute]
    public class MsChFeeDo : ModelObjectBillBody {
        /// <summary>
        /// There is no initializer here, so this field and every other field in the class stays
        /// null until assigned, unlike the models that default to empty strings.
        /// </summary>
        private string _Gid;
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.Insert)]
        public string Gid {
            get => _Gid;
            set => _Gid = value;
        }

        private string _bsno;
        [ModelDB]
        public string bsno {
            get => _bsno;
            set => _bsno = value;
        }

        private string _customername;
        [ModelDB]
        public string customername {
            get => _customername;
            set => _customername = value;
        }

        private string _feeid;
        [ModelDB]
        public string feeid {
            get => _feeid;
            set => _feeid = value;
        }

        private string _feename;
        [ModelDB]
        public string feename {
            get => _feename;
            set => _feename = value;
        }

        private string _Doamount;
        [ModelDB]
        public string Doamount {
            get => _Doamount;
            set => _Doamount = value;
        }

        private string _feetype;
        [ModelDB]
        public string feetype {
            get => _feetype;
            set => _feetype = value;
        }

        private string _createtime;
        [ModelDB]
        public string createtime {
            get => _createtime;
            set => _createtime = value;
        }

        public MsChFeeDo() : base() {
            // TableName is assigned after the base constructor has run, so this value replaces any
            // the base set.
            this.TableName = "ch_fee_do";

        }

        public override string GetBillNoFieldName() {

            return "BsNo";
        }
    }
}
