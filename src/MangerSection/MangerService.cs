/*
 * Handles manager login checks, the lifecycle of refresh-token rows, and password changes against
 * the SQL context. IsValidUser supplies the result that the authentication service turns into
 * tokens. The refresh-token methods store, consume and delete rows by their token value.
 * IsValidUser and ChangePassword log and swallow exceptions, while the refresh-token methods let
 * them propagate.
 */
using AutoMapper;
using Core.Helper;
using Core.Model;
using Core.Security;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Model;
using Model.MangerSection;
using MongoDB.Driver;
using MangerModel.MangerSection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mongo;

namespace MangerService.MangerSection
{
    public class MangerService : BaseService, IMangerService
    {
        public MangerService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {

        }

        public async Task<IsValidUserModel> IsValidUser(string username, string password)
        {
            var validUser = new IsValidUserModel();
            try
            {
                // The login value is matched against both username and email, and the first
                // matching row is used.
                var user = await db.Mangers.Where(s => s.UserName == username || s.Email == username).FirstOrDefaultAsync();
                if (user != null)
                {
                    // A null IsDeleted counts as active. An empty stored hash never verifies, so
                    // such an account cannot log in.
                    if ((user.IsDeleted ?? false) == false && (!string.IsNullOrEmpty(user.PasswordHash) && IdentityHelper.VerifyHashedPassword(user.PasswordHash, password)))
                    {
                        validUser.IsValidUser = true;
                        validUser.UserId = user.Id;
                        validUser.User = Mapper.Map<MangerViewModel>(user);
                    }
                }

                return validUser;
            }
            catch (Exception ex)
            {

                await LogError(ex, "IsValidUser", null, null);
                // When the lookup throws, the caller receives the default model, which reads as an
                // invalid user.
                return validUser;
            }
        }

        public async Task<int> SaveRefreshToken(MangerRefreshToken refresh)
        {
            await db.MangerRefreshTokens.AddAsync(refresh);
            // Returns the number of rows written, normally 1 for the added token.
            return await db.SaveChangesAsync();
        }

        public async Task<MangerRefreshToken> GetRefreshToken(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                return null;
            }

            // Found tokens are deleted straight away, so a lookup consumes the token and a second
            // call with the same value returns null. SingleOrDefault throws if two rows share a
            // token value.
            var refreshToken = await db.MangerRefreshTokens
                .Include(x => x.Manger)
                .SingleOrDefaultAsync(t => t.Token == token);

            if (refreshToken != null)
            {
                db.MangerRefreshTokens.Remove(refreshToken);
                await db.SaveChangesAsync();
            }

            return refreshToken;
        }

        /// <summary>
        /// Returns 0 for a blank token. Otherwise it returns the number of rows saved, which is 0
        /// when no row matched.
        /// </summary>
        public async Task<int> RemoveRefreshToken(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                return 0;
            }

            var refreshToken = await db.MangerRefreshTokens.SingleOrDefaultAsync(t => t.Token == token);

            if (refreshToken != null)
                db.MangerRefreshTokens.Remove(refreshToken);

            return await db.SaveChangesAsync();
        }

        public async Task<bool> ChangePassword(ChangeMangerLoginCreditional model, string id)
        {
            try
            {
                // The manager is chosen by model.Id, and the id parameter is used only for
                // logging. The new hash is set from NewPassword alone.
                var manager = await db.Mangers.FirstOrDefaultAsync(s => s.Id == model.Id);
                if (manager == null)
                {
                    return false;
                }
                manager.PasswordHash = IdentityHelper.HashPassword(model.NewPassword);
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, GetType().Name + "/ChangePassword", id, model.Id);
                return false;
            }
        }
    }
}
