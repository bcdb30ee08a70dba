// Stand-in for the I2 Localization plug-in: a language source held by the host, the current language (kept in PlayerPrefs
// across launches), Localize on a Text.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, Dictionary<string, string>> source = new Dictionary<string, Dictionary<string, string>>();
        static string current = "";

        static LocalizationManager()
        {
            Player.onReset += () =>
            {
                source = new Dictionary<string, Dictionary<string, string>>();
                current = "";
            };
        }

        // host API: term translations per language, and the language to start with
        public static void setSource(Dictionary<string, Dictionary<string, string>> translationsByLanguage, string startLanguage)
        {
            source = new Dictionary<string, Dictionary<string, string>>();
            foreach (KeyValuePair<string, Dictionary<string, string>> kv in translationsByLanguage)
            {
                source[kv.Key] = new Dictionary<string, string>(kv.Value);
            }
            current = find(PlayerPrefs.GetString("CurrentLanguage", startLanguage), true) ?? "";
            Localize.localizeAll();
        }

        public static string CurrentLanguage
        {
            get { return current; }
            set
            {
                string found = find(value, true);
                if (found == null)
                {
                    Debug.LogWarning("Language '" + value + "' is not in the language source");
                    return;
                }
                current = found;
                PlayerPrefs.SetString("CurrentLanguage", current);
                Localize.localizeAll();
            }
        }

        /// <summary>
        /// Initialize and SkipDisabled are ignored in this stub. In I2 Localization they make the
        /// sources initialize first and skip disabled languages.
        /// </summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            return find(Language, AllowDiscartingRegion) != null;
        }

        static string find(string language, bool discardRegion)
        {
            if (language == null) { return null; }
            if (source.ContainsKey(language)) { return language; }
            if (!discardRegion) { return null; }
            foreach (string name in source.Keys)
            {
                if (noRegion(name) == noRegion(language)) { return name; }
            }
            return null;
        }

        static string noRegion(string language)
        {
            int i = language.IndexOfAny(new[] { '(', '-', '_' });
            return (i < 0 ? language : language.Substring(0, i)).Trim().ToLowerInvariant();
        }

        internal static string translate(string term)
        {
            Dictionary<string, string> terms;
            string text;
            if (term != null && source.TryGetValue(current, out terms) && terms.TryGetValue(term, out text)) { return text; }
            return term;
        }
    }

    public class Localize : MonoBehaviour
    {
        internal static readonly List<Localize> live = new List<Localize>();

        static Localize()
        {
            Player.onReset += live.Clear;
        }

        [SerializeField] string mTerm;

        public string Term { get { return mTerm; } set { SetTerm(value); } }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        /// <summary>
        /// This stub updates only a UI Text. I2's Localize also drives other targets, such as
        /// TextMesh Pro texts and sprites.
        /// </summary>
        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm)) { return; }
            Text text = GetComponent<Text>();
            if (text != null) { text.text = LocalizationManager.translate(mTerm); }
        }

        internal static void localizeAll()
        {
            foreach (Localize l in live.ToArray())
            {
                if (l == null) { live.Remove(l); } else { l.OnLocalize(); }
            }
        }

        void Awake()
        {
            if (!live.Contains(this)) { live.Add(this); }
            OnLocalize();
        }

        void OnDestroy()
        {
            live.Remove(this);
        }
    }
}
