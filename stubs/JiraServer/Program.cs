/*
 * Stand-in for a Jira server (REST API v2) with the JEMH mail app and the add-in's licence endpoint.
 * A small working HTTP server on 127.0.0.1 over a JSON data file (users, projects, issue types, statuses,
 * fields, JEMH profiles, a few issues); the issues, comments, attachments and assignees it is given live in
 * memory. Written from the add-in's REST calls; it is not Atlassian's or the JEMH maker's code.
 *   dotnet run --project stubs/JiraServer -- --port 8090 [--data path] [--version 9.4.0] [--deployment Server|Cloud] [--https cert.pem]
 * With --https it serves https://localhost:PORT with a self-signed certificate for localhost, made at start and written to
 * cert.pem for the user to trust (under Mono: cert-sync --user cert.pem).
 */
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using MimeKit;

// Serves part of Jira's REST API v2, JEMH's profile and mail endpoints and the add-in's licence
// endpoint from one Kestrel host on 127.0.0.1. The arguments and the JSON data file fill a Data
// object, and Store turns its seed issues into in-memory issues. Every route runs after Basic
// authentication and under one semaphore, reading and writing that Store. Searches go through Jql,
// which compiles the query into a predicate over Store.Issues. Nothing is written back to the data
// file; the only file written is the certificate.
string port = "8090", dataPath = Path.Combine(AppContext.BaseDirectory, "jira-data.json");
string? version = null, deployment = null, certPath = null;
for (int a = 0; a < args.Length; a += 2)
{
    string? value = a + 1 < args.Length ? args[a + 1] : null;
    switch (value == null ? "" : args[a])
    {
        case "--port": port = value!; break;
        case "--data": dataPath = value!; break;
        case "--version": version = value; break;
        case "--deployment": deployment = value; break;
        case "--https": certPath = value; break;
        default:
            Console.Error.WriteLine("usage: JiraServer --port N [--data file.json] [--version 9.4.0] [--deployment Server|Cloud] [--https cert.pem]");
            return 2;
    }
}
if (!File.Exists(dataPath))
{
    Console.Error.WriteLine("data file not found: " + Path.GetFullPath(dataPath) + " (dotnet run starts in the project's folder: give an absolute path)");
    return 2;
}
var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataPath), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;
data.ServerVersion = version ?? data.ServerVersion;
data.DeploymentType = deployment ?? data.DeploymentType;
var store = new Store(data);

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = Array.Empty<string>(), ContentRootPath = AppContext.BaseDirectory });
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.UseUrls((certPath == null ? "http" : "https") + "://127.0.0.1:" + port);
if (certPath != null)
{
    using var rsa = RSA.Create(2048);
    var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddDnsName("localhost");
    request.CertificateExtensions.Add(names.Build());
    var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
    File.WriteAllText(certPath, certificate.ExportCertificatePem());
    builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h => h.ServerCertificate = certificate));
}
var app = builder.Build();

// One request at a time (the state is plain lists); Basic auth on every call: user name + password or e-mail + API token.
var gate = new SemaphoreSlim(1);
app.Use(async (c, next) =>
{
    await gate.WaitAsync();
    try
    {
        store.Base = c.Request.Scheme + "://" + c.Request.Host;
        var user = store.Authenticate(c.Request.Headers.Authorization.ToString());
        if (user == null)
        {
            await Store.Err(401, "You are not authenticated. Authentication required to perform this operation.").ExecuteAsync(c);
            return;
        }
        c.Items["user"] = user;
        await next(c);
    }
    finally { gate.Release(); }
});
User Me(HttpContext c) => (User)c.Items["user"]!;
async Task<JsonObject?> Body(HttpContext c)
{
    try { return await JsonNode.ParseAsync(c.Request.Body) as JsonObject; } catch (JsonException) { return null; }
}

var api = app.MapGroup("/rest/api/2");
api.MapGet("/serverInfo", () => Results.Json(new JsonObject { ["baseUrl"] = store.Base, ["version"] = data.ServerVersion, ["deploymentType"] = data.DeploymentType }));
api.MapGet("/myself", (HttpContext c) => Results.Json(store.UserJson(Me(c))));
api.MapGet("/user", (string? username) =>
    data.Users.FirstOrDefault(x => Store.Eq(x.Name, username)) is User u ? Results.Json(store.UserJson(u)) : Store.Err(404, $"The user named '{username}' does not exist"));
api.MapGet("/project", () => Results.Json(new JsonArray(data.Projects.Select(p => (JsonNode)store.ProjectJson(p)).ToArray())));
api.MapGet("/status", () => Results.Json(new JsonArray(data.Statuses.Select(s => (JsonNode)store.StatusJson(s)).ToArray())));
api.MapGet("/issuetype", () => Results.Json(new JsonArray(data.IssueTypes.Select(t => (JsonNode)store.TypeJson(t)).ToArray())));
api.MapGet("/field", () => Results.Json(new JsonArray(data.Fields.Select(f => (JsonNode)new JsonObject
{
    ["id"] = f.Id, ["name"] = f.Name, ["custom"] = f.Custom, ["schema"] = f.Schema?.DeepClone()
}).ToArray())));

