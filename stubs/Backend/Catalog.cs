// Stands in for the app backend's catalog database: reads the data files in Data/ (countries, events with
// venues, performers and ticket groups, feed, membership offer, page customisations) and builds the event
// objects the app reads from them.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ObneRia.Backend;

sealed class City { public int Id { get; set; } public string Name { get; set; } public int StateProvinceId { get; set; } public string CountryISO { get; set; } public double Latitude { get; set; } public double Longitude { get; set; } public string PostalCode { get; set; } }
sealed class Venue { public int Id { get; set; } public string Name { get; set; } public int CityId { get; set; } public string Address { get; set; } public double Latitude { get; set; } public double Longitude { get; set; } public string Image { get; set; } }
sealed class Performer { public int Id { get; set; } public string Name { get; set; } public string Image { get; set; } }
sealed class Category { public string Path { get; set; } public string Name { get; set; } }
sealed class EventData { public int Id { get; set; } public string Name { get; set; } public DateTime Date { get; set; } public string TimeZone { get; set; } public int VenueId { get; set; } public int[] PerformerIds { get; set; } public string Category { get; set; } }
sealed class TicketGroup { public int TgID { get; set; } public int EventId { get; set; } public string TgUserSec { get; set; } public string TgUserRow { get; set; } public int TgQty { get; set; } public double TgPrice { get; set; } public double TgPriceSlash { get; set; } public string TgNotes { get; set; } public string Delivery { get; set; } public int[] Splits { get; set; } }

sealed class Catalog
{
    /// <summary>How far "nearby(lat, lon)" reaches.</summary>
    public const double NearbyKm = 100;

    public JsonArray Countries, StateProvinces;
    public List<City> Cities;
    public List<Venue> Venues;
    public List<Performer> Performers;
    public List<Category> Categories;
    public List<EventData> Events;
    public List<TicketGroup> TicketGroups;
    public JsonObject Feed, Membership, Ui;

