namespace BRINENOR.Azure.FileTransferer.BlobTransferService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="BlobTransferService.IBlobService", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IBlobService {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBlobService/UploadFile", ReplyAction="http://tempuri.org/IBlobService/UploadFileResponse")]
        BRINENOR.Azure.FileTransferer.BlobTransferService.ContractResult UploadFile(string container, byte[] data, string file);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBlobService/DownloadFile", ReplyAction="http://tempuri.org/IBlobService/DownloadFileResponse")]
        BRINENOR.Azure.FileTransferer.BlobTransferService.ContractDownloadResult DownloadFile(string container, string file);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBlobService/DeleteFile", ReplyAction="http://tempuri.org/IBlobService/DeleteFileResponse")]
        BRINENOR.Azure.FileTransferer.BlobTransferService.ContractResult DeleteFile(string container, string file);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBlobService/Initialize", ReplyAction="http://tempuri.org/IBlobService/InitializeResponse")]
        void Initialize(string accountName, string storageKey);
    }
}
