/*
 * Builds the phone-number verification page entirely in code and binds it by path to whatever
 * binding context the page gets. Four parts share one grid cell, and the view model's visibility
 * flags decide which one shows: entering the number, showing it, choosing how the code is sent,
 * and entering the code. Buttons bind to commands by name, and most parts turn off while "IsBusy"
 * is true. Resources are registered before any part is built, because the part builders look them
 * up through FindResource, which checks the page dictionary first and then the application one.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.ComponentModel;
using BraroVan.Models;
using BraroVan.Helpers;
using BraroVan.Converters;
using XLabs.Forms.Controls;
using BraroVan;

namespace BraroVan.Pages.Call
{
    public partial class VerifyPhoneNoNPage : VerifyPhoneNoNPageXaml
    {
        /// <summary>
        /// Background and border colour shared by every button that CreateActionButton makes.
        /// </summary>
        static readonly Color ActionColor = Color.FromHex("#8F5D8E");
        /// <summary>
        /// Colour of the 1-unit vertical lines on each side of the number-entry rows.
        /// </summary>
        static readonly Color SideLineColor = Color.FromHex("#EAEAEA");

        /// <summary>
        /// The picker is built hidden. Its items come from "ListCountry" and its selection is bound
        /// to "SelectedCountry", and the visible label beside it shows that same selection's
        /// DisplayName.
        /// </summary>
        ExtendedPicker pkISDCode;
        BorderlessEntry txtMobileNo;
        Button btnProceed;
        Button btnPhoneNoChecked;
        /// <summary>
        /// Both OTP buttons bind the same command and differ only in their parameter. The voice
        /// button starts hidden.
        /// </summary>
        Button btnSendOTPBySMS;
        Button btnSendOTPByVoice;

        public VerifyPhoneNoNPage() : base()
        {
            // Builds the whole visual tree and sets the back-button override through SetValue, so
            // the assignment below sets the same property a second time.
            InitializeComponent();

            EnableBackButtonOverride = true;
        }


        void OnCountryCodeLabelTapped(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Keeps numeric entries digit-only. When the text grows, only its last character is
        /// checked, and a non-digit puts back the old text: "12" typed to "12a" returns to "12".
        /// The revert makes the text shorter, so the handler fires again, fails the length test and
        /// does not loop. Deletions and same-length changes pass through unchecked.
        /// </summary>
        void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((e.NewTextValue ?? string.Empty).Length > (e.OldTextValue ?? string.Empty).Length)
            {
                if (e.NewTextValue.Substring(e.NewTextValue.Length - 1).ToCharArray()[0] < '0'
                    || e.NewTextValue.Substring(e.NewTextValue.Length - 1).ToCharArray()[0] > '9')
                {
                    (sender as XLabs.Forms.Controls.BorderlessEntry).Text = e.OldTextValue;
                    return;
                }
            }
        }

        void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Registers styles, converters and the platform padding first, because the part builders
        /// read them during construction. It then stacks the four parts in one grid and wraps that
        /// in a padded scroll view. A centered busy indicator bound to "IsBusy" is laid over the
        /// content, and the result is placed in a ContentView that uses the application's
        /// "PushedPageTemplate".
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(EnableBackButtonOverrideProperty, true);
            SetBinding(TitleProperty, "Title");

            Resources.Add("StringToIsVisibleConverter", new StringToIsVisibleConverter());
            Resources.Add("InverseBooleanConverter", new InverseBooleanConverter());
            Resources.Add("LabelSmallLightHeader", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#808080") },
                    new Setter { Property = Label.FontSizeProperty, Value = FindResource("SmallFontSize") },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 7, 0, 0) }
                }
            });
            Resources.Add("RowStyle", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.SpacingProperty, Value = -4d },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 4, 0, 0) }
                }
            });
            Resources.Add("ErrorExclamation", new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.TextColorProperty, Value = FindResource("ErrorColor") } }
            });
            Resources.Add("ErrorText", new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.TextColorProperty, Value = FindResource("ErrorColor") } }
            });
            Resources.Add("SeparatorColor", Color.FromHex("#EAEAEA"));
            Resources.Add("InsideRowPadding", new OnPlatform<Thickness>
            {
                Platforms =
                {
                    new On { Platform = new List<string> { "iOS" }, Value = new Thickness(10, 0, 10, 0) },
                    new On { Platform = new List<string> { "Android" }, Value = new Thickness(10, 0, 10, 0) },
                    new On { Platform = new List<string> { "UWP" }, Value = new Thickness(10, 0, 10, 0) }
                }
            });

            var innerGrid = new Grid();
            innerGrid.Children.Add(CreateEnterPhoneNoPart());
            innerGrid.Children.Add(CreateShowPhoneNoPart());
            innerGrid.Children.Add(CreateConfirmOTPModePart());
            innerGrid.Children.Add(CreateEnterOTPPart());

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = innerGrid
            };

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20)
            };
            contentGrid.Children.Add(scrollView);

            var busyIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.FromHex("#8A5692")
            };
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            var rootGrid = new Grid { BackgroundColor = Color.FromHex("#EEEEEE") };
            rootGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(busyIndicator);

            var templatedContent = new ContentView
            {
                ControlTemplate = (ControlTemplate)FindResource("PushedPageTemplate"),
                Content = rootGrid
            };

            Content = templatedContent;
        }

        StackLayout CreateEnterPhoneNoPart()
        {
            var part = new StackLayout
            {
                ClassId = "EnterPhoneNo",
                Orientation = StackOrientation.Vertical
            };
            // Unlike the other three parts, this one has no IsBusy binding on IsEnabled, so it
            // stays enabled while busy.
            part.SetBinding(VisualElement.IsVisibleProperty, "IsEnterPhoneNoPartVisible");

            var heading = new Label();
            heading.SetBinding(Label.TextProperty, "HeadingMessage");
            part.Children.Add(heading);

            var countryCodeTap = new TapGestureRecognizer();
            countryCodeTap.Tapped += OnCountryCodeLabelTapped;

            var countryCodeLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            countryCodeLayout.GestureRecognizers.Add(countryCodeTap);
            countryCodeLayout.Children.Add(new BorderlessEntry
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 1
            });

            var selectedCountry = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // The picker shows the same DisplayName property through DisplayPropertyProperty, so
            // the label and the picker show matching text for the selected country.
            selectedCountry.SetBinding(Label.TextProperty, "SelectedCountry.DisplayName");
            countryCodeLayout.Children.Add(selectedCountry);

            countryCodeLayout.Children.Add(new Label
            {
                Style = (Style)FindResource("FontAwesome"),
                FontSize = (double)FindResource("SmallFontSize"),
                Text = FontAwesome.FAAngleDown,
                VerticalOptions = LayoutOptions.Center
            });

            pkISDCode = new ExtendedPicker
            {
                ClassId = "pkISDCode",
                IsVisible = false
            };
            pkISDCode.SetValue(ExtendedPicker.DisplayPropertyProperty, "DisplayName");
            pkISDCode.SetBinding(ExtendedPicker.ItemsSourceProperty, "ListCountry");
            pkISDCode.SelectedIndexChanged += OnExtendedPickerSelectedIndexChanged;
            pkISDCode.SetBinding(ExtendedPicker.SelectedItemProperty, "SelectedCountry");
            countryCodeLayout.Children.Add(pkISDCode);

            txtMobileNo = new BorderlessEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric
            };
            // The same "CatalogPhone.PhoneNoWoC" path feeds the show-number part and every
            // CreatePhoneNoText string, so digits typed here appear in those places too.
            txtMobileNo.SetBinding(Entry.TextProperty, "CatalogPhone.PhoneNoWoC");
            txtMobileNo.TextChanged += numericTB_TextChanged;

            var mobileNoLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            mobileNoLayout.Children.Add(txtMobileNo);

            var rows = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Each row gets a caption, its input and a 1-unit separator line from CreateInputRow.
            rows.Children.Add(CreateInputRow("Country Code", countryCodeLayout));
            rows.Children.Add(CreateInputRow("Mobile No", mobileNoLayout));

            var framedRows = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 15, 0, 0)
            };
            // 1-unit-wide boxes on both sides of the rows, together with the row separators, frame
            // the inputs.
            framedRows.Children.Add(new BoxView
            {
                BackgroundColor = SideLineColor,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 1
            });
            framedRows.Children.Add(rows);
            framedRows.Children.Add(new BoxView
            {
                BackgroundColor = SideLineColor,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 1
            });
            part.Children.Add(framedRows);

            btnProceed = CreateActionButton("Proceed", "ProceedAfterEnterPhoneNoCommand", "1");
            btnProceed.Margin = new Thickness(0, 7, 0, 0);
            part.Children.Add(btnProceed);

            return part;
        }

        StackLayout CreateShowPhoneNoPart()
        {
            // This part turns off while "IsBusy" is true, and so do the other two parts built
            // through CreateBusyAwarePart.
            var part = CreateBusyAwarePart("ShowPhoneNo", "IsShowPhoneNoPartVisible");

            part.Children.Add(new Label { Text = "Your contact no is:" });

            var countryCode = new Label();
            countryCode.SetBinding(Label.TextProperty, "CatalogPhone.Country.Code");
            var phoneNo = new Label();
            phoneNo.SetBinding(Label.TextProperty, "CatalogPhone.PhoneNoWoC");

            var phoneLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            // With Spacing 0 the three labels join directly, so a code "44" and a number "7700"
            // read "44-7700".
            phoneLayout.Children.Add(countryCode);
            phoneLayout.Children.Add(new Label { Text = "-" });
            phoneLayout.Children.Add(phoneNo);
            part.Children.Add(phoneLayout);

            btnPhoneNoChecked = CreateActionButton("Proceed", "OnPhoneNoCheckedCommand", "1");
            btnPhoneNoChecked.IsVisible = true;
            btnPhoneNoChecked.Margin = new Thickness(0, 7, 0, 0);
            part.Children.Add(btnPhoneNoChecked);

            return part;
        }

        StackLayout CreateConfirmOTPModePart()
        {
            var part = CreateBusyAwarePart("ConfirmOTPMode", "IsConfirmOTPModePartVisible");

            part.Children.Add(new Label { Text = "You will receive OTP by SMS on your mobile no:" });
            // Each call builds new spans bound to the country code and the number, so this label
            // and the one in the enter-code part update on their own.
            part.Children.Add(new Label
            {
                Style = (Style)FindResource("LabelMediumDecorativeFontMedium"),
                FormattedText = CreatePhoneNoText()
            });

            btnSendOTPBySMS = CreateActionButton("Send by SMS", "SendOTPCommand", "1");
            btnSendOTPBySMS.IsVisible = true;
            btnSendOTPBySMS.Margin = new Thickness(0, 7, 0, 0);
            part.Children.Add(btnSendOTPBySMS);

            // The parameter "2" marks the voice request, and "1" on the SMS button marks the SMS
            // request, for the shared SendOTPCommand.
            btnSendOTPByVoice = CreateActionButton("Send by Voice Call", "SendOTPCommand", "2");
            btnSendOTPByVoice.IsVisible = false;
            btnSendOTPByVoice.Margin = new Thickness(0, 7, 0, 0);
            part.Children.Add(btnSendOTPByVoice);

            return part;
        }

        StackLayout CreateEnterOTPPart()
        {
            var part = CreateBusyAwarePart("EnterOTP", "IsEnterOTPPartVisible");

            part.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)FindResource("LabelLarge"),
                Text = "Verify OTP",
                VerticalOptions = LayoutOptions.Start
            });
            part.Children.Add(new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Text = "OTP has been sent to:"
            });
            part.Children.Add(new Label
            {
                Style = (Style)FindResource("LabelMediumDecorativeFontMedium"),
                FormattedText = CreatePhoneNoText()
            });

            var otpEntry = new BorderlessEntry
            {
                ClassId = "txtOTP",
                BackgroundColor = Color.White,
                Keyboard = Keyboard.Numeric
            };
            // The digit filter is attached before the binding, so bound changes also go through
            // numericTB_TextChanged.
            otpEntry.TextChanged += numericTB_TextChanged;
            otpEntry.SetBinding(Entry.TextProperty, "VerificationCode");

            // The grey frame with 1-unit padding around the white entry gives it a 1-unit grey
            // border.
            var otpEntryFrame = new Frame
            {
                BackgroundColor = Color.FromHex("#CCCCCC"),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                OutlineColor = Color.FromHex("#CCCCCC"),
                Padding = new Thickness(1),
                VerticalOptions = LayoutOptions.Start,
                Content = otpEntry
            };

            var otpEntryLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            otpEntryLayout.Children.Add(otpEntryFrame);

            var incorrectLabel = new Label
            {
                Style = (Style)FindResource("ErrorText"),
                Text = "Incorrect"
            };
            // "Incorrect" shows only while the view model sets "IsOTPIncorrect".
            incorrectLabel.SetBinding(VisualElement.IsVisibleProperty, "IsOTPIncorrect");

            var otpLayout = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            otpLayout.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                Text = "Please enter OTP"
            });
            otpLayout.Children.Add(otpEntryLayout);
            otpLayout.Children.Add(incorrectLabel);

            part.Children.Add(new Frame
            {
                Margin = new Thickness(3, 10, 3, 3),
                BackgroundColor = Color.FromHex("#FAFAFA"),
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                OutlineColor = Color.FromHex("#DDDDDD"),
                Content = otpLayout
            });

            // The Verify button passes a null parameter, unlike the others, which pass "1" or "2".
            part.Children.Add(CreateActionButton("Verify", "VerifyOTPCommand", null));

            return part;
        }

        /// <summary>
        /// Makes a padded vertical part whose visibility follows visibilityPath. IsEnabled follows
        /// "IsBusy" turned around by the registered InverseBooleanConverter, so everything in the
        /// part is disabled while a busy flag is true.
        /// </summary>
        StackLayout CreateBusyAwarePart(string classId, string visibilityPath)
        {
            var part = new StackLayout
            {
                ClassId = classId,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15)
            };
            part.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            part.SetBinding(VisualElement.IsEnabledProperty,
                new Binding("IsBusy", converter: (IValueConverter)FindResource("InverseBooleanConverter")));
            return part;
        }

        /// <summary>
        /// Puts the caption above the input with spacing -3 to tighten them. It pads the pair by
        /// the platform value of "InsideRowPadding" (10 left and right on iOS, Android and UWP) and
        /// adds a 1-unit separator in "SeparatorColor" beneath. "RowStyle" then gives spacing -4
        /// and a top margin of 4.
        /// </summary>
        StackLayout CreateInputRow(string caption, View input)
        {
            var column = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = -3
            };
            column.Children.Add(new Label
            {
                Style = (Style)FindResource("LabelSmallLight"),
                Text = caption
            });
            column.Children.Add(input);

            var paddedRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = (OnPlatform<Thickness>)FindResource("InsideRowPadding")
            };
            paddedRow.Children.Add(column);

            var row = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Style = (Style)FindResource("RowStyle")
            };
            row.Children.Add(paddedRow);
            row.Children.Add(new BoxView
            {
                Margin = new Thickness(0),
                BackgroundColor = (Color)FindResource("SeparatorColor"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            });
            return row;
        }

        /// <summary>
        /// Gives every action button the same colours and the application's "buttonStyle". The
        /// command is bound by path, so it comes from the binding context, and commandParameter is
        /// handed to that command as given, including null.
        /// </summary>
        Button CreateActionButton(string text, string commandPath, string commandParameter)
        {
            var button = new Button
            {
                CommandParameter = commandParameter,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("buttonStyle"),
                Text = text,
                TextColor = Color.White,
                BackgroundColor = ActionColor,
                BorderColor = ActionColor
            };
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }

        FormattedString CreatePhoneNoText()
        {
            var countryCode = new Span();
            countryCode.SetBinding(Span.TextProperty, "CatalogPhone.Country.Code");
            var phoneNo = new Span();
            phoneNo.SetBinding(Span.TextProperty, "CatalogPhone.PhoneNoWoC");
            return new FormattedString { Spans = { countryCode, new Span { Text = "-" }, phoneNo } };
        }

        /// <summary>
        /// Checks the page's own Resources first, for example "InverseBooleanConverter". Keys not
        /// added there, such as "buttonStyle", "ErrorColor" or "LabelSmallLight", are read from the
        /// application's resource dictionary instead.
        /// </summary>
        object FindResource(string key)
        {
            object value;
            if (Resources.TryGetValue(key, out value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
