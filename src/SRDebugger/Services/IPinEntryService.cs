/*
 * Shows a keypad for a required PIN and reports the result through a callback; allowCancel
 * defaults to true, and a second overload marked obsolete also takes blockInput.
 */
using System.Collections.Generic;

namespace SRDebugger.Services
{
	public interface IPinEntryService
	{
		bool IsShowingKeypad { get; }

		void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback, bool allowCancel = true);

		[System.Obsolete("blockInput param is deprecated (and ignored), please use overload without it.")]
		void ShowPinEntry(IList<int> requiredPin, string message, PinEntryCompleteCallback callback, bool blockInput, bool allowCancel);
	}
}
