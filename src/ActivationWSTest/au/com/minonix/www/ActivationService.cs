using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using MinoNix.com.au;

namespace ActivationWSTest.au.com.minonix.www {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "1.1.4322.2032")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActivationServiceSoap", Namespace="http://www.activation.example/")]
    public partial class ActivationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public ActivationService() {
            this.Url = "http://www.activation.example/activation/2/service.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.activation.example/P1ngM3", RequestNamespace="http://www.activation.example/", ResponseNamespace="http://www.activation.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string P1ngM3() {
            object[] results = this.Invoke("P1ngM3", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginP1ngM3(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("P1ngM3", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EndP1ngM3(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [EncryptionExtensionAttribute(Encrypt=EncryptMode.Request, Decrypt=DecryptMode.Response)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.activation.example/Activate", RequestNamespace="http://www.activation.example/", ResponseNamespace="http://www.activation.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Activate(string s1, string s2, string s3, string s4, string s5, string s6, string s7, string s8, out string s9, out string s10) {
            object[] results = this.Invoke("Activate", new object[] {
                        s1,
                        s2,
                        s3,
                        s4,
                        s5,
                        s6,
                        s7,
                        s8});
            s9 = ((string)(results[1]));
            s10 = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginActivate(string s1, string s2, string s3, string s4, string s5, string s6, string s7, string s8, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Activate", new object[] {
                        s1,
                        s2,
                        s3,
                        s4,
                        s5,
                        s6,
                        s7,
                        s8}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndActivate(System.IAsyncResult asyncResult, out string s9, out string s10) {
            object[] results = this.EndInvoke(asyncResult);
            s9 = ((string)(results[1]));
            s10 = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [EncryptionExtensionAttribute(Encrypt=EncryptMode.Request, Decrypt=DecryptMode.Response)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.activation.example/Test", RequestNamespace="http://www.activation.example/", ResponseNamespace="http://www.activation.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Test(string test) {
            object[] results = this.Invoke("Test", new object[] {
                        test});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTest(string test, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Test", new object[] {
                        test}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndTest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.activation.example/dbTest", RequestNamespace="http://www.activation.example/", ResponseNamespace="http://www.activation.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string dbTest() {
            object[] results = this.Invoke("dbTest", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegindbTest(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("dbTest", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EnddbTest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
