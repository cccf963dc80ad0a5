/*
 * Builds the root tutorial as a queue of the ten localized `Root1` to `Root10` texts, in order,
 * for `HelpLayerBehaviour.Render`.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Abilities;

using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Util;

namespace TelsaFen.MeldaVel.Client.Scenes.Help
{

	public class HelpScenarios
	{

		/// <summary>
		/// Each call builds a new queue, so draining one does not affect later calls.
		/// </summary>
		public static Queue<string> RootTutorialScenario()
		{
			return new Queue<string>(new string[] {
				HelpTexts.Root1Text(),
				HelpTexts.Root2Text(),
				HelpTexts.Root3Text(),
				HelpTexts.Root4Text(),
				HelpTexts.Root5Text(),
				HelpTexts.Root6Text(),
				HelpTexts.Root7Text(),
				HelpTexts.Root8Text(),
				HelpTexts.Root9Text(),
				HelpTexts.Root10Text(),
			});
		}

	}
}
