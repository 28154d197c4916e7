using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps resource and die type names to colours, choosing the colour-blind set when that preference
/// is on.
/// </summary>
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

	public Color qlorBlindproduction;
	public Color qlorBlindlife;
	public Color qlorBlindlearning;
	public Color qlorBlindcombat;
	public Color qlorBlindfood;
	public Color qlorBlindinjury;
	public Color qlorBlinddefaultColor;
	public Color qlorBlindproductionDie;
	public Color qlorBlindlifeDie;
	public Color qlorBlindlearningDie;
	public Color qlorBlindcombatDie;
	public Color qlorBlindfoodDie;
	bool enabled;

	public Dictionary<string, Color> colors;

	void Awake()
	{
		instance = this;
		colors = new Dictionary<string, Color>();
		// The stored preference is read once here. Later changes only take effect through
		// ColourBlindMode.
		enabled = PlayerPrefs.GetInt("colourblind") == 1;
		colors.Add("Production", enabled ? qlorBlindproduction : production);
		colors.Add("Life", enabled ? qlorBlindlife : life);
		colors.Add("Learning", enabled ? qlorBlindlearning : learning);
		colors.Add("Combat", enabled ? qlorBlindcombat : combat);
		colors.Add("Food", enabled ? qlorBlindfood : food);
		colors.Add("Injury", enabled ? qlorBlindinjury : injury);
		colors.Add("ProductionDie", enabled ? qlorBlindproductionDie : productionDie);
		colors.Add("LifeDie", enabled ? qlorBlindlifeDie : lifeDie);
		colors.Add("LearningDie", enabled ? qlorBlindlearningDie : learningDie);
		colors.Add("CombatDie", enabled ? qlorBlindcombatDie : combatDie);
		colors.Add("FoodDie", enabled ? qlorBlindfoodDie : foodDie);
	}

	public static Color GetColor(string type)
	{
        if(type == null)
        {
            Debug.LogError("ColorManager.GetColor argument null!");
            // A null key would throw in TryGetValue, so it is swapped for a non-matching key and
            // the default colour is returned.
            type = string.Empty;
        }
        Color color;
        
        if (instance.colors.TryGetValue(type, out color))
        {
            return color;
        }
        // The default colour is the same in both modes; the colour-blind default field is never
        // used.
        return instance.defaultColor;
	}

	public void ColourBlindMode(bool enabled)
	{
		// The dictionary is rebuilt from scratch so every key switches palette together. Clearing
		// it first avoids duplicate-key throws from Add.
		instance = this;
		colors.Clear();
		colors.Add("Production", enabled ? qlorBlindproduction : production);
		colors.Add("Life", enabled ? qlorBlindlife : life);
		colors.Add("Learning", enabled ? qlorBlindlearning : learning);
		colors.Add("Combat", enabled ? qlorBlindcombat : combat);
		colors.Add("Food", enabled ? qlorBlindfood : food);
		colors.Add("Injury", enabled ? qlorBlindinjury : injury);
		colors.Add("ProductionDie", enabled ? qlorBlindproductionDie : productionDie);
		colors.Add("LifeDie", enabled ? qlorBlindlifeDie : lifeDie);
		colors.Add("LearningDie", enabled ? qlorBlindlearningDie : learningDie);
		colors.Add("CombatDie", enabled ? qlorBlindcombatDie : combatDie);
		colors.Add("FoodDie", enabled ? qlorBlindfoodDie : foodDie);
	}
}
