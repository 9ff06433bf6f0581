namespace eyeofdrone
{
    /// <summary>
    /// A row of the PictureItem table: one picture, whose insert returns where and how to upload it.
    /// </summary>
    public class PictureItem
    {
        public string Id { get; set; }

        public string ContainerName { get; set; }

        public string ResourceName { get; set; }

        /// <summary>
        /// Filled by the service on insert: a SAS that allows writing the blob ResourceName.
        /// </summary>
        public string SasQueryString { get; set; }

        /// <summary>
        /// Filled by the service on insert: the address of the blob.
        /// </summary>
        public string ImageUri { get; set; }
    }
}
