/*
 * Reports the client's platform and region; the platform is fixed and the region comes from
 * PreciseLocale.
 */
using Boomlagoon.JSON;
using UnityEngine;

namespace Percent
{
    /// <summary>퍼센트 라이브러리의 유틸 클래스</summary>
    public class Util
    {
        /// <summary>클라이언트의 플랫폼을 반환하는 메소드.</summary> 
        /// <returns>클라이언트의 플랫폼</returns>
        internal static string getPlatform()
        {
            // Returns this same constant on every build target.
            return "android";
        }

        /// <summary>클라이언트의 리전을 반환하는 메소드.</summary> 
        /// <returns>클라이언트의 리전</returns>
        internal static string getRegion()
        {
            return PreciseLocale.GetRegion();
        }
    }
}
