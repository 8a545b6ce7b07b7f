namespace TerminalZenravo.WebSmsRef {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class sendSMSRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="sendSMS", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.sendSMSRequestBody Body;
        
        public sendSMSRequest() {
        }
        
        public sendSMSRequest(TerminalZenravo.WebSmsRef.sendSMSRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class sendSMSRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string login;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pass;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string fromPhone;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string messText;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string toPhone;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int userMessId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int packageId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string sendDate;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int GMT;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public int test;
        
        public sendSMSRequestBody() {
        }
        
        public sendSMSRequestBody(string login, string pass, string fromPhone, string messText, string toPhone, int userMessId, int packageId, string sendDate, int GMT, int test) {
            this.login = login;
            this.pass = pass;
            this.fromPhone = fromPhone;
            this.messText = messText;
            this.toPhone = toPhone;
            this.userMessId = userMessId;
            this.packageId = packageId;
            this.sendDate = sendDate;
            this.GMT = GMT;
            this.test = test;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class sendSMSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="sendSMSResponse", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.sendSMSResponseBody Body;
        
        public sendSMSResponse() {
        }
        
        public sendSMSResponse(TerminalZenravo.WebSmsRef.sendSMSResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class sendSMSResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
        
        public sendSMSResponseBody() {
        }
        
        public sendSMSResponseBody(string @return) {
            this.@return = @return;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class sendSMS2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="sendSMS2", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.sendSMS2RequestBody Body;
        
        public sendSMS2Request() {
        }
        
        public sendSMS2Request(TerminalZenravo.WebSmsRef.sendSMS2RequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class sendSMS2RequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string login;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pass;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string fromPhone;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string messText;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string toPhone;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int userMessId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int packageId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string sendDate;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int GMT;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public int test;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public int validPeriod;
        
        public sendSMS2RequestBody() {
        }
        
        public sendSMS2RequestBody(string login, string pass, string fromPhone, string messText, string toPhone, int userMessId, int packageId, string sendDate, int GMT, int test, int validPeriod) {
            this.login = login;
            this.pass = pass;
            this.fromPhone = fromPhone;
            this.messText = messText;
            this.toPhone = toPhone;
            this.userMessId = userMessId;
            this.packageId = packageId;
            this.sendDate = sendDate;
            this.GMT = GMT;
            this.test = test;
            this.validPeriod = validPeriod;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class sendSMS2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="sendSMS2Response", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.sendSMS2ResponseBody Body;
        
        public sendSMS2Response() {
        }
        
        public sendSMS2Response(TerminalZenravo.WebSmsRef.sendSMS2ResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class sendSMS2ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
        
        public sendSMS2ResponseBody() {
        }
        
        public sendSMS2ResponseBody(string @return) {
            this.@return = @return;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class sendFlashSMSRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="sendFlashSMS", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.sendFlashSMSRequestBody Body;
        
        public sendFlashSMSRequest() {
        }
        
        public sendFlashSMSRequest(TerminalZenravo.WebSmsRef.sendFlashSMSRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class sendFlashSMSRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string login;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pass;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string fromPhone;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string messText;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string toPhone;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int userMessId;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int packageId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string sendDate;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public int GMT;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public int test;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public int validPeriod;
        
        public sendFlashSMSRequestBody() {
        }
        
        public sendFlashSMSRequestBody(string login, string pass, string fromPhone, string messText, string toPhone, int userMessId, int packageId, string sendDate, int GMT, int test, int validPeriod) {
            this.login = login;
            this.pass = pass;
            this.fromPhone = fromPhone;
            this.messText = messText;
            this.toPhone = toPhone;
            this.userMessId = userMessId;
            this.packageId = packageId;
            this.sendDate = sendDate;
            this.GMT = GMT;
            this.test = test;
            this.validPeriod = validPeriod;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class sendFlashSMSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="sendFlashSMSResponse", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.sendFlashSMSResponseBody Body;
        
        public sendFlashSMSResponse() {
        }
        
        public sendFlashSMSResponse(TerminalZenravo.WebSmsRef.sendFlashSMSResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class sendFlashSMSResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
        
        public sendFlashSMSResponseBody() {
        }
        
        public sendFlashSMSResponseBody(string @return) {
            this.@return = @return;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getStatus", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.getStatusRequestBody Body;
        
        public getStatusRequest() {
        }
        
        public getStatusRequest(TerminalZenravo.WebSmsRef.getStatusRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class getStatusRequestBody {
        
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
        
        public getStatusRequestBody() {
        }
        
        public getStatusRequestBody(string login, string pass, int systemId, int packageId, int userPackageId, int userMessId) {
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
    public partial class getStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getStatusResponse", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.getStatusResponseBody Body;
        
        public getStatusResponse() {
        }
        
        public getStatusResponse(TerminalZenravo.WebSmsRef.getStatusResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class getStatusResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
        
        public getStatusResponseBody() {
        }
        
        public getStatusResponseBody(string @return) {
            this.@return = @return;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getBalanceRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getBalance", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.getBalanceRequestBody Body;
        
        public getBalanceRequest() {
        }
        
        public getBalanceRequest(TerminalZenravo.WebSmsRef.getBalanceRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class getBalanceRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string login;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string pass;
        
        public getBalanceRequestBody() {
        }
        
        public getBalanceRequestBody(string login, string pass) {
            this.login = login;
            this.pass = pass;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getBalanceResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getBalanceResponse", Namespace="http://ws.com/", Order=0)]
        public TerminalZenravo.WebSmsRef.getBalanceResponseBody Body;
        
        public getBalanceResponse() {
        }
        
        public getBalanceResponse(TerminalZenravo.WebSmsRef.getBalanceResponseBody Body) {
            this.Body = Body;
        }
    }
}
