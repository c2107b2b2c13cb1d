/*
 * Lists the three ways a content filter is applied: Allow, Exclude and Detect.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace BELROREN.Crawler.Library
{
    [DataContract]
    public enum ContentFilterType : int
    {
        [EnumMember] Allow,
        [EnumMember] Exclude,
        [EnumMember] Detect
    }
}
