// Stands in for the web pages the app shows in its web views: the event's ticket page (/maps), the
// checkout page (/checkout, whose form places the order) and the e-mail verification link (/verify-email).
// Each page tells the app what it shows through the app's "android" script interface (postMessage).
// There is no browser here, so these are also the messages to paste after `js ` in the device stand-in.
// For event 101 (/maps?eventId=101) and its ticket group 5001 they are, one message a line:
// /maps (the page sends initialize, noTickets or noEvent; the map and its filters are not rebuilt, so
// ticketsReloaded, filtersReloaded and noMap are only pasted):
//   {"cmd":"initialize","tickets":[{"tgID":5002,"tgUserSec":"Balcony 204","section":{"name":"Balcony 204"},"tgUserRow":"C","tgQty":2,"quantityText":"2 tickets","tgPrice":49.5,"tgPriceSlash":60,"tgNotes":"","tgDlvOpt":{"eTickets":false,"instantDownload":false,"localPickup":false,"mobileEntry":true},"splits":[2]},{"tgID":5001,"tgUserSec":"Floor A","section":{"name":"Floor A"},"tgUserRow":"12","tgQty":4,"quantityText":"4 tickets","tgPrice":85,"tgPriceSlash":0,"tgNotes":"Standing room","tgDlvOpt":{"eTickets":true,"instantDownload":false,"localPickup":false,"mobileEntry":false},"splits":[1,2,4]}],"currentFilterOption":{"deliveryTypeFilters":["Mobile Entry","eTicket"],"minPrice":49,"maxPrice":85,"quantityFilter":{"value":0,"displayValue":"Any"},"sortType":{"name":"Price Low to High"}},"deliveryTypeFilterOptions":{"eTickets":{"isAvailable":true,"value":"eTicket"},"instantDownload":{"isAvailable":false,"value":"Instant Download"},"localPickup":{"isAvailable":false,"value":"Local Pickup"},"mobileEntry":{"isAvailable":true,"value":"Mobile Entry"}},"quantityFilterOptions":[{"value":0,"displayValue":"Any"},{"value":1,"displayValue":"1"},{"value":2,"displayValue":"2"},{"value":3,"displayValue":"3"},{"value":4,"displayValue":"4+"}],"sortOptions":[{"name":"Price Low to High"},{"name":"Price High to Low"}]}
//   {"cmd":"ticketsReloaded","tickets":[{"tgID":5001,"tgUserSec":"Floor A","section":{"name":"Floor A"},"tgUserRow":"12","tgQty":4,"quantityText":"4 tickets","tgPrice":85,"tgPriceSlash":0,"tgNotes":"Standing room","tgDlvOpt":{"eTickets":true,"instantDownload":false,"localPickup":false,"mobileEntry":false},"splits":[1,2,4]}]}
//   {"cmd":"filtersReloaded","currentFilterOption":{"deliveryTypeFilters":["eTicket"],"minPrice":49,"maxPrice":85,"quantityFilter":{"value":2,"displayValue":"2"},"sortType":{"name":"Price Low to High"}},"quantityFilterOptions":[{"value":0,"displayValue":"Any"},{"value":1,"displayValue":"1"},{"value":2,"displayValue":"2"},{"value":3,"displayValue":"3"},{"value":4,"displayValue":"4+"}]}
//   {"cmd":"noTickets"}
//   {"cmd":"noEvent"}
//   {"cmd":"noMap"}
// /checkout?ticketGroupId=5001&quantity=2 (once the app has run its bootstrap script, the page sends initialize:
// "ready" when that script gives it the user's sign-in (window.appLogin.email, a logged-in user with login
// required), else "readySkipLoggedIn" (a guest checkout); or debug; its form's answer sends finish with the
// order it placed; the sign-in steps are not rebuilt, so those are only pasted):
//   {"cmd":"initialize","status":"readySkipLoggedIn"}   (or "ready"; the app also knows "requireLogIn")
//   {"cmd":"loggingin"}
//   {"cmd":"loginStatus","status":"success"}   (or "recaptcha", "fail")
//   {"cmd":"iframe_message","data":"{\"url\":\"/checkout\",\"samlResponse\":\"\"}","urlFrom":"/checkout"}
//   {"cmd":"debug","info":"ticket group not on sale"}
//   {"cmd":"finish","orderNumber":1001,"orderTotal":"170.00"}   (orderNumber: an order the checkout form placed)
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
                var groups = e.Date < DateTime.Now ? new List<TicketGroup>() : catalog.TicketGroups.Where(t => t.EventId == e.Id).OrderBy(t => t.TgPrice).ToList();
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
                    ["tgQty"] = t.TgQty, ["quantityText"] = t.TgQty > 1 ? t.TgQty + " tickets" : t.TgQty + " ticket", ["tgPrice"] = t.TgPrice,
                    ["tgPriceSlash"] = t.TgPriceSlash, ["tgNotes"] = t.TgNotes,
                    ["tgDlvOpt"] = new JsonObject
                    {
                        ["eTickets"] = t.Delivery == "eTicket", ["instantDownload"] = t.Delivery == "Instant Download",
                        ["localPickup"] = t.Delivery == "Local Pickup", ["mobileEntry"] = t.Delivery == "Mobile Entry",
                    },
                    ["splits"] = new JsonArray(t.Splits.Select(s => (JsonNode)s).ToArray()),
                }).ToArray());
                JsonObject Delivery(string kind) => new() { ["isAvailable"] = groups.Any(t => t.Delivery == kind), ["value"] = kind };
                // The quantity choices are the app's own (Any, 1, 2, 3, 4+): the app takes the last one as "no fixed quantity".
                JsonObject Quantity(int value, string text) => new() { ["value"] = value, ["displayValue"] = text };
                var message = new JsonObject
                {
                    ["cmd"] = "initialize", ["tickets"] = tickets,
                    ["currentFilterOption"] = new JsonObject
                    {
                        ["deliveryTypeFilters"] = new JsonArray(groups.Select(t => t.Delivery).Distinct().Select(d => (JsonNode)d).ToArray()),
                        ["minPrice"] = (int)groups.Min(t => t.TgPrice), ["maxPrice"] = (int)Math.Ceiling(groups.Max(t => t.TgPrice)),
                        ["quantityFilter"] = Quantity(0, "Any"), ["sortType"] = new JsonObject { ["name"] = "Price Low to High" },
                    },
                    ["deliveryTypeFilterOptions"] = new JsonObject
                    {
                        ["eTickets"] = Delivery("eTicket"), ["instantDownload"] = Delivery("Instant Download"),
                        ["localPickup"] = Delivery("Local Pickup"), ["mobileEntry"] = Delivery("Mobile Entry"),
                    },
                    ["quantityFilterOptions"] = new JsonArray(Quantity(0, "Any"), Quantity(1, "1"), Quantity(2, "2"), Quantity(3, "3"), Quantity(4, "4+")),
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
                var initialize = "<script>var wait = setInterval(function () { if (!window.appLogin || !window.android) return; clearInterval(wait); " +
                                 "android.postMessage(JSON.stringify({ cmd: 'initialize', status: window.appLogin.email ? 'ready' : 'readySkipLoggedIn' })); }, 100);</script>";
                return Page("Checkout", body + "\n" + initialize);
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
