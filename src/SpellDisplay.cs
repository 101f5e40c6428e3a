/*
 * Hides the spell image at Start by setting its CanvasGroup's alpha to 0, fetched in Awake;
 * showSpellSign makes it fully opaque again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellDisplay : MonoBehaviour
{
    public SpellReferenceSO bridgeSpell;
    public SpellReferenceSO cageSpell;
    public Image image;
    private CanvasGroup opacity;
    private void Awake()
    {
        opacity = image.GetComponent<CanvasGroup>();
    }
    void Start()
    {
        hideSpellSign();
    }

    void showSpellSign()
    {
        opacity.alpha = 1;
    }

    void hideSpellSign()
    {
        opacity.alpha = 0;
    }

    void Update()
    {
        
    }

}
