/*
 * Drives a scripted Game through commands such as "click Play", "key G" and "wait N", then checks
 * static and singleton state on Rotator, UI.instance, Generator.instance and Engine.Objects. The
 * first test checks how achievement rules evaluate, the second checks spawning and removal around
 * the current angle, and the third checks which laps traps appear on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void AchievementRulesCompareEachOperandWithEachOperator()
    {
        new Game("none", new string[0]).Run("click Play");
        // Four full turns (2π each) plus 0.1 rad, so the lap operand should read 4, matching Laps
        // in actual.
        typeof(Rotator).GetField("_lapAngle", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 4 * 6.2831855f + 0.1f);
        UI.instance.Gems = 5;
        UI.instance.Traps = 6;
        UI.instance.AsteroidsDestroyed = 7;
        Dictionary<AchievementOperand, int> actual = new Dictionary<AchievementOperand, int>
        {
            { AchievementOperand.Laps, 4 }, { AchievementOperand.Gems, 5 }, { AchievementOperand.Traps, 6 }, { AchievementOperand.AsteroidsDestroyed, 7 },
        };
        Dictionary<AchievementOperator, Func<int, int, bool>> compare = new Dictionary<AchievementOperator, Func<int, int, bool>>
        {
            { AchievementOperator.LesserThan, (a, b) => a < b }, { AchievementOperator.LesserOrEqualThan, (a, b) => a <= b },
            { AchievementOperator.GreaterThan, (a, b) => a > b }, { AchievementOperator.GreaterOrEqualThan, (a, b) => a >= b },
            { AchievementOperator.EqualTo, (a, b) => a == b },
        };
        foreach (KeyValuePair<AchievementOperand, int> operand in actual)
            foreach (KeyValuePair<AchievementOperator, Func<int, int, bool>> op in compare)
                for (int value = operand.Value - 1; value <= operand.Value + 1; value++)
                {
                    AchievementRule rule = new AchievementRule { achievementOperand = operand.Key, achievementOperator = op.Key, Value = value };
                    Assert.True(op.Value(operand.Value, value) == rule.Evaluate(), operand.Key + " " + op.Key + " " + value);
                }
        // A cast operand outside the four used above must evaluate to false.
        Assert.False(new AchievementRule { achievementOperand = (AchievementOperand)9 }.Evaluate());
    }

    static AngleHolder[] Spawned()
    {
        // Skips inactive objects and those without an AngleHolder.
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<AngleHolder>()).Where(a => a != null).ToArray();
    }

    [Fact]
    public void TheGeneratorSpawnsAheadAndRemovesWhatIsBehindInBothDirections()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play", "key G");
        float delta = Generator.instance.spawnAngleDelta;
        // Reversing twice checks spawning ahead and removal behind after each change of direction.
        foreach (float direction in new[] { -2f, 2f, -2f })
        {
            Rotator.direction = direction;
            game.Run("wait 6");
            AngleHolder[] spawned = Spawned();
            // Multiplying by Direction makes "ahead" positive in either direction, so some object
            // must sit more than half a delta ahead.
            Assert.Contains(spawned, a => (a.myAngle - Rotator.ANGLE) * Rotator.Direction > delta * 0.5f);
            // Nothing may lie farther than one delta (0.01 tolerance) from the current angle, on
            // either side.
            Assert.All(spawned, a => Assert.True(Math.Abs(a.myAngle - Rotator.ANGLE) <= delta + 0.01f));
        }
        GameObject[] left = Spawned().Select(a => a.gameObject).ToArray();
        Generator.instance.CleanAll();
        // The short wait lets deferred destruction run, after which Unity's overloaded == reports
        // destroyed objects as null.
        game.Run("wait 0.02");
        Assert.All(left, o => Assert.True(o == null));
    }

    [Fact]
    public void TrapsComeAtTheFifthLapAndFromTheSeventh()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play", "key G");
        HashSet<GameObject> seen = new HashSet<GameObject>();
        HashSet<int> laps = new HashSet<int>();
        game.WaitFor(() =>
        {
            // seen.Add admits each trap only once, so laps records the lap on which each trap
            // first became active.
            foreach (GameObject trap in Engine.Objects.Where(o => o.name == "Trap" && o.activeInHierarchy && seen.Add(o))) laps.Add(Rotator.LAP);
            return Rotator.LAP == 9;
        }, 90);
        // Traps first appear on lap 5, none on lap 6, then on laps 7 and 8 before the wait stops
        // at lap 9.
        Assert.Equal(new[] { 5, 7, 8 }, laps.OrderBy(l => l).ToArray());
    }
}
