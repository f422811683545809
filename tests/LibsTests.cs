using JsonFx.Json;
using TorsaLio;
using TorsaLio.GameServer;
using UnityEngine;
using uTools;
using Xunit;

namespace Tests
{
    // The game server's JSON read into the game's response classes, as GameServerForHttp reads and writes it.
    public class GameServerJsonTests
    {
        [Fact]
        public void StoryStageInventoryReadsServerJsonAndWritesItBack()
        {
            string answer = "{\"opened_difficulty_level\":2,\"new_field\":7,"
                + "\"story_stage_list\":[{\"data_id\":101,\"clear_level_list\":[0,5]}]}";
            StoryStageInventory inventory = JsonReader.Deserialize<StoryStageInventory>(answer);
            Assert.Equal(2, inventory.opened_difficulty_level);
            Assert.Equal(new[] { StageClearLevel.STATE_CLEAR_LEVEL_S, StageClearLevel.STATE_CLEAR_LEVEL_NONE },
                inventory.story_stage_list[0].clear_level_list);

            string written = JsonWriter.Serialize(inventory);
            Assert.Contains("\"clear_level_list\":[0,5]", written);
            Assert.Equal(101, JsonReader.Deserialize<StoryStageInventory>(written).story_stage_list[0].data_id);
            Assert.Throws<JsonDeserializationException>(() => JsonReader.Deserialize<StoryStageInventory>(""));
        }
    }

    // The project's uTools tweens run on the player loop's Update.
    [Collection("PlayerLoop")]
    public class UToolsTweenTests
    {
        [Fact]
        public void PositionTweenReachesItsEndAndReportsFinished()
        {
            var tween = new GameObject("tooltip", typeof(RectTransform)).AddComponent<uTweenPosition>();
            bool finished = false;
            tween.onFinished.AddListener(() => finished = true);
            tween.duration = 0.3f;
            tween.factor = 0f;
            tween.from = new Vector3(1f, 2f, 0f);
            tween.to = new Vector3(1f, 12f, 0f);
            tween.Play(PlayDirection.Forward);

            PlayerLoop.RunFrame(0.1f);
            Assert.InRange(tween.transform.localPosition.y, 4f, 6f);
            for (int i = 0; i < 4; i++) PlayerLoop.RunFrame(0.1f);

            Assert.Equal(new Vector3(1f, 12f, 0f), tween.transform.localPosition);
            Assert.True(finished);
            Assert.False(tween.enabled);
            Object.Destroy(tween.gameObject);
        }
    }
}
