/*
 * Pauses and resumes scene animation by changing Animator speed. StopAnimations rescans for
 * Animators in loaded scenes, skipping the two named UI objects, and sets each to speed 0.
 * StartAnimations sets speed 1 on the list from the last scan, so it resumes only what the last
 * stop found. The first instance to wake becomes the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GSAnimatorsManager : MonoBehaviour
{
    public static GSAnimatorsManager instance;

    private List<Animator> animators;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            animators = new List<Animator>();
        }
    } 

    public void GetAllAnimators()
    {
        animators = new List<Animator>();

        // FindObjectsOfTypeAll also returns inactive objects and assets; the scene.isLoaded check
        // below keeps only those in a loaded scene.
        Animator[] allObjects = Resources.FindObjectsOfTypeAll(typeof(Animator)) as Animator[];

        foreach (Animator go in allObjects)
        {
            if (go.name != "UI Canvas" && go.name != "ui_loader")
                if (go.gameObject.scene.isLoaded)
                {
                    animators.Add (go);
                }
        }
    }

    public void StartAnimations()
    {
        foreach (Animator anim in animators)
        {
            anim.speed = 1f;
        }
    }

    public void StopAnimations()
    {
        GetAllAnimators();

        foreach (Animator anim in animators)
        {
            anim.speed = 0f;
        }
    }
}
