// Stands in for the app backend's read-only routes: countries and states, event search and suggestions,
// performer, venue and location event lists, images, the main feed, places, and the page customisations
// and web-view scripts.
using System.Text.Json.Nodes;

namespace ObneRia.Backend;

sealed partial class Api
{
    static JsonArray Array(IEnumerable<JsonNode> nodes) => new(nodes.ToArray());

    IResult GetCountries(Call c) => Ok(catalog.Countries.DeepClone());

    IResult GetStateProvinces(Call c)
    {
        var iso = S(c.Body, "countryISO");
        return Ok(Array(catalog.StateProvinces.Where(s => string.Equals((string)s["countryISO"], iso, StringComparison.OrdinalIgnoreCase)).Select(s => (JsonNode)new JsonObject
        {
            ["id"] = s["id"].DeepClone(), ["stateProvinceAbbreviation"] = s["stateProvinceAbbreviation"].DeepClone(),
            ["stateProvinceName"] = s["stateProvinceName"].DeepClone(), ["country"] = catalog.Country((string)s["countryISO"]).DeepClone(),
        })));
    }

    /// <summary>
    /// Upcoming events matching q (all words, in the event, performer, venue or city name), under
    /// categoryFilter, and within reach of geoFilter "nearby(lat, lon)" (then nearest first), one page of perPage.
    /// </summary>
    JsonObject PagedEvents(JsonObject request)
    {
        var page = Math.Max(1, I(request, "page"));
        var perPage = I(request, "perPage") > 0 ? I(request, "perPage") : 10;
        var category = S(request, "categoryFilter");
        var near = Catalog.ParseNearby(S(request, "geoFilter"));
        var hits = catalog.Upcoming
            .Where(e => catalog.Matches(e, S(request, "q")) && (string.IsNullOrEmpty(category) || e.Category.StartsWith(category, StringComparison.OrdinalIgnoreCase)))
            .Select(e => (Event: e, Km: near is var (lat, lon) ? catalog.Km(e, lat, lon) : (double?)null))
            .Where(x => x.Km == null || x.Km <= Catalog.NearbyKm)
            .OrderBy(x => x.Km ?? 0).ToList();
        var results = hits.Skip((page - 1) * perPage).Take(perPage).Select(x => (JsonNode)catalog.EventJson(x.Event, x.Km)).ToArray();
        return new JsonObject
        {
            ["page"] = page, ["count"] = results.Length, ["totalCount"] = hits.Count,
            ["_links"] = new JsonArray(), ["facets"] = new JsonArray(), ["results"] = new JsonArray(results),
        };
    }

    IResult SearchEvent(Call c) => Ok(PagedEvents(c.Body));

    IResult SearchSuggestionV2(Call c)
    {
        var q = S(c.Body, "q");
        JsonObject Group(IEnumerable<JsonNode> results)
        {
            var list = results.ToArray();
            return new JsonObject { ["totalResultCount"] = list.Length, ["results"] = new JsonArray(list) };
        }
        var performers = B(c.Body, "showPerformers") ? catalog.Performers.Where(p => Catalog.Matches(q, p.Name)) : Enumerable.Empty<Performer>();
        var venues = B(c.Body, "showVenues") ? catalog.Venues.Where(v => Catalog.Matches(q, v.Name, catalog.City(v.CityId).Name)) : Enumerable.Empty<Venue>();
        return Ok(new JsonObject
        {
            ["events"] = PagedEvents(c.Body),
            ["performers"] = Group(performers.Select(p => (JsonNode)new JsonObject { ["id"] = p.Id, ["name"] = p.Name, ["eventCount"] = catalog.Upcoming.Count(e => e.PerformerIds.Contains(p.Id)) })),
            ["venues"] = Group(venues.Select(v =>
            {
                var city = catalog.City(v.CityId);
                return (JsonNode)new JsonObject
                {
                    ["id"] = v.Id, ["name"] = v.Name, ["city"] = city.Name, ["state"] = catalog.StateAbbreviation(city),
                    ["country"] = city.CountryISO, ["postalCode"] = city.PostalCode,
                };
            })),
            ["cities"] = Group(catalog.Cities.Where(city => Catalog.Matches(q, city.Name)).Select(city => (JsonNode)new JsonObject
            {
                ["id"] = city.Id, ["name"] = city.Name, ["state"] = catalog.StateAbbreviation(city),
                ["country"] = city.CountryISO, ["latitude"] = city.Latitude, ["longitude"] = city.Longitude, ["postalCode"] = city.PostalCode,
            })),
        });
    }

