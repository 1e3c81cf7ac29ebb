/*
 * Module records form a tree through ParentId and Children. All the inherited operations apply,
 * and Edit first checks that the new parent would not close a cycle. The check collects every
 * descendant of the edited module, with one query per module visited.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.TuningSection;
using Mongo;
using MongoDB.Driver;

namespace MangerService.TuningSection
{
    public class ModuleService : BaseBusinessService<Module, MangerModel.TuningSection.ModuleViewModel>, IModuleService
    {
        public ModuleService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        /// <summary>
        /// Edits a module but refuses a parent that is the module itself or lies under it, which
        /// would close a cycle in the tree.
        /// </summary>
        public override async Task<MangerModel.TuningSection.ModuleViewModel?> Edit(MangerModel.TuningSection.ModuleViewModel model, string mangerId)
        {
            try
            {
                var DbData = await FoundValidation(model);
                if (DbData == null) return null;

                if (model.ParentId is not null)
                {
                    var allChildren = await GetAllChildren(DbData.ModuleId);
                    if (model.ParentId == DbData.ModuleId || allChildren.Contains(model.ParentId!.Value))
                    {
                        // Thrown inside this try, so the rejection is logged under this class's
                        // Edit and the caller gets null.
                        throw new Exception("A father cannot be one of the children.");
                    }
                }
                return await base.Edit(model, mangerId);
            }
            catch (Exception ex)
            {
                await LogError(ex, this.GetType().Name + "/Edit", mangerId, model);
                return null;

            }
        }
        private async Task<List<int>> GetAllChildren(int id)
        {
            List<int> children = [];
            var find = await db.Modules.Include(s => s.Children).FirstOrDefaultAsync(dc => dc.ModuleId == id) ?? throw new Exception("object not found");
            children.AddRange(find.Children.Select(s => s.ModuleId).ToList());
            // Iterates a copy because the loop appends to children; for module 5 with child 6,
            // whose child is 7, the result is [6, 7], so setting 5's parent to 7 is refused.
            foreach (var item in children.ToList())
            {
                children.AddRange(await GetAllChildren(item));
            }
            return children;
        }
    }
}