// Create meta, old style (Jira < 9 and Cloud): projects with their issue types, and the fields when expanded.
api.MapGet("/issue/createmeta", (string? expand, string? projectIds, string? projectKeys, string? issuetypeIds, string? issuetypeNames) =>
{
    if (!store.OldCreateMeta) return Store.Err(404, "null for uri: " + store.Base + "/rest/api/2/issue/createmeta");
    bool withFields = expand?.Contains("projects.issuetypes.fields") == true;
    var projects = data.Projects.Where(p => Store.In(projectIds, p.Id) && Store.In(projectKeys, p.Key)).Select(p =>
    {
        var o = store.ProjectJson(p);
        o["issuetypes"] = new JsonArray(store.TypesOf(p).Where(t => Store.In(issuetypeIds, t.Id) && Store.In(issuetypeNames, t.Name)).Select(t =>
        {
            var j = store.TypeJson(t);
            if (withFields) j["fields"] = new JsonObject(data.Fields.Select(f => KeyValuePair.Create(f.Id, (JsonNode?)Store.FieldMeta(f))));
            return (JsonNode)j;
        }).ToArray());
        return (JsonNode)o;
    });
    return Results.Json(new JsonObject { ["expand"] = "projects", ["projects"] = new JsonArray(projects.ToArray()) });
});
// Create meta, paged style (Jira >= 8.4 and Cloud).
api.MapGet("/issue/createmeta/{project}/issuetypes", (string project, int? startAt, int? maxResults) =>
{
    if (!store.NewCreateMeta) return Store.Err(404, "null for uri: " + store.Base + "/rest/api/2/issue/createmeta/" + project + "/issuetypes");
    var p = store.Project(project);
    return p == null ? Store.Err(404, $"No project could be found with key '{project}'.")
        : Store.Page(store.TypesOf(p).Select(t => (JsonNode)store.TypeJson(t)), startAt, maxResults);
});
api.MapGet("/issue/createmeta/{project}/issuetypes/{issueType}", (string project, string issueType, int? startAt, int? maxResults) =>
{
    if (!store.NewCreateMeta) return Store.Err(404, "null for uri: " + store.Base + "/rest/api/2/issue/createmeta/" + project + "/issuetypes/" + issueType);
    var p = store.Project(project);
    if (p == null) return Store.Err(404, $"No project could be found with key '{project}'.");
    if (store.TypeOf(p, issueType) == null) return Store.Err(404, $"The issue type with id '{issueType}' does not exist in project '{p.Key}'.");
    return Store.Page(data.Fields.Select(f => { var m = Store.FieldMeta(f); m["fieldId"] = f.Id; return (JsonNode)m; }), startAt, maxResults);
});

api.MapPost("/issue", async (HttpContext c) =>
{
    var f = (await Body(c))?["fields"] as JsonObject;
    if (f == null) return Store.Err(400, "No fields were given to create the issue.");
    var errors = new Dictionary<string, string>();
    var p = store.Project(Store.Str(f["project"]?["id"] ?? f["project"]?["key"]));
    if (p == null) errors["project"] = f["project"] == null ? "project is required" : "valid project is required";
    var type = p == null ? null : store.TypeOf(p, Store.Str(f["issuetype"]?["id"] ?? f["issuetype"]?["name"]));
    if (type == null) errors["issuetype"] = f["issuetype"] == null ? "issue type is required" : "valid issue type is required";
    var summary = Store.Str(f["summary"]);
    if (string.IsNullOrWhiteSpace(summary)) errors["summary"] = "You must specify a summary of the issue.";
    User? assignee = store.UserRef(f["assignee"], out string? unknown);
    if (unknown != null) errors["assignee"] = $"User '{unknown}' does not exist.";
    var custom = new Dictionary<string, JsonNode?>();
    foreach (var (id, v) in f)
    {
        if (id is "project" or "issuetype" or "summary" or "description" or "assignee") continue;
        // Besides the five fields handled above, only custom fields listed in the data file are
        // accepted. A system field such as priority or labels is refused here as unknown, where
        // Jira sets it when it is on the create screen.
        var field = data.Fields.FirstOrDefault(x => x.Id == id && x.Custom);
        string? error = field == null ? $"Field '{id}' cannot be set. It is not on the appropriate screen, or unknown." : Store.CheckValue(field, v);
        if (error != null) errors[id] = error; else custom[id] = v?.DeepClone();
    }
    if (errors.Count > 0) return Store.Err(400, null, errors);
    var issue = store.Create(p!, type!, summary!, Store.Str(f["description"]), Me(c), assignee, custom);
    return Results.Json(new JsonObject { ["id"] = issue.Id.ToString(), ["key"] = issue.Key, ["self"] = store.Base + "/rest/api/2/issue/" + issue.Id }, statusCode: 201);
});
api.MapGet("/issue/{key}", (string key, string? fields) =>
    store.Find(key) is Issue i ? Results.Json(store.IssueJson(i, fields)) : Store.NoIssue());
