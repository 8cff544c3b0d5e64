// Stand-in for the company's service-desk appliance (a Dell KACE SMA), which cannot be had here.
// It serves what SeldeRa's ApiServices calls: the login (session cookie and x-dell-csrf-token) and
// api/service_desk/tickets (list with filtering, sorting, paging and count; get one with its changes;
// create; update). Accounts come from accounts.json beside it; tickets are kept in memory.
// Start: dotnet run --project stubs/Appliance -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Answers, through ASP.NET Core minimal APIs, a login that checks accounts.json and issues a
/// kboxid session cookie and a token header, and ticket routes that list, fetch, create and update
/// tickets held in memory as JSON objects. Each ticket route first needs that cookie and the
/// matching token header, or answers 401. Sessions, tickets and both id counters are shared by all
/// requests and are changed only under the gate lock. A listing applies comma-separated eq or neq
/// filters, then either returns just a count or sorts and limits the result, and it removes each
/// ticket's changes unless shaping names hd_ticket_change.
/// </summary>
public static class Appliance
{
    record Account(int id, string login, string password, string fullName, List<string> emails);

    public static void Main(string[] args)
    {
        Create(args).Run();
    }

    public static WebApplication Create(string[] args)
    {
        var accounts = JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "accounts.json")));
        var sessions = new Dictionary<string, (string token, Account account)>();
        var tickets = new List<JsonObject>();
        var gate = new object();
        int nextTicket = 1, nextChange = 1;

        var builder = WebApplication.CreateBuilder(args);
        builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
        var app = builder.Build();

        IResult Error(int status, string description) =>
            Results.Json(new { errorCode = status, errorDescription = description }, statusCode: status);

        bool SignedIn(HttpRequest request) =>
            request.Cookies.TryGetValue("kboxid", out var id) && sessions.TryGetValue(id, out var session)
            && request.Headers["x-dell-csrf-token"] == session.token;

        string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffffff");

        string Field(JsonNode node, string path)
        {
            foreach (var name in path.Split('.')) node = node?[name];
            return node?.ToString() ?? "";
        }

        void AddChange(JsonObject ticket, string description, string comment) =>
            ticket["changes"].AsArray().Add(new JsonObject
            {
                ["id"] = nextChange++, ["timestamp"] = Now(), ["description"] = description, ["comment"] = comment,
            });

        app.MapPost("/ams/shared/api/security/login", (JsonObject body, HttpResponse response) =>
        {
            var account = accounts.FirstOrDefault(a => string.Equals(a.login, Field(body, "userName"), StringComparison.OrdinalIgnoreCase)
                                                       && a.password == Field(body, "password"));
            if (account == null) return Error(401, "Invalid user name or password.");
            var id = Guid.NewGuid().ToString("N");
            var token = Guid.NewGuid().ToString("N");
            lock (gate) sessions[id] = (token, account);
            response.Cookies.Append("kboxid", id, new CookieOptions { Path = "/", HttpOnly = true });
            response.Headers["x-dell-csrf-token"] = token;
            return Results.Json(new { account = new { account.id, account.login, account.emails, account.fullName } });
        });

        app.MapGet("/api/service_desk/tickets", (HttpRequest request) =>
        {
            if (!SignedIn(request)) return Error(401, "Authentication required: sign in first.");
            var query = request.Query;
            lock (gate)
            {
                IEnumerable<JsonObject> found = tickets;
                foreach (var term in query["filtering"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    var parts = term.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length != 3 || (parts[1] != "eq" && parts[1] != "neq")) return Error(400, "Invalid filter: " + term);
                    found = found.Where(t => string.Equals(Field(t, parts[0]), parts[2], StringComparison.OrdinalIgnoreCase) == (parts[1] == "eq")).ToList();
                }
                if (query.ContainsKey("use_count_only")) return Results.Json(new { Count = found.Count() });
                var sorting = query["sorting"].ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (sorting.Length > 0)
                {
                    var ascending = found.OrderBy(t => Field(t, sorting[0]), StringComparer.Ordinal).ThenBy(t => (int)t["id"]);
                    found = sorting.Length > 1 && sorting[1] == "desc" ? ascending.Reverse() : ascending;
                }
                var paging = query["paging"].ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (paging.Length == 2 && paging[0] == "limit") found = found.Take(int.Parse(paging[1]));
                var withChanges = query["shaping"].ToString().Contains("hd_ticket_change");
                return Results.Json(new { Tickets = found.Select(t => Shaped(t, withChanges)).ToList() });
            }
        });

        app.MapGet("/api/service_desk/tickets/{id:int}", (int id, HttpRequest request) =>
        {
            if (!SignedIn(request)) return Error(401, "Authentication required: sign in first.");
            lock (gate)
            {
                var ticket = tickets.FirstOrDefault(t => (int)t["id"] == id);
                if (ticket == null) return Error(404, "Ticket " + id + " not found.");
                return Results.Json(new { Tickets = new[] { Shaped(ticket, request.Query["shaping"].ToString().Contains("hd_ticket_change")) } });
            }
        });

        app.MapPost("/api/service_desk/tickets", (JsonObject body, HttpRequest request) =>
        {
            if (!SignedIn(request)) return Error(401, "Authentication required: sign in first.");
            var ids = new List<int>();
            lock (gate)
            {
                foreach (var sent in body["Tickets"]?.AsArray() ?? new JsonArray())
                {
                    var ticket = sent.DeepClone().AsObject();
                    ticket["id"] = nextTicket++;
                    ticket["created"] = Now();
                    ticket["modified"] = Now();
                    ticket["resolution"] ??= "";
                    foreach (var person in new[] { "owner", "submitter" })
                    {
                        var account = accounts.FirstOrDefault(a => a.login == Field(ticket, person + ".user_name"));
                        if (account == null) return Error(400, "Unknown " + person + ": " + Field(ticket, person + ".user_name"));
                        ticket[person] = new JsonObject { ["id"] = account.id, ["user_name"] = account.login, ["full_name"] = account.fullName };
                    }
                    ticket["changes"] = new JsonArray();
                    AddChange(ticket, "Ticket Created", Field(ticket, "summary"));
                    tickets.Add(ticket);
                    ids.Add((int)ticket["id"]);
                }
            }
            return Results.Json(new { Result = "Success", IDs = ids });
        });

        app.MapPut("/api/service_desk/tickets/{id:int}", (int id, JsonObject body, HttpRequest request) =>
        {
            if (!SignedIn(request)) return Error(401, "Authentication required: sign in first.");
            lock (gate)
            {
                var ticket = tickets.FirstOrDefault(t => (int)t["id"] == id);
                if (ticket == null) return Error(404, "Ticket " + id + " not found.");
                var changed = new List<string>();
                var sent = body["Tickets"]?[0];
                foreach (var name in new[] { "summary", "status", "resolution" })
                {
                    if (sent?[name] == null) continue;
                    if (JsonNode.DeepEquals(ticket[name], sent[name])) continue;
                    ticket[name] = sent[name].DeepClone();
                    changed.Add(name == "status"
                        ? "Changed ticket Status to \"" + Field(sent, "status.state") + "\"."
                        : "Changed ticket " + char.ToUpper(name[0]) + name.Substring(1) + ".");
                }
                ticket["modified"] = Now();
                if (changed.Count > 0) AddChange(ticket, string.Join(" ", changed), "");
            }
            return Results.Json(new { Result = "Success" });
        });

        return app;
    }

    static JsonObject Shaped(JsonObject ticket, bool withChanges)
    {
        var copy = ticket.DeepClone().AsObject();
        if (!withChanges) copy.Remove("changes");
        return copy;
    }
}
