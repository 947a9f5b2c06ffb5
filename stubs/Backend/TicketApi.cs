// Stand-in for the bookmaker's server: paths for the data stores the app lacks.
// All under APIBackendUrl. (B) = needs "Authorization: Bearer <jwt from api/Auth/Login>", else 401. JSON unless "text".
//
//  POST api/Tiket/Calculate         body TiketJS (+ IsFreeBet)                 -> TiketCalculateResult {success, msg, komb, minStake, kvota, kvotaMin,
//                                                                                uplata, uplataPoKomb, manipulativenTrosok, dobivkaMin, dobivkaMax, bonus, brPar, fiks, sis, changedOdds[]}
//  POST api/Tiket/Upload            body TiketJS (+ IsFreeBet); betType 2 = online (B), 1 = shop/temporary (jwt optional)
//                                                                              -> TiketUploadResult {success, msg, kod, tiketId, uplata, dobivkaMax, betType}
//  GET  api/Tiket/MyTickets[?card=true]                      (B)               -> [MyBet {TiketId, Type, DateOfBet, Stake, Isplata, Winnings}] (card: shop tickets)
//  GET  api/Tiket/TicketDetail?id=                           (B)               -> TicketOnlineDetail {TicketId, Kod, StatusInt, Fiks, SistemStr, Kombinacii, Uplata,
//         DobivkaMin, DobivkaMax, VkupenKoeficient, Isplata, Bonus, TiketStatus, isLive, TiketParovi[TicketPairOnline {ParID, NazivNaPar, ParInfo, SportId,
//         datumNaIgranje, isLive, Rezultat, StatusID, Tip1Id..3, Kvota1..3, granica1..3, TipPecati1..3, IgriWebNaziv1..3, obraboteno1..3, dobien1..3,
//         dobiten1..3, tiketParStatus1..3}]}; names match BetTicketDetailsKarticka/TicketParkartickaDetails case-insensitively, so it serves both
//  GET  api/Tiket/TicketLivescore[?cno=]                                       -> [LivescoreShortModel] with CNO > cno (all when 0; never empty then)
//  GET  api/Tiket/CashoutValue?id=                           (B)               -> decimal (0 = no cash-out)
//  POST api/Tiket/Cashout           {id, value, language}    (B)               -> CashoutProcess {status, title, text}; pays into the balance, closes the ticket
//  POST api/Tiket/TempTickets       TempTicketsRequest {tempIdMods:[code|id], jazik} (jwt optional: adds the user's shop tickets) -> [TiketTmplMin]
//  POST api/Tiket/TempTicketsDelete TempTicketsRequest                         -> true
//  GET  api/Tiket/TempTicketPairs?tiketId=                                     -> TiketParoviTmplMinViewModel {Fiks, Sistem, TiketParoviTmpl[TiketParoviTmplMin]}
//  GET  api/User/GetSentMessagesMobile?userid=               (B or userid)     -> ReceivedMessagesDTO {NotReadMessages: 0, Messages}
//  POST api/User/MarkMessageAsRead  {messageId, userId}                        -> true
//  POST api/User/SendMessageToAdmin {userId, text, subject}                    -> text "OK"
//  POST api/Auth/Register           RegisterModel {Username, Email, Name, SureName, Address, City, Country, countryId, DateOfBirth,
//                                   IdNumber, Embg, PostalCode, Password, ConfirmPassword, PhoneNumber, Title, PotvrdaZaNad18godini, ...}
//                                                                              -> text "Uspesno kreiran user", or the error text
//  GET  api/User/Details?username=                           (B)               -> UserDetails {UserId, UserName, Ime, Prezime, Eposta, Mobilen, Ulica, ...}
//  GET  api/User/Bans?type=BanBetting|BanLive                (B)               -> UserBansResult {HasBettingBan, IsTemporaryBan, ActiveTo}
//  GET  api/Postavki/Socials                                                   -> [facebook, instagram, twitter] (URLs)
//  POST api/Auth/ForgotPassword     {email}                                    -> {success, msg}
//  GET  api/User/Transactions?page=1&pageSize=20             (B)               -> PagedListViewModel<Transaction> {PagedList, Total}
// Ticket status (StatusInt): 1 pending, 2 lost, 3 won (online: paid into the balance), 4 cashed out. Codes are 8 digits.
using MobileCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Backend.Api;

