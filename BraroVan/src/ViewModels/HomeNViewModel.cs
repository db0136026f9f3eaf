/*
 * Backs the home screen of a Xamarin.Forms app. It fills the banner carousel, the session-mode
 * tiles, the category tiles and twelve sun-sign tiles, checks locally stored app-version data,
 * starts background services for expert members, and turns taps into page pushes. The constructor
 * starts OnViewModelLoad, which builds the fixed lists and loads up to five cached banners from
 * the local database. If there are fewer than five, it adds a built-in default, then refreshes the
 * banners from the web service, writes them back to the local database and updates SlideItems in
 * place. Most commands share the base IsBusy flag so repeated taps are dropped while one is
 * running. They find the navigation stack either directly in MainPage or in the Detail of a
 * RootPage.
 */
using Plugin.DeviceInfo;
using BraroVan.BLL;
using BraroVan.Helpers;
using BraroVan.Helpers.Interface;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Experts;
using BraroVan.Pages.Pujas;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using BraroVan.ViewModels.Experts;
using BraroVan.ViewModels.Splash;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using AppVersion = BraroVan.Services.AppVersion;
using Category = BraroVan.Models.Category;
using Device = Xamarin.Forms.Device;

namespace BraroVan.ViewModels
{
    public class HomeNViewModel : BaseViewModel
    {
        #region "Properties...."

        /// <summary>
        /// Fixed label for this view model; nothing in this class reads it.
        /// </summary>
        public string Name => "Home";

        /// <summary>
        /// Backing field for the home menu state; the constructor creates it and marks its text
        /// colour as selected.
        /// </summary>
        private HomeMenuViewModel currentHomeMenuViewModel;
        public HomeMenuViewModel CurrentHomeMenuViewModel
        {
            get => currentHomeMenuViewModel;
            set
            {
                currentHomeMenuViewModel = value;
                OnPropertyChanged(nameof(CurrentHomeMenuViewModel));
            }
        }

        /// <summary>
        /// Set by AddDefaultBannerInSlideItems to the default banner file path; the setter raises
        /// no change notification, so bindings see only the value present when they first read it.
        /// </summary>
        private string imageSource;
        public string ImageSource
        {
            get
            {
                return imageSource;
            }
            set
            {
                imageSource = value;
            }
        }

        /// <summary>
        /// Created empty in the constructor; nothing in this class adds to it.
        /// </summary>
        private ObservableCollection<obShoppingCart> cartItems;
        public ObservableCollection<obShoppingCart> CartItems
        {
            get
            {
                return cartItems;
            }
            set
            {
                cartItems = value;
                OnPropertyChanged(nameof(CartItems));
            }
        }


        /// <summary>
        /// Carousel items, capped at MaxSlideItemsCount by the code that adds them. The setter
        /// raises no notification, so after bulk edits the code calls
        /// OnPropertyChanged(nameof(SlideItems)) itself. Every item added here carries an _obImage
        /// whose Id is matched when banners are refreshed; "0" marks the built-in default.
        /// </summary>
        private ObservableCollection<SlideItem> _SlideItems;
        public ObservableCollection<SlideItem> SlideItems
        {
            get
            {
                return _SlideItems;
            }
            set
            {
                _SlideItems = value;
            }
        }


        /// <summary>
        /// Current carousel item; OnViewModelLoad sets it to the first slide once the list holds at
        /// least one.
        /// </summary>
        private SlideItem selectedSlideItem;
        public SlideItem SelectedSlideItem
        {
            get => selectedSlideItem;
            set
            {
                selectedSlideItem = value;
                OnPropertyChanged("SelectedSlideItem");
            }
        }


        /// <summary>
        /// Three tiles built by LoadSpecificCommModes; each SomeParam holds the numeric
        /// SessionCommMode value as a string, for SessionCommModeClickCommand.
        /// </summary>
        private ObservableCollection<SlideItem> specificCommModes;
        public ObservableCollection<SlideItem> SpecificCommModes
        {
            get => specificCommModes;
            set
            {
                specificCommModes = value;
                OnPropertyChanged(nameof(SpecificCommModes));
            }
        }



        /// <summary>
        /// Filled by LoadSunSigns, which appends without clearing, so a second call would add
        /// twelve duplicates.
        /// </summary>
        private ObservableCollection<obSunSign> sunSigns;
        public ObservableCollection<obSunSign> SunSigns
        {
            get => sunSigns;
            set
            {
                sunSigns = value;
                OnPropertyChanged(nameof(SunSigns));
            }
        }

        /// <summary>
        /// Hook the page can set to build its sun-sign layout; LoadSunSigns invokes it after all
        /// twelve signs are in the collection.
        /// </summary>
        public Action CreateSunSignsUI;

        /// <summary>
        /// Hook the page can set; CheckSystemAlertWindowPermission passes "subscribe" when the
        /// overlay permission is missing and "unsubscribe" when it is granted.
        /// </summary>
        public Action<string> SubscribeMessagingCenterForPermissionAction;

        /// <summary>
        /// Folder prefix for bundled images: empty on Android and iOS, "Images/" on UWP.
        /// AddDefaultBannerInSlideItems sets it, and the tile loaders prepend it to their file
        /// names.
        /// </summary>
        private string imagePathOSWoName;
        public string ImagePathOSWoName
        {
            get => imagePathOSWoName;
            set
            {
                imagePathOSWoName = value;
                OnPropertyChanged(nameof(ImagePathOSWoName));
            }
        }

        /// <summary>
        /// Six category tiles; the last, with Id "0", stands for "More" and leads to the full
        /// category list.
        /// </summary>
        private ObservableCollection<Category> categoriesCollectionTruncated;
        public ObservableCollection<Category> CategoriesCollectionTruncated
        {
            get => categoriesCollectionTruncated;
            set
            {
                categoriesCollectionTruncated = value;
                OnPropertyChanged(nameof(CategoriesCollectionTruncated));
            }
        }


