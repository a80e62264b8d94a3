/*
 * Checks that Twitter links an account only from the PIN shown on the authorization page and
 * refuses to post until it holds a token.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using TwitterVB2;
using Xunit;

namespace ORIS2.Tests
{
    public class TwitterTests
    {
        [Fact]
        public void PinFromTheAuthorizationPageLinksTheAccount()
        {
            string page = File.ReadAllText(new Uri(new TwitterAPI().GetAuthorizationLink("YOUR_CONSUMER_KEY", "YOUR_CONSUMER_SECRET")).LocalPath);
            // The PIN is the first run of digits in the page.
            string pin = Regex.Match(page, @"\d+").Value;
            Twitter twitter = new Twitter();

            // A wrong PIN, the real one with a 0 appended, must fail and leave currentToken empty
            // before the right one is tried.
            Assert.False(twitter.validatePin(pin + "0"));
            Assert.Equal("", twitter.currentToken);
            Assert.True(twitter.validatePin(pin));
            Assert.NotEqual("", twitter.currentToken);
            Assert.NotEqual("", twitter.currentTokenSecret);
        }

        [Fact]
        public void PostingNeedsAnAuthorizedAccount()
        {
            Twitter twitter = new Twitter();
            Assert.False(twitter.updateStatus("Hello"));
            Assert.False(twitter.sendDirectMessage("bob", "Hi"));
            // An empty token is refused; after that any non-empty token and secret is accepted and
            // posting succeeds.
            Assert.False(twitter.authorizeUser("", "secret"));

            Assert.True(twitter.authorizeUser("token", "secret"));
            Assert.True(twitter.updateStatus("Hello"));
            Assert.True(twitter.sendDirectMessage("bob", "Hi"));
        }
    }
}
