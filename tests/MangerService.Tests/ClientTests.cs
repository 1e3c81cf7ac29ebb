/*
 * Exercises the client-section services end to end. Each test opens its own TestEnvironment,
 * disposed when the test ends, and takes services from it with Service<T>(). Stored rows are read
 * back through a fresh NewContext(), so the checks see what was saved rather than the objects the
 * services returned. The last string argument of each call is the acting user, which J11 shows
 * landing in CreatedId and ModifiedId. Listings are turned into JSON with JArray.FromObject so
 * fields can be compared by name whatever type a service returns.
 */
using MangerModel.ClientSection;
using MangerModel.TuningSection;
using MangerService.ClientSection;
using MangerService.TuningSection;
using Model.ClientSection;
using Newtonsoft.Json.Linq;

namespace MangerService.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// Inserts count modules named module0 up to module(count-1) and returns their ids in
        /// insert order. ClientUserTests relies on index 1 being named "module1".
        /// </summary>
        internal static async Task<List<int>> AddModules(TestEnvironment env, int count)
        {
            var ids = new List<int>();
            for (var i = 0; i < count; i++)
            {
                // Insert returns a nullable view model, hence the null-forgiving operator before
                // reading ModuleId.
                ids.Add((await env.Service<ModuleService>().Insert(new ModuleViewModel { NameEn = "module" + i }, "m"))!.ModuleId);
            }
            return ids;
        }

        [Fact]
        public async Task J7_ClientStartsInactive_EditActivatesOnceBranchLockerStockAndModuleExist()
        {
            using var env = new TestEnvironment();
            var clients = env.Service<ClientService>();
            // IsActive = true is passed on purpose: the next line expects a new client to start
            // inactive whatever the model says.
            var client = await clients.Insert(new ClientViewModel { Name = "Acme", Email = "a@acme.test", IsActive = true }, "m");
            Assert.False(client!.IsActive);
            var id = client.ClientId!.Value;

            // Activation needs a branch, a locker, a stock and a module. The steps below add them
            // one at a time and check that the client stays inactive until the last one exists.
            var branch = await env.Service<ClientBranchService>().Insert(new ClientBranchViewModel { ClientId = id, Name = "B" }, "m");
            await env.Service<ClientLockerService>().Insert(new ClientLockerViewModel { ClientId = id, Name = "L" }, "m");
            // With only a branch and a locker, Edit on the same view model still returns the
            // client as inactive.
            Assert.False((await clients.Edit(client, "m")).IsActive);
            await env.Service<ClientStockService>().Insert(new ClientStockViewModel { ClientId = id, Name = "S" }, "m");
            Assert.False(await clients.CheckIsClientActive(id));
            // Saving one module completes the set, so the following Edit is the first call
            // expected to report the client active.
            await env.Service<ClientModuleService>().Save(new ClientModuleViewModel { ClientId = id, Modules = await AddModules(env, 1) }, "m");
            // Renaming in the same Edit checks that other fields are stored while activity is
            // worked out again.
            client.Name = "Acme Ltd";
            var edited = await clients.Edit(client, "m");
            Assert.True(edited.IsActive);
            Assert.Equal("Acme Ltd", edited.Name);
            Assert.True(await clients.Activation(id));
            // Deactivating the only branch makes the check false again, so deactivated branches
            // don't count toward activation.
            await env.Service<ClientBranchService>().Deactivate(branch!.ClientBranchId, "m");
            Assert.False(await clients.CheckIsClientActive(id));
            // A model without ClientId makes Edit return null instead of throwing.
            Assert.Null(await clients.Edit(new ClientViewModel { Name = "no id" }, "m"));

            Assert.True(await clients.Deactivate(id, "m"));
            Assert.False(await clients.Activation(id));
            Assert.False(await clients.Deactivate(999, "m"));
            // Assert.ThrowsAsync<Exception> passes only for the exact type Exception, not for a
            // subclass, so Delete and GetAll must throw a plain Exception.
            await Assert.ThrowsAsync<Exception>(() => clients.Delete(id, "m"));
            await Assert.ThrowsAsync<Exception>(() => clients.GetAll());
            var simple = JArray.FromObject(await clients.GetAllSimple());
            // The client deactivated above still appears, and the row is expected to carry just
            // ClientId and the edited Name.
            Assert.Equal(new JObject { ["ClientId"] = id, ["Name"] = "Acme Ltd" }, simple.Single());
        }

        [Fact]
        public async Task J8_SearchFiltersByNameEmailActiveAndWholeDayDateBounds()
        {
            using var env = new TestEnvironment();
            var clients = env.Service<ClientService>();
            // The times are chosen so that only whole-day comparison can match. Acme's contract is
            // at 15:00 on 10 March, and Beta's renewal is at 09:00 on 12 March 2027.
            await clients.Insert(new ClientViewModel { Name = "Acme", Email = "a@acme.test", ContractDate = new DateTime(2026, 3, 10, 15, 0, 0), RenewDate = new DateTime(2027, 3, 10) }, "m");
            await clients.Insert(new ClientViewModel { Name = "Beta", Email = "b@beta.test", ContractDate = new DateTime(2026, 3, 12), RenewDate = new DateTime(2027, 3, 12, 9, 0, 0) }, "m");

            // Sets Take to 10 so both clients fit on one page, and returns just the names of the
            // Data list.
            async Task<string[]> Search(ClientSearchModel model)
            {
                model.Take = 10;
                return ((List<ClientViewModel>)(await clients.Search(model)).Data).Select(c => c.Name!).ToArray();
            }
            // "cm" matches Acme by substring; neither "Beta" nor its email contains it.
            Assert.Equal(new[] { "Acme" }, await Search(new ClientSearchModel { Name = "cm" }));
            Assert.Equal(new[] { "Beta" }, await Search(new ClientSearchModel { Email = "beta" }));
            // No client is active, since new clients start inactive as J7 shows.
            Assert.Empty(await Search(new ClientSearchModel { IsActive = true }));
            // A From of 18:00 and a To of midnight, both on 10 March, still find Acme at 15:00 on
            // that day. So the From time is dropped and the To covers the whole day.
            Assert.Equal(new[] { "Acme" }, await Search(new ClientSearchModel { ContractDateFrom = new DateTime(2026, 3, 10, 18, 0, 0), ContractDateTo = new DateTime(2026, 3, 10) }));
            // From 12:00 on 12 March 2027 still matches Beta's 09:00 renewal on that day and
            // excludes Acme's 10 March renewal.
            Assert.Equal(new[] { "Beta" }, await Search(new ClientSearchModel { RenewDateFrom = new DateTime(2027, 3, 12, 12, 0, 0) }));
            // The To of 11 March 2027 keeps Acme, renewed on the 10th, and drops Beta, renewed on
            // the 12th.
            Assert.Equal(new[] { "Acme" }, await Search(new ClientSearchModel { RenewDateTo = new DateTime(2027, 3, 11) }));

            // With Take = 1, Total still counts both inactive clients. The single row returned is
            // Beta, the client inserted later.
            var page = await clients.Search(new ClientSearchModel { IsActive = false, Take = 1 });
            Assert.Equal(2, page.Total);
            Assert.Equal("Beta", Assert.Single((List<ClientViewModel>)page.Data).Name);
        }

        [Fact]
        public async Task J9_SaveMakesClientModulesEqualTheList_ListingMarksThem()
        {
            using var env = new TestEnvironment();
            var service = env.Service<ClientModuleService>();
            var m = await AddModules(env, 3);
            // Client 2 also gets m[0], so every later query on client 1 must filter by client.
            await service.Save(new ClientModuleViewModel { ClientId = 1, Modules = { m[0], m[1] } }, "m");
            await service.Save(new ClientModuleViewModel { ClientId = 2, Modules = { m[0] } }, "m");
            // Keeps the id of client 1's m[1] row to show later that a module kept by a save keeps
            // its row.
            var kept = env.NewContext().ClientModules.Single(c => c.ClientId == 1 && c.ModuleId == m[1]).ClientModuleId;

            // Both the list length and the number of changed rows (m[0] removed, m[2] added) are 2
            // here, so this assertion doesn't tell them apart.
            Assert.Equal(2, await service.Save(new ClientModuleViewModel { ClientId = 1, Modules = { m[1], m[2] } }, "m"));

            var stored = env.NewContext().ClientModules.Where(c => c.ClientId == 1).OrderBy(c => c.ModuleId).ToList();
            Assert.Equal(new[] { m[1], m[2] }, stored.Select(c => c.ModuleId));
            // The m[1] row keeps its id, so the save adds and removes the differences instead of
            // replacing every row.
            Assert.Equal(kept, stored[0].ClientModuleId);
            var listing = JArray.FromObject(await service.GetClientModule(1));
            // The listing has all three modules, and Row_selected marks the client's ones: false
            // for m[0], true for m[1] and m[2].
            Assert.Equal(new[] { false, true, true }, listing.OrderBy(r => (int)r["ModuleId"]!).Select(r => (bool)r["Row_selected"]!));

            // The unknown module 999 makes Save return -1. The next line shows that m[0] wasn't
            // added either, so the whole save is abandoned.
            Assert.Equal(-1, await service.Save(new ClientModuleViewModel { ClientId = 1, Modules = { m[0], 999 } }, "m"));
            Assert.Equal(new[] { m[1], m[2] }, env.NewContext().ClientModules.Where(c => c.ClientId == 1).Select(c => c.ModuleId).Order());
        }

        [Fact]
        public async Task J10_OneBatchAddsUpdatesAndDeletesConfigurations()
        {
            using var env = new TestEnvironment();
            var service = env.Service<ClientConfigurationService>();
            // The first batch inserts two configurations, and the result is ordered by type so
            // first[0] is type 1 and first[1] is type 2.
            var first = (await service.Save(new List<ClientConfigurationViewModel>
            {
                new() { ClientId = 1, ClientConfigurationTypeId = 1, Json = "a" },
                new() { ClientId = 1, ClientConfigurationTypeId = 2, Json = "b" }
            }, 1, "m"))!.OrderBy(c => c.ClientConfigurationTypeId).ToList();

            // The second batch mixes three cases: an entry without an id (type 3) is added, an id
            // with new Json is updated, and an id with empty Json is removed.
            var result = await service.Save(new List<ClientConfigurationViewModel>
            {
                new() { ClientId = 1, ClientConfigurationTypeId = 3, Json = "c" },
                new() { ClientId = 1, ClientConfigurationId = first[0].ClientConfigurationId, ClientConfigurationTypeId = 1, Json = "a2" },
                new() { ClientId = 1, ClientConfigurationId = first[1].ClientConfigurationId, ClientConfigurationTypeId = 2, Json = "" }
            }, 1, "m");

            // Only "a2" and "c" come back, so the empty-Json entry was removed rather than saved
            // blank.
            Assert.Equal(new[] { "a2", "c" }, result!.Select(c => c.Json).Order());
            // The updated row's ModifiedId is the user passed to this Save.
            Assert.Equal("m", env.NewContext().ClientConfigurations.Single(c => c.Json == "a2").ModifiedId);
            Assert.Empty(await service.GetClientConfiguration(2));
        }

        [Fact]
        public async Task J11_RecordIsStampedReadBackAndDeactivatedNotDeleted()
        {
            using var env = new TestEnvironment();
            var banks = env.Service<ClientBankService>();
            // Client 2 reuses code 1, so codes are only expected to be distinct within one client.
            var a = await banks.Insert(new ClientBankViewModel { ClientId = 1, Code = 1, Name = "A" }, "m1");
            var b = await banks.Insert(new ClientBankViewModel { ClientId = 1, Code = 2, Name = "B" }, "m1");
            await banks.Insert(new ClientBankViewModel { ClientId = 2, Code = 1, Name = "C" }, "m1");

            a!.Name = "A2";
            Assert.Equal("A2", (await banks.Edit(a, "m2"))!.Name);
            var row = env.NewContext().ClientBanks.Single(x => x.ClientBankId == a.ClientBankId);
            // Edit by "m2" sets ModifiedId and leaves CreatedId as the inserting user "m1".
            Assert.Equal(("m1", "m2"), (row.CreatedId, row.ModifiedId));
            // CreatedDate is compared with UtcNow less one minute.
            Assert.True(row.CreatedDate > DateTime.UtcNow.AddMinutes(-1));
            Assert.Equal("A2", (await banks.GetById(a.ClientBankId, "m"))!.Name);
            // Editing the unknown id 99 returns null.
            Assert.Null(await banks.Edit(new ClientBankViewModel { ClientBankId = 99, Name = "x" }, "m"));

            Assert.True(await banks.Deactivate(b!.ClientBankId, "m"));
            Assert.False(await banks.Deactivate(99, "m"));
            // Only A2 remains for client 1: B was deactivated, and C belongs to client 2.
            Assert.Equal(new JObject { ["ClientBankId"] = a.ClientBankId, ["Name"] = "A2" }, JArray.FromObject((object)await banks.GetAllSimple(1)).Single());
            await Assert.ThrowsAsync<Exception>(() => banks.Delete(a.ClientBankId, "m"));
        }

        [Fact]
        public async Task J12_ListingsGiveTheClientsRowsWithJoinedNames()
        {
            using var env = new TestEnvironment();
            // Client 1 gets a branch, bank, floor, hall, table, lockers and a stock. Client 2 gets
            // one branch, which none of client 1's listings may show.
            var branch = (await env.Service<ClientBranchService>().Insert(new ClientBranchViewModel { ClientId = 1, Name = "Main" }, "m"))!.ClientBranchId;
            await env.Service<ClientBranchService>().Insert(new ClientBranchViewModel { ClientId = 2, Name = "Other" }, "m");
            var bank = (await env.Service<ClientBankService>().Insert(new ClientBankViewModel { ClientId = 1, Name = "Bank" }, "m"))!.ClientBankId;
            var floors = env.Service<ClientFloorService>();
            var floor = (await floors.Insert(new ClientFloorViewModel { ClientId = 1, Name = "F1", ClientBranchId = branch }, "m"))!.ClientFloorId;
            // F0 is inserted and deactivated at once, and so is H0 below, to check whether
            // listings include deactivated rows.
            await floors.Deactivate((await floors.Insert(new ClientFloorViewModel { ClientId = 1, Name = "F0", ClientBranchId = branch }, "m"))!.ClientFloorId, "m");
            var halls = env.Service<ClientHallService>();
            var hall = (await halls.Insert(new ClientHallViewModel { ClientId = 1, Name = "H1", ClientFloorId = floor, ClientBranchId = branch }, "m"))!.ClientHallId;
            await halls.Deactivate((await halls.Insert(new ClientHallViewModel { ClientId = 1, Name = "H0", ClientFloorId = floor, ClientBranchId = branch }, "m"))!.ClientHallId, "m");
            await env.Service<ClientTableService>().Insert(new ClientTableViewModel { ClientId = 1, Name = "T1", ClientBranchId = branch, ClientFloorId = floor, ClientHallId = hall }, "m");
            await env.Service<ClientLockerService>().Insert(new ClientLockerViewModel { ClientId = 1, Name = "L1", ClientBranchId = branch, ClientBankId = bank }, "m");
            // L2 has no branch or bank, so its joined names are empty in the listing.
            await env.Service<ClientLockerService>().Insert(new ClientLockerViewModel { ClientId = 1, Name = "L2" }, "m");
            await env.Service<ClientStockService>().Insert(new ClientStockViewModel { ClientId = 1, Name = "S1", ClientBranchId = branch }, "m");

            // Serializes the list, orders rows by Name, joins the wanted fields with commas and
            // the rows with "; ". A null field gives an empty string, as in "L2,,".
            static string Rows(object list, params string[] fields) => string.Join("; ", JArray.FromObject(list)
                .OrderBy(r => (string?)r["Name"]).Select(r => string.Join(",", fields.Select(f => (string?)r[f]))));
            Assert.Equal("Main", Rows(await env.Service<ClientBranchService>().GetByClientId(1), "Name"));
            Assert.Equal("Bank", Rows(await env.Service<ClientBankService>().GetByClientId(1), "Name"));
            // GetByClientId includes the deactivated F0 with IsDeleted True. ClientBranch holds
            // the branch name "Main", not its id.
            Assert.Equal("F0,Main,True; F1,Main,False", Rows(await floors.GetByClientId(1), "Name", "ClientBranch", "IsDeleted"));
            // GetByClientBranchId leaves out the deactivated F0, unlike GetByClientId.
            Assert.Equal("F1", Rows(await floors.GetByClientBranchId(branch), "Name"));
            Assert.Equal("H0,F1,Main,True; H1,F1,Main,False", Rows(await halls.GetByClientId(1), "Name", "ClientFloor", "ClientBranch", "IsDeleted"));
            // GetByClientFloorId likewise leaves out the deactivated H0.
            Assert.Equal("H1", Rows(await halls.GetByClientFloorId(floor), "Name"));
            Assert.Equal("T1,H1,F1,Main", Rows(await env.Service<ClientTableService>().GetByClientId(1), "Name", "ClientHall", "ClientFloor", "ClientBranch"));
            // L2's missing branch and bank give two empty fields.
            Assert.Equal("L1,Main,Bank; L2,,", Rows(await env.Service<ClientLockerService>().GetByClientId(1), "Name", "ClientBranch", "ClientBank"));
            Assert.Equal("S1,Main", Rows(await env.Service<ClientStockService>().GetByClientId(1), "Name", "ClientBranch"));
        }

        [Fact]
        public async Task J13_NextCodeIsTheClientsHighestCodePlusOne()
        {
            using var env = new TestEnvironment();
            var banks = env.Service<ClientBankService>();
            // A client with no banks starts at code 1.
            Assert.Equal(1, banks.NextCode<ClientBank>(1));
            // Client 1 gets codes 3 and 7, and client 2 gets code 20.
            foreach (var (client, code) in new[] { (1, 3), (1, 7), (2, 20) })
            {
                await banks.Insert(new ClientBankViewModel { ClientId = client, Code = code, Name = "b" }, "m");
            }
            // 7 + 1 = 8: only client 1's highest code counts. Client 2's 20 and the unused codes 4
            // to 6 don't matter.
            Assert.Equal(8, banks.NextCode<ClientBank>(1));
            // The type argument picks the table, so the bank service still answers 1 for stocks,
            // which have no rows.
            Assert.Equal(1, banks.NextCode<ClientStock>(1));
        }
    }
}
