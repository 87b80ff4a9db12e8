// Stand-in for the PartyTrack ad-tracking SDK: there is no tracking service here, so nothing is sent.
public static class Partytrack
{
	public static void start (int appId, string appKey) { }

	public static void sendPayment (string itemName, int itemNum, string currency, double itemPrice) { }
}
