// Stand-in for the ad service that shows the game's banner: no ad is served, the banner is printed.
public static class AdBanner {
	public static void Show() => System.Console.WriteLine("[ad] banner shows");
}
