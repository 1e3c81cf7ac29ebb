using AutoMapper;
using Core.Helper;
using Mongo;
using MongoDB.Driver;
using Model;
using MangerModel.ClientUserSection;
using Model.ClientUserSection;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore;
using System.Linq.Dynamic.Core;
using Core.Model;
using Newtonsoft.Json.Linq;

namespace MangerService.ClientUserSection
{
    /// <summary>
    /// کلاس سرویس مدیریت کاربران مشتری
    /// این کلاس تمام عملیات CRUD کاربران مشتری را مدیریت می‌کند
    /// شامل: ایجاد، ویرایش، حذف، جستجو و مدیریت رمز عبور
    /// </summary>
    public class ClientUserService : BaseService, IClientUserService
    {
        /// <summary>
        /// سازنده کلاس ClientUserService
        /// </summary>
        /// <param name="db">کانتکست پایگاه داده SQL</param>
        /// <param name="mapper">مپر برای تبدیل اشیاء</param>
        /// <param name="mongoDBSettings">تنظیمات MongoDB</param>
        /// <param name="mongoClient">کلاینت MongoDB</param>
        public ClientUserService(SqlContext db, IMapper mapper,
            IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient)
            : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        /// <summary>
        /// درج کاربر جدید برای مشتری
        /// این متد کاربر جدیدی را ایجاد می‌کند و تمام ارتباطات آن را مدیریت می‌کند
        /// </summary>
        /// <param name="model">مدل کاربر مشتری</param>
        /// <param name="managerId">شناسه مدیر سیستم</param>
        /// <returns>مدل کاربر ایجاد شده یا null در صورت خطا</returns>
        public async Task<ClientUserViewModel> Insert(ClientUserViewModel model, string managerId)
        {
            // Every return before the commit leaves the transaction uncommitted, and disposing it
            // at the end of this block rolls it back. A rejected branch, stock or locker therefore
            // never leaves a partial user behind.
            using (IDbContextTransaction transaction = db.Database.BeginTransaction())
            {
                try
                {
                    // تبدیل مدل ViewModel به مدل Entity و تنظیم مقادیر اولیه
                    ClientUser clientUser = Mapper.Map<ClientUser>(model);
                    // The Id is generated here before any link row is built, because each link
                    // copies clientUser.Id as its ClientUserId.
                    clientUser.Id = Guid.NewGuid().ToString();
                    clientUser.RegisterDate = DateTime.UtcNow;
                    clientUser.IsDeleted = false;
                    // UserName and Email are dereferenced without a null check, so a model missing
                    // either one throws and reaches the catch, which returns null.
                    clientUser.UserName = model.UserName.ToLower(); // نام کاربری به حروف کوچک
                    // The normalized forms are upper-cased, unlike the stored lower-case values,
                    // so a lookup on the normalized columns has to compare upper-case text.
                    clientUser.NormalizedUserName = model.UserName.ToUpper(); // نام کاربری نرمال شده
                    clientUser.Email = model.Email.ToLower(); // ایمیل به حروف کوچک
                    clientUser.NormalizedEmail = model.Email.ToUpper(); // ایمیل نرمال شده

                    // تنظیم رمز عبور در صورت وجود
                    if (!string.IsNullOrEmpty(model.Password))
                    {
                        // The password is optional. When it is null or empty, no hash is set here.
                        clientUser.PasswordHash = IdentityHelper.HashPassword(model.Password);
                    }

                    // درج شعب مشتری برای کاربر
                    if (model.ClientUserBranchesList != null && model.ClientUserBranchesList.Count > 0)
                    {
                        // Each id is checked against model.ClientId, so a branch that belongs to
                        // another client rejects the whole insert. Duplicate ids are not removed,
                        // and each one adds its own link row.
                        foreach (var item in model.ClientUserBranchesList)
                        {
                            // بررسی وجود شعبه برای این مشتری
                            if (await db.ClientBranches.FirstOrDefaultAsync
                                (s => s.ClientBranchId == item && s.ClientId == model.ClientId) == null)
                            {
                                // This returns before any LogError call, so a rejected id produces
                                // no log entry. The caller only sees null, the same result as an
                                // exception.
                                return null; // شعبه یافت نشد - عدم مجوز
                            }

                            // ایجاد ارتباط کاربر با شعبه
                            ClientUserClientBranch clientUserClientBranch = new ClientUserClientBranch()
                            {
                                ClientUserId = clientUser.Id,
                                ClientBranchId = item
                            };
                            clientUser.ClientUserClientBranch.Add(clientUserClientBranch);
                        }
                    }

                    // درج Stock های کاربر
                    if (model.ClientUserStocksList != null && model.ClientUserStocksList.Count > 0)
                    {
                        // Same rule as the branches: every stock id must belong to model.ClientId,
                        // or the insert is abandoned.
                        foreach (var item in model.ClientUserStocksList)
                        {
                            // بررسی وجود Stock برای این مشتری
                            if (await db.ClientStocks.FirstOrDefaultAsync
                                (s => s.ClientStockId == item && s.ClientId == model.ClientId) == null)
                            {
                                return null; // Stock یافت نشد - عدم مجوز
                            }

                            // ایجاد ارتباط کاربر با Stock
                            ClientUserClientStock clientUserClientStock = new ClientUserClientStock()
                            {
                                ClientUserId = clientUser.Id,
                                ClientStockId = item
                            };
                            clientUser.ClientUserClientStock.Add(clientUserClientStock);
                        }
                    }

                    // درج Locker های کاربر
                    if (model.ClientUserLockersList != null && model.ClientUserLockersList.Count > 0)
                    {
                        // Same rule for lockers: every id must belong to model.ClientId.
                        foreach (var item in model.ClientUserLockersList)
                        {
                            // بررسی وجود Locker برای این مشتری
                            if (await db.ClientLockers.FirstOrDefaultAsync
                                (s => s.ClientLockerId == item && s.ClientId == model.ClientId) == null)
                            {
                                return null; // Locker یافت نشد - عدم مجوز
                            }

                            // ایجاد ارتباط کاربر با Locker
                            ClientUserClientLocker clientUserClientLocker = new ClientUserClientLocker()
                            {
                                ClientUserId = clientUser.Id,
                                ClientLockerId = item
                            };
                            clientUser.ClientUserClientLocker.Add(clientUserClientLocker);
                        }
                    }

                    // ذخیره کاربر در پایگاه داده
                    await db.ClientUsers.AddAsync(clientUser);
                    // One SaveChanges writes the user and every link row added to its collections,
                    // so they succeed or fail together.
                    await db.SaveChangesAsync();
                    // Commit only after SaveChanges succeeds. If either one throws, the catch
                    // below rolls back.
                    await transaction.CommitAsync();
                    // The input model is returned, not the saved entity, so the generated Id and
                    // RegisterDate are not reflected in the result.
                    return model;
                }
                catch (Exception ex)
                {
                    // در صورت خطا، تراکنش را rollback می‌کنیم و خطا را ثبت می‌کنیم
                    await transaction.RollbackAsync();
                    // The log key is the class name plus the method name, for example
                    // "ClientUserService/Insert", so entries can be traced to the operation.
                    await LogError(ex, GetType().Name + "/Insert", managerId, WithoutPassword(model));
                    return null;
                }
            }
        }

