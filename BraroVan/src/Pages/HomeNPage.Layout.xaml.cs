/*
 * Builds the home page's views, resources and bindings in code.
 */
using System.Collections.Generic;
using HorizontalListView.CustomControls;
using BraroVan.Converters;
using XLabs.Forms.Controls;
using Xamarin.Forms;

namespace BraroVan.Pages
{
    public partial class HomeNPage : HomeNPageXaml
    {
		/// <summary>
		/// Uses runtime XAML loading instead when a provider supplies the page content.
		/// </summary>
		private void InitializeComponent()
		{
			global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery resourceLoadingQuery = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery
			{
				AssemblyName = (global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::BraroVan.Pages.HomeNPage)).Assembly.GetName()),
				ResourcePath = "Pages/Home/HomeNPage.xaml",
				Instance = this
			};
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoadingQuery))
			{
				__InitComponentRuntime();
				return;
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType()) != null)
			{
				__InitComponentRuntime();
				return;
			}

			var moreThanOneToBoolConverter = new MoreThanOneToBoolConverter();
			var dateFormatConverter = new DateFormatConverter();
			var dateToIsVisibleConverter = new DateToIsVisibleConverter();
			var stringToIsVisibleConverter = new StringToIsVisibleConverter();

			var resources = new ResourceDictionary();
			Resources = resources;
			resources.Add("MoreThanOneToBoolConverter", moreThanOneToBoolConverter);
			resources.Add("DateFormatConverter", dateFormatConverter);
			resources.Add("DateToIsVisibleConverter", dateToIsVisibleConverter);
			resources.Add("StringToIsVisibleConverter", stringToIsVisibleConverter);

			var imageHeight = new OnIdiom<double> { Default = 180d };
			imageHeight.Phone = new OnPlatform<double> { Android = 180d, WinPhone = 90d, iOS = 90d };
			imageHeight.Tablet = new OnPlatform<double> { Android = 240d, WinPhone = 120d, iOS = 120d };
			resources.Add("ImageHeight", imageHeight);

			var sunSignContainerWidth = new OnIdiom<double>
			{
				Default = 85d,
				Phone = PlatformValue("85"),
				Tablet = PlatformValue("140"),
				Desktop = PlatformValue("140")
			};
			resources.Add("SunSignContainerWidth", sunSignContainerWidth);

			var sunSignImageWidth = new OnIdiom<double>
			{
				Default = 60d,
				Phone = PlatformValue("60"),
				Tablet = PlatformValue("100"),
				Desktop = PlatformValue("100")
			};
			resources.Add("SunSignImageWidth", sunSignImageWidth);

			var sunSignImageHeight = new OnIdiom<double>
			{
				Default = 60d,
				Phone = PlatformValue("60"),
				Tablet = PlatformValue("100"),
				Desktop = PlatformValue("100")
			};
			resources.Add("SunSignImageHeight", sunSignImageHeight);

			var sunSignImageStyle = new Style(typeof(Image));
			sunSignImageStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = StaticResource("SunSignImageWidth") });
			sunSignImageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = StaticResource("SunSignImageHeight") });
			resources.Add("SunSignImageStyle", sunSignImageStyle);

			var sunSignContainer = new Style(typeof(StackLayout));
			sunSignContainer.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = StaticResource("SunSignContainerWidth") });
			resources.Add("SunSignContainer", sunSignContainer);

			BackgroundColor = Color.White;

			var pageContent = new ContentView();
			mainContainerPage = new Grid();
			cvview = new CarouselView();
			indicatorView = new IndicatorView();
			svSunSigns = new ScrollViewExtended();

			var nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
			RegisterNamedElement("mainContainerPage", mainContainerPage);
			RegisterNamedElement("cvview", cvview);
			RegisterNamedElement("indicatorView", indicatorView);
			RegisterNamedElement("svSunSigns", svSunSigns);

			pageContent.ControlTemplate = (ControlTemplate)StaticResource("MainPageTemplate");
			pageContent.HorizontalOptions = LayoutOptions.FillAndExpand;
			pageContent.BackgroundColor = Color.White;

			mainContainerPage.BackgroundColor = new Color(0.9058823585510254, 0.9176470637321472, 1d, 1d);

			var pageScroll = new ScrollView();
			var pageStack = new StackLayout();

			// Slides
			var slidesContainer = new StackLayout
			{
				BackgroundColor = Color.White,
				Padding = new Thickness(0d, 0d, 0d, 7d)
			};
			cvview.IndicatorView = indicatorView;
			cvview.SetBinding(ItemsView.ItemsSourceProperty, "SlideItems");
			cvview.ItemTemplate = new DataTemplate(LoadSlideItemTemplate);
			slidesContainer.Children.Add(cvview);
			indicatorView.SetBinding(VisualElement.IsVisibleProperty, new Binding("SlideItems.Count", converter: (IValueConverter)StaticResource("MoreThanOneToBoolConverter")));
			indicatorView.IndicatorColor = Color.LightGray;
			indicatorView.SelectedIndicatorColor = new Color(0.2666666805744171, 0.2666666805744171, 0.2666666805744171, 1d);
			indicatorView.HorizontalOptions = LayoutOptions.Center;
			slidesContainer.Children.Add(indicatorView);
			pageStack.Children.Add(slidesContainer);

			var updateVersionSpacer = new BoxView
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 4d,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			updateVersionSpacer.SetBinding(VisualElement.IsVisibleProperty, "IsVersionToUpdateAvailable");
			pageStack.Children.Add(updateVersionSpacer);

			// Update version
			var updateVersionContainer = new StackLayout
			{
				BackgroundColor = Color.White,
				Padding = new Thickness(15d)
			};
			updateVersionContainer.SetBinding(VisualElement.IsVisibleProperty, "IsVersionToUpdateAvailable");
			var updateVersionTitle = new Label
			{
				Text = "Update Now",
				Style = (Style)StaticResource("LabelMediumDecorativeFontMedium")
			};
			updateVersionContainer.Children.Add(updateVersionTitle);
			var versionNotSupportedText = new Label
			{
				Style = (Style)StaticResource("LabelLightSmall"),
				Text = "You are currently using the old version. Update to latest version to avail new features."
			};
			updateVersionContainer.Children.Add(versionNotSupportedText);
			var supportEndedText = new Label
			{
				Style = (Style)StaticResource("LabelLightSmall")
			};
			supportEndedText.SetBinding(VisualElement.IsVisibleProperty, "CVNotSupportedFromExists");
			supportEndedText.Text = "(Support for this build version has already ended)";
			updateVersionContainer.Children.Add(supportEndedText);
			var updateVersionButton = new Button();
			updateVersionButton.SetBinding(Button.CommandProperty, "UpdateVersionCommand");
			updateVersionButton.HorizontalOptions = LayoutOptions.End;
			updateVersionButton.Style = (Style)StaticResource("buttonStyle");
			updateVersionButton.Text = "Update now";
			updateVersionButton.BackgroundColor = (Color)StaticResource("SiteThemeColorBrightest");
			updateVersionButton.TextColor = new Color(1d, 1d, 1d, 1d);
			updateVersionButton.BorderColor = (Color)StaticResource("SiteThemeColorBrightest");
			updateVersionContainer.Children.Add(updateVersionButton);
			pageStack.Children.Add(updateVersionContainer);

			pageStack.Children.Add(new BoxView
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 4d,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			});

			// Communication modes
			var commModesView = new RepeaterView();
			commModesView.SetValue(Grid.ColumnSpacingProperty, 1d);
			commModesView.SetBinding(RepeaterView.ItemsSourceProperty, "SpecificCommModes");
			commModesView.SetValue(RepeaterView.NoOfColumnsProperty, "3");
			commModesView.SetValue(Grid.RowSpacingProperty, 1d);
			commModesView.SetValue(Layout.PaddingProperty, new Thickness(0d, 0d, 0d, 0d));
			commModesView.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(LoadCommModeItemTemplate));
			pageStack.Children.Add(commModesView);

			pageStack.Children.Add(new BoxView
			{
				IsVisible = true,
				BackgroundColor = Color.Transparent,
				HeightRequest = 4d,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			});

			// Ask a question
			var questionContainer = new StackLayout
			{
				IsVisible = true,
				BackgroundColor = Color.White,
				Padding = new Thickness(15d, 30d, 15d, 30d)
			};
			var hiddenQuestionTitle = new Label
			{
				IsVisible = false,
				Style = (Style)StaticResource("LabelMediumDecorativeFontMedium"),
				TextColor = (Color)StaticResource("SiteThemeColorBrightest"),
				Text = "Get answers from Astrologers & Psychic Readers"
			};
			questionContainer.Children.Add(hiddenQuestionTitle);
			var questionTitle = new Label
			{
				Style = (Style)StaticResource("LabelMediumDecorativeFontMedium"),
				Text = "What is your question?"
			};
			questionContainer.Children.Add(questionTitle);
			var questionSubtitle = new Label
			{
				FontSize = (double)StaticResource("SmallFontSizePlus"),
				TextColor = (Color)StaticResource("FontLightColor"),
				Text = "Get answers from Astrologers & Psychic Readers"
			};
			questionContainer.Children.Add(questionSubtitle);
			var postRequestErrorMessage = new Label();
			postRequestErrorMessage.SetBinding(VisualElement.IsVisibleProperty, new Binding("PostRequestErrorMessage", converter: (IValueConverter)StaticResource("StringToIsVisibleConverter")));
			postRequestErrorMessage.FontSize = (double)StaticResource("SmallFontSizePlus");
			postRequestErrorMessage.TextColor = (Color)StaticResource("ErrorColor");
			postRequestErrorMessage.SetBinding(Label.TextProperty, "PostRequestErrorMessage");
			questionContainer.Children.Add(postRequestErrorMessage);

			var editorBorder = new StackLayout
			{
				BackgroundColor = new Color(0.8666666746139526, 0.8666666746139526, 0.8666666746139526, 1d),
				Padding = new Thickness(1d),
				Margin = new Thickness(0d, 10d, 0d, 0d)
			};
			var editorBackground = new StackLayout
			{
				Padding = new Thickness(12d),
				BackgroundColor = Color.White
			};
			var questionEditor = new BorderlessEditor
			{
				BackgroundColor = Color.White,
				HeightRequest = 50d
			};
			questionEditor.SetValue(BorderlessEditor.PlaceholderProperty, "Write your question...");
			questionEditor.PlaceholderColor = (Color)StaticResource("FontLightColor");
			questionEditor.SetBinding(Editor.TextProperty, "PostRequestMessage");
			editorBackground.Children.Add(questionEditor);
			editorBorder.Children.Add(editorBackground);
			questionContainer.Children.Add(editorBorder);

			var postRequestMsgLength = new Label
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Style = (Style)StaticResource("LabelSmallLight")
			};
			postRequestMsgLength.SetBinding(Label.TextProperty, new Binding("PostRequestMessageLength", stringFormat: "{0}/500"));
			questionContainer.Children.Add(postRequestMsgLength);

			var postRequestButton = new Button
			{
				Margin = new Thickness(0d, 10d, 0d, 0d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Style = (Style)StaticResource("buttonStyle")
			};
			postRequestButton.SetBinding(Button.CommandProperty, "PostRequestCommand");
			postRequestButton.Text = "Continue to Ask Question";
			postRequestButton.BackgroundColor = (Color)StaticResource("SiteThemeColorBrightest");
			postRequestButton.TextColor = new Color(1d, 1d, 1d, 1d);
			postRequestButton.BorderColor = (Color)StaticResource("SiteThemeColorBrightest");
			questionContainer.Children.Add(postRequestButton);
			pageStack.Children.Add(questionContainer);

			pageStack.Children.Add(new BoxView
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 4d,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			});

			// Categories
			var categoriesContainer = new StackLayout { Spacing = 0d };
			var categoriesHeader = new StackLayout
			{
				BackgroundColor = new Color(1d, 1d, 1d, 1d),
				Padding = new Thickness(15d, 35d, 15d, 20d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0d
			};
			var categoriesTitle = new Label
			{
				Style = (Style)StaticResource("LabelMediumDecorativeFontMedium"),
				Text = "Astrology, Tarot, Psychic Chat & more",
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			categoriesHeader.Children.Add(categoriesTitle);
			var categoriesSubtitle = new Label
			{
				Text = "Get answers to your pressing questions.",
				FontSize = (double)StaticResource("SmallFontSizePlus"),
				TextColor = (Color)StaticResource("FontLightColor"),
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			categoriesHeader.Children.Add(categoriesSubtitle);
			categoriesContainer.Children.Add(categoriesHeader);
			categoriesContainer.Children.Add(new BoxView
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 2d,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			});
			var categoriesView = new RepeaterView();
			categoriesView.SetValue(Grid.ColumnSpacingProperty, 2d);
			categoriesView.SetBinding(RepeaterView.ItemsSourceProperty, "Categories");
			categoriesView.SetValue(RepeaterView.NoOfColumnsProperty, "3");
			categoriesView.SetValue(Grid.RowSpacingProperty, 2d);
			categoriesView.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(LoadCategoryItemTemplate));
			categoriesContainer.Children.Add(categoriesView);
			pageStack.Children.Add(categoriesContainer);

			pageStack.Children.Add(new BoxView
			{
				HeightRequest = 4d,
				HorizontalOptions = LayoutOptions.FillAndExpand
			});

			// Sun signs
			var sunSignsContainer = new StackLayout
			{
				ClassId = "SunSigns",
				BackgroundColor = new Color(1d, 1d, 1d, 1d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(0d, 0d, 0d, 0d)
			};
			var sunSignsHeader = new StackLayout
			{
				Margin = new Thickness(15d, 18d, 15d, 0d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center
			};
			var sunSignsTitle = new Label
			{
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Start,
				Style = (Style)StaticResource("LabelLarge"),
				Text = "Sun Signs",
				VerticalOptions = LayoutOptions.Center
			};
			sunSignsHeader.Children.Add(sunSignsTitle);
			sunSignsContainer.Children.Add(sunSignsHeader);
			svSunSigns.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
			svSunSigns.HorizontalOptions = LayoutOptions.FillAndExpand;
			svSunSigns.IsVisible = false;
			svSunSigns.Orientation = ScrollOrientation.Horizontal;
			sunSignsContainer.Children.Add(svSunSigns);
			pageStack.Children.Add(sunSignsContainer);

			pageStack.Children.Add(new BoxView
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 5d,
				HorizontalOptions = LayoutOptions.FillAndExpand
			});

			pageScroll.Content = pageStack;
			mainContainerPage.Children.Add(pageScroll);

			// Display-over-other-apps permission dialog
			var permissionOverlay = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = new Color(0d, 0d, 0d, 0.501960813999176)
			};
			permissionOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsSystemAlertWindowPermissionDialogVisible");
			var permissionFrame = new Frame
			{
				BackgroundColor = Color.White,
				BorderColor = Color.Gray,
				CornerRadius = 10f,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(20d)
			};
			var permissionContent = new StackLayout
			{
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			var permissionTitle = new Label
			{
				Text = "Permission",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				Style = (Style)StaticResource("LabelMediumDecorativeFontMedium")
			};
			permissionContent.Children.Add(permissionTitle);
			var permissionText = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "For receiving Chat/Phone requests, permission reqd for 'Display over other apps'"
			};
			permissionContent.Children.Add(permissionText);
			var permissionButton = new Button { Text = "OK" };
			permissionButton.SetBinding(Button.CommandProperty, "RequestPermissionCommand");
			permissionButton.Margin = new Thickness(0d, 10d, 0d, 0d);
			permissionButton.Style = (Style)StaticResource("buttonStyleInverse");
			permissionContent.Children.Add(permissionButton);
			permissionFrame.Content = permissionContent;
			permissionOverlay.Children.Add(permissionFrame);
			mainContainerPage.Children.Add(permissionOverlay);

			var busyIndicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
			busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
			busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			busyIndicator.VerticalOptions = LayoutOptions.Center;
			mainContainerPage.Children.Add(busyIndicator);

			pageContent.Content = mainContainerPage;
			Content = pageContent;

			void RegisterNamedElement(string name, Element element)
			{
				nameScope.RegisterName(name, element);
				if (element.StyleId == null)
					element.StyleId = name;
			}

			OnPlatform<double> PlatformValue(string value)
			{
				var onPlatform = new OnPlatform<double>();
				onPlatform.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = value });
				onPlatform.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = value });
				onPlatform.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = value });
				return onPlatform;
			}

			object StaticResource(string key)
			{
				if (Resources != null && Resources.TryGetValue(key, out var value))
					return value;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
