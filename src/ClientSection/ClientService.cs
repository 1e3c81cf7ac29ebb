/*
 * Manages client records on top of BaseBusinessService and overrides its generic operations with
 * client rules. Insert stores a new client as inactive. Edit recomputes IsActive through
 * CheckIsClientActive, which requires at least one non-deleted branch, locker and stock plus at
 * least one module. Deactivate switches a client off and records who did it and when. Search
 * filters and pages clients, while Delete and GetAll throw.
 */
using AutoMapper;
using Core.Helper;
using Core.Model;
using MangerModel.ClientSection;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.ClientSection;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mongo;
using Microsoft.Extensions.Configuration;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.Extensions.Options;
using AutoMapper.Internal;
using Newtonsoft.Json;

namespace MangerService.ClientSection
{
    public class ClientService : BaseBusinessService<Client, ClientViewModel>, IClientService
    {
        public ClientService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }

        public async Task<object> GetAllSimple()
        {
            // Returns ids and names of all clients, active or not, with no filter.
            return await db.Clients.Select(s => new
            {
                s.ClientId,
                s.Name
            }).ToListAsync();
        }

        public async Task<bool> Deactivate(int id,string managerId)
        {
            Client client = await db.Clients.Where(s => s.ClientId == id).FirstOrDefaultAsync();

            // An unknown id returns false without saving anything.
            if (client == null)
            {
                return false;
            }

            // The row is kept and stamped with the UTC time and the manager's id; a later Edit
            // recomputes IsActive and can set it back to true.
            client.IsActive = false;
            client.DeactivateDate = DateTime.UtcNow;
            client.DeactivateId = managerId;

            try
            {
                await db.SaveChangesAsync();

                return true;
            }
            catch (Exception)
            {
                // A failed save is swallowed and reported only as false.
                return false;
            }
        }

        public async Task<bool> CheckIsClientActive(int clientId)
        {
            // Checks run in order and stop at the first kind that is missing; deleted branches,
            // lockers and stocks do not count, while modules have no IsDeleted filter.
            bool isActive = true;
            //check if client has branches or not
            if (await db.ClientBranches.Where(s => s.ClientId == clientId && s.IsDeleted == false).CountAsync() == 0)
            {
                isActive = false;
            }
            //check if client has lockers or not 
            else if(await db.ClientLockers.Where(s => s.ClientId == clientId && s.IsDeleted == false).CountAsync() == 0)
            {
                isActive = false;
            }
            //check if client has stocks or not 
            else if (await db.ClientStocks.Where(s => s.ClientId == clientId && s.IsDeleted == false).CountAsync() == 0)
            {
                isActive = false;
            }
            //check if client has modules or not 
            else if (await db.ClientModules.Where(s => s.ClientId == clientId).CountAsync() == 0)
            {
                isActive = false;
            }

            return isActive;
        }

        public async Task<bool> Activation(int clientId)
        {
            // Reads only the stored IsActive flag, unlike CheckIsClientActive, and gives false for
            // an unknown id.
            Client client = await db.Clients.FindAsync(clientId);

            if(client != null)
            {
                return client.IsActive;
            }
            return false;
        }

        public async Task<SearchResponseViewModel> Search(ClientSearchModel model)
        {
            // ChangeTime widens the ranges to whole days, so a From value starts at 00:00:00 and a
            // To value ends at 23:59:59; a To date then includes a contract signed at 18:30 that
            // day.
            model.ContractDateFrom = DateTimeHelper.ChangeTime(model.ContractDateFrom, 0, 0, 0,0);
            model.ContractDateTo = DateTimeHelper.ChangeTime(model.ContractDateTo, 23, 59, 59, 0);

            model.RenewDateFrom = DateTimeHelper.ChangeTime(model.RenewDateFrom, 0, 0, 0, 0);
            model.RenewDateTo = DateTimeHelper.ChangeTime(model.RenewDateTo, 23, 59, 59, 0);

            // Each filter is skipped when its field is null or empty, so an empty model matches
            // every client; results run from the newest RenewDate down.
            var query = db.Clients.Where(s =>
                (string.IsNullOrEmpty(model.Name) || s.Name.Contains(model.Name)) &&
                (string.IsNullOrEmpty(model.Email) || s.Email.Contains(model.Email)) &&
                (model.IsActive == null || s.IsActive == model.IsActive) &&
                (model.ContractDateFrom == null || s.ContractDate >= model.ContractDateFrom) &&
                (model.ContractDateTo == null || s.ContractDate <= model.ContractDateTo) &&
                (model.RenewDateFrom == null || s.RenewDate >= model.RenewDateFrom) &&
                (model.RenewDateTo == null || s.RenewDate <= model.RenewDateTo)
            ).OrderByDescending(s => s.RenewDate);

            // Total counts every match before paging, while Data holds only the Skip/Take window;
            // e.g. Skip 20 and Take 10 returns matches 21 to 30, mapped to ClientViewModel.
            return new SearchResponseViewModel()
            {
                Total = await query.CountAsync(),
                Data = Mapper.Map<List<ClientViewModel>>(await query.Skip(model.Skip).Take(model.Take).AsNoTracking().ToListAsync())
            };
        }

        //its not allowed to delete client account
        public override Task<bool> Delete(int id, string managerId)
        {
            // Throws rather than returning false, so any caller reaching this gets an exception.
            throw new Exception("you're not allowed to call this function");
        }

        //Extend it
        //Set IsActive status to false default
        public override async Task<ClientViewModel> Insert(ClientViewModel model, string managerId)
        {
            // Any incoming value is overwritten, and Edit later derives the flag from the client's
            // setup.
            model.IsActive = false;

            return await base.Insert(model, managerId);
        }

        //Extend it
        public override async Task<ClientViewModel> Edit(ClientViewModel model, string managerId)
        {
            // Without an id there is no client to check, so null is returned and nothing is saved.
            if (!model.ClientId.HasValue)
            {
                return null;
            }

            // Replaces any IsActive sent by the caller, so a client is active only while it has
            // branches, lockers, stocks and modules.
            model.IsActive = await CheckIsClientActive((int)model.ClientId);

            return await base.Edit(model, managerId);
        }

        //its not allowed to call it
        public override Task<List<ClientViewModel>> GetAll()
        {
            // Blocked like Delete; GetAllSimple serves the unfiltered client list in reduced form.
            throw new Exception("you're not allowed to call this function");
        }
    }
}
