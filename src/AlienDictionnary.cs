/*
 * Gives each Word and AlienRace in Data a random alien spelling at Start, built from two-letter
 * pieces of a fixed letter table. It then swaps bracketed words in game text for that spelling or
 * for the player's language. The spellings live on the Data objects, so generation must run before
 * any translation.
 */
using UnityEngine;
using System.Linq;

public class AlienDictionnary : MonoBehaviour
{

	//-----------------------------------------------------------------
	
	// My alien dictionary !

	const string _syl = "ACCTTISRIFKOMALMNALKILGULANELDURMANASALMTELSEMAVOENSUMAZALCERZOCBARRAXAMGALBARSULENDELABARTARDAGRISBILKESGULRYLBROURTALNALCAMADKESSAVCORMIMNOGTARCRONBANLEPHINDANARBKILBONDANRISHBANMASDURADBARTRODURKURKILKARELADARGAMONDELAJACAMKESSERAMRINTARFEDINEHOLMASFEDTALALARONFIRMERBRILTAGALSENXEDANGAMTHFIRAMGANYINNOGTELGLOGLIKOMWATGLOHOKOMXGOHTOPGULDURHOLMURYLVARHONKARJOSENILINEMELSEMINEYATARRUTISAKCRONTOPISFEDALMJAJORAXBORBKALBELNIKBILKESASGESSRYLKESSBANONENLANBRILKILANTLEONUNPHILEXANTRYLLIDTESSDORMANLORKOMBAKKARLORUNTROSNOGMIMALMYINHOLMIMZALUMKARMUSJOLBAKNABMELVARMINNICERRISHTOPNIKMERINEINOGENDTHALNUBSENGALLIDNUZOCANTAKOMONELVOONDAMASOORIFONWATSAVIMOOASJUMUMOOBINANKAMORDARBLIDASPHIORDARBVALNOGBINORDKAMTESSMANAORDNALZALWATGAORDRINJUMKAMMUSORDUNGALLORLANORISJUMPHIOUMGLIKARPHILANZELUPINOOKADARRESSENMELSSRINNALELAGULRISHHOTATARISHLIDRINLANRISHOMGESSRIFRONCAJUMOORYLSEMNALDANRYLTROMYRBELSAVZELAKVOSELPINAKNISEMLESLUSBONSULYINNABLANTAHONKARRAXTALANBORGLOTARTALCALERTATPHINRISHONTATTANTARDARTOPKEDORCOMTOPVERNHOLERUKURTANVOULADONDDARULKAMKAGLIVARBANELNIKVARKAGLIONVARNATVOLIDXBAKGALRUTXEBAKNABRYLXELECORTALXMUSKARBONZELANTROSPHIN";
	
	//-----------------------------------------------------------------

	public static AlienDictionnary Instance;

	//-----------------------------------------------------------------
		
	public void OnEnable()
	{
		Instance = this;
	}

	//-----------------------------------------------------------------

	void Start()
	{
		InitializeDictionary();
	}

	//-----------------------------------------------------------------

	void InitializeDictionary()
	{
		foreach (Word word in Data.Instance.Words)
		{
			// Two syllables give two pairs, four letters or five with a hyphen.
			word.Alien = GenerateAlienWord(2);
		}

		foreach (AlienRace race in Data.Instance.AlienRaces)
		{
			// Race names take three syllables: six letters, or seven with a hyphen.
			race.RaceName = GenerateAlienWord(3);
		}
	}

	//-----------------------------------------------------------------

	string GenerateAlienWord(int countSyllable)
	{
		string generatedWord = string.Empty;
		// Decided once per word, so a word has at most one hyphen.
		bool hasHyphen = Dice.Range(0, 7) == 0;

		for (int i = 0; i < countSyllable; i++)
		{
			// The hyphen goes before the last syllable: two syllables AB and CD give AB-CD, and
			// three give ABCD-EF.
			if (i == countSyllable - 1 && hasHyphen)
			{
				generatedWord += "-";
			}

			// Pieces start at multiples of three and take two letters, so every third letter of
			// the table is skipped.
			int indexSyl = Dice.Range(0, 100) * 3;
			generatedWord += _syl.Substring(indexSyl, 2);
		}		

		return generatedWord;
	}

	//-----------------------------------------------------------------

	// This is used to replace any word in a text and replace it by it's alien definition !

	public string TranslateGamePhrase(string gamePhrase)
	{
		// Debug mode returns the phrase untouched, brackets and null included, because this check
		// runs before the empty test.
		if (DebugMode.Instance != null && DebugMode.Instance.DecodeAlienLanguage)
		{
			return gamePhrase;
		}

		if (string.IsNullOrEmpty(gamePhrase))
			return string.Empty;
		
		string translatedPhrase = gamePhrase;

		foreach (Word word in Data.Instance.Words)
		{
			string translatedWord = word.Alien;

			// Known words show in the player's language instead of the alien form.
			if (GameplayManager.Instance.Player.ListKnownWords.Contains(word.Human))
			{
				translatedWord = LanguageDictionary.Instance.GetWord(word.Human);
			}

			// Replaces every occurrence; for example, if home is unknown, Go [home] becomes Go
			// followed by home's alien spelling.
			translatedPhrase = translatedPhrase.Replace("[" + word.Human + "]", translatedWord);
		}

		return translatedPhrase;
	}

	//-----------------------------------------------------------------
}
