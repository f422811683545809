using System.Reflection;
using TorsaLio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The game's narration HUD shows a line of text and removes itself when its time is up.
    [Collection("PlayerLoop")]
    public class HudNarrationTests
    {
        [Fact]
        public void NarrationShowsItsLineThenRemovesItself()
        {
            var hud = new GameObject("hud_narration", typeof(RectTransform));
            var line = new GameObject("line", typeof(RectTransform));
            line.transform.SetParent(hud.transform, false);
            Text text = line.AddComponent<Text>();
            line.SetActive(false);
            HudNarration narration = hud.AddComponent<HudNarration>();
            // What the prefab wires in the editor.
            typeof(HudNarration).GetField("_text_array", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(narration, new[] { text });

            narration.InitText(0, "The gate opens.", 0.5f);
            Assert.True(line.activeInHierarchy);
            Assert.Equal("The gate opens.", text.text);

            PlayerLoop.RunFrame(0.3f);
            Assert.False(hud == null);
            PlayerLoop.RunFrame(0.3f);
            Assert.True(hud == null);
        }
    }
}
