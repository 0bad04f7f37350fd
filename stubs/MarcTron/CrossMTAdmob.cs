// Stand-in for MarcTron ads (NuGet MarcTron.Admob), for running on the stand-in phone:
// interstitials are loaded and shown as lines on the console.
using System;

namespace MarcTron.Plugin
{
    public class CrossMTAdmob
    {
        public static CrossMTAdmob Current { get; } = new CrossMTAdmob();

        string loadedInterstitial;

        public void LoadInterstitial(string adUnitId)
        {
            loadedInterstitial = adUnitId;
            Console.WriteLine("[ad] interstitial loaded: " + adUnitId);
        }

        /// <summary>Shows the loaded interstitial once; a new one must be loaded for the next show.</summary>
        public void ShowInterstitial()
        {
            if (loadedInterstitial == null)
            {
                Console.WriteLine("[ad] no interstitial loaded");
                return;
            }
            Console.WriteLine("[ad] interstitial shown: " + loadedInterstitial);
            loadedInterstitial = null;
        }
    }
}
