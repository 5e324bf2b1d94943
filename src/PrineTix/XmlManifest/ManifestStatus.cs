/*
 * Defines the XML shape of a manifest status document for System.Xml.Serialization: a root element
 * in a fixed namespace that holds repeated bill status entries, each made of string child
 * elements.
 */
namespace CalbeRo.PrineTix.XmlManifest
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("ManifestStatus",Namespace = "urn:Declaration:datamodel:standard:CN:MT2101:1", IsNullable = true)]
    public class ManifestStatus
    {
        /// <summary>
        /// XmlElement on a list writes each item as its own BillStatus element directly under the
        /// root, with no wrapping list element.
        /// </summary>
        [XmlElement(ElementName = "BillStatus")]
        public List<XmlBillStatus> BillStatus; //对象集合
    }

    public class XmlBillStatus
    {
        /// <summary>
        /// Unlike the fields below, which start as empty strings, CNTRNO has no initializer, so it
        /// starts null.
        /// </summary>
        [XmlElement(ElementName = "CNTRNO")] //XML元素对应的名称
        public string CNTRNO { get; set; }
        [XmlElement(ElementName = "CH_ID")]
        public string CH_ID = "";
        [XmlElement(ElementName = "MBLNO")]
        public string MBLNO = "";
        [XmlElement(ElementName = "SEALNO")]
        public string SEALNO = "";
        [XmlElement(ElementName = "DATESTR")]
        public string DATESTR = "";
        [XmlElement(ElementName = "VOYNO")]
        public string VOYNO = "";
        [XmlElement(ElementName = "STATUS")]
        public string STATUS = "";
        [XmlElement(ElementName = "FILENAME")]
        public string FILENAME = "";
    }
}
