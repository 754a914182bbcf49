/*
 * Holds the game's nine cities and the player's XP and score, with the score and XP kept in player
 * preferences. Each city sets the XP its unlock needs, and these thresholds drive unlocking and
 * the progress bar. Init builds the city grid once. GetCity and GetPreviousCity call Init
 * themselves, but GetBoughtCityAmount and NewCityAvailable read the grid directly and need Init to
 * have run first. Purchase order runs through each environment's cities in turn, from Urban to
 * Forest to Desert.
 */
using UnityEngine;

public static class CityInfo {

    static City[,] mCities;
    
    static bool mIsInitialized = false;

    public static int xp;
    public static int score;

    public static void Init()
    {
        if(!mIsInitialized)
        {
            mIsInitialized = true;

            // The first index is the environment's enum value and the second is the city position
            // minus one; only the first three rows are filled below.
            mCities = new City[4, 3];

            // Arguments in order are truck count, level count, width, height, x offset, cost, XP
            // requirement, environment, position within the environment, and name.
            mCities[0, 0] = new City(1, 4, 6, 8, 0, 0, 0, Environment.Type.Urban, 1, "Teethy Town");
            mCities[0, 1] = new City(1, 3, 7, 12, 1, 50, 35, Environment.Type.Urban, 2, "Boo Boulevard");
            mCities[0, 2] = new City(2, 3, 7, 12, -1, 400, 130, Environment.Type.Urban, 3, "Urban Nightmare");

            mCities[1, 0] = new City(2, 3, 7, 12, -1, 700, 310, Environment.Type.Forest, 1, "Twig City");
            mCities[1, 1] = new City(2, 3, 7, 12, -1, 1300, 550, Environment.Type.Forest, 2, "Monster Woods");
            mCities[1, 2] = new City(2, 3, 7, 12, -1, 2000, 840, Environment.Type.Forest, 3, "Gnawing Leafs");

            mCities[2, 0] = new City(2, 3, 7, 12, -1, 2500, 1145, Environment.Type.Desert, 1, "Dust Bowl");
            mCities[2, 1] = new City(2, 3, 7, 12, -1, 3500, 1545, Environment.Type.Desert, 2, "Shady Sands");
            mCities[2, 2] = new City(2, 3, 7, 12, -1, 5000, 2050, Environment.Type.Desert, 3, "Hot Sandyville");

            if(!PlayerPrefs.HasKey("xp"))
            {
                PlayerPrefs.SetInt("xp", 0);
            }
            xp = PlayerPrefs.GetInt("xp");

            // With no saved score, one is derived from XP plus 48 to 54 for each play of the last
            // desert city, since the integer Random.Range excludes its maximum; for example, xp
            // 100 with 2 plays gives 196 to 208.
            if(!PlayerPrefs.HasKey("score"))
            {
                Debug.Log("Player has no set score! generating:");

                int lGeneratedScore = xp;
                Debug.Log("current xp: " + xp);

                // This play count was loaded from preferences by the City constructor.
                int lScoreLoops = mCities[2, 2].timesPlayed;

                for (int i = 0; i < lScoreLoops; i++)
                {
                    lGeneratedScore += UnityEngine.Random.Range(48, 55);
                    Debug.Log("adding city 9 emulator: " + lGeneratedScore);
                }

                score = lGeneratedScore;
                PlayerPrefs.SetInt("score", score);
            }
            score = PlayerPrefs.GetInt("score");
        }
    }

    public static void Reset()
    {
        // Clearing the flag makes Init rebuild every City, which re-reads the play counts and
        // resets purchased to false on the new objects.
        mIsInitialized = false;
        Init();
    }

    /// <summary>
    /// Caps the gain so that progress within the current tier cannot pass the tier's size. For
    /// example, with a tier of 95 and progress of 90, a gain of 10 is cut to 5. The score then
    /// grows by the whole XP total, not by the gain.
    /// </summary>
    public static void AddXP(int givenXP)
    {
        int lCurrentXP = GetCurrentXP();
        int lXPRequirement = GetCurrentXPRequirement();

        if(lCurrentXP + givenXP > lXPRequirement)
        {
            givenXP -= (lCurrentXP + givenXP) - lXPRequirement;
        }

        xp += givenXP;

        Debug.Log("" + givenXP + " added. Tot XP: " + xp);

        PlayerPrefs.SetInt("xp", xp);

        score += xp;

        PlayerPrefs.SetInt("score", score);
    }

