/*
 * Describes a stored blob by its blob name, display file name, URL and FileSizeType, all four set
 * together by the single constructor.
 */
namespace Melvalio.Shared
{
    public class AzureFileData
    {
        public string BlobName { get; set; }

        public string FriendlyFileName { get; set; }

        public string Url { get; set; }

        public FileSizeType FileSizeType { get; set; }

        public AzureFileData(string blob, string friendlyName, string azureUrl, FileSizeType type)
        {
            BlobName = blob;
            FriendlyFileName = friendlyName;
            Url = azureUrl;
            FileSizeType = type;
        }
    }
}
