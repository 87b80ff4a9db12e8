using UnityEngine;
using System;

namespace Game.Utility
{
	public static class RandomTable 
	{
		public static int[] Create( int num )
		{
			int[] table = new int[ num ];
			for( int idx = 0; idx < table.Length; idx++ )
				table[ idx ] = idx;
			// Swaps every slot with a random slot at or after it so the result holds each of 0..num-1 exactly
			// once. With num 0 it returns an empty array.
			for( int idx = 0; idx < table.Length; idx++ )
			{
				int tmp, target = UnityEngine.Random.Range( idx, table.Length );
				tmp = table[ idx ]; table[ idx ] = table[ target ]; table[ target ] = tmp;
			}
			return table;
		}
	}

}