        /// <summary>
        /// ویرایش کاربر مشتری
        /// این متد اطلاعات کاربر و ارتباطات آن را به‌روزرسانی می‌کند
        /// </summary>
        /// <param name="model">مدل کاربر مشتری</param>
        /// <param name="managerId">شناسه مدیر سیستم</param>
        /// <returns>مدل کاربر ویرایش شده یا null در صورت خطا</returns>
        public async Task<ClientUserViewModel> Edit(ClientUserViewModel model, string managerId)
        {
            // As in Insert, an early return of null skips the commit, so nothing changed in this
            // block is persisted.
            using (IDbContextTransaction transaction = db.Database.BeginTransaction())
            {
                try
                {
                    // بازیابی کاربر از پایگاه داده
                    ClientUser? clientUser = await db.ClientUsers.FirstOrDefaultAsync
                        (s => s.Id == model.Id && s.ClientId == model.ClientId);

                    // The user is matched on both Id and ClientId, so an id belonging to another
                    // client is treated as not found.
                    if (clientUser == null)
                    {
                        return null; // کاربر یافت نشد
                    }

                    // بررسی وجود شعب برای این مشتری
                    if (model.ClientUserBranchesList != null)
                    {
                        // Every requested id is validated before any field is changed. A single
                        // foreign id returns null with the entity still unchanged.
                        foreach (var item in model.ClientUserBranchesList)
                        {
                            if (await db.ClientBranches.FirstOrDefaultAsync
                                (s => s.ClientBranchId == item && s.ClientId == model.ClientId) == null)
                            {
                                return null; // شعبه یافت نشد - عدم مجوز
                            }
                        }
                    }

                    // بررسی وجود Stock ها برای این مشتری
                    if (model.ClientUserStocksList != null)
                    {
                        foreach (var item in model.ClientUserStocksList)
                        {
                            if (await db.ClientStocks.FirstOrDefaultAsync
                                (s => s.ClientStockId == item && s.ClientId == model.ClientId) == null)
                            {
                                return null; // Stock یافت نشد - عدم مجوز
                            }
                        }
                    }

                    // بررسی وجود Locker ها برای این مشتری
                    if (model.ClientUserLockersList != null)
                    {
                        foreach (var item in model.ClientUserLockersList)
                        {
                            if (await db.ClientLockers.FirstOrDefaultAsync
                                (s => s.ClientLockerId == item && s.ClientId == model.ClientId) == null)
                            {
                                return null; // Locker یافت نشد - عدم مجوز
                            }
                        }
                    }

                    // به‌روزرسانی اطلاعات کاربر
                    clientUser.Email = model.Email;
                    // A null or empty list leaves the stored links unchanged, because the Process
                    // helpers do nothing on an empty list.
                    clientUser.Name = model.Name;
                    clientUser.PhoneNumber = model.PhoneNumber;
                    clientUser.GenderId = model.GenderId;
                    clientUser.Notes = model.Notes;
                    // Saving an edit always clears the deleted state, so editing a deactivated
                    // user makes it active again.
                    clientUser.IsDeleted = false;
                    clientUser.DeletedDate = null;
                    // UserName and both normalized fields are derived from Email here. Any
                    // UserName sent in the model is not used.
                    clientUser.UserName = model.Email.ToLower();
                    clientUser.NormalizedEmail = model.Email.ToUpper();
                    clientUser.NormalizedUserName = model.Email.ToUpper();

                    // پردازش ارتباطات کاربر با شعب
                    await ProcessUserBranches(model, clientUser);

                    // پردازش ارتباطات کاربر با Stock ها
                    await ProcessUserStocks(model, clientUser);

                    // پردازش ارتباطات کاربر با Locker ها
                    await ProcessUserLockers(model, clientUser);

                    // ذخیره تغییرات
                    await db.SaveChangesAsync();
                    await transaction.CommitAsync();
                    return model;
                }
                catch (Exception ex)
                {
                    // در صورت خطا، تراکنش را rollback می‌کنیم
                    await transaction.RollbackAsync();
                    await LogError(ex, GetType().Name + "/Edit", managerId, WithoutPassword(model));
                    return null;
                }
            }
        }

