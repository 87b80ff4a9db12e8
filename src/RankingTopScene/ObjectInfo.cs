/*
 * Fills one entry of the ranking list from the LocalInfo stored in info, which must be assigned
 * first (DummySetInfo does this). SetDisp writes the name, the score with its prefix and suffix
 * texts, the relation mark, the character icon, the level colours, the soul chef sprite and the
 * rank. Event rows take score suffixes from the event competition tables and show a medal mark and
 * a numeric rank; normal rows pick suffixes by ScoreType and show a rank sprite. Character icons
 * come from a texture loader that may answer at once or later through a callback. The _isIconLoad
 * flag and a character ID check make sure only the current character's icon is applied.
 * ChangePlayerRelation updates the relation mark after a relationship changes.
 */
using UnityEngine;
using Table;
using Game;

namespace RankingTopScene
{
	public class ObjectInfo : MonoBehaviour
	{
		/// <summary>
		/// SetDisp and the icon callbacks share this row data, so it must be assigned before
		/// SetDisp runs.
		/// </summary>
		public Root.LocalInfo info{ get; protected set; }
        /// <summary>
        /// Switches SetDisp between the event layout (competition suffixes, medal marks, numeric
        /// rank) and the normal layout (rank sprite).
        /// </summary>
        public bool isEvent = false;
        
		[SerializeField]
		protected UISprite _spriteRelation;
		[SerializeField]
		protected UILabel _labelPlayerName;
        [SerializeField]
        protected UILabel _labelScorePre;
		[SerializeField]
		protected UILabel _labelScoreCenter;
        [SerializeField]
        protected UILabel _labelScorePost;
		[SerializeField]
		protected UILabel _labelRank;
        [SerializeField]
        protected UILabel _labelRankUnit;
        [SerializeField]
        protected UILabel _labelLevelNum;	
		[SerializeField]
		protected UILabel _labelLevelUnit;	
		[SerializeField]
		protected UISprite _spriteRank;
		[SerializeField]
		protected UISprite _spriteChara;
		[SerializeField]
		protected UISprite _spriteSolche;
       
		[SerializeField]
		public UIDragScrollView scrollDragScrollViewBtn;
		[SerializeField]
		public UIButton _buttonInfo;
        
        /// <summary>
        /// Set while an icon request is pending. The texture setters apply an atlas only while this
        /// flag is set and then clear it, so each request is applied at most once.
        /// </summary>
        private bool _isIconLoad = false;

		public void DummySetInfo(Root.LocalInfo dummyInfo)
		{
			info = dummyInfo;
		}

