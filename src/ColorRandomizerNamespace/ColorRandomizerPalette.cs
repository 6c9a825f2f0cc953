using System;
using UnityEngine;

namespace ColorRandomizerNamespace
{
    // The color samples that a ColorRandomizer picks from.
    [Serializable]
    public class ColorRandomizerPalette
    {
        public Color[] colors;

        public Color RandomColor()
        {
            return colors[UnityEngine.Random.Range(0, colors.Length)];
        }
    }
}