        /// <summary>
        /// دریافت کاربر بر اساس شناسه
        /// این متد اطلاعات کاربر و تمام ارتباطات آن را بازمی‌گرداند
        /// </summary>
        /// <param name="id">شناسه کاربر</param>
        /// <param name="managerId">شناسه مدیر سیستم</param>
        /// <returns>مدل کاربر یا null در صورت عدم وجود</returns>
        public virtual async Task<ClientUserViewModel> GetById(string id, string managerId)
        {
            // The user is looked up by Id only, with no ClientId or IsDeleted filter, so
            // deactivated users are returned as well.
            var data = await db.ClientUsers.FirstOrDefaultAsync(s => s.Id == id);

            // A missing user returns null without logging.
            if (data == null)
            {
                return null;
            }

            // تبدیل به مدل ViewModel و بارگذاری ارتباطات
            var response = Mapper.Map<ClientUserViewModel>(data);

            // بارگذاری شعب فعال کاربر
            response.ClientUserBranchesList = await db.ClientUserClientBranches
                .Where(s => s.ClientUserId == data.Id && s.IsDeleted == false)
                .Select(s => s.ClientBranchId).ToListAsync();

            // بارگذاری شعب حذف شده کاربر
            response.ClientUserBranches_Delete = await db.ClientUserClientBranches
                .Where(s => s.ClientUserId == data.Id && s.IsDeleted == true)
                .Select(s => s.ClientBranchId).ToListAsync();

            // بارگذاری Stock های فعال کاربر
            response.ClientUserStocksList = await db.ClientUserClientStocks
                .Where(s => s.ClientUserId == data.Id && s.IsDeleted == false)
                .Select(s => s.ClientStockId).ToListAsync();

            // بارگذاری Stock های حذف شده کاربر
            response.ClientUserStocks_Delete = await db.ClientUserClientStocks
                .Where(s => s.ClientUserId == data.Id && s.IsDeleted == true)
                .Select(s => s.ClientStockId).ToListAsync();

            // بارگذاری Locker های فعال کاربر
            response.ClientUserLockersList = await db.ClientUserClientLockers
                .Where(s => s.ClientUserId == data.Id && s.IsDeleted == false)
                .Select(s => s.ClientLockerId).ToListAsync();

            // بارگذاری Locker های حذف شده کاربر
            response.ClientUserLockers_Delete = await db.ClientUserClientLockers
                .Where(s => s.ClientUserId == data.Id && s.IsDeleted == true)
                .Select(s => s.ClientLockerId).ToListAsync();

            // Active and soft-deleted link ids come back in separate lists, so the caller can tell
            // current assignments from removed ones.
            return response;
        }

