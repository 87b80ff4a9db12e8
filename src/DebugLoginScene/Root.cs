/*
 * Empty login scene root relying entirely on inherited SceneRoot behaviour.
 */
using UnityEngine;
using Evlalin;

// LoginScene
namespace DebugLoginScene
{
	public class Root : SceneRoot
	{
	}
}
