/*
 * Runs a local HTTP server that answers every request with one fixed forecast and records the
 * query string, then checks the sentences weather speaks for today and tomorrow. WeatherFeed is
 * shared by all tests in WeatherTests through IClassFixture, so the server starts once and its
 * address is written into weather's private static feed URL before any test builds a weather. Each
 * test stores a profile with a zip code, scale and style, then creates a new weather and captures
 * what it writes to the console.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

namespace ORIS2.Tests
{
    /// <summary>
    /// Serves one forecast document on 127.0.0.1 and points weather's feed address at it.
    /// </summary>
    public class WeatherFeed : IDisposable
    {
        /// <summary>
        /// Holds current conditions and two forecast days; the expected sentences show Today
        /// reading current_condition and the first weather element, Tomorrow the second, and
        /// Fahrenheit derived from temp_C, 21 * 9 / 5 + 32 = 69.8, while highs and lows come
        /// straight from the F or C tags.
        /// </summary>
        private const string Feed =
            "<data><request><type>Zipcode</type><query>12345</query></request>" +
            "<current_condition><temp_C>21</temp_C><weatherDesc>Sunny</weatherDesc><windspeedMiles>10</windspeedMiles>" +
            "<windspeedKmph>16</windspeedKmph><humidity>40</humidity></current_condition>" +
            "<weather><tempMaxC>24</tempMaxC><tempMaxF>75</tempMaxF><tempMinC>12</tempMinC><tempMinF>54</tempMinF><weatherDesc>Sunny</weatherDesc></weather>" +
            "<weather><tempMaxC>23</tempMaxC><tempMaxF>73</tempMaxF><tempMinC>14</tempMinC><tempMinF>57</tempMinF><weatherDesc>Light rain</weatherDesc></weather>" +
            "</data>";
        private readonly HttpListener listener = new HttpListener();
        public string LastQuery;

        public WeatherFeed()
        {
            // Binding to port 0 makes the system pick a free port, which is read and released so
            // HttpListener can take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // A background thread does not keep the test process running after the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
            typeof(weather).GetField("Weather_Feed_Url", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, "http://127.0.0.1:" + port + "/feed/weather.ashx");
        }

        private void Serve()
        {
            // GetContext blocks for the next request; a HttpListenerException from it, as when
            // Dispose closes the listener, ends the thread.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                LastQuery = context.Request.Url.Query;
                byte[] body = Encoding.UTF8.GetBytes(Feed);
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class WeatherTests : IClassFixture<WeatherFeed>
    {
        private readonly WeatherFeed feed;

        public WeatherTests(WeatherFeed feed)
        {
            this.feed = feed;
        }

        /// <summary>
        /// The profile is stored before the weather is created, so the new instance sees this
        /// test's scale and style.
        /// </summary>
        private static string Speak(WeatherScale scale, WeatherStyle style, Action<weather> report)
        {
            TestSupport.Store(ds =>
            {
                ds.weather_zipCode = "12345";
                ds.weather_scale = scale;
                ds.weather_style = style;
            });
            return TestSupport.Output(() => report(new weather())).Trim();
        }

        [Theory]
        [InlineData(WeatherScale.F, WeatherStyle.simple, "The temperature is 69.8 degrees Fahrenheit. The current weather condition is Sunny.")]
        [InlineData(WeatherScale.F, WeatherStyle.complex, "The temperature is 69.8 degrees Fahrenheit, with a high of 75 , and a low of 54 , The current Weather condition is Sunny, The Current Humidity is 40 percent, The current winddd speed is 10 miles per hour.")]
        [InlineData(WeatherScale.C, WeatherStyle.simple, "The current temperature is 21 degrees Celsius. The current weather condition is Sunny.")]
        [InlineData(WeatherScale.C, WeatherStyle.complex, "The Current temperature is 21 degrees Celsius, with a high of 24 , and a low of 12 , The current Weather condition is Sunny, The Current Humidity is 40 percent, The current winddd speed is 16 Kilometers per hour .")]
        public void TodaySpeaksTheCurrentWeatherInTheStoredScaleAndStyle(WeatherScale scale, WeatherStyle style, string expected)
        {
            Assert.Equal(expected, Speak(scale, style, w => w.Today()));
            // StartsWith lets the request carry further parameters after the zip code, day count
            // and format.
            Assert.StartsWith("?q=12345&num_of_days=2&format=xml", feed.LastQuery);
        }

        [Theory]
        [InlineData(WeatherScale.F, "The temperature for tomorrow will be a high of 73 degrees Fahrenheit, and a low of 57. The weather condition for tomorrow is Light rain.")]
        [InlineData(WeatherScale.C, "The temperature for tomorrow will be high of 23 degrees Celsius , and a low of 14. The weather condition for tomorrow is Light rain.")]
        public void TomorrowSpeaksTheSecondForecastDay(WeatherScale scale, string expected)
        {
            Assert.Equal(expected, Speak(scale, WeatherStyle.simple, w => w.Tomorrow()));
        }

        [Fact]
        public void ASecondReportOnTheSameInstanceFetchesAgain()
        {
            // Today and Tomorrow on one instance must both fetch; the closing Light rain comes
            // only from the second forecast day.
            Assert.EndsWith("Light rain.", Speak(WeatherScale.F, WeatherStyle.simple, w =>
            {
                w.Today();
                w.Tomorrow();
            }));
        }
    }
}