        /// <summary>
        /// جستجوی کاربران مشتری
        /// این متد کاربران مشتری را بر اساس معیارهای مختلف جستجو می‌کند
        /// </summary>
        /// <param name="model">مدل جستجو</param>
        /// <returns>نتایج جستجو با تعداد کل</returns>
        public async Task<SearchResponseViewModel> Search(ClientUserSearchModel model)
        {
            // ایجاد کوئری جستجو با فیلترهای مختلف
            var query = db.ClientUsers.Where(s =>
                (string.IsNullOrEmpty(model.Name) || s.Name.Contains(model.Name)) &&
                (string.IsNullOrEmpty(model.Email) || (s.Email != null && s.Email.Contains(model.Email))) &&
                (model.IsDeleted == null || s.IsDeleted == Convert.ToBoolean(model.IsDeleted)) &&
                (model.ClientId == null || s.ClientId == model.ClientId) &&
                (model.GenderId == null || s.GenderId == model.GenderId) &&
                (string.IsNullOrEmpty(model.PhoneNumber) || (s.PhoneNumber != null && s.PhoneNumber.Contains(model.PhoneNumber)))
            ).OrderByDescending(s => s.ClientId);

            // Each filter applies only when its field is set. With an empty model, every user is
            // counted and returned.
            var response = new SearchResponseViewModel();
            // Total is counted on the filtered query before paging, so it reflects every match,
            // not just the page returned.
            response.Total = await query.CountAsync();

            // دریافت داده‌ها با صفحه‌بندی
            response.Data = Mapper.Map<List<ClientUserViewModel>>(
                await query.Skip(model.Skip).Take(model.Take).AsNoTracking().ToListAsync());

            return response;
        }

        /// <summary>
        /// به‌روزرسانی رمز عبور کاربر
        /// این متد رمز عبور کاربر را تغییر می‌دهد و توکن‌های refresh را پاک می‌کند
        /// </summary>
        /// <param name="model">مدل به‌روزرسانی رمز عبور</param>
        /// <param name="managerId">شناسه مدیر سیستم</param>
        /// <returns>true در صورت موفقیت، false در صورت خطا</returns>
        public async Task<bool> UpdatePassword(UpdatePasswordViewModel model, string managerId)
        {
            // بازیابی کاربر از پایگاه داده
            var clientUser = await db.ClientUsers.FirstOrDefaultAsync(s => s.Id == model.UserId);

            // A missing user or an empty password returns false before anything is written, and is
            // not logged.
            if (clientUser == null || string.IsNullOrEmpty(model.Password))
            {
                return false;
            }

            // تنظیم رمز عبور جدید
            clientUser.PasswordHash = IdentityHelper.HashPassword(model.Password);

            // The hash assigned above is tracked but only persisted by the SaveChanges inside this
            // try, together with the token removal.
            try
            {
                // پاک کردن توکن‌های refresh قبلی برای امنیت
                var refreshTokens = await db.ClientUserRefreshTokens
                    .Where(s => s.Id == model.UserId).ToListAsync();

                // The token removal and the new hash are saved in one SaveChanges call.
                db.ClientUserRefreshTokens.RemoveRange(refreshTokens);
                await db.SaveChangesAsync();
                // When no tokens match, SaveChanges still stores the new hash.
                return true;
            }
            catch (Exception ex)
            {
                // As in ChangePassword, only the user id is logged, so the password does not reach
                // the log.
                await LogError(ex, GetType().Name + "/UpdatePassword", managerId, model.UserId);
                return false;
            }
        }

