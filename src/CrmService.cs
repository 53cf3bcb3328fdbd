using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace SnapSetup
{
    /// <summary>
    /// Client proxy of the CRM 2006 web service (crmservice.asmx). The caller sets Url and
    /// Credentials; Execute sends one request and returns the server's response.
    /// </summary>
    [WebServiceBinding(Name = "CrmServiceSoap", Namespace = CrmService.CrmNamespace)]
    public class CrmService : SoapHttpClientProtocol
    {
        public const string CrmNamespace = "http://schemas.microsoft.com/crm/2006/WebServices";

        [SoapDocumentMethod(CrmNamespace + "/Execute", RequestNamespace = CrmNamespace, ResponseNamespace = CrmNamespace,
            Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Response")]
        public Response Execute(Request Request)
        {
            return (Response)Invoke("Execute", new object[] { Request })[0];
        }
    }

    /// <summary>
    /// Base of the requests that CrmService.Execute sends.
    /// </summary>
    [XmlInclude(typeof(WhoAmIRequest))]
    [XmlType(Namespace = CrmService.CrmNamespace)]
    public abstract class Request
    {
    }

    /// <summary>
    /// Asks the server which user the call is made as.
    /// </summary>
    [XmlType(Namespace = CrmService.CrmNamespace)]
    public class WhoAmIRequest : Request
    {
    }

    /// <summary>
    /// Base of the responses that CrmService.Execute returns.
    /// </summary>
    [XmlInclude(typeof(WhoAmIResponse))]
    [XmlType(Namespace = CrmService.CrmNamespace)]
    public abstract class Response
    {
    }

    /// <summary>
    /// The server's answer to a WhoAmIRequest.
    /// </summary>
    [XmlType(Namespace = CrmService.CrmNamespace)]
    public class WhoAmIResponse : Response
    {
    }
}
