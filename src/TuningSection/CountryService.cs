/*
 * Country records get the inherited create, read, update and delete behaviour unchanged, keyed by
 * the CountryId property under the naming rule of the base class.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Model;
using Model.TuningSection;
using Mongo;
using MongoDB.Driver;

namespace MangerService.TuningSection
{
    public class CountryService : BaseBusinessService<Country, MangerModel.TuningSection.CountryViewModel>, ICountryService
    {
        public CountryService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }
    }
}
