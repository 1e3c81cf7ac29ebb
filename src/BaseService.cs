/*
 * Shared base for the services: it holds the database context and mapper, and opens the
 * ServiceErrorLog collection in the Mongo database named by the settings. LogError writes one
 * document per failure, with the exception details and the caller's input serialized to JSON.
 */
using AutoMapper;
using Model;
using Mongo;
using Mongo.ErrorLog;
using MongoDB.Driver;
using Newtonsoft.Json;

namespace MangerService
{
    public class BaseService : IBaseService
    {
        public readonly SqlContext db;
        public readonly IMapper Mapper;
        public readonly IMongoCollection<ServiceErrorLog> serviceErrorLog;
        public BaseService(SqlContext context,
            IMapper mapper,
              IMongoDatabaseSettings mongoDBSettings,
             IMongoClient mongoClient)
        {
            db = context;
            Mapper = mapper;
            var mangerDb = mongoClient.GetDatabase(mongoDBSettings.DatabaseName);
            serviceErrorLog = mangerDb.GetCollection<ServiceErrorLog>("ServiceErrorLog");
        }

        public async Task LogError(Exception ex, string url, string mangerId, object? model = null)
        {
            try
            {
                var errorLog = new ServiceErrorLog
                {
                    Message = ex?.Message,
                    StackTrace = ex?.StackTrace,
                    URL = url,
                    Source = ex?.Source,
                    InnerException = JsonConvert.SerializeObject(ex?.InnerException),
                    UserId = mangerId,
                    Model = JsonConvert.SerializeObject(model),
                    ServiceErrorLogType = ServiceErrorLogTypeEnum.MangerService
                };
                await serviceErrorLog.InsertOneAsync(errorLog);
            }
            catch
            {
                // If the log write itself fails, the original exception is thrown instead of the
                // logging error, so it escapes the caller's catch block.
                throw ex!;
            }
        }
    }
}
