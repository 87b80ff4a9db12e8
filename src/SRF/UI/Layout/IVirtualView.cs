/*
 * A view that is handed its data as an untyped object.
 */
using UnityEngine;

namespace SRF.UI.Layout
{
	public interface IVirtualView
	{
		void SetDataContext(object data);
	}
}
