/*
 * Opens a test scene that shows the food info window listing every entry of the food table. Awake
 * initializes the food, ingredient and chara auto skill tables first, so the food table is filled
 * when Start reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using PlayData;

namespace WindowCharaInfo
{
	public class Root : Game.SceneRoot
	{
		/// <summary>
		/// <para> Awake </para>
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			Table.FoodTable.Initialize();
			Table.IngredientTable.Initialize();
			Table.CharaAutoSkillTable.Initialize();
		}
		
		/// <summary>
		/// <para> シーン開始直後の初期化 </para>
		/// </summary>
		protected override void Start()
		{
			base.Start();
			Evlalin.WindowManager _windowManager = GetComponent<WindowManager>();
			_windowManager.Initialize(null);
			
			Game.Prefab.WindowFoodInfo w = _windowManager.ShowWindow(0) as Game.Prefab.WindowFoodInfo;
			List<uint> foodIdList = new List<uint>();
			int tableSize = Table.FoodTable.GetSize();
			// Table positions 0 to size minus 1 are mapped to IDs in table order, and SetInfo gets
			// that list together with 0.
			for(uint index = 0; index < tableSize; ++index)
			{
				foodIdList.Add(Table.FoodTable.GetID(index));
			}
			w.SetInfo(foodIdList, 0);
		}
		
		/// <summary>
		/// <para> テスト用のデータ </para>
		/// </summary>
		private void SetTestData()
		{
		}
		
		/// <summary>
		/// <para> 更新関数 </para>
		/// </summary>
		protected override void Update()
		{
			base.Update();
		}
	}
}
