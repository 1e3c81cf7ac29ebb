namespace Mongo
{
    /// <summary>
    /// The error log database, bound by the caller.
    /// </summary>
    public class MongoDatabaseSettings : IMongoDatabaseSettings
    {
        public string DatabaseName { get; set; } = null!;
    }
}
