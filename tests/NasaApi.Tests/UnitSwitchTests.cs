/*
 * Renders the MarsWeather component with bUnit, outside any host, against a NasaServer holding one
 * sol, then fires change events on its selects and reads the displayed values back.
 */
using Bunit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NasaApi.Pages;
using Xunit;

namespace NasaApi.Tests
{
    /// <summary>
    /// The unit switches of /insight, changed the way a browser changes a select.
    /// </summary>
    public class UnitSwitchTests
    {
        [Fact]
        public void SelectsConvertOnceAndBack()
        {
            using var nasa = new NasaServer("/insight_weather/", """
                {"sol_keys":["261"],"261":{"First_UTC":"a","Last_UTC":"b","Season":"winter","AT":{"av":-58,"mx":14,"mn":-94},"HWS":{"av":5,"mx":18,"mn":0.5},"PRE":{"av":1,"mx":2,"mn":3}}}
                """);
            // The component reads its NasaApi address from an IConfiguration registered by hand in
            // the bUnit services.
            using var context = new BunitContext();
            context.Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["NasaApi"] = nasa.Url }).Build());
            var page = context.Render<MarsWeather>();
            // Shown takes three reading divs from an index and keeps the text after " : "; index 2
            // gives the temperature trio and index 5 the wind trio.
            string[] Shown(int from) => page.FindAll(".dataStyle div").Skip(from).Take(3).Select(reading => reading.TextContent.Split(" : ")[1]).ToArray();

            page.Find("#Selection").Change("C");
            Assert.Equal(new[] { "-50 °C", "-10 °C", "-70 °C" }, Shown(2));
            // A second C must not convert again: -58 °F stays -50 °C, as (-58 - 32) × 5/9 = -50.
            page.Find("#Selection").Change("C");
            Assert.Equal(new[] { "-50 °C", "-10 °C", "-70 °C" }, Shown(2));
            page.Find("#Selection").Change("F");
            Assert.Equal(new[] { "-58 °F", "14 °F", "-94 °F" }, Shown(2));

            // Value 1 gives km/h, 3.6 times m/s: 5 → 18, 18 → 64.8, 0.5 → 1.8.
            page.FindAll("select")[1].Change("1");
            Assert.Equal(new[] { "18 km/h", "64.8 km/h", "1.8 km/h" }, Shown(5));
            page.FindAll("select")[1].Change("0");
            // Back in m/s, 18 is shown as 18.0, so the expected strings carry that format.
            Assert.Equal(new[] { "5 m/s", "18.0 m/s", "0.5 m/s" }, Shown(5));
        }
    }
}
