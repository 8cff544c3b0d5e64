/*
 * Supplies the ticket screens with fixed lookup lists and wraps the ticket calls made through
 * ApiServices with user-facing alerts. The list methods build a new in-memory list on every call.
 * The two create methods first ask for confirmation, then assemble an IT_IssueModel whose user
 * fields come from Helpers.Settings, send it and report the outcome. The update and close methods
 * forward to ApiServices and show an alert that depends on whether the response's Result equals
 * "Success"; the list and detail methods return the ApiServices result directly.
 * GetmesageresponceAsync turns a JSON error body into display text.
 */
using SeldeRa.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using SeldeRa.Helpers;
using TicketTemplateIND = SeldeRa.Model.TicketTemplateIND;

namespace SeldeRa.Services
{
    public class TORRATRODataServices
    {
        #region all small common function
        /// <summary>
        /// Builds a fresh list on each call, so a caller that changes the result does not affect
        /// later callers; IDs run 1 to 5 with Other last.
        /// </summary>
        public  IEnumerable<TypeofIssue> GetTypeofEmailIssue()
        {
            return new List<TypeofIssue>
            {
                new TypeofIssue{ID=1,IssueName= "Mailbox full – can’t send e-mail" },
                new TypeofIssue{ID=2,IssueName= "Help with archive / pst" },
                new TypeofIssue{ID=3,IssueName= "E-mail not sent/received" },
                new TypeofIssue{ID=4,IssueName= "Outlook Slow" },
                new TypeofIssue{ID=5,IssueName= "Other" }
            };
        }
        /// <summary>
        /// Three lock choices with IDs 1 to 3; these IDs overlap those of the other sub-category
        /// lists, so an ID alone does not tell which list an item came from.
        /// </summary>
        public IEnumerable<TypeofIssue> GetE1LockedList()
        {
            return new List<TypeofIssue>
            {
                new TypeofIssue{ID=1,IssueName="Your Account has been locked"},
                new TypeofIssue{ID=2,IssueName="Supplier Account is locked"},
                new TypeofIssue{ID=3,IssueName="Other User Account Locked"}
            };
        }

        /// <summary>
        /// Six hardware choices, IDs 1 to 6, with Other last.
        /// </summary>
        public IEnumerable<TypeofIssue> ComputerIssueList()
        {
            return new List<TypeofIssue>
            {
                new TypeofIssue{ID=1,IssueName="Computer slow"},
                new TypeofIssue{ID=2,IssueName="Computer not working"},
                new TypeofIssue{ID=3,IssueName="Monitor issue"},
                new TypeofIssue{ID=4,IssueName="Keyboard issue"},
                new TypeofIssue{ID=5,IssueName="Mouse issue"},
                new TypeofIssue{ID=6,IssueName="Other"}
            };
        }

        /// <summary>
        /// Unlike the other sub-category lists, these IDs are fixed four-digit values rather than a
        /// sequence from 1; they are used exactly as listed.
        /// </summary>
        public IEnumerable<TypeofIssue> SoftwareIssueList()
        {
            return new List<TypeofIssue>
            {
                new TypeofIssue{ID=7907,IssueName="AutoCAD Troubleshooting"},
                new TypeofIssue{ID=4671,IssueName="Pro-E/Creo Troubleshooting"},
                new TypeofIssue{ID=6268,IssueName="Drawing Viwer Troubleshooting"},
                new TypeofIssue{ID=7886,IssueName="HFM/Smartview Troubleshooting"},
                new TypeofIssue{ID=6284,IssueName="TeamViewer Troubleshooting"},
                new TypeofIssue{ID=6265,IssueName="ClearSea Troubleshooting"},
                new TypeofIssue{ID=7913,IssueName=".NET Troubleshooting"},
                new TypeofIssue{ID=6272,IssueName="Internet Explorer Troubleshooting"},
                new TypeofIssue{ID=7892,IssueName="Google Chrome Troubleshooting"},
                new TypeofIssue{ID=7896,IssueName="Firefox Troubleshooting"},
                new TypeofIssue{ID=6285,IssueName="Other Troubleshooting"}
            };
        }

