/*
 * Builds five forecasts with random data for the days after a given start date, and returns them
 * as an already completed task, so callers can await it without any I/O.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace NasaApi.Data
{
    public class WeatherForecastService
    {
        private static readonly string[] Summaries = new[]
        {
            "Freezing", "Bracing", "Chilly", "Cool", "Mild", "Warm", "Balmy", "Hot", "Sweltering", "Scorching",
        };

        public Task<WeatherForecast[]> GetForecastAsync(DateTime startDate)
        {
            var rng = new Random();
            // Dates run from startDate plus one day to plus five days. Random.Next excludes its
            // upper bound, so temperatures range from -20 to 54 °C and every summary index stays
            // inside the array.
            return Task.FromResult(
                Enumerable.Range(1, 5)
                    .Select(index => new WeatherForecast()
                    {
                        Date = startDate.AddDays(index),
                        TemperatureC = rng.Next(-20, 55),
                        Summary = Summaries[rng.Next(Summaries.Length)],
                    })
                    .ToArray()
            );
        }
    }
}
