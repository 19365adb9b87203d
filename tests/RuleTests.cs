using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ShuffleBagGivesEachItemOncePerPassBeforeAnyRepeats()
    {
        Play.Boot();
        ShuffleBag bag = Play.Director.shuffleBag;
        bag.Clear();
        for (int i = 0; i < 5; i++)
            bag.Add(i, 1);
        for (int pass = 0; pass < 3; pass++)
        {
            HashSet<object> drawn = new HashSet<object>();
            for (int i = 0; i < 5; i++)
                Assert.True(drawn.Add(bag.Next()));
        }
    }
}
