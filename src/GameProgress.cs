/*
 * Keeps the whole run's state in static fields: resources, HQ level and population, turn and
 * season position, event chances, quest progress and failed crises. Init resets all of it to
 * new-game values and reads how many quests each quest line has. Load runs Init without starting
 * quests, overwrites the saved fields and recomputes the derived ones; Save copies the same fields
 * back out. The turn, population, quest and crisis calls advance this state, and when a victory or
 * loss condition is met they delete the save and change scene.
 */
using UnityEngine;
using SimpleJSON;

public static class GameProgress
{
    public static bool tutorialEnabled = true;
    public static bool skilledCharacters = false;
    public static int movement = 0;
    public static int partySize = 0;
    public static int food = 0;
    public static int HQLevel = 0;
    public static int currentPopulation = 0;
    public static int maxPopulation = 0;
    public static float populationPercentage;
    public static int currentTurn = 0;
    public static int seasonProgress = 0;
    public static int currentSeasonLength = 0;
    public static int season = 0;
    public static string seasonName;
    public static bool movedThisTurn = false;
    public static float developmentChance = 0f;
    public static float developmentIncrease = 0f;
    public static float developmentBoonChance = 0f;
    public static float developmentBoonIncrease = 0f;
    public static float crisisChance = 0f;
    public static float crisisIncrease = 0f;
    public static float explorationSeasonEffect = 25f;
    public static float uniqueCrisisChance = 0f;
    public static Quest currentQuestLine1;
    public static Quest currentQuestLine2;
    public static int currentQuestNumberLine1;
    public static int currentQuestNumberLine2;
    public static int failedCrises;
    public static bool hqLeveledUp = false;


    /// <summary>
    /// Both season arrays are indexed by season, 0 for spring through 3 for winter, and Init fills
    /// them, so until Init runs they hold zeros and nulls.
    /// </summary>
    static int[] seasonLength = new int[4];
    static string[] seasonNames = new string[4];

    /// <summary>
    /// The population needed to finish each HQ level, indexed by HQLevel. Reaching level 5, the
    /// last index, wins the game, so the last value only serves as the displayed maximum.
    /// </summary>
    static int[] popCap = new int[6];

    static int springLength = 30;
    static int summerLength = 60;
    static int autumnLength = 30;
    static int winterLength = 60;
    static float rotation = 0f;

    static int questsInLine1 = 0;
    static int questsInLine2 = 0;

    /// <summary>
    /// The per-season factor applied to each location's base threat chance; for example, a base of
    /// 40 becomes 28 in autumn and 20 in winter.
    /// </summary>
    static float[] seasonThreatMultiplier = new float[4] { 1f, 0.9f, 0.7f, 0.5f };

    static void InitTestingValues()
    {
        skilledCharacters = false;
        movement = 10;
        partySize = 3;
        developmentChance = 0;
        developmentIncrease = 1;
        developmentBoonChance = 0;
        developmentBoonIncrease = 1;
        crisisChance = 100;
        crisisIncrease = 1000;
        uniqueCrisisChance = 0;
        failedCrises = 0;
        popCap[0] = 15;
        popCap[1] = 25;
        popCap[2] = 50;
        popCap[3] = 70;
        popCap[4] = 100;
        popCap[5] = 1000;

        food = 50;
    }

    public static void Load(SaveGameProgress sgp)
    {
        // Init(true) restores the lookup tables and the fields the save does not hold, such as
        // developmentIncrease and uniqueCrisisChance, and leaves the quests for the save to
        // supply.
        GameProgress.Init(true);
        GameProgress.currentQuestLine1 = sgp.quest1;
        GameProgress.currentQuestLine2 = sgp.quest2;
        GameProgress.currentQuestNumberLine1 = sgp.currentQuestNumberLine1;
        GameProgress.currentQuestNumberLine2 = sgp.currentQuestNumberLine2;
        GameProgress.skilledCharacters = sgp.skilledCharacters;
        GameProgress.movement = sgp.movement;
        GameProgress.partySize = sgp.partySize;
        GameProgress.food = sgp.food;
        GameProgress.HQLevel = sgp.HQLevel;
        GameProgress.currentPopulation = sgp.currentPopulation;
        GameProgress.failedCrises = sgp.failedCrises;
        GameProgress.currentTurn = sgp.currentTurn;
        GameProgress.seasonProgress = sgp.seasonProgress;
        GameProgress.season = sgp.season;
        GameProgress.developmentChance = sgp.developmentChance;
        GameProgress.developmentBoonChance = sgp.developmentBoonChance;
        GameProgress.crisisChance = sgp.crisisChance;
        GameProgress.crisisIncrease = sgp.crisisIncrease;

        // The save does not store these values, so they are rebuilt from the HQLevel, population
        // and season just loaded.
        maxPopulation = popCap[HQLevel];
        populationPercentage = (float)currentPopulation / (float)maxPopulation * 100f;
        currentSeasonLength = seasonLength[season];
        seasonName = seasonNames[season];
        MapTexture.ChangeMapTexture(season);
    }

