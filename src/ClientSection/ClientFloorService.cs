/*
 * Reads client floor rows from the SQL context and returns them as lists of anonymous objects,
 * picked either by branch or by client. The constructor only passes the SQL context, mapper and
 * Mongo settings and client to the base class.
 */
using AutoMapper;
using MangerModel.ClientSection;
using Microsoft.EntityFrameworkCore;
using MongoDB.Driver;
using Model;
using Model.ClientSection;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MangerService.ClientSection
{
    public class ClientFloorService : BaseBusinessClientService<ClientFloor, ClientFloorViewModel>, IClientFloorService
    {
        public ClientFloorService(SqlContext db, IMapper mapper, Mongo.IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        /// <summary>
        /// Keeps only the given branch's floors whose IsDeleted is false and returns their id,
        /// branch id, name and code; a branch with no such floors gives an empty list.
        /// </summary>
        public async Task<object> GetByClientBranchId(int branchId)
        {
            return await db.ClientFloors.Where(s => s.ClientBranchId == branchId && s.IsDeleted == false).Select(s => new
            {
                s.ClientFloorId,
                s.ClientBranchId,
                s.Name,
                s.Code
            }).ToListAsync();
        }
        
        public override async Task<object> GetByClientId(int id)
        {
            // Unlike the branch lookup, deleted floors are kept here, with IsDeleted and
            // DeletedDate returned so callers can tell them apart; a floor without a branch gets
            // an empty branch name.
            return await db.ClientFloors.Include(s=>s.ClientBranch).Where(x => x.ClientId == id)
                .Select(s => new
                {
                    s.ClientFloorId,
                    s.Name,
                    s.ClientBranchId,
                    s.OrderNo,
                    s.IsOpened,
                    s.Code,
                    s.ClientId,
                    s.DeletedDate,
                    s.IsDeleted,
                    ClientBranch=s.ClientBranch==null?string.Empty:s.ClientBranch.Name,
                }).ToListAsync();
        }
    }
}
