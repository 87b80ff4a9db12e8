/*
 * Fills a character gacha banner. Initialize builds a character from the table at max level with
 * no soul boost and keeps its charge max and battle parameters as the unboosted baseline. It also
 * writes the fixed name and skill labels, caches the stat, charge and skill-text labels, and
 * spawns the rarity star prefab. UpdatePowerupParameter later changes the boost count on that same
 * character and rewrites charge, skill text, buff view and stats, recoloring values that differ
 * from the baseline. InitializeBuffView and UpdatePowerupParameter use the character and labels
 * that Initialize sets, so Initialize must run first.
 */
using UnityEngine;
using Evlalin;

namespace OrderTopScene
{
	/// <summary>
	/// ガチャバナーのキャラクター表示パーツクラス
	/// </summary>
	/// <remarks>
	/// 扱えるのはキャラクターのガチャ紹介バナーのみ、アイテム等のバナー扱いにしないのは
	/// ステータス表示の更新を行いたいから
	/// アイテム等はこのクラスではなく、直接プレハブを作ること
	/// 
	/// 現在はバナーの表示をPrefabのマテリアル差し替えで行っているが、差し替え前提ではない
	/// このクラスの中のマテリアル情報だけポッコリそのまま別のクラスに持たせても対応できるインターフェースは組んでいるはずです。
	/// 
	/// ステータス表記の項目の数値を変更したい場合は、最低限
	/// Initialize, UpdatePowerupParameter　の中身を見て変更してください
	/// </remarks>
	public class GachaBannerCharacter : GachaBannerBase
	{
		#region public 変数
		#endregion

		#region private, protected 変数
		/// <summary>
		/// スキルの成長タイプの文字列情報
		/// </summary>
		[SerializeField]
		private Evlalin.ProgramText	_programTextSkillGrowthType;	

		/// <summary>
		/// スキルチャージラベル
		/// </summary>
		private UILabel	_skillChargeLabel;

		/// <summary>
		/// スキルテキストラベル
		/// </summary>
		private UILabel	_skillTextLabel;

		/// <summary>
		/// 攻撃ステータスラベル
		/// </summary>
		private UILabel	_paramAtk;

		/// <summary>
		/// 防御ステータスラベル
		/// </summary>
		private UILabel	_paramDef;

		/// <summary>
		/// ライフステータスラベル
		/// </summary>
		private UILabel	_paramHp;

		/// <summary>
		/// バフパーツ
		/// </summary>
		Game.UseBuffView _useBuffViews;

		/// <summary>
		/// パワーアップしていないキャラクターインスタンス(スキルのパワーアップを行っていない状態を保持するための物)
		/// </summary>
		Game.Character _chara;

		/// <summary>
		/// パワーアップしていないチャージの数(スキルのパワーアップを行っていない状態を保持するための物)
		/// </summary>
		int _defChargeMax;

		/// <summary>
		/// パワーアップしていない戦闘パラメータ(ステータスのパワーアップを行っていない状態を保持するための物)
		/// </summary>
		Table.CharaTable.BattleParameter _defBattleParameter;

		/// <summary>
		/// タイプがデフォルトの場合のplain_skill_growth_typeテーブル内のindex
		/// </summary>
		readonly uint[]	growthIndexTable =
		{
			0, 1,
		};

		/// <summary>
		/// 色情報
		/// </summary>
		readonly string[]	colorCode =
		{
			"[231815]", "[00955C]",
		};

		/// <summary>
		/// 標準色
		/// </summary>
		readonly Color32	defColor = new Color32( 255, 255, 255, 255 );

		/// <summary>
		/// ブースト中の文字色
		/// </summary>
		readonly Color32	boostColor = new Color32( 0, 245, 151, 255 );

		/// <summary>
		/// 標準分数色
		/// </summary>
		readonly Color32	defDenomColor = new Color32( 230, 205, 161, 255 );

		/// <summary>
		/// ブースト中の文字色(分数なので分子部分だけ色が変わる)
		/// </summary>
		readonly Color32	boostDenomColor = new Color32( 0, 245, 151, 255 );
		#endregion

