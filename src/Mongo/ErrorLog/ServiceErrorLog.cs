namespace Mongo.ErrorLog
{
    /// <summary>
    /// One failed service operation, as stored in the "ServiceErrorLog" collection.
    /// </summary>
    public class ServiceErrorLog
    {
        public string? Message { get; set; }
        public string? StackTrace { get; set; }
        public string? URL { get; set; }
        public string? Source { get; set; }
        public string? InnerException { get; set; }
        public string? UserId { get; set; }
        public string? Model { get; set; }
        public ServiceErrorLogTypeEnum ServiceErrorLogType { get; set; }
    }
}
