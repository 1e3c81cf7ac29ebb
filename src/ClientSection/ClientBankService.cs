/*
 * Serves a client's bank records, inheriting client-scoped lookup and soft delete from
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
    public class ClientBankService : BaseBusinessClientService<ClientBank, ClientBankViewModel>, IClientBankService
    {
        public ClientBankService(SqlContext db, IMapper mapper,
            IMongoDatabaseSettings mongoDBSettings, IMongoClient
                mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        public async override Task<dynamic> GetByClientId(int id)
        {
            // Matches on client id alone, with no IsDeleted filter, so soft-deleted banks are
            // included; a client with no banks yields an empty mapped list.
            List<ClientBank> query = await db.ClientBanks.Where(x => x.ClientId == id).ToListAsync();
            return Mapper.Map<List<ClientBankViewModel>>(query);
        }
    }
}
