/*
 * Sends a request carrying one URL through a WCF channel and unpacks the reply. CopySoapClient
 * wraps the URL in GetItemRequest, the CopySoap contract serializes it with XmlSerializer, and the
 * reply's three body parts come back as a result code, an array of FieldInformation and the file
 * bytes.
 */
using System.ServiceModel;
using System.Xml.Serialization;

namespace BRINENOR.Updater.CommonLibrary.SharePoint
{
    // The client of SharePoint's Copy web service (/_vti_bin/Copy.asmx), as a service reference
    // generates it, with the one operation the updater calls: GetItem. The endpoints are the
    // "CopySoap" and "SecureCopySoap" entries of the program's app.config.

    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class FieldInformation
    {
        /// <summary>
        /// Because the operation uses XmlSerializerFormat, these properties are read from XML
        /// attributes of each field element, not from child elements.
        /// </summary>
        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public string InternalName { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>
    /// ConfigurationName is the contract name that endpoint entries in config must give for this
    /// client to find them.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.microsoft.com/sharepoint/soap/", ConfigurationName = "SharePoint.CopySoap")]
    public interface CopySoap
    {
        [OperationContract(Action = "http://schemas.microsoft.com/sharepoint/soap/GetItem", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        GetItemResponse GetItem(GetItemRequest request);
    }

    [MessageContract(WrapperName = "GetItem", WrapperNamespace = "http://schemas.microsoft.com/sharepoint/soap/", IsWrapped = true)]
    public class GetItemRequest
    {
        [MessageBodyMember(Namespace = "http://schemas.microsoft.com/sharepoint/soap/", Order = 0)]
        public string Url;
    }

    [MessageContract(WrapperName = "GetItemResponse", WrapperNamespace = "http://schemas.microsoft.com/sharepoint/soap/", IsWrapped = true)]
    public class GetItemResponse
    {
        /// <summary>
        /// Order fixes the body element sequence (result, then fields, then file data), and this
        /// must match the reply's element order.
        /// </summary>
        [MessageBodyMember(Namespace = "http://schemas.microsoft.com/sharepoint/soap/", Order = 0)]
        public uint GetItemResult;

        [MessageBodyMember(Namespace = "http://schemas.microsoft.com/sharepoint/soap/", Order = 1)]
        public FieldInformation[] Fields;

        /// <summary>
        /// The file arrives base64-encoded in the XML and is decoded into one byte array, so the
        /// whole file is held in memory.
        /// </summary>
        [MessageBodyMember(Namespace = "http://schemas.microsoft.com/sharepoint/soap/", Order = 2)]
        [XmlElement(DataType = "base64Binary")]
        public byte[] Stream;
    }

    public class CopySoapClient : ClientBase<CopySoap>
    {
        /// <summary>
        /// The address passed here replaces the one in the named endpoint entry, while the binding
        /// still comes from config.
        /// </summary>
        public CopySoapClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public uint GetItem(string Url, out FieldInformation[] Fields, out byte[] Stream)
        {
            GetItemResponse response = Channel.GetItem(new GetItemRequest { Url = Url });
            Fields = response.Fields;
            Stream = response.Stream;
            return response.GetItemResult;
        }
    }
}
