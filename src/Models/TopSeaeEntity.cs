using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// Sea export booking (op_seae), one row per business number BSNO.
    /// </summary>
    [Serializable]
    public class TopSeaeEntity
    {
        public TopSeaeEntity()
        {
        }

        public string BSNO { get; set; }
        public bool FEESTATUS { get; set; }
        public string CUSTOMERNAME { get; set; }
        public string MBLNO { get; set; }
        public string HBLNO { get; set; }
        public string SHIPPER { get; set; }
        public string CONSIGNEE { get; set; }
        public string NOTIFYPARTY { get; set; }
        public string AGENT { get; set; }
        public string VESSEL { get; set; }
        public string VOYNO { get; set; }
        public DateTime ISSUEDATE { get; set; }
        public string PORTLOAD { get; set; }
        public string PORTDISCHARGE { get; set; }
        public string PLACEDELIVERY { get; set; }
        public string DESTINATION { get; set; }
        public string NOBILL { get; set; }
        public string ISSUEPLACE { get; set; }
        public string MARKS { get; set; }
        public string DESCRIPTION { get; set; }
        public int PKGS { get; set; }
        public string KINDPKGS { get; set; }
        public decimal KGS { get; set; }
        public decimal CBM { get; set; }
        public string TOTALNO { get; set; }
        public string REMARK { get; set; }
        public DateTime ETD { get; set; }
        public string SALE { get; set; }
        public string ISSUETYPE { get; set; }
        public bool ISFUMIGATION { get; set; }
        public bool ISSTORAGE { get; set; }
        public bool ISLAND { get; set; }
        public bool ISCUSTOMS { get; set; }
        public bool ISINSPECTION { get; set; }
        public bool ISBOOKING { get; set; }
        public bool ISAGENT { get; set; }
        public bool ISHBLNO { get; set; }
        public bool SERVICE9 { get; set; }
        public bool SERVICE10 { get; set; }
        public string BLTYPE { get; set; }
        public string CARRIER { get; set; }
        public string FORWARDER { get; set; }
        public string SHIPPERID { get; set; }
        public string CONSIGNEEID { get; set; }
        public string NOTIFYPARTYID { get; set; }
        public string PORTLOADID { get; set; }
        public string PORTDISCHARGEID { get; set; }
        public string NOPKGS { get; set; }
        public string GROSSWEIGHT { get; set; }
        public string MEASUREMENT { get; set; }
        public string OP { get; set; }
        public string DOC { get; set; }
        public string STLNAME { get; set; }
        public DateTime STLDATE { get; set; }
        public string MASTERNO { get; set; }
        public bool BSSTATUS { get; set; }
        public string ORDERTYPE { get; set; }
        public string ACCDATE { get; set; }
        public string CUSTNO { get; set; }
        public string TRANSNO { get; set; }
        public string AGENTID { get; set; }
        public string YARD { get; set; }
        public string PlACERECEIPTID { get; set; }
        public string PlACERECEIPT { get; set; }
        public string PLACEDELIVERYID { get; set; }
        public string DESTINATIONID { get; set; }
        public string BLFRT { get; set; }
        public string PREPARDAT { get; set; }
        public string PAYABLEAT { get; set; }
        public string SERVICE { get; set; }
        public string CNTRSEALNO { get; set; }
        public string GOODSNAME { get; set; }
        public string CNTRNO { get; set; }
        public int CNTR1 { get; set; }
        public int CNTR2 { get; set; }
        public int CNTR3 { get; set; }
        public int CNTR4 { get; set; }
        public int CNTR5 { get; set; }
        public int CNTR6 { get; set; }
        public int CNTR7 { get; set; }
        public int CNTR8 { get; set; }
        public int CNTR9 { get; set; }
        public int CNTR10 { get; set; }
        public int OTCNTR { get; set; }
        public int TEU { get; set; }
        public string CNTRTOTAL { get; set; }
        public string INPUTBY { get; set; }
        public string LANE { get; set; }
        public string CUSTOMSER { get; set; }
        public string TRUCKER { get; set; }
        public string INVNO { get; set; }
        public string CARGOID { get; set; }
        public string DCLASS { get; set; }
        public string DUNNO { get; set; }
        public string REEFERF { get; set; }
        public string TEMPID { get; set; }
        public string TEMPSET { get; set; }
        public string TEMPMAX { get; set; }
        public string TEMPMIN { get; set; }
        public string BSSOURCE { get; set; }
        public string BSSOURCEDETAIL { get; set; }
        public int CUSTOMSNUM { get; set; }
        public string CONTRACTNO { get; set; }
        public string ORDTYPE { get; set; }
        public string ORDERNO { get; set; }
        public string INSURANCEER { get; set; }
        public string INSURANCENO { get; set; }
        public decimal INAMOUT { get; set; }
        public bool ISVOU { get; set; }
        public string VOUNO { get; set; }
        public bool STATUS1 { get; set; }
        public bool STATUS2 { get; set; }
        public bool STATUS3 { get; set; }
        public bool STATUS4 { get; set; }
        public bool STATUS5 { get; set; }
        public string CUSTSERVICE { get; set; }
        public string PACKINGTYPE { get; set; }
        public string WAREHOUSE { get; set; }
        public string CORPID { get; set; }
        public string SALEDEPT { get; set; }
        public string MBLFRT { get; set; }
        public string OPERATOR { get; set; }
        public string OPERATORTEL { get; set; }
        public string OPERATORFAX { get; set; }
        public string OPERATOREMAIL { get; set; }
        public string FINANCIALSTAFF { get; set; }
        public string FINANCIALSTAFFTEL { get; set; }
        public string FINANCIALSTAFFFAX { get; set; }
        public string FINANCIALSTAFFEMAIL { get; set; }
        public string OPERATORCODE { get; set; }
        public string FINANCIALSTAFFCODE { get; set; }
        public DateTime CLOSINGDATE { get; set; }
        public DateTime ETA { get; set; }
        public DateTime CLOSEDOCDATE { get; set; }
        public DateTime INTOPORTDATE { get; set; }
        public bool ISCONTAINERSOC { get; set; }
        public string SOURCECODE { get; set; }
        public string DPAGE { get; set; }
        public string DLABEL { get; set; }
        public string LINKMAN { get; set; }
        public string VESSELID { get; set; }
        public string ISSUEPLACEID { get; set; }
        public DateTime CREATETIME { get; set; }
    }
}
