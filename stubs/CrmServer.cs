// Stand-in for the CRM server's web service (crmservice.asmx), which these machines lack.
// "mono CrmServer.exe PORT" listens on http://127.0.0.1:PORT/ and answers a POST to
// /mscrmservices/2006/crmservice.asmx whose SOAP body is an Execute of a WhoAmIRequest with a
// WhoAmIResponse carrying the user id made at start; any other request gets a SOAP fault.
using System;
using System.Net;
using System.Xml.Linq;

class CrmServer
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Crm = "http://schemas.microsoft.com/crm/2006/WebServices";
    static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

    static void Main(string[] args)
    {
        Guid userId = Guid.NewGuid();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("CRM stand-in on http://127.0.0.1:" + args[0] + "/, user " + userId);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            XElement answer;
            // Only the SOAP body is checked and credentials are never looked at, whereas the real
            // CRM web service demands Windows authentication and turns away a call without valid
            // credentials.
            if (IsWhoAmI(context.Request))
            {
                answer = new XElement(Crm + "ExecuteResponse",
                    new XElement(Crm + "Response", new XAttribute(Xsi + "type", "WhoAmIResponse"),
                        new XElement(Crm + "UserId", userId)));
            }
            else
            {
                context.Response.StatusCode = 500;
                answer = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Client"),
                    new XElement("faultstring", "Only the Execute of a WhoAmIRequest is served"));
            }

            XDocument envelope = new XDocument(new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap), new XAttribute(XNamespace.Xmlns + "xsi", Xsi),
                new XElement(Soap + "Body", answer)));
            context.Response.ContentType = "text/xml; charset=utf-8";
            envelope.Save(context.Response.OutputStream);
            context.Response.Close();
        }
    }

    static bool IsWhoAmI(HttpListenerRequest request)
    {
        if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/mscrmservices/2006/crmservice.asmx")
            return false;
        try
        {
            XElement body = XDocument.Load(request.InputStream).Root.Element(Soap + "Body");
            string type = (string)body.Element(Crm + "Execute").Element(Crm + "Request").Attribute(Xsi + "type");
            return type != null && (type == "WhoAmIRequest" || type.EndsWith(":WhoAmIRequest"));
        }
        catch (Exception)
        {
            return false;
        }
    }
}
