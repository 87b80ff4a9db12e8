/*
 * Receives the entered digits as an int list and a cancel flag.
 */
using System.Collections.Generic;

namespace SRDebugger.UI.Controls
{
	public delegate void PinEntryControlCallback(IList<int> result, bool didCancel);
}