        /// <summary>
        /// Five printer choices, IDs 1 to 5.
        /// </summary>
        public IEnumerable<TypeofIssue> PrinterScanerIssueList()
        {
            return new List<TypeofIssue>
            {
                new TypeofIssue{ID=1,IssueName="Toner is Empty in Printer"},
                new TypeofIssue{ID=2,IssueName="Drum Error in Printer"},
                new TypeofIssue{ID=3,IssueName="Print Qulity issue"},
                new TypeofIssue{ID=4,IssueName="Printer is Offline"},
                new TypeofIssue{ID=5,IssueName="Other Issue in Printer"},
            };
        }
        /// <summary>
        /// Five network choices, IDs 1 to 5, with Other last.
        /// </summary>
        public IEnumerable<TypeofIssue> GetNeworkIssueList()
        {
            return new List<TypeofIssue>
            {
                new TypeofIssue{ID=1,IssueName="Folder Access Issue"},
                new TypeofIssue{ID=2,IssueName="Internet connection Issue"},
                new TypeofIssue{ID=3,IssueName="Network connection Issue"},
                new TypeofIssue{ID=4,IssueName="Lan Cable Issue"},
                new TypeofIssue{ID=5,IssueName="Other"},
            };

        }

        /// <summary>
        /// IDs fall as the priority rises: Low 256, Medium 255, High 254. SendMail forwards
        /// whatever IssuePriority it is given, so an item taken from this list keeps these IDs in
        /// the model.
        /// </summary>
        public IEnumerable<IssuePriority> GetIssuePriority()
        {
            return new List<IssuePriority>
            {
                new IssuePriority{ID=256,Issue_Priority= "Low"},
                new IssuePriority{ID=255,Issue_Priority= "Medium"},
                new IssuePriority{ID=254,Issue_Priority= "High"},
            };
        }

        #endregion all small common function