api.MapPost("/issue/{key}/comment", async (HttpContext c, string key) =>
{
    if (store.Find(key) is not Issue i) return Store.NoIssue();
    var body = Store.Str((await Body(c))?["body"]);
    if (string.IsNullOrWhiteSpace(body)) return Store.Err(400, null, new() { ["comment"] = "Comment body can not be empty!" });
    return Results.Json(Store.CommentJson(store.AddComment(i, body)), statusCode: 201);
});
api.MapPost("/issue/{key}/attachments", async (HttpContext c, string key) =>
{
    if (store.Find(key) is not Issue i) return Store.NoIssue();
    if (c.Request.Headers["X-Atlassian-Token"] != "no-check") return Store.Err(403, "XSRF check failed");
    if (!c.Request.HasFormContentType) return Store.Err(415, "The attachments must be sent as multipart/form-data.");
    var form = await c.Request.ReadFormAsync();
    var added = new JsonArray();
    foreach (var file in form.Files.Where(x => x.Name == "file"))
    {
        using var ms = new MemoryStream();
        await file.CopyToAsync(ms);
        added.Add(Store.AttachmentJson(store.Attach(i, file.FileName, ms.ToArray())));
    }
    return Results.Json(added);
});
api.MapGet("/search", (string? jql, int? startAt, int? maxResults, string? fields) =>
{
    List<Issue> hits;
    try { hits = new Jql(jql ?? "", store).Run(); }
    catch (JqlError e) { return Store.Err(400, e.Message); }
    int start = startAt ?? 0, max = maxResults ?? 50;
    return Results.Json(new JsonObject
    {
        ["expand"] = "schema,names", ["startAt"] = start, ["maxResults"] = max, ["total"] = hits.Count,
        ["issues"] = new JsonArray(hits.Skip(start).Take(max).Select(i => (JsonNode)store.IssueJson(i, fields ?? "*navigable")).ToArray())
    });
});

// JEMH: profiles, and a forwarded mail: filtered (auto-reply), a comment on the issue its subject names, or a new issue.
var jemh = app.MapGroup("/rest/jemh/1.0");
jemh.MapGet("/profiles", () => Results.Json(new JsonArray(data.JemhProfiles.Select(p => (JsonNode)new JsonObject { ["id"] = p.Id, ["name"] = p.Name }).ToArray())));
jemh.MapPost("/mail", async (HttpContext c, string? profileId) =>
{
    var profile = data.JemhProfiles.FirstOrDefault(p => p.Id.ToString() == profileId);
    if (profile == null) return Store.Err(404, $"No JEMH profile with id '{profileId}' exists.");
    var raw = new MemoryStream();
    await c.Request.Body.CopyToAsync(raw);
    raw.Position = 0;
    MimeMessage mail;
    try { mail = MimeMessage.Load(raw); }
    catch (FormatException e) { return Store.Err(400, "The mail could not be read: " + e.Message); }
    var hints = new JsonArray();
    var result = new JsonObject
    {
        ["createdIssues"] = new JsonArray(), ["updatedIssues"] = new JsonArray(), ["commentedIssues"] = new JsonArray(),
        ["filterResult"] = new JsonObject { ["reason"] = Store.AutoReplyReason(mail) }, ["hints"] = hints
    };
    if (result["filterResult"]!["reason"] != null)
    {
        hints.Add(new JsonObject { ["hintText"] = $"Profile '{profile.Name}' drops automatic replies: no issue was created or commented." });
        return Results.Json(result);
    }
    var sender = mail.From.Mailboxes.FirstOrDefault()?.Address;
    var author = data.Users.FirstOrDefault(u => Store.Eq(u.EmailAddress, sender)) ?? Me(c);
    string subject = mail.Subject ?? "", text = (mail.TextBody ?? Store.StripHtml(mail.HtmlBody) ?? "").Trim();
    var keys = Regex.Matches(subject, @"\b[A-Z][A-Z0-9_]+-\d+\b").Select(m => m.Value).ToList();
    var issue = keys.Select(k => store.Find(k)).FirstOrDefault(i => i != null);
    if (issue != null)
    {
        store.AddComment(issue, text);
        result["commentedIssues"]!.AsArray().Add(new JsonObject { ["id"] = issue.Id.ToString(), ["key"] = issue.Key });
    }
    else
    {
        if (keys.Count > 0) hints.Add(new JsonObject { ["hintText"] = $"No issue {string.Join(", ", keys)} exists; a new issue was created." });
        var p = store.Project(profile.ProjectKey)!;
        issue = store.Create(p, store.TypesOf(p).First(t => !t.Subtask), subject.Trim().Length > 0 ? subject.Trim() : "(no subject)", text, author, null, new());
        result["createdIssues"]!.AsArray().Add(new JsonObject { ["id"] = issue.Id.ToString(), ["key"] = issue.Key });
    }
    foreach (var part in mail.Attachments.OfType<MimePart>().Where(x => x.Content != null))
    {
        using var ms = new MemoryStream();
        part.Content!.DecodeTo(ms);
        store.Attach(issue, part.FileName ?? "attachment", ms.ToArray());
    }
    return Results.Json(result);
});

