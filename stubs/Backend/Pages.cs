// Stands in for the web pages the app shows in its web views: the event's ticket page (/maps), the
// checkout page (/checkout, whose form places the order) and the e-mail verification link (/verify-email).
// Each page tells the app what it shows through the app's "android" script interface (postMessage).
using System.Globalization;
using System.Net;
using System.Text.Json.Nodes;

namespace ObneRia.Backend;

sealed partial class Api
{
    static IResult Page(string title, string body, JsonObject message = null) => Results.Content(
        $"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head>\n<body>\n<h1>{WebUtility.HtmlEncode(title)}</h1>\n{body}\n" +
        (message == null ? "" : $"<script>if (window.android) android.postMessage(JSON.stringify({message.ToJsonString()}));</script>\n") +
        "</body></html>\n", "text/html; charset=utf-8");

    static string Money(double value) => value.ToString("C", CultureInfo.GetCultureInfo("en-US"));

    void MapPages(WebApplication app)
    {
        app.MapGet("/maps", (int? eventId) =>
        {
            lock (store)
            {
                var e = catalog.Event(eventId ?? 0);
                if (e == null)
                {
                    return Page("Event not found", "<p>No event has this id.</p>", new JsonObject { ["cmd"] = "noEvent" });
                }
                var venue = catalog.Venue(e.VenueId);
                var groups = e.Date < DateTime.Now ? new List<TicketGroup>() : catalog.TicketGroups.Where(t => t.EventId == e.Id).ToList();
                var heading = $"<p>{e.Date:f} at {WebUtility.HtmlEncode(venue.Name)}, {WebUtility.HtmlEncode(catalog.City(venue.CityId).Name)}</p>";
                if (groups.Count == 0)
                {
                    return Page(e.Name, heading + "<p>No tickets are on sale.</p>", new JsonObject { ["cmd"] = "noTickets" });
                }
                var rows = string.Concat(groups.Select(t =>
                    $"<li>Section {WebUtility.HtmlEncode(t.TgUserSec)}, row {WebUtility.HtmlEncode(t.TgUserRow)}: {t.TgQty} at {Money(t.TgPrice)} ({WebUtility.HtmlEncode(t.Delivery)})</li>"));
                var tickets = new JsonArray(groups.Select(t => (JsonNode)new JsonObject
                {
                    ["tgID"] = t.TgID, ["tgUserSec"] = t.TgUserSec, ["section"] = new JsonObject { ["name"] = t.TgUserSec }, ["tgUserRow"] = t.TgUserRow,
                    ["tgQty"] = t.TgQty, ["tgPrice"] = t.TgPrice, ["tgPriceSlash"] = t.TgPriceSlash, ["tgNotes"] = t.TgNotes,
                    ["splits"] = new JsonArray(t.Splits.Select(s => (JsonNode)s).ToArray()),
                }).ToArray());
                var quantities = groups.SelectMany(t => t.Splits).Distinct().OrderBy(q => q).ToList();
                JsonObject Delivery(string kind) => new() { ["isAvailable"] = groups.Any(t => t.Delivery == kind), ["value"] = kind };
                var message = new JsonObject
                {
                    ["cmd"] = "initialize", ["tickets"] = tickets,
                    ["currentFilterOption"] = new JsonObject { ["minPrice"] = (int)groups.Min(t => t.TgPrice), ["maxPrice"] = (int)Math.Ceiling(groups.Max(t => t.TgPrice)), ["deliveryTypeFilters"] = new JsonArray() },
                    ["deliveryTypeFilterOptions"] = new JsonObject
                    {
                        ["eTickets"] = Delivery("eTicket"), ["instantDownload"] = Delivery("Instant Download"),
                        ["localPickup"] = Delivery("Local Pickup"), ["mobileEntry"] = Delivery("Mobile Entry"),
                    },
                    ["quantityFilterOptions"] = new JsonArray(quantities.Select(q => (JsonNode)new JsonObject { ["value"] = q, ["displayValue"] = q.ToString() }).ToArray()),
                    ["sortOptions"] = new JsonArray(new JsonObject { ["name"] = "Price Low to High" }, new JsonObject { ["name"] = "Price High to Low" }),
                };
                return Page(e.Name, heading + $"<ul>{rows}</ul>", message);
            }
        });

        app.MapGet("/checkout", (int? ticketGroupId, int? quantity) =>
        {
            lock (store)
            {
                var tg = catalog.TicketGroups.FirstOrDefault(t => t.TgID == ticketGroupId);
                if (tg == null || catalog.Event(tg.EventId).Date < DateTime.Now)
                {
                    return Page("Tickets not available", "<p>These tickets are no longer on sale.</p>", new JsonObject { ["cmd"] = "debug", ["info"] = "ticket group not on sale" });
                }
                var count = AllowedQuantity(tg, quantity ?? 0) ? quantity.Value : tg.Splits.First();
                var e = catalog.Event(tg.EventId);
                var body = $"<p>{WebUtility.HtmlEncode(e.Name)}, {e.Date:f}, {WebUtility.HtmlEncode(catalog.Venue(e.VenueId).Name)}</p>\n" +
                           $"<p>Section {WebUtility.HtmlEncode(tg.TgUserSec)}, row {WebUtility.HtmlEncode(tg.TgUserRow)}: {count} x {Money(tg.TgPrice)} = {Money(tg.TgPrice * count)}</p>\n" +
                           $"<form method=\"post\" action=\"/checkout\"><input type=\"hidden\" name=\"ticketGroupId\" value=\"{tg.TgID}\">" +
                           $"<input type=\"hidden\" name=\"quantity\" value=\"{count}\"><button type=\"submit\">Place order</button></form>";
                return Page("Checkout", body, new JsonObject { ["cmd"] = "initialize", ["status"] = "ready" });
            }
        });

        app.MapPost("/checkout", async (HttpContext http) =>
        {
            var form = await http.Request.ReadFormAsync();
            lock (store)
            {
                var tg = catalog.TicketGroups.FirstOrDefault(t => t.TgID.ToString() == form["ticketGroupId"]);
                if (tg == null || catalog.Event(tg.EventId).Date < DateTime.Now || !int.TryParse(form["quantity"], out var count) || !AllowedQuantity(tg, count))
                {
                    return Page("Order not placed", "<p>These tickets cannot be bought in this quantity.</p>");
                }
                var order = new OrderRecord { OrderId = store.NextId(), TicketGroupId = tg.TgID, Quantity = count, Total = tg.TgPrice * count, OrderDate = DateTime.Now };
                store.PendingOrders[order.OrderId] = order;
                return Page("Thank you", $"<p>Order {order.OrderId} is placed: {Money(order.Total)}.</p>",
                    new JsonObject { ["cmd"] = "finish", ["orderNumber"] = order.OrderId, ["orderTotal"] = order.Total.ToString("0.00", CultureInfo.InvariantCulture) });
            }
        });

        app.MapGet("/verify-email", (string token) =>
        {
            lock (store)
            {
                var user = store.Users.FirstOrDefault(u => u.VerifyToken != null && u.VerifyToken == token);
                if (user == null)
                {
                    return Page("Link expired", "<p>This verification link is not valid.</p>");
                }
                user.EmailVerified = true;
                user.VerifyToken = null;
                return Page("E-mail verified", $"<p>{WebUtility.HtmlEncode(user.Email)} is verified.</p>");
            }
        });
    }
}