    public static SaveGameProgress Save()
    {
        SaveGameProgress sgp = new SaveGameProgress();
        sgp.quest1 = GameProgress.currentQuestLine1;
        sgp.quest2 = GameProgress.currentQuestLine2;
        sgp.currentQuestNumberLine1 = GameProgress.currentQuestNumberLine1;
        sgp.currentQuestNumberLine2 = GameProgress.currentQuestNumberLine2;
        sgp.skilledCharacters = GameProgress.skilledCharacters;
        sgp.movement = GameProgress.movement;
        sgp.partySize = GameProgress.partySize;
        sgp.food = GameProgress.food;
        sgp.HQLevel = GameProgress.HQLevel;
        sgp.currentPopulation = GameProgress.currentPopulation;
        sgp.failedCrises = GameProgress.failedCrises;
        sgp.currentTurn = GameProgress.currentTurn;
        sgp.seasonProgress = GameProgress.seasonProgress;
        sgp.season = GameProgress.season;
        sgp.developmentChance = GameProgress.developmentChance;
        sgp.developmentBoonChance = GameProgress.developmentBoonChance;
        sgp.crisisChance = GameProgress.crisisChance;
        sgp.crisisIncrease = GameProgress.crisisIncrease;

        return sgp;
    }

    /// <summary>
    /// Loading passes true, so the saved quests are not replaced by a fresh first quest.
    /// </summary>
    public static void Init(bool skipNewQuests = false)
    {
        hqLeveledUp = false;
        skilledCharacters = false;
        movement = 1;
        partySize = 3;
        developmentChance = 0;
        developmentIncrease = 1;
        developmentBoonChance = 0;
        developmentBoonIncrease = 1;
        crisisChance = 0;
        crisisIncrease = 1;
        uniqueCrisisChance = 40;
        movedThisTurn = false;
        seasonLength[0] = springLength;
        seasonLength[1] = summerLength;
        seasonLength[2] = autumnLength;
        seasonLength[3] = winterLength;

        seasonNames[0] = "Spring";
        seasonNames[1] = "Summer";
        seasonNames[2] = "Autumn";
        seasonNames[3] = "Winter";

        popCap[0] = 15;
        popCap[1] = 25;
        popCap[2] = 50;
        popCap[3] = 70;
        popCap[4] = 100;
        popCap[5] = 1000;

        food = 8;
        HQLevel = 0;
        currentPopulation = 0;
        maxPopulation = popCap[0];
        populationPercentage = 0;
        currentTurn = 1;
        seasonProgress = 1;
        currentSeasonLength = springLength;
        season = 0;
        seasonName = seasonNames[season];
        failedCrises = 0;

        // Each Init reads the quest files from Resources/Quests; the counts set here decide when
        // AdvanceQuest treats a line as finished.
        string fileName = "Line_1_Quests";
        TextAsset textAsset = Resources.Load("Quests/" + fileName) as TextAsset;
        JSONNode node = JSON.Parse(textAsset.text);
        questsInLine1 = node["Quests"].Count;
        string fileName2 = "Line_2_Quests";
        TextAsset textAsset2 = Resources.Load("Quests/" + fileName2) as TextAsset;
        JSONNode node2 = JSON.Parse(textAsset2.text);
        questsInLine2 = node2["Quests"].Count;
        if (!skipNewQuests)
        {
            currentQuestNumberLine1 = 0;
            currentQuestNumberLine2 = 0;
            currentQuestLine1 = new Quest();
            currentQuestLine1.Init(1, 0);
            currentQuestLine2 = null;
        }
    }

    public static void IncreaseDevelopmentDrawChance(float amount = 1f)
    {
        developmentChance += amount * developmentIncrease;
    }

    public static void IncreaseDevelopmentBoonChance(float amount = 1f)
    {
        developmentBoonChance += amount * developmentBoonIncrease;
    }

    public static float GetSeasonRotation()
    {
        // Maps the position in the year to an angle: 90 degrees per season plus the elapsed
        // fraction of the current season, offset by 135 and negated. Day 1 of a 30-turn spring
        // gives (0 + 3 - 135) * -1 = 132; the last day of a 60-turn summer gives (90 + 90 - 135) *
        // -1 = -45.
        rotation = (season * 90f + (90f / seasonLength[season]) * seasonProgress - 135f) * -1f;
        // Before Init, both the season length and the progress are 0, so 90 / 0 times 0 is NaN;
        // 135 is the value the formula gives at the very start of spring.
        if (float.IsNaN(rotation))
        {
            return 135;
        }
        return rotation;
    }

