// Stand-in of AppMetrica (Com.Yandex.Metrica; no Android runs here): the app only has a `using` of it.
namespace Com.Yandex.Metrica
{
    public static class YandexMetrica
    {
    }
}
