/*
 * Exercise the TuningSection lookup services. The areas covered are ordering and audit ids on
 * countries and heard-about-us sources, bulk lists read back by their parent for states, towns and
 * townships, and refusal of module parents that would form a cycle. The last area is replacing the
 * permission set of a part type. Each test builds its own TestEnvironment and checks results
 * either through the service or through a fresh context. The string passed as the last argument to
 * each call is the caller id, and it is stored as CreatedId or ModifiedId.
 */
using Core.Enum.Table;
using MangerModel.TuningSection;
using MangerService.TuningSection;
using Model.TuningSection;

namespace MangerService.Tests
{
    public class TuningTests
    {
        [Fact]
        public async Task J18_CountryServiceStoresAndListsNewestFirst()
        {
            using var env = new TestEnvironment();
            var countries = env.Service<CountryService>();
            var first = await countries.Insert(new CountryViewModel(), "m1");
            var second = await countries.Insert(new CountryViewModel(), "m1");

            // Both rows come from the same empty model, so only the order of the ids shows that
            // GetAll lists the newest row first.
            Assert.Equal(new[] { second!.CountryId, first!.CountryId }, (await countries.GetAll()).Select(c => c.CountryId));
            Assert.Equal(first.CountryId, (await countries.GetById(first.CountryId, "m1"))!.CountryId);
            Assert.NotNull(await countries.Edit(first, "m2"));
            // Edit by "m2" must record "m2" as the modifier of the stored row.
            Assert.Equal("m2", env.NewContext().Countries.Single(c => c.CountryId == first.CountryId).ModifiedId);
            Assert.True(await countries.Delete(first.CountryId, "m1"));
            // A second delete of the same id returns false, and GetById then finds nothing.
            Assert.False(await countries.Delete(first.CountryId, "m1"));
            Assert.Null(await countries.GetById(first.CountryId, "m1"));

            var sources = env.Service<HeardAboutUsService>();
            var older = await sources.Insert(new HeardAboutUsViewModel(), "m1");
            var newer = await sources.Insert(new HeardAboutUsViewModel(), "m1");
            Assert.Equal(new[] { newer!.HeardAboutUsId, older!.HeardAboutUsId }, (await sources.GetAll()).Select(s => s.HeardAboutUsId));
            Assert.True(await sources.Delete(older.HeardAboutUsId, "m1"));
        }

        [Fact]
        public async Task J19_ListsAreStoredAndReadByParent_GetAllRefuses()
        {
            using var env = new TestEnvironment();
            var states = env.Service<StateService>();
            var towns = env.Service<TownService>();
            var townships = env.Service<TownshipService>();

            // Each InsertList call stores every item and returns true; the states go to country 1
            // twice and to country 2 once.
            Assert.True(await states.InsertList([new() { CountryId = 1 }, new() { CountryId = 1 }, new() { CountryId = 2 }], "m"));
            Assert.True(await towns.InsertList([new() { StateId = 1 }, new() { StateId = 2 }], "m"));
            Assert.True(await townships.InsertList([new() { TownId = 3 }, new() { TownId = 3 }, new() { TownId = 4 }], "m"));

            // Reading by parent returns only that parent's children: the two states of country 1
            // and not the one of country 2.
            Assert.Equal(new[] { 1, 1 }, (await states.GetAllByCountryId(1))!.Select(s => s.CountryId));
            Assert.Equal(new[] { 2 }, (await towns.GetAllByStateId(2)).Select(t => t.StateId));
            Assert.Equal(new[] { 3, 3 }, (await townships.GetAllByTownId(3)).Select(t => t.TownId));
            Assert.Equal("m", env.NewContext().Townships.First().CreatedId);
            // xUnit's ThrowsAsync requires the exact type Exception, so these GetAll calls must
            // throw that type itself.
            await Assert.ThrowsAsync<Exception>(() => states.GetAll());
            await Assert.ThrowsAsync<Exception>(() => towns.GetAll());
            await Assert.ThrowsAsync<Exception>(() => townships.GetAll());
        }

