// The device stand-in's screen: it plays the platform's part for the app's pages (makes them platform-enabled, sends
// Appearing and Disappearing as pages come and go, gives date and time pickers the renderer the app registers for
// them, shows the app's alerts, action sheets and prompts and the native date and time dialogs) and prints what
// the top activity shows as text: the page's title and toolbar, its content (labels, entries, buttons, pickers,
// switches, list rows through their templates), the menu when it is presented, modal pages and dialogs on top. Each
// element that can be touched gets a number, which the commands name. All reading and touching of pages happens on
// the main looper; the screen is printed again when the looper is idle and the text has settled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AActivity = Android.App.Activity;
using AActivityThread = Android.App.ActivityThread;
using ADatePickerDialog = Android.App.DatePickerDialog;
using ADialog = Android.App.Dialog;
using ATimePickerDialog = Android.App.TimePickerDialog;
using AButton = Android.Widget.Button;
using ACompoundButton = Android.Widget.CompoundButton;
using AEditText = Android.Widget.EditText;
using ARadioButton = Android.Widget.RadioButton;
using ATextView = Android.Widget.TextView;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AViewStates = Android.Views.ViewStates;

namespace DeviceStandIn
{
    /// <summary>What a number on the screen stands for: an element (view, cell, span, toolbar item, tab page, native
    /// view, dialog), and for a list row its list, group, index and item.</summary>
    sealed class Target
    {
        public Target(object element)
        {
            Element = element;
        }

        public object Element { get; }

        public object Owner { get; set; }

        public object Item { get; set; }

        public int Group { get; set; } = -1;

        public int Index { get; set; } = -1;
    }

    /// <summary>A dialog over the page (alert, action sheet, prompt): its buttons in the order shown; Cancel is what
    /// the back key does.</summary>
    sealed class Dialog
    {
        public string Kind { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public List<string> Buttons { get; } = new List<string>();

        /// <summary>The prompt's text (null for a dialog without an entry).</summary>
        public string Input { get; set; }

        public string Placeholder { get; set; }

        public Action<int> Choose { get; set; }

        public Action Cancel { get; set; }
    }

    sealed class Screen
    {
        /// <summary>
        /// A long list shows this many rows from RowOffset on, whatever their height, while Android
        /// shows as many as fit its viewport. A row's ItemAppearing and ItemDisappearing therefore
        /// follow this count and the scroll command, not a pixel position.
        /// </summary>
        const int MaxRows = 50;
        const int MaxText = 240;

        readonly object gate = new object();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly ConditionalWeakTable<Element, object> pickerRenderers = new ConditionalWeakTable<Element, object>();
        readonly ConditionalWeakTable<BindableObject, Dictionary<(int, int), (object, BindableObject)>> rows =
            new ConditionalWeakTable<BindableObject, Dictionary<(int, int), (object, BindableObject)>>();
        readonly ConditionalWeakTable<ListView, HashSet<Cell>> rowsOnScreen = new ConditionalWeakTable<ListView, HashSet<Cell>>();
        readonly List<(ListView List, Cell Cell, bool Appears)> rowsComingAndGoing = new List<(ListView, Cell, bool)>();
        Application application;
        List<Page> shown = new List<Page>();
        List<Target> targets = new List<Target>();
        string printedSignature;
        int longestList;
        string scrolledPages;
        int syncPending;
        Thread watcher;
        volatile bool watching;

        /// <summary>Whether a person types the commands (the prompt is shown again after the screen changed by itself).</summary>
        public bool Terminal { get; set; }

        /// <summary>Held while a command runs or the screen is printed, so that the two do not mix.</summary>
        public object Gate => gate;

        public Application Application => application;

        /// <summary>The element holding the keyboard's focus (set by the commands).</summary>
        public VisualElement Focused { get; set; }

        /// <summary>The targets of the screen printed last (number N is Targets[N - 1]).</summary>
        public IReadOnlyList<Target> Targets => targets;

        /// <summary>Where long lists are scrolled to: the first row shown (back to 0 when another page comes up).</summary>
        public int RowOffset { get; private set; }

        /// <summary>Scrolls long lists a screenful down (1) or up (-1), or to the top (0).</summary>
        public void Scroll(int direction)
        {
            if (direction == 0)
                RowOffset = 0;
            else if (direction > 0 && RowOffset + MaxRows < longestList)
                RowOffset += MaxRows;
            else if (direction < 0)
                RowOffset = Math.Max(0, RowOffset - MaxRows);
        }

        /// <summary>The dialog on top, or null.</summary>
        public Dialog Dialog
        {
            get { lock (dialogs) return dialogs.LastOrDefault(); }
        }

        #region The platform's part

