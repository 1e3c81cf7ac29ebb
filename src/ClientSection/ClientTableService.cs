/*
 * Returns a client's tables as flat rows, replacing the linked branch, floor and hall objects with
 * their names; the remaining operations come from the shared client-service base, which is built
 * from the constructor's SQL context, mapper and Mongo settings.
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
    public class ClientTableService : BaseBusinessClientService<ClientTable,ClientTableViewModel>, IClientTableService
    {
        public ClientTableService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) :
         base(db,  mapper, mongoDBSettings, mongoClient)
        {


        }
        public async override Task<object> GetByClientId(int id)
        {
            // The projection runs inside the query before ToListAsync, and the branch, floor and
            // hall names are read without the empty-string fallback that the stock query applies
            // to a missing branch.
            return await db.ClientTables.Include(s => s.ClientFloor).Include(s=>s.ClientBranch).Include(s=>s.ClientHall).
                Where(x => x.ClientId == id).Select(s => new {
                    s.ClientHallId, s.Name, s.ClientBranchId, ClientBranch = s.ClientBranch.Name, ClientFloor = s.ClientFloor.Name,
                    ClientHall = s.ClientHall.Name, s.Order, s.Code, s.ClientId, s.DeletedDate, s.IsDeleted, s.ClientTableId,
                    s.BasicNumberOfChairs, s.Active, s.IsAvailable, s.ClientFloorId
                }).ToListAsync();
        }
    }
}
