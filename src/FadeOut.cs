using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MoveToUtils
{

    Color colorStart;
    Color colorShow;

    // Use this for initialization
    void Start()
    {
        // Image starts fully transparent.
        colorStart = new Color(1, 1, 1, 0);
        colorShow = new Color(1, 1, 1, 1);
        Image image = GetComponent<Image>();
        image.color = colorStart;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public override void Show()
    {

    }
}
