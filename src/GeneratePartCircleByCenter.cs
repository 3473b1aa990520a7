/*
 * Draws an arc around the object's origin with up to three LineRenderers. The main arc's visible
 * span shrinks equally from both ends toward the middle as loading falls from 1 to 0. There is
 * also an optional background arc over the full span and an optional closed outline around the
 * band, which can also become a PolygonCollider2D shape. Start sets widths, colours and sorting
 * orders (background 0, main 1, border 2, so the outline draws on top) and builds everything once;
 * after changing angles, radius or loading, DrawAll must be called to rebuild. Update only shows
 * or hides the renderers, and angles are degrees sampled every 0.05 radians with every point at z
 * = 1.
 */
using UnityEngine;

public class GeneratePartCircleByCenter : MonoBehaviour {
	//public property
	//Position
	public float startAngle;
	public float endAngle;
	/// <summary>
	/// Read every frame by Update; false hides the assigned renderers without clearing their
	/// points.
	/// </summary>
	public bool isDraw = true;
	//Appearance
	public float radius=1;
	public float thickness=1;
    public float borderThickness = 0.05f;
    public Color colorLoaded;
    /// <summary>
    /// Fraction of the span shown by the main line: 1 shows startAngle to endAngle, smaller values
    /// trim both ends equally. It takes effect only when Draw runs.
    /// </summary>
    public float loading = 1;
    public string sortingLayer = "Default";
    public GameObject BackgroundLine;
    public GameObject BorderLine;
    /// <summary>
    /// When true, DrawBorder also writes its outline into a PolygonCollider2D on this object, which
    /// must then be present.
    /// </summary>
    public bool setPolygonCollider;
    // private property
    LineRenderer lr, lrbg, lrborder;

	// Use this for initialization
	void Start () {
		// The main LineRenderer must be on this same object; the background and border renderers
		// come from the referenced objects and are set up only when those are assigned.
		lr = GetComponent<LineRenderer> ();
        lr.sortingLayerName = sortingLayer;
        lr.sortingOrder = 1;
        lr.SetWidth (thickness, thickness);
        lr.SetColors (colorLoaded, colorLoaded);
        Draw ();
        if (BackgroundLine != null)
        {
            lrbg = BackgroundLine.GetComponent<LineRenderer>();
            lrbg.sortingLayerName = sortingLayer;
            lrbg.sortingOrder = 0;
            lrbg.SetWidth(thickness,thickness);
            // The background gets a width but no colours here, so it keeps whatever colours its
            // renderer already has.
            DrawBG();
        }
        if (BorderLine != null)
        {
            lrborder = BorderLine.GetComponent<LineRenderer>();
            lrborder.sortingLayerName = sortingLayer;
            lrborder.sortingOrder = 2;
            lrborder.SetWidth(borderThickness, borderThickness);
            lrborder.SetColors(colorLoaded, colorLoaded);
            DrawBorder();
        }
	}
	
	// Update is called once per frame
	void Update () {
		if (isDraw)
        {
            lr.enabled = true;
            if (BackgroundLine != null)
            {
                lrbg.enabled = true;
            }
            if (BorderLine != null)
            {
                lrborder.enabled = true;
            }
        }
        else
        {
            lr.enabled = false;
            if (BackgroundLine != null)
            {
                lrbg.enabled = false;
            }
            if (BorderLine != null)
            {
                lrborder.enabled = false;
            }
        }
	}

    public void DrawAll()
    {
        // Uses the renderers fetched in Start, so it must not run before Start; the null checks
        // match Start, which leaves lrbg and lrborder unset when their objects are missing.
        Draw();
        if (BackgroundLine != null)
        {
            DrawBG();
        }
        if (BorderLine != null)
        {
            DrawBorder();
        }
    }

	private void Draw ()
	{
		// calcAngle is the trimmed span, half taken off each end. With start 0, end 90 and loading
		// 0.5, calcAngle is 45, so the arc runs from 22.5° to 67.5°. With loading 0 a single point
		// at 45° remains.
		float calcAngle = endAngle - startAngle;
        calcAngle *= 1 - loading;
		int nbPts = 0;
		// This counting pass must keep the same condition and step as the drawing loop below,
		// because the vertex count comes from it. The extra vertex holds the exact end point,
		// since 0.05 rad steps usually stop short of it; for 22.5° to 67.5° (0.785 rad) steps 0 to
		// 0.75 give 16 points and 17 vertices.
		for (float f = 0; calcAngle * Mathf.Deg2Rad/2 + f + startAngle * Mathf.Deg2Rad < endAngle * Mathf.Deg2Rad - calcAngle /2 * Mathf.Deg2Rad ; f += 0.05f) {
			nbPts++;
		}
		lr.SetVertexCount (nbPts + 1);
		
		nbPts = 0;		
		for (float i = 0; calcAngle * Mathf.Deg2Rad/2 + i + startAngle * Mathf.Deg2Rad < endAngle * Mathf.Deg2Rad - calcAngle /2 * Mathf.Deg2Rad ; i += 0.05f) {
			float x = radius * Mathf.Cos (calcAngle*Mathf.Deg2Rad/2 + i + startAngle * Mathf.Deg2Rad);
			float y = radius * Mathf.Sin (calcAngle*Mathf.Deg2Rad/2 + i + startAngle * Mathf.Deg2Rad);
			Vector3 startVector3 = new Vector3(x,y, 1);
			lr.SetPosition(nbPts, startVector3);
			nbPts++;
		}
		float xLast = radius * Mathf.Cos (endAngle*Mathf.Deg2Rad - calcAngle/2*Mathf.Deg2Rad);
		float yLast = radius * Mathf.Sin (endAngle*Mathf.Deg2Rad - calcAngle/2*Mathf.Deg2Rad);
		Vector3 endVector3 = new Vector3(xLast,yLast, 1);
		lr.SetPosition(nbPts, endVector3);
	}

