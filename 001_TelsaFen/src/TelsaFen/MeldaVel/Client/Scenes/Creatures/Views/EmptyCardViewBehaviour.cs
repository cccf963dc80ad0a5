/*
 * Backs an empty deck slot: NewInstance instantiates the slot prefab, or returns null if it is
 * missing. OnInnerButtonClick emits the slot's own GameObject through OnClickReceiver, so
 * listeners can tell which slot was pressed.
 */
using UniRx;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures.Views
{
  public class EmptyCardViewBehaviour : MonoBehaviour
  {
    public const string PrefabPath = "Ui/Prefabs/Cards/EditDeckEmptySlotPrefab";

    private readonly ISubject<GameObject> onClickSubject = new Subject<GameObject>();

    public static GameObject NewInstance()
    {
      var prefab = Resources.Load(PrefabPath) as GameObject;
      return null != prefab ? Instantiate(prefab, Vector3.zero, Quaternion.identity) : null;
    }

    public void OnInnerButtonClick()
    {
      onClickSubject.OnNext(gameObject);
    }

    public IObservable<GameObject> OnClickReceiver => onClickSubject;
  }
}
