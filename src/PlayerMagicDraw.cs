/*
 * Lets the player cast spells by drawing: the seed under the camera's centre is tinted red each
 * frame, and pressing C on a seed opens a timed drawing phase on the LineGenerator with the
 * matching reference sprite shown. The phase ends on the DrawingFinished event or after spellTime
 * seconds, whichever comes first, and endSpell then grabs the stroke, resets the generator and
 * grades it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class PlayerMagicDraw : MonoBehaviour
{
    /// <summary>
    /// currentSeed and oldColor belong together: oldColor is the highlighted seed's colour before
    /// it turned red, restored when the highlight moves.
    /// </summary>
    private GameObject currentSeed;
    private Color oldColor;

    [SerializeField]
    private float mageMaxDistance = 30;
    [Header("Canvas feedback")]
    public Image image;
    private CanvasGroup imageOpacity;
    public LineGenerator lineGenerator;
    public float spellTime = 4;
    [Header("Spell params")]
    
    private Seed.Type activeSpell;
    public SpellReferenceSO bridgeReference;
    public SpellReferenceSO cageReference;
    [Header("Match lines params")]
    public float failurePercentage = 0.3f;
    public float decentPercentage = 0.6f;
    /// <summary>
    /// Sets how far the stroke's point count may differ from the reference's; e.g. with 40
    /// reference points, 30 to 50 pass.
    /// </summary>
    public int tolerancePoints = 10;

    void Awake()
    {
        imageOpacity = image.GetComponent<CanvasGroup>();
    }
    void Start()
    {
        // Subscribed once here; releasing the mouse while drawing then ends the spell early.
        lineGenerator.DrawingFinished += onDrawingFinished;
        imageOpacity.alpha = 0;
    }

    // Update is called once per frame
    void Update()
    {
        HighLight();
        if (Input.GetKeyDown(KeyCode.C))
        {
            CastSpell();
        }
    }


    void CastSpell()
    {
        Transform transformToUse = Camera.main.transform;
        RaycastHit hit;
        // The ray comes from the main camera's centre. Only a Seed on the hit collider starts a
        // spell, and each press on a seed restarts BeginSpell and its timeout.
        if(Physics.Raycast(transformToUse.position, transformToUse.forward, out hit, mageMaxDistance))
        {
            Seed seed = hit.collider.GetComponent<Seed>();
            if(seed != null)
            {
                activeSpell = seed.seedType;
                StopAllCoroutines();
                StartCoroutine(BeginSpell());
            }
        }
    }


    IEnumerator BeginSpell()
    {
        imageOpacity.alpha = .5f;
        image.sprite = activeSpell == Seed.Type.BRIDGE ? bridgeReference.sprite :  cageReference.sprite;
        Debug.Log("BeginSpell: activate draw");
        // Both flags are needed: LineReset cleared isTimeActive and disabled the generator.
        lineGenerator.isTimeActive = true; 
        this.lineGenerator.enabled = true;

        Debug.Log("BeginSpell: wait timeout");
        yield return new WaitForSeconds(spellTime);
        Debug.Log("EndSpell for timeout");
        endSpell();
    }

    void endSpell()
    {
        // The points are read before LineReset destroys the line; null when no line was started.
        List<Vector2> actLine = lineGenerator.activeLine?.GetPoints();
        lineGenerator.LineReset();
        // The result is only logged: -1 failure, 0 decent, 1 success.
        switch(matchLines(actLine))
        {
            case -1:
            {
                Debug.Log("Spell failed.");
                break;
            }
            case 0:
            {
                Debug.Log("You could do better.");
                break;
            }
            case 1:
            {
                Debug.Log("Spell succeded!!");
                break;
            }
        }
    }


    void onDrawingFinished()
    {
        StopAllCoroutines();
        Debug.Log("EndSpell for drawing finished");
        endSpell();
    }


    /// <summary>
    /// Returns -1, 0 or 1; a stroke whose point count is off by more than tolerancePoints fails
    /// before any distance is measured.
    /// </summary>
    public int matchLines(List<Vector2> actualLine)
    {
        if(actualLine == null)
        {
            Debug.Log("No line drawn");
            return -1;
        }

        List<Vector2> refLine = (activeSpell == Seed.Type.BRIDGE) ? bridgeReference.linePoints : cageReference.linePoints;
        int nActual = actualLine.Count;
        int nRef = refLine.Count;
        Debug.Log("nAct: " + nActual + "; nRef: " + nRef);

        if(nActual < nRef - tolerancePoints)
        {
            Debug.Log("nAct < nRef - t");
            return -1;
        }
        if(nActual > nRef + tolerancePoints)
        {
            Debug.Log("nAct > nRef + t");
            return -1;
        }

        // Find shorter dimension list
        int size = Mathf.Min(nActual, nRef);

        // Move actualLine to refLine position to compare only the distance
        Vector2 offset = refLine.First() - actualLine.First();

        // Go through all points comparing position
        // Starts with 1 because 0 is equal to 0
        float totalDist = 0;
        for(int i = 1; i < size; i++)
        {
            // Subtracting offset cancels where the stroke started, so only its shape counts; e.g.
            // reference (0,0),(1,0) and stroke (5,5),(6,5.5) give offset (-5,-5) and a diff of
            // (0,-0.5).
            Vector2 diff = refLine[i] - actualLine[i] - offset;
            totalDist += diff.magnitude;
        }
        // Dividing by size includes the skipped first point, so the example averages 0.5 / 2 =
        // 0.25, a success with the defaults.
        totalDist = totalDist / size;
        Debug.Log("Avgdist is: " + totalDist);
        
        // With the defaults 0.3 and 0.6, an average of 0.2 returns 1, 0.45 returns 0 and 0.8
        // returns -1.
        if(totalDist < failurePercentage)
        {
            return 1;
        }
        else if (totalDist < decentPercentage)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }








    /// <summary>
    /// Keeps one seed red, the one the centre ray hits within mageMaxDistance; a newly hit seed
    /// first restores the old one's colour, and hitting a non-seed or nothing restores the current
    /// one.
    /// </summary>
    void HighLight()
    {
        Transform transformToUse = Camera.main.transform;
        RaycastHit hit;

        if (Physics.Raycast(transformToUse.position, transformToUse.forward, out hit, mageMaxDistance))
        {
            Seed seed = hit.collider.GetComponent<Seed>();

            if (seed != null && seed.gameObject != currentSeed)
            {
                if (currentSeed != null)
                    currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;
                oldColor = seed.GetComponent<MeshRenderer>().material.color;
                seed.GetComponent<MeshRenderer>().material.color = Color.red;
                currentSeed = seed.gameObject;
            }
            else if (currentSeed != null && seed == null)
            {
                currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;
                currentSeed = null;
            }
        }
        else if (currentSeed != null )
        {
            currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;
            currentSeed = null;
        }
    }
}