        /// <summary>
        /// A separate List holding the same Category objects as CategoriesCollectionTruncated.
        /// </summary>
        IEnumerable<Category> categories;
        public IEnumerable<Category> Categories
        {
            get => categories;
            set
            {
                categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }



        /// <summary>
        /// Cart badge count; nothing in this class changes it from 0.
        /// </summary>
        int badgeValueCart = 0;
        public int BadgeValueCart { get => badgeValueCart; set { badgeValueCart = value; OnPropertyChanged("BadgeValueCart"); } }

        /// <summary>
        /// Unread mailbox thread count, set by ReadCountUnreadMailBoxThreads.
        /// </summary>
        int badgeValueMailBox = 0;
        public int BadgeValueMailBox { get => badgeValueMailBox; set { badgeValueMailBox = value; OnPropertyChanged("BadgeValueMailBox"); } }

        /// <summary>
        /// Created once in the constructor; used for the unread count, the banner image queries and
        /// downloads, and for posting requests.
        /// </summary>
        private readonly IDataService _DataService;

        /// <summary>
        /// Set to true by CheckIfVersionToUpdateAvailable when the stored LVC parses to a positive
        /// number; that method never sets it back to false.
        /// </summary>
        bool isVersionToUpdateAvailable = false;
        public bool IsVersionToUpdateAvailable
        {
            get => isVersionToUpdateAvailable;
            set
            {
                isVersionToUpdateAvailable = value;
                OnPropertyChanged(nameof(IsVersionToUpdateAvailable));
            }
        }

        /// <summary>
        /// True once the stored version data has a CNSF value, which is read as a cut-off date.
        /// </summary>
        private bool cVNotSupportedFromExists;
        public bool CVNotSupportedFromExists
        {
            get => cVNotSupportedFromExists;
            set
            {
                cVNotSupportedFromExists = value;
                OnPropertyChanged(nameof(CVNotSupportedFromExists));
            }
        }


        /// <summary>
        /// True when today's UTC date has reached the CNSF date; false while that date is still
        /// ahead.
        /// </summary>
        bool isVersionUpdateMust = false;
        public bool IsVersionUpdateMust
        {
            get => isVersionUpdateMust;
            set
            {
                isVersionUpdateMust = value;
                OnPropertyChanged(nameof(IsVersionUpdateMust));
            }
        }

        /// <summary>
        /// Shown while the system-alert-window permission is not granted, as decided by
        /// CheckSystemAlertWindowPermission.
        /// </summary>
        bool isSystemAlertWindowPermissionDialogVisible = false;
        public bool IsSystemAlertWindowPermissionDialogVisible { get => isSystemAlertWindowPermissionDialogVisible; set { isSystemAlertWindowPermissionDialogVisible = value; OnPropertyChanged(nameof(IsSystemAlertWindowPermissionDialogVisible)); } }

        /// <summary>
        /// Carousel size limit. The constructor sets it to 5 before OnViewModelLoad runs, and both
        /// banner loaders stop adding once the count reaches it. The setter raises no notification.
        /// </summary>
        private byte maxSlideItemsCount;
        public byte MaxSlideItemsCount
        {
            get => maxSlideItemsCount;
            set
            {
                maxSlideItemsCount = value;
            }
        }

        /// <summary>
        /// Longest text PostRequestMessage accepts; longer input is refused.
        /// </summary>
        private int MaxPostRequestMessageLength = 500;

        /// <summary>
        /// Character count for the editor's counter, kept in step by the PostRequestMessage setter.
        /// </summary>
        private short postRequestMessageLength;
        public short PostRequestMessageLength { get => postRequestMessageLength; set { postRequestMessageLength = value; OnPropertyChanged("PostRequestMessageLength"); } }

        private string postRequestMessage = "";
        public string PostRequestMessage
        {
            get => postRequestMessage;
            set
            {
                // A value over the limit is dropped, keeping the old text. For example, pasting
                // 501 characters leaves the previous text in place, and the change notification
                // below makes the bound editor show that text again.
                if (value != null && value.Length > MaxPostRequestMessageLength)
                    postRequestMessage = postRequestMessage;
                else
                    postRequestMessage = value;
                // Raised even when the new value was refused, so the view re-reads the kept text.
                OnPropertyChanged("PostRequestMessage");
                // Any edit clears an earlier validation error from ExecutePostRequestCommand.
                PostRequestErrorMessage = "";
                // The stored text is at most 500 characters, so the count always fits in a short.
                PostRequestMessageLength = Convert.ToInt16(PostRequestMessage.Length);
            }
        }

        /// <summary>
        /// Validation text shown under the request editor; ExecutePostRequestCommand sets it and
        /// every edit clears it.
        /// </summary>
        private string postRequestErrorMessage;
        public string PostRequestErrorMessage { get => postRequestErrorMessage; set { postRequestErrorMessage = value; OnPropertyChanged("PostRequestErrorMessage"); } }

        #endregion "Properties...."


        #region "Commands...."

        /// <summary>
        /// Order matters here. MaxSlideItemsCount, SlideItems, SunSigns and _DataService must exist
        /// before OnViewModelLoad runs, because it reads and fills them. OnViewModelLoad is not
        /// awaited, so the constructor returns at its first real await.
        /// </summary>
        public HomeNViewModel() : base()
        {
            // Base-class title shown for the home page.
            Title = "bratevio";
            MaxSlideItemsCount = 5;
            CurrentHomeMenuViewModel = new HomeMenuViewModel();
            CurrentHomeMenuViewModel.HomeMenuTextColor = CurrentHomeMenuViewModel.SelectedTextColorNew;
            SlideItems = new ObservableCollection<SlideItem>();
            _DataService = new DataService(); CartItems = new ObservableCollection<obShoppingCart>();
            SunSigns = new ObservableCollection<obSunSign>();
            OnViewModelLoad();
        }

        /// <summary>
        /// Builds the fixed tiles, then handles expert-only background services, then the cached
        /// banners, the default banner and finally the web refresh. LoadSpecificCommModes,
        /// LoadExpertCategories and LoadSunSigns contain no await, so they finish before the next
        /// line runs. CheckIfVersionToUpdateAvailable is started without being awaited.
        /// </summary>
        public async Task OnViewModelLoad()
        {
            // These run before AddDefaultBannerInSlideItems sets ImagePathOSWoName, so at this
            // point their paths are built from a null prefix, which C# concatenation treats as
            // empty.
            LoadSpecificCommModes();
            LoadExpertCategories();
            LoadSunSigns();

            // Not awaited, so the version flags may be set after the rest of this method has moved
            // on.
            CheckIfVersionToUpdateAvailable();

            //Code to check if Background Signal Service is not running and run it if, when the user login.
            //Also, code to check if KeepAliveFGService & KeepAliveWorkManager not running and run those, when the user login.
            bool IsServiceStarted = true;
            // Only members whose UserType is "2" or "expert" (in any case) get the background
            // services below. Everyone else goes straight to the banner loading.
            if (App.member != null && (App.member.UserType == "2" || App.member.UserType.ToLower() == "expert"))
            {
                // The services are started only when the platform reports this exact package name.
                string packageName = DependencyService.Get<IPackageName>().PackageName;
                bool BgSignalServiceStarted = false;
                bool KeepAwakeServiceStarted = false;
                // Each start call returns whether it succeeded; the results are kept only for the
                // toasts below.
                if (packageName == "com.bratevio.android")
                {
                    if (App.StartBgSignalService)
                        BgSignalServiceStarted = DependencyService.Get<Helpers.Interface.Service.IBgService>().StartBgSignalService();
                    // The keep-alive foreground service is started one of two ways, chosen by
                    // AppObject.RunKeepAliveForegroundServiceBy; at most one of these branches
                    // runs.
                    if (AppObject.RunKeepAliveForegroundServiceBy == RunKeepAliveForegroundServiceBy.ByJobScheduler)
                        KeepAwakeServiceStarted = DependencyService.Get<Helpers.Interface.Service.IBgService>().StartKeepAwakeFGServiceByJS();
                    if (AppObject.RunKeepAliveForegroundServiceBy == RunKeepAliveForegroundServiceBy.SimpleService)
                        KeepAwakeServiceStarted = DependencyService.Get<Helpers.Interface.Service.IBgService>().StartBgKeepAwakeService();

                    // The work manager needs both the member id and a messenger id; if either is
                    // null or empty it is not started.
                    string userid = App.member.Id;

                    // The messenger id is taken from memory first, and from the local database
                    // only when the in-memory value is null or empty.
                    string MessengerId = AppObject.MessengerId;
                    if (MessengerId == null || MessengerId == "")
                        MessengerId = await App.MyLocalDatabase.ReadMessengerIdAsString();

                    // This result overwrites KeepAwakeServiceStarted, so the toast below reports
                    // the work-manager start when it ran.
                    if (MessengerId != null && MessengerId != "" && userid != null && userid != "")
                        KeepAwakeServiceStarted = DependencyService.Get<Helpers.Interface.Service.IBgService>().StartKeepAliveWorkManager(userid, MessengerId);

                }
                // For these three member ids only, the start results are shown as toasts.
                // IsServiceStarted becomes false, which skips the web banner refresh at the end of
                // this method.
                if (App.member.Id == "80005" || App.member.Id == "80644" || App.member.Id == "81254")
                {
                    IsServiceStarted = false;
                    if (App.StartBgSignalService)
                        DependencyService.Get<Helpers.Interface.IToast>().Show(Convert.ToString(BgSignalServiceStarted));
                    if (AppObject.RunKeepAliveForegroundServiceBy == RunKeepAliveForegroundServiceBy.ByJobScheduler)
                        DependencyService.Get<Helpers.Interface.IToast>().Show("Keep Alive FGService by JS:" + Convert.ToString(KeepAwakeServiceStarted));
                }
            }

            // Cached banners come first, so the carousel has content before the network answers.
            List<DownloadedImage> ListImages = new List<DownloadedImage>();
            if (App.IsLocalDbExists)
            {
                // Asks the local database for up to 5 stored images; the loop below also stops at
                // MaxSlideItemsCount.
                ListImages = await App.MyLocalDatabase.ReadDownloadedImagesForDisplay(5);
                if (ListImages != null && ListImages.Count > 0)
                {
                    foreach (var item in ListImages)
                    {
                        obImage obimage = new obImage();
                        obimage.Id = Convert.ToString(item.ImageId);
                        obimage.RefTypeId = item.RefTypeId;
                        // The stored numeric RefTypeId and SubRefTypeId are cast straight to the
                        // enums that ExecuteBannerClickCommand uses to route a tap.
                        obimage.RefType = (ImageRefType)Convert.ToByte(item.RefTypeId);
                        obimage.RefId = item.RefId;
                        obimage.SubRefTypeId = item.SubRefTypeId;
                        obimage.SubRefType = (ImageSubRefType)Convert.ToByte(item.SubRefTypeId);
                        obimage.EventOn = item.EventOn;

                        // The image comes from the stored blob; a null blob gives a null
                        // ImageSource.
                        SlideItems.Add(new SlideItem
                        {
                            Caption = item.Caption,
                            SubCaption = item.SubCaption,
                            ItemImageSource = DownloadedImageAsImageStream(item.DownloadedImageBlob),
                            _obImage = obimage
                        });

                        // Stops once the carousel is full, even if the database returned more
                        // rows.
                        if (SlideItems.Count >= MaxSlideItemsCount)
                            break;
                    }
                    // Needed because the SlideItems setter does not raise a change notification.
                    OnPropertyChanged(nameof(SlideItems));
                }
            }

            // Pads the carousel with the built-in banner. For example, 3 cached banners give 3 <
            // 5, so the default is added for 4 slides; 5 cached banners leave no room and it is
            // skipped.
            if (SlideItems.Count < MaxSlideItemsCount)
                AddDefaultBannerInSlideItems();
            // AddDefaultBannerInSlideItems has no await, so it has finished adding by this line.
            // At this point SlideItems holds at least one item unless that method threw for an
            // unknown platform.
            SelectedSlideItem = SlideItems[0];

            // False only for the three member ids above; everyone else refreshes banners from the
            // web.
            if (IsServiceStarted)
                ReadImagesFromWebForHomePageBanner();
        }

        /// <summary>
        /// The envelope's badge: the number of mailbox threads with a message the member has not read.
        /// </summary>
        public async void ReadCountUnreadMailBoxThreads()
        {
            try
            {
                // Uses the logged-in member's id and access token, so App.member must be set
                // before this is called.
                MBInfoOth info = await _DataService.GetCountUnreadMailBoxThreads(App.member.Id, App.member.AccessToken);
                // A null response shows as 0. A failure goes to the catch and leaves the old badge
                // value unchanged.
                BadgeValueMailBox = info == null ? 0 : Convert.ToInt32(info.CountUnreadMailBoxThreads);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Checks the overlay permission, then shows or hides the permission dialog and tells the
        /// page whether to listen for the permission result.
        /// </summary>
        public async void CheckSystemAlertWindowPermission()
        {
            clsMyPermissions clsMyPermissions = new clsMyPermissions();
            bool IsSystemAlertWindowPermissionGranted = await clsMyPermissions.CheckSystemAlertWindowPermission();
            // The dialog is visible exactly when the permission is missing.
            IsSystemAlertWindowPermissionDialogVisible = !IsSystemAlertWindowPermissionGranted;

            if (IsSystemAlertWindowPermissionGranted)
            {
                SubscribeMessagingCenterForPermissionAction?.Invoke("unsubscribe");
            }
            else
            {
                SubscribeMessagingCenterForPermissionAction?.Invoke("subscribe");
            }
        }

        /// <summary>
        /// Hands the battery-optimization check entirely to the platform implementation found
        /// through DependencyService.
        /// </summary>
        public async void CheckIsEnableBatteryOptimizations()
        {
            IBatteryOptimizations batteryOptimizations = DependencyService.Get<IBatteryOptimizations>();

            batteryOptimizations.CheckIsEnableBatteryOptimizations();
        }

        /// <summary>
        /// Adds the bundled "free 3 minutes" banner with Id "0". Despite async void it has no
        /// await, so it runs to completion before returning. It also sets the image folder prefix
        /// that the tile loaders use.
        /// </summary>
        private async void AddDefaultBannerInSlideItems()
        {
            string ImagePath = "";
            // Android and iOS load bundled images by bare file name, while UWP needs the "Images/"
            // folder.
            switch (Device.RuntimePlatform)
            {
                case "Android":
                    ImagePath = "";
                    break;

                case "iOS":
                    ImagePath = "";
                    break;

                case "UWP":
                    ImagePath = "Images/";
                    break;

                // Any other platform throws here. From OnViewModelLoad that ends the load, and
                // from ReadImagesFromWebForHomePageBanner the catch there swallows it.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Shared with the tile and sun-sign loaders, which build their file paths from this
            // prefix.
            ImagePathOSWoName = ImagePath;
            ImageSource = ImagePath + "Spring_theme_Banner_desktop16.jpg";

            // Id "0" is how ReadImagesFromWebForHomePageBanner recognises this default slide. A
            // Messenger RefType makes a tap open the expert list; for example, RefId 10006 becomes
            // Category Id "10006" in ExecuteBannerClickCommand.
            obImage obimage = new obImage();
            obimage.Id = "0";
            obimage.RefType = ImageRefType.Messenger;
            obimage.RefId = 10006;

            // Appended without checking the count or whether a default slide already exists; the
            // callers check first.
            SlideItems.Add(new SlideItem
            {
                Caption = "Free 3 minutes on your first chat",
                SubCaption = "Get answers to your questions and set your life in the right direction ",
                Image = ImagePath + "Free3Min.jpg",
                ItemImageSource = Xamarin.Forms.ImageSource.FromFile(ImagePath + "Free3Min.jpg"),
                _obImage = obimage
            });
        }

        /// <summary>
        /// Brings the carousel in line with the server. It sends the ids already stored locally,
        /// downloads new or newer images, saves them, then adds, updates or removes slides to match
        /// each image's enabled and activated state. Any failure is swallowed and the carousel is
        /// left as it was.
        /// </summary>
        private async void ReadImagesFromWebForHomePageBanner()
        {
            try
            {
                // All stored images, not just the five shown, so every one can be compared by id
                // and timestamp.
                List<DownloadedImage> ListImages = await App.MyLocalDatabase.ReadDownloadedImagesAll();

                // Query for home-page banners for this member and site, with the ids already held
                // locally.
                obImage obImage = new obImage();

                obImage.UserId = Convert.ToInt64(App.member.Id);
                obImage.SiteId = App.SiteId;
                obImage.ListRefTypeIds.Add(Convert.ToString((byte)ImageRefType.Home));
                obImage.ListSubRefTypeIds.Add(Convert.ToString((byte)ImageSubRefType.HomePageBanner));
                foreach (var item in ListImages)
                {
                    obImage.ListExistingImageIds.Add(Convert.ToString(item.ImageId));
                }

                // A null result from ReadImages would make this constructor throw, which the catch
                // below absorbs.
                var ImagesToDisplay = new ObservableCollection<obImage>(await _DataService.ReadImages(obImage));

                // For each image the server returns: work out the bytes, save the row, then update
                // the carousel.
                foreach (obImage item in ImagesToDisplay)
                {
                    bool DownloadImage = false;
                    DownloadedImage objdownloadedimage = null;
                    // An image needs downloading when there is no local copy, or when the local
                    // copy's ModifiedTS is older. For example, a stored 100 against a server 120
                    // means download, while equal values reuse the stored blob.
                    if (ListImages.Count > 0)
                    {
                        objdownloadedimage = ListImages.FirstOrDefault(tb => tb.ImageId == Convert.ToInt64(item.Id));
                        if (objdownloadedimage != null)
                        {
                            if (objdownloadedimage.ModifiedTS < item.ModifiedTS)
                                DownloadImage = true;
                            else
                                DownloadImage = false;
                        }
                        else
                        {
                            DownloadImage = true;
                        }
                    }
                    else
                        DownloadImage = true;

                    // This condition is true for every item, so every image is processed.
                    // DownloadImage only chooses between fetching new bytes and reusing the stored
                    // ones.
                    if (DownloadImage || !DownloadImage)
                    {
                        byte[] imgblob;
                        if (DownloadImage)
                        {
                            // The download address is the image path followed by the file name,
                            // the same value saved as ImageUrl below.
                            imgblob = await _DataService.DownloadImage(item.ImagePath + item.ImageFileName);
                        }
                        else
                        {
                            // Reached only when a local row matched, so objdownloadedimage is not
                            // null here.
                            imgblob = objdownloadedimage.DownloadedImageBlob;
                        }

                        // Without a local database nothing is saved, and the carousel is not
                        // updated from the web either.
                        if (App.IsLocalDbExists)
                        {
                            DownloadedImage obdownloadedimage = new DownloadedImage();
                            obdownloadedimage.Caption = item.Caption;
                            obdownloadedimage.SubCaption = item.SubCaption;
                            obdownloadedimage.ImageId = Convert.ToInt64(item.Id);
                            obdownloadedimage.ImageUrl = item.ImagePath + item.ImageFileName;
                            obdownloadedimage.RefTypeId = Convert.ToByte(item.RefTypeId);
                            obdownloadedimage.SubRefTypeId = item.SubRefTypeId;
                            obdownloadedimage.RefId = item.RefId;
                            // A null download keeps the new row's blob unset rather than storing
                            // null bytes explicitly.
                            if (imgblob != null)
                                obdownloadedimage.DownloadedImageBlob = imgblob;

                            obdownloadedimage.ModifiedTS = item.ModifiedTS;
                            obdownloadedimage.ActivatedTS = item.ActivatedTS;
                            obdownloadedimage.IsEnabled = item.IsEnabled;
                            obdownloadedimage.EventOn = item.EventOn;

                            // Both ids must parse as enum values before the row is saved or the
                            // carousel touched; an item that fails is skipped entirely.
                            bool SuccessParsingRefTypeId = Enum.TryParse(Convert.ToString(item.RefTypeId), out ImageRefType refTypeId);
                            bool SuccessParsingSubRefTypeId = Enum.TryParse(Convert.ToString(item.SubRefTypeId), out ImageRefType subREfTypeId);

                            if (SuccessParsingRefTypeId && SuccessParsingSubRefTypeId)
                            {
                                // Insert-or-replace keyed on the image, so a newer version
                                // overwrites the older row.
                                await App.MyLocalDatabase.InsertOrReplaceDownloadedImage(obdownloadedimage);

                                // Matched by string Id against the slides already shown, including
                                // those loaded from the cache in OnViewModelLoad.
                                var ObjSlideItem = SlideItems.FirstOrDefault(tb => tb._obImage.Id == item.Id);
                                if (ObjSlideItem == null)
                                {
                                    // A new slide is added only if there is room and the image is
                                    // both enabled and activated (ActivatedTS above 0).
                                    if (SlideItems.Count < MaxSlideItemsCount && item.IsEnabled == true && item.ActivatedTS > 0)
                                    {
                                        SlideItems.Add(new SlideItem
                                        {
                                            Caption = item.Caption,
                                            SubCaption = item.SubCaption,
                                            ItemImageSource = DownloadedImageAsImageStream(imgblob),
                                            _obImage = item
                                        });
                                    }
                                }
                                else
                                {
                                    // A slide already shown is removed once the server marks it
                                    // disabled or sets ActivatedTS to 0; otherwise its text,
                                    // picture and routing data are replaced.
                                    if (item.IsEnabled == false || item.ActivatedTS == 0)
                                    {
                                        SlideItems.Remove(ObjSlideItem);
                                    }
                                    else
                                    {
                                        ObjSlideItem.Caption = item.Caption;
                                        ObjSlideItem.SubCaption = item.SubCaption;
                                        ObjSlideItem.ItemImageSource = DownloadedImageAsImageStream(imgblob);
                                        ObjSlideItem._obImage = item;
                                    }
                                }
                            }
                        }
                    }
                }

                // Removals above can free space. If the default slide (Id "0") is not already
                // present, it is added back.
                if (SlideItems.Count < MaxSlideItemsCount)
                {
                    var ObjSlideItem = SlideItems.FirstOrDefault(tb => tb._obImage.Id == "0");
                    if (ObjSlideItem == null)
                    {
                        AddDefaultBannerInSlideItems();
                    }
                }

                // Needed because the SlideItems setter does not raise a change notification.
                OnPropertyChanged(nameof(SlideItems));

                // Runs after every item is processed; its result is not read here.
                bool res = await App.MyLocalDatabase.SyncLocalImagesDB();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        #endregion "Commands...."

        /// <summary>
        /// Turns stored bytes into an ImageSource, returning null for a null blob or on any error.
        /// </summary>
        public ImageSource DownloadedImageAsImageStream(byte[] DownloadedImageBlob)
        {
            try
            {
                if (DownloadedImageBlob == null)
                    return null;

                byte[] imageByteArray = DownloadedImageBlob;
                // FromStream takes a factory, so each time the image is loaded it reads a fresh
                // MemoryStream over the same array.
                return Xamarin.Forms.ImageSource.FromStream(() => new MemoryStream(imageByteArray));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Rebuilds the three session-mode tiles from scratch, so repeated calls do not duplicate
        /// them.
        /// </summary>
        public async Task LoadSpecificCommModes()
        {
            SpecificCommModes = new ObservableCollection<SlideItem>();

            // SomeParam carries the enum's numeric value as text, which
            // ExecuteSessionCommModeClickCommand compares against "1", "2" and "3".
            SpecificCommModes.Add(new SlideItem
            {
                Caption = "Chat now",
                SubCaption = "First 3 min free",
                Image = ImagePathOSWoName + "chatimage.jpg",
                SomeParam = Convert.ToString(Convert.ToByte((int)(SessionCommMode.Chat)))
            });

            SpecificCommModes.Add(new SlideItem
            {
                Caption = "Talk now",
                SubCaption = "First 1 min free",
                Image = ImagePathOSWoName + "phoneicon.jpg",
                SomeParam = Convert.ToString(Convert.ToByte((int)(SessionCommMode.AudioVideo)))
            });


            SpecificCommModes.Add(new SlideItem
            {
                Caption = "Email report",
                SubCaption = "Starts at Rs 250",
                Image = ImagePathOSWoName + "emailicon.jpg",
                SomeParam = Convert.ToString(Convert.ToByte((int)(SessionCommMode.Email)))
            });
        }

        /// <summary>
        /// Builds a new collection of six fixed tiles and copies them into Categories. The ids are
        /// passed on as the selected category when a tile is tapped.
        /// </summary>
        public async Task LoadExpertCategories()
        {
            CategoriesCollectionTruncated = new ObservableCollection<Category>();
            CategoriesCollectionTruncated.Add(new Category
            {
                Id = "11395",
                Name = "Love & Relationships",
                NameSmall = "Love Life",
                ImageUrl = ImagePathOSWoName + "Love.png",
                IconFontAwesome = "\uf004",
            });

            CategoriesCollectionTruncated.Add(new Category
            {
                Id = "11394",
                Name = "Job & Career",
                NameSmall = "Career Path",
                ImageUrl = ImagePathOSWoName + "Career.png",
                IconFontAwesome = "\uf080",
            });

            CategoriesCollectionTruncated.Add(new Category
            {
                Id = "11602",
                Name = "Business",
                NameSmall = "Business",
                ImageUrl = ImagePathOSWoName + "Business.png",
                IconFontAwesome = "\uf0b1",
            });

            CategoriesCollectionTruncated.Add(new Category
            {
                Id = "11401",
                Name = "Marriage Analysis",
                NameSmall = "Marriage",
                ImageUrl = ImagePathOSWoName + "Marriage.png",
                IconFontAwesome = "\uf000",
            });

            CategoriesCollectionTruncated.Add(new Category
            {
                Id = "11603",
                Name = "Money & Investments",
                NameSmall = "Money",
                ImageUrl = ImagePathOSWoName + "Money.png",
                IconFontAwesome = "\uf0d6",
            });

            // The catch-all tile: ExecuteRedirectToExpertsCommand sees Id "0" and opens the full
            // category list instead of an expert list.
            CategoriesCollectionTruncated.Add(new Category
            {
                Id = "0",
                NameSmall = "More",
                ImageUrl = ImagePathOSWoName + "Virgo.png",
                IconFontAwesome = "\uf141",
            });

            // Categories receives a separate List holding the same Category objects.
            List<Category> lstCategories = new List<Category>();
            foreach (var item in CategoriesCollectionTruncated)
            {
                lstCategories.Add(item);
            }

            Categories = lstCategories.ToList();
        }

        /// <summary>
        /// Appends the twelve signs with ids "1" to "12", then calls the page hook so the page can
        /// lay them out once all are present.
        /// </summary>
        public async Task LoadSunSigns()
        {
            SunSigns.Add(new obSunSign
            {
                Id = "1",
                SunSign = "Aries",
                ImageUrl = ImagePathOSWoName + "Aries.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "2",
                SunSign = "Taurus",
                ImageUrl = ImagePathOSWoName + "Taurus.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "3",
                SunSign = "Gemini",
                ImageUrl = ImagePathOSWoName + "Gemini.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "4",
                SunSign = "Cancer",
                ImageUrl = ImagePathOSWoName + "Cancer.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "5",
                SunSign = "Leo",
                ImageUrl = ImagePathOSWoName + "Leo.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "6",
                SunSign = "Virgo",
                ImageUrl = ImagePathOSWoName + "Virgo.png",
            });
            SunSigns.Add(new obSunSign
            {
                Id = "7",
                SunSign = "Libra",
                ImageUrl = ImagePathOSWoName + "Libra.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "8",
                SunSign = "Scorpio",
                ImageUrl = ImagePathOSWoName + "Scorpio.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "9",
                SunSign = "Sagittarius",
                ImageUrl = ImagePathOSWoName + "Sagittarius.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "10",
                SunSign = "Capricorn",
                ImageUrl = ImagePathOSWoName + "Capricorn.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "11",
                SunSign = "Aquarius",
                ImageUrl = ImagePathOSWoName + "Aquarius.png",
            });

            SunSigns.Add(new obSunSign
            {
                Id = "12",
                SunSign = "Pisces",
                ImageUrl = ImagePathOSWoName + "Pisces.png",
            });
            // Runs only after all twelve signs have been added; nothing happens if the page has
            // not set the hook.
            CreateSunSignsUI?.Invoke();
        }


        /// <summary>
        /// Each command is created once on first access and reused, so ChangeCanExecute acts on the
        /// same instance the view binds to.
        /// </summary>
        Command redirectToSunSignCommand;
        public Command RedirectToSunSignCommand
        {
            get
            {
                return redirectToSunSignCommand
                    ??
                    (redirectToSunSignCommand = new Command<object>(ExecuteRedirectToSunSignCommand));
            }
        }

        /// <summary>
        /// Opens the detail page for the tapped sign; the parameter must be an obSunSign, or the
        /// cast throws before the try.
        /// </summary>
        private async void ExecuteRedirectToSunSignCommand(object parameter)
        {
            // Drops a second tap while any IsBusy operation is running; the finally block always
            // resets the flag.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            RedirectToSunSignCommand.ChangeCanExecute();

            obSunSign objSelectedSunSign = (obSunSign)parameter;

            try
            {
                // MainPage is either the navigation page itself or a RootPage whose Detail is one;
                // if neither is true, the dereference below throws and the catch swallows it.
                CRMNavigationPage objCRMNavigationPage;
                objCRMNavigationPage = (Application.Current.MainPage as CRMNavigationPage);
                if (objCRMNavigationPage == null)
                    objCRMNavigationPage = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);

                var mainpagenavigation = objCRMNavigationPage.Navigation;
                // Pushed without animation; the third constructor argument is passed as null.
                await (mainpagenavigation.PushAsync(new SunSignPage
                {
                    BindingContext = new SunSignViewModel(mainpagenavigation, objSelectedSunSign,null)
                }, false));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                RedirectToSunSignCommand.ChangeCanExecute();
            }
        }


        /// <summary>
        /// Bound to the category tiles; its parameter is the tapped Category.
        /// </summary>
        Command redirectToExpertsCommand;
        public Command RedirectToExpertsCommand
        {
            get
            {
                return redirectToExpertsCommand
                    ??
                    (redirectToExpertsCommand = new Command<object>(ExecuteRedirectToExpertsCommand));
            }
        }

        /// <summary>
        /// Has no IsBusy guard. A "More" tile (Id "0") hands off to RedirectToCategoriesCommand,
        /// and any other tile opens the expert list for that category in Chat mode.
        /// </summary>
        private async void ExecuteRedirectToExpertsCommand(object parameter)
        {
            RedirectToExpertsCommand.ChangeCanExecute();
            Category objSelectedCategory = (Category)parameter;

            // The hand-off returns before the try, so the finally with its second ChangeCanExecute
            // does not run on this path.
            if (objSelectedCategory.Id == "0")
            {
                RedirectToCategoriesCommand.Execute(null);
                return;
            }

            try
            {
                MainViewIconVisibility mivisibility = new MainViewIconVisibility();
                mivisibility.IsBackButtonVisible = false;
                mivisibility.IsMenuIconVisible = true;
                mivisibility.IsOnPageMenuBarVisible = true;

                // Same MainPage lookup as in the other commands.
                CRMNavigationPage objCRMNavigationPage;
                objCRMNavigationPage = (Application.Current.MainPage as CRMNavigationPage);
                if (objCRMNavigationPage == null)
                    objCRMNavigationPage = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);

                var mainpagenavigation = objCRMNavigationPage.Navigation;
                await (mainpagenavigation.PushAsync(new ExpertListAPage
                {
                    BindingContext = new ExpertsAViewModel(objSelectedCategory, false, SessionCommMode.Chat, mainpagenavigation)
                }, false));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                RedirectToExpertsCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Bound to the session-mode tiles, which pass SomeParam as the string parameter.
        /// </summary>
        Command sessionCommModeClickCommand;
        public Command SessionCommModeClickCommand
        {
            get
            {
                return sessionCommModeClickCommand
                    ??
                    (sessionCommModeClickCommand = new Command<string>(ExecuteSessionCommModeClickCommand));
            }
        }

        /// <summary>
        /// Maps "1", "2" and "3" to Chat, AudioVideo and Email. Any other value, including null,
        /// stays Chat. It then opens the expert list for the fixed advisors category in that mode.
        /// </summary>
        private async void ExecuteSessionCommModeClickCommand(string sessioncommmodeid)
        {
            SessionCommModeClickCommand.ChangeCanExecute();
            SessionCommMode sessioncommmodepreference = SessionCommMode.Chat;
            if (sessioncommmodeid == "1")
                sessioncommmodepreference = SessionCommMode.Chat;
            else if (sessioncommmodeid == "2")
                sessioncommmodepreference = SessionCommMode.AudioVideo;
            else if (sessioncommmodeid == "3")
                sessioncommmodepreference = SessionCommMode.Email;


            // A category built here rather than chosen by the user, with the fixed id and name
            // shown.
            Category objSelectedCategory = new Category();
            objSelectedCategory.Id = "10006"; //AllAdvisors
            objSelectedCategory.Name = "Advisors"; //AllAdvisors

            try
            {
                MainViewIconVisibility mivisibility = new MainViewIconVisibility();
                mivisibility.IsBackButtonVisible = false;
                mivisibility.IsMenuIconVisible = true;
                mivisibility.IsOnPageMenuBarVisible = true;

                // Same MainPage lookup as in the other commands.
                CRMNavigationPage objCRMNavigationPage;
                objCRMNavigationPage = (Application.Current.MainPage as CRMNavigationPage);
                if (objCRMNavigationPage == null)
                    objCRMNavigationPage = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);

                var mainpagenavigation = objCRMNavigationPage.Navigation;
                await (mainpagenavigation.PushAsync(new ExpertListAPage
                {
                    BindingContext = new ExpertsAViewModel(objSelectedCategory, false, sessioncommmodepreference, mainpagenavigation)
                }, false));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                SessionCommModeClickCommand.ChangeCanExecute();
            }
        }


        /// <summary>
        /// Also run directly by ExecuteRedirectToExpertsCommand for the "More" tile, with a null
        /// parameter.
        /// </summary>
        Command redirectToCategoriesCommand;
        public Command RedirectToCategoriesCommand
        {
            get
            {
                return redirectToCategoriesCommand
                    ??
                    (redirectToCategoriesCommand = new Command<object>(ExecuteRedirectToCategoriesCommand));
            }
        }

        /// <summary>
        /// Opens the full category list, guarded by IsBusy like the banner and sun-sign commands.
        /// </summary>
        private async void ExecuteRedirectToCategoriesCommand(object parameter)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            RedirectToCategoriesCommand.ChangeCanExecute();

            try
            {
                MainViewIconVisibility mivisibility = new MainViewIconVisibility();
                mivisibility.IsBackButtonVisible = true;
                mivisibility.IsMenuIconVisible = false;
                mivisibility.IsOnPageMenuBarVisible = false;

                CRMNavigationPage objCRMNavigationPage;
                objCRMNavigationPage = (Application.Current.MainPage as CRMNavigationPage);
                if (objCRMNavigationPage == null)
                    objCRMNavigationPage = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);
                // Pushed with the default animation. The new view model gets this view model's own
                // Navigation property from the base class, not the navigation page used for the
                // push.
                await (objCRMNavigationPage.Navigation.PushAsync(new CategoryListPage
                {
                    BindingContext = new CategoryListViewModel { Navigation = Navigation }
                }));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                RedirectToCategoriesCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Bound to the carousel; its parameter is the tapped SlideItem.
        /// </summary>
        Command bannerClickCommand;
        public Command BannerClickCommand
        {
            get
            {
                return bannerClickCommand
                    ??
                    (bannerClickCommand = new Command<object>(ExecuteBannerClickCommand));
            }
        }

        /// <summary>
        /// Routes a banner tap by its image's RefType. Messenger opens the expert list for the
        /// category in RefId, and Home with HomePageBanner opens a puja detail page for the item in
        /// RefId; any other combination does nothing.
        /// </summary>
        private async void ExecuteBannerClickCommand(object inobj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            BannerClickCommand.ChangeCanExecute();
            try
            {
                MainViewIconVisibility mivisibility = new MainViewIconVisibility();
                mivisibility.IsBackButtonVisible = true;
                mivisibility.IsMenuIconVisible = false;
                mivisibility.IsOnPageMenuBarVisible = false;

                CRMNavigationPage objCRMNavigationPage;
                objCRMNavigationPage = (Application.Current.MainPage as CRMNavigationPage);
                if (objCRMNavigationPage == null)
                    objCRMNavigationPage = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);

                var mainpagenavigation = objCRMNavigationPage.Navigation;

                // Every slide added in this class has _obImage set, so the routing fields are
                // present.
                var obslideitem = (SlideItem)inobj;
                // The built-in default banner is Messenger with RefId 10006, so tapping it opens
                // that category's expert list in Chat mode.
                if (obslideitem._obImage.RefType == ImageRefType.Messenger)
                {
                    Category objSelectedCategory = new Category();
                    objSelectedCategory.Id = Convert.ToString(obslideitem._obImage.RefId);
                    objSelectedCategory.Name = "Advisors";
                    await (mainpagenavigation.PushAsync(new ExpertListAPage
                    {
                        BindingContext = new ExpertsAViewModel(objSelectedCategory, false, SessionCommMode.Chat, mainpagenavigation)
                    }, false));
                }
                else if (obslideitem._obImage.RefType == ImageRefType.Home && obslideitem._obImage.SubRefType == ImageSubRefType.HomePageBanner)
                {
                    // The RefId becomes the item id the puja detail view model loads.
                    Item objSelectedItem = new Item();
                    objSelectedItem.Id = Convert.ToString(obslideitem._obImage.RefId);
                    await (mainpagenavigation.PushAsync(new PujaDetailPage
                    {
                        BindingContext = new PujaDetailViewModel(mainpagenavigation, objSelectedItem)
                    }, false));
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                BannerClickCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Reads the version row stored for this app version and build and sets the update flags
        /// from it. Any missing field, parse failure or exception simply returns, leaving the flags
        /// as they were; IsBusy is cleared in finally on every path.
        /// </summary>
        public async Task CheckIfVersionToUpdateAvailable()
        {
            try
            {
                // Sets the shared busy flag, so commands guarded by IsBusy ignore taps until this
                // check finishes.
                IsBusy = true;
                AppVersion objAppVersion = null;
                if (App.IsLocalDbExists)
                {
                    // The lookup is keyed on the running app's version and build as reported by
                    // the device-info plugin.
                    objAppVersion = await App.MyLocalDatabase.ReadAppVersionDetails(CrossDeviceInfo.Current.AppVersion, CrossDeviceInfo.Current.AppBuild);
                }
                if (objAppVersion != null)
                {
                    // LV must be non-null and LVC non-null and non-empty before LVC is parsed.
                    if (objAppVersion.LV != null && objAppVersion.LVC != null && objAppVersion.LVC != "")
                    {
                        long LatestVersion = 0;
                        // LVC must parse as a positive long to signal an update; "0", a negative
                        // or non-numeric text leaves the flag unchanged.
                        bool SuccessParsing = long.TryParse(objAppVersion.LVC, out LatestVersion);
                        if (SuccessParsing && LatestVersion > 0)
                        {
                            IsVersionToUpdateAvailable = true;
                        }

                        if (IsVersionToUpdateAvailable)
                        {
                            // Without CNSF an update is only offered; with it, the offer becomes
                            // mandatory once the date is reached.
                            if (objAppVersion.CNSF != null)
                            {
                                CVNotSupportedFromExists = true;
                                DateTime d = new DateTime();
                                d = Convert.ToDateTime(objAppVersion.CNSF);
                                // Whole days from the CNSF date to today in UTC. For example, a
                                // CNSF 10 days ago gives 10, so the update is a must; one 3 days
                                // ahead gives -3, so it is not yet. The same day gives 0, which
                                // already counts as a must.
                                int howLongIsOver = (DateTime.UtcNow.Date - d.Date).Days;
                                if (howLongIsOver >= 0)
                                {
                                    IsVersionUpdateMust = true;
                                }
                                else
                                {
                                    IsVersionUpdateMust = false;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                // A CNSF that cannot be converted to a date ends up here, after
                // CVNotSupportedFromExists has already been set.
                return;
            }
            finally
            {
                // Always runs, including on the early returns above.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Bound to the update prompt; opens the app's store page.
        /// </summary>
        Command updateVersionCommand;
        public Command UpdateVersionCommand
        {
            get
            {
                return updateVersionCommand
                    ??
                    (updateVersionCommand = new Command<object>(ExecuteUpdateVersionCommand));
            }
        }

        /// <summary>
        /// Opens the store listing in the external browser for Android or iOS; on other platforms
        /// nothing opens.
        /// </summary>
        private async void ExecuteUpdateVersionCommand(object inobj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            UpdateVersionCommand.ChangeCanExecute();
            try
            {
                // The current region name, lowercased, becomes the country segment of the iOS
                // store address.
                string location = RegionInfo.CurrentRegion.Name.ToLower();
                if (Device.RuntimePlatform == "Android")
                    await Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.bratevio.android", BrowserLaunchMode.External);
                if (Device.RuntimePlatform == "iOS")
                    await Browser.OpenAsync("https://itunes.apple.com/" + location + "/app/twitter/id333903271?mt=8", BrowserLaunchMode.External);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                UpdateVersionCommand.ChangeCanExecute();
            }
        }

        Command requestPermissionCommand;
        public Command RequestPermissionCommand
        {
            get
            {
                return requestPermissionCommand
                    ??
                    (requestPermissionCommand = new Command<object>(ExecuteRequestPermissionCommand));
            }
        }

        /// <summary>
        /// Starts the system request for the overlay permission. The dialog flag is refreshed only
        /// by CheckSystemAlertWindowPermission.
        /// </summary>
        private async void ExecuteRequestPermissionCommand(object inobj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            RequestPermissionCommand.ChangeCanExecute();
            try
            {
                clsMyPermissions clsMyPermissions = new clsMyPermissions();
                bool GrantPermission = await clsMyPermissions.CheckAndRequestSystemAlertWindowPermission();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                RequestPermissionCommand.ChangeCanExecute();
            }
        }


        /// <summary>
        /// A parameterless command, so the view must not pass a command parameter.
        /// </summary>
        Command postRequestCommand;
        public Command PostRequestCommand
        {
            get
            {
                return postRequestCommand
                    ??
                    (postRequestCommand = new Command(ExecutePostRequestCommand));
            }
        }

        /// <summary>
        /// Validates and posts the member's open request, and on success clears the editor and
        /// opens the requests page. The early returns are inside the try, so the finally still
        /// clears IsBusy.
        /// </summary>
        private async void ExecutePostRequestCommand()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                // The member is both initiator and user. The sub-category and site are fixed, and
                // the text comes from the bound editor.
                obPostRequest obPostRequest = new obPostRequest();
                obPostRequest.InitiatorUserId = App.member.Id;
                obPostRequest.UserId = App.member.Id;
                obPostRequest.SiteId = App.SiteId;
                obPostRequest.SubCategoryId = "10006";//Advisor
                obPostRequest.Message = PostRequestMessage;

                // An empty editor is ignored quietly: no error is shown and nothing is sent.
                if (obPostRequest.Message == null || obPostRequest.Message == "")
                {
                    PostRequestErrorMessage = "";
                    return;
                }

                obPostRequest.Message = PostRequestMessage.Trim();
                // Length is measured after trimming. For example, "  hello  " trims to 5
                // characters and fails the 30-character minimum.
                if (obPostRequest.Message.Length < 30)
                {
                    PostRequestErrorMessage = "Message should have minimum 30 characters.";
                    return;
                }
                PostRequestErrorMessage = "";

                // Sent as it is in memory; unlike OnViewModelLoad, there is no fallback to the
                // local database here.
                obPostRequest.MessengerId = AppObject.MessengerId;
                // The service's reply replaces the request object; any other ReturnStatus leaves
                // the text in the editor for another try.
                obPostRequest = await _DataService.AddPostRequest(obPostRequest);
                // On success the editor is cleared, and the requests page opens with the
                // client-questions tab hidden.
                if (obPostRequest.ReturnStatus == ReturnStatus.Success)
                {
                    PostRequestMessage = "";
                    RedirectToMyAndClientPostRequests(true);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reset on every path, including the validation returns and swallowed exceptions.
                IsBusy = false;
            }
        }

        /// <summary>
        /// As in the commands, MainPage is either the navigation page itself or a MasterDetailPage
        /// whose Detail is one. It runs outside any try.
        /// </summary>
        private async void RedirectToMyAndClientPostRequests(bool HideQuestionsByClientTab = true)
        {
            // Pushed with the default animation; the flag passed in from ExecutePostRequestCommand
            // is always true.
            await (((Application.Current.MainPage as NavigationPage) ?? (Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).Navigation.PushAsync(new MyAndClientRequestsPage
            {
                BindingContext = new MyAndClientRequestsViewModel(HideQuestionsByClientTab)
            }));
        }
    }
}
