/*
 * Entity Framework context that exposes every stored table of managers, client users, clients and
 * lookup data as a DbSet, and the services all work through one shared instance. The provider and
 * connection come only through the options passed in; the example uses SQLite. Keys follow EF
 * naming conventions such as Id or the type name plus Id, because the model configuration sets up
 * only the module hierarchy.
 */
using Microsoft.EntityFrameworkCore;
using Model.ClientSection;
using Model.ClientUserSection;
using Model.MangerSection;
using Model.TuningSection;

namespace Model
{
    /// <summary>
    /// The relational store; the caller picks the provider through the options.
    /// </summary>
    public class SqlContext : DbContext
    {
        public SqlContext(DbContextOptions<SqlContext> options) : base(options)
        {
        }

        /// <summary>
        /// By EF convention each table takes the name of its DbSet property, such as Mangers or
        /// HeardAboutUs.
        /// </summary>
        public DbSet<Manger> Mangers { get; set; }
        public DbSet<MangerRefreshToken> MangerRefreshTokens { get; set; }
        public DbSet<ClientUser> ClientUsers { get; set; }
        public DbSet<ClientUserRefreshToken> ClientUserRefreshTokens { get; set; }
        public DbSet<ClientUserClientBranch> ClientUserClientBranches { get; set; }
        public DbSet<ClientUserClientStock> ClientUserClientStocks { get; set; }
        public DbSet<ClientUserClientLocker> ClientUserClientLockers { get; set; }
        public DbSet<ClientUserClientModule> ClientUserClientModules { get; set; }
        public DbSet<ClientUserPermission> ClientUserPermissions { get; set; }
        public DbSet<Client> Clients { get; set; }
        public DbSet<ClientBank> ClientBanks { get; set; }
        public DbSet<ClientBranch> ClientBranches { get; set; }
        public DbSet<ClientConfiguration> ClientConfigurations { get; set; }
        public DbSet<ClientFloor> ClientFloors { get; set; }
        public DbSet<ClientHall> ClientHalls { get; set; }
        public DbSet<ClientLocker> ClientLockers { get; set; }
        public DbSet<ClientModule> ClientModules { get; set; }
        public DbSet<ClientStock> ClientStocks { get; set; }
        public DbSet<ClientTable> ClientTables { get; set; }
        public DbSet<Module> Modules { get; set; }
        public DbSet<State> States { get; set; }
        public DbSet<Town> Towns { get; set; }
        public DbSet<Township> Townships { get; set; }
        public DbSet<PartTypePermissionType> PartTypePermissionTypes { get; set; }
        public DbSet<Country> Countries { get; set; }
        public DbSet<HeardAboutUs> HeardAboutUs { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Children on a module are the modules whose ParentId names it. No navigation leads
            // back to the parent, because WithOne is called without an argument.
            modelBuilder.Entity<Module>().HasMany(s => s.Children).WithOne().HasForeignKey(s => s.ParentId);
        }
    }
}
