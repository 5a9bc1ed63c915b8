// Stand-in for Lean Localization (Lean.Localization): the phrases come from the game's English phrase
// file, Resources/English.txt, one "NAME = text" a line.
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization
    {
        /// <summary>
        /// The current language's text of the phrase, or null when the phrase file lacks it.
        /// </summary>
        public static string GetTranslationText(string name)
        {
            foreach (string line in Resources.Load<TextAsset>("English").text.Split('\n'))
            {
                int separator = line.IndexOf(" = ");
                if (separator > 0 && line.Substring(0, separator) == name)
                    return line.Substring(separator + 3).TrimEnd('\r');
            }
            return null;
        }
    }
}