    IResult GetEventById(Call c)
    {
        var e = catalog.Event(I(c.Body, "eventId"));
        return e == null ? Fail(404, "EVENT_NOT_FOUND", "No event has this id") : Ok(catalog.EventJson(e));
    }

    IResult GetPerformersEvents(Call c)
    {
        var id = I(c.Body, "PerformerId");
        return catalog.Performer(id) == null
            ? Fail(404, "PERFORMER_NOT_FOUND", "No performer has this id")
            : Ok(Array(catalog.Upcoming.Where(e => e.PerformerIds.Contains(id)).Select(e => (JsonNode)catalog.EventJson(e))));
    }

    IResult GetVenuesEvents(Call c)
    {
        var id = I(c.Body, "VenueId");
        return catalog.Venue(id) == null
            ? Fail(404, "VENUE_NOT_FOUND", "No venue has this id")
            : Ok(Array(catalog.Upcoming.Where(e => e.VenueId == id).Select(e => (JsonNode)catalog.EventJson(e))));
    }

    /// <summary>Upcoming events within withinKM of the location, nearest first.</summary>
    IResult GetEventsFromLocation(Call c)
    {
        var location = O(c.Body, "location");
        var lat = D(location, "latitude") ?? 0;
        var lon = D(location, "longitude") ?? 0;
        return Ok(Array(catalog.Upcoming
            .Select(e => (Event: e, Km: catalog.Km(e, lat, lon)))
            .Where(x => x.Km <= I(c.Body, "withinKM")).OrderBy(x => x.Km)
            .Select(x => (JsonNode)catalog.EventJson(x.Event, x.Km))));
    }

    /// <summary>The image of the performer (performer_id) or else of the venue (venue_id).</summary>
    IResult GetImage(Call c)
    {
        var image = catalog.Performer(I(c.Body, "performer_id"))?.Image ?? catalog.Venue(I(c.Body, "venue_id"))?.Image;
        if (image == null)
        {
            return Fail(404, "IMAGE_NOT_FOUND", "No performer or venue has this id");
        }
        var reply = (JsonObject)c.Body.DeepClone();
        reply["image"] = image;
        return Ok(reply);
    }

    IResult GetFeedSegments(Call c) => Ok(catalog.Feed["feedSegments"].DeepClone());

    /// <summary>The feed types of the segment asked for (all when none is).</summary>
    IResult GetFeedTypes(Call c)
    {
        var segment = S(O(c.Body, "feedSegment"), "Name");
        return Ok(Array(catalog.Feed["feedTypes"].AsArray()
            .Where(t => segment == null || string.Equals((string)t["segment"], segment, StringComparison.OrdinalIgnoreCase))
            .Select(t =>
            {
                var type = (JsonObject)t.DeepClone();
                type.Remove("segment");
                return (JsonNode)type;
            })));
    }

    /// <summary>
    /// The feed's event items: upcoming events under the category path, nearest to the location first (soonest first
    /// when there is none; the app sends latitude and longitude 0 for none), as feed items.
    /// </summary>
    JsonArray FeedEvents(string category, JsonObject location)
    {
        var lat = D(location, "latitude") ?? 0;
        var lon = D(location, "longitude") ?? 0;
        var events = catalog.Upcoming.Where(e => e.Category.StartsWith(category ?? "", StringComparison.OrdinalIgnoreCase));
        if (lat != 0 || lon != 0)
        {
            events = events.OrderBy(e => catalog.Km(e, lat, lon));
        }
        return Array(events.Select(e =>
        {
            var venue = catalog.Venue(e.VenueId);
            var city = catalog.City(venue.CityId);
            return (JsonNode)new JsonObject
            {
                ["imageUrl"] = catalog.Performer(e.PerformerIds[0]).Image,
                ["description"] = $"{venue.Name}, {city.Name}, {catalog.StateAbbreviation(city)}",
                ["date"] = e.Date.ToString("s"), ["name"] = e.Name, ["link"] = e.Id.ToString(),
            };
        }));
    }

