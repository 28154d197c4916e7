/*
 * Generates 200 modifiers per type with Modifier.Init. Across each batch it checks the names,
 * outputs, inputs, tags and countdowns each type can produce, then checks Randomizer's weighting.
 * The class does not derive from SceneTest, so no game scene is built.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ModifierTests
{
    static readonly string[] dieTypes = { "Combat", "Production", "Life", "Learning" };

    /// <summary>
    /// Two hundred draws make it very likely that each random branch of Init turns up at least
    /// once, which the Distinct checks below depend on.
    /// </summary>
    static List<Modifier> Roll(string type) => Enumerable.Range(0, 200).Select(i =>
    {
        Modifier m = new Modifier();
        m.Init(type);
        return m;
    }).ToList();

    [Fact]
    public void ItemsGetANameOutputsInputsTagsAndCountdown()
    {
        List<Modifier> weapons = Roll("Weapon");
        Assert.All(weapons, m =>
        {
            Assert.Contains(m.name, new[] { "Baseball Bat", "Crowbar", "Slingshot" });
            Assert.Equal(m.outputs.Count, m.inputs.Count);
            Assert.Equal(m.inputs.Count, m.inputUse.Count);
            Assert.Subset(dieTypes.ToHashSet(), m.outputs.Concat(m.inputs).ToHashSet());
            Assert.True(m.tagExplore && !m.tagRest);
            // The countdown range depends on the output count: a one-output weapon gets 1 to 3,
            // and a two-output weapon gets 2 to 4.
            Assert.InRange(m.countdown, m.outputs.Count == 1 ? 1 : 2, m.outputs.Count == 1 ? 3 : 4);
        });
        Assert.Equal(new[] { 1, 2 }, weapons.Select(m => m.outputs.Count).Distinct().OrderBy(c => c));
        Assert.All(weapons.Where(m => m.outputs.Count == 2), m => Assert.Equal(new[] { "Exhaust", "Exhaust" }, m.inputUse));
    }

    [Fact]
    public void SkillsBecomeAnItemOrAReroll()
    {
        List<Modifier> skills = Roll("Skill");
        // A null action marks a skill that became an item. The count check below shows that every
        // other skill became a Reroll.
        List<Modifier> items = skills.Where(m => m.action == null).ToList();
        Assert.Equal(new[] { "Tool", "Weapon" }, items.Select(m => m.type).Distinct().OrderBy(t => t));
        // Tool's file has no Tags, so a tool keeps the skill's.
        Assert.All(items.Where(m => m.type == "Tool"), m => Assert.True(m.tagExplore && m.tagRest));

        List<Modifier> rerolls = skills.Where(m => m.action == "Reroll").ToList();
        Assert.Equal(skills.Count, items.Count + rerolls.Count);
        Assert.All(rerolls, m => Assert.Equal(new[] { "Reroll" }, m.outputs));
        Assert.Contains(rerolls, m => m.inputs.Count == 2 && m.inputUse.SequenceEqual(new[] { "Use", "Exhaust" }) && m.inputs[1] == "Production");
        Assert.Contains(rerolls, m => m.inputs.Count == 1 && (m.inputs[0] == "Learning" || m.inputs[0] == "Food"));
    }

    [Fact]
    public void RandomizerNeverDrawsAWeightOfZeroAndDrawsEveryOther()
    {
        Randomizer<string> r = new Randomizer<string>();
        r.Add("never", 0);
        r.Add("rare", 1);
        r.Add("often", 5);
        // With weights 0, 1 and 5, rare has a 1 in 6 chance on each draw, so 1000 draws all
        // missing it is vanishingly unlikely.
        List<string> draws = Enumerable.Range(0, 1000).Select(i => r.Result()).ToList();
        Assert.DoesNotContain("never", draws);
        Assert.Contains("rare", draws);
        Assert.Contains("often", draws);
    }
}
