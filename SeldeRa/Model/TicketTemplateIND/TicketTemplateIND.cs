/*
 * Shapes of the JSON that the service-desk API returns for tickets: an array under Tickets, each
 * ticket with a nested status, category, owner and submitter and its list of changes. Property
 * names follow the JSON keys, underscores included, and dates are kept as strings.
 */
using System.Collections.Generic;

namespace SeldeRa.Model.TicketTemplateIND
{
    public class TicketTemplateIndiaGet
    {
        /// <summary>
        /// An array even when a single ticket is fetched; the tests read such a ticket as element
        /// 0.
        /// </summary>
        public Ticket[] Tickets { get; set; }
    }

    public class Ticket
    {
        public int id { get; set; }
        public string title { get; set; }
        public string summary { get; set; }
        public string resolution { get; set; }
        public string created { get; set; }
        public string modified { get; set; }
        public string due_date { get; set; }
        /// <summary>
        /// The close test expects state to read "closed" once a ticket is closed.
        /// </summary>
        public Status status { get; set; }
        public Category category { get; set; }
        public Owner owner { get; set; }
        public Submitter submitter { get; set; }
        public List<Change> changes { get; set; }
    }

    public class Status
    {
        public int id { get; set; }
        public string name { get; set; }
        public string state { get; set; }
    }

    public class Category
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class Priority
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class Owner
    {
        public int id { get; set; }
        public string user_name { get; set; }
        public string full_name { get; set; }
    }

    public class Submitter
    {
        public int id { get; set; }
        public string user_name { get; set; }
        public string full_name { get; set; }
    }

    public class Change
    {
        public int id { get; set; }
        public string timestamp { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        /// <summary>
        /// In the history tests this is true for the change that carries a comment and false for
        /// one that only describes an edit.
        /// </summary>
        public bool CommentVisibility { get; set; }
    }
}
