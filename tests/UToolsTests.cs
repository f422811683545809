using TorsaLio;
using UnityEngine;
using uTools;
using Xunit;

namespace Tests
{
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
