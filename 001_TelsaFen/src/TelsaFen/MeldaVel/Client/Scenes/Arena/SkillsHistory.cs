/*
 * Shows a vertical list of recently used skills. Each Add instantiates a prefab under holder and
 * wraps it in a UsedSkill that loads its icons and attaches a UsedSkillBehaviour. Refresh then
 * lays out the newest displayCount entries top-down and hides the older ones. Interrupt reaches
 * only the newest entry, and Clear releases and destroys every item but keeps the list object.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Protocol.Battle;
using UniRx;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class SkillsHistory : MonoBehaviour
    {
        [SerializeField]
        private List<UsedSkill> usedSkills;
        [SerializeField]
        private GameObject elementPrefab;
        [SerializeField]
        private Transform holder;
    
        private UsedSkillBehaviour currentSkillBehaviour;

        [SerializeField]
        private float step = 10f;
        [SerializeField]
        private float itemSize = 72f;

        [SerializeField]
        private float speed = 1;
        
        [SerializeField]
        private int displayCount = 3;

        /// <summary>
        /// holder falls back to this transform; the list is replaced, dropping old entries without
        /// destroying their items.
        /// </summary>
        public void Init(int displaycount)
        {
            if (holder == null)
            {
                holder = transform;
            }

            usedSkills = new List<UsedSkill>();
            
            displayCount = displaycount;
        }
    
        public void Add(SkillEntity skill, float castTime)
        {
            var newUsedSkill = new UsedSkill(skill, castTime);
            var instance = Instantiate(elementPrefab);
            // Setting parent this way keeps the world transform, so scale and position are reset
            // in local space right after.
            instance.transform.parent = holder;
            instance.transform.localScale = Vector3.one;
            instance.transform.localPosition = Vector3.zero;
            
            newUsedSkill.Initialize(instance);

            // Only the latest entry is tracked, so Interrupt always targets the most recent skill.
            currentSkillBehaviour = newUsedSkill.Behaviour;

            usedSkills.Add(newUsedSkill);
        
            Refresh();
        }
    
        public void Interrupt()
        {
            if (currentSkillBehaviour != null)
            {
                currentSkillBehaviour.Interrupt();
            }
        }
    
        public void Refresh()
        {
            // current counts the slots still free. With itemSize 72, step 10 and displayCount 3,
            // the newest entry goes to y 0, the next to -82 and the third to -164.
            var current = displayCount;
            
            if (usedSkills.Count > 0) 
            {
                for (var i = usedSkills.Count - 1; i > -1; i--)
                {
                    if (current > 0)
                    {
                        var pos = -((itemSize + step) * (displayCount - current));
                        // StartBehaviour runs again on every visible entry each refresh, moving
                        // them all to their new slots at the shared speed.
                        usedSkills[i].Behaviour.StartBehaviour(new Vector3(0, pos, 0), speed);
                        current--;
                    }
                    else
                    {
                        // Hidden entries stay in usedSkills; only Clear destroys them.
                        usedSkills[i].Item.SetActive(false);
                    }
                }
            }
        }

        public void Clear()
        {
            if (usedSkills == null)
            {
                Init(displayCount);
            }
            
            foreach (var usedSkill in usedSkills)
            {
                usedSkill.Behaviour.Release();
                // DestroyImmediate removes each item within the same frame, before usedSkills is
                // cleared.
                DestroyImmediate(usedSkill.Item, true);
            }
        
            usedSkills.Clear();
        }
    }

    /// <summary>
    /// Pairs a skill with its cast time and the spawned list item; Item and Behaviour are filled by
    /// Initialize.
    /// </summary>
    public class UsedSkill
    {
        public UsedSkillBehaviour Behaviour { get; private set; }
        public GameObject Item { get; set; }

        private readonly int skillId;
        public int SkillId
        {
            get { return skillId; }
        }

        private readonly float castTime;

        private readonly Sprite sprite;

        private readonly float instanceTime;
        public float InstanceTime
        {
            get { return instanceTime; }
        }

        private readonly SkillEntity currentSpec;

        public UsedSkill(SkillEntity skill, float castTime)
        {
            skillId = skill.Id;
            currentSpec = skill;
            instanceTime = Time.time;
            this.castTime = castTime;
        }

        /// <summary>
        /// The item must carry a UsedSkillView. The icon loads are asynchronous, so sprites may
        /// arrive after this method returns.
        /// </summary>
        public void Initialize(GameObject gameObject)
        {
            Item = gameObject;

            var view = Item.GetComponent<UsedSkillView>();
            
            // Clear may have destroyed the item by then.
            Models.Abilities.LoadIcon(currentSpec.Id).Subscribe(s =>
            {
                if (null != view.SkillImage)
                {
                    view.SkillImage.sprite = s;
                }
            });
            
            // The background sprite is chosen by the skill's LocalMetaType rather than its id.
            Models.Abilities.LoadSmallBackgroundForType(currentSpec.LocalMetaType()).Subscribe(s => 
            {
                if (null != view.BackgroundImage)
                {
                    view.BackgroundImage.sprite = s;
                }
            });
            
            view.CastTimeValue = castTime.ToString();

            // The behaviour is added at runtime and gets its view and cast icon before
            // EnableCastEffect receives the cast time.
            Behaviour = Item.AddComponent<UsedSkillBehaviour>();
            Behaviour.View = view;
            Behaviour.CastIcon = view.CastImage;
            
            Behaviour.EnableCastEffect(castTime);
        }

        public Sprite Icon
        {
            get { return sprite; }
        }
    }
}
