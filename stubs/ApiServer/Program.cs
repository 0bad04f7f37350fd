// Stand-in for the app's web API and its reset-password service, for running here on 127.0.0.1.
// Routes, methods, query names and JSON shapes are the ones the app's pages call; every reply
// comes from what earlier calls stored.
using ApiServerStore;

public class RenewalModel
{
    public int userid { get; set; }
    public int years { get; set; }
}

public class PasswordChangeModel
{
    public string Email { get; set; }
    public string CurrentPassword { get; set; }
    public string Password { get; set; }
    public string ConfirmPassword { get; set; }
}

public static class ApiServer
{
    /// <summary>Runs the server: --urls (default http://127.0.0.1:5080), --state FILE to keep the state in a JSON file.</summary>
    public static void Main(string[] args)
    {
        string Arg(string name, string fallback) => Array.IndexOf(args, name) is int i && i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
        var app = Start(Arg("--urls", "http://127.0.0.1:5080"), Arg("--state", null));
        Console.WriteLine("ApiServer listening on " + string.Join(", ", app.Urls) + "/api/");
        app.WaitForShutdown();
    }

    /// <summary>Builds and starts the server on the given URL (port 0 picks a free port, see app.Urls).</summary>
    public static WebApplication Start(string url, string stateFile = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var store = new Store(Path.Combine(AppContext.BaseDirectory, "apidata.json"), stateFile);
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        Map(app.MapGroup("/api"), store);
        app.Start();
        return app;
    }

    static async Task<T> Body<T>(HttpRequest request)
    {
        string text = await new StreamReader(request.Body).ReadToEndAsync();
        try { return string.IsNullOrWhiteSpace(text) ? default : System.Text.Json.JsonSerializer.Deserialize<T>(text, Store.Json); }
        catch (System.Text.Json.JsonException) { return default; }
    }

    static IResult Bad(string message) => Results.Text(message, "text/plain", null, 400);

    static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

    static object LoginReply(User u, bool logged) => new
    {
        IsLogged = logged, IsRegistered = u != null, UserId = logged ? u.UserId : 0,
        FirstName = logged ? u.FirstName : null, LastName = logged ? u.LastName : null,
        Email = logged ? u.Email : null, Mobile = logged ? u.Mobile : null,
        Ref_Key = logged ? u.Ref_Key : null, Language = logged ? u.Language : null,
        SubscriptionEndDate = logged ? u.SubscriptionEndDate : default,
        IsCompanyAccount = logged && u.IsCompanyAccount, IsEditsAllowed = logged && u.IsEditsAllowed,
        IsAddCardAllowed = logged && u.IsAddCardAllowed, IsDelConnAllowed = logged && u.IsDelConnAllowed,
        MailVerified = logged && u.MailVerified
    };

    // A card in the short form of the lists (my cards, connections).
    static object Short(Card c, int connId, DateTime date) => new
    {
        c.CardId, c.UserId, c.UserName, c.JobTitle, c.Company, c.Img, c.Color, c.ColorTheme, ConnId = connId, DateConnected = date
    };

    static string BaseUrl(HttpRequest r) => $"{r.Scheme}://{r.Host}{r.PathBase}/api/";

    static void AddMail(State s, string to, string subject, string body)
    {
        s.Mails.Add(new Mail { To = to, Subject = subject, Body = body, Date = Store.Now() });
        Console.WriteLine($"ApiServer mail to {to}: {subject}\n{body}");
    }

    // Moves the end date on by whole years, from today when the subscription has already ended.
    static void Extend(User u, int years) =>
        u.SubscriptionEndDate = (u.SubscriptionEndDate > Store.Now() ? u.SubscriptionEndDate : Store.Now()).AddYears(years);

