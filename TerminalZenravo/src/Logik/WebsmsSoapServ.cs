/*
 * Declares two enums and a WCF service contract for a SOAP SMS web service. Each of the contract's
 * eight operations takes one request message and returns its matching response message. WCF sends
 * each call with the SOAP Action on its OperationContract and expects the reply under the
 * ReplyAction.
 */
using System;

#pragma warning disable
namespace TerminalZenravo.Logik
{
    /// <summary>
    /// NotInited is the first member, so it is the default value (0) of any SingleInstanceModes
    /// field that is never assigned.
    /// </summary>
    public enum SingleInstanceModes
    {
        NotInited, ForEveryUser
    }
}
namespace TerminalZenravo.Logik.SimpleJSON { public enum JSONBinaryTag
{
    /// <summary>
    /// Numbering starts at 1, so a zero value matches no tag.
    /// </summary>
    Array = 1,
    Class = 2,
    Value = 3,
    IntValue = 4,
    DoubleValue = 5,
    BoolValue = 6,
    FloatValue = 7
} }namespace TerminalZenravo.WebSmsRef
{
    /// <summary>
    /// WCF uses ConfigurationName as the key to find this contract's client endpoint in application
    /// configuration, so renaming it breaks that lookup.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://ws.com/", ConfigurationName="WebSmsRef.WebsmsSoapServ")]
    public interface WebsmsSoapServ
    {
        /// <summary>
        /// Every operation is request-reply. The Action names the outgoing message and the
        /// ReplyAction must match the service's response, so both strings have to stay identical to
        /// the service's definitions.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://ws.com/WebsmsSoapServ/sendSMSRequest", ReplyAction="http://ws.com/WebsmsSoapServ/sendSMSResponse")]
        TerminalZenravo.WebSmsRef.sendSMSResponse sendSMS(TerminalZenravo.WebSmsRef.sendSMSRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://ws.com/WebsmsSoapServ/sendSMS2Request", ReplyAction="http://ws.com/WebsmsSoapServ/sendSMS2Response")]
        TerminalZenravo.WebSmsRef.sendSMS2Response sendSMS2(TerminalZenravo.WebSmsRef.sendSMS2Request request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://ws.com/WebsmsSoapServ/sendFlashSMSRequest", ReplyAction="http://ws.com/WebsmsSoapServ/sendFlashSMSResponse")]
        TerminalZenravo.WebSmsRef.sendFlashSMSResponse sendFlashSMS(TerminalZenravo.WebSmsRef.sendFlashSMSRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://ws.com/WebsmsSoapServ/getStatusRequest", ReplyAction="http://ws.com/WebsmsSoapServ/getStatusResponse")]
        TerminalZenravo.WebSmsRef.getStatusResponse getStatus(TerminalZenravo.WebSmsRef.getStatusRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://ws.com/WebsmsSoapServ/getBalanceRequest", ReplyAction="http://ws.com/WebsmsSoapServ/getBalanceResponse")]
        TerminalZenravo.WebSmsRef.getBalanceResponse getBalance(TerminalZenravo.WebSmsRef.getBalanceRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://ws.com/WebsmsSoapServ/getFromListRequest", ReplyAction="http://ws.com/WebsmsSoapServ/getFromListResponse")]
        TerminalZenravo.WebSmsRef.getFromListResponse getFromList(TerminalZenravo.WebSmsRef.getFromListRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://ws.com/WebsmsSoapServ/getStatusMsgRequest", ReplyAction="http://ws.com/WebsmsSoapServ/getStatusMsgResponse")]
        TerminalZenravo.WebSmsRef.getStatusMsgResponse getStatusMsg(TerminalZenravo.WebSmsRef.getStatusMsgRequest request);
        
        /// <summary>
        /// Unlike the other operations, this name starts with a capital letter, and its Action
        /// strings keep that exact casing.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://ws.com/WebsmsSoapServ/AddSendingNameRequest", ReplyAction="http://ws.com/WebsmsSoapServ/AddSendingNameResponse")]
        TerminalZenravo.WebSmsRef.AddSendingNameResponse AddSendingName(TerminalZenravo.WebSmsRef.AddSendingNameRequest request);
    }
}
