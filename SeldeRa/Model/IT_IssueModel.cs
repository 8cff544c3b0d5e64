/*
 * Describes an IT issue to be reported: the reporting user, a main category, a sub-category, a
 * priority and two free-text fields. Each of the three lookup types pairs an integer ID with a
 * display name.
 */
namespace SeldeRa.Model
{
    public class IT_IssueModel
    {
        public string Id { get; set; }
        public TorratroUsers User { get; set; }
        public IssueCategory issueMainCategory { get; set; }
        /// <summary>
        /// Holds the same TypeofIssue type that TORRATRODataServices uses for its sub-category
        /// lists.
        /// </summary>
        public TypeofIssue issueSubCategory { get; set; }
        public IssuePriority issuePriority { get; set; }
        public string issueSmallDescription { get; set; }
        public string AdditionalDetails { get; set; }
        public string IssueInfectedSystem { get; set; }
    }

    public class TypeofIssue
    {
        public int ID { get; set; }
        public string IssueName { get; set; }
    }

    public class IssuePriority
    {
        public int ID { get; set; }
        public string Issue_Priority { get; set; }
    }

    public class IssueCategory
    {
        public int ID { get; set; }
        public string Issue_Category { get; set; }
    }
}
