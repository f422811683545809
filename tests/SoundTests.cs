using TorsaLio;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The sound manager's music: a crossfade fades the playing music out while the next fades in.
    [Collection("PlayerLoop")]
    public class SoundTests
    {
        // A crossfade while the music still fades in fades it out from the volume it has reached, stops it, and the next plays on.
        [Fact]
        public void CrossfadeDuringAFadeInFadesTheOldMusicOutAndStopsIt()
        {
            GameSetup.StartHub();
            SoundManager sound = SoundManager.instance;
            sound.InitSoundManager();
            Transform bgm = sound.transform.Find(Define.kSoundCategoryBgm.ToString());
            sound.PlayBGM("10001_bgm_main_title", true, true);
            SoundObject title = bgm.GetChild(0).GetComponent<SoundObject>();
            PlayerLoop.RunFrame(0.5f);
            float reached = title.audio_source.volume;
            Assert.True(reached > 0f);

            sound.PlayBGM("10020_bgm_stage_selection", true, true);
            PlayerLoop.RunFrame(0.1f);
            Assert.True(title.audio_source.volume < reached);
            for (int i = 0; i < 20; ++i) PlayerLoop.RunFrame(0.1f);
            Assert.Equal(1, bgm.childCount);
            Assert.NotSame(title, bgm.GetChild(0).GetComponent<SoundObject>());
        }
    }
}
