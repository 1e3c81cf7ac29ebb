/*
 * Returns a client's stock locations as flat rows, with the branch reduced to its name; the other
 * operations come from the shared client-service base, which receives the constructor's SQL
 * context, mapper and Mongo settings unchanged.
 */
using AutoMapper;
using MangerModel;
using MangerModel.ClientSection;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.ClientSection;
using MongoDB.Driver;
using Mongo;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MangerService.ClientSection
{
    public class ClientStockService : BaseBusinessClientService<ClientStock,ClientStockViewModel>, IClientStockService
    {
        public ClientStockService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) :
         base(db,  mapper, mongoDBSettings, mongoClient)
        {


        }
        public async override Task<object> GetByClientId(int id)
        {
            // Filters on ClientId and projects before ToListAsync, so only the listed columns are
            // fetched; a stock with no branch gets an empty string instead of null.
            return await db.ClientStocks.Include(s => s.ClientBranch).
                Where(x => x.ClientId == id).Select(s => new { s.ClientStockId, s.Name, s.ClientBranchId, s.CountryId, s.StateId, s.TownId, s.TownshipId, s.Address, s.Code, s.ClientId, s.DeletedDate, s.IsDeleted,
                    ClientBranch = s.ClientBranch == null ? string.Empty : s.ClientBranch.Name }).ToListAsync();
        }
    }
}
