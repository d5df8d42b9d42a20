// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin): nothing is
// drawn and no button is ever pressed.
namespace UnityEngine
{
    public class GUIStyle { public float fixedHeight { get; set; } public float fixedWidth { get; set; } public int fontSize { get; set; } }
    public class GUISkin : Object { public GUIStyle horizontalSlider { get; } = new GUIStyle(); public GUIStyle button { get; } = new GUIStyle(); public GUIStyle label { get; } = new GUIStyle(); }
    public sealed class GUILayoutOption { }
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text) { }
    }
    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void Label(string text, params GUILayoutOption[] options) { }
        /// <summary>
        /// Hands back the value it was given, so a slider never moves here; Unity returns the value
        /// the user has dragged the slider to.
        /// </summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;
        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption();
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
    }
}
