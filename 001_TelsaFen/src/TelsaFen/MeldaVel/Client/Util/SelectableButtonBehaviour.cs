/*
 * Switches a UI button between a normal, a disabled and a highlighted look. ApplyState sets the
 * interactable flag at once, then loads the matching background sprite from Resources
 * asynchronously and assigns it when loading finishes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Util
{
    public class SelectableButtonBehaviour : MonoBehaviour
    {
        public enum State
        {
            Normal,
            Disabled,
            Highlited
        }

        public const string NormalBackgroudPath = "Ui/Commons/ButtonBackground";
        public const string DisabledBackgroudPath = "Ui/Commons/GreyButton";
        public const string HighlitedBackgroudPath = "Ui/Commons/GreenButton";

        public static void ApplyState(Button layout, State state)
        {
            string imgPath;

            if (state == State.Normal)
            {
                imgPath = NormalBackgroudPath;
                layout.interactable = true;
            }
            else if (state == State.Disabled)
            {
                imgPath = DisabledBackgroudPath;
                layout.interactable = false;
            }
            else
            {
                // Any state other than Normal and Disabled, here Highlited, gets the
                // HighlitedBackgroudPath sprite and stays interactable.
                imgPath = HighlitedBackgroudPath;
                layout.interactable = true;
            }

            // UniRx exposes the load as an AsyncOperation, so the value is cast back to
            // ResourceRequest to reach asset.
            Resources.LoadAsync<Sprite>(imgPath).AsObservable().Select(r => r as ResourceRequest).Subscribe(r =>
            {
                Sprite sprite = r.asset as Sprite;

                // If the sprite fails to load, the button keeps its current image even though its
                // interactable flag has already changed.
                if (null != sprite)
                {
                    layout.image.sprite = sprite;
                }
            });
        }
    }
}
