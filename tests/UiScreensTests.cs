using System.Reflection;
using TorsaLio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Screens' rules that run without their prefabs (the prefab's wiring is set as the editor would).
    public class UiScreensTests
    {
        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static void Wire(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
        }

        // A world-map stage node is locked (and ignores clicks) while its stage state is kLock, shows the
        // clear grade it was cleared with, and calls back with its stage index once open.
        [Fact]
        public void StageNodeIsLockedUntilItsStageOpensAndShowsTheClearGrade()
        {
            var go = new GameObject("stage_node", typeof(RectTransform));
            StageNode node = go.AddComponent<StageNode>();
            GameObject lock_object = Child(go, "lock"), open_object = Child(go, "open");
            var grades = new GameObject[5];
            for (int i = 0; i < grades.Length; i++) grades[i] = Child(go, "grade" + i);
            Wire(node, "_name_text", Child(go, "name").AddComponent<Text>());
            Wire(node, "_lock_object", lock_object);
            Wire(node, "_open_object", open_object);
            Wire(node, "_clear_grade_object", grades);
            node._flag_transform = Child(go, "flag").transform;
            node._focus_object = Child(go, "focus");
            int clicked = -1;
            Wire(node, "_index", 3);
            Wire(node, "_click_delegate", (System.Action<int>)(no => clicked = no));
            var node_set = new GameObject("node_03", typeof(RectTransform));

            node.Setting(node_set.transform, "1-4", false, StageClearState.kLock);
            Assert.True(lock_object.activeSelf);
            Assert.False(open_object.activeSelf);
            node.OnClick();
            Assert.Equal(-1, clicked);

            node.Setting(node_set.transform, "1-4", true, StageClearState.kClear_A);
            Assert.False(lock_object.activeSelf);
            Assert.True(grades[3].activeSelf);   // D, C, B, A, S
            Assert.False(grades[4].activeSelf);
            Assert.True(node._flag_transform.gameObject.activeSelf);
            node.OnClick();
            Assert.Equal(3, clicked);
        }
    }
}
