namespace DeliveryMobile
{
    /// <summary>
    /// Интервал доставки из списка интервалов; приложение пока не читает его полей.
    /// </summary>
    public class DeliveryInterval
    {
    }
}
