/*
 * Nests the types for a ticket-create payload. The wrapper holds an array of tickets, a count and
 * an untyped warnings list. Each ticket has a queue ID, numbered custom fields, category,
 * priority, status, owner, submitter, dates and text fields.
 */
using System.Collections.Generic;
using SeldeRa.Model.TicketTemplateIND;

namespace SeldeRa.Model
{
    public class TicketTemplateINDCreate
    {
        public class TicketTemplateIndiaCreate
        {
            public Ticketcreate[] Tickets { get; set; }
            public int Count { get; set; }
            public List<object> Warnings { get; set; }
        }

        public class Ticketcreate
        {
            public int hd_queue_id { get; set; }
            public string custom_3 { get; set; }
            public string custom_12 { get; set; }
            public string custom_15 { get; set; }
            public string custom_26 { get; set; }
            public Category category { get; set; }
            public Priority priority { get; set; }
            public string title { get; set; }
            public Status status { get; set; }
            public Owner owner { get; set; }
            /// <summary>
            /// due_date, modified and created are kept as strings, so no date conversion happens in
            /// these types.
            /// </summary>
            public string due_date { get; set; }
            public Submitter submitter { get; set; }
            public string modified { get; set; }
            public string created { get; set; }
            public string summary { get; set; }
            public string cc_list { get; set; }
            public string resolution { get; set; }
        }
    }
}
