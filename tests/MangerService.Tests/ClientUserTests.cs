/*
 * Exercises the client-user services: user insert and edit with branch, stock and locker links,
 * password changes, error logging, and module and permission saves. Each test uses its own
 * TestEnvironment and reads stored rows back through NewContext(). Error logs are read as BSON
 * documents through env.ErrorLog(). J16 builds its modules with ClientTests.AddModules.
 */
using Core.Helper;
using MangerModel.ClientSection;
using MangerModel.ClientUserSection;
using MangerService.ClientSection;
using MangerService.ClientUserSection;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;

namespace MangerService.Tests
{
    public class ClientUserTests
    {
        [Fact]
        public async Task J14_LinksAreStoredCheckedSoftRemovedAndRevived()
        {
            using var env = new TestEnvironment();
            var branches = env.Service<ClientBranchService>();
            var stocks = env.Service<ClientStockService>();
            var lockers = env.Service<ClientLockerService>();
            // Client 1 gets two of each link target. foreign is a branch of client 2, used to make
            // inserts and edits fail.
            int b1 = (await branches.Insert(new ClientBranchViewModel { ClientId = 1, Name = "b1" }, "m"))!.ClientBranchId;
            int b2 = (await branches.Insert(new ClientBranchViewModel { ClientId = 1, Name = "b2" }, "m"))!.ClientBranchId;
            int foreign = (await branches.Insert(new ClientBranchViewModel { ClientId = 2, Name = "x" }, "m"))!.ClientBranchId;
            int s1 = (await stocks.Insert(new ClientStockViewModel { ClientId = 1, Name = "s1" }, "m"))!.ClientStockId;
            int s2 = (await stocks.Insert(new ClientStockViewModel { ClientId = 1, Name = "s2" }, "m"))!.ClientStockId;
            int l1 = (await lockers.Insert(new ClientLockerViewModel { ClientId = 1, Name = "l1" }, "m"))!.ClientLockerId;
            int l2 = (await lockers.Insert(new ClientLockerViewModel { ClientId = 1, Name = "l2" }, "m"))!.ClientLockerId;
            var users = env.Service<ClientUserService>();
            var model = new ClientUserViewModel
            {
                ClientId = 1, Name = "Uma", UserName = "Uma", Email = "Uma@c.test", Password = "pw",
                ClientUserBranchesList = [b1, b2], ClientUserStocksList = [s1, s2], ClientUserLockersList = [l1, l2]
            };
            Assert.NotNull(await users.Insert(model, "m"));
            // A branch of another client makes Insert return null. The user count below shows
            // nothing was stored.
            Assert.Null(await users.Insert(new ClientUserViewModel { ClientId = 1, UserName = "v", Email = "v@c.test", ClientUserBranchesList = [foreign] }, "m"));
            // A second user whose name also starts with "Um" gives the search below two matches.
            await users.Insert(new ClientUserViewModel { ClientId = 1, Name = "Umar", UserName = "umar", Email = "umar@c.test" }, "m");
            // The user inserted as "Uma" is found as "uma", so this relies on either the stored
            // name or the database comparison ignoring case.
            model.Id = env.NewContext().ClientUsers.Single(u => u.UserName == "uma").Id;
            Assert.Equal(2, env.NewContext().ClientUsers.Count());

            // Formats the six lists in a fixed order: kept and removed branches, kept and removed
            // stocks, kept and removed lockers. Each list is sorted and comma-joined, and an empty
            // one gives an empty string between the " | " separators.
            string Links(ClientUserViewModel u) => string.Join(" | ", new[] { u.ClientUserBranchesList, u.ClientUserBranches_Delete, u.ClientUserStocksList,
                u.ClientUserStocks_Delete, u.ClientUserLockersList, u.ClientUserLockers_Delete }.Select(l => string.Join(",", l!.Order())));
            // A fresh user has every link and nothing in the _Delete lists.
            Assert.Equal($"{b1},{b2} |  | {s1},{s2} |  | {l1},{l2} | ", Links(await users.GetById(model.Id, "m")));

            (model.ClientUserBranchesList, model.ClientUserStocksList, model.ClientUserLockersList) = ([b2], [s2], [l2]);
            Assert.NotNull(await users.Edit(model, "m"));
            // Edit keeps b2, s2 and l2 and reports b1, s1 and l1 in the _Delete lists, so removed
            // links stay stored and are marked.
            Assert.Equal($"{b2} | {b1} | {s2} | {s1} | {l2} | {l1}", Links(await users.GetById(model.Id, "m")));
            var edited = env.NewContext().ClientUsers.Single(u => u.Id == model.Id);
            // Both normalized fields equal the upper-cased email, so NormalizedUserName comes from
            // the email, not from UserName "Uma".
            Assert.Equal(("UMA@C.TEST", "UMA@C.TEST"), (edited.NormalizedEmail, edited.NormalizedUserName));

            (model.ClientUserBranchesList, model.ClientUserStocksList, model.ClientUserLockersList) = ([b1, b2], [s1, s2], [l1, l2]);
            Assert.NotNull(await users.Edit(model, "m"));
            // Listing b1, s1 and l1 again restores them as kept links.
            Assert.Equal($"{b1},{b2} |  | {s1},{s2} |  | {l1},{l2} | ", Links(await users.GetById(model.Id, "m")));
            // Still two stock links, so the revived links reuse their rows instead of adding new
            // ones.
            Assert.Equal(2, env.NewContext().ClientUserClientStocks.Count());

            model.ClientUserBranchesList = [foreign];
            // A foreign branch makes Edit return null, as it did for Insert.
            Assert.Null(await users.Edit(model, "m"));

            // Both users match "Um" for client 1. Total counts both while Take = 1 returns one
            // row.
            var page = await users.Search(new ClientUserSearchModel { ClientId = 1, Name = "Um", Take = 1 });
            Assert.Equal(2, page.Total);
            Assert.Single((List<ClientUserViewModel>)page.Data);
            Assert.Equal(0, (await users.Search(new ClientUserSearchModel { ClientId = 2, Take = 1 })).Total);

            // DeactiveClientUser marks the user deleted, so an IsDeleted search finds exactly that
            // user.
            Assert.True(await users.DeactiveClientUser(model.Id, "m"));
            Assert.Equal(1, (await users.Search(new ClientUserSearchModel { IsDeleted = true, Take = 5 })).Total);
            model.ClientUserBranchesList = [b1];
            // Editing a deactivated user clears its IsDeleted flag, as the next line checks.
            await users.Edit(model, "m");
            Assert.False(env.NewContext().ClientUsers.Single(u => u.Id == model.Id).IsDeleted);
            // An unknown user id gives false.
            Assert.False(await users.DeactiveClientUser("nobody", "m"));
        }

