/*
 * Builds an atlas tag from a district number: Get(2) returns "district_2".
 */
namespace XPool.Lobby.UI
{
    using UnityEngine;

    public class DistrictAtlasName
    {
        private const string DistrictAtlasTagFormat = "district_{0}";

        public static string Get(int districtIndex)
        {
            return string.Format(DistrictAtlasTagFormat, districtIndex);
        }
    }
}
