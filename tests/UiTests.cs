using System.Linq;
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

    // A story talk types its line, then shows the skip marker with the attack key that ends the talk.
    [Collection("PlayerLoop")]
    public class TalkPopupTests
    {
        static GameObject[] Pair(string name) => new[] { new GameObject(name + "_r"), new GameObject(name + "_l") };
        static Text[] Texts(string name) => Pair(name).Select(go => go.AddComponent<Text>()).ToArray();

        // The popup as the earlier Open leaves it (its prefab's wiring, no typing listener yet), given a line by the newer talk.
        [Fact]
        public void TalkTypesItsLineThenShowsTheSkipMarker()
        {
            GameSetup.StartHub();
            Hub.user._selected_hero = new TorsaLio.UserData.Hero { _data_id = 1000, _level = 1, _nickname = "hero" };
            TalkPopup popup = new GameObject("pop_npc").AddComponent<TalkPopup>();
            var typing = new GameObject("talk");
            Text line = typing.AddComponent<Text>();
            GameSetup.Set(popup, "_utweem_text", typing.AddComponent<UGUITweenText>());
            GameSetup.Set(popup, "_talk_text", line);
            GameObject period = new GameObject("period");
            GameSetup.Set(popup, "_period_obj", period);
            GameSetup.Set(popup, "_period_text", period.AddComponent<Text>());
            GameSetup.Set(popup, "_name_box", Pair("name_box"));
            GameSetup.Set(popup, "_name_text", Texts("name"));
            GameSetup.Set(popup, "_name_shadow_text", Texts("name_shadow"));
            GameSetup.Set(popup, "_npc_ani", Pair("npc_ani"));
            GameSetup.Set(popup, "_npc_obj", Pair("npc"));
            int text_id = Hub.data_mgr.GetScenarioTextDic(Hub.data_mgr.scenario_text_key).Keys.First();

            popup.talk("", text_id, true, false);
            for (int i = 0; i < 12; ++i) PlayerLoop.RunFrame(0.1f);
            Assert.NotEqual("", line.text);
            Assert.True(period.activeSelf);
        }
    }
}
