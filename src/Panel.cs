/*
 * A named panel. Name is the key it is found by, Show calls Show on each listed MoveToUtils
 * element in list order, and Hide does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel : MonoBehaviour, IPanelBohaviur
{
    [SerializeField] private string name;
    [SerializeField] private List<MoveToUtils> showElements;
    [SerializeField] private IList<IPanelBohaviur> childrenPanel;

    public string Name
    {
        get { return name; }
    }

	 void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Hide()
    {
    }

    public void Show()
    {
        showElements.ForEach(elements =>
        {
            elements.Show();
        });
    }
}
