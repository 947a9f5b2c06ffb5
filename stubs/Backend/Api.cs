// Stand-in for the bookmaker's server: the paths the app's existing data stores call.
// Base addresses: APIBackendUrl -> api/..., APIV2Url -> /Tickets/..., LiveAllMatchesApi -> api/LiveOdds/GetAll?SLID=,
// LiveDetailsMatchApi and the slip's live odds -> api/LiveOdds/GetByParIDs?SLID=, results feed -> /Results/GetAllFlatSkr.
// Query keys are case-insensitive and "&&" is accepted. Dates are local ISO without offset.
using System.Globalization;
using System.Text;
using MobileCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend;

public static class Api
{
    static readonly JsonSerializerSettings JsonSettings = new() { DateFormatString = "yyyy-MM-ddTHH:mm:ss", NullValueHandling = NullValueHandling.Include };

    public static IResult Json(object o, int status = 200) => Results.Text(JsonConvert.SerializeObject(o, JsonSettings), "application/json", Encoding.UTF8, status);
    public static async Task<T> Body<T>(HttpRequest r) => JsonConvert.DeserializeObject<T>(await new StreamReader(r.Body).ReadToEndAsync());
    public static string Q(HttpRequest r, string key) => r.Query[key].FirstOrDefault();
    public static int QInt(HttpRequest r, string key, int dflt = 0) => int.TryParse(Q(r, key), out var v) ? v : dflt;

