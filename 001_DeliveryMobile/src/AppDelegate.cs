/*
 * Serves as the Android application object and a process-wide hub: the static Sender lets other
 * code reach one instance that owns lazily created order-creation and online-payment flows, plain
 * notification events, and server-backed refreshes of the locally stored order history, order
 * archive and loyalty calculation. Order creation and online payment follow one pattern: a first
 * request, a saved state for resuming after a restart, then delayed status polls bounded by an
 * overall flow timer, with each status change reported through an event. History refresh and
 * archive download keep a status field that blocks a second run while one is Processing, while the
 * loyalty calculation cancels an older run when a newer one starts. An activity lifecycle listener
 * sends the app back to StartForm when it returns from background after a configured idle time.
 */
#region using

using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Hardware;
using Android.Util;
using Firebase.Analytics;
using Java.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using DeliveryMobile.Extensions;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Android.Graphics;

#endregion

namespace DeliveryMobile
{
    /// <summary>
    /// Marks this class as the process's Application subclass, with Debuggable set to false.
    /// </summary>
    [Application(Debuggable = false)]
    public class AppDelegate: Application
    {
        /// <summary>
        /// Kept so that OnTerminate can unregister the same callback instance that OnCreate
        /// registered.
        /// </summary>
        private AppLifecycleCallbacks _lifeCycleCallbacks;
        /// <summary>
        /// Created on first access through OnlinePay and kept for the process lifetime, so every
        /// screen shares one payment flow and its timers.
        /// </summary>
        private OnlinePaySpace _onlinePay;
        /// <summary>
        /// Created on first access through Order and kept for the process lifetime, so every screen
        /// shares one order-creation flow and its timers.
        /// </summary>
        private OrderSpace _order;
        
        /// <summary>
        /// Set in the constructor, before OnCreate runs; the nested OrderSpace reaches the basket,
        /// order type and order change events through it.
        /// </summary>
        public static AppDelegate Sender { get; private set; }
        public static global::Firebase.Analytics.FirebaseAnalytics FirebaseInstance { get; set; }
         
        public string AccessToken;
        public int AccessTokenVersion;         // для определения новый credentials (after re-registration)
        public DateTime AccessTokenExpired;
     
        /// <summary>
        /// Only read in this file, by OnActivityStarted. If it is never assigned it stays
        /// DateTime.MinValue, so the elapsed time is enormous and any return from background passes
        /// the timeout test.
        /// </summary>
        public static DateTime SessionStart;

        /// <summary>
        /// _changeOrderStatus and _changeOrderId record the last order change that was raised, so a
        /// screen that subscribes late can still read the current status.
        /// </summary>
        private AppProcessStatusType _changeOrderStatus;
        private Guid _changeOrderId;
        /// <summary>
        /// While this is Processing, UpdateAllOrderAsync returns false at once.
        /// RaiseEventHistoryUpdatingComplete sets it back to Success.
        /// </summary>
        private AppProcessStatusType _changeHistoryUpdatingStatus;
        /// <summary>
        /// While this is Processing, DownloadArchiveAsync returns without doing anything.
        /// RaiseEventArchiveLoadingComplete sets it back to Success.
        /// </summary>
        private AppProcessStatusType _archiveLoadingStatus;
        private AppProcessStatusType _calculateOrderLoyaltyStatus;
        /// <summary>
        /// Belongs to the loyalty calculation now running. A new CalculateOrderLoyalty call cancels
        /// it, and the field is cleared when a run finishes or fails.
        /// </summary>
        private System.Threading.CancellationTokenSource _tokenOrderLoyalty;

        /// <summary>
        /// Android calls this constructor with a JNI handle; storing Sender here makes the instance
        /// reachable before any activity starts.
        /// </summary>
        public AppDelegate(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Sender = this;
        }

        /// <summary>
        /// Registers the lifecycle listener once per process, so every activity start and stop is
        /// seen by the background or restart logic.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            _lifeCycleCallbacks = new AppLifecycleCallbacks();
            RegisterActivityLifecycleCallbacks(_lifeCycleCallbacks);
        }
        
          /// <summary>
          /// Unregisters the listener and drops the reference, so a second OnTerminate does
          /// nothing.
          /// </summary>
          public override void OnTerminate()
        {
            base.OnTerminate();
            if (_lifeCycleCallbacks != null)
            {
                UnregisterActivityLifecycleCallbacks(_lifeCycleCallbacks);
                _lifeCycleCallbacks = null;
            }
        }
        
        /// <summary>
        /// Decides whether a return from background may restart the app, and restarts it only when
        /// all three guards pass.
        /// </summary>
        private static void CheckAndRestartApp(Activity currentActivity)
        {
            // Restarting is skipped while an OnlinePayForm is in front, so a bank payment screen
            // is not torn down.
            if (currentActivity == null || currentActivity is OnlinePayForm) 
                return;
            
            // Without an initialised database the start screen cannot be rebuilt, so the app is
            // left as it is.
            if (!AppSettings.DbIsInit)
                return;

            // The StartForm instance is used only for its runtime type. If it cannot be created,
            // no restart happens.
            if (GetActivityInstance(typeof(StartForm)) is not StartForm startActivity)
                return;

            RestartApp(currentActivity, startActivity);
        }
        
        /// <summary>
        /// Any exception from Activator.CreateInstance, for example when the type has no public
        /// parameterless constructor, becomes null, and callers treat null as "do not restart".
        /// </summary>
        private static Activity GetActivityInstance(Type activityType)
        {
            try
            {
                return (Activity)Activator.CreateInstance(activityType);
            }
            catch
            {
                return null;
            }
        }
        
