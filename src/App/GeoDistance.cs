using System;

namespace App
{
    public static class GeoDistance
    {
        /// <summary>
        /// Haversine great-circle distance; X is latitude and Y is longitude, both in degrees.
        /// Miles selects miles, every other unit kilometres.
        /// </summary>
        public static double GetDistance(Vector2D firstLocation, Vector2D secondLocation, DistanceUnit unit)
        {
            double lat1 = firstLocation.X, lon1 = firstLocation.Y, lat2 = secondLocation.X, lon2 = secondLocation.Y;
            double R;
            switch (unit)
            {
                case DistanceUnit.Miles: R = 3960; break; // Radius of the earth in Miles 
                default: R = 6371; break; // Radius of the earth in km  
            }

            var dLat = deg2rad(lat2 - lat1);  // deg2rad below  
            var dLon = deg2rad(lon2 - lon1);
            // Example: two points one degree of longitude apart on the equator give about 111.2
            // km, or about 69.1 miles with the 3960 radius.
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);

            // Rounding can push sqrt(a) slightly above 1 for near-antipodal points, which would
            // make Asin return NaN; the clamp keeps it at most pi/2.
            var c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            var d = R * c; // Distance in whatever format they specified  
            return d;
        }

        private static double deg2rad(double deg)
        {
            return deg * (Math.PI / 180);
        }
    }

}
