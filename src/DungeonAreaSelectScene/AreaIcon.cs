/*
 * Sets up one area icon on the area select map from a status and a mark. It shows or hides itself,
 * its road, its mark objects and its reward sprites, then fills the name and name-plate style from
 * the area table. For a first-time opening, StartOpenAnimation plays the open animation and
 * particles, and Update polls the root animator each frame until it reaches Area_Wait. At that
 * point Update starts the New-mark loop and stops the particles. ReactionRelease forwards the
 * stored area ID to the Root receiver, but only after SetAreaParamater has marked the area open.
 */
using UnityEngine;

namespace DungeonAreaSelectScene
{
public class AreaIcon : MonoBehaviour
{
	//エリアタップ時のイベント通知先
	public Root _gameObjectEventReceiver;
	public UILabel _labelAreaName;
	public GameObject _gameObjectMarkNew;
	public GameObject _gameObjectMarkClear;
	public GameObject _gameObjectMarkMaster;
	public UISprite	_spriteNamePlate;
	public UILabel _labelName;
	public GameObject _gameObjectButton;
	public GameObject _gameObjectRoad;
	public BoxCollider _boxColliderIcon;
	public Animator _animatorRoot;
	public ParticleSystem _particleSystemRoot;
	public Animator _animatorMarkNew;
	/// <summary>
	/// Index 0 is the name outline color for Normal areas and index 1 for every other area type, so
	/// the array needs at least two entries.
	/// </summary>
	public Color[] _colors;
	public UISprite _spriteRewardGoods;
	public UISprite _spriteRewardGetLogo;
	

	private uint _areaID = 0;
	private bool _isOpen = false;
	/// <summary>
	/// Set by StartOpenAnimation and cleared by Update once Area_Wait is reached;
	/// IsPlayingOpenAnimation exposes it so callers can wait for the reveal to finish.
	/// </summary>
	private bool _isPlayOpenAnimation = false;

	void Start()
	{	
	}

	void Update()
	{
		//オープン演出
		if(_isPlayOpenAnimation){
			//モデルの開け演出が終了したら、自身を開ける
			if(Evlalin.Utility.AnimatorIsStatus(_animatorRoot, "Area_Wait")){
				_isPlayOpenAnimation = false;
				
				_animatorMarkNew.Play("Area_New_Loop");
				_particleSystemRoot.Stop();
			}
		}
	}

	public void SetAreaParamater(uint areaID, Root.AreaStatus status, Root.AreaMark mark)
	{
		_areaID = areaID;

		// Resets the reward sprites to the goods view on every call, because only the MASTER mark
		// swaps in the get logo; without this a reused icon would keep the logo.
		_spriteRewardGetLogo.gameObject.SetActive(false);
		_spriteRewardGoods.gameObject.SetActive(true);

		switch(status){
		//クローズ
		case Root.AreaStatus.Close:
				gameObject.SetActive(false);
				if(_gameObjectRoad){
					_gameObjectRoad.SetActive(false);
				}
			break;
		//初オープン
		case Root.AreaStatus.NewOpen:
				gameObject.SetActive(true);
				if(_gameObjectRoad){
					_gameObjectRoad.SetActive(true);
				}
				_isOpen = true;
				// A newly opened area is held in Area_Hidden until StartOpenAnimation plays
				// Area_Open.
				_animatorRoot.Play("Area_Hidden");
			break;
		//既存オープン
		case Root.AreaStatus.Open:
				gameObject.SetActive(true);
				if(_gameObjectRoad){
					_gameObjectRoad.SetActive(true);
				}
				_isOpen = true;

				// Mark objects are set only in the Open case; NewOpen and Close leave them as they
				// were.
				switch(mark){
				case Root.AreaMark.MASTER:
					_gameObjectMarkNew.SetActive(false);
					_gameObjectMarkClear.SetActive(false);
					_gameObjectMarkMaster.SetActive(true);

					//マスター通過系のアイコンを虹テクスチャに変更
					_spriteRewardGetLogo.gameObject.SetActive(true);
					_spriteRewardGoods.gameObject.SetActive(false);
					break;
				case Root.AreaMark.CLEAR:
					_gameObjectMarkNew.SetActive(false);
					_gameObjectMarkClear.SetActive(true);
					_gameObjectMarkMaster.SetActive(false);
					break;
				case Root.AreaMark.NEW:
					_animatorMarkNew.Play("Area_New_Loop");
					
					_gameObjectMarkNew.SetActive(true);
					_gameObjectMarkClear.SetActive(false);
					_gameObjectMarkMaster.SetActive(false);
					break;
				case Root.AreaMark.NONE:
					_gameObjectMarkNew.SetActive(false);
					_gameObjectMarkClear.SetActive(false);
					_gameObjectMarkMaster.SetActive(false);
					break;
				}
			break;
		//閉じているが、前進がある演出
		case Root.AreaStatus.CloseAndDisplayArea2:
				gameObject.SetActive(true);
				
				// Hides the parent of the name label and disables the collider, so only the road
				// shows and the icon cannot be tapped.
				_labelAreaName.transform.parent.gameObject.SetActive(false);
				_gameObjectMarkNew.SetActive(false);
				_gameObjectMarkClear.SetActive(false);
				_gameObjectMarkMaster.SetActive(false);
				if(_gameObjectRoad){
					_gameObjectRoad.SetActive(true);
				}
				SetCollider(false);
			break;
		}
		
		//フィールド毎に変更したい値情報の変更
		SettingFromTable();
	}

	public void StartOpenAnimation()
	{
		_isPlayOpenAnimation = true;
		_animatorRoot.Play("Area_Open");
		//パーティクルも再生する
		_particleSystemRoot.Play();

		// The sound effect is requested with a delay argument of 20.
		Evlalin.SoundManager.PlaySEFrameDelay("SE_TOWN_AREASELECT_NEW_REREASE", 20);
	}

	public bool IsPlayingOpenAnimation()
	{
		return _isPlayOpenAnimation;
	}
	
	public void SetCollider(bool set)
	{
		_boxColliderIcon.enabled = set;
	}

	public void ReactionRelease()
	{
		// Closed icons ignore taps, so Close and CloseAndDisplayArea2 icons never notify the
		// receiver unless an earlier call opened them.
		if(!_isOpen){
			return;
		}

		if(_gameObjectEventReceiver != null){
			_gameObjectEventReceiver.ReleaseButtonArea(_areaID);
		}
	}

	private void SettingFromTable()
	{
		if(!_isOpen){
			return;
		}

		// Runs only once an open status has set _isOpen, so closed icons keep whatever label text
		// and plate they already had.
		_labelAreaName.text = Table.AreaTable.GetName(_areaID);

		//フィールド種
		if(Table.AreaTable.GetAreaType(_areaID) == MinoType.AreaType.Normal){
			_spriteNamePlate.spriteName = "area_select_area_name_base_normal";
			_labelName.effectColor = _colors[0];
		}
		else{
			_spriteNamePlate.spriteName = "area_select_area_name_base_hard";
			_labelName.effectColor = _colors[1];
		}
	}
}
}//DungeonAreaSelectScene
