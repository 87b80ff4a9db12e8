/*
 * Checks that a SolcheWishItem given a null request at index SolcheRequestNum hides itself, shows
 * its empty placeholder and reports neither a wish nor a clear.
 */
using Game.Prefab;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SolcheWishTests
	{
		[Fact]
		public void ASlotPastTheRequestsShowsItsEmptyPlaceholderAndCountsAsNeitherWishNorCleared()
		{
			SolcheWishItem item = new GameObject("Item0").AddComponent<SolcheWishItem>();
			item._gameObjectEmpty = new GameObject("Empty0");
			// The placeholder starts inactive, so its active state at the end can only come from
			// SetParamater.
			item._gameObjectEmpty.SetActive(false);

			item.SetParamater(null, (int)Defines.SolcheRequestNum);

			Assert.False(item.IsExistWish());
			Assert.False(item.IsCleard());
			Assert.False(item.gameObject.activeSelf);
			Assert.True(item._gameObjectEmpty.activeSelf);
		}
	}
}
