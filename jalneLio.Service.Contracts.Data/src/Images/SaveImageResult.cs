/*
 * Returns the URLs of a saved image and of its thumbnail. The constructor fixes both because the
 * setters are private.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Images
{
    [DataContract]
    public class SaveImageResult
    {

        public SaveImageResult(string originalUrl, string thumbnailUrl)
        {
            OriginalUrl = originalUrl;
            ThumbnailUrl = thumbnailUrl;
        }

        [DataMember]
        public string OriginalUrl { get; private set; }

        [DataMember]
        public string ThumbnailUrl { get; private set; }

    }

}
