namespace eyeofdrone
{
    /// <summary>
    /// A row of the UserProfile table.
    /// </summary>
    public class UserProfile
    {
        public string Id { get; set; }
    }
}
