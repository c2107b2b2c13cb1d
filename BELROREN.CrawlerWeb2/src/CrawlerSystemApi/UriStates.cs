namespace BELROREN.CrawlerWeb2.CrawlerSystemApi {
    [System.Runtime.Serialization.DataContractAttribute(Name="UriStates", Namespace="http://schemas.datacontract.org/2004/07/BELROREN.Crawler.Library.Contracts")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum UriStates : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        New = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unkown = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Processing = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invalid = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Entity = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Forward = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Queued = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Finished = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failed = 8,
    }
}