    public static void AddPopulationToHQ(int amount)
    {
        currentPopulation += amount;
        // Each call gains at most one level and carries the overflow over: at level 0 with 12
        // people, adding 5 gives 17, which becomes level 1 with 2 of 25, or 8 percent.
        if (currentPopulation >= popCap[HQLevel])
        {
            XP.Add(XP.xpHQLevel);
            int pop = currentPopulation - popCap[HQLevel];
            HQLevel++;
            hqLeveledUp = true;
            currentPopulation = pop;
            if(UI.instance != null)
            {
                UI.instance.hq.UpdateModels();
            }
			// HQLevel is at most 5 here, so popCap[HQLevel] below still indexes inside the array
			// after the scene change is requested.
			if (HQLevel >= popCap.Length - 1)
            {
                // Game over, won by growing the population to the last HQ level
                XP.Add(XP.xpWinGame);
                SaveManager.DeleteSaveGame();
                EndGame.ChangeScene("VictoryPopulation_scene");
            }
        }
        maxPopulation = popCap[HQLevel];
        populationPercentage = (float)currentPopulation / (float)maxPopulation * 100f;
    }

    public static void RemovePopulationFromHQ(int amount)
    {
        // Population never drops below 0, and removing people never lowers the HQ level.
        currentPopulation = Mathf.Clamp(currentPopulation - amount, 0, popCap[HQLevel]);
        maxPopulation = popCap[HQLevel];
        populationPercentage = (float)currentPopulation / (float)maxPopulation * 100f;
    }

    public static void AdvanceTurn()
    {
        bool demoEndSoon = false;
        movedThisTurn = false;
        currentTurn++;
        XP.Add(XP.xpTurn);
        IncreaseDevelopmentDrawChance();
        // Progress counts from 1 to currentSeasonLength, so a season ends on the turn after its
        // last day and the next season starts at 1.
        if (seasonProgress >= currentSeasonLength)
        {
            // Finishing winter wins the game; the return skips the save, so no file is left for
            // the finished run.
            if (season == 3)
            {
                // End game you won by going through all seasons!
                SaveManager.DeleteSaveGame();
                EndGame.ChangeScene("VictorySurvival_scene");
                return;
            }
            seasonProgress = 1;
            season++;
            // Crisis growth rises with the season: 2 in summer, 3 in autumn and 4 in winter.
            crisisIncrease = (1f + season);
            MapTexture.ChangeMapTexture(season);
            switch (season)
            {
                case 1:
                    // Entering summer shows the EndDemo notification and flags the save to be
                    // deleted after it is written below.
                    demoEndSoon = true;
                    Notifications.OpenNotification("EndDemo");
                    break;
                case 2:
                    Notifications.OpenNotification("SeasonChangeFall");
                    break;
                case 3:
                    Notifications.OpenNotification("SeasonChangeWinter");
                    break;
            }
            currentSeasonLength = seasonLength[season];
            seasonName = seasonNames[season];
            // Threat chances are recomputed from each location's base value, so each season's
            // multiplier replaces the last one instead of compounding it.
            UpdateThreatChances();
        }
        else
        {
            seasonProgress++;
        }
        // Every turn that does not win the game saves here, after any season change has been
        // applied.
        SaveManager.Save(false);
        if(demoEndSoon)
        {
            SaveManager.DeleteSaveGame();
        }
    }

    public static Quest AdvanceQuest(int line)
    {
        XP.Add(XP.xpCompleteQuest);
        if (line == 1)
        {
            if (currentQuestNumberLine1 >= questsInLine1 - 1)
            {
                // Game over you won by doing all build quests!
                XP.Add(XP.xpWinGame);
                SaveManager.DeleteSaveGame();
                EndGame.ChangeScene("VictoryQuest_scene");
            }
            else
            {
                currentQuestNumberLine1++;
                currentQuestLine1 = new Quest();
                currentQuestLine1.Init(1, currentQuestNumberLine1);
                return currentQuestLine1;
            }
        }
        else
        {
            if (currentQuestLine2 == null)
            {
                currentQuestLine2 = new Quest();
                currentQuestLine2.Init(2, 0);
                return currentQuestLine2;
            }
            else if (currentQuestNumberLine2 >= questsInLine2 - 1)
            {
                currentQuestLine2 = new Quest();
                currentQuestLine2.Init(2, questsInLine2 - 1);
                return currentQuestLine2;
            }
            currentQuestNumberLine2++;
            currentQuestLine2 = new Quest();
            currentQuestLine2.Init(2, currentQuestNumberLine2);
            return currentQuestLine2;
        }
        return null;
    }

    static void UpdateThreatChances()
    {
        foreach (Location l in MapGenerator.locations)
        {
            l.threatChance = l.baseThreatChance * seasonThreatMultiplier[season];
        }
    }

    public static void CrisisFailure()
    {
        // Failures are capped at 5, and the fifth one ends the run with a loss; below that, only
        // the crisis lights are updated.
        failedCrises = Mathf.Clamp(failedCrises + 1, 0, 5);
        if (failedCrises >= 5)
        {
            SaveManager.DeleteSaveGame();
            EndGame.ChangeScene("LossCrisis_scene");
        }
        else
        {
            CrisisCounter.UpdateCrisisLights();
        }
    }

    public static void CrisisSuccess()
    {
        // Each success lowers the count by one, never below 0.
        failedCrises = Mathf.Clamp(failedCrises - 1, 0, 5);
        CrisisCounter.UpdateCrisisLightsFade();
    }
}
