/*
 * Runs login, session reuse by token and logout against the shared database fixture. Each test
 * opens its own Access through fx.Open and disconnects it. The "db" collection makes xUnit run
 * these tests one after another with the shared DbFixture.
 */
using talnoza.Data.DataAccess;
using Xunit;

namespace Data.Tests
{
    [Collection("db")]
    public class AccessTests
    {
        private readonly DbFixture fx;
        public AccessTests(DbFixture fx) { this.fx = fx; }

        [Fact]
        public void LogInAcceptsOnlyTheRightPasswordOfAnUnlockedUser()
        {
            Access a = fx.Open();
            Assert.False(a.logIn("ana", "otra", "127.0.0.1"));
            Assert.False(a.logIn("nadie", "secreta", "127.0.0.1"));
            Assert.False(a.logIn("bloq", "secreta", "127.0.0.1"));
            // With UseHashMD5Unicode on, the right password is rejected. The flag is turned off
            // again before the login that must succeed.
            a.UseHashMD5Unicode = true;
            Assert.False(a.logIn("ana", "secreta", "127.0.0.1"));
            a.UseHashMD5Unicode = false;
            Assert.True(a.logIn("ana", "secreta", "127.0.0.1"), DbFixture.Err(a));
            // A successful login fills Session with a 32-character token and a positive TokenKey.
            Assert.Equal(32, a.Session.Token.Length);
            Assert.True(a.Session.TokenKey > 0);
            Assert.True(a.ping());
            a.logOut();
            a.disconnect();
        }

        [Fact]
        public void SessionSurvivesByIdUntilLogOut()
        {
            Access a = fx.Open();
            Assert.True(a.logIn("ana", "secreta", "127.0.0.1"), DbFixture.Err(a));
            string token = a.Session.Token;

            Access b = fx.Open();
            // A second Access takes over the session from the token alone. It gets back the user
            // id and the same TokenKey.
            Assert.Equal("ana", b.logIn(token));
            Assert.Equal(a.Session.TokenKey, b.Session.TokenKey);
            Assert.True(b.logOut());
            // The first logOut closes the session, so a second one returns false.
            Assert.False(b.logOut());

            Access c = fx.Open();
            // After logout the old token, like an unknown one, gives null.
            Assert.Null(c.logIn(token));
            Assert.Null(c.logIn("no-existe"));
            a.disconnect(); b.disconnect(); c.disconnect();
        }
    }
}
