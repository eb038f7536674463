/*
 * MonoBehaviour for one map cell that draws a FieldVO in one of three ways. A monster gets a
 * sprite with ATK, HP and sleep labels, a snow field gets a sprite picked by its HP, and any other
 * field shows nothing. SetContent stores the VO and redraws the cell. PlayerMonsterAnimation swaps
 * the sprite to an animation atlas and restores it when the animation finishes. While that runs,
 * the inAnimationPlay flag stops the repeating idle timer, started in OnEnable, from starting an
 * overlapping animation.
 */
namespace SnowballFight
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class SnowballField : MonoBehaviour
    {
        [SerializeField]
        private UISprite spr_icon;
        [SerializeField]
        private UILabel lab_atk;
        [SerializeField]
        private UILabel lab_hp;
        [SerializeField]
        private UILabel lab_sleep;
        /// <summary>
        /// Set when a monster animation starts and cleared only in its finish callback.
        /// </summary>
        private bool inAnimationPlay;

        public int Index { get; set; }

        public FieldVO mapFieldVO { get; private set; }

        private void OnEnable()
        {
            // The first idle animation comes after a random 5 to 10 second delay, so cells do not
            // play in step, then repeats every 10 seconds. The method is looked up by the string
            // name, which must match exactly.
            base.InvokeRepeating("PalyIdleAnimation", UnityEngine.Random.Range(5f, 10f), 10f);
        }

        private void OnDisable()
        {
            // Uses the same name string as OnEnable, so disabling the cell stops its idle timer.
            base.CancelInvoke("PalyIdleAnimation");
        }

        private void PalyIdleAnimation()
        {
            // Idle animation plays only for an awake monster with no animation already running.
            if ((!this.inAnimationPlay && (this.mapFieldVO != null)) && this.mapFieldVO.IsMonster())
            {
                if (this.mapFieldVO.InSleep())
                {
                    return;
                }
                this.PlayerMonsterAnimation(MonsterAnimation.Idle);
            }
        }

        public void SetContent(FieldVO mapFieldVO)
        {
            this.mapFieldVO = mapFieldVO;
            this.SetIcon(mapFieldVO);
        }

        public void PlayerMonsterAnimation(MonsterAnimation monsterAnimation)
        {
            if ((this.mapFieldVO != null) && this.mapFieldVO.IsMonster())
            {
                UISprite spr = this.spr_icon;
                // Frame n shows the sprite named start plus n, so with start 10, frame 3 shows
                // sprite "13".
                int startIndex = SnowballFightUtils.GetAnimationState((int) monsterAnimation).start;
                int frameCount = SnowballFightUtils.GetAnimationState((int) monsterAnimation).frameCount;
                spr.atlas = SnowballFightUtils.GetMonstetAnimationAtlas(this.mapFieldVO.icon);
                this.inAnimationPlay = true;
                // The sprite is enlarged to 90 while animating and set back to 64 in the finish
                // callback. That callback also restores the regular atlas and picks the sprite
                // from whatever mapFieldVO is current when it runs.
                spr.transform.localScale = new Vector3(90f, 90f, 1f);
                UIAnimationHelper.PlayAnimation(spr, new AnimationStatus
                {
                    TotalFrame = frameCount,
                    SpriteNameGetter = _frame => (startIndex + _frame).ToString(),
                    AnimationFinishedHandler = delegate {
                        spr.transform.localScale = new Vector3(64f, 64f, 1f);
                        spr.atlas = SnowballFightUtils.GetAtlas("SnowFightAtlas");
                        spr.spriteName = SnowballFightUtils.GetMonsterSpriteName(this.mapFieldVO.icon);
                        this.inAnimationPlay = false;
                    }
                });
            }
        }

        private void SetIcon(FieldVO fieldVO)
        {
           // A null fieldVO skips every step, so the labels and sprite keep their previous state.
           string spriteName = null;
            if (fieldVO != null)
            {
                // Clearing the labels first stops text from an earlier field showing through.
                this.lab_atk.text = null;
                this.lab_hp.text = null;
                this.lab_sleep.text = null;
                if (fieldVO.IsMonster())
                {
                    if (fieldVO.InSleep())
                    {
                        this.lab_sleep.text = fieldVO.sleep.ToString();
                    }
                    // While asleep, the ATK group is hidden, though its text is still filled in
                    // below, and the HP group stays visible.
                    this.lab_atk.transform.parent.gameObject.SetActive(!fieldVO.InSleep());
                    this.lab_hp.transform.parent.gameObject.SetActive(true);
                    this.lab_atk.text = fieldVO.ATK.ToString();
                    this.lab_hp.text = fieldVO.HP.ToString();
                    // A sleeping monster is drawn with icon 0 instead of its own icon.
                    int icon = fieldVO.InSleep() ? 0 : fieldVO.icon;
                    this.spr_icon.gameObject.SetActive(true);
                    this.spr_icon.spriteName = SnowballFightUtils.GetMonsterSpriteName(icon);
                }
                else
                {
                    this.lab_atk.transform.parent.gameObject.SetActive(false);
                    this.lab_hp.transform.parent.gameObject.SetActive(false);
                    if (fieldVO.IsSnowField())
                    {
                        // For a snow field, the HP value selects the texture, and a null sprite
                        // name hides the icon.
                        var type = fieldVO.HP;
                        spriteName = SnowballFightUtils.GetSnowFiledTexture(type);
                        this.spr_icon.gameObject.SetActive(spriteName != null);
                        this.spr_icon.spriteName = spriteName;
                    }
                    else
                    {
                        this.spr_icon.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for null or empty input. Each entry contributes its extra reward if
        /// present, otherwise a RewardBaseVO of type 2 built from its card id and count. Entries
        /// with neither are dropped, so the array can be shorter than the input.
        /// </summary>
        private RewardBaseVO[] GetRewards(QuestRewardNewVO[] questRewards)
        {
            if (((questRewards == null) || (questRewards.Length <= 0)))
            {
                return null;
            }
            List<RewardBaseVO> list = new List<RewardBaseVO>();
            for (int i = 0; i < questRewards.Length; i++)
            {
                QuestRewardNewVO vo = questRewards[i];
                if (vo.extra != null)
                {
                    list.Add(vo.extra);
                }
                else if (vo.card != null)
                {
                    list.Add(new RewardBaseVO(2, vo.card.baseId, vo.card.count));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// The values are cast to int for GetAnimationState: Idle is 0, Attack is 1 and WakeUp is
        /// 2, so reordering them changes which frames play.
        /// </summary>
        public enum MonsterAnimation
        {
            Idle,
            Attack,
            WakeUp
        }
    }
}
