/*
 * Character skill cut-in UI that fills its labels and sprites from the character tables, starts an
 * animator clip chosen by rarity and restarts its particles. Update deactivates the object once
 * the animator stops, so IsPlaying, which reads activeSelf, turns false when the clip ends.
 */
using Evlalin;
using UnityEngine;

namespace DungeonPlayScene
{
    public class CharaCutIn : MonoBehaviour
    {
        public Animator _cutInAnimator;
        public GameObject _particleRootObject;
        public UILabel _skillNameLabel;
        public UILabel _charaNameLabel;
        public UISprite _charaSprite;
        public UISprite _charaEffectSprite;

        public UILabel _wordLabel;
        public GameObject _wordBaseObject;
        public GameObject _wordEffectObject;

        ParticleSystem[] _particleSystems;

        private void Awake()
        {
            _particleSystems = GetComponentsInChildren<ParticleSystem>();
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Update only runs while the object is active, so this check stops as soon as the
            // cut-in hides itself.
            if (!Evlalin.Utility.AnimatorIsPlaying(_cutInAnimator))
            {
                gameObject.SetActive(false);
            }
        }

        public void Play(uint charaID)
        {
            gameObject.SetActive(true);

            uint SkillID = Table.CharaTable.GetCharaSkillID(charaID);
            if (SkillID == Game.Defines.InvalidID)
            {
                _skillNameLabel.text = string.Empty;
            }
            else
            {
                _skillNameLabel.text = Table.CharaSkillTable.GetName(SkillID);
            }

            _charaNameLabel.text = Table.CharaTable.GetName(charaID);

            // The word text is only set when the word skill is enabled; otherwise the label keeps
            // its old text but is hidden along with its base and effect objects.
            bool isEnableWorkSkill = Table.CharaTable.IsEnableWordSkill(charaID);
            if (isEnableWorkSkill == true)
            {
                _wordLabel.text = Table.CharaTable.GetWordSkill(charaID);
            }
            _wordLabel.gameObject.SetActive(isEnableWorkSkill);
            _wordBaseObject.SetActive(isEnableWorkSkill);
            _wordEffectObject.SetActive(isEnableWorkSkill);

            _cutInAnimator.gameObject.SetActive(true);
            // Rarity Rare5 or above selects the five-star clip; either clip restarts from
            // normalized time 0.
            if((uint)Table.CharaTable.GetCharaRarity(charaID) >= (uint)MinoType.CharaRarity.Rare5)
            {
                _cutInAnimator.Play("CutInSkill_FiveStar", -1, 0.0f);
            }
            else
            {
                _cutInAnimator.Play("SkillCutIn", -1, 0.0f);
            }

            // エフェクトの更新
            foreach (ParticleSystem particle in _particleSystems)
            {
                // Stop and Clear before Play discard particles left from a previous run, so each
                // cut-in starts from an empty system.
                particle.Stop();
                particle.Clear();
                particle.Play();
            }
        }

        public bool IsPlaying()
        {
            return gameObject.activeSelf;
        }

        public void SetTexture(UIAtlas atlas, string spriteName)
        {
            _charaSprite.atlas = atlas;
            _charaSprite.spriteName = spriteName;

            _charaEffectSprite.atlas = atlas;
            _charaEffectSprite.spriteName = spriteName;
        }
    }
}
