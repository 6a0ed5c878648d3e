// Plain stand-in for part of the Unity engine: the TextMesh Pro text components. They keep their text
// and find the <link="id"> tags in it; which link lies under the pointer is the host's input.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Center = 514 }
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16 }

    public class TMP_Asset : ScriptableObject { }
    public class TMP_FontAsset : TMP_Asset { }

    public struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        public int hashCode, linkIdFirstCharacterIndex, linkIdLength, linkTextfirstCharacterIndex, linkTextLength;
        internal string id, linkText;
        public string GetLinkID() => id ?? "";
        public string GetLinkText() => linkText ?? "";
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount, linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex Link = new Regex("<link=[\"']?([^\"'>]*)[\"']?>(.*?)</link>", RegexOptions.Singleline);
        static readonly Regex Tag = new Regex("<[^>]*>");
        [SerializeField] protected string m_text = "";
        public TMP_FontAsset font;
        public float fontSize = 36f;
        public FontStyles fontStyle;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public bool richText = true, enableAutoSizing, enableWordWrapping = true;
        [System.NonSerialized] TMP_TextInfo m_TextInfo;
        [System.NonSerialized] string parsedText;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = string.Format(sourceText, arg0);
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
        public void ForceMeshUpdate() { }
        public string GetParsedText() => Tag.Replace(m_text, "");

        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_TextInfo != null && parsedText == m_text) return m_TextInfo;
                parsedText = m_text;
                var links = new List<TMP_LinkInfo>();
                foreach (Match m in Link.Matches(m_text))
                    links.Add(new TMP_LinkInfo { textComponent = this, id = m.Groups[1].Value, linkText = Tag.Replace(m.Groups[2].Value, ""), hashCode = m.Groups[1].Value.GetHashCode(), linkIdLength = m.Groups[1].Length, linkTextLength = m.Groups[2].Length });
                return m_TextInfo = new TMP_TextInfo { textComponent = this, linkInfo = links.ToArray(), linkCount = links.Count, characterCount = GetParsedText().Length };
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get => renderer.sortingOrder; set => renderer.sortingOrder = value; }
        public int sortingLayerID { get => renderer.sortingLayerID; set => renderer.sortingLayerID = value; }
        public Renderer renderer => GetComponent<Renderer>() ?? gameObject.AddComponent<MeshRenderer>();
    }

    public static class TMP_TextUtilities
    {
        /// <summary>The id of the link under the pointer (set by the host).</summary>
        public static string PointerLink;

        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            if (text == null || PointerLink == null) return -1;
            var links = text.textInfo.linkInfo;
            for (int i = 0; i < links.Length; i++) if (links[i].GetLinkID() == PointerLink) return i;
            return -1;
        }
    }
}
