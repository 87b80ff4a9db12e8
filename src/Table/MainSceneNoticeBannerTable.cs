/*
 * Keeps notice banner rows from CSV in a list and, for a given time, returns the IDs of banners
 * whose view window contains that time, highest priority first. Initialize must run first and
 * loads once unless reload clears and refills the list.
 */
using UnityEngine;
using Evlalin;
using System;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class MainSceneNoticeBannerTable
	{
		private const int bannerIDNum = 2;
		public static int GetSize()
		{
			return _datas.Count;
		}

		public static List<uint> GetViewBannerList(DateTime nowTime)//nowTimeが表示対象であるBannerの一覧
		{
			List<int> viewIndexList = new List<int>();
			List<uint> bannerIDList = new List<uint>();
			// Both window ends are inclusive, so a banner ending exactly at nowTime is still
			// returned.
			for (int idIndex = 0; idIndex < _datas.Count; ++idIndex)
			{
				if (_datas[idIndex]._viewStartTime <= nowTime && nowTime <= _datas[idIndex]._viewEndTime)
				{
					viewIndexList.Add(idIndex);
				}
			}
			// Sorting indices rather than rows leaves _datas in file order; List.Sort is not
			// stable, so banners of equal priority may come back in any order.
			viewIndexList.Sort((a,b) => _datas[b]._priority.value - _datas[a]._priority.value); //プライオリティ降順
			// Example: visible rows with priorities 1, 5, 3 yield their banner IDs in the order 5,
			// 3, 1.
			foreach (int viewIndex in viewIndexList)
			{
				bannerIDList.Add(_datas[viewIndex]._bannerID.value);
			}
			return bannerIDList;
		}

		public static void Initialize(bool reload = false)
		{
			if (reload)
			{
				_datas.Clear();
			}
			else
			if (_initialize)
			{	
				return;
			}

			Debug.Log("Table.MainSceneNoticeBannerTable.Initialize()");

			TextAsset file;
			{
				string path;
				file = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/MainSceneNoticeBannerTable", ".csv", out path);
				if (file == null)
				{
					Debug.LogFormat("<color=red>[Table.MainSceneNoticeBannerTable] ERROR! Failure Asset Load.</color>");
					return;
				}
			}

			string[][] grid = CSV.ReadCSV(file);
			
			Debug.LogFormat("-> ver.{0}", grid[0][0]);

			// Rows are ID, start, end, priority, and they are appended without a key, so a
			// repeated banner ID is kept twice and can be returned twice.
			for (int rowIndex = 1; rowIndex < grid.Length; ++rowIndex)
			{
				MainSceneNoticeBannerData mainSceneNoticeBannerData = new MainSceneNoticeBannerData();

				int colIndex = 0;
				
				mainSceneNoticeBannerData._bannerID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				// Invariant-culture date parse, compared directly against nowTime with no time
				// zone adjustment.
				mainSceneNoticeBannerData._viewStartTime = DateTime.Parse(grid[rowIndex][colIndex], System.Globalization.CultureInfo.InvariantCulture);
				++colIndex;
				mainSceneNoticeBannerData._viewEndTime = DateTime.Parse(grid[rowIndex][colIndex], System.Globalization.CultureInfo.InvariantCulture);
				++colIndex;
				mainSceneNoticeBannerData._priority.value = int.Parse(grid[rowIndex][colIndex]);
				++colIndex;

				_datas.Add(mainSceneNoticeBannerData);
			}

			_initialize = true;
		}
		
		private class MainSceneNoticeBannerData
		{
			public ValueUInt _bannerID;
			public DateTime _viewStartTime;
			public DateTime _viewEndTime;
			public ValueInt _priority;
		}


		private static bool _initialize = false;
		/// <summary>
		/// A list rather than a dictionary, so there is no lookup by banner ID.
		/// </summary>
		private static List<MainSceneNoticeBannerData> _datas = new List<MainSceneNoticeBannerData>();
	}
}
