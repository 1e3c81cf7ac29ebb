/*
 * Keeps the link table between part types and permission types. GetPartTypeWithPermissions groups
 * the links per PartTypeEnum value. Operation replaces the permission set of one part type with a
 * given list inside a transaction, deleting links no longer listed and adding missing ones.
 */
using AutoMapper;
using Core.Enum.Table;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.TuningSection;
using Mongo;
using MongoDB.Driver;

namespace MangerService.TuningSection
{
    public class PartTypePermissionTypeService : BaseService, IPartTypePermissionTypeService
    {
        public PartTypePermissionTypeService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }
        public async Task<List<MangerModel.TuningSection.PartTypePermissionTypePageModel>?> GetPartTypeWithPermissions(string mangerId)
        {
            try
            {
                var data = new List<MangerModel.TuningSection.PartTypePermissionTypePageModel>();
                // One query runs per enum value, so the round trips grow with the enum size.
                var partTypes = Enum.GetValues<PartTypeEnum>();
                foreach (var item in partTypes)
                {
                    // Every enum value gets an entry, so a part type with no links appears with an
                    // empty list.
                    data.Add(new()
                    {
                        PartTypeId = item,
                        PermissionTypeList =await db.PartTypePermissionTypes.AsNoTracking().Where(x => x.PartTypeId == item).Select(x => x.PermissionTypeId).ToListAsync()
                    });
                }
                return data;
            }
            catch (Exception ex)
            {
                await LogError(ex, this.GetType().Name + "/GetPartTypeWithPermissions", mangerId);
                return null;
            }
        }

        public async Task<List<MangerModel.TuningSection.PartTypePermissionTypeViewModel>> GetAll()
        {
            // Every link row, read without change tracking.
            var myData = await db.PartTypePermissionTypes.AsNoTracking().ToListAsync();
            return Mapper.Map<List<MangerModel.TuningSection.PartTypePermissionTypeViewModel>>(myData);
        }

        public async Task<bool> Operation(MangerModel.TuningSection.PartTypePermissionTypePageModel model, string mangerId)
        {
            // The transaction spans the delete and the adds, so a failure partway leaves the
            // stored links as they were.
            var transaction = db.Database.BeginTransaction();
            try
            {
                // Links of this part type whose permission is not listed; an empty list selects
                // all of them, clearing the part type.
                var alldataForDelete = await db.PartTypePermissionTypes.Where(s => s.PartTypeId == model.PartTypeId && !model.PermissionTypeList.Contains(s.PermissionTypeId)).ToListAsync();
                db.PartTypePermissionTypes.RemoveRange(alldataForDelete);
                // Distinct, because the lookup below sees only the database, not pending additions.
                foreach (var item in model.PermissionTypeList.Distinct())
                {
                    // Only listed permissions not already stored are added; with stored {1, 2} and
                    // a list of [2, 3, 3], 1 is removed and a single 3 is added.
                    if (await db.PartTypePermissionTypes.FirstOrDefaultAsync(s => s.PartTypeId == model.PartTypeId && s.PermissionTypeId == item) == null)
                    {
                        db.PartTypePermissionTypes.Add(new PartTypePermissionType
                        {
                            PartTypeId = model.PartTypeId,
                            PermissionTypeId = item
                        });
                    }
                }
                await db.SaveChangesAsync();
                await transaction.CommitAsync();
                return true;
            }
            catch (Exception ex)
            {
                // Rolls back, logs with the model and reports false instead of throwing.
                await transaction.RollbackAsync();
                await LogError(ex, GetType().Name + "/Operation", mangerId, model);
                return false;
            }
            finally
            {
                transaction?.Dispose();
            }
        }
    }
}