    private void DrawBG()
    {
        int nbPtsbg = 0;
        // Same counting pattern as Draw, over the full untrimmed span.
        for (float f = 0; f + startAngle * Mathf.Deg2Rad < endAngle * Mathf.Deg2Rad; f += 0.05f)
        {
            nbPtsbg++;
        }
        lrbg.SetVertexCount(nbPtsbg+1);

        nbPtsbg = 0;
        for (float i = 0; i + startAngle * Mathf.Deg2Rad < endAngle * Mathf.Deg2Rad; i += 0.05f)
        {
            float x = radius * Mathf.Cos(i + startAngle * Mathf.Deg2Rad);
            float y = radius * Mathf.Sin(i + startAngle * Mathf.Deg2Rad);
            Vector3 startVector3bg = new Vector3(x, y, 1);
            lrbg.SetPosition(nbPtsbg, startVector3bg);
            nbPtsbg++;
        }
        float xLast = radius * Mathf.Cos(endAngle*Mathf.Deg2Rad);
        float yLast = radius * Mathf.Sin(endAngle*Mathf.Deg2Rad);
        Vector3 endVector3bg = new Vector3(xLast, yLast, 1);
        lrbg.SetPosition(nbPtsbg, endVector3bg);
    }

    private void DrawBorder()
    {
        int nbPtslrborder = 0;
        int nbPolygonPoints = 0;


        for (float f = 0; f + startAngle * Mathf.Deg2Rad < endAngle * Mathf.Deg2Rad; f += 0.05f)
        {
            nbPtslrborder++;
        }
        // The outline runs along the inner edge from start to end, then to the outer end point,
        // back along the outer edge to start, and finally to the inner start point to close. That
        // is n + 1 + 1 + n + 1 = 2n + 3 vertices for n sampled steps, with the reverse sweep also
        // taking n steps.
        lrborder.SetVertexCount((nbPtslrborder + 1) * 2 + 1);
        // The collider gets the same points except the outer end vertex, 2n + 2 in all.
        Vector2[] polygonPoints = new Vector2[(nbPtslrborder + 1) * 2];

        nbPtslrborder = 0;
        for (float i = 0; i + startAngle * Mathf.Deg2Rad < endAngle * Mathf.Deg2Rad; i += 0.05f)
        {
			// Edges sit half the line width plus half the border width from the radius, so the
			// border lies just outside the band. Radius 1, thickness 1 and borderThickness 0.05
			// give 0.475 inside and 1.525 outside.
			float x = (radius - thickness/2-borderThickness/2) * Mathf.Cos(i + startAngle * Mathf.Deg2Rad);
            float y = (radius - thickness/2 - borderThickness / 2) * Mathf.Sin(i + startAngle * Mathf.Deg2Rad);
            Vector3 startVector3border = new Vector3(x, y, 1);
            if (setPolygonCollider)
            {
                polygonPoints[nbPolygonPoints++] = new Vector2(x, y);
            }

            lrborder.SetPosition(nbPtslrborder, startVector3border);
            nbPtslrborder++;
        }
        float xLast = (radius - thickness/2 - borderThickness / 2) * Mathf.Cos(endAngle*Mathf.Deg2Rad);
        float yLast = (radius - thickness/2 - borderThickness / 2) * Mathf.Sin(endAngle*Mathf.Deg2Rad);
        Vector3 endVector3border = new Vector3(xLast, yLast, 1);
        if (setPolygonCollider)
        {
            polygonPoints[nbPolygonPoints++] = new Vector2(xLast, yLast);
        }
        lrborder.SetPosition(nbPtslrborder++, endVector3border);

        xLast = (radius + thickness/2 + borderThickness / 2) * Mathf.Cos(endAngle*Mathf.Deg2Rad);
        yLast = (radius + thickness/2 + borderThickness / 2) * Mathf.Sin(endAngle*Mathf.Deg2Rad);
        endVector3border = new Vector3(xLast, yLast, 1);
        lrborder.SetPosition(nbPtslrborder++, endVector3border);

        // Walks backward from endAngle so the outer edge continues from the outer end point
        // without crossing.
        for (float i = 0; -i + endAngle * Mathf.Deg2Rad > startAngle * Mathf.Deg2Rad; i += 0.05f)
        {
            
			float x = (radius + thickness/2 + borderThickness / 2) * Mathf.Cos(-i+ endAngle * Mathf.Deg2Rad);
            float y = (radius + thickness/2 + borderThickness / 2) * Mathf.Sin(-i+ endAngle * Mathf.Deg2Rad);
            Vector3 startVector3border = new Vector3(x, y, 1);
            if (setPolygonCollider)
            {
                polygonPoints[nbPolygonPoints++] = new Vector2(x, y);
            }
            lrborder.SetPosition(nbPtslrborder, startVector3border);
            nbPtslrborder++;
        }
        xLast = (radius- thickness/2- borderThickness / 2) * Mathf.Cos(startAngle*Mathf.Deg2Rad);
        yLast = (radius- thickness/2- borderThickness / 2) * Mathf.Sin(startAngle*Mathf.Deg2Rad);
        endVector3border = new Vector3(xLast, yLast, 1);
        if (setPolygonCollider)
        {
            polygonPoints[nbPolygonPoints++] = new Vector2(xLast, yLast);
            // The collider shape is assigned only after the closing point fills the last slot.
            GetComponent<PolygonCollider2D>().points = polygonPoints;

        }
        lrborder.SetPosition(nbPtslrborder, endVector3border);
    }
}
