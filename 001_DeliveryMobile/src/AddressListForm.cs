#if DELIVERY
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using DeliveryMobile.Activities.Base;
using DeliveryMobile.Dialogs.PopupWait;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Com.Yandex.Mapkit;
using Application = Android.App.Application;
using Android.Provider;
using Android.Locations;
using Android.Net;
using Com.Yandex.Mapkit.User_location;
using Com.Yandex.Mapkit.Layers;
using Com.Yandex.Mapkit.Map;
using Com.Yandex.Mapkit.Traffic;
using AlertDialog = Android.App.AlertDialog;
using View = Android.Views.View;
using DeliveryMobile.Dialogs;

namespace DeliveryMobile
{
    [Activity(Label = "Адреса", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddressListForm : BaseBackClickActivity
    {
        private static AddressListForm _self;

        #region UI

        Button btnBack;
        ToggleButton btnList, btnMaps, btnNew;
        LinearLayout vLocationSettings;
        TextView lblLocationSettings;
        Button btnLocationSettings;
        ImageButton btnMyLocation;

        RelativeLayout vList;
        ListView lvAddress;
        TextView lblEmptyList;

        RelativeLayout vMaps;
        Button btnSelect;

        LinearLayout vNew;
        LinearLayout vStreet, vHome, vHousing, vApartment, vEntrance, vFloor, vDoorPhone;

        ScrollView svNew;
        RelativeLayout btnCity, btnStreet;
        TextView lblCity, lblCityCaption, lblCityDetail;
        TextView lblStreet, lblStreetCaption, lblStreetDetail;
        TextView lblAddressCaption;
        TextView lblHome, lblHousing, lblApartment, lblEntrance, lblFloor, lblDoorPhone, lblCommentCaption;
        EditText eHome, eHousing, eApartment, eEntrance, eFloor, eDoorPhone, eComment;
        Button btnSave;

        #endregion UI

        #region Variables

        Address _newAddress = new Address();
        ConfigExternal _configExternal;
        List<Address> _addressList;
        CustomLocationManager _locationManager;
        const float DefaultMapStreetZoom = 17f;
        const int PageList = 0;
        int _pageMap = 1;
        int _pageNew = 2;
        int _currentPage;
        float _restoredZoom;
        bool _isMapsAvailable;
        bool _isMapsReady;
        bool _isMapsCamInit;
        bool _isConfirmNeed;
        List<City> _cityList;
        List<Street> _streetList;
        string _ownerName;
        // yandex
        IMapHelper _mapHelper;

        PopupWaitDialog _popupWaitDialog;
        bool _clickItem;

        CancellationTokenSource _ctSource;

        #endregion Variables

        #region Override methods

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _configExternal = AppConfig.External;
            if (Window == null || ApplicationContext?.Resources?.DisplayMetrics == null)
                return;

            if (_configExternal.MapsType == MapsTypeEnum.Yandex)
                _mapHelper = new MapHelperYandex(this, ApplicationContext.Resources.DisplayMetrics.WidthPixels,
                    ApplicationContext.Resources.DisplayMetrics.HeightPixels,
                    ApplicationContext.Resources.DisplayMetrics.Density, DefaultMapStreetZoom);
            else _mapHelper = new MapHelperGoogle(this);

            SetContentView(Resource.Layout.address_list_form);

            if (AppColor.StatusBarBG.IsLight())
            {
                int flags = (int)Window.DecorView.SystemUiVisibility;

                flags |= (int)SystemUiFlags.LightStatusBar;

                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }

            if (OperatingSystem.IsAndroidVersionAtLeast(27) && AppColor.ListViewBottomPanelBG.IsLight())
            {
                int flags = (int)Window.DecorView.SystemUiVisibility;

                flags |= (int)SystemUiFlags.LightNavigationBar;

                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }

            this.SetStatusBarColor(AppColor.StatusBarBG);

            Window.SetNavigationBarColor(AppColor.ListViewBottomPanelBG);
            this.ApplyInsetsWithStatusAndNavigationBar();

            Util.UtilContext = this;

            _isConfirmNeed = Intent?.GetBooleanExtra("paramInIsConfirmNeed", false) ?? false;
            _ownerName = Intent?.GetStringExtra("paramOwnerName") ?? "OrderCheckoutForm";

            btnBack = FindViewById<Button>(Resource.Id.btnBack);
            vLocationSettings = FindViewById<LinearLayout>(Resource.Id.vLocationSettings);
            lblLocationSettings = FindViewById<TextView>(Resource.Id.lblLocationSettings);
            btnLocationSettings = FindViewById<Button>(Resource.Id.btnLocationSettings);
            btnList = FindViewById<ToggleButton>(Resource.Id.btnList);
            btnMaps = FindViewById<ToggleButton>(Resource.Id.btnMaps);
            btnNew = FindViewById<ToggleButton>(Resource.Id.btnNew);
            vList = FindViewById<RelativeLayout>(Resource.Id.vList);
            lvAddress = FindViewById<ListView>(Resource.Id.lvAddress);
            lblEmptyList = FindViewById<TextView>(Resource.Id.lblEmptyList);
            vMaps = FindViewById<RelativeLayout>(Resource.Id.vMaps);
            btnSelect = FindViewById<Button>(Resource.Id.btnSelect);
            btnMyLocation = FindViewById<ImageButton>(Resource.Id.btnMyLocation);

            vNew = FindViewById<LinearLayout>(Resource.Id.vNew);
            svNew = FindViewById<ScrollView>(Resource.Id.svNew);
            var svNewContent = FindViewById<LinearLayout>(Resource.Id.svNewContent);
            lblCityCaption = FindViewById<TextView>(Resource.Id.lblCityCaption);
            lblCity = FindViewById<TextView>(Resource.Id.lblCity);
            lblCityDetail = FindViewById<TextView>(Resource.Id.lblCityDetail);
            FindViewById<ImageView>(Resource.Id.imgCity);
            btnCity = FindViewById<RelativeLayout>(Resource.Id.btnCity);
            vStreet = FindViewById<LinearLayout>(Resource.Id.vStreet);
            lblStreetCaption = FindViewById<TextView>(Resource.Id.lblStreetCaption);
            lblStreet = FindViewById<TextView>(Resource.Id.lblStreet);
            lblStreetDetail = FindViewById<TextView>(Resource.Id.lblStreetDetail);
            btnStreet = FindViewById<RelativeLayout>(Resource.Id.btnStreet);
            lblAddressCaption = FindViewById<TextView>(Resource.Id.lblAddressCaption);
            vHome = FindViewById<LinearLayout>(Resource.Id.vHome);
            lblHome = FindViewById<TextView>(Resource.Id.lblHome);
            eHome = FindViewById<EditText>(Resource.Id.eHome);
            vHousing = FindViewById<LinearLayout>(Resource.Id.vHousing);
            lblHousing = FindViewById<TextView>(Resource.Id.lblHousing);
            eHousing = FindViewById<EditText>(Resource.Id.eHousing);
            vApartment = FindViewById<LinearLayout>(Resource.Id.vApartment);
            lblApartment = FindViewById<TextView>(Resource.Id.lblApartment);
            eApartment = FindViewById<EditText>(Resource.Id.eApartment);
            vEntrance = FindViewById<LinearLayout>(Resource.Id.vEntrance);
            lblEntrance = FindViewById<TextView>(Resource.Id.lblEntrance);
            eEntrance = FindViewById<EditText>(Resource.Id.eEntrance);
            vFloor = FindViewById<LinearLayout>(Resource.Id.vFloor);
            lblFloor = FindViewById<TextView>(Resource.Id.lblFloor);
            eFloor = FindViewById<EditText>(Resource.Id.eFloor);
            vDoorPhone = FindViewById<LinearLayout>(Resource.Id.vDoorPhone);
            lblDoorPhone = FindViewById<TextView>(Resource.Id.lblDoorPhone);
            eDoorPhone = FindViewById<EditText>(Resource.Id.eDoorPhone);
            lblCommentCaption = FindViewById<TextView>(Resource.Id.lblCommentCaption);
            eComment = FindViewById<EditText>(Resource.Id.eComment);
            btnSave = FindViewById<Button>(Resource.Id.btnSave);

            Util.SetTextFont(lblLocationSettings, btnLocationSettings, btnSelect);
            Util.SetTextFont(btnList, btnMaps, btnNew);
            Util.SetTextFont(AppConfig.FieldCaptionTextBold, lblCityCaption, lblStreetCaption, lblAddressCaption, lblCommentCaption);
            Util.SetTextFont(lblCityDetail, lblStreet, lblStreetDetail, lblHome, eHome, lblHousing, eHousing, lblApartment, lblEntrance, eEntrance, lblFloor, eFloor, lblDoorPhone, eDoorPhone, eComment, btnSave);
            Util.SetTextFontBold(lblCity);

            if (AppConfig.CaptionImageBG)
                FindViewById<ImageView>(Resource.Id.imgBackground).Visibility = ViewStates.Visible;

            btnBack.Text = "Адреса".ToUpper(AppConfig.CaptionTextUpper);

            svNewContent.Click -= svNewContentClick;
            svNewContent.Click += svNewContentClick;

            btnBack.Click -= btnBackClick;
            btnBack.Click += btnBackClick;

            btnLocationSettings.Click -= btnLocationSettingsClick;
            btnLocationSettings.Click += btnLocationSettingsClick;

            btnList.SetText("Список");
            btnMaps.SetText("Карта");
            btnNew.SetText("Новый");

            btnList.Click -= btnList_Click;
            btnList.Click += btnList_Click;

            btnMaps.Click -= btnMaps_Click;
            btnMaps.Click += btnMaps_Click;

            btnNew.Click -= btnNew_Click;
            btnNew.Click += btnNew_Click;

            _isMapsReady = false;
            _isMapsCamInit = false;

            _isMapsAvailable = _mapHelper.IsMapAvailable;
            if (_isMapsAvailable)
            {
                if (!CheckMyLocationPermission())
                    RequestMyLocationPermission();
                _restoredZoom = (float)Util.GetSharedDouble("addressListMapsCameraPositionZoom", -1);
                if (_restoredZoom < 3)
                    _restoredZoom = DefaultMapStreetZoom; // default zoom

                _locationManager = new CustomLocationManager(this);
                _locationManager?.StartListener();

                var mapContainer = FindViewById<LinearLayout>(Resource.Id.vMapView);

                if (_mapHelper is MapHelperYandex)
                {
                    _mapHelper.Init(mapContainer);
                }
                else _mapHelper.Init(mapContainer);


                _mapHelper.OnReady -= mapView_OnMapViewReady;
                _mapHelper.OnReady += mapView_OnMapViewReady;
                btnSelect.Click += (a, b) => _ = OnClickButtonSelectAsync();

                btnMyLocation.Click -= btnMyLocation_Click;
                btnMyLocation.Click += btnMyLocation_Click;
                btnMyLocation.SetHidden(true);
                btnMyLocation.SetColor(AppColor.ButtonText);
            }
            else
            {
                btnMaps.SetHidden(true);
                vMaps.SetHidden(true);
                _pageNew = _pageMap;
                _pageMap = -1;
            }

            btnCity.SetScaleOnClick(() => ShowCityListDialog(async c => await OnCitySelectAsync(c)), 95);
            btnStreet.SetScaleOnClick(() => 
            {
                var city = _cityList.FirstOrDefault(c => c.Name.Equals(_newAddress.City, StringComparison.InvariantCultureIgnoreCase));
                if (city == null)
                {
                    ShowCityListDialog(c =>
                    {
                        var intent = new Intent(this, typeof(StreetListForm));
                        intent.PutExtra("paramCity", c.Serialized());
                        StartActivityForResult(intent, 0, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.from_right, Resource.Animation.hold)?.ToBundle());
                    });
                }
                else
                {
                    var intent = new Intent(this, typeof(StreetListForm));
                    intent.PutExtra("paramCity", city.Serialized());
                    StartActivityForResult(intent, 0, ActivityOptions.MakeCustomAnimation(this, Resource.Animation.from_right, Resource.Animation.hold)?.ToBundle());
                }
            }, 95);
            btnSave.Click += (a, b) => BtnSaveClick();
            eComment.SetVisible(!AppConfig.AddressCommentHidden, true);
            lblCommentCaption.SetVisible(eComment.IsVisible(), true);

            eHome.FocusChange -= OnMyFocusChange;
            eHome.FocusChange += OnMyFocusChange;

            eHousing.FocusChange -= OnMyFocusChange;
            eHousing.FocusChange += OnMyFocusChange;

            eApartment.FocusChange -= OnMyFocusChange;
            eApartment.FocusChange += OnMyFocusChange;

            eFloor.FocusChange -= OnMyFocusChange;
            eFloor.FocusChange += OnMyFocusChange;

            eEntrance.FocusChange -= OnMyFocusChange;
            eEntrance.FocusChange += OnMyFocusChange;

            eDoorPhone.FocusChange -= OnMyFocusChange;
            eDoorPhone.FocusChange += OnMyFocusChange;

            eComment.FocusChange -= OnOtherFocusChange;
            eComment.FocusChange += OnOtherFocusChange;

            await OnCreateViewAsync();
            _self = this;

            void svNewContentClick(object sender, EventArgs e)
            {
                Util.HideKeyboard(this);
                svNewContent.FindFocus()?.ClearFocus();
            }

            void btnBackClick(object sender, EventArgs e) => CloseForm();

            void btnLocationSettingsClick(object sender, EventArgs e)
            {
                var intent = new Intent(Settings.ActionApplicationDetailsSettings);
                intent.AddCategory(Intent.CategoryDefault);
                intent.SetData(Android.Net.Uri.Parse("package:" + PackageName));
                StartActivity(intent);
            }

            async Task OnClickButtonSelectAsync()
            {
                if (_mapHelper != null)
                    await SelectAddressOnMapAsync(new LocationInfo() { Longitude = _mapHelper.Target.Longitude, Latitude = _mapHelper.Target.Latitude });
            }

            void OnMyFocusChange(object sender, View.FocusChangeEventArgs e)
            {
                if (e.HasFocus)
                    ScrollGoDown((((sender as TextView)?.Parent as LinearLayout)?.Top ?? 0) - 10);
            }

            void OnOtherFocusChange(object sender, View.FocusChangeEventArgs e)
            {
                if (e.HasFocus)
                    ScrollGoDown(((sender as TextView)?.Top ?? 0) - 10);
            }
        }

        private bool CheckMyLocationPermission()
        {
            var checkFine = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation);
            var checkCoarse = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessCoarseLocation);

