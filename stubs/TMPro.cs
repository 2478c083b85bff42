// A stand-in for TextMeshPro (TMPro), not its code: written from this project's callers, with only the members they call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }

    public class TMP_Dropdown : Selectable<int>
    {
        public List<string> options = new List<string>();
        // Clamped to the options.
        public int value { get => current; set => Set(Math.Clamp(value, 0, Math.Max(options.Count - 1, 0))); }
        public void ClearOptions() { options.Clear(); }
        public void AddOptions(List<string> options) { this.options.AddRange(options); }
        /// <summary>
        /// Empty here; TextMeshPro updates the caption text.
        /// </summary>
        public void RefreshShownValue() { }
    }
}
