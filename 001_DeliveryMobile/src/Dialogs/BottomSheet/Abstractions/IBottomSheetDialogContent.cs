/*
 * Defines what a bottom sheet dialog needs from its content: the Android view to show, success,
 * error and close events, and a cleanup call, plus a separate optional contract for reporting
 * height changes.
 */
using Android.Views;
using System;

namespace DeliveryMobile.Dialogs.BottomSheet.Abstractions;

public interface IBottomSheetDialogContent
{
    View ContentView { get; }
    event Action OnSuccess; // Успешное закрытие
    event Action<string> OnError; // Ошибка
    event Action OnClose;
    void Cleanup();
}

public interface IBottomSheetHeightChangeNotifier
{
    event Action OnChangeHeight;
    float GetViewHeight();
}