    /// <summary>
    /// The gap between the next city's threshold and the last bought city's threshold. With 2
    /// bought this is GetCity(2) at 130 minus GetCity(1) at 35, which is 95. It is 0 once all nine
    /// are bought.
    /// </summary>
    public static int GetCurrentXPRequirement()
    {
        if (GetBoughtCityAmount() > 8)
            return 0;

        Debug.Log("We need " + (GetCity(GetBoughtCityAmount()).xpRequirement - GetCity(GetBoughtCityAmount() - 1).xpRequirement) + " more xp");
        return GetCity(GetBoughtCityAmount()).xpRequirement - GetCity(GetBoughtCityAmount() - 1).xpRequirement;
    }

	/// <summary>
	/// XP earned past the last bought city's threshold; with only the first city counted, whose
	/// threshold is 0, this equals xp.
	/// </summary>
	public static int GetCurrentXP()
	{
		return xp-GetCity(GetBoughtCityAmount()-1).xpRequirement;
	}

    /// <summary>
    /// The fraction of the way from the last bought city's threshold to the next city's, clamped to
    /// 0–1. For example, 1 bought with xp 20 gives 20/35, about 0.57.
    /// </summary>
    public static float GetCurrentXPProgress()
    {
        if (GetBoughtCityAmount() >= 9)
        {
            return 1f;
        }

        if(GetCity(GetBoughtCityAmount() - 1) == null)
        {
            Debug.LogError("GetCity(GetBoughtCityAmount()-1) null");
        }

        if(GetCity(GetBoughtCityAmount()) == null)
        {
            Debug.LogError("GetCity(GetBoughtCityAmount()) null");
        }

        return Mathf.Clamp01((float)(xp - GetCity(GetBoughtCityAmount() - 1).xpRequirement) / (GetCity(GetBoughtCityAmount()).xpRequirement - GetCity(GetBoughtCityAmount() - 1).xpRequirement));
    }

    /// <summary>
    /// cityPosition is 1-based, so position 3 reads column 2.
    /// </summary>
    public static City GetCity(Environment.Type givenEnvironment, int cityPosition)
    {
        Init();
        return mCities[(int)givenEnvironment, cityPosition-1];
    }

    /// <summary>
    /// Takes a zero-based index across the whole grid: the row is index/3, truncated by integer
    /// division before CeilToInt, and the column is the remainder. For example, 4 maps to [1,1],
    /// Monster Woods.
    /// </summary>
    public static City GetCity(int cityIndex)
    {
        Init();
        return mCities[Mathf.CeilToInt(cityIndex/3), cityIndex % 3];
    }

    /// <summary>
    /// The city just before this one in purchase order. Position 1 steps back to the third city of
    /// the previous environment, so Forest 1 gives [0,2], Urban Nightmare. The very first city has
    /// none and returns null.
    /// </summary>
    public static City GetPreviousCity(Environment.Type givenEnvironment, int cityPosition)
    {
        Init();

        if ((int)givenEnvironment == 0 && cityPosition == 1)
            return null;

        City c = mCities[(int)(cityPosition > 1 ? givenEnvironment : givenEnvironment - 1), cityPosition == 1 ? 2 : cityPosition - 2];

        return c;
    }

    /// <summary>
    /// Scans from the last city backwards and returns the 1-based position of the furthest
    /// purchased city. The first city counts as owned whether or not it is flagged, so the result
    /// is at least 1.
    /// </summary>
    public static int GetBoughtCityAmount()
    {
        if (mCities[2, 2].purchased)
            return 9;
        if (mCities[2, 1].purchased)
            return 8;
        if (mCities[2, 0].purchased)
            return 7;

        if (mCities[1, 2].purchased)
            return 6;
        if (mCities[1, 1].purchased)
            return 5;
        if (mCities[1, 0].purchased)
            return 4;

        if (mCities[0, 2].purchased)
            return 3;
        if (mCities[0, 1].purchased)
            return 2;

        return 1;
    }

