/*
 * Wraps a ticket service's REST API. LoginApiAsync posts JSON credentials, keeps the session
 * cookies in the static responseCookies and saves the CSRF token from the reply headers into
 * Settings. Each other request method builds a fresh HttpClient and refills its cookie container
 * from responseCookies. It then adds the JSON accept, CSRF token and API version headers and sends
 * one request. On a success status it replaces responseCookies with the cookies the container now
 * holds for the base address. Login therefore has to run before any other call, and the cookie set
 * is shared by every instance and every method.
 */
using SeldeRa.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using SeldeRa.Helpers;
using Newtonsoft.Json;

namespace SeldeRa.Services
{
    internal class ApiServices
    {
        private static CookieContainer savedCookies = new CookieContainer();

        /// <summary>
        /// Session cookies shared across instances. They stay null until LoginApiAsync runs; login
        /// and each later successful request overwrite them, so the next call sends the newest
        /// cookies.
        /// </summary>
        private static IEnumerable<Cookie> responseCookies;
        /// <summary>
        /// Produces year-month-day text with a 24-hour clock and seconds, so 2:07:09 pm prints as
        /// 14:07:09. SendInfoByUserTORRATRO uses it for the due date.
        /// </summary>
        internal static string FormatDate(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Appends a note to a ticket's summary and sends the ticket back with a PUT.
        /// </summary>
        public async Task<TORRATROResponce> UpdateMyTicket(Model.TicketTemplateIND.Ticket ticket , string newSummary)
        {
            var InfoClass = new Model.TicketTemplateINDUpdate.TicketUpdate();
            // The stamp holds local time and Settings.fullName between line breaks and a starred
            // rule.
            string stamp = "\r\n" + DateTime.Now + " By " + Helpers.Settings.fullName + " From Mobile \r\n * ***********************************************\r\n";
            // The new note comes first, then the stamp, then the old summary, so the newest entry
            // sits at the top of the text.
            InfoClass.summary = newSummary + stamp +ticket.summary;
            // Status is sent back unchanged and custom_3 is sent empty.
            InfoClass.status = ticket.status;
            InfoClass.custom_3 = "";
            Model.TicketTemplateINDUpdate.TicketTemplateIndiaUpdate myinfo = new Model.TicketTemplateINDUpdate.TicketTemplateIndiaUpdate()
            {
                Tickets = new[] { InfoClass },
            };

            // Each call gets its own container and client, and the client is disposed when the
            // method returns.
            CookieContainer cookies = new CookieContainer();
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = cookies, UseCookies = true };
            using var client = new HttpClient(handler);

            // Precondition: login must already have stored at least one cookie. If responseCookies
            // is null or empty this line throws and no request is sent.
            responseCookies.ToList().First();
            var baseAddress = Constants.BaseApiAddress;
            foreach (var cookie in responseCookies)
            {
                // Every cookie is registered against the base address so it travels with requests
                // under that host.
                cookies.Add(new Uri(baseAddress), cookie);
            }

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The token saved by LoginApiAsync and a fixed API version header go with every
            // authenticated call.
            client.DefaultRequestHeaders.Add("x-dell-csrf-token", Helpers.Settings.csrf_token);
            client.DefaultRequestHeaders.Add("x-dell-api-version", "5");

            HttpContent content = new StringContent(JsonConvert.SerializeObject(myinfo));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            // ticket.id is appended to the tickets path to address the single ticket being
            // changed.
            using var response = await client.PutAsync(Constants.BaseApiAddress + "api/service_desk/tickets/" + ticket.id, content);

            if (response.IsSuccessStatusCode)
            {
                // Only a success status refreshes the shared cookies; after a failure the previous
                // set stays in place.
                responseCookies = cookies.GetCookies(new Uri(Constants.BaseApiAddress)).Cast<Cookie>();
            }
            string myresponsedata = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            // The body is deserialised whatever the status, so an error reply still returns an
            // object with only the matching fields, or null for an empty body.
            return JsonConvert.DeserializeObject<TORRATROResponce>(myresponsedata);
        }

        /// <summary>
        /// Closes a ticket by sending a closed status together with a stamped resolution.
        /// </summary>
        public async Task<TORRATROResponce> CloseMyTicket(Model.TicketTemplateIND.Ticket ticket)
        {
            var InfoClass = new Model.TicketTemplateINDClose.TicketClose();
            // This stamp is framed by starred rules above and below and ends the resolution text.
            string stamp = "\r\n\r\n************************************************\r\n" + DateTime.Now + " By " + Helpers.Settings.fullName + " From Mobile \r\n************************************************\r\n" ;
            var status = new Model.TicketTemplateIND.Status();
            // The closed status is identified by the fixed id 320 and state "closed"; neither
            // value is looked up.
            status.id = 320;
            status.state = "closed";


            // Unlike UpdateMyTicket, the stamp goes after the existing resolution, so notes
            // accumulate at the bottom.
            InfoClass.resolution = "\r\n" + ticket.resolution + stamp;
            InfoClass.status = status;
            InfoClass.custom_3 = "";
            Model.TicketTemplateINDClose.TicketTemplateIndiaClose myinfo = new Model.TicketTemplateINDClose.TicketTemplateIndiaClose()
            {
                Tickets = new[] { InfoClass },
            };

            CookieContainer cookies = new CookieContainer();
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = cookies, UseCookies = true };
            using var client = new HttpClient(handler);

