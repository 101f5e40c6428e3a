/*
 * Plays a grow-then-shrink animation when its Seed is clicked: OnClicked sets the Grow flag and,
 * time seconds later, the Shrink coroutine clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Root : MonoBehaviour
{
    [SerializeField]
    private Seed seed;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private float time;

    void Start()
    {
        seed.Clicked += OnClicked;
    }

    private void OnClicked()
    {
        animator.SetBool("Grow", true);
        StartCoroutine(Shrink());
    }

    IEnumerator Shrink()
    {
        yield return new WaitForSeconds(time);
        animator.SetBool("Grow", false);
    }
}
