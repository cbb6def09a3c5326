// Stands in for the app backend's account routes: users (register, login, logout, profile, password,
// e-mail verification, Facebook sign-in and linking), the signed-in user's addresses, credit cards and
// orders, checkout carts and the membership purchase. The Facebook access token is not checked with
// anyone: it is taken as the Facebook identity itself, so the same token always means the same account.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ObneRia.Backend;

sealed partial class Api
{
    static readonly Regex EmailPattern = new(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

    static IResult NotSignedIn() => Fail(401, "LOGIN_REQUIRED", "No user is signed in to this session");

    static JsonObject UserJson(UserRecord u) => new()
    {
        ["id"] = u.Id, ["emailAddress"] = u.Email, ["firstName"] = u.FirstName, ["lastName"] = u.LastName, ["emailVerified"] = u.EmailVerified,
        ["membership"] = u.MemberSince == null ? null : new JsonObject { ["type"] = "Permanent", ["startDate"] = u.MemberSince.Value.ToString("s") },
    };

    /// <summary>Runs action with the user signed in to the session, or answers 401 when there is none.</summary>
    IResult WithUser(Call c, Func<UserRecord, IResult> action)
    {
        var user = store.UserOf(c.Session);
        return user == null ? NotSignedIn() : action(user);
    }

    IResult Register(Call c)
    {
        var email = S(c.Body, "Username")?.Trim();
        var password = S(c.Body, "Password");
        if (email == null || !EmailPattern.IsMatch(email) || string.IsNullOrEmpty(password))
        {
            return Fail(400, "INVALID_EMAIL", "A valid e-mail address and a password are required");
        }
        if (store.FindUser(email) != null)
        {
            return Fail(409, "ALREADY_EXISTS", "An account with this e-mail address already exists");
        }
        var user = new UserRecord { Id = store.NextId(), Email = email, Password = password };
        store.Users.Add(user);
        c.Session.UserId = user.Id;
        return Ok(UserJson(user));
    }

    IResult Login(Call c)
    {
        var user = store.FindUser(S(c.Body, "Username")?.Trim());
        if (user == null)
        {
            return Fail(404, "USER_NOT_FOUND", "No account has this e-mail address");
        }
        if (user.Password != S(c.Body, "Password"))
        {
            return Fail(401, "LOGIN_FAILED", "Wrong password");
        }
        c.Session.UserId = user.Id;
        return Ok(UserJson(user));
    }

    IResult Logout(Call c)
    {
        c.Session.UserId = null;
        return Ok(new JsonObject());
    }

    IResult GetCurrentUser(Call c) => WithUser(c, u => Ok(UserJson(u)));

    IResult UpdateCurrentUser(Call c) => WithUser(c, u =>
    {
        var email = S(c.Body, "EmailAddress")?.Trim();
        if (email != null && !string.Equals(email, u.Email, StringComparison.OrdinalIgnoreCase))
        {
            if (!EmailPattern.IsMatch(email))
            {
                return Fail(400, "INVALID_EMAIL", "Not a valid e-mail address");
            }
            if (store.FindUser(email) != null)
            {
                return Fail(409, "ALREADY_EXISTS", "An account with this e-mail address already exists");
            }
            u.Email = email;
            u.EmailVerified = false;
        }
        if (c.Body.ContainsKey("FirstName"))
        {
            u.FirstName = S(c.Body, "FirstName");
        }
        if (c.Body.ContainsKey("LastName"))
        {
            u.LastName = S(c.Body, "LastName");
        }
        return Ok(UserJson(u));
    });

    IResult ChangeUserPassword(Call c) => WithUser(c, u =>
    {
        if (u.Password != S(c.Body, "OldPassword"))
        {
            return Fail(401, "LOGIN_FAILED", "Wrong password");
        }
        var newPassword = S(c.Body, "NewPassword");
        if (string.IsNullOrEmpty(newPassword))
        {
            return Fail(400, "INVALID_PASSWORD", "The new password is empty");
        }
        u.Password = newPassword;
        return Ok(new JsonObject());
    });

    /// <summary>There is no mail server: the mail that would be sent is written to the console.</summary>
    IResult ForgotPassword(Call c)
    {
        var user = store.FindUser(S(c.Body, "EmailAddress")?.Trim());
        if (user == null)
        {
            return Fail(404, "USER_NOT_FOUND", "No account has this e-mail address");
        }
        Console.WriteLine($"Mail to {user.Email}: a password reset was asked for this account.");
        return Ok(new JsonObject());
    }

    /// <summary>Writes the verification mail to the console; its link (/verify-email) marks the address verified.</summary>
    IResult VerifyUserEmail(Call c) => WithUser(c, u =>
    {
        u.VerifyToken = Store.NewToken();
        Console.WriteLine($"Mail to {u.Email}: verify your address at {c.HostUrl}/verify-email?token={u.VerifyToken}");
        return Ok(new JsonObject());
    });

    /// <summary>Moves an order placed on the checkout page into the signed-in user's orders.</summary>
    IResult OrderSuccessful(Call c) => WithUser(c, u =>
    {
        if (!store.PendingOrders.Remove(I(c.Body, "orderId"), out var order))
        {
            return Fail(404, "ORDER_NOT_FOUND", "No placed order has this number");
        }
        u.Orders.Add(order);
        return Ok(new JsonObject());
    });

    /// <summary>The identity a Facebook token stands for; the name and e-mail are made from the token.</summary>
    static JsonObject FacebookIdentity(string token)
    {
        var key = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token)))[..8].ToLowerInvariant();
        return new JsonObject { ["identityProvider"] = "facebook", ["identityName"] = "Facebook user " + key, ["identityEmail"] = $"facebook-{key}@example.com", ["identityPicture"] = "" };
    }

    IResult GetConnectedAccounts(Call c) => WithUser(c, u =>
        Ok(u.FacebookToken == null ? new JsonArray() : new JsonArray(FacebookIdentity(u.FacebookToken))));

    /// <summary>
    /// Signs in the account linked to the token; the first time, creates an account with the token's e-mail
    /// and links it, or answers 409 when an account not linked to the token already has that e-mail.
    /// </summary>
    IResult ContinueWithFacebook(Call c)
    {
        var token = S(c.Body, "accessToken");
        if (string.IsNullOrEmpty(token))
        {
            return Fail(400, "INVALID_TOKEN", "A Facebook access token is required");
        }
        var user = store.Users.FirstOrDefault(u => u.FacebookToken == token);
        if (user == null)
        {
            var email = (string)FacebookIdentity(token)["identityEmail"];
            if (store.FindUser(email) != null)
            {
                return Fail(409, "ALREADY_EXISTS", "An account with this Facebook e-mail address already exists");
            }
            user = new UserRecord { Id = store.NextId(), Email = email, FacebookToken = token };
            store.Users.Add(user);
        }
        c.Session.UserId = user.Id;
        return Ok(UserJson(user));
    }

    /// <summary>Links the token to the signed-in user; 409 when another account has it.</summary>
    IResult LinkAccountWithFacebook(Call c) => WithUser(c, u =>
    {
        var token = S(c.Body, "accessToken");
        if (string.IsNullOrEmpty(token))
        {
            return Fail(400, "INVALID_TOKEN", "A Facebook access token is required");
        }
        if (store.Users.Any(other => other != u && other.FacebookToken == token))
        {
            return Fail(409, "ALREADY_LINKED", "This Facebook account is linked to another account");
        }
        u.FacebookToken = token;
        return Ok(UserJson(u));
    });

    IResult UnLinkAccountWithFacebook(Call c) => WithUser(c, u =>
    {
        u.FacebookToken = null;
        return Ok(UserJson(u));
    });

    IResult GetUserAddresses(Call c) => WithUser(c, u => Ok(new JsonArray(u.Addresses.Select(a => (JsonNode)a.DeepClone()).ToArray())));

    IResult CreateUserAddress(Call c) => WithUser(c, u =>
    {
        var address = (JsonObject)c.Body.DeepClone();
        address["id"] = store.NextId();
        return SaveAddress(u, address);
    });

    IResult UpdateUserAddress(Call c) => WithUser(c, u =>
    {
        var old = u.Addresses.FirstOrDefault(a => I(a, "id") == I(c.Body, "id"));
        if (old == null)
        {
            return Fail(404, "ADDRESS_NOT_FOUND", "The user has no address with this id");
        }
        return SaveAddress(u, (JsonObject)c.Body.DeepClone(), old);
    });

    /// <summary>
    /// An address needs a first line, a city and a country; only one address is the billing or shipping default.
    /// The address it replaces goes only once the new one is accepted.
    /// </summary>
    IResult SaveAddress(UserRecord u, JsonObject address, JsonObject replaced = null)
    {
        if (string.IsNullOrWhiteSpace(S(address, "address1")) || string.IsNullOrWhiteSpace(S(address, "city")) || O(address, "country") == null)
        {
            return Fail(400, "INVALID_ADDRESS", "Address line 1, city and country are required");
        }
        u.Addresses.Remove(replaced);
        address["websiteCustomerAccountId"] = u.Id;
        foreach (var flag in new[] { "isBillingDefault", "isShippingDefault" })
        {
            if (B(address, flag))
            {
                u.Addresses.ForEach(a => a[flag] = false);
            }
        }
        u.Addresses.Add(address);
        return Ok(address.DeepClone());
    }

    static string CardType(string number) => number switch
    {
        _ when number.StartsWith('4') => "Visa",
        _ when Regex.IsMatch(number, "^(5[1-5]|2[2-7])") => "MasterCard",
        _ when Regex.IsMatch(number, "^3[47]") => "American Express",
        _ when Regex.IsMatch(number, "^(6011|65)") => "Discover",
        _ => "Unknown",
    };

    /// <summary>12 to 19 digits passing the Luhn check.</summary>
    static bool ValidCardNumber(string number)
    {
        if (number == null || !Regex.IsMatch(number, @"^\d{12,19}$"))
        {
            return false;
        }
        var sum = 0;
        for (var i = 0; i < number.Length; i++)
        {
            var digit = number[number.Length - 1 - i] - '0';
            sum += i % 2 == 1 ? (digit * 2 > 9 ? digit * 2 - 9 : digit * 2) : digit;
        }
        return sum % 10 == 0;
    }

    static bool Expired(int year, int month) => year < DateTime.Today.Year || (year == DateTime.Today.Year && month < DateTime.Today.Month) || month < 1 || month > 12;

    JsonObject CardJson(UserRecord u, CardRecord card) => new()
    {
        ["id"] = card.Id, ["cardHolderName"] = card.HolderName, ["maskedCardNumber"] = new string('X', card.Number.Length - 4) + card.Number[^4..],
        ["expirationYear"] = card.ExpirationYear, ["expirationMonth"] = card.ExpirationMonth, ["type"] = CardType(card.Number),
        ["isActive"] = card.IsActive, ["isDefault"] = card.IsDefault,
        ["billingAddress"] = u.Addresses.FirstOrDefault(a => I(a, "id") == card.BillingAddressId)?.DeepClone(),
    };

    IResult GetUserCreditCards(Call c) => WithUser(c, u => Ok(new JsonArray(u.Cards.Select(card => (JsonNode)CardJson(u, card)).ToArray())));

    IResult CreateUserCreditCard(Call c) => WithUser(c, u =>
    {
        var card = new CardRecord
        {
            Id = store.NextId(), HolderName = S(c.Body, "CardHolderName"), Number = S(c.Body, "CardNumber")?.Replace(" ", ""),
            ExpirationYear = I(c.Body, "ExpirationYear"), ExpirationMonth = I(c.Body, "ExpirationMonth"),
            BillingAddressId = I(c.Body, "BillingAddressId"), IsActive = true, IsDefault = !u.Cards.Any(k => k.IsActive),
        };
        return SaveCard(u, card, null);
    });

    IResult UpdateUserCreditCard(Call c) => WithUser(c, u =>
    {
        var old = u.Cards.FirstOrDefault(k => k.Id == I(c.Body, "id"));
        if (old == null)
        {
            return Fail(404, "CARD_NOT_FOUND", "The user has no card with this id");
        }
        var number = S(c.Body, "cardNumber")?.Replace(" ", "");
        var card = new CardRecord
        {
            Id = old.Id, HolderName = S(c.Body, "cardHolderName") ?? old.HolderName,
            Number = number != null && Regex.IsMatch(number, @"^\d+$") ? number : old.Number,
            ExpirationYear = I(c.Body, "expirationYear"), ExpirationMonth = I(c.Body, "expirationMonth"),
            BillingAddressId = O(c.Body, "billingAddress") is JsonObject a ? I(a, "id") : old.BillingAddressId,
            IsActive = B(c.Body, "isActive"), IsDefault = B(c.Body, "isDefault"),
        };
        return SaveCard(u, card, old);
    });

    /// <summary>An active card needs a valid number, a date not past and one of the user's active addresses for billing.</summary>
    IResult SaveCard(UserRecord u, CardRecord card, CardRecord old)
    {
        if (card.IsActive && (!ValidCardNumber(card.Number) || Expired(card.ExpirationYear, card.ExpirationMonth) || string.IsNullOrWhiteSpace(card.HolderName)))
        {
            return Fail(400, "INVALID_CARD", "The card number, holder name or expiry date is not valid");
        }
        if (card.IsActive && !u.Addresses.Any(a => I(a, "id") == card.BillingAddressId && B(a, "isActive")))
        {
            return Fail(400, "INVALID_BILLING_ADDRESS", "The billing address is not one of the user's addresses");
        }
        if (card.IsDefault)
        {
            u.Cards.ForEach(k => k.IsDefault = false);
        }
        if (old != null)
        {
            u.Cards.Remove(old);
        }
        u.Cards.Add(card);
        return Ok(CardJson(u, card));
    }

    JsonObject OrderJson(OrderRecord o)
    {
        var tg = catalog.TicketGroups.First(t => t.TgID == o.TicketGroupId);
        var ev = catalog.Event(tg.EventId);
        var venue = catalog.Venue(ev.VenueId);
        var venueAddress = $"{venue.Address}, {catalog.City(venue.CityId).Name}";
        return new JsonObject
        {
            ["orderId"] = o.OrderId, ["orderDate"] = o.OrderDate.ToString("s"), ["orderStatus"] = "Confirmed", ["orderTotal"] = o.Total,
            ["eventName"] = ev.Name, ["eventDate"] = ev.Date.ToString("s"), ["venueName"] = venue.Name, ["venueAddress"] = venueAddress,
            ["section"] = tg.TgUserSec, ["row"] = tg.TgUserRow, ["ticketQuantity"] = o.Quantity, ["deliveryMethod"] = tg.Delivery,
            ["price"] = new JsonObject { ["total"] = o.Total, ["ticketPrice"] = tg.TgPrice, ["ticketQuantity"] = o.Quantity, ["currencyCode"] = "USD" },
            ["event"] = new JsonObject { ["eventId"] = ev.Id, ["eventName"] = ev.Name, ["eventDate"] = ev.Date.ToString("s"), ["venueName"] = venue.Name, ["venueAddress"] = venueAddress, ["notes"] = tg.TgNotes },
            ["tickets"] = new JsonObject { ["actualSection"] = tg.TgUserSec, ["standardSection"] = tg.TgUserSec, ["row"] = tg.TgUserRow, ["notes"] = tg.TgNotes },
            ["delivery"] = new JsonObject { ["method"] = tg.Delivery, ["disclaimer"] = $"{tg.Delivery} tickets are delivered before the event." },
            ["payment"] = new JsonObject { ["type"] = "CreditCard", ["method"] = "Credit Card" },
        };
    }

    /// <summary>upcoming null: all orders (past ones only with includePastOrders); true/false: by the event's date.</summary>
    IResult UserOrders(Call c, bool? upcoming) => WithUser(c, u =>
    {
        var limit = I(c.Body, "limit") > 0 ? I(c.Body, "limit") : 25;
        var orders = u.Orders.Where(o =>
        {
            var isUpcoming = catalog.Event(catalog.TicketGroups.First(t => t.TgID == o.TicketGroupId).EventId).Date >= DateTime.Now;
            return upcoming == null ? isUpcoming || B(c.Body, "includePastOrders") : isUpcoming == upcoming;
        });
        return Ok(new JsonArray(orders.OrderByDescending(o => o.OrderDate).Skip(I(c.Body, "offset")).Take(limit).Select(o => (JsonNode)OrderJson(o)).ToArray()));
    });

    IResult GetUserFullOrderDetail(Call c) => WithUser(c, u =>
    {
        var order = u.Orders.FirstOrDefault(o => o.OrderId == I(c.Body, "orderId"));
        return order == null ? Fail(404, "ORDER_NOT_FOUND", "The user has no order with this number") : Ok(OrderJson(order));
    });

    /// <summary>A quantity is allowed when the ticket group's splits list it (or, without splits, up to what is left).</summary>
    static bool AllowedQuantity(TicketGroup tg, int quantity) => tg.Splits?.Length > 0 ? tg.Splits.Contains(quantity) : quantity >= 1 && quantity <= tg.TgQty;

    JsonObject CartJson(Session s, CartRecord cart)
    {
        var tg = catalog.TicketGroups.First(t => t.TgID == cart.TicketGroupId);
        var ev = catalog.Event(tg.EventId);
        var venue = catalog.Venue(ev.VenueId);
        var user = store.UserOf(s);
        JsonObject Price(double value) => new() { ["value"] = value, ["currencyCode"] = "USD", ["text"] = new JsonObject { ["formatted"] = value.ToString("C", CultureInfo.GetCultureInfo("en-US")) } };
        JsonObject Choice(string value, string text) => new() { ["selected"] = new JsonObject { ["optionValue"] = value, ["optionText"] = text, ["optionType"] = "choice" } };
        var delivery = Choice(tg.Delivery, tg.Delivery);
        delivery["selected"]["disclaimer"] = $"{tg.Delivery} tickets are delivered before the event.";
        return new JsonObject
        {
            ["guid"] = cart.Guid,
            ["customer"] = new JsonObject { ["websiteCustomerId"] = user?.Id ?? 0, ["emailAddress"] = user?.Email, ["loggedIn"] = user != null },
            ["paymentMethods"] = new JsonArray(new JsonObject { ["type"] = "CreditCard", ["description"] = "Credit or debit card" }),
            ["cart"] = new JsonObject
            {
                ["lineItems"] = new JsonArray(new JsonObject
                {
                    ["productId"] = tg.TgID, ["productType"] = "TicketGroup", ["type"] = "TicketGroup", ["name"] = ev.Name, ["remainingQuantity"] = tg.TgQty,
                    ["unitPrice"] = Price(tg.TgPrice), ["totalAmount"] = Price(tg.TgPrice * cart.Quantity),
                    ["productAttributes"] = new JsonObject { ["date"] = ev.Date.ToString("s"), ["event"] = ev.Name, ["venue"] = venue.Name, ["location"] = catalog.City(venue.CityId).Name, ["section"] = tg.TgUserSec, ["row"] = tg.TgUserRow },
                    ["productChoices"] = new JsonObject { ["quantity"] = Choice(cart.Quantity.ToString(), cart.Quantity + " tickets"), ["delivery"] = delivery },
                }),
                ["totalPrice"] = new JsonObject { ["value"] = tg.TgPrice * cart.Quantity, ["currencyCode"] = "USD" },
            },
            ["placementStatus"] = "NotPlaced",
        };
    }

    IResult CreateCheckoutOrder(Call c)
    {
        var tg = catalog.TicketGroups.FirstOrDefault(t => t.TgID == I(c.Body, "productId"));
        if (tg == null || catalog.Event(tg.EventId).Date < DateTime.Now)
        {
            return Fail(404, "PRODUCT_NOT_FOUND", "No ticket group on sale has this id");
        }
        var asked = S(O(c.Body, "productChoices"), "quantity");
        var quantity = asked == null ? (tg.Splits?.FirstOrDefault() ?? 1) : I(O(c.Body, "productChoices"), "quantity");
        if (!AllowedQuantity(tg, quantity))
        {
            return Fail(400, "INVALID_QUANTITY", "This quantity cannot be bought from the ticket group");
        }
        var cart = new CartRecord { Guid = Guid.NewGuid().ToString(), TicketGroupId = tg.TgID, Quantity = quantity };
        store.Carts[cart.Guid] = cart;
        return Ok(CartJson(c.Session, cart));
    }

    IResult UpdateCheckoutOrder(Call c) => store.Carts.TryGetValue(S(c.Body, "guid") ?? "", out var cart)
        ? Ok(CartJson(c.Session, cart))
        : Fail(404, "ORDER_NOT_FOUND", "No checkout order has this guid");

    IResult UpdateCheckoutOrderQuantity(Call c)
    {
        if (!store.Carts.TryGetValue(S(c.Body, "guid") ?? "", out var cart))
        {
            return Fail(404, "ORDER_NOT_FOUND", "No checkout order has this guid");
        }
        var quantity = I(c.Body, "quantity");
        if (!AllowedQuantity(catalog.TicketGroups.First(t => t.TgID == cart.TicketGroupId), quantity))
        {
            return Fail(400, "INVALID_QUANTITY", "This quantity cannot be bought from the ticket group");
        }
        cart.Quantity = quantity;
        return Ok(CartJson(c.Session, cart));
    }

    IResult GetPaymentClientToken(Call c)
    {
        return Ok(new JsonObject { ["clientToken"] = Store.NewToken(), ["applepayMerchantIdentifier"] = "merchant.example.eventtix" });
    }

    /// <summary>
    /// Makes the signed-in user a member: 409 when already one, 400 when there is no payment method nonce
    /// or the payment is declined, which it is unless Billing.Paid was set in this process.
    /// </summary>
    IResult CheckoutMembership(Call c) => WithUser(c, u =>
    {
        if (u.MemberSince != null)
        {
            return Fail(409, "ALREADY_MEMBER", "The user is already a member");
        }
        if (string.IsNullOrEmpty(S(c.Body, "paymentMethodNonce")) || !Billing.Paid)
        {
            return Fail(400, "PAYMENT_DECLINED", "The payment was declined");
        }
        u.MemberSince = DateTime.Now;
        return Ok(new JsonObject());
    });
}
