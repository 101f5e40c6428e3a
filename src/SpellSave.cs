/*
 * Records one mouse stroke into spellToSave: a press spawns a Line from linePrefab, each held
 * frame adds the cursor's world point, and the release copies the points into the asset and
 * destroys the line.
 */
using UnityEngine;

public class SpellSave : MonoBehaviour {

    public SpellReferenceSO spellToSave;

    public GameObject linePrefab;
    private Line activeLine;
    void Update() {
        if(Input.GetMouseButtonDown(0)){// Like instantiating the line
            Debug.Log("Starting saving");
            GameObject lineGO = Instantiate(linePrefab);
            activeLine = lineGO.GetComponent<Line>();
        }

        if(Input.GetMouseButtonUp(0)){ // Like deleting the line
            spellToSave.SetLine(activeLine.GetPoints());
            Destroy(activeLine.gameObject);
            activeLine = null;
            Debug.Log("Saved a spell reference");
        }

        if(activeLine != null){
            var mousePosition = Input.mousePosition;
            // Depth is the z gap between the camera and this object, made positive for
            // ScreenToWorldPoint.
            var z = Camera.main.transform.position.z - this.transform.position.z;
            Vector2 point = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, Mathf.Abs(z)));
            activeLine.UpdateLine(point);
        }  
    }
}