        /// <summary>
        /// Builds an explicit intent from the current activity to StartForm; either argument being
        /// null makes this a no-op.
        /// </summary>
        private static void RestartApp(Activity currentActivity, Activity startActivity)
        {
            if (currentActivity == null || startActivity == null)
                return;
            
            var intent = new Intent(currentActivity, startActivity.GetType());
            // NewTask together with ClearTask wipes the existing task back stack, so StartForm
            // becomes the only activity and the back button cannot return to stale screens.
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.ClearTask);
            currentActivity.StartActivity(intent);
        }        
        
        /// <summary>
        /// Tracks when the app goes to background and checks, on the next activity start, whether a
        /// restart is due; only the stopped and started callbacks do any work.
        /// </summary>
        public class AppLifecycleCallbacks : Java.Lang.Object, IActivityLifecycleCallbacks
        {
            /// <summary>
            /// Set when an activity stops and the app's process is no longer in the foreground.
            /// Cleared on the next activity start, so the timeout test runs once for each return
            /// from background.
            /// </summary>
            private bool _wasInBackground;

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
            }

            public void OnActivityDestroyed(Activity activity)
            {
            }

            public void OnActivityPaused(Activity activity)
            {
            }

            /// <summary>
            /// An activity stopping while another of the app's activities is shown keeps the
            /// process in the foreground, so navigating between screens does not count as going to
            /// background.
            /// </summary>
            public void OnActivityStopped(Activity activity)
            {
                if (!IsActivityVisible())
                    _wasInBackground = true;
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
            }

            /// <summary>
            /// Returns at once unless the app was in background, so ordinary screen changes never
            /// trigger a restart.
            /// </summary>
            public void OnActivityStarted(Activity activity)
            {
                if (!_wasInBackground)
                    return;

                _wasInBackground = false;

                // The timeout is in minutes, with 60 used when AppConfig.External is null. For
                // example, with a 60-minute timeout and 65 minutes since SessionStart, 65 > 60 and
                // the restart check runs; at 30 minutes nothing happens.
                if ((DateTime.Now - SessionStart).TotalMinutes > (AppConfig.External?.RestartAppTimeout ?? 60))
                {
                    CheckAndRestartApp(activity);
                }
            }

            public void OnActivityResumed(Activity activity)
            {
            }

            /// <summary>
            /// Asks ActivityManager for the running processes and reports whether this package's
            /// process has Foreground importance.
            /// </summary>
            private static bool IsActivityVisible()
            {
                var activityManager = (ActivityManager)Application.Context.GetSystemService(ActivityService);
                var appProcesses = activityManager?.RunningAppProcesses?.ToList();
                
                // When the process list cannot be read, the app is treated as not visible, so the
                // stop is counted as going to background.
                if (appProcesses == null)
                    return false;

                var packageName = Application.Context.PackageName;
                return appProcesses.Any(processInfo =>
                    processInfo.Importance == Importance.Foreground &&
                    processInfo.ProcessName == packageName);
            }
        }

        //  для обработки финальных событий в форме
        // EventStatusChanged - для обработки статуса во время всего процесса создания заказа
        public OrderSpace Order
        {
            // The ??= creates the OrderSpace on first access only, so Create and RestoreState
            // always act on the same shared flow state.
            get
            {
                _order ??= new OrderSpace();
                return _order;
            }
        }

        /// <summary>
        /// Runs one order-creation flow at a time: Create or RestoreState starts it,
        /// CheckOrderStatus arms the overall timer and begins polling, and GetOrderInfo repeats
        /// through RunTimerGetOrderInfoDelay until the server reports a non-Processing state or the
        /// flow timer runs out.
        /// </summary>
        public class OrderSpace
        {
            // событие обработки статуса во время процесса создания заказа
            public event EventStatusChanged OnStatusChanged;

            // событие для того чтобы показать шаблон фидбэка после интерактивной оплаты
            public event EventShowFeedback OnShowFeedback;

            // шаблон события статуса 
            public delegate void EventStatusChanged(ApiDeliveryWorker.State status, string message = null, double? tStamp = null, OrderInfo orderInfo = null);

            // шаблон события для Фидбак
            public delegate void EventShowFeedback();

            // Основные переменные, выполняющие роль "состояния процесса" для создания заказа 
            private Guid _orderId;
            private OrderRequest _orderRequest;
            private ApiDeliveryWorker.ConfigType _config;
            /// <summary>
            /// _state and _tStamp hold the last reported state and timestamp; a poll raises
            /// OnStatusChanged only when one of them, or the config, differs.
            /// CancelTimerOrderCreateFlow resets _tStamp, but not _state.
            /// </summary>
            private ApiDeliveryWorker.State _state;
            private DateTime _dtmFlowStart;
            private double? _tStamp;

            // Задержки и токены для создания заказа
            private System.Threading.CancellationTokenSource _tokenOrderCreateGetInfoDelay; // Задержка ожидания ответа
            private System.Threading.CancellationTokenSource _tokenOrderCreateFlow;         // Таймер ожидания ответа

            // рестарт создания заказа
            public async void Create(OrderRequest orderRequest)
            {
                // сохранение текущего состояния для заказа
                if (orderRequest?.Order?.ExternalId == null)
                    throw new NullReferenceException(); 
                // Stored before the server call, so both the status loop and
                // SaveOrderToHistoryAsync use this request. A missing ExternalId throws; because
                // Create is async void, the caller gets no Task to catch it through.
                _orderId = orderRequest.Order.ExternalId.Value;
                _orderRequest = orderRequest;
                // Sends the order once. Everything after this point only polls its status.
                var response = await ApiDeliveryWorker.CreateOrder2Async(orderRequest);
                
                // если ErrorCode = Error, то сообщить событию и выйти
                if (response?.ErrorCode == ApiDeliveryWorker.ErrorCode.Error)
                {
                    // A server message is shown as it is. Otherwise the fixed text depends on
                    // whether the order was paid online: the paid variant adds that the money goes
                    // back to the card.
                    if (response.DisplayMessage.IsNotNull())
                    {
                        OnStatusChanged?.Invoke(ApiDeliveryWorker.State.Canceled,  response.DisplayMessage);
                    }
                    else
                    {
                        // OnlinePayOrderId is set when the order was prepaid online; it only
                        // selects the message here.
                        if (orderRequest.OnlinePayOrderId.IsNotNull())
                        {
                            OnStatusChanged?.Invoke(ApiDeliveryWorker.State.Canceled, "Не удалось отправить заказ. Денежные средства будут возвращены на карту");
                        }
                        else
                        {
                            OnStatusChanged?.Invoke(ApiDeliveryWorker.State.Canceled, "Не удалось отправить заказ");
                        }
                    }
                
                    // A rejected order never reaches the polling loop and saves no resume state.
                    return;
                }

                // A null response or a response without Config leaves _config null, and
                // CheckOrderStatus then falls back to the AppConstant defaults.
                _config = response?.Config;

                // Сохранение состояния для возможного рестарта приложения "с любого момента"
                AppSettings.OrderSendSavedState = new AppSettings.OrderSendSavedStateType
                {
                    OrderRequest = orderRequest
                };

                // запуск управления процессом 
                CheckOrderStatus();
            }

            // восстановление процесса ожидания статуса заказа по сохраненному состоянию
            public void RestoreState(OrderRequest orderRequest)
            {
                if (orderRequest?.Order?.ExternalId == null)
                    throw new NullReferenceException();
                _orderId = orderRequest.Order.ExternalId.Value;
                _orderRequest = orderRequest;
                CheckOrderStatus();
            }

            // Управление процессом создания и просмотра статуса заказа
            // процесс циклический и прерывается по нужному сигналу (или выходу из отображения)
            private void CheckOrderStatus()
            {
                // The defaults are used only when no config was received and none is left from an
                // earlier flow; RestoreState does not clear _config.
                if (_config == null)
                {
                    _config = new ApiDeliveryWorker.ConfigType
                    {
                        TimeoutOrderCreateFlow = AppConstant.OrderCreate.TimeoutOrderCreateFlow,
                        TimeoutRequest = AppConstant.OrderCreate.TimeoutRequest,
                        DelayGetOrderInfo = AppConstant.OrderCreate.DelayGetOrderInfo,
                    };
                }

                // Start of the overall flow window that GetOrderInfo checks on every pass, in
                // addition to the separate flow timer.
                _dtmFlowStart = DateTime.Now;

                // Must run before GetOrderInfo: RunTimerCreateFlow assigns _tokenOrderCreateFlow
                // before its first await, and GetOrderInfo fails the flow at once if that token is
                // still null.
                RunTimerCreateFlow();
                // Subscribers get Register before the first poll answer arrives.
                OnStatusChanged?.Invoke(ApiDeliveryWorker.State.Register, null);
                GetOrderInfo(_orderId);
            }

            // цикл ожидания регулярного запроса статуса заказа
            private async void GetOrderInfo(Guid orderId)
            {
                // Two independent stop conditions: the flow timer was already cancelled (token
                // null), or the elapsed seconds passed TimeoutOrderCreateFlow. For example, with a
                // 60-second timeout, a poll starting 61 s after _dtmFlowStart reports Fail without
                // contacting the server.
                if (_tokenOrderCreateFlow == null || (DateTime.Now - _dtmFlowStart).TotalSeconds > _config.TimeoutOrderCreateFlow)
                {
                    CancelTimerOrderCreateFlow();
                    OnStatusChanged?.Invoke(ApiDeliveryWorker.State.Fail, "Не удалось отправить заказ");
                    return;
                }

                // The flow token is passed along, so cancelling the flow also cancels the
                // in-flight status request.
                var response = await ApiDeliveryWorker.GetOrderInfo2Async(orderId, _config.TimeoutRequest, _tokenOrderCreateFlow.Token);
                // Если нет стейта (напр. могли грохнуть приложение от перенапряга) или превышен таймаут по таймеру и запуск нового процесса ожидания статуса
                if (response == null)
                {
                    // No answer is not fatal: the poll is repeated after DelayGetOrderInfo, still
                    // bounded by the flow window.
                    RunTimerGetOrderInfoDelay();
                    return;
                }

                // если сервер вернул ошибку, то сообщить  событию и выйти
                if (response.ErrorCode == ApiDeliveryWorker.ErrorCode.Error)
                {
                    // A server error ends the flow for good: both timers are cancelled before
                    // subscribers hear Fail.
                    CancelTimerOrderCreateFlow();
                    OnStatusChanged?.Invoke(ApiDeliveryWorker.State.Fail, response.DisplayMessage ?? "Не удалось отправить заказ");
                    return;
                }

                // проверяю, менялся ли тайммстамп или statename или config
                // по сути, статус заказа в seraph'е
                if (!Equals(response.Tstamp, _tStamp) || response.State != _state || response.Config.Serialized() != _config.Serialized())
                {
                    // The new config replaces the old one, so the server can change the poll delay
                    // and timeouts while the flow runs.
                    _tStamp = response.Tstamp;
                    _config = response.Config;
                    _state = response.State;
                    // Only a final state other than Fail is saved. Such a state also takes the
                    // else branch below, which ends the flow, so an order is written to history at
                    // most once per flow.
                    if (response.State != ApiDeliveryWorker.State.Fail && response.State != ApiDeliveryWorker.State.Processing)
                    {
                        await SaveOrderToHistoryAsync(response.OrderInfo, response.State, response.Status);
                    }

                    // Awaited after the save, so subscribers see the new state only once the
                    // basket and settings have been cleared.
                    OnStatusChanged?.Invoke(response.State, response.DisplayMessage, response.Tstamp, response.OrderInfo);
                }

                // Пока статус = wait, считаю что не корректно и опять иду ждать
                if (response.State == ApiDeliveryWorker.State.Processing)
                {
                    // Processing is the only state that keeps the loop going; any other state,
                    // even an unchanged one, stops both timers.
                    RunTimerGetOrderInfoDelay();
                }
                else
                {
                    CancelTimerOrderCreateFlow();
                }
            }

            /// <summary>
            /// Finishes a successful order: writes it to history, empties the basket and
            /// order-related settings, may ask for feedback, and raises the order change event.
            /// </summary>
            private async Task SaveOrderToHistoryAsync(OrderInfo orderInfo, ApiDeliveryWorker.State state, string status)
            {
                // The history entry is built from the request saved by Create or RestoreState,
                // then filled with the server's order info.
                var historyEx = new History(_orderRequest)
                {
                    State = state,
                    Status = status,
                };
                historyEx.UpdateSavedProperties(orderInfo);

                // The order is added to the stored history only while the bonus system is active;
                // otherwise the basket and settings are still cleared.
                if (AppSettings.BonusSystem.IsActive)
                {
                    // Добавление в историю (бонусная система)
                    var historyList = await DatabaseHelper.GetHistoryListAsync();
                    historyList.Add(historyEx);
                    await DatabaseHelper.SaveHistoryListAsync(historyList);
                }

                // удаляю корзину там
                var configExternal = AppConfig.External;
                // The basket is cleared even if the bonus system is off, so a finished order never
                // stays in the basket.
                await DatabaseHelper.ClearBasketAsync();
                if (configExternal.FreeProductAddBasketAuto)
                {
                    await DatabaseHelper.ClearRejectFreeProductAsync();
                }

                // и очищаю те значения, которые нужно очистить после создания заказа
                AppSettings.OrderComment = string.Empty;
                // RaiseEventChangeBasket below also starts a new loyalty calculation, which now
                // sees the empty basket and cleared promo code.
                AppSettings.PromoCode = string.Empty;
                Sender.RaiseEventChangeBasket();

                // When an order type must be chosen for each order, the choice is reset to None,
                // so the next order asks for it again.
                if (configExternal.OrderTypeRequired)
                {
                    AppSettings.OrderTypeActive = OrderTypeEnum.None;
                    Sender?.RaiseEventChangeOrderType();
                }

                AppSettings.OwnerIsInit = true;

                // Feedback is offered only when order info came back, a pause is configured, and
                // the feedback flag is not yet set.
                if (orderInfo != null &&
                    configExternal.FeedbackAfterOrderSendPause > 0 &&
                    !AppSettings.IsFeedbackAfterOrderSend)
                {
                    OnShowFeedback?.Invoke();
                }

                // The final order event, with the new entry and Success, lets history screens
                // refresh.
                Sender?.RaiseEventChangeOrder(historyEx, AppProcessStatusType.Success);
            }

            // timer ожидания перед запросом статуса заказа
            private async void RunTimerGetOrderInfoDelay()
            {
                // Cancelling first leaves at most one pending poll delay.
                CancelTimerGetOrderInfoDelay();

                // The field is assigned before the await, so CancelTimerGetOrderInfoDelay can
                // reach this source while it waits; the using block disposes it once the delay
                // ends.
                using (_tokenOrderCreateGetInfoDelay = new System.Threading.CancellationTokenSource())
                {
                    try
                    {
                        // DelayGetOrderInfo is in seconds, taken from the latest config.
                        await Task.Delay(TimeSpan.FromSeconds(_config.DelayGetOrderInfo), _tokenOrderCreateGetInfoDelay.Token);
                    }
                    catch (Exception)
                    {
                        // A cancelled delay drops the scheduled poll, which stops the loop.
                        return;
                    }
                }

                // Starts a new async-void poll pass instead of looping, so each pass runs as its
                // own chain.
                GetOrderInfo(_orderId);
            }
            /// <summary>
            /// Cancels and disposes the poll-delay source and sets the field to null; the catch
            /// also covers a source the using block already disposed after its delay finished.
            /// </summary>
            private void CancelTimerGetOrderInfoDelay()
            {
                try
                {
                    _tokenOrderCreateGetInfoDelay?.Cancel();
                    _tokenOrderCreateGetInfoDelay?.Dispose();
                }
                catch
                {
                    _tokenOrderCreateGetInfoDelay = null;
                }

                _tokenOrderCreateGetInfoDelay = null;
            }

            /// <summary>
            /// Arms the overall flow timeout. If the delay runs out before the flow is cancelled,
            /// subscribers hear Fail.
            /// </summary>
            private async void RunTimerCreateFlow()
            {
                // Cancels the previous flow timer and any pending poll delay, so a restarted flow
                // does not inherit an old timer.
                CancelTimerOrderCreateFlow();

                // The new source is stored synchronously, before the first await, which is why
                // CheckOrderStatus can call GetOrderInfo right after this method returns.
                using (_tokenOrderCreateFlow = new System.Threading.CancellationTokenSource())
                {
                    try
                    {
                        await Task.Delay(TimeSpan.FromSeconds(_config.TimeoutOrderCreateFlow), _tokenOrderCreateFlow.Token);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }

                // Clears the timer fields before reporting, so a poll pass that runs later sees a
                // null token and stops.
                CancelTimerOrderCreateFlow();

                OnStatusChanged?.Invoke(ApiDeliveryWorker.State.Fail, "Не удалось отправить заказ");
            }
            /// <summary>
            /// Stops the whole flow: the pending poll delay first, then the flow timer, then the
            /// stored timestamp, so the next flow reports its first answer even if the timestamp
            /// repeats.
            /// </summary>
            private void CancelTimerOrderCreateFlow()
            {
                CancelTimerGetOrderInfoDelay();
                try
                {
                    _tokenOrderCreateFlow?.Cancel();
                    _tokenOrderCreateFlow?.Dispose();
                }
                catch
                {
                    _tokenOrderCreateFlow = null;
                }

                _tokenOrderCreateFlow = null;
                _tStamp = null;
            }
        }

        /// <summary>
        /// Each On... event below is paired with a RaiseEvent... method that invokes it only if a
        /// subscriber exists; raising with no subscribers does nothing.
        /// </summary>
        public event Action<TabHostForm.UpdateImageProgress.KindImage, Guid, string> OnUpdateImage;

        public void RaiseEventUpdateImage(TabHostForm.UpdateImageProgress.KindImage kind, Guid id, string fileName)
        {
            OnUpdateImage?.Invoke(kind, id, fileName);
        }

        public event Action OnChangeAuth;

        public void RaiseEventChangeAuth()
        {
            OnChangeAuth?.Invoke();
        }

        public event Action OnChangeProfile;

        public void RaiseEventChangeProfile()
        {
            OnChangeProfile?.Invoke();
        }

        public event Action<bool> OnChangeBasket;

        /// <summary>
        /// Starts a new loyalty calculation with the given basket, or with the stored basket when
        /// basketList is null, before telling subscribers; isUpdateOnlyFooter is passed through
        /// unchanged.
        /// </summary>
        public void RaiseEventChangeBasket(List<Basket> basketList = null, bool isUpdateOnlyFooter = false)
        {
            // CalculateOrderLoyalty is async void, so it runs up to its first await, which already
            // raises Processing, and then OnChangeBasket subscribers run.
            CalculateOrderLoyalty(RequestSourceEnum.Basket, basketList);
            OnChangeBasket?.Invoke(isUpdateOnlyFooter);
        }

        public event Action<History, AppProcessStatusType> OnChangeOrder;

        /// <summary>
        /// Records the entry's LocalId and the status before notifying, so ChangeOrderId and
        /// ChangeOrderStatus match the last event.
        /// </summary>
        public void RaiseEventChangeOrder(History history, AppProcessStatusType status)
        {
            _changeOrderId = history.LocalId;
            _changeOrderStatus = status;
            OnChangeOrder?.Invoke(history, status);
        }

        public AppProcessStatusType ChangeOrderStatus
        {
            get { return _changeOrderStatus; }
            set { _changeOrderStatus = value; }
        }

        public Guid ChangeOrderId
        {
            get { return _changeOrderId; }
            set { _changeOrderId = value; }
        }
        

        public event Action OnAppInitStart;

        public void RaiseEventAppInitStart()
        {
            OnAppInitStart?.Invoke();
        }

        public event Action OnAppInitFinish;

        public void RaiseEventAppInitFinish()
        {
            OnAppInitFinish?.Invoke();
        }

        public event Action OnChangeOrderType;

        public void RaiseEventChangeOrderType()
        {
            OnChangeOrderType?.Invoke();
        }

        public event Action OnRegionChanged;

        public void RaiseEventRegionChanged()
        {
            OnRegionChanged?.Invoke();
        }

        public event Action<Guid> OnChangeDepartment;

        public void RaiseEventChangeDepartment(Guid departmentId)
        {
            OnChangeDepartment?.Invoke(departmentId);
        }

        public event Action<String> OnReceiveAuthConfirmCode;

        public void RaiseEventReceiveAuthConfirmCode(String code)
        {
            OnReceiveAuthConfirmCode?.Invoke(code);
        }

        /// <summary>
        /// Refreshes one history entry from the server and writes any change back to the stored
        /// history list. It returns true only when the state, status or order info changed;
        /// Completed, Canceled or empty-id entries and a missing response give false.
        /// </summary>
        public async Task<bool> UpdateOrderInfoAsync(History history, bool isShowNotification, object context = null)
        {
            if (history == null)
                return false;
            
            bool isChange = false;
            try
            {
                // Set from OrderId here, while RaiseEventChangeOrder below sets it from LocalId.
                _changeOrderId = history.OrderId ?? Guid.Empty;
                // This early return is inside the try, so the finally still raises a Success order
                // event for entries that are skipped.
                if (history.OrderId == Guid.Empty || history.State == ApiDeliveryWorker.State.Completed || history.State == ApiDeliveryWorker.State.Canceled)
                    return false;
                
                // Subscribers see Processing for this entry until the finally block raises
                // Success.
                RaiseEventChangeOrder(history, AppProcessStatusType.Processing);
                // An exception from the request propagates to the caller after the finally block
                // has raised Success.
                var response = await ApiDeliveryWorker.GetOrderInfoAsync(history.OrderId ?? Guid.Empty);

                if (response == null)
                    return false;
                
                // проверка, изменился ли статус
                if (!Equals(response.State, history.State) || !Equals(response.Status, history.Status))
                {
                    // State and status are updated on the passed entry at once, so the caller's
                    // object shows the new values even before saving.
                    history.State = response.State;
                    history.Status = response.Status;
                    isChange = true;
                }
                
                // Если есть информация по заказу, то проверить изменилась ли она
                
                if (response.OrderInfo != null)
                {
                    // Number, sum, discount, items and payments are compared one by one. Items and
                    // payments are compared as JSON text, so a difference in any serialized field,
                    // or in order, counts as a change.
                    var changedOrder = response.OrderInfo;

                    // A courier counts as changed when courier info first appears or its Location
                    // differs under the != operator.
                    if (changedOrder.Number != history.Number || // Если измениялся Number (только при печати в маркетинг; исключение)
                        changedOrder.Sum != history.Sum || // Если изменена сумма заказа (напр. при мгновенных скидках)
                        changedOrder.Discount != history.Discount || // Если изменен Discount (напр. при мгновенных скидках)
                        JsonConvert.SerializeObject(changedOrder.Items) != JsonConvert.SerializeObject(history.OrderItemList) ||
                        JsonConvert.SerializeObject(changedOrder.Payments) != JsonConvert.SerializeObject(history.PaymentItemList) ||
                        (changedOrder.CourierInfo != null && history.OrderInfo.CourierInfo == null) ||
                        (changedOrder.CourierInfo != null && history.OrderInfo.CourierInfo != null &&
                         changedOrder.CourierInfo.Location != history.OrderInfo.CourierInfo.Location)) // Если изменилось местоположение курьера
                    {
                        // Keeps a copy of the current courier location, because
                        // UpdateSavedProperties below replaces the order info.
                        LocationInfo courierLocation = null;
                        if (history.OrderInfo?.CourierInfo?.Location != null)
                        {
                            courierLocation = new LocationInfo
                            {
                                Latitude = history.OrderInfo.CourierInfo.Location.Latitude,
                                Longitude = history.OrderInfo.CourierInfo.Location.Longitude,
                                Accuracy = history.OrderInfo.CourierInfo.Location.Accuracy,
                                Date = history.OrderInfo.CourierInfo.Location.Date,
                            };
                        }

                        // Overwrites the saved order properties with the server's version.
                        history.UpdateSavedProperties(changedOrder);

                        if (courierLocation != null)
                        {
                            // If the new info has no courier, no location, or a location of
                            // exactly (0, 0), the copied one is put back. For example, a stored
                            // location (10.5, 20.25) and a server location (0, 0) leave (10.5,
                            // 20.25) in place.
                            if (history.OrderInfo.CourierInfo == null ||
                                history.OrderInfo.CourierInfo.Location == null ||
                                (history.OrderInfo.CourierInfo.Location.Latitude.Equals(0) &&
                                history.OrderInfo.CourierInfo.Location.Longitude.Equals(0)))
                            {
                                // Creates courier info only when it is missing, so the restored
                                // location has an object to sit on.
                                if (history.OrderInfo.CourierInfo == null)
                                    history.OrderInfo.CourierInfo = new OrderCourierInfo();
                                if (history.OrderInfo.CourierInfo.Location == null ||
                                    (history.OrderInfo.CourierInfo.Location.Latitude.Equals(0) &&
                                     history.OrderInfo.CourierInfo.Location.Longitude.Equals(0)))
                                    history.OrderInfo.CourierInfo.Location = courierLocation;
                            }
                        }
                        
                        
                        // Any difference in the order info counts as a change, even when the
                        // courier location was the only field restored.
                        isChange = true;
                    }
                }
                
                // Если есть изменения в заказе, то обновить history в БД
                
                if (!isChange)
                    return false;
                
                // Обновление статусов в истории
                List<History> historyList = await DatabaseHelper.GetHistoryListAsync();
                // The stored list is read again and matched by LocalId, so only this entry's
                // state, status and order info are replaced and every other stored entry is
                // written back as it was read.
                var index = historyList.FindIndex(x => x.LocalId == history.LocalId);
                // An entry missing from storage is not added, yet the method still returns true
                // because a change was found.
                if (index >= 0)
                {
                    historyList[index].State = history.State;
                    historyList[index].Status = history.Status;
                    historyList[index].UpdateSavedProperties(history.OrderInfo);
                    await DatabaseHelper.SaveHistoryListAsync(historyList);
                }
            }
            finally
            {
                // Runs on every path after the null check, including early returns and exceptions,
                // so a Processing event is always followed by Success.
                RaiseEventChangeOrder(history, AppProcessStatusType.Success);
            }

            return true;
        }

        public event Action OnHistoryUpdatingStart;
        public event Action OnHistoryUpdatingComplete;

        /// <summary>
        /// Sets the guard status before notifying, so a subscriber that calls UpdateAllOrderAsync
        /// from the handler is refused.
        /// </summary>
        private void RaiseEventHistoryUpdatingStart()
        {
            _changeHistoryUpdatingStatus = AppProcessStatusType.Processing;
            OnHistoryUpdatingStart?.Invoke();
        }

        private void RaiseEventHistoryUpdatingComplete()
        {
            _changeHistoryUpdatingStatus = AppProcessStatusType.Success;
            OnHistoryUpdatingComplete?.Invoke();
        }

        public AppProcessStatusType ChangeHistoryUpdatingStatus
        {
            get { return _changeHistoryUpdatingStatus; }
            set { _changeHistoryUpdatingStatus = value; }
        }

        /// <summary>
        /// Refreshes every open order in the stored history, one server request per order, saving
        /// each change as it is found. It returns false if a refresh is already running or the
        /// history is empty, and true once the loop has finished.
        /// </summary>
        public async Task<bool> UpdateAllOrderAsync(bool isShowMessage, object context = null)
        {
            // Checked before the first await; the status becomes Processing only after the history
            // has loaded.
            if (_changeHistoryUpdatingStatus == AppProcessStatusType.Processing)
                return false;

            var historyList = await DatabaseHelper.GetHistoryListAsync();

            // An empty or missing history returns before any start or complete event is raised.
            if (historyList == null || historyList.Count == 0)
                return false;

            // From here on the outer finally makes sure the complete event and its Success status
            // follow.
            RaiseEventHistoryUpdatingStart();

            try
            {
                for (var i = 0; i < historyList.Count; i++)
                {
                    bool isChange = false;
                    // пропустить, если заказ отменен/завершен или не верный ID (по идее нет)
                    if (historyList[i].OrderId != Guid.Empty &&
                        !(historyList[i].State == ApiDeliveryWorker.State.Completed || historyList[i].State == ApiDeliveryWorker.State.Canceled))
                    {
                        // Only open orders with a non-empty OrderId get a Processing event and a
                        // request; Completed and Canceled entries are passed over silently.
                        RaiseEventChangeOrder(historyList[i], AppProcessStatusType.Processing);
                        try
                        {
                            // Requests run one after another, so a history of N open orders costs
                            // N sequential round trips.
                            var response = await ApiDeliveryWorker.GetOrderInfoAsync(historyList[i].OrderId ?? Guid.Empty);

                            // continue inside the try still runs the finally, so the entry gets
                            // its Success event.
                            if (response == null)
                                continue;

                            // проверка, изменился ли статус
                            if (!Equals(response.State, historyList[i].State) || !Equals(response.Status, historyList[i].Status))
                            {
                                historyList[i].State = response.State;
                                historyList[i].Status = response.Status;
                                isChange = true;
                            }

                            // Если есть информация по заказу, то проверить изменилась ли она

                            if (response.OrderInfo != null)
                            {
                                var changedOrder = response.OrderInfo;

                                // Same change test as UpdateOrderInfoAsync: number, sum, discount,
                                // JSON of items and payments, and courier appearance or movement.
                                if (changedOrder.Number != historyList[i].Number || // Если измениялся Number (только при печати в маркетинг; исключение)
                                    changedOrder.Sum != historyList[i].Sum || // Если изменена сумма заказа (напр. при мгновенных скидках)
                                    changedOrder.Discount != historyList[i].Discount || // Если изменен Discount (напр. при мгновенных скидках)
                                    JsonConvert.SerializeObject(changedOrder.Items) != JsonConvert.SerializeObject(historyList[i].OrderItemList) ||
                                    JsonConvert.SerializeObject(changedOrder.Payments) != JsonConvert.SerializeObject(historyList[i].PaymentItemList) ||
                                    (changedOrder.CourierInfo != null && historyList[i].OrderInfo.CourierInfo == null) ||
                                    (changedOrder.CourierInfo != null && historyList[i].OrderInfo.CourierInfo != null &&
                                     changedOrder.CourierInfo.Location != historyList[i].OrderInfo.CourierInfo.Location)) // Если изменилось местоположение курьера
                                {
                                    // Snapshot of the current courier location, to restore it if
                                    // the server sends none or (0, 0).
                                    LocationInfo courierLocation = null;
                                    if (historyList[i].OrderInfo.CourierInfo != null && historyList[i].OrderInfo.CourierInfo.Location != null)
                                    {
                                        courierLocation = new LocationInfo
                                        {
                                            Latitude = historyList[i].OrderInfo.CourierInfo.Location.Latitude,
                                            Longitude = historyList[i].OrderInfo.CourierInfo.Location.Longitude,
                                            Accuracy = historyList[i].OrderInfo.CourierInfo.Location.Accuracy,
                                            Date = historyList[i].OrderInfo.CourierInfo.Location.Date,
                                        };
                                    }

                                    // Replaces the entry's saved order info with the server's
                                    // version.
                                    historyList[i].UpdateSavedProperties(changedOrder);

                                    if (courierLocation != null)
                                    {
                                        if (historyList[i].OrderInfo.CourierInfo == null ||
                                            historyList[i].OrderInfo.CourierInfo.Location == null ||
                                            (historyList[i].OrderInfo.CourierInfo.Location.Latitude.Equals(0) &&
                                             historyList[i].OrderInfo.CourierInfo.Location.Longitude.Equals(0)))
                                        {
                                            if (historyList[i].OrderInfo.CourierInfo == null)
                                                historyList[i].OrderInfo.CourierInfo = new OrderCourierInfo();
                                            if (historyList[i].OrderInfo.CourierInfo.Location == null ||
                                                (historyList[i].OrderInfo.CourierInfo.Location.Latitude.Equals(0) &&
                                                 historyList[i].OrderInfo.CourierInfo.Location.Longitude.Equals(0)))
                                                historyList[i].OrderInfo.CourierInfo.Location = courierLocation;
                                        }
                                    }

                                    // Marks the entry as changed, so it is written back below.
                                    isChange = true;
                                }
                            }

                                // Если есть изменения в заказе, то обновить history в БД

                                if (!isChange)
                                    continue;

                                // Обновление статусов в истории
                                List<History> originHistoryList = await DatabaseHelper.GetHistoryListAsync();
                                // The stored list is read again for each changed entry, so each
                                // save builds on the previous one rather than on the list read at
                                // the start.
                                var index = originHistoryList.FindIndex(x => x.LocalId == historyList[i].LocalId);
                                if (index >= 0)
                                {
                                    // State, Status and the order info are all copied from
                                    // entry i into the stored entry matched by LocalId.
                                    originHistoryList[index].State = historyList[i].State;
                                    originHistoryList[index].Status = historyList[i].Status;
                                    originHistoryList[index].UpdateSavedProperties(historyList[i].OrderInfo);
                                    // One save per changed entry; an unchanged entry causes no
                                    // write.
                                    await DatabaseHelper.SaveHistoryListAsync(originHistoryList);
                                }
                        }
                        finally
                        {
                            // Raised whether the entry was updated, skipped for a missing
                            // response, or failed with an exception.
                            RaiseEventChangeOrder(historyList[i], AppProcessStatusType.Success);
                        }
                    }
                }
            }
            finally
            {
                // Sets the single-order status to Success too, so a screen reading
                // ChangeOrderStatus does not stay on Processing after the batch.
                _changeOrderStatus = AppProcessStatusType.Success;
                // Recorded even if the loop ended with an exception.
                AppSettings.OrderListStatusLastUpdate = DateTime.Now;
                
                // Resets the guard status to Success, which allows the next refresh.
                RaiseEventHistoryUpdatingComplete();
            }

            return true;
        }

        public event Action OnArchiveLoadingStart;
        public event Action OnArchiveLoadingComplete;

        /// <summary>
        /// Sets the guard status before notifying, so overlapping archive downloads are refused
        /// from inside a handler too.
        /// </summary>
        private void RaiseEventArchiveLoadingStart()
        {
            _archiveLoadingStatus = AppProcessStatusType.Processing;
            OnArchiveLoadingStart?.Invoke();
        }

        private void RaiseEventArchiveLoadingComplete()
        {
            _archiveLoadingStatus = AppProcessStatusType.Success;
            OnArchiveLoadingComplete?.Invoke();
        }

        public AppProcessStatusType ArchiveLoadingStatus
        {
            get { return _archiveLoadingStatus; }
            set { _archiveLoadingStatus = value; }
        }

        /// <summary>
        /// Merges the server's order list for the current customer into the stored history, then
        /// optionally adds every distinct delivery address from the history to the saved address
        /// list. It returns early, still raising the complete event, when a download is running,
        /// the server sends no list, or saving addresses is disabled.
        /// </summary>
        public async Task DownloadArchiveAsync()
        {
            if (_archiveLoadingStatus == AppProcessStatusType.Processing)
                return;

            RaiseEventArchiveLoadingStart();
            try
            {
                // The list is requested by the bonus customer id and the owner phone from
                // settings.
                var result = await ApiDeliveryWorker.GetOrderListAsync(AppSettings.BonusSystem.CustomerId, AppSettings.OwnerPhone);
                
                // A missing response or list ends the download without touching storage; the
                // finally still raises the complete event.
                if (result?.OrderList == null)
                    return;
                
                // загрузка списка городов (нужно при обработке информации об адресах заказов)
                List<City> cityList = null; 

                // Loaded once and changed in memory; all merges below are saved together by a
                // single SaveHistoryListAsync.
                List<History> historyList = await DatabaseHelper.GetHistoryListAsync();
                foreach (var order in result.OrderList)
                {
                    var orderInfo = order.OrderInfo;
                    if (orderInfo == null)
                        continue;
                    // Matching is by server OrderId only; entries without an OrderId never match
                    // and are never overwritten.
                    var historyIndex = historyList.FindIndex(x => x.OrderId != null && x.OrderId == orderInfo.OrderId);
                    if (historyIndex >= 0)
                    {
                        // Known orders get the server's state, status and order info; their saved
                        // request is left alone.
                        historyList[historyIndex].State = order.State;
                        historyList[historyIndex].Status = order.Status;
                        historyList[historyIndex].UpdateSavedProperties(orderInfo);
                    }
                    else
                    {
                        // Checks apply only to orders with an address. Self-service orders, which
                        // have none, are always imported.
                        if (orderInfo.Address != null)
                        {
                            // An order whose address has no city, the placeholder "city" or
                            // "street", or no house number is not imported at all.
                            if (orderInfo.Address.City.IsNull() ||
                                orderInfo.Address.City == "city" ||
                                orderInfo.Address.Street == "street" ||
                                orderInfo.Address.Home.IsNull())
                            {
                                continue;
                            }

                            // That exact placeholder comment is blanked, so it is not shown or
                            // reused as a real comment.
                            if (orderInfo.Address.Comment == "city street 1")
                            {
                                orderInfo.Address.Comment = "";
                            }

                            if (orderInfo.Address.CityAlias.IsNull())
                            {
                                // The city list is loaded on the first order that needs it and
                                // reused for the rest.
                                cityList ??= await DatabaseHelper.GetCityListAsync(null);
                                // Looks up the alias by a case-insensitive name match, with the
                                // city name itself as the fallback. For example, City
                                // "Springfield" with a stored entry named "springfield" gets that
                                // entry's alias; with no match, CityAlias becomes "Springfield".
                                orderInfo.Address.CityAlias = cityList.FirstOrDefault(c => c.Name.Equals(orderInfo.Address.City, StringComparison.InvariantCultureIgnoreCase))?.Alias;
                                if (orderInfo.Address.CityAlias.IsNull())
                                    orderInfo.Address.CityAlias = orderInfo.Address.City;
                            }
                        }
                        
                        // Rebuilds a request from the server's order info so the entry looks like
                        // a locally sent one. The delivery date becomes "dd.MM.yyyy HH:mm:ss" text
                        // or an empty string, the creation time falls back to now, and an order
                        // without an address is a self-service order.
                        var orderRequest = new OrderRequest
                        {
                            RestaurantId = orderInfo.Organization,
                            DeliveryTerminalId = orderInfo.DeliveryTerminal?.DeliveryTerminalId,
                            DeliveryRestaurantName = orderInfo.DeliveryTerminal?.RestaurantName,
                            Customer = orderInfo.Customer,
                            Discount = orderInfo.Discount,
                            CustomCheckFirst = orderInfo.CustomCheckFirst,
                            CustomCheckSecond = orderInfo.CustomCheckSecond,
                            DeliveryIntervalId = orderInfo.DeliveryIntervalId,
                            HowTimesPeriodType = orderInfo.HowTimesPeriodType,
                            NoCall = orderInfo.NoCall,
                            IsSelfInside = orderInfo.IsSelfInside,
                            OrderCount = orderInfo.OrderCount,
                            OrderDuration = orderInfo.OrderDuration,
                            IsChildOrder = orderInfo.IsChildOrder,
                            ParentOrderNumber = orderInfo.ParentOrderNumber,
                            ParentOrderId = orderInfo.ParentOrderId,
                            IsApplePay = orderInfo.IsApplePay,
                            IsGooglePay = orderInfo.IsGooglePay,
                            Order = new Order
                            {
                                FullSum = orderInfo.Sum,
                                Phone = orderInfo.Customer?.Phone,
                                Date = orderInfo.DeliveryDate?.ToString("dd.MM.yyyy HH:mm:ss") ?? string.Empty,
                                DateCreate = orderInfo.CreatedTime ?? DateTime.Now,
                                Items = orderInfo.Items,
                                IsSelfService = orderInfo.Address == null,
                                OrderType = orderInfo.Address == null ? OrderType.SelfServiceOrder : OrderType.DeliveryOrder,
                                Address = orderInfo.Address,
                                PaymentItems = orderInfo.Payments,
                            },
                        };
                        
                        // New entries get the server's state, status and order info in addition to
                        // the rebuilt request.
                        historyList.Add(new History(orderRequest)
                        {
                            State = order.State,
                            Status = order.Status,
                            OrderInfo = orderInfo
                        });
                    }
                }
                // The whole merged list is written in one call, and only after every order has
                // been processed.
                await DatabaseHelper.SaveHistoryListAsync(historyList);

                // The flag is set before the address step, so it does not depend on whether
                // addresses are saved.
                AppSettings.ArchiveIsLoad = true;
                // With address saving disabled, the download ends here; the finally still raises
                // the complete event.
                if (AppConfig.External.SaveAddressDisable)
                {
                    return;
                }
                
                // Обновление списка адресов
                var newAddressList = new List<Address>();
                // Uses every history entry, not just the imported ones, so addresses from local
                // orders are included too.
                foreach (var history in historyList)
                {
                    if (history.OrderRequest?.Order?.Address != null)
                    {
                        var newAddress = history.OrderRequest.Order.Address;
                        if (!newAddressList.Exists(a => a.Equals(newAddress)))
                        {
                            // Only the first occurrence under Address.Equals is kept, and it gets
                            // a fresh LocalId; that object is the one referenced by the history
                            // entry's request.
                            newAddress.LocalId = Guid.NewGuid();
                            newAddressList.Add(newAddress);
                        }
                    }
                }
                // With no delivery addresses in the history, the stored address list is not read.
                if (newAddressList == null || newAddressList.Count == 0)
                    return;

                var isChange = false;
                List<Address> addressList = await DatabaseHelper.GetAddressListAsync();
                // An empty stored list takes all collected addresses at once.
                if (addressList.Count == 0)
                {
                    addressList.AddRange(newAddressList);
                    isChange = true;
                }
                else
                {
                    // Otherwise only addresses not already stored under Address.Equals are
                    // appended; existing ones keep their LocalId.
                    foreach (var newAddress in newAddressList.Where(newAddress => !addressList.Exists(a => a.Equals(newAddress))))
                    {
                        addressList.Add(newAddress);
                        isChange = true;
                    }
                }

                // The address list is written only when at least one address was added.
                if (isChange)
                {
                    await DatabaseHelper.SaveAddressListAsync(addressList);
                }
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, and resets the guard
                // status to Success.
                RaiseEventArchiveLoadingComplete();
            }
        }

        public event Action OnMessageUpdate;

        public void RaiseEventMessageUpdate()
        {
            OnMessageUpdate?.Invoke();
        }

        public event Action<List<PaymentType>> OnPaymentTypeListUpdate;

        public void RaiseEventPaymentTypeListUpdate(List<PaymentType> paymentTypeList)
        {
            OnPaymentTypeListUpdate?.Invoke(paymentTypeList);
        }

        /// <summary>
        /// The ??= creates the OnlinePaySpace on first access only, so every screen drives and
        /// listens to the same payment flow.
        /// </summary>
        public OnlinePaySpace OnlinePay
        {
            get
            {
                _onlinePay ??= new OnlinePaySpace();
                return _onlinePay;
            }
        }

        /// <summary>
        /// Runs one online-payment flow at a time, in the same way as OrderSpace: RegisterAsync,
        /// RestoreState or Cancel starts CheckPaymentStatus, which arms a flow timer and polls
        /// GetPaymentInfo after DelayGetPaymentInfo until a state other than Processing or WebView
        /// arrives or the flow times out.
        /// </summary>
        public class OnlinePaySpace
        {
            // шаблон события статуса онлайн-оплаты
            public delegate void EventOnlinePayStatusChanged(ApiOnlinePayWorker.State status, string message = null, string paymentId = null, double? tStamp = null, ApiOnlinePayWorker.InfoType info = null, ApiOnlinePayWorker.ConfigType config = null);

            // событие обработки статуса во время процесса онлайн-оплаты
            public event EventOnlinePayStatusChanged OnOnlinePayStatusChanged;

            private Guid _orderId;
            private ApiOnlinePayWorker.ConfigType _config;
            private DateTime _dtmFlowStart;
            /// <summary>
            /// _tStamp and _state hold the last reported timestamp and state, so only changes reach
            /// subscribers; CancelTimerPaymentFlow clears _tStamp.
            /// </summary>
            private double? _tStamp;
            private ApiOnlinePayWorker.State _state;

            /// <summary>
            /// _tokenGetPaymentInfoDelay cancels the wait before the next poll; _tokenOnlinePayFlow
            /// bounds the whole flow and also cancels in-flight payment requests.
            /// </summary>
            private System.Threading.CancellationTokenSource _tokenGetPaymentInfoDelay;
            private System.Threading.CancellationTokenSource _tokenOnlinePayFlow;

            /// <summary>
            /// Lets other code send a payment status to the same subscribers without going through
            /// the polling loop.
            /// </summary>
            public void RaiseEventStatusChanged(ApiOnlinePayWorker.State status, string message = null, string paymentId = null, double? tStamp = null, ApiOnlinePayWorker.InfoType info = null, ApiOnlinePayWorker.ConfigType config = null)
            {
                OnOnlinePayStatusChanged?.Invoke(status, message, paymentId, tStamp, info, config);
            }

            /// <summary>
            /// Registers the payment with the server and, unless it is rejected, saves resume state
            /// and starts polling. Because this is an async Task, a missing ExternalId reaches the
            /// caller as a faulted task.
            /// </summary>
            public async Task RegisterAsync(OrderRequest orderRequest, bool isSaveCard, string paymentKey, OnlinePaySubtypeEnum paymentSubtype, string encryptedPaymentData = null)
            {
                if (orderRequest.Order.ExternalId == null)
                    throw new NullReferenceException();
                _orderId = orderRequest.Order.ExternalId.Value;

                // The order's ExternalId identifies the payment in every later status and cancel
                // request.
                var response = await ApiOnlinePayWorker.RegisterAsync(_orderId, orderRequest, isSaveCard, paymentKey, paymentSubtype, encryptedPaymentData);
                if (response?.ErrorCode == ApiOnlinePayWorker.ErrorCode.Error)
                {
                    // A rejection ends the flow with PaymentFail, using the server message or a
                    // fixed fallback; no resume state is saved.
                    OnOnlinePayStatusChanged?.Invoke(ApiOnlinePayWorker.State.PaymentFail, response.DisplayMessage.IsNotNull() ? response.DisplayMessage : "Платеж банковской картой невозможен");
                    return;
                }

                // A null response or config leaves _config null, and CheckPaymentStatus then uses
                // the AppConstant defaults.
                _config = response?.Config;

                // Сохранение состояния для возможного рестарта приложения
                AppSettings.OnlinePaySavedState = new AppSettings.OnlinePaySavedStateType
                {
                    OrderRequest = orderRequest
                };

                // Saved state comes first, so an app restarted during polling can resume via
                // RestoreState.
                CheckPaymentStatus();
            }

            /// <summary>
            /// Resumes polling for an order id alone, without registering again; an old _config, if
            /// any, is kept.
            /// </summary>
            public void RestoreState(Guid orderId)
            {
                _orderId = orderId;
                CheckPaymentStatus();
            }

            /// <summary>
            /// Asks the server to cancel or refund the payment for the given order, then polls its
            /// status; an error is reported as RefundFail with the server message or a fallback.
            /// </summary>
            public async void Cancel(Guid orderId)
            {
                var response = await ApiOnlinePayWorker.CancelAsync(orderId);
                if (response?.ErrorCode == ApiOnlinePayWorker.ErrorCode.Error)
                {
                    OnOnlinePayStatusChanged?.Invoke(ApiOnlinePayWorker.State.RefundFail, response.DisplayMessage.IsNotNull() ? response.DisplayMessage : "Платеж банковской картой невозможен");
                    return;
                }

                // Polling uses _orderId, which is not set from orderId here, so the loop follows
                // whatever order the flow last used.
                CheckPaymentStatus();
            }

            /// <summary>
            /// Uses the defaults only when no config is held, then arms the flow timer before the
            /// first poll.
            /// </summary>
            private void CheckPaymentStatus()
            {
                if (_config == null)
                {
                    _config = new ApiOnlinePayWorker.ConfigType
                    {
                        TimeoutOnlinePayFlow = AppConstant.OnlinePay.TimeoutOnlinePayFlow,
                        TimeoutRequest = AppConstant.OnlinePay.TimeoutRequest,
                        DelayGetPaymentInfo = AppConstant.OnlinePay.DelayGetPaymentInfo,
                    };
                }

                _dtmFlowStart = DateTime.Now;

                // Must run before GetPaymentInfo, because the flow token it stores synchronously
                // is checked at the start of each poll.
                RunTimerPaymentFlow();
                OnOnlinePayStatusChanged?.Invoke(ApiOnlinePayWorker.State.Processing);
                GetPaymentInfo(_orderId);
            }

            // цикл ожидания регулярного запроса статуса оплаты
            private async void GetPaymentInfo(Guid orderId)
            {
                // Fails the payment when the flow timer is gone or the elapsed seconds exceed
                // TimeoutOnlinePayFlow. For example, with 120 s configured, a poll at 121 s
                // reports PaymentFail without a request.
                if (_tokenOnlinePayFlow == null || (DateTime.Now - _dtmFlowStart).TotalSeconds > _config.TimeoutOnlinePayFlow)
                {
                    CancelTimerPaymentFlow();
                    OnOnlinePayStatusChanged?.Invoke(ApiOnlinePayWorker.State.PaymentFail, "Платеж отклонен");
                    return;
                }

                // The flow token is passed along, so a flow timeout also cancels the request in
                // flight.
                var response = await ApiOnlinePayWorker.GetPaymentInfoAync(orderId, _config.TimeoutRequest, _tokenOnlinePayFlow.Token);
                // No response means try again after the poll delay, still within the flow window.
                if (response == null)
                {
                    RunTimerGetPaymentInfoDelay();
                    return;
                }

                // A server error stops both timers and reports PaymentFail with the server's
                // message.
                if (response.ErrorCode == ApiOnlinePayWorker.ErrorCode.Error)
                {
                    CancelTimerPaymentFlow();
                    OnOnlinePayStatusChanged?.Invoke(ApiOnlinePayWorker.State.PaymentFail, response.DisplayMessage);
                    return;
                }

                // Only a new timestamp, state or config is reported; the latest config is kept for
                // later delays and timeouts.
                if (!Equals(response.Tstamp, _tStamp) || response.State != _state || response.Config.Serialized() != _config.Serialized())
                {
                    _tStamp = response.Tstamp;
                    _state = response.State;
                    _config = response.Config;

                    // A card is remembered only on PaymentSuccess when the server returned both a
                    // payment key and a masked card number.
                    if (response.State == ApiOnlinePayWorker.State.PaymentSuccess &&
                        !string.IsNullOrEmpty(response.Info?.PaymentKey) &&
                        !string.IsNullOrEmpty(response.Info?.Pan))
                    {
                        AppSettings.CardOnlineRebillIdLast = response.Info.PaymentKey;
                        AppSettings.CardOnlinePanLast = response.Info.Pan;
                        AppSettings.CardOnlineBankLast = AppConfig.External.OnlinePayType;
                        // The card is stored under the currently configured online pay provider,
                        // the same value stored as the last used bank.
                        AddBankCard(response.Info.PaymentKey, response.Info.Pan, response.Info.BankName, response.Info.CardType, AppConfig.External.OnlinePayType);
                    }

                    // Subscribers receive the payment id, info and config with the state.
                    OnOnlinePayStatusChanged?.Invoke(response.State, response.DisplayMessage, response.PaymentId, response.Tstamp, response.Info, response.Config);
                }

                // WebView is treated as still in progress, like Processing, so polling goes on
                // while it is shown; any other state ends the flow.
                if (response.State == ApiOnlinePayWorker.State.Processing || response.State == ApiOnlinePayWorker.State.WebView)
                {
                    RunTimerGetPaymentInfoDelay();
                }
                else
                {
                    CancelTimerPaymentFlow();
                }
            }

            /// <summary>
            /// Stores or refreshes a saved card for one pay provider. An existing card with the
            /// same Pan, BankName and Type is updated; otherwise a new card is created with a fresh
            /// Id and the current date.
            /// </summary>
            private void AddBankCard(string token, string pan, string bankName, BankCardTypeEnum type, OnlinePayType onlinePayType)
            {
                var bankCardList = AppSettings.GetBankCardList(onlinePayType);
                // The match uses all three fields, so the same number reported with a different
                // bank name or card type becomes a separate card.
                var bankCard = bankCardList?.Find(b => b.Pan == pan && b.BankName == bankName && b.Type == type) ?? new BankCard
                {
                    Id = Guid.NewGuid(),
                    Date = DateTime.Now,
                    Pan = pan,
                    BankName = bankName,
                    Type = type,
                    OnlinePayType = onlinePayType,
                };

                // The token is replaced in both cases, so a known card always keeps the latest
                // payment key.
                bankCard.Token = token;
                AppSettings.SaveBankCard(bankCard);

                // первая сохраненная карта становится картой по умолчанию
                if (!(bankCardList?.Any() ?? false))
                {
                    // Decided from the list read before saving. For example, a first card ever
                    // added finds a null or empty list and becomes the default; a second,
                    // different card finds one card and leaves the default unchanged.
                    AppSettings.SetBankCardDefault(bankCard.Id);
                }
            }

            // timer ожидания перед запросом статуса оплаты
            private async void RunTimerGetPaymentInfoDelay()
            {
                // Cancelling first leaves at most one pending payment poll.
                CancelGetPaymentInfoDelay();

                using (_tokenGetPaymentInfoDelay = new System.Threading.CancellationTokenSource())
                {
                    try
                    {
                        // DelayGetPaymentInfo is in seconds, from the latest config the server
                        // sent.
                        await Task.Delay(TimeSpan.FromSeconds(_config.DelayGetPaymentInfo), _tokenGetPaymentInfoDelay.Token);
                    }
                    catch (Exception)
                    {
                        // A cancelled wait drops the next poll, which stops the loop.
                        return;
                    }
                }

                // Each poll starts a new async-void pass instead of looping inside one method.
                GetPaymentInfo(_orderId);
            }
            /// <summary>
            /// Cancels and disposes the poll-delay source; the catch covers a source the using
            /// block already disposed.
            /// </summary>
            private void CancelGetPaymentInfoDelay()
            {
                try
                {
                    _tokenGetPaymentInfoDelay?.Cancel();
                    _tokenGetPaymentInfoDelay?.Dispose();
                }
                catch
                {
                    _tokenGetPaymentInfoDelay = null;
                }

                _tokenGetPaymentInfoDelay = null;
            }

            /// <summary>
            /// Arms the overall payment timeout; if it runs out uncancelled, the flow is cleared
            /// and PaymentFail is reported.
            /// </summary>
            private async void RunTimerPaymentFlow()
            {
                // Cancels the previous flow timer and any pending poll delay before storing the
                // new source.
                CancelTimerPaymentFlow();

                using (_tokenOnlinePayFlow = new System.Threading.CancellationTokenSource())
                {
                    try
                    {
                        await Task.Delay(TimeSpan.FromSeconds(_config.TimeoutOnlinePayFlow), _tokenOnlinePayFlow.Token);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }

                // Clears the timer fields first, so a poll that runs later sees a null token and
                // stops instead of polling again.
                CancelTimerPaymentFlow();

                OnOnlinePayStatusChanged?.Invoke(ApiOnlinePayWorker.State.PaymentFail, "Платеж отклонен");
            }
            /// <summary>
            /// Stops the payment flow: poll delay first, then the flow timer, then the timestamp,
            /// so the next flow reports its first status even if the timestamp repeats.
            /// </summary>
            private void CancelTimerPaymentFlow()
            {
                CancelGetPaymentInfoDelay();
                try
                {
                    _tokenOnlinePayFlow?.Cancel();
                    _tokenOnlinePayFlow?.Dispose();
                }
                catch
                {
                    _tokenOnlinePayFlow = null;
                }

                _tokenOnlinePayFlow = null;
                _tStamp = null;
            }
        }

        /// <summary>
        /// Read-only from outside; only the loyalty calculation and its raise methods change it.
        /// </summary>
        public AppProcessStatusType CalculateOrderLoyaltyStatus
        {
            get { return _calculateOrderLoyaltyStatus; }
        }

        public event Action<ApiDeliveryWorker.CheckinAndCheckCreateOrderResult> OnChangeOrderLoyalty;

        /// <summary>
        /// Notifies with a null result without changing the stored status; CalculateOrderLoyalty
        /// uses it when the device is offline.
        /// </summary>
        public void RaiseEventChangeOrderLoyalty()
        {
            OnChangeOrderLoyalty?.Invoke(null);
        }

        /// <summary>
        /// Stores the status, then notifies with a null result, so subscribers read the status and
        /// get no data.
        /// </summary>
        private void RaiseEventChangeOrderLoyalty(AppProcessStatusType status)
        {
            _calculateOrderLoyaltyStatus = status;
            OnChangeOrderLoyalty?.Invoke(null);
        }

        /// <summary>
        /// Stores the status and passes the server result to subscribers.
        /// </summary>
        private void RaiseEventChangeOrderLoyalty(AppProcessStatusType status, ApiDeliveryWorker.CheckinAndCheckCreateOrderResult loyalty)
        {
            _calculateOrderLoyaltyStatus = status;
            OnChangeOrderLoyalty?.Invoke(loyalty);
        }

        /// <summary>
        /// Builds an order request from the basket and settings, asks the server for bonuses (when
        /// the bonus system is active) and for the order check, and saves both results together.
        /// Cancellation observed after a server call is thrown as an exception, which
        /// CalculateOrderLoyalty tells apart using its own token.
        /// </summary>
        private async Task<ApiDeliveryWorker.CheckinAndCheckCreateOrderResult> CalculateOrderLoyaltyAsync(RequestSourceEnum requestSource, List<Basket> basketList, System.Threading.CancellationToken ct, OrderTypeEnum orderType, Address address, Guid? terminalId, DateTime? orderTime, string deliveryGroupName)
        {
            #region Входные данные
            // A null basket means the stored basket; a caller can pass a list that has not been
            // saved yet.
            if (basketList == null)
                basketList = await DatabaseHelper.GetBasketListAsync();

            List<DeliveryTerminal> terminalList = null;
            var terminalIdDef = terminalId;

            // приводим orderType к решению ошибки сервера, 
            // не вижу смысла раскапывать ошибку, в серверной части уже убрали этот код
            if (orderType == OrderTypeEnum.None)
                orderType = AppConfig.External.OrderTypeRequired && AppSettings.OrderTypeActive != OrderTypeEnum.None ? AppSettings.OrderTypeActive : OrderTypeEnum.Delivery;

            // Если точка продаж равна null и включен функционал выбора точки, где будет забран заказ, то пробуем понять, может она уже была выбрана
            if (terminalId == null && AppSettings.TerminalIdActiveList is { Count: 1 })
            {
                // With no terminal given and exactly one active terminal, that terminal is used,
                // and its delivery group name replaces the deliveryGroupName argument.
                terminalIdDef = AppSettings.TerminalIdActiveList.First();
                terminalList = await DatabaseHelper.GetTerminalListAsync();
                // The terminal list loaded here is kept and reused by the segment step below.
                deliveryGroupName = terminalList?.Find(x => x.Id == terminalIdDef)?.DeliveryGroupName;
            }

            // Only Product basket items become order items; other basket item types add nothing to
            // the sum.
            decimal fullSum = 0;
            var orderItemList = new List<OrderItem>();

            if (basketList != null)
            {
                // ToList takes a snapshot, so the loop does not run against the source while it is
                // built.
                foreach (var b in basketList.Where(x => x.ItemType == BasketItemType.Product).ToList())
                {
                    var orderItem = new OrderItem
                    {
                        Id = b.Product.Id,
                        OrderItemId = b.Id,
                        Code = b.Product.Code ?? string.Empty,
                        Category = b.Product.Category ?? string.Empty,
                        Name = b.Product.Name,
                        Amount = b.Count,
                        Modifiers = b.ModifierList
                    };
                    
                    // The price is picked for the order type decided above. A product with no
                    // price for that type makes .Value throw, and the run is reported as Error.
                    var pricePosition = b.Product.Prices.GetPrice(orderType)?.Price;
                    orderItem.Sum = pricePosition.Value;
                    
                    orderItemList.Add(orderItem);
                    // OrderItem.Sum holds the unit price, while fullSum adds price times count.
                    // For example, products at 150 × 2 and 90 × 1 give a full sum of 390.
                    fullSum += pricePosition.Value * b.Count;
                }
            }

            // IsSelfService follows the order type, while OrderType here is DeliveryOrder whatever
            // the choice; DeliveryTerminalId takes the argument, not the single-terminal default.
            var order = new Order
            {
                FullSum = fullSum,
                Phone = null,
                Items = orderItemList,
                IsSelfService = orderType != OrderTypeEnum.Delivery,
                OrderType = OrderType.DeliveryOrder,
                DeliveryTerminalId = terminalId
            };
            
            if (orderTime.HasValue)
            {
                // The time is formatted as local date and time followed by its UTC offset.
                order.Date = $"{orderTime:yyyy-MM-dd HH:mm:ss zzz}";
            }

            if (orderType == OrderTypeEnum.Delivery)
            {
                // With no address passed, the saved address is loaded; if it is gone, an address
                // holding only the current city name is used instead. With no saved AddressId, the
                // address stays null.
                if (address == null && AppSettings.AddressId != Guid.Empty)
                {
                    address = await DatabaseHelper.GetAddressAsync(AppSettings.AddressId);
                    if (address == null)
                    {
                        address = new Address
                        {
                            City = AppSettings.CityName
                        };
                    }
                }

                // Only delivery orders carry an address; self-service and self-inside orders send
                // none.
                order.Address = address;
            }
            
            // No phone is sent; the customer is identified to the bonus system by its id and, on
            // the request, by the access token.
            var customer = new Customer
            {
                Phone = null,
                Name = AppSettings.OwnerName,
                Id = AppSettings.BonusSystem.CustomerId,
            };
            
            // RequestSource is sent as the enum member's name.
            var orderRequest = new OrderRequest
            {
                Customer = customer,
                Order = order,
                IsSelfInside = orderType == OrderTypeEnum.SelfInside,
                TerminalAvailableList = AppSettings.TerminalIdActiveList,
                CustomerAccessToken = AppSettings.BonusSystem.AccessToken,
                RequestSource = Enum.GetName(typeof(RequestSourceEnum), requestSource)
            };
            
            ////////////////////
            // ПРОМОКОД
            ////////////////////
            if (AppConfig.External.PromoCodeAvailable)
            {
                // A promo code is attached only when the feature is available and a non-empty code
                // is stored.
                if (AppSettings.PromoCode.IsNotNull())
                {
                    orderRequest.PromoCode = AppSettings.PromoCode;
                }
            }

            ////////////////////
            // ТОЧКА ПРОДАЖ
            ////////////////////
            if (terminalIdDef != null)
            {
                // A terminal is sent for pickup and eat-in orders, and for delivery only when the
                // config asks to always show the delivery terminal.
                if (orderType == OrderTypeEnum.SelfService || orderType == OrderTypeEnum.SelfInside ||
                   (orderType == OrderTypeEnum.Delivery && AppConfig.External.CheckoutOrderShowAlwaysDeliveryTerminal))
                {
                    orderRequest.DeliveryTerminalId = terminalIdDef;
                }
            }

            ////////////////////
            // НАЗВАНИЕ СЕГМЕНТА
            ////////////////////
            if (deliveryGroupName.IsNotNull())
                orderRequest.Order.PointOfSaleGroupName = deliveryGroupName;
            
            ////////////////////
            // ВЫЗОВ МЕТОДА СЕРВЕРА
            ////////////////////
            
            // расчет бонусов
            ApiDeliveryWorker.Bonus.CheckinResultResponse checkinResult = null;
            if (AppSettings.BonusSystem.IsActive)
            {
                // With the bonus system off, no bonus request is made and CheckinResult stays
                // null.
                var r = await ApiDeliveryWorker.Bonus.CalculateCheckinResultAsync(orderRequest, true, ct);
                checkinResult = r;
                if (ct.IsCancellationRequested)
                {
                    // A request cancelled by a newer run is turned into an exception here, so no
                    // stale result reaches the settings or subscribers.
                    throw new Exception();
                }
            }
            
            // расчет скидки
            CheckCreateOrderResult checkCreateOrderResult = null;
            // An empty basket skips the order check, so CheckCreateOrderResult stays null and the
            // caller reports Error.
            if (orderRequest.Order.Items.Any())
            {
                // The bonus discount is applied to the request before the order check, so the
                // check sees the discounted order; with no bonus result it is 0.
                orderRequest.Discount = checkinResult?.DiscountSum ?? 0;
                var r = await ApiDeliveryWorker.CheckCreateOrderAsync(orderRequest, ct);
                checkCreateOrderResult = r;
            }
            
            // Checked after the order check too, whether or not it ran.
            if (ct.IsCancellationRequested)
            {
                throw new Exception();
            }

            ////////////////////
            // РАСЧЕТ НАЗВАНИЯ СЕГМЕНТА
            ////////////////////
            if (deliveryGroupName.IsNull() && orderType == OrderTypeEnum.Delivery)
            {
                // For delivery without a known group, the group is taken from the terminal the
                // server assigned in its delivery restriction; this needs the bonus system.
                if (checkCreateOrderResult?.DeliveryRestriction?.DeliveryTerminalId != null && AppSettings.BonusSystem.IsActive)
                {
                    // Compares with the request stored by the previous SaveOrderLoyalty; without
                    // one, nothing is recalculated and the group stays empty.
                    var request = AppSettings.GetOrderLoyalty()?.Request;
                    if (request?.Order != null)
                    {
                        if (terminalList == null)
                            terminalList = await DatabaseHelper.GetTerminalListAsync();
                        // The terminal list is loaded only if the single-terminal step did not
                        // already load it.
                        var deliveryGroupNameNew = terminalList?.Find(x => x.Id == checkCreateOrderResult.DeliveryRestriction.DeliveryTerminalId)?.DeliveryGroupName;
                        // A changed group name means the bonus result may differ, so the bonus
                        // request is sent again with the new group.
                        if (request.Order.PointOfSaleGroupName != deliveryGroupNameNew)
                        {
                            orderRequest.Order.PointOfSaleGroupName = deliveryGroupNameNew;
                            checkinResult = await ApiDeliveryWorker.Bonus.CalculateCheckinResultAsync(orderRequest, true, ct);
                            if (ct.IsCancellationRequested)
                            {
                                throw new Exception();
                            }
                        }
                        else
                        {
                            // An unchanged group is copied onto the request, so the saved request
                            // keeps the segment for the next comparison.
                            orderRequest.Order.PointOfSaleGroupName = request.Order.PointOfSaleGroupName;
                        }
                        request = null;
                    }
                }
            }
            
            ////////////////////
            // СОХРАНЕНИЕ РЕЗУЛЬТАТА РАСЧЕТОВ СЕРВЕРА
            ////////////////////
            var result = new ApiDeliveryWorker.CheckinAndCheckCreateOrderResult
            {
                CheckinResult = checkinResult,
                CheckCreateOrderResult = checkCreateOrderResult
            };
            // The request is saved with its result, and the next calculation compares its segment
            // against this one.
            AppSettings.SaveOrderLoyalty(orderRequest, result);
            return result;
            #endregion
        }
        
        /// <summary>
        /// Starts a loyalty calculation and reports its outcome through OnChangeOrderLoyalty. A new
        /// call cancels the one still running, so only the latest one finishes with Success or
        /// Error. Because it is async void, callers cannot await it and learn the result only from
        /// the event and CalculateOrderLoyaltyStatus.
        /// </summary>
        public async void CalculateOrderLoyalty(
            RequestSourceEnum requestSource = RequestSourceEnum.Basket, 
            List<Basket> basketList = null, 
            OrderTypeEnum orderType = OrderTypeEnum.None, 
            Address deliveryAddress = null, 
            Guid? deliveryTerminalId = null, 
            DateTime? deliveryDateTime = null, 
            string deliveryGroupName = null)
        {
            ////////////////////
            // ПРОВЕРКА НАЛИЧИЯ ИНТЕРНЕТА
            ////////////////////
            
            if (!Util.IsOnline(this))
            {
                // Offline, subscribers are notified with no result and the stored status is left
                // as it was.
                RaiseEventChangeOrderLoyalty();
                return;
            }
            
            ////////////////////
            // ОТМЕНА ПРЕДЫДУЩЕГО РАСЧЕТА
            ////////////////////
            if (_tokenOrderLoyalty != null)
            {
                // Cancelling the older run makes its CalculateOrderLoyaltyAsync throw at its next
                // check, and its catch then stays silent.
                _tokenOrderLoyalty.Cancel();
                _tokenOrderLoyalty = null;
            }
            
            ////////////////////
            // ВЫЗОВ МЕТОДА СЕРВЕРА
            ////////////////////
            
            RaiseEventChangeOrderLoyalty(AppProcessStatusType.Processing);
            
            // The local copy lets this run's catch inspect its own token even after a newer run
            // has replaced the field.
            _tokenOrderLoyalty = new System.Threading.CancellationTokenSource();
            var tokenOrderLoyalty = _tokenOrderLoyalty;

            ApiDeliveryWorker.CheckinAndCheckCreateOrderResult r;
            try
            {
                // The token passed here belongs to this run and reaches the server calls.
                r = await CalculateOrderLoyaltyAsync(requestSource, basketList, _tokenOrderLoyalty.Token, orderType, deliveryAddress, deliveryTerminalId, deliveryDateTime, deliveryGroupName);
            }
            catch (Exception)
            {
                // A cancelled calculation leaves the status at Processing and raises nothing, so
                // the run that superseded it is the one that reports the outcome; a failed one
                // reports Error.
                if (!tokenOrderLoyalty.IsCancellationRequested)
                {
                    RaiseEventChangeOrderLoyalty(AppProcessStatusType.Error);
                    _tokenOrderLoyalty = null;
                }
                return;
            }
            // Success needs a result, a bonus result when the bonus system is active, and an
            // order-check result. For example, an empty basket has no check result and ends as
            // Error; the ternary stores Success itself, and the call below stores either value.
            var status = r != null && (!AppSettings.BonusSystem.IsActive || r.CheckinResult != null) && r.CheckCreateOrderResult != null ? 
                _calculateOrderLoyaltyStatus = AppProcessStatusType.Success : 
                AppProcessStatusType.Error;

            // Subscribers get the final status together with the result, which may also be passed
            // with Error.
            RaiseEventChangeOrderLoyalty(status, r);
            // The field is cleared so the next call has no token to cancel.
            _tokenOrderLoyalty = null;
        }
    }
}
