/*
 * Fills one ability-effect cell from an EffectEntity and three difference values that express an
 * upgrade preview. NewInstance loads and instantiates the cell prefab, then hands it to
 * ApplyContent, which can also refill an existing cell. ApplyContent fills the target, apply-time,
 * duration, interrupt and value rows, hiding rows whose data is absent. Where a difference is
 * non-zero it shows a "next" text and swaps the row's underlay to an upgrade sprite. Titles, icons
 * and underlays come from the three private lookup helpers, which load sprites from Resources on
 * every call.
 */
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Scenes.Creatures;
using NGettext;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures.Views
{
  public class AbilityEffectViewBehaviour : MonoBehaviour
  {
    public const string PrefabPath = "Ui/Prefabs/Cards/EffectCellPrefab";

    /// <summary>
    /// Sentinel ApplyTime meaning the effect applies instantly; the apply-time row is hidden for
    /// it.
    /// </summary>
    private const int ApplyTimeInstant = -1;

    /// <summary>
    /// Sentinel EffectTime meaning the effect never expires; the duration row is hidden for it.
    /// </summary>
    private const int EffectTimePermanent = -1;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private GameObject targetLayout;

    [SerializeField]
    private Image targetImage;

    [SerializeField]
    private Text targetTitleText;

    [SerializeField]
    private Text targetValueText;

    [SerializeField]
    private GameObject applyTimeLayout;

    [SerializeField]
    private Image applyTimeImage;

    [SerializeField]
    private Text applyTimeTitleText;

    [SerializeField]
    private Text applyTimeValueText;

    [SerializeField]
    private Text applyTimeValueNxtText;

    [SerializeField]
    private GameObject castTimeLayout;

    [SerializeField]
    private Image castTimeImage;

    [SerializeField]
    private Text castTimeTitleText;

    [SerializeField]
    private Text castTimeValueText;

    [SerializeField]
    private Text castTimeValueNxtText;

    [SerializeField]
    private GameObject interruptLayout;

    [SerializeField]
    private Image interruptImage;

    [SerializeField]
    private Text interruptTitleText;

    [SerializeField]
    private Text interruptValueText;

    [SerializeField]
    private GameObject valueLayout;

    [SerializeField]
    private Image valueImage;

    [SerializeField]
    private Text valueTitleText;

    [SerializeField]
    private Text valueValueText;

    [SerializeField]
    private Text valueValueNxtText;

    /// <summary>
    /// Returns null if the prefab is missing at PrefabPath, otherwise an instance at the world
    /// origin that is already filled.
    /// </summary>
    public static GameObject NewInstance(string title, Protocol.Battle.EffectEntity current, double applyTimeDiff, double effectTimeDiff, double valueDiff)
    {
      var prefab = Resources.Load(PrefabPath) as GameObject;
      if (null != prefab)
      {
        var instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        if (null != instance)
        {
          ApplyContent(instance, title, current, applyTimeDiff, effectTimeDiff, valueDiff);
          return instance;
        }
      }
      return null;
    }

    /// <summary>
    /// Does nothing when layout lacks this component, so it is only meaningful for instances of
    /// this prefab.
    /// </summary>
    public static void ApplyContent(GameObject layout, string title, Protocol.Battle.EffectEntity current, double applyTimeDiff, double effectTimeDiff, double valueDiff)
    {
      var catalog = Messages.UnsafeInstance().Catalog;
      var behaviour = layout.GetComponent<AbilityEffectViewBehaviour>();
      if (null != behaviour)
      {
        behaviour.titleText.text = title;

        // Target
        behaviour.targetTitleText.text = catalog.GetString("TARGET");
        // Any target other than TARGET_ME is shown as ENEMY.
        behaviour.targetValueText.text = current.Target == Protocol.Battle.EffectTarget.TARGET_ME
            ? catalog.GetString("YOU")
            : catalog.GetString("ENEMY");

        // Apply time
        if (current.ApplyTime == AbilityEffectViewBehaviour.ApplyTimeInstant)
        {
          Util.GameObjects.NotActive(behaviour.applyTimeLayout);
        }
        else
        {
          Util.GameObjects.Active(behaviour.applyTimeLayout);
          // Stored times are divided by 1000 for display; for example, ApplyTime 1500 gives "1.5
          // SEC", and 2000 gives "2 SEC" because "0.#" drops a zero decimal.
          var applyTimeValue = current.ApplyTime / 1000.0f;
          behaviour.applyTimeTitleText.text = catalog.GetString("APPLY TIME");
          behaviour.applyTimeValueText.text = applyTimeValue.ToString("0.#") + " " + catalog.GetString("SEC");
          // The next-value text and the upgrade underlay appear only for a non-zero difference.
          // With a zero difference, the row keeps whatever background it already had.
          if (!RichNumber.IsEqualsDouble(applyTimeDiff, 0.0))
          {
            Util.GameObjects.Active(behaviour.applyTimeValueNxtText.gameObject);
            var applyTimeDiffValue = applyTimeDiff / 1000.0;
            // For example, applyTimeDiff 500 becomes "+0.5".
            behaviour.applyTimeValueNxtText.text = "+" + applyTimeDiffValue.ToString("0.#;-0.#");
            var applyTimeBg = behaviour.applyTimeLayout.GetComponent<Image>();
            applyTimeBg.sprite = behaviour.BgForInnerCell(true);
          }
          else
          {
            Util.GameObjects.NotActive(behaviour.applyTimeValueNxtText.gameObject);
          }
        }

        // Effect time
        if (current.EffectTime == AbilityEffectViewBehaviour.EffectTimePermanent)
        {
          Util.GameObjects.NotActive(behaviour.castTimeLayout);
        }
        else
        {
          Util.GameObjects.Active(behaviour.castTimeLayout);
          // The duration row is driven by EffectTime, formatted the same way as the apply time.
          var castTimeValue = current.EffectTime / 1000.0f;
          behaviour.castTimeTitleText.text = catalog.GetString("DURATION");
          behaviour.castTimeValueText.text = castTimeValue.ToString("0.#") + " " + catalog.GetString("SEC");
          if (!RichNumber.IsEqualsDouble(effectTimeDiff, 0.0))
          {
            Util.GameObjects.Active(behaviour.castTimeValueNxtText.gameObject);
            var castTimeDiffValue = effectTimeDiff / 1000.0;
            behaviour.castTimeValueNxtText.text = "+" + castTimeDiffValue.ToString("0.#;-0.#");
            var castTimeBg = behaviour.castTimeLayout.GetComponent<Image>();
            castTimeBg.sprite = behaviour.BgForInnerCell(true);
          }
          else
          {
            Util.GameObjects.NotActive(behaviour.castTimeValueNxtText.gameObject);
          }
        }

        // Interrupt
        if (current.IsInterrupt)
        {
          Util.GameObjects.Active(behaviour.interruptLayout);
          behaviour.interruptTitleText.text = catalog.GetString("INTERRUPT");
          behaviour.interruptValueText.text = catalog.GetString("YES");
        }
        else
        {
          Util.GameObjects.NotActive(behaviour.interruptLayout);
        }

        // Value
        behaviour.valueTitleText.text = behaviour.TitleForEffectValue(current.TargetParameter, catalog);
        behaviour.valueImage.sprite = behaviour.IconForEffectValue(current.TargetParameter);
        // Only attack, defence and speed values carry a percent suffix.
        var effectValueSuffix = "attack" == current.TargetParameter
            || "defence" == current.TargetParameter
            || "speed" == current.TargetParameter
            ? "%" : string.Empty;
        var effectValueSign = current.ChangeType == Protocol.Battle.EffectChangeType.DELTA_ADD ? "+" : "-";
        // For example, an attack effect with DELTA_ADD and Value 15 reads "+15%". Any other change
        // type gets a "-" sign.
        behaviour.valueValueText.text = effectValueSign + current.Value.ToString("0.#") + effectValueSuffix;
        if (!RichNumber.IsEqualsDouble(valueDiff, 0.0))
        {
          Util.GameObjects.Active(behaviour.valueValueNxtText.gameObject);
          // The difference reuses the effect's sign; valueDiff 5 on that attack effect reads "+
          // +5%".
          behaviour.valueValueNxtText.text = "+   " + effectValueSign + valueDiff.ToString("0.#") + effectValueSuffix;
          var valueBg = behaviour.valueLayout.GetComponent<Image>();
          // The value row sits at the bottom, so it always uses a rounded-bottom underlay and
          // picks the upgrade variant only when valueDiff is non-zero.
          valueBg.sprite = behaviour.BgForInnerCell(true, true);
        }
        else
        {
          Util.GameObjects.NotActive(behaviour.valueValueNxtText.gameObject);
          var valueBg = behaviour.valueLayout.GetComponent<Image>();
          valueBg.sprite = behaviour.BgForInnerCell(false, true);
        }
      }
    }

    /// <summary>
    /// Maps a parameter key to an upper-cased localized title; "resource" is titled Mana, and any
    /// unmatched key falls back to "Unknown".
    /// </summary>
    private string TitleForEffectValue(string value, ICatalog catalog)
    {
      if ("health" == value)
      {
        return catalog.GetString("Health").ToUpper();
      }
      else if ("defence" == value)
      {
        return catalog.GetString("Defence").ToUpper();
      }
      else if ("speed" == value)
      {
        return catalog.GetString("Speed").ToUpper();
      }
      else if ("resource" == value)
      {
        return catalog.GetString("Mana").ToUpper();
      }
      else if ("attack" == value)
      {
        return catalog.GetString("Attack").ToUpper();
      }
      else if ("rps" == value)
      {
        return catalog.GetString("Rps").ToUpper();
      }
      else
      {
        return catalog.GetString("Unknown").ToUpper();
      }
    }

    /// <summary>
    /// "resource" and "rps" share one icon, and unmatched keys fall back to the speed icon.
    /// </summary>
    private Sprite IconForEffectValue(string value)
    {
      if ("health" == value)
      {
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/HealthIcon");
      }
      else if ("defence" == value)
      {
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/DefenceIcon");
      }
      else if ("speed" == value)
      {
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/SpeedIcon");
      }
      else if ("resource" == value)
      {
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/ResourceIcon");
      }
      else if ("attack" == value)
      {
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/AttackIcon");
      }
      else if ("rps" == value)
      {
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/ResourceIcon");
      }
      else
      {
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/SpeedIcon");
      }
    }

    /// <summary>
    /// Chooses one of four underlay sprites from two flags: whether the row shows an upgrade, and
    /// whether it is the bottom row with rounded corners.
    /// </summary>
    private Sprite BgForInnerCell(bool isUpgrade, bool isBottom = false)
    {
      if (isBottom)
      {
        if (isUpgrade)
        {
          return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/StatUnderlayUpgradeRoundedBottom");
        }
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/StatUnderlayRoundedBottom");
      }
      else
      {
        if (isUpgrade)
        {
          return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/StatUnderlayUpgrade");
        }
        return Resources.Load<Sprite>("Ui/Scenes/Creatures/CharacterInfo/StatUnderlay");
      }
    }
  }
}
