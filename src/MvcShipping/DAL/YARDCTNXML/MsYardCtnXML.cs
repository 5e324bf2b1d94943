/*
 * Maps three container-list XML layouts onto classes for XmlSerializer. JIEFENG reads a BLINFO
 * root that holds repeated ds rows. DAYA and ZHONGCHUANG both read a NewDataSet root that holds
 * repeated Table rows, and they differ only in the child tags of each row. Each root class exposes
 * its rows as an array, and each row class holds one container's values as plain strings.
 */
using System.Xml.Serialization;

namespace CalbeRo.MvcShipping.DAL.YARDCTNXML
{
    [XmlRoot("BLINFO")]
    public class JIEFENG
    {
       /// <summary>
       /// Because XmlElement sits on an array, the ds rows appear directly under the root as
       /// repeated siblings, with no wrapping element around them.
       /// </summary>
       [XmlElement(ElementName = "ds")]
        public ds[] ds;
    }

    public class ds
    {
        /// <summary>
        /// Every row field starts as "", so a tag missing from the input leaves an empty string
        /// rather than null. Counts, weights and volumes stay as text and are not parsed here.
        /// </summary>
        [XmlElement(ElementName = "CNTRNO")]
        public string CNTRNO ="";
        [XmlElement(ElementName = "CNTRSIZE")]
        public string CNTRSIZE ="";
        [XmlElement(ElementName = "ISALLOWINPORT")]
        public string ISALLOWINPORT = "";
        [XmlElement(ElementName = "CO_PKGCODE")]
        public string CO_PKGCODE = "";
        [XmlElement(ElementName = "CNTRTYPE")]
        public string CNTRTYPE = "";
        [XmlElement(ElementName = "CARGOQTY")]
        public string CARGOQTY = "";
        [XmlElement(ElementName = "CARGOWEIGHT")]
        public string CARGOWEIGHT = "";
        [XmlElement(ElementName = "CARGOVOLUME")]
        public string CARGOVOLUME = "";
        [XmlElement(ElementName = "SEALNO")]
        public string SEALNO = "";
        [XmlElement(ElementName = "BLNO")]
        public string BLNO = "";
        [XmlElement(ElementName = "E_BLID")]
        public string E_BLID = "";
    }

    /// <summary>
    /// DAYA and ZHONGCHUANG share both the root name and the row tag, so the tags inside each Table
    /// row decide which class fits a document. By default the serializer skips any tag that matches
    /// no field.
    /// </summary>
    [XmlRoot("NewDataSet")]
    public class DAYA
    {
        [XmlElement(ElementName = "Table")]
        public dayatable[] ds;
    }

    public class dayatable
    {
        [XmlElement(ElementName = "CTNNO")]
        public string CTNNO = "";
        [XmlElement(ElementName = "CTNSZ")]
        public string CTNSZ = "";
        [XmlElement(ElementName = "CTNTP")]
        public string CTNTP = "";
        [XmlElement(ElementName = "ECTNWT")]
        public string ECTNWT = "";
        [XmlElement(ElementName = "PKGS")]
        public string PKGS = "";
        [XmlElement(ElementName = "ALKWGT")]
        public string ALKWGT = "";
        [XmlElement(ElementName = "ALCUBAGE")]
        public string ALCUBAGE = "";
        [XmlElement(ElementName = "SEALNO")]
        public string SEALNO = "";
        [XmlElement(ElementName = "LDBKDT")]
        public string LDBKDT = "";
    }

    [XmlRoot("NewDataSet")]
    public class ZHONGCHUANG
    {
        [XmlElement(ElementName = "Table")]
        public zhongchuangtable[] ds;
    }

    public class zhongchuangtable
    {
        /// <summary>
        /// These element names are Chinese labels, and the input tags must match them exactly,
        /// character for character. The field names beside them only give each label an English
        /// identifier in code.
        /// </summary>
        [XmlElement(ElementName = "箱号")]
        public string CNTRNO = "";
        [XmlElement(ElementName = "尺寸")]
        public string CTNSIZE = "";
        [XmlElement(ElementName = "箱型")]
        public string CTNTYPE = "";
        [XmlElement(ElementName = "总件数")]
        public string PKGS = "";
        [XmlElement(ElementName = "重量")]
        public string KGS = "";
        [XmlElement(ElementName = "皮重")]
        public string TAREWEIGHT = "";
        [XmlElement(ElementName = "总尺码")]
        public string CBM = "";
        [XmlElement(ElementName = "铅封号")]
        public string SEALNO = "";
        [XmlElement(ElementName = "提单号")]
        public string BLNO = "";
        
    }

}
