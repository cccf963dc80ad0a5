/*
 * Keeps at most one cell per stat type (attack, defence, speed) under effectsHolder and creates,
 * updates or removes each from a stat delta. Values are compared as text: "0" or "0%" removes the
 * cell, and anything else updates the existing cell or creates a new one placed first.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Protocol.Battle;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class EffectsViewBehaviour : MonoBehaviour
    {
        [SerializeField] private Transform effectsHolder;

        private Dictionary<string, EffectCellBehaviour> effects;

        public void RenderEffects(CharacterEntity deltaEntity, bool rightSided = false)
        {
            if (null == effects)
            {
                effects = new Dictionary<string, EffectCellBehaviour>();
            }
            
            UpdateEffect(deltaEntity.Attack.ToString(), EffectCellBehaviour.AttackCellType, rightSided);
            UpdateEffect(deltaEntity.Defence.ToString(), EffectCellBehaviour.DefenceCellType, rightSided);
            // Speed is negated and shown as a percent, so a Speed of 20 becomes "-20%" and gets
            // the negative look.
            UpdateEffect((-deltaEntity.Speed).ToString() + "%", EffectCellBehaviour.SpeedCellType, rightSided);
        }
        
        private void UpdateEffect(string value, string effectType, bool rightSided = false)
        {
            if (value == "0" || value == "0%")
            {
                if (effects.ContainsKey(effectType))
                {
                    effects[effectType].Destroy();
                    effects.Remove(effectType);
                }
            }
            else if (effects.ContainsKey(effectType))
            {
                EffectCellBehaviour.ApplyContent(effects[effectType].gameObject, effectType, value);
            }
            else
            {
                var instance = EffectCellBehaviour.NewInstance(effectType, value, rightSided);
            
                effects.Add(effectType, instance.GetComponent<EffectCellBehaviour>());
            
                instance.transform.SetParent(effectsHolder);
                // The newest cell goes first in the holder's child order; scale, rotation and z
                // are reset so the prefab fits the holder's space.
                instance.transform.SetAsFirstSibling();
                instance.transform.localScale = Vector3.one;
                instance.transform.localEulerAngles = Vector3.zero;
                instance.transform.localPosition = new Vector3(instance.transform.localPosition.x, instance.transform.localPosition.y, 0);
            }
        }
    }
}