        /// <summary>
        /// غیرفعال کردن کاربر مشتری
        /// این متد کاربر را غیرفعال می‌کند و تاریخ حذف را ثبت می‌کند
        /// </summary>
        /// <param name="id">شناسه کاربر</param>
        /// <param name="managerId">شناسه مدیر سیستم</param>
        /// <returns>true در صورت موفقیت، false در صورت خطا</returns>
        public async Task<bool> DeactiveClientUser(string id, string managerId)
        {
            // Deactivation is a soft delete. The row stays, and Edit resets these fields when the
            // user is saved again.
            try
            {
                var data = await db.ClientUsers.Where(s => s.Id == id).FirstOrDefaultAsync();

                if (data == null)
                {
                    return false;
                }

                // غیرفعال کردن کاربر
                data.IsDeleted = true;
                // DeletedDate is stored in UTC, like RegisterDate.
                data.DeletedDate = DateTime.UtcNow;
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, GetType().Name + "/DeactiveClientUser", managerId, id);
                return false;
            }
        }

        /// <summary>
        /// تغییر رمز عبور کاربر مشتری
        /// این متد رمز عبور کاربر را تغییر می‌دهد
        /// </summary>
        /// <param name="model">مدل تغییر رمز عبور</param>
        /// <param name="managerId">شناسه مدیر سیستم</param>
        /// <returns>true در صورت موفقیت، false در صورت خطا</returns>
        public async Task<bool> ChangePassword(ChangeClientUserLoginCreditional model, string managerId)
        {
            // Unlike UpdatePassword, this path does not check NewPassword for empty and does not
            // touch refresh tokens.
            try
            {
                var data = await db.ClientUsers.Where(s => s.Id == model.ClientUserId).FirstOrDefaultAsync();

                if (data == null)
                {
                    return false;
                }

                // تغییر رمز عبور
                data.PasswordHash = IdentityHelper.HashPassword(model.NewPassword);
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                // Only the user id is logged, not the model, so the password does not reach the
                // log.
                await LogError(ex, GetType().Name + "/ChangePassword", managerId, model.ClientUserId);
                return false;
            }
        }

        #region متدهای کمکی

        /// <summary>
        /// پردازش ارتباطات کاربر با شعب
        /// </summary>
        /// <param name="model">مدل کاربر</param>
        /// <param name="clientUser">موجودیت کاربر</param>
        private async Task ProcessUserBranches(ClientUserViewModel model, ClientUser clientUser)
        {
            // An empty or null list skips this helper entirely, so existing branch links are never
            // cleared through Edit.
            if (model.ClientUserBranchesList != null && model.ClientUserBranchesList.Count > 0)
            {
                // حذف ارتباطات با شعبه‌هایی که دیگر در لیست نیستند
                var branchesToDelete = await db.ClientUserClientBranches
                    .Where(s => s.ClientUserId == clientUser.Id && !model.ClientUserBranchesList.Contains(s.ClientBranchId))
                    .ToListAsync();

                // ToListAsync returns an empty list rather than null, so this loop simply runs
                // zero times when there is nothing to delete.
                if (branchesToDelete != null)
                {
                    foreach (var item in branchesToDelete)
                    {
                        // Links are soft-deleted, not removed, so GetById can still report them in
                        // ClientUserBranches_Delete.
                        item.IsDeleted = true;
                        item.DeletedDate = DateTime.UtcNow;
                    }
                }

                // اضافه کردن یا بروزرسانی ارتباطات با شعب
                foreach (var item in model.ClientUserBranchesList)
                {
                    // This lookup ignores IsDeleted on purpose, so a previously removed link is
                    // revived instead of duplicated.
                    var existingBranch = await db.ClientUserClientBranches
                        .Where(s => s.ClientUserId == clientUser.Id && s.ClientBranchId == item).FirstOrDefaultAsync();

                    // Duplicate ids in the list can each add a row, because rows added in this
                    // loop are not yet saved and this query does not see them.
                    if (existingBranch == null)
                    {
                        // ایجاد ارتباط جدید
                        await db.ClientUserClientBranches.AddAsync(new ClientUserClientBranch()
                        {
                            ClientUserId = clientUser.Id,
                            ClientBranchId = item
                        });
                    }
                    else if (existingBranch.IsDeleted)
                    {
                        // فعال کردن ارتباط حذف شده
                        existingBranch.IsDeleted = false;
                        // Reviving a link clears both the deleted flag and the date, matching the
                        // soft-delete fields set above.
                        existingBranch.DeletedDate = null;
                    }
                }
            }
        }

