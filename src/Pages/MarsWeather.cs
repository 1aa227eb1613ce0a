/*
 * Shows the latest Mars weather from the configured NASA endpoint as a Blazor page at /insight,
 * with pickers for temperature and wind units. OnInitialized creates a WebClient and calls
 * LoadData, which blocks on the download and stores the newest sol's figures as strings before the
 * first render. BuildRenderTree reads those strings, rounds them to two places and appends the
 * unit chosen by _TempType or _windSel. A change in either picker runs TempTypeCheck or
 * WindTypeCheck, which rewrite the stored strings in the new unit and re-render. The _isF/_isC and
 * _isMPS/_isKMPH flags record the unit the strings hold now, so a repeated selection converts
 * nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
namespace NasaApi.Pages
{
    /// <summary>
    /// The route makes the component reachable at /insight inside the EmptyPage layout; because it
    /// implements IDisposable, the renderer calls Dispose when the component is removed.
    /// </summary>
    [Route("/insight")]
    [Layout(typeof(EmptyPage))]
    public class MarsWeather : ComponentBase, IDisposable
    {
        /// <summary>
        /// Created in OnInitialized and released in Dispose; LoadData uses it for the page's only
        /// download.
        /// </summary>
        WebClient _client;
        /// <summary>
        /// Supplies the NasaApi base address that LoadData puts in front of the request path.
        /// </summary>
        [Inject]
        protected IConfiguration Configuration { get; set; }
        /// <summary>
        /// First_UTC and Last_UTC of the latest sol, shown verbatim as the period the data covers.
        /// </summary>
        protected string _WeatherAgeStart { get; set; }
        protected string _WeatherAgeEnd { get; set; }
        protected string _season { get; set; }
        /// <summary>
        /// Temperature, wind and pressure figures are kept as strings taken straight from the JSON;
        /// the converters parse, rescale and write them back, so after a conversion they hold the
        /// newly chosen unit.
        /// </summary>
        protected string _avTemp { get; set; }
        protected string _hiTemp { get; set; }
        protected string _loTemp { get; set; }
        protected string _avWind { get; set; }
        protected string _hiWind { get; set; }
        protected string _loWind { get; set; }
        protected string _avPress { get; set; }
        protected string _hiPress { get; set; }
        protected string _loPress { get; set; }
        /// <summary>
        /// Defaults to F, the enum's first member, which matches the initial _isF flag.
        /// </summary>
        protected _TempTypes _TempType { get; set; }
        /// <summary>
        /// Index into _windType, where 0 is m/s and 1 is km/h; it defaults to 0, which matches the
        /// initial _isMPS flag.
        /// </summary>
        protected int _windSel { get; set; }
        /// <summary>
        /// The unit flags say which unit the stored strings are in now. They start at Fahrenheit
        /// and m/s, so the loaded values count as already being in those units: choosing F or m/s
        /// first changes nothing, and choosing C applies the Fahrenheit-to-Celsius formula.
        /// </summary>
        protected bool _isF { get; set; } = true;
        protected bool _isC { get; set; } = false;
        protected bool _isMPS { get; set; } = true;
        protected bool _isKMPH { get; set; } = false;
        /// <summary>
        /// Labels shown after wind figures, indexed by _windSel; their order must match the option
        /// values "0" and "1".
        /// </summary>
        protected string[] _windType { get; set; } = new string[] { "m/s", "km/h" };

        /// <summary>
        /// All sol keys from the response in their JSON order; only the last one is read.
        /// </summary>
        protected JToken[] _sol_keys { get; set; }
        /// <summary>
        /// Key of the last entry in sol_keys; it is shown on the page and also used to look up that
        /// sol's object.
        /// </summary>
        protected string _LatestSol { get; set; }
        protected JToken[] _Weather { get; set; }

        /// <summary>
        /// Emits the page markup in order. Each sequence number is a fixed literal that Blazor's
        /// diff uses to match nodes across renders, so a new node needs its own unique number that
        /// keeps the order increasing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "text-align:center;");
            builder.AddMarkupContent(2, "\r\n        ");
            builder.AddMarkupContent(3, "<a class=\"backLink\" href=\"/\"><h3>Back</h3></a>\r\n        ");
            builder.AddMarkupContent(4, "<h1 style=\"margin-right:85px;\">Latest mars weather</h1>\r\n        <hr style=\"background-color: #000000;\">\r\n        ");
            builder.AddMarkupContent(5, "<h5 class=\"convertHelp\">Unit conversion</h5>\r\n        ");
            builder.AddMarkupContent(6, "<div class=\"insightPhoto\">\r\n            <img class=\"insightPhoto\" src=\"/Images/inSight-sol10.jpg\">\r\n        </div>\r\n        ");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "convertOr");
            builder.AddMarkupContent(9, "\r\n\r\n\r\n            ");

            // Temperature unit selection
            builder.OpenElement(10, "select");
            builder.AddAttribute(11, "class", "form-control");
            builder.AddAttribute(12, "id", "Selection");
            // Two-way binding. The select shows _TempType, and onchange parses the chosen option
            // value back into the enum, then converts.
            builder.AddAttribute(13, "value", BindConverter.FormatValue(_TempType, null));
            // The binder parses the chosen option's value text into _TempTypes before the lambda
            // runs, so TempTypeCheck already sees the new unit.
            builder.AddAttribute(14, "onchange", EventCallback.Factory.CreateBinder<_TempTypes>(this, value => { _TempType = value; TempTypeCheck(); }, _TempType, null));
            // Marks value as the attribute this onchange event updates, so the renderer keeps the
            // select's shown value in step with _TempType.
            builder.SetUpdatesAttributeName("value");
            builder.AddMarkupContent(15, "\r\n                ");
            builder.OpenElement(16, "option");
            // Clicking an option converts too, where a browser fires it. The unit flags keep a
            // second call from converting twice.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TempTypeCheck));
            builder.AddAttribute(18, "value", _TempTypes.F);
            builder.AddContent(19, "Farenheit");
            builder.CloseElement();
            builder.AddMarkupContent(20, "\r\n                ");
            builder.OpenElement(21, "option");
            builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TempTypeCheck));
            builder.AddAttribute(23, "value", _TempTypes.C);
            builder.AddContent(24, "Celsius");
            builder.CloseElement();
            builder.AddMarkupContent(25, "\r\n            ");
            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n\r\n            ");

            // Wind unit selection
            builder.OpenElement(27, "select");
            builder.AddAttribute(28, "class", "form-control");
            // Formats _windSel as "0" or "1", the same text as the option values below, so the
            // matching option appears selected.
            builder.AddAttribute(29, "value", BindConverter.FormatValue(_windSel, null));
            // Parses "0" or "1" into _windSel, which then indexes _windType, then converts.
            builder.AddAttribute(30, "onchange", EventCallback.Factory.CreateBinder(this, value => { _windSel = value; WindTypeCheck(); }, _windSel, null));
            builder.SetUpdatesAttributeName("value");
            builder.AddMarkupContent(31, "\r\n                ");
            builder.OpenElement(32, "option");
            // As with the temperature options, each click calls WindTypeCheck. The _isMPS/_isKMPH
            // flags make a second call after onchange convert nothing.
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, WindTypeCheck));
            builder.AddAttribute(34, "value", "0");
            builder.AddContent(35, "Meters per second");
            builder.CloseElement();
            builder.AddMarkupContent(36, "\r\n                ");
            builder.OpenElement(37, "option");
            builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, WindTypeCheck));
            builder.AddAttribute(39, "value", "1");
            builder.AddContent(40, "Kilometers per hour");
            builder.CloseElement();
            builder.AddMarkupContent(41, "\r\n            ");
            builder.CloseElement();
            builder.AddMarkupContent(42, "\r\n        ");
            builder.CloseElement();
            builder.AddMarkupContent(43, "\r\n\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(44, "\r\n\r\n");

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "rbotoFont");
            builder.AddMarkupContent(47, "\r\n    ");

            // General data
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "dataStyle");
            builder.AddMarkupContent(50, "\r\n        ");
            builder.OpenElement(51, "p");
            builder.AddContent(52, "Data from : ");
            builder.AddContent(53, _WeatherAgeStart);
            builder.AddContent(54, " to ");
            builder.AddContent(55, _WeatherAgeEnd);
            builder.CloseElement();
            builder.AddMarkupContent(56, "\r\n        ");
            builder.OpenElement(57, "div");
            builder.AddContent(58, "Sol : ");
            builder.AddContent(59, _LatestSol);
            builder.CloseElement();
            builder.AddMarkupContent(60, "\r\n        ");
            builder.OpenElement(61, "div");
            builder.AddContent(62, "Season : ");
            builder.AddContent(63, _season);
            builder.CloseElement();
            builder.AddMarkupContent(64, "\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(65, "\r\n\r\n    ");

            // Temperature data
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "dataStyle");
            builder.AddMarkupContent(68, "\r\n        ");
            builder.AddMarkupContent(69, "<h4>Temperature Data : </h4>\r\n        ");
            builder.OpenElement(70, "div");
            builder.AddContent(71, "Average temperature : ");
            // Convert.ToDecimal turns a null string into 0, so with no data loaded the figures
            // show 0. Math.Round keeps two decimals, so 10.5555… shows as 10.56, while the stored
            // string keeps full precision for later conversions.
            builder.AddContent(72, Math.Round(Convert.ToDecimal(_avTemp), 2));
            builder.AddMarkupContent(73, " °");
            // _TempType.ToString() gives the letter F or C that follows the degree sign.
            builder.AddContent(74, _TempType.ToString());
            builder.CloseElement();
            builder.AddMarkupContent(75, "\r\n        ");
            builder.OpenElement(76, "div");
            builder.AddContent(77, "Highest temperature : ");
            builder.AddContent(78, Math.Round(Convert.ToDecimal(_hiTemp), 2));
            builder.AddMarkupContent(79, " °");
            builder.AddContent(80, _TempType.ToString());
            builder.CloseElement();
            builder.AddMarkupContent(81, "\r\n        ");
            builder.OpenElement(82, "div");
            builder.AddContent(83, "Lowest  temperature : ");
            builder.AddContent(84, Math.Round(Convert.ToDecimal(_loTemp), 2));
            builder.AddMarkupContent(85, " °");
            builder.AddContent(86, _TempType.ToString());
            builder.CloseElement();
            builder.AddMarkupContent(87, "\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(88, "\r\n\r\n    ");

            // Wind data
            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "class", "dataStyle");
            builder.AddMarkupContent(91, "\r\n        ");
            builder.AddMarkupContent(92, "<h4>Wind Data : </h4>\r\n\r\n        ");
            builder.OpenElement(93, "div");
            builder.AddContent(94, "Avarage Wind Speed : ");
            builder.AddContent(95, Math.Round(Convert.ToDecimal(_avWind), 2));
            builder.AddContent(96, " ");
            // _windSel must be 0 or 1 here, because it indexes the two-element _windType.
            builder.AddContent(97, _windType[_windSel]);
            builder.CloseElement();
            builder.AddMarkupContent(98, "\r\n        ");
            builder.OpenElement(99, "div");
            builder.AddContent(100, "Fastest Wind Speed : ");
            builder.AddContent(101, Math.Round(Convert.ToDecimal(_hiWind), 2));
            builder.AddContent(102, " ");
            builder.AddContent(103, _windType[_windSel]);
            builder.CloseElement();
            builder.AddMarkupContent(104, "\r\n        ");
            builder.OpenElement(105, "div");
            builder.AddContent(106, "Slowest Wind Speed : ");
            builder.AddContent(107, Math.Round(Convert.ToDecimal(_loWind), 2));
            builder.AddContent(108, " ");
            builder.AddContent(109, _windType[_windSel]);
            builder.CloseElement();
            builder.AddMarkupContent(110, "\r\n\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(111, "\r\n    ");

            // Pressure data
            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "dataStyle");
            builder.AddMarkupContent(114, "\r\n        ");
            builder.AddMarkupContent(115, "<h4>Pressure Data : </h4>\r\n\r\n        ");
            builder.OpenElement(116, "div");
            builder.AddContent(117, "Avarage Pressure : ");
            builder.AddContent(118, Math.Round(Convert.ToDecimal(_avPress), 2));
            // Pressure has no converter, so it always carries the fixed Pa label.
            builder.AddContent(119, " Pa");
            builder.CloseElement();
            builder.AddMarkupContent(120, "\r\n        ");
            builder.OpenElement(121, "div");
            builder.AddContent(122, "Highest Pressure : ");
            builder.AddContent(123, Math.Round(Convert.ToDecimal(_hiPress), 2));
            builder.AddContent(124, " Pa");
            builder.CloseElement();
            builder.AddMarkupContent(125, "\r\n        ");
            builder.OpenElement(126, "div");
            builder.AddContent(127, "Lowest  Pressure : ");
            builder.AddContent(128, Math.Round(Convert.ToDecimal(_loPress), 2));
            builder.AddContent(129, " Pa");
            builder.CloseElement();
            builder.AddMarkupContent(130, "\r\n\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(131, "\r\n");
            builder.CloseElement();

            builder.AddMarkupContent(132, "\r\n<hr style=\"background-color: #000000;\">\r\n\r\n");
            builder.AddMarkupContent(133, "<div class=\"about\">\r\n    <h3 class=\"about\">About</h3>\r\n    <hr style=\"background-color:#000000;\">\r\n    <p>\r\n        Insight is a Mars lander. It was launched  on 5 May 2018. Its  objective was to place SEIS (seismometer) to measure seismic activity, and HP3 (heat probe) to measure heat flow of the planet. The planned mission duration is 709 sols (mars solar days) or 728 days.\r\n    </p>\r\n    <p>\r\n        The data may NOT be actual, it may sometimes take some time to get new data. Sol is approximately 24 hours, 39 minutes and 35 seconds long.\r\n    </p>\r\n    \r\n</div>\r\n\r\n<hr style=\"background-color: #000000;\">\r\n\r\n");
            builder.AddMarkupContent(134, "<div class=\"location\">\r\n    <h3>Location</h3>\r\n    <hr style=\"background-color: #000000;\">\r\n\r\n    <div>\r\n        <img src=\"/Images/insightmap.jpg\">\r\n    </div>\r\n\r\n</div>");
        }
        
        /// <summary>
        /// Runs before the first render, so the data fields are filled, or left null when there are
        /// no sols, by the time BuildRenderTree reads them. The client has to exist before LoadData
        /// is called.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            _client = new WebClient();
            
            
            LoadData();
        }
        public void Dispose()
        {
            // Releases the client created in OnInitialized.
            _client.Dispose();
        }
        /// <summary>
        /// Downloads the weather JSON synchronously, so the page waits for the response, then
        /// copies the newest sol's figures into the string fields.
        /// </summary>
        private void LoadData()
        {
            // The base address comes from the NasaApi configuration key. A failed request makes
            // DownloadString throw a WebException out of OnInitialized.
            var result = _client.DownloadString($"{Configuration["NasaApi"]}/insight_weather/?api_key=DEMO_KEY&feedtype=json");
            JObject InSightWeather = JObject.Parse(result);
            // With an empty sol_keys array every field stays null, and the page then shows 0 for
            // each figure.
            if (InSightWeather.GetValue("sol_keys").Count() != 0)
            { 
                _sol_keys = InSightWeather["sol_keys"].ToArray();
                // Takes the last key as the latest sol; for example, keys 259 and 260 give 260.
                _LatestSol = _sol_keys[_sol_keys.Length - 1].ToString();

                // Each sol is a top-level property named by its key. It holds First_UTC, Last_UTC,
                // Season and the AT, HWS and PRE objects, each of which has av, mx and mn.
                _WeatherAgeStart = InSightWeather[_LatestSol]["First_UTC"].ToString();
                _WeatherAgeEnd = InSightWeather[_LatestSol]["Last_UTC"].ToString();

                // AT feeds the temperature fields, HWS the wind fields and PRE the pressure
                // fields; av, mx and mn map to the average, highest and lowest figure.
                _avTemp = InSightWeather[_LatestSol]["AT"]["av"].ToString();
                _hiTemp = InSightWeather[_LatestSol]["AT"]["mx"].ToString();
                _loTemp = InSightWeather[_LatestSol]["AT"]["mn"].ToString();

                _avWind = InSightWeather[_LatestSol]["HWS"]["av"].ToString();
                _hiWind = InSightWeather[_LatestSol]["HWS"]["mx"].ToString();
                _loWind = InSightWeather[_LatestSol]["HWS"]["mn"].ToString();

                _avPress = InSightWeather[_LatestSol]["PRE"]["av"].ToString();
                _hiPress = InSightWeather[_LatestSol]["PRE"]["mx"].ToString();
                _loPress = InSightWeather[_LatestSol]["PRE"]["mn"].ToString();

                _season = InSightWeather[_LatestSol]["Season"].ToString();
            }
        }
        /// <summary>
        /// Called from the select's onchange and from each option's onclick; it converts the wind
        /// figures to the unit at _windSel and re-renders.
        /// </summary>
        private void WindTypeCheck()
        {
            if (_windSel == 0)
            {
                mps();
                // Queues a re-render so the converted figures and the new label appear.
                StateHasChanged();
            }
            if (_windSel == 1)
            {
                kmph();
                StateHasChanged();
            }
        }
        /// <summary>
        /// Converts the stored wind strings from km/h to m/s unless they are already in m/s.
        /// Dividing by 3.6 is written as * 5 / 18, so 36 km/h gives 10 m/s.
        /// </summary>
        private void mps()
        {
            if (!_isMPS)
            {
                _avWind = Convert.ToString(Convert.ToDecimal(_avWind) * 5 / 18);
                _hiWind = Convert.ToString(Convert.ToDecimal(_hiWind) * 5 / 18);
                _loWind = Convert.ToString(Convert.ToDecimal(_loWind) * 5 / 18);

                // The flags flip only after all three values are rewritten, so the next call knows
                // the current unit.
                _isKMPH = false;
                _isMPS = true;
            }
        }
        /// <summary>
        /// Inverse of mps: it multiplies by 18 / 5, so 10 m/s gives 36 km/h. It does nothing when
        /// the values are already in km/h.
        /// </summary>
        private void kmph()
        {
            if (!_isKMPH)
            {
                _avWind = Convert.ToString(Convert.ToDecimal(_avWind) * 18 / 5);
                _hiWind = Convert.ToString(Convert.ToDecimal(_hiWind) * 18 / 5);
                _loWind = Convert.ToString(Convert.ToDecimal(_loWind) * 18 / 5);

                _isKMPH = true;
                _isMPS = false;
            }
        }

        /// <summary>
        /// Works like WindTypeCheck for temperature. It compares the enum's name, so exactly one
        /// branch runs, for F or for C.
        /// </summary>
        private void TempTypeCheck()
        {
            if (_TempType.ToString() == "F")
            {
                Farenheit();
                StateHasChanged();
            }
            if (_TempType.ToString() == "C")
            {
                Celsius();
                StateHasChanged();
            }

        }
        /// <summary>
        /// Converts the stored temperatures to Fahrenheit unless they already are, so 10 gives 10 *
        /// 9 / 5 + 32 = 50.
        /// </summary>
        private void Farenheit()
        {
            if (!_isF)
            {
                _avTemp = Convert.ToString((Convert.ToDecimal(_avTemp) * 9 / 5) + 32);
                _hiTemp = Convert.ToString((Convert.ToDecimal(_hiTemp) * 9 / 5) + 32);
                _loTemp = Convert.ToString((Convert.ToDecimal(_loTemp) * 9 / 5) + 32);
                _isC = false;
                _isF = true;
            }
        }
        /// <summary>
        /// Inverse of Farenheit: (50 - 32) * 5 / 9 = 10. Decimal division can leave long fractions,
        /// such as 1 giving -17.2222…, which the display rounds to two places.
        /// </summary>
        private void Celsius()
        {
            if (!_isC)
            {
                _avTemp = Convert.ToString((Convert.ToDecimal(_avTemp) - 32) * 5 / 9);
                _hiTemp = Convert.ToString((Convert.ToDecimal(_hiTemp) - 32) * 5 / 9);
                _loTemp = Convert.ToString((Convert.ToDecimal(_loTemp) - 32) * 5 / 9);
                _isF = false;
                _isC = true;
            }
        }
        /// <summary>
        /// Member order sets the default: F is 0, so a new page starts in Fahrenheit.
        /// </summary>
        protected enum _TempTypes
        {
            F,
            C
        }
    }
}
