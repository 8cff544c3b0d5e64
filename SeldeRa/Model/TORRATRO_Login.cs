/*
 * Defines the login request and the shape of a login response. The response nests an account, the
 * organizations it belongs to and the current organization, with each organization listing its
 * account roles, and adds an error code and description. OrganizationAccountRole and
 * OrganizationAccountRole2 have identical members. Organization and CurrentOrganization differ
 * only in which of those two role types their list holds. LoginModel keeps user name, password and
 * organization name as separate fields.
 */
using System.Collections.Generic;

namespace SeldeRa.Model
{
    public class TORRATRO_LoginResponse
    {
        public Account account { get; set; }
        public List<Organization> organizations { get; set; }
        public CurrentOrganization currentOrganization { get; set; }
        public bool fastSwitching { get; set; }
        /// <summary>
        /// List&lt;object&gt; keeps these elements untyped, so their contents are not mapped to any
        /// class here.
        /// </summary>
        public List<object> linkedOrganizationLinks { get; set; }
        /// <summary>
        /// errorCode and errorDescription sit beside the login data in the same object, matching
        /// the two error fields of TORRATROResponce.
        /// </summary>
        public int errorCode { get; set; }
        public string errorDescription { get; set; }
    }

    public class Account
    {
        public int id { get; set; }
        public int version { get; set; }
        public int creationMode { get; set; }
        public string login { get; set; }
        public List<string> emails { get; set; }
        public int userType { get; set; }
        public string fullName { get; set; }
        public bool overrideLocationSettings { get; set; }
        public string timeZone { get; set; }
        public string language { get; set; }
        public string dateTimeFormat { get; set; }
        public string numberFormat { get; set; }
        public string distinguishedName { get; set; }
        /// <summary>
        /// Like linkedOrganizationLinks, the options stay untyped objects.
        /// </summary>
        public List<object> registryOptions { get; set; }
        /// <summary>
        /// Kept as a string, so no date parsing happens on this value in these types.
        /// </summary>
        public string passwordChangedAt { get; set; }
    }

    public class OrganizationAccountRole
    {
        public int id { get; set; }
        public string name { get; set; }
        public int version { get; set; }
        public string productId { get; set; }
        public bool isDefaultApplianceAdminRole { get; set; }
        public bool isDefaultAdminRole { get; set; }
        public bool isDefaultUserRole { get; set; }
        public bool scopeAllMachines { get; set; }
    }

    public class Organization
    {
        public int id { get; set; }
        public string name { get; set; }
        public int version { get; set; }
        public bool syncLocations { get; set; }
        public bool isSystem { get; set; }
        public string locationAttrName { get; set; }
        public List<OrganizationAccountRole> organizationAccountRoles { get; set; }
        public int organizationAccountId { get; set; }
    }

    public class OrganizationAccountRole2
    {
        public int id { get; set; }
        public string name { get; set; }
        public int version { get; set; }
        public string productId { get; set; }
        public bool isDefaultApplianceAdminRole { get; set; }
        public bool isDefaultAdminRole { get; set; }
        public bool isDefaultUserRole { get; set; }
        public bool scopeAllMachines { get; set; }
    }

    public class CurrentOrganization
    {
        public int id { get; set; }
        public string name { get; set; }
        public int version { get; set; }
        public bool syncLocations { get; set; }
        public bool isSystem { get; set; }
        public string locationAttrName { get; set; }
        /// <summary>
        /// Uses OrganizationAccountRole2 where Organization uses OrganizationAccountRole; both hold
        /// the same fields.
        /// </summary>
        public List<OrganizationAccountRole2> organizationAccountRoles { get; set; }
        public int organizationAccountId { get; set; }
    }

    public class LoginModel
    {
        public string userName { get; set; }
        public string password { get; set; }
        public string organizationName { get; set; }
    }
}