        /// <summary>
        /// Returns true only when the user confirms and the response Result is exactly "Success";
        /// on Cancel it returns false without sending anything. The sub-category is rebuilt from
        /// the issueType text with a fixed ID of 2, so only its name carries the user's choice,
        /// while the priority object is passed through unchanged.
        /// </summary>
        public async Task<bool> SendMail(IssueCategory issueCategory, string issueType, IssuePriority Priority)
        {
            bool returnValue = false;
            // DisplayAlert with accept and cancel buttons yields true for Ok and false for Cancel.
            var result = await Application.Current.MainPage.DisplayAlert("Confirmation!! / સંદેશો મોકલતા પેહલાનું પુષ્ટિકરણ",
                    "Dear User/પ્રિય વપરાશકર્તા,\nDo you really want to create ticket?\nશું તમે ખરેખર ટિકિટ બનાવવા માંગો છો? \n", "Ok", "Cancel");
            if (result == true)
            {
                var issueType_temp = new TypeofIssue { ID = 2, IssueName = issueType };
                var priority = Priority;
                // AdditionalDetails and issueSmallDescription go out as empty strings; the user
                // block takes its identity fields from Settings and leaves every other field as an
                // empty string.
                var it_model = new IT_IssueModel
                {
                    issueMainCategory = issueCategory,
                    issueSubCategory = issueType_temp,
                    issuePriority = priority,
                    AdditionalDetails = "",
                    issueSmallDescription = "",
                    User = new TorratroUsers
                    {
                        UserID = SeldeRa.Helpers.Settings.userName,
                        Domain = SeldeRa.Helpers.Settings.domain,
                        EmailID = SeldeRa.Helpers.Settings.MyEmail,
                        Password = SeldeRa.Helpers.Settings.password,
                        UserName = SeldeRa.Helpers.Settings.fullName,
                        UserTitle = "",
                        City = "",
                        CompanyName = "",
                        Country = "",
                        Department = "",
                        Location = "",
                        OrgAccountId = "",
                        AccountStatus = ""
                    }
                };
                var apiService = new ApiServices();
                var result_data = await apiService.SendInfoByUserTORRATRO(it_model);

                // The comparison is exact and case-sensitive, so any other Result, including null,
                // takes the error branch and shows errorDescription.
                if (result_data.Result == "Success")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", 
                        $"Ticket has been created,\nYou can check your all open tickets in \'My Open Tickets\' tab," +
                        $"\n\nYour Ticket Number is: {result_data.IDs[0]}", "OK");
                    returnValue = true;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Problem in Creating Ticket", $" {result_data.errorDescription}", "OK");
                    returnValue = false;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Sends the new summary for the given ticket through UpdateMyTicket with no confirmation
        /// step. It returns true only when Result is "Success", and in either case it awaits an
        /// alert before returning.
        /// </summary>
        public async Task<bool> UpdateEdit(TicketTemplateIND.Ticket ticket,string newSummary)
        {
            bool returnValue = false;
            var apiService = new ApiServices();
            var result_data = await apiService.UpdateMyTicket(ticket, newSummary);
            if (result_data.Result == "Success")
            {
                await Application.Current.MainPage.DisplayAlert("Alert","Ticket Summary has been Updated","OK");
                returnValue = true;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Problem in Creating Ticket", $" {result_data.errorDescription}", "OK");
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Follows the UpdateEdit pattern with no confirmation: it forwards to CloseMyTicket, shows
        /// an alert and returns true only on a "Success" Result.
        /// </summary>
        public async Task<bool> CloseTicket(TicketTemplateIND.Ticket ticket)
        {
            bool returnValue = false;
            var apiService = new ApiServices();
            var result_data = await apiService.CloseMyTicket(ticket);
            if (result_data.Result == "Success")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Ticket has been Closed, but you can able to view past tickets from IT Request Portal", "OK");
                returnValue = true;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Problem in Creating Ticket", $" {result_data.errorDescription}", "OK");
                returnValue = false;
            }

            return returnValue;
        }
    
        /// <summary>
        /// Builds a TorratroUsers from the stored Settings values, with the remaining fields blank,
        /// and returns whatever GetAllMyOpenTickets yields. No alert is shown, and any exception
        /// from the call reaches the caller.
        /// </summary>
        public async Task<IEnumerable<TicketTemplateIND.Ticket>> ListofAllMyOpenTickets()
        {
            var k_users = new TorratroUsers()
            {
                UserID = SeldeRa.Helpers.Settings.userName,
                Domain = SeldeRa.Helpers.Settings.domain,
                EmailID = SeldeRa.Helpers.Settings.MyEmail,
                Password = SeldeRa.Helpers.Settings.password,
                UserName = SeldeRa.Helpers.Settings.fullName,
                UserTitle = "",
                City = "",
                CompanyName = "",
                Country = "",
                Department = "",
                Location = "",
                OrgAccountId = "",
                AccountStatus = ""
            };
            var apiService = new ApiServices();
            return  await apiService.GetAllMyOpenTickets(k_users);
        }

        /// <summary>
        /// Forwards the ticket ID straight to GetDetailByTicketID, with no alert or checks.
        /// </summary>
        public async Task<TicketTemplateIND.Ticket> MydetailofTicket(int ticketid)
        {
            var apiService = new ApiServices();
            return await apiService.GetDetailByTicketID(ticketid);
        }

        /// <summary>
        /// Builds the same user block as ListofAllMyOpenTickets but queries
        /// GetAllOpenTickets_Resolver instead.
        /// </summary>
        public async Task<IEnumerable<TicketTemplateIND.Ticket>> ListofAllMyOpenTickets_Resolver()
        {
            var k_users = new TorratroUsers()
            {
                UserID = SeldeRa.Helpers.Settings.userName,
                Domain = SeldeRa.Helpers.Settings.domain,
                EmailID = SeldeRa.Helpers.Settings.MyEmail,
                Password = SeldeRa.Helpers.Settings.password,
                UserName = SeldeRa.Helpers.Settings.fullName,
                UserTitle = "",
                City = "",
                CompanyName = "",
                Country = "",
                Department = "",
                Location = "",
                OrgAccountId = "",
                AccountStatus = ""
            };
            var apiService = new ApiServices();
            return await apiService.GetAllOpenTickets_Resolver(k_users);
        }


        /// <summary>
        /// Works like SendMail except that the priority arrives as text and is wrapped in a new
        /// IssuePriority with a fixed ID of 2. Both the sub-category and the priority therefore
        /// carry ID 2, and only their names vary.
        /// </summary>
        public async Task<bool> SendMailTORRATRO(IssueCategory Category, string issueType, string Priority)
        {
            bool returnValue = false;
            var result = await Application.Current.MainPage.DisplayAlert("Confirmation!! / સંદેશો મોકલતા પેહલાનું પુષ્ટિકરણ",
                    "Dear User/પ્રિય વપરાશકર્તા,\nDo you really want to create ticket?\nશું તમે ખરેખર ટિકિટ બનાવવા માંગો છો? \n", "Ok", "Cancel");
            if (result == true)
            {
                var issueType_temp = new TypeofIssue { ID = 2, IssueName = issueType };
                var priority_temp = new IssuePriority { ID = 2, Issue_Priority = Priority };
                var it_model = new IT_IssueModel
                {
                    issueMainCategory = Category,
                    issueSubCategory = issueType_temp,
                    issuePriority = priority_temp,
                    AdditionalDetails = "",
                    issueSmallDescription = "",
                    User = new TorratroUsers
                    {
                        UserID = SeldeRa.Helpers.Settings.userName,
                        Domain = SeldeRa.Helpers.Settings.domain,
                        EmailID = SeldeRa.Helpers.Settings.MyEmail,
                        Password = SeldeRa.Helpers.Settings.password,
                        UserName = SeldeRa.Helpers.Settings.fullName,
                        UserTitle = "",
                        City = "",
                        CompanyName = "",
                        Country = "",
                        Department = "",
                        Location = "",
                        OrgAccountId = "",
                        AccountStatus = ""
                    }
                };
                var apiService = new ApiServices();
                var result_data = await apiService.SendInfoByUserTORRATRO(it_model);

                if (result_data.Result == "Success")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert",
                        $"Ticket has been created,\nYou can check your all open tickets in \'My Open Tickets\' tab," +
                        $"\n\nYour Ticket Number is: {result_data.IDs[0]}", "OK");
                    returnValue = true;
                }
                else
                {
                    // returnValue already starts false, so this branch needs no assignment.
                    await Application.Current.MainPage.DisplayAlert("Problem in Creating Ticket", $" {result_data.errorDescription}", "OK");
                }
            }

            return returnValue;
        }

