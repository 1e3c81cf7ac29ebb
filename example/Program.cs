// Does the part of the web API that calls this library: it builds the context, the mapper, the
// error log client and the sign-in settings, then signs a manager in and sets up a client user.
using AutoMapper;
using Core.Security;
using MangerModel.ClientSection;
using MangerModel.ClientUserSection;
using MangerModel.MangerSection;
using MangerService;
using MangerService.ClientSection;
using MangerService.ClientUserSection;
using MangerService.MangerSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Model;
using Model.ClientSection;
using MongoDB.Driver;
using MongoStub;

// Runs the library end to end against a SQLite file and a Mongo server it starts itself. It builds
// one mapper, one set of Mongo settings and the token options, and passes the same context, mapper
// and Mongo pair to every service, so they all share one change tracker. The steps must run in
// order: insert a manager, sign in as that manager, then create a client, a branch and a client
// user. The manager id from sign-in becomes the creator id for each later insert, and the branch
// must exist before the user can list its id.
using var mongoServer = new MongoStubServer();
var mongoClient = new MongoClient(mongoServer.ConnectionString);
var mongoSettings = new Mongo.MongoDatabaseSettings { DatabaseName = "MangerLog" };
var mapper = new MapperConfiguration(c => c.AddProfile<MappingProfile>()).CreateMapper();
var tokenManagement = Options.Create(new TokenManagement
{
    Secret = "example-signing-secret-of-at-least-32-bytes",
    Issuer = "MangerApi",
    Audience = "MangerClients",
    AccessExpiration = 1,
    RefreshExpiration = 7
});

var dbFile = Path.Combine(Path.GetTempPath(), "manger-example.db");
using var db = new SqlContext(new DbContextOptionsBuilder<SqlContext>().UseSqlite($"Data Source={dbFile}").Options);
// The database is deleted first so every run starts from an empty schema, because EnsureCreated
// does nothing when the database already exists.
db.Database.EnsureDeleted();
db.Database.EnsureCreated();

var managers = new MangerManagementService(db, mapper, mongoSettings, mongoClient);
await managers.Insert(new MangerViewModel { Name = "Admin", UserName = "admin", Email = "admin@example.test", Password = "Admin#2026" }, "setup");

var authenticate = new AuthenticateService(new MangerService.MangerSection.MangerService(db, mapper, mongoSettings, mongoClient), tokenManagement, mapper);
var signIn = await authenticate.IsAuthenticated(new TokenRequest { Username = "admin", Password = "Admin#2026" });
Console.WriteLine($"Manager signed in: {signIn.IsAuthenticated}");
Console.WriteLine($"Token: {signIn.AccessToken?.Token}");
// When sign-in fails the run stops here, because every later step needs the manager id.
if (!signIn.IsAuthenticated) return;
var managerId = signIn.IsValidUserModel!.UserId!;

var client = await new ClientService(db, mapper, mongoSettings, mongoClient)
    .Insert(new ClientViewModel { Name = "Acme", Email = "office@acme.test" }, managerId);
var clientId = client.ClientId!.Value;
var branches = new ClientBranchService(db, mapper, mongoSettings, mongoClient);
var branch = await branches.Insert(new ClientBranchViewModel { ClientId = clientId, Code = branches.NextCode<ClientBranch>(clientId), Name = "Main branch" }, managerId);

var clientUsers = new ClientUserService(db, mapper, mongoSettings, mongoClient);
await clientUsers.Insert(new ClientUserViewModel
{
    ClientId = clientId,
    Name = "Sam",
    UserName = "sam",
    Email = "sam@acme.test",
    Password = "Sam#2026",
    ClientUserBranchesList = [branch!.ClientBranchId]
}, managerId);

var found = await clientUsers.Search(new ClientUserSearchModel { ClientId = clientId, Take = 10 });
// Data is cast to a list of view models so the first match's id can be read, and GetById then
// loads that user again in full.
var user = await clientUsers.GetById(((List<ClientUserViewModel>)found.Data)[0].Id!, managerId);
Console.WriteLine($"Client user: {user.Name} ({user.UserName}, {user.Email}) of client {client.Name}, branch ids: {string.Join(", ", user.ClientUserBranchesList!)}");
