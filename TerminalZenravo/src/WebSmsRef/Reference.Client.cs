namespace TerminalZenravo.WebSmsRef {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getBalanceResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;

        public getBalanceResponseBody() {
        }

        public getBalanceResponseBody(string @return) {
            this.@return = @return;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getFromListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getFromList", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.getFromListRequestBody Body;


        public getFromListRequest() {
        }

        public getFromListRequest(TerminalZenravo.WebSmsRef.getFromListRequestBody Body) {
            this.Body = Body;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getFromListRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string login;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pass;

        public getFromListRequestBody() {
        }

        public getFromListRequestBody(string login, string pass) {
            this.login = login;
            this.pass = pass;
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getFromListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getFromListResponse", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.getFromListResponseBody Body;

        public getFromListResponse() {
        }

        public getFromListResponse(TerminalZenravo.WebSmsRef.getFromListResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getFromListResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;

        public getFromListResponseBody() {
        }

        public getFromListResponseBody(string @return) {
            this.@return = @return;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getStatusMsgRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getStatusMsg", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.getStatusMsgRequestBody Body;

        public getStatusMsgRequest() {
        }

        public getStatusMsgRequest(TerminalZenravo.WebSmsRef.getStatusMsgRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getStatusMsgRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string login;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pass;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int systemId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int packageId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int userPackageId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int userMessId;

        public getStatusMsgRequestBody() {
        }

        public getStatusMsgRequestBody(string login, string pass, int systemId, int packageId, int userPackageId, int userMessId) {
            this.login = login;
            this.pass = pass;
            this.systemId = systemId;
            this.packageId = packageId;
            this.userPackageId = userPackageId;
            this.userMessId = userMessId;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class getStatusMsgResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getStatusMsgResponse", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.getStatusMsgResponseBody Body;

        public getStatusMsgResponse() {
        }

        public getStatusMsgResponse(TerminalZenravo.WebSmsRef.getStatusMsgResponseBody Body) {
            this.Body = Body;
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class getStatusMsgResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;

        public getStatusMsgResponseBody() {
        }

        public getStatusMsgResponseBody(string @return) {
            this.@return = @return;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class AddSendingNameRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AddSendingName", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.AddSendingNameRequestBody Body;

        public AddSendingNameRequest() {
        }

        public AddSendingNameRequest(TerminalZenravo.WebSmsRef.AddSendingNameRequestBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class AddSendingNameRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string login;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pass;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string senderName;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int code;

        public AddSendingNameRequestBody() {
        }

        public AddSendingNameRequestBody(string login, string pass, string senderName, int code) {
            this.login = login;
            this.pass = pass;
            this.senderName = senderName;
            this.code = code;
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class AddSendingNameResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AddSendingNameResponse", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.AddSendingNameResponseBody Body;

        public AddSendingNameResponse() {
        }

        public AddSendingNameResponse(TerminalZenravo.WebSmsRef.AddSendingNameResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public class AddSendingNameResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;

        public AddSendingNameResponseBody() {
        }

        public AddSendingNameResponseBody(string @return) {
            this.@return = @return;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WebsmsSoapServClient : System.ServiceModel.ClientBase<WebsmsSoapServ>, WebsmsSoapServ {
        
        public WebsmsSoapServClient() {
        }
        
        public WebsmsSoapServClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebsmsSoapServClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebsmsSoapServClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebsmsSoapServClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        sendSMSResponse TerminalZenravo.WebSmsRef.WebsmsSoapServ.sendSMS(sendSMSRequest request) {
            return base.Channel.sendSMS(request);
        }
        
        public string sendSMS(string login, string pass, string fromPhone, string messText, string toPhone, int userMessId, int packageId, string sendDate, int GMT, int test) {
            sendSMSRequest inValue = new sendSMSRequest();
            inValue.Body = new sendSMSRequestBody();
            inValue.Body.login = login;
            inValue.Body.pass = pass;
            inValue.Body.fromPhone = fromPhone;
            inValue.Body.messText = messText;
            inValue.Body.toPhone = toPhone;
            inValue.Body.userMessId = userMessId;
            inValue.Body.packageId = packageId;
            inValue.Body.sendDate = sendDate;
            inValue.Body.GMT = GMT;
            inValue.Body.test = test;
            sendSMSResponse retVal = ((WebsmsSoapServ)(this)).sendSMS(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        sendSMS2Response TerminalZenravo.WebSmsRef.WebsmsSoapServ.sendSMS2(sendSMS2Request request) {
            return base.Channel.sendSMS2(request);
        }
        
        public string sendSMS2(string login, string pass, string fromPhone, string messText, string toPhone, int userMessId, int packageId, string sendDate, int GMT, int test, int validPeriod) {
            sendSMS2Request inValue = new sendSMS2Request();
            inValue.Body = new sendSMS2RequestBody();
            inValue.Body.login = login;
            inValue.Body.pass = pass;
            inValue.Body.fromPhone = fromPhone;
            inValue.Body.messText = messText;
            inValue.Body.toPhone = toPhone;
            inValue.Body.userMessId = userMessId;
            inValue.Body.packageId = packageId;
            inValue.Body.sendDate = sendDate;
            inValue.Body.GMT = GMT;
            inValue.Body.test = test;
            inValue.Body.validPeriod = validPeriod;
            sendSMS2Response retVal = ((WebsmsSoapServ)(this)).sendSMS2(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        sendFlashSMSResponse TerminalZenravo.WebSmsRef.WebsmsSoapServ.sendFlashSMS(sendFlashSMSRequest request) {
            return base.Channel.sendFlashSMS(request);
        }
        
        public string sendFlashSMS(string login, string pass, string fromPhone, string messText, string toPhone, int userMessId, int packageId, string sendDate, int GMT, int test, int validPeriod) {
            sendFlashSMSRequest inValue = new sendFlashSMSRequest();
            inValue.Body = new sendFlashSMSRequestBody();
            inValue.Body.login = login;
            inValue.Body.pass = pass;
            inValue.Body.fromPhone = fromPhone;
            inValue.Body.messText = messText;
            inValue.Body.toPhone = toPhone;
            inValue.Body.userMessId = userMessId;
            inValue.Body.packageId = packageId;
            inValue.Body.sendDate = sendDate;
            inValue.Body.GMT = GMT;
            inValue.Body.test = test;
            inValue.Body.validPeriod = validPeriod;
            sendFlashSMSResponse retVal = ((WebsmsSoapServ)(this)).sendFlashSMS(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getStatusResponse TerminalZenravo.WebSmsRef.WebsmsSoapServ.getStatus(getStatusRequest request) {
            return base.Channel.getStatus(request);
        }
        
        public string getStatus(string login, string pass, int systemId, int packageId, int userPackageId, int userMessId) {
            getStatusRequest inValue = new getStatusRequest();
            inValue.Body = new getStatusRequestBody();
            inValue.Body.login = login;
            inValue.Body.pass = pass;
            inValue.Body.systemId = systemId;
            inValue.Body.packageId = packageId;
            inValue.Body.userPackageId = userPackageId;
            inValue.Body.userMessId = userMessId;
            getStatusResponse retVal = ((WebsmsSoapServ)(this)).getStatus(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getBalanceResponse TerminalZenravo.WebSmsRef.WebsmsSoapServ.getBalance(getBalanceRequest request) {
            return base.Channel.getBalance(request);
        }
        
        public string getBalance(string login, string pass) {
            getBalanceRequest inValue = new getBalanceRequest();
            inValue.Body = new getBalanceRequestBody();
            inValue.Body.login = login;
            inValue.Body.pass = pass;
            getBalanceResponse retVal = ((WebsmsSoapServ)(this)).getBalance(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getFromListResponse TerminalZenravo.WebSmsRef.WebsmsSoapServ.getFromList(getFromListRequest request) {
            return base.Channel.getFromList(request);
        }
        
        public string getFromList(string login, string pass) {
            getFromListRequest inValue = new getFromListRequest();
            inValue.Body = new getFromListRequestBody();
            inValue.Body.login = login;
            inValue.Body.pass = pass;
            getFromListResponse retVal = ((WebsmsSoapServ)(this)).getFromList(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getStatusMsgResponse TerminalZenravo.WebSmsRef.WebsmsSoapServ.getStatusMsg(getStatusMsgRequest request) {
            return base.Channel.getStatusMsg(request);
        }
        
        public string getStatusMsg(string login, string pass, int systemId, int packageId, int userPackageId, int userMessId) {
            getStatusMsgRequest inValue = new getStatusMsgRequest();
            inValue.Body = new getStatusMsgRequestBody();
            inValue.Body.login = login;
            inValue.Body.pass = pass;
            inValue.Body.systemId = systemId;
            inValue.Body.packageId = packageId;
            inValue.Body.userPackageId = userPackageId;
            inValue.Body.userMessId = userMessId;
            getStatusMsgResponse retVal = ((WebsmsSoapServ)(this)).getStatusMsg(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddSendingNameResponse TerminalZenravo.WebSmsRef.WebsmsSoapServ.AddSendingName(AddSendingNameRequest request) {
            return base.Channel.AddSendingName(request);
        }
        
        public string AddSendingName(string login, string pass, string senderName, int code) {
            AddSendingNameRequest inValue = new AddSendingNameRequest();
            inValue.Body = new AddSendingNameRequestBody();
            inValue.Body.login = login;
            inValue.Body.pass = pass;
            inValue.Body.senderName = senderName;
            inValue.Body.code = code;
            AddSendingNameResponse retVal = ((WebsmsSoapServ)(this)).AddSendingName(inValue);
            return retVal.Body.@return;
        }
    }
}
