/*
 * Serves a client's branch records, inheriting client-scoped lookup and soft delete from
 * BaseBusinessClientService and supplying its own GetByClientId.
 */
using AutoMapper;
using Core.Interface;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.ClientSection;
using Mongo;
using MongoDB.Driver;
using MangerModel.ClientSection;

namespace MangerService.ClientSection
{
    public class ClientBranchService : BaseBusinessClientService<ClientBranch, ClientBranchViewModel>, IClientBranchService
    {
        public ClientBranchService(SqlContext db, IMapper mapper,
            IMongoDatabaseSettings mongoDBSettings, IMongoClient
                mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        public async override Task<dynamic> GetByClientId(int id)
        {
            // Matches on client id alone, with no IsDeleted filter, so soft-deleted branches are
            // included; a client with no branches yields an empty mapped list.
            List<ClientBranch> query = await db.ClientBranches.Where(x => x.ClientId == id).ToListAsync();
            return Mapper.Map<List<ClientBranchViewModel>>(query);
        }
    }
}
