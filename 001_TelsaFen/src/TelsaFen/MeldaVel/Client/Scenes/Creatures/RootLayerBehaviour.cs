/*
 * Drives the scene's root overlay: it shows or hides a progress layer and, on error, opens an
 * alert offering Cancel and Retry. Either alert button destroys the current alert and pushes a
 * Unit through its own subject. Callers subscribe to RetryReceiver or CancelReceiver to decide
 * whether to repeat the failed work or give up. The only shared state is currentAlertLayer, which
 * holds the single alert being shown.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Util;
using UniRx;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures
{
  public class RootLayerBehaviour : MonoBehaviour
  {
    [SerializeField]
    private GameObject infProgressLayer;

    private GameObject currentAlertLayer;

    private readonly ISubject<Unit> retrySubject = new Subject<Unit>();

    private readonly ISubject<Unit> cancelSubject = new Subject<Unit>();

    public void RenderProgress(bool isShowing)
    {
      if (isShowing)
      {
        Util.GameObjects.Active(infProgressLayer);
      }
      else
      {
        Util.GameObjects.NotActive(infProgressLayer);
      }
    }

    public void RenderError(string message)
    {
      Util.GameObjects.NotActive(infProgressLayer);
      var catalog = Messages.UnsafeInstance().Catalog;
      // The keys are localized labels added through the collection initializer, so two labels that
      // translate to the same text would make Add throw.
      var actions = new Dictionary<string, System.Action>
      {
        { catalog.GetString("Cancel"), OnAlertCancelClick },
        { catalog.GetString("Retry"), OnAlertRetryClick }
      };
      // Only the latest alert is tracked, so a second error before the first is answered
      // replaces the earlier one.
      if (null != currentAlertLayer)
      {
        Destroy(currentAlertLayer);
      }
      currentAlertLayer = AlertLayerBehaviour.NewInstance();
      AlertLayerBehaviour.ApplyText(currentAlertLayer, message);
      AlertLayerBehaviour.ApplyActions(currentAlertLayer, actions);
    }

    public IObservable<Unit> RetryReceiver => retrySubject;

    public IObservable<Unit> CancelReceiver => cancelSubject;

    private void OnAlertCancelClick()
    {
      if (null != currentAlertLayer)
      {
        Destroy(currentAlertLayer);
        cancelSubject.OnNext(Unit.Default);
      }
    }

    private void OnAlertRetryClick()
    {
      if (null != currentAlertLayer)
      {
        Destroy(currentAlertLayer);
        retrySubject.OnNext(Unit.Default);
      }
    }
  }
}
