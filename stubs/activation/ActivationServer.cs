// Stand-in for the product maker's activation (licence) web service, which cannot be had: the
// SOAP 1.1 endpoint that ActivationWSTest.au.com.minonix.www.ActivationService (018) calls.
// It answers P1ngM3, Activate, Test and dbTest (document/literal wrapped, namespace
// http://www.activation.example/), with the values of Activate and Test encrypted both ways by
// EncryptionExtension.CryptEncryptHelper as the proxy's EncryptionExtension expects. It ALWAYS
// refuses an activation (DESIGN.md, "Licence and trial").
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
        return plain.Length == 0 ? "" : EncryptionExtension.CryptEncryptHelper.EncryptStringToBase64String(plain);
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

        switch (op.StartsWith(Ns) && method != null && method.LocalName == op.Substring(Ns.Length) ? method.LocalName : "")
        {
            case "P1ngM3":
                Reply(context, log + " P1ngM3", "P1ngM3", false, "Activation server stand-in is alive.");
                return;
            case "dbTest":
                Reply(context, log + " dbTest", "dbTest", false, "Activation server stand-in: there is no database.");
                return;
            case "Test":
            {
                string wire = Field(method, "test");
                Reply(context, string.Format("{0} Test wire test='{1}' -> '{2}'", log, wire, Decrypt(wire)), "Test", true, "Test: " + Decrypt(wire));
                return;
            }
            case "Activate":
            {
                string[] s = new string[9];
                for (int i = 1; i <= 8; i++) s[i] = Decrypt(Field(method, "s" + i));
                string reason = string.Format("Activation refused for {0} {1}: this activation server accepts no registration key.", s[1], s[2]);
                Reply(context, string.Format("{0} Activate wire s1='{1}' -> name='{2}' email='{3}' key='{4}' mac='{5}' volume='{6}' version='{7}' machine='{8}' product='{9}': refused",
                    log, Field(method, "s1"), s[1], s[2], s[3], s[4], s[5], s[6], s[7], s[8]), "Activate", true, "false", "s9", "", "s10", reason);
                return;
            }
            default:
                fault = op.Length == 0 ? "The request names no SOAP operation."
                    : string.Format("Server did not recognize the value of HTTP Header SOAPAction: {0}.", op);
                context.Response.StatusCode = 500;
                Write(context, "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + SecurityElementEscape(fault) + "</faultstring></soap:Fault>");
                Console.WriteLine("{0} '{1}' -> SOAP Fault", log, op);
                return;
        }
    }

    static string Field(XmlElement method, string name)
    {
        XmlNode node = method[name, Ns];
        return node == null ? "" : node.InnerText;
    }

    // Writes <opResponse><opResult>result</opResult>[<name>value</name>...]</opResponse>;
    // encrypted: every non-empty value is encrypted (an empty element carries no text to encrypt).
    static void Reply(HttpListenerContext context, string log, string op, bool encrypted, string result, params string[] outs)
    {
        StringBuilder xml = new StringBuilder();
        xml.AppendFormat("<{0}Response xmlns=\"{1}\">", op, Ns);
        for (int i = -2; i < outs.Length; i += 2)
        {
            string name = i < 0 ? op + "Result" : outs[i], value = i < 0 ? result : outs[i + 1];
            if (encrypted) value = Encrypt(value);
            xml.Append(value.Length == 0 ? string.Format("<{0} />", name) : string.Format("<{0}>{1}</{0}>", name, SecurityElementEscape(value)));
        }
        xml.AppendFormat("</{0}Response>", op);
        context.Response.StatusCode = 200;
        Write(context, xml.ToString());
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
