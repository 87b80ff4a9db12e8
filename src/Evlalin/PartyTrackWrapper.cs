/*
 * Logs each call and forwards app start-up and purchase reports to the Partytrack SDK, with
 * payments always sent in a fixed currency code.
 */
using UnityEngine;

namespace Evlalin {
	public class PartyTrackWrapper {
		public static void Initialize() {
			Debug.Log("Call Evlalin.PartyTrackWrapper.Initialize");
			Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
		}
		
		public static void SendPayment(string itemName, int itemNum, double itemPrice) {
			Debug.Log("Call Evlalin.PartyTrackWrapper.SendPayment");
			Partytrack.sendPayment(itemName, itemNum, "JPY", itemPrice);
		}

	}
}
