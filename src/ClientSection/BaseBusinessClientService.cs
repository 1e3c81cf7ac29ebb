/*
 * Provides a shared service base for entities that belong to a client and can be soft-deleted.
 * Reads filter by client id and skip flagged rows. Hard deletion is blocked, and Deactivate flags
 * a row instead of removing it. Subclasses override GetByClientId to return their mapped view
 * models.
 */
using AutoMapper;
using Core.Interface;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.ClientSection;
using Mongo;
using MongoDB.Driver;
using System.Linq.Dynamic.Core;

namespace MangerService.ClientSection
{
    public class BaseBusinessClientService<T1, T2> : BaseBusinessService<T1, T2>, IBaseBusinessClientService<T1, T2> where T1 : class, IUserOperationInterface, IClientInterface, IIsDeleteInterface where T2 : class
    {
        public BaseBusinessClientService(SqlContext db, IMapper mapper,
            IMongoDatabaseSettings mongoDBSettings, IMongoClient
                mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        /// <summary>
        /// usefull in select tags
        /// </summary>
        /// <param name="clientId">client id</param>
        public async Task<dynamic> GetAllSimple(int clientId)
        {
            // Dynamic LINQ parses the projection string at run time, so each result holds only the
            // key property named by pk plus Name; a T1 without Name fails when the query executes.
            return await dbSet.Where(s => s.ClientId == clientId && !s.IsDeleted).
                Select($"new({pk}, Name)").
            ToDynamicListAsync();
        }

        public override Task<bool> Delete(int id, string managerId)
        {
            // Always throws, so client records cannot be hard-deleted through this service;
            // Deactivate is the way to remove them.
            throw new Exception("you're not allowed to call this function");
        }

        /// <summary>
        /// when deactivating a clint all associated as a logist or a beneficiaries must be allowed to continue acting
        /// </summary>
        public async Task<bool> Deactivate(int id, string managerId)
        {
            T1? record = await dbSet.FirstOrDefaultAsync(BuildPKCondition(id));
            if (record is null)
            {
                return false;
            }

            // The row stays in the table and is only flagged, which makes GetAllSimple skip it
            // from then on.
            record.IsDeleted = true;
            record.DeletedDate = DateTime.UtcNow;
            try
            {
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception e)
            {
                await LogError(e, GetType().Name + "/Deactivate", managerId, id);
                return false;
            }
        }

        public virtual Task<dynamic> GetByClientId(int id)
        {
            throw new NotImplementedException();
        }
    }
}
