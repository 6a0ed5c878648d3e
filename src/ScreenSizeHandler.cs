/*
 * On start, if the main canvas is taller than 1024 units, this rect is inset equally at top and
 * bottom by half the excess. For example, a canvas 1334 units tall is 310 units over, giving a 155
 * unit inset on each side.
 */
using UnityEngine;
using GarnoNo;

public class ScreenSizeHandler : RGMonoBehaviour {

    [SerializeField]
    private RectTransform mainCanvas;

	void Start () {
		var size = mainCanvas.rect.size;
        Debug.Log("Size Delta "+size );

        if(size.y>1024)
        {
            var difference = size.y-1024;
            rectTransform.offsetMax = new Vector2(0, -difference*.5f);
            rectTransform.offsetMin = new Vector2(0, difference*.5f);
        }
	}

    void Update()
    {
        
    }

}
