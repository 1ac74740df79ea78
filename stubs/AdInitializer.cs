// A plain stand-in for the ad and analytics services: it logs what it is asked and shows nothing.
using UnityEngine;

public static class AdInitializer
{
	public static void LogFlurryEvent(string eventName) => Debug.Log("Analytics event: " + eventName);
	public static void ShowGameCompleteScreenAdd() => Debug.Log("Ad asked: game complete screen");
	public static void ShowChartboost() => Debug.Log("Ad asked: interstitial");
	public static void ShowBackToMainMenuScreenAdd() => Debug.Log("Ad asked: back to main menu screen");
	public static void ShowGameFaillScreenAdd() => Debug.Log("Ad asked: game fail screen");
}