// The add-in's licence endpoint (server and cloud paths): its app version, and never a valid licence.
foreach (var licenceBase in new[] { "/rest/o2j/1.0", "/rest/o2j-cloud/1.0" })
    app.MapGet(licenceBase + "/license", () => Results.Json(new JsonObject { ["version"] = data.AppVersion, ["info"] = data.LicenceInfo, ["valid"] = false }));

app.MapFallback((HttpContext c) => Store.Err(404, "null for uri: " + store.Base + c.Request.Path));
app.Start();
// Mono checks the certificate's name only for a host name, not for 127.0.0.1: https is announced on localhost
Console.WriteLine($"Jira stand-in {data.ServerVersion} ({data.DeploymentType}) listening on {string.Join(", ", app.Urls).Replace("https://127.0.0.1", "https://localhost")}");
app.WaitForShutdown();
return 0;

class Data
{
    public string ServerVersion { get; set; } = "9.4.0";
    public string DeploymentType { get; set; } = "Server";
    public string AppVersion { get; set; } = "";
    public string LicenceInfo { get; set; } = "";
    public List<User> Users { get; set; } = new();
    public List<IssueType> IssueTypes { get; set; } = new();
    public List<Status> Statuses { get; set; } = new();
    public List<Field> Fields { get; set; } = new();
    public List<Project> Projects { get; set; } = new();
    public List<JemhProfile> JemhProfiles { get; set; } = new();
    public List<SeedIssue> Issues { get; set; } = new();
}

class User
{
    public string? Name { get; set; }
    public string? Password { get; set; }
    public string? AccountId { get; set; }
    public string? ApiToken { get; set; }
    public string? DisplayName { get; set; }
    public string? EmailAddress { get; set; }
}

class IssueType
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public bool Subtask { get; set; }
    public string? Description { get; set; }
}

class Status
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
}

class Field
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public bool Custom { get; set; }
    public bool Required { get; set; }
    public JsonObject? Schema { get; set; }
}

class Project
{
    public string Id { get; set; } = "";
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
    public List<string>? IssueTypes { get; set; }
}

class JemhProfile
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public string ProjectKey { get; set; } = "";
}

class SeedIssue
{
    public string Key { get; set; } = "";
    public string IssueType { get; set; } = "";
    public string? Status { get; set; }
    public string Summary { get; set; } = "";
    public string? Description { get; set; }
    public string? Reporter { get; set; }
    public string? Assignee { get; set; }
    public List<string> Comments { get; set; } = new();
}

class Comment
{
    public int Id;
    public string Body = "";
}

class Attachment
{
    public int Id;
    public string FileName = "";
    public byte[] Content = Array.Empty<byte>();
}

class Issue
{
    public int Id, Number;
    public string Key = "";
    public Project Project = null!;
    public IssueType Type = null!;
    public Status Status = null!;
    public string Summary = "";
    public string? Description;
    public User Reporter = null!;
    public User? Assignee;
    public DateTimeOffset Created;
    public Dictionary<string, JsonNode?> Custom = new();
    public List<Comment> Comments = new();
    public List<Attachment> Attachments = new();
}

class Store
{
    public readonly Data D;
    public readonly List<Issue> Issues = new();
    public string Base = "";
    int _nextId = 10000, _nextComment = 10000, _nextAttachment = 10000;

    public Store(Data d)
    {
        D = d;
        foreach (var s in d.Issues)
        {
            var p = Project(s.Key.Split('-')[0])!;
            var i = Create(p, TypeOf(p, s.IssueType)!, s.Summary, s.Description, FindUser(s.Reporter) ?? d.Users[0], FindUser(s.Assignee), new(), int.Parse(s.Key.Split('-')[1]));
            i.Status = d.Statuses.FirstOrDefault(x => x.Id == s.Status) ?? i.Status;
            foreach (var c in s.Comments) AddComment(i, c);
        }
    }

