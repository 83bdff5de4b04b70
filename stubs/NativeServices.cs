// Stand-in for the ad network and the Android toast: prints what it was asked and shows nothing.
using System;

public static class NativeServices
{
    public static void ShowRotationAds(int adType, string page, bool force) => Console.WriteLine("ad asked: " + page + " page, type " + adType + (force ? ", forced" : string.Empty));

    public static void Toast(string message) => Console.WriteLine("toast: " + message);
}
