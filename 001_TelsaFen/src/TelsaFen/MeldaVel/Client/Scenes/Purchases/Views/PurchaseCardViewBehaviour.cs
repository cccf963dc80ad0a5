/*
 * Drives one shop card. ApplyContent finds this component on a layout object, stores the purchase
 * type, box type and count, and calls Render. For box purchases, Render fills the texts from the
 * translation catalog, shows the matching background and hides the others, then loads an icon
 * texture asynchronously and turns it into a sprite. A click goes through OnItemClick, which plays
 * a sound and pushes the card into a subject that callers reach through ClickReceiver.
 */
using System;
using TelsaFen.MeldaVel.Client.Util;
using NGettext;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Purchases.Views {
    public class PurchaseCardViewBehaviour : MonoBehaviour {
        /// <summary>
        /// Resources paths that Render uses for box types R3, R4 and R6; each path pairs with one
        /// background and one name.
        /// </summary>
        private const string R3BoxResourcePath = "Ui/Scenes/Shop/1chest";
        private const string R4BoxResourcePath = "Ui/Scenes/Shop/2chest";
        private const string R6BoxResourcePath = "Ui/Scenes/Shop/3chest";

        [SerializeField]
        private Image goldenBg = null;
        [SerializeField]
        private Image rareBg = null;
        [SerializeField]
        private Image platinumBg = null;
        [SerializeField]
        private Image mythicBg = null;
        [SerializeField]
        private Image iconImage = null;

        [SerializeField]
        private Text typeText = null;
        [SerializeField]
        private Text nameText = null;
        [SerializeField]
        private Text priceText = null;

        /// <summary>
        /// Sends the clicked card itself to subscribers, so one subscriber can serve many cards and
        /// tell them apart by their stored type, box type and count.
        /// </summary>
        private readonly ISubject<PurchaseCardViewBehaviour> onClickSubject = new Subject<PurchaseCardViewBehaviour>();


        public enum PurchaseType {
            Box, 
            Resource1, 
            Resource2, 
        }
        public PurchaseType InnerPurchaseType {
            get;
            private set;
        }

        public enum BoxType {
            R1, 
            R2, 
            R3, 
            R4, 
            R5, 
            R6, 
        }
        public BoxType InnerBoxType {
            get;
            private set;
        }

        public int ResourceCount {
            get;
            private set;
        }

        public IObservable<PurchaseCardViewBehaviour> ClickReceiver {
            get {
                return onClickSubject;
            }
        }

        /// <summary>
        /// Returns null when the layout has no PurchaseCardViewBehaviour, and then nothing is set,
        /// so callers must check the result. boxType defaults to R1 and resourceCount to 0;
        /// ResourceCount is stored but Render never reads it.
        /// </summary>
        public static PurchaseCardViewBehaviour ApplyContent(GameObject layout, PurchaseType type, BoxType boxType = BoxType.R1, int resourceCount = 0) {
            var behaviour = layout.GetComponent<PurchaseCardViewBehaviour>();
            if (null != behaviour) {
                behaviour.InnerPurchaseType = type;
                behaviour.InnerBoxType = boxType;
                behaviour.ResourceCount = resourceCount;
                behaviour.Render();
            }
            return behaviour;
        }

        public void Render() {
            // Only Box purchases are drawn; for Resource1 and Resource2 the texts, backgrounds and
            // icon keep whatever they already showed.
            if (InnerPurchaseType == PurchaseType.Box) {
                var messages = Messages.UnsafeInstance();
                var messagesCatalog = messages.Catalog;
                var resourcePath = string.Empty;
                priceText.text = "0.00$";
                typeText.text = messagesCatalog.GetString("Chest");
                // Only R3, R4 and R6 have a branch; for any other box type resourcePath stays
                // empty, the name keeps its old text and no background is switched.
                if (InnerBoxType == BoxType.R3) {
                    resourcePath = R3BoxResourcePath;
                    nameText.text = messagesCatalog.GetString("Golden");
                    // Each branch turns on its own background and turns off the other three, so
                    // re-rendering a reused card with another box type leaves only the new
                    // background visible.
                    GameObjects.Active(goldenBg.gameObject);
                    GameObjects.NotActive(rareBg.gameObject, platinumBg.gameObject, mythicBg.gameObject);
                } else if (InnerBoxType == BoxType.R4) {
                    resourcePath = R4BoxResourcePath;
                    nameText.text = messagesCatalog.GetString("Platinum");
                    GameObjects.Active(platinumBg.gameObject);
                    GameObjects.NotActive(goldenBg.gameObject, rareBg.gameObject, mythicBg.gameObject);
                } else if (InnerBoxType == BoxType.R6) {
                    resourcePath = R6BoxResourcePath;
                    nameText.text = messagesCatalog.GetString("Mythic");
                    GameObjects.Active(mythicBg.gameObject);
                    GameObjects.NotActive(rareBg.gameObject, platinumBg.gameObject, goldenBg.gameObject);
                }

                // Load icon texture and sprite
                var loadingT = Resources.LoadAsync(resourcePath);
                // The callback runs once the load finishes. If the asset is missing or is not a
                // Texture2D, nothing is assigned and the previous icon sprite stays.
                loadingT.AsObservable().Subscribe(r => {
                    var rr = r as ResourceRequest;
                    if (null != rr) {
                        var texture = rr.asset as Texture2D;
                        if (null != texture) {
                            // The sprite covers the whole texture with its pivot at the centre;
                            // for example, a 256x128 texture gives the rect 0,0,256,128 and the
                            // pivot 0.5,0.5.
                            var rect = new Rect(0, 0, texture.width, texture.height);
                            var pivot = new Vector2(0.5f, 0.5f);
                            var sprite = Sprite.Create(texture, rect, pivot);
                            if (null != sprite) {
                                iconImage.sprite = sprite;
                            }
                        }
                    }
                });
            }
        }

        public void OnItemClick() {
            AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
            // GetComponent returns the first PurchaseCardViewBehaviour on this GameObject, which
            // is this card when the object holds only one.
            onClickSubject.OnNext(GetComponent<PurchaseCardViewBehaviour>());
        }
    }
}
