// Stand-in for the bookmaker's server: start-up, the seed, the in-memory state and the rules it works by.
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.IdentityModel.Tokens;
using MobileCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend;

/// <summary>Starts the stand-in in-process (tests) or from Program.Main. It listens on 127.0.0.1 only.</summary>
public static class Server
{
    /// <summary>Port 0 takes a free port; read the address with app.BaseUrl().</summary>
    public static WebApplication Start(string seedPath = null, int port = 0) => Start(seedPath, $"http://127.0.0.1:{port}");

    public static WebApplication Start(string seedPath, string url)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory, Args = Array.Empty<string>() });
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls($"http://127.0.0.1:{new Uri(url).Port}");
        var store = new Store(seedPath ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location)!, "seed.json"));
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        Api.Map(app, store);
        TicketApi.Map(app, store);
        app.StartAsync().GetAwaiter().GetResult();
        store.BaseUrl = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First().TrimEnd('/') + "/";
        return app;
    }

    /// <summary>"http://127.0.0.1:PORT/"</summary>
    public static string BaseUrl(this WebApplication app) => app.Services.GetRequiredService<Store>().BaseUrl;
    /// <summary>The server's state, for tests that assert on what it received.</summary>
    public static Store Store(this WebApplication app) => app.Services.GetRequiredService<Store>();
}

public class Tip { public int TipId, IgraWebId, OrderNumber; public string Naziv; }
public class Liga { public int LigaId, SportId; public string Naziv, NazivGrupa; public int? TezMaster, TezGrupa, TezLiga; public bool EPopularna; }
/// <summary>Prematch match of the seed; Odds rows are [TipId, Kvota] or [TipId, Kvota, Granica].</summary>
public class Match
{
    public int ParID, Sifra, LigaID; public string ParNaziv, Result, HalfTime; public double StartsInHours; public List<decimal[]> Odds = new();
    [JsonIgnore] public DateTime Datum; [JsonIgnore] public Liga Liga; [JsonIgnore] public string Uver;
    [JsonIgnore] public bool Finished => Result != null;
}
/// <summary>Live match: clock starts StartedMinutesAgo before the server's start; Goals rows are [minute, team 1|2].</summary>
public class LiveMatch
{
    public int PID, Sifra, LigaID; public string ParNaziv; public double StartedMinutesAgo; public List<int[]> Goals = new(); public List<decimal[]> Odds = new();
    public decimal[] PointsPerMinute = { 2.2m, 2.0m }; public string Cards = "0-0";
    [JsonIgnore] public Liga Liga;
}
public class Ban { public bool Temporary; public double ActiveForHours; }
public class User
{
    public Guid Id; [JsonProperty("user")] public string UserName; [JsonProperty("pass")] public string Password;
    public string FirstName, LastName, Title = "0", Email, Phone; public decimal Balance, FreeBet; public bool Deactivated, BonusEligible;
    public JObject Details = new(); public Dictionary<string, Ban> Bans = new(); public List<JObject> Vouchers = new();
    public List<MessageDTO> Inbox = new(), Sent = new(); public BonusDto ChosenBonus; public List<Transaction> Transactions = new();
    public List<string> PushTokens = new();
}
public class BonusDto { public int ConfigId, TriggerId; public string Name, ImagePath, DescriptionKey; public bool OnEveryDeposit; }
public class Pick { public int TipID; public decimal Kvota, Granica; }
public class Leg { public int ParID, Sifra, SportID; public string PN; public DateTime Datum; public bool Live; public List<Pick> Picks = new(); }
/// <summary>The answer of api/Tiket/Calculate (TiketCalculateResult) and what a ticket keeps of it.</summary>
public class Calc
{
    public bool success = true; public string msg; public int komb, brPar, fiks; public string sis = "";
    public decimal minStake, kvota, kvotaMin, uplata, uplataPoKomb, manipulativenTrosok, dobivkaMin, dobivkaMax, bonus;
    public List<string> changedOdds = new();
}
public class Ticket
{
    public int Id; public string Code; public Guid? UserId; public int BetType; public decimal Stake; public int Fiks; public string Sis = "";
    public DateTime Placed; public int Status = 1; public decimal? Isplata; public int VaucherID; public bool FreeBet; public string Uuid;
    public List<Leg> Legs = new(); [JsonIgnore] public Calc Calc; [JsonIgnore] public bool Paid;
}

