/*
 * Empty network scene root relying entirely on inherited SceneRoot behaviour.
 */
using UnityEngine;
using Evlalin;

namespace DebugNetworkScene
{
	public class Root : SceneRoot
	{		
	}
}