            responseCookies.ToList().First();
            var baseAddress = Constants.BaseApiAddress;
            foreach (var cookie in responseCookies)
            {
                cookies.Add(new Uri(baseAddress), cookie);
            }

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("x-dell-csrf-token", Helpers.Settings.csrf_token);
            client.DefaultRequestHeaders.Add("x-dell-api-version", "5");

            HttpContent content = new StringContent(JsonConvert.SerializeObject(myinfo));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            using var response = await client.PutAsync(Constants.BaseApiAddress + "api/service_desk/tickets/" + ticket.id, content);

            if (response.IsSuccessStatusCode)
            {
                responseCookies = cookies.GetCookies(new Uri(Constants.BaseApiAddress)).Cast<Cookie>();
            }
            string myresponsedata = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            return JsonConvert.DeserializeObject<TORRATROResponce>(myresponsedata);
        }

        /// <summary>
        /// Creates a new ticket from the issue the user filled in. The category, priority, summary
        /// and sub-category come from the model, and the remaining fields are fixed values.
        /// </summary>
        public async Task<TORRATROResponce> SendInfoByUserTORRATRO(Model.IT_IssueModel model)
        {
            // The category and priority id and name are copied from the user's selections in the
            // model.
            var categoryClass = new Model.TicketTemplateIND.Category()
            {
                id = model.issueMainCategory.ID,
                name = model.issueMainCategory.Issue_Category,
            };

            var priority = new Model.TicketTemplateIND.Priority()
            {
                id = model.issuePriority.ID,
                name = model.issuePriority.Issue_Priority,
            };

            // Every new ticket starts in this fixed opened status and is assigned to this fixed
            // owner account.
            var status = new Model.TicketTemplateIND.Status()
            {
                id = 318,
                name = "New - not yet reviewed",
                state = "opened"

            };

            var owner = new Model.TicketTemplateIND.Owner()
            {
                id = 8698,
                user_name = "support_owner",
            };

            // The submitter is the signed-in user as stored in Settings at login.
            var submitter = new Model.TicketTemplateIND.Submitter()
            {
                id = Helpers.Settings.myid,
                user_name = Helpers.Settings.userName
            };


            // The due date is set to the moment of creation, in local time.
            var mydueDate = FormatDate(DateTime.Now);

            // Queue 66 and the custom fields are constants. The title prefixes the chosen
            // sub-category name with "Issue type : ".
            var InfoClass = new Model.TicketTemplateINDCreate.Ticketcreate()
            {
                hd_queue_id = 66,
                summary = model.issueSmallDescription,
                custom_3 = "",
                custom_12 = "1",
                custom_15 = "DRARONIA mobile app",
                custom_26 = "",
                category = categoryClass,
                priority = priority,
                title = "Issue type : " + model.issueSubCategory.IssueName,
                status = status,
                due_date = mydueDate,
                owner = owner,
                submitter = submitter
            };
            Model.TicketTemplateINDCreate.TicketTemplateIndiaCreate myinfo = new Model.TicketTemplateINDCreate.TicketTemplateIndiaCreate()
            {
                Tickets = new[] { InfoClass },
            };

            CookieContainer cookies = new CookieContainer();
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = cookies, UseCookies = true };
            using var client = new HttpClient(handler);

            // Same precondition as the other calls: it throws before sending if login has not
            // stored any cookies.
            responseCookies.ToList().First();
            foreach (var cookie in responseCookies)
            {
                // Here cookies are registered under the login URL rather than the bare base
                // address.
                cookies.Add(new Uri(Constants.BaseApiAddress + "ams/shared/api/security/login"), cookie);
            }

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("x-dell-csrf-token", Helpers.Settings.csrf_token);
            client.DefaultRequestHeaders.Add("x-dell-api-version", "5");

            HttpContent content = new StringContent(JsonConvert.SerializeObject(myinfo));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");


            // A POST to the tickets collection creates the ticket; the wrapper object carries a
            // one-element Tickets array.
            using var response = await client.PostAsync(Constants.BaseApiAddress + "api/service_desk/tickets", content);

