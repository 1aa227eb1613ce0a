/*
 * Holds one day's forecast, with a date, a Celsius temperature, a Fahrenheit value computed from
 * it on each read, and a summary.
 */
using System;

namespace NasaApi.Data
{
    public class WeatherForecast
    {
        public DateTime Date { get; set; }

        public int TemperatureC { get; set; }

        /// <summary>
        /// 20 °C: 20 / 0.5556 = 35.99, rounded to 36, giving 68.
        /// </summary>
        public int TemperatureF => 32 + (int)Math.Round(TemperatureC / 0.5556);

        public string Summary { get; set; }
    }
}
