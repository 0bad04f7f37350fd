// Stand-in for the app's web API, for running here: the records it keeps, in memory and
// optionally in a JSON file, and the data file with plans, tutorials and money rules.
using System.Text.Json;

namespace ApiServerStore;

public class User
{
    public int UserId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string Mobile { get; set; }
    public string Language { get; set; }
    public string Ref_Key { get; set; }
    public string AffKey { get; set; }
    public string Country { get; set; }
    public string HowKnown { get; set; }
    public string AppTheme { get; set; }
    public string Platform { get; set; }
    public string DeviceName { get; set; }
    public string OSVersion { get; set; }
    public float Latitude { get; set; }
    public float Longitude { get; set; }
    public int BalanceCents { get; set; }
    public DateTime SubscriptionEndDate { get; set; }
    public DateTime DateRegistered { get; set; }
    public bool IsCompanyAccount { get; set; }
    public bool IsEditsAllowed { get; set; } = true;
    public bool IsAddCardAllowed { get; set; } = true;
    public bool IsDelConnAllowed { get; set; } = true;
    public bool MailVerified { get; set; }
    public string VerifyKey { get; set; }
    public string ResetKey { get; set; }
}

public class CardExtra
{
    public int Id { get; set; }
    public string RefKey { get; set; }
    public string Title { get; set; }
    public string Value { get; set; }
    public string CardId { get; set; }
}

public class Card
{
    public string CardId { get; set; }
    public int UserId { get; set; }
    public string UserName { get; set; }
    public string JobTitle { get; set; }
    public string Company { get; set; }
    public string Address { get; set; }
    public string Email { get; set; }
    public string Mobile1 { get; set; }
    public string Mobile2 { get; set; }
    public string Website { get; set; }
    public string OverView { get; set; }
    public string Img { get; set; }
    public string Color { get; set; }
    public string ColorTheme { get; set; }
    public float Latitude { get; set; }
    public float Longitude { get; set; }
    public bool IsCurrentLocation { get; set; }
    public List<CardExtra> CardExtras { get; set; } = new List<CardExtra>();
    public DateTime DateCreated { get; set; }
    public DateTime DateModified { get; set; }
    public int ConnectionsCount { get; set; }
}

public class Connection
{
    public int ConnId { get; set; }
    public string CardId { get; set; }
    public string ContactCardId { get; set; }
    public int UserId { get; set; }
    public DateTime DateConnected { get; set; }
}

public class ConnectionManual
{
    public int Id { get; set; }
    public string CardId { get; set; }
    public string UserName { get; set; }
    public string JobTitle { get; set; }
    public string Company { get; set; }
    public string Website { get; set; }
    public string Email { get; set; }
    public string Address { get; set; }
    public string Mobile1 { get; set; }
    public string Mobile2 { get; set; }
    public string RefKey { get; set; }
    public string Img { get; set; }
    public DateTime DateAdded { get; set; }
    public bool IsSavedOnline { get; set; }
}

public class Order
{
    public int OrderId { get; set; }
    public int UserId { get; set; }
    public string Kind { get; set; }
    public string StoreOrderId { get; set; }
    public int Years { get; set; }
    public int AmountCents { get; set; }
    public string CompanyName { get; set; }
    public string CompanyWebsite { get; set; }
    public int AccountsNeeded { get; set; }
    public string Mobile { get; set; }
    public bool UseCrm { get; set; }
    public string CrmName { get; set; }
    public string CrmWebsite { get; set; }
    public int Subtotal { get; set; }
    public int Discount { get; set; }
    public int Total { get; set; }
    public string Currency { get; set; }
    public DateTime Date { get; set; }
}

public class Mail
{
    public string To { get; set; }
    public string Subject { get; set; }
    public string Body { get; set; }
    public DateTime Date { get; set; }
}

public class Image
{
    public string Name { get; set; }
    public string ContentType { get; set; }
    public byte[] Data { get; set; }
}

public class State
{
    public int LastId { get; set; }
    public List<User> Users { get; set; } = new List<User>();
    public List<Card> Cards { get; set; } = new List<Card>();
    public List<Connection> Connections { get; set; } = new List<Connection>();
    public List<ConnectionManual> Manuals { get; set; } = new List<ConnectionManual>();
    public List<Order> Orders { get; set; } = new List<Order>();
    public List<Mail> Mails { get; set; } = new List<Mail>();
    public List<Mail> Messages { get; set; } = new List<Mail>();
    public List<Image> Images { get; set; } = new List<Image>();
}

public class Plan
{
    public int PlanId { get; set; }
    public int Years { get; set; }
    public string PlanName { get; set; }
    public int OriginalCost { get; set; }
    public int DiscountedCost { get; set; }
}

public class Tutorial
{
    public string Language { get; set; }
    public string Title { get; set; }
    public string Link { get; set; }
    public string Img { get; set; }
}

public class CompanyRule
{
    public string Rule { get; set; }
    public string Currency { get; set; }
    public int PricePerAccountYear { get; set; }
    public int CrmPerYear { get; set; }
    public Dictionary<string, int> DiscountPercent { get; set; }
}

public class Data
{
    public int TrialMonths { get; set; }
    public int ReferralBonusCents { get; set; }
    public List<Plan> Plans { get; set; }
    public CompanyRule Company { get; set; }
    public List<Tutorial> Tutorials { get; set; }
}

/// <summary>
/// Holds the state behind one lock. Every change goes through Change, which saves the state to
/// the file given at start, if any.
/// </summary>
public class Store
{
    public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
    readonly object gate = new object();
    readonly string file;
    readonly State state;
    public readonly Data Data;

    public Store(string dataFile, string stateFile)
    {
        Data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile), Json);
        file = stateFile;
        state = file != null && File.Exists(file) ? JsonSerializer.Deserialize<State>(File.ReadAllText(file), Json) : new State();
    }

    public T Read<T>(Func<State, T> read)
    {
        lock (gate) return read(state);
    }

    public T Change<T>(Func<State, T> change)
    {
        lock (gate)
        {
            T result = change(state);
            if (file != null)
                File.WriteAllText(file, JsonSerializer.Serialize(state));
            return result;
        }
    }

    /// <summary>Today as the app counts it: UTC plus two hours.</summary>
    public static DateTime Now() => DateTime.SpecifyKind(DateTime.UtcNow.AddHours(2), DateTimeKind.Unspecified);

    public static string NewKey(int length) => Guid.NewGuid().ToString("N").Substring(0, length).ToUpperInvariant();
}
