/*
 * Checks that DungeonLobbyScene drives its uTweenAlpha as the interface is shown and hidden. The
 * scene is built on an inactive GameObject, given a root with an Image and a disabled 0.4 s alpha
 * tween, and then activated. Frames of 0.1 s follow: after two, the alpha is partway; after four
 * more, it is 1 and the tween is disabled. After Hub.game_world hides the interface, six more
 * frames bring it to 0.
 */
using TorsaLio;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Xunit;

namespace Tests
{
    // The project's uTools tweens run on the player loop's Update.
    [Collection("PlayerLoop")]
    public class UToolsTweenTests
    {
        // The dungeon lobby fades its interface in with its alpha tween when the world shows the interface, out when it hides it.
        [Fact]
        public void LobbyInterfaceFadesInAndOutWithItsAlphaTween()
        {
            Hub hub = GameSetup.StartHub();
            GameSetup.Set(hub, "_net_socket_client", hub.gameObject.AddComponent<TorsaLio.Network.NetSocketClient>());
            var go = new GameObject("lobby");
            // Keeping the GameObject inactive delays the scene's Awake until the fields set below
            // are in place.
            go.SetActive(false);
            DungeonLobbyScene scene = go.AddComponent<DungeonLobbyScene>();
            var root = new GameObject("root", typeof(RectTransform));
            Image image = root.AddComponent<Image>();
            uTweenAlpha tween = root.AddComponent<uTweenAlpha>();
            // The tween starts disabled, so any fading in the frames below is the scene's doing.
            tween.enabled = false;
            tween.duration = 0.4f;
            GameSetup.Set(scene, "_virtual_pad", go.AddComponent<VirtualPad>());
            GameSetup.Set(scene, "_root_object", root);
            GameSetup.Set(scene, "_alpha_tween", tween);
            go.SetActive(true);

            // The two frames give 0.2 s of the 0.4 s duration, so the alpha should be partway; the
            // asserted range is wide to allow for easing.
            PlayerLoop.RunFrame(0.1f);
            PlayerLoop.RunFrame(0.1f);
            Assert.True(root.activeSelf);
            Assert.InRange(image.color.a, 0.1f, 0.9f);
            // That makes 0.6 s in total, past the duration, so the alpha must have reached 1 and
            // the tween must have switched itself off.
            for (int i = 0; i < 4; i++) PlayerLoop.RunFrame(0.1f);
            Assert.Equal(1f, image.color.a);
            Assert.False(tween.enabled);

            Hub.game_world.visible_interface = false;
            for (int i = 0; i < 6; i++) PlayerLoop.RunFrame(0.1f);
            Assert.Equal(0f, image.color.a);
            Object.Destroy(go);
            Object.Destroy(root);
        }
    }
}
