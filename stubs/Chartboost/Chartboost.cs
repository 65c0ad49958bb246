// Stand-in for the Chartboost ad SDK (not the SDK): an interstitial asked for is shown and closed
// at once, and says so. No ad service is reached.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation GameOver = new CBLocation("GameOver");

        private readonly string _name;

        private CBLocation(string name)
        {
            _name = name;
        }

        public override string ToString() => _name;
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didDisplayInterstitial;

        public static event Action<CBLocation> didCloseInterstitial;

        public static void showInterstitial(CBLocation location)
        {
            Console.WriteLine("ad: interstitial shown at " + location);
            didDisplayInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
        }
    }
}
