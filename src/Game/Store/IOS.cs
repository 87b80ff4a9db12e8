/*
 * An iOS store type that adds nothing to Base, inheriting its behavior.
 */
using UnityEngine;
using Evlalin;

namespace Game.Store
{
    public class IOS : Base
    {
		#region Payment / Main

		#endregion
    }
}
