/*
 * Reads and rewrites which modules a client is assigned, working through the db context it gets
 * from BaseService. GetClientModule lists every module with a flag telling whether the client
 * already has it. Save brings the client's ClientModule rows in line with a submitted list of
 * module ids inside one transaction: it removes rows whose module is missing from the list and
 * adds rows for ids not yet stored.
 */
using AutoMapper;
using Core.Model;
using MangerModel.ClientSection;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.ClientSection;
using Model.TuningSection;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Mongo;

namespace MangerService.ClientSection
{
    public class ClientModuleService : BaseService, IClientModuleService
    {
        public ClientModuleService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) :base(db,mapper,mongoDBSettings,mongoClient)
        {
        }

        public async Task<object> GetClientModule(int clientId)
        {
            // Row_selected is true only when a ClientModules row pairs this module with clientId,
            // so modules the client lacks still appear, flagged false; Parent is the same constant
            // string on every row.
            return await db.Modules.Select(m => new
            {
                m.ModuleId,
                m.NameAr,
                m.NameEn,
                m.Icon,
                m.RouterLink,
                m.ParentId,
                Parent = "parent",
                Row_selected = db.ClientModules.Any(cm =>
                                cm.ModuleId == m.ModuleId &&
                                cm.ClientId == clientId
                                )
            }).ToListAsync();
        }

        public async Task<int> Save(ClientModuleViewModel model, string mangerId)
        {
            // Removals and additions are committed together; if anything throws, the catch rolls
            // back and the client keeps its previous set.
            using var transaction = db.Database.BeginTransaction();
            try
            {
                //get old modules
                List<ClientModule> oldList = await db.ClientModules.Where(s => s.ClientId == model.ClientId).ToListAsync();
                //look for modules that exists on the database but not on the current list,then remove those modules from database
                foreach (var old in oldList)
                {
                    // FirstOrDefault yields 0 when the stored id is not in the submitted list, and
                    // that row is then removed.
                    if (model.Modules.Where(s => s == old.ModuleId).FirstOrDefault() == default(int))
                    {
                        db.ClientModules.Remove(old);
                    }
                }

                //add all the modules that exists in the list but not exists in the database
                foreach (var item in model.Modules)
                {
                    // Null here means no stored row carries this id, so a new ClientModule is
                    // added and ids already stored are left alone; e.g. stored {1,2} and submitted
                    // {2,3} removes 1, adds 3 and keeps 2.
                    if (oldList.Where(s => s.ModuleId == item).FirstOrDefault() == default)
                    {
                        await db.ClientModules.AddAsync(new ClientModule { ModuleId = item, ClientId = model.ClientId });
                    }
                }

                // The result is the number of rows written, e.g. 2 in the example above, or 0 when
                // both lists already match.
                int result = await db.SaveChangesAsync();
                await transaction.CommitAsync();

                return result;
            }
            catch (Exception ex)
            {
                // The exception is logged with the manager id and the model before rolling back,
                // and -1 lets callers tell a failure apart from a row count.
                await LogError(ex, GetType().Name + "/Save", mangerId, model);
                await transaction.RollbackAsync();
                return -1;
            }
        }
    }
}
