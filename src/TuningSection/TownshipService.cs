/*
 * Reads and bulk-inserts townships on top of the generic business service. Townships are listed
 * only per town, because the inherited unfiltered GetAll is overridden to throw. InsertList maps
 * every item and stamps it with the UTC creation time and the creating manager's id. It then saves
 * the whole batch in one call, logging and returning false on failure.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Model;
using Model.TuningSection;
using MongoDB.Driver;
using MangerModel.TuningSection;
using Core.Model;
using Mongo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MangerService.TuningSection
{
    public class TownshipService : BaseBusinessService<Township, TownshipViewModel>, ITownshipService
    {
        public TownshipService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        public async Task<List<TownshipViewModel>> GetAllByTownId(int townId)
        {
            var townships = await db.Townships.Where(s => s.TownId == townId).ToListAsync();
            return Mapper.Map<List<TownshipViewModel>>(townships);
        }

        /// <summary>
        /// Always throws, so callers must use GetAllByTownId to fetch townships.
        /// </summary>
        public override Task<List<TownshipViewModel>> GetAll()
        {
            throw new Exception("you're not allowed to call this function");
        }

        public async Task<bool> InsertList(List<TownshipViewModel> list, string mangerId)
        {
            try
            {
                var items = new List<Township>();
                // Mapping happens before any write, so a mapping failure on any item saves
                // nothing. An empty list saves nothing and still returns true.
                foreach (var item in list)
                {
                    var township = Mapper.Map<Township>(item);
                    township.CreatedDate = DateTime.UtcNow;
                    township.CreatedId = mangerId;
                    items.Add(township);
                }

                await db.Townships.AddRangeAsync(items);
                // A single SaveChangesAsync writes every collected township at once.
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, "TownShip/InsertList", mangerId, list);
                return false;
            }
        }
    }
}
