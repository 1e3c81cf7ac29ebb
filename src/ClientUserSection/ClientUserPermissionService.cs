/*
 * Reads and changes the permission rows of one client user through a database transaction.
 * GetClientUserPermission maps the stored ClientUserPermission rows for a user to view models.
 * Save first inserts submitted permissions whose id is not yet stored, then deletes the rows
 * listed by id. It returns a row count, or -1 after logging and rolling back.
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
    public class ClientUserPermissionService : BaseService, IClientUserPermissionService
    {
        public ClientUserPermissionService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        public async Task<List<ClientUserPermissionViewModel>> GetClientUserPermission(string clientUserId, string managerId)
        {
            var list = await db.ClientUserPermissions.Where(s => s.ClientUserId == clientUserId).ToListAsync();

            // The list is mapped in one AutoMapper call; an empty query result gives an empty
            // list.
            return Mapper.Map<List<ClientUserPermissionViewModel>>(list);
        }

        public async Task<int> Save(ClientUserPermissionSaveViewModel model, string managerId)
        {
            var transaction = db.Database.BeginTransaction();

            try
            {
                ClientUserPermission? item;

                // A null or empty list skips the insert phase, so a request can carry only
                // deletions.
                if (model.ClientUserPermissions != null && model.ClientUserPermissions.Count > 0)
                {
                    foreach (var permission in model.ClientUserPermissions)
                    {
                        item = await db.ClientUserPermissions.FirstOrDefaultAsync(s => s.ClientUserPermissionId == permission.ClientUserPermissionId);

                        // A submitted permission whose id already exists is left as it is: this
                        // loop only inserts and never updates fields.
                        if (item == null)
                        {
                            item = Mapper.Map<ClientUserPermission>(permission);

                            db.ClientUserPermissions.Add(item);

                            // Each insert is saved straight away inside the open transaction. For
                            // that reason, the final count at the end holds only the deletions.
                            // For example, two inserts and one delete return 1.
                            await db.SaveChangesAsync();
                        }
                    }
                }

                if (model.ClientUserPermissions_Deleted != null && model.ClientUserPermissions_Deleted.Count > 0)
                {
                    foreach (var id in model.ClientUserPermissions_Deleted)
                    {
                        var record = await db.ClientUserPermissions.FirstOrDefaultAsync(s => s.ClientUserPermissionId == id);

                        // Ids with no matching row are skipped rather than raising an error.
                        if (record != null)
                        {
                            db.ClientUserPermissions.Remove(record);
                        }
                    }
                }

                int res = await db.SaveChangesAsync();

                await transaction.CommitAsync();

                return res;
            }
            catch (Exception ex)
            {
                await LogError(ex, GetType().Name + "/Save", managerId, model);

                // Undoes the inserts already saved in the loop as well as the pending deletions,
                // because every save ran inside this transaction.
                await transaction.RollbackAsync();
                return -1;
            }
            finally
            {
                transaction?.Dispose();
            }

        }

    }
}
