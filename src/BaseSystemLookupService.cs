/*
 * Read-only access to a lookup table: GetAll loads every row of the entity set and maps the list
 * to view models.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Model;

namespace MangerService
{
    /// <summary>
    /// T1 db type
    /// T2 model type
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class BaseSystemLookupService<T1, T2> : BaseService, IBaseSystemLookupService<T1, T2>
        where T1 : class
          where T2 : class
    {
        private readonly DbSet<T1> dbSet;
        public BaseSystemLookupService(
          SqlContext db
            , IMapper mapper
            , Mongo.IMongoDatabaseSettings mongoDBSettings
            , MongoDB.Driver.IMongoClient mongoClient
          )
            : base(db
                   , mapper, mongoDBSettings, mongoClient
                   )
        {
            dbSet = db.Set<T1>();
        }
        public virtual async Task<List<T2>> GetAll()
        {
            // Unlike the business services, there is no ordering, row limit or AsNoTracking, so
            // every row comes back tracked.
            var myList = await dbSet.ToListAsync();
            return Mapper.Map<List<T2>>(myList);
        }
    }
}
