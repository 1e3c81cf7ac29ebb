using AutoMapper;
using Core.Security;
using MangerService.MangerSection;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Model;
using MongoDB.Driver;
using MongoStub;

namespace MangerService.Tests
{
    /// <summary>
    /// Joins the real classes as the web API does: a SqlContext on an in-memory SQLite database,
    /// the library's mapping profile, and a MongoClient on the MongoDB stand-in.
    /// </summary>
    public sealed class TestEnvironment : IDisposable
    {
        public const string Secret = "a test secret of at least thirty-two bytes";
        public static readonly MongoStubServer MongoServer = new();
        private static readonly MongoClient MongoClient = new(MongoServer.ConnectionString);
        public static readonly IMapper Mapper = new MapperConfiguration(c => c.AddProfile<MappingProfile>()).CreateMapper();

        private readonly SqliteConnection connection = new("DataSource=:memory:");
        public readonly Mongo.MongoDatabaseSettings Settings = new() { DatabaseName = "log" + Guid.NewGuid().ToString("N") };
        public readonly SqlContext Db;

        public TestEnvironment()
        {
            connection.Open();
            Db = NewContext();
            Db.Database.EnsureCreated();
        }

        /// <summary>
        /// A second context on the same database, to read what was stored without the first one's cache.
        /// </summary>
        public SqlContext NewContext() => new(new DbContextOptionsBuilder<SqlContext>().UseSqlite(connection).Options);

        public T Service<T>() => (T)Activator.CreateInstance(typeof(T), Db, Mapper, Settings, MongoClient)!;

        public AuthenticateService Authenticate() => new(Service<MangerService.MangerSection.MangerService>(), Options.Create(new TokenManagement
        {
            Secret = Secret,
            Issuer = "issuer",
            Audience = "audience",
            AccessExpiration = 1,
            RefreshExpiration = 7
        }), Mapper);

        /// <summary>
        /// The error log documents that this environment's services wrote.
        /// </summary>
        public List<MongoDB.Bson.BsonDocument> ErrorLog() => MongoServer.Documents(Settings.DatabaseName, "ServiceErrorLog");

        public void Dispose()
        {
            Db.Dispose();
            connection.Dispose();
        }
    }
}
