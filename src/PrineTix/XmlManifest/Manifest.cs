/*
 * Maps a customs manifest XML document onto plain classes for XmlSerializer. Manifest is the root
 * element in the given namespace, and each public field maps to a child element of the same name,
 * nested the way the document is. Every leaf is kept as a string, dates, counts and weights
 * included, so parsing and conversion fall to whoever reads the model. Element types are reused
 * wherever a shape repeats: XmlIDElement serves any element that carries only an ID, and
 * XmlPackaging serves packaging at both consignment and item level.
 */
namespace CalbeRo.PrineTix.XmlManifest
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// 舱单报文(Head + Declaration),由舱单XML反序列化得到
    /// </summary>
    [XmlRoot("Manifest", Namespace = "urn:Declaration:datamodel:standard:CN:MT2101:1", IsNullable = true)]
    public class Manifest
    {
        /// <summary>
        /// Both parts are optional to the serializer: an absent Head or Declaration element leaves
        /// the field null.
        /// </summary>
        public XmlHead Head;
        public XmlDeclaration Declaration;
    }

    public class XmlHead
    {
        public string MessageID;
        public string FunctionCode;
        public string MessageType;
        public string SenderID;
        public string ReceiverID;
        public string SendTime;
        public string Version;
    }

    public class XmlDeclaration
    {
        public XmlIDElement ExitCustomsOffice;
        public XmlIDElement Agent;
        public XmlIDElement Carrier;
        public XmlBorderTransportMeans BorderTransportMeans;
        /// <summary>
        /// With no wrapper element, each Consignment element directly under Declaration becomes one
        /// array entry, in document order.
        /// </summary>
        [XmlElement("Consignment")]
        public XmlConsignment[] Consignment;
        public XmlAdditionalInformation AdditionalInformation;
        public XmlRepresentativePerson RepresentativePerson;
    }

    public class XmlIDElement
    {
        public string ID;
    }

    public class XmlBorderTransportMeans
    {
        public string JourneyID;
        public string TypeCode;
        public string ID;
        public string Name;
        public string FirstArrivalLocationID;
        public string ArrivalDateTime;
        public string DepartureDateTime;
    }

    public class XmlAdditionalInformation
    {
        public string Content;
    }

    public class XmlRepresentativePerson
    {
        public string Name;
    }

    public class XmlConsignment
    {
        public XmlTransportContractDocument TransportContractDocument;
        public XmlIDElement AssociatedTransportDocument;
        /// <summary>
        /// Kept as text, like every measure in the model; no unit or number format is checked
        /// during deserialization.
        /// </summary>
        public string GrossVolumeMeasure;
        public XmlLoadingLocation LoadingLocation;
        public XmlUnloadingLocation UnloadingLocation;
        public XmlGoodsReceiptPlace GoodsReceiptPlace;
        public XmlIDElement TranshipmentLocation;
        public XmlIDElement TransitDestination;
        public XmlIDElement GoodsConsignedPlace;
        public XmlFreightPayment FreightPayment;
        /// <summary>
        /// Uses the same XmlPackaging type as the item level, but is read here from the
        /// ConsignmentPackaging element.
        /// </summary>
        public XmlPackaging ConsignmentPackaging;
        public XmlParty Consignee;
        public XmlParty Consignor;
        public XmlParty NotifyParty;
        public XmlUNDGContact UNDGContact;
        /// <summary>
        /// TransportEquipment and ConsignmentItem elements repeat directly inside Consignment, and
        /// each occurrence adds one entry.
        /// </summary>
        [XmlElement("TransportEquipment")]
        public XmlTransportEquipment[] TransportEquipment;
        [XmlElement("ConsignmentItem")]
        public XmlConsignmentItem[] ConsignmentItem;
    }

    public class XmlTransportContractDocument
    {
        public string ID;
        public string ConditionCode;
        /// <summary>
        /// Each ChangeReasonCode element adds one string to the list; no wrapper element is
        /// expected.
        /// </summary>
        [XmlElement("ChangeReasonCode")]
        public List<string> ChangeReasonCode;
    }

    public class XmlLoadingLocation
    {
        public string ID;
        public string LoadingDate;
    }

    public class XmlUnloadingLocation
    {
        public string ID;
        public string ArrivalDate;
    }

    public class XmlGoodsReceiptPlace
    {
        public string ID;
        public string Name;
    }

    public class XmlFreightPayment
    {
        public string MethodCode;
    }

    public class XmlPackaging
    {
        /// <summary>
        /// The element name comes from the field name, so the element must be spelled
        /// QuantityQuantity to be read.
        /// </summary>
        public string QuantityQuantity;
        public string TypeCode;
        public string MarksNumbers;
    }

    public class XmlParty
    {
        public string Name;
        public XmlAddress Address;
    }

    public class XmlAddress
    {
        public string Line;
        public string CityName;
        public string CountrySubEntityID;
        public string CountrySubEntityName;
        public string PostcodeID;
        public string CountryCode;
    }

    public class XmlUNDGContact
    {
        public string Name;
        public XmlCommunication Communication;
    }

    public class XmlCommunication
    {
        public string ID;
        public string TypeID;
    }

    public class XmlTransportEquipment
    {
        public XmlIDElement EquipmentIdentification;
        public string CharacteristicCode;
        public string SupplierPartyTypeCode;
        public string FullnessCode;
        public string SealID;
    }

    public class XmlConsignmentItem
    {
        public string SequenceNumeric;
        public XmlPackaging ConsignmentItemPackaging;
        public XmlCommodity Commodity;
        public XmlAdditionalInformation AdditionalInformation;
        public XmlGoodsMeasure GoodsMeasure;
        /// <summary>
        /// Has the same ID element shape as XmlTransportEquipment.EquipmentIdentification, so the
        /// two values compare as plain strings.
        /// </summary>
        public XmlIDElement EquipmentIdentification;
    }

    public class XmlCommodity
    {
        public string CargoDescription;
        public string UNDGCode;
        public string TariffClassificationCode;
    }

    public class XmlGoodsMeasure
    {
        public string GrossMassMeasure;
    }
}