    public static void Map(WebApplication app, Store s)
    {
        IResult Locked(Func<IResult> f) { lock (s.Gate) return f(); }

        // ---- start-up, settings, translations ----
        app.MapGet("/api/VersionApk/CheckApkVersion", () =>
        {
            var v = (JObject)s.Seed["version"].DeepClone();
            var url = (string)v["ApkUrl"];
            if (string.IsNullOrEmpty(url) || !url.Contains("://")) v["ApkUrl"] = s.BaseUrl + (string.IsNullOrEmpty(url) ? "api/VersionApk/Download" : url.TrimStart('/'));
            return Json(v);
        });
        app.MapGet("/api/VersionApk/Download", () =>
        {
            var bytes = Encoding.ASCII.GetBytes("PK\u0003\u0004 stand-in apk " + s.Seed["version"]?["ApkVersion"] + "\n" + new string('.', 4096));
            return Results.File(bytes, "application/vnd.android.package-archive", "app-" + s.Seed["version"]?["ApkVersion"] + ".apk");
        });
        app.MapGet("/api/Postavki/GetTranslations", (HttpRequest r) =>
        {
            var rv = (string)s.Seed["translationsRV"] ?? "0001";
            if (Q(r, "LastRV") == rv) return Results.Text("", "application/json");
            return Json(new TranslationsResult { Translations = s.Trans, LastRV = rv });
        });
        app.MapGet("/api/Postavki/PreapreBettingObjects", () => Json(s.Seed["settings"]));
        app.MapGet("/api/Postavki/BetO2CurrencyFormaterGet", () => Json(s.Seed["currency"]));
        app.MapGet("/api/Postavki/MobileCasinoMenuSet", () => Json(s.Seed["casinoMenu"]));
        app.MapGet("/api/Postavki/SetTokenForNotifications", (HttpRequest r) => Locked(() =>
        {
            var u = s.Users.FirstOrDefault(x => x.Id.ToString() == Q(r, "UserId"));
            if (u == null) return Results.BadRequest();
            u.PushTokens.Add(Q(r, "deviceId") + "|" + Q(r, "token"));
            return Json(true);
        }));

        // ---- auth and user ----
        app.MapPost("/api/Auth/Login", async (HttpRequest r) =>
        {
            var b = await Body<JObject>(r) ?? new JObject();
            lock (s.Gate)
            {
                var u = s.Users.FirstOrDefault(x => string.Equals(x.UserName, (string)b["user"], StringComparison.OrdinalIgnoreCase) && x.Password == (string)b["pass"]);
                if (u == null) return Results.Unauthorized();
                if (u.Deactivated) return Results.StatusCode(403);
                return Json(new Dictionary<string, string> { ["token"] = s.IssueToken(u) });
            }
        });
        app.MapGet("/api/Auth/UrlTokenGet", (HttpRequest r) => s.UserOf(r) is { } u ? Results.Text(Guid.NewGuid().ToString("N")) : Results.BadRequest());
        app.MapGet("/api/User/GetBalance", (HttpRequest r) => Locked(() =>
            s.UserOf(r) is { } u ? Json(new { item1 = s.Fmt(u.Balance), item2 = u.FreeBet }) : Results.Unauthorized()));
        app.MapPost("/api/User/RemoveTokenForLogoutUser", async (HttpRequest r) =>
        {
            var token = await Body<string>(r);
            lock (s.Gate) foreach (var u in s.Users) u.PushTokens.RemoveAll(t => t.EndsWith("|" + token));
            return Json(true);
        });
        app.MapGet("/api/User/GetMessagesByUserIdMobile", (HttpRequest r) => Locked(() =>
        {
            var u = s.Users.FirstOrDefault(x => x.Id.ToString() == Q(r, "userid")) ?? s.UserOf(r);
            return u == null ? Results.NotFound() : Json(new ReceivedMessagesDTO { Messages = u.Inbox, NotReadMessages = u.Inbox.Count(m => !m.Procitana) });
        }));

        // ---- vouchers and bonuses ----
        app.MapGet("/api/Vouchers/WebVouchersGetByUserID", (HttpRequest r) => Locked(() => s.UserOf(r) is { } u ? Json(u.Vouchers) : Results.Unauthorized()));
        app.MapGet("/api/Bonus/CheckForBonuses", (HttpRequest r) => Locked(() =>
        {
            var u = s.UserOf(r);
            return Results.Text(u != null && u.BonusEligible && u.ChosenBonus == null && s.Bonuses.Count > 0 ? "true" : "false", "application/json");
        }));
        app.MapGet("/api/Bonus/GetAvailableBonuses", (HttpRequest r) => Locked(() =>
        {
            var u = s.UserOf(r) ?? s.Users.FirstOrDefault(x => x.Id.ToString() == Q(r, "userId"));
            return Json(u == null || u.ChosenBonus != null || !u.BonusEligible ? new List<BonusDto>() : s.Bonuses);
        }));
        app.MapGet("/api/Bonus/GetBonusDescription", (HttpRequest r) =>
            Results.Text(s.Seed["bonusDescriptions"]?[Q(r, "key") ?? ""]?.ToString() ?? s.T(Q(r, "key") ?? "")));
        app.MapPost("/api/Bonus/SetChosenBonus", async (HttpRequest r) =>
        {
            var b = await Body<JObject>(r);
            lock (s.Gate)
            {
                var u = s.UserOf(r);
                var chosen = b?["Dto"]?.ToObject<BonusDto>();
                if (u == null || chosen == null || u.ChosenBonus != null || !s.Bonuses.Any(x => x.ConfigId == chosen.ConfigId)) return Json(false);
                u.ChosenBonus = s.Bonuses.First(x => x.ConfigId == chosen.ConfigId);
                var tr = b["Prevodi"]?.ToObject<Dictionary<string, string>>() ?? new();
                s.Message(u, tr.GetValueOrDefault("AktivacijaBonus") ?? s.T("AktivacijaBonus"),
                    "<p>" + (tr.GetValueOrDefault("BonusToUserMessageBody") ?? s.T("BonusToUserMessageBody")) + " <b>" + u.ChosenBonus.Name + "</b></p>");
                return Json(true);
            }
        });

        // ---- offer ----
        app.MapGet("/api/OfferEx/GetAllSportovi", () => Json(s.Seed["sports"]));
        app.MapGet("/api/OfferEx/GetEPopularniLigi", () => Json(s.Ligi.Where(l => l.EPopularna).Select(l => new
        { l.LigaId, l.Naziv, NazivWeb = l.Naziv, l.SportId, l.NazivGrupa, l.TezMaster, l.TezGrupa, l.TezLiga, EPopularna = true })));
        app.MapGet("/api/OfferEx/GetAllIgriWeb", () => Json(s.Seed["igriWeb"]));
        app.MapGet("/api/OfferEx/GetAllIgriWebGrupi", () => Json(s.Seed["igriWebGrupi"]));
        app.MapGet("/api/OfferEx/GetAllTipovi", () => Json(s.Tipovi));
        app.MapGet("/api/OfferEx/GetAllTipoviGrupi", () => Json(s.Seed["tipoviGrupi"] ?? new JArray()));
        IResult Delta(HttpRequest r) => Json(s.Offer().Where(m => string.CompareOrdinal(m.Uver, Q(r, "rvv") ?? "00") > 0).Select(s.ToParSync));
        app.MapGet("/api/OfferEx/GetMinParoviDelta", Delta);
        app.MapGet("/api/OfferEx/GetParoviDelta", Delta);
        app.MapGet("/api/OfferEx/GetParDetail", (HttpRequest r) =>
            s.Offer().FirstOrDefault(m => m.ParID == QInt(r, "ParId")) is { } m ? Json(s.ToParSync(m)) : Results.NotFound());
        app.MapGet("/api/OfferEx/GetParTip", (HttpRequest r) =>
            s.Offer().FirstOrDefault(m => m.ParID == QInt(r, "parId"))?.Odds.FirstOrDefault(o => (int)o[0] == QInt(r, "tipId")) is { } o
                ? Json(s.ToParTip(QInt(r, "parId"), o)) : Results.NotFound());
        IEnumerable<ParMin> LastMinute() => s.Offer().Where(m => m.Datum <= s.MkNow().AddHours((double?)s.Seed["lastMinuteHours"] ?? 3)).OrderBy(m => m.Datum).Select(s.ToParMin);
        app.MapGet("/api/OfferEx/GetLastMinute", () => Json(LastMinute()));
        app.MapGet("/api/OfferEx/PromotedBets", () => Locked(() =>
        {
            // most played: by the number of stored tickets on the match, then the seed's list
            var played = s.Tickets.SelectMany(t => t.Legs).GroupBy(l => l.ParID).ToDictionary(g => g.Key, g => g.Count());
            var seedTop = s.Seed["najigrani"]?.ToObject<List<int>>() ?? new();
            var top = s.Offer().OrderByDescending(m => played.GetValueOrDefault(m.ParID)).ThenBy(m => seedTop.Contains(m.ParID) ? seedTop.IndexOf(m.ParID) : 999)
                .Where(m => played.ContainsKey(m.ParID) || seedTop.Contains(m.ParID)).Take(10).Select(s.ToParMin).ToList();
            return Json(new { Najigrani = top, LastMinute = LastMinute().ToList() });
        }));

        // ---- live odds feed (SLID cursor: each poll returns what changed since the cursor) ----
        IEnumerable<object> Roots(int cursor, Func<LiveMatch, bool> which)
        {
            int tick = s.LiveTick();
            return s.Live.Where(which).Select(m => s.LiveState(m, tick)).Where(x => x.Slid > cursor).Select(x => LiveRoot(s, x)).ToList();
        }
        app.MapGet("/api/LiveOdds/GetAll", (HttpRequest r) => Json(Roots(QInt(r, "SLID"), _ => true)));
        app.MapGet("/api/LiveOdds/GetByParIDs", (HttpRequest r) =>
        {
            var ids = (Q(r, "parids") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => int.TryParse(x, out var v) ? v : 0).ToHashSet();
            return Json(Roots(QInt(r, "SLID"), m => ids.Contains(m.PID)));
        });

        // ---- results / livescore (ChangeNO cursor) ----
        IResult Flat(HttpRequest r)
        {
            var all = Livescore(s);
            if (Q(r, "ChangeNO") is { } cno && int.TryParse(cno, out var n))
                return Json(all.Where(x => (int)x["CNO"] > n).OrderBy(x => (int)x["CNO"]).Select(Cno2Str));
            var day = DateTime.TryParseExact(Q(r, "DatumParovi"), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.Date : s.MkNow().Date;
            return Json(all.Where(x => ((DateTime)x["P"]).Date == day || day == s.MkNow().Date && (int)x["SID"] is 1 or 2 or 3).OrderBy(x => (int)x["CNO"]).Select(Cno2Str));
        }
        app.MapGet("/Results/GetAllFlatSkr", Flat);

        // ---- ticket status by code ----
        IResult Winning(HttpRequest r) => Locked(() =>
        {
            var t = s.Tickets.FirstOrDefault(x => x.Code == (Q(r, "ticketCode") ?? "").Trim());
            if (t == null) return Json(new ProverkaKodResult { Success = true, message = s.T("ProveriTiketTheTicketWithThisPinDoesNotExistMakeSureThatYouHaveEnteredTheCorrectPin") });
            s.Settle(t);
            var msg = t.Status switch
            {
                3 => $"{s.T("Mobile.Ticket")} {t.Code}: {s.T("msDOBITEN")}. {s.T("MTIsplata")}: {s.Fmt(t.Isplata ?? 0)}",
                2 => $"{s.T("Mobile.Ticket")} {t.Code}: {s.T("msPROMASEN")}",
                4 => $"{s.T("Mobile.Ticket")} {t.Code}: {s.T("Cashout")} {s.Fmt(t.Isplata ?? 0)}",
                _ => $"{s.T("Mobile.Ticket")} {t.Code}: {s.T("msNOV")}. {s.T("MTMaksDobivka")}: {s.Fmt(t.Calc.dobivkaMax)}"
            };
            return Json(new ProverkaKodResult { Success = true, message = msg });
        });
        app.MapGet("/Tickets/IsTicketWinning", Winning);
    }

    static JObject Cno2Str(JObject x) { var c = (JObject)x.DeepClone(); c["CNO"] = ((int)x["CNO"]).ToString(); return c; }

    /// <summary>One match of the live feed in the app's Root shape (H header, P period/clock, R result, M markets).</summary>
    public static object LiveRoot(Store s, Store.LiveSnap x)
    {
        var m = x.M; var kickoff = Store.LocalNow().AddMinutes(-x.Minute / s.ClockSpeed);
        var markets = x.Odds.GroupBy(o => (s.TipOf(o.tip)?.IgraWebId ?? 0, o.g)).Select(g => new
        { MS = "OPEN", B = g.Key.g == 0 ? null : (decimal?)g.Key.g, S = g.Select(o => new { N = o.tip, O = o.odd }).ToList() }).ToList();
        bool football = x.Code == "F";
        int quarter = Math.Min(4, (int)(x.Minute / 10) + 1);
        double clock = football ? x.Minute : x.Minute - (quarter - 1) * 10;
        return new
        {
            H = new { PID = m.PID, Sifra = m.Sifra, EID = m.PID, ES = x.Finished ? "E" : "O", LigaNaziv = m.Liga.Naziv, Pocetok = kickoff.ToString("yyyy-MM-ddTHH:mm:ss"),
                      ParNaziv = m.ParNaziv, SLID = x.Slid, S = x.Code },
            P = new { N = x.Period, S = (string)null, T = new { M = ((int)clock).ToString(), S = ((int)(clock * 60 % 60)).ToString() } },
            R = new { G = $"{x.H}-{x.A}", RC = football ? m.Cards : null, YC = football ? "1-2" : null, C = football ? "3-2" : null, S = (string)null, P = football ? null : $"{x.H}-{x.A}" },
            S = Periods(m, x.Minute).Select(p => new { G = $"{p.h}-{p.a}", PN = p.name }),
            M = markets,
            TimeStampReceived = x.Stamp
        };
    }

    /// <summary>Scores by period: football's first half once it is over, basketball's quarters so far.</summary>
    static List<(int h, int a, string name)> Periods(LiveMatch l, double minute)
    {
        if (l.Liga.SportId != 22)
            return minute < 45 ? new() : new() { (l.Goals.Count(g => g[0] <= 45 && g[1] == 1), l.Goals.Count(g => g[0] <= 45 && g[1] == 2), "FH") };
        return Enumerable.Range(1, Math.Min(4, (int)(minute / 10) + 1)).Select(q =>
        {
            double end = Math.Min(minute, q * 10.0), start = (q - 1) * 10.0;
            int qh = (int)(end * (double)l.PointsPerMinute[0]) - (int)(start * (double)l.PointsPerMinute[0]);
            int qa = (int)(end * (double)l.PointsPerMinute[1]) - (int)(start * (double)l.PointsPerMinute[1]);
            return (qh, qa, "Q" + q);
        }).ToList();
    }

    /// <summary>The results feed (LiveScore / LivescoreShortModel shape): finished and coming prematch matches, and the live ones.</summary>
    public static List<JObject> Livescore(Store s)
    {
        var list = new List<JObject>();
        int rid = 1, tick = s.LiveTick();
        JObject Row(int pid, int sifra, string name, Liga l, DateTime kickoff, int sid, int h, int a, string ht, decimal?[] k, int cno, string set = null, string smk = null, DateTime? p2 = null, (int, int) cards = default)
        {
            var teams = name.Split(':');
            return JObject.FromObject(new
            {
                RID = rid++, PID = pid, T1 = teams[0].Trim(), T2 = teams.Length > 1 ? teams[1].Trim() : "", S = sifra, L = l.LigaId, LN = l.Naziv, P = kickoff,
                P2 = p2 ?? kickoff, PP2 = (p2 ?? kickoff).AddMinutes(45), PP = kickoff, SID = sid, SPID = l.SportId,
                KT1 = sid == 0 ? null : h.ToString(), KT2 = sid == 0 ? null : a.ToString(),
                PT1 = ht?.Split(':')[0], PT2 = ht?.Split(':')[1], T1K = k[0], T0K = k[1], T02 = k[2], SET = set, SMK = smk,
                CNO = cno, CT1 = cards.Item1, CT2 = cards.Item2, HHT = ht != null, F = 0, CSL = 0, TF = 0
            }, JsonSerializer.Create(new JsonSerializerSettings { DateFormatString = "yyyy-MM-ddTHH:mm:ss" }));
        }
        decimal?[] Main(IEnumerable<decimal[]> odds) => new[] { 1, 2, 10 }.Select(t => odds.FirstOrDefault(o => (int)o[0] == t)?[1]).ToArray();
        var today = s.MkNow().Date;
        foreach (var m in s.Matches.Where(m => m.Finished || m.Datum.Date <= today.AddDays(30)))
        {
            var (h, a) = m.Finished ? Store.Score(m.Result) : (0, 0);
            list.Add(Row(m.ParID, m.Sifra, m.ParNaziv, m.Liga, m.Datum, m.Finished ? 4 : 0, h, a, m.HalfTime, Main(m.Odds), m.ParID % 100000));
        }
        int i = 0;
        foreach (var l in s.Live)
        {
            var x = s.LiveState(l, tick);
            bool football = l.Liga.SportId != 22;
            int sid = x.Finished ? 4 : football ? (x.Minute < 45 ? 1 : 3) : 1;
            string set = football ? null : string.Join(", ", Periods(l, x.Minute).Select(p => $"{p.h}:{p.a}"));
            var ht = football && x.Minute >= 45 ? $"{l.Goals.Count(g => g[0] <= 45 && g[1] == 1)}:{l.Goals.Count(g => g[0] <= 45 && g[1] == 2)}" : null;
            var localKick = Store.LocalNow().AddMinutes(-x.Minute / s.ClockSpeed);
            list.Add(Row(l.PID, l.Sifra, l.ParNaziv, l.Liga, TimeZoneInfo.ConvertTimeFromUtc(s.StartedUtc.AddMinutes(-l.StartedMinutesAgo), s.Zone), sid, x.H, x.A, ht,
                Main(l.Odds), 100000 + x.Tick * 10 + i++, set, football ? null : x.Period, localKick, Store.Score(l.Cards)));
        }
        return list;
    }
}
