/*
 * Reads hall records from the relational context and returns them as anonymous projections rather
 * than view models. There are two lookups: the halls still active on one floor, or all of a
 * client's halls with their branch and floor names. The constructor only passes its dependencies
 * to the base class.
 */
using MangerModel;
using MangerModel.ClientSection;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MangerService.ClientSection
{
	public class ClientHallService : BaseBusinessClientService<Model.ClientSection.ClientHall, ClientHallViewModel>, IClientHallService
	{
		public ClientHallService(Model.SqlContext db, AutoMapper.IMapper mapper, Mongo.IMongoDatabaseSettings mongoDBSettings, MongoDB.Driver.IMongoClient mongoClient)
		   : base(db, mapper, mongoDBSettings, mongoClient)
		{
		}

		/// <summary>
		/// Filters on the floor and on IsDeleted, so soft-deleted halls are left out. A floor with
		/// no matching halls yields an empty list.
		/// </summary>
		public async Task<object> GetByClientFloorId(int floorId)
		{
			return await db.ClientHalls.Where(s => s.ClientFloorId == floorId && !s.IsDeleted).Select(s => new
			{
				ClientHallId = s.ClientHallId,
				ClientFloorId = s.ClientFloorId,
				ClientBranchId = s.ClientBranchId,
				Name = s.Name,
				Code = s.Code,
			}).ToListAsync();
		}

        /// <summary>
        /// Unlike the floor lookup, this keeps soft-deleted halls and exposes IsDeleted and
        /// DeletedDate so callers can tell them apart. Branch and floor names come through
        /// navigation properties inside the projection, which EF Core translates into joins.
        /// </summary>
        public override async Task<object> GetByClientId(int id)
        {
            return await db.ClientHalls.Include(s=>s.ClientFloor).Include(s=>s.ClientBranch).Where(x=>x.ClientId==id).Select(s => new
            {
                ClientHallId = s.ClientHallId,
                Name = s.Name,
                ClientBranchId = s.ClientBranchId,
                ClientBranch = s.ClientBranch.Name,
                ClientFloor = s.ClientFloor.Name,
                Order = s.Order,
                Code = s.Code,
				ClientId=s.ClientId,
                DeletedDate = s.DeletedDate,
                IsDeleted = s.IsDeleted,
            }).ToListAsync();
        }
    }
}
