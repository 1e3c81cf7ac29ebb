/*
 * Applies the inherited create, read, update and delete behaviour unchanged to HeardAboutUs
 * records, keyed by a HeardAboutUsId property under the base class naming rule.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Model;
using Model.TuningSection;
using Mongo;
using MongoDB.Driver;

namespace MangerService.TuningSection
{
    public class HeardAboutUsService : BaseBusinessService<HeardAboutUs, MangerModel.TuningSection.HeardAboutUsViewModel>, IHeardAboutUsService
    {
        public HeardAboutUsService(SqlContext db, IMapper mapper, IMongoDatabaseSettings mongoDBSettings, IMongoClient mongoClient) : base(db, mapper, mongoDBSettings, mongoClient)
        {
        }
    }
}
