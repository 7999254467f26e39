/*
 * Calls the SOAP registration service: each method packs its in-parameters into an object array,
 * calls Invoke with the operation name, and unpacks the returned array. In that array, slot 0 is
 * the int result and the out strings follow in declared order. WSWebService creates a new proxy
 * for each call, and lets network errors raised by Invoke pass up to its callers.
 */
namespace Activate.WS3SoftRegister {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Client proxy of the registration web service, SoftRegister.asmx. Every operation returns
    /// 0 for success.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SoftRegisterSoap", Namespace="http://tempuri.org/")]
    public partial class SoftRegister : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public SoftRegister() {
            // Read from application settings each time a proxy is built, so the endpoint can be
            // changed in the configuration file without rebuilding.
            this.Url = global::Activate.Properties.Settings.Default.Activate_WS3SoftRegister_SoftRegister;
        }
        
        /// <summary>Activates a serial with this machine's license request code.</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/OnlineActivate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int OnlineActivate(string sn, string installSN, string requestCode, out string response, out string message) {
            // The array must follow the declared order of the in-parameters, since Invoke matches
            // them by position; it throws SoapException for a service fault and WebException when
            // the host can't be reached.
            object[] results = this.Invoke("OnlineActivate", new object[] {
                        sn,
                        installSN,
                        requestCode});
            // results[0] is the return value and the out values follow in order: an answer of {0,
            // "R", "M"} gives response "R", message "M" and returns 0.
            response = ((string)(results[1]));
            message = ((string)(results[2]));
            return ((int)(results[0]));
        }
        
        /// <summary>Enrols a user: 0 enrolled, 1 already enrolled, 2 e-mail refused.</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegisterUser", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RegisterUser(string email, string password, string sn, string lang, out string info) {
            // Four in-parameters are sent; RegisterOnline maps any result outside 0 to 2 to -1.
            object[] results = this.Invoke("RegisterUser", new object[] {
                        email,
                        password,
                        sn,
                        lang});
            info = ((string)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <summary>Logs in an enrolled user.</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LoginUser", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int LoginUser(string email, string password, string sn, out string info) {
            object[] results = this.Invoke("LoginUser", new object[] {
                        email,
                        password,
                        sn});
            info = ((string)(results[1]));
            return ((int)(results[0]));
        }
        
        /// <summary>Activates a serial for an enrolled or logged-in user.</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateUser", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ActivateUser(string info, string sn, string requestCode, out string response, out string message) {
            // Same array layout as OnlineActivate, with the info string from RegisterUser or
            // LoginUser sent first in place of installSN.
            object[] results = this.Invoke("ActivateUser", new object[] {
                        info,
                        sn,
                        requestCode});
            response = ((string)(results[1]));
            message = ((string)(results[2]));
            // The cast unboxes slot 0 as an int; SaveActivation treats any non-zero result as
            // failure and returns it unchanged.
            return ((int)(results[0]));
        }
    }
}
