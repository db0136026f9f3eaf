// The device stand-in's commands: what a person does with the phone, one command a line. Touches name the numbers of
// the screen printed last and run on the app's main looper, as the platform's input does; "push" is a data message
// from FCM, "notify" and "action" work the notification shade, "back" is the back key (the activity's OnBackPressed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Service.Notification;
using Firebase.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AActivityThread = Android.App.ActivityThread;
using AApplication = Android.App.Application;
using AButton = Android.Widget.Button;
using ACompoundButton = Android.Widget.CompoundButton;
using AContext = Android.Content.Context;
using ANotificationFlags = Android.App.NotificationFlags;
using ANotificationManager = Android.App.NotificationManager;
using ARadioButton = Android.Widget.RadioButton;
using ATextView = Android.Widget.TextView;
using AView = Android.Views.View;

namespace DeviceStandIn
{
    sealed class Commands
    {
        const string Help =
            "commands: tap N | type N TEXT | pick N INDEX (or a choice's text, a date yyyy-MM-dd, a time hh:mm) | back | menu\n" +
            "          scroll [up|top] (long lists, 50 rows at a time)\n" +
            "          push KEY=VALUE ... (an FCM data message) | notify | action N [NAME] (a notification's action, else its tap)\n" +
            "          open (the app's icon: starts it again) | open URL (a link tapped in another app) | wait SECONDS | show | help | quit";

        readonly Screen screen;
        StatusBarNotification[] notifications = new StatusBarNotification[0];

        public Commands(Screen screen)
        {
            this.screen = screen;
        }

        /// <summary>Runs one command line and prints the screen after it; answers false for quit. The screen does not
        /// print by itself meanwhile, except while waiting.</summary>
        public bool Run(string line)
        {
            var parts = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var name = parts[0].ToLowerInvariant();
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (name)
            {
                case "quit":
                case "exit":
                    return false;
                case "help":
                    Console.WriteLine(Help);
                    return true;
                case "notify":
                    ListNotifications();
                    return true;
                case "wait":
                    if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                    {
                        Console.WriteLine("[device] wait SECONDS");
                        return true;
                    }
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                    screen.PrintSettled();
                    return true;
            }
            lock (screen.Gate)
            {
                if (Do(name, rest))
                    screen.PrintSettled();
            }
            return true;
        }

        /// <summary>Does a command that changes the screen; answers false when nothing was done.</summary>
        bool Do(string name, string rest)
        {
            switch (name)
            {
                case "show":
                    return true;
                case "open":
                    if (rest.Length > 0)
                        return Program.OpenLink(rest);
                    Program.Launch(new Dictionary<string, string>());
                    return true;
                case "scroll":
                    screen.Scroll(rest == "up" ? -1 : rest == "top" ? 0 : 1);
                    return true;
                case "push":
                    return Push(rest);
                case "action":
                    return Action(rest);
                case "tap":
                case "type":
                case "pick":
                case "back":
                case "menu":
                    return Touch(name, rest);
                default:
                    Console.WriteLine("[device] unknown command \"" + name + "\"\n" + Help);
                    return false;
            }
        }

        /// <summary>The commands that touch the screen; answers false when nothing was done.</summary>
        bool Touch(string name, string rest)
        {
            if (name == "back")
                return OnLooper(Back);
            if (name == "menu")
                return OnLooper(ToggleMenu);

            var parts = rest.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || !int.TryParse(parts[0], out var number))
            {
                Console.WriteLine("[device] " + name + " N" + (name == "tap" ? "" : name == "type" ? " TEXT" : " INDEX"));
                return false;
            }
            if (number < 1 || number > screen.Targets.Count)
            {
                Console.WriteLine("[device] no [" + number + "] on the screen");
                return false;
            }
            var target = screen.Targets[number - 1];
            var argument = parts.Length > 1 ? parts[1] : "";
            if (name == "pick" && argument.Length == 0)
            {
                Console.WriteLine("[device] pick N INDEX");
                return false;
            }
            return OnLooper(() =>
            {
                if (target.Element is VisualElement element && !element.IsEnabled)
                {
                    Console.WriteLine("[device] [" + number + "] is disabled");
                    return;
                }
                if (name == "tap")
                    Tap(target);
                else if (name == "type")
                    Type(target, argument);
                else
                    Pick(target, argument);
            });
        }