		#region MonoBehaviour
		/// <summary>
		/// The label and star sections of Initialize are skipped while these roots are null, so the
		/// roots need to come from the Inspector or from base.Start before Initialize runs.
		/// </summary>
		protected override void Start()
		{
			base.Start();
		}

		void Update()
		{
		}
		#endregion

		#region 外部からのイベントメソッド
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name='id'>テーブルID</param>
		/// <param name='option'>プレハブ等</param>
		public override void Initialize( uint ID, GachaBannerBase.Option option )
		{
			base.Initialize(ID, option);

			// With InvalidID no character is created, so _chara stays null and
			// UpdatePowerupParameter returns at its first check.
			if( _id != Game.Defines.InvalidID )
			{
				//	ガチャ初期状態でステータスを描画する（キャラクターを作って見ないと・・・）
				_chara				= Game.Character.CreateFromTable( _id );
				// Max level with zero boost is the baseline that all later recoloring compares
				// against.
				_chara.level		= Table.CharaTable.GetMaxLevel( _chara.charaID );
				_chara.soulBoostCount	= 0;
				//	パワーアップしていない場合のスキル情報
				int _basicCharge;
				int _gageChargeMax;
				// Only the third out value is kept, as _defChargeMax; the other two are discarded.
				_chara.GetSkillStockCharge( _chara.soulBoostCount, out _basicCharge, out _gageChargeMax, out _defChargeMax );
				_defBattleParameter = _chara.GetBattleParameter();
			}

			//	名前等-----------------------------------------------------------
			if( _gameObjectLabelRoot != null )
			{
				//	ニックネーム
				Transform tfNickName = _gameObjectLabelRoot.transform.FindChild("Label_Nickname");
				if( tfNickName != null )
				{
					tfNickName.gameObject.GetComponent<UILabel>().text = Table.CharaTable.GetNickName( ID );
				}

				//	キャラクター名
				Transform tfName = _gameObjectLabelRoot.transform.FindChild("Label_Name");
				if( tfName != null )
				{
					tfName.gameObject.GetComponent<UILabel>().text = Table.CharaTable.GetName( ID );
				}
				//	攻撃力
				Transform tf = _gameObjectLabelRoot.transform.FindChild("Label_Atk");
				if( tf != null )
				{
					// The stat labels are only cached here; their text is first written by
					// UpdatePowerupParameter.
					_paramAtk = tf.gameObject.GetComponent<UILabel>();
				}
				//	防御力
				tf = _gameObjectLabelRoot.transform.FindChild("Label_Def");
				if( tf != null )
				{
					_paramDef = tf.gameObject.GetComponent<UILabel>();
				}
				//	HP
				tf = _gameObjectLabelRoot.transform.FindChild("Label_Hp");
				if( tf != null )
				{
					_paramHp = tf.gameObject.GetComponent<UILabel>();
				}

				//	スキル名
				Transform tfSkillName = _gameObjectLabelRoot.transform.FindChild("Label_Skill_Name");
				if( tfSkillName != null )
				{
					tfSkillName.gameObject.GetComponent<UILabel>().text
						= Table.CharaSkillTable.GetName( Table.CharaTable.GetCharaSkillID( ID ) );
				}

				//	スキル成長タイプ
				if( _programTextSkillGrowthType != null )
				{
					Transform tfSkillGrowthType = _gameObjectLabelRoot.transform.FindChild("Label_Skill_GrowthType");
					if( tfSkillGrowthType != null )
					{

						// The enum value is cast to int to index growthIndexTable, which has two
						// entries, so only values 0 and 1 fall inside it; the label object must
						// also carry a SkillGrowthTypeText component.
						MinoType.SkillGrowthType	skillGrowthType
							= Table.CharaSkillTable.GetSkillGrowthType( Table.CharaTable.GetCharaSkillID( ID ) );
						//	スキル成長タイプ
						tfSkillGrowthType.gameObject.GetComponent<UILabel>().text
							= _programTextSkillGrowthType.GetText( growthIndexTable[  (int)skillGrowthType ] );

						tfSkillGrowthType.gameObject.GetComponent<Game.SkillGrowthTypeText>().SetSkillGrowthType( skillGrowthType );
					}
				}

				//	Chargeのラベル
				Transform tfChargeNumLabel = _gameObjectLabelRoot.transform.FindChild("Label_Charge_Num");
				if( tfChargeNumLabel != null )
				{
					// Cached with no text set; UpdatePowerupParameter writes the charge count.
					_skillChargeLabel = tfChargeNumLabel.gameObject.GetComponent<UILabel>();
				}

				//	スキルテキスト
				Transform tfSkillText = _gameObjectLabelRoot.transform.FindChild("Label_Skill_Text");
				if( tfSkillText != null )
				{
					// The skill text is likewise filled only by UpdatePowerupParameter, since it
					// depends on the boost count.
					_skillTextLabel = tfSkillText.gameObject.GetComponent<UILabel>();
				}

				//	buffパーツ
				_useBuffViews				= gameObject.GetComponent<Game.UseBuffView>();
			}

			//	レア度　☆-------------------------------------------------------
			if( (_gameObjectStarRoot != null ) && (_option._prefubStarLL != null ))
			{
				// option and _option are the same object here, because base.Initialize stored it;
				// the instance is then re-parented with zero local position, zero rotation and
				// unit scale so that it sits at the star root.
				GameObject gameObjectStar = GameObject.Instantiate( option._prefubStarLL ) as GameObject;
				//	親指定
				gameObjectStar.transform.SetParent( _gameObjectStarRoot.transform );
				//	親と同じポジションにさせる
				gameObjectStar.transform.localPosition = Vector3.zero;
				//	親と同じ角度にさせる
				gameObjectStar.transform.localRotation = Quaternion.Euler(0, 0, 0);
				//	親と同じスケール率にさせる
				gameObjectStar.transform.localScale = new Vector3( 1, 1, 1 );
				//	星の情報を渡す
				gameObjectStar.GetComponent<Game.Prefab.CharaRarityStar>().SetRarity(
					Table.CharaTable.GetCharaRarity( ID ),
					Game.Prefab.CharaRarityStar.Pivot.Left		// 左配置
					);
			}
		}

