/*
 * Keeps the splash logo on screen for _duration seconds, then starts the game. When the time is up
 * it initialises sound, starts the title music, sends a splash-complete tracking event, runs the
 * Hub and manager setup in GameStart and destroys itself.
 */
using UnityEngine;

namespace TorsaLio
{
    public class CILogo : MonoBehaviour
    {
        public float _duration = 4.2f;

        void Start()
        {
            // Invoke looks the method up by name, so renaming OnFinished silently stops the splash
            // from ever ending.
            Invoke("OnFinished", _duration);
        }

        public void OnFinished()
        {
            SoundManager.instance.InitSoundManager();
            SoundManager.instance.PlayBGM("10001_bgm_main_title", true, false);
            AdjustManager.instance.SendTracking(AdjustManager.TrackingType.Complete_SplashScreen);
            
            //게임 시작
            GameStart();

            // Destroy runs last, after GameStart has finished its setup.
            Destroy(gameObject);
        }

        void GameStart()
        {
            Hub.instance.Init();
            Hub.instance.SelectServer = Hub.instance.GetDevServer;

            PatchStart.FreeAssetBundleGame();
            PatchStart.FreeTableBundles();

            EscapeManager.instance.StartManager();
            TouchEffect.instance.Load();
        }
    }
} //namespace TorsaLio
