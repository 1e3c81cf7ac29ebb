/*
 * Exercise manager sign-in, refresh tokens, password changes, and manager create, edit, delete and
 * search, each test against its own TestEnvironment so no state carries between tests. Managers
 * are mostly created through MangerManagementService and then signed in through
 * env.Authenticate(), so the service's password hashing and the sign-in check are tested together.
 * Saved results are read back through env.NewContext(), which gives a separate context, rather
 * than through the objects the services hand back.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Core.Helper;
using Core.Security;
using MangerModel.MangerSection;
using MangerService.MangerSection;
using Microsoft.IdentityModel.Tokens;
using Model.MangerSection;

namespace MangerService.Tests
{
    public class ManagerTests
    {
        private static MangerViewModel NewManager(string name) =>
            new() { Name = name, UserName = name, Email = name + "@mail.test", Password = "pass-" + name, PhoneNumber = "07" + name };

        private static TokenRequest Login(string name, string password) => new() { Username = name, Password = password };

        [Fact]
        public async Task J1_SignInByUserNameOrEmailGivesSignedTokenStoredRefreshAndProfile()
        {
            using var env = new TestEnvironment();
            var manager = await env.Service<MangerManagementService>().Insert(NewManager("ann"), "root");
            var auth = env.Authenticate();

            // Both the user name and the email must sign in the same manager and give the same
            // kind of result.
            foreach (var name in new[] { "ann", "ann@mail.test" })
            {
                var result = await auth.IsAuthenticated(Login(name, "pass-ann"));
                Assert.True(result.IsAuthenticated);
                // Validating with the test issuer, audience and TestEnvironment.Secret proves the
                // token was signed with that key; the handler also applies its default lifetime
                // check.
                var principal = new JwtSecurityTokenHandler().ValidateToken(result.AccessToken!.Token, new TokenValidationParameters
                {
                    ValidIssuer = "issuer",
                    ValidAudience = "audience",
                    IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(TestEnvironment.Secret))
                }, out _);
                Assert.Equal(manager!.Id, principal.FindFirst(ClaimTypes.NameIdentifier)?.Value);
                Assert.Equal("ann", result.AccessToken.Profile.UserName);
                // The refresh token must be saved and tied to this manager, not only returned in
                // the result.
                Assert.Equal(manager.Id, env.NewContext().MangerRefreshTokens.Single(t => t.Token == result.AccessToken.Refresh.Token).MangerId);
            }
            // A wrong password, an empty user name and an unknown user name must each give an
            // unauthenticated result rather than throw.
            Assert.False((await auth.IsAuthenticated(Login("ann", "wrong"))).IsAuthenticated);
            Assert.False((await auth.IsAuthenticated(Login("", "pass-ann"))).IsAuthenticated);
            Assert.False((await auth.IsAuthenticated(Login("nobody", "pass-ann"))).IsAuthenticated);
        }

        [Fact]
        public async Task J2_TokenForKnownManagerStoresRefreshToken()
        {
            using var env = new TestEnvironment();
            // Added straight to the database with no password hash, because this overload of
            // IsAuthenticated takes the Manger itself and checks no password.
            var manager = new Manger { Id = "m-1", UserName = "bob" };
            env.Db.Mangers.Add(manager);
            await env.Db.SaveChangesAsync();

            var result = await env.Authenticate().IsAuthenticated(manager);

            Assert.True(result.IsAuthenticated);
            Assert.NotEmpty(result.AccessToken!.Token);
            Assert.Equal(result.AccessToken.Refresh.Token, env.NewContext().MangerRefreshTokens.Single(t => t.MangerId == "m-1").Token);
        }

        [Fact]
        public async Task J3_RefreshTokenIsFoundOnceWithItsManger_RemoveDeletesByToken()
        {
            using var env = new TestEnvironment();
            // The manager row has to exist before refresh tokens that point to it by MangerId are
            // saved.
            using (var other = env.NewContext())
            {
                other.Mangers.Add(new Manger { Id = "m-1", Name = "Bob" });
                other.SaveChanges();
            }
            var service = env.Service<MangerService.MangerSection.MangerService>();
            foreach (var token in new[] { "t1", "t2" })
            {
                await service.SaveRefreshToken(new MangerRefreshToken { Id = token, MangerId = "m-1", Token = token, IssuedUtc = DateTime.UtcNow, ExpiresUtc = DateTime.UtcNow.AddDays(1) });
            }

            // The first lookup returns the token with its Manger loaded; the second returns null,
            // so a successful lookup uses the token up.
            Assert.Equal("Bob", (await service.GetRefreshToken("t1")).Manger.Name);
            Assert.Null(await service.GetRefreshToken("t1"));
            // RemoveRefreshToken returns the number of tokens it deleted, here the one "t2" row,
            // which leaves the table empty.
            Assert.Equal(1, await service.RemoveRefreshToken("t2"));
            Assert.False(env.NewContext().MangerRefreshTokens.Any());
            // An empty or whitespace token must give null or 0 rather than throw.
            Assert.Null(await service.GetRefreshToken(""));
            Assert.Equal(0, await service.RemoveRefreshToken(" "));
        }

        [Fact]
        public async Task J4_ChangePasswordSwitchesWhichPasswordSignsIn()
        {
            using var env = new TestEnvironment();
            var manager = await env.Service<MangerManagementService>().Insert(NewManager("cy"), "root");
            var service = env.Service<MangerService.MangerSection.MangerService>();

            // ChangePassword reports true only for a manager id that exists.
            Assert.True(await service.ChangePassword(new ChangeMangerLoginCreditional { Id = manager!.Id!, NewPassword = "new-pass" }, "root"));
            Assert.False(await service.ChangePassword(new ChangeMangerLoginCreditional { Id = "nobody", NewPassword = "x" }, "root"));

            var auth = env.Authenticate();
            // After the change only the new password signs in; the old one is refused.
            Assert.True((await auth.IsAuthenticated(Login("cy", "new-pass"))).IsAuthenticated);
            Assert.False((await auth.IsAuthenticated(Login("cy", "pass-cy"))).IsAuthenticated);
        }

        [Fact]
        public async Task J5_InsertHashesAndRefusesTakenOrMissing_EditChanges_DeleteMarksDeleted()
        {
            using var env = new TestEnvironment();
            var managers = env.Service<MangerManagementService>();
            var dan = await managers.Insert(NewManager("dan"), "root");

            // Only one manager exists yet, so Single reads dan's stored hash, which must differ
            // from the plain password and still verify against it.
            var hash = env.NewContext().Mangers.Single().PasswordHash!;
            Assert.NotEqual("pass-dan", hash);
            Assert.True(IdentityHelper.VerifyHashedPassword(hash, "pass-dan"));
            // A taken email, a taken user name and a missing password each make Insert return null
            // and add no row, as the Single check below confirms.
            Assert.Null(await managers.Insert(new MangerViewModel { UserName = "x", Email = "dan@mail.test", Password = "p" }, "root"));
            Assert.Null(await managers.Insert(new MangerViewModel { UserName = "dan", Email = "x@mail.test", Password = "p" }, "root"));
            Assert.Null(await managers.Insert(new MangerViewModel { UserName = "x", Email = "x@mail.test" }, "root"));
            Assert.Single(env.NewContext().Mangers);

            dan!.Name = "Daniel";
            dan.PhoneNumber = "0999";
            Assert.Equal("Daniel", (await managers.Edit(dan, "root")).Name);
            // GetById reads the edit back, showing it was stored and not only returned.
            Assert.Equal("0999", (await managers.GetById(dan.Id!)).PhoneNumber);
            Assert.Null(await managers.Edit(new MangerViewModel { Id = "nobody" }, "root"));

            // Delete is soft: the row stays with IsDeleted set, and that manager can no longer
            // sign in.
            Assert.True(await managers.Delete(dan.Id!, "root"));
            Assert.False(await managers.Delete("nobody", "root"));
            Assert.True(env.NewContext().Mangers.Single().IsDeleted);
            Assert.False((await env.Authenticate().IsAuthenticated(Login("dan", "pass-dan"))).IsAuthenticated);
        }

        [Fact]
        public async Task J6_SearchFiltersAndCountsBeforePaging()
        {
            using var env = new TestEnvironment();
            var managers = env.Service<MangerManagementService>();
            var ids = new List<string>();
            // Four managers are made and eve3 (the third id) is then deleted, so searches can tell
            // deleted from active rows.
            foreach (var name in new[] { "eve1", "eve2", "eve3", "fay" })
            {
                ids.Add((await managers.Insert(NewManager(name), "root")).Id!);
            }
            await managers.Delete(ids[2], "root");

            // Take is fixed at 2, so a Total above the page count shows that Total is counted
            // before paging.
            async Task<(int, int)> Search(MangerSearchModel model)
            {
                model.Take = 2;
                var result = await managers.Search(model, "root");
                return (result.Total, ((List<MangerViewModel>)result.Data).Count);
            }
            // With IsDeleted unset the deleted eve3 still matches, so there are 3 matches and a
            // page of 2.
            Assert.Equal((3, 2), await Search(new MangerSearchModel { Name = "eve" }));
            // IsDeleted false leaves eve1 and eve2.
            Assert.Equal((2, 2), await Search(new MangerSearchModel { Name = "eve", IsDeleted = false }));
            // Only eve3 is deleted.
            Assert.Equal((1, 1), await Search(new MangerSearchModel { IsDeleted = true }));
            // Only fay's email contains "fay@", so the email filter matches part of the value.
            Assert.Equal((1, 1), await Search(new MangerSearchModel { Email = "fay@" }));
            Assert.Equal((1, 1), await Search(new MangerSearchModel { PhoneNumber = "07eve2" }));
            // NewManager sets no gender, so asking for GenderId 1 matches nothing.
            Assert.Equal((0, 0), await Search(new MangerSearchModel { Name = "eve", GenderId = 1 }));
        }
    }
}
