namespace Melvalio.Shared
{
    /// <summary>
    /// File size User has selected
    /// </summary>
    public enum FileSizeType
    {
        /// <summary>
        /// Members have implicit values 0 to 4. Inserting a member renumbers every member after it.
        /// </summary>
        Mobile,
        Web,
        FullSize,
        NonImage,
        Video
    }
}