        // 順位表示
		public void SetDisp(ScoreType scoreType, Evlalin.ProgramText suffix, uint eventID)
		{
			_labelPlayerName.text = info.playerName;
			int iScore = info.scores[(int)scoreType];
			_labelScoreCenter.text = iScore.ToString();
			
            if(isEvent == true)
            {
                // イベントポイント
                uint compScoreID = EventTable.GetEventCompetitionScoreID(eventID);
                MinoType.SuffixType suffixType = EventCompetitionScoreTable.GetSuffixType(compScoreID);
                // Only the Floor suffix type gets a prefix, text entry 2. The suffix text number
                // comes from Root.SuffixTypeToProgramTextNo.
                _labelScorePre.text = ((suffixType == MinoType.SuffixType.Floor) ? suffix.GetText(2) : string.Empty);
                _labelScorePost.text = suffix.GetText(Root.SuffixTypeToProgramTextNo(suffixType));
            }
            else
            {
                switch(scoreType)
                {
                    case ScoreType.ShareFood:
                        {
                            // ふるまい人気
                            _labelScorePre.text = string.Empty;
                            _labelScorePost.text = suffix.GetText(0);
                        }
                        break;

                    case ScoreType.Dungeon:
                        {
                            // ダンジョン討伐フロア数
                            _labelScorePre.text = ((iScore == 0) ? string.Empty : suffix.GetText(2));
                            _labelScorePost.text = suffix.GetText(1);
                        }
                        break;

                    case ScoreType.Ingredient:
                        {
                            // 食材収集力
                            _labelScorePre.text = string.Empty;
                            _labelScorePost.text = suffix.GetText(3);
                        }
                        break;
                }
            }
            

			SetPlayerType(info.playerType);

			if (_spriteChara != null)
			{
				uint charaID = CharaTable.GetCharaGraphicID(info.charaID);
                // The flag is raised before the request so that either the immediate return or the
                // later callback can apply the icon.
                _isIconLoad = true;
                _spriteChara.gameObject.SetActive(true);
                if (isEvent)
                {
                    // Event rows use the small "iconS" sprites from IconSTextureLoader. No request
                    // is made when the sprite already shows this character; otherwise the sprite
                    // stays hidden until an atlas is applied.
                    if (_spriteChara.spriteName != (ConvertID.ToString(charaID) + "iconS"))
                    {
                        _spriteChara.gameObject.SetActive(false);
                        // A non-null atlas is applied at once instead of waiting for the callback.
                        UIAtlas atlas = TextureLoader<IconSTextureLoader>.GetTexture(charaID, SetTextureS);
                        if (atlas != null)
                        {
                            SetTextureS(atlas, charaID);
                        }
                    }
                }
                else
                {
                    if (_spriteChara.spriteName != (ConvertID.ToString(charaID) + "icon"))
                    {
                        _spriteChara.gameObject.SetActive(false);
                        UIAtlas atlas = TextureLoader<IconTextureLoader>.GetTexture(charaID, SetTexture);
                        if (atlas != null)
                        {
                            SetTexture(atlas, charaID);
                        }
                    }
                }
			}
            
            if (_labelLevelNum != null)
			{
				_labelLevelNum.text = info.charaLevel.ToString();
                
				Color32 textColorTop = new Color32(0xdb, 0xc6, 0x7b, 0xff);
				Color32 textColorBottom = new Color32(0xff, 0xff, 0xff, 0xff);
				Color32 textColorShadow = new Color32(0x24, 0x10, 0x00,0xff);

				// A character at or above its table maximum level gets a different gradient and
				// shadow on both level labels.
				if (info.charaLevel >= CharaTable.GetMaxLevel(info.charaID))
				{
					textColorTop = new Color32(0xa8, 0xe8, 0x64, 0xff);
					textColorBottom = new Color32(0xfd, 0xff, 0xe3, 0xff);
					textColorShadow = new Color32(0, 0x38, 0x12, 0xff);
				}

				_labelLevelUnit.gradientTop = _labelLevelNum.gradientTop = textColorTop;
				_labelLevelUnit.gradientBottom = _labelLevelNum.gradientBottom = textColorBottom;
				_labelLevelUnit.effectColor = _labelLevelNum.effectColor = textColorShadow;
			}

			if (_spriteSolche != null)
			{
				// Sprite names count from one, so solcheID 2 gives Soulchef003.
				_spriteSolche.spriteName = "Soulchef00" + (info.solcheID + 1);
			}

            if (isEvent == true)
            {
                Color textColorTop = new Color32(0xff, 0xff, 0xff, 0xff);
                Color textColorBottom = new Color32(0xba, 0xd6, 0xd4, 0xff);
                string strIcon = "EventList_Mark_Other";

                // Stored ranks count from zero and are compared with the Rank enum, so rank 0 gets
                // the first-place mark and its own bottom gradient. Ranks beyond third keep the
                // Other mark and the default gradient.
                if (info.ranks[(int)scoreType] == (int)GroupReward.Rank.Rank1)
                {
                    strIcon = "EventList_Mark_First";
                    textColorBottom = new Color32(0xff, 0xdb, 0x02, 0xff);
                }
                else if (info.ranks[(int)scoreType] == (int)GroupReward.Rank.Rank2)
                {
                    strIcon = "EventList_Mark_Second";
                    textColorBottom = new Color32(0x8a, 0xbd, 0xff, 0xff);
                }
                else if (info.ranks[(int)scoreType] == (int)GroupReward.Rank.Rank3)
                {
                    strIcon = "EventList_Mark_Third";
                    textColorBottom = new Color32(0xff,0xa4,0x43,0xff);
                }
                
                if (_spriteRank != null)
                {
                    _spriteRank.spriteName = strIcon;
                }

                _labelRankUnit.gradientTop = _labelRank.gradientTop = textColorTop;
                _labelRankUnit.gradientBottom = _labelRank.gradientBottom = textColorBottom;
                
                // The shown rank counts from one, so stored rank 4 shows 5.
                _labelRank.text = (info.ranks[(int)scoreType] + 1).ToString();
            }
            else
            {
                if (_spriteRank != null)
			    {
				    // Stored rank 0 selects the sprite Rank_1.
				    _spriteRank.spriteName = "Rank_" + (info.ranks[(int)scoreType] + 1).ToString();
			    }
            }
		}

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        private void SetTexture(UIAtlas atlas, uint charaID)
		{
            // Compares against the character in info now, not at request time, so an atlas that
            // arrives after the row changed character is dropped.
            uint nowCharaID = CharaTable.GetCharaGraphicID(info.charaID);
            if(charaID != nowCharaID)
            {   // 取得が遅い場合があるのでチェック
                return;
            }

			if (_isIconLoad)
			{
				_spriteChara.gameObject.SetActive(true);
				_spriteChara.atlas = atlas;
				_spriteChara.spriteName = (ConvertID.ToString(charaID) + "icon");
                _isIconLoad = false;
			}
		}

