/*
 * Nests the types for a ticket-close payload: an array of tickets, each with custom_3, a status
 * and resolution text.
 */
using SeldeRa.Model.TicketTemplateIND;

namespace SeldeRa.Model
{
    public class TicketTemplateINDClose
    {
        public class TicketTemplateIndiaClose
        {
            public TicketClose[] Tickets { get; set; }
        }
       
        public class TicketClose
        {
            public string custom_3 { get; set; }
            public Status status { get; set; }
            public string resolution { get; set; }
        }
    }
}
