using System;

namespace eyeofdrone
{
    /// <summary>
    /// A row of the SessionItem table: one recorded flight session.
    /// </summary>
    public class SessionItem
    {
        public string Id { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public int UserId { get; set; }
    }
}
