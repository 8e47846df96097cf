// Stand-in for the product maker's activation (licence) web service, which cannot be had: the
// SOAP 1.1 endpoint that ActivationWSTest.au.com.minonix.www.ActivationService (018) calls.
// It answers Activate, the one operation the product calls (document/literal wrapped, namespace
// http://www.activation.example/), with its values encrypted both ways by
// EncryptionExtension.CryptEncryptHelper as the proxy's EncryptionExtension expects. It ALWAYS
// refuses the activation.
//   mono activationserver.exe [url]   (default $HIP_ACTIVATION_URL, else the URL below)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using MinoNix.com.au;

public static class ActivationServer
{
    const string DefaultUrl = "http://localhost:8731/activation/2/service.asmx";
    const string Ns = "http://www.activation.example/";
    const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

    public static int Main(string[] args)
    {
        string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("HIP_ACTIVATION_URL");
        if (string.IsNullOrEmpty(url)) url = DefaultUrl;
        Uri uri = new Uri(url);
        HttpListener listener = new HttpListener();
        // Listen at the root and check the path ourselves: a prefix must end with '/'.
        listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
        listener.Start();
        Console.WriteLine("activation server stand-in listening on {0} (refuses every activation)", uri);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try { Handle(context, uri.AbsolutePath); }
            catch (Exception e) { Console.WriteLine("{0:u} error: {1}", DateTime.UtcNow, e.Message); }
            finally { context.Response.Close(); }
        }
    }

    static string Decrypt(string cipher)
    {
        return EncryptionExtension.CryptEncryptHelper.DecryptBase64StringToString(cipher) ?? "";
    }

    static string Encrypt(string plain)
    {
        return EncryptionExtension.CryptEncryptHelper.EncryptStringToBase64String(plain);
    }

    static void Handle(HttpListenerContext context, string path)
    {
        HttpListenerRequest request = context.Request;
        string log = string.Format("{0:u} {1} {2} {3}", DateTime.UtcNow, request.RemoteEndPoint, request.HttpMethod, request.Url.AbsolutePath);
        if (!string.Equals(request.Url.AbsolutePath, path, StringComparison.OrdinalIgnoreCase))
        {
            context.Response.StatusCode = 404;
            Console.WriteLine("{0} -> 404", log);
            return;
        }
        string op = null, fault;
        XmlElement method = null;
        try
        {
            XmlDocument document = new XmlDocument();
            document.Load(request.InputStream);
            XmlNamespaceManager nsm = new XmlNamespaceManager(document.NameTable);
            nsm.AddNamespace("soap", SoapNs);
            XmlNode body = document.SelectSingleNode("/soap:Envelope/soap:Body", nsm);
            if (body != null)
                foreach (XmlNode child in body.ChildNodes)
                    if (method == null && child is XmlElement) method = (XmlElement)child;
            string action = (request.Headers["SOAPAction"] ?? "").Trim('"', ' ');
            op = action.Length > 0 ? action : (method != null && method.NamespaceURI == Ns ? Ns + method.LocalName : "");
        }
        catch (XmlException e) { op = ""; log += " (bad XML: " + e.Message + ")"; }

        if (op == Ns + "Activate" && method != null && method.LocalName == "Activate")
        {
            string[] s = new string[9];
            for (int i = 1; i <= 8; i++) s[i] = Decrypt(Field(method, "s" + i));
            string reason = string.Format("Activation refused for {0} {1}: this activation server accepts no registration key.", s[1], s[2]);
            Reply(context, string.Format("{0} Activate wire s1='{1}' -> name='{2}' email='{3}' key='{4}' mac='{5}' volume='{6}' version='{7}' machine='{8}' product='{9}': refused",
                log, Field(method, "s1"), s[1], s[2], s[3], s[4], s[5], s[6], s[7], s[8]), reason);
            return;
        }
        fault = op.Length == 0 ? "The request names no SOAP operation."
            : string.Format("Server did not recognize the value of HTTP Header SOAPAction: {0}.", op);
        context.Response.StatusCode = 500;
        Write(context, "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + SecurityElementEscape(fault) + "</faultstring></soap:Fault>");
        Console.WriteLine("{0} '{1}' -> SOAP Fault", log, op);
    }

    static string Field(XmlElement method, string name)
    {
        XmlNode node = method[name, Ns];
        return node == null ? "" : node.InnerText;
    }

    // Writes the ActivateResponse: ActivateResult false, s9 empty and s10 the reason, the values
    // encrypted (Base64, so no escaping is needed).
    static void Reply(HttpListenerContext context, string log, string reason)
    {
        context.Response.StatusCode = 200;
        Write(context, string.Format("<ActivateResponse xmlns=\"{0}\"><ActivateResult>{1}</ActivateResult><s9 /><s10>{2}</s10></ActivateResponse>",
            Ns, Encrypt("false"), Encrypt(reason)));
        Console.WriteLine("{0} -> 200", log);
    }

    static string SecurityElementEscape(string text)
    {
        return System.Security.SecurityElement.Escape(text);
    }

    static void Write(HttpListenerContext context, string bodyXml)
    {
        byte[] bytes = new UTF8Encoding(false).GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs
            + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" + bodyXml + "</soap:Body></soap:Envelope>");
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }
}
