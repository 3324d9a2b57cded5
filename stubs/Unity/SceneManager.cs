// Stand-in for Unity: scene loading (UnityEngine.SceneManagement) and the TextMesh Pro components (TMPro).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Set by the host: builds the named scene, as Unity loads a scene file.
        public static Action<string> builder;

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
            {
                Engine.Kill(root);
            }
            builder(sceneName);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : Component
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
