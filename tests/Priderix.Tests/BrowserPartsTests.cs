/*
 * Checks three browser helpers directly, without a browser: RequestHandler turning a special
 * navigation into an update count, DeleteAllCookies marking cookies and completing, and
 * ExternalResource telling which addresses leave the app.
 */
using System;
using System.Collections.Generic;
using CefSharp;
using WindowsPriderix.Services;
using Xunit;

namespace WindowsPriderix.Tests
{
    public class BrowserPartsTests
    {
        [Fact]
        public void AnUpdateCountNavigationRaisesTheCount()
        {
            var handler = new RequestHandler(new LoggingService(typeof(RequestHandler)));
            var updateCount = 0;
            handler.UpdateCountChanged += (s, e) => updateCount = e.UpdateCount;

            // The test expects this navigation to raise UpdateCountChanged with 7.
            handler.OnBeforeBrowse(null, new Request("js-frame:updateCount/7"), NavigationType.Other, false);

            Assert.Equal(7, updateCount);
        }

        [Fact]
        public void DeleteAllCookiesMarksEachCookieAndCompletesAfterTheLast()
        {
            var visitor = new DeleteAllCookies();

            // Visits count 0 and count 1 of a total of 2, and checks before each visit that Result
            // has not completed yet.
            for (var i = 0; i < 2; i++)
            {
                var deleteCookie = false;
                Assert.False(visitor.Result.IsCompleted);
                Assert.True(visitor.Visit(new Cookie(), i, 2, ref deleteCookie));
                Assert.True(deleteCookie);
            }

            // Result completes only at count 1, because that equals total minus 1.
            Assert.True(visitor.Result.IsCompleted);
        }

        /// <summary>
        /// The Priderix https page and a local file stay inside the app, while another web host and
        /// a mailto address count as external.
        /// </summary>
        [Theory]
        [InlineData("https://win.priderix.com/main", false)]
        [InlineData("file:///C:/Priderix/Error.html", false)]
        [InlineData("http://example.com/help", true)]
        [InlineData("mailto:someone@example.com", true)]
        public void OnlyOtherWebAndMailAddressesAreExternal(string address, bool external)
        {
            Assert.Equal(external, ExternalResource.IsExternalResource(new Uri(address)));
        }

        /// <summary>
        /// A minimal IRequest for OnBeforeBrowse: it carries only the address, with the GET method
        /// and no headers.
        /// </summary>
        private class Request : IRequest
        {
            public Request(string url)
            {
                Url = url;
            }

            public string Url { get; }

            public string Method => "GET";

            public IDictionary<string, string> GetHeaders()
            {
                return new Dictionary<string, string>();
            }
        }
    }
}
