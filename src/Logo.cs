/*
 * Bobs the logo down 0.2 units and back in a looping three-second ping-pong tween; HideText fades
 * the sprite's alpha to zero over 0.2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GarnoNo;

public class Logo : RGMonoBehaviour
{
	public Image sprite;
    
    void Start()
    {
    	Hashtable ht = new Hashtable();
    	ht.Add("y", transform.position.y-0.2f);
    	ht.Add("time", 3f);
    	ht.Add("looptype", "pingPong");
    	ht.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(gameObject, ht);
    }

    public void HideText()
    {
    	Hashtable ht = new Hashtable();
    	ht.Add("from", sprite.color);
    	ht.Add("to",new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0));
    	ht.Add("time", .2f);
    	// iTween reports each interpolated colour, and then completion, by calling these method
    	// names on this object.
    	ht.Add("onupdate", "OnColorUpdated");
    	ht.Add("oncomplete", "OnColorCompleted");
    	
    	iTween.ValueTo(gameObject, ht);
    }
}
