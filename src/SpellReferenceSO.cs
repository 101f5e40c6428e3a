/*
 * Asset holding one spell's reference stroke and sprite; PlayerMagicDraw grades strokes against
 * linePoints and shows sprite as the guide.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewSpellReference", menuName = "Spell Reference")]
public class SpellReferenceSO : ScriptableObject
{
    public List<Vector2> linePoints;
    public Sprite sprite;


    public void SetLine(List<Vector2> newPoints)
    {
        Debug.Log("Saving new line");
        this.linePoints = newPoints;
    }

    public void SetSprite(Sprite newSprite)
    {
        Debug.Log("Saved sprite");
        this.sprite = newSprite;
    }
}
