/*
 * Checks that a failing service call returns null instead of throwing, and leaves exactly one
 * error log entry holding the operation name, the calling user, a message and the model it was
 * given.
 */
using MangerModel.TuningSection;
using MangerService.TuningSection;

namespace MangerService.Tests
{
    public class ErrorLogTests
    {
        [Fact]
        public async Task J23_FailingOperationWritesServiceErrorLogAndReturnsFailureValue()
        {
            using var env = new TestEnvironment();
            var countries = env.Service<CountryService>();
            var stored = await countries.Insert(new CountryViewModel(), "m1");

            // Reusing the CountryId that is already stored makes this insert fail, so the entry
            // must come from this call by "m7" and not from the first insert.
            Assert.Null(await countries.Insert(new CountryViewModel { CountryId = stored!.CountryId }, "m7"));

            var log = Assert.Single(env.ErrorLog());
            Assert.Equal("BaseInsert", log["URL"].AsString);
            Assert.Equal("m7", log["UserId"].AsString);
            Assert.False(string.IsNullOrEmpty(log["Message"].AsString));
            Assert.Contains(stored.CountryId.ToString(), log["Model"].AsString);
        }
    }
}