        /// <summary>Runs an action on the main looper and waits for it (an exception it throws is printed).</summary>
        bool OnLooper(Action action)
        {
            var done = new ManualResetEventSlim();
            MainLooper.Post(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.WriteLine("[error] " + Program.Describe(e));
                }
                finally
                {
                    done.Set();
                }
            });
            if (!done.Wait(TimeSpan.FromSeconds(30)))
                Console.WriteLine("[device] the app's main thread does not answer");
            return true;
        }

        #region Touches (on the main looper)

        void Tap(Target target)
        {
            switch (target.Element)
            {
                case Dialog dialog:
                    if (target.Index >= 0)
                        screen.Close(dialog, target.Index);
                    break;
                case Button button:
                    // Raises only Clicked, where a touch on Android's button renderer also raises
                    // Pressed and Released.
                    button.SendClicked();
                    break;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    break;
                case Span span:
                    Tapped(span.GestureRecognizers, (View)target.Owner);
                    break;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    break;
                case RadioButton radio:
                    radio.IsChecked = true;
                    break;
                case InputView _:
                case Picker _:
                case DatePicker _:
                case TimePicker _:
                    Focus((VisualElement)target.Element);
                    break;
                case SwitchCell switchCell:
                    switchCell.On = !switchCell.On;
                    break;
                case EntryCell _:
                    break;
                case Cell cell when target.Owner is ListView list:
                    list.NotifyRowTapped(Math.Max(target.Group, 0), target.Index, cell);
                    break;
                case Cell cell when target.Owner is TableView table:
                    ((ITableViewController)table).Model.RowSelected(cell);
                    break;
                case View _ when target.Owner is CarouselView carousel:
                    carousel.Position = target.Index;
                    break;
                case View _ when target.Owner is SelectableItemsView selectable:
                    if (selectable.SelectionMode == SelectionMode.Multiple)
                    {
                        var selected = selectable.SelectedItems.ToList();
                        if (!selected.Remove(target.Item))
                            selected.Add(target.Item);
                        selectable.UpdateSelectedItems(selected);
                    }
                    else
                        selectable.SelectedItem = target.Item;
                    break;
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case Page tab when target.Owner is TabbedPage tabbed:
                    tabbed.CurrentPage = tab;
                    break;
                case ContentPage tab when target.Owner is CarouselPage carouselPage:
                    carouselPage.CurrentPage = tab;
                    break;
                case View view:
                    Tapped(view.GestureRecognizers, view);
                    break;
                case ARadioButton radio:
                    radio.Checked = true;
                    radio.PerformClick();
                    break;
                case ACompoundButton check:
                    check.Checked = !check.Checked;
                    check.PerformClick();
                    break;
                case AView native:
                    native.PerformClick();
                    break;
            }
        }

        /// <summary>A tap on a view with gestures: its single-tap recognizers (a view with only a double tap gets that)
        /// and click recognizers.</summary>
        static void Tapped(IList<IGestureRecognizer> recognizers, View sender)
        {
            var taps = recognizers.OfType<TapGestureRecognizer>().ToList();
            var single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
            // On a device, one tap never fires a recognizer that needs two taps; here it does when
            // there is no single-tap recognizer.
            foreach (var tap in single.Count > 0 ? single : taps.Take(1))
                tap.SendTapped(sender);
            foreach (var click in recognizers.OfType<ClickGestureRecognizer>())
                click.SendClicked(sender, ButtonsMask.Primary);
        }

        /// <summary>Types into a field as a person does: it gets the focus, its text is replaced, and the keyboard's
        /// Done leaves it (Unfocused, then Completed; a search bar searches).</summary>
        void Type(Target target, string text)
        {
            switch (target.Element)
            {
                case Dialog dialog:
                    if (target.Index < 0)
                        dialog.Input = text;
                    return;
                case Entry entry:
                    Focus(entry);
                    // The whole text is set in one change, so TextChanged fires once, where a
                    // keyboard changes the text keystroke by keystroke.
                    entry.Text = text;
                    Unfocus();
                    entry.SendCompleted();
                    return;
                case Editor editor:
                    Focus(editor);
                    editor.Text = text;
                    Unfocus();
                    editor.SendCompleted();
                    return;
                case SearchBar search:
                    Focus(search);
                    search.Text = text;
                    search.OnSearchButtonPressed();
                    Unfocus();
                    return;
                case EntryCell entryCell:
                    entryCell.Text = text;
                    entryCell.SendCompleted();
                    return;
                case Slider slider when double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
                    slider.Value = value;
                    return;
                case Stepper stepper when double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
                    stepper.Value = value;
                    return;
                case ATextView native when !(native is AButton):
                    native.Text = text;
                    return;
            }
            Console.WriteLine("[device] nothing to type into there");
        }

        /// <summary>Chooses in a picker as its dialog does: it gets the focus, the choice is set, the dialog closes.</summary>
        void Pick(Target target, string choice)
        {
            switch (target.Element)
            {
                case Picker picker:
                    var index = int.TryParse(choice, out var i) ? i
                        : picker.Items.ToList().FindIndex(item => string.Equals(item?.Trim(), choice, StringComparison.OrdinalIgnoreCase));
                    if (index < 0 || index >= picker.Items.Count)
                    {
                        Console.WriteLine("[device] the picker has choices 0 to " + (picker.Items.Count - 1));
                        return;
                    }
                    Focus(picker);
                    picker.SelectedIndex = index;
                    Unfocus();
                    return;
                case DatePicker date:
                    if (!DateTime.TryParseExact(choice, new[] { "yyyy-MM-dd", "yyyy-M-d", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                    {
                        Console.WriteLine("[device] pick N yyyy-MM-dd");
                        return;
                    }
                    Focus(date);
                    date.Date = day;
                    Unfocus();
                    return;
                case TimePicker time:
                    if (!TimeSpan.TryParseExact(choice, new[] { @"h\:mm", @"hh\:mm" }, CultureInfo.InvariantCulture, out var at))
                    {
                        Console.WriteLine("[device] pick N hh:mm");
                        return;
                    }
                    Focus(time);
                    time.Time = at;
                    Unfocus();
                    return;
                case View _ when target.Owner is CarouselView carousel && int.TryParse(choice, out var position):
                    carousel.Position = position;
                    return;
            }
            Console.WriteLine("[device] nothing to pick there");
        }

        void Focus(VisualElement element)
        {
            if (screen.Focused == element)
                return;
            Unfocus();
            screen.Focused = element;
            ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        void Unfocus()
        {
            var focused = screen.Focused;
            screen.Focused = null;
            if (focused != null)
                ((IVisualElementController)focused).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>The back key: closes a dialog, else hides the keyboard, else goes to the top activity.</summary>
        void Back()
        {
            var dialog = screen.Dialog;
            if (dialog != null)
            {
                screen.Close(dialog, -1);
                return;
            }
            if (screen.Focused != null)
            {
                Unfocus();
                return;
            }
            var activity = AActivityThread.CurrentActivity;
            if (activity == null)
                Console.WriteLine("[device] the home screen: nothing to go back from");
            else
                activity.OnBackPressed();
        }

        /// <summary>Shows or hides the menu (the flyout of the FlyoutPage or MasterDetailPage shown).</summary>
        void ToggleMenu()
        {
            var main = screen.Application?.MainPage;
            var modals = main?.Navigation.ModalStack;
            Page page = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : main;
            while (page != null && !(page is FlyoutPage))
                page = (page as IPageContainer<Page>)?.CurrentPage;
            if (page is FlyoutPage flyout)
                flyout.IsPresented = !flyout.IsPresented;
            else
                Console.WriteLine("[device] this page has no menu");
        }

        #endregion

        #region Push messages and notifications

        /// <summary>Delivers "push KEY=VALUE ..." to the app's messaging service, as FCM delivers a data message. A value
        /// runs to the next " KEY=" and may be quoted.</summary>
        bool Push(string text)
        {
            var data = new Dictionary<string, string>();
            foreach (var pair in Regex.Split(text, @"\s+(?=[A-Za-z_][\w.\-]*=)"))
            {
                int equals = pair.IndexOf('=');
                if (equals <= 0)
                {
                    Console.WriteLine("[device] push KEY=VALUE ...");
                    return false;
                }
                var value = pair.Substring(equals + 1).Trim();
                if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                    value = value.Substring(1, value.Length - 2);
                data[pair.Substring(0, equals).Trim()] = value;
            }
            FirebaseMessaging.DeliverDataMessage(data);
            return true;
        }

        static ANotificationManager NotificationManager =>
            (ANotificationManager)AApplication.Context.GetSystemService(AContext.NotificationService);

        void ListNotifications()
        {
            notifications = NotificationManager.GetActiveNotifications();
            if (notifications.Length == 0)
                Console.WriteLine("[device] no notifications");
            for (int i = 0; i < notifications.Length; i++)
                Console.WriteLine("[" + (i + 1) + "] " + notifications[i].Notification);
        }

        /// <summary>"action N NAME" presses a notification's action button; "action N" taps the notification. N counts
        /// the notifications as "notify" listed them last.</summary>
        bool Action(string text)
        {
            var parts = text.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (notifications.Length == 0)
                notifications = NotificationManager.GetActiveNotifications();
            if (parts.Length == 0 || !int.TryParse(parts[0], out var number) || number < 1 || number > notifications.Length)
            {
                Console.WriteLine("[device] action N [NAME], N as \"notify\" lists: " + notifications.Length + " notifications");
                return false;
            }
            var posted = notifications[number - 1];
            var notification = posted.Notification;
            if (parts.Length > 1)
            {
                var action = notification.Actions.FirstOrDefault(a => string.Equals(a.Title, parts[1].Trim(), StringComparison.OrdinalIgnoreCase));
                if (action?.ActionIntent == null)
                {
                    Console.WriteLine("[device] the notification's actions: " + string.Join(", ", notification.Actions.Select(a => a.Title)));
                    return false;
                }
                action.ActionIntent.Send();
            }
            else
            {
                if (notification.ContentIntent == null)
                {
                    Console.WriteLine("[device] tapping this notification does nothing");
                    return false;
                }
                notification.ContentIntent.Send();
                if (notification.Flags.HasFlag(ANotificationFlags.AutoCancel))
                    NotificationManager.Cancel(posted.Tag, posted.Id);
            }
            notifications = new StatusBarNotification[0];
            return true;
        }

        #endregion
    }
}
