/*
 * Supplies localized help strings. Each method looks up an English key in the message catalog,
 * then `Exclamate` wraps chosen keywords in a rich-text color tag. The keywords are also looked up
 * in the catalog so they match the words of the translated sentence. `Root1Text` to `Root10Text`
 * feed the tutorial in `HelpScenarios`; the other methods return texts for single help screens.
 */
namespace TelsaFen.MeldaVel.Client.Scenes.Help
{
	public static class HelpTexts
	{

		/// <summary>
		/// `{0}` receives the keyword, so the color applies only to that word inside the Text
		/// component.
		/// </summary>
		private const string ExclamationTextFmt = "<color=#FF8400>{0}</color>";

		public static string Root1Text()
		{
			// If the translated keyword does not appear in the translated sentence, `Replace`
			// changes nothing and the sentence shows without a highlight.
			return GetString("Hey! Welcome to League of Arosaurs young master!")
				.Exclamate(GetString("master"));
		}

		public static string Root2Text()
		{
			return GetString("I'm Calfy. I will help you prepare to your amazing adveture.")
				.Exclamate(GetString("Calfy"), GetString("amazing"));
		}

		public static string Root3Text()
		{
			// Returned without keywords, so no part of it is colored.
			return GetString("Here's will be short sotry about LoA in several frames...");
		}

		public static string Root4Text()
		{
			return GetString("Look! You've just received your first creature and several magic abilities to fight your opponents!")
				.Exclamate(GetString("creature"), GetString("abilities"));
		}

		public static string Root5Text()
		{
			return GetString("You can look through your current collection of magic abilities and edit your creatures' fight deck.")
				.Exclamate(GetString("collection"));
		}

		public static string Root6Text()
		{
			return GetString("To collect new abilities you must trevel through the world and discover treasure chests from Aroland.")
				.Exclamate(GetString("chests"), GetString("Aroland"));
		}

		public static string Root7Text()
		{
			return GetString("Once you inforced your creatures with mythical abilities you ready to battle.")
				.Exclamate(GetString("battle"));
		}

		public static string Root8Text()
		{
			return GetString("When you fight your league opponents, you receive battle experience.")
				.Exclamate(GetString("experience"));
		}

		public static string Root9Text()
		{
			return GetString("While fighting, you become stronger and move up to the higer leagues with stonger opponents.")
				.Exclamate(GetString("leagues"));
		}

		public static string Root10Text()
		{
			return GetString("Let's try how your new magic abilities fit your creature.");
		}

		public static string LeaguesRanksHelpText()
		{
			return GetString("By moving up to higher legues you open new cards and fight with stronger opponents.")
				.Exclamate(GetString("leagues"), GetString("cards"), GetString("opponents"));
		}

		public static string CollectionRanksHelpText()
		{
			// Each occurrence is wrapped. For example, "points" appears twice here ("rank points"
			// and "enough points"), and both get tagged.
			return GetString("When you upgrade your cards you earn collection rank points. When you collect enough points you aquire next rank and your creatures become stronger.")
				.Exclamate(GetString("cards"), GetString("points"), GetString("creatures"));
		}

		public static string CreatureDetailsHelpText()
		{
			return GetString("When rank of your collection increase creatures you choose to play become stronger.")
				.Exclamate(GetString("rank"), GetString("collection"), GetString("stronger"));
		}

		public static string NotCompletedDeckText()
		{
			// The digit is a keyword, so every "8" in the translated sentence is colored.
			return GetString("Your creature must have at least 8 abilities for battle.")
				.Exclamate(GetString("8"));
		}

		public static string NotEnoughEnergyText()
		{
			return GetString("Your creature has not enough energy for battle or travels. Energy refreshes with time, but you can refresh it with gems.")
				.Exclamate(GetString("energy"));
		}

		private static string GetString(string text)
		{
			// The catalog is read on each call, so a string reflects the catalog loaded at that
			// moment. A queue built from these texts keeps them fixed afterwards.
			return Util.Messages.UnsafeInstance().Catalog.GetString(text);
		}

		/// <summary>
		/// Extension method used on the catalog result. Keywords are applied in the order given,
		/// each on the result of the previous one.
		/// </summary>
		private static string Exclamate(this string str, params string[] values)
		{
			var s = str;
			foreach (var v in values)
			{
				// The match is case-sensitive. Example: for `Root2`, "Calfy" becomes the tagged
				// form and then "amazing" does too, leaving the rest of the sentence unchanged.
				s = s.Replace(v, string.Format(ExclamationTextFmt, v));
			}
			return s;
		}

	}
}
