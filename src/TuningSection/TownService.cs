/*
 * Reads and bulk-inserts towns on top of the generic business service. Towns are listed only per
 * state, because the inherited unfiltered GetAll is overridden to throw. InsertList stamps each
 * mapped town with the creation time and the creating manager. It then saves the whole batch in
 * one call and reports failure as false after logging.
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
    public class TownService : BaseBusinessService<Town, TownViewModel>, ITownService
    {
        public TownService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        public async Task<List<TownViewModel>> GetAllByStateId(int stateId)
        {
            var towns = await db.Towns.Where(s => s.StateId == stateId).ToListAsync();
            return Mapper.Map<List<TownViewModel>>(towns);
        }

        /// <summary>
        /// Always throws, so callers must use GetAllByStateId.
        /// </summary>
        public override Task<List<TownViewModel>> GetAll()
        {
            throw new Exception("you're not allowed to call this function");
        }

        public async Task<bool> InsertList(List<TownViewModel> list, string mangerId)
        {
            try
            {
                var items = new List<Town>();
                // Mapping happens before any write, so a mapping failure on any item saves
                // nothing. An empty list saves nothing and still returns true.
                foreach (var item in list)
                {
                    var town = Mapper.Map<Town>(item);
                    town.CreatedDate = DateTime.UtcNow;
                    town.CreatedId = mangerId;
                    items.Add(town);
                }

                await db.Towns.AddRangeAsync(items);
                // A single SaveChangesAsync writes every collected town at once.
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, "Town/InsertList", mangerId, list);
                return false;
            }
        }
    }
}
