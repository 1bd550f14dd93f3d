/*
 * Keeps a local leaderboard in PlayerPrefs as one string per board, stored under "expoboard_" plus
 * the board name and holding "Name,Score" lines. Every read reloads that string into the shared
 * entries list and re-sorts it, and SortEntries sets the ranks and the You flag by name match.
 * SubmitScore gives each submission a random unused animal name, stores it as the platform
 * username and saves, so later loads and GetHighscore find the player by that name. Loads return a
 * window of up to ten entries around the player.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


/// <summary>
/// One ranked row. Rank and You are overwritten whenever the board is re-sorted.
/// </summary>
public class LeaderboardEntry
{
	public int Rank;
	public string Name;
	public int Score;
	public bool You;

	public LeaderboardEntry(int rank, string name, int score, bool you)
	{
		this.Rank = rank;
		this.Name = name;
		this.Score = score;
		this.You = you;
	}
	
	public override string ToString()
	{
		return Rank + ". " + Name + " - " + Score + " " + (You ? "(you)" : "");
	}
}

[CreateAssetMenu(fileName = "Expo Leaderboard", menuName = "Leaderboards/Expo", order = 0)]
public class ExpoLeaderboard : Leaderboard
{
	public bool Initialized;
	public static string[] Names = new string[] 
	{
		"KnightlyKob",
		"JuiceJenny",
		"BlondishBat",
		"ValidVervet",
		"ZombieZebra",
		"DungyDuck",
		"FrouzyFoal",
		"RosyRodent",
		"OddOriole",
		"YoungYnambu",
		"MossyMarmot",
		"PortlyPug",
		"YummyYnambu",
		"JoyfulJay",
		"LimeLimpet",
		"NylonNumbat",
		"AvianAuk",
		"LaceLarva",
		"KinglyKrill",
		"SuedeSora",
		"ElderlyEmu",
		"FairishFish",
		"ZanyZenaida",
		"NavyNandine",
		"ZombieZeren",
		"CavelikeCur",
		"JetJabiru",
		"JazzyJerboa",
		"EerieEel",
		"GemmyGalago",
		"FusibleFlee",
		"OgreishOx",
		"KnownKitten",
		"BoldBarbet",
		"TardyTopi",
		"ToxicTeal",
		"TubbyTaruca",
		"FunnyFalcon",
		"TinnedTern",
		"SpinedStag",
		"OblongOx",
		"RuinousRay",
		"YoungYeti",
		"KnowingKob",
		"LiveLemur",
		"LooneyLiger",
		"LeatherLobo",
		"RawRacer",
		"OperoseOxen",
		"GutsyGrub",
		"BalkyBorzoi",
		"CampyCock",
		"RudeRatfish",
		"FlyingFugu",
		"JetJavalina",
		"MutantMoth",
		"MeltingMyna",
		"VinylVervet",
		"GassyGoa",
		"RustedRoan",
		"KindKatydid",
		"SkimpySnail",
		"GiddyGull",
		"GreyGerenuk",
		"BoredBat",
		"YokelishYak",
		"LupineLiger",
		"ArcaneAnura",
		"SilkSaiga",
		"TameTinamou",
		"RapidRail",
		"TerseTrout",
		"GenerousGnu",
		"LonelyLeech",
		"UsefulUrial",
		"VellumViper",
		"LovedLoon",
		"KeenKestrel",
		"MilkyMice",
		"LivingLiger",
		"TinyTopi",
		"JuicyJabiru",
		"NiceNutria",
		"JustJenny",
		"ClumsyCub",
		"BushyBoutu",
		"EvilEft",
		"RealRatfish",
		"WrothWasp",
		"BarkyBobcat",
		"TeenyTuraco",
		"JazzyJaguar",
		"GrubbyGuppy",
		"LemonyLark",
		"OutsideOlm",
		"FoamyFossa",
		"FreeFlies",
		"GlumGorilla",
		"YogicYeti",
		"JustJay",
		"BoilingBoar",
		"CrazyCony",
		"JokingJoey",
		"BeatenBaiji",
		"SmoggyScaup",
		"JovialJoey",
		"MadMotmot",
		"DemoticDeer",
		"RichRattail",
		"OddOctopus",
		"YummyYapok",
		"TediousTiti",
		"ViralViper",
		"GreatGavial",
		"RebelRhino",
		"KaputKob",
		"YoungYucker",
		"WoefulWorm",
		"JadedJoey",
		"MeekMinnow",
		"LuniesLynx-",
		"JokingJenny",
		"EndlessEsok",
		"KosherKoi",
		"CrabbyCoypu",
		"JuvenalJoey",
		"BubblyBunny",
		"ZippyZeren",
		"OnyxOrca",
		"OfficialOlm",
		"LuckyLiger",
		"YesterYeti",
		"AgateAdouri",
		"HonestHuia",
		"MilkyMussel",
		"WarlessWasp",
		"JauntyJay",
		"VileViper",
		"CoedCowbird",
		"TenseToad",
		"LawlikeLion",
		"RevenuedRam",
		"WeaklyWorm",
		"GhastGannet",
		"FlamyFowl",
		"YesternYeti",
		"YieldingYak",
		"LacquerLobo",
		"OkayOxen",
		"RandomRacer",
		"FibroidFawn",
		"KinglikeKoi",
		"KaputKakapo",
		"ZincoidZebu",
		"LowLemur",
		"GemGonolek",
		"NoseyNag",
		"FootedFlea",
		"GiantGaur",
		"LikedLynx-",
		"WaxWhippet",
		"UrbaneUrutu",
		"FloweredFox",
		"DietDrongo",
		"WellWeevil",
		"ZirconZebu",
		"UglyUrubu",
		"KinglyKid",
		"CursedCero",
		"GypsumGaur",
		"WeepingWasp",
		"YeastyYeti",
		"LintyLeech",
		"ZincousZebu",
		"SnakySquab",
		"LeadLadybug",
		"WateryWhelp",
		"OverbigOrca",
		"FishableFly",
		"FleecyFawn",
		"FleecyFugu",
		"DorkyDrever",
		"LeanLice",
		"KineticKiwi",
		"YogicYnambu",
		"DippyDrongo",
		"GladGibbon",
		"ToyTarsier",
		"TalkyTeledu",
		"OilyOx",
		"OctagonalOx",
		"UnluckyUnau",
		"GeniusGaur",
		"VeganViper",
		"LoathLice",
		"PatchyPika",
		"WeirdWisent",
		"CaringCobra",
		"LoonyLeech",
		"BaggyBeagle",
		"BalsamyBug",
		"LupineLing",
		"VariedViper",
		"BuoyantBoar",
		"DummyComet",
		"BronzeBug",
		"OtherOrca",
		"ThickTrout",
		"NerdyNumbat",
		"JocundJoey",
		"LaxLongspur",
		"EmotiveElk",
		"ObedientOx",
		"WaryWeasel",
		"WaxWisent",
		"AshAntlion",
		"FineFluke",
		"LovelyLark",
		"BoldBittern",
		"KiltedKitty",
		"TekiteTrout",
		"VainVole",
		"LowLovebird",
		"NitroNandoo",
		"OlympicOlm",
		"OrneryOxen",
		"YellowYapok",
		"ZirconZebra",
		"YummyYaffle",
		"KeyKudu",
		"JewelJoey",
		"UsefulUpupa",
		"JollyJunco",
		"BiotiteBear",
		"KnittedKoi",
		"ZincyZebu",
		"JuiceJoey",
		"MegaMoorhen",
		"SnoozySlug",
		"KiltedKagu",
		"KinglyKagu",
		"JadeJoey",
		"CorkyCooter",
		"EqualEgg",
		"LikeLoon",
		"YoungYak",
		"FerricFossa",
		"BrickBurro",
		"EthicalEwe",
		"OdorousOx"
	};
	
	string name;
	
	/// <summary>
	/// Editor button that fills the "Roguelite" board with every name. Scores start at 10 and rise
	/// by 10 to 99 at each step, so the last name gets the highest score.
	/// </summary>
	[Sirenix.OdinInspector.Button]
	public void ExampleData()
	{
		string data = "";
		int score = 10;
		foreach (var n in Names)
		{
			data += n + "," + score + "\n";
			
			score += UnityEngine.Random.Range(10, 100);
		}
		
		PlayerPrefs.SetString("expoboard_" + "Roguelite", data);
	}

	public override void Initialize(string name, LeaderboardInitializedHandler callback)
	{
		this.name = name;
		Debug.Log("Initializing expo leaderboard: " + name);
		Initialized = true;
		
		callback(true);
	}

	/// <summary>
	/// Shared across calls. LoadEntries replaces its contents only when a saved string exists;
	/// otherwise the previous list is returned as is.
	/// </summary>
	List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
	
	void SortEntries(string you)
	{
		// OrderByDescending is stable, so tied scores keep their stored order. Ranks then run 1,
		// 2, 3 down the sorted list.
		entries = entries.OrderByDescending(d => d.Score).ToList();
		for (int i = 0; i < entries.Count; i++)
		{
			entries[i].Rank = i + 1;
			entries[i].You = entries[i].Name == you;
		}
	}

	public List<LeaderboardEntry> LoadEntries()
	{
		if (PlayerPrefs.HasKey("expoboard_" + name))
		{
			entries.Clear();

			var data = PlayerPrefs.GetString("expoboard_" + name);
			Debug.Log(data);
			var lines = data.Split('\n');
			foreach (var l in lines)
			{
				string[] p = l.Split(',');
				// The trailing newline leaves an empty last line, which has one part and is
				// skipped here.
				if (p.Length >= 2)
				{
					int score = System.Convert.ToInt32(p[1]);
					// Entries with zero or negative scores are dropped on load.
					if (score > 0)
					{
						entries.Add(new LeaderboardEntry(0, p[0], score, false));
					}
				}
			}
			SortEntries("");
		}
		return entries;
	}

	void SaveEntries()
	{
		string data = "";
		// Sorting first keeps the stored lines in descending score order.
		SortEntries("");
		foreach (var e in entries)
		{
			data += e.Name + "," + e.Score + "\n";
		}
		PlayerPrefs.SetString("expoboard_" + name, data);
	}
	
	void LoadEntries(int start, int end, LeaderboardEntriesHandler callback)
	{
		LoadEntries();
		
        // The player is the platform's current username, which SubmitScore sets.
        var you = ((ExpoPlatform)Game.Instance.Platform).Username;

		SortEntries(you);
		
		var b = entries.Find(d => d.You);
		if (b != null)
		{
			// The window starts five places above the player and spans ten entries. With 20
			// entries and the player at index 12, s = 7 and e = 16. At index 18, e would be 22, so
			// it is clamped to e = 19 and s = 10.
			int s = Mathf.Max(0, entries.IndexOf(b) - 5);
			int e = s + 9;
			// With fewer than ten entries, the whole list is returned.
			if (entries.Count < 10)
			{
				s = 0;
				e = entries.Count - 1;
			}
			else if (e >= entries.Count)
			{
				e = entries.Count - 1;
				s = Mathf.Max(0, e - 9);
			}
			var c = e - s + 1;
			
			callback(entries.GetRange(s, c), false);
		}
		else
		{
			// Without a matching player, the top ten are returned, or all entries if there are
			// fewer.
			callback(entries.GetRange(0, Mathf.Min(entries.Count, 10)), false);
		}
	}

	public override void LoadEntriesGlobal(LeaderboardEntriesHandler callback, bool center)
	{
		LoadEntries(0, 10, callback);
	}

	public override void SubmitScore(int score, LeaderboardScoreSubmittedHandler callback)
	{
		if (!Initialized)
		{
			Debug.LogError("Leaderboard not initialized");
		}
		
		LoadEntries();
		
		// Seeded from elapsed milliseconds, so repeated submissions draw different names.
		XRandom r = new XRandom((int)(UnityEngine.Time.realtimeSinceStartup * 1000));
		// The filter admits only names that no current entry uses. Null is passed as the fallback.
		string p = r.Item<string>(Names, null, (d) => {
			return entries.Find(e => e.Name == d) == null;
		});
		
		// When no free name is found, the lowest-scoring entry is removed and its name is reused
		// for this submission.
		if (p == null)
		{
			SortEntries("");
			p = entries.Last().Name;
			entries.Remove(entries.Last());
		}
        ((ExpoPlatform)Game.Instance.Platform).Username = p;
		
		Debug.Log("Submitting " + p + " = " + score);		
		
		// Each submission gets a new name, so the player's earlier scores remain on the board as
		// separate entries under their old names.
		entries.Add(new LeaderboardEntry(0, p, score, true));
		
		SortEntries(p);
		
		SaveEntries();
		
		callback(score);
	}

	/// <summary>
	/// Rank and score are -1 when no entry has the player's current username.
	/// </summary>
	public override void GetHighscore(LeaderboardScoreHandler callback)
	{
		LoadEntries();
		// The player's row is found by the You flag, which is set here by matching the current
		// username.
		SortEntries(((ExpoPlatform)Game.Instance.Platform).Username);
		
		var c = entries.Find(d => d.You);
		if (c != null)
		{
			callback(c.Rank, c.Score);
			return;
		}
		
		callback(-1, -1);
	}
}
