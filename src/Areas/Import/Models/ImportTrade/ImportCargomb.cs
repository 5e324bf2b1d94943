/*
 * Holds cargo data as a ModelObjectBillBody whose constructor sets TableName to Import_cargo. None
 * of its properties carries ModelDBAttribute, and each holds a string that starts as String.Empty.
 * The [JsonObject] marking lets Json.NET serialize every public property. GetBillNoFieldName
 * returns an empty string rather than one of the property names.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    [JsonObject]
    public class ImportCargomb : ModelObjectBillBody
    {
        public ImportCargomb()
        {
            this.TableName = "Import_cargo";
        }

        /// <summary>
        /// GID has no attribute here, unlike the GID properties of the delivery types, which are
        /// flagged IsPrimary and OnlyInsert.
        /// </summary>
        private String _GID = String.Empty;
        public String GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

private String _HTH = String.Empty;
        public String HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }

private String _BUYER = String.Empty;
        public String BUYER
        {
            get { return _BUYER; }
            set { _BUYER = value; }
        }

private String _NAME = String.Empty;
        public String NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }

private String _FACTORYNO = String.Empty;
        public String FACTORYNO
        {
            get { return _FACTORYNO; }
            set { _FACTORYNO = value; }
        }

private String _MAINSTATEREF = String.Empty;
        public String MAINSTATEREF
        {
            get { return _MAINSTATEREF; }
            set { _MAINSTATEREF = value; }
        }

private String _ARRIVALDATE = String.Empty;
        public String ARRIVALDATE
        {
            get { return _ARRIVALDATE; }
            set { _ARRIVALDATE = value; }
        }

/// <summary>
/// WEIGHT, WEIGHT_ACT and WEIGHT_REMAIN are three independent strings. The class does no
/// subtraction, so any relation between them depends entirely on whoever sets them.
/// </summary>
private String _WEIGHT = String.Empty;
        public String WEIGHT
        {
            get { return _WEIGHT; }
            set { _WEIGHT = value; }
        }

private String _WEIGHT_ACT = String.Empty;
        public String WEIGHT_ACT
        {
            get { return _WEIGHT_ACT; }
            set { _WEIGHT_ACT = value; }
        }

private String _WEIGHT_REMAIN = String.Empty;
        public String WEIGHT_REMAIN
        {
            get { return _WEIGHT_REMAIN; }
            set { _WEIGHT_REMAIN = value; }
        }

private String _COSTPRICE = String.Empty;
        public String COSTPRICE
        {
            get { return _COSTPRICE; }
            set { _COSTPRICE = value; }
        }

private String _WMSDATE = String.Empty;
        public String WMSDATE
        {
            get { return _WMSDATE; }
            set { _WMSDATE = value; }
        }





/// <summary>
/// PRODUCTIONDATE_MIN and PRODUCTIONDATE_MAX are not checked against each other, so a MIN value
/// later than the MAX value is stored as given.
/// </summary>
private String _PRODUCTIONDATE_MIN = String.Empty;
        public String PRODUCTIONDATE_MIN
        {
            get { return _PRODUCTIONDATE_MIN; }
            set { _PRODUCTIONDATE_MIN = value; }
        }

private String _PRODUCTIONDATE_MAX = String.Empty;
        public String PRODUCTIONDATE_MAX
        {
            get { return _PRODUCTIONDATE_MAX; }
            set { _PRODUCTIONDATE_MAX = value; }
        }


        /// <summary>
        /// Returns an empty string rather than naming any of this class's properties.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "";
        }

		
    }
}
