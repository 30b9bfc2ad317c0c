// A stand-in for Unity Ads (UnityEngine.Advertisements). It is not Unity Ads and reaches no ad
// service: an ad is always ready, and showing one prints a line.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show() => Console.WriteLine("Advertisement: an ad was shown");
    }
}
