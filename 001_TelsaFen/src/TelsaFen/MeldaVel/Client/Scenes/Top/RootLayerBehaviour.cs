/*
 * Shows a live two-entry poll. Start sets fixed titles. Render writes names and "Counting..."
 * placeholders, then sends GetElectionsTopRequest through Executor. On reply it takes the entries
 * with Id 1 and 2, uses their BattleExp.Points as vote counts, and sets the sliders, percentages,
 * counts and a star on the leader. On error both count texts show the HTTP error message.
 */
using System;
using System.Linq;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Players;
using NGettext;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Top {
    public class RootLayerBehaviour : MonoBehaviour {
        [SerializeField]
        private Text titleText = null;

        [SerializeField]
        private Text noticeTitleText = null;

        [SerializeField]
        private Text creature1Text = null;

        [SerializeField]
        private Text creature2Text = null;

        [SerializeField]
        private Text creature1CountText = null;

        [SerializeField]
        private Text creature2CountText = null;

        [SerializeField]
        private Text creature1PercentageText = null;

        [SerializeField]
        private Text creature2PercentageText = null;

        [SerializeField]
        private Slider creature1Slider = null;

        [SerializeField]
        private Slider creature2Slider = null;

        [SerializeField]
        private GameObject c1Star = null;

        [SerializeField]
        private GameObject c2Star = null;

        void Start() {
            var messages = Messages.UnsafeInstance();
            var gt = messages.Catalog;
            titleText.text = "Polls";
            noticeTitleText.text = "ELECTIONS 2016 LIVE";
        }

        public void Render() {
            var messages = Messages.UnsafeInstance();
            var gt = messages.Catalog;
            creature1Text.text = "RONALD TRUMP";
            creature2Text.text = "BILLARY CLINTON";
            creature1CountText.text = gt.GetString("Counting...");
            creature2CountText.text = gt.GetString("Counting...");
            var request = new GetElectionsTopRequest();
            Executor.Execute<PlayersListEntity>(request, true)
                .Subscribe(px => {
                    // First throws if no entry has that Id, so the reply must contain both ids 1
                    // and 2.
                    var p1 = px.Players.First(p => p.Id == 1);
                    var p2 = px.Players.First(p => p.Id == 2);
                    var v1 = p1.BattleExp.Points;
                    var v2 = p2.BattleExp.Points;
                    // Keeps the divisor at least 1, which avoids dividing by zero when both counts
                    // are 0.
                    var vt = Math.Max(1, v1 + v2);
                    // Each value is a share of the total, for example 30 and 10 give 0.75 and
                    // 0.25. If both are 0 the shares are 0.
                    var vp1 = (float)v1 / (float)vt;
                    var vp2 = (float)v2 / (float)vt;

                    // The star marks a strict lead only; on a tie both stars are hidden.
                    if (v1 > v2) {
                        GameObjects.Active(c1Star);
                        GameObjects.NotActive(c2Star);
                    } else if (v1 < v2) {
                        GameObjects.Active(c2Star);
                        GameObjects.NotActive(c1Star);
                    } else {
                        GameObjects.NotActive(c1Star, c2Star);
                    }
                    
                    creature1Slider.value = vp1;
                    creature2Slider.value = vp2;

                    // "0.#" keeps at most one decimal; for example, 0.75 becomes "75%" and 2/3
                    // becomes "66.7%".
                    creature1PercentageText.text = string.Format("{0:0.#}", vp1 * 100f) + "%";
                    creature2PercentageText.text = string.Format("{0:0.#}", vp2 * 100f) + "%";

                    creature1CountText.text = v1 + " " + gt.GetString("Votes");
                    creature2CountText.text = v2 + " " + gt.GetString("Votes");
                }, ex => creature1CountText.text = creature2CountText.text = HttpException.DefaultMessage(ex, gt));
        }
    }
}
