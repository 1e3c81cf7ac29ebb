/*
 * Creates, edits, soft-deletes, fetches and searches manager records in the SQL context, and maps
 * between the Manger entity and MangerViewModel. Each write method runs inside its own explicit
 * database transaction. On an exception it logs through the base LogError with the acting
 * manager's id, rolls back, and returns null or false instead of throwing. A deleted manager stays
 * in the table with IsDeleted set to true, so lookups and searches can still return it unless a
 * filter excludes it.
 */
using AutoMapper;
using Core.Helper;
using Core.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Model;
using Model.MangerSection;
using MongoDB.Driver;
using MangerModel.MangerSection;
using Mongo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MangerService.MangerSection
{
    public class MangerManagementService : BaseService, IMangerManagementService
    {
        public MangerManagementService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {

        }

        public async Task<MangerViewModel> Insert(MangerViewModel model, string mangerId)
        {
            // Any early return before CommitAsync leaves the transaction uncommitted. Disposing it
            // at the end of the using block discards it.
            using (var transaction = db.Database.BeginTransaction())
            {
                try
                {
                    // One match on either the email or the username blocks the insert. This check
                    // has no IsDeleted filter, so soft-deleted managers still reserve their email
                    // and username.
                    var check = await db.Mangers.FirstOrDefaultAsync(x => x.Email == model.Email || x.UserName == model.UserName);
                    if (check != null || string.IsNullOrEmpty(model.Password))
                    {
                        return null;
                    }

                    var manager = Mapper.Map<Manger>(model);
                    // The Id, deletion flag and security fields are set here after mapping, so
                    // whatever the view model carried for them is overwritten.
                    manager.Id = Guid.NewGuid().ToString();
                    manager.IsDeleted = false;
                    // Only the hash of the password is stored on the entity.
                    manager.PasswordHash = IdentityHelper.HashPassword(model.Password);

                    manager.PhoneNumberConfirmed = false;
                    manager.TwoFactorEnabled = false;
                    manager.LockoutEnabled = false;
                    manager.LockoutEnd = null;
                    manager.AccessFailedCount = 0;

                    await db.Mangers.AddAsync(manager);
                    await db.SaveChangesAsync();
                    // Commit the transaction if no exceptions occur
                    await transaction.CommitAsync();
                    return Mapper.Map<MangerViewModel>(manager);
                }
                catch (Exception ex)
                {
                    // Only identifying fields are logged, so the submitted password does not reach
                    // the error log.
                    await LogError(ex, "InsertManager", mangerId, new { model.Id, model.Name, model.UserName, model.Email });
                    // Rollback the transaction if an exception occurs
                    await transaction.RollbackAsync();
                    return null;
                }
            }
        }

        

        public async Task<MangerViewModel> Edit(MangerViewModel model, string mangerId)
        {
            using (var transaction = db.Database.BeginTransaction())
            {

                try
                {
                    var old = await db.Mangers.FirstOrDefaultAsync(x => x.Id == model.Id);
                    if (old == null)
                    {
                        return null;
                    }
                    // Only these profile fields are copied. The password hash and the lockout and
                    // two-factor fields stay as they were.
                    old.Name = model.Name;
                    old.UserName = model.UserName;
                    old.Email = model.Email;
                    old.BirthDate = model.BirthDate;
                    old.GenderId = model.GenderId;
                    old.Notes = model.Notes;
                    old.Photo = model.Photo;
                    old.PhoneNumber = model.PhoneNumber;
                    // Editing always clears IsDeleted, so saving a soft-deleted manager restores
                    // it.
                    old.IsDeleted = false;

                    await db.SaveChangesAsync();

                    // Commit the transaction if no exceptions occur
                    await transaction.CommitAsync();
                    return Mapper.Map<MangerViewModel>(old);
                }
                catch (Exception ex)
                {
                    await LogError(ex, "EditManager", mangerId, model);
                    // Rollback the transaction if an exception occurs
                    await transaction.RollbackAsync();
                    return null;
                }
            }
        }

        /// <summary>
        /// Soft-deletes by setting IsDeleted. Returns false both when no manager has the id and
        /// when saving fails.
        /// </summary>
        public async Task<bool> Delete(string id, string mangerId)
        {
            using (var transaction = db.Database.BeginTransaction())
            {
                try
                {
                    var model = await db.Mangers.FirstOrDefaultAsync(x => x.Id == id);
                    if (model != null)
                    {
                        model.IsDeleted = true;
                        await db.SaveChangesAsync();

                        // Commit the transaction if no exceptions occur
                        await transaction.CommitAsync();
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    await LogError(ex, "DeleteManager", mangerId, id);
                    // Rollback the transaction if an exception occurs
                    await transaction.RollbackAsync();
                    return false;
                }
            }
        }

        public async Task<MangerViewModel> GetById(string id)
        {
            // There is no IsDeleted filter here, so soft-deleted managers are returned too.
            var manager = await db.Mangers.FirstOrDefaultAsync(x => x.Id == id);
            return Mapper.Map<MangerViewModel>(manager);
        }

        public async Task<SearchResponseViewModel> Search(MangerSearchModel model, string mangerId)
        {
            try
            {
                // Each criterion is skipped when it is empty or null. The Email and PhoneNumber
                // filters also exclude rows where that column is empty. IsDeleted matches exactly
                // when it is given, so leaving it null returns deleted and active managers alike.
                // Results are ordered by phone number, descending.
                var query = db.Mangers.Where(s => (string.IsNullOrEmpty(model.Name) || s.Name.Contains(model.Name)) && (string.IsNullOrEmpty(model.Email) || (!string.IsNullOrEmpty(s.Email) && s.Email.Contains(model.Email))) && (model.IsDeleted == null || s.IsDeleted == Convert.ToBoolean(model.IsDeleted)) && (model.GenderId == null || s.GenderId == model.GenderId) && (string.IsNullOrEmpty(model.PhoneNumber) || (!string.IsNullOrEmpty(s.PhoneNumber) && s.PhoneNumber.Contains(model.PhoneNumber)))).OrderByDescending(s => s.PhoneNumber);

                var search = new SearchResponseViewModel();
                // Total counts every match before paging. With 45 matches, Skip 20 and Take 10,
                // Total is 45 and Data holds the 21st to 30th rows.
                search.Total = await query.CountAsync();
                var managers = await query.Skip(model.Skip).Take(model.Take).ToListAsync();
                search.Data = Mapper.Map<List<MangerViewModel>>(managers);

                return search;
            }
            catch (Exception ex)
            {
                await LogError(ex, GetType().Name + "/Search", mangerId, model);
                // The caller gets null on any failure, not an empty result.
                return null;
            }
        }
    }

}
