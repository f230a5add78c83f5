// Stand-in for the Unity 4 Standard Assets image effect ColorCorrectionCurves (global namespace); it changes no picture.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour
{
}
