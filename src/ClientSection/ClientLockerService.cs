/*
 * Returns all of a client's lockers from the relational context as anonymous projections that
 * carry branch and bank names. The constructor only hands its dependencies to the base class.
 */
using AutoMapper;
using MangerModel.ClientSection;
using Microsoft.EntityFrameworkCore;
using Mongo;
using MongoDB.Driver;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MangerService.ClientSection
{
    public class ClientLockerService : BaseBusinessClientService<Model.ClientSection.ClientLocker, ClientLockerViewModel>, IClientLockerService
    {
        public ClientLockerService(Model.SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient)
       : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }
        /// <summary>
        /// Keeps soft-deleted lockers and flags them through IsDeleted and DeletedDate. Branch and
        /// bank are null-checked inside the projection, so a locker with no bank still appears in
        /// the list with an empty ClientBank name instead of null.
        /// </summary>
        public override async Task<object> GetByClientId(int id)
        {
            return await db.ClientLockers.Include(s => s.ClientBranch).Include(s => s.ClientBank).Where(x => x.ClientId == id).Select(s => new
            {
                ClientLockerId = s.ClientLockerId,
                Name = s.Name,
                ClientBranchId = s.ClientBranchId,
                ClientBankId = s.ClientBankId,
                Code = s.Code,
                ClientId = s.ClientId,
                DeletedDate = s.DeletedDate,
                IsDeleted = s.IsDeleted,
                ClientBranch = s.ClientBranch != null ? s.ClientBranch.Name : string.Empty,
                ClientBank = s.ClientBank != null ? s.ClientBank.Name : string.Empty
            }).ToListAsync();
        }
    }
}
