/*
 * Checks GameState, Package, PoissonSampling and PonyData directly, without a scene, so unlike
 * SceneTest these tests don't check stderr. Covered: save and volume round trips through
 * PlayerPrefs, day length and weekday by day number, package weight classes, spacing of sampled
 * points, and random pony names and colours.
 */
using System;
using System.Linq;
using Quavelia.PostPoners.Proto;
using Quavelia.PostPoners.Tools;
using UnityEngine;
using Xunit;

namespace Quavelia.PostPoners.Tests
{
    public class RulesTests
    {
        [Fact]
        public void SaveLoadAndClearGoThroughPlayerPrefs()
        {
            // Clears prefs first so a save left by another test doesn't count.
            Play.ClearPrefs();
            var state = ScriptableObject.CreateInstance<GameState>();
            Assert.False(state.IsSaveAvailable());
            // With no save, loading gives day 1, zero counts and master volume 1.
            state.TryLoadSave();
            Assert.Equal((1, 0, 0, 0, 1f), (state.day, state.unhelpedPonyCount, state.totalSuccess, state.totalFailed, state.masterVolume));

            state.day = 3;
            state.unhelpedPonyCount = 2;
            state.totalSuccess = 5;
            state.totalFailed = 4;
            state.Save();
            state.masterVolume = 0.5f;
            state.musicVolume = 0.25f;
            state.sfxVolume = 0;
            state.SaveVolume();

            // A fresh instance reads back both the save and the separately saved volumes.
            var loaded = ScriptableObject.CreateInstance<GameState>();
            Assert.True(loaded.IsSaveAvailable());
            loaded.TryLoadSave();
            Assert.Equal((3, 2, 5, 4), (loaded.day, loaded.unhelpedPonyCount, loaded.totalSuccess, loaded.totalFailed));
            Assert.Equal((0.5f, 0.25f, 0f), (loaded.masterVolume, loaded.musicVolume, loaded.sfxVolume));

            // ClearSave drops the day and counts but not volumes: master stays 0.5.
            loaded.ClearSave();
            Assert.False(loaded.IsSaveAvailable());
            loaded.TryLoadSave();
            Assert.Equal((1, 0, 0.5f), (loaded.day, loaded.totalSuccess, loaded.masterVolume));
        }

        [Fact]
        public void DayLengthAndWeekdayFollowTheDay()
        {
            var state = ScriptableObject.CreateInstance<GameState>();
            state.hourLength = 60;
            state.day = 1;
            // With 60-second hours, day 1 is a 4-hour Saturday of 240 seconds; day 3 is a 6-hour
            // Monday, and day 8 is Saturday again, a 7-day cycle.
            Assert.Equal((DayOfWeek.Saturday, 4, 240f), (state.weekDay, state.DayLength, state.DayRealtimeSec));
            state.day = 3;
            Assert.Equal((DayOfWeek.Monday, 6), (state.weekDay, state.DayLength));
            state.day = 7;
            Assert.Equal((DayOfWeek.Friday, 6), (state.weekDay, state.DayLength));
            state.day = 8;
            Assert.Equal((DayOfWeek.Saturday, 4), (state.weekDay, state.DayLength));
        }

        [Fact]
        public void WeightClassOfAPackage()
        {
            // Weights 1 and 2 give class 1, 3 and 5 class 2, 6 and 8 class 3, and 9 gives 0.
            int[] classes = new[] { 1, 2, 3, 5, 6, 8, 9 }.Select(w => new Package { Weight = w }.GetWeightClass()).ToArray();
            Assert.Equal(new[] { 1, 1, 2, 2, 3, 3, 0 }, classes);
        }

        [Fact]
        public void PoissonSamplesStartInTheMiddleAndKeepApart()
        {
            // As the cash spawner samples; it takes up to required stamps (9) plus 4 points.
            var sampling = new PoissonSampling { minDistance = 0.25f, sampleRetries = 25, dimensions = new Vector2(10f, 10f) };
            var points = sampling.SampleRegion().ToList();

            Assert.True(points.Count > 13);
            // The first point is always the region's middle, and every later one keeps more than
            // the minimum distance from all earlier ones.
            Assert.Equal(sampling.Middle, points[0]);
            for (int i = 0; i < points.Count; i++)
            {
                Assert.InRange(points[i].x, 0, 10);
                Assert.InRange(points[i].y, 0, 10);
                for (int j = 0; j < i; j++)
                    Assert.True(Vector3.Distance(points[i], points[j]) > 0.25f);
            }

            // Cells wider than a unit still start from the middle of the region.
            sampling.minDistance = 2;
            Assert.Equal(new Vector2(5, 5), sampling.SampleRegion().FirstOrDefault());
        }

        [Fact]
        public void NewCustomerGetsARandomNameAndPastelColours()
        {
            // A null name draws one or two capitalised words; the eye colour is kept and coat and
            // mane are opaque pastels with channels from about 0.14 to 1.
            var pony = new PonyData(null, Color.clear, Color.clear, new Color(0.1f, 0.2f, 0.3f));

            Assert.Matches(@"^[A-Z][a-z]+( [A-Z][a-z]+)?$", pony.FullName);
            Assert.Equal(new Color(0.1f, 0.2f, 0.3f), pony.EyeColor);
            foreach (var c in new[] { pony.CoatColor, pony.ManeColor })
            {
                Assert.Equal(1f, c.a);
                Assert.InRange(Math.Max(c.r, Math.Max(c.g, c.b)), 0.7f, 1f);
                Assert.InRange(Math.Min(c.r, Math.Min(c.g, c.b)), 0.7f * 0.2f - 0.001f, 1f);
            }
            // An empty name stays empty; only null draws one.
            Assert.Equal("", new PonyData("", Color.white, Color.white, Color.white).FullName);
        }
    }
}
