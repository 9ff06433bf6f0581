using System;

namespace eyeofdrone
{
    /// <summary>
    /// A row of the LocationItem table: one GPS position reported during a session.
    /// </summary>
    public class LocationItem
    {
        public string Id { get; set; }

        public double Altitude { get; set; }

        public double Longitude { get; set; }

        public double Latitude { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// The Id of the SessionItem that was current when the position was reported.
        /// </summary>
        public string SessionId { get; set; }
    }
}
