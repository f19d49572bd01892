/*
 * Client proxy for a SOAP web service with two operations. Licencas sends a HASP id and a version
 * and returns a string; AplicacoesImagens sends a version and returns a DataSet. Each operation
 * has a blocking form built on Invoke and an event-based form. In the event-based form, the Async
 * method starts InvokeAsync, and its completion callback raises the matching Completed event with
 * an event-args object that holds the raw result array. The endpoint URL is read from the
 * application settings when the proxy is built.
 */
namespace LicencasFENLARIA.JALRIDORWebService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="wsLicencasSoap", Namespace="http://tempuri.org/")]
    public partial class wsLicencas : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Created on the first LicencasAsync call and reused afterwards; it routes InvokeAsync's
        /// completion to OnLicencasOperationCompleted.
        /// </summary>
        private System.Threading.SendOrPostCallback LicencasOperationCompleted;
        
        private System.Threading.SendOrPostCallback AplicacoesImagensOperationCompleted;
        
        /// <summary>
        /// The URL is taken from the settings value at construction, and setting Url afterwards
        /// points the same proxy elsewhere.
        /// </summary>
        public wsLicencas() {
            this.Url = global::LicencasFENLARIA.Properties.Settings.Default.LicencasFENLARIA_JALRIDORWebService_Service;
        }
        
        /// <summary>
        /// Raised through the synchronisation context that was current when LicencasAsync was
        /// called, so a call started on a Windows Forms UI thread reports back on that thread.
        /// </summary>
        public event LicencasCompletedEventHandler LicencasCompleted;
        
        public event AplicacoesImagensCompletedEventHandler AplicacoesImagensCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Licencas", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Licencas(string haspid, int versao) {
            // Invoke blocks until the reply arrives and throws on a SOAP fault or a transport
            // error; the response's single return value is the first element of the array.
            object[] results = this.Invoke("Licencas", new object[] {
                        haspid,
                        versao});
            return ((string)(results[0]));
        }
        
        public void LicencasAsync(string haspid, int versao) {
            if ((this.LicencasOperationCompleted == null)) {
                this.LicencasOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLicencasOperationCompleted);
            }
            // Returns at once, and the reply or its error arrives later through LicencasCompleted.
            this.InvokeAsync("Licencas", new object[] {
                        haspid,
                        versao}, this.LicencasOperationCompleted, null);
        }
        
        private void OnLicencasOperationCompleted(object arg) {
            // With no handler attached, the result is dropped, errors included.
            if ((this.LicencasCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LicencasCompleted(this, new LicencasCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AplicacoesImagens", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet AplicacoesImagens(int versao) {
            // Same blocking pattern as Licencas, with the DataSet as the single return value.
            object[] results = this.Invoke("AplicacoesImagens", new object[] {
                        versao});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void AplicacoesImagensAsync(int versao) {
            if ((this.AplicacoesImagensOperationCompleted == null)) {
                this.AplicacoesImagensOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAplicacoesImagensOperationCompleted);
            }
            this.InvokeAsync("AplicacoesImagens", new object[] {
                        versao}, this.AplicacoesImagensOperationCompleted, null);
        }
        
        private void OnAplicacoesImagensOperationCompleted(object arg) {
            // As for Licencas, with no subscriber the reply is dropped.
            if ((this.AplicacoesImagensCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AplicacoesImagensCompleted(this, new AplicacoesImagensCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    public delegate void LicencasCompletedEventHandler(object sender, LicencasCompletedEventArgs e);
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LicencasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Holds the invoke results as received, and only the first element is ever read.
        /// </summary>
        private object[] results;
        
        internal LicencasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                // Rethrows the call's error wrapped in another exception, or throws when the call
                // was cancelled, so a handler should check Error and Cancelled first.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    public delegate void AplicacoesImagensCompletedEventHandler(object sender, AplicacoesImagensCompletedEventArgs e);
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AplicacoesImagensCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AplicacoesImagensCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Same check as LicencasCompletedEventArgs.Result before the cast.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }
}
