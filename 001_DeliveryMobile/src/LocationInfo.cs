using System;
using Newtonsoft.Json;

namespace DeliveryMobile
{
    /// <summary>
    /// Географическая точка (градусы WGS84); Accuracy - радиус точности в метрах, 0 если неизвестен.
    /// </summary>
    public class LocationInfo
    {
        /// <summary>
        /// Сдвиг в метрах, меньше которого точка не считается изменившейся
        /// </summary>
        private const double MinChangeDistance = 10;

        private const double EarthRadius = 6371008.8;

        [JsonProperty(PropertyName = "latitude")]
        public double Latitude { get; set; }

        [JsonProperty(PropertyName = "longitude")]
        public double Longitude { get; set; }

        [JsonProperty(PropertyName = "accuracy")]
        public double Accuracy { get; set; }

        [JsonProperty(PropertyName = "date")]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Расстояние до точки в метрах по дуге большого круга; null, если точки нет.
        /// </summary>
        public float? DistanceTo(LocationInfo location)
        {
            if (location == null)
            {
                return null;
            }

            var lat1 = Latitude * Math.PI / 180;
            var lat2 = location.Latitude * Math.PI / 180;
            var dLat = lat2 - lat1;
            var dLon = (location.Longitude - Longitude) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                    + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return (float)(2 * EarthRadius * Math.Asin(Math.Min(1, Math.Sqrt(a))));
        }

        /// <summary>
        /// Точка изменилась, если новой нет или она сместилась дальше точности обеих точек и не
        /// меньше чем на MinChangeDistance метров.
        /// </summary>
        public bool IsChange(LocationInfo location)
        {
            if (location == null)
            {
                return true;
            }

            var threshold = Math.Max(MinChangeDistance, Math.Max(Accuracy, location.Accuracy));
            return DistanceTo(location) > threshold;
        }
    }
}
