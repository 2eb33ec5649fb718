// Stand-in for SharePoint's Copy web service (/_vti_bin/Copy.asmx; SharePoint can't be had here):
// its GetItem operation as SOAP 1.1 over HTTP on 127.0.0.1, serving the files of a local folder
// as the site's documents (a document's URL path is its path under the folder). A document that
// is not there comes back without content, and its GetItemResult stays 0.
using System;
using System.IO;
using System.ServiceModel;
using System.Xml.Serialization;

namespace SharePointCopyService
{
    [XmlType(Namespace = CopyService.Soap)]
    public class FieldInformation
    {
        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public string InternalName { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    [MessageContract(WrapperName = "GetItem", WrapperNamespace = CopyService.Soap, IsWrapped = true)]
    public class GetItemRequest
    {
        [MessageBodyMember(Namespace = CopyService.Soap, Order = 0)]
        public string Url;
    }

    [MessageContract(WrapperName = "GetItemResponse", WrapperNamespace = CopyService.Soap, IsWrapped = true)]
    public class GetItemResponse
    {
        [MessageBodyMember(Namespace = CopyService.Soap, Order = 0)]
        public uint GetItemResult;

        [MessageBodyMember(Namespace = CopyService.Soap, Order = 1)]
        public FieldInformation[] Fields;

        [MessageBodyMember(Namespace = CopyService.Soap, Order = 2)]
        [XmlElement(DataType = "base64Binary")]
        public byte[] Stream;
    }

    [ServiceContract(Namespace = CopyService.Soap)]
    public interface ICopy
    {
        [OperationContract(Action = CopyService.Soap + "GetItem")]
        [XmlSerializerFormat(SupportFaults = true)]
        GetItemResponse GetItem(GetItemRequest request);
    }

    public class CopyService : ICopy
    {
        public const string Soap = "http://schemas.microsoft.com/sharepoint/soap/";
        private static string site;

        /// <summary>Serves <paramref name="folder"/> at http://127.0.0.1:PORT/_vti_bin/Copy.asmx.</summary>
        public static ServiceHost Start(int port, string folder)
        {
            site = folder;
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = 104857600 };
            var host = new ServiceHost(typeof(CopyService));
            host.AddServiceEndpoint(typeof(ICopy), binding, "http://127.0.0.1:" + port + "/_vti_bin/Copy.asmx");
            host.Open();
            return host;
        }

        public GetItemResponse GetItem(GetItemRequest request)
        {
            string path = Path.Combine(site, Uri.UnescapeDataString(new Uri(request.Url).AbsolutePath).TrimStart('/'));
            var response = new GetItemResponse { Fields = new FieldInformation[0] };
            if (File.Exists(path))
            {
                response.Stream = File.ReadAllBytes(path);
                response.Fields = new[] { new FieldInformation { DisplayName = "Name", InternalName = "FileLeafRef", Value = Path.GetFileName(path) } };
            }
            return response;
        }
    }
}
