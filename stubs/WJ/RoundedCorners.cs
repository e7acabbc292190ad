// Stand-in for the rounded-corner UI asset (ImageWithRoundedCorners,
// ImageWithIndependentRoundedCorners) and the RoundCornerRawImage script: they keep their values;
// nothing is rendered here.
using UnityEngine;
using UnityEngine.UI;

public class ImageWithRoundedCorners : MonoBehaviour
{
    public float radius;

    public void SetRadius(float radius) { this.radius = radius; }
}

public class ImageWithIndependentRoundedCorners : MonoBehaviour
{
    // One radius per corner.
    public Vector4 r;

    // The asset re-applies r to the material here; no rendering in the stand-in.
    public void Refresh() { }
}

public class RoundCornerRawImage : RawImage
{
}
