/*
 * Holds a normal palette and a colour-blind palette set in the inspector, and serves one of them
 * through a name-keyed dictionary with a static lookup. Awake picks the palette from the stored
 * "colourblind" preference. ColourBlindMode rebuilds the same eleven entries for the mode it is
 * given, so GetColor returns whichever of the two wrote last.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorManager : MonoBehaviour
{
	public static ColorManager instance;

	public Color production;
	public Color life;
	public Color learning;
	public Color combat;
	public Color food;
	public Color injury;
	public Color defaultColor;
	public Color productionDie;
	public Color lifeDie;
	public Color learningDie;
	public Color combatDie;
	public Color foodDie;

	public Color colorBlindProduction;
	public Color colorBlindLife;
	public Color colorBlindLearning;
	public Color colorBlindCombat;
	public Color colorBlindFood;
	public Color colorBlindInjury;
	public Color colorBlindDefaultColor;
	public Color colorBlindProductionDie;
	public Color colorBlindLifeDie;
	public Color colorBlindLearningDie;
	public Color colorBlindCombatDie;
	public Color colorBlindFoodDie;
	/// <summary>
	/// Only Awake reads this flag; ColourBlindMode uses its own argument and changes neither this
	/// flag nor the stored preference.
	/// </summary>
	bool colorBlindEnabled;

	public Dictionary<string, Color> colors;

	void Awake()
	{
		instance = this;
		colors = new Dictionary<string, Color>();
		// Any stored value other than 1 selects the normal palette, including a missing key, which
		// reads as 0.
		colorBlindEnabled = PlayerPrefs.GetInt("colourblind") == 1;
		colors.Add("Production", colorBlindEnabled ? colorBlindProduction : production);
		colors.Add("Life", colorBlindEnabled ? colorBlindLife : life);
		colors.Add("Learning", colorBlindEnabled ? colorBlindLearning : learning);
		colors.Add("Combat", colorBlindEnabled ? colorBlindCombat : combat);
		colors.Add("Food", colorBlindEnabled ? colorBlindFood : food);
		colors.Add("Injury", colorBlindEnabled ? colorBlindInjury : injury);
		colors.Add("ProductionDie", colorBlindEnabled ? colorBlindProductionDie : productionDie);
		colors.Add("LifeDie", colorBlindEnabled ? colorBlindLifeDie : lifeDie);
		colors.Add("LearningDie", colorBlindEnabled ? colorBlindLearningDie : learningDie);
		colors.Add("CombatDie", colorBlindEnabled ? colorBlindCombatDie : combatDie);
		colors.Add("FoodDie", colorBlindEnabled ? colorBlindFoodDie : foodDie);
	}

	public static Color GetColor(string type)
	{
        // A null key is logged and replaced with the empty string, because Dictionary.TryGetValue
        // throws on a null key; the empty string matches no entry, so the call falls through to
        // defaultColor.
        if(type == null)
        {
            Debug.LogError("ColorManager.GetColor argument null!");
            type = string.Empty;
        }
        Color color;
        
        if (instance.colors.TryGetValue(type, out color))
        {
            return color;
        }
        // Any unknown type, such as a misspelled name, gets defaultColor rather than an error.
        return instance.defaultColor;
	}

	public void ColourBlindMode(bool enabled)
	{
		instance = this;
		// Clearing first is needed because Dictionary.Add throws when a key already exists, and
		// all eleven keys were already added in Awake.
		colors.Clear();
		colors.Add("Production", enabled ? colorBlindProduction : production);
		colors.Add("Life", enabled ? colorBlindLife : life);
		colors.Add("Learning", enabled ? colorBlindLearning : learning);
		colors.Add("Combat", enabled ? colorBlindCombat : combat);
		colors.Add("Food", enabled ? colorBlindFood : food);
		colors.Add("Injury", enabled ? colorBlindInjury : injury);
		colors.Add("ProductionDie", enabled ? colorBlindProductionDie : productionDie);
		colors.Add("LifeDie", enabled ? colorBlindLifeDie : lifeDie);
		colors.Add("LearningDie", enabled ? colorBlindLearningDie : learningDie);
		colors.Add("CombatDie", enabled ? colorBlindCombatDie : combatDie);
		colors.Add("FoodDie", enabled ? colorBlindFoodDie : foodDie);
	}
}
