/*
 * Fires "questCompleted" on each listed animator in order, half a second apart; with three
 * animators the last fires one second after the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Kvitky : MonoBehaviour {

    public List<Animator> animators = new List<Animator>();

    public void Completed()
    {
        StartCoroutine(CompletedCoroutine());
    }

    IEnumerator CompletedCoroutine()
    {
        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].SetTrigger("questCompleted");
            yield return new WaitForSeconds(0.5f);
        }
    }
}