    bool VersionAtLeast(string v) => Version.TryParse(Regex.Match(D.ServerVersion, @"^\d+(\.\d+){1,3}").Value, out var have) && have >= Version.Parse(v);
    bool Cloud => D.DeploymentType.Contains("cloud", StringComparison.OrdinalIgnoreCase);
    public bool OldCreateMeta => Cloud || !VersionAtLeast("9.0");   // Jira 9 dropped the old createmeta resource
    public bool NewCreateMeta => Cloud || VersionAtLeast("8.4");    // added in Jira 8.4

    public User? Authenticate(string header)
    {
        if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
        string pair;
        try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); } catch (FormatException) { return null; }
        int colon = pair.IndexOf(':');
        if (colon < 0) return null;
        string name = pair[..colon], secret = pair[(colon + 1)..];
        return D.Users.FirstOrDefault(u => (Eq(u.Name, name) && u.Password != null && u.Password == secret)
                                        || (Eq(u.EmailAddress, name) && u.ApiToken != null && u.ApiToken == secret));
    }
    User? FindUser(string? nameOrId) => nameOrId == null ? null : D.Users.FirstOrDefault(u => Eq(u.Name, nameOrId) || u.AccountId == nameOrId);
    /// <summary>{"name":..} or {"accountId":..}; null/empty means nobody; an unknown user is named in unknown.</summary>
    public User? UserRef(JsonNode? node, out string? unknown)
    {
        string? id = Str(node?["accountId"] ?? node?["name"]);
        var user = string.IsNullOrEmpty(id) ? null : D.Users.FirstOrDefault(u => node!["accountId"] != null ? u.AccountId == id : Eq(u.Name, id));
        unknown = !string.IsNullOrEmpty(id) && user == null ? id : null;
        return user;
    }
    public Project? Project(string? idOrKey) => D.Projects.FirstOrDefault(p => p.Id == idOrKey || Eq(p.Key, idOrKey) || Eq(p.Name, idOrKey));
    public IEnumerable<IssueType> TypesOf(Project p) => D.IssueTypes.Where(t => p.IssueTypes == null || p.IssueTypes.Contains(t.Id));
    public IssueType? TypeOf(Project p, string? idOrName) => TypesOf(p).FirstOrDefault(t => t.Id == idOrName || Eq(t.Name, idOrName));
    public Issue? Find(string? idOrKey) => Issues.FirstOrDefault(i => Eq(i.Key, idOrKey?.Trim()) || i.Id.ToString() == idOrKey?.Trim());

    public Issue Create(Project p, IssueType t, string summary, string? description, User reporter, User? assignee, Dictionary<string, JsonNode?> custom, int number = 0)
    {
        if (number == 0) number = Issues.Where(i => i.Project == p).Select(i => i.Number).DefaultIfEmpty(0).Max() + 1;
        // A new issue always starts in the first status of the data file, where Jira puts it in
        // the initial status of the project's workflow.
        var issue = new Issue
        {
            Id = _nextId++, Number = number, Key = p.Key + "-" + number, Project = p, Type = t, Status = D.Statuses[0], Summary = summary, Description = description,
            Reporter = reporter, Assignee = assignee, Custom = custom, Created = DateTimeOffset.Now
        };
        Issues.Add(issue);
        return issue;
    }
    public Comment AddComment(Issue i, string body)
    {
        var c = new Comment { Id = _nextComment++, Body = body };
        i.Comments.Add(c);
        return c;
    }
    public Attachment Attach(Issue i, string fileName, byte[] content)
    {
        var a = new Attachment { Id = _nextAttachment++, FileName = fileName, Content = content };
        i.Attachments.Add(a);
        return a;
    }

    // ---- JSON as Jira REST API v2 writes it ----
    public static IResult Err(int status, string? message, Dictionary<string, string>? errors = null) =>
        Results.Json(new { errorMessages = message == null ? Array.Empty<string>() : new[] { message }, errors = errors ?? new() }, statusCode: status);
    public static IResult NoIssue() => Err(404, "Issue does not exist or you do not have permission to see it.");
    public static IResult Page(IEnumerable<JsonNode> all, int? startAt, int? maxResults)
    {
        var list = all.ToList();
        int start = Math.Max(0, startAt ?? 0), max = maxResults is > 0 ? maxResults.Value : 50;
        var page = list.Skip(start).Take(max).ToArray();
        return Results.Json(new JsonObject
        {
            ["maxResults"] = max, ["startAt"] = start, ["total"] = list.Count, ["isLast"] = start + page.Length >= list.Count, ["values"] = new JsonArray(page)
        });
    }
    public static string Date(DateTimeOffset d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", CultureInfo.InvariantCulture).Remove(26, 1);
    public static string? Str(JsonNode? n) => n is JsonValue v && v.TryGetValue(out string? s) ? s : null;
    public static bool Eq(string? a, string? b) => a != null && b != null && a.Equals(b, StringComparison.OrdinalIgnoreCase);
    public static bool In(string? list, string value) => string.IsNullOrEmpty(list) || list.Split(',').Any(x => Eq(x.Trim(), value));

    /// <summary>
    /// Gives only the four identity properties and drops those that are null, where Jira's user
    /// objects also carry self, active and avatarUrls.
    /// </summary>
    public JsonObject UserJson(User u)
    {
        var o = new JsonObject { ["name"] = u.Name, ["accountId"] = u.AccountId, ["emailAddress"] = u.EmailAddress, ["displayName"] = u.DisplayName };
        foreach (var k in o.Where(x => x.Value == null).Select(x => x.Key).ToList()) o.Remove(k);
        return o;
    }
    public JsonObject ProjectJson(Project p) => new() { ["self"] = Base + "/rest/api/2/project/" + p.Id, ["id"] = p.Id, ["key"] = p.Key, ["name"] = p.Name };
    public JsonObject TypeJson(IssueType t) => new() { ["self"] = Base + "/rest/api/2/issuetype/" + t.Id, ["id"] = t.Id, ["description"] = t.Description, ["name"] = t.Name, ["subtask"] = t.Subtask };
    public JsonObject StatusJson(Status s) => new() { ["self"] = Base + "/rest/api/2/status/" + s.Id, ["id"] = s.Id, ["name"] = s.Name };
    public static JsonObject FieldMeta(Field f) => new()
    {
        ["required"] = f.Required, ["schema"] = f.Schema?.DeepClone(), ["name"] = f.Name, ["key"] = f.Id, ["hasDefaultValue"] = false, ["operations"] = new JsonArray("set")
    };
    /// <summary>
    /// A comment here holds only id and body, where Jira also gives self, author, created and
    /// updated.
    /// </summary>
    public static JsonObject CommentJson(Comment c) => new() { ["id"] = c.Id.ToString(), ["body"] = c.Body };
    /// <summary>
    /// An attachment here holds only id and filename, where Jira also gives self, author, created,
    /// size, mimeType and a content link.
    /// </summary>
    public static JsonObject AttachmentJson(Attachment a) => new() { ["id"] = a.Id.ToString(), ["filename"] = a.FileName };
    /// <summary>The issue with its fields; fields ("a,b", "*all", "*navigable") names those to keep.</summary>
    public JsonObject IssueJson(Issue i, string? fields)
    {
        // The updated field is always the creation time, even after a comment or attachment is
        // added, where Jira moves it forward on each change.
        var f = new JsonObject
        {
            ["summary"] = i.Summary, ["description"] = i.Description, ["project"] = ProjectJson(i.Project), ["issuetype"] = TypeJson(i.Type),
            ["status"] = StatusJson(i.Status), ["assignee"] = i.Assignee == null ? null : UserJson(i.Assignee), ["reporter"] = UserJson(i.Reporter),
            ["created"] = Date(i.Created), ["updated"] = Date(i.Created),
            ["comment"] = new JsonObject { ["comments"] = new JsonArray(i.Comments.Select(c => (JsonNode)CommentJson(c)).ToArray()), ["maxResults"] = i.Comments.Count, ["total"] = i.Comments.Count, ["startAt"] = 0 },
            ["attachment"] = new JsonArray(i.Attachments.Select(a => (JsonNode)AttachmentJson(a)).ToArray())
        };
        foreach (var cf in D.Fields.Where(x => x.Custom)) f[cf.Id] = i.Custom.TryGetValue(cf.Id, out var v) ? v?.DeepClone() : null;
        // A minus-prefixed name such as -description is taken as a name to keep, so every field is
        // dropped. Jira reads the minus as excluding that one field.
        if (!string.IsNullOrEmpty(fields) && fields != "*all" && fields != "*navigable")
        {
            var keep = fields.Split(',').Select(x => x.Trim()).ToHashSet();
            foreach (var k in f.Select(x => x.Key).Where(k => !keep.Contains(k)).ToList()) f.Remove(k);
        }
        return new JsonObject { ["expand"] = "renderedFields,names,schema", ["id"] = i.Id.ToString(), ["self"] = Base + "/rest/api/2/issue/" + i.Id, ["key"] = i.Key, ["fields"] = f };
    }

    /// <summary>Null when the value fits the custom field's schema, else Jira's message.</summary>
    public static string? CheckValue(Field f, JsonNode? v)
    {
        string? type = Str(f.Schema?["type"]), s = Str(v);
        // Only string and datetime schemas are checked here. A number, option or user value of the
        // wrong shape passes, where Jira refuses it.
        if (v == null) return null;
        if (type == "string" && s == null) return "Operation value must be a string";
        if (type == "datetime" && !DateTimeOffset.TryParseExact(Regex.Replace(s ?? "", @"([+-]\d\d)(\d\d)$", "$1:$2"),
                new[] { "yyyy-MM-dd'T'HH:mm:ss.fffzzz", "yyyy-MM-dd'T'HH:mm:sszzz" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            return $"Invalid date format. Please enter the date in the format \"yyyy-MM-dd'T'HH:mm:ss.SSSZ\" (got '{s ?? v.ToJsonString()}').";
        return null;
    }

    public static string? StripHtml(string? html) =>
        html == null ? null : WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", "")).Trim();

    /// <summary>Why JEMH's auto-reply filter drops the mail, or null when it passes.</summary>
    public static string? AutoReplyReason(MimeMessage m)
    {
        string? auto = m.Headers["Auto-Submitted"]?.Trim();
        if (auto != null && !auto.Equals("no", StringComparison.OrdinalIgnoreCase)) return $"Auto-reply filter: header 'Auto-Submitted: {auto}'";
        foreach (var h in new[] { "X-Autoreply", "X-Autorespond" })
            if (m.Headers[h] is string v) return $"Auto-reply filter: header '{h}: {v.Trim()}'";
        string? precedence = m.Headers["Precedence"]?.Trim().ToLowerInvariant();
        if (precedence is "auto_reply" or "bulk" or "junk") return $"Auto-reply filter: header 'Precedence: {precedence}'";
        string subject = m.Subject ?? "";
        if (subject.StartsWith("Automatic reply", StringComparison.OrdinalIgnoreCase) || subject.StartsWith("Out of Office", StringComparison.OrdinalIgnoreCase))
            return $"Auto-reply filter: subject '{subject}'";
        return null;
    }
}

class JqlError(string message) : Exception(message);

/// <summary>
/// The JQL subset the add-in builds: project/status/issuetype/issuekey with = or in (...), summary/description/comment ~ "text*",
/// AND, OR and parentheses, ORDER BY issuekey DESC (issues come newest key first). Anything else is refused as Jira refuses it.
/// </summary>
class Jql
{
    record Tok(string Kind, string Text, int Pos);   // Kind: ( ) , op str word end
    readonly List<Tok> _toks = new();
    readonly Store _store;
    int _i;
    static readonly string[] Reserved = { "and", "or", "not", "order", "by", "in", "is", "empty", "null" };

    public Jql(string query, Store store)
    {
        _store = store;
        int p = 0;
        while (true)
        {
            while (p < query.Length && char.IsWhiteSpace(query[p])) p++;
            if (p >= query.Length) { _toks.Add(new("end", "", p)); break; }
            char ch = query[p];
            int start = p;
            if ("(),".Contains(ch)) _toks.Add(new(ch.ToString(), ch.ToString(), p++));
            else if ("=~!<>".Contains(ch))
            {
                p++;
                if (ch != '=' && ch != '~' && p < query.Length && (query[p] == '=' || query[p] == '~')) p++;
                _toks.Add(new("op", query[start..p], start));
            }
            else if (ch is '"' or '\'')
            {
                var sb = new StringBuilder();
                for (p++; p < query.Length && query[p] != ch; p++) sb.Append(query[p] == '\\' && p + 1 < query.Length ? query[++p] : query[p]);
                if (p++ >= query.Length) throw Error($"The quoted string '{query[start..]}' has not been completed.", start);
                _toks.Add(new("str", sb.ToString(), start));
            }
            else
            {
                while (p < query.Length && !char.IsWhiteSpace(query[p]) && !"(),=~!<>\"'".Contains(query[p])) p++;
                _toks.Add(new("word", query[start..p], start));
            }
        }
    }

    static JqlError Error(string message, int pos) => new($"Error in the JQL Query: {message} (line 1, character {pos + 1})");
    Tok Peek => _toks[_i];
    bool IsWord(string w) => Peek.Kind == "word" && Peek.Text.Equals(w, StringComparison.OrdinalIgnoreCase);
    JqlError Unexpected(string what) => Peek.Kind == "end"
        ? new JqlError($"Error in the JQL Query: Expecting {what} but reached the end of the query.")
        : Error($"Expecting {what} but got '{Peek.Text}'.", Peek.Pos);
    Tok Expect(string kind, string what) => Peek.Kind == kind ? _toks[_i++] : throw Unexpected(what);

    public List<Issue> Run()
    {
        Func<Issue, bool> where = _ => true;
        if (Peek.Kind != "end" && !IsWord("order")) where = Or();
        if (IsWord("order"))
        {
            _i++;
            if (!IsWord("by")) throw Unexpected("'by'");
            _i++;
            var f = Expect("word", "a field name");
            if (!f.Text.Equals("issuekey", StringComparison.OrdinalIgnoreCase)) throw Error($"Not able to sort using field '{f.Text}'.", f.Pos);
            // Only DESC is taken after the field; ASC is refused as an unexpected token. Results
            // are always in descending key order, with or without ORDER BY, where Jira accepts ASC
            // and sorts ascending.
            if (IsWord("desc")) _i++;
        }
        if (Peek.Kind != "end") throw Unexpected("either 'OR' or 'AND'");
        var hits = _store.Issues.Where(where).ToList();
        hits.Sort((a, b) => ByKey(b, a));
        return hits;
    }

    static int ByKey(Issue a, Issue b)
    {
        int c = string.Compare(a.Project.Key, b.Project.Key, StringComparison.Ordinal);
        return c != 0 ? c : a.Number.CompareTo(b.Number);
    }

    Func<Issue, bool> Or()
    {
        var left = And();
        while (IsWord("or")) { _i++; var a = left; var b = And(); left = x => a(x) || b(x); }
        return left;
    }

    Func<Issue, bool> And()
    {
        var left = Unary();
        while (IsWord("and")) { _i++; var a = left; var b = Unary(); left = x => a(x) && b(x); }
        return left;
    }

    Func<Issue, bool> Unary()
    {
        if (Peek.Kind != "(") return Clause();
        _i++;
        var inner = Or();
        Expect(")", "')'");
        return inner;
    }

    Func<Issue, bool> Clause()
    {
        if (Peek.Kind is not ("word" or "str") || Reserved.Any(IsWord)) throw Unexpected("a field name");
        var f = _toks[_i++];
        string field = f.Text.ToLowerInvariant();
        string op = Peek.Kind == "op" ? _toks[_i++].Text : IsWord("in") ? _toks[_i++].Text.ToLowerInvariant() : throw Unexpected("an operator");
        var values = new List<string>();
        if (op == "in")
        {
            Expect("(", "'('");
            do values.Add(Value()); while (Peek.Kind == "," && _i++ > 0);
            Expect(")", "')'");
        }
        else values.Add(Value());

        switch (field)
        {
            case "summary": case "description": case "comment":
                NeedOperator(op, f, "~");
                string text = values[0];
                if (text.Trim().Trim('*').Length == 0) throw new JqlError($"The field '{f.Text}' does not support searching for an empty string.");
                if (field == "summary") return x => TextMatch(x.Summary, text);
                if (field == "description") return x => TextMatch(x.Description, text);
                return x => x.Comments.Any(c => TextMatch(c.Body, text));
            case "project":
                NeedOperator(op, f, "=", "in");
                var projects = values.Select(v => _store.Project(v) ?? throw new JqlError($"The value '{v}' does not exist for the field 'project'.")).ToList();
                return x => projects.Contains(x.Project);
            case "status":
                NeedOperator(op, f, "=", "in");
                var statuses = values.Select(v => _store.D.Statuses.FirstOrDefault(s => s.Id == v || Store.Eq(s.Name, v)) ?? throw new JqlError($"The value '{v}' does not exist for the field 'status'.")).ToList();
                return x => statuses.Contains(x.Status);
            case "issuetype":
                NeedOperator(op, f, "=", "in");
                var types = values.Select(v => _store.D.IssueTypes.FirstOrDefault(t => t.Id == v || Store.Eq(t.Name, v)) ?? throw new JqlError($"The value '{v}' does not exist for the field '{f.Text}'.")).ToList();
                return x => types.Contains(x.Type);
            case "issuekey":
                NeedOperator(op, f, "=", "in");
                var issues = values.Select(v => !Regex.IsMatch(v.Trim(), @"^([A-Za-z][A-Za-z0-9_]*-)?\d+$") ? throw new JqlError($"The issue key '{v}' for field '{f.Text}' is invalid.")
                    : _store.Find(v) ?? throw new JqlError($"An issue with key '{v.Trim()}' does not exist for field '{f.Text}'.")).ToList();
                return x => issues.Contains(x);
            default:
                throw new JqlError(_store.D.Fields.Any(x => Store.Eq(x.Id, field) || Store.Eq(x.Name, field))
                    ? $"Error in the JQL Query: Searching by the field '{f.Text}' is not supported by this stand-in."
                    : $"Field '{f.Text}' does not exist or you do not have permission to view it.");
        }
    }

    string Value() => Peek.Kind is "word" or "str" ? _toks[_i++].Text : throw Unexpected("a value");

    static void NeedOperator(string op, Tok field, params string[] allowed)
    {
        if (!allowed.Contains(op)) throw new JqlError($"The operator '{op}' is not supported by the '{field.Text}' field.");
    }

    /// <summary>Every term must start a word of the text (case-insensitive); a term without trailing * must be the whole word.</summary>
    static bool TextMatch(string? text, string query) => text != null && query.Split(' ', StringSplitOptions.RemoveEmptyEntries).All(term =>
    {
        string word = term.TrimEnd('*');
        return word.Length == 0 || Regex.IsMatch(text, @"(?<![\p{L}\p{N}])" + Regex.Escape(word) + (term.EndsWith('*') ? "" : @"(?![\p{L}\p{N}])"), RegexOptions.IgnoreCase);
    });
}
