namespace BRINENOR.Azure.FileTransferer.BlobTransferService {
    using System.Runtime.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BlobResult", Namespace="http://schemas.datacontract.org/2004/07/BRINENOR.Azure.BlobStorage")]
    public enum BlobResult {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Created,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Exists,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deleted,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Edited,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Uploaded,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Downloaded,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerInvalid,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FileNotFound,
    }
}
