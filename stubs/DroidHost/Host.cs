// Stands in for the Android device's screen and finger and for Xamarin.Forms' Android renderers:
// it shows pages as renderers would (IsPlatformEnabled, created Shell content, Appearing/Disappearing),
// opens alerts, and carries out commands (show, tap, type, ...) one line at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DroidHost
{
    public sealed class Host : IDisposable
    {
        /// <summary>A push message arriving (title, text, url), as Firebase hands it to the app's handler. Wire it to the app's own handler; unset, the host only prints the message.</summary>
        public static Action<string, string, string> PushReceived;
        /// <summary>Runs on the main thread once the app is created: the head's services that start with the app (Firebase handing the device's token over).</summary>
        public static Action AppCreated;
        /// <summary>The running host (the platform is process-wide, so there is one at a time).</summary>
        public static Host Current { get; private set; }

        public MainLoop Loop { get; }
        public Application App { get; private set; }
        /// <summary>Where lines are written as they happen (Console.Out in the program; null in tests).</summary>
        public System.IO.TextWriter Echo { get; set; }
        public bool Quit { get; set; }
        public int QuietMs { get; set; } = 200;
        public int MaxWaitMs { get; set; } = 10000;

        readonly StringBuilder output = new StringBuilder();
        readonly List<object> alerts = new List<object>();
        DatePicker dateDialog;
        List<Page> shown = new List<Page>();
        Shell shell;

        Host(System.IO.TextWriter echo) { Loop = Platform.Init(); Echo = echo; }

        /// <summary>Initialises the platform, creates the app on the main thread (as the Android head's LoadApplication does), starts it, shows its main page and waits until it is idle.</summary>
        public static Host Start(Func<Application> createApp, System.IO.TextWriter echo = null)
        {
            Current?.Dispose();
            var host = new Host(echo);
            Current = host;
            host.Loop.ResetOperations();
            // An error the loop reports is printed and the app keeps running. On Android, an
            // exception left unhandled on the main thread ends the app.
            host.Loop.OnError = e => { e = Unwrap(e); host.Print($"UNHANDLED {e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}"); };
            host.Loop.WaitsForUser = () => host.alerts.Count > 0;
            host.Loop.AfterBatch = host.Render;
            host.Loop.Invoke(() =>
            {
                MessagingCenter.Subscribe<Page, AlertArguments>(host, Page.AlertSignalName, (p, a) => host.Open(a, $"ALERT {a.Title}: {a.Message} [{Join(a.Accept, a.Cancel)}]"));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(host, Page.ActionSheetSignalName, (p, a) =>
                    host.Open(a, $"ACTIONSHEET {a.Title} [{Join(a.Buttons?.ToArray() ?? new string[0]) }{(a.Destruction != null ? " | " + a.Destruction : "")}{(a.Cancel != null ? " | " + a.Cancel : "")}]"));
                MessagingCenter.Subscribe<Page, PromptArguments>(host, Page.PromptSignalName, (p, a) => host.Open(a, $"PROMPT {a.Title}: {a.Message} [{Join(a.Accept, a.Cancel)}] (answer TEXT, or the cancel button)"));
                host.App = createApp(); AppCreated?.Invoke(); host.App.SendStart(); host.Render();
            });
            host.Loop.WaitIdle(host.QuietMs, host.MaxWaitMs);
            return host;
        }

        public void Dispose()
        {
            Loop.Invoke(() =>
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
                MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
                if (shell != null) shell.Navigated -= OnNavigated;
            });
            Loop.AfterBatch = null;
            if (Current == this) Current = null;
        }

        /// <summary>Writes a line the way the screen shows it (from any thread).</summary>
        public void Print(string line) { lock (output) output.AppendLine(line); Echo?.WriteLine(line); }
        /// <summary>Print on the running host, or the console without one.</summary>
        public static void Say(string line) { if (Current != null) Current.Print(line); else Console.WriteLine(line); }

        /// <summary>Everything printed since the last call (alerts, navigation, command output).</summary>
        public string TakeOutput() { lock (output) { var s = output.ToString(); output.Clear(); return s; } }

        /// <summary>Runs one command line on the main thread, waits until the app is idle again and returns what was printed meanwhile (including lines printed since the previous command).</summary>
        public string Execute(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length > 0 && !line.StartsWith("#"))
            {
                try { Loop.Invoke(() => Command(line)); }
                catch (Exception e) { Print("ERROR " + Unwrap(e).Message); }
                if (line.StartsWith("wait ", StringComparison.OrdinalIgnoreCase) && double.TryParse(line.Substring(5), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var secs))
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(secs));
                if (!Loop.WaitIdle(QuietMs, MaxWaitMs)) Print($"(still busy after {MaxWaitMs / 1000} s)");
                Loop.Invoke(Render);
            }
            return TakeOutput();
        }

        /// <summary>Runs code on the main thread and waits until the app is idle (for tests).</summary>
        public T Run<T>(Func<T> f) { var r = Loop.Invoke(f); Loop.WaitIdle(QuietMs, MaxWaitMs); return r; }
        public void Run(Action a) => Run(() => { a(); return 0; });

        // ---------------------------------------------------------------- rendering stand-in

        /// <summary>The chain of pages on screen, outermost first: main page or top modal, down through Shell section, navigation stack, tabs and flyout detail to the page the user sees.</summary>
        public List<Page> ShownPages()
        {
            var chain = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null) return chain;
            var modals = main.Navigation.ModalStack;
            Descend(modals.Count > 0 ? modals[modals.Count - 1] : main, chain);
            chain.AddRange(Popups); // popups lie over the window: the pages beneath stay shown
            return chain;
        }

        static void Descend(Page p, List<Page> chain)
        {
            if (p == null || chain.Contains(p)) return;
            chain.Add(p);
            switch (p)
            {
                case Shell s:
                    var section = s.CurrentItem?.CurrentItem;
                    if (section == null) return;
                    if (section.Stack.Count > 1) Descend(section.Stack[section.Stack.Count - 1], chain);
                    else if (section.CurrentItem != null) Descend(((IShellContentController)section.CurrentItem).GetOrCreateContent(), chain);
                    return;
                case FlyoutPage f: Descend(f.Detail, chain); return;
                case IPageContainer<Page> c: Descend(c.CurrentPage, chain); return;
            }
        }

        static IReadOnlyList<Page> Popups => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack;

        /// <summary>The page the user sees (innermost of the shown chain).</summary>
        public Page CurrentPage { get { var c = ShownPages(); return c.Count == 0 ? null : c[c.Count - 1]; } }

        /// <summary>What renderers do when the screen changes: enable newly shown pages and their views, send Disappearing to pages that left the screen and Appearing to those that came.</summary>
        void Render()
        {
            var chain = ShownPages();
            if (chain.SequenceEqual(shown)) return;
            var old = shown; shown = chain;
            foreach (var p in chain) if (p is Shell s && s != shell)
                {
                    if (shell != null) shell.Navigated -= OnNavigated;
                    shell = s; s.Navigated += OnNavigated;
                }
            for (int i = old.Count - 1; i >= 0; i--) if (!chain.Contains(old[i])) ((IPageController)old[i]).SendDisappearing();
            foreach (var p in chain) if (!old.Contains(p)) { Enable(p); ((IPageController)p).SendAppearing(); }
        }

        void OnNavigated(object sender, ShellNavigatedEventArgs e) => Print("NAV " + e.Current?.Location);

        /// <summary>Sets IsPlatformEnabled on an element and its descendants, as creating renderers would.</summary>
        static void Enable(Element e)
        {
            if (e is VisualElement ve && !ve.IsPlatformEnabled)
            {
                ve.IsPlatformEnabled = true;
                // a date picker's renderer opens the date dialog when the picker is focused (also a hidden one)
                if (e is DatePicker dp) dp.FocusChangeRequested += (s, a) => { if (a.Focus && Current != null) { Current.dateDialog = dp; Current.Print($"DATE DIALOG {NameOf(dp)}: {dp.Date:yyyy-MM-dd} (pick {NameOf(dp)} DATE)"); } };
            }
            if (e is Page pg && Shell.GetTitleView(pg) is View tv) Enable(tv);
            if (e is Shell) return; // each Shell page is enabled when it is shown
            foreach (var c in ((IElementController)e).LogicalChildren.ToList()) Enable(c);
        }

        // ---------------------------------------------------------------- alerts

        void Open(object args, string text) { alerts.Add(args); Print(text); }

        void Answer(string button)
        {
            if (alerts.Count == 0) throw new InvalidOperationException("no alert is open");
            var a = alerts[alerts.Count - 1];
            bool Is(string s) => s != null && string.Equals(s, button, StringComparison.OrdinalIgnoreCase);
            switch (a)
            {
                case AlertArguments al:
                    if (!Is(al.Accept) && !Is(al.Cancel)) throw new ArgumentException($"the alert has no button '{button}'");
                    alerts.Remove(a); al.SetResult(Is(al.Accept)); break;
                case ActionSheetArguments sh:
                    var b = (sh.Buttons ?? Enumerable.Empty<string>()).Append(sh.Cancel).Append(sh.Destruction).FirstOrDefault(Is);
                    if (b == null) throw new ArgumentException($"the action sheet has no button '{button}'");
                    alerts.Remove(a); sh.SetResult(b); break;
                case PromptArguments pr:
                    alerts.Remove(a); pr.SetResult(Is(pr.Cancel) ? null : Is(pr.Accept) ? pr.InitialValue ?? "" : button); break;
            }
        }

        // ---------------------------------------------------------------- commands

        void Command(string line)
        {
            var sp = line.IndexOf(' ');
            var verb = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant();
            var rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            Render();
            switch (verb)
            {
                case "show": Show(); break;
                // Taps go to the page even while an alert, action sheet or prompt is open. On
                // Android, those dialogs block touches on the page beneath until they are
                // answered.
                case "tap": Tap(Find(rest, null)); break;
                case "type": TypeText(rest); break;
                case "pick": Pick(rest); break;
                case "check": Check(Find(rest, x => BoolProp(x) != null)); break;
                case "row": TapRow(rest); break;
                case "menu": Menu(rest); break;
                case "tab": Tab(rest); break;
                case "back": Back(); break;
                case "answer": Answer(rest); break;
                case "wait": break; // Execute lets the loop run
                case "go": Fire(() => (Shell.Current ?? throw new InvalidOperationException("the main page is no Shell")).GoToAsync(rest)); break;
                case "push": Push(rest); break;
                case "quit": Quit = true; break;
                default: throw new ArgumentException($"unknown command '{verb}' (show tap type pick check row menu tab back answer wait go push quit)");
            }
        }

        /// <summary>Starts async work on the main thread and prints its failure, as an async void handler would.</summary>
        async void Fire(Func<Task> start)
        {
            try { await start(); } catch (Exception e) { Print("ERROR " + Unwrap(e).Message); }
        }

        void Push(string rest)
        {
            var parts = rest.Split('|');
            string P(int i) => parts.Length > i ? parts[i].Trim() : "";
            if (PushReceived == null) Print($"PUSH (no handler wired) {P(0)}: {P(1)} {P(2)}"); else PushReceived(P(0), P(1), P(2));
        }

        void Back()
        {
            var main = Application.Current?.MainPage ?? throw new InvalidOperationException("no page");
            var modals = main.Navigation.ModalStack;
            if (Popups.Count > 0)
            {
                if (!Popups[Popups.Count - 1].SendBackButtonPressed()) Fire(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync());
                return;
            }
            if (modals.Count > 0)
            {
                var top = modals[modals.Count - 1];
                if (!top.SendBackButtonPressed()) Fire(() => main.Navigation.PopModalAsync());
                return;
            }
            // On Android the activity would close here and Forms would send the app to sleep. Here
            // the app stays on the same page and OnSleep is never called.
            if (!main.SendBackButtonPressed()) Print("BACK leaves the app (nothing to go back to)");
        }

        void Tab(string title)
        {
            var page = ShownPages().LastOrDefault(p => p is Shell || p is TabbedPage);
            if (page is TabbedPage tp) { tp.CurrentPage = tp.Children.FirstOrDefault(c => Same(c.Title, title)) ?? throw new ArgumentException($"no tab '{title}'"); return; }
            var s = page as Shell ?? throw new InvalidOperationException("no tabs on screen");
            var content = s.CurrentItem?.CurrentItem?.Items.FirstOrDefault(x => Same(x.Title, title));
            if (content != null) s.CurrentItem.CurrentItem.CurrentItem = content;
            else if (!ShellGo(s, title)) throw new ArgumentException($"no tab '{title}'");
        }

        /// <summary>Selects the visible Shell item or section (tab) titled so, the current item's first; activates a MenuItem.</summary>
        static bool ShellGo(Shell s, string title)
        {
            foreach (var item in s.Items.Where(i => i.IsVisible).OrderBy(i => i == s.CurrentItem ? 0 : 1))
            {
                var section = item.Items.FirstOrDefault(x => x.IsVisible && Same(x.Title, title));
                if (section == null && !Same(item.Title, title)) continue;
                s.FlyoutIsPresented = false;
                if (item is IMenuItemController mi) { mi.Activate(); return true; }
                if (section != null) item.CurrentItem = section;
                s.CurrentItem = item;
                return true;
            }
            return false;
        }

        void Menu(string title)
        {
            if (ShownPages().OfType<FlyoutPage>().LastOrDefault() is FlyoutPage f) { Tap(Find(title, null, f.Flyout)); return; }
            if (Application.Current?.MainPage is Shell s && ShellGo(s, title)) return;
            var tool = CurrentPage?.ToolbarItems.FirstOrDefault(t => Same(t.Text, title));
            if (tool != null) { ((IMenuItemController)tool).Activate(); return; }
            throw new ArgumentException($"no menu item '{title}'");
        }

        void TypeText(string rest)
        {
            var (target, text) = Split2(rest);
            // Neither IsEnabled nor IsReadOnly is checked, so text goes into fields that Android's
            // keyboard could not reach.
            switch (Find(target, x => x is InputView || x is SearchBar))
            {
                case Entry en: // as Android's keyboard: focus, text, Done (completes and clears the focus)
                    // Text is set in one step, so TextChanged fires once with the whole text.
                    // Typing on Android's keyboard changes Text key by key and raises TextChanged
                    // for each character.
                    en.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true); en.Text = text; en.SendCompleted();
                    en.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false); break;
                // The SearchBar is never focused, and its text is set in one step before the
                // search button is pressed. On Android the field takes focus and changes with each
                // key.
                case SearchBar sb: sb.Text = text; ((ISearchBarController)sb).OnSearchButtonPressed(); break;
                // Any other InputView, such as an Editor, gets its text without focus, so neither
                // Focused nor Unfocused fires. Typing on Android focuses the field first.
                case InputView iv: iv.Text = text; break;
            }
        }

        void Pick(string rest)
        {
            var (target, value) = Split2(rest);
            var open = dateDialog != null && NameOf(dateDialog) == target ? dateDialog : null;
            dateDialog = null;
            switch (open ?? Find(target, x => x is Picker || x is DatePicker || x is TimePicker))
            {
                case Picker p:
                    int i = p.Items.ToList().FindIndex(x => Same(x, value));
                    if (i < 0 && int.TryParse(value, out var n)) i = n;
                    if (i < 0 || i >= p.Items.Count) throw new ArgumentException($"'{value}' is not among {Join(p.Items.ToArray())}");
                    // The choice is made without the list dialog that Android's picker renderer
                    // opens, so Focused and Unfocused never fire around the change. IsEnabled is
                    // not checked, so a disabled picker changes too.
                    p.SelectedIndex = i; break;
                case DatePicker d: d.Date = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture); break;
                case TimePicker t: t.Time = TimeSpan.Parse(value, System.Globalization.CultureInfo.InvariantCulture); break;
            }
        }

        static PropertyInfo Prop(Element e, string name, Type type) => e.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.PropertyType == type && p.CanWrite);
        static PropertyInfo BoolProp(Element e) => Prop(e, "IsChecked", typeof(bool)) ?? Prop(e, "IsToggled", typeof(bool));

        void Check(Element e)
        {
            // Nothing checks IsEnabled here, so the check command toggles a disabled CheckBox or
            // Switch, which on Android would ignore the touch. Tap tests IsEnabled before it calls
            // this method.
            var p = BoolProp(e);
            p.SetValue(e, e is RadioButton || !(bool)p.GetValue(e));
        }

        void Tap(Element e)
        {
            if (e is VisualElement v && !v.IsEnabled) { Print($"(disabled: {Describe(e)})"); return; }
            switch (e)
            {
                case IMenuItemController mi when e is MenuItem: mi.Activate(); return;
                // SendClicked raises only Clicked and the Command. A finger on Android's button
                // also sends Pressed on touch down and Released on lift, which this tap skips.
                case IButtonController b when e is Button || e is ImageButton: b.SendClicked(); return;
            }
            for (var x = e; x != null && !(x is Page); x = x.Parent)
            {
                if (x is View view)
                {
                    // The first TapGestureRecognizer fires on a single tap, whatever its
                    // NumberOfTapsRequired, whereas Android needs that many taps. InputTransparent
                    // is not checked either, though on Android such a view lets the touch pass to
                    // what lies beneath it.
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null) { tap.SendTapped(view); return; }
                }
                if (x.Parent is ListView lv && x is Cell c) { var i = RowsOf(lv).FindIndex(r => r.view == c); if (i >= 0) { TapRow(lv, i); return; } }
                if (x.Parent is ItemsView iv && x is View rv) { var i = RowsOf(iv).FindIndex(r => r.view == rv); if (i >= 0) { TapRow(iv, i); return; } }
                if (BoolProp(x) != null) { Check(x); return; }
            }
            throw new InvalidOperationException($"nothing happens on a tap at {Describe(e)}");
        }

        void TapRow(string rest)
        {
            var (target, index) = Split2(rest);
            var list = Find(target, x => x is ListView || x is ItemsView || BindableLayout.GetItemsSource(x) != null);
            if (!int.TryParse(index, out var i)) throw new ArgumentException("row LIST INDEX");
            TapRow(list, i);
        }

        void TapRow(Element list, int i)
        {
            if (list is Layout<View> bl && BindableLayout.GetItemsSource(bl) != null) { Tap(bl.Children[i]); return; }
            var rows = RowsOf(list);
            if (i < 0 || i >= rows.Count) throw new ArgumentException($"row {i} is not there ({rows.Count} rows)");
            var row = rows[i];
            switch (list)
            {
                case ListView lv:
                    if (lv.IsGroupingEnabled) lv.NotifyRowTapped(row.group, row.inGroup, row.view as Cell);
                    else lv.NotifyRowTapped(i, row.view as Cell);
                    return;
                case SelectableItemsView sv when sv.SelectionMode == SelectionMode.Single: sv.SelectedItem = row.item; return;
                case SelectableItemsView mv when mv.SelectionMode == SelectionMode.Multiple:
                    if (mv.SelectedItems.Contains(row.item)) mv.SelectedItems.Remove(row.item); else mv.SelectedItems.Add(row.item);
                    return;
            }
            var tapView = Flatten(row.view).Select(x => x.e).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            if (tapView == null) throw new InvalidOperationException("the row does not react to a tap (selection is off)");
            Tap(tapView);
        }

        // ---------------------------------------------------------------- looking at the screen

        sealed class Rows { public object source, template; public List<(object item, Element view, int group, int inGroup)> list = new List<(object, Element, int, int)>(); }
        static readonly ConditionalWeakTable<Element, Rows> rowCache = new ConditionalWeakTable<Element, Rows>();

        /// <summary>The rows of a list, each created from the item template with the item as BindingContext (kept while the items stay the same, so taps land on the views shown).</summary>
        static List<(object item, Element view, int group, int inGroup)> RowsOf(Element list)
        {
            IEnumerable source; DataTemplate template; bool grouped;
            switch (list)
            {
                case ListView lv: source = lv.ItemsSource; template = lv.ItemTemplate; grouped = lv.IsGroupingEnabled; break;
                case ItemsView iv: source = iv.ItemsSource; template = iv.ItemTemplate; grouped = iv is GroupableItemsView g && g.IsGrouped; break;
                default: return new List<(object, Element, int, int)>();
            }
            var items = new List<(object item, int group, int inGroup)>();
            int gi = 0;
            foreach (var x in source ?? new object[0])
            {
                if (grouped && x is IEnumerable grp) { int k = 0; foreach (var y in grp) items.Add((y, gi, k++)); gi++; }
                else items.Add((x, 0, items.Count));
            }
            // A view is made for every item at once and kept for as long as the item at its index
            // stays the same. Android's ListView and RecyclerView create views only for rows on
            // screen and reuse them while scrolling. Here each item has its own view and
            // BindingContext.
            var rows = rowCache.GetValue(list, _ => new Rows());
            var fresh = new Rows { source = source, template = template };
            for (int i = 0; i < items.Count; i++)
            {
                var (item, g, k) = items[i];
                if (rows.source == source && rows.template == template && i < rows.list.Count && Equals(rows.list[i].item, item)) { fresh.list.Add(rows.list[i]); continue; }
                var t = template is DataTemplateSelector sel ? sel.SelectTemplate(item, list) : template;
                var view = t?.CreateContent() as Element ?? (list is ListView ? new TextCell { Text = item?.ToString() } : new Label { Text = item?.ToString() });
                view.BindingContext = item;
                view.Parent = list;
                Enable(view);
                fresh.list.Add((item, view, g, k));
            }
            rowCache.AddOrUpdate(list, fresh);
            return fresh.list;
        }

        static readonly ConditionalWeakTable<Element, List<Element>> headerCache = new ConditionalWeakTable<Element, List<Element>>();

        /// <summary>The header of each group of a grouped list, as a renderer shows it above the group's rows: created from the group header template (else a TextCell of the GroupDisplayBinding) with the group as BindingContext; null where there is none.</summary>
        static List<Element> HeadersOf(Element list)
        {
            IEnumerable source; DataTemplate template; BindingBase display = null; // a Binding is bound once: the header gets a copy
            switch (list)
            {
                case ListView lv when lv.IsGroupingEnabled: source = lv.ItemsSource; template = lv.GroupHeaderTemplate; display = lv.GroupDisplayBinding; break;
                case GroupableItemsView gv when gv.IsGrouped: source = gv.ItemsSource; template = gv.GroupHeaderTemplate; break;
                default: return new List<Element>();
            }
            var old = headerCache.GetValue(list, _ => new List<Element>());
            var fresh = new List<Element>();
            foreach (var grp in source ?? new object[0])
            {
                var view = old.FirstOrDefault(h => h != null && ReferenceEquals(h.BindingContext, grp));
                if (view == null)
                {
                    view = template?.CreateContent() as Element;
                    if (view == null && display is Binding b) { view = new TextCell(); view.SetBinding(TextCell.TextProperty, new Binding(b.Path, b.Mode, b.Converter, b.ConverterParameter, b.StringFormat)); }
                    if (view != null) { view.BindingContext = grp; view.Parent = list; Enable(view); }
                }
                fresh.Add(view);
            }
            headerCache.AddOrUpdate(list, fresh);
            return fresh;
        }

        /// <summary>Visible elements in tree order with their depth (rows of lists are their own part).</summary>
        static IEnumerable<(Element e, int depth)> Flatten(Element root, int depth = 0)
        {
            if (root is VisualElement ve && !ve.IsVisible) yield break;
            yield return (root, depth);
            if (root is ListView || root is ItemsView) yield break;
            if (root is Page pg && Shell.GetTitleView(pg) is View tv) foreach (var x in Flatten(tv, depth + 1)) yield return x;
            var children = root is ViewCell vc ? new Element[] { vc.View } : ((IElementController)root).LogicalChildren.ToArray();
            foreach (var c in children) if (c != null) foreach (var x in Flatten(c, depth + 1)) yield return x;
        }

        /// <summary>x:Name of an element: its StyleId, else the field of its XAML root holding it.</summary>
        static string NameOf(Element e)
        {
            if (!string.IsNullOrEmpty(e.StyleId)) return e.StyleId;
            for (var r = e.Parent; r != null; r = r.Parent)
            {
                if (r.GetType().Assembly == typeof(Element).Assembly) continue;
                for (var t = r.GetType(); t != null && t.Assembly != typeof(Element).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (typeof(Element).IsAssignableFrom(f.FieldType) && ReferenceEquals(f.GetValue(r), e)) return f.Name;
            }
            return null;
        }

        /// <summary>What the screen shows of an element: its text or value, or null for plain containers.</summary>
        static string ValueOf(Element e)
        {
            switch (e)
            {
                case Label l: return Q(l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text);
                case Button b: return Q(b.Text);
                case Entry en: return Q(en.Text) + (string.IsNullOrEmpty(en.Placeholder) ? "" : $" (placeholder {Q(en.Placeholder)})") + (en.IsPassword ? " (password)" : "");
                case Editor ed: return Q(ed.Text) + (string.IsNullOrEmpty(ed.Placeholder) ? "" : $" (placeholder {Q(ed.Placeholder)})");
                case SearchBar sb: return Q(sb.Text) + (string.IsNullOrEmpty(sb.Placeholder) ? "" : $" (placeholder {Q(sb.Placeholder)})");
                case Picker p: return (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? Q(p.Items[p.SelectedIndex]) : "(none)") + $" of [{Join(p.Items.ToArray())}]" + (string.IsNullOrEmpty(p.Title) ? "" : $" title {Q(p.Title)}");
                case DatePicker d: return d.Date.ToString("yyyy-MM-dd");
                case TimePicker t: return t.Time.ToString();
                case Switch s: return s.IsToggled ? "[on]" : "[off]";
                case CheckBox c: return c.IsChecked ? "[x]" : "[ ]";
                case RadioButton r: return (r.IsChecked ? "(o) " : "( ) ") + Q(r.Content?.ToString());
                case Image i: return "image " + Src(i.Source);
                case ImageButton ib: return "image " + Src(ib.Source);
                case Slider sl: return sl.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                case Stepper st: return st.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                case ProgressBar pb: return $"{pb.Progress:P0}";
                case ActivityIndicator ai: return ai.IsRunning ? "(busy)" : null;
                case WebView w: return "web " + (w.Source is UrlWebViewSource u ? u.Url : w.Source?.GetType().Name);
                case TextCell tc: return Q(tc.Text) + (string.IsNullOrEmpty(tc.Detail) ? "" : " " + Q(tc.Detail));
                case Span _: return null;
            }
            // Controls of stand-in packages (HtmlLabel, CachedImage, InputKit...): a Text or IsChecked property.
            if (Prop(e, "Text", typeof(string)) is PropertyInfo tp) return Q((string)tp.GetValue(e));
            if (BoolProp(e) is PropertyInfo bp) return (bool)bp.GetValue(e) ? "[x]" : "[ ]";
            return null;
        }

        static string Src(ImageSource s) => s switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            FontImageSource fi => "glyph " + fi.Glyph,
            null => "(none)",
            _ => s.GetType().Name,
        };

        static string Q(string s) => s == null ? "\"\"" : "\"" + s.Replace("\n", "\\n") + "\"";
        static string Join(params string[] xs) => string.Join(" | ", xs.Where(x => x != null));
        static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        static (string, string) Split2(string s) { var i = s.IndexOf(' '); return i < 0 ? (s, "") : (s.Substring(0, i), s.Substring(i + 1)); }
        static Exception Unwrap(Exception e) { while ((e is AggregateException || e is TargetInvocationException) && e.InnerException != null) e = e.InnerException; return e; }

        static bool Tappable(Element e) => e is View v && v.GestureRecognizers.Count > 0;

        static string Describe(Element e) => e.GetType().Name + (NameOf(e) is string n ? " " + n : "") + (ValueOf(e) is string v ? ": " + v : "")
            + (e is VisualElement ve && !ve.IsEnabled ? " (disabled)" : "") + (Tappable(e) ? " (tap)" : "");

        /// <summary>Prints the page on screen (or the top popup/modal): title, then its visible elements.</summary>
        void Show()
        {
            var chain = ShownPages();
            if (chain.Count == 0) { Print("(no page)"); return; }
            var page = chain[chain.Count - 1];
            var s = chain.OfType<Shell>().FirstOrDefault();
            var where = s != null ? " at " + s.CurrentState?.Location : "";
            var modal = Application.Current.MainPage.Navigation.ModalStack.Count + Popups.Count > 0 ? " (modal)" : "";
            Print($"PAGE {Q(page.Title)} {page.GetType().Name}{modal}{where}");
            if (s != null && !(modal.Length > 0))
            {
                var item = s.CurrentItem;
                if (item?.Items.Count > 1) Print("  TABS " + string.Join(" | ", item.Items.Select(x => (x == item.CurrentItem ? "*" : "") + x.Title + (string.IsNullOrEmpty(Xam.Shell.Badge.Badge.GetText(x)) ? "" : $" ({Xam.Shell.Badge.Badge.GetText(x)})"))));
                if (item?.CurrentItem?.Items.Count > 1) Print("  TOPTABS " + string.Join(" | ", item.CurrentItem.Items.Select(x => (x == item.CurrentItem.CurrentItem ? "*" : "") + x.Title)));
                if (((IShellController)s).FlyoutHeader is View header) foreach (var line in Lines(header, 1)) Print("  HEADER" + line.TrimEnd());
                // The entries the Android flyout lists: the shell's own grouping (visible items; tabs of AsMultipleItems items one by one).
                var flyout = s.FlyoutBehavior == FlyoutBehavior.Disabled ? new List<string>() : ((IShellController)s).GenerateFlyoutGrouping()
                    .SelectMany(g => g).Select(x => x is MenuItem mi ? mi.Text : (x as BaseShellItem)?.Title).ToList();
                if (flyout.Count > 0) Print("  MENU " + string.Join(" | ", flyout));
                if (((IShellController)s).FlyoutFooter is View footer) foreach (var line in Lines(footer, 1)) Print("  FOOTER" + line.TrimEnd());
            }
            if (chain.OfType<FlyoutPage>().LastOrDefault() is FlyoutPage f)
            {
                Print("  FLYOUT " + Q(f.Flyout.Title));
                foreach (var line in Lines(f.Flyout, 2)) Print(line);
            }
            if (page.ToolbarItems.Count > 0) Print("  TOOLBAR " + string.Join(" | ", page.ToolbarItems.Select(t => t.Text)));
            foreach (var line in Lines(page, 1)) Print(line);
            if (alerts.Count > 0) Print("  (an alert is open: answer it)");
        }

        static IEnumerable<string> Lines(Element root, int indent)
        {
            var depths = new Stack<int>();
            foreach (var (e, d) in Flatten(root).Skip(1))
            {
                while (depths.Count > 0 && depths.Peek() >= d) depths.Pop();
                var value = ValueOf(e);
                bool list = e is ListView || e is ItemsView;
                if (value == null && !list && NameOf(e) == null && !Tappable(e)) continue;
                var pad = new string(' ', 2 * (indent + depths.Count));
                depths.Push(d);
                yield return pad + Describe(e);
                if (!list) continue;
                var rows = RowsOf(e);
                var headers = HeadersOf(e);
                string Texts(Element v) => string.Join(" ", Flatten(v).Select(x => x.e).Where(x => ValueOf(x) != null || (NameOf(x) != null && Tappable(x)))
                        .Select(x => (NameOf(x) is string n ? n + "=" : "") + (ValueOf(x) ?? "(tap)")));
                if (rows.Count == 0) yield return pad + "  (no rows)";
                for (int i = 0, h = 0; i < rows.Count && i < 50; i++)
                {
                    for (; h <= rows[i].group && h < headers.Count; h++) if (headers[h] != null) yield return pad + "  GROUP " + Texts(headers[h]);
                    yield return pad + $"  [{i}] " + Texts(rows[i].view);
                }
                if (rows.Count > 50) yield return pad + $"  ... {rows.Count - 50} more rows";
            }
        }

        /// <summary>Finds TARGET on screen: by x:Name, else by its text (exact, then contained), in tree order, list rows and toolbar included. "TARGET#N" takes the N-th match.</summary>
        Element Find(string target, Func<Element, bool> filter, Element root = null)
        {
            if (string.IsNullOrWhiteSpace(target)) throw new ArgumentException("which element?");
            int nth = 1;
            var hash = target.LastIndexOf('#');
            if (hash > 0 && int.TryParse(target.Substring(hash + 1), out var n)) { nth = n; target = target.Substring(0, hash); }
            // the flyout's header and footer too, where `show` prints them (no modal page or popup over the shell)
            var flyout = root == null && Application.Current?.MainPage is Shell sh && sh.Navigation.ModalStack.Count + Popups.Count == 0
                ? new Element[] { ((IShellController)sh).FlyoutHeader, ((IShellController)sh).FlyoutFooter } : new Element[0];
            root ??= CurrentPage ?? throw new InvalidOperationException("no page");
            // Every element with IsVisible set counts, however far it is scrolled out of view and
            // whatever lies over it. On Android a finger reaches only what is drawn on screen and
            // on top.
            var all = new List<Element>();
            if (root is Page pg) all.AddRange(pg.ToolbarItems);
            foreach (var (e, _) in new[] { root }.Concat(flyout.Where(x => x != null)).SelectMany(x => Flatten(x)))
            {
                all.Add(e);
                if (e is ListView || e is ItemsView) foreach (var r in RowsOf(e)) all.AddRange(Flatten(r.view).Select(x => x.e));
            }
            if (filter != null) all = all.Where(filter).ToList();
            IEnumerable<string> Texts(Element e) => e switch
            {
                MenuItem mi => new[] { mi.Text }, Entry en => new[] { en.Text, en.Placeholder }, Editor ed => new[] { ed.Text, ed.Placeholder },
                SearchBar sb => new[] { sb.Text, sb.Placeholder }, Picker p => new[] { p.Title, p.SelectedItem?.ToString() },
                Label l => new[] { l.FormattedText?.ToString() ?? l.Text }, _ => new[] { ValueOf(e)?.Trim('"') },
            };
            foreach (var match in new Func<Element, bool>[] {
                e => NameOf(e) == target,
                e => Texts(e).Any(t => Same(t, target)),
                e => Texts(e).Any(t => t?.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0) })
            {
                var found = all.Where(match).ToList();
                if (found.Count >= nth) return found[nth - 1];
            }
            throw new ArgumentException($"no '{target}' on screen");
        }
    }
}
