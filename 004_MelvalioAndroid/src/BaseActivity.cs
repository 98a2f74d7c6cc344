/*
 * Base Android activity that measures the screen, prepares a progress dialog and builds two
 * offline-sync clients over local SQLite files. Their tables are published as static members
 * shared by every activity that derives from it. OnCreate blocks on InitializeDb through RunSync,
 * and InitializeDb rebuilds only while either client is null, so later activities reuse the same
 * stores; ReInitializeDb and TruncateDatabase null the clients to force a rebuild. After setup,
 * lookup tables are pulled and a connectivity handler pushes pending changes through SyncChanges
 * when the connection returns. Helpers cover login-gated navigation, the range/interval modal,
 * help panels and the purchase dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Melvalio.Android.Activities.AccountRequired;
using Melvalio.Android.Extensions;
using Melvalio.Android.Fragments;
using Melvalio.Android.Helpers;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Microsoft.AppCenter.Analytics;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Settings;
using Plugin.Permissions;
using Path = System.IO.Path;

namespace Melvalio.Android
{
  [Activity(Label = "BaseActivity")]
  public class BaseActivity : AppCompatActivity, TaskExtensions.IActivityProgresDialog
  {
    /// <summary>
    /// Read in OnCreate, so a derived class must set it to false before base.OnCreate runs (for
    /// example in a field initializer or constructor) to skip database setup.
    /// </summary>
    public bool ShouldInitializeDb = true;

    /// <summary>
    /// Read once by InitializeDb to skip the lookup-table pull, then reset to false at the end of
    /// that initialization, so it only affects the next rebuild.
    /// </summary>
    public static bool SkipDataPull;

    /// <summary>
    /// Screen size in pixels as reported by the default display, filled in OnCreate.
    /// </summary>
    public int ScreenWidth;
    public int ScreenHeight;
    public float Density;
    /// <summary>
    /// Stays 0 when the platform "status_bar_height" dimension cannot be found.
    /// </summary>
    public int StatusBarHeight;

    private ProgressDialog pd;

    /// <summary>
    /// Separate client over "alwayssynclocalstore.db" holding push notification and user profile
    /// tables; SyncChanges pushes only Client, not this one.
    /// </summary>
    public static MobileServiceClient AlwaysSyncClient;

    public static IMobileServiceSyncTable<PushNotification> PushNotifications;
    public static IMobileServiceSyncTable<UserPushNotification> UserPushNotifications;

    /// <summary>
    /// Main client over "localstore.db"; its sync context is what SyncChanges pushes.
    /// </summary>
    public static MobileServiceClient Client;
    public static IMobileServiceSyncTable<Favorite> Favorites;

    public static bool GoToNotifications;

    public static IMobileServiceSyncTable<CalculationResult> CalculationResults { get; set; }
    public static IMobileServiceSyncTable<ResultPhoto> ResultPhotos { get; set; }
    public static IMobileServiceSyncTable<ResultOutput> ResultOutputs { get; set; }
    public static IMobileServiceSyncTable<Bullet> Bullets { get; set; }
    public static IMobileServiceSyncTable<BoreDiameter> BoreDiameters { get; set; }
    public static IMobileServiceSyncTable<SensitivityFactor> SensitivityFactors { get; set; }
    public static IMobileServiceSyncTable<UserProfile> UserProfiles { get; set; }
    public static IMobileServiceSyncTable<LocalResultPhoto> LocalResultPhotos { get; set; }
    public static IMobileServiceSyncTable<Ammunition> Ammunitions { get; set; }
    public static IMobileServiceSyncTable<AmmunitionType> AmmunitionTypes { get; set; }
    public static IMobileServiceSyncTable<Category> Categories { get; set; }
    public static IMobileServiceSyncTable<Cartridge> Cartridges { get; set; }
    /// <summary>
    /// These three come from the same Client through GetOfflineTable instead of GetSyncTable and
    /// are typed with the Datasync offline table interface.
    /// </summary>
    public static Microsoft.Datasync.Client.IOfflineTable<GroupAnalysis> GroupAnalyses { get; set; }
    public static Microsoft.Datasync.Client.IOfflineTable<GroupAnalysisMarker> GroupAnalysisMarkers { get; set; }
    public static Microsoft.Datasync.Client.IOfflineTable<GroupAnalysisImage> GroupAnalysisImages { get; set; }

    /// <summary>
    /// Empty string when no token has been stored; the connectivity handler uses that to skip
    /// syncing.
    /// </summary>
    public string AccessToken => CrossSettings.Current.TryGetValueOrDefault("AccessToken", "");

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      // Created first so ShowProgressDialog and HideProgressDialog always have an instance to work
      // with.
      pd = new ProgressDialog(this);
      pd.SetMessage("Loading");

      /* Get screen width and height */
      var display = WindowManager.DefaultDisplay;
      var size = new Point();
      display.GetSize(size);
      ScreenWidth = size.X;
      ScreenHeight = size.Y;
      Density = Resources.DisplayMetrics.Density;

      StatusBarHeight = 0;
      // GetIdentifier returns 0 when the resource does not exist, which the check below relies on.
      int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
      if (resourceId > 0)
      {
        StatusBarHeight = Resources.GetDimensionPixelSize(resourceId);
      }

      if (ShouldInitializeDb)
      {
        // RunSync holds the UI thread until InitializeDb completes, so code after base.OnCreate in
        // a derived activity can use the static tables unless initialization failed and showed the
        // error dialog.
        RunSync(() => InitializeDb());
      }
    }

    #region Events
    protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
    {
      base.OnActivityResult(requestCode, resultCode, data);
    }

    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
    {
      // Forwards the result to Plugin.Permissions so permission requests it started can complete.
      PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
    }

    protected override void OnResume()
    {
      base.OnResume();
      // The activity's label, not its class name, is used as the analytics event name.
      var activityInfo = PackageManager.GetActivityInfo(ComponentName, PackageInfoFlags.Activities);
      string activityName = activityInfo.LoadLabel(PackageManager);
      Analytics.TrackEvent(activityName);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Nulling Client alone is enough, because InitializeDb rebuilds both clients when either one
    /// is null.
    /// </summary>
    public async Task ReInitializeDb()
    {
      Client = null;
      await InitializeDb();
    }

    public async Task InitializeDb()
    {
      try
      {
        // When both clients already exist the whole method does nothing, so repeated calls from
        // each new activity are cheap.
        if (Client == null || AlwaysSyncClient == null)
        {
          var stopWatch = Stopwatch.StartNew();

          // Runs before any client is created so a session exists for the access token handler.
          await new ServiceApi(false).AnnonymousLoginIfNecessary();

          CurrentPlatform.Init();
          // The "UseOldApi" setting picks which portal URL both clients talk to.
          string portalUrl = CrossSettings.Current.GetValueOrDefault("UseOldApi", false) ? ServiceApi.PortalURL : ServiceApi.PortalURLNew;

          AlwaysSyncClient = new MobileServiceClient(portalUrl,
            new AccessTokenHandler(),
            new HttpClientHandler());

          string alwaysStorePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "alwayssynclocalstore.db");

          // Creates an empty file when missing before the SQLite store is opened on it.
          if (!File.Exists(alwaysStorePath))
          {
            File.Create(alwaysStorePath).Dispose();
          }

          var alwaysStore = new MobileServiceSQLiteStore(alwaysStorePath);
          alwaysStore.DefineTable<PushNotification>();
          alwaysStore.DefineTable<UserPushNotification>();
          alwaysStore.DefineTable<UserProfile>();

          // The sync context must be initialized with the store before GetSyncTable is called for
          // its tables.
          await AlwaysSyncClient.SyncContext.InitializeAsync(alwaysStore, new SyncHandler(AlwaysSyncClient));

          PushNotifications = AlwaysSyncClient.GetSyncTable<PushNotification>();
          UserPushNotifications = AlwaysSyncClient.GetSyncTable<UserPushNotification>();
          UserProfiles = AlwaysSyncClient.GetSyncTable<UserProfile>();

          Client = new MobileServiceClient(portalUrl,
            new AccessTokenHandler(),
            new HttpClientHandler());

          // Get the SQLite store for the regular Sync context
          string storePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "localstore.db");

          if (!File.Exists(storePath))
          {
            File.Create(storePath).Dispose();
          }

          var store = new MobileServiceSQLiteStore(storePath);
          store.DefineTable<Favorite>();
          store.DefineTable<Bullet>();
          store.DefineTable<CalculationResult>();
          store.DefineTable<BoreDiameter>();
          store.DefineTable<ResultPhoto>();
          store.DefineTable<LocalResultPhoto>();
          store.DefineTable<SensitivityFactor>();
          store.DefineTable<ResultOutput>();
          store.DefineTable<Ammunition>();
          store.DefineTable<AmmunitionType>();
          store.DefineTable<Category>();
          store.DefineTable<Cartridge>();
          store.DefineTable<GroupAnalysis>();
          store.DefineTable<GroupAnalysisMarker>();
          store.DefineTable<GroupAnalysisImage>();

          var syncHandler = new SyncHandler(Client);

          // LocalResultPhoto is still defined in the store like the others, but is registered with
          // the handler through Exclude.
          syncHandler.Exclude<LocalResultPhoto>();

          await Client.SyncContext.InitializeAsync(store, syncHandler);

          // Get references to the offline store tables
          Favorites = Client.GetSyncTable<Favorite>();
          Bullets = Client.GetSyncTable<Bullet>();
          CalculationResults = Client.GetSyncTable<CalculationResult>();
          BoreDiameters = Client.GetSyncTable<BoreDiameter>();
          ResultPhotos = Client.GetSyncTable<ResultPhoto>();
          SensitivityFactors = Client.GetSyncTable<SensitivityFactor>();
          LocalResultPhotos = Client.GetSyncTable<LocalResultPhoto>();
          ResultOutputs = Client.GetSyncTable<ResultOutput>();
          Ammunitions = Client.GetSyncTable<Ammunition>();
          AmmunitionTypes = Client.GetSyncTable<AmmunitionType>();
          Categories = Client.GetSyncTable<Category>();
          Cartridges = Client.GetSyncTable<Cartridge>();
          GroupAnalyses = Client.GetOfflineTable<GroupAnalysis>();
          GroupAnalysisMarkers = Client.GetOfflineTable<GroupAnalysisMarker>();
          GroupAnalysisImages = Client.GetOfflineTable<GroupAnalysisImage>();

          stopWatch.Stop();
          // Elapsed initialization time in milliseconds, sent as a string property.
          var ttil = stopWatch.ElapsedMilliseconds;

          Analytics.TrackEvent("Azure Offline Sync Initialize", new Dictionary<string, string> {
            { "Database Initialization Timing", ttil.ToString() }
          });

          if (!SkipDataPull)
          {
            stopWatch.Restart();

            // Each probe reads at most one row, just to learn whether the local lookup table is
            // empty.
            var boresdb = await BoreDiameters.Take(1).ToListAsync();
            var bulletsdb = await Bullets.Take(1).ToListAsync();
            var sensitivitydb = await SensitivityFactors.Take(1).ToListAsync();
            var ammunitiondb = await Ammunitions.Take(1).ToListAsync();
            var ammotypedb = await AmmunitionTypes.Take(1).ToListAsync();
            var categorydb = await Categories.Take(1).ToListAsync();
            var cartridgedb = await Cartridges.Take(1).ToListAsync();

            // Each table follows the same rule: when it is empty locally the pull is awaited so
            // the screen starts with data, otherwise the pull runs on a background task and
            // initialization continues without waiting.
            if (!boresdb.Any())
            {
              await BoreDiameters.PullAsync(true);
            }
            else
            {
              Task.Run(async () => await BoreDiameters.PullAsync(false));
            }

            if (!bulletsdb.Any())
            {
              await Bullets.PullAsync(true);
            }
            else
            {
              Task.Run(async () => await Bullets.PullAsync(false, null, true));
            }

            if (!sensitivitydb.Any())
            {
              await SensitivityFactors.PullAsync(true);
            }
            else
            {
              Task.Run(async () => await SensitivityFactors.PullAsync(false));
            }

            if (!ammunitiondb.Any())
            {
              await Ammunitions.PullAsync(true);
            }
            else
            {
              Task.Run(async () => await Ammunitions.PullAsync(false, null, true));
            }

            if (!ammotypedb.Any())
            {
              await AmmunitionTypes.PullAsync(true);
            }
            else
            {
              Task.Run(async () => await AmmunitionTypes.PullAsync(false, null, true));
            }

            if (!categorydb.Any())
            {
              await Categories.PullAsync(true);
            }
            else
            {
              Task.Run(async () => await Categories.PullAsync(false, null, true));
            }

            if (!cartridgedb.Any())
            {
              await Cartridges.PullAsync(true);
            }
            else
            {
              Task.Run(async () => await Cartridges.PullAsync(false, null, true));
            }

            // The recorded time covers only the probes and the awaited first pulls, not the
            // background pulls.
            stopWatch.Stop();
            Analytics.TrackEvent("Sync Lookup Tables Pull", new Dictionary<string, string> {
              { "Sync Lookup Pull Timing", stopWatch.ElapsedMilliseconds.ToString() }
            });
          }

          SkipDataPull = false;
          // Removing before adding keeps this instance subscribed once even when InitializeDb runs
          // again, for example after TruncateDatabase.
          CrossConnectivity.Current.ConnectivityChanged -= Current_ConnectivityChanged;
          CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
        }
      }
      catch (Exception ex)
      {
        // Any failure during setup shows the message with a Retry button wired to rp, which calls
        // ReInitializeDb.
        new global::Android.App.AlertDialog.Builder(this)
          .SetTitle("Error Initializing")
          .SetMessage(ex.Message)
          .SetPositiveButton("Retry", rp)
          .Show();
      }
    }

    /// <summary>
    /// When the user is not logged in, records the calling activity type for
    /// AccountRequiredActivity and opens it instead; the given intent is not started.
    /// </summary>
    public void CheckLoggedInStartActivity(Intent intent)
    {
      if (!ServiceApi.IsLoggedIn())
      {
        AccountRequiredActivity.ReturnActivityType = GetType();
        var templi = new Intent(this, typeof(AccountRequiredActivity));
        this.StartActivity(templi);
        return;
      }
    
      this.StartActivity(intent);
    }

    /// <summary>
    /// Returns null when the user is not logged in, after opening AccountRequiredActivity, so
    /// callers must handle a null fragment.
    /// </summary>
    public BaseFragment CheckLoggedInMenu(BaseFragment fragment)
    {
      if (!ServiceApi.IsLoggedIn())
      {
        AccountRequiredActivity.ReturnActivityType = GetType();
        var templi = new Intent(this, typeof(AccountRequiredActivity));
        this.StartActivity(templi);
        return null;
      }
    
      return fragment;
    }
    #endregion

    #region Helper Methods
    /// <summary>
    /// Installs an ExclusiveSynchronizationContext, posts the task to it and pumps its message loop
    /// on the current thread until the finally block ends the loop, then restores the previous
    /// context. Continuations of the task therefore run on this thread while it waits.
    /// </summary>
    public void RunSync(Func<Task> task)
    {
      SynchronizationContext oldContext = SynchronizationContext.Current;
      ExclusiveSynchronizationContext synch = new ExclusiveSynchronizationContext();
      SynchronizationContext.SetSynchronizationContext(synch);
      synch.Post(async (_) => {
        try
        {
          await task();
        }
        catch (Exception ex)
        {
          // Stores the exception on the context before rethrowing; EndMessageLoop still runs
          // through the finally block.
          synch.InnerException = ex;
          throw;
        }
        finally
        {
          synch.EndMessageLoop();
        }}
      , null);
      synch.BeginMessageLoop();

      SynchronizationContext.SetSynchronizationContext(oldContext);
    }

    /// <summary>
    /// Pushes pending changes without a loading screen whenever the connection comes back and an
    /// access token is stored.
    /// </summary>
    async void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
    {
      if (e.IsConnected && !string.IsNullOrEmpty(AccessToken))
      {
        await SyncChanges(false);
      }
    }

    /// <summary>
    /// Nulls both clients and deletes both SQLite files, so InitializeDb recreates empty stores
    /// and, unless SkipDataPull is set, pulls the lookup tables again.
    /// </summary>
    public async Task TruncateDatabase()
    {
      Client = null;
      AlwaysSyncClient = null;

      var alwaysPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "alwayssynclocalstore.db");
      var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "localstore.db");

      if (File.Exists(path))
        File.Delete(path);

      if (File.Exists(alwaysPath))
        File.Delete(alwaysPath);

      await InitializeDb();
    }

    /// <summary>
    /// The local insert is awaited and the callback runs before the push starts, so the caller can
    /// update the UI without waiting on the network.
    /// </summary>
    public async Task AddFavoriteAndSyncAsync(Favorite favorite, Action onFinishAction)
    {
      await Favorites.InsertAsync(favorite);
      onFinishAction();
      SyncChanges(false);
    }

    /// <summary>
    /// Click handler for the Retry button of the initialization error dialog.
    /// </summary>
    private void rp(object s, DialogClickEventArgs e)
    {
      ReInitializeDb();
    }

    /// <summary>
    /// Pushes changes to the server, then pulls remaining ones from the server.
    /// </summary>
    public async Task<bool> SyncChanges(bool showLoadingScreen = true, bool forceSync = false)
    {
      // Returns true without doing anything when offline, or when the "AutoSync" setting is off
      // and forceSync is false, so true does not prove that a push took place.
      if (CrossConnectivity.Current.IsConnected && (CrossSettings.Current.TryGetValueOrDefault("AutoSync", true) || forceSync))
      {
        bool succeded = false;

        if (showLoadingScreen)
          ShowProgressDialog(true);

        try
        {
          // Only the main client's local changes are pushed; "LastSync" is written in round-trip
          // format only after the push succeeds.
          await Client.SyncContext.PushAsync();
          CrossSettings.Current.AddOrUpdateValue("LastSync", DateTime.UtcNow.ToString("O"));
          succeded = true;
        }
        catch (Exception ex)
        {
          Console.WriteLine(ex);

          // A dialog cannot be shown on a finishing activity, so in that case the message is shown
          // as a toast posted to the main looper using the application context.
          if (!IsFinishing)
          {
            new AndroidX.AppCompat.App.AlertDialog.Builder(this).SetTitle("Sync error").SetMessage(ex.Message).SetPositiveButton("Ok", (sender, args) => { }).Show();
          }
          else
          {
            //throw away error, to prevent app crashing after popup
            try
            {
              Handler mainLoop = new Handler(Looper.MainLooper);
              mainLoop.Post(() =>
              {
                Toast.MakeText(global::Android.App.Application.Context, ex.Message, ToastLength.Long).Show();
              });
            }
            catch (Exception)
            {
              //Do Nothing
            }
          }
        }

        if (showLoadingScreen)
          HideProgressDialog();

        // False only when the push threw; the progress dialog is hidden in both cases.
        return succeded;
      }

      return true;
    }

    public void ShowProgressDialog(bool cancelable = true)
    {
      // Exceptions are swallowed, so calling this on an activity that can no longer show windows
      // has no effect.
      try
      {
        pd.SetCancelable(cancelable);
        pd.Show();
      }
      catch { }
    }

    public void HideProgressDialog()
    {
      try
      {
        pd.Dismiss();
      }
      catch { }
    }

    public static string NotificationId { get; set; }
    #endregion

    #region Help methods

    /// <summary>
    /// When a resultId is given or showModal is false, the callback runs at once with no dialog.
    /// Cancel finishes the activity without invoking the callback. Set parses both fields, falls
    /// back to the InputNames defaults when parsing fails, and stores the clamped values under both
    /// the plain and "Table" keys.
    /// </summary>
    public void ShowInputsModal(UnitOfMeasure inputUnits, UnitOfMeasure outputUnits, bool isStandard, string resultId, bool showModal, Action valuesSelected = null)
    {
      if (!string.IsNullOrEmpty(resultId) || !showModal)
      {
        valuesSelected?.Invoke();
        return;
      }

      var view = LayoutInflater.Inflate(Resource.Layout.SetMaxRangeInterval_Modal_Dialog, null, false);

      var txtMaxRange = view.FindViewById<EditText>(Resource.Id.txt_max_range);
      // The fields start from the last "Table" values, or 2000 and 100 when none are stored.
      txtMaxRange.Text = CrossSettings.Current.GetValueOrDefault("TableMaxRange", 2000f).ToString();
      var txtInterval = view.FindViewById<EditText>(Resource.Id.txt_interval);
      txtInterval.Text = CrossSettings.Current.GetValueOrDefault("TableInterval", 100f).ToString();

      var dialog = new global::Android.App.AlertDialog
            .Builder(this)
            .SetView(view)
            .SetCancelable(false)
            .SetNegativeButton("Cancel", (sender, e) =>
            {
              Finish();
            })
            .SetPositiveButton("Set", (sender, e) =>
            {
              var inputs = new Inputs(inputUnits, outputUnits, isStandard);
              int maxRange = (int)InputNames.MaxRangeDefault(inputUnits, isStandard);              
              // The parsed float is truncated, so "2500.7" becomes 2500 before clamping; text such
              // as "abc" keeps the default from MaxRangeDefault.
              if (float.TryParse(txtMaxRange.Text, out float parsedMaxRange)) maxRange = (int)parsedMaxRange;
              // The same clamped value is written to both keys, so MaxRange and TableMaxRange stay
              // equal after this dialog.
              CrossSettings.Current.AddOrUpdateValue("MaxRange", (float)ObnoliaMath.Clamp(maxRange, inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision));
              CrossSettings.Current.AddOrUpdateValue("TableMaxRange", (float)ObnoliaMath.Clamp(maxRange, inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision));

              int interval = (int)InputNames.IntervalDefault(inputUnits, isStandard);
              if (float.TryParse(txtInterval.Text, out float parsedInterval)) interval = (int)parsedInterval;
              CrossSettings.Current.AddOrUpdateValue("Interval", (float)ObnoliaMath.Clamp(interval, inputs.IntervalMin, inputs.IntervalMax, inputs.IntervalPrecision));
              CrossSettings.Current.AddOrUpdateValue("TableInterval", (float)ObnoliaMath.Clamp(interval, inputs.IntervalMin, inputs.IntervalMax, inputs.IntervalPrecision));

              valuesSelected?.Invoke();
            })
            .Create();
      dialog.Show();
    }

    protected void ShowHelp(string name)
    {
      // The name must be a key of both HelpHelper.Descriptions and HelpHelper.Titles.
      string desc = HelpHelper.Descriptions[name];
      string title = HelpHelper.Titles[name];

      var ht = new InputHelpFragment();
      ht.Arguments = new Bundle();
      ht.Arguments.PutString("Title", title);
      ht.Arguments.PutString("Body", desc);

      // The help fragment is added into the navbar container under the tag "Help", with the title
      // and body passed as arguments.
      FragmentManager.BeginTransaction()
          .Add(Resource.Id.navbar, ht, "Help")
          .Commit();
    }

    /// <summary>
    /// Returns the dialog so the caller can dismiss it. Buy Now runs the callback and then
    /// dismisses; Restore Purchases dismisses only after the restore call completes.
    /// </summary>
    protected Dialog ShowInAppPurchase(string title, string message, string productId, Action buyNowClicked)
    {
      var view = LayoutInflater.Inflate(Resource.Layout.In_App_Purchase_Modal_Dialog, null, false);

      var dialog = new global::Android.App.AlertDialog.Builder(this)
        .SetView(view)
        .Create();
      view.FindViewById<TextView>(Resource.Id.DialogTitle).Text = title;
      view.FindViewById<TextView>(Resource.Id.DialogMessage).Text = message;

      view.FindViewById<Button>(Resource.Id.BuyNow).Click += delegate
      {
        buyNowClicked?.Invoke();
        dialog.Dismiss();
      };

      view.FindViewById<Button>(Resource.Id.RestorePurchases).Click += async delegate
      {
        await new InAppPurhcaseHelper(this).RestorePurchases(productId);
        dialog.Dismiss();
      };

      view.FindViewById<Button>(Resource.Id.NoThanks).Click += delegate
      {
        dialog.Dismiss();
      };

      dialog.Show();
      return dialog;
    }
    #endregion

  }
}
