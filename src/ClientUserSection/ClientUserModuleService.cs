/*
 * Lets a manager read and replace which of a client's modules one client user can access, stored
 * as ClientUserClientModule link rows. GetClientUserModule lists every module assigned to the
 * client and flags the ones already linked to the user. Save takes the full wanted set of
 * ClientModule ids and works out the difference against the stored links inside a single database
 * transaction.
 */
using AutoMapper;
using MangerModel.ClientUserSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using Model;
using Model.ClientUserSection;
using Mongo;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace MangerService.ClientUserSection
{
    public class ClientUserModuleService : BaseService, IClientUserModuleService
    {
        public ClientUserModuleService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings
            , IMongoClient mongoClient)
            : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        public async Task<object> GetClientUserModule(int clientId, string clientUserId)
        {
            // Row_selected runs a per-row existence check against the user's link rows, so the
            // user's current choices come back in the same list as the client's modules. Parent is
            // the fixed text "parent" on every row.
            return await db.ClientModules.Where(cm => cm.ClientId == clientId)
                .Select(cm => new
                {
                    cm.ModuleId,
                    cm.Module.NameAr,
                    cm.Module.NameEn,
                    cm.Module.Icon,
                    cm.Module.RouterLink,
                    cm.Module.ParentId,
                    cm.ClientModuleId,
                    Parent = "parent",
                    Row_selected = db.ClientUserClientModules.Any(um => um.ClientModuleId == cm.ClientModuleId && um.ClientUserId == clientUserId),
                }).ToListAsync();
        }

        /// <summary>
        /// Returns the count from SaveChangesAsync on success and -1 after logging and rolling back
        /// on any exception. managerId is used only for the error log.
        /// </summary>
        public async Task<int> Save(ClientUserModuleViewModel model, string managerId)
        {
            var transaction = db.Database.BeginTransaction();

            try
            {
                List<ClientUserClientModule> oldList = await db.ClientUserClientModules.Where(s => s.ClientUserId == model.ClientUserId).ToListAsync();

                foreach (var old in oldList)
                {
                    // For an int list, FirstOrDefault gives 0 when nothing matches, so an old link
                    // is removed when its module id is not in the submitted list.
                    if (model.ClientModules.Where(s => s == old.ClientModuleId).FirstOrDefault() == 0)
                    {
                        db.ClientUserClientModules.Remove(old);
                    }
                }

                // With stored links {1,2} and a submitted list {2,3}, link 1 is removed above and
                // link 3 is added here, so one save writes 2 changes.
                foreach (var item in model.ClientModules)
                {
                    if (oldList.Where(s => s.ClientModuleId == item).FirstOrDefault() == null)
                    {
                        await db.ClientUserClientModules.AddAsync(new ClientUserClientModule
                        {
                            ClientModuleId = item,
                            ClientUserId = model.ClientUserId
                        });
                    }
                }

                int res = await db.SaveChangesAsync();

                await transaction.CommitAsync();

                return res;
            }
            catch (Exception ex)
            {
                await LogError(ex, GetType().Name + "/Save", managerId, model);

                await transaction.RollbackAsync();
                return -1;
            }
            finally
            {
                // Runs on both success and failure, after the commit or the rollback has finished.
                transaction?.Dispose();
            }

        }
    }
}
