/*
 * Holds compile-time constants for connecting to the order service: default API address, login,
 * password and database key.
 */
namespace DeliveryMobile;

public struct DeliveryAccount
{
    public const string ApiUrlDefault = "https://api.orderservice.example";
    public const string Login = "YOUR_LOGIN";
    public const string Pass = "YOUR_PASSWORD";
    public const string KeyDb = "YOUR_DB_KEY";
}
