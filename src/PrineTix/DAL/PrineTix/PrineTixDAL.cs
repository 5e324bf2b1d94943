/*
 * Persists customs manifest declarations held in a Manifest object, reads back status rows for a
 * bill number, and writes single-file zip archives. AddBill walks each consignment and inserts one
 * header row, then its container rows and cargo rows keyed to the header's generated GID, all
 * inside one transaction on one connection. LoadBillStatus selects the status rows for a bill
 * number that are not yet posted, marks each one posted as it is read, and returns them as
 * indented XML text by way of Xml2String. ZipFile and ZipFile2 each write one source file as a
 * single entry of a new zip archive, either from one in-memory buffer or block by block.
 */
using System;
using System.Data;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using HcUtility.Comm;
using CalbeRo.PrineTix.XmlManifest;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
namespace CalbeRo.PrineTix.DAL.PrineTix
{
    /// <summary>
    /// A set of static operations with no instance state; each method opens its own database or
    /// file resources, so calls need no set-up and can come in any order.
    /// </summary>
    public class PrineTixDAL
    {
        public PrineTixDAL()
        { }
        /// <summary>
        /// Stores every consignment of XObj as rows in three tables and reports the outcome in a
        /// DBResult. All inserts share one transaction, so an exception from a missing required
        /// element (for example a null Consignee or LoadingLocation) rolls back every row written
        /// so far, including rows for earlier consignments, and returns Success false. A null XObj
        /// inserts nothing and still returns Success true. companyid, the sender fields and
        /// filename are copied unchanged into every header row.
        /// </summary>
        public static DBResult AddBill(Manifest XObj ,string Senderop,string companyid,string SenderHandphone,string SenderEmail,string SenderFax,string filename,bool AfterDoc)
        {
            DBResult d = new DBResult();
            // Declared outside the loop so the AfterDoc copy can prefix it; it is reread from the
            // head for each consignment, so all header rows of one call carry the same message ID.
            string MessageID = "";
            Database data = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = data.CreateConnection())
            {
                // Open and BeginTransaction come before the try, so a failure to connect reaches
                // the caller as an exception rather than as a failed DBResult.
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {

                    // The three insert commands are built once and reused for every consignment,
                    // container and item. Before each reuse Parameters is cleared, because
                    // AddInParameter appends, and without the clear a second set with the same
                    // names would be added to the old one.
                    DbCommand ManifestCmd = data.GetSqlStringCommand("insert into op_custom_manifest(GID,CORPID,XmlMessageID,XmlFunctionCode,XmlMessageType,XmlSenderID,XmlReceiverID,XmlSendTime,XmlVersion,XmlSenderName,XmlExitCustomsOffice,Agent,Carrier,Voyno,TransType,TransID,Vessel,PORTDISCHAGEID,ETADATETIME,ETDDATETIME,MBLNO,CHANGEREASON1,CHANGEREASON2,CHANGEREASON3,TRANSTERMS,HBLNO,KGS,LOADPORTID,LOADPORTDATE,UNLOADPORTID,UNLOADPORTDATE,RECEIPTPLACEID,RECEIPTPLACE,TRANSHIPMENTID,TRANSITDESTINATION,ROUNTCOUNTRYID,GOODCONSIGNEPLACE,FREIGHTPAYMENT,PKGS,KINDPKGS,GROSSWEIGHT,CONSIGNEE,CONSIGNEEADDR,CONSIGNEECITY,CONSIGNEEPRIVEID,CONSIGNEEPRIVENAME,CONSIGNEEPOST,CONSINGEECOUNTRY,SHIPPER,SHIPPERADDR,SHIPPERCITY,SHIPPERPRIVEID,SHIPPERPRIVENAME,SHIPPERPOST,SHIPPERCOUNTRY,NOTIFYPARTY,NOTIFYPARTYADDR,NOTIFYPARTYCITY,NOTIFYPARTYPRIVEID,NOTIFYPARTYPRIVENAME,NOTIFYPARTYPOST,NOTIFYPARTYCOUNTRY,UNDGContact,UNDGContactNum,UNDGContactCommType,REMARKS,BsStatus,SenderOp,SenderHANDPHONE,SENDERFAX,SENDEREMAIL,ErrorText,RESAVETIME,ZipFileName) values (@GID,@CORPID,@XmlMessageID,@XmlFunctionCode,@XmlMessageType,@XmlSenderID,@XmlReceiverID,@XmlSendTime,@XmlVersion,@XmlSenderName,@XmlExitCustomsOffice,@Agent,@Carrier,@Voyno,@TransType,@TransID,@Vessel,@PORTDISCHAGEID,@ETADATETIME,@ETDDATETIME,@MBLNO,@CHANGEREASON1,@CHANGEREASON2,@CHANGEREASON3,@TRANSTERMS,@HBLNO,@KGS,@LOADPORTID,@LOADPORTDATE,@UNLOADPORTID,@UNLOADPORTDATE,@RECEIPTPLACEID,@RECEIPTPLACE,@TRANSHIPMENTID,@TRANSITDESTINATION,@ROUNTCOUNTRYID,@GOODCONSIGNEPLACE,@FREIGHTPAYMENT,@PKGS,@KINDPKGS,@GROSSWEIGHT,@CONSIGNEE,@CONSIGNEEADDR,@CONSIGNEECITY,@CONSIGNEEPRIVEID,@CONSIGNEEPRIVENAME,@CONSIGNEEPOST,@CONSINGEECOUNTRY,@SHIPPER,@SHIPPERADDR,@SHIPPERCITY,@SHIPPERPRIVEID,@SHIPPERPRIVENAME,@SHIPPERPOST,@SHIPPERCOUNTRY,@NOTIFYPARTY,@NOTIFYPARTYADDR,@NOTIFYPARTYCITY,@NOTIFYPARTYPRIVEID,@NOTIFYPARTYPRIVENAME,@NOTIFYPARTYPOST,@NOTIFYPARTYCOUNTRY,@UNDGContact,@UNDGContactNum,@UNDGContactCommType,@REMARKS,@BsStatus,@SenderOp,@SenderHANDPHONE,@SENDERFAX,@SENDEREMAIL,@ErrorText,@RESAVETIME,@ZipFileName) ");
                    DbCommand ManifestCntrCmd = data.GetSqlStringCommand("insert into op_custom_manifest_ctn(GID,BSNO,CNTRNO,CNTRSIZE,CNTRCONSIGNOR,ISEMPTY,SEALNO) \r\n                                   values (@GID,@BSNO,@CNTRNO,@CNTRSIZE,@CNTRCONSIGNOR,@ISEMPTY,@SEALNO) ");
                    DbCommand ManifestCargoCmd = data.GetSqlStringCommand("insert into op_custom_manifest_cargo(GID,BSNO,ITEMNO,PKGS,PKGSTYPE,MARKS,GOODSNAME,UNDGCode,HSCODE,REMARKS,GROSSWEIGHT,CNTRNO) \r\n                                   values (@GID,@BSNO,@ITEMNO,@PKGS,@PKGSTYPE,@MARKS,@GOODSNAME,@UNDGCode,@HSCODE,@REMARKS,@GROSSWEIGHT,@CNTRNO) ");

                    if (XObj!=null)
                    {


                        // A null Consignment array throws on the Length check below and lands in
                        // the catch, which rolls back.
                        XmlConsignment[] Consignments = XObj.Declaration.Consignment;

                        for (int j = 0; j < Consignments.Length; j++)
                        {
                            // Fresh key for this header row. Container and cargo rows store it in
                            // BSNO and the AfterDoc copy selects by it, so it has to exist before
                            // any of those inserts.
                            string BillGid = Guid.NewGuid().ToString();
                            ManifestCmd.Parameters.Clear();

                            data.AddInParameter(ManifestCmd, "@GID", DbType.String, BillGid);
                            data.AddInParameter(ManifestCmd, "@CORPID", DbType.String, companyid);
                            MessageID = XObj.Head.MessageID;
                            data.AddInParameter(ManifestCmd, "@XmlMessageID", DbType.String, MessageID);
                            data.AddInParameter(ManifestCmd, "@XmlFunctionCode", DbType.String, XObj.Head.FunctionCode);
                            data.AddInParameter(ManifestCmd, "@XmlMessageType", DbType.String, XObj.Head.MessageType);
                            data.AddInParameter(ManifestCmd, "@XmlSenderID", DbType.String, XObj.Head.SenderID);
                            data.AddInParameter(ManifestCmd, "@XmlReceiverID", DbType.String, XObj.Head.ReceiverID);
                            data.AddInParameter(ManifestCmd, "@XmlSendTime", DbType.String, XObj.Head.SendTime);
                            data.AddInParameter(ManifestCmd, "@XmlVersion", DbType.String, XObj.Head.Version);
                            data.AddInParameter(ManifestCmd, "@XmlSenderName", DbType.String, XObj.Declaration.RepresentativePerson.Name);
                            data.AddInParameter(ManifestCmd, "@XmlExitCustomsOffice", DbType.String, XObj.Declaration.ExitCustomsOffice.ID);
                            data.AddInParameter(ManifestCmd, "@Agent", DbType.String, XObj.Declaration.Agent.ID);
                            data.AddInParameter(ManifestCmd, "@Carrier", DbType.String, XObj.Declaration.Carrier.ID);
                            data.AddInParameter(ManifestCmd, "@Voyno", DbType.String, XObj.Declaration.BorderTransportMeans.JourneyID);
                            data.AddInParameter(ManifestCmd, "@TransType", DbType.String, XObj.Declaration.BorderTransportMeans.TypeCode);
                            data.AddInParameter(ManifestCmd, "@TransID", DbType.String, XObj.Declaration.BorderTransportMeans.ID);
                            data.AddInParameter(ManifestCmd, "@Vessel", DbType.String, XObj.Declaration.BorderTransportMeans.Name);
                            data.AddInParameter(ManifestCmd, "@PORTDISCHAGEID", DbType.String, XObj.Declaration.BorderTransportMeans.FirstArrivalLocationID);
                            data.AddInParameter(ManifestCmd, "@ETADATETIME", DbType.String, XObj.Declaration.BorderTransportMeans.ArrivalDateTime);
                            data.AddInParameter(ManifestCmd, "@ETDDATETIME", DbType.String, XObj.Declaration.BorderTransportMeans.DepartureDateTime);
                            data.AddInParameter(ManifestCmd, "@MBLNO", DbType.String, Consignments[j].TransportContractDocument.ID);
                            // Up to three change reasons fill CHANGEREASON1..3 in list order, and
                            // any after the third are dropped. After the loop Iindex is count+1,
                            // and the padding below binds empty strings to the slots left
                            // unfilled. Example: reasons R1, R2 leave Iindex at 3, so only
                            // CHANGEREASON3 gets an empty string. With no reasons Iindex stays 1
                            // and all three are padded. Every slot has to be bound because the
                            // insert names all three parameters.
                            System.Collections.Generic.List<string> reasonsCode = Consignments[j].TransportContractDocument.ChangeReasonCode;
                            int Iindex = 1;
                            if (reasonsCode.Count>0)
                            {
                                foreach (String reason in reasonsCode)
                                {
                                    if (Iindex==1)
                                    {
                                        data.AddInParameter(ManifestCmd, "@CHANGEREASON1", DbType.String, reason);

                                    }
                                    if (Iindex==2)
                                    {
                                        data.AddInParameter(ManifestCmd, "@CHANGEREASON2", DbType.String, reason);

                                    }
                                    if (Iindex==3)
                                    {
                                        data.AddInParameter(ManifestCmd, "@CHANGEREASON3", DbType.String, reason);

                                    }
                                    Iindex = Iindex + 1;
                                }
                            }
                            if (Iindex==1)
                            {
                                data.AddInParameter(ManifestCmd, "@CHANGEREASON1", DbType.String, "");
                                data.AddInParameter(ManifestCmd, "@CHANGEREASON2", DbType.String, "");
                                data.AddInParameter(ManifestCmd, "@CHANGEREASON3", DbType.String, "");
                            }
                            if (Iindex==2)
                            {
                                data.AddInParameter(ManifestCmd, "@CHANGEREASON2", DbType.String, "");
                                data.AddInParameter(ManifestCmd, "@CHANGEREASON3", DbType.String, "");
                            }
                            if (Iindex==3)
                            {
                                data.AddInParameter(ManifestCmd, "@CHANGEREASON3", DbType.String, "");
                            }
                            data.AddInParameter(ManifestCmd, "@TRANSTERMS", DbType.String, Consignments[j].TransportContractDocument.ConditionCode);
                            // The associated document, transhipment location, transit destination
                            // and consigned place are optional and are bound as empty strings when
                            // absent, so the insert always gets every parameter. Elements used
                            // without a null check throw when missing.
                            if (Consignments[j].AssociatedTransportDocument != null)
                                data.AddInParameter(ManifestCmd, "@HBLNO", DbType.String, Consignments[j].AssociatedTransportDocument.ID);
                            else
                                data.AddInParameter(ManifestCmd, "@HBLNO", DbType.String, "");
                            data.AddInParameter(ManifestCmd, "@KGS", DbType.String, Consignments[j].GrossVolumeMeasure);
                            data.AddInParameter(ManifestCmd, "@LOADPORTID", DbType.String, Consignments[j].LoadingLocation.ID);
                            data.AddInParameter(ManifestCmd, "@LOADPORTDATE", DbType.String, Consignments[j].LoadingLocation.LoadingDate);
                            data.AddInParameter(ManifestCmd, "@UNLOADPORTID", DbType.String, Consignments[j].UnloadingLocation.ID);
                            data.AddInParameter(ManifestCmd, "@UNLOADPORTDATE", DbType.String, Consignments[j].UnloadingLocation.ArrivalDate);
                            data.AddInParameter(ManifestCmd, "@RECEIPTPLACEID", DbType.String, Consignments[j].GoodsReceiptPlace.ID);
                            data.AddInParameter(ManifestCmd, "@RECEIPTPLACE", DbType.String, Consignments[j].GoodsReceiptPlace.Name);
                            if (Consignments[j].TranshipmentLocation!=null)
                                data.AddInParameter(ManifestCmd, "@TRANSHIPMENTID", DbType.String, Consignments[j].TranshipmentLocation.ID);
                            else
                                data.AddInParameter(ManifestCmd, "@TRANSHIPMENTID", DbType.String, "");
                            if (Consignments[j].TransitDestination!=null)
                                data.AddInParameter(ManifestCmd, "@TRANSITDESTINATION", DbType.String, Consignments[j].TransitDestination.ID);
                            else
                                data.AddInParameter(ManifestCmd, "@TRANSITDESTINATION", DbType.String, "");
                            // Always bound as an empty string; no element of the manifest feeds
                            // this column.
                            data.AddInParameter(ManifestCmd, "@ROUNTCOUNTRYID", DbType.String, "");
                            if (Consignments[j].GoodsConsignedPlace != null)
                               data.AddInParameter(ManifestCmd, "@GOODCONSIGNEPLACE", DbType.String, Consignments[j].GoodsConsignedPlace.ID);
                            else
                               data.AddInParameter(ManifestCmd, "@GOODCONSIGNEPLACE", DbType.String, "");
                            data.AddInParameter(ManifestCmd, "@FREIGHTPAYMENT", DbType.String, Consignments[j].FreightPayment.MethodCode);
                            data.AddInParameter(ManifestCmd, "@PKGS", DbType.String, Consignments[j].ConsignmentPackaging.QuantityQuantity);
                            data.AddInParameter(ManifestCmd, "@KINDPKGS", DbType.String, Consignments[j].ConsignmentPackaging.TypeCode);
                            data.AddInParameter(ManifestCmd, "@GROSSWEIGHT", DbType.String, Consignments[j].GrossVolumeMeasure);
                            data.AddInParameter(ManifestCmd, "@CONSIGNEE", DbType.String, Consignments[j].Consignee.Name);
                            data.AddInParameter(ManifestCmd, "@CONSIGNEEADDR", DbType.String, Consignments[j].Consignee.Address.Line);
                            data.AddInParameter(ManifestCmd, "@CONSIGNEECITY", DbType.String, Consignments[j].Consignee.Address.CityName);
                            data.AddInParameter(ManifestCmd, "@CONSIGNEEPRIVEID", DbType.String, Consignments[j].Consignee.Address.CountrySubEntityID);
                            data.AddInParameter(ManifestCmd, "@CONSIGNEEPRIVENAME", DbType.String, Consignments[j].Consignee.Address.CountrySubEntityName);
                            data.AddInParameter(ManifestCmd, "@CONSIGNEEPOST", DbType.String, Consignments[j].Consignee.Address.PostcodeID);
                            data.AddInParameter(ManifestCmd, "@CONSINGEECOUNTRY", DbType.String, Consignments[j].Consignee.Address.CountryCode);
                            data.AddInParameter(ManifestCmd, "@SHIPPER", DbType.String, Consignments[j].Consignor.Name);
                            data.AddInParameter(ManifestCmd, "@SHIPPERADDR", DbType.String, Consignments[j].Consignor.Address.Line);
                            data.AddInParameter(ManifestCmd, "@SHIPPERCITY", DbType.String, Consignments[j].Consignor.Address.CityName);
                            data.AddInParameter(ManifestCmd, "@SHIPPERPRIVEID", DbType.String, Consignments[j].Consignor.Address.CountrySubEntityID);
                            data.AddInParameter(ManifestCmd, "@SHIPPERPRIVENAME", DbType.String, Consignments[j].Consignor.Address.CountrySubEntityName);
                            data.AddInParameter(ManifestCmd, "@SHIPPERPOST", DbType.String, Consignments[j].Consignor.Address.PostcodeID);
                            data.AddInParameter(ManifestCmd, "@SHIPPERCOUNTRY", DbType.String, Consignments[j].Consignor.Address.CountryCode);
                            data.AddInParameter(ManifestCmd, "@NOTIFYPARTY", DbType.String, Consignments[j].NotifyParty.Name);
                            data.AddInParameter(ManifestCmd, "@NOTIFYPARTYADDR", DbType.String, Consignments[j].NotifyParty.Address.Line);
                            data.AddInParameter(ManifestCmd, "@NOTIFYPARTYCITY", DbType.String, Consignments[j].NotifyParty.Address.CityName);
                            data.AddInParameter(ManifestCmd, "@NOTIFYPARTYPRIVEID", DbType.String, Consignments[j].NotifyParty.Address.CountrySubEntityID);
                            data.AddInParameter(ManifestCmd, "@NOTIFYPARTYPRIVENAME", DbType.String, Consignments[j].NotifyParty.Address.CountrySubEntityName);
                            data.AddInParameter(ManifestCmd, "@NOTIFYPARTYPOST", DbType.String, Consignments[j].NotifyParty.Address.PostcodeID);
                            data.AddInParameter(ManifestCmd, "@NOTIFYPARTYCOUNTRY", DbType.String, Consignments[j].NotifyParty.Address.CountryCode);
                            if (Consignments[j].UNDGContact!=null)
                            {
                                data.AddInParameter(ManifestCmd, "@UNDGContact", DbType.String, Consignments[j].UNDGContact.Name);
                                data.AddInParameter(ManifestCmd, "@UNDGContactNum", DbType.String, Consignments[j].UNDGContact.Communication.ID);
                                data.AddInParameter(ManifestCmd, "@UNDGContactCommType", DbType.String, Consignments[j].UNDGContact.Communication.TypeID);
                            }
                            else
                            {
                                data.AddInParameter(ManifestCmd, "@UNDGContact", DbType.String, "");
                                data.AddInParameter(ManifestCmd, "@UNDGContactNum", DbType.String, "");
                                data.AddInParameter(ManifestCmd, "@UNDGContactCommType", DbType.String, "");
                            }
                            // Remarks come from the declaration, not from the consignment, so
                            // every header row of one call gets the same text.
                            if (XObj.Declaration.AdditionalInformation!=null)
                               data.AddInParameter(ManifestCmd, "@REMARKS", DbType.String, XObj.Declaration.AdditionalInformation.Content);
                            else
                               data.AddInParameter(ManifestCmd, "@REMARKS", DbType.String, "");
                            // Fixed status literal written on every new header row.
                            data.AddInParameter(ManifestCmd, "@BsStatus", DbType.String, "已发送");
                            data.AddInParameter(ManifestCmd, "@SenderOp", DbType.String, Senderop);
                            data.AddInParameter(ManifestCmd, "@SenderHANDPHONE", DbType.String, SenderHandphone);
                            data.AddInParameter(ManifestCmd, "@SENDERFAX", DbType.String, SenderFax);
                            data.AddInParameter(ManifestCmd, "@SENDEREMAIL", DbType.String, SenderEmail);
                            data.AddInParameter(ManifestCmd, "@ErrorText", DbType.String, "");
                            // Taken from the local clock of this process, not from the database
                            // server.
                            data.AddInParameter(ManifestCmd, "@RESAVETIME", DbType.DateTime, DateTime.Now); 
                            data.AddInParameter(ManifestCmd, "@ZipFileName", DbType.String, filename);
                            // The header row has to be inserted before its children and before the
                            // AfterDoc copy, which reads it back inside the same transaction.
                            data.ExecuteNonQuery(ManifestCmd,trans);
                            XmlTransportEquipment[] cntrs = Consignments[j].TransportEquipment;
                            int cj;
                            // Inserts one row per transport equipment entry, each with its own
                            // GUID and linked to the header through BSNO=BillGid. A null
                            // TransportEquipment array throws and rolls back the whole call.
                            for (cj = 0; cj < cntrs.Length; cj++)
                            {
                                ManifestCntrCmd.Parameters.Clear();
                                data.AddInParameter(ManifestCntrCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                                data.AddInParameter(ManifestCntrCmd, "@BSNO", DbType.String, BillGid);
                                data.AddInParameter(ManifestCntrCmd, "@CNTRNO", DbType.String, cntrs[cj].EquipmentIdentification.ID);
                                data.AddInParameter(ManifestCntrCmd, "@CNTRSIZE", DbType.String, cntrs[cj].CharacteristicCode);
                                data.AddInParameter(ManifestCntrCmd, "@CNTRCONSIGNOR", DbType.String, cntrs[cj].SupplierPartyTypeCode);
                                data.AddInParameter(ManifestCntrCmd, "@ISEMPTY", DbType.String, cntrs[cj].FullnessCode);
                                data.AddInParameter(ManifestCntrCmd, "@SEALNO", DbType.String, cntrs[cj].SealID);
                                data.ExecuteNonQuery(ManifestCntrCmd,trans);
                            }
                            XmlConsignmentItem[] Items = Consignments[j].ConsignmentItem;
                            int CIj;
                            // Inserts one row per consignment item, linked to the header in the
                            // same way. ITEMNO is bound as Int16 and PKGS and GROSSWEIGHT as
                            // Decimal, so item values have to convert to those types, or the
                            // insert fails and the whole call rolls back.
                            for (CIj = 0; CIj < Items.Length; CIj++)
                            {
                                ManifestCargoCmd.Parameters.Clear();
                                data.AddInParameter(ManifestCargoCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                                data.AddInParameter(ManifestCargoCmd, "@BSNO", DbType.String, BillGid);
                                data.AddInParameter(ManifestCargoCmd, "@ITEMNO", DbType.Int16, Items[CIj].SequenceNumeric);
                                data.AddInParameter(ManifestCargoCmd, "@PKGS", DbType.Decimal, Items[CIj].ConsignmentItemPackaging.QuantityQuantity);
                                data.AddInParameter(ManifestCargoCmd, "@PKGSTYPE", DbType.String, Items[CIj].ConsignmentItemPackaging.TypeCode);
                                data.AddInParameter(ManifestCargoCmd, "@MARKS", DbType.String, Items[CIj].ConsignmentItemPackaging.MarksNumbers);
                                data.AddInParameter(ManifestCargoCmd, "@GOODSNAME", DbType.String, Items[CIj].Commodity.CargoDescription);
                                data.AddInParameter(ManifestCargoCmd, "@UNDGCode", DbType.String, Items[CIj].Commodity.UNDGCode);
                                data.AddInParameter(ManifestCargoCmd, "@HSCODE", DbType.String, Items[CIj].Commodity.TariffClassificationCode);
                                if (Items[CIj].AdditionalInformation != null)
                                   data.AddInParameter(ManifestCargoCmd, "@REMARKS", DbType.String, Items[CIj].AdditionalInformation.Content);
                                else
                                   data.AddInParameter(ManifestCargoCmd, "@REMARKS", DbType.String,"");
                                data.AddInParameter(ManifestCargoCmd, "@GROSSWEIGHT", DbType.Decimal, Items[CIj].GoodsMeasure.GrossMassMeasure);
                                data.AddInParameter(ManifestCargoCmd, "@CNTRNO", DbType.String, Items[CIj].EquipmentIdentification.ID);
                                data.ExecuteNonQuery(ManifestCargoCmd,trans);
                            }
                            // When AfterDoc is set, an INSERT ... SELECT duplicates the header row
                            // just inserted. The copy gets a new GID, an XmlMessageID of 'A'
                            // followed by the message ID, and an XmlFunctionCode of '0', and every
                            // other column is copied as it is. Example: message ID M1 gives a copy
                            // with XmlMessageID AM1. Only the header is copied, so the duplicate
                            // has no container or cargo rows, because none of them reference its
                            // new GID.
                            if (AfterDoc)
                            {
                                DbCommand DocCmd = data.GetSqlStringCommand("insert into op_custom_manifest(GID,CORPID,XmlMessageID,XmlFunctionCode,XmlMessageType,XmlSenderID,XmlReceiverID,XmlSendTime,XmlVersion,XmlSenderName,XmlExitCustomsOffice,Agent,Carrier,Voyno,TransType,TransID,Vessel,PORTDISCHAGEID,ETADATETIME,ETDDATETIME,MBLNO,CHANGEREASON1,CHANGEREASON2,CHANGEREASON3,TRANSTERMS,HBLNO,KGS,LOADPORTID,LOADPORTDATE,UNLOADPORTID,UNLOADPORTDATE,RECEIPTPLACEID,RECEIPTPLACE,TRANSHIPMENTID,TRANSITDESTINATION,ROUNTCOUNTRYID,GOODCONSIGNEPLACE,FREIGHTPAYMENT,PKGS,KINDPKGS,GROSSWEIGHT,CONSIGNEE,CONSIGNEEADDR,CONSIGNEECITY,CONSIGNEEPRIVEID,CONSIGNEEPRIVENAME,CONSIGNEEPOST,CONSINGEECOUNTRY,SHIPPER,SHIPPERADDR,SHIPPERCITY,SHIPPERPRIVEID,SHIPPERPRIVENAME,SHIPPERPOST,SHIPPERCOUNTRY,NOTIFYPARTY,NOTIFYPARTYADDR,NOTIFYPARTYCITY,NOTIFYPARTYPRIVEID,NOTIFYPARTYPRIVENAME,NOTIFYPARTYPOST,NOTIFYPARTYCOUNTRY,UNDGContact,UNDGContactNum,UNDGContactCommType,REMARKS,BsStatus,SenderOp,SenderHANDPHONE,SENDERFAX,SENDEREMAIL,ErrorText,RESAVETIME,ZipFileName)  " +
"Select @NEWGID,CORPID,'A'+@DOCMESSAGEID,'0',XmlMessageType,XmlSenderID,XmlReceiverID,XmlSendTime,XmlVersion,XmlSenderName,XmlExitCustomsOffice,Agent,Carrier,Voyno,TransType,TransID,Vessel,PORTDISCHAGEID,ETADATETIME,ETDDATETIME,MBLNO,CHANGEREASON1,CHANGEREASON2,CHANGEREASON3,TRANSTERMS,HBLNO,KGS,LOADPORTID,LOADPORTDATE,UNLOADPORTID,UNLOADPORTDATE,RECEIPTPLACEID,RECEIPTPLACE,TRANSHIPMENTID,TRANSITDESTINATION,ROUNTCOUNTRYID,GOODCONSIGNEPLACE,FREIGHTPAYMENT,PKGS,KINDPKGS,GROSSWEIGHT,CONSIGNEE,CONSIGNEEADDR,CONSIGNEECITY,CONSIGNEEPRIVEID,CONSIGNEEPRIVENAME,CONSIGNEEPOST,CONSINGEECOUNTRY,SHIPPER,SHIPPERADDR,SHIPPERCITY,SHIPPERPRIVEID,SHIPPERPRIVENAME,SHIPPERPOST,SHIPPERCOUNTRY,NOTIFYPARTY,NOTIFYPARTYADDR,NOTIFYPARTYCITY,NOTIFYPARTYPRIVEID,NOTIFYPARTYPRIVENAME,NOTIFYPARTYPOST,NOTIFYPARTYCOUNTRY,UNDGContact,UNDGContactNum,UNDGContactCommType,REMARKS,BsStatus,SenderOp,SenderHANDPHONE,SENDERFAX,SENDEREMAIL,ErrorText,RESAVETIME,ZipFileName from op_custom_manifest where GID=@BILLGID ");
                                data.AddInParameter(DocCmd, "@NEWGID", DbType.String, Guid.NewGuid().ToString());
                                data.AddInParameter(DocCmd, "@DOCMESSAGEID", DbType.String, MessageID ?? "");
                                data.AddInParameter(DocCmd, "@BILLGID", DbType.String, BillGid);
                                data.ExecuteNonQuery(DocCmd,trans);
                            }
                             
                        }
                    }
                    // The DBResult is replaced here, and its message is overwritten again after
                    // the using block, so the text returned on success is the one set at the end.
                    d = new DBResult();
                    d.Success = true;
                    d.Message = "成功";
                    // Commit is the last step inside the try, so a failing commit also goes to the
                    // catch.
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Rollback discards every header, container, cargo and copied row of this
                    // call; the early return skips the success fields set after the using block.
                    trans.Rollback();
                    d.Success = false;
                    d.Message = "保存出现错误，请重试或联系系统管理员";
                    return d;
                }
            }
            d.Success = true;
            d.Message = "保存成功";
            return d;
        }
        /// <summary>
        /// Returns the status rows for one bill number that are not yet posted, oldest CREATETIME
        /// first, as indented XML text of a ManifestStatus. Reading has a side effect: each
        /// returned row is set to IsPosted=1 right away, so a second call for the same number
        /// returns only rows added since the first. With no matching rows the result is still the
        /// serialized ManifestStatus, with no entries.
        /// </summary>
        public static string LoadBillStatus(string Mblno)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT CH_ID,MBLNO,CNTRNO,SEALNO,DATESTR,VOYNO,[STATUS],[FILENAME],ISPOSTED,CREATETIME");
            strSql.Append(" FROM op_custom_status ");

            // A null ISPOSTED counts as not posted, so rows inserted without the flag are picked
            // up too.
            strSql.Append(" Where MBLNO=@MBLNO and (ISPOSTED=0 or ISPOSTED is null) ");
            strSql.Append(" order by CREATETIME ");
            DataSet ds = new DataSet();
            Database data = DatabaseFactory.CreateDatabase();
            ManifestStatus Manistatus = new ManifestStatus();
            System.Collections.Generic.List<XmlBillStatus> billlist = new System.Collections.Generic.List<XmlBillStatus>();
            DbCommand cmdSelect = data.GetSqlStringCommand(strSql.ToString());
            // A null bill number is bound as an empty string, which matches only rows whose MBLNO
            // is empty.
            data.AddInParameter(cmdSelect, "@MBLNO", DbType.String, Mblno ?? "");
            // The reader keeps its connection open until this block ends, and the updates below
            // run while it is still open.
            using (IDataReader ObjReader = data.ExecuteReader(cmdSelect))
            {
                // Each update runs as its own command outside any transaction, so rows already
                // marked stay marked even if a later row or the serialization fails.
                DbCommand cmdUpdate = data.GetSqlStringCommand("update op_custom_status set IsPosted=1 where CH_ID=@CH_ID");
                while (ObjReader.Read())
                {
                    XmlBillStatus EachBill = new XmlBillStatus();
                    EachBill.CH_ID = Convert.ToString(ObjReader["CH_ID"]);
                    EachBill.MBLNO = Convert.ToString(ObjReader["MBLNO"]);
                    // A null container number becomes a single space. The other columns go through
                    // Convert.ToString, which turns DBNull into an empty string.
                    if (ObjReader["CNTRNO"]!=DBNull.Value)
                       EachBill.CNTRNO = Convert.ToString(ObjReader["CNTRNO"]);
                    else
                       EachBill.CNTRNO = " ";
                    EachBill.SEALNO = Convert.ToString(ObjReader["SEALNO"]);
                    EachBill.DATESTR = Convert.ToString(ObjReader["DATESTR"]);
                    EachBill.VOYNO = Convert.ToString(ObjReader["VOYNO"]);
                    EachBill.STATUS = Convert.ToString(ObjReader["STATUS"]);
                    EachBill.FILENAME = Convert.ToString(ObjReader["FILENAME"]);
                    billlist.Add(EachBill);
                    //更新发送状态
                    cmdUpdate.Parameters.Clear();
                    // The raw CH_ID value from the row, not its string copy, is bound as Int32 to
                    // select the row to update.
                    data.AddInParameter(cmdUpdate, "@CH_ID", DbType.Int32, ObjReader["CH_ID"]);
                    data.ExecuteNonQuery(cmdUpdate);
                }
                ObjReader.Close();
            }
            Manistatus.BillStatus = billlist;
            if (Manistatus != null)
            {
                string GUID = Guid.NewGuid().ToString();
                // The serialized status goes to a temporary file in the temp folder. It is then
                // loaded back and deleted, and the text is taken from the loaded document.
                string fileName = Path.Combine(Path.GetTempPath(), GUID + ".XML");
                // The writer is closed in finally, so the file is flushed and complete before Load
                // reads it.
                StreamWriter sw = new StreamWriter(fileName);

                try
                {
                    XmlSerializer xSerializer = new XmlSerializer(Manistatus.GetType());
                    xSerializer.Serialize(sw, Manistatus);
                }
                finally
                {
                    sw.Close();
                }
                //打开
                XmlDocument XDoc = new XmlDocument();
                XDoc.Load(fileName);
               
                // The file is deleted only after Load has parsed it into memory, so XDoc no longer
                // depends on it.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                // The text returned is the indented rendering produced by Xml2String, not the
                // bytes of the temporary file.
                return Xml2String(XDoc);
            }
            else
                return "";
        }
        /// <summary>
        /// Renders an XmlDocument as indented text by saving it into a memory stream and reading
        /// that stream back as UTF-8. XmlTextWriter with a null encoding writes UTF-8, which
        /// matches the reader.
        /// </summary>
        public static string Xml2String(XmlDocument XDoc)
        {
            MemoryStream memStream = new MemoryStream();
            XmlTextWriter xtWriter = new XmlTextWriter(memStream, null);
            xtWriter.Formatting = System.Xml.Formatting.Indented;
            XDoc.Save(xtWriter);

            StreamReader strReader = new StreamReader(memStream, System.Text.UTF8Encoding.UTF8);

            // Save leaves the position at the end of the stream; without this rewind ReadToEnd
            // would return an empty string.
            memStream.Position = 0;

            String strRtn = strReader.ReadToEnd();

            strReader.Close();
            memStream.Close();

            return strRtn;
        }
        /// <summary>
        /// Compresses one file into a new archive holding a single entry named after the source
        /// file, at level 6. The whole source is read into one buffer the length of the file, so
        /// memory use grows with file size. A missing source throws FileNotFoundException before
        /// any work starts, and any error after that is reported as false. File.Create overwrites
        /// an existing ZipedFile.
        /// </summary>
        public static bool ZipFile(string FileToZip, string ZipedFile, string Password)
        {
            //如果文件没有找到，则报错
            if (!System.IO.File.Exists(FileToZip))
            {
                throw new System.IO.FileNotFoundException("指定要压缩的文件: " + FileToZip + " 不存在!");
            }
            System.IO.FileStream StreamToZip = null;
            ICSharpCode.SharpZipLib.Zip.ZipOutputStream ZipOutStream = null;
            ICSharpCode.SharpZipLib.Zip.ZipEntry ZipEntry = null;

            bool Result = true;
            try
            {
               
                StreamToZip = System.IO.File.OpenRead(FileToZip);
                byte[] buffer = new byte[StreamToZip.Length];
                StreamToZip.Read(buffer, 0, buffer.Length);
                // The source is closed before the archive is created. The variable is then reused
                // for the output stream, so the finally block closes whichever stream it holds at
                // that point.
                StreamToZip.Close();

                StreamToZip = System.IO.File.Create(ZipedFile);
                ZipOutStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(StreamToZip);

                //创建压缩实体
                ZipEntry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(System.IO.Path.GetFileName(FileToZip));

                ZipEntry.DateTime = System.DateTime.Now;
                // PutNextEntry has to come before Write, because the bytes written afterwards
                // belong to this entry.
                ZipOutStream.PutNextEntry(ZipEntry);
                ZipOutStream.SetLevel(6);
                ZipOutStream.Write(buffer, 0, buffer.Length);
            }
            catch
            {
                // Any exception from reading, creating or writing is swallowed here, and the
                // caller only sees false.
                Result = false;
            }
            finally
            {
                if (ZipEntry != null)
                {
                    ZipEntry = null;
                }
                if (ZipOutStream != null)
                {
                    // Finish writes the archive's closing records, and Close then closes the
                    // underlying file stream as well.
                    ZipOutStream.Finish();
                    ZipOutStream.Close();
                }
                if (StreamToZip != null)
                {
                    StreamToZip.Close();
                    StreamToZip = null;
                }
                GC.Collect();
                GC.Collect(1);

            }
            return Result;
        }
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="FileToZip">源文件（如果是路径必须使用全路径）</param>
        /// <param name="ZipedFile">目标文件（如果是路径必须使用全路径）</param>
        /// <param name="CompressionLevel">压缩质量等级（0-9）</param>
        /// <param name="BlockSize">每次写入大小</param>
        public static bool ZipFile2(string FileToZip, string ZipedFile, int CompressionLevel, int BlockSize)
        {
            //如果文件没有找到，则报错
            if (!System.IO.File.Exists(FileToZip))
            {
                // A missing source throws before any stream is opened and before the target file
                // is created.
                throw new System.IO.FileNotFoundException("The specified file " + FileToZip + " could not be found. Zipping aborderd");
            }

            System.IO.FileStream StreamToZip = new System.IO.FileStream(FileToZip, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.FileStream ZipFile = System.IO.File.Create(ZipedFile);
            ICSharpCode.SharpZipLib.Zip.ZipOutputStream ZipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(ZipFile);
            // The single entry is always named ZippedFile, whatever the source file is called.
            ICSharpCode.SharpZipLib.Zip.ZipEntry ZipEntry = new ICSharpCode.SharpZipLib.Zip.ZipEntry("ZippedFile");
            ZipStream.PutNextEntry(ZipEntry);
            ZipStream.SetLevel(CompressionLevel);
            byte[] buffer = new byte[BlockSize];
            //从源文件中读出一部分数据块
            int sizeRead = StreamToZip.Read(buffer, 0, buffer.Length);
            //向目标压缩文件中写入一部分数据块
            ZipStream.Write(buffer, 0, sizeRead);
            try
            {
                // Copies the source in BlockSize chunks and compares the running total read with
                // the source length. Example: a 10,000-byte file with BlockSize 4096 reads 4096
                // before the loop, then 4096 (total 8192) and 1808 (total 10000), and stops. An
                // empty file reads 0 at first and never enters the loop.
                while (sizeRead < StreamToZip.Length)
                {
                    int sizeToRead = StreamToZip.Read(buffer, 0, buffer.Length);
                    ZipStream.Write(buffer, 0, sizeToRead);
                    sizeRead += sizeToRead;
                }

                // The finally block still runs after this return, so the archive is finished and
                // closed before the caller sees true.
                return true;
            }
            catch (System.Exception ex)
            {
                // Unlike ZipFile, errors reach the caller as exceptions instead of a false result.
                throw ex;
            }
            finally
            {
                // Finish writes the archive's closing records, Close also closes the output file
                // stream, and the source stream is closed last.
                ZipStream.Finish();
                ZipStream.Close();
                StreamToZip.Close();
            }

        }
    }
}
