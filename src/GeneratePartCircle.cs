using UnityEngine;

/// <summary>
/// A GeneratePartCircleByCenter whose loaded part can be changed from code.
/// </summary>
public class GeneratePartCircle : GeneratePartCircleByCenter {

    /// <summary>
    /// Shows the arc filled to percent (0 to 1). Needs the circle's Start to have run.
    /// </summary>
    public void ChangeLoadding(float percent)
    {
        loading = percent;
        DrawAll();
    }
}
