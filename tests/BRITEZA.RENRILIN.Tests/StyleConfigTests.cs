/*
 * Tests check StyleConfig, which keeps its color schemes in ColorScheme.xml in the application
 * startup folder. StyleConfig is used through static members, so the tests share its events and
 * that file. The xUnit collection attribute makes tests in the same collection run one after
 * another.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    [Collection("ColorScheme.xml")]
    public class StyleConfigTests
    {
        public StyleConfigTests()
        {
            // xUnit builds a new instance for each test, so every test starts with no saved file
            // and sees the seven seeded schemes.
            File.Delete(Path.Combine(Application.StartupPath, "ColorScheme.xml"));
        }

        [Fact]
        public void SeedsSevenSchemesWithTheCustomOneCurrent()
        {
            Assert.Equal(new[] { "狩猎绿", "浪漫", "紫色绚丽", "乳白", "蓝色", "大趋势", "定制" }, StyleConfig.GetAllStyles());
            Assert.Equal(StyleConfig.DefaultStyleName, StyleConfig.GetCurrentStyleName());
        }

        [Fact]
        public void SetAddAndDeleteChangeTheFileAndRaiseTheirEvents()
        {
            int current = 0, list = 0;
            EventHandler onCurrent = (s, e) => current++, onList = (s, e) => list++;
            StyleConfig.CurrentStyleChanged += onCurrent;
            StyleConfig.StyleListChanged += onList;
            try
            {
                StyleConfig.SetStyleAsCurrent("浪漫");
                // Setting the already current scheme again raises no second event, so the count
                // stays 1.
                StyleConfig.SetStyleAsCurrent("浪漫");
                Assert.Equal("浪漫", StyleConfig.GetCurrentStyleName());
                Assert.Equal(1, current);

                StyleConfig.AddColorScheme("我的", new Style());
                // Index 7 shows that a new scheme goes after the seven seeded ones.
                Assert.Equal("我的", StyleConfig.GetAllStyles()[7]);
                StyleConfig.DeleteColorScheme("我的");
                Assert.Equal(7, StyleConfig.GetAllStyles().Count);
                // One add plus one delete makes two list events.
                Assert.Equal(2, list);
            }
            finally
            {
                // Unsubscribing in finally stops these handlers from counting events in later
                // tests, even when an assertion fails.
                StyleConfig.CurrentStyleChanged -= onCurrent;
                StyleConfig.StyleListChanged -= onList;
            }
        }
    }
}