namespace Backend;

public static class TicketApi
{
    public static void Map(WebApplication app, Store s)
    {
        IResult Locked(Func<IResult> f) { lock (s.Gate) return f(); }
        IResult Auth(HttpRequest r, Func<User, IResult> f) { lock (s.Gate) return s.UserOf(r) is { } u ? f(u) : Results.Unauthorized(); }

        // ---- betslip ----
        app.MapPost("/api/Tiket/Calculate", async (HttpRequest r) =>
        {
            var slip = await Body<JObject>(r);
            lock (s.Gate) return Json(s.Calculate(slip.ToObject<TiketJS>()).Item1);
        });
        app.MapPost("/api/Tiket/Upload", async (HttpRequest r) =>
        {
            var raw = await Body<JObject>(r);
            var slip = raw.ToObject<TiketJS>();
            bool freeBet = (bool?)raw["IsFreeBet"] ?? false;
            lock (s.Gate)
            {
                var user = s.UserOf(r);
                object Fail(string m) => new { success = false, msg = m };
                if (!string.IsNullOrEmpty(slip.uuid) && s.Tickets.FirstOrDefault(t => t.Uuid == slip.uuid) is { } again)
                    return Json(new { success = true, msg = s.T("OBSuccess"), kod = again.Code, tiketId = again.Id, uplata = again.Stake, dobivkaMax = again.Calc.dobivkaMax, betType = again.BetType });
                if (slip.betType == 2 && user == null) return Json(Fail(s.T("OBLogin")), 401);
                JObject voucher = null;
                if (slip.VaucherID != 0)
                {
                    voucher = user?.Vouchers.FirstOrDefault(v => (int)v["SerijaVaucherID"] == slip.VaucherID);
                    if (voucher == null || (bool?)voucher["IskoristenDnevenVaucer"] == true) return Json(Fail(s.T("Invalid_Voucher")));
                    slip.Uplata = (decimal)voucher["IznosVaucer"];
                }
                var (calc, legs) = s.Calculate(slip, false, slip.PrifakjamPromenetiKvoti, slip.PrifakjamPogolemiKvoti);
                if (!calc.success) return Json(Fail(calc.msg));
                if (calc.uplata < calc.minStake) return Json(Fail(s.T("OBTheMinimumStakeIs") + " " + s.Fmt(calc.minStake)));
                if (slip.betType == 2 && voucher == null)
                {
                    decimal available = freeBet ? user.FreeBet : user.Balance;
                    if (available < slip.Uplata) return Json(Fail(s.T("Ticket_NotEnoughBalance")));
                    if (freeBet) user.FreeBet -= slip.Uplata; else user.Balance -= slip.Uplata;
                }
                if (voucher != null) voucher["IskoristenDnevenVaucer"] = true;
                var t = s.AddTicket(slip, calc, legs, user);
                t.FreeBet = freeBet;
                if (slip.betType == 2) s.Book(user, s.T("OBPayment") + " " + t.Code, -slip.Uplata, 2);
                return Json(new { success = true, msg = s.T("OBSuccess") + ". " + s.T("Mobile.Code") + ": " + t.Code, kod = t.Code, tiketId = t.Id, uplata = t.Stake, dobivkaMax = calc.dobivkaMax, betType = t.BetType });
            }
        });

        // ---- my tickets, details, cash-out ----
        app.MapGet("/api/Tiket/MyTickets", (HttpRequest r) => Auth(r, u =>
        {
            int betType = Q(r, "card") == "true" ? 1 : 2;
            var mine = s.Tickets.Where(t => t.UserId == u.Id && t.BetType == betType).OrderByDescending(t => t.Placed).ToList();
            mine.ForEach(s.Settle);
            return Json(mine.Select(t => new
            {
                TiketId = t.Id, Type = t.Status switch { 2 => "PROMASEN", 3 => "DOBITEN", 4 => "CASHOUT", 6 => "STONIRAN", _ => "NACEKANJE" },
                DateOfBet = t.Placed, Stake = t.Stake, Isplata = t.Isplata, Winnings = t.Status is 3 or 4 ? t.Isplata ?? 0 : t.Calc.dobivkaMax
            }));
        }));
        app.MapGet("/api/Tiket/TicketDetail", (HttpRequest r) => Auth(r, u =>
            s.Tickets.FirstOrDefault(x => x.Id == QInt(r, "id") && x.UserId == u.Id) is { } t ? Json(Detail(s, t)) : Results.NotFound()));
        app.MapGet("/api/Tiket/TicketLivescore", (HttpRequest r) => Locked(() =>
            Json(Livescore(s).Where(x => (int)x["CNO"] > QInt(r, "cno")).OrderBy(x => (int)x["CNO"]))));
        app.MapGet("/api/Tiket/CashoutValue", (HttpRequest r) => Auth(r, u =>
            s.Tickets.FirstOrDefault(x => x.Id == QInt(r, "id") && x.UserId == u.Id) is { } t ? Json(s.CashoutValue(t)) : Results.NotFound()));
        app.MapPost("/api/Tiket/Cashout", async (HttpRequest r) =>
        {
            var b = await Body<JObject>(r);
            return Auth(r, u =>
            {
                var t = s.Tickets.FirstOrDefault(x => x.Id == (int?)b["id"] && x.UserId == u.Id);
                if (t == null) return Results.NotFound();
                var value = s.CashoutValue(t);
                if (value <= 0) return Json(new { status = false, title = s.T("Cashout"), text = s.T("OBTicketErrorPleaseTryAgain") });
                if ((decimal?)b["value"] is { } asked && asked > value)
                    return Json(new { status = false, title = s.T("Cashout"), text = s.T("OBTicketErrorPleaseTryAgain") + " (" + s.T("Cashout") + ": " + s.Fmt(value) + ")" });
                t.Status = 4; t.Isplata = value; t.Paid = true;
                u.Balance += value;
                s.Book(u, s.T("Cashout") + " " + t.Code, value, 4);
                return Json(new { status = true, title = s.T("Cashout"), text = s.T("OBSuccess") + ": " + s.Fmt(value) });
            });
        });

        // ---- temporary (shop) tickets ----
        List<Ticket> Temp(HttpRequest r, TempTicketsRequest q) =>
            s.Tickets.Where(t => t.BetType == 1 && ((q?.tempIdMods ?? new()).Any(c => c.ToString() == t.Code || c == t.Id) || s.UserOf(r) is { } u && t.UserId == u.Id)).ToList();
        app.MapPost("/api/Tiket/TempTickets", async (HttpRequest r) =>
        {
            var q = await Body<TempTicketsRequest>(r);
            return Locked(() => Json(Temp(r, q).OrderByDescending(t => t.Placed).Select(t => new TiketTmplMin
            {
                TiketId = t.Id, UplatenNa = t.Placed, Fiks = t.Fiks, DobivkaMax = t.Calc.dobivkaMax, Uplata = t.Stake, Kod = t.Code, Sistem = t.Sis,
                IsLocale = (q?.tempIdMods ?? new()).Any(c => c.ToString() == t.Code || c == t.Id), DisplayDI = t.Placed.ToString("dd.MM.yyyy HH:mm")
            })));
        });
        app.MapPost("/api/Tiket/TempTicketsDelete", async (HttpRequest r) =>
        {
            var q = await Body<TempTicketsRequest>(r);
            return Locked(() => { foreach (var t in Temp(r, q).Where(t => t.Status == 1)) t.Status = 6; return Json(true); });
        });
        app.MapGet("/api/Tiket/TempTicketPairs", (HttpRequest r) => Locked(() =>
        {
            var t = s.Tickets.FirstOrDefault(x => x.Id == QInt(r, "tiketId"));
            if (t == null) return Results.NotFound();
            return Json(new TiketParoviTmplMinViewModel
            {
                Fiks = t.Fiks, Sistem = t.Sis,
                TiketParoviTmpl = t.Legs.Select((l, i) =>
                {
                    var p = new TiketParoviTmplMin { ParId = l.ParID, TiketParId = t.Id * 100 + i, TiketId = t.Id, NazivNaPar = l.PN, DatumNaIgranje = l.Datum };
                    var pk = l.Picks;
                    (p.TipID1, p.Kvota1, p.Granica1, p.TipNaziv1, p.IgraNaziv1) = PickRow(s, pk, 0);
                    (p.TipID2, p.Kvota2, p.Granica2, p.TipNaziv2, p.IgraNaziv2) = PickRow(s, pk, 1);
                    (p.TipID3, p.Kvota3, p.Granica3, p.TipNaziv3, p.IgraNaziv3) = PickRow(s, pk, 2);
                    return p;
                }).ToList()
            });
        }));

        // ---- messages ----
        app.MapGet("/api/User/GetSentMessagesMobile", (HttpRequest r) => Locked(() =>
            (s.UserOf(r) ?? s.Users.FirstOrDefault(x => x.Id.ToString() == Q(r, "userid"))) is { } u ? Json(new ReceivedMessagesDTO { Messages = u.Sent, NotReadMessages = 0 }) : Results.NotFound()));
        app.MapPost("/api/User/MarkMessageAsRead", async (HttpRequest r) =>
        {
            var b = await Body<JObject>(r);
            return Locked(() =>
            {
                var m = s.Users.Where(u => u.Id.ToString() == (string)b["userId"]).SelectMany(u => u.Inbox).FirstOrDefault(x => x.ID == (int?)b["messageId"]);
                if (m == null) return Results.NotFound();
                m.Procitana = true;
                return Json(true);
            });
        });
        app.MapPost("/api/User/SendMessageToAdmin", async (HttpRequest r) =>
        {
            var b = await Body<JObject>(r);
            return Locked(() =>
            {
                var u = s.Users.FirstOrDefault(x => x.Id.ToString() == (string)b["userId"]) ?? s.UserOf(r);
                if (u == null || string.IsNullOrWhiteSpace((string)b["text"])) return Results.Text("ERROR");
                u.Sent.Insert(0, new MessageDTO { ID = s.NewMessageId(), Naslov = (string)b["subject"], Poraka = (string)b["text"], CreatedDate = Store.LocalNow(), Procitana = true });
                return Results.Text("OK");
            });
        });

        // ---- account ----
        app.MapPost("/api/Auth/Register", async (HttpRequest r) =>
        {
            var m = await Body<JObject>(r) ?? new JObject();
            string F(string k) => ((string)m.Properties().FirstOrDefault(p => p.Name.Equals(k, StringComparison.OrdinalIgnoreCase))?.Value)?.Trim();
            lock (s.Gate)
            {
                s.SignUps.Add(m);
                var required = new[] { "Username", "Email", "Name", "SureName", "Password", "ConfirmPassword", "DateOfBirth" };
                if (required.Any(k => string.IsNullOrEmpty(F(k)))) return Results.Text(s.T("PolinjataSeZadolzitelni"));
                if (F("Password") != F("ConfirmPassword")) return Results.Text(s.T("regLozinkiteNeSeidenticni"));
                if (!F("Email").Contains('@')) return Results.Text(s.T("ValidacijaEmail"));
                var formats = new[] { "dd.MM.yyyy", "d.M.yyyy", "MM/dd/yyyy", "M/d/yyyy", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "MM/dd/yyyy HH:mm:ss", "dd.MM.yyyy HH:mm:ss" };
                if (!DateTime.TryParseExact(F("DateOfBirth"), formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var born)
                    && !DateTime.TryParse(F("DateOfBirth"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out born))
                    return Results.Text(s.T("EPDatumNaRagjanje"));
                if (born > s.MkNow().AddYears(-18)) return Results.Text("Morate da imate navrseno 18 godini");
                if (s.Users.Any(u => u.UserName.Equals(F("Username"), StringComparison.OrdinalIgnoreCase))) return Results.Text(s.T("regKorisnickoIme") + ": " + F("Username") + " ?");
                var nu = new User
                {
                    Id = Guid.NewGuid(), UserName = F("Username"), Password = F("Password"), FirstName = F("Name"), LastName = F("SureName"), Title = F("Title") ?? "0",
                    Email = F("Email"), Phone = F("PhoneNumber"), BonusEligible = true,
                    Details = JObject.FromObject(new { Ulica = F("Address"), Opstina = F("City"), Drzava = F("Country"), PostenskiBroj = F("PostalCode"), DatumNaRagjanje = born,
                        LicnaKarta = F("IdNumber"), Embg = F("Embg"), CountryId = int.TryParse(F("countryId"), out var cid) ? cid : (int?)null, CardToDelivery = int.TryParse(F("SelectCardToDelivery"), out var cd) ? cd : (int?)null })
                };
                s.Users.Add(nu);
                s.Message(nu, s.T("Mobile.Welcome"), "<p>" + s.T("UspnoKreiranjeKorisnik") + "</p>");
                return Results.Text("Uspesno kreiran user");
            }
        });
        app.MapGet("/api/User/Details", (HttpRequest r) => Auth(r, u =>
        {
            if (!string.IsNullOrEmpty(Q(r, "username")) && !Q(r, "username").Equals(u.UserName, StringComparison.OrdinalIgnoreCase)) return Results.StatusCode(403);
            var d = (JObject)u.Details.DeepClone();
            d["UserId"] = u.Id; d["UserName"] = u.UserName; d["Ime"] = u.FirstName; d["Prezime"] = u.LastName; d["Eposta"] = u.Email; d["Mobilen"] = u.Phone;
            d["Titula"] = u.Title; d["Valuta"] = s.Settings.Valuta; d["IsDeactivated"] = u.Deactivated;
            return Json(d);
        }));
        app.MapGet("/api/User/Bans", (HttpRequest r) => Auth(r, u =>
        {
            var ban = u.Bans.GetValueOrDefault(Q(r, "type") ?? "BanBetting");
            var to = ban == null ? (DateTime?)null : TimeZoneInfo.ConvertTimeFromUtc(s.StartedUtc.AddHours(ban.ActiveForHours), s.Zone);
            return Json(new { HasBettingBan = ban != null && (!ban.Temporary || to > s.MkNow()), IsTemporaryBan = ban?.Temporary ?? false, ActiveTo = to });
        }));
        app.MapGet("/api/Postavki/Socials", () => Json(new[] { "FacebookLink", "InstagramLink", "TwitterLink" }.Select(k => (string)s.Seed["socials"]?[k])));
        app.MapPost("/api/Auth/ForgotPassword", async (HttpRequest r) =>
        {
            var b = await Body<JObject>(r) ?? new JObject();
            return Locked(() =>
            {
                var email = ((string)b["email"] ?? "").Trim();
                if (!email.Contains('@')) return Json(new { success = false, msg = s.T("ValidacijaEmail") });
                s.PasswordRequests.Add(new JObject { ["email"] = email, ["at"] = Store.LocalNow(), ["known"] = s.Users.Any(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)) });
                return Json(new { success = true, msg = s.T("Mobile.CheckEmailInfoMessage") });
            });
        });
        app.MapGet("/api/User/Transactions", (HttpRequest r) => Auth(r, u =>
        {
            int page = Math.Max(1, QInt(r, "page", 1)), size = Math.Max(1, QInt(r, "pageSize", 20));
            var all = u.Transactions.OrderByDescending(t => t.Date).ToList();
            return Json(new PagedListViewModel<Transaction> { PagedList = all.Skip((page - 1) * size).Take(size).ToList(), Total = all.Count });
        }));
    }

