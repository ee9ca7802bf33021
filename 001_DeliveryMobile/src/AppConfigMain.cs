/*
 * Supplies the application's display name, unescaping any HTML ampersand entity.
 */
namespace DeliveryMobile;

public static class AppConfigMain
{
    public static string ApplicationName => "FOODHALL".Replace("&amp;", "&");
}
