using AndroidX.Core.Content;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using DeliveryMobile.Dialogs;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// The screen is locked to portrait, and the label is the title the system shows for the
    /// activity.
    /// </summary>
    [Activity(Label = "Точки самовывоза", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TerminalListForm : Activity
    {
        #region Controls

        /// <summary>
        /// View references that OnCreate fills with FindViewById from the ListTerminal layout; the
        /// handlers below use them without null checks, so they rely on OnCreate having got past
        /// those lookups.
        /// </summary>
        private ListView          lvTerminal;
        private Button            btnBack;
        private Button            btnLocationSettings;
        private Button            btnSelect;
        private Button            btnRegion;
        /// <summary>
        /// btnList and btnMaps work as a two-way switch: each click handler checks its own button,
        /// unchecks the other one and shows either vList or vMaps.
        /// </summary>
        private ToggleButton      btnList;
        private ToggleButton      btnMaps;
        private TextView          lblEmptyList;
        private TextView          lblLocationSettings;
        private ImageView         pbBusy;
        private LinearLayout      vLocationSettings;
        private LinearLayout      vList;
        private LinearLayout      vBottomPanel;
        private RelativeLayout    vMaps;
        private RelativeLayout    vBusy;
        private ImageButton       btnMyLocation;

        #endregion

        #region Variables

        // Объект контекста
        private Activity            _context;
        /// <summary>
        /// Display density read in OnCreate; MapsCameraInit uses it to turn 20 dp of camera padding
        /// into pixels.
        /// </summary>
        private float               _density;
        /// <summary>
        /// Distinct region names, loaded from the city list the first time ShowRegion runs and then
        /// kept for the life of the activity.
        /// </summary>
        private List<string>        _regionList;
        // Объект статический
        private static TerminalListForm _self;
        // Основные настройки
        private ConfigExternal      _configExternal;
        // Менеджер локации
        private CustomLocationManager _locationManager;
        /// <summary>
        /// Caption of the back button, taken from paramCaption or a default, and also used as the
        /// title of the terminal confirmation popup.
        /// </summary>
        private string              _btnBackCaption;
        /// <summary>
        /// Terminals currently shown. LoadTerminalListAsync replaces it on each load, and it can be
        /// null if the database call returns null; LoadTerminalListAsync and UpdateDistance both
        /// sort it in place.
        /// </summary>
        private List<DeliveryTerminal> _terminalList;
        /// <summary>
        /// Location that distances were last computed from; LocationChanged compares new fixes with
        /// it so that unchanged positions do not trigger a new distance pass.
        /// </summary>
        private LocationInfo        _lastLocation;
        /// <summary>
        /// Passed to IsOpenByWorkTime, and true unless the caller sends paramIsSelfService as
        /// false.
        /// </summary>
        private bool                _isSelfService;
        /// <summary>
        /// Order type from paramOrderType (1 when missing), used to filter terminals and returned
        /// in the result; OrderTypeEnum.None turns the order-type check off.
        /// </summary>
        private OrderTypeEnum       _orderType;
        /// <summary>
        /// Copied once from the map helper in OnCreate; when false, no map set-up runs and the
        /// list/map switch panel is hidden.
        /// </summary>
        private bool                _isMapsAvailable;
        /// <summary>
        /// _isMapsReady and _isMapsLoaded are set by the helper's OnReady and OnLoaded events, and
        /// each event handler does its work only the first time it runs.
        /// </summary>
        private bool                _isMapsReady;
        private bool                _isMapsLoaded;
        /// <summary>
        /// These flags record that the camera and the markers have been set up; SetAdapter checks
        /// them and retries set-up that did not happen yet, or redoes it on reload.
        /// </summary>
        private bool                _isMapsCamInit;
        private bool                _isMapsMarkerInit;
        /// <summary>
        /// Set at the end of LoadTerminalListAsync; MapsMarkerInit does nothing until it is true.
        /// </summary>
        private bool                _isTerminalListInit;
        /// <summary>
        /// Zoom saved by OnDestroy, or DefaultMapZoom when nothing is saved; used only when the
        /// camera centres on a single point.
        /// </summary>
        private float               _restoredZoom;
        private double              _restoredCameraLongitude;
        private double              _restoredCameraLatitude;
        /// <summary>
        /// Department from paramDepartmentId, null when the extra is missing or is not a valid
        /// Guid; the default owner query passes Guid.Empty in that case.
        /// </summary>
        private Guid?               _departmentId;
        /// <summary>
        /// Region whose terminals are listed. It starts as AppSettings.Region, and the region
        /// dialog changes only this field; AppSettings is updated only when a terminal in another
        /// region is chosen.
        /// </summary>
        private string              _region;
        /// <summary>
        /// Name of the calling screen from paramOwnerName, "OrderCheckoutForm" when missing;
        /// "AboutForm", "BookTableForm" and "ReviewForm" each switch parts of the behaviour.
        /// </summary>
        private string              _ownerName;

        private const float DefaultMapZoom = 13f; // масштаб при первом показе карты
        private const float DefaultMapStreetZoom = 17f; // масштаб при определении местоположения

        /// <summary>
        /// Map wrapper chosen by MapsType; it raises OnReady, OnLoaded and OnMarkerSelect, which
        /// drive the map set-up below.
        /// </summary>
        private IMapHelper _mapHelper;
        /// <summary>
        /// Corners of the bounding box of all terminal coordinates, from MapsCamPositionCalc.
        /// _camPosition2 stays null when there is only one terminal, and then the camera centres on
        /// _camPosition1 at _restoredZoom.
        /// </summary>
        private LocationInfo        _camPosition1; 
        private LocationInfo        _camPosition2;

        /// <summary>
        /// True while UpdateDistanceAsync runs; LocationChanged then only records the fix in
        /// _newLocation and returns.
        /// </summary>
        private bool                _isDistanceUpdateProcess;
        /// <summary>
        /// Newest fix seen by LocationChanged, replayed after a distance pass if it differs from
        /// the fix that pass used.
        /// </summary>
        private LocationInfo        _newLocation;
        /// <summary>
        /// Tap guard for OnItemClick: it stays true while a tap is handled and for 1.5 s
        /// afterwards, so repeated taps are dropped.
        /// </summary>
        private bool                _clickItem;

        #endregion

        #region Activity

        /*************************************************
         * Создание формы                       
         * 
         * savedInstanceState - сохраненное состояние
         *************************************************/
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // Base creation comes first; the two guards below stop set-up early and leave every
            // field unset when there is no window or no display metrics.
            base.OnCreate(savedInstanceState);
            if (Window == null)
            {
                return;
            }

            // Points the Util helpers' shared context at this activity.
            Util.UtilContext = this;
            // Cleared here and set to this only at the end of OnCreateViewAsync, so OnResume
            // replays the last location only after the terminal list exists.
            _self = null;

            if (ApplicationContext?.Resources?.DisplayMetrics == null)
            {
                return;
            }
            
            // Получим основные настройки
            _configExternal = AppConfig.External;
            _density = ApplicationContext.Resources.DisplayMetrics.Density;      

            // The Yandex helper needs the screen size, density and default zoom up front; the
            // Google helper gets only the activity.
            if (_configExternal.MapsType == MapsTypeEnum.Yandex)
            {
                _mapHelper =  new MapHelperYandex(this, ApplicationContext.Resources.DisplayMetrics.WidthPixels, ApplicationContext.Resources.DisplayMetrics.HeightPixels, _density, DefaultMapZoom);
            }
            else
            {
                _mapHelper = new MapHelperGoogle(this);
            }
            
            // The layout has to be inflated before the FindViewById calls below.
            SetContentView(Resource.Layout.ListTerminal);

            if (_ownerName != "AboutForm")
            {
                // Цвет статус бара
                if (AppColor.StatusBarBG.IsLight())
                {
                    int flags = (int) Window.DecorView.SystemUiVisibility;
                    flags |= (int) SystemUiFlags.LightStatusBar;
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility) flags; // В данном случае иконки будут темными, под светлый фон
                }

                // The light navigation bar flag exists only from API level 27, so the check keeps
                // it off older systems.
                if (OperatingSystem.IsAndroidVersionAtLeast(27)
                    && AppColor.ListItemBottomPanelBG.IsLight())
                {
                    // Цвет нижней панели (кнопки навигации)
                    int flags = (int) Window.DecorView.SystemUiVisibility;
                    flags |= (int) SystemUiFlags.LightNavigationBar;
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility) flags; // В данном случае иконки будут темными, под светлый фон
                }

                this.SetStatusBarColor(AppColor.StatusBarBG);
                Window.SetNavigationBarColor(AppColor.ListViewBottomPanelBG);
                this.ApplyInsetsWithStatusAndNavigationBar();
            }
            else
            {
                ActivityExtensions.TabHostActivity(this)?.SetStatusBarColor(AppColor.StatusBarBG, false);
            }

            // Every control must exist in the ListTerminal layout; a missing ID leaves a null
            // field that later calls dereference.
            btnBack             = FindViewById<Button>(Resource.Id.btnBack);
            btnRegion           = FindViewById<Button>(Resource.Id.btnRegion);
            vLocationSettings   = FindViewById<LinearLayout>(Resource.Id.vLocationSettings);
            lblLocationSettings = FindViewById<TextView>(Resource.Id.lblLocationSettings);
            btnLocationSettings = FindViewById<Button>(Resource.Id.btnLocationSettings);
            vList               = FindViewById<LinearLayout>(Resource.Id.vList);
            vBottomPanel        = FindViewById<LinearLayout>(Resource.Id.vBottomPanel);
            lvTerminal          = FindViewById<ListView>(Resource.Id.lvTerminal);
            vMaps               = FindViewById<RelativeLayout>(Resource.Id.vMaps);
            btnSelect           = FindViewById<Button>(Resource.Id.btnSelect);
            btnMyLocation       = FindViewById<ImageButton>(Resource.Id.btnMyLocation);
            btnList             = FindViewById<ToggleButton>(Resource.Id.btnList);
            btnMaps             = FindViewById<ToggleButton>(Resource.Id.btnMaps);
            lblEmptyList        = FindViewById<TextView>(Resource.Id.lblEmptyList);
            vBusy               = FindViewById<RelativeLayout>(Resource.Id.vBusy);
            pbBusy              = FindViewById<ImageView>(Resource.Id.pbBusy);

            pbBusy.SetColor(AppColor.FormTextListView);

            // Without paramCaption, the back button and the confirmation popup use the default
            // caption text.
            _btnBackCaption = Intent.GetStringExtra("paramCaption");
            if (string.IsNullOrEmpty(_btnBackCaption))
            {
                _btnBackCaption = "Где забрать";
            }

            // Defaults when the extras are missing: self-service true, order type 1 and owner
            // "OrderCheckoutForm".
            _isSelfService  = Intent.GetBooleanExtra("paramIsSelfService", true);
            _orderType      = (OrderTypeEnum) Intent.GetIntExtra("paramOrderType", 1);
            _ownerName      = Intent.GetStringExtra("paramOwnerName") ?? "OrderCheckoutForm";
            _departmentId   = null;

            //
            // Идентификатор подразделения
            var paramDepartmentId = Intent.GetStringExtra("paramDepartmentId");
            // An unparsable department string falls back to null through the catch instead of
            // aborting creation.
            if(paramDepartmentId.IsNotNull())
            {
                try
                {
                    _departmentId = new Guid(paramDepartmentId);
                }
                catch
                {
                    _departmentId = null;
                }
            }

            // The back button goes through CloseForm, so it behaves like the system back key
            // handled in OnBackPressed.
            btnBack.SetButtonOnClick(CloseForm);

            Util.SetTextFont(btnRegion);

            // Compound drawables come back in left, top, right, bottom order, so index 2 is the
            // right-hand arrow; it is tinted and set back as the only drawable.
            var l3 = btnRegion.GetCompoundDrawables()[2];
            l3.SetColor(AppColor.ButtonOnTitleText);
            btnRegion.SetCompoundDrawables(null, null, l3, null);
            // Removing the handler before adding it keeps a single subscription if this code runs
            // again; the same pattern is used for every event below.
            btnRegion.Click                 -= ShowRegion;
            btnRegion.Click                 += ShowRegion;

            vLocationSettings.SetBackgroundColor(AppColor.ListViewBottomPanelBG);

            // Listening starts right away; OnResume starts it again and OnPause stops it.
            _locationManager = new CustomLocationManager(this);
            _locationManager?.StartListener();
            btnLocationSettings.Click       -= btnLocationSettings_Click;
            btnLocationSettings.Click       += btnLocationSettings_Click;

            btnList.SetText("Список");
            btnMaps.SetText("Карта");

            btnList.Click                   -= btnList_Click;
            btnList.Click                   += btnList_Click;
            btnMaps.Click                   -= btnMaps_Click;
            btnMaps.Click                   += btnMaps_Click;

            // Map and list state is reset before the new map view and terminal load report back.
            _isMapsReady            = false;
            _isMapsLoaded           = false;
            _isMapsCamInit          = false;
            _isMapsMarkerInit       = false;
            _isTerminalListInit     = false;
            _camPosition1           = null;
            _camPosition2           = null;
            // The map availability is taken once, and later calls check this copy instead of
            // asking the helper again.
            _isMapsAvailable        = _mapHelper.IsMapAvailable;

            if (_isMapsAvailable)
            {
                // Востановим предыдущее состояние карты
                _restoredCameraLongitude = Util.GetSharedDouble("terminalListMapsCameraPositionLongitude", -1);
                _restoredCameraLatitude  = Util.GetSharedDouble("terminalListMapsCameraPositionLatitude", -1);
                // A stored value of -1 means nothing was saved; the check below replaces it with
                // DefaultMapZoom.
                _restoredZoom            = (float)Util.GetSharedDouble("terminalListMapsCameraPositionZoom", -1);
                if (_restoredZoom.Equals(-1))
                {
                    _restoredZoom = DefaultMapZoom; 
                }
                var mapLayout = FindViewById<LinearLayout>(Resource.Id.mapLayout);
                // For the Google helper the container is measured and laid out with unspecified
                // size specs, so it has a size before Init puts the map into it.
                if (_mapHelper is not MapHelperYandex)
                {
                    mapLayout.Measure(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                    mapLayout.Layout(0, 0, mapLayout.MeasuredWidth, mapLayout.MeasuredHeight);                   
                }
                // Init comes before the subscriptions; both handlers guard with their flags, so a
                // repeated event is ignored.
                _mapHelper.Init(mapLayout);
                _mapHelper.OnReady                -=  mapView_OnMapViewReady;
                _mapHelper.OnReady                +=  mapView_OnMapViewReady;
                _mapHelper.OnLoaded               -=  mapView_OnMapViewLoad;
                _mapHelper.OnLoaded               +=  mapView_OnMapViewLoad;
            }

            // AboutForm opens on the map tab when a map exists, and every other case opens on the
            // list; the click handlers ignore the null EventArgs.
            if (_ownerName == "AboutForm"
                && _isMapsAvailable)
            {
                btnMaps_Click(btnMaps, null);
            }
            else
            {
                btnList_Click(btnList, null);
            }
            
            // The list/map switch is useless without a map, so the whole bottom panel follows
            // _isMapsAvailable.
            vBottomPanel.SetVisible(_isMapsAvailable);

            //
            // Кнопка Выбрать
            btnSelect.SetButtonOnClick(() => {

                if (btnSelect.GetIdentity().IsNull())
                {
                    return;
                }
                var terminalId = new Guid(btnSelect.GetIdentity());
                int index = _terminalList.FindIndex(x => x.Id == terminalId);
                if (index >= 0)
                {
                    OnItemClick(_terminalList[index].Id);
                }
            });
            // Hidden until a marker is selected.
            btnSelect.SetHidden(true);

            //
            // Кнопка отображения своего местоположения
            btnMyLocation.Click -= btnMyLocation_Click;
            btnMyLocation.Click += btnMyLocation_Click;

            // Hidden at first; SetLocationSettingsVisible and LocationChanged show it whenever the
            // location settings panel is hidden.
            btnMyLocation.SetHidden(true);
            btnMyLocation.SetColor(AppColor.ButtonText);

            // 
            // Установка высоты нижнего поля
            if (vBottomPanel.IsVisible())
            {
                // Posted so the margin is changed after layout; the panel is raised by the height
                // of a parent TabHost's tab bar, or by 0 when there is none.
                lvTerminal.Post(() =>
                {
                    int tabBarHeight = Parent?.Parent?.FindViewById<TabHost>(Android.Resource.Id.TabHost)?.TabWidget?.MeasuredHeight ?? 0;
                    var lp = (RelativeLayout.LayoutParams) vBottomPanel.LayoutParameters;
                    if (lp != null)
                    {
                        lp.BottomMargin   += tabBarHeight;
                        vBottomPanel.LayoutParameters = lp;
                    }
                });
            }

            // For AboutForm the owner context is the activity above the AboutActivityGroup, which
            // may be null if the parent is of another type; otherwise it is this form.
            // Permissions, dialogs and intents go through it.
            _context = _ownerName == "AboutForm"
                ? (Parent as AboutActivityGroup)?.Parent
                : this;
            // The permission request runs on its own; loading below goes on whether or not it is
            // granted.
            if(!CheckMyLocationPermission())
            {
                RequestMyLocationPermission();
            }
            // OnCreate returns to the framework at this await, and the list loads afterwards.
            await OnCreateViewAsync();
        }

        /*************************************************
         * Установка видимости кнопки региона           
         * 
         * isVisible - установить видимость
         *************************************************/
        private void RegionSetVisible(bool isVisible = true)
        {
            btnRegion.SetVisible(isVisible);
        }

        /*************************************************
         * Проверяет разрешение на получение 
         * своего местоположения
         *************************************************/
        private bool CheckMyLocationPermission()
        {
            // Either fine or coarse location is enough to count as permitted.
            var hasCoarseLocationPermission = ContextCompat.CheckSelfPermission(_context, Android.Manifest.Permission.AccessCoarseLocation);
            var hasFineLocationPermission = ContextCompat.CheckSelfPermission(_context, Android.Manifest.Permission.AccessFineLocation);
          return hasFineLocationPermission == Permission.Granted || hasCoarseLocationPermission == Permission.Granted;
        }

        private void RequestMyLocationPermission()
        {
            var requiredPermission = new string[] { Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation };
            // Both location permissions are requested with request code 1 through _context, which
            // under AboutForm is the hosting activity.
            ActivityCompat.RequestPermissions(_context, requiredPermission, 1);
        }
      
        /*************************************************
         * Установка видимости кнопки местоположения а карте           
         *
         * isVisible - установить видимость
         *************************************************/
        private void SetMyLocationButtonVisible(bool isVisible)
        {
            btnMyLocation.SetVisible(isVisible);
        }
      
        /*************************************************
         * Обработчик клика по кнопки моего местоположения            
         *
         * sender - объект, вызвавший обработчик
         * e      - параметры события
         *************************************************/
        private void btnMyLocation_Click(object sender, EventArgs e)
        {
            // Without permission it only asks again; with permission and a last known fix, the
            // camera moves there at DefaultMapStreetZoom. With no fix, nothing happens.
            if(!CheckMyLocationPermission())
            {
                RequestMyLocationPermission();
                return;
            }
            var loc = (_locationManager?.GetLastKnownLocation);
            if (loc != null)
            {
                _mapHelper?.MoveCamera(loc.Latitude, loc.Longitude, DefaultMapStreetZoom, true);
            }
        }

        /*************************************************
         * Обработчик клика по кнопке включения
         * определения местоположения
         *
         * sender - объект, вызвавший обработчик
         * e      - параметры события
         *************************************************/
        private void btnLocationSettings_Click(object sender, EventArgs e)
        {
            // Opens this app's system details page, where the user can grant the location
            // permission.
            Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
            intent.AddCategory(Intent.CategoryDefault);
            intent.SetData(Android.Net.Uri.Parse("package:" + PackageName));
            StartActivity(intent);
        }

        /*************************************************
         * Обработчик готовности карты            
         *
         * mapView - объект текущей карты
         *************************************************/
        private void mapView_OnMapViewReady(object mapView)
        {
            // Only the first OnReady call has any effect.
            if (_isMapsReady)
            {
                return;
            }
            _isMapsReady = true;

            if (mapView != null)
            {
                // The helper's map object is treated as an Android View, made to fill vMaps and
                // inserted at index 0, behind views already in the container.
                View view = (View)mapView;
                view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                view.RequestLayout();
                vMaps.AddView(view, 0);
            }

            // Markers are placed now if the list is already loaded; otherwise SetAdapter places
            // them after loading.
            if (!_isMapsMarkerInit)
            {
                MapsMarkerInit();
            }
        }

        /*************************************************
         * Обработчик завершения загрузки карты            
         *************************************************/
        private void mapView_OnMapViewLoad()
        {
            // Only the first OnLoaded call has any effect.
            if (_isMapsLoaded)
            {
                return;
            }
            _isMapsLoaded = true;

            // MapsCameraInit still returns early if the map is not ready or the bounding box has
            // not been computed yet.
            if (!_isMapsCamInit)
            {
                MapsCameraInit();
            }
        }

        /*************************************************
         * Установка видимости панели включения режима 
         * определения местоположения
         * 
         * isVisible - признак видимости
         *************************************************/
        private void SetLocationSettingsVisible(bool isVisible)
        {
            // The location settings panel and the my-location button are never visible together.
            vLocationSettings.SetVisible(isVisible);
            btnMyLocation.SetVisible(!vLocationSettings.IsVisible());
        }

        /*************************************************
         * Инициализация настроек камеры   
         *************************************************/
        private void MapsCameraInit()
        {
            // Runs only once the map is ready and loaded and MapsCamPositionCalc has produced at
            // least one corner; _isMapsCamInit is set only past this guard, so a later call can
            // retry.
            if (!_isMapsReady
                || !_isMapsLoaded
                || _camPosition1 == null)
            {
                return;
            }
            _isMapsCamInit = true;

            // With two corners the camera fits the box with 20 dp of padding, for example (int)(20
            // * 2.75) = 55 px at density 2.75; with one corner it centres there at _restoredZoom.
            if (_camPosition1 != null
                && _camPosition2 != null)
            {
                _mapHelper?.MoveCamera(_camPosition1.Latitude, _camPosition1.Longitude, _camPosition2.Latitude, _camPosition2.Longitude, (int)(20 * _density), false);
            }
            else
            {
                _mapHelper?.MoveCamera(_camPosition1.Latitude, _camPosition1.Longitude, _restoredZoom, false);
            }
        }

        /*************************************************
         * Инициализация маркеров терминалов   
         *************************************************/
        private void MapsMarkerInit()
        {
            // Markers need both the loaded list and a ready map, whichever comes last.
            if (!_isTerminalListInit
                || !_isMapsReady)
            {
                return;
            }

            // Only terminals with coordinates get a marker. The icon is green when product,
            // distance and work time all allow the terminal and red otherwise, and the order type
            // plays no part.
            var mapMarkers = new List<MapMarker>();
            foreach (var t in _terminalList)
            {
                if (t.LocationInfo != null)
                {
                    mapMarkers.Add(new MapMarker
                    {
                        Id = t.Id,
                        Name = t.Name,
                        Description = t.Address + "\r\n" + t.OpeningHoursStr,
                        Location = new LocationInfo { Latitude = t.LocationInfo.Latitude, Longitude = t.LocationInfo.Longitude },
                        IconResource = (t.AvailableByProduct && t.AvailableByDistance && t.AvailableByWorkTime) ? Resource.Drawable.marker_green : Resource.Drawable.marker_red
                    });
                }
            }
            // When no terminal has coordinates, _isMapsMarkerInit stays false, so a later
            // SetAdapter tries again.
            if (!mapMarkers.Any())
            {
                return;
            }
            _isMapsMarkerInit = true;

            // Under AboutForm marker selection is not subscribed, so the Select button never
            // appears there.
            if (_ownerName != "AboutForm")
            {
                _mapHelper.OnMarkerSelect     -=  mapView_OnMarkerSelect;
                _mapHelper.OnMarkerSelect     +=  mapView_OnMarkerSelect;
            }

            _mapHelper.MapMarkerInit(mapMarkers);
        }

        /*************************************************
         * Обработчик при выборе маркера на карте   
         * 
         * terminalId - ид терминала
         *************************************************/
        private void mapView_OnMarkerSelect(Guid? terminalId)
        {
            // A null or unknown id clears and hides the Select button; a known id is stored on the
            // button as a string for its click handler to parse back.
            var terminal = terminalId.HasValue ? _terminalList.Find(t => t.Id == terminalId) : null;
            if (terminal == null)
            {
                btnSelect.SetIdentity(null);
                btnSelect.SetHidden(true);
                return;
            }

            btnSelect.SetIdentity(terminalId.ToString());
            btnSelect.SetVisible(true);
        }

        /*************************************************
         * Обработчик клика по кнопке списка                
         * 
         * sender - объект, вызвавший обработчик
         * e      - параметры события
         *************************************************/
        private void btnList_Click(object sender, EventArgs e)
        {
            // List mode: the list is shown, the map hidden, and the active toggle gets the
            // selected font.
            btnList.Checked     = true;
            btnMaps.Checked     = false;
            vList.SetVisible();
            vMaps.SetHidden();
            Util.SetTextFont(true, btnList);
            Util.SetTextFont(false, btnMaps);
        }

        /*************************************************
         * Обработчик клика по кнопке карты                 
         * 
         * sender - объект, вызвавший обработчик
         * e      - параметры события
         *************************************************/
        private void btnMaps_Click(object sender, EventArgs e)
        {
            btnMaps.Checked     = true;
            btnList.Checked     = false;
            vMaps.SetVisible();
            vList.SetHidden();
            Util.SetTextFont(true, btnMaps);
            Util.SetTextFont(false, btnList);
        }

        private void ShowGroupListForm()
        {
            // Reopens the tab host on the group list, with ClearTop so activities above an
            // existing instance are removed, then closes this form.
            Intent intent = new Intent(_context, typeof(TabHostForm));
            intent.PutExtra("paramShowActivity", "GroupListActivityGroup");
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
            CloseForm();
        }

        /*************************************************
         * Выбор терминала
         * 
         * terminal - объект терминала
         *************************************************/
        private void SelectTerminal(DeliveryTerminal terminal, bool isChangeTerminal = false)
        {
            // For the checkout owner, a selection that changed the region or order type (and so
            // cleared the basket) leads to the group list instead of returning a result.
            if (_ownerName == "OrderCheckoutForm"
                & isChangeTerminal)
            {
                ShowGroupListForm();
                return;
            }
            // The result carries a "TerminalList" marker, the order type as an int and the
            // terminal as JSON, and is returned with Result.Ok.
            Intent intent = new Intent();
            intent.PutExtra("ResultFromActivity", "TerminalList");
            intent.PutExtra("paramOrderType", (int)_orderType);
            intent.PutExtra("paramTerminal", JsonConvert.SerializeObject(terminal));
            SetResult(Result.Ok, intent);
            CloseForm();
        }

        /*************************************************
         * Отображение сообщения                      
         *            
         * title   - заголовок сообщения
         * message - текст сообщения
         *************************************************/
        private void ShowMessage(string title, string message)
        {
            // Shown on _context, so under AboutForm the popup belongs to the hosting activity.
            new PopupSimpleDialog(_context, title, message, "OK").Show();
        }

        /*************************************************
         * Установка адаптера
         *
         * isReload - признак необходимости переинициализации
         *************************************************/
        private void SetAdapter(bool isReload = false)
        {
            // A new adapter is built on the first call or on reload; otherwise the existing one,
            // which was given the current list, is only refreshed.
            if ((lvTerminal.Adapter == null) | isReload)
            {
                TerminalListAdapter adapter = new TerminalListAdapter(this, _terminalList, _locationManager);
                // Under AboutForm row taps are not subscribed, which leaves the list read-only.
                if (_ownerName != "AboutForm")
                {
                    adapter.OnItemClick -= OnItemClick;
                    adapter.OnItemClick += OnItemClick;
                }
                lvTerminal.Adapter = adapter;
            }
            UpdateAdapter();
            // After a load, map markers and camera are set up if they were not set up yet or if
            // the list was reloaded.
            if (_isMapsAvailable
                && (!_isMapsMarkerInit || isReload))
            {
                MapsMarkerInit();
            }
            if (_isMapsAvailable
                && (!_isMapsCamInit || isReload))
            {
                MapsCameraInit();
            }
        }

        /*************************************************
         * Обновление адаптера        
         *************************************************/
        private void UpdateAdapter()
        {
            // The refresh is posted to the UI thread, so the call works from any continuation; a
            // missing adapter is skipped by the null-conditional.
            RunOnUiThread(() =>
            {
                ((TerminalListAdapter)lvTerminal.Adapter)?.NotifyDataSetChanged();
            });
        }

        /*************************************************
         * Обработчик при отображении окна
         *************************************************/
        protected override void OnResume()
        {
            // Listening resumes and the my-location button follows the panel state; the last known
            // location is replayed only once loading has finished and _self is set.
            base.OnResume();

            if (_locationManager != null)
            {
                _locationManager.StartListener();
                btnMyLocation.SetVisible(!vLocationSettings.IsVisible());
                if (_self != null)
                {
                    LocationChanged(_locationManager.GetLastKnownLocation);
                }
            }
        }

        /*************************************************
         * Обработчик запуска обработчика              
         *************************************************/
        protected override void OnStart()
        {
            base.OnStart();

            // The map helper is started and stopped together with the activity, and only when a
            // map exists.
            if (_mapHelper?.IsMapAvailable ?? false)
            {
                _mapHelper?.Start();
            }
        }

        /*************************************************
         * Обработчик при деактивации окна
         *************************************************/
        protected override void OnPause()
        {
            base.OnPause();
            // Location updates stop while the form is paused and restart in OnResume.
            _locationManager?.StopListener();
        }

        /*************************************************
         * Обработчик при освобождени процесса           
         *************************************************/
        protected override void OnStop()
        {
            if (_mapHelper?.IsMapAvailable ?? false)
            {
                _mapHelper?.Stop();
            }

            base.OnStop();
        }

        /*************************************************
         * Обработчик при закрытии окна                  
         *************************************************/
        protected override void OnDestroy()
        {
            // The manager is disposed and cleared, so later null checks in the handlers skip it.
            if (_locationManager != null)
            {
                _locationManager.Dispose();
                _locationManager = null;
            }

            // The camera is saved under the same keys that OnCreate reads; a missing part is saved
            // as 0.
            if (_isMapsAvailable)
            {
                // Сохраним местоположение карты
                if (_mapHelper?.CameraPosition != null)
                {
                    Util.SetSharedValue("terminalListMapsCameraPositionLatitude", _mapHelper?.CameraPosition?.Latitude ?? 0);
                    Util.SetSharedValue("terminalListMapsCameraPositionLongitude", _mapHelper?.CameraPosition?.Longitude ?? 0);
                    Util.SetSharedValue("terminalListMapsCameraPositionZoom", _mapHelper?.CameraPosition?.Zoom ?? 0);
                }
            }
            
            base.OnDestroy();
        }

        /*************************************************
         * Обработчик при нажатии кнопки назад
         *************************************************/
        public override void OnBackPressed()
        {
            // The system back key is routed through CloseForm as well.
            CloseForm();
        }

        #endregion

        #region Methods

        /*************************************************
         * Интерфейс закрытия окна
         *************************************************/
        private void CloseForm()
        {
            // Under AboutForm the group activity handles going back; otherwise the form finishes
            // with a left-to-right slide.
            if (_ownerName == "AboutForm")
            {
                (Parent as AboutActivityGroup)?.OnBackPressed();
            }
            else
            {
                Finish();
                this.SlideFromLeftToRight();
            }
        }

        /*************************************************
         * Отображение индикатора загрузки
         *************************************************/
        private void ShowBusy()
        {
            // The empty-list label is hidden while the spinner runs; HideBusy shows it again only
            // when the list is null or empty.
            RunOnUiThread(() =>
            {
                lblEmptyList.SetHidden();
                pbBusy.StartProgressBar();
                vBusy.SetVisible();
            });
        }

        private void HideBusy()
        {
            RunOnUiThread(() =>
            {
                vBusy.SetHidden();
                pbBusy.StopProgressBar();
                lblEmptyList.SetVisible(_terminalList == null || _terminalList.Count == 0);
            });
        }

        private async Task OnCreateViewAsync()
        {
            // Sets texts, fonts and colours; the location panel text falls back to the list text
            // colour when the panel's own colour is transparent.
            btnBack.SetText(_btnBackCaption.ToUpper(AppConfig.CaptionTextUpper));
            lblEmptyList.SetText("Список точек пуст");
            lblLocationSettings.SetText("Для отображения доступности точек, необходимо включить определение местоположения");
            btnLocationSettings.SetText("Включить".ToUpper());
            btnSelect.SetText("Выбрать");

            Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.FontSizeFormTitle, AppConfig.CaptionTextBold, btnBack);
            Util.SetTextFont(AppConfig.FontSizeButtonListCell, lblLocationSettings);
            Util.SetTextFont(AppConfig.FontSizeButtonListCell, btnLocationSettings);

            Util.SetTextColor(AppColor.FormGrayListView, lblEmptyList);
            Util.SetTextColor(AppColor.CaptionText, btnBack);
            Util.SetTextColor(AppColor.ListViewBottomPanelText.IsTransparent() ? AppColor.FormTextListView : AppColor.ListViewBottomPanelText, lblLocationSettings);

            // The panel starts hidden and is shown again below, before and after loading, when
            // location is unavailable.
            SetLocationSettingsVisible(false);

            // Регион
            _region = AppSettings.Region;
            // The region button shows the current AppSettings region and is visible only for
            // multi-region setups outside AboutForm.
            btnRegion.SetText(_region);
            RegionSetVisible(AppSettings.IsRegionMulti && _ownerName != "AboutForm");

            //
            // Определение местоположения
            if (_locationManager is not null)
            {
                // Subscribes to location updates; _newLocation starts from whatever _lastLocation
                // holds.
                _newLocation = _lastLocation;
                _locationManager.LocationChanged -= LocationChanged;
                _locationManager.LocationChanged += LocationChanged;
            }

            SetLocationSettingsVisible(_locationManager != null && !_locationManager.IsAvailable);

            // Spinner, load, a 300 ms pause, adapter binding and then the spinner off; _self is
            // assigned last, and OnResume waits for it.
            ShowBusy();
            await LoadTerminalListAsync();
            await Task.Delay(300);
            SetAdapter();
            HideBusy();
            SetLocationSettingsVisible(_locationManager != null && !_locationManager.IsAvailable);
            _self  = this;
        }

        private async Task LoadTerminalListAsync()
        {
            // AboutForm queries without a region, booking and review query by region, and the
            // default query also filters by department and drops terminals where ordering is
            // prohibited.
            _terminalList = _ownerName switch
            {
                "AboutForm" => await DatabaseHelper.GetTerminalListAsync(),
                "BookTableForm" or "ReviewForm" => await DatabaseHelper.GetTerminalListAsync(_region),
                _ => (await DatabaseHelper.GetTerminalListAsync(_region, _departmentId.GetValueOrDefault()))?.ToList().Where(t => !t.IsOrderProhibited).ToList(),
            };

            // Booking also drops terminals where booking is prohibited.
            if (_ownerName == "BookTableForm")
            {
                _terminalList = _terminalList?.Where(t => !t.IsBookProhibited).ToList();
            }

            // Availability is computed only for a non-empty list; the last fix is used only when
            // the location manager reports that location is available.
            if (_terminalList is {Count: > 0 })
            {
                // получим последнюю локацию
                _lastLocation = _locationManager is {IsAvailable: true}
                    ? _locationManager.GetLastKnownLocation
                    : null;

                // прочтем корзину
                var basketList = await DatabaseHelper.GetBasketListAsync();
                // The stop list is loaded only for ordering owners with a non-empty basket and
                // keeps entries with a balance of 0 or less; an empty result becomes null, which
                // turns off the stop-list checks below.
                List<StopListItem> stopList = null;

                if (_ownerName != "BookTableForm"
                    && _ownerName != "ReviewForm"
                    && _ownerName != "AboutForm"
                    && basketList is {Count: > 0})
                {
                    var stopListResult = await DatabaseHelper.GetStopListByTerminalAsync(_terminalList.Select(t => t.Id).ToList());
                    stopList = stopListResult.Where(s => s.Balance <= 0).ToList();
                    if (stopList.Count == 0)
                    {
                        stopList = null;
                    }
                }

                // Each terminal gets its product, distance, work time and order type flags, which
                // the comparer, markers and CheckSelect use later.
                foreach (var terminal in _terminalList)
                {
                    if (_ownerName != "BookTableForm"
                        && _ownerName != "ReviewForm"
                        && _ownerName != "AboutForm"
                        && basketList is {Count: > 0})
                    {
                        // A basket line blocks this terminal when its product is prohibited there,
                        // is on the stop list there, or has a modifier with Amount > 0 that is on
                        // the stop list there.
                        basketList.Where(b => b.Product != null
                                              && ((b.Product.ProhibitedToSaleOn != null &&
                                                   b.Product.ProhibitedToSaleOn.Any(p => p.TerminalId == terminal.Id))
                                                  || (stopList != null &&
                                                      stopList.Any(s =>
                                                          s.TerminalId == terminal.Id && s.ProductId == b.Product.Id))
                                                  || (stopList != null && b.ModifierList != null &&
                                                      b.ModifierList.Any(m =>
                                                          m.Amount > 0 && stopList.Any(sm =>
                                                              sm.TerminalId == terminal.Id && sm.ProductId == m.Id)))))
                            .ToList()
                            ?.ForEach(b =>
                            {
                                // Each blocked line adds "\nName (Modifier)"; without a stopped
                                // modifier, " ()" is removed, so a product named Soup adds
                                // "\nSoup".
                                terminal.NotAvailableDescription +=
                                    $"\n{b.Product?.Name ?? string.Empty} ({b.ModifierList?.Find(m => m.Amount > 0 && stopList?.Any(sm => sm.TerminalId == terminal.Id && sm.ProductId == m.Id) == true)?.Name ?? string.Empty})"
                                        .Replace(" ()", "");
                            });
                        terminal.NotAvailableDescription = terminal.NotAvailableDescription;

                        // The terminal is available by product only when the description counts as
                        // null by IsNull.
                        terminal.AvailableByProduct = terminal.NotAvailableDescription.IsNull();
                    }
                    else
                    {
                        // Owners that do not order skip the basket check, and every terminal
                        // counts as available by product.
                        terminal.AvailableByProduct = true;
                    }

                    // Distance is null without a fix; DistanceStr is then empty.
                    terminal.Distance = _lastLocation?.DistanceTo(terminal.LocationInfo);
                    terminal.DistanceStr = terminal?.Distance?.ToDistanceStr() ?? string.Empty;
                    // Distance blocks only ordering owners with a known distance. With a maximum
                    // of 5000, a distance of 3200 is allowed and 7000 is not; with no maximum, the
                    // result is the negation of DeliveryAvailableDistanceNegative.
                    terminal.AvailableByDistance = _ownerName == "BookTableForm" ||
                                                   _ownerName == "ReviewForm" ||
                                                   _ownerName == "AboutForm" ||
                                                   terminal.Distance == null ||
                                                   (_configExternal.DeliveryAvailableMaxDistance != null
                                                       ? terminal.Distance < _configExternal.DeliveryAvailableMaxDistance
                                                       : !_configExternal.DeliveryAvailableDistanceNegative);

                    // A work break is active while WorkBreakExpired lies in the future; opening
                    // hours are checked for the current time and the self-service flag.
                    terminal.IsWorkBreak = terminal.WorkBreakExpired is not null && terminal.WorkBreakExpired > DateTime.Now;
                    terminal.AvailableByWorkTime = terminal.IsOpenByWorkTime(DateTime.Now, _isSelfService);

                    // The order type passes for AboutForm, for OrderTypeEnum.None, or when the
                    // terminal lists that type.
                    terminal.AvailableByOrderType = _ownerName == "AboutForm"
                                                    || _orderType == OrderTypeEnum.None
                                                    || terminal.OrderTypeList.Any(x => x == _orderType);
                }

                // The comparer's flag is true only when a maximum distance is configured and
                // location is available.
                _terminalList.Sort(new DeliveryTerminal.AvailableComparer(_configExternal.DeliveryAvailableMaxDistance != null &&
                                                                          _locationManager is {IsAvailable: true}));
            }

            if (_isMapsAvailable)
            {
                MapsCamPositionCalc();
            } 
            // Set last, so MapsMarkerInit never reads a list that is still loading.
            _isTerminalListInit = true;
        }

        /// <summary>
        /// Computes the bounding box of terminal coordinates, with -1 marking a bound not yet set.
        /// Terminals at (55.70, 37.50) and (55.80, 37.65) give corner 1 (55.70, 37.50) and corner 2
        /// (55.80, 37.65).
        /// </summary>
        private void MapsCamPositionCalc()
        {
            // Определим местоположение текущее
            LocationInfo currentLocationInfo = _locationManager?.GetLastKnownLocation ?? new LocationInfo { Latitude = 0, Longitude = 0};

            //
            // расчет центра камеры
            if (_terminalList != null
                && _terminalList.Count > 0)
            {
                // Bounds start as -1, and each check below treats -1 as not yet set.
                double minLat = -1;
                double maxLat = -1;
                double minLong = -1;
                double maxLong = -1;

                for (int i = 0; i < _terminalList.Count; i++)
                {
                    DeliveryTerminal terminal = _terminalList[i];
                    // Terminals without coordinates are skipped.
                    if (terminal.LocationInfo != null)
                    {
                        if (minLat.Equals(-1) || terminal.LocationInfo.Latitude < minLat)
                        {
                            minLat = terminal.LocationInfo.Latitude;
                        }
                        if (maxLat.Equals(-1) || terminal.LocationInfo.Latitude > maxLat)
                        {
                            maxLat = terminal.LocationInfo.Latitude;
                        }
                        
                        if (minLong.Equals(-1) || terminal.LocationInfo.Longitude < minLong)
                        {
                            minLong = terminal.LocationInfo.Longitude;
                        }
                        if (maxLong.Equals(-1) || terminal.LocationInfo.Longitude > maxLong)
                        {
                            maxLong = terminal.LocationInfo.Longitude;
                        }
                    }
                }

                // When no terminal had coordinates, each bound falls back to the last known
                // location, or to (0, 0) when there is none.
                if (minLat.Equals(-1))
                {
                    minLat = currentLocationInfo.Latitude;
                }
                if (maxLat.Equals(-1))
                {
                    maxLat = currentLocationInfo.Latitude;
                }
                if (minLong.Equals(-1))
                {
                    minLong = currentLocationInfo.Longitude;
                }
                if (maxLong.Equals(-1))
                {
                    maxLong = currentLocationInfo.Longitude;
                }

                // The south-west corner is used in every case; the north-east corner only when the
                // list has more than one terminal.
                _camPosition1 = new LocationInfo
                {
                    Latitude = minLat,
                    Longitude = minLong
                };
                _camPosition2 = null;
                if (_terminalList.Count > 1)
                {
                    _camPosition2 = new LocationInfo
                    {
                        Latitude = maxLat,
                        Longitude = maxLong
                    };
                }
            }
        }

        /*************************************************
         * Обновление расстояний        
         * 
         * location - местоположение
         *************************************************/
        private async Task UpdateDistanceAsync(LocationInfo location)
        {
            // The distance pass runs on a thread-pool task, so LocationChanged can await it.
            await Task.Run(() => UpdateDistance(location));
        }

        private void UpdateDistance(LocationInfo location) 
        { 
            // Nothing is recomputed without a configured maximum distance, a non-empty list, a
            // location manager and a location.
            if (_configExternal.DeliveryAvailableMaxDistance == null
                || _terminalList == null
                || _terminalList.Count == 0
                || _locationManager == null
                || location == null)
            {
                return;
            }

            // The list is first ordered by Id string, then distances are refreshed and the
            // availability comparer sorts it again.
            _terminalList.Sort((x, y) => String.Compare(x.Id.ToString(), y.Id.ToString()));
            for (int i = 0; i < _terminalList.Count; i++)
            {
                _terminalList[i].Distance = location.DistanceTo(_terminalList[i].LocationInfo);
                _terminalList[i].DistanceStr = _terminalList[i]?.Distance?.ToDistanceStr() ?? string.Empty;
                // With a known distance and a maximum, the distance must be below the maximum; an
                // unknown distance falls back to the negation of
                // DeliveryAvailableDistanceNegative.
                _terminalList[i].AvailableByDistance = _terminalList[i].Distance != null && _configExternal.DeliveryAvailableMaxDistance != null
                    ? _terminalList[i].Distance < _configExternal.DeliveryAvailableMaxDistance
                    : !_configExternal.DeliveryAvailableDistanceNegative;

            }
            // location is non-null here, so the comparer always gets true.
            _terminalList.Sort(new DeliveryTerminal.AvailableComparer(location != null));
        }
      
        /*************************************************
         * Обработчик при изменении местоположения             
         *
         * location - информация о местоположении
         *************************************************/
        private async void LocationChanged(LocationInfo location)
        {
            // The settings panel appears only when location is unavailable and there are
            // terminals, and the my-location button takes the opposite state.
            SetLocationSettingsVisible(_locationManager != null
                                       && !_locationManager.IsAvailable
                                       && _terminalList != null
                                       && _terminalList.Count > 0);

            SetMyLocationButtonVisible(!vLocationSettings.IsVisible());

            if (_terminalList == null || _terminalList.Count == 0)
            {
                return;
            }

            // The newest fix is stored before the busy check, so a pass already running can pick
            // it up when it finishes.
            _newLocation = location;

            if (_isDistanceUpdateProcess)
            {
                return;
            }

            // Skips the pass when both fixes are null or the fix has not changed according to
            // IsChange.
            if ((_lastLocation == null && location == null)
                || (_lastLocation != null && !_lastLocation.IsChange(location)))
            {
                return;
            }

            // The flag stays set across the awaited pass, so fixes arriving meanwhile only update
            // _newLocation.
            _isDistanceUpdateProcess = true;
            await UpdateDistanceAsync(location);
            _isDistanceUpdateProcess = false;

            // After the pass, the list is refreshed when no newer, different fix arrived;
            // otherwise the handler runs again with the newest fix.
            _lastLocation = location;
            if ((_newLocation == null && location == null)
                || (_newLocation != null && !_newLocation.IsChange(location)))
            {
              UpdateAdapter();
              return;
            }

            LocationChanged(_newLocation);
        }

        /*************************************************
         * Обработчик при выборе региона              
         * 
         * sender - объект, вызвавший обработчик
         * e      - параметры события
         *************************************************/
        private async void ShowRegion(object sender, EventArgs e)
        {
            // Regions are fetched once and de-duplicated; the dialog preselects the current
            // region, or index -1 when it is not in the list.
            if (_regionList == null)
            {
                var regionList = await DatabaseHelper.GetCityListAsync();
                _regionList    = regionList?.Select(x => x.Region)
                                   .Distinct()
                                   .ToList();
            }
            if (_regionList != null && _regionList.Count > 0)
            {
                var index      = _regionList.FindIndex(x => x == _region);
                var listDialog = new PopupMenuListDialog(_context, "Выберите регион", _regionList, index)
                {
                    ShowCancel = true
                };
                listDialog.OnItemClick -= ItemRegionClick;
                listDialog.OnItemClick += ItemRegionClick;
                // The dialog is shown on _context's UI thread because this runs after an await.
                _context.RunOnUiThread(() => {
                    listDialog.Show();
                });
            }
        }

        /*************************************************
         * Проверка возможности выбора терминала              
         *
         * terminal - объект проверяемого терминала
         *
         * Возвращаемое значение - признак операции выбора
         *************************************************/
        private bool CheckSelect(DeliveryTerminal terminal)
        {
            // Booking and review accept any terminal; otherwise order type, product and distance
            // are checked in that order, and the first failure shows its message. Work time is not
            // checked here.
            if (_ownerName       == "BookTableForm"
                || _ownerName    == "ReviewForm")
            {
                return true;
            }
            if (!terminal.AvailableByOrderType)
            {
                ShowMessage("Недоступно!", "Приносим свои извинения!\nКафе недоступно для выбранного типа заказа.");
                return false;
            }
            if (!terminal.AvailableByProduct)
            {
                ShowMessage("Недоступно!", "Приносим свои извинения!\nНекоторые блюда недоступны в данном кафе: {0}".ToFormat(terminal.NotAvailableDescription));
                return false;
            }
            if (!terminal.AvailableByDistance)
            {
                // The distance message shows the configured maximum through ToDistanceStr, or 0
                // when no maximum is set.
                ShowMessage("Недоступно!", "Приносим свои извинения!\nЗаказ можно сделать в ближайшем кафе, не более {0} от Вашего местоположения.".ToFormat(((float)_configExternal.DeliveryAvailableMaxDistance.GetValueOrDefault()).ToDistanceStr()));
                return false;
            }
            return true;
        }

        /*************************************************
         * Обновление региона                 
         * 
         * region - регион
         *************************************************/
        private static async Task UpdateRegionAsync(string region)
        {
            // The new region is saved first, then the first city of that region becomes the
            // current city, and the region-changed event is raised last.
            await AppSettings.UpdateRegion(region);
            var cityList = await DatabaseHelper.GetCityListAsync(region);
            var city     = cityList?.FirstOrDefault();
            if (city != null)
            {
                AppSettings.UpdateCity(city.Name, city.Alias);
            }
            AppDelegate.Sender?.RaiseEventRegionChanged();
        }

        /*************************************************
         * Очистка корзины           
         *************************************************/
        private static async Task ClearBasketAsync()
        {
            // The basket is cleared before the change event, so listeners see an empty basket.
            await DatabaseHelper.ClearBasketAsync();
            AppDelegate.Sender?.RaiseEventChangeBasket();
        }

        /*************************************************
         * Обработчик выбора региона в списке
         * 
         * index - индекс выбранного региона
         *************************************************/
        private async void ItemRegionClick(int index)
        {
            // Ignores a missing region list, an index past the end and the region already shown.
            if (_regionList == null || index > _regionList.Count - 1 || _regionList[index] == _region)
            {
                return;
            }
            _region             = _regionList[index];
            btnRegion.SetText(_region);
            ShowBusy();
            // The finally block hides the spinner and restores the panels even if loading throws.
            try
            {
                await LoadTerminalListAsync();
                SetAdapter(true);
            }
            finally
            {
                HideBusy();
                lblEmptyList.SetVisible(_terminalList == null || _terminalList.Count == 0);
                SetLocationSettingsVisible(_locationManager != null
                    && !_locationManager.IsAvailable
                    && _terminalList != null
                    && _terminalList.Count > 0);
            }
        }

        private void ShowRegionChangePopup(Action callback)
        {
            // The callback runs only on the OK button; the other button just closes the popup.
            var popupSimpleDialog = new PopupSimpleDialog(this, "Адрес доставки", "При смене региона корзина будет очищена. Вы хотите продолжить?", "Да", "Нет");
            popupSimpleDialog.OkClick += () =>
            {
                callback?.Invoke();
            };
            popupSimpleDialog.Show();
        }

        private void ShowOrderTypeChangePopup(Action callback)
        {
            var popupSimpleDialog = new PopupSimpleDialog(this, "Адрес доставки", "При смене типа заказа или изменении адреса корзина будет очищена. Вы хотите продолжить?", "Да", "Нет");
            popupSimpleDialog.OkClick += () =>
            {
                callback?.Invoke();
            };
            popupSimpleDialog.Show();
        }

        /*************************************************
         * Обработчик вызывается при выборе строки в списке
         * терминалов                     
         * 
         * id - Id выделенной строки
         *************************************************/
        private async void OnItemClick(Guid id)
        {
            // A second tap while one is handled, or within 1.5 s after it, is ignored.
            if (_clickItem)
            {
                return;
            }
            _clickItem = true;
            try
            {
                var terminal = _terminalList
                    ?.FirstOrDefault(t => t.Id == id);
                if (terminal != null)
                {
                    await ConfirmTerminalSelectAsync(terminal);
                    return;
                }
            }
            finally
            {
                // ConfirmTerminalSelectAsync returns once the popup is shown, so the 1.5 s delay
                // is what keeps the guard up while the user answers.
                await Task.Delay(1500);
                _clickItem = false;
            }
        }

        private void ShowConfirmTerminalPopup(DeliveryTerminal terminal, Action action)
        {
            // The question mentions booking for BookTableForm and pickup otherwise; the address is
            // added in parentheses when present.
            var confirmQuestion = _ownerName is "BookTableForm" ? "Вы хотите забронировать стол на точке {0}?" : "Вы хотите забрать заказ на точке {0}?";
            confirmQuestion = string.Format(confirmQuestion, terminal.Address.IsNotNull() ? $"{terminal.Name} ({terminal.Address})" : $"{terminal.Name ?? ""}");
            var popupSimpleDialog = new PopupSimpleDialog(this, _btnBackCaption, confirmQuestion, "Да", "Нет");
            popupSimpleDialog.OkClick += () =>
            {
                action?.Invoke();
            };
            popupSimpleDialog.Show();
        }

        private async Task ConfirmTerminalSelectAsync(DeliveryTerminal terminal)
        {
            // A failed check has already shown its message, so nothing else happens.
            if (!CheckSelect(terminal))
            {
                return;
            }

            // Review skips the confirmation; every other owner confirms first.
            if (_ownerName != "ReviewForm")
            {
                ShowConfirmTerminalPopup(terminal, async () =>
                {
                    await HandleRegionOrderTypeAndSelectAsync(terminal);
                });
            }
            else
            {
                await HandleRegionOrderTypeAndSelectAsync(terminal);
            }
        }

        private async Task HandleRegionOrderTypeAndSelectAsync(DeliveryTerminal terminal)
        {
            // Booking and review return the terminal at once; the default branch first handles a
            // region or order-type change.
            switch (_ownerName)
            {
                case "BookTableForm" or "ReviewForm":
                    SelectTerminal(terminal);
                    break;
                default:
                {
                    // A different region (compared without case) requires a region switch. With
                    // items in the basket the user confirms first, and the basket is cleared
                    // before SelectTerminal(terminal, true).
                    if (AppSettings.IsRegionMulti && !AppSettings.Region.Equals(_region, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (AppSettings.BasketCount > 0)
                        {
                            ShowRegionChangePopup(async () =>
                            {
                                await UpdateRegionAsync(_region);
                                await ClearBasketAsync();
                                SelectTerminal(terminal, true);
                            });
                            return;
                        }
                        // With an empty basket the region is switched and the basket cleared
                        // without a prompt, and the terminal is then returned normally below.
                        await UpdateRegionAsync(_region);
                        await ClearBasketAsync();
                    }
                    else if (AppSettings.OrderTypeActive != OrderTypeEnum.None
                             && AppSettings.OrderTypeActive != _orderType
                             && AppSettings.BasketCount > 0)
                    {
                        // A different active order type with items in the basket also asks first,
                        // then clears the basket and selects with isChangeTerminal set.
                        ShowOrderTypeChangePopup(async () =>
                        {
                            await ClearBasketAsync();
                            SelectTerminal(terminal, true);
                        });
                        return;
                    }

                    // No change needed, so the terminal is returned as the activity result.
                    SelectTerminal(terminal);
                    break;
                }
            }
        }

        #endregion

    }
}