            // The body is read before the status is checked and is returned deserialised even on
            // failure.
            string myresponsedata = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            if (response.IsSuccessStatusCode)
            {
                responseCookies = cookies.GetCookies(new Uri(Constants.BaseApiAddress)).Cast<Cookie>();

            }

            return JsonConvert.DeserializeObject<TORRATROResponce>(myresponsedata);
        }

        /// <summary>
        /// Builds a form-encoded POST to the login path with the user name, password and fixed
        /// organisation name. It returns the request without sending it, and no cookies or headers
        /// are set on it.
        /// </summary>
        public async Task<HttpRequestMessage> LoginAsync(string userName, string password)
        {
            var keyValues = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("userName", userName),
                new KeyValuePair<string, string>("password", password),
                new KeyValuePair<string, string>("organizationName", "Enterprise")
            };

            var request = new HttpRequestMessage(HttpMethod.Post, Constants.BaseApiAddress + "ams/shared/api/security/login");
            request.Content = new FormUrlEncodedContent(keyValues);
            var content = await request.Content.ReadAsStringAsync().ConfigureAwait(false);

            return request;
        }

        /// <summary>
        /// Fetches one ticket by id and returns null when the request fails.
        /// </summary>
        public async Task<Model.TicketTemplateIND.Ticket> GetDetailByTicketID(int ticketid)
        {
            CookieContainer cookies = new CookieContainer();
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = cookies, UseCookies = true };
            using var client = new HttpClient(handler);

            // It throws before sending if responseCookies is null or empty.
            responseCookies.ToList().First();
            foreach (var cookie in responseCookies)
            {
                cookies.Add(new Uri(Constants.BaseApiAddress + "ams/shared/api/security/login"), cookie);
            }

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("x-dell-csrf-token", Helpers.Settings.csrf_token);
            client.DefaultRequestHeaders.Add("x-dell-api-version", "5");
            // The shaping parameter asks the server to embed category, owner, submitter, change
            // history and status data in the ticket.
            var URI = Constants.BaseApiAddress + "api/service_desk/tickets/" + ticketid + "?shaping=hd_category shaping  regular,owner limited,submitter limited,hd_ticket_change regular,hd_status regular,hd_ticket All";

            using var response = await client.GetAsync(new Uri(URI));

            string result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            Model.TicketTemplateIND.TicketTemplateIndiaGet TORRATROInfo = null;

            if (response.IsSuccessStatusCode)
            {
                responseCookies = cookies.GetCookies(new Uri(Constants.BaseApiAddress)).Cast<Cookie>();

                // Deserialisation happens only on success; otherwise TORRATROInfo stays null.
                TORRATROInfo = JsonConvert.DeserializeObject<Model.TicketTemplateIND.TicketTemplateIndiaGet>(result);
            }

            // This gives null on a failure status or an empty Tickets list, and otherwise the
            // first ticket returned.
            return TORRATROInfo?.Tickets.FirstOrDefault();
        }

        /// <summary>
        /// Lists up to 50 non-closed tickets submitted by the current user, newest first. The user
        /// name is read from Settings rather than from the userinfo argument.
        /// </summary>
        public async Task<IEnumerable<Model.TicketTemplateIND.Ticket>> GetAllMyOpenTickets(TorratroUsers userinfo)
        {
            CookieContainer cookies = new CookieContainer();
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = cookies, UseCookies = true };
            using var client = new HttpClient(handler);

            responseCookies.ToList().First();
            foreach (var cookie in responseCookies)
            {
                cookies.Add(new Uri(Constants.BaseApiAddress + "ams/shared/api/security/login"), cookie);
            }


            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("x-dell-csrf-token", Helpers.Settings.csrf_token);
            client.DefaultRequestHeaders.Add("x-dell-api-version", "5");
            // The filter matches submitter.user_name to Settings.userName and excludes the closed
            // state; the results are sorted by created descending and limited to 50.
            var URI = Constants.BaseApiAddress + "api/service_desk/tickets?filtering=submitter.user_name eq " + Helpers.Settings.userName + ",status.state neq closed&shaping=hd_category shaping  regular,owner limited,submitter limited,hd_status regular,hd_ticket All&sorting=created desc&paging=limit 50";

            using var response = await client.GetAsync(new Uri(URI));

            string result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            Model.TicketTemplateIND.TicketTemplateIndiaGet TORRATROInfo = null;

            if (response.IsSuccessStatusCode)
            {
                responseCookies = cookies.GetCookies(new Uri(Constants.BaseApiAddress)).Cast<Cookie>();

                TORRATROInfo = JsonConvert.DeserializeObject<Model.TicketTemplateIND.TicketTemplateIndiaGet>(result);
            }

            // Returns null when the request fails, so callers must handle a null sequence as well
            // as an empty one.
            return TORRATROInfo?.Tickets;
        }

        /// <summary>
        /// Same as GetAllMyOpenTickets, except it filters on the ticket owner, giving the open
        /// tickets assigned to the current user.
        /// </summary>
        public async Task<IEnumerable<Model.TicketTemplateIND.Ticket>> GetAllOpenTickets_Resolver(TorratroUsers userinfo)
        {
            CookieContainer cookies = new CookieContainer();
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = cookies, UseCookies = true };
            using var client = new HttpClient(handler);

            responseCookies.ToList().First();
            foreach (var cookie in responseCookies)
            {
                cookies.Add(new Uri(Constants.BaseApiAddress + "ams/shared/api/security/login"), cookie);
            }


            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("x-dell-csrf-token", Helpers.Settings.csrf_token);
            client.DefaultRequestHeaders.Add("x-dell-api-version", "5");
            // The query is identical to GetAllMyOpenTickets apart from filtering on
            // owner.user_name.
            var URI = Constants.BaseApiAddress + "api/service_desk/tickets?filtering=owner.user_name eq " + Helpers.Settings.userName + ",status.state neq closed&shaping=hd_category shaping  regular,owner limited,submitter limited,hd_status regular,hd_ticket All&sorting=created desc&paging=limit 50";

            using var response = await client.GetAsync(new Uri(URI));

            string result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            Model.TicketTemplateIND.TicketTemplateIndiaGet TORRATROInfo = null;

            if (response.IsSuccessStatusCode)
            {
                responseCookies = cookies.GetCookies(new Uri(Constants.BaseApiAddress)).Cast<Cookie>();

                TORRATROInfo = JsonConvert.DeserializeObject<Model.TicketTemplateIND.TicketTemplateIndiaGet>(result);
            }

            return TORRATROInfo?.Tickets;
        }

        /// <summary>
        /// Signs in with a JSON body. This is the only method that starts with no stored cookies,
        /// and it seeds the shared session state that every other call depends on.
        /// </summary>
        public async Task<Model.TORRATRO_LoginResponse> LoginApiAsync( string myuserName, string mypassword )
        {

            CookieContainer cookies = new CookieContainer();
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = cookies, UseCookies = true };
            using var client = new HttpClient(handler);

            LoginModel loginModel = new LoginModel()
            {
                userName = myuserName,
                password = mypassword,
                organizationName = "Enterprise"
            };
            HttpContent content = new StringContent(JsonConvert.SerializeObject(loginModel));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            using var response = await client.PostAsync(Constants.BaseApiAddress + "ams/shared/api/security/login", content);
            // Cookies are stored before the status is known, so even a failed login replaces the
            // shared set.
            responseCookies = cookies.GetCookies(new Uri(Constants.BaseApiAddress)).Cast<Cookie>();
            string myresponsedata = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            IEnumerable<string> csrfTokens;

            // The first value of the CSRF token response header is saved to Settings for later
            // requests. If the header is absent, the previously saved token remains.
            if (response.Headers.TryGetValues("x-dell-csrf-token", out csrfTokens))
            {
                Settings.csrf_token = csrfTokens.First();
            }

            // The login reply is deserialised whatever the status code.
            return JsonConvert.DeserializeObject<Model.TORRATRO_LoginResponse>(myresponsedata);
        }

        /// <summary>
        /// Returns how many non-closed tickets are owned by the current user.
        /// </summary>
        public async Task<int> CountOwnerTickets()
        {
            CookieContainer cookies = new CookieContainer();
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = cookies, UseCookies = true };
            using var client = new HttpClient(handler);

            responseCookies.ToList().First();
            foreach (var cookie in responseCookies)
            {
                cookies.Add(new Uri(Constants.BaseApiAddress + "ams/shared/api/security/login"), cookie);
            }


            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("x-dell-csrf-token", Helpers.Settings.csrf_token);
            client.DefaultRequestHeaders.Add("x-dell-api-version", "5");
            // use_count_only asks the server for a count object instead of ticket records, using
            // the same owner filter as GetAllOpenTickets_Resolver.
            var URI = Constants.BaseApiAddress + "api/service_desk/tickets?filtering=owner.user_name eq " + Helpers.Settings.userName + ",status.state neq closed&use_count_only";

            using var response = await client.GetAsync(new Uri(URI));

            string result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            Model.CountClass TORRATROInfo = null;

            if (response.IsSuccessStatusCode)
            {
                responseCookies = cookies.GetCookies(new Uri(Constants.BaseApiAddress)).Cast<Cookie>();

                TORRATROInfo = JsonConvert.DeserializeObject<Model.CountClass>(result);
            }

            // Returns 0 when the request fails or the body deserialises to null.
            return TORRATROInfo?.Count ?? 0;
        }

    }
}
