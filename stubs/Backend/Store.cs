// Stands in for the app backend's database: sessions, users (with their linked Facebook token), addresses,
// credit cards, placed orders, orders placed on the checkout page but not yet reported, and checkout carts,
// kept in memory.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace ObneRia.Backend;

sealed class Session
{
    public string Token, CustomerId, Username, Password, Uuid, DeviceType, DeviceToken;
    public int? UserId;
}

sealed class UserRecord
{
    public int Id;
    public string Email, Password, FirstName, LastName, VerifyToken, FacebookToken;
    public bool EmailVerified;
    public DateTime? MemberSince;
    public readonly List<JsonObject> Addresses = new();
    public readonly List<CardRecord> Cards = new();
    public readonly List<OrderRecord> Orders = new();
}

sealed class CardRecord
{
    public int Id, ExpirationYear, ExpirationMonth, BillingAddressId;
    public string HolderName, Number;
    public bool IsActive, IsDefault;
}

sealed class OrderRecord
{
    public int OrderId, TicketGroupId, Quantity;
    public double Total;
    public DateTime OrderDate;
}

sealed class CartRecord
{
    public string Guid;
    public int TicketGroupId, Quantity;
}

sealed class Store
{
    public readonly List<Session> Sessions = new();
    public readonly List<UserRecord> Users = new();
    public readonly Dictionary<int, OrderRecord> PendingOrders = new();
    public readonly Dictionary<string, CartRecord> Carts = new();
    int nextId = 1000;

    public int NextId() => ++nextId;

    public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    public Session NewSession(string uuid)
    {
        var session = new Session { Token = NewToken(), CustomerId = NextId().ToString(), Username = "device-" + NewToken()[..8], Password = NewToken(), Uuid = uuid };
        Sessions.Add(session);
        return session;
    }

    public Session FindSession(string token) => string.IsNullOrEmpty(token) ? null : Sessions.FirstOrDefault(s => s.Token == token);

    public UserRecord FindUser(string email) => Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

    public UserRecord UserOf(Session session) => Users.FirstOrDefault(u => u.Id == session.UserId);
}
