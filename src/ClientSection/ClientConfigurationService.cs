/*
 * Reads and saves a client's configuration entries, each holding a JSON payload of a configuration
 * type. Save applies a batch inside one transaction. An item with empty Json and an id is deleted,
 * one with Json and no id is added, and one with Json and an id is updated. After committing, Save
 * rereads the client's full set through GetClientConfiguration; on any failure it logs, rolls back
 * and returns null.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.ClientSection;
using Mongo;
using MongoDB.Driver;
using MangerModel.ClientSection;

using ClientConfiguration = Model.ClientSection.ClientConfiguration;

namespace MangerService.ClientSection
{
	public class ClientConfigurationService : BaseService, IClientConfigurationService
	{
		public ClientConfigurationService(SqlContext db, IMapper mapper,
			IMongoDatabaseSettings mongoDBSettings, IMongoClient
				mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
		{
		}

		public async Task<List<ClientConfigurationViewModel>> GetClientConfiguration(int clientId)
		{
		    var query = await db.ClientConfigurations.
				Where(s => s.ClientId == clientId).ToListAsync();
			return Mapper.Map< List<ClientConfigurationViewModel>>(query);
		}

		public async Task<List<ClientConfigurationViewModel>?> Save(
			List<ClientConfigurationViewModel> list,
			int clientId,
			string mangerId
			)
		{
			var transaction = db.Database.BeginTransaction();
			try
			{
				foreach (var item in list)
				{
					//delete
					if (string.IsNullOrEmpty(item.Json) && item.ClientConfigurationId is not null)
					{
						var record = await db.ClientConfigurations.
							FirstOrDefaultAsync( s => s.ClientConfigurationId == item.ClientConfigurationId && 
							s.ClientId == item.ClientId);

						if(record is not null)
						{
							db.ClientConfigurations.Remove(record);
						}
					}
					// add or update
					if (!string.IsNullOrEmpty(item.Json))
					{
						if(item.ClientConfigurationId is null)
						{
							db.ClientConfigurations.Add(new ClientConfiguration()
							{
								ClientId = clientId,
                                CreatedId = mangerId,
								CreatedDate = DateTime.UtcNow,
								ClientConfigurationTypeId = item.ClientConfigurationTypeId,
								Json = item.Json
							});
						}
						else
						{
							var record = await db.ClientConfigurations.
							FirstOrDefaultAsync(s => s.ClientConfigurationId == item.ClientConfigurationId &&
							s.ClientId == item.ClientId);

							if (record != null)
							{
								record.Json = item.Json;
								record.ModifiedId = mangerId;
								record.ModifiedDate = DateTime.UtcNow;
							}
						}
					}
				}

				// The loop's changes are saved in one call inside the transaction, so a failure
				// here leaves none of them applied.
				await db.SaveChangesAsync();
				await transaction.CommitAsync();
				return await this.GetClientConfiguration(clientId);

			}
			catch (Exception ex)
			{
				await LogError(ex, GetType().Name + "/Operation", mangerId, list);
				await transaction.RollbackAsync();
				return null!;

			}
			finally
			{
				transaction?.Dispose();
			}
		}
	}
}