        /// <summary>
        /// First tries to read the body as an object with a title and a ModelState map from field
        /// names to message arrays. If ModelState is present, each field's messages are joined with
        /// ". " and each field gets its own line. Otherwise the body is read as a flat
        /// string-to-string dictionary, and each pair becomes a "Key: ...Value: ..." line.
        /// </summary>
        public async Task<string> GetmesageresponceAsync(string myresponse)
        {
            string responce = "";
            // The anonymous object only fixes the shape to deserialize into; its empty values are
            // replaced by whatever the JSON holds.
            var definition = new { title = "", ModelState = new Dictionary<string, string[]>() };
            var errorResult = JsonConvert.DeserializeAnonymousType(myresponse, definition);

            // A body without a ModelState property leaves it null, which sends control to the
            // flat-dictionary branch below.
            if (errorResult.ModelState != null)
            {
                var errorList = errorResult.ModelState.Select(kvp => string.Join(". ", kvp.Value));
                foreach (var item in errorList)
                    responce = $"{item}{Environment.NewLine}{responce}";
                return responce;
            }

            // Reached only when ModelState is absent; the whole body is then read as string keys
            // mapped to string values.
            var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(myresponse);
            foreach (var item in data)
            {           
                    // Concatenates the key and value text, a newline and the text built so far, so
                    // later pairs again come first; for example {"a":"1"} yields "Key: aValue: 1"
                    // followed by a newline.
                    responce =string.Concat($"Key: {item.Key}" +  $"Value: {item.Value}" , Environment.NewLine, responce);
            }

            return responce;
        }
    }
}
