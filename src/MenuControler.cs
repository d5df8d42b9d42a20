using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Holds panels by name and keeps a single current panel shown.
/// </summary>
public class MenuControler : MonoBehaviour
{
    [SerializeField] GlitchEffect glitchEffect;
    [SerializeField] List<Panel> panelList;

    Dictionary<string, Panel> panels;
    Panel CurrentPanel;

	// Use this for initialization
	void Start ()
    {
        panels = new Dictionary<string, Panel>();

        panelList.ForEach(panel => {
            Add(panel);
        });

        // Needs a panel named "Main"; otherwise the dictionary lookup throws.
        ShowPanel("Main");
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    void ShowPanel(string panelName)
    {
        if(CurrentPanel != null) {
            CurrentPanel.Hide();
        }
        // Unknown names throw KeyNotFoundException.
        CurrentPanel = panels[panelName];
        CurrentPanel.Show();
    }

    public void Add(Panel panel)
    {
        // Duplicate panel names throw, so each name must be unique.
        panels.Add(panel.Name, panel);
        // Every panel is hidden as it is added, so only the one Start picks (Main) is shown.
        panel.Hide();
    }


    public void GlichActivate()
    {
    }

    public void GlichDiActivate()
    {
    }
}