        [Fact]
        public async Task J20_EditRefusesAParentUnderTheModule()
        {
            using var env = new TestEnvironment();
            var modules = env.Service<ModuleService>();
            // Builds the chain A, then B under A, then C under B.
            var a = await modules.Insert(new ModuleViewModel { NameEn = "A" }, "m");
            var b = await modules.Insert(new ModuleViewModel { NameEn = "B", ParentId = a!.ModuleId }, "m");
            var c = await modules.Insert(new ModuleViewModel { NameEn = "C", ParentId = b!.ModuleId }, "m");

            // Putting A under C would close the loop A, C, B, A, so Edit returns null and A's
            // stored ParentId stays null.
            a.ParentId = c!.ModuleId;
            Assert.Null(await modules.Edit(a, "m"));
            Assert.Null(env.NewContext().Modules.Single(m => m.ModuleId == a.ModuleId).ParentId);
            // A module cannot be its own parent either.
            a.ParentId = a.ModuleId;
            Assert.Null(await modules.Edit(a, "m"));
            Assert.Null(env.NewContext().Modules.Single(m => m.ModuleId == a.ModuleId).ParentId);

            // Moving C straight under A is allowed because A is not below C, and the name change
            // is saved in the same edit.
            c.ParentId = a.ModuleId;
            c.NameEn = "C2";
            Assert.Equal("C2", (await modules.Edit(c, "m"))!.NameEn);
            Assert.Equal(a.ModuleId, env.NewContext().Modules.Single(m => m.ModuleId == c.ModuleId).ParentId);
        }

        [Fact]
        public async Task J21_OperationMakesOnePartTypesPermissionsEqualTheList()
        {
            using var env = new TestEnvironment();
            var service = env.Service<PartTypePermissionTypeService>();
            // The second call on ClientBank replaces {1, 2} with {2, 3} and does not add to it,
            // while ClientBranch keeps {5}; that gives 3 rows in all.
            Assert.True(await service.Operation(new PartTypePermissionTypePageModel { PartTypeId = PartTypeEnum.ClientBank, PermissionTypeList = { 1, 2 } }, "m"));
            Assert.True(await service.Operation(new PartTypePermissionTypePageModel { PartTypeId = PartTypeEnum.ClientBranch, PermissionTypeList = { 5 } }, "m"));
            Assert.True(await service.Operation(new PartTypePermissionTypePageModel { PartTypeId = PartTypeEnum.ClientBank, PermissionTypeList = { 2, 3 } }, "m"));

            var page = (await service.GetPartTypeWithPermissions("m"))!;
            // The page holds every PartTypeEnum value in enum order, including part types with no
            // rows, such as ClientTable with an empty list.
            Assert.Equal(Enum.GetValues<PartTypeEnum>(), page.Select(p => p.PartTypeId));
            // Order() is used because the stored order of the permission ids is not part of the
            // rule.
            Assert.Equal(new[] { 2, 3 }, page.Single(p => p.PartTypeId == PartTypeEnum.ClientBank).PermissionTypeList.Order());
            Assert.Equal(new[] { 5 }, page.Single(p => p.PartTypeId == PartTypeEnum.ClientBranch).PermissionTypeList);
            Assert.Empty(page.Single(p => p.PartTypeId == PartTypeEnum.ClientTable).PermissionTypeList);
            Assert.Equal(3, (await service.GetAll()).Count);
        }

        [Fact]
        public async Task J22_LookupGetAllGivesEveryRowMapped()
        {
            using var env = new TestEnvironment();
            // Rows are added straight to the database, so the generic lookup service is checked
            // only on reading and mapping them.
            env.Db.PartTypePermissionTypes.AddRange(new PartTypePermissionType { PartTypeId = PartTypeEnum.ClientHall, PermissionTypeId = 4 },
                new PartTypePermissionType { PartTypeId = PartTypeEnum.ClientTable, PermissionTypeId = 6 });
            await env.Db.SaveChangesAsync();

            var all = await env.Service<BaseSystemLookupService<PartTypePermissionType, PartTypePermissionTypeViewModel>>().GetAll();

            // Ordering the (PartTypeId, PermissionTypeId) tuples compares the part type first and
            // then the id, so the check does not depend on the order rows are read.
            Assert.Equal(new[] { (PartTypeEnum.ClientHall, 4), (PartTypeEnum.ClientTable, 6) }, all.Select(p => (p.PartTypeId, p.PermissionTypeId)).Order());
        }
    }
}