    /// <summary>
    /// Checks every city except the first, returning true as soon as an unbought one is
    /// purchasable.
    /// </summary>
    public static bool NewCityAvailable()
    {
        if(!mCities[2, 2].purchased && IsPurchasable(Environment.Type.Desert, 3))
            return true;

        if (!mCities[2, 1].purchased && IsPurchasable(Environment.Type.Desert, 2))
            return true;

        if (!mCities[2, 0].purchased && IsPurchasable(Environment.Type.Desert, 1))
            return true;

        if (!mCities[1, 2].purchased && IsPurchasable(Environment.Type.Forest, 3))
            return true;

        if (!mCities[1, 1].purchased && IsPurchasable(Environment.Type.Forest, 2))
            return true;

        if (!mCities[1, 0].purchased && IsPurchasable(Environment.Type.Forest, 1))
            return true;

        if (!mCities[0, 2].purchased && IsPurchasable(Environment.Type.Urban, 3))
            return true;

        if (!mCities[0, 1].purchased && IsPurchasable(Environment.Type.Urban, 2))
            return true;

        return false;
    }

    /// <summary>
    /// The first city is always purchasable. Any other city needs its predecessor bought and xp at
    /// or above its own threshold.
    /// </summary>
    public static bool IsPurchasable(Environment.Type givenEnvironment, int cityPosition)
    {
        if ((int)givenEnvironment == 0 && cityPosition == 1)
            return true;

        if (GetPreviousCity(givenEnvironment, cityPosition).purchased)
            if (xp >= mCities[(int)givenEnvironment, cityPosition - 1].xpRequirement)
                return true;

        return false;
    }

    /// <summary>
    /// Per-city settings plus the purchase flag and play count. Preference keys join the enum name
    /// with the position, for example "played_UrbanCity1".
    /// </summary>
    public class City
    {
        public int truckCount;
        public int levelCount;
        public int width;
        public int height;
        public int offsetX;

        public string name;

        public Environment.Type environment;
        public int index;

        public bool purchased;

        public int cost;

        public int timesPlayed;

        public int xpRequirement;

        public City(int truckCount, int levelCount, int width, int height, int offsetX, int cost, int xpRequirement, Environment.Type environment, int index, string name)
        {
            this.truckCount = truckCount;
            this.levelCount = levelCount;
            this.width = width;
            this.height = height;
            this.offsetX = offsetX;
            this.cost = cost;
            this.xpRequirement = xpRequirement;
            this.environment = environment;
            this.index = index;
            this.name = name;

            timesPlayed = 0;
            if(PlayerPrefs.HasKey("played_" + environment + "City" + index))
            {
                timesPlayed = PlayerPrefs.GetInt("played_" + environment + "City" + index);
            }
        }

        public void Buy()
        {
            purchased = true;
            // The purchase flag uses the same key without the "played_" prefix, for example
            // "ForestCity2".
            PlayerPrefs.SetInt("" + environment + "City" + index, 1);
        }

        public void Played()
        {
            timesPlayed++;
            PlayerPrefs.SetInt("played_" + environment + "City" + index, timesPlayed);
        }

        /// <summary>
        /// Picks the level name from the stored play count: (plays % levelCount) + 1, so 4 plays of
        /// a 3-level city gives level2, and no record gives level1. After more than one play,
        /// Teethy Town cycles level2 to level4 and skips level1; for example, 2 plays gives ((1 %
        /// 3) + 2), which is level3.
        /// </summary>
        public string NextLevel()
        {
            int lNextLevel = 1;

            if (PlayerPrefs.HasKey("played_" + environment + "City" + index))
            {
                int lTimesPlayed = PlayerPrefs.GetInt("played_" + environment + "City" + index);

                if (environment == Environment.Type.Urban && index == 1 && lTimesPlayed > 1)
                    return "level" + (((lTimesPlayed-1) % (levelCount-1)) + 2);

                lNextLevel = (lTimesPlayed % levelCount) + 1;
            }
            return "level" + lNextLevel;
        }
    }
}
