/*
 * Generic create, read, update and delete over one entity set, exchanging view models with callers
 * through AutoMapper. The key property is found by convention: the entity type name plus "Id". Key
 * lookups are built as expression trees so they run as database queries. Edit and FoundValidation
 * find the entity through the model's own key value, read by reflection, and Edit then copies
 * same-named properties across. Write methods catch their own failures, log them through the
 * inherited LogError and return null or false.
 */
using AutoMapper;
using Core.Interface;
using Microsoft.EntityFrameworkCore;
using Model;
using System.Reflection;
using static System.Linq.Queryable;

namespace MangerService
{
    /// <summary>
    /// 0. T1/Db type
    /// 1. T2/Model type
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class BaseBusinessService<T1, T2> : BaseService, IBaseBusinessService<T1, T2>
        where T1 : class, IUserOperationInterface
        where T2 : class
    {
        public readonly DbSet<T1> dbSet;
        public readonly string pk;
        public readonly string TableName;
        /// <summary>
        /// Property names Edit never copies from the model, so the creation audit fields and the
        /// key keep their stored values.
        /// </summary>
        public List<string> skipedProperty;
        public BaseBusinessService(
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
            TableName = typeof(T1).Name;
            // For an entity named Country this gives "CountryId"; both the entity and the model
            // must carry a property of that name.
            pk = TableName + "Id";
            skipedProperty = new()
            {
                nameof(IUserOperationInterface.CreatedDate),
                nameof(IUserOperationInterface.CreatedId),
                pk
            };
        }
        /// <summary>
        /// Builds x =&gt; x.name == value, for example x =&gt; x.CountryId == 5; the constant's
        /// type must match the property's type, or Expression.Equal throws.
        /// </summary>
        static System.Linq.Expressions.Expression<Func<T1, bool>> BuildCondition(string name, object value)
        {
            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(T1), "x");
            var left = System.Linq.Expressions.Expression.Property(parameter, name);
            var right = System.Linq.Expressions.Expression.Constant(value);
            var resultExp = System.Linq.Expressions.Expression.Equal(left, right);
            return System.Linq.Expressions.Expression.Lambda<Func<T1, bool>>(resultExp, parameter);
        }
        /// <summary>
        /// condition on the primary key
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        public System.Linq.Expressions.Expression<Func<T1, bool>> BuildPKCondition(int id)
        {
            return BuildCondition(pk, id);
        }
        public int NextCode<T>(int clientId) where T : class, IClientInterface
        {
            // Highest code already used by this client plus one, so with codes 3 and 7 the next is
            // 8; a client with no rows starts at 1.
            var lastcode = db.Set<T>().Where(s => s.ClientId == clientId).OrderByDescending(s => s.Code).FirstOrDefault();
            if (lastcode == null) return 1;
            return lastcode.Code + 1;
        }
        private int GetPKValue(T2 model)
        {
            // Reads the key from the model by reflection and parses its text, so a missing, null
            // or non-integer key ends in the exception below.
            if (int.TryParse(GetPropertyValue(model, pk)?.ToString(), out int pk_value))
            {
                return pk_value;
            }
            throw new Exception("Error in Get PK Value");
        }
        private static object? GetPropertyValue(T2 model, string name)
        {
            return model.GetType()?.GetProperty(name)?.GetValue(model, null);
        }
        private async Task<T1?> GetById(int id)
        {
            // There is no AsNoTracking here, so the entity is tracked and Edit and Delete can
            // change it and save.
            return await dbSet.FirstOrDefaultAsync(BuildPKCondition(id));
        }
        public virtual async Task<List<T2>> GetAll()
        {
            // Only the 300 most recently created rows, read without change tracking.
            var myList = await dbSet.AsNoTracking().OrderByDescending(s => s.CreatedDate).Take(300).ToListAsync();
            return Mapper.Map<List<T2>>(myList);
        }

        public virtual async Task<T2?> GetById(int id, string mangerId)
        {
            var myData = await GetById(id);
            if (myData == null) return null!;
            return Mapper.Map<T2>(myData);
        }


        public virtual async Task<T2?> Insert(T2 model, string mangerId)
        {
            try
            {
                T1? data = Mapper.Map<T1>(model);
                // Set after mapping, so whatever the model carried for these fields is replaced.
                data.CreatedId = mangerId;
                data.CreatedDate = DateTime.UtcNow;
                await dbSet.AddAsync(data);
                await db.SaveChangesAsync();
                // Mapped back after saving so the caller also gets values the database generated,
                // such as the key.
                return Mapper.Map<T2>(data);
            }
            catch (Exception ex)
            {
                await LogError(ex, "BaseInsert", mangerId, model);

                return null;
            }
        }

        public virtual async Task<T2?> Edit(T2 model, string mangerId)
        {
            try
            {
                var data = await FoundValidation(model);
                if (data == null) return null!;

                data.ModifiedId = mangerId;
                data.ModifiedDate = DateTime.UtcNow;

                // Walks the model's properties; the null-conditional calls pass over names the
                // entity lacks instead of failing.
                var allProperty = model.GetType().GetProperties();

                foreach (PropertyInfo prop in allProperty)
                {
                    var name = prop.Name;
                    if (skipedProperty.Contains(name)) continue;
                    var value = model.GetType()?.GetProperty(name)?.GetValue(model, null);
                    data.GetType()?.GetProperty(name)?.SetValue(data, value);

                }
                await db.SaveChangesAsync();
                return Mapper.Map<T2>(data);
            }
            catch (Exception ex)
            {
                await LogError(ex, "BaseEdit", mangerId, model);
                return null;
            }
        }

        public virtual async Task<bool> Delete(int id, string mangerId)
        {
            try
            {
                var data = await GetById(id);
                if (data == null) return false;
                this.dbSet.Remove(data);
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, "BaseDelete", mangerId, id);
                return false;
            }
        }

        /// <summary>
        /// Returns the tracked entity whose key equals the model's key, or null when no row has it.
        /// </summary>
        public async Task<T1?> FoundValidation(T2 model)
        {
            var id = GetPKValue(model);
            return await GetById(id);
        }
    }
}
