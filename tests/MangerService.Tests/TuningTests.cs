using MangerModel.TuningSection;
using MangerService.TuningSection;

namespace MangerService.Tests
{
    public class TuningTests
    {
        [Fact]
        public async Task J18_CountryServiceStoresAndListsNewestFirst()
        {
            using var env = new TestEnvironment();
            var countries = env.Service<CountryService>();
            var first = await countries.Insert(new CountryViewModel(), "m1");
            var second = await countries.Insert(new CountryViewModel(), "m1");

            Assert.Equal(new[] { second!.CountryId, first!.CountryId }, (await countries.GetAll()).Select(c => c.CountryId));
            Assert.Equal(first.CountryId, (await countries.GetById(first.CountryId, "m1"))!.CountryId);
            Assert.NotNull(await countries.Edit(first, "m2"));
            Assert.Equal("m2", env.NewContext().Countries.Single(c => c.CountryId == first.CountryId).ModifiedId);
            Assert.True(await countries.Delete(first.CountryId, "m1"));
            Assert.False(await countries.Delete(first.CountryId, "m1"));
            Assert.Null(await countries.GetById(first.CountryId, "m1"));
        }
    }
}
