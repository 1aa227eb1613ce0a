/*
 * Starts the whole app in memory with WebApplicationFactory and fetches rendered pages through its
 * test client, with the NasaApi setting aimed at a NasaServer that returns each test's JSON. Page
 * ties the two together: it starts the server, then the app, makes one request and disposes both.
 * The forecast test instead resolves WeatherForecastService straight from the app's services.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NasaApi.Data;
using Xunit;

namespace NasaApi.Tests
{
    /// <summary>
    /// The jobs through the program as it starts, with the setting NasaApi pointed at a NasaServer.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// An in-memory configuration source supplies NasaApi, so the app reads the server's URL
        /// from its configuration.
        /// </summary>
        private static WebApplicationFactory<Program> Start(string nasaApi) =>
            new WebApplicationFactory<Program>().WithWebHostBuilder(host => host.ConfigureAppConfiguration((_, config) =>
                config.AddInMemoryCollection(new Dictionary<string, string> { ["NasaApi"] = nasaApi })));

        private static async Task<string> Page(string page, string apiPath, string json)
        {
            // Both usings dispose only when the method ends, after the page string has been read,
            // so the server stays up for the request.
            using var nasa = new NasaServer(apiPath, json);
            using var app = Start(nasa.Url);
            return await app.CreateClient().GetStringAsync(page);
        }

        [Fact]
        public async Task HomeLinksToBothPages()
        {
            // The home page makes no NASA call, so the server's path and body do not matter here.
            var html = await Page("/", "/", "{}");
            Assert.Contains("href=\"/apod\"", html);
            Assert.Contains("href=\"/insight\"", html);
        }

        /// <summary>
        /// The image row supplies an hdurl and expects it in an img; the video row supplies none
        /// and expects the plain url in an iframe.
        /// </summary>
        [Theory]
        [InlineData("image", ",\"hdurl\":\"http://x/hd.jpg\"", "<img class=\"naPhoto\" src=\"http://x/hd.jpg\"")]
        [InlineData("video", "", "<iframe src=\"http://x/sd\"")]
        public async Task PictureOfTheDayShowsTitleExplanationAndMedia(string mediaType, string hdUrl, string media)
        {
            // Doubled braces are literal braces in the interpolated string; hdUrl is spliced in as
            // an extra JSON member or as nothing.
            var html = await Page("/apod", "/planetary/apod",
                $"{{\"title\":\"Saturn Rising\",\"explanation\":\"Rings first.\",\"media_type\":\"{mediaType}\",\"url\":\"http://x/sd\"{hdUrl}}}");
            Assert.Contains("Title : Saturn Rising", html);
            Assert.Contains("Explanation : Rings first.", html);
            Assert.Contains(media, html);
        }

        [Fact]
        public async Task MarsWeatherShowsTheLastSolKey()
        {
            var html = await Page("/insight", "/insight_weather/", """
                {"sol_keys":["260","261"],
                 "260":{"First_UTC":"2019-08-18","Last_UTC":"2019-08-19","Season":"spring","AT":{"av":1,"mx":2,"mn":3},"HWS":{"av":4,"mx":5,"mn":6},"PRE":{"av":7,"mx":8,"mn":9}},
                 "261":{"First_UTC":"2019-08-19","Last_UTC":"2019-08-20","Season":"winter","AT":{"av":-58,"mx":14,"mn":-94},"HWS":{"av":5,"mx":18,"mn":0.5},"PRE":{"av":750,"mx":770,"mn":720}}}
                """);
            // Two sols are given so the page must show the last key, 261, rather than the first.
            Assert.Contains("Sol : 261", html);
            Assert.Contains("Season : winter", html);
            Assert.Contains("Data from : 2019-08-19 to 2019-08-20", html);
            // Readings are expected in °F, m/s and Pa, the units shown before any switch changes.
            foreach (var shown in new[] { "-58 °F", "14 °F", "-94 °F", "5 m/s", "18 m/s", "0.5 m/s", "750 Pa", "770 Pa", "720 Pa" })
            {
                Assert.Contains(" : " + shown, html);
            }
        }

        [Fact]
        public async Task MarsWeatherWithoutSolsShowsZeros()
        {
            // An empty sol_keys list leaves the page no sol to read.
            var html = await Page("/insight", "/insight_weather/", "{\"sol_keys\":[]}");
            // With no sol the dates render empty around the bare "to", and each average falls back
            // to 0.
            Assert.Contains("Data from :  to </p>", html);
            Assert.Contains("Average temperature : 0 °F", html);
            Assert.Contains("Avarage Wind Speed : 0 m/s", html);
            Assert.Contains("Avarage Pressure : 0 Pa", html);
        }

        [Fact]
        public async Task ForecastServiceGivesFiveDaysAfterStart()
        {
            // No NASA server is needed: the service is taken from the app's container, where it is
            // registered as a singleton.
            using var app = new WebApplicationFactory<Program>();
            var start = new DateTime(2026, 12, 13);
            var forecasts = await app.Services.GetRequiredService<WeatherForecastService>().GetForecastAsync(start);

            // Exactly five forecasts are expected, dated one to five days after start, in that
            // order.
            Assert.Equal(Enumerable.Range(1, 5).Select(day => start.AddDays(day)), forecasts.Select(forecast => forecast.Date));
            var summaries = new[] { "Freezing", "Bracing", "Chilly", "Cool", "Mild", "Warm", "Balmy", "Hot", "Sweltering", "Scorching" };
            foreach (var forecast in forecasts)
            {
                // Celsius values must lie between -20 and 54 inclusive.
                Assert.InRange(forecast.TemperatureC, -20, 54);
                // Fahrenheit is Celsius times 9/5 plus 32, rounded; for 20 °C that is 36 + 32 =
                // 68, checked below.
                Assert.Equal((int)Math.Round(forecast.TemperatureC * 9 / 5.0 + 32), forecast.TemperatureF);
                Assert.Contains(forecast.Summary, summaries);
            }
            Assert.Equal(68, new WeatherForecast { TemperatureC = 20 }.TemperatureF);
        }
    }
}
