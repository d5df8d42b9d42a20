using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel that calls Show on each listed element.
/// </summary>
public class PlayShow : MonoBehaviour, IPanelBohaviur
{
    [SerializeField] private List<MoveToUtils> elements;
    [SerializeField] private Animation playAnimation;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Show()
    {
        elements.ForEach(element => {
            element.Show();
        });

    }

    public void Hide()
    {

    }
}