    static (int, decimal?, decimal?, string, string) PickRow(Store s, List<Pick> picks, int i)
    {
        if (i >= picks.Count) return (0, null, null, null, "");
        var p = picks[i]; var tip = s.TipOf(p.TipID);
        return (p.TipID, p.Kvota, p.Granica, TipName(tip, p), IgraName(s, tip));
    }

    static string TipName(Tip tip, Pick p) => (tip?.Naziv ?? p.TipID.ToString()) + (p.Granica != 0 ? " " + p.Granica.ToString(System.Globalization.CultureInfo.InvariantCulture) : "");
    static string IgraName(Store s, Tip tip) => (string)s.Seed["igriWeb"].FirstOrDefault(g => (int)g["IgraWebId"] == (tip?.IgraWebId ?? -1))?["Naziv"];

    static JObject Detail(Store s, Ticket t)
    {
        s.Settle(t);
        var d = new JObject
        {
            ["TicketId"] = t.Id, ["Kod"] = t.Code, ["StatusInt"] = t.Status, ["Fiks"] = t.Fiks, ["SistemStr"] = t.Sis, ["Kombinacii"] = t.Calc.komb, ["Uplata"] = t.Stake,
            ["DobivkaMin"] = t.Calc.dobivkaMin, ["DobivkaMax"] = t.Calc.dobivkaMax, ["VkupenKoeficient"] = t.Calc.kvota, ["Isplata"] = t.Isplata, ["Bonus"] = t.Calc.bonus,
            ["TiketStatus"] = t.Status switch { 2 => "PROMASEN", 3 => "DOBITEN", 4 => "CASHOUT", 6 => "STONIRAN", _ => "NACEKANJE" }, ["isLive"] = t.Legs.Any(l => l.Live)
        };
        var rows = new JArray();
        foreach (var l in t.Legs)
        {
            var final = s.FinalScore(l.ParID);
            var m = s.Matches.FirstOrDefault(x => x.ParID == l.ParID);
            var live = s.Live.FirstOrDefault(x => x.PID == l.ParID);
            string rez = final is { } f ? $"{f.h}:{f.a}" + (m?.HalfTime != null ? $" ({m.HalfTime})" : "")
                       : live != null ? s.LiveState(live, s.LiveTick()) is var x ? $"{x.H}:{x.A}" : null : null;
            var row = new JObject
            {
                ["ParID"] = l.ParID, ["NazivNaPar"] = l.PN, ["ParInfo"] = $"{l.Sifra} {l.PN}", ["SportId"] = l.SportID, ["SportIcon"] = $"HorizontalMenu_2_{l.SportID}.png",
                ["datumNaIgranje"] = l.Datum.ToString("yyyy-MM-ddTHH:mm:ss"), ["isLive"] = l.Live, ["Rezultat"] = rez, ["StatusID"] = final == null ? 1 : 2
            };
            for (int i = 0; i < 3; i++)
            {
                var p = i < l.Picks.Count ? l.Picks[i] : null;
                var state = p == null ? null : s.PickState(l, p);
                var tip = p == null ? null : s.TipOf(p.TipID);
                string n = (i + 1).ToString();
                row["Tip" + n + "Id"] = p?.TipID ?? 0; row["Kvota" + n] = p?.Kvota; row["granica" + n] = p?.Granica ?? 0;
                row["TipPecati" + n] = p == null ? null : TipName(tip, p); row["IgriWebNaziv" + n] = p == null ? null : IgraName(s, tip);
                row["obraboteno" + n] = state != null; row["dobien" + n] = state == true; row["dobiten" + n] = state == true;
                row["tiketParStatus" + n] = p == null ? null : state switch { true => "DOBITEN", false => "PROMASEN", _ => "NACEKANJE" };
            }
            rows.Add(row);
        }
        d["TiketParovi"] = rows;
        return d;
    }
}
