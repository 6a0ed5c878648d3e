// Plain stand-in for part of the Unity engine: the TextMesh Pro text components. They keep their text
// and find the <link="id"> tags in it; which link lies under the pointer is the host's input.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public struct TMP_LinkInfo
    {
        internal string id;
        public string GetLinkID() => id;
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo;
    }

    public abstract class TMP_Text : Graphic
    {
        static readonly Regex Link = new Regex("<link=[\"']?([^\"'>]*)[\"']?>(.*?)</link>", RegexOptions.Singleline);
        [SerializeField] string m_text = "";
        public TMP_FontAsset font;

        public string text { get => m_text; set => m_text = value ?? ""; }
        public void SetText(string sourceText) => text = sourceText;

        public TMP_TextInfo textInfo =>
            new TMP_TextInfo { linkInfo = Link.Matches(m_text).Select(m => new TMP_LinkInfo { id = m.Groups[1].Value }).ToArray() };
    }

    public class TextMeshProUGUI : TMP_Text { }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text
    {
        public Renderer renderer => GetComponent<Renderer>();
    }

    public static class TMP_TextUtilities
    {
        /// <summary>The id of the link under the pointer (set by the host).</summary>
        public static string PointerLink;

        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            var links = text.textInfo.linkInfo;
            for (int i = 0; i < links.Length; i++) if (links[i].GetLinkID() == PointerLink) return i;
            return -1;
        }
    }
}
