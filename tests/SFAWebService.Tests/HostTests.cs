/*
 * Checks that CheckConnection confirms the connection for the shared token and answers "ERROR:
 * Invalid Token" both for a wrong token and for one made only of "$" signs.
 */
using Xunit;
using static SFAWebService.Tests.Service;

namespace SFAWebService.Tests
{
    [Collection("service")]
    public class HostTests
    {
        [Fact]
        public void CheckConnection_answers_a_good_token_and_refuses_a_wrong_one()
        {
            Assert.Equal("\"YES Connected with E\"", Call("CheckConnection", new { name = "x", DbEngine = "HANA", Token, CompanyName = "E" }));
            Assert.Equal("\"ERROR: Invalid Token\"", Call("CheckConnection", new { name = "x", DbEngine = "HANA", Token = "wrong", CompanyName = "E" }));
            Assert.Equal("\"ERROR: Invalid Token\"", Call("CheckConnection", new { name = "x", DbEngine = "HANA", Token = "$$$", CompanyName = "E" }));
        }
    }
}
