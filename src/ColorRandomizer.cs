using ColorRandomizerNamespace;
using UnityEngine;

// This class handles changing color of renderers from code.
// The color is randomized from a defined palette.
[ExecuteInEditMode]
public class ColorRandomizer : MonoBehaviour
{   
    // Palette that holds color samples to randomize the final color from. 
    public ColorRandomizerPalette palette;

    /// <summary>
    /// Picks from the assigned palette; palette must be set before this is called.
    /// </summary>
    public Color RandomColor()
    {
        return palette.RandomColor();
    }
}