/// <summary>Everything the stand-in knows. Mutations go under Gate.</summary>
public class Store
{
    public readonly object Gate = new();
    public string BaseUrl;
    public readonly JObject Seed;
    public readonly DateTime StartedUtc = DateTime.UtcNow;
    public readonly TimeZoneInfo Zone;
    public readonly Postavki Settings;
    public readonly BetO2CurrencyFormater Money = new();
    public readonly Dictionary<string, string> Trans;
    public readonly List<Tip> Tipovi;
    public readonly List<Liga> Ligi;
    public readonly List<Match> Matches;
    public readonly List<LiveMatch> Live;
    public readonly List<User> Users;
    public readonly List<BonusDto> Bonuses;
    public readonly List<Ticket> Tickets = new();
    public readonly List<JObject> SignUps = new(), PasswordRequests = new();
    public readonly double TickSeconds, ClockSpeed;
    readonly SymmetricSecurityKey key;
    int nextTicket = 1, nextMessage = 1000, nextTransaction = 1;

    public Store(string seedPath)
    {
        Seed = JObject.Parse(File.ReadAllText(seedPath));
        Zone = TimeZoneInfo.FindSystemTimeZoneById((string)Seed["timeZone"] ?? "Europe/Skopje");
        Settings = Seed["settings"].ToObject<Postavki>();
        var cur = Seed["currency"].ToObject<CurrencyFormaterViewModel>();
        foreach (var c in cur.numberFormatConfigs)
            Money.AddCulture(c.Name, c.CurrencySymbol, c.PositivePattern, c.NegativePattern, c.GroupSeparator, c.DecimalSeparator, c.CurrencyDecimalDigits, c.Name == cur.Valuta);
        Trans = Seed["translations"].ToObject<Dictionary<string, string>>();
        Tipovi = Seed["tipovi"].ToObject<List<Tip>>();
        Ligi = Seed["leagues"].ToObject<List<Liga>>();
        Users = Seed["users"].ToObject<List<User>>();
        Bonuses = Seed["bonuses"]?.ToObject<List<BonusDto>>() ?? new();
        TickSeconds = (double?)Seed["liveTickSeconds"] ?? 15;
        ClockSpeed = (double?)Seed["liveClockSpeed"] ?? 1;
        key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes((string)Seed["jwtKey"] ?? "stand-in-signing-key-0123456789abcdef"));
        var now = MkNow();
        Matches = Seed["matches"].ToObject<List<Match>>();
        for (int i = 0; i < Matches.Count; i++)
        {
            var m = Matches[i];
            m.Liga = Ligi.First(l => l.LigaId == m.LigaID);
            m.Datum = Trim(now.AddHours(m.StartsInHours));
            m.Uver = (i + 1).ToString("X16");
        }
        Live = Seed["live"].ToObject<List<LiveMatch>>();
        foreach (var l in Live) l.Liga = Ligi.First(x => x.LigaId == l.LigaID);
        foreach (var u in Users)
        {
            foreach (var m in u.Inbox) m.ID = nextMessage++;
            foreach (var v in u.Vouchers.Where(v => v["CreatedDaysAgo"] != null))
            {   // seed dates are relative: CreatedDaysAgo, ValidDays (none = CreatedDate + 60 days in the app)
                var created = now.Date.AddDays(-(double)v["CreatedDaysAgo"]);
                v["CreatedDate"] = created;
                v["VaznostSerija"] = v["ValidDays"] == null ? null : created.AddDays((double)v["ValidDays"]);
                v.Remove("CreatedDaysAgo"); v.Remove("ValidDays");
            }
        }
        foreach (var t in Seed["tickets"] ?? new JArray())
        {
            var user = Users.FirstOrDefault(u => u.UserName == (string)t["user"]);
            var legs = t["pairs"].Select(p => p.ToObject<decimal[]>()).Select(p => (parId: (int)p[0], tip: (int)p[1], g: p.Length > 2 ? p[2] : 0m)).ToList();
            var slip = new TiketJS { Uplata = (decimal)t["stake"], Sis = (string)t["sis"] ?? "", betType = (int?)t["betType"] ?? 2, tiketParovi = new() };
            foreach (var g in legs.GroupBy(l => l.parId))
            {
                var p = new TiketParoviJS { PID = g.Key, L = Live.Any(x => x.PID == g.Key) ? "1" : "0" };
                var tips = g.ToList();
                p.T1ID = tips[0].tip.ToString(); p.G1 = tips[0].g.ToString(CultureInfo.InvariantCulture);
                if (tips.Count > 1) { p.T2ID = tips[1].tip.ToString(); p.G2 = tips[1].g.ToString(CultureInfo.InvariantCulture); }
                if (tips.Count > 2) { p.T3ID = tips[2].tip.ToString(); p.G3 = tips[2].g.ToString(CultureInfo.InvariantCulture); }
                slip.tiketParovi.Add(p);
            }
            slip.Fiks = slip.Sis == "" ? slip.tiketParovi.Count : (int?)t["fiks"] ?? 0;
            var (calc, ticketLegs) = Calculate(slip, true);
            if (!calc.success) throw new InvalidDataException("seed ticket " + t["code"] + ": " + calc.msg);
            var ticket = AddTicket(slip, calc, ticketLegs, user, (string)t["code"]);
            ticket.Placed = Trim(now.AddHours(-(double?)t["placedHoursAgo"] ?? -1));
        }
    }

    // ---------- time ----------
    /// <summary>Now in the offer's (Macedonian) time zone, no offset: what App.MkTIme() compares with.</summary>
    public DateTime MkNow() => Trim(TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, Zone));
    /// <summary>The machine's local now, unspecified kind: live stamps are compared with DateTime.Now.</summary>
    public static DateTime LocalNow() => Trim(DateTime.Now);
    static DateTime Trim(DateTime d) => DateTime.SpecifyKind(new DateTime(d.Ticks - d.Ticks % TimeSpan.TicksPerSecond), DateTimeKind.Unspecified);
    public string T(string key) => Trans.TryGetValue(key, out var v) ? v : key;
    public string Fmt(decimal v) => Money.DecimalToNumberString(v);

    // ---------- users and tokens ----------
    public string IssueToken(User u)
    {
        var claims = new[] { new Claim("name", u.UserName), new Claim("id", u.Id.ToString()), new Claim("firstname", u.FirstName ?? ""),
                             new Claim("lastname", u.LastName ?? ""), new Claim("title", u.Title ?? "0") };
        var jwt = new JwtSecurityToken(issuer: "backend-stand-in", claims: claims, notBefore: DateTime.UtcNow.AddMinutes(-1),
            expires: DateTime.UtcNow.AddHours((double?)Seed["tokenHours"] ?? 24), signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
        return new JwtSecurityTokenHandler().WriteToken(jwt);
    }

    /// <summary>The user of a valid "Authorization: Bearer" token, or null.</summary>
    public User UserOf(HttpRequest req)
    {
        var h = req.Headers.Authorization.ToString();
        if (!h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
        try
        {
            var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };
            var p = handler.ValidateToken(h.Substring(7).Trim(), new TokenValidationParameters
            { IssuerSigningKey = key, ValidateIssuer = false, ValidateAudience = false, ClockSkew = TimeSpan.Zero }, out _);
            var id = Guid.Parse(p.FindFirst("id").Value);
            return Users.FirstOrDefault(u => u.Id == id && !u.Deactivated);
        }
        catch { return null; }
    }

    public void Book(User u, string title, decimal amount, int type, string game = "Sport")
    {
        u.Transactions.Add(new Transaction { ID = nextTransaction++, Date = LocalNow(), TransactionTypeID = type, Game = game, Total = amount, WalletTransactionTitle = title, isWinning = true });
    }

    public void Message(User u, string title, string html) =>
        u.Inbox.Insert(0, new MessageDTO { ID = nextMessage++, Naslov = title, Poraka = html, CreatedDate = LocalNow() });

    public int NewMessageId() => nextMessage++;

    // ---------- offer ----------
    public Tip TipOf(int tipId) => Tipovi.FirstOrDefault(t => t.TipId == tipId);
    public IEnumerable<Match> Offer() => Matches.Where(m => !m.Finished && m.Datum > MkNow());

    public ParSync ToParSync(Match m) => new()
    {
        ParID = m.ParID, Sifra = m.Sifra, ParNaziv = m.ParNaziv, DatumNaIgranje = m.Datum, SportID = m.Liga.SportId, LigaID = m.LigaID,
        LigaNaziv = m.Liga.Naziv, LigaNazivWeb = m.Liga.Naziv, NazivGrupa = m.Liga.NazivGrupa, BrojNaTipovi = m.Odds.Count, isMin = false, Uver = m.Uver,
        TezinskiFaktor = SportWeight(m.Liga.SportId), TezMaster = m.Liga.TezMaster, TezGrupa = m.Liga.TezGrupa, TezLiga = m.Liga.TezLiga,
        ParTipovi = m.Odds.Select(o => ToParTip(m.ParID, o)).ToList()
    };

    public ParTip ToParTip(int parId, decimal[] o) => new()
    { ParID = parId, TipID = (int)o[0], Kvota = o[1], Granica = o.Length > 2 ? o[2] : 0, TipOrder = TipOf((int)o[0])?.OrderNumber ?? 0, IgraWebID = TipOf((int)o[0])?.IgraWebId ?? 0 };

    public ParMin ToParMin(Match m) => new()
    { ParID = m.ParID, Sifra = m.Sifra, ParNaziv = m.ParNaziv, LigaNaziv = m.Liga.Naziv, BrojNaTipovi = m.Odds.Count, DatumNaIgranje = m.Datum, SportID = m.Liga.SportId, ParTipovi = m.Odds.Select(o => ToParTip(m.ParID, o)).ToList() };

    int SportWeight(int sportId) => (int?)Seed["sports"].FirstOrDefault(s => (int)s["SportId"] == sportId)?["TezinskiFaktor"] ?? 99;

    // ---------- results ----------
    /// <summary>Does tip (with limit g) win at score h:a? 1/X/2 = 1/2/10, double chance 83/84/85, under/over 103/105, GG/NG 112/113.</summary>
    public static bool Wins(int tip, decimal g, int h, int a) => tip switch
    {
        1 => h > a, 2 => h == a, 10 => h < a, 83 => h >= a, 84 => h != a, 85 => h <= a,
        103 => h + a < g, 105 => h + a > g, 112 => h > 0 && a > 0, 113 => !(h > 0 && a > 0), _ => false
    };

    /// <summary>Final score of a finished match (prematch with a result, or a live match whose clock ran out), else null.</summary>
    public (int h, int a)? FinalScore(int parId)
    {
        var m = Matches.FirstOrDefault(x => x.ParID == parId);
        if (m != null) return m.Finished ? Score(m.Result) : null;
        var l = Live.FirstOrDefault(x => x.PID == parId);
        if (l == null) return null;
        var s = LiveState(l, LiveTick());
        return s.Finished ? (s.H, s.A) : null;
    }

    public static (int, int) Score(string r) { var p = r.Split(':', '-'); return (int.Parse(p[0]), int.Parse(p[1])); }

    // ---------- live simulation ----------
    /// <summary>The live feed changes once per tick; everything live is computed for the tick's start so a cursor means one content.</summary>
    public int LiveTick() => (int)((DateTime.UtcNow - StartedUtc).TotalSeconds / TickSeconds);

    public record LiveSnap(LiveMatch M, int Tick, int Slid, double Minute, int H, int A, bool Finished, string Period, string Code, List<(int tip, decimal g, decimal odd)> Odds, DateTime Stamp);

    public LiveSnap LiveState(LiveMatch m, int tick)
    {
        bool football = m.Liga.SportId != 22;
        double length = football ? 90 : 40;
        double realToFinish = (length - m.StartedMinutesAgo) * 60 / ClockSpeed;
        int finishTick = (int)Math.Ceiling(realToFinish / TickSeconds);
        int t = Math.Min(tick, Math.Max(finishTick, 0));
        double minute = Math.Min(length, m.StartedMinutesAgo + t * TickSeconds * ClockSpeed / 60);
        bool finished = minute >= length;
        int h, a;
        if (football) { h = m.Goals.Count(g => g[0] <= minute && g[1] == 1); a = m.Goals.Count(g => g[0] <= minute && g[1] == 2); }
        else { h = (int)(minute * (double)m.PointsPerMinute[0]) + (int)(minute / 3) % 2; a = (int)(minute * (double)m.PointsPerMinute[1]); }
        string period = finished ? "F" : football ? (minute < 45 ? "FH" : "SH") : "Q" + Math.Min(4, (int)(minute / 10) + 1);
        var odds = new List<(int, decimal, decimal)>();
        if (!finished)
        {
            double left = 1 - minute / length, wiggle = 1 + 0.015 * ((t % 5) - 2);
            foreach (var o in m.Odds)
            {
                int tip = (int)o[0]; decimal g = o.Length > 2 ? o[2] : 0;
                if (!football && (tip == 103 || tip == 105)) g = Math.Floor(h + a + g * (decimal)left) + 0.5m;
                double p = 1 / (double)o[1] * left + (Wins(tip, g, h, a) ? 1 : 0) * (1 - left);
                double odd = Math.Clamp(0.95 / Math.Max(p, 0.001) * wiggle, 1.01, 50);
                odds.Add((tip, g, Math.Round((decimal)odd, 2)));
            }
        }
        // a finished match is stamped with its end and sent once more when five minutes after its end have passed, so the app drops it
        int resend = finishTick + (int)(300 / TickSeconds) + 1;
        var stamp = finished ? DateTime.SpecifyKind(StartedUtc.AddSeconds(finishTick * TickSeconds).ToLocalTime(), DateTimeKind.Unspecified) : LocalNow();
        return new LiveSnap(m, t, 1000 + (tick >= resend ? resend : t), minute, h, a, finished, period, football ? "F" : "B", odds, stamp);
    }

    /// <summary>Current odd of a tip: live feed for live matches, the offer otherwise; null when not offered.</summary>
    public decimal? CurrentOdd(int parId, int tip, decimal g)
    {
        var l = Live.FirstOrDefault(x => x.PID == parId);
        if (l != null)
        {
            var s = LiveState(l, LiveTick());
            var o = s.Odds.FirstOrDefault(x => x.tip == tip && (x.g == g || (tip != 103 && tip != 105)));
            return o.odd == 0 ? null : o.odd;
        }
        var m = Matches.FirstOrDefault(x => x.ParID == parId);
        if (m == null || m.Finished || m.Datum <= MkNow()) return null;
        var row = m.Odds.FirstOrDefault(x => (int)x[0] == tip && (x.Length > 2 ? x[2] : 0) == g);
        return row?[1];
    }

    // ---------- slips ----------
    /// <summary>All combinations of a slip: the fixed legs (the first Fiks) in every one, each system "k1,k2/n#" choosing k of its n legs,
    /// and one pick per leg. Returns null when there are more than cap.</summary>
    public static List<List<(int leg, int pick)>> Combos(List<Leg> legs, int fiks, string sis, int cap)
    {
        var legSets = new List<List<int>> { Enumerable.Range(0, fiks).ToList() };
        int at = fiks;
        foreach (var s in (sis ?? "").Split('#', StringSplitOptions.RemoveEmptyEntries))
        {
            var ab = s.Split('/');
            int n = int.Parse(ab[1]);
            var ks = ab[0].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            if (n < 1 || at + n > legs.Count || ks.Any(k => k < 1 || k > n)) throw new FormatException("system " + s);
            var idx = Enumerable.Range(at, n).ToList(); at += n;
            var subsets = ks.SelectMany(k => Subsets(idx, k)).ToList();
            legSets = legSets.SelectMany(ls => subsets.Select(sub => ls.Concat(sub).ToList())).ToList();
            if (legSets.Count > cap) return null;
        }
        if (at != legs.Count) throw new FormatException("Fiks and systems do not cover the pairs");
        var result = new List<List<(int, int)>>();
        foreach (var ls in legSets)
        {
            var combos = new List<List<(int, int)>> { new() };
            foreach (var li in ls)
                combos = combos.SelectMany(c => legs[li].Picks.Select((_, pi) => c.Append((li, pi)).ToList())).ToList();
            result.AddRange(combos);
            if (result.Count > cap) return null;
        }
        return result;
    }

    static IEnumerable<List<int>> Subsets(List<int> items, int k) =>
        k == 0 ? new[] { new List<int>() } : items.SelectMany((x, i) => Subsets(items.Skip(i + 1).ToList(), k - 1).Select(r => r.Prepend(x).ToList()));

    static decimal Dec(string s) => decimal.Parse((s ?? "0").Replace(',', '.'), CultureInfo.InvariantCulture);
    static decimal? DecOrNull(string s) => string.IsNullOrWhiteSpace(s) ? null : Dec(s);

    /// <summary>Prices a posted slip from the current odds (offer or live feed). A changed odd fails unless accepted by the slip's flags.
    /// Seeding (tickets of the seed) also takes matches that are over, at their seed odds.</summary>
    public (Calc, List<Leg>) Calculate(TiketJS slip, bool seeding = false, bool acceptChanged = true, bool acceptHigher = true)
    {
        var c = new Calc { brPar = slip.tiketParovi?.Count ?? 0, fiks = slip.Fiks, sis = slip.Sis ?? "", uplata = slip.Uplata };
        var legs = new List<Leg>();
        Calc Fail(string msg) { c.success = false; c.msg = msg; return c; }
        if (c.brPar == 0) return (Fail(T("OBChooseAtLeastOneGame")), legs);
        if (c.brPar > 50) return (Fail(T("OBChooseAtLeastOneGame") + " (max 50)"), legs);
        foreach (var p in slip.tiketParovi)
        {
            var m = Matches.FirstOrDefault(x => x.ParID == p.PID);
            var l = Live.FirstOrDefault(x => x.PID == p.PID);
            if (m == null && l == null || legs.Any(x => x.ParID == p.PID)) return (Fail(T("OB_SiteNatprevariSeZapocnati") + ": " + (p.PN ?? p.PID.ToString())), legs);
            var leg = new Leg { ParID = p.PID, Sifra = m?.Sifra ?? l.Sifra, PN = m?.ParNaziv ?? l.ParNaziv, SportID = (m?.Liga ?? l.Liga).SportId, Live = l != null,
                                Datum = m?.Datum ?? TimeZoneInfo.ConvertTimeFromUtc(StartedUtc.AddMinutes(-l.StartedMinutesAgo), Zone) };
            foreach (var (tid, k, g) in new[] { (p.T1ID ?? p.T1, p.K1, p.G1), (p.T2ID ?? p.T2, p.K2, p.G2), (p.T3ID ?? p.T3, p.K3, p.G3) })
            {
                if (string.IsNullOrWhiteSpace(tid)) continue;
                int tip = int.Parse(tid); decimal gr = DecOrNull(g) ?? 0;
                var now = CurrentOdd(p.PID, tip, gr);
                var posted = DecOrNull(k);
                if (now == null && !seeding) return (Fail(T("OB_SiteNatprevariSeZapocnati") + ": " + leg.PN), legs);
                decimal odd = now ?? posted ?? SeedOdd(p.PID, tip, gr);
                if (posted != null && now != null && posted != now)
                {
                    c.changedOdds.Add($"{leg.PN}: {posted.Value.ToString("0.00", CultureInfo.InvariantCulture)} -> {now.Value.ToString("0.00", CultureInfo.InvariantCulture)}");
                    if (!(acceptChanged || acceptHigher && now > posted)) return (Fail(T("OBPrifakjamPogolemiPomali") + ": " + string.Join(", ", c.changedOdds)), legs);
                }
                leg.Picks.Add(new Pick { TipID = tip, Kvota = odd, Granica = gr });
            }
            if (leg.Picks.Count == 0) return (Fail(T("VeMolimeIzbereteTipovi")), legs);
            legs.Add(leg);
        }
        if (string.IsNullOrEmpty(c.sis)) c.fiks = legs.Count;
        List<List<(int leg, int pick)>> combos;
        try { combos = Combos(legs, c.fiks, c.sis, Settings.MaxKombinacii); }
        catch (FormatException e) { return (Fail(T("ChooseOptionInSystem") + " (" + e.Message + ")"), legs); }
        if (combos == null) return (Fail(T("Combinations") + " > " + Settings.MaxKombinacii), legs);
        c.komb = combos.Count;
        decimal minStake = Dec(legs.Count == 1 ? Settings.PostavkaMinUplataSingle : Settings.PostavkaMinUplataTiket);
        c.minStake = Math.Max(minStake, Dec(Settings.PostavkaMinUplataKomb) * c.komb);
        c.manipulativenTrosok = Math.Round(c.uplata * Dec(Settings.PostavkaManipulativenTrosok) / 100, 2);
        c.uplataPoKomb = c.komb == 0 ? 0 : (c.uplata - c.manipulativenTrosok) / c.komb;
        decimal Prod(List<(int leg, int pick)> combo, Func<Leg, decimal> pickOdd = null) =>
            combo.Aggregate(1m, (acc, x) => acc * (pickOdd?.Invoke(legs[x.leg]) ?? legs[x.leg].Picks[x.pick].Kvota));
        var products = combos.Select(x => Prod(x)).ToList();
        c.kvota = Math.Round(products.Max(), 2);
        c.kvotaMin = Math.Round(products.Min(), 2);
        // best case: on each match the highest pick wins, so every combination built from those picks pays
        var best = combos.Where(x => x.All(p => legs[p.leg].Picks[p.pick].Kvota == legs[p.leg].Picks.Max(q => q.Kvota))).Select(x => Prod(x)).Sum();
        decimal cap = Dec(Settings.PostavkaMaksIsplata);
        c.dobivkaMax = Math.Min(cap, Math.Round(c.uplataPoKomb * best, 2));
        c.dobivkaMin = Math.Min(cap, Math.Round(c.uplataPoKomb * products.Min(), 2));
        var notes = new List<string>();
        if (c.uplata < c.minStake) notes.Add(T("OBTheMinimumStakeIs") + " " + Fmt(c.minStake));
        if (c.uplataPoKomb * best > cap) notes.Add(T("PossibleWinMax") + " " + Fmt(cap));
        if (c.changedOdds.Count > 0) notes.Add(T("OBPrifakjamPogolemiPomali") + ": " + string.Join(", ", c.changedOdds));
        if (Dec(Settings.MaxUplata) < c.uplata) return (Fail(T("TiketMaxUplata") + " " + Settings.MaxUplata), legs);
        if (Settings.LimitiranSingl && legs.Count == 1 && c.uplata > Dec(Settings.DozvolenoSingle))
            return (Fail(T("TiketPrecekorenLimitNaSingl") + " " + Settings.DozvolenoSingle), legs);
        c.msg = notes.Count == 0 ? null : string.Join("<br/>", notes);
        return (c, legs);
    }

    decimal SeedOdd(int parId, int tip, decimal g)
    {
        var rows = Matches.FirstOrDefault(x => x.ParID == parId)?.Odds ?? Live.FirstOrDefault(x => x.PID == parId)?.Odds ?? new();
        return rows.FirstOrDefault(x => (int)x[0] == tip && (x.Length > 2 ? x[2] : 0) == g)?[1] ?? rows.FirstOrDefault(x => (int)x[0] == tip)?[1] ?? 1m;
    }

    public Ticket AddTicket(TiketJS slip, Calc calc, List<Leg> legs, User user, string code = null)
    {
        int id = nextTicket++;
        code ??= Enumerable.Range(0, 1000).Select(i => (40000000 + (id * 7919 + i) % 10000000).ToString()).First(c => Tickets.All(t => t.Code != c));
        var t = new Ticket
        {
            Id = id, Code = code, UserId = user?.Id, BetType = slip.betType, Stake = slip.Uplata,
            Fiks = calc.fiks, Sis = calc.sis, Placed = MkNow(), VaucherID = slip.VaucherID, Uuid = slip.uuid, Legs = legs, Calc = calc
        };
        Tickets.Add(t);
        return t;
    }

    /// <summary>State of one pick: true won, false lost, null not decided.</summary>
    public bool? PickState(Leg leg, Pick p) => FinalScore(leg.ParID) is { } s ? Wins(p.TipID, p.Granica, s.h, s.a) : null;

    /// <summary>Settles a ticket from the results: lost when no combination can win any more, won (and paid into the balance of an
    /// online ticket) when all are decided and some won. Status: 1 pending, 2 lost, 3 won, 4 cashed out, 6 cancelled.</summary>
    public void Settle(Ticket t)
    {
        if (t.Status != 1) return;
        var combos = Combos(t.Legs, t.Fiks, t.Sis, int.MaxValue);
        bool open = false; decimal won = 0;
        foreach (var combo in combos)
        {
            var states = combo.Select(x => PickState(t.Legs[x.leg], t.Legs[x.leg].Picks[x.pick])).ToList();
            if (states.Any(s => s == false)) continue;
            if (states.Any(s => s == null)) { open = true; continue; }
            won += t.Calc.uplataPoKomb * combo.Aggregate(1m, (a, x) => a * t.Legs[x.leg].Picks[x.pick].Kvota);
        }
        if (open) return;
        won = Math.Min(Math.Round(won, 2), Dec(Settings.PostavkaMaksIsplata));
        t.Status = won > 0 ? 3 : 2;
        t.Isplata = won;
        var u = Users.FirstOrDefault(x => x.Id == t.UserId);
        if (won > 0 && u != null && t.BetType == 2 && !t.Paid)
        {
            t.Paid = true; u.Balance += won;
            Book(u, T("OBTiket_Winnings") + " " + t.Code, won, 3);
        }
    }

    /// <summary>Cash-out offer: the potential payout discounted by the chance (1/current odd, with a 5% margin) of each match still open.
    /// Only for pending online tickets without systems and with one pick per match; 0 otherwise.</summary>
    public decimal CashoutValue(Ticket t)
    {
        Settle(t);
        if (t.Status != 1 || t.BetType != 2 || !string.IsNullOrEmpty(t.Sis) || t.Legs.Any(l => l.Picks.Count != 1)) return 0;
        decimal value = t.Calc.uplataPoKomb * t.Legs.Aggregate(1m, (a, l) => a * l.Picks[0].Kvota);
        foreach (var l in t.Legs)
        {
            var state = PickState(l, l.Picks[0]);
            if (state == false) return 0;
            if (state == null) value /= CurrentOdd(l.ParID, l.Picks[0].TipID, l.Picks[0].Granica) ?? l.Picks[0].Kvota;
        }
        return Math.Round(value * 0.95m, 2);
    }
}
