namespace SeldeRa.Model
{
    /// <summary>
    /// Only groups the nested types used for a ticket update payload.
    /// </summary>
    public class TicketTemplateINDUpdate
    {
        /// <summary>
        /// Wraps the set of tickets sent in one update.
        /// </summary>
        public class TicketTemplateIndiaUpdate
        {
            /// <summary>
            /// Gets or sets the Tickets
            /// </summary>
            public TicketUpdate[] Tickets { get; set; }
        }
        /// <summary>
        /// The fields changed on one ticket. Status reuses TicketTemplateIND.Status.
        /// </summary>
        public class TicketUpdate
        {
            public string custom_3 { get; set; }
            /// <summary>
            /// Gets or sets the status.
            /// </summary>
            public TicketTemplateIND.Status status { get; set; }
            /// <summary>
            /// Gets or sets the summary.
            /// </summary>
            public string summary { get; set; }
            /// <summary>
            /// Gets or sets the resolution.
            /// </summary>
            public string resolution { get; set; }
        }
    }
}