        [Fact]
        public async Task J15_UpdatePasswordAndChangePasswordStoreAHashOfTheNewPassword()
        {
            using var env = new TestEnvironment();
            var users = env.Service<ClientUserService>();
            await users.Insert(new ClientUserViewModel { ClientId = 1, UserName = "pat", Email = "pat@c.test", Password = "old" }, "m");
            var id = env.NewContext().ClientUsers.Single().Id;
            // Reads the stored hash through a fresh context on every call, so each check sees the
            // latest saved password.
            bool Verifies(string password) => IdentityHelper.VerifyHashedPassword(env.NewContext().ClientUsers.Single().PasswordHash!, password);

            // UpdatePassword and ChangePassword both replace the hash, and the old password stops
            // verifying.
            Assert.True(await users.UpdatePassword(new UpdatePasswordViewModel { UserId = id, Password = "new1" }, "m"));
            Assert.True(Verifies("new1"));
            Assert.False(Verifies("old"));
            Assert.True(await users.ChangePassword(new ChangeClientUserLoginCreditional { ClientUserId = id, NewPassword = "new2" }, "m"));
            Assert.True(Verifies("new2"));

            // An empty password is refused, and unknown users give false. The hash stays the one
            // set by ChangePassword.
            Assert.False(await users.UpdatePassword(new UpdatePasswordViewModel { UserId = id, Password = "" }, "m"));
            Assert.False(await users.UpdatePassword(new UpdatePasswordViewModel { UserId = "nobody", Password = "x" }, "m"));
            Assert.False(await users.ChangePassword(new ChangeClientUserLoginCreditional { ClientUserId = "nobody", NewPassword = "x" }, "m"));
            Assert.True(Verifies("new2"));

            // A failing insert, edit or password update logs the model without its password.
            Assert.Null(await users.Insert(new ClientUserViewModel { ClientId = 1, UserName = "kim", Password = "secret1" }, "m"));
            // This model makes Edit return null for the existing user.
            Assert.Null(await users.Edit(new ClientUserViewModel { Id = id, ClientId = 1, UserName = "pat", Password = "secret2" }, "m"));
            // Dropping the refresh-token table makes the next UpdatePassword fail. It comes after
            // the failing Edit, so that call can't be affected by it.
            env.Db.Database.ExecuteSqlRaw("DROP TABLE ClientUserRefreshTokens");
            Assert.False(await users.UpdatePassword(new UpdatePasswordViewModel { UserId = id, Password = "secret3" }, "m"));
            var logs = env.ErrorLog();
            // Three entries, one per failure from the three calls above. So the false results from
            // the earlier calls in this test wrote no log.
            Assert.Equal(3, logs.Count);
            Assert.All(logs, log => Assert.DoesNotContain("secret", log["Model"].AsString));
            // Entries come back in call order, the first being the failed Insert for "kim".
            Assert.Contains("kim", logs[0]["Model"].AsString);
        }