    static void Map(RouteGroupBuilder api, Store store)
    {
        #region user
        api.MapPut("user/login", async (HttpRequest r) =>
        {
            var login = await Body<User>(r);
            return store.Change(s =>
            {
                var u = s.Users.FirstOrDefault(x => Same(x.Email, login?.Email));
                if (u == null || u.Password != login.Password)
                    return Results.Ok(LoginReply(u, false));
                u.Platform = login.Platform; u.DeviceName = login.DeviceName; u.OSVersion = login.OSVersion;
                return Results.Ok(LoginReply(u, true));
            });
        });

        api.MapPost("user/register", async (HttpRequest r) =>
        {
            var m = await Body<User>(r);
            return store.Change(s =>
            {
                if (m == null || string.IsNullOrWhiteSpace(m.Email) || string.IsNullOrEmpty(m.Password))
                    return Results.Ok(new { IsRegistered = false, EmailExist = false, UserId = 0, Ref_Key = (string)null });
                if (s.Users.Any(x => Same(x.Email, m.Email)))
                    return Results.Ok(new { IsRegistered = false, EmailExist = true, UserId = 0, Ref_Key = (string)null });
                string key;
                do key = Store.NewKey(8); while (s.Users.Any(x => x.Ref_Key == key));
                var u = new User
                {
                    UserId = ++s.LastId, FirstName = m.FirstName, LastName = m.LastName, Email = m.Email.Trim(), Password = m.Password,
                    Mobile = m.Mobile, Language = string.IsNullOrEmpty(m.Language) ? "en" : m.Language, Ref_Key = key, AffKey = m.AffKey,
                    Country = m.Country, HowKnown = m.HowKnown, AppTheme = m.AppTheme, Platform = m.Platform, DeviceName = m.DeviceName,
                    OSVersion = m.OSVersion, Latitude = m.Latitude, Longitude = m.Longitude, DateRegistered = Store.Now(),
                    SubscriptionEndDate = Store.Now().AddMonths(store.Data.TrialMonths)
                };
                s.Users.Add(u);
                // The friend whose code was given earns the referral bonus.
                var friend = s.Users.FirstOrDefault(x => x != u && Same(x.Ref_Key, m.AffKey));
                if (friend != null)
                    friend.BalanceCents += store.Data.ReferralBonusCents;
                return Results.Ok(new { IsRegistered = true, EmailExist = false, u.UserId, u.Ref_Key });
            });
        });

        api.MapGet("user/getuser", (int userid) => store.Read(s =>
        {
            var u = s.Users.FirstOrDefault(x => x.UserId == userid);
            return u == null ? Bad("User not found") : Results.Ok(new
            {
                u.UserId, u.FirstName, u.LastName, u.Email, u.Mobile, u.Language, u.Ref_Key,
                u.BalanceCents, u.SubscriptionEndDate, u.IsCompanyAccount, u.MailVerified
            });
        }));

        api.MapPut("user/changelanguage", (string email, string language) => store.Change(s =>
        {
            var u = s.Users.FirstOrDefault(x => Same(x.Email, email));
            if (u == null || string.IsNullOrEmpty(language))
                return Bad("User not found");
            u.Language = language;
            return Results.Ok("Language changed");
        }));

        api.MapPut("user/changeloggedpassword", async (HttpRequest r) =>
        {
            var m = await Body<PasswordChangeModel>(r);
            return store.Change(s =>
            {
                var u = s.Users.FirstOrDefault(x => Same(x.Email, m?.Email));
                if (u == null || u.Password != m.CurrentPassword)
                    return Bad("Wrong e-mail or current password");
                if (string.IsNullOrEmpty(m.Password) || m.Password != m.ConfirmPassword)
                    return Bad("The new passwords differ");
                u.Password = m.Password;
                return Results.Ok("Password changed");
            });
        });

        api.MapGet("user/mailverify", (int userid, HttpRequest r) => store.Change(s =>
        {
            var u = s.Users.FirstOrDefault(x => x.UserId == userid);
            if (u == null || u.MailVerified)
                return Bad(u == null ? "User not found" : "Already verified");
            u.VerifyKey = Store.NewKey(16);
            AddMail(s, u.Email, "Verify your e-mail", BaseUrl(r) + "user/confirmmail?key=" + u.VerifyKey);
            return Results.Ok("Verification mail sent");
        }));

        // The link in the verification mail.
        api.MapGet("user/confirmmail", (string key) => store.Change(s =>
        {
            var u = s.Users.FirstOrDefault(x => x.VerifyKey != null && x.VerifyKey == key);
            if (u == null)
                return Bad("Unknown key");
            u.MailVerified = true;
            u.VerifyKey = null;
            return Results.Text("E-mail verified");
        }));

        api.MapPost("user/contactus", (string Subject, string Message, int userid) => store.Change(s =>
        {
            var u = s.Users.FirstOrDefault(x => x.UserId == userid);
            if (u == null || (string.IsNullOrEmpty(Subject) && string.IsNullOrEmpty(Message)))
                return Bad("Nothing sent");
            s.Messages.Add(new Mail { To = "contact", Subject = Subject, Body = $"From {u.Email}: {Message}", Date = Store.Now() });
            return Results.Ok("Message sent");
        }));

        // The reset-password service: mails a link that sets a new password.
        api.MapGet("UserData/ResetPassword", (string mainmail, HttpRequest r) => store.Change(s =>
        {
            var u = s.Users.FirstOrDefault(x => Same(x.Email, mainmail));
            if (u == null)
                return Results.BadRequest("E-mail not registered");
            u.ResetKey = Store.NewKey(16);
            AddMail(s, u.Email, "Reset your password", BaseUrl(r) + "UserData/NewPassword?key=" + u.ResetKey);
            return Results.Ok("Reset mail sent");
        }));

        api.MapGet("UserData/NewPassword", (string key) => store.Change(s =>
        {
            var u = s.Users.FirstOrDefault(x => x.ResetKey != null && x.ResetKey == key);
            if (u == null)
                return Bad("Unknown key");
            u.Password = Store.NewKey(8).ToLowerInvariant();
            u.ResetKey = null;
            return Results.Text("Your new password: " + u.Password);
        }));
        #endregion

        #region card
        api.MapGet("card/getmycards", (int userid) => store.Read(s =>
            s.Users.Any(x => x.UserId == userid)
                ? Results.Ok(s.Cards.Where(c => c.UserId == userid).Select(c => Short(c, 0, c.DateCreated)).ToList())
                : Bad("User not found")));

        api.MapGet("card/get", (string cardid) => store.Read(s =>
        {
            var c = s.Cards.FirstOrDefault(x => x.CardId == cardid);
            if (c == null)
                return Bad("Card not found");
            c.ConnectionsCount = s.Connections.Count(x => x.CardId == cardid || x.ContactCardId == cardid);
            return Results.Ok(c);
        }));

        api.MapPost("card/add", async (HttpRequest r) =>
        {
            var m = await Body<Card>(r);
            return store.Change(s =>
            {
                if (m == null || !s.Users.Any(x => x.UserId == m.UserId))
                    return Bad("User not found");
                string id;
                do id = Store.NewKey(10).ToLowerInvariant(); while (s.Cards.Any(x => x.CardId == id));
                m.CardId = id;
                m.Img = null;
                m.DateCreated = m.DateModified = Store.Now();
                m.CardExtras = Extras(m.CardExtras, id);
                s.Cards.Add(m);
                return Results.Ok(id);
            });
        });

        api.MapPut("card/edit", async (HttpRequest r) =>
        {
            var m = await Body<Card>(r);
            return store.Change(s =>
            {
                var c = s.Cards.FirstOrDefault(x => x.CardId == m?.CardId);
                if (c == null)
                    return Bad("Card not found");
                c.UserName = m.UserName; c.JobTitle = m.JobTitle; c.Company = m.Company; c.Address = m.Address;
                c.Email = m.Email; c.Mobile1 = m.Mobile1; c.Mobile2 = m.Mobile2; c.Website = m.Website; c.OverView = m.OverView;
                c.Color = m.Color ?? c.Color; c.ColorTheme = m.ColorTheme ?? c.ColorTheme;
                c.Latitude = m.Latitude; c.Longitude = m.Longitude; c.IsCurrentLocation = m.IsCurrentLocation;
                if (m.CardExtras != null)
                    c.CardExtras = Extras(m.CardExtras, c.CardId);
                c.DateModified = Store.Now();
                return Results.Ok(c);
            });
        });

        api.MapDelete("card/delete", (string cardid) => store.Change(s =>
        {
            var c = s.Cards.FirstOrDefault(x => x.CardId == cardid);
            if (c == null)
                return Bad("Card not found");
            s.Cards.Remove(c);
            s.Connections.RemoveAll(x => x.CardId == cardid || x.ContactCardId == cardid);
            s.Manuals.RemoveAll(x => x.CardId == cardid);
            s.Images.RemoveAll(x => x.Name.StartsWith(cardid + "-"));
            return Results.Ok("Card deleted");
        }));

        api.MapPost("card/cardimage", async (string cardid, HttpRequest r) =>
        {
            var file = r.HasFormContentType ? (await r.ReadFormAsync()).Files.FirstOrDefault() : null;
            if (file == null || file.Length == 0)
                return Bad("No image was sent");
            var data = new MemoryStream();
            await file.CopyToAsync(data);
            string ext = Path.GetExtension(file.FileName?.Trim('"') ?? "").ToLowerInvariant();
            string type = ext == ".png" ? "image/png" : ext == ".gif" ? "image/gif" : "image/jpeg";
            return store.Change(s =>
            {
                var c = s.Cards.FirstOrDefault(x => x.CardId == cardid);
                if (c == null)
                    return Bad("Card not found");
                s.Images.RemoveAll(x => x.Name.StartsWith(cardid + "-"));
                var image = new Image { Name = cardid + "-" + Store.NewKey(6).ToLowerInvariant() + (ext == "" ? ".jpg" : ext), ContentType = type, Data = data.ToArray() };
                s.Images.Add(image);
                c.Img = BaseUrl(r) + "card/image/" + image.Name;
                c.DateModified = Store.Now();
                return Results.Ok(c.Img);
            });
        }).DisableAntiforgery();

        // Serves the kept card images, the URLs that card/cardimage puts in the card's Img.
        api.MapGet("card/image/{name}", (string name) => store.Read(s =>
        {
            var image = s.Images.FirstOrDefault(x => x.Name == name);
            return image == null ? Results.NotFound() : Results.File(image.Data, image.ContentType);
        }));
        #endregion

        #region connection
        // Connects the card shown (cardid, owned by userid) with a scanned card (contactcardid).
        api.MapPost("connection/connect", (string cardid, string contactcardid, int? userid) => store.Change(s =>
        {
            var card = s.Cards.FirstOrDefault(x => x.CardId == cardid);
            var contact = s.Cards.FirstOrDefault(x => x.CardId == contactcardid);
            if (card == null || contact == null || card == contact)
                return Bad("Card not found");
            if (userid != null && userid != 0 && card.UserId != userid)
                return Bad("Not your card");
            var conn = s.Connections.FirstOrDefault(x => (x.CardId == cardid && x.ContactCardId == contactcardid) || (x.CardId == contactcardid && x.ContactCardId == cardid));
            if (conn == null)
            {
                conn = new Connection { ConnId = ++s.LastId, CardId = cardid, ContactCardId = contactcardid, UserId = card.UserId, DateConnected = Store.Now() };
                s.Connections.Add(conn);
            }
            return Results.Ok(Short(contact, conn.ConnId, conn.DateConnected));
        }));

        api.MapGet("connection/getconnections", (int? userid, string cardid) => store.Read(s =>
        {
            var mine = Owned(s, userid, cardid);
            if (mine == null)
                return Bad("User or card not found");
            var list = new List<object>();
            foreach (var x in s.Connections.Where(x => mine.Contains(x.CardId) || mine.Contains(x.ContactCardId)))
            {
                var other = s.Cards.FirstOrDefault(c => c.CardId == (mine.Contains(x.CardId) ? x.ContactCardId : x.CardId));
                if (other != null)
                    list.Add(Short(other, x.ConnId, x.DateConnected));
            }
            return Results.Ok(list);
        }));

        api.MapDelete("connection/delete", (int conid) => store.Change(s =>
            s.Connections.RemoveAll(x => x.ConnId == conid) > 0 ? Results.Ok("Connection deleted") : Bad("Connection not found")));

        api.MapGet("connection/manualconnections", (int? userid, string cardid) => store.Read(s =>
        {
            var mine = Owned(s, userid, cardid);
            return mine == null ? Bad("User or card not found") : Results.Ok(s.Manuals.Where(x => mine.Contains(x.CardId)).ToList());
        }));

        api.MapGet("connection/manual", (string refkey) => store.Read(s =>
        {
            var m = s.Manuals.FirstOrDefault(x => x.RefKey == refkey);
            return m == null ? Bad("Connection not found") : Results.Ok(m);
        }));

        // Adds a manual connection, or updates the one with the same RefKey.
        api.MapPost("connection/manual", async (HttpRequest r) =>
        {
            var m = await Body<ConnectionManual>(r);
            return store.Change(s =>
            {
                if (m == null || string.IsNullOrEmpty(m.RefKey))
                    return Bad("No RefKey");
                var found = s.Manuals.FirstOrDefault(x => x.RefKey == m.RefKey);
                if (found != null && string.IsNullOrEmpty(m.CardId))
                    m.CardId = found.CardId;
                if (!s.Cards.Any(x => x.CardId == m.CardId))
                    return Bad("Card not found");
                if (found == null)
                {
                    m.Id = ++s.LastId;
                    if (m.DateAdded == default)
                        m.DateAdded = Store.Now();
                    s.Manuals.Add(m);
                }
                else
                {
                    m.Id = found.Id;
                    m.DateAdded = found.DateAdded;
                    m.Img ??= found.Img;
                    s.Manuals[s.Manuals.IndexOf(found)] = m;
                }
                m.IsSavedOnline = true;
                return Results.Ok(m);
            });
        });

        api.MapDelete("connection/deletemanual", (int id) => store.Change(s =>
            s.Manuals.RemoveAll(x => x.Id == id) > 0 ? Results.Ok("Connection deleted") : Bad("Connection not found")));
        #endregion

        #region subscription
        api.MapGet("subscription/getplans", () => Results.Ok(store.Data.Plans));

        api.MapPost("subscription/balancerenewal", async (HttpRequest r) =>
        {
            var m = await Body<RenewalModel>(r);
            return store.Change(s =>
            {
                var u = s.Users.FirstOrDefault(x => x.UserId == m?.userid);
                var plan = store.Data.Plans.FirstOrDefault(p => p.PlanId == m?.years);
                if (u == null || plan == null)
                    return Bad("User or plan not found");
                if (u.BalanceCents < plan.DiscountedCost)
                    return Bad("Your balance is less than the plan's cost");
                u.BalanceCents -= plan.DiscountedCost;
                Extend(u, plan.Years);
                s.Orders.Add(new Order { OrderId = ++s.LastId, UserId = u.UserId, Kind = "balance", Years = plan.Years, AmountCents = plan.DiscountedCost, Date = Store.Now() });
                return Results.Ok(new { u.BalanceCents, u.SubscriptionEndDate });
            });
        });

        api.MapPost("subscription/applepay", (int userid, int years, string orderid) => store.Change(s =>
        {
            var u = s.Users.FirstOrDefault(x => x.UserId == userid);
            var plan = store.Data.Plans.FirstOrDefault(p => p.PlanId == years);
            if (u == null || plan == null || string.IsNullOrEmpty(orderid))
                return Bad("User or plan not found");
            if (s.Orders.Any(x => x.Kind == "apple" && x.StoreOrderId == orderid))
                return Bad("This purchase was used already");
            Extend(u, plan.Years);
            s.Orders.Add(new Order { OrderId = ++s.LastId, UserId = u.UserId, Kind = "apple", StoreOrderId = orderid, Years = plan.Years, Date = Store.Now() });
            return Results.Ok(new { u.BalanceCents, u.SubscriptionEndDate });
        }));

        // Prices a company subscription by the rule in the data file and keeps the order.
        api.MapPost("subscription/company", async (HttpRequest r) =>
        {
            var m = await Body<Order>(r);
            var rule = store.Data.Company;
            return store.Change(s =>
            {
                if (m == null || !s.Users.Any(x => x.UserId == m.UserId) || !rule.DiscountPercent.TryGetValue(m.Years.ToString(), out int percent) || m.AccountsNeeded < 1)
                    return Results.BadRequest();
                m.OrderId = ++s.LastId;
                m.Kind = "company";
                m.Subtotal = m.AccountsNeeded * m.Years * rule.PricePerAccountYear + (m.UseCrm ? rule.CrmPerYear * m.Years : 0);
                m.Discount = m.Subtotal * percent / 100;
                m.Total = m.Subtotal - m.Discount;
                m.Currency = rule.Currency;
                m.Date = Store.Now();
                s.Orders.Add(m);
                return Results.Ok(new { m.OrderId, m.Subtotal, m.Discount, m.Total, m.Currency });
            });
        });
        #endregion

        api.MapGet("tutorials", (int? userid) => Results.Ok(store.Data.Tutorials));
    }

    // The card ids of a user (userid) or the one card (cardid); null when neither is known.
    static HashSet<string> Owned(State s, int? userid, string cardid)
    {
        if (!string.IsNullOrEmpty(cardid))
            return s.Cards.Any(x => x.CardId == cardid) ? new HashSet<string> { cardid } : null;
        if (userid == null || !s.Users.Any(x => x.UserId == userid))
            return null;
        return s.Cards.Where(x => x.UserId == userid).Select(x => x.CardId).ToHashSet();
    }

    static List<CardExtra> Extras(List<CardExtra> extras, string cardId)
    {
        extras ??= new List<CardExtra>();
        foreach (var e in extras)
        {
            e.CardId = cardId;
            if (string.IsNullOrEmpty(e.RefKey))
                e.RefKey = Store.NewKey(12);
        }
        return extras;
    }
}