        /// <summary>Forms.ApplicationLoaded: the activity has loaded the app; its pages are shown from now on.</summary>
        public void Attach(Application app)
        {
            if (application == app)
                return;
            if (application == null)
            {
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) => ShowAlert(a));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) => ShowActionSheet(a));
                MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) => ShowPrompt(a));
                ADialog.Shown += ShowNative;
            }
            application = app;
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    ScheduleSync();
            };
            app.DescendantAdded += (s, e) =>
            {
                if (e.Element is Picker picker)
                    picker.FocusChangeRequested += OnPickerFocusRequested;
                ScheduleSync();
            };
            app.DescendantRemoved += (s, e) => ScheduleSync();
            app.ModalPushed += (s, e) => ScheduleSync();
            app.ModalPopped += (s, e) => ScheduleSync();
            ScheduleSync();
        }

        /// <summary>
        /// Forms.ApplicationReshown: the activity is back after being stopped; the pages shown get Disappearing (Forms
        /// sends Appearing only to a page that has disappeared) and then Appearing again.
        /// </summary>
        public void Reshow(Application app)
        {
            if (application != app)
                return;
            foreach (var page in Enumerable.Reverse(shown))
                Guard(page.SendDisappearing);
            shown = new List<Page>();
            Sync();
        }

        void ScheduleSync()
        {
            if (Interlocked.Exchange(ref syncPending, 1) == 0)
                MainLooper.Post(() =>
                {
                    syncPending = 0;
                    Sync();
                });
        }

        /// <summary>
        /// Brings the pages' state in line with what is shown (on the main looper): pages no longer shown get
        /// Disappearing, pages shown now are platform-enabled (so that their alerts are sent) and get Appearing, as the
        /// platform's renderers do when they attach and detach.
        /// </summary>
        void Sync()
        {
            var visible = VisiblePages();
            var gone = shown.Where(p => !visible.Contains(p)).Reverse().ToList();
            shown = visible;
            foreach (var page in gone)
                Guard(page.SendDisappearing);
            foreach (var page in visible)
            {
                // Only the pages shown are marked platform-enabled, and only at this step. On
                // Android, the renderers mark every element they render, so the views inside these
                // pages are not marked by this step.
                if (!page.IsPlatformEnabled)
                    page.IsPlatformEnabled = true;
                Guard(page.SendAppearing);
                Guard(() => AddPickerRenderers(page));
            }
        }

        /// <summary>Date and time pickers of a type the app registers a renderer for (ExportRenderer) get one, once: it
        /// opens their dialog when they are focused. Web views load their pages (Browser).</summary>
        void AddPickerRenderers(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is WebView web)
                    Browser.Attach(web);
                // Only date and time pickers get a renderer here, and only when the app registers
                // one for their type. On Android, Xamarin.Forms gives every element a renderer,
                // and a default one where the app registers none.
                if ((child is DatePicker || child is TimePicker) && !pickerRenderers.TryGetValue(child, out _)
                    && Registrar.Registered.GetHandlerType(child.GetType()) is Type type)
                {
                    // The renderer is built with the application context. On Android,
                    // Xamarin.Forms builds renderers with the activity as their context, so a
                    // renderer that needs an activity may behave differently here.
                    dynamic renderer = Activator.CreateInstance(type, global::Android.App.Application.Context);
                    renderer.SetElement((dynamic)child);
                    pickerRenderers.Add(child, renderer);
                }
                AddPickerRenderers(child);
            }
        }

        /// <summary>A native date or time dialog: its value is typed into its entry (yyyy-MM-dd, HH:mm), OK sets it.</summary>
        void ShowNative(ADialog native)
        {
            var date = native as ADatePickerDialog;
            var time = native as ATimePickerDialog;
            if (date == null && time == null)
                return;
            var dialog = new Dialog
            {
                Kind = date != null ? "Date" : "Time",
                Input = date != null ? new DateTime(date.Year, date.Month + 1, date.DayOfMonth).ToString("yyyy-MM-dd") : time.HourOfDay.ToString("00") + ":" + time.Minute.ToString("00"),
                Placeholder = date != null ? "yyyy-MM-dd" : "HH:mm"
            };
            dialog.Buttons.Add("Cancel");
            dialog.Buttons.Add("OK");
            dialog.Choose = i =>
            {
                if (i == 0)
                    native.Cancel();
                else if (date != null && DateTime.TryParse(dialog.Input, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var day))
                    date.SetDate(day.Year, day.Month - 1, day.Day);
                else if (time != null && TimeSpan.TryParse(dialog.Input, System.Globalization.CultureInfo.InvariantCulture, out var at))
                    time.SetTime(at.Hours, at.Minutes);
                else
                    Console.WriteLine("[device] not a " + dialog.Placeholder + ": " + dialog.Input);
            };
            dialog.Cancel = native.Cancel;
            Open(dialog);
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("[error] " + Program.Describe(e));
            }
        }

        /// <summary>The pages shown: the top modal page (else the main page) and the pages it shows in turn.</summary>
        List<Page> VisiblePages()
        {
            var list = new List<Page>();
            var main = application?.MainPage;
            if (main == null)
                return list;
            var modals = main.Navigation.ModalStack;
            AddShown(modals.Count > 0 ? modals[modals.Count - 1] : main, list);
            return list;
        }

        static void AddShown(Page page, List<Page> list)
        {
            if (page == null || list.Contains(page))
                return;
            list.Add(page);
            if (page is FlyoutPage flyout)
            {
                AddShown(flyout.Flyout, list);
                AddShown(flyout.Detail, list);
            }
            else if (page is IPageContainer<Page> container)
                AddShown(container.CurrentPage, list);
        }

        void ShowAlert(AlertArguments a)
        {
            var dialog = new Dialog { Kind = "Alert", Title = a.Title, Message = a.Message };
            if (a.Cancel != null)
                dialog.Buttons.Add(a.Cancel);
            if (a.Accept != null)
                dialog.Buttons.Add(a.Accept);
            dialog.Choose = i => a.SetResult(a.Accept != null && dialog.Buttons[i] == a.Accept && (a.Cancel == null || i == 1));
            dialog.Cancel = () => a.SetResult(false);
            Open(dialog);
        }

        void ShowActionSheet(ActionSheetArguments a)
        {
            var dialog = new Dialog { Kind = "Action sheet", Title = a.Title };
            dialog.Buttons.AddRange(a.Buttons ?? new string[0]);
            if (a.Destruction != null)
                dialog.Buttons.Add(a.Destruction);
            if (a.Cancel != null)
                dialog.Buttons.Add(a.Cancel);
            dialog.Choose = i => a.SetResult(dialog.Buttons[i]);
            dialog.Cancel = () => a.SetResult(null);
            Open(dialog);
        }

        void ShowPrompt(PromptArguments a)
        {
            var dialog = new Dialog { Kind = "Prompt", Title = a.Title, Message = a.Message, Input = a.InitialValue ?? "", Placeholder = a.Placeholder };
            if (a.Cancel != null)
                dialog.Buttons.Add(a.Cancel);
            dialog.Buttons.Add(a.Accept ?? "OK");
            dialog.Choose = i => a.SetResult(i == dialog.Buttons.Count - 1 ? dialog.Input : null);
            dialog.Cancel = () => a.SetResult(null);
            Open(dialog);
        }

        /// <summary>A picker the app focuses (e.g. a hidden one behind a label) opens its choices, as its dialog does.</summary>
        void OnPickerFocusRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            var picker = (Picker)sender;
            if (!e.Focus)
                return;
            // The focus request is answered as granted without any native view taking focus. On
            // Android, the answer depends on whether the native view actually took it.
            e.Result = true;
            var dialog = new Dialog { Kind = "Picker", Title = picker.Title };
            dialog.Buttons.AddRange(picker.Items);
            dialog.Choose = i => picker.SelectedIndex = i;
            dialog.Cancel = () => { };
            Open(dialog);
        }

        void Open(Dialog dialog)
        {
            lock (dialogs)
                dialogs.Add(dialog);
        }

        /// <summary>Closes the dialog with one of its buttons (index), or as the back key does (-1); on the main looper.</summary>
        public void Close(Dialog dialog, int button)
        {
            lock (dialogs)
                dialogs.Remove(dialog);
            if (button < 0)
                dialog.Cancel();
            else
                dialog.Choose(button);
        }

        #endregion

        #region Printing

        sealed class Rendered
        {
            public string Text;
            public List<Target> Targets;
            public string Signature;
        }

        /// <summary>Prints the screen once the main looper is idle and the screen has not changed for a while (longer
        /// at the start, while the app opens its first pages).</summary>
        public void PrintSettled(int stableMilliseconds = 300, int maxMilliseconds = 4000)
        {
            lock (gate)
            {
                var started = DateTime.UtcNow;
                Rendered last = null;
                var stableSince = DateTime.UtcNow;
                while (true)
                {
                    var rendered = RenderOnLooper(10000);
                    if (rendered == null)
                    {
                        Console.WriteLine("[device] the app's main thread does not answer");
                        return;
                    }
                    if (last == null || rendered.Text != last.Text)
                        stableSince = DateTime.UtcNow;
                    last = rendered;
                    var now = DateTime.UtcNow;
                    if ((now - stableSince).TotalMilliseconds >= stableMilliseconds || (now - started).TotalMilliseconds >= maxMilliseconds)
                        break;
                    Thread.Sleep(100);
                }
                Print(last);
            }
        }

        void Print(Rendered rendered)
        {
            targets = rendered.Targets;
            printedSignature = rendered.Signature;
            Console.WriteLine();
            Console.WriteLine(rendered.Text);
        }

        /// <summary>Prints the screen again by itself when another page or dialog comes up (checked a few times a second
        /// while no command runs).</summary>
        public void StartWatching()
        {
            watching = true;
            watcher = new Thread(() =>
            {
                while (watching)
                {
                    Thread.Sleep(250);
                    if (!Monitor.TryEnter(gate))
                        continue;
                    try
                    {
                        var rendered = RenderOnLooper(2000);
                        if (watching && rendered != null && rendered.Signature != printedSignature)
                        {
                            PrintSettled();
                            if (Terminal)
                                Console.Write("> ");
                        }
                    }
                    finally
                    {
                        Monitor.Exit(gate);
                    }
                }
            }) { IsBackground = true, Name = "screen" };
            watcher.Start();
        }

        public void StopWatching()
        {
            watching = false;
            lock (gate)
            {
            }
        }

        Rendered RenderOnLooper(int timeoutMilliseconds)
        {
            Rendered result = null;
            var done = new ManualResetEventSlim();
            MainLooper.Post(() =>
            {
                try
                {
                    Sync();
                    rowsComingAndGoing.Clear();
                    result = Render();
                    // Cell appearing and disappearing events are posted to run after the text has
                    // been built, so anything their handlers change shows only on the next print.
                    // On Android they come while the rows are laid out.
                    foreach (var change in rowsComingAndGoing.ToList())
                        MainLooper.Post(() =>
                        {
                            if (change.Appears)
                                change.List.SendCellAppearing(change.Cell);
                            else
                                change.List.SendCellDisappearing(change.Cell);
                        });
                }
                catch (Exception e)
                {
                    result = new Rendered { Text = "[device] cannot show the screen: " + Program.Describe(e), Targets = new List<Target>(), Signature = "" };
                }
                finally
                {
                    done.Set();
                }
            });
            return done.Wait(timeoutMilliseconds) ? result : null;
        }

        #endregion

        #region Rendering

        /// <summary>Lines and numbered targets being written; inside a row or a touchable area, the parts of one line.</summary>
        sealed class Writer
        {
            List<string> parts;

            public List<string> Lines { get; } = new List<string>();

            public List<Target> Targets { get; } = new List<Target>();

            public StringBuilder Signature { get; } = new StringBuilder();

            public string Number(Target target)
            {
                Targets.Add(target);
                return "[" + Targets.Count + "] ";
            }

            public void Line(string text) => Lines.Add(text);

            public void Put(string text)
            {
                if (string.IsNullOrWhiteSpace(text))
                    return;
                if (parts != null)
                    parts.Add(text);
                else
                    Lines.Add("  " + text);
            }

            /// <summary>What body puts, as one line's text.</summary>
            public string Collect(Action body)
            {
                var saved = parts;
                parts = new List<string>();
                try
                {
                    body();
                    return string.Join(" | ", parts);
                }
                finally
                {
                    parts = saved;
                }
            }
        }

        Rendered Render()
        {
            var w = new Writer();
            var pages = string.Join(",", VisiblePages().Select(RuntimeHelpers.GetHashCode));
            if (pages != scrolledPages)
            {
                scrolledPages = pages;
                RowOffset = 0;
            }
            longestList = 0;
            var activity = AActivityThread.CurrentActivity;
            if (activity == null)
            {
                w.Line("=== home screen === (the app is not open)");
                w.Signature.Append("home");
            }
            else if (!(activity is FormsAppCompatActivity))
                RenderNative(activity, w);
            else if (application?.MainPage == null)
            {
                w.Line("=== " + activity.GetType().Name + " === (starting)");
                w.Signature.Append("starting");
            }
            else
            {
                var main = application.MainPage;
                var modals = main.Navigation.ModalStack;
                var top = modals.Count > 0 ? modals[modals.Count - 1] : main;
                var notes = new List<string>();
                if (modals.Count > 0)
                    notes.Add("modal, over " + TitleOf(modals.Count > 1 ? modals[modals.Count - 2] : main));
                var dialog = Dialog;
                RenderPage(top, w, notes, new List<ToolbarItem>(), dialog == null);
                if (dialog != null)
                    RenderDialog(dialog, w);
            }
            return new Rendered { Text = string.Join(Environment.NewLine, w.Lines), Targets = w.Targets, Signature = w.Signature.ToString() };
        }

        void RenderDialog(Dialog dialog, Writer w)
        {
            w.Signature.Append("|dialog" + RuntimeHelpers.GetHashCode(dialog));
            w.Line("=== " + dialog.Kind + " ===");
            w.Put(Clean(dialog.Title));
            w.Put(Clean(dialog.Message));
            if (dialog.Input != null)
                w.Put(w.Number(new Target(dialog)) + "entry" + Quote(dialog.Placeholder) + ": " + Clean(dialog.Input));
            for (int i = 0; i < dialog.Buttons.Count; i++)
                w.Put(w.Number(new Target(dialog) { Index = i }) + "<" + Clean(dialog.Buttons[i]) + ">");
        }

        /// <summary>Writes a page: containers pass on to the page they show (collecting header notes and toolbar items);
        /// a content page gets its header, toolbar and content. Without touch (a dialog is up) nothing is numbered.</summary>
        void RenderPage(Page page, Writer w, List<string> notes, List<ToolbarItem> toolbar, bool touch)
        {
            w.Signature.Append("|" + page.GetType().Name + RuntimeHelpers.GetHashCode(page));
            toolbar.AddRange(page.ToolbarItems);
            switch (page)
            {
                case FlyoutPage flyout:
                    if (flyout.IsPresented)
                    {
                        w.Signature.Append("(menu)");
                        notes.Add("menu shown over " + TitleOf(flyout.Detail) + ", \"menu\" hides it");
                        RenderPage(flyout.Flyout, w, notes, new List<ToolbarItem>(), touch);
                    }
                    else
                    {
                        notes.Add("\"menu\" shows the menu");
                        RenderPage(flyout.Detail, w, notes, toolbar, touch);
                    }
                    return;
                case NavigationPage navigation:
                    var depth = navigation.Navigation.NavigationStack.Count;
                    if (depth > 1)
                        notes.Add(depth + " deep, \"back\" goes back");
                    if (navigation.CurrentPage != null)
                        RenderPage(navigation.CurrentPage, w, notes, toolbar, touch);
                    return;
                case IPageContainer<Page> container when page is MultiPage<Page> || page is CarouselPage:
                    var children = ((IElementController)page).LogicalChildren.OfType<Page>().ToList();
                    Header(page is TabbedPage ? container.CurrentPage ?? page : page, w, notes, toolbar, touch);
                    var tabs = new StringBuilder("tabs:");
                    foreach (var child in children)
                    {
                        var title = Clean(child.Title) is var t && t.Length > 0 ? t : child.GetType().Name;
                        tabs.Append("  " + (touch ? w.Number(new Target(child) { Owner = page }) : "") + (child == container.CurrentPage ? "*" + title + "*" : title));
                    }
                    w.Put(tabs.ToString());
                    if (container.CurrentPage != null)
                    {
                        w.Signature.Append("|" + RuntimeHelpers.GetHashCode(container.CurrentPage));
                        RenderContent(container.CurrentPage, w, touch);
                    }
                    return;
            }
            Header(page, w, notes, toolbar, touch);
            RenderContent(page, w, touch);
        }

        void Header(Page page, Writer w, List<string> notes, List<ToolbarItem> toolbar, bool touch)
        {
            var title = Clean(page.Title);
            var line = "=== " + (title.Length > 0 ? title : "(no title)") + " === " + page.GetType().Name;
            var flags = new List<string>(notes);
            if (page.IsBusy)
                flags.Add("busy");
            if (flags.Count > 0)
                line += " (" + string.Join("; ", flags) + ")";
            w.Line(line);
            var items = toolbar.Distinct().ToList();
            if (items.Count > 0)
                w.Put("toolbar:" + string.Concat(items.Select(i => "  " + (touch && i.IsEnabled ? w.Number(new Target(i)) : "") + Clean(i.Text is var t && !string.IsNullOrEmpty(t) ? t : ImageName(i.IconImageSource)))));
        }

        void RenderContent(Page page, Writer w, bool touch)
        {
            if (!touch)
                return;
            foreach (var child in ((IElementController)page).LogicalChildren.ToList())
                Walk(child, w);
        }

        void Walk(Element element, Writer w)
        {
            // Only IsVisible hides an element here. An element at opacity 0, which Android draws
            // as nothing, still prints and still gets a number.
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    PutLabel(label, w);
                    return;
                case Button button:
                    w.Put(w.Number(new Target(button)) + "<" + Clean(!string.IsNullOrEmpty(button.Text) ? button.Text : ImageName(button.ImageSource)) + ">" + Disabled(button));
                    return;
                case ImageButton imageButton:
                    w.Put(w.Number(new Target(imageButton)) + "<image " + ImageName(imageButton.Source) + ">" + Disabled(imageButton));
                    return;
                case Entry entry:
                    w.Put(w.Number(new Target(entry)) + (entry.IsPassword ? "password" : "entry") + Quote(entry.Placeholder) + ": "
                        + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : Clean(entry.Text)) + Disabled(entry));
                    return;
                case Editor editor:
                    w.Put(w.Number(new Target(editor)) + "editor" + Quote(editor.Placeholder) + ": " + Clean(editor.Text) + Disabled(editor));
                    return;
                case SearchBar search:
                    w.Put(w.Number(new Target(search)) + "search" + Quote(search.Placeholder) + ": " + Clean(search.Text) + Disabled(search));
                    return;
                case Picker picker:
                    PutPicker(picker, w);
                    return;
                case DatePicker date:
                    // The date always prints as yyyy-MM-dd, whatever the picker's Format says,
                    // while Android shows it in that format.
                    w.Put(w.Number(new Target(date)) + "date: " + date.Date.ToString("yyyy-MM-dd") + Disabled(date));
                    return;
                case TimePicker time:
                    // The time always prints as hh:mm, whatever the picker's Format says, while
                    // Android shows it in that format.
                    w.Put(w.Number(new Target(time)) + "time: " + time.Time.ToString(@"hh\:mm") + Disabled(time));
                    return;
                case Switch toggle:
                    w.Put(w.Number(new Target(toggle)) + "switch: " + (toggle.IsToggled ? "on" : "off") + Disabled(toggle));
                    return;
                case CheckBox check:
                    w.Put(w.Number(new Target(check)) + "checkbox: " + (check.IsChecked ? "[x]" : "[ ]") + Disabled(check));
                    return;
                case RadioButton radio:
                    var content = radio.Content is View view ? w.Collect(() => Walk(view, w)) : Clean(radio.Content?.ToString());
                    w.Put(w.Number(new Target(radio)) + (radio.IsChecked ? "(o) " : "( ) ") + content + Disabled(radio));
                    return;
                case Slider slider:
                    w.Put(w.Number(new Target(slider)) + "slider: " + slider.Value + " (" + slider.Minimum + ".." + slider.Maximum + ")" + Disabled(slider));
                    return;
                case Stepper stepper:
                    w.Put(w.Number(new Target(stepper)) + "stepper: " + stepper.Value + " (" + stepper.Minimum + ".." + stepper.Maximum + ")" + Disabled(stepper));
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        w.Put("(loading...)");
                    return;
                case ProgressBar progress:
                    w.Put("progress: " + Math.Round(progress.Progress * 100) + "%");
                    return;
                case WebView web:
                    w.Put("web: " + (web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource html ? Clean(StripHtml(html.Html)) : ""));
                    if (Browser.TextOf(web) is string page)
                        w.Put(Clean(StripHtml(page)));
                    return;
                case ListView list:
                    PutList(list, w);
                    return;
                case ItemsView items:
                    PutItems(items, w);
                    return;
                case TableView table:
                    PutTable(table, w);
                    return;
                case Image image:
                    if (Touchable(image))
                        w.Put(w.Number(new Target(image)) + "(image " + ImageName(image.Source) + ")");
                    return;
                // A BoxView prints nothing, so a colored bar or divider that Android would draw
                // leaves no trace in the text.
                case BoxView _:
                    return;
            }
            var children = ((IElementController)element).LogicalChildren.ToList();
            if (element is View area && Touchable(area))
            {
                var number = w.Number(new Target(area));
                var text = w.Collect(() => children.ForEach(c => Walk(c, w)));
                w.Put(number + (text.Length > 0 ? text : ImageIn(area) is Image image ? "(image " + ImageName(image.Source) + ")" : "(" + area.GetType().Name + ")"));
                return;
            }
            foreach (var child in children)
                Walk(child, w);
        }

        void PutLabel(Label label, Writer w)
        {
            string text;
            var spans = label.FormattedText?.Spans;
            if (spans != null && spans.Count > 0)
            {
                var builder = new StringBuilder();
                foreach (var span in spans)
                {
                    if (span.GestureRecognizers.Any(g => g is TapGestureRecognizer))
                        builder.Append(w.Number(new Target(span) { Owner = label }));
                    builder.Append(span.Text);
                }
                text = builder.ToString();
            }
            else
                text = label.TextType == TextType.Html ? StripHtml(label.Text) : label.Text;
            text = Clean(text);
            if (Touchable(label))
                text = w.Number(new Target(label)) + (text.Length > 0 ? text : "(label)");
            w.Put(text);
        }

        void PutPicker(Picker picker, Writer w)
        {
            var items = picker.Items;
            var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? Clean(items[picker.SelectedIndex]) : "(none)";
            var line = w.Number(new Target(picker)) + "picker" + Quote(picker.Title) + ": " + selected;
            if (items.Count <= 12)
                line += "  {" + string.Join(", ", items.Select((item, i) => i + " " + Clean(item))) + "}";
            else
                line += "  {" + items.Count + " choices, 0 " + Clean(items[0]) + " ... " + (items.Count - 1) + " " + Clean(items[items.Count - 1]) + "}";
            w.Put(line + Disabled(picker));
        }

        /// <summary>A ListView: header, rows (grouped: each group's header, then its rows), footer. Each row is a cell
        /// from the list's template, kept while its item stays at that place.</summary>
        void PutList(ListView list, Writer w)
        {
            if (list.HeaderElement != null)
                Walk(list.HeaderElement, w);
            if (list.IsRefreshing)
                w.Put("(refreshing...)");
            var templated = (ITemplatedItemsList<Cell>)((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var window = new RowWindow(this, w);
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    if (group.HeaderContent != null && window.Open)
                        w.Put("# " + w.Collect(() => PutCell(group.HeaderContent, w)));
                    PutRows(list, group, g, w, window);
                }
            }
            else
                PutRows(list, templated, -1, w, window);
            window.End();
            if (list.FooterElement != null)
                Walk(list.FooterElement, w);
        }

        void PutRows(ListView list, ITemplatedItemsList<Cell> templated, int group, Writer w, RowWindow window)
        {
            var cache = rows.GetOrCreateValue(list);
            var onScreen = rowsOnScreen.GetOrCreateValue(list);
            var items = templated.ListProxy;
            for (int i = 0; i < items.Count; i++)
            {
                if (!window.Take())
                {
                    if (cache.TryGetValue((group, i), out var left) && onScreen.Remove((Cell)left.Item2))
                        rowsComingAndGoing.Add((list, (Cell)left.Item2, false));
                    continue;
                }
                var item = items[i];
                var key = (group, i);
                // A cell is kept for its place (group and index) while the same item sits there,
                // and is made again from the template when the item there changes. This happens
                // whatever the list's CachingStrategy says, while on Android that setting decides
                // whether cells are kept or recycled.
                if (!cache.TryGetValue(key, out var kept) || !Equals(kept.Item1, item))
                    cache[key] = kept = (item, templated[i]);
                var cell = (Cell)kept.Item2;
                // As Android's list does, a row that comes into view raises ItemAppearing (once, until it leaves).
                if (onScreen.Add(cell))
                    rowsComingAndGoing.Add((list, cell, true));
                if (!cell.IsEnabled)
                    w.Put("- " + w.Collect(() => PutCell(cell, w)));
                else
                {
                    var number = w.Number(new Target(cell) { Owner = list, Group = group, Index = i, Item = item });
                    w.Put(number + "- " + w.Collect(() => PutCell(cell, w)));
                }
            }
        }

        void PutCell(Cell cell, Writer w)
        {
            switch (cell)
            {
                case ViewCell viewCell:
                    if (viewCell.View != null)
                        Walk(viewCell.View, w);
                    break;
                case TextCell text:
                    w.Put(Clean(text.Text));
                    w.Put(Clean(text.Detail));
                    break;
                case SwitchCell toggle:
                    w.Put(w.Number(new Target(toggle)) + "switch " + Clean(toggle.Text) + ": " + (toggle.On ? "on" : "off"));
                    break;
                case EntryCell entry:
                    w.Put(w.Number(new Target(entry)) + "entry " + Clean(entry.Label) + Quote(entry.Placeholder) + ": " + Clean(entry.Text));
                    break;
                default:
                    w.Put(Clean(cell.BindingContext?.ToString()));
                    break;
            }
        }

        /// <summary>The rows of a long list that are shown: MaxRows from the scroll position on.</summary>
        sealed class RowWindow
        {
            readonly Screen screen;
            readonly Writer w;
            int shown;
            int total;

            public RowWindow(Screen screen, Writer w)
            {
                this.screen = screen;
                this.w = w;
            }

            /// <summary>Whether the next row is shown.</summary>
            public bool Open => total >= screen.RowOffset && shown < MaxRows;

            /// <summary>Counts a row; answers whether it is shown.</summary>
            public bool Take()
            {
                var open = Open;
                if (open && shown == 0 && screen.RowOffset > 0)
                    w.Put("... " + screen.RowOffset + " rows above (\"scroll up\")");
                total++;
                if (open)
                    shown++;
                return open;
            }

            public void End()
            {
                screen.longestList = Math.Max(screen.longestList, total);
                if (total > screen.RowOffset + shown)
                    w.Put("... " + (total - screen.RowOffset - shown) + " more rows (\"scroll\")");
            }
        }

        /// <summary>A CollectionView or CarouselView: header, rows made from the item template (the current one of a
        /// carousel marked), footer; the empty view when there are no items.</summary>
        void PutItems(ItemsView view, Writer w)
        {
            var structured = view as StructuredItemsView;
            PutHeaderOrFooter(structured?.Header, structured?.HeaderTemplate, view, w);
            var items = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var grouped = view is GroupableItemsView groupable && groupable.IsGrouped;
            var selectable = view as SelectableItemsView;
            var carousel = view as CarouselView;
            var cache = rows.GetOrCreateValue(view);
            if (items.Count == 0)
                PutHeaderOrFooter(view.EmptyView, view.EmptyViewTemplate, view, w);
            var window = new RowWindow(this, w);
            for (int g = 0; g < items.Count; g++)
            {
                var entries = grouped && items[g] is IEnumerable members ? members.Cast<object>().ToList() : new List<object> { items[g] };
                if (grouped && window.Open)
                    w.Put("# " + w.Collect(() => Walk(ItemView(view, cache, (g, -1), items[g], ((GroupableItemsView)view).GroupHeaderTemplate), w)));
                for (int i = 0; i < entries.Count; i++)
                {
                    if (!window.Take())
                        continue;
                    var item = entries[i];
                    var row = ItemView(view, cache, (grouped ? g : -1, grouped ? i : g), item, view.ItemTemplate);
                    var index = grouped ? i : g;
                    var mark = "";
                    if (carousel != null && carousel.Position == index)
                        mark = "* ";
                    else if (selectable != null && (Equals(selectable.SelectedItem, item) || (selectable.SelectedItems?.Contains(item) ?? false)))
                        mark = "* ";
                    var touchable = carousel != null || (selectable != null && selectable.SelectionMode != SelectionMode.None);
                    var number = touchable ? w.Number(new Target(row) { Owner = view, Group = grouped ? g : -1, Index = index, Item = item }) : "";
                    w.Put(number + "- " + mark + w.Collect(() => Walk(row, w)));
                }
            }
            window.End();
            PutHeaderOrFooter(structured?.Footer, structured?.FooterTemplate, view, w);
        }

        void PutHeaderOrFooter(object content, DataTemplate template, ItemsView view, Writer w)
        {
            if (content == null)
                return;
            if (template == null && content is View shownView)
            {
                if (shownView.Parent == null)
                    shownView.Parent = view;
                Walk(shownView, w);
            }
            else if (template == null)
                w.Put(Clean(content.ToString()));
            else
                Walk(ItemView(view, rows.GetOrCreateValue(view), (-2, RuntimeHelpers.GetHashCode(content)), content, template), w);
        }

        /// <summary>The view showing one item, made from its template (a selector picks one) and kept while the item stays.</summary>
        static View ItemView(ItemsView owner, Dictionary<(int, int), (object, BindableObject)> cache, (int, int) key, object item, DataTemplate template)
        {
            if (cache.TryGetValue(key, out var kept) && Equals(kept.Item1, item))
                return (View)kept.Item2;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, owner);
            var content = template?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            view.Parent = owner;
            cache[key] = (item, view);
            return view;
        }

        void PutTable(TableView table, Writer w)
        {
            if (table.Root == null)
                return;
            w.Put(Clean(table.Root.Title));
            foreach (var section in table.Root)
            {
                w.Put("# " + Clean(section.Title));
                foreach (var cell in section)
                {
                    if (cell is SwitchCell || cell is EntryCell || !cell.IsEnabled)
                        PutCell(cell, w);
                    else
                        w.Put(w.Number(new Target(cell) { Owner = table }) + "- " + w.Collect(() => PutCell(cell, w)));
                }
            }
        }

        /// <summary>An activity with a native layout (not a Xamarin.Forms one): the views of its window.</summary>
        void RenderNative(AActivity activity, Writer w)
        {
            w.Signature.Append("native" + RuntimeHelpers.GetHashCode(activity));
            w.Line("=== " + activity.GetType().Name + " === native screen (\"back\" leaves it)");
            PutNative(activity.Window.DecorView, w);
        }

        void PutNative(AView view, Writer w)
        {
            if (view == null || view.Visibility != AViewStates.Visible)
                return;
            switch (view)
            {
                case ARadioButton radio:
                    w.Put(w.Number(new Target(radio)) + (radio.Checked ? "(o) " : "( ) ") + Clean(radio.Text));
                    return;
                case ACompoundButton check:
                    w.Put(w.Number(new Target(check)) + (check.Checked ? "[x] " : "[ ] ") + Clean(check.Text));
                    return;
                case AButton button:
                    w.Put(w.Number(new Target(button)) + "<" + Clean(button.Text) + ">");
                    return;
                case AEditText edit:
                    w.Put(w.Number(new Target(edit)) + "entry" + Quote(edit.Hint) + ": " + Clean(edit.Text));
                    return;
                case ATextView text:
                    w.Put(Clean(text.Text));
                    return;
                case AViewGroup group:
                    for (int i = 0; i < group.ChildCount; i++)
                        PutNative(group.GetChildAt(i), w);
                    return;
            }
        }

        #endregion

        #region Text

        /// <summary>The first visible image in an element (what a touchable area without text shows).</summary>
        static Image ImageIn(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                if (child is Image image)
                    return image;
                if (ImageIn(child) is Image inner)
                    return inner;
            }
            return null;
        }

        /// <summary>
        /// Only tap and click gesture recognizers earn a number. An element that answers only to
        /// swipes, pans, pinches or drags gets none, so those gestures cannot be made on this
        /// screen.
        /// </summary>
        static bool Touchable(View view) =>
            view.GestureRecognizers.Any(g => g is TapGestureRecognizer || g is ClickGestureRecognizer);

        static string Disabled(VisualElement element) => element.IsEnabled ? "" : " (disabled)";

        static string Quote(string text) => string.IsNullOrWhiteSpace(text) ? "" : " \"" + Clean(text) + "\"";

        public static string TitleOf(Page page)
        {
            while (true)
            {
                if (page is NavigationPage navigation && navigation.CurrentPage != null)
                    page = navigation.CurrentPage;
                else if (page is FlyoutPage flyout && flyout.Detail != null)
                    page = flyout.Detail;
                else
                    break;
            }
            var title = Clean(page?.Title);
            return title.Length > 0 ? title : page?.GetType().Name ?? "";
        }

        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FontImageSource font:
                    return font.Glyph;
                case null:
                    return "";
                default:
                    return "image";
            }
        }

        /// <summary>
        /// A Label's HTML is not rendered as Android would render it. Line breaks and paragraph
        /// ends become spaces, other tags are dropped and entities are decoded, so bold, links and
        /// lists lose their form.
        /// </summary>
        static string StripHtml(string html) =>
            html == null ? null : WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<br\s*/?>|</p>", " "), "<[^>]*>", ""));

        /// <summary>Text on one line, spaces collapsed, icon-font glyphs named, cut when long.</summary>
        public static string Clean(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return "";
            text = Regex.Replace(text, @"\s+", " ").Trim();
            // Characters in the Unicode private-use area are icon-font glyphs that a real screen
            // draws as pictures. Here each one prints as the name of the app's constant that holds
            // it, in parentheses, or as "(icon)" when no constant does.
            text = Regex.Replace(text, "[\uE000-\uF8FF]", m => "(" + (IconNames.Value.TryGetValue(m.Value, out var name) ? name : "icon") + ")");
            return text.Length > MaxText ? text.Substring(0, MaxText) + "..." : text;
        }

        /// <summary>The names the app gives its icon-font glyphs (string constants of one private-use character).</summary>
        static readonly Lazy<Dictionary<string, string>> IconNames = new Lazy<Dictionary<string, string>>(() =>
        {
            var names = new Dictionary<string, string>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                var assemblyName = assembly.GetName().Name ?? "";
                if (assemblyName.StartsWith("System") || assemblyName.StartsWith("Microsoft") || assemblyName.StartsWith("Xamarin.Forms"))
                    continue;
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var field in types.SelectMany(t => t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)))
                    if (field.IsLiteral && field.FieldType == typeof(string) && field.GetRawConstantValue() is string glyph
                        && glyph.Length == 1 && glyph[0] >= '\uE000' && glyph[0] <= '\uF8FF' && !names.ContainsKey(glyph))
                        names[glyph] = field.Name;
            }
            return names;
        });

        #endregion
    }
}