		/// <summary>
		/// バフICONの初期化
		/// </summary>
		/// <remarks>
		/// ウインドウマネージャとバフアイコンを長押しした時のイベントハンドラを登録する
		/// </remarks>
		public void InitializeBuffView(
			WindowManager balloonManager,
			DungeonPlayScene.BuffIcon.LongPressStartEventHandler startEvent,
			DungeonPlayScene.BuffIcon.LongPressReleaseEventHandler releaseEvent
		)
		{
			// The buff view is looked up only inside Initialize's label-root block, so without a
			// label root nothing happens here.
			if( _useBuffViews != null )
			{
				_useBuffViews._windowManager		= balloonManager;
				_useBuffViews.SetParameter( _chara );
				_useBuffViews.AddLongPressEventHandler( startEvent, releaseEvent );
				//	「ガチャ」の画面の場合は、状態異常アイコンは不要なので削除
				_useBuffViews.DestroyBuffIconAnimatorForGachaTop();
			}
		}

		/// <summary>
		/// パワーアップで変化するパラメータ情報（攻撃、防御、HPとスキルデータ）更新
		/// </summary>
		/// <remarks>
		/// パワーアップした数になった場合の再描画
		/// </remarks>
		public void UpdatePowerupParameter( int powerupCount )
		{
			// Null when Initialize received InvalidID or has not run.
			if( _chara == null )
			{
				return;
			}

			//	スキルIDとレベルと最大レベルを取っておく
			uint	charaSkillID		= Table.CharaTable.GetCharaSkillID( _chara.charaID );
			int		maxLevel			= Table.CharaTable.GetMaxLevel( _chara.charaID );

			//	渡されたパワーアップ回数を制限
			if( powerupCount < 0 )
			{
				// Out-of-range counts are clamped, not rejected: -1 becomes 0, and anything above
				// SoulBoostCountMax becomes SoulBoostCountMax.
				Evlalin.Debug.LogWarning( "UpdateSkillText : powerupCount is failed");
				powerupCount = 0;
			}
			else if( powerupCount > Game.Defines.SoulBoostCountMax )
			{
				Evlalin.Debug.LogWarning( "UpdateSkillText : powerupCount is failed");
				powerupCount = Game.Defines.SoulBoostCountMax;
			}

			//	キャラ生成
			_chara.soulBoostCount			= powerupCount;

			//	スキルチャージ数.
			if( _skillChargeLabel != null)
			{
				//	再取得
				int _basicCharge;
				int _gageChargeMax;
				int _chargeMax;
				_chara.GetSkillStockCharge( _chara.soulBoostCount, out _basicCharge, out _gageChargeMax, out _chargeMax );
				//	表示
				_skillChargeLabel.text = _chargeMax.ToString();

				// A smaller charge max than the baseline counts as boosted; this sets effectColor,
				// not the text color, and an equal value returns to the default.
				if(_chargeMax < _defChargeMax )
				{	//	強化されている = デフォルトより小さい場合は色を変える
					_skillChargeLabel.effectColor = boostDenomColor;
				}
				else
				{	//	デフォルトの色に戻す
					_skillChargeLabel.effectColor = defDenomColor;
				}
			}

			//	スキルテキスト
			if( _skillTextLabel != null )
			{
				// idx is 0 with no boost and 1 with any boost, and is passed with colorCode into
				// TextColorData to pick the decoration.
				bool	_onBoost = _chara.soulBoostCount != 0;
				int		idx = _onBoost ? 1 : 0;
				Table.CharaSkillTable.TextColorData textColorData = new Table.CharaSkillTable.TextColorData(
					colorCode, 0, idx, idx
				);
	
				// The skill level is passed as 0 and line breaks are off, so the text changes only
				// with the boost count.
				_skillTextLabel.text
					= Table.CharaSkillTable.GetTextSoulBoost(
						charaSkillID,			//	スキルテーブルID
						_chara.level,			//	キャラクターのレベル
						maxLevel,				//	キャラクターのレベルマックス
						_chara.soulBoostCount,	//	ソウルブースト数
						0,						//	スキルレベル
						textColorData,			//	文字デコレーションしちゃう
						false					//	改行を行わない
					);
			}
			//	バフビューを設定
			if( _useBuffViews != null )
			{
				// The same _chara instance, now carrying the new boost count, is handed back to
				// the buff view.
				_useBuffViews.SetParameter( _chara );
			}

			//	ステータスのパラメータを更新
			Table.CharaTable.BattleParameter	powerupBattleParam	= _chara.GetBattleParameter();
			if( _paramAtk != null )
			{	//	攻撃力
				_paramAtk.text = powerupBattleParam._attack.value.ToString();
				// The comparison is strictly greater, so a value equal to the baseline, such as at
				// boost 0, keeps defColor.
				if( powerupBattleParam._attack.value > _defBattleParameter._attack.value )
				{	//	強化されている = デフォルトより大きい場合は色を変える
					_paramAtk.color = boostColor;
				}
				else
				{	//	デフォルトの色に戻す
					_paramAtk.color = defColor;
				}
			}
			if( _paramDef != null )
			{	//	防御
				_paramDef.text = powerupBattleParam._deffence.value.ToString();
				if( powerupBattleParam._deffence.value > _defBattleParameter._deffence.value )
				{	//	強化されている = デフォルトより大きい場合は色を変える
					_paramDef.color = boostColor;
				}
				else
				{	//	デフォルトの色に戻す
					_paramDef.color = defColor;
				}
			}
			if( _paramHp != null )
			{	//	HP
				_paramHp.text = powerupBattleParam._maxHP.value.ToString();
				
				if( powerupBattleParam._maxHP.value > _defBattleParameter._maxHP.value )
				{	//	強化されている = デフォルトより大きい場合は色を変える
					_paramHp.color = boostColor;
				}
				else
				{	//	デフォルトの色に戻す
					_paramHp.color = defColor;
				}
			}
		}
		#endregion
	}
}
