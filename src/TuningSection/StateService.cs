/*
 * State records with the inherited operations, plus a lookup by country and a batch insert. The
 * unfiltered GetAll is refused, so callers list states per country.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.TuningSection;
using Mongo;
using MongoDB.Driver;

namespace MangerService.TuningSection
{
    public class StateService : BaseBusinessService<State, MangerModel.TuningSection.StateViewModel>, IStateService
    {
        public StateService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }
        public async Task<List<MangerModel.TuningSection.StateViewModel>?> GetAllByCountryId(int countryId)
        {
            // Rows come back tracked, with no ordering applied.
            var myData = await db.States.Where(s => s.CountryId == countryId).ToListAsync();
            return Mapper.Map<List<MangerModel.TuningSection.StateViewModel>>(myData);
        }
        public override Task<List<MangerModel.TuningSection.StateViewModel>> GetAll()
        {
            throw new Exception("you're not allowed to call this function");
        }


        public async Task<bool> InsertList(List<MangerModel.TuningSection.StateViewModel> list, string mangerId)
        {
            try
            {
                var items = new List<State>();
                // Each item gets the same creation audit fields as the inherited Insert, using the
                // time at its own mapping.
                foreach (var item in list)
                {
                    State data = Mapper.Map<State>(item);
                    data.CreatedDate = DateTime.UtcNow;
                    data.CreatedId = mangerId;
                    items.Add(data);
                }
                await db.States.AddRangeAsync(items);
                // One save for the whole batch, so an error stores none of the list; an empty list
                // saves nothing and still returns true.
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, "State/InsertList", mangerId, list);
                return false;
            }
        }
    }
}
