/*
 * Holds ad unit ID strings and a timerad value as mutable statics shared app-wide.
 */
using UnityEngine;

public class GlobalVariable
{
    public static string adUnitID = "YOUR_BANNER_AD_UNIT_ID";
    public static string interadmob = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public static string rewardedvideo = "YOUR_REWARDED_AD_UNIT_ID";
    public static float timerad = 30;
}
