/*
 * Settings contract that exposes only a settable database name.
 */
namespace Mongo
{
    public interface IMongoDatabaseSettings
    {
        string DatabaseName { get; set; }
    }
}
