// Stand-in for the NASA open API: the two calls that NasaApi's pages make, each answer computed
// from the files in the data folder (setting Data, by default this project's data/).
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var data = app.Configuration["Data"] ?? Path.Combine(app.Environment.ContentRootPath, "data");
JsonNode Read(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, name)));

// The picture of the day: the newest entry, by date.
app.MapGet("/planetary/apod", () =>
    Results.Text(Read("apod.json").AsArray().MaxBy(entry => (string)entry["date"]).ToJsonString(), "application/json"));

// The InSight feed: the last seven sols in ascending order, each sol's object under its key.
app.MapGet("/insight_weather/", () =>
{
    var sols = Read("insight_weather.json").AsObject();
    var keys = sols.Select(sol => sol.Key).OrderBy(int.Parse).TakeLast(7).ToArray();
    var feed = new JsonObject { ["sol_keys"] = new JsonArray(keys.Select(key => JsonValue.Create(key)).ToArray()) };
    foreach (var key in keys)
    {
        feed[key] = sols[key].DeepClone();
    }
    return Results.Text(feed.ToJsonString(), "application/json");
});

app.Run();
