// Stands in for the app backend's API dispatch: the session route, the token check in front of every
// rpc/ and AppCustomers/ call, the table of rpc routes and the JSON helpers they share.
using System.Globalization;
using System.Text.Json.Nodes;

namespace ObneRia.Backend;

sealed partial class Api
{
    readonly Catalog catalog;
    readonly Store store;
    readonly Dictionary<string, Func<Call, IResult>> routes;

    sealed record Call(Session Session, JsonObject Body, string HostUrl);

    public Api(Catalog catalog, Store store)
    {
        this.catalog = catalog;
        this.store = store;
        routes = new Dictionary<string, Func<Call, IResult>>(StringComparer.OrdinalIgnoreCase)
        {
            ["Register"] = Register, ["Login"] = Login, ["Logout"] = Logout, ["GetCurrentUser"] = GetCurrentUser,
            ["UpdateCurrentUser"] = UpdateCurrentUser, ["ChangeUserPassword"] = ChangeUserPassword,
            ["ForgotPassword"] = ForgotPassword, ["VerifyUserEmail"] = VerifyUserEmail, ["OrderSuccessful"] = OrderSuccessful,
            ["GetConnectedAccounts"] = GetConnectedAccounts, ["ContinueWithFacebook"] = ContinueWithFacebook,
            ["LinkAccountWithFacebook"] = LinkAccountWithFacebook, ["UnLinkAccountWithFacebook"] = UnLinkAccountWithFacebook,
            ["GetUserAddresses"] = GetUserAddresses, ["CreateUserAddress"] = CreateUserAddress, ["UpdateUserAddress"] = UpdateUserAddress,
            ["GetUserCreditCards"] = GetUserCreditCards, ["CreateUserCreditCard"] = CreateUserCreditCard, ["UpdateUserCreditCard"] = UpdateUserCreditCard,
            ["GetUserOrders"] = c => UserOrders(c, null), ["GetUserPastOrders"] = c => UserOrders(c, false),
            ["GetUserUpcomingOrders"] = c => UserOrders(c, true), ["GetUserFullOrderDetail"] = GetUserFullOrderDetail,
            ["CreateCheckoutOrder"] = CreateCheckoutOrder, ["UpdateCheckoutOrder"] = UpdateCheckoutOrder,
            ["UpdateCheckoutOrderQuantity"] = UpdateCheckoutOrderQuantity,
            ["GetPaymentClientToken"] = GetPaymentClientToken, ["CheckoutMembership"] = CheckoutMembership,
            ["GetCountries"] = GetCountries, ["GetStateProvinces"] = GetStateProvinces,
            ["SearchEvent"] = SearchEvent, ["SearchSuggestionV2"] = SearchSuggestionV2, ["GetEventById"] = GetEventById,
            ["GetPerformersEventsV2"] = GetPerformersEvents, ["GetVenuesEventsV2"] = GetVenuesEvents,
            ["GetEventsFromLocation"] = GetEventsFromLocation, ["GetImage"] = GetImage,
            ["GetFeedSegments"] = GetFeedSegments, ["GetFeedTypes"] = GetFeedTypes, ["GetFeedItems"] = GetFeedItems,
            ["GetFeedItemsFromFeedSubsegmentV2"] = GetFeedItemsFromFeedSubsegment,
            ["SearchLocation"] = SearchLocation, ["GetLocationFromCoordinates"] = GetLocationFromCoordinates,
            ["GetMembershipInfo"] = c => Ok(catalog.Membership["membershipInfo"].DeepClone()),
            ["GetDiscountTickets"] = c => Ok(catalog.Membership["discountTickets"].DeepClone()),
            ["GetReferralInfo"] = c => Ok(catalog.Membership["referral"].DeepClone()),
            ["GetAllCustomizedUIObjects"] = GetAllCustomizedUIObjects, ["GetPageCustomizedUIObjects"] = GetPageCustomizedUIObjects,
            ["CreatePageCustomizedUIObjects"] = CreatePageCustomizedUIObjects, ["GetBootstrapScript"] = GetBootstrapScript,
        };
    }

    public void Map(WebApplication app)
    {
        app.MapPost("/api/Apps/{appId}/session", async (HttpContext http, string appId) =>
        {
            if (string.IsNullOrEmpty(http.Request.Headers.Authorization.ToString()))
            {
                return Fail(401, "AUTHORIZATION_REQUIRED", "The app token is missing");
            }
            var form = await http.Request.ReadFormAsync();
            lock (store)
            {
                var s = store.NewSession(form["uuid"].ToString());
                return Ok(new JsonObject { ["username"] = s.Username, ["password"] = s.Password, ["sessionToken"] = s.Token, ["customerId"] = s.CustomerId });
            }
        });
        app.MapPost("/api/rpc/{name}", (HttpContext http, string name) =>
            Authorized(http, (session, body) => routes.TryGetValue(name, out var route)
                ? route(new Call(session, body, $"{http.Request.Scheme}://{http.Request.Host}"))
                : Fail(404, "NOT_FOUND", "No such method " + name)));
        app.MapPost("/api/AppCustomers/{customerId}/registerPNInfo", (HttpContext http, string customerId) =>
            Authorized(http, (session, body) =>
            {
                if (customerId != session.CustomerId)
                {
                    return Fail(403, "FORBIDDEN", "Not this session's customer");
                }
                session.DeviceType = S(body, "deviceType");
                session.DeviceToken = S(body, "deviceToken");
                return Ok(new JsonObject());
            }));
        MapPages(app);
    }

    /// <summary>Runs the route for a known session token; any other token gets 401 AUTHORIZATION_REQUIRED.</summary>
    async Task<IResult> Authorized(HttpContext http, Func<Session, JsonObject, IResult> route)
    {
        var body = await ReadBody(http.Request);
        lock (store)
        {
            var session = store.FindSession(http.Request.Headers.Authorization.ToString());
            if (session == null)
            {
                return Fail(401, "AUTHORIZATION_REQUIRED", "Invalid or expired session token");
            }
            return route(session, body);
        }
    }

    static async Task<JsonObject> ReadBody(HttpRequest request)
    {
        var text = await new StreamReader(request.Body).ReadToEndAsync();
        var options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
        return (string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text, options) as JsonObject) ?? new JsonObject(options);
    }

    static IResult Ok(JsonNode body) => Results.Text(body.ToJsonString(), "application/json");

    static IResult Fail(int status, string code, string message) => Results.Text(new JsonObject
    {
        ["error"] = new JsonObject { ["statusCode"] = status, ["name"] = Microsoft.AspNetCore.WebUtilities.ReasonPhrases.GetReasonPhrase(status), ["message"] = message, ["code"] = code }
    }.ToJsonString(), "application/json", statusCode: status);

    /// <summary>The value of key as text, whether it was sent as a string or a number; null when absent.</summary>
    static string S(JsonObject o, string key) => o?[key] is JsonValue v ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString()) : null;

    static double? D(JsonObject o, string key) =>
        double.TryParse(S(o, key)?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;

    static int I(JsonObject o, string key) => (int)(D(o, key) ?? 0);

    static bool B(JsonObject o, string key) => o?[key] is JsonValue v && v.TryGetValue<bool>(out var b) && b;

    static JsonObject O(JsonObject o, string key) => o?[key] as JsonObject;
}