    public static Catalog Load(string dir)
    {
        JsonObject Read(string file) => (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(dir, file)));
        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        var countries = Read("countries.json");
        var events = Read("events.json");
        return new Catalog
        {
            Countries = countries["countries"].AsArray(), StateProvinces = countries["stateProvinces"].AsArray(),
            Cities = events["cities"].Deserialize<List<City>>(options), Venues = events["venues"].Deserialize<List<Venue>>(options),
            Performers = events["performers"].Deserialize<List<Performer>>(options), Categories = events["categories"].Deserialize<List<Category>>(options),
            Events = events["events"].Deserialize<List<EventData>>(options), TicketGroups = events["ticketGroups"].Deserialize<List<TicketGroup>>(options),
            Feed = Read("feed.json"), Membership = Read("membership.json"), Ui = Read("ui.json"),
        };
    }

    public EventData Event(int id) => Events.FirstOrDefault(e => e.Id == id);
    public Venue Venue(int id) => Venues.FirstOrDefault(v => v.Id == id);
    public City City(int id) => Cities.First(c => c.Id == id);
    public Performer Performer(int id) => Performers.FirstOrDefault(p => p.Id == id);
    public JsonObject StateProvince(int id) => StateProvinces.Select(s => s.AsObject()).First(s => (int)s["id"] == id);
    public JsonObject Country(string iso) => Countries.Select(c => c.AsObject()).First(c => (string)c["countryISOCode"] == iso);

    /// <summary>Events that have not happened yet, soonest first: the only ones on sale and so the only ones searched.</summary>
    public IEnumerable<EventData> Upcoming => Events.Where(e => e.Date >= DateTime.Now).OrderBy(e => e.Date);

    /// <summary>"*" or nothing matches everything; otherwise every word of query must be in one of the texts.</summary>
    public static bool Matches(string query, params string[] texts)
    {
        if (string.IsNullOrWhiteSpace(query) || query.Trim() == "*")
        {
            return true;
        }
        var all = string.Join(" ", texts);
        return query.Split(' ', StringSplitOptions.RemoveEmptyEntries).All(w => all.Contains(w, StringComparison.OrdinalIgnoreCase));
    }

    public bool Matches(EventData e, string query)
    {
        var venue = Venue(e.VenueId);
        return Matches(query, new[] { e.Name, venue.Name, City(venue.CityId).Name }.Concat(e.PerformerIds.Select(p => Performer(p).Name)).ToArray());
    }

    /// <summary>Great-circle distance in kilometres.</summary>
    public static double Km(double lat1, double lon1, double lat2, double lon2)
    {
        double Rad(double d) => d * Math.PI / 180;
        var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Sqrt(a));
    }

    /// <summary>Kilometres from the point to the event's venue.</summary>
    public double Km(EventData e, double lat, double lon)
    {
        var venue = Venue(e.VenueId);
        return Km(lat, lon, venue.Latitude, venue.Longitude);
    }

    /// <summary>The abbreviation of the city's state or province, e.g. "TX".</summary>
    public string StateAbbreviation(City c) => (string)StateProvince(c.StateProvinceId)["stateProvinceAbbreviation"];

    /// <summary>Reads "nearby(30.27, -97.74)"; null when absent or not in that form.</summary>
    public static (double Lat, double Lon)? ParseNearby(string filter)
    {
        var m = Regex.Match(filter ?? "", @"nearby\(\s*(-?[\d.]+)\s*,\s*(-?[\d.]+)\s*\)");
        return m.Success ? (double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)) : null;
    }

    static JsonObject Text(string name) => new() { ["name"] = name };

    public JsonObject EventJson(EventData e, double? distanceKm = null)
    {
        var venue = Venue(e.VenueId);
        var city = City(venue.CityId);
        var category = Categories.First(c => c.Path == e.Category);
        var groups = TicketGroups.Where(t => t.EventId == e.Id).ToList();
        var en = CultureInfo.GetCultureInfo("en-US");
        var json = new JsonObject
        {
            ["id"] = e.Id,
            ["date"] = new JsonObject
            {
                ["date"] = e.Date.ToString("yyyy-MM-dd"), ["time"] = e.Date.ToString("HH:mm"), ["datetime"] = e.Date.ToString("s"), ["weekday"] = (int)e.Date.DayOfWeek,
                ["text"] = new JsonObject { ["date"] = e.Date.ToString("ddd, MMM d", en), ["time"] = e.Date.ToString("h:mm tt", en) }, ["timeZone"] = e.TimeZone,
            },
            ["text"] = Text(e.Name),
            ["geoLocation"] = new JsonObject { ["latitude"] = venue.Latitude, ["longitude"] = venue.Longitude },
            ["venue"] = new JsonObject { ["id"] = venue.Id, ["text"] = Text(venue.Name) },
            ["city"] = new JsonObject { ["id"] = city.Id, ["text"] = Text(city.Name) },
            ["stateProvince"] = new JsonObject { ["id"] = city.StateProvinceId, ["text"] = Text((string)StateProvince(city.StateProvinceId)["stateProvinceName"]) },
            ["country"] = new JsonObject { ["alphaCode"] = city.CountryISO, ["text"] = Text((string)Country(city.CountryISO)["countryName"]) },
            ["defaultCategory"] = new JsonObject { ["path"] = category.Path, ["depth"] = category.Path.Split('/').Length, ["text"] = Text(category.Name) },
            ["performers"] = new JsonArray(e.PerformerIds.Select(id => (JsonNode)new JsonObject { ["id"] = id, ["name"] = Performer(id).Name }).ToArray()),
            ["_metadata"] = new JsonObject { ["ticketCount"] = groups.Sum(g => g.TgQty), ["hasTickets"] = groups.Count > 0 },
        };
        if (groups.Count > 0)
        {
            var low = groups.Min(g => g.TgPrice);
            json["lowPrice"] = new JsonObject { ["value"] = low, ["currencyCode"] = "USD", ["text"] = new JsonObject { ["formatted"] = low.ToString("C", en) } };
        }
        if (distanceKm != null)
        {
            json["distance"] = Math.Round(distanceKm.Value, 1);
        }
        return json;
    }

    /// <summary>A city as the app's Location: Id, region_code, city, latitude, longitude, country_code.</summary>
    public JsonObject LocationJson(City c) => new()
    {
        ["Id"] = c.Id, ["region_code"] = StateAbbreviation(c), ["city"] = c.Name,
        ["latitude"] = c.Latitude, ["longitude"] = c.Longitude, ["country_code"] = c.CountryISO,
    };
}