        /// <summary>
        /// The model as the error log stores it: a copy without its password.
        /// </summary>
        private static JObject? WithoutPassword(ClientUserViewModel? model)
        {
            var loggedModel = model == null ? null : JObject.FromObject(model);
            loggedModel?.Remove(nameof(model.Password));
            return loggedModel;
        }

        /// <summary>
        /// پردازش ارتباطات کاربر با Stock ها
        /// </summary>
        /// <param name="model">مدل کاربر</param>
        /// <param name="clientUser">موجودیت کاربر</param>
        private async Task ProcessUserStocks(ClientUserViewModel model, ClientUser clientUser)
        {
            // Same flow as ProcessUserBranches, applied to stocks.
            if (model.ClientUserStocksList != null && model.ClientUserStocksList.Count > 0)
            {
                // حذف ارتباطات با Stock هایی که دیگر در لیست نیستند
                var stocksToDelete = await db.ClientUserClientStocks
                    .Where(s => s.ClientUserId == clientUser.Id && !model.ClientUserStocksList.Contains(s.ClientStockId))
                    .ToListAsync();

                if (stocksToDelete != null)
                {
                    foreach (var item in stocksToDelete)
                    {
                        item.IsDeleted = true;
                        item.DeletedDate = DateTime.UtcNow;
                    }
                }

                // اضافه کردن یا بروزرسانی ارتباطات با Stock ها
                foreach (var item in model.ClientUserStocksList)
                {
                    // The match ignores IsDeleted, so a removed stock link is reactivated rather
                    // than added again.
                    var existingStock = await db.ClientUserClientStocks
                        .Where(s => s.ClientUserId == clientUser.Id && s.ClientStockId == item).FirstOrDefaultAsync();

                    if (existingStock == null)
                    {
                        // ایجاد ارتباط جدید
                        await db.ClientUserClientStocks.AddAsync(new ClientUserClientStock()
                        {
                            ClientUserId = clientUser.Id,
                            ClientStockId = item
                        });
                    }
                    else if (existingStock.IsDeleted)
                    {
                        // فعال کردن ارتباط حذف شده
                        existingStock.IsDeleted = false;
                        existingStock.DeletedDate = null;
                    }
                }
            }
        }

        /// <summary>
        /// پردازش ارتباطات کاربر با Locker ها
        /// </summary>
        /// <param name="model">مدل کاربر</param>
        /// <param name="clientUser">موجودیت کاربر</param>
        private async Task ProcessUserLockers(ClientUserViewModel model, ClientUser clientUser)
        {
            // Same flow as ProcessUserBranches, applied to lockers.
            if (model.ClientUserLockersList != null && model.ClientUserLockersList.Count > 0)
            {
                // حذف ارتباطات با Locker هایی که دیگر در لیست نیستند
                var lockersToDelete = await db.ClientUserClientLockers
                    .Where(s => s.ClientUserId == clientUser.Id && !model.ClientUserLockersList.Contains(s.ClientLockerId))
                    .ToListAsync();

                if (lockersToDelete != null)
                {
                    foreach (var item in lockersToDelete)
                    {
                        item.IsDeleted = true;
                        item.DeletedDate = DateTime.UtcNow;
                    }
                }

                // اضافه کردن یا بروزرسانی ارتباطات با Locker ها
                foreach (var item in model.ClientUserLockersList)
                {
                    // The match ignores IsDeleted, so a removed locker link is reactivated rather
                    // than added again.
                    var existingLocker = await db.ClientUserClientLockers
                        .Where(s => s.ClientUserId == clientUser.Id && s.ClientLockerId == item).FirstOrDefaultAsync();

                    if (existingLocker == null)
                    {
                        // ایجاد ارتباط جدید
                        await db.ClientUserClientLockers.AddAsync(new ClientUserClientLocker()
                        {
                            ClientUserId = clientUser.Id,
                            ClientLockerId = item
                        });
                    }
                    else if (existingLocker.IsDeleted)
                    {
                        // فعال کردن ارتباط حذف شده
                        existingLocker.IsDeleted = false;
                        existingLocker.DeletedDate = null;
                    }
                }
            }
        }

        #endregion
    }
}
