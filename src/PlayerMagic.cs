using System.Collections;
using UnityEngine;

public class PlayerMagic : MonoBehaviour {

    /// <summary>
    /// Raised with true when a cast starts and false when it finishes or is aborted.
    /// </summary>
    public event System.Action<bool> CameraActivation;


    private bool isSpellCasting;

    public float mageMaxDistance = 30;
    private GameObject currentSeed;
    private Color oldColor;

    public float spellTime = 3;

    /// <summary>
    /// Declared but not read in this class.
    /// </summary>
    Seed.Type seedType;
    // Use this for initialization
    void Start () {

        isSpellCasting = false;
        currentSeed = null;
    }

    // Update is called once per frame
    void Update () {
        // Life cycle of casting spell has begun
        if (isSpellCasting == false){ // Start position waiting for spell
            // Highlight what seed we are pointing at
            HighLightAndSelect();

            // And on click
            if (Input.GetMouseButtonDown(0)) {
                // A cast can only start on a highlighted seed, and only when no cast is running.
                if (currentSeed != null) {
                    // Start casting
                    StartCoroutine(BeginSpell());
                }
            }
        }
        // Checked every frame, so releasing the button always aborts, even when no cast is
        // running.
        if (Input.GetMouseButtonUp(0)) // End spell
        {
            EndSpell();
        }
    }

    private void HighLightAndSelect()
    {
        Transform cameraTr = Camera.main.transform;
        RaycastHit hit;
        if (Physics.Raycast(cameraTr.position, cameraTr.forward, out hit, mageMaxDistance)) {
            Seed seed = hit.collider.GetComponent<Seed>();
            if (seed != null) {
                // A seed keeps its yellow tint and saved colour while it stays under the aim.
                if (seed.gameObject != currentSeed) {
                    if (currentSeed != null)
                        currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;
                    // Set current object to highlighted object
                    oldColor = seed.GetComponent<MeshRenderer>().material.color;
                    seed.GetComponent<MeshRenderer>().material.color = Color.yellow;
                    currentSeed = seed.gameObject; // This is our seed for spell
                }
            }  else if (currentSeed != null && seed == null) {
                // Reset current object and color of current object
                currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;
                currentSeed = null;
            }
        }  else {
            // If nothing is highlighted while one object is highlighted
            if (currentSeed != null) {
                // Reset current object and color of current object
                currentSeed.GetComponent<MeshRenderer>().material.color = oldColor;
                currentSeed = null;
            }
        }
    }



    /// <summary>
    /// A cast grows the seed only if the button is held for spellTime seconds; release stops this
    /// coroutine first.
    /// </summary>
    IEnumerator BeginSpell() {

        isSpellCasting = true;


        // Currentseed handle first
        var seed = currentSeed.GetComponent<Seed>();
        CameraActivation?.Invoke(true);
        Debug.Log("Wait for spell...");

        // Scaled time, so pausing with timeScale 0 also freezes the cast.
        yield return new WaitForSeconds(spellTime);
        Debug.Log("Spell success!");
        CameraActivation?.Invoke(false); // Will trigger the event
        seed.Click();
        isSpellCasting = false;
    }

    private void EndSpell(){
        Debug.Log("Casting aborted.");
        CameraActivation?.Invoke(false);
        // Set iscasting to false
        isSpellCasting = false;
        // Stop coroutine
        StopAllCoroutines();
    }

}
