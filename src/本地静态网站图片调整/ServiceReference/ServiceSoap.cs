namespace 本地静态网站图片调整.ServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference.ServiceSoap")]
    public interface ServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SubmitCertification", ReplyAction="*")]
        SubmitCertificationResponse SubmitCertification(SubmitCertificationRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SubmitCertification", ReplyAction="*")]
        System.IAsyncResult BeginSubmitCertification(SubmitCertificationRequest request, System.AsyncCallback callback, object asyncState);

        SubmitCertificationResponse EndSubmitCertification(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/InspectionAuthorizationStatus", ReplyAction="*")]
        InspectionAuthorizationStatusResponse InspectionAuthorizationStatus(InspectionAuthorizationStatusRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InspectionAuthorizationStatus", ReplyAction="*")]
        System.IAsyncResult BeginInspectionAuthorizationStatus(InspectionAuthorizationStatusRequest request, System.AsyncCallback callback, object asyncState);

        InspectionAuthorizationStatusResponse EndInspectionAuthorizationStatus(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetExpirationTime", ReplyAction="*")]
        GetExpirationTimeResponse GetExpirationTime(GetExpirationTimeRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetExpirationTime", ReplyAction="*")]
        System.IAsyncResult BeginGetExpirationTime(GetExpirationTimeRequest request, System.AsyncCallback callback, object asyncState);

        GetExpirationTimeResponse EndGetExpirationTime(System.IAsyncResult result);
    }
}
