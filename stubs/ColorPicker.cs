// Stand-in for the colour-picker asset (uCPf.ColorPicker): only the picked colour, which the
// scripts read and set; no picker is drawn.
using UnityEngine;

namespace uCPf
{
    public class ColorPicker : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
