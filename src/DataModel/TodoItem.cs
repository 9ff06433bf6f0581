namespace eyeofdrone
{
    /// <summary>
    /// A row of the TodoItem table.
    /// </summary>
    public class TodoItem
    {
        public string Id { get; set; }
    }
}