        [Fact]
        public async Task J16_SaveMakesUserModulesEqualTheList_ListingMarksThem()
        {
            using var env = new TestEnvironment();
            // Client 1 gets three modules, and the next line lists their client-module ids ordered
            // by module id.
            await env.Service<ClientModuleService>().Save(new ClientModuleViewModel { ClientId = 1, Modules = await ClientTests.AddModules(env, 3) }, "m");
            var clientModules = env.NewContext().ClientModules.OrderBy(c => c.ModuleId).Select(c => c.ClientModuleId).ToList();
            var service = env.Service<ClientUserModuleService>();

            await service.Save(new ClientUserModuleViewModel { ClientUserId = "u1", ClientModules = { clientModules[0], clientModules[1] } }, "m");
            // Both the list length and the number of changes (first removed, third added) are 2,
            // so this assertion doesn't tell them apart.
            Assert.Equal(2, await service.Save(new ClientUserModuleViewModel { ClientUserId = "u1", ClientModules = { clientModules[1], clientModules[2] } }, "m"));

            // Only u1 has rows in this test, so the table holds exactly the second and third
            // client modules.
            Assert.Equal(clientModules.Skip(1), env.NewContext().ClientUserClientModules.Select(c => c.ClientModuleId).Order());
            // GetClientUserModule(1, "u1") lists all of client 1's modules, with Row_selected
            // marking u1's. NameEn comes from the joined module, "module1" for AddModules index 1.
            var listing = JArray.FromObject(await service.GetClientUserModule(1, "u1")).OrderBy(r => (int)r["ClientModuleId"]!).ToList();
            Assert.Equal(new[] { false, true, true }, listing.Select(r => (bool)r["Row_selected"]!));
            Assert.Equal("module1", (string?)listing[1]["NameEn"]);
            // A user with no saved modules still gets the full list, with nothing selected.
            Assert.All(JArray.FromObject(await service.GetClientUserModule(1, "u2")), r => Assert.False((bool)r["Row_selected"]!));
        }

        [Fact]
        public async Task J17_SaveAddsNewPermissionsSkipsStoredAndRemovesListedDeleted()
        {
            using var env = new TestEnvironment();
            var service = env.Service<ClientUserPermissionService>();
            // Two permissions without ids are both inserted for u1.
            await service.Save(new ClientUserPermissionSaveViewModel { ClientUserPermissions = [new() { ClientUserId = "u1" }, new() { ClientUserId = "u1" }] }, "m");
            var ids = (await service.GetClientUserPermission("u1", "m")).Select(p => p.ClientUserPermissionId).Order().ToList();

            // ids[0] is sent again and skipped, a new entry is added, ids[1] is removed, and the
            // unknown 999 in the deleted list is ignored. The save returns 1.
            Assert.Equal(1, await service.Save(new ClientUserPermissionSaveViewModel
            {
                ClientUserPermissions = [new() { ClientUserPermissionId = ids[0], ClientUserId = "u1" }, new() { ClientUserId = "u1" }],
                ClientUserPermissions_Deleted = [ids[1], 999]
            }, "m"));

            var now = (await service.GetClientUserPermission("u1", "m")).Select(p => p.ClientUserPermissionId).Order().ToList();
            // Two permissions remain: ids[0] with its id kept, and the newly added one.
            Assert.Equal(2, now.Count);
            Assert.Equal(ids[0], now[0]);
            Assert.DoesNotContain(ids[1], now);
            // Permissions are per user, so u2 has none.
            Assert.Empty(await service.GetClientUserPermission("u2", "m"));
        }
    }
}