        private void SetTextureS(UIAtlas atlas, uint charaID)
        {
            uint nowCharaID = CharaTable.GetCharaGraphicID(info.charaID);
            if(charaID != nowCharaID)
            {   // 取得が遅い場合があるのでチェック
                return;
            }

            if(_isIconLoad)
            {
                _spriteChara.gameObject.SetActive(true);
                _spriteChara.atlas = atlas;
                _spriteChara.spriteName = (ConvertID.ToString(charaID) + "iconS");
                _isIconLoad = false;
            }
        }

		/// <summary>
		/// Writes the type back into info, then shows the relation mark. None hides it, and any
		/// type not listed leaves the mark visible with its previous sprite.
		/// </summary>
		private void SetPlayerType(PlayerType type)
		{
			info.playerType = type;

			_spriteRelation.gameObject.SetActive(true);

			switch (info.playerType)
			{
				case PlayerType.None:
					_spriteRelation.gameObject.SetActive(false);
					break;
				case PlayerType.You:
					_spriteRelation.spriteName = "Mark_Relation_You";
					break;
				case PlayerType.Follow:
					_spriteRelation.spriteName = "Mark_Relation_Follow";
					break;
				case PlayerType.Friend:
					_spriteRelation.spriteName = "Mark_Relation_RealFre";
					break;
			}
		}

		/// <summary>
		/// The local player's own row is never relabelled. MutualFollow counts as Follow and a
		/// one-way Follower as None; any relationship not listed leaves the type unchanged before
		/// the mark is refreshed.
		/// </summary>
		public void ChangePlayerRelation(Game.Prefab.WindowPlayerInfo.Relationship relation)
		{
			if (info.playerType == PlayerType.You) return;

			switch (relation)
			{
				case Game.Prefab.WindowPlayerInfo.Relationship.RealFriend:
					info.playerType = PlayerType.Friend;
					break;
				case Game.Prefab.WindowPlayerInfo.Relationship.Follow:
				case Game.Prefab.WindowPlayerInfo.Relationship.MutualFollow:
					info.playerType = PlayerType.Follow;
					break;
				case Game.Prefab.WindowPlayerInfo.Relationship.None:
				case Game.Prefab.WindowPlayerInfo.Relationship.Follower:
					info.playerType = PlayerType.None;
					break;
			}

			SetPlayerType(info.playerType);
		}
	}
}