    IResult GetFeedItems(Call c) => Ok(FeedEvents(S(c.Body, "path"), O(c.Body, "location")));

    /// <summary>A Blog sub-segment lists its posts from the feed data; any other lists the events of its category.</summary>
    IResult GetFeedItemsFromFeedSubsegment(Call c)
    {
        var name = S(O(c.Body, "elementId"), "Name");
        var subSegment = catalog.Feed["feedSegments"].AsArray().SelectMany(f => f["segments"].AsArray()).SelectMany(s => s["subSegments"].AsArray())
            .FirstOrDefault(s => (string)s["name"] == name);
        if (subSegment == null)
        {
            return Fail(404, "SUBSEGMENT_NOT_FOUND", "No feed subsegment has this name");
        }
        var items = (string)subSegment["type"] == "Blog"
            ? catalog.Feed["blogPosts"][name]?.DeepClone() ?? new JsonArray()
            : FeedEvents((string)subSegment["category"], O(c.Body, "geolocation"));
        return Ok(new JsonObject { ["feedItems"] = items, ["type"] = (string)subSegment["type"] });
    }

    IResult SearchLocation(Call c) =>
        Ok(Array(catalog.Cities.Where(city => Catalog.Matches(S(c.Body, "searchText"), city.Name)).Select(city => (JsonNode)catalog.LocationJson(city))));

    IResult GetLocationFromCoordinates(Call c)
    {
        var lat = D(c.Body, "lat") ?? 0;
        var lon = D(c.Body, "lon") ?? 0;
        return Ok(catalog.LocationJson(catalog.Cities.MinBy(city => Catalog.Km(lat, lon, city.Latitude, city.Longitude))));
    }

    /// <summary>Every page's customisations, or none when the app already has the current version.</summary>
    IResult GetAllCustomizedUIObjects(Call c)
    {
        var version = (int)catalog.Ui["customizableUIVersion"];
        return Ok(new JsonObject
        {
            ["customizableUIVersion"] = version,
            ["objectsResponses"] = I(c.Body, "customizableUIVersion") == version ? new JsonArray() : catalog.Ui["objectsResponses"].DeepClone(),
        });
    }

    JsonObject PageObjects(string pageName) =>
        catalog.Ui["objectsResponses"].AsArray().Select(p => p.AsObject()).FirstOrDefault(p => (string)p["pageName"] == pageName);

    /// <summary>A page without customisations has an empty set.</summary>
    IResult GetPageCustomizedUIObjects(Call c)
    {
        var pageName = S(c.Body, "pageName");
        return Ok(PageObjects(pageName)?.DeepClone() ?? new JsonObject { ["pageName"] = pageName, ["customizableObjects"] = new JsonObject() });
    }

    /// <summary>Stores the page's customisations (sent as JSON text or object) and raises the version.</summary>
    IResult CreatePageCustomizedUIObjects(Call c)
    {
        var pageName = S(c.Body, "pageName");
        var objects = c.Body["customizableObjects"] is JsonValue text ? JsonNode.Parse((string)text) : c.Body["customizableObjects"]?.DeepClone();
        if (pageName == null || objects is not JsonObject)
        {
            return Fail(400, "INVALID_OBJECTS", "pageName and customizableObjects are required");
        }
        var all = catalog.Ui["objectsResponses"].AsArray();
        if (PageObjects(pageName) is JsonObject old)
        {
            all.Remove(old);
        }
        all.Add(new JsonObject { ["pageName"] = pageName, ["customizableObjects"] = objects });
        catalog.Ui["customizableUIVersion"] = (int)catalog.Ui["customizableUIVersion"] + 1;
        return Results.Ok();
    }

    IResult GetBootstrapScript(Call c)
    {
        var script = catalog.Ui["bootstrapScripts"][S(c.Body, "pageName") ?? ""];
        return script == null ? Fail(404, "PAGE_NOT_FOUND", "No script for this page") : Ok(new JsonObject { ["script"] = script.DeepClone() });
    }
}
