#pragma warning disable 1591

namespace EmdeonEligibility2.ITSWebService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="itswsSoap", Namespace="https://its.emdeon.com/PRODUCTION/webservices/")]
    public partial class ITSWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public ITSWS() {
            this.Url = "https://its.emdeon.com/ITS/itsws.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://its.emdeon.com/PRODUCTION/webservices/Authenticate", RequestNamespace="https://its.emdeon.com/PRODUCTION/webservices/", ResponseNamespace="https://its.emdeon.com/PRODUCTION/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ITSReturn Authenticate(string _Login, string _Password) {
            object[] results = this.Invoke("Authenticate", new object[] {
                        _Login,
                        _Password});
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAuthenticate(string _Login, string _Password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Authenticate", new object[] {
                        _Login,
                        _Password}, callback, asyncState);
        }
        
        /// <remarks/>
        public ITSReturn EndAuthenticate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://its.emdeon.com/PRODUCTION/webservices/ChangePassword", RequestNamespace="https://its.emdeon.com/PRODUCTION/webservices/", ResponseNamespace="https://its.emdeon.com/PRODUCTION/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ITSReturn ChangePassword(string _Login, string _Password, string _NewPassword) {
            object[] results = this.Invoke("ChangePassword", new object[] {
                        _Login,
                        _Password,
                        _NewPassword});
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginChangePassword(string _Login, string _Password, string _NewPassword, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangePassword", new object[] {
                        _Login,
                        _Password,
                        _NewPassword}, callback, asyncState);
        }
        
        /// <remarks/>
        public ITSReturn EndChangePassword(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://its.emdeon.com/PRODUCTION/webservices/GetFile", RequestNamespace="https://its.emdeon.com/PRODUCTION/webservices/", ResponseNamespace="https://its.emdeon.com/PRODUCTION/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ITSReturn GetFile(string _Login, string _Password, bool _ArchiveFiles, bool _IncludeAllFiles) {
            object[] results = this.Invoke("GetFile", new object[] {
                        _Login,
                        _Password,
                        _ArchiveFiles,
                        _IncludeAllFiles});
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFile(string _Login, string _Password, bool _ArchiveFiles, bool _IncludeAllFiles, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFile", new object[] {
                        _Login,
                        _Password,
                        _ArchiveFiles,
                        _IncludeAllFiles}, callback, asyncState);
        }
        
        /// <remarks/>
        public ITSReturn EndGetFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://its.emdeon.com/PRODUCTION/webservices/PutFile", RequestNamespace="https://its.emdeon.com/PRODUCTION/webservices/", ResponseNamespace="https://its.emdeon.com/PRODUCTION/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ITSReturn PutFile(string _Login, string _Password, string _Request) {
            object[] results = this.Invoke("PutFile", new object[] {
                        _Login,
                        _Password,
                        _Request});
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPutFile(string _Login, string _Password, string _Request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PutFile", new object[] {
                        _Login,
                        _Password,
                        _Request}, callback, asyncState);
        }
        
        /// <remarks/>
        public ITSReturn EndPutFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://its.emdeon.com/PRODUCTION/webservices/SendRequest", RequestNamespace="https://its.emdeon.com/PRODUCTION/webservices/", ResponseNamespace="https://its.emdeon.com/PRODUCTION/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ITSReturn SendRequest(string _Login, string _Password, string _InputFormat, string _Request) {
            object[] results = this.Invoke("SendRequest", new object[] {
                        _Login,
                        _Password,
                        _InputFormat,
                        _Request});
            return ((ITSReturn)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSendRequest(string _Login, string _Password, string _InputFormat, string _Request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendRequest", new object[] {
                        _Login,
                        _Password,
                        _InputFormat,
                        _Request}, callback, asyncState);
        }
        
        /// <remarks/>
        public ITSReturn EndSendRequest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ITSReturn)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://its.emdeon.com/PRODUCTION/webservices/")]
    public partial class ITSReturn {
        
        private int errorCodeField;
        
        private string responseField;
        
        private ArchiveFile[] filesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Response {
            get {
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ArchiveFile[] Files {
            get {
                return this.filesField;
            }
            set {
                this.filesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://its.emdeon.com/PRODUCTION/webservices/")]
    public partial class ArchiveFile {
        
        private string filenameField;
        
        private string formatField;
        
        private string dataField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Filename {
            get {
                return this.filenameField;
            }
            set {
                this.filenameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    public delegate void AuthenticateCompletedEventHandler(object sender, AuthenticateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    public delegate void ChangePasswordCompletedEventHandler(object sender, ChangePasswordCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    public delegate void GetFileCompletedEventHandler(object sender, GetFileCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    public delegate void PutFileCompletedEventHandler(object sender, PutFileCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    public delegate void SendRequestCompletedEventHandler(object sender, SendRequestCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AuthenticateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal AuthenticateCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ChangePasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal ChangePasswordCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal GetFileCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PutFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal PutFileCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4016")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SendRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal SendRequestCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}

#pragma warning restore 1591