            return (checkFine == Android.Content.PM.Permission.Granted || checkCoarse == Android.Content.PM.Permission.Granted);
        }

        private void RequestMyLocationPermission()
        {
            ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation }, 1);
        }

        private void SetMyLocationButtonVisible(bool isVisible)
        {
            btnMyLocation.SetVisible(isVisible, true);
        }

        private void btnMyLocation_Click(object sender, EventArgs e)
        {
            if (!CheckMyLocationPermission())
            {
                RequestMyLocationPermission();
                return;
            }

            var lastKnownLocation = _locationManager?.GetLastKnownLocation;
            if (lastKnownLocation != null && _mapHelper != null)
                _mapHelper.MoveCamera(lastKnownLocation.Latitude, lastKnownLocation.Longitude, DefaultMapStreetZoom, true);

            _locationManager?.StartListener();
        }

        private void mapView_OnMapViewReady(object mapView)
        {
            if (_isMapsReady)
                return;
            _isMapsReady = true;

            if (mapView != null)
            {
                var m = (View)mapView;
                m.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                m.RequestLayout();
                vMaps.AddView(m, 0);
            }

            if (_mapHelper != null)
                _mapHelper.OnUserMoveCamera -= mapHelper_OnUserMoveCamera;
            if (_mapHelper != null)
                _mapHelper.OnUserMoveCamera += mapHelper_OnUserMoveCamera;

            if (!_isMapsCamInit)
                MapsCameraInit();
        }

        private void mapHelper_OnUserMoveCamera()
        {
            if (_locationManager?.IsListener ?? false)
                _locationManager.StopListener(); // Остановка поиска, если сместили камеру, инструментами Яндекса.
        }

        private void MoveLocation(double latitude, double longitude, float? zoom = null, bool isAnimate = true)
        {
            _mapHelper?.MoveCamera(latitude, longitude, zoom, isAnimate);
        }

        private void SetAdapter()
        {
            if (lvAddress.Adapter != null)
            {
                ((AddressListAdapter)lvAddress.Adapter).OnItemClick -= OnItemClick;
                ((AddressListAdapter)lvAddress.Adapter).OnRemoveItemClick -= OnRemoveItemClick;
            }

            var adapter = new AddressListAdapter(this, _addressList);
            adapter.OnItemClick += OnItemClick;
            adapter.OnRemoveItemClick += OnRemoveItemClick;
            lvAddress.Adapter = adapter;

            lblEmptyList.SetVisible(lvAddress.Adapter == null || lvAddress.Adapter.Count == 0, true);
        }

        private void btnList_Click(object sender, EventArgs e)
        {
            _currentPage = PageList;

            btnList.Checked = true;
            btnMaps.Checked = false;
            btnNew.Checked = false;

            Util.SetTextFont(true, btnList);
            Util.SetTextFont(false, btnMaps, btnNew);

            rbSwitcher_Change(_currentPage);
        }

        private void btnMaps_Click(object sender, EventArgs e)
        {
            _currentPage = _pageMap;

            btnMaps.Checked = true;
            btnList.Checked = false;
            btnNew.Checked = false;

            Util.SetTextFont(true, btnMaps);
            Util.SetTextFont(false, btnList, btnNew);

            rbSwitcher_Change(_currentPage);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            _currentPage = _pageNew;

            btnNew.Checked = true;
            btnList.Checked = false;
            btnMaps.Checked = false;

            Util.SetTextFont(true, btnNew);
            Util.SetTextFont(false, btnList, btnMaps);

            rbSwitcher_Change(_currentPage);
        }

        private void ShowGroupListForm()
        {
            var intent = new Intent(this, typeof(TabHostForm));
            intent.PutExtra("paramShowActivity", "GroupListActivityGroup");
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
            CloseForm();
        }

        private void SelectAddress(Address address, List<AppSettings.TerminalByDepartmentType> terminalByDepartmentList, bool isChangeTerminal)
        {
            if (_ownerName == "OrderCheckoutForm")
                if (isChangeTerminal)
                {
                    ShowGroupListForm();
                    return;
                }

            var result = new Intent();
            result.PutExtra("ResultFromActivity", "AddressList");
            result.PutExtra("paramAddress", JsonConvert.SerializeObject(address));
            if (terminalByDepartmentList != null)
                result.PutExtra("paramTerminalByDepartmentList", terminalByDepartmentList.Serialized());

            SetResult(Result.Ok, result);
            CloseForm();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (_newAddress == null)
                return;

            if (resultCode != Result.Ok || data == null)
                return;

            var serialized = data.GetStringExtra("paramStreet") ?? string.Empty;
            Street street;
            try { street = serialized.DeserializeJson<Street>(); } catch { street = null; }

            if (street == null)
                return;

            OnStreetSelect(street);
        }

        private void SetFocusHome()
        {
            if (!AppConfig.AddressHomeHidden)
                RunOnUiThread(() => Util.ShowKeyboard(eHome));
        }

        private void ScrollGoDown(int top)
        {
            svNew.PostDelayed(() =>
            {
                svNew.SmoothScrollTo(0, top);
            }, 300);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_mapHelper?.IsMapAvailable ?? false)
                _mapHelper?.Start();
        }

        protected override void OnStop()
        {
            if (_mapHelper?.IsMapAvailable ?? false)
                _mapHelper?.Stop();

            base.OnStop();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (_locationManager == null)
                return;

            _locationManager.StartListener();
            btnMyLocation.SetVisible(!vLocationSettings.IsVisible(), true);
            if (_self != null)
                LocationChanged(_locationManager.GetLastKnownLocation);
        }

        protected override void OnPause()
        {
            base.OnPause();

            _locationManager?.StopListener();
        }

        protected override void OnDestroy()
        {
            if (_locationManager != null)
            {
                _locationManager.Dispose();
                _locationManager = null;
            }

            if (_isMapsAvailable)
            {
                if (_mapHelper?.CameraPosition != null)
                {
                    Util.SetSharedValue("addressListMapsCameraPositionZoom", _mapHelper?.CameraPosition?.Zoom ?? default);
                    var lastLoc = new LocationInfo() { Longitude = _mapHelper?.Target?.Longitude ?? default, Latitude = _mapHelper?.Target?.Latitude ?? default };
                    Util.SetSharedValue("addressListMapsLastLocation", lastLoc.Serialized());
                }
            }

            base.OnDestroy();
        }

        protected override bool OnBackClick()
        {
            this.SlideFromLeftToRight();
            return false;
        }

        #endregion Override methods
        private void CloseForm()
        {
            Finish();
            this.SlideFromLeftToRight();
        }

        private void ShowBusy(string message = null)
        {
            if (IsFinishing || IsDestroyed)
                return;

            _popupWaitDialog = new PopupWaitDialog(this, "", message ?? "", false);
            _popupWaitDialog.Show();
        }

        private void HideBusy()
        {
            _popupWaitDialog?.Hide();
            _popupWaitDialog = null;
        }

        private async Task OnCreateViewAsync()
        {
            Util.SetTextFont(AppConfig.CaptionTextFont, AppConfig.FontSizeFormTitle, AppConfig.CaptionTextBold, btnBack);
            btnBack.SetText("Адреса".ToUpper(AppConfig.CaptionTextUpper));

            lblEmptyList.SetText("Список адресов пуст");
            Util.SetTextColor(AppColor.ListViewBottomPanelText.IsTransparent() ? AppColor.FormTextListView : AppColor.ListViewBottomPanelText, lblLocationSettings);
            lblLocationSettings.SetText("Для определения своих координат, необходимо включить определение местоположения");
            btnLocationSettings.SetText("Включить".ToUpper());
            btnSelect.SetText("Выбрать");

            lblCityCaption.SetText("Населенный пункт".ToUpper(AppConfig.FieldCaptionTextUpper));
            lblCityDetail.SetText("Нажмите для смены населенного пункта");
            lblAddressCaption.SetText("Адрес".ToUpper(AppConfig.FieldCaptionTextUpper));
            lblHome.SetText("*Дом");
            eHome.SetHint("Введите текст...");
            lblHousing.SetText("Корпус");
            eHousing.SetHint("Введите текст...");
            lblApartment.SetText("Кв./Офис");
            eApartment.SetHint("Введите текст...");
            lblEntrance.SetText("Подъезд");
            eEntrance.SetHint("Введите текст...");
            lblFloor.SetText("Этаж");
            eFloor.SetHint("Введите текст...");
            lblDoorPhone.SetText("Домофон");
            eDoorPhone.SetHint("Введите текст...");
            lblCommentCaption.SetText("Дополнительная информация".ToUpper(AppConfig.FieldCaptionTextUpper));
            eComment.SetHint("Введите текст...");
            btnSave.SetText("Сохранить".ToUpper());

            Util.SetTextFont(AppConfig.FontSizeButtonListCell, lblLocationSettings);
            Util.SetTextFont(AppConfig.FontSizeButtonListCell, btnLocationSettings);

            vHome.SetVisible(!AppConfig.AddressHomeHidden, true);
            eHome.SetText(AppConfig.AddressHomeHidden ? 1.ToString() : string.Empty);
            vHousing.SetVisible(!AppConfig.AddressHousingHidden, true);
            eHousing.SetText(string.Empty);
            vEntrance.SetVisible(!AppConfig.AddressEntranceHidden, true);
            eEntrance.SetText(string.Empty);
            vFloor.SetVisible(!AppConfig.AddressFloorHidden, true);
            eFloor.SetText(string.Empty);
            vApartment.SetVisible(!AppConfig.AddressApartmentHidden, true);
            eApartment.SetText(string.Empty);
            vDoorPhone.SetVisible(!AppConfig.AddressDoorPhoneHidden, true);
            eDoorPhone.SetText(string.Empty);
            lblAddressCaption.SetHidden(true);

            switch (_configExternal.AddressListFormPageDefault)
            {
                case ConfigExternal.AddressListFormPageDefaultType.List:
                    _currentPage = PageList;
                    break;

                case ConfigExternal.AddressListFormPageDefaultType.Maps:
                    _currentPage = _isMapsAvailable ? _pageMap : _pageNew;
                    break;

                case ConfigExternal.AddressListFormPageDefaultType.New:
                    _currentPage = _pageNew;
                    break;

                case ConfigExternal.AddressListFormPageDefaultType.Auto:
                default:
                    if (_isMapsAvailable)
                        _currentPage = _pageMap;
                    else
                        _currentPage = (_addressList != null && _addressList.Count > 0) ? PageList : _pageNew;
                    break;
            }
            ChangeSwitcher(_currentPage);

            if (_locationManager != null)
                _locationManager.LocationChanged -= LocationChanged;
            if (_locationManager != null)
                _locationManager.LocationChanged += LocationChanged;

            _cityList = await DatabaseHelper.GetCityListAsync();
            if (AppSettings.IsRegionMulti)
            {
                _cityList.Sort((x, y) =>
                {
                    var xRegion = x.Region?.Trim() ?? string.Empty;
                    var yRegion = y.Region?.Trim() ?? string.Empty;
                    var currentRegion = AppSettings.Region?.Trim() ?? string.Empty;
                    var nameX = x.Name?.Trim() ?? string.Empty;
                    var nameY = y.Name?.Trim() ?? string.Empty;

                    // Приоритет по городам, присутствующим на терминалах
                    var xInTerminalRegion = xRegion.Equals(currentRegion, StringComparison.InvariantCultureIgnoreCase);
                    var yInTerminalRegion = yRegion.Equals(currentRegion, StringComparison.InvariantCultureIgnoreCase);

                    if (xInTerminalRegion && !yInTerminalRegion)
                        return -1;
                    if (!xInTerminalRegion && yInTerminalRegion)
                        return 1;

                    var compare = string.Compare(nameX, nameY, StringComparison.Ordinal);
                    if (compare == 0)
                        return x.GetHashCode().CompareTo(y.GetHashCode());

                    return compare;
                });

                if (!(_cityList.Find((c) => c.Alias.Equals(AppSettings.CityAlias, StringComparison.InvariantCultureIgnoreCase))?.Region
                    ?.Equals(AppSettings.Region, StringComparison.InvariantCultureIgnoreCase) ?? false))
                    AppSettings.UpdateCity(_cityList.First().Name, _cityList.First().Alias);
            }
            _newAddress.City = AppSettings.CityName;
            _newAddress.CityAlias = AppSettings.CityAlias;

            UpdateCity(_newAddress.CityAlias);
            await UpdateAddressListAsync();

            _streetList = await DatabaseHelper.GetStreetListByCityAsync(AppSettings.CityName);
            if (_streetList.Count == 1)
            {
                if (AppConfig.AddressStreetHidden)
                    vStreet.SetHidden(true);

                _newAddress.StreetId = _streetList.First().Id;
                _newAddress.Street = _streetList.First().Name;
                UpdateStreet(_newAddress.StreetId.Value, _newAddress.Street);

                if (_currentPage == _pageNew && vHome.IsVisible() && eHome.GetText().IsNull())
                    SetFocusHome();
            }
            else
                UpdateStreet();
        }

        private async Task UpdateAddressListAsync()
        {
            _addressList = await DatabaseHelper.GetAddressListAsync();
            if (AppSettings.IsRegionMulti)
            {
                var cityRegionList = _cityList.Where(c => string.Equals(c.Region, AppSettings.Region)).Select(c => c.Name.ToLower()).ToList();
                _addressList.Sort((x, y) =>
                {
                    // Приоритет адресов принадлежащих терриитории доставки
                    var sortBy = cityRegionList.Contains(y.City.ToLower()).CompareTo(cityRegionList.Contains(x.City.ToLower()));
                    return sortBy == 0 ? string.Compare(x.Name, y.Name, StringComparison.Ordinal) : sortBy;
                });
            }

            // Костыль icon не загружается, наверное плохо сохраняется изменение свойств
            await Task.Delay(300);
            SetAdapter();
        }

        private void ShowCityListDialog(Action<City> callbackOk)
        {
            var currentCityIndex = _cityList.FindIndex(x => x.Alias.Equals(AppSettings.CityAlias, StringComparison.InvariantCultureIgnoreCase));
            var menu = new PopupMenuListDialog(this, "Выберите город", _cityList.Select(x => x.Alias).ToList(), currentCityIndex);
            menu.OnItemClick += index => callbackOk?.Invoke(index >= _cityList.Count ? null : _cityList[index]);
            menu.ShowCancel = true;
            menu.Show();
        }

        private void UpdateCity(string cityAlias)
        {
            lblCity.SetText(cityAlias);
        }

        private void UpdateStreet(Guid? streetId, string streetName)
        {
            if (streetId == null && streetName.IsNull())
            {
                lblStreetCaption.SetText("Улица".ToUpper(AppConfig.FieldCaptionTextUpper));
                lblStreet.SetText("Улица не выбрана");
                lblStreet.SetTextColor(_configExternal.AddressCheckCityOnMap ? AppColor.WarningText : AppColor.FormText);
                lblStreetDetail.SetText("Нажмите для выбора улицы");
            }
            else
            {
                lblStreet.SetText(streetName);
                lblStreet.SetTextColor(AppColor.FormText);
            }
        }

        private void UpdateStreet()
        {
            UpdateStreet(null, string.Empty);
        }

        private void ChangeSwitcher(int index)
        {
            if (index == PageList)
                btnList_Click(btnList, null);

            if (index == _pageMap)
                btnMaps_Click(btnMaps, null);

            if (index == _pageNew)
                btnNew_Click(btnNew, null);
        }

        private void rbSwitcher_Change(int index)
        {
            if (index == _pageMap)
            {
                vMaps.SetVisible(true, true);
                vList.SetHidden(true);
                vNew.SetHidden(true);
            }
            else if (index == PageList)
            {
                vList.SetVisible(true, true);
                vMaps.SetHidden(true);
                vNew.SetHidden(true);
            }
            else if (index == _pageNew)
            {
                vNew.SetVisible(true, true);
                vMaps.SetHidden(true);
                vList.SetHidden(true);
            }

            vLocationSettings.SetVisible(_locationManager != null && !_locationManager.IsAvailable, true);
            SetMyLocationButtonVisible(!vLocationSettings.IsVisible());
        }

        private void MapsCameraInit()
        {
            if (!_isMapsReady)
                return;

            if (_locationManager?.GetLastKnownLocation != null)
                MoveLocation(_locationManager.GetLastKnownLocation.Latitude, _locationManager.GetLastKnownLocation.Longitude, _restoredZoom, false);
            else
            {
                var location = AppSettings.OrganizationInfo;
                if (location.LocationMain != null)
                    MoveLocation(location.LocationMain.Latitude, location.LocationMain.Longitude, _restoredZoom, false);
            }

            _isMapsCamInit = true;
        }

        private void LocationChanged(LocationInfo location)
        {
            vLocationSettings.SetVisible(_locationManager != null && !_locationManager.IsAvailable, true);
            SetMyLocationButtonVisible(!vLocationSettings.IsVisible());

            if (_isMapsCamInit) // связка с ожиданием инициализации карт и доступностью GPS
            {
                var lastLocation = _locationManager?.GetLastKnownLocation;
                if (lastLocation != null)
                {
                    var mapLocation = new LocationInfo()
                    {
                        Latitude = Math.Round(_mapHelper?.CameraPosition?.Latitude ?? default(double), 6),
                        Longitude = Math.Round(_mapHelper?.CameraPosition?.Longitude ?? default(double), 6)
                    };
                    var roundLocation = new LocationInfo()
                    {
                        Latitude = Math.Round(lastLocation.Latitude, 6),
                        Longitude = Math.Round(lastLocation.Longitude, 6)
                    };

                    if (mapLocation != roundLocation)
                        MoveLocation(lastLocation.Latitude, lastLocation.Longitude);
                }
            }
        }

        #region Action methods

        private async Task OnCitySelectAsync(City city, bool isUpdateStreet = true)
        {
            if (city == null)
                return;

            if (_newAddress.City != city.Name || _newAddress.CityAlias != city.Alias)
                _newAddress.Location = null; // сбрасываем координаты при смене города

            _newAddress.City = city.Name;
            _newAddress.CityAlias = city.Alias;
            AppSettings.UpdateCity(_newAddress.City, _newAddress.CityAlias);
            UpdateCity(_newAddress.CityAlias);

            if (!isUpdateStreet)
                return;

            _streetList = await DatabaseHelper.GetStreetListByCityAsync(city.Name);
            if (_streetList.Count > 1)
            {
                _newAddress.StreetId = null;
                _newAddress.Street = null;
                UpdateStreet();
                return;
            }
            else if (_streetList.Count > 0)
            {
                _newAddress.StreetId = _streetList.First().Id;
                _newAddress.Street = _streetList.First().Name;
                UpdateStreet(_newAddress.StreetId.Value, _newAddress.Street);
            }

            if (AppConfig.AddressStreetHidden)
                vStreet.SetHidden(true);
            else SetFocusHome();
        }

        private async void OnStreetSelect(Street street)
        {
            if (street == null || _newAddress == null)
                return;

            if (_newAddress.StreetId != street.Id || !(_newAddress.Street ?? string.Empty).Equals(street.Name ?? string.Empty))
                _newAddress.Location = null; // сбрасываем координаты при смене улицы

            _newAddress.StreetId = street.Id;
            _newAddress.Street = street.Name;
            UpdateStreet(_newAddress.StreetId.Value, _newAddress.Street);

            var city = _cityList.FirstOrDefault(c => c.Id == street.CityId);
            if (city != null)
                await OnCitySelectAsync(city, false);

            if (vHome.IsVisible() && eHome.GetText().IsNull())
                SetFocusHome();
        }

        private async void OnItemClick(Guid id)
        {
            if (_clickItem)
                return;

            _clickItem = true;
            try
            {
                var address = _addressList.Find(a => a.LocalId == id);
                if (address != null)
                {
                    List<AppSettings.TerminalByDepartmentType> terminalByDepartmentList = null;
                    if (_isConfirmNeed)
                    {
                        var confirm = await ConfirmAddressAsync(address);
                        if ((terminalByDepartmentList = confirm.terminalByDepartmentList) == null)
                        {
                            new PopupSimpleDialog(this, "Адрес доставки", confirm.message ?? "Доставка по данному адресу не осуществляется", "OK", string.Empty, string.Empty).Show();
                            return;
                        }
                    }

                    await ConfirmAddressSelectAsync(address, terminalByDepartmentList, false);
                }
            }
            finally
            {
                await Task.Delay(1500);
                _clickItem = false;
            }
        }

        private async void OnRemoveItemClick(Guid id)
        {
            Util.VibrateHeavy(this);
            var address = _addressList.Find(a => a.LocalId == id);
            if (address == null)
                return;

            _addressList.RemoveAll(x => x.LocalId == address.LocalId);
            await DatabaseHelper.SaveAddressListAsync(_addressList);

            await UpdateAddressListAsync();
        }

        private void ShowGeocodingFail(string message, bool isOpenNewAddress = false)
        {
            var alertDialog = new PopupSimpleDialog(this, "Адрес доставки", message, "OK", isOpenNewAddress ? "Отмена" : string.Empty, string.Empty);
            alertDialog.OkClick -= OkClick;
            alertDialog.OkClick += OkClick;
            alertDialog.Show();

            void OkClick()
            {
                if (isOpenNewAddress)
                {
                    ChangeSwitcher(_pageNew);
                    rbSwitcher_Change(_pageNew);
                }
            }
        }

        private async Task SelectAddressOnMapAsync(LocationInfo location)
        {
            ShowBusy();
            var result = await GetAddressByLocationAsync(location);
            HideBusy();
            if (result.address == null)
            {
                ShowGeocodingFail(result.message ?? "Мы не смогли распознать ваш адрес. Пожалуйста, введите адрес вручную", true);
                return;
            }

            var menuList = new List<string>
            {
                "Выбрать"
            };
            var address = _addressList.FirstOrDefault(a => a.Equals(result.address));
            if (address != null)
                menuList.Add("Изменить");
            else address = result.address;
            menuList.Add("Отмена");

            var menu = new PopupMenuListDialog(this, "Адрес доставки\n" + address.GetName(true, true), menuList);
            menu.OnItemClick += OnItemClick;
            menu.Show();

            async void OnItemClick(int index)
            {
                if (index >= menuList.Count - 1)
                    return;

                _newAddress = address;
                if (menuList.Count == 3 && index == 0)
                {
                    List<AppSettings.TerminalByDepartmentType> terminalByDepartmentList = null;
                    if (_isConfirmNeed)
                        if ((terminalByDepartmentList = (await ConfirmAddressAsync(_newAddress)).terminalByDepartmentList) == null)
                        {
                            new PopupSimpleDialog(this, "Адрес доставки", result.message ?? "Доставка по данному адресу не осуществляется", "OK", string.Empty, string.Empty).Show();
                            return;
                        }

                    await ConfirmAddressSelectAsync(_newAddress, terminalByDepartmentList, true);
                }
                else
                    SwitchAddressNewPage(_newAddress);
            }
        }

        private void SwitchAddressNewPage(Address address)
        {
            UpdateCity(address.CityAlias);
            UpdateStreet(address.StreetId, address.Street);
            eHome.SetText(address.Home);
            eHousing.SetText(address.Housing);
            eApartment.SetText(address.Apartment);
            eEntrance.SetText(address.Entrance);
            eFloor.SetText(address.Floor);
            eDoorPhone.SetText(address.DoorPhone);

            _currentPage = _pageNew;
            ChangeSwitcher(_currentPage);
        }

        private async Task<(string message, Address address)> GetAddressByLocationAsync(LocationInfo location)
        {
            var response = await ApiDeliveryWorker.GetAddressByLocation(location.Longitude, location.Latitude);
            var result = response;
            if (result?.Address == null || result.ErrorCode == ApiDeliveryWorker.ErrorCode.Error)
                return (result?.DisplayMessage, null);

            if (result.Address.City.IsNull())
                return (null, null);

            var address = new Address()
            {
                LocalId = Guid.NewGuid(),
                City = result.Address.City,
                CityAlias = result.Address.City,
                Street = result.Address.Street,
                Home = result.Address.Home,
                Housing = result.Address.Housing,
                Location = location
            };

            if (_cityList == null)
                _cityList = await DatabaseHelper.GetCityListAsync();

            var city = _cityList.FirstOrDefault(c => c.Name.Equals(result.Address.City, StringComparison.InvariantCultureIgnoreCase));
            if (city == null && _configExternal.AddressCheckCityOnMap)
                return (null, null);

            if (result.Address.Street.IsNotNull())
            {
                address.Street = result.Address.Street;

                if (city != null)
                {
                    var streetListByCity = await DatabaseHelper.GetStreetListByCityAsync(city.Id);
                    var street = streetListByCity?.FirstOrDefault(x => x.Name == result.Address.Street);
                    if (street != null)
                        address.StreetId = street.Id;
                }
            }

            return (null, address);
        }

        private async Task SaveAddressAsync(Address address)
        {
            if (AppConfig.External.SaveAddressDisable)
                return;

            var pos = _addressList.FindIndex(x => x.LocalId == address.LocalId);
            if (pos < 0)
            {
                pos = _addressList.FindIndex(a => a.Equals(address));
                if (pos < 0)
                    _addressList.Add(address);
                else
                    address.LocalId = _addressList[pos].LocalId;
            }
            else
                _addressList[pos] = address;

            await DatabaseHelper.SaveAddressListAsync(_addressList);
        }

        private void ShowRegionChangePopup(Action callback)
        {
            var alertDialog = new PopupSimpleDialog(this, "Адрес доставки",
                "При смене региона корзина будет очищена. Вы хотите продолжить?",
                "Да", "Нет", string.Empty);
            alertDialog.OkClick += () => callback?.Invoke();
            alertDialog.Show();
        }

        private void ShowOrderTypeChangePopup(Action callback)
        {
            var alertDialog = new PopupSimpleDialog(this, "Адрес доставки",
                "При смене типа заказа или изменении адреса корзина будет очищена. Вы хотите продолжить?",
                "Да", "Нет", string.Empty);
            alertDialog.OkClick += () => callback?.Invoke();
            alertDialog.Show();
        }

        private static async Task UpdateRegionAsync(string region)
        {
            await AppSettings.UpdateRegion(region);
            AppDelegate.Sender?.RaiseEventRegionChanged();
        }

        private static async Task ClearBasketAsync()
        {
            await DatabaseHelper.ClearBasketAsync();
            AppDelegate.Sender?.RaiseEventChangeBasket();
        }

        private async Task ConfirmAddressSelectAsync(Address address, List<AppSettings.TerminalByDepartmentType> terminalByDepartmentList, bool isSave)
        {
            var needClearBasket = false;
            List<string> regionList = null;

            if (AppSettings.IsRegionMulti)
            {
                regionList = await GetRegionListAsync(address, terminalByDepartmentList?.Select(t => t.TerminalId).Distinct().ToList());

                if (regionList == null || regionList.Count == 0)
                {
                    ShowGeocodingFail("Заказ не может быть доставлен по указанному адресу");
                    return;
                }

                needClearBasket = !regionList.Contains(AppSettings.Region, StringComparer.InvariantCultureIgnoreCase);
            }

            async Task Start(bool isChangeTerminal)
            {
                AppSettings.UpdateCity(address.City, address.CityAlias);
                if (isSave)
                    await SaveAddressAsync(address);

                SelectAddress(address, terminalByDepartmentList, isChangeTerminal);
            }

            if (needClearBasket)
            {
                if (AppSettings.BasketCount > 0)
                {
                    ShowRegionChangePopup(async () =>
                    {
                        await UpdateRegionAsync(regionList.First()); // меняем региона
                        await ClearBasketAsync(); // корзину чистим
                        await Start(true);
                    });
                    return;
                }

                await UpdateRegionAsync(regionList.First());
                await ClearBasketAsync();
            }
            else if (_configExternal.OrderTypeRequired)
            {
                if (AppSettings.OrderTypeActive != OrderTypeEnum.None && AppSettings.OrderTypeActive != OrderTypeEnum.Delivery && AppSettings.BasketCount > 0)
                {
                    ShowOrderTypeChangePopup(async () =>
                    {
                        await ClearBasketAsync(); // корзину чистим
                        await Start(true);
                    });
                    return;
                }

                var chkTerminalIdByDepartment = AppSettings.ChkTerminalIdByDepartment.Serialized();
                var terminalIdByDepartment = terminalByDepartmentList.Serialized();
                if (chkTerminalIdByDepartment != terminalIdByDepartment && AppSettings.BasketCount > 0)
                {
                    ShowOrderTypeChangePopup(async () =>
                    {
                        await ClearBasketAsync(); // корзину чистим
                        await Start(true);
                    });
                    return;
                }
            }

            await Start(false);
        }

        private async Task<List<string>> GetRegionListAsync(Address address, List<Guid> terminalIdList)
        {
            ShowBusy("Проверяем адрес");
            try
            {
                if (terminalIdList != null && terminalIdList.Count > 0)
                    return (await DatabaseHelper.GetTerminalListAsync()).Where(t => terminalIdList.Contains(t.Id)).SelectMany(t => t.RegionList ?? new List<string>()).Distinct().ToList();

                var result = await ApiDeliveryWorker.CheckAddressAsync(address);
                if (result != null && result.ErrorCode == ApiDeliveryWorker.ErrorCode.Success)
                    if (result.AllowedItems?.Count > 0)
                    {
                        terminalIdList = result.AllowedItems.Select(t => t.TerminalId).ToList();
                        return (await DatabaseHelper.GetTerminalListAsync())
                            .Where(t => terminalIdList.Contains(t.Id) && t.RegionList != null).SelectMany(t => t.RegionList ?? new List<string>()).Distinct().ToList();
                    }
            }
            finally
            {
                HideBusy();
            }

            return new List<string>();
        }

        private async Task<(string message, List<AppSettings.TerminalByDepartmentType> terminalByDepartmentList)> ConfirmAddressAsync(Address address)
        {
            var terminalByDepartmentList = new List<AppSettings.TerminalByDepartmentType>();
            var message = string.Empty;

            ShowBusy("Проверяем адрес");
            try
            {
                //Проверка подразделений
                var departmentList = await DatabaseHelper.GetDepartmentListAsync();

                var result = default(CheckCreateOrderResult);

                //Проверка адреса с разными подразделениями...
                var terminalList = await DatabaseHelper.GetTerminalListAsync();
                var stopDepartmentList = await DatabaseHelper.GetStopListByTerminalAsync();

                var originalOrderRequest = new OrderRequest()
                {
                    RequestSource = Enum.GetName(typeof(RequestSourceEnum), RequestSourceEnum.Address),
                    Order = new Order()
                    {
                        OrderType = OrderType.DeliveryOrder,
                        Address = address,
                        Items = new List<OrderItem>()
                    },
                    Customer = new Customer()
                    {
                        Phone = AppSettings.OwnerPhone,
                        Name = AppSettings.OwnerName,
                        Id = AppSettings.BonusSystem.CustomerId,
                    }
                };
                originalOrderRequest.Order.Phone = originalOrderRequest.Customer.Phone;

                foreach (var department in departmentList)
                {
                    var terminalDepartmentList = terminalList?.Where(t => t.DepartmentIdList == null || t.DepartmentIdList.Exists(d => d == department.Id)).ToList();
                    if (terminalDepartmentList == null || terminalDepartmentList.Count == 0)
                        continue;

                    var currentStopDepartmentList = stopDepartmentList.Where(s => terminalDepartmentList.Exists(t => t.Id == s.TerminalId)).ToList();

                    //Выбираем блюдо из текущего подразделения, которое можно заказывать и его цена ненулевая...
                    var product = (await DatabaseHelper.GetProductListByDepartmentAsync(null, department.Id, OrderTypeEnum.Delivery))?.
                        Where(x => x.ProhibitedToSaleOn == null || !x.ProhibitedToSaleOn.Exists(ps => terminalDepartmentList.Exists(t => t.Id == ps.TerminalId))).
                        Where(p => !currentStopDepartmentList.Exists(s => s.ProductId == p.Id)).
                        FirstOrDefault(p => p.Price > 0 ? true : (p.DifferentPricesOn?.FirstOrDefault(dp =>
                        {
                            return dp.Price > 0 && terminalDepartmentList.Exists(d => d.Id == dp.TerminalId);
                        })?.Price ?? 0) > 0);

                    var price = product == null ? 0 : product.Price > 0 ? product.Price : (product.DifferentPricesOn?.FirstOrDefault(dp =>
                    {
                        return dp.Price > 0 && terminalDepartmentList.Exists(d => d.Id == dp.TerminalId);
                    })?.Price ?? 0);

                    //Если в меню текущего подразделения нет еды для оформления заказа - переходим к следующему подразделению...
                    if (product == null || price == 0)
                        continue;

                    //Товарная позиция каждого адреса строится на первом товаре из первого подразделения...
                    var orderRequest = originalOrderRequest;
                    orderRequest.Order.Items.Clear();
                    orderRequest.Order.Items.Add(new OrderItem()
                    {
                        Id = product.Id,
                        Amount = 1000,
                        Sum = price * 1000
                    });

                    //Дополнительная информация...
                    orderRequest.TraceData = new { Department = new { department.Id, department.Name }, Terminals = terminalDepartmentList.Select(x => new { x.Id, x.Name }) }.Serialized();

                    if (_ctSource != null)
                    {
                        await _ctSource.CancelAsync();
                        _ctSource = null;
                    }

                    _ctSource = new CancellationTokenSource();
                    try
                    {
                        result = await ApiDeliveryWorker.CheckCreateOrderAsync(orderRequest, _ctSource.Token);
                    }
                    catch
                    {
                        result = null;
                    }
                    _ctSource = null;

                    //Если адрес принадлежит терминалу к текущему подразделению и нет сообщения о том, что доставка в этот адрес - запрещена...
                    if (result?.DeliveryRestriction?.DeliveryTerminalId != null && result.Problem.IsNull() &&
                        terminalDepartmentList.Any(x => x.Id == result.DeliveryRestriction.DeliveryTerminalId && x.OrderTypeList.Any(y => y == OrderTypeEnum.Delivery)))
                    {
                        terminalByDepartmentList.Add(new AppSettings.TerminalByDepartmentType()
                        {
                            DepartmentId = department.Id,
                            TerminalId = result.DeliveryRestriction.DeliveryTerminalId.Value
                        });
                    }
                    else if (message.IsNull())
                    {
                        if (result?.Problem != null && result.Problem.IsNotNull())
                            message = result.Problem;
                    }
                }
            }
            finally
            {
                HideBusy();
            }

            if (terminalByDepartmentList.Count > 0)
                return (null, terminalByDepartmentList);

            return message.IsNotNull() ? (message, null) : (null, null);
        }

        private void InitializeAddress()
        {
            if (_newAddress.LocalId == Guid.Empty)
                _newAddress.LocalId = Guid.NewGuid();

            _newAddress.Home = eHome.Text;
            _newAddress.Housing = eHousing.Text;
            _newAddress.Apartment = eApartment.Text;
            _newAddress.Entrance = eEntrance.Text;
            _newAddress.Floor = eFloor.Text;
            _newAddress.DoorPhone = eDoorPhone.Text;
            _newAddress.Comment = eComment.Text;
        }

        private bool CheckForm()
        {
            if (_configExternal.AddressCheckCityOnMap && _newAddress.Street.IsNull())

            {
                Util.ToastShow("Необходимо выбрать улицу", 0, this);
                return false;
            }

            if (string.IsNullOrEmpty(eHome.Text))
            {
                Util.ToastShow("Необходимо ввести № дома", 0, this);
                return false;
            }

            return true;
        }

        private async void BtnSaveClick()
        {
            if (!CheckForm())
                return;

            InitializeAddress();
            Util.HideKeyboard(this);

            List<AppSettings.TerminalByDepartmentType> terminalByDepartmentList = null;
            if (_configExternal.OrderTypeRequired)
            {
                var confirm = await ConfirmAddressAsync(_newAddress);
                if ((terminalByDepartmentList = confirm.terminalByDepartmentList) == null)
                {
                    new PopupSimpleDialog(this, "Адрес доставки", confirm.message ?? "Доставка по данному адресу не осуществляется", "OK", string.Empty, string.Empty).Show();
                    return;
                }
            }

            await ConfirmAddressSelectAsync(_newAddress, terminalByDepartmentList, true);
        }
        #endregion Action methods
    }
}
#endif
